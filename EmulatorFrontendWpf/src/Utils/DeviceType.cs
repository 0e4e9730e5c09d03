/*
 * Holds the device type catalogue. Z-Wave Plus device types and the generic and specific class
 * tables are read from embedded JSON resources. Lookups map a version plus generic and specific
 * bytes to a display name. When no exact match exists, the lookup falls back to the Classic entry
 * added at construction, and the name is then built from the generic and specific tables.
 * DeviceType can also be built from class names, with XmlDeviceTypeReader resolving their bytes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace EmulatorFrontendWpf.Utils
{
    public class DeviceTypeList
    {
        public List<DeviceType> DeviceTypeListing { get; set; }
        public List<GenericDeviceType> GenericDeviceTypeListing { get; set; }

        public DeviceTypeList()
        {
            this.DeviceTypeListing = new List<DeviceType>();

            this.DeviceTypeListing = JsonUtils
                .JsonStr2Obj<List<DeviceType>>(EmulatorFrontendWpf.Properties.Resources.zwp_device_types);
            // Added after loading so the fallback in GetDeviceTypeFromBytes has a version 0 entry
            // to find.
            this.DeviceTypeListing.Add(new DeviceType("Classic", 0, null, null, null));

            this.GenericDeviceTypeListing = JsonUtils
                .JsonStr2Obj<List<GenericDeviceType>>(EmulatorFrontendWpf.Properties.Resources.zwp_custom_device_types);
        }

        public DeviceType GetDeviceTypeFromBytes(int version, byte generic, byte specific)
        {
            // All three values must match. For example, version 2 with generic 0x10 and specific
            // 0x01 only matches an entry that carries exactly those values.
            DeviceType dt = DeviceTypeListing.FirstOrDefault(x => x.ZWavePlusVersion == version && x.Generic.Byte == generic && x.Specific.Byte == specific);
            return dt != null ? dt : DeviceTypeListing.FirstOrDefault(x => x.IsClassic);
        }

        public GenericDeviceType GetGenericDeviceTypeFromByte(byte generic)
        {
            return GenericDeviceTypeListing.FirstOrDefault(x => x.Byte == generic);
        }

        public SpecificDeviceType GetSpecificDeviceTypeFromByte(GenericDeviceType genericDT, byte specific)
        {
            // genericDT must not be null; the result is null when no specific type has that byte.
            return genericDT.SpecificDeviceTypes.FirstOrDefault(x => x.Byte == specific);
        }

        public string GetDeviceTypeNameFromBytes(int version, byte generic, byte specific)
        {
            var dt = this.GetDeviceTypeFromBytes(version, generic, specific);

            // Null names format as empty text. If the generic byte has a name but the specific
            // byte does not, the result reads "Classic: (<generic name> - )".
            if (dt.IsClassic)
            {
                var genericDT = this.GetGenericDeviceTypeFromByte(generic);
                var specificDT = genericDT != null ? this.GetSpecificDeviceTypeFromByte(genericDT, specific) : null;

                return $"Classic: ({genericDT?.Name} - {specificDT?.Name})";
            }

            // For example, version 1 with name "Switch" gives "ZWPv1 - Switch".
            return dt.VersionName;
        }
    }

    public class DeviceType
    {
        public string Name { get; set; }
        public int ZWavePlusVersion { get; set; }
        public GenericDeviceType Generic { get; set; }
        public SpecificDeviceType Specific { get; set; }

        /// <summary>
        /// Version 0 marks a Classic device; these computed properties are kept out of the JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsClassic => (this.ZWavePlusVersion == 0);

        [JsonIgnore]
        public string ZWavePlusVersionNameShort => !this.IsClassic ? $"ZWPv{this.ZWavePlusVersion}" : "Classic";

        [JsonIgnore]
        public string ZWavePlusVersionNameLong => !this.IsClassic ? $"Z-Wave Plus V{this.ZWavePlusVersion}" : "Classic";
        [JsonIgnore]
        public string VersionName => ZWavePlusVersionNameShort + " - " + this.Name;

        public DeviceType(string name, int zwpVersion, string gdc, string sdc, XmlDeviceTypeReader dtReader)
        {
            // Removes the version prefixes and every " DT", so "Z-Wave Plus v2 - Sensor DT"
            // becomes "Sensor".
            var deviceTypeName = name;
            deviceTypeName = deviceTypeName.Replace("Z-Wave Plus v1 - ", "");
            deviceTypeName = deviceTypeName.Replace("Z-Wave Plus v2 - ", "");
            deviceTypeName = deviceTypeName.Replace(" DT", "");

            this.Name = deviceTypeName;

            this.ZWavePlusVersion = zwpVersion;

            // Bytes are resolved only for Z-Wave Plus types when a reader is given. Otherwise
            // empty Generic and Specific objects keep both properties non-null, and their bytes
            // read 0.
            if (!this.IsClassic && dtReader != null)
            {
                this.Generic = new GenericDeviceType()
                {
                    Name = gdc,
                    Byte = dtReader.GenericDeviceClassByteFromName(gdc),
                    SpecificDeviceTypes = new List<SpecificDeviceType>()
                };

                this.Specific = new SpecificDeviceType()
                {
                    Name = sdc,
                    Byte = dtReader.SpecificDeviceClassByteFromName(gdc, sdc)
                };
            }
            else
            {
                this.Generic = new GenericDeviceType();
                this.Specific = new SpecificDeviceType();
            }
        }

        /// <summary>
        /// Used when the JSON resources are deserialized, since Json.NET uses a public
        /// parameterless constructor when there is one.
        /// </summary>
        public DeviceType()
        {

        }
    }



    public class GenericDeviceType
    {
        public string Name { get; set; }
        public byte Byte { get; set; }

        [JsonIgnore]
        public string ByteStr => "0x" + this.Byte.ToString("X2");

        public List<SpecificDeviceType> SpecificDeviceTypes { get; set; }

    }

    public class SpecificDeviceType
    {
        public string Name { get; set; }
        public byte Byte { get; set; }

        [JsonIgnore]
        public string ByteStr => "0x" + this.Byte.ToString("X2");
    }
}
