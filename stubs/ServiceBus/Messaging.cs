// Stand-in for Azure Service Bus (Microsoft.ServiceBus.Messaging), which no served package provides: an in-process
// queue per path that really holds the messages sent to it. Only the members that the project and its callers use.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.ServiceBus.Messaging
{
    public class BrokeredMessage
    {
        private readonly object body;

        public BrokeredMessage(object serializableObject)
        {
            body = serializableObject;
            MessageId = Guid.NewGuid().ToString("N");
            Properties = new Dictionary<string, object>();
        }

        public string MessageId { get; set; }

        public IDictionary<string, object> Properties { get; }

        public T GetBody<T>()
        {
            // GetBody gives back the very object passed in, with none of the serialization that
            // Service Bus does.
            return (T)body;
        }

        public BrokeredMessage Clone()
        {
            var clone = new BrokeredMessage(body) { MessageId = MessageId };
            foreach (var property in Properties)
            {
                clone.Properties.Add(property);
            }
            return clone;
        }
    }

    public class QueueClient
    {
        private static readonly ConcurrentDictionary<string, ConcurrentQueue<BrokeredMessage>> Queues =
            new ConcurrentDictionary<string, ConcurrentQueue<BrokeredMessage>>();

        private readonly ConcurrentQueue<BrokeredMessage> queue;

        private QueueClient(string path)
        {
            queue = Queues.GetOrAdd(path, p => new ConcurrentQueue<BrokeredMessage>());
        }

        public static QueueClient Create(string path)
        {
            return new QueueClient(path);
        }

        public IAsyncResult BeginSend(BrokeredMessage message, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(s => queue.Enqueue(message), state);
            if (callback != null)
            {
                task.ContinueWith(t => callback(t));
            }
            return task;
        }

        public void EndSend(IAsyncResult result)
        {
            ((Task)result).Wait();
        }

        /// <summary>Takes the oldest message off the queue; null when the queue is empty.</summary>
        public BrokeredMessage Receive()
        {
            // Returns at once and removes the message, where Service Bus waits up to a timeout and
            // by default only locks the message until Complete.
            BrokeredMessage message;
            return queue.TryDequeue(out message) ? message : null;
        }
    }

    public class MessagingException : Exception
    {
        public MessagingException(string message, bool isTransient, Exception innerException)
            : base(message, innerException)
        {
            IsTransient = isTransient;
        }

        public bool IsTransient { get; }
    }
}
