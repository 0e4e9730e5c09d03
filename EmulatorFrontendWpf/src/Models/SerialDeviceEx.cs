/*
 * Extends a serial device description with an in-use flag and the display values derived from it,
 * none of which are written to JSON.
 */
using JsonRPC.Shared.Classes;
using Newtonsoft.Json;

namespace EmulatorFrontendWpf.Models
{
    public class SerialDeviceEx : SerialDevice
    {
        /// <summary>
        /// True if port is in use by this framework.
        /// </summary>
        [JsonIgnore]
        public bool IsConnected { get; set; }

        [JsonIgnore]
        public string ConnectionStateString
        {
            get
            {
                // Display text for the flag: "In Use" when connected, "Available" otherwise.
                return this.IsConnected ? "In Use" : "Available";
            }
        }

        [JsonIgnore]
        public bool IsSelectable
        {
            get
            {
                return !this.IsConnected;
            }
        }

        public SerialDeviceEx()
        {
        }

        /// <summary>
        /// Copies the identifying fields of dev; with a null dev every field keeps its default and
        /// IsConnected stays false.
        /// </summary>
        public SerialDeviceEx(SerialDevice dev)
        {
            if (dev is not null)
            {
                this.SName = dev.SName;
                this.ChipSeries = dev.ChipSeries;
                this.JName = dev.JName;
                this.DevType = dev.DevType;
                this.LongName = dev.LongName;
                this.Library = dev.Library;
            }
        }


    }
}
