namespace Zats.Services
{
    /// <summary>
    /// Security keys that can be granted.
    /// </summary>
    public enum GrantKeyType
    {
        /// <summary>
        /// These are single-bit values, e.g. Security2ClassKey0 | Security2ClassKey2 |
        /// Security0NetworkKey = 0x85.
        /// </summary>
        Security2ClassKey0 = 0x01,
        Security2ClassKey1 = 0x02,
        Security2ClassKey2 = 0x04,
        Security0NetworkKey = 0x80
    }
}
