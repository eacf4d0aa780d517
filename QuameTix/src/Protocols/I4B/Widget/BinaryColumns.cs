namespace QuameTix.Protocols.I4B.Widget
{
    /// <summary>
    /// First column of a binary widget's item table; the bit columns follow it and the default
    /// and "Disable W" check boxes close the row (see I4BWidget.GetBinaryTableColumns).
    /// </summary>
    public enum BinaryColumns
    {
        TEXT
    }
}
