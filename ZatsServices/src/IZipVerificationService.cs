namespace Zats.Services
{
    public interface IZipVerificationService
    {
        /// <summary>
        /// Each getter takes no arguments, so its result can differ between calls only through
        /// state the implementing object holds.
        /// </summary>
        System.Collections.Generic.List<byte> PanNIF_SecCC();
        System.Collections.Generic.List<byte> PanNIF_NoSecCC();

        System.Collections.Generic.List<byte> S2ModeLanNIF_SecCC();
        System.Collections.Generic.List<byte> S2ModeLanNIF_NoSecCC();

        System.Collections.Generic.List<byte> NoSecModeLanNIF_SecCC();
        System.Collections.Generic.List<byte> NoSecModeLanNIF_NoSecCC();

        System.Collections.Generic.List<byte> NoSecAppendedCC();
        System.Collections.Generic.List<byte> SecAppendedCC();

        System.Collections.Generic.List<byte> NoSecMode_NoSecAppendedCC();
        System.Collections.Generic.List<byte> NoSecMode_SecAppendedCC();

        System.Collections.Generic.List<byte> S0ModeLanNIF_SecCC();
        System.Collections.Generic.List<byte> S0ModeLanNIF_NoSecCC();

        void GwInitVerificationValues(COMMAND_CLASS_VERSION.VERSION_REPORT GwVersionReport);
    }
}
