namespace QuameTix.Protocols.BAC.Internal
{
    partial class frmMultiStateText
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
            this.tc_tables = new System.Windows.Forms.TabControl();
            this.tp_stateTexts = new System.Windows.Forms.TabPage();
            this.tp_maps = new System.Windows.Forms.TabPage();
            this.dgv_stateText = new System.Windows.Forms.DataGridView();
            this.ch_index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgv_map = new System.Windows.Forms.DataGridView();
            this.ch_mapIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_mapCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ch_mapDefault = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_stateTextButtons = new System.Windows.Forms.Panel();
            this.b_addStateText = new JalvirixButton();
            this.b_deleteStateText = new JalvirixButton();
            this.p_mapButtons = new System.Windows.Forms.Panel();
            this.b_addMap = new JalvirixButton();
            this.b_deleteMap = new JalvirixButton();
            this.p_buttons = new System.Windows.Forms.Panel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.tt_LUT = new MetroFramework.Components.MetroToolTip();
            this.tc_tables.SuspendLayout();
            this.tp_stateTexts.SuspendLayout();
            this.tp_maps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_stateText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_map)).BeginInit();
            this.p_stateTextButtons.SuspendLayout();
            this.p_mapButtons.SuspendLayout();
            this.p_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tc_tables
            // 
            this.tc_tables.Controls.Add(this.tp_stateTexts);
            this.tc_tables.Controls.Add(this.tp_maps);
            this.tc_tables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_tables.Name = "tc_tables";
            // 
            // tp_stateTexts
            // 
            this.tp_stateTexts.Controls.Add(this.dgv_stateText);
            this.tp_stateTexts.Controls.Add(this.p_stateTextButtons);
            this.tp_stateTexts.Name = "tp_stateTexts";
            this.tp_stateTexts.Text = Resources.text_multiStateTexts;
            this.tp_stateTexts.UseVisualStyleBackColor = true;
            // 
            // tp_maps
            // 
            this.tp_maps.Controls.Add(this.dgv_map);
            this.tp_maps.Controls.Add(this.p_mapButtons);
            this.tp_maps.Name = "tp_maps";
            this.tp_maps.Text = Resources.text_mapTables;
            this.tp_maps.UseVisualStyleBackColor = true;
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
            this.ch_count});
            this.dgv_stateText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_stateText.MultiSelect = false;
            this.dgv_stateText.Name = "dgv_stateText";
            this.dgv_stateText.RowHeadersVisible = false;
            this.dgv_stateText.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_stateText_CellEndEdit);
            // 
            // ch_index
            // 
            this.ch_index.HeaderText = Properties.Resources.bacnet_index;
            this.ch_index.Name = "ch_index";
            this.ch_index.ReadOnly = true;
            this.ch_index.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ch_index.Width = 50;
            // 
            // ch_count
            // 
            this.ch_count.HeaderText = Properties.Resources.bacnet_numStates;
            this.ch_count.Name = "ch_count";
            this.ch_count.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ch_count.Width = 70;
            // 
            // dgv_map
            // 
            this.dgv_map.AllowUserToAddRows = false;
            this.dgv_map.AllowUserToDeleteRows = false;
            this.dgv_map.AllowUserToResizeRows = false;
            this.dgv_map.BackgroundColor = System.Drawing.Color.White;
            this.dgv_map.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_map.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ch_mapIndex,
            this.ch_mapCount,
            this.ch_mapDefault});
            this.dgv_map.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_map.MultiSelect = false;
            this.dgv_map.Name = "dgv_map";
            this.dgv_map.RowHeadersVisible = false;
            this.dgv_map.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_map_CellEndEdit);
            // 
            // ch_mapIndex
            // 
            this.ch_mapIndex.HeaderText = Properties.Resources.bacnet_index;
            this.ch_mapIndex.Name = "ch_mapIndex";
            this.ch_mapIndex.ReadOnly = true;
            this.ch_mapIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ch_mapIndex.Width = 50;
            // 
            // ch_mapCount
            // 
            this.ch_mapCount.HeaderText = Properties.Resources.bacnet_numStates;
            this.ch_mapCount.Name = "ch_mapCount";
            this.ch_mapCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ch_mapCount.Width = 70;
            // 
            // ch_mapDefault
            // 
            this.ch_mapDefault.HeaderText = Resources.text_defaultStates;
            this.ch_mapDefault.Name = "ch_mapDefault";
            this.ch_mapDefault.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ch_mapDefault.Width = 80;
            // 
            // p_stateTextButtons
            // 
            this.p_stateTextButtons.Controls.Add(this.b_addStateText);
            this.p_stateTextButtons.Controls.Add(this.b_deleteStateText);
            this.p_stateTextButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_stateTextButtons.Height = 36;
            this.p_stateTextButtons.Name = "p_stateTextButtons";
            // 
            // b_addStateText
            // 
            this.b_addStateText.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addStateText.Location = new System.Drawing.Point(4, 4);
            this.b_addStateText.Name = "b_addStateText";
            this.b_addStateText.Size = new System.Drawing.Size(90, 28);
            this.b_addStateText.Text = Resources.text_add;
            this.b_addStateText.Click += new System.EventHandler(this.b_addStateText_Click);
            // 
            // b_deleteStateText
            // 
            this.b_deleteStateText.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_deleteStateText.Location = new System.Drawing.Point(100, 4);
            this.b_deleteStateText.Name = "b_deleteStateText";
            this.b_deleteStateText.Size = new System.Drawing.Size(90, 28);
            this.b_deleteStateText.Text = Resources.text_delete;
            this.b_deleteStateText.Click += new System.EventHandler(this.b_deleteStateText_Click);
            // 
            // p_mapButtons
            // 
            this.p_mapButtons.Controls.Add(this.b_addMap);
            this.p_mapButtons.Controls.Add(this.b_deleteMap);
            this.p_mapButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_mapButtons.Height = 36;
            this.p_mapButtons.Name = "p_mapButtons";
            // 
            // b_addMap
            // 
            this.b_addMap.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addMap.Location = new System.Drawing.Point(4, 4);
            this.b_addMap.Name = "b_addMap";
            this.b_addMap.Size = new System.Drawing.Size(90, 28);
            this.b_addMap.Text = Resources.text_add;
            this.b_addMap.Click += new System.EventHandler(this.b_addMap_Click);
            // 
            // b_deleteMap
            // 
            this.b_deleteMap.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_deleteMap.Location = new System.Drawing.Point(100, 4);
            this.b_deleteMap.Name = "b_deleteMap";
            this.b_deleteMap.Size = new System.Drawing.Size(90, 28);
            this.b_deleteMap.Text = Resources.text_delete;
            this.b_deleteMap.Click += new System.EventHandler(this.b_deleteMap_Click);
            // 
            // p_buttons
            // 
            this.p_buttons.Controls.Add(this.b_save);
            this.p_buttons.Controls.Add(this.b_cancel);
            this.p_buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_buttons.Height = 40;
            this.p_buttons.Name = "p_buttons";
            // 
            // b_save
            // 
            this.b_save.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Location = new System.Drawing.Point(490, 6);
            this.b_save.Name = "b_save";
            this.b_save.Size = new System.Drawing.Size(90, 28);
            this.b_save.Text = Resources.text_save;
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            this.b_cancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Location = new System.Drawing.Point(586, 6);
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
            // frmMultiStateText
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(700, 420);
            this.ControlBox = false;
            this.Controls.Add(this.tc_tables);
            this.Controls.Add(this.p_buttons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMultiStateText";
            this.ShowInTaskbar = false;
            this.Text = Resources.text_multiStateTexts;
            this.Load += new System.EventHandler(this.frmMultiStateText_Load);
            this.tc_tables.ResumeLayout(false);
            this.tp_stateTexts.ResumeLayout(false);
            this.tp_maps.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_stateText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_map)).EndInit();
            this.p_stateTextButtons.ResumeLayout(false);
            this.p_mapButtons.ResumeLayout(false);
            this.p_buttons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected internal System.Windows.Forms.TabControl tc_tables;
        protected internal System.Windows.Forms.TabPage tp_stateTexts;
        protected internal System.Windows.Forms.TabPage tp_maps;
        public System.Windows.Forms.DataGridView dgv_stateText;
        public System.Windows.Forms.DataGridView dgv_map;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_index;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_count;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_mapIndex;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_mapCount;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn ch_mapDefault;
        protected internal System.Windows.Forms.Panel p_stateTextButtons;
        protected internal System.Windows.Forms.Panel p_mapButtons;
        protected internal System.Windows.Forms.Panel p_buttons;
        protected internal MetroFramework.Components.MetroToolTip tt_LUT;
        private JalvirixButton b_addStateText;
        private JalvirixButton b_deleteStateText;
        private JalvirixButton b_addMap;
        private JalvirixButton b_deleteMap;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
    }
}
