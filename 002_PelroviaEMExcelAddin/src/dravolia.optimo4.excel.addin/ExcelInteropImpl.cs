/*
 * Handles ETA notifications by writing each stop's new estimated time into its worksheet row, then
 * schedules a delayed save of the active workbook. EtaService_EtaEvent looks up the tour, walks
 * the payload stops and calls SaveWorkbook once after all rows are written. SaveWorkbook shares
 * the savingTaskRunning flag with later calls, so a call made while a save is pending does
 * nothing. Cell selection on the active sheet is opened for the update and closed again
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Pelrovia.EM.ExcelAddin.Common;
using static Pelrovia.EM.ExcelAddin.Common.Logging;
using Pelrovia.EM.ServiceModel.Types;
using Pelrovia.EM.ExcelAddin.Common.Events;
using DataTable = System.Data.DataTable;
using SearchOption = System.IO.SearchOption;
using MessageBox = System.Windows.MessageBox;
using Microsoft.Win32;

namespace Pelrovia.EM.ExcelAddin
{
    partial class ExcelInteropImpl
    {
        private void EtaService_EtaEvent(object sender, EtaEventArgs e)
        {
            Log.Info("EtaService_EtaEvent: received message : " + e.Message);

            // Only these two content types are processed; any other message leaves the sheet and
            // its selection setting untouched.
            if (e.Message["notificationContentType"] == "ETA_INFO" || e.Message["notificationContentType"] == "SUBSCRIPTION_CONFIRMATION")
            {
                Log.Info("EtaService_EtaEvent: message.SCEMID : " + e.ScemId);
                try
                {
                    // Allow selection of cells during the update
                    ExcelApplication.ActiveWorkbook.ActiveSheet.EnableSelection = XlEnableSelection.xlNoRestrictions;

                    // Any exception from here on, including a missing stop below, ends the loop
                    // early, skips the save and is reported to the user by the catch block.
                    var tour = GetTourBySCEMID(e.ScemId);

                    Log.Info("EtaService_EtaEvent: Found tour : " + tour.TourId);

                    // Update DAve Status
                    CheckDAveStatus(tour);


                    var list =
                        (IEnumerable)e.Message["notificationPayLoad"];
                    foreach (dynamic item in list)
                    {
                        var messageStopScemId = item["scemid"];

                        Log.Info("EtaService_EtaEvent: messageStopScemId : " + messageStopScemId);

                        // First throws if the tour has no stop with this SCEMID, so one unknown
                        // stop stops the remaining payload items from being applied.
                        var stop =
                            tour.TourStops.First(s => s.SCEMID == messageStopScemId);

                        if (item.ContainsKey("estimatedTime"))
                        {
                            // A missing or non-string value becomes null through "as", which makes
                            // Parse throw; the text is parsed with the current culture.
                            var newEstimatedTime = DateTime.Parse(item["estimatedTime"] as string);
                            stop.ExcelWorksheet.Cells[stop.ExcelRow, Columns.CurrentEta].Value = newEstimatedTime;
                            // The local time of receipt is recorded, not a time taken from the
                            // message.
                            stop.ExcelWorksheet.Cells[stop.ExcelRow, Columns.LastUpdate].Value = DateTime.Now;

                            CellBlink(stop.ExcelWorksheet.Cells[stop.ExcelRow, Columns.CurrentEta]);
                            Log.Info("EtaService_EtaEvent: stop updated: " + stop.SCEMID);
                        }
                        else
                        {
                            Log.Info("EtaService_EtaEvent: message does not contain 'estimatedTime' element.");
                        }


                    }

                    SaveWorkbook(ExcelApplication.ActiveWorkbook, ExcelApplication.ActiveWorkbook.ActiveSheet);
                }
                catch (Exception ex)
                {
                    var errorEventMessage = StringResources.LoadString("ErrorETA_InfoEvent");
                    MessageBox.Show(errorEventMessage + " " + ex.Message);
                    Log.Error(errorEventMessage);
                }

                // Disable selection of cells after the update
                ExcelApplication.ActiveWorkbook.ActiveSheet.EnableSelection = XlEnableSelection.xlNoSelection;
            }
        }


        private void SaveWorkbook(Workbook workbook, Worksheet worksheet)
        {
            // While a save is pending, further calls are dropped; edits made during the two-second
            // wait are still included because Save runs after the delay.
            if (!savingTaskRunning)
            {
                savingTaskRunning = true;
                System.Threading.Tasks.Task.Run(() =>
                {
                    Thread.Sleep(2000);

                    var sa = ExcelApplication.DisplayAlerts;

                    // Alerts are turned off so Save does not stop on an Excel prompt, and the
                    // finally block restores the previous setting.
                    ExcelApplication.DisplayAlerts = false;

                    var selectionRestriction = worksheet.EnableSelection;

                    try
                    {
                        workbook.Save();

                        // The selection setting read before saving is applied again once Save has
                        // finished.
                        worksheet.EnableSelection = selectionRestriction;

                        Log.Info("SaveWorksheet: worksheet saved");
                    }
                    catch (Exception ex)
                    {
                        Log.Error("SaveWorksheet: " + ex.Message);
                    }
                    finally
                    {
                        ExcelApplication.DisplayAlerts = sa;

                        // Clearing the flag in finally lets later calls schedule a new save even
                        // after a failed one.
                        savingTaskRunning = false;
                    }
                });
            }
        }
    }
}
