/*
 * Marks tour subscription status on the Excel sheet by colouring cells in the Columns.TourScemId
 * column and attaching a comment to each one it marks. With no tour, every scheme id in the block
 * below the "TourID" header is flagged orange as "No subscription". With a tour, only that tour's
 * row is flagged light green as "Active subscription". The active sheet's selection restriction is
 * lifted while marking and put back afterwards.
 */
using System;
using System.Drawing;
using System.Net.Mime;
using System.Reflection;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using static Pelrovia.EM.ExcelAddin.Common.Logging;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Point = System.Windows.Point;
using UIElement = System.Windows.UIElement;
using Application = Microsoft.Office.Interop.Excel.Application;
using Clipboard = System.Windows.Clipboard;
using ComboBox = System.Windows.Forms.ComboBox;
using MenuItem = System.Windows.Forms.MenuItem;
using MessageBox = System.Windows.Forms.MessageBox;
using ContextMenu = System.Windows.Forms.ContextMenu;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using ToolTip = System.Windows.Forms.ToolTip;
using UserControl = System.Windows.Controls.UserControl;
using System.Windows.Interop;
using System.Media;

namespace Pelrovia.EM.ExcelAddin
{
    internal partial class ExcelInteropImpl
    {
        public void CheckDAveStatus(Tour tour)
        {
            // The old state is read outside the try block and restored after the catch, so it is
            // put back after a normal run and after any caught exception.
            XlEnableSelection oldState = (XlEnableSelection)ExcelApplication.ActiveWorkbook.ActiveSheet.EnableSelection;
            try
            {
                // A null tour means a scan of the whole block on the active sheet rather than a
                // single row.
                if (tour == null)
                {
                    var worksheet = ExcelApplication.ActiveSheet as Worksheet;
                    worksheet.EnableSelection = XlEnableSelection.xlNoRestrictions;
                    var lastRange = worksheet.Cells.Find("TourID", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);
                    // The search starts after the "TourID" header and runs by columns; the row it
                    // returns is the exclusive lower bound of the loop.
                    var firstRange = worksheet.Cells.Find(null, lastRange, Type.Missing, Type.Missing, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);

                    string val = string.Empty;
                    // Example: with the header at row 4 and the bound at row 10, rows 5 to 9 are
                    // checked.
                    for (int row = lastRange.Row + 1; row <= firstRange.Row - 1; row++)
                    {
                        dynamic cell = worksheet.Cells[row, Columns.TourScemId];
                        if (cell != null && !string.IsNullOrEmpty(cell.Value) && !string.IsNullOrEmpty(cell.Value.ToString()))
                        {
                            // val holds the last id that was marked, so in a run of equal adjacent
                            // ids only the first row is marked; ids A, A, B mark the first and
                            // third rows.
                            if (cell.Value != val)
                            {
                                val = cell.Value;
                                cell.Interior.Color = XlRgbColor.rgbOrange;
                                // Any existing comment is deleted first because Excel's AddComment
                                // raises an error on a cell that already has one.
                                if (cell.Comment != null)
                                    cell.Comment.Delete();
                                cell.AddComment("No subscription");
                            }
                        }
                    }
                }
                else
                {
                    // Selection is relaxed on the active sheet, while the cell is read from the
                    // tour's own worksheet.
                    ExcelApplication.ActiveWorkbook.ActiveSheet.EnableSelection = XlEnableSelection.xlNoRestrictions;
                    dynamic cell = tour.ExcelWorksheet.Cells[tour.ExcelRow, Columns.TourScemId];
                    if (!string.IsNullOrEmpty(cell.Value))
                    {
                        Range oRange = (Range)tour.ExcelWorksheet.Cells[tour.ExcelRow, Columns.TourScemId];
                        oRange.Interior.Color = XlRgbColor.rgbLightGreen;
                        if (oRange.Comment != null)
                        {
                            oRange.Comment.Delete();
                        }
                        oRange.AddComment("Active subscription");
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged and not rethrown, so the caller is never told that
                // marking stopped part way.
                Log.Error("CheckDAveStatus: Could not check Status: " + e.Message);
            }
            ExcelApplication.ActiveWorkbook.ActiveSheet.EnableSelection = oldState;

        }

    }
}
