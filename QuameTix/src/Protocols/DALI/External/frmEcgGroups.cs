/*
 * A dialog that lets the user pick which DALI groups an ECG belongs to, and optionally each
 * group's dimming curve. On load it adds one checkbox per group to a panel, plus a combo box
 * beside it when curves are shown. Save walks the panel's controls in order. It rewrites the
 * caller's selection list and the group objects' curves in place before closing with OK.
 */
namespace QuameTix.Protocols.DALI.External
{
    public class frmEcgGroups : MetroFramework.Forms.MetroForm
    {
        protected internal System.ComponentModel.IContainer components;
        private System.Collections.Generic.List<DaliGroup> _groups;
        private bool _showDimmingCurve;

        public System.Collections.Generic.List<int> SelectedGroups { get; set; }

        public frmEcgGroups(System.Collections.Generic.List<int> groupsInECG,
            System.Collections.Generic.List<DaliGroup> groups, bool showDimmingCurve)
        {
            Owner = Program.GetMainForm();
            _groups = groups;
            // The caller's list reference is kept, not copied, so SaveConfiguration's Clear and
            // Add change the caller's list directly.
            SelectedGroups = groupsInECG;
            _showDimmingCurve = showDimmingCurve;
            InitializeComponent();

            JalvirixAnalytics.TrackScreen(Name);
        }

        private void frmECGGroups_Load(object sender, System.EventArgs e)
        {
            var tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            //Add the groups to the panel
            foreach (var group in _groups)
                if (SelectedGroups.Contains(group.Index))
                    AddGroupToPanel(group.Description, true, group.DimmingCurve);
                else
                    AddGroupToPanel(group.Description, false, group.DimmingCurve);

            //Resize the form if showDimmingCurve is true
            if (_showDimmingCurve) Size = new System.Drawing.Size(Size.Width + 100, Size.Height);
        }

        //if showDimmingCurve is true, add a combobox with the dimming curve options in the next column
        private void AddGroupToPanel(string description, bool isChecked,
            DALIDimmingCurve dimmingCurve = DALIDimmingCurve.LOGARITHMIC)
        {
            var check = new MetroFramework.Controls.MetroCheckBox();
            check.Text = description;
            check.Checked = isChecked;
            // The checkbox starts a new row at the next free Y; the combo box reuses that Y, so
            // each group takes exactly one row.
            check.Location = GetNextLocation(p_groups);
            // Taking Count before Add gives sequential tab indexes in insertion order.
            check.TabIndex = p_groups.Controls.Count;
            p_groups.Controls.Add(check);

            if (_showDimmingCurve)
            {
                var combo = new ComboBoxEx();
                combo.Items.AddRange(new object[] { "Logarithmic", "Linear" });
                // The enum's integer value is the item index, so the item order must match the
                // enum's numeric values.
                combo.SelectedIndex = (int)dimmingCurve;
                combo.Location =
                    new System.Drawing.Point(check.Location.X + check.Size.Width, check.Location.Y);
                combo.TabIndex = p_groups.Controls.Count;
                p_groups.Controls.Add(combo);
            }
        }

        private System.Drawing.Point GetNextLocation(System.Windows.Forms.Panel p_external)
        {
            var xPos = 10;
            var yPos = 0;
            foreach (System.Windows.Forms.Control control in p_external.Controls)
                if (yPos < control.Location.Y)
                    yPos = control.Location.Y;

            // For example, with controls at Y 0 and 23 this returns (10, 46); an empty panel
            // returns (10, 0).
            yPos = p_external.Controls.Count == 0 ? yPos : yPos += 23;

            return new System.Drawing.Point(xPos, yPos);
        }


        private void b_save_Click(object sender, System.EventArgs e)
        {
            // Saving runs before DialogResult is set, so the caller sees updated data once the
            // dialog returns OK.
            SaveConfiguration();

            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        // Builds the list of active groups and stores the dimming curves
        private void SaveConfiguration()
        {
            // counter is the position of the current checkbox among checkboxes, which is also its
            // index in _groups. Only positions are added to SelectedGroups, not group.Index.
            SelectedGroups.Clear();
            int counter = 0;
            for (int i = 0; i < p_groups.Controls.Count; i++)
                if (p_groups.Controls[i] is MetroFramework.Controls.MetroCheckBox)
                {
                    if (((MetroFramework.Controls.MetroCheckBox)p_groups.Controls[i]).Checked)
                        SelectedGroups.Add(counter);

                    counter++;
                }
                else if (p_groups.Controls[i] is ComboBoxEx)
                {
                    // The combo follows its checkbox, which already advanced counter. Stepping
                    // back gives that checkbox's group index, e.g. for controls [check, combo,
                    // check, combo], combos update _groups[0] and _groups[1].
                    counter--;
                    var combo = (ComboBoxEx)p_groups.Controls[i];
                    _groups[counter].DimmingCurve = (DALIDimmingCurve)combo.SelectedIndex;
                    counter++;
                }
        }

        private void b_cancel_Click(object sender, System.EventArgs e)
        {
            // Cancel leaves SelectedGroups and the groups' curves untouched.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Most layout, text and sizes come from the form's resource file. p_groups starts empty
        /// and is filled at load.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEcgGroups));
            this.p_manageGroups = new System.Windows.Forms.Panel();
            this.label15 = new JalvirixLabel();
            this.p_groups = new System.Windows.Forms.Panel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.p_manageGroups.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_manageGroups
            // 
            resources.ApplyResources(this.p_manageGroups, "p_manageGroups");
            this.p_manageGroups.Controls.Add(this.label15);
            this.p_manageGroups.Controls.Add(this.p_groups);
            this.p_manageGroups.Controls.Add(this.b_save);
            this.p_manageGroups.Controls.Add(this.b_cancel);
            this.p_manageGroups.Name = "p_manageGroups";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label15.Name = "label15";
            // 
            // p_groups
            // 
            resources.ApplyResources(this.p_groups, "p_groups");
            this.p_groups.Name = "p_groups";
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // frmECGGroups
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_manageGroups);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmEcgGroups";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmECGGroups_Load);
            this.p_manageGroups.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        protected internal System.Windows.Forms.Panel p_manageGroups;
        /// <summary>
        /// The panel whose child order SaveConfiguration depends on: checkboxes and combo boxes in
        /// the order they were added.
        /// </summary>
        protected internal System.Windows.Forms.Panel p_groups;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel label15;
    }
}
