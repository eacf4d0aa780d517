namespace QuameTix
{
    /// <summary>
    /// What a TreeViewGateways lists: IS-IR gateways in a building tree, or DALI areas.
    /// </summary>
    public enum TreeViewType
    {
        GATEWAYS,
        DALI
    }
}
