namespace QuameTix.Protocols.BAC.Internal
{
    partial class frmBinaryStateSelector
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
            this.dgv_stateText = new System.Windows.Forms.DataGridView();
            this.ch_index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_activeText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_inactiveText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_buttons = new System.Windows.Forms.Panel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.rb_emptyLUT = new JalvirixRadioButton();
            this.tt_LUT = new MetroFramework.Components.MetroToolTip();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_stateText)).BeginInit();
            this.p_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_stateText
            // 
            this.dgv_stateText.AllowUserToAddRows = false;
            this.dgv_stateText.AllowUserToDeleteRows = false;
            this.dgv_stateText.AllowUserToResizeRows = false;
            this.dgv_stateText.BackgroundColor = System.Drawing.Color.White;
            this.dgv_stateText.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_stateText.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ch_index,
            this.ch_activeText,
            this.ch_inactiveText});
            this.dgv_stateText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_stateText.MultiSelect = false;
            this.dgv_stateText.Name = "dgv_stateText";
            this.dgv_stateText.ReadOnly = true;
            this.dgv_stateText.RowHeadersVisible = false;
            this.dgv_stateText.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_stateText.SelectionChanged += new System.EventHandler(this.dgv_stateText_SelectionChanged);
            this.dgv_stateText.DoubleClick += new System.EventHandler(this.dgv_stateText_DoubleClick);
            // 
            // ch_index
            // 
            this.ch_index.HeaderText = Properties.Resources.bacnet_index;
            this.ch_index.Name = "ch_index";
            this.ch_index.ReadOnly = true;
            this.ch_index.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ch_index.Width = 50;
            // 
            // ch_activeText
            // 
            this.ch_activeText.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ch_activeText.HeaderText = Resources.col_activeText;
            this.ch_activeText.Name = "ch_activeText";
            this.ch_activeText.ReadOnly = true;
            this.ch_activeText.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ch_inactiveText
            // 
            this.ch_inactiveText.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ch_inactiveText.HeaderText = Resources.col_inactiveText;
            this.ch_inactiveText.Name = "ch_inactiveText";
            this.ch_inactiveText.ReadOnly = true;
            this.ch_inactiveText.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // p_buttons
            // 
            this.p_buttons.Controls.Add(this.rb_emptyLUT);
            this.p_buttons.Controls.Add(this.b_save);
            this.p_buttons.Controls.Add(this.b_cancel);
            this.p_buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_buttons.Height = 40;
            this.p_buttons.Name = "p_buttons";
            // 
            // rb_emptyLUT
            // 
            this.rb_emptyLUT.AutoSize = true;
            this.rb_emptyLUT.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_emptyLUT.Location = new System.Drawing.Point(5, 10);
            this.rb_emptyLUT.Name = "rb_emptyLUT";
            this.rb_emptyLUT.Text = Resources.text_noStateText;
            this.rb_emptyLUT.CheckedChanged += new System.EventHandler(this.rb_emptyLUT_CheckedChanged);
            // 
            // b_save
            // 
            this.b_save.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Location = new System.Drawing.Point(250, 6);
            this.b_save.Name = "b_save";
            this.b_save.Size = new System.Drawing.Size(90, 28);
            this.b_save.Text = Resources.text_save;
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            this.b_cancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Location = new System.Drawing.Point(346, 6);
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Size = new System.Drawing.Size(90, 28);
            this.b_cancel.Text = Resources.text_cancel;
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // tt_LUT
            // 
            this.tt_LUT.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_LUT.StyleManager = null;
            this.tt_LUT.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmBinaryStateSelector
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(460, 320);
            this.ControlBox = false;
            this.Controls.Add(this.dgv_stateText);
            this.Controls.Add(this.p_buttons);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBinaryStateSelector";
            this.Resizable = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = Resources.text_binaryStateSelect;
            this.Load += new System.EventHandler(this.frmBinaryStateSelector_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_stateText)).EndInit();
            this.p_buttons.ResumeLayout(false);
            this.p_buttons.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.DataGridView dgv_stateText;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_index;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_activeText;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_inactiveText;
        protected internal System.Windows.Forms.Panel p_buttons;
        protected internal MetroFramework.Components.MetroToolTip tt_LUT;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixRadioButton rb_emptyLUT;
    }
}
