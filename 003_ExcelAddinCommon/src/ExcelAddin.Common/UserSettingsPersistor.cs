/*
 * Saves and loads UserSettings as JSON in a per-user file under the roaming application data
 * folder. This file is separate from the shared vehicles file, which loading then merges in.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace Pelrovia.EM.ExcelAddin.Common
{
    public class UserSettingsPersistor
    {
        private string userSettingsFilename;
        public UserSettingsPersistor()
        {
            userSettingsFilename = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            userSettingsFilename = System.IO.Path.Combine(userSettingsFilename, Globals.companyName, Globals.productName, Globals.componentName, Globals.userSettingsFilename);
            // Creating the folder up front lets SaveSettings write the file without checking for
            // it.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(userSettingsFilename));

        }

        public UserSettings LoadSettings()
        {
            UserSettings result;
            if (File.Exists(userSettingsFilename))
            {
                using (StreamReader sr = new StreamReader(userSettingsFilename))
                {
                    result = JsonConvert.DeserializeObject<UserSettings>(sr.ReadToEnd());
                }
                // An empty file deserializes to null, so defaults are used instead.
                if (result == null)
                {
                    result = new UserSettings();
                    result.SetDefaultValues();
                }
                result.AssignVehicles();
            }
            else
            {
                result = new UserSettings();
                result.AssignVehicles();
                // Defaults do not touch Vehicles, so this order keeps the loaded list.
                result.SetDefaultValues();
            }
            return result;
        }

        public void SaveSettings(UserSettings userSettings)
        {
            // CreateText overwrites any existing settings file with the full serialized object,
            // including Vehicles.
            StreamWriter sw = File.CreateText(userSettingsFilename);
            JsonSerializer serializer = new JsonSerializer();
            serializer.Serialize(sw, userSettings);
            sw.Close();
        }

    }
}
