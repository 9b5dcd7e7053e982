// Stand-in for the ETA service, which cannot be had here: a console program that keeps tours, stops, subscriptions and
// SCEMIDs in memory per token, computes ETAs from the positions it is sent and pushes them through its SignalR hub
// (NotificationHub.cs). Start: mono EtaServer.exe [address], the address defaulting to http://localhost:5080/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Pelrovia.EM.ServiceModel.Types;

namespace Pelrovia.EM.EtaServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://localhost:5080/";
            using (var server = new EtaServer(address))
            {
                server.Start();
                Console.WriteLine("ETA service stand-in listening on {0} (Ctrl+C stops it)", address);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }

    /// <summary>
    /// The contract: JSON over HTTP with the token as query parameter; POST tours, GET tours, POST tours/delete,
    /// POST subscriptions, POST subscriptions/cancel, POST positions; the hub under signalr/.
    /// </summary>
    public class EtaServer : IDisposable
    {
        /// <summary>Speed of every vehicle on the straight line between two places, km/h.</summary>
        public const double SpeedKmh = 60;

        private const double EarthRadiusKm = 6371;

        private readonly HttpListener listener = new HttpListener();
        private readonly NotificationHub hub = new NotificationHub();
        private readonly Dictionary<string, TourEntry> tours = new Dictionary<string, TourEntry>();
        private readonly Dictionary<string, TourEntry> tourOfStop = new Dictionary<string, TourEntry>();

        private class TourEntry
        {
            public string Token;
            public Tour Tour;
            public bool Subscribed;
        }

        private class Position
        {
            public string scemid { get; set; }
            public DateTimeOffset timestamp { get; set; }
            public double x { get; set; }
            public double y { get; set; }
        }

        public EtaServer(string address)
        {
            listener.Prefixes.Add(address);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Handle(context)) { IsBackground = true }.Start();
            }
        }

        private void Handle(HttpListenerContext context)
        {
            int status = 200;
            string reply;
            try
            {
                reply = Answer(context.Request);
            }
            catch (KeyNotFoundException e)
            {
                status = 404;
                reply = e.Message;
            }
            catch (Exception e)
            {
                status = 400;
                reply = e.Message;
            }
            try
            {
                context.Response.StatusCode = status;
                byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
                context.Response.ContentType = (status == 200 ? "application/json" : "text/plain") + "; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // the client has gone
            }
        }

        private string Answer(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath.Trim('/');
            string body = new StreamReader(request.InputStream).ReadToEnd();
            object result;
            if (path.StartsWith("signalr/"))
            {
                result = hub.Answer(path.Substring("signalr/".Length), request.QueryString, body);
            }
            else
            {
                string token = request.QueryString["token"];
                if (string.IsNullOrEmpty(token))
                {
                    throw new ArgumentException("the token is missing");
                }
                lock (tours)
                {
                    result = Route(request.HttpMethod + " " + path, token, body);
                }
            }
            return result == null ? null : JsonConvert.SerializeObject(result);
        }

        private object Route(string request, string token, string body)
        {
            switch (request)
            {
                case "POST tours":
                    return Register(token, Parse<Tour>(body));
                case "GET tours":
                    return tours.Values.Where(t => t.Token == token).Select(t => t.Tour).ToArray();
                case "POST tours/delete":
                    foreach (var entry in Find(token, Parse<string[]>(body)))
                    {
                        tours.Remove(entry.Tour.SCEMID);
                        Array.ForEach(entry.Tour.Stops, s => tourOfStop.Remove(s.SCEMID));
                    }
                    return null;
                case "POST subscriptions":
                    foreach (var entry in Find(token, Parse<string[]>(body)))
                    {
                        entry.Subscribed = true;
                        hub.Notify(entry.Tour.SCEMID, Message("SUBSCRIPTION_CONFIRMATION", entry.Tour.Stops.Select(s => new { scemid = s.SCEMID })));
                    }
                    return null;
                case "POST subscriptions/cancel":
                    string[] cancelled = Parse<string[]>(body);
                    var entries = cancelled.Length == 0 ? tours.Values.Where(t => t.Token == token).ToList() : Find(token, cancelled);
                    entries.ForEach(t => t.Subscribed = false);
                    return null;
                case "POST positions":
                    Locate(token, Parse<Position>(body));
                    return null;
                default:
                    throw new KeyNotFoundException("no such request: " + request);
            }
        }

        private Tour Register(string token, Tour tour)
        {
            var entry = new TourEntry { Token = token, Tour = tour };
            tour.SCEMID = NewScemid();
            foreach (var stop in tour.Stops)
            {
                stop.SCEMID = NewScemid();
                tourOfStop.Add(stop.SCEMID, entry);
            }
            tours.Add(tour.SCEMID, entry);
            return tour;
        }

        private List<TourEntry> Find(string token, string[] scemids)
        {
            return scemids.Select(scemid =>
            {
                TourEntry entry;
                if (!tours.TryGetValue(scemid, out entry) || entry.Token != token)
                {
                    throw new KeyNotFoundException("unknown tour SCEMID: " + scemid);
                }
                return entry;
            }).ToList();
        }

        /// <summary>
        /// The vehicle of the stop's tour was at (x, y) at the given time, heading for that stop: the ETA of that stop and
        /// of the stops after it, each stop left at the later of arrival and earliest arrival plus its service time.
        /// </summary>
        private void Locate(string token, Position position)
        {
            TourEntry entry;
            if (position.scemid == null || !tourOfStop.TryGetValue(position.scemid, out entry) || entry.Token != token)
            {
                throw new KeyNotFoundException("unknown stop SCEMID: " + position.scemid);
            }
            var payload = new List<object>();
            var time = position.timestamp;
            double x = position.x, y = position.y;
            var stops = entry.Tour.Stops;
            for (int i = Array.FindIndex(stops, s => s.SCEMID == position.scemid); i < stops.Length; i++)
            {
                var at = stops[i].Coordinate;
                time = time.AddHours(DistanceKm(x, y, at.LocationX, at.LocationY) / SpeedKmh);
                payload.Add(new { scemid = stops[i].SCEMID, estimatedTime = time.ToString("o") });
                if (stops[i].EarliestArrivalTime > time.LocalDateTime)
                {
                    time = new DateTimeOffset(stops[i].EarliestArrivalTime);
                }
                time = time.AddSeconds(stops[i].ServiceTimeAtStop);
                x = at.LocationX;
                y = at.LocationY;
            }
            if (entry.Subscribed)
            {
                hub.Notify(entry.Tour.SCEMID, Message("ETA_INFO", payload));
            }
        }

        /// <summary>Great-circle distance between two places given as longitude (x) and latitude (y) in degrees.</summary>
        private static double DistanceKm(double x1, double y1, double x2, double y2)
        {
            double rad = Math.PI / 180;
            double a = Math.Pow(Math.Sin((y2 - y1) * rad / 2), 2)
                + Math.Cos(y1 * rad) * Math.Cos(y2 * rad) * Math.Pow(Math.Sin((x2 - x1) * rad / 2), 2);
            return 2 * EarthRadiusKm * Math.Asin(Math.Sqrt(a));
        }

        private static string Message(string contentType, IEnumerable<object> payload)
        {
            return JsonConvert.SerializeObject(new { notificationContentType = contentType, notificationPayLoad = payload });
        }

        private static string NewScemid()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static T Parse<T>(string body)
        {
            T value = JsonConvert.DeserializeObject<T>(body);
            if (value == null)
            {
                throw new ArgumentException("the body is empty");
            }
            return value;
        }
    }
}
