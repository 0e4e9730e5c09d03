/*
 * Tests command class handlers on an emulated node by feeding raw frames into a NetworkViewPoint
 * and checking the frames it sends back. Network links each handler to the view point, which
 * dispatches received frames to its Handlers. Receive clears SentFrames, wraps the command for an
 * end point when asked, delivers it and copies whatever went out. The cases cover Indicator
 * replies by version and end point, the Supported and Description walks, Set with lifeline
 * reports, Z-Wave Plus Info, the local reset notification, Supervision around a generic handler,
 * and filtering by end point and security scheme.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zats.Services;
using ZWave;
using ZWave.BasicApplication.Operations;
using ZWave.Devices;
using ZWave.Enums;

namespace Tests.Zats
{
    public class CommandClassSupportTests
    {
        // The emulated node is 2; node 1 (the controller) is its lifeline.
        static NetworkViewPoint Network(params CommandClassSupport[] handlers)
        {
            var network = new NetworkViewPoint { NodeTag = new NodeTag(2) };
            network.Lifeline.Add(new NodeTag(1));
            foreach (var handler in handlers)
            {
                // Each handler needs this back reference to send its replies through the view
                // point.
                handler.Network = network;
                network.Handlers.Add(handler);
            }
            return network;
        }

        // A frame for an end point comes in Multi Channel encapsulation.
        static List<SendDataExOperation> Receive(NetworkViewPoint network, byte[] cmd, byte endPoint = 0, SecuritySchemes scheme = SecuritySchemes.NONE, ushort from = 1)
        {
            // Clearing first keeps the returned list to the replies for this frame only.
            network.SentFrames.Clear();
            if (endPoint != 0)
            {
                // The prefix holds source end point 0, then the target end point, so endPoint 3
                // turns 0x5E 0x01 into 0x60 0x0D 0x00 0x03 0x5E 0x01.
                cmd = new byte[] { 0x60, 0x0D, 0x00, endPoint }.Concat(cmd).ToArray();
            }
            network.ReceiveFrame(new AchData(new NodeTag(from), new NodeTag(2), cmd, scheme));
            // A copy is returned because the next Receive clears SentFrames.
            return network.SentFrames.ToList();
        }

        static IndicatorSupportData IndicatorData()
        {
            var data = new IndicatorSupportData { Indicator0Value = 0x11 };
            data.AddIndicator(IndicatorIdNames.LcdBacklight, IndicatorPropertyNames.OnOff, 0x00);
            data.AddIndicator(IndicatorIdNames.LcdBacklight, IndicatorPropertyNames.TimeoutSec, 0x1E);
            data.AddIndicator(IndicatorIdNames.NodeIdentify, IndicatorPropertyNames.OnOffPeriods, 0x05);
            data.AddIndicator(IndicatorIdNames.ManufacturerDefinedIndicator1, IndicatorPropertyNames.SpecificLevel, 0x20, "Lamp");
            return data;
        }

        [Fact]
        public void IndicatorGetAnswersReportByVersion()
        {
            var v1 = new IndicatorSupport(IndicatorData()) { Version = 1 };
            var v3 = new IndicatorSupport(IndicatorData()) { Version = 3, EndPoint = 1 };
            var network = Network(v1, v3);

            // One handler answers the root frame, and the report carries only Indicator0Value,
            // 0x11.
            var sent = Receive(network, new byte[] { 0x87, 0x02 }).Single();
            Assert.Equal(new byte[] { 0x87, 0x03, 0x11 }, sent.Data);
            Assert.Equal(new NodeTag(1), sent.DstNode);

            sent = Receive(network, new byte[] { 0x87, 0x02, 0x30 }, endPoint: 1).Single();
            // The reply is encapsulated from end point 1 back to 0. The report gives an object
            // count of 2, then both backlight properties of indicator 0x30: 0x02 with value 0x00
            // and 0x07 with 0x1E.
            Assert.Equal(new byte[] { 0x60, 0x0D, 0x01, 0x00, 0x87, 0x03, 0x00, 0x02, 0x30, 0x02, 0x00, 0x30, 0x07, 0x1E }, sent.Data);
        }

        [Fact]
        public void IndicatorSupportedGetWalksIndicatorsAndDescriptionGetAnswersDescription()
        {
            var data = IndicatorData();
            var network = Network(new IndicatorSupport(data) { Version = 4 });

            // Asking for id 0 starts at the lowest id, 0x30. The reply gives the next id, 0x50,
            // then a one-byte property mask, 0x84, whose bits 2 and 7 stand for the two backlight
            // properties.
            Assert.Equal(new byte[] { 0x87, 0x05, 0x30, 0x50, 0x01, 0x84 }, Receive(network, new byte[] { 0x87, 0x04, 0x00 }).Single().Data);
            // An update moves a changed indicator to the end of the list; the walk still starts at the lowest id.
            data.Indicators.Add(data.Indicators[0]);
            data.Indicators.RemoveAt(0);
            Assert.Equal(new byte[] { 0x87, 0x05, 0x30, 0x50, 0x01, 0x84 }, Receive(network, new byte[] { 0x87, 0x04, 0x00 }).Single().Data);
            Assert.Equal(new byte[] { 0x87, 0x05, 0x50, 0x80, 0x01, 0x08 }, Receive(network, new byte[] { 0x87, 0x04, 0x50 }).Single().Data);
            // The walk goes 0x30, 0x50, 0x80, and a next id of 0x00 ends it.
            Assert.Equal(new byte[] { 0x87, 0x05, 0x80, 0x00, 0x01, 0x02 }, Receive(network, new byte[] { 0x87, 0x04, 0x80 }).Single().Data);
            // The description reply carries the id, the text length 4, then the text bytes.
            Assert.Equal(new byte[] { 0x87, 0x07, 0x80, 0x04, (byte)'L', (byte)'a', (byte)'m', (byte)'p' }, Receive(network, new byte[] { 0x87, 0x06, 0x80 }).Single().Data);
        }

        [Fact]
        public void IndicatorSetChangesValuesReportsToLifelineAndRaisesDeviceDataUpdate()
        {
            var data = IndicatorData();
            var indicator = new IndicatorSupport(data) { Version = 3 };
            CommandClassSupport updated = null;
            indicator.SupportDelegates.DeviceDataUpdate = s => updated = s;
            var network = Network(indicator);
            network.Lifeline.Add(new NodeTag(3));

            // Node 3 sets the backlight on; the report goes to the other lifeline node only.
            var sent = Receive(network, new byte[] { 0x87, 0x01, 0x00, 0x01, 0x30, 0x02, 0x63 }, from: 3).Single();
            Assert.Equal(0x63, data.Indicators[0].Properties[0].PropertyValue);
            // Only property 0x02 is in the Set, yet the timeout property also changes, from 0x1E
            // to 0x00.
            Assert.Equal(0x00, data.Indicators[0].Properties[1].PropertyValue);
            Assert.Equal(new byte[] { 0x87, 0x03, 0x63, 0x02, 0x30, 0x02, 0x63, 0x30, 0x07, 0x00 }, sent.Data);
            Assert.Equal(new NodeTag(1), sent.DstNode);
            // The DeviceDataUpdate delegate receives the handler whose data changed.
            Assert.Same(indicator, updated);

            // With ReportTypes.None the value still changes, but no report is sent.
            indicator.ReportTypes = ReportTypes.None;
            Assert.Empty(Receive(network, new byte[] { 0x87, 0x01, 0x00, 0x01, 0x30, 0x02, 0x00 }, from: 3));
            Assert.Equal(0x00, data.Indicators[0].Properties[0].PropertyValue);
        }

        [Fact]
        public void ZWavePlusInfoGetAnswersRoleNodeTypeAndIcons()
        {
            var data = new ZWavePlusInfoSupportData { RoleType = ZPIRoleTypes.CentralStaticController, InstallerIconType = new byte[] { 0x07, 0x00 }, UserIconType = new byte[] { 0x07, 0x01 } };
            var network = Network(new ZWavePlusInfoSupport(data));

            // The installer icon bytes, then the user icon bytes, close the report.
            Assert.Equal(new byte[] { 0x5E, 0x02, 0x02, 0x00, 0x00, 0x07, 0x00, 0x07, 0x01 }, Receive(network, new byte[] { 0x5E, 0x01 }).Single().Data);
        }

        [Fact]
        public void DeviceResetLocallyTriggerSendsNotificationToReportDestinationAndResets()
        {
            var handler = new DeviceResetLocallySupport { ReportDestinationType = ReportDestinationTypes.Fixed, ReportDestination = new NodeTag(5) };
            CommandClassSupport reset = null;
            handler.SupportDelegates.DeviceReset = s => reset = s;
            var network = Network(handler);

            // Setting the trigger flag through UpdateSupportData sends the notification at once,
            // to the fixed destination 5 rather than lifeline node 1. ResetDeviceOnNotification
            // then fires the DeviceReset delegate.
            handler.UpdateSupportData(new DeviceResetLocallySupportData { TriggerDeviceResetLocallyNotification = true, ResetDeviceOnNotification = true });

            var sent = network.SentFrames.Single();
            Assert.Equal(new byte[] { 0x5A, 0x01 }, sent.Data);
            Assert.Equal(new NodeTag(5), sent.DstNode);
            Assert.Same(handler, reset);
        }

        [Fact]
        public void GenericSupervisionAnswersSuccessForRegisteredCommandOnly()
        {
            var generic = new GenericCcSupport(0x25);
            byte[] called = null;
            // Only command 0x01 of class 0x25 has a callback.
            generic.CommandCallbacks[0x01] = (cmd, dst, src) => called = cmd;
            var network = Network(generic);

            // The Supervision Get holds session byte 0x85, length 3 and the command 0x25 0x01
            // 0xFF. The report echoes the session as 0x05, which is 0x85 without its high bit,
            // with status 0xFF.
            var sent = Receive(network, new byte[] { 0x6C, 0x01, 0x85, 0x03, 0x25, 0x01, 0xFF }).Single();
            Assert.Equal(new byte[] { 0x6C, 0x02, 0x05, 0xFF, 0x00 }, sent.Data);
            Assert.Equal(new byte[] { 0x25, 0x01, 0xFF }, called);

            // Command 0x02 has no callback, so session 0x06 is answered with status 0x00.
            Assert.Equal(new byte[] { 0x6C, 0x02, 0x06, 0x00, 0x00 }, Receive(network, new byte[] { 0x6C, 0x01, 0x06, 0x02, 0x25, 0x02 }).Single().Data);
        }

        [Fact]
        public void FrameForOtherEndPointOrWithDisallowedSchemeGetsNoAnswer()
        {
            var network = Network(new ZWavePlusInfoSupport() { Secure = true });
            // The handler is Secure, and the node holds S0 and S2_AUTHENTICATED.
            network.GrantedSchemes.AddRange(new[] { SecuritySchemes.S0, SecuritySchemes.S2_AUTHENTICATED });

            // The handler serves the root, so a frame for end point 1 gets no answer even under a
            // granted scheme.
            Assert.Empty(Receive(network, new byte[] { 0x5E, 0x01 }, endPoint: 1, scheme: SecuritySchemes.S2_AUTHENTICATED));
            Assert.Empty(Receive(network, new byte[] { 0x5E, 0x01 }, scheme: SecuritySchemes.NONE));
            // Unsecured and S0 frames both go unanswered, though S0 is granted.
            Assert.Empty(Receive(network, new byte[] { 0x5E, 0x01 }, scheme: SecuritySchemes.S0));
            // Only the S2_AUTHENTICATED frame is answered, and the reply keeps that scheme.
            Assert.Equal(SecuritySchemes.S2_AUTHENTICATED, Receive(network, new byte[] { 0x5E, 0x01 }, scheme: SecuritySchemes.S2_AUTHENTICATED).Single().SecurityScheme);
        }
    }
}
