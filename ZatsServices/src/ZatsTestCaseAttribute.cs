/*
 * Single, non-inherited class attribute holding a description and tags.
 */
using System;

namespace Zats.Services
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ZatsTestCaseAttribute : Attribute
    {
        public ZatsTestCaseAttribute(string description, params Tags[] tags)
        {
            Description = description;
            // With no tags given, the params array is empty rather than null.
            Tags = tags;
        }

        public string Description { get; set; }
        public Tags[] Tags { get; set; }
    }
}
