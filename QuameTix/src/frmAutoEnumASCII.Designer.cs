using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    partial class frmAutoEnumASCII
    {
        protected internal System.ComponentModel.IContainer components = null;
        protected internal Panel panel1;
        private NumericBoxEx nb_increment;
        private NumericBoxEx nb_startValue;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel label1;
        private JalvirixLabel label7;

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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAutoEnumASCII));
            panel1 = new Panel();
            nb_startValue = new NumericBoxEx();
            nb_increment = new NumericBoxEx();
            label1 = new JalvirixLabel();
            label7 = new JalvirixLabel();
            b_save = new JalvirixButton();
            b_cancel = new JalvirixButton();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) nb_startValue).BeginInit();
            ((System.ComponentModel.ISupportInitialize) nb_increment).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(nb_startValue);
            panel1.Controls.Add(nb_increment);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(label7);
            panel1.Controls.Add(b_save);
            panel1.Controls.Add(b_cancel);
            panel1.Name = "panel1";
            // 
            // nb_startValue
            // 
            resources.ApplyResources(nb_startValue, "nb_startValue");
            nb_startValue.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_startValue.Maximum = new decimal(new int[] {4194303, 0, 0, 0});
            nb_startValue.Name = "nb_startValue";
            // 
            // nb_increment
            // 
            resources.ApplyResources(nb_increment, "nb_increment");
            nb_increment.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_increment.Maximum = new decimal(new int[] {255, 0, 0, 0});
            nb_increment.Minimum = new decimal(new int[] {1, 0, 0, 0});
            nb_increment.Name = "nb_increment";
            nb_increment.Value = new decimal(new int[] {1, 0, 0, 0});
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = Color.Black;
            label1.JalvirixStyle = JalvirixLabelStyle.Small;
            label1.Name = "label1";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.ForeColor = Color.Black;
            label7.JalvirixStyle = JalvirixLabelStyle.Small;
            label7.Name = "label7";
            // 
            // b_save
            // 
            resources.ApplyResources(b_save, "b_save");
            b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_save.Name = "b_save";
            b_save.Click += b_save_Click;
            // 
            // b_cancel
            // 
            resources.ApplyResources(b_cancel, "b_cancel");
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Name = "b_cancel";
            b_cancel.Click += b_cancel_Click;
            // 
            // frmAutoEnumASCII
            // 
            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(panel1);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAutoEnumASCII";
            Resizable = false;
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            ShowMessageCancel = false;
            Load += frmAutoEnumASCII_Load;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) nb_startValue).EndInit();
            ((System.ComponentModel.ISupportInitialize) nb_increment).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
