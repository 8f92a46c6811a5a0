/*
 * Data access for OrderRelation rows through BaseDAL. That model marks no property with [Key].
 */
using Operater.DbModel;

namespace Operater.DAL
{
    public class OrderRelationDAL : BaseDAL<OrderRelation>
    {
    }
}
