/*
 * Lists thirteen profile-setting outcomes numbered 0 to 12; ACCEPTED is 0, so a
 * default-initialized value reads as ACCEPTED.
 */
namespace QuameTix.Protocols.OCPP.SmartCharging
{
    /// <summary>
    /// Charging profile setting status
    /// </summary>
    public enum SetPofileStatus
    {
        ACCEPTED,
        REJECTED,
        SCHEDULED,
        NOT_SUPPORTED,
        UNKNOWN,
        REBOOT_REQUIERED,
        UNKNOWN_MESSAGE_ID,
        UNKNOWN_VENDOR_ID,
        FAULTED,
        OCCUPIED,
        UNVAILABLE,
        NOT_IMPLEMENTED,
        VERSION_MISMATCH
    }
}
