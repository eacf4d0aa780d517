/*
 * Seven unit types valued 0 to 6 in order; NOT_DEF is the default.
 */
namespace QuameTix.Protocols.HS
{
    public enum HsUnitType
    {
        NOT_DEF,
        SS,
        FC,
        VRF,
        IU,
        ES,
        OU
    }
}
