using System.Windows.Forms;

namespace QuameTix
{
    partial class frmNPS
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNPS));
            this.p_general = new TransparentPanel();
            this.cb_neverShow = new JalvirixCheckBox();
            this.b_cancel = new JalvirixButton();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.b_save = new JalvirixButton();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.tb_comments = new JalvirixTextBox();
            this.p_nps = new System.Windows.Forms.Panel();
            this.rb_0 = new JalvirixRadioButton();
            this.rb_10 = new JalvirixRadioButton();
            this.rb_9 = new JalvirixRadioButton();
            this.rb_8 = new JalvirixRadioButton();
            this.rb_7 = new JalvirixRadioButton();
            this.rb_6 = new JalvirixRadioButton();
            this.rb_5 = new JalvirixRadioButton();
            this.rb_4 = new JalvirixRadioButton();
            this.rb_3 = new JalvirixRadioButton();
            this.rb_2 = new JalvirixRadioButton();
            this.rb_1 = new JalvirixRadioButton();
            this.jalvirixLabel6 = new JalvirixLabel();
            this.jalvirixLabel5 = new JalvirixLabel();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.p_general.SuspendLayout();
            this.p_nps.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_general
            // 
            resources.ApplyResources(this.p_general, "p_general");
            this.p_general.Controls.Add(this.cb_neverShow);
            this.p_general.Controls.Add(this.b_cancel);
            this.p_general.Controls.Add(this.jalvirixLabel3);
            this.p_general.Controls.Add(this.b_save);
            this.p_general.Controls.Add(this.jalvirixLabel4);
            this.p_general.Controls.Add(this.tb_comments);
            this.p_general.Controls.Add(this.p_nps);
            this.p_general.Controls.Add(this.jalvirixLabel2);
            this.p_general.Controls.Add(this.jalvirixLabel1);
            this.p_general.Name = "p_general";
            // 
            // cb_neverShow
            // 
            resources.ApplyResources(this.cb_neverShow, "cb_neverShow");
            this.cb_neverShow.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_neverShow.Name = "cb_neverShow";
            this.cb_neverShow.UseVisualStyleBackColor = true;
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.UseVisualStyleBackColor = true;
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Default;
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.UseVisualStyleBackColor = true;
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(this.jalvirixLabel4, "jalvirixLabel4");
            this.jalvirixLabel4.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Default;
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            // 
            // tb_comments
            // 
            resources.ApplyResources(this.tb_comments, "tb_comments");
            this.tb_comments.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_comments.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_comments.Name = "tb_comments";
            // 
            // p_nps
            // 
            this.p_nps.Controls.Add(this.rb_0);
            this.p_nps.Controls.Add(this.rb_10);
            this.p_nps.Controls.Add(this.rb_9);
            this.p_nps.Controls.Add(this.rb_8);
            this.p_nps.Controls.Add(this.rb_7);
            this.p_nps.Controls.Add(this.rb_6);
            this.p_nps.Controls.Add(this.rb_5);
            this.p_nps.Controls.Add(this.rb_4);
            this.p_nps.Controls.Add(this.rb_3);
            this.p_nps.Controls.Add(this.rb_2);
            this.p_nps.Controls.Add(this.rb_1);
            this.p_nps.Controls.Add(this.jalvirixLabel6);
            this.p_nps.Controls.Add(this.jalvirixLabel5);
            resources.ApplyResources(this.p_nps, "p_nps");
            this.p_nps.Name = "p_nps";
            // 
            // rb_0
            // 
            resources.ApplyResources(this.rb_0, "rb_0");
            this.rb_0.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_0.Name = "rb_0";
            this.rb_0.TabStop = true;
            this.rb_0.UseVisualStyleBackColor = true;
            this.rb_0.CheckedChanged += new System.EventHandler(this.rb_rating_CheckedChanged);
            // 
            // rb_10
            // 
            resources.ApplyResources(this.rb_10, "rb_10");
            this.rb_10.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_10.Name = "rb_10";
            this.rb_10.UseVisualStyleBackColor = true;
            this.rb_10.CheckedChanged += new System.EventHandler(this.rb_rating_CheckedChanged);
            // 
            // rb_9
            // 
            resources.ApplyResources(this.rb_9, "rb_9");
            this.rb_9.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_9.Name = "rb_9";
            this.rb_9.UseVisualStyleBackColor = true;
            this.rb_9.CheckedChanged += new System.EventHandler(this.rb_rating_CheckedChanged);
            // 
            // rb_8
            // 
            resources.ApplyResources(this.rb_8, "rb_8");
            this.rb_8.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_8.Name = "rb_8";
            this.rb_8.UseVisualStyleBackColor = true;
            this.rb_8.CheckedChanged += new System.EventHandler(this.rb_rating_CheckedChanged);
            // 
            // rb_7
            // 
            resources.ApplyResources(this.rb_7, "rb_7");
            this.rb_7.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_7.Name = "rb_7";
            this.rb_7.UseVisualStyleBackColor = true;
            this.rb_7.CheckedChanged += new System.EventHandler(this.rb_rating_CheckedChanged);
            // 
            // rb_6
            // 
            resources.ApplyResources(this.rb_6, "rb_6");
            this.rb_6.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_6.Name = "rb_6";
            this.rb_6.UseVisualStyleBackColor = true;
            this.rb_6.CheckedChanged += new System.EventHandler(this.rb_rating_CheckedChanged);
            // 
            // rb_5
            // 
            resources.ApplyResources(this.rb_5, "rb_5");
            this.rb_5.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_5.Name = "rb_5";
            this.rb_5.UseVisualStyleBackColor = true;
            this.rb_5.CheckedChanged += new System.EventHandler(this.rb_rating_CheckedChanged);
            // 
            // rb_4
            // 
            resources.ApplyResources(this.rb_4, "rb_4");
            this.rb_4.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_4.Name = "rb_4";
            this.rb_4.UseVisualStyleBackColor = true;
            this.rb_4.CheckedChanged += new System.EventHandler(this.rb_rating_CheckedChanged);
            // 
            // rb_3
            // 
            resources.ApplyResources(this.rb_3, "rb_3");
            this.rb_3.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_3.Name = "rb_3";
            this.rb_3.UseVisualStyleBackColor = true;
            this.rb_3.CheckedChanged += new System.EventHandler(this.rb_rating_CheckedChanged);
            // 
            // rb_2
            // 
            resources.ApplyResources(this.rb_2, "rb_2");
            this.rb_2.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_2.Name = "rb_2";
            this.rb_2.UseVisualStyleBackColor = true;
            this.rb_2.CheckedChanged += new System.EventHandler(this.rb_rating_CheckedChanged);
            // 
            // rb_1
            // 
            resources.ApplyResources(this.rb_1, "rb_1");
            this.rb_1.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_1.Name = "rb_1";
            this.rb_1.UseVisualStyleBackColor = true;
            this.rb_1.CheckedChanged += new System.EventHandler(this.rb_rating_CheckedChanged);
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(this.jalvirixLabel6, "jalvirixLabel6");
            this.jalvirixLabel6.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(this.jalvirixLabel5, "jalvirixLabel5");
            this.jalvirixLabel5.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Default;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // frmNPS
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.p_general);
            this.KeyEnterAvailable = false;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNPS";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.Load += new System.EventHandler(this.frmNPS_Load);
            this.p_general.ResumeLayout(false);
            this.p_general.PerformLayout();
            this.p_nps.ResumeLayout(false);
            this.p_nps.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region components
        private TransparentPanel p_general;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel jalvirixLabel1;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel jalvirixLabel4;
        private JalvirixTextBox tb_comments;
        private System.Windows.Forms.Panel p_nps;
        private JalvirixRadioButton rb_10;
        private JalvirixRadioButton rb_9;
        private JalvirixRadioButton rb_8;
        private JalvirixRadioButton rb_7;
        private JalvirixRadioButton rb_6;
        private JalvirixRadioButton rb_5;
        private JalvirixRadioButton rb_4;
        private JalvirixRadioButton rb_3;
        private JalvirixRadioButton rb_2;
        private JalvirixRadioButton rb_1;
        private JalvirixLabel jalvirixLabel6;
        private JalvirixLabel jalvirixLabel5;
        private JalvirixLabel jalvirixLabel3;
        private JalvirixCheckBox cb_neverShow;
        private JalvirixRadioButton rb_0;
        #endregion
    }
}
