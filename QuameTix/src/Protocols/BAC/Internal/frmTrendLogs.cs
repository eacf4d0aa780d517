/*
 * Edits a list of BACnet trend-log settings in a modal dialog: a list box of names and a detail
 * panel for the selected entry. The form works on its own list, TrendLogsArray. Selecting an entry
 * loads its fields into the controls, and edits set the needSaveTL flag. saveCurrentTLSelection
 * then rebuilds the entry from the controls when the selection changes, a field is validated or
 * left, objects are added, or Save is pressed. The object grid's first column holds ConfigID + 1,
 * which save and delete turn back into a position in bacObjectsArray. Save closes with OK only
 * when every trend log has at least one object.
 */
using QuameTix.Properties;
using MetroFramework;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using static QuameTix.Protocols.BAC.JalvirixBACnet;

namespace QuameTix.Protocols.BAC.Internal
{
    public partial class frmTrendLogs : MetroForm
    {
        /// <summary>
        /// Candidate objects for the grid; save and delete index it by the grid's first column
        /// minus one, so each object's ConfigID must equal its position here.
        /// </summary>
        private readonly List<BACNetSrvObject> bacObjectsArray;

        /// <summary>
        /// Applied to the name box's MaxLength when the form loads.
        /// </summary>
        private readonly int maxLenghtName;

        /// <summary>
        /// Set by edits, and cleared right after an entry is loaded or saved, so unchanged entries
        /// are not rebuilt from the controls.
        /// </summary>
        private bool needSaveTL;
        /// <summary>
        /// Position in TrendLogsArray of the entry the controls currently show;
        /// saveCurrentTLSelection always writes back to this position.
        /// </summary>
        private int selectedTLIndex;
        /// <summary>
        /// CreateTrendLog refuses to add a sixth trend log.
        /// </summary>
        private const int MAX_TL = 5;
        /// <summary>
        /// Passed to the object selection dialog as its limit.
        /// </summary>
        private const int MAX_OBJECTS = 10;
        public List<BacTrendLog> TrendLogsArray { get; set; }

        /// <summary>
        /// Each incoming entry goes into a new BacTrendLog built from it, so edits are made on this
        /// form's own list rather than on the caller's list object.
        /// </summary>
        public frmTrendLogs(List<BacTrendLog> tlArray, List<BACNetSrvObject> objects, int maxNameLength)
        {
            Owner = Program.GetMainForm(null);
            TrendLogsArray = new List<BacTrendLog>();
            foreach (BacTrendLog b in tlArray) {
                TrendLogsArray.Add(new BacTrendLog(b));
            }
            bacObjectsArray = objects;

            maxLenghtName = maxNameLength;

            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void SetCustomTooltips()
        {
            tt_trendLogs.SetToolTip(b_addTrendLog, Properties.Resources.tooltip_trendLog_b_addTrendLog);
            tt_trendLogs.SetToolTip(b_removeTrendLog, Properties.Resources.tooltip_trendLog_b_removeTrendLog);
            tt_trendLogs.SetToolTip(tb_trendLogName, Properties.Resources.tooltip_trendLog_name);
            tt_trendLogs.SetToolTip(nb_trendLogInstance, Properties.Resources.tooltip_trendLog_instance);
            tt_trendLogs.SetToolTip(cb_trendMode, Properties.Resources.tooltip_trendLog_mode);
            tt_trendLogs.SetToolTip(nb_trendLogInterval, Properties.Resources.tooltip_trendLog_interval);
            tt_trendLogs.SetToolTip(nb_COVIncrement, Properties.Resources.tooltip_trendLog_cov);
            tt_trendLogs.SetToolTip(cb_trendLogEnabled, Properties.Resources.tooltip_trendLog_enabled);
            tt_trendLogs.SetToolTip(cb_trendLogStopFull, Properties.Resources.tooltip_trendLog_stopFull);
            tt_trendLogs.SetToolTip(rb_trendLogAlways, Properties.Resources.tooltip_trendLog_timeRange);
            tt_trendLogs.SetToolTip(rb_trendLogRange, Properties.Resources.tooltip_trendLog_timeRange);
            tt_trendLogs.SetToolTip(b_addObjects, Properties.Resources.tooltip_trendLog_b_addObjects);
            tt_trendLogs.SetToolTip(b_deleteObject, Properties.Resources.tooltip_trendLog_b_deleteObject);
            tt_trendLogs.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_trendLogs.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
            tt_trendLogs.SetToolTip(dtp_startTime, Properties.Resources.tooltip_trengLog_startTime);
            tt_trendLogs.SetToolTip(dtp_stopTime, Properties.Resources.tooltip_trengLog_endTime);
        }

        private void frmCalendars_Load(object sender, EventArgs e)
        {
            // Rebuilds the tab order before anything else is shown.
            var tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();
            dgv_BACObjects.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_BACObjects.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            SetCustomTooltips();
            tb_trendLogName.MaxLength = maxLenghtName;
            // The empty-state panel sits exactly over the detail panel, and one of the two is
            // always hidden, so they swap in the same place.
            p_TrendLogEmpty.Location = p_trendLog.Location;
            lb_trendLogs.Items.Clear();
            foreach (BacTrendLog bt in TrendLogsArray)
            {
                lb_trendLogs.Items.Add(bt.Name);
            }
            if (lb_trendLogs.Items.Count > 0) {
                p_trendLog.Visible = true;
                p_TrendLogEmpty.Visible = false;
                // Selecting index 0 raises SelectedIndexChanged, which loads the first entry into
                // the detail panel.
                lb_trendLogs.SelectedIndex = 0;
            }
            else {
                p_trendLog.Visible = false;
                p_TrendLogEmpty.Visible = true;
            }
        }
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // Unsaved edits to the shown entry are stored before the object check, so an object
            // list changed only on screen is also validated.
            if (needSaveTL)
                saveCurrentTLSelection(selectedTLIndex);
            // The first trend log with an empty object list shows a message and returns, leaving
            // the dialog open with no DialogResult set.
            foreach (var tl in TrendLogsArray) {
                if (tl.ObjectIdList.Count == 0) {
                    MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_bacTLAddObj, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Saves the entry being left under the old selectedTLIndex, then loads the new one.
        /// Loading sets control values that fire change handlers and raise needSaveTL again, so it
        /// is cleared at the end. Without that, the next selection change would rewrite an entry
        /// the user never touched.
        /// </summary>
        private void lb_trendLogs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (needSaveTL)
                saveCurrentTLSelection(selectedTLIndex);
            // A cleared list or lost selection reports -1; nothing is loaded then.
            if (lb_trendLogs.SelectedIndex < 0)
                return;
            LoadTLConfiguration(lb_trendLogs.SelectedIndex);
            selectedTLIndex = lb_trendLogs.SelectedIndex;
            needSaveTL = false;
        }

        /// <summary>
        /// Builds a fresh BacTrendLog from the controls and replaces the entry at selectedTLIndex.
        /// Object IDs are looked up through the grid's first column, so the grid must hold only
        /// rows added by AddPointsToTable.
        /// </summary>
        private void saveCurrentTLSelection(int saveIndex)
        {
            BacTrendLog bt = new BacTrendLog();

            bt.Name = tb_trendLogName.Text;
            bt.BacInstance = (int)nb_trendLogInstance.Value;
            bt.ObjectIdList = new List<int>();
            foreach (DataGridViewRow row in dgv_BACObjects.Rows) {
                int selectedIndex = Convert.ToInt32(row.Cells[0].Value.ToString()) - 1;
                bt.ObjectIdList.Add(bacObjectsArray[selectedIndex].ObjectID);
            }
            // More than one object makes it the multi-object type; zero or one object makes it the
            // single-object type.
            if (bt.ObjectIdList.Count > 1) {
                bt.TypeIndex = BacnetType.TL_M;
            }
            else {
                bt.TypeIndex = BacnetType.TL_S;
            }
            // The object ID is the type shifted left 22 bits plus the instance. For example, a
            // type value of 3 gives "11" followed by 22 zeros, which is 3 << 22 = 12582912, and
            // instance 7 yields 12582919. The instance box maximum, 4194303, is 2^22 - 1, so the
            // instance never spills into the type bits.
            string binaryString = Convert.ToString((int)bt.TypeIndex, 2);
            binaryString += "0000000000000000000000";
            bt.ObjectId = Convert.ToInt32(binaryString, 2) + bt.BacInstance;
            bt.Enabled = cb_trendLogEnabled.Checked;
            bt.AlwaysValid = rb_trendLogAlways.Checked;
            bt.StartTime = dtp_startTime.Value;
            bt.StopTime = dtp_stopTime.Value;
            bt.TrendMode = cb_trendMode.SelectedIndex;
            bt.Interval = (int)nb_trendLogInterval.Value;
            bt.CovIncrement = (float)nb_COVIncrement.Value;
            bt.StopWhenFull = cb_trendLogStopFull.Checked;
            TrendLogsArray[selectedTLIndex] = bt;
        }

        /// <summary>
        /// Pushes every stored field into the controls and then replaces the grid rows with the
        /// entry's objects. The trend mode is passed along so COV mode shows at most one object.
        /// </summary>
        private void LoadTLConfiguration(int selectedIndex)
        {
            tb_trendLogName.Text = TrendLogsArray[selectedIndex].Name;
            nb_trendLogInstance.Value = TrendLogsArray[selectedIndex].BacInstance;
            cb_trendLogEnabled.Checked = TrendLogsArray[selectedIndex].Enabled;
            if (TrendLogsArray[selectedIndex].AlwaysValid)
                rb_trendLogAlways.Checked = true;
            else
                rb_trendLogRange.Checked = true;

            dtp_startTime.Value = TrendLogsArray[selectedIndex].StartTime;
            dtp_stopTime.Value = TrendLogsArray[selectedIndex].StopTime;
            // Setting the index fires cb_trendMode_SelectedIndexChanged, which enables only the
            // input that fits the mode.
            cb_trendMode.SelectedIndex = TrendLogsArray[selectedIndex].TrendMode;
            nb_trendLogInterval.Value = TrendLogsArray[selectedIndex].Interval;
            nb_COVIncrement.Value = (decimal)TrendLogsArray[selectedIndex].CovIncrement;
            cb_trendLogStopFull.Checked = TrendLogsArray[selectedIndex].StopWhenFull;
            AddPointsToTable(TrendLogsArray[selectedIndex].ObjectIdList, true, TrendLogsArray[selectedIndex].TrendMode);
        }

        private void b_addTrendLog_Click(object sender, EventArgs e)
        {
            // At the limit, CreateTrendLog has already shown a message, and the list is left as it
            // was.
            if (!CreateTrendLog()) { return; }
            lb_trendLogs.Items.Clear();
            foreach (BacTrendLog bt in TrendLogsArray) {
                lb_trendLogs.Items.Add(bt.Name);
            }
            // Selecting the new last entry loads it through SelectedIndexChanged, after saving any
            // pending edits to the previous one.
            lb_trendLogs.SelectedIndex = TrendLogsArray.Count - 1;
            p_trendLog.Visible = true;
            p_TrendLogEmpty.Visible = false;
        }

        /// <summary>
        /// Appends a trend log with default settings. These are: enabled, always valid, start now,
        /// stop one day later, mode 0, 300-second interval, COV increment 0, stop when full, and no
        /// objects. The name uses the current count, so the first entry is "Trend Log 0".
        /// </summary>
        private bool CreateTrendLog()
        {
            if (TrendLogsArray.Count >= MAX_TL) {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_maxTL, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            BacTrendLog bt = new BacTrendLog();
            bt.Name = "Trend Log " + TrendLogsArray.Count.ToString();
            int tlCount = 0;

            // GetNextBACInstance is given the existing list, presumably to choose an instance not
            // already used.
            bt.BacInstance = GetNextBACInstance(tlCount, TrendLogsArray);
            bt.TypeIndex = BacnetType.TL_S;
            string binaryString = Convert.ToString((int)bt.TypeIndex, 2);
            binaryString += "0000000000000000000000";
            bt.ObjectId = Convert.ToInt32(binaryString, 2) + bt.BacInstance;
            bt.Enabled = true;
            bt.AlwaysValid = true;
            bt.StartTime = DateTime.Now;
            bt.StopTime = DateTime.Now.AddDays(1);
            bt.TrendMode = 0;
            bt.Interval = 300;
            bt.CovIncrement = 0;
            bt.StopWhenFull = true;
            bt.ObjectIdList = new List<int>();
            TrendLogsArray.Add(bt);
            return true;
        }

        private void b_removeTrendLog_Click(object sender, EventArgs e)
        {
            // Does nothing when no entry is selected.
            if (lb_trendLogs.SelectedItem != null) {
                int selectedIndex = lb_trendLogs.SelectedIndex;
                // Pending edits are saved before removal so they land at the correct index. The
                // flag is then cleared, so the selection events raised while the list is rebuilt
                // don't write the form into an index that has shifted.
                if (needSaveTL)
                    saveCurrentTLSelection(selectedTLIndex);
                needSaveTL = false;
                DeleteTrendLog(lb_trendLogs.SelectedIndex);
                lb_trendLogs.Items.Clear();
                foreach (BacTrendLog bt in TrendLogsArray) {
                    lb_trendLogs.Items.Add(bt.Name);
                }
                // Moves to the entry before the removed one. If the first entry was removed, the
                // new first entry is selected. If none remain, the empty-state panel replaces the
                // details.
                if (selectedIndex > 0) {
                    lb_trendLogs.SelectedIndex = selectedIndex - 1;
                }
                else if (lb_trendLogs.Items.Count > 0) {
                    lb_trendLogs.SelectedIndex = 0;
                }
                if (TrendLogsArray.Count == 0) {
                    p_trendLog.Visible = false;
                    p_TrendLogEmpty.Visible = true;
                }
                else {
                    p_trendLog.Visible = true;
                    p_TrendLogEmpty.Visible = false;
                }
            }
        }

        private void DeleteTrendLog(int tlIndex)
        {
            TrendLogsArray.RemoveAt(tlIndex);
        }

        /// <summary>
        /// Stores the edited name and rebuilds the list so the new name shows, then selects the
        /// same entry again. The name box must already hold the loaded entry, since saving writes
        /// to selectedTLIndex.
        /// </summary>
        private void tb_trendLogName_Leave(object sender, EventArgs e)
        {
            saveCurrentTLSelection(selectedTLIndex);
            LoadTLConfiguration(lb_trendLogs.SelectedIndex);
            selectedTLIndex = lb_trendLogs.SelectedIndex;
            lb_trendLogs.Items.Clear();
            foreach (BacTrendLog bt in TrendLogsArray) {
                lb_trendLogs.Items.Add(bt.Name);
            }
            lb_trendLogs.SelectedIndex = selectedTLIndex;
            needSaveTL = false;
        }

        /// <summary>
        /// Shared by the name box, numeric boxes and check boxes to mark the shown entry as edited.
        /// </summary>
        private void TextBoxChanged(object sender, EventArgs e)
        {
            needSaveTL = true;
        }

        /// <summary>
        /// A validated instance is written back at once, so later duplicate checks compare against
        /// the new value.
        /// </summary>
        private void nb_trendLogInstance_Validated(object sender, EventArgs e)
        {
            saveCurrentTLSelection(selectedTLIndex);
        }

        private void cb_trendMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            needSaveTL = true;
            // Mode 0 uses only the interval, mode 1 uses only the COV increment, and any other
            // mode uses neither.
            if (cb_trendMode.SelectedIndex == 0) {
                nb_trendLogInterval.Enabled = true;
                nb_COVIncrement.Enabled = false;
            }
            else if (cb_trendMode.SelectedIndex == 1) {
                nb_trendLogInterval.Enabled = false;
                nb_COVIncrement.Enabled = true;
            }
            else {
                nb_trendLogInterval.Enabled = false;
                nb_COVIncrement.Enabled = false;
            }
        }

        private void dtp_startTime_ValueChanged(object sender, EventArgs e)
        {
            needSaveTL = true;
        }

        private void dtp_stopTime_ValueChanged(object sender, EventArgs e)
        {
            needSaveTL = true;
        }

        private void b_addObjects_Click(object sender, EventArgs e)
        {
            // Opens the selector with the shown entry's stored objects, but only as they were last
            // saved. On OK, the chosen points are appended to the grid and the entry is rebuilt
            // from it.
            using (frmTrendLogObjectSelect s = new frmTrendLogObjectSelect(bacObjectsArray, TrendLogsArray[selectedTLIndex].ObjectIdList, BacnetType.TL_S, MAX_OBJECTS, new List<int>())) {
                s.StartPosition = FormStartPosition.CenterParent;
                s.ShowDialog();
                if (s.DialogResult == DialogResult.OK && s.SelectedPoints != null) {
                    AddPointsToTable(s.SelectedPoints, false, cb_trendMode.SelectedIndex);
                    saveCurrentTLSelection(selectedTLIndex);
                }
            }
        }

        /// <summary>
        /// Adds one grid row per object ID found in bacObjectsArray. IDs with no match are skipped
        /// without a row. With replace, existing rows are removed first. In mode 1 it stops as soon
        /// as one row exists, so COV logs keep at most one object. Rows are sorted by the first
        /// column, which holds ConfigID + 1.
        /// </summary>
        private void AddPointsToTable(List<int> _selectedPoints, bool replace, int trendMode)
        {
            if (replace) {
                dgv_BACObjects.Rows.Clear();
            }
            foreach (int objectID in _selectedPoints) {
                if (trendMode == 1 && dgv_BACObjects.Rows.Count >= 1) {
                    return;
                }
                DataGridViewRow row = new DataGridViewRow();
                DataGridViewTextBoxCell bacObject = new DataGridViewTextBoxCell();
                if (bacObjectsArray.Exists(x => x.ObjectID == objectID)) {
                    BACNetSrvObject bnso = new BACNetSrvObject(bacObjectsArray.Find(x => x.ObjectID == objectID));
                    bacObject.Value = bnso.ConfigID + 1;
                    row.Cells.Add(bacObject);
                    bacObject = new DataGridViewTextBoxCell();
                    bacObject.Value = bnso.Name;
                    row.Cells.Add(bacObject);
                    bacObject = new DataGridViewTextBoxCell();
                    bacObject.Value = (int)bnso.TypeIndex + "-" + GetStringFromBacType(bnso.TypeIndex);
                    row.Cells.Add(bacObject);
                    bacObject = new DataGridViewTextBoxCell();
                    bacObject.Value = bnso.BacInstance.ToString();
                    row.Cells.Add(bacObject);

                    dgv_BACObjects.Rows.Add(row);
                }
                needSaveTL = true;
            }
            dgv_BACObjects.Sort(dgv_BACObjects.Columns[0], ListSortDirection.Ascending);
            needSaveTL = true;
        }

        private void b_deleteObject_Click(object sender, EventArgs e)
        {
            DeleteSelectedObjects(dgv_BACObjects.SelectedRows);
        }

        /// <summary>
        /// Takes each selected object out of the stored list of the shown entry and removes its
        /// grid row.
        /// </summary>
        private void DeleteSelectedObjects(DataGridViewSelectedRowCollection selectedRows)
        {
            foreach (DataGridViewRow row in selectedRows) {
                int sel = Convert.ToInt32(row.Cells[0].Value) - 1;
                TrendLogsArray[selectedTLIndex].ObjectIdList.Remove(bacObjectsArray[sel].ObjectID);
                dgv_BACObjects.Rows.Remove(row);
            }
        }

        private void nb_trendLogInstance_Validating(object sender, CancelEventArgs e)
        {
            // The range check matches the 22 bits left for the instance in the object ID. A
            // negative or too large value cancels validation and keeps focus.
            int value = (int)((NumericUpDown)sender).Value;
            if (value < 0 || value > 4194303) {
                MetroMessageBox.Show(this, Properties.Resources.message_rangeBacInstance, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
                return;
            }
            // Any other trend log already using this instance cancels validation. A message is
            // shown for each such match.
            for (int i = 0; i < TrendLogsArray.Count; i++) {
                if (TrendLogsArray[i].BacInstance == nb_trendLogInstance.Value && i != lb_trendLogs.SelectedIndex) {
                    e.Cancel = true;
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_bac_instanceDuplicated, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void cb_trendMode_Validating(object sender, CancelEventArgs e)
        {
            // COV mode is refused while the grid holds more than one object, since
            // AddPointsToTable keeps at most one object for that mode.
            if (cb_trendMode.SelectedIndex == 1 && dgv_BACObjects.Rows.Count > 1) {
                MetroMessageBox.Show(this, Properties.Resources.message_trendModeCOVInvalid, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        private void rb_trendLogAlways_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_trendLogAlways.Checked) {
                p_validTimeRange.Visible = false;
            }
            else {
                p_validTimeRange.Visible = true;
            }
            needSaveTL = true;
        }

        /// <summary>
        /// A name equal to another entry's name cancels validation, so names stay unique in the
        /// list box. The comparison is exact and case-sensitive.
        /// </summary>
        private void tb_trendLogName_Validating(object sender, CancelEventArgs e)
        {
            for (int i = 0; i < TrendLogsArray.Count; i++) {
                if (TrendLogsArray[i].Name == tb_trendLogName.Text && i != lb_trendLogs.SelectedIndex) {
                    e.Cancel = true;
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_bac_TLDuplicated, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Attached to both pickers, so changing either one rejects a start time later than the
        /// stop time. Equal times are accepted.
        /// </summary>
        private void dtp_startTime_Validating(object sender, CancelEventArgs e)
        {
            if (dtp_startTime.Value > dtp_stopTime.Value) {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_bac_TLInvalidTime, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }
    }
}
