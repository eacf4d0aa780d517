/*
 * Four unit types valued 0 to 3; TBD, being 0, is the default.
 */
namespace QuameTix.Protocols.AHU
{
    public enum PAAHUUnitType
    {
        TBD,
        GHP,
        PAC,
        VRF
    }
}
