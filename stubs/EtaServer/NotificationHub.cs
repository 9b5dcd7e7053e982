// Part of the ETA service stand-in: the hub NotificationHub, speaking the classic ASP.NET SignalR 2 protocol (whose
// server packages are not served) with the longPolling transport: negotiate, connect, start, send, poll, abort.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Pelrovia.EM.EtaServer
{
    internal class NotificationHub
    {
        private const string HubName = "NotificationHub";
        private static readonly TimeSpan PollTimeout = TimeSpan.FromSeconds(10);

        private readonly ConcurrentDictionary<string, Connection> connections = new ConcurrentDictionary<string, Connection>();

        private class Connection
        {
            public readonly HashSet<string> Tours = new HashSet<string>();
            public readonly List<JObject> Pending = new List<JObject>();
            public long Cursor;
        }

        /// <summary>Calls the client method Notify(message, tourScemid) on every connection subscribed to the tour.</summary>
        public void Notify(string tourScemid, string message)
        {
            foreach (var connection in connections.Values)
            {
                lock (connection)
                {
                    if (connection.Tours.Contains(tourScemid))
                    {
                        Push(connection, "Notify", message, tourScemid);
                    }
                }
            }
        }

        public object Answer(string action, NameValueCollection query, string body)
        {
            Connection connection;
            if (action == "negotiate")
            {
                // The connection token is the bare connection id, where a real SignalR server
                // hands out a protected token.
                string id = Guid.NewGuid().ToString();
                connections[id] = new Connection();
                return new
                {
                    Url = "/signalr", ConnectionToken = id, ConnectionId = id, KeepAliveTimeout = (double?)null, DisconnectTimeout = 30.0,
                    ConnectionTimeout = 110.0, TryWebSockets = false, ProtocolVersion = query["clientProtocol"], TransportConnectTimeout = 5.0,
                    LongPollDelay = 0.0
                };
            }
            // Only the longPolling transport is served, and any other transport throws; a real
            // SignalR server also serves webSockets, serverSentEvents and foreverFrame.
            if (query["transport"] != "longPolling" || !connections.TryGetValue(query["connectionToken"] ?? "", out connection))
            {
                throw new ArgumentException("only the longPolling transport of a negotiated connection is served");
            }
            switch (action)
            {
                case "connect":
                    return new { C = connection.Cursor.ToString(), S = 1, M = new object[0] };
                case "start":
                    return new { Response = "started" };
                case "poll":
                case "reconnect":
                    return Poll(connection);
                case "send":
                    // The hub name H of the invocation is never read, so every send reaches this
                    // hub, unlike SignalR, which resolves the hub by that name.
                    return Invoke(connection, JObject.Parse(WebUtility.UrlDecode(body.Substring(body.IndexOf('=') + 1))));
                case "abort":
                    connections.TryRemove(query["connectionToken"], out connection);
                    lock (connection)
                    {
                        Monitor.PulseAll(connection);
                    }
                    return null;
                default:
                    throw new KeyNotFoundException("no such request: " + action);
            }
        }

        /// <summary>Answers with the messages waiting for the connection, waiting for one when there is none.</summary>
        private static object Poll(Connection connection)
        {
            lock (connection)
            {
                if (connection.Pending.Count == 0)
                {
                    Monitor.Wait(connection, PollTimeout);
                }
                var messages = connection.Pending.ToArray();
                connection.Pending.Clear();
                connection.Cursor += messages.Length;
                return new { C = connection.Cursor.ToString(), M = messages };
            }
        }

        /// <summary>The server methods SubscribeBatch and UnSubscribeBatch, each answered by its ACK to the caller.</summary>
        private static object Invoke(Connection connection, JObject invocation)
        {
            string method = (string)invocation["M"];
            var scemids = invocation["A"][0].ToObject<List<string>>();
            lock (connection)
            {
                if (method == "SubscribeBatch")
                {
                    connection.Tours.UnionWith(scemids);
                }
                else if (method == "UnSubscribeBatch")
                {
                    connection.Tours.ExceptWith(scemids);
                }
                else
                {
                    return new { I = invocation["I"], E = "'" + method + "' method could not be resolved." };
                }
                Push(connection, method + "ACK", scemids);
            }
            return new { I = invocation["I"] };
        }

        private static void Push(Connection connection, string method, params object[] args)
        {
            connection.Pending.Add(JObject.FromObject(new { H = HubName, M = method, A = args }));
            Monitor.PulseAll(connection);
        }
    }
}
