/*
 * Runs the add-in's ETA monitoring over an Excel worksheet. StartMonitoring checks the active
 * sheet's marker cell and refills the shared Tours list from the sheet through
 * Model.ExtractExcelModel. It registers tours that have no SCEMID with the EtaService, writes the
 * returned IDs back into the sheet, signs each tour up for ETA events and saves the workbook.
 * StopMonitoring cancels all events and re-enables cell selection. CreateEtaService lazily builds
 * the one EtaService instance and hooks its event handler, and the methods that use the service
 * call it first.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Pelrovia.EM.ExcelAddin.Common;
using static Pelrovia.EM.ExcelAddin.Common.Logging;
using Pelrovia.EM.ServiceModel.Types;
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace Pelrovia.EM.ExcelAddin
{
    internal partial class ExcelInteropImpl
    {
        /// <summary>
        /// Returns true when at least one tour was registered or signed up. It returns false for a
        /// rejected sheet, a load failure, any unexpected exception, or when no tour got through.
        /// </summary>
        public bool StartMonitoring()
        {
            // The finally block below invalidates the ribbon on every exit, including the early
            // returns for a rejected sheet or a failed load, so its controls can reflect the new
            // state.
            try
            {                
                // CreateEtaService rethrows when the service can't be built, so that failure lands
                // in the outer catch and this method returns false.
                CreateEtaService();
                // Clear selection focus to hide right click menu
                System.Windows.Forms.SendKeys.SendWait("{ESC}");
                // DoEvents lets the ESC keystroke be processed before the sheet is read.
                System.Windows.Forms.Application.DoEvents();        
                bool success = false;
                Log.Info("Start monitoring " + Globals.version);
                // A chart sheet fails the cast and becomes null. It is rejected just like a
                // worksheet whose A1 cell doesn't hold the marker text.
                Worksheet activeSheet = this.ExcelApplication.ActiveSheet as Worksheet;
                // Check if valid sheet
                if (activeSheet == null || activeSheet.Cells[1, 1].Value != "DRAVOLIA")
                {
                    var errMsg = StringResources.LoadString("ErrorNoEtaMonTableActive");
                    System.Windows.MessageBox.Show(errMsg);
                    Log.Info(errMsg);
                    return false;
                }
                try
                {
                    // The existing list is cleared rather than replaced, because ExtractExcelModel
                    // fills the same Tours instance.
                    if (Tours != null)
                        Tours.Clear();
                    Model.ExtractExcelModel(activeSheet, Tours);
                }
                catch (Exception e)
                {
                     var errMsg = StringResources.LoadString("ErrorLoadExcelData");
                     System.Windows.MessageBox.Show(errMsg);
                     Log.Error(errMsg + " " + e.ToString());
                     return false;
                }   
                

                // Cell selection stays disabled until StopMonitoring or the outer catch restores
                // xlNoRestrictions.
                activeSheet.EnableSelection = XlEnableSelection.xlNoSelection;  
                // Start monitoring
                foreach (var tour in Tours)
                {
                    // Check if vehicle has replaced                     
                    if (!CheckVehicle(tour))
                    {
                        // A vehicle mismatch skips only this tour, and success is left as it was.
                        string errMsg = string.Format(StringResources.LoadString("ErrorVehicleMissmatch"), tour.TourId);
                        System.Windows.MessageBox.Show(errMsg, tour.TourId);
                        continue;
                    }                  
                    // Register tour
                    if (string.IsNullOrEmpty(tour.SCEMID))
                    {
                        // Only tours without an SCEMID are registered. Tours that already carry
                        // one from an earlier run go straight to sign-up.
                        try
                        {
                            Log.Info("Try to register tour");
                            EtaService.RegisterTour(tour);
                            Log.Info("tour registered");
                            success = true;
                            // The SCEMIDs are read from the tour and its stops after RegisterTour
                            // and written to their rows, so the next start finds them and skips
                            // registration.
                            tour.ExcelWorksheet.Cells[tour.ExcelRow, Columns.TourScemId].Value = tour.SCEMID;
                            foreach (var stop in tour.TourStops)
                            {
                                tour.ExcelWorksheet.Cells[stop.ExcelRow, Columns.StopScemId].Value = stop.SCEMID;
                            }
                            Log.Info("Excel updated");
                        }
                        catch (Exception e)// if error occured we skip the tour                            
                        {
                            // A registration failure also skips sign-up for this tour. Any ID
                            // cells already written before the failure stay in the sheet.
                            var errMsg = string.Format(StringResources.LoadString("ErrorRegisterTour"), tour.TourId);
                            System.Windows.MessageBox.Show(errMsg);
                            Log.Error(errMsg + " " + e.ToString());
                            continue;
                        }
                    }
                    // Signup for ETA events
                    try
                    {
                        // A sign-up failure is reported and the loop goes on. If registration
                        // already set success to true, it stays true.
                        EtaService.SignUpForEvents(tour);
                        success = true;
                        // Set status to active
                        CheckDAveStatus(tour);                            
                        Log.Info("Signed up for updated. Tour: " + tour.TourId);
                    }
                    catch (Exception e)
                    {
                        string errMsg = string.Format(StringResources.LoadString("ErrorConnectToEtaEvents"), tour.Id);                            
                        System.Windows.MessageBox.Show(errMsg);
                        Log.Error(errMsg + " " + e.ToString());
                    }

                }
                // Save document
                SaveWorkbook(this.ExcelApplication.ActiveWorkbook, this.ExcelApplication.ActiveWorkbook.ActiveSheet);
                // With three tours where only the second signs up, the result is true. With an
                // empty list, success is never set and the result is false.
                return success;
            }
            catch (Exception e)
            {
                Log.Error("StartMonitoring: " + e.Message);
                // Restores selection and resets the status with null so the sheet isn't left
                // locked after a failure.
                this.ExcelApplication.ActiveWorkbook.ActiveSheet.EnableSelection = XlEnableSelection.xlNoRestrictions;
                CheckDAveStatus(null);
                return false;
            }
            finally
            {
                // Update ribbon
                ((Microsoft.Office.Core.IRibbonUI)Globals.dravoliaDaveRibbon).Invalidate();               
            }
        }

        /// <summary>
        /// Stops monitoring, cancels all open eta events
        /// </summary>
        public void StopMonitoring()
        {
            // The ribbon invalidation sits outside this try, so it runs even when cancelling
            // fails. In that case, though, selection is not restored.
            try
            {
                Log.Info("Stop monitoring");
                // Stop eta event monitoring
                EtaService.CancelAllEvents();
                this.ExcelApplication.ActiveWorkbook.ActiveSheet.EnableSelection = XlEnableSelection.xlNoRestrictions;
                CheckDAveStatus(null);
            }
            catch (Exception e)
            {
                var errMsg = StringResources.LoadString("ErrorStopMonitoring");
                System.Windows.Forms.MessageBox.Show(errMsg);
                Log.Error(errMsg + System.Environment.NewLine + e.ToString());
            }
            // Update ribbon
            ((Microsoft.Office.Core.IRibbonUI)Globals.dravoliaDaveRibbon).Invalidate();
        }

        /// <summary>
        /// Set focus on D&A-Ribbon tab
        /// </summary>
        public void FocusDAveRibbonTab()
        {
            // Sends Alt followed by y, d, a as key tips to reach the ribbon tab. Nothing checks
            // that the tab actually received focus.
            System.Windows.Forms.SendKeys.SendWait("%");
            System.Windows.Forms.SendKeys.SendWait("{y}");
            System.Windows.Forms.SendKeys.SendWait("{d}");
            System.Windows.Forms.SendKeys.SendWait("{a}");
            System.Windows.Forms.SendKeys.SendWait("%");
        }
        /// <summary>
        /// Check excel version
        /// </summary>
        /// <returns>true if excel 2007</returns>
        public bool IsExcel2007()
        {
            // Excel 2007 reports a version string beginning with "12", such as "12.0".
            return this.ExcelApplication.Version.StartsWith("12");
        }
        /// <summary>
        /// Creates the eta service and checks if it uses the default token
        /// </summary>
        public bool isDefaultToken()
        {
            CreateEtaService();
            // Because the service is created on demand here, this call can throw whatever
            // CreateEtaService rethrows.
            return this.EtaService.isDefaultTolken();
        }

        /// <summary>
        /// Opens the default excel sheet
        /// </summary>
        public void OpenDefaultSheet()
        {
            // The path starts empty so the catch can still format its message if GetFolderPath
            // throws.
            string path = string.Empty;
            try
            {
                path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                path = System.IO.Path.Combine(path, "DRAVOLIA-AG", "DRAVOLIA Drive&Arrive", "Excel Addin", "DRAVOLIA_Drive&Arrive_Template_v1.5.xlsx");
                if (System.IO.File.Exists(path))
                {
                    ExcelApplication.Workbooks.Open(path);
                    // The tick count makes each copy's name distinct. With no directory in the
                    // name, Excel chooses the folder it saves into.
                    ExcelApplication.ActiveWorkbook.SaveAs("DriveAndArive" + DateTime.Now.Ticks.ToString() + ".xlsx");
                }
                else
                {
                    // A missing template is routed to the catch below, which shows the path it
                    // looked for.
                    throw new FileNotFoundException(path);
                }
                // The tab focus and ribbon refresh are skipped when opening or saving fails.
                FocusDAveRibbonTab();
                // Update ribbon
                ((Microsoft.Office.Core.IRibbonUI)Globals.dravoliaDaveRibbon).Invalidate();
            }
            catch (Exception e)
            {
                string errMsg = string.Format(StringResources.LoadString("ErrorOpenDefaultSheet"), path);
                System.Windows.MessageBox.Show(errMsg);
                Log.Error(errMsg + System.Environment.NewLine + e.ToString());
            }
        }

        /// <summary>
        /// Create eta service instance
        /// </summary>
        private void CreateEtaService()
        {
            // The service is built only once. Later calls reuse it and do not subscribe the event
            // handler again.
            if (this.EtaService == null)
            {
                try
                {
                    this.EtaService = new EtaService();
                    this.EtaService.EtaEvent += EtaService_EtaEvent;
                }
                catch (Exception e)
                {
                    var errMsg = StringResources.LoadString("ErrorConnectToEtaService");
                    System.Windows.MessageBox.Show(errMsg);
                    Log.Error("CreateEtaService: " + errMsg + " " + e.ToString());
                    // If the constructor throws, EtaService stays null and the next call tries
                    // again.
                    throw;
                }
            }
        }


    }
}
