/*
 * Implements two ribbon actions: deleting the tours in the selected rows, and showing the settings
 * window. Deletion gathers tour ids from the selection and asks for confirmation. It then passes
 * the rows' SCEM ids to the ETA service to cancel their events and delete the tours, and finally
 * removes the matching rows from the active sheet. The settings action opens a modal window, then
 * clears and recreates the service and invalidates the ribbon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms.Integration;
using Pelrovia.EM.ExcelAddin.Settings;
using Pelrovia.EM.ExcelAddin.Common;
using System.Text;
using static Pelrovia.EM.ExcelAddin.Common.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

namespace Pelrovia.EM.ExcelAddin {
    partial class ExcelInteropImpl {

        /// <summary>
        ///  Deletes the tours of the selected rows after confirmation 
        ///  and removes their rows from the active worksheet
        /// </summary>
        public void DeleteSelectedTours() {

            try {
                // Widening the selection to whole rows lets the loops below address each selected
                // row by index within the range, using fixed column numbers.
                Range range = (Range)ExcelApplication.Selection.EntireRow;
                List<string> tourids = new List<string>();

                for (int i = 1; i <= range.Rows.Count; i++) {
                    try {
                        // A cell that cannot be read is skipped by the empty catch, while an empty
                        // cell gives an empty string that stays in the list.
                        tourids.Add(Convert.ToString((range.Cells[i, Columns.TourId] as Range).Value2));

                    } catch {
                        
                    }
                }

                // Distinct keeps first-seen order, and this list is reused later to find the sheet
                // rows to delete.
                tourids = tourids.Distinct().ToList();
                StringBuilder sb = new StringBuilder();
                foreach (var s in tourids) {
                    if (!string.IsNullOrEmpty(s)) {
                        sb.Append(s).Append(", ");
                    }
                }

                string sTourIDs = sb.ToString();
                // Removes the trailing separator, so "T1, T2, " becomes "T1, T2", and no ids give
                // an empty string.
                sTourIDs = sTourIDs.TrimEnd(new char[] { ',', ' ' });

                string sMessage = string.Format(StringResources.LoadString("DeleteToursMessage"), sTourIDs);
                string sCaption = StringResources.LoadString("DeleteToursCaption");

                MessageBoxButton button = MessageBoxButton.OKCancel;
                MessageBoxImage icon = MessageBoxImage.Asterisk;
                // Cancel is the default result, so deletion happens only when the user chooses OK.
                MessageBoxResult defaultResult = MessageBoxResult.Cancel;

                MessageBoxResult messageBoxResult = MessageBox.Show(sMessage, sCaption, button, icon, defaultResult);

                if (messageBoxResult == MessageBoxResult.OK) {
                    CreateEtaService();
                    
                    // The set drops duplicate SCEM ids when several selected rows share one.
                    HashSet<string> scemIds = new HashSet<string>();
                    for (int i = 1; i <= range.Rows.Count; i++) {
                        if ((range.Cells[i, Columns.TourScemId] as Range).Value2 != null) {
                            scemIds.Add((range.Cells[i, Columns.TourScemId] as Range).Value2);
                        }
                    }

                    try {
                        string[] str = scemIds.ToArray();
                        // The service is called only when at least one SCEM id was found, and it
                        // cancels events before deleting the tours.
                        if (str.Length > 0) {
                            EtaService.CancelEventsBySCEMID(str);
                            EtaService.DeleteTourBySCEMID(str);
                        }
                    } catch(Exception ) {
                        throw;
                    }

                    Worksheet activeWorksheet = ExcelApplication.ActiveSheet;
                    // The row of the cell found after the "TourID" header becomes the bound of the
                    // row scan below, plus one.
                    Range search = activeWorksheet.Cells.Find("TourID", Missing.Value, Missing.Value, Missing.Value, Missing.Value, XlSearchDirection.xlNext, Missing.Value, Missing.Value, Missing.Value);
                    Range last = activeWorksheet.Cells.Find(null, search, Type.Missing, Type.Missing, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, Missing.Value, Missing.Value, Missing.Value);
                    int count = last.Row + 1;
                    // The scan starts at row 4, so the rows above it are never deleted.
                    for (int i = 4; i <= count; i++) {
                        if (!string.IsNullOrWhiteSpace(activeWorksheet.Cells[i, Columns.TourId].Text) && (tourids.IndexOf(activeWorksheet.Cells[i, Columns.TourId].Text) > -1)) {
                            // Deleting shifts later rows up, so i is stepped back to recheck the
                            // same index and count shrinks with the sheet. For example, after row
                            // 5 is deleted, the old row 6 is checked as row 5.
                            activeWorksheet.Rows[i].Delete();
                            count--;
                            i--;
                        }
                    }
                }
            } catch (Exception e) {
                // Any failure in this method, including an exception rethrown from the service
                // calls, ends here with a message box and a log entry.
                string errorMessage = StringResources.LoadString("ErrorDeleteTours");
                MessageBox.Show(errorMessage);
                Log.Error(errorMessage + Environment.NewLine + e.ToString());
            }
        }

        
        /// <summary>
        ///  Shows the settings window, then recreates the service 
        ///  and refreshes the ribbon
        /// </summary>
        public void ShowSettings() {

            try {
                SettingsWindow settingsWindow = new SettingsWindow();
                // Lets the WPF window receive keyboard input while it is hosted inside Excel's own
                // message loop.
                ElementHost.EnableModelessKeyboardInterop(settingsWindow);
                settingsWindow.ShowDialog();
            } catch (Exception e) {
                string errorMessage = StringResources.LoadString("ErrorShowSettings");
                MessageBox.Show(errorMessage);
                Log.Error(errorMessage + Environment.NewLine + e.ToString());
            }

            // The service is cleared and recreated after the dialog closes, even when showing the
            // dialog failed.
            EtaService = null;
            
            CreateEtaService();

            // Invalidating the ribbon makes Office query its control callbacks again.
            Globals.dravoliaDaveRibbon.Invalidate();
        }
    }

}
