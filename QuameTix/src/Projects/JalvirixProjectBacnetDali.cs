/*
 * Joins a BACnet server side (mInternal), a DALI side (mExternal) and an extra Modbus side
 * (mExtraMBS) into one signal table, where row i pairs BacObjects[i] with DlObjects[i], so both
 * lists must keep the same length and order. Grid rows are built from the internal columns, then
 * the external columns, then optional conversion cells, and edits are checked and saved by
 * splitting a row back into those two column ranges. CheckProject runs BACnet, DALI, license and
 * per-object checks in that order and stops at the first failure. CreateConversionsTable and
 * CreateLinkTables rebuild the shared conversion list and link table from the enabled objects,
 * replacing each object's ExternalID with the id of a new link item. The form loaders attach this
 * project's handlers to the protocol forms' events and set the forms up to be hosted inside
 * another control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.External;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.Inputs;
using TextButton;
using MetroFramework;
using QuameTix.Protocols.DALI.External;
using System.Windows.Forms.Design;
using LorriVia;
using QuameTix.Protocols.MB.Internal;


namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali : IntesisProject
    {
        /// <summary>
        /// Rebuilds ProjectLinkTable from scratch for the enabled BACnet, DALI and Modbus objects,
        /// so calling it again does not stack duplicate items.
        /// </summary>
        private void CreateLinkTables()
        {
            ProjectLinkTable.ClearTable();
            for (int i = 0; i < this.mInternal.EnabledBacObjects.Count; i++)
            {
                // A new object is built from the list entry, changed, and then stored back at the
                // same index, so the list ends up holding the updated object.
                BACNetSrvObject bacObj = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                bacObj.UseLinkTables = true;
                // Both link items are created from the original ExternalID, so ExternalID may only
                // be overwritten after the second call. The id returned by this first call becomes
                // the object's new ExternalID.
                int idLinkTable = ProjectLinkTable.CreateNewLinkItem(1, bacObj.ExternalID, bacObj.ConversionID);
                ProjectLinkTable.CreateNewLinkItem(2, bacObj.ExternalID, 255, true);
                bacObj.ExternalID = idLinkTable;
                mInternal.EnabledBacObjects[i] = bacObj;
            }

            for (int i = 0; i < this.mExternal.EnabledDlbjects.Count; i++)
            {
                DaliObject objDALI = new DaliObject(mExternal.EnabledDlbjects[i]);
                // Only DALI objects that have a port, input device and instance, and that are not
                // yet linked, are considered here, and only when their instance is of type
                // PUSH_BUTTONS.
                if (objDALI.PortIndex != -1 && objDALI.InputDeviceIndex != -1 && objDALI.InstanceIndex != -1 && !objDALI.UseLinkTable &&
                    mExternal.EnabledInstances[objDALI.PortIndex][objDALI.InstanceIndex].Type == DaliInstanceType.PUSH_BUTTONS)
                {
                    // Collects every status object on the same port, input device and instance,
                    // then groups them by SignalIndex so that each group is one signal.
                    List<DaliObject> devs = mExternal.EnabledDlbjects.Where(x => x.IsStatus && x.PortIndex == objDALI.PortIndex && x.InputDeviceIndex == objDALI.InputDeviceIndex && x.InstanceIndex == objDALI.InstanceIndex).ToList();
                    List<int> signalsIndex = devs.Select(x => x.SignalIndex).Distinct().ToList();
                    foreach (int signalIndex in signalsIndex)
                    {
                        List<DaliObject> signals = devs.Where(x => x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();
                        // A push button is recognised when a signal group has more than one status
                        // object and this object is one of them. A signal with a single status
                        // object falls through to the plain link further below.
                        if (signals.Count > 1 && signals.Any(x => x.ConfigID == objDALI.ConfigID)) //IF we found a push button
                        {
                            // desc is true only for the last object of the group. Example: with a
                            // group whose ConfigIDs are 4, 5 and 6, object 6 gets true while 4 and
                            // 5 get false.
                            bool desc = signals[signals.Count - 1].ConfigID == objDALI.ConfigID;
                            objDALI.UseLinkTable = true;
                            // ConversionID is read by both CreateNewLinkItem calls before it is
                            // replaced with 255. Setting UseLinkTable here also keeps the fallback
                            // block below from linking this object a second time.
                            int idLinkTableBac = ProjectLinkTable.CreateNewLinkItem(0, objDALI.ExternalID, objDALI.ConversionID);
                            ProjectLinkTable.CreateNewLinkItem(2, objDALI.ExternalID, objDALI.ConversionID, desc);
                            objDALI.ExternalID = idLinkTableBac;
                            objDALI.ConversionID = 255;
                            mExternal.EnabledDlbjects[i] = objDALI;
                        }
                    }

                }
                // Every DALI object not already linked as a push button gets a plain link pair,
                // with the second item flagged true.
                if (!objDALI.UseLinkTable)
                {
                    objDALI.UseLinkTable = true;
                    int idLinkTable = ProjectLinkTable.CreateNewLinkItem(0, objDALI.ExternalID, objDALI.ConversionID);
                    ProjectLinkTable.CreateNewLinkItem(2, objDALI.ExternalID, objDALI.ConversionID, true);
                    objDALI.ExternalID = idLinkTable;
                    mExternal.EnabledDlbjects[i] = objDALI;
                }
            }

            // Modbus objects get their items in a different pattern: the first item carries 255 as
            // the conversion, and the second carries the object's own ConversionID with the flag
            // set.
            for (int i = 0; i < this.mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                Protocols.MB.MbsObject mbsObj = new Protocols.MB.MbsObject(mExtraMBS.EnabledMbsObjects[i]);
                mbsObj.UseLinkTables = true;
                int idLinkTable = ProjectLinkTable.CreateNewLinkItem(0, mbsObj.ExternalID, 255);
                ProjectLinkTable.CreateNewLinkItem(1, mbsObj.ExternalID, mbsObj.ConversionID, true);
                mbsObj.ExternalID = idLinkTable;
                mExtraMBS.EnabledMbsObjects[i] = mbsObj;
            }
        }

        /// <summary>
        /// Builds a fresh ActiveConversions list that the internal side fills first and the
        /// external side then appends to.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);

            }
            catch(Exception e)
            {
                // Errors are only logged. ActiveConversions may then hold just the entries added
                // before the failure.
                SessionLog.WriteError(e);
            }

        }


        /// <summary>
        /// Returns success with no follow-up actions and an empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {

            // The && short-circuits. If the internal check fails, the external one never runs and
            // messageError keeps the internal message. If both pass, the message comes from the
            // external call.
            if (this.mInternal.CheckObjectsAfterXblActions(out messageError) && this.mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }

            return false;
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Only the element at index 2 is used. A list with fewer than three entries
                // throws, which is logged and reported as false.
                this.mInternal.UpdateBACNetParametersFromXBL(xblInfo[2]);

            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }

            return true;
        }

        public override void UpdateProjectLicense(string appLicense)
        {
            int Device;
            // A license string that is not numeric leaves both limits untouched. A numeric one
            // sets MaxObjects to 10000 whatever its value, and the parsed number goes to the DALI
            // side.
            if (int.TryParse(appLicense, out Device))
            {
                this.mInternal.MaxObjects = 10000;
                this.mExternal.UpdateProjectLicense(Device);
            }
        }

        internal static string GetLicenseComment(string appLicense)
        {
            // Convert.ToInt32 throws on a non-numeric string, and nothing here catches it. The two
            // known values match those returned by GetMaxLicense.
            switch (Convert.ToInt32(appLicense))
            {
                case SIG_BAC_DALI_LED_REFRUNNING:
                    return "Channel A";
                case 128:
                    return "Channel A + Channel B";
                default:
                    return "-";

            }
        }

        public override int GetMaxLicense()
        {
            // Exactly one port gives the smaller value. Any other count, zero included, gives 128.
            if (this.mExternal.PortsList.Count == 1)
            {
                return SIG_BAC_DALI_LED_REFRUNNING;
            }
            else
            {
                return 128;
            }
        }

        public override int GetActiveSignals()
        {
            int signals = 0;
            // Counts the rows whose BACnet object is Active and whose DALI object at the same
            // index belongs to an enabled device. This relies on both lists being aligned by
            // index.
            for (int i = 0; i < this.mInternal.BacObjects.Count; i++)
            {

                if (this.mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                {
                    signals++;
                }
            }
            return signals;
        }

        public override int GetMaxSignals()
        {
            return this.mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            // A fixed limit, independent of MaxObjects and of the license.
            return 10000;
        }

        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            // fullOldRow is the same row object as oldDataRow, so the caller's row is changed in
            // place and then returned.
            DataGridViewRow fullOldRow = oldDataRow;
            //Extract Internal Row
            DataGridViewRow oldInternalRow = new DataGridViewRow();
            for (int i = 0; i < this.mInternal.GetInternalCols().Count; i++)
            {
                // The source cell is made editable before cloning, so the clone used for checking
                // does not start read-only. The value is then set on the clone explicitly.
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell oldCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                oldCell.Value = oldDataRow.Cells[i].Value;
                oldInternalRow.Cells.Add(oldCell);
                oldCell.ReadOnly = false;
            }

            //CheckRow
            oldInternalRow = this.mInternal.CheckThisRow(oldInternalRow, indexChanged, ref isCorrect);

            // Fails before any part of the caller's row is changed.
            if (!isCorrect)
            {
                return null;
            }

            //Asign values to the row to return
            for (int i = 0; i < this.mInternal.GetInternalCols().Count; i++)
            {
                // The internal checker may change both values and read-only flags, and both are
                // copied back into the caller's row.
                fullOldRow.Cells[i].Value = oldInternalRow.Cells[i].Value;
                fullOldRow.Cells[i].ReadOnly = oldInternalRow.Cells[i].ReadOnly;
            }

            //Extract External Row
            oldInternalRow = new DataGridViewRow();
            // The external cells are columns nInt to nInt+nExt-1. They are copied into a new row
            // that starts at index 0.
            for (int i = this.mInternal.GetInternalCols().Count; i < this.mExternal.GetExternalCols().Count + this.mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell oldCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                oldCell.Value = oldDataRow.Cells[i].Value;
                oldInternalRow.Cells.Add(oldCell);
                oldCell.ReadOnly = false;
            }

            //CheckRow
            oldInternalRow = this.mExternal.CheckThisRow(oldInternalRow, (indexChanged - mInternal.GetInternalCols().Count), ref isCorrect);

            // If the external check fails, the internal values already written into the caller's
            // row stay there, yet null is returned.
            if (!isCorrect)
            {
                return null;
            }

            //Asign values to the row to return
            for (int i = this.mInternal.GetInternalCols().Count; i < this.mExternal.GetExternalCols().Count + this.mInternal.GetInternalCols().Count; i++)
            {
                // Maps the external row's index 0 back to full-row column nInt.
                fullOldRow.Cells[i].Value = oldInternalRow.Cells[i - this.mInternal.GetInternalCols().Count].Value;
                fullOldRow.Cells[i].ReadOnly = oldInternalRow.Cells[i - this.mInternal.GetInternalCols().Count].ReadOnly;
            }

            // Runs last so that the fixed read-only columns stay locked even if a checker opened
            // them.
            fullOldRow = this.CheckThisRowSpecific(fullOldRow, indexChanged);

            return fullOldRow;

        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            // Forwards to the grid refresh, with an empty string as the sender.
            UpdateSignalsGridView("", e);
        }
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel. Any other sender type makes the cast
            // throw.
            var newModel = (CellModificationModel)sender;
            UpdateThisSignalGridView(newModel, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Locks the identity, type, units and mapping columns of the BACnet side, plus three DALI
        /// columns that are offset by the internal column count.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_UNITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_MAPVALUE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_NUMSTATES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true; ;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_ECG].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TRIGPOLL].ReadOnly = true;
            return dataGridViewRow;

        }

        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> rowstemp = new List<DataGridViewRow>();

            try
            {
                // Builds one row per BACnet object, with the DALI object at the same index filling
                // the external columns.
                for (int i = 0; i < this.mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);

                    // The two conversion cells are added only when conversions are enabled, so the
                    // row width depends on that setting.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    Color colorForeCell;
                    if (!mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                    {
                        colorForeCell = JalvirixColors.FORE_CELL_DISABLED;
                    }
                    else
                    {
                        colorForeCell = JalvirixColors.FORE_CELL_ENABLED;
                    }

                    foreach (DataGridViewCell cel in row.Cells)
                    {
                        // Back color precedence is general, then virtual, then a true value in
                        // cell 1. Otherwise the back color is left unchanged. Convert.ToBoolean
                        // turns a null value into false.
                        if (this.mInternal.BacObjects[i].IsGeneral == true)
                        {
                            cel.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (this.mInternal.BacObjects[i].IsVirtual == true)
                        {
                            cel.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            cel.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cel.Style.ForeColor = colorForeCell;
                    }


                    // The row is added before the next two calls, so rowstemp.Count - 1 is this
                    // row's index.
                    rowstemp.Add(row);

                    ApplyRowVisualization(row, i);

                    CheckThisRowSpecific(row, -1, rowstemp.Count - 1);
                }
            }
            catch (Exception ex)
            {
                // Any exception drops the whole grid. rows is null and the message is the resource
                // text followed by the exception text.
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = rowstemp;

            errorMessage = "";
            return true;
        }

        public override List<DataGridViewRow> PopulateSummaryGridView()
        {
            List<DataGridViewRow> rowstemp = new List<DataGridViewRow>();

            try
            {

                // Unlike the signal grid, this one also appends the extra Modbus cells and applies
                // no conversion cells or fore colors.
                for (int i = 0; i < this.mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    mExtraMBS.PopulateExtraRow(ref row, i);

                    // Keeps only rows whose width matches all three column sets. Example: with 10,
                    // 6 and 4 columns, a row of 16 cells is skipped.
                    if (row.Cells.Count == (this.mInternal.ColumnsCount + this.mExternal.ColumnsCount + this.mExtraMBS.ColumnsCount))
                    {
                        foreach (DataGridViewCell cel in row.Cells)
                        {
                            if (Convert.ToBoolean(row.Cells[1].Value))
                            {
                                cel.Style.BackColor = Color.White;
                            }
                        }

                        rowstemp.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.message_errorDataGrid, ex);
                // The message box is owned by the first open form. After an error the summary
                // returns an empty list rather than a partial one.
                var form = Application.OpenForms[0];
                MetroMessageBox.Show(form, Properties.Resources.message_errorDataGrid + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                rowstemp.Clear();
            }

            return rowstemp;
        }

        /// <summary>
        /// Adds a text cell holding the conversion string and a button cell that opens the
        /// conversion editor. The text cell comes first, which the click handler depends on.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            //Convertion cells
            DataGridViewTextButtonCell cell_button_ext;
            DataGridViewTextBoxCell cell_text_ext = new DataGridViewTextBoxCell();
            cell_text_ext.Value = "";
            cell_button_ext = new DataGridViewTextButtonCell();
            cell_button_ext.ButtonClickHandler = (o, e) =>
            {
                Control c = (Control)o;
                // The grid is found two parents up from the clicked control, and the row comes
                // from its first selected cell.
                var dataCell = ((DataGridView)c.Parent.Parent).SelectedCells[0];
                // The row's cell 0 holds a 1-based config number. Example: 7 gives list index 6.
                // This overwrites the captured i, so the handler uses the clicked row rather than
                // the row being built.
                i = Convert.ToInt32(dataCell.OwningRow.Cells[0].Value) - 1;
                // The text cell sits directly left of the button, because it was added just before
                // it.
                var cell = ((DataGridView)c.Parent.Parent).Rows[dataCell.RowIndex].Cells[dataCell.ColumnIndex - 1];

                ConversionObject internalObject = new ConversionObject(mInternal.BacObjects[i]);
                ConversionObject externalObject = new ConversionObject(mExternal.DlObjects[i]);

                using (frmSelectConversion d = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.BACNET, External_Protocol.DALI))
                {

                    d.StartPosition = FormStartPosition.CenterParent;
                    d.ShowDialog();

                    if (d.SaveResults)
                    {
                        // Only the internal object receives MAPIndex. The changes apply only if
                        // the dialog reports SaveResults.
                        this.mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(this.mInternal.BacObjects[i], d.InternalObject, d.MAPIndex);
                        this.mExternal.DlObjects[i] = JalvirixConversion.ReplaceConversions(this.mExternal.DlObjects[i], d.ExternalObject);

                        // With no filters and no operations on either side, the text is cleared
                        // and the button shows "-", matching the initial display below.
                        if (d.InternalObject.FilterIDs.Count == 0 && d.InternalObject.OperationIDs.Count == 0
                            && d.ExternalObject.FilterIDs.Count == 0 && d.ExternalObject.OperationIDs.Count == 0)
                        {
                            cell.Value = "";
                            e.Text = "-";
                        }
                        else
                        {
                            cell.Value = JalvirixConversion.CreateStringFromConversions(d.InternalObject.FilterIDs, d.InternalObject.OperationIDs,
                                d.ExternalObject.FilterIDs, d.ExternalObject.OperationIDs);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        // The project is flagged as needing a save only after the results have
                        // been saved.
                        this.UpdateNeedSave("", e);
                    };
                }
                // The click is marked handled even when the dialog is cancelled.
                e.Handled = true;
            };
            if (this.mInternal.BacObjects[i].FilterIDs.Count == 0 && this.mInternal.BacObjects[i].OperationIDs.Count == 0
                            && this.mExternal.DlObjects[i].FilterIDs.Count == 0 && this.mExternal.DlObjects[i].OperationIDs.Count == 0)
            {
                cell_text_ext.Value = "";
                cell_button_ext.Value = "-";
            }
            else
            {
                cell_text_ext.Value = JalvirixConversion.CreateStringFromConversions(this.mInternal.BacObjects[i].FilterIDs, this.mInternal.BacObjects[i].OperationIDs, 
                    this.mExternal.DlObjects[i].FilterIDs, this.mExternal.DlObjects[i].OperationIDs);
                cell_button_ext.Value = Properties.Resources.text_enabled;
            }

            row.Cells.Add(cell_text_ext);
            row.Cells.Add(cell_button_ext);

            // On virtual rows the conversion button cannot be used.
            if (this.mInternal.BacObjects[i].IsVirtual==true)
            {
                cell_button_ext.ReadOnly = true;
            }
        }

        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Uses the row's own 1-based config number rather than rowIndex to choose the objects
            // to update.
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            DataGridViewRow oldInternalRow = new DataGridViewRow();
            for (int i = 0; i < this.mInternal.GetInternalCols().Count; i++)
            {
                // The value is set on each clone explicitly, as in CheckThisRow.
                DataGridViewCell oldCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                oldCell.Value = oldDataRow.Cells[i].Value;
                oldInternalRow.Cells.Add(oldCell);
            }

            this.mInternal.SaveThisRow(oldInternalRow, idxConfig);

            oldInternalRow = new DataGridViewRow();
            for (int i = this.mInternal.GetInternalCols().Count; i < this.mInternal.GetInternalCols().Count + this.mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell oldCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                oldCell.Value = oldDataRow.Cells[i].Value;
                oldInternalRow.Cells.Add(oldCell);
            }

            this.mExternal.SaveThisRow(oldInternalRow, idxConfig);
            // Runs after both saves, so the stored address reflects the values just saved.
            StoreUserAddress(idxConfig);

        }

        void StoreUserAddress(int idxConfig)
        {
            // Records the DALI character with the BACnet instance as text, the Active flag, and
            // whether the instance mode is CUSTOM.
            DaliCharacter internalChar = this.mExternal.GetDaliCharacter(idxConfig);
            AddressesStorer.AddItem(internalChar, this.mInternal.BacObjects[idxConfig].BacInstance.ToString(),
            this.mInternal.BacObjects[idxConfig].Active, this.mInternal.InstanceMode == BacInstanceMode.CUSTOM);
        }

        public override void DeleteObject(int index)
        {
            // Removes the same index from both lists to keep them aligned, then renumbers the
            // config ids on each side.
            this.mInternal.BacObjects.RemoveAt(index);
            this.mExternal.DlObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();

        }

        public override bool IsRemovableRow(int index)
        {
            // Every row is reported as not removable.
            return false;
        }
        public override bool IsVirtualRow(int index)
        {
            if (this.mInternal.BacObjects[index].IsVirtual == true)
            {
                return true;
            }

            return false;
        }
        public override bool IsGeneralRow(int index)
        {
            if (this.mInternal.BacObjects[index].IsGeneral == true)
            {
                return true;
            }
            return false;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            Color color;
            // Disabled devices use the disabled color. Enabled ones use plain black here, unlike
            // FORE_CELL_ENABLED in the signal grid.
            if (!mExternal.IsEnabledDevice(mExternal.DlObjects[objectIndex]))
            {
                color = JalvirixColors.FORE_CELL_DISABLED;
            }
            else
            {
                color = Color.Black;
            }
            return color;
        }

        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage,
            out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // Checks run in a fixed order, and the first failure sets the error kind and returns
            // false.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }

            // Each DALI object's ConfigID is used as an index into BacObjects, so only DALI
            // objects paired with an Active BACnet object are checked.
            List<DaliObject> enabledObjects = mExternal.DlObjects.Where(x => mInternal.BacObjects[x.ConfigID].Active).ToList();

            if (!mExternal.CheckDaliParams(out errorMessage, enabledObjects))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            else
            {
                // CheckObjects reports its result through firstError, where -1 means no failing
                // object. Its message becomes errorMessage even on success.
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

            // Computed only after every check has passed. A warning does not stop the method from
            // returning true.
            showWarning = mExternal.CheckDALIParametersCommissioning(out warningMessage);

            return true;
        }

        public override void UpdateConversionIndexes()
        {
            // Both sides re-index against the same filter and operation lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public override Form LoadInternalForm()
        {
            frmInternalBacnet myForm = (frmInternalBacnet)GetInternalForm();
            myForm.UpdateInfo += new EventHandler(UpdateInfoInternal);
            myForm.ManageMultistateValues += new EventHandler(ManageMultistateValues);
            myForm.ManageBinaryValues += new EventHandler(ManageBinaryValues);
            myForm.ManageSchedulers += new EventHandler(ManageSchedulers);
            myForm.ManageCalendars += new EventHandler(ManageCalendars);
            myForm.ManageNotificationClass += new EventHandler(ManageNotificationClass);
            myForm.ManageTrendLogs += new EventHandler(ManageTrendLogs);
            myForm.ManageBacDescription += new EventHandler(ManageBacDescription);
            myForm.ShowObjectsInfo += new EventHandler(ShowObjectsInfo);
            // A Form must not be top-level to be placed inside another control, so each loaded
            // form is made a docked, scrolling child.
            myForm.TopLevel = false;
            myForm.AutoScroll = true;
            myForm.Dock = DockStyle.Fill;
            // The state manager and the BACnet description are turned off for this project.
            myForm.EnabledStateManager = false;
            myForm.SetBacNetDescription(false);
            return myForm;
        }

        public override Form LoadExternalForm()
        {
            frmExternalDali myForm = (frmExternalDali)GetExternalForm();
            // Each DALI form event is routed to a handler of the same project, covering ECGs,
            // input devices, instances, groups, ports and the fail signal mode.
            myForm.ModifyECG += new EventHandler<MyEventArgs>(ModifyEcg);
            myForm.ModifyPort += new EventHandler<MyEventArgs>(ModifyPort);
            myForm.ModifyInstance += new EventHandler<MyEventArgs>(ModifyInstance);
            myForm.CreateECG += new EventHandler<MyEventArgs>(CreateECG);
            myForm.EnableECG += new EventHandler<MyEventArgs>(EnableECG);
            myForm.RemoveECG += new EventHandler<MyEventArgs>(RemoveECG);
            myForm.ModifyECGUpdate += new EventHandler<MyEventArgs>(ModifyDeviceUpdate);
            myForm.CloneECG += new EventHandler<MyEventArgs>(CloneECG);
            myForm.CreateInputDevice += new EventHandler<MyEventArgs>(CreateInputDevice);
            myForm.EnableInputDevice += new EventHandler<MyEventArgs>(EnableInputDevice);
            myForm.RemoveInputDevice += new EventHandler<MyEventArgs>(RemoveInputDevice);
            myForm.CloneInputDevice += new EventHandler<MyEventArgs>(CloneInputDevice);
            myForm.ModifyInputDeviceUpdate += new EventHandler<MyEventArgs>(ModifyInputDeviceUpdate);
            myForm.CreateInstance += new EventHandler<MyEventArgs>(CreateInstance);
            myForm.EnableInstance += new EventHandler<MyEventArgs>(EnableInstance);
            myForm.RemoveInstance += new EventHandler<MyEventArgs>(RemoveInstance);
            myForm.ModifyInstanceUpdate += new EventHandler<MyEventArgs>(ModifyInstanceUpdate);
            myForm.CloneInstance += new EventHandler<MyEventArgs>(CloneInstance);
            myForm.EnableGroup += new EventHandler<MyEventArgs>(EnableGroup);
            myForm.InitializePorts += new EventHandler(InitializePorts);
            myForm.UpdatePorts += new EventHandler(UpdatePorts);
            myForm.InitializeSinglePort += new EventHandler<MyEventArgs>(InitializeSinglePort);
            myForm.StopUpdate += new EventHandler<MyEventArgs>(StopUpdate);
            myForm.FailSignalModeChanged += new EventHandler<MyEventArgs>(UpdateFailSignalMode);

            // 301/302 support is turned on and RT features are turned off for this project.
            myForm.SetEnable301_302(true);
            myForm.SetEnableRtFeatures(false);
            myForm.TopLevel = false;
            myForm.AutoScroll = true;

            myForm.Dock = DockStyle.Fill;
            return myForm;
        }

        public override Form LoadExtraMBSForm()
        {
            frmInternalMBS myForm = (frmInternalMBS)GetExtraForm();
            myForm.UpdateInfo += new EventHandler(UpdateInfoExtraMBS);
            myForm.ViewSummary += new EventHandler(ViewMBSSummary);
            myForm.TopLevel = false;
            myForm.AutoScroll = true;
            myForm.Dock = DockStyle.Fill;
            // Passes 1 and the side's FormatExtra to the form, and turns off slave address mode.
            myForm.ApplyExtraOptions(1, this.mExtraMBS.FormatExtra);
            myForm.SetSlaveAddressModeEnabled(false);
            return myForm;
        }

        private Form GetExtraForm()
        {
            // Takes the form from the extra Modbus side, and LoadExtraMBSForm casts it to
            // frmInternalMBS.
            return mExtraMBS.GetMyForm();
        }
    }
}
