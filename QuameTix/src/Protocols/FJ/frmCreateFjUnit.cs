/*
 * Collects a description, circuit number, unit number and indoor/outdoor type, and turns them into
 * a new FjAirUnit for the caller's list. The caller passes its current list and a DefaultAirUnit.
 * The constructor records the list size as UnitIndex, Load fills the defaults from that size, and
 * the outdoor toggle narrows or widens the unit number range. Save rejects a combination already
 * in the list, and otherwise builds NewUnit from the boxes and the default parameters. The form
 * never adds to the list itself; the caller reads NewUnit and UnitIndex after it closes.
 */
using QuameTix.Properties;
using MetroFramework;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Protocols.FJ
{
    public class UnitModifiedEventArgs : EventArgs
    {
        public List<FjAirUnit> airUnits { get; set; }
        public int unitIndex { get; set; }
    }

    /// <summary>
    /// Dialog that builds one manually defined unit. After it closes, NewUnit is null unless Save
    /// passed the duplicate check, and UnitIndex is -1 if the user cancelled.
    /// </summary>
    public class frmCreateFjUnit : MetroForm
    {
        #region << Constructor and private variables >>

        public FjAirUnit NewUnit { get; set; }
        public int UnitIndex { get; set; }

        /// <summary>
        /// Supplies the default parameter array and the helper that patches entries in it, and is
        /// used only by Save.
        /// </summary>
        private DefaultAirUnit defUnit;
        /// <summary>
        /// The caller's list, read for its size and for the duplicate search but never changed by
        /// this form.
        /// </summary>
        private List<FjAirUnit> airUnits;

        private void frmCreateFJUnit_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();

            // The default unit number is the current list size. Until the outdoor option is
            // toggled, the limit is still the designer's maximum of 128.
            nb_unitNo.Value = airUnits.Count;
            // With five units in the list, the box shows 5, the description reads "Unit 5" and
            // UnitIndex is also 5.
            tb_unitDescription.Text = "Unit " + airUnits.Count.ToString();
            SetCustomTooltips();
        }

        /// <summary>
        /// If the form closes without either button being clicked, UnitIndex keeps the list size
        /// and NewUnit stays null.
        /// </summary>
        public frmCreateFjUnit(List<FjAirUnit> _airUnits, DefaultAirUnit _defUnit)
        {
            Owner = Program.GetMainForm();
            this.airUnits = _airUnits;
            // This is the position the new unit takes if the caller appends it to the list. Cancel
            // overwrites it with -1.
            this.UnitIndex = this.airUnits.Count;
            defUnit = _defUnit;
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        private void SetCustomTooltips()
        {
            tt_newUnit.SetToolTip(tb_unitDescription, Resources.tooltip_tb_unitDescription);
            tt_newUnit.SetToolTip(rb_typeIndoor, Resources.tooltip_rb_typeIndoor);
            tt_newUnit.SetToolTip(rb_typeOutdoor, Resources.tooltip_rb_typeIndoor);
            tt_newUnit.SetToolTip(nb_refrigNo, Resources.tooltip_tb_refID);
            tt_newUnit.SetToolTip(nb_unitNo, Resources.tooltip_tb_unitID);
            tt_newUnit.SetToolTip(b_save, Resources.tooltip_b_save);
            tt_newUnit.SetToolTip(b_cancel, Resources.tooltip_b_cancel);
        }

        #endregion

        #region << Control methods >>

        private void b_save_Click(object sender, EventArgs e)
        {
            // A duplicate matches on unit number, circuit number and indoor/outdoor type together,
            // so the same numbers are accepted for the other type. The ids are cast to decimal to
            // compare them with the box values.
            if (airUnits.FindIndex(x => x.UnitID == nb_unitNo.Value
                                        && x.RefrigID == nb_refrigNo.Value
                                        && x.IsIndoor == rb_typeIndoor.Checked
            ) != -1)
            {
                // Example: an existing indoor unit 2 on circuit 1 blocks another indoor 2/1, but
                // an outdoor unit 2 on circuit 1 is accepted.
                MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_airUnitAlreadyExist, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The dialog stays open so the user can change the numbers.
                return;
            }

            NewUnit = new FjAirUnit();
            NewUnit.Description = tb_unitDescription.Text;
            NewUnit.RefrigID = (int)nb_refrigNo.Value;
            NewUnit.UnitID = (int)nb_unitNo.Value;
            NewUnit.IsIndoor = rb_typeIndoor.Checked;
            // Manually created units always start disabled.
            NewUnit.Enabled = false;

            // Defaults must load first. The two updates then overwrite the circuit and unit
            // entries with the chosen numbers, and each call's result replaces the array.
            NewUnit.ExtraParameters = defUnit.LoadDefaultParams();
            NewUnit.ExtraParameters = defUnit.UpdateParamsArray(NewUnit.ExtraParameters, "RCG_REFR", NewUnit.RefrigID);
            NewUnit.ExtraParameters = defUnit.UpdateParamsArray(NewUnit.ExtraParameters, "RCG_UNIT", NewUnit.UnitID);

            NewUnit.IsManual = true;
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Save never touches UnitIndex, so a saved unit keeps the list size as its index.
            UnitIndex = -1;
            Close();
        }

        #endregion

        #region << Other events >>

        /// <summary>
        /// Outdoor units allow unit numbers up to 3. The value is clamped before the limit drops,
        /// so it never sits above the maximum. Switching back to indoor raises the limit to 100,
        /// not the designer's 128.
        /// </summary>
        private void rb_typeOutdoor_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_typeOutdoor.Checked)
            {
                if (nb_unitNo.Value > 3)
                {
                    // Example: unit number 10 with outdoor chosen becomes 3 with a maximum of 3.
                    // Switching back to indoor leaves it at 3 with a maximum of 100.
                    nb_unitNo.Value = 3;
                }
                nb_unitNo.Maximum = 3;
            }
            else
            {
                // This branch runs whenever the outdoor button loses its check, because
                // CheckedChanged fires on both transitions.
                nb_unitNo.Maximum = 100;
            }
        }

        #endregion

        #region << Designer >>

        protected internal IContainer components;
        protected internal Panel p_createUnit;
        private NumericBoxEx nb_unitNo;
        private NumericBoxEx nb_refrigNo;
        protected internal MetroFramework.Components.MetroToolTip tt_newUnit;
        private JalvirixButton b_save;
        private JalvirixRadioButton rb_typeOutdoor;
        private JalvirixRadioButton rb_typeIndoor;
        private JalvirixButton b_cancel;
        private JalvirixLabel label17;
        private JalvirixLabel l_devID;
        private JalvirixLabel label12;
        private JalvirixLabel label10;
        private JalvirixTextBox tb_unitDescription;
        private JalvirixLabel label9;
        private JalvirixLabel label11;

        /// <summary>
        /// The components container is disposed only on an explicit Dispose call, not from a
        /// finalizer. The base form then releases itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and numeric-box initialisation stay suspended until every property is set, so
        /// sizes and maximums apply in one pass. Each control's resource values are applied before
        /// its explicit settings, so those settings take precedence.
        /// </summary>
        protected void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmCreateFjUnit));
            this.p_createUnit = new Panel();
            this.nb_unitNo = new NumericBoxEx();
            this.nb_refrigNo = new NumericBoxEx();
            this.b_save = new JalvirixButton();
            this.rb_typeOutdoor = new JalvirixRadioButton();
            this.rb_typeIndoor = new JalvirixRadioButton();
            this.b_cancel = new JalvirixButton();
            this.label17 = new JalvirixLabel();
            this.l_devID = new JalvirixLabel();
            this.label12 = new JalvirixLabel();
            this.label10 = new JalvirixLabel();
            this.tb_unitDescription = new JalvirixTextBox();
            this.label9 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.tt_newUnit = new MetroFramework.Components.MetroToolTip();
            this.p_createUnit.SuspendLayout();
            ((ISupportInitialize)(this.nb_unitNo)).BeginInit();
            ((ISupportInitialize)(this.nb_refrigNo)).BeginInit();
            this.SuspendLayout();
            // 
            // p_createUnit
            // 
            resources.ApplyResources(this.p_createUnit, "p_createUnit");
            this.p_createUnit.Controls.Add(this.nb_unitNo);
            this.p_createUnit.Controls.Add(this.nb_refrigNo);
            this.p_createUnit.Controls.Add(this.b_save);
            this.p_createUnit.Controls.Add(this.rb_typeOutdoor);
            this.p_createUnit.Controls.Add(this.rb_typeIndoor);
            this.p_createUnit.Controls.Add(this.b_cancel);
            this.p_createUnit.Controls.Add(this.label17);
            this.p_createUnit.Controls.Add(this.l_devID);
            this.p_createUnit.Controls.Add(this.label12);
            this.p_createUnit.Controls.Add(this.label10);
            this.p_createUnit.Controls.Add(this.tb_unitDescription);
            this.p_createUnit.Controls.Add(this.label9);
            this.p_createUnit.Controls.Add(this.label11);
            this.p_createUnit.Name = "p_createUnit";
            // 
            // nb_unitNo
            // 
            resources.ApplyResources(this.nb_unitNo, "nb_unitNo");
            this.nb_unitNo.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_unitNo.Maximum = new decimal(new int[] { 128, 0, 0, 0 });
            this.nb_unitNo.Name = "nb_unitNo";
            // 
            // nb_refrigNo
            // 
            resources.ApplyResources(this.nb_refrigNo, "nb_refrigNo");
            this.nb_refrigNo.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_refrigNo.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.nb_refrigNo.Name = "nb_refrigNo";
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.BackColor = Color.FromArgb(224, 236, 224);
            this.b_save.ForeColor = Color.DimGray;
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.UseVisualStyleBackColor = false;
            this.b_save.Click += new EventHandler(this.b_save_Click);
            // 
            // rb_typeOutdoor
            // 
            resources.ApplyResources(this.rb_typeOutdoor, "rb_typeOutdoor");
            this.rb_typeOutdoor.ForeColor = Color.Black;
            this.rb_typeOutdoor.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_typeOutdoor.Name = "rb_typeOutdoor";
            this.rb_typeOutdoor.CheckedChanged += new EventHandler(this.rb_typeOutdoor_CheckedChanged);
            // 
            // rb_typeIndoor
            // 
            resources.ApplyResources(this.rb_typeIndoor, "rb_typeIndoor");
            this.rb_typeIndoor.Checked = true;
            this.rb_typeIndoor.ForeColor = Color.Black;
            this.rb_typeIndoor.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_typeIndoor.Name = "rb_typeIndoor";
            this.rb_typeIndoor.TabStop = true;
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.BackColor = Color.FromArgb(224, 236, 224);
            this.b_cancel.ForeColor = Color.DimGray;
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.UseVisualStyleBackColor = false;
            this.b_cancel.Click += new EventHandler(this.b_cancel_Click);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = Color.Black;
            this.label17.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label17.Name = "label17";
            // 
            // l_devID
            // 
            resources.ApplyResources(this.l_devID, "l_devID");
            this.l_devID.ForeColor = Color.Black;
            this.l_devID.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_devID.Name = "l_devID";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // tb_unitDescription
            // 
            resources.ApplyResources(this.tb_unitDescription, "tb_unitDescription");
            this.tb_unitDescription.ForeColor = Color.FromArgb(0, 0, 0);
            this.tb_unitDescription.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_unitDescription.Name = "tb_unitDescription";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // tt_newUnit
            // 
            this.tt_newUnit.Style = MetroColorStyle.Teal;
            this.tt_newUnit.StyleManager = null;
            this.tt_newUnit.Theme = MetroThemeStyle.Light;
            // 
            // frmCreateFjUnit
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_createUnit);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCreateFjUnit";
            this.Resizable = false;
            this.ShadowType = MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.frmCreateFJUnit_Load);
            this.p_createUnit.ResumeLayout(false);
            this.p_createUnit.PerformLayout();
            ((ISupportInitialize)(this.nb_unitNo)).EndInit();
            ((ISupportInitialize)(this.nb_refrigNo)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
