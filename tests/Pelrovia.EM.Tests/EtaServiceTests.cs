/*
 * Runs EtaService against one EtaStandIn server shared by the class. Before each test, the
 * constructor gives the user settings a fresh folder. It then writes the app config next to the
 * test binaries, so the service URL, the notification hub URL and the default token all point at
 * that server. NewEtaService keeps every EtaService it creates, and Dispose stops their
 * notification hubs. Each test reads its tour from the example Excel sheet through the AddinTests
 * helpers.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.Office.Interop.Excel;
using Pelrovia.EM.ExcelAddin;
using Pelrovia.EM.ExcelAddin.Common;
using Pelrovia.EM.ExcelAddin.Common.Events;
using Xunit;

namespace Pelrovia.EM.Tests
{
    public class EtaServiceTests : IDisposable
    {
        /// <summary>
        /// Static, because xUnit creates a new class instance for each test. Tours registered by
        /// earlier tests stay on the server, so the tests look tours up by SCEMID instead of
        /// counting them.
        /// </summary>
        private static readonly EtaStandIn Service = new EtaStandIn();

        private readonly List<EtaService> etaServices = new List<EtaService>();

        public EtaServiceTests()
        {
            // A fresh folder means no user token saved by an earlier test, which
            // The_default_token_is_used_only_without_a_user_token relies on.
            TestEnvironment.UseNewUserSettingsFolder();
            // Rewritten before each test, and always before NewEtaService is called.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Globals.appConfigFilename),
                "<configuration><appSettings><add key='EtaServiceUrl' value='" + Service.Address + "' />"
                + "<add key='NotificationHubUrl' value='" + Service.Address + "' />"
                + "<add key='DefaultToken' value='" + EtaStandIn.Token + "' /></appSettings></configuration>");
        }

        public void Dispose()
        {
            // Wait blocks until each hub has stopped, so no connection outlives its test.
            etaServices.ForEach(etaService => etaService.notificationHandler.StopHub().Wait());
        }

        private EtaService NewEtaService()
        {
            etaServices.Add(new EtaService());
            return etaServices.Last();
        }

        private static Tour ReadFirstTour()
        {
            Application excel;
            AddinTests.ConnectToExampleSheet(out excel);
            return AddinTests.ReadTours(excel)[0];
        }

        [Fact]
        public void RegisterTour_sets_the_SCEMIDs_of_the_service_and_GetToursOfToken_returns_the_tour()
        {
            var tour = ReadFirstTour();
            var etaService = NewEtaService();

            etaService.RegisterTour(tour);

            // RegisterTour writes the SCEMID back onto the tour object passed to it. The lookup
            // expects exactly one tour of the token with that SCEMID.
            var registered = etaService.GetToursOfToken().Single(t => t.SCEMID == tour.SCEMID);
            Assert.Equal("Tour1", registered.Id);
            // The stop SCEMIDs match in order, with none left null.
            Assert.Equal(tour.TourStops.Select(s => s.SCEMID), registered.Stops.Select(s => s.SCEMID));
            Assert.DoesNotContain(null, registered.Stops.Select(s => s.SCEMID));
        }

        [Fact]
        public void A_position_of_a_signed_up_tour_raises_EtaEvent_with_the_ETA_INFO_of_its_stop()
        {
            var tour = ReadFirstTour();
            var etaService = NewEtaService();
            var events = new BlockingCollection<EtaEventArgs>();
            etaService.EtaEvent += (sender, e) => events.Add(e);
            etaService.RegisterTour(tour);
            // Signing up comes after RegisterTour, once the tour carries its SCEMID.
            etaService.SignUpForEvents(tour);

            // Reports a position for the second stop's SCEMID, placed at the coordinates of the
            // first stop.
            etaService.CreatePositionEvent(tour.TourStops[1].SCEMID, DateTimeOffset.Now, tour.TourStops[0].Coordinate.LocationX, tour.TourStops[0].Coordinate.LocationY);

            EtaEventArgs eta;
            // Skips notifications of other content types, waiting up to 30 seconds for each one,
            // until an ETA_INFO arrives.
            do
            {
                Assert.True(events.TryTake(out eta, TimeSpan.FromSeconds(30)), "no ETA_INFO arrived");
            }
            while (eta.Message["notificationContentType"] != "ETA_INFO");
            Assert.Equal(tour.SCEMID, eta.ScemId);
            // The payload is a list whose items are indexed by name; only the first item is
            // checked.
            dynamic item = ((IEnumerable)eta.Message["notificationPayLoad"]).Cast<object>().First();
            Assert.Equal(tour.TourStops[1].SCEMID, (string)item["scemid"]);
            Assert.True(item.ContainsKey("estimatedTime"));
            // Parse throws if the estimate is not a readable time, which fails the test.
            DateTime.Parse(item["estimatedTime"] as string);
            etaService.CancelAllEvents();
        }

        [Fact]
        public void DeleteTourBySCEMID_removes_a_cancelled_tour_and_fails_for_an_unknown_one()
        {
            var tour = ReadFirstTour();
            var etaService = NewEtaService();
            etaService.RegisterTour(tour);
            etaService.SignUpForEvents(tour);

            // The tour's events are cancelled before the tour is deleted.
            etaService.CancelEventsBySCEMID(new[] { tour.SCEMID });
            etaService.DeleteTourBySCEMID(new[] { tour.SCEMID });

            Assert.DoesNotContain(etaService.GetToursOfToken(), t => t.SCEMID == tour.SCEMID);
            // Deleting the same SCEMID again comes back as a WebException from the service call.
            Assert.Throws<WebException>(() => etaService.DeleteTourBySCEMID(new[] { tour.SCEMID }));
        }

        [Fact]
        public void The_default_token_is_used_only_without_a_user_token()
        {
            var defaultService = NewEtaService();
            var tour = ReadFirstTour();
            defaultService.RegisterTour(tour);
            // The user token is saved after defaultService was created. defaultService still
            // reports the default token, so the token is fixed when an EtaService is constructed.
            new UserSettingsPersistor().SaveSettings(new UserSettings { DefaultToken = "user-token" });

            var userService = NewEtaService();

            Assert.True(defaultService.isDefaultTolken());
            Assert.False(userService.isDefaultTolken());
            // Tours are kept per token, so the service with the user token does not see the tour
            // registered under the default one.
            Assert.DoesNotContain(userService.GetToursOfToken(), t => t.SCEMID == tour.SCEMID);
        }
    }
}
