namespace QuameTix.Protocols.KNX
{
    /// <summary>
    /// COMMON is 0 and is the default. EXCLUDE_23_10_11_232 also hides those families from the
    /// ETS project import (JalvirixKnx.IsEnabledDPT).
    /// </summary>
    public enum DptSpecificSelection
    {
        COMMON,
        INCLUDE_23_10_11_232,
        EXCLUDE_23_10_11_232
    }
}
