using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace Pelrovia.EM.ExcelAddin
{
    /// <summary>
    /// A tour of the sheet: its stops are the consecutive rows with its TourID, from ExcelRow on.
    /// </summary>
    public class Tour
    {
        public string TourId { get; set; }

        /// <summary>
        /// The TourId under another name.
        /// </summary>
        public string Id
        {
            get { return TourId; }
            set { TourId = value; }
        }

        public string SCEMID { get; set; }
        public ServiceModel.Types.Vehicle Vehicle { get; set; }
        public List<Stop> TourStops { get; set; }
        public int ExcelRow { get; set; }
        public Worksheet ExcelWorksheet { get; set; }
    }
}
