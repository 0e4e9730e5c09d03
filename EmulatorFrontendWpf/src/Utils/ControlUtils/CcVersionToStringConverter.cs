/*
 * One-way WPF value converter that shows a command class version with a "v" prefix, so 3 becomes
 * "v3".
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace EmulatorFrontendWpf.Utils.ControlUtils
{
    public class CcVersionToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                                     object parameter, CultureInfo culture)
        {
            // Null gives an empty string rather than a bare "v".
            if (value == null)
            {
                return "";
            }
            return "v" + value?.ToString();
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
