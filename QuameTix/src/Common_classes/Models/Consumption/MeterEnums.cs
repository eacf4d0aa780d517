namespace QuameTix.Common_classes.Models.Consumption
{
    /// <summary>
    /// Where the energy meter readings come from: Modbus meters polled by the gateway, or pulse
    /// counters on its binary inputs. The numbers are stored in the saved XML (0 is the default).
    /// The projects name the Modbus mode in several ways; every such name is the same value.
    /// </summary>
    public enum MeterInputMode
    {
        MODBUS = 0,
        BINARY_INPUTS = 1,
        MBM = MODBUS,
        MBM_ENERGY_METER = MODBUS,
        MBM_METERS = MODBUS,
        MBSERIAL_CLIENT = MODBUS,
        MODBUS_TCP = MODBUS,
        MODBUSMASTER = MODBUS,
        MODBUS_MASTER = MODBUS,
        MODBUS_MASTERS = MODBUS,
        MODBUS_REGISTERS = MODBUS,
        INTERMEDIATE_REGISTERS = MODBUS,
        IP_ADDRESS = MODBUS
    }

    /// <summary>
    /// Which consumption signals each unit gets: the three general totals (yesterday, today and
    /// total), or those three for heating and again for cooling. Stored in the saved XML (0 is the
    /// default). The projects name the general mode in several ways; every such name is the same
    /// value.
    /// </summary>
    public enum MeterSignalMode
    {
        GENERAL_CONSUMPTION = 0,
        COOL_HEAT_MODES = 1,
        ALL = GENERAL_CONSUMPTION,
        ALL_MODES = GENERAL_CONSUMPTION,
        ONLY_TOTAL = GENERAL_CONSUMPTION,
        SINGLE_VALUE = GENERAL_CONSUMPTION,
        SINGLE_SIGNAL = GENERAL_CONSUMPTION,
        ONE_OPERATING_MODE = GENERAL_CONSUMPTION,
        ON_MODE = GENERAL_CONSUMPTION,
        ON_OFF_MODE = GENERAL_CONSUMPTION,
        ON_OFF_STATUS = GENERAL_CONSUMPTION,
        PERCEATT = GENERAL_CONSUMPTION
    }

    /// <summary>
    /// These numbers are stored in the saved XML, so existing values must not change.
    /// </summary>
    public enum MeterByteOrder
    {
        BIG_ENDIAN = 0,
        LITTLE_ENDIAN = 1,
        WORD_INV_BE = 2,
        WORD_INV_LE = 3
    }

    public enum MeterDataLenth
    {
        DATA_16 = 0,
        DATA_32 = 1,
        DATA_64 = 2
    }

    public enum MeterFormat
    {
        UNSIGNED = 0,
        SIGNED_C2 = 1,
        SIGNED_C1 = 2,
        FLOAT = 3
    }

    public enum MeterReadFunction
    {
        READ_HOLDING = 0,
        READ_INPUT = 1
    }

    public enum MeterUnits
    {
        WH = 0,
        KWH = 1
    }
}
