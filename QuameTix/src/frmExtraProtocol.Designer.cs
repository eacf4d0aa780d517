using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmExtraProtocol : MetroFramework.Forms.MetroForm
    {
        #region Protected JalvirixForm Fields

        protected internal System.ComponentModel.IContainer components;
        protected internal System.Windows.Forms.Panel p_internalExtra;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn2;

        #endregion

        #region Private SaveDialogForm Fields

        public ComboBoxEx cb_extraType;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel l_extraSelect;

        #endregion

        #region JalvirixForm Utilities

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExtraProtocol));
            p_internalExtra = new System.Windows.Forms.Panel();
            cb_extraType = new ComboBoxEx();
            l_extraSelect = new JalvirixLabel();
            b_save = new JalvirixButton();
            b_cancel = new JalvirixButton();
            dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            p_internalExtra.SuspendLayout();
            SuspendLayout();
            // 
            // p_internalExtra
            // 
            resources.ApplyResources(p_internalExtra, "p_internalExtra");
            p_internalExtra.Controls.Add(cb_extraType);
            p_internalExtra.Controls.Add(l_extraSelect);
            p_internalExtra.Controls.Add(b_save);
            p_internalExtra.Controls.Add(b_cancel);
            p_internalExtra.Name = "p_internalExtra";
            // 
            // cb_extraType
            // 
            cb_extraType.BackColor = System.Drawing.Color.White;
            cb_extraType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            cb_extraType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cb_extraType.DropDownWidth = 134;
            resources.ApplyResources(cb_extraType, "cb_extraType");
            cb_extraType.FormattingEnabled = true;
            cb_extraType.GreyedBackColor = false;
            cb_extraType.Items.AddRange(new object[] {
            resources.GetString("cb_extraType.Items"),
            resources.GetString("cb_extraType.Items1")});
            cb_extraType.Name = "cb_extraType";
            // 
            // l_extraSelect
            // 
            resources.ApplyResources(l_extraSelect, "l_extraSelect");
            l_extraSelect.ForeColor = System.Drawing.Color.Black;
            l_extraSelect.JalvirixStyle = JalvirixLabelStyle.Small;
            l_extraSelect.Name = "l_extraSelect";
            // 
            // b_save
            // 
            resources.ApplyResources(b_save, "b_save");
            b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_save.Name = "b_save";
            b_save.Click += b_save_Click;
            // 
            // b_cancel
            // 
            resources.ApplyResources(b_cancel, "b_cancel");
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Name = "b_cancel";
            b_cancel.Click += b_cancel_Click;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewButtonColumn1
            // 
            dataGridViewButtonColumn1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewButtonColumn2
            // 
            dataGridViewButtonColumn2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            // 
            // frmExtraProtocol
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(p_internalExtra);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmExtraProtocol";
            Resizable = false;
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            ShowMessageCancel = false;
            Load += frmExtraProtocol_Load;
            p_internalExtra.ResumeLayout(false);
            p_internalExtra.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }

}
