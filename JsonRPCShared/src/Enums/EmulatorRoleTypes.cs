namespace JsonRPC.Shared.Enums
{
    /// <summary>
    /// The Z-Wave Plus role an emulated device announces.
    /// </summary>
    public enum EmulatorRoleTypes
    {
        CentralStaticController
    }
}
