/*
 * Most members take a DeviceHostClient that selects the target device; GblCreate and GetVersion
 * are the only two that take none. Programming, backup, erase, reset and SetHomeId return an int
 * status, while queries return bool, ChipSeries, string or byte arrays.
 */
namespace Zats.Services
{
    /// <summary>
    /// The programming interface makes it able to program a sample.
    /// </summary>
    public interface IProgrammingProvider
    {
        /// <summary>
        /// The prk and puk byte arrays travel together with the isAddS2Keypair flag.
        /// </summary>
        int ProgramSample(DeviceHostClient deviceHostClient, string samplePath, bool isAddS2Keypair, byte[] prk, byte[] puk);

        int BackUpSample(DeviceHostClient deviceHostClient, string backUpPath);

        /// <summary>
        /// tokenPaths is a string array, so several token files can be passed at once; the two
        /// overloads below combine it with a sample path, a bootloader path or both.
        /// </summary>
        int ProgramBootLoader(DeviceHostClient deviceHostClient, string[] tokenPaths, string bootLoaderPath);

        int ProgramSampleWithBootLoaderKeys(DeviceHostClient deviceHostClient, string samplePath, string[] tokenPaths);

        int ProgramSampleWithBootLoaderImageAndKeys(DeviceHostClient deviceHostClient, string samplePath, string[] tokenPaths, string bootLoaderPath);

        bool HasFirmware(DeviceHostClient deviceHostClient);

        ChipSeries GetChipSeries(DeviceHostClient deviceHostClient);

        int SetHomeId(DeviceHostClient deviceHostClient, byte[] homeId);

        int ResetSample(DeviceHostClient deviceHostClient);

        int EraseSample(DeviceHostClient deviceHostClient);

        string GetPowerMeasure(DeviceHostClient deviceHostClient, int windowLenght);
        byte[] GetDsk(DeviceHostClient deviceHostClient);

        byte[] GetPrk(DeviceHostClient deviceHostClient);

        /// <summary>
        /// Takes a raw args string instead of typed parameters.
        /// </summary>
        int Run(DeviceHostClient deviceClientHost, string args);

        int GblCreate(string hexFilePath, string gblFilePath, string signKeyFilePath, string encryptKeyFilePath);

        string GetVersion();

        int RenewDsk(DeviceHostClient deviceHostClient);

        string GetSecurityStatusInfo(DeviceHostClient deviceHostClient);
    }
}
