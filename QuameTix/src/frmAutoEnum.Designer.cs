namespace QuameTix
{
    partial class frmAutoEnum
    {
        protected internal System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAutoEnum));
            this.panel1 = new System.Windows.Forms.Panel();
            this.nb_increment = new NumericBoxEx();
            this.label1 = new JalvirixLabel();
            this.nb_startValue = new NumericBoxEx();
            this.label7 = new JalvirixLabel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_increment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_startValue)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.nb_increment);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.nb_startValue);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.b_save);
            this.panel1.Controls.Add(this.b_cancel);
            this.panel1.Name = "panel1";
            // 
            // nb_increment
            // 
            resources.ApplyResources(this.nb_increment, "nb_increment");
            this.nb_increment.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_increment.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_increment.Name = "nb_increment";
            this.nb_increment.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            // 
            // nb_startValue
            // 
            resources.ApplyResources(this.nb_startValue, "nb_startValue");
            this.nb_startValue.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_startValue.Maximum = new decimal(new int[] {
            4194303,
            0,
            0,
            0});
            this.nb_startValue.Name = "nb_startValue";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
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
            // frmAutoEnum
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "frmAutoEnum";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmAutoEnum_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_increment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_startValue)).EndInit();
            this.ResumeLayout(false);
        }

        protected internal System.Windows.Forms.Panel panel1;
        private NumericBoxEx nb_increment;
        private NumericBoxEx nb_startValue;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel label1;
        private JalvirixLabel label7;
    }
}
