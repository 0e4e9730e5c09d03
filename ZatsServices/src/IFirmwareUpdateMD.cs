/*
 * Declares enabling support for a params list of Alias values, with or without an explicit version
 * byte.
 */
using ZWave.BasicApplication;
using static Zats.Services.BasicResult;

namespace Zats.Services {
    public interface IFirmwareUpdateMD {
        /// <summary>
        /// A call with no arguments binds here, because the other overload requires a version byte.
        /// </summary>
        Void EnableSupport(params Alias[] controlles);

        Void EnableSupport(byte version, params Alias[] controlles);
    }
}
