using Utils.UI.Enums;

namespace Zats.Services
{
    /// <summary>
    /// A channel of a device's debug console (the first word of a debug command).
    /// </summary>
    public class dChannel
    {
        public string Channel { get; }

        public dChannel(string channel)
        {
            Channel = channel;
        }
    }

    /// <summary>
    /// A command of a device's debug console.
    /// </summary>
    public class dCommand
    {
        public string Command { get; }

        public dCommand(string command)
        {
            Command = command;
        }
    }

    /// <summary>
    /// Base of the services: their log, and the debug console channels and commands they send.
    /// </summary>
    public abstract class ServiceBase
    {
        protected static class D_CH
        {
            public static readonly dChannel a = new dChannel("a");
        }

        protected static class D_CMD
        {
            public static readonly dCommand ZW = new dCommand("ZW");
            public static readonly dCommand Reset = new dCommand("Reset");
            public static readonly dCommand LearnModeStart = new dCommand("LearnModeStart");
        }

        protected abstract void Log(string text, LogLevels logLevel);
    }
}
