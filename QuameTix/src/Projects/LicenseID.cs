namespace QuameTix.Projects
{
    /// <summary>
    /// Licence numbers of the Modbus-ME gateway: -1 (no limit), 1 for 50 groups, 2 for 100 groups
    /// (two controllers) and 4 for 15 groups.
    /// </summary>
    internal enum LicenseID
    {
        DYNAMIC_LICENSE = -1,
        MBS_ME_50_GROUPS = 1,
        MBS_ME_100_GROUPS = 2,
        MBS_ME_15_GROUPS = 4
    }
}
