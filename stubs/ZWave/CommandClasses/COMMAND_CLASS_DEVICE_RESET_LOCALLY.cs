// Stand-in for the maker's Z-Wave library: the generated message of the Device Reset Locally command class (0x5A).
using System.Collections.Generic;

public class COMMAND_CLASS_DEVICE_RESET_LOCALLY
{
    public const byte COMMAND_CLASS = 0x5A;
    public const byte DEVICE_RESET_LOCALLY_VERSION = 0x01;

    public class DEVICE_RESET_LOCALLY_NOTIFICATION // 0x01
    {
        public const byte ID = 0x01;

        public static implicit operator byte[](DEVICE_RESET_LOCALLY_NOTIFICATION command)
        {
            List<byte> data = new List<byte>();
            data.Add(COMMAND_CLASS);
            data.Add(ID);
            return data.ToArray();
        }
    }
}
