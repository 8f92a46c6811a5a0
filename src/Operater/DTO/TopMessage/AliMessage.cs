/*
 * Shapes for deserialising 1688 push messages: an envelope with a type string and an untyped data
 * payload, plus one payload class per message kind. Kinds that share a shape use empty subclasses.
 * For example, SendGoodsMsg and OrderSaleCancelMsg reuse OrderPayMsg's orderId and currentStatus.
 */
using System.Collections.Generic;

namespace Operater.DTO.TopMessage
{
    /// <summary>
    /// 1688消息：data 为消息内容，ToString() 即其 JSON
    /// </summary>
    public class BaseAliMessage
    {
        public string type { get; set; }
        /// <summary>
        /// Typed as object, so Json.NET leaves the payload as a JToken until the type string
        /// decides which class to read it into.
        /// </summary>
        public object data { get; set; }
    }

    public class AliTradeCreateMsg
    {
        /// <summary>
        /// orderId is a long here but a string in every other payload class.
        /// </summary>
        public long orderId { get; set; }
    }

    public class OrderPayMsg
    {
        public string orderId { get; set; }
        public string currentStatus { get; set; }
    }

    public class SendGoodsMsg : OrderPayMsg
    {
    }

    public class OrderSaleCancelMsg : OrderPayMsg
    {
    }

    public class PriceModifyMsg
    {
        public string orderId { get; set; }
    }

    public class AddressModifyMsg : PriceModifyMsg
    {
    }

    public class BatchPayMsg
    {
        public List<BatchPayMsgItem> batchPay { get; set; }
    }

    public class BatchPayMsgItem
    {
    }

    public class LogisticsChangeMsg
    {
        /// <summary>
        /// The property and its class share one name, so the JSON key must be MailNoChangeModel in
        /// that exact form for default matching.
        /// </summary>
        public MailNoChangeModel MailNoChangeModel { get; set; }
    }

    public class MailNoChangeModel
    {
        public List<OrderLogsItem> orderLogsItems { get; set; }
        public string oldMailNo { get; set; }
        public string newMailNo { get; set; }
    }

    public class OrderLogsItem
    {
        public string orderId { get; set; }
    }
}
