/*
 * Eleven results valued 0 to 10 in declaration order; OK is 0, so default(ModbusTemplateError)
 * reads as success.
 */
namespace QuameTix.Protocols.MB.External
{
    public enum ModbusTemplateError {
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
