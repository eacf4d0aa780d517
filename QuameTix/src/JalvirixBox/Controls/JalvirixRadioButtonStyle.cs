namespace QuameTix
{
    /// <summary>
    /// Look of a JalvirixRadioButton. Default keeps the plain Windows Forms look; OEM applies the product
    /// font and colours.
    /// </summary>
    public enum JalvirixRadioButtonStyle
    {
        Default,
        OEM
    }
}
