/*
 * Builds the KNX objects for one unit's signals and supplies the grid, form and tooltip behaviour
 * for a project that pairs an internal KNX protocol (mInternal) with an external ME one
 * (mExternal). CreateKNXMEObject collects each object's DPT, name, sending group address, extra
 * address, allowed values and flags, then hands them to mInternal.CreateKNXObject. For addresses
 * and flags, it uses the values held in AddressesStorer and falls back to defaults when a key is
 * absent. A groupIdx of -1 selects the general tables in GetDPTString and GetAllowedValues; any
 * other value selects the per-group tables, keyed by signal index. Grid columns put the internal
 * protocol's columns first and the external ones after, so several overrides compare a column
 * index with mInternal.ColumnsCount to decide which side answers. InitializeExternalComms stores
 * the communication object in _mComm, and LoadExternalConfigOptions later passes that object to
 * mExternal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.ME;
using SelroTor;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe : IntesisProject
    {
        /// <summary>
        /// Registers one KNX object for a signal with mInternal. The general-or-group choice for
        /// the DPT and name tables comes from groupIdx == -1, while isGeneral is only forwarded.
        /// idxConfigOffset fills both of the first two arguments of CreateKNXObject. conversionID
        /// and conversionInverted take -1 and false when the caller omits them.
        /// </summary>
        private void CreateKNXMEObject(int groupIdx, int g50Index, int idxSignal, int idxConfigOffset, bool isStatus, bool enabled, int updateGA, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // Every AddressesStorer call in this file passes -1 directly after the group index, so
            // all of them look up the same key shape (signal, group, -1, g50Index).
            bool active = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, groupIdx, -1, g50Index);

            // The same signal index can mean different things in the two tables. For example,
            // index 0 gives "1.005: alarm" when groupIdx is -1 but "1.001: switch" for a group
            // signal.
            string dpt = GetDPTString(idxSignal, groupIdx == -1);
            string name = GetSignalName(idxSignal, groupIdx == -1);
            // Gives the user's stored group address if one exists, otherwise the computed default.
            string sGA = GetSendingGAFromMEUnit(groupIdx, idxSignal, g50Index);
            // The empty string is the value handed in as the starting or fallback extra address
            // for the lookup.
            string ext_address = AddressesStorer.GetAddressExtraFromUnit("", idxSignal, groupIdx, -1, g50Index, false);
            // Uses the same groupIdx == -1 split as the DPT lookup, so the allowed-values text
            // lines up with the DPT chosen above.
            string allowedValues = GetAllowedValues(groupIdx, idxSignal);

            // Fills the five flag outputs (u, t, ri, w, r) from stored flags, or from the
            // status/command defaults when none are stored.
            SetFlagsFromMEUnit(isStatus, groupIdx, idxSignal, g50Index, out var u, out var t, out var ri, out var w, out var r);
            // The literals 3, 0 and the true after ext_address are the same for every object
            // created here; only the per-signal values vary between calls.
            mInternal.CreateKNXObject(
                idxConfigOffset, idxConfigOffset, dpt, name, u, t, ri, w, r, active,
                3, 0, updateGA, sGA, ext_address, true, isVirtual, isGeneral, allowedValues, conversionID, conversionInverted);
        }

        /// <summary>
        /// Checks Contains before GetAddress, so GetAddress is only called for a key that exists.
        /// The fallback GetDefaultGAValue takes its arguments in a different order: g50Index,
        /// groupIndex, signalIdx.
        /// </summary>
        private string GetSendingGAFromMEUnit(int groupIndex, int signalIdx, int g50Index)
        {
            return AddressesStorer.Contains(signalIdx, groupIndex, -1, g50Index, false)
                ? AddressesStorer.GetAddress(signalIdx, groupIndex, -1, g50Index, false)
                : GetDefaultGAValue(g50Index, groupIndex, signalIdx);
        }

        /// <summary>
        /// Flags come from AddressesStorer when the key exists and its flag string is non-empty. A
        /// missing key or an empty stored string both fall through to the defaults below.
        /// </summary>
        private void SetFlagsFromMEUnit(bool isStatus, int groupIndex, int signalIdx, int g50Index, out bool u, out bool t, out bool ri, out bool w, out bool r)
        {
            string flags = null;
            if (AddressesStorer.Contains(signalIdx, groupIndex, -1, g50Index, false))
            {
                flags = AddressesStorer.GetAddressFlags(signalIdx, groupIndex, -1, g50Index, false);
            }

            // Defaults depend only on isStatus. A status object (isStatus true) gets u=false,
            // t=true, ri=false, w=false, r=true. A command object gets only w=true and the other
            // four false.
            if (string.IsNullOrEmpty(flags))
            {
                u = false;
                t = isStatus;
                ri = false;
                w = !isStatus;
                r = isStatus;
            }
            else
            {
                // A non-empty stored string fully replaces the defaults; isStatus has no effect on
                // this path.
                JalvirixKnx.GetFlagsFromString(flags, out u, out t, out ri, out w, out r);
            }
        }

        /// <summary>
        /// Maps a signal index to the KNX datapoint-type label shown for the object. Any index
        /// outside a table, including negative ones, gives "".
        /// </summary>
        private string GetDPTString(int idxSignal, bool isGeneral)
        {
            // The general table covers indices 0 to 14. Indices 2, 10, 12 and 13 all share "1.001:
            // switch".
            if (isGeneral)
            {
                switch (idxSignal)
                {
                    //General
                    case 0:
                        return "1.005: alarm";
                    case 1:
                        return "1.015: reset";
                    case 2:
                        return "1.001: switch";
                    case 3:
                        return "20.105: HVAC ContrMode";
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 8:
                    case 9:
                    case 11:
                        return "5.010: counter pulses (0..255)";
                    case 10:
                        return "1.001: switch";
                    case 12:
                    case 13:
                        return "1.001: switch";
                    case 14:
                        return "9.001: temperature (ºC)";
                    default:
                        return "";
                }
            }

            // The group table covers indices 0 to 133. Runs of consecutive indices share one
            // label, and the order of case labels does not matter, as with 133 listed before 132.
            switch (idxSignal)
            {
                case 0:
                case 1:
                    return "1.001: switch";
                case 2:
                case 3:
                    return "20.105: HVAC ContrMode";
                case 4:
                case 5:
                case 6:
                case 7:
                    return "5.x: (8-bit, Unsigned Value)";
                case 8:
                // Indices 111 through 131 all give "9.001: temperature (ºC)", covering 21
                // consecutive signals.
                case 9:
                    return "1.100: cooling/heating";
                case 10:
                case 11:
                    return "5.001: percentage (0..100%)";
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                    return "1.001: switch";
                case 28:
                case 29:
                    return "5.x: (8-bit, Unsigned Value)";
                case 30:
                case 31:
                case 32:
                case 33:
                case 34:
                case 35:
                    return "1.001: switch";
                case 36:
                case 37:
                    return "5.x: (8-bit, Unsigned Value)";
                case 38:
                case 39:
                case 40:
                case 41:
                case 42:
                case 43:
                case 44:
                case 45:
                case 46:
                case 47:
                    return "1.001: switch";
                case 48:
                case 49:
                case 50:
                case 51:
                case 52:
                case 53:
                    return "5.010: counter pulses (0..255)";
                case 54:
                case 55:
                case 56:
                case 57:
                case 58:
                case 59:
                    return "5.001: percentage (0..100%)";
                case 60:
                case 61:
                case 62:
                case 63:
                case 64:
                case 65:
                case 66:
                case 67:
                case 68:
                case 69:
                    return "1.001: switch";
                case 70:
                case 71:
                    return "5.010: counter pulses (0..255)";
                case 72:
                case 73:
                    return "5.001: percentage (0..100%)";
                case 74:
                case 75:
                case 76:
                case 77:
                case 78:
                case 79:
                case 80:
                case 81:
                case 82:
                case 83:
                case 84:
                case 85:
                case 86:
                case 87:
                    return "1.001: switch";
                case 88:
                case 89:
                case 90:
                case 91:
                case 92:
                case 93:
                    return "9.001: temperature (ºC)";
                case 94:
                case 95:
                    return "5.x: (8-bit, Unsigned Value)";
                case 96:
                case 97:
                case 98:
                case 99:
                case 100:
                case 101:
                case 102:
                case 103:
                    return "1.002: boolean";
                case 104:
                    return "13.100: time lag (s)";
                case 105:
                    return "1.005: alarm";
                case 106:
                    return "8.x: (2-byte, Signed Value)";
                case 107:
                    return "1.015: reset";
                case 108:
                    return "5.x: (8-bit, Unsigned Value)";
                case 109:
                case 110:
                    return "1.003: enable";
                case 111:
                case 112:
                case 113:
                case 114:
                case 115:
                case 116:
                case 117:
                case 118:
                case 119:
                case 120:
                case 121:
                case 122:
                case 123:
                case 124:
                case 125:
                case 126:
                case 127:
                case 128:
                case 129:
                case 130:
                case 131:
                    return "9.001: temperature (ºC)";
                case 133:
                    return "1.005: alarm";
                case 132:
                    return "1.005: alarm";
                // Indices above 133 fall here and produce an empty label rather than an exception.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Builds the list of visible grid columns. The internal protocol fills it from offset 0;
        /// the external protocol then fills it from an offset equal to the internal column count.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> l = new List<int>();
            int currentIndex = 0;
            // Internal comm cols
            mInternal.GetVisibleColumns(l, currentIndex);
            // Advancing the offset before the external call keeps the two protocols' column
            // numbers apart. For example, with 10 internal columns, the external protocol's first
            // column is reported as 10.
            currentIndex += mInternal.ColumnsCount;
            // External comm cols
            mExternal.GetVisibleColumns(l, currentIndex);
            return l;
        }

        /// <summary>
        /// Adds the conversion column headers only when ConversionsEnabled is true. Because
        /// ConversionsEnabled returns false in this class, the list comes back empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> lColHead = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                lColHead.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return lColHead;
        }

        /// <summary>
        /// The control must be a frmInternalKNX_HVAC, or the cast throws InvalidCastException.
        /// autocheckNode is set to true before the controls are filled and back to false
        /// afterwards, so the form sees it raised while these values change.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            var form = (frmInternalKNX_HVAC)_form;
            form.autocheckNode = true;
            form.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            form.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
            // The description item is appended before SelectedIndex is set, so the selected index
            // can point at the new entry. The integer value of OpmodeDpt is used directly as the
            // list position, and an index past the item count makes WinForms throw
            // ArgumentOutOfRangeException.
            form.cb_opModeBaseDPT.Items.Add(JalvirixMe.GetDPTDescription(BaseDptHvac.DPT_5X_LEG_ME));
            form.cb_opModeBaseDPT.SelectedIndex = (int)mInternal.OperatingModeConfig.OpmodeDpt;
            form.cb_opModeDPT1001.Checked = mInternal.OperatingModeConfig.Dpt1100Enabled;
            form.cb_opModeDPT5001.Checked = mInternal.OperatingModeConfig.Dpt5001Enabled;
            form.cb_opModeSetback.Checked = mInternal.OperatingModeConfig.EnableSetback;
            form.cb_opModeBitControl.Checked = mInternal.OperatingModeConfig.BitControlEnabled;
            form.cb_opModeBitStatus.Checked = mInternal.OperatingModeConfig.BitStatusEnabled;
            form.cb_tempSensorEnabled.Checked = mInternal.TempSensorConfig.Enabled;
            // The fan-speed and vane-position DptValue enums are likewise cast straight to
            // combo-box positions. The items in those boxes must therefore follow the enum order.
            form.cb_fanSpeedDPT.SelectedIndex = (int)mInternal.FanSpeedConfig.DptValue;
            form.cb_fanSpeedAutoEnabled.Checked = mInternal.FanSpeedConfig.AutoEnabled;
            form.cb_fanSpeedBitControl.Checked = mInternal.FanSpeedConfig.BitControlEnabled;
            form.cb_fanSpeedBitStatus.Checked = mInternal.FanSpeedConfig.BitStatusEnabled;
            form.cb_vanePositionDPT.SelectedIndex = (int)mInternal.VanePositionConfig.DptValue;
            form.cb_vanePosAutoEnabled.Checked = mInternal.VanePositionConfig.AutoEnabled;
            form.cb_vanePositionBitControl.Checked = mInternal.VanePositionConfig.BitControlEnabled;
            form.cb_vanePositionBitStatus.Checked = mInternal.VanePositionConfig.BitStatusEnabled;
            form.autocheckNode = false;
        }

        /// <summary>
        /// The control must be a frmExternalMe. _mComm is whatever object InitializeExternalComms
        /// last stored.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            var form = (frmExternalMe)_form;
            mExternal.LoadFormOptions(form, _mComm);
        }

        /// <summary>
        /// For an internal column, asks mInternal for the value that follows strValue, so each
        /// click steps the flag cell to its next value. For any other column, the result is two
        /// spaces. value must be a string or null for the cast to succeed.
        /// </summary>
        public override string GetButtonValue(object value, int columnIndex)
        {
            string tbText = "  ";
            string strValue = (string)value;
            // Internal comm
            if (columnIndex < mInternal.ColumnsCount)
            {
                tbText = mInternal.GetNextFlagValue(strValue, columnIndex);
            }
            return tbText;
        }

        /// <summary>
        /// The communication object is stored in _mComm before the form is initialised with it. The
        /// form's licence limits come from mExternal's MaxControllers and MaxGroups.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var frm = (frmExternalMe)frmExternal;
            _mComm = commObject;
            frm.InitializeComms(_mComm);
            frm.InitializeLicense(mExternal.MaxControllers, mExternal.MaxGroups);
        }

        /// <summary>
        /// Delegates directly to mInternal with the index unchanged. CheckWriteEnabledExternal
        /// below does the same with mExternal.
        /// </summary>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Hides the two controls cb_autoBacName and b_autoEnumBacInstance, and routes the
        /// control's AutoEnumKNX event to this class's handler. The same control instance is
        /// returned to the caller.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        /// <summary>
        /// sender must be a KnxAutoEnumStruct, and e.Args[0] must be the selected grid cells.
        /// mInternal first writes the enumerated group addresses into the cells, starting from
        /// StartAddress and stepping by Increment at the given Level.
        /// </summary>
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            var enumstruct = (KnxAutoEnumStruct)sender;
            var selected_cells = (DataGridViewSelectedCellCollection)e.Args[0];

            // If mInternal reports failure, nothing is stored and the need-save notification is
            // not raised.
            if (!mInternal.AutoEnumGroupAddresses(enumstruct.StartAddress, enumstruct.Increment, enumstruct.Level, selected_cells, mInternal.ColumnsCount))
            {
                return;
            }

            // The first cell of each selected row holds a 1-based number, so subtracting one gives
            // the object index; a row showing 5 stores index 4. Several selected cells in the same
            // row call StoreUserAddress for that index once per cell.
            foreach (DataGridViewCell selected_cell in selected_cells)
            {
                StoreUserAddress(Convert.ToInt32(selected_cell.OwningRow.Cells[0].Value) - 1);
            }
            // Raised only after every selected row has been stored, so the save flag reflects the
            // new addresses.
            UpdateNeedSave.Invoke(sender, e);
        }

        /// <summary>
        /// Splits the grid into three ranges. Indices below the internal count ask mInternal. The
        /// next mExternal.ColumnsCount indices ask mExternal. Anything past both returns true. The
        /// external check receives the full grid index, not one relative to its own columns; with
        /// 10 internal columns, index 12 is passed to mExternal as 12.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool retVal = true;
            //Internal comm
            if (columnIndex < mInternal.ColumnsCount)
            {
                retVal = mInternal.CheckColumnMultiselect(columnIndex);
            }
            // External comm
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                retVal = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return retVal;
        }

        /// <summary>
        /// Every object is reported as enabled, whatever objectId is.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        /// <summary>
        /// The result is exactly mInternal's verdict for that row and column within the selection
        /// starting at firstRowIndex.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This and the next three overrides return constants, so none of them changes with project
        /// state. ConversionsEnabled returning false is what keeps GetSpecificColumnHeaders empty.
        /// </summary>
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

        /// <summary>
        /// Returns the mInternal instance itself, so callers work on the live internal protocol.
        /// </summary>
        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }


        /// <summary>
        /// Builds an MeObject from the entry at objIndex and works out its group type. A GroupID of
        /// -1 is treated as MEGroupType.IC; otherwise the type is read through
        /// G50List[G50ID].Groups[GroupID], so both indices must be in range. The allowed-values
        /// text then comes from JalvirixMe using SignalIndex.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            var MeObject = new MeObject(mExternal.MeObjects[objIndex]);
            MEGroupType type;
            if (MeObject.GroupID != -1)
            {
                type = mExternal.G50List[MeObject.G50ID].Groups[MeObject.GroupID].Type;
            }
            else
            {
                type = MEGroupType.IC;
            }
            return JalvirixMe.GetSignalAllowedValues(MeObject.SignalIndex, type, 4, -1);
        }

        /// <summary>
        /// Reads the same mExternal.MeObjects entry as the external tooltip but passes
        /// SignalSpecIndex, not SignalIndex, to this class's own allowed-values table. The result
        /// is keyed the same way as GetDPTString.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            var MeObject = new MeObject(mExternal.MeObjects[objIndex]);
            return GetAllowedValues(MeObject.GroupID, MeObject.SignalSpecIndex);
        }

        /// <summary>
        /// Returns a human-readable range or value list for a signal, split on groupId == -1 like
        /// GetDPTString. The two tables line up entry for entry. For example, group index 10 is DPT
        /// "5.001: percentage" with "0%-Off, 1%-100%-On+Heat", and general index 14 is "9.001:
        /// temperature" with "5..90 ºC".
        /// </summary>
        private string GetAllowedValues(int groupId, int signalSpecIndex)
        {
            if (groupId == -1)
            {
                switch (signalSpecIndex)
                {
                    case 0:
                        return "0-Ok, 1-Communication error";
                    case 1:
                        return "1-Reset the errors";
                    case 2:
                        return "0-Off, 1-On";
                    case 3:
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case 4:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Setback";
                    case 5:
                        return "0-Cool, 1-Dry, 2-Fan, 3-Heat, 4-Auto, 5-Setback";
                    case 6:
                        return "0-LC_Auto, 1-Heat Recovery, 2-Bypass";
                    case 7:
                        return "0-Hot Water, 1-Heating, 2-Heating_Eco, 3-Anti_Freeze, 4-Cooling";
                    case 8:
                        return "1-Speed 1, 2-Speed 2, 3-Speed 3, 4-Speed 4";
                    case 9:
                        return "1-Speed 1, 2-Speed 2, 3-Speed 3, 4-Speed 4";
                    case 10:
                        return "1-Set auto fan; 0-Stop auto fan";
                    case 11:
                        return "1-Horizontal, 2-Position-2, 3-Position-3, 4-Position-4, 5-Vertical";
                    case 12:
                        return "1-Set auto vane; 0-Stop auto vane";
                    case 13:
                        return "1-Set swing vane; 0-Stop swing vane";
                    case 14:
                        return "5..90 ºC";
                    default:
                        return "";
                }
            }

            // The group table covers indices 0 to 133. Indices 54 to 59 give thresholds in pairs
            // of four, three and two bands, in the same order as the speed lists at 48 to 53.
            switch (signalSpecIndex)
            {
                case 0:
                    return "0-Off, 1-On";
                case 1:
                    return "0-Off, 1-On";
                case 2:
                    return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                case 3:
                    return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                case 4:
                    return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Setback";
                case 5:
                    return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Setback";
                case 6:
                    return "0-Cool, 1-Dry, 2-Fan, 3-Heat, 4-Auto, 5-Setback";
                case 7:
                    return "0-Cool, 1-Dry, 2-Fan, 3-Heat, 4-Auto, 5-Setback";
                case 8:
                case 9:
                    return "0-Cool, 1-Heat";
                case 10:
                    return "0%-Off, 1%-100%-On+Heat";
                case 11:
                    return "0%-Off, 1%-100%-On+Cool";
                case 12:
                    return "1-Set auto mode";
                case 13:
                    return "1-Auto mode active, 0-Auto mode not active";
                case 14:
                    return "1-Set heat mode";
                case 15:
                    return "1-Heat mode active, 0-Heat mode not active";
                case 16:
                    return "1-Set cool mode";
                case 17:
                    return "1-Cool mode active, 0-Cool mode not active";
                case 18:
                    return "1-Set fan mode";
                case 19:
                    return "1-Fan mode active, 0-Fan mode not active";
                case 20:
                    return "1-Set dry mode";
                case 21:
                    return "1-Dry mode active, 0-Dry mode not active";
                case 22:
                    return "1-Auto heat mode active, 0-Auto heat mode not active";
                case 23:
                    return "1-Auto cool mode active, 0-Auto cool mode not active";
                case 24:
                    return "1-Set setback mode";
                case 25:
                    return "1-Setback mode active, 0-Setback mode not active";
                case 26:
                    return "1-Setbackheat mode active, 0-Setbackheat mode not active";
                case 27:
                    return "1-Setbackcool mode active, 0-Setbackcool mode not active";
                case 28:
                case 29:
                    return "0-LC_Auto, 1-Heat Recovery, 2-Bypass";
                case 30:
                    return "1-Set LC_auto mode";
                case 31:
                    return "1-LC_auto mode active, 0-LC_auto mode not active";
                case 32:
                    return "1-Set heat recovery mode";
                case 33:
                    return "1-Heat recovery mode active, 0-Heat recovery mode not active";
                case 34:
                    return "1-Set bypass mode";
                case 35:
                    return "1-Bypass mode active, 0-Bypass mode not active";
                case 36:
                case 37:
                    return "0-Hot Water, 1-Heating, 2-Heating_Eco, 3-Anti_Freeze, 4-Cooling";
                case 38:
                    return "1-Set hot water mode";
                case 39:
                    return "1-Hot water mode active, 0-Hot water mode not active";
                case 40:
                    return "1-Set heating mode";
                case 41:
                    return "1-Heating mode active, 0-Heating mode not active";
                case 42:
                    return "1-Set cooling mode";
                case 43:
                    return "1-Cooling mode active, 0-Cooling mode not active";
                case 44:
                    return "1-Set heating_eco mode";
                case 45:
                    return "1-Heating_Eco mode active, 0-Heating_Eco mode not active";
                case 46:
                    return "1-Set anti_freeze mode";
                case 47:
                    return "1-Anti_Freeze mode active, 0-Anti_Freeze mode not active";
                case 48:
                case 49:
                    return "1-Speed 1, 2-Speed 2, 3-Speed 3, 4-Speed 4";
                case 50:
                case 51:
                    return "1-Speed 1, 2-Speed 2, 3-Speed 3";
                case 52:
                case 53:
                    return "1-Speed 1, 2-Speed 2";
                case 54:
                    return "Threshold (0..37%, 38..62%, 63..87%, 88..100%)";
                case 55:
                    return "Threshold (25%, 50%, 75%, 100%)";
                case 56:
                    return "Threshold (0..49%, 50..82%, 83..100%)";
                case 57:
                    return "Threshold (33%, 67%, 100%)";
                case 58:
                    return "Threshold (0..74%, 75..100%)";
                case 59:
                    return "Threshold (50%, 100%)";
                case 60:
                    return "1-Set fan speed 1";
                case 61:
                    return "1-Speed 1 active, 0-Speed 1 not active";
                case 62:
                    return "1-Set fan speed 2";
                case 63:
                    return "1-Speed 2 active, 0-Speed 2 not active";
                case 64:
                    return "1-Set fan speed 3";
                case 65:
                    return "1-Speed 3 active, 0-Speed 3 not active";
                case 66:
                    return "1-Set fan speed 4";
                case 67:
                    return "1-Speed 4 active, 0-Speed 4 not active";
                case 68:
                case 69:
                    return "0-Manual; 1-Auto";
                case 70:
                case 71:
                    return "1-Horizontal, 2-Position-2, 3-Position-3, 4-Position-4, 5-Vertical";
                case 72:
                    return "Threshold (0..30%, 31..50%, 51..70%, 71..90%, 91..100%)";
                case 73:
                    return "Threshold (20%, 40%, 60%, 80%, 100%)";
                case 74:
                    return "1-Set auto vane, 0-Stop auto vane";
                case 75:
                    return "1-Vane auto active, 0-Vane auto not active";
                case 76:
                    return "1-Set horizontal vane";
                case 77:
                    return "1-Vane horizontal active, 0-Vane horizontal not active";
                case 78:
                    return "1-Set position-2 vane";
                case 79:
                    return "1-Vane position-2 active, 0-Vane position-2 not active";
                case 80:
                    return "1-Set position-3 vane";
                case 81:
                    return "1-Vane position-3 active, 0-Vane position-3 not active";
                case 82:
                    return "1-Set position-4 vane";
                case 83:
                    return "1-Vane position-4 active, 0-Vane position-4 not active";
                case 84:
                    return "1-Set vertical vane";
                case 85:
                    return "1-Vane vertical active, 0-Vane vertical not active";
                case 86:
                    return "1-Set swing vane; 0-Stop swing vane";
                case 87:
                    return "1-Vane swing active, 0-Vane swing not active";
                case 88:
                case 89:
                    return "Cool or dry:19..30 ºC; Heat or Auto:17..28 ºC";
                case 90:
                case 91:
                    return "5..90 ºC";
                case 92:
                case 93:
                    return "0.0..99.9";
                case 94:
                case 95:
                    return "0-Off, 1-Low, 2-High";
                case 96:
                    return "0-Enabled, 1-Disabled";
                case 97:
                    return "0-Enabled, 1-Disabled";
                case 98:
                    return "0-Enabled, 1-Disabled";
                case 99:
                    return "0-Enabled, 1-Disabled";
                case 100:
                    return "0-Enabled, 1-Disabled";
                case 101:
                    return "0-Enabled, 1-Disabled";
                case 102:
                    return "0-Enabled, 1-Disabled";
                case 103:
                    return "0-Enabled, 1-Disabled";
                case 104:
                    return "0..9999999999";
                case 105:
                    return "0-No error; 1-Group error";
                case 106:
                    return "Number of the error code (XXXX)";
                case 107:
                    return "1-Reset the error";
                case 108:
                    return "0-IC, 1-KIC, 2-AIC, 3-LC, 4-FU, 5-BU, 6-WH, 7-CEh";
                case 109:
                    return "1-Enable, 0-Disable";
                case 110:
                    return "1-Enable, 0-Disable";
                case 111:
                case 112:
                case 113:
                case 114:
                case 115:
                case 116:
                case 117:
                case 118:
                case 119:
                case 120:
                case 121:
                case 122:
                case 123:
                case 124:
                case 125:
                case 126:
                case 127:
                case 128:
                case 129:
                case 130:
                    return "4.5..90ºC";
                case 131:
                    return "0.0..99.9";
                case 132:
                    return "0-Ok, 1-Dirty";
                case 133:
                    return "1: Reset the filter";
                // An index outside the table, or a negative one, gives an empty tooltip text.
                default:
                    return "";
            }
        }
    }
}
