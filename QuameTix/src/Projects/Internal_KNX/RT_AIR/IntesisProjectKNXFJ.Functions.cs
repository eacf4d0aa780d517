/*
 * Builds the KNX communication objects and their paired FJ mapping objects for outdoor units and
 * for the gateway-wide signals, and rebuilds both lists while keeping the user's settings. Each
 * KNX object gets its name, DPT and allowed-value text from lookups keyed by indoor index, outdoor
 * index and signal number, and its active state, address and flags from AddressesStorer when an
 * entry is stored there. The create methods advance a KNX counter and an FJ counter in step, so
 * position i in mInternal.KnxObjects and in mExternal.FjObjects describes the same signal. The
 * recreate methods take snapshots of both lists and call InitializeUnitsConfig. They then find
 * each old signal again through its FJ object and copy the enabled state, addresses and the Ri, U
 * and T flags onto the KNX object at the same position.
 */
using System.Collections.Generic;
using System.Linq;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.KNX;


namespace QuameTix.Projects.Internal_KNX.RT_AIR
{
    public partial class JalvirixProjectKNXFJ_RT : IntesisProject
    {
        #region IUS+OUS
        /// <summary>
        /// Creates the six outdoor-unit KNX objects (signals 0..5) and their six FJ mappings for
        /// one unit. With configID == -1 both numberings start at the end of their lists. Otherwise
        /// both start at configID, which then has to be the same free position in
        /// mInternal.KnxObjects and mExternal.FjObjects.
        /// </summary>
        void CreateOutdoorSignalsWithParams(FjAirUnit newUnit, OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePos, Common_classes.Functionallity.Specific.TempSensor knxTempSensor, int configID = -1)
        {

            //Create Corresponding KNX Objects
            int idxConfigOffset;
            // Running position for the KNX objects. The six calls below take consecutive values
            // from it.
            int idxKNXObjIU;
            if (configID == -1)
            {
                // Count is the first free position, so with no configID the new objects go after
                // all existing ones.
                idxKNXObjIU = mInternal.KnxObjects.Count;
            }
            else
            {
                // With configID the six objects take configID..configID+5, so the caller has to
                // reserve all six positions, not only the first.
                idxKNXObjIU = configID;
            }
            // newUnit.Index keys both the KNX lookups below and the FJ mappings further down,
            // where it is the third argument of every CreateFJObject call.
            int idx = newUnit.Index;
            // The unit index goes in the ouIndex slot and idxUnit stays -1, so the name,
            // allowed-values and address lookups take their outdoor/AC branch (ouIndex != -1)
            // rather than the indoor or general one.
            CreateKNXFJObject(-1, idx, idxKNXObjIU++, 0, false, true, 0, false, false, 5);
            // isStatus picks the default flags in SetFlagsFromUnit. Signals 0 and 2 are created as
            // control objects (W only), and signals 1, 3, 4 and 5 as status objects (T and R).
            // Outdoor objects are neither virtual nor general.
            CreateKNXFJObject(-1, idx, idxKNXObjIU++, 1, true, true, 0, false, false, -1);
            CreateKNXFJObject(-1, idx, idxKNXObjIU++, 2, false, true, 0, false, false, -1);
            CreateKNXFJObject(-1, idx, idxKNXObjIU++, 3, true, true, 0, false, false, -1);
            CreateKNXFJObject(-1, idx, idxKNXObjIU++, 4, true, true, 0, false, false, -1);
            // The last call uses the index without incrementing it, so the counter ends on the
            // last object created. For example, with 12 existing objects the indices are 12..17.
            CreateKNXFJObject(-1, idx, idxKNXObjIU, 5, true, true, 0, false, false, -1);


            // The FJ numbering starts from its own list length. With configID == -1 the KNX and FJ
            // positions line up only if both lists had the same length on entry, because the
            // restore methods use one index for both lists.
            if (configID == -1)
            {
                idxConfigOffset = mExternal.FjObjects.Count;
            }
            else
            {
                idxConfigOffset = configID;
            }


            //Create Corresponding FJ Mappings
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, idx, false, true, false, 0, 0);
            // Signal 1, the capacity-save status, is the only outdoor mapping with a conversion: the
            // capacity-save table read back inverted.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, idx, false, true, true, 1, 1, false, (int)ConversionStateID.FJError_R, true);
            // C# evaluates arguments left to right, so the first two arguments both receive the
            // current position and the counter advances afterwards. At position 20 both are 20,
            // and the next call gets 21.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, idx, false, true, false, 2, 2);
            // The third flag follows the KNX isStatus split above: false for signals 0 and 2, true
            // for 1, 3, 4 and 5.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, idx, false, true, true, 3, 3);
            // From here the two trailing numbers differ. KNX signals 4 and 5 map to FJ signals 6
            // and 7, so FJ signals 4 and 5 get no outdoor mapping.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, idx, false, true, true, 6, 4);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset, idx, false, true, true, 7, 5);
        }


        /// <summary>
        /// Creates the gateway-wide signals, which are not tied to an indoor or outdoor unit. Both
        /// unit indices are -1, so every lookup goes to the General branch.
        /// </summary>
        private void CreateGeneralSignalsWithParams(OperatingMode opModeConfig, int configID = -1) //General, not IU or OU
        {
            int idxConfigOffset;
            // Running position for the general KNX objects. It is filled in the same
            // append-or-configID way as for the outdoor ones.
            int idxKNXObjTemp;

            if (configID == -1)
            {
                idxKNXObjTemp = mInternal.KnxObjects.Count;
            }
            else
            {
                idxKNXObjTemp = configID;
            }
            // General signals 0 and 4..10 are created as control objects, and 1, 2 and 3 as status
            // objects. All of them are virtual and general, unlike the outdoor ones.
            CreateKNXFJObject(-1, -1, idxKNXObjTemp++, 0, false, true, 0, true, true, -1);
            CreateKNXFJObject(-1, -1, idxKNXObjTemp++, 1, true, true, 0, true, true, -1);

            CreateKNXFJObject(-1, -1, idxKNXObjTemp++, 2, true, true, 0, true, true, -1);
            CreateKNXFJObject(-1, -1, idxKNXObjTemp++, 3, true, true, 0, true, true, -1);
            CreateKNXFJObject(-1, -1, idxKNXObjTemp++, 4, false, true, 0, true, true, -1);

            // At most one of general signals 5 and 6 is created, depending on the operating-mode
            // DPT. If the DPT is neither of the two checked here, neither is created and the later
            // objects move down one index.
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                CreateKNXFJObject(-1, -1, idxKNXObjTemp++, 5, false, true, 0, true, true, (int)ConversionStateID.State2String);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                CreateKNXFJObject(-1, -1, idxKNXObjTemp++, 6, false, true, 0, true, true, (int)ConversionStateID.State5String);
            }

            // Signals 7..10 are always created, after the optional operating-mode object.
            CreateKNXFJObject(-1, -1, idxKNXObjTemp++, 7, false, true, 0, true, true, (int)ConversionStateID.StateAutoMHLStore);
            CreateKNXFJObject(-1, -1, idxKNXObjTemp++, 8, false, true, 0, true, true, SIG_KNX_FJ_IU_C_FANSPEEDMH_SCALE);
            CreateKNXFJObject(-1, -1, idxKNXObjTemp++, 9, false, true, 0, true, true, -1);
            // The counter stops on the last object. With a matching DPT ten objects are made
            // (signals 0..4, one of 5 or 6, and 7..10), so from 30 existing objects they occupy
            // 30..39. With neither DPT only nine are made, at 30..38.
            CreateKNXFJObject(-1, -1, idxKNXObjTemp, 10, false, true, 0, true, true, (int)ConversionStateID.StateOkNok);

            if (configID == -1)
            {
                idxConfigOffset = mExternal.FjObjects.Count;
            }
            else
            {
                idxConfigOffset = configID;
            }


            //Create Corresponding FJ Mappings
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 0, 0);
            // The -1 unit argument and the first flag set to true set these mappings apart from
            // the outdoor ones, which pass the unit index and false. The third flag again follows
            // isStatus: it is true only for signals 1, 2 and 3.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, true, 1, 1);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, true, 2, 2);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, true, 3, 3);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 4, 4);

            // This choice must match the KNX branch above so that KNX and FJ objects stay aligned
            // one to one. Both DPT variants map to FJ signal 5, and only the KNX signal index
            // differs.
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 5, 5);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 5, 6);
            }
            // General KNX signals 7 and 8 both map to FJ signal 6: one as an enumerated fan speed,
            // one as the auto-fan setting.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 6, 7);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 6, 8);
            // After the shared FJ signals 5 and 6, the FJ numbering lags KNX by two: KNX 9 maps to
            // FJ 7, and KNX 10 maps to FJ 8.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 7, 9);
            // Counting the mappings gives ten or nine, the same as the KNX objects above, so both
            // lists grow by the same amount in this method.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset, -1, true, true, false, 8, 10);
        }

        /// <summary>
        /// Builds one KNX object whose ID and position are both idxConfigOffset. Stored user
        /// settings (active state, address, extra address, flags) take precedence over the defaults
        /// given here.
        /// </summary>
        void CreateKNXFJObject(int idxUnit, int ouIndex, int idxConfigOffset, int idxSignal, bool isStatus, bool enabled, int updateGA, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            bool _enable = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, idxUnit, ouIndex, -1);
            // The DPT, the signal name used as the object comment and the allowed-values text
            // depend only on the two unit indices and the signal number, never on stored settings.
            string _dpt = GetDPTString(idxUnit, ouIndex, idxSignal);
            string _comment = GetSignalName(idxUnit, ouIndex, idxSignal);

            // A stored address wins over the default group address for this unit and signal.
            string _sendingGA = GetSendingGAFromUnit(idxUnit, idxSignal, ouIndex);
            // The extra address defaults to an empty string when nothing is stored for this signal
            // and unit.
            string _extraGA = AddressesStorer.GetAddressExtraFromUnit("", idxSignal, idxUnit, ouIndex, -1, true);


            string _allowedValues = GetAllowedValues(idxUnit, ouIndex, idxSignal);
            // Flags come from the same storer entry as the address. isStatus only matters when
            // that entry has no flags.
            SetFlagsFromUnit(isStatus, idxUnit, idxSignal, ouIndex, out bool _u, out bool _t, out bool _ri, out bool _w, out bool _r);

            // Both position and ID are idxConfigOffset, so the caller's counter alone decides
            // where the object lands. conversionID and conversionInverted are passed through
            // unchanged.
            mInternal.CreateKNXObject(idxConfigOffset, idxConfigOffset, _dpt, _comment, _u, _t, _ri, _w, _r, _enable, 3, 0, updateGA, _sendingGA, _extraGA, true, isVirtual, isGeneral, _allowedValues, conversionID, conversionInverted);
        }

        

        /// <summary>
        /// The stored address is used when one exists for this exact (signal, indoor, outdoor) key.
        /// Otherwise the default group address is computed.
        /// </summary>
        string GetSendingGAFromUnit(int iuIndex, int signalIdx, int ouIndex = -1)
        {
            // SetFlagsFromUnit tests the same key, so one stored entry supplies both the address
            // and the flags for a signal.
            if (AddressesStorer.Contains(signalIdx, iuIndex, ouIndex, -1, true))
            {
                return AddressesStorer.GetAddress(signalIdx, iuIndex, ouIndex);
            }
            else
            {
                // Mind the argument order: this method takes the signal before the outdoor index,
                // while GetDefaultGAValue takes the outdoor index before the signal.
                return GetDefaultGAValue(iuIndex, ouIndex, signalIdx);
            }
        }
        /// <summary>
        /// Produces the five KNX communication flags. Stored flags are parsed when present and not
        /// empty. Otherwise a status object gets T and R set, and a control object gets only W set.
        /// </summary>
        void SetFlagsFromUnit(bool isStatus, int iuIndex, int signalIdx, int ouIndex, out bool u, out bool t, out bool ri, out bool w, out bool r)
        {
            // Starting from null means that a missing entry and an entry with empty flags both
            // fall back to the defaults below.
            string _flags = null;
            if (AddressesStorer.Contains(signalIdx, iuIndex, ouIndex, -1, true))
            {
                _flags = AddressesStorer.GetAddressFlags(signalIdx, iuIndex, ouIndex);
            }
            if (string.IsNullOrEmpty(_flags))
            {
                // U and Ri are never set by default. They come only from stored flags.
                u = false; t = isStatus; ri = false; w = !isStatus; r = isStatus;
            }
            else
            {
                // Non-empty stored flags replace all five defaults, including the ones isStatus
                // would have set.
                JalvirixKnx.GetFlagsFromString(_flags, out u, out t, out ri, out w, out r);
            }
        }
        /// <summary>
        /// Text shown to the user for the values a signal accepts. The branch is chosen by the unit
        /// indices: both -1 means General, any outdoor index means AC, and anything else means
        /// indoor unit. The signal numbers must match those in GetSignalName and those passed by
        /// the create methods. An unknown index returns an empty string.
        /// </summary>
        string GetAllowedValues(int iuIndex, int ouIndex, int signalIndex)
        {
            if (iuIndex == -1 && ouIndex == -1) //General
            {
                switch (signalIndex)
                {
                    // Control and status objects of the same quantity share their text, as signals
                    // 0 and 1 do here.
                    case 0:
                        return "0-Disable energy saving, 1-Enable energy saving";
                    case 1:
                        return "0-Disable energy saving, 1-Enable energy saving";
                    case 2:
                        return "0-No error, 1-Error";
                    case 3:
                        return "0-No error, X-Error";
                    case 4:
                        return "0-Off, 1-On";
                    // Signals 5 and 6 are the two operating-mode encodings.
                    // CreateGeneralSignalsWithParams creates at most one of them, chosen by the
                    // DPT.
                    case 5:
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 6:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case 7:
                        return "1-Quiet, 2-Low, 3-Med-Low, 4-Med-High, 5-High ";
                    case 8:
                        return "1-Set auto fan; 0-Stop auto fan";
                    case 9:
                        // The setpoint range text follows the project temperature unit.
                        if (mExternal.TemperatureCelsius)
                        {
                            // Both strings describe the same limits. Cool 19 ºC is 19 × 1,8 + 32 =
                            // 66,2 ºF, Heat 17 ºC is 62,6 ºF, and the common upper bound of 30 ºC
                            // is 86 ºF.
                            return "Cool:19..30 ºC; Heat:17..30 ºC";
                        } else
                        {
                            return "Cool:66,2..86 ºF; Heat:62,6..86 ºF";
                        }
                    case 10:
                        return "0-No disabled, 1-Disabled";
                    default:
                        return "";
                }
            }
            else if (ouIndex != -1)
            {
                //AC
                switch (signalIndex)
                {
                    // Outdoor signals 0 and 1 are the capacity-save pair. The control accepts
                    // eight percentage bands, and the status reports eight single values, one per
                    // band.
                    case 0:
                        return "Thresholds (0%; 1%..40%; 41%..50%; 51%..60%; 61%..70%; 71%..80%; 81%..90%; 91%..100%)";
                    case 1:
                        return "Thresholds (0%; 40%; 50%; 60%; 70%; 80%; 90%; 100%)";
                    case 2:
                        return "0-Not forced, 1-Forced off";
                    case 3:
                        return "0-Not forced, 1-Forced off";
                    case 4:
                        return "0-No error, 1-Error";
                    case 5:
                        return "0-No error, 1-Error";
                    default:
                        return "";
                }
            }
            else //IU
            { 
                // Apart from 9 and 10, which are both controls, indoor signals 1 to 74 come in
                // pairs with an odd control and an even status (for example 3/4 operating mode),
                // and each pair shares its text.
                switch (signalIndex)
                {
                    case 0:
                        return "0-Not exist,1-Exists";
                    case 1:
                        return "0-Off,1-On";
                    case 2:
                        return "0-Off,1-On";
                    case 3:
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 4:
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 5:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case 6:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case 7:
                        return "0-Cool, 1-Heat";
                    case 8:
                        return "0-Cool, 1-Heat";
                    case 9:
                        return "0%-Off, 1%-100%-On+Heat";
                    case 10:
                        return "0%-Off, 1%-100%-On+Cool";
                    case 11:
                        return "1-Set auto mode";
                    case 12:
                        return "1-Auto mode active, 0-Auto mode not active";
                    case 13:
                        return "1-Set heat mode";
                    case 14:
                        return "1-Heat mode active, 0-Heat mode not active";
                    case 15:
                        return "1-Set cool mode";
                    case 16:
                        return "1-Cool mode active, 0-Cool mode not active";
                    case 17:
                        return "1-Set fan mode";
                    case 18:
                        return "1-Fan mode active, 0-Fan mode not active";
                    case 19:
                        return "1-Set dry mode";
                    case 20:
                        return "1-Dry mode active, 0-Dry mode not active";
                    // Signals 21..24 describe a four-speed fan and 25..28 a five-speed fan, each
                    // as an enumerated pair and a scaling pair. The scaling control takes four or
                    // five percentage bands, and the status reports in 25% or 20% steps.
                    case 21:
                        return "1-Quiet, 2-Low, 3-Med, 4-High ";
                    case 22:
                        return "1-Quiet, 2-Low, 3-Med, 4-High ";
                    case 23:
                        return "Thresholds (0%..37%; 38%..62%; 63%..87%; 88%..100%)";
                    case 24:
                        return "Thresholds (25%; 50%; 75%; 100%)";
                    case 25:
                        return "1-Quiet, 2-Low, 3-Med-Low, 4-Med-High, 5-High ";
                    case 26:
                        return "1-Quiet, 2-Low, 3-Med-Low, 4-Med-High, 5-High ";
                    case 27:
                        return "Thresholds (0%..29%; 30%..49%; 50%..69%; 70%..89%; 90%..100%)";
                    case 28:
                        return "Thresholds (20%; 40%; 60%; 80%; 100%)";
                    case 29:
                        return "1-Set fan speed low";
                    case 30:
                        return "1-Speed low active, 0-Speed low not active";
                    case 31:
                        return "1-Set fan speed med-low";
                    case 32:
                        return "1-Speed med-low active, 0-Speed med-low not active";
                    case 33:
                        return "1-Set fan speed med";
                    case 34:
                        return "1-Speed med active, 0-Speed med not active";
                    case 35:
                        return "1-Set fan speed med-high";
                    case 36:
                        return "1-Speed med-high active, 0-Speed med-high not active";
                    case 37:
                        return "1-Set fan speed high";
                    case 38:
                        return "1-Speed high active, 0-Speed high not active";
                    case 39:
                        return "1-Set fan speed quiet";
                    case 40:
                        return "1-Speed quiet active, 0-Speed quiet not active";
                    case 41:
                        return "0-Manual; 1-Auto";
                    case 42:
                        return "0-Manual; 1-Auto";
                    // Signals 43..46 are the four-position up-down vanes and 57..60 the
                    // five-position left-right vanes. They use the same band scheme as the four-
                    // and five-speed fan.
                    case 43:
                        return "1-Position 1..4-Position 4 ";
                    case 44:
                        return "1-Position 1..4-Position 4 ";
                    case 45:
                        return "Thresholds (0%..37%; 38%..62%; 63%..87%; 88%..100%)";
                    case 46:
                        return "Thresholds (25%; 50%; 75%; 100%)";
                    case 47:
                        return "1-Set pos-1 vanes U-D";
                    case 48:
                        return "1-Vanes U-D pos-1 active, 0-Vanes U-D pos-1 not active";
                    case 49:
                        return "1-Set pos-2 vanes U-D";
                    case 50:
                        return "1-Vanes U-D pos-2 active, 0-Vanes U-D pos-2 not active";
                    case 51:
                        return "1-Set pos-3 vanes U-D";
                    case 52:
                        return "1-Vanes U-D pos-3 active, 0-Vanes U-D pos-3 not active";
                    case 53:
                        return "1-Set pos-4 vanes U-D";
                    case 54:
                        return "1-Vanes U-D pos-4 active, 0-Vanes U-D pos-4 not active";
                    case 55:
                        return "0-Swing off; 1-Swing on";
                    case 56:
                        return "0-Swing off; 1-Swing on";
                    case 57:
                        return "1-Position 1..5-Position 5";
                    case 58:
                        return "1-Position 1..5-Position 5";
                    case 59:
                        return "Thresholds (0%..29%; 30%..49%; 50%..69%; 70%..89%; 90%..100%)";
                    case 60:
                        return "Thresholds (20%; 40%; 60%; 80%; 100%)";
                    case 61:
                        return "1-Set pos-1 vanes L-R";
                    case 62:
                        return "1-Vanes L-R pos-1 active, 0-Vanes L-R pos-1 not active";
                    case 63:
                        return "1-Set pos-2 vanes L-R";
                    case 64:
                        return "1-Vanes L-R pos-2 active, 0-Vanes L-R pos-2 not active";
                    case 65:
                        return "1-Set pos-3 vanes L-R";
                    case 66:
                        return "1-Vanes L-R pos-3 active, 0-Vanes L-R pos-3 not active";
                    case 67:
                        return "1-Set pos-4 vanes L-R";
                    case 68:
                        return "1-Vanes L-R pos-4 active, 0-Vanes L-R pos-4 not active";
                    case 69:
                        return "1-Set pos-5 vanes L-R";
                    case 70:
                        return "1-Vanes L-R pos-5 active, 0-Vanes L-R pos-5 not active";
                    case 71:
                        return "0-Swing off; 1-Swing on";
                    case 72:
                        return "0-Swing off; 1-Swing on";
                    // Signals 73..75 share one range. Signal 76 only shows the unit.
                    case 73:
                    case 74:
                    case 75:
                        if (mExternal.TemperatureCelsius)
                        {
                            return "0..63,5 ºC";
                        }
                        else
                        {
                            // 0 ºC is 32 ºF and 63,5 × 1,8 + 32 = 146,3 ºF, so both strings give
                            // the same range.
                            return "32..146,3 ºF";
                        }
                    case 76:
                        if (mExternal.TemperatureCelsius)
                        {
                            return "ºC";
                        }
                        else
                        {
                            return "ºF";
                        }
                    case 77:
                        return "0-No error, 1-Error";
                    case 78:
                        return "0-No Error, X-Error";
                    case 79:
                        return "0-Off,1-On";
                    case 80:
                        return "0-Normal, 1-Alarm";
                    case 81:
                        return "0-No reset, 1-Reset";
                    case 82:
                        return "0-No disabled, 1-Disabled";
                    case 83:
                        return "0-No disabled, 1-Disabled";
                    case 84:
                        return "0-No disabled, 1-Disabled";
                    case 85:
                        return "0-No disabled, 1-Disabled";
                    case 86:
                        return "0-No disabled, 1-Disabled";
                    case 87:
                        return "0-No disabled, 1-Disabled";
                    case 88:
                        return "0-No disabled, 1-Disabled";
                    case 89:
                        return "0-No disabled, 1-Disabled";
                    case 90:
                        return "0 - Thermostat on, 1 - Thermostat off";
                    case 91:
                        return "0 - Thermostat on, 1 - Thermostat off";
                    // The consumption signals 92..100 all show the energy unit chosen for the
                    // consumption meter.
                    case 92:
                    case 93:
                    case 94:
                    case 95:
                    case 96:
                    case 97:
                    case 98:
                    case 99:
                    case 100:
                        // Any meter unit other than KWH shows as Wh.
                        if (mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH)
                        {
                            return "kWh";
                        }
                        else
                        {
                            return "Wh";
                        }

                    default:
                        return "";
                }
            }
        }

        #endregion


        #region UNITS CONFIG
        
        /// <summary>
        /// Takes the first entry in defaultGAList that matches indoor, outdoor and signal. If there
        /// is none, it falls back to the computed default.
        /// </summary>
        string GetKNXAddressInOrder(int iuIndex, int signalIdx, int ouIndex = -1)
        {
            // Only defaultGAList and the computed default are used here. Unlike
            // GetSendingGAFromUnit, stored user addresses are not consulted. FindIndex returns the
            // first match, so a later duplicate entry for the same key is never reached.
            int i = defaultGAList.FindIndex(x => x.IU == iuIndex && x.OU == ouIndex && x.signalIdx == signalIdx);
            if (i != -1)
            {
                return defaultGAList[i].groupAddress;
            }
            else
            {
                return GetDefaultGAValue(iuIndex, ouIndex, signalIdx);
            }
        }

        /// <summary>
        /// Signal display name. It uses the same branch rules and signal numbering as
        /// GetAllowedValues. Temperature names include the current unit symbol.
        /// </summary>
        string GetSignalName(int iuIndex, int ouIndex, int signalIndex)
        {
            // The unit symbol is worked out once per call, whichever branch is taken, and is used
            // only in the temperature names.
            string _tempUnit = mExternal.TemperatureCelsius ? "ºC" : "ºF";
            if (iuIndex == -1 && ouIndex == -1) //General
            {
                switch (signalIndex)
                {
                    case 0:
                        return "Control_Gateway ES";
                    case 1:
                        return "Status_Gateway ES";
                    case 2:
                        return "Status_Gateway error";
                    case 3:
                        return "Status_Gateway error code";
                    case 4:
                        return "On/Off (all units)";
                    // Names 5 and 6 are the same because they are the two encodings of one
                    // operating-mode object, and only one of them is created.
                    case 5:
                        return "Operating mode (all units)";
                    case 6:
                        return "Operating mode (all units)";
                    case 7:
                        return "Fan speed (all units)";
                    case 8:
                        return "Fan speed AUTO (all units)";
                    case 9:
                        return "Temperature setpoint (" + _tempUnit + ") (all units)";
                    case 10:
                        return "Remote control disablement";
                    default:
                        return "";
                }
            }
            else if (ouIndex != -1)
            {
                //AC
                switch (signalIndex)
                {
                    case 0:
                        return "Control_Capacity save";
                    case 1:
                        return "Status_Capacity save";
                    case 2:
                        return "Control_Forced off";
                    case 3:
                        return "Status_Forced off";
                    case 4:
                        return "Status_Error";
                    case 5:
                        return "Status_Error code";
                    default:
                        return "";
                }
            }
            else
            {
                switch (signalIndex)
                {
                    case 0:
                        return "Status_Exists";
                    case 1:
                        return "Control_On/Off";
                    case 2:
                        return "Status_On/Off";
                    case 3:
                        return "Control_Operation mode";
                    case 4:
                        return "Status_Operation mode";
                    case 5:
                        return "Control_Operation mode";
                    case 6:
                        return "Status_Operation mode";
                    case 7:
                        return "Control_Mode Cool/Heat";
                    case 8:
                        return "Status_Mode Cool/Heat";
                    // Signals 9 and 10 are the only two controls in a row. Each both switches the
                    // unit and picks a mode, and per GetAllowedValues 0% means off and 1%..100%
                    // means on.
                    case 9:
                        return "Control_Heat mode&ON";
                    case 10:
                        return "Control_Cool mode&ON";
                    case 11:
                        return "Control_Auto mode";
                    case 12:
                        return "Status_Auto mode";
                    case 13:
                        return "Control_Heat mode";
                    case 14:
                        return "Status_Heat mode";
                    case 15:
                        return "Control_Cool mode";
                    case 16:
                        return "Status_Cool mode";
                    case 17:
                        return "Control_Fan mode";
                    case 18:
                        return "Status_Fan mode";
                    case 19:
                        return "Control_Dry mode";
                    case 20:
                        return "Status_Dry mode";
                    case 21:
                        return "Control_Fan speed enumerated";
                    case 22:
                        return "Status_Fan speed enumerated";
                    case 23:
                        return "Control_Fan speed scaling";
                    case 24:
                        return "Status_Fan speed scaling";
                    case 25:
                        return "Control_Fan speed enumerated";
                    case 26:
                        return "Status_Fan speed enumerated";
                    case 27:
                        return "Control_Fan speed scaling";
                    case 28:
                        return "Status_Fan speed scaling";
                    case 29:
                        return "Control_Fan speed low";
                    case 30:
                        return "Status_Fan speed low";
                    case 31:
                        return "Control_Fan speed med-low";
                    case 32:
                        return "Status_Fan speed med-low";
                    case 33:
                        return "Control_Fan speed med";
                    case 34:
                        return "Status_Fan speed med";
                    case 35:
                        return "Control_Fan speed med-high";
                    case 36:
                        return "Status_Fan speed med-high";
                    case 37:
                        return "Control_Fan speed high";
                    case 38:
                        return "Status_Fan speed high";
                    case 39:
                        return "Control_Fan speed quiet";
                    case 40:
                        return "Status_Fan speed quiet";
                    case 41:
                        return "Control_Fan speed Man/Auto";
                    case 42:
                        return "Status_Fan speed Man/Auto";
                    case 43:
                        return "Control_Vanes U-D enumerated";
                    case 44:
                        return "Status_Vanes U-D enumerated";
                    case 45:
                        return "Control_Vanes U-D scaling";
                    case 46:
                        return "Status_Vanes U-D scaling";
                    case 47:
                        return "Control_Vanes U-D pos-1";
                    case 48:
                        return "Status_Vanes U-D pos-1";
                    case 49:
                        return "Control_Vanes U-D pos-2";
                    case 50:
                        return "Status_Vanes U-D pos-2";
                    case 51:
                        return "Control_Vanes U-D pos-3";
                    case 52:
                        return "Status_Vanes U-D pos-3";
                    case 53:
                        return "Control_Vanes U-D pos-4";
                    case 54:
                        return "Status_Vanes U-D pos-4";
                    case 55:
                        return "Control_Vanes U-D swing";
                    case 56:
                        return "Status_Vanes U-D swing";
                    case 57:
                        return "Control_Vanes L-R enumerated";
                    case 58:
                        return "Status_Vanes L-R enumerated";
                    case 59:
                        return "Control_Vanes L-R scaling";
                    case 60:
                        return "Status_Vanes L-R scaling";
                    case 61:
                        return "Control_Vanes L-R pos-1";
                    case 62:
                        return "Status_Vanes L-R pos-1";
                    case 63:
                        return "Control_Vanes L-R pos-2";
                    case 64:
                        return "Status_Vanes L-R pos-2";
                    case 65:
                        return "Control_Vanes L-R pos-3";
                    case 66:
                        return "Status_Vanes L-R pos-3";
                    case 67:
                        return "Control_Vanes L-R pos-4";
                    case 68:
                        return "Status_Vanes L-R pos-4";
                    case 69:
                        return "Control_Vanes L-R pos-5";
                    case 70:
                        return "Status_Vanes L-R pos-5";
                    case 71:
                        return "Control_Vanes L-R swing";
                    case 72:
                        return "Status_Vanes L-R swing";
                    case 73:
                        return "Control_Temperature setpoint (" + _tempUnit + ")";
                    case 74:
                        return "Status_Temperature setpoint (" + _tempUnit + ")";
                    case 75:
                        return "Status_AC Ambient temperature (" + _tempUnit + ")";
                    // Signal 76 is the only temperature control without a range, which matches
                    // GetAllowedValues giving it just the unit symbol.
                    case 76:
                        return "Control_KNX ambient temperature (" + _tempUnit + ")";
                    case 77:
                        return "Status_Unit error";
                    case 78:
                        return "Status_Unit error code";
                    case 79:
                        return "Status_Emergency";
                    case 80:
                        return "Status_FilterSign";
                    case 81:
                        return "Control_FilterReset";
                    case 82:
                        return "Control_Remote control disablement (all)";
                    case 83:
                        return "Status_Remote control disablement (all)";
                    case 84:
                        return "Control_On/Off Remote control disablement";
                    case 85:
                        return "Status_On/Off Remote control disablement";
                    case 86:
                        return "Control_Mode Remote control disablement";
                    case 87:
                        return "Status_Mode Remote control disablement";
                    case 88:
                        return "Control_Setpoint Remote control disablement";
                    case 89:
                        return "Status_Setpoint Remote control disablement";
                    case 90:
                        return "Control_Thermostat off";
                    case 91:
                        return "Status_Thermostat off";
                    // Consumption signals 92..100 are all status objects: yesterday, today and
                    // total, first overall, then for heat, then for cool.
                    case 92:
                        return "Status_Consumption Yesterday";
                    case 93:
                        return "Status_Consumption Today";
                    case 94:
                        return "Status_Consumption Total";
                    case 95:
                        return "Status_Consumption Yesterday Heat";
                    case 96:
                        return "Status_Consumption Today Heat";
                    case 97:
                        return "Status_Consumption Total Heat";
                    case 98:
                        return "Status_Consumption Yesterday Cool";
                    case 99:
                        return "Status_Consumption Today Cool";
                    case 100:
                        return "Status_Consumption Total Cool";
                    default:
                        return "";
                }
            }
        }
        public override bool NeedRecreateSignals(System.Version projVersion)
        {
            if ((projVersion == new System.Version("0.0.0.0")) || (projVersion < JalvirixUtils.VersioningUtils.GetSWVersion()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The sender holds the old unit list and e.Args[0] holds the new one. Units are copied
        /// into a new list before conversions and signals are rebuilt from them.
        /// </summary>
        void RecreateSignalsFromLegacy(object sender, MyEventArgs e)
        {
            // Both casts throw InvalidCastException if the sender or e.Args[0] is not a
            // List<FjAirUnit>.
            var oldUnits = ((List<FjAirUnit>)sender);
            var newUnits = (List<FjAirUnit>)e.Args[0];
            // mExternal.AirUnits gets a new list filled with new FjAirUnit instances built from
            // newUnits, so it does not share the list object passed in e.Args[0].
            mExternal.AirUnits = new List<FjAirUnit>();
            foreach (FjAirUnit item in newUnits)
            {
                mExternal.AirUnits.Add(new FjAirUnit(item));
            }
            // Conversions are set up before the object lists are rebuilt, in the same order
            // RecreateSignals uses.
            InitializeConversions();

            // The snapshot has to be taken before InitializeUnitsConfig, which rebuilds both
            // object lists. Without it, the user's settings would be lost.
            List<KnxComObject> _userKNXObjects = mInternal.KnxObjects.ToList();
            List<FJObject> _userFJObjects = mExternal.FjObjects.ToList();
            InitializeUnitsConfig();
            // The restore searches newUnits, not the instances in mExternal.AirUnits, and compares
            // the found unit's Index with the AirUnitID of the rebuilt FJ objects. Each unit's
            // Index therefore has to be the same in both.
            RestoreUserConfigLegacy(_userKNXObjects, _userFJObjects, oldUnits, newUnits);
        }

        /// <summary>
        /// Reapplies user settings after units have changed. Each old FJ object's unit is found
        /// again by matching description, enabled state, refrigerant ID, unit ID and indoor flag.
        /// _userKNXObjects[i] and _userFJObjects[i] must describe the same signal, so the two lists
        /// need the same order and a length no smaller than the KNX list.
        /// </summary>
        void RestoreUserConfigLegacy(List<KnxComObject> _userKNXObjects, List<FJObject> _userFJObjects, List<FjAirUnit> oldUnits, List<FjAirUnit> newUnits)
        {
            // The loop runs over the KNX snapshot and reads the FJ snapshot at the same position.
            for (int i = 0; i < _userKNXObjects.Count; i++)
            {
                FjAirUnit oldUnit;
                FjAirUnit newUnit = null;
                // An AirUnitID of -1 marks a general signal. It skips the unit lookup and leaves
                // newUnit null.
                int unitId = _userFJObjects[i].AirUnitID;
                if (unitId != -1)
                {
                    // AirUnitID is used as a position in oldUnits, so it must be a valid index
                    // there.
                    oldUnit = oldUnits[unitId];
                    // Find returns the first unit with all five fields equal, so among identical
                    // units the earliest wins. With no match, newUnit stays null.
                    newUnit = newUnits.Find(x => (x.Description == oldUnit.Description) && (x.Enabled == oldUnit.Enabled) && (x.RefrigID == oldUnit.RefrigID) &&
                                            (x.UnitID == oldUnit.UnitID) && (x.IsIndoor == oldUnit.IsIndoor));
                }

                int index = -1;
                if (newUnit != null)
                {
                    // Besides the unit and both signal indices, the indoor flag must match. This
                    // keeps an indoor and an outdoor signal with the same numbers on the same unit
                    // ID apart.
                    index = mExternal.FjObjects.FindIndex(x => (x.AirUnitID == newUnit.Index) && (x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex) && (x.SignalIndex == _userFJObjects[i].SignalIndex) && (x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal));
                }
                else
                {
                    // If no matching new unit is found, the old unit ID is tried as is. General
                    // signals (ID -1) always take this path.
                    index = mExternal.FjObjects.FindIndex(x => (x.AirUnitID == _userFJObjects[i].AirUnitID) && (x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex) && (x.SignalIndex == _userFJObjects[i].SignalIndex) && (x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal));
                }
                if (index != -1)
                {
                    // The same index is used in KnxObjects and FjObjects, which assumes the
                    // rebuilt lists are aligned. Only Enabled, addresses, Ri, U and T are carried
                    // over. W, R and everything else keep their rebuilt values.
                    KnxComObject objFinal = new KnxComObject(mInternal.KnxObjects[index]);
                    objFinal.Enabled = _userKNXObjects[i].Enabled;
                    objFinal.SendingGA = _userKNXObjects[i].SendingGA;
                    objFinal.ListeningGAList = _userKNXObjects[i].ListeningGAList;
                    objFinal.Ri = _userKNXObjects[i].Ri;
                    objFinal.U = _userKNXObjects[i].U;
                    objFinal.T = _userKNXObjects[i].T;
                    // Rebuilt objects that no old entry matches keep their rebuilt values. If two
                    // old entries reach the same position, the later one in the loop wins.
                    mInternal.KnxObjects[index] = objFinal;
                }
            }
        }
        /// <summary>
        /// Rebuilds all signals and then restores user settings by matching unit ID and signal
        /// indices.
        /// </summary>
        public override void RecreateSignals(System.Version projVersion)
        {
            // Conversions come first, then the snapshot, then the rebuild. The snapshot has to be
            // taken before InitializeUnitsConfig rebuilds the lists.
            InitializeConversions();
            // ToList gives a separate list holding the same object references, so changes
            // InitializeUnitsConfig makes to the list itself leave the snapshot intact.
            List<KnxComObject> _userKNXObjects = mInternal.KnxObjects.ToList();
            List<FJObject> _userFJObjects = mExternal.FjObjects.ToList();
            InitializeUnitsConfig();
            // Old AirUnitIDs are compared directly with the rebuilt ones. A unit that moved to
            // another index gets the settings of whatever unit now holds its old index.
            RestoreUserConfig(_userKNXObjects, _userFJObjects);
            
        }
        /// <summary>
        /// Same as RecreateSignals, but without reinitializing conversions.
        /// </summary>
        void InitializeAndRestore()
        {
            // Conversions are left as they are here, so they have to be initialized before this
            // runs.
            List<KnxComObject> _userKNXObjects = mInternal.KnxObjects.ToList();
            List<FJObject> _userFJObjects = mExternal.FjObjects.ToList();
            InitializeUnitsConfig();
            RestoreUserConfig(_userKNXObjects, _userFJObjects);
        }
        /// <summary>
        /// Matches by AirUnitID, SignalSpecIndex and SignalIndex only. Unlike the legacy restore,
        /// the indoor flag is not compared, so the first match wins. Signals with no match in the
        /// rebuilt list are dropped. The same KNX/FJ list alignment rules apply as in the legacy
        /// restore.
        /// </summary>
        void RestoreUserConfig(List<KnxComObject> _userKNXObjects, List<FJObject> _userFJObjects)
        {
            for (int i = 0; i < _userKNXObjects.Count; i++)
            {
                // For an old entry with AirUnitID 2, SignalSpecIndex 3 and SignalIndex 4, the
                // first rebuilt FJ object with those three values gives the position. With none,
                // index is -1 and the entry is skipped.
                int index = mExternal.FjObjects.FindIndex(x => (x.AirUnitID == _userFJObjects[i].AirUnitID) && (x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex) && (x.SignalIndex == _userFJObjects[i].SignalIndex));
                if (index != -1)
                {
                    KnxComObject objFinal = new KnxComObject(mInternal.KnxObjects[index]);
                    objFinal.Enabled = _userKNXObjects[i].Enabled;
                    objFinal.SendingGA = _userKNXObjects[i].SendingGA;
                    objFinal.ListeningGAList = _userKNXObjects[i].ListeningGAList;
                    objFinal.Ri = _userKNXObjects[i].Ri;
                    objFinal.U = _userKNXObjects[i].U;
                    objFinal.T = _userKNXObjects[i].T;
                    // As in the legacy restore, only Enabled, addresses, Ri, U and T are carried
                    // over, and a later old entry overwrites an earlier one at the same position.
                    mInternal.KnxObjects[index] = objFinal;
                }
            }
        }
        #endregion
    }
}
