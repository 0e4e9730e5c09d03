namespace Zats.Services
{
    /// <summary>
    /// States of an assertion
    /// </summary>
    public enum AssertStates
    {
        /// <summary>
        /// None is 0, the value of an unset AssertStates field.
        /// </summary>
        None = 0,
        Completed = 1,
        Failed = 2,
        Cancelled = 3
    }
}
