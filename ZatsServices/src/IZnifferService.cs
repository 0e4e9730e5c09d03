namespace Zats.Services
{
    /// <summary>
    /// Zniffer capture and decoding; collect and expect calls return tokens cancelled with
    /// CancelToken.
    /// </summary>
    public interface IZnifferService
    {
        /// <summary>
        /// Collect all Data heard by the Zniffer if not waiting, regardless of destination.
        /// </summary>
        ZnifferToken.CollectData CollectData();

        /// <summary>
        /// Collect Data of Device heard by the Zniffer.
        /// </summary>
        /// <param name="znifferDevice">Device which the Zniffer is listening for.</param>
        ZnifferToken.CollectData CollectData(Alias znifferDevice);

        /// <summary>
        /// Collect all Data heard by the Zniffer if not waiting, regardless of destination.
        /// </summary>
        /// <param name="timeoutMs">Timeout Collecting data if nothing heard, in ms.</param>
        ZnifferToken.CollectData CollectData(int timeoutMs);

        /// <summary>
        /// Collect Data of Device heard by the Zniffer.
        /// </summary>
        /// <param name="znifferDevice">Device which the Zniffer is listening for.</param>
        /// <param name="timeoutMs">Timeout Collecting data if nothing heard, in ms.</param>
        ZnifferToken.CollectData CollectData(Alias znifferDevice, int timeoutMs);

        /// <summary>
        /// Wait and validate packet (bytes of command class + command and parameters) was received by the Zniffer.
        /// </summary>
        /// <param name="timeoutMs">Timeout Expecting data if nothing heard, in ms.</param>
        ZnifferToken.ExpectData ExpectData(int timeoutMs);

        /// <summary>
        /// Wait and validate packet (bytes of command class + command and parameters) was received by the Zniffer - from a specific node.
        /// </summary>
        /// <param name="znifferDevice">Device which the Zniffer is listening for.</param>
        /// <param name="timeoutMs">Timeout Expecting data if nothing heard, in ms.</param>
        ZnifferToken.ExpectData ExpectData(Alias znifferDevice, int timeoutMs);

        /// <summary>
        /// Set the security network key (16 bytes) on the Zniffer.
        /// </summary>
        /// <param name="networkKey">Class B or Class A Security network key. 16 bytes at offset 0.</param>
        void SetSecurityNetworkKey(byte[] networkKey);

        /// <summary>
        /// Set the security network key (16 bytes) on the Zniffer.
        /// </summary>
        /// <param name="networkKey">Class B or Class A Security network key. 16 bytes at offset 0.</param>
        /// <param name="isTemp">Indication that the provided network key shall not persist when the Z-Wave tool is closed.</param>
        void SetSecurityNetworkKey(byte[] networkKey, bool isTemp);

        /// <summary>
        /// Set the security network key S2 (16 bytes) on the Zniffer.
        /// </summary>
        /// <param name="networkKeyS2">Class S2 Security network key. 16 bytes at offset 0.</param>
        void SetSecurityNetworkKeyS2(byte[] networkKeyS2);

        /// <summary>
        /// Is connected to the Zniffer
        /// </summary>
        bool IsConnected();

        /// <summary>
        /// Sets the Zniffer decoding mode to unsecure or secure (s2). 
        /// Decoding mode can not be changed while the Zniffer is in the middle of decoding.
        /// </summary>
        /// <param name="isSecure">Secure mode indication.</param>
        void SetSecuritySupport(bool isSecure);

        /// <value>
        /// Get and set the application settings.
        /// </value>
        ServiceSettings Settings { get; set; }

        /// <summary>
        /// Cancels a collect or expect token.
        /// </summary>
        void CancelToken(_ActionToken token);
        /// <summary>
        /// Restarts the Zniffer listeners.
        /// </summary>
        void RestartListeners();
    }
}
