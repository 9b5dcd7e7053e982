/*
 * Drives the Excel add-in inside a live Excel Application. ConnectToExampleSheet opens the example
 * CSV, creates a new add-in and connects it as Excel would at startup. The tests then check the
 * ribbon XML against the add-in's methods, the enabling of ribbon buttons, the reading of tours
 * through Model.ExtractExcelModel, the vehicle and subscription checks of ExcelInterop, the COM
 * registry keys and the string resources. Several tests edit cells of the active sheet after
 * connecting, so later assertions in a test depend on those edits. ConnectToExampleSheet and
 * ReadTours are internal because EtaServiceTests reuses them to get a Tour.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using Pelrovia.EM.ExcelAddin;
using Pelrovia.EM.ExcelAddin.Common;
using Xunit;

namespace Pelrovia.EM.Tests
{
    public class AddinTests
    {
        /// <summary>Excel with the example sheet open (two tours, rows 4 to 8, in the form ImportTours writes), and the add-in connected to it.</summary>
        internal static ExcelAddin.ExcelAddin ConnectToExampleSheet(out Application excel)
        {
            excel = new Application();
            excel.Workbooks.Open(Path.Combine(TestEnvironment.Root, "examples", "ExcelHost", "Drive&Arrive.csv"));
            var addin = new ExcelAddin.ExcelAddin();
            // OnConnection takes the custom array by ref, so it has to be a variable; an empty
            // object array stands for no custom arguments.
            Array custom = new object[0];
            // The add-in instance argument is null; only the Application and the startup mode are
            // supplied.
            addin.OnConnection(excel, ext_ConnectMode.ext_cm_Startup, null, ref custom);
            return addin;
        }

        internal static List<Tour> ReadTours(Application excel)
        {
            var tours = new List<Tour>();
            Model.ExtractExcelModel(excel.ActiveSheet, tours);
            return tours;
        }

        /// <summary>
        /// Carries only an Id, which is enough for the tests to call GetEnabled the way the ribbon
        /// would, once per button.
        /// </summary>
        private class RibbonControl : IRibbonControl
        {
            public string Id { get; set; }
        }

        [Fact]
        public void The_ribbon_names_only_callbacks_that_the_addin_has()
        {
            Application excel;
            var addin = ConnectToExampleSheet(out excel);

            var ribbon = XDocument.Parse(addin.GetCustomUI("Microsoft.Excel.Workbook"));

            // Takes every ribbon attribute whose name is "on" or "get" followed by an upper-case
            // letter, such as onAction or getEnabled, but not id or label.
            var callbacks = ribbon.Descendants().Attributes().Where(a => Regex.IsMatch(a.Name.LocalName, "^(on|get)[A-Z]")).ToList();
            // Exactly ten on-callbacks, so adding or removing a button handler in the ribbon XML
            // means changing this count.
            Assert.Equal(10, callbacks.Count(a => a.Name.LocalName.StartsWith("on")));
            // GetMethod without binding flags finds public methods only, and it throws if a
            // callback name is overloaded.
            Assert.All(callbacks, a => Assert.NotNull(typeof(ExcelAddin.ExcelAddin).GetMethod(a.Value)));
        }

        [Fact]
        public void Tours_can_only_be_monitored_on_a_DriveAndArrive_sheet()
        {
            Application excel;
            var addin = ConnectToExampleSheet(out excel);

            Assert.True(addin.GetEnabled(new RibbonControl { Id = "StartMonitoring" }));
            Assert.False(addin.GetEnabled(new RibbonControl { Id = "StopMonitoring" }));
            // Once A1 reads "PTV", the sheet no longer passes the check, so StartMonitoring turns
            // disabled.
            excel.ActiveSheet.Cells[1, 1] = "PTV";
            Assert.False(addin.GetEnabled(new RibbonControl { Id = "StartMonitoring" }));
        }

        [Fact]
        public void ExtractExcelModel_reads_the_tours_and_stops_of_the_sheet()
        {
            Application excel;
            ConnectToExampleSheet(out excel);

            var tours = ReadTours(excel);

            Assert.Equal(new[] { "Tour1", "Tour2" }, tours.Select(t => t.TourId));
            Assert.Equal(new[] { 3, 2 }, tours.Select(t => t.TourStops.Count));
            var stop = tours[0].TourStops[1];
            // The second stop of Tour1 sits in sheet row 5, so ExcelRow holds the 1-based sheet
            // row.
            Assert.Equal(new object[] { "Tour1_2", "Mannheim, harbour", 8.4660, 49.4875, 5 },
                new object[] { stop.StopId, stop.Description, stop.Coordinate.LocationX, stop.Coordinate.LocationY, stop.ExcelRow });
            Assert.Equal(new DateTime(2026, 12, 11, 9, 0, 0), stop.EarliestArrivalTime);
            Assert.Equal(1800, stop.ServiceTimeAtStop);
            Assert.True(tours[0].TourStops[2].UseServicePeriodForRecreation);
        }

        [Fact]
        public void CheckVehicle_takes_the_vehicle_of_the_tour_and_rejects_two()
        {
            Application excel;
            var impl = ConnectToExampleSheet(out excel).ExcelInterop;
            var tour = ReadTours(excel)[0];

            Assert.True(impl.CheckVehicle(tour));
            Assert.Equal("truck40t", tour.Vehicle.VehicleProfileID);
            // Row 5 belongs to Tour1, so a different vehicle in that row gives the tour two
            // vehicles and CheckVehicle returns false.
            excel.ActiveSheet.Cells[5, Columns.Vehicle] = "van";
            Assert.False(impl.CheckVehicle(tour));
        }

        [Fact]
        public void CheckDAveStatus_marks_the_SCEMID_cell_of_a_subscribed_tour_and_of_all_tours_without_one()
        {
            Application excel;
            var impl = ConnectToExampleSheet(out excel).ExcelInterop;
            // Tour1 has three stops, in rows 4 to 6, so Tour2 starts in row 7. Each SCEM ID goes
            // into the first row of its tour.
            excel.ActiveSheet.Cells[4, Columns.TourScemId] = "scemid-1";
            excel.ActiveSheet.Cells[7, Columns.TourScemId] = "scemid-2";
            // The Range objects are kept so that the later reads show the colours and comments
            // that each CheckDAveStatus call leaves behind.
            Range first = excel.ActiveSheet.Cells[4, Columns.TourScemId], second = excel.ActiveSheet.Cells[7, Columns.TourScemId];

            // With a tour given, only that tour's cell is marked; Tour2's cell keeps no colour.
            impl.CheckDAveStatus(ReadTours(excel)[0]);
            Assert.Equal((object)XlRgbColor.rgbLightGreen, first.Interior.Color);
            Assert.Equal("Active subscription", first.Comment.Text());
            Assert.Null(second.Interior.Color);

            // With null, every tour's cell is re-marked, so the cell that was green before turns
            // orange.
            impl.CheckDAveStatus(null);
            Assert.Equal((object)XlRgbColor.rgbOrange, first.Interior.Color);
            Assert.Equal("No subscription", second.Comment.Text());
        }

        [Fact]
        public void UnregisterFunction_removes_the_keys_that_Register_wrote_for_the_ProgId_of_the_addin()
        {
            Type addin = typeof(ExcelAddin.ExcelAddin);
            // The HKCU key is named after the ProgID. The HKCR key uses the class GUID in upper
            // case inside braces.
            string addinKey = @"SOFTWARE\Microsoft\Office\Excel\Addins\" + Globals.addinProgID;
            string programmableKey = @"CLSID\{" + addin.GUID.ToString().ToUpper() + @"}\Programmable";
            // The ProgId attribute of the class must equal Globals.addinProgID, or the registered
            // keys would not name this class.
            Assert.Equal(Globals.addinProgID, ((ProgIdAttribute)Attribute.GetCustomAttribute(addin, typeof(ProgIdAttribute))).Value);

            ComRegistration.Register(addin.GUID.ToString().ToUpper());
            Assert.Equal(3, Registry.CurrentUser.OpenSubKey(addinKey).GetValue("LoadBehavior"));
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey(programmableKey));

            ExcelAddin.ExcelAddin.UnregisterFunction(addin);
            Assert.Null(Registry.CurrentUser.OpenSubKey(addinKey));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(programmableKey));
        }

        [Fact]
        public void StringResources_has_every_string_that_the_code_loads()
        {
            var keys = Directory.GetFiles(TestEnvironment.Root, "*.cs", SearchOption.AllDirectories)
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"LoadString\(""(\w+)""\)").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToList();

            // Sixteen distinct keys; a new literal LoadString call anywhere needs this count
            // raised.
            Assert.Equal(16, keys.Count);
            // The key is passed as the failure message, so a missing resource is named in the test
            // output.
            Assert.All(keys, key => Assert.False(string.IsNullOrEmpty(StringResources.LoadString(key)), key));
        }
    }
}
