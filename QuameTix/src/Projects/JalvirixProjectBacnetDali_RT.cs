using System;
using System.Net.Sockets;
using System.Xml;
using System.Linq;
using QuameTix.Protocols.BAC;
using SelroTor;
using System.Collections.Generic;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.MB.Internal;
using QuameTix;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali_RT : IntesisProject
    {
        #region Signals - Enums

        #region Internal BAC
        // BAC ERROR: Signal index used for internal error signaling
        public const int SIG_BAC_DALI_ERR = 0;
        // BAC TRIGGER MULTISTATUS: Trigger status.
        public const int SIG_BAC_DALI_TRIGGER_MULTISTATUS = 1;
        // BAC STATUS: Lightning status (GEAR_STATUS).
        public const int SIG_BAC_DALI_STATUS = 2;
        // BAC ACTUAL_LVL: Actual lightning relative level.
        public const int SIG_BAC_DALI_ACTUAL_LVL = 3;
        // BAC DEVICETYPE: Device type.
        public const int SIG_BAC_DALI_DEVICE_TYPE = 4;
        // BAC PHYSICAL MINIMUM: Phisical minimum level.
        public const int SIG_BAC_DALI_PHYSICAL_MINIMUM = 5;
        // BAC MIN_LVL: Min level.
        public const int SIG_BAC_DALI_MIN_LVL = 6;
        // BAC MAX_LVL: Max level.
        public const int SIG_BAC_DALI_MAX_LVL = 7;
        // BAC POWERON_LVL: Power on level.
        public const int SIG_BAC_DALI_POWERON_LVL = 8;
        // BAC SYSFAILURE_LVL: System failure level.
        public const int SIG_BAC_DALI_SYSFAILURE_LVL = 9;
        // BAC FADETIME: Fade time.
        public const int SIG_BAC_DALI_FADETIME = 10;
        // BAC FADERATE: Fade rate.
        public const int SIG_BAC_DALI_FADERATE = 11;
        // BAC ARC_POWERLVL: Arc power level.
        public const int SIG_BAC_DALI_ARC_POWERLVL = 12;
        // BAC ARC POWERONOFF: Power on/off level.
        public const int SIG_BAC_DALI_ARC_POWERONOFF = 13;
        // BAC STEP_UPDOWN: Dimming Up / Down (hold).
        public const int SIG_BAC_DALI_STEP_UPDOWN = 14;
        // BAC RECALL_MINLEVEL: Recall min level.
        public const int SIG_BAC_DALI_RECALL_MINLEVEL = 15;
        // BAC RECALL_MAXLEVEL: Recall max level.
        public const int SIG_BAC_DALI_RECALL_MAXLEVEL = 16;
        // BAC GOTO_SCENE: Go to scene.
        public const int SIG_BAC_DALI_GOTO_SCENE = 17;
        // BAC STORE CURRLEVEL_ASSCENE: Store current level as scene.
        public const int SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE = 18;
        // BAC CLEARREMOVE_SCENE: Clear or Remove scene.
        public const int SIG_BAC_DALI_CLEARREMOVE_SCENE = 19;
        // SET BAC FADETIME: Fade time setting.
        public const int SIG_BAC_DALI_SET_FADETIME = 20;
        // SET BAC FADERATE: Fade rate setting.
        public const int SIG_BAC_DALI_SET_FADERATE = 21;
        // SET BAC MINLVL: Set min level.
        public const int SIG_BAC_DALI_SET_MINLVL = 22;
        // SET BAC MAXLVL: Set max level.
        public const int SIG_BAC_DALI_SET_MAXLVL = 23;
        // SET BAC POWERONLVL: Set power on level.
        public const int SIG_BAC_DALI_SET_POWERON_LVL = 24;
        // SET BAC  SYSFAILURE_LVL: Set system failure level.
        public const int SIG_BAC_DALI_SET_SYSFAILURE_LVL = 25;

        // BAC BURNINTIME_PERIOD: Hours of lightning burning.
        public const int SIG_BAC_DALI_BURNINTIME_PERIOD = 26;
        #endregion




        #region Emergency BAC
        // BAC EMG_FAIL_STATUS: Emergency fail status.
        public const int SIG_BAC_DALI_EMG_FAIL_STATUS = 27;
        // BAC EMG_MODE:   Emergency mode.
        public const int SIG_BAC_DALI_EMG_MODE = 28;
        // BAC EMG_STATUS:Emergency status.
        public const int SIG_BAC_DALI_EMG_STATUS = 29;
        // BAC EMG_BATTCHARGE:Emergency battery charge.
        public const int SIG_BAC_DALI_EMG_BATTCHARGE = 30;
        // BAC EMG_FUNCTEST_TIMING: Emergency function test timing.
        public const int SIG_BAC_DALI_EMG_FUNCTEST_TIMING = 31;
        // BAC EMG_DURTEST_TIMING: Emergency duration test timing.
        public const int SIG_BAC_DALI_EMG_DURTEST_TIMING = 32;
        // BAC EMG_FUNCTEST_INTERVAL: Emergency function test inverval.
        public const int SIG_BAC_DALI_EMG_FUNCTEST_INTERVAL = 33;
        // BAC EMG_DURTEST_INTERVAL: Emergency duration test interval.
        public const int SIG_BAC_DALI_EMG_DURTEST_INTERVAL = 34;
        // BAC EMG_TESTEXEC_TOUT: Emergency test execution timeout.
        public const int SIG_BAC_DALI_EMG_TESTEXEC_TOUT = 35;
        // BAC EMG_PROLONGTIME: Emergency prolong time.
        public const int SIG_BAC_DALI_EMG_PROLONGTIME = 36;
        // BAC EMG_DURATIONTEST_RES: Emergency duration test result.
        public const int SIG_BAC_DALI_EMG_DURATIONTEST_RES = 37;
        // BAC EMG_OPERATIONTIME: Emergency operation time.
        public const int SIG_BAC_DALI_EMG_OPERATIONTIME = 38;
        // BAC EMG_EMERGENCY_LEVEL: Emergency level.
        public const int SIG_BAC_DALI_EMG_EMERGENCY_LEVEL = 39;
        // BAC EMG EMERGENCY_MINLVL: Emergency min level.
        public const int SIG_BAC_DALI_EMG_EMERGENCY_MINLEVEL = 40;
        // BAC EMG_EMERGENCY_MAXLVL: Emergency max level.
        public const int SIG_BAC_DALI_EMG_EMERGENCY_MAXLEVEL = 41;
        // BAC EMG_RATED_DURATION: EMergency rated duration.
        public const int SIG_BAC_DALI_EMG_RATED_DURATION = 42;
        // BAC EMG_FEATURES: Emergency features.
        public const int SIG_BAC_DALI_EMG_FEATURES = 43;
        // BAC EMG_EMERGENCY_TIME: Emergency time.
        public const int SIG_BAC_DALI_EMG_EMERGENCY_TIME = 44;
        // BAC EMG_REST: Emergency reset.
        public const int SIG_BAC_DALI_EMG_REST = 45;
        // BAC EMG_INHIBIT: Emergency inhibit.
        public const int SIG_BAC_DALI_EMG_INHIBIT = 46;
        // BAC EMG_RESET_INHIBIT: Emergency reset inhibit.
        public const int SIG_BAC_DALI_EMG_RESET_INHIBIT = 47;
        // BAC_EMG_START_FUNC_TEST: Start function test.
        public const int SIG_BAC_DALI_EMG_START_FUNC_TEST = 48;
        // BAC EMG_START_DURATION_TEST: Start duration test.
        public const int SIG_BAC_DALI_EMG_START_DURATION_TEST = 49;
        // BAC EMG_STOP_TEST: Stop test.
        public const int SIG_BAC_DALI_EMG_STOP_TEST = 50;
        // BAC EMG_RESET_FUNC_TEST: Reset function test.
        public const int SIG_BAC_DALI_EMG_RESET_FUNC_TEST = 51;
        // BAC EMG_RESET_DURATION_TEST: Reset duration test.
        public const int SIG_BAC_DALI_EMG_RESET_DURATION_TEST = 52;
        // BAC EMG RESET LAMPTIME: Reset lamp time.
        public const int SIG_BAC_DALI_EMG_RESET_LAMPTIME = 53;
        // BAC EMG_STORE TEST_TOUT: Store test timeout.
        public const int SIG_BAC_DALI_EMG_STORE_TEST_TOUT = 54;
        // BAC EMG_STORE_PROLONGTIME: Store prolong time.
        public const int SIG_BAC_DALI_EMG_STORE_PROLONGTIME = 55;
        // BAC EMG_STORE_FUNCTEST_INTERVAL: Store function test interval.
        public const int SIG_BAC_DALI_EMG_STORE_FUNCTEST_INTERVAL = 56;
        // BAC EMG_STORE_FUNCDUR_INTERVAL: Store funciotn / duration interval.
        public const int SIG_BAC_DALI_EMG_STORE_FUNCDUR_INTERVAL = 57;
        // BAC EMG_STORE_EMG_LEVEL: Store emergency level.
        public const int SIG_BAC_DALI_EMG_STORE_EMG_LEVEL = 58;
        #endregion
        #region LED Signals BAC
        // BAC LED_FAIL_STATUS: Led fail status.
        public const int SIG_BAC_DALI_LED_FAIL_STATUS = 59;
        // BAC LED_GEARTYPE: Led type.
        public const int SIG_BAC_DALI_LED_GEARTYPE = 60;
        // BAC LED_DIMCURVE: Led dim curve.
        public const int SIG_BAC_DALI_LED_DIMCURVE = 61;
        // BAC LED_ALLOWED_OPMODES: Led allowed modes.
        public const int SIG_BAC_DALI_LED_ALLOWED_OPMODES = 62;
        // BAC LED_FEATURES: Led features.
        public const int SIG_BAC_DALI_LED_FEATURES = 63;
        // BAC LED_REFRUNNING: Led running ref.
        public const int SIG_BAC_DALI_LED_REFRUNNING = 64;
        // BAC LED_CURRPROTECTOR: Led protector.
        public const int SIG_BAC_DALI_LED_CURPROTECTOR = 65;
        // BAC LED_OPMODE: Led mode.
        public const int SIG_BAC_DALI_LED_OPMODE = 66;
        // BAC LED_FAST_FADETIME: Led fast fade time.
        public const int SIG_BAC_DALI_LED_FAST_FADETIME = 67;
        // BAC LED_MINFAST_FADETIME: Led min fade fade time.
        public const int SIG_BAC_DALI_LED_MINFAST_FADETIME = 68;
        // BAC LED_REF_SYSPOWER: Led system power ref.
        public const int SIG_BAC_DALI_LED_REF_SYSPOWER = 69;
        // BAC LED_ENABLE_DISABLE_CURRPORTECT: Led enable / disable fade protection.
        public const int SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT = 70;
        // BAC LED_STORE_FASTFADETIME: Led store fast fade time.
        public const int SIG_BAC_DALI_LED_STORE_FASTFADETIME = 72;

        #endregion
        #region Group Signals BAC
        // BAC GROUP_ARCPOWERLVL: Group arc power level.
        public const int SIG_BAC_DALI_GROUP_ARCPOWER_LVL = 73;
        // BAC GROUP_ARC_POWERONOFF: Group arc power on/off.
        public const int SIG_BAC_DALI_GROUP_ARC_POWERONOFF = 74;
        // BAC GROUP_STEP_UPDOWN
        public const int SIG_BAC_DALI_GROUP_STEP_UPDOWN = 75;
        // BAC GROUP_RECALL_MINLEVEL: Group recall min level.
        public const int SIG_BAC_DALI_GROUP_RECALL_MINLEVEL = 76;
        // BAC GROUP_RECALL_MAXLEVEL: Group recall max level.
        public const int SIG_BAC_DALI_GROUP_RECALL_MAXLEVEL = 77;
        // BAC GROUP_GOTO_SCENE: Group go to scene.
        public const int SIG_BAC_DALI_GROUP_GOTO_SCENE = 78;
        // BAC GROUP_STORE_CURRLEVAN_ASSCENE: Group store current level as scene.
        public const int SIG_BAC_DALI_GROUP_STORE_CURRLEVAN_ASSCENE = 79;
        // BAC GROUP_CLEARREMOVE_SCENE: Group clear / remove scene action.
        public const int SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE = 80;
        // BAC GROUP_SET_FADETIME: Group set fade time.
        public const int SIG_BAC_DALI_GROUP_SET_FADETIME = 81;
        // BAC GROUP_SET_FADERATE: Group set fade rate.
        public const int SIG_BAC_DALI_GROUP_SET_FADERATE = 82;
        // BAC GROUP_SET_MINLVL: Group set minlvl.
        public const int SIG_BAC_DALI_GROUP_SET_MINLVL = 83;
        // BAC GROUP_SET_MAXLVL: Group set max lvl.
        public const int SIG_BAC_DALI_GROUP_SET_MAXLVL = 84;
        // BAC GROUP_SET_POWERON_LVL: Group set power on level.
        public const int SIG_BAC_DALI_GROUP_SET_POWERON_LVLTIME = 85;
        // BAC GROUP_SET_SYSFAILURE_LVL: Group  set system failure level.
        public const int SIG_BAC_DALI_GROUP_SET_SYSFAILURE_LVL = 86;
        // BAC GROUP_LIGHT_ACTIVE: Group light active.
        public const int SIG_BAC_DALI_GROUP_LIGHT_ACTIVE = 87;
        // BAC GROUP_ARC_COL_LVL: Group arc color level.
        public const int SIG_BAC_DALI_GROUP_ARC_COL_LVL = 88;
        // BAC GROUP_ARC_COL_WHITE_LVL: Group arc color white level.
        public const int SIG_BAC_DALI_GROUP_ARC_COL_WHITE_LVL = 89;
        // BAC GROUP_COL_STEP_WARM_COOL: Group color temperature step warmer / cooler.
        public const int SIG_BAC_DALI_GROUP_COL_STEP_WARM_COOL = 90;
        // BAC GROUP_BURNINTIME_STATUS: Group burning time status.
        public const int SIG_BAC_DALI_GROUP_BURNINTIME_STATUS = 91;
        // BAC GROUP_BURNINTIME: Group burining time.
        public const int SIG_BAC_DALI_GROUP_BURNINTIME = 92;
        #endregion
        #region Broadcast Signals BAC
        // BAC BDCAST_ARCPOWER_LVL: Broadcast arc power level.
        public const int SIG_BAC_DALI_BDCAST_ARCPOWER_LVL = 93;
        // BAC BDCAST_ARC_POWER_ONOFF: Broadcast arc power on/off.
        public const int SIG_BAC_DALI_BDCAST_ARC_POWER_ONOFF = 94;
        // BAC BDCAST_STEP_UPDOWN: Broadcast step up/ down
        public const int SIG_BAC_DALI_BDCAST_STEP_UPDOWN = 95;
        // BAC BDCAST_RECALL_MINLEVEL: Broadcast recall min level.
        public const int SIG_BAC_DALI_BDCAST_RECALL_MINLEVEL = 96;
        // BAC BDCAST_RECALL_MAXLEVEL: Broadcast recall max level.
        public const int SIG_BAC_DALI_BDCAST_RECALL_MAXLEVEL = 97;
        // BAC BDCAST_GOTO_SCENE: Broadcast go to scene.
        public const int SIG_BAC_DALI_BDCAST_GOTO_SCENE = 98;
        // BAC BDCAST_STORE_CURRLVL_ASSCENE: Broadcast store current level as scene.
        public const int SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE = 99;
        // BAC BDCAST_CLEARREMOVE_SCENE: Broadcast clear / remove scene.
        public const int SIG_BAC_DALI_BDCAST_CLEARREMOVE_SCENE = 100;
        // BAC BDCAST_SET_FADERATE: Broadcast set fade rate.
        public const int SIG_BAC_DALI_BDCAST_SET_FADERATE = 101;
        // BAC BDCAST_SET_FADETIME: Broadcast set fade time.
        public const int SIG_BAC_DALI_BDCAST_SET_FADETIME = 102;
        // BAC BDCAST_SET_MINLVL: Broadcast set min level.
        public const int SIG_BAC_DALI_BDCAST_SET_MINLVL = 103;
        // BAC BDCAST_SET_MAXLVL: Broadcast set max level.
        public const int SIG_BAC_DALI_BDCAST_SET_MAXLVL = 104;
        // BAC BDCAST_SET_POWERON_LVL: Broadcast set power on level.
        public const int SIG_BAC_DALI_BDCAST_SET_POWERON_LVL = 105;
        // BAC BDCAST_SET_SYSFAILURE_LVL: Broadcast set system failure level.
        public const int SIG_BAC_DALI_BDCAST_SET_SYSFAILURE_LVL = 106;
        // BAC BDCAST_ARC_COL_LVL: Broadcast arc color level.
        public const int SIG_BAC_DALI_BDCAST_ARC_COL_LVL = 107;
        // BAC BDCAST_ARC_COL_WHITE_LVL: Broadcast arc color white level.
        public const int SIG_BAC_DALI_BDCAST_ARC_COL_WHITE_LVL = 108;
        // BAC BDCAST_COL_STEP_WARM_COOL: Broadcast color temperature step warmer / cooler.
        public const int SIG_BAC_DALI_BDCAST_COL_STEP_WARM_COOL = 109;
        // BAC BDCAST_BURNINTIME_STATUS: Broadcast burning time status.
        public const int SIG_BAC_DALI_BDCAST_BURNINTIME_STATUS = 110;
        // BAC BDCAST_BURNINTIME: Broadcast burning time.
        public const int SIG_BAC_DALI_BDCAST_BURNINTIME = 111;
        #endregion
        #region ADD AND REMOVE TO GROUP
        // BAC AFF_TO_GROUP: Add to group.
        public const int SIG_BAC_DALI_ADDTOGROUP = 112;
        // BAC REMOVE_FROM_GROUP: Remove from group.
        public const int SIG_BAC_DALI_REMOVEFROMGROUP = 113;
        #endregion
        #region Instance Signals BAC (inputs)
        // BAC INPVALUE: Input value,inverted polarity.
        public const int SIG_BAC_DALI_OCC_INPVALUE = 114;
        // BAC INPVALUE POLARITY: Input value ,normal polarity.
        public const int SIG_BAC_DALI_LIGHT_INPVALUE = 115;
        // BAC PUSH RELEASED: Button released.
        public const int SIG_BAC_DALI_PUSH_RELEASED = 116;
        // BAC PUSH PRESSED: Button pressed.
        public const int SIG_BAC_DALI_PUSH_PRESSED = 117;
        // BAC DO_SHORT_PRESS: SHORT_PRESS. DO_SHORT_PRESS.
        public const int SIG_BAC_DALI_PUSH_SHORT_PRESS = 118;
        // BAC DO_DOUBLE_PRESS: DOUBLE_PRESS. DO_DOUBLE_PRESS.
        public const int SIG_BAC_DALI_PUSH_DOUBLE_PRESS = 119;
        // SHORT_LONG_PRESS_START: Long Press Start. DO_LONG_PRESS.
        public const int SIG_BAC_DALI_PUSH_LONG_PRESS_START = 120;
        // DO LONG PRESS:  Long Press Repeat.
        public const int SIG_BAC_DALI_PUSH_LONG_PRESS_REPEAT = 121;
        // BAC LONG_PRESS:  Long Press Stop.
        public const int SIG_BAC_DALI_PUSH_LONG_PRESS_STOP = 122;
        // LONG_PRESS_END DO_FREE_STUCK:  Stuck Free.
        public const int SIG_BAC_DALI_PUSH_FREE_STUCK = 123;
        // BAC INPVALUE: Absolute input value.
        public const int SIG_BAC_DALI_ABS_INPVALUE = 124;
        #endregion
        #region Instance Communications error
        // BAC COMERROR: Communication Error.
        public const int SIG_BAC_DALI_ID_COMERROR = 125;
        #endregion
        #region Colour Signals BAC
        // BAC COL_STORE_AS_SCENE: Colour Store As Scene.
        public const int SIG_BAC_COLOUR_STORE_AS_SCENE = 126;
        // BAC COL_CLEAR_FROM_SCENE
        public const int SIG_BAC_COLOUR_CLEAR_FROM_SCENE = 127;
        // BAC COL_ARC_LEVEL: Set Colour Level.
        public const int SIG_BAC_COLOUR_ARC_LEVEL = 128;
        // BAC COL_ARC_WHITE_RGBW: Set Colour White Level.
        public const int SIG_BAC_COLOUR_ARC_WHITE_RGBW = 129;
        // BAC COL_TC_STEP_WARMER_COOLER: Colour Temperature Step Warmer or Cooler.
        public const int SIG_BAC_COLOUR_TC_STEP_WARMER_COOLER = 130;
        // BAC COL_ACTUAL_COLOR_LEVEL: Actual Color Level (RGBWAF/XY).
        public const int SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL = 131;
        // BAC COL_ACTUAL_COLOR_LEVEL_RGBW: Actual Color Level for White Channel (RGBWAF/XY).
        public const int SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL_RGBW = 132;
        // BAC COL_POWER_ON: Colour Power On (RGBWAF/XY).
        public const int SIG_BAC_COLOUR_POWER_ON = 133;
        // BAC COL_POWER_ON_WHITE_RGBW: White Level Power On (RGBWAF).
        public const int SIG_BAC_COLOUR_POWER_ON_WHITE_RGBW = 134;
        // BAC_COL_SYSTEM_FAIL: System Failure(RGBWAF/XY).
        public const int SIG_BAC_COLOUR_SYSTEM_FAIL = 135;
        // BAC_COL_SYSTEM_FAIL_WHITE_RGBW: System Failure White(RGBWAF).
        public const int SIG_BAC_COLOUR_SYSTEM_FAIL_WHITE_RGBW = 136;
        // BAC_COL_MIN_RANGE: Min Value Range.
        public const int SIG_BAC_COLOUR_MIN_RANGE = 137;
        // BAC_COL_MAX_RANGE: Max Value Range.
        public const int SIG_BAC_COLOUR_MAX_RANGE = 138;
        // BAC_COL_SET POWER_ON (Write): Set Power On (RGBWAF/XY).
        public const int SIG_BAC_COLOUR_SET_POWER_ON = 139;
        // BAC_COL_SET_POWER_ON_WHITE_RGBW (W): Set White Power On (RGBWAF).
        public const int SIG_BAC_COLOUR_SET_POWER_ON_WHITE_RGBW = 140;
        // BAC_COL_SET_SYSTEM_FAIL (Write): Set System Failure (RGBWAF/XY).
        public const int SIG_BAC_COLOUR_SET_SYSTEM_FAIL = 141;
        // _COL_SET_SYSTEM_FAIL_WHITE_RGBW (W): Set White System Failure (RGBWAF).
        public const int SIG_BAC_COLOUR_SET_SYSTEM_FAIL_WHITE_RGBW = 142;
        // BAC_COL_SET_MIN_RANGE: Set Min Range.
        public const int SIG_BAC_COLOUR_SET_MIN_RANGE = 143;
        // BAC_COL_SET_MAX_RANGE: Set Max Range.
        public const int SIG_BAC_COLOUR_SET_MAX_RANGE = 144;
        #endregion

        #region Energy Signals BAC
        // BAC DALI_ENERGY_ACTIVE
        public const int SIG_BAC_ENERGY_ACTIVE = 145;
        // BAC DALI_ENERGY_ACTIVE_POWER
        public const int SIG_BAC_ENERGY_ACTIVE_POWER = 146;
        // BAC DALI_ENERGY_APPARENT
        public const int SIG_BAC_ENERGY_APPARENT = 147;
        // BAC DALI_ENERGY_APPARENT_POWER
        public const int SIG_BAC_ENERGY_APPARENT_POWER = 148;
        // BAC DALI_ENERGY_ACTIVE_LOADSIDE
        public const int SIG_BAC_ENERGY_ACTIVE_LOADSIDE = 149;
        // BAC DALI_ENERGY_ACTIVE_POWER_LOADSIDE
        public const int SIG_BAC_ENERGY_ACTIVE_POWER_LOADSIDE = 150;
        #endregion

        #region DIAGNOSTICS

        // CONTROL GEAR OPERATING TIME
        public const int SIG_BAC_DIAG_CTRL_GEAR_OP_TIME = 151;

        // CONTROL GEAR START COUNTER
        public const int SIG_BAC_DIAG_CTRL_GEAR_START_COUNTER = 152;

        // CONTROL GEAR TEMP
        public const int SIG_BAC_DIAG_CTRL_GEAR_TEMP = 153;

        // CONTROL GEAR FAILURE
        public const int SIG_BAC_DIAG_CTRL_GEAR_FAILURE = 154;

        // LIGHT START COUNTER RESETABLE
        public const int SIG_BAC_DIAG_LIGHT_START_COUNTER_RESETTABLE = 155;

        // LIGHT SET START COUNTER RESETABLE
        public const int SIG_BAC_DIAG_LIGHT_SET_START_COUNTER_RESETTABLE = 156;

        // LIGHT START COUNTER
        public const int SIG_BAC_DIAG_LIGHT_START_COUNTER = 157;

        // LIGHT ON TIME RESETTABLE
        public const int SIG_BAC_DIAG_LIGHT_ON_TIME_RESETTABLE = 158;

        // LIGHT SET ON TIME RESETTABLE
        public const int SIG_BAC_DIAG_LIGHT_SET_ON_TIME_RESETTABLE = 159;

        // LIGHT ON TIME
        public const int SIG_BAC_DIAG_LIGHT_ON_TIME = 160;

        // LIGHT TEMP
        public const int SIG_BAC_DIAG_LIGHT_TEMP = 161;

        // LAMP FAILURE
        public const int SIG_BAC_DIAG_LAMP_FAILURE = 162;

        // RATED MEDIAN USE FUL LIFE OF LUMINAIRE
        public const int SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIFE_OF_LUMINAIRE = 163;

        // INT CTRL FEAR REF TEMP
        public const int SIG_BAC_DIAG_INT_CTRL_FEAR_REF_TEMP = 164;

        // RATED MEADIAN USE FUL LIGHT SOURCE STARTS
        public const int SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIGHT_SOURCE_STARTS = 165;


        #endregion

        #region AREAS

        // AREA_OCC_STATE
        public const int SIG_BAC_AREA_OCC_STATE = 166;

        // AREA_LIGHT_AVARAGE
        public const int SIG_BAC_AREA_LIGHT_AVARAGE = 167;

        // AREA_DAYLIGHT_ACTIVE
        public const int SIG_BAC_AREA_DAYLIGHT_ACTIVE = 168;


        #endregion



        #endregion

        #region object properties

        public InternalBacNet mInternal { get; set; }
        public ExternalDali mExternal { get; set; }
        private InternalMbs mExtraMBS;

        #endregion

        #region Trip and Error signals

        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;
        #endregion

        #region Trip and Error messages

        private const string ERROR_MAXOBJECTS = "MAXOBJECTS";
        #endregion

        #region constants and special variables
        // Lenght of stateText strings
        public const int MAX_LENGTH_STATETEXT = 24;
        // String lenght (generic)
        public const int MAX_LENGTH_STRING = 32;
        // Password string length (for login)
        public const int MAX_LENGTH_PWD = 20;
        private SelroTor.V6CommObject _mComm;
        #endregion

        #region Start Protocol


        /// <summary>
        /// <see cref="InternalBacNet"/> is created
        /// <see cref="ExternalDali"/> is created
        /// </summary>
        /// <remarks>
        /// This constructor calls base constructor <see cref="IntesisProject"/>
        /// </remarks>
        public JalvirixProjectBacnetDali_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {

            // The address storer is replaced after the base constructor has run.
            AddressesStorer = new StoredHvacAddresses();

            // Internal protocol -> BACnet
            mInternal = new InternalBacNet(initializeForm);
            // Both this event and UpdateSignalsGridView below end in UpdateSignals, so either
            // source refreshes the same grid.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;
            mInternal.Platform = PlatformGw.RT;

            // EXTERNAL PROTOCOL DALI
            _internalType = _internal;
            _externalType = _external;


            // Creates the DALI object
            mExternal = new ExternalDali(Internal_Protocol.BACNET, initializeForm, enable301_302: true, enableRtFeatures: true);
            mExternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mExternal.UpdateSignalsGridView += UpdateSignals;
            // These flags are set after construction, so anything the constructor does cannot
            // depend on them.
            mExternal.Enable301_302 = true;
            mExternal.EnableRtFeatures = true;

            // This is the default extra MBS protocol, used until ParseExtraProtocol replaces it.
            mExtraMBS = new InternalMbs(true, initializeForm);

            // The project's allowed OEM list includes the OEM code active when the project is
            // created.
            OemCodes.Add((int)JalvirixOem.Code);

        }



        #endregion



        #region tags
        public override AppId ApplicationID
        {
            get
            {




                // For this OEM, the application id depends only on whether more than one DALI port
                // is configured.
                if(JalvirixOem.Code == OemCode.BRARETIX)
                {
                    if(mExternal.PortsList.Count > 1)
                    {
                        return AppId.SCY_2DALI;
                    }
                    else 
                    {
                        return AppId.SCY_1DALI;
                    }
                }
                else
                {
                    return AppId.IBOX_BAC_DALI;
                }

            }
        }

        #endregion

        #region Create Product Tab and Licences

        public override bool NeedLicenseInfo()
        {
            // License information is required only at exactly two ports. Any other count returns
            // false.
            return ((mExternal.PortsList.Count == 2));
        }

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override PlatformGw Platform { get => PlatformGw.RT; }

        public override bool WiringDiagramAllowed() { return true; }

        #endregion
       
        #region XML parsing

        /// <summary>
        /// Parses a XML <see cref="XmlNode"/> containing BAC configuration.
        /// </summary>
        /// <param name="node">XML <see cref="XmlNode"/></param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Parses a XML <see cref="XmlNode"/> containing DALI configuration.
        /// </summary>
        /// <param name="node">XML <see cref="XmlNode"/></param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }


        public override void ParseExtraProtocol(XmlNode node)
        {
            // If the node has no ProtocolType attribute, the indexer yields null and .Value
            // throws. Types other than MBS and ASCII are ignored, and ASCII leaves the current
            // extra protocol unchanged.
            switch (node.Attributes["ProtocolType"].Value.ToString())
            {
                case "MBS":
                    // A fresh instance replaces the one made in the constructor, so nothing parsed
                    // earlier survives. It is always created with the form enabled, whatever the
                    // constructor received.
                    mExtraMBS = new InternalMbs(true, true);
                    mExtraMBS.ParseProtocolXML(node);
                    break;
                case "ASCII":break;
            };
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return  mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }



        public override XmlElement GetExtraXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // This serialises whichever MBS instance is current, either the constructor's or the
            // last parsed one.
            return mExtraMBS.GetXMLProtocol(node, xDoc);
        }

        #endregion

        #region XBL File
        /// <summary>
        /// Creates a <see cref="XblNode"/> containing internal relevant information .
        /// </summary>
        /// <param name="internalNode">XML <see cref="XblNode"/></param>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Creates a <see cref="XblNode"/> containing external relevant information .
        /// </summary>
        /// <param name="externalNode">XML <see cref="XblNode"/></param>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }
        public override bool  CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            return mExtraMBS.CreateInternalXBLNode(out extraNode, out messageError);
        }

        #endregion

        #region Serial Port
        public override bool ExtraProtocolEnabled()
        {
            return true;
        }

        #endregion

        #region PreXBLActions
        /// <summary>
        /// <para>Creates the signals' tables:</para>
        /// 
        /// <para>
        /// The active and valid BACnet objects are selected together with their DALI objects,
        /// each DALI object gets the index of its BACnet object, and the status objects of an
        /// input instance that share a signal are grouped into a link table collection.
        /// Finally each BACnet object gets the external ID of its DALI object.
        /// </para>
        /// </summary>
        /// <param name="messageError"></param>
        /// <returns>>True if the tables have been created succesfully, False otherwise</returns>
        public override bool PreXBLActions(out string messageError)
        {


            // The out parameter is set at the start because C# requires it to be assigned on every
            // return path.
            messageError = "";

            try
            {
                // The link table is cleared first so collections from an earlier build do not pile
                // up. Collection indexes are counted from this empty state.
                ProjectLinkTable.ClearTable();

                // With MBS as the extra protocol, the whole table build is delegated and none of
                // the steps below run.
                if (InternalExtraProtocol == InternalExtra_Protocol.MBS)
                {
                    PreXBLActionsWithExtra();
                }
                else
                {
                    // Select the active only
                    #region SELECT ACTIVE ONLY

                    // BAC NET
                    mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                    mInternal.ErrorSignals = new List<BACNetSrvObject>();
                    // DALI
                    mExternal.EnabledDlbjects = new List<QuameTix.Protocols.DALI.DaliObject>();
                    mExternal.EnabledDLECG = new List<List<QuameTix.Protocols.DALI.DaliEcg>>();
                    mExternal.EnabledAreas = new List<List<QuameTix.Protocols.DALI.External.DaliArea>>();
                    // BacObjects and DlObjects are walked with one index, so entry i of each must
                    // describe the same signal. DlObjects must hold at least as many entries as
                    // BacObjects, or the indexer throws and the catch below returns false.
                    for (int i = 0; i < mInternal.BacObjects.Count; i++)
                    {

                        // Select the active one that is also valid
                        if (mInternal.BacObjects[i].Active && mExternal.IsValidDevice(mExternal.DlObjects[i]))
                        {

                            // Bacnet -> Index in the internal table and get the external index (Controlgear) 
                            mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i])
                            {

                                ExternalID = (short)(mInternal.EnabledBacObjects.Count),

                            });

                            // Control gear object
                            mExternal.EnabledDlbjects.Add(new DaliObject(mExternal.DlObjects[i]));

                        }
                    }

                    
                    // The sort runs after ExternalID is assigned, so reordering by ObjectID does
                    // not break the link. Each BACnet object still points at its DALI object by
                    // the stored index, not by its own position.
                    mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList<BACNetSrvObject>();

                    
                    #endregion


                    // Create the table
                    mInternal.FillBacOnbjectAuxTable();

                    // Row t of BacObjectIdTable becomes the ExternalID of the DALI object it
                    // references. An entry of -1 has no DALI partner and is skipped.
                    for (int t = 0; t < mInternal.BacObjectIdTable.Count; t++)
                    {
                        int x = mInternal.BacObjectIdTable[t].ExternalID;
                        if (x != -1)
                        {
                            // This overwrites the position index copied from the source object.
                            // From here on, a DALI ExternalID refers to an id-table row, not a
                            // list position.
                            mExternal.EnabledDlbjects[x].ExternalID = (short)t;
                        }
                    }

                    // Call it now to compute also the broadcast and groups conversions indexes
                    CreateConversionsTable();

                    // Now that we have the table of ids initialized, let us use that table
                    // to identify instance arrays, i.e, group of objects that have the same signal that form a column
                    // in the scada editor
                    foreach (QuameTix.Protocols.DALI.DaliPort port in mExternal.PortsList)
                    {
                        foreach (QuameTix.Protocols.DALI.Inputs.DaliInputDevice inputDevice in port.InputDeviceList)
                        {
                            foreach (QuameTix.Protocols.DALI.Inputs.DaliInstance instance in inputDevice.Instances)
                            {

                                // These are the enabled status objects of one input instance,
                                // matched by port, input device and instance index.
                                List<QuameTix.Protocols.DALI.DaliObject> statusArrays =
                                (from x in mExternal.EnabledDlbjects where
                                                (x.IsStatus && x.PortIndex == port.Index
                                                 && x.InputDeviceIndex == inputDevice.Idx
                                                 && x.InstanceIndex == instance.Index)
                                                 select x).ToList();

                                // Each distinct signal index can become one link table collection.
                                List<int> activeSignals = statusArrays.Select(x => x.SignalIndex).Distinct().ToList();

                                foreach (int signalIndex in activeSignals)
                                {
                                    // Objects with SignalIndex -1 are excluded, so they are never
                                    // grouped.
                                    List<QuameTix.Protocols.DALI.DaliObject> grouppedObjects = statusArrays.Where(x => x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();
                                    // A signal used by only one object keeps its direct id-table
                                    // ExternalID and its own ConversionID. Only two or more
                                    // objects share a collection.
                                    if (grouppedObjects.Count > 1)
                                    {
                                        // Both lists are filled in the same order, so entry k of
                                        // each belongs to the same object.
                                        List<int> allIndexesToUpdate = new List<int>();
                                        List<int> allConversionIDs = new List<int>();

                                        foreach (QuameTix.Protocols.DALI.DaliObject d in grouppedObjects)
                                        {
                                            allIndexesToUpdate.Add(d.ExternalID);
                                            allConversionIDs.Add(d.ConversionID);
                                        }
                                        // The returned collection index replaces the ExternalID of
                                        // every object in the group.
                                        int index = ProjectLinkTable.CreateLinkTableCollection(0, allIndexesToUpdate, allConversionIDs);

                                        for (int i = 0; i < grouppedObjects.Count; i++)
                                        {
                                            if (grouppedObjects[i].SignalIndex == signalIndex)
                                            {
                                                // The lookup is by ConfigID and returns the first
                                                // match. If two enabled objects share a ConfigID,
                                                // only the first is redirected to the collection.
                                                int daliObjIndex = mExternal.EnabledDlbjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);

                                                // A miss leaves the object on its direct ExternalID
                                                // and ConversionID.
                                                if (daliObjIndex != -1)
                                                {
                                                    // Flags the object so its ExternalID is read as a
                                                    // link table collection index rather than an
                                                    // id-table row.
                                                    mExternal.EnabledDlbjects[daliObjIndex].UseLinkTable = true;
                                                    mExternal.EnabledDlbjects[daliObjIndex].ExternalID = (short)index;
                                                    mExternal.EnabledDlbjects[daliObjIndex].ConversionID = 255; //conversion ID not in use since link table is used for scale + invert
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }



                    // Now set the external id for the enabled control gear
                    mExternal.MountEnabledECGArray();
                    mExternal.MountEnabledAreasArray();

                    // This must run after the grouping, so that each BACnet object picks up the
                    // DALI ExternalID as it stands after any link table redirection.
                    for(int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                    {
                        // A copy is built and written back, so the entry that was read is not
                        // modified while its ExternalID is still in use.
                        BACNetSrvObject obj = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                        // obj.ExternalID here is still the EnabledDlbjects position set at
                        // selection time.
                        DaliObject dalitObj = new DaliObject(mExternal.EnabledDlbjects[obj.ExternalID]);
                        // The port's ChannelID comes from PortsList indexed by PortIndex, so
                        // PortIndex must be a valid position in that list.
                        obj.ExternalID = QuameTix.Protocols.DALI.JalvirixDali.ConstructDaliExternalID(dalitObj, mExternal.PortsList[dalitObj.PortIndex].ChannelID);
                        mInternal.EnabledBacObjects[i] = obj;
                    }

                    // Resetting the generator before rebuilding the tables makes the generated ids
                    // start again from zero on each run.
                    mInternal.ProcIdGenerator = 0;
                    mInternal.CreateAlarmFaultTables();
                    mInternal.CreateStatesTable();

                    
                }
                

            }
            catch (Exception ex)
            {
                // Any exception in the build ends in false with a generic message. The tables may
                // be left partly rebuilt.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;




        }
        #endregion







    }
}
