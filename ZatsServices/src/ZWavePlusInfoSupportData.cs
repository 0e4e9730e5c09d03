using System.Xml.Serialization;
using ZWave.Xml.Application;
using ZWave.CommandClasses;
using ZWave.BasicApplication;

namespace Zats.Services
{
    /// <summary>
    /// Z-Wave Plus Info Support of [command class definition] data.
    /// </summary>
    public class ZWavePlusInfoSupportData : CommandClassSupportData
    {
        /// <summary>
        /// Zwave Version.
        /// </summary>
        [ParameterSeparator(1, "Z-Wave Plus Info Report")]
        [XmlDataParameter(1, (byte)COMMAND_CLASS.ZWAVEPLUS_INFO, 2, new byte[] { 0 })]
        public byte ZWaveVersion { get; set; } = 0x02;

        /// <summary>
        /// Role Type.
        /// </summary>
        [XmlDataParameter(1, (byte)COMMAND_CLASS.ZWAVEPLUS_INFO, 2, new byte[] { 1 })]
        public ZPIRoleTypes RoleType { get; set; } = ZPIRoleTypes.SlaveAlwaysOn;

        /// <summary>
        /// Node Type.
        /// </summary>
        [XmlDataParameter(1, (byte)COMMAND_CLASS.ZWAVEPLUS_INFO, 2, new byte[] { 2 })]
        public ZPINodeTypes NodeType { get; set; }

        /// <summary>
        /// Installer Icon Type.
        /// </summary>
        [XmlDataParameter(2, (byte)COMMAND_CLASS.ZWAVEPLUS_INFO, 2, new byte[] { 3 })]
        public byte[] InstallerIconType { get; set; } = new byte[] { 0x07, 0x00 };

        /// <summary>
        /// User Icon Type.
        /// </summary>
        [XmlDataParameter(2, (byte)COMMAND_CLASS.ZWAVEPLUS_INFO, 2, new byte[] { 4 })]
        public byte[] UserIconType { get; set; } = new byte[] { 0x07, 0x00 };
    }
}
