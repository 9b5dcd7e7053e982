// Does Excel's part for the add-in, and no more: opens a workbook (a CSV or .xlsx file, through the Excel stand-in), connects the
// add-in, loads its ribbon and clicks the ribbon's buttons named on the command line, printing the sheet after each click.
// Usage: mono ExcelHost.exe <workbook.csv|workbook.xlsx> [button id ...]
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    public static class Program
    {
        private class RibbonUI : IRibbonUI
        {
            public void Invalidate()
            {
                Console.WriteLine("[ribbon invalidated]");
            }

            public void ActivateTab(string ControlID)
            {
                Console.WriteLine("[tab {0} activated]", ControlID);
            }
        }

        private class RibbonControl : IRibbonControl
        {
            public string Id { get; set; }
        }

        public static void Main(string[] args)
        {
            var excel = new Application();
            excel.Workbooks.Open(args[0]);
            var addin = new Pelrovia.EM.ExcelAddin.ExcelAddin();
            Array custom = new object[0];
            ((IDTExtensibility2)addin).OnConnection(excel, ext_ConnectMode.ext_cm_Startup, null, ref custom);
            var ribbon = XDocument.Parse(((IRibbonExtensibility)addin).GetCustomUI("Microsoft.Excel.Workbook"));
            Call(addin, (string)ribbon.Root.Attribute("onLoad"), new RibbonUI());
            Print(excel.ActiveSheet);

            foreach (string id in args.Skip(1))
            {
                var button = ribbon.Descendants().Single(e => e.Name.LocalName == "button" && (string)e.Attribute("id") == id);
                Console.WriteLine("== click {0}", id);
                Call(addin, (string)button.Attribute("onAction"), new RibbonControl { Id = id });
                Print(excel.ActiveSheet);
            }
        }

        private static void Call(object addin, string callback, object argument)
        {
            try
            {
                addin.GetType().GetMethod(callback).Invoke(addin, new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("{0} failed: {1}: {2}", callback, e.InnerException.GetType(), e.InnerException.Message);
            }
        }

        /// <summary>Prints the rows down to the first empty one below the headers, as the add-in reads them.</summary>
        private static void Print(Worksheet sheet)
        {
            Range headers = sheet.Cells.Find("TourID", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);
            Range end = sheet.Cells.Find(null, headers, Type.Missing, Type.Missing, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);
            for (int row = 1; row < end.Row; row++)
            {
                Console.WriteLine(string.Join(" | ", Enumerable.Range(1, 14).Select(column => sheet.Cells[row, column].Text)));
            }
        }
    }
}
