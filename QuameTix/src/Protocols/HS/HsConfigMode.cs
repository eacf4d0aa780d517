namespace QuameTix.Protocols.HS
{
    /// <summary>
    /// HLINK is 0 and is the default. JALVIRIXHOME is the mode of the home gateways, whose
    /// operating modes and fan speeds are numbered differently.
    /// </summary>
    public enum HsConfigMode
    {
        HLINK,
        CSNET,
        JALVIRIXHOME
    }
}
