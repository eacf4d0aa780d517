namespace QuameTix.Forms.Controls.ColorPicker
{
    partial class ColorPicker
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorPicker));
            this.scp_colorPicker = new global::SharpColorPicker.SharpColorPicker();
            this.tb_W = new System.Windows.Forms.TrackBar();
            this.b_ok = new System.Windows.Forms.Button();
            this.b_cancel = new System.Windows.Forms.Button();
            this.p_white = new System.Windows.Forms.Panel();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.nb_W = new NumericBoxEx();
            this.p_rgbConfig = new System.Windows.Forms.Panel();
            this.p_rgb = new System.Windows.Forms.Panel();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.nb_B = new NumericBoxEx();
            this.tb_hexColor = new JalvirixTextBox();
            this.nb_G = new NumericBoxEx();
            this.nb_R = new NumericBoxEx();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.cb_disabled = new JalvirixCheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tt_colorPicker = new MetroFramework.Components.MetroToolTip();
            ((System.ComponentModel.ISupportInitialize)(this.tb_W)).BeginInit();
            this.p_white.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_W)).BeginInit();
            this.p_rgbConfig.SuspendLayout();
            this.p_rgb.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_B)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_G)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_R)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // scp_colorPicker
            // 
            this.scp_colorPicker.Color = System.Drawing.Color.White;
            this.scp_colorPicker.Location = new System.Drawing.Point(12, 3);
            this.scp_colorPicker.Name = "scp_colorPicker";
            this.scp_colorPicker.Size = new System.Drawing.Size(310, 222);
            this.scp_colorPicker.TabIndex = 0;
            this.scp_colorPicker.ColorChanged += new System.EventHandler(this.scp_colorPicker_ColorChanged);
            // 
            // tb_W
            // 
            this.tb_W.LargeChange = 1;
            this.tb_W.Location = new System.Drawing.Point(106, 5);
            this.tb_W.Maximum = 255;
            this.tb_W.Name = "tb_W";
            this.tb_W.Size = new System.Drawing.Size(209, 45);
            this.tb_W.TabIndex = 5;
            this.tb_W.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // b_ok
            // 
            this.b_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.b_ok.Location = new System.Drawing.Point(154, 101);
            this.b_ok.Name = "b_ok";
            this.b_ok.Size = new System.Drawing.Size(75, 23);
            this.b_ok.TabIndex = 10;
            this.b_ok.Text = "Ok";
            this.b_ok.UseVisualStyleBackColor = true;
            this.b_ok.Click += new System.EventHandler(this.b_OkClick);
            // 
            // b_cancel
            // 
            this.b_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.b_cancel.Location = new System.Drawing.Point(232, 101);
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Size = new System.Drawing.Size(75, 23);
            this.b_cancel.TabIndex = 11;
            this.b_cancel.Text = "Cancel";
            this.b_cancel.UseVisualStyleBackColor = true;
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // p_white
            // 
            this.p_white.Controls.Add(this.tb_W);
            this.p_white.Controls.Add(this.jalvirixLabel4);
            this.p_white.Controls.Add(this.nb_W);
            this.p_white.Location = new System.Drawing.Point(3, 3);
            this.p_white.Name = "p_white";
            this.p_white.Size = new System.Drawing.Size(315, 51);
            this.p_white.TabIndex = 12;
            // 
            // jalvirixLabel4
            // 
            this.jalvirixLabel4.AutoSize = true;
            this.jalvirixLabel4.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.jalvirixLabel4.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel4.Location = new System.Drawing.Point(2, 10);
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            this.jalvirixLabel4.Size = new System.Drawing.Size(38, 15);
            this.jalvirixLabel4.TabIndex = 4;
            this.jalvirixLabel4.Text = "White";
            // 
            // nb_W
            // 
            this.nb_W.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.nb_W.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_W.Location = new System.Drawing.Point(45, 8);
            this.nb_W.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_W.Name = "nb_W";
            this.nb_W.Size = new System.Drawing.Size(59, 23);
            this.nb_W.TabIndex = 9;
            this.nb_W.ValueChanged += new System.EventHandler(this.nb_W_ValueChanged);
            // 
            // p_rgbConfig
            // 
            this.p_rgbConfig.Controls.Add(this.p_rgb);
            this.p_rgbConfig.Controls.Add(this.cb_disabled);
            this.p_rgbConfig.Controls.Add(this.b_cancel);
            this.p_rgbConfig.Controls.Add(this.b_ok);
            this.p_rgbConfig.Location = new System.Drawing.Point(3, 60);
            this.p_rgbConfig.Name = "p_rgbConfig";
            this.p_rgbConfig.Size = new System.Drawing.Size(315, 133);
            this.p_rgbConfig.TabIndex = 13;
            // 
            // p_rgb
            // 
            this.p_rgb.Controls.Add(this.jalvirixLabel1);
            this.p_rgb.Controls.Add(this.nb_B);
            this.p_rgb.Controls.Add(this.tb_hexColor);
            this.p_rgb.Controls.Add(this.nb_G);
            this.p_rgb.Controls.Add(this.nb_R);
            this.p_rgb.Controls.Add(this.jalvirixLabel3);
            this.p_rgb.Controls.Add(this.jalvirixLabel2);
            this.p_rgb.Location = new System.Drawing.Point(0, 0);
            this.p_rgb.Name = "p_rgb";
            this.p_rgb.Size = new System.Drawing.Size(315, 89);
            this.p_rgb.TabIndex = 14;
            // 
            // jalvirixLabel1
            // 
            this.jalvirixLabel1.AutoSize = true;
            this.jalvirixLabel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Location = new System.Drawing.Point(4, 10);
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            this.jalvirixLabel1.Size = new System.Drawing.Size(14, 15);
            this.jalvirixLabel1.TabIndex = 1;
            this.jalvirixLabel1.Text = "R";
            // 
            // nb_B
            // 
            this.nb_B.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.nb_B.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_B.Location = new System.Drawing.Point(47, 60);
            this.nb_B.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_B.Name = "nb_B";
            this.nb_B.Size = new System.Drawing.Size(59, 23);
            this.nb_B.TabIndex = 7;
            this.nb_B.ValueChanged += new System.EventHandler(this.nb_ColorValueChanged);
            // 
            // tb_hexColor
            // 
            this.tb_hexColor.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tb_hexColor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_hexColor.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_hexColor.Location = new System.Drawing.Point(119, 6);
            this.tb_hexColor.Name = "tb_hexColor";
            this.tb_hexColor.ReadOnly = true;
            this.tb_hexColor.Size = new System.Drawing.Size(98, 23);
            this.tb_hexColor.TabIndex = 12;
            // 
            // nb_G
            // 
            this.nb_G.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.nb_G.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_G.Location = new System.Drawing.Point(47, 33);
            this.nb_G.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_G.Name = "nb_G";
            this.nb_G.Size = new System.Drawing.Size(59, 23);
            this.nb_G.TabIndex = 8;
            this.nb_G.ValueChanged += new System.EventHandler(this.nb_ColorValueChanged);
            // 
            // nb_R
            // 
            this.nb_R.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.nb_R.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_R.Location = new System.Drawing.Point(47, 6);
            this.nb_R.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_R.Name = "nb_R";
            this.nb_R.Size = new System.Drawing.Size(59, 23);
            this.nb_R.TabIndex = 6;
            this.nb_R.ValueChanged += new System.EventHandler(this.nb_ColorValueChanged);
            // 
            // jalvirixLabel3
            // 
            this.jalvirixLabel3.AutoSize = true;
            this.jalvirixLabel3.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel3.Location = new System.Drawing.Point(4, 37);
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            this.jalvirixLabel3.Size = new System.Drawing.Size(15, 15);
            this.jalvirixLabel3.TabIndex = 3;
            this.jalvirixLabel3.Text = "G";
            // 
            // jalvirixLabel2
            // 
            this.jalvirixLabel2.AutoSize = true;
            this.jalvirixLabel2.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Location = new System.Drawing.Point(4, 64);
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            this.jalvirixLabel2.Size = new System.Drawing.Size(14, 15);
            this.jalvirixLabel2.TabIndex = 2;
            this.jalvirixLabel2.Text = "B";
            // 
            // cb_disabled
            // 
            this.cb_disabled.AutoSize = true;
            this.cb_disabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_disabled.Location = new System.Drawing.Point(5, 106);
            this.cb_disabled.Name = "cb_disabled";
            this.cb_disabled.Size = new System.Drawing.Size(93, 15);
            this.cb_disabled.TabIndex = 13;
            this.cb_disabled.Text = "Disable Color";
            this.cb_disabled.UseVisualStyleBackColor = true;
            this.cb_disabled.CheckedChanged += new System.EventHandler(this.cb_disabled_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.p_white);
            this.flowLayoutPanel1.Controls.Add(this.p_rgbConfig);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(4, 231);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(324, 194);
            this.flowLayoutPanel1.TabIndex = 14;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.scp_colorPicker);
            this.panel3.Controls.Add(this.flowLayoutPanel1);
            this.panel3.Location = new System.Drawing.Point(-3, 29);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(331, 426);
            this.panel3.TabIndex = 15;
            // 
            // tt_colorPicker
            // 
            this.tt_colorPicker.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_colorPicker.StyleManager = null;
            this.tt_colorPicker.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // ColorPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(326, 456);
            this.Controls.Add(this.panel3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ColorPicker";
            this.Resizable = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Color Picker";
            ((System.ComponentModel.ISupportInitialize)(this.tb_W)).EndInit();
            this.p_white.ResumeLayout(false);
            this.p_white.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_W)).EndInit();
            this.p_rgbConfig.ResumeLayout(false);
            this.p_rgbConfig.PerformLayout();
            this.p_rgb.ResumeLayout(false);
            this.p_rgb.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_B)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_G)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_R)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private global::SharpColorPicker.SharpColorPicker scp_colorPicker;
        private JalvirixLabel jalvirixLabel1;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel jalvirixLabel3;
        private JalvirixLabel jalvirixLabel4;
        private System.Windows.Forms.TrackBar tb_W;
        private NumericBoxEx nb_R;
        private NumericBoxEx nb_B;
        private NumericBoxEx nb_G;
        private NumericBoxEx nb_W;
        private System.Windows.Forms.Button b_ok;
        private System.Windows.Forms.Button b_cancel;
        private System.Windows.Forms.Panel p_white;
        private System.Windows.Forms.Panel p_rgbConfig;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel3;
        private JalvirixTextBox tb_hexColor;
        private JalvirixCheckBox cb_disabled;
        private System.Windows.Forms.Panel p_rgb;
        private MetroFramework.Components.MetroToolTip tt_colorPicker;
    }
}
