namespace QuameTix.Enums
{
    /// <summary>
    /// Result of reading an Excel file. OK is 0.
    /// </summary>
    public enum ExcelParserError
    {
        OK,
        VERSION,
        SCAN_INFORMATION,
        POPULATE_DGV_FROM_RANGE,
        ERROR_ON_READ_EXCEL
    }
}
