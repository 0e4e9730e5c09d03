/*
 * Color component IDs 0x00 to 0x07 with described labels; unlike the neighboring byte enums, its
 * underlying type is int.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum ColorComponentIds
    {
        [Description("0x00 Warm White")]
        WarmWhite = 0x00,

        [Description("0x01 Cold White")]
        ColdWhite = 0x01,

        [Description("0x02 Red")]
        Red = 0x02,

        [Description("0x03 Green")]
        Green = 0x03,

        [Description("0x04 Blue")]
        Blue = 0x04,

        [Description("0x05 Amber")]
        Amber = 0x05,

        [Description("0x06 Cyan")]
        Cyan = 0x06,

        [Description("0x07 Purple")]
        Purple = 0x07,
        // Names the front end uses.
        Warm = WarmWhite,
        /// <summary>
        /// Warm and Warm_white both equal WarmWhite (0x00), so either name parses to that value.
        /// </summary>
        Warm_white = WarmWhite
    }
}
