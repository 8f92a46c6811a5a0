/*
 * Youzan push payload shapes. TradeCloseMsg extends the status-update shape with the trade id and
 * close type.
 */
using System;

namespace Operater.DTO.TopMessage
{
    public class TradeStatusUpMsg
    {
        public DateTime update_time { get; set; }
    }

    public class TradeCloseMsg : TradeStatusUpMsg
    {
        public string tid { get; set; }
        public int close_type { get; set; }
    }
}
