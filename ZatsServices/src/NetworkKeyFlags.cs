namespace Zats.Services
{
    /// <summary>
    /// Flags combine by OR: Unathenticated | Access is 0x05.
    /// </summary>
    public enum NetworkKeyFlags
    {
        Unathenticated = 0x01, //! S2_UNAUTHENTICATED - Control bit denoting whether session supports unauthenticated frame exchange
        Authenticated = 0x02, //! S2_AUTHENTICATED - Control bit denoting whether session supports authenticated frame exchange
        Access = 0x04, //! S2_ACCESS - Control bit denoting whether session supports 'S2 alike' frame exchange as defined by [INTG_NET]
        S0 = 0x00000080, //!< Security S0 bootstrapping allowed
    }
}
