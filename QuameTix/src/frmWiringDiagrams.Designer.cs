namespace QuameTix
{
    partial class frmWiringDiagrams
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWiringDiagrams));
            this.p_general = new QuameTix.TransparentPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.p_noInternet = new System.Windows.Forms.Panel();
            this.intesisLabel4 = new QuameTix.JalvirixLabel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.p_detailsLow = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.intesisLabel3 = new QuameTix.JalvirixLabel();
            this.p_button = new System.Windows.Forms.Panel();
            this.p_productPage = new QuameTix.JalvirixButton();
            this.p_details = new System.Windows.Forms.Panel();
            this.intesisLabel2 = new QuameTix.JalvirixLabel();
            this.p_offline = new System.Windows.Forms.Panel();
            this.intesisLabel1 = new QuameTix.JalvirixLabel();
            this.img_diagram = new System.Windows.Forms.PictureBox();
            this.p_general.SuspendLayout();
            this.panel1.SuspendLayout();
            this.p_noInternet.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.p_detailsLow.SuspendLayout();
            this.p_button.SuspendLayout();
            this.p_details.SuspendLayout();
            this.p_offline.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.img_diagram)).BeginInit();
            this.SuspendLayout();
            // 
            // p_general
            // 
            resources.ApplyResources(this.p_general, "p_general");
            this.p_general.Controls.Add(this.panel1);
            this.p_general.Name = "p_general";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.p_noInternet);
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Controls.Add(this.p_offline);
            this.panel1.Controls.Add(this.img_diagram);
            this.panel1.Name = "panel1";
            // 
            // p_noInternet
            // 
            resources.ApplyResources(this.p_noInternet, "p_noInternet");
            this.p_noInternet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.p_noInternet.Controls.Add(this.intesisLabel4);
            this.p_noInternet.Name = "p_noInternet";
            // 
            // intesisLabel4
            // 
            resources.ApplyResources(this.intesisLabel4, "intesisLabel4");
            this.intesisLabel4.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Subtitle;
            this.intesisLabel4.Name = "intesisLabel4";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.p_detailsLow);
            this.flowLayoutPanel1.Controls.Add(this.p_button);
            this.flowLayoutPanel1.Controls.Add(this.p_details);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // p_detailsLow
            // 
            this.p_detailsLow.Controls.Add(this.panel5);
            this.p_detailsLow.Controls.Add(this.intesisLabel3);
            resources.ApplyResources(this.p_detailsLow, "p_detailsLow");
            this.p_detailsLow.Name = "p_detailsLow";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // intesisLabel3
            // 
            resources.ApplyResources(this.intesisLabel3, "intesisLabel3");
            this.intesisLabel3.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Subtitle;
            this.intesisLabel3.Name = "intesisLabel3";
            // 
            // p_button
            // 
            this.p_button.Controls.Add(this.p_productPage);
            resources.ApplyResources(this.p_button, "p_button");
            this.p_button.Name = "p_button";
            // 
            // p_productPage
            // 
            resources.ApplyResources(this.p_productPage, "p_productPage");
            this.p_productPage.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.p_productPage.Name = "p_productPage";
            this.p_productPage.UseVisualStyleBackColor = true;
            this.p_productPage.Click += new System.EventHandler(this.p_productPage_Click);
            // 
            // p_details
            // 
            this.p_details.Controls.Add(this.intesisLabel2);
            resources.ApplyResources(this.p_details, "p_details");
            this.p_details.Name = "p_details";
            // 
            // intesisLabel2
            // 
            resources.ApplyResources(this.intesisLabel2, "intesisLabel2");
            this.intesisLabel2.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Subtitle;
            this.intesisLabel2.Name = "intesisLabel2";
            // 
            // p_offline
            // 
            resources.ApplyResources(this.p_offline, "p_offline");
            this.p_offline.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.p_offline.Controls.Add(this.intesisLabel1);
            this.p_offline.Name = "p_offline";
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Subtitle;
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // img_diagram
            // 
            resources.ApplyResources(this.img_diagram, "img_diagram");
            this.img_diagram.Name = "img_diagram";
            this.img_diagram.TabStop = false;
            // 
            // frmWiringDiagrams
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.p_general);
            this.KeyPreview = true;
            this.Name = "frmWiringDiagrams";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.Flat;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmWiringDiagrams_FormClosing);
            this.Load += new System.EventHandler(this.frmWiringDiagrams_Load);
            this.p_general.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.p_noInternet.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.p_detailsLow.ResumeLayout(false);
            this.p_button.ResumeLayout(false);
            this.p_details.ResumeLayout(false);
            this.p_offline.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.img_diagram)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private QuameTix.TransparentPanel p_general;
        private System.Windows.Forms.PictureBox img_diagram;
        private System.Windows.Forms.Panel p_offline;
        private JalvirixLabel intesisLabel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel p_details;
        private JalvirixLabel intesisLabel2;
        private System.Windows.Forms.Panel p_button;
        private JalvirixButton p_productPage;
        private System.Windows.Forms.Panel p_detailsLow;
        private JalvirixLabel intesisLabel3;
        private System.Windows.Forms.Panel p_noInternet;
        private JalvirixLabel intesisLabel4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel5;
    }
}
