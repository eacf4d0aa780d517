namespace QuameTix
{
    /// <summary>
    /// Look of a JalvirixCheckBox. Default keeps the plain Windows Forms look; OEM applies the product
    /// font and colours.
    /// </summary>
    public enum JalvirixCheckboxStyle
    {
        Default,
        OEM
    }
}
