// Stand-in for the maker's Z-Wave library: enumerations the services name (values as the Z-Wave serial API numbers them).
using System;

namespace ZWave
{
    public enum Modes : byte
    {
        NodeAny = 0x01, NodeAnyS2 = 0x07
    }

    public enum LearnModes : byte
    {
        LearnModeClassic = 1
    }

    /// <summary>
    /// In this stub the enum declares no members, so no controller change mode can be named; the
    /// library's enum names the modes that a controller change is started and stopped with.
    /// </summary>
    public enum ControllerChangeModes : byte
    {
    }

    /// <summary>
    /// The frame types a sniffer watch selects (the header type byte of a frame).
    /// </summary>
    public static class HeaderTypes
    {
        public static readonly byte[] TRANSFER_ACKNOWLEDGE = { 0x03 };
        public static readonly byte[] ALL_ACKNOWLEDGE = { 0x03, 0x83 };
    }

    public interface IMessageBox
    {
    }

    public interface IManualService
    {
    }

    public class ApplicationToken
    {
        public class Supervision
        {
        }
    }

    public enum ServiceSettings
    {
    }

    public enum SubstituteResult
    {
    }

    public enum SleepModes : byte
    {
    }

    public enum Tags
    {
    }

    public enum ZWaveSet
    {
        NodeIdBase2
    }

    [Flags]
    public enum SecurityVersions
    {
        S0 = 1, S2 = 2
    }

    public enum SecurityS0Delays { }
    public enum SecurityS2ExtensionTypes { }
    public enum SecurityS2MessageTypes { }
    public enum SecurityS2ParameterTypes { }
    public enum SecurityS2TestFrames { }
    public enum TestExtensionS2Settings { }
    public enum ByteData { }
    public enum ProductPlusAppIds : byte { }
}

namespace ZWave.Enums
{
    /// <summary>
    /// Only these two add and remove modes exist in this stub; the library's enum has more, such as
    /// a mode that stops an inclusion.
    /// </summary>
    public enum Modes : byte
    {
        NodeAny = 0x01, NodeAnyS2 = 0x07
    }

    public enum LearnModes : byte
    {
        LearnModeDisable = 0, LearnModeClassic = 1, Claim = 0x80
    }

    public enum ControllerChangeModes : byte
    {
    }

    public enum Security { }
    public enum SupervisionReportStatuses : byte { }

    /// <summary>
    /// Bits that ask the session layer to wrap a frame (security, CRC-16, Multi Channel).
    /// </summary>
    [Flags]
    public enum SubstituteFlags
    {
        S2TempOnly = 0x01, AllS2Scheme = 0x02, DryRun = 0x04, Crc16 = 0x08, MultiChannel = 0x10
    }

    /// <summary>
    /// The Z-Wave libraries a module can run.
    /// </summary>
    public enum Libraries
    {
        None = 0, ControllerStaticLib, ControllerBridgeLib, EndDeviceLib, DoorLock, FsSampleApp, ZwIpClientPlusSampleApp,
        ZwIpClientPlusSplitSampleApp, RouterSdkSampleApp, ReducedRfSampleApp, ApiLight
    }

    public enum BaudRates
    {
        _115200 = 115200
    }
}

namespace ZWave.BasicApplication.Enums
{
    public enum NodeStatuses
    {
        Begin = 1, LearnReady, NodeFound, Done = 7, Failed
    }

    public enum FailedNodeStatuses
    {
        ReplaceWithNewNodeReady = 1, ReplaceWithNewNodeSucceed, ReplaceFailed
    }

    public enum RfRegions : byte
    {
        EU = 0x00, US = 0x01, ANZ = 0x02, HK = 0x03, IN = 0x05, IL = 0x06, RU = 0x07, CN = 0x08, US_LR = 0x09, JP = 0x20, KR = 0x21, UNDEF = 0xFE
    }

    public enum NodeIdBaseTypes : byte
    {
        NodeIdBaseType16bit = 2
    }
}

namespace ZWave.BasicApplication.Tests
{
    public enum TransmitRfOptions { }
    public enum ButtonActions { }
    public enum SecurityAuthentications { }
    public enum SlaveLearnModes { }
}

namespace ZWave.BasicApplication
{
    public enum TasksAccessPoint { }
}

namespace ZWave.BasicApplication.Operations
{
    public enum SubstituteStatuses { Ok = 1 }
    public enum ApplicationControllerUpdate { }
    public enum LearnModeStatuses { Started = 1, Done, Failed }
    public enum ProtocolStatuses { }
    public enum ReceiveStatuses { None }
    public enum RequestNeighborUpdateStatuses { Done = 2, Failed }
    public enum RoutingSchemes { }
    public enum SerialApiCommands : byte { }
    public enum SetSucReturnValues { SucSetFailed = 0, SucSetSucceeded = 1 }
    public enum SucUpdateStatuses { Done = 1, Failed }
    public enum SubstitutionInfo { }
}
