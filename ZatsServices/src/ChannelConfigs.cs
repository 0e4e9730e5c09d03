namespace Zats.Services
{
    /// <summary>
    /// Channel configurations.
    /// </summary>
    public enum ChannelConfigs
    {
        /// <summary>
        /// Values 0 to 2 are set explicitly, and Ch12 is the value of an unset field.
        /// </summary>
        Ch12 = 0,
        Ch3 = 1,
        ChLR = 2
    }
}
