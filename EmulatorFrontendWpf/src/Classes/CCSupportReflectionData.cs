using System;
using System.Linq;

namespace EmulatorFrontendWpf.Classes
{
    /// <summary>
    /// Describes one command class for reflection-built support reports. It is included only while
    /// the support level lies from MinVersion to MaxVersion.
    /// </summary>
    public class CCSupportReflectionData
    {
        /// <summary>
        /// This always matches a property name in a Report Command - (Without the "Report" suffix).
        /// </summary>
        public string CommandClassSupportName { get; set; }

        /// <summary>
        /// This is the CommandClass name that is reported from SmartStart in 0x86 CC v4 commands.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// CommandClass Id
        /// </summary>
        public byte CommandClassId { get; set; }

        /// <summary>
        /// Support level needed to include in commands (0 = always)
        /// </summary>
        public int MinVersion { get; set; }

        /// <summary>
        /// Support level > this indicates removed from commands
        /// </summary>
        public int MaxVersion { get; set; }

        /// <summary>
        /// Needs additional "Supported" parameter. For example: [Version CC:0x86.01.13.01.5(Command Class Report, v3)]
        /// </summary>
        public bool HasParameter { get; set; }
    }
}
