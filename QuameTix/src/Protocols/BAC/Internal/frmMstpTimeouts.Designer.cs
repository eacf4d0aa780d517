using MetroFramework.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Protocols.BAC.Internal
{
    public class frmMstpTimeouts : MetroForm
    {
        public short PfmTimeout { get; set; }
        public short TpTimeout { get; set; }

        public frmMstpTimeouts(short pfmTimeout, short tpTimeout)
        {
            //Set form owner going for main form
            this.Owner = Program.GetMainForm();

            PfmTimeout = pfmTimeout;
            TpTimeout = tpTimeout;

            InitializeComponent();

            JalvirixAnalytics.TrackScreen(this.Name);
        }

        private void frmMstpTimeouts_Load(object sender, EventArgs e)
        {
            var form = new TabOrderManager(this);
            form.SetTabOrder();

            SetCustomTooltips();
            InitializeControls();
        }

        private void SetCustomTooltips()
        {
            // Set tooltips
            tt_mstpTimeout.SetToolTip(this.nb_pfmTimeout, Resources.tt_nb_pfmTimeout);
            tt_mstpTimeout.SetToolTip(this.nb_tpTimeout, Resources.tt_nb_tpTimeout);
            tt_mstpTimeout.SetToolTip(this.b_save, Properties.Resources.tooltip_b_save);
            tt_mstpTimeout.SetToolTip(this.b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        public void InitializeControls()
        {
            nb_pfmTimeout.Value = PfmTimeout;
            nb_tpTimeout.Value = TpTimeout;
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            PfmTimeout = (short)nb_pfmTimeout.Value;
            TpTimeout = (short)nb_tpTimeout.Value;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMstpTimeouts));
            this.transparentPanel1 = new TransparentPanel();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.b_cancel = new JalvirixButton();
            this.nb_tpTimeout = new NumericBoxEx();
            this.b_save = new JalvirixButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.nb_pfmTimeout = new NumericBoxEx();
            this.label21 = new JalvirixLabel();
            this.label10 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.tt_mstpTimeout = new MetroFramework.Components.MetroToolTip();
            this.transparentPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tpTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pfmTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // transparentPanel1
            // 
            resources.ApplyResources(this.transparentPanel1, "transparentPanel1");
            this.transparentPanel1.Controls.Add(this.jalvirixLabel2);
            this.transparentPanel1.Controls.Add(this.jalvirixLabel1);
            this.transparentPanel1.Controls.Add(this.b_cancel);
            this.transparentPanel1.Controls.Add(this.nb_tpTimeout);
            this.transparentPanel1.Controls.Add(this.b_save);
            this.transparentPanel1.Controls.Add(this.panel2);
            this.transparentPanel1.Controls.Add(this.nb_pfmTimeout);
            this.transparentPanel1.Controls.Add(this.label21);
            this.transparentPanel1.Controls.Add(this.label10);
            this.transparentPanel1.Controls.Add(this.label11);
            this.transparentPanel1.Name = "transparentPanel1";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // nb_tpTimeout
            // 
            resources.ApplyResources(this.nb_tpTimeout, "nb_tpTimeout");
            this.nb_tpTimeout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tpTimeout.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nb_tpTimeout.Name = "nb_tpTimeout";
            this.nb_tpTimeout.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // nb_pfmTimeout
            // 
            resources.ApplyResources(this.nb_pfmTimeout, "nb_pfmTimeout");
            this.nb_pfmTimeout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_pfmTimeout.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nb_pfmTimeout.Name = "nb_pfmTimeout";
            this.nb_pfmTimeout.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = System.Drawing.Color.DimGray;
            this.label21.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label21.Name = "label21";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // tt_mstpTimeout
            // 
            this.tt_mstpTimeout.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_mstpTimeout.StyleManager = null;
            this.tt_mstpTimeout.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmMstpTimeouts
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.transparentPanel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMstpTimeouts";
            this.Resizable = false;
            this.ShadowType = MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmMstpTimeouts_Load);
            this.transparentPanel1.ResumeLayout(false);
            this.transparentPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tpTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pfmTimeout)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private TransparentPanel transparentPanel1;
        public System.Windows.Forms.Panel panel2;
        private JalvirixLabel label21;
        public NumericBoxEx nb_tpTimeout;
        public NumericBoxEx nb_pfmTimeout;
        private JalvirixLabel label10;
        private JalvirixLabel label11;
        private MetroFramework.Components.MetroToolTip tt_mstpTimeout;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel jalvirixLabel1;
    }
}
