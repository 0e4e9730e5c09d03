namespace Zats.Services
{
    /// <summary>
    /// Command class IDs
    /// </summary>
    public enum CommandClassIdNames : byte
    {
        /// <summary>
        /// Command Class IR Repeater
        /// </summary>
        IrRepeaterCC = 0XA0,

        /// <summary>
        /// Command Class Wake Up
        /// </summary>
        WakeUpCC = 0x84,

        /// <summary>
        /// Command Class Notification
        /// </summary>
        NotificationCC = 0x71,

        /// <summary>
        /// Command Class - Battery
        /// </summary>
        BatteryCC = 0x80,

        /// <summary>
        /// Command Class CENTRAL_SCENE
        /// </summary>
        CentralScene = 0x5B,

        /// <summary>
        /// Command Class DEVICE_RESET_LOCALLY
        /// </summary>
        DeviceResetLocally = 0x5A,

        /// <summary>
        /// Command Class Entry Control 
        /// </summary>
        EntryControl = 0x6F,
    }
}
