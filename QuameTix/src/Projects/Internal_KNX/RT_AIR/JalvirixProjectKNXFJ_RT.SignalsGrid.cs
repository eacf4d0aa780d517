/*
 * Joins a KNX-side object list (mInternal) and a Fujitsu-side object list (mExternal) that are
 * paired by index, so that KnxObjects[i] and FjObjects[i] describe the same signal. Each grid row
 * holds the internal columns first, then the external columns, then optionally two conversion
 * cells. Row checks, saves and Excel integrity checks split a row at the internal column count,
 * pass each slice to its side and merge the results back. Deleting and unit-type changes update
 * both lists together to keep the pairing. Grid building runs while UpdateSignalsMutex is held.
 */
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols.FJ;
using System.Drawing;
using QuameTix.Common_classes.Models.Consumption;
using TextButton;
using QuameTix.Properties;

namespace QuameTix.Projects.Internal_KNX.RT_AIR
{
    public partial class JalvirixProjectKNXFJ_RT: IntesisProject
    {
        #region ATTRIBUTES

        /// <summary>
        /// Maps a numeric licence code to a display label. Codes that don't match a known value,
        /// and text that isn't numeric, come back unchanged: for example "abc" returns "abc".
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            if(int.TryParse(appLicense,out int code))
            {
                switch (code)
                {
                    case (int)Licenses.SMALL: return "Small";
                    case (int)Licenses.MEDIUM: return "Medium";
                    case (int)Licenses.XSMALL: return "XXS";
                    default: return appLicense;
                }
            }
            else
            {
                return appLicense;
            }

        }

        #endregion

        #region PROJECT INTERFACE METHODS

        /// <summary>
        /// newDataRow is the same object as oldDataRow, so the passed row is changed in place. The
        /// internal slice [0, internalCount) and the external slice [internalCount, internalCount +
        /// externalCount) are each cloned into a separate row and validated by their own side. The
        /// first failure returns null with isCorrect false, and later stages are skipped.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            DataGridViewRow newDataRow = oldDataRow;

            DataGridViewRow internalDataRow = new DataGridViewRow();

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Source and clone are both unlocked so the side validator sees editable cells.
                // The final read-only state comes from the validator's result, which is copied
                // back below.
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalDataRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            // The internal slice starts at grid column 0, so indexChanged needs no shift here.
            internalDataRow = mInternal.CheckThisRow(internalDataRow, indexChanged, ref isCorrect);

            if (!isCorrect)
            {
                return null;
            }

            // Copies validated values and read-only flags back. Indexes match because the internal
            // slice starts at 0.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                newDataRow.Cells[i].Value = internalDataRow.Cells[i].Value;
                newDataRow.Cells[i].ReadOnly = internalDataRow.Cells[i].ReadOnly;
            }

            internalDataRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalDataRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            // indexChanged is shifted to be relative to the external slice. With 12 internal
            // columns, an edit in grid column 14 becomes 2. An edit in an internal column gives a
            // negative value here.
            internalDataRow = mExternal.CheckThisRow(internalDataRow, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);
            if (!isCorrect)
            {
                return null;
            }

            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                // The validated external row is zero-based, so the internal column count is
                // subtracted when reading from it.
                newDataRow.Cells[i].Value = internalDataRow.Cells[i - mInternal.GetInternalCols().Count].Value;
                newDataRow.Cells[i].ReadOnly = internalDataRow.Cells[i - mInternal.GetInternalCols().Count].ReadOnly;
            }
            // The project-specific pass runs last, so its R/T/W labels and read-only locks
            // override whatever the validators returned.
            newDataRow = CheckThisRowSpecific(newDataRow, indexChanged);
            return newDataRow;
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // sender must be a CellModificationModel, or the cast throws InvalidCastException.
            CellModificationModel cellModificationInfo = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellModificationInfo, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Cell 0 holds a 1-based signal ID, so ID - 1 indexes FjObjects: for example, "5" selects
        /// FjObjects[4]. Status signals show R and T and blank W, U and RI. Other signals show W
        /// and blank R and T, while U and RI keep their values. A fixed read-only pattern follows:
        /// descriptive and flag columns are locked, and listening and sending stay editable.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {

            int newID = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            if (mExternal.FjObjects[newID].IsStatus)
            {
                dataGridViewRow.Cells[mInternal.COL_W].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_U].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_RI].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_R].Value = "R";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "T";
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_R].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_W].Value = "W";
            }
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

            // External column constants are relative to the external slice, so ColumnsCount is
            // added to reach the grid column.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITDESC].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per KNX object while holding UpdateSignalsMutex. The mutex is released on
        /// both the success path and the exception path. On an exception rows is null and the error
        /// text has the resource prefix.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            UpdateSignalsMutex.WaitOne();


            var dataGridViewRows = new List<DataGridViewRow>();

            // Populate grid
            try
            {
                // The loop is bounded by KnxObjects.Count, but mExternal.PopulateRow uses the same
                // index, so FjObjects needs at least as many entries.
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    // Internal cells are added before external cells, so that column positions
                    // match GetInternalCols followed by the external offset used everywhere else.
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);

                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    //  GET COLORS

                    Color backColor = GetRowBackColor(i);

                    Color foreColor = GetRowForeColor(i);

                    // Colours are applied after the conversion cells are added, so those cells
                    // share the row's colours.
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        cell.Style.BackColor = backColor;
                        cell.Style.ForeColor = foreColor;
                    }

                    dataGridViewRows.Add(row);

                    ApplyRowVisualization(row, i);
                    // The row index passed is the row's position in the new list, which equals i
                    // here. -1 marks that no particular column changed.
                    CheckThisRowSpecific(row, -1, dataGridViewRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = QuameTix.Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }
            rows = dataGridViewRows;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Appends two cells: a text cell holding the conversion summary string and, after it, a
        /// button cell showing the enabled text or "-". Each row's button gets its own click
        /// handler, which opens the conversion dialog.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell cellVisualization;

            DataGridViewTextBoxCell cellDataText = new DataGridViewTextBoxCell();
            cellDataText.Value = "";

            cellVisualization = new DataGridViewTextButtonCell();

            cellVisualization.ButtonClickHandler = (o, e) =>
            {
                // The button control's parent's parent is taken to be the DataGridView. The cell
                // to update is the one directly left of the selected cell, which is the text cell
                // added just before the button.
                Control control = (Control)o;
                DataGridViewSelectedCellCollection cells = ((DataGridView)control.Parent.Parent).SelectedCells;
                DataGridViewCell cellSelected = cells[0];
                // The object index is recomputed from the selected row's 1-based ID rather than
                // taken from the captured value. This finds the object by ID even if the grid
                // position differs from the object index.
                i = Convert.ToInt32(cellSelected.OwningRow.Cells[0].Value) - 1;

                DataGridViewCell cellVisualizationManipulate = ((DataGridView)control.Parent.Parent).Rows[cellSelected.RowIndex].Cells[cellSelected.ColumnIndex - 1];

                // externalConversions wraps the KNX object and internalConversions wraps the
                // Fujitsu object. They are passed in that order along with the KNX and FUJITSU
                // protocol markers.
                var externalConversions = new ConversionObject(mInternal.KnxObjects[i]);
                var internalConversions = new ConversionObject(mExternal.FjObjects[i]);

                using (var frmConversions = new frmSelectConversion(mFilters, mOperations, externalConversions, internalConversions, Internal_Protocol.KNX, External_Protocol.FUJITSU))
                {
                    frmConversions.StartPosition = FormStartPosition.CenterParent;
                    frmConversions.ShowDialog();
                    // A dialog closed without SaveResults leaves the objects and cells unchanged,
                    // but the click is still marked handled.
                    if (frmConversions.SaveResults)
                    {
                        // The dialog's InternalObject goes back to the KNX object and its
                        // ExternalObject to the Fujitsu object.
                        mInternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[i], frmConversions.InternalObject);
                        mExternal.FjObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.FjObjects[i], frmConversions.ExternalObject);

                        // Any filter or operation on either side produces a summary string and the
                        // enabled caption. None at all clears the text cell and shows "-". Setting
                        // e.Text changes the button caption.
                        if (frmConversions.InternalObject.FilterIDs.Count != 0 ||
                            frmConversions.InternalObject.OperationIDs.Count != 0 ||
                            frmConversions.ExternalObject.FilterIDs.Count != 0 ||
                            frmConversions.ExternalObject.OperationIDs.Count != 0)
                        {
                            cellVisualizationManipulate.Value = JalvirixConversion
                                .CreateStringFromConversions(frmConversions.InternalObject.FilterIDs,
                                frmConversions.InternalObject.OperationIDs,
                                frmConversions.ExternalObject.FilterIDs,
                                frmConversions.ExternalObject.OperationIDs);
                            e.Text = QuameTix.Properties.Resources.text_enabled;
                        }
                        else
                        {
                            cellVisualizationManipulate.Value = "";
                            e.Text = "-";
                        }

                        UpdateNeedSave("", e);
                    }
                }

                e.Handled = true;
            };

            // The initial display uses the same rule as the click handler, applied to the current
            // objects.
            if (mInternal.KnxObjects[i].FilterIDs.Count != 0 ||
                            mInternal.KnxObjects[i].OperationIDs.Count != 0 ||
                            mExternal.FjObjects[i].FilterIDs.Count != 0 ||
                            mExternal.FjObjects[i].OperationIDs.Count != 0)
            {
                cellDataText.Value = JalvirixConversion
                   .CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs,
                   mInternal.KnxObjects[i].OperationIDs,
                   mExternal.FjObjects[i].FilterIDs,
                   mExternal.FjObjects[i].OperationIDs);
                cellVisualization.Value = QuameTix.Properties.Resources.text_enabled;
            }
            else
            {
                cellVisualization.Value = "-";
            }

            // The text cell must be added before the button, because the click handler finds it at
            // ColumnIndex - 1.
            row.Cells.Add(cellDataText);
            row.Cells.Add(cellVisualization);
            // Buttons on virtual KNX objects are read-only, so their conversions cannot be edited
            // from the grid.
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                cellVisualization.ReadOnly = true;
            }
        }

        /// <summary>
        /// Uses the same internal/external split as CheckThisRow but without validation. Both
        /// slices are saved to the object at the row's ID - 1, not at rowIndex. The address store
        /// is then refreshed for that object.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow internalDataRow = new DataGridViewRow();

            int newID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // Internal signals
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalDataRow.Cells.Add(cell);
            }

            mInternal.SaveThisRow(internalDataRow, newID);

            // External signals
            internalDataRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalDataRow.Cells.Add(cell);
            }

            mExternal.SaveThisRow(internalDataRow, newID);
            StoreUserAddress(newID);
        }

        /// <summary>
        /// Builds an HvacCharacter key for the signal. Indoor signals put AirUnitID in
        /// HvacUnitIndex with OuIndex -1, and other signals do the reverse. PortIndex is always -1.
        /// For example, an indoor signal on unit 3 gives HvacUnitIndex 3 and OuIndex -1. The key is
        /// stored with the sending address, the enabled flag, the listening addresses and the
        /// flags.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            var groupAddresses = JalvirixKnx.GetListeningGAString(mInternal.KnxObjects[idxConfig].ListeningGAList);
            var flagsString = JalvirixKnx.GetFlagsStringFromObject(mInternal.KnxObjects[idxConfig]);

            var character = new HvacCharacter
            {
                Signal = mExternal.FjObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.FjObjects[idxConfig].IsIndoorSignal ? mExternal.FjObjects[idxConfig].AirUnitID : -1,
                OuIndex = mExternal.FjObjects[idxConfig].IsIndoorSignal ? -1 : mExternal.FjObjects[idxConfig].AirUnitID,
                PortIndex = -1
            };

            AddressesStorer.AddItem(character, mInternal.KnxObjects[idxConfig].SendingGA.AddressString, mInternal.KnxObjects[idxConfig].Enabled, false, groupAddresses, flagsString);
        }

        /// <summary>
        /// Removes the same index from both lists so the index pairing holds, then renumbers the
        /// config IDs on both sides.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.FjObjects.RemoveAt(index);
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

        /// <summary>
        /// A row counts as virtual when its Fujitsu object is not an indoor signal.
        /// </summary>
        public override Boolean IsVirtualRow(int index)
        {
            if (mExternal.FjObjects[index].IsIndoorSignal)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any signal that is not a status signal counts as a control signal.
        /// </summary>
        internal bool IsControl(int index)
        {
            if (mExternal.FjObjects[index].IsStatus)
            {
                return false;
            }
            return true;
        }

        public override Boolean IsGeneralRow(int index)
        {
            if (mInternal.KnxObjects[index].IsGeneral)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Even group IDs get GetBaseColor(5, false) and odd group IDs get GetBaseColor(5, true).
        /// For example, group 4 gives the false variant and group 7 the true variant.
        /// </summary>
        private Color GetColorTemplate(int groupID, Boolean dark)
        {
            if (groupID % 2 == 0)
            {
                return JalvirixColors.GetBaseColor(5, !true);
            }
            else
            {
                return JalvirixColors.GetBaseColor(5, true);
            }
        }

        /// <summary>
        /// Signals on a disabled device use the disabled foreground colour, and all others are
        /// black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.FjObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }

            return Color.Black;
        }

        /// <summary>
        /// Runs checks in a fixed order and stops at the first failure: at least one enabled
        /// object, KNX parameters, Fujitsu parameters, licence, then per-object checks. The error
        /// code tells the caller which stage failed.
        /// </summary>
        public override bool CheckProject(
            ref int firstError,
            bool isDHCP,
            out ErrorCheckProject error,
            out string errorMessage,
            out bool showWarning,
            out string warningMessage)
        {

            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // On NO_SIGNALS the error message stays empty.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!CheckKNXParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = QuameTix.Protocols.KNX.Resources.error_params;
                return false;
            }
            // The Fujitsu check supplies its own error message through the out parameter.
            if (!mExternal.CheckFJParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // Per-object success is judged by firstError rather than by the returned message,
            // which is "0" when no object reported an error.
            errorMessage = CheckObjects(ref firstError);

            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
            else
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
        }

        /// <summary>
        /// Returns true unconditionally.
        /// </summary>
        private bool CheckKNXParams()
        {
            return true;
        }

        /// <summary>
        /// Both sides recompute their conversion indexes against the same shared filter and
        /// operation lists.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Embeds the internal form as a fill-docked child control (TopLevel false) and subscribes
        /// to its settings and HVAC-setting events. The cast requires GetInternalForm to return a
        /// frmInternalKNX_HVAC.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalKNX_HVAC frmInternal = (frmInternalKNX_HVAC)GetInternalForm();

            frmInternal.UpdateInfo += new EventHandler(UpdateInfoInternal);
            frmInternal.TopLevel = false;
            frmInternal.AutoScroll = true;
            frmInternal.Dock = DockStyle.Fill;
            frmInternal.SetVanesPosition(true);

            frmInternal.UpdateOpMode += new EventHandler(UpdateOpMode);
            frmInternal.UpdateFanSpeed += new EventHandler(UpdateFanSpeed);
            frmInternal.UpdateVanePos += new EventHandler(UpdateVanePos);
            frmInternal.UpdateTempSensor += new EventHandler(UpdateTempSensor);

            return frmInternal;
        }

        /// <summary>
        /// Embeds the Fujitsu form the same way, connects its unit-management and consumption
        /// events to the handlers below, and turns on its consumption option.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalFj frmExternal = (frmExternalFj)GetExternalForm();

            frmExternal.UpdateInfo += new EventHandler(UpdateInfoExternal);
            frmExternal.ModifyUnit += new EventHandler<MyEventArgs>(ModifyUnit);
            frmExternal.AddRemoveUnit += new EventHandler<MyEventArgs>(AddRemoveUnit);
            frmExternal.ModifyUnitNoUpdate += new EventHandler<MyEventArgs>(ModifyUnitNoUpdate);
            frmExternal.InitializeUnits += new EventHandler<MyEventArgs>(InitializeUnits);
            frmExternal.RecreateSignals += new EventHandler<MyEventArgs>(RecreateSignalsFromLegacy);
            frmExternal.StopUpdate += new EventHandler<MyEventArgs>(StopUpdate);
            frmExternal.SetConsumptionEnabled(true);
            frmExternal.UpdateConsumptionFunction += new EventHandler<MyEventArgs>(UpdateConsumptionFunction);

            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;
            frmExternal.Dock = DockStyle.Fill;

            return frmExternal;
        }

        /// <summary>
        /// Checks only enabled KNX objects, in list order, and returns the first message other than
        /// "0". If none reports an error it returns "0".
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<KnxComObject> enabledObjects = mInternal.KnxObjects.Where(x => x.Enabled).ToList();
            for (int i = 0; i < enabledObjects.Count; i++)
            {
                string errorObjectMessage = mInternal.CheckProjectObjects(enabledObjects[i], ref firstError);
                if (errorObjectMessage != "0")
                {
                    return errorObjectMessage;
                }
            }

            return "0";
        }

        /// <summary>
        /// Builds temporary lists of enabled objects for both sides' licence checks. KNX objects
        /// are copied and given ExternalIDs in enabled order, while Fujitsu objects are added as
        /// they are. For example, objects enabled at indexes 0, 2 and 5 get ExternalIDs 0, 1 and 2.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledFJObjects = new List<FJObject>();

            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled)
                {
                    // ExternalID is read from the list count before the add, so it runs 0, 1, 2
                    // and so on.
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]) { ExternalID = (short)mInternal.EnabledKnxObjects.Count });
                    mExternal.EnabledFJObjects.Add(mExternal.FjObjects[i]);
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

            // The temporary lists are cleared only after both checks pass. On failure they stay
            // filled.
            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledFJObjects.Clear();

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Routes one change-of-value line to the side that parses it. Lines starting with "0" go
        /// to the KNX parser and all others to the Fujitsu parser. Any exception is logged and sets
        /// id and value to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // The check is repeated so that a line ending in "\r\n" loses both characters,
                // while one ending in a single "\n" loses only that one.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    mExternal.PraseExternalChangeOfValue(line, ref value, ref id, false);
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
        /// Column 1 goes to the KNX side, which also receives rowIndex. Every other column goes to
        /// the Fujitsu side. Exceptions are logged and produce an empty command.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string command = "";
            try
            {
                if (columnIndex == 1)
                {
                    command = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else
                {
                    command = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return command;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Uses the same column routing as CreateUpdateValueLine: column 1 goes to KNX and any
        /// other column to Fujitsu.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string command;
                if (columnIndex == 1)
                {
                    command = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    command = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return command;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Index 0 holds the KNX command and index 1 the Fujitsu command. An exception in either
        /// call returns both as empty, even if the first one succeeded.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string[] commands = new string[2];

                commands[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                commands[1] = mExternal.CreateExternalAskValueLine(objConfigID);

                return commands;
            }
            catch (Exception ex)
            {
                string[] commands = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return commands;
            }
        }
        /// <summary>
        /// Each Excel row is parsed twice: the KNX object from column 0 and the Fujitsu object from
        /// offset ColumnsCount, each numbered from that side's current object count. The parsed
        /// lists are then handed to RestoreUserConfig and the grid is refreshed. firstError stays
        /// -1 on every path, and an exception is logged and returns false.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;

            try
            {
                var knxComObjects = new List<KnxComObject>();
                var fjObjects = new List<FJObject>();

                for (int i = 0; i < excelRows.Count; i++)
                {
                    knxComObjects.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.KnxObjects.Count, false));
                    fjObjects.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.FjObjects.Count, false));
                }

                RestoreUserConfig(knxComObjects, fjObjects);

                UpdateSignalsGridView("", new EventArgs());


            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView",ex);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Validates the internal slice first. The external check runs only if that result is not
        /// ERROR. The external sub-row gets the external slice plus the two cells right after it
        /// (unit type and advanced features), so the row needs at least internal + external + 2
        /// cells.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {

            DataGridViewRow subRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                subRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            RowValidation isCorrect;
            isCorrect = mInternal.CheckThisExcelRow(subRow, out errorMessage);

            if (isCorrect != RowValidation.ERROR)
            {
                subRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                    cell.Value = row.Cells[i].Value;
                    subRow.Cells.Add(cell);
                    cell.ReadOnly = false;
                }
                DataGridViewCell cellUnitType = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                cellUnitType.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                subRow.Cells.Add(cellUnitType);

                cellUnitType.ReadOnly = false;
                DataGridViewCell cellAdvancedFeatures = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                cellAdvancedFeatures.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                subRow.Cells.Add(cellAdvancedFeatures);
                cellAdvancedFeatures.ReadOnly = false;

                RowValidation isRowExternalCorrect = mExternal.CheckThisExcelRow(subRow, out string tempErrorMessage);

                // If one check is erroneous
                if (isRowExternalCorrect > isCorrect)
                {
                    errorMessage = tempErrorMessage;
                    return isRowExternalCorrect;
                }

                // The conversion result is compared with the external result, not the internal
                // one. When it wins, errorMessage keeps the internal check's message.
                RowValidation isRowConversionCorrect = CheckConversionRowIntegrity(row, null);

                // If one check is erroneous
                if (isRowConversionCorrect > isRowExternalCorrect)
                {
                    return isRowConversionCorrect;
                }

            }

            return isCorrect;
        }

        #endregion

        #region EXTENDED EXTERNAL EVENTS

        /// <summary>
        /// Chooses the setting by control name and always stores the new value. The project is
        /// marked as needing a save only when the value actually differs. Other control names are
        /// ignored.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool update = false;
            switch (control.Name)
            {
                case "tb_physicalAddress":
                    // The text box content is turned into a numeric physical address before being
                    // compared with the stored one.
                    int newAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(control.Text);
                    if (mInternal.PhysicalAddress != newAddress)
                    {
                        update = true;
                    }

                    mInternal.PhysicalAddress = newAddress;
                    break;
                case "cb_useExtAddresses":
                    CheckBox cbUseExtAddress = (CheckBox)control;
                    if (mInternal.UseExtendedAddresses != cbUseExtAddress.Checked)
                    {
                        update = true;
                    }

                    mInternal.UseExtendedAddresses = cbUseExtAddress.Checked;
                    break;

            }

            if (update)
            {
                UpdateNeedSave(sender, e);
            }
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool update = false;
            // The external side applies the change, sets update when something changed, and calls
            // ModifyUnitsInSignals when signals must be rebuilt.
            mExternal.UpdateInfoExternal(sender, e, ref update, ModifyUnitsInSignals);

            if (update) { UpdateNeedSave(sender, e); }
        }

        /// <summary>
        /// Signals are rebuilt through InitializeAndRestore whatever the direction of the change.
        /// </summary>
        private void ModifyUnitsInSignals(bool changeToCelsius)
        {
            InitializeAndRestore();
        }

        /// <summary>
        /// Args[0] is the unit index and Args[2] says whether to refresh the grid. The sender is
        /// copied, and an unchanged unit returns early. A disabled unit is stored but returns
        /// before its signals are rebuilt and before the save flag is set. An enabled unit has its
        /// signals deleted and recreated.
        /// </summary>
        private void ModifyUnit(object sender, MyEventArgs e)
        {
            MyEventArgs args = e;

            FjAirUnit airUnit = new FjAirUnit((FjAirUnit)sender);
            int index = (int)args.Args[0];
            bool initialize = (bool)args.Args[1];
            bool modifyInReal = (bool)args.Args[2];

            if (IntesisFj.FJUnitsEqual(airUnit, mExternal.AirUnits[index]))
            {
                return;
            }


            mExternal.AirUnits[index] = airUnit;
            if (!airUnit.Enabled)
            {
                return;
            }

            DeleteUnitSignals(index);
            CreateUnitSignals(mExternal.AirUnits[index]);

            if (modifyInReal)
            {
                UpdateSignalsGridView("", e);
            }

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Replaces the stored unit and marks the project as needing a save without rebuilding
        /// signals or the grid. e must be a MyEventArgs, or the cast throws.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;

            FjAirUnit airUnit = new FjAirUnit((FjAirUnit)sender);
            int index = (int)args.Args[0];
            bool initialize = (bool)args.Args[1];

            if (IntesisFj.FJUnitsEqual(airUnit, mExternal.AirUnits[index]))
            {
                return;
            }

            mExternal.AirUnits[index] = airUnit;
            UpdateNeedSave("", e);
        }

        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            ConsumptionFunction func = (ConsumptionFunction)sender;

            // Signals are rebuilt only when Enabled, SignalMode or Units changed. Other field
            // changes are still stored through the copy below.
            bool changeSignals = !(mExternal.ConsumptionFunc.Enabled == func.Enabled &&
                                   mExternal.ConsumptionFunc.SignalMode == func.SignalMode &&
                                   mExternal.ConsumptionFunc.Units == func.Units);

            // Stores a copy rather than the sender's object, then marks the project as needing a
            // save in every case.
            mExternal.ConsumptionFunc = new ConsumptionFunction(func);

            if (changeSignals)
            {
                InitializeAndRestore();
            }

            UpdateNeedSave("", e);
        }

        private void UpdateUnits(object sender, EventArgs e)
        {
            // Replaces the unit list with the sender's list and refreshes the grid without
            // rebuilding signals.
            mExternal.AirUnits = (List<FjAirUnit>)sender;
            UpdateSignalsGridView("", e);
        }

        private void ModifyUnitType(object sender, UnitModifiedEventArgs e)
        {
            mExternal.AirUnits = e.airUnits;
            ChangeUnitType(e.unitIndex);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Recreates one unit's signals, then sorts both lists by ConfigID so they return to the
        /// same order and the index pairing holds.
        /// </summary>
        private void ChangeUnitType(int unitIndex)
        {
            DeleteUnitSignals(unitIndex);
            CreateUnitSignals(mExternal.AirUnits[unitIndex]);
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.FjObjects = mExternal.FjObjects.OrderBy(o => o.ConfigID).ToList();
        }



        #endregion
    }
}
