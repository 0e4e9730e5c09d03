using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using EmulatorFrontendWpf.Utils.ControlUtils.Validation;
using Zats.Services.CommandClassesImpl;
using INestedItem = ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces.INestedItem;

namespace EmulatorFrontendWpf.Utils.ControlUtils
{
    /// <summary>
    /// Modes, input rules, text conversions and list helpers of the nested command class editors.
    /// </summary>
    public static class NestedControlUtils
    {
        public enum ControlMode
        {
            Configure,
            Runtime,
            View
        }

        /// <summary>
        /// The value sizes (in bytes) a parameter may have.
        /// </summary>
        public enum ByteSizes
        {
            One = 1,
            Two = 2,
            Four = 4
        }

        /// <summary>
        /// Input kinds of the rows that carry no CustomDataParameter attribute.
        /// </summary>
        public enum DefaultInputType
        {
            Integer,
            Double,
            Hex,
            HexArray,
            Text
        }

        /// <summary>
        /// One shared validation rule per input type, chosen by the type's name.
        /// </summary>
        public static Dictionary<InputType, ValidationRule> CustomInputValidationRules { get; } =
            Enum.GetValues(typeof(InputType)).Cast<InputType>().Distinct().ToDictionary(t => t, t => RuleFor(t.ToString()));

        public static Dictionary<DefaultInputType, ValidationRule> DefaultInputValidationRules { get; } =
            Enum.GetValues(typeof(DefaultInputType)).Cast<DefaultInputType>().ToDictionary(t => t, t => RuleFor(t.ToString()));

        private static ValidationRule RuleFor(string inputType)
        {
            if (inputType.Contains("HexArray")) return new HexArrayRule();
            if (inputType.Contains("Hex")) return new HexRule();
            if (inputType.Contains("Double") || inputType.Contains("Decimal") || inputType.Contains("Float")) return new DoubleRule();
            if (inputType.Contains("ByteArray")) return new PatternRule("^(\\d{1,3}\\s?)*$", "Please specify a list of decimal bytes. (Format: 0 255 ...)");
            if (inputType.Contains("Int") || inputType.Contains("Number") || inputType.Contains("Byte")) return new PatternRule("^-?\\d*$", "Please specify an integer number.");
            return new PatternRule(".*", "");
        }

        private class PatternRule : ValidationRule
        {
            private readonly System.Text.RegularExpressions.Regex regex;
            private readonly string message;

            public PatternRule(string pattern, string message)
            {
                regex = new System.Text.RegularExpressions.Regex(pattern);
                this.message = message;
            }

            public override ValidationResult Validate(object value, CultureInfo cultureInfo) =>
                regex.IsMatch(value as string ?? "") ? ValidationResult.ValidResult : new ValidationResult(false, message);
        }

        /// <summary>
        /// The text an input shows for a value: byte arrays as hex pairs ("0A 1B") or decimals or
        /// text by the input type, numbers as "0x.." for hex inputs, else the invariant text.
        /// </summary>
        public static string ObjToString(object value, InputType type)
        {
            return ObjToString(value, type.ToString());
        }

        private static string ObjToString(object value, string type)
        {
            if (value == null) return "";
            if (value is byte[] bytes)
            {
                if (type.Contains("Hex")) return string.Join(" ", bytes.Select(b => b.ToString("X2")));
                if (type.Contains("Ascii") || type.Contains("Text") || type.Contains("String")) return Encoding.UTF8.GetString(bytes);
                return string.Join(" ", bytes);
            }
            if (type.Contains("Hex") && value is IConvertible && !(value is string) && !(value is Enum))
            {
                return "0x" + Convert.ToUInt64(value, CultureInfo.InvariantCulture).ToString("X2");
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses an input's text into T: byte arrays from hex pairs, "0x" numbers as hex, enums by
        /// name or number.
        /// </summary>
        public static T CastObject<T>(string text)
        {
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            text = text?.Trim() ?? "";
            if (type == typeof(string)) return (T)(object)text;
            if (type == typeof(byte[]))
            {
                string hex = new string(text.Where(Uri.IsHexDigit).ToArray());
                return (T)(object)Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
            }
            if (type.IsEnum) return (T)Enum.Parse(type, text, true);
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return (T)Convert.ChangeType(Convert.ToUInt64(text.Substring(2), 16), type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool) && (text == "0" || text == "1")) return (T)(object)(text == "1");
            return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public static object GetDefault(Type type) => type.IsValueType ? Activator.CreateInstance(type) : null;

        /// <summary>
        /// The first `size` bytes of a little-endian value, most significant first.
        /// </summary>
        public static byte[] SizeAdjustedByteArray(int size, byte[] littleEndian)
        {
            return littleEndian.Take(size).Reverse().ToArray();
        }

        /// <summary>
        /// The value of the last `size` bytes of a most-significant-first array.
        /// </summary>
        public static int IntFromSizeAdjustedByteArray(int size, byte[] bytes)
        {
            int value = 0;
            foreach (byte b in bytes.Skip(Math.Max(0, bytes.Length - size)))
            {
                value = (value << 8) | b;
            }
            return value;
        }

        /// <summary>
        /// The items of all that are not in configured, plus current (the item being edited).
        /// </summary>
        public static List<T> CalculateAvailableItems<T>(List<T> all, List<T> configured, T current = default) where T : INestedItem
        {
            return (all ?? new List<T>()).Where(item => configured == null || !configured.Any(c => c.NestedId == item.NestedId)
                || (current != null && current.NestedId == item.NestedId)).ToList();
        }

        public static void RemoveItem<T>(IList<T> list, T item)
        {
            list.Remove(item);
        }

        public static void RemoveItem<T>(IList<T> list, int nestedId) where T : INestedItem
        {
            T item = list.FirstOrDefault(i => i.NestedId == nestedId);
            if (item != null) list.Remove(item);
        }

        /// <summary>
        /// Removes the item and numbers the remaining ones 1, 2, ... in their order.
        /// </summary>
        public static void RemoveItemAdjustIds<T>(IList<T> list, T item) where T : INestedItem
        {
            list.Remove(item);
            for (int i = 0; i < list.Count; i++)
            {
                INestedItem renumbered = list[i];
                renumbered.NestedId = i + 1;
            }
        }

        public static void ReplaceItem<T>(IList<T> list, T oldItem, T newItem)
        {
            int index = list.IndexOf(oldItem);
            if (index >= 0) list[index] = newItem;
            else list.Add(newItem);
        }
    }
}
