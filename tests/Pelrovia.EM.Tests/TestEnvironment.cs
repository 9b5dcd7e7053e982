using System;
using System.IO;
using Pelrovia.EM.ExcelAddin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelrovia.EM.Tests
{
    /// <summary>Paths of the checkout and of the add-in's folders, which the tests point at folders of their own.</summary>
    internal static class TestEnvironment
    {
        public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);

        /// <summary>The add-in's shared folder under CommonApplicationData (vehicles.json, logsettings.xml, template).</summary>
        public static readonly string AddinData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            Globals.companyName, Globals.productName, Globals.componentName);

        /// <summary>Gives the user's settings (under ApplicationData) a new, empty folder.</summary>
        public static void UseNewUserSettingsFolder()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", NewTempFolder());
        }

        public static string NewTempFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Pelrovia.EM.Tests", Guid.NewGuid().ToString("N"))).FullName;
        }

        private static string FindRoot(string folder)
        {
            return File.Exists(Path.Combine(folder, "DriveAndArrive.slnx")) ? folder : FindRoot(Path.GetDirectoryName(folder.TrimEnd('/')));
        }
    }
}
