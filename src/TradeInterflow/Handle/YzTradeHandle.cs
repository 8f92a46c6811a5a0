/*
 * Processes YouZan trade push messages and mirrors them into local tables. HandleExecute parses
 * the JSON envelope, URL-decodes its inner body and routes by message type. Each handled type
 * first calls TradeUpdate, which stores the trade and its sub-orders the first time a tid is seen,
 * using detail fetched from the YouZan API. The status handlers then overwrite only the status
 * columns of that stored row. A trade close also cancels every linked 1688 order and records a
 * notification for each attempt. Errors are logged and not rethrown.
 */
using AlibabaSDK.Api;
using AlibabaSDK.Request;
using AlibabaSDK.Response;
using CommonUtil;
using Operater.DAL;
using Operater.DbModel;
using Operater.DTO.TopMessage;
using Operater.Service.System;
using System;
using System.Collections.Generic;
using System.Text;
using YouZanSDKStandard.Api;
using YouZanSDKStandard.Api.Domain;
using YouZanSDKStandard.Api.Request;
using YouZanSDKStandard.Api.Response;
using Operater.DTO;
using DbAccess;

namespace TradeInterflow.Handle
{
    public class YzTradeHandle
    {
        /// <summary>
        /// Log category used by the catch blocks in HandleExecute and TradeClose; TradeUpdate
        /// writes to a different category.
        /// </summary>
        static string _logName = "有赞订单处理error";

        /// <summary>
        /// 获取有关处理项
        /// </summary>
        public static ISysSqlHelper dbMain = SysSqlHelper.CreateSqlHelper("db_main");

        /// <summary>
        /// 有赞处理
        /// </summary>
        /// <param name="message"></param>
        public static void HandleExecute(string message)
        {
            try
            {
                // The envelope's id is used as the YouZan tid, and its msg field holds a
                // URL-encoded JSON body that the handlers below deserialize.
                var msg = JSONUtil.JsonToObject<YouZanMsgModel>(message);
                var msgBody = ExtendUtil.ToUrlDecode(msg.msg, null);

                // Any type not listed falls to the default branch and is ignored without logging.
                switch (msg.type)
                {
                    //创建订单
                    case "trade_TradeCreate":
                        Console.WriteLine("【有赞】订单创建");
                        // Creation needs only the tid, so the body is not parsed; TradeUpdate
                        // fetches everything else from the API.
                        TradeCreate(msg.id);
                        break;
                    //买家付款即商家待发货
                    case "trade_TradeBuyerPay":
                        Console.WriteLine("【有赞】买家付款(即商家待发货)");
                        // The buyer-pay body has the full trade-detail shape, so its update time
                        // is read from full_order_info.order_info, while ship and success bodies
                        // use the flat TradeStatusUpMsg shape.
                        var payTrade = JSONUtil.JsonToObject<TradeDetailResult>(msgBody);
                        TradeStatusUp(msg.id, "WAIT_SELLER_SEND_GOODS", "等待卖家发货", payTrade.full_order_info.order_info.update_time);
                        break;
                    //卖家发货
                    case "trade_TradeSellerShip":
                        Console.WriteLine("【有赞】卖家发货");
                        var shipMsg = JSONUtil.JsonToObject<TradeStatusUpMsg>(msgBody);
                        TradeStatusUp(msg.id, "WAIT_BUYER_CONFIRM_GOODS", "等待买家确认收货", shipMsg.update_time);
                        break;
                    //交易成功
                    case "trade_TradeSuccess":
                        Console.WriteLine("【有赞】交易成功");
                        var successMsg = JSONUtil.JsonToObject<TradeStatusUpMsg>(msgBody);
                        TradeStatusUp(msg.id, "TRADE_SUCCESS", "交易成功", successMsg.update_time);
                        break;
                    //交易关闭
                    case "trade_TradeClose":
                        Console.WriteLine("【有赞】交易关闭");
                        // Unlike the other branches, the close handler receives the decoded body
                        // and takes the tid from it rather than from msg.id.
                        TradeClose(msgBody);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception, such as bad JSON or a null nested object in the body, ends here,
                // so the message is logged and dropped with no retry.
                LogUtil.Info("主线程错误：" + e.ToString(), _logName);
            }
        }

        /// <summary>
        /// 有赞交易关闭
        /// </summary>
        /// <param name="message"></param>
        private static void TradeClose(string message)
        {
            try
            {
                var closeMsg = JSONUtil.JsonToObject<TradeCloseMsg>(message);
                // The local row must exist before it is updated; if the YouZan detail fetch fails,
                // nothing is updated and no 1688 order is cancelled.
                if (TradeUpdate(closeMsg.tid))
                {
                    var us = new YzTradeinfo()
                    {
                        Status = "TRADE_CLOSED",
                        StatusStr = "交易关闭",
                        UpdateTime = closeMsg.update_time,
                        CloseType = closeMsg.close_type
                    };
                    // Partial update: only the four selected columns are written, on the row whose
                    // Tid matches, so the defaults left in the other properties of us never reach
                    // the table.
                    new YzTradeinfoDAL().Update(us, i => new { i.Status, i.StatusStr, i.UpdateTime, i.CloseType }, t => t.Tid == closeMsg.tid);
                    //若订单被拍下且下单成功，此时则取消1688上的订单；

                    //1.由tid查询是否被取消且1688订单存在
                    var tradeRelations = new TradeRelationDAL().ListGet(t => t.YzTid == closeMsg.tid && t.CreateStatus != 0);

                    // With no linked 1688 orders the close ends after the local status update.
                    if (ExtendUtil.IsNull(tradeRelations) || tradeRelations.Count == 0)
                    {
                        return;
                    }
                    // Each linked 1688 order is cancelled on its own, so one failed cancel does
                    // not stop the others.
                    foreach (var item in tradeRelations)
                    {
                        //2.取消1688订单
                        AlibabaTradeCancelRequest ali = new AlibabaTradeCancelRequest()
                        {
                            webSite = "1688",
                            tradeID = item.AliTid,
                            cancelReason = "buyerCancel",
                        };
                        AlibabaTradeCancelResponse aliRe = AliabaClient.Execute<AlibabaTradeCancelResponse>(ali, CommonHandle.GetAliToken());
                        // A null response and an unsuccessful response both count as failure; the
                        // note carries "null" or the returned ErrorMsg respectively.
                        if (ExtendUtil.IsNull(aliRe) || !aliRe.Success)
                        {
                            var mr = new MessageNotify
                            {
                                Msg = "有赞订单[" + closeMsg.tid + "]交易取消，取消1688订单[" + item.AliTid + "]失败:" + (ExtendUtil.IsNull(aliRe) ? "null" : aliRe.ErrorMsg),
                                Mark = closeMsg.tid
                            };
                            // Failures are reported through CommonHandle.RecorderMessage with the
                            // YouZan tid as the mark, the same as successes below.
                            CommonHandle.RecorderMessage(mr);
                            continue;
                        }
                        var mr1 = new MessageNotify
                        {
                            Msg = "有赞订单[" + closeMsg.tid + "]交易取消，取消1688订单[" + item.AliTid + "]成功！",
                            Mark = closeMsg.tid
                        };
                        CommonHandle.RecorderMessage(mr1);
                    }
                }


            }
            catch (Exception e)
            {
                // The raw body is logged with the exception so the close can be replayed by hand.
                LogUtil.Info("有赞交易关闭错误：" + message + "--" + e.ToString(), _logName);
            }
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        /// <param name="tid"></param>
        /// <param name="status"></param>
        /// <param name="statusStr"></param>
        /// <param name="upDateTime"></param>
        public static void TradeStatusUp(string tid, string status, string statusStr, DateTime upDateTime)
        {
            // If the trade is neither stored nor fetchable, the status change is skipped silently
            // apart from TradeUpdate's own log line.
            if (TradeUpdate(tid))
            {
                var us = new YzTradeinfo()
                {
                    Status = status,
                    StatusStr = statusStr,
                    UpdateTime = upDateTime
                };
                // When TradeUpdate has just inserted the row, this overwrites the fetched status
                // with the pushed one and its update time.
                new YzTradeinfoDAL().Update(us, i => new { i.Status, i.StatusStr, i.UpdateTime }, t => t.Tid == tid);
            }
        }
        /// <summary>
        /// 创建订单
        /// </summary>
        /// <param name="tid"></param>
        public static void TradeCreate(string tid)
        {
            // The boolean result is ignored; a failed fetch is only visible in TradeUpdate's log.
            TradeUpdate(tid);
        }
        /// <summary>
        /// 订单入库
        /// </summary>
        /// <param name="tid"></param>
        /// <returns></returns>
        private static bool TradeUpdate(string tid)
        {
            // Existing tids return at once without an API call, so repeated messages never insert
            // duplicates, but the stored trade details are also never refreshed here.
            if (new YzTradeinfoDAL().IsExist(t => t.Tid == tid))
            {
                return true;
            }
            var yzTradeGet = new YouZanTradeDetailGetRequest() { tid = tid, };
            var yzTradeGetRes = YouZanClient.Execute<YouZanTradeDetailGetResponse>(yzTradeGet, CommonHandle.GetYzToken());
            // A null response and a response with success false are both treated as failure, and
            // the method returns false without storing anything.
            if (ExtendUtil.IsNull(yzTradeGetRes) || !yzTradeGetRes.success)
            {
                LogUtil.Info("获取有赞订单详情失败：" + tid + "--" + (ExtendUtil.IsNull(yzTradeGetRes) ? "null" : yzTradeGetRes.message), "有赞处理错误");
                return false;
            }
            //解密地址
            var add = new TradeCreateService().DecryptTrade(yzTradeGetRes.data.full_order_info, CommonHandle.GetYzToken());

            // Shortcuts for the order block and the whole detail; the nested objects used below
            // are read without null checks, so a missing block throws to the caller's catch.
            StructurizationOrderInfoDetail orderInfo = yzTradeGetRes.data.full_order_info.order_info;//订单数据
            TradeDetailResult td = yzTradeGetRes.data;//全数据
                                                      //当前的订单入库
            YzTradeinfo yzTradeinfo = new YzTradeinfo()
            {
                Tid = orderInfo.tid,
                CreateTime = orderInfo.created,//是	订单创建时间
                YzOpenId = td.full_order_info.buyer_info.yz_open_id,//是	买家有赞账户 ID
                OuterUserId = td.full_order_info.buyer_info.outer_user_id,//是	有赞系统用户唯一标识
                PayTime = orderInfo.pay_time,//否	订单付款时间
                CloseType = orderInfo.close_type,//否	淘宝退款关闭(2)、手动关闭(0)、超时关闭(1)
                ConfirmTime = orderInfo.confirm_time,//否	订单确认时间
                ConsignTime = orderInfo.consign_time,//否	发货时间
                ExpiredTime = orderInfo.expired_time,//否	订单过期时间
                ExpressType = orderInfo.express_type,//否	1有赞物流2无物流3自提3:自提
                PayType = orderInfo.pay_type,//否	0 全款购买	1 定金预售	2 货到付款
                RefundState = orderInfo.refund_state,//否	维权状态：0：买家并没有发起维权；2:卖家已经同意退款；4:维权等待买家修改；5：退款成功；6：买家发起维权，等待卖家处理；7：卖家拒绝退款后，客户等待运营平台介入；8：卖家拒绝退款后，客户主动撤销维权；9：卖家拒绝退款后; 超时自动撤销维权；10：发起退款后,退款失败(7~10针对京东)；11：客户拒绝修改退款申请；12：客户重新发起退款退货。
                Status = orderInfo.status,//否	订单状态 TRADE_NO_CREATE_PAY(没有创建支付交易) WAIT_BUYER_PAY(等待买家付款) WAIT_PAY_CONFIRM(待支付确认) WAIT_GROUP(等待成团) WAIT_SELLER_SEND_GOODS(等待卖家发货，即:买家已付款) WAIT_BUYER_CONFIRM_GOODS(等待买家确认收货，即:卖家已发货) TRADE_BUYER_SIGNED(买家已签收,货到付款专用) TRADE_SUCCESS(交易成功) TRADE_CLOSED(交易关闭) REFUND_REVIEWING(退款审核中)
                StatusStr = orderInfo.status_str,//否	订单状态文本
                SuccessTime = orderInfo.success_time,//否	交易成功的时间
                Type = orderInfo.type,//否		0:普通交易 1:普通担保交易 2:餐饮外卖3:酒店业务4:机票业务5:有赞借卡9:有赞卡赞币:通兑:卡类型由reward_select_type决定11:有赞卡商品卡12:有赞卡籍卡26:闪礼品27:伪有赞卡,外部卡类型商品28:优惠券-外部卡兑换,外部卡类型商品
                UpdateTime = orderInfo.update_time,//是	订单更新时间
                BuyerMessage = td.full_order_info.remark_info.buyer_message,//否	买家留言
                TradeMemo = td.full_order_info.remark_info.trade_memo,//否	交易备注
                Star = td.full_order_info.remark_info.star,//否	订单标星的星数，0为未标星，1~5为标星
                BuyerPhone = add.BuyerPhone,//否	收货人电话
                FansNickname = td.full_order_info.buyer_info.fans_nickname,//否	微信昵称
                FansId = td.full_order_info.buyer_info.fans_id.ToString(),//否	微信粉丝id
                DeliveryAddress = add.DeliveryAddress,//否	收货详细地址
                DeliveryCity = td.full_order_info.address_info.delivery_city,//否	收货地址所在市
                DeliveryDistrict = td.full_order_info.address_info.delivery_district,//否	收货地址所在区
                DeliveryPostalCode = td.full_order_info.address_info.delivery_postal_code,//否	收货地址邮政编码
                DeliveryProvince = td.full_order_info.address_info.delivery_province,//否	收货地址所在省
                ReceiverName = add.ReceiverName,//否	收货人姓名
                ReceiverTel = add.ReceiverTel,//否	收货人座机
                PayTypeStr = orderInfo.pay_type_str,//否	支付类型文本;未支付/微信支付/微信维权
                Payment = PriceTran(td.full_order_info.pay_info.payment),//是	实付款，(pay_type为1时为尾款的金额，其它情况为累加所有子订单的payment之后的价格)
                RealPay = PriceTran(td.full_order_info.pay_info.real_payment),//否	实际支付邮费
                PostFee = PriceTran(td.full_order_info.pay_info.post_fee),//否	订单邮费
                TotalFee = PriceTran(td.full_order_info.pay_info.total_fee),//是	总价，不包括邮费
                AdjustFee = PriceTran(td.order_promotion.adjust_fee),//是	订单特价的差额，买家减价为负，买家加价为正，这个字段包含多子单之间的均摊部分，但是不包括子单明细里面的adjust_fee

            };

            // One YzOrderinfo is built per sub-order, each keyed to the parent tid.
            List<YzOrderinfo> oidList = new List<YzOrderinfo>();
            foreach (var item in td.full_order_info.orders)
            {
                // Price is parsed directly with decimal.Parse, so an empty value throws and aborts
                // the whole insert, while the fields passed through PriceTran become 0; an empty
                // points_price also becomes 0.
                YzOrderinfo oidInfo = new YzOrderinfo()
                {
                    Oid = item.oid,
                    Tid = orderInfo.tid,
                    ItemId = item.item_id.ToString(),//是	子订单C端顾客可见ID，与商品ID一致
                    IsPreSale = item.is_pre_sale,//否	是否预售
                    Price = decimal.Parse(item.price),//是	子商品价格
                    Title = item.title,//是	子订单标题
                    SkuNo = item.sku_no,//是	子订单交易中商品SKU对应的商家编码
                    ItemNo = item.item_no,//是	子订单交易中商品规格对应的商品编码item_no
                    TariffRule = item.tariff_rule,//否	子订单交易中商品规格对应的商品税费
                    Payment = PriceTran(item.payment),//是	子订单交易实付款=number*price+adjust_fee
                    FenxiaoDiscountPrice = PriceTran(item.fenxiao_discount_price),//否	小C优惠金额总和
                    ItemProps = item.item_props,//否	商品属性
                    IsPresent = item.is_present ? 1 : 0,//否	交易下订单此商品是否为赠品
                    ItemType = item.item_type,//否	商品类型 0:普通商品 1:虚拟商品 2:外卖商品 3:实物卡密商品 4:优惠券 5:话费直充 6:话费慢冲 7:京东E卡密 9:游戏直充 10:电子书 11:点卡 13:机票 15:酒店 18:出行业务 19:口红机 20:旅游业务 21:酒水 22:白酒 23:跨境交易 24:卡赞商品 26:票务 27:话费券 99:分销商品
                    OuterItemId = item.outer_item_id,//否	商品外部ID，与商品编码(Item Code)一致
                    OuterSkuId = item.outer_sku_id,//否	为 sku_id 对应的外部id，与SKU编码(SKU Code)一致
                    TotalFee = PriceTran(item.total_fee),//是	子订单价格与数量的乘积
                    SkuId = item.sku_id.ToString(),//是	商品型号ID
                    Num = item.num,//是	子订单商品数量
                    PicPath = item.pic_path,//是	子订单商品展示图地址
                    GoodsUrl = item.goods_url,//是	子商品对应的地址
                    DiscountPrice = PriceTran(item.discount_price),//否	子订单优惠金额
                    PointsPrice = ExtendUtil.IsNullOrEmpty(item.points_price) ? 0 : int.Parse(item.points_price),//否	子订单使用积分个数
                    SkuPropertiesName = item.sku_properties_name,//是	子订单交易中商品规格信息
                    Alias = item.alias//是	子订单商品别名
                };

                oidList.Add(oidInfo);
            }



            // The trade row and all its sub-order rows are inserted within a single UseTran call;
            // nothing is written before this point, so an exception while building the rows leaves
            // the tables untouched.
            new YzTradeinfoDAL().UseTran(() =>
            {
                new YzTradeinfoDAL().Insert(yzTradeinfo);
                new YzOrderinfoDAL().InsertRange(oidList);
            });
            // Exceptions from the insert are not caught here and propagate to the calling
            // handler's catch block.
            return true;
        }

        /// <summary>
        /// Converts an API money string to decimal: null or empty gives 0, and "12.50" gives
        /// 12.50m; any other non-numeric text throws a FormatException.
        /// </summary>
        private static decimal PriceTran(string price)
        {
            return ExtendUtil.IsNullOrEmpty(price) ? decimal.Zero : decimal.Parse(price);
        }
    }
}
