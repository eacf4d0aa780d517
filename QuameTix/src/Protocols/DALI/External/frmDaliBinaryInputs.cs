/*
 * Lets the user edit a port's binary inputs in a grid and hands the edited list back only when
 * every row passes its checks. The constructor builds BinaryInputs from the caller's inputs and
 * keeps the caller's ECG and group lists. The load handler fills the Group and ECG drop-downs from
 * those lists, then adds one row per input. Save parses each row in the same order into a new
 * object and either stops at the first bad cell or replaces BinaryInputs and closes with OK.
 * Cancel closes and leaves BinaryInputs as the constructor built it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    /// <summary>
    /// Edits the binary inputs of a port, one row per input: working mode, switch level or scene,
    /// dimmer mode and step time, target (broadcast, a group or an ECG) and cyclic sending. The
    /// dialog works on copies; BinaryInputs holds the result when it closes with OK.
    /// </summary>
    public class frmDaliBinaryInputs : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// These indexes follow the order in which InitializeComponent adds the columns; load and
        /// save reach cells only through these numbers, so moving a column there means changing
        /// them too.
        /// </summary>
        private const int COL_INDEX = 0;
        private const int COL_MODE = 1;
        private const int COL_SWITCH = 2;
        private const int COL_LEVEL = 3;
        private const int COL_SCENE = 4;
        private const int COL_DIMMER = 5;
        private const int COL_TIME = 6;
        private const int COL_TARGET = 7;
        private const int COL_GROUP = 8;
        private const int COL_ECG = 9;
        private const int COL_CYCLIC = 10;
        private const int COL_CYCLIC_TIME = 11;

        /// <summary>
        /// Working modes a port binary input can take.
        /// </summary>
        private static readonly DaliBiMode[] MODES = { DaliBiMode.NONE, DaliBiMode.INT, DaliBiMode.DIMMER, DaliBiMode.TOGGLE };

        /// <summary>
        /// The caller's lists, read only at load to fill the Group and ECG drop-downs; the dialog
        /// never changes them.
        /// </summary>
        private readonly List<DaliEcg> _ecgList;
        private readonly List<DaliGroup> _groupList;

        /// <summary>
        /// Replaced by a fresh list only when Save passes every check; on Cancel or a failed check
        /// it still holds the objects built in the constructor.
        /// </summary>
        public List<DaliBinaryInput> BinaryInputs { get; private set; }

        protected internal System.ComponentModel.IContainer components;
        private DataGridView dgv_binaryInputs;
        private Panel p_buttons;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;

        public frmDaliBinaryInputs(List<DaliBinaryInput> binaryInputs, List<DaliEcg> ecgList, List<DaliGroup> groupList)
        {
            BinaryInputs = binaryInputs.Select(x => new DaliBinaryInput(x, true)).ToList();
            _ecgList = ecgList;
            _groupList = groupList;

            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void frmDaliBinaryInputs_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            DataGridViewComboBoxColumn groupColumn = (DataGridViewComboBoxColumn)dgv_binaryInputs.Columns[COL_GROUP];
            foreach (DaliGroup group in _groupList)
            {
                // Items are group indexes as text, in the order of _groupList, so a row's group
                // cell can only hold one of these.
                groupColumn.Items.Add(group.Index.ToString());
            }
            DataGridViewComboBoxColumn ecgColumn = (DataGridViewComboBoxColumn)dgv_binaryInputs.Columns[COL_ECG];
            // ECGs with short address -1 are left out and the rest are listed by ascending
            // address, e.g. addresses 5, -1, 2 give the items "2", "5".
            foreach (DaliEcg ecg in _ecgList.Where(x => x.ShortAddress != -1).OrderBy(x => x.ShortAddress))
            {
                ecgColumn.Items.Add(ecg.ShortAddress.ToString());
            }

            foreach (DaliBinaryInput bi in BinaryInputs)
            {
                DataGridViewRow row = new DataGridViewRow();
                row.CreateCells(dgv_binaryInputs);
                row.Cells[COL_INDEX].Value = JalvirixDali.GetBINameFromIndex(bi.Index, BinaryInputs);
                // A working mode outside MODES is shown as NONE, and Save then writes NONE back,
                // since it parses whatever the cell holds.
                row.Cells[COL_MODE].Value = MODES.Contains(bi.WorkingMode) ? bi.WorkingMode.ToString() : DaliBiMode.NONE.ToString();
                row.Cells[COL_SWITCH].Value = bi.SwitchMode.ToString();
                // Invariant culture here and in Save's parse, so a level like 12.5 round-trips as
                // "12.5" whatever the user's locale.
                row.Cells[COL_LEVEL].Value = bi.Level.ToString(CultureInfo.InvariantCulture);
                row.Cells[COL_SCENE].Value = bi.Scene.ToString();
                row.Cells[COL_DIMMER].Value = bi.DimmerMode.ToString();
                row.Cells[COL_TIME].Value = bi.Time.ToString();
                row.Cells[COL_TARGET].Value = bi.TargetMode.ToString();
                // A combo box cell whose value is not among its items raises the grid's DataError,
                // so a group index or short address with no matching item is shown as an empty
                // cell instead.
                row.Cells[COL_GROUP].Value = groupColumn.Items.Contains(bi.GroupIndex.ToString()) ? bi.GroupIndex.ToString() : null;
                row.Cells[COL_ECG].Value = ecgColumn.Items.Contains(bi.ShortAddress.ToString()) ? bi.ShortAddress.ToString() : null;
                row.Cells[COL_CYCLIC].Value = bi.CyclicSending;
                row.Cells[COL_CYCLIC_TIME].Value = bi.CyclicTime.ToString();
                dgv_binaryInputs.Rows.Add(row);
            }
        }

        /// <summary>
        /// Reads every row back. A level outside 0 to 100 %, a scene outside 0 to 15 or a time that
        /// is no positive number keeps the dialog open and selects the cell.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            // Commits the cell still being edited; without it the last value typed would not be
            // read.
            dgv_binaryInputs.EndEdit();
            List<DaliBinaryInput> result = new List<DaliBinaryInput>();
            // Row i matches BinaryInputs[i] because load added one row per input in the same order
            // and the grid allows no added or deleted rows.
            for (int i = 0; i < BinaryInputs.Count; i++)
            {
                DataGridViewRow row = dgv_binaryInputs.Rows[i];
                DaliBinaryInput bi = new DaliBinaryInput(BinaryInputs[i], true);

                // Checks run level, scene, step time, cyclic time for each row, and the first
                // failure returns before BinaryInputs is touched. Example: "100" passes, while
                // "100.5" or "abc" fails.
                if (!double.TryParse(Convert.ToString(row.Cells[COL_LEVEL].Value), NumberStyles.Float, CultureInfo.InvariantCulture, out double level) || level < 0 || level > 100)
                {
                    ShowInvalidCell(row.Cells[COL_LEVEL]);
                    return;
                }
                // The scene must be at least 0 and below JalvirixDali.SCENES_COUNT.
                if (!int.TryParse(Convert.ToString(row.Cells[COL_SCENE].Value), out int scene) || scene < 0 || scene >= JalvirixDali.SCENES_COUNT)
                {
                    ShowInvalidCell(row.Cells[COL_SCENE]);
                    return;
                }
                // Both times must lie in 0 to 65535 (ushort.MaxValue); 65536 fails.
                if (!int.TryParse(Convert.ToString(row.Cells[COL_TIME].Value), out int time) || time < 0 || time > ushort.MaxValue)
                {
                    ShowInvalidCell(row.Cells[COL_TIME]);
                    return;
                }
                if (!int.TryParse(Convert.ToString(row.Cells[COL_CYCLIC_TIME].Value), out int cyclicTime) || cyclicTime < 0 || cyclicTime > ushort.MaxValue)
                {
                    ShowInvalidCell(row.Cells[COL_CYCLIC_TIME]);
                    return;
                }

                // Enum.Parse works because the drop-down items are the enum names themselves, from
                // Enum.GetNames or ToString.
                bi.WorkingMode = (DaliBiMode)Enum.Parse(typeof(DaliBiMode), Convert.ToString(row.Cells[COL_MODE].Value));
                bi.SwitchMode = (DaliBiSwitchMode)Enum.Parse(typeof(DaliBiSwitchMode), Convert.ToString(row.Cells[COL_SWITCH].Value));
                bi.Level = level;
                bi.Scene = scene;
                bi.DimmerMode = (DaliBiDimmerMode)Enum.Parse(typeof(DaliBiDimmerMode), Convert.ToString(row.Cells[COL_DIMMER].Value));
                bi.Time = time;
                bi.TargetMode = (DaliBiTarget)Enum.Parse(typeof(DaliBiTarget), Convert.ToString(row.Cells[COL_TARGET].Value));
                // An empty group or ECG cell keeps the value already in the object built from
                // BinaryInputs[i].
                if (row.Cells[COL_GROUP].Value != null)
                    bi.GroupIndex = Convert.ToInt32(row.Cells[COL_GROUP].Value);
                if (row.Cells[COL_ECG].Value != null)
                    bi.ShortAddress = Convert.ToInt32(row.Cells[COL_ECG].Value);
                bi.CyclicSending = Convert.ToBoolean(row.Cells[COL_CYCLIC].Value);
                bi.CyclicTime = cyclicTime;
                result.Add(bi);
            }

            BinaryInputs = result;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Makes the cell current so the user lands on it after the message, which names the field
        /// by the column header.
        /// </summary>
        private void ShowInvalidCell(DataGridViewCell cell)
        {
            dgv_binaryInputs.CurrentCell = cell;
            MetroFramework.MetroMessageBox.Show(this, "Invalid value: " + dgv_binaryInputs.Columns[cell.ColumnIndex].HeaderText, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Items are strings, matching the enum ToString values the load handler writes into the
        /// cells.
        /// </summary>
        private static DataGridViewComboBoxColumn CreateEnumColumn(string name, string header, IEnumerable<string> items)
        {
            DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn { Name = name, HeaderText = header, Width = 100 };
            column.Items.AddRange(items.Cast<object>().ToArray());
            return column;
        }

        /// <summary>
        /// The order of the Columns.Add calls gives the COL_ constants their meaning; the Group and
        /// ECG columns start empty until the load handler fills them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgv_binaryInputs = new DataGridView();
            this.p_buttons = new Panel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_binaryInputs)).BeginInit();
            this.p_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_binaryInputs
            // 
            this.dgv_binaryInputs.Name = "dgv_binaryInputs";
            this.dgv_binaryInputs.Dock = DockStyle.Fill;
            this.dgv_binaryInputs.AllowUserToAddRows = false;
            this.dgv_binaryInputs.AllowUserToDeleteRows = false;
            this.dgv_binaryInputs.RowHeadersVisible = false;
            this.dgv_binaryInputs.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_index", HeaderText = "Input", ReadOnly = true, Width = 60 });
            this.dgv_binaryInputs.Columns.Add(CreateEnumColumn("ch_mode", "Mode", MODES.Select(x => x.ToString())));
            this.dgv_binaryInputs.Columns.Add(CreateEnumColumn("ch_switchMode", "Switch", Enum.GetNames(typeof(DaliBiSwitchMode))));
            this.dgv_binaryInputs.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_level", HeaderText = "Level (%)", Width = 70 });
            this.dgv_binaryInputs.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_scene", HeaderText = "Scene", Width = 60 });
            this.dgv_binaryInputs.Columns.Add(CreateEnumColumn("ch_dimmerMode", "Dimmer", Enum.GetNames(typeof(DaliBiDimmerMode))));
            this.dgv_binaryInputs.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_time", HeaderText = "Step time (ms)", Width = 80 });
            this.dgv_binaryInputs.Columns.Add(CreateEnumColumn("ch_target", "Target", Enum.GetNames(typeof(DaliBiTarget))));
            this.dgv_binaryInputs.Columns.Add(CreateEnumColumn("ch_group", "Group", new string[0]));
            this.dgv_binaryInputs.Columns.Add(CreateEnumColumn("ch_ecg", "ECG", new string[0]));
            this.dgv_binaryInputs.Columns.Add(new DataGridViewCheckBoxColumn { Name = "ch_cyclic", HeaderText = "Cyclic", Width = 50 });
            this.dgv_binaryInputs.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_cyclicTime", HeaderText = "Cyclic time (s)", Width = 80 });
            // 
            // b_save
            // 
            this.b_save.Name = "b_save";
            this.b_save.Text = "Save";
            this.b_save.Click += new EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Text = "Cancel";
            this.b_cancel.Left = 100;
            this.b_cancel.Click += new EventHandler(this.b_cancel_Click);
            // 
            // p_buttons
            // 
            this.p_buttons.Name = "p_buttons";
            this.p_buttons.Dock = DockStyle.Bottom;
            this.p_buttons.Height = 40;
            this.p_buttons.Controls.Add(this.b_save);
            this.p_buttons.Controls.Add(this.b_cancel);
            // 
            // frmDaliBinaryInputs
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 300);
            this.Controls.Add(this.dgv_binaryInputs);
            this.Controls.Add(this.p_buttons);
            this.Name = "frmDaliBinaryInputs";
            this.Text = "Binary inputs";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.frmDaliBinaryInputs_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_binaryInputs)).EndInit();
            this.p_buttons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
