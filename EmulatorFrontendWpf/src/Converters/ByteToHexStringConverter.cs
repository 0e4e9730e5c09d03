/*
 * Converter between a single byte and its hex text: Convert formats through Tools.GetHex, treating
 * a non-null value that is not a byte as 0, and ConvertBack parses hexadecimal text.
 */
using Utils;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace EmulatorFrontendWpf.Converters
{
    public class ByteToHexStringConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            byte data = 0;
            if(value == null)
            {
                return string.Empty;
            }
            if (value is byte)
            {
                data = (byte)value;
            }
            return Tools.GetHex(data);
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            string? value_str = value as string;
            if (string.IsNullOrEmpty(value_str))
            {
                return 0;
            }
            byte value_byte = 0;
            // Text that does not parse as hex or exceeds FF, such as "1G" or "100", leaves
            // value_byte at 0.
            byte.TryParse(value_str, NumberStyles.HexNumber, null, out value_byte);
            return value_byte;
        }
    }
}
