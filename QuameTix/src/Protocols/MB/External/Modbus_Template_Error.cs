/*
 * Outcome codes for loading Modbus templates. OK is 0 and the failures follow in the order
 * declared, up to READ_FILE at 10, so reordering changes their numbers.
 */
namespace QuameTix.Protocols.MB.External {
    public enum Modbus_Template_Error {
        OK,
        DECRYPT_TEMPLATE,
        LOAD_XML,
        PARSE_TEMPLATE_HEADER,
        PARSE_XML_MODBUS,
        PARSE_XML_INTERNAl,
        PARSE_CONVERSIONS,
        LOAD,
        POPULATE_TEMPLATE_COLUMNS,
        POPULATE_TEMPLATE_TABLE,
        READ_FILE
    }

}
