/*
 * Keeps the two halves of a KNX-to-PA gateway project in step: KNX objects in mInternal and PA
 * objects in mExternal. It reacts to line, unit and settings events and creates or deletes signal
 * objects on both sides. It also builds the text lines used to read and write live values, and
 * checks license limits and imported spreadsheet rows. Signal creation first shifts existing
 * config IDs on both sides to open a gap, then fills the gap with KNX/PA pairs that share a
 * ConfigID, and finally re-sorts both lists by ConfigID. Other code here relies on that ordering,
 * reading KnxObjects[i] and PaObjects[i] as one pair. Changes that touch signals end by refreshing
 * the signal grid and flagging the project as needing a save.
 */
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.PA;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxPA_RT : IntesisProject
    {

        #region PA Lines/Units Management

        /// <summary>
        /// Handler that receives the full PA line list as sender. It rebuilds mExternal.LinesList
        /// and then initializes each line in order.
        /// </summary>
        private void InitializePALines(object sender, EventArgs e)
        {
            List<PALine> lines = (List<PALine>)sender;
            // ToList gives mExternal a list of its own, so adding or removing lines there does not
            // change the sender's list.
            mExternal.LinesList = lines.ToList();

            for (int i = 0; i < lines.Count; i++)
            {
                PALine line = lines[i];
                // Gives each line a new UnitsList before storing it, so later unit replacements by
                // index go into this list and not the one the line arrived with.
                line.UnitsList = lines[i].UnitsList.ToList();
                mExternal.LinesList[i] = line;

                // MyEventArgs carries the line index and a flag that is true only for the last
                // line (for 3 lines, only i = 2), so the callee can do batch-end work once.
                InitializePALine(mExternal.LinesList[i], new MyEventArgs(i, (i + 1 == lines.Count)));
            }
        }

        /// <summary>
        /// Private method to clear the project and create global signals
        /// </summary>
        private void InitializeGlobalSignals()
        {
            // Deletion and re-creation run under UpdateSignalsMutex, so no other signal update can
            // see the project with the global signals half rebuilt.
            UpdateSignalsMutex.WaitOne();
            DeleteGlobalSignals();
            CreateGlobalSignals();
            UpdateSignalsMutex.ReleaseMutex();
            UpdateNeedSave("", new EventArgs());
        }

        /// <summary>
        /// Private method to delete all global signals
        /// </summary>
        private void DeleteGlobalSignals()
        {
            // Global signals are the PA objects with LineIndex, UnitID and OuID all -1. The
            // matches are copied to a list first because DeleteObject changes PaObjects during the
            // loop. They are then deleted from the highest ConfigID down.
            foreach (PAObject paObject in mExternal.PaObjects.Where(x => x.LineIndex == -1 && x.UnitID == -1 && x.OuID == -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(paObject.ConfigID);
            }
        }

        public void CreateGlobalSignals()
        {
            // With all -1 arguments, this asks where the global block goes. The same position is
            // used for both the ID shift and the creation below.
            int position = mExternal.GetIdToInsert(-1, -1, -1);
            int signalsToAdd = GetSignalsToAddGlobal(
                                            mInternal.OperatingModeConfig,
                                            mInternal.FanSpeedConfig,
                                            mInternal.VanePositionConfig);


            // The ID shift on both sides must happen before creation, so the new objects take the
            // freed IDs from position onward and do not clash with existing ones.
            mInternal.IncrementIdxConfig(position - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(position - 1, signalsToAdd);

            CreateGlobalSignalsWithParams(position,
                                            mInternal.OperatingModeConfig,
                                            mInternal.FanSpeedConfig,
                                            mInternal.VanePositionConfig);

            // New objects are added out of ConfigID order. Re-sorting keeps KnxObjects and
            // PaObjects index-aligned, which CheckLicense and IsExternalSignalReadable depend on.
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Private method to create global knx signals
        /// </summary>
        private void CreateGlobalSignalsWithParams(int position,
                                                        OperatingMode opModeConfig,
                                                        FanSpeed fanSpeedConfig,
                                                        VanePosition vanePosConfig)
        {
            // Creates the global signals twice, first as KNX objects and then as PA objects,
            // starting from the same ConfigID. A position of -1 means append after the last
            // existing object.
            int configIt;
            // When position is -1, each side starts at its own list count. Those counts are equal
            // only while both lists are the same length.
            if (position == -1)
            {
                configIt = mInternal.KnxObjects.Count;
            }
            else
            {
                configIt = position;
            }
            //ONOFF STATUS
            CreateKNXPAObject(-1, -1, -1,
                0, configIt++, false, true, 0, true, true, -1);
            //OPMODE
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                // At most one operating-mode signal is made, chosen by the configured DPT. If the
                // DPT is none of the three listed, no operating-mode signal is created at all.
                CreateKNXPAObject(-1, -1, -1,
                    1, configIt++, false, true, 0, true, true, 0);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                CreateKNXPAObject(-1, -1, -1,
                    2, configIt++, false, true, 0, true, true, -1);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                CreateKNXPAObject(-1, -1, -1,
                    3, configIt++, false, true, 0, true, true, 1);
            }
            //ACTIVE MODE
            CreateKNXPAObject(-1, -1, -1,
                4, configIt++, false, true, 0, true, true, 2);
            //FAN SPEED
            if (fanSpeedConfig.AutoEnabled)
            {
                // Optional signals (fan speed and vane position, only when AutoEnabled) each take
                // the next ConfigID. For example, with DPT_20105, fan auto on, vane auto off and
                // position 10, the IDs run 10 to 15 for six objects.
                CreateKNXPAObject(-1, -1, -1,
                    5, configIt++, false, true, 0, true, true, 3);
            }
            //TEMP_SETPOINT
            CreateKNXPAObject(-1, -1, -1,
                6, configIt++, false, true, 0, true, true, 4);
            //VANE POS
            if (vanePosConfig.AutoEnabled)
            {
                CreateKNXPAObject(-1, -1, -1,
                    8, configIt++, false, true, 0, true, true, 5);
            }
            //ROOM TEMP
            CreateKNXPAObject(-1, -1, -1,
                9, configIt, false, true, 0, true, true, -1);

            // Restarts at the same starting ID for the PA side. The conditions below must match
            // the KNX ones one for one, or the ConfigIDs would stop pairing.
            if (position == -1)
            {
                configIt = mExternal.PaObjects.Count;
            }
            else
            {
                configIt = position;
            }

            // Arguments run left to right, so the first two both receive the current configIt and
            // only then does it increase. For example, at 10 this call passes 10, 10 and leaves
            // configIt at 11.
            mExternal.CreatePAObject(configIt, configIt++, -1, -1, -1, true, true, false,
                0, 0, -1);
            //OPMODE
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                mExternal.CreatePAObject(configIt, configIt++, -1, -1, -1, true, true, false,
                    1, 1, -1);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                mExternal.CreatePAObject(configIt, configIt++, -1, -1, -1, true, true, false,
                    1, 2, -1);
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                mExternal.CreatePAObject(configIt, configIt++, -1, -1, -1, true, true, false,
                    1, 3, -1);
            }
            // ACTIVE MODE
            mExternal.CreatePAObject(configIt, configIt++, -1, -1, -1, true, true, false,
                    2, 4, -1);
            // FAN SPEED
            if (fanSpeedConfig.AutoEnabled)
            {
                mExternal.CreatePAObject(configIt, configIt++, -1, -1, -1, true, true, false,
                    2, 5, -1);
            }
            //TEMP_SETPOINT
            mExternal.CreatePAObject(configIt, configIt++, -1, -1, -1, true, true, false,
                3, 6, -1);
            // VANE POS
            if (vanePosConfig.AutoEnabled)
            {
                mExternal.CreatePAObject(configIt, configIt++, -1, -1, -1, true, true, false,
                    3, 8, -1);
            }
            //ROOM TEMP
            mExternal.CreatePAObject(configIt, configIt, -1, -1, -1, true, true, false,
                4, 9, -1);

        }

        /// <summary>
        /// Private method to check that the project knx objects are OK
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            // Only enabled KNX objects are checked. Disabled ones can never cause an error.
            List<KnxComObject> knxObjects = mInternal.KnxObjects.Where(x => x.Enabled).ToList();

            for (int i = 0; i < knxObjects.Count; i++)
            {
                // "0" means the object passed. The first object that fails stops the scan and its
                // message is returned, with firstError left as set by CheckProjectObjects.
                string returnValue = mInternal.CheckProjectObjects(knxObjects[i], ref firstError);
                if (returnValue != "0")
                {
                    return returnValue;
                }
            }
            return "0";
        }

        public bool CheckLicense(out string errorMessage)
        {
            // Builds temporary lists of enabled objects for the per-side license checks. The lists
            // are rebuilt from scratch on every call.
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledPAObjects = new List<PAObject>();
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                // Only the KNX object's Enabled flag is tested. The PA object at the same index is
                // taken as its partner, which holds only while both lists stay sorted and aligned
                // by ConfigID.
                if (mInternal.KnxObjects[i].Enabled)
                {
                    // ExternalID numbers the enabled KNX copies 0, 1, 2… by their order among
                    // enabled objects. For example, with objects 0 and 2 enabled, they get
                    // ExternalID 0 and 1.
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]) { ExternalID = (short)mInternal.EnabledKnxObjects.Count });
                    mExternal.EnabledPAObjects.Add(new PAObject(mExternal.PaObjects[i]));
                }
            }

            // The KNX check runs first. If it fails, its message is returned and the PA check is
            // skipped.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage, true))
            {
                return false;
            }
            // After both checks pass, the temporary lists are emptied and the message is set to
            // empty.
            mExternal.EnabledPAObjects.Clear();
            mInternal.EnabledKnxObjects.Clear();
            errorMessage = "";
            return true;
        }

        #endregion PA Lines Management

        #region remote update methods

        /// <summary>
        /// Sends an incoming value line to the KNX side if it starts with "0", otherwise to the PA
        /// side. Each side fills id and value through the ref parameters.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Internal line
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // On a parse error, id and value are both set to -1 so the caller can tell no
                // value was decoded.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 1 is the KNX column. Any other column builds a PA write line using the RT_AIR
        /// gateway type. Any exception is logged and an empty string is returned.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string updateValueLine = "";
            try
            {
                // Internal line
                if (columnIndex == 1)
                {
                    updateValueLine = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else
                {
                    updateValueLine = mExternal.CreateExternalUpdateValueLine(value, cfgId, PlatformGw.RT_AIR);
                }
                return updateValueLine;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message); return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string asValueLine;
                if (columnIndex == 1)
                {
                    asValueLine = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    // Signals that IsExternalSignalReadable rejects get an empty ask line, so no
                    // read is asked for on the PA side.
                    if (IsExternalSignalReadable(objConfigID))
                    {
                        asValueLine = mExternal.CreateExternalAskValueLine(objConfigID);
                    }
                    else
                    {
                        return "";
                    }

                }
                return asValueLine;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message); return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Index 0 holds the KNX ask line and index 1 the PA one, or an empty string when
                // the PA signal is not readable.
                string[] askValueLine = new string[2];
                askValueLine[0] = mInternal.CreateInternalAskValueLine(objConfigID);

                if (IsExternalSignalReadable(objConfigID))
                {
                    askValueLine[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                else
                {
                    askValueLine[1] = "";
                }

                return askValueLine;
            }
            catch (Exception ex)
            {
                // On failure both entries are empty rather than the array being null, so callers
                // can still index [0] and [1].
                string[] askValueLine = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message); return askValueLine;
            }
        }

        public bool IsExternalSignalReadable(int objConfigID)
        {
            // objConfigID is used as an index into PaObjects, and that entry's ConfigID then looks
            // up the object through GetSortedObject.
            PAObject tmpObj = mExternal.GetSortedObject(mExternal.PaObjects[objConfigID].ConfigID);

            // Status objects are always readable. A non-status object is readable only when it has
            // a line (LineIndex not -1), an OuID other than -1, and a SignalSpecIndex other than
            // 7.
            if ((tmpObj.LineIndex == -1) && (tmpObj.IsStatus == false))
            {
                return false;
            }

            if ((tmpObj.OuID == -1) && (tmpObj.IsStatus == false))
            {
                return false;
            }

            if ((tmpObj.OuID != -1) && (tmpObj.IsStatus == false) && (tmpObj.SignalSpecIndex == 7))
            {
                return false;
            }

            return true;
        }
        #endregion remote update methods

        #region Methods to load project from an excel file

        /// <summary>
        /// Global method to replace the object list on the project
        /// </summary>
        /// <returns>True if the content is loaded on the grid. False otherwise</returns>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // firstError is only ever set to -1 here. Any failure is reported through the false
            // return value.
            firstError = -1;
            try
            {
                // KNX First
                List<KnxComObject> newKnxObjects = new List<KnxComObject>();
                List<PAObject> newPaObjects = new List<PAObject>();

                for (int idx = 0; idx < excelRows.Count; ++idx)
                {
                    // Each spreadsheet row holds the KNX columns first. The PA columns start at
                    // mInternal.ColumnsCount. The current list counts are passed as the third
                    // argument of each extraction.
                    newKnxObjects.Add(mInternal.ExtractObjectInfoFromRow(excelRows[idx], 0, mInternal.KnxObjects.Count));
                    newPaObjects.Add(mExternal.ExtractObjectInfoFromRow(excelRows[idx], mInternal.ColumnsCount, mExternal.PaObjects.Count));
                }

                // Both new lists are built in full before RestoreUserConfig gets them, so a row
                // that throws partway leaves the project unchanged.
                RestoreUserConfig(newKnxObjects, newPaObjects);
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
        /// Splits one spreadsheet row into a KNX part and a PA part and checks each. It then checks
        /// the conversion across the whole row and returns the result that the RowValidation
        /// ordering ranks highest.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation firstCheckResult;
            //OBJECT FIRST PERFORM KNX CHECK
            DataGridViewRow tmpRow = new DataGridViewRow();
            // Cells are cloned because a cell already in one row can't be added to another. The
            // Value is copied on its own line because the clone does not carry it over.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                tmpRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }
            firstCheckResult = mInternal.CheckThisExcelRow(tmpRow, out errorMessage);
            // The PA and conversion checks run only when the KNX part is not an ERROR. Otherwise
            // the KNX result and message are returned.
            if (firstCheckResult != RowValidation.ERROR)
            {
                //OK KNX CHECK
                //PERFORM PA CHECK
                tmpRow = new DataGridViewRow();
                // The PA cells come right after the KNX cells. For example, with 5 KNX and 4 PA
                // columns, the PA part is cells 5 to 8.
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                    cell.Value = row.Cells[i].Value;
                    tmpRow.Cells.Add(cell);
                    cell.ReadOnly = false;
                }
                //ADD DPT CELL
                DataGridViewCell dptIDCell = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                dptIDCell.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                tmpRow.Cells.Add(dptIDCell);
                dptIDCell.ReadOnly = false;
                //ADD PDCID CELL
                dptIDCell = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                dptIDCell.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                tmpRow.Cells.Add(dptIDCell);
                dptIDCell.ReadOnly = false;

                RowValidation secondCheckResult = mExternal.CheckThisExcelRow(tmpRow, out string PAerrorMessage);
                // RowValidation values are compared by their order. The PA result replaces the KNX
                // one, together with its message, only when it ranks higher.
                if (secondCheckResult > firstCheckResult)
                {
                    errorMessage = PAerrorMessage;
                    return secondCheckResult;
                }
                //OK PA CHECK
                RowValidation thirdCheckResult = CheckConversionRowIntegrity(row);
                // The conversion check looks at the full row. Its result is returned only when it
                // ranks above the PA result, and it keeps the message already set.
                if (thirdCheckResult > secondCheckResult)
                {
                    return thirdCheckResult;
                }
            }

            return firstCheckResult;

        }

        #endregion Load from Excel

        #region INFO UPDATE METHODS

        /// <summary>
        /// Handler for the KNX settings controls, chosen by control name. Controls with other names
        /// are ignored.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool needUpdate = false;
            //INTERNAL OBJECTS
            switch (control.Name)
            {
                case "tb_physicalAddress":
                    {
                        int addr = JalvirixKnx.ConvertStringToPhysicalKNXAddress(control.Text);
                        // The value is always written back, but the project is flagged for saving
                        // only when the value actually changed.
                        if (mInternal.PhysicalAddress != addr) { needUpdate = true; }
                        mInternal.PhysicalAddress = addr;
                        break;
                    }
                case "cb_useExtAddresses":
                    {
                        CheckBox checkBox = (CheckBox)control;
                        if (mInternal.UseExtendedAddresses != checkBox.Checked) { needUpdate = true; }
                        mInternal.UseExtendedAddresses = checkBox.Checked;
                        break;
                    }
            }
            if (needUpdate)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Handler for enabling or disabling a unit. Args holds the line index, unit index, whether
        /// to refresh afterwards, and whether this is the last unit of a batch.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            // The incoming unit is copied before storing, so later changes to the sender object do
            // not reach the stored unit.
            PAUnit u = new PAUnit((PAUnit)sender);
            int lineIdx = (int)args.Args[0];
            int unitIndex = (int)args.Args[1];
            bool addSignals = (bool)args.Args[2];
            bool isLastSignal = (bool)args.Args[3];
            int previousOu = mExternal.LinesList[lineIdx].UnitsList[unitIndex].OutdoorUnit;
            int currentOu = u.OutdoorUnit;
            bool previousEnabled = mExternal.LinesList[lineIdx].UnitsList[unitIndex].Enabled;
            bool currentEnabled = u.Enabled;

            // When nothing changed, no signals are touched. The grid refresh and save flag still
            // run for the last unit of a refresh batch, so a batch that ends on an unchanged unit
            // is still shown.
            if (JalvirixPA.PAUnitsEqual(u, mExternal.LinesList[lineIdx].UnitsList[unitIndex]))
            {
                if (addSignals && isLastSignal)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }

            mExternal.LinesList[lineIdx].UnitsList[unitIndex] = u;

            //CHECK OU, where we need to check if we need to create Signals
            if (mExternal.LinesList[lineIdx].Enabled && mExternal.LinesList[lineIdx].UnitsList[unitIndex].Enabled)
            {
                if (currentEnabled && !previousEnabled)
                {
                    // Outdoor-unit signals are updated before the unit's own signals are created,
                    // using the unit's outdoor unit before and after the change.
                    UpdateOUSignals(lineIdx, previousOu, currentOu, unitIndex);
                    CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIndex]);
                }
            }
            else
            {
                // When either the line or the unit is disabled, the unit's signals are removed
                // first, then outdoor-unit signals are updated. This runs even if the unit was
                // already disabled.
                DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIndex]);
                UpdateOUSignals(lineIdx, previousOu, currentOu, unitIndex);
            }

            if (addSignals)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Handler for editing a unit's settings. Args holds the line index, unit index and a
        /// last-in-batch flag. The sender is stored as received, without a copy.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            PAUnit u = (PAUnit)sender;
            int lineIdx = (int)args.Args[0];
            int unitIndex = (int)args.Args[1];
            bool lastSignal = (bool)args.Args[2];

            int previousOu = mExternal.LinesList[lineIdx].UnitsList[unitIndex].OutdoorUnit;
            int currentOu = u.OutdoorUnit;

            if (JalvirixPA.PAUnitsEqual(u, mExternal.LinesList[lineIdx].UnitsList[unitIndex]))
            {
                return;
            }

            mExternal.LinesList[lineIdx].UnitsList[unitIndex] = u;

            // A disabled unit is stored but its signals are not rebuilt, and the project is not
            // flagged for saving.
            if (!u.Enabled)
            {
                return;
            }

            // Signals are rebuilt by deleting the unit's signals, updating outdoor-unit signals,
            // then creating the unit's signals again, so the new ones reflect the edited settings.
            DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIndex]);
            UpdateOUSignals(lineIdx, previousOu, currentOu, unitIndex);
            CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIndex]);

            // The grid is refreshed only for the last unit of a batch, but the save flag is set
            // after each changed enabled unit.
            if (lastSignal)
            {
                UpdateSignalsGridView("", e);
            }

            UpdateNeedSave("", e);
        }

        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            // Replaces the stored line, as a copy, at its own Index and flags the project for
            // saving. Units and signals are left as they are.
            PALine line = new PALine((PALine)sender);
            mExternal.LinesList[line.Index] = line;
            UpdateNeedSave("", e);
        }

        private void DeleteUnitSignals(int lineIdx, PAUnit unit)
        {
            // Matches on line and unit index only, so the unit's objects are deleted whatever
            // their OuID. As with the global signals, the matches are copied to a list first and
            // deleted from the highest ConfigID down.
            foreach (PAObject paObject in mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(paObject.ConfigID);
            }
        }

        public void CreateUnitSignals(int lineIdx, PAUnit unit)
        {
            // Unlike the global case, the insert position depends on the unit and line indexes.
            int position = mExternal.GetIdToInsert(unit.Index, -1, lineIdx);

            // The count also depends on the temperature-sensor config. It must equal what
            // CreateSignalsWithParams creates, because it sets how far existing IDs are shifted.
            int signalsToAdd = GetSignalsToAdd(unit,
                                                mInternal.OperatingModeConfig,
                                                mInternal.FanSpeedConfig,
                                                mInternal.VanePositionConfig,
                                                mInternal.TempSensorConfig);

            mInternal.IncrementIdxConfig(position - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(position - 1, signalsToAdd);

            CreateSignalsWithParams(lineIdx,
                                    unit,
                                    mInternal.OperatingModeConfig,
                                    mInternal.FanSpeedConfig,
                                    mInternal.VanePositionConfig,
                                    mInternal.TempSensorConfig,
                                    position);
            // Re-sorting both lists by ConfigID keeps them index-aligned after the new unit
            // signals are inserted.
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        #endregion INFO UPDATE METHODS
    }
}
