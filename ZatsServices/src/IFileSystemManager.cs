/*
 * Declares file path lookup relative to a settable BasePath and Profile. Callers choose between an
 * overload that filters by library, chip series, frequency and dev kit and one that takes a
 * free-form filter string.
 */
using ZWave;
using ZWave.Enums;

namespace Zats.Services {
    public interface IFileSystemManager {


        string BasePath { get; set; }
        Profile CurrentProfile { get; set; }
        /// <summary>
        /// Same as the next overload plus an ending string.
        /// </summary>
        string GetLatestFilePath(Libraries lib, ChipSeries chipSeries, string frequency, string ending, DevKits devKit, params string[] regexFilters);

        string GetLatestFilePath(Libraries lib, ChipSeries chipSeries, string frequency, DevKits devKit, params string[] regexFilters);
        string GetLatestFilePath(string filter, DevKits devKit, params string[] regexFilters);
    }
}
