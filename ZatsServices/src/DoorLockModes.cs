/*
 * Door lock modes as bytes. A low nibble of 0x1 marks a timeout variant, and a high nibble of 0x10
 * or 0x20 selects inside or outside handles. 0xFF means secured.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum DoorLockModes : byte
    {
        [Description("0x00 Unsecured")]
        Unsecured = 0x00,

        [Description("0x01 Unsecured with timeout")]
        UnsecuredWithTimeout = 0x01,

        [Description("0x10 Unsecured for inside handles")]
        UnsecuredForInsideHandles = 0x10,

        [Description("0x11 Unsecured for inside handles with timeout")]
        UnsecuredForInsideHandlesWithTimeout = 0x11,

        [Description("0x20 Unsecured for outside handles")]
        UnsecuredForOutsideHandles = 0x20,

        [Description("0x21 Unsecured for outside handles with timeout")]
        UnsecuredForOutsideHandlesWithTimeout = 0x21,

        [Description("0xFF Secured")]
        Secured = 0xFF,
        // Names the front end uses (0xFE: state unknown).
        UnsecuredTimeout = UnsecuredWithTimeout,
        Closed = Secured,
        /// <summary>
        /// Closed and ClosedTimeout both equal Secured (0xFF), so they cannot be told apart once
        /// converted to a value.
        /// </summary>
        ClosedTimeout = Secured,
        NotAvailable = 0xFE
    }
}
