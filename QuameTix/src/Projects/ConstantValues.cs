namespace QuameTix.Projects
{
    /// <summary>
    /// Licence numbers the KNX-FJ project reads, as the other FJ projects read them.
    /// </summary>
    internal static class ConstantValues
    {
        internal enum ApplicationLicense : uint
        {
            /// <summary>16 indoor units.</summary>
            APP_PRO_MULTI = 1,
            /// <summary>64 indoor units.</summary>
            APP_PRO_EXTENDED = 2,
            /// <summary>4 indoor units.</summary>
            APP_TOOL_UNBIG = 4
        }
    }
}
