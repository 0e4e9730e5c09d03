/*
 * Repeatable, non-inherited class attribute pairing a number, handed to the base attribute, with a
 * string alias.
 */
using System;

namespace Zats.Services
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class ZipDeviceMappingAttribute : WithNumberBaseAttribute
    {
        public string Alias { get; set; }

        public ZipDeviceMappingAttribute(int number, string alias) : base(number)
        {
            this.Alias = alias;
        }
    }
}
