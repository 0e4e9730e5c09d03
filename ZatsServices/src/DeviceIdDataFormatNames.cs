/*
 * Byte codes for how a device ID is encoded: UTF8 text (0x00) or binary (0x01).
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum DeviceIdDataFormatNames : byte
    {
        [Description("0x00 UTF8")]
        UTF8 = 0x00,

        [Description("0x01 Binary")]
        Binary = 0x01,
        // Names the front end uses.
        UTF8EncodingDataFormat = UTF8
    }
}
