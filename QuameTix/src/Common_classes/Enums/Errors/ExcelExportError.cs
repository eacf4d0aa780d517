namespace QuameTix.Common_classes.Enums.Errors
{
    /// <summary>
    /// Step of the Excel export that failed; NO_ERROR when none did.
    /// </summary>
    public enum ExcelExportError
    {
        NO_ERROR,
        HEADERS,
        SIGNALS,
        SPECIFIC,
        CONVERSIONS,
        SAVETOFILE,
        UNKNOWN
    }
}
