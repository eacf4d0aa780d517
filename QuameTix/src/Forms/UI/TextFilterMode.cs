namespace QuameTix.Forms.UI
{
    /// <summary>
    /// How the text of a diagnostic filter is matched: as plain text or as a regular expression.
    /// </summary>
    public enum TextFilterMode
    {
        PLAIN,
        REGEX
    }
}
