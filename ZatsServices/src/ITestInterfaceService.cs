/*
 * Declares test-interface actions on devices, such as bootloader programming, button presses, DSK
 * reads, inclusion, exclusion and replacement, soft resets and node info sends, plus shared
 * Settings and read-only ButtonActions properties.
 */
using ZWave;
using ZWave.BasicApplication.Tests;
using ZWave.BasicApplication;

namespace Zats.Services
{
    public interface ITestInterfaceService
    {
        /// <summary>
        /// Takes a BootloaderPath filter and returns an int.
        /// </summary>
        int ProgramBootLoader(Alias deviceNumber, BootloaderPath regexFilter);
        void SetLearnMode(Alias deviceNumber);
        void ButtonSinglePress_UserInput(Alias deviceNumber, byte ButtonNumber);
        ServiceSettings Settings { get; set; }
        ButtonActions ButtonActions { get; }
        LibTypes GetLibrary(Alias Slave);
        byte[] GetDSK(Alias deviceNumber, int numberOfBytes);
        /// <summary>
        /// deviceDebugNumber is optional; when it is omitted it takes default(Alias).
        /// </summary>
        BasicResult.AddNode AddNode(Alias primary, Alias doorLock, Alias deviceDebugNumber = default);
        BasicResult.IncludeNode IncludeNode(Alias controllerNumber, Alias testInterfaceNumber, Alias deviceDebugNumber = default);
        BasicResult.RemoveNode ExcludeNode(Alias controllerNumber, Alias testInterfaceNumber);
        BasicResult.RemoveNode ExcludeNode(Alias controllerNumber, Alias testInterfaceNumber,Modes mode);
        /// <summary>
        /// The failed node is given as a Node, not an Alias.
        /// </summary>
        BasicResult.IncludeNodeWithLearnMode ReplaceFailedNode(Alias controllerNumber,Node node, Alias testInterfaceNumber);
        void SoftReset(Alias deviceNumber);
        /// <summary>
        /// Array overload, so several devices can be soft reset in one call.
        /// </summary>
        void SoftReset(Alias[] deviceNumbers);
        void SendNodeInfo(Alias deviceNumber,byte destNodeId, TransmitOptions txOptions);
    }
}
