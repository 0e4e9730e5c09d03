/*
 * Pairs each Set member with a Get member of the same value type, all keyed by an Alias, and Clear
 * takes that Alias too. SetCallbackWaitTimeout matches GetCallbackWaitTimeoutMs, the one pair
 * whose names differ by more than Set and Get. SetSecure takes a bool? and GetSecure returns one,
 * so null is a third value besides true and false.
 */
namespace Zats.Services
{
    public interface ISendDataSettings
    {
        void SetCRC16(Alias controllerNumber, bool enabled);

        void SetSupressMulticastFollowUp(Alias controllerNumber, bool enabled);

        void SetForceMultiCast(Alias controllerNumber, bool enabled);

        void SetSkipWaitingSendCallback(Alias controllerNumber, bool enabled);

        void SetSupervisionGet(Alias controllerNumber, bool enabled);

        void SetStatusUpdates(Alias controllerNumber, bool enabled);

        /// <summary>
        /// Takes a whole byte value rather than an on/off flag, as do the two end point setters
        /// below.
        /// </summary>
        void SetSessionID(Alias controllerNumber, byte value);

        void SetAutoIncrement(Alias controllerNumber, bool enabled);

        void SetMultiChannel(Alias controllerNumber, bool enabled);

        void SetSrcEndPoint(Alias controllerNumber, byte enabled);

        void SetDstEndPoint(Alias controllerNumber, byte enabled);

        void SetBitAdress(Alias controllerNumber, bool enabled);

        void SetSecure(Alias controllerNumber, bool? enabled);

        /// <summary>
        /// Timeout is in milliseconds, as the Ms suffix on its parameter and getter shows.
        /// </summary>
        void SetCallbackWaitTimeout(Alias deviceNumber, int timeoutMs);

        /// <summary>
        /// These three take int values; ResponseDelayMs is in milliseconds, as its name says.
        /// </summary>
        void SetTransportServiceMaxSize(Alias controllerNumber, int value);

        void SetMaxBytesPerFrameSize(Alias controllerNumber, int value);

        void SetResponseDelayMs(Alias controllerNumber, int timeoutMs);

        bool GetCRC16(Alias controllerNumber);

        bool GetSupressMulticastFollowUp(Alias controllerNumber);

        bool GetForceMultiCast(Alias controllerNumber);

        bool GetSkipWaitingSendCallback(Alias controllerNumber);

        bool GetSupervisionGet(Alias controllerNumber);

        bool GetStatusUpdates(Alias controllerNumber);

        byte GetSessionID(Alias controllerNumber);

        bool GetAutoIncrement(Alias controllerNumber);

        bool GetMultiChannel(Alias controllerNumber);

        byte GetSrcEndPoint(Alias controllerNumber);

        byte GetDstEndPoint(Alias controllerNumber);

        bool GetBitAdress(Alias controllerNumber);

        bool? GetSecure(Alias controllerNumber);

        int GetTransportServiceMaxSize(Alias controllerNumber);

        int GetMaxBytesPerFrameSize(Alias controllerNumber);

        int GetResponseDelayMs(Alias controllerNumber);

        /// <summary>
        /// Takes only the controller Alias, with no setting named.
        /// </summary>
        void Clear(Alias controllerNumber);

        /// <summary>
        /// Getter for SetCallbackWaitTimeout; its parameter is named senderNumber here and
        /// deviceNumber in the setter.
        /// </summary>
        int GetCallbackWaitTimeoutMs(Alias senderNumber);
    }
}
