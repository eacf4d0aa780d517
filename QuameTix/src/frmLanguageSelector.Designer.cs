namespace QuameTix
{
    partial class frmLanguageSelector
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected internal System.ComponentModel.IContainer components = null;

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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLanguageSelector));
            this.p_importV4 = new System.Windows.Forms.Panel();
            this.flp_languages = new System.Windows.Forms.FlowLayoutPanel();
            this.p_english = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_en = new System.Windows.Forms.PictureBox();
            this.l_en = new QuameTix.JalvirixLabel();
            this.p_spanish = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_es = new System.Windows.Forms.PictureBox();
            this.l_es = new QuameTix.JalvirixLabel();
            this.p_chinese = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_ch = new System.Windows.Forms.PictureBox();
            this.l_ch = new QuameTix.JalvirixLabel();
            this.p_japanese = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_ja = new System.Windows.Forms.PictureBox();
            this.l_ja = new QuameTix.JalvirixLabel();
            this.p_deutsch = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_de = new System.Windows.Forms.PictureBox();
            this.l_de = new QuameTix.JalvirixLabel();
            this.p_french = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_fr = new System.Windows.Forms.PictureBox();
            this.l_fr = new QuameTix.JalvirixLabel();
            this.p_polish = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_po = new System.Windows.Forms.PictureBox();
            this.l_po = new QuameTix.JalvirixLabel();
            this.p_russian = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_ru = new System.Windows.Forms.PictureBox();
            this.l_ru = new QuameTix.JalvirixLabel();
            this.p_arabic = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_ar = new System.Windows.Forms.PictureBox();
            this.l_ar = new QuameTix.JalvirixLabel();
            this.p_italian = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_it = new System.Windows.Forms.PictureBox();
            this.l_it = new QuameTix.JalvirixLabel();
            this.metroLabel1 = new QuameTix.JalvirixLabel();
            this.b_save = new QuameTix.JalvirixButton();
            this.b_cancel = new QuameTix.JalvirixButton();
            this.p_importV4.SuspendLayout();
            this.flp_languages.SuspendLayout();
            this.p_english.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_en)).BeginInit();
            this.p_spanish.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_es)).BeginInit();
            this.p_chinese.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_ch)).BeginInit();
            this.p_japanese.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_ja)).BeginInit();
            this.p_deutsch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_de)).BeginInit();
            this.p_french.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_fr)).BeginInit();
            this.p_polish.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_po)).BeginInit();
            this.p_russian.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_ru)).BeginInit();
            this.p_arabic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_ar)).BeginInit();
            this.p_italian.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_it)).BeginInit();
            this.SuspendLayout();
            // 
            // p_importV4
            // 
            resources.ApplyResources(this.p_importV4, "p_importV4");
            this.p_importV4.Controls.Add(this.flp_languages);
            this.p_importV4.Controls.Add(this.metroLabel1);
            this.p_importV4.Controls.Add(this.b_save);
            this.p_importV4.Controls.Add(this.b_cancel);
            this.p_importV4.Name = "p_importV4";
            // 
            // flp_languages
            // 
            this.flp_languages.Controls.Add(this.p_english);
            this.flp_languages.Controls.Add(this.p_spanish);
            this.flp_languages.Controls.Add(this.p_chinese);
            this.flp_languages.Controls.Add(this.p_japanese);
            this.flp_languages.Controls.Add(this.p_deutsch);
            this.flp_languages.Controls.Add(this.p_french);
            this.flp_languages.Controls.Add(this.p_polish);
            this.flp_languages.Controls.Add(this.p_russian);
            this.flp_languages.Controls.Add(this.p_arabic);
            this.flp_languages.Controls.Add(this.p_italian);
            resources.ApplyResources(this.flp_languages, "flp_languages");
            this.flp_languages.Name = "flp_languages";
            // 
            // p_english
            // 
            this.p_english.Controls.Add(this.pb_en);
            this.p_english.Controls.Add(this.l_en);
            resources.ApplyResources(this.p_english, "p_english");
            this.p_english.Name = "p_english";
            this.p_english.Click += new System.EventHandler(this.p_english_Click);
            // 
            // pb_en
            // 
            this.pb_en.Image = global::QuameTix.Properties.Resources.flag_united_kingdom;
            resources.ApplyResources(this.pb_en, "pb_en");
            this.pb_en.Name = "pb_en";
            this.pb_en.TabStop = false;
            this.pb_en.Click += new System.EventHandler(this.p_english_Click);
            // 
            // l_en
            // 
            resources.ApplyResources(this.l_en, "l_en");
            this.l_en.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.l_en.ForeColor = System.Drawing.Color.Black;
            this.l_en.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_en.Name = "l_en";
            this.l_en.Click += new System.EventHandler(this.p_english_Click);
            // 
            // p_spanish
            // 
            this.p_spanish.Controls.Add(this.pb_es);
            this.p_spanish.Controls.Add(this.l_es);
            resources.ApplyResources(this.p_spanish, "p_spanish");
            this.p_spanish.Name = "p_spanish";
            this.p_spanish.Click += new System.EventHandler(this.p_spanish_Click);
            // 
            // pb_es
            // 
            this.pb_es.Image = global::QuameTix.Properties.Resources.flag_spain;
            resources.ApplyResources(this.pb_es, "pb_es");
            this.pb_es.Name = "pb_es";
            this.pb_es.TabStop = false;
            this.pb_es.Click += new System.EventHandler(this.p_spanish_Click);
            // 
            // l_es
            // 
            resources.ApplyResources(this.l_es, "l_es");
            this.l_es.ForeColor = System.Drawing.Color.Black;
            this.l_es.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_es.Name = "l_es";
            this.l_es.Click += new System.EventHandler(this.p_spanish_Click);
            // 
            // p_chinese
            // 
            this.p_chinese.Controls.Add(this.pb_ch);
            this.p_chinese.Controls.Add(this.l_ch);
            resources.ApplyResources(this.p_chinese, "p_chinese");
            this.p_chinese.Name = "p_chinese";
            this.p_chinese.Click += new System.EventHandler(this.p_chinese_Click);
            // 
            // pb_ch
            // 
            this.pb_ch.Image = global::QuameTix.Properties.Resources.flag_china;
            resources.ApplyResources(this.pb_ch, "pb_ch");
            this.pb_ch.Name = "pb_ch";
            this.pb_ch.TabStop = false;
            this.pb_ch.Click += new System.EventHandler(this.p_chinese_Click);
            // 
            // l_ch
            // 
            resources.ApplyResources(this.l_ch, "l_ch");
            this.l_ch.ForeColor = System.Drawing.Color.Black;
            this.l_ch.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_ch.Name = "l_ch";
            this.l_ch.Click += new System.EventHandler(this.p_chinese_Click);
            // 
            // p_japanese
            // 
            this.p_japanese.Controls.Add(this.pb_ja);
            this.p_japanese.Controls.Add(this.l_ja);
            resources.ApplyResources(this.p_japanese, "p_japanese");
            this.p_japanese.Name = "p_japanese";
            this.p_japanese.Click += new System.EventHandler(this.p_japanese_Click);
            // 
            // pb_ja
            // 
            this.pb_ja.Image = global::QuameTix.Properties.Resources.flag_japan;
            resources.ApplyResources(this.pb_ja, "pb_ja");
            this.pb_ja.Name = "pb_ja";
            this.pb_ja.TabStop = false;
            this.pb_ja.Click += new System.EventHandler(this.p_japanese_Click);
            // 
            // l_ja
            // 
            resources.ApplyResources(this.l_ja, "l_ja");
            this.l_ja.ForeColor = System.Drawing.Color.Black;
            this.l_ja.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_ja.Name = "l_ja";
            this.l_ja.Click += new System.EventHandler(this.p_japanese_Click);
            // 
            // p_deutsch
            // 
            this.p_deutsch.Controls.Add(this.pb_de);
            this.p_deutsch.Controls.Add(this.l_de);
            resources.ApplyResources(this.p_deutsch, "p_deutsch");
            this.p_deutsch.Name = "p_deutsch";
            this.p_deutsch.Click += new System.EventHandler(this.p_deutsch_Click);
            // 
            // pb_de
            // 
            this.pb_de.Image = global::QuameTix.Properties.Resources.flag_germany;
            resources.ApplyResources(this.pb_de, "pb_de");
            this.pb_de.Name = "pb_de";
            this.pb_de.TabStop = false;
            this.pb_de.Click += new System.EventHandler(this.p_deutsch_Click);
            // 
            // l_de
            // 
            resources.ApplyResources(this.l_de, "l_de");
            this.l_de.ForeColor = System.Drawing.Color.Black;
            this.l_de.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_de.Name = "l_de";
            this.l_de.Click += new System.EventHandler(this.p_deutsch_Click);
            // 
            // p_french
            // 
            this.p_french.Controls.Add(this.pb_fr);
            this.p_french.Controls.Add(this.l_fr);
            resources.ApplyResources(this.p_french, "p_french");
            this.p_french.Name = "p_french";
            this.p_french.Click += new System.EventHandler(this.p_french_Click);
            // 
            // pb_fr
            // 
            this.pb_fr.Image = global::QuameTix.Properties.Resources.flag_france;
            resources.ApplyResources(this.pb_fr, "pb_fr");
            this.pb_fr.Name = "pb_fr";
            this.pb_fr.TabStop = false;
            this.pb_fr.Click += new System.EventHandler(this.p_french_Click);
            // 
            // l_fr
            // 
            resources.ApplyResources(this.l_fr, "l_fr");
            this.l_fr.ForeColor = System.Drawing.Color.Black;
            this.l_fr.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_fr.Name = "l_fr";
            this.l_fr.Click += new System.EventHandler(this.p_french_Click);
            // 
            // p_polish
            // 
            this.p_polish.Controls.Add(this.pb_po);
            this.p_polish.Controls.Add(this.l_po);
            resources.ApplyResources(this.p_polish, "p_polish");
            this.p_polish.Name = "p_polish";
            this.p_polish.Click += new System.EventHandler(this.p_polish_Click);
            // 
            // pb_po
            // 
            this.pb_po.Image = global::QuameTix.Properties.Resources.flag_poland;
            resources.ApplyResources(this.pb_po, "pb_po");
            this.pb_po.Name = "pb_po";
            this.pb_po.TabStop = false;
            this.pb_po.Click += new System.EventHandler(this.p_polish_Click);
            // 
            // l_po
            // 
            resources.ApplyResources(this.l_po, "l_po");
            this.l_po.ForeColor = System.Drawing.Color.Black;
            this.l_po.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_po.Name = "l_po";
            this.l_po.Click += new System.EventHandler(this.p_polish_Click);
            // 
            // p_russian
            // 
            this.p_russian.Controls.Add(this.pb_ru);
            this.p_russian.Controls.Add(this.l_ru);
            resources.ApplyResources(this.p_russian, "p_russian");
            this.p_russian.Name = "p_russian";
            this.p_russian.Click += new System.EventHandler(this.p_russian_Click);
            // 
            // pb_ru
            // 
            this.pb_ru.Image = global::QuameTix.Properties.Resources.flag_russian_federation;
            resources.ApplyResources(this.pb_ru, "pb_ru");
            this.pb_ru.Name = "pb_ru";
            this.pb_ru.TabStop = false;
            this.pb_ru.Click += new System.EventHandler(this.p_russian_Click);
            // 
            // l_ru
            // 
            resources.ApplyResources(this.l_ru, "l_ru");
            this.l_ru.ForeColor = System.Drawing.Color.Black;
            this.l_ru.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_ru.Name = "l_ru";
            this.l_ru.Click += new System.EventHandler(this.p_russian_Click);
            // 
            // p_arabic
            // 
            this.p_arabic.Controls.Add(this.pb_ar);
            this.p_arabic.Controls.Add(this.l_ar);
            resources.ApplyResources(this.p_arabic, "p_arabic");
            this.p_arabic.Name = "p_arabic";
            this.p_arabic.Click += new System.EventHandler(this.p_arabic_Click);
            // 
            // pb_ar
            // 
            this.pb_ar.Image = global::QuameTix.Properties.Resources.flag_arab_league;
            resources.ApplyResources(this.pb_ar, "pb_ar");
            this.pb_ar.Name = "pb_ar";
            this.pb_ar.TabStop = false;
            this.pb_ar.Click += new System.EventHandler(this.p_arabic_Click);
            // 
            // l_ar
            // 
            resources.ApplyResources(this.l_ar, "l_ar");
            this.l_ar.ForeColor = System.Drawing.Color.Black;
            this.l_ar.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_ar.Name = "l_ar";
            this.l_ar.Click += new System.EventHandler(this.p_arabic_Click);
            // 
            // p_italian
            // 
            this.p_italian.Controls.Add(this.pb_it);
            this.p_italian.Controls.Add(this.l_it);
            resources.ApplyResources(this.p_italian, "p_italian");
            this.p_italian.Name = "p_italian";
            this.p_italian.Click += new System.EventHandler(this.p_italian_Click);
            // 
            // pb_it
            // 
            this.pb_it.Image = global::QuameTix.Properties.Resources.flag_italy;
            resources.ApplyResources(this.pb_it, "pb_it");
            this.pb_it.Name = "pb_it";
            this.pb_it.TabStop = false;
            this.pb_it.Click += new System.EventHandler(this.p_italian_Click);
            // 
            // l_it
            // 
            resources.ApplyResources(this.l_it, "l_it");
            this.l_it.ForeColor = System.Drawing.Color.Black;
            this.l_it.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_it.Name = "l_it";
            this.l_it.Click += new System.EventHandler(this.p_italian_Click);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // frmLanguageSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_importV4);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLanguageSelector";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.p_importV4.ResumeLayout(false);
            this.p_importV4.PerformLayout();
            this.flp_languages.ResumeLayout(false);
            this.p_english.ResumeLayout(false);
            this.p_english.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_en)).EndInit();
            this.p_spanish.ResumeLayout(false);
            this.p_spanish.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_es)).EndInit();
            this.p_chinese.ResumeLayout(false);
            this.p_chinese.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_ch)).EndInit();
            this.p_japanese.ResumeLayout(false);
            this.p_japanese.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_ja)).EndInit();
            this.p_deutsch.ResumeLayout(false);
            this.p_deutsch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_de)).EndInit();
            this.p_french.ResumeLayout(false);
            this.p_french.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_fr)).EndInit();
            this.p_polish.ResumeLayout(false);
            this.p_polish.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_po)).EndInit();
            this.p_russian.ResumeLayout(false);
            this.p_russian.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_ru)).EndInit();
            this.p_arabic.ResumeLayout(false);
            this.p_arabic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_ar)).EndInit();
            this.p_italian.ResumeLayout(false);
            this.p_italian.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_it)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        protected internal System.Windows.Forms.Panel p_importV4;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel metroLabel1;
        private System.Windows.Forms.FlowLayoutPanel flp_languages;
        private System.Windows.Forms.FlowLayoutPanel p_english;
        private System.Windows.Forms.PictureBox pb_en;
        private JalvirixLabel l_en;
        private System.Windows.Forms.FlowLayoutPanel p_spanish;
        private JalvirixLabel l_es;
        private System.Windows.Forms.FlowLayoutPanel p_chinese;
        private JalvirixLabel l_ch;
        private System.Windows.Forms.FlowLayoutPanel p_japanese;
        private JalvirixLabel l_ja;
        private System.Windows.Forms.FlowLayoutPanel p_deutsch;
        private JalvirixLabel l_de;
        private System.Windows.Forms.FlowLayoutPanel p_french;
        private JalvirixLabel l_fr;
        private System.Windows.Forms.FlowLayoutPanel p_polish;
        private JalvirixLabel l_po;
        private System.Windows.Forms.FlowLayoutPanel p_russian;
        private JalvirixLabel l_ru;
        private System.Windows.Forms.FlowLayoutPanel p_arabic;
        private JalvirixLabel l_ar;
        private System.Windows.Forms.FlowLayoutPanel p_italian;
        private JalvirixLabel l_it;
        private System.Windows.Forms.PictureBox pb_es;
        private System.Windows.Forms.PictureBox pb_ch;
        private System.Windows.Forms.PictureBox pb_ja;
        private System.Windows.Forms.PictureBox pb_de;
        private System.Windows.Forms.PictureBox pb_fr;
        private System.Windows.Forms.PictureBox pb_po;
        private System.Windows.Forms.PictureBox pb_ru;
        private System.Windows.Forms.PictureBox pb_ar;
        private System.Windows.Forms.PictureBox pb_it;
    }
}
