namespace Operater.DTO.TopMessage
{
    /// <summary>
    /// 队列消息：MsgType 为 yz_trade 或 ali_trade
    /// </summary>
    public class TradeMqMessage
    {
        public string MsgType { get; set; }
        /// <summary>
        /// Message text whose shape depends on MsgType.
        /// </summary>
        public string MsgBody { get; set; }
    }
}
