namespace QuameTix.Protocols.I4B.Widget
{
    /// <summary>
    /// Columns of an enumeration widget's item table, in the order GetNumericTableRows fills
    /// them and EnumerationConfig.UpdateItemInfo reads them.
    /// </summary>
    public enum EnumeratedColumns
    {
        TEXT,
        VALUE,
        DEFAULT,
        DISABLE_W
    }
}
