/*
 * Carries two settable flags: whether to append a newline, and whether to use the Windows style.
 */
namespace Zats.Services
{
    public class CommSettings
    {
        public bool AppendNewLine { get; set; }
        public bool WindowsStyleNewLine { get; set; }
    }
}
