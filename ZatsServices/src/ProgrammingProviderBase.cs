/*
 * Builds a command line for the external programmer tool for each job (programming images, reading
 * keys, measuring power, creating a GBL, querying version and security status). It runs every
 * command through the one ProgrammerAction helper and turns the exit code and standard output into
 * the job's result. A path ending in .dll is started through dotnet with the path quoted as its
 * first argument; any other path is started directly. Each run is logged through the optional
 * callback, with success meaning exit code 0. Jobs that return text or bytes give null whenever
 * the exit code is not 0.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Zats.Services
{
    /// <summary>
    /// Runs the programmer tool (appPath; a .dll runs through dotnet) with the arguments of each job and reads its
    /// answer from its output. A provider for a chip family adds the jobs it does its own way.
    /// </summary>
    public abstract class ProgrammingProviderBase
    {
        /// <summary>
        /// Optional: when it is null, the tool still runs but nothing is logged.
        /// </summary>
        private readonly Action<bool, string> _logAction;

        public string AppPath { get; }

        protected ProgrammingProviderBase(string appPath, Action<bool, string> logAction)
        {
            AppPath = appPath;
            _logAction = logAction;
        }

        protected void LogProgrammerAction(bool isSuccess, string text)
        {
            _logAction?.Invoke(isSuccess, text);
        }

        protected int ProgrammerAction(string args, string name, int timeoutMs)
        {
            return ProgrammerAction(args, name, timeoutMs, out _);
        }

        /// <summary>
        /// Runs the tool and returns its exit code (-1 when it did not end in time); output is what it wrote.
        /// </summary>
        protected int ProgrammerAction(string args, string name, int timeoutMs, out string output)
        {
            // The check ignores case. Example: AppPath tool.dll with args -v starts dotnet with
            // the arguments "tool.dll" -v, while tool.exe is started itself with -v.
            bool isDll = AppPath.EndsWith(".dll", StringComparison.OrdinalIgnoreCase);
            ProcessStartInfo startInfo = new ProcessStartInfo(isDll ? "dotnet" : AppPath, isDll ? $"\"{AppPath}\" {args}" : args)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            int ret = -1;
            using (Process process = Process.Start(startInfo))
            {
                // Both streams are read asynchronously before waiting, so a tool that writes a lot
                // cannot stall on a full pipe while this method waits for it to exit.
                var error = process.StandardError.ReadToEndAsync();
                var standardOutput = process.StandardOutput.ReadToEndAsync();
                // On timeout ret stays -1 and the whole process tree is killed. The output written
                // so far is still returned, and the log entry counts as a failure because only
                // exit code 0 is a success.
                if (process.WaitForExit(timeoutMs))
                {
                    process.WaitForExit();
                    ret = process.ExitCode;
                }
                else
                {
                    process.Kill(true);
                }
                output = standardOutput.Result;
                // The log line is the job name, the arguments and anything the tool wrote to
                // standard error, with surrounding whitespace trimmed.
                LogProgrammerAction(ret == 0, $"{name}: {args} {error.Result}".Trim());
            }
            return ret;
        }

        /// <summary>
        /// Wraps every path in double quotes and joins them with spaces, so a path containing
        /// spaces stays one argument; an empty array gives an empty string.
        /// </summary>
        private static string Quote(string[] paths)
        {
            return string.Join(" ", paths.Select(p => $"\"{p}\""));
        }

        public int ProgramBootLoader(DeviceHostClient deviceHostClient, string[] tokenPaths, string bootLoaderPath)
        {
            return ProgrammerAction($"-c {deviceHostClient.Host.PName} -p \"{bootLoaderPath}\" -tk {Quote(tokenPaths)}", "Program Bootloader", 300000);
        }

        public int ProgramSampleWithBootLoaderKeys(DeviceHostClient deviceHostClient, string samplePath, string[] tokenPaths)
        {
            return ProgrammerAction($"-c {deviceHostClient.Host.PName} -p \"{samplePath}\" -tk {Quote(tokenPaths)}", "Program Sample", 300000);
        }

        public int ProgramSampleWithBootLoaderImageAndKeys(DeviceHostClient deviceHostClient, string samplePath, string[] tokenPaths, string bootLoaderPath)
        {
            // The sample is programmed only after the bootloader step returned 0. Otherwise that
            // step's code (for example -1 on timeout) is returned and the sample step never runs.
            int ret = ProgramBootLoader(deviceHostClient, tokenPaths, bootLoaderPath);
            return ret == 0 ? ProgramSampleWithBootLoaderKeys(deviceHostClient, samplePath, tokenPaths) : ret;
        }

        public string GetPowerMeasure(DeviceHostClient deviceHostClient, int windowLenght)
        {
            // The timeout is the measurement window plus 30 s: a window of 5000 gives 35000 ms.
            return ProgrammerAction($"-c {deviceHostClient.Host.PName} -pm {windowLenght}", "Power Measure", windowLenght + 30000, out string output) == 0 ? output : null;
        }

        public byte[] GetDsk(DeviceHostClient deviceHostClient)
        {
            // The tool's text output is handed to Utils.Tools.GetBytes only on exit code 0; GetPrk
            // below follows the same pattern with -rprk.
            return ProgrammerAction($"-c {deviceHostClient.Host.PName} -rdsk", "Read DSK", 30000, out string output) == 0 ? Utils.Tools.GetBytes(output) : null;
        }

        public byte[] GetPrk(DeviceHostClient deviceHostClient)
        {
            return ProgrammerAction($"-c {deviceHostClient.Host.PName} -rprk", "Read PRK", 30000, out string output) == 0 ? Utils.Tools.GetBytes(output) : null;
        }

        public int GblCreate(string hexFilePath, string gblFilePath, string signKeyFilePath, string encryptKeyFilePath)
        {
            return ProgrammerAction($"-gbl \"{hexFilePath}\" \"{gblFilePath}\" -sign \"{signKeyFilePath}\" -encrypt \"{encryptKeyFilePath}\"", "Create GBL", 60000);
        }

        public string GetVersion()
        {
            return ProgrammerAction("-v", "Version", 30000, out string output) == 0 ? output.Trim() : null;
        }

        public int RenewDsk(DeviceHostClient deviceHostClient)
        {
            return ProgrammerAction($"-c {deviceHostClient.Host.PName} -renewdsk", "Renew DSK", 60000);
        }

        public string GetSecurityStatusInfo(DeviceHostClient deviceHostClient)
        {
            return ProgrammerAction($"-c {deviceHostClient.Host.PName} -secinfo", "Security Status", 30000, out string output) == 0 ? output.Trim() : null;
        }
    }
}
