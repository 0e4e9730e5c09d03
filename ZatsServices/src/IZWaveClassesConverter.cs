/*
 * Turns raw command bytes and command class IDs or names into descriptions and CommandClass or
 * Command objects.
 */
using ZWave.Xml.Application;

namespace Zats.Services
{
    public interface IZWaveClassesConverter
    {
        string GetFullDescription(byte[] command);
        /// <summary>
        /// version defaults to 1 when omitted, as in the byte-based lookups below.
        /// </summary>
        string GetCommandClassName(byte commandClassId, byte version = 1);
        CommandClass GetCommandClass(byte commandClassId, byte version = 1);
        /// <summary>
        /// Takes a single string holding both name and version instead of separate ID and version
        /// bytes.
        /// </summary>
        CommandClass GetCommandClass(string commandClassNameWithVersion);
        string GetCommandName(byte commandClassId, byte commandId, byte version = 1);
        Command GetCommand(CommandClass commandClass, byte commandId);
    }
}
