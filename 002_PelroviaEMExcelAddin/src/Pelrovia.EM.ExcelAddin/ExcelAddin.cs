/*
 * Makes a COM-visible Excel add-in class that, when constructed, hooks assembly resolution so
 * dependencies load from the add-in's own folder, then logs startup. Static hooks run at COM
 * registration and unregistration, passing the type's GUID in upper case to ComRegistration.
 * Registration errors are shown and logged, not rethrown.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using System.Windows;
using static Pelrovia.EM.ExcelAddin.Common.Logging;
using Pelrovia.EM.ExcelAddin.Common;

namespace Pelrovia.EM.ExcelAddin
{
    [ComVisible(true)]
    [ProgId("dravoliaETAMon.ExcelAddin")]
    public class ExcelAddin:OfficeInterop
    {
        public ExcelAddin()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            Log.Info("");
            Log.Info("Northwind Drive&Arrive Excel Addin started");
        }

        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
            try
            {
                ComRegistration.Register(t.GUID.ToString().ToUpper());

                Log.Info("COM DLL registered sucessfully");
            }
            catch (Exception ex)
            {
                var text = StringResources.LoadString("ErrorComRegistration");
                MessageBox.Show(text);
                Log.Error(text + ": " + ex.Message);
            }
        }

        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
            // Unlike registration, exceptions here propagate to the caller.
            ComRegistration.Unregister(t.GUID.ToString().ToUpper());
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var assemblyName = args.Name.Split(',')[0] + ".dll";

            var directory = Path.GetDirectoryName(GetType().Assembly.Location);

            var physicalPath = Path.Combine(directory);

            var path = Path.Combine(physicalPath, assemblyName);

            if (File.Exists(path))
            {
                return Assembly.LoadFile(path);
            }

            // Returning null lets the runtime report its normal load failure.
            return null;
        }
    }
}
