/*
 * Builds the KNX communication objects and the matching ME objects for a KNX-to-ME gateway
 * project, and answers the grid, form and diagnostic hooks of the base project.
 * CreateErrorSignalsWithParams fills both tables for one controller: it makes KNX objects through
 * CreateKNXMEObject and makes ME objects directly through mExternal.CreateMEObject.
 * CreateKNXMEObject gathers DPT text, name, sending and listening addresses, allowed values and
 * flags, then hands them to mInternal.CreateKNXObject. For addresses and flags, a record stored in
 * AddressesStorer takes priority, and computed defaults are the fallback. Grid columns are shared:
 * internal protocol columns come first, and external columns follow, offset by
 * mInternal.ColumnsCount.
 */
using QuameTix.Common_classes.Models;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.ME;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe_RT : IntesisProject
    {
        /// <summary>
        /// Create com objects for unit error signals and ME signals
        /// </summary>
        /// <param name="g50"></param>
        /// <param name="configID"></param>
        void CreateErrorSignalsWithParams(MeController g50, int configID = -1)
        {
            // When configID is -1, the new KNX objects are appended after the existing ones.
            // Otherwise numbering starts at configID. Each loop post-increments the counter, so
            // the objects get consecutive indices.
            int configStartIdx = configID == -1 ? mInternal.KnxObjects.Count : configID;
            int gaIdx;

            #region Control signals

            // Unit objects keyed as indoor units: gaIdx runs from 1 up to and including the
            // constant, with signal index 0, write-style flags by default (isStatus false) and
            // enabled true.
            for (gaIdx = 1; gaIdx <= SIG_KNX_ME_C_FANSPEED_ENUM3; gaIdx++)
            {
                // With ten arguments ending in a bool, only the overload with isIndoor matches,
                // because the group overload's tenth parameter is an int conversionID.
                CreateKNXMEObject(gaIdx, g50.Index, 0, configStartIdx++, false, true, 0, false, false, true);
            }

            // Second range, both ends inclusive; the same call with isIndoor false, so gaIdx is
            // used as the fcu ID instead of the indoor ID.
            for (gaIdx = SIG_KNX_ME_S_FANSPEED_ENUM3; gaIdx <= SIG_KNX_ME_C_SPOINT_DIS; gaIdx++)
            {
                // Same arguments as the first loop except isIndoor, so AddressesStorer keys these
                // objects by fcu ID rather than by indoor ID.
                CreateKNXMEObject(gaIdx, g50.Index, 0, configStartIdx++, false, true, 0, false, false, false);
            }

            #endregion

            #region ME signals

            // ME numbering restarts on its own table: it appends after existing ME objects, or
            // starts at configID, so one configID seeds both tables at the same index.
            configStartIdx = configID == -1 ? mExternal.MeObjects.Count : configID;

            // The ME loops start at 0 and stop before the bound, while the KNX loops start at 1
            // inclusive. If the bound were 3, for example, the KNX loop creates gaIdx 1, 2, 3 and
            // this loop creates 0, 1, 2, giving three objects each.
            for (gaIdx = 0; gaIdx < SIG_KNX_ME_C_FANSPEED_ENUM3; gaIdx++)
            {
                // C# evaluates arguments left to right, so the first argument receives the current
                // value, the second receives the same value, and only then does the counter
                // advance by one.
                mExternal.CreateMEObject(configStartIdx,
                    configStartIdx++,
                    -1,
                    g50.Index,
                    gaIdx,
                    true,
                    false,
                    true,
                    true,
                    0, 0);
            }

            // Same signal range as the loop above, continued up to the second bound; the sixth
            // argument is false here instead of true.
            for (gaIdx = SIG_KNX_ME_C_FANSPEED_ENUM3; gaIdx < SIG_KNX_ME_C_SPOINT_DIS; gaIdx++)
            {
                mExternal.CreateMEObject(configStartIdx,
                    configStartIdx++,
                    -1,
                    g50.Index,
                    gaIdx,
                    false,
                    false,
                    true,
                    true,
                    0, 0);
            }

            #endregion
        }

        /// <summary>
        /// Create KNX com objects for different types (InitializeKNXTables)
        /// </summary>
        /// <param name="groupIdx"></param>
        /// <param name="g50Index"></param>
        /// <param name="idxSignal"></param>
        /// <param name="idxConfigOffset"></param>
        /// <param name="isStatus"></param>
        /// <param name="enabled"></param>
        /// <param name="updateGA"></param>
        /// <param name="isVirtual"></param>
        /// <param name="isGeneral"></param>
        /// <param name="isIndoor"></param>
        /// <param name="conversionID"></param>
        /// <param name="conversionInverted"></param>
        void CreateKNXMEObject(int groupIdx, int g50Index, int idxSignal, int idxConfigOffset,
            bool isStatus, bool enabled, int updateGA, bool isVirtual, bool isGeneral, bool isIndoor,
            int conversionID = -1, bool conversionInverted = false)
        {
            // Exactly one of the two IDs carries groupIdx and the other is -1. AddressesStorer
            // uses this split to tell an indoor-unit record from an fcu record.
            int indoorID = isIndoor ? groupIdx : -1, fcuID = isIndoor ? -1 : groupIdx;

            // The active state is looked up by signal, indoor ID, fcu ID and controller, with the
            // enabled argument passed along to the lookup.
            bool isActive = AddressesStorer.GetActiveFromUnit(
                enabled, idxSignal, indoorID, fcuID, g50Index);

            // isErrorCode is true, so GetDPTString returns the 2-byte signed DPT for every object
            // created by this overload, whatever idxSignal is.
            string dptstr = GetDPTString(idxSignal, false, true);
            string name = GetSignalName(idxSignal, false, groupIdx, isIndoor);

            // Passing groupIndex -1 and groupIdx as unitSignal makes GetSendingGAFromMEUnit derive
            // the same indoor/fcu split as above. A groupIdx of -1 would instead be treated as the
            // group path with both IDs -1.
            string address = GetSendingGAFromMEUnit(g50Index, idxSignal,
                -1, groupIdx, isIndoor);
            // The listening address comes from the stored extra field for the same key, with an
            // empty string supplied to the call.
            string idName = AddressesStorer.GetAddressExtraFromUnit(
                "", idxSignal, indoorID, fcuID, g50Index, true);
            string possibleValues = GetAllowedValues(groupIdx, idxSignal, true);

            // Flags use the same unit key, so a stored flags string for this unit overrides the
            // isStatus-based defaults.
            SetFlagsFromMEUnit(isStatus, -1, idxSignal, g50Index,
                out bool usesExtended, out bool transmit, out bool read, out bool write, out bool response,
                groupIdx, isIndoor);

            // The configuration index is passed twice. Priority 3, type 0 and isFixed true are
            // constants for every object made here.
            mInternal.CreateKNXObject(idxConfigOffset,
                idxConfigOffset,
                dptstr,
                name,
                usesExtended,
                transmit,
                read,
                write,
                response,
                isActive,
                priority: 3,
                type: 0,
                updateGA: updateGA,
                sendingAddress: address,
                listeningAddress: idName,
                isFixed: true,
                isVirtual: isVirtual,
                isGeneral: isGeneral,
                allowedValues: possibleValues,
                conversionID: conversionID,
                conversionInverted: conversionInverted);
        }

        /// <summary>
        /// Create KNX com objects for ME signals (InitializeKNXTableForME)
        /// </summary>
        /// <param name="groupIdx"></param>
        /// <param name="g50Index"></param>
        /// <param name="idxSignal"></param>
        /// <param name="idxConfigOffset"></param>
        /// <param name="isStatus"></param>
        /// <param name="enabled"></param>
        /// <param name="updateGA"></param>
        /// <param name="isVirtual"></param>
        /// <param name="isGeneral"></param>
        /// <param name="conversionID"></param>
        /// <param name="conversionInverted"></param>
        /// <summary>
        /// Group signal with the defaults of the group tables: no update, neither virtual nor
        /// general, no conversion.
        /// </summary>
        void CreateKNXMEObject(int groupIdx, int g50Index, int idxSignal, int idxConfigOffset,
            bool isStatus = false, bool enabled = true)
        {
            // With nine arguments, only the group overload (no isIndoor) matches, so this call
            // never reaches the indoor/fcu variant.
            CreateKNXMEObject(groupIdx, g50Index, idxSignal, idxConfigOffset, isStatus, enabled, 0, false, false);
        }

        void CreateKNXMEObject(int groupIdx, int g50Index, int idxSignal, int idxConfigOffset,
            bool isStatus, bool enabled, int updateGA, bool isVirtual, bool isGeneral,
            int conversionID = -1, bool conversionInverted = false)
        {
            // Group objects use groupIdx as the indoor key with no fcu ID. A groupIdx of -1 marks
            // a controller-wide (general) signal.
            bool isActive = AddressesStorer.GetActiveFromUnit(
                enabled, idxSignal, groupIdx, -1, g50Index);

            // groupIdx -1 selects the general DPT table. Otherwise idxSignal is looked up in the
            // per-group table, and any index without a case gives an empty string.
            string dptstr = GetDPTString(idxSignal, groupIdx == -1, false);
            string name = GetSignalName(idxSignal, groupIdx == -1, -1);

            // unitSignal is left at -1, so the lookup key is indoor = groupIdx and fcu = -1,
            // matching the active-state lookup above.
            string address = GetSendingGAFromMEUnit(g50Index, idxSignal,
                groupIdx, -1);
            string idName = AddressesStorer.GetAddressExtraFromUnit(
                "", idxSignal, groupIdx, -1, g50Index, true);
            // The third argument of GetAllowedValues is left at its default here; the unit
            // overload passes true.
            string possibleValues = GetAllowedValues(groupIdx, idxSignal);

            // No unit arguments are given, so flags are looked up by group; with no stored flags,
            // the isStatus defaults apply.
            SetFlagsFromMEUnit(isStatus, groupIdx, idxSignal, g50Index,
                out bool usesExtended, out bool transmit, out bool read, out bool write, out bool response);

            mInternal.CreateKNXObject(idxConfigOffset,
                idxConfigOffset,
                dptstr,
                name,
                usesExtended,
                transmit,
                read,
                write,
                response,
                isActive,
                priority: 3,
                type: 0,
                updateGA: updateGA,
                sendingAddress: address,
                listeningAddress: idName,
                isFixed: true,
                isVirtual: isVirtual,
                isGeneral: isGeneral,
                allowedValues: possibleValues,
                conversionID: conversionID,
                conversionInverted: conversionInverted);
        }

        /// <summary>
        /// Gets the sending GA from a ME unit by index
        /// </summary>
        /// <param name="g50Index"></param>
        /// <param name="signalIdx"></param>
        /// <param name="groupIndex"></param>
        /// <param name="unitSignal"></param>
        /// <param name="isIndoor"></param>
        /// <returns></returns>
        string GetSendingGAFromMEUnit(int g50Index, int signalIdx,
            int groupIndex, int unitSignal = -1, bool isIndoor = false)
        {
            // Worked examples: unitSignal -1 with groupIndex 4 gives indoor 4 and fcu -1;
            // unitSignal 7 with isIndoor true gives indoor 7 and fcu -1; unitSignal 7 with
            // isIndoor false gives indoor -1 and fcu 7.
            int indoorID = unitSignal == -1 ? groupIndex : (isIndoor ? unitSignal : -1),
                fcuID = unitSignal == -1 ? -1 : (isIndoor ? -1 : unitSignal);

            //sending GA
            if (AddressesStorer.Contains(signalIdx, indoorID, fcuID, g50Index, true))
            {
                // A stored user address for this exact key always takes priority over the computed
                // default.
                return AddressesStorer.GetAddress(signalIdx, indoorID, fcuID, g50Index);
            }

            // The fallback receives the original group and unit arguments rather than the derived
            // IDs.
            return GetDefaultGAValue(g50Index, signalIdx, groupIndex, unitSignal, isIndoor);
        }

        void SetFlagsFromMEUnit(bool isStatus, int groupIndex, int signalIdx, int g50Index, out bool u, out bool t, out bool ri, out bool w, out bool r,
            int unitSignal = -1, bool isIndoor = false)
        {
            // Stays null unless a stored record exists, so a missing record and an empty stored
            // string both fall through to the defaults.
            string addressFlags = null;
            // Same derivation as GetSendingGAFromMEUnit, so flags and address always resolve
            // against the same key.
            int indoorID = unitSignal == -1 ? groupIndex : (isIndoor ? unitSignal : -1),
                fcuID = unitSignal == -1 ? -1 : (isIndoor ? -1 : unitSignal);
            if (AddressesStorer.Contains(signalIdx, indoorID, fcuID, g50Index, true))
            {
                addressFlags = AddressesStorer.GetAddressFlags(signalIdx, indoorID, fcuID, g50Index);
            }
            // Default flags, in call-site order (extended, transmit, read, write, response): a
            // status object gets transmit and response only; a command object gets write only;
            // extended and read are always false.
            if (string.IsNullOrEmpty(addressFlags))
            {
                u = false;
                t = isStatus;
                ri = false;
                w = !isStatus; r = isStatus;
                return;
            }

            // Stored flags are a string that JalvirixKnx parses into the five flag outputs.
            JalvirixKnx.GetFlagsFromString(addressFlags, out u, out t, out ri, out w, out r);
        }

        /// <summary>
        /// The internal columns are listed from index 0. The external ones are added with an offset
        /// of mInternal.ColumnsCount, so the list indexes the combined grid.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> listCol = new List<int>();
            int nextIdx = 0;
            mInternal.GetVisibleColumns(listCol, nextIdx);
            nextIdx += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(listCol, nextIdx);
            return listCol;
        }

        /// <summary>
        /// Gets the KNX DPT of an object
        /// </summary>
        /// <param name="idxSignal"></param>
        /// <param name="isGeneral"></param>
        /// <returns></returns>
        string GetDPTString(int idxSignal, bool isGeneral, bool isErrorCode = false)
        {
            // Checked before the other branches, so an error-code request ignores both isGeneral
            // and idxSignal.
            if (isErrorCode)
                return "8.x: (2-byte, Signed Value)";

            // The general (controller-wide) table covers indices 0 to 14; anything else gives an
            // empty string.
            if (isGeneral)
            {
                switch (idxSignal)
                {
                    case 0: return "1.005: alarm";
                    case 1: return "1.015: reset";
                    case 2: return "1.001: switch";
                    case 3: return "20.105: HVAC ContrMode";
                    case 4: return "5.x: (8-bit, Unsigned Value)";
                    case 5: return "5.x: (8-bit, Unsigned Value)";
                    case 6: return "5.x: (8-bit, Unsigned Value)";
                    case 7: return "5.x: (8-bit, Unsigned Value)";
                    case 8: return "5.010: counter pulses (0..255)";
                    case 9: return "5.010: counter pulses (0..255)";
                    case 10: return "1.001: switch";
                    case 11: return "5.010: counter pulses (0..255)";
                    case 12: return "1.001: switch";
                    case 13: return "1.001: switch";
                    case 14: return "9.001: temperature (ºC)";
                    default: return "";
                }
            }

            // Per-group table. The returned strings are display texts that pair the DPT number
            // with its description.
            switch (idxSignal)
            {
                case 0: return "1.001: switch";
                case 1: return "1.001: switch";
                case 2: return "20.105: HVAC ContrMode";
                case 3: return "20.105: HVAC ContrMode";
                case 4: return "5.x: (8-bit, Unsigned Value)";
                case 5: return "5.x: (8-bit, Unsigned Value)";
                case 6: return "5.x: (8-bit, Unsigned Value)";
                case 7: return "5.x: (8-bit, Unsigned Value)";
                case 8: return "1.100: cooling/heating";
                case 9: return "1.100: cooling/heating";
                case 10: return "5.001: percentage (0..100%)";
                case 11: return "5.001: percentage (0..100%)";
                case 12: return "1.001: switch";
                case 13: return "1.001: switch";
                case 14: return "1.001: switch";
                case 15: return "1.001: switch";
                case 16: return "1.001: switch";
                case 17: return "1.001: switch";
                case 18: return "1.001: switch";
                case 19: return "1.001: switch";
                case 20: return "1.001: switch";
                case 21: return "1.001: switch";
                case 22: return "1.001: switch";
                case 23: return "1.001: switch";
                case 24: return "1.001: switch";
                case 25: return "1.001: switch";
                case 26: return "1.001: switch";
                case 27: return "1.001: switch";
                case 28: return "5.x: (8-bit, Unsigned Value)";
                case 29: return "5.x: (8-bit, Unsigned Value)";
                case 30: return "1.001: switch";
                case 31: return "1.001: switch";
                case 32: return "1.001: switch";
                case 33: return "1.001: switch";
                case 34: return "1.001: switch";
                case 35: return "1.001: switch";
                case 36: return "5.x: (8-bit, Unsigned Value)";
                case 37: return "5.x: (8-bit, Unsigned Value)";
                case 38: return "1.001: switch";
                case 39: return "1.001: switch";
                case 40: return "1.001: switch";
                case 41: return "1.001: switch";
                case 42: return "1.001: switch";
                case 43: return "1.001: switch";
                case 44: return "1.001: switch";
                case 45: return "1.001: switch";
                case 46: return "1.001: switch";
                case 47: return "1.001: switch";
                case 48: return "5.010: counter pulses (0..255)";
                case 49: return "5.010: counter pulses (0..255)";
                case 50: return "5.010: counter pulses (0..255)";
                case 51: return "5.010: counter pulses (0..255)";
                case 52: return "5.010: counter pulses (0..255)";
                case 53: return "5.010: counter pulses (0..255)";
                case 54: return "5.001: percentage (0..100%)";
                case 55: return "5.001: percentage (0..100%)";
                case 56: return "5.001: percentage (0..100%)";
                case 57: return "5.001: percentage (0..100%)";
                case 58: return "5.001: percentage (0..100%)";
                case 59: return "5.001: percentage (0..100%)";
                case 60: return "1.001: switch";
                case 61: return "1.001: switch";
                case 62: return "1.001: switch";
                case 63: return "1.001: switch";
                case 64: return "1.001: switch";
                case 65: return "1.001: switch";
                case 66: return "1.001: switch";
                case 67: return "1.001: switch";
                case 68: return "1.001: switch";
                case 69: return "1.001: switch";
                case 70: return "5.010: counter pulses (0..255)";
                case 71: return "5.010: counter pulses (0..255)";
                case 72: return "5.001: percentage (0..100%)";
                case 73: return "5.001: percentage (0..100%)";
                case 74: return "1.001: switch";
                case 75: return "1.001: switch";
                case 76: return "1.001: switch";
                case 77: return "1.001: switch";
                case 78: return "1.001: switch";
                case 79: return "1.001: switch";
                case 80: return "1.001: switch";
                case 81: return "1.001: switch";
                case 82: return "1.001: switch";
                case 83: return "1.001: switch";
                case 84: return "1.001: switch";
                case 85: return "1.001: switch";
                case 86: return "1.001: switch";
                case 87: return "1.001: switch";
                case 88: return "9.001: temperature (ºC)";
                case 89: return "9.001: temperature (ºC)";
                case 90: return "9.001: temperature (ºC)";
                case 91: return "9.001: temperature (ºC)";
                case 92: return "9.001: temperature (ºC)";
                case 93: return "9.001: temperature (ºC)";
                case 94: return "5.x: (8-bit, Unsigned Value)";
                case 95: return "5.x: (8-bit, Unsigned Value)";
                case 96: return "1.002: boolean";
                case 97: return "1.002: boolean";
                case 98: return "1.002: boolean";
                case 99: return "1.002: boolean";
                case 100: return "1.002: boolean";
                case 101: return "1.002: boolean";
                case 102: return "1.002: boolean";
                case 103: return "1.002: boolean";
                case 104: return "13.100: time lag (s)";
                case 105: return "1.005: alarm";
                case 106: return "8.x: (2-byte, Signed Value)";
                case 107: return "1.015: reset";
                case 108: return "5.x: (8-bit, Unsigned Value)";
                case 109: return "1.003: enable";
                case 110: return "1.003: enable";
                case 111: return "9.001: temperature (ºC)";
                case 112: return "9.001: temperature (ºC)";
                case 113: return "9.001: temperature (ºC)";
                case 114: return "9.001: temperature (ºC)";
                case 115: return "9.001: temperature (ºC)";
                case 116: return "9.001: temperature (ºC)";
                case 117: return "9.001: temperature (ºC)";
                case 118: return "9.001: temperature (ºC)";
                case 119: return "9.001: temperature (ºC)";
                case 120: return "9.001: temperature (ºC)";
                case 121: return "9.001: temperature (ºC)";
                case 122: return "9.001: temperature (ºC)";
                case 123: return "9.001: temperature (ºC)";
                case 124: return "9.001: temperature (ºC)";
                case 125: return "9.001: temperature (ºC)";
                case 126: return "9.001: temperature (ºC)";
                case 127: return "9.001: temperature (ºC)";
                case 128: return "9.001: temperature (ºC)";
                case 129: return "9.001: temperature (ºC)";
                case 130: return "9.001: temperature (ºC)";
                case 131: return "9.001: temperature (ºC)";
                // Case order does not matter in a switch; 132 and 133 both return the alarm DPT.
                case 133: return "1.005: alarm";
                case 132: return "1.005: alarm";
                // Indices 134 to 142 are energy values. Their DPT follows the consumption meter
                // units at call time: kWh gives 13.013, and any other unit gives 13.010.
                case 134:
                case 135:
                case 136:
                case 137:
                case 138:
                case 139:
                case 140:
                case 141:
                case 142:
                    {
                        if (mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH)
                            return "13.013: active energy (kWh)";
                        else
                            return "13.010: active energy (Wh)";
                    }
                default: return "";
            }
        }

        /// <summary>
        /// Columns are added only when ConversionsEnabled is true; in this class that method
        /// returns false, so the list comes back empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> listSpecificColumn = new List<DataGridViewColumn >();
            if (ConversionsEnabled())
            {
                listSpecificColumn.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return listSpecificColumn;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            // A direct cast: any form of another type throws InvalidCastException.
            frmInternalKNX_HVAC form = (frmInternalKNX_HVAC)_form;

            // autocheckNode is raised for the duration of the assignments below and lowered at the
            // end, so any new control assignment belongs between the two.
            form.autocheckNode = true;

            form.tb_physicalAddress.Text =
                JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            form.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;

            #region Operating mode

            // The item is added before SelectedIndex is set. Setting an index that is not below
            // the item count makes WinForms throw ArgumentOutOfRangeException, so the enum value
            // must map to an existing entry.
            form.cb_opModeBaseDPT.Items.Add(JalvirixMe.GetDPTDescription(
                BaseDptHvac.DPT_5X_LEG_ME));
            form.cb_opModeBaseDPT.SelectedIndex = (int)mInternal.OperatingModeConfig.OpmodeDpt;
            form.cb_opModeDPT1001.Checked = mInternal.OperatingModeConfig.Dpt1100Enabled;
            form.cb_opModeDPT5001.Checked = mInternal.OperatingModeConfig.Dpt5001Enabled;
            form.cb_opModeSetback.Checked = mInternal.OperatingModeConfig.EnableSetback;
            form.cb_opModeBitControl.Checked = mInternal.OperatingModeConfig.BitControlEnabled;
            form.cb_opModeBitStatus.Checked = mInternal.OperatingModeConfig.BitStatusEnabled;

            #endregion

            #region Room temperature

            form.cb_tempSensorEnabled.Checked = mInternal.TempSensorConfig.Enabled;

            #endregion

            #region Fan speed

            // The enum value is used directly as the list position, so the combo items must follow
            // the enum order.
            form.cb_fanSpeedDPT.SelectedIndex = (int)mInternal.FanSpeedConfig.DptValue;
            form.cb_fanSpeedAutoEnabled.Checked = mInternal.FanSpeedConfig.AutoEnabled;
            form.cb_fanSpeedBitControl.Checked = mInternal.FanSpeedConfig.BitControlEnabled;
            form.cb_fanSpeedBitStatus.Checked = mInternal.FanSpeedConfig.BitStatusEnabled;

            #endregion

            #region Vane position

            form.cb_vanePositionDPT.SelectedIndex = (int)mInternal.VanePositionConfig.DptValue;
            form.cb_vanePosAutoEnabled.Checked = mInternal.VanePositionConfig.AutoEnabled;
            form.cb_vanePositionBitControl.Checked = mInternal.VanePositionConfig.BitControlEnabled;
            form.cb_vanePositionBitStatus.Checked = mInternal.VanePositionConfig.BitStatusEnabled;

            #endregion

            form.autocheckNode = false;
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            // A direct cast; the external form must be an frmExternalMe.
            frmExternalMe form = (frmExternalMe)_form;

            // Uses _mComm, which is assigned in InitializeExternalComms; until that runs, the
            // field holds whatever value it had before.
            mExternal.LoadFormOptions(form, _mComm);
        }

        public override string GetButtonValue(object value, int columnIndex)
        {
            // Columns outside the internal range return two spaces; only internal flag cells cycle
            // to a next value.
            string newvalue = "  ";
            // value must be a string or null, otherwise the cast throws.
            string strvalue = (string)value;
            if (columnIndex < mInternal.ColumnsCount)
            {
                newvalue = mInternal.GetNextFlagValue(strvalue, columnIndex);
            }
            return newvalue;
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMe theForm = (frmExternalMe)frmExternal;
            // The comm object is stored before the form is initialized with it, so later external
            // form loads reuse the same object.
            _mComm = commObject;

            theForm.InitializeComms(_mComm);
            // The form receives the licence limits of the external protocol (maximum controllers
            // and groups).
            theForm.InitializeLicense(mExternal.MaxControllers, mExternal.MaxGroups);
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Hides the BACnet naming and instance controls and hooks KNX auto-enumeration. Each
            // call adds one more handler to the event.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            // The settings arrive as the sender, and the selected cells arrive as the first event
            // argument.
            KnxAutoEnumStruct settings = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];

            // If enumeration reports failure, no address is stored and the project is not marked
            // as needing a save.
            if (!mInternal.AutoEnumGroupAddresses(settings.StartAddress, settings.Increment, settings.Level, cells, mInternal.ColumnsCount))
            { return; }

            // The first cell of each row holds a 1-based row number, so subtracting 1 gives the
            // object index. A row with several selected cells is stored once per cell.
            foreach (DataGridViewCell cell in cells)
            { StoreUserAddress(Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1); }

            UpdateNeedSave(sender, e);
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            // Columns beyond both protocols default to allowing multi-change.
            bool retValue = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                retValue = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if(columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                retValue = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return retValue;
        }

        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the internal protocol validates the cell; the value argument is not passed to
            // it.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex)) 
                return false;

            return true;
        }

        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool IsFixedFlags()
        {
            return false;
        }

        public override bool ImportAvailable()
        {
            return true;
        }

        public override bool ConversionsEnabled()
        {
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // A copy of the ME object at objIndex. A GroupID of -1 means a controller-level
            // signal, which is described with the IC group type instead of looking up a group.
            MeObject obj = new MeObject(mExternal.MeObjects[objIndex]);
            MEGroupType type;
            if (obj.GroupID != -1)
                type = mExternal.G50List[obj.G50ID].Groups[obj.GroupID].Type;
            else
                type = MEGroupType.IC;

            return JalvirixMe.GetSignalAllowedValues(obj.SignalIndex, type, 4);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            MeObject obj = new MeObject(mExternal.MeObjects[objIndex]);
            // Reads the ME object at the same index as the KNX row, so this tooltip depends on the
            // two tables lining up by index. The third argument is true only for objects with a
            // unit ID.
            return GetAllowedValues(obj.GroupID, obj.SignalSpecIndex, obj.UnitID != -1);
        }
    }
}
