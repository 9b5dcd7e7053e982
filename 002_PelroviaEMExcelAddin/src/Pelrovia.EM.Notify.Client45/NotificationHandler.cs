/*
 * Wraps a SignalR client connection to a hub named NotificationHub: it subscribes this client to a
 * set of scemid keys and relays server callbacks to events. The constructor only prepares an
 * unstarted background thread; StartHub starts it, and the thread's Run method builds the
 * connection through Connect2NotificationHub and then idles until IsClosing is set.
 * SubscribeScemids and UnSubscribeScemids keep the Scemids set and send batch requests to the hub.
 * Subscribe resends the whole set after a reconnect, and StopHub unsubscribes it before stopping.
 * Incoming Notify messages can be kept per scemid in a bounded list that GetStoredNotifications
 * copies out.
 */
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrovia.EM.Notify.Client45
{
    public class NotificationHandler
    {
        /// <summary>
        /// The hub proxy name, and the client method the server calls to deliver a message together
        /// with its scemid.
        /// </summary>
        private const string HUB_NOTIFICATON = "NotificationHub";
        private const string HUB_CLIENT_NOTIFY = "Notify";

        /// <summary>
        /// Server method bases: the Batch suffix is appended to build the invoked names
        /// SubscribeBatch and UnSubscribeBatch, and the ACK suffix builds the callback names, e.g.
        /// SubscribeACK and UnSubscribeBatchACK.
        /// </summary>
        private const string HUB_SERVER_SUBSCRIBE = "Subscribe";
        private const string HUB_SERVER_UN_SUBSCRIBE = "UnSubscribe";
        private const string HUB_SERVER_TALK = "SendNotification";

        private const string HUB_SERVER_BATCH_SUFFIX = "Batch";
        private const string HUB_SERVER_ACK_SUFFIX = "ACK";

        /// <summary>
        /// Set by StopHub. It ends the idle loop in Run, releases Wait and the polling loop in
        /// SubscribeScemids, and stops OnClosedDefault from reconnecting.
        /// </summary>
        private bool IsClosing = false;

        /// <summary>
        /// Scemids this client treats as subscribed. Subscribe resends them after a reconnect, and
        /// UnSubscribe releases them when stopping.
        /// </summary>
        public HashSet<string> Scemids { get; private set; }
        /// <summary>
        /// When true, OnNotificationDefault keeps the newest NumberOfStoredScemidNotifications
        /// messages per scemid; a limit of 0 is replaced by 100 when the first message is stored.
        /// </summary>
        public bool IsNotificatonsStored { get; set; }
        public int NumberOfStoredScemidNotifications { get; set; }

        public string HubUri { get; set; }
        /// <summary>
        /// Connection id of the most recent successful Start; it changes whenever
        /// Connect2NotificationHub builds a new connection.
        /// </summary>
        public string Ident { get; private set; }

        private HubConnection hubConnection = null;
        private IHubProxy scemidHub = null;
        /// <summary>
        /// True once a connection has started, false again after StopHub; it gates SubscribeScemids
        /// and the reconnect in OnClosedDefault.
        /// </summary>
        private bool started = false;

        #region Events

        /// <summary>
        /// Public events are forwarded to a connection only if they already have a handler when
        /// Connect2NotificationHub builds it; once forwarded, the lambda reads the current event
        /// field at each raise.
        /// </summary>
        public event Action<string> OnReceived;
        public event Action<Exception> OnError;
        public event Action OnClosed;
        public event Action OnReconnecting;
        public event Action OnReconnected;
        public event Action<StateChange> OnStateChanged;
        public event Action OnConnectionSlow;
        public event Action<string, string> OnNotification;
        /// <summary>
        /// The private chains combine a default handler with the matching public event and are
        /// reassigned on every connection build.
        /// </summary>
        private event Action<string, string> OnNotifications;
        public event Action<string> OnSubscribeACK;
        private event Action<string> OnSubscribeACKs;
        public event Action<List<string>> OnSubscribeBatchACK;
        private event Action<List<string>> OnSubscribeBatchACKs;
        public event Action<string> OnUnSubscribeACK;
        private event Action<string> OnUnSubscribeACKs;
        public event Action<List<string>> OnUnSubscribeBatchACK;
        private event Action<List<string>> OnUnSubscribeBatchACKs;
        #endregion

        /// <summary>
        /// Does not connect; StartHub must be called to run the worker thread.
        /// </summary>
        public NotificationHandler(string hubUri)
        {
            this.HubUri = hubUri;
            this.IsClosing = false;

            Scemids = new HashSet<string>();

            // create background worker thread
            WorkerThread = new Thread(Run);
            WorkerThread.Name = "NotificationHandler";
            WorkerThread.IsBackground = true;

            Notifications = new ConcurrentDictionary<string, List<string>>();
        }

        /// <summary>
        /// The returned task finishes once the thread has been started, not when the connection is
        /// up.
        /// </summary>
        public Task StartHub()
        {
            return 
                Task.Factory.StartNew(() => 
                    {
                        lock (WorkerThread)
                        {
                            // A .NET thread can only be started once, so after the first start,
                            // including after a stop, further calls do nothing.
                            if (hubConnection == null && (WorkerThread.ThreadState & ThreadState.Unstarted) != 0)
                            {
                                // start background worker thread
                                WorkerThread.Start();
                            }
                        }
                            
                    });
        }

        /// <summary>
        /// Run loop of the notification handler.
        /// </summary>
        protected virtual void Run()
        {
            Console.WriteLine("starting hub connection ......");

            // Cleared so the idle loop below runs until StopHub sets it.
            IsClosing = false;
            try
            {
                // A limit of 0 gives a single attempt; on failure the catch in
                // Connect2NotificationHub calls StopHub instead of retrying.
                Connect2NotificationHub(0,0);
                
                Console.WriteLine(String.Format("Transport: {0}\n", hubConnection.Transport?.Name));

                // loop until thread is stopped
                while (!IsClosing)
                {
                    // The thread only keeps the handler alive; hub callbacks arrive on SignalR's
                    // own threads.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine("Exception: [{0}]", exception.StackTrace);
                throw exception;
            }
            finally
            {
                // Reached with IsClosing still false only when an exception left the loop, so the
                // hub is stopped here and the wait ends before the flag is set.
                if (!IsClosing)
                {
                    Console.WriteLine("Finally ......");
                    StopHub().Wait();
                    IsClosing = true;
                }                
            }
        }

        /// <summary>
        /// Acts only once per connection: it needs an existing connection and IsClosing still
        /// false.
        /// </summary>
        public Task StopHub()
        {
            return 
                Task.Factory.StartNew(() => 
                {
                    if (hubConnection != null &&
                        !IsClosing)
                    {
                        Console.WriteLine("stopping hub connection ......");

                        // Runs while the connection is still open, so the server receives
                        // UnSubscribeBatch for every tracked scemid; Scemids itself is kept.
                        UnSubscribe();
                                
                        // Set before Stop so that the Closed callback raised by Stop sees it and
                        // OnClosedDefault does not reconnect.
                        IsClosing = true;
                        hubConnection.Stop();
                        started = false;
                    }
                });
        }

        /// <summary>
        /// Blocks the caller until IsClosing is set, spinning on a thread-pool task.
        /// </summary>
        public void Wait()
        {
            Task.Factory.StartNew(() => 
                {
                    while (!IsClosing)
                    { }
                }).Wait();
        }

        /// <summary>
        /// Also serves as the lock object in StartHub.
        /// </summary>
        protected readonly Thread WorkerThread;

        /// <summary>
        /// Builds a fresh connection on every call, disposing the previous one, then wires events
        /// and hub callbacks before starting. Retries recurse with the limit raised to 60: a call
        /// with (0,3) that fails continues with (1,60) and can reach 60 attempts. The 4-second
        /// sleep comes after the nested attempt returns.
        /// </summary>
        private void Connect2NotificationHub(int retryCount = 0,int retryLimit = 0)
        {
            try
            {
                if (retryCount > 0)
                {
                    Console.WriteLine("try {0} reconnect", retryCount);
                }

                if (hubConnection != null)
                    hubConnection.Dispose();
                hubConnection = new HubConnection(HubUri);

                
                string headerValue;
                hubConnection.Headers.TryGetValue("User-Agent", out headerValue);

                // Each default handler is attached before the matching user event, so it runs
                // first.
                hubConnection.ConnectionSlow += () => { OnConnectionSlowDefault(); };
                if (OnConnectionSlow != null)
                    hubConnection.ConnectionSlow += () => { OnConnectionSlow(); };

                hubConnection.Error += (e) => { OnErrorDefault(e); };
                if (OnError != null)
                    hubConnection.Error += (e) => { OnError(e); };

                hubConnection.Received += (data) => { OnReceivedDefault(data); };
                if (OnReceived != null)
                    hubConnection.Received += (data) => { OnReceived(data); };

                // supports receiving of notifications sent after this connection has been lost
                hubConnection.Reconnected += () => { OnReconnectedDefault(); };
                if (OnReconnected != null)
                    hubConnection.Reconnected += () => { OnReconnected(); };

                hubConnection.Reconnecting += () => { OnReconnectingDefault(); };
                if (OnReconnecting != null)
                    hubConnection.Reconnecting += () => { OnReconnecting(); };

                hubConnection.StateChanged += (state) => { OnStateChangedDefault(state); };
                if (OnStateChanged != null)
                    hubConnection.StateChanged += (state) => { OnStateChanged(state); };


                hubConnection.Closed += () => { OnClosedDefault(); };
                if (OnClosed != null)
                    hubConnection.Closed += () => { OnClosed(); };

                // Callbacks registered on this proxy must be added before Start.
                scemidHub = hubConnection.CreateHubProxy(HUB_NOTIFICATON);


                // respond to untracked notifications received by server
                OnNotifications = (message, scemidOfTheMessage) => 
                    { OnNotificationDefault(message, scemidOfTheMessage); };
                // The chain is reassigned with = rather than +=, so handlers from an earlier
                // connection are not invoked twice.
                if (OnNotification != null)
                    OnNotifications += (message, scemidOfTheMessage) =>
                        { OnNotification(message, scemidOfTheMessage); };

                // respond to notify scemidHub
                scemidHub.On<string,string>(HUB_CLIENT_NOTIFY, (message, scemidOfTheMessage) => 
                    { OnNotifications(message, scemidOfTheMessage); });


                // respond to SubscribeACK message broadcast by server when requested by this client
                OnSubscribeACKs = (scemid) => { OnSubscribeACKDefault(scemid); };
                if (OnSubscribeACK != null)
                    OnSubscribeACKs += (scemid) => { OnSubscribeACK(scemid); };

                scemidHub.On<string>(HUB_SERVER_SUBSCRIBE + HUB_SERVER_ACK_SUFFIX, (scemid) => { OnSubscribeACKs(scemid); });


                // respond to SubscribeBatchACK message broadcast by server when requested by this client
                OnSubscribeBatchACKs = (scemids) => { OnSubscribeBatchACKDefault(scemids); };
                if (OnSubscribeBatchACK != null)
                    OnSubscribeBatchACKs += (scemids) => { OnSubscribeBatchACK(scemids); };

                scemidHub.On<List<string>>(HUB_SERVER_SUBSCRIBE + HUB_SERVER_BATCH_SUFFIX + HUB_SERVER_ACK_SUFFIX, (scemids) => { OnSubscribeBatchACKs(scemids); });


                // respond to UnSubscribeACK message broadcast by server when requested by this client
                OnUnSubscribeACKs = (scemid) => { OnUnSubscribeACKDefault(scemid); };
                if (OnUnSubscribeACK != null)
                    OnUnSubscribeACKs += (scemid) => { OnUnSubscribeACK(scemid); };

                scemidHub.On<string>(HUB_SERVER_UN_SUBSCRIBE + HUB_SERVER_ACK_SUFFIX, (scemid) => { OnUnSubscribeACKs(scemid); });


                // respond to UnSubscribeBatchACK message broadcast by server when requested by this client
                OnUnSubscribeBatchACKs = (scemids) => { OnUnSubscribeBatchACKDefault(scemids); };
                if (OnUnSubscribeBatchACK != null)
                    OnUnSubscribeBatchACKs += (scemids) => { OnUnSubscribeBatchACK(scemids); };

                scemidHub.On<List<string>>(HUB_SERVER_UN_SUBSCRIBE + HUB_SERVER_BATCH_SUFFIX + HUB_SERVER_ACK_SUFFIX, (scemids) => { OnUnSubscribeBatchACKs(scemids); });

                // A process-wide setting for how many concurrent HTTP connections are allowed per
                // endpoint; it affects connections created afterwards.
                ServicePointManager.DefaultConnectionLimit = 10;

                // start scemidHub connection
                hubConnection.Start().Wait();
                // Ident is read only after Start has completed and the connection id exists.
                Ident = hubConnection.ConnectionId;

                started = true;                
            }
            catch (Exception exception)
            {
                // Only the first failure with a nonzero limit leads into the retry branch; calls
                // with (0,0) go to the else branch.
                if (retryCount < retryLimit)
                {
                    Connect2NotificationHub(++retryCount, 60);

                    Thread.Sleep(4000);
                }
                else
                {
                    // StopHub is started but not awaited here.
                    if (retryCount == retryLimit && !started)
                    {
                        Console.WriteLine("++++++++ exception {0} ......", exception.Message);
                        StopHub();
                    }
                        
                }
            }
        }

        #region Handling Notifications
        /// <summary>
        /// One list per scemid. Each list is locked on its own when appended or copied, while the
        /// dictionary handles concurrent lookups.
        /// </summary>
        private ConcurrentDictionary<string, List<string>> Notifications;

        /// <summary>
        /// Returns a copy made under the list's lock, so callers can enumerate it while messages
        /// arrive; returns null for a scemid with nothing stored.
        /// </summary>
        public List<string> GetStoredNotifications(string scemid)
        {
            List<string> scemidNotifications = null;
            Notifications.TryGetValue(scemid, out scemidNotifications);
            if (scemidNotifications == null)
                return null;
            lock (scemidNotifications)
                return new List<string>(scemidNotifications);
        }

        #endregion

        // handling subscription and unsubscription of a client
        #region Handling Subscriptions

        public void SubscribeScemids(HashSet<string> scemids)
        {
            // wait until connection is started or the hub stopped
            while (!started && !IsClosing)
            {
                // Polls every 4 seconds, so a call made before StartHub blocks until the
                // connection starts or the handler closes.
                Thread.Sleep(4000);
            }

            // A null or empty request sends nothing.
            if (scemids != null && scemids.Count > 0)
            {
                // determine dif of request and already subscribed scemids
                HashSet<string> scemidsForSubscription = new HashSet<string>();

                if (Scemids == null)
                {
                    Scemids = new HashSet<string>();                    
                }

                // determine scemids i.e. in scemids but not in Scemids
                foreach (var scemidForSubscrption in scemids)
                {
                    // HashSet.Add returns false for scemids already tracked, so only new ones are
                    // sent. For example, Scemids {A} and a request {A,B} send [B] and leave {A,B}.
                    // Scemids are added before the invoke, so Subscribe resends them on a
                    // reconnect even if this invoke fails.
                    if (Scemids.Add(scemidForSubscrption))
                    {
                        scemidsForSubscription.Add(scemidForSubscrption);
                    }
                }

                // call hub to request subscription
                CommonSubUnSub(HUB_SERVER_SUBSCRIBE, scemidsForSubscription.ToList());
            }            
        }

        /// <summary>
        /// Sends every requested scemid, tracked or not, and removes them from Scemids only after
        /// the invoke returns. Unlike subscribing, it does not wait for the connection to start.
        /// </summary>
        public void UnSubscribeScemids(HashSet<string> scemids)
        {
            if (Scemids != null && scemids != null && scemids.Count > 0)
            {
                // call hub to request unsubscription
                CommonSubUnSub(HUB_SERVER_UN_SUBSCRIBE, scemids.ToList());

                // update list of subscribed scemids
                Scemids.RemoveWhere(x => scemids.Any(x.Equals));
            }
        }

        /// <summary>
        /// Resends the whole tracked set as one batch after a reconnect, because the new connection
        /// starts with a new id.
        /// </summary>
        private void Subscribe()
        {
            try
            {
                // subscribe all exisiting scemids in case any have been included without triggering subscription            
                if (Scemids.Count > 0)
                {
                    CommonSubUnSub(HUB_SERVER_SUBSCRIBE, Scemids.ToList());
                }
            }
            catch (HubException e)
            {
                string scemidOfTheMessage = Convert.ToString(e.Data["scemid"]);
                string messageOfTheMessage = Convert.ToString(e.Data["message"]);

                string message = e.Message;
            }
        }

        /// <summary>
        /// Called by StopHub before IsClosing is set.
        /// </summary>
        private void UnSubscribe()
        {
            try
            {
                // unsubscribe all exisiting scemids
                if (Scemids.Count > 0)
                {
                    CommonSubUnSub(HUB_SERVER_UN_SUBSCRIBE, Scemids.ToList());
                }
            }
            catch (HubException e)
            {
                string scemidOfTheMessage = Convert.ToString(e.Data["scemid"]);
                string messageOfTheMessage = Convert.ToString(e.Data["message"]);

                string message = e.Message;
            }
        }

        /// <summary>
        /// Sends the whole list as one argument to the Batch variant of the method, e.g.
        /// SubscribeBatch, and blocks until the server call completes.
        /// </summary>
        private void CommonSubUnSub(string method, List<string> scemids)
        {
            if (scemids != null && scemids.Count() > 0)
            {
                Console.WriteLine(
                    "{0} to [{1}] ConnectionId [{2}]\n",
                    method, string.Join(",", scemids), hubConnection.ConnectionId);

                scemidHub.Invoke(method + HUB_SERVER_BATCH_SUFFIX, scemids).Wait();
            }
        }

        #endregion

        #region Predefined Actions
        // predefined actions without informational output
        // used before registering user defined actions

        private void OnNotificationDefault(string message, string scemidOfTheMessage)
        {
            // Storage runs before any user handler, because this default is first in the chain.
            if (IsNotificatonsStored)
            {
                // The property itself is overwritten, so callers then read 100.
                if (NumberOfStoredScemidNotifications == 0)
                {
                    NumberOfStoredScemidNotifications = 100;
                }
                
                List<string> scemidNotifications = null;

                Notifications.TryGetValue(scemidOfTheMessage, out scemidNotifications);


                // The first message for a scemid creates a one-element list.
                if (scemidNotifications == null || scemidNotifications.Count <= 0)
                {
                    scemidNotifications = new List<string>();
                    scemidNotifications.Add(message);

                    Notifications.TryAdd(scemidOfTheMessage, scemidNotifications);
                }
                else lock (scemidNotifications)
                {
                    // Trims the oldest entries so the list holds at most the limit after the
                    // append. With a limit of 100 and 100 stored, one entry is removed and then
                    // one added; if the limit drops to 50 with 100 stored, 51 are removed, leaving
                    // 50 after the add.
                    if (scemidNotifications.Count >= NumberOfStoredScemidNotifications)
                    {
                        scemidNotifications.RemoveRange(0, scemidNotifications.Count - NumberOfStoredScemidNotifications + 1);
                    }

                    scemidNotifications.Add(message);
                }                
            }

            // Console output only when no user handler exists and nothing is being stored.
            if (OnNotification == null && ! IsNotificatonsStored)
            {
                Console.WriteLine("Notifications:\n");
                Console.WriteLine("{0} (of scemid:[{1}])", message, scemidOfTheMessage);
            }
        }

        /// <summary>
        /// A close that StopHub did not cause, after a successful start, rebuilds the connection
        /// with a single attempt and resubscribes all tracked scemids.
        /// </summary>
        private void OnClosedDefault()
        {
            if (OnClosed == null)
            {
                Console.WriteLine("Connection closed");
            }
            
            if (!IsClosing && started)
            {
                Connect2NotificationHub(0, 0);
                Subscribe();
            }
        }

        /// <summary>
        /// The default handlers print only when the matching user event has no handler at the
        /// moment of the callback.
        /// </summary>
        private void OnConnectionSlowDefault()
        {
            if (OnConnectionSlow == null)
            {
                Console.WriteLine("Connection slow");
            }
        }

        private void OnErrorDefault(Exception e)
        {
            if (OnError == null)
            {
                Console.WriteLine("Error [{0}]", e.Message);
            }
        }

        /// <summary>
        /// Raw received data is ignored by default.
        /// </summary>
        private void OnReceivedDefault(string data)
        {
        }

        private void OnReconnectedDefault()
        {
            if (OnReconnected == null)
            {
                Console.WriteLine("Reconnected");
            }
            // Resends every tracked scemid after SignalR's automatic reconnect.
            Subscribe();
        }

        private void OnReconnectingDefault()
        {
            if (OnReconnecting == null)
            {
                Console.WriteLine("Reconnecting...");
            }
        }

        /// <summary> 
        /// Default action for states changes. 
        /// </summary>
        /// <param name="state">State descriptions (e.g Reconnecting, ...)</param>
        private void OnStateChangedDefault(StateChange state)
        {
            // Enum.GetName turns the ConnectionState values into names such as Reconnecting for
            // the log line.
            if (OnStateChanged == null)
            {
                Console.WriteLine("State changed NewState [{0}], OldState [{1}]",
                Enum.GetName(typeof(ConnectionState), state.NewState),
                Enum.GetName(typeof(ConnectionState), state.OldState));
            }
        }

        /// <summary>
        /// Acknowledgement defaults do nothing; only the public events react to them.
        /// </summary>
        private void OnSubscribeACKDefault(string scemid)
        {
        }

        private void OnSubscribeBatchACKDefault(List<string> scemids)
        {
        }

        private void OnUnSubscribeACKDefault(string scemid)
        {
        }

        private void OnUnSubscribeBatchACKDefault(List<string> scemid)
        {
        }
 
        #endregion

    }
}
