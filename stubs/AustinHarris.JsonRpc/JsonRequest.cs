// Replacement for the JSON-RPC package the project uses (no registry here serves it): a JSON-RPC 2.0 request.
using Newtonsoft.Json;

namespace AustinHarris.JsonRpc
{
    public class JsonRequest
    {
        [JsonProperty("jsonrpc")]
        public string JsonRpc { get; set; } = "2.0";

        [JsonProperty("method")]
        public string Method { get; set; }

        /// <summary>
        /// Named parameters: the sender's object itself (its property names are the wire names); left out when null.
        /// The object carries no type name of its own; its values may.
        /// </summary>
        [JsonProperty("params", NullValueHandling = NullValueHandling.Ignore, TypeNameHandling = TypeNameHandling.None)]
        public object Params { get; set; }

        [JsonProperty("id")]
        public object Id { get; set; }
    }
}
