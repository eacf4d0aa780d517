/*
 * Links an internal KNX HVAC protocol (mInternal) with an external SM protocol (mExternal) and
 * keeps their object lists paired by ConfigID. New broadcast or outdoor-unit signals follow a
 * fixed order: first both lists have their existing ConfigIDs shifted with identical
 * IncrementIdxConfig arguments, then the KNX and SM objects are created at the freed IDs, and
 * finally both lists are re-sorted by ConfigID. Outdoor-unit signals are added or deleted when a
 * unit changes outdoor unit, depending on whether any other enabled unit still refers to it. The
 * grid hooks route a column index below mInternal.ColumnsCount to the internal protocol, and the
 * next mExternal.ColumnsCount columns, rebased to zero, to the external one.
 */
using SelroTor;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.SM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxSm : IntesisProject
    {
        #region Public methods
        /// <summary>
        /// Does nothing if any broadcast SM object already exists, meaning one with both UnitID and
        /// OUid equal to -1. The objectsOffset of 9 or 8 equals the number of objects
        /// CreateBroadcastObjects makes when one operating-mode variant matches: eight fixed ones,
        /// plus one more when automatic fan speed is enabled.
        /// </summary>
        public void CreateBroadcastSignals(int configIDOffset = 0)
        {
            if (mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid == -1).ToList().Count == 0) //check if this is a new configuration, or has been loaded from file
            {
                int objectsOffset = 0;
                if (mInternal.FanSpeedConfig.AutoEnabled)
                    objectsOffset = 9;
                else
                    objectsOffset = 8;
                // Both protocols get the same arguments, so internal and external ConfigIDs move
                // together before the new objects are created starting at configIDOffset.
                mInternal.IncrementIdxConfig(configIDOffset - 1, objectsOffset); //configIDOffset could be -1 so the params required are configIDOffset-1
                mExternal.IncrementIdxConfig(configIDOffset - 1, objectsOffset);

                CreateBroadcastObjects(mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, configIDOffset);

                // The objects are re-sorted by ConfigID so that list position follows ConfigID.
                // ApplyRowVisualization and the tooltip methods index the lists directly by ID.
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }
        /// <summary>
        /// Creates the broadcast KNX objects and then the matching SM objects. Example with auto
        /// fan and DPT_20105 and configID 4: the KNX objects get IDs 4 to 12 (signal numbers
        /// 0,1,2,5,6,7,8,9,10), and the SM side restarts at 4 and gets the same IDs.
        /// </summary>
        private void CreateBroadcastObjects(OperatingMode opModeConfig, FanSpeed fanSpeedConfig, int configID = -1)
        {

            int configIDIterator;
            // A configID of -1 means the objects are appended at the current end of each list. The
            // KNX and SM lists use their own Count, which is read again for the SM side further
            // down.
            if (configID == -1)
                configIDIterator = mInternal.KnxObjects.Count;
            else
                configIDIterator = configID;

            //create KNX objects
            CreateKNXSMObject(-1, -1, 0, configIDIterator++, true, true, 0, true, true);
            CreateKNXSMObject(-1, -1, 1, configIDIterator++, false, true, 0, true, true);
            // OpmodeDpt selects one of three operating-mode signal variants (2, 3 or 4). For any
            // other DPT value, no operating-mode object is created.
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                CreateKNXSMObject(-1, -1, 2, configIDIterator++, false, true, 0, true, true, 0);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                CreateKNXSMObject(-1, -1, 3, configIDIterator++, false, true, 0, true, true);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                CreateKNXSMObject(-1, -1, 4, configIDIterator++, false, true, 0, true, true, SIG_KNX_SM_IU_C_MODE_COOL);
            }
            CreateKNXSMObject(-1, -1, 5, configIDIterator++, false, true, 0, true, true);
            if (fanSpeedConfig.AutoEnabled)
                CreateKNXSMObject(-1, -1, 6, configIDIterator++, false, true, 0, true, true, 1);
            CreateKNXSMObject(-1, -1, 7, configIDIterator++, false, true, 0, true, true);
            CreateKNXSMObject(-1, -1, 8, configIDIterator++, false, true, 0, true, true);
            CreateKNXSMObject(-1, -1, 9, configIDIterator++, false, true, 0, true, true);
            // The last KNX call does not post-increment, because configIDIterator is reassigned
            // straight afterwards for the SM side.
            CreateKNXSMObject(-1, -1, 10, configIDIterator, false, true, 0, true, true);

            if (configID == -1)
                configIDIterator = mExternal.SmObjects.Count;
            else
                configIDIterator = configID;

            //create SM objects
            mExternal.CreateSMObject(configIDIterator, configIDIterator++, -1, true, true, true, 0, 0);
            mExternal.CreateSMObject(configIDIterator, configIDIterator++, -1, true, true, false, 1, 1);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                // The three operating-mode variants share the value 2 in the next-to-last
                // argument, in the same way that both fan-speed objects further down share 3.
                mExternal.CreateSMObject(configIDIterator, configIDIterator++, -1, true, true, false, 2, 2);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                mExternal.CreateSMObject(configIDIterator, configIDIterator++, -1, true, true, false, 2, 3);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                mExternal.CreateSMObject(configIDIterator, configIDIterator++, -1, true, true, false, 2, 4);
            }
            mExternal.CreateSMObject(configIDIterator, configIDIterator++, -1, true, true, false, 3, 5);
            if (fanSpeedConfig.AutoEnabled)
                mExternal.CreateSMObject(configIDIterator, configIDIterator++, -1, true, true, false, 3, 6);
            mExternal.CreateSMObject(configIDIterator, configIDIterator++, -1, true, true, false, 4, 7);
            mExternal.CreateSMObject(configIDIterator, configIDIterator++, -1, true, true, false, 5, 8);
            mExternal.CreateSMObject(configIDIterator, configIDIterator++, -1, true, true, false, 6, 9);
            mExternal.CreateSMObject(configIDIterator, configIDIterator, -1, true, true, false, 7, 10);
        }

        /// <summary>
        /// Handles a unit whose outdoor unit changes from oldOUIndex to newOUIndex. The old outdoor
        /// unit's signals are removed only if no other enabled unit still uses it. New signals are
        /// created only if the current unit is enabled and no other enabled unit already uses
        /// newOUIndex. If old and new are equal and no other unit uses that index, the signals are
        /// deleted and then recreated.
        /// </summary>
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {
            bool createNewOU = true, removeOldOU = true;

            if (!mExternal.UnitList[currentUnit].Enabled)
                createNewOU = false;

            foreach (SMUnit unit in mExternal.UnitList)
            {
                if (unit.Index != currentUnit && unit.Enabled)
                {
                    if (unit.OutdoorUnit == oldOUIndex)
                        removeOldOU = false;
                    if (unit.OutdoorUnit == newOUIndex)
                        createNewOU = false;
                }
            }
            if (removeOldOU)
            {
                // Objects are deleted from the highest ConfigID down. If DeleteObject renumbers
                // the objects that follow a removed one, the IDs still waiting in this list stay
                // valid.
                List<SMObject> listSmObjs = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid == oldOUIndex).ToList().OrderByDescending(x => x.ConfigID).ToList();
                foreach (var item in listSmObjs)
                    DeleteObject(item.ConfigID);
            }

            if (createNewOU)
            {
                // The new outdoor-unit signal goes directly after the existing outdoor-unit object
                // with the highest ConfigID, which keeps these signals together. If none exist, it
                // is appended at the end of the SM list.
                List<SMObject> ouSMObjects = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1).ToList();
                if (ouSMObjects.Count > 0)
                {
                    SMObject tempSmObj = new SMObject(ouSMObjects.OrderByDescending(x => x.ConfigID).First());
                    CreateOUSignals(newOUIndex, tempSmObj.ConfigID + 1);
                }
                else
                    CreateOUSignals(newOUIndex, mExternal.SmObjects.Count);
            }
        }

        /// <summary>
        /// Inserts one outdoor-unit object pair at configIDOffset, using the same shift, create and
        /// sort sequence as the broadcast signals, and returns the next free ID. Example: an offset
        /// of 20 puts the object at 20 and returns 21.
        /// </summary>
        public int CreateOUSignals(int ouIndex, int configIDOffset)
        {
            int objectsOffset = 1;//atm it's just one object per OU 
            mInternal.IncrementIdxConfig(configIDOffset - 1, objectsOffset);
            mExternal.IncrementIdxConfig(configIDOffset - 1, objectsOffset);
            CreateThisOUSignals(ouIndex, configIDOffset);

            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();

            return configIDOffset + objectsOffset;
        }

        /// <summary>
        /// Creates one outdoor-unit signal for each distinct outdoor unit among the enabled units.
        /// Example: units on outdoor units 0, 0 and 2 give the list [0, 2] and two signals.
        /// Existing outdoor-unit objects are queried again on each pass, so the second signal lands
        /// at the first one's ConfigID + 1.
        /// </summary>
        private void InitializeOUSignals()
        {
            List<int> tempOuList = mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();
            for (int i = 0; i < tempOuList.Count; i++)
            {
                List<SMObject> ouSMObjects = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1).ToList();
                if (ouSMObjects.Count > 0)
                {
                    SMObject tempSmObj = new SMObject(ouSMObjects.OrderByDescending(x => x.ConfigID).First());
                    CreateOUSignals(tempOuList[i], tempSmObj.ConfigID + 1);
                }
                else
                    CreateOUSignals(tempOuList[i], mExternal.SmObjects.Count);
            }
        }

        /// <summary>
        /// Creates a single KNX object and a single SM object for the outdoor unit, both with unit
        /// ID -1. With an explicit configID both get that ID; with -1 each is appended at its own
        /// list's Count. The SM call passes ouIndex as an extra trailing argument.
        /// </summary>
        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            int configIDIterator;
            if (configID == -1)
                configIDIterator = mInternal.KnxObjects.Count;
            else
                configIDIterator = configID;

            CreateKNXSMObject(-1, ouIndex, 0, configIDIterator, true, true, 0, true, false);

            if (configID == -1)
                configIDIterator = mExternal.SmObjects.Count;
            else
                configIDIterator = configID;

            mExternal.CreateSMObject(configIDIterator, configIDIterator, -1, true, true, true, 0, 0, ouIndex);
        }

        /// <summary>
        /// Internal columns are reported first, and external columns are shifted by the internal
        /// column count. With 12 internal columns, external column 0 appears as 12.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int initialOffset = 0;
            mInternal.GetVisibleColumns(visibleCols, initialOffset);
            initialOffset += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, initialOffset);

            return visibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> columnHeaders = new List<DataGridViewColumn>();

            // ConversionsEnabled returns false in this class, so the list comes back empty.
            if (ConversionsEnabled())
                columnHeaders.AddRange(JalvirixConversion.GetColumnHeaders());

            return columnHeaders;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalKNX_HVAC frm = (frmInternalKNX_HVAC)_form;

            // autocheckNode is true only while the form controls are being filled from the
            // configuration.
            frm.autocheckNode = true;
            frm.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            frm.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
            frm.cb_opModeSetback.Visible = false;
            frm.label20.Visible = false;

            // The DPT_5X_LEG_ME description is added before SelectedIndex is set. The enum value
            // is used directly as the combo index, so the item must already be in the list when
            // that DPT is configured.
            frm.cb_opModeBaseDPT.Items.Add(JalvirixSM.GetDPTDescription(BaseDptHvac.DPT_5X_LEG_ME));
            frm.cb_opModeBaseDPT.SelectedIndex = (int)mInternal.OperatingModeConfig.OpmodeDpt;
            frm.cb_opModeDPT1001.Checked = mInternal.OperatingModeConfig.Dpt1100Enabled;
            frm.cb_opModeDPT5001.Checked = mInternal.OperatingModeConfig.Dpt5001Enabled;
            frm.cb_opModeSetback.Checked = mInternal.OperatingModeConfig.EnableSetback;
            frm.cb_opModeBitControl.Checked = mInternal.OperatingModeConfig.BitControlEnabled;
            frm.cb_opModeBitStatus.Checked = mInternal.OperatingModeConfig.BitStatusEnabled;

            frm.cb_tempSensorEnabled.Checked = mInternal.TempSensorConfig.Enabled;

            frm.cb_fanSpeedDPT.SelectedIndex = (int)mInternal.FanSpeedConfig.DptValue;
            frm.cb_fanSpeedAutoEnabled.Checked = mInternal.FanSpeedConfig.AutoEnabled;
            frm.cb_fanSpeedBitControl.Checked = mInternal.FanSpeedConfig.BitControlEnabled;
            frm.cb_fanSpeedBitStatus.Checked = mInternal.FanSpeedConfig.BitStatusEnabled;

            frm.cb_vanePositionDPT.SelectedIndex = (int)mInternal.VanePositionConfig.DptValue;
            frm.cb_vanePosAutoEnabled.Checked = mInternal.VanePositionConfig.AutoEnabled;
            frm.cb_vanePositionBitControl.Checked = mInternal.VanePositionConfig.BitControlEnabled;
            frm.cb_vanePositionBitStatus.Checked = mInternal.VanePositionConfig.BitStatusEnabled;

            frm.autocheckNode = false;
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalSM frm = (frmExternalSM)_form;

            //Load options
            mExternal.LoadFormOptions(frm, _mComm);
        }

        public override string GetButtonValue(object value, int columnIndex)
        {
            // External columns and any column past the internal ones get the two-space default.
            // Only internal columns receive a computed flag value.
            string signal = "  ";
            string actualValue = (string)value;

            if (columnIndex < mInternal.ColumnsCount)
            {
                signal = mInternal.GetNextFlagValue(actualValue, columnIndex);
            }
            return signal;
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalSM frm = (frmExternalSM)frmExternal;
            // The comm object is stored here before the form uses it. LoadExternalConfigOptions
            // later passes the same _mComm to mExternal.LoadFormOptions.
            _mComm = commObject;

            frm.InitializeComms(_mComm);
            frm.InitializeLicense(mExternal.MaxUnits);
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
            // BACnet auto-naming controls are hidden, and the KNX auto-enumeration event is routed
            // to AutoEnumKNX.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            //Add specific events handler here
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        /// <summary>
        /// sender carries the start address, increment and level, and e.Args[0] holds the selected
        /// grid cells. When mInternal.AutoEnumGroupAddresses returns false, nothing is stored and
        /// no save is flagged.
        /// </summary>
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            KnxAutoEnumStruct knxAutoStruct = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mInternal.AutoEnumGroupAddresses(knxAutoStruct.StartAddress, knxAutoStruct.Increment, knxAutoStruct.Level, selectedCells, mInternal.ColumnsCount)) return;

            foreach (var cell in selectedCells)
            {
                // The first cell of a row holds a 1-based signal number, which becomes a 0-based
                // index. A value of "5" gives index 4.
                int signalIdx = Convert.ToInt32(((DataGridViewCell)cell).OwningRow.Cells[0].Value) - 1;
                StoreUserAddress(signalIdx);
            }
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Columns beyond both protocols return true. External columns are rebased: with 12
        /// internal columns, grid column 14 is checked as external column 2.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool isBlocked = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                isBlocked = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                isBlocked = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            }

            return isBlocked;
        }

        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            return mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex) ? true : false;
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

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                //If Backwards compatibility applies here
                if (new Version(connectedDevice.AppVersion) < new Version("1.0.6.0"))
                    return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message);
            }
            return true;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // Allowed values are looked up from a copy of the SM object at objIndex, using its
            // signal index, outdoor unit, unit and the external temperature mode.
            SMObject smObj = new SMObject(mExternal.SmObjects[objIndex]);
            return JalvirixSM.GetSignalAllowedValues(smObj.SignalIndex, smObj.OUid, smObj.UnitID, mExternal.TemperatureMode);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // The internal tooltip is also built from the SM object at the same index, using its
            // unit, outdoor unit and specific signal index.
            SMObject smObj = new SMObject(mExternal.SmObjects[objIndex]);
            return GetAllowedValues(smObj.UnitID, smObj.OUid, smObj.SignalSpecIndex);
        }

        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An objIndex equal to the list count falls past the end and returns false. Other
                // out-of-range indexes throw, are logged, and also return false.
                if (objIndex == mExternal.SmObjects.Count) //if it's the last one of the list, we exit
                    return false;

                // A border is drawn when UnitID differs between the two rows, which separates the
                // groups of signals for each unit.
                if ((mExternal.SmObjects[objIndex].UnitID != mExternal.SmObjects[lastIndex].UnitID))
                    return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }

            return false;
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            // Validation is routed by column range in the same way as ColumnAllowMultiChange, and
            // the row validation result is discarded. Columns outside both ranges pass, with an
            // empty message.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out RowValidation _);
            }
            else if (colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out RowValidation _);
            }

            return true;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With HideDisabledRows set, a row shows only if its SM device and its KNX object are
            // both enabled. Both are looked up by objCfgId, which relies on the ConfigID-sorted
            // lists.
            if (HideDisabledRows)
                row.Visible = mExternal.IsEnabledDevice(mExternal.SmObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled;
            else
                row.Visible = true;
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // The value order must match the headers from AddSpecificExcelColumnValues: the
            // specific index first, then the internal signal index.
            values = new List<string>
            {
                mExternal.SmObjects[signalIndex].SignalSpecIndex.ToString(), mExternal.SmObjects[signalIndex].SignalIndex.ToString()
            };
            return true;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            values = new List<string>()
            {
                "Sig Specific Index", "Sig Internal Index"
            };
            return true;
        }
        #endregion

        #region Implementing Abstracts

        //Custom FW related actions
        public override bool HasGatewayImage => true;

        //Returns is this product has multiple FW to choose
        public override bool HasModelSelector => true;

        //Returns if some extra informatio has to be printed
        public override bool HasGatewayInformation => true;

        //Returns if the product has different SW versions
        public override bool HasSupportedLicenses => true;

        //Return if the product has generic order codes
        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        //Returns any extra information about this product
        public override string[] GetInformationGateway =>
            new string[] { $"*Some extra features are only available for S700 products" };

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // isDualTemplate is ignored; the licenses come from the external protocol for the KTS
            // platform.
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "INKNXSAMxxxOvoo" };
        }
        #endregion

    }
}
