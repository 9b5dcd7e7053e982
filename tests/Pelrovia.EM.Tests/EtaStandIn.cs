/*
 * Starts an EtaServer on a free loopback port for one test class or test instance. Post sends any
 * object as JSON to a path of that server with the shared token as a query parameter. Register
 * builds on Post to create a tour of stops at given latitudes. Register returns the tour as the
 * server answers it, including the SCEMIDs the server assigned.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using Pelrovia.EM.ServiceModel.Types;

namespace Pelrovia.EM.Tests
{
    /// <summary>The ETA service stand-in on a free localhost port, with the calls that the tests make to it.</summary>
    internal sealed class EtaStandIn : IDisposable
    {
        public const string Token = "test-token";

        private readonly EtaServer.EtaServer server;

        public EtaStandIn()
        {
            // Port 0 lets the operating system pick a free port. The probe is stopped once the
            // port is known, so EtaServer can bind to it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            server = new EtaServer.EtaServer(Address);
            server.Start();
        }

        public string Address { get; }

        public string Post(string path, object body)
        {
            using (var client = new WebClient())
            {
                // UploadString sends a POST and returns the response body as a string.
                return client.UploadString(Address + path + "?token=" + Token, JsonConvert.SerializeObject(body));
            }
        }

        /// <summary>Registers a tour of stops at the given latitudes on longitude 8, each open from 07:00 on.</summary>
        public Tour Register(string id, params double[] latitudes)
        {
            // Each stop's Id is the tour id and the latitude joined by an underscore, so latitudes
            // must differ within a tour to keep the ids apart.
            var stops = Array.ConvertAll(latitudes, latitude => new Stop
            {
                Id = id + "_" + latitude,
                Coordinate = new Coordinate { LocationX = 8.0, LocationY = latitude },
                EarliestArrivalTime = new DateTime(2026, 12, 11, 7, 0, 0),
                LatestDepartureTime = new DateTime(2026, 12, 11, 18, 0, 0),
                ServiceTimeAtStop = 600
            });
            // The response is read back, not the object sent, because only the response carries
            // the SCEMIDs.
            return JsonConvert.DeserializeObject<Tour>(Post("tours", new Tour { Id = id, Vehicle = new Vehicle { VehicleProfileID = "1" }, Stops = stops }));
        }

        public void Dispose()
        {
            server.Dispose();
        }
    }
}
