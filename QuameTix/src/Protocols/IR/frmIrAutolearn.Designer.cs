namespace QuameTix.Protocols.IR
{
    using QuameTix.Forms.MultiGateway;
    using System.Windows.Forms;

    partial class frmIrAutolearn
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmIrAutolearn));
            this.metroPanel1 = new TransparentPanel();
            this.b_checkPulse = new JalvirixButton();
            this.lb_validRcf = new FlickerFreeListBox();
            this.jalvirixLabel6 = new JalvirixLabel();
            this.tb_pulse = new JalvirixTextBox();
            this.jalvirixLabel5 = new JalvirixLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.b_learn = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.metroPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // metroPanel1
            // 
            resources.ApplyResources(this.metroPanel1, "metroPanel1");
            this.metroPanel1.Controls.Add(this.b_checkPulse);
            this.metroPanel1.Controls.Add(this.lb_validRcf);
            this.metroPanel1.Controls.Add(this.jalvirixLabel6);
            this.metroPanel1.Controls.Add(this.tb_pulse);
            this.metroPanel1.Controls.Add(this.jalvirixLabel5);
            this.metroPanel1.Controls.Add(this.tableLayoutPanel1);
            this.metroPanel1.Controls.Add(this.b_learn);
            this.metroPanel1.Controls.Add(this.b_cancel);
            this.metroPanel1.Controls.Add(this.b_save);
            this.metroPanel1.Name = "metroPanel1";
            // 
            // b_checkPulse
            // 
            resources.ApplyResources(this.b_checkPulse, "b_checkPulse");
            this.b_checkPulse.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_checkPulse.Name = "b_checkPulse";
            this.b_checkPulse.UseVisualStyleBackColor = true;
            this.b_checkPulse.Click += new System.EventHandler(this.b_checkPulse_Click);
            // 
            // lb_validRcf
            // 
            resources.ApplyResources(this.lb_validRcf, "lb_validRcf");
            this.lb_validRcf.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lb_validRcf.FormattingEnabled = true;
            this.lb_validRcf.Name = "lb_validRcf";
            this.lb_validRcf.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lb_validRcf_DrawItem);
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(this.jalvirixLabel6, "jalvirixLabel6");
            this.jalvirixLabel6.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // tb_pulse
            // 
            resources.ApplyResources(this.tb_pulse, "tb_pulse");
            this.tb_pulse.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_pulse.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_pulse.Name = "tb_pulse";
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(this.jalvirixLabel5, "jalvirixLabel5");
            this.jalvirixLabel5.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.jalvirixLabel4, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.jalvirixLabel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.jalvirixLabel3, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.jalvirixLabel2, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(this.jalvirixLabel4, "jalvirixLabel4");
            this.jalvirixLabel4.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.tableLayoutPanel1.SetColumnSpan(this.jalvirixLabel1, 2);
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.tableLayoutPanel1.SetColumnSpan(this.label5, 2);
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.tableLayoutPanel1.SetColumnSpan(this.jalvirixLabel2, 2);
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // b_learn
            // 
            resources.ApplyResources(this.b_learn, "b_learn");
            this.b_learn.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_learn.Name = "b_learn";
            this.b_learn.UseVisualStyleBackColor = true;
            this.b_learn.Click += new System.EventHandler(this.b_learn_Click);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.UseVisualStyleBackColor = true;
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.UseVisualStyleBackColor = true;
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // frmIrAutolearn
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.metroPanel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIrAutolearn";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmIrAutolearn_KeyDown);
            this.metroPanel1.ResumeLayout(false);
            this.metroPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private TransparentPanel metroPanel1;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private JalvirixLabel jalvirixLabel4;
        private JalvirixLabel jalvirixLabel1;
        private JalvirixLabel jalvirixLabel3;
        private JalvirixLabel label5;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixButton b_learn;
        private JalvirixLabel jalvirixLabel6;
        private JalvirixTextBox tb_pulse;
        private JalvirixLabel jalvirixLabel5;
        private FlickerFreeListBox lb_validRcf;
        private JalvirixButton b_checkPulse;
    }
}
