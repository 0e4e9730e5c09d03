/*
 * Wraps Newtonsoft.Json to convert objects to and from JSON strings, and to load and save them as
 * files. When a path names an existing directory, the file name is taken from the type name plus
 * ".json". The parameterless overloads pass that bare name, so it resolves against the current
 * working directory.
 */
using System.IO;
using Newtonsoft.Json;

namespace Zats.Services
{
    public class JsonUtils
    {
        public static T ToValue<T>(string json)
            where T : class
        {
            T t = null;
            // Only JsonReaderException is swallowed, returning null for malformed text; other
            // exceptions, such as a type mismatch during conversion, still propagate.
            try
            {
                t = JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonReaderException)
            { }
            return t;
        }

        public static string FromValue(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Load<T>(string path)
            where T : class
        {
            T ret = null;

            var filePath = path;
            // The path counts as a directory only if it exists as one; for example,
            // Load<Settings>("cfg") reads "cfg/Settings.json" when cfg is a folder.
            if (Directory.Exists(filePath) == true &&
                File.Exists(filePath) == false)
            {
                filePath = Path.Combine(filePath, typeof(T).Name + ".json");
            }

            Utils.FileAccessMonitor.Read(filePath, () =>
            {
                string strMessage = File.ReadAllText(filePath);
                // An empty or whitespace-only file leaves the result null instead of throwing.
                if (string.IsNullOrWhiteSpace(strMessage) == false)
                {
                    try
                    {
                        ret = JsonConvert.DeserializeObject<T>(strMessage);
                    }
                    catch (JsonReaderException e)
                    {
                        Utils.StringExt._DLOG(e.Message ?? "");
                    }
                }
            });
            return ret;
        }

        public static T Load<T>()
            where T : class
        {
            return Load<T>(typeof(T).Name + ".json");
        }

        public static void Save(string path, object value)
        {
            string strMessage = JsonConvert.SerializeObject(value, Newtonsoft.Json.Formatting.Indented);

            var filePath = path;
            if (File.Exists(filePath) == false &&
                Directory.Exists(filePath) == true)
            {
                // For a value of type Profile saved to an existing folder "out", the data goes to
                // "out/Profile.json".
                filePath = Path.Combine(filePath, value.GetType().Name + ".json");
            }

            if (filePath != null)
            {
                File.WriteAllText(filePath, strMessage);
            }
        }

        public static void Save(object value)
        {
            Save(value.GetType().Name + ".json", value);
        }
    }
}
