using System;
using Microsoft.Office.Interop.Excel;

namespace Pelrovia.EM.ExcelAddin
{
    /// <summary>
    /// A stop of the sheet, one row of its tour.
    /// </summary>
    public class Stop
    {
        public Tour Tour { get; set; }
        public string StopId { get; set; }
        public string SCEMID { get; set; }
        public string Description { get; set; }
        public ServiceModel.Types.Coordinate Coordinate { get; set; }
        public DateTime EarliestArrivalTime { get; set; }
        public DateTime LatestDepartureTime { get; set; }

        /// <summary>
        /// Seconds of service at the stop.
        /// </summary>
        public long ServiceTimeAtStop { get; set; }

        public bool UseServicePeriodForRecreation { get; set; }
        public int ExcelRow { get; set; }
        public Worksheet ExcelWorksheet { get; set; }
    }
}
