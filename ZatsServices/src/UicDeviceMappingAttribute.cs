/*
 * Class attribute that pairs a device number, held by the base, with an alias. One class may carry
 * several of them.
 */
using System;

namespace Zats.Services
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class UicDeviceMappingAttribute : WithNumberBaseAttribute
    {
        public string Alias { get; set; }

        public UicDeviceMappingAttribute(int number, string alias) : base(number)
        {
            this.Alias = alias;
        }
    }
}
