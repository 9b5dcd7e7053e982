/*
 * Checks that UserSettingsPersistor saves and loads settings in a fresh user settings folder. The
 * first test reads back every field saved. The second test supplies a known vehicles file in the
 * shared add-in folder and checks what LoadSettings returns when no settings file exists, or when
 * the file holds only null. That shared folder is not redirected per test, so the file found there
 * beforehand is restored afterwards.
 */
using System.IO;
using Pelrovia.EM.ExcelAddin;
using Pelrovia.EM.ExcelAddin.Common;
using Xunit;

namespace Pelrovia.EM.Tests
{
    public class ExcelAddinCommonTests
    {
        [Fact]
        public void UserSettingsPersistor_loads_back_what_it_saved()
        {
            TestEnvironment.UseNewUserSettingsFolder();
            var settings = new UserSettings
            {
                DefaultToken = "token-1",
                DefaultVehicleID = 3,
                ProxyType = ProxyType.UserDefinedProxy,
                UserDefinedProxyHost = "proxy.local",
                UserDefinedProxyPort = 3128
            };

            // Save and load use separate persistor instances, so the values must come from the
            // file rather than from object state.
            new UserSettingsPersistor().SaveSettings(settings);
            var loaded = new UserSettingsPersistor().LoadSettings();

            Assert.Equal("token-1", loaded.DefaultToken);
            Assert.Equal(3, loaded.DefaultVehicleID);
            Assert.Equal(ProxyType.UserDefinedProxy, loaded.ProxyType);
            Assert.Equal("proxy.local", loaded.UserDefinedProxyHost);
            Assert.Equal(3128, loaded.UserDefinedProxyPort);
        }

        [Fact]
        public void UserSettingsPersistor_without_a_file_gives_the_defaults_and_the_vehicles_file()
        {
            TestEnvironment.UseNewUserSettingsFolder();
            string vehiclesFile = Path.Combine(TestEnvironment.AddinData, Globals.vehiclesFilename);
            // AddinData is the machine-wide folder, which UseNewUserSettingsFolder does not
            // redirect, so any existing file is kept for the finally block.
            string installed = File.Exists(vehiclesFile) ? File.ReadAllText(vehiclesFile) : null;
            Directory.CreateDirectory(TestEnvironment.AddinData);
            File.WriteAllText(vehiclesFile, "[{\"ID\":1,\"Name\":\"Truck 40t\"},{\"ID\":2,\"Name\":\"Van\"}]");
            try
            {
                var loaded = new UserSettingsPersistor().LoadSettings();

                Assert.Equal(ProxyType.NoProxy, loaded.ProxyType);
                Assert.Equal(string.Empty, loaded.DefaultToken);
                // 1 is also the ID of the first vehicle written above.
                Assert.Equal(1, loaded.DefaultVehicleID);
                Assert.Equal(new[] { "Truck 40t", "Van" }, loaded.Vehicles.ConvertAll(v => v.Name));

                // a settings file that holds only null gives the defaults too
                new UserSettingsPersistor().SaveSettings(null);
                Assert.Equal(1, new UserSettingsPersistor().LoadSettings().DefaultVehicleID);
            }
            finally
            {
                // Puts back the file that was there, or removes the one this test created.
                if (installed == null) File.Delete(vehiclesFile); else File.WriteAllText(vehiclesFile, installed);
            }
        }
    }
}
