namespace QuameTix.Projects
{
    /// <summary>
    /// Licence numbers of the KNX-FJ gateway: 1 (Small, 16 indoor units), 2 (Medium, 64) and 4
    /// (XXS, 4).
    /// </summary>
    internal enum Licenses
    {
        SMALL = 1,
        MEDIUM = 2,
        XSMALL = 4
    }

    /// <summary>
    /// Licence numbers of the KNX-MD gateway: T1 for 16 indoor units, T2 for 64 and XXS for 4, as
    /// the other MD projects read 1, 2 and 4.
    /// </summary>
    internal enum License
    {
        T1_LICENSE = 1,
        T2_LICENSE = 2,
        XXS_LICENSE = 4
    }
}
