namespace ZWave.Enums
{
    /// <summary>
    /// Command class entry with its version and announcement flags
    /// </summary>
    public struct CmdClass
    {
        /// <summary>
        /// As a struct, each copy is separate, so editing one leaves the others unchanged.
        /// </summary>
        public byte CcId;
        public byte Version;
        public bool SecureOnly;
        public bool LanNif;
        public bool PanGwNif;
        public bool AppendedPanNodeNif;
    }
}
