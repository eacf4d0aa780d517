/*
 * Names measurement units, each carrying a DescriptionAttribute with its display text, mostly the
 * unit symbol, read by reflection on the member's field. NOT_SET is -1, so S is 0 and each later
 * member counts up by one to TBL_ONTIME at 49. Inserting or reordering members renumbers every
 * member after that point, changing the meaning of any stored numeric value.
 */
using System.ComponentModel;

namespace QuameTix.Protocols.MBUS
{
    /// <summary>
    /// DefaultValueAttribute is only metadata for designers and serializers; default(MbusUnits) is
    /// still 0, which is S, not NOT_SET.
    /// </summary>
    [DefaultValue(MbusUnits.NOT_SET)]
    public enum MbusUnits
    {
        [Description("-")]
        NOT_SET = -1,
        /// <summary>
        /// First member after the explicit -1, so S is 0.
        /// </summary>
        [Description("s")]
        S,
        [Description("min")]
        MIN,
        [Description("h")]
        H,
        [Description("d")]
        D,
        [Description("months")]
        MONTHS,
        [Description("years")]
        YEARS,
        [Description("C")]
        C,
        [Description("K")]
        K,
        [Description("F")]
        F,
        [Description("Wh")]
        WH,
        /// <summary>
        /// Text keeps the unit's mixed case, e.g. kWh for KWH, so matching text against member
        /// names needs the attribute, not Enum.Parse.
        /// </summary>
        [Description("kWh")]
        KWH,
        [Description("MWh")]
        MWH,
        [Description("J")]
        J,
        [Description("kJ")]
        KJ,
        [Description("MJ")]
        MJ,
        [Description("GJ")]
        GJ,
        [Description("ml")]
        ML,
        [Description("l")]
        L,
        [Description("m3")]
        M3,
        [Description("FEET3")]
        FEET3,
        [Description("American GALOON")]
        AMERICAN_GALOON,
        [Description("ml/h")]
        ML_H,
        [Description("l/h")]
        L_H,
        [Description("m3/s")]
        M3_S,
        [Description("m3/min")]
        M3_MIN,
        [Description("m3/h")]
        M3_H,
        [Description("American GALOON/min")]
        AMERICAN_GALOON_MIN,
        [Description("American GALOON/h")]
        AMERICAN_GALOON_H,
        [Description("kg")]
        KG,
        [Description("t")]
        T,
        [Description("W")]
        W,
        [Description("kW")]
        KW,
        [Description("MW")]
        MW,
        [Description("J/h")]
        J_H,
        [Description("kJ/h")]
        KJ_H,
        [Description("MJ/h")]
        MJ_H,
        [Description("GJ/h")]
        GJ_H,
        [Description("kg/h")]
        KG_H,
        [Description("BAR")]
        BAR,
        [Description("V")]
        V,
        [Description("A")]
        A,
        [Description("DATE")]
        DATE,
        [Description("h m s")]
        H_M_S,
        [Description("D M Y")]
        D_M_Y,
        [Description("DATE TIME")]
        DATE_TIME,
        [Description("NLLCU")]
        NLLCU,
        /// <summary>
        /// UNITS_HCA is 46 here, while the MbusMagnitud member of the same name is 15.
        /// </summary>
        [Description("Units HCA")]
        UNITS_HCA,
        [Description("BAUDS")]
        BAUDS,
        [Description("BITTIMES")]
        BITTIMES,
        /// <summary>
        /// Last member, valued 49.
        /// </summary>
        [Description("TBL_OnTime")]
        TBL_ONTIME
    }
}
