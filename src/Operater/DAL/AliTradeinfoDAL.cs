/*
 * Data access for AliTradeinfo rows, with every operation inherited from BaseDAL.
 */
using Operater.DbModel;

namespace Operater.DAL
{
    public class AliTradeinfoDAL : BaseDAL<AliTradeinfo>
    {
    }
}
