namespace QuameTix.Forms
{
    partial class frmSendSingle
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSendSingle));
            this.p_status = new System.Windows.Forms.Panel();
            this.pb_checkSending = new System.Windows.Forms.PictureBox();
            this.pb_checkGeneration = new System.Windows.Forms.PictureBox();
            this.pb_checkProject = new System.Windows.Forms.PictureBox();
            this.pb_checkConnected = new System.Windows.Forms.PictureBox();
            this.l_checkSending = new JalvirixLabel();
            this.l_bytesSent = new JalvirixLabel();
            this.l_checkGeneration = new JalvirixLabel();
            this.l_transfering = new JalvirixLabel();
            this.l_checkProject = new JalvirixLabel();
            this.l_checkConnected = new JalvirixLabel();
            this.pb_transferXBL = new MetroFramework.Controls.MetroProgressBar();
            this.ct_sendReceiveTab = new CustomTabControlLeft();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.p_send = new System.Windows.Forms.Panel();
            this.label17 = new JalvirixLabel();
            this.rb_sendProject = new JalvirixRadioButton();
            this.rb_sendXBL = new JalvirixRadioButton();
            this.rb_sendComplete = new JalvirixRadioButton();
            this.b_saveXBL = new JalvirixButton();
            this.b_loadXBL = new JalvirixButton();
            this.b_send = new JalvirixButton();
            this.label23 = new JalvirixLabel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.label15 = new JalvirixLabel();
            this.p_receive = new System.Windows.Forms.Panel();
            this.label24 = new JalvirixLabel();
            this.b_Receive = new JalvirixButton();
            this.rb_receiveProject = new JalvirixRadioButton();
            this.rb_receiveComplete = new JalvirixRadioButton();
            this.rb_receiveXBL = new JalvirixRadioButton();
            this.panel7 = new System.Windows.Forms.Panel();
            this.tt_sendReceive = new MetroFramework.Components.MetroToolTip();
            this.p_status.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkSending)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkGeneration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkProject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkConnected)).BeginInit();
            this.ct_sendReceiveTab.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.p_send.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.p_receive.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_status
            // 
            this.p_status.Controls.Add(this.pb_checkSending);
            this.p_status.Controls.Add(this.pb_checkGeneration);
            this.p_status.Controls.Add(this.pb_checkProject);
            this.p_status.Controls.Add(this.pb_checkConnected);
            this.p_status.Controls.Add(this.l_checkSending);
            this.p_status.Controls.Add(this.l_bytesSent);
            this.p_status.Controls.Add(this.l_checkGeneration);
            this.p_status.Controls.Add(this.l_transfering);
            this.p_status.Controls.Add(this.l_checkProject);
            this.p_status.Controls.Add(this.l_checkConnected);
            this.p_status.Controls.Add(this.pb_transferXBL);
            resources.ApplyResources(this.p_status, "p_status");
            this.p_status.Name = "p_status";
            // 
            // pb_checkSending
            // 
            resources.ApplyResources(this.pb_checkSending, "pb_checkSending");
            this.pb_checkSending.Name = "pb_checkSending";
            this.pb_checkSending.TabStop = false;
            // 
            // pb_checkGeneration
            // 
            resources.ApplyResources(this.pb_checkGeneration, "pb_checkGeneration");
            this.pb_checkGeneration.Name = "pb_checkGeneration";
            this.pb_checkGeneration.TabStop = false;
            // 
            // pb_checkProject
            // 
            resources.ApplyResources(this.pb_checkProject, "pb_checkProject");
            this.pb_checkProject.Name = "pb_checkProject";
            this.pb_checkProject.TabStop = false;
            // 
            // pb_checkConnected
            // 
            resources.ApplyResources(this.pb_checkConnected, "pb_checkConnected");
            this.pb_checkConnected.Name = "pb_checkConnected";
            this.pb_checkConnected.TabStop = false;
            // 
            // l_checkSending
            // 
            resources.ApplyResources(this.l_checkSending, "l_checkSending");
            this.l_checkSending.ForeColor = System.Drawing.Color.Black;
            this.l_checkSending.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_checkSending.Name = "l_checkSending";
            // 
            // l_bytesSent
            // 
            resources.ApplyResources(this.l_bytesSent, "l_bytesSent");
            this.l_bytesSent.ForeColor = System.Drawing.Color.Black;
            this.l_bytesSent.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_bytesSent.Name = "l_bytesSent";
            // 
            // l_checkGeneration
            // 
            resources.ApplyResources(this.l_checkGeneration, "l_checkGeneration");
            this.l_checkGeneration.ForeColor = System.Drawing.Color.Black;
            this.l_checkGeneration.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_checkGeneration.Name = "l_checkGeneration";
            // 
            // l_transfering
            // 
            resources.ApplyResources(this.l_transfering, "l_transfering");
            this.l_transfering.ForeColor = System.Drawing.Color.Black;
            this.l_transfering.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_transfering.Name = "l_transfering";
            // 
            // l_checkProject
            // 
            resources.ApplyResources(this.l_checkProject, "l_checkProject");
            this.l_checkProject.ForeColor = System.Drawing.Color.Black;
            this.l_checkProject.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_checkProject.Name = "l_checkProject";
            // 
            // l_checkConnected
            // 
            resources.ApplyResources(this.l_checkConnected, "l_checkConnected");
            this.l_checkConnected.ForeColor = System.Drawing.Color.Black;
            this.l_checkConnected.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_checkConnected.Name = "l_checkConnected";
            // 
            // pb_transferXBL
            // 
            resources.ApplyResources(this.pb_transferXBL, "pb_transferXBL");
            this.pb_transferXBL.Name = "pb_transferXBL";
            // 
            // ct_sendReceiveTab
            // 
            resources.ApplyResources(this.ct_sendReceiveTab, "ct_sendReceiveTab");
            this.ct_sendReceiveTab.Controls.Add(this.tabPage1);
            this.ct_sendReceiveTab.Controls.Add(this.tabPage4);
            this.ct_sendReceiveTab.Multiline = true;
            this.ct_sendReceiveTab.Name = "ct_sendReceiveTab";
            this.ct_sendReceiveTab.SelectedIndex = 0;
            this.ct_sendReceiveTab.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.ct_sendReceiveTab.SelectedIndexChanged += new System.EventHandler(this.ct_sendReceiveTab_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Controls.Add(this.p_send);
            this.tabPage1.Controls.Add(this.label23);
            this.tabPage1.Controls.Add(this.panel6);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            // 
            // p_send
            // 
            this.p_send.Controls.Add(this.label17);
            this.p_send.Controls.Add(this.rb_sendProject);
            this.p_send.Controls.Add(this.rb_sendXBL);
            this.p_send.Controls.Add(this.rb_sendComplete);
            this.p_send.Controls.Add(this.b_saveXBL);
            this.p_send.Controls.Add(this.b_loadXBL);
            this.p_send.Controls.Add(this.b_send);
            resources.ApplyResources(this.p_send, "p_send");
            this.p_send.Name = "p_send";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label17.Name = "label17";
            // 
            // rb_sendProject
            // 
            resources.ApplyResources(this.rb_sendProject, "rb_sendProject");
            this.rb_sendProject.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_sendProject.Name = "rb_sendProject";
            // 
            // rb_sendXBL
            // 
            resources.ApplyResources(this.rb_sendXBL, "rb_sendXBL");
            this.rb_sendXBL.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_sendXBL.Name = "rb_sendXBL";
            // 
            // rb_sendComplete
            // 
            resources.ApplyResources(this.rb_sendComplete, "rb_sendComplete");
            this.rb_sendComplete.Checked = true;
            this.rb_sendComplete.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_sendComplete.Name = "rb_sendComplete";
            this.rb_sendComplete.TabStop = true;
            // 
            // b_saveXBL
            // 
            this.b_saveXBL.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.b_saveXBL, "b_saveXBL");
            this.b_saveXBL.ForeColor = System.Drawing.Color.DimGray;
            this.b_saveXBL.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_saveXBL.Name = "b_saveXBL";
            this.b_saveXBL.UseVisualStyleBackColor = false;
            this.b_saveXBL.Click += new System.EventHandler(this.b_saveXBL_Click);
            // 
            // b_loadXBL
            // 
            this.b_loadXBL.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_loadXBL.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_loadXBL, "b_loadXBL");
            this.b_loadXBL.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_loadXBL.Name = "b_loadXBL";
            this.b_loadXBL.UseVisualStyleBackColor = false;
            this.b_loadXBL.Click += new System.EventHandler(this.b_loadXBL_Click);
            // 
            // b_send
            // 
            this.b_send.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.b_send, "b_send");
            this.b_send.ForeColor = System.Drawing.Color.DimGray;
            this.b_send.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_send.Name = "b_send";
            this.b_send.UseVisualStyleBackColor = false;
            this.b_send.Click += new System.EventHandler(this.b_send_Click);
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.ForeColor = System.Drawing.Color.DimGray;
            this.label23.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label23.Name = "label23";
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.Color.White;
            this.tabPage4.Controls.Add(this.label15);
            this.tabPage4.Controls.Add(this.p_receive);
            this.tabPage4.Controls.Add(this.panel7);
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Name = "tabPage4";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.DimGray;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label15.Name = "label15";
            // 
            // p_receive
            // 
            this.p_receive.Controls.Add(this.label24);
            this.p_receive.Controls.Add(this.b_Receive);
            this.p_receive.Controls.Add(this.rb_receiveProject);
            this.p_receive.Controls.Add(this.rb_receiveComplete);
            this.p_receive.Controls.Add(this.rb_receiveXBL);
            resources.ApplyResources(this.p_receive, "p_receive");
            this.p_receive.Name = "p_receive";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.ForeColor = System.Drawing.Color.Black;
            this.label24.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label24.Name = "label24";
            // 
            // b_Receive
            // 
            this.b_Receive.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.b_Receive, "b_Receive");
            this.b_Receive.ForeColor = System.Drawing.Color.DimGray;
            this.b_Receive.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_Receive.Name = "b_Receive";
            this.b_Receive.UseVisualStyleBackColor = false;
            this.b_Receive.Click += new System.EventHandler(this.b_receive_Click);
            // 
            // rb_receiveProject
            // 
            resources.ApplyResources(this.rb_receiveProject, "rb_receiveProject");
            this.rb_receiveProject.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_receiveProject.Name = "rb_receiveProject";
            // 
            // rb_receiveComplete
            // 
            resources.ApplyResources(this.rb_receiveComplete, "rb_receiveComplete");
            this.rb_receiveComplete.Checked = true;
            this.rb_receiveComplete.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_receiveComplete.Name = "rb_receiveComplete";
            this.rb_receiveComplete.TabStop = true;
            // 
            // rb_receiveXBL
            // 
            resources.ApplyResources(this.rb_receiveXBL, "rb_receiveXBL");
            this.rb_receiveXBL.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_receiveXBL.Name = "rb_receiveXBL";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // tt_sendReceive
            // 
            this.tt_sendReceive.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_sendReceive.StyleManager = null;
            this.tt_sendReceive.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmSendSingle
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ct_sendReceiveTab);
            this.Controls.Add(this.p_status);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "frmSendSingle";
            this.p_status.ResumeLayout(false);
            this.p_status.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkSending)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkGeneration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkProject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_checkConnected)).EndInit();
            this.ct_sendReceiveTab.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.p_send.ResumeLayout(false);
            this.p_send.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.p_receive.ResumeLayout(false);
            this.p_receive.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel p_send;
        private JalvirixLabel label17;
        private JalvirixRadioButton rb_sendProject;
        private JalvirixRadioButton rb_sendXBL;
        private JalvirixRadioButton rb_sendComplete;
        private JalvirixButton b_saveXBL;
        private JalvirixButton b_loadXBL;
        private JalvirixButton b_send;
        private JalvirixLabel label23;
        private System.Windows.Forms.Panel p_status;
        private System.Windows.Forms.PictureBox pb_checkSending;
        private System.Windows.Forms.PictureBox pb_checkGeneration;
        private System.Windows.Forms.PictureBox pb_checkProject;
        private System.Windows.Forms.PictureBox pb_checkConnected;
        private JalvirixLabel l_checkSending;
        private JalvirixLabel l_bytesSent;
        private JalvirixLabel l_checkGeneration;
        private JalvirixLabel l_transfering;
        private JalvirixLabel l_checkProject;
        private JalvirixLabel l_checkConnected;
        private MetroFramework.Controls.MetroProgressBar pb_transferXBL;
        private CustomTabControlLeft ct_sendReceiveTab;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage4;
        private JalvirixLabel label15;
        private System.Windows.Forms.Panel p_receive;
        private JalvirixLabel label24;
        private JalvirixButton b_Receive;
        private JalvirixRadioButton rb_receiveProject;
        private JalvirixRadioButton rb_receiveComplete;
        private JalvirixRadioButton rb_receiveXBL;
        private System.Windows.Forms.Panel panel7;
        private MetroFramework.Components.MetroToolTip tt_sendReceive;
    }

}
