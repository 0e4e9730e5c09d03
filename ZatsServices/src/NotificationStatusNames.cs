/*
 * Names the two one-byte states for unsolicited notification reports, 0 for disabled and 255 for
 * enabled, and adds two shorter alias names that share those same values.
 */
namespace Zats.Services
{
    using System.ComponentModel;
    public enum NotificationStatusNames : byte
    {
        [Description("0x00 Unsolicited Reports disabled")]
        UnsolicitedReportsDisabled = 0,
        [Description("0xFF Unsolicited Reports enabled")]
        UnsolicitedReportsEnabled = 255,
        // Names the front end uses.
        Active = UnsolicitedReportsEnabled,
        /// <summary>
        /// Active and Idle hold the same numbers as the two members above and carry no Description.
        /// Since two names share each value, ToString returns only one of them, and .NET does not
        /// fix which, while Enum.Parse accepts either name.
        /// </summary>
        Idle = UnsolicitedReportsDisabled
    }
}
