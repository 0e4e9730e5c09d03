/*
 * Keeps a settable list of types, created empty on construction.
 */
using System;
using System.Collections.Generic;

namespace Zats.Services
{
    public class ZatsMain
    {
        public List<Type> Tests { get; set; }

        public ZatsMain()
        {
            Tests = new List<Type>();
        }
    }
}
