/*
 * Holds mutable options for an inclusion run: timeouts, granted and requested security schemes,
 * join CSA and DSK bytes, interactive and cancel flags, lifeline setup and include mode. Clear
 * sets all twelve properties back to the values a new instance starts with, so one instance can be
 * reused between runs.
 */
using ZWave;
using ZWave.BasicApplication;
using ZWave.Enums;

namespace Zats.Services
{
    public class IncludeSettings : IIncludeSettings
    {
        
        /// <summary>
        /// Nullable, so "not set" is kept apart from any number; both timeouts return to null on
        /// Clear.
        /// </summary>
        public int? TimeoutMs
        {
            get;
            set;
        }

        public bool CancelDSKInputDialog
        {
            get;
            set;
        }

        public bool CancelGrantedSchemes
        {
            get;
            set;
        }

        public SecuritySchemes[] GrantedSchemes
        {
            get;
            set;
        }

        public SecuritySchemes[] RequestedSchemes
        {
            get;
            set;
        }

        public byte[] JoinCSA
        {
            get;
            set;
        }

        public byte[] JoinDSK
        {
            get;
            set;
        }

        public bool IsInteractiveMode
        {
            get;
            set;
        }

        public bool SkipSmartStartLR
        {
            get;
            set;
        }

        /// <summary>
        /// This default and IncludeMode's default below must match what Clear assigns, or a cleared
        /// instance would differ from a new one.
        /// </summary>
        public SetupNodeLifelineSettings SetupNodeLifelineSettings
        {
            get;
            set;
        } = SetupNodeLifelineSettings.DisableAutoSisOnly;

        public int? InclusionControllerInitiateRequestTimeoutMs
        {
            get;
            set;
        }

        /// <summary>
        /// Each property is reset here, including IncludeMode, which is declared after this method.
        /// </summary>
        public void Clear()
        {
            this.IsInteractiveMode = false;
            this.CancelDSKInputDialog = false;
            this.CancelGrantedSchemes = false;
            this.GrantedSchemes = null;
            this.RequestedSchemes = null;
            this.JoinCSA = null;
            this.JoinDSK = null;
            this.SkipSmartStartLR = false;
            this.SetupNodeLifelineSettings = SetupNodeLifelineSettings.DisableAutoSisOnly;
            this.TimeoutMs = null;
            this.InclusionControllerInitiateRequestTimeoutMs = null;
            this.IncludeMode = Modes.NodeAny;
        }

        public Modes IncludeMode { get; set; } = Modes.NodeAny;
    }
}
