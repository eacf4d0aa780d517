namespace QuameTix.Protocols.HS
{
    /// <summary>
    /// Tags of the unit lists inside the external node of the binary configuration.
    /// </summary>
    internal static class JalvirixBasicElements
    {
        public const int FIELD_OUNITS_MAIN_ELEMENT_TAG = 14;
        public const int FIELD_IUNITS_MAIN_ELEMENT_TAG = 15;
    }
}
