/*
 * Provides the external KNX settings as a borderless panel with a physical-address text box and an
 * extended-address check box. Each control's Validated event goes through UpdateFormInfo into the
 * public UpdateInfo event, so listeners only hear about values that got past Validating. The
 * address box's Validating handler shows a message box for bad text and keeps focus there. On Load
 * the tab order is set and the screen is tracked under the form's Name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuameTix;
using MetroFramework;
using MetroFramework.Components;

namespace QuameTix.Protocols.KNX.External
{
    /// <summary>
    /// Settings panel for the external KNX side: the gateway's physical address and the
    /// extended-address checkbox. UpdateInfo fires after either passes validation, and
    /// ExternalKnx.UpdateInfoExternal reads the control by its Name.
    /// </summary>
    public class frmExternalKnx : Form
    {
        protected internal IContainer components;
        protected internal JalvirixLabel label5;
        protected internal MetroToolTip tt_external;
        protected internal Panel panel1;
        protected internal JalvirixLabel label1;
        protected internal JalvirixLabel label2;
        public JalvirixTextBox tb_physicalAddress;
        public JalvirixCheckBox cb_useExtAddresses;
        public event System.EventHandler UpdateInfo;

        public frmExternalKnx()
        {
            InitializeComponent();
        }

        void UpdateFormInfo(object sender, System.EventArgs e)
        {
            // The original sender is passed on, so a listener can tell which control changed; with
            // no subscriber nothing is raised.
            UpdateInfo?.Invoke(sender, e);
        }

        void tb_physicalAddress_Validating(object sender, CancelEventArgs e)
        {
            JalvirixTextBox tb_physicalAddress = (JalvirixTextBox)sender;

            string message = "";
            if (!JalvirixKnx.IsValidKNXPhysicalAddress(tb_physicalAddress.Text, out message))
            {
                // When the panel is embedded, the message box is parented to the hosting top-level
                // window; when it stands alone, this form is used.
                MetroMessageBox.Show(this.TopLevelControl ?? this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Focus stays in the box until the address is valid, so UpdateInfo is not raised
                // for bad input.
                e.Cancel = true;
            }

            // This runs whether or not the address was accepted, so the text left in the box is
            // rewritten on every validation.
            tb_physicalAddress.Text = QuameTix.JalvirixUtils.CommonUtils.RemoveNegativeSignFromZero(tb_physicalAddress.Text);
        }

        void frmExternalKnx_Load(object sender, EventArgs e)
        {
            // Tab order is set at Load, after InitializeComponent has added every control.
            var tom = new TabOrderManager(this);
            tom.SetTabOrder();

            JalvirixAnalytics.TrackScreen(this.Name);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.label5 = new JalvirixLabel();
            this.tb_physicalAddress = new JalvirixTextBox();
            this.tt_external = new MetroToolTip();
            this.panel1 = new Panel();
            this.label1 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.cb_useExtAddresses = new JalvirixCheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Location = new Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Text = "KNX";
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.LightGray;
            this.panel1.Location = new Point(10, 35);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(300, 1);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Location = new Point(10, 50);
            this.label5.Name = "label5";
            this.label5.Text = "Physical address";
            // 
            // tb_physicalAddress
            // 
            this.tb_physicalAddress.ForeColor = Color.FromArgb(0, 0, 0);
            this.tb_physicalAddress.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_physicalAddress.Location = new Point(175, 47);
            this.tb_physicalAddress.Name = "tb_physicalAddress";
            this.tb_physicalAddress.Size = new Size(100, 23);
            this.tt_external.SetToolTip(this.tb_physicalAddress, "Enter the physical address.");
            this.tb_physicalAddress.Validating += new CancelEventHandler(this.tb_physicalAddress_Validating);
            this.tb_physicalAddress.Validated += new EventHandler(this.UpdateFormInfo);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Location = new Point(10, 82);
            this.label2.Name = "label2";
            this.label2.Text = "Use extended addresses";
            // 
            // cb_useExtAddresses
            // 
            this.cb_useExtAddresses.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_useExtAddresses.Location = new Point(175, 80);
            this.cb_useExtAddresses.Name = "cb_useExtAddresses";
            this.cb_useExtAddresses.Size = new Size(20, 20);
            this.tt_external.SetToolTip(this.cb_useExtAddresses, "Use ext addresses.");
            this.cb_useExtAddresses.Validated += new EventHandler(this.UpdateFormInfo);
            // 
            // tt_external
            // 
            this.tt_external.Style = MetroColorStyle.Teal;
            this.tt_external.StyleManager = null;
            this.tt_external.Theme = MetroThemeStyle.Light;
            // 
            // frmExternalKnx
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(330, 120);
            this.Controls.Add(this.cb_useExtAddresses);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tb_physicalAddress);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmExternalKnx";
            this.Load += new EventHandler(this.frmExternalKnx_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
