namespace QuameTix
{
    partial class frmView
    {
        protected internal System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmView));
            this.p_usb = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pb_layout4 = new System.Windows.Forms.PictureBox();
            this.pb_layout3 = new System.Windows.Forms.PictureBox();
            this.pb_layout2 = new System.Windows.Forms.PictureBox();
            this.rb_layout4 = new JalvirixRadioButton();
            this.rb_layout1 = new JalvirixRadioButton();
            this.rb_layout2 = new JalvirixRadioButton();
            this.rb_layout3 = new JalvirixRadioButton();
            this.pb_layout1 = new System.Windows.Forms.PictureBox();
            this.pb_layout5 = new System.Windows.Forms.PictureBox();
            this.rb_layout5 = new JalvirixRadioButton();
            this.label33 = new JalvirixLabel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.p_usb.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_layout4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_layout3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_layout2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_layout1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_layout5)).BeginInit();
            this.SuspendLayout();
            // 
            // p_usb
            // 
            resources.ApplyResources(this.p_usb, "p_usb");
            this.p_usb.Controls.Add(this.tableLayoutPanel1);
            this.p_usb.Controls.Add(this.label33);
            this.p_usb.Controls.Add(this.b_cancel);
            this.p_usb.Controls.Add(this.b_save);
            this.p_usb.Name = "p_usb";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.pb_layout4, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.pb_layout3, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.pb_layout2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.rb_layout4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.rb_layout1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rb_layout2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.rb_layout3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pb_layout1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.pb_layout5, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.rb_layout5, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pb_layout4
            // 
            resources.ApplyResources(this.pb_layout4, "pb_layout4");
            this.pb_layout4.Name = "pb_layout4";
            this.pb_layout4.TabStop = false;
            // 
            // pb_layout3
            // 
            resources.ApplyResources(this.pb_layout3, "pb_layout3");
            this.pb_layout3.Name = "pb_layout3";
            this.pb_layout3.TabStop = false;
            // 
            // pb_layout2
            // 
            resources.ApplyResources(this.pb_layout2, "pb_layout2");
            this.pb_layout2.Name = "pb_layout2";
            this.pb_layout2.TabStop = false;
            // 
            // rb_layout4
            // 
            resources.ApplyResources(this.rb_layout4, "rb_layout4");
            this.rb_layout4.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_layout4.Name = "rb_layout4";
            // 
            // rb_layout1
            // 
            resources.ApplyResources(this.rb_layout1, "rb_layout1");
            this.rb_layout1.Checked = true;
            this.rb_layout1.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_layout1.Name = "rb_layout1";
            this.rb_layout1.TabStop = true;
            // 
            // rb_layout2
            // 
            resources.ApplyResources(this.rb_layout2, "rb_layout2");
            this.rb_layout2.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_layout2.Name = "rb_layout2";
            // 
            // rb_layout3
            // 
            resources.ApplyResources(this.rb_layout3, "rb_layout3");
            this.rb_layout3.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_layout3.Name = "rb_layout3";
            // 
            // pb_layout1
            // 
            resources.ApplyResources(this.pb_layout1, "pb_layout1");
            this.pb_layout1.Name = "pb_layout1";
            this.pb_layout1.TabStop = false;
            // 
            // pb_layout5
            // 
            resources.ApplyResources(this.pb_layout5, "pb_layout5");
            this.pb_layout5.Name = "pb_layout5";
            this.pb_layout5.TabStop = false;
            // 
            // rb_layout5
            // 
            resources.ApplyResources(this.rb_layout5, "rb_layout5");
            this.rb_layout5.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_layout5.Name = "rb_layout5";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.ForeColor = System.Drawing.Color.Black;
            this.label33.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label33.Name = "label33";
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewButtonColumn1
            // 
            this.dataGridViewButtonColumn1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewButtonColumn2
            // 
            this.dataGridViewButtonColumn2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            // 
            // frmView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_usb);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmView";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmView_Load);
            this.p_usb.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_layout4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_layout3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_layout2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_layout1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_layout5)).EndInit();
            this.ResumeLayout(false);
        }

        protected internal System.Windows.Forms.Panel p_usb;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn2;
        protected internal System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        protected internal System.Windows.Forms.PictureBox pb_layout4;
        protected internal System.Windows.Forms.PictureBox pb_layout3;
        protected internal System.Windows.Forms.PictureBox pb_layout2;
        protected internal System.Windows.Forms.PictureBox pb_layout1;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label33;
        private JalvirixRadioButton rb_layout4;
        private JalvirixRadioButton rb_layout1;
        private JalvirixRadioButton rb_layout2;
        private JalvirixRadioButton rb_layout3;
        protected internal System.Windows.Forms.PictureBox pb_layout5;
        private JalvirixRadioButton rb_layout5;
    }
}
