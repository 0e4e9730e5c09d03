using System.IO;
using System.Linq;
using Xunit;
using Zats.Services;
using ZWave;
using ZWave.BasicApplication;
using ZWave.BasicApplication.Devices;
using ZWave.Devices;
using ZWave.Enums;

namespace Tests.Services
{
    public class ComplianceServiceTests
    {
        /// <summary>
        /// Device numbers on the bench, in the order the libraries were passed to Bench.Create.
        /// </summary>
        static readonly Alias A1 = new Alias(1), A2 = new Alias(2), A3 = new Alias(3);

        [Fact]
        public void SendData_WrapsAsSendDataSettingsAsk()
        {
            var dm = Bench.Create(LibTypes.ControllerStaticLib, LibTypes.SlaveLib);
            Bench.Include(dm, 1, 2);
            var cs = new ComplianceService(dm);
            // These settings belong to the sending device A1 and all apply to the next SendData
            // from it.
            cs.SendDataSettings.SetSupervisionGet(A1, true);
            cs.SendDataSettings.SetAutoIncrement(A1, true);
            cs.SendDataSettings.SetSessionID(A1, 5);
            cs.SendDataSettings.SetMultiChannel(A1, true);
            cs.SendDataSettings.SetSrcEndPoint(A1, 1);
            cs.SendDataSettings.SetDstEndPoint(A1, 2);
            cs.SendDataSettings.SetCRC16(A1, true);

            var result = cs.SendData(A1, new Node(2), new byte[] { 0x20, 0x01, 0xFF });

            Assert.True(result);
            Assert.Equal(TransmitStatuses.CompleteOk, result.TransmitStatus);
            // The raw bytes device 2 received, with every layer the settings added around the
            // three payload bytes.
            byte[] air = dm.GetDevice(A2).ReceivedFrames.Last().Command;
            // The CRC covers every byte except the last two, which carry it high byte first, as
            // the expected array shows.
            ushort crc = Utils.Tools.ZW_CreateCrc16(air, air.Length - 2, null, 0);
            Assert.Equal(new byte[] { 0x56, 0x01, 0x60, 0x0D, 0x01, 0x02, 0x6C, 0x01, 0x06, 0x03, 0x20, 0x01, 0xFF, (byte)(crc >> 8), (byte)crc }, air);
            // Auto increment moved the session ID from 5 to 6 after one send.
            Assert.Equal(6, cs.SendDataSettings.GetSessionID(A1));
            // Node 9 was never included, so the send reports no acknowledge instead of CompleteOk.
            Assert.Equal(TransmitStatuses.CompleteNoAcknowledge, cs.SendData(A1, new Node(9), new byte[] { 0x20, 0x01 }).TransmitStatus);
        }

        [Fact]
        public void RequestDataAndNodeInfo_GetTheNodesAnswers()
        {
            var dm = Bench.Create(LibTypes.ControllerStaticLib, LibTypes.SlaveLib);
            var slave = dm.GetDevice(A2);
            // Node info is set before inclusion, so the controller learns these values while
            // including.
            slave.Generic = 0x10;
            slave.Specific = 0x01;
            slave.CommandClasses = new byte[] { 0x5E, 0x25 };
            Bench.Include(dm, 1, 2);
            // Teaches the slave to answer the acknowledged request { 0x25, 0x02 } with { 0x25,
            // 0x03, 0xFF }.
            slave.ResponseData((o, d, s, cmd) => new byte[] { 0x25, 0x03, 0xFF }, TransmitOptions.Ack, new byte[] { 0x25, 0x02 });
            var cs = new ComplianceService(dm);

            // Sends the request and returns the report that starts with the expected bytes.
            var report = cs.RequestData(A1, new Node(2), new byte[] { 0x25, 0x02 }, new byte[] { 0x25, 0x03 });
            var nif = cs.RequestNodeInfo(A1, new Node(2));
            var info = cs.GetProtocolInfo(A1, new Node(2));

            Assert.Equal(new byte[] { 0x25, 0x03, 0xFF }, report.Command);
            Assert.Equal(2, report.NodeId);
            Assert.Equal(new byte[] { 0x5E, 0x25 }, nif.CommandClasses);
            Assert.Equal(0x10, nif.Generic);
            Assert.Equal(0x01, info.Specific);
            // The slave has no answer registered for this request, so the result carries no
            // Command.
            Assert.False(cs.RequestData(A1, new Node(2), new byte[] { 0x26, 0x02 }, new byte[] { 0x26, 0x03 }, 200).Command != null);
        }

        [Fact]
        public void MulticastAndBridge_ReachEachNode()
        {
            // Takes a bridge controller, because only a bridge can send from the virtual node 10
            // used below.
            var dm = Bench.Create(LibTypes.ControllerBridgeLib, LibTypes.SlaveLib, LibTypes.SlaveLib);
            Bench.Include(dm, 1, 2);
            Bench.Include(dm, 1, 3);
            var cs = new ComplianceService(dm);

            Assert.True(cs.SendDataMulti(A1, new[] { new Node(2), new Node(3) }, new byte[] { 0x20, 0x01, 0x00 }, TransmitOptions.Ack));
            // Registers node 10 on the bridge, which becomes the source of the bridged send that
            // follows.
            Assert.True(cs.ApplicationSlaveNodeInformation(A1, new Node(10), true, 0x10, 0x01, new byte[] { 0x20 }));
            var bridged = cs.SendDataBridge(A1, new Node(10), new Node(3), new byte[] { 0x20, 0x02 }, TransmitOptions.Ack);

            Assert.Equal(TransmitStatuses.CompleteOk, bridged.TransmitStatus);
            Assert.Equal(new byte[] { 0x20, 0x01, 0x00 }, dm.GetDevice(A2).ReceivedFrames.Last().Command);
            // Device 3 sees the frame coming from the virtual node 10, not from the controller's
            // own node.
            Assert.Equal(10, dm.GetDevice(A3).ReceivedFrames.Last().SrcNode.NodeId);
        }

        [Fact]
        public void SucRoutesAndSecurityKeys()
        {
            var dm = Bench.Create(LibTypes.ControllerStaticLib, LibTypes.SlaveLib);
            Bench.Include(dm, 1, 2);
            var cs = new ComplianceService(dm);

            // The controller may name itself SUC. Naming node 9, which is not in the network,
            // fails.
            Assert.Equal(ZWave.BasicApplication.Operations.SetSucReturnValues.SucSetSucceeded, cs.SetSUCNodeID(A1, new Node(1), true, 0, false).RetVal);
            Assert.False(cs.SetSUCNodeID(A1, new Node(9), true, 0, false));
            Assert.Equal(0, cs.AssignReturnRoute(A1, A2, new Node(1)).RetStatus);
            // The route given as nodes 2, 0, 0, 0 comes back unchanged as the Repeaters bytes.
            Assert.Equal(new byte[] { 2, 0, 0, 0 }, cs.SetPriorityRoute(A1, new Node(2), new Node(2), new Node(0), new Node(0), new Node(0), 1).Repeaters);

            cs.SetSecurityVersionForNode(A1, new Node(2), SecurityVersions.S0 | SecurityVersions.S2);
            // The S0 | S2 flags expand to S0 followed by every scheme in SecuritySchemeSet.ALLS2,
            // stored in the controller's record for node 2.
            Assert.Equal(new[] { SecuritySchemes.S0 }.Concat(SecuritySchemeSet.ALLS2), dm.GetDevice(A1).Network.GetSecuritySchemes(new NodeTag(2)));
            cs.SetActiveSecuritySchemeForNode(A1, new Node(2), SecuritySchemes.S2_ACCESS);
            var keys = ((SecurityManager)dm.GetDevice(A1).SessionClient.GetSubstituteManager(typeof(SecurityManager))).SecurityManagerInfo.ActiveKeys;
            // After choosing S2_ACCESS, that scheme is the security manager's only active key.
            Assert.Equal(SecuritySchemes.S2_ACCESS, keys.Single().Value);
            cs.SetSecurityForNode(A1, new Node(2), false);
            // Turning security off clears node 2's scheme list to null, not to an empty list.
            Assert.Null(dm.GetDevice(A1).Network.GetSecuritySchemes(new NodeTag(2)));
        }

        [Fact]
        public void FailedNode_IsReplacedThenRemoved()
        {
            var dm = Bench.Create(LibTypes.ControllerStaticLib, LibTypes.SlaveLib, LibTypes.SlaveLib);
            Bench.Include(dm, 1, 2);
            var cs = new ComplianceService(dm);
            Assert.False(cs.IsFailedNode(A1, new Node(2)).RetValue);
            dm.GetDevice(A2).Disconnect();
            Assert.True(cs.IsFailedNode(A1, new Node(2)).RetValue);

            // Device 3 takes the failed node's place and inherits node ID 2, as the next two
            // asserts show.
            var replaced = cs.ReplaceFailedNode(A1, new Node(2), A3);

            Assert.Equal(2, replaced.AddNodeResult.NodeId);
            Assert.Equal(2, dm.GetDevice(A3).Id);
            Assert.True(dm.IsSmartStartEnabled(A1));
            // Removal fails while node 2 answers, now through device 3, and succeeds once it is
            // disconnected.
            Assert.False(cs.RemoveFailedNodeId(A1, new Node(2)));
            dm.GetDevice(A3).Disconnect();
            Assert.True(cs.RemoveFailedNodeId(A1, new Node(2)));
        }

        [Fact]
        public void FirmwareUpdateV5_SendsTheImageToANodeThatSupportsIt()
        {
            var dm = Bench.Create(LibTypes.ControllerStaticLib, LibTypes.SlaveLib);
            Bench.Include(dm, 1, 2);
            // Makes device 2 support firmware update version 5.
            new FirmwareUpdateMD(dm).EnableSupport(5, A2);
            string file = Path.GetTempFileName();
            // A 100-byte image holding 0 to 99, so its CRC is known to the test.
            byte[] image = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(file, image);
            // What a Meta Data Get reports once the node's status report has come (the update's end).
            var cs = new ComplianceService(dm);
            byte[] reported = null;
            // When the controller receives { 0x7A, 0x07 }, the hook sends { 0x7A, 0x01 } to node 2
            // and keeps the report that starts with { 0x7A, 0x02 }.
            dm.GetDevice(A1).ResponseData((o, d, s, cmd) => { reported = cs.RequestData(A1, new Node(2), new byte[] { 0x7A, 0x01 }, new byte[] { 0x7A, 0x02 }).Command; return null; }, TransmitOptions.Ack, new byte[] { 0x7A, 0x07 });

            Assert.Equal(0xFF, cs.FirmwareUpdateV5(A1, new Node(2), file));
            ushort crc = Utils.Tools.ZW_CreateCrc16(image, image.Length, null, 0);
            // Bytes 6 and 7 of that report equal the CRC over all 100 image bytes, high byte
            // first.
            Assert.Equal(new[] { (byte)(crc >> 8), (byte)crc }, reported.Skip(6).Take(2));
            // A path that does not exist gives 0, against 0xFF for the completed update above.
            Assert.Equal(0, cs.FirmwareUpdateV5(A1, new Node(2), file + ".missing"));
        }
    }
}
