namespace Zats.Services
{
    /// <summary>
    /// Device type.
    /// </summary>
    public enum GenericTypes
    {
        /// <summary>
        /// Controller
        /// </summary>
        GENERIC_CONTROLLER = 0x01,

        /// <summary>
        /// Static controller
        /// </summary>
        STATIC_CONTROLLER = 0x02,

        /// <summary>
        /// Audio/Video controller
        /// </summary>
        AV_CONTROL_POINT = 0x03,

        /// <summary>
        /// Notification sensor
        /// </summary>
        SENSOR_NOTIFICATION = 0x07,

        /// <summary>
        /// Thermostat
        /// </summary>
        THERMOSTAT = 0x08,

        /// <summary>
        /// Repeater slave
        /// </summary>
        REPEATER_SLAVE = 0x0F,

        /// <summary>
        /// Binary switch
        /// </summary>
        SWITCH_BINARY = 0x10,

        /// <summary>
        /// Multilevel switch
        /// </summary>
        SWITCH_MULTILEVEL = 0x11,

        /// <summary>
        /// Wall controller
        /// </summary>
        WALL_CONTROLLER = 0x18,

        /// <summary>
        /// Binary sensor
        /// </summary>
        SENSOR_BINARY = 0x20,

        /// <summary>
        /// Multilevel sensor
        /// </summary>
        SENSOR_MULTILEVEL = 0x21,

        /// <summary>
        /// Meter
        /// </summary>
        METER = 0x31,

        /// <summary>
        /// Entry control
        /// </summary>
        ENTRY_CONTROL = 0x40,
    }
}
