/*
 * Console consumer: it connects a queue channel named trade_interflow and routes each message, by
 * its MsgType field, to the Yz or the 1688 trade handler.
 */
using System;
using Operater.DTO.TopMessage;
using CommonUtil;
using CommonUtil.RabbitMQ;
using AlibabaSDK.Domain;
using TradeInterflow.Handle;

namespace TradeInterflow
{
    class Program
    {
        /// <summary>
        /// MainMethod blocks on its own console read, and Main waits for one more line before
        /// exiting.
        /// </summary>
        static void Main(string[] args)
        {
            Console.Title = "订单互通工具";
            MainMethod();
            Console.ReadLine();
        }

        /// <summary>
        /// 启动监听
        /// </summary>
        public static void HandleExecute(string message)
        {
            // The envelope parse and the switch are not inside a try. Unknown MsgType values are
            // ignored, and MsgBody is passed on as a string for the handler to parse.
            TradeMqMessage tradeMessage = JSONUtil.JsonToObject<TradeMqMessage>(message);
            switch (tradeMessage.MsgType)
            {
                case "yz_trade":
                    YzTradeHandle.HandleExecute(tradeMessage.MsgBody);
                    break;
                case "ali_trade":
                    AliTradeHandle.HandleExecute(tradeMessage.MsgBody);
                    break;
                default:
                    break;
            }
        }

        static void MainMethod()
        {
            try
            {
                MQClientFullChannel channel = new MQClientFullChannel("trade_interflow");
                // Set before Connect, together with the event handlers below, so they are in place
                // for the first connection and message.
                channel.reConnectTime = 8000;
                channel.OnMessage += OnMessage;
                channel.OnConnected += OnConnected;
                channel.OnDisConnected += OnDisConnected;
                channel.Connect();
                // Blocks on console input so the process stays up while the channel raises message
                // events.
                Console.ReadLine();
            }
            catch (Exception ex)
            {
                LogUtil.Info("启动监听错误：" + ex.ToString(), "订单互通工具");
                Console.WriteLine("启动监听错误：" + ex.ToString());
            }
        }


        public static void OnMessage(MQClientFullChannel.EventMessageResultCluster result)
        {
            // Content is the raw envelope JSON that HandleExecute parses.
            HandleExecute(result.Content);
        }

        public static void OnConnected(MQClientFullChannel.MQClientParam param)
        {
            // The connection parameters are printed as JSON with a note that the connection
            // succeeded; the handler below does the same when the connection closes.
            Console.WriteLine(JSONUtil.ObjectToJson(param) + " --> 链接成功");
        }

        public static void OnDisConnected(MQClientFullChannel.MQClientParam param)
        {
            Console.WriteLine(JSONUtil.ObjectToJson(param) + " --> 链接关闭");
        }

    }
}
