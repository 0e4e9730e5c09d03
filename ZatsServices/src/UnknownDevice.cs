/*
 * Describes a device that has not been identified yet: its number, alias, libraries, chip series,
 * interface type, frequency, dev kit, file name filter and hop. The constructor copies the
 * arguments and derives HasDoorLockLibrary from the library list; HasAlias and HasHop report
 * whether those strings hold text. ToString gives a short tag showing only the first library.
 */
using System.Linq;
using ZWave.Enums;

namespace Zats.Services
{
    public class UnknownDevice
    {
        public int Number { get; set; }

        public string Alias { get; set; }

        public Libraries [] Libraries { get; set; }

        public DevKits DevKit { get; set; }

        public ChipSeries ChipSeries { get; set; }

        public InterfaceTypes InterfaceType { get; set; }

        public string Frequency { get; set; }

        public bool HasDoorLockLibrary { get; set; }

        public bool IsEmulated { get; set; }

        public string FileNameFilter { get; set; }

        public bool IsTestInterface { get; set; }

        /// <summary>
        /// Null and empty both count as having no alias; HasHop below follows the same rule.
        /// </summary>
        public bool HasAlias => !string.IsNullOrEmpty(this.Alias);

        public string Hop { get; set; }

        public bool HasHop => !string.IsNullOrEmpty(Hop);

        private Libraries [] _sampleLibs = new Libraries[] { ZWave.Enums.Libraries.DoorLock, ZWave.Enums.Libraries.FsSampleApp, ZWave.Enums.Libraries.ZwIpClientPlusSampleApp, ZWave.Enums.Libraries.ZwIpClientPlusSplitSampleApp, ZWave.Enums.Libraries.RouterSdkSampleApp, ZWave.Enums.Libraries.ReducedRfSampleApp, ZWave.Enums.Libraries.ApiLight };

        /// <summary>
        /// IsEmulated and IsTestInterface are not set here, so they start false until assigned.
        /// </summary>
        public UnknownDevice(
            int number,
            string alias,
            Libraries[] libraries,
            ChipSeries chipSeries,
            InterfaceTypes interfaceType,
            string frequency,
            DevKits devKit,
            string fileNameFilter,
            string hop)
        {
            this.Number = number;
            this.Alias = alias;
            this.Libraries = libraries;
            this.DevKit = devKit;
            this.FileNameFilter = fileNameFilter;

            this.ChipSeries = chipSeries;
            this.InterfaceType = interfaceType;
            this.Frequency = frequency;
            this.HasDoorLockLibrary = false;

            // The guard keeps Contains from running on a null array; a null or empty list leaves
            // HasDoorLockLibrary false, while { ApiLight, DoorLock } sets it true.
            if (this.Libraries != null && this.Libraries.Length > 0)
            {
                this.HasDoorLockLibrary = this.Libraries.Contains(ZWave.Enums.Libraries.DoorLock);
            }

            this.Hop = hop;
        }

        /// <summary>
        /// Number 3, alias "dev" and libraries { DoorLock, ApiLight } give "&lt;3, dev, chip
        /// series, DoorLock&gt;"; later libraries are not shown.
        /// </summary>
        public override string ToString()
        {
            // A null library list shows as nothing and an empty one as None.
            return string.Format("<{0}, {1}, {2}, {3}>", this.Number, this.Alias, this.ChipSeries, this.Libraries?.FirstOrDefault());
        }
    }
}
