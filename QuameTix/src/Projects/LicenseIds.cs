namespace QuameTix.Projects
{
    /// <summary>
    /// Licence numbers of the WMP-HS gateway, as its BACnet sibling reads them: 1 for 16 indoor
    /// units, 2 for 64 and 4 for 4.
    /// </summary>
    internal enum LicenseIds
    {
        LICENSE_ID_16_IU = 1,
        LICENSE_ID_64_IU = 2,
        LICENSE_ID_4_IU = 4
    }
}
