/*
 * Links a Modbus slave signal list (mInternal.MbsObjects) with a parallel DALI object list
 * (mExternal.DlObjects) and drives the signal grid, project checking, configuration forms and live
 * value messages for both sides. The two lists are read with the same index, so entry i of one
 * belongs with entry i of the other, and a grid row's first cell holds that index plus one. Each
 * grid row holds the internal columns first, then the external columns offset by
 * mInternal.ColumnsCount, then two conversion cells when conversions are enabled. Edits in the
 * grid flow back through UpdateObjectsFromRowInfo, and address-mode changes from the internal form
 * rewrite addresses and enabled flags before the grid is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Properties;

using SelroTor;
using static QuameTix.Protocols.MB.ModbusConst;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali_RT : IntesisProject
    {
        #region Variables


        #endregion Variables

        #region Public



        #region DataGridView

        /// <summary>
        /// Locks a fixed signal's cells against editing and returns the same row instance. Rows of
        /// non-fixed signals are returned untouched, so their cells keep whatever ReadOnly state
        /// they already had.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // The first cell holds a one-based point number, so a value of 5 selects
            // MbsObjects[4].
            int indexPoint = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            if (mInternal.MbsObjects[indexPoint].IsFixed)
            {
                dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;

                // In FIXED and V4_COMP modes addresses are computed by ChangeObjectAddresses, so
                // the address cell is locked; in any other mode a fixed signal's address stays
                // editable.
                if (mInternal.AddressMode == MbsAddressMode.FIXED || mInternal.AddressMode == MbsAddressMode.V4_COMP)
                {
                    dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;
                }
                else
                {
                    dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = false;
                }

                dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
                // External columns follow the internal ones, so their grid index is the external
                // column constant plus mInternal.ColumnsCount.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_PORT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_ECG].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TRIGPOLL].ReadOnly = true;
            }

            return dataGridViewRow;
        }
        /// <summary>
        /// Builds one grid row per Modbus signal, reading DlObjects with the same index, so both
        /// lists must have at least MbsObjects.Count entries. Any exception is logged and yields
        /// false, a null row list and a message built from the resource prefix and the exception
        /// text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> signalsGridView = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    // Internal cells are added before external cells, which gives the column order
                    // that the offsets in the other methods rely on.
                    mInternal.PopulateRow(ref dataGridViewRow, i, false);
                    mExternal.PopulateRow(ref dataGridViewRow, i);

                    // The conversion text and button cells go last, matching the headers that
                    // GetSpecificColumnHeaders adds only under the same condition.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref dataGridViewRow, i);
                    }

                    Color cellForeground;

                    // The text colour reflects whether the DALI device behind the signal is
                    // enabled, not whether the Modbus signal is enabled.
                    if (!mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                    {
                        cellForeground = JalvirixColors.FORE_CELL_DISABLED;
                    }
                    else
                    {
                        cellForeground = JalvirixColors.FORE_CELL_ENABLED;
                    }

                    foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                    {
                        // Background priority is general, then virtual, then default when the
                        // second cell's value converts to true; a cell that matches none of these
                        // keeps its existing background.
                        if (mInternal.MbsObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.MbsObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }

                        cell.Style.ForeColor = cellForeground;
                    }

                    signalsGridView.Add(dataGridViewRow);

                    // The row is already in the list at this point, so Count - 1 is its position
                    // and is passed on as the row index.
                    ApplyRowVisualization(dataGridViewRow, i);
                    CheckThisRowSpecific(dataGridViewRow, -1, signalsGridView.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }
            rows = signalsGridView;
            errorMessage = "";

            return true;
        }

        /// <summary>
        /// Appends two cells to the row: a text cell with a summary of the signal's filters and
        /// operations, then a button cell that opens the conversion dialog. The click handler finds
        /// the text cell as the cell just left of the button, so the two must stay adjacent and in
        /// this order.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell cellConversions;
            DataGridViewTextBoxCell textBoxCell;

            textBoxCell = new DataGridViewTextBoxCell();   //To show inputs with transitions in conversions
            textBoxCell.Value = "";
            cellConversions = new DataGridViewTextButtonCell();
            // The handler reassigns the captured i from the selected row's point number, so the
            // dialog acts on the row that is selected at click time and not on the index the cell
            // was created with.
            cellConversions.ButtonClickHandler += (o, e) =>
            {
                //We search the selected cellConversion. This works because point info has the conversions. There is only one involved signal per row.
                Control button = (Control)o;
                // The cast expects the button's grandparent control to be the grid, so the handler
                // depends on how the grid hosts the button.
                DataGridViewCell cell = (((DataGridView)button.Parent.Parent)).SelectedCells[0];
                i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                // One column left of the button cell is the summary text cell added just before
                // it.
                DataGridViewCell cellInText = (((DataGridView)button.Parent.Parent)).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];

                ConversionObject internalConversionObject = new ConversionObject(mInternal.MbsObjects[i]);
                ConversionObject externalConversionObject = new ConversionObject(mExternal.DlObjects[i]);

                using (frmSelectConversion selectConversion = new frmSelectConversion(mFilters, mOperations, internalConversionObject, externalConversionObject, Internal_Protocol.MBS, External_Protocol.DALI))
                {
                    selectConversion.StartPosition = FormStartPosition.CenterParent;
                    selectConversion.ShowDialog();
                    // Signals are changed only when the dialog reports SaveResults; on cancel
                    // nothing changes, but the click is still marked handled.
                    if (selectConversion.SaveResults)
                    {
                        mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], selectConversion.InternalObject);
                        mExternal.DlObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.DlObjects[i], selectConversion.ExternalObject);

                        // The summary is shown when any of the four filter or operation lists is
                        // non-empty; with all four empty the text is cleared and the button shows
                        // "-".
                        if (selectConversion.InternalObject.FilterIDs.Count != 0 || selectConversion.InternalObject.OperationIDs.Count != 0 || selectConversion.ExternalObject.FilterIDs.Count != 0 || selectConversion.ExternalObject.OperationIDs.Count != 0)
                        {
                            cellInText.Value = JalvirixConversion.CreateStringFromConversions(selectConversion.InternalObject.FilterIDs, selectConversion.InternalObject.OperationIDs, selectConversion.ExternalObject.FilterIDs, selectConversion.ExternalObject.OperationIDs, -1);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            cellInText.Value = "";
                            e.Text = "-";
                        }

                        // A saved conversion change flags the project as needing a save.
                        UpdateNeedSave(sender: "", e: e);
                    }
                }
                e.Handled = true;
            };

            // The initial state of the cells follows the same rule as the click handler, so a
            // freshly built row and an edited row look alike.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0 || mExternal.DlObjects[i].FilterIDs.Count != 0 || mExternal.DlObjects[i].OperationIDs.Count != 0)
            {
                textBoxCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs, mExternal.DlObjects[i].FilterIDs, mExternal.DlObjects[i].OperationIDs, -1);
                cellConversions.Value = Properties.Resources.text_enabled;
            }
            else
            {
                cellConversions.Value = "-";
            }

            row.Cells.Add(textBoxCell);
            row.Cells.Add(cellConversions);

            // Virtual signals get a read-only conversion button.
            if (mInternal.MbsObjects[i].IsVirtual)
            {
                cellConversions.ReadOnly = true;
            }
        }
        /// <summary>
        /// Writes an edited grid row back to the signal lists. The first GetInternalCols().Count
        /// cells are saved to the Modbus signal and the next GetExternalCols().Count cells to the
        /// DALI object, both at the row's point index, and any conversion cells after them are not
        /// copied. The address store is updated last, so it reads the address SaveThisRow has just
        /// set.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            var newRow = new DataGridViewRow();
            int indexPoint = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // A WinForms cell can belong to only one row, so each cell is cloned, and its
                // value is copied explicitly onto the clone.
                DataGridViewCell dataGridViewCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataGridViewCell.Value = oldDataRow.Cells[i].Value;
                newRow.Cells.Add(dataGridViewCell);
            }

            mInternal.SaveThisRow(newRow, indexPoint);

            newRow = new DataGridViewRow();

            // External cells start right after the internal ones; with 10 internal and 6 external
            // columns, cells 10 through 15 are copied.
            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                DataGridViewCell dataGridViewCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataGridViewCell.Value = oldDataRow.Cells[i].Value;
                newRow.Cells.Add(dataGridViewCell);
            }

            mExternal.SaveThisRow(newRow, indexPoint);
            StoreUserAddress(indexPoint);
        }

        /// <summary>
        /// Records the signal's Modbus address as text in AddressesStorer, keyed by the DALI
        /// character of the point, together with its enabled flag and whether the address mode is
        /// CUSTOM.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            DaliCharacter caracter = mExternal.GetDaliCharacter(idxConfig);
            AddressesStorer.AddItem(caracter, mInternal.MbsObjects[idxConfig].Address.ToString(), mInternal.MbsObjects[idxConfig].IsEnabled, mInternal.AddressMode == MbsAddressMode.CUSTOM, "", "");
        }

        /// <summary>
        /// Removes the same index from both lists so they stay paired, then lets each side renumber
        /// its config indices.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.DlObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Every row is reported as not removable.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual)
            {
              return true;
            }

            return false;
        }
        public override bool IsGeneralRow(int index)
        {
            if (mInternal.MbsObjects[index].IsGeneral)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Disabled DALI devices get the disabled colour and every other row gets Color.Black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.DlObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }

            return Color.Black;
        }
          
        /// <summary>
        /// Collects the groups and port indices of each enabled colour ECG whose short address is
        /// not -1. It always returns true, and empty sets mean no such ECG exists.
        /// </summary>
        internal override bool CheckCreateColourSingalsGroupBroadcastDALI(out HashSet<int> groupsToUpdate, out HashSet<int> portsToUpdate)
        {
            groupsToUpdate = new HashSet<int>();
            portsToUpdate = new HashSet<int>();

            foreach (DaliPort port in mExternal.PortsList)
            {
                foreach (DaliEcg ecg in port.EcgList)
                {
                    if (ecg.Enabled && ecg.ShortAddress != -1 && ecg.Type == DaliTypeEcg.COLOUR)
                    {
                        groupsToUpdate.UnionWith(ecg.Groups);
                        if (!portsToUpdate.Contains(port.Index))
                        {
                            portsToUpdate.Add(port.Index);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Enables every Modbus signal, matched by ConfigID, of a group or broadcast DALI object
        /// whose group is in groupsToUpdate, or of a port-wide object (ECG, group and instance
        /// indices all -1) on a port in portsToUpdate. The save flag and the grid refresh run even
        /// when nothing was changed, and the method always returns true.
        /// </summary>
        internal override bool CreateColourSingalsGroupBroadcastDALI(HashSet<int> groupsToUpdate, HashSet<int> portsToUpdate)
        {
            List<DaliObject> foundObjects = mExternal.DlObjects.FindAll(x => x.Type == DaliSignalType.BDCAST || x.Type == DaliSignalType.GROUP);

            foreach (DaliObject dlobj in foundObjects)
            {
                if (groupsToUpdate.Contains(dlobj.GroupIndex) || ((dlobj.EcgIndex == -1) && (dlobj.GroupIndex == -1) && (dlobj.InstanceIndex == -1) && portsToUpdate.Contains(dlobj.PortIndex)))
                {
                    List<MbsObject> mbsObjectsFound = mInternal.MbsObjects.FindAll(x => x.ConfigID == dlobj.ConfigID);

                    foreach (var mbsObj in mbsObjectsFound)
                    {
                        if (!mbsObj.IsEnabled)
                        {
                            mbsObj.IsEnabled = true;
                        }
                    }
                }
            }

            UpdateNeedSave(sender: "", e: new EventArgs());
            UpdateSignalsGridView(sender: "", e: new EventArgs());

            return true;
        }

        /// <summary>
        /// Uses the same matching as CreateColourSingalsGroupBroadcastDALI but changes nothing. It
        /// returns true as soon as one matching Modbus signal is disabled, which tells whether
        /// enabling them would change anything.
        /// </summary>
        internal override bool CheckGroupBroadcastColourSignals(HashSet<int> groupsToUpdate, HashSet<int> portsToUpdate)
        {
            List<DaliObject> foundObjects = mExternal.DlObjects.FindAll(x => x.Type == DaliSignalType.BDCAST || x.Type == DaliSignalType.GROUP);

            foreach (DaliObject dlobj in foundObjects)
            {
                if (groupsToUpdate.Contains(dlobj.GroupIndex) || ((dlobj.EcgIndex == -1) && (dlobj.GroupIndex == -1) && (dlobj.InstanceIndex == -1) && portsToUpdate.Contains(dlobj.PortIndex)))
                {
                    List<MbsObject> mbsObjectsFound = mInternal.MbsObjects.FindAll(x => x.ConfigID == dlobj.ConfigID);

                    foreach (var mbsObj in mbsObjectsFound)
                    {
                        if (!mbsObj.IsEnabled)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        #endregion DataGridView
        #region Check Project
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure: at least one enabled
        /// signal, Modbus parameters, DALI parameters, license, then per-signal checks. The
        /// commissioning warning is computed only when every check passes.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!mInternal.CheckMBSParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.MB.Internal.Resources.error_params;
                return false;
            }

            // Only DALI objects whose Modbus signal is enabled are checked, and the signal is
            // looked up by ConfigID, so ConfigID must equal the signal's list position.
            if (!mExternal.CheckDaliParams(out errorMessage, mExternal.DlObjects.Where(x => mInternal.MbsObjects[x.ConfigID].IsEnabled).ToList()))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // Success is decided by firstError staying -1, not by the returned text.
            errorMessage = CheckObjects(ref firstError);

            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
            }
            else
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }

            // Commissioning problems only raise a warning; the project check still succeeds.
            showWarning = mExternal.CheckDALIParametersCommissioning(out warningMessage);
            return true;
        }
        #endregion
        /// <summary>
        /// Both sides refresh their conversion indexes against the same filter and operation lists.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #region Load Forms
        /// <summary>
        /// Wires the internal form's events, turns off byte order and slave address mode, turns on
        /// address mode and communication loss, and sets the register base to 0 each time the form
        /// is loaded.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalMBS frmInternal;
            frmInternal = (frmInternalMBS)GetInternalForm();

            frmInternal.UpdateInfo += UpdateInfoInternal;
            frmInternal.AddressModeChanged += AddressModeChanged;
            frmInternal.SetByteOrderEnabled(false);
            frmInternal.SetAddressModeEnabled(true, true);
            frmInternal.SetCommLossEnabled(true);
            frmInternal.SetSlaveAddressModeEnabled(false);

            mInternal.RegisterBase = ModbusBase.BASE_0;

            return frmInternal;
        }

        /// <summary>
        /// Subscribes this project's handlers to every device, port, instance, group and area event
        /// of the DALI form, turns on the RT and failsafe options, and sets the form up to be
        /// embedded as a docked, scrollable child instead of a top-level window.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalDali frmExternal;
            frmExternal = (frmExternalDali)GetExternalForm();

            frmExternal.ModifyECG += ModifyDevice;
            frmExternal.ModifyPort += ModifyPort;
            frmExternal.ModifyInstance += ModifyInstance;
            frmExternal.CreateECG += CreateECG;
            frmExternal.EnableECG += EnableECG;
            frmExternal.RemoveECG += RemoveECG;
            frmExternal.ModifyECGUpdate += ModifyDeviceUpdate;
            frmExternal.CloneECG += CloneECG;
            frmExternal.CreateInputDevice += CreateInputDevice;
            frmExternal.EnableInputDevice += EnableInputDevice;
            frmExternal.RemoveInputDevice += RemoveInputDevice;
            frmExternal.CloneInputDevice += CloneInputDevice;
            frmExternal.ModifyInputDeviceUpdate += ModifyInputDeviceUpdate;
            frmExternal.CreateInstance += CreateInstance;
            frmExternal.EnableInstance += EnableInstance;
            frmExternal.RemoveInstance += RemoveInstance;
            frmExternal.ModifyInstanceUpdate += ModifyInstanceUpdate;
            frmExternal.CloneInstance += CloneInstance;
            frmExternal.EnableGroup += EnableGroup;
            frmExternal.InitializePorts += InitializePorts;
            frmExternal.UpdatePorts += UpdatePorts;
            frmExternal.InitializeSinglePort += InitializeSinglePort;
            frmExternal.StopUpdate += StopUpdate;
            frmExternal.FailSignalModeChanged += UpdateFailSignalMode;
            frmExternal.InitializeAreas += InitializeAreas;
            frmExternal.SetEnable301_302(true);
            frmExternal.SetEnableRtFeatures(true);

            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;
            frmExternal.Dock = DockStyle.Fill;
            frmExternal.SetFailsafeEnabled(true);

            return frmExternal;
        }

        /// <summary>
        /// Only signals that are enabled and also pass IsEnabledObject for their ConfigID are
        /// checked; mInternal.CheckProjectObjects sets firstError.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<MbsObject> MbsEnabledForPlugin = mInternal.MbsObjects.Where(x => (x.IsEnabled && IsEnabledObject(x.ConfigID))).ToList();

            string result = mInternal.CheckProjectObjects(MbsEnabledForPlugin, ref firstError);

            if (result != "0")
            {
                return result;
            }

            return "0";
        }

        /// <summary>
        /// Builds temporary enabled lists holding only pairs where the Modbus signal and its DALI
        /// device are both enabled, then runs the internal license check and then the external one.
        /// Each Modbus entry is a copy whose ExternalID is its position in the enabled list, so the
        /// third enabled pair gets 2 whatever its index in MbsObjects.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledDlbjects = new List<DaliObject>();

            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                {
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledMbsObjects.Count
                    });
                    mExternal.EnabledDlbjects.Add(mExternal.DlObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            // The temporary lists are cleared only after both license checks pass.
            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledDlbjects.Clear();

            errorMessage = "";

            return true;
        }

        #endregion Load Forms
        #region Parse Messages

        /// <summary>
        /// Strips up to two trailing CR or LF characters, so "...\r\n" loses both, then routes the
        /// line to the internal or external parser. On any exception the error is logged and id and
        /// value are set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);   //Code 10 and 13
                }

                // A leading "0" marks an internal signal; every other line goes to the DALI
                // parser, which does not receive stringValue.
                if (line.StartsWith("0"))   //Internal ID
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else    //External ID
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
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
        /// Column index 1 builds an internal update line and any other column builds an external
        /// one; an exception is logged and gives an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            try
            {
                string result = "";
                if (columnIndex == 1)
                {
                    result = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    result = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return result;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Column index 1 asks the internal side and any other column asks the DALI side; an
        /// exception is logged and gives an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string result = "";
                if (columnIndex == 1)
                {
                    result = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    result = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return result;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns the internal ask line first and the external one second; if either call throws,
        /// both entries are empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                string[] result = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return result;
            }
        }
        #endregion Parse Messages
        #region Events

        /// <summary>
        /// The internal side sets three flags from the form change. They control, in order, the
        /// save flag, a grid refresh and renaming the address column header to match the register
        /// base.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needToUpdate = false;
            bool needToUpdateGrid = false;
            bool needToUpdateColumns = false;

            mInternal.UpdateInfoInternal(sender, e, ref needToUpdate, ref needToUpdateGrid, ref needToUpdateColumns);

            if (needToUpdate)
            {
                UpdateNeedSave(sender, e);
            }

            if (needToUpdateGrid)
            {
                UpdateSignalsGridView("", e);
            }

            if (needToUpdateColumns)
            {
                UpdateColumnNameGridView.Invoke(mInternal.COL_ADDRESS, new MyEventArgs(Array.Empty<object>()) { Args = mInternal.GetNameColumnByBase() });
            }

        }

        private void AddressModeChanged(object sender, EventArgs e)
        {
            // The sender carries the new MbsAddressMode value itself, not the form, so a sender of
            // any other type makes this cast throw.
            mInternal.AddressMode = (MbsAddressMode)sender;

            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }
        /// <summary>
        /// FIXED replaces the stored user addresses with a new store, then recomputes addresses and
        /// enabled flags; V4_COMP recomputes without touching the store. Other modes keep the
        /// current addresses, and UpdateSignals runs in every case.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                    AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    ChangeObjectEnabled();
                    break;
                case MbsAddressMode.V4_COMP:
                    ChangeObjectAddresses();
                    ChangeObjectEnabled();
                    break;
            }
            UpdateSignals(null, new EventArgs());
        }

        /// <summary>
        /// Replaces each signal with a copy whose address comes from its DALI object's port, spec
        /// index and an element index chosen by type: ECG and ERROR use the ECG index, GROUP the
        /// group index, BDCAST -1, BININPUTS the binary input index, INSTANCE the input device
        /// index plus the instance index, and AREA the area index. Types not listed keep their
        /// address, and each new address is pushed to the grid cell of the row found by ConfigID.
        /// </summary>
        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                MbsObject obj = new MbsObject(mInternal.MbsObjects[i]);
                DaliObject dlobj = new DaliObject(mExternal.DlObjects[i]);
                var cellModification = new CellModificationModel();

                switch (dlobj.Type)
                {
                    case DaliSignalType.ECG:
                        obj.Address = GetRegisterFromSpecIndex(dlobj.PortIndex, dlobj.SignalSpecIndex, dlobj.EcgIndex, dlobj.Type, -1, 0, DaliTypeEcg.UNKNOWN);
                        break;
                    case DaliSignalType.ERROR:
                        obj.Address = GetRegisterFromSpecIndex(dlobj.PortIndex, dlobj.SignalSpecIndex, dlobj.EcgIndex, dlobj.Type, -1, 0, DaliTypeEcg.UNKNOWN);
                        break;
                    case DaliSignalType.GROUP:
                        obj.Address = GetRegisterFromSpecIndex(dlobj.PortIndex, dlobj.SignalSpecIndex, dlobj.GroupIndex, dlobj.Type, -1, 0, DaliTypeEcg.UNKNOWN);
                        break;
                    case DaliSignalType.BDCAST:
                        obj.Address = GetRegisterFromSpecIndex(dlobj.PortIndex, dlobj.SignalSpecIndex, -1, dlobj.Type, -1, 0, DaliTypeEcg.UNKNOWN);
                        break;
                    case DaliSignalType.BININPUTS:
                        obj.Address = GetRegisterFromSpecIndex(dlobj.PortIndex, dlobj.SignalSpecIndex, dlobj.BiIndex, dlobj.Type, -1, 0, DaliTypeEcg.UNKNOWN);
                        break;
                    case DaliSignalType.INSTANCE:
                        obj.Address = GetRegisterFromSpecIndex(dlobj.PortIndex, dlobj.SignalSpecIndex, dlobj.InputDeviceIndex, dlobj.Type, dlobj.InstanceIndex, 0, DaliTypeEcg.UNKNOWN);
                        break;
                    case DaliSignalType.AREA:
                        obj.Address = GetRegisterFromSpecIndex(dlobj.PortIndex, dlobj.SignalSpecIndex, dlobj.AreaIndex, dlobj.Type, -1, 0, DaliTypeEcg.UNKNOWN);
                        break;
                }

                mInternal.MbsObjects[i] = obj;

                cellModification.ColIndex = mInternal.COL_ADDRESS;
                cellModification.NewValue = obj.Address.ToString();
                cellModification.ObjIndex = -1; //GridView index may be different, so we search by rowIndex
                cellModification.RowIndex = obj.ConfigID;
                UpdateThisSignalGridView(cellModification, new EventArgs());
            }
        }

        /// <summary>
        /// Sets every signal's enabled flag from the current address mode and its DALI spec index,
        /// then pushes it to the grid cell of the row found by ConfigID.
        /// </summary>
        private void ChangeObjectEnabled()
        {
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                MbsObject obj = new MbsObject(mInternal.MbsObjects[i]);
                DaliObject dlobj = new DaliObject(mExternal.DlObjects[i]);
                var cellModification = new CellModificationModel();

                obj.IsEnabled = GetEnabledSignal(mInternal.AddressMode, dlobj.SignalSpecIndex);

                mInternal.MbsObjects[i] = obj;

                cellModification.ColIndex = mInternal.COL_ENABLED;
                cellModification.NewValue = obj.IsEnabled.ToString();
                cellModification.ObjIndex = -1; //GridView index may be different, so we search by rowIndex
                cellModification.RowIndex = obj.ConfigID;
                UpdateThisSignalGridView(cellModification, new EventArgs());
            }
        }
        #endregion Events

        #region Columns

        /// <summary>
        /// Internal visible columns are listed from position 0 and external ones from
        /// mInternal.ColumnsCount, the same offset the grid rows use.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> result = new List<int>();
            int pos = 0;

            mInternal.GetVisibleColumns(result, pos);
            pos += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(result, pos);

            return result;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var headers = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
                headers.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return headers;
        }

        #endregion Columns
        #region Config

        /// <summary>
        /// RTU is turned off when there is more than one DALI port or the application is
        /// IBOX_MBTCP_DALI_i, before the form options are loaded.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS formInternalMbs = (frmInternalMBS)_form;

            if (mExternal.PortsList.Count > 1 || ApplicationID == AppId.IBOX_MBTCP_DALI_i)
            {
                mInternal.RtuEnabled = false;
            }
            else
            {
                mInternal.RtuEnabled = true;
            }

            mInternal.LoadFormOptions(formInternalMbs);
        }
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalDali formExternalDali = (frmExternalDali)_form;
            // Uses _mComm, which InitializeExternalComms assigns.
            mExternal.LoadFormOptions(formExternalDali, _mComm);
        }
        #region Initialization
        /// <summary>
        /// Sets the internal protocol and communication object on the DALI form before passing it
        /// the ECG, port and input device limits.
        /// </summary>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalDali formExternalDali = (frmExternalDali)frmExternal;

            _internalProtocol = Internal_Protocol.MBS;
            formExternalDali.InitializeInternalProtocol(_internalProtocol);
            _mComm = commObject;
            formExternalDali.InitializeComms(_mComm);

            //Initialization of the maximums for this iBox. Max for ECG, max for Ports, max Instances, etc.
            formExternalDali.InitializeLicense(mExternal.MaxECG, mExternal.PortsList.Count, mExternal.MaxPorts, mExternal.MaxInputDevices);
        }
        #endregion Initialization
        #region MaxValues

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion MaxValues
        #endregion Config
        #endregion Public
    }
}
