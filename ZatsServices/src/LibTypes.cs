/*
 * Gives numeric codes for library and test application types. Explicit values restart the count,
 * so some members follow on from the last explicit value.
 */
namespace Zats.Services
{
    public enum LibTypes
    {
        // 7.11
        NoLib = 0,
        ControllerStaticLib,
        ControllerPortableLib,
        SlaveEnhancedLib,
        SlaveSysTestLib = 12,
        // 6.51
        SlaveLib = 4,
        /// <summary>
        /// Counting resumes from SlaveLib = 4, giving 5, 6 and 7 here.
        /// </summary>
        InstallerLib,
        SlaveRoutingLib,
        ControllerBridgeLib,

        // Test application lib types
        DoorLockKeyPad = 0x20,
        LEDBulb = 0x26,
        ZnifferPTI = 0x27,
        PowerStrip = 0x21,
        SensorPIR = 0x22,
        SwitchOnOff = 0x23,
        WallController = 0x24,
        MultilevelSensor = 0x29,
        RailTest = 0x25,
        Slave = 0x64,
        Controller = 0x65,
        Sample = 0x66,
        /// <summary>
        /// SlaveAll shares the value 7 with ControllerBridgeLib, so ToString may give either name.
        /// </summary>
        SlaveAll = 0x07,
        Thermostat = 0x28,
        MultilevelSwitch = 0x2A
    }
}
