using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Forms.EnergyMeters
{
    /// <summary>
    /// Dialog opened from a meter assignment row to choose which units (groups for ME) of the
    /// assignment's line or refrigerant system the meter measures. The choice is returned in
    /// SelectedIndexes when the dialog closes with OK.
    /// </summary>
    public class frmIndoorUnitSelector : MetroFramework.Forms.MetroForm
    {
        private readonly List<int> _availableUnits;
        private readonly External_Protocol _externalProtocol;

        /// <summary>
        /// Units chosen, in the order they are listed.
        /// </summary>
        public List<int> SelectedIndexes { get; private set; }

        /// <param name="meterIndex">Meter the assignment belongs to (shown in the title).</param>
        /// <param name="availableUnits">Units available per line or refrigerant system.</param>
        /// <param name="selectedUnits">Units assigned now; they start checked.</param>
        /// <param name="line">Line or refrigerant system position into availableUnits.</param>
        /// <param name="externalProtocol">Protocol of the units, for their names.</param>
        /// <param name="refrigerantId">Refrigerant system shown in the title (FUJITSU), -1 for none.</param>
        public frmIndoorUnitSelector(int meterIndex, List<List<int>> availableUnits, List<int> selectedUnits, int line, External_Protocol externalProtocol, int refrigerantId = -1)
        {
            _externalProtocol = externalProtocol;
            _availableUnits = (availableUnits != null && line >= 0 && line < availableUnits.Count) ? availableUnits[line].ToList() : new List<int>();
            SelectedIndexes = selectedUnits == null ? new List<int>() : selectedUnits.ToList();

            InitializeComponent();

            Text = "Meter " + (meterIndex + 1) + (refrigerantId != -1 ? " - Ref. System " + refrigerantId : "");
            foreach (int unit in _availableUnits)
            {
                clb_units.Items.Add(GetUnitName(unit), SelectedIndexes.Contains(unit));
            }
        }

        private string GetUnitName(int unit)
        {
            return (_externalProtocol == External_Protocol.ME ? "G" : "Unit ") + (unit + 1);
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            SelectedIndexes = new List<int>();
            for (int i = 0; i < _availableUnits.Count; i++)
            {
                if (clb_units.GetItemChecked(i))
                {
                    SelectedIndexes.Add(_availableUnits[i]);
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #region << Designer >>

        private System.ComponentModel.IContainer components = null;
        private CheckedListBox clb_units;
        private Panel p_buttons;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;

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
            this.clb_units = new CheckedListBox();
            this.p_buttons = new Panel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.p_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // clb_units
            // 
            this.clb_units.CheckOnClick = true;
            this.clb_units.Dock = DockStyle.Fill;
            this.clb_units.MultiColumn = true;
            this.clb_units.Name = "clb_units";
            // 
            // p_buttons
            // 
            this.p_buttons.Controls.Add(this.b_save);
            this.p_buttons.Controls.Add(this.b_cancel);
            this.p_buttons.Dock = DockStyle.Bottom;
            this.p_buttons.Height = 40;
            this.p_buttons.Name = "p_buttons";
            // 
            // b_save
            // 
            this.b_save.Location = new Point(120, 7);
            this.b_save.Name = "b_save";
            this.b_save.Size = new Size(90, 26);
            this.b_save.Text = "Save";
            this.b_save.Click += new EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            this.b_cancel.Location = new Point(220, 7);
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Size = new Size(90, 26);
            this.b_cancel.Text = "Cancel";
            this.b_cancel.Click += new EventHandler(this.b_cancel_Click);
            // 
            // frmIndoorUnitSelector
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(330, 320);
            this.Controls.Add(this.clb_units);
            this.Controls.Add(this.p_buttons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIndoorUnitSelector";
            this.ShowInTaskbar = false;
            this.p_buttons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
