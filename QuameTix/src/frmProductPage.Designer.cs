namespace QuameTix
{
    partial class frmProductPage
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new QuameTix.TransparentPanel();
            this.b_save = new QuameTix.JalvirixButton();
            this.b_page = new QuameTix.JalvirixButton();
            this.lb_desc = new QuameTix.JalvirixLabel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.Controls.Add(this.b_save);
            this.panel.Controls.Add(this.b_page);
            this.panel.Location = new System.Drawing.Point(0, 30);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(696, 122);
            this.panel.TabIndex = 0;
            // 
            // b_save
            // 
            this.b_save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.b_save.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_save.Location = new System.Drawing.Point(584, 85);
            this.b_save.Name = "b_save";
            this.b_save.Size = new System.Drawing.Size(75, 23);
            this.b_save.TabIndex = 2;
            this.b_save.Text = "&OK";
            this.b_save.UseVisualStyleBackColor = true;
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_page
            // 
            this.b_page.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.b_page.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_page.Location = new System.Drawing.Point(481, 85);
            this.b_page.Name = "b_page";
            this.b_page.Size = new System.Drawing.Size(86, 23);
            this.b_page.TabIndex = 2;
            this.b_page.Text = "Product Page";
            this.b_page.UseVisualStyleBackColor = true;
            this.b_page.Click += new System.EventHandler(this.b_page_Click);
            // 
            // lb_desc
            // 
            this.lb_desc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_desc.Font = new System.Drawing.Font("Segoe UI Light", 12F);
            this.lb_desc.ForeColor = System.Drawing.Color.Black;
            this.lb_desc.JalvirixStyle = QuameTix.JalvirixLabelStyle.Default;
            this.lb_desc.Location = new System.Drawing.Point(31, 47);
            this.lb_desc.Name = "lb_desc";
            this.lb_desc.Size = new System.Drawing.Size(639, 57);
            this.lb_desc.TabIndex = 1;
            this.lb_desc.Text = "-";
            this.lb_desc.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmProductPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(696, 152);
            this.ControlBox = false;
            this.Controls.Add(this.lb_desc);
            this.Controls.Add(this.panel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProductPage";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.Flat;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private QuameTix.TransparentPanel panel;
        private JalvirixLabel lb_desc;
        private JalvirixButton b_save;
        private JalvirixButton b_page;
    }
}
