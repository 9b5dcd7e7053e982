/*
 * Builds the settings dialog in code, without markup. Each field is a label followed by a control
 * bound to a property of the UserSettings object that was loaded when the window opened. Edits go
 * straight into that object through the bindings. Only OK calls SaveSettings; Cancel closes the
 * window without saving.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Pelrovia.EM.ExcelAddin.Common;

namespace Pelrovia.EM.ExcelAddin.Settings
{
    /// <summary>
    /// Window for the user settings: token, default vehicle, proxy type, proxy hosts and ports. OK saves them.
    /// </summary>
    public class SettingsWindow : Window
    {
        private readonly UserSettingsPersistor persistor = new UserSettingsPersistor();
        private readonly UserSettings userSettings;
        /// <summary>
        /// The single container for all controls. The constructor and AddField append to it, and
        /// the order of appending is the order on screen.
        /// </summary>
        private readonly StackPanel panel = new StackPanel { Margin = new Thickness(10), MinWidth = 300 };

        public SettingsWindow()
        {
            userSettings = persistor.LoadSettings();
            // Every binding path below resolves against this object, so each path must name a
            // UserSettings property. WPF does not throw for a path that does not exist.
            DataContext = userSettings;
            Title = Globals.productName;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            Content = panel;

            AddField("Token", new TextBox(), TextBox.TextProperty, "DefaultToken");
            // The combo box shows each vehicle's Name and writes the chosen item's ID into
            // DefaultVehicleID. A saved ID that matches no item leaves nothing selected.
            var vehicles = new ComboBox { ItemsSource = userSettings.Vehicles, DisplayMemberPath = "Name", SelectedValuePath = "ID" };
            AddField("Default vehicle", vehicles, ComboBox.SelectedValueProperty, "DefaultVehicleID");

            panel.Children.Add(new Label { Content = "Proxy" });
            // One radio button per ProxyType value, all in one group, so adding a value to the
            // enum adds its button.
            foreach (ProxyType proxyType in Enum.GetValues(typeof(ProxyType)))
            {
                var radioButton = new RadioButton { Content = proxyType.ToString(), GroupName = "ProxyType" };
                radioButton.SetBinding(RadioButton.IsCheckedProperty,
                    new Binding("ProxyType") { Converter = new EnumMatchToBooleanConverter(), ConverterParameter = proxyType.ToString() });
                panel.Children.Add(radioButton);
            }
            AddField("Automatic proxy host", new TextBox(), TextBox.TextProperty, "AutomaticProxyHost");
            AddField("Automatic proxy port", new TextBox(), TextBox.TextProperty, "AutomaticProxyPort");
            AddField("User defined proxy host", new TextBox(), TextBox.TextProperty, "UserDefinedProxyHost");
            AddField("User defined proxy port", new TextBox(), TextBox.TextProperty, "UserDefinedProxyPort");

            var ok = new Button { Content = "OK", IsDefault = true, Margin = new Thickness(0, 10, 0, 0) };
            // SaveSettings runs before DialogResult is set, so if it throws the window stays open.
            // Setting DialogResult closes a window shown with ShowDialog.
            ok.Click += (sender, e) =>
            {
                persistor.SaveSettings(userSettings);
                DialogResult = true;
            };
            panel.Children.Add(ok);
            // Esc or this button closes the window without SaveSettings, although the bindings
            // have already changed userSettings.
            panel.Children.Add(new Button { Content = "Cancel", IsCancel = true, Margin = new Thickness(0, 5, 0, 0) });
        }

        private void AddField(string label, FrameworkElement field, DependencyProperty property, string path)
        {
            panel.Children.Add(new Label { Content = label });
            // PropertyChanged pushes every keystroke into userSettings, so pressing Enter for the
            // default OK button saves the latest text even though the text box never lost focus.
            field.SetBinding(property, new Binding(path) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            panel.Children.Add(field);
        }
    }
}
