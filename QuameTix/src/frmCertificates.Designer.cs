using QuameTix.JalvirixUtils;

namespace QuameTix
{
    using MetroFramework.Components;

    partial class frmCertificates
    {
        protected internal System.ComponentModel.IContainer components = null;
        private TransparentPanel p_firmware;
        protected internal MetroToolTip tt_firmware;
        protected internal System.Windows.Forms.Panel p_progress;
        protected internal System.Windows.Forms.Panel panel4;
        private JalvirixButton b_browseFirmware;
        private MetroFramework.Controls.MetroProgressBar pb_transferCert;
        private JalvirixButton b_sendFirmware;
        private JalvirixLabel l_transfering;
        private JalvirixButton b_close;
        private JalvirixLabel l_bytesSent;
        private JalvirixLabel l_currentVersion;
        private JalvirixLabel label3;
        private JalvirixLabel l_newVersion;
        private JalvirixLabel label7;
        private JalvirixLabel label10;
        private JalvirixLabel label5;


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCertificates));
            tt_firmware = new MetroToolTip();
            p_firmware = new TransparentPanel();
            panel4 = new System.Windows.Forms.Panel();
            p_progress = new System.Windows.Forms.Panel();
            pb_transferCert = new MetroFramework.Controls.MetroProgressBar();
            l_transfering = new JalvirixLabel();
            l_bytesSent = new JalvirixLabel();
            label10 = new JalvirixLabel();
            label5 = new JalvirixLabel();
            l_newVersion = new JalvirixLabel();
            label7 = new JalvirixLabel();
            l_currentVersion = new JalvirixLabel();
            label3 = new JalvirixLabel();
            b_close = new JalvirixButton();
            b_sendFirmware = new JalvirixButton();
            b_browseFirmware = new JalvirixButton();
            p_firmware.SuspendLayout();
            p_progress.SuspendLayout();
            SuspendLayout();
            // 
            // tt_firmware
            // 
            tt_firmware.Style = MetroFramework.MetroColorStyle.Blue;
            tt_firmware.StyleManager = null;
            tt_firmware.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_firmware
            // 
            resources.ApplyResources(p_firmware, "p_firmware");
            p_firmware.Controls.Add(panel4);
            p_firmware.Controls.Add(p_progress);
            p_firmware.Controls.Add(label10);
            p_firmware.Controls.Add(label5);
            p_firmware.Controls.Add(l_newVersion);
            p_firmware.Controls.Add(label7);
            p_firmware.Controls.Add(l_currentVersion);
            p_firmware.Controls.Add(label3);
            p_firmware.Controls.Add(b_close);
            p_firmware.Controls.Add(b_sendFirmware);
            p_firmware.Controls.Add(b_browseFirmware);
            p_firmware.Name = "p_firmware";
            tt_firmware.SetToolTip(p_firmware, resources.GetString("p_firmware.ToolTip"));
            // 
            // panel4
            // 
            resources.ApplyResources(panel4, "panel4");
            panel4.BackColor = System.Drawing.Color.LightGray;
            panel4.Name = "panel4";
            tt_firmware.SetToolTip(panel4, resources.GetString("panel4.ToolTip"));
            // 
            // p_progress
            // 
            resources.ApplyResources(p_progress, "p_progress");
            p_progress.Controls.Add(pb_transferCert);
            p_progress.Controls.Add(l_transfering);
            p_progress.Controls.Add(l_bytesSent);
            p_progress.Name = "p_progress";
            tt_firmware.SetToolTip(p_progress, resources.GetString("p_progress.ToolTip"));
            // 
            // pb_transferCert
            // 
            resources.ApplyResources(pb_transferCert, "pb_transferCert");
            pb_transferCert.MarqueeAnimationSpeed = 300;
            pb_transferCert.Name = "pb_transferFIRM";
            tt_firmware.SetToolTip(pb_transferCert, resources.GetString("pb_transferCert.ToolTip"));
            // 
            // l_transfering
            // 
            resources.ApplyResources(l_transfering, "l_transfering");
            l_transfering.ForeColor = System.Drawing.Color.Black;
            l_transfering.JalvirixStyle = JalvirixLabelStyle.Small;
            l_transfering.Name = "l_transfering";
            tt_firmware.SetToolTip(l_transfering, resources.GetString("l_transfering.ToolTip"));
            //
            // l_bytesSent
            // 
            resources.ApplyResources(l_bytesSent, "l_bytesSent");
            l_bytesSent.ForeColor = System.Drawing.Color.Black;
            l_bytesSent.JalvirixStyle = JalvirixLabelStyle.Small;
            l_bytesSent.Name = "l_bytesSent";
            tt_firmware.SetToolTip(l_bytesSent, resources.GetString("l_bytesSent.ToolTip"));
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.ForeColor = System.Drawing.Color.Black;
            label10.JalvirixStyle = JalvirixLabelStyle.Small;
            label10.Name = "label10";
            tt_firmware.SetToolTip(label10, resources.GetString("label10.ToolTip"));
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.ForeColor = System.Drawing.Color.Black;
            label5.JalvirixStyle = JalvirixLabelStyle.Small;
            label5.Name = "label5";
            tt_firmware.SetToolTip(label5, resources.GetString("label5.ToolTip"));
            // 
            // l_newVersion
            // 
            resources.ApplyResources(l_newVersion, "l_newVersion");
            l_newVersion.ForeColor = System.Drawing.Color.Black;
            l_newVersion.JalvirixStyle = JalvirixLabelStyle.Small;
            l_newVersion.Name = "l_newVersion";
            tt_firmware.SetToolTip(l_newVersion, resources.GetString("l_newVersion.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.ForeColor = System.Drawing.Color.Black;
            label7.JalvirixStyle = JalvirixLabelStyle.Small;
            label7.Name = "label7";
            tt_firmware.SetToolTip(label7, resources.GetString("label7.ToolTip"));
            // 
            // l_currentVersion
            // 
            resources.ApplyResources(l_currentVersion, "l_currentVersion");
            l_currentVersion.ForeColor = System.Drawing.Color.Black;
            l_currentVersion.JalvirixStyle = JalvirixLabelStyle.Small;
            l_currentVersion.Name = "l_currentVersion";
            tt_firmware.SetToolTip(l_currentVersion, resources.GetString("l_currentVersion.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.ForeColor = System.Drawing.Color.Black;
            label3.JalvirixStyle = JalvirixLabelStyle.Small;
            label3.Name = "label3";
            tt_firmware.SetToolTip(label3, resources.GetString("label3.ToolTip"));
            // 
            // b_close
            // 
            resources.ApplyResources(b_close, "b_close");
            b_close.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_close.Name = "b_close";
            b_close.TabStop = false;
            tt_firmware.SetToolTip(b_close, resources.GetString("b_close.ToolTip"));
            b_close.Click += new System.EventHandler(b_close_Click);
            // 
            // b_sendFirmware
            // 
            resources.ApplyResources(b_sendFirmware, "b_sendFirmware");
            b_sendFirmware.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_sendFirmware.Name = "b_sendFirmware";
            tt_firmware.SetToolTip(b_sendFirmware, resources.GetString("b_sendFirmware.ToolTip"));
            b_sendFirmware.Click += new System.EventHandler(b_send_Click);
            // 
            // b_browseFirmware
            // 
            resources.ApplyResources(b_browseFirmware, "b_browseFirmware");
            b_browseFirmware.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_browseFirmware.Name = "b_browseFirmware";
            b_browseFirmware.TabStop = false;
            tt_firmware.SetToolTip(b_browseFirmware, resources.GetString("b_browseFirmware.ToolTip"));
            b_browseFirmware.Click += new System.EventHandler(b_browse_Click);
            // 
            // frmCertificates
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ControlBox = false;
            Controls.Add(p_firmware);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmCertificates";
            Resizable = false;
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            tt_firmware.SetToolTip(this, resources.GetString("$this.ToolTip"));
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(frmFirmware_FormClosing);
            Load += new System.EventHandler(frmFirmware_Load);
            KeyDown += new System.Windows.Forms.KeyEventHandler(frmFirmware_KeyDown);
            p_firmware.ResumeLayout(false);
            p_firmware.PerformLayout();
            p_progress.ResumeLayout(false);
            p_progress.PerformLayout();
            ResumeLayout(false);
        }
    }
}
