/*
 * Seven codes valued 0 to 6 in order; COMM_ERR is the default.
 */
namespace QuameTix.Protocols.MBUS
{
    public enum MbusCode
    {
        COMM_ERR,
        FORCE_BUS_READ,
        CONT_POLLING,
        BUS_ACTIVITY,
        DEV_FORCE_READ,
        DEV_STATUS,
        MEASURE
    }
}
