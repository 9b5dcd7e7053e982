/*
 * Logs the add-in through log4net and manages its log file. The singleton's private constructor
 * runs when the static instance is initialized. It fills the shared Log, loads the log4net XML
 * settings from the component folder under common application data, and then points the file
 * appender at the logFilename path. ShowLogfile and ClearLogfile use that same path.
 */
namespace Pelrovia.EM.ExcelAddin.Common
{
    using System;

    public sealed class Logging
    {
        /// <summary>
        /// Creating this instance assigns Log and configures log4net.
        /// </summary>
        private static readonly Logging _instance = new Logging();

        public static log4net.ILog Log { get; set; }

        /// <summary>
        /// Reads the logfile name. Should the code run here rather than compiled the logfile folder should be explicity set e.g. as "c:\AddinTests\MinLogTest\"
        /// </summary>
        /// <returns></returns>
        public static string logFilename()
        {
            // directory, in which the log files should be stored, provide write access to NETWORK_SERIVCE
            string sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // Gives CommonApplicationData\companyName\productName\componentName\logFilename from
            // the Globals values.
            return System.IO.Path.Combine(sPath, Globals.companyName, Globals.productName, Globals.componentName, Globals.logFilename);
        }

        /// <summary>
        /// Static Instance Property
        /// </summary>
        public static Logging Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Private Constructor
        /// </summary>
        private Logging()
        {
            Log = log4net.LogManager.GetLogger(typeof(Logging));
            string sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            sPath = System.IO.Path.Combine(sPath, Globals.companyName, Globals.productName, Globals.componentName, Globals.loggingSettingsFilename);
            // Must run before SetLogfilename, since the appenders it renames only exist once this
            // configuration is loaded.
            log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo(sPath));
            SetLogfilename(logFilename());
        }

        public static void SetLogfilename(string NewName)
        {
            log4net.Repository.ILoggerRepository alog_rep = log4net.LogManager.GetRepository();
            foreach (log4net.Appender.IAppender apdr in alog_rep.GetAppenders())
            {
                // Only a FileAppender named exactly LogFileAppender is redirected; other appenders
                // keep their configured targets.
                if (apdr.Name.CompareTo("LogFileAppender") == 0 && apdr is log4net.Appender.FileAppender)
                {
                    log4net.Appender.FileAppender fa;
                    fa = apdr as log4net.Appender.FileAppender;
                    fa.File = NewName;
                    // A change to File only takes effect after ActivateOptions reopens the
                    // appender on the new path.
                    fa.ActivateOptions();
                }
            }
        }

        public static void ShowLogfile()
        {
            System.Diagnostics.Process.Start(logFilename());
        }

        public static void ClearLogfile()
        {
            // Deletes the log only when the user answers Yes; the dialog title comes from the
            // localized resources.
            if (System.Windows.Forms.MessageBox.Show("Yes or no",
                StringResources.LoadString("ConfirmationDialogTitle"),
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question,
                System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    System.IO.File.Delete(logFilename());
                    Log.Info("Logfile was cleared by the user.");
                }
                catch (Exception x)
                {
                    // A failed delete is reported to the user with a localized message and logged
                    // with the full exception.
                    string sMsg = StringResources.LoadString("ErrorClearLogfile");
                    System.Windows.Forms.MessageBox.Show(sMsg);
                    Log.Error(sMsg + Environment.NewLine + x.ToString());
                }
            }
        }
    }
}
