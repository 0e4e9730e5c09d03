/*
 * Tests small helpers: Zats Assert, AutoSwitch logging, RF region conversions, IncludeSettings
 * defaults, per-device SendDataSettings, and byte conversions of generated message types. xUnit's
 * Assert and the service's ZAssert are used side by side.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zats.Services;
using Utils.UI.Enums;
using ZAssert = global::Zats.Services.Assert;
using ZWaveRfRegions = ZWave.BasicApplication.Enums.RfRegions;

namespace Tests.Services
{
    public class HelperTests
    {
        [Fact]
        public void Assert_ThrowsAssertionExceptionWithTheFormattedMessage()
        {
            // The message is formatted from its arguments: "node {0}" with 5 gives "node 5".
            var failure = Assert.Throws<AssertionException>(() => ZAssert.IsTrue(false, "node {0}", 5));
            Assert.Equal("node 5", failure.Message);
            ZAssert.IsTrue(true, "never");
            Assert.Throws<AssertionException>(() => ZAssert.IsFalse(true));
        }

        [Fact]
        public void AutoSwitch_LogsSetAndResetUnderTheOneUseName()
        {
            var log = new List<string>();
            var autoSwitch = new AutoSwitch("Default", (text, level) => log.Add(text));
            // The name applies to one set and reset only. The next Set logs under "Default" again.
            autoSwitch.SwitchName = "Once";
            // Disposing the value Set returns resets the switch, which logs "Once FALSE".
            using (autoSwitch.Set())
            {
                Assert.True(autoSwitch);
            }
            // Not disposed, so only "Default TRUE" is logged.
            autoSwitch.Set();

            Assert.Equal(new[] { "Once TRUE", "Once FALSE", "Default TRUE" }, log);
        }

        [Fact]
        public void RfRegions_ConvertBothWaysAndLoseTheLongRangeVariants()
        {
            Assert.Equal(RfRegions.ANZ, ZWaveRfRegions.ANZ.ToRfRegion());
            // The end-device long-range variant converts to plain US_LR.
            Assert.Equal(ZWaveRfRegions.US_LR, RfRegions.US_LR_END_DEVICE.ToRfRegion());
            // MY has no match in the library's enum and becomes UNDEF, which converts back as
            // UNKNOWN.
            Assert.Equal(ZWaveRfRegions.UNDEF, RfRegions.MY.ToRfRegion());
            Assert.Equal(RfRegions.UNKNOWN, ZWaveRfRegions.UNDEF.ToRfRegion());
            Assert.Equal(("US_LR", "US_LR_BACKUP"), (RfRegions.US_LR.ToFrequency(), RfRegions.US_LR_BACKUP.ToFrequency()));
        }

        [Fact]
        public void IncludeSettings_ClearRestoresTheDefaults()
        {
            var settings = new IncludeSettings { JoinDSK = new byte[] { 1, 2 }, IncludeMode = Modes.NodeSlave, SetupNodeLifelineSettings = SetupNodeLifelineSettings.SkipAllSteps, TimeoutMs = 5 };
            settings.Clear();

            Assert.Equal((null, Modes.NodeAny, (int?)null), (settings.JoinDSK, settings.IncludeMode, settings.TimeoutMs));
            // After Clear, the lifeline settings hold 0x17E without the IsSetAsSisAutomatically
            // flag.
            Assert.Equal(0x17E, (int)settings.SetupNodeLifelineSettings);
            Assert.False(settings.SetupNodeLifelineSettings.HasFlag(SetupNodeLifelineSettings.IsSetAsSisAutomatically));
        }

        [Fact]
        public void SendDataSettings_AreKeptPerDevice()
        {
            var dm = Bench.Create(LibTypes.ControllerStaticLib, LibTypes.ControllerStaticLib);
            var settings = new SendDataSettings(dm);
            Alias a1 = new Alias(1), a2 = new Alias(2);
            settings.SetSecure(a1, false);
            // Goes straight into device 1's network settings, as the assert below shows.
            settings.SetTransportServiceMaxSize(a1, 46);

            Assert.Equal(false, settings.GetSecure(a1));
            // Device 2 was never set, so it has no value rather than a default.
            Assert.Null(settings.GetSecure(a2));
            Assert.Equal(46, dm.GetDevice(a1).Network.TransportServiceMaxSegmentSize);
            settings.SetSecure(a1, null);
            Assert.Null(settings.GetSecure(a1));
            settings.SetCRC16(a1, true);
            // Clear drops every setting of that device, so CRC16 reads false again.
            settings.Clear(a1);
            Assert.False(settings.GetCRC16(a1));
        }

        [Fact]
        public void GeneratedMessages_RoundTripTheirBytes()
        {
            byte[] assign = { 0x04, 0x03, 0x00, 0x05, 0xC0, 0xFF, 0xEE, 0x01 };
            // Converted straight from bytes: two header bytes, a two-byte new node ID, then a
            // four-byte home ID.
            ZWAVE_CMD_CLASS_LR.ASSIGN_ID assignId = assign;
            Assert.Equal(new byte[] { 0x00, 0x05 }, assignId.newNodeId);
            Assert.Equal(new byte[] { 0xC0, 0xFF, 0xEE, 0x01 }, assignId.newHomeId);
            Assert.Equal(assign, (byte[])assignId);
            // Five bytes leave only one for the home ID, which comes back with that one byte and
            // no error.
            ZWAVE_CMD_CLASS_LR.ASSIGN_ID shortFrame = new byte[] { 0x04, 0x03, 0x00, 0x05, 0xC0 };
            Assert.Single(shortFrame.newHomeId);

            byte[] set = { 0x78, 0x01, 0x07, 0x02, 0xAA, 0xBB, 0x65, 0x02, 0x4C, 0x31 };
            COMMAND_CLASS_PROVISIONING_LIST.PROVISION_SET provisionSet = set;
            var extension = provisionSet.metadataExtension.Single();
            // The extension's type and critical bit share one byte: 0x65 = 0x32 << 1 | 1. A length
            // of 2 and the two text bytes follow.
            Assert.Equal((0x32, 1, "L1"), (extension.metaDataType.Type, extension.metaDataType.Critical, System.Text.Encoding.ASCII.GetString(extension.Value.ToArray())));
            Assert.Equal(set, (byte[])provisionSet);
        }
    }
}
