namespace Zats.Services
{
    /// <summary>
    /// The provisioning list service makes it possible to add a node to the temporary provisioning list of the Zats controller,
    /// and when the node is about to be included, the Zats controller can make use of the default provisioning list.
    /// </summary>
    public interface IProvisioningService
    {
        /// <summary>
        /// Overloads without schemes or nodeOptions leave those to the implementation.
        /// </summary>
        void Add(Alias controllerNumber, Alias deviceNumber);

        void Add(Alias controllerNumber, Alias deviceNumber, SecuritySchemes[] schemes);

        void Add(Alias controllerNumber, Alias deviceNumber, SecuritySchemes[] schemes, Modes nodeOptions);

        /// <summary>
        /// Adds several devices with one shared set of schemes in a single call.
        /// </summary>
        void Add(Alias controllerNumber, Alias[] deviceNumbers, SecuritySchemes[] schemes);

        void Remove(Alias controllerNumber, Alias deviceNumber);

        void Clear(Alias controllerNumber);

        /// <summary>
        /// Takes no device alias, unlike the Add overloads.
        /// </summary>
        void AddDUTPreConfigured(Alias controllerNumber, SecuritySchemes[] schemes);
    }
}
