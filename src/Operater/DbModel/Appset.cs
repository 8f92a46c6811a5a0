/*
 * A settings row keyed by Id that holds the 1688 and Youzan access tokens.
 */
using System.ComponentModel.DataAnnotations;

namespace Operater.DbModel
{
    public class Appset
    {
        [Key]
        public int? Id { get; set; }
        public string AlibabaToken { get; set; }
        public string YzToken { get; set; }
    }
}
