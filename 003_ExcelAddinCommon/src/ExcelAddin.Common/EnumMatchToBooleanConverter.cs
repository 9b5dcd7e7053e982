/*
 * Lets radio buttons bind to one enum property: Convert checks a button when the bound value's
 * text equals its ConverterParameter, ignoring case, and ConvertBack turns the parameter back into
 * an enum of targetType once the button is checked.
 */
using System;
using System.Windows.Data;

namespace Pelrovia.EM.ExcelAddin.Common
{
    /// <summary>
    /// Converts a Radiobutton-Value to its BooleanValue or vice versa.
    /// </summary>
    public class EnumMatchToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return false;
            }

            string checkValue = value.ToString();
            string targetValue = parameter.ToString();
            // For example, ProxyType.AutomaticProxy with the parameter "automaticproxy" yields
            // true.
            return checkValue.Equals(targetValue, StringComparison.InvariantCultureIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return null;
            }
            bool useValue = (bool)value;
            string targetValue = parameter.ToString();
            // An unchecked button yields null instead of an enum value.
            if (useValue)
            {
                return Enum.Parse(targetType, targetValue);
            }
            return null;
        }
    }
}
