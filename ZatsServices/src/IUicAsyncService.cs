/*
 * Declares UIC operations that return UicToken objects instead of UicResult values: data
 * expectations keyed by topic, UNID or endpoint, plus inclusion by DSK and exclusion.
 */
using ZWave;
using ZWave.UicApplication.NetCore.Tests;

namespace Zats.Services
{
    public interface IUicAsyncService
    {
        UicToken.ExpectData ExpectData(Alias uicDeviceNumber, string topic, int timeoutMs);
        UicToken.ExpectData ExpectDataByUnId(Alias uicDeviceNumber, string topic, int timeoutMs);
        UicToken.ExpectData ExpectDataByUnIdAndEp(Alias uicDeviceNumber, string topic, string ep, int timeoutMs);
        /// <summary>
        /// Adds a count to the endpoint form above.
        /// </summary>
        UicToken.ExpectData ExpectDataByUnIdAndEp(Alias uicDeviceNumber, string topic, string ep, int timeoutMs, int count);
        UicToken.Inclusion IncludeNode(Alias uicDeviceNumber, byte[] dsk, int timeoutMs);
        UicToken.Exclusion ExcludeNode(Alias uicDeviceNumber, Alias zwaveEndDevice, int timeoutMs);
        /// <summary>
        /// Takes no device Alias, only topic, endpoint and timeout.
        /// </summary>
        UicToken.ExpectData ExpectDataByEp(string topic, string ep, int timeoutMs);
    }
}
