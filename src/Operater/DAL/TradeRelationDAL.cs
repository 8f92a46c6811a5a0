/*
 * Data access for TradeRelation rows, with every operation inherited from BaseDAL.
 */
using Operater.DbModel;

namespace Operater.DAL
{
    public class TradeRelationDAL : BaseDAL<TradeRelation>
    {
    }
}
