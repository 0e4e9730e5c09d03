/*
 * Repeatable class attribute; each instance records one ZWaveSet parameter, an enabled flag and
 * some integers.
 */
using System;

namespace Zats.Services
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class ZatsTestCaseOptionsAttribute : Attribute
    {
        public ZatsTestCaseOptionsAttribute(ZWaveSet parameter, bool isEnabled, params int[] numbers)
        {
            Parameter = parameter;
            IsEnabled = isEnabled;
            // Omitting numbers yields an empty array, not null.
            Numbers = numbers;
        }

        public ZWaveSet Parameter { get; set; }
        public bool IsEnabled { get; set; }
        public int[] Numbers { get; set; }
    }
}
