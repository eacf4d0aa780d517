namespace QuameTix.Forms.FindAndReplace
{
    partial class frmSearch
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSearch));
            this.mainPanel = new TransparentPanel();
            this.ct_findAndReplace = new QuameTix.CustomTabControlLeft();
            this.tabFind = new System.Windows.Forms.TabPage();
            this.cb_caseSensitive = new JalvirixCheckBox();
            this.b_cancelFind = new JalvirixButton();
            this.lb_elementsFound = new JalvirixLabel();
            this.b_findNext = new JalvirixButton();
            this.b_highLight = new JalvirixButton();
            this.tb_find = new JalvirixTextBox();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.tabReplace = new System.Windows.Forms.TabPage();
            this.lb_replaceInfo = new JalvirixLabel();
            this.cb_caseSensitiveReplace = new JalvirixCheckBox();
            this.b_findNextReplace = new JalvirixButton();
            this.tb_replace = new JalvirixTextBox();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.b_cancelReplace = new JalvirixButton();
            this.b_replaceAll = new JalvirixButton();
            this.b_replace = new JalvirixButton();
            this.tb_findReplace = new JalvirixTextBox();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.mainPanel.SuspendLayout();
            this.ct_findAndReplace.SuspendLayout();
            this.tabFind.SuspendLayout();
            this.tabReplace.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.ct_findAndReplace);
            this.mainPanel.Name = "mainPanel";
            // 
            // ct_findAndReplace
            // 
            resources.ApplyResources(this.ct_findAndReplace, "ct_findAndReplace");
            this.ct_findAndReplace.Controls.Add(this.tabFind);
            this.ct_findAndReplace.Controls.Add(this.tabReplace);
            this.ct_findAndReplace.Multiline = true;
            this.ct_findAndReplace.Name = "ct_findAndReplace";
            this.ct_findAndReplace.SelectedIndex = 0;
            this.ct_findAndReplace.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            // 
            // tabFind
            // 
            this.tabFind.BackColor = System.Drawing.Color.White;
            this.tabFind.Controls.Add(this.cb_caseSensitive);
            this.tabFind.Controls.Add(this.b_cancelFind);
            this.tabFind.Controls.Add(this.lb_elementsFound);
            this.tabFind.Controls.Add(this.b_findNext);
            this.tabFind.Controls.Add(this.b_highLight);
            this.tabFind.Controls.Add(this.tb_find);
            this.tabFind.Controls.Add(this.jalvirixLabel1);
            resources.ApplyResources(this.tabFind, "tabFind");
            this.tabFind.Name = "tabFind";
            // 
            // cb_caseSensitive
            // 
            resources.ApplyResources(this.cb_caseSensitive, "cb_caseSensitive");
            this.cb_caseSensitive.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_caseSensitive.Name = "cb_caseSensitive";
            this.cb_caseSensitive.UseVisualStyleBackColor = true;
            // 
            // b_cancelFind
            // 
            resources.ApplyResources(this.b_cancelFind, "b_cancelFind");
            this.b_cancelFind.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancelFind.Name = "b_cancelFind";
            this.b_cancelFind.UseVisualStyleBackColor = true;
            this.b_cancelFind.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // lb_elementsFound
            // 
            resources.ApplyResources(this.lb_elementsFound, "lb_elementsFound");
            this.lb_elementsFound.ForeColor = System.Drawing.Color.Black;
            this.lb_elementsFound.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_elementsFound.Name = "lb_elementsFound";
            // 
            // b_findNext
            // 
            this.b_findNext.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_findNext, "b_findNext");
            this.b_findNext.Name = "b_findNext";
            this.b_findNext.UseVisualStyleBackColor = true;
            this.b_findNext.Click += new System.EventHandler(this.b_findNext_Click);
            // 
            // b_highLight
            // 
            this.b_highLight.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_highLight, "b_highLight");
            this.b_highLight.Name = "b_highLight";
            this.b_highLight.UseVisualStyleBackColor = true;
            this.b_highLight.Click += new System.EventHandler(this.b_highLight_Click);
            // 
            // tb_find
            // 
            resources.ApplyResources(this.tb_find, "tb_find");
            this.tb_find.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_find.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_find.Name = "tb_find";
            this.tb_find.TextChanged += new System.EventHandler(this.tb_find_TextChanged);
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // tabReplace
            // 
            this.tabReplace.BackColor = System.Drawing.Color.White;
            this.tabReplace.Controls.Add(this.lb_replaceInfo);
            this.tabReplace.Controls.Add(this.cb_caseSensitiveReplace);
            this.tabReplace.Controls.Add(this.b_findNextReplace);
            this.tabReplace.Controls.Add(this.tb_replace);
            this.tabReplace.Controls.Add(this.jalvirixLabel2);
            this.tabReplace.Controls.Add(this.b_cancelReplace);
            this.tabReplace.Controls.Add(this.b_replaceAll);
            this.tabReplace.Controls.Add(this.b_replace);
            this.tabReplace.Controls.Add(this.tb_findReplace);
            this.tabReplace.Controls.Add(this.jalvirixLabel3);
            resources.ApplyResources(this.tabReplace, "tabReplace");
            this.tabReplace.Name = "tabReplace";
            // 
            // lb_replaceInfo
            // 
            resources.ApplyResources(this.lb_replaceInfo, "lb_replaceInfo");
            this.lb_replaceInfo.ForeColor = System.Drawing.Color.Black;
            this.lb_replaceInfo.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_replaceInfo.Name = "lb_replaceInfo";
            // 
            // cb_caseSensitiveReplace
            // 
            resources.ApplyResources(this.cb_caseSensitiveReplace, "cb_caseSensitiveReplace");
            this.cb_caseSensitiveReplace.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_caseSensitiveReplace.Name = "cb_caseSensitiveReplace";
            this.cb_caseSensitiveReplace.UseVisualStyleBackColor = true;
            // 
            // b_findNextReplace
            // 
            resources.ApplyResources(this.b_findNextReplace, "b_findNextReplace");
            this.b_findNextReplace.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_findNextReplace.Name = "b_findNextReplace";
            this.b_findNextReplace.UseVisualStyleBackColor = true;
            this.b_findNextReplace.Click += new System.EventHandler(this.b_findNextReplace_Click);
            // 
            // tb_replace
            // 
            resources.ApplyResources(this.tb_replace, "tb_replace");
            this.tb_replace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_replace.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_replace.Name = "tb_replace";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // b_cancelReplace
            // 
            resources.ApplyResources(this.b_cancelReplace, "b_cancelReplace");
            this.b_cancelReplace.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancelReplace.Name = "b_cancelReplace";
            this.b_cancelReplace.UseVisualStyleBackColor = true;
            this.b_cancelReplace.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_replaceAll
            // 
            resources.ApplyResources(this.b_replaceAll, "b_replaceAll");
            this.b_replaceAll.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_replaceAll.Name = "b_replaceAll";
            this.b_replaceAll.UseVisualStyleBackColor = true;
            this.b_replaceAll.Click += new System.EventHandler(this.b_replaceAll_Click);
            // 
            // b_replace
            // 
            resources.ApplyResources(this.b_replace, "b_replace");
            this.b_replace.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_replace.Name = "b_replace";
            this.b_replace.UseVisualStyleBackColor = true;
            this.b_replace.Click += new System.EventHandler(this.b_replace_Click);
            // 
            // tb_findReplace
            // 
            resources.ApplyResources(this.tb_findReplace, "tb_findReplace");
            this.tb_findReplace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_findReplace.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_findReplace.Name = "tb_findReplace";
            this.tb_findReplace.TextChanged += new System.EventHandler(this.tb_findReplace_TextChanged);
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // frmSearch
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSearch";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.Load += new System.EventHandler(this.frmSearch_Load);
            this.mainPanel.ResumeLayout(false);
            this.ct_findAndReplace.ResumeLayout(false);
            this.tabFind.ResumeLayout(false);
            this.tabFind.PerformLayout();
            this.tabReplace.ResumeLayout(false);
            this.tabReplace.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private TransparentPanel mainPanel;
        private CustomTabControlLeft ct_findAndReplace;
        private System.Windows.Forms.TabPage tabFind;
        private System.Windows.Forms.TabPage tabReplace;
        private JalvirixTextBox tb_find;
        private JalvirixLabel jalvirixLabel1;
        private JalvirixButton b_cancelFind;
        private JalvirixLabel lb_elementsFound;
        private JalvirixButton b_findNext;
        private JalvirixButton b_highLight;
        private JalvirixButton b_findNextReplace;
        private JalvirixTextBox tb_replace;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixButton b_cancelReplace;
        private JalvirixButton b_replaceAll;
        private JalvirixButton b_replace;
        private JalvirixTextBox tb_findReplace;
        private JalvirixLabel jalvirixLabel3;
        private JalvirixCheckBox cb_caseSensitive;
        private JalvirixCheckBox cb_caseSensitiveReplace;
        private JalvirixLabel lb_replaceInfo;
    }
}
