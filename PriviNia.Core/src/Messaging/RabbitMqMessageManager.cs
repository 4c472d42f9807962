/*
 * Wraps an EasyNetQ bus for RabbitMQ behind IMessageManager. The constructor only checks and
 * stores the connection string, the subscription id and the exclusivity flag; the bus itself is
 * created on first use of RabbitMqBus. SubscribeTo and SendMessage both go through that property,
 * so whichever runs first opens the connection. Dispose releases the bus only if it was ever
 * created.
 */
using System;
using System.Threading.Tasks;
using EasyNetQ;

namespace PriviNia.Core.Messaging
{
    public class RabbitMqMessageManager : IMessageManager, IDisposable
    {

        public string RabbitMqConnectionString { get; }

        public string SubscriptionId { get; }

        /// <summary>
        /// When true, every queue declared by SubscribeTo is marked exclusive.
        /// </summary>
        public bool AreDeclaredQueuesExclusive { get; }
        private IBus _rabbitMqBus;

        public IBus RabbitMqBus
        {
            get
            {
                if (_rabbitMqBus == null)
                {
                    _rabbitMqBus = RabbitHutch.CreateBus(RabbitMqConnectionString);
                }
                return _rabbitMqBus;
            }
        }

        /// <summary>
        /// Both strings must be non-blank, so a bad setting fails here at construction and not
        /// later at the first connect.
        /// </summary>
        public RabbitMqMessageManager(string rabbitMqConnectionString, string subscriptionId, bool areDeclaredQueuesExclusive)
        {
            if (string.IsNullOrWhiteSpace(rabbitMqConnectionString)) { throw new ArgumentException("Value cannot be null or whitespace.", nameof(rabbitMqConnectionString)); }
            if (string.IsNullOrWhiteSpace(subscriptionId)) { throw new ArgumentException("Value cannot be null or whitespace.", nameof(subscriptionId)); }
            RabbitMqConnectionString = rabbitMqConnectionString;
            SubscriptionId = subscriptionId;
            AreDeclaredQueuesExclusive = areDeclaredQueuesExclusive;
        }

        /// <summary>
        /// Returns the subscription handle from EasyNetQ; disposing it stops this consumer.
        /// </summary>
        public IDisposable SubscribeTo<T>(Func<T, Task> callback) where T : class
        {
            // Subscribers sharing a SubscriptionId share one queue and split its messages,
            // unless the declared queues are exclusive to this connection.
            return RabbitMqBus.SubscribeAsync(SubscriptionId, callback, x =>
            {
                if (AreDeclaredQueuesExclusive) { x.AsExclusive(); }
            });
        }

        /// <summary>
        /// Publishes synchronously, with routing decided by the message type T and not by the
        /// subscription id.
        /// </summary>
        public void SendMessage<T>(T obj) where T : class
        {
            RabbitMqBus.Publish(obj);
        }

        public void Dispose()
        {
            _rabbitMqBus?.Dispose();
        }
    }
}
