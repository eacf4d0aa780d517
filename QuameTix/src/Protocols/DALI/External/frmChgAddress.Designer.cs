using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuameTix.Properties;

namespace QuameTix.Protocols.DALI.External
{
    public class frmChgAddress : MetroFramework.Forms.MetroForm
    {
        #region Properties

        public int NewAddress { get; set; }

        private int _oldAddress;
        private List<DaliScannedECG> _scannedDevices;
        private bool _onlydisable;

        #endregion Properties

        #region Controls

        protected internal IContainer components;
        private TransparentPanel p_discover;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn2;
        private NumericBoxEx nb_shortAddress;
        protected internal MetroFramework.Components.MetroToolTip tt_chgAddress;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel l_oldAddress;
        private JalvirixLabel label2;
        private JalvirixLabel label1;
        private JalvirixLabel label3;
        private JalvirixCheckBox cb_disableSA;

        #endregion Controls

        public frmChgAddress(int oldAddress, List<DaliScannedECG> devices, bool onlyDisable)
        {
            // needed to apply the style of the main form to this form and its controls.
            Owner = Program.GetMainForm();

            _oldAddress = oldAddress;
            _scannedDevices = devices;
            _onlydisable = onlyDisable;

            InitializeComponent();

            //Track screen.
            JalvirixAnalytics.TrackScreen(Name);
        }

        #region UI
        private void SetCustomTooltips()
        {
            tt_chgAddress.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_chgAddress.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);

            tt_chgAddress.SetToolTip(cb_disableSA, Properties.Resources.tooltip_dali_cb_disableSA);
            tt_chgAddress.SetToolTip(nb_shortAddress, Properties.Resources.tooltip_dali_nb_shortAddress);
        }
        #endregion UI

        #region Buttons

        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            if (cb_disableSA.Checked)
            {
                NewAddress = 255;
            }
            else
            {
                NewAddress = (int)nb_shortAddress.Value;
            }

            //We check if the new address is in use (255 does not count)
            if (NewAddress != 255 && _scannedDevices.FindIndex(x => x.ShortAddress == NewAddress) != -1)
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.msg_saUsed, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            DialogResult = DialogResult.OK;

            Close();
        }

        #endregion Buttons

        #region Events

        private void cb_disableSA_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_disableSA.Checked)
            {
                nb_shortAddress.Enabled = false;
            }
            else
            {
                nb_shortAddress.Enabled = true;
            }
        }

        private void frmChgAddress_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            // Initialization

            //We set the value and label from the place that compelted the form.
            if (_oldAddress == -1)
            {
                l_oldAddress.Text = "-";

                //We get the next available short address.
                JalvirixDali.GetMinAddress(_scannedDevices, out int minAddress);
                nb_shortAddress.Value = minAddress;
            }
            else
            {
                l_oldAddress.Text = _oldAddress.ToString();
                nb_shortAddress.Value = _oldAddress;
            }

            if (_onlydisable)
            {
                nb_shortAddress.Value = 0;
                nb_shortAddress.Enabled = false;
                cb_disableSA.Checked = true;
                cb_disableSA.Enabled = false;
            }

            SetCustomTooltips();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Events

        #region Designer

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmChgAddress));
            p_discover = new TransparentPanel();
            cb_disableSA = new JalvirixCheckBox();
            label3 = new JalvirixLabel();
            l_oldAddress = new JalvirixLabel();
            nb_shortAddress = new NumericBoxEx();
            label2 = new JalvirixLabel();
            label1 = new JalvirixLabel();
            b_cancel = new JalvirixButton();
            b_save = new JalvirixButton();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewButtonColumn1 = new DataGridViewButtonColumn();
            dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            dataGridViewButtonColumn2 = new DataGridViewButtonColumn();
            tt_chgAddress = new MetroFramework.Components.MetroToolTip();
            p_discover.SuspendLayout();
            ((ISupportInitialize)nb_shortAddress).BeginInit();
            SuspendLayout();
            // 
            // p_discover
            // 
            resources.ApplyResources(p_discover, "p_discover");
            p_discover.Controls.Add(cb_disableSA);
            p_discover.Controls.Add(label3);
            p_discover.Controls.Add(l_oldAddress);
            p_discover.Controls.Add(nb_shortAddress);
            p_discover.Controls.Add(label2);
            p_discover.Controls.Add(label1);
            p_discover.Controls.Add(b_cancel);
            p_discover.Controls.Add(b_save);
            p_discover.Name = "p_discover";
            // 
            // cb_disableSA
            // 
            resources.ApplyResources(cb_disableSA, "cb_disableSA");
            cb_disableSA.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            cb_disableSA.Name = "cb_disableSA";
            cb_disableSA.CheckedChanged += new EventHandler(cb_disableSA_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.ForeColor = Color.Black;
            label3.JalvirixStyle = JalvirixLabelStyle.Small;
            label3.Name = "label3";
            // 
            // l_oldAddress
            // 
            resources.ApplyResources(l_oldAddress, "l_oldAddress");
            l_oldAddress.ForeColor = Color.Black;
            l_oldAddress.JalvirixStyle = JalvirixLabelStyle.Small;
            l_oldAddress.Name = "l_oldAddress";
            // 
            // nb_shortAddress
            // 
            resources.ApplyResources(nb_shortAddress, "nb_shortAddress");
            nb_shortAddress.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_shortAddress.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            nb_shortAddress.Name = "nb_shortAddress";
            nb_shortAddress.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = Color.Black;
            label2.JalvirixStyle = JalvirixLabelStyle.Small;
            label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = Color.Black;
            label1.JalvirixStyle = JalvirixLabelStyle.Small;
            label1.Name = "label1";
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
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewButtonColumn1
            // 
            dataGridViewButtonColumn1.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewButtonColumn2
            // 
            dataGridViewButtonColumn2.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            // 
            // tt_chgAddress
            // 
            tt_chgAddress.Style = MetroFramework.MetroColorStyle.Teal;
            tt_chgAddress.StyleManager = null;
            tt_chgAddress.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmChgAddress
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(p_discover);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmChgAddress";
            Resizable = false;
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            ShowMessageCancel = false;
            Load += new EventHandler(frmChgAddress_Load);
            p_discover.ResumeLayout(false);
            p_discover.PerformLayout();
            ((ISupportInitialize)nb_shortAddress).EndInit();
            ResumeLayout(false);
        }

        #endregion Designer

    }
}
