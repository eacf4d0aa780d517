namespace QuameTix.Protocols.MB
{
    /// <summary>
    /// Item tags of a Modbus master signal in the binary configuration, numbered in the order
    /// MbmObject writes them. ExternalMbm.CheckIntegrityXBL requires 1, 2, 5, 6, 7 and 9, the
    /// records written for every signal; read, write and bit (3, 4, 8) are optional.
    /// </summary>
    public enum XblCodes
    {
        MODBUS_DB_ADDRESS_PORT = 1,
        MODBUS_DB_ADDRESS_SLAVE = 2,
        MODBUS_DB_MODBUS_READ = 3,
        MODBUS_DB_MODBUS_WRITE = 4,
        MODBUS_DB_LENGTH = 5,
        MODBUS_DB_FORMAT = 6,
        MODBUS_DB_BYTEORDER = 7,
        MODBUS_DB_BIT = 8,
        MODBUS_DB_ADDRESS_REGISTER = 9,
        MODBUS_DB_EXTERNAL_ID = 10,
        MODBUS_DB_PARAM_ID = 11,
        MODBUS_DB_SV_CONV = 12,
        MODBUS_DB_BITFIELD_LENGTH = 13,
        MODBUS_DB_BROADCAST = 14
    }
}
