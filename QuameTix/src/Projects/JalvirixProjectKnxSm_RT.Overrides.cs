/*
 * Builds and maintains two parallel signal lists, KNX objects in mInternal and SM objects in
 * mExternal, plus the grid, form and export hooks that present them as one table. Broadcast
 * signals and per-outdoor-unit scene signals are inserted into both lists at the same ConfigID,
 * after IncrementIdxConfig is called on both sides, and both lists are then re-sorted by ConfigID
 * so that a list position equals a ConfigID. Grid columns put every internal column first, then
 * the external ones offset by mInternal.ColumnsCount, and the column-based overrides route each
 * index to the matching side on that basis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.SM;
using SelroTor;
using Newtonsoft.Json;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxSm_RT: IntesisProject
    {
        #region " Properties "
        #endregion

        #region" Initializers "
        public void CreateBroadcastSignals(int configIDOffset = 0)
        {
            //KNX signals
            if(mExternal.SmObjects.Where(x => (x.UnitID == -1) && (x.OUid == -1)).ToList().Count == 0)
            {
                #region "Broacast Signals KNX"
                //Create SCENE KNX Signals
                var tempIdxConfig = 0;
                // The count must equal the number of objects CreateBroadcastObjects adds: 2 scene,
                // 1 operating mode, 1 setpoint, 1 auto fan speed only when enabled, then locked,
                // power off, on/off and saved gives 9 with auto fan speed and 8 without.
                if(mInternal.FanSpeedConfig.AutoEnabled)
                {
                    tempIdxConfig = 9;
                }
                else
                {
                    tempIdxConfig = 8;
                }

                // Both sides get the same offset and count so that their ConfigIDs stay aligned
                // when the new block is inserted at configIDOffset.
                mInternal.IncrementIdxConfig(configIDOffset - 1, tempIdxConfig);
                mExternal.IncrementIdxConfig(configIDOffset - 1, tempIdxConfig);

                //Create broadcast service tool objects [1,0]
                CreateBroadcastObjects(mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, configIDOffset);

                //Sort lists to ensure proper order (necessary because IU signals could be added before broadcast signals are created)
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                // Without this sort, the inserted objects would sit at the end of the lists while
                // carrying lower ConfigIDs, and positional lookups by ConfigID would hit the wrong
                // objects.
                mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
                #endregion
            }
        }
        /// <summary>
        /// The KNX and SM objects are created in the same order and from the same starting ID. With
        /// a configID such as 0, the pairs get IDs 0, 1, 2 and so on. With -1, each side starts at
        /// its own current count.
        /// </summary>
        private void CreateBroadcastObjects(OperatingMode opModeConfig, FanSpeed fanSpeedConfig, int configID = -1)
        {
            //KNX side
            int iter;
            if (configID != -1)
            {
                iter = configID;
            }
            else
            {
                iter = mInternal.KnxObjects.Count;
            }

            // Scene control
            CreateKNXSMObject(-1, -1, 0, iter++, true, true, 0, true, true, -1, false);
            // The third argument runs through 0 to 10 across the broadcast KNX objects, and the SM
            // objects below reuse the same values in their eighth argument to pair with them.
            CreateKNXSMObject(-1, -1, 1, iter++, false, true, 0, true, true, -1, false);

            //Operating Mode
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                // Only one of these three branches can add an operating mode object, and any other
                // OpmodeDpt value adds none.
                CreateKNXSMObject(-1, -1, 2, iter++, false, true, 0, true, true, 0, false);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                CreateKNXSMObject(-1, -1, 3, iter++, false, true, 0, true, true, -1, false);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                CreateKNXSMObject(-1, -1, 4, iter++, false, true, 0, true, true, SIG_KNX_SM_IU_C_MODE_COOL, false);
            }

            //Temp Setpoint
            CreateKNXSMObject(-1, -1, 5, iter++, false, true, 0, true, true, -1, false);

            //Fan Speed
            if (fanSpeedConfig.AutoEnabled)
            {
                // Only the auto fan speed object is conditional, which matches the choice between
                // 9 and 8 in CreateBroadcastSignals.
                CreateKNXSMObject(-1, -1, 6, iter++, false, true, 0, true, true, 1, false);
            }
            //Locked
            CreateKNXSMObject(-1, -1, 7, iter++, false, true, 0, true, true, -1, false);
            //Power off
            CreateKNXSMObject(-1, -1, 8, iter++, false, true, 0, true, true, -1, false);
            //Onoff
            CreateKNXSMObject(-1, -1, 9, iter++, false, true, 0, true, true, -1, false);
            //Saved
            CreateKNXSMObject(-1, -1, 10, iter, false, true, 0, true, true, -1, false);


            //Create system manager side object
            if (configID != -1)
            {
                iter = configID;
            }
            else
            {
                iter = mExternal.SmObjects.Count;
            }
            // The first argument reads iter before iter++ increments it, so both ID arguments get
            // the same value, and iter then advances for the next object.
            mExternal.CreateSMObject(iter, iter++, -1, true, true, true, 0, 0, -1, -1, false);
            mExternal.CreateSMObject(iter, iter++, -1, true, true, false, 1, 1, -1, -1, false);

            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                mExternal.CreateSMObject(iter, iter++, -1, true, true, false, 2, 2, -1, -1, false);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                mExternal.CreateSMObject(iter, iter++, -1, true, true, false, 2, 3, -1, -1, false);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                mExternal.CreateSMObject(iter, iter++, -1, true, true, false, 2, 4, -1, -1, false);
            }

            //Temp Setpoint
            mExternal.CreateSMObject(iter, iter++, -1, true, true, false, 3,  5, -1, -1, false);
            if (fanSpeedConfig.AutoEnabled)
            {
                mExternal.CreateSMObject(iter, iter++, -1, true, true, false, 3,  6, -1, -1, false);
            }
            //Locked
            mExternal.CreateSMObject(iter, iter++, -1, true, true, false, 4,  7, -1, -1, false);
            //Power off
            mExternal.CreateSMObject(iter, iter++, -1, true, true, false, 5,  8, -1, -1, false);
            //OnOff
            mExternal.CreateSMObject(iter, iter++, -1, true, true, false, 6,  9, -1, -1, false);
            //Saved
            mExternal.CreateSMObject(iter, iter, -1, true, true, false, 7, 10, -1, -1, false);
        }
        /// <summary>
        /// The current unit is excluded from both checks, and only enabled units count. The old
        /// OU's objects are removed when no other enabled unit uses that OU. A signal for the new
        /// OU is created only when the current unit is enabled and no other enabled unit already
        /// uses the new OU.
        /// </summary>
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {
            //Check if there is a unit using the new OU already, or the unit is disabled, and the current one is the only one left using the old OU
            bool deleteIfAlreadyExist = true;
            bool deleteOldIndex = true;

            if (!mExternal.UnitList[currentUnit].Enabled)
            {
                deleteIfAlreadyExist = false;
            }

            foreach (SMUnit unt in mExternal.UnitList)
            {
                if (unt.Index != currentUnit && unt.Enabled)
                {
                    if (unt.OutdoorUnit == oldOUIndex)
                        deleteOldIndex = false;
                    
                    if (unt.OutdoorUnit == newOUIndex)
                    {
                        deleteIfAlreadyExist = false;
                    }
                }
            }

            if (deleteOldIndex)
            {
                // Objects are deleted from the highest ConfigID down.
                foreach (SMObject obj in mExternal.SmObjects.Where(x => (x.UnitID == -1 && x.OUid == oldOUIndex)).ToList().OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(obj.ConfigID);
                }
            }

            if (deleteIfAlreadyExist)
            {
                // The new OU signal is placed right after the existing OU signal with the highest
                // ConfigID. For example, if that object has ConfigID 14, the new one goes in at
                // 15.
                var tempOUIDs = mExternal.SmObjects.Where(x => (x.UnitID == -1 && x.OUid != -1)).ToList();
                if (tempOUIDs.Count > 0)
                {
                    var highestOUIDObject = new SMObject(tempOUIDs.OrderByDescending(x => x.ConfigID).First());
                    CreateOUSignals(newOUIndex, highestOUIDObject.ConfigID + 1);
                }
                else
                {
                    // With no OU signals present, the new one is added at the end of the SM list.
                    CreateOUSignals(newOUIndex, mExternal.SmObjects.Count);
                }
            }
        }
        /// <summary>
        /// Adds one scene-control signal for the OU at configIDOffset on both sides and returns the
        /// next ConfigID after it. For example, an offset of 20 returns 21.
        /// </summary>
        public int CreateOUSignals(int ouIndex, int configIDOffset)
        {
            //Create scene control
            int idxChanged = 1;
            mInternal.IncrementIdxConfig(configIDOffset - 1, idxChanged);
            mExternal.IncrementIdxConfig(configIDOffset - 1, idxChanged);

            //Create OUID's signals
            CreateThisOUSignals(ouIndex, configIDOffset);

            //Sort lists to ensure proper order
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();

            return configIDOffset + idxChanged;
        }
        /// <summary>
        /// Creates one OU signal for each distinct OutdoorUnit value used by enabled units.
        /// </summary>
        private void InitializeOUSignals()
        {
            //Get all different OU in Use
            List<int> tempOUInUse = mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();

            for (int i = 0; i < tempOUInUse.Count; i++)
            {
                //Get last ConfigID for each OU
                List<SMObject> tempOUsIDs = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1).ToList();
                if (tempOUsIDs.Count > 0)
                {
                    var highestOUIDObject = new SMObject(tempOUsIDs.OrderByDescending(x => x.ConfigID).First());

                    CreateOUSignals(tempOUInUse[i], highestOUIDObject.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(tempOUInUse[i], mExternal.SmObjects.Count);
                }

            }
        }
        /// <summary>
        /// Creates exactly one KNX object and one SM object for the OU, both at configID, or at
        /// each list's own count when configID is -1.
        /// </summary>
        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            //KNX Signals
            int iter;
            if (configID != -1)
            {
                iter = configID;
            }
            else
            {
                iter = mInternal.KnxObjects.Count;
            }
            //Scene control
            CreateKNXSMObject(-1, ouIndex, 0, iter, true, true, 0, true, false, -1, false);


            //Create System Manager signals
            if (configID != -1)
            {
                iter = configID;
            }
            else
            {
                iter = mExternal.SmObjects.Count;
            }
            mExternal.CreateSMObject(iter, iter, -1, true, true, true, 0, 0, ouIndex, -1, false);
        }
        #endregion

        #region " Options forms loaders"
        /// <summary>
        /// External column indexes follow the internal ones. For example, with 10 internal columns,
        /// external column 0 is reported as 10.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int colBegin = 0;

            mInternal.GetVisibleColumns(visibleCols, colBegin);

            colBegin += mInternal.ColumnsCount;

            mExternal.GetVisibleColumns(visibleCols, colBegin);

            return visibleCols;
        }
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> tempColumnsList = new List<DataGridViewColumn>();

            if(ConversionsEnabled())
            {
                tempColumnsList.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return tempColumnsList;
        }
        /// <summary>
        /// autocheckNode is set before the controls are filled and cleared after the last one.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalKNX_HVAC frm = (frmInternalKNX_HVAC)_form;
            #region "KNX Config"
            //Configure custom values
            frm.autocheckNode = true;

            frm.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            frm.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;

            // The setback checkbox and its label are hidden, although the checkbox's Checked state
            // is still loaded below.
            frm.cb_opModeSetback.Visible = false;
            frm.label20.Visible = false;

            // The extra DPT entry is added before SelectedIndex is set, because the cast assumes
            // the enum's numeric value equals the item's position in the combo box. A value with
            // no matching item would make the assignment throw.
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

            //End changing custom values
            frm.autocheckNode = false;
            #endregion
        }
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalSM frm = (frmExternalSM)_form;
            // Relies on _mComm, which is stored by InitializeExternalComms.
            mExternal.LoadFormOptions(frm, _mComm);

            return;
        }
        #endregion

        /// <summary>
        /// Only internal columns cycle their flag value. For any other column the result is the
        /// two-space string.
        /// </summary>
        public override string GetButtonValue(object value, int columnIndex)
        {
            string tempValue = "  ";
            string thisValue = (string)value;

            if (columnIndex < mInternal.ColumnsCount)
            {
                tempValue = mInternal.GetNextFlagValue(thisValue, columnIndex);
            }

            return tempValue;
        }
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalSM SMForm = (frmExternalSM)frmExternal;

            // _mComm is stored before the form is initialised, and it stays in place for later
            // calls to LoadExternalConfigOptions.
            _mComm = commObject;
            SMForm.InitializeComms(_mComm);
            SMForm.InitializeLicense(mExternal.MaxUnits);
        }

        #region " Permissions & special rules "
        #region "Rows & Columns"
        public override bool CheckWriteEnabledInternal(int index) => mInternal.GetWriteEnabled(index);

        public override bool CheckWriteEnabledExternal(int index) => mExternal.GetWriteEnabled(index);
        #endregion

        #region "Clicks or Changes"
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            // Each call to this method adds one more subscription to the control's AutoEnumKNX
            // event.
            stuControl.AutoEnumKNX += new EventHandler<MyEventArgs>(AutoEnumKNX);

            return stuControl;
        }
        /// <summary>
        /// The sender carries the start address, increment and level, and e.Args[0] carries the
        /// selected grid cells.
        /// </summary>
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            KnxAutoEnumStruct tempAutoEnum = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];

            if (mInternal.AutoEnumGroupAddresses(tempAutoEnum.StartAddress, tempAutoEnum.Increment, tempAutoEnum.Level, cells, mInternal.ColumnsCount))
            {
                foreach (DataGridViewCell cell in cells)
                {
                    // Cell 0 holds the one-based row number, so a row showing 5 stores the address
                    // for object index 4. If several selected cells share a row, that row's
                    // address is stored once per cell.
                    StoreUserAddress(Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1);
                }

                // Save state is flagged only when the auto-enumeration succeeds.
                UpdateNeedSave(sender, e);
            }
        }
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowMulti = true;

            if (columnIndex < mInternal.ColumnsCount)
            {
                // Columns past both ranges allow multi-change by default.
                allowMulti = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                // Unlike ValidateCell, the external check receives the unshifted grid column
                // index.
                allowMulti = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowMulti;
        }
        public override bool IsEnabledObject(int objectId) => true;
        /// <summary>
        /// The result depends only on the internal side's check of the row and column, not on the
        /// value argument.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }
        #endregion
        #endregion

        #region " Project Characteristics "
        public override bool IsFixedRows() => true;
        public override bool IsFixedFlags() => false;
        public override bool ImportAvailable() => true;
        public override bool ConversionsEnabled() => false;
        public override InternalProtocol GetInternalProtocol() => mInternal;
        #endregion

        #region "Serial Number Panel"
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null; //default image
        public override string[] GetInformationGateway
        {
            get
            {
                return new string[] { "*Some extra features are only available for S700 products" };
            }
        }
        public override string[] GetAvailableLicense(bool isDualTemplate=false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }
        public override string[] GetOrderCodes(bool isDualTemplate=false)
        {
            return new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770SAMXXSO000", "IN770SAM00SO000", "IN770SAM00MO000" };
        }
        /// <summary>
        /// Maps the numeric license codes 1, 2 and 4 to names. Any other number, such as "3", and
        /// any non-numeric text are returned unchanged.
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            if (int.TryParse(appLicense, out int appLicenseValue))
            {
                switch (appLicenseValue)
                {
                    case 1:
                        return "Small";
                    case 2:
                        return "Medium";
                    case 4:
                        return "XXS";
                }
            }

            return appLicense;
        }
        #endregion

        #region " Diagnostic & Signal Panel tooltips "
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // The object is taken by grid index from the SM list, so this relies on the list being
            // ordered by ConfigID.
            var smObject = new SMObject(mExternal.SmObjects[objIndex]);

            return JalvirixSM.GetSignalAllowedValues(smObject.SignalIndex, smObject.OUid, smObject.UnitID, mExternal.TemperatureMode);
        }
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // The internal tooltip also reads the SM list, using its UnitID, OUid and
            // SignalSpecIndex.
            var smObject = new SMObject(mExternal.SmObjects[objIndex]);

            return GetAllowedValues(smObject.UnitID, smObject.OUid, smObject.SignalSpecIndex);
        }
        #endregion

        #region " Formatters "
        /// <summary>
        /// A border is drawn between two rows that belong to different units. An objIndex equal to
        /// the SM list's count, one past the last row, gets no border.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.SmObjects.Count)
                    return false;
                else if (mExternal.SmObjects[objIndex].UnitID != mExternal.SmObjects[lastIndex].UnitID)
                    return true;
                else
                    return false;

            }
            catch (Exception ex)
            {
                // Any failure, such as an index outside the SM list, is logged and treated as no
                // border.
                SessionLog.WriteError(ex);
                return false;
            }
        }
        #endregion

        #region " Diagnostic performanc "
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        /// <summary>
        /// Checks if the input is a valid value of the column of the internal or the external
        /// </summary>
        /// <param name="colIndex">Index of the column</param>
        /// <param name="formattedValue">value to be checked</param>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";

            // Internal columns are checked with the grid index as given.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out _);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                // External columns are shifted to the external side's own numbering. For example,
                // with 10 internal columns, grid column 12 is checked as external column 2.
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out _);
            }

            // Columns beyond both sides are accepted with an empty error message.
            return true;
        }
        #endregion

        #region "Different tabs outputs"
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                // The same objCfgId indexes both lists, so this relies on both being sorted by
                // ConfigID with matching positions. A row is visible only when the SM device and
                // the KNX object are both enabled.
                row.Visible = mExternal.IsEnabledDevice(mExternal.SmObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled;
            }
            else
            {
                row.Visible = true;
            }

        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            var smObject = mExternal.SmObjects[signalIndex];

            // The two values follow the order of the headers returned by
            // AddSpecificExcelColumnValues, specific index first and then internal index.
            values = new List<string>{
                smObject.SignalSpecIndex.ToString(),
                smObject.SignalIndex.ToString(),
            };
            
            return true;
        }
        
        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            values = new List<string>
            {
                "Sig Specific Index",
                "Sig Internal Index"
            };
            return true;
        }
        
        internal override bool GetEnabledResetConsumptions()
        {
            // Resetting consumptions requires both the consumption function and its restart option
            // to be enabled.
            return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
        }
        #endregion
    }
}
