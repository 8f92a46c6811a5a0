/*
 * A 1688 trade row keyed by Tid. It holds the fields of the stub's TradeBaseInfo together with the
 * delivery fields Province to Town from NativeLogisticsInfo. Each property name doubles as its
 * column name in BaseDAL's SQL.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Operater.DbModel
{
    public class AliTradeinfo
    {
        [Key]
        public string Tid { get; set; }
        /// <summary>
        /// The stub gives its times as strings, so this and the other DateTime? columns take parsed
        /// values. Unset ones insert as NULL.
        /// </summary>
        public DateTime? PayTime { get; set; }
        public DateTime? AllDeliveredTime { get; set; }
        /// <summary>
        /// This is a decimal?, while the stub's discount is a long?.
        /// </summary>
        public decimal? Discount { get; set; }
        public string AlipayTradeId { get; set; }
        public decimal? SumProductPayment { get; set; }
        public string BuyerFeedback { get; set; }
        public string BuyerLoginId { get; set; }
        public DateTime? ModifyTime { get; set; }
        public string CloseReason { get; set; }
        public string SellerAlipayId { get; set; }
        public DateTime? CompleteTime { get; set; }
        public string SellerLoginid { get; set; }
        public string BuyerId { get; set; }
        public string CloseOperateType { get; set; }
        public decimal? TotalAmount { get; set; }
        public string SellerId { get; set; }
        public decimal? ShippingFee { get; set; }
        /// <summary>
        /// This is a string, while the stub's buyerUserId and sellerUserId are long? values.
        /// </summary>
        public string BuyerUserid { get; set; }
        public string BuyerMemo { get; set; }
        public decimal? Refund { get; set; }
        public string TradeStatus { get; set; }
        public decimal? RefundPayment { get; set; }
        public decimal? CouponFee { get; set; }
        public string RefundStatus { get; set; }
        public string Remark { get; set; }
        public string CloseRemark { get; set; }
        public DateTime? ReceivingTime { get; set; }
        public string SellerUserid { get; set; }
        public DateTime? CreateTime { get; set; }
        public string RefundId { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string Area { get; set; }
        public string Address { get; set; }
        public string Mobile { get; set; }
        public string Town { get; set; }
    }
}
