namespace QuameTix
{
    partial class frmDiagnosticSignals
    {
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.DataGridView dgv_signals;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        protected internal MetroFramework.Components.MetroToolTip tt_signalViewer;
        protected internal System.Windows.Forms.ContextMenuStrip cm_update;
        protected internal System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        protected internal System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel p_diagnostic;
        private JalvirixButton b_clearValues;
        private JalvirixButton b_editCols;
        private JalvirixButton b_refreshValues;

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent( )
        {
            this.components = new System.ComponentModel.Container( );
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( frmDiagnosticSignals ) );
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle( );
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle( );
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle( );
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle( );
            this.dgv_signals = new System.Windows.Forms.DataGridView( );
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn( );
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn( );
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn( );
            this.tt_signalViewer = new MetroFramework.Components.MetroToolTip( );
            this.cm_update = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem( );
            this.b_clearValues = new JalvirixButton( );
            this.panel1 = new System.Windows.Forms.Panel( );
            this.b_refreshValues = new JalvirixButton( );
            this.b_editCols = new JalvirixButton( );
            this.p_diagnostic = new System.Windows.Forms.Panel( );
            ( ( System.ComponentModel.ISupportInitialize )( this.dgv_signals ) ).BeginInit( );
            this.cm_update.SuspendLayout( );
            this.panel1.SuspendLayout( );
            this.p_diagnostic.SuspendLayout( );
            this.SuspendLayout( );
            // 
            // dgv_signals
            // 
            resources.ApplyResources( this.dgv_signals, "dgv_signals" );
            this.dgv_signals.AllowUserToAddRows = false;
            this.dgv_signals.AllowUserToDeleteRows = false;
            this.dgv_signals.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb( 226, 226, 226 );
            this.dgv_signals.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_signals.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgv_signals.BackgroundColor = System.Drawing.Color.White;
            this.dgv_signals.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_signals.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_signals.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_signals.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_signals.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_signals.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[ ] {
            this.Column1,
            this.Column2,
            this.Column3} );
            this.dgv_signals.EnableHeadersVisualStyles = false;
            this.dgv_signals.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_signals.Name = "dgv_signals";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb( 13, 128, 126 );
            dataGridViewCellStyle3.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.MenuHighlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_signals.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_signals.RowHeadersVisible = false;
            this.dgv_signals.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font( "Segoe UI", 9F );
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb( 20, 80, 179 );
            this.dgv_signals.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_signals.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.tt_signalViewer.SetToolTip( this.dgv_signals, resources.GetString( "dgv_signals.ToolTip" ) );
            this.dgv_signals.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler( this.dgv_signals_CellMouseDown );
            this.dgv_signals.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler( this.dgv_signals_CellValidated );
            this.dgv_signals.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler( this.dgv_signals_DataError );
            // 
            // Column1
            // 
            resources.ApplyResources( this.Column1, "Column1" );
            this.Column1.Name = "Column1";
            // 
            // Column2
            // 
            resources.ApplyResources( this.Column2, "Column2" );
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            resources.ApplyResources( this.Column3, "Column3" );
            this.Column3.Name = "Column3";
            // 
            // tt_signalViewer
            // 
            this.tt_signalViewer.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_signalViewer.StyleManager = null;
            this.tt_signalViewer.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // cm_update
            // 
            resources.ApplyResources( this.cm_update, "cm_update" );
            this.cm_update.Items.AddRange( new System.Windows.Forms.ToolStripItem[ ] {
            this.refreshToolStripMenuItem} );
            this.cm_update.Name = "cm_update";
            this.tt_signalViewer.SetToolTip( this.cm_update, resources.GetString( "cm_update.ToolTip" ) );
            // 
            // refreshToolStripMenuItem
            // 
            resources.ApplyResources( this.refreshToolStripMenuItem, "refreshToolStripMenuItem" );
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Click += new System.EventHandler( this.refreshToolStripMenuItem_Click );
            // 
            // b_clearValues
            // 
            resources.ApplyResources( this.b_clearValues, "b_clearValues" );
            this.b_clearValues.BackColor = System.Drawing.Color.FromArgb( 13, 128, 126 );
            this.b_clearValues.ForeColor = System.Drawing.Color.White;
            this.b_clearValues.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_clearValues.Name = "b_clearValues";
            this.tt_signalViewer.SetToolTip( this.b_clearValues, resources.GetString( "b_clearValues.ToolTip" ) );
            this.b_clearValues.UseVisualStyleBackColor = false;
            this.b_clearValues.Click += new System.EventHandler( this.b_clearValues_Click );
            // 
            // panel1
            // 
            resources.ApplyResources( this.panel1, "panel1" );
            this.panel1.BackColor = System.Drawing.Color.FromArgb( 20, 80, 179 );
            this.panel1.Controls.Add( this.b_refreshValues );
            this.panel1.Controls.Add( this.b_editCols );
            this.panel1.Controls.Add( this.b_clearValues );
            this.panel1.Name = "panel1";
            this.tt_signalViewer.SetToolTip( this.panel1, resources.GetString( "panel1.ToolTip" ) );
            // 
            // b_refreshValues
            // 
            resources.ApplyResources( this.b_refreshValues, "b_refreshValues" );
            this.b_refreshValues.BackColor = System.Drawing.Color.FromArgb( 13, 128, 126 );
            this.b_refreshValues.ForeColor = System.Drawing.Color.White;
            this.b_refreshValues.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_refreshValues.Name = "b_refreshValues";
            this.tt_signalViewer.SetToolTip( this.b_refreshValues, resources.GetString( "b_refreshValues.ToolTip" ) );
            this.b_refreshValues.UseVisualStyleBackColor = false;
            this.b_refreshValues.Click += new System.EventHandler( this.b_refreshValues_Click );
            // 
            // b_editCols
            // 
            resources.ApplyResources( this.b_editCols, "b_editCols" );
            this.b_editCols.BackColor = System.Drawing.Color.FromArgb( 13, 128, 126 );
            this.b_editCols.ForeColor = System.Drawing.Color.White;
            this.b_editCols.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_editCols.Name = "b_editCols";
            this.tt_signalViewer.SetToolTip( this.b_editCols, resources.GetString( "b_editCols.ToolTip" ) );
            this.b_editCols.UseVisualStyleBackColor = false;
            this.b_editCols.Click += new System.EventHandler( this.b_editCols_Click );
            // 
            // p_diagnostic
            // 
            resources.ApplyResources( this.p_diagnostic, "p_diagnostic" );
            this.p_diagnostic.Controls.Add( this.dgv_signals );
            this.p_diagnostic.Name = "p_diagnostic";
            this.tt_signalViewer.SetToolTip( this.p_diagnostic, resources.GetString( "p_diagnostic.ToolTip" ) );
            // 
            // frmDiagnosticSignals
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add( this.panel1 );
            this.Controls.Add( this.p_diagnostic );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Movable = false;
            this.Name = "frmDiagnosticSignals";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.tt_signalViewer.SetToolTip( this, resources.GetString( "$this.ToolTip" ) );
            this.Load += new System.EventHandler( this.frmDiagnosticSignals_Load );
            this.Paint += new System.Windows.Forms.PaintEventHandler( this.frmDiagnosticSignals_Paint );
            this.MouseMove += new System.Windows.Forms.MouseEventHandler( this.frmDiagnosticSignals_MouseMove );
            ( ( System.ComponentModel.ISupportInitialize )( this.dgv_signals ) ).EndInit( );
            this.cm_update.ResumeLayout( false );
            this.panel1.ResumeLayout( false );
            this.p_diagnostic.ResumeLayout( false );
            this.ResumeLayout( false );
        }
    }
}
