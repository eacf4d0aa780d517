using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Protocols.BAC.Internal
{
    partial class frmTrendLogs
    {
        protected internal IContainer components;
        protected internal Panel p_main;
        protected internal ListBox lb_trendLogs;
        protected internal Panel p_trendLog;
        protected internal MetroToolTip tt_trendLogs;
        private NumericBoxEx nb_trendLogInstance;
        public ComboBoxEx cb_trendMode;
        protected internal DateTimePicker dtp_startTime;
        public DataGridView dgv_BACObjects;
        protected internal DateTimePicker dtp_stopTime;
        private NumericBoxEx nb_trendLogInterval;
        protected internal Panel p_validTimeRange;
        private NumericBoxEx nb_COVIncrement;
        private CustomPanel p_TrendLogEmpty;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        protected internal DataGridViewTextBoxColumn Column1;
        protected internal Panel panel2;
        protected internal Panel panel1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private JalvirixTextBox tb_trendLogName;
        private JalvirixButton b_removeTrendLog;
        private JalvirixButton b_addTrendLog;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixCheckBox cb_trendLogEnabled;
        private JalvirixCheckBox cb_trendLogStopFull;
        private JalvirixLabel lGenConfig;
        private JalvirixButton b_deleteObject;
        private JalvirixButton b_addObjects;
        private JalvirixRadioButton rb_trendLogRange;
        private JalvirixRadioButton rb_trendLogAlways;
        private JalvirixLabel l_datetime;
        private JalvirixLabel label35;
        private JalvirixLabel lname;
        private JalvirixLabel label8;
        private JalvirixLabel lInstsance;
        private JalvirixLabel label1;
        private JalvirixLabel lStart;
        private JalvirixLabel lSelObjects;
        private JalvirixLabel lStop;
        private JalvirixLabel lInterval;
        private JalvirixLabel lSec;
        private JalvirixLabel lValidTimeRange;
        private JalvirixLabel lCOV;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmTrendLogs));
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderCellStyle = new DataGridViewCellStyle();
            p_main = new Panel();
            b_cancel = new JalvirixButton();
            b_save = new JalvirixButton();
            label8 = new JalvirixLabel();
            b_removeTrendLog = new JalvirixButton();
            b_addTrendLog = new JalvirixButton();
            p_trendLog = new Panel();
            l_datetime = new JalvirixLabel();
            lGenConfig = new JalvirixLabel();
            panel2 = new Panel();
            panel1 = new Panel();
            nb_COVIncrement = new NumericBoxEx();
            lCOV = new JalvirixLabel();
            p_validTimeRange = new Panel();
            lStop = new JalvirixLabel();
            dtp_stopTime = new DateTimePicker();
            lStart = new JalvirixLabel();
            dtp_startTime = new DateTimePicker();
            rb_trendLogRange = new JalvirixRadioButton();
            rb_trendLogAlways = new JalvirixRadioButton();
            lValidTimeRange = new JalvirixLabel();
            lSec = new JalvirixLabel();
            b_deleteObject = new JalvirixButton();
            b_addObjects = new JalvirixButton();
            cb_trendLogStopFull = new JalvirixCheckBox();
            nb_trendLogInterval = new NumericBoxEx();
            lInterval = new JalvirixLabel();
            lSelObjects = new JalvirixLabel();
            dgv_BACObjects = new DataGridView();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            Column1 = new DataGridViewTextBoxColumn();
            cb_trendLogEnabled = new JalvirixCheckBox();
            label1 = new JalvirixLabel();
            cb_trendMode = new ComboBoxEx();
            nb_trendLogInstance = new NumericBoxEx();
            lInstsance = new JalvirixLabel();
            lname = new JalvirixLabel();
            tb_trendLogName = new JalvirixTextBox();
            lb_trendLogs = new ListBox();
            p_TrendLogEmpty = new CustomPanel();
            label35 = new JalvirixLabel();
            tt_trendLogs = new MetroToolTip();
            dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            p_main.SuspendLayout();
            p_trendLog.SuspendLayout();
            ((ISupportInitialize)nb_COVIncrement).BeginInit();
            p_validTimeRange.SuspendLayout();
            ((ISupportInitialize)nb_trendLogInterval).BeginInit();
            ((ISupportInitialize)dgv_BACObjects).BeginInit();
            ((ISupportInitialize)nb_trendLogInstance).BeginInit();
            p_TrendLogEmpty.SuspendLayout();
            SuspendLayout();
            // 
            // p_main
            // 
            resources.ApplyResources(p_main, "p_main");
            p_main.Controls.Add(b_cancel);
            p_main.Controls.Add(b_save);
            p_main.Controls.Add(label8);
            p_main.Controls.Add(b_removeTrendLog);
            p_main.Controls.Add(b_addTrendLog);
            p_main.Controls.Add(p_trendLog);
            p_main.Controls.Add(lb_trendLogs);
            p_main.Controls.Add(p_TrendLogEmpty);
            p_main.Name = "p_main";
            // 
            // b_cancel
            // 
            resources.ApplyResources(b_cancel, "b_cancel");
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Name = "b_cancel";
            b_cancel.Click += new EventHandler(b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(b_save, "b_save");
            b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_save.Name = "b_save";
            b_save.Click += new EventHandler(b_save_Click);
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.ForeColor = Color.Black;
            label8.JalvirixStyle = JalvirixLabelStyle.Small;
            label8.Name = "label8";
            // 
            // b_removeTrendLog
            // 
            b_removeTrendLog.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(b_removeTrendLog, "b_removeTrendLog");
            b_removeTrendLog.Name = "b_removeTrendLog";
            b_removeTrendLog.Click += new EventHandler(b_removeTrendLog_Click);
            // 
            // b_addTrendLog
            // 
            b_addTrendLog.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(b_addTrendLog, "b_addTrendLog");
            b_addTrendLog.Name = "b_addTrendLog";
            b_addTrendLog.Click += new EventHandler(b_addTrendLog_Click);
            // 
            // p_trendLog
            // 
            p_trendLog.Controls.Add(l_datetime);
            p_trendLog.Controls.Add(lGenConfig);
            p_trendLog.Controls.Add(panel2);
            p_trendLog.Controls.Add(panel1);
            p_trendLog.Controls.Add(nb_COVIncrement);
            p_trendLog.Controls.Add(lCOV);
            p_trendLog.Controls.Add(p_validTimeRange);
            p_trendLog.Controls.Add(rb_trendLogRange);
            p_trendLog.Controls.Add(rb_trendLogAlways);
            p_trendLog.Controls.Add(lValidTimeRange);
            p_trendLog.Controls.Add(lSec);
            p_trendLog.Controls.Add(b_deleteObject);
            p_trendLog.Controls.Add(b_addObjects);
            p_trendLog.Controls.Add(cb_trendLogStopFull);
            p_trendLog.Controls.Add(nb_trendLogInterval);
            p_trendLog.Controls.Add(lInterval);
            p_trendLog.Controls.Add(lSelObjects);
            p_trendLog.Controls.Add(dgv_BACObjects);
            p_trendLog.Controls.Add(cb_trendLogEnabled);
            p_trendLog.Controls.Add(label1);
            p_trendLog.Controls.Add(cb_trendMode);
            p_trendLog.Controls.Add(nb_trendLogInstance);
            p_trendLog.Controls.Add(lInstsance);
            p_trendLog.Controls.Add(lname);
            p_trendLog.Controls.Add(tb_trendLogName);
            resources.ApplyResources(p_trendLog, "p_trendLog");
            p_trendLog.Name = "p_trendLog";
            // 
            // l_datetime
            // 
            resources.ApplyResources(l_datetime, "l_datetime");
            l_datetime.ForeColor = Color.DimGray;
            l_datetime.JalvirixStyle = JalvirixLabelStyle.Title;
            l_datetime.Name = "l_datetime";
            // 
            // lGenConfig
            // 
            resources.ApplyResources(lGenConfig, "lGenConfig");
            lGenConfig.ForeColor = Color.DimGray;
            lGenConfig.JalvirixStyle = JalvirixLabelStyle.Title;
            lGenConfig.Name = "lGenConfig";
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.BackColor = Color.LightGray;
            panel2.Name = "panel2";
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.BackColor = Color.LightGray;
            panel1.Name = "panel1";
            // 
            // nb_COVIncrement
            // 
            nb_COVIncrement.DecimalPlaces = 2;
            resources.ApplyResources(nb_COVIncrement, "nb_COVIncrement");
            nb_COVIncrement.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_COVIncrement.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            nb_COVIncrement.Name = "nb_COVIncrement";
            nb_COVIncrement.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nb_COVIncrement.Validated += new EventHandler(TextBoxChanged);
            // 
            // lCOV
            // 
            resources.ApplyResources(lCOV, "lCOV");
            lCOV.ForeColor = Color.Black;
            lCOV.JalvirixStyle = JalvirixLabelStyle.Small;
            lCOV.Name = "lCOV";
            // 
            // p_validTimeRange
            // 
            p_validTimeRange.Controls.Add(lStop);
            p_validTimeRange.Controls.Add(dtp_stopTime);
            p_validTimeRange.Controls.Add(lStart);
            p_validTimeRange.Controls.Add(dtp_startTime);
            resources.ApplyResources(p_validTimeRange, "p_validTimeRange");
            p_validTimeRange.Name = "p_validTimeRange";
            // 
            // lStop
            // 
            resources.ApplyResources(lStop, "lStop");
            lStop.ForeColor = Color.Black;
            lStop.JalvirixStyle = JalvirixLabelStyle.Small;
            lStop.Name = "lStop";
            // 
            // dtp_stopTime
            // 
            resources.ApplyResources(dtp_stopTime, "dtp_stopTime");
            dtp_stopTime.Format = DateTimePickerFormat.Custom;
            dtp_stopTime.Name = "dtp_stopTime";
            dtp_stopTime.ValueChanged += new EventHandler(dtp_stopTime_ValueChanged);
            dtp_stopTime.Validating += new CancelEventHandler(dtp_startTime_Validating);
            // 
            // lStart
            // 
            resources.ApplyResources(lStart, "lStart");
            lStart.ForeColor = Color.Black;
            lStart.JalvirixStyle = JalvirixLabelStyle.Small;
            lStart.Name = "lStart";
            // 
            // dtp_startTime
            // 
            resources.ApplyResources(dtp_startTime, "dtp_startTime");
            dtp_startTime.Format = DateTimePickerFormat.Custom;
            dtp_startTime.Name = "dtp_startTime";
            dtp_startTime.ValueChanged += new EventHandler(dtp_startTime_ValueChanged);
            dtp_startTime.Validating += new CancelEventHandler(dtp_startTime_Validating);
            // 
            // rb_trendLogRange
            // 
            resources.ApplyResources(rb_trendLogRange, "rb_trendLogRange");
            rb_trendLogRange.ForeColor = Color.Black;
            rb_trendLogRange.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_trendLogRange.Name = "rb_trendLogRange";
            // 
            // rb_trendLogAlways
            // 
            resources.ApplyResources(rb_trendLogAlways, "rb_trendLogAlways");
            rb_trendLogAlways.Checked = true;
            rb_trendLogAlways.ForeColor = Color.Black;
            rb_trendLogAlways.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_trendLogAlways.Name = "rb_trendLogAlways";
            rb_trendLogAlways.TabStop = true;
            rb_trendLogAlways.CheckedChanged += new EventHandler(rb_trendLogAlways_CheckedChanged);
            // 
            // lValidTimeRange
            // 
            resources.ApplyResources(lValidTimeRange, "lValidTimeRange");
            lValidTimeRange.ForeColor = Color.Black;
            lValidTimeRange.JalvirixStyle = JalvirixLabelStyle.Small;
            lValidTimeRange.Name = "lValidTimeRange";
            // 
            // lSec
            // 
            resources.ApplyResources(lSec, "lSec");
            lSec.ForeColor = Color.Black;
            lSec.JalvirixStyle = JalvirixLabelStyle.Small;
            lSec.Name = "lSec";
            // 
            // b_deleteObject
            // 
            b_deleteObject.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(b_deleteObject, "b_deleteObject");
            b_deleteObject.Name = "b_deleteObject";
            b_deleteObject.Click += new EventHandler(b_deleteObject_Click);
            // 
            // b_addObjects
            // 
            b_addObjects.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(b_addObjects, "b_addObjects");
            b_addObjects.Name = "b_addObjects";
            b_addObjects.Click += new EventHandler(b_addObjects_Click);
            // 
            // cb_trendLogStopFull
            // 
            resources.ApplyResources(cb_trendLogStopFull, "cb_trendLogStopFull");
            cb_trendLogStopFull.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            cb_trendLogStopFull.Name = "cb_trendLogStopFull";
            cb_trendLogStopFull.CheckedChanged += new EventHandler(TextBoxChanged);
            // 
            // nb_trendLogInterval
            // 
            resources.ApplyResources(nb_trendLogInterval, "nb_trendLogInterval");
            nb_trendLogInterval.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_trendLogInterval.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            nb_trendLogInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nb_trendLogInterval.Name = "nb_trendLogInterval";
            nb_trendLogInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nb_trendLogInterval.Validated += new EventHandler(TextBoxChanged);
            // 
            // lInterval
            // 
            resources.ApplyResources(lInterval, "lInterval");
            lInterval.ForeColor = Color.Black;
            lInterval.JalvirixStyle = JalvirixLabelStyle.Small;
            lInterval.Name = "lInterval";
            // 
            // lSelObjects
            // 
            resources.ApplyResources(lSelObjects, "lSelObjects");
            lSelObjects.ForeColor = Color.Black;
            lSelObjects.JalvirixStyle = JalvirixLabelStyle.Small;
            lSelObjects.Name = "lSelObjects";
            // 
            // dgv_BACObjects
            // 
            dgv_BACObjects.AllowUserToAddRows = false;
            dgv_BACObjects.AllowUserToDeleteRows = false;
            dgv_BACObjects.AllowUserToResizeRows = false;
            dgv_BACObjects.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgv_BACObjects.BackgroundColor = Color.White;
            dgv_BACObjects.BorderStyle = BorderStyle.Fixed3D;
            dgv_BACObjects.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f);
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Control;
            headerCellStyle.SelectionForeColor = Color.Black;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            dgv_BACObjects.ColumnHeadersDefaultCellStyle = headerCellStyle;
            resources.ApplyResources(dgv_BACObjects, "dgv_BACObjects");
            dgv_BACObjects.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgv_BACObjects.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxColumn1, dataGridViewTextBoxColumn2, dataGridViewTextBoxColumn3, Column1 });
            dgv_BACObjects.EditMode = DataGridViewEditMode.EditOnEnter;
            dgv_BACObjects.EnableHeadersVisualStyles = false;
            dgv_BACObjects.GridColor = SystemColors.ControlLight;
            dgv_BACObjects.Name = "dgv_BACObjects";
            dgv_BACObjects.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            rowHeaderCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderCellStyle.BackColor = Color.White;
            rowHeaderCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f);
            rowHeaderCellStyle.ForeColor = SystemColors.WindowText;
            rowHeaderCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderCellStyle.WrapMode = DataGridViewTriState.True;
            dgv_BACObjects.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
            dgv_BACObjects.RowHeadersVisible = false;
            dgv_BACObjects.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgv_BACObjects.RowTemplate.Height = 25;
            dgv_BACObjects.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // Column1
            // 
            resources.ApplyResources(Column1, "Column1");
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            // 
            // cb_trendLogEnabled
            // 
            resources.ApplyResources(cb_trendLogEnabled, "cb_trendLogEnabled");
            cb_trendLogEnabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            cb_trendLogEnabled.Name = "cb_trendLogEnabled";
            cb_trendLogEnabled.CheckedChanged += new EventHandler(TextBoxChanged);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = Color.Black;
            label1.JalvirixStyle = JalvirixLabelStyle.Small;
            label1.Name = "label1";
            // 
            // cb_trendMode
            // 
            cb_trendMode.BackColor = Color.White;
            cb_trendMode.DrawMode = DrawMode.OwnerDrawFixed;
            cb_trendMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_trendMode.DropDownWidth = 181;
            resources.ApplyResources(cb_trendMode, "cb_trendMode");
            cb_trendMode.FormattingEnabled = true;
            cb_trendMode.GreyedBackColor = false;
            cb_trendMode.Items.AddRange(new object[] {
                resources.GetString("cb_trendMode.Items"),
                resources.GetString("cb_trendMode.Items1"),
                resources.GetString("cb_trendMode.Items2")});
            cb_trendMode.Name = "cb_trendMode";
            cb_trendMode.SelectedIndexChanged += new EventHandler(cb_trendMode_SelectedIndexChanged);
            cb_trendMode.Validating += new CancelEventHandler(cb_trendMode_Validating);
            // 
            // nb_trendLogInstance
            // 
            resources.ApplyResources(nb_trendLogInstance, "nb_trendLogInstance");
            nb_trendLogInstance.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_trendLogInstance.Maximum = new decimal(new int[] { 4194303, 0, 0, 0 });
            nb_trendLogInstance.Name = "nb_trendLogInstance";
            nb_trendLogInstance.Validating += new CancelEventHandler(nb_trendLogInstance_Validating);
            nb_trendLogInstance.Validated += new EventHandler(nb_trendLogInstance_Validated);
            // 
            // lInstsance
            // 
            resources.ApplyResources(lInstsance, "lInstsance");
            lInstsance.ForeColor = Color.Black;
            lInstsance.JalvirixStyle = JalvirixLabelStyle.Small;
            lInstsance.Name = "lInstsance";
            // 
            // lname
            // 
            resources.ApplyResources(lname, "lname");
            lname.ForeColor = Color.Black;
            lname.JalvirixStyle = JalvirixLabelStyle.Small;
            lname.Name = "lname";
            // 
            // tb_trendLogName
            // 
            resources.ApplyResources(tb_trendLogName, "tb_trendLogName");
            tb_trendLogName.ForeColor = Color.FromArgb(0, 0, 0);
            tb_trendLogName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            tb_trendLogName.Name = "tb_trendLogName";
            tb_trendLogName.TextChanged += new EventHandler(TextBoxChanged);
            tb_trendLogName.Leave += new EventHandler(tb_trendLogName_Leave);
            tb_trendLogName.Validating += new CancelEventHandler(tb_trendLogName_Validating);
            // 
            // lb_trendLogs
            // 
            lb_trendLogs.FormattingEnabled = true;
            resources.ApplyResources(lb_trendLogs, "lb_trendLogs");
            lb_trendLogs.Name = "lb_trendLogs";
            lb_trendLogs.SelectedIndexChanged += new EventHandler(lb_trendLogs_SelectedIndexChanged);
            // 
            // p_TrendLogEmpty
            // 
            p_TrendLogEmpty.BorderColor = Color.Transparent;
            p_TrendLogEmpty.Controls.Add(label35);
            resources.ApplyResources(p_TrendLogEmpty, "p_TrendLogEmpty");
            p_TrendLogEmpty.Name = "p_TrendLogEmpty";
            // 
            // label35
            // 
            resources.ApplyResources(label35, "label35");
            label35.ForeColor = Color.Black;
            label35.JalvirixStyle = JalvirixLabelStyle.Small;
            label35.Name = "label35";
            // 
            // tt_trendLogs
            // 
            tt_trendLogs.Style = MetroColorStyle.Teal;
            tt_trendLogs.StyleManager = null;
            tt_trendLogs.Theme = MetroThemeStyle.Light;
            // 
            // dataGridViewTextBoxColumn4
            // 
            resources.ApplyResources(dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // frmTrendLogs
            // 
            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(p_main);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmTrendLogs";
            Resizable = false;
            ShadowType = MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Load += new EventHandler(frmCalendars_Load);
            p_main.ResumeLayout(false);
            p_main.PerformLayout();
            p_trendLog.ResumeLayout(false);
            p_trendLog.PerformLayout();
            ((ISupportInitialize)nb_COVIncrement).EndInit();
            p_validTimeRange.ResumeLayout(false);
            p_validTimeRange.PerformLayout();
            ((ISupportInitialize)nb_trendLogInterval).EndInit();
            ((ISupportInitialize)dgv_BACObjects).EndInit();
            ((ISupportInitialize)nb_trendLogInstance).EndInit();
            p_TrendLogEmpty.ResumeLayout(false);
            p_TrendLogEmpty.PerformLayout();
            ResumeLayout(false);
        }
    }
}
