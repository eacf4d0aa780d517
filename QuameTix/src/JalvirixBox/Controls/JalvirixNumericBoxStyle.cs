namespace QuameTix
{
    /// <summary>
    /// Look of a NumericBoxEx. Default keeps the plain Windows Forms look; OEM applies the product
    /// font and colours.
    /// </summary>
    public enum JalvirixNumericBoxStyle
    {
        Default,
        OEM
    }
}
