/*
 * Writes and removes the registry entries Excel needs to find and load this add-in: a Programmable
 * subkey under the COM class's CLSID in HKEY_CLASSES_ROOT, and an add-in entry under the current
 * user's Excel Addins key. Register and Unregister mirror each other. Each handles its two keys in
 * separate try blocks, so a failure on the first (for example, a denied write to the machine-wide
 * class root) does not stop the per-user key from being processed. Results go to the console and
 * the log, and errors are never rethrown to the caller.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using static Pelrovia.EM.ExcelAddin.Common.Logging;

namespace Pelrovia.EM.ExcelAddin
{
    class ComRegistration
    {
        /// <summary>
        /// registers this excel addin registry keys to exclude it from the strong com registration requirements
        /// </summary>
        /// <param name="guid"></param>
        public static void Register(string guid)
        {
            try
            {
                // The guid is placed between braces, so it must be passed without them: "ABC"
                // yields CLSID\{ABC}\Programmable. CreateSubKey opens the key if it already
                // exists, so registering again reuses it.
                RegistryKey programmableKey = Registry.ClassesRoot.CreateSubKey(@"CLSID\{" + guid + @"}\Programmable");
                programmableKey.Flush();
                programmableKey.Close();
                Console.WriteLine("Registry Key Programmable created.");
            }

            catch (Exception ex)
            {
                var msg = string.Format("Error creating Programmable Registry key: {0}", ex.Message);
                Console.WriteLine(msg);
                Log.Error(msg);
            }

            try
            {
                // The add-in key name is fixed and does not use the guid, so every guid shares
                // this one per-user entry.
                RegistryKey addinKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Office\\Excel\\Addins\\dravoliaETAMon.ExcelAddin");
                addinKey.SetValue("CommandLineSafe", 0, RegistryValueKind.DWord);
                addinKey.SetValue("Description", "DRAVOLIA Drive&Arrive", RegistryValueKind.String);
                addinKey.SetValue("FriendlyName", "DRAVOLIA Drive&Arrive", RegistryValueKind.String);
                // A LoadBehavior of 3 asks Office to load the add-in when Excel starts.
                addinKey.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
                addinKey.Flush();
                addinKey.Close();
                var msg = "Registry Key Addin created.";
                Console.WriteLine(msg);
                Log.Info(msg);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Error creating Addin Registry key: {0}", ex.Message);
                Console.WriteLine(msg);
                Log.Error(msg);
            }
        }

        public static void Unregister(string guid)
        {
            try
            {
                // DeleteSubKey throws if the key is absent, so a second unregister ends up in the
                // catch below.
                Registry.ClassesRoot.DeleteSubKey(@"CLSID\{" + guid + @"}\Programmable");
                var msg = "Registry Key Programmable deleted.";
                Console.WriteLine(msg);
                Log.Info(msg);
            }

            catch (Exception ex) {
                Console.WriteLine("Error deleting Programmable Registry key: " + ex.Message);
            }

            try
            {
                Registry.CurrentUser.DeleteSubKey("SOFTWARE\\Microsoft\\Office\\Excel\\Addins\\dravoliaETAMon.ExcelAddin");
                var msg = "Registry Key Addin deleted.";
                Console.WriteLine(msg);
                Log.Info(msg);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Error deleting Addin Registry key: {0}", ex.Message);
                Console.WriteLine(msg);
                Log.Error(msg);
            }
        }
    }
}
