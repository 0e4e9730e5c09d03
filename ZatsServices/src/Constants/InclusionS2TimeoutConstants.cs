using ZWave.Security;

namespace Zats.Services.Constants
{
    /// <summary>
    /// Including-side controller timeout constants for Z-Wave Security 2 Inclusion (S2) as defined in Table 19 of the specification
    /// </summary>
    public static class InclusionS2TimeoutConstants
    {
        /// <summary>
        /// Including-side Security 2 including timeouts
        /// </summary>
        public static class Including
        {
            /// <summary>
            /// Wait for KEX Report
            /// </summary>
            public static int KexReport => ZWave.Security.InclusionS2TimeoutConstants.Including.KexReport;

            /// <summary>
            /// Wait for Public Key Report
            /// </summary>
            public static int PublicKeyReport => ZWave.Security.InclusionS2TimeoutConstants.Including.PublicKeyReport;

            /// <summary>
            /// Wait for Network Key Get
            /// </summary>
            public static int NetworkKeyGet => ZWave.Security.InclusionS2TimeoutConstants.Including.NetworkKeyGet;

            /// <summary>
            /// Wait for Network Key Verify
            /// </summary>
            public static int NetworkKeyVerify => ZWave.Security.InclusionS2TimeoutConstants.Including.NetworkKeyVerify;

            /// <summary>
            /// Wait for Transfer End
            /// </summary>
            public static int TransferEnd => ZWave.Security.InclusionS2TimeoutConstants.Including.TransferEnd;

            /// <summary>
            /// Wait for SC Set and user input for key list
            /// </summary>
            public static int UserInputKeyList => ZWave.Security.InclusionS2TimeoutConstants.Including.UserInputKeyList;

            /// <summary>
            /// User input DSK
            /// </summary>
            public static int UserInputDsk => ZWave.Security.InclusionS2TimeoutConstants.Including.UserInputDsk;
        }

        /// <summary>
        /// Including-side Security 2 joining timeouts
        /// </summary>
        public static class Joining
        {
            /// <summary>
            /// Wait for KEX Get
            /// </summary>
            public static int KexGet => ZWave.Security.InclusionS2TimeoutConstants.Joining.KexGet;

            /// <summary>
            /// Wait for KEX Set
            /// </summary>
            public static int KexSet => ZWave.Security.InclusionS2TimeoutConstants.Joining.KexSet;

            /// <summary>
            /// (Including) Wait for public key report
            /// </summary>
            public static int PublicKeyReport => ZWave.Security.InclusionS2TimeoutConstants.Joining.PublicKeyReport;

            /// <summary>
            /// Wait for network key report
            /// </summary>
            public static int NetworkKeyReport => ZWave.Security.InclusionS2TimeoutConstants.Joining.NetworkKeyReport;

            /// <summary>
            /// Wait for Transfer End
            /// </summary>
            public static int TransferEnd => ZWave.Security.InclusionS2TimeoutConstants.Joining.TransferEnd;

            /// <summary>
            /// Wait for user input CSA during dynamic ECDH
            /// </summary>
            public static int UserInputCsa => ZWave.Security.InclusionS2TimeoutConstants.Joining.UserInputCsa;
        }
    }
}
