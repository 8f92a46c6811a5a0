/*
 * Data access for MessageNotify rows, with every operation inherited from BaseDAL.
 */
using Operater.DbModel;

namespace Operater.DAL
{
    public class MessageNotifyDAL : BaseDAL<MessageNotify>
    {
    }
}
