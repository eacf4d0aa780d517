/*
 * Purposes are numbered from 1, so default(ProfilePurpose) is 0 and matches no named purpose.
 */
namespace QuameTix.Protocols.OCPP.SmartCharging
{
    /// <summary>
    /// Profile purpose
    /// </summary>
    public enum ProfilePurpose
    {
        CHARGE_POINT_MAX_PROFILE = 1,
        TX_DEFAULT_PROFILE = 2,
        TX_PROFILE = 3
    }
}
