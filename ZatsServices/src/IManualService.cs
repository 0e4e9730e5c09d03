namespace Zats.Services
{
    /// <summary>
    /// The manual service mainly mimics basic token talking to the Zats controllers,
    /// but instead of waiting a callback it will return a void
    /// </summary>
    public interface IManualService
    {
        /// <summary>
        /// Returns a BasicResult rather than the BasicToken that IInstantAsyncService returns for
        /// the same operation.
        /// </summary>
        BasicResult.AddNode AddNode(Alias controllerNumber, int timeoutMs);

        BasicResult.RemoveNode RemoveNode(Alias controllerNumber, int timeoutMs);
    }
}
