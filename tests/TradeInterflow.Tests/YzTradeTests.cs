using System;
using System.IO;
using System.Text;
using CommonUtil;
using Operater.DAL;
using Operater.DbModel;
using Xunit;

namespace TradeInterflow.Tests
{
    public class YzTradeTests : TestBase
    {
        private static string Encrypt(string text)
        {
            return "$" + Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) + "$";
        }

        private static void HandleYz(string id, string type, string msg)
        {
            // msg is URL-escaped, so the handler has to unescape it before reading its JSON.
            Handle("yz_trade", new { id, type, msg = Uri.EscapeDataString(msg) });
        }

        /// <summary>A Youzan trade file: created, waiting for payment, one order of two cups.</summary>
        private static void WriteYzTrade(string tid)
        {
            // receiver_tel stays plain and must pass decryption unchanged. Amounts are strings,
            // for example adjust_fee "-1.50", which is stored as -1.5.
            var trade = new
            {
                full_order_info = new
                {
                    order_info = new { tid, created = "2026-12-10 12:00:00", update_time = "2026-12-10 12:00:00", status = "WAIT_BUYER_PAY", status_str = "等待买家付款" },
                    buyer_info = new { buyer_phone = Encrypt("13800000000"), fans_id = 5 },
                    remark_info = new { buyer_message = "尽快发货" },
                    address_info = new { delivery_province = "浙江省", delivery_address = Encrypt("西湖路1号"), receiver_name = Encrypt("张三"), receiver_tel = "0571-1234" },
                    pay_info = new { payment = "30.00", total_fee = "30.00", post_fee = "0" },
                    orders = new[] { new { oid = tid + "-1", price = "15.00", num = 2, payment = "30.00", title = "杯子", is_present = false } }
                },
                order_promotion = new { adjust_fee = "-1.50" }
            };
            File.WriteAllText(StubFile("youzan", tid), JSONUtil.ObjectToJson(trade));
        }

        [Fact]
        public void TradeCreateStoresDecryptedTradeAndOrders()
        {
            WriteYzTrade("E001");

            // The message body is empty JSON, so every stored value comes from the fetched trade
            // file.
            HandleYz("E001", "trade_TradeCreate", "{}");

            YzTradeinfo trade = new YzTradeinfoDAL().GetById("E001");
            Assert.Equal("WAIT_BUYER_PAY", trade.Status);
            Assert.Equal("13800000000", trade.BuyerPhone);
            Assert.Equal("西湖路1号", trade.DeliveryAddress);
            Assert.Equal("张三", trade.ReceiverName);
            Assert.Equal("0571-1234", trade.ReceiverTel);
            Assert.Equal(30m, trade.Payment);
            Assert.Equal(-1.5m, trade.AdjustFee);
            YzOrderinfo order = Assert.Single(new YzOrderinfoDAL().ListGet(t => t.Tid == "E001"));
            Assert.Equal("E001-1", order.Oid);
            Assert.Equal(15m, order.Price);
            Assert.Equal(2, order.Num);
        }

        /// <summary>
        /// BuyerPay carries update_time inside full_order_info.order_info, while the other two
        /// carry it at the top level. In each case the stored UpdateTime is 13:00 from the message,
        /// not the file's 12:00.
        /// </summary>
        [Theory]
        [InlineData("trade_TradeBuyerPay", "{\"full_order_info\":{\"order_info\":{\"update_time\":\"2026-12-10 13:00:00\"}}}", "WAIT_SELLER_SEND_GOODS", "等待卖家发货")]
        [InlineData("trade_TradeSellerShip", "{\"update_time\":\"2026-12-10 13:00:00\"}", "WAIT_BUYER_CONFIRM_GOODS", "等待买家确认收货")]
        [InlineData("trade_TradeSuccess", "{\"update_time\":\"2026-12-10 13:00:00\"}", "TRADE_SUCCESS", "交易成功")]
        public void StatusMessagesStoreNewTradeAndSetStatus(string type, string msg, string status, string statusStr)
        {
            WriteYzTrade("E001");

            HandleYz("E001", type, msg);

            YzTradeinfo trade = new YzTradeinfoDAL().GetById("E001");
            Assert.Equal(status, trade.Status);
            Assert.Equal(statusStr, trade.StatusStr);
            Assert.Equal(new DateTime(2026, 12, 10, 13, 0, 0), trade.UpdateTime);
            Assert.Equal("13800000000", trade.BuyerPhone);
        }

        [Theory]
        [InlineData(true, "有赞订单[E001]交易取消，取消1688订单[9001]成功！")]
        [InlineData(false, "有赞订单[E001]交易取消，取消1688订单[9001]失败:order 9001 not found")]
        public void TradeCloseCancelsLinkedAliOrdersAndNotes(bool aliOrderKnown, string note)
        {
            WriteYzTrade("E001");
            WriteAliTrade(9002);
            if (aliOrderKnown) WriteAliTrade(9001);
            // Only the relation with CreateStatus 1 is cancelled: 9002 keeps its status, and
            // Assert.Single shows it adds no note.
            new TradeRelationDAL().Insert(new TradeRelation { AliTid = "9001", YzTid = "E001", CreateStatus = 1 });
            new TradeRelationDAL().Insert(new TradeRelation { AliTid = "9002", YzTid = "E001", CreateStatus = 0 });

            HandleYz("E001", "trade_TradeClose", "{\"tid\":\"E001\",\"update_time\":\"2026-12-10 14:00:00\",\"close_type\":1}");

            YzTradeinfo trade = new YzTradeinfoDAL().GetById("E001");
            Assert.Equal("TRADE_CLOSED", trade.Status);
            Assert.Equal(1, trade.CloseType);
            Assert.Equal(note, Assert.Single(new MessageNotifyDAL().ListGet(t => t.Mark == "E001")).Msg);
            // The expected text has a space after the colon, which the compact JSON from
            // WriteAliTrade lacks, so it matches only a file rewritten by the cancel.
            if (aliOrderKnown) Assert.Contains("\"status\": \"cancel\"", File.ReadAllText(StubFile("1688", "9001")));
            Assert.Contains("\"status\":\"waitbuyerpay\"", File.ReadAllText(StubFile("1688", "9002")));
        }

        [Fact]
        public void TradeCloseThatFailsIsLogged()
        {
            string log = Path.Combine(AppContext.BaseDirectory, "Log", "有赞订单处理error.log");
            if (File.Exists(log)) File.Delete(log);

            // With no trade file and an empty update_time, the close fails, and the log line
            // quotes the message JSON after the error prefix.
            HandleYz("E001", "trade_TradeClose", "{\"tid\":\"E001\",\"update_time\":\"\",\"close_type\":1}");

            Assert.Contains("有赞交易关闭错误：{\"tid\":\"E001\"", File.ReadAllText(log));
        }
    }
}
