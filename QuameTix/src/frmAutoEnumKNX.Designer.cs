using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    partial class frmAutoEnumKNX
    {
        protected internal System.ComponentModel.IContainer components = null;
        protected internal Panel panel1;
        private JalvirixTextBox tb_startAddress;
        private ComboBox cb_level;
        private NumericBoxEx nb_increment;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel label1;
        private JalvirixLabel label2;
        private JalvirixLabel label3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            panel1 = new Panel();
            tb_startAddress = new JalvirixTextBox();
            cb_level = new ComboBox();
            nb_increment = new NumericBoxEx();
            label1 = new JalvirixLabel();
            label2 = new JalvirixLabel();
            label3 = new JalvirixLabel();
            b_save = new JalvirixButton();
            b_cancel = new JalvirixButton();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) nb_increment).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(label1);
            panel1.Controls.Add(tb_startAddress);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(cb_level);
            panel1.Controls.Add(label3);
            panel1.Controls.Add(nb_increment);
            panel1.Controls.Add(b_save);
            panel1.Controls.Add(b_cancel);
            panel1.Dock = DockStyle.Fill;
            panel1.Name = "panel1";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.ForeColor = Color.Black;
            label1.JalvirixStyle = JalvirixLabelStyle.Small;
            label1.Location = new Point(10, 15);
            label1.Name = "label1";
            label1.Text = "Start address";
            // 
            // tb_startAddress
            // 
            tb_startAddress.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            tb_startAddress.Location = new Point(130, 12);
            tb_startAddress.Name = "tb_startAddress";
            tb_startAddress.Size = new Size(120, 23);
            tb_startAddress.Text = "0/0/1";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.ForeColor = Color.Black;
            label2.JalvirixStyle = JalvirixLabelStyle.Small;
            label2.Location = new Point(10, 47);
            label2.Name = "label2";
            label2.Text = "Address level";
            // 
            // cb_level
            // 
            cb_level.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_level.Items.AddRange(new object[] { "3 levels (x/y/z)", "2 levels (x/y)", "Free (x)" });
            cb_level.Location = new Point(130, 44);
            cb_level.Name = "cb_level";
            cb_level.Size = new Size(120, 23);
            cb_level.SelectedIndex = 0;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.ForeColor = Color.Black;
            label3.JalvirixStyle = JalvirixLabelStyle.Small;
            label3.Location = new Point(10, 79);
            label3.Name = "label3";
            label3.Text = "Increment";
            // 
            // nb_increment
            // 
            nb_increment.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_increment.Location = new Point(130, 76);
            nb_increment.Maximum = new decimal(new int[] {255, 0, 0, 0});
            nb_increment.Minimum = new decimal(new int[] {1, 0, 0, 0});
            nb_increment.Name = "nb_increment";
            nb_increment.Size = new Size(120, 23);
            nb_increment.Value = new decimal(new int[] {1, 0, 0, 0});
            // 
            // b_save
            // 
            b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_save.Location = new Point(70, 115);
            b_save.Name = "b_save";
            b_save.Size = new Size(85, 27);
            b_save.Text = "Save";
            b_save.Click += b_save_Click;
            // 
            // b_cancel
            // 
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Location = new Point(165, 115);
            b_cancel.Name = "b_cancel";
            b_cancel.Size = new Size(85, 27);
            b_cancel.Text = "Cancel";
            b_cancel.Click += b_cancel_Click;
            // 
            // frmAutoEnumKNX
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(270, 215);
            ControlBox = false;
            Controls.Add(panel1);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAutoEnumKNX";
            Resizable = false;
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            Text = "KNX group addresses";
            Load += frmAutoEnumKNX_Load;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) nb_increment).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
