/*
 * Rebuilds and maintains the signal table of a project that pairs a Modbus slave side (mInternal)
 * with a two-controller external side (mExternal), and adapts grid validation, row display, Excel
 * import/export and gateway information to it. A rebuild copies the current object lists,
 * recreates the Modbus slaves from the enabled groups, clears both object lists, regenerates
 * controller, group and error signals, and then copies the user's enabled flags and addresses back
 * onto signals that still exist. Both object lists are used as parallel arrays throughout:
 * position k in MbsObjects and position k in MeObjects describe the same signal, and grid and
 * Excel code index both with the same number. Conversion operations and remapping tables are reset
 * whenever signals are recreated, before any signal is built.
 */
using QuameTix.Enums;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.MB.Internal;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System;
using QuameTix.Forms;
using Excel = ClosedXML.Excel;
using QuameTix.Protocols.MB;

namespace QuameTix.Projects
{
    /// <summary>
    /// RT JalvirixProjectMbsMe class, based on JalvirixProjectMbsMe
    /// </summary>
    public partial class JalvirixProjectMbsMe_RT : IntesisProject
    {
        /// <summary>
        /// Conversions are reset first so the signals created below can refer to them; the
        /// snapshots must be taken before the lists are cleared, because restoring user settings
        /// depends on them.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();

            // ToList makes independent lists, so the Clear calls below do not empty these
            // snapshots.
            List<MbsObject> _userMBSObjects = mInternal.MbsObjects.ToList();
            List<MeObject> _userMEObjects = mExternal.MeObjects.ToList();

            // Slaves are rebuilt before the signals are created, and the gateway table is
            // refreshed from the new slave list when an internal form is open.
            InitializeMbSlaves();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            mInternal.MbsObjects.Clear();
            mExternal.MeObjects.Clear();

            //Controller objects
            InitializeControllers();

            // Only signals whose key still matches a new signal get their earlier settings back;
            // signals that no longer exist are dropped.
            RestoreUserConfig(_userMBSObjects, _userMEObjects);
        }

        /// <summary>
        /// To be called if any Protocol has changed, so that we create again all the Objects
        /// </summary>
        private void InitializeAndRestore()
        {
            // Same sequence as RecreateSignals, without resetting conversions, followed by a grid
            // refresh so the view shows the regenerated rows.
            List<MbsObject> _userMBSObjects = mInternal.MbsObjects.ToList();
            List<MeObject> _userMEObjects = mExternal.MeObjects.ToList();

            InitializeMbSlaves();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            mInternal.MbsObjects.Clear();
            mExternal.MeObjects.Clear();

            //Controller objects
            InitializeControllers();

            RestoreUserConfig(_userMBSObjects, _userMEObjects);

            // Raised only after the restore step, so the grid never shows the cleared or
            // half-built lists.
            UpdateSignalsGridView.Invoke("", new EventArgs());
        }

        /// <summary>
        /// Builds one slave list in a fixed order for controller 1 and then controller 2: a general
        /// slave, one slave per enabled group, then an optional error slave, numbered from 0 with
        /// no gaps. For example, with groups 0 and 2 enabled on controller 1, error signals on, and
        /// nothing enabled on controller 2, the slaves are 0 "General Controller 1", 1 "C1G1", 2
        /// "C1G3" and 3 "Error Signals Controller 1". G50List must hold at least two entries,
        /// because both are read directly.
        /// </summary>
        private void InitializeMbSlaves()
        {
            mInternal.MbSlavesArray = new List<MBSlave>();
            int controller1Groups = mExternal.G50List[0].Groups.Where(x => x.Enabled).ToList().Count;
            int controller2Groups = mExternal.G50List[1].Groups.Where(x => x.Enabled).ToList().Count;

            // numSlaves is the next free slave number and goes up by one after each CreateMbSlave
            // call, so the numbering follows creation order.
            int numSlaves = 0;
            //Controller 1 signals
            if (controller1Groups != 0)
            {
                mInternal.CreateMbSlave(numSlaves, "General Controller 1");
                numSlaves++;
            }
            foreach (MeGroup group in mExternal.G50List[0].Groups)
            {
                if (group.Enabled)
                {
                    mInternal.CreateMbSlave(numSlaves, $"C1G{group.Idx + 1}");
                    numSlaves++;
                }
            }
            // Error signals are added only when the controller has at least one enabled group, so
            // a controller with no enabled groups gets no slaves at all.
            if (controller1Groups != 0 && mExternal.G50List[0].AddErrorSignals)
            {
                mInternal.CreateMbSlave(numSlaves, "Error Signals Controller 1");
                numSlaves++;
            }
            //Controller 2 signals
            if (controller2Groups != 0)
            {
                mInternal.CreateMbSlave(numSlaves, "General Controller 2");
                numSlaves++;
            }
            foreach (MeGroup group in mExternal.G50List[1].Groups)
            {
                if (group.Enabled)
                {
                    mInternal.CreateMbSlave(numSlaves, $"C2G{group.Idx + 1}");
                    numSlaves++;
                }
            }
            if (controller2Groups != 0 && mExternal.G50List[1].AddErrorSignals)
            {
                mInternal.CreateMbSlave(numSlaves, "Error Signals Controller 2");
                numSlaves++;
            }
        }

        /// <summary>
        /// Restore the User configuration for those signals than already exist, meaning only Is Active and Address data (MBS signals)
        /// </summary>
        /// <param name="_userMBSObjects"></param>
        /// <param name="_userMEObjects"></param>
        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<MeObject> _userMEObjects)
        {
            // The two lists are read as parallel arrays, so they must have the same length and
            // matching order; each saved external object provides the key, and the saved Modbus
            // object at the same position provides the values.
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                // A saved signal matches a new one only if all six fields agree: controller,
                // group, unit, indoor flag, signal index and specific index; FindIndex gives the
                // first match, or -1 when there is none.
                int indexFound = mExternal.MeObjects.FindIndex(x => x.GroupID == _userMEObjects[i].GroupID && x.UnitID == _userMEObjects[i].UnitID && x.IsIndoorSignal == _userMEObjects[i].IsIndoorSignal && x.SignalIndex == _userMEObjects[i].SignalIndex && x.SignalSpecIndex == _userMEObjects[i].SignalSpecIndex && x.G50ID == _userMEObjects[i].G50ID);
                if (indexFound != -1)
                {
                    // The index found in MeObjects is also used in MbsObjects, which relies on the
                    // freshly built lists being aligned. A copy is edited and then written back,
                    // instead of changing the object in place.
                    MbsObject tempObject = new MbsObject(mInternal.MbsObjects[indexFound]);
                    tempObject.IsEnabled = _userMBSObjects[i].IsEnabled;

                    // Saved addresses are reused only in CUSTOM address mode; in other modes the
                    // address produced by the rebuild is kept.
                    if (mInternal.AddressMode == MbsAddressMode.CUSTOM)
                    {
                        tempObject.Address = _userMBSObjects[i].Address;
                    }

                    mInternal.MbsObjects[indexFound] = tempObject;
                }
            }
        }

        /// <summary>
        /// Controllers are handled in list order, and a controller's signals are regenerated only
        /// if at least one of its groups is enabled.
        /// </summary>
        private void InitializeControllers()
        {
            for (int n = 0; n < mExternal.G50List.Count; n++)
            {
                //Check enable G50
                bool g50Enable = false;
                foreach (MeGroup item in mExternal.G50List[n].Groups)
                {
                    if (item.Enabled)
                    {
                        g50Enable = true;
                    }
                }
                if (g50Enable)
                {

                    // Existing signals of this controller are deleted from the highest ConfigID
                    // down. ToList takes a snapshot first, so the deletions do not change the
                    // sequence being iterated.
                    foreach (MeObject item in mExternal.MeObjects.Where(x => x.G50ID == n).ToList().OrderByDescending(x => x.ConfigID))
                    {
                        DeleteObject(item.ConfigID);
                    }

                    //The objects below are created now
                    int configId;
                    // The first controller starts numbering at 0; later controllers start at the
                    // current count, so their signals follow those already created.
                    if (n == 0)
                        configId = 0;
                    else
                        configId = mExternal.MeObjects.Count;
                    CreateControllerSignals(mExternal.G50List[n], configId);//Create all the Controller signals

                    for (int i = 0; i < mExternal.G50List[n].Groups.Count; i++)
                    {
                        if (mExternal.G50List[n].Groups[i].Enabled)
                        {
                            // Groups are passed 1-based (i + 1), which matches the 1-based names
                            // given to group slaves in InitializeMbSlaves.
                            CreateGroupSignals(mExternal.G50List[n], n, i + 1);
                        }
                    }

                    if (mExternal.G50List[n].AddErrorSignals)
                        CreateErrorSignals(mExternal.G50List[n], n);
                }
            }
        }
        /// <summary>
        /// Rebuilds both tables from scratch, so repeated calls do not add duplicates. The first
        /// argument of each entry equals its position in the list.
        /// </summary>
        public void InitializeConversions()
        {
            //RT Conversions
            #region Operations
            mOperations.Clear();
            mFilters.Clear();

            // Entries 0, 1, 23 and 24 are ARITH conversions; entries 2 to 22 are LUT_REMAP, whose
            // first parameter runs from 0 to 20 and matches the index of an entry in mRemappings
            // below.
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, 1.0f, 1.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.ARITH, -2.0f, 1.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 0.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 1.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 2.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 3.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 4.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 5.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 6.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 7.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 8.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(11, ConversionType.LUT_REMAP, 9.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(12, ConversionType.LUT_REMAP, 10.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(13, ConversionType.LUT_REMAP, 11.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(14, ConversionType.LUT_REMAP, 12.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(15, ConversionType.LUT_REMAP, 13.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(16, ConversionType.LUT_REMAP, 14.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(17, ConversionType.LUT_REMAP, 15.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(18, ConversionType.LUT_REMAP, 16.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(19, ConversionType.LUT_REMAP, 17.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(20, ConversionType.LUT_REMAP, 18.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(21, ConversionType.LUT_REMAP, 19.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(22, ConversionType.LUT_REMAP, 20.0f, 0.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(23, ConversionType.ARITH, 3.0f, 1.0f, 0.0f, 0.0f));
            mOperations.Add(JalvirixConversion.CreateConversion(24, ConversionType.ARITH, -3.0f, 1.0f, 0.0f, 0.0f));
            #endregion

            #region Remapping
            mRemappings.Clear();

            // In every entry the second argument equals the length of each of the two arrays that
            // follow, and the two arrays are paired position by position; for example, entry 11
            // pairs 7, 8 and 9 with 1, 0 and 2.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 1, 0.0f, 0.0f, new float[] { 1.0f }, new float[] { 0.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 1, 0.0f, 0.0f, new float[] { 1.0f }, new float[] { 1.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 1, 0.0f, 0.0f, new float[] { 1.0f }, new float[] { 2.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0.0f, 0.0f, new float[] { 1.0f }, new float[] { 3.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 1, 0.0f, 0.0f, new float[] { 1.0f }, new float[] { 4.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0.0f, 0.0f, new float[] { 1.0f }, new float[] { 5.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0.0f, 0.0f, new float[] { 1.0f }, new float[] { 6.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 1, 0.0f, 0.0f, new float[] { 1.0f }, new float[] { 7.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 1, 0.0f, 0.0f, new float[] { 1.0f }, new float[] { 8.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 1, 0.0f, 0.0f, new float[] { 1.0f }, new float[] { 9.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(10, 10, 0.0f, 0.0f, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f, 5.0f, 6.0f, 7.0f, 8.0f, 9.0f }, new float[] { 4.0f, 2.0f, 3.0f, 1.0f, 0.0f, 5.0f, 6.0f, 7.0f, 8.0f, 9.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(11, 3, 0.0f, 0.0f, new float[] { 7.0f, 8.0f, 9.0f }, new float[] { 1.0f, 0.0f, 2.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(12, 5, 0.0f, 0.0f, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f }, new float[] { 4.0f, 3.0f, 2.0f, 1.0f, 0.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(13, 5, 0.0f, 0.0f, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f }, new float[] { 1.0f, 2.0f, 3.0f, 4.0f, 0.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(14, 7, 0.0f, 0.0f, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f, 5.0f, 6.0f }, new float[] { 1.0f, 2.0f, 3.0f, 5.0f, 6.0f, 0.0f, 4.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(15, 5, 0.0f, 0.0f, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f }, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(16, 4, 0.0f, 0.0f, new float[] { 0.0f, 1.0f, 2.0f, 3.0f }, new float[] { 0.0f, 1.0f, 3.0f, 4.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(17, 3, 0.0f, 0.0f, new float[] { 0.0f, 1.0f, 2.0f }, new float[] { 0.0f, 1.0f, 4.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(18, 4, 0.0f, 0.0f, new float[] { 1.0f, 2.0f, 3.0f, 4.0f }, new float[] { 1.0f, 2.0f, 3.0f, 4.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(19, 3, 0.0f, 0.0f, new float[] { 1.0f, 2.0f, 3.0f }, new float[] { 1.0f, 3.0f, 4.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(20, 2, 0.0f, 0.0f, new float[] { 1.0f, 2.0f }, new float[] { 1.0f, 4.0f }));
            #endregion
        }

        /// <summary>
        /// Returns true when the row at objIndex belongs to a different controller or group than
        /// the row at lastIndex, so borders separate group blocks. objIndex equal to the count,
        /// which is one past the last row, returns false; any exception, such as an index out of
        /// range, is logged and also returns false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.MeObjects.Count)
                    return false;
                if (mExternal.MeObjects[objIndex].G50ID != mExternal.MeObjects[lastIndex].G50ID || mExternal.MeObjects[objIndex].GroupID != mExternal.MeObjects[lastIndex].GroupID)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Checks the Modbus side of an edited grid row; the result and the isCorrect flag come
        /// straight from the internal protocol object.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// The grid shows the internal columns first and the external columns after them. For
        /// example, with 10 internal columns and 8 external ones, column 12 is checked as external
        /// column 2, and columns 18 and above are accepted without any check.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation validation;
            if (colIndex < mInternal.ColumnsCount)
            {
                //Value in Internal
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validation);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                //Value in External
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validation);
            }
            return true;
        }

        /// <summary>
        /// When disabled rows are hidden, a row stays visible only if its external device is
        /// enabled and its Modbus signal is enabled; objCfgId indexes both lists, so they must stay
        /// aligned.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.MeObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        #region Import/Export Excel

        public override bool ImportAvailable()
        {
            return true;
        }

        /// <summary>
        /// Import does not add or remove signals: each Excel row is read as a pair of objects, and
        /// only IsEnabled, plus Address in CUSTOM mode, is copied onto existing signals with the
        /// same key. Rows that match no signal are ignored. firstError stays -1; an exception is
        /// logged and gives false.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                List<MbsObject> _userMBSObjects = new List<MbsObject>();
                List<MeObject> _userMEObjects = new List<MeObject>();

                for (int i = 0; i < excelRows.Count; i++)
                {
                    // Internal cells start at column 0 and external cells start right after the
                    // internal columns, which is the same layout the grid uses.
                    _userMBSObjects.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.MbsObjects.Count, false, false, true));
                    _userMEObjects.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.MeObjects.Count, false));
                }

                RestoreUserConfig(_userMBSObjects, _userMEObjects);

                UpdateSignalsGridView.Invoke("", new EventArgs());

            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits an Excel row into an internal part and an external part and validates each one,
        /// using the numeric order of RowValidation as severity. With 5 internal and 7 external
        /// columns, cells 0 to 4 go to the internal check, and cells 5 to 11 plus the two extra
        /// cells 12 and 13 go to the external check.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation result;
            DataGridViewRow rowInt = new DataGridViewRow();
            for (int colIndex = 0; colIndex < mInternal.GetInternalCols().Count; colIndex++)
            {
                // The cells are cloned so that the row being checked is not modified, and the
                // value is copied onto each clone explicitly.
                var cell = (DataGridViewCell)row.Cells[colIndex].Clone();
                cell.Value = row.Cells[colIndex].Value;
                rowInt.Cells.Add(cell);
                cell.ReadOnly = false;
            }
            result = mInternal.CheckThisExcelRow(rowInt, out errorMessage);
            // An internal ERROR stops the check before the external and conversion checks run.
            if (result == RowValidation.ERROR)
            {
                return result;
            }
            else
            {
                DataGridViewRow rowExt = new DataGridViewRow();
                for (int colIndex = mInternal.GetInternalCols().Count; colIndex < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; colIndex++)
                {
                    var cell = (DataGridViewCell)row.Cells[colIndex].Clone();
                    cell.Value = row.Cells[colIndex].Value;
                    rowExt.Cells.Add(cell);
                    cell.ReadOnly = false;
                }

                //Check sigSpIdx
                var cell1 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                cell1.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                rowExt.Cells.Add(cell1);
                cell1.ReadOnly = false;

                //Check sigIntIdx
                var cell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                cell2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                rowExt.Cells.Add(cell2);
                cell2.ReadOnly = false;

                string errorMessageExt;
                var resultExt = mExternal.CheckThisExcelRow(rowExt, out errorMessageExt);
                // The external result replaces the internal one only if it is more severe, and in
                // that case its message is returned as well.
                if (resultExt > result)
                {
                    errorMessage = errorMessageExt;
                    return resultExt;
                }

                #region Check Conversions
                // The conversion check is returned when it is more severe than the external
                // result; otherwise the internal result and its message are returned.
                RowValidation conversionValidation = CheckConversionRowIntegrity(row);
                if (conversionValidation > resultExt)
                    return conversionValidation;
                #endregion
            }
            return result;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            // These header names must keep the same order as the values from
            // AddSpecificExcelSignalValues and the cells read in CheckExcelRowIntegrity.
            values = new List<string>() { "Sig Specific Index", "Sig Internal Index" };
            return true;
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // The specific index is listed before the internal index, matching the header order
            // above.
            values = new List<string>() { mExternal.MeObjects[signalIndex].SignalSpecIndex.ToString(), mExternal.MeObjects[signalIndex].SignalIndex.ToString() };
            return true;
        }
        #endregion

        /// <summary>
        /// Gets a list of ints that refers to the Internal columns that need to be hidden
        /// </summary>
        /// <returns>List of ints</returns>
        public override int[] GetInternalIdxToHide()
        {
            //For RT we hide the Name
            return new int[] { 8 };
        }

        /// <summary>
        /// Reset of consumptions is offered only when the consumption function is enabled and
        /// restart is also enabled.
        /// </summary>
        internal override bool GetEnabledResetConsumptions()
        {
            return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
        }

        #region TinyHome
        public override bool HasGatewayImage
        {
            get
            {
                return true;
            }
        }

        public override bool HasModelSelector
        {
            get
            {
                return true;
            }
        }
        
        public override bool HasGatewayInformation
        {
            get
            {
                return true;
            }
        }

        public override bool HasSupportedLicenses
        {
            get
            {
                return true;
            }
        }
        
        public override bool HasSupportedOrderCodes
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns null while HasGatewayImage is true, so callers must handle a missing path.
        /// </summary>
        public override string GetImagePath
        {
            get
            {
                return null;
            }
        }

        public override string[] GetInformationGateway
        {
            get
            {
                return new string[] { "*Some extra features are only available for S700 products" };
            }
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // Licenses are always requested for the RT_AIR platform.
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770MITXXSO000", "IN770MIT00SO000", "IN770MIT00MO000" };
        }

        /// <summary>
        /// Maps numeric license codes to names: "1" gives Small, "2" gives Medium and "4" gives
        /// XXS. Any other number, such as "3", and any text that does not parse as an integer are
        /// returned unchanged.
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            int licInt = 0;
            if (int.TryParse(appLicense, out licInt))
            {
                switch (licInt)
                {
                    case 1:
                        return "Small";
                    case 2:
                        return "Medium";
                    case 4:
                        return "XXS";
                    default:
                        return appLicense;
                }
            }
            else
                return appLicense;
        }
        #endregion

    }
}
