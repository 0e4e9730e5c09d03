// Replacement for the JSON-RPC package the project uses (no registry here serves it): dispatches a request text to its handler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AustinHarris.JsonRpc
{
    public static class JsonRpcProcessor
    {
        /// <summary>
        /// Values whose type differs from the declared one carry their type ("$type"), so subclasses survive the wire.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        /// <summary>
        /// Calls the handler named by the request on the given services (the last one that binds the name wins;
        /// all constructed services when none are given). Named parameters are matched without regard to case;
        /// missing optional ones take their default. Returns the response text, with the result (null for void)
        /// or an error; null for a notification (no id).
        /// </summary>
        public static string Process(string jsonRpc, IEnumerable<JsonRpcService> services = null)
        {
            JToken id = null;
            object result;
            JObject error = null;
            try
            {
                var request = JObject.Parse(jsonRpc);
                id = request["id"];
                string method = (string)request["method"];
                var service = (services ?? JsonRpcService.Registered).Reverse().FirstOrDefault(s => s.GetHandler(method) != null)
                    ?? throw new JsonRpcException(-32601, $"Method not found: {method}");
                MethodInfo handler = service.GetHandler(method);
                result = handler.Invoke(service, BindParameters(handler, request["params"] as JObject));
            }
            catch (Exception e)
            {
                var cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                result = null;
                error = new JObject
                {
                    ["code"] = (cause as JsonRpcException)?.Code ?? -32603,
                    ["message"] = cause.Message,
                };
            }
            if (id == null || id.Type == JTokenType.Null)
            {
                return null;
            }
            var serializer = JsonSerializer.Create(Settings);
            var response = new JObject { ["jsonrpc"] = "2.0" };
            if (error != null)
            {
                response["error"] = error;
            }
            else
            {
                response["result"] = result == null ? JValue.CreateNull() : JToken.FromObject(result, serializer);
            }
            response["id"] = id;
            return response.ToString(Formatting.None);
        }

        private static object[] BindParameters(MethodInfo handler, JObject parameters)
        {
            var serializer = JsonSerializer.Create(Settings);
            return handler.GetParameters().Select(p =>
            {
                var value = parameters?.Properties().FirstOrDefault(q => string.Equals(q.Name, p.Name, StringComparison.OrdinalIgnoreCase))?.Value;
                if (value != null)
                {
                    return value.ToObject(p.ParameterType, serializer);
                }
                if (p.HasDefaultValue)
                {
                    return p.DefaultValue;
                }
                throw new JsonRpcException(-32602, $"Missing parameter: {p.Name}");
            }).ToArray();
        }
    }

    internal class JsonRpcException : Exception
    {
        public JsonRpcException(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; }
    }
}
