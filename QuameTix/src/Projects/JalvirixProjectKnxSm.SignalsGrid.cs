/*
 * Keeps a grid of signal rows in which each KNX communication object in mInternal.KnxObjects is
 * paired with the SM object at the same index in mExternal.SmObjects. A grid row finds its pair
 * through the number in its first cell minus one. Edits flow back through both sides' SaveThisRow
 * and into the address store. Unit events from the SM form delete, create and renumber signals in
 * both lists together, so position and ConfigID stay matched. CheckProject runs its checks in a
 * fixed order and stops at the first failure.
 */
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.SM;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxSm : IntesisProject
    {
        /// <summary>
        /// Populates extra parameters for a datagridview row
        /// </summary>
        void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // The text cell carries the conversion summary string and the button cell beside it
            // shows the enabled text or "-"; both are appended to the row below, the text cell
            // first.
            var dummyCell = new DataGridViewTextBoxCell();
            DataGridViewTextButtonCell buttonCell;

            dummyCell.Value = "";

            buttonCell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    // The handler reads the index from the clicked row rather than trusting the
                    // captured i. It takes the first selected cell of the grid two parents above
                    // the button control, and uses that row's first cell minus one; for example a
                    // first cell of "7" gives index 6.
                    var _ownerControl = (Control)o;
                    var _ownerCell = ((DataGridView)_ownerControl.Parent.Parent).SelectedCells[0];
                    i = Convert.ToInt32(_ownerCell.OwningRow.Cells[0].Value) - 1;
                    // The cell one column left of the button is the summary text cell, because
                    // PopulateExtraParameters adds the text cell immediately before the button.
                    var dd = ((DataGridView)_ownerControl.Parent.Parent).Rows[_ownerCell.RowIndex].Cells[_ownerCell.ColumnIndex - 1];

                    // Both sides are wrapped as ConversionObject instances for the dialog; the
                    // stored objects change only if the user saves.
                    var jalvirixObject = new ConversionObject(mInternal.KnxObjects[i]);
                    var extObject = new ConversionObject(mExternal.SmObjects[i]);

                    using (var conversionForm = new frmSelectConversion(mFilters, mOperations, jalvirixObject, extObject, Internal_Protocol.KNX, External_Protocol.SM))
                    {
                        conversionForm.StartPosition = FormStartPosition.CenterParent;
                        conversionForm.ShowDialog();

                        // A cancelled dialog leaves both objects, the summary cell and the caption
                        // untouched, and does not mark the project as needing a save.
                        if (conversionForm.SaveResults)
                        {
                            // ReplaceConversions returns the object that is stored back at index i
                            // on each side, so the two lists stay aligned.
                            mInternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[i], conversionForm.InternalObject);
                            mExternal.SmObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.SmObjects[i], conversionForm.ExternalObject);

                            // If any one of the four filter or operation lists is non-empty, the
                            // summary string is rebuilt and the button shows the enabled text;
                            // otherwise both are reset.
                            if (conversionForm.InternalObject.FilterIDs.Count > 0 ||
                                conversionForm.InternalObject.OperationIDs.Count > 0 ||
                                conversionForm.ExternalObject.FilterIDs.Count > 0 ||
                                conversionForm.ExternalObject.OperationIDs.Count > 0)
                            {
                                dd.Value = JalvirixConversion.CreateStringFromConversions(conversionForm.InternalObject.FilterIDs, conversionForm.InternalObject.OperationIDs,
                                                                                        conversionForm.ExternalObject.FilterIDs, conversionForm.ExternalObject.OperationIDs);

                                (e).Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                dd.Value = "";

                                (e).Text = "-";
                            }

                            UpdateNeedSave("", e);
                        }
                    }

                    // The event is marked handled whether the dialog was saved or cancelled.
                    e.Handled = true;
                }
            };

            // This is the same four-list test the click handler uses, applied when the row is
            // first built, so a new row starts out in the same state a save would give it.
            if (mInternal.KnxObjects[i].FilterIDs.Count > 0 ||
                mInternal.KnxObjects[i].OperationIDs.Count > 0 ||
                mExternal.SmObjects[i].FilterIDs.Count > 0 ||
                mExternal.SmObjects[i].OperationIDs.Count > 0)
            {
                dummyCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs,
                                                                                    mExternal.SmObjects[i].FilterIDs, mExternal.SmObjects[i].OperationIDs);

                buttonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                buttonCell.Value = "-";
            }

            // The add order matters: the click handler finds the summary cell at ColumnIndex - 1.
            row.Cells.Add(dummyCell);
            row.Cells.Add(buttonCell);

            // For virtual KNX objects the conversion button is made read-only, so conversions
            // cannot be edited there.
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                buttonCell.ReadOnly = true;
            }
        }
        #region Methods
        /// <summary>
        /// Splits one grid row into its KNX part and its SM part. Cells 0 up to the internal column
        /// count go to mInternal, and the next run of external-count cells goes to mExternal. With
        /// 5 internal and 4 external columns, cells 0–4 are internal and cells 5–8 are external.
        /// Each cell is cloned and its Value is assigned explicitly.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow row = new DataGridViewRow();
            // The first cell holds a one-based row number, and the object index is that number
            // minus one.
            int configIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int c = 0; c < mInternal.GetInternalCols().Count; c++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[c].Clone();
                cell.Value = oldDataRow.Cells[c].Value;
                row.Cells.Add(cell);
            }
            mInternal.SaveThisRow(row, configIndex);

            row = new DataGridViewRow();

            for (int d = mInternal.GetInternalCols().Count; d < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); d++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[d].Clone();
                cell.Value = oldDataRow.Cells[d].Value;
                row.Cells.Add(cell);
            }
            mExternal.SaveThisRow(row, configIndex);

            // This runs after both SaveThisRow calls, so the address store receives the values
            // just saved.
            StoreUserAddress(configIndex);
        }
        /// <summary>
        /// Records one signal's KNX addressing against an HvacCharacter key. The key is built from
        /// the SM signal index, unit ID and outdoor-unit ID, with port index -1. The KNX sending
        /// address, enabled flag, listening-address string and flags string are passed along with
        /// it.
        /// </summary>
        void StoreUserAddress(int idxConfig)
        {
            string _listContactsString = JalvirixKnx.GetListeningGAString(mInternal.KnxObjects[idxConfig].ListeningGAList);
            string _flagsString = JalvirixKnx.GetFlagsStringFromObject(mInternal.KnxObjects[idxConfig]);
            HvacCharacter tempCharac = new HvacCharacter()
            {
                Signal = mExternal.SmObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.SmObjects[idxConfig].UnitID,
                OuIndex = mExternal.SmObjects[idxConfig].OUid,
                PortIndex = -1
            };
            AddressesStorer.AddItem(tempCharac, mInternal.KnxObjects[idxConfig].SendingGA.AddressString, mInternal.KnxObjects[idxConfig].Enabled, false, _listContactsString, _flagsString);
        }
        /// <summary>
        /// Removes the same index from both lists so the pairing by position holds, then renumbers
        /// config indexes on both sides. Callers pass ConfigID as the list index, so ConfigID must
        /// equal list position when this is called.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.SmObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }
        /// <summary>
        /// Returns false for every index.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.KnxObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// A signal counts as a control when its SM object is not a status object.
        /// </summary>
        internal bool IsControl(int index)
        {
            return (!mExternal.SmObjects[index].IsStatus);
        }
        public override bool IsGeneralRow(int index)
        {
            return (mInternal.KnxObjects[index].IsGeneral);
        }
        /// <summary>
        /// Alternates the base color by group parity: an even groupID uses GetBaseColor(5, false)
        /// and an odd one uses GetBaseColor(5, true). For example, group 3 takes the true variant.
        /// </summary>
        Color GetColorTemplate(int groupID, bool dark)
        {
            if (groupID % 2 == 0)
            {
                return JalvirixColors.GetBaseColor(5, false);
            }
            else
            {
                return JalvirixColors.GetBaseColor(5, true);
            }
        }
        /// <summary>
        /// Text is black when the SM object's device is enabled, and the disabled fore color
        /// otherwise.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            return mExternal.IsEnabledDevice(mExternal.SmObjects[objectIndex]) == true ? Color.Black : JalvirixColors.FORE_CELL_DISABLED;
        }
        /// <summary>
        /// Checks run in order: at least one enabled object, KNX parameters, SM parameters,
        /// license, then per-object checks. The first failure returns false with its error kind,
        /// and messages from CheckSMParams and CheckLicense pass straight through. Success depends
        /// only on firstError being -1 after CheckObjects, not on the message text.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            #region 1. Check Objetcs nulls
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            #endregion
            #region 2. Check KNX Params
            if (!CheckKNXParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }
            #endregion
            #region 3. Check SM Params
            if (!mExternal.CheckSMParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            #endregion
            #region 4. Check license
            if (CheckLicense(out errorMessage) == false)
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            #endregion
            #region 5. Check Objects
            // CheckObjects returns "0" when no object reports a problem; otherwise it returns the
            // first message found.
            errorMessage = CheckObjects(ref firstError);
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            else
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
            #endregion
        }
        bool CheckKNXParams()
        {
            return true;
        }
        /// <summary>
        /// Both sides are re-indexed against the same shared filter and operation collections.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }
        /// <summary>
        /// Prepares the KNX form for embedding: not top-level, scrolling, and filling its host. Its
        /// address, option, mode, fan, vane and sensor events are routed to this project.
        /// </summary>
        public override Form LoadInternalForm()
        {
            //Protocol form
            var resultForm = (frmInternalKNX_HVAC)GetInternalForm();
            resultForm.UpdateInfo += UpdateInfoInternal;
            resultForm.TopLevel = false;
            resultForm.AutoScroll = true;
            resultForm.Dock = DockStyle.Fill;
            resultForm.SetVanesPosition(false);

            resultForm.UpdateOpMode += UpdateOpMode;
            resultForm.UpdateFanSpeed += UpdateFanSpeed;
            resultForm.UpdateVanePos += UpdateVanePos;
            resultForm.UpdateTempSensor += UpdateTempSensor;

            return resultForm;
        }
        /// <summary>
        /// Prepares the SM form for embedding and subscribes to its unit events, which drive the
        /// signal create and delete logic below; dual setpoint and consumption are switched off.
        /// </summary>
        public override Form LoadExternalForm()
        {
            var resultForm = (frmExternalSM)GetExternalForm();
            resultForm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            resultForm.AddRemoveUnit += AddRemoveUnit;
            resultForm.ModifyUnit += ModifyUnit;
            resultForm.InitializeUnits += InitializeUnits;
            resultForm.UpdateTemperatureMode += UpdateTemperatureMode;
            resultForm.EnableDualSetpoint(false);
            resultForm.SetConsumptionEnabled(false);
            resultForm.TopLevel = false;
            resultForm.AutoScroll = true;
            resultForm.Dock = DockStyle.Fill;
            return resultForm;
        }
        /// <summary>
        /// Only enabled KNX objects are checked, in list order, and the loop stops at the first
        /// result that is not "0".
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            var configList = mInternal.KnxObjects.Where(x => x.Enabled).ToList();
            for (int i = 0; i < configList.Count; i++)
            {
                var ret = mInternal.CheckProjectObjects(configList[i], ref firstError);
                if (ret != "0")
                {
                    return ret;
                }
            }
            return "0";
        }
        /// <summary>
        /// Rebuilds the enabled-object lists that both license checks read. Each enabled KNX object
        /// is copied with ExternalID set to its position among the enabled ones, and paired with
        /// the SM object at the same index. For enabled objects at indexes 0, 2 and 5, the
        /// ExternalIDs are 0, 1 and 2. The lists are cleared only after both checks pass.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledSMObjects = new List<SMObject>();

            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled)
                {
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]) { ExternalID = (short)mInternal.EnabledKnxObjects.Count });
                    mExternal.EnabledSMObjects.Add(mExternal.SmObjects[i]);
                }
            }
            if (!mInternal.CheckLicense(out errorMessage)) return false;
            if (!mExternal.CheckLicense(out errorMessage)) return false;
            mExternal.EnabledSMObjects.Clear();
            mInternal.EnabledKnxObjects.Clear();

            errorMessage = "";
            return true;
        }
        /// <summary>
        /// A line starting with "0" is parsed as a KNX value; any other line goes to the SM parser.
        /// If parsing throws, the error is logged and id and value are both set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
        }
        /// <summary>
        /// Column 1 is the KNX value column; any other column index builds an SM update line. Any
        /// exception is logged and an empty string is returned.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }
        /// <summary>
        /// This uses the same column split as CreateUpdateValueLine: column 1 asks the KNX side and
        /// any other column asks the SM side. On an exception it returns an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string ret;
                if (columnIndex == 1)
                {
                    ret = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    ret = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return ret;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }
        /// <summary>
        /// Returns the KNX ask line first and the SM ask line second. If either builder throws,
        /// both entries are empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                var tempReturnValue = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return tempReturnValue;
            }
        }
        /// <summary>
        /// firstError is set to -1 and not changed here. On any exception the failure is logged and
        /// false is returned.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                var intObjList = new List<KnxComObject>();
                var outObjList = new List<SMObject>();

                // Each object's index is its row position in the spreadsheet, and SM cells begin after
                // mInternal.ColumnsCount columns in each spreadsheet row.
                for (int i = 0; i < excelRows.Count; i++)
                {
                    intObjList.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, i, false));
                    outObjList.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, i, false));
                }
                // The project objects are replaced only after every spreadsheet row has parsed,
                // and the grid is then rebuilt from the restored configuration.
                RestoreUserConfig(intObjList, outObjList);
                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Validates a spreadsheet row in up to three stages and compares RowValidation values by
        /// their order, so a greater value replaces the current result. The internal cells are
        /// checked first. When the internal result is ERROR, nothing else is checked.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation result, tempCheck;
            DataGridViewRow rowtoCheck;
            rowtoCheck = new DataGridViewRow();

            #region Internal codified cells
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                var cell = (DataGridViewCell)row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                rowtoCheck.Cells.Add(cell);

                // ReadOnly is cleared on the copy, not on the spreadsheet's own cell.
                cell.ReadOnly = false;
            }
            result = mInternal.CheckThisExcelRow(rowtoCheck, out errorMessage);
            #endregion
            if (result != RowValidation.ERROR)
            {
                rowtoCheck = new DataGridViewRow();
                #region External codified cells
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    var cell = (DataGridViewCell)row.Cells[i].Clone();
                    cell.Value = row.Cells[i].Value;
                    rowtoCheck.Cells.Add(cell);

                    cell.ReadOnly = false;
                }

                // The SM check also receives the two cells that follow the SM columns. With 5
                // internal and 4 external columns, it gets cells 5–8 and then cells 9 and 10.
                var Column = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                Column.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                rowtoCheck.Cells.Add(Column);
                Column.ReadOnly = false;

                Column = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                Column.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                rowtoCheck.Cells.Add(Column);
                Column.ReadOnly = false;

                tempCheck = mExternal.CheckThisExcelRow(rowtoCheck, out string sMIntegrity);
                #endregion
                // A worse SM result replaces the internal one, together with its message.
                if (tempCheck > result)
                {
                    errorMessage = sMIntegrity;
                    return tempCheck;
                }

                #region Conversions
                // The conversion result is compared against the SM result and returned when
                // greater. In that case errorMessage still holds the internal check's message.
                var conversionCheck = CheckConversionRowIntegrity(row, null);
                if (conversionCheck > tempCheck)
                {
                    return conversionCheck;
                }
                #endregion
            }
            return result;
        }
        /// <summary>
        /// Dispatches on the sending control's Name. The new value is stored in every matching
        /// case, but a save is flagged only when it differs from the old one.
        /// </summary>
        void UpdateInfoInternal(object sender, EventArgs e)
        {
            var currentControl = (Control)sender;
            bool hasChanged = false;

            switch (currentControl.Name)
            {
                case "tb_physicalAddress":
                    int newPhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(currentControl.Text);
                    if (mInternal.PhysicalAddress != newPhysicalAddress) hasChanged = true;
                    mInternal.PhysicalAddress = newPhysicalAddress;
                    break;
                case "cb_useExtAddresses":
                    var currentCheckbox = (CheckBox)currentControl;
                    if (mInternal.UseExtendedAddresses != currentCheckbox.Checked) hasChanged = true;
                    mInternal.UseExtendedAddresses = currentCheckbox.Checked;
                    break;
                default: break;
            }

            if (hasChanged) UpdateNeedSave(sender, e);
        }
        #region External events
        /// <summary>
        /// Args holds the unit index, whether to refresh the grid, and whether to send a message.
        /// The sender is copied before use. The previous outdoor unit and enabled flag are read
        /// before the list entry is replaced.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            #region Definition
            var args = (MyEventArgs)e;
            var unitToCheck = new SMUnit((SMUnit)sender);
            int idx = (int)args.Args[0];
            bool updateGV = (bool)args.Args[1];
            bool sendMessage = (bool)args.Args[2];
            int prevOutdoorUnit = mExternal.UnitList[idx].OutdoorUnit;
            int newOutdoorUnit = unitToCheck.OutdoorUnit;

            bool prevEnabled = mExternal.UnitList[idx].Enabled;
            bool enabled = unitToCheck.Enabled;
            #endregion
            //If the modified units are the same that the previous units
            if (JalvirixSM.SMUnitsEqual(unitToCheck, mExternal.UnitList[idx]))
            {
                if (updateGV && sendMessage)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }
            else
            {
                mExternal.UnitList[idx] = unitToCheck;
                // A unit that is now disabled loses its signals before the outdoor-unit signals
                // are updated. A unit that has just become enabled gets its outdoor-unit signals
                // updated first and then has its own signals created. A unit enabled both before
                // and after is only replaced.
                if (!mExternal.UnitList[idx].Enabled)
                {
                    DeleteUnitSignals(mExternal.UnitList[idx]);
                    UpdateOUSignals(prevOutdoorUnit, newOutdoorUnit, idx);
                }
                else if (enabled && !prevEnabled)
                {
                    UpdateOUSignals(prevOutdoorUnit, newOutdoorUnit, idx);
                    CreateUnitSignals(mExternal.UnitList[idx]);
                }

                if (updateGV)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
            }
        }
        /// <summary>
        /// Args holds the unit index and whether to send a message. A changed, disabled unit is
        /// stored but its signals are left as they are, and no save is flagged.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            #region Definition
            var args = (MyEventArgs)e;
            var unitToCheck = new SMUnit((SMUnit)sender);
            int idx = (int)args.Args[0];
            bool sendMessage = (bool)args.Args[1];
            int prevOutdoorUnit = mExternal.UnitList[idx].OutdoorUnit;
            int newOutdoorUnit = unitToCheck.OutdoorUnit;
            #endregion
            //If the modified units are the same that the previous units
            if (JalvirixSM.SMUnitsEqual(unitToCheck, mExternal.UnitList[idx]))
            {
                return;
            }
            else
            {
                mExternal.UnitList[idx] = unitToCheck;
                if (!unitToCheck.Enabled)
                {
                    return;
                }

                // An enabled unit's signals are deleted and recreated, so they reflect the new
                // settings. The grid refreshes only when sendMessage is set, but the save flag is
                // raised in both cases.
                DeleteUnitSignals(mExternal.UnitList[idx]);
                UpdateOUSignals(prevOutdoorUnit, newOutdoorUnit, idx);
                CreateUnitSignals(mExternal.UnitList[idx]);

                if (sendMessage)
                {
                    UpdateSignalsGridView("", e);
                }
                UpdateNeedSave("", e);
            }
        }
        /// <summary>
        /// Replaces the whole unit list with a copy of the sender's list. Every SM object tied to a
        /// unit or an outdoor unit is removed, outdoor-unit signals are rebuilt, and signals are
        /// created for each enabled unit.
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {
            var units = (List<SMUnit>)sender;

            mExternal.UnitList = units.ToList();
            // Deleting in descending ConfigID order means each removal leaves lower ConfigIDs at
            // their current list positions, which DeleteObject's index-based removal needs.
            var auxObjectList = mExternal.SmObjects.Where(x => x.UnitID != -1 || x.OUid != -1).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (var item in auxObjectList)
            {
                DeleteObject(item.ConfigID);
            }

            InitializeOUSignals();
            foreach (var item in mExternal.UnitList)
            {
                if (item.Enabled)
                {
                    CreateUnitSignals(item);
                }
            }
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }
        /// <summary>
        /// Stores a changed unit and flags a save, without touching any signal or refreshing the
        /// grid.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            #region Definition
            var args = (MyEventArgs)e;
            var unitToCheck = new SMUnit((SMUnit)sender);
            #endregion
            //If the modified units are the same that the previous units
            if (JalvirixSM.SMUnitsEqual(unitToCheck, mExternal.UnitList[(int)args.Args[0]]))
            {
                return;
            }
            mExternal.UnitList[(int)args.Args[0]] = unitToCheck;
            UpdateNeedSave("", e);
        }
        void DeleteUnitSignals(SMUnit unit)
        {
            // Matches on UnitID equal to the unit's Index and deletes in descending ConfigID
            // order, for the same reason as in InitializeUnits.
            var auxList = mExternal.SmObjects.Where(x => x.UnitID == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (var item in auxList)
            {
                DeleteObject(item.ConfigID);
            }
        }
        /// <summary>
        /// Creates unit-specific signals
        /// </summary>
        public void CreateUnitSignals(SMUnit unit)
        {
            // The insertion point comes from the unit's index, and the number of new signals
            // depends on the operating mode, fan speed and temperature sensor configuration.
            var firstHVACIdx = CalculteIdToInsert(unit.Index);
            var signalsToAdd = GetSignalsToAdd(unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.TempSensorConfig);

            // Existing config IDs on both sides are shifted by the number of new signals first, so
            // the new signals created from firstHVACIdx do not reuse an existing ID.
            mInternal.IncrementIdxConfig(firstHVACIdx - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(firstHVACIdx - 1, signalsToAdd);

            CreateSignalsWithParams(unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.TempSensorConfig, firstHVACIdx);

            // Both lists are re-sorted by ConfigID so that list position again matches ConfigID
            // and the two sides stay paired by index.
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }
        #endregion
        #endregion

    }
}
