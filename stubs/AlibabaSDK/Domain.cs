// Stand-in for the 1688 open-platform SDK's trade detail: only the fields that the handlers read.
// Times are strings in the platform's yyyyMMddHHmmssfffzzz form.
using System.Collections.Generic;

namespace AlibabaSDK.Domain
{
    public class AlibabaTradeDetailDomain
    {
        public TradeBaseInfo baseInfo { get; set; }
        public NativeLogisticsInfo nativeLogistics { get; set; }
        public List<ProductItemsItem> productItems { get; set; }
    }

    public class TradeBaseInfo
    {
        public long id { get; set; }
        public string payTime { get; set; }
        public string allDeliveredTime { get; set; }
        public long? discount { get; set; }
        public string alipayTradeId { get; set; }
        public decimal? sumProductPayment { get; set; }
        public string buyerFeedback { get; set; }
        public string buyerLoginId { get; set; }
        public string modifyTime { get; set; }
        public string closeReason { get; set; }
        public string sellerAlipayId { get; set; }
        public string completeTime { get; set; }
        public string sellerLoginId { get; set; }
        public string buyerID { get; set; }
        public decimal? totalAmount { get; set; }
        public string sellerID { get; set; }
        public decimal? shippingFee { get; set; }
        public long? buyerUserId { get; set; }
        public string buyerMemo { get; set; }
        public decimal? refund { get; set; }
        public string status { get; set; }
        public decimal? refundPayment { get; set; }
        public decimal? couponFee { get; set; }
        public string refundStatus { get; set; }
        public string remark { get; set; }
        public string closeRemark { get; set; }
        public string receivingTime { get; set; }
        public long? sellerUserId { get; set; }
        public string createTime { get; set; }
        public string refundId { get; set; }
    }

    public class NativeLogisticsInfo
    {
        public string province { get; set; }
        public string city { get; set; }
        public string area { get; set; }
        public string address { get; set; }
        public string mobile { get; set; }
        public string town { get; set; }
    }

    public class ProductItemsItem
    {
        public long subItemID { get; set; }
        public decimal? itemAmount { get; set; }
        public string name { get; set; }
        public decimal? price { get; set; }
        public long productID { get; set; }
        public List<string> productImgUrl { get; set; }
        public string productSnapshotUrl { get; set; }
        public decimal? quantity { get; set; }
        public decimal? refund { get; set; }
        public long? skuID { get; set; }
        public string status { get; set; }
        public string unit { get; set; }
        public decimal? weight { get; set; }
        public string weight_unit { get; set; }
        public long? entryDiscount { get; set; }
        public string specId { get; set; }
        public string statusStr { get; set; }
        public string refundStatus { get; set; }
        public string closeReason { get; set; }
        public long? logisticsStatus { get; set; }
        public string gmtCreate { get; set; }
        public string gmtModified { get; set; }
        public string gmtCompleted { get; set; }
        public string refundId { get; set; }
        public string refundIdForAs { get; set; }
        public List<SkuItemInfo> skuInfos { get; set; }
    }

    public class SkuItemInfo
    {
        public string name { get; set; }
        public string value { get; set; }
    }
}
