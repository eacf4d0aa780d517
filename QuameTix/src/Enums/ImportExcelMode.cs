namespace QuameTix.Enums
{
    /// <summary>
    /// How imported Excel rows are applied. IMPORT_ADD is the name one project reads for ADD, so it
    /// is the same value.
    /// </summary>
    public enum ImportExcelMode
    {
        ADD = 0,
        REPLACE = 1,
        IMPORT_ADD = ADD
    }
}
