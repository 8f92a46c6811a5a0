// Stand-in for the Youzan open-platform SDK's trade detail: only the fields that the handlers read.
using System;
using System.Collections.Generic;

namespace YouZanSDKStandard.Api.Domain
{
    public class TradeDetailResult
    {
        public FullOrderInfo full_order_info { get; set; }
        public OrderPromotion order_promotion { get; set; }
    }

    public class OrderPromotion
    {
        public string adjust_fee { get; set; }
    }

    public class FullOrderInfo
    {
        public StructurizationOrderInfoDetail order_info { get; set; }
        public BuyerInfo buyer_info { get; set; }
        public RemarkInfo remark_info { get; set; }
        public AddressInfo address_info { get; set; }
        public PayInfo pay_info { get; set; }
        public List<OrderItem> orders { get; set; }
    }

    public class StructurizationOrderInfoDetail
    {
        public string tid { get; set; }
        public DateTime created { get; set; }
        public DateTime? pay_time { get; set; }
        public int? close_type { get; set; }
        public DateTime? confirm_time { get; set; }
        public DateTime? consign_time { get; set; }
        public DateTime? expired_time { get; set; }
        public int express_type { get; set; }
        public int pay_type { get; set; }
        public int refund_state { get; set; }
        public string status { get; set; }
        public string status_str { get; set; }
        public DateTime? success_time { get; set; }
        public int type { get; set; }
        public DateTime update_time { get; set; }
        public string pay_type_str { get; set; }
    }

    public class BuyerInfo
    {
        public string yz_open_id { get; set; }
        public string outer_user_id { get; set; }
        public string fans_nickname { get; set; }
        public long fans_id { get; set; }
        /// <summary>encrypted</summary>
        public string buyer_phone { get; set; }
    }

    public class RemarkInfo
    {
        public string buyer_message { get; set; }
        public string trade_memo { get; set; }
        public int star { get; set; }
    }

    public class AddressInfo
    {
        public string delivery_province { get; set; }
        public string delivery_city { get; set; }
        public string delivery_district { get; set; }
        public string delivery_postal_code { get; set; }
        /// <summary>encrypted, as are receiver_name and receiver_tel</summary>
        public string delivery_address { get; set; }
        public string receiver_name { get; set; }
        public string receiver_tel { get; set; }
    }

    public class PayInfo
    {
        public string payment { get; set; }
        public string real_payment { get; set; }
        public string post_fee { get; set; }
        public string total_fee { get; set; }
    }

    public class OrderItem
    {
        public string oid { get; set; }
        public long item_id { get; set; }
        public string is_pre_sale { get; set; }
        public string price { get; set; }
        public string title { get; set; }
        public string sku_no { get; set; }
        public string item_no { get; set; }
        public string tariff_rule { get; set; }
        public string payment { get; set; }
        public string fenxiao_discount_price { get; set; }
        public string item_props { get; set; }
        public bool is_present { get; set; }
        public int item_type { get; set; }
        public string outer_item_id { get; set; }
        public string outer_sku_id { get; set; }
        public string total_fee { get; set; }
        public long sku_id { get; set; }
        public int num { get; set; }
        public string pic_path { get; set; }
        public string goods_url { get; set; }
        public string discount_price { get; set; }
        public string points_price { get; set; }
        public string sku_properties_name { get; set; }
        public string alias { get; set; }
    }
}
