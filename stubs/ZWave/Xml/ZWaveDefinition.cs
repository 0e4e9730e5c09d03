// Stand-in for the maker's Z-Wave XML library: the command class definitions read from an XML file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ZWave.Xml.Application
{
    public enum ParamModes
    {
        In,
        Out
    }

    public class Param
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Text { get; set; }
        [XmlAttribute] public int Bits { get; set; } = 8;
        [XmlAttribute] public ParamModes Mode { get; set; } = ParamModes.In;
        [XmlElement("Param")] public List<Param> Param1 { get; set; } = new List<Param>();
    }

    public class Command
    {
        [XmlAttribute] public byte KeyId { get; set; }
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Text { get; set; }
        [XmlIgnore] public string Key => "0x" + KeyId.ToString("X2");
        [XmlElement("Param")] public List<Param> Param { get; set; } = new List<Param>();
    }

    public class CommandClass
    {
        [XmlAttribute] public byte KeyId { get; set; }
        [XmlAttribute] public byte Version { get; set; } = 1;
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Text { get; set; }
        [XmlIgnore] public string Key => "0x" + KeyId.ToString("X2");
        [XmlElement("Command")] public List<Command> Command { get; set; } = new List<Command>();
    }

    /// <summary>
    /// A generic device class of the definitions.
    /// </summary>
    public class GenericDevice
    {
        [XmlAttribute] public byte KeyId { get; set; }
        [XmlAttribute] public string Text { get; set; }
    }

    /// <summary>
    /// The command classes of a definition file: one CommandClass element per class and version,
    /// each with its Command elements and their (nested) Param elements.
    /// </summary>
    [XmlRoot("ZWaveDefinition")]
    public class ZWaveDefinition
    {
        [XmlElement("CommandClass")] public List<CommandClass> CommandClasses { get; set; } = new List<CommandClass>();

        public static ZWaveDefinition Load(string path)
        {
            using FileStream stream = File.OpenRead(path);
            return (ZWaveDefinition)new XmlSerializer(typeof(ZWaveDefinition)).Deserialize(stream);
        }

        /// <summary>
        /// The class with this id in the given version, or else its highest version below it.
        /// </summary>
        public CommandClass FindCommandClass(int keyId, int version)
        {
            return CommandClasses.Where(cc => cc.KeyId == keyId && cc.Version <= version)
                .OrderByDescending(cc => cc.Version).FirstOrDefault();
        }

        public Command FindCommand(CommandClass commandClass, int keyId)
        {
            return commandClass?.Command.FirstOrDefault(c => c.KeyId == keyId);
        }
    }
}
