namespace QuameTix.Protocols.BAC.Internal
{
    partial class frmTrendLogObjectSelect
    {
        protected internal System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgv_objects = new System.Windows.Forms.DataGridView();
            this.ch_selected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ch_index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_instance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_buttons = new System.Windows.Forms.Panel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.tt_select = new MetroFramework.Components.MetroToolTip();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_objects)).BeginInit();
            this.p_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_objects
            // 
            this.dgv_objects.AllowUserToAddRows = false;
            this.dgv_objects.AllowUserToDeleteRows = false;
            this.dgv_objects.AllowUserToResizeRows = false;
            this.dgv_objects.BackgroundColor = System.Drawing.Color.White;
            this.dgv_objects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_objects.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ch_selected,
            this.ch_index,
            this.ch_name,
            this.ch_type,
            this.ch_instance});
            this.dgv_objects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_objects.Name = "dgv_objects";
            this.dgv_objects.RowHeadersVisible = false;
            this.dgv_objects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_objects.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_objects_CurrentCellDirtyStateChanged);
            // 
            // ch_selected
            // 
            this.ch_selected.HeaderText = "";
            this.ch_selected.Name = "ch_selected";
            this.ch_selected.Width = 30;
            // 
            // ch_index
            // 
            this.ch_index.HeaderText = Properties.Resources.bacnet_index;
            this.ch_index.Name = "ch_index";
            this.ch_index.ReadOnly = true;
            this.ch_index.Width = 50;
            // 
            // ch_name
            // 
            this.ch_name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ch_name.HeaderText = Properties.Resources.bacnet_name;
            this.ch_name.Name = "ch_name";
            this.ch_name.ReadOnly = true;
            // 
            // ch_type
            // 
            this.ch_type.HeaderText = Properties.Resources.bacnet_type;
            this.ch_type.Name = "ch_type";
            this.ch_type.ReadOnly = true;
            this.ch_type.Width = 70;
            // 
            // ch_instance
            // 
            this.ch_instance.HeaderText = Properties.Resources.bacnet_instance;
            this.ch_instance.Name = "ch_instance";
            this.ch_instance.ReadOnly = true;
            this.ch_instance.Width = 80;
            // 
            // p_buttons
            // 
            this.p_buttons.Controls.Add(this.b_save);
            this.p_buttons.Controls.Add(this.b_cancel);
            this.p_buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_buttons.Size = new System.Drawing.Size(580, 40);
            this.p_buttons.Name = "p_buttons";
            // 
            // b_save
            // 
            this.b_save.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Location = new System.Drawing.Point(370, 6);
            this.b_save.Name = "b_save";
            this.b_save.Size = new System.Drawing.Size(90, 28);
            this.b_save.Text = Resources.text_save;
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            this.b_cancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Location = new System.Drawing.Point(466, 6);
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Size = new System.Drawing.Size(90, 28);
            this.b_cancel.Text = Resources.text_cancel;
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // tt_select
            // 
            this.tt_select.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_select.StyleManager = null;
            this.tt_select.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmTrendLogObjectSelect
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(580, 420);
            this.ControlBox = false;
            this.Controls.Add(this.dgv_objects);
            this.Controls.Add(this.p_buttons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTrendLogObjectSelect";
            this.ShowInTaskbar = false;
            this.Text = Resources.text_objectSelect;
            this.Load += new System.EventHandler(this.frmTrendLogObjectSelect_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_objects)).EndInit();
            this.p_buttons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.DataGridView dgv_objects;
        protected internal System.Windows.Forms.DataGridViewCheckBoxColumn ch_selected;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_index;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_name;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_type;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_instance;
        protected internal System.Windows.Forms.Panel p_buttons;
        protected internal MetroFramework.Components.MetroToolTip tt_select;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
    }
}
