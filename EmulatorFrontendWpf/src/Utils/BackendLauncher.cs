using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using JsonRPC.Shared.Utils;

namespace EmulatorFrontendWpf.Utils
{
    /// <summary>
    /// Starts and ends the back end program, which is built beside the front end
    /// (JsonRPC.Backend.exe, or JsonRPC.Backend.dll run with dotnet).
    /// </summary>
    public class BackendLauncher
    {
        private const string BackendProgramName = "JsonRPC.Backend";

        private Process backendProcess;

        private static string BackendDirectory => AppContext.BaseDirectory;

        private static string BackendExe => Path.Combine(BackendDirectory, BackendProgramName + ".exe");

        private static string BackendDll => Path.Combine(BackendDirectory, BackendProgramName + ".dll");

        public string BackendVersion
        {
            get
            {
                try
                {
                    return AssemblyName.GetAssemblyName(BackendDll).Version?.ToString() ?? "";
                }
                catch (Exception)
                {
                    return "not found";
                }
            }
        }

        /// <summary>
        /// Starts the back end in its own console window (it runs until a key is pressed there or
        /// it is shut down). False when it cannot be started.
        /// </summary>
        public bool StartBackendProcess()
        {
            try
            {
                ProcessStartInfo startInfo = File.Exists(BackendExe)
                    ? new ProcessStartInfo(BackendExe)
                    : new ProcessStartInfo("dotnet", "\"" + BackendDll + "\"");
                startInfo.WorkingDirectory = BackendDirectory;
                startInfo.UseShellExecute = true;
                startInfo.WindowStyle = ProcessWindowStyle.Minimized;
                backendProcess = Process.Start(startInfo);
                return backendProcess != null;
            }
            catch (Exception e)
            {
                ConsoleLogger.Instance.Error("The back end could not be started: " + e.Message);
                return false;
            }
        }

        public void KillBackendProcess()
        {
            try
            {
                if (backendProcess != null && !backendProcess.HasExited)
                {
                    backendProcess.Kill(true);
                }
            }
            catch (InvalidOperationException)
            {
                // It ended by itself in the meantime.
            }
        }
    }
}
