namespace Zats.Services
{
    /// <summary>
    /// Undefined is 0, the default of an unset value.
    /// </summary>
    public enum LongRangeChannels
    {
        Undefined = 0,
        ChannelA = 1, // Long Range Channel 1
        ChannelB = 2, // Long Range Channel 2
    }
}
