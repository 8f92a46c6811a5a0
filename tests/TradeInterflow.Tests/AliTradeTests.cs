using System;
using System.IO;
using Operater.DAL;
using Operater.DbModel;
using Xunit;

namespace TradeInterflow.Tests
{
    public class AliTradeTests : TestBase
    {
        /// <summary>
        /// Wraps type and data in the body shape the ali_trade handler reads; data is anonymous, so
        /// orderId can be a number or a string.
        /// </summary>
        private static void HandleAli(string type, object data)
        {
            Handle("ali_trade", new { type, data });
        }

        [Fact]
        public void BuyerMakeStoresTradeAndLinksOrders()
        {
            WriteAliTrade(9001);
            // This relation ties trade 9001 and spec-1 to a Youzan order line; the handler fills
            // in the 1688 line id by matching the spec of the file's single item.
            new OrderRelationDAL().Insert(new OrderRelation { AliTid = "9001", AliSpecid = "spec-1", YzOid = "yz-oid-1" });
            new YzOrderinfoDAL().Insert(new YzOrderinfo { Oid = "yz-oid-1", Tid = "yz-1" });

            HandleAli("ORDER_BUYER_VIEW_BUYER_MAKE", new { orderId = 9001 });

            AliTradeinfo trade = new AliTradeinfoDAL().GetById("9001");
            // The file holds discount 95, stored as 0.95, and buyerUserId 77, stored as the string
            // "77". Its createTime 20261210120000000+0800 is 12:00 at UTC+8 and is compared in
            // local time, so the check holds in any machine time zone.
            Assert.Equal(25.5m, trade.TotalAmount);
            Assert.Equal(0.95m, trade.Discount);
            Assert.Equal("77", trade.BuyerUserid);
            Assert.Equal(new DateTimeOffset(2026, 12, 10, 12, 0, 0, TimeSpan.FromHours(8)).LocalDateTime, trade.CreateTime);
            AliOrderinfo order = Assert.Single(new AliOrderinfoDAL().ListGet(t => t.Tid == "9001"));
            // subItemID is id times 10, so trade 9001 gives line id 90010, which is also written
            // back to the relation row and the Youzan order row.
            Assert.Equal("90010", order.Oid);
            Assert.Equal("http://img/1.jpg", order.ProductImgUrl);
            Assert.Equal("[{\"name\":\"颜色\",\"value\":\"红\"}]", order.Skuinfos);
            Assert.Equal("90010", new OrderRelationDAL().ListGet(t => t.YzOid == "yz-oid-1")[0].AlisOid);
            Assert.Equal("90010", new YzOrderinfoDAL().GetById("yz-oid-1").AliOid);
        }

        [Theory]
        [InlineData("ORDER_BUYER_VIEW_ORDER_PAY", "waitsellersend", "等待卖家发货")]
        [InlineData("ORDER_BUYER_VIEW_ANNOUNCE_SENDGOODS", "waitbuyerreceive", "等待买家收货")]
        [InlineData("ORDER_BUYER_VIEW_PART_PART_SENDGOODS", "waitbuyerreceive", "等待买家收货")]
        public void StatusMessagesFetchTradeAndSetStatus(string type, string currentStatus, string statusStr)
        {
            WriteAliTrade(9001);

            // The file still says waitbuyerpay, so the stored status must come from the message's
            // currentStatus, for the trade and its order line alike.
            HandleAli(type, new { orderId = "9001", currentStatus });

            Assert.Equal(currentStatus, new AliTradeinfoDAL().GetById("9001").TradeStatus);
            AliOrderinfo order = Assert.Single(new AliOrderinfoDAL().ListGet(t => t.Tid == "9001"));
            Assert.Equal(currentStatus, order.OrderStatus);
            Assert.Equal(statusStr, order.StatusStr);
        }

        [Fact]
        public void SellerCloseSetsCancelledAndNotesYouzanTrade()
        {
            WriteAliTrade(9001);
            new TradeRelationDAL().Insert(new TradeRelation { AliTid = "9001", YzTid = "yz-1", CreateStatus = 1 });

            HandleAli("ORDER_BUYER_VIEW_ORDER_SELLER_CLOSE", new { orderId = "9001", currentStatus = "cancel" });

            Assert.Equal("cancel", new AliTradeinfoDAL().GetById("9001").TradeStatus);
            Assert.Equal("交易取消", new AliOrderinfoDAL().ListGet(t => t.Tid == "9001")[0].StatusStr);
            MessageNotify note = Assert.Single(new MessageNotifyDAL().ListGet(t => t.Mark == "9001"));
            Assert.Equal("发货失败-1688订单9001-商家取消了交易，对应有赞订单：【yz-1】", note.Msg);
        }

        [Fact]
        public void PriceModifyNotesAndFetchesTradeAgain()
        {
            WriteAliTrade(9001);
            HandleAli("ORDER_BUYER_VIEW_BUYER_MAKE", new { orderId = 9001 });
            // Rewriting the file after the first message changes what the next fetch returns: 20
            // instead of 25.5.
            WriteAliTrade(9001, totalAmount: 20m);

            HandleAli("ORDER_BUYER_VIEW_ORDER_PRICE_MODIFY", new { orderId = "9001" });

            Assert.Equal(20m, new AliTradeinfoDAL().GetById("9001").TotalAmount);
            // There is still one order line after the second fetch, so fetching again does not add
            // duplicate lines.
            Assert.Single(new AliOrderinfoDAL().ListGet(t => t.Tid == "9001"));
            Assert.StartsWith("1688商家修改订单价格-1688订单9001", Assert.Single(new MessageNotifyDAL().ListGet(t => t.Mark == "9001")).Msg);
        }

        [Fact]
        public void AddressModifyNotesAndStoresNewAddress()
        {
            WriteAliTrade(9001);
            HandleAli("ORDER_BUYER_VIEW_BUYER_MAKE", new { orderId = 9001 });
            WriteAliTrade(9001, address: "文三路2号");

            HandleAli("ORDER_BUYER_VIEW_ORDER_SELLER_MODIFY_ADRESS", new { orderId = "9001" });

            Assert.Equal("文三路2号", new AliTradeinfoDAL().GetById("9001").Address);
            Assert.StartsWith("1688商家修改订单地址-1688订单9001", Assert.Single(new MessageNotifyDAL().ListGet(t => t.Mark == "9001")).Msg);
        }

        [Fact]
        public void UnknownOrderStoresNothingAndLogsError()
        {
            string logFile = Path.Combine(AppContext.BaseDirectory, "Log", "1688订单处理error.log");
            // The log is deleted first, so the Contains check can only match text written by this
            // test.
            if (File.Exists(logFile)) File.Delete(logFile);

            HandleAli("ORDER_BUYER_VIEW_ORDER_PAY", new { orderId = "9404", currentStatus = "waitsellersend" });

            Assert.Null(new AliTradeinfoDAL().GetById("9404"));
            Assert.Contains("接口获取1688订单详情error：order 9404 not found", File.ReadAllText(logFile));
        }
    }
}
