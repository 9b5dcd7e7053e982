/*
 * Keeps tour lists and a monitoring flag for each open workbook, keyed by the active workbook's
 * name in concurrent dictionaries. The Tours and isMonitoring properties read and write only the
 * entry for whichever workbook is active at the moment of the call. GetTourBySCEMID instead
 * searches the tour lists of every workbook. The constructor hooks workbook closing so that each
 * closing workbook's COM reference is released. Errors are logged and turned into null or false
 * rather than thrown.
 */
using static Pelrovia.EM.ExcelAddin.Common.Logging;
using Pelrovia.EM.ServiceModel.Types;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using Pelrovia.EM.ExcelAddin.Common;
using System.Collections.Concurrent;

using System.Collections.Generic;
using System.Windows;
using Pelrovia.EM.ServiceModel;

namespace Pelrovia.EM.ExcelAddin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Microsoft.Office.Interop.Excel;

    internal partial class ExcelInteropImpl 
    {
        public ExcelInteropImpl(Microsoft.Office.Interop.Excel.Application excelApplication)
        {
            ExcelApplication = excelApplication;
            // Every workbook closing in this Excel instance passes through wb_BeforeClose from
            // here on.
            ExcelApplication.WorkbookBeforeClose += wb_BeforeClose;
        }

        #region Properties

        private EtaService EtaService { get; set; }
        
        #region Get Tour By SCEMID

        /// <summary>
        /// Keyed by workbook name, so two open workbooks with the same name share one list.
        /// </summary>
        private ConcurrentDictionary<string, List<Tour>> toursOfSheet = new ConcurrentDictionary<string, List<Tour>>();


        /// <summary>
        /// Search In for all Wrkbook 
        /// </summary>
        public Tour GetTourBySCEMID(string scemId)
        {
            try
            {
                // Search In for all Wrkbook 
                foreach (var pair in toursOfSheet)
                {
                    var Tours = pair.Value;
                    // The first match wins, and ConcurrentDictionary gives no fixed enumeration
                    // order, so a SCEMID present in several workbooks may resolve to any of them;
                    // no match or an exception yields null.
                    var tour = Tours.FirstOrDefault(t => t.SCEMID == scemId);
                    if (tour != null)
                    {
                        return tour;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("GetTourBySCEMID: scemId: " + scemId + " : " + ex.Message);

            }

            return null;
        }
        #endregion

        private List<Tour> Tours
        {
            get
            {
                List<Tour> resVlaue = null;
                try
                {
                    // The first read for a workbook stores and returns an empty list; if the
                    // active workbook cannot be read, the failure is logged and null is returned.
                    resVlaue = toursOfSheet.GetOrAdd(ExcelApplication.ActiveWorkbook.Name, new List<Tour>());
                }
                catch (Exception ex)
                {

                    Log.Error("get  List<Tour> :" + ex.Message);
                }

                return resVlaue;
            }
            set
            {
                try
                {
                    // Replaces the whole list for the active workbook rather than merging into it.
                    toursOfSheet.AddOrUpdate(ExcelApplication.ActiveWorkbook.Name, value, (key, oldValue) => value);
                }
                catch (Exception ex)
                {

                    Log.Error("set  List<Tour> :" + ex.Message);
                }
            }

        }

        private Microsoft.Office.Interop.Excel.Application ExcelApplication { get; set; }

        private bool savingTaskRunning = false;



        /// <summary>
        /// A workbook with no entry reads as not monitoring.
        /// </summary>
        private ConcurrentDictionary<string, bool> isMonitoringDict = new ConcurrentDictionary<string, bool>();
        public bool isMonitoring
        {
            get
            {
                bool value ;
               
                try
                {
                    // TryGetValue leaves value false when the workbook has no entry.
                    isMonitoringDict.TryGetValue(ExcelApplication.ActiveWorkbook.Name, out value);
                    if (!value)
                    {
                        // Reading the flag has a side effect: whenever it is false, selection
                        // restrictions on the active sheet are lifted.
                        ExcelApplication.ActiveWorkbook.ActiveSheet.EnableSelection = XlEnableSelection.xlNoRestrictions;
                    }
                   
                }
                catch (Exception ex)
                {

                    Log.Error("set  isMonitoring :" + ex.Message);
                    // Any failure is reported as not monitoring.
                    return false;
                }
              
                return value;

            }
            set
            {
                try
                {
                    isMonitoringDict.AddOrUpdate(ExcelApplication.ActiveWorkbook.Name, value, (key, oldValue) => value);
                }
                catch (Exception ex)
                {

                    Log.Error("get  isMonitoring :" + ex.Message);
                }
            }
        }

        #endregion

        #region Private methods

        private void wb_BeforeClose(Workbook wb, ref bool cancel)
        {
            try
            {
                // Drops this process's COM reference count for the workbook to zero, so the
                // wrapper object cannot be used afterwards.
                Marshal.FinalReleaseComObject(wb);
            }
            catch (Exception ex)
            {
                Log.Error("wb_BeforeClose: " + ex.Message);
            }
        }
        #endregion
    }
}
