namespace Zats.Services
{
    /// <summary>
    /// The DCDC mode (DCDC compensation).
    /// </summary>
    public enum DcdcModes
    {
        /// <summary>
        /// The DCDC auto mode.
        /// </summary>
        Auto,

        /// <summary>
        /// the DCDC bypass mode.
        /// </summary>
        ByPass,

        /// <summary>
        /// The DCDC low noise mode
        /// </summary>
        DCDCLowNoise
    }
}
