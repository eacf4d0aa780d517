/*
 * Builds and maintains the signals grid for a project that pairs KNX objects (mInternal) with ME
 * objects (mExternal), which are kept as parallel lists so index i in one matches index i in the
 * other. Grid rows are assembled from both sides plus optional conversion cells, and edited rows
 * are split back into each side by column counts. Controller and group events from the ME form
 * delete and recreate signal objects, and they keep ConfigIDs contiguous. Project checks,
 * change-of-value parsing, value request lines and Excel import route each call to the internal or
 * external side.
 */
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.ME;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe : IntesisProject
    {
        #region INTERACTION WITH DATAGRIDVIEW

        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Both mutexes are taken for the whole rebuild, and both are released on the success
            // path and in the catch, so neither stays held after an exception.
            UpdateSignalsMutex.WaitOne();
            enableGroupsMutex.WaitOne();

            var gridRows = new List<DataGridViewRow>();
            int i = 0;

            try
            {
                for (i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    var row = new DataGridViewRow();
                    // Each row gets the internal cells first, then the external cells, then, when
                    // conversions are on, a conversion text cell and a button cell; the column
                    // arithmetic in UpdateObjectsFromRowInfo and CheckExcelRowIntegrity depends on
                    // this order.
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);

                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    // Base colours go on every cell before ApplyRowVisualization runs, so any
                    // styling it applies is layered on top of them.
                    Color backColor = GetRowBackColor(i);
                    Color foreColor = GetRowForeColor(i);

                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        cell.Style.BackColor = backColor;
                        cell.Style.ForeColor = foreColor;
                    }

                    gridRows.Add(row);

                    ApplyRowVisualization(row, i);

                    // gridRows.Count - 1 is the index of the row just added, which equals i
                    // because every iteration adds exactly one row.
                    CheckThisRowSpecific(row, -1, gridRows.Count - 1);
                }
            }
            catch (Exception exc)
            {
                SessionLog.WriteError(exc);
                // On any failure no partial list is returned; rows is null and the message carries
                // the exception text.
                errorMessage = Properties.Resources.message_errorDataGrid + exc.Message;
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                enableGroupsMutex.ReleaseMutex();
                return false;
            }

            rows = gridRows;
            errorMessage = "";

            UpdateSignalsMutex.ReleaseMutex();
            enableGroupsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Appends two cells: a text cell with the summary of the object's filters and operations,
        /// and a button that opens the conversion dialog and writes the edited conversions back
        /// into both objects.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            var tbc = new DataGridViewTextBoxCell();
            tbc.Value = "";

            var btn = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    var control = (Control)o;
                    // The grid is reached as the button control's grandparent, and the edited row
                    // is the one holding the first selected cell.
                    var currentCell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                    // The captured index is recomputed from the row's first cell, which holds a
                    // 1-based number; a value of 5 selects object 4 in both lists.
                    i = Convert.ToInt32(currentCell.OwningRow.Cells[0].Value) - 1;
                    // The conversion text cell sits one column to the left of the button cell,
                    // matching the order in which they were added below.
                    var conversionCell = ((DataGridView)control.Parent.Parent).Rows[currentCell.RowIndex].Cells[currentCell.ColumnIndex - 1];

                    // The dialog edits ConversionObject wrappers built from the KNX and ME objects
                    // at the same index; the objects themselves change only when the results are
                    // saved.
                    var internalObject = new ConversionObject(mInternal.KnxObjects[i]);
                    var externalObject = new ConversionObject(mExternal.MeObjects[i]);

                    using (var frm = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.KNX, External_Protocol.ME))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();
                        if (frm.SaveResults)
                        {
                            // Saved conversions are merged into the stored objects through
                            // ReplaceConversions, and the returned objects replace the list
                            // entries.
                            mInternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[i], frm.InternalObject);
                            mExternal.MeObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MeObjects[i], frm.ExternalObject);

                            // The summary and the enabled label appear when any of the four filter
                            // or operation lists is non-empty; when all four are empty the cell is
                            // cleared and the button shows "-".
                            if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0 || frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                            {
                                conversionCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs, frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs, -1);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                conversionCell.Value = "";
                                e.Text = "-";
                            }

                            // The save flag is raised only when the dialog reports saved results;
                            // cancelling leaves both the objects and the cells unchanged.
                            UpdateNeedSave(string.Empty, e);
                        }
                    }

                    // The click is marked handled whether or not the dialog results were saved.
                    e.Handled = true;
                }
            };

            // The initial cell values use the same rule as the click handler: a summary when any
            // list has entries, otherwise an empty text and "-".
            if (mInternal.KnxObjects[i].FilterIDs.Count != 0 || mInternal.KnxObjects[i].OperationIDs.Count != 0 || mExternal.MeObjects[i].FilterIDs.Count != 0 || mExternal.MeObjects[i].OperationIDs.Count != 0)
            {
                tbc.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs, mExternal.MeObjects[i].FilterIDs, mExternal.MeObjects[i].OperationIDs, -1);
                btn.Value = Properties.Resources.text_enabled;
            }
            else
            {
                btn.Value = "-";
            }

            row.Cells.Add(tbc);
            row.Cells.Add(btn);
            // Virtual rows keep their conversion cells visible, but the button cannot be used on
            // them.
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                btn.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes a grid row back into the model by cutting it into the internal column range and
        /// the external column range, saving each range into its side and then recording the row's
        /// addresses.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            var newInternalRow = new DataGridViewRow();
            // The object index comes from the first cell, which is 1-based, and not from rowIndex.
            var configIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            //Store the user setting
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned and its value is copied explicitly, so the row handed to
                // SaveThisRow holds its own cells with the current values.
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                newInternalRow.Cells.Add(cell);
            }
            mInternal.SaveThisRow(newInternalRow, configIndex);

            var newExternalRow = new DataGridViewRow();

            // External cells start right after the internal ones; with 8 internal and 6 external
            // columns, cells 8 to 13 are copied, and any conversion cells after them are ignored.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                newExternalRow.Cells.Add(cell);
            }
            mExternal.SaveThisRow(newExternalRow, configIndex);

            StoreUserAddress(configIndex);
        }

        /// <summary>
        /// Records the KNX sending address, enabled state, listening addresses and flags of one
        /// signal under a key built from the ME side: signal spec index, group ID and G50 ID, with
        /// OuIndex fixed at -1.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            string listeningGAs = JalvirixKnx.GetListeningGAString(mInternal.KnxObjects[idxConfig].ListeningGAList);
            string flags = JalvirixKnx.GetFlagsStringFromObject(mInternal.KnxObjects[idxConfig]);

            HvacCharacter signalType = new HvacCharacter()
            {
                Signal = mExternal.MeObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.MeObjects[idxConfig].GroupID,
                OuIndex = -1,
                PortIndex = mExternal.MeObjects[idxConfig].G50ID
            };

            AddressesStorer.AddItem(
                signalType, mInternal.KnxObjects[idxConfig].SendingGA.AddressString, mInternal.KnxObjects[idxConfig].Enabled, false, listeningGAs, flags);
        }

        /// <summary>
        /// The same index is removed from both lists so they stay parallel, and then every
        /// remaining object is renumbered to its position. Deleting index 2 of 5 turns the former
        /// ConfigIDs 3 and 4 into 2 and 3.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.MeObjects.RemoveAt(index);

            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                // ConfigID and ExternalID are both set to the list position, stored as short.
                mInternal.KnxObjects[i].ConfigID = (short)i;
                mInternal.KnxObjects[i].ExternalID = (short)i;
            }

            for (int i = 0; i < mExternal.MeObjects.Count; i++)
            {
                mExternal.MeObjects[i].ConfigID = (short)i;
                mExternal.MeObjects[i].ExternalID = (short)i;
            }
        }

        /// <summary>
        /// No row in this project can be removed through the grid.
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
        /// An ME object that is not a status signal counts as a control signal.
        /// </summary>
        internal bool IsControl(int index)
        {
            if (!mExternal.MeObjects[index].IsStatus)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Priority order: general rows first, then virtual rows, then a colour that alternates
        /// with the ME group ID.
        /// </summary>
        public override Color GetRowBackColor(int objectIndex)
        {
            if (IsGeneralRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_GENERAL;
            }
            else if (IsVirtualRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_VIRTUAL;
            }
            return GetColorTemplate(mExternal.MeObjects[objectIndex].GroupID);
        }

        private Color GetColorTemplate(int groupID)
        {
            // Even group IDs get the plain variant of base colour 5 and odd IDs the alternate one,
            // so group 2 and group 3 differ; a negative odd ID gives a remainder of -1 and also
            // takes the alternate.
            if (groupID % 2 == 0)
            {
                return JalvirixColors.GetBaseColor(5, false);
            }
            else
            {
                return JalvirixColors.GetBaseColor(5, true);
            }
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // Rows whose ME device is not enabled are drawn in the disabled foreground colour, and
            // all others in black.
            if (!mExternal.IsEnabledDevice(mExternal.MeObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }

            return Color.Black;
        }

        #endregion

        #region SAVE FILE

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure: at least one enabled
        /// KNX object, ME parameters, license, then per-object checks. The ErrorCheckProject value
        /// tells the caller which stage failed.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            //Check Internal Parameters
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            //Check External Paramenters
            if (!CheckMEParams())
            {
                error = ErrorCheckProject.GENERAL;
                // CheckMEParams always returns true, so this branch is never taken.
                errorMessage = Protocols.ME.Resources.error_params;
                return false;
            }

            //Check License.
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            //Check the int object, internal and floats objects.
            errorMessage = CheckObjects(ref firstError);
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }

            error = ErrorCheckProject.SIGNAL;
            return false;
        }

        #endregion

        #region CONVERSIONS

        public override void UpdateConversionIndexes()
        {
            // Both sides recompute their conversion indexes against the same shared filter and
            // operation lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #endregion

        #region OVERRIDE METHODS IDEVICE

        /// <summary>
        /// The form is embedded as a docked child control rather than a top-level window, and its
        /// mode, fan, vane and temperature events are wired to handlers that rebuild the controller
        /// configuration.
        /// </summary>
        public override Form LoadInternalForm()
        {
            var internalKNX = (frmInternalKNX_HVAC)GetInternalForm();
            internalKNX.UpdateInfo += UpdateInfoInternal;
            internalKNX.TopLevel = false;
            internalKNX.AutoScroll = true;
            internalKNX.Dock = DockStyle.Fill;
            internalKNX.UpdateOpMode += UpdateOpMode;
            internalKNX.UpdateFanSpeed += UpdateFanSpeed;
            internalKNX.UpdateVanePos += UpdateVanePos;
            internalKNX.UpdateTempSensor += UpdateTempSensor;

            internalKNX.SetVanesPosition(true);

            return internalKNX;
        }

        public override Form LoadExternalForm()
        {
            var externalME = (frmExternalMe)GetExternalForm();
            externalME.UpdateInfo += UpdateInfoExternal;
            externalME.ModifyControllerNoUpdate += ModifyControllerNoUpdate;
            externalME.EnableGroup += EnableGroup;
            externalME.ModifyGroupUpdate += ModifyGroupType;
            externalME.ModifyController += ModifyController;
            externalME.StopUpdate += StopUpdate;
            // The ME form is embedded the same way, with the URC, error signal and consumption
            // options turned off for this project type.
            externalME.SetURCVisible(false);
            externalME.SetAddErrorSignalsEnabled(false);
            externalME.SetConsumptionEnabled(false);
            externalME.TopLevel = false;
            externalME.AutoScroll = true;
            externalME.Dock = DockStyle.Fill;

            return externalME;
        }

        private bool CheckMEParams()
        {
            return true;
        }

        /// <summary>
        /// Test the object, internal and float objetcts
        /// </summary>
        /// <param name="firstError"></param>
        /// <returns></returns>
        private string CheckObjects(ref int firstError)
        {
            // Only enabled objects are checked, and the first result other than "0" is returned at
            // once; "0" means every enabled object passed.
            List<KnxComObject> aux = mInternal.KnxObjects.Where(x => x.Enabled).ToList();

            for (int i = 0; i < aux.Count; i++)
            {
                var result = mInternal.CheckProjectObjects(aux[i], ref firstError);
                if (result != "0")
                {
                    return result;
                }
            }

            return "0";
        }

        /// <summary>
        /// Checks if the number of register signals in use is correct
        /// </summary>
        /// <returns></returns>
        public bool CheckLicense(out string errorMessage)
        {
            // Builds temporary lists of enabled objects for the license checks. KNX entries are
            // copies whose ExternalID is renumbered among enabled objects only: enabled objects at
            // positions 0, 3 and 4 get IDs 0, 1 and 2. ME entries are the list's own objects.
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledMEObjects = new List<MeObject>();
            for (int n = 0; n < mInternal.KnxObjects.Count; ++n)
            {
                if (mInternal.KnxObjects[n].Enabled)
                {
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[n]) { ExternalID = (short)mInternal.EnabledKnxObjects.Count });
                    mExternal.EnabledMEObjects.Add(mExternal.MeObjects[n]);
                }
            }

            // The external check runs only after the internal one passes, and the temporary lists
            // are cleared only after both pass.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledMEObjects.Clear();
            errorMessage = "";

            return true;
        }

        #endregion

        #region COV & READ VALUE METHODS

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing line-break characters are removed, so "...\r\n" loses both,
                // but "\r\n\r\n" keeps two.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // A line beginning with "0" belongs to a KNX object, and any other line goes to
                // the ME parser.
                if (line.StartsWith("0"))
                {
                    //Is for a KNX object
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception exc)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", exc);
                // On a parse failure both id and value are set to -1.
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                // Column 1 addresses the internal KNX object, and every other column goes to the
                // external ME object. Any exception yields an empty line.
                if (columnIndex == 1)
                {
                    //Internal object
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else
                {
                    //External object
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return line;
            }
            catch (Exception exc)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + exc.Message);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                //Internal or external object
                string line;
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    line = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return line;
            }
            catch (Exception exc)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + exc.Message);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Element 0 is the internal request and element 1 the external one; if either call
                // throws, both elements are returned empty.
                string[] lines = new string[2];
                lines[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                lines[1] = mExternal.CreateExternalAskValueLine(objConfigID);

                return lines;
            }
            catch (Exception exc)
            {
                string[] lines = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + exc.Message);
                return lines;
            }
        }

        #endregion

        #region IMPORT EXPORT EXCEL FILE

        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                var tempKnxObjectList = new List<KnxComObject>();

                var tempMeObjectList = new List<MeObject>();

                for (int i = 0; i < excelRows.Count; i++)
                {
                    // KNX fields are read from column 0 and ME fields from column
                    // mInternal.ColumnsCount onward; the current list counts are passed with each
                    // row.
                    tempKnxObjectList.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.KnxObjects.Count, false));
                    tempMeObjectList.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.MeObjects.Count, false));
                }

                // The extracted objects are applied to the project through RestoreUserConfig, and
                // the grid is then refreshed; any exception returns false with firstError still
                // -1.
                RestoreUserConfig(tempKnxObjectList, tempMeObjectList);

                UpdateSignalsGridView(string.Empty, new EventArgs());
            }
            catch (Exception exc)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", exc);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates an imported row in two parts: internal columns first, then external columns
        /// plus the two cells that follow them. The larger RowValidation value wins, and a row with
        /// an internal ERROR skips the other checks.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation validation;

            //Create the new Row to check the values
            var rowToCheck = new DataGridViewRow();
            for (int j = 0; j < mInternal.GetInternalCols().Count; j++)
            {
                var cell = (DataGridViewCell)row.Cells[j].Clone();
                cell.Value = row.Cells[j].Value;
                rowToCheck.Cells.Add(cell);
                // ReadOnly is cleared on the copies so the checks work on editable cells whatever
                // the source cell's state.
                cell.ReadOnly = false;
            }

            validation = mInternal.CheckThisExcelRow(rowToCheck, out errorMessage);
            if (validation != RowValidation.ERROR)
            {
                rowToCheck = new DataGridViewRow();
                for (int j = mInternal.GetInternalCols().Count; j < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; j++)
                {
                    var cell = (DataGridViewCell)row.Cells[j].Clone();
                    cell.Value = row.Cells[j].Value;
                    rowToCheck.Cells.Add(cell);
                    cell.ReadOnly = false;
                }

                // The two cells after the external range are the conversion text and button
                // positions in the grid layout; with 8 internal and 6 external columns they are
                // cells 14 and 15.
                var cell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                cell2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                rowToCheck.Cells.Add(cell2);
                cell2.ReadOnly = false;

                cell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                cell2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                rowToCheck.Cells.Add(cell2);
                cell2.ReadOnly = false;

                var validation2 = mExternal.CheckThisExcelRow(rowToCheck, out var errMessage);
                // The external result and its message replace the internal ones only when its
                // value is larger.
                if (validation2 > validation)
                {
                    errorMessage = errMessage;
                    return validation2;
                }

                var validation3 = CheckConversionRowIntegrity(row, null);
                // The conversion check is compared with the external result, and when it is larger
                // it is returned with the message left from the earlier checks.
                if (validation3 > validation2)
                {
                    return validation3;
                }
            }

            return validation;
        }

        #endregion

        /// <summary>
        /// Dispatches on the control's name; each branch compares the old value with the new one
        /// before assigning, so the save flag is raised only on a real change.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            var control = (Control)sender;
            bool changes = false;

            switch (control.Name)
            {
                case "tb_physicalAddress":
                    // The typed text is converted to a numeric KNX physical address before the
                    // comparison.
                    int newAddr = JalvirixKnx.ConvertStringToPhysicalKNXAddress(control.Text);
                    if (mInternal.PhysicalAddress != newAddr)
                    {
                        changes = true;
                    }
                    mInternal.PhysicalAddress = newAddr;
                    break;
                case "cb_useExtAddresses":
                    var cb = (CheckBox)control;
                    if (mInternal.UseExtendedAddresses != cb.Checked)
                    {
                        changes = true;
                    }
                    mInternal.UseExtendedAddresses = cb.Checked;
                    break;
                default:
                    break;
            }

            if (changes)
            {
                UpdateNeedSave(sender, e);
            }
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            var changes = false;
            // The ME side applies the control's value and sets changes through the ref flag.
            mExternal.UpdateInfoExternal(sender, e, ref changes);

            if (changes)
            {
                UpdateNeedSave(sender, e);
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Updates the signals grid view when we enbale/disable a group of a controller
        /// </summary>
        /// <param name="sender">New MeController</param>
        /// <param name="e">Controller index, group index, update need save</param>
        private void EnableGroup(object sender, EventArgs e)
        {
            // Event args carry the controller index, the 0-based group index and whether to mark
            // the project for saving and refresh the grid.
            enableGroupsMutex.WaitOne();
            var meventargs = (MyEventArgs)e;
            var indexG50 = (int)meventargs.Args[0];
            var indexG3L = (int)meventargs.Args[1];
            var updateNeedSave = (bool)meventargs.Args[2];

            // A copy of the sender's controller replaces the stored one, so later edits on the
            // form object do not reach the list directly.
            var controller = new MeController((MeController)sender);
            mExternal.G50List[indexG50] = controller;

            if (controller.Groups[indexG3L].Enabled)
            {
                int neededId;
                // Signals for the first controller start at ID 0, and those of any other
                // controller are appended after the existing ME objects.
                if (indexG50 == 0)
                {
                    neededId = 0;
                }
                else
                {
                    neededId = mExternal.MeObjects.Count;
                }
                //Create the controller signals.
                CreateControllerSignals(controller, neededId);
                // Group numbers passed to signal creation and deletion are the 0-based index plus
                // one.
                CreateGroupSignals(controller, indexG50, indexG3L + 1);
            }
            else
            {
                //Delete Other Group Signals.
                DeleteGroupSignals(controller, indexG3L + 1);
                DeleteControllerSignals(controller);
            }

            // The mutex is released before the save flag and grid refresh run.
            enableGroupsMutex.ReleaseMutex();
            if (updateNeedSave)
            {
                UpdateNeedSave(string.Empty, e);
                UpdateSignalsGridView(string.Empty, e);
            }
        }

        /// <summary>
        /// Calculates the new configID to insert the new objects
        /// </summary>
        /// <param name="selectedController">The controller to start</param>
        /// <param name="selectedGroup">the stop group</param>
        /// <returns>new ConfigID</returns>
        private int CalculteIdToInsert(int selectedController, int selectedGroup)
        {
            // Returns one past the highest ConfigID among that controller's objects in
            // lower-numbered groups. If controller 1 holds groups 0 and 1 up to ConfigID 18, group
            // 2 gets 19. First throws when no object matches.
            return mExternal.MeObjects.Where(x => x.G50ID == selectedController && x.GroupID < selectedGroup).ToList().OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Updates the signals grid view when we modify a controller info no update
        /// </summary>
        /// <param name="sender">New MeController</param>
        /// <param name="e">Controller index</param>
        private void ModifyControllerNoUpdate(object sender, EventArgs e)
        {
            // Only the stored controller is replaced and the save flag raised; no signal objects
            // are added or removed.
            var meventargs = (MyEventArgs)e;
            var controller = new MeController((MeController)sender);
            var indexG50 = (int)meventargs.Args[0];

            mExternal.G50List[indexG50] = controller;

            //Save Project
            UpdateNeedSave(string.Empty, e);
        }

        private void ModifyGroupType(object sender, EventArgs e)
        {
            var meventargs = (MyEventArgs)e;
            var group = new MeGroup((MeGroup)sender);
            var selectedController = (int)meventargs.Args[0];
            var selectedGroup = (int)meventargs.Args[1];
            var saveNeed = UpdateNeedSave;
            // A disabled group only updates the stored group and raises the save flag; its
            // existing signals are left as they are.
            mExternal.G50List[selectedController].Groups[selectedGroup] = group;

            if (!mExternal.G50List[selectedController].Groups[selectedGroup].Enabled)
            {
                saveNeed(string.Empty, e);
                return;
            }

            var e1 = mExternal.MeObjects.Where(x => x.G50ID == selectedController && x.GroupID == selectedGroup);
            var e2 = e1.ToList();
            //Delete the group signals info.
            var list = e2.OrderByDescending(x => x.ConfigID).ToList();
            foreach (var obj in list)
            {
                DeleteObject(obj.ConfigID);
            }

            CreateGroupSignals(mExternal.G50List[selectedController], selectedController, selectedGroup + 1);

            UpdateSignalsGridView(string.Empty, e);
            saveNeed(string.Empty, e);
        }

        private void ModifyController(object sender, EventArgs e)
        {
            var meventargs = (MyEventArgs)e;
            var controller = new MeController((MeController)sender);
            var selectedController = (int)meventargs.Args[0];

            var saveNeed = UpdateNeedSave;
            mExternal.G50List[selectedController] = controller;


            var groupEnabled = false;
            // The controller's signals are rebuilt only if at least one of its groups is enabled;
            // otherwise only the save flag is raised.
            foreach (var group in controller.Groups)
            {
                if (group.Enabled)
                {
                    groupEnabled = true;
                }
            }

            if (!groupEnabled)
            {
                saveNeed(string.Empty, e);
                return;
            }

            var e3 = mExternal.MeObjects.Where(x => x.G50ID == selectedController);
            var e4 = e3.ToList();
            //Delete the controller signals info.
            var list = e4.OrderByDescending(x => x.ConfigID).ToList();
            // The same high-to-low deletion removes every object of this controller, so the
            // renumbering done by DeleteObject does not invalidate the IDs still to delete.
            foreach (var obj in list)
            {
                DeleteObject(obj.ConfigID);
            }

            int neededId;
            if (selectedController == 0)
            {
                neededId = 0;
            }
            else
            {
                neededId = mExternal.MeObjects.Count;
            }
            CreateControllerSignals(controller, neededId);
            // Group signals are recreated only for enabled groups, each numbered as its index plus
            // one.
            for (var i = 0; i < mExternal.G50List[selectedController].Groups.Count; i++)
            {
                if (!mExternal.G50List[selectedController].Groups[i].Enabled)
                {
                    continue;
                }
                CreateGroupSignals(mExternal.G50List[selectedController], selectedController, i + 1);
            }

            UpdateSignalsGridView(string.Empty, e);
            saveNeed(string.Empty, e);
        }

        private void UpdateOpMode(object sender, EventArgs e)
        {
            mInternal.OperatingModeConfig = (OperatingMode)sender;
            // The lists are copied before InitializeControllersConfig, so RestoreUserConfig
            // receives the objects as they stood before the configuration was reinitialised.
            var knxTemp = mInternal.KnxObjects.ToList();
            var meTemp = mExternal.MeObjects.ToList();
            InitializeControllersConfig();
            RestoreUserConfig(knxTemp, meTemp);
        }

        private void UpdateFanSpeed(object sender, EventArgs e)
        {
            // Same snapshot, reinitialise and restore sequence as for the operating mode,
            // triggered by a fan speed change.
            mInternal.FanSpeedConfig = (FanSpeed)sender;
            var knxTemp = mInternal.KnxObjects.ToList();
            var meTemp = mExternal.MeObjects.ToList();
            InitializeControllersConfig();
            RestoreUserConfig(knxTemp, meTemp);
        }

        private void UpdateVanePos(object sender, EventArgs e)
        {
            // Same snapshot, reinitialise and restore sequence, triggered by a vane position
            // change.
            mInternal.VanePositionConfig = (VanePosition)sender;
            var knxTemp = mInternal.KnxObjects.ToList();
            var meTemp = mExternal.MeObjects.ToList();
            InitializeControllersConfig();
            RestoreUserConfig(knxTemp, meTemp);
        }
    }
}
