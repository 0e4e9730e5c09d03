/*
 * Converter between a byte array and text: Convert joins the bytes with spaces through
 * Tools.GetNodeIds and adds a trailing space, and ConvertBack hands the text to Tools.ToNodeIds
 * with comma, space and semicolon as separators. A null array shows as an empty string, and empty
 * text becomes an empty array.
 */
using Utils;
using System;
using System.Globalization;
using System.Windows.Data;

namespace EmulatorFrontendWpf.Converters
{
    public class ByteArrayToStringOfDecimalsConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            byte[]? data = value as byte[];
            if (data == null)
            {
                return string.Empty;
            }
            return Tools.GetNodeIds(data, " ") + " ";
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            string? value_str = value as string;
            if (string.IsNullOrEmpty(value_str))
            {
                return Array.Empty<byte>();
            }
            return Tools.ToNodeIds(value_str, ',', ' ', ';');
        }
    }
}
