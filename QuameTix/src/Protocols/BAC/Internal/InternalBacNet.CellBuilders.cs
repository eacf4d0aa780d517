/*
 * Builds the cells of the internal BACnet object grid and keeps each object's links consistent
 * when notification classes or state-text rows change. Each PopulateCell method makes one cell
 * from a BACNetSrvObject, sets its value and whether it can be edited from the object's kind and
 * flags such as ForceName, AutoBacName and IsFixed, and appends it to the row, so the order of
 * calls decides which column a cell lands in. The NC and state-text cells carry click handlers
 * that open selection dialogs and write the choice into the cell text; the NC handler also writes
 * it into BacObjects. The delete and update methods replace each BacObjects entry with a new
 * object built from the old one, remap its link index, and push the new text to the grid through
 * UpdateObjectInDataGridView. FillBacOnbjectAuxTable rebuilds a sorted object-ID table, and
 * InitializeDataColumns creates the columns that GetInternalCols returns.
 */
using QuameTix.Forms.Controls;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.BAC.Internal
{
    public partial class InternalBacNet : InternalProtocol
    {
        #region CellBuilders

        private void PopulateCellEnabled(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            // The check box shows the object's Active flag, centred in the column, and stays
            // editable.
            DataGridViewCheckBoxCell cell_active = new DataGridViewCheckBoxCell();
            cell_active.Value = bacObject.Active;
            cell_active.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row.Cells.Add(cell_active);
        }
        private void PopulateCellDescription(BACNetSrvObject bacObject, DataGridViewRow row, int maxLength = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
        {
            DataGridViewTextBoxCell cell_description = new DataGridViewTextBoxCell();
            cell_description.Value = bacObject.Description;
            // MaxInputLength only limits what the user types in the editor; a longer Description
            // assigned here is shown in full and not cut.
            cell_description.MaxInputLength = maxLength;
            row.Cells.Add(cell_description);
        }
        private void PopulateCellBACName(BACNetSrvObject bacObject, DataGridViewRow row, string forcedName)
        {
            DataGridViewTextBoxCell cell_bacName = new DataGridViewTextBoxCell();
            // The name is chosen in priority order: a non-empty forcedName wins, then ForceName
            // gives the plain Name, then AutoBacName adds the prefix, and otherwise the plain Name
            // is used. Example: with forcedName empty, ForceName false, AutoBacName true, Prefix
            // "AI_" and Name "Temp", the cell shows "AI_Temp".
            if (forcedName != "")
            {
                cell_bacName.Value = forcedName;
            }
            else if (ForceName)
            {
                cell_bacName.Value = bacObject.Name;
            }
            else if (AutoBacName)
            {
                cell_bacName.Value = bacObject.Prefix + bacObject.Name;
            }
            else
            {
                cell_bacName.Value = bacObject.Name;
            }
            cell_bacName.MaxInputLength = MAX_BACNAME_LENGTH;
            row.Cells.Add(cell_bacName);
            // The lock follows AutoBacName alone, so the cell is read-only whenever AutoBacName is
            // on, even when forcedName or ForceName chose the value.
            cell_bacName.ReadOnly = AutoBacName;
        }
        private void PopulateCellBACType(BACNetSrvObject bacObject, DataGridViewRow row, bool forceType, List<BacnetType> types = null)
        {
            DataGridViewComboBoxCell cell_bacType = new DataGridViewComboBoxCell();
            // Populate the dropdown 
            cell_bacType = JalvirixBACnet.PopulateTypesComboBox(cell_bacType, false, types);
            cell_bacType.FlatStyle = FlatStyle.Flat;
            // With DisplayStyle Nothing the drop-down arrow is hidden until the cell is edited, so
            // the column reads like plain text.
            cell_bacType.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cell_bacType.Value = JalvirixBACnet.ParseBacTypeString(bacObject.TypeIndex);
            row.Cells.Add(cell_bacType);
            // The type is locked for fixed objects or when the caller forces the type; otherwise
            // it can be changed.
            cell_bacType.ReadOnly = bacObject.IsFixed || forceType;
        }
        private void PopulateCellBACInstance(BACNetSrvObject bacObject, DataGridViewRow row, bool forceInstance)
        {
            // Instance column
            DataGridViewTextBoxCell cell_bacInstance = new DataGridViewTextBoxCell();
            // The instance number is stored as text, so edits come back as strings and must be
            // parsed by whoever reads the cell.
            cell_bacInstance.Value = bacObject.BacInstance.ToString();
            cell_bacInstance.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell_bacInstance);
            cell_bacInstance.ReadOnly = forceInstance;
        }
        private void PopulateCellUnits(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            // Units Column - Enum dropdown
            GroupedComboBoxCell cell_units = (GroupedComboBoxCell)unitsComboBox.Clone();
            cell_units.Value = bacObject.BacUnits.Index;
            row.Cells.Add(cell_units);
            //Sets the cell as disabled (readonly) for all objects except analogs
            if (!JalvirixBACnet.ObjectIsAnalog(bacObject))
            {
                cell_units.ReadOnly = true;
            }
            else
            {
                cell_units.ReadOnly = false;
            }
            //If the object is fixed, the cell is read only
            if (bacObject.IsFixed)
            {
                cell_units.ReadOnly = true;
            }
        }
        private void PopulateCellNC(int cfgId, DataGridViewRow row)
        {

            // The row's display text is set below from cfgId; the click handler works out its own
            // object from the grid's current selection at click time.
            DataGridViewTextButtonCell cell_nc = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    Control thisButton = (Control)o;
                    // The handler casts the button's grandparent control to the DataGridView and
                    // uses the first selected cell to find the row being edited.
                    DataGridViewCell cell = ((DataGridView)thisButton.Parent.Parent).SelectedCells[0];
                    DataGridViewRow selectedRow = ((DataGridView)thisButton.Parent.Parent).Rows[cell.RowIndex];


                    // Column 0 holds the 1-based row number, so subtracting one gives the
                    // BacObjects position: a row numbered "3" maps to BacObjects[2]. This
                    // overwrites the captured cfgId, which only the handler reads after
                    // construction.
                    cfgId = Convert.ToInt32(selectedRow.Cells[0].Value.ToString()) - 1;
                    BACNetSrvObject selectedObject = BacObjects[cfgId]; //First selected object
                    List<BACNetSrvObject> PMselection = new List<BACNetSrvObject>();
                    foreach (DataGridViewCell selectedCell in ((DataGridView)thisButton.Parent.Parent).SelectedCells) //All selected objects
                    {
                        // A multi-cell selection is applied only when every selected cell sits in
                        // the NC column; otherwise the handler returns early, opens no dialog and
                        // leaves e.Handled unset.
                        if (selectedCell.ColumnIndex != COL_NC) { return; } //If the column doesn't match, all selected objects are not the same type
                        // Each entry added here is the object in the selected cell's row.
                        PMselection.Add(BacObjects[Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value.ToString()) - 1]);
                    }
                    foreach (BACNetSrvObject bacObject in PMselection)
                    {
                        // A selection mixing object types also ends the handler before the dialog
                        // opens.
                        if (bacObject.TypeIndex != selectedObject.TypeIndex) { return; } // All elements of the selection are the same type

                    }

                    using (frmNCSelection form = new frmNCSelection(selectedObject, NcList))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        form.ShowDialog();

                        if (form.DialogResult == DialogResult.OK)
                        {
                            // The edited object replaces the first selected entry, and each other
                            // selected object then gets a new NotificationClassConfig built from
                            // the edited one. These writes index BacObjects by ConfigID, so
                            // ConfigID must equal the object's list position.
                            BacObjects[cfgId] = form.ModifiedObject;
                            for (int i = 0; i < PMselection.Count; i++)
                            {
                                int pmIndex = PMselection[i].ConfigID;
                                BacObjects[pmIndex].NcConfig = new NotificationClassConfig(form.ModifiedObject.NcConfig);
                            }

                            // -1 means no notification class and is shown as "-", matching the
                            // text rules used when the cell is built and in DeleteNCIdx.
                            if (form.ModifiedObject.NcConfig.NotificationIndex == -1)
                            {
                                e.Text = "-";
                            }
                            else
                            {
                                e.Text = form.ModifiedObject.NcConfig.NotificationIndex.ToString();
                            }

                            UpdateNeedSave("", e);


                        }
                        // e.Handled is set whether the dialog was accepted or cancelled, but only
                        // once the dialog has been shown.
                        e.Handled = true;
                    }
                }
            };
            // A missing NcConfig is shown the same way as index -1, as "-".
            if (BacObjects[cfgId].NcConfig == null || BacObjects[cfgId].NcConfig.NotificationIndex == -1)
            {
                cell_nc.Value = "-";
            }
            else
            {
                cell_nc.Value = BacObjects[cfgId].NcConfig.NotificationIndex.ToString();
            }
            row.Cells.Add(cell_nc);
        }
        private void PopulateCellStateText(int cfgId, DataGridViewRow row)
        {
            DataGridViewTextButtonCell cell_map = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    Control thisButton = (Control)o;
                    DataGridViewCell cell = ((DataGridView)thisButton.Parent.Parent).SelectedCells[0];
                    DataGridViewRow selectedRow = ((DataGridView)thisButton.Parent.Parent).Rows[cell.RowIndex];
                    // The same row-number-minus-one lookup as the NC handler picks the object for
                    // the currently selected row.
                    cfgId = Convert.ToInt32(selectedRow.Cells[0].Value.ToString()) - 1;
                    BACNetSrvObject selectedObject = BacObjects[cfgId];
                    if (JalvirixBACnet.ObjectIsMultistate(selectedObject))
                    {
                        // The dialog opens on the row parsed from the cell's current text, so the
                        // display text must keep its "index: ..." shape for the preselection to
                        // work.
                        using (frmMultiStateSelectorText form = new frmMultiStateSelectorText(MultiStateValues.ToList(), ParseLutIndex(e.Text)))
                        {
                            form.StartPosition = FormStartPosition.CenterParent;
                            form.ShowDialog();

                            // SelectedIndex -1 leaves the text unchanged; a value equal to
                            // MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED clears the link to "-"; any
                            // other index writes "index: first text; second text". Only the cell
                            // text changes here, and BacObjects is not touched.
                            if (form.SelectedIndex != -1)
                            {
                                if (form.SelectedIndex == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
                                {
                                    e.Text = "-";

                                }
                                else
                                {
                                    // Only the first two state texts are shown, and "(...)" marks
                                    // that more exist. Example: row 2 with texts Off, On, Auto
                                    // shows "2: Off; On(...)".
                                    e.Text = form.SelectedIndex.ToString() + ": " + MultiStateValues[form.SelectedIndex].TextsList[0] + "; " + MultiStateValues[form.SelectedIndex].TextsList[1];
                                    if (MultiStateValues[form.SelectedIndex].ElementsCount > 2)
                                        e.Text += "(...)";
                                }
                            }
                            e.Handled = true;
                        }

                    }
                    else if (JalvirixBACnet.ObjectIsBinary(selectedObject))
                    {

                        using (frmBinaryStateSelector form = new frmBinaryStateSelector(BinaryStateValues.ToList(), ParseLutIndex(e.Text)))
                        {
                            form.StartPosition = FormStartPosition.CenterParent;
                            form.ShowDialog();

                            if (form.SelectedIndex != -1)
                            {
                                if (form.SelectedIndex == MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED)
                                {
                                    e.Text = "-";

                                }
                                else
                                {
                                    // Binary rows show their active and inactive texts in that
                                    // order, with no "(...)" suffix.
                                    e.Text = form.SelectedIndex.ToString() + ": " + BinaryStateValues[form.SelectedIndex].ActiveText + "; " + BinaryStateValues[form.SelectedIndex].InactiveText;
                                }
                            }
                            // For objects that are neither multistate nor binary the handler opens
                            // nothing and leaves e.Handled unset.
                            e.Handled = true;
                        }
                    }
                }
            };
            if (BacObjects[cfgId].LutIndex == -1)
            {
                cell_map.Value = "-";
            }
            else if (JalvirixBACnet.ObjectIsMultistate(BacObjects[cfgId]))
            {
                // When the matching state list is empty, or the object is neither multistate nor
                // binary, the cell Value is left unset and shows nothing rather than "-".
                if (MultiStateValues.Count > 0)
                {
                    cell_map.Value = BacObjects[cfgId].LutIndex.ToString() + ": "
                        + MultiStateValues[BacObjects[cfgId].LutIndex].TextsList[0] + "; "
                        + MultiStateValues[BacObjects[cfgId].LutIndex].TextsList[1];
                    if (MultiStateValues[BacObjects[cfgId].LutIndex].ElementsCount > 2)
                        cell_map.Value += "(...)";
                }
            }
            else if (JalvirixBACnet.ObjectIsBinary(BacObjects[cfgId]) && BinaryStateValues.Count > 0)
            {
                cell_map.Value = BacObjects[cfgId].LutIndex.ToString() + ": "
                   + BinaryStateValues[BacObjects[cfgId].LutIndex].ActiveText + "; "
                   + BinaryStateValues[BacObjects[cfgId].LutIndex].InactiveText;
            }
            row.Cells.Add(cell_map);
            //Sets the cell as disabled (readonly) for all objects except multistates and binaries
            if (JalvirixBACnet.ObjectIsAnalog(BacObjects[cfgId]))
            {
                cell_map.ReadOnly = true;
            }
            else
            {
                cell_map.ReadOnly = false;
            }
            if (ForceName)
            {
                cell_map.ReadOnly = true;
            }
        }
        private void PopulateCellNumberOfStates(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            // Number of states
            DataGridViewTextBoxCell cell_numStates = new DataGridViewTextBoxCell();
            cell_numStates.Value = ParseNumOfstatesFromString(bacObject.StatesCount);
            cell_numStates.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell_numStates);
            // A multistate object linked to a state-text row is locked as well, because its count
            // comes from that row's ElementsCount in CalculateNumOfStates; only unlinked objects
            // of other kinds stay editable.
            if (JalvirixBACnet.ObjectIsBinary(bacObject) || JalvirixBACnet.ObjectIsAnalog(bacObject) || bacObject.LutIndex != -1)
            {
                //Sets the cell as readonly for all objects but multistates
                cell_numStates.ReadOnly = true;
            }
            else
            {
                cell_numStates.ReadOnly = false;
            }
            if (ForceName)
            {
                cell_numStates.ReadOnly = true;
            }
        }
        private void PopulateCellRelinquishDefault(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            // Relinquish default
            DataGridViewTextBoxCell cell_relDefault = new DataGridViewTextBoxCell();
            // A stored -1 is shown as "-" through ParseRDFromString.
            cell_relDefault.Value = ParseRDFromString(bacObject.RelinquishDefault);
            cell_relDefault.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell_relDefault);
            // Relinquish default is editable for every object that is neither a Value nor an
            // Input.
            if (JalvirixBACnet.ObjectIsValue(bacObject) || JalvirixBACnet.ObjectIsInput(bacObject))
            {
                //Sets the cell as readonly for Values and Inputs
                cell_relDefault.ReadOnly = true;
            }
            else
            {
                cell_relDefault.ReadOnly = false;
            }
        }
        private void PopulateCellCOVIncrement(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            // COVIncrement
            DataGridViewTextBoxCell cell_covIncrement = new DataGridViewTextBoxCell();
            // A stored -1 is shown as "-"; any other value uses float.ToString with the current
            // culture's number format.
            cell_covIncrement.Value = ParseCOVFromString(bacObject.Cov);
            cell_covIncrement.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell_covIncrement);
            // COV increment is editable only for analog objects.
            if (JalvirixBACnet.ObjectIsAnalog(bacObject))
            {
                cell_covIncrement.ReadOnly = false;
            }
            else
            {
                cell_covIncrement.ReadOnly = true;
            }
        }
        #region DeleteRows
        public void DeleteNCIdx(List<int> deletedNC)
        {
            // Each entry is replaced by a new object built from the old one before its index
            // changes, and the NC cell of the row with that ConfigID is then refreshed.
            for (int i = 0; i < BacObjects.Count; i++)
            {
                BACNetSrvObject newobj = new BACNetSrvObject(BacObjects[i]);
                // Unlike state-text links, NC links are not shifted down: an index that was
                // deleted becomes -1, and all others keep their value.
                newobj.NcConfig.NotificationIndex = CalculateNCTIndexAfterDeleting(newobj.NcConfig.NotificationIndex, deletedNC);
                BacObjects[i] = newobj;
                UpdateObjectInDataGridView(new CellModificationModel()
                {
                    ColIndex = COL_NC,
                    ObjIndex = newobj.ConfigID,
                    NewValue = (newobj.NcConfig.NotificationIndex == -1 ? "-" : newobj.NcConfig.NotificationIndex.ToString())
                }, new EventArgs());
            }
        }
        internal void UpdateAllNCIndexes()
        {
            // Runs over every object and drops any NC link that no longer matches an entry in
            // NcList.
            for (int i = 0; i < BacObjects.Count; i++)
            {
                BACNetSrvObject newobj = new BACNetSrvObject(BacObjects[i]);
                newobj.NcConfig.NotificationIndex = GetNCIndex(newobj.NcConfig.NotificationIndex);
                BacObjects[i] = newobj;
                UpdateObjectInDataGridView(new CellModificationModel()
                {
                    ColIndex = COL_NC,
                    ObjIndex = newobj.ConfigID,
                    NewValue = (newobj.NcConfig.NotificationIndex == -1 ? "-" : newobj.NcConfig.NotificationIndex.ToString())
                }, new EventArgs());
            }
        }

        /// <summary>
        /// The stored NC index is compared with each NcList entry's BacInstance, not with its list
        /// position. Example: with instances 1 and 4 in NcList, a link of 4 is kept and a link of 2
        /// becomes -1.
        /// </summary>
        private int GetNCIndex(int currentNC)
        {
            if (currentNC == -1)
            {
                return -1;
            }
            else if (NcList.FindIndex(x => x.BacInstance == currentNC) > -1)
            {
                return currentNC;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns -1 if the index is already -1 or appears in deletedNC, and otherwise returns it
        /// unchanged. Example: deleting 2 and 5 turns 5 into -1 and leaves 3 as 3. With an empty
        /// list the input is returned as is.
        /// </summary>
        private int CalculateNCTIndexAfterDeleting(int ncIndex, List<int> deletedNC)
        {
            for (int i = 0; i < deletedNC.Count; i++)
            {
                if (ncIndex == -1 || ncIndex == deletedNC[i])
                {
                    return -1;
                }
            }
            return ncIndex;
        }
        private int CalculateLUTIndexAfterDeleting(int lutIndex, List<int> rowsDeleted)
        {
            for (int i = 0; i < rowsDeleted.Count; i++)
            {
                // Deleted state-text rows shift the later ones up, so a link past a deleted row
                // moves down by one per deleted row below it, while a link to a deleted row
                // becomes -1 (none). rowsDeleted holds each row's position at the moment it was
                // deleted, in the order deleted, so each comparison uses the value already
                // shifted by the earlier deletions. Example: deleting row 1 and then row 3 (the
                // old row 4) turns index 5 into 3, index 3 into 2, and 4 becomes -1.
                if (lutIndex == -1 || lutIndex == rowsDeleted[i])
                {
                    return -1;
                }
                else if (lutIndex > rowsDeleted[i])
                {
                    lutIndex--;
                }
            }
            // An empty rowsDeleted list returns the index unchanged.
            return lutIndex;
        }
        #endregion
        internal void FillBacOnbjectAuxTable()
        {
            // The table is rebuilt from scratch on each call, so entries from earlier calls never
            // survive.
            BacObjectIdTable = new List<BACNetObjectIDStruct>();
            foreach (var obj in EnabledBacObjects)
            {
                BACNetObjectIDStruct bacobjstruct = new BACNetObjectIDStruct();
                bacobjstruct.ObjectID = obj.ObjectID;
                bacobjstruct.ExternalID = obj.ExternalID;
                // Enabled objects keep their ExternalID and are not virtual, while error signals
                // below are marked virtual.
                bacobjstruct.IsVirtual = false;
                bacobjstruct.IsGeneral = false;
                BacObjectIdTable.Add(bacobjstruct);
            }
            foreach (var obj in ErrorSignals)
            {
                BACNetObjectIDStruct bacobjstruct = new BACNetObjectIDStruct();
                bacobjstruct.ObjectID = obj.ObjectID;
                bacobjstruct.ExternalID = obj.ExternalID;
                bacobjstruct.IsVirtual = true;
                bacobjstruct.IsGeneral = false;
                BacObjectIdTable.Add(bacobjstruct);
            }
            foreach (var obj in NcList)
            {
                // A notification class is listed only if at least one enabled object links to its
                // BacInstance; IsGeneral is not set for this entry or for the calendar, schedule
                // and trend log entries below.
                if (EnabledBacObjects.Any(x => x.NcConfig.NotificationIndex == obj.BacInstance))
                {
                    BACNetObjectIDStruct bacobjstruct = new BACNetObjectIDStruct();
                    bacobjstruct.ObjectID = obj.ObjectId;
                    bacobjstruct.ExternalID = -1;
                    bacobjstruct.IsVirtual = false;
                    BacObjectIdTable.Add(bacobjstruct);
                }

            }
            // Every calendar is listed, with no reference check.
            foreach (var obj in Calendars)
            {
                BACNetObjectIDStruct bacobjstruct = new BACNetObjectIDStruct();
                bacobjstruct.ObjectID = obj.ObjectID;
                bacobjstruct.ExternalID = -1;
                bacobjstruct.IsVirtual = false;
                BacObjectIdTable.Add(bacobjstruct);
            }
            foreach (var obj in Schedules)
            {
                // Schedules and trend logs are listed only when their object list names at least
                // one enabled object or error signal; an empty list excludes them.
                if (obj.ObjIds.Count > 0)
                {
                    if (EnabledBacObjects.Any(x => obj.ObjIds.Contains(x.ObjectID)) ||
                        ErrorSignals.Any(x => obj.ObjIds.Contains(x.ObjectID)))
                    {
                        BACNetObjectIDStruct bacobjstruct = new BACNetObjectIDStruct();
                        bacobjstruct.ObjectID = obj.ObjectID;
                        bacobjstruct.ExternalID = -1;
                        bacobjstruct.IsVirtual = false;
                        BacObjectIdTable.Add(bacobjstruct);
                    }
                }
            }
            foreach (var obj in TrendLogs)
            {
                if (obj.ObjectIdList.Count > 0)
                {
                    if (EnabledBacObjects.Any(x => obj.ObjectIdList.Contains(x.ObjectID)) ||
                            ErrorSignals.Any(x => obj.ObjectIdList.Contains(x.ObjectID)))
                    {
                        BACNetObjectIDStruct bacobjstruct = new BACNetObjectIDStruct();
                        bacobjstruct.ObjectID = obj.ObjectId;
                        bacobjstruct.ExternalID = -1;
                        bacobjstruct.IsVirtual = false;
                        BacObjectIdTable.Add(bacobjstruct);
                    }

                }
            }
            // OrderBy is a stable sort, so entries with the same ObjectID keep the order in which
            // they were added above.
            BacObjectIdTable = BacObjectIdTable.OrderBy(x => x.ObjectID).ToList();
        }
        public void DeleteStateIndex(List<int> rowsDeleted, bool isBinary = false)
        {
            for (int i = 0; i < BacObjects.Count; i++)
            {
                // isBinary selects which family is remapped: multistate objects when false, binary
                // objects when true; objects of the other family and all other objects are left
                // alone.
                if (!isBinary && JalvirixBACnet.ObjectIsMultistate(BacObjects[i]))
                {
                    BACNetSrvObject newobj = new BACNetSrvObject(BacObjects[i]);
                    newobj.LutIndex = CalculateLUTIndexAfterDeleting(newobj.LutIndex, rowsDeleted);

                    BacObjects[i] = newobj;
                    // The text is read from MultiStateValues at the remapped index, so it matches
                    // only if that list has already lost the deleted rows when this runs.
                    UpdateObjectInDataGridView(new CellModificationModel()
                    {
                        ColIndex = COL_MAPVALUE,
                        ObjIndex = newobj.ConfigID,
                        NewValue = (newobj.LutIndex == -1 ? "-" : newobj.LutIndex.ToString() + ": "
                                + MultiStateValues[newobj.LutIndex].TextsList[0].ToString() + "; "
                                + MultiStateValues[newobj.LutIndex].TextsList[1].ToString() + (MultiStateValues[newobj.LutIndex].ElementsCount > 2 ? "(...)" : ""))
                    }, new EventArgs());
                }
                else if (isBinary && JalvirixBACnet.ObjectIsBinary(BacObjects[i]))
                {
                    BACNetSrvObject newobj = new BACNetSrvObject(BacObjects[i]);
                    newobj.LutIndex = CalculateLUTIndexAfterDeleting(newobj.LutIndex, rowsDeleted);

                    BacObjects[i] = newobj;
                    UpdateObjectInDataGridView(new CellModificationModel()
                    {
                        ColIndex = COL_MAPVALUE,
                        ObjIndex = newobj.ConfigID,
                        NewValue = (newobj.LutIndex == -1 ? "-" : newobj.LutIndex.ToString() + ": "
                                + BinaryStateValues[newobj.LutIndex].ActiveText + "; "
                                + BinaryStateValues[newobj.LutIndex].InactiveText)
                    }, new EventArgs());
                }
            }
        }
        /// <summary>
        /// Only the stored StatesCount is recomputed; no grid cell is refreshed here.
        /// </summary>
        public void UpdateNumOfStates()
        {
            for (int i = 0; i < BacObjects.Count; i++)
            {
                BACNetSrvObject newObj = new BACNetSrvObject(BacObjects[i]);
                newObj.StatesCount = CalculateNumOfStates(newObj);
                BacObjects[i] = newObj;
            }
        }
        private int CalculateNumOfStates(BACNetSrvObject newObject)
        {
            try
            {
                // Binary objects always count 2 states, a multistate object takes ElementsCount
                // from its linked row or 65535 when unlinked, and any other object gets -1, which
                // is shown as "-".
                if (JalvirixBACnet.ObjectIsBinary(newObject))
                {
                    return 2;
                }
                else if (JalvirixBACnet.ObjectIsMultistate(newObject))
                {
                    if (newObject.LutIndex != -1)
                    {
                        return MultiStateValues[newObject.LutIndex].ElementsCount;
                    }
                    else
                    {
                        return 65535;
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Any exception during the lookup is logged and gives -1 instead of propagating.
                SessionLog.WriteError("Unable to CalculateNumOfStates. ", ex);
                return -1;
            }

        }

        /// <summary>
        /// Returns object rather than string so the result can go straight into a cell's Value.
        /// </summary>
        private object ParseCOVFromString(float cov)
        {
            if (cov == -1)
                return "-";

            return cov.ToString();
        }

        private object ParseRDFromString(float rd)
        {
            if (rd == -1)
                return "-";

            return rd.ToString();
        }

        private string ParseNumOfstatesFromString(int numstates)
        {
            if (numstates == -1)
                return "-";

            return numstates.ToString();

        }
        #endregion

        public override Form GetMyForm()
        {
            // Each call builds a new form and replaces the reference held in _myForm.
            _myForm = new frmInternalBacnet();
            return _myForm;
        }

        public override List<DataGridViewColumn> GetInternalCols()
        {
            // This order is the grid's column order, and row cells line up with columns by
            // position, so the order in which rows are filled and the COL_ constants must agree
            // with it. InitializeDataColumns must run first, since it assigns these fields.
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            cols.Add(ch_number);
            cols.Add(ch_active);
            cols.Add(ch_description);
            cols.Add(ch_bacName);
            cols.Add(ch_bacType);
            cols.Add(ch_bacID);
            cols.Add(ch_units);
            cols.Add(ch_nc);
            cols.Add(ch_map);
            cols.Add(ch_numStates);
            cols.Add(ch_relDefault);
            cols.Add(ch_covIncrement);

            return cols;
        }

        public void InitializeDataColumns()
        {
            // The same template instances are shared by several columns; the grid clones a
            // column's CellTemplate when it creates rows itself, while rows built by the
            // PopulateCell methods supply their own cells.
            DataGridViewCell textCell = new DataGridViewTextBoxCell();
            DataGridViewCell dropdwonCell = new DataGridViewComboBoxCell();
            DataGridViewCell booleanCell = new DataGridViewCheckBoxCell();
            ch_number = new DataGridViewColumn()
            {
                SortMode = DataGridViewColumnSortMode.Automatic,
                Name = Properties.Resources.bacnet_index,
                Width = 35,
                ReadOnly = true,
                CellTemplate = textCell,
                ToolTipText = Properties.Resources.bacnet_indexTooltip
            };
            ch_active = new DataGridViewCheckBoxColumn()
            {
                SortMode = DataGridViewColumnSortMode.Automatic,
                Name = Properties.Resources.bacnet_active,
                ReadOnly = false,
                Width = 50,
                CellTemplate = booleanCell,
                ToolTipText = Properties.Resources.bacnet_activeTooltip
            };
            ch_description = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_description,
                Width = 175,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = textCell,
                ToolTipText = Properties.Resources.bacnet_descriptionTooltip
            };
            ch_bacID = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_instance,
                Width = 70,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                ToolTipText = Properties.Resources.bacnet_instanceTooltip
            };
            ch_bacName = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_name,
                Width = 120,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = textCell,
                ReadOnly = false,
                ToolTipText = Properties.Resources.bacnet_nameTooltip
            };
            // AutoBacName is read once here, so changing it later does not change this column's
            // ReadOnly setting.
            if (AutoBacName)
            {
                ch_bacName.ReadOnly = true;
            }
            ch_bacType = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_type,
                Width = 55,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = textCell,
                ReadOnly = false,
                ToolTipText = Properties.Resources.bacnet_typeTooltip
            };
            ch_units = new GroupedComboBoxColumn()
            {
                Name = Properties.Resources.bacnet_units,
                Width = 150,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = dropdwonCell,
                ReadOnly = false,
                ToolTipText = Properties.Resources.bacnet_unitsTooltip
            };
            // The NC, state-text, number-of-states, relinquish and COV columns start hidden and
            // must be shown elsewhere.
            ch_nc = new DataGridViewTextButtonColumn()
            {
                Name = Properties.Resources.bacnet_nc,
                Width = 100,
                Visible = false,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                ToolTipText = Properties.Resources.bacnet_ncTooltip
            };
            ch_map = new DataGridViewTextButtonColumn()
            {
                Name = Properties.Resources.bacnet_stateText,
                Width = 100,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = textCell,
                ReadOnly = false,
                Visible = false,
                ToolTipText = Properties.Resources.bacnet_stateTextTooltip
            };
            ch_numStates = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_numStates,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                Visible = false,
                ToolTipText = Properties.Resources.bacnet_numStates_tooltip
            };
            ch_relDefault = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_relinquish,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                Visible = false,
                ToolTipText = Properties.Resources.bacnet_relinquish_tooltip
            };
            ch_covIncrement = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_covIncrement,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                Visible = false,
                ToolTipText = Properties.Resources.bacnet_covIncrement_tooltip
            };

        }

        public override string GetTabName()
        {
            return _myTabName;
        }
        public override string GetPrefix()
        {
            return _myPrefix;
        }
    }
}
