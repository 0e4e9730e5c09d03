// Replacement for the JSON-RPC package the project uses (no registry here serves it): marks a service method as a handler.
using System;

namespace AustinHarris.JsonRpc
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JsonRpcMethodAttribute : Attribute
    {
        public JsonRpcMethodAttribute(string jsonMethodName = null)
        {
            JsonMethodName = jsonMethodName;
        }

        /// <summary>
        /// The method name on the wire; the C# name when none is given.
        /// </summary>
        public string JsonMethodName { get; }
    }
}
