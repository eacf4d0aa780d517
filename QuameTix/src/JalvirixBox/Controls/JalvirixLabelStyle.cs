namespace QuameTix
{
    /// <summary>
    /// Text style of a JalvirixLabel. LabelOEM gives the font size and colour of each one.
    /// </summary>
    public enum JalvirixLabelStyle
    {
        Default,
        Small,
        Subtitle,
        Title
    }
}
