/*
 * Declares the calls made on a controller given by Alias: inclusion and removal with start and
 * stop pairs, learn mode, provisioning-list edits, command sending and a listener whose captured
 * frames are read back later. Inclusion and removal calls return a ReciveDataPacket, while List,
 * SendCommand and Pl_List return text lines as List<string>. GetListenerData and
 * StopReferenceListener take no controller argument, unlike StartReferenceListener.
 */
using System.Collections.Generic;

namespace Zats.Services
{
    public interface ILibzwaveipService
    {
        /// <summary>
        /// Read-only property; the IProvisioningList it returns keys its entries by an int rather
        /// than by an Alias.
        /// </summary>
        IProvisioningList ProvisioningList { get; }

        ReciveDataPacket SetDefaultGw(Alias ZipController);

        ReciveDataPacket AddNodeWithDSK(Alias ZipController, Alias JoinNode);

        ReciveDataPacket AddNodeNonSecurity(Alias ZipController, Alias JoinNode);

        /// <summary>
        /// Grant keys come as an array, so several GrantKeyType values can be passed in one call.
        /// </summary>
        ReciveDataPacket AddNodeWithGrantkeys(Alias ZipController, Alias JoinNode, GrantKeyType[] grantkeys);

        ReciveDataPacket AddNodeStop(Alias ZipController);

        ReciveDataPacket RemoveNode(Alias ZipController, Alias Device);

        ReciveDataPacket RemoveNodeStop(Alias ZipController);

        void Learnmode(Alias ZipController);

        void LearnmodeStop(Alias ZipController);

        List<string> List(Alias ZipContoller);

        /// <summary>
        /// One overload takes the controller, the target node id and the command class and command
        /// as strings; the overload below takes the whole command as a single string.
        /// </summary>
        List<string> SendCommand(Alias ZipController, byte TargetNodeId, string CommandClass, string Command);

        List<string> SendCommand(string Data);

        void Hexsend(Alias ZipController, byte TargetNodeId, byte[] SendDataPacket);

        void Pl_Reset(Alias ZipController);

        List<string> Pl_List(Alias ZipController);

        void Pl_Add_DSK(Alias ZipController, byte[] JoinDsk);

        /// <summary>
        /// The longer overload adds name, location, bootmode and smartstart strings next to the
        /// JoinDsk bytes.
        /// </summary>
        void Pl_Add_DSK(Alias ZipController, byte[] JoinDsk, string name, string location, string bootmode, string smartstart);

        void Pl_Remove_DSK(Alias ZipController, byte[] JoinDsk);

        void NodeInfo(Alias ZipController, byte ControllerNodeId, byte TargetNodeId);

        /// <summary>
        /// Takes the expected bytes and returns a ReciveDataPacket, with no controller argument.
        /// </summary>
        ReciveDataPacket ReciveData(byte[] ExpectData);

        void StartReferenceListener(Alias ZipController, int TimeOut);

        void StopReferenceListener();

        List<byte[]> GetListenerData();

        void LifeLine(Alias ZipController, byte ReportDeviceNodeId, byte ReciveDeviceNodeId);

        string SetUnsoliToGwCfg(Alias ZipController);
    }
}
