namespace QuameTix
{
    /// <summary>
    /// Look of a JalvirixButton. Default keeps the plain Windows Forms look; OEM applies the product
    /// font and colours.
    /// </summary>
    public enum JalvirixButtonStyle
    {
        Default,
        OEM
    }
}
