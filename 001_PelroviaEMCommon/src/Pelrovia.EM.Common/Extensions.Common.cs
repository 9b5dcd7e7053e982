/*
 * Sends a Service Bus message through a Begin/End send pair and retries on any exception or on a
 * send that takes longer than ten seconds. The QueueClient extension passes the client's BeginSend
 * and EndSend to the internal overloads. The overload that takes one message wraps it in a
 * factory, so every path ends in the same retry loop.
 */
using Microsoft.ServiceBus.Messaging;
using System;
using System.Threading.Tasks;


namespace Pelrovia.EM.Common
{
    public static class MessageSendExtension
    {
        private static readonly TaskFactory TaskFactory = new TaskFactory();
        private static GlueCode.LOGGER log = new GlueCode.LOGGER(GlueCode.Logger);

        public async static Task SendWithRetryAsync(this QueueClient sender, BrokeredMessage msg
            , Action<BrokeredMessage> setProperties = null, int maxRetries = 5)
        {
            await SendWithRetryAsyncInternal(sender.BeginSend, sender.EndSend, msg, setProperties, maxRetries);
        }

        public static async Task SendWithRetryAsyncInternal(Func<BrokeredMessage, AsyncCallback, Object, IAsyncResult> beginSend, Action<IAsyncResult> endSend
            , BrokeredMessage msg, Action<BrokeredMessage> setProperties = null, int maxRetries = 5 )
        {
            await SendWithRetryAsyncInternal(beginSend, endSend, () => { return msg; }, setProperties, maxRetries);
        }

        /// <summary>
        /// Each failed attempt raises retryCount and then waits 3^retryCount times 100 ms. With the
        /// default maxRetries of 5 the waits are 300, 900, 2700, 8100 and 24300 ms, for six
        /// attempts in all. Once retryCount exceeds maxRetries, the last error message is logged
        /// and thrown again as a plain Exception. A maxRetries of zero or less allows a single
        /// attempt.
        /// </summary>
        public async static Task SendWithRetryAsyncInternal(Func<BrokeredMessage, AsyncCallback, Object, IAsyncResult> beginSend, Action<IAsyncResult> endSend
            , Func<BrokeredMessage> getMessage, Action<BrokeredMessage> setProperties = null, int maxRetries = 5)
        {
            int retryCount = 0;
            int timeout = 100;
            bool isSuccess = false;

            while (!isSuccess)
            {
                try
                {
                    log.Invoke(string.Format("Retry number [{0}] send MessageID [{1}]", retryCount, getMessage().MessageId), "", LOGLEVEL.INFO, "", EMLogger.LeAndFileLogger, false);
                    // Every attempt sends a fresh clone, so setProperties changes only the copy
                    // and the message returned by getMessage stays as it was.
                    BrokeredMessage msg = getMessage().Clone();
                    if (setProperties != null)
                    {
                        setProperties(msg);
                    }
                    Task task = TaskFactory.FromAsync(beginSend, endSend, msg, null, TaskCreationOptions.None);
                    int timeoutSend = 10000;
                    // Whichever finishes first wins: the send, or the 10 s delay.
                    Task resultTask = await Task.WhenAny(task, Task.Delay(timeoutSend));
                    if (resultTask == task)
                    {
                        await task;
                        log.Invoke(String.Format("send MessageID [{0}] SUCCEEDED", getMessage().MessageId), "", LOGLEVEL.INFO, "", EMLogger.LeAndFileLogger, false);
                    }
                    else
                    {
                        String sMessage = String.Format("send MessageID [{0}] FAILED", getMessage().MessageId);
                        // A send that misses the 10 s window becomes a MessagingException, so the
                        // catch below treats it the same as a failed send.
                        throw new Microsoft.ServiceBus.Messaging.MessagingException(sMessage, true, new Exception(sMessage));
                    }
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    String sMessageExcetion = ex.Message;
                    retryCount++;
                    if (retryCount > maxRetries)
                    {
                        log.Invoke(sMessageExcetion, "", LOGLEVEL.ERROR, "", EMLogger.LeAndFileLogger, false);
                        throw new Exception(sMessageExcetion);
                    }

                    await Task.Delay((int)Math.Pow(3, retryCount) * timeout);
                }
            }
        }
    }
}
