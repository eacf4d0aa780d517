using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmCloneCount : MetroFramework.Forms.MetroForm
    {
        #region Protected Form Fields

        protected internal System.ComponentModel.IContainer components;
        protected internal System.Windows.Forms.Panel p_discover;

        #endregion
        #region Private Form Fields
        private JalvirixButton b_cancel;        
        private JalvirixButton b_save;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn2;        
        private JalvirixLabel label2;
        private NumericBoxEx nb_devToAdd;

        #endregion
        #region Form Utilities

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCloneCount));
            p_discover = new System.Windows.Forms.Panel();
            nb_devToAdd = new NumericBoxEx();
            label2 = new JalvirixLabel();            
            b_cancel = new JalvirixButton();            
            b_save = new JalvirixButton();
            dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            p_discover.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(nb_devToAdd)).BeginInit();
            SuspendLayout();
            // 
            // p_discover
            // 
            resources.ApplyResources(p_discover, "p_discover");
            p_discover.Controls.Add(nb_devToAdd);
            p_discover.Controls.Add(label2);            
            p_discover.Controls.Add(b_cancel);            
            p_discover.Controls.Add(b_save);            
            p_discover.Name = "p_discover";
            // 
            // nb_devToAdd
            // 
            resources.ApplyResources(nb_devToAdd, "nb_devToAdd");
            nb_devToAdd.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_devToAdd.Maximum = new decimal(new int[] { 64, 0, 0, 0 });
            nb_devToAdd.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nb_devToAdd.Name = "nb_devToAdd";
            nb_devToAdd.Value = new decimal(new int[] { 1, 0, 0, 0 });            
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = System.Drawing.Color.Black;
            label2.JalvirixStyle = JalvirixLabelStyle.Small;
            label2.Name = "label2";
            // 
            // b_cancel
            // 
            resources.ApplyResources(b_cancel, "b_cancel");
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Name = "b_cancel";
            b_cancel.Click += b_cancel_Click;
            // 
            // b_save
            // 
            resources.ApplyResources(b_save, "b_save");
            b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_save.Name = "b_save";
            b_save.Click += b_save_Click;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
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
            dataGridViewButtonColumn1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";            
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.ReadOnly = true;            
            // 
            // dataGridViewButtonColumn2
            // 
            dataGridViewButtonColumn2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";            
            // 
            // frmCloneCount
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ControlBox = false;            
            Controls.Add(p_discover);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmCloneCount";
            Resizable = false;
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            ShowMessageCancel = false;
            Load += frmCloneCount_Load;
            p_discover.ResumeLayout(false);
            p_discover.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(nb_devToAdd)).EndInit();
            ResumeLayout(false);
        }

        #endregion

    }
}
