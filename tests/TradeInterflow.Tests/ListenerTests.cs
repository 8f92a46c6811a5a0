/*
 * Test the queue entry point. One test runs the real listener on the trade_interflow queue against
 * the RabbitMQ server named in the app settings. The other calls Program.HandleExecute directly
 * with a message type that nothing handles.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Text;
using System.Threading;
using CommonUtil;
using CommonUtil.RabbitMQ;
using Operater.DAL;
using Operater.DTO.TopMessage;
using RabbitMQ.Client;
using Xunit;

namespace TradeInterflow.Tests
{
    public class ListenerTests : TestBase
    {
        private static string LogisticsChange()
        {
            // No TradeRelation row for 9001 is inserted, so the expected note says no matching
            // Youzan trade was found.
            var body = new { type = "LOGISTICS_MAIL_NO_CHANGE", data = new { MailNoChangeModel = new { orderLogsItems = new[] { new { orderId = "9001" } }, oldMailNo = "SF100", newMailNo = "顺丰200" } } };
            return JSONUtil.ObjectToJson(new TradeMqMessage { MsgType = "ali_trade", MsgBody = JSONUtil.ObjectToJson(body) });
        }

        /// <summary>The listener as Program wires it; the note is also LOGISTICS_MAIL_NO_CHANGE's job.</summary>
        [Fact]
        public void MessageOnQueueReachesProgramAndNotesMailNoChange()
        {
            var connected = new ManualResetEventSlim();
            var channel = new MQClientFullChannel("trade_interflow") { reConnectTime = 1000 };
            channel.OnMessage += Program.OnMessage;
            channel.OnConnected += param => connected.Set();
            channel.Connect();
            Assert.True(connected.Wait(10000));

            var settings = ConfigurationManager.AppSettings;
            var factory = new ConnectionFactory { HostName = settings["MQHost"], Port = int.Parse(settings["MQPort"]), UserName = settings["MQUserName"], Password = settings["MQPassword"] };
            using (var connection = factory.CreateConnection())
            using (var model = connection.CreateModel())
            {
                // The empty exchange name is RabbitMQ's default exchange, which routes by queue
                // name, so the message goes straight to trade_interflow.
                model.BasicPublish("", "trade_interflow", null, Encoding.UTF8.GetBytes(LogisticsChange()));
            }

            // Handling runs on the listener's side, so the test polls every 100 ms for up to 10
            // seconds until the note appears.
            var watch = Stopwatch.StartNew();
            while (new MessageNotifyDAL().ListGet(t => t.Mark == "9001").Count == 0 && watch.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(100);
            }
            var note = Assert.Single(new MessageNotifyDAL().ListGet(t => t.Mark == "9001"));
            Assert.Equal("1688物流单号修改-1688订单9001，对应有赞订单:没有找到对应有赞的订单,之前的运单号：SF100，更改后的运单号：顺丰200", note.Msg);
            Assert.Equal("1688", note.MsgChannel);
        }

        [Fact]
        public void UnknownMsgTypeChangesNothing()
        {
            // Only the MsgType contains ali_trade, so Replace changes the type and nothing else.
            // After that, no note with an Id may exist.
            Program.HandleExecute(LogisticsChange().Replace("ali_trade", "jd_trade"));
            Assert.Empty(new MessageNotifyDAL().ListGet(t => t.Id != null));
        }
    }
}
