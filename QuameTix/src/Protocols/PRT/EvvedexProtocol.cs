namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// Supported protocols
    /// </summary>
    public enum EvvedexProtocol
    {
        /// <summary>
        /// PROFINET is implicitly 0 and is the default protocol.
        /// </summary>
        PROFINET,
        ETHERNET_IP
    }
}
