using MetroFramework.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Protocols.BAC.Internal
{
    public class frmBACDescription : MetroForm
    {
        /// <summary>
        ///  Indicates whether the BAC description can be included in the gateway configuration
        /// </summary>
        public bool BacDescriptionAllowed { get; set; }

        /// <summary>
        ///  Indicates whether the BAC description should be included in the gateway configuration
        /// </summary>
        public bool IncludeBacDescription { get; set; }

        /// <summary>
        ///  Indicates whether the gateway BAC description should be the extended description
        /// </summary>
        public bool HasExtendedBacDescription { get; set; }

        private void frmBACDescription_Load(object sender, EventArgs e)
        {
            var form = new TabOrderManager(this);
            form.SetTabOrder();

            InitializeControls();
        }

        /// <summary>
        /// Sets BAC description version and form owner
        /// </summary>
        /// <param name="includeBACDescription"></param>
        /// <param name="hasExtendedBacDescription"></param>
        /// <param name="enabled"></param>
        public frmBACDescription(bool includeBACDescription, bool hasExtendedBacDescription, bool enabled)
        {
            //Set form owner going for main form
            this.Owner = Program.GetMainForm();

            IncludeBacDescription = includeBACDescription;
            HasExtendedBacDescription = hasExtendedBacDescription;
            BacDescriptionAllowed = enabled;

            InitializeComponent();

            JalvirixAnalytics.TrackScreen(this.Name);
        }

        public void InitializeControls()
        {
            if (!IncludeBacDescription)
            {
                this.rb_disabled.Checked = true;
            }
            else if (!HasExtendedBacDescription)
            {
                this.rb_enabled.Checked = true;
            }
            else
            {
                this.rb_extended.Checked = true;
            }

            if (!BacDescriptionAllowed)
            {
                this.p_radioButtons.Enabled = false;
                this.lb_title.Text += " " + Resources.text_notAvailable;
            }
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;

            IncludeBacDescription = rb_enabled.Checked || rb_extended.Checked;
            HasExtendedBacDescription = rb_extended.Checked;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBACDescription));
            this.panel1 = new System.Windows.Forms.Panel();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.lb_title = new JalvirixLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.p_notes = new System.Windows.Forms.Panel();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_radioButtons = new System.Windows.Forms.Panel();
            this.rb_disabled = new JalvirixRadioButton();
            this.rb_enabled = new JalvirixRadioButton();
            this.rb_extended = new JalvirixRadioButton();
            this.panel1.SuspendLayout();
            this.p_notes.SuspendLayout();
            this.p_radioButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.p_radioButtons);
            this.panel1.Controls.Add(this.jalvirixLabel1);
            this.panel1.Controls.Add(this.b_save);
            this.panel1.Controls.Add(this.b_cancel);
            this.panel1.Controls.Add(this.lb_title);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.p_notes);
            this.panel1.Name = "panel1";
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // lb_title
            // 
            resources.ApplyResources(this.lb_title, "lb_title");
            this.lb_title.ForeColor = System.Drawing.Color.DimGray;
            this.lb_title.JalvirixStyle = JalvirixLabelStyle.Title;
            this.lb_title.Name = "lb_title";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            this.panel5.Name = "panel5";
            // 
            // p_notes
            // 
            this.p_notes.Controls.Add(this.jalvirixLabel3);
            resources.ApplyResources(this.p_notes, "p_notes");
            this.p_notes.Name = "p_notes";
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // dataGridViewTextBoxColumn1
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // p_radioButtons
            // 
            this.p_radioButtons.Controls.Add(this.rb_extended);
            this.p_radioButtons.Controls.Add(this.rb_enabled);
            this.p_radioButtons.Controls.Add(this.rb_disabled);
            resources.ApplyResources(this.p_radioButtons, "p_radioButtons");
            this.p_radioButtons.Name = "p_radioButtons";
            // 
            // rb_disabled
            // 
            resources.ApplyResources(this.rb_disabled, "rb_disabled");
            this.rb_disabled.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_disabled.Name = "rb_disabled";
            this.rb_disabled.TabStop = true;
            this.rb_disabled.UseVisualStyleBackColor = true;
            // 
            // rb_enabled
            // 
            resources.ApplyResources(this.rb_enabled, "rb_enabled");
            this.rb_enabled.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_enabled.Name = "rb_enabled";
            this.rb_enabled.TabStop = true;
            this.rb_enabled.UseVisualStyleBackColor = true;
            // 
            // rb_extended
            // 
            resources.ApplyResources(this.rb_extended, "rb_extended");
            this.rb_extended.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_extended.Name = "rb_extended";
            this.rb_extended.TabStop = true;
            this.rb_extended.UseVisualStyleBackColor = true;
            // 
            // frmBACDescription
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACDescription";
            this.Resizable = false;
            this.ShadowType = MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmBACDescription_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.p_notes.ResumeLayout(false);
            this.p_notes.PerformLayout();
            this.p_radioButtons.ResumeLayout(false);
            this.p_radioButtons.PerformLayout();
            this.ResumeLayout(false);

        }
#endregion

        protected internal System.ComponentModel.IContainer components;
        protected internal System.Windows.Forms.Panel panel1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private JalvirixLabel lb_title;
        protected internal System.Windows.Forms.Panel panel5;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel jalvirixLabel1;
        private JalvirixLabel jalvirixLabel3;
        private Panel p_notes;
        private Panel p_radioButtons;
        private JalvirixRadioButton rb_extended;
        private JalvirixRadioButton rb_enabled;
        private JalvirixRadioButton rb_disabled;
    }
}
