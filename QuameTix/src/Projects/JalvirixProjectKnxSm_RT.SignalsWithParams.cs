/*
 * Builds, for one SM unit, the KNX communication objects and the matching SM objects that carry
 * its signals. The unit type decides most signal groups. The operating-mode, fan-speed and KNX
 * temperature-sensor settings, and the project's consumption function, switch optional groups on
 * or off. A first pass calls CreateKNXSMObject with a running KNX object number. A second pass
 * calls mExternal.CreateSMObject with a running SM object number, using the same conditions in the
 * same order and the same signal IDs. Each counter starts either after the objects already held in
 * the project or at a caller-given configID.
 */
using System;
using System.Linq;
using QuameTix.Common_classes;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.SM;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Common_classes.Models.Consumption;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxSm_RT : IntesisProject
    {
        /// <summary>
        /// Returns nothing; its results are the objects created by the two helper calls. opMode is
        /// read only for non-ERV units, fanSpeed only for IU units, knxTempSensor only inside the
        /// setpoint group, and configID only to pick the first object numbers. The KNX and SM
        /// passes mirror each other call for call, so the n-th KNX object and the n-th SM object
        /// made here carry the same signal ID. With a configID both also share a number: configID
        /// 100 gives KNX object 100 and SM object 100 for power command signal 0.
        /// </summary>
        private void CreateSignalsWithParams(SMUnit unit, OperatingMode opMode, FanSpeed fanSpeed, TempSensor knxTempSensor, int configID = -1)
        {
            // Next KNX object number. Every CreateKNXSMObject call below takes it with a
            // post-increment, so after the KNX pass it points one past the last object created for
            // this unit.
            int knxObject;
            // Next SM object number, used the same way as knxObject in the SM pass. It is assigned
            // only after the whole KNX pass has finished.
            int smObject;

            // -1 is the default and means append: numbering continues from the current count of
            // mInternal.KnxObjects. Any other value is used unchanged as the first number.
            if (configID == -1)
            {
                // Example: with 12 KNX objects already present, this unit's power command gets
                // number 12 and its power status gets 13.
                knxObject = mInternal.KnxObjects.Count;
            }
            else
            {
                // We need to adapt the first KNX object to the one indicated in the function call
                // because when building a preset configuration it is needed to specifically set the first knx object ID
                knxObject = configID;
            }

            // Signal generation for KNX
            if (unit.Type != SmUnitType.ERV)
            {
                //Power on/off
                CreateKNXSMObject(unit.Index, -1, 0, knxObject++, false, true);
                // Every KNX call here passes -1 as second argument and true as sixth. The fifth
                // argument is false for command (C_) signals and true for status (S_) and
                // consumption signals, as with this power status following the power command for
                // signal 0. ERV units skip this whole block, so they get no power, mode or storage
                // objects.
                CreateKNXSMObject(unit.Index, -1, 1, knxObject++, true, true);

                // HT units get the power pair but no operating-mode objects of any DPT.
                if (unit.Type != SmUnitType.HT)
                {
                    // OperatingMode
                    if (opMode.OpmodeDpt == 0)
                    {
                        // Only one of the three DPT branches can run. An OpmodeDpt value other
                        // than 0, DPT_5X or DPT_5X_LEG_ME creates no operating-mode pair at all.
                        // Binary position 0 given to this command is repeated as the tenth
                        // argument of the matching SM status object.
                        CreateKNXSMObject(unit.Index, -1, 2, knxObject++, false, true, _sm_binary_pos: 0);
                        CreateKNXSMObject(unit.Index, -1, 3, knxObject++, true, true);
                    }
                    else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                    {
                        // The DPT_5X pair passes no _sm_binary_pos, and its SM status counterpart
                        // passes no trailing arguments either.
                        CreateKNXSMObject(unit.Index, -1, 4, knxObject++, false, true);
                        CreateKNXSMObject(unit.Index, -1, 5, knxObject++, true, true);
                    }
                    else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                    {
                        // Here the binary position is the constant SIG_KNX_SM_IU_C_MODE_COOL, a
                        // signal-ID constant used as a position. The SM status for this pair
                        // passes the same constant.
                        CreateKNXSMObject(unit.Index, -1, 6, knxObject++, false, true, _sm_binary_pos: SIG_KNX_SM_IU_C_MODE_COOL);
                        CreateKNXSMObject(unit.Index, -1, 7, knxObject++, true, true);
                    }

                    // The DPT 1.100 pair does not depend on the OpmodeDpt choice and is added next
                    // to whichever of the three branches ran, still only for non-HT units.
                    if (opMode.Dpt1100Enabled)
                    {
                        // Position 2 here pairs with the 2 in the tenth argument of the SM status
                        // created for signal 9.
                        CreateKNXSMObject(unit.Index, -1, 8, knxObject++, false, true, _sm_binary_pos: 2);
                        CreateKNXSMObject(unit.Index, -1, 9, knxObject++, true, true);
                    }
                }

                // The HT test is repeated because this check sits outside the non-HT block above.
                // Without it, HT units would get 5.001 objects.
                if (opMode.Dpt5001Enabled && unit.Type != SmUnitType.HT)
                {
                    // 5.001 Mode
                    CreateKNXSMObject(unit.Index, -1, 10, knxObject++, false, true);
                    // Unlike other pairs, both 5.001 objects pass false as fifth argument, and the
                    // SM pass also creates both with false.
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODEON_COOL, knxObject++, false, true);
                }

                // 1bit
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    //1bit Auto
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.EHS ||
                        unit.Type == SmUnitType.AHU ||
                        unit.Type == SmUnitType.ERV_PLUS)
                    {
                        // The 1-bit mode section has exclusive cases. Both flags give a command
                        // and a status per mode, control only gives commands, status only gives
                        // statuses, and neither flag gives nothing. Within each case the unit type
                        // filters the modes: Auto for IU, EHS, AHU and ERV_PLUS; Heat and Cool for
                        // every non-HT type reaching this block; Fan and Dry for IU and AHU only.
                        // Auto takes binary position 3.
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_AUTO, knxObject++, false, true, _sm_binary_pos: 3);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_AUTO, knxObject++, true, true);
                    }
                    // HT is not in the Auto or Fan/Dry lists either, so an HT unit gets no 1-bit
                    // mode objects at all.
                    if (unit.Type != SmUnitType.HT)
                    {
                        //1bit Heat
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_HEAT, knxObject++, false, true, _sm_binary_pos: 4);
                        // Heat uses binary position 4 and Cool uses position 5. The SM statuses
                        // for these pass 4 and 5.
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_HEAT, knxObject++, true, true);

                        //1bit Cool
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_COOL, knxObject++, false, true, _sm_binary_pos: 5);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_COOL, knxObject++, true, true);
                    }
                    // Fan takes position 6 and Dry position 7, so positions 3 to 7 go to Auto,
                    // Heat, Cool, Fan and Dry in the order the objects are made.
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.AHU)
                    {
                        //1bit Fan
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_FAN, knxObject++, false, true, _sm_binary_pos: 6);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_FAN, knxObject++, true, true);

                        //1bit Dry
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_DRY, knxObject++, false, true, _sm_binary_pos: 7);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_DRY, knxObject++, true, true);
                    }
                }
                else if (opMode.BitControlEnabled)
                {
                    //1bit Auto
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.EHS ||
                        unit.Type == SmUnitType.AHU ||
                        unit.Type == SmUnitType.ERV_PLUS)
                    {
                        // Control-only case: the same commands and binary positions as in the case
                        // above, without status objects, so each mode here uses one object number
                        // instead of two.
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_AUTO, knxObject++, false, true, _sm_binary_pos: 3);
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        //1bit Heat
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_HEAT, knxObject++, false, true, _sm_binary_pos: 4);

                        //1bit Cool
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_COOL, knxObject++, false, true, _sm_binary_pos: 5);
                    }
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.AHU)
                    {
                        //1bit Fan
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_FAN, knxObject++, false, true, _sm_binary_pos: 6);
                        //1bit Dry
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_DRY, knxObject++, false, true, _sm_binary_pos: 7);
                    }
                }
                else if (opMode.BitStatusEnabled)
                {
                    //1bit Auto
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.EHS ||
                        unit.Type == SmUnitType.AHU ||
                        unit.Type == SmUnitType.ERV_PLUS)
                    {
                        // Status-only case: the status objects carry no binary position on the KNX
                        // side. The positions appear only as tenth arguments on the SM side.
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_AUTO, knxObject++, true, true);
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        //1bit Heat
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_HEAT, knxObject++, true, true);

                        //1bit Cool
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_COOL, knxObject++, true, true);
                    }
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.AHU)
                    {
                        //1bit Fan
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_FAN, knxObject++, true, true);
                        //1bit Dry
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_DRY, knxObject++, true, true);
                    }
                }

                //1bit CoolStorage only for CHILLER
                if (unit.Type == SmUnitType.CHILLER)
                {
                    // CHILLER units get the cool-storage pair (position 8) and the heat-storage
                    // pair (position 9) whatever the 1-bit flags say, because this test sits
                    // outside the flag cases.
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_COOLSTORAGE, knxObject++, false, true, _sm_binary_pos: 8);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_COOLSTORAGE, knxObject++, true, true);

                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, knxObject++, false, true, _sm_binary_pos: 9);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_HEATSTORAGE, knxObject++, true, true);
                }
            }
            // Fan-speed objects exist only for IU units; the fanSpeed settings are ignored for
            // every other type.
            if (unit.Type == SmUnitType.IU)
            {
                // The enum pair and the scale pair are separate if statements, each tied to one
                // DptValue. DPT_VALUE1 gives the enum pair, 0 gives the scale pair, and any other
                // value gives neither.
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                {
                    //Fan Speed Enum
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_ENUM, knxObject++, false, true);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_ENUM, knxObject++, true, true);
                }

                if (fanSpeed.DptValue == 0)
                {
                    //Fan Speed Scale
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_SCALE, knxObject++, false, true, _sm_binary_pos: 10);
                    // The scale command above takes binary position 10.
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_SCALE, knxObject++, true, true);
                }

                // The 1-bit fan speeds follow the same exclusive cases as the 1-bit modes. Low,
                // Medium and High take binary positions 4, 7 and 6 in that order, and the SM
                // statuses repeat 4, 7 and 6.
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    //Fan Speed 1 bit doble function
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_LOW, knxObject++, false, true, _sm_binary_pos: 4);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_LOW, knxObject++, true, true);

                    //Fan Speed Medium
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_MID, knxObject++, false, true, _sm_binary_pos: 7);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_MID, knxObject++, true, true);

                    //Fan Speed High
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_HIGH, knxObject++, false, true, _sm_binary_pos: 6);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_HIGH, knxObject++, true, true);
                }
                else if (fanSpeed.BitControlEnabled)
                {
                    //Fan Speed 1 bit doble function
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_LOW, knxObject++, false, true, _sm_binary_pos: 4);
                    //Fan Speed Medium
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_MID, knxObject++, false, true, _sm_binary_pos: 7);
                    //Fan Speed High
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_HIGH, knxObject++, false, true, _sm_binary_pos: 6);
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    //Fan Speed 1 bit doble function
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_LOW, knxObject++, true, true);
                    //Fan Speed Medium
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_MID, knxObject++, true, true);
                    //Fan Speed High
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_HIGH, knxObject++, true, true);
                }

                // The manual/auto pair depends only on AutoEnabled, not on the DPT value or the
                // bit flags. Its command takes position 1.
                if (fanSpeed.AutoEnabled)
                {
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_MANAUTO, knxObject++, false, true, _sm_binary_pos: 1);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_MANAUTO, knxObject++, true, true);
                }
            }
            //Vanes Swing
            if (unit.Type == SmUnitType.IU)
            {
                // Vanes swing is an IU-only pair with no binary position.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VANES_SWING, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VANES_SWING, knxObject++, true, true);
            }
            // SETPOINT Temperature
            if (unit.Type == SmUnitType.IU ||
                unit.Type == SmUnitType.AHU ||
                unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)
            {
                // && binds tighter than ||, so the test reads IU, or AHU, or (EHS with its
                // temperature sensor enabled). IU and AHU always get setpoint objects, an EHS only
                // with SmTempSensor.ENABLED, and no other type ever does.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_SETPOINT, knxObject++, false, true);
                // After the setpoint pair comes a single AC ambient temperature status with no
                // command.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_SETPOINT, knxObject++, true, true);

                //AC Ambient Temperature
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_AC_TEMP, knxObject++, true, true);

                // The KNX temperature input is a single command object with no status. It is
                // created only inside this group, so a unit type without setpoint objects never
                // gets one, even when knxTempSensor.Enabled is true.
                if (knxTempSensor.Enabled)
                {
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_KNX_TEMP, knxObject++, false, true);
                }
            }

            // DISCHARGE Temperature
            if (unit.Type == SmUnitType.IU)
            {
                // Discharge setpoints use separate signal IDs for IU and AHU units; other types
                // get none. The cool and heat pairs are two separate if/else chains with identical
                // conditions.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_IU, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU, knxObject++, true, true);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_AHU, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_AHU, knxObject++, true, true);
            }

            if (unit.Type == SmUnitType.IU)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_IU, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_IU, knxObject++, true, true);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_AHU, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_AHU, knxObject++, true, true);
            }

            if (unit.Type == SmUnitType.IU ||
                unit.Type == SmUnitType.AHU)
            {
                // Current discharge temperature is a status only, for IU and AHU.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_DISCH_CURRTEMP, knxObject++, true, true);
            }

            // Error Code
            CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_ERROR_CODE, knxObject++, true, true);

            // Chiller Error Code
            if (unit.Type == SmUnitType.CHILLER)
            {
                // The error code above is created for every type. CHILLER units also get these two
                // statuses.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_ERROR_CHILLERERROR, knxObject++, true, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_ERROR_CHILLERNUM, knxObject++, true, true);
            }

            // Filter Sign
            if (unit.Type == SmUnitType.IU ||
                unit.Type == SmUnitType.AHU ||
                unit.Type == SmUnitType.ERV ||
                unit.Type == SmUnitType.ERV_PLUS)
            {
                // Filter sign covers AHU, but the filter reset command below does not, so an AHU
                // gets the status without a reset.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FILTER_SIGN, knxObject++, true, true);
            }

            // Filter reset
            if (unit.Type == SmUnitType.IU ||
                unit.Type == SmUnitType.ERV ||
                unit.Type == SmUnitType.ERV_PLUS)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FILTER_RESET, knxObject++, false, true);
            }

            // Communication Status
            CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_COMM_STATUS, knxObject++, true, true);

            // Remote Control Disabled
            CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_RC_DISABLED, knxObject++, false, true);
            // Communication status, this remote-control-disabled pair and the unit type status
            // further down have no type test, so every unit gets them, as with the error code.
            CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_RC_DISABLED, knxObject++, true, true);

            // Buzzer Sound
            if (unit.Type == SmUnitType.IU)
            {
                // The buzzer is a single IU-only command without a status.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_BUZZERSOUND, knxObject++, false, true);
            }

            // Unit Type
            CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_TYPE, knxObject++, true, true);

            //HydroBox HE HT and AHS signals

            // Hot Water Power On/Off
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // The hot-water objects from here on apply to HE, HT and EHS units. CHILLER joins
                // only in the water-out setpoint chain.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_ONOFF, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_ONOFF, knxObject++, true, true);
            }

            // Hot Water Operation Mode HE/HT
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                // HE and HT share one mode signal pair; EHS uses its own pair below.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_MODE_HEHT, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_MODE_HEHT, knxObject++, true, true);
            }

            // Hot Water Operation Mode EHS
            if (unit.Type == SmUnitType.EHS)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_MODE_EHS, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_MODE_EHS, knxObject++, true, true);
            }

            // Hot Water Tap Water
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // Eco, standby and power mode commands take binary positions 3, 4 and 7, and the
                // EHS force mode below takes 6. The SM statuses repeat the same numbers.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_ECOMODE, knxObject++, false, true, _sm_binary_pos: 3);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_ECOMODE, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_STANDBYMODE, knxObject++, false, true, _sm_binary_pos: 4);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_STANDBYMODE, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_POWERMODE, knxObject++, false, true, _sm_binary_pos: 7);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_POWERMODE, knxObject++, true, true);
            }

            // Hot Water Force Mode EHS
            if (unit.Type == SmUnitType.EHS)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_FORCEMODE, knxObject++, false, true, _sm_binary_pos: 6);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_FORCEMODE, knxObject++, true, true);
            }

            // Hot Water SetPoint HE/HT/EHS
            if (unit.Type == SmUnitType.HE)
            {
                // Hot-water setpoint signal IDs differ per type, and only one branch of the chain
                // runs.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_SETPOINT_HE, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_SETPOINT_HE, knxObject++, true, true);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_SETPOINT_HT, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_SETPOINT_HT, knxObject++, true, true);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_SETPOINT_EHS, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_SETPOINT_EHS, knxObject++, true, true);
            }

            // Hot water current water temp
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // Current water temperature and water in/out temperatures are three statuses
                // without commands.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_CURRTEMP, knxObject++, true, true);

                // Hot water water in and out
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WI_TEMP, knxObject++, true, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_TEMP, knxObject++, true, true);
            }

            // Hot water water out temp set point
            if (unit.Type == SmUnitType.HE)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_WO_SETPOINT_HE, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_SETPOINT_HE, knxObject++, true, true);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_WO_SETPOINT_HT, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_SETPOINT_HT, knxObject++, true, true);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_WO_SETPOINT_EHS, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_SETPOINT_EHS, knxObject++, true, true);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                // CHILLER gets the water-out setpoint pair plus an average-temperature status.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_WO_SETPOINT_CHILLER, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_SETPOINT_CHILLER, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_SETPOINT_AVGTEMP, knxObject++, true, true);
            }

            //ERV signals
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                // ERV and ERV_PLUS share this block of eleven command/status pairs. ERV_PLUS also
                // passed through the non-ERV block above, so it may already have power and mode
                // objects; plain ERV does not.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_ONOFF, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_ONOFF, knxObject++, true, true);

                // The operating-mode command uses the constant SIG_KNX_SM_IU_C_MODE_AUTO as binary
                // position. The fan-speed enum and scaling commands below use
                // SIG_KNX_SM_IU_S_MODE_AUTO and SIG_KNX_SM_IU_C_MODE_HEAT, and the matching SM
                // statuses pass the same constants.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_OPMODE, knxObject++, false, true, _sm_binary_pos: SIG_KNX_SM_IU_C_MODE_AUTO);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_OPMODE, knxObject++, true, true);

                // Bypass, heat-exchange, sleep and auto modes take positions 3, 4, 7 and 6. Low,
                // high and turbo fan speeds take 3, 4 and 7.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_BYPASSMODE, knxObject++, false, true, _sm_binary_pos: 3);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_BYPASSMODE, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_HEATEXMODE, knxObject++, false, true, _sm_binary_pos: 4);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_HEATEXMODE, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_SLEEPMODE, knxObject++, false, true, _sm_binary_pos: 7);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_SLEEPMODE, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_AUTOMODE, knxObject++, false, true, _sm_binary_pos: 6);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_AUTOMODE, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_FS_ENUM, knxObject++, false, true, _sm_binary_pos: SIG_KNX_SM_IU_S_MODE_AUTO);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_FS_ENUM, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_FS_SCALING, knxObject++, false, true, _sm_binary_pos: SIG_KNX_SM_IU_C_MODE_HEAT);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_FS_SCALING, knxObject++, true, true);

                // Worked count: a plain ERV with consumption off gets error code, filter sign,
                // filter reset, comm status, two remote-control objects, unit type and these 22,
                // which is 29 KNX objects. Starting at 40 it uses numbers 40 to 68 and leaves
                // knxObject at 69.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_FS_LOW, knxObject++, false, true, _sm_binary_pos: 3);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_FS_LOW, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_FS_HIGH, knxObject++, false, true, _sm_binary_pos: 4);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_FS_HIGH, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_FS_TURBO, knxObject++, false, true, _sm_binary_pos: 7);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_FS_TURBO, knxObject++, true, true);
            }

            // Windfree, Aircleaning & 360CST only for IU
            if (unit.Type == SmUnitType.IU)
            {
                // Windfree, air cleaning and 360CST are IU-only command/status pairs without
                // binary positions.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_WINDFREE, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WINDFREE, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_AIRCLEAN, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_AIRCLEAN, knxObject++, true, true);

                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_360CST, knxObject++, false, true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_360CST, knxObject++, true, true);
            }

            // Consumption signals
            if (mExternal.ConsumptionFunc.Enabled && unit.Type != SmUnitType.CHILLER)
            {
                // smIndex is the single binary position used by every consumption object. It is
                // the constant SIG_KNX_SM_IU_S_MODE_COOL when the meter units are KWH, otherwise
                // -1. CHILLER units get no consumption objects even when the function is enabled.
                int smIndex = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? SIG_KNX_SM_IU_S_MODE_COOL : -1;
                // SignalMode 0 gives three totals: yesterday, today and total. Any other value
                // gives six, split into heat and cool. All of them are statuses.
                if (mExternal.ConsumptionFunc.SignalMode == 0)
                {
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_CONS_YESTERDAY, knxObject++, true, true, _sm_binary_pos: smIndex);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_CONS_TODAY, knxObject++, true, true, _sm_binary_pos: smIndex);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_CONS_TOTAL, knxObject++, true, true, _sm_binary_pos: smIndex);
                }
                else
                {
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_CONS_YESTERDAY_HEAT, knxObject++, true, true, _sm_binary_pos: smIndex);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_CONS_TODAY_HEAT, knxObject++, true, true, _sm_binary_pos: smIndex);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_CONS_TOTAL_HEAT, knxObject++, true, true, _sm_binary_pos: smIndex);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_CONS_YESTERDAY_COOL, knxObject++, true, true, _sm_binary_pos: smIndex);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_CONS_TODAY_COOL, knxObject++, true, true, _sm_binary_pos: smIndex);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_CONS_TOTAL_COOL, knxObject++, true, true, _sm_binary_pos: smIndex);
                }
            }

            // The SM pass starts its own counter. When configID is given, SM numbering restarts at
            // the same value as the KNX numbering instead of following on from it.
            if (configID == -1)
            {
                // SmObjects.Count is read only now, after the whole KNX pass.
                smObject = mExternal.SmObjects.Count;
            }
            else
            {
                // We need to adapt the first KNX object to the one indicated in the function call
                // because when building a preset configuration it is needed to specifically set the first knx object ID
                smObject = configID;
            }

            // Signal generation for SM
            if (unit.Type != SmUnitType.ERV)
            {
                //Power on/off
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 0, 0);
                // In every SM call, smObject++ and smObject are evaluated left to right. The first
                // argument is the current number and the second is that number plus one. With
                // smObject 12, the power command gets (12, 13), the power status gets (13, 14),
                // and smObject ends at 14. The sixth argument mirrors the KNX fifth: false for
                // commands, true for statuses. The fourth is always false and the fifth always
                // true.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 0, 1);

                // Conditions from here to the end repeat those of the KNX pass one for one,
                // including the ERV and HT exclusions. For the same inputs, the number of SM
                // objects therefore equals the number of KNX objects. Changing a condition in one
                // pass without the other would shift this pairing for every later signal.
                if (unit.Type != SmUnitType.HT)
                {
                    // OperatingMode
                    if (opMode.OpmodeDpt == 0)
                    {
                        // The operating-mode and 1-bit mode SM objects pass 1 as seventh argument,
                        // the power pair passes 0, and the fan-speed objects below pass 3.
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, 2);
                        // Where an SM status carries trailing arguments, the ninth is -1 and the
                        // eleventh is true. The tenth repeats the KNX command's binary position,
                        // here 0.
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, 3, -1, 0, true);        // is only feedback, not do anything
                    }
                    else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                    {
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, 4);
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, 5);
                    }
                    else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                    {
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, 6);
                        // The tenth argument SIG_KNX_SM_IU_C_MODE_COOL matches the _sm_binary_pos
                        // of the DPT_5X_LEG_ME command in the KNX pass.
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, 7, -1, SIG_KNX_SM_IU_C_MODE_COOL, true);        // is only feedback, not do anything
                    }

                    if (opMode.Dpt1100Enabled)
                    {
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, 8);
                        // The 1.100 status repeats position 2 from its KNX command.
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, 9, -1, 2, true);
                    }
                }

                if (opMode.Dpt5001Enabled && unit.Type != SmUnitType.HT)
                {
                    // 5.001 Mode
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_SCALE, 10);
                    // Both 5.001 objects are created with false in the sixth argument, like their
                    // KNX counterparts, and neither carries a binary position.
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_LOW, SIG_KNX_SM_IU_C_MODEON_COOL);        // is only feedback, not do anything
                }

                // 1bit
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    //1bit Auto
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.EHS ||
                        unit.Type == SmUnitType.AHU ||
                        unit.Type == SmUnitType.ERV_PLUS)
                    {
                        // The 1-bit case structure and unit-type filters repeat the KNX pass
                        // exactly. Statuses carry positions 3 to 7 for Auto, Heat, Cool, Fan and
                        // Dry.
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_AUTO);
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_AUTO, -1, 3, true);        // is only feedback, not do anything
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        //1bit Heat
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_HEAT);
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_HEAT, -1, 4, true);        // is only feedback, not do anything

                        //1bit Cool
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_COOL);
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_COOL, -1, 5, true);        // is only feedback, not do anything
                    }
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.AHU)
                    {
                        //1bit Fan
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_FAN);
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_FAN, -1, 6, true);        // is only feedback, not do anything

                        //1bit Dry
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_DRY);
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_DRY, -1, 7, true);        // is only feedback, not do anything
                    }
                }
                else if (opMode.BitControlEnabled)
                {
                    //1bit Auto
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.EHS ||
                        unit.Type == SmUnitType.AHU ||
                        unit.Type == SmUnitType.ERV_PLUS)
                    {
                        // Control-only case: commands without trailing arguments, matching the
                        // control-only KNX branch.
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_AUTO);
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        //1bit Heat
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_HEAT);

                        //1bit Cool
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_COOL);
                    }
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.AHU)
                    {
                        //1bit Fan
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_FAN);
                        //1bit Dry
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_DRY);
                    }
                }
                else if (opMode.BitStatusEnabled)
                {
                    //1bit Auto
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.EHS ||
                        unit.Type == SmUnitType.AHU ||
                        unit.Type == SmUnitType.ERV_PLUS)
                    {
                        // Status-only case: these tenth arguments are the only place the positions
                        // appear, because the KNX status objects in this case had none.
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_AUTO, -1, 3, true);        // is only feedback, not do anything
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        //1bit Heat
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_HEAT, -1, 4, true);        // is only feedback, not do anything

                        //1bit Cool
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_COOL, -1, 5, true);        // is only feedback, not do anything
                    }
                    if (unit.Type == SmUnitType.IU ||
                        unit.Type == SmUnitType.AHU)
                    {
                        //1bit Fan
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_FAN, -1, 6, true);        // is only feedback, not do anything
                        //1bit Dry
                        mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_DRY, -1, 7, true);        // is only feedback, not do anything
                    }
                }

                //1bit CoolStorage only for CHILLER
                if (unit.Type == SmUnitType.CHILLER)
                {
                    // The cool-storage and heat-storage statuses repeat positions 8 and 9.
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_COOLSTORAGE);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_COOLSTORAGE, -1, 8, true);        // is only feedback, not do anything

                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_HEATSTORAGE, -1, 9, true);        // is only feedback, not do anything
                }
            }
            if (unit.Type == SmUnitType.IU)
            {
                // Fan-speed SM objects use 3 as seventh argument and follow the same DptValue
                // tests as the KNX pass.
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                {
                    //Fan Speed Enum
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_ENUM);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_ENUM);
                }
                
                if (fanSpeed.DptValue == 0)
                {
                    //Fan Speed
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_SCALE);
                    // The scale status takes the constant SIG_KNX_SM_IU_C_MODEON_COOL as tenth
                    // argument, while the KNX scale command used the literal 10.
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_SCALE, -1, SIG_KNX_SM_IU_C_MODEON_COOL, true);
                }

                // The Low, Medium and High statuses repeat positions 4, 7 and 6.
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    //Fan Speed 1 bit double function
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_LOW);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_LOW, -1, 4, true);        // is only feedback, not do anything

                    //Fan Speed Medium
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_MID);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_MID, -1, 7, true);        // is only feedback, not do anything

                    //Fan Speed High
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_HIGH);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_HIGH, -1, 6, true);        // is only feedback, not do anything
                }
                else if (fanSpeed.BitControlEnabled)
                {
                    //Fan Speed 1 bit double function
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_LOW);
                    //Fan Speed Medium
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_MID);
                    //Fan Speed High
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_HIGH);
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    //Fan Speed 1 bit double function
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_LOW, -1, 4, true);        // is only feedback, not do anything
                    //Fan Speed Medium
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_MID, -1, 7, true);        // is only feedback, not do anything
                    //Fan Speed High
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_HIGH, -1, 6, true);        // is only feedback, not do anything
                }

                if (fanSpeed.AutoEnabled)
                {
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_MANAUTO);
                    // The manual/auto status repeats position 1.
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_MANAUTO, -1, 1, true);        // is only feedback, not do anything
                }
            }

            //Airflow
            if (unit.Type == SmUnitType.IU)
            {
                // Vanes swing uses 4 as seventh argument.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 4, SIG_KNX_SM_IU_C_VANES_SWING);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 4, SIG_KNX_SM_IU_S_VANES_SWING);
            }

            // RT variable temp
            if (unit.Type == SmUnitType.IU ||
                unit.Type == SmUnitType.AHU ||
                unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)
            {
                // Same precedence as in the KNX pass: EHS needs its sensor enabled, IU and AHU do
                // not. The setpoint objects pass 2 as seventh argument and the ambient temperature
                // passes 5.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 2, SIG_KNX_SM_IU_C_SETPOINT);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 2, SIG_KNX_SM_IU_S_SETPOINT);

                //AC Ambient Temperature
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 5, SIG_KNX_SM_IU_S_AC_TEMP);

                if (knxTempSensor.Enabled)
                {
                    // When enabled, the KNX temperature command takes a signal-ID constant as
                    // seventh argument and has no status partner.
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_LOW, SIG_KNX_SM_IU_C_KNX_TEMP);
                }
            }

            // DISCHARGE Temperature
            if (unit.Type == SmUnitType.IU)
            {
                // Cool discharge setpoints pass 6 and heat ones pass 7, for IU and AHU alike.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 6, SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_IU);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 6, SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 6, SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_AHU);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 6, SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_AHU);
            }

            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 7, SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_IU);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 7, SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_IU);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, 7, SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_AHU);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 7, SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_AHU);
            }

            if (unit.Type == SmUnitType.IU ||
                unit.Type == SmUnitType.AHU)
            {
                // Current discharge temperature passes 8, and the error code below passes 9.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 8, SIG_KNX_SM_IU_S_DISCH_CURRTEMP);
            }

            // Error Code
            mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 9, SIG_KNX_SM_IU_S_ERROR_CODE);

            // Chiller Error Code
            if (unit.Type == SmUnitType.CHILLER)
            {
                // The two chiller error statuses pass 10 and a signal-ID constant respectively.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, 10, SIG_KNX_SM_IU_S_ERROR_CHILLERERROR);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODEON_COOL, SIG_KNX_SM_IU_S_ERROR_CHILLERNUM);
            }

            // Filter Sign
            if (unit.Type == SmUnitType.IU ||
                unit.Type == SmUnitType.AHU ||
                unit.Type == SmUnitType.ERV ||
                unit.Type == SmUnitType.ERV_PLUS)
            {
                // From filter sign onward, the seventh argument is given by signal-ID constants
                // rather than literals. The type filters match the KNX pass, so AHU again gets the
                // sign but not the reset.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_AUTO, SIG_KNX_SM_IU_S_FILTER_SIGN);
            }

            // Filter reset
            if (unit.Type == SmUnitType.IU ||
                unit.Type == SmUnitType.ERV ||
                unit.Type == SmUnitType.ERV_PLUS)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_AUTO, SIG_KNX_SM_IU_C_FILTER_RESET);
            }

            // Communication Status
            mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_HEAT, SIG_KNX_SM_IU_S_COMM_STATUS);

            // Remote Control Disabled
            mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_HEAT, SIG_KNX_SM_IU_C_RC_DISABLED);
            // The remote-control pair shares one seventh argument, as most command/status pairs in
            // this pass do.
            mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_HEAT, SIG_KNX_SM_IU_S_RC_DISABLED);

            // Buzzer Sound
            if (unit.Type == SmUnitType.IU)
            {
                // Buzzer is a single IU-only command, and the unit type status below is created
                // for every unit.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_COOL, SIG_KNX_SM_IU_C_BUZZERSOUND);
            }

            // Unit Type
            mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_COOL, SIG_KNX_SM_IU_S_TYPE);

            //HydroBox HE HT and AHS signals

            // Hot Water Power On/Off
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // Hot-water on/off passes one constant as seventh argument. The mode, tap-water
                // and force-mode objects all pass SIG_KNX_SM_IU_S_MODE_FAN.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_FAN, SIG_KNX_SM_IU_C_HW_ONOFF);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_FAN, SIG_KNX_SM_IU_S_HW_ONOFF);
            }

            // Hot Water Operation Mode HE/HT
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_MODE_HEHT);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_MODE_HEHT);
            }

            // Hot Water Operation Mode EHS
            if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_MODE_EHS);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_MODE_EHS);
            }

            // Hot Water Tap Water
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_ECOMODE);
                // Eco, standby and power statuses repeat positions 3, 4 and 7, and force mode
                // repeats 6.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_ECOMODE, -1, 3, true);        // is only feedback, not do anything

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_STANDBYMODE);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_STANDBYMODE, -1, 4, true);        // is only feedback, not do anything

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_POWERMODE);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_POWERMODE, -1, 7, true);        // is only feedback, not do anything
            }

            // Hot Water Force Mode EHS
            if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_FORCEMODE);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_FORCEMODE, -1, 6, true);        // is only feedback, not do anything
            }

            // Hot Water SetPoint HE
            if (unit.Type == SmUnitType.HE)
            {
                // Hot-water setpoints pass SIG_KNX_SM_IU_C_MODE_DRY for all three types, and only
                // one branch runs.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_C_HW_SETPOINT_HE);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_S_HW_SETPOINT_HE);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_C_HW_SETPOINT_HT);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_S_HW_SETPOINT_HT);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_C_HW_SETPOINT_EHS);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_S_HW_SETPOINT_EHS);
            }

            // Hot water current water temp
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // The current, water-in and water-out temperatures each take a different constant
                // as seventh argument.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_DRY, SIG_KNX_SM_IU_S_HW_CURRTEMP);

                // Hot water water in and out
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_COOLSTORAGE, SIG_KNX_SM_IU_S_WI_TEMP);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_COOLSTORAGE, SIG_KNX_SM_IU_S_WO_TEMP);
            }

            // Hot water water out temp set point
            if (unit.Type == SmUnitType.HE)
            {
                // Water-out setpoints, including CHILLER's, pass SIG_KNX_SM_IU_C_MODE_HEATSTORAGE.
                // The chiller's average temperature passes SIG_KNX_SM_IU_S_MODE_HEATSTORAGE.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_C_WO_SETPOINT_HE);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_S_WO_SETPOINT_HE);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_C_WO_SETPOINT_HT);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_S_WO_SETPOINT_HT);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_C_WO_SETPOINT_EHS);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_S_WO_SETPOINT_EHS);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_C_WO_SETPOINT_CHILLER);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_S_WO_SETPOINT_CHILLER);

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_HEATSTORAGE, SIG_KNX_SM_IU_S_WO_SETPOINT_AVGTEMP);
            }

            //ERV signals
            if (unit.Type == SmUnitType.ERV ||  unit.Type == SmUnitType.ERV_PLUS)
            {
                // ERV on/off, the five mode pairs and the five fan-speed pairs each use their own
                // seventh argument. Statuses repeat the KNX positions: constants for operating
                // mode, enum and scaling; 3, 4, 7 and 6 for bypass, heat exchange, sleep and auto;
                // 3, 4 and 7 for low, high and turbo.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_ONOFF);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_ONOFF);

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_OPMODE);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_OPMODE, -1, SIG_KNX_SM_IU_C_MODE_AUTO, true);        // is only feedback, not do anything

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_BYPASSMODE);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_BYPASSMODE, -1, 3, true);        // is only feedback, not do anything

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_HEATEXMODE);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_HEATEXMODE, -1, 4, true);        // is only feedback, not do anything

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_SLEEPMODE);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_SLEEPMODE, -1, 7, true);        // is only feedback, not do anything

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_AUTOMODE);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_AUTOMODE, -1, 6, true);        // is only feedback, not do anything

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_C_VENT_FS_ENUM);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_S_VENT_FS_ENUM, -1, SIG_KNX_SM_IU_S_MODE_AUTO, true);        // is only feedback, not do anything

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_C_VENT_FS_SCALING);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_S_VENT_FS_SCALING, -1, SIG_KNX_SM_IU_C_MODE_HEAT, true);        // is only feedback, not do anything

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_C_VENT_FS_LOW);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_S_VENT_FS_LOW, -1, 3, true);        // is only feedback, not do anything

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_C_VENT_FS_HIGH);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_S_VENT_FS_HIGH, -1, 4, true);        // is only feedback, not do anything

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_C_VENT_FS_TURBO);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_S_VENT_FS_TURBO, -1, 7, true);        // is only feedback, not do anything
            }

            // Windfree, Aircleaning & 360CST only for IU
            if (unit.Type == SmUnitType.IU)
            {
                // The Windfree, air cleaning and 360CST pairs have no trailing arguments.
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_MID , SIG_KNX_SM_IU_C_WINDFREE);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_MID , SIG_KNX_SM_IU_S_WINDFREE);

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_MID, SIG_KNX_SM_IU_C_AIRCLEAN);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_MID, SIG_KNX_SM_IU_S_AIRCLEAN);

                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_HIGH, SIG_KNX_SM_IU_C_360CST);
                mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_HIGH, SIG_KNX_SM_IU_S_360CST);
            }

            // Consumption signals
            if (mExternal.ConsumptionFunc.Enabled && unit.Type != SmUnitType.CHILLER)
            {
                // smIndex is derived the same way as in the KNX pass and becomes the tenth
                // argument of every consumption status.
                int smIndex = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? SIG_KNX_SM_IU_S_MODE_COOL : -1;
                if (mExternal.ConsumptionFunc.SignalMode == 0)
                {
                    // Each consumption object uses its own constant as seventh argument, and all
                    // are statuses.
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_IU, SIG_KNX_SM_CONS_YESTERDAY, -1, smIndex, true);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_AHU, SIG_KNX_SM_CONS_TODAY, -1, smIndex, true);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_AHU, SIG_KNX_SM_CONS_TOTAL, -1, smIndex, true);
                }
                else
                {
                    // For a SignalMode other than 0, the heat totals come first and then the cool
                    // totals, matching the KNX order.
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_AC_TEMP, SIG_KNX_SM_CONS_YESTERDAY_HEAT, -1, smIndex, true);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_SETPOINT, SIG_KNX_SM_CONS_TODAY_HEAT, -1, smIndex, true);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_SETPOINT, SIG_KNX_SM_CONS_TOTAL_HEAT, -1, smIndex, true);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU, SIG_KNX_SM_CONS_YESTERDAY_COOL, -1, smIndex, true);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_IU, SIG_KNX_SM_CONS_TODAY_COOL, -1, smIndex, true);
                    mExternal.CreateSMObject(smObject++, smObject, unit.Index, false, true, true, SIG_KNX_SM_IU_C_KNX_TEMP, SIG_KNX_SM_CONS_TOTAL_COOL, -1, smIndex, true);
                }
            }
        }

    }
}
