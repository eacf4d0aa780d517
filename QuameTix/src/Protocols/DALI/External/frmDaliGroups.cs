/*
 * Lets the user edit a port's groups and assign ECGs to them, in two grids: one row per group
 * above, and one row per ECG with a check box per group below. The constructor builds Groups and
 * EcgList from the caller's data, the load handler fills both grids from them, and Save writes the
 * grid contents back into those two lists. The dimming curve is shown and read only when RT
 * features are enabled. Save has no checks and always closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    /// <summary>
    /// Manages the groups of a port: their description, whether they are enabled, their dimming
    /// curve (with the RT features) and which ECGs belong to each one. The dialog works on copies:
    /// Groups and EcgList hold the result when it closes with OK.
    /// </summary>
    public class frmDaliGroups : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Column positions in dgv_groups, in the order InitializeComponent adds them.
        /// </summary>
        private const int COL_GROUP_INDEX = 0;
        private const int COL_GROUP_ENABLED = 1;
        private const int COL_GROUP_DESCRIPTION = 2;
        private const int COL_GROUP_CURVE = 3;

        /// <summary>
        /// In the membership grid the first column is the ECG and one check box column per group
        /// follows.
        /// </summary>
        private const int COL_MEMBER_FIRST_GROUP = 1;

        /// <summary>
        /// When false the curve column is hidden at load and Save leaves each group's DimmingCurve
        /// as it was.
        /// </summary>
        private readonly bool _enableRtFeatures;

        public List<DaliGroup> Groups { get; private set; }

        public List<DaliEcg> EcgList { get; private set; }

        protected internal System.ComponentModel.IContainer components;
        private Panel p_buttons;
        private SplitContainer sc_groups;
        private DataGridView dgv_groups;
        private DataGridView dgv_membership;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;

        public frmDaliGroups(List<DaliEcg> ecgList, List<DaliGroup> groups, bool enableRtFeatures)
        {
            _enableRtFeatures = enableRtFeatures;
            Groups = groups.Select(x => new DaliGroup(x)).ToList();
            EcgList = new List<DaliEcg>();
            foreach (DaliEcg ecg in ecgList)
            {
                DaliEcg copy = new DaliEcg(ecg);
                // The copy gets its own group list, so editing it leaves the caller's ECG alone.
                copy.Groups = new List<int>(ecg.Groups);
                EcgList.Add(copy);
            }

            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void frmDaliGroups_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            dgv_groups.Columns[COL_GROUP_CURVE].Visible = _enableRtFeatures;
            foreach (DaliGroup group in Groups)
            {
                // Any curve other than LINEAR is shown as "Logarithmic", and Save turns any text
                // other than "Linear" into LOGARITHMIC.
                dgv_groups.Rows.Add(group.Index.ToString(), group.Enabled, group.Description,
                    group.DimmingCurve == DALIDimmingCurve.LINEAR ? "Linear" : "Logarithmic");
            }

            // One check box column per group, in the order of Groups, so the column at
            // COL_MEMBER_FIRST_GROUP + i belongs to Groups[i].
            foreach (DaliGroup group in Groups)
            {
                DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn
                {
                    Name = "g" + group.Index,
                    HeaderText = group.Index.ToString(),
                    ToolTipText = group.Description,
                    Width = 30
                };
                dgv_membership.Columns.Add(column);
            }
            foreach (DaliEcg ecg in EcgList)
            {
                DataGridViewRow row = new DataGridViewRow();
                row.CreateCells(dgv_membership);
                row.Cells[0].Value = ecg.Description;
                for (int i = 0; i < Groups.Count; i++)
                {
                    // Ticks compare group indexes, not positions: with groups of index 0, 3 and 5
                    // and an ECG in group 3, only the cell at column 2 is ticked.
                    row.Cells[COL_MEMBER_FIRST_GROUP + i].Value = ecg.Groups.Contains(Groups[i].Index);
                }
                dgv_membership.Rows.Add(row);
            }
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // Both grids are committed so a box ticked or a text typed just before clicking Save
            // is counted.
            dgv_groups.EndEdit();
            dgv_membership.EndEdit();

            // Rows of dgv_groups and dgv_membership follow Groups and EcgList one to one, since
            // load filled them in that order and neither grid lets the user add or remove rows.
            for (int i = 0; i < Groups.Count; i++)
            {
                DataGridViewRow row = dgv_groups.Rows[i];
                // A new object for each group, so the caller can compare the result with the
                // groups it passed in.
                DaliGroup group = new DaliGroup(Groups[i])
                {
                    Enabled = Convert.ToBoolean(row.Cells[COL_GROUP_ENABLED].Value),
                    Description = Convert.ToString(row.Cells[COL_GROUP_DESCRIPTION].Value) ?? ""
                };
                if (_enableRtFeatures)
                {
                    group.DimmingCurve = Convert.ToString(row.Cells[COL_GROUP_CURVE].Value) == "Linear" ? DALIDimmingCurve.LINEAR : DALIDimmingCurve.LOGARITHMIC;
                }
                Groups[i] = group;
            }

            for (int i = 0; i < EcgList.Count; i++)
            {
                // Each ECG's group list is rebuilt from the ticked boxes in the order of Groups,
                // so an index the ECG held that matches no group is dropped.
                List<int> ecgGroups = new List<int>();
                for (int j = 0; j < Groups.Count; j++)
                {
                    if (Convert.ToBoolean(dgv_membership.Rows[i].Cells[COL_MEMBER_FIRST_GROUP + j].Value))
                    {
                        ecgGroups.Add(Groups[j].Index);
                    }
                }
                EcgList[i].Groups = ecgGroups;
            }

            DialogResult = DialogResult.OK;
            Close();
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.p_buttons = new Panel();
            this.sc_groups = new SplitContainer();
            this.dgv_groups = new DataGridView();
            this.dgv_membership = new DataGridView();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_groups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_membership)).BeginInit();
            this.sc_groups.Panel1.SuspendLayout();
            this.sc_groups.Panel2.SuspendLayout();
            this.sc_groups.SuspendLayout();
            this.p_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_groups
            // 
            this.dgv_groups.Name = "dgv_groups";
            this.dgv_groups.Dock = DockStyle.Fill;
            this.dgv_groups.AllowUserToAddRows = false;
            this.dgv_groups.AllowUserToDeleteRows = false;
            this.dgv_groups.RowHeadersVisible = false;
            this.dgv_groups.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_index", HeaderText = "Group", ReadOnly = true, Width = 50 });
            this.dgv_groups.Columns.Add(new DataGridViewCheckBoxColumn { Name = "ch_enabled", HeaderText = Resources.cell_enableG, Width = 60 });
            this.dgv_groups.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_description", HeaderText = "Description", Width = 200 });
            DataGridViewComboBoxColumn curveColumn = new DataGridViewComboBoxColumn { Name = "ch_dimmingCurve", HeaderText = Resources.cell_dimmingCurve, Width = 120 };
            curveColumn.Items.AddRange("Logarithmic", "Linear");
            this.dgv_groups.Columns.Add(curveColumn);
            // 
            // dgv_membership
            // 
            this.dgv_membership.Name = "dgv_membership";
            this.dgv_membership.Dock = DockStyle.Fill;
            this.dgv_membership.AllowUserToAddRows = false;
            this.dgv_membership.AllowUserToDeleteRows = false;
            this.dgv_membership.RowHeadersVisible = false;
            this.dgv_membership.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_ecg", HeaderText = "ECG", ReadOnly = true, Width = 150 });
            // 
            // sc_groups
            // 
            this.sc_groups.Name = "sc_groups";
            this.sc_groups.Dock = DockStyle.Fill;
            this.sc_groups.Orientation = Orientation.Horizontal;
            this.sc_groups.Panel1.Controls.Add(this.dgv_groups);
            this.sc_groups.Panel2.Controls.Add(this.dgv_membership);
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
            // frmDaliGroups
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 600);
            this.Controls.Add(this.sc_groups);
            this.Controls.Add(this.p_buttons);
            this.Name = "frmDaliGroups";
            this.Text = "Groups";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.frmDaliGroups_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_groups)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_membership)).EndInit();
            this.sc_groups.Panel1.ResumeLayout(false);
            this.sc_groups.Panel2.ResumeLayout(false);
            this.sc_groups.ResumeLayout(false);
            this.p_buttons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
