/*
 * Entry Control data types as bytes, from none (0x00) to MD5 (0x03).
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum EntryControlDataTypeNames : byte
    {
        [Description("0x00 NA")]
        NA = 0x00,

        [Description("0x01 RAW")]
        RAW = 0x01,

        [Description("0x02 ASCII")]
        ASCII = 0x02,

        [Description("0x03 MD5")]
        MD5 = 0x03,
        // Names the front end uses.
        None = NA,
        /// <summary>
        /// Status aliases RAW (0x01), as None aliases NA (0x00).
        /// </summary>
        Status = RAW
    }
}
