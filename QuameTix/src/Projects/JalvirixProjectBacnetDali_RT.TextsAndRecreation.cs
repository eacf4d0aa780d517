/*
 * Builds the texts, signal regeneration and grid behaviour for a project that exposes DALI
 * lighting devices as BACnet objects. Tooltip ranges come from a switch on the signal spec index.
 * RecreateSignals rebuilds the conversions, the state texts and every port, broadcast and area
 * signal, then passes a snapshot of the old lists to RestoreUserConfig so user settings carry over
 * to matching signals. The BACnet list (mInternal.BacObjects) and the DALI list
 * (mExternal.DlObjects) are index-parallel: entry i in one describes the same signal as entry i in
 * the other. Matching, row visibility and Excel import all rely on that pairing, and grid columns
 * place the internal side first and the external side after it.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Projects.Internal_MBS;
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Enums;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali_RT : IntesisProject
    {
        #region Texts for signal tooltips
        /// <summary>
        /// Returns the human-readable value range shown in a signal tooltip, chosen only by the
        /// signal spec constant. Several constants can share one text through stacked case labels.
        /// failSignalMode only changes the error signal's wording.
        /// </summary>
        private string GetAllowedValues(int signalSpecIndex, DaliFailSignalMode failSignalMode = DaliFailSignalMode.COMM_BALLAST)
        {
            switch (signalSpecIndex)
            {
                // Only the default COMM_BALLAST mode states that a 1 also covers ballast or lamp
                // failure. Every other mode reports a 1 as a communication error alone.
                case SIG_BAC_DALI_ERR: return failSignalMode != DaliFailSignalMode.COMM_BALLAST ? "[0-OK, 1-Comm. Error]" : "[0-OK, 1-Comm. Error or Ballast/Lamp Failure]";
                case SIG_BAC_DALI_TRIGGER_MULTISTATUS: return "[0-Update Finished, 1-Trigger Update]";
                // Bit-field texts list bits from b7 down to b0, so the leftmost label is the most
                // significant bit of the status byte.
                case SIG_BAC_DALI_STATUS: return "[b7-PwrCycle, b6-MissShAdd, b5-ResetSt, b4-FadeRun, b3-BallLimErr, b2-LampPwrOn, b1-LampFail, b0-BallFail]";
                case SIG_BAC_DALI_ACTUAL_LVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_DEVICE_TYPE: return "[0-Fluorescent, 1-Emergency, 2 Discharge, 3-Halogen, 4-Incandescent, 5-Digital signal, 6-LED, 7-Switching, 8-Colour Control]";
                case SIG_BAC_DALI_PHYSICAL_MINIMUM: return "[0 to 100 %]";
                case SIG_BAC_DALI_MIN_LVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_MAX_LVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_POWERON_LVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_SYSFAILURE_LVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_FADETIME: return "[0 to 15]";
                case SIG_BAC_DALI_FADERATE: return "[1 to 15]";
                case SIG_BAC_DALI_ARC_POWERLVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_ARC_POWERONOFF: return "[0-Off; 1-100 %]";
                case SIG_BAC_DALI_STEP_UPDOWN: return "[0-Step Down, 1-Step Up]";
                case SIG_BAC_DALI_RECALL_MINLEVEL: return "[1-Recall Min Level]";
                case SIG_BAC_DALI_RECALL_MAXLEVEL: return "[1-Recall Max Level]";
                case SIG_BAC_DALI_GOTO_SCENE: return "[0 to 15]";
                case SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE: return "[0 to 15]";
                case SIG_BAC_DALI_CLEARREMOVE_SCENE: return "[0 to 15]";
                case SIG_BAC_DALI_ADDTOGROUP: return "[0 to 15]";
                case SIG_BAC_DALI_REMOVEFROMGROUP: return "[0 to 15]";
                case SIG_BAC_DALI_SET_FADETIME: return "[0 to 15]";
                case SIG_BAC_DALI_SET_FADERATE: return "[1 to 15]";
                case SIG_BAC_DALI_SET_MINLVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_SET_MAXLVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_SET_POWERON_LVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_SET_SYSFAILURE_LVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_BURNINTIME_PERIOD: return "[1 to 254 hours]";
                case SIG_BAC_DALI_EMG_FAIL_STATUS: return "[b7-FunctFail, b6-DurFail, b5-DurTestDelay, b4-FunctTestDelay, b3-EmLampFail, b2-BattFail, b1-BattDurFail, b0-CircFail]";
                case SIG_BAC_DALI_EMG_MODE: return "[b7-HardSwOn, b6-HardInhibit, b5-DurTestProg, b4-FunctTestProg, b3-ExtdEmMode, b2-EmMode, b1-NormMode, b0-RestMode]";
                case SIG_BAC_DALI_EMG_STATUS: return "[b7-PhysicSel, b6-Ident, b5-DurTestPend, b4-FunctTestPend, b3-BattFull, b2-DurTestDone, b1-FunctTestDone, b0-InhibitMode]";
                case SIG_BAC_DALI_EMG_BATTCHARGE: return "[0 to 100 %]";
                // Stacked labels: the function test timing and duration test timing signals share
                // the same hour range.
                case SIG_BAC_DALI_EMG_FUNCTEST_TIMING: 
                case SIG_BAC_DALI_EMG_DURTEST_TIMING: return "[0 to 16384 hours]";
                case SIG_BAC_DALI_EMG_FUNCTEST_INTERVAL: return "[0-Disabled, 1 to 255 days]";
                case SIG_BAC_DALI_EMG_DURTEST_INTERVAL: return "[0-Disabled, 1 to 97 weeks]";
                case SIG_BAC_DALI_EMG_TESTEXEC_TOUT: return "[0 to 255 days]";
                case SIG_BAC_DALI_EMG_PROLONGTIME: return "[0 to 127,5 minutes]";
                case SIG_BAC_DALI_EMG_DURATIONTEST_RES: return "[0 to 510 minutes]";
                case SIG_BAC_DALI_EMG_OPERATIONTIME: return "[0 to 1016 hours]";
                case SIG_BAC_DALI_EMG_EMERGENCY_LEVEL: return "[0 to 100 %]";
                case SIG_BAC_DALI_EMG_EMERGENCY_MINLEVEL: return "[0 to 100 %]";
                case SIG_BAC_DALI_EMG_EMERGENCY_MAXLEVEL: return "[0 to 100 %]";
                case SIG_BAC_DALI_EMG_RATED_DURATION: return "[0 to 510 minutes]";
                case SIG_BAC_DALI_EMG_FEATURES: return "[b7-RelightRestSup, b6-PhysicSelSup, b5-HardInSup, b4-AdjsEmLvl, b3-AutoTestCap, b2-SwitchMainCG, b1-MainCG, b0-IntegralEmCG]";
                case SIG_BAC_DALI_EMG_EMERGENCY_TIME: return "[0 to 254 hours]";
                case SIG_BAC_DALI_EMG_REST: return "[1-Extinguish Lamp]";
                case SIG_BAC_DALI_EMG_INHIBIT: return "[1-Start Inhibit mode]";
                case SIG_BAC_DALI_EMG_RESET_INHIBIT: return "[1-Cancel Inhibit Mode]";
                case SIG_BAC_DALI_EMG_START_FUNC_TEST: return "[1-Start Function Test]";
                case SIG_BAC_DALI_EMG_START_DURATION_TEST: return "[1-Start Duration Test]";
                case SIG_BAC_DALI_EMG_STOP_TEST: return "[1-Stop Function/Duration Test]";
                case SIG_BAC_DALI_EMG_RESET_FUNC_TEST: return "[1-Reset Function Flag]";
                case SIG_BAC_DALI_EMG_RESET_DURATION_TEST: return "[1-Reset Duration Flag]";
                case SIG_BAC_DALI_EMG_RESET_LAMPTIME: return "[1-Lamp Emergency Time Reset]";
                case SIG_BAC_DALI_EMG_STORE_TEST_TOUT: return "[0 to 255 days]";
                case SIG_BAC_DALI_EMG_STORE_PROLONGTIME: return "[0 to 127,5 minutes]";
                case SIG_BAC_DALI_EMG_STORE_FUNCTEST_INTERVAL: return "[0-Disabled, 1 to 255 days]";
                case SIG_BAC_DALI_EMG_STORE_FUNCDUR_INTERVAL: return "[0-Disabled, 1 to 97 weeks]";
                case SIG_BAC_DALI_EMG_STORE_EMG_LEVEL: return "[0 to 100 %]";
                case SIG_BAC_DALI_LED_FAIL_STATUS: return "[b7-RefMeasurFail, b6-ThermLightLvl, b5-ThermShut, b4-CurrProtAct, b3-LoadInc, b2-LoadDec, b1-OpenC, b0-ShortC]";
                case SIG_BAC_DALI_LED_GEARTYPE: return "[b3-dcSuppPoss, b2-acSuppPoss, b1-LEDModInt, b0-LEDPowerSInt]";
                case SIG_BAC_DALI_LED_DIMCURVE: return "[0-Standard Logarithmic Dim Curve, 1-Linear Dim Curve]";
                case SIG_BAC_DALI_LED_ALLOWED_OPMODES: return "[b3-HighCurrPulMod, b2-OutCurrContr, b1-AMModePoss, b0-PWMModePoss]";
                case SIG_BAC_DALI_LED_FEATURES: return "[b7-PhysicSelSupp, b6-LightLvlRedReq, b5-ThermShutReq, b4-CurrProtActReq, b3-LoadIncReq, b2-LoadDecReq, b1-OpenCQ, b0-ShortCQ]";
                case SIG_BAC_DALI_LED_REFRUNNING: return "[0-No, 1-Yes]";
                case SIG_BAC_DALI_LED_CURPROTECTOR: return "[0-Disabled, 1-Enabled]";
                case SIG_BAC_DALI_LED_OPMODE: return "[b4-NonLogDimCurveAct, b3-HighCurrPulModeAct, b2-OutCurrContr, b1-AMModeAct, b0-PWMModeAct]";
                case SIG_BAC_DALI_LED_FAST_FADETIME: return "[0 to 27]";
                case SIG_BAC_DALI_LED_MINFAST_FADETIME: return "[0 to 27]";
                case SIG_BAC_DALI_LED_REF_SYSPOWER: return "[1-Trigger DALI Power Referencing]";
                case SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT: return "[0-Disable, 1-Enable]";
                case SIG_BAC_DALI_LED_STORE_FASTFADETIME: return "[0 to 27]";
                case SIG_BAC_DALI_GROUP_ARCPOWER_LVL: return "[0 to 100 %]";

                case SIG_BAC_DALI_GROUP_ARC_POWERONOFF: return "[0-Off; 1-100 %]";
                case SIG_BAC_DALI_GROUP_STEP_UPDOWN: return "[0-Step Down, 1-Step Up]";
                case SIG_BAC_DALI_GROUP_RECALL_MINLEVEL: return "[1-Recall Min Level]";
                case SIG_BAC_DALI_GROUP_RECALL_MAXLEVEL: return "[1-Recall Max Level]";
                case SIG_BAC_DALI_GROUP_GOTO_SCENE: return "[0 to 15]";
                case SIG_BAC_DALI_GROUP_STORE_CURRLEVAN_ASSCENE: return "[0 to 15]";
                case SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE: return "[0 to 15]";
                case SIG_BAC_DALI_GROUP_SET_FADETIME: return "[0 to 15]";
                case SIG_BAC_DALI_GROUP_SET_FADERATE: return "[1 to 15]";
                case SIG_BAC_DALI_GROUP_SET_MINLVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_GROUP_SET_MAXLVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_GROUP_SET_POWERON_LVLTIME: return "[0 to 100 %]";
                case SIG_BAC_DALI_GROUP_SET_SYSFAILURE_LVL: return "[0 to 100 %]";
                // Colour level signals accept either a colour temperature in kelvin or a packed
                // RGB value in one field. The white channel of RGBW has its own 0–255 signal.
                case SIG_BAC_DALI_GROUP_ARC_COL_LVL: return "Tc[1000-10000k]/RGB[0--0xFEFEFE]";
                case SIG_BAC_DALI_GROUP_ARC_COL_WHITE_LVL: return "W[0-255]";
                case SIG_BAC_DALI_GROUP_COL_STEP_WARM_COOL: return "[0-Step Cooler, 1-Step Warmer]";
                case SIG_BAC_DALI_GROUP_LIGHT_ACTIVE: return "[0-Inactive,1-Active]";
                case SIG_BAC_DALI_GROUP_BURNINTIME_STATUS: return "[0-Stopped, 1-Running]";
                case SIG_BAC_DALI_GROUP_BURNINTIME: return "[0-Stop, 1-Start]";

                case SIG_BAC_DALI_BDCAST_ARCPOWER_LVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_BDCAST_ARC_POWER_ONOFF: return "[0-Off; 1-100 %]";
                case SIG_BAC_DALI_BDCAST_STEP_UPDOWN: return "[0-Step Down, 1-Step Up]";
                case SIG_BAC_DALI_BDCAST_RECALL_MINLEVEL: return "[1-Recall Min Level]";
                case SIG_BAC_DALI_BDCAST_RECALL_MAXLEVEL: return "[1-Recall Max Level]";
                case SIG_BAC_DALI_BDCAST_GOTO_SCENE: return "[0 to 15]";
                case SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE: return "[0 to 15]";
                case SIG_BAC_DALI_BDCAST_CLEARREMOVE_SCENE: return "[0 to 15]";
                case SIG_BAC_DALI_BDCAST_SET_FADERATE: return "[0 to 15]";
                case SIG_BAC_DALI_BDCAST_SET_FADETIME: return "[1 to 15]";
                case SIG_BAC_DALI_BDCAST_SET_MINLVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_BDCAST_SET_MAXLVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_BDCAST_SET_POWERON_LVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_BDCAST_SET_SYSFAILURE_LVL: return "[0 to 100 %]";
                case SIG_BAC_DALI_BDCAST_ARC_COL_LVL: return "Tc[1000-10000k]/RGB[0--0xFEFEFE]";
                case SIG_BAC_DALI_BDCAST_ARC_COL_WHITE_LVL: return "W[0-255]";
                case SIG_BAC_DALI_BDCAST_COL_STEP_WARM_COOL: return "[0-Step Cooler, 1-Step Warmer]";
                case SIG_BAC_DALI_BDCAST_BURNINTIME_STATUS: return "[0-Stopped, 1-Running]";
                case SIG_BAC_DALI_BDCAST_BURNINTIME: return "[0-Stop, 1-Start]";

                // The four numbered occupancy states match, in the same order, the four texts of
                // multi-state text 0 built in InitializeStateTexts.
                case SIG_BAC_DALI_OCC_INPVALUE: return "[1, 2, 3, 4] - [Vacant + No Mov, Vacant + Mov, Occupied + No Mov, Occupied + Mov]";
                case SIG_BAC_DALI_LIGHT_INPVALUE: return "[Lux]";
                case SIG_BAC_DALI_PUSH_RELEASED: return "[0-Inactive,1-Button released event]";
                case SIG_BAC_DALI_PUSH_PRESSED: return "[0-Inactive,1-Button pressed event]";
                case SIG_BAC_DALI_PUSH_SHORT_PRESS: return "[0-Inactive,1-Short press event]";
                case SIG_BAC_DALI_PUSH_DOUBLE_PRESS: return "[0-Inactive,1-Double press event]";
                case SIG_BAC_DALI_PUSH_LONG_PRESS_START: return "[0-Inactive,1-Long press start event]";
                case SIG_BAC_DALI_PUSH_LONG_PRESS_REPEAT: return "[0-Inactive,1-Long press repeat event]";
                case SIG_BAC_DALI_PUSH_LONG_PRESS_STOP: return "[0-Inactive,1-Long press stop event]";
                case SIG_BAC_DALI_PUSH_FREE_STUCK: return "[0-Button free, 1-Button Stuck]";
                // The same signal reads either as a percentage or as a raw value whose upper bound
                // depends on the device's resolution. For example, a resolution of 8 gives 0 to
                // 255.
                case SIG_BAC_DALI_ABS_INPVALUE: return "Percentage: [0…100%] / Absolute value: [0…(2^resolution -1)]";
                case SIG_BAC_DALI_ID_COMERROR: return "[0-OK, 1-Comm Error]";
                case SIG_BAC_COLOUR_STORE_AS_SCENE:
                case SIG_BAC_COLOUR_CLEAR_FROM_SCENE: return "[0 to 15]";
                case SIG_BAC_COLOUR_ARC_LEVEL: return "Tc[1000-10000k]/RGB[0-#FEFEFE]";
                case SIG_BAC_COLOUR_ARC_WHITE_RGBW: return "W[0-255]";
                case SIG_BAC_COLOUR_TC_STEP_WARMER_COOLER: return "[0-Step Cooler, 1-Step Warmer]";
                case SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL: return "Tc[1000-10000k]/RGB[0-#FEFEFE]";
                case SIG_BAC_COLOUR_ACTUAL_COLOR_LEVEL_RGBW: return "W[0-255]";
                case SIG_BAC_COLOUR_POWER_ON: return "Tc[1000-10000k]/RGB[0-#FEFEFE]";
                case SIG_BAC_COLOUR_POWER_ON_WHITE_RGBW: return "W[0-255]";
                case SIG_BAC_COLOUR_SYSTEM_FAIL: return "Tc[1000-10000k]/RGB[0-#FEFEFE]";
                case SIG_BAC_COLOUR_SYSTEM_FAIL_WHITE_RGBW: return "W[0-255]";
                case SIG_BAC_COLOUR_MIN_RANGE:
                case SIG_BAC_COLOUR_MAX_RANGE: return "Tc[1000-10000k]";
                case SIG_BAC_COLOUR_SET_POWER_ON: return "Tc[1000-10000k]/RGB[0-#FEFEFE]";
                case SIG_BAC_COLOUR_SET_POWER_ON_WHITE_RGBW: return "W[0-255]";
                case SIG_BAC_COLOUR_SET_SYSTEM_FAIL: return "Tc[1000-10000k]/RGB[0-#FEFEFE]";
                case SIG_BAC_COLOUR_SET_SYSTEM_FAIL_WHITE_RGBW: return "W[0-255]";
                case SIG_BAC_COLOUR_SET_MIN_RANGE:
                case SIG_BAC_COLOUR_SET_MAX_RANGE: return "Tc[1000-10000k]";

                case SIG_BAC_ENERGY_ACTIVE: return "[0-281474976710653]";
                case SIG_BAC_ENERGY_ACTIVE_POWER: return "[0-4294967293]";
                case SIG_BAC_ENERGY_APPARENT: return "[0-281474976710653]";
                case SIG_BAC_ENERGY_APPARENT_POWER: return "[0-4294967293]";
                case SIG_BAC_ENERGY_ACTIVE_LOADSIDE: return "[0-281474976710653]";
                case SIG_BAC_ENERGY_ACTIVE_POWER_LOADSIDE: return "[0-4294967293]";
                case SIG_BAC_DIAG_CTRL_GEAR_OP_TIME: return "[0-4294967293]";
                case SIG_BAC_DIAG_CTRL_GEAR_START_COUNTER: return "[0-16777213]";
                case SIG_BAC_DIAG_CTRL_GEAR_TEMP: return "[-60 to 193]";
                // Unlike the earlier status texts, the diagnostic failure texts list their bits
                // from b0 upward.
                case SIG_BAC_DIAG_CTRL_GEAR_FAILURE: return "[b0-Overal failure, b1-Ext. Supply Undervoltage, b2-Ext. Supply Overvoltage, b3-ECG Output Power Limit, b4-Thermal derating, b5-Thermal shutdown]";
                case SIG_BAC_DIAG_LIGHT_START_COUNTER_RESETTABLE: return "[0-16777213]";
                case SIG_BAC_DIAG_LIGHT_SET_START_COUNTER_RESETTABLE: return "[0-16777213]";
                case SIG_BAC_DIAG_LIGHT_START_COUNTER: return "[0-16777213]";
                case SIG_BAC_DIAG_LIGHT_ON_TIME_RESETTABLE: return "[0-4294967293]";
                case SIG_BAC_DIAG_LIGHT_SET_ON_TIME_RESETTABLE: return "[0-4294967293]";
                case SIG_BAC_DIAG_LIGHT_ON_TIME: return "[0-4294967293]";
                case SIG_BAC_DIAG_LIGHT_TEMP: return "[-60 to 193]";
                case SIG_BAC_DIAG_LAMP_FAILURE: return "[b0-Overal failure, b1-Short Circuit, b2-Open Circuit, b3-Thermal Derating, b4-Thermal Shutdown]";
                case SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIFE_OF_LUMINAIRE: return "[0-253]";
                case SIG_BAC_DIAG_INT_CTRL_FEAR_REF_TEMP: return "[-60 to 193]";
                case SIG_BAC_DIAG_RATED_MEDIAN_USE_FUL_LIGHT_SOURCE_STARTS: return "[0-65534]";
                // The four area occupancy states match, in order, multi-state text 1 built in
                // InitializeStateTexts.
                case SIG_BAC_AREA_OCC_STATE: return "[0-Vacant, 1-Occupied, 2-Transition, 3-Unkown]";
                case SIG_BAC_AREA_LIGHT_AVARAGE: return "lux readings average of the sensors in the area";
                case SIG_BAC_AREA_DAYLIGHT_ACTIVE: return "[0-Inactive,1-Active]";
                // Any spec index without a case, including every external-only signal, gets an
                // empty tooltip rather than an exception.
                default: return "";
            }
        }

        /// <summary>
        /// Builds the tooltip for a DALI-side row from the shared JalvirixDali table, not from
        /// GetAllowedValues. It uses the object's signal index and type rather than its spec index.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // objIndex addresses mExternal.DlObjects directly, so it must be a valid position in
            // that list.
            DaliObject daliObject = new DaliObject(mExternal.DlObjects[objIndex]);
            return JalvirixDali.GetSignalAllowedValues(daliObject.SignalIndex, daliObject.Type);
        }
        #endregion

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Order matters: conversions and state texts are rebuilt first, then all ports regenerate
        /// their signals, then broadcast signals are added only after every port exists, then the
        /// areas' signals, and user settings are applied last onto the fresh lists.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            // Conversions and state texts are rebuilt before any signal is created, so new signals
            // can refer to their ids.
            InitializeConversions();
            InitializeStateTexts();

            // The old lists are copied with ToList before clearing. This snapshot is the only
            // source RestoreUserConfig has for the user's previous settings.
            List<BACNetSrvObject> bobs = mInternal.BacObjects.ToList();
            List<DaliObject> dobs = mExternal.DlObjects.ToList();

            // Both lists are cleared together so that regeneration refills them in step and keeps
            // them index-parallel.
            mInternal.BacObjects.Clear();
            mExternal.DlObjects.Clear();

            // Each port's signals are generated in port list order, so the resulting object order
            // follows the port order.
            for (int p = 0; p < mExternal.PortsList.Count; p++)
            {
                InitializeSinglePort(mExternal.PortsList[p], new MyEventArgs(mExternal.PortsList[p].Index, true, true));
            }

            // A second pass adds broadcast signals only after every port has its per-device
            // signals. The broadcast entries therefore come after all port entries in the lists.
            for (int p = 0; p < mExternal.PortsList.Count; p++)
            {
                InitializeBroadcastSignals(mExternal.PortsList[p]);
            }

            // Area signals are appended last, after all port and broadcast signals.
            foreach (DaliArea area in mExternal.AreasList)
            {
                CreateAreaSignals(area);
            }

            //Restore user configuration
            RestoreUserConfig(bobs, dobs);
        }

        /// <summary>
        /// Copies user-editable BACnet settings from an old pair of lists onto the freshly
        /// generated objects. The two argument lists must be index-parallel and the same length,
        /// because entry i of the BACnet list is paired with entry i of the DALI list. An old
        /// signal with no regenerated match is dropped, and its settings are lost.
        /// </summary>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<DaliObject> _userDALIObjects)
        {
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                // A signal counts as the same only when every identity field matches: port, ECG,
                // group, input device, instance, BI, signal, signal spec, area and type. If several
                // regenerated entries match, the first one wins.
                int index = mExternal.DlObjects.FindIndex(x =>  x.EcgIndex == _userDALIObjects[i].EcgIndex
                    && x.GroupIndex == _userDALIObjects[i].GroupIndex
                    && x.BiIndex == _userDALIObjects[i].BiIndex
                    && x.InputDeviceIndex == _userDALIObjects[i].InputDeviceIndex
                    && x.InstanceIndex == _userDALIObjects[i].InstanceIndex
                    && x.PortIndex == _userDALIObjects[i].PortIndex
                    && x.SignalIndex== _userDALIObjects[i].SignalIndex
                    && x.SignalSpecIndex == _userDALIObjects[i].SignalSpecIndex
                    && x.AreaIndex == _userDALIObjects[i].AreaIndex
                    && x.Type == _userDALIObjects[i].Type);
                // A match position in mExternal.DlObjects is used directly as the position in
                // mInternal.BacObjects, which holds only while the two current lists are parallel.
                if (index != -1)
                {
                    // Only Active, RelinquishDefault, Cov and NcConfig come from the old object.
                    // Every other field keeps the regenerated value, so the new definitions
                    // replace the old ones.
                    BACNetSrvObject bacObject = new BACNetSrvObject(mInternal.BacObjects[index]);
                    bacObject.Active = _userBACObjects[i].Active;
                    bacObject.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
                    bacObject.Cov = _userBACObjects[i].Cov;
                    bacObject.NcConfig = _userBACObjects[i].NcConfig;
                    // The updated object is written back to the same slot, which keeps the list
                    // order and the pairing with DlObjects unchanged.
                    mInternal.BacObjects[index] = bacObject;
                }
            }
        }

        #region Conversions and remappings
        /// <summary>
        /// Rebuilds the operation list from scratch, so calling it again does not add duplicates.
        /// mFilters is cleared here and not refilled.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            // The first twelve operations use the literal ids 0 to 11. The last four take a signal
            // spec constant as their id.
            mOperations.Add(JalvirixConversion.CreateConversion(0,                               ConversionType.ARITH,      0.0f,   2.0f,   0.0f,   0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(1,                               ConversionType.ARITH,      0.0f,   0.5f,   0.0f,   0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(2,                               ConversionType.ARITH,      0.0f,   0.25f,  0.0f,   0.0f));

            mOperations.Add(JalvirixConversion.CreateConversion(3,                               ConversionType.SCALE,      0.0f,   100.0f, 0.0f,   254.0f));                       //Scale from [0-100] to [0-254]
            mOperations.Add(JalvirixConversion.CreateConversion(4,                               ConversionType.ARITH,      0.0f,   4.0f,   0.0f,   0.0f));

            // The LOGICAL entries step their second argument through powers of two, from 1 to 64.
            mOperations.Add(JalvirixConversion.CreateConversion(5,                               ConversionType.LOGICAL,    0.0f,   1.0f,   0.0f,   0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(6,                               ConversionType.LOGICAL,    0.0f,   2.0f,   0.0f,   0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(7,                               ConversionType.LOGICAL,    0.0f,   4.0f,   0.0f,   0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(8,                               ConversionType.LOGICAL,    0.0f,   8.0f,   0.0f,   0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(9,                               ConversionType.LOGICAL,    0.0f,   16.0f,  0.0f,   0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(10,                              ConversionType.LOGICAL,    0.0f,   32.0f,  0.0f,   0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(11,                              ConversionType.LOGICAL,    0.0f,   64.0f,  0.0f,   0.0f));
            // The id of these operations is the signal spec constant itself, so they are looked up
            // by signal rather than by a running number.
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_DALI_ARC_POWERLVL,       ConversionType.LOGICAL,    0.0f,   384.0f, 0.0f,   0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_DALI_ARC_POWERONOFF,     ConversionType.LUT_REMAP,  0.0f,   0.0f,   0.0f,   0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_DALI_STEP_UPDOWN,        ConversionType.ARITH,      3.0f,   1.0f,   0.0f,   0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_DALI_RECALL_MINLEVEL,    ConversionType.ARITH,      2.0f,   1.0f,   0.0f,   0.0f));

            // Remappings are cleared separately from operations and filters. This method adds one
            // remapping, id 0, with three input points, each paired with the output value at the
            // same position.
            mRemappings.Clear();
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 3, 0.0f, 0.0f,
                                                              new float[] { 128.0f, 256.0f, 384.0f },
                                                              new float[] { 0.0f, 1.0f, 0.0f }));
        }

        //Generates the multi and binary state texts for internal signals
        private void InitializeStateTexts()
        {
            // Both state text lists are cleared first, so calling this again replaces the texts
            // instead of appending to them.
            mInternal.MultiStateValues.Clear();
            // Multi-state texts give the labels for states 1 to N in order, and the count argument
            // (4) must equal the number of labels.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(0, 4, new string[] { "Vacant + No Mov", "Vacant + Mov", "Occupied + No Mov", "Occupied + Mov" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(1, 4, new string[] { "Vacant", "Occupied", "Transition", "Unkown" }, ""));

            mInternal.BinaryStateValues.Clear();
            // Binary texts take the inactive text and then the active text, and the ids 0 to 28
            // run in order.
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(0, "OK", "Ballast / Lamp Failure", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(1, "Update Finished", "Trigger Update", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(2, "Off", "100 %", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(3, "Step Down", "Step Up", ""));
            // Entries with an empty inactive text belong to command-style signals where only
            // writing 1 has a meaning, matching the "[1-...]" tooltips.
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(4, "", "Recall Min Level", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(5, "", "Recall Max Level", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(6, "", "Extinguish Lamp", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(7, "", "Start Inhibit Mode", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(8, "", "Cancel Inhibit Mode", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(9, "", "Start Function Test", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(10, "", "Start Duration Test", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(11, "", "Stop Func/Dur Test", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(12, "", "Reset Function Flag", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(13, "", "Reset Duration Flag", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(14, "", "Lamp Emg Time Reset", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(15, "Std Log Dim Curve", "Linear Dim Curve", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(16, "No", "Yes", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(17, "Disabled", "Enabled", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(18, "", "Trigger Pwr Ref", ""));

            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(19, "Inactive", "Button released event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(20, "Inactive", "Button pressed event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(21, "Inactive", "Short press event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(22, "Inactive", "Double press event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(23, "Inactive", "Long press start event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(24, "Inactive", "Long press repeat event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(25, "Inactive", "Long press stop event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(26, "Button free", "Button stuck", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(27, "OK", "Comm. Error", ""));

            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(28, "Inactive", "Active", ""));
        }
        #endregion

        #region Excel edition
        /// <summary>
        /// Tells the Excel export whether to draw a border between two rows. A border goes in when
        /// the device grouping changes.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // objIndex equal to the list count means there is no next row, so no border is
                // drawn after the last object.
                if (objIndex == mExternal.DlObjects.Count)
                {
                    return false;
                }
                else
                {
                    // A border goes in when ECG, group, input device or BI index differs from the
                    // previous row. Signals of the same device therefore form one bordered block.
                    if (mExternal.DlObjects[objIndex].EcgIndex != mExternal.DlObjects[lastIndex].EcgIndex ||
                        mExternal.DlObjects[objIndex].GroupIndex != mExternal.DlObjects[lastIndex].GroupIndex ||
                        mExternal.DlObjects[objIndex].InputDeviceIndex != mExternal.DlObjects[lastIndex].InputDeviceIndex ||
                        mExternal.DlObjects[objIndex].BiIndex != mExternal.DlObjects[lastIndex].BiIndex)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an out-of-range index, is logged and treated as no border,
                // so the export can continue.
                SessionLog.WriteError(ex);
                return false;
            }
        }
        #endregion

        #region Tooltip text and color
        /// <summary>
        /// Row checks are delegated to the side that owns the row. isCorrect is passed through by
        /// reference so that side can clear it.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        #endregion

        public override bool ValidateCell(int colIndex, int rowIndex,  object formattedValue, out string errorMessage)
        {
            // The mandatory-signal check runs first and can reject the cell even when the value
            // itself is in range.
            if (!CheckManadatoryInstanceSignal(colIndex, rowIndex, formattedValue, out errorMessage))
            {
                return false;
            }

            RowValidation newValidation;
            // Grid columns hold the internal columns first and the external columns after them.
            // With 10 internal columns, colIndex 12 maps to external column 2.
            if (colIndex < this.mInternal.ColumnsCount)
            {
                return this.mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out newValidation);
            }
            else if (colIndex < this.mInternal.ColumnsCount + this.mExternal.ColumnsCount)
            {
                return this.mExternal.CheckAllowedValue(colIndex - this.mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out newValidation);
            }
            // Columns beyond both sides are not validated and are always accepted.
            return true;
        }

        /// <summary>
        /// Rejects disabling a signal that JalvirixDali marks as belonging to an instance. The
        /// rowIndex from ValidateCell is used here as the object's ConfigID.
        /// </summary>
        private bool CheckManadatoryInstanceSignal(int colIndex, int configId, object value, out string errorMessage)
        {
            errorMessage = string.Empty;

            //check enable/disable Dali config
            if (colIndex == InternalBacNet._COL_ENABLED)
            {
                // The value may arrive as a string or a bool, so both types are accepted when it
                // is read as a boolean.
                bool tempValue;
                List<Type> l = new List<Type> { typeof(string), typeof(bool) };
                if (!TypeUtils.CheckBoolean(value, out tempValue, l))
                {
                    // A value that cannot be read as a boolean is not rejected here. It is left to
                    // the column's own allowed-value check.
                    return true;
                }
                // The object is located by ConfigID rather than by list position, and only setting
                // Enabled to false triggers the rule.
                if (!tempValue && JalvirixDali.ThisObjectIsFromInstance(this.mExternal.DlObjects.Find(x => x.ConfigID == configId)))
                {
                    errorMessage = Projects.Internal_MBS.Resources.warning_dali_mandatorySignalInstance;
                    return false;
                }
            }

            return true;
        }
        #region XLSX export
        /// <summary>
        /// Only the internal side contributes an extra worksheet to the export workbook.
        /// </summary>
        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            mInternal.GetExcelSheet(_workBookClosed);
        }
        #endregion

        #region Visualization
        /// <summary>
        /// Apply logic to the visualization according to the combobox (hide/show disabled devices and equipment) 
        /// </summary>
        /// <param name="row">DataGridView row to do the processing</param>
        /// <param name="objCfgId">Object ConfigId</param>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // When hiding is on, a row stays visible only if its DALI device is enabled and its
            // BACnet object is active. objCfgId indexes both lists, relying on their pairing.
            if (HideDisabledRows)
            {
                row.Visible = this.mExternal.IsEnabledDevice(this.mExternal.DlObjects[objCfgId]) &&
                              this.mInternal.BacObjects[objCfgId].Active;
            }
            else
            {
                // With hiding off every row is shown, which also brings back rows hidden by an
                // earlier pass.
                row.Visible = true;
            }
        }
        #endregion

        /// <summary>
        /// Sets a fixed password on the internal side for tests.
        /// </summary>
        public override void SetValidPasswordsTest()
        {
            mInternal.Password = "admin";
        }

        public override bool ImportAvailable()
        {
            return true;
        }
        /// <summary>
        /// Applies an imported sheet by reading each row into a paired BACnet and DALI object. It
        /// then merges their settings into the current lists through RestoreUserConfig. The current
        /// objects are not replaced: only the four user-editable BACnet fields change, and only for
        /// rows whose DALI identity matches an existing signal.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                var tempInternBacObjects = new List<BACNetSrvObject>();
                var tempExternBacObjects = new List<DaliObject>();
                // Whether conversions are enabled is read once and passed to every row's BACnet
                // extraction.
                bool conversionsCreated = ConversionsEnabled();

                for (int i = 0; i < excelRows.Count; ++i)
                {
                    // The BACnet part of a row is read from column 0 onward. Its index is the
                    // running count of extracted objects, which equals i here.
                    tempInternBacObjects.Add(this.mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, tempInternBacObjects.Count, false, false, conversionsCreated));
                    // The DALI part of the same row starts right after the internal columns, so
                    // both objects come from one row and keep the index pairing RestoreUserConfig
                    // needs.
                    tempExternBacObjects.Add(this.mExternal.ExtractObjectInfoFromRow(excelRows[i], this.mInternal.ColumnsCount, i, false));
                }

                RestoreUserConfig(tempInternBacObjects, tempExternBacObjects);
                // The grid refresh is raised only after all rows have been merged.
                UpdateSignalsGridView.Invoke("", new EventArgs());
            }
            catch (Exception ex)
            {
                // Any failure while reading or merging rows is logged and reported as false.
                // Objects updated before the failure keep their new settings.
                SessionLog.WriteError("ReplaceObjectsFromExcel", ex);
                return false;
            }
            return true;
        }
    }
}
