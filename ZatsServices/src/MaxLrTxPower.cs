/*
 * Stores power in tenths of dBm: dBm14 is 140, dBm20 is 200.
 */
namespace Zats.Services
{
    public enum MaxLrTxPower : short
    {
        dBm14 = 14 * 10,
        dBm20 = 20 * 10
    }
}
