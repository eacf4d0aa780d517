using System.ComponentModel;

namespace QuameTix
{
    /// <summary>
    /// The file is named Extra_Protocol but the type is InternalExtra_Protocol. The project file
    /// stores it as a number ("ExtraProtocol" attribute) and frmExtraProtocol maps it to its combo
    /// index, so NONE 0, MBS 1 and ASCII 2 are the contract. NONE is also the value of an unset
    /// field.
    /// </summary>
    [DefaultValue(InternalExtra_Protocol.NONE)]
    public enum InternalExtra_Protocol
    {
        NONE,
        MBS,
        ASCII
    }
}
