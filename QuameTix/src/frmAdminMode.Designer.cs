using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    partial class frmAdminMode
    {
        protected internal System.ComponentModel.IContainer components = null;
        protected internal Panel panel1;
        protected internal TextBox l_sn;
        protected internal TextBox l_adminKey;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label1;
        private JalvirixLabel label5;
        private JalvirixTextBox tb_pwd;
        private JalvirixLabel label2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdminMode));
            panel1 = new Panel();
            l_adminKey = new TextBox();
            label2 = new JalvirixLabel();
            l_sn = new TextBox();
            label1 = new JalvirixLabel();
            label5 = new JalvirixLabel();
            tb_pwd = new JalvirixTextBox();
            b_cancel = new JalvirixButton();
            b_save = new JalvirixButton();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(l_adminKey);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(l_sn);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(label5);
            panel1.Controls.Add(tb_pwd);
            panel1.Controls.Add(b_cancel);
            panel1.Controls.Add(b_save);
            panel1.Name = "panel1";
            // 
            // l_adminKey
            // 
            l_adminKey.BackColor = Color.White;
            l_adminKey.BorderStyle = BorderStyle.None;
            resources.ApplyResources(l_adminKey, "l_adminKey");
            l_adminKey.ForeColor = Color.Black;
            l_adminKey.Name = "l_adminKey";
            l_adminKey.ReadOnly = true;
            l_adminKey.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = Color.Black;
            label2.JalvirixStyle = JalvirixLabelStyle.Small;
            label2.Name = "label2";
            // 
            // l_sn
            // 
            l_sn.BackColor = Color.White;
            l_sn.BorderStyle = BorderStyle.None;
            resources.ApplyResources(l_sn, "l_sn");
            l_sn.ForeColor = Color.Black;
            l_sn.Name = "l_sn";
            l_sn.ReadOnly = true;
            l_sn.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = Color.Black;
            label1.JalvirixStyle = JalvirixLabelStyle.Small;
            label1.Name = "label1";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.ForeColor = Color.Black;
            label5.JalvirixStyle = JalvirixLabelStyle.Small;
            label5.Name = "label5";
            // 
            // tb_pwd
            // 
            resources.ApplyResources(tb_pwd, "tb_pwd");
            tb_pwd.ForeColor = Color.FromArgb(0, 0, 0);
            tb_pwd.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            tb_pwd.Name = "tb_pwd";
            // 
            // b_cancel
            // 
            resources.ApplyResources(b_cancel, "b_cancel");
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Name = "b_cancel";
            b_cancel.Click += b_cancel_Click;
            // 
            // b_save
            // 
            resources.ApplyResources(b_save, "b_save");
            b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_save.Name = "b_save";
            b_save.Click += b_apply_Click;
            // 
            // frmAdminMode
            // 
            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(panel1);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAdminMode";
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            ShowMessageCancel = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Load += frmAdminMode_Load;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
