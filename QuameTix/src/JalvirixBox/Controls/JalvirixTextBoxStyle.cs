namespace QuameTix
{
    /// <summary>
    /// Look of a JalvirixTextBox. Default keeps the plain Windows Forms look; OEM applies the product
    /// font and colours.
    /// </summary>
    public enum JalvirixTextBoxStyle
    {
        Default,
        OEM
    }
}
