/*
 * A one-way value converter that picks a template group icon: the value's string "User" or
 * "Default" returns the matching static image from DeviceDataModel, and anything else returns
 * null, which shows no image. ConvertBack throws, so it only fits one-way bindings.
 */
using EmulatorFrontendWpf.Models;
using System;
using System.Windows.Data;

namespace EmulatorFrontendWpf.Controls
{
    public class GroupToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws here, since ToString is called on it.
            switch (value.ToString())
            {
                case "User":
                    return DeviceDataModel.UserTemplateImage;
                case "Default":
                    return DeviceDataModel.DefaultTemplateImage;
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
