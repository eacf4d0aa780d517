namespace QuameTix.Forms.UI
{
    /// <summary>
    /// What a diagnostic filter does with the matching lines: shows only them, or highlights them.
    /// </summary>
    public enum TextFilterType
    {
        FILTER,
        HIGHLIGHT
    }
}
