using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Security.Cryptography;
using System.Text;

namespace EmulatorFrontendWpf.Utils
{
    // Source for all serializing and deserializing

    public static class JsonUtils
    {
        public static string Obj2JsonStr(object obj, bool useIndentation = false)
        {
            if (obj == null) return string.Empty;
            // This sets the global default settings of JsonConvert, which also affects every later
            // SerializeObject or DeserializeObject call in the process.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                Formatting = (useIndentation ? Formatting.Indented : Formatting.None)
            };
            return JsonConvert.SerializeObject(obj);
        }

        public static T JsonStr2Obj<T>(string json)
        {
            // An empty or null string gives default(T), which is null for reference types.
            if (string.IsNullOrEmpty(json)) return default(T);
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static bool ToBool(JToken jsonData)
        {
            // A JSON null counts as false; any other token is cast, which throws if it cannot be
            // read as a bool.
            if (jsonData.Type == JTokenType.Null)
            {
                return false;
            }

            return (bool)jsonData;
        }

        /// <summary>
        /// Gives 32 lower-case hex characters from the UTF-8 bytes of the input.
        /// </summary>
        public static string GetMd5Hash(MD5 md5Hash, string input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }


            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
    }
}
