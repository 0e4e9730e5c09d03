/*
 * Exposes settable IMessageBox and IManualService properties.
 */
using ZWave;
using ZWave.BasicApplication.Tests;

namespace Zats.Services
{
    public interface IUserInteractive
    {
        ZWave.IMessageBox MessageBox { get; set; }
        ZWave.IManualService ManualService { get; set; }

    }
}
