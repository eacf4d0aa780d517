namespace QuameTix
{
    partial class DaliAction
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlp_actionParameters = new System.Windows.Forms.TableLayoutPanel();
            this.p_none = new System.Windows.Forms.Panel();
            this.p_dim = new System.Windows.Forms.TableLayoutPanel();
            this.p_upDown = new System.Windows.Forms.Panel();
            this.p_stepUpDown = new System.Windows.Forms.Panel();
            this.p_level = new System.Windows.Forms.Panel();
            this.p_scene = new System.Windows.Forms.Panel();
            this.p_onOff = new System.Windows.Forms.Panel();
            this.cb_actionType = new QuameTix.ComboBoxEx();
            this.jalvirixLabel1 = new QuameTix.JalvirixLabel();
            this.rb_up = new QuameTix.JalvirixRadioButton();
            this.rb_down = new QuameTix.JalvirixRadioButton();
            this.rb_stepOn = new QuameTix.JalvirixRadioButton();
            this.rb_stepOff = new QuameTix.JalvirixRadioButton();
            this.jalvirixLabel3 = new QuameTix.JalvirixLabel();
            this.rb_stepUp = new QuameTix.JalvirixRadioButton();
            this.nb_time = new QuameTix.NumericBoxEx();
            this.rb_stepDown = new QuameTix.JalvirixRadioButton();
            this.jalvirixLabel2 = new QuameTix.JalvirixLabel();
            this.jalvirixLabel12 = new QuameTix.JalvirixLabel();
            this.nb_level = new QuameTix.NumericBoxEx();
            this.cb_scences = new QuameTix.ComboBoxEx();
            this.tt_daliAction = new MetroFramework.Components.MetroToolTip();
            this.tlp_actionParameters.SuspendLayout();
            this.p_none.SuspendLayout();
            this.p_dim.SuspendLayout();
            this.p_upDown.SuspendLayout();
            this.p_stepUpDown.SuspendLayout();
            this.p_level.SuspendLayout();
            this.p_scene.SuspendLayout();
            this.p_onOff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_time)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_level)).BeginInit();
            this.SuspendLayout();
            // 
            // tlp_actionParameters
            // 
            this.tlp_actionParameters.AutoSize = true;
            this.tlp_actionParameters.ColumnCount = 1;
            this.tlp_actionParameters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_actionParameters.Controls.Add(this.p_none, 0, 4);
            this.tlp_actionParameters.Controls.Add(this.p_dim, 0, 3);
            this.tlp_actionParameters.Controls.Add(this.p_level, 0, 0);
            this.tlp_actionParameters.Controls.Add(this.p_scene, 0, 1);
            this.tlp_actionParameters.Location = new System.Drawing.Point(135, 0);
            this.tlp_actionParameters.Name = "tlp_actionParameters";
            this.tlp_actionParameters.RowCount = 5;
            this.tlp_actionParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp_actionParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp_actionParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp_actionParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp_actionParameters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_actionParameters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_actionParameters.Size = new System.Drawing.Size(221, 205);
            this.tlp_actionParameters.TabIndex = 0;
            // 
            // p_none
            // 
            this.p_none.Controls.Add(this.jalvirixLabel1);
            this.p_none.Location = new System.Drawing.Point(0, 175);
            this.p_none.Margin = new System.Windows.Forms.Padding(0);
            this.p_none.Name = "p_none";
            this.p_none.Size = new System.Drawing.Size(221, 26);
            this.p_none.TabIndex = 4;
            // 
            // p_dim
            // 
            this.p_dim.ColumnCount = 1;
            this.p_dim.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.p_dim.Controls.Add(this.p_upDown, 0, 0);
            this.p_dim.Controls.Add(this.p_stepUpDown, 0, 1);
            this.p_dim.Location = new System.Drawing.Point(0, 58);
            this.p_dim.Margin = new System.Windows.Forms.Padding(0);
            this.p_dim.Name = "p_dim";
            this.p_dim.RowCount = 2;
            this.p_dim.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.p_dim.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.p_dim.Size = new System.Drawing.Size(219, 117);
            this.p_dim.TabIndex = 2;
            // 
            // p_upDown
            // 
            this.p_upDown.Controls.Add(this.rb_up);
            this.p_upDown.Controls.Add(this.rb_down);
            this.p_upDown.Location = new System.Drawing.Point(0, 0);
            this.p_upDown.Margin = new System.Windows.Forms.Padding(0);
            this.p_upDown.Name = "p_upDown";
            this.p_upDown.Size = new System.Drawing.Size(219, 27);
            this.p_upDown.TabIndex = 0;
            // 
            // p_stepUpDown
            // 
            this.p_stepUpDown.Controls.Add(this.p_onOff);
            this.p_stepUpDown.Controls.Add(this.jalvirixLabel3);
            this.p_stepUpDown.Controls.Add(this.rb_stepUp);
            this.p_stepUpDown.Controls.Add(this.nb_time);
            this.p_stepUpDown.Controls.Add(this.rb_stepDown);
            this.p_stepUpDown.Controls.Add(this.jalvirixLabel2);
            this.p_stepUpDown.Location = new System.Drawing.Point(0, 27);
            this.p_stepUpDown.Margin = new System.Windows.Forms.Padding(0);
            this.p_stepUpDown.Name = "p_stepUpDown";
            this.p_stepUpDown.Size = new System.Drawing.Size(219, 90);
            this.p_stepUpDown.TabIndex = 1;
            // 
            // p_level
            // 
            this.p_level.Controls.Add(this.jalvirixLabel12);
            this.p_level.Controls.Add(this.nb_level);
            this.p_level.Location = new System.Drawing.Point(0, 0);
            this.p_level.Margin = new System.Windows.Forms.Padding(0);
            this.p_level.Name = "p_level";
            this.p_level.Size = new System.Drawing.Size(219, 29);
            this.p_level.TabIndex = 1;
            // 
            // p_scene
            // 
            this.p_scene.Controls.Add(this.cb_scences);
            this.p_scene.Location = new System.Drawing.Point(0, 29);
            this.p_scene.Margin = new System.Windows.Forms.Padding(0);
            this.p_scene.Name = "p_scene";
            this.p_scene.Size = new System.Drawing.Size(219, 29);
            this.p_scene.TabIndex = 2;
            // 
            // p_onOff
            // 
            this.p_onOff.Controls.Add(this.rb_stepOn);
            this.p_onOff.Controls.Add(this.rb_stepOff);
            this.p_onOff.Location = new System.Drawing.Point(1, 29);
            this.p_onOff.Name = "p_onOff";
            this.p_onOff.Size = new System.Drawing.Size(221, 24);
            this.p_onOff.TabIndex = 2;
            // 
            // cb_actionType
            // 
            this.cb_actionType.BackColor = System.Drawing.Color.White;
            this.cb_actionType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_actionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_actionType.Font = new System.Drawing.Font("Segoe UI", 8.75F);
            this.cb_actionType.FormattingEnabled = true;
            this.cb_actionType.GreyedBackColor = false;
            this.cb_actionType.Location = new System.Drawing.Point(0, 3);
            this.cb_actionType.Name = "cb_actionType";
            this.cb_actionType.Size = new System.Drawing.Size(121, 24);
            this.cb_actionType.TabIndex = 1;
            // 
            // jalvirixLabel1
            // 
            this.jalvirixLabel1.AutoSize = true;
            this.jalvirixLabel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Location = new System.Drawing.Point(25, 6);
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            this.jalvirixLabel1.Size = new System.Drawing.Size(12, 15);
            this.jalvirixLabel1.TabIndex = 0;
            this.jalvirixLabel1.Text = "-";
            // 
            // rb_up
            // 
            this.rb_up.AutoSize = true;
            this.rb_up.ForeColor = System.Drawing.Color.Black;
            this.rb_up.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rb_up.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_up.Location = new System.Drawing.Point(3, 6);
            this.rb_up.Name = "rb_up";
            this.rb_up.Size = new System.Drawing.Size(38, 15);
            this.rb_up.TabIndex = 189;
            this.rb_up.Text = "Up";
            this.rb_up.CheckedChanged += new System.EventHandler(this.rb_up_CheckedChanged);
            // 
            // rb_down
            // 
            this.rb_down.AutoSize = true;
            this.rb_down.ForeColor = System.Drawing.Color.Black;
            this.rb_down.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rb_down.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_down.Location = new System.Drawing.Point(104, 6);
            this.rb_down.Name = "rb_down";
            this.rb_down.Size = new System.Drawing.Size(54, 15);
            this.rb_down.TabIndex = 190;
            this.rb_down.Text = "Down";
            this.rb_down.CheckedChanged += new System.EventHandler(this.rb_down_CheckedChanged);
            // 
            // rb_stepOn
            // 
            this.rb_stepOn.AutoSize = true;
            this.rb_stepOn.ForeColor = System.Drawing.Color.Black;
            this.rb_stepOn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rb_stepOn.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_stepOn.Location = new System.Drawing.Point(2, 2);
            this.rb_stepOn.Name = "rb_stepOn";
            this.rb_stepOn.Size = new System.Drawing.Size(98, 15);
            this.rb_stepOn.TabIndex = 192;
            this.rb_stepOn.Text = "ON && Step UP";
            this.rb_stepOn.CheckedChanged += new System.EventHandler(this.rb_stepOn_CheckedChanged);
            // 
            // rb_stepOff
            // 
            this.rb_stepOff.AutoSize = true;
            this.rb_stepOff.ForeColor = System.Drawing.Color.Black;
            this.rb_stepOff.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rb_stepOff.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_stepOff.Location = new System.Drawing.Point(103, 2);
            this.rb_stepOff.Name = "rb_stepOff";
            this.rb_stepOff.Size = new System.Drawing.Size(117, 15);
            this.rb_stepOff.TabIndex = 193;
            this.rb_stepOff.Text = "Step Down && OFF";
            this.rb_stepOff.CheckedChanged += new System.EventHandler(this.rb_stepOff_CheckedChanged);
            // 
            // jalvirixLabel3
            // 
            this.jalvirixLabel3.AutoSize = true;
            this.jalvirixLabel3.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.jalvirixLabel3.Location = new System.Drawing.Point(160, 60);
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            this.jalvirixLabel3.Size = new System.Drawing.Size(23, 15);
            this.jalvirixLabel3.TabIndex = 191;
            this.jalvirixLabel3.Text = "ms";
            // 
            // rb_stepUp
            // 
            this.rb_stepUp.AutoSize = true;
            this.rb_stepUp.ForeColor = System.Drawing.Color.Black;
            this.rb_stepUp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rb_stepUp.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_stepUp.Location = new System.Drawing.Point(3, 6);
            this.rb_stepUp.Name = "rb_stepUp";
            this.rb_stepUp.Size = new System.Drawing.Size(64, 15);
            this.rb_stepUp.TabIndex = 187;
            this.rb_stepUp.Text = "Step Up";
            this.rb_stepUp.CheckedChanged += new System.EventHandler(this.rb_stepUp_CheckedChanged);
            // 
            // nb_time
            // 
            this.nb_time.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.nb_time.Increment = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nb_time.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_time.Location = new System.Drawing.Point(104, 56);
            this.nb_time.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nb_time.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nb_time.Name = "nb_time";
            this.nb_time.Size = new System.Drawing.Size(50, 23);
            this.nb_time.TabIndex = 190;
            this.nb_time.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // rb_stepDown
            // 
            this.rb_stepDown.AutoSize = true;
            this.rb_stepDown.ForeColor = System.Drawing.Color.Black;
            this.rb_stepDown.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rb_stepDown.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_stepDown.Location = new System.Drawing.Point(104, 6);
            this.rb_stepDown.Name = "rb_stepDown";
            this.rb_stepDown.Size = new System.Drawing.Size(80, 15);
            this.rb_stepDown.TabIndex = 188;
            this.rb_stepDown.Text = "Step Down";
            this.rb_stepDown.CheckedChanged += new System.EventHandler(this.rb_stepDown_CheckedChanged);
            // 
            // jalvirixLabel2
            // 
            this.jalvirixLabel2.AutoSize = true;
            this.jalvirixLabel2.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Location = new System.Drawing.Point(2, 60);
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            this.jalvirixLabel2.Size = new System.Drawing.Size(59, 15);
            this.jalvirixLabel2.TabIndex = 189;
            this.jalvirixLabel2.Text = "Step Time";
            // 
            // jalvirixLabel12
            // 
            this.jalvirixLabel12.AutoSize = true;
            this.jalvirixLabel12.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.jalvirixLabel12.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.jalvirixLabel12.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.jalvirixLabel12.Location = new System.Drawing.Point(73, 9);
            this.jalvirixLabel12.Name = "jalvirixLabel12";
            this.jalvirixLabel12.Size = new System.Drawing.Size(17, 15);
            this.jalvirixLabel12.TabIndex = 187;
            this.jalvirixLabel12.Text = "%";
            // 
            // nb_level
            // 
            this.nb_level.DecimalPlaces = 2;
            this.nb_level.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.nb_level.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_level.Location = new System.Drawing.Point(3, 3);
            this.nb_level.Name = "nb_level";
            this.nb_level.Size = new System.Drawing.Size(62, 23);
            this.nb_level.TabIndex = 186;
            this.nb_level.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // cb_scences
            // 
            this.cb_scences.BackColor = System.Drawing.Color.White;
            this.cb_scences.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_scences.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_scences.Font = new System.Drawing.Font("Segoe UI", 8.75F);
            this.cb_scences.FormattingEnabled = true;
            this.cb_scences.GreyedBackColor = false;
            this.cb_scences.Items.AddRange(new object[] {
            "Scene 0",
            "Scene 1",
            "Scene 2",
            "Scene 3",
            "Scene 4",
            "Scene 5",
            "Scene 6",
            "Scene 7",
            "Scene 8",
            "Scene 9",
            "Scene 10",
            "Scene 11",
            "Scene 12",
            "Scene 13",
            "Scene 14",
            "Scene 15"});
            this.cb_scences.Location = new System.Drawing.Point(3, 3);
            this.cb_scences.Name = "cb_scences";
            this.cb_scences.Size = new System.Drawing.Size(181, 24);
            this.cb_scences.TabIndex = 186;
            // 
            // tt_daliAction
            // 
            this.tt_daliAction.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_daliAction.StyleManager = null;
            this.tt_daliAction.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // DaliAction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.cb_actionType);
            this.Controls.Add(this.tlp_actionParameters);
            this.Name = "DaliAction";
            this.Size = new System.Drawing.Size(354, 117);
            this.Load += new System.EventHandler(this.DaliAction_Load);
            this.tlp_actionParameters.ResumeLayout(false);
            this.p_none.ResumeLayout(false);
            this.p_none.PerformLayout();
            this.p_dim.ResumeLayout(false);
            this.p_upDown.ResumeLayout(false);
            this.p_upDown.PerformLayout();
            this.p_stepUpDown.ResumeLayout(false);
            this.p_stepUpDown.PerformLayout();
            this.p_level.ResumeLayout(false);
            this.p_level.PerformLayout();
            this.p_scene.ResumeLayout(false);
            this.p_onOff.ResumeLayout(false);
            this.p_onOff.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_time)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_level)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlp_actionParameters;
        private ComboBoxEx cb_actionType;
        private System.Windows.Forms.Panel p_level;
        private JalvirixLabel jalvirixLabel12;
        private NumericBoxEx nb_level;
        private System.Windows.Forms.Panel p_scene;
        public ComboBoxEx cb_scences;
        private JalvirixRadioButton rb_stepDown;
        private JalvirixRadioButton rb_stepUp;
        private JalvirixLabel jalvirixLabel3;
        private NumericBoxEx nb_time;
        private JalvirixLabel jalvirixLabel2;
        protected internal MetroFramework.Components.MetroToolTip tt_daliAction;
        private System.Windows.Forms.Panel p_none;
        private JalvirixLabel jalvirixLabel1;
        private System.Windows.Forms.TableLayoutPanel p_dim;
        private System.Windows.Forms.Panel p_upDown;
        private JalvirixRadioButton rb_up;
        private JalvirixRadioButton rb_down;
        private System.Windows.Forms.Panel p_stepUpDown;
        private JalvirixRadioButton rb_stepOn;
        private JalvirixRadioButton rb_stepOff;
        private System.Windows.Forms.Panel p_onOff;
    }
}
