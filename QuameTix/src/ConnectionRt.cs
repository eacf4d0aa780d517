namespace QuameTix
{
    /// <summary>
    /// Outcome of checking whether a project can be sent to the connected gateway.
    /// </summary>
    public enum ConnectionRt
    {
        NOT_CHECKED,
        TEMPLATE_MATCH,
        TEMPLATE_MISMATCH,
        NEED_SWAP,
        UPGRADED_REQUIRED,
        POSSIBLE_CONNECT,
        FW_NOT_AVAILABLE,
        BBDD_NOT_CREATED,
        NO_INTERNET_CONNECTION
    }
}
