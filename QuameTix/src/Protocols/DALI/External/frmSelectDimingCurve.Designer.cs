namespace QuameTix.Protocols.DALI.External
{
    partial class frmSelectDimingCurve
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectDimingCurve));
            this.panel1 = new System.Windows.Forms.Panel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.cb_selectedDimCurve = new ComboBoxEx();
            this.l_message = new JalvirixLabel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.b_cancel);
            this.panel1.Controls.Add(this.b_save);
            this.panel1.Controls.Add(this.cb_selectedDimCurve);
            this.panel1.Controls.Add(this.l_message);
            this.panel1.Name = "panel1";
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.Name = "b_save";
            this.b_save.UseVisualStyleBackColor = true;
            this.b_save.Click += new System.EventHandler(this.b_SaveClick);
            // 
            // cb_selectedDimCurve
            // 
            this.cb_selectedDimCurve.BackColor = System.Drawing.Color.White;
            this.cb_selectedDimCurve.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_selectedDimCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_selectedDimCurve.FormattingEnabled = true;
            this.cb_selectedDimCurve.GreyedBackColor = false;
            this.cb_selectedDimCurve.Highlighted = false;
            this.cb_selectedDimCurve.Items.AddRange(new object[] {
            resources.GetString("cb_selectedDimCurve.Items"),
            resources.GetString("cb_selectedDimCurve.Items1")});
            resources.ApplyResources(this.cb_selectedDimCurve, "cb_selectedDimCurve");
            this.cb_selectedDimCurve.Name = "cb_selectedDimCurve";
            this.cb_selectedDimCurve.SelectedIndexChanged += new System.EventHandler(this.cb_selectedDimCurve_SelectedIndexChanged);
            // 
            // l_message
            // 
            resources.ApplyResources(this.l_message, "l_message");
            this.l_message.ForeColor = System.Drawing.Color.Black;
            this.l_message.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_message.Name = "l_message";
            // 
            // frmSelectDimingCurve
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectDimingCurve";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private JalvirixLabel l_message;
        private JalvirixButton b_save;
        private ComboBoxEx cb_selectedDimCurve;
        private JalvirixButton b_cancel;
    }
}
