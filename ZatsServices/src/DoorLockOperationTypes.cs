/*
 * Door lock operation types as byte flags; ConstantOperation | TimedOperation gives 0x03, a value
 * with no name.
 */
using System;
using System.ComponentModel;

namespace Zats.Services
{
    [Flags]
    public enum DoorLockOperationTypes : byte
    {
        [Description("0x01 Constant operation")]
        ConstantOperation = 0x01,

        [Description("0x02 Timed operation")]
        TimedOperation = 0x02,
        // Names the front end uses.
        Constant = ConstantOperation,
        Timed = TimedOperation
    }
}
