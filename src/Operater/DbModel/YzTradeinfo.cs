/*
 * A Youzan trade row keyed by Tid. It flattens the stub's order_info, buyer_info, remark_info,
 * address_info and pay_info, plus AdjustFee from order_promotion. TradeCreateService.DecryptTrade
 * fills only BuyerPhone, DeliveryAddress, ReceiverName and ReceiverTel, the four values the stub
 * marks as encrypted.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Operater.DbModel
{
    public class YzTradeinfo
    {
        [Key]
        public string Tid { get; set; }
        /// <summary>
        /// CreateTime and UpdateTime are not nullable, so unset values insert as DateTime.MinValue
        /// instead of NULL.
        /// </summary>
        public DateTime CreateTime { get; set; }
        public string YzOpenId { get; set; }
        public string OuterUserId { get; set; }
        public DateTime? PayTime { get; set; }
        public int? CloseType { get; set; }
        public DateTime? ConfirmTime { get; set; }
        public DateTime? ConsignTime { get; set; }
        public DateTime? ExpiredTime { get; set; }
        public int ExpressType { get; set; }
        public int PayType { get; set; }
        public int RefundState { get; set; }
        public string Status { get; set; }
        public string StatusStr { get; set; }
        public DateTime? SuccessTime { get; set; }
        public int Type { get; set; }
        public DateTime UpdateTime { get; set; }
        public string BuyerMessage { get; set; }
        public string TradeMemo { get; set; }
        public int Star { get; set; }
        public string BuyerPhone { get; set; }
        public string FansNickname { get; set; }
        /// <summary>
        /// This is a string, while the stub's fans_id is a long.
        /// </summary>
        public string FansId { get; set; }
        public string DeliveryAddress { get; set; }
        public string DeliveryCity { get; set; }
        public string DeliveryDistrict { get; set; }
        public string DeliveryPostalCode { get; set; }
        public string DeliveryProvince { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverTel { get; set; }
        public string PayTypeStr { get; set; }
        /// <summary>
        /// The stub's amounts, including adjust_fee, are strings, so these decimals take parsed
        /// values. Unset ones insert as 0.
        /// </summary>
        public decimal Payment { get; set; }
        public decimal RealPay { get; set; }
        public decimal PostFee { get; set; }
        public decimal TotalFee { get; set; }
        public decimal AdjustFee { get; set; }
    }
}
