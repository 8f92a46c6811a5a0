/*
 * Processes 1688 trade event messages taken from the queue. HandleExecute reads the envelope,
 * switches on its type string and passes the payload, as a string, to one handler per event.
 * Several handlers look up the matching Yz order through the trade relation table and record a
 * MessageNotify through CommonHandle. Others keep the AliTradeinfo and AliOrderinfo tables in step
 * with the order. TradeInfoHandle is the shared step that makes sure an order's rows exist: when
 * they are missing, it fetches the detail with GetAliTradeDetail and inserts the trade and item
 * rows in one transaction. Each handler catches and logs its own exceptions.
 */
using System;
using System.Collections.Generic;
using AlibabaSDK.Api;
using AlibabaSDK.Domain;
using AlibabaSDK.Request;
using CommonUtil;
using DbAccess;
using Operater.DAL;
using Operater.DbModel;
using Operater.DTO.TopMessage;

namespace TradeInterflow.Handle
{
    public class AliTradeHandle
    {
        /// <summary>
        /// Log name used by the dispatcher, TradeInfoHandle and GetAliTradeDetail; the other
        /// handlers pass their own log names.
        /// </summary>
        private static string _logName = "1688订单处理error";
        /// <summary>
        /// 1688数据库
        /// </summary>
        public static ISysSqlHelper dbMain = SysSqlHelper.CreateSqlHelper("db_main");

        /// <summary>
        /// Called by Program for queue messages whose MsgType is "ali_trade"; the argument is the
        /// 1688 envelope JSON.
        /// </summary>
        public static void HandleExecute(string message)
        {
            try
            {
                BaseAliMessage aliMessage = JSONUtil.JsonToObject<BaseAliMessage>(message);
                // Each branch turns aliMessage.data back into text with ToString, and the handler
                // parses it again into its own message type. Type strings not listed fall to the
                // default branch and are dropped without logging.
                switch (aliMessage.type)
                {
                    case "ORDER_BUYER_VIEW_BUYER_MAKE":
                        Console.WriteLine("1688创建订单");
                        CreateTradeMsg(aliMessage.data.ToString());
                        break;
                    case "ORDER_BATCH_PAY":
                        Console.WriteLine("1688订单批量支付状态同步消息");
                        BatchPayMsg(aliMessage.data.ToString());
                        break;
                    case "ORDER_BUYER_VIEW_ORDER_PAY":
                        Console.WriteLine("1688交易付款（买家视角）");
                        OrderPay(aliMessage.data.ToString());
                        break;
                    // Full shipment and partial shipment (below) both go to SendGoods, so both set
                    // the same status label.
                    case "ORDER_BUYER_VIEW_ANNOUNCE_SENDGOODS":
                        Console.WriteLine("1688订单发货（买家视角");
                        SendGoods(aliMessage.data.ToString());
                        break;
                    case "ORDER_BUYER_VIEW_ORDER_SELLER_CLOSE":
                        Console.WriteLine("1688卖家关闭订单（买家视角）");
                        OrderSaleCancel(aliMessage.data.ToString());
                        break;
                    case "ORDER_BUYER_VIEW_ORDER_PRICE_MODIFY":
                        Console.WriteLine("1688修改订单价格（买家视角)");
                        PriceModify(aliMessage.data.ToString());
                        break;
                    case "ORDER_BUYER_VIEW_ORDER_SELLER_MODIFY_ADRESS":
                        Console.WriteLine("商家修改订单地址(买家视角)");
                        AddressModify(aliMessage.data.ToString());
                        break;
                    case "LOGISTICS_MAIL_NO_CHANGE":
                        Console.WriteLine("物流单号修改消息");
                        LogisticsChange(aliMessage.data.ToString());
                        break;
                    case "ORDER_BUYER_VIEW_PART_PART_SENDGOODS":
                        Console.WriteLine("1688订单部分发货（买家视角");
                        SendGoods(aliMessage.data.ToString());
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                // Only errors outside the handlers reach here, such as a failed envelope parse or
                // a null data field.
                LogUtil.Info("主线程错误：" + ex.ToString(), _logName);
                Console.WriteLine("主线程错误：" + ex.ToString());
            }
        }

        /// <summary>
        /// 物流单号修改
        /// </summary>
        /// <param name="message"></param>
        private static void LogisticsChange(string message)
        {
            try
            {
                // Only the first entry of orderLogsItems is read, for both the lookup and the
                // Mark; an empty list throws and lands in the catch below.
                LogisticsChangeMsg logisticsChange = JSONUtil.JsonToObject<LogisticsChangeMsg>(message);
                string ytid = GetYzTid(logisticsChange.MailNoChangeModel.orderLogsItems[0].orderId);
                string msg = "1688物流单号修改-1688订单" + logisticsChange.MailNoChangeModel.orderLogsItems[0].orderId + "，对应有赞订单:" + ytid;
                msg += ",之前的运单号：" + logisticsChange.MailNoChangeModel.oldMailNo + "，更改后的运单号：" + logisticsChange.MailNoChangeModel.newMailNo;
                // A mail number change only records a note with the old and new numbers; no trade
                // or item table is touched.
                MessageNotify note = new MessageNotify()
                {
                    Msg = msg,
                    Mark = logisticsChange.MailNoChangeModel.orderLogsItems[0].orderId,
                    MsgChannel = "1688"
                };
                CommonHandle.RecorderMessage(note);
            }
            catch (Exception ex)
            {
                LogUtil.Info("主线程错误：" + ex.ToString(), "1688物流单号修改");
                Console.WriteLine("1688物流单号修改主线程错误：" + ex.ToString());
            }
        }

        /// <summary>
        /// 修改订单地址
        /// </summary>
        /// <param name="message"></param>
        private static void AddressModify(string message)
        {
            try
            {
                AddressModifyMsg modifyMsg = JSONUtil.JsonToObject<AddressModifyMsg>(message);
                // The note is written before the detail is fetched, so it is kept even when the
                // API call below fails.
                string ytid = GetYzTid(modifyMsg.orderId);

                MessageNotify note = new MessageNotify()
                {
                    Msg = "1688商家修改订单地址-1688订单" + modifyMsg.orderId + "，对应有赞订单:" + ytid,
                    Mark = modifyMsg.orderId,
                    MsgChannel = "1688"
                };
                CommonHandle.RecorderMessage(note);

                //订单查询
                AlibabaTradeDetailDomain tradeDetail = GetAliTradeDetail(modifyMsg.orderId);
                // A null detail means the API call failed and was already logged, so the address
                // columns stay unchanged.
                if (ExtendUtil.IsNull(tradeDetail)) { return; }
                // Only the six address properties are filled in. The selector passed to Update
                // limits the write to these columns on the row whose Tid matches, so the other
                // fields keep their stored values.
                AliTradeinfo aliTrade = new AliTradeinfo()
                {
                    Province = tradeDetail.nativeLogistics.province,
                    City = tradeDetail.nativeLogistics.city,
                    Area = tradeDetail.nativeLogistics.area,
                    Address = tradeDetail.nativeLogistics.address,
                    Mobile = tradeDetail.nativeLogistics.mobile,
                    Town = tradeDetail.nativeLogistics.town,

                };
                new AliTradeinfoDAL().Update(aliTrade, i => new { i.Province, i.City, i.Area, i.Address, i.Mobile, i.Town }, t => t.Tid == modifyMsg.orderId);
            }
            catch (Exception ex)
            {
                LogUtil.Info("主线程错误：" + ex.ToString(), "1688修改订单价格");
                Console.WriteLine("1688修改订单价格主线程错误：" + ex.ToString());
            }
        }

        /// <summary>
        /// 修改订单价格
        /// </summary>
        /// <param name="message"></param>
        private static void PriceModify(string message)
        {
            try
            {
                PriceModifyMsg priceModifyMsg = JSONUtil.JsonToObject<PriceModifyMsg>(message);
                string ytid = GetYzTid(priceModifyMsg.orderId);
                MessageNotify note = new MessageNotify()
                {
                    Msg = "1688商家修改订单价格-1688订单" + priceModifyMsg.orderId + "，对应有赞订单:" + ytid,
                    Mark = priceModifyMsg.orderId,
                    MsgChannel = "1688"
                };
                CommonHandle.RecorderMessage(note);

                //数据库执行
                new AliTradeinfoDAL().UseTran(() =>
                {
                    // The trade row and every item row of the order are removed first. Without
                    // this, TradeInfoHandle would find the existing row and return true without
                    // fetching the new prices.
                    new AliTradeinfoDAL().Delete(priceModifyMsg.orderId);
                    new AliOrderinfoDAL().Delete(t => t.Tid == priceModifyMsg.orderId);
                    // TradeInfoHandle reports failure as false rather than throwing, so the false
                    // result is turned into an exception that leaves the transaction callback and
                    // is logged by the catch below.
                    if (!TradeInfoHandle(priceModifyMsg.orderId)) { throw new Exception("1688订单" + priceModifyMsg.orderId + "重新获取失败"); }
                });
            }
            catch (Exception ex)
            {
                LogUtil.Info("主线程错误：" + ex.ToString(), "1688修改订单价格");
                Console.WriteLine("1688修改订单价格主线程错误：" + ex.ToString());
            }
        }

        /// <summary>
        /// 卖家订单关闭订单
        /// </summary>
        /// <param name="message"></param>
        private static void OrderSaleCancel(string message)
        {
            try
            {
                OrderSaleCancelMsg orderCancel = JSONUtil.JsonToObject<OrderSaleCancelMsg>(message);
                // The status is changed before the note is written. ChangeTradeStatus catches its
                // own errors, so the note is still recorded if the status update fails.
                ChangeTradeStatus(orderCancel.orderId, orderCancel.currentStatus, "交易取消");
                string ytid = GetYzTid(orderCancel.orderId);
                MessageNotify note = new MessageNotify()
                {
                    Msg = "发货失败-1688订单" + orderCancel.orderId + "-商家取消了交易，对应有赞订单：【" + ytid + "】",
                    Mark = orderCancel.orderId,
                    MsgChannel = "1688"
                };
                CommonHandle.RecorderMessage(note);

            }
            catch (Exception ex)
            {
                LogUtil.Info("主线程错误：" + ex.ToString(), "1688卖家关闭订单");
                Console.WriteLine("主线程错误：" + ex.ToString());
            }
        }

        /// <summary>
        /// 改变订单状态
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="currentStatus"></param>
        private static void ChangeTradeStatus(string orderId, string currentStatus, string statusStr)
        {
            try
            {
                // TradeInfoHandle first makes sure the rows exist, fetching and inserting them if
                // needed. On false, the status change is skipped and only TradeInfoHandle's own
                // log records why.
                if (TradeInfoHandle(orderId))
                {
                    AliTradeinfo tradeInfo = new AliTradeinfo()
                    {
                        TradeStatus = currentStatus
                    };
                    new AliTradeinfoDAL().UseTran(() =>
                    {
                        // For an order that was just fetched, this overwrites the API status
                        // stored moments earlier with the status carried by the message.
                        new AliTradeinfoDAL().Update(tradeInfo, i => new { i.TradeStatus }, t => t.Tid == orderId);

                        AliOrderinfo aliorder = new AliOrderinfo()
                        {
                            OrderStatus = currentStatus,
                            StatusStr = statusStr
                        };
                        // Every item row of the order gets the same OrderStatus and StatusStr,
                        // whatever state each item had before.
                        new AliOrderinfoDAL().Update(aliorder, i => new { i.OrderStatus, i.StatusStr }, t => t.Tid == orderId);
                    });

                }

            }
            catch (Exception ex)
            {
                LogUtil.Info("主线程错误：" + ex.ToString(), "修改订单状态");
                Console.WriteLine("主线程错误：" + ex.ToString());
            }
        }

        /// <summary>
        /// 订单发货
        /// </summary>
        /// <param name="message"></param>
        private static void SendGoods(string message)
        {
            try
            {
                SendGoodsMsg sendGoods = JSONUtil.JsonToObject<SendGoodsMsg>(message);
                // Used for both full and partial shipment messages; the label given is the Chinese
                // text for waiting for the buyer to receive.
                ChangeTradeStatus(sendGoods.orderId, sendGoods.currentStatus, "等待买家收货");

            }
            catch (Exception ex)
            {
                LogUtil.Info("主线程错误：" + ex.ToString(), "1688订单发货");
                Console.WriteLine("主线程错误：" + ex.ToString());
            }
        }

        /// <summary>
        /// Handles the buyer-view payment event by setting the status from the message, with the
        /// label for waiting for the seller to ship.
        /// </summary>
        private static void OrderPay(string message)
        {
            try
            {
                OrderPayMsg orderPay = JSONUtil.JsonToObject<OrderPayMsg>(message);
                ChangeTradeStatus(orderPay.orderId, orderPay.currentStatus, "等待卖家发货");
            }
            catch (Exception ex)
            {
                LogUtil.Info("主线程错误：" + ex.ToString(), "1688交易付款");
                Console.WriteLine("主线程错误：" + ex.ToString());
            }
        }

        private static void BatchPayMsg(string message)
        {
            try
            {
                BatchPayMsg batchPayMessage = JSONUtil.JsonToObject<BatchPayMsg>(message);
                foreach (BatchPayMsgItem item in batchPayMessage.batchPay)
                {
                }
            }
            catch (Exception ex)
            {
                LogUtil.Info("主线程错误：" + ex.ToString(), "批量支付状态同步消息");
                Console.WriteLine("主线程错误：" + ex.ToString());
            }
        }

        /// <summary>
        /// 1688 创建订单
        /// </summary>
        public static void CreateTradeMsg(string msg)
        {
            try
            {
                // The id is converted with ToString wherever it is compared, because
                // TradeInfoHandle and the item rows key on string ids.
                AliTradeCreateMsg aliTradeCreateMsg = JSONUtil.JsonToObject<AliTradeCreateMsg>(msg);
                if (TradeInfoHandle(aliTradeCreateMsg.orderId.ToString()))
                {
                    // Item rows are read back from the table, so they exist whether
                    // TradeInfoHandle just inserted them or found them already stored.
                    List<AliOrderinfo> aliOrderinfo = new AliOrderinfoDAL().ListGet(t => t.Tid == aliTradeCreateMsg.orderId.ToString());
                    if (ExtendUtil.IsNull(aliOrderinfo) || aliOrderinfo.Count == 0) { return; }
                    // Each 1688 item is linked to relation rows that match on both Tid and SpecId.
                    // Its Oid is written into OrderRelation.AlisOid and into the Yz order row
                    // named by the relation.
                    foreach (AliOrderinfo ord in aliOrderinfo)
                    {
                        OrderRelation rela = new OrderRelation()
                        {
                            AlisOid = ord.Oid
                        };
                        List<OrderRelation> orderRe = new OrderRelationDAL().ListGet(t => t.AliTid == ord.Tid && t.AliSpecid == ord.SpecId);
                        // Items with no relation row are skipped, so their Oid is stored nowhere
                        // outside AliOrderinfo.
                        if (orderRe.Count == 0) { continue; }
                        // This update writes to every relation row matching Tid and SpecId. The Yz
                        // update below only uses the first row's YzOid: with two matching
                        // relations, both get AlisOid, but only orderRe[0]'s Yz order gets AliOid.
                        new OrderRelationDAL().Update(rela, i => new { i.AlisOid }, t => t.AliTid == ord.Tid && t.AliSpecid == ord.SpecId);

                        YzOrderinfo yzOrder = new YzOrderinfo()
                        {
                            AliOid = ord.Oid,

                        };
                        new YzOrderinfoDAL().Update(yzOrder, i => new { i.AliOid }, t => t.Oid == orderRe[0].YzOid);
                    }
                }

            }
            catch (Exception ex)
            {
                LogUtil.Info("主线程错误：" + ex.ToString(), "1688创建订单消息");
                Console.WriteLine("主线程错误：" + ex.ToString());
            }
        }

        /// <summary>
        /// 处理Ali订单信息，先判断是否存在，不存在则从接口获取信息并写入到数据库
        /// </summary>
        /// <param name="tid"></param>
        /// <returns>返回true则是需要处理，false则是不需要处理</returns>
        private static bool TradeInfoHandle(string tid)
        {
            try
            {
                AliTradeinfo aliTradeinfo = new AliTradeinfoDAL().GetById(tid);
                // A stored row with a non-empty Tid counts as present, and no API call is made;
                // its data is not refreshed.
                if (!ExtendUtil.IsNull(aliTradeinfo) && !ExtendUtil.IsNullOrEmpty(aliTradeinfo.Tid))
                {
                    return true;
                }

                AlibabaTradeDetailDomain tradeDetail = GetAliTradeDetail(tid);
                if (ExtendUtil.IsNull(tradeDetail))
                {
                    // GetAliTradeDetail has already logged the failure.
                    return false;
                }
                // Time strings go through ParseTime, and an empty one stays null. Discount is
                // divided by 100, so a value of 150 is stored as 1.50; EntryDiscount below is
                // treated the same way.
                aliTradeinfo = new AliTradeinfo()
                {
                    Tid = tradeDetail.baseInfo.id.ToString(),
                    PayTime = ParseTime(tradeDetail.baseInfo.payTime),
                    AllDeliveredTime = ParseTime(tradeDetail.baseInfo.allDeliveredTime),
                    Discount = tradeDetail.baseInfo.discount / 100m,
                    AlipayTradeId = tradeDetail.baseInfo.alipayTradeId,
                    SumProductPayment = tradeDetail.baseInfo.sumProductPayment,
                    BuyerFeedback = tradeDetail.baseInfo.buyerFeedback,
                    BuyerLoginId = tradeDetail.baseInfo.buyerLoginId,
                    ModifyTime = ParseTime(tradeDetail.baseInfo.modifyTime),
                    CloseReason = tradeDetail.baseInfo.closeReason,
                    SellerAlipayId = tradeDetail.baseInfo.sellerAlipayId,
                    CompleteTime = ParseTime(tradeDetail.baseInfo.completeTime),
                    SellerLoginid = tradeDetail.baseInfo.sellerLoginId,
                    BuyerId = tradeDetail.baseInfo.buyerID,
                    CloseOperateType = tradeDetail.baseInfo.closeReason,
                    TotalAmount = tradeDetail.baseInfo.totalAmount,
                    SellerId = tradeDetail.baseInfo.sellerID,
                    ShippingFee = tradeDetail.baseInfo.shippingFee,
                    BuyerUserid = tradeDetail.baseInfo.buyerUserId.ToString(),
                    BuyerMemo = tradeDetail.baseInfo.buyerMemo,
                    Refund = tradeDetail.baseInfo.refund,
                    TradeStatus = tradeDetail.baseInfo.status,
                    RefundPayment = tradeDetail.baseInfo.refundPayment,
                    CouponFee = tradeDetail.baseInfo.couponFee,
                    RefundStatus = tradeDetail.baseInfo.refundStatus,
                    Remark = tradeDetail.baseInfo.remark,
                    CloseRemark = tradeDetail.baseInfo.closeRemark,
                    ReceivingTime = ParseTime(tradeDetail.baseInfo.receivingTime),
                    SellerUserid = tradeDetail.baseInfo.sellerUserId.ToString(),
                    CreateTime = ParseTime(tradeDetail.baseInfo.createTime),
                    RefundId = tradeDetail.baseInfo.refundId,
                    Province = tradeDetail.nativeLogistics.province,
                    City = tradeDetail.nativeLogistics.city,
                    Area = tradeDetail.nativeLogistics.area,
                    Address = tradeDetail.nativeLogistics.address,
                    Mobile = tradeDetail.nativeLogistics.mobile,
                    Town = tradeDetail.nativeLogistics.town,
                };

                List<AliOrderinfo> aliOrderinfos = new List<AliOrderinfo>();
                // Each product item becomes one AliOrderinfo row keyed by its subItemID. The item
                // is tied to the order through the same baseInfo id used as the trade's Tid.
                foreach (ProductItemsItem item in tradeDetail.productItems)
                {
                    // ProductImgUrl takes the first entry of the image list, and logisticsStatus
                    // is cast to a nullable int.
                    AliOrderinfo aliOrderinfo = new AliOrderinfo()
                    {
                        Oid = item.subItemID.ToString(),
                        Tid = tradeDetail.baseInfo.id.ToString(),
                        ItemAmount = item.itemAmount,
                        Name = item.name,
                        Price = item.price,
                        ProductId = item.productID.ToString(),
                        ProductImgUrl = item.productImgUrl[0],
                        ProductSnapshotUrl = item.productSnapshotUrl,
                        Quantity = item.quantity,
                        Refund = item.refund,
                        SkuId = item.skuID.ToString(),
                        OrderStatus = item.status,
                        Unit = item.unit,
                        Weight = item.weight,
                        WeightUnit = item.weight_unit,
                        EntryDiscount = item.entryDiscount / 100m,
                        SpecId = item.specId,
                        StatusStr = item.statusStr,
                        RefundStatus = item.refundStatus,
                        CloseReason = item.closeReason,
                        LogisticsStatus = (int?)item.logisticsStatus,
                        GmtCreate = ParseTime(item.gmtCreate),
                        GmtModified = ParseTime(item.gmtModified),
                        GmtCompleted = ParseTime(item.gmtCompleted),
                        RefundId = item.refundId,
                        RefundIdForas = item.refundIdForAs,
                    };
                    // A null or empty skuInfos list is stored as an empty string; otherwise the
                    // list is kept as JSON text.
                    if (ExtendUtil.IsNull(item.skuInfos) || item.skuInfos.Count == 0)
                    {
                        aliOrderinfo.Skuinfos = "";
                    }
                    else
                    {
                        aliOrderinfo.Skuinfos = JSONUtil.ObjectToJson(item.skuInfos);
                    }
                    aliOrderinfos.Add(aliOrderinfo);
                }

                // The trade row and its item rows are inserted inside a single UseTran call, the
                // trade row first.
                new AliTradeinfoDAL().UseTran(() =>
                {
                    new AliTradeinfoDAL().Insert(aliTradeinfo);
                    new AliOrderinfoDAL().InsertRange(aliOrderinfos);
                });

                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the mapping, such as a ParseTime format error or an empty
                // image list, or from the insert, ends here and makes the method return false.
                LogUtil.Info("处理订单表数据error：" + ex.ToString(), _logName);
                Console.WriteLine("处理订单表数据error：" + ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// 从接口获取订单详情
        /// </summary>
        /// <param name="tid"></param>
        private static AlibabaTradeDetailDomain GetAliTradeDetail(string tid)
        {
            try
            {
                // The request asks for the order by id with webSite set to "1688"; the access
                // token comes from the cache in CommonHandle.
                AlibabaTradeDeatilGetRequest aliTradeDetail = new AlibabaTradeDeatilGetRequest
                {
                    orderId = tid,
                    webSite = "1688"
                };
                var alitradeRes = AliabaClient.Execute(aliTradeDetail, CommonHandle.GetAliToken());
                // A null response, a response with Success false, and a null result are all
                // treated as failure. The API's ErrorMsg is logged when a response exists.
                if (ExtendUtil.IsNull(alitradeRes) || !alitradeRes.Success || ExtendUtil.IsNull(alitradeRes.result))
                {
                    LogUtil.Info("接口获取1688订单详情error：" + (ExtendUtil.IsNull(alitradeRes) ? "null" : alitradeRes.ErrorMsg), _logName);
                    return null;
                }
                return alitradeRes.result;
            }
            catch (Exception ex)
            {
                LogUtil.Info("接口获取1688订单详情error：" + ex.ToString(), _logName);
                Console.WriteLine("接口获取1688订单详情error：" + ex.ToString());
            }
            // Reached only after an exception; the caller sees the same null as for an API
            // failure.
            return null;
        }

        /// <summary>
        /// 时间转换
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private static DateTime? ParseTime(string time)
        {
            // Null or empty input gives null, so optional times such as completeTime or
            // receivingTime are stored as null.
            if (ExtendUtil.IsNullOrEmpty(time)) { return null; }
            // The text must match the exact layout: year, month, day, hour, minute, second,
            // three-digit milliseconds, then the UTC offset. Anything else throws a
            // FormatException, which the calling method's catch handles.
            return DateTime.ParseExact(time, "yyyyMMddHHmmssfffzzz", System.Globalization.CultureInfo.InvariantCulture,
                     System.Globalization.DateTimeStyles.None);
        }

        /// <summary>
        /// 获取有赞订单id
        /// </summary>
        /// <param name="tid"></param>
        /// <returns></returns>
        private static string GetYzTid(string tid)
        {
            // Looks up the relation row by the 1688 order id. The result only goes into note text,
            // so a missing relation gives a readable placeholder saying no matching Yz order was
            // found, not null.
            TradeRelation trade = new TradeRelationDAL().GetById(tid);
            string ytid = "";
            if (ExtendUtil.IsNull(trade) || ExtendUtil.IsNullOrEmpty(trade.AliTid))
            {
                ytid = "没有找到对应有赞的订单";
            }
            else
            {
                ytid = trade.YzTid;
            }
            return ytid;
        }

    }
}
