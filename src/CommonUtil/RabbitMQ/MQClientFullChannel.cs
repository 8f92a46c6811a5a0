/*
 * Consumes one durable RabbitMQ queue and raises events for each message, each successful connect
 * and each loss of connection. The constructor reads the host, port, user name and password from
 * the appSettings keys MQHost, MQPort, MQUserName and MQPassword. Connect opens a connection and a
 * channel, declares the queue and starts a consumer with manual acks. A failed connect, or a later
 * shutdown of the connection, calls ReConnect. ReConnect raises OnDisConnected and schedules
 * Connect again after reConnectTime milliseconds, so attempts repeat until one succeeds.
 */
using System;
using System.Configuration;
using System.Text;
using System.Threading.Tasks;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace CommonUtil.RabbitMQ
{
    /// <summary>
    /// 队列消费：声明并消费队列，断开后每 reConnectTime 毫秒重连
    /// </summary>
    public class MQClientFullChannel
    {
        /// <summary>
        /// Delay in milliseconds before each retry. It is read at every ReConnect, so changing it
        /// affects the next attempt.
        /// </summary>
        public int reConnectTime = 5000;
        public event Action<EventMessageResultCluster> OnMessage;
        public event Action<MQClientParam> OnConnected;
        public event Action<MQClientParam> OnDisConnected;

        private readonly MQClientParam _param;
        private readonly ConnectionFactory _factory;

        public MQClientFullChannel(string queueName)
        {
            var settings = ConfigurationManager.AppSettings;
            _param = new MQClientParam { host = settings["MQHost"], port = Convert.ToInt32(settings["MQPort"]), queue = queueName };
            _factory = new ConnectionFactory { HostName = _param.host, Port = _param.port, UserName = settings["MQUserName"], Password = settings["MQPassword"] };
        }

        public void Connect()
        {
            IConnection connection = null;
            try
            {
                connection = _factory.CreateConnection();
                IModel channel = connection.CreateModel();
                // Declares the queue as durable, not exclusive and not auto-delete. A queue that
                // already exists with other flags makes the broker reject the declare, which lands
                // in the catch block and schedules a retry.
                channel.QueueDeclare(_param.queue, true, false, false, null);
                var consumer = new EventingBasicConsumer(channel);
                consumer.Received += (sender, e) =>
                {
                    try
                    {
                        OnMessage?.Invoke(new EventMessageResultCluster { Content = Encoding.UTF8.GetString(e.Body.ToArray()) });
                    }
                    finally
                    {
                        // The ack is in finally, so the message is acknowledged, and not
                        // redelivered, even when an OnMessage handler throws.
                        channel.BasicAck(e.DeliveryTag, false);
                    }
                };
                channel.BasicConsume(_param.queue, false, consumer);
                // The handler is attached only after consuming has started. Any later shutdown of
                // the connection, including a deliberate close, schedules a reconnect.
                connection.ConnectionShutdown += (sender, e) => ReConnect();
                OnConnected?.Invoke(_param);
            }
            catch (Exception)
            {
                connection?.Dispose();
                ReConnect();
            }
        }

        private void ReConnect()
        {
            OnDisConnected?.Invoke(_param);
            Task.Delay(reConnectTime).ContinueWith(t => Connect());
        }

        public class EventMessageResultCluster
        {
            public string Content { get; set; }
        }

        public class MQClientParam
        {
            public string host { get; set; }
            public int port { get; set; }
            public string queue { get; set; }
        }
    }
}
