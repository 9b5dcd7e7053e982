/*
 * Reports whether Excel's active worksheet has "DRAVOLIA" in A1 and is named "Drive&Arrive",
 * logging any exception and returning false.
 */
using static Pelrovia.EM.ExcelAddin.Common.Logging;
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace Pelrovia.EM.ExcelAddin
{
    internal partial class ExcelInteropImpl
    {
        public bool IsEtamonSheet()
        {
            try
            {
                // A non-worksheet active sheet casts to null, which yields false.
                var currentWsh = ExcelApplication.ActiveSheet as Excel.Worksheet;
                var isPrintSheet = currentWsh != null && currentWsh.Cells[1, 1].Value == "DRAVOLIA";
                // Double negation: true only when the name exactly equals "Drive&Arrive".
                return isPrintSheet ? !(currentWsh.Name != "Drive&Arrive") : false;
            }
            catch (Exception exn)
            {
                string errorMsg = "Error in IsEtamonSheet: " + exn.Message;
                Log.Error(errorMsg);
                return false;
            }
        }
    }
}
