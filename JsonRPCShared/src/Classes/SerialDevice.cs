namespace JsonRPC.Shared.Classes
{
    /// <summary>
    /// A serial port on which the backend found a Z-Wave module.
    /// </summary>
    public class SerialDevice
    {
        /// <summary>
        /// The port name (e.g. "COM3" or "/dev/ttyACM0"), by which every call names the device.
        /// </summary>
        public string SName { get; set; }
        public string ChipSeries { get; set; }
        public string JName { get; set; }
        public string DevType { get; set; }
        public string LongName { get; set; }
        public string Library { get; set; }
    }
}
