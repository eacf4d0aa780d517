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
        private IntesisButton b_cancel;
        private IntesisButton b_save;
        private IntesisLabel label2;
        private IntesisLabel label1;
        private IntesisTextBox tb_newName;
        private IntesisTextBox tb_oldName;

        #endregion Controls

        public frmChgName(string oldName)
        {
            // needed to apply the style of the main form to this form and its controls.
            Owner = Program.GetMainForm();

            _oldName = oldName;

            InitializeComponent();

            //Track screen.
            IntesisAnalytics.TrackScreen(Name);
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
            tb_newName = new IntesisTextBox();
            tb_oldName = new IntesisTextBox();
            label2 = new IntesisLabel();
            label1 = new IntesisLabel();
            b_cancel = new IntesisButton();
            b_save = new IntesisButton();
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
            tb_newName.IntesisStyle = IntesisTextBoxStyle.OEM;
            tb_newName.Name = "tb_newName";
            // 
            // tb_oldName
            // 
            resources.ApplyResources(tb_oldName, "tb_oldName");
            tb_oldName.ForeColor = Color.FromArgb(0, 0, 0);
            tb_oldName.IntesisStyle = IntesisTextBoxStyle.OEM;
            tb_oldName.Name = "tb_oldName";
            tb_oldName.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = Color.Black;
            label2.IntesisStyle = IntesisLabelStyle.Small;
            label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = Color.Black;
            label1.IntesisStyle = IntesisLabelStyle.Small;
            label1.Name = "label1";
            // 
            // b_cancel
            // 
            resources.ApplyResources(b_cancel, "b_cancel");
            b_cancel.IntesisStyle = IntesisButtonStyle.OEM;
            b_cancel.Name = "b_cancel";
            b_cancel.Click += new EventHandler(b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(b_save, "b_save");
            b_save.IntesisStyle = IntesisButtonStyle.OEM;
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
