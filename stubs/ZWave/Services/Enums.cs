// Stand-in for the maker's Z-Wave library: enumerations the services name (values as the Z-Wave serial API numbers them).
using System;

namespace ZWave
{
    public enum Modes : byte
    {
        None = 0, NodeAny = 0x01, NodeController = 0x02, NodeSlave = 0x03, NodeExisting = 0x04, NodeStop = 0x05, NodeStopFailed = 0x06, NodeAnyS2 = 0x07
    }

    public enum LearnModes : byte
    {
        LearnModeDisable = 0, LearnModeClassic = 1, LearnModeNWI = 2, LearnModeNWE = 3, LearnModeSmartStart = 4
    }

    public enum ControllerChangeModes : byte
    {
        Start = 0x02, Stop = 0x05, StopFailed = 0x06
    }

    /// <summary>
    /// The frame types a zniffer watch selects (the header type byte of a frame).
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
        Default
    }

    public enum SubstituteResult
    {
        None
    }

    public enum SleepModes : byte
    {
        PowerDownSleep = 0, WakeUpOnRf = 1
    }

    public enum Tags
    {
        None
    }

    public enum ZWaveSet
    {
        NodeIdBase2
    }

    [Flags]
    public enum SecurityVersions
    {
        None = 0, S0 = 1, S2 = 2
    }

    public enum SecurityS0Delays { None }
    public enum SecurityS2ExtensionTypes { None }
    public enum SecurityS2MessageTypes { None }
    public enum SecurityS2ParameterTypes { None }
    public enum SecurityS2TestFrames { None }
    public enum TestExtensionS2Settings { None }
    public enum ByteData { None }
    public enum ProductPlusAppIds : byte { None = 0 }
}

namespace ZWave.Enums
{
    public enum Modes : byte
    {
        None = 0, NodeAny = 0x01, NodeController = 0x02, NodeSlave = 0x03, NodeExisting = 0x04, NodeStop = 0x05, NodeStopFailed = 0x06, NodeAnyS2 = 0x07
    }

    public enum LearnModes : byte
    {
        LearnModeDisable = 0, LearnModeClassic = 1, LearnModeNWI = 2, LearnModeNWE = 3, LearnModeSmartStart = 4, Claim = 0x80
    }

    public enum ControllerChangeModes : byte
    {
        Start = 0x02, Stop = 0x05, StopFailed = 0x06
    }

    public enum Security { None }
    public enum SupervisionReportStatuses : byte { NoSupport = 0x00, Working = 0x01, Fail = 0x02, Success = 0xFF }

    /// <summary>
    /// Bits that ask the session layer to wrap a frame (security, CRC-16, Multi Channel).
    /// </summary>
    [Flags]
    public enum SubstituteFlags
    {
        None = 0, S2TempOnly = 0x01, AllS2Scheme = 0x02, DryRun = 0x04, Crc16 = 0x08, MultiChannel = 0x10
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
        Unknown = 0, Begin, LearnReady, NodeFound, AddingRemovingSlave, AddingRemovingController, ProtocolDone, Done, Failed
    }

    public enum FailedNodeStatuses
    {
        Unknown = 0, ReplaceWithNewNodeReady, ReplaceWithNewNodeSucceed, ReplaceFailed
    }

    public enum RfRegions : byte
    {
        EU = 0x00, US = 0x01, ANZ = 0x02, HK = 0x03, IN = 0x05, IL = 0x06, RU = 0x07, CN = 0x08, US_LR = 0x09, JP = 0x20, KR = 0x21, UNDEF = 0xFE
    }

    public enum NodeIdBaseTypes : byte
    {
        NodeIdBaseType8bit = 1, NodeIdBaseType16bit = 2
    }
}

namespace ZWave.BasicApplication.Tests
{
    public enum TransmitRfOptions { None }
    public enum ButtonActions { None }
    public enum SecurityAuthentications { None }
    public enum SlaveLearnModes { None }
}

namespace ZWave.BasicApplication
{
    public enum TasksAccessPoint { None }
}

namespace ZWave.BasicApplication.Operations
{
    public enum SubstituteStatuses { None, Ok, Failed }
    public enum ApplicationControllerUpdate { None }
    public enum LearnModeStatuses { None, Started, Done, Failed }
    public enum ProtocolStatuses { None }
    public enum ReceiveStatuses { None }
    public enum RequestNeighborUpdateStatuses { None, Started, Done, Failed }
    public enum RoutingSchemes { Idle }
    public enum SerialApiCommands : byte { None }
    public enum SetSucReturnValues { SucSetFailed = 0, SucSetSucceeded = 1 }
    public enum SucUpdateStatuses { None, Done, Failed }
    public enum SubstitutionInfo { None }
}
