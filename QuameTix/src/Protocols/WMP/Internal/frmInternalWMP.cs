/*
 * A borderless WinForms settings panel that shows a read-only table of six command names with
 * localized descriptions, an update-mode radio pair, and TCP port and keep-alive number boxes. The
 * constructor builds the controls and replaces four tooltips, then the Load handler sets tab
 * order, reports the screen name, applies the OEM selection color and fills the table. Edits are
 * not stored here; radio changes and validated number boxes are forwarded unchanged through
 * UpdateInfo to its subscribers.
 */
using MetroFramework;
using MetroFramework.Components;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace QuameTix.Protocols.WMP.Internal
{
    public class frmInternalWMP : Form
    {
        public DataGridView dgv_commands;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn Command;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        public bool isLoadingParams;
        protected internal IContainer components;
        protected internal Panel panel1;
        private JalvirixLabel label1;
        protected internal MetroToolTip tt_internalMBS;
        protected internal Panel p_notification;
        public JalvirixRadioButton rb_updateAlways;
        public JalvirixRadioButton rb_updateCOV;
        private JalvirixLabel label13;
        protected internal Panel p_TCPConfig;
        private JalvirixLabel metroLabel5;
        private JalvirixLabel label14;
        public NumericBoxEx nb_keepAlive;
        private JalvirixLabel label9;
        public NumericBoxEx nb_tcpPort;
        protected internal Panel panel4;
        private JalvirixLabel label4;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel p_command;
        public bool enabled_updateMode = true;

        /// <summary>
        /// The custom tooltips must come after InitializeComponent, because SetToolTip on the same
        /// control replaces the tooltip text loaded from resources.
        /// </summary>
        public frmInternalWMP()
        {
            InitializeComponent();
            SetCustomTooltips();

            // enabled_updateMode is still at its initializer here, so the panel starts visible;
            // SetUpdateModeEnabled is the way to hide it afterwards.
            p_notification.Visible = enabled_updateMode;
        }

        private void frmInternalWMP_Load(object sender, EventArgs e)
        {
            TabOrderManager _tabOrderManager = new TabOrderManager(this);
            _tabOrderManager.SetTabOrder();
            JalvirixAnalytics.TrackScreen(Name);

            SetOEMResources();

            FillCommandTable();
        }

        private void SetOEMResources()
        {
            dgv_commands.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_commands.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        /// <summary>
        /// Rows are appended in this fixed order each time Load runs, with no clearing first.
        /// </summary>
        private void FillCommandTable()
        {
            dgv_commands.Rows.Add(CreateCommandRow("ID", Resources.command_id));
            dgv_commands.Rows.Add(CreateCommandRow("INFO", Resources.command_info));
            dgv_commands.Rows.Add(CreateCommandRow("DISCOVER", Resources.command_discover));
            dgv_commands.Rows.Add(CreateCommandRow("PING", Resources.command_ping));
            dgv_commands.Rows.Add(CreateCommandRow("STATUS", Resources.command_status));
            dgv_commands.Rows.Add(CreateCommandRow("LIMITS", Resources.command_limits));
        }

        /// <summary>
        /// The two cells follow the grid's column order: the command name goes under Command and
        /// the description goes under the fill column.
        /// </summary>
        private DataGridViewRow CreateCommandRow(string command, string descCommand)
        {
            DataGridViewRow row = new DataGridViewRow();
            DataGridViewCell c = new DataGridViewTextBoxCell();
            c.Value = command;
            row.Cells.Add(c);
            c = new DataGridViewTextBoxCell();
            c.Value = descCommand;
            row.Cells.Add(c);

            return row;
        }

        private void SetCustomTooltips()
        {
            tt_internalMBS.SetToolTip(rb_updateAlways, Resources.tooltip_rb_updateAlways);
            tt_internalMBS.SetToolTip(rb_updateCOV, Resources.tooltip_rb_updateAlways);
            tt_internalMBS.SetToolTip(nb_tcpPort, Resources.tooltip_nb_tcpPort);
            tt_internalMBS.SetToolTip(nb_keepAlive, Resources.tooltip_nb_keepAlive);
        }

        #region ''Sending'' Form_Events to MAPS

        public event EventHandler UpdateInfo;

        /// <summary>
        /// Wired to Validated on both number boxes, so a value is forwarded after the box validates
        /// on focus loss, not on each keystroke.
        /// </summary>
        private void control_Leave(object sender, EventArgs e)
        {
            UpdateInfo(sender, e);
        }

        private void rb_updateAlways_CheckedChanged(object sender, EventArgs e)
        {
            UpdateInfo(sender, e);
        }

        private void rb_updateCOV_CheckedChanged(object sender, EventArgs e)
        {
            UpdateInfo(sender, e);
        }

        /// <summary>
        /// For example, text "abc" fails TryParse and "23" shows the reserved-port message, and
        /// both then become 3310. Text "502" passes and is written back as is.
        /// </summary>
        private void nb_tcpPort_ValueChanged(object sender, EventArgs e)
        {
            int value;
            bool hasChanged = false;
            NumericBoxEx n = (NumericBoxEx)sender;

            if (!int.TryParse(n.Text, out value))
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_portNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                hasChanged = true;
            }
            else
            {
                // n.Text already parsed above, so this conversion cannot throw here.
                if (Convert.ToInt32(n.Text) == 23)
                {
                    MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_portReserved, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    hasChanged = true;
                }
            }

            if (hasChanged)
            { 
                value = 3310;
            }

            // Writing the normalized value back keeps the box text equal to the value the checks
            // accepted or replaced.
            n.Text = value.ToString();
        }
        #endregion

        /// <summary>
        /// Unlike enabled_updateMode, which is read only in the constructor, this changes
        /// visibility at any time after construction.
        /// </summary>
        internal void SetUpdateModeEnabled(bool enabled)
        {
            p_notification.Visible = enabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer limits keep-alive to at most 1440 with a default of 10, and the port to 1
        /// through 65535 with a default of 3310.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmInternalWMP));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.panel1 = new Panel();
            this.tt_internalMBS = new MetroToolTip();
            this.p_notification = new Panel();
            this.rb_updateAlways = new JalvirixRadioButton();
            this.rb_updateCOV = new JalvirixRadioButton();
            this.label13 = new JalvirixLabel();
            this.p_TCPConfig = new Panel();
            this.metroLabel5 = new JalvirixLabel();
            this.label14 = new JalvirixLabel();
            this.nb_keepAlive = new NumericBoxEx();
            this.label9 = new JalvirixLabel();
            this.nb_tcpPort = new NumericBoxEx();
            this.panel4 = new Panel();
            this.label4 = new JalvirixLabel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.p_command = new Panel();
            this.dgv_commands = new DataGridView();
            this.Command = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.label1 = new JalvirixLabel();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.p_notification.SuspendLayout();
            this.p_TCPConfig.SuspendLayout();
            ((ISupportInitialize)(this.nb_keepAlive)).BeginInit();
            ((ISupportInitialize)(this.nb_tcpPort)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.p_command.SuspendLayout();
            ((ISupportInitialize)(this.dgv_commands)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = Color.LightGray;
            this.panel1.Name = "panel1";
            this.tt_internalMBS.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // tt_internalMBS
            // 
            this.tt_internalMBS.Style = MetroColorStyle.Teal;
            this.tt_internalMBS.StyleManager = null;
            this.tt_internalMBS.Theme = MetroThemeStyle.Light;
            // 
            // p_notification
            // 
            resources.ApplyResources(this.p_notification, "p_notification");
            this.p_notification.Controls.Add(this.rb_updateAlways);
            this.p_notification.Controls.Add(this.rb_updateCOV);
            this.p_notification.Controls.Add(this.label13);
            this.p_notification.Name = "p_notification";
            this.tt_internalMBS.SetToolTip(this.p_notification, resources.GetString("p_notification.ToolTip"));
            // 
            // rb_updateAlways
            // 
            resources.ApplyResources(this.rb_updateAlways, "rb_updateAlways");
            this.rb_updateAlways.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_updateAlways.Name = "rb_updateAlways";
            this.tt_internalMBS.SetToolTip(this.rb_updateAlways, resources.GetString("rb_updateAlways.ToolTip"));
            this.rb_updateAlways.CheckedChanged += new EventHandler(this.rb_updateAlways_CheckedChanged);
            // 
            // rb_updateCOV
            // 
            resources.ApplyResources(this.rb_updateCOV, "rb_updateCOV");
            this.rb_updateCOV.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_updateCOV.Name = "rb_updateCOV";
            this.tt_internalMBS.SetToolTip(this.rb_updateCOV, resources.GetString("rb_updateCOV.ToolTip"));
            this.rb_updateCOV.CheckedChanged += new EventHandler(this.rb_updateCOV_CheckedChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            this.tt_internalMBS.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
            // 
            // p_TCPConfig
            // 
            resources.ApplyResources(this.p_TCPConfig, "p_TCPConfig");
            this.p_TCPConfig.Controls.Add(this.metroLabel5);
            this.p_TCPConfig.Controls.Add(this.label14);
            this.p_TCPConfig.Controls.Add(this.nb_keepAlive);
            this.p_TCPConfig.Controls.Add(this.label9);
            this.p_TCPConfig.Controls.Add(this.nb_tcpPort);
            this.p_TCPConfig.Controls.Add(this.panel4);
            this.p_TCPConfig.Controls.Add(this.label4);
            this.p_TCPConfig.Name = "p_TCPConfig";
            this.tt_internalMBS.SetToolTip(this.p_TCPConfig, resources.GetString("p_TCPConfig.ToolTip"));
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = Color.Black;
            this.metroLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel5.Name = "metroLabel5";
            this.tt_internalMBS.SetToolTip(this.metroLabel5, resources.GetString("metroLabel5.ToolTip"));
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = Color.Black;
            this.label14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label14.Name = "label14";
            this.tt_internalMBS.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
            // 
            // nb_keepAlive
            // 
            resources.ApplyResources(this.nb_keepAlive, "nb_keepAlive");
            this.nb_keepAlive.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_keepAlive.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            this.nb_keepAlive.Name = "nb_keepAlive";
            this.tt_internalMBS.SetToolTip(this.nb_keepAlive, resources.GetString("nb_keepAlive.ToolTip"));
            this.nb_keepAlive.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nb_keepAlive.Validated += new EventHandler(this.control_Leave);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            this.tt_internalMBS.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // nb_tcpPort
            // 
            resources.ApplyResources(this.nb_tcpPort, "nb_tcpPort");
            this.nb_tcpPort.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nb_tcpPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_tcpPort.Name = "nb_tcpPort";
            this.tt_internalMBS.SetToolTip(this.nb_tcpPort, resources.GetString("nb_tcpPort.ToolTip"));
            this.nb_tcpPort.Value = new decimal(new int[] { 3310, 0, 0, 0 });
            this.nb_tcpPort.ValueChanged += new EventHandler(this.nb_tcpPort_ValueChanged);
            this.nb_tcpPort.Validated += new EventHandler(this.control_Leave);
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = Color.LightGray;
            this.panel4.Name = "panel4";
            this.tt_internalMBS.SetToolTip(this.panel4, resources.GetString("panel4.ToolTip"));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = Color.DimGray;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label4.Name = "label4";
            this.tt_internalMBS.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.p_command);
            this.flowLayoutPanel1.Controls.Add(this.p_notification);
            this.flowLayoutPanel1.Controls.Add(this.p_TCPConfig);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.tt_internalMBS.SetToolTip(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.ToolTip"));
            // 
            // p_command
            // 
            resources.ApplyResources(this.p_command, "p_command");
            this.p_command.Controls.Add(this.dgv_commands);
            this.p_command.Name = "p_command";
            this.tt_internalMBS.SetToolTip(this.p_command, resources.GetString("p_command.ToolTip"));
            // 
            // dgv_commands
            // 
            resources.ApplyResources(this.dgv_commands, "dgv_commands");
            this.dgv_commands.AllowUserToAddRows = false;
            this.dgv_commands.AllowUserToDeleteRows = false;
            this.dgv_commands.AllowUserToResizeRows = false;
            this.dgv_commands.BackgroundColor = Color.White;
            this.dgv_commands.BorderStyle = BorderStyle.Fixed3D;
            this.dgv_commands.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_commands.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgv_commands.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_commands.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_commands.Columns.AddRange(new DataGridViewColumn[] {
            this.Command,
            this.dataGridViewTextBoxColumn2});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Segoe UI", 8F);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dgv_commands.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_commands.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgv_commands.EnableHeadersVisualStyles = false;
            this.dgv_commands.GridColor = SystemColors.ControlLight;
            this.dgv_commands.MultiSelect = false;
            this.dgv_commands.Name = "dgv_commands";
            this.dgv_commands.ReadOnly = true;
            this.dgv_commands.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.White;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dgv_commands.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_commands.RowHeadersVisible = false;
            this.dgv_commands.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_commands.RowTemplate.Height = 25;
            this.dgv_commands.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.tt_internalMBS.SetToolTip(this.dgv_commands, resources.GetString("dgv_commands.ToolTip"));
            // 
            // Command
            // 
            resources.ApplyResources(this.Command, "Command");
            this.Command.Name = "Command";
            this.Command.ReadOnly = true;
            this.Command.Resizable = DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Resizable = DataGridViewTriState.False;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            this.tt_internalMBS.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // dataGridViewTextBoxColumn1
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = DataGridViewTriState.False;
            // 
            // frmInternalWMP
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmInternalWMP";
            this.tt_internalMBS.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new EventHandler(this.frmInternalWMP_Load);
            this.p_notification.ResumeLayout(false);
            this.p_notification.PerformLayout();
            this.p_TCPConfig.ResumeLayout(false);
            this.p_TCPConfig.PerformLayout();
            ((ISupportInitialize)(this.nb_keepAlive)).EndInit();
            ((ISupportInitialize)(this.nb_tcpPort)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.p_command.ResumeLayout(false);
            ((ISupportInitialize)(this.dgv_commands)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
