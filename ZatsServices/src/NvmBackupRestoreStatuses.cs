/*
 * Names the three result codes of an NVM backup or restore step as int values: 0 for OK, 1 for
 * Error and 255 for EOF.
 */
namespace Zats.Services
{
    public enum NvmBackupRestoreStatuses : int
    {
        OK = 0x00,
        Error = 0x01,
        /// <summary>
        /// EOF is 0xff, which is 255, and stands well apart from OK and Error.
        /// </summary>
        EOF = 0xff
    }
}
