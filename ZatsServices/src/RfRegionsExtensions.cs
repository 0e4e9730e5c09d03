/*
 * Converts between this namespace's RfRegions enum and the Z-Wave library's RfRegions enum, and
 * gives a region's frequency name as a string. The mapping is not one-to-one, so a round trip can
 * change a value.
 */
using ZWaveRfRegions = ZWave.BasicApplication.Enums.RfRegions;

namespace Zats.Services
{
    public static class RfRegionsExtensions
    {
        /// <summary>
        /// Both conversions share the name ToRfRegion; the compiler picks one from the receiver's
        /// enum type.
        /// </summary>
        public static RfRegions ToRfRegion(this ZWaveRfRegions rfRegion)
        {
            // Any library value that has no case below, including UNDEF, comes back as UNKNOWN.
            RfRegions rfRegions = RfRegions.UNKNOWN;

            switch(rfRegion)
            {
                case ZWaveRfRegions.US: rfRegions = RfRegions.US; break;
                case ZWaveRfRegions.US_LR: rfRegions = RfRegions.US_LR; break;
                case ZWaveRfRegions.EU: rfRegions = RfRegions.EU; break;
                case ZWaveRfRegions.HK: rfRegions = RfRegions.HK; break;
                case ZWaveRfRegions.IN: rfRegions = RfRegions.IN; break;
                case ZWaveRfRegions.IL: rfRegions = RfRegions.IL; break;
                case ZWaveRfRegions.RU: rfRegions = RfRegions.RU; break;
                case ZWaveRfRegions.JP: rfRegions = RfRegions.JP; break;
                case ZWaveRfRegions.KR: rfRegions = RfRegions.KR; break;
                case ZWaveRfRegions.CN: rfRegions = RfRegions.CN; break;
                case ZWaveRfRegions.ANZ: rfRegions = RfRegions.ANZ; break;
            }

            return rfRegions;
        }

        public static ZWaveRfRegions ToRfRegion(this RfRegions rfRegion)
        {
            // Starts at UNDEF, so values without a case, and MY explicitly, map to UNDEF.
            ZWaveRfRegions zwRfRegion = ZWaveRfRegions.UNDEF;

            switch (rfRegion)
            {
                case RfRegions.UNKNOWN: zwRfRegion = ZWaveRfRegions.UNDEF; break;
                case RfRegions.US: zwRfRegion = ZWaveRfRegions.US; break;
                case RfRegions.US_LR: zwRfRegion = ZWaveRfRegions.US_LR; break;
                // Backup and end-device variants fold into US_LR, so converting US_LR_BACKUP there
                // and back gives US_LR, not the original value.
                case RfRegions.US_LR_BACKUP: zwRfRegion = ZWaveRfRegions.US_LR; break;
                case RfRegions.US_LR_END_DEVICE: zwRfRegion = ZWaveRfRegions.US_LR; break;
                case RfRegions.EU: zwRfRegion = ZWaveRfRegions.EU; break;
                case RfRegions.HK: zwRfRegion = ZWaveRfRegions.HK; break;
                case RfRegions.MY: zwRfRegion = ZWaveRfRegions.UNDEF; break;
                case RfRegions.IN: zwRfRegion = ZWaveRfRegions.IN; break;
                case RfRegions.IL: zwRfRegion = ZWaveRfRegions.IL; break;
                case RfRegions.RU: zwRfRegion = ZWaveRfRegions.RU; break;
                case RfRegions.JP: zwRfRegion = ZWaveRfRegions.JP; break;
                case RfRegions.KR: zwRfRegion = ZWaveRfRegions.KR; break;
                case RfRegions.CN: zwRfRegion = ZWaveRfRegions.CN; break;
                case RfRegions.ANZ: zwRfRegion = ZWaveRfRegions.ANZ; break;
            }

            return zwRfRegion;
        }

        public static string ToFrequency(this RfRegions rfRegion)
        {
            string frequency = null;
            // Every other value falls back to the enum name, so EU gives "EU" and US_LR_BACKUP
            // gives "US_LR_BACKUP".
            if (rfRegion == RfRegions.US_LR)
            {
                frequency = "US_LR";
            }
            else
            {
                frequency = rfRegion.ToString();
            }
            return frequency;
        }
    }
}
