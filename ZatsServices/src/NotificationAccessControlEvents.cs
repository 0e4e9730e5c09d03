/*
 * Names each one-byte access-control notification event code and gives it a Description attribute
 * whose text begins with the code in hex, followed by a readable label. The values are fixed
 * constants, so a byte can be turned into a member by a cast, and the label can be read back
 * through the Description attribute by reflection. Lock and unlock events come first, then keypad
 * and user-code events, then door and window states, and a separate block holds barrier events.
 */
using System.ComponentModel;
namespace Zats.Services
{
    /// <summary>
    /// Backed by byte, so every member must lie in 0 to 255. The default value is 0, which is
    /// StateIdle, so an unset field of this type reads as idle.
    /// </summary>
    public enum NotificationAccessControlEvents : byte
    {
        /// <summary>
        /// Each Description repeats the member's value in hex ahead of its label, as 0x0B beside 11
        /// for LockJammed. When adding a member, keep that prefix equal to the number assigned.
        /// </summary>
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Manual lock operation")]
        ManualLockOperation = 1,
        [Description("0x02 Manual unlock operation")]
        ManualUnlockOperation = 2,
        [Description("0x03 RF lock operation")]
        RfLockOperation = 3,
        [Description("0x04 RF unlock operation")]
        RfUnlockOperation = 4,
        [Description("0x05 Keypad lock operation")]
        KeypadLockOperation = 5,
        [Description("0x06 Keypad unlock operation")]
        KeypadUnlockOperation = 6,
        [Description("0x07 Manual not fully locked operation")]
        ManualNotFullyLockedOperation = 7,
        [Description("0x08 RF not fully locked operation")]
        RfNotFullyLockedOperation = 8,
        [Description("0x09 Auto lock locked operation")]
        AutoLockLockedOperation = 9,
        [Description("0x0A Auto lock not fully locked operation")]
        AutoLockNotFullyLockedOperation = 10,
        [Description("0x0B Lock jammed")]
        LockJammed = 11,
        [Description("0x0C All user codes deleted")]
        AllUserCodesDeleted = 12,
        [Description("0x0D Single user code deleted")]
        SingleUserCodeDeleted = 13,
        [Description("0x0E New user code added")]
        NewUserCodeAdded = 14,
        [Description("0x0F New user code not added due to duplicate code")]
        NewUserCodeNotAddedDueToDuplicateCode = 15,
        [Description("0x10 Keypad temporary disabled")]
        KeypadTemporaryDisabled = 16,
        [Description("0x11 Keypad busy")]
        KeypadBusy = 17,
        [Description("0x12 New program code entered")]
        NewProgramCodeEntered = 18,
        [Description("0x13 Manually enter user access code exceeds code limit")]
        ManuallyEnterUserAccesCodeExceedsCodeLimit = 19,
        [Description("0x14 Unlock by RF with invalid user code")]
        UnlockByRfWithInvalidUserCode = 20,
        [Description("0x15 Locked by RF with invalid user code")]
        LockedByRfWithInvalidUserCode = 21,
        [Description("0x16 Window / door is open")]
        WindowOrDoorIsOpen = 22,
        [Description("0x17 Window / door is closed")]
        WindowOrDoorIsClosed = 23,
        [Description("0x18 Window / door handle is open")]
        WindowOrDoorHandleIsOpen = 24,
        [Description("0x19 Window / door handle is closed")]
        WindowOrDoorHandleIsClosed = 25,
        /// <summary>
        /// Values jump from 25 (0x19) to 32 (0x20). A byte such as 26 cast to this type names no
        /// member, so Enum.IsDefined returns false for it and ToString gives "26".
        /// </summary>
        [Description("0x20 Messaging User Code entered via keypad")]
        MessagingUserCodeEnteredViaKeypad = 0x20,
        /// <summary>
        /// Barrier events take their own block, from 64 (0x40) to 76 (0x4C). The values are written
        /// in decimal while each description gives the hex, as 64 beside 0x40.
        /// </summary>
        [Description("0x40 Barrier performing initialization process")]
        BarrierPerformingInitializationProcess = 64,
        [Description("0x41 Barrier operation force has been exceeded")]
        BarrierOperationForceHasBeenExceeded = 65,
        [Description("0x42 Barrier motor has exceed manufacturers operational time limit")]
        BarrierMotorHasExceededManufacturersOperationalTimeLimit = 66,
        [Description("0x43 Barrier operation has exceed physical mechanical limits")]
        BarrierOperationHasExceededPhysicalMechanicalLimits = 67,
        [Description("0x44 Barrier unable to perform requested operation due to UL requirements")]
        BarrierUnableToPerformRequestedOperationDueToULRequirements = 68,
        [Description("0x45 Barrier unattended operation has been disabled per UL requirements")]
        BarrierUnattendedOperationHasBeenDisabledPerULRequirements = 69,
        [Description("0x46 Barrier failed to perform requested operation (device malfunction)")]
        BarrierFailedToPerformRequestedOperation_DeviceMalfunction = 70,
        [Description("0x47 Barrier vacation mode")]
        BarrierVacationMode = 71,
        [Description("0x48 Barrier safety beam obstacle")]
        BarrierSafetyBeamObstacle = 72,
        [Description("0x49 Barrier sensor not detected (supervision error)")]
        BarrierSensorNotDetected_SupervisoryError = 73,
        [Description("0x4A Barrier sensor low battery warning")]
        BarrierSensorLowBatteryWarning = 74,
        [Description("0x4B Barrier detected short in wall station wires")]
        BarrierDetectedShortInWallStationWires = 75,
        [Description("0x4C Barrier associated with non Z-Wave remote control")]
        BarrierAssociatedWithNonZWaveRemoteControl = 76,
        /// <summary>
        /// 254 (0xFE) is an ordinary member of the enum. Casting a byte with no member keeps the
        /// raw number and does not turn into this value.
        /// </summary>
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
