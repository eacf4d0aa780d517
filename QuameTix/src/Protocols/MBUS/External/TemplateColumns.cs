using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.MB.Internal;

namespace QuameTix.Protocols.MBUS.External
{
    // Column indexes of the tables an M-Bus template shows, under the names the template's
    // columns have. Each one is the index of that column in the protocol's table; a name with no
    // column of its own there takes an index after the table's last column.

    /// <summary>
    /// Columns of the M-Bus table (ExternalMbus.GetExternalCols) and of the ones after it.
    /// </summary>
    public enum Mbus_cols
    {
        IGNORED1 = ExternalMbus._COL_INDEX,
        NUMBER = ExternalMbus._COL_DEVICE,
        VIF = ExternalMbus._COL_CODE,
        RESERVED2 = ExternalMbus._COL_REGISTER,
        IGNORED2 = ExternalMbus._COL_UNITS + 1,
        COMMENTS = ExternalMbus._COL_UNITS + 2
    }

    /// <summary>
    /// Columns of the BACnet table (InternalBacNet.GetInternalCols).
    /// </summary>
    public enum Bacnet_cols
    {
        NAME = InternalBacNet._COL_BACNAME,
        OBJECT = InternalBacNet._COL_BACTYPE,
        INSTANCE = InternalBacNet._COL_BACID,
        NOTIFICATION = InternalBacNet._COL_NC,
        INITIALVALUE = InternalBacNet._COL_RELDEFAULT,
        PRIORITY = InternalBacNet._COL_COVINCREMENT + 1
    }

    /// <summary>
    /// Columns of the KNX table (InternalKnx.GetInternalCols).
    /// </summary>
    public enum Knx_cols
    {
        ACTIVE = InternalKnx._COL_ENABLED,
        NAME = InternalKnx._COL_DESCRIPTION,
        DPT = InternalKnx._COL_DPT,
        GROUPADDRESS = InternalKnx._COL_SENDING,
        FLAGS_E = InternalKnx._COL_LISTENING,
        FLAGS_C = InternalKnx._COL_U,
        FLAGS_T = InternalKnx._COL_T,
        FLAGS_I = InternalKnx._COL_RI,
        FLAGS_W = InternalKnx._COL_W,
        FLAGS_R = InternalKnx._COL_R,
        PRIORITY = InternalKnx._COL_PRIORITY,
        KNXTYPE = InternalKnx._COL_PRIORITY + 1
    }

    /// <summary>
    /// Columns of the Modbus slave table (InternalMbs.GetInternalCols).
    /// </summary>
    public enum Mb_cols
    {
        SIZE = InternalMbs._COL_LENBITS,
        DATA_TYPE = InternalMbs._COL_FORMAT,
        ADDRESS = InternalMbs._COL_ADDRESS,
        BIT = InternalMbs._COL_BIT,
        TYPE = InternalMbs._COL_RW,
        WORD_ORDER = InternalMbs._COL_STRINGLENGTH + 1,
        BYTE_ORDER = InternalMbs._COL_STRINGLENGTH + 2,
        MIN = InternalMbs._COL_STRINGLENGTH + 3,
        MAX = InternalMbs._COL_STRINGLENGTH + 4
    }
}
