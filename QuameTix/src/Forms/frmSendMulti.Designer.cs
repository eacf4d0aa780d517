namespace QuameTix.Forms
{
    partial class frmSendMulti
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSendMulti));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgv_sendReceive = new System.Windows.Forms.DataGridView();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.col_status = new DataGridViewProgressColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tt_sendReceive = new MetroFramework.Components.MetroToolTip();
            this.p_status = new System.Windows.Forms.Panel();
            this.pb_checkSending = new System.Windows.Forms.PictureBox();
            this.pb_checkGeneration = new System.Windows.Forms.PictureBox();
            this.pb_checkProject = new System.Windows.Forms.PictureBox();
            this.pb_checkConnected = new System.Windows.Forms.PictureBox();
            this.l_checkSending = new JalvirixLabel();
            this.l_bytesSent = new JalvirixLabel();
            this.l_checkGeneration = new JalvirixLabel();
            this.l_transfering = new JalvirixLabel();
            this.l_checkProject = new JalvirixLabel();
            this.l_checkConnected = new JalvirixLabel();
            this.pb_transferXBL = new MetroFramework.Controls.MetroProgressBar();
            this.label6 = new JalvirixLabel();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewProgressColumn1 = new DataGridViewProgressColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_sendReceive)).BeginInit();
            this.p_status.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkSending)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkGeneration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkProject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkConnected)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv_sendReceive
            // 
            resources.ApplyResources(this.dgv_sendReceive, "dgv_sendReceive");
            this.dgv_sendReceive.AllowUserToAddRows = false;
            this.dgv_sendReceive.AllowUserToDeleteRows = false;
            this.dgv_sendReceive.AllowUserToResizeRows = false;
            this.dgv_sendReceive.BackgroundColor = System.Drawing.Color.White;
            this.dgv_sendReceive.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_sendReceive.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_sendReceive.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_sendReceive.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_sendReceive.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column3,
            this.Column4,
            this.Column5,
            this.Column6,
            this.dataGridViewTextBoxColumn2,
            this.Column7,
            this.Column8,
            this.Column9,
            this.Column2,
            this.Column1,
            this.col_status});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_sendReceive.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_sendReceive.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_sendReceive.EnableHeadersVisualStyles = false;
            this.dgv_sendReceive.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_sendReceive.Name = "dgv_sendReceive";
            this.dgv_sendReceive.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_sendReceive.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_sendReceive.RowHeadersVisible = false;
            this.dgv_sendReceive.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_sendReceive.RowTemplate.Height = 25;
            this.tt_sendReceive.SetToolTip(this.dgv_sendReceive, resources.GetString("dgv_sendReceive.ToolTip"));
            this.dgv_sendReceive.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_sendReceive_CellContentClick);
            this.dgv_sendReceive.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_sendReceive_KeyDown);
            // 
            // Column3
            // 
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // Column4
            // 
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // Column5
            // 
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            // 
            // Column6
            // 
            resources.ApplyResources(this.Column6, "Column6");
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Column7
            // 
            resources.ApplyResources(this.Column7, "Column7");
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            // 
            // Column8
            // 
            resources.ApplyResources(this.Column8, "Column8");
            this.Column8.Name = "Column8";
            this.Column8.ReadOnly = true;
            // 
            // Column9
            // 
            resources.ApplyResources(this.Column9, "Column9");
            this.Column9.Name = "Column9";
            this.Column9.ReadOnly = true;
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            // 
            // col_status
            // 
            this.col_status.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.col_status, "col_status");
            this.col_status.Name = "col_status";
            this.col_status.ReadOnly = true;
            this.col_status.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.col_status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            this.panel3.Name = "panel3";
            this.tt_sendReceive.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // tt_sendReceive
            // 
            this.tt_sendReceive.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_sendReceive.StyleManager = null;
            this.tt_sendReceive.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_status
            // 
            resources.ApplyResources(this.p_status, "p_status");
            this.p_status.Controls.Add(this.pb_checkSending);
            this.p_status.Controls.Add(this.pb_checkGeneration);
            this.p_status.Controls.Add(this.pb_checkProject);
            this.p_status.Controls.Add(this.pb_checkConnected);
            this.p_status.Controls.Add(this.l_checkSending);
            this.p_status.Controls.Add(this.l_bytesSent);
            this.p_status.Controls.Add(this.l_checkGeneration);
            this.p_status.Controls.Add(this.l_transfering);
            this.p_status.Controls.Add(this.l_checkProject);
            this.p_status.Controls.Add(this.l_checkConnected);
            this.p_status.Controls.Add(this.pb_transferXBL);
            this.p_status.Name = "p_status";
            this.tt_sendReceive.SetToolTip(this.p_status, resources.GetString("p_status.ToolTip"));
            // 
            // pb_checkSending
            // 
            resources.ApplyResources(this.pb_checkSending, "pb_checkSending");
            this.pb_checkSending.Name = "pb_checkSending";
            this.pb_checkSending.TabStop = false;
            this.tt_sendReceive.SetToolTip(this.pb_checkSending, resources.GetString("pb_checkSending.ToolTip"));
            // 
            // pb_checkGeneration
            // 
            resources.ApplyResources(this.pb_checkGeneration, "pb_checkGeneration");
            this.pb_checkGeneration.Name = "pb_checkGeneration";
            this.pb_checkGeneration.TabStop = false;
            this.tt_sendReceive.SetToolTip(this.pb_checkGeneration, resources.GetString("pb_checkGeneration.ToolTip"));
            // 
            // pb_checkProject
            // 
            resources.ApplyResources(this.pb_checkProject, "pb_checkProject");
            this.pb_checkProject.Name = "pb_checkProject";
            this.pb_checkProject.TabStop = false;
            this.tt_sendReceive.SetToolTip(this.pb_checkProject, resources.GetString("pb_checkProject.ToolTip"));
            // 
            // pb_checkConnected
            // 
            resources.ApplyResources(this.pb_checkConnected, "pb_checkConnected");
            this.pb_checkConnected.Name = "pb_checkConnected";
            this.pb_checkConnected.TabStop = false;
            this.tt_sendReceive.SetToolTip(this.pb_checkConnected, resources.GetString("pb_checkConnected.ToolTip"));
            // 
            // l_checkSending
            // 
            resources.ApplyResources(this.l_checkSending, "l_checkSending");
            this.l_checkSending.ForeColor = System.Drawing.Color.Black;
            this.l_checkSending.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_checkSending.Name = "l_checkSending";
            this.tt_sendReceive.SetToolTip(this.l_checkSending, resources.GetString("l_checkSending.ToolTip"));
            // 
            // l_bytesSent
            // 
            resources.ApplyResources(this.l_bytesSent, "l_bytesSent");
            this.l_bytesSent.ForeColor = System.Drawing.Color.Black;
            this.l_bytesSent.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_bytesSent.Name = "l_bytesSent";
            this.tt_sendReceive.SetToolTip(this.l_bytesSent, resources.GetString("l_bytesSent.ToolTip"));
            // 
            // l_checkGeneration
            // 
            resources.ApplyResources(this.l_checkGeneration, "l_checkGeneration");
            this.l_checkGeneration.ForeColor = System.Drawing.Color.Black;
            this.l_checkGeneration.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_checkGeneration.Name = "l_checkGeneration";
            this.tt_sendReceive.SetToolTip(this.l_checkGeneration, resources.GetString("l_checkGeneration.ToolTip"));
            // 
            // l_transfering
            // 
            resources.ApplyResources(this.l_transfering, "l_transfering");
            this.l_transfering.ForeColor = System.Drawing.Color.Black;
            this.l_transfering.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_transfering.Name = "l_transfering";
            this.tt_sendReceive.SetToolTip(this.l_transfering, resources.GetString("l_transfering.ToolTip"));
            // 
            // l_checkProject
            // 
            resources.ApplyResources(this.l_checkProject, "l_checkProject");
            this.l_checkProject.ForeColor = System.Drawing.Color.Black;
            this.l_checkProject.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_checkProject.Name = "l_checkProject";
            this.tt_sendReceive.SetToolTip(this.l_checkProject, resources.GetString("l_checkProject.ToolTip"));
            // 
            // l_checkConnected
            // 
            resources.ApplyResources(this.l_checkConnected, "l_checkConnected");
            this.l_checkConnected.ForeColor = System.Drawing.Color.Black;
            this.l_checkConnected.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_checkConnected.Name = "l_checkConnected";
            this.tt_sendReceive.SetToolTip(this.l_checkConnected, resources.GetString("l_checkConnected.ToolTip"));
            // 
            // pb_transferXBL
            // 
            resources.ApplyResources(this.pb_transferXBL, "pb_transferXBL");
            this.pb_transferXBL.Name = "pb_transferXBL";
            this.tt_sendReceive.SetToolTip(this.pb_transferXBL, resources.GetString("pb_transferXBL.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.DimGray;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label6.Name = "label6";
            this.tt_sendReceive.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // dataGridViewTextBoxColumn1
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn6
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn7
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn8
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            // 
            // dataGridViewButtonColumn1
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.ReadOnly = true;
            this.dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewButtonColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewButtonColumn2
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            // 
            // dataGridViewProgressColumn1
            // 
            this.dataGridViewProgressColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewProgressColumn1, "dataGridViewProgressColumn1");
            this.dataGridViewProgressColumn1.Name = "dataGridViewProgressColumn1";
            this.dataGridViewProgressColumn1.ReadOnly = true;
            this.dataGridViewProgressColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewProgressColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // frmSendMulti
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.p_status);
            this.Controls.Add(this.dgv_sendReceive);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.label6);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "frmSendMulti";
            this.tt_sendReceive.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSendMulti_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_sendReceive)).EndInit();
            this.p_status.ResumeLayout(false);
            this.p_status.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkSending)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkGeneration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkProject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkConnected)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.DataGridView dgv_sendReceive;
        protected internal System.Windows.Forms.Panel panel3;
        private JalvirixLabel label6;
        private MetroFramework.Components.MetroToolTip tt_sendReceive;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn2;
        private System.Windows.Forms.Panel p_status;
        private System.Windows.Forms.PictureBox pb_checkSending;
        private System.Windows.Forms.PictureBox pb_checkGeneration;
        private System.Windows.Forms.PictureBox pb_checkProject;
        private System.Windows.Forms.PictureBox pb_checkConnected;
        private JalvirixLabel l_checkSending;
        private JalvirixLabel l_bytesSent;
        private JalvirixLabel l_checkGeneration;
        private JalvirixLabel l_transfering;
        private JalvirixLabel l_checkProject;
        private JalvirixLabel l_checkConnected;
        private MetroFramework.Controls.MetroProgressBar pb_transferXBL;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewProgressColumn dataGridViewProgressColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column8;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column9;
        private System.Windows.Forms.DataGridViewButtonColumn Column2;
        private System.Windows.Forms.DataGridViewButtonColumn Column1;
        private DataGridViewProgressColumn col_status;
    }
}
