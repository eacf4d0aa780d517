using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    public class frmChgName : MetroFramework.Forms.MetroForm
    {
        #region Properties

        public string NewName { get; set; }

        private string _oldName;

        #endregion Properties

        #region Controls

        protected internal IContainer components;
        protected internal Panel p_discover;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn2;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label2;
        private JalvirixLabel label1;
        private JalvirixTextBox tb_newName;
        private JalvirixTextBox tb_oldName;

        #endregion Controls

        public frmChgName(string oldName)
        {
            // needed to apply the style of the main form to this form and its controls.
            Owner = Program.GetMainForm();

            _oldName = oldName;

            InitializeComponent();

            //Track screen.
            JalvirixAnalytics.TrackScreen(Name);
        }

        #region Buttons

        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            NewName = tb_newName.Text;
            DialogResult = DialogResult.OK;

            Close();
        }

        #endregion Buttons

        #region Events

        private void frmChgName_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            // Initialization
            tb_oldName.Text = _oldName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Events

        #region Designer

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmChgName));
            p_discover = new Panel();
            tb_newName = new JalvirixTextBox();
            tb_oldName = new JalvirixTextBox();
            label2 = new JalvirixLabel();
            label1 = new JalvirixLabel();
            b_cancel = new JalvirixButton();
            b_save = new JalvirixButton();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewButtonColumn1 = new DataGridViewButtonColumn();
            dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            dataGridViewButtonColumn2 = new DataGridViewButtonColumn();
            p_discover.SuspendLayout();
            SuspendLayout();
            // 
            // p_discover
            // 
            resources.ApplyResources(p_discover, "p_discover");
            p_discover.Controls.Add(tb_newName);
            p_discover.Controls.Add(tb_oldName);
            p_discover.Controls.Add(label2);
            p_discover.Controls.Add(label1);
            p_discover.Controls.Add(b_cancel);
            p_discover.Controls.Add(b_save);
            p_discover.Name = "p_discover";
            // 
            // tb_newName
            // 
            resources.ApplyResources(tb_newName, "tb_newName");
            tb_newName.ForeColor = Color.FromArgb(0, 0, 0);
            tb_newName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            tb_newName.Name = "tb_newName";
            // 
            // tb_oldName
            // 
            resources.ApplyResources(tb_oldName, "tb_oldName");
            tb_oldName.ForeColor = Color.FromArgb(0, 0, 0);
            tb_oldName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            tb_oldName.Name = "tb_oldName";
            tb_oldName.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = Color.Black;
            label2.JalvirixStyle = JalvirixLabelStyle.Small;
            label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = Color.Black;
            label1.JalvirixStyle = JalvirixLabelStyle.Small;
            label1.Name = "label1";
            // 
            // b_cancel
            // 
            resources.ApplyResources(b_cancel, "b_cancel");
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Name = "b_cancel";
            b_cancel.Click += new EventHandler(b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(b_save, "b_save");
            b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_save.Name = "b_save";
            b_save.Click += new EventHandler(b_save_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewButtonColumn1
            // 
            dataGridViewButtonColumn1.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewButtonColumn2
            // 
            dataGridViewButtonColumn2.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            // 
            // frmChgName
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(p_discover);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmChgName";
            Resizable = false;
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            ShowMessageCancel = false;
            Load += new EventHandler(frmChgName_Load);
            p_discover.ResumeLayout(false);
            p_discover.PerformLayout();
            ResumeLayout(false);
        }

        #endregion Designer

    }
}
