/*
 * Describes multilevel sensor types and their scales as a two-level tree and loads the full list
 * from MultilevelSensorTypes.json in the application's base directory. Each type exposes its
 * scales as its child items, and both levels show their id as hex text.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Zats.Services
{
    public class MultilevelSensorType : ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces.INestedItem, ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces.INodeItem
    {
        [JsonIgnore]
        public IEnumerable<ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces.INestedItem> ChildItems => Scales;

        /// <summary>
        /// Formats NestedId as uppercase hex with at least two digits: 10 gives "0x0A" and 300
        /// gives "0x12C".
        /// </summary>
        [JsonIgnore]
        public string HexId => $"0x{NestedId:X2}";

        public string Name { get; set; }
        public int NestedId { get; set; }
        /// <summary>
        /// This is a public field, which Json.NET still serializes and reads by default.
        /// </summary>
        public int MinVersion;
        public List<MultilevelSensorScale> Scales { get; set; }

        public MultilevelSensorType(string name, int id, List<MultilevelSensorScale> scales, int minVersion = 0)
        {
            Name = name;
            NestedId = id;
            MinVersion = minVersion;
            Scales = scales;
        }

        private static string sensorTypesJsonFile { get; } = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, Path.Combine("CommandClassesImpl\\Definitions", "MultilevelSensorTypes.json"));

        public static List<MultilevelSensorType> GetAllSupportedTypesAndScales()
        {
            List<MultilevelSensorType> result = null;

            try
            {
                result = JsonUtils.Load<List<MultilevelSensorType>>(sensorTypesJsonFile);
            }
            catch
            {
                // Any failure while loading, such as a missing or malformed file, yields an empty
                // list instead of an exception.
                result = new List<MultilevelSensorType>();
            }

            return result;
        }
    }

    public class MultilevelSensorScale : ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces.INestedItem
    {
        [JsonIgnore]
        public string HexId => $"0x{NestedId:X2}";

        public string Name { get; set; }
        public int NestedId { get; set; }
        public int MinVersion;
        /// <summary>
        /// The constructor does not set Value or Precision, so both start at 0.
        /// </summary>
        public double Value { get; set; }
        public byte Precision { get; set; }       

        public MultilevelSensorScale(string name, int id, int minVersion = 0)
        {
            Name = name;
            NestedId = id;
            MinVersion = minVersion;
        }
    }
}
