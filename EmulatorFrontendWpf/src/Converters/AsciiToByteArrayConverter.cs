/*
 * Binding converter between raw bytes and text in a named character encoding. The encoding name
 * comes from the converter parameter, either directly as a string or as the string Value of an
 * ObjectReference. Convert decodes a byte or byte array into a string, and ConvertBack encodes the
 * edited string back into bytes with the same encoding.
 */
using EmulatorFrontendWpf.Bind;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace EmulatorFrontendWpf.Converters
{
    public class AsciiToByteArrayConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value != null)
            {
                List<byte> dataBytes = new List<byte>();

                // Only a single byte or a byte array is decoded; any other non-null value shows as
                // an empty string.
                if (value is byte)
                {
                    dataBytes.Add((byte)value);
                }
                else if (value is byte[])
                {
                    dataBytes.AddRange((byte[])value);
                }
                else
                {
                    return "";
                }

                string? encoding = null;
                if (parameter != null && parameter is string)
                {
                    encoding = parameter as string;
                }
                else if (parameter != null && parameter is ObjectReference)
                {
                    ObjectReference objRef = (parameter as ObjectReference)!;
                    if (objRef.Value != null)
                    {
                        encoding = objRef.Value as string;
                    }
                }

                if (encoding != null)
                {
                    // Encoding.GetEncoding throws for a name it does not recognise; with parameter
                    // "ascii", bytes 0x48 0x69 become "Hi".
                    return Encoding.GetEncoding(encoding)!.GetString(dataBytes.ToArray());
                }
                else
                {
                    // Without a usable encoding name the bytes are shown as an empty string rather
                    // than decoded some other way.
                    return "";
                }

            }

            return "";
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            string? encoding = null;
            if (parameter != null && parameter is string)
            {
                encoding = parameter as string;
            }
            else if (parameter != null && parameter is ObjectReference)
            {
                ObjectReference objRef = (parameter as ObjectReference)!;
                if (objRef.Value != null)
                {
                    encoding = objRef.Value as string;
                }
            }


            if (encoding != null)
            {
                return Encoding.GetEncoding(encoding)!.GetBytes((string)value!);
            }

            // With no encoding name available the source receives null.
            return null;
        }
    }
}
