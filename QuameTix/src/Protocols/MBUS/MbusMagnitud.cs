/*
 * Names measured quantities, each carrying a DescriptionAttribute with its display text, which is
 * read by reflection on the member's field. NOT_SET is -1, so ENERGY is 0 and each later member
 * counts up by one to TEMPERATURE at 31. Inserting or reordering members renumbers every member
 * after that point, so any stored or compared numeric values would change meaning.
 */
using System.ComponentModel;

namespace QuameTix.Protocols.MBUS
{
    /// <summary>
    /// DefaultValueAttribute is only metadata for designers and serializers; default(MbusMagnitud)
    /// is still 0, which is ENERGY, not NOT_SET.
    /// </summary>
    [DefaultValue(MbusMagnitud.NOT_SET)]
    public enum MbusMagnitud
    {
        [Description("-")]
        NOT_SET = -1,
        /// <summary>
        /// First member after the explicit -1, so ENERGY is 0.
        /// </summary>
        [Description("ENERGY")]
        ENERGY,
        [Description("VOLUME")]
        VOLUME,
        [Description("MASS")]
        MASS,
        [Description("ON TIME")]
        ON_TIME,
        [Description("OPERATING TIME")]
        OPER_TIME,
        [Description("POWER")]
        POWER,
        [Description("VOLUME FLOW")]
        VOLUME_FLOW,
        [Description("VOLUME FLOW EXT")]
        VOLUME_FLOW_EXT,
        [Description("MASS FLOW")]
        MASS_FLOW,
        [Description("FLOW TEMP")]
        FLOW_TEMP,
        /// <summary>
        /// Display text and member name differ here, so a lookup by text and a lookup by name are
        /// not interchangeable.
        /// </summary>
        [Description("RETURN TEMPERATURE")]
        RETURN_TEMP,
        [Description("TEMP DIFF")]
        TEMP_DIFF,
        [Description("EXTERNAL TEMP")]
        EXT_TEMP,
        [Description("PRESSURE")]
        PRESSURE,
        [Description("TIME POINT")]
        TIME_POINT,
        /// <summary>
        /// UNITS_HCA here is 15, while the MbusUnits member of the same name is 46.
        /// </summary>
        [Description("UNITS FOR HCA")]
        UNITS_HCA,
        [Description("AVERAGING DURATION")]
        AVRG_DURATION,
        [Description("ACTUALITY DURATION")]
        ACT_DURATION,
        [Description("COLD WARM TEMPERATURE LIMIT")]
        COLD_WARM_TEMP_LIMIT,
        [Description("CUMUL. COUNT MAX POWER")]
        CUMUL_COUNT_MAX_POWER,
        [Description("CURRENCY UNITS CREDIT")]
        CURRENCY_UNITS_CREDIT,
        [Description("CURRENCY UNITS DEBIT")]
        CURRENCY_UNITS_DEBIT,
        [Description("ESM STORAGE INTERVAL")]
        STORAGE_INTERVA,
        [Description("ESM DURATION SINCE_LAST_READOUT")]
        SINCE_LAST_READOUT,
        [Description("ETM START OF TARIFF")]
        START_TARIFF,
        [Description("ETM DURATION OF TARIFF")]
        DURATION_TARIFF,
        [Description("ETM PERIOD OF TARIFF")]
        PERIOD_TARIFF,
        [Description("ELECTRICAL UNITS")]
        ELECTRICAL_UNITS,
        [Description("DURATION SINCE LAST CUMULATION")]
        DURATION_SINCE_LAST_CUMULATION,
        [Description("OPERATING TIME BATTERY")]
        OPERATING_TIME_BATTERY,
        [Description("BATTERY CHANGE")]
        BATTERY_CHANGE,
        /// <summary>
        /// Last member, valued 31.
        /// </summary>
        [Description("TEMPERATURE")]
        TEMPERATURE
    }
}
