namespace QuameTix.Protocols.MD.Models
{
    /// <summary>
    /// MD Unit Types
    /// </summary>
    public enum MdUnitType
    {
        // Values for Mr. Slim 2.5 (Direction: To HCRemote)
        V4_UNKNOWNIU = 0x00,
        V6_CASSETE_4WAY = 0x01,
        V6_WALL_MOUNTED = 0x02,
        V6_MIDDLE_PRESS_DUCT = 0x03,
        V6_DUCT_A5 = 0x04,
        V6_DUCT_AHU = 0x05,
        V6_DUCT_HIGHPRESS = 0x06,
        V6_CASSETE_4WAY_COMPACT = 0x07,
        V6_CEILING_FLOOR = 0x08,
        V6_FLOOR_STAND_F3 = 0x09,
        V6_FLOOR_STAND_F4 = 0x0A,
        V6_FRESH_AIRDUCT = 0x0B,
        V6_ERV = 0x0C,
        V6_UNKNOWNIU = 0xFF,

        //Values for Mr. Slim 2.5 (Direction: From HCRemote)
        V4_WALLMOUNTED = 0x101,
        V4_FLOOR_STAND = 0x102,
        V4_CASETTE = 0x103,
        V4_DUCT = 0x104,
        V4_CEILING_FLOOR = 0x105,
        V4_AC_ACCESSORY = 0x109,
        V4_LCAC_UNIT = 0x10A
    }
}
