/*
 * Lists button sets for a message box; OKCancel, value 0, is the default.
 */
namespace Zats.Services
{
    public enum MessageBoxButtons
    {
        OKCancel = 0,
        OK = 1,
        YesNo = 2,
        OpenCancel = 3
    }
}
