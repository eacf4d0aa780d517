/*
 * Results of an XMODEM transfer, with 0 for OK and higher values for each kind of failure.
 */
namespace SelroTor.XModem
{
    public enum XmodemResult
    {
        OK = 0,
        ERROR_CANCELREMOTE = 1,
        ERROR_TRANSMISSION = 2,
        ERROR_SYNC = 3,
        ERROR_EOT = 4,
        ERROR_INITIALIZE = 5
    }
}
