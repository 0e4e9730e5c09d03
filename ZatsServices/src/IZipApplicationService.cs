namespace Zats.Services
{
    /// <summary>
    /// Gateway-side application services: test traffic, unsolicited responses, gateway host file
    /// and firmware maintenance. Every Alias argument names a device already known to the service.
    /// </summary>
    public interface IZipApplicationService
    {
        /// <summary>
        /// Provisioning list held by this service, read-only through the interface.
        /// </summary>
        IProvisioningList ProvisioningList { get; }
        /// <summary>
        /// Sends the ZIP_APPLICATION_TX basic test command as a wake up.
        /// Returns an object with the test result.
        /// </summary>
        /// <param name="virtualDeviceNumber">The Virtual device to send basic test commands.</param>
        /// <returns>The Basic Wake Up test result object.</returns>
        ZipResult.Test GetBasicTestResult(Alias virtualDeviceNumber);

        /// <summary>
        /// Sends the ZIP_APPLICATION_TX traffic test command as a hello.
        /// (Sends a cyclic packet - a test command in a S2 envelop).
        /// Returns an object with the test result.
        /// </summary>
        /// <param name="virtualDeviceNumber">The Virtual device to send traffic test commands.</param>
        /// <returns>The Traffic Test Result object.</returns>
        ZipResult.Test GetTrafficTestResult(Alias virtualDeviceNumber);

        /// <summary>
        /// Sends the basic test command as a wake up ping.
        /// </summary>
        /// <param name="virtualDeviceNumber">The Virtual device to send basic test commands.</param>
        void StartBasicTest(Alias virtualDeviceNumber);

        /// <summary>
        /// Sends the basic test command as a wake up ping at a custom interval.
        /// </summary>
        /// <param name="virtualDeviceNumber">The Virtual device to send basic test commands.</param>
        /// <param name="intervalMs">The interval between packets in milliseconds.</param>
        void StartBasicTest(Alias virtualDeviceNumber, int intervalMs);

        /// <summary>
        /// Sends the traffic test command as a wake up ping.
        /// </summary>
        /// <param name="virtualDeviceNumber">The Virtual device to send traffic test commands.</param>
        /// <param name="cmd">The wake up command.</param>
        /// <param name="intervalMs">The interval between packets in milliseconds.</param>
        void StartTrafficTest(Alias virtualDeviceNumber, byte[] cmd, int intervalMs);

        /// <summary>
        /// Sends the traffic test command as a wake up ping with a response callback.
        /// </summary>
        /// <param name="virtualDeviceNumber">The Virtual device to send traffic test commands.</param>
        /// <param name="cmd">The wake up command.</param>
        /// <param name="expectedCmd">The expected response.</param>
        /// <param name="intervalMs">The interval between packets in milliseconds.</param>
        /// <param name="timeoutMs">Timeout in ms.</param>
        void StartTrafficTest(Alias virtualDeviceNumber, byte[] cmd, byte[] expectedCmd, int intervalMs, int timeoutMs);

        /// <summary>
        /// Stops basic test wake up ping and returns the result of the test.
        /// </summary>
        /// <param name="virtualDeviceNumber">The Virtual device to send basic test commands.</param>
        /// <returns>The basic test wake up result object.</returns>
        ZipResult.Test StopBasicTest(Alias virtualDeviceNumber);

        /// <summary>
        /// Stops basic test wake up ping.
        /// </summary>
        /// <param name="virtualDeviceNumber">The Virtual device to send basic test commands.</param>
        /// <returns>The basic test wake up result object.</returns>
        ZipResult.Test StopBasicTestNoResult(Alias virtualDeviceNumber);

        /// <summary>
        /// Stops traffic test wake up ping and returns the result of the test.
        /// </summary>
        /// <param name="virtualDeviceNumber">The Virtual device to send traffic test commands.</param>
        /// <returns>The traffic test wake up result object.</returns>
        ZipResult.Test StopTrafficTest(Alias virtualDeviceNumber);

        /// <summary>
        /// Stops traffic test wake up ping.
        /// </summary>
        /// <param name="virtualDeviceNumber">The Virtual device to send traffic test commands.</param>
        /// <returns>The traffic test wake up result object.</returns>
        ZipResult.Test StopTrafficTestNoResult(Alias virtualDeviceNumber);

        /// <summary>
        /// Register an unsolicited response.
        /// </summary>
        /// <param name="UnsoldeviceNumber">The unsolicited node.</param>
        /// <param name="headerExtension">The header.</param>
        /// <param name="cmd">The command.</param>
        /// <param name="expectedCmd">Expected Command.</param>
        void AddUnsolResponse(Alias UnsoldeviceNumber, byte[] headerExtension, byte[] cmd, byte[] expectedCmd);

        /// <summary>
        /// Same as the overload above, but only the first NumOfBytesToCompare bytes of an incoming
        /// frame are matched against expectedCmd.
        /// </summary>
        void AddUnsolResponse(Alias UnsoldeviceNumber, byte[] headerExtension, byte[] cmd, byte[] expectedCmd, int NumOfBytesToCompare);

        /// <summary>
        /// Register an unsolicited response with a dynamic response callback.
        /// </summary>
        /// <param name="UnsoldeviceNumber">The unsolicited node.</param>
        /// <param name="headerExtension">The header.</param>
        /// <param name="responseCallBack">The command.</param>
        /// <param name="expectedCmd">Expected Command.</param>
        ZipToken.Void AddUnsolResponse(Alias UnsoldeviceNumber, byte[] headerExtension, System.Func<byte[], byte[], byte[]> responseCallBack, byte[] expectedCmd);

        /// <summary>
        /// Same as the callback overload, with isNoAck controlling whether the reply is sent
        /// without requesting an acknowledgement.
        /// </summary>
        ZipToken.Void AddUnsolResponse(Alias UnsoldeviceNumber, bool isNoAck, byte[] headerExtension, System.Func<byte[], byte[], byte[]> responseCallBack, byte[] expectedCmd);

        /// <summary>
        /// Register an unsolicited response.
        /// </summary>
        /// <param name="UnsoldeviceNumber">The unsolicited node.</param>
        /// <param name="cmd">The command.</param>
        /// <param name="expectedCmd">Expected Command.</param>
        ZipToken.Void AddUnsolResponse(Alias UnsoldeviceNumber, byte[] cmd, byte[] expectedCmd);

        /// <summary>
        /// Configures ZipUnsolDevice as the unsolicited destination of the gateway ZipDeviceNumber;
        /// the result reports whether that succeeded.
        /// </summary>
        bool AutoConfigUnsolicitedDestination(Alias ZipDeviceNumber, Alias ZipUnsolDevice);

        /// <summary>
        /// Uploads the target nvm from the 500/700 series controller to the GW's specific path.
        /// </summary>
        /// <param name="backUpPath">The local path to the folder to put the nvm file.</param>
        /// <param name="startingVersion">The gateway version to be updated from.</param>
        /// <param name="endingVersion">The gateway version to be updated into.</param>
        /// <param name="zipHostAddress">The gateway linux address.</param>
        /// <param name="fileName">The file name to be uploaded.</param>
        /// <param name="jsonFileName">The Gateway Json file name to be used when update the host.</param>
        void UploadNvmToGwHost(string backUpPath, string startingVersion, string endingVersion, string zipHostAddress, string fileName, string jsonFileName);
        /// <summary>
        /// Same parameters as UploadNvmToGwHost, using a smaller binary for the upload.
        /// </summary>
        void UploadNvmToGwHostWithSmallBinary(string backUpPath, string startingVersion, string endingVersion, string zipHostAddress, string fileName, string jsonFileName);

        /// <summary>
        /// Imports the gateway nvm file and json file to a specific path.
        /// </summary>
        /// <param name="target_firmware">The gateway version to be used for the new nvm.</param>
        /// <param name="protocol_name">The CLI command to be used (e.g 'prs-import 790; protocol-set ZIP 700' select the protocol stack for an import).</param>
        /// <param name="zipHostAddress">The gateway linux address.</param>
        /// <param name="jsonFileName">The Gateway Json file name to be used when update the host.</param>
        void ImportGW(string target_firmware, string protocol_name, string zipHostAddress, string jsonFileName);

        /// <summary>
        /// Get a specific file from a linux context.
        /// </summary>
        /// <param name="fileName">The file to be downloaded.</param>
        /// <param name="downloadPath">The local path to put the downloaded file.</param>
        /// <param name="zipHostAddress">The address of the Linux context.</param>
        void GetFileFromGwHost(string fileName, string zipHostAddress, string downloadPath);
        /// <summary>
        /// Pairs with GetFileFromGwHost but takes no file name, so the file is chosen by the
        /// implementation.
        /// </summary>
        void SetFileFromGwHost(string zipHostAddress, string downloadPath);
        /// <summary>
        /// Backs up the gateway EEPROM on the host at zipHostAddress, using the gateway json file
        /// at GW_Json_Path.
        /// </summary>
        void EepromBackup(string zipHostAddress, string GW_Json_Path);
        /// <summary>
        /// Copies a local file to the gateway host at zipHostAddress.
        /// </summary>
        void UploadFileToGwHost(string filePath, string zipHostAddress);
        /// <summary>
        /// Restarts the gateway host at zipHostAddress.
        /// </summary>
        void RestartPiGW(string zipHostAddress);

        /// <summary>
        /// Add Smart Start unsolicited support to the gateway.
        /// </summary>
        /// <param name="ZipUnsol">The unsolicited node.</param>
        /// <param name="dsk">The Learn Ready Node's DSK.</param>
        /// <returns>An array of the created tokens.</returns>
        ZipToken.Void[] AddUnsolInclusionSupport(Alias ZipUnsol, byte[] dsk);
        /// <summary>
        /// StopGW and StartGW act on the gateway at zipHostAddress; call StopGW before steps that
        /// need the gateway stopped.
        /// </summary>
        void StopGW(string zipHostAddress);
        void StartGW(string zipHostAddress);
        /// <summary>
        /// Deletes the gateway EEPROM data on the host at zipHostAddress.
        /// </summary>
        void RemoveGwEEPROM(string zipHostAddress);
        /// <summary>
        /// Saves the gateway DNS data to savePath.
        /// </summary>
        void GetDnsGW(string savePath);
        /// <summary>
        /// Programs the gateway module from a hex or gbl image at HexOrGblPath.
        /// </summary>
        void ProgramGWmodule(string zipHostAddress, string HexOrGblPath);
        /// <summary>
        /// Installs Target_File_Name from Target_Path on the gateway host at zipHostAddress.
        /// </summary>
        void InstallGW(string Target_File_Name, string zipHostAddress, string Target_Path);
        /// <summary>
        /// BackUpGw and RestoreGw form a pair; a restore is expected to follow a backup of the same
        /// host.
        /// </summary>
        void BackUpGw(string zipHostAddress);
        void RestoreGw(string zipHostAddress);
        /// <summary>
        /// Checks the gateway host at zipHostAddress.
        /// </summary>
        void CheckGwHost(string zipHostAddress);

        /// <summary>
        /// Programm a gw 700 using hex and commander file.
        /// </summary>
        void ProgramGWmodule700(string HostAddress_700, string HexPath, string CommanderPath);
        /// <summary>
        /// Deletes fileName from the gateway host at zipHostAddress.
        /// </summary>
        void RemoveFileFromGwHost(string zipHostAddress, string fileName);
    }
}
