/*
 * Tests the shared helpers. MessageSendExtension sends through QueueClient queues and retries
 * failing sends. SendApi delivers mail, which SendAndRead reads back as the single file left in a
 * pickup folder. PrimitiveTypes.IsPrimitive sorts types into primitive and non-primitive. The
 * retry tests call SendWithRetryAsyncInternal directly with their own begin and end delegates, so
 * they can count attempts and inject failures.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.ServiceBus.Messaging;
using Pelrovia.EM.Common;
using Xunit;

namespace Pelrovia.EM.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// A fixed folder that SendAndRead empties before each send. Test parallelisation is turned
        /// off for the assembly, so two tests never share it at once.
        /// </summary>
        private const string PickupFolder = "/tmp/Pelrovia.EM.Tests.mail";

        [Fact]
        public async Task SendWithRetryAsync_puts_the_message_with_its_properties_into_the_queue()
        {
            // A new queue name per run, so no message left over from another test can be received.
            var queue = QueueClient.Create("tours-" + Guid.NewGuid());
            var message = new BrokeredMessage("tour registered");

            // The delegate runs on the message before it is sent; here it adds the "kind"
            // property.
            await queue.SendWithRetryAsync(message, m => m.Properties["kind"] = "eta");

            var received = queue.Receive();
            Assert.Equal(message.MessageId, received.MessageId);
            Assert.Equal("tour registered", received.GetBody<string>());
            Assert.Equal("eta", received.Properties["kind"]);
            // Only one message is in the queue, so a successful send is not repeated.
            Assert.Null(queue.Receive());
        }

        [Fact]
        public async Task SendWithRetryAsync_retries_a_failing_send_and_fails_after_maxRetries()
        {
            int attempts = 0;
            // Has the signature of BeginSend but throws on every call, counting each attempt.
            Func<BrokeredMessage, AsyncCallback, object, IAsyncResult> failingSend = (m, callback, state) =>
            {
                attempts++;
                throw new MessagingException("queue unavailable", true, null);
            };

            // Assert.ThrowsAsync requires exactly Exception, so the failure comes out as a plain
            // Exception that carries the message of the last MessagingException.
            var ex = await Assert.ThrowsAsync<Exception>(() =>
                MessageSendExtension.SendWithRetryAsyncInternal(failingSend, r => { }, new BrokeredMessage("x"), null, 2));

            Assert.Equal("queue unavailable", ex.Message);
            // maxRetries 2 gives three attempts: the first try plus two retries.
            Assert.Equal(3, attempts);

            var queue = QueueClient.Create("tours-" + Guid.NewGuid());
            int ends = 0;
            // The real EndSend runs first, and then the first end call throws. This tests a
            // failure reported at the end of a send rather than at its start.
            Action<IAsyncResult> endFailingOnce = r =>
            {
                queue.EndSend(r);
                if (++ends == 1) throw new MessagingException("send failed", true, null);
            };
            await MessageSendExtension.SendWithRetryAsyncInternal(queue.BeginSend, endFailingOnce, new BrokeredMessage("y"), null, 2);

            // Two end calls: the failed first send and one successful retry.
            Assert.Equal(2, ends);
        }

        [Fact]
        public void SendEmail_delivers_recipients_subject_and_text()
        {
            string mail = SendAndRead(api => api.SendEmail("Role restarted", "The role was restarted."));

            Assert.Contains("From: watcher@dravolia.example", mail);
            Assert.Contains("To: ops@dravolia.example, dev@dravolia.example", mail);
            Assert.Contains("Subject: Role restarted", mail);
            Assert.Contains("The role was restarted.", mail);
        }

        [Fact]
        public void SendEmail_of_the_watcher_builds_subject_and_body_from_the_role()
        {
            // Points time-zone lookups at the zone files kept in the checkout, for the timestamp
            // in the subject.
            Environment.SetEnvironmentVariable("TZDIR", Path.Combine(TestEnvironment.Root, "stubs", "TimeZones"));

            string mail = SendAndRead(api => api.SendEmail("Restart", "WorkerRole", "etamon", "Production", "WorkerRole_IN_3",
                "Instance restarted", "HOST1", "d42", "Reason", "out of memory"));

            // The instance number 3 is taken from the end of "WorkerRole_IN_3", and the slot
            // "Production" is shortened to "P". The subject ends with a dd.MM.yyyy HH:mm:ss
            // timestamp.
            Assert.Matches(@"Subject: DRAVOLIA AzureWatcher Event - Restart \(etamon/P/WorkerRole/3\), \d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d", mail);
            Assert.Contains("Instance restarted HOST1", mail);
            Assert.Contains("Deployment Slot: Production", mail);
            // These counts agree with RoleEnvironment, whose current role has one instance and an
            // empty endpoint dictionary. Note that there is no space after the colon in the
            // endpoint line.
            Assert.Contains("Number of Instances: 1", mail);
            Assert.Contains("Number of Endpoints:0", mail);
            Assert.Contains("Reason: out of memory", mail);
        }

        [Fact]
        public void IsPrimitive_accepts_primitive_nullable_and_enum_types_but_not_classes()
        {
            // Nullable forms of primitive and enum types count as primitive too. DateTime,
            // although a struct, does not.
            Assert.True(PrimitiveTypes.IsPrimitive(typeof(int)));
            Assert.True(PrimitiveTypes.IsPrimitive(typeof(TimeSpan?)));
            Assert.True(PrimitiveTypes.IsPrimitive(typeof(DayOfWeek)));
            Assert.True(PrimitiveTypes.IsPrimitive(typeof(DayOfWeek?)));
            Assert.False(PrimitiveTypes.IsPrimitive(typeof(Uri)));
            Assert.False(PrimitiveTypes.IsPrimitive(typeof(DateTime)));
        }

        private static string SendAndRead(Action<SendApi> send)
        {
            Directory.CreateDirectory(PickupFolder);
            Directory.GetFiles(PickupFolder).ToList().ForEach(File.Delete);

            send(new SendApi("user", "secret", "watcher@dravolia.example", new[] { "ops@dravolia.example", "dev@dravolia.example" }));

            // Single throws if the send left no file or more than one.
            return File.ReadAllText(Directory.GetFiles(PickupFolder).Single());
        }
    }
}
