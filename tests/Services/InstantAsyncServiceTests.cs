/*
 * Drives a two-device bench, a static controller and a slave, through InstantAsyncService. The
 * test includes the slave, exchanges data and network requests, then excludes it. Each call
 * returns a handle whose WaitCompletedSignal blocks for the result. The add and remove handles are
 * therefore created before the node's SetLearnMode call that lets them complete.
 */
using Xunit;
using Zats.Services;
using ZWave.Enums;

namespace Tests.Services
{
    public class InstantAsyncServiceTests
    {
        [Fact]
        public void Tokens_IncludeSendRequestAndExclude()
        {
            var dm = Bench.Create(LibTypes.ControllerStaticLib, LibTypes.SlaveLib);
            var service = new InstantAsyncService(dm);
            Alias controller = new Alias(1), node = new Alias(2);

            // AddNode only starts inclusion and stays active until the node enters learn mode, so
            // its result is read after SetLearnMode.
            var add = service.AddNode(controller);
            Assert.True(add.IsStateActive);
            var learn = service.SetLearnMode(node);
            var added = add.WaitCompletedSignal();
            // Inclusion gives the slave node id 2 on both sides.
            Assert.Equal(((byte)2, AddRemoveNodeStatuses.Added), (added.NodeId, added.AddRemoveNodeStatus));
            Assert.Equal(2, learn.WaitCompletedSignal().NodeId);

            // From here on the node answers any incoming command with 0x86 0x12 0x07. The
            // RequestData call below matches that answer by its 0x86 0x12 prefix.
            dm.GetDevice(node).ResponseData((o, d, s, cmd) => new byte[] { 0x86, 0x12, 0x07 }, TransmitOptions.Ack, new byte[] { 0x86, 0x11 });
            Assert.Equal(TransmitStatuses.CompleteOk, service.SendData(controller, node, new byte[] { 0x20, 0x01, 0x00 }).WaitCompletedSignal().TransmitStatus);
            Assert.Equal(new byte[] { 0x86, 0x12, 0x07 }, service.RequestData(controller, node, new byte[] { 0x86, 0x11 }, new byte[] { 0x86, 0x12 }).WaitCompletedSignal().Command);
            Assert.False(service.RequestNetworkUpdate(node).WaitCompletedSignal());
            Assert.True(service.RequestNodeNeighborUpdate(controller, node).WaitCompletedSignal());
            Assert.True(service.SendDataAbort(controller).WaitCompletedSignal());

            var remove = service.RemoveNode(controller);
            service.SetLearnMode(node).WaitCompletedSignal();
            Assert.Equal(2, remove.WaitCompletedSignal().NodeId);
            // Exclusion resets the node's id to 0.
            Assert.Equal(0, dm.GetDevice(node).Id);
            // No node is in learn mode now, so this add attempt completes with false.
            Assert.False(service.AddNode(controller, global::Zats.Services.Modes.NodeAny, 100).WaitCompletedSignal());
        }
    }
}
