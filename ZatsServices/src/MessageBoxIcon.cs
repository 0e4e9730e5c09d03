/*
 * Lists message box icons; Asterisk, value 0, is the only member.
 */
namespace Zats.Services
{
    public enum MessageBoxIcon
    {
        Asterisk = 0
    }
}
