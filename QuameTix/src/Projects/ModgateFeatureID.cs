namespace QuameTix.Projects
{
    /// <summary>
    /// Licence numbers of the BACnet-ME gateway, as the other ME projects read them: 1 for one
    /// controller with 50 groups, 2 for two controllers, 4 for one controller with 15 groups, and
    /// -1 (no limit) for two controllers.
    /// </summary>
    internal enum ModgateFeatureID
    {
        S700XL_L2 = -1,
        S700XL = 1,
        S700XXL = 2,
        S700S = 4
    }
}
