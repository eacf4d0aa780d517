/*
 * Turns one SM unit's type and option settings into a fixed, ordered run of gateway objects.
 * unit.Type decides which signal groups exist. opMode and fanSpeed pick formats and bit layouts
 * inside those groups, while knxTempSensor and unit.TempSensor gate the temperature objects.
 * Objects go to the internal side through CreateKNXSMObject and to mExternal through
 * CreateSMObject. One local counter supplies consecutive IDs in each pass. Nothing is returned;
 * the only result is the objects added to those two collections.
 */
using PeterO.Cbor;
using QuameTix.Common_classes.Functionallity;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Forms;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.SM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.CodeDom.Compiler;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using static ClosedXML.Excel.XLPredefinedFormat;

namespace QuameTix.Projects
{
    //
    // Summary:
    //     Class for project config KNX SM
    public partial class JalvirixProjectKnxSm : IntesisProject
    {
        #region Methods

        /// <summary>
        /// Builds one unit's bus objects and their matching gateway signals in two passes: first
        /// the internal KNX objects, then the external SM objects. Both passes test the same unit
        /// type and options in the same order, so the n-th object of one pass lines up with the
        /// n-th of the other. Any branch added, removed or reordered in one pass must be mirrored
        /// in the other, or every later pair shifts. A configID of -1 means append after the
        /// existing objects; any other value is used as the first ID in both passes.
        /// </summary>
        private void CreateSignalsWithParams(SMUnit unit, OperatingMode opMode, FanSpeed fanSpeed, TempSensor knxTempSensor, int configID = -1)
        {
            // IDs are handed out one by one with signalID++, so inserting or removing a call
            // renumbers every object after it for this unit.
            int signalID;
            // Only the exact value -1 selects append mode. Any other number, including 0 or
            // another negative value, goes to the else branch and is used unchanged.
            if (configID == -1)
            {
                // Appending starts at the current count, so the first new object takes the next
                // free position. Example: with 12 objects already present, this unit starts at 12.
                signalID = mInternal.KnxObjects.Count;
            }
            else
            {
                // Nothing here compares an explicit configID with the objects already present, so
                // the caller alone decides whether these IDs overlap existing ones. The same
                // configID is read again when the second pass starts.
                signalID = configID;
            }
            // ERV units get no on/off or operating-mode objects at all. Their switching and mode
            // objects are created in the ventilation block further down.
            if (unit.Type != SmUnitType.ERV)
            {
                // Every first-pass call gives unit.Index and -1 as its first two arguments. The
                // third argument is a signal number, and the matching second-pass call repeats it
                // as its last positional argument. This on/off pair uses 0 and 1 in both passes,
                // which is the quickest way to check that the two lists still line up after an
                // edit.
                CreateKNXSMObject(unit.Index, -1, 0, signalID++);
                // Objects built from status signals pass write: true, while control objects leave
                // that optional argument at its default. In the calls shown, this flag goes
                // together with the sixth argument of CreateSMObject in the second pass, which is
                // true for the status side and false for the control side.
                CreateKNXSMObject(unit.Index, -1, 1, signalID++, write: true);
                // HT units keep the on/off pair above but get none of the operating-mode objects
                // in this block.
                if (unit.Type != SmUnitType.HT)
                {
                    // Exactly one of the three operating-mode formats applies, or none if
                    // OpmodeDpt matches none of them. Each format adds a control/status pair.
                    if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
                    {
                        // This is the long positional form. In every long-form call in this
                        // method, the other positional arguments stay false, true, 0, false, false
                        // and false; only the tenth value changes, 0 here. That tenth value
                        // appears only on control objects.
                        CreateKNXSMObject(unit.Index, -1, 2, signalID++, false, true, 0, false, false, 0, false);
                        CreateKNXSMObject(unit.Index, -1, 3, signalID++, write: true);
                    }
                    else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                    {
                        // The DPT_5X pair uses only the short form, so it has no tenth value. Its
                        // status partner in the second pass passes conversionID -1 instead of an
                        // inverted conversion.
                        CreateKNXSMObject(unit.Index, -1, 4, signalID++);
                        CreateKNXSMObject(unit.Index, -1, 5, signalID++, write: true);
                    }
                    else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                    {
                        // The tenth value here is a named constant rather than a literal. The
                        // second pass gives the same constant as conversionID to this pair's
                        // status object, so the two must be changed together.
                        CreateKNXSMObject(unit.Index, -1, 6, signalID++, false, true, 0, false, false, SIG_KNX_SM_IU_C_MODE_COOL, false);
                        CreateKNXSMObject(unit.Index, -1, 7, signalID++, write: true);
                    }
                    // This pair is independent of the format chosen above and can be added
                    // alongside it.
                    if (opMode.Dpt1100Enabled)
                    {
                        // The control object passes 2, and the DPT 1100 status object in the
                        // second pass uses conversionID 2 with conversionInverted. Because this
                        // test sits inside the non-HT block, an HT unit never gets this pair even
                        // when Dpt1100Enabled is set.
                        CreateKNXSMObject(unit.Index, -1, 8, signalID++, false, true, 0, false, false, 2, false);
                        CreateKNXSMObject(unit.Index, -1, 9, signalID++, write: true);
                    }
                }

                // This test sits outside the non-HT block, so it repeats the HT check itself. It
                // is also independent of OpmodeDpt: a unit with DPT_5X and Dpt5001Enabled gets
                // both the DPT_5X pair and this pair, four objects in all.
                if (opMode.Dpt5001Enabled && unit.Type != SmUnitType.HT)
                {
                    CreateKNXSMObject(unit.Index, -1, 10, signalID++);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODEON_COOL, signalID++);
                }

                // Bit objects come in three layouts. With both control and status enabled, each
                // control object is directly followed by its status object. With only one enabled,
                // just that side is created. With neither, nothing is added. The external pass
                // below must use the same layout.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    // AUTO applies only to IU, EHS, AHU and ERV_PLUS. HEAT/COOL applies to every
                    // type except HT, and FAN/DRY only to IU and AHU.
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        // A CHILLER with both bit flags set fails this test and the FAN/DRY test.
                        // It therefore gets only the HEAT and COOL pairs from this layout, four
                        // objects before its storage pairs. AUTO passes tenth value 3.
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_AUTO, signalID++, false, true, 0, false, false, 3, false);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_AUTO, signalID++, write: true);
                    }
                    // Within the non-ERV block this test only filters out HT. HT also fails the
                    // AUTO and FAN/DRY tests, so an HT unit gets no bit-mode objects from any of
                    // the three layouts, whatever the flags say.
                    if (unit.Type != SmUnitType.HT)
                    {
                        // HEAT and COOL carry tenth values 4 and 5. The second pass pairs their
                        // status objects with conversions 4 and 5 in the same order.
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_HEAT, signalID++, false, true, 0, false, false, 4, false);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_HEAT, signalID++, write: true);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_COOL, signalID++, false, true, 0, false, false, 5, false);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_COOL, signalID++, write: true);
                    }
                    // FAN and DRY carry 6 and 7. For an IU with both flags set, this layout adds
                    // 10 objects: AUTO, HEAT, COOL, FAN and DRY, each as control then status.
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_FAN, signalID++, false, true, 0, false, false, 6, false);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_FAN, signalID++, write: true);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_DRY, signalID++, false, true, 0, false, false, 7, false);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_DRY, signalID++, write: true);
                    }
                }
                else if (opMode.BitControlEnabled)
                {
                    // The control-only layout uses the same type tests and tenth values as the
                    // interleaved layout, minus every status object. An IU therefore gets 5
                    // objects here instead of 10.
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_AUTO, signalID++, false, true, 0, false, false, 3, false);
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_HEAT, signalID++, false, true, 0, false, false, 4, false);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_COOL, signalID++, false, true, 0, false, false, 5, false);
                    }
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_FAN, signalID++, false, true, 0, false, false, 6, false);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_DRY, signalID++, false, true, 0, false, false, 7, false);
                    }
                }
                else if (opMode.BitStatusEnabled)
                {
                    // In the status-only layout each object keeps write: true and passes no tenth
                    // value. The second pass still gives these status objects their inverted
                    // conversions 3 to 7, even though no control object exists to carry those
                    // numbers.
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_AUTO, signalID++, write: true);
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_HEAT, signalID++, write: true);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_COOL, signalID++, write: true);
                    }
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_FAN, signalID++, write: true);
                        CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_DRY, signalID++, write: true);
                    }
                }
                // Chillers also get the cool-storage and heat-storage mode pairs, created after
                // the bit-mode objects.
                if (unit.Type == SmUnitType.CHILLER)
                {
                    // Chillers are neither ERV nor HT, so they reach this point after their format
                    // pair and any HEAT/COOL bit objects. The control objects pass 8 and 9,
                    // matched by conversions 8 and 9 on the status side of the second pass.
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_COOLSTORAGE, signalID++, false, true, 0, false, false, 8, false);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_COOLSTORAGE, signalID++, write: true);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, signalID++, false, true, 0, false, false, 9, false);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_MODE_HEATSTORAGE, signalID++, write: true);
                }
            }
            // Fan speed applies to IU units only. The enum and scale formats are tested
            // separately, so each is created only when DptValue matches it.
            if (unit.Type == SmUnitType.IU)
            {
                // DptValue can equal only one of the two formats at a time, so at most one of
                // these pairs is added. A value matching neither format adds neither pair.
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                {
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_ENUM, signalID++);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_ENUM, signalID++, write: true);
                }
                if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
                {
                    // Only the scale control object passes a tenth value (10). The enum pair above
                    // uses the short form on both of its objects.
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_SCALE, signalID++, false, true, 0, false, false, 10, false);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_SCALE, signalID++, write: true);
                }
                // Uses the same three bit layouts as the operating mode: both sides interleaved,
                // control only, or status only.
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    // The speed order is LOW, MID, HIGH, with tenth values 4, 7 and 6 rather than
                    // ascending ones. The second-pass conversions follow the same 4, 7, 6 order,
                    // so reordering one block requires reordering the other.
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_LOW, signalID++, false, true, 0, false, false, 4, false);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_LOW, signalID++, write: true);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_MID, signalID++, false, true, 0, false, false, 7, false);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_MID, signalID++, write: true);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_HIGH, signalID++, false, true, 0, false, false, 6, false);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_HIGH, signalID++, write: true);
                }
                else if (fanSpeed.BitControlEnabled)
                {
                    // The control-only fan layout adds three objects, LOW, MID and HIGH, with the
                    // same tenth values as the interleaved layout.
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_LOW, signalID++, false, true, 0, false, false, 4, false);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_MID, signalID++, false, true, 0, false, false, 7, false);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_HIGH, signalID++, false, true, 0, false, false, 6, false);
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    // The status-only fan layout adds three write: true objects in the same LOW,
                    // MID, HIGH order.
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_LOW, signalID++, write: true);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_MID, signalID++, write: true);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_HIGH, signalID++, write: true);
                }
                // AutoEnabled is tested on its own, so the MANAUTO pair can follow any of the bit
                // layouts or none. Its control object passes 1. An IU with DPT_VALUE1, both bit
                // flags and AutoEnabled set gets 2 + 6 + 2 = 10 fan objects.
                if (fanSpeed.AutoEnabled)
                {
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FANSPEED_MANAUTO, signalID++, false, true, 0, false, false, 1, false);
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FANSPEED_MANAUTO, signalID++, write: true);
                }
            }

            // Vanes swing is a plain IU-only pair with no tenth value, and it takes no conversion
            // on either side.
            if (unit.Type == SmUnitType.IU)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VANES_SWING, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VANES_SWING, signalID++, write: true);
            }
            // EHS units get setpoint and temperature objects only when their own temperature
            // sensor is enabled. IU and AHU units always get them.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
            {
                // This block creates three objects, not two: the setpoint control/status pair plus
                // the AC temperature status object. It creates four when knxTempSensor is enabled.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_SETPOINT, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_SETPOINT, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_AC_TEMP, signalID++, write: true);
                // The bus temperature input is one control object with no status partner.
                if (knxTempSensor.Enabled)
                {
                    // knxTempSensor is read only inside this condition. For HE, HT, CHILLER, ERV,
                    // ERV_PLUS, or an EHS whose own sensor is not enabled, an enabled
                    // knxTempSensor adds nothing.
                    CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_KNX_TEMP, signalID++);
                }
            }
            // IU and AHU use different signal constants for the discharge setpoints but sit at the
            // same place in the sequence.
            if (unit.Type == SmUnitType.IU)
            {
                // The cool and heat discharge setpoints are two separate if/else chains rather
                // than one. This keeps the cool pair ahead of the heat pair for both IU and AHU.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_IU, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU, signalID++, write: true);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_AHU, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_AHU, signalID++, write: true);
            }
            if (unit.Type == SmUnitType.IU)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_IU, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_IU, signalID++, write: true);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_AHU, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_AHU, signalID++, write: true);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                // The discharge current temperature is a single status object. Together with the
                // two pairs above, each IU or AHU gets five discharge objects.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_DISCH_CURRTEMP, signalID++, write: true);
            }
            // The error code, comm status, remote-control-disabled and type objects are created
            // for every unit type, ERV included.
            CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_ERROR_CODE, signalID++, write: true);
            // Both chiller error objects are status objects. They are created right after the
            // error code that every type gets.
            if (unit.Type == SmUnitType.CHILLER)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_ERROR_CHILLERERROR, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_ERROR_CHILLERNUM, signalID++, write: true);
            }
            // ERV is the only type that reaches the filter sign without passing through the
            // non-ERV block at the top.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_FILTER_SIGN, signalID++, write: true);
            }
            // AHU gets the filter sign but not the filter reset, while IU, ERV and ERV_PLUS get
            // both. The reset object is a control object with no status partner.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_FILTER_RESET, signalID++);
            }
            // Comm status and the remote-control-disabled pair are created unconditionally. With
            // the error code and the type object, every unit has at least these five objects.
            CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_COMM_STATUS, signalID++, write: true);
            CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_RC_DISABLED, signalID++);
            CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_RC_DISABLED, signalID++, write: true);
            // The buzzer object is control-only and is created only for IU.
            if (unit.Type == SmUnitType.IU)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_BUZZERSOUND, signalID++);
            }
            // The type object is the last one shared by every unit type; everything after it in
            // this pass is type-specific.
            CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_TYPE, signalID++, write: true);
            // HE, HT and EHS are the hot-water types. They share the on/off, eco, standby, power
            // and temperature objects, while mode and setpoint use type-specific constants.
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // For an HT unit, these hot-water objects make up most of its run. The on/off pair
                // (2) and the five shared objects add 7, and the hot-water on/off, mode, eco,
                // standby, power, setpoint, three temperatures and water-out setpoint add 17, for
                // 24 objects in total.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_ONOFF, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_ONOFF, signalID++, write: true);
            }
            // HE and HT share one mode constant, while EHS uses its own. The two tests are kept as
            // separate ifs in the same order in both passes.
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_MODE_HEHT, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_MODE_HEHT, signalID++, write: true);
            }
            if (unit.Type == SmUnitType.EHS)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_MODE_EHS, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_MODE_EHS, signalID++, write: true);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // Eco, standby and power carry tenth values 3, 4 and 7. The second pass repeats
                // these as the conversions of their status objects.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_ECOMODE, signalID++, false, true, 0, false, false, 3, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_ECOMODE, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_STANDBYMODE, signalID++, false, true, 0, false, false, 4, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_STANDBYMODE, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_POWERMODE, signalID++, false, true, 0, false, false, 7, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_POWERMODE, signalID++, write: true);
            }
            if (unit.Type == SmUnitType.EHS)
            {
                // Only EHS adds the force-mode pair, with tenth value 6.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_FORCEMODE, signalID++, false, true, 0, false, false, 6, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_FORCEMODE, signalID++, write: true);
            }
            if (unit.Type == SmUnitType.HE)
            {
                // Each hot-water type takes its own setpoint constant. CHILLER is not in this
                // chain, so it gets no hot-water setpoint.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_SETPOINT_HE, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_SETPOINT_HE, signalID++, write: true);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_SETPOINT_HT, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_SETPOINT_HT, signalID++, write: true);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_HW_SETPOINT_EHS, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_SETPOINT_EHS, signalID++, write: true);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // These are three status-only temperature objects for the hot-water types; none
                // has a control partner.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_HW_CURRTEMP, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WI_TEMP, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_TEMP, signalID++, write: true);
            }
            // Water-out setpoints are chosen by type. A chiller also gets an extra status object
            // that has no control partner.
            if (unit.Type == SmUnitType.HE)
            {
                // Unlike the hot-water setpoint chain, this chain also covers CHILLER.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_WO_SETPOINT_HE, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_SETPOINT_HE, signalID++, write: true);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_WO_SETPOINT_HT, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_SETPOINT_HT, signalID++, write: true);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_WO_SETPOINT_EHS, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_SETPOINT_EHS, signalID++, write: true);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_WO_SETPOINT_CHILLER, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_SETPOINT_CHILLER, signalID++, write: true);
                // The average temperature object is status-only, so a chiller adds three objects
                // here rather than two.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WO_SETPOINT_AVGTEMP, signalID++, write: true);
            }
            // ERV and ERV_PLUS get the full ventilation set: on/off, modes and fan speeds, each as
            // a control/status pair.
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                // The ventilation block adds 22 objects. An ERV skips the non-ERV block entirely,
                // so its whole first pass is the 5 shared objects, the filter sign, the filter
                // reset and these 22, for 29 objects. Starting from 12, they take IDs 12 to 40 and
                // signalID ends at 41.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_ONOFF, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_ONOFF, signalID++, write: true);
                // ERV_PLUS is not ERV, so it gets both the general on/off pair at the top and this
                // ventilation on/off pair.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_OPMODE, signalID++, false, true, 0, false, false, SIG_KNX_SM_IU_C_MODE_AUTO, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_OPMODE, signalID++, write: true);
                // The bypass, heat-exchange, sleep and auto modes carry tenth values 3, 4, 7 and
                // 6. The second-pass status objects use conversions 3, 4, 7 and 6 in that order.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_BYPASSMODE, signalID++, false, true, 0, false, false, 3, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_BYPASSMODE, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_HEATEXMODE, signalID++, false, true, 0, false, false, 4, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_HEATEXMODE, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_SLEEPMODE, signalID++, false, true, 0, false, false, 7, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_SLEEPMODE, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_AUTOMODE, signalID++, false, true, 0, false, false, 6, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_AUTOMODE, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_FS_ENUM, signalID++, false, true, 0, false, false, SIG_KNX_SM_IU_S_MODE_AUTO, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_FS_ENUM, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_FS_SCALING, signalID++, false, true, 0, false, false, SIG_KNX_SM_IU_C_MODE_HEAT, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_FS_SCALING, signalID++, write: true);
                // LOW, HIGH and TURBO carry 3, 4 and 7. Unlike the IU fan-speed bits, the
                // ventilation speeds have no MID object.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_FS_LOW, signalID++, false, true, 0, false, false, 3, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_FS_LOW, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_FS_HIGH, signalID++, false, true, 0, false, false, 4, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_FS_HIGH, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_VENT_FS_TURBO, signalID++, false, true, 0, false, false, 7, false);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_VENT_FS_TURBO, signalID++, write: true);
            }
            if (unit.Type == SmUnitType.IU)
            {
                // Example: take an IU with DPT_20105 only, both mode bit flags, DPT_VALUE1 with
                // both fan bit flags and AutoEnabled, and knxTempSensor enabled. It gets 2 + 2 +
                // 10 + 10 + 2 + 4 + 5 + 1 + 2 + 3 + 1 + 1 + 6 = 49 objects in this pass.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_WINDFREE, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_WINDFREE, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_AIRCLEAN, signalID++);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_AIRCLEAN, signalID++, write: true);
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_C_360CST, signalID++);
                // The last call uses signalID without incrementing it. The value is not read again
                // before the second pass overwrites it, so this leaves the set of IDs used
                // unchanged.
                CreateKNXSMObject(unit.Index, -1, SIG_KNX_SM_IU_S_360CST, signalID, write: true);
            }

            // The second pass restarts numbering from the external list, so its IDs run in
            // parallel with the internal ones. With an explicit configID, both passes start from
            // the same number.
            if (configID == -1)
            {
                // In append mode the external start is read from mExternal.SmObjects.Count at this
                // point rather than from the internal count.
                signalID = mExternal.SmObjects.Count;
            }
            else
            {
                // With an explicit configID, the second pass reuses the caller's value, so the
                // unit's first internal object and first external object get the same ID.
                signalID = configID;
            }
            // This is the same ERV gate as in the first pass, so an ERV unit gets none of the
            // on/off, mode or storage objects on this side either.
            if (unit.Type != SmUnitType.ERV)
            {
                // Arguments are evaluated left to right, so the first gets signalID before the
                // increment and the second gets it after. Example: with signalID 12, the call
                // receives 12 and 13, and signalID is left at 13.
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 0, 0, conversionID: -1);
                // The on/off pair passes 0 as its seventh argument, and 0 and 1 as its last
                // positional argument, the same signal numbers as in the first pass. The sixth
                // argument is false for the control object and true for the status object.
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 0, 1, conversionID: -1);
                // The nesting matches the first pass: the format pairs and the DPT 1100 pair are
                // skipped for HT.
                if (unit.Type != SmUnitType.HT)
                {
                    if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
                    {
                        // All operating-mode objects, formats and bit modes alike, pass 1 as the
                        // seventh argument.
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, 2, conversionID: -1);
                        // A status object takes an inverted conversion; control objects pass no
                        // conversion (-1). The conversion numbers match the extra argument given
                        // to the paired control object in the first pass.
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, 3, conversionID: 0, conversionInverted: true);
                    }
                    else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                    {
                        // The DPT_5X status object takes no conversion, matching its short-form
                        // control partner.
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, 4, conversionID: -1);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, 5, conversionID: -1);
                    }
                    else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                    {
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, 6, conversionID: -1);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, 7, conversionID: SIG_KNX_SM_IU_C_MODE_COOL, conversionInverted: true);
                    }
                    if (opMode.Dpt1100Enabled)
                    {
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, 8, conversionID: -1);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, 9, conversionID: 2, conversionInverted: true);
                    }
                }

                // This pair must stay under the same conditions as the first-pass pair built from
                // signals 10 and MODEON_COOL.
                if (opMode.Dpt5001Enabled && unit.Type != SmUnitType.HT)
                {
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_SCALE, 10, conversionID: -1);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_LOW, SIG_KNX_SM_IU_C_MODEON_COOL, conversionID: -1);
                }

                // Mirrors the first pass's bit-mode layouts one-to-one, with control objects not
                // 1-bit and status objects 1-bit.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        // There are six copies of the AUTO type test, three per pass, and all must
                        // list the same types. Editing one copy alone shifts every later object of
                        // a matching unit on one side only.
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_AUTO, conversionID: -1);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_AUTO, conversionID: 3, conversionInverted: true);
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_HEAT, conversionID: -1);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_HEAT, conversionID: 4, conversionInverted: true);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_COOL, conversionID: -1);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_COOL, conversionID: 5, conversionInverted: true);
                    }
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_FAN, conversionID: -1);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_FAN, conversionID: 6, conversionInverted: true);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_DRY, conversionID: -1);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_DRY, conversionID: 7, conversionInverted: true);
                    }
                }
                else if (opMode.BitControlEnabled)
                {
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        // In the control-only layout every object passes conversionID -1, so this
                        // side carries no conversions at all.
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_AUTO, conversionID: -1);
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_HEAT, conversionID: -1);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_COOL, conversionID: -1);
                    }
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_FAN, conversionID: -1);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_DRY, conversionID: -1);
                    }
                }
                else if (opMode.BitStatusEnabled)
                {
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        // Each status-only object keeps the conversion it has in the interleaved
                        // layout, even though no control objects are created here.
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_AUTO, conversionID: 3, conversionInverted: true);
                    }
                    if (unit.Type != SmUnitType.HT)
                    {
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_HEAT, conversionID: 4, conversionInverted: true);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_COOL, conversionID: 5, conversionInverted: true);
                    }
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_FAN, conversionID: 6, conversionInverted: true);
                        mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_DRY, conversionID: 7, conversionInverted: true);
                    }
                }
                if (unit.Type == SmUnitType.CHILLER)
                {
                    // The chiller storage pairs pass seventh argument 1 like the other mode
                    // objects. Their status objects take conversions 8 and 9.
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_COOLSTORAGE, conversionID: -1);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_COOLSTORAGE, conversionID: 8, conversionInverted: true);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 1, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, conversionID: -1);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 1, SIG_KNX_SM_IU_S_MODE_HEATSTORAGE, conversionID: 9, conversionInverted: true);
                }
            }
            // Mirrors the IU fan-speed block of the first pass. All fan objects share signal 3.
            if (unit.Type == SmUnitType.IU)
            {
                // Both enum fan objects pass conversionID -1; among the fan-format objects, only
                // the scale status object below takes a conversion.
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                {
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_ENUM, conversionID: -1);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_ENUM, conversionID: -1);
                }
                if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
                {
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_SCALE, conversionID: -1);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_SCALE, conversionID: SIG_KNX_SM_IU_C_MODEON_COOL, conversionInverted: true);
                }
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    // Conversions 4, 7 and 6 keep the LOW, MID, HIGH order of the first pass.
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_LOW, conversionID: -1);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_LOW, conversionID: 4, conversionInverted: true);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_MID, conversionID: -1);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_MID, conversionID: 7, conversionInverted: true);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_HIGH, conversionID: -1);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_HIGH, conversionID: 6, conversionInverted: true);
                }
                else if (fanSpeed.BitControlEnabled)
                {
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_LOW, conversionID: -1);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_MID, conversionID: -1);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_HIGH, conversionID: -1);
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    // As in the mode layouts, the status-only fan bits keep the same conversions
                    // they have when control is also enabled.
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_LOW, conversionID: 4, conversionInverted: true);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_MID, conversionID: 7, conversionInverted: true);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_HIGH, conversionID: 6, conversionInverted: true);
                }
                if (fanSpeed.AutoEnabled)
                {
                    // The MANAUTO status object takes conversion 1, matching the tenth value of
                    // its first-pass control object.
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 3, SIG_KNX_SM_IU_C_FANSPEED_MANAUTO, conversionID: -1);
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 3, SIG_KNX_SM_IU_S_FANSPEED_MANAUTO, conversionID: 1, conversionInverted: true);
                }
            }

            if (unit.Type == SmUnitType.IU)
            {
                // The vanes pair passes 4 as its seventh argument and takes no conversion on
                // either object.
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 4, SIG_KNX_SM_IU_C_VANES_SWING, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 4, SIG_KNX_SM_IU_S_VANES_SWING, conversionID: -1);
            }
            // The condition must match the first pass exactly, including the EHS sensor check.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
            {
                // The setpoint pair passes 2 as its seventh argument, while the AC temperature
                // object passes 5. All three objects come from the same type condition.
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 2, SIG_KNX_SM_IU_C_SETPOINT, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 2, SIG_KNX_SM_IU_S_SETPOINT, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 5, SIG_KNX_SM_IU_S_AC_TEMP, conversionID: -1);
                if (knxTempSensor.Enabled)
                {
                    // The KNX temperature object is created under the same nested condition as in
                    // the first pass, so the two passes stay aligned whether or not knxTempSensor
                    // is enabled.
                    mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_LOW, SIG_KNX_SM_IU_C_KNX_TEMP, conversionID: -1);
                }
            }
            if (unit.Type == SmUnitType.IU)
            {
                // Cool discharge pairs pass 6 as the seventh argument for both IU and AHU, heat
                // pairs pass 7, and the current temperature object passes 8.
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 6, SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_IU, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 6, SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU, conversionID: -1);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 6, SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_AHU, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 6, SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_AHU, conversionID: -1);
            }
            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 7, SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_IU, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 7, SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_IU, conversionID: -1);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, 7, SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_AHU, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 7, SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_AHU, conversionID: -1);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 8, SIG_KNX_SM_IU_S_DISCH_CURRTEMP, conversionID: -1);
            }
            // Created for every unit type, like its partner in the first pass.
            mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 9, SIG_KNX_SM_IU_S_ERROR_CODE, conversionID: -1);
            // The chiller error objects follow the error code that every type gets and come before
            // the filter objects, as in the first pass.
            if (unit.Type == SmUnitType.CHILLER)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, 10, SIG_KNX_SM_IU_S_ERROR_CHILLERERROR, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODEON_COOL, SIG_KNX_SM_IU_S_ERROR_CHILLERNUM, conversionID: -1);
            }
            // The filter objects use the same type lists as in the first pass: the sign for IU,
            // AHU, ERV and ERV_PLUS, and the reset for the same types without AHU.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_AUTO, SIG_KNX_SM_IU_S_FILTER_SIGN, conversionID: -1);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_AUTO, SIG_KNX_SM_IU_C_FILTER_RESET, conversionID: -1);
            }
            // These three objects and the type object below are created for every unit, ERV
            // included, as in the first pass.
            mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_HEAT, SIG_KNX_SM_IU_S_COMM_STATUS, conversionID: -1);
            mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_HEAT, SIG_KNX_SM_IU_C_RC_DISABLED, conversionID: -1);
            mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_HEAT, SIG_KNX_SM_IU_S_RC_DISABLED, conversionID: -1);
            if (unit.Type == SmUnitType.IU)
            {
                // The IU buzzer object is control-only, so its sixth argument is false.
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_COOL, SIG_KNX_SM_IU_C_BUZZERSOUND, conversionID: -1);
            }
            mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_COOL, SIG_KNX_SM_IU_S_TYPE, conversionID: -1);
            // The hot-water objects follow the first-pass order: on/off, mode, eco, standby,
            // power, force mode, setpoint, temperatures, then the water-out setpoint.
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_FAN, SIG_KNX_SM_IU_C_HW_ONOFF, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_FAN, SIG_KNX_SM_IU_S_HW_ONOFF, conversionID: -1);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_MODE_HEHT, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_MODE_HEHT, conversionID: -1);
            }
            if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_MODE_EHS, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_MODE_EHS, conversionID: -1);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // The eco, standby and power status objects take conversions 3, 4 and 7, and force
                // mode below takes 6, matching the first-pass tenth values.
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_ECOMODE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_ECOMODE, conversionID: 3, conversionInverted: true);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_STANDBYMODE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_STANDBYMODE, conversionID: 4, conversionInverted: true);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_POWERMODE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_POWERMODE, conversionID: 7, conversionInverted: true);
            }
            if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_C_HW_FORCEMODE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_FAN, SIG_KNX_SM_IU_S_HW_FORCEMODE, conversionID: 6, conversionInverted: true);
            }
            // Only one of HE, HT or EHS can match, so a hot-water type gets exactly one setpoint
            // pair and the other types get none.
            if (unit.Type == SmUnitType.HE)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_C_HW_SETPOINT_HE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_S_HW_SETPOINT_HE, conversionID: -1);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_C_HW_SETPOINT_HT, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_S_HW_SETPOINT_HT, conversionID: -1);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_C_HW_SETPOINT_EHS, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_DRY, SIG_KNX_SM_IU_S_HW_SETPOINT_EHS, conversionID: -1);
            }
            // These three are status objects with sixth argument true and no conversions.
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_DRY, SIG_KNX_SM_IU_S_HW_CURRTEMP, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_COOLSTORAGE, SIG_KNX_SM_IU_S_WI_TEMP, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_COOLSTORAGE, SIG_KNX_SM_IU_S_WO_TEMP, conversionID: -1);
            }
            if (unit.Type == SmUnitType.HE)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_C_WO_SETPOINT_HE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_S_WO_SETPOINT_HE, conversionID: -1);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_C_WO_SETPOINT_HT, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_S_WO_SETPOINT_HT, conversionID: -1);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_C_WO_SETPOINT_EHS, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_S_WO_SETPOINT_EHS, conversionID: -1);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                // The chiller's water-out block adds three objects, the last of them status-only,
                // as in the first pass.
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_C_WO_SETPOINT_CHILLER, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_MODE_HEATSTORAGE, SIG_KNX_SM_IU_S_WO_SETPOINT_CHILLER, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_MODE_HEATSTORAGE, SIG_KNX_SM_IU_S_WO_SETPOINT_AVGTEMP, conversionID: -1);
            }
            // The ventilation block mirrors the first pass item for item. The conversion numbers on the
            // status objects equal the extra value given to the matching control object there.
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                // For an ERV, this block makes up 22 of its 29 second-pass objects, the same count
                // as its first pass.
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_ONOFF, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_ONOFF, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_OPMODE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_OPMODE, conversionID: SIG_KNX_SM_IU_C_MODE_AUTO, conversionInverted: true);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_BYPASSMODE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_BYPASSMODE, conversionID: 3, conversionInverted: true);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_HEATEXMODE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_HEATEXMODE, conversionID: 4, conversionInverted: true);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_SLEEPMODE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_SLEEPMODE, conversionID: 7, conversionInverted: true);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_C_VENT_AUTOMODE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_ENUM, SIG_KNX_SM_IU_S_VENT_AUTOMODE, conversionID: 6, conversionInverted: true);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_C_VENT_FS_ENUM, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_S_VENT_FS_ENUM, conversionID: SIG_KNX_SM_IU_S_MODE_AUTO, conversionInverted: true);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_C_VENT_FS_SCALING, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_S_VENT_FS_SCALING, conversionID: SIG_KNX_SM_IU_S_MODE_HEAT, conversionInverted: true);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_C_VENT_FS_LOW, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_S_VENT_FS_LOW, conversionID: 3, conversionInverted: true);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_C_VENT_FS_HIGH, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_S_VENT_FS_HIGH, conversionID: 4, conversionInverted: true);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_C_VENT_FS_TURBO, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_SCALE, SIG_KNX_SM_IU_S_VENT_FS_TURBO, conversionID: 7, conversionInverted: true);
            }
            // These are the last objects for an IU unit. Their order matches the final first-pass
            // block.
            if (unit.Type == SmUnitType.IU)
            {
                // For an IU with the settings traced at the end of the first pass, this pass also
                // adds 49 objects. If the external list held 12 objects, their first ID arguments
                // run from 12 to 60.
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_S_FANSPEED_MID, SIG_KNX_SM_IU_C_WINDFREE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_S_FANSPEED_MID, SIG_KNX_SM_IU_S_WINDFREE, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_MID, SIG_KNX_SM_IU_C_AIRCLEAN, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_MID, SIG_KNX_SM_IU_S_AIRCLEAN, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, false, SIG_KNX_SM_IU_C_FANSPEED_HIGH, SIG_KNX_SM_IU_C_360CST, conversionID: -1);
                mExternal.CreateSMObject(signalID++, signalID, unit.Index, false, true, true, SIG_KNX_SM_IU_C_FANSPEED_HIGH, SIG_KNX_SM_IU_S_360CST, conversionID: -1);
            }
        }

        #endregion Methods
    }
}
