namespace QuameTix.Protocols.MH.Models
{
    /// <summary>
    /// MHI Communication protocols supported
    /// </summary>
    public enum MhiCommunicationProtocol
	{
        /// <summary>
        /// Superlink 2.0
        /// </summary>
        SUPERLINK2,
        /// <summary>
        /// Superlink 1.0
        /// </summary>
        SUPERLINK1
	}
}
