/*
 * A notification row keyed by a string Id. IsSolve and CreateTime are not nullable, so unset
 * values insert as 0 and DateTime.MinValue.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Operater.DbModel
{
    public class MessageNotify
    {
        [Key]
        public string Id { get; set; }
        public string Msg { get; set; }
        public string Mark { get; set; }
        public string MsgChannel { get; set; }
        public int IsSolve { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
