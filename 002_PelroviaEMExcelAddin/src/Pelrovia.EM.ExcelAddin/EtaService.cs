using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Pelrovia.EM.ExcelAddin.Common;
using Pelrovia.EM.ExcelAddin.Common.Events;
using Pelrovia.EM.Notify.Client45;
using static Pelrovia.EM.ExcelAddin.Common.Logging;

namespace Pelrovia.EM.ExcelAddin
{
    /// <summary>
    /// Client of the ETA service: JSON over HTTP for tours and subscriptions, the notification hub for the ETAs it pushes.
    /// The addresses and the default token come from the add-in's app.config; the user's token, proxy and default
    /// vehicle from the user settings.
    /// </summary>
    public class EtaService
    {
        private readonly string serviceUrl;
        private readonly string token;
        private readonly UserSettings userSettings;
        internal readonly NotificationHandler notificationHandler;

        public event EventHandler<EtaEventArgs> EtaEvent;

        public EtaService()
        {
            var configFile = new ExeConfigurationFileMap
            {
                ExeConfigFilename = Path.Combine(Path.GetDirectoryName(typeof(EtaService).Assembly.Location), Globals.appConfigFilename)
            };
            var config = ConfigurationManager.OpenMappedExeConfiguration(configFile, ConfigurationUserLevel.None).AppSettings.Settings;
            serviceUrl = config["EtaServiceUrl"].Value;
            userSettings = new UserSettingsPersistor().LoadSettings();
            token = isDefaultTolken() ? config["DefaultToken"].Value : userSettings.DefaultToken;

            notificationHandler = new NotificationHandler(config["NotificationHubUrl"].Value);
            notificationHandler.OnNotification += (message, scemid) =>
            {
                Log.Info("EtaService: notification for tour " + scemid);
                var parsed = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(message);
                EtaEvent?.Invoke(this, new EtaEventArgs(parsed, scemid));
            };
            notificationHandler.StartHub();
        }

        /// <summary>
        /// True where the user has no token of his own and the default token is used.
        /// </summary>
        public bool isDefaultTolken()
        {
            return string.IsNullOrEmpty(userSettings.DefaultToken);
        }

        /// <summary>
        /// Registers the tour; the service's SCEMIDs are set on the tour and its stops.
        /// </summary>
        public void RegisterTour(Tour tour)
        {
            var vehicle = tour.Vehicle;
            if (vehicle == null || string.IsNullOrEmpty(vehicle.VehicleProfileID))
            {
                vehicle = new ServiceModel.Types.Vehicle { VehicleProfileID = userSettings.DefaultVehicleID.ToString() };
            }
            var registered = Send<ServiceModel.Types.Tour>("tours", new ServiceModel.Types.Tour
            {
                Id = tour.TourId,
                Vehicle = vehicle,
                Stops = tour.TourStops.Select(s => new ServiceModel.Types.Stop
                {
                    Id = s.StopId,
                    Coordinate = s.Coordinate,
                    EarliestArrivalTime = s.EarliestArrivalTime,
                    LatestDepartureTime = s.LatestDepartureTime,
                    ServiceTimeAtStop = s.ServiceTimeAtStop,
                    UseServicePeriodForRecreation = s.UseServicePeriodForRecreation
                }).ToArray()
            });
            tour.SCEMID = registered.SCEMID;
            for (int i = 0; i < tour.TourStops.Count; i++)
            {
                tour.TourStops[i].SCEMID = registered.Stops[i].SCEMID;
            }
        }

        public ServiceModel.Types.Tour[] GetToursOfToken()
        {
            return Send<ServiceModel.Types.Tour[]>("tours", null);
        }

        /// <summary>
        /// Subscribes to the tour's ETA events; the service confirms with SUBSCRIPTION_CONFIRMATION.
        /// </summary>
        public void SignUpForEvents(Tour tour)
        {
            notificationHandler.SubscribeScemids(new HashSet<string> { tour.SCEMID });
            Send<object>("subscriptions", new[] { tour.SCEMID });
        }

        /// <summary>
        /// Tells the service that the vehicle of the stop's tour was at (x, y) at that time, heading for that stop.
        /// </summary>
        public void CreatePositionEvent(string stopScemid, DateTimeOffset timestamp, double x, double y)
        {
            Send<object>("positions", new { scemid = stopScemid, timestamp, x, y });
        }

        public void CancelEventsBySCEMID(string[] scemids)
        {
            Send<object>("subscriptions/cancel", scemids);
            notificationHandler.UnSubscribeScemids(new HashSet<string>(scemids));
        }

        public void CancelAllEvents()
        {
            Send<object>("subscriptions/cancel", new string[0]);
            notificationHandler.UnSubscribeScemids(new HashSet<string>(notificationHandler.Scemids));
        }

        public void DeleteTourBySCEMID(string[] scemids)
        {
            Send<object>("tours/delete", scemids);
        }

        /// <summary>
        /// POSTs the body as JSON (GETs where there is none) and reads the answer.
        /// </summary>
        private T Send<T>(string path, object body)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8, Proxy = CreateProxy() })
            {
                string url = serviceUrl + path + "?token=" + Uri.EscapeDataString(token);
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                string answer = body == null ? client.DownloadString(url) : client.UploadString(url, JsonConvert.SerializeObject(body));
                return JsonConvert.DeserializeObject<T>(answer);
            }
        }

        private IWebProxy CreateProxy()
        {
            switch (userSettings.ProxyType)
            {
                case ProxyType.AutomaticProxy:
                    return new WebProxy(userSettings.AutomaticProxyHost, userSettings.AutomaticProxyPort);
                case ProxyType.UserDefinedProxy:
                    return new WebProxy(userSettings.UserDefinedProxyHost, userSettings.UserDefinedProxyPort);
                default:
                    return null;
            }
        }
    }
}
