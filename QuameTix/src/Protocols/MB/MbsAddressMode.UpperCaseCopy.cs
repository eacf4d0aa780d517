/*
 * Modbus address modes. FIXED is 0, so it is the default value.
 */
using QuameTix.Protocols.MB.External;

namespace QuameTix.Protocols.MB {
    public enum MBSAddressMode {
        FIXED,
        CUSTOM,
        V4_COMP
    }
}
