/*
 * Tests NotificationHandler against an EtaStandIn server of its own for each test instance. A tour
 * is registered on the server, then subscribed twice: through the handler's SubscribeScemids and
 * by posting its SCEMID to "subscriptions". A position posted to "positions" should then come back
 * as an ETA_INFO notification. The handler's callbacks add (message, SCEMID) pairs to a blocking
 * collection, and NextEtaInfo waits on it, skipping other content types. Dispose stops the hub
 * before the server, and it relies on every test having called StartHandler.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using Pelrovia.EM.Notify.Client45;
using Xunit;

namespace Pelrovia.EM.Tests
{
    public class NotificationHandlerTests : IDisposable
    {
        /// <summary>
        /// A DateTime of unspecified kind, so the offset is the machine's local one.
        /// </summary>
        private static readonly DateTimeOffset EightOClock = new DateTimeOffset(new DateTime(2026, 12, 11, 8, 0, 0));

        private readonly EtaStandIn service = new EtaStandIn();
        /// <summary>
        /// Lets the test thread wait for notifications, which arrive on the hub's threads.
        /// </summary>
        private readonly BlockingCollection<Tuple<string, string>> received = new BlockingCollection<Tuple<string, string>>();
        private NotificationHandler handler;

        public void Dispose()
        {
            handler.StopHub().Wait();
            service.Dispose();
        }

        /// <summary>A started handler whose notifications (message, tour SCEMID) go to received.</summary>
        private NotificationHandler StartHandler(string address = null)
        {
            // Without an address, the handler connects to this test's own server.
            handler = new NotificationHandler(address ?? service.Address);
            handler.OnNotification += (message, scemid) => received.Add(Tuple.Create(message, scemid));
            handler.StartHub();
            return handler;
        }

        [Fact]
        public void A_position_reaches_the_subscribed_handler_as_ETA_INFO_and_is_stored()
        {
            var tour = service.Register("T1", 49.5, 49.6);
            // Storing is switched on before subscribing, so the notification is kept for
            // GetStoredNotifications.
            StartHandler().IsNotificatonsStored = true;
            handler.SubscribeScemids(new HashSet<string> { tour.SCEMID });
            service.Post("subscriptions", new[] { tour.SCEMID });

            // The vehicle is reported at latitude 49.0 while the first stop lies at 49.5, on the
            // same longitude.
            service.Post("positions", new { scemid = tour.Stops[0].SCEMID, timestamp = EightOClock, x = 8.0, y = 49.0 });

            var eta = NextEtaInfo();
            Assert.Equal(tour.SCEMID, eta.Item2);
            var first = JObject.Parse(eta.Item1)["notificationPayLoad"][0];
            Assert.Equal(tour.Stops[0].SCEMID, (string)first["scemid"]);
            // 0.5 degrees of latitude are 55.6 km, driven at 60 km/h
            var expected = EightOClock.AddHours(6371 * 0.5 * Math.PI / 180 / 60);
            Assert.Equal(expected, DateTimeOffset.Parse((string)first["estimatedTime"]), TimeSpan.FromSeconds(1));
            // The stored notifications of the tour hold the exact message text that was received.
            Assert.Contains(eta.Item1, handler.GetStoredNotifications(tour.SCEMID));
        }

        [Fact]
        public void UnSubscribeScemids_stops_the_notifications_of_that_tour()
        {
            var left = service.Register("T1", 49.5);
            var kept = service.Register("T2", 49.5);
            StartHandler().SubscribeScemids(new HashSet<string> { left.SCEMID, kept.SCEMID });
            service.Post("subscriptions", new[] { left.SCEMID, kept.SCEMID });

            // Only the handler unsubscribes; the server's subscription list still holds both
            // tours.
            handler.UnSubscribeScemids(new HashSet<string> { left.SCEMID });
            service.Post("positions", new { scemid = left.Stops[0].SCEMID, timestamp = EightOClock, x = 8.0, y = 49.0 });
            service.Post("positions", new { scemid = kept.Stops[0].SCEMID, timestamp = EightOClock, x = 8.0, y = 49.0 });

            // The position of the left tour is posted first, yet the first ETA_INFO belongs to the
            // kept tour.
            Assert.Equal(kept.SCEMID, NextEtaInfo().Item2);
        }

        [Fact]
        public void SubscribeScemids_fails_when_the_hub_cannot_be_reached()
        {
            // No hub listens on port 1. Task.Run lets the wait be bounded to 30 seconds.
            var subscribing = Task.Run(() => StartHandler("http://localhost:1/").SubscribeScemids(new HashSet<string> { "T1" }));

            // Wait wraps the failure in an AggregateException. If nothing fails within 30 seconds,
            // Wait simply returns false and Assert.Throws fails.
            var ex = Assert.Throws<AggregateException>(() => subscribing.Wait(TimeSpan.FromSeconds(30)));
            Assert.IsType<InvalidOperationException>(ex.InnerException);
        }

        [Fact]
        public void A_closed_connection_is_opened_again_and_each_notification_handled_once()
        {
            var tour = service.Register("T1", 49.5);
            StartHandler().SubscribeScemids(new HashSet<string> { tour.SCEMID });
            service.Post("subscriptions", new[] { tour.SCEMID });

            // Reads the private hubConnection field by name, so renaming that field breaks this
            // test.
            var connection = (HubConnection)typeof(NotificationHandler).GetField("hubConnection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler);
            // Closes the connection underneath the handler, so the position that follows needs the
            // connection to be opened again.
            connection.Stop();
            service.Post("positions", new { scemid = tour.Stops[0].SCEMID, timestamp = EightOClock, x = 8.0, y = 49.0 });

            Assert.Equal(tour.SCEMID, NextEtaInfo().Item2);
            // Waits two more seconds to make sure that the same notification is not delivered a
            // second time.
            Assert.False(received.TryTake(out _, TimeSpan.FromSeconds(2)), "a notification was handled twice");
        }

        /// <summary>The next ETA_INFO notification (message, tour SCEMID), passing over confirmations.</summary>
        private Tuple<string, string> NextEtaInfo()
        {
            Tuple<string, string> notification;
            do
            {
                Assert.True(received.TryTake(out notification, TimeSpan.FromSeconds(30)), "no ETA_INFO arrived");
            }
            while ((string)JObject.Parse(notification.Item1)["notificationContentType"] != "ETA_INFO");
            return notification;
        }
    }
}
