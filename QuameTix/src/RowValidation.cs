namespace QuameTix
{
    /// <summary>
    /// Result of checking an imported row. Projects compare results with &gt; and keep the more
    /// severe one, so the order is the contract: OK lowest, then warnings, then errors, with ERROR,
    /// which stops the later checks, the most severe. VALID is the same value as OK.
    /// </summary>
    public enum RowValidation
    {
        OK = 0,
        VALID = OK,
        WARNING = 1,
        WARNING_WITH_OPTIONS = 2,
        ERROR_COMPATIBILITY = 3,
        ERROR_FORMAT = 4,
        ERROR = 5
    }
}
