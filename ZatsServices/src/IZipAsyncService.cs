namespace Zats.Services
{
    /// <summary>
    /// Non-blocking operations: each returns a token that is tracked and cancelled through
    /// CancelToken, or awaited with WaitCompletedSignal.
    /// </summary>
    public interface IZipAsyncService
    {
        /// <summary>
        /// Starts an add node process.
        /// </summary>
        /// <param name="zipControllerNumber">The controller node.</param>
        /// <param name="timeoutMs">Expiration time to listen.</param>
        /// <returns>Token for tracking and cancel.</returns>
        ZipToken.AddNode AddNode(Alias zipControllerNumber, int timeoutMs);

        /// <summary>
        /// Starts an add node process.
        /// </summary>
        /// <param name="zipControllerNumber">The controller node.</param>
        /// <param name="mode">Add mode to be use.</param>
        /// <param name="timeoutMs">Expiration time to listen.</param>
        /// <returns>Token for tracking and cancel.</returns>
        ZipToken.AddNode AddNode(Alias zipControllerNumber, Modes mode, int timeoutMs);

        /// <summary>
        /// Starts an add node process.
        /// </summary>
        /// <param name="zipControllerNumber">The controller node.</param>
        /// <param name="mode">Add mode to be use.</param>
        /// <param name="GrantSecurities">List of security that will be granted in the request_grant</param>
        /// <param name="timeoutMs">Expiration time to listen.</param>
        /// <returns>Token for tracking and cancel.</returns>
        ZipToken.AddNode AddNode(Alias zipControllerNumber, Modes mode, SecuritySchemes[] GrantSecurities, int timeoutMs);

        /// <summary>
        /// Starts an add node process.
        /// </summary>
        /// <param name="zipControllerNumber">The controller node.</param>
        /// <param name="mode">Add mode to be use.</param>
        /// <param name="timeoutMs">Expiration time to listen.</param>
        /// <param name="Txo">Options of transmit.</param>
        /// <returns>Token for tracking and cancel.</returns>
        ZipToken.AddNode AddNode(Alias zipControllerNumber, Modes mode, int timeoutMs, TransmitOptions Txo);

        /// <summary>
        /// The DSK is given as an int here; the overloads below take it as a byte array.
        /// </summary>
        ZipToken.AddNode AddNodeWithDSK(Alias zipControllerNumber, Modes mode, int dsk, int timeoutMs);
        ZipToken.AddNode AddNodeWithDSK(Alias zipControllerNumber, Modes mode, byte[] dsk, int timeoutMs);
        /// <summary>
        /// grantedSchemes lists the security schemes granted during inclusion.
        /// </summary>
        ZipToken.AddNode AddNodeWithDSK(Alias zipControllerNumber, Modes mode, byte[] dsk, SecuritySchemes[] grantedSchemes, int timeoutMs);
        /// <summary>
        /// Adds transmit options to the DSK inclusion.
        /// </summary>
        ZipToken.AddNode AddNodeWithDSK(Alias zipControllerNumber, Modes mode, byte[] dsk, SecuritySchemes[] GrantSecurities, int timeoutMs, TransmitOptions Txo);

        /// <summary>
        /// Add a token to listening to a specified packet.
        /// </summary>
        /// <param name="zipSenderNumber">Device sending the packet.</param>
        /// <param name="expectedPacket">Packet to listen.</param>
        /// <param name="timeoutMs">Set timeout in ms to stop listen for this packet (default 10000). May not be longer as the ZATS_Receive_timeout.</param>
        ZipToken.ExpectData ExpectData(Alias zipSenderNumber, byte[] expectedPacket, int timeoutMs, int hitCount);

        /// <summary>
        /// Add a token to listening to a specified packet.
        /// </summary>
        /// <param name="zipSenderNumber">Device sending the packet.</param>
        /// <param name="expectedPacket">Packet to listen.</param>
        /// <param name="timeoutMs">Set timeout in ms to stop listen for this packet (default 10000). May not be longer as the ZATS_Receive_timeout.</param>
        ZipToken.ExpectData ExpectData(Alias zipSenderNumber, byte[] expectedPacket, int timeoutMs);

        /// <summary>
        /// Starts a remove node process.
        /// </summary>
        /// <param name="zipControllerNumber">The controller node.</param>
        /// <param name="mode">Add mode to be use.</param>
        /// <param name="timeoutMs">Expiration time to listen.</param>
        /// <returns>Token for tracking and cancel.</returns>
        ZipToken.RemoveNode RemoveNode(Alias zipControllerNumber, Modes mode, int timeoutMs);

        /// <summary>
        /// Reset the ping count of all endpoints.
        /// </summary>
        void ResetAllPing();

        /// <summary>
        /// Sends a packet to a device.
        /// </summary>
        /// <param name="zipReceiverNumber">The device to send to.</param>
        /// <param name="packet">The packet to send.</param>
        /// <returns>Token for tracking and cancel.</returns>
        ZipToken.SendData SendData(Alias zipReceiverNumber, byte[] packet);

        /// <summary>
        /// Sends a packet to a device.
        /// </summary>
        /// <param name="zipReceiverNumber">The device to send to.</param>
        /// <param name="packet">The packet to send.</param>
        /// <param name="timeout">Timeout in ms.</param>
        /// <returns>Token for tracking and cancel.</returns>
        ZipToken.SendData SendData(Alias zipReceiverNumber, byte[] packet, int timeout);

        /// <summary>
        /// Sends a packet to a device.
        /// </summary>
        /// <param name="zipReceiverNumber">The device to send to.</param>
        /// <param name="packet">The packet to send.</param>
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="isNoAck">Indication that no ack is requested.</param>
        /// <returns>Token for tracking and cancel.</returns>
        ZipToken.SendData SendData(Alias zipReceiverNumber, byte[] packet, int timeout, bool isNoAck);

        /// <summary>
        /// Change LearnMode to adding or removing in order to handle adding and removing Nodes with timeout option.
        /// </summary>
        /// <param name="zipControllerNumber"> The Zip controller.</param>
        /// <param name="mode"> Adding or Removing.</param>
        /// <param name="timeoutMs"> The timeout of the listen.</param>
        /// <returns>The newly created token.</returns>
        ZipToken.LearnMode SetLearnMode(Alias zipControllerNumber, LearnModes mode, int timeoutMs);

        /// <summary>
        /// Send unique custom values for DSK/CSA test.
        /// </summary>
        /// <param name="dsk">Device Specific Key for test purpouse.</param>
        /// <param name="csa">Custom Security Array for test purpouse (It is send after an external dsk request and are ignored during QR code usage).</param>
        void SetTestInclusionValues(byte[] dsk, byte[] csa);

        /// <summary>
        /// Send unique custom values for DSK/CSA test.
        /// </summary>
        /// <param name="dsk">Device Specific Key for test purpouse.</param>
        void SetTestInclusionValues(byte[] dsk);

        /// <summary>
        /// Send unique custom values for DSK/CSA test and indicate if the dsk was confirmed in the Key determination phase.
        /// </summary>
        /// <param name="dsk">Device Specific Key for test purpouse.</param>
        /// <param name="csa">Custom Security Array for test purpouse (It is send after an external dsk request and are ignored during QR code usage).</param>
        /// <param name="isKexReportConfirmed">Indication if the dsk was confirmed for S2 key derivation.</param>
        void SetTestInclusionValues(byte[] dsk, byte[] csa, bool isKexReportConfirmed);

        /// <summary>
        /// Send a ping to a device. The device will start to answer immediatly.
        /// </summary>
        /// <param name="zipDeviceNumber">The Node you would like to check."/></param>
        /// <param name="timeoutMs">Timeout in ms.</param>
        /// <param name="intervalMs">The interval between ping counts in milliseconds.</param>
        void StartPing(Alias zipDeviceNumber, int timeoutMs, int intervalMs);

        /// <summary>
        /// Send a ping to a device. The device will start to answer immediatly.
        /// </summary>
        /// <param name="ipAddress">The IP address of the device you would like to check."/></param>
        /// <param name="timeoutMs">Timeout in ms.</param>
        /// <param name="intervalMs">The interval between ping counts in milliseconds.</param>
        void StartPing(System.Net.IPAddress ipAddress, int timeoutMs, int intervalMs);

        /// <summary>
        /// Stops all ping from a scpecific device.
        /// </summary>
        /// <param name="ipAddress">The IP address of the device you would like to stop pinging.</param>
        ZipResult.Ping StopPing(System.Net.IPAddress ipAddress);

        /// <summary>
        /// Stops all ping from a scpecific device.
        /// </summary>
        /// <param name="zipDeviceNumber">The device you would like to stop pinging.</param>
        ZipResult.Ping StopPing(Alias zipDeviceNumber);

        /// <summary>
        /// Wait for a signal for a certain time of a token.
        /// </summary>
        /// <param name="token">Token to hold</param>
        bool WaitCompletedSignal(_ActionToken token);

        /// <summary>
        /// Wait for a ping to be started.
        /// </summary>
        /// <param name="ipAddress">The IP address of the device you would like to check.</param>
        /// <param name="timeoutMs">The time that we will wait for the ping to start.</param>
        bool WaitForPingStart(System.Net.IPAddress ipAddress, int timeoutMs);

        /// <summary>
        /// Wait for a ping to be started.
        /// </summary>
        /// <param name="zipDeviceNumber">The device you would like to check.</param>
        /// <param name="timeoutMs">The time that we will wait for the ping to start.</param>
        bool WaitForPingStart(Alias zipDeviceNumber, int timeoutMs);

        /// <summary>
        /// Cancel a token.
        /// </summary>
        /// <param name="zipReceiverNumber">The device the token is on.</param>
        /// <param name="token">The token we want to cancel.</param>
        void CancelToken(Alias zipReceiverNumber, _ActionToken token);
        /// <summary>
        /// Cancels every token in tokenArray on ZipUnsol, such as the array returned by
        /// AddUnsolInclusionSupport.
        /// </summary>
        void CancelTokenArray(Alias ZipUnsol, ZipToken.Void[] tokenArray);
    }
}
