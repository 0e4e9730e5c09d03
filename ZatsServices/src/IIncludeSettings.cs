/*
 * Declares inclusion settings as settable properties, covering timeouts, DSK and CSA bytes,
 * requested and granted schemes, and flags. Clear resets the settings.
 */
using ZWave;
using ZWave.Enums;
using ZWave.Security;

namespace Zats.Services
{
    public interface IIncludeSettings
    {
        /// <summary>
        /// Nullable, so null is a valid value distinct from any timeout.
        /// </summary>
        int? TimeoutMs { get; set; }

        byte[] JoinDSK { get; set; }

        byte[] JoinCSA { get; set; }

        bool CancelDSKInputDialog { get; set; }

        bool CancelGrantedSchemes { get; set; }

        /// <summary>
        /// Granted and requested schemes are kept as separate arrays.
        /// </summary>
        SecuritySchemes[] GrantedSchemes { get; set; }

        SecuritySchemes[] RequestedSchemes { get; set; }

        bool IsInteractiveMode { get; set; }

        bool SkipSmartStartLR { get; set; }

        int? InclusionControllerInitiateRequestTimeoutMs { get; set; }

        SetupNodeLifelineSettings SetupNodeLifelineSettings { get; set; }

        Modes IncludeMode { get; set; }

        void Clear();
    }
}
