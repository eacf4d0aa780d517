/*
 * Hosts a borderless settings panel holding a physical-address text box and an extended-addresses
 * check box. The text box is checked when it loses focus. Once either control validates, the form
 * re-raises UpdateInfo so the owner can read the public controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuameTix;
using QuameTix.JalvirixUtils;
using MetroFramework;
using MetroFramework.Components;

namespace QuameTix.Protocols.KNX.Internal
{
    public class frmInternalKNX : Form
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
        public frmInternalKNX()
        {
            InitializeComponent();
        }
        void UpdateFormInfo(object sender, System.EventArgs e)
        {
            // Invoke throws if no handler is attached, so the owner must subscribe to UpdateInfo
            // before either control can validate.
            UpdateInfo.Invoke(sender, e);
        }
        void tb_physicalAddress_Validating(object sender, CancelEventArgs e)
        {
            JalvirixTextBox tb_physicalAddress = (JalvirixTextBox)sender;

            string message = "";
            bool isValidKNXPhysicalAddress = JalvirixKnx.IsValidKNXPhysicalAddress(tb_physicalAddress.Text, out message);

            if (!isValidKNXPhysicalAddress)
            {
                MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Cancelling keeps focus in the box and stops Validated, so UpdateInfo is not
                // raised for an invalid address.
                e.Cancel = true;
            }

            // This runs whether or not the address was valid, rewriting the text after the check.
            tb_physicalAddress.Text = QuameTix.JalvirixUtils.CommonUtils.RemoveNegativeSignFromZero(tb_physicalAddress.Text);
        }

        void frmInternalKNX_Load(object sender, EventArgs e)
        {
            // Tab order is set on load, after InitializeComponent has added every control.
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmInternalKNX));
            this.label5 = new JalvirixLabel();
            this.tb_physicalAddress = new JalvirixTextBox();
            this.tt_external = new MetroToolTip();
            this.panel1 = new Panel();
            this.label1 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.cb_useExtAddresses = new JalvirixCheckBox();
            this.SuspendLayout();
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            this.tt_external.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // tb_physicalAddress
            // 
            resources.ApplyResources(this.tb_physicalAddress, "tb_physicalAddress");
            this.tb_physicalAddress.ForeColor = Color.FromArgb(0, 0, 0);
            this.tb_physicalAddress.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_physicalAddress.Name = "tb_physicalAddress";
            this.tt_external.SetToolTip(this.tb_physicalAddress, resources.GetString("tb_physicalAddress.ToolTip"));
            this.tb_physicalAddress.Validating += new CancelEventHandler(this.tb_physicalAddress_Validating);
            this.tb_physicalAddress.Validated += new EventHandler(this.UpdateFormInfo);
            // 
            // tt_external
            // 
            this.tt_external.Style = MetroColorStyle.Teal;
            this.tt_external.StyleManager = null;
            this.tt_external.Theme = MetroThemeStyle.Light;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = Color.LightGray;
            this.panel1.Name = "panel1";
            this.tt_external.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            this.tt_external.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            this.tt_external.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // cb_useExtAddresses
            // 
            resources.ApplyResources(this.cb_useExtAddresses, "cb_useExtAddresses");
            this.cb_useExtAddresses.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_useExtAddresses.Name = "cb_useExtAddresses";
            this.tt_external.SetToolTip(this.cb_useExtAddresses, resources.GetString("cb_useExtAddresses.ToolTip"));
            this.cb_useExtAddresses.Validated += new EventHandler(this.UpdateFormInfo);
            // 
            // frmInternalKNX
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.cb_useExtAddresses);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tb_physicalAddress);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmInternalKNX";
            this.tt_external.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new EventHandler(this.frmInternalKNX_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
