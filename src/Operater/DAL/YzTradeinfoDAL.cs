/*
 * Data access for YzTradeinfo rows, with every operation inherited from BaseDAL.
 */
using Operater.DbModel;

namespace Operater.DAL
{
    public class YzTradeinfoDAL : BaseDAL<YzTradeinfo>
    {
    }
}
