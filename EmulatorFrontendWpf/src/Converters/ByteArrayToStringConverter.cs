/*
 * Binding converter between a byte array and hex text. Convert formats the array with
 * Tools.GetHex; ConvertBack checks the edited text, parses it with Tools.GetBytes and, when the
 * parameter is a positive number, pads or truncates the result to that many bytes. Rejected text
 * yields DependencyProperty.UnsetValue, so no value is written back to the source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Utils;
using System.Windows.Data;
using System.Text;
using System.Linq;
using System.Windows;

namespace EmulatorFrontendWpf.Converters
{
    public class ByteArrayToStringConverter : IValueConverter
    {
        public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            byte[]? data = value as byte[];
            if (data == null)
            {
                // Binding.DoNothing leaves the target's current text in place when the value is
                // not a byte array.
                return Binding.DoNothing;
            }
            return Tools.GetHex(data);
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            string? value_str = value as string;
            if (string.IsNullOrEmpty(value_str) || string.IsNullOrEmpty(value_str.Trim()))
            {
                // Empty or blank text clears the source to null instead of being rejected.
                return null;
            }

            // A trailing space is remembered here and put back on the cleaned string before
            // parsing.
            bool addSpace = value_str.EndsWith(" ");

            StringBuilder sb = new StringBuilder();
            // Spaces are dropped and hex digits kept; any other character rejects the whole input,
            // so "0A 1G" fails on the G.
            for (int i = 0; i < value_str!.Length; ++i)
            {
                if (chars.Contains(value_str[i]))
                {
                    sb.Append(value_str[i]);
                }
                else if (value_str[i] != ' ')
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            value_str = sb.ToString();
            if (string.IsNullOrEmpty(value_str))
            {
                return DependencyProperty.UnsetValue;
            }

            // Each byte needs two digits, so "0A1" is rejected.
            if (value_str!.Length % 2 != 0)
            {
                return DependencyProperty.UnsetValue;
            }

            if (addSpace)
            {
                value_str += " ";
            }
            byte[]? value_byte = Tools.GetBytes(value_str);

            if (value_byte != null && value_byte.Length > 0)
            {
                // With parameter "4" and two parsed bytes, two zero bytes are appended; with "1"
                // only the first byte is kept; a parameter that does not parse or is not positive
                // leaves the length alone.
                if (parameter is string)
                {
                    int newLength = 0;
                    if (int.TryParse(parameter as string, out newLength))
                    {
                        if (newLength > 0)
                        {
                            if (newLength > value_byte.Length)
                            {
                                value_byte = value_byte.Concat(new byte[newLength - value_byte.Length]).ToArray();
                            }
                            else
                            {
                                value_byte = value_byte.Take(newLength).ToArray();
                            }
                        }
                    }
                }
                return value_byte;
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// The hex digits ConvertBack accepts, in both letter cases.
        /// </summary>
        private List<char> chars = new List<char>()
        {
            '1', '2', '3', '4', '5', '6', '7', '8', '9', '0',
            'a', 'b', 'c', 'd', 'e', 'f',
            'A', 'B', 'C', 'D', 'E', 'F'
        };
    }
}
