/*
 * Links 1688 trade and order ids to a Youzan order id. No property carries [Key].
 */
namespace Operater.DbModel
{
    public class OrderRelation
    {
        public string AliTid { get; set; }
        public string AliSpecid { get; set; }
        public string AlisOid { get; set; }
        public string YzOid { get; set; }
    }
}
