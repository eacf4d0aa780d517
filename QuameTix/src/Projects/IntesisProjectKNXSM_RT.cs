/*
 * Joins two parallel signal lists, KNX objects in mInternal.KnxObjects and SM objects in
 * mExternal.SmObjects, where the same position in each list describes one signal. Each grid row
 * has the internal cells first, then the external cells, then two optional conversion cells, and
 * cell 0 holds the 1-based position used to find both objects. Grid population, row write-back,
 * Excel import and validation split or build rows using that column layout. Unit events from the
 * external form delete and recreate signals in both lists together and re-sort them by ConfigID,
 * so positions stay in step. Project and license checks, and the building and parsing of
 * communication lines, pass each step to the matching side.
 */
using System;
using System.Collections.Generic;
using QuameTix.Protocols.KNX;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.SM;


namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxSm_RT : IntesisProject
    {

       
        /// <summary>
        /// Sets the fixed flag letters and read-only states of one row, based on whether its SM
        /// object is a status or a control signal, and returns the same row instance it was given.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Cell 0 holds a 1-based position, so a value of 5 selects SmObjects[4]; the cell must
            // hold something Convert.ToInt32 accepts.
            int tmpId = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            if (!mExternal.SmObjects[tmpId].IsStatus)
            {
                // A control signal (IsStatus false) shows only W, and its R and T cells are
                // blanked with two spaces.
                dataGridViewRow.Cells[mInternal.COL_R].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_W].Value = "W";
            }
            else
            {
                // A status signal shows R and T, and its W, U and RI cells are blanked the same
                // way.
                dataGridViewRow.Cells[mInternal.COL_W].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_U].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_RI].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_R].Value = "R";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "T";
            }

            // Description, values, DPT and every flag column are locked, so only the listening and
            // sending address cells stay editable here.
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;

            dataGridViewRow.Cells[mInternal.COL_U].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_T].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RI].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_W].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_R].ReadOnly = true;

            dataGridViewRow.Cells[mInternal.COL_LISTENING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.COL_SENDING].ReadOnly = false;

            //Disable Unit and Signal columns from project tab
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            // External columns are offset by mInternal.ColumnsCount because each row holds all
            // internal cells before the external ones.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;

            return dataGridViewRow;
        }

        //Method that converst a row containing signals information to a KnxComObject also containing information
        // retrieved from the signals (valid to refresh values when they are loaded first time per project)
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // The mutex is held while both lists are read to build the rows, and it is released on
            // the success path and in the catch block alike.
            UpdateSignalsMutex.WaitOne();

            //Creates list that will be returned to populate the signals grid view and populates it
            List<DataGridViewRow> rowsGrid = new List<DataGridViewRow>();
            try
            {

                // The loop is driven by the KNX list count, and position i also indexes SmObjects,
                // so both lists must have at least that many entries.
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    //We populate the rows with GUI-DataGridView visible information only
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();

                    // Internal cells are added before external cells, and the conversion cells
                    // come last; the column offsets used by CheckThisRowSpecific and
                    // UpdateObjectsFromRowInfo rely on this order.
                    mInternal.PopulateRow(ref dataGridViewRow, i);

                    mExternal.PopulateRow(ref dataGridViewRow, i);

                    //Extra cells will only be created if lisence is conversions enabled
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref dataGridViewRow, i);
                    }

                    // One back color and one fore color are computed per object and applied to
                    // every cell of the row.
                    var backColor = GetRowBackColor(i);
                    var foreColor = GetRowForeColor(i);
                    foreach (DataGridViewCell c in dataGridViewRow.Cells)
                    {
                        c.Style.BackColor = backColor;
                        c.Style.ForeColor = foreColor;
                    }
                    //Add new row in the collection
                    rowsGrid.Add(dataGridViewRow);

                    //Apply design and metadata to the row to allow read only states and correct background colors
                    ApplyRowVisualization(dataGridViewRow, i);
                    // rowsGrid.Count - 1 is the index of the row just added, and because this call
                    // runs after ApplyRowVisualization, its read-only settings win on any cell
                    // both of them touch.
                    CheckThisRowSpecific(dataGridViewRow, -1, rowsGrid.Count  -1);

                }
            }
            catch (Exception ex)
            {
                // On any exception no partial list is returned: rows is null and the message is
                // the resource text followed by the exception message.
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }
            // On success errorMessage is set to an empty string.
            rows = rowsGrid;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Adds two cells to the row: a text box holding the conversion summary and, directly after
        /// it, a button cell showing the enabled text or "-", whose click opens the conversion
        /// dialog.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell tb;

            DataGridViewTextBoxCell tBox= new DataGridViewTextBoxCell();
            tBox.Value = "";
            tb = new DataGridViewTextButtonCell
            {
                
                //Set right click behavior by assigning right click handler, column iterator , operation list to load and external protocol value
                ButtonClickHandler = (o, e) =>
                {
                    // The handler expects the sender's parent's parent to be the DataGridView; it
                    // then works from the grid's first selected cell.
                    Control s = (Control)o;
                    var selectedCell = ((DataGridView)s.Parent.Parent).SelectedCells[0];
                    // The captured i is overwritten from cell 0 of the selected row, so the dialog
                    // edits the object of the row being clicked rather than the row this cell was
                    // built for.
                    i = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                    // The summary text box is the cell just left of the button, which matches the
                    // order in which both cells are added below.
                    var textBoxCell = ((DataGridView)s.Parent.Parent).Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];
                    // The dialog receives new ConversionObject instances, and the stored objects
                    // are only replaced when the user saves the results.
                    var internalObject = new ConversionObject(mInternal.KnxObjects[i]);
                    var externalObject = new ConversionObject(mExternal.SmObjects[i]);
                    //We create the  form and put pertinent params 
                    using (var f = new QuameTix.frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.KNX, External_Protocol.SM))
                    {
                        //We set default params and open the form
                        f.StartPosition = FormStartPosition.CenterParent;
                        f.ShowDialog();
                        //When form ends we check if user has pressed Cancel or OK button
                        if (f.SaveResults)
                        {
                            // Both sides get their conversions replaced from the dialog's results,
                            // and each stored object is reassigned with the returned value.
                            mInternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[i], f.InternalObject);
                            mExternal.SmObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.SmObjects[i], f.ExternalObject);
                            // If any of the four filter or operation lists is non-empty, the
                            // summary string and the enabled text are shown; if all four are
                            // empty, the text box is cleared and the button shows "-".
                            if (f.InternalObject.FilterIDs.Count != 0 || f.InternalObject.OperationIDs.Count != 0 || f.ExternalObject.FilterIDs.Count != 0 || f.ExternalObject.OperationIDs.Count != 0)
                            {
                                textBoxCell.Value = JalvirixConversion.CreateStringFromConversions(f.InternalObject.FilterIDs, f.InternalObject.OperationIDs,
                                                                                            f.ExternalObject.FilterIDs, f.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                textBoxCell.Value = "";
                                e.Text = "-";
                            }
                            UpdateNeedSave("", e);
                        }

                    }
                    // The click is marked handled whether the dialog was saved or cancelled.
                    e.Handled = true;
                    return;
                }
            };

            // The initial cell values follow the same rule as the click handler: the enabled text
            // appears when either side has any filter or operation.
            if (mInternal.KnxObjects[i].FilterIDs.Count != 0 || mInternal.KnxObjects[i].OperationIDs.Count != 0 || mExternal.SmObjects[i].FilterIDs.Count != 0 || mExternal.SmObjects[i].OperationIDs.Count != 0)
            {
                tBox.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs,
                                                                           mExternal.SmObjects[i].FilterIDs, mExternal.SmObjects[i].OperationIDs);

                tb.Value = Properties.Resources.text_enabled;
            }
            else
            {
                tb.Value = "-";
            }

            // The text box must be added before the button cell, because the click handler finds
            // the text box at the button's column index minus one.
            row.Cells.Add(tBox);
            row.Cells.Add(tb);

            // Buttons on virtual objects are read-only, so their conversions cannot be opened from
            // the grid.
            if (mInternal.KnxObjects[i].IsVirtual) tb.ReadOnly = true;
        }

      

        #region DataGridView
        
        
        //Update KNXComObject according to given DataGridViewRow
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            //We differenciate Internal and External datagridRows
            DataGridViewRow rowInternal = new DataGridViewRow();
            // The object position comes from cell 0 of the row, not from rowIndex.
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            // Cells are cloned because a cell that already belongs to one row cannot be added to
            // another, and each value is copied onto its clone explicitly.
            for (int q = 0; q < mInternal.GetInternalCols().Count; q++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[q].Clone();
                cell.Value = oldDataRow.Cells[q].Value;
                rowInternal.Cells.Add(cell);
            }
            mInternal.SaveThisRow(rowInternal, idxConfig);

            DataGridViewRow rowExternal = new DataGridViewRow();
            // External cells follow the internal ones: with 12 internal and 6 external columns,
            // cells 12 to 17 are copied into rowExternal.
            for (int q = mInternal.GetInternalCols().Count; q < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; q++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[q].Clone();
                cell.Value = oldDataRow.Cells[q].Value;
                rowExternal.Cells.Add(cell);

            }

            mExternal.SaveThisRow(rowExternal, idxConfig);
            // The addresses and flags are stored only after both sides have saved the row, so they
            // reflect the edited values.
            StoreUserAddress(idxConfig);
        }

        //Used in update rows from info to store/load user addreses when placed in project tabs
        private void StoreUserAddress(int idxConfig)
        {
            // Records the object's sending address, enabled state, listening addresses and flags
            // in AddressesStorer, keyed by its SM signal, unit and OU indexes with PortIndex -1.
            string listeningAddress = JalvirixKnx.GetListeningGAString(mInternal.KnxObjects[idxConfig].ListeningGAList);
            string flags = JalvirixKnx.GetFlagsStringFromObject(mInternal.KnxObjects[idxConfig]);
            var characteristics = new HvacCharacter
            {
                Signal = mExternal.SmObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.SmObjects[idxConfig].UnitID,
                OuIndex = mExternal.SmObjects[idxConfig].OUid,
                PortIndex = -1
            };

            AddressesStorer.AddItem(characteristics, mInternal.KnxObjects[idxConfig].SendingGA.AddressString, mInternal.KnxObjects[idxConfig].Enabled, false, listeningAddress, flags);
        }

        //Delete a single item, without taking into account this signal physical relesione (used when default table is loaded)
        public override void DeleteObject(int index)
        {
            //For KNXSM_rt if we delete this signal we delete the same signal from the other device 
            mInternal.KnxObjects.RemoveAt(index);
            // The same position is removed from both lists so they stay aligned.
            mExternal.SmObjects.RemoveAt(index);

            //We decrement keys of remaining objects
            mInternal.ReorderIdxConfigs();
            // Both sides are renumbered, so their ConfigIDs stay in step with each other.
            mExternal.ReorderIdxConfigs();
        }

        //If reorder flag is set it deletes the item and decrements the keys of following (used when reordering the signals based on unit deletion)
        private void DeleteObject(int index, bool reorder)
        {
            // With reorder true this is the public single delete with renumbering; with reorder
            // false the objects are removed and the remaining ConfigIDs are left as they are,
            // which InitializeUnits uses for every deletion except its last.
            if (reorder)
            {
                DeleteObject(index);
                return;
            }
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.SmObjects.RemoveAt(index);
        }

        //Disables removal of internal signals
        public override bool IsRemovableRow(int index)
        {
            // No row may be removed from the grid for this project type.
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.KnxObjects[index].IsVirtual)
                return true;
            return false;
        }

        /// <summary>
        /// A signal counts as control when its SM object is not a status signal.
        /// </summary>
        internal bool IsControl(int index)
        {
            if (!mExternal.SmObjects[index].IsStatus)
                return true;
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.KnxObjects[index].IsGeneral)
                return true;
            return false;
        }

        //Method that returs the proper color for even and odd colors passed
        private Color GetColorTemplate(int groupID, bool dark)
        {
            // Only the parity of groupID matters: even groups use GetBaseColor(5, false) and odd
            // groups use GetBaseColor(5, true), so groupID 3 gets the second shade.
            if (groupID % 2 == 0)
                return JalvirixColors.GetBaseColor(5, false);
            return JalvirixColors.GetBaseColor(5, true);
        }


        /// <summary>
        /// Rows whose SM object belongs to a device that is not enabled get the disabled fore
        /// color; all other rows are black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            //Get the external device respective of the internal device
            if (!mExternal.IsEnabledDevice(mExternal.SmObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }
        #endregion


        #region ProjectCheck

        #region Public
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure: an enabled object must
        /// exist, then KNX parameters, SM parameters, license, and finally each enabled object,
        /// with error set on every path.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            
            // The warning outputs are always false and empty for this project type.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            

            // TEST THAT WE HAVE AT LEAST 1 SIGNAL
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                // NO_SIGNALS is returned with an empty errorMessage.
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            //We check that KNX params are ok
            if (!CheckKNXParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }

            //We check that SM params are ok
            if (!mExternal.CheckSMParams(out errorMessage))
            {
                // errorMessage has already been filled by CheckSMParams.
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            //we check that the number of signals is correct from the license number

            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }


            // The result is NO_ERROR only when firstError still equals -1 after the object checks;
            // a value other than -1 that is passed in and left unchanged gives SIGNAL.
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
        #region Private
        //In this method we check the parameters the user has set about KNX protocol
        private bool CheckKNXParams()
        {
            // Returns true without inspecting any setting, so the KNX step of CheckProject always
            // passes.
            return true;
        }

        //Update module indexes depending in provided lists
        public override void UpdateConversionIndexes()
        {
            // Both sides are given the same filter and operation lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public override Form LoadInternalForm()
        {
            // The cast requires GetInternalForm to return a frmInternalKNX_HVAC.
            var form = (frmInternalKNX_HVAC)GetInternalForm();

            form.UpdateInfo += new EventHandler(UpdateInfoInternal);
            // TopLevel must be false for a Form to be hosted as a child control, and Dock.Fill
            // makes it fill its container.
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            form.SetVanesPosition(false);
            // The operating mode, fan speed, vane and temperature sensor events are wired to this
            // project's handlers.
            form.UpdateOpMode += UpdateOpMode;
            form.UpdateFanSpeed += UpdateFanSpeed;
            form.UpdateVanePos += UpdateVanePos;
            form.UpdateTempSensor += UpdateTempSensor;
            
            return form;
        }

        public override Form LoadExternalForm()
        {
            // The external form's unit events are wired to the handlers below, which rebuild the
            // signal lists when units change.
            var form = (Protocols.SM.frmExternalSM)GetExternalForm();

            form.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            form.AddRemoveUnit += AddRemoveUnit;
            form.ModifyUnit += ModifyUnit;
            form.InitializeUnits += InitializeUnits;
            form.UpdateTemperatureMode += UpdateTemperatureMode;
            form.UpdateConsumptionFunction += UpdateConsumptionFunction;
            // Dual setpoint is turned off and consumption is turned on for this pairing.
            form.EnableDualSetpoint(false);
            form.SetInternalProtocol(_internalProtocol);
            form.SetConsumptionEnabled(true);

            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;

            return form;
        }

        private string CheckObjects(ref int firstError)
        {
            // Only enabled KNX objects are checked; the first result other than "0" is returned at
            // once, and CheckProjectObjects updates firstError.
            var objects = mInternal.KnxObjects.Where(x => x.Enabled).ToList();
            for (int i = 0; i < objects.Count; i++)
            {
                string check = mInternal.CheckProjectObjects(objects[i], ref firstError);
                if (check != "0")
                    return check;
            }
            return "0";
        }

        #endregion
        #endregion
        #region License

        public bool CheckLicense(out string errorMessage)
        {
            // Rebuilds the enabled lists for the license checks: copies of each enabled KNX
            // object, and the matching SM objects themselves, in the same order.
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledSMObjects = new List<SMObject>();
            //We translate GenericObject to KnxObjects to check license
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled)
                {
                    // ExternalID is the object's position in the enabled list, so enabled objects
                    // at positions 0, 2 and 5 get ExternalIDs 0, 1 and 2.
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]) { ExternalID = (short)mInternal.EnabledKnxObjects.Count });
                    mExternal.EnabledSMObjects.Add(mExternal.SmObjects[i]);
                }
                
            }

            //We check licenses and errors
            if (!mInternal.CheckLicense(out errorMessage))
            {

                // On either failure path the enabled lists stay filled; they are cleared only
                // after both checks pass.
                return false;
            }

           
            //3.Checking external license
            if (!mExternal.CheckLicense(out errorMessage))
            {

                return false;
            }

            //4. We clean the arrays
            mExternal.EnabledSMObjects.Clear();
            mInternal.EnabledKnxObjects.Clear();


          


            errorMessage = "";
            return true;
        }

        #endregion

        #region Communication
        //Parse change of value from both protocols
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
             
            try
            {
                // Lines beginning with "0" are parsed by the internal side; every other line goes
                // to the external side with its last argument set to true.
                if (line.StartsWith("0")) //Internal Protocol change of value, this signal should be READ-ONLY
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                else
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
            }
            catch (Exception ex)
            {
                // A parse failure is logged with the line, and id and value are both set to -1.
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
        }


        public override string CreateUpdateValueLine(string value,int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string res = "";
            try
            {
                // Column 1 is the internal value column and only it gets rowIndex; any other
                // column index goes to the external side.
                if (columnIndex == 1)
                    res = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);//External ID=cfgID
                else
                    res = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                return res;
            }
            catch (Exception ex)
            {
                // On failure the error is logged and an empty string is returned.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }

        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                var res = "";
                // Uses the same column rule: index 1 goes to the internal side, any other index to
                // the external side.
                if (columnIndex == 1)
                    res = mInternal.CreateInternalAskValueLine(objConfigID);
                else
                    res = mExternal.CreateExternalAskValueLine(objConfigID);
                return res;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // The array always holds the internal line first and the external line second; if
                // either call throws, both entries are empty strings.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                string[] errorValues = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return errorValues;


            }
        }

        #endregion

        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // firstError is set to -1 and left there; failure is reported only through the return
            // value.
            firstError = -1;

            try
            {
               var internalObjects = new List<KnxComObject>();
               var externalObjects = new List<SMObject>();

                //We create the new KnxObjects structure based on Rows and user preferences
                for (int i = 0; i < excelRows.Count; i++)
                {
                    // Internal data is read from column 0 and external data from
                    // mInternal.ColumnsCount, and the current list counts are passed along with
                    // each row.
                    internalObjects.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.KnxObjects.Count, false));
                    externalObjects.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.SmObjects.Count, false));
                }

                // The lists built from the Excel rows go to RestoreUserConfig, and the grid is
                // then refreshed.
                RestoreUserConfig(internalObjects, externalObjects);
                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception ex)
            {
                // Any exception is logged and false is returned.
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
            return true;
        }

        //This method is used to check that the structure of the row (columns) is correct taking into account all columns
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            // Validates an Excel row by splitting it into internal and external parts, as
            // UpdateObjectsFromRowInfo does, and returns the greatest RowValidation value found,
            // with its message where one is given.
            RowValidation r;


            //We differenciate Internal and External datagridRows
            DataGridViewRow rowInternal = new DataGridViewRow();
            for (int q = 0; q < mInternal.GetInternalCols().Count; q++)
            {
                DataGridViewCell cell = (DataGridViewCell)row.Cells[q].Clone();
                cell.Value = row.Cells[q].Value;
                rowInternal.Cells.Add(cell);
                // The copies are made editable so each side's validator sees every cell as
                // writable, whatever the source row's state.
                cell.ReadOnly = false;
            }

            // If the internal part returns ERROR, the external and conversion checks are skipped.
            r = mInternal.CheckThisExcelRow(rowInternal, out errorMessage);

            //Only check external fields if the row is valid
            if (r != RowValidation.ERROR)
            {

                DataGridViewRow rowExternal = new DataGridViewRow();
                for (int q = mInternal.GetInternalCols().Count; q < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; q++)
                {
                    DataGridViewCell cell = (DataGridViewCell)row.Cells[q].Clone();
                    cell.Value = row.Cells[q].Value;
                    rowExternal.Cells.Add(cell);
                    cell.ReadOnly = false;

                }

                //Also set the external flags to check validy
                DataGridViewCell flags = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count ].Clone();
                flags.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                rowExternal.Cells.Add(flags);
                flags.ReadOnly = false;

                flags = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                flags.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                rowExternal.Cells.Add(flags);
                flags.ReadOnly = false;

                RowValidation externalValidation = mExternal.CheckThisExcelRow(rowExternal, out string externalErrorMessage);

                // RowValidation values are compared by their enum order; a larger external result
                // replaces the internal result and its message.
                if (externalValidation > r)
                {
                    errorMessage = externalErrorMessage;
                    return externalValidation;
                }

                //Check for filter operation row integrity
                RowValidation validationConversion = CheckConversionRowIntegrity(row);

                // The conversion result is compared only with the external result and returns
                // without changing errorMessage; when neither comparison wins, the internal result
                // is returned.
                if (validationConversion > externalValidation)
                    return validationConversion;
            }
            return r;
        }
        #region Event Handlers
        //Called when UI is updated on internal protocol panel
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // Dispatches on the control name; a changed physical address or extended-address
            // checkbox is stored, and the project is marked for saving only when the stored value
            // actually changes.
            Control control = (Control)sender;
            bool save = false;
            switch (control.Name)
            {
                case "tb_physicalAddress":

                    // The address text is converted first and compared with the stored value
                    // before it is assigned.
                    var physAddr = JalvirixKnx.ConvertStringToPhysicalKNXAddress(control.Text);
                    if (mInternal.PhysicalAddress != physAddr) save = true;
                    mInternal.PhysicalAddress = physAddr ;
                    break;

                case "cb_useExtAddresses":
                    var check = (CheckBox)control;
                    if (mInternal.UseExtendedAddresses != check.Checked) save = true;
                    mInternal.UseExtendedAddresses = check.Checked;
                    break;
            }

            if (save) UpdateNeedSave(sender, e);
        }

        //Called when unit is modified or added (user pressed save unit button)
        private void AddRemoveUnit(object sender, EventArgs e)
        {

            // The event arguments carry the unit index, a grid-refresh flag and a project flag,
            // and the sender is copied into a new SMUnit before any comparison.
            MyEventArgs a = (MyEventArgs)e;
            SMUnit unit = new SMUnit((SMUnit)sender);
            int unitIndex = (int)a.Args[0];
            bool updateSignalsGridView = (bool)a.Args[1];
            bool updateProject = (bool)a.Args[2];
            // The unit's outdoor unit before and after the edit, and its enabled state before and
            // after, decide which signals are rebuilt.
            int outletutitPosBeforeEnabled = mExternal.UnitList[unitIndex].OutdoorUnit;
            int outletutitPosAfterEnabled = unit.OutdoorUnit;
            bool beforeEnabled = mExternal.UnitList[unitIndex].Enabled;
            bool afterEnabled = unit.Enabled;

            // If the unit did not change, the grid is refreshed and a save marked only when both
            // flags are set, and nothing else happens.
            if (JalvirixSM.SMUnitsEqual(unit, mExternal.UnitList[unitIndex]))
            {
                if (updateSignalsGridView && updateProject)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }

            mExternal.UnitList[unitIndex] = unit;

            // A unit that is now disabled loses its signals before the outdoor unit signals are
            // updated; a newly enabled unit updates its outdoor unit signals before its own
            // signals are created.
            if (!mExternal.UnitList[unitIndex].Enabled)
            {
                DeleteUnitSignals(mExternal.UnitList[unitIndex]);

                UpdateOUSignals(outletutitPosBeforeEnabled, outletutitPosAfterEnabled, unitIndex);
            }
            else
            {
                // A unit that stays enabled only has its stored entry replaced; its signals are
                // not rebuilt here.
                if (afterEnabled && !beforeEnabled)
                {

                    UpdateOUSignals(outletutitPosBeforeEnabled, outletutitPosAfterEnabled, unitIndex);
                    CreateUnitSignals(mExternal.UnitList[unitIndex]);

                }
            }

            // The refresh here depends only on updateSignalsGridView, not on updateProject.
            if (updateSignalsGridView)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        //Called when  unit or signals are modified but we don't force user to save
        private void ModifyUnit(object sender, EventArgs e)
        {
            // Args[0] is the unit index and Args[1] decides whether the grid is refreshed.
            MyEventArgs a = (MyEventArgs)e;
            SMUnit unit = new SMUnit((SMUnit)sender);
            int unitIndex = (int)a.Args[0];
            bool updateProject = (bool)a.Args[1];
            int outletutitPosBeforeEnabled = mExternal.UnitList[unitIndex].OutdoorUnit;
            int outletutitPosAfterEnabled = unit.OutdoorUnit;

            if (JalvirixSM.SMUnitsEqual(unit, mExternal.UnitList[unitIndex]))
            {
                return;
            }

            mExternal.UnitList[unitIndex] = unit;
            // A disabled unit is stored without touching any signal and without marking a save.
            if (!unit.Enabled) return;
            // An enabled, changed unit has its signals deleted, its outdoor unit signals updated
            // and its signals recreated, in that order.
            DeleteUnitSignals(mExternal.UnitList[unitIndex]);
            UpdateOUSignals(outletutitPosBeforeEnabled, outletutitPosAfterEnabled, unitIndex);
            CreateUnitSignals(mExternal.UnitList[unitIndex]);

            if (updateProject)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        //This method deletes old signals and creates new signals from unitlists given by the protocol
        private void InitializeUnits(object sender, EventArgs e)
        {
            // The sender is the full unit list, which replaces the stored list as a new list.
            List<SMUnit> units = (List<SMUnit>)sender;
            mExternal.UnitList = units.ToList();
            //Only delete signals that are tied to indoor units, antecipate OU units modifications
            var ordenedSignals = (from x in mExternal.SmObjects where (x.UnitID != -1 || x.OUid != -1) select x).ToList().OrderByDescending(x => x.ConfigID).ToList();
            int unprocessedSignals = ordenedSignals.Count;
            int processedSignals = 0;

            foreach (var signal in ordenedSignals)
            {
                processedSignals += 1;
                // ConfigIDs are used as list positions, and removing from the highest down leaves
                // the lower positions untouched; for ConfigIDs 7, 4 and 2, entries 7 and 4 are
                // removed without renumbering and 2 is removed with it.
                DeleteObject(signal.ConfigID, unprocessedSignals == processedSignals); //We intantiate recalculate flag in last deletion
            }

            // Outdoor unit signals are rebuilt before the indoor signals of each enabled unit are
            // created, in list order.
            InitializeOUSignals();


            foreach (SMUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }


        //Called when unit or signals are modified but we don't force user to save or update datagridview
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {

            // Stores a changed unit and marks a save, without rebuilding signals or refreshing the
            // grid.
            MyEventArgs a = (MyEventArgs)e;
            SMUnit unit = new SMUnit((SMUnit)sender);
            int unitIndex = (int)a.Args[0];

            //We compare both entries, if are not equal it means that we have changed it 
            if (JalvirixSM.SMUnitsEqual(unit, mExternal.UnitList[unitIndex]))
            {
                return;
            }

            mExternal.UnitList[unitIndex] = unit;

            UpdateNeedSave("", e);
        }

        //Delete all signals associated to an Indoor unit, also if they are tied to an Outdoor unit that will ne used for othwer indoor units

        private void DeleteUnitSignals(SMUnit unit)
        {
            // Only signals whose UnitID matches the unit are removed; signals tied only through
            // OUid are kept.
            var auxSignals = (from x in mExternal.SmObjects where x.UnitID == unit.Index select x).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (var signal in auxSignals)
            {
                // Descending ConfigID order matters because each removal shifts only the entries
                // after it, so the lower ConfigIDs still waiting to be deleted keep addressing
                // their own objects.
                DeleteObject(signal.ConfigID); //Remember that DeleteObject recalculates configIDs
            }
        }

        public void CreateUnitSignals(SMUnit unit)
        {
            // The insert position is computed from the unit index, and the signal count depends on
            // the unit and the operating mode, fan speed and temperature sensor settings.
            int idToInsert = CalculteIdToInsert(unit.Index);

            int signalsToAdd = GetSignalsToAdd(unit,mInternal.OperatingModeConfig,mInternal.FanSpeedConfig,mInternal.TempSensorConfig);

            // Both sides shift their ConfigIDs by the same count from the same point, which makes
            // room for the new signals without the lists drifting apart.
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            CreateSignalsWithParams(unit,mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.TempSensorConfig,idToInsert);
            // Sorting both lists by ConfigID makes list positions follow ConfigID again, which the
            // position-based access elsewhere in the class relies on.
            mInternal.KnxObjects =  mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }
        #endregion

    }

}
