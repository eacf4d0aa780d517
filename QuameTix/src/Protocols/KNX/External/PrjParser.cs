/*
 * Result and option enums for KNX project parsing. Members without explicit values start at zero,
 * so OK is the default value of both error enums.
 */
namespace QuameTix.Protocols.KNX.External {
    public enum KNXProjectSchema {
        SCHEMA_16,
        SCHEMA_20
    }

    public enum Knx_Project_Parser_Error {
        OK,
        INVALID,
        FILE_NOT_FOUND,
        VERSION,
        UNCOMPRESS_FILE
    }

    public enum Knx_Extract_Rows_Esf_Error {
        OK,
        LINE_FAIL,
        FILE_NOT_FOUND
    }

}
