/*
 * Shows a read-only, two-column table of one air unit's extra parameters, keeping only those whose
 * indoor flag matches the unit's own. The constructor stores the unit and builds the controls. The
 * Load handler later reads the stored unit, so the unit has to be set before the form is shown.
 * Load also sets the tab order, the selection colour and a label naming the side.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Protocols.FJ
{
    public class frmAdvancedUnit : MetroFramework.Forms.MetroForm
    {
        public frmAdvancedUnit(FjAirUnit selectedUnit)
        {
            Owner = Program.GetMainForm();
            _airUnit = selectedUnit;
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        /// <summary>
        /// Wired to b_cancel, the form's only button; it closes the form without changing the unit.
        /// </summary>
        private void b_close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private FjAirUnit _airUnit;

        private void frmAdvancedUnit_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();
            SetOEMResources();

            if (_airUnit.IsIndoor)
            {
                l_type.Text = Resources.text_indoor;
            }
            else
            {
                l_type.Text = Resources.text_outdoor;
            }

            // Parameters from the other side are skipped. An empty list, or one with no matching
            // entries, leaves the grid with no rows, and duplicate entries each get their own row.
            foreach (FJAirUnitParam param in _airUnit.ExtraParameters)
            {
                if (param.IsIndoor == _airUnit.IsIndoor)
                {
                    DataGridViewRow listRow = new DataGridViewRow();

                    // Cells are added in name-then-value order so they line up with Column1 and
                    // Column2.
                    DataGridViewCell cell = new DataGridViewTextBoxCell();
                    cell.Value = param.ParamName;
                    listRow.Cells.Add(cell);
                    cell = new DataGridViewTextBoxCell();
                    cell.Value = param.Value;
                    listRow.Cells.Add(cell);

                    dgv_airUnits.Rows.Add(listRow);
                }
            }
        }

        /// <summary>
        /// Runs after InitializeComponent, so these colours replace the designer's
        /// SystemColors.Control selection colour.
        /// </summary>
        private void SetOEMResources()
        {
            dgv_airUnits.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_airUnits.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        #region << Designer >>

        protected internal IContainer components;
        protected internal Panel p_createUnit;
        public DataGridView dgv_airUnits;
        protected internal DataGridViewTextBoxColumn Column1;
        protected internal DataGridViewTextBoxColumn Column2;
        private JalvirixButton b_cancel;
        private JalvirixLabel l_type;
        private JalvirixLabel label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAdvancedUnit));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.p_createUnit = new Panel();
            this.dgv_airUnits = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.label1 = new JalvirixLabel();
            this.b_cancel = new JalvirixButton();
            this.l_type = new JalvirixLabel();
            this.p_createUnit.SuspendLayout();
            ((ISupportInitialize)(this.dgv_airUnits)).BeginInit();
            this.SuspendLayout();
            // 
            // p_createUnit
            // 
            resources.ApplyResources(this.p_createUnit, "p_createUnit");
            this.p_createUnit.Controls.Add(this.dgv_airUnits);
            this.p_createUnit.Controls.Add(this.label1);
            this.p_createUnit.Controls.Add(this.b_cancel);
            this.p_createUnit.Controls.Add(this.l_type);
            this.p_createUnit.Name = "p_createUnit";
            // 
            // dgv_airUnits
            // 
            this.dgv_airUnits.AllowUserToAddRows = false;
            this.dgv_airUnits.AllowUserToDeleteRows = false;
            this.dgv_airUnits.AllowUserToResizeRows = false;
            this.dgv_airUnits.BackgroundColor = Color.White;
            this.dgv_airUnits.BorderStyle = BorderStyle.Fixed3D;
            this.dgv_airUnits.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_airUnits.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgv_airUnits.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dgv_airUnits, "dgv_airUnits");
            this.dgv_airUnits.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Segoe UI", 8F);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle2.SelectionForeColor = Color.Black;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dgv_airUnits.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_airUnits.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgv_airUnits.EnableHeadersVisualStyles = false;
            this.dgv_airUnits.GridColor = SystemColors.ControlLight;
            this.dgv_airUnits.Name = "dgv_airUnits";
            this.dgv_airUnits.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.White;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = Color.Black;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dgv_airUnits.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_airUnits.RowHeadersVisible = false;
            this.dgv_airUnits.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_airUnits.RowTemplate.Height = 25;
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.BackColor = Color.FromArgb(224, 236, 224);
            this.b_cancel.ForeColor = Color.DimGray;
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.UseVisualStyleBackColor = false;
            this.b_cancel.Click += new EventHandler(this.b_close_Click);
            // 
            // l_type
            // 
            resources.ApplyResources(this.l_type, "l_type");
            this.l_type.ForeColor = Color.Black;
            this.l_type.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_type.Name = "l_type";
            // 
            // frmAdvancedUnit
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_createUnit);
            this.KeyPreview = true;
            this.Name = "frmAdvancedUnit";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.Load += new EventHandler(this.frmAdvancedUnit_Load);
            this.p_createUnit.ResumeLayout(false);
            this.p_createUnit.PerformLayout();
            ((ISupportInitialize)(this.dgv_airUnits)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
