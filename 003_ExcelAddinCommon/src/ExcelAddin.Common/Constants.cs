namespace Pelrovia.EM.ExcelAddin
{
	public static class Globals
	{
        /// <summary>
        /// ProgID of the Excel Addin.
        /// </summary>
		public const string addinProgID = "dravoliaETAMon.ExcelAddin";

        /// <summary>
        /// Default namespace of the addin project.
        /// </summary>
		public const string defaultNameSpace = "Pelrovia.EM.ExcelAddin";

        /// <summary>
        /// Filename of the Ribbon-UI Xml-file.
        /// </summary>
        public const string customUIFile = "CustomUI.xml";

        /// <summary>
        /// First two digits of version number.
        /// </summary>
        public const string majorVersion = "1.5";

        /// <summary>
        /// Version of the Excel-Addin Assembly.
        /// </summary>
        public static readonly string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// Name of the company
        /// </summary>
        public const string companyName = "DRAVOLIA-AG";

        /// <summary>
        /// Name of the Product
        /// </summary>
        public const string productName = "DRAVOLIA Drive&Arrive";
        
        /// <summary>
        /// Name of this component
        /// </summary>
        public const string componentName = "Excel Addin";

        /// <summary>
        /// Name of the vehicles-list file to be found under the AppData folder.
        /// </summary>
        public const string vehiclesFilename = "vehicles.json";

        /// <summary>
        /// Default name of the Xlsx file used as template.
        /// </summary>
        public const string defaultXlsxFilename = "DRAVOLIA_Drive&Arrive_Template_v1.5.xlsx";

        /// <summary>
        /// Name of the Logging settings file to be found under the AppData folder.
        /// </summary>
        public const string loggingSettingsFilename = "logsettings.xml";

        /// <summary>
        /// Name of the Logfile to be found under the AppData folder.
        /// </summary>
        public const string logFilename = "events.log";

        /// <summary>
        /// Name of the addin's configuration file
        /// </summary>
        public const string appConfigFilename = "app.config";

        /// <summary>
        /// Name of the file which contains user settings.
        /// </summary>
        public const string userSettingsFilename = "usersettings.json";
        
        public static Microsoft.Office.Core.IRibbonUI dravoliaDaveRibbon;
	}
}
