using QuameTix.Common_classes;
using QuameTix.Common_classes.Models;
using QuameTix.Properties;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using SelroTor;
using QuameTix.Protocols.PA;
using QuameTix.Protocols.PA.Models;
using Microsoft.VisualBasic.Devices;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxPA_RT : IntesisProject
    {
        #region General Methods 

        public override void UpdateProjectLicense(string appLicense)
        {
            // A numeric licence that is not listed falls to the default of 1 line and 4 units.
            // Only text that fails to parse as a number, such as an empty string, gets the 2-line,
            // 64-unit limits.
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case -1://KNX-PA Premium
                        mExternal.MaxLines = 2;
                        mExternal.MaxUnits = 64;
                        break;
                    case 1: // KNX-PA 16 indoor units
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 16;
                        break;
                    case 2: // KNX-PA 64 indoor units
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 64;
                        break;
                    case 3: // KNX-PA 128 indoor units
                        mExternal.MaxLines = 2;
                        mExternal.MaxUnits = 64;
                        break;                    
                    case 4: //  "RetroTouch Evo RT 4 indoor units",                        
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 4;
                        break;
                    default:
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 4;
                        break;
                }
            }
            else
            {
                //Premium license in case there is an empty license
                mExternal.MaxLines = 2;
                mExternal.MaxUnits = 64;
            }
            // Each unit on each line is given room for 100 signals, so the limit scales with both.
            // For example, licence 3 gives 2 lines × 64 units × 100 = 12800 objects, and licence 1
            // gives 1 × 16 × 100 = 1600. Both protocols get the same limit.
            mInternal.MaxObjects = 100 * (mExternal.MaxUnits * mExternal.MaxLines);
            mExternal.MaxObjects = 100 * (mExternal.MaxUnits * mExternal.MaxLines);
            mInternal.UpdateProjectLicense();
        }

        public override int GetMaxLicense()
        {
            return 3;
        }

        /// <summary>Indicates the number of signals used.</summary>
        /// <returns></returns>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            foreach (KnxComObject knxObject in mInternal.KnxObjects)
            {
                if (knxObject.Enabled)
                    activeSignals++;
            }
            return activeSignals;
        }

        /// <summary>Maximum signals available to create on the used license.</summary>
        /// <returns></returns>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>Returns the license description</summary>
        /// <returns></returns>
        internal static string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {                    
                    case 1:
                        return "16 Indoor Units"; // KNX-PA
                    case 2:
                        return "64 Indoor Units"; // KNX-PA 64
                    case 3:
                        return "128 Indoor Units";//KNX-PA 128
                    case 4:
                        return "4 Indoor Units";//"RetroTouch Evo RT 4 indoor units",
                    default:
                        return "4 Indoor Units";//"RetroTouch Evo RT 4 indoor units",
                }

            }
            else
            {
                return "-";
            }
        }

        #endregion

        #region InternalProtocol Events
        /// <summary>
        /// Updates all internal protocol signals on the tab being shown to the user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// Updates a signal on the grid 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="s"></param>
        private void UpdateThisSignal(object sender, EventArgs s)
        {
            CellModificationModel ex = (CellModificationModel)sender;
            UpdateThisSignalGridView.Invoke(ex, s);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave.Invoke("", e);
        }
        #endregion

        #region Signals GridView Methods and Events

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Column 0 holds the 1-based ConfigID, which is converted to a zero-based list index.
            int idx = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            //Set access type for the signal
            if (!mExternal.PaObjects[idx].IsStatus)//if it's a control
            {
                // A control row shows only the W access flag. A status row shows R and T. Blanks
                // are two spaces.
                dataGridViewRow.Cells[mInternal.COL_R].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_W].Value = "W";
            }
            else //if it's a status
            {
                dataGridViewRow.Cells[mInternal.COL_W].Value = "  "; //Graphically we show the W as blank
                dataGridViewRow.Cells[mInternal.COL_U].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_RI].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_R].Value = "R"; //Graphically we show the R as R
                dataGridViewRow.Cells[mInternal.COL_T].Value = "T"; //Graphically we show the T as T
            }

            //Set accesibility for the fields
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
            // External columns come after all internal columns in the row, so their indexes are
            // offset by the internal column count.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;

            return dataGridViewRow;

        }

        /// <summary>
        /// Creates all the rows for the row list grid with the info from the internal and external protocols
        /// </summary>
        /// <param name="rows">List of rows created</param>
        /// <returns>Error message</returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out String errorMessage)
        {    /*Lock mutex*/
            // The mutex must be released on both the success path and the error path, or later
            // grid updates and line initialisation would block forever.
            UpdateSignalsMutex.WaitOne();

            List<DataGridViewRow> rowList = new List<DataGridViewRow>();
            try
            {
                // Fill for each one of the KNX objects
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataGridViewRow, i);

                    mExternal.PopulateRow(ref dataGridViewRow, i);

                    // The two extra cells, the summary text and the button, are appended only when
                    // conversions are enabled. Column indexes past the protocol columns depend on
                    // this.
                    if (ConversionsEnabled())
                        PopulateExtraParameters(ref dataGridViewRow, i);

                    Color foreColor = GetRowForeColor(i);

                    foreach (DataGridViewCell dataGridViewCell in dataGridViewRow.Cells)
                    {
                        // The colour priority is general, then virtual, then enabled. Rows that
                        // are disabled and not special keep their default background.
                        if (mInternal.KnxObjects[i].IsGeneral)
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        else if (mInternal.KnxObjects[i].IsVirtual)
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(dataGridViewRow.Cells[1/*On*/].Value))
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;

                        dataGridViewCell.Style.ForeColor = foreColor;
                    }

                    // Add to rows
                    rowList.Add(dataGridViewRow);
                    ApplyRowVisualization(dataGridViewRow, i);
                    CheckThisRowSpecific(dataGridViewRow, -1, rowList.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                // The mutex is released here because the early return skips the release at the
                // end.
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }

            rows = rowList;
            errorMessage = "";
            /*Release mutex*/
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Populates the extra parameters, like conversions, filters or operations
        /// </summary>
        /// <param name="row"></param>
        /// <param name="i"></param>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell dataGridTextButtonCell;
            DataGridViewTextBoxCell dataGridViewTextBoxCell = new DataGridViewTextBoxCell();

            dataGridViewTextBoxCell.Value = "";
            //Button creation
            dataGridTextButtonCell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    //we get the button value and index first
                    Control con = (Control)o;
                    DataGridViewCell cell = ((DataGridView)con.Parent.Parent).SelectedCells[0];
                    // The row index is read again from the clicked row's first cell instead of
                    // using the index captured when the cell was created. Column 0 holds the
                    // 1-based ConfigID.
                    i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                    // The button cell sits directly to the right of the text cell that shows the
                    // conversion summary.
                    DataGridViewCell cellVal = ((DataGridView)con.Parent.Parent).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];//The unclickable cell, it has the conversions on it

                    // Initialize objects for the conversions
                    ConversionObject internalObject = new ConversionObject(mInternal.KnxObjects[i]);
                    ConversionObject externalObject = new ConversionObject(mExternal.PaObjects[i]);

                    //We open the form
                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.KNX, External_Protocol.PA))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();

                        if (frm.SaveResults) //If we have to save the things the user inputed
                        {
                            //Replace the values of the KNX object
                            mInternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[i], frm.InternalObject);
                            //Replace the values of the PA object
                            mExternal.PaObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.PaObjects[i], frm.ExternalObject);
                            //Change the labels on the cell
                            if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0
                                || frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                            {
                                cellVal.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs, frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                cellVal.Value = "";
                                e.Text = "-";
                            }

                            UpdateNeedSave.Invoke("", e);
                        }
                    }

                    e.Handled = true;
                }
            };

            //Check if it has conversions at start
            if (mInternal.KnxObjects[i].FilterIDs.Count != 0 || mInternal.KnxObjects[i].OperationIDs.Count != 0
                || mExternal.PaObjects[i].FilterIDs.Count != 0 || mExternal.PaObjects[i].OperationIDs.Count != 0)
            {
                dataGridViewTextBoxCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs,
                    mExternal.PaObjects[i].FilterIDs, mExternal.PaObjects[i].OperationIDs);
                dataGridTextButtonCell.Value = Properties.Resources.text_enabled;
            }
            else //If not, show the not enabled text        
                dataGridTextButtonCell.Value = "-";

            row.Cells.Add(dataGridViewTextBoxCell);
            row.Cells.Add(dataGridTextButtonCell);

            //Set accesibility for the fields
            if (mInternal.KnxObjects[i].IsVirtual)
                dataGridTextButtonCell.ReadOnly = true;
        }

        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            /////Update Internal Protocol/////
            DataGridViewRow internalDataRow = new DataGridViewRow();
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // The row is split by column range. The first internal-column-count cells go to KNX
            // and the next external-column-count cells go to PA. Cells are cloned so the saved
            // rows do not share cells with the grid row.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCell.Value = oldDataRow.Cells[i].Value;
                internalDataRow.Cells.Add(newCell);
            }
            mInternal.SaveThisRow(internalDataRow, idxConfig);

            /////Update External Protocol/////
            DataGridViewRow externalDataRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCell.Value = oldDataRow.Cells[i].Value;
                externalDataRow.Cells.Add(newCell);
            }
            mExternal.SaveThisRow(externalDataRow, idxConfig);

            // Store user address
            StoreUserAddress(idxConfig);
        }

        private void StoreUserAddress(int idxConfig)
        {
            string listeningGAString = JalvirixKnx.GetListeningGAString(mInternal.KnxObjects[idxConfig].ListeningGAList);
            string flagsString = JalvirixKnx.GetFlagsStringFromObject(mInternal.KnxObjects[idxConfig]);
            HvacCharacter hvacCharacter = new HvacCharacter()
            {
                Signal = mExternal.PaObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.PaObjects[idxConfig].UnitID,
                OuIndex = mExternal.PaObjects[idxConfig].OuID,
                PortIndex = mExternal.PaObjects[idxConfig].LineIndex
            };

            AddressesStorer.AddItem(hvacCharacter, mInternal.KnxObjects[idxConfig].SendingGA.AddressString,
                mInternal.KnxObjects[idxConfig].Enabled, false, listeningGAString, flagsString);
        }

        public override void DeleteObject(int index)
        {
            // KNX and PA objects are parallel lists, so they must always be removed at the same
            // index.
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.PaObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// With reorder false, the ConfigIDs are left stale until a later call renumbers them.
        /// </summary>
        private void DeleteObject(int index, bool reorder)
        {
            if (reorder)
                DeleteObject(index);
            else
            {
                mInternal.KnxObjects.RemoveAt(index);
                mExternal.PaObjects.RemoveAt(index);
            }
        }

        /// <summary>
        /// No row can be removed by hand. Rows follow from the line, unit and OU configuration.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.KnxObjects[index].IsVirtual)
                return true;

            return false;
        }

        internal bool IsControl(int index)
        {
            if (!mExternal.PaObjects[index].IsStatus)//if it's a control
            {
                return true;
            }
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.KnxObjects[index].IsGeneral)
                return true;

            return false;
        }
        private Color GetColorTemplate(int groupID, bool dark)
        {
            // Even and odd group IDs alternate between the two shades of the same base colour.
            if (groupID % 2 == 0)
                return JalvirixColors.GetBaseColor(5, false);
            else
                return JalvirixColors.GetBaseColor(5, true);
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // Signals of disabled devices are shown in the disabled text colour.
            if (!mExternal.IsEnabledDevice(mExternal.PaObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }

            return Color.Black;
        }
        #endregion

        #region Check Project Methods
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            //First check the params of the protocols
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            //Check the list has KNX Objects.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            // The checks run in order. The first failure sets the error kind and stops, and the
            // signal checks run only when all of these pass.
            if (!CheckKNXParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }
            else if (!mExternal.CheckPAParams(out errorMessage,true,_mComm.Connected))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            else if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            errorMessage = CheckObjects(ref firstError);
            // CheckObjects leaves firstError at -1 when no signal has an error.
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }

            error = ErrorCheckProject.SIGNAL;
            return false;
        }

        private bool CheckKNXParams()
        {
            return true;
        }
        #endregion

        #region Update previous conversion methods
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #endregion

        #region Forms methods
        public override Form LoadInternalForm()
        {
            frmInternalKNX_HVAC frmInternal = (frmInternalKNX_HVAC)GetInternalForm();

            frmInternal.UpdateInfo += new System.EventHandler(UpdateInfoInternal);
            frmInternal.UpdateOpMode += new System.EventHandler(UpdateOpMode);
            frmInternal.UpdateFanSpeed += new System.EventHandler(UpdateFanSpeed);
            frmInternal.UpdateVanePos += new System.EventHandler(UpdateVanePos);
            frmInternal.UpdateTempSensor += new System.EventHandler(UpdateTempSensor);

            // TopLevel is false so the form can be embedded and docked inside another container.
            frmInternal.TopLevel = false;
            frmInternal.AutoScroll = true;
            frmInternal.Dock = DockStyle.Fill;

            frmInternal.SetVanesPosition(true);
            frmInternal.SetVanesPositionText(KnxVanePositionTextMode.VANEPOS_STOPSWING);

            return frmInternal;
        }
        public override Form LoadExternalForm()
        {
            frmExternalPA frmExternal = (frmExternalPA)GetExternalForm();
            // Asign methods to call when the user has modofied something on the external protocol interface
            frmExternal.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            frmExternal.UpdateOccupancyConfig += UpdateOccupancyConfig;
            frmExternal.ModifyLineNoUpdate += ModifyLineNoUpdate;
            frmExternal.AddRemoveUnit += AddRemoveUnit;
            frmExternal.ModifyUnit += ModifyUnit;
            frmExternal.InitializePALine += InitializePALine;
            frmExternal.UpdateTemperatureMode += UpdateTemperatureMode;
            frmExternal.StopUpdate += StopUpdate;
            frmExternal.UpdateConsumptionFunction += UpdateConsumptionFunction;

            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;
            frmExternal.Dock = DockStyle.Fill;

            frmExternal.SetOccupancyEnabled(false);
            frmExternal.SetConsumptionEnabled(true, true);
            frmExternal.SetInternalProtocol(_internalProtocol);
            return frmExternal;
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView.Invoke("", e);
        }

        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            QuameTix.Common_classes.Models.Consumption.ConsumptionFunction newConsFunction = (QuameTix.Common_classes.Models.Consumption.ConsumptionFunction)sender;

            // The old function is compared before it is overwritten. The signals are rebuilt only
            // when enabled, signal mode or units changed.
            bool equal = (mExternal.ConsumptionFunction.Enabled == newConsFunction.Enabled) &&
                (mExternal.ConsumptionFunction.SignalMode == newConsFunction.SignalMode) &&
                (mExternal.ConsumptionFunction.Units == newConsFunction.Units);

            // A new copy is stored rather than the sender itself.
            mExternal.ConsumptionFunction = new QuameTix.Common_classes.Models.Consumption.ConsumptionFunction((QuameTix.Common_classes.Models.Consumption.ConsumptionFunction)sender);

            if (!equal)
            {
                InitializeAndRestore();
            }
            UpdateNeedSave.Invoke("", e);
        }

        #region InitializeMethods
        private void InitializePALine(object sender, EventArgs e)
        {
            /*Lock mutex*/
            UpdateSignalsMutex.WaitOne();

            PALine newLine = new PALine((PALine)sender);

            bool updateAllGrid = true;
            //Check if we are looking for a specific signal and row index
            if (e is MyEventArgs ex)
            {
                //First check if we have any extra arguments
                if (ex.Args.Length == 2)
                {

                    int rowProtocol = (int)ex.Args[0];
                    updateAllGrid = (bool)ex.Args[1];

                }
            }
            // The line is replaced before its signals are rebuilt, so the deletion and creation
            // below read the new line settings.
            mExternal.LinesList[newLine.Index] = newLine;

            // The lines are sorted by descending ConfigID. Removing a lower position first would
            // shift every later object and make the remaining ConfigIDs point at the wrong
            // entries.
            var delPAObjts = mExternal.PaObjects.Where(x => x.LineIndex == newLine.Index).ToList().OrderByDescending(x => x.ConfigID).ToList();//Ordered by descending to avoid miss indexing

            int total = delPAObjts.Count;
            int current = 0;

            foreach (PAObject elem1 in delPAObjts)
            {
                current++;
                // DeleteObject uses the ConfigID as a list position, so the objects are removed
                // from the highest ConfigID down. That way, earlier removals do not shift the
                // positions still pending. Only the last removal renumbers the ConfigIDs, which
                // saves renumbering after every item.
                DeleteObject(elem1.ConfigID, total == current); //Reorder only the last one.   
            }


            // The OU signals are created before the unit signals, and only for an enabled line. A
            // disabled line is left with no signals.
            if (mExternal.LinesList[newLine.Index].Enabled)
            {
                /* Only keep the OU signals which are enabled */
                InitializeOUSignals(newLine.Index);

                /* Only keep valid in-use units (enabled units + related OU of the ON units) */
                foreach (PAUnit iu in mExternal.LinesList[newLine.Index].UnitsList.Where(x => x.Enabled))
                {
                    CreateUnitSignals(newLine.Index, iu);
                }
            }

            /*Release mutex*/
            UpdateSignalsMutex.ReleaseMutex();

            // The grid refresh and the save flag run after the mutex is released.
            if (updateAllGrid)
            {
                UpdateSignalsGridView.Invoke("", e);
            }

            //5) Change boolean to indicate that we have to save something on the file
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Checks the state of the elements and updates the signals creation and deletion.
        /// </summary>
        /// <param name="lineIdx">Line index</param>
        /// <param name="oldOUIndex">Old OU index</param>
        /// <param name="newOUIndex">New OU index</param>
        /// <param name="currentUnit">Unit index</param>
        private void UpdateOUSignals(int lineIdx, int oldOUIndex, int newOUIndex, int currentUnit)
        {
            // An outdoor unit's signals are shared by every indoor unit attached to it. The old
            // OU's signals are deleted only if no other enabled unit still uses them. The new OU's
            // signals are created only if no other enabled unit already has them.
            bool canCreateNewOU = true;
            bool canDeleteOldOU = true;

            //Check if we can delete/create
            if (!mExternal.LinesList[lineIdx].Enabled)//if the line isn't enabled, it means there weren't any prior OUs
            {
                canDeleteOldOU = true;
                canCreateNewOU = false;
            }
            else
            {
                // Do not create new OU if the current unit is disabled
                if (!mExternal.LinesList[lineIdx].UnitsList[currentUnit].Enabled)
                    canCreateNewOU = false;

                foreach (PAUnit unit in mExternal.LinesList[lineIdx].UnitsList)
                {
                    //Check only enabled units excluding the current one        
                    if (unit.Index != currentUnit && unit.Enabled)
                    {//if this isn't the unit we are checking, and its enabled, means we have to keep the signals of the OU
                        if (unit.OutdoorUnit == oldOUIndex)
                            canDeleteOldOU = false;

                        if (unit.OutdoorUnit == newOUIndex)
                            canCreateNewOU = false;
                    }
                }
            }

            if (canDeleteOldOU)
            {
                // The same descending order applies here. Each DeleteObject call renumbers the
                // ConfigIDs, so deleting from the top keeps the positions still to be deleted
                // valid.
                IOrderedEnumerable<PAObject> delPAObjts = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.OuID == oldOUIndex).OrderByDescending(x => x.ConfigID);//Ordered by descending to avoid miss indexing
                foreach (PAObject o in delPAObjts.ToList())
                {
                    // This relies on each ConfigID matching its position in both object lists.
                    // DeleteObject removes by position and then renumbers.
                    DeleteObject(o.ConfigID);
                }
            }

            //If its enabled and there wasn't an OU with the new number
            if (canCreateNewOU)
            {
                // The insert position is looked up after any deletion, so the position reflects
                // the renumbered list.
                int idxToInsert = mExternal.GetIdToInsert(-1, newOUIndex, lineIdx);
                CreateOUSignals(lineIdx, newOUIndex, idxToInsert); //We have to create the signals after the last
            }
           
        }

        public int CreateOUSignals(int lineIdx, int ouIndex, int configIDOffset)
        {
            List<PAUnit> unitList = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.OutdoorUnit == ouIndex).ToList();
            bool containsPACUnit = false;
            if (unitList.Exists(o => o.Type == PAUnitType.PAC))
                containsPACUnit = true;

            //If the OU has a PAC Unit create 6 signals
            int nSignals = containsPACUnit ? 6 : 8;

            // Existing ConfigIDs from the offset onward are shifted up by nSignals before the new
            // signals take the freed range. Afterwards both lists are re-sorted so that position
            // again equals ConfigID.
            mInternal.IncrementIdxConfig(configIDOffset - 1, nSignals);
            mExternal.IncrementIdxConfig(configIDOffset - 1, nSignals);

            // Create internal signals
            CreateThisOUSignals(lineIdx, ouIndex, configIDOffset, containsPACUnit);


            //Reorder object lists
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();

            // This returns the next free ConfigID after the inserted block. For example, offset 10
            // with 8 signals returns 18.
            return configIDOffset + nSignals;
        }

        /// <summary>
        /// Creates and inserts signals for every OU
        /// </summary>
        private void CreateThisOUSignals(int lineIdx, int ouIndex, int position, bool containsPACUnit)
        {
            int configIndex;

            // A position of -1 appends at the end. The count is read separately for the KNX and PA
            // lists, which match only while the two lists have the same length.
            if (position == -1) //If position is -1 we add the elements at the end
                configIndex = mInternal.KnxObjects.Count;
            else //Else, we add the elements in the position they are told
            {
                configIndex = position;
            }

            //// CREATE KNX SIGNALS
            CreateKNXPAObject(lineIdx, -1, ouIndex, 0, configIndex++, true, true, 0, true, false, -1, false); //OU ON/OFF 0
            CreateKNXPAObject(lineIdx, -1, ouIndex, 7, configIndex++, false, true, 0, true, false, -1, false);//OU ON/OFF Status 1

            CreateKNXPAObject(lineIdx, -1, ouIndex, 1, configIndex++, true, true, 0, true, false, -1, false);//OU Error 2
            CreateKNXPAObject(lineIdx, -1, ouIndex, 2, configIndex++, true, true, 0, true, false, -1, false);//OU Error Code 3
            CreateKNXPAObject(lineIdx, -1, ouIndex, 3, configIndex++, true, true, 0, true, false, -1, false);//OU Error Address 4
            CreateKNXPAObject(lineIdx, -1, ouIndex, 4, configIndex++, true, true, 0, true, false, -1, false);//OU Error Reset 5

            if (!containsPACUnit)
            {

                CreateKNXPAObject(lineIdx, -1, ouIndex, 5, configIndex++, true, true, 0, true, false, -1, false);//OU Consumption 6
                // The final signal does not increment, because configIndex is reset before the PA
                // signals are created.
                CreateKNXPAObject(lineIdx, -1, ouIndex, 6, configIndex, true, true, 0, true, false, -1, false);//OU Consumption Reset 7

            }

            // The PA list starts again from the same position, so each PA object lines up with the
            // KNX object at the same ConfigID.
            if (position == -1) //If position is -1 we add the elements at the end
                configIndex = mExternal.PaObjects.Count;
            else //Else, we add the elements in the position they are told
            {
                configIndex = position;
            }

            //// CREATE PA SIGNALS
            mExternal.CreatePAObject(configIndex, configIndex++, lineIdx, -1, ouIndex, true, true, true, 4, 0, -1, false);//OU ON/OFF 0
            mExternal.CreatePAObject(configIndex, configIndex++, lineIdx, -1, ouIndex, true, true, false, 0, 7, -1, false);//OU ON/OFF Status 1

            mExternal.CreatePAObject(configIndex, configIndex++, lineIdx, -1, ouIndex, true, true, true, 0, 1, -1, false);//OU Error 2
            mExternal.CreatePAObject(configIndex, configIndex++, lineIdx, -1, ouIndex, true, true, true, 1, 2, 20, true);//OU Error Code 3
            mExternal.CreatePAObject(configIndex, configIndex++, lineIdx, -1, ouIndex, true, true, true, 2, 3, 20, true);//OU Error Address 4
            mExternal.CreatePAObject(configIndex, configIndex++, lineIdx, -1, ouIndex, true, true, true, 3, 4, -1, false);//OU Error Reset 5

            if (!containsPACUnit)
            {

                mExternal.CreatePAObject(configIndex, configIndex++, lineIdx, -1, ouIndex, true, true, true, 5, 5, -1, false);//OU Consumption 6
                mExternal.CreatePAObject(configIndex, configIndex, lineIdx, -1, ouIndex, true, true, true, 6, 6, -1, false);//OU Consumption Reset 7
            }
        }
        #endregion

        /// <summary>Check if unit modify won't change the unit properties.</summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs ex = (MyEventArgs)e;
            PAUnit newUnit = (PAUnit)sender;

            int lineIdx = (int)ex.Args[0];
            int unitIdx = (int)ex.Args[1];

            // An unchanged unit returns early, so the project is not marked as needing a save.
            if (JalvirixPA.PAUnitsEqual(newUnit, mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
                return;

            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = newUnit;

            //5) Change boolean to indicate that we have to save something on the file
            UpdateNeedSave.Invoke("", e);
        }

        private void UpdateOccupancyConfig(object sender, EventArgs e)
        {
            mExternal.OccupConfig = new Protocols.PA.Models.PAOccupancyConfig((PAOccupancyConfig)sender);
            //5) Change boolean to indicate that we have to save something on the file
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>LEGACY METHOD!</summary>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            //Copy the raw signals before deleting everything.
            mExternal.TemperatureMode = (PATemperatureMode)sender;
            // These are shallow copies of the lists taken before the rebuild replaces the signals.
            // They are used to restore the user settings afterwards.
            List<KnxComObject> tempKNXObjects = mInternal.KnxObjects.ToList();
            List<PAObject> tempPAObjects = mExternal.PaObjects.ToList();
            //Create everything from scratch with the new temperature mode.
            InitializeSignals(mExternal.LinesList, new EventArgs());

            //Restore the user configuration from the saved signals.
            RestoreUserConfig(tempKNXObjects, tempPAObjects);
            UpdateNeedSave.Invoke("", e);
        }

        private void InitializeSignals(object sender, EventArgs e)
        {
            /* Initialize global signals */
            InitializeGlobalSignals();

            /* Initialize lines and OU signals */
            InitializePALines(sender, e);
        }
        #endregion
    }
}
