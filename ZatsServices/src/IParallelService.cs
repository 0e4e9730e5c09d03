namespace Zats.Services
{
    /// <summary>
    /// The parallel service can send the following application command data frames in parallel to a set of controllers: FUNC_ID_ZW_GET_VERSION
    /// FUNC_ID_MEMORY_GET_ID, FUNC_ID_ZW_SET_DEFAULT, FUNC_ID_SERIAL_API_GET_CAPABILITIES, FUNC_ID_SERIAL_API_GET_INIT_DATA
    /// These frames are automatically send in different thread, so every controller gets the same frame at relative the same moment.
    /// </summary>
    public interface IParallelService
    {
        void GetVersion(params Alias[] deviceNumbers);

        void MemoryGetId(params Alias[] deviceNumbers);

        void Reset(params Alias[] deviceNumbers);

        void SerialApiGetCapabilities(params Alias[] deviceNumbers);

        /// <summary>
        /// Unlike the other members this takes a plain array, not params, so callers have to build
        /// the array themselves.
        /// </summary>
        void SerialApiGetInitData(Alias[] deviceNumbers);

        void SetDefault(params Alias[] deviceNumbers);

        /// <summary>
        /// mode comes before the aliases because a params parameter must be the last one.
        /// </summary>
        void SetRFReceiveMode(bool mode, params Alias[] deviceNumbers);

        void SoftReset(params Alias[] deviceNumbers);
    }
}
