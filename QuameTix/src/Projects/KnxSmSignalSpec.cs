namespace QuameTix.Projects
{
    /// <summary>
    /// Indoor-unit signal indexes of the KNX-SM project, by name, for its tables of signal names and
    /// allowed values. Each value is the SIG_KNX_SM_ constant named beside it (control and status
    /// alternate); keep the two in step.
    /// </summary>
    internal enum KnxSmSignalSpec
    {
        OnOff = 0, // SIG_KNX_SM_IU_C_ONOFF
        OnOffControl = 1, // SIG_KNX_SM_IU_S_ONOFF
        OperationModeEnumStd = 2, // SIG_KNX_SM_IU_C_OPMODE_HVAC
        OperationModeEnumControl = 3, // SIG_KNX_SM_IU_S_OPMODE_HVAC
        OperationModeEnumStd5state = 4, // SIG_KNX_SM_IU_C_OPMODE_1BYTE
        OperationModeEnumControl5State = 5, // SIG_KNX_SM_IU_S_OPMODE_1BYTE
        OperationModeEnumStdNewPriority = 6, // SIG_KNX_SM_IU_C_OPMODE_LEGACY
        OperationModeEnumControlNewPriority = 7, // SIG_KNX_SM_IU_S_OPMODE_LEGACY
        ModeCoolHeat = 8, // SIG_KNX_SM_IU_C_MODE_COOLHEAT
        ModeCoolHeatBasic = 9, // SIG_KNX_SM_IU_S_MODE_COOLHEAT
        ModeHeatOn = 10, // SIG_KNX_SM_IU_C_MODEON_HEAT
        ModeCoolOn = 11, // SIG_KNX_SM_IU_C_MODEON_COOL
        AutoModeControl = 12, // SIG_KNX_SM_IU_C_MODE_AUTO
        AutoModeStatus = 13, // SIG_KNX_SM_IU_S_MODE_AUTO
        HeatModeControl = 14, // SIG_KNX_SM_IU_C_MODE_HEAT
        HeatModeStatus = 15, // SIG_KNX_SM_IU_S_MODE_HEAT
        CoolModeControl = 16, // SIG_KNX_SM_IU_C_MODE_COOL
        CoolModeStatus = 17, // SIG_KNX_SM_IU_S_MODE_COOL
        FanModeControl = 18, // SIG_KNX_SM_IU_C_MODE_FAN
        FanModeStatus = 19, // SIG_KNX_SM_IU_S_MODE_FAN
        DryModeControl = 20, // SIG_KNX_SM_IU_C_MODE_DRY
        DryModeStatus = 21, // SIG_KNX_SM_IU_S_MODE_DRY
        CoolStorageModeControl = 22, // SIG_KNX_SM_IU_C_MODE_COOLSTORAGE
        CoolStorageModeStatus = 23, // SIG_KNX_SM_IU_S_MODE_COOLSTORAGE
        HeatStorageModeControl = 24, // SIG_KNX_SM_IU_C_MODE_HEATSTORAGE
        HeatStorageModeStatus = 25, // SIG_KNX_SM_IU_S_MODE_HEATSTORAGE
        FanSpeedEnumStd = 26, // SIG_KNX_SM_IU_C_FANSPEED_ENUM
        FanSpeedEnumControl = 27, // SIG_KNX_SM_IU_S_FANSPEED_ENUM
        FanSpeedScalingStd = 28, // SIG_KNX_SM_IU_C_FANSPEED_SCALE
        FanSpeedScalingControl = 29, // SIG_KNX_SM_IU_S_FANSPEED_SCALE
        FanSpeedLowControl = 30, // SIG_KNX_SM_IU_C_FANSPEED_LOW
        FanSpeedLowStatus = 31, // SIG_KNX_SM_IU_S_FANSPEED_LOW
        FanSpeedMidControl = 32, // SIG_KNX_SM_IU_C_FANSPEED_MID
        FanSpeedMidStatus = 33, // SIG_KNX_SM_IU_S_FANSPEED_MID
        FanSpeedHighControl = 34, // SIG_KNX_SM_IU_C_FANSPEED_HIGH
        FanSpeedHighStatus = 35, // SIG_KNX_SM_IU_S_FANSPEED_HIGH
        FanSpeedAutoStd = 36, // SIG_KNX_SM_IU_C_FANSPEED_MANAUTO
        FanSpeedAutoControl = 37, // SIG_KNX_SM_IU_S_FANSPEED_MANAUTO
        VaneSwingStd = 38, // SIG_KNX_SM_IU_C_VANES_SWING
        VaneSwingControl = 39, // SIG_KNX_SM_IU_S_VANES_SWING
        TemperatureSetpointControl = 40, // SIG_KNX_SM_IU_C_SETPOINT
        TemperatureSetpointStd = 41, // SIG_KNX_SM_IU_S_SETPOINT
        TemperatureAmbReading = 42, // SIG_KNX_SM_IU_S_AC_TEMP
        FanSpeedReading = 43, // SIG_KNX_SM_IU_C_KNX_TEMP
        DischSetpointCoolIU = 44, // SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_IU
        DischSetpointCoolIUStatus = 45, // SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU
        DischSetpointCoolAHU = 46, // SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_AHU
        DischSetpointCoolAHUStatus = 47, // SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_AHU
        DischSetpointHeatIU = 48, // SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_IU
        DischSetpointHeatIUStatus = 49, // SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_IU
        DischSetpointHeatAHU = 50, // SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_AHU
        DischSetpointHeatAHUStatus = 51, // SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_AHU
        DischCurrentTemperature = 52, // SIG_KNX_SM_IU_S_DISCH_CURRTEMP
        UnitErrorCode = 53, // SIG_KNX_SM_IU_S_ERROR_CODE
        SlaveChillerErrorCode = 54, // SIG_KNX_SM_IU_S_ERROR_CHILLERERROR
        SlaveChillerInError = 55, // SIG_KNX_SM_IU_S_ERROR_CHILLERNUM
        FilterSign = 56, // SIG_KNX_SM_IU_S_FILTER_SIGN
        FilterReset = 57, // SIG_KNX_SM_IU_C_FILTER_RESET
        CommunicationStatus = 58, // SIG_KNX_SM_IU_S_COMM_STATUS
        RemoteControlDisablementWrite = 59, // SIG_KNX_SM_IU_C_RC_DISABLED
        RemoteControlDisablementRead = 60, // SIG_KNX_SM_IU_S_RC_DISABLED
        BuzzerSound = 61, // SIG_KNX_SM_IU_C_BUZZERSOUND
        UnitType = 62, // SIG_KNX_SM_IU_S_TYPE
        HotWaterOnOff = 63, // SIG_KNX_SM_IU_C_HW_ONOFF
        HotWaterModeONDestinations = 64, // SIG_KNX_SM_IU_S_HW_ONOFF
        HotWaterMode = 65, // SIG_KNX_SM_IU_C_HW_MODE_HEHT
        HotWaterModeON = 66, // SIG_KNX_SM_IU_S_HW_MODE_HEHT
        HotWaterModeDestinations = 67, // SIG_KNX_SM_IU_C_HW_MODE_EHS
        HotWaterModeONDestinationsExtended = 68, // SIG_KNX_SM_IU_S_HW_MODE_EHS
        HotWaterEcoModeControl = 69, // SIG_KNX_SM_IU_C_HW_ECOMODE
        HotWaterEcoModeStatus = 70, // SIG_KNX_SM_IU_S_HW_ECOMODE
        HotWaterStandbyModeControl = 71, // SIG_KNX_SM_IU_C_HW_STANDBYMODE
        HotWaterStandbyModeStatus = 72, // SIG_KNX_SM_IU_S_HW_STANDBYMODE
        HotWaterPowerModeControl = 73, // SIG_KNX_SM_IU_C_HW_POWERMODE
        HotWaterPowerModeStatus = 74, // SIG_KNX_SM_IU_S_HW_POWERMODE
        HotWaterForceModeControl = 75, // SIG_KNX_SM_IU_C_HW_FORCEMODE
        HotWaterForceModeStatus = 76, // SIG_KNX_SM_IU_S_HW_FORCEMODE
        HotWaterTempSetpointControlHE = 77, // SIG_KNX_SM_IU_C_HW_SETPOINT_HE
        HotWaterTempSetpointStatusHE = 78, // SIG_KNX_SM_IU_S_HW_SETPOINT_HE
        HotWaterTempSetpointControlHT = 79, // SIG_KNX_SM_IU_C_HW_SETPOINT_HT
        HotWaterTempSetpointControlStatusHT = 80, // SIG_KNX_SM_IU_S_HW_SETPOINT_HT
        HotWaterTempSetpointControlEHS = 81, // SIG_KNX_SM_IU_C_HW_SETPOINT_EHS
        HotWaterTempSetpointControlStatusEHS = 82, // SIG_KNX_SM_IU_S_HW_SETPOINT_EHS
        HotWaterCurrentTemperatureReadingHW = 83, // SIG_KNX_SM_IU_S_HW_CURRTEMP
        HotWaterInletTemperatureReadingHW = 84, // SIG_KNX_SM_IU_S_WI_TEMP
        HotWaterOutletTemperatureReadingHW = 85, // SIG_KNX_SM_IU_S_WO_TEMP
        HotWaterOutletTemperatureSetpointControlHE = 86, // SIG_KNX_SM_IU_C_WO_SETPOINT_HE
        HotWaterOutletTemperatureSetpointStatusHE = 87, // SIG_KNX_SM_IU_S_WO_SETPOINT_HE
        HotWaterOutletTemperatureSetpointControlHT = 88, // SIG_KNX_SM_IU_C_WO_SETPOINT_HT
        HotWaterOutletTemperatureSetpointStatusHT = 89, // SIG_KNX_SM_IU_S_WO_SETPOINT_HT
        HotWaterOutletTemperatureSetpointControlEHS = 90, // SIG_KNX_SM_IU_C_WO_SETPOINT_EHS
        HotWaterOutletTemperatureSetpointStatusEHS = 91, // SIG_KNX_SM_IU_S_WO_SETPOINT_EHS
        HotWaterOutletTemperatureSetpointControlChiller = 92, // SIG_KNX_SM_IU_C_WO_SETPOINT_CHILLER
        HotWaterOutletTemperatureSetpointStatusChiller = 93, // SIG_KNX_SM_IU_S_WO_SETPOINT_CHILLER
        HotWaterWaterOutAverageTempReading = 94, // SIG_KNX_SM_IU_S_WO_SETPOINT_AVGTEMP
        VentOnOff = 95, // SIG_KNX_SM_IU_C_VENT_ONOFF
        VentOnOffControl = 96, // SIG_KNX_SM_IU_S_VENT_ONOFF
        VentOperationModeControlStd = 97, // SIG_KNX_SM_IU_C_VENT_OPMODE
        VentOperationModeControl = 98, // SIG_KNX_SM_IU_S_VENT_OPMODE
        VentBypassModeControl = 99, // SIG_KNX_SM_IU_C_VENT_BYPASSMODE
        VentBypassModeStatus = 100, // SIG_KNX_SM_IU_S_VENT_BYPASSMODE
        VentHeatExModeControl = 101, // SIG_KNX_SM_IU_C_VENT_HEATEXMODE
        VentHeatExModeStatus = 102, // SIG_KNX_SM_IU_S_VENT_HEATEXMODE
        VentSleepModeControl = 103, // SIG_KNX_SM_IU_C_VENT_SLEEPMODE
        VentSleepModeStatus = 104, // SIG_KNX_SM_IU_S_VENT_SLEEPMODE
        VentAutoModeControl = 105, // SIG_KNX_SM_IU_C_VENT_AUTOMODE
        VentAutoModeStatus = 106, // SIG_KNX_SM_IU_S_VENT_AUTOMODE
        VentFanSpeedStd = 107, // SIG_KNX_SM_IU_C_VENT_FS_ENUM
        VentFanSpeedControl = 108, // SIG_KNX_SM_IU_S_VENT_FS_ENUM
        VentFanSpeedScalingStd = 109, // SIG_KNX_SM_IU_C_VENT_FS_SCALING
        VentFanSpeedScalingControl = 110, // SIG_KNX_SM_IU_S_VENT_FS_SCALING
        VentFanSpeedLowControl = 111, // SIG_KNX_SM_IU_C_VENT_FS_LOW
        VentFanSpeedLowStatus = 112, // SIG_KNX_SM_IU_S_VENT_FS_LOW
        VentFanSpeedHighControl = 113, // SIG_KNX_SM_IU_C_VENT_FS_HIGH
        VentFanSpeedHighStatus = 114, // SIG_KNX_SM_IU_S_VENT_FS_HIGH
        VentFanSpeedTurboControl = 115, // SIG_KNX_SM_IU_C_VENT_FS_TURBO
        VentFanSpeedTurboStatus = 116, // SIG_KNX_SM_IU_S_VENT_FS_TURBO
        WindFreeControl = 117, // SIG_KNX_SM_IU_C_WINDFREE
        WindFreeStatus = 118, // SIG_KNX_SM_IU_S_WINDFREE
        AircleanControl = 119, // SIG_KNX_SM_IU_C_AIRCLEAN
        AircleanStatus = 120, // SIG_KNX_SM_IU_S_AIRCLEAN
        VaneDirection = 121, // SIG_KNX_SM_IU_C_360CST
        SwingDirectionStatus = 122, // SIG_KNX_SM_IU_S_360CST
        ConsumptionYesterday = 123, // SIG_KNX_SM_CONS_YESTERDAY
        ConsumptionToday = 124, // SIG_KNX_SM_CONS_TODAY
        ConsumptionTotal = 125, // SIG_KNX_SM_CONS_TOTAL
        ConsumptionYesterdayHeat = 126, // SIG_KNX_SM_CONS_YESTERDAY_HEAT
        ConsumptionTodayHeat = 127, // SIG_KNX_SM_CONS_TODAY_HEAT
        ConsumptionTotalHeat = 128, // SIG_KNX_SM_CONS_TOTAL_HEAT
        ConsumptionYesterdayCool = 129, // SIG_KNX_SM_CONS_YESTERDAY_COOL
        ConsumptionTodayCool = 130, // SIG_KNX_SM_CONS_TODAY_COOL
        ConsumptionTotalCool = 131, // SIG_KNX_SM_CONS_TOTAL_COOL
        // Outdoor-unit signal, numbered apart from the indoor ones.
        OULinkStatus = 0 // SIG_KNX_SM_OU_COMM_ERROR
    }

    /// <summary>
    /// General (all units) signal indexes of the KNX-SM project; each value is the SIG_KNX_SM_ALL_
    /// constant named beside it, and 0 the outdoor-unit addressing error.
    /// </summary>
    internal enum KnxSmGeneralSignal
    {
        OUAddressingError = 0, // SIG_KNX_SM_OU_ADDRESSING_ERROR
        MultiOnOff = 1, // SIG_KNX_SM_ALL_ONOFF
        MultiOperationMode = 2, // SIG_KNX_SM_ALL_OPMODE_HVAC
        MultiOperationMode2 = 3, // SIG_KNX_SM_ALL_OPMODE_1BYTE
        ModeWithNewPriority = 4, // SIG_KNX_SM_ALL_OPMODE_LEGACY
        MultiFanSpeed = 5, // SIG_KNX_SM_ALL_FANSPEED
        FanSpeedAuto = 6, // SIG_KNX_SM_ALL_FANSPEED_AUTO
        VaneSwing = 7, // SIG_KNX_SM_ALL_VANEPOSITION
        MultiTemperatureSetpoint = 8, // SIG_KNX_SM_ALL_SETPOINT
        MultiVentOnOff = 9, // SIG_KNX_SM_ALL_VENT_ONOFF
        MultiHotWaterOnOff = 10 // SIG_KNX_SM_ALL_HOTWATER_ONOFF
    }
}
