/*
 * Base attribute whose constructor requires a number, kept in a settable property.
 */
using System;

namespace Zats.Services
{
    public class WithNumberBaseAttribute : Attribute
    {
        public int Number { get; set; }
        public WithNumberBaseAttribute(int number)
        {
            Number = number;
        }
    }
}
