namespace QuameTix
{
    /// <summary>
    /// Result of importing a V4 project. OK is 0; the other values are only compared by name.
    /// </summary>
    public enum ProjectErrorV4
    {
        OK,
        PARSE_INT_PROTOCOL,
        PARSE_EXT_PROTOCOL,
        PARSE_INT_SIGNALS,
        ERR_INVALID_SIGNALS,
        ERR_BAD_SIGNALS_VALUES
    }
}
