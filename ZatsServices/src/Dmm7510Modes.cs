namespace Zats.Services
{
    /// <summary>
    /// Measurement modes of the DMM7510 multimeter.
    /// </summary>
    public enum Dmm7510Modes
    {
        /// <summary>
        /// It is the only member and is 0, so an unset field already selects it.
        /// </summary>
        Current100mV = 0
    }
}
