/*
 * Excel drives this class through two COM interfaces: the connection callbacks, where only
 * OnConnection does any work, and the ribbon callbacks named in the embedded ribbon markup.
 * OnConnection has to run first, because most ribbon handlers dereference excelInterop, which is
 * null until then. The monitoring flag lives on excelInterop. The start and stop handlers set it,
 * and GetEnabled reads it to decide which buttons are active.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Office.Core;
using Pelrovia.EM.ExcelAddin.Common;
using Excel = Microsoft.Office.Interop.Excel;

namespace Pelrovia.EM.ExcelAddin
{
    /// <summary>
    /// The COM add-in that Excel loads: it takes Excel's Application on connection, gives Excel the ribbon of CustomUI.xml
    /// and answers the ribbon's callbacks through ExcelInteropImpl.
    /// </summary>
    [ComVisible(true)]
    public class OfficeInterop : IDTExtensibility2, IRibbonExtensibility
    {
        /// <summary>
        /// Null until OnConnection sets it. A second connection replaces it with a new wrapper
        /// around the Application that Excel passes.
        /// </summary>
        private ExcelInteropImpl excelInterop;

        internal ExcelInteropImpl ExcelInterop => excelInterop;

        /// <summary>
        /// Only Application is used. The cast throws InvalidCastException if the host passes
        /// anything other than an Excel Application.
        /// </summary>
        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            excelInterop = new ExcelInteropImpl((Excel.Application)Application);
        }

        /// <summary>
        /// Nothing happens on disconnection; excelInterop and the monitoring flag stay as they are.
        /// </summary>
        public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
        {
        }

        /// <summary>
        /// This method and the next two exist only to satisfy IDTExtensibility2 and do nothing.
        /// </summary>
        public void OnAddInsUpdate(ref Array custom)
        {
        }

        public void OnStartupComplete(ref Array custom)
        {
        }

        public void OnBeginShutdown(ref Array custom)
        {
        }

        /// <summary>
        /// Every RibbonID gets the same markup. If no resource matches the built name,
        /// GetManifestResourceStream returns null and the StreamReader constructor throws
        /// ArgumentNullException.
        /// </summary>
        public string GetCustomUI(string RibbonID)
        {
            // The resource name is the default namespace, a dot and the file name (namespace N and
            // file F.xml give N.F.xml), so it must match how the file is embedded.
            using (var reader = new StreamReader(typeof(OfficeInterop).Assembly.GetManifestResourceStream(Globals.defaultNameSpace + "." + Globals.customUIFile)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Keeps the ribbon for invalidating it and shows its tab; Excel 2007 has no ActivateTab.
        /// </summary>
        public void Ribbon_Load(IRibbonUI ribbonUI)
        {
            // Calling Invalidate on this object makes Excel call GetEnabled again; this is how the
            // button states can follow changes to isMonitoring.
            Globals.dravoliaDaveRibbon = ribbonUI;
            if (excelInterop.IsExcel2007())
            {
                excelInterop.FocusDAveRibbonTab();
            }
            else
            {
                // The id must match the tab id in the ribbon markup.
                ribbonUI.ActivateTab("DAveTab");
            }
        }

        public void OnOpenDefaultSheet(IRibbonControl control)
        {
            excelInterop.OpenDefaultSheet();
        }

        public void OnImportTours(IRibbonControl control)
        {
            excelInterop.ImportTours();
        }

        public void OnDeleteSelectedTours(IRibbonControl control)
        {
            excelInterop.DeleteSelectedTours();
        }

        public void OnStartMonitoring(IRibbonControl control)
        {
            // The flag takes StartMonitoring's result. If it reports false, GetEnabled keeps Stop
            // disabled and leaves Import, Delete and Start as before.
            excelInterop.isMonitoring = excelInterop.StartMonitoring();
        }

        public void OnStopMonitoring(IRibbonControl control)
        {
            // The flag is cleared before StopMonitoring runs, so it reads false even if stopping
            // throws.
            excelInterop.isMonitoring = false;
            excelInterop.StopMonitoring();
        }

        public void OnFireFakeEvent(IRibbonControl control)
        {
            excelInterop.FireFakeEvent();
        }

        public void OnShowSettings(IRibbonControl control)
        {
            excelInterop.ShowSettings();
        }

        /// <summary>
        /// Neither log-file handler touches excelInterop, so both work even if OnConnection never
        /// ran.
        /// </summary>
        public void OnShowLogfile(IRibbonControl control)
        {
            Logging.ShowLogfile();
        }

        public void OnClearLogfile(IRibbonControl control)
        {
            Logging.ClearLogfile();
        }

        /// <summary>
        /// Tours are read, imported and deleted on a Drive&amp;Arrive sheet that is not monitored;
        /// fake events are only for the default token.
        /// </summary>
        public bool GetEnabled(IRibbonControl control)
        {
            // Excel calls this for each control that names it. Example: on the Drive&Arrive sheet
            // while monitoring, ImportTours, DeleteSelectedTours and StartMonitoring give false
            // and StopMonitoring gives true. FireFakeEvent gives true only with the default token.
            // Any id not listed here is enabled.
            switch (control.Id)
            {
                case "ImportTours":
                case "DeleteSelectedTours":
                case "StartMonitoring":
                    // Disabling Start while monitoring keeps the ribbon from calling
                    // StartMonitoring a second time.
                    return excelInterop.IsEtamonSheet() && !excelInterop.isMonitoring;
                case "StopMonitoring":
                    return excelInterop.isMonitoring;
                case "FireFakeEvent":
                    return excelInterop.isMonitoring && excelInterop.isDefaultToken();
                default:
                    return true;
            }
        }
    }
}
