/*
 * Imports tours fetched from the ETA service into the active worksheet, one row per stop, skipping
 * tours whose SCEMID already appears in the sheet. Missing tour and stop ids are generated so that
 * they do not clash with ids in the sheet, in Tours or in the fetched tours. Two helpers run on
 * background tasks: one sends a delayed position event for the first tour, and one briefly
 * highlights a range. Import errors are shown in a message box and logged.
 */
#region Usings

using Microsoft.Office.Interop.Excel;
using System.Collections.Generic;
using System.Linq;
using System;
using Pelrovia.EM.ExcelAddin.Common;
using static Pelrovia.EM.ExcelAddin.Common.Logging;
using Pelrovia.EM.ServiceModel.Types;
using System.Windows;
using Tour = Pelrovia.EM.ExcelAddin.Tour;

#endregion

namespace Pelrovia.EM.ExcelAddin {
    internal partial class ExcelInteropImpl {
        public void ImportTours() {
            try {
                CreateEtaService();

                ServiceModel.Types.Tour[] zws = this.EtaService.GetToursOfToken();

                // No tours means nothing to import, so the method returns without any message.
                if (zws == null || zws.Count() < 1) {
                    return;
                }

                Worksheet xlSheet = ExcelApplication.ActiveSheet as Worksheet;

                // The sheet counts as an ETA monitoring table only if cell A1 holds the marker
                // text.
                if (xlSheet == null || xlSheet.Cells[1, 1].Value != "DRAVOLIA") {
                    string s = StringResources.LoadString("ErrorNoEtaMonTableActive");

                    MessageBox.Show(s);
                    Log.Info(s);

                    return;
                }

                Range xlrgLocationX = xlSheet.Cells.Find("LocationX", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);
                // This second search starts after the LocationX header and searches by columns.
                // Its row is where new rows are written, and it also bounds the scan below.
                Range xlrgFound = xlSheet.Cells.Find(null, xlrgLocationX, Type.Missing, Type.Missing, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);
                int zl = 0;
                int zs = 0;

                List<string> ts = new List<string>();
                List<string> zr = new List<string>();

                // The scan runs from row 4 to one row past the write row. It collects the tour ids
                // already in use in ts and the tour SCEMIDs already present in zr.
                for (int zt = 4; zt <= xlrgFound.Row + 1; zt++) {
                    if (!string.IsNullOrWhiteSpace(xlSheet.Cells[zt, Columns.TourId].Text)) {
                        ts.Add(xlSheet.Cells[zt, Columns.TourId].Text);
                    }

                    if (!string.IsNullOrWhiteSpace(xlSheet.Cells[zt, Columns.TourScemId].Text)) {
                        zr.Add(xlSheet.Cells[zt, Columns.TourScemId].Text);
                    }
                }

                foreach (var t in Tours) {
                    ts.Add(t.TourId);
                }

                foreach (var t in zws) {
                    if (!string.IsNullOrEmpty(t.Id)) {
                        ts.Add(t.Id);
                    }
                }


                // zl counts rows written across all tours, so each stop of each new tour goes on
                // the next row down.
                foreach (var zz in zws) {
                    for (int i = 0; i < zz.Stops.Length; i++) {
                        if (zr.IndexOf(zz.SCEMID) < 0) {
                            xlSheet.Cells[xlrgFound.Row + zl, Columns.Vehicle] = zz.Vehicle.VehicleProfileID;

                            // Ids are generated only for tours without an id. For example, if
                            // Tour1 and Tour2 are taken, zs climbs from 1 to 3 and the tour gets
                            // Tour3. Because zs is shared, a later tour starts searching from
                            // Tour4.
                            if (string.IsNullOrEmpty(zz.Id)) {
                                zs++;
                                string ecs = "Tour" + zs.ToString();
                                while (ts.IndexOf(ecs) >= 0) {
                                    zs++;
                                    ecs = "Tour" + zs.ToString();
                                }
                                ts.Add(ecs);
                                zz.Id = ecs;
                                xlSheet.Cells[xlrgFound.Row + zl, Columns.TourId] = zz.SCEMID;
                            }
                            xlSheet.Cells[xlrgFound.Row + zl, Columns.TourId] = zz.Id;

                            if (string.IsNullOrEmpty(zz.Stops[i].Id)) {
                                // Missing stop ids take the form of the tour id plus the stop's
                                // 1-based position, e.g. Tour3_1.
                                zz.Stops[i].Id = zz.Id + "_" + (i + 1).ToString();
                            }

                            Range r = (Range)xlSheet.Cells[xlrgFound.Row + zl, Columns.ServiceTimeAtStop];
                            r.NumberFormat = "hh:mm";

                            xlSheet.Cells[xlrgFound.Row + zl, Columns.StopId] = zz.Stops[i].Id;
                            xlSheet.Cells[xlrgFound.Row + zl, Columns.LocationX] = zz.Stops[i].Coordinate.LocationX;
                            xlSheet.Cells[xlrgFound.Row + zl, Columns.LocationY] = zz.Stops[i].Coordinate.LocationY;
                            xlSheet.Cells[xlrgFound.Row + zl, Columns.EarliestArrival] = string.Format("{0:dd.MM.yyyy HH:mm}", zz.Stops[i].EarliestArrivalTime);
                            xlSheet.Cells[xlrgFound.Row + zl, Columns.LatestDeparture] = string.Format("{0:dd.MM.yyyy HH:mm}", zz.Stops[i].LatestDepartureTime);
                            // Service time in seconds is added to DateTime.MinValue and shown as a
                            // short time, e.g. 5400 becomes 01:30 in the current culture's format.
                            xlSheet.Cells[xlrgFound.Row + zl, Columns.ServiceTimeAtStop] = DateTime.MinValue.AddSeconds(Convert.ToInt32(zz.Stops[i].ServiceTimeAtStop)).ToShortTimeString();
                            xlSheet.Cells[xlrgFound.Row + zl, Columns.UseAsRest].Value = zz.Stops[i].UseServicePeriodForRecreation ? "True" : "False";
                            xlSheet.Cells[xlrgFound.Row + zl, Columns.TourScemId] = zz.SCEMID;
                            xlSheet.Cells[xlrgFound.Row + zl, Columns.StopScemId] = zz.Stops[i].SCEMID;
                            xlSheet.Cells[xlrgFound.Row + zl, Columns.LastUpdate] = string.Format("{0:dd.MM.yyyy HH:mm}", DateTime.Now);
                            zl++;
                        }
                    }
                }

            }
            catch (Exception ex) {
                string s = "ImportTours: " + ex.Message;
                MessageBox.Show(s);
                Log.Error(s);
            }
        }

        /// <summary>
        /// After a 3-second wait, sends a position event for the second stop of the first tour,
        /// using the first stop's coordinates and a time one hour ahead. This requires Tours to
        /// contain a tour with at least two stops.
        /// </summary>
        public void FireFakeEvent() {
            System.Threading.Tasks.Task.Run(() => {
            System.Threading.Thread.Sleep(3000);
            Tour z = Tours.First();

            DateTimeOffset dt = DateTimeOffset.Now.AddHours(1);

            this.EtaService.CreatePositionEvent(z.TourStops[1].SCEMID, dt, z.TourStops[0].Coordinate.LocationX, z.TourStops[0].Coordinate.LocationY);
                Log.Info("Created Fake Event for tour: " + z.TourId);

            });
        }

        /// <summary>
        /// Fills the range light green and restores the original fill after 500 ms. Failures are
        /// logged at info level.
        /// </summary>
        public void CellBlink(Range cellsToBlink) {
            System.Threading.Tasks.Task.Run(() => {
                try {
                var originalColor = cellsToBlink.Interior.Color;
                cellsToBlink.Interior.Color = XlRgbColor.rgbLightGreen;
                System.Threading.Thread.Sleep(500);
                cellsToBlink.Interior.Color = originalColor;
            } catch (Exception ex) {
                    Log.Info("CellBlink " + ex.Message);
            }
            });
        }

    }
}
