/*
 * Pairs a 1688 trade id, the key, with a Youzan trade id and an integer CreateStatus.
 */
using System.ComponentModel.DataAnnotations;

namespace Operater.DbModel
{
    public class TradeRelation
    {
        [Key]
        public string AliTid { get; set; }
        public string YzTid { get; set; }
        public int CreateStatus { get; set; }
    }
}
