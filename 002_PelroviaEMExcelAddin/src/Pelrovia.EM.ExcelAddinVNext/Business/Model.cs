/*
 * Reads tours and their stops from a worksheet table whose header row holds a "TourID" cell, and
 * appends new Tour objects, each with its Stop list, to the caller's list. Data rows are grouped
 * by the tour-ID column, and each group's first and last row bound the block of rows read as that
 * tour's stops. Each tour and stop keeps a reference to the worksheet and its own row number. Any
 * exception is logged and rethrown, so tours added before the failure stay in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using static Pelrovia.EM.ExcelAddin.Common.Logging;

namespace Pelrovia.EM.ExcelAddin
{
    public static class Model
    {
        /// <summary>
        /// Extracts vehicle tours and service data from Worksheet.
        /// </summary>
        /// <param name="activeWorksheet">Worksheet object that contains the model tours and stops.</param>
        /// <param name="tours">Extracted model data is saved here</param>
        public static void ExtractExcelModel(Worksheet activeWorksheet, List<Tour> tours)
        {
            try
            {
                //Find working range
                Range firstRow = activeWorksheet.Cells.Find("TourID", System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, XlSearchDirection.xlNext, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                // If no "TourID" cell exists, Find returns null and reading firstRow.Row throws,
                // which the catch logs and rethrows; the row of the cell this second search
                // returns is treated as the first row past the table.
                Range lastRow = activeWorksheet.Cells.Find(null, firstRow, Type.Missing, Type.Missing, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                // The count is lastRow - firstRow - 1, so a header on row 3 and an end on row 10
                // give rows 4 to 9; an end row not below the header makes the count negative and
                // Enumerable.Range throws.
                IEnumerable<int> workingRange = Enumerable.Range(firstRow.Row + 1, lastRow.Row - 1 - firstRow.Row);

                // Rows are grouped by their tour-ID cell value and only the lowest and highest row
                // per ID are kept, so every row between them is later read as a stop of that tour,
                // even one holding another ID.
                var rowsPerTour = workingRange.Select(i => new
                {
                    Row = i,
                    TourId = activeWorksheet.Cells[i, Columns.TourId].Value,
                    Vehicle = activeWorksheet.Cells[i, Columns.Vehicle].Value
                }).GroupBy(x => x.TourId)
                     .Select(g => new
                     {
                         TourId = g.Key,
                         StartRow = g.Min(t => t.Row),
                         EndRow = g.Max(t => t.Row)
                     });

                foreach (var xTour in rowsPerTour)
                {
                    //get existing tour object(should have been created during read-in step)
                    Tour currentTour = tours.FirstOrDefault(t => t.Id == Convert.ToString(xTour.TourId));
                    // A tour already in the list with a matching Id is left unchanged and gets no
                    // stops read; rows are only read for tours not yet present.
                    if (currentTour == null)
                    {
                        // The tour's SCEMID and ExcelRow come from the first row of its block.
                        currentTour = new Tour()
                        {
                            TourId = Convert.ToString(xTour.TourId),
                            SCEMID = activeWorksheet.Cells[xTour.StartRow, Columns.TourScemId].Value,
                            ExcelRow = xTour.StartRow,
                            ExcelWorksheet = activeWorksheet
                        };

                        //add stops for each tour
                        var stops = new List<Stop>();
                        for (int i = xTour.StartRow; i <= xTour.EndRow; i++)
                        {
                            //seconds = hours * 3600 + minutes * 60 + seconds
                            DateTime timeOfStop = DateTime.FromOADate(activeWorksheet.Cells[i, Columns.ServiceTimeAtStop].Value);
                            // The cell holds an Excel serial date-time, so FromOADate plus this
                            // sum keeps only the time of day: 0.5 gives 12:00 and 43200 seconds,
                            // and 1.25 gives 06:00 and 21600 seconds.
                            int secondsOfDayToService = timeOfStop.Second + (timeOfStop.Minute * 60) + (timeOfStop.Hour * 3600);


                            Stop currentStop = new Stop
                            {
                                Tour = currentTour,
                                SCEMID = activeWorksheet.Cells[i, Columns.StopScemId].Value,
                                StopId = Convert.ToString(activeWorksheet.Cells[i, Columns.StopId].Value),
                                Coordinate = new Pelrovia.EM.ServiceModel.Types.Coordinate(),
                                Description = activeWorksheet.Cells[i, Columns.Description].Value,
                                EarliestArrivalTime = Convert.ToDateTime(activeWorksheet.Cells[i, Columns.EarliestArrival].Value),
                                LatestDepartureTime = Convert.ToDateTime(activeWorksheet.Cells[i, Columns.LatestDeparture].Value),
                                ServiceTimeAtStop = (long)secondsOfDayToService,
                                UseServicePeriodForRecreation = Convert.ToBoolean(activeWorksheet.Cells[i, Columns.UseAsRest].Value),
                                ExcelRow = i,
                                ExcelWorksheet = activeWorksheet
                            };
                            // The coordinate values are filled in after construction, because the
                            // initializer only creates an empty Coordinate.
                            currentStop.Coordinate.LocationX = Convert.ToDouble(activeWorksheet.Cells[i, Columns.LocationX].Value);
                            currentStop.Coordinate.LocationY = Convert.ToDouble(activeWorksheet.Cells[i, Columns.LocationY].Value);
                            stops.Add(currentStop);
                        }
                        // Stops are attached in worksheet row order, from StartRow to EndRow.
                        currentTour.TourStops = stops;

                        //save tour to tours list
                        tours.Add(currentTour);
                    }                     
                }

  
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not the message; the bare throw then rethrows
                // the original exception with its stack intact.
                Log.Error(string.Format("Exception: {0}", ex.StackTrace));
                throw;
            }
        }
    }
}
