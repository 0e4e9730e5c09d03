namespace Zats.Services
{
    /// <summary>
    /// Base of the data every command-class handler is configured with; its subclasses travel with
    /// their concrete type.
    /// </summary>
    public class CommandClassSupportData
    {
        public int LogLevel { get; set; }

        /// <summary>
        /// The name of the concrete data type; a handler X pairs with the data type named XData.
        /// </summary>
        public string Type => GetType().Name;
    }
}
