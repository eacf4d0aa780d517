namespace QuameTix.Projects
{
    /// <summary>
    /// Licence numbers of the ASCII-KNX gateway; each is its number of signals.
    /// </summary>
    internal enum eLicencias
    {
        Lic600 = 600,
        Lic3000 = 3000
    }
}
