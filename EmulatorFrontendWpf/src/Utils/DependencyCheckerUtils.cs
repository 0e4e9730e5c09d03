/*
 * Finds the full path of commander.exe by checking three places in turn: the top level of every
 * fixed drive, then Program Files, then the 32-bit Program Files folder, stopping at the first
 * non-empty result. Each search first collects top-level folders whose names match a few wildcard
 * patterns, then searches each of those folders recursively for the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JsonRPC.Shared.Utils;

namespace EmulatorFrontendWpf.Utils
{
    public static class DependencyCheckerUtils
    {
        /// <summary>
        /// Returns an empty string when none of the three searches finds the file, so callers
        /// should test the result with IsNullOrEmpty.
        /// </summary>
        public static string AutodetectSimplicityCommanderPath()
        {
            string simplicityCommanderPath = GetApplicationPath(null, "commander.exe");

            if(string.IsNullOrEmpty(simplicityCommanderPath))
            {
                simplicityCommanderPath = GetApplicationPath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "commander.exe");
            }

            if(string.IsNullOrEmpty(simplicityCommanderPath))
            {
                simplicityCommanderPath = GetApplicationPath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "commander.exe");
            }

            return simplicityCommanderPath;
        }

        private static string GetApplicationPath(string? rootPath, string applicationFile)
        {
            string result = string.Empty;

            List<DirectoryInfo> rootDirs = new List<DirectoryInfo>();

            string[] pathStrings = new string[] { "*silabs*", "*sigma*", "*silicon*", "*simplicity*" };

            if (rootPath == null) // check all drives
            {
                // A null root means every fixed drive root is scanned; removable and network
                // drives are skipped.
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    if (drive.DriveType == DriveType.Fixed)
                    {
                        try
                        {
                            DirectoryInfo rootDir = drive.RootDirectory;

                            // Scan for directories with specific names
                            foreach (string pathString in pathStrings)
                            {
                                // Only folders directly under the root are matched, and a folder
                                // matching two patterns is added twice: "silabs-simplicity"
                                // matches both *silabs* and *simplicity*.
                                var dirs = rootDir.GetDirectories(pathString, SearchOption.TopDirectoryOnly);
                                if (dirs != null)
                                    rootDirs.AddRange(dirs);
                            }


                        }
                        catch (IOException ex)
                        {
                            // An IOException skips that drive's remaining patterns, but folders
                            // already added from it are kept.
                            ConsoleLogger.Instance.Error("Exception thrown in ZatsDefinitionUtils.GetApplicationPath: " + ex.Message);
                        }

                    }
                }
            }
            else
            {
                DirectoryInfo rootDir = new DirectoryInfo(rootPath);

                // Scan for directories with specific names
                foreach (string pathString in pathStrings)
                {
                    var dirs = rootDir.GetDirectories(pathString, SearchOption.TopDirectoryOnly);
                    if (dirs != null)
                        rootDirs.AddRange(dirs);
                }


            }



            // Scan for specific files within directories
            foreach (DirectoryInfo dir in rootDirs)
            {
                try
                {
                    // The patterns' order decides which folders are searched first.
                    var files = dir.GetFiles(applicationFile, SearchOption.AllDirectories);
                    if (files != null && files.Length > 0)
                    {
                        // When several copies exist, the first one the search returns is used.
                        result = files[0].FullName;
                        break;
                    }
                }
                catch (UnauthorizedAccessException) { }
            }

            return result;
        }

    }
}
