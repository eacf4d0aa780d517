namespace QuameTix.Protocols.DALI.External
{
    partial class frmDaliCopy
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected internal TransparentPanel p_copy;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel lb_subTitle;
        protected internal System.Windows.Forms.ListBox lb_items;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDaliCopy));
            this.p_copy = new TransparentPanel();
            this.lb_items = new System.Windows.Forms.ListBox();
            this.lb_subTitle = new JalvirixLabel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.p_copy.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_copy
            // 
            resources.ApplyResources(this.p_copy, "p_copy");
            this.p_copy.Controls.Add(this.lb_items);
            this.p_copy.Controls.Add(this.lb_subTitle);
            this.p_copy.Controls.Add(this.b_save);
            this.p_copy.Controls.Add(this.b_cancel);
            this.p_copy.Name = "p_copy";
            // 
            // lb_items
            // 
            resources.ApplyResources(this.lb_items, "lb_items");
            this.lb_items.FormattingEnabled = true;
            this.lb_items.Name = "lb_items";
            this.lb_items.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lb_items.SelectedIndexChanged += new System.EventHandler(this.lb_items_SelectedIndexChanged);
            // 
            // lb_subTitle
            // 
            resources.ApplyResources(this.lb_subTitle, "lb_subTitle");
            this.lb_subTitle.ForeColor = System.Drawing.Color.Black;
            this.lb_subTitle.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_subTitle.Name = "lb_subTitle";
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
            // frmDaliCopy
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_copy);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmDaliCopy";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmDaliCopy_Load);
            this.p_copy.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
