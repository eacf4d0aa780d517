using System.ComponentModel;

namespace QuameTix
{
    /// <summary>
    /// NONE is the first member, so it is also the value of an unset field.
    /// </summary>
    [DefaultValue(Extra_Protocol.NONE)]
    public enum Extra_Protocol
    {
        NONE,
        MBS,
        ASCII
    }
}
