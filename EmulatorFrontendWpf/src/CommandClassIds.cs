namespace EmulatorFrontendWpf
{
    /// <summary>
    /// Ids of the command classes the device view acts on directly
    /// (EmulatorFrontendWpf.CommandClasses.Basic.CommandClass.Id, ...).
    /// </summary>
    public partial class CommandClasses
    {
        public static class Basic
        {
            public static class CommandClass { public const byte Id = 0x20; }
        }

        public static class MultiChannel
        {
            public static class CommandClass { public const byte Id = 0x60; }
        }

        public static class WakeUp
        {
            public static class CommandClass { public const byte Id = 0x84; }
        }
    }
}
