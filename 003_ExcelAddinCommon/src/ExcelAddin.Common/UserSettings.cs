/*
 * Holds a user's token, default vehicle and proxy choice in a form Json.NET writes and reads. It
 * also holds a vehicle list that AssignVehicles fills from a shared vehicles file under common
 * application data.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace Pelrovia.EM.ExcelAddin.Common
{
    [Serializable]
    public class UserSettings
    {
        public UserSettings()
        {
        }

        public string DefaultToken { get; set; }
        public int DefaultVehicleID { get; set; }
        public ProxyType ProxyType { get; set; }
        public string AutomaticProxyHost { get; set; }
        public int AutomaticProxyPort { get; set; }
        public string UserDefinedProxyHost { get; set; }
        public int UserDefinedProxyPort { get; set; }
        public VehiclesList Vehicles { get; set; }

        public void SetDefaultValues()
        {
            // Proxy hosts, ports and Vehicles are left as they are.
            this.ProxyType = ProxyType.NoProxy;
            DefaultToken = string.Empty;
            DefaultVehicleID = 1;
        }

        public void AssignVehicles()
        {
            string sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            sPath = System.IO.Path.Combine(sPath, Globals.companyName, Globals.productName, Globals.componentName, Globals.vehiclesFilename);
            if (System.IO.File.Exists(sPath))
            {
                StreamReader sr = new StreamReader(sPath);
                try
                {
                    // A file that fails to parse is ignored and Vehicles keeps its previous value,
                    // as it also does when the file is missing.
                    this.Vehicles = JsonConvert.DeserializeObject<VehiclesList>(sr.ReadToEnd());
                }
                catch (Exception)
                {
                }
                sr.Close();
            }
        }
    }
}
