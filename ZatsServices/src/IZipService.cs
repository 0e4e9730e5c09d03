namespace Zats.Services
{
    /// <summary>
    /// Blocking operations that wait for the result and return a ZipResult.
    /// </summary>
    public interface IZipService
    {
        /// <summary>
        /// Start learn mode which triggers a learn process.
        /// </summary>
        /// <param name="zipControllerNumber">The Zip controller</param>
        /// <param name="deviceNumber">The Zip Endpoint to be used in the create node mask.</param>
        /// <param name="mode">The mode to include.</param>
        /// <param name="GrantSchemes">List of granted security schemes that will be used with QR codes.</param>
        /// <param name="timeoutMs">Timeout in ms. Default 10000. May not be longer as the ZATS_Receive_timeout.</param>
        ZipResult.AddNode AddNode(Alias zipControllerNumber, Alias deviceNumber, Modes mode, SecuritySchemes[] GrantSchemes, int timeoutMs);
        /// <summary>
        /// Same as the overload above, without granted schemes.
        /// </summary>
        ZipResult.AddNode AddNode(Alias zipControllerNumber, Alias deviceNumber, Modes mode, int timeoutMs);
        /// <summary>
        /// Uses default mode and timeout.
        /// </summary>
        ZipResult.AddNode AddNode(Alias zipControllerNumber, Alias deviceNumber);
        /// <summary>
        /// Includes a secondary controller using a DSK in the CSA flow; the DSK is given as bytes
        /// or as an int array in the overloads that follow.
        /// </summary>
        ZipResult.AddNode AddNodeWithCsaDSK(Alias zipControllerNumber, Alias secondaryControllerNumber, Modes mode, byte[] zipDsk, int timeoutMs);
        ZipResult.AddNode AddNodeWithCsaDSK(Alias zipControllerNumber, Alias secondaryControllerNumber, int[] zipDsk);
        ZipResult.AddNode AddNodeWithCsaDSK(Alias zipControllerNumber, Alias secondaryControllerNumber, Modes mode, int[] zipDsk, int timeoutMs);
        ZipResult.AddNode AddNodeWithCsaDSK(Alias zipControllerNumber, Alias secondaryControllerNumber, byte[] zipDsk);
        ZipResult.AddNode AddNodeWithCsaDSK(Alias zipControllerNumber, Alias secondaryControllerNumber, Modes mode, byte[] zipDsk, SecuritySchemes[] GrantSchemes, int timeoutMs);
        /// <summary>
        /// Overloads differ in how the DSK is given (absent, bytes or int) and whether mode,
        /// timeout and granted schemes are set.
        /// </summary>
        ZipResult.AddNode AddNodeWithDSK(Alias zipControllerNumber, Alias deviceNumber);
        ZipResult.AddNode AddNodeWithDSK(Alias zipControllerNumber, Alias deviceNumber, Modes mode, int timeoutMs);
        ZipResult.AddNode AddNodeWithDSK(Alias zipControllerNumber, Alias deviceNumber, Modes mode, byte[] dsk, int timeoutMs);
        ZipResult.AddNode AddNodeWithDSK(Alias zipControllerNumber, Alias deviceNumber, byte[] dsk);
        ZipResult.AddNode AddNodeWithDSK(Alias zipControllerNumber, Alias deviceNumber, int dsk);
        ZipResult.AddNode AddNodeWithDSK(Alias zipControllerNumber, Alias deviceNumber, Modes mode, int dsk, int timeoutMs);
        ZipResult.AddNode AddNodeWithDSK(Alias zipControllerNumber, Alias deviceNumber, Modes mode, byte[] dsk, SecuritySchemes[] GrantSchemes, int timeoutMs);

        /// <summary>
        /// Start a NW learn on Gateway, this will include by NW.
        /// </summary>
        /// <param name="zipControllerNumber">The Zip Controller</param>
        /// <param name="zipControllerUnsolicitedNumber">The Unsolicited destination.</param>
        /// <param name="deviceNumber">The Zip Endpoint to be used in the create node mask.</param>
        /// <param name="mode">The Controller role.</param>
        /// <param name="GrantSchemes">List of granted security schemes that will be used with QR codes.</param>
        /// <param name="timeoutMs">Timeout in ms. Default 10000. May not be longer as the ZATS_Receive_timeout.</param>
        ZipResult.AddNode IncludeNode(Alias zipControllerNumber, Alias zipControllerUnsolicitedNumber, Alias deviceNumber, Modes mode, SecuritySchemes[] GrantSchemes, int timeoutMs);
        /// <summary>
        /// Same as IncludeNode above, without granted schemes.
        /// </summary>
        ZipResult.AddNode IncludeNode(Alias zipControllerNumber, Alias zipControllerUnsolicitedNumber, Alias deviceNumber, Modes mode, int timeoutMs);
        /// <summary>
        /// Uses default mode and timeout.
        /// </summary>
        ZipResult.AddNode IncludeNode(Alias zipControllerNumber, Alias zipControllerUnsolicitedNumber, Alias deviceNumber);

        /// <summary>
        /// Exclude a node from the Z/IP gateway.
        /// </summary>
        /// <param name="zipControllerNumber">The Zip Controller</param>
        /// <param name="deviceNumber">The Zip Endpoint to be used in the create node mask.</param>
        /// <returns>Result of Operation</returns>
        ZipResult.RemoveNode ExcludeNode(Alias zipControllerNumber, Alias deviceNumber, int timeoutMs);
        /// <summary>
        /// Uses the default timeout.
        /// </summary>
        ZipResult.RemoveNode ExcludeNode(Alias zipControllerNumber, Alias deviceNumber);

        /// <summary>
        /// Listen to unsolicited traffic or promiscuous mode connections at a port through the Z/IP gateway.
        /// </summary>
        /// <param name="zipControllerNumber">The Unsolicited Z/IP controller.</param>
        /// <param name="port">The port to listen at.</param>
        void AddSecondaryUnsolicitedListener(Alias zipControllerNumber, int port);

        /// <summary>
        /// Closes the listener opened by AddSecondaryUnsolicitedListener; takes no alias.
        /// </summary>
        void CloseSecondaryUnsolicitedListener();

        /// <summary>
        /// Gets Connection values.
        /// </summary>
        string GetConnectionArgs(Alias zipControllerNumber);

        /// <summary>
        /// Get the gateway ID.
        /// </summary>
        /// <param name="zipDeviceNumber">The zip controller</param>
        /// <returns>Result of Operation</returns>
        ZipResult.GetId GetId(Alias zipDeviceNumber);

        /// <summary>
        /// Gets the device ID.
        /// </summary>
        /// <param name="zipDeviceNumber">The zip controller</param>
        /// <param name="deviceNumber">The zip node</param>
        /// <returns>Returns the 12 bit device id.</returns>
        ZipResult.GetId GetId(Alias zipDeviceNumber, Alias deviceNumber);

        /// <summary>
        /// Gets the devices IP address.
        /// </summary>
        /// <param name="zipControllerNumber">The zip controller</param>
        /// <param name="deviceNumber">The zip node</param>
        /// <returns>Returns the 128 bit (IPv6) device ip address.</returns>
        ZipResult.GetIpAddress GetIpAddress(Alias zipControllerNumber, Alias deviceNumber);

        /// <summary>
        /// Gets the devices IP address.
        /// </summary>
        /// <param name="zipControllerNumber">The zip controller</param>
        /// <param name="node">The zip node</param>
        /// <returns>Returns the 128 bit (IPv6) device ip address.</returns>
        ZipResult.GetIpAddress GetIpAddress(Alias zipControllerNumber, Node node);

        /// <summary>
        /// Gets the node list.
        /// </summary>
        ZipResult.GetNodeList GetNodeList(Alias zipControllerNumber);

        /// <summary>
        /// Returns the PSK value for the given controller as a string.
        /// </summary>
        string GetPskValue(Alias zipControllerNumber);

        /// <summary>
        /// Start learn mode which triggers a learn process.
        /// </summary>
        /// <param name="zipControllerNumber">The Zip controller</param>
        /// <param name="mode">The mode to include.</param>
        /// <param name="timeoutMs">Timeout in ms. Default 10000. May not be longer as the ZATS_Receive_timeout.</param>
        ZipResult.LearnMode LearnMode(Alias zipControllerNumber, LearnModes mode, int timeoutMs);

        /// <summary>
        /// Start learn mode which triggers a learn process.
        /// </summary>
        /// <param name="zipControllerNumber">The Zip controller</param>
        ZipResult.LearnMode LearnMode(Alias zipControllerNumber);

        /// <summary>
        /// Send a single ping with default values.
        /// </summary>
        /// <param name="ipAddress">The device you would like to ping.</param>
        /// <returns>Pinng res</returns>
        ZipResult.Ping Ping(System.Net.IPAddress ipAddress);

        /// <summary>
        /// Send a ping to a device. The device will start to answer immediatly.
        /// </summary>
        /// <param name="ipAddress">The IP address you would like to ping.</param>
        /// <param name="count">The maximum number of times to call Ping.</param>
        /// <param name="timeoutMs">The time to wait for a response.</param>
        /// <param name="intervalMs">The interval between ping counts in milliseconds.</param>
        ZipResult.Ping Ping(System.Net.IPAddress ipAddress, int count, int timeoutMs, int intervalMs);

        /// <summary>
        /// Send a ping to a device. The device will start to answer immediatly.
        /// </summary>
        /// <param name="zipDeviceNumber">The zip device you would like to ping.</param>
        /// <returns>Pinng res</returns>
        ZipResult.Ping Ping(Alias zipDeviceNumber);

        /// <summary>
        /// Convert a McAst address from IPv6 format to IPv4 format (last 4 octets in ipv6 addr). Or converting ipV4addr to IPv6 format
        /// </summary>
        /// <param name="ipV4addr">The IP address to convert.</param>
        /// <returns>a 128 bit (16 byte) address</returns>
        byte[] PutIPv4inIPv6Format(byte[] ipV4addr);

        /// <summary>
        /// Reconnects a device.
        /// </summary>
        void Reconnect(Alias deviceNumber);

        /// <summary>
        /// Register a device at a specefic IP address.
        /// </summary>
        /// <param name="deviceNumber">The number of the device (Node directory path number).</param>
        /// <param name="unsolEndPoint">The unsolicited endpint IP and port.</param>
        void RegisterUnsolicitedZipDevice(Alias deviceNumber, System.Net.IPEndPoint unsolEndPoint);

        /// <summary>
        /// Registers deviceNumber as unsolicited through ZipController, using the endpoint of
        /// UnsoldeviceNumber.
        /// </summary>
        void RegisterUnsolicitedZipDevice(Alias ZipController, Alias UnsoldeviceNumber, Alias deviceNumber);
        /// <summary>
        /// Registers deviceNumber under the controller, addressed by a Node or by an explicit IP
        /// address.
        /// </summary>
        void RegisterZipDevice(Alias zipControllerNumber, Alias deviceNumber, Node node);
        void RegisterZipDevice(Alias zipControllerNumber, Alias deviceNumber, System.Net.IPAddress deviceIpAddress);

        /// <summary>
        /// Sends remove node request to a device that ZATS thinks is currently registered. Uses Standard mode.
        /// </summary>
        /// <param name="zipControllerNumber">The Zip controller</param>
        /// <param name="deviceNumber">The Zip Endpoint to be used in the create node mask.</param>
        /// <returns>Result of Operation</returns>
        ZipResult.RemoveNode RemoveNode(Alias zipControllerNumber, Alias deviceNumber);

        /// <summary>
        /// Sends remove node request to a device that ZATS thinks is currently registered.
        /// </summary>
        /// <param name="zipControllerNumber">The Zip controller</param>
        /// <param name="deviceNumber">The Zip Endpoint to be used in the create node mask.</param>
        /// <param name="mode">The Remove Node mode</param>
        /// <param name="learnMode">The learn mode to use (standard or smart start).</param>
        /// <param name="timeoutMs">Timeout in ms. Default 10000. May not be longer as the ZATS_Receive_timeout.</param>
        /// <returns>Result of Operation</returns>
        ZipResult.RemoveNode RemoveNode(Alias zipControllerNumber, Alias deviceNumber, Modes mode, int timeoutMs);
        /// <summary>
        /// Adds the learn mode used for the removal.
        /// </summary>
        ZipResult.RemoveNode RemoveNode(Alias zipControllerNumber, Alias deviceNumber, Modes mode, ZWave.Enums.LearnModes learnMode, int timeoutMs);

        /// <summary>
        /// Sends data to a Z/IP device and waits for response.
        /// </summary>
        /// <param name="zipDeviceNumber">The Zip Endpoint to be used in the create node mask.</param>
        /// <param name="data">The data to send.</param>
        /// <param name="expectedData">The expected data.</param>
        /// <param name="timeoutMs">Timeout in ms. Default 10000. (If not present the token will expire by ZATS_Receive_timeout (default 20000)).</param>
        ZipResult.RequestData RequestData(Alias zipDeviceNumber, byte[] data, byte[] expectedData, int timeoutMs);
        /// <summary>
        /// Adds a header extension in front of the data.
        /// </summary>
        ZipResult.RequestData RequestData(Alias zipDeviceNumber, byte[] headerExtension, byte[] data, byte[] expectedData, int timeoutMs);

        /// <summary>
        /// Sends a ApplicationCommand request to a device that ZATS thinks is currently registered.
        /// </summary>
        /// <param name="zipReceiverNumber">The Zip Endpoint to be used in the create node mask.</param>
        /// <param name="headerExtension">Header extension for S2</param>
        /// <param name="packet">Serial API packet to send.</param>
        /// <param name="isValidateAckSeqNo">Indication to validate the ack sequence number</param>
        /// <param name="timeout">A timeout for this command to be run (ACK is expected).</param>
        ZipResult.SendData SendData(Alias zipReceiverNumber, byte[] headerExtension, byte[] packet, bool isValidateAckSeqNo, int timeout);
        /// <summary>
        /// Overloads without timeout use the default; without headerExtension none is sent.
        /// </summary>
        ZipResult.SendData SendData(Alias zipReceiverNumber, byte[] headerExtension, byte[] packet, bool isValidateAckSeqNo);
        ZipResult.SendData SendData(Alias zipReceiverNumber, byte[] packet, bool isValidateAckSeqNo);

        /// <summary>
        /// Sends a ApplicationCommand request to a device that ZATS thinks is currently registered.
        /// If timeout is not set and ping is not running, the network will be checked first.
        /// </summary>
        /// <param name="zipReceiverNumber">The Zip Endpoint to be used in the create node mask.</param>
        /// <param name="packet">Serial API packet to send.</param>
        ZipResult.SendData SendData(Alias zipReceiverNumber, byte[] packet);

        /// <summary>
        /// Send data to ZWAVE network multicast group.
        /// </summary>
        /// <param name="FirstNodeAlias">The 1'st Node Alias, Should be the slave1.</param>
        /// <param name="HeaderLengthByte">Header extension for IP Header</param>
        /// <param name="OptionsDataBytes">Options Data for the command</param>
        /// <param name="ZWaveCommandBytes">The header and command of the ZWave.</param>
        ZipResult.SendData SendDataIPMulticast(Alias FirstNodeAlias, byte HeaderLengthByte, COMMAND_CLASS_ZIP_V5.COMMAND_ZIP_PACKET.PacketOption OptionsDataBytes, byte[] ZWaveCommandBytes);

        /// <summary>
        /// Resets the gateway to default, with the default timeout or timeoutMs.
        /// </summary>
        ZipResult.SetDefault SetDefault(Alias zipDeviceNumber);
        ZipResult.SetDefault SetDefault(Alias zipDeviceNumber, int timeoutMs);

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

        /// <value>
        /// Get and set the application settings.
        /// </value>
        ServiceSettings Settings { get; set; }

        /// <summary>
        /// Unregister a previously registered device.
        /// </summary>
        /// <param name="deviceNumber">The number of the device (Node directory path number).</param>
        void UnregisterZipDevice(Alias deviceNumber);

        /// <summary>
        /// Firmware backup of firmwareTarget; the second overload adds a header extension.
        /// </summary>
        ZipResult.FirmwareBackup FirmwareBackupV5(Alias zipControllerNumber, int firmwareTarget, int timeoutMs);

        ZipResult.FirmwareBackup FirmwareBackupV5(Alias zipControllerNumber, byte[] headerExtension, int firmwareTarget, int timeoutMs);

        /// <summary>
        /// Sends data as a firmware image to firmwareTarget; hasActivation requests activation
        /// after the transfer.
        /// </summary>
        ZipResult.FirmwareUpdate FirmwareUpdateV5(Alias zipControllerNumber, byte[] data, int firmwareTarget, int timeoutMs);

        ZipResult.FirmwareUpdate FirmwareUpdateV5(Alias zipControllerNumber, byte[] headerExtension, byte[] data, int firmwareTarget, bool hasActivation, int timeoutMs);

        /// <summary>
        /// Stops the callback listeners of the given controller.
        /// </summary>
        void StopCallbacksListeners(Alias zipControllerNumber);

        /// <summary>
        /// Start learn mode which triggers a learn process.
        /// </summary>
        /// <param name="zipControllerNumber">The Zip controller to be registerd Unsolicited.</param>
        /// <param name="endDevice">The Smart Start end device to be included.</param>
        /// <param name="isLongRange">Indication if the joining request is to be performed over long range.</param>
        /// <param name="timeoutMs">Timeout in ms.</param>
        ZipResult.AddNode IncludeSmartStartDevice(Alias zipControllerNumber, Alias zipControllerUnsolicitedNumber, Alias endDevice, int timeoutMs, bool isLongRange);

        /// <summary>
        /// Sets the provisioning list in Gateway.
        /// </summary>
        /// <param name="zipControllerNumber">The Z/IP Gateway.</param>
        /// <param name="Dsk">The list of provisioning entries, represented as a list of byte arrays (DSKs).</param>
        /// <param name="isLongRange">Indicates whether the list shall include long range devices.</param>
        void SetProvisioningList(Alias zipControllerNumber, System.Collections.Generic.List<byte[]> Dsk, bool isLongRange);

        /// <summary>
        /// Deletes the provisioning list in Gateway.
        /// </summary>
        /// <param name="zipControllerNumber">The Z/IP Gateway.</param>
        void DeleteProvisioningList(Alias zipControllerNumber);

        /// <summary>
        /// Determines whether the provided alias belongs to a portainer or zipclient.
        /// </summary>
        /// <param name="zipControllerNumber">Z/IP Gateway.</param>
        /// <returns>Bool - true if portainer, otherwise false.</returns>
        bool IsPortaConnection(Alias zipControllerNumber);

        /// <summary>
        /// Determines whether a Z/IP device is currently connected.
        /// </summary>
        /// <param name="zipControllerNumber">The Z/IP device.</param>
        /// <returns>Boolean value indicating the connectivity status of a Z/IP device</returns>
        bool IsZipConnected(Alias zipControllerNumber);

        /// <summary>
        /// Reconnect the Gateway if required.
        /// </summary>
        /// <param name="zipController">The Gateway.</param>
        void ReconnectZipController(Alias zipController);

        /// <summary>
        /// Attempts to reestablish the unsolicited connection if it has been lost.
        /// </summary>
        /// <param name="unsolicitedNumber">The unsolicited number.</param>
        void ReconnectUnsolicited(Alias unsolicitedNumber);

        /// <summary>
        /// Disconnect a Gateway'devices.
        /// </summary>
        void Disconnect(Alias deviceNumber);
    }
}
