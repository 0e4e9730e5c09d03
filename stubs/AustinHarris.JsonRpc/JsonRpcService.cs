// Replacement for the JSON-RPC package the project uses (no registry here serves it): base of a service whose handlers are bound when it is constructed.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace AustinHarris.JsonRpc
{
    public abstract class JsonRpcService
    {
        private static readonly List<JsonRpcService> registered = new List<JsonRpcService>();

        protected JsonRpcService()
        {
            lock (registered)
            {
                registered.Add(this);
            }
        }

        /// <summary>
        /// Every service constructed in this process, oldest first.
        /// </summary>
        internal static IReadOnlyList<JsonRpcService> Registered
        {
            get { lock (registered) return registered.ToList(); }
        }

        /// <summary>
        /// The handler bound to a wire name on this service, or null.
        /// </summary>
        internal MethodInfo GetHandler(string jsonMethodName) =>
            GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.GetCustomAttribute<JsonRpcMethodAttribute>() is JsonRpcMethodAttribute a
                    && (a.JsonMethodName ?? m.Name) == jsonMethodName);
    }
}
