using QuameTix.Protocols.IR.Models;

namespace QuameTix.Protocols.IR
{
    partial class frmAcParameters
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAcParameters));
            this.metroPanel1 = new MetroFramework.Controls.MetroPanel();
            this.b_cancel = new QuameTix.JalvirixButton();
            this.b_save = new QuameTix.JalvirixButton();
            this.b_setDefault = new QuameTix.JalvirixButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.intesisLabel9 = new QuameTix.JalvirixLabel();
            this.ch_lrAvailable = new QuameTix.JalvirixCheckBox();
            this.ch_lrSwing = new QuameTix.JalvirixCheckBox();
            this.ch_lrAuto = new QuameTix.JalvirixCheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.intesisLabel8 = new QuameTix.JalvirixLabel();
            this.ch_udAvailable = new QuameTix.JalvirixCheckBox();
            this.ch_udWide = new QuameTix.JalvirixCheckBox();
            this.ch_udSwing = new QuameTix.JalvirixCheckBox();
            this.ch_udAuto = new QuameTix.JalvirixCheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.intesisLabel7 = new QuameTix.JalvirixLabel();
            this.ch_airLR = new QuameTix.JalvirixCheckBox();
            this.ch_airUD = new QuameTix.JalvirixCheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.intesisLabel6 = new QuameTix.JalvirixLabel();
            this.ch_fanAvailable = new QuameTix.JalvirixCheckBox();
            this.ch_fanAuto = new QuameTix.JalvirixCheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ch_modeFan = new QuameTix.JalvirixCheckBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.intesisLabel5 = new QuameTix.JalvirixLabel();
            this.ch_modeDry = new QuameTix.JalvirixCheckBox();
            this.ch_modeAuto = new QuameTix.JalvirixCheckBox();
            this.ch_modeHeat = new QuameTix.JalvirixCheckBox();
            this.ch_modeCool = new QuameTix.JalvirixCheckBox();
            this.metroPanel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // metroPanel1
            // 
            resources.ApplyResources(this.metroPanel1, "metroPanel1");
            this.metroPanel1.Controls.Add(this.b_cancel);
            this.metroPanel1.Controls.Add(this.b_save);
            this.metroPanel1.Controls.Add(this.b_setDefault);
            this.metroPanel1.Controls.Add(this.panel5);
            this.metroPanel1.Controls.Add(this.panel4);
            this.metroPanel1.Controls.Add(this.panel3);
            this.metroPanel1.Controls.Add(this.panel2);
            this.metroPanel1.Controls.Add(this.panel1);
            this.metroPanel1.HorizontalScrollbarBarColor = true;
            this.metroPanel1.HorizontalScrollbarHighlightOnWheel = false;
            this.metroPanel1.HorizontalScrollbarSize = 10;
            this.metroPanel1.Name = "metroPanel1";
            this.metroPanel1.VerticalScrollbarBarColor = true;
            this.metroPanel1.VerticalScrollbarHighlightOnWheel = false;
            this.metroPanel1.VerticalScrollbarSize = 10;
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.UseVisualStyleBackColor = true;
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.UseVisualStyleBackColor = true;
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_setDefault
            // 
            resources.ApplyResources(this.b_setDefault, "b_setDefault");
            this.b_setDefault.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_setDefault.Name = "b_setDefault";
            this.b_setDefault.UseVisualStyleBackColor = true;
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.panel10);
            this.panel5.Controls.Add(this.intesisLabel9);
            this.panel5.Controls.Add(this.ch_lrAvailable);
            this.panel5.Controls.Add(this.ch_lrSwing);
            this.panel5.Controls.Add(this.ch_lrAuto);
            this.panel5.Name = "panel5";
            // 
            // panel10
            // 
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.BackColor = System.Drawing.Color.LightGray;
            this.panel10.Name = "panel10";
            // 
            // intesisLabel9
            // 
            resources.ApplyResources(this.intesisLabel9, "intesisLabel9");
            this.intesisLabel9.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel9.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.intesisLabel9.Name = "intesisLabel9";
            // 
            // ch_lrAvailable
            // 
            resources.ApplyResources(this.ch_lrAvailable, "ch_lrAvailable");
            this.ch_lrAvailable.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_lrAvailable.Name = "ch_lrAvailable";
            this.ch_lrAvailable.UseVisualStyleBackColor = true;
            // 
            // ch_lrSwing
            // 
            resources.ApplyResources(this.ch_lrSwing, "ch_lrSwing");
            this.ch_lrSwing.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_lrSwing.Name = "ch_lrSwing";
            this.ch_lrSwing.UseVisualStyleBackColor = true;
            // 
            // ch_lrAuto
            // 
            resources.ApplyResources(this.ch_lrAuto, "ch_lrAuto");
            this.ch_lrAuto.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_lrAuto.Name = "ch_lrAuto";
            this.ch_lrAuto.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.panel9);
            this.panel4.Controls.Add(this.intesisLabel8);
            this.panel4.Controls.Add(this.ch_udAvailable);
            this.panel4.Controls.Add(this.ch_udWide);
            this.panel4.Controls.Add(this.ch_udSwing);
            this.panel4.Controls.Add(this.ch_udAuto);
            this.panel4.Name = "panel4";
            // 
            // panel9
            // 
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.BackColor = System.Drawing.Color.LightGray;
            this.panel9.Name = "panel9";
            // 
            // intesisLabel8
            // 
            resources.ApplyResources(this.intesisLabel8, "intesisLabel8");
            this.intesisLabel8.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel8.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.intesisLabel8.Name = "intesisLabel8";
            // 
            // ch_udAvailable
            // 
            resources.ApplyResources(this.ch_udAvailable, "ch_udAvailable");
            this.ch_udAvailable.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_udAvailable.Name = "ch_udAvailable";
            this.ch_udAvailable.UseVisualStyleBackColor = true;
            // 
            // ch_udWide
            // 
            resources.ApplyResources(this.ch_udWide, "ch_udWide");
            this.ch_udWide.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_udWide.Name = "ch_udWide";
            this.ch_udWide.UseVisualStyleBackColor = true;
            // 
            // ch_udSwing
            // 
            resources.ApplyResources(this.ch_udSwing, "ch_udSwing");
            this.ch_udSwing.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_udSwing.Name = "ch_udSwing";
            this.ch_udSwing.UseVisualStyleBackColor = true;
            // 
            // ch_udAuto
            // 
            resources.ApplyResources(this.ch_udAuto, "ch_udAuto");
            this.ch_udAuto.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_udAuto.Name = "ch_udAuto";
            this.ch_udAuto.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.panel8);
            this.panel3.Controls.Add(this.intesisLabel7);
            this.panel3.Controls.Add(this.ch_airLR);
            this.panel3.Controls.Add(this.ch_airUD);
            this.panel3.Name = "panel3";
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.BackColor = System.Drawing.Color.LightGray;
            this.panel8.Name = "panel8";
            // 
            // intesisLabel7
            // 
            resources.ApplyResources(this.intesisLabel7, "intesisLabel7");
            this.intesisLabel7.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel7.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.intesisLabel7.Name = "intesisLabel7";
            // 
            // ch_airLR
            // 
            resources.ApplyResources(this.ch_airLR, "ch_airLR");
            this.ch_airLR.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_airLR.Name = "ch_airLR";
            this.ch_airLR.UseVisualStyleBackColor = true;
            // 
            // ch_airUD
            // 
            resources.ApplyResources(this.ch_airUD, "ch_airUD");
            this.ch_airUD.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_airUD.Name = "ch_airUD";
            this.ch_airUD.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.panel7);
            this.panel2.Controls.Add(this.intesisLabel6);
            this.panel2.Controls.Add(this.ch_fanAvailable);
            this.panel2.Controls.Add(this.ch_fanAuto);
            this.panel2.Name = "panel2";
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.BackColor = System.Drawing.Color.LightGray;
            this.panel7.Name = "panel7";
            // 
            // intesisLabel6
            // 
            resources.ApplyResources(this.intesisLabel6, "intesisLabel6");
            this.intesisLabel6.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.intesisLabel6.Name = "intesisLabel6";
            // 
            // ch_fanAvailable
            // 
            resources.ApplyResources(this.ch_fanAvailable, "ch_fanAvailable");
            this.ch_fanAvailable.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_fanAvailable.Name = "ch_fanAvailable";
            this.ch_fanAvailable.UseVisualStyleBackColor = true;
            // 
            // ch_fanAuto
            // 
            resources.ApplyResources(this.ch_fanAuto, "ch_fanAuto");
            this.ch_fanAuto.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_fanAuto.Name = "ch_fanAuto";
            this.ch_fanAuto.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.ch_modeFan);
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Controls.Add(this.intesisLabel5);
            this.panel1.Controls.Add(this.ch_modeDry);
            this.panel1.Controls.Add(this.ch_modeAuto);
            this.panel1.Controls.Add(this.ch_modeHeat);
            this.panel1.Controls.Add(this.ch_modeCool);
            this.panel1.Name = "panel1";
            // 
            // ch_modeFan
            // 
            resources.ApplyResources(this.ch_modeFan, "ch_modeFan");
            this.ch_modeFan.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_modeFan.Name = "ch_modeFan";
            this.ch_modeFan.UseVisualStyleBackColor = true;
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.BackColor = System.Drawing.Color.LightGray;
            this.panel6.Name = "panel6";
            // 
            // intesisLabel5
            // 
            resources.ApplyResources(this.intesisLabel5, "intesisLabel5");
            this.intesisLabel5.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel5.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.intesisLabel5.Name = "intesisLabel5";
            // 
            // ch_modeDry
            // 
            resources.ApplyResources(this.ch_modeDry, "ch_modeDry");
            this.ch_modeDry.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_modeDry.Name = "ch_modeDry";
            this.ch_modeDry.UseVisualStyleBackColor = true;
            // 
            // ch_modeAuto
            // 
            resources.ApplyResources(this.ch_modeAuto, "ch_modeAuto");
            this.ch_modeAuto.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_modeAuto.Name = "ch_modeAuto";
            this.ch_modeAuto.UseVisualStyleBackColor = true;
            // 
            // ch_modeHeat
            // 
            resources.ApplyResources(this.ch_modeHeat, "ch_modeHeat");
            this.ch_modeHeat.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_modeHeat.Name = "ch_modeHeat";
            this.ch_modeHeat.UseVisualStyleBackColor = true;
            // 
            // ch_modeCool
            // 
            resources.ApplyResources(this.ch_modeCool, "ch_modeCool");
            this.ch_modeCool.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.ch_modeCool.Name = "ch_modeCool";
            this.ch_modeCool.UseVisualStyleBackColor = true;
            // 
            // frmAcParameters
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.metroPanel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAcParameters";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.metroPanel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private MetroFramework.Controls.MetroPanel metroPanel1;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixButton b_setDefault;
        private System.Windows.Forms.Panel panel5;
        private JalvirixCheckBox ch_lrAvailable;
        private JalvirixCheckBox ch_lrSwing;
        private JalvirixCheckBox ch_lrAuto;
        private System.Windows.Forms.Panel panel4;
        private JalvirixCheckBox ch_udAvailable;
        private JalvirixCheckBox ch_udWide;
        private JalvirixCheckBox ch_udSwing;
        private JalvirixCheckBox ch_udAuto;
        private System.Windows.Forms.Panel panel3;
        private JalvirixCheckBox ch_airLR;
        private JalvirixCheckBox ch_airUD;
        private System.Windows.Forms.Panel panel2;
        private JalvirixCheckBox ch_fanAvailable;
        private JalvirixCheckBox ch_fanAuto;
        private System.Windows.Forms.Panel panel1;
        private JalvirixCheckBox ch_modeFan;
        private JalvirixCheckBox ch_modeDry;
        private JalvirixCheckBox ch_modeAuto;
        private JalvirixCheckBox ch_modeHeat;
        private JalvirixCheckBox ch_modeCool;
        protected internal System.Windows.Forms.Panel panel10;
        private JalvirixLabel intesisLabel9;
        protected internal System.Windows.Forms.Panel panel9;
        private JalvirixLabel intesisLabel8;
        protected internal System.Windows.Forms.Panel panel8;
        private JalvirixLabel intesisLabel7;
        protected internal System.Windows.Forms.Panel panel7;
        private JalvirixLabel intesisLabel6;
        protected internal System.Windows.Forms.Panel panel6;
        private JalvirixLabel intesisLabel5;
    }
}
