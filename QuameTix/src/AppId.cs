namespace QuameTix
{

    // DO NOT CHANGE THIS FILE ! IT IS USED TO RECREATE THE CONFIG XML COMPS INDEXES
    // THERE IS AN ENUM CALLED CompId USED EXTERNALLY, AND THERE MUST BE A MATCH 
    // BETWEEN THEM IN THECOMP_ID TABLE
    /// <summary>
    /// Compatibility ID of a gateway application: devices report it as a number, the project file
    /// and the XBL file (one byte, so at most 255) store it, and -compID on the command line must
    /// be one of these values. The IDs after IS_IR_MNB have no number in the code; they take free
    /// values from 0x37 in the order JalvirixLicense adds them, except IBOX_MBS_DALI_2CH, which
    /// JalvirixProjectMbsDali uses as the single-channel licence that every other DALI project
    /// writes as 64.
    /// </summary>
    public enum AppId
    {
        IBOX_BAC_KNX = 0X0001,
        IBOX_BAC_MBM = 0X0002,
        UTY_VBGX = 0X0003,
        IBOX_KNX_MBM = 0X0004,
        IBOX_BAC_MBUS = 0X0005,
        ME_AC_KNX = 0X0006,
        IBOX_MBS_KNX = 0X0007,
        ME_AC_MBS = 0X0008,
        IBOX_MBS_MBUS = 0X0009,
        IBOX_MQTT_MBM = 0X000A,
        IBOX_MBS_DALI = 0X000B,
        SM_ACN_BAC = 0X000C,
        SM_ACN_MBS = 0X000D,
        SM_ACN_KNX = 0X000E,
        HS_AC_BAC = 0X000F,
        IBOX_KNX_BAC = 0X0010,
        HS_AC_KNX = 0X0011,
        IBOX_KNX_MBUS = 0X0012,
        IBOX_MBS_BAC = 0X0013,
        IBOX_BAC_DALI = 0X0014,
        IBOX_MBTCP_DALI_i = 0X0015,
        IBOX_ASCII_BAC = 0X0016,
        IBOX_BAC_PRT = 0X0017,
        IBOX_KNX_DALI = 0X0018,
        IBOX_MBTCP_MBUS = 0X0019,
        IBOX_BAC_RTR = 0X001A,
        HS_AC_MBS = 0X001B,
        FJ_AC_KNX = 0X001C,
        FJ_AC_MBS = 0X001D,
        IBOX_BAC_LON = 0X001E,
        HI_AC_BAC = 0X001F,
        HI_AC_KNX = 0X0020,
        HI_AC_MBS = 0X0021,
        IBOX_BACIP_MBM = 0X0022,
        PA_AC_BAC = 0X0023,
        IBOX_ASCII_KNX = 0X0024,
        IBOX_BACIP_MBUS = 0X0025,
        IBOX_BACIP_DALI = 0X0026,
        IBOX_MBTCP_DALI = 0X0027,
        IBOX_MBS_ROUTER = 0X0028,
        PA_AC_KNX = 0X0029,
        PA_AC_MBS = 0X002A,
        IBOX_BAC_KNX_D = 0X002B,
        IBOX_I4B_485_TCP = 0X002C,
        LG_AC_KNX = 0X002D,
        MD_AC_BAC = 0X002E,
        SCY_1DALI = 0X002F,
        SCY_2DALI = 0X0030,
        IBOX_MBTCP_OCPP = 0X0031,
        LG_AC_MBS = 0X0032,
        IBOX_BAC_EIP = 0X0033,
        IBOX_MBS_OCPP = 0X0034,
        IBOX_BAC_MBM_2S = 0X0036,
        IS_IR_MNB = 0X63,
        IS_IR_MNB_4TH_GEN = 0X0037,
        MH_AC_MBS = 0X0038,
        MH_AC_KNX = 0X0039,
        MH_AC_BAC = 0X003A,
        PA_AHU_MBS = 0X003B,
        MD_AC_MBS = 0X003C,
        MD_AC_KNX = 0X003D,
        ME_AC_BAC = 0X003E,
        FJ_AC_BAC = 0X003F,
        IBOX_MBS_DALI_2CH = 0X0040,
        GW_MBS_DALI = 0X0041,
        IN_XXX_XXX = 0X0042,
        XX_AC_XXX = 0X0043,
        /// <summary>
        /// 255 stands for an undefined model.
        /// </summary>
        NOT_DEF = 255
    }
}
