/*
 * WPF value converter that shows a CommandClass by the short name from the GetShortName extension
 * and works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ZWave.Xml.Application;

namespace EmulatorFrontendWpf.Utils.ControlUtils
{
    public class CcToShortNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                                     object parameter, CultureInfo culture)
        {

            if (value is CommandClass commandClass)
            {
                return commandClass.GetShortName();
            }

            // Any other value, including null, passes through unchanged so the binding still shows
            // something.
            return value;
        }
        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
