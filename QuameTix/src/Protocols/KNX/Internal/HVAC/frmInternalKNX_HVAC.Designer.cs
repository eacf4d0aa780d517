using QuameTix.Properties;
namespace QuameTix.Protocols.KNX.Internal.HVAC
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    partial class frmInternalKNX_HVAC
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected internal System.ComponentModel.IContainer components = null;

        private global::QuameTix.JalvirixLabel label5;
        public JalvirixTextBox tb_physicalAddress;
        protected internal MetroFramework.Components.MetroToolTip tt_external;
        protected internal System.Windows.Forms.Panel panel1;
        private global::QuameTix.JalvirixLabel label1;
        private global::QuameTix.JalvirixLabel label2;
        public JalvirixCheckBox cb_useExtAddresses;
        protected internal System.Windows.Forms.Panel panel2;
        private global::QuameTix.JalvirixLabel label3;
        public JalvirixCheckBox cb_opModeDPT1001;
        public JalvirixCheckBox cb_opModeDPT5001;
        protected internal System.Windows.Forms.Panel panel3;
        private global::QuameTix.JalvirixLabel label4;
        private global::QuameTix.JalvirixLabel label6;
        private global::QuameTix.JalvirixLabel label7;
        public JalvirixCheckBox cb_tempSensorEnabled;
        protected internal System.Windows.Forms.Panel panel4;
        private global::QuameTix.JalvirixLabel label9;
        private global::QuameTix.JalvirixLabel label10;
        public ComboBoxEx cb_fanSpeedDPT;
        private global::QuameTix.JalvirixLabel label11;
        public JalvirixCheckBox cb_opModeBitControl;
        public JalvirixCheckBox cb_opModeBitStatus;
        public JalvirixCheckBox cb_fanSpeedBitStatus;
        public JalvirixCheckBox cb_fanSpeedBitControl;
        private global::QuameTix.JalvirixLabel label12;
        public ComboBoxEx cb_vanePositionDPT;
        private global::QuameTix.JalvirixLabel label13;
        protected internal System.Windows.Forms.Panel panel5;
        private global::QuameTix.JalvirixLabel label14;
        public JalvirixCheckBox cb_vanePositionBitStatus;
        public JalvirixCheckBox cb_vanePositionBitControl;
        private global::QuameTix.JalvirixLabel label15;
        public JalvirixCheckBox cb_vanePosAutoEnabled;
        private global::QuameTix.JalvirixLabel label16;
        public JalvirixCheckBox cb_fanSpeedAutoEnabled;
        private global::QuameTix.JalvirixLabel label17;
        public ComboBoxEx cb_opModeBaseDPT;
        private global::QuameTix.JalvirixLabel label18;
        private global::QuameTix.JalvirixLabel label19;
        public JalvirixCheckBox cb_opModeSetback;
        public JalvirixLabel label20;
        protected internal System.Windows.Forms.Panel p_vanesPosition;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInternalKNX_HVAC));
            this.label5 = new QuameTix.JalvirixLabel();
            this.tb_physicalAddress = new QuameTix.JalvirixTextBox();
            this.tt_external = new MetroFramework.Components.MetroToolTip();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new QuameTix.JalvirixLabel();
            this.label2 = new QuameTix.JalvirixLabel();
            this.cb_useExtAddresses = new QuameTix.JalvirixCheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new QuameTix.JalvirixLabel();
            this.cb_opModeDPT1001 = new QuameTix.JalvirixCheckBox();
            this.cb_opModeDPT5001 = new QuameTix.JalvirixCheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label4 = new QuameTix.JalvirixLabel();
            this.label6 = new QuameTix.JalvirixLabel();
            this.label7 = new QuameTix.JalvirixLabel();
            this.cb_tempSensorEnabled = new QuameTix.JalvirixCheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label9 = new QuameTix.JalvirixLabel();
            this.label10 = new QuameTix.JalvirixLabel();
            this.label11 = new QuameTix.JalvirixLabel();
            this.cb_opModeBitControl = new QuameTix.JalvirixCheckBox();
            this.cb_opModeBitStatus = new QuameTix.JalvirixCheckBox();
            this.cb_fanSpeedBitStatus = new QuameTix.JalvirixCheckBox();
            this.cb_fanSpeedBitControl = new QuameTix.JalvirixCheckBox();
            this.label12 = new QuameTix.JalvirixLabel();
            this.label13 = new QuameTix.JalvirixLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label14 = new QuameTix.JalvirixLabel();
            this.cb_vanePositionBitStatus = new QuameTix.JalvirixCheckBox();
            this.cb_vanePositionBitControl = new QuameTix.JalvirixCheckBox();
            this.label15 = new QuameTix.JalvirixLabel();
            this.cb_vanePosAutoEnabled = new QuameTix.JalvirixCheckBox();
            this.label16 = new QuameTix.JalvirixLabel();
            this.cb_fanSpeedAutoEnabled = new QuameTix.JalvirixCheckBox();
            this.label17 = new QuameTix.JalvirixLabel();
            this.label18 = new QuameTix.JalvirixLabel();
            this.label19 = new QuameTix.JalvirixLabel();
            this.cb_opModeSetback = new QuameTix.JalvirixCheckBox();
            this.label20 = new QuameTix.JalvirixLabel();
            this.cb_opModeBaseDPT = new QuameTix.ComboBoxEx();
            this.cb_vanePositionDPT = new QuameTix.ComboBoxEx();
            this.cb_fanSpeedDPT = new QuameTix.ComboBoxEx();
            this.p_vanesPosition = new System.Windows.Forms.Panel();
            this.p_vanesPosition.SuspendLayout();
            this.SuspendLayout();
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // tb_physicalAddress
            // 
            resources.ApplyResources(this.tb_physicalAddress, "tb_physicalAddress");
            this.tb_physicalAddress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_physicalAddress.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_physicalAddress.Name = "tb_physicalAddress";
            this.tb_physicalAddress.Validating += new System.ComponentModel.CancelEventHandler(this.tb_physicalAddress_Validating);
            this.tb_physicalAddress.Validated += new System.EventHandler(this.UpdateFormInfo);
            // 
            // tt_external
            // 
            this.tt_external.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_external.StyleManager = null;
            this.tt_external.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // cb_useExtAddresses
            // 
            resources.ApplyResources(this.cb_useExtAddresses, "cb_useExtAddresses");
            this.cb_useExtAddresses.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_useExtAddresses.Name = "cb_useExtAddresses";
            this.cb_useExtAddresses.Validated += new System.EventHandler(this.UpdateFormInfo);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            // 
            // cb_opModeDPT1001
            // 
            resources.ApplyResources(this.cb_opModeDPT1001, "cb_opModeDPT1001");
            this.cb_opModeDPT1001.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_opModeDPT1001.Name = "cb_opModeDPT1001";
            this.cb_opModeDPT1001.CheckedChanged += new System.EventHandler(this.OpMode_Validated);
            // 
            // cb_opModeDPT5001
            // 
            resources.ApplyResources(this.cb_opModeDPT5001, "cb_opModeDPT5001");
            this.cb_opModeDPT5001.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_opModeDPT5001.Name = "cb_opModeDPT5001";
            this.cb_opModeDPT5001.CheckedChanged += new System.EventHandler(this.OpMode_Validated);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.DimGray;
            this.label4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label4.Name = "label4";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // cb_tempSensorEnabled
            // 
            resources.ApplyResources(this.cb_tempSensorEnabled, "cb_tempSensorEnabled");
            this.cb_tempSensorEnabled.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_tempSensorEnabled.Name = "cb_tempSensorEnabled";
            this.cb_tempSensorEnabled.CheckedChanged += new System.EventHandler(this.TempSensor_Validated);
            this.cb_tempSensorEnabled.Validated += new System.EventHandler(this.TempSensor_Validated);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.DimGray;
            this.label9.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // cb_opModeBitControl
            // 
            resources.ApplyResources(this.cb_opModeBitControl, "cb_opModeBitControl");
            this.cb_opModeBitControl.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_opModeBitControl.Name = "cb_opModeBitControl";
            this.cb_opModeBitControl.CheckedChanged += new System.EventHandler(this.OpMode_Validated);
            // 
            // cb_opModeBitStatus
            // 
            resources.ApplyResources(this.cb_opModeBitStatus, "cb_opModeBitStatus");
            this.cb_opModeBitStatus.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_opModeBitStatus.Name = "cb_opModeBitStatus";
            this.cb_opModeBitStatus.CheckedChanged += new System.EventHandler(this.OpMode_Validated);
            // 
            // cb_fanSpeedBitStatus
            // 
            resources.ApplyResources(this.cb_fanSpeedBitStatus, "cb_fanSpeedBitStatus");
            this.cb_fanSpeedBitStatus.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_fanSpeedBitStatus.Name = "cb_fanSpeedBitStatus";
            this.cb_fanSpeedBitStatus.CheckedChanged += new System.EventHandler(this.FanSpeed_Validated);
            // 
            // cb_fanSpeedBitControl
            // 
            resources.ApplyResources(this.cb_fanSpeedBitControl, "cb_fanSpeedBitControl");
            this.cb_fanSpeedBitControl.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_fanSpeedBitControl.Name = "cb_fanSpeedBitControl";
            this.cb_fanSpeedBitControl.CheckedChanged += new System.EventHandler(this.FanSpeed_Validated);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.DimGray;
            this.label14.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label14.Name = "label14";
            // 
            // cb_vanePositionBitStatus
            // 
            resources.ApplyResources(this.cb_vanePositionBitStatus, "cb_vanePositionBitStatus");
            this.cb_vanePositionBitStatus.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_vanePositionBitStatus.Name = "cb_vanePositionBitStatus";
            this.cb_vanePositionBitStatus.CheckedChanged += new System.EventHandler(this.VanePos_Validated);
            // 
            // cb_vanePositionBitControl
            // 
            resources.ApplyResources(this.cb_vanePositionBitControl, "cb_vanePositionBitControl");
            this.cb_vanePositionBitControl.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_vanePositionBitControl.Name = "cb_vanePositionBitControl";
            this.cb_vanePositionBitControl.CheckedChanged += new System.EventHandler(this.VanePos_Validated);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label15.Name = "label15";
            // 
            // cb_vanePosAutoEnabled
            // 
            resources.ApplyResources(this.cb_vanePosAutoEnabled, "cb_vanePosAutoEnabled");
            this.cb_vanePosAutoEnabled.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_vanePosAutoEnabled.Name = "cb_vanePosAutoEnabled";
            this.cb_vanePosAutoEnabled.CheckedChanged += new System.EventHandler(this.VanePos_Validated);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label16.Name = "label16";
            // 
            // cb_fanSpeedAutoEnabled
            // 
            resources.ApplyResources(this.cb_fanSpeedAutoEnabled, "cb_fanSpeedAutoEnabled");
            this.cb_fanSpeedAutoEnabled.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_fanSpeedAutoEnabled.Name = "cb_fanSpeedAutoEnabled";
            this.cb_fanSpeedAutoEnabled.CheckedChanged += new System.EventHandler(this.FanSpeed_Validated);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label17.Name = "label17";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label18.Name = "label18";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label19.Name = "label19";
            // 
            // cb_opModeSetback
            // 
            resources.ApplyResources(this.cb_opModeSetback, "cb_opModeSetback");
            this.cb_opModeSetback.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_opModeSetback.Name = "cb_opModeSetback";
            this.cb_opModeSetback.CheckedChanged += new System.EventHandler(this.OpMode_Validated);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label20.Name = "label20";
            // 
            // cb_opModeBaseDPT
            // 
            this.cb_opModeBaseDPT.BackColor = System.Drawing.Color.White;
            this.cb_opModeBaseDPT.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_opModeBaseDPT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_opModeBaseDPT, "cb_opModeBaseDPT");
            this.cb_opModeBaseDPT.FormattingEnabled = true;
            this.cb_opModeBaseDPT.GreyedBackColor = false;
            this.cb_opModeBaseDPT.Items.AddRange(new object[] {
            resources.GetString("cb_opModeBaseDPT.Items"),
            resources.GetString("cb_opModeBaseDPT.Items1")});
            this.cb_opModeBaseDPT.Name = "cb_opModeBaseDPT";
            this.cb_opModeBaseDPT.Validated += new System.EventHandler(this.OpMode_Validated);
            // 
            // cb_vanePositionDPT
            // 
            this.cb_vanePositionDPT.BackColor = System.Drawing.Color.White;
            this.cb_vanePositionDPT.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_vanePositionDPT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_vanePositionDPT, "cb_vanePositionDPT");
            this.cb_vanePositionDPT.FormattingEnabled = true;
            this.cb_vanePositionDPT.GreyedBackColor = false;
            this.cb_vanePositionDPT.Items.AddRange(new object[] {
            resources.GetString("cb_vanePositionDPT.Items"),
            resources.GetString("cb_vanePositionDPT.Items1")});
            this.cb_vanePositionDPT.Name = "cb_vanePositionDPT";
            this.cb_vanePositionDPT.Validated += new System.EventHandler(this.VanePos_Validated);
            // 
            // cb_fanSpeedDPT
            // 
            this.cb_fanSpeedDPT.BackColor = System.Drawing.Color.White;
            this.cb_fanSpeedDPT.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_fanSpeedDPT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_fanSpeedDPT, "cb_fanSpeedDPT");
            this.cb_fanSpeedDPT.FormattingEnabled = true;
            this.cb_fanSpeedDPT.GreyedBackColor = false;
            this.cb_fanSpeedDPT.Items.AddRange(new object[] {
            resources.GetString("cb_fanSpeedDPT.Items"),
            resources.GetString("cb_fanSpeedDPT.Items1")});
            this.cb_fanSpeedDPT.Name = "cb_fanSpeedDPT";
            this.cb_fanSpeedDPT.Validated += new System.EventHandler(this.FanSpeed_Validated);
            // 
            // p_vanesPosition
            // 
            this.p_vanesPosition.Controls.Add(this.panel5);
            this.p_vanesPosition.Controls.Add(this.label14);
            this.p_vanesPosition.Controls.Add(this.label13);
            this.p_vanesPosition.Controls.Add(this.cb_vanePositionDPT);
            this.p_vanesPosition.Controls.Add(this.label15);
            this.p_vanesPosition.Controls.Add(this.cb_vanePositionBitControl);
            this.p_vanesPosition.Controls.Add(this.cb_vanePositionBitStatus);
            this.p_vanesPosition.Controls.Add(this.label16);
            this.p_vanesPosition.Controls.Add(this.cb_vanePosAutoEnabled);
            resources.ApplyResources(this.p_vanesPosition, "p_vanesPosition");
            this.p_vanesPosition.Name = "p_vanesPosition";
            // 
            // frmInternalKNX_HVAC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.p_vanesPosition);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.cb_opModeSetback);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.cb_opModeBaseDPT);
            this.Controls.Add(this.cb_fanSpeedAutoEnabled);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.cb_fanSpeedBitStatus);
            this.Controls.Add(this.cb_fanSpeedBitControl);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.cb_opModeBitStatus);
            this.Controls.Add(this.cb_opModeBitControl);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.cb_fanSpeedDPT);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.cb_tempSensorEnabled);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cb_opModeDPT5001);
            this.Controls.Add(this.cb_opModeDPT1001);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cb_useExtAddresses);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tb_physicalAddress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmInternalKNX_HVAC";
            this.Load += new System.EventHandler(this.frmInternalKNX_HVAC_Load);
            this.p_vanesPosition.ResumeLayout(false);
            this.p_vanesPosition.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
