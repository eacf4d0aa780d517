/*
 * Builds and maintains a project that pairs Modbus slave objects (mInternal.MbsObjects) with DALI
 * objects (mExternal.DlObjects), where entry i of one list always goes with entry i of the other.
 * Grid rows are split into the two halves and saved back to each side. Both configuration forms
 * are wired to handlers here, and the project is checked before it is sent. Value lines are parsed
 * and built by handing each one to whichever side owns it. Changing the Modbus address mode
 * recomputes every address from its DALI signal, and DALI device edits create or delete signals
 * and keep AddressesStorer in step with them.
 */
using QuameTix.Common;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using SelroTor;
using SelroTor.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali : IntesisProject
    {
        /// <summary>
        /// Appends two cells to the row being built for object i: a text cell holding the
        /// conversion summary, and a button cell that opens the conversion dialog. The text cell is
        /// only filled when either side of the pair has at least one filter or operation.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Convert conversions format into string to display
            DataGridViewTextBoxCell conversionsColumn = new DataGridViewTextBoxCell();
            // Starts empty so a row without conversions shows a blank summary instead of a null
            // value.
            conversionsColumn.Value = "";

            DataGridViewTextButtonCell buttonConversionsColumn = new DataGridViewTextButtonCell
            {
                // Action on selecting conversions
                ButtonClickHandler = delegate (object o, TextButton.TextButtonEventArgs e)
                {
                    // The click handler runs long after the row was built, so it finds the grid
                    // and the row from the clicked control at click time rather than from the
                    // surrounding method.
                    Control sender = (Control)o;

                    // The button's parent's parent is taken to be the DataGridView, and the first
                    // selected cell is treated as the clicked button cell.
                    DataGridViewCell selectedCell = ((DataGridView)sender.Parent.Parent).SelectedCells[0];
                    // Remember i = row position of Selected Cell's row
                    i = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;

                    // The summary text cell sits directly left of the button cell, so its column
                    // index is one less than the selected one.
                    DataGridViewCell convCell = ((DataGridView)sender.Parent.Parent).Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];

                    // Get all filters and operations for given row
                    ConversionObject svConv = new ConversionObject(mInternal.MbsObjects[i]);
                    // Both conversion objects are built from the pair at the same index, so the
                    // dialog edits the Modbus and DALI sides of one row together.
                    ConversionObject bacConv = new ConversionObject(mExternal.DlObjects[i]);

                    // Load conversions from selected row and store them
                    using (frmSelectConversion conversions = new frmSelectConversion(mFilters, mOperations, svConv, bacConv, Internal_Protocol.MBS, External_Protocol.DALI))
                    {
                        conversions.StartPosition = FormStartPosition.CenterParent;
                        // The dialog is modal, so nothing below runs until the user closes it.
                        conversions.ShowDialog();

                        // If the dialog is closed without saving, the objects and the cells stay
                        // as they were, but the click is still marked handled.
                        if (conversions.SaveResults)
                        {
                            // Update Grid View
                            mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], conversions.InternalObject);
                            // The stored objects are replaced with versions carrying the dialog's
                            // filter and operation IDs, and the summary cell is then rebuilt from
                            // those same lists.
                            mExternal.DlObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.DlObjects[i], conversions.ExternalObject);

                            // Update Cell Text and Content
                            if ((conversions.InternalObject.FilterIDs.Count > 0)
                                || (conversions.InternalObject.OperationIDs.Count > 0)
                                || (conversions.ExternalObject.FilterIDs.Count > 0)
                                || (conversions.ExternalObject.OperationIDs.Count > 0))
                            {
                                convCell.Value = JalvirixConversion.CreateStringFromConversions(conversions.InternalObject.FilterIDs, conversions.InternalObject.OperationIDs,
                                                                                               conversions.ExternalObject.FilterIDs, conversions.ExternalObject.OperationIDs);

                                // The button text in the event args switches to the enabled label
                                // when any of the four lists is non-empty; otherwise the summary
                                // is cleared and the button shows "-".
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                convCell.Value = "";
                                e.Text = "-";
                            }
                            // The project is flagged as needing a save only after a saved dialog,
                            // never after a cancel.
                            UpdateNeedSave("", e);
                        }
                    }
                    // Marking the event handled stops further processing of the click.
                    e.Handled = true;
                }
            };


            // The initial cell contents use the same non-empty rule as the click handler, so a
            // freshly built row and a row just edited look the same.
            if ((mInternal.MbsObjects[i].FilterIDs.Count > 0)
                    || (mInternal.MbsObjects[i].OperationIDs.Count > 0)
                    || (mExternal.DlObjects[i].FilterIDs.Count > 0)
                    || (mExternal.DlObjects[i].OperationIDs.Count > 0)
                    )
            {
                conversionsColumn.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs,
                                                                                        mExternal.DlObjects[i].FilterIDs, mExternal.DlObjects[i].OperationIDs);

                buttonConversionsColumn.Value = Properties.Resources.text_enabled;
            }
            else
            {
                buttonConversionsColumn.Value = "-";
            }
            // The text cell is added before the button cell, which keeps the button one column to
            // the right of its summary, as the click handler expects.
            row.Cells.Add(conversionsColumn);

            row.Cells.Add(buttonConversionsColumn);

            // On virtual objects the button is read-only, so their conversions cannot be changed
            // from the grid.
            if (mInternal.MbsObjects[i].IsVirtual)
                buttonConversionsColumn.ReadOnly = true;
        }

        /// <summary>
        /// Splits an edited grid row into its Modbus and DALI halves and saves each half to its own
        /// side. The first GetInternalCols().Count cells belong to Modbus and the next
        /// GetExternalCols().Count cells belong to DALI.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Copy the old row info to all the blocks
            DataGridViewRow internalRow = new DataGridViewRow();
            // The first cell holds a 1-based object number, so a row showing 7 maps to index 6 in
            // both lists.
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // Clone internal cells
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned so the new rows never share cell instances with the grid's
                // row.
                DataGridViewCell auxCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                // The value is copied separately, because DataGridViewCell.Clone does not carry
                // the cell value over.
                auxCell.Value = oldDataRow.Cells[i].Value;

                internalRow.Cells.Add(auxCell);
            }

            // Saving both halves under the same idxConfig keeps the Modbus and DALI entries of the
            // pair aligned.
            mInternal.SaveThisRow(internalRow, idxConfig);

            DataGridViewRow externalRow = new DataGridViewRow();

            // Clone external cells
            for (int i = mInternal.GetInternalCols().Count;
                      i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell auxCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                auxCell.Value = oldDataRow.Cells[i].Value;

                externalRow.Cells.Add(auxCell);
            }

            // The DALI half is saved before StoreUserAddress runs, so the address record is built
            // from the updated DALI object.
            mExternal.SaveThisRow(externalRow, idxConfig);

            // The address the user may have just changed is recorded for the object.
            StoreUserAddress(idxConfig);
        }

        /// <summary>
        /// Records the object's DALI character together with its current Modbus address, its
        /// enabled flag and whether the address mode is CUSTOM, so the address entry follows its
        /// DALI unit.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            // The DALI character is taken from the external side at the same index as the Modbus
            // object.
            DaliCharacter characterStored = mExternal.GetDaliCharacter(idxConfig);
            AddressesStorer.AddItem(characterStored, mInternal.MbsObjects[idxConfig].Address.ToString(), mInternal.MbsObjects[idxConfig].IsEnabled, mInternal.AddressMode == MbsAddressMode.CUSTOM);
        }

        public override void DeleteObject(int index)
        {
            // Entries are removed from both lists at the same index so the remaining pairs stay
            // aligned by position.
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.DlObjects.RemoveAt(index);

            // Both sides renumber their config IDs afterwards, so the IDs again match the new
            // positions.
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Rows can never be removed directly from the grid; DALI objects are added and removed
        /// through the device handlers below.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            // Not removable
            return false;
        }

        /// <summary>
        /// A row is virtual exactly when its Modbus object is virtual.
        /// </summary>
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual)
                return true;
            else
                return false;
        }

        /// <summary>
        /// A row is general exactly when its Modbus object is general.
        /// </summary>
        public override bool IsGeneralRow(int index)
        {
            if (mInternal.MbsObjects[index].IsGeneral)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Rows are greyed out when the paired DALI device is not enabled, even if the Modbus side
        /// is enabled.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.DlObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            else
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// Runs its checks in a fixed order and stops at the first one that fails. The order is: at
        /// least one enabled signal, the Modbus parameters, the DALI parameters, the licence, then
        /// each object. The DALI commissioning warning is only looked at when every check has
        /// passed.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // The message and warning outputs are set up front because several failure branches
            // return without assigning them.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            else if (!mInternal.CheckMBSParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.MB.Internal.Resources.error_params;
                return false;
            }
            else if (!mExternal.CheckDaliParams(out errorMessage, mExternal.DlObjects.Where(x => mInternal.MbsObjects[x.ConfigID].IsEnabled).ToList()))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            else if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            else
            {
                // CheckObjects sets firstError to -1 when no object fails, and otherwise to the
                // first failing object.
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
            }

            // A warning never blocks the project; the method still returns true after reporting
            // it.
            showWarning = mExternal.CheckDALIParametersCommissioning(out warningMessage);

            return true;
        }

        public override void UpdateConversionIndexes()
        {
            // Both sides refresh their conversion indexes from the same filter and operation
            // lists, so their IDs stay consistent.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);

            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public override Form LoadInternalForm()
        {
            // Sets up the shared Modbus form for this pairing. It is wired to UpdateInfoInternal
            // and AddressModeChanged, byte order and slave address mode are disabled, and address
            // mode and comm loss are enabled.
            frmInternalMBS internalForm = (frmInternalMBS)GetInternalForm();

            // Define Internal form event handlers
            internalForm.UpdateInfo += UpdateInfoInternal;
            internalForm.AddressModeChanged += this.AddressModeChanged;

            //// Disable Byte order
            internalForm.SetByteOrderEnabled(false);
            internalForm.SetAddressModeEnabled(true, true);

            // Comm Link Loss
            internalForm.SetCommLossEnabled(true);

            // Slave Address
            internalForm.SetSlaveAddressModeEnabled(false);

            // The register base is forced to 0 every time the form is loaded.
            mInternal.RegisterBase = ModbusBase.BASE_0;

            return internalForm;
        }

        /// <summary>
        /// Sets up the DALI form and subscribes every device, input device, instance, group and
        /// port event to the handlers of this project.
        /// </summary>
        public override Form LoadExternalForm()
        {
            // Create Form
            frmExternalDali externalForm = (frmExternalDali)GetExternalForm();


            // Define Event Handlers
            externalForm.ModifyECG += this.ModifyDevice;
            // Subscribing again each time the form is loaded adds another handler; the form
            // instance comes from GetExternalForm.
            externalForm.ModifyPort += this.ModifyPort;
            externalForm.ModifyInstance += this.ModifyInstance;

            externalForm.CreateECG += this.CreateECG;
            externalForm.EnableECG += this.EnableECG;
            externalForm.RemoveECG += this.RemoveECG;

            externalForm.ModifyECGUpdate += this.ModifyDeviceUpdate;
            externalForm.CloneECG += this.CloneECG;

            externalForm.CreateInputDevice += this.CreateInputDevice;
            externalForm.EnableInputDevice += this.EnableInputDevice;
            externalForm.RemoveInputDevice += this.RemoveInputDevice;
            externalForm.CloneInputDevice += this.CloneInputDevice;
            externalForm.ModifyInputDeviceUpdate += this.ModifyInputDeviceUpdate;

            externalForm.CreateInstance += this.CreateInstance;
            externalForm.EnableInstance += this.EnableInstance;
            externalForm.RemoveInstance += this.RemoveInstance;
            externalForm.ModifyInstanceUpdate += this.ModifyInstanceUpdate;
            externalForm.CloneInstance += this.CloneInstance;
            externalForm.EnableGroup += this.EnableGroup;

            externalForm.InitializePorts += this.InitializePorts;
            externalForm.UpdatePorts += this.UpdatePorts;
            externalForm.InitializeSinglePort += this.InitializeSinglePort;

            externalForm.StopUpdate += this.StopUpdate;

            externalForm.FailSignalModeChanged += this.UpdateFailSignalMode;

            // Whether the 301/302 options are available depends on the OEM setting for this
            // pairing, and the real-time features are switched off.
            externalForm.SetEnable301_302(JalvirixOem.Enable301_302_MbsDaliAvailable);
            externalForm.SetEnableRtFeatures(false);

            // The form is not a top-level window; it fills its host control and scrolls inside it.
            externalForm.TopLevel = false;
            externalForm.AutoScroll = true;
            externalForm.Dock = DockStyle.Fill;

            externalForm.SetFailsafeEnabled(true);


            return externalForm;
        }

        /// <summary>
        /// Checks only objects that are enabled on the Modbus side and also have a valid DALI
        /// device.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<MbsObject> enabledObjs = mInternal.MbsObjects.Where(x => x.IsEnabled && (IsEnabledObject(x.ConfigID))).ToList();

            string result = mInternal.CheckProjectObjects(enabledObjs, ref firstError);

            // "0" is the success result; any other string is returned unchanged as the error
            // message.
            if (result != "0")
            {
                return result;
            }

            return "0";
        }

        /// <summary>
        /// Builds temporary lists of the pairs that are enabled on both sides and lets each side
        /// check them against its licence limits.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            // Set maximum available objects
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledDlbjects = new List<DaliObject>();

            // Set lists with the right amount of objects
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled
                && mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                {
                    // Each enabled Modbus object is copied and given an ExternalID equal to its
                    // position in the new list. For example, if only pairs 0, 3 and 4 qualify,
                    // they get IDs 0, 1 and 2.
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledMbsObjects.Count
                    });

                    // The DALI object is added without copying, so both lists keep the same order
                    // and length.
                    mExternal.EnabledDlbjects.Add(mExternal.DlObjects[i]);
                }
            }

            // The Modbus licence is checked first, and its message is what gets returned if it
            // fails.
            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            // The temporary lists are emptied only after both checks pass; a failing check returns
            // with them still filled.
            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledDlbjects.Clear();

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Routes one received value line to the side that produced it. On any exception the line
        /// is logged, and id and value are set to -1 so the caller can tell the parse failed.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            // Parse a new change of value
            try
            {
                // In case we are here and the last character is EOL
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    // Two separate strips remove up to two trailing end-of-line characters, so a
                    // line ending in "\r\n" loses both.
                    line = line.Substring(0, line.Length - 1); ;
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // Lines starting with "0" are Modbus values; every other line goes to the DALI
                // parser, which gets no string value.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex); // Write to log
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 1 builds a Modbus write line; any other column builds a DALI write line. A
        /// failure is logged and gives an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            try
            {
                string line;

                if (columnIndex == 1)
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                else
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);

                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Uses the same column rule as CreateUpdateValueLine to build a request for the current
        /// value.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;

                if (columnIndex == 1)
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                else
                    line = mExternal.CreateExternalAskValueLine(objConfigID);

                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }


        /// <summary>
        /// Returns the Modbus request first and the DALI request second. If either one throws, both
        /// entries come back empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] {mInternal.CreateInternalAskValueLine(objConfigID),
                    mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                string[] returnRet = new string[] { "", "" };

                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);

                return returnRet;
            }
        }

        /// <summary>
        /// mInternal decides which of the three follow-up actions the form change needs: marking
        /// the project unsaved, refreshing the signal grid, or renaming the address column for the
        /// current register base.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool boolFlowNeedSave = false;
            bool boolFlowUpdatePorts = false;
            bool boolFlowUpdateColNames = false;

            mInternal.UpdateInfoInternal(sender, e, ref boolFlowNeedSave, ref boolFlowUpdatePorts, ref boolFlowUpdateColNames);

            if (boolFlowNeedSave)
            {
                UpdateNeedSave(sender, e);
            }

            if (boolFlowUpdatePorts)
            {
                UpdateSignalsGridView("", e);
            }

            if (boolFlowUpdateColNames)
            {
                MyEventArgs eSender = new MyEventArgs
                {
                    Args = mInternal.GetNameColumnByBase()
                };

                // The address column header is renamed to the name that matches the register base
                // now selected.
                UpdateColumnNameGridView(mInternal.COL_ADDRESS, eSender);
            }
        }

        /// <summary>
        /// The sender is the new address mode value itself, not a control. It is stored first so
        /// the recalculation below sees the new mode.
        /// </summary>
        private void AddressModeChanged(object sender, EventArgs e)
        {
            mInternal.AddressMode = (MbsAddressMode)sender;

            UpdateSignalsWithReadMode();

            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// FIXED clears the stored user addresses and then rebuilds every address and enabled flag.
        /// V4_COMP rebuilds them but keeps the stored addresses. Other modes, such as CUSTOM,
        /// change no object and only refresh the grid.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                    {
                        // The store is replaced before the addresses are recomputed, so no earlier
                        // user address is kept in FIXED mode.
                        AddressesStorer = new StoredHvacAddresses();
                        ChangeObjectAddresses();
                        ChangeObjectEnabled();
                    }
                    break;

                case MbsAddressMode.V4_COMP:
                    {
                        ChangeObjectAddresses();
                        ChangeObjectEnabled();
                    }
                    break;
            }

            // Update in grid view Addresses & Enabled
            UpdateSignals(null, new EventArgs());
        }

        /// <summary>
        /// Gives each Modbus object a register address derived from its paired DALI object. Each
        /// object is copied, changed and written back, and the matching grid cell is then updated.
        /// </summary>
        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                MbsObject objectModified = new MbsObject(mInternal.MbsObjects[i]);
                DaliObject objectValues = new DaliObject(mExternal.DlObjects[i]);

                switch (objectValues.Type)
                {
                    // The third argument to GetRegisterFromSpecIndex is the unit index that fits
                    // the signal type: the ECG index for ECG and ERROR signals, the group index
                    // for GROUP, the binary input index for BININPUTS, the input device index for
                    // INSTANCE, and -1 for BDCAST.
                    case DaliSignalType.ECG:
                        objectModified.Address = GetRegisterFromSpecIndex(objectValues.PortIndex, objectValues.SignalSpecIndex, objectValues.EcgIndex,
                            objectValues.Type, -1);
                        break;
                    case DaliSignalType.ERROR:
                        objectModified.Address = GetRegisterFromSpecIndex(objectValues.PortIndex, objectValues.SignalSpecIndex, objectValues.EcgIndex,
                            objectValues.Type, -1);
                        break;
                    case DaliSignalType.GROUP:
                        objectModified.Address = GetRegisterFromSpecIndex(objectValues.PortIndex, objectValues.SignalSpecIndex, objectValues.GroupIndex,
                            objectValues.Type, -1);
                        break;
                    case DaliSignalType.BDCAST:
                        objectModified.Address = GetRegisterFromSpecIndex(objectValues.PortIndex, objectValues.SignalSpecIndex, -1,
                            objectValues.Type, -1);
                        break;
                    case DaliSignalType.BININPUTS:
                        objectModified.Address = GetRegisterFromSpecIndex(objectValues.PortIndex, objectValues.SignalSpecIndex, objectValues.BiIndex,
                            objectValues.Type, -1);
                        break;
                    case DaliSignalType.INSTANCE:
                        // Only INSTANCE signals pass a fifth argument, the instance index; every
                        // other type passes -1.
                        objectModified.Address = GetRegisterFromSpecIndex(objectValues.PortIndex, objectValues.SignalSpecIndex, objectValues.InputDeviceIndex,
                            objectValues.Type, objectValues.InstanceIndex);
                        break;
                }

                // Signal types not listed in the switch keep their existing address, because the
                // copy is written back unchanged.
                mInternal.MbsObjects[i] = objectModified;

                // The grid row is chosen by the object's ConfigID rather than by the loop index.
                UpdateThisSignalGridView(new CellModificationModel() { ColIndex = mInternal.COL_ADDRESS, NewValue = objectModified.Address.ToString(), ObjIndex = -1, RowIndex = objectModified.ConfigID }, new EventArgs());
            }
        }

        /// <summary>
        /// Sets each Modbus object's enabled flag from the current address mode and the DALI
        /// signal's spec index, then updates the enabled cell in the grid.
        /// </summary>
        private void ChangeObjectEnabled()
        {
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                MbsObject objectModified = new MbsObject(mInternal.MbsObjects[i]);
                DaliObject objectValues = new DaliObject(mExternal.DlObjects[i]);

                bool enabled = GetEnabledSignal(mInternal.AddressMode, objectValues.SignalSpecIndex);

                objectModified.IsEnabled = enabled;

                mInternal.MbsObjects[i] = objectModified;

                UpdateThisSignalGridView(new CellModificationModel() { ColIndex = mInternal.COL_ENABLED, NewValue = objectModified.IsEnabled.ToString(), ObjIndex = -1, RowIndex = objectModified.ConfigID }, new EventArgs());
            }
        }

        /// <summary>
        /// Visible column IDs are collected across the combined grid, so DALI column numbers are
        /// shifted by the number of Modbus columns.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> listVisibleColsId = new List<int>();
            int previousIdx = 0;
            // Visible Cols Of Each Protocol
            mInternal.GetVisibleColumns(listVisibleColsId, previousIdx);
            previousIdx += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(listVisibleColsId, previousIdx);

            return listVisibleColsId;
        }

        /// <summary>
        /// Returns no extra columns while ConversionsEnabled returns false, as it always does in
        /// this project.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
                cols.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return cols;
        }

        /// <summary>
        /// RTU is only offered when there is at most one DALI port and the application is not
        /// IBOX_MBTCP_DALI_i; the options are then loaded into the form.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS form = ((frmInternalMBS)_form);

            if ((mExternal.PortsList.Count > 1) || (ApplicationID == AppId.IBOX_MBTCP_DALI_i))
            {
                mInternal.RtuEnabled = false;
            }
            else
            {
                mInternal.RtuEnabled = true;
            }

            mInternal.LoadFormOptions(form);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalDali form = ((frmExternalDali)_form);

            // _mComm is whatever InitializeExternalComms stored last, so that method must run
            // before this one for the form to get a comm object.
            mExternal.LoadFormOptions(form, _mComm);
        }

        /// <summary>
        /// The internal protocol is set to MBS before the form is told about it. The comm object is
        /// kept for later config loading, and the licence limits are sent to the form from the
        /// current DALI configuration.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalDali form = ((frmExternalDali)frmExternal);

            _internalProtocol = Internal_Protocol.MBS;

            // Initialize internal protocol
            form.InitializeInternalProtocol(_internalProtocol);


            // Send Internal device Comm Object
            _mComm = commObject;
            form.InitializeComms(_mComm);

            // Initialize IBOX License
            form.InitializeLicense(mExternal.MaxECG, mExternal.PortsList.Count, mExternal.MaxPorts, mExternal.MaxInputDevices);
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return (mInternal.GetWriteEnabled(index));
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return (mExternal.GetWriteEnabled(index));
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // The automatic BACnet name and instance controls are hidden because this pairing only
            // offers register auto-numbering.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            stuControl.AutoEnumRegister += this.AutoEnumRegister;

            return stuControl;
        }

        /// <summary>
        /// The sender carries the start index and increment, and e.Args[0] holds the selected grid
        /// cells.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            // In function of Enumeration and step selected get Bac Instance of RegisterValue
            AutoEnumStruct enumParams = (AutoEnumStruct)sender;
            var dgSelectedCells = (DataGridViewSelectedCellCollection)e.Args[0];

            // Analyse the selectedCells
            if (!mInternal.AutoEnumRegisters(enumParams.StartIndex, enumParams.Increment, dgSelectedCells))
                return;

            // Each selected cell's row number is 1-based and is turned into an index, so that
            // row's new address is recorded. Several selected cells in one row record it more than
            // once.
            foreach (DataGridViewCell selectedCell in dgSelectedCells)
            {
                //Store Address
                StoreUserAddress(Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1);
            }

            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Compares the discovered device against this project's application and object count. USB
        /// uses the first discovered device. IP uses the device whose Ip equals the host part of
        /// connectDevice before any ':'. An IP target that is not found, or any exception, returns
        /// true.
        /// </summary>
        public override bool CheckDeviceMatches(List<DiscoveredDevice> discoveredDevices, ConnMode connMode, string connectDevice)
        {
            try
            {
                string appName = "";
                int licenseValue = -1;
                // The object count sent for the licence check is the number of DALI ports
                // multiplied by SIG_DALI_EMG_START_DURATION_TEST, the same value GetProjectLicense
                // returns.
                int objectsToSend = mExternal.PortsList.Count * SIG_DALI_EMG_START_DURATION_TEST;

                switch (connMode)
                {
                    case ConnMode.USB:
                        {
                            // Over USB, the first discovered device is taken as the target.
                            // With no devices, the name stays empty and the licence value stays at
                            // -1.
                            if (discoveredDevices.Any())
                            {
                                appName = discoveredDevices[0].AppName;
                                licenseValue = Convert.ToInt32(discoveredDevices[0].AppLicense);
                            }
                        }
                        break;
                    case ConnMode.IP:
                        {
                            string connectIP = connectDevice.Split(':')[0];
                            DiscoveredDevice discoveredDevice = discoveredDevices.Find(x => x.Ip == connectIP);
                            if (discoveredDevice != null)
                            {
                                appName = discoveredDevice.AppName;
                                licenseValue = Convert.ToInt32(discoveredDevices.Find(x => x.Ip == connectIP).AppLicense);
                            }
                            else
                            {
                                return true;
                            }
                        }
                        break;
                }

                return JalvirixLicense.CheckDeviceAppname(ApplicationID, appName, licenseValue, objectsToSend);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return true;
            }
        }

        /// <summary>
        /// The project licence value grows with the number of DALI ports, using the same product as
        /// CheckDeviceMatches.
        /// </summary>
        internal override int GetProjectLicense()
        {
            return mExternal.PortsList.Count * SIG_DALI_EMG_START_DURATION_TEST;
        }

        /// <summary>
        /// The combined column index decides which side is asked. For example, with 5 Modbus and 8
        /// DALI columns, index 3 asks Modbus, 7 asks DALI, and 13 falls outside both and allows
        /// multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool returnRet = true;

            if (columnIndex < mInternal.ColumnsCount)
            {
                returnRet = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                returnRet = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return returnRet;
        }

        /// <summary>
        /// Enabled here means only that the DALI object at this index is a valid device; the Modbus
        /// flag is checked separately by the callers.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            //An object is active if it has a valid PORT/ECG combination
            if (mExternal.IsValidDevice(mExternal.DlObjects[objectId]))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the Modbus side validates the cell; the DALI side never rejects a value here.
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
        /// Check if remote application is compatible with current executable
        /// </summary>
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            // A version string that cannot be parsed, or any other exception, is logged and
            // treated as compatible.
            try
            {
                // Get App Version
                var appVersion = new Version(connectedDevice.AppVersion);
                switch (JalvirixLicense.GetCompIdFromAppName(connectedDevice.AppName))
                {
                    case AppId.IBOX_MBS_DALI:
                        {
                            // min version for compatibility
                            var targetVersion = new Version("1.1.1.0");

                            if (appVersion < targetVersion)
                            {
                                return false;
                            }
                        }
                        break;
                    case AppId.IBOX_MBTCP_DALI:
                        {
                            // min version for compatibility
                            var targetVersion = new Version("1.0.2.0");

                            if (appVersion < targetVersion)
                            {
                                return false;
                            }
                        }
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError($"Unable to execute CheckBWCompatibility: Error -> {ex.Message}");
                return true;
            }
        }

        /// <summary>
        /// Rows are fixed, matching IsRemovableRow, which never allows a row to be removed.
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool ConversionsEnabled()
        {
            return false;
        }

        /// <summary>
        /// Passes the form's stop request on so the signal grid stops updating.
        /// </summary>
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Args hold the port index, the ECG position in that port and whether to refresh. The
        /// stored ECG is replaced by a copy of the sender, and its signals are then created or
        /// deleted to match its Enabled flag.
        /// </summary>
        private void EnableECG(object sender, EventArgs e)
        {
            MyEventArgs eSender = (MyEventArgs)e;
            // get all parameters
            int portid = (int)eSender.Args[0];
            int idxDevice = (int)eSender.Args[1];
            bool update = (bool)eSender.Args[2];

            // Create New ECG
            DaliEcg enabledEcg = new DaliEcg((DaliEcg)sender);
            mExternal.PortsList[portid].EcgList[idxDevice] = enabledEcg;

            if (enabledEcg.Enabled)
            {
                // Signals are created for the ECG at its list position idxDevice.
                CreateDeviceSignals(portid, enabledEcg, idxDevice);
            }
            else
            {
                // Passing -1 deletes the ECG's signals by its own index, as RemoveECG also does.
                DeleteECGSignals(portid, enabledEcg, -1);
            }

            // Callers that change several devices in a row can pass false, avoiding a save flag
            // and grid refresh for each one.
            if (update)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void EnableInputDevice(object sender, EventArgs e)
        {
            mExternal.EnableInputDevice(sender, e);
        }

        /// <summary>
        /// Args hold the port, the input device, the instance position and the refresh flag. The
        /// instance is stored as a copy, and its signals are created or removed to match its
        /// Enabled flag.
        /// </summary>
        private void EnableInstance(object sender, EventArgs e)
        {
            MyEventArgs eSender = (MyEventArgs)e;
            // get all parameters
            int portid = (int)eSender.Args[0];
            int idxDevice = (int)eSender.Args[1];
            int idxInput = (int)eSender.Args[2];
            bool update = (bool)eSender.Args[3];

            // Create New Instance
            DaliInstance enabledInstance = new DaliInstance((DaliInstance)sender);

            mExternal.PortsList[portid].InputDeviceList[idxDevice].Instances[idxInput] = new DaliInstance(enabledInstance);

            if (enabledInstance.Enabled)
            {
                // Create Active Signals
                CreateInstanceSignals(portid, idxDevice, enabledInstance);
            }
            else
            {
                // Remove Signals
                DeleteInstanceSignals(portid, idxDevice, enabledInstance, -1);

                // Update Input Devices Names
                InitializeInputDevices(mExternal.PortsList[portid].InputDeviceList, new MyEventArgs(new object[] { portid }));
            }

            if (update)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Args hold the port index and the refresh flag. The ECG's signals are deleted, the ECG is
        /// taken out of the port, and its stored addresses are removed before the later ECGs are
        /// rebuilt.
        /// </summary>
        private void RemoveECG(object sender, MyEventArgs e)
        {
            DaliEcg externalEcg = new DaliEcg((DaliEcg)sender);

            MyEventArgs eSender = e;
            int portid = (int)eSender.Args[0];
            bool update = (bool)eSender.Args[1];

            // Delete Signals pertenent to that ECG
            DeleteECGSignals(portid, externalEcg, -1);

            // Delete ecg from list
            mExternal.DeleteECG(portid, externalEcg);

            // Delete ecg in Addresses Storer
            RemoveSignalsFromAddressesStorer(DaliSignalType.ECG, portid, externalEcg.Index, -1, -1);

            //Update enabled devices after deletion
            for (int i = 0; i < mExternal.PortsList[portid].EcgList.Count; i++)
            {
                // Each enabled ECG whose Index is at or above the removed one has its signals
                // deleted with Index + 1 as the last argument, and then recreated from its list
                // position i.
                if ((mExternal.PortsList[portid].EcgList[i].Index >= externalEcg.Index)
                    && (mExternal.PortsList[portid].EcgList[i].Enabled))
                {
                    DeleteECGSignals(portid, mExternal.PortsList[portid].EcgList[i], mExternal.PortsList[portid].EcgList[i].Index + 1);
                    CreateDeviceSignals(portid, mExternal.PortsList[portid].EcgList[i], i);
                }
            }

            if (update)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Removes the stored addresses that match the unit, then reorders the remaining items of
        /// that unit; reordering depends on the removal having happened first.
        /// </summary>
        private void RemoveSignalsFromAddressesStorer(DaliSignalType type, int portIndex, int ecgIndex, int instanceIndex, int inputDeviceIndex)
        {
            AddressesStorer.RemoveItems(type, portIndex, ecgIndex, instanceIndex, inputDeviceIndex);
            AddressesStorer.ReorderItemsByUnit(type, portIndex, ecgIndex, instanceIndex, inputDeviceIndex);
        }

        /// <summary>
        /// Does the same remove-then-reorder for a unit identified only by port and input device
        /// index.
        /// </summary>
        private void RemoveSignalsFromAddressesStorer(DaliSignalType type, int portIndex, int inputDeviceIndex)
        {
            AddressesStorer.RemoveItems(type, portIndex, inputDeviceIndex);
            AddressesStorer.ReorderItemsByUnit(type, portIndex, inputDeviceIndex);
        }
    }
}
