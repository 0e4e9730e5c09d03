using Utils.Timings;

namespace Zats.Services
{
    /// <summary>
    /// The instant async service.
    /// The Instant async service mimic basic token talking to the Zats controllers,
    /// but instead of waiting a callback this service will return after sending the control command.
    /// This way multiple Zats controllers can take part in a learnmode to share a node between them.
    /// </summary>
    public interface IInstantAsyncService
    {
        /// <summary>
        /// The returned token comes back right after the command is sent. Overloads without a mode
        /// or timeout leave those to the implementation. timeoutMs is in milliseconds.
        /// </summary>
        BasicToken.AddNode AddNode(Alias controllerNumber, Modes mode, int timeoutMs);

        BasicToken.AddNode AddNode(Alias controllerNumber, Modes mode);

        BasicToken.AddNode AddNode(Alias controllerNumber);

        /// <summary>
        /// Returns the same AddNode token type as AddNode, so callers handle a controller change
        /// with the same token code as an inclusion.
        /// </summary>
        BasicToken.AddNode ControllerChange(Alias controllerNumber, ControllerChangeModes mode, int timeoutMs);

        BasicToken.RemoveNode RemoveNode(Alias controllerNumber, Modes mode, int timeoutMs);

        BasicToken.RemoveNode RemoveNode(Alias controllerNumber);

        BasicToken.RemoveNode RemoveNode(Alias controllerNumber, Modes mode);

        /// <summary>
        /// Only this overload takes txOptions. The overloads without it leave the transmit options
        /// to the implementation.
        /// </summary>
        BasicToken.RequestData RequestData(
            Alias senderNumber,
            Alias receiverNumber,
            byte[] data,
            TransmitOptions txOptions,
            byte[] expectedData,
            int timeoutMs
            );

        BasicToken.RequestData RequestData(
            Alias senderNumber,
            Alias receiverNumber,
            byte[] data,
            byte[] expectedData
            );

        BasicToken.RequestData RequestData(
            Alias senderNumber,
            Alias receiverNumber,
            byte[] data,
            byte[] expectedData,
            int timeoutMs
            );

        BasicToken.RequestNetworkUpdate RequestNetworkUpdate(Alias senderNumber);

        BasicToken.RequestNodeNeighborUpdate RequestNodeNeighborUpdate(Alias controllerNumber, Alias nodeNumber);

        BasicToken.SendData SendData(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions);

        BasicToken.SendData SendData(Alias senderNumber, Alias receiverNumber, byte[] data);

        BasicToken.Void SendDataAbort(Alias deviceNumber);

        BasicToken.Void SetDefault(Alias senderNumber);

        BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber);

        BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber, LearnModes mode);

        BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber, LearnModes mode, int timeoutMs);

        /// <summary>
        /// Only this overload takes isNonSecure. The shorter overloads leave that choice to the
        /// implementation.
        /// </summary>
        BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber, LearnModes mode, bool isNonSecure, int timeoutMs);

        BasicToken.Void SetRFReceiveMode(Alias deviceNumber, bool mode);

        BasicToken.Void SetSleepMode(Alias deviceNumber, SleepModes mode, byte intEnable);
    }
}
