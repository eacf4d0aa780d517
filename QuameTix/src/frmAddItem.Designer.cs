using System.Windows.Forms;

namespace QuameTix
{
	partial class frmAddItem
	{
		/// <summary>
		/// Variable del diseñador necesaria.
		/// </summary>
		protected internal System.ComponentModel.IContainer components = null;

        #region Code controls
        protected internal System.Windows.Forms.Panel p_addNode;
        private JalvirixButton b_cancel;
		private JalvirixButton b_save;
		private JalvirixLabel label33;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private JalvirixRadioButton rb_addDevice;
        private JalvirixRadioButton rb_addNode;
        private System.Windows.Forms.Panel p_configDevice;
        private System.Windows.Forms.Panel panel6;
        private JalvirixLabel jalvirixLabel11;
        private NumericBoxEx nb_numAdd;
        private JalvirixLabel jalvirixLabel9;
        private JalvirixTextBox tb_addDeviceDesc;
        private JalvirixLabel jalvirixLabel8;
        private JalvirixLabel jalvirixLabel7;
        private JalvirixTextBox tb_addDeviceName;
        private System.Windows.Forms.Panel p_configLevel;
        private System.Windows.Forms.Panel panel4;
        private JalvirixLabel jalvirixLabel10;
        private JalvirixTextBox tb_addLevelName;
        private JalvirixLabel jalvirixLabel6;
        private ComboBoxEx cb_addLevelType;
        private JalvirixLabel jalvirixLabel5;
        private System.Windows.Forms.Panel p_modeSelector;
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddItem));
            p_addNode = new System.Windows.Forms.Panel();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            p_modeSelector = new System.Windows.Forms.Panel();
            rb_addNode = new JalvirixRadioButton();
            rb_addDevice = new JalvirixRadioButton();
            p_configDevice = new System.Windows.Forms.Panel();
            tb_addDeviceName = new JalvirixTextBox();
            panel6 = new System.Windows.Forms.Panel();
            jalvirixLabel11 = new JalvirixLabel();
            nb_numAdd = new NumericBoxEx();
            jalvirixLabel9 = new JalvirixLabel();
            tb_addDeviceDesc = new JalvirixTextBox();
            jalvirixLabel8 = new JalvirixLabel();
            jalvirixLabel7 = new JalvirixLabel();
            p_configLevel = new System.Windows.Forms.Panel();
            panel4 = new System.Windows.Forms.Panel();
            jalvirixLabel10 = new JalvirixLabel();
            tb_addLevelName = new JalvirixTextBox();
            jalvirixLabel6 = new JalvirixLabel();
            cb_addLevelType = new ComboBoxEx();
            jalvirixLabel5 = new JalvirixLabel();
            label33 = new JalvirixLabel();
            b_cancel = new JalvirixButton();
            b_save = new JalvirixButton();
            p_addNode.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            p_modeSelector.SuspendLayout();
            p_configDevice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nb_numAdd).BeginInit();
            p_configLevel.SuspendLayout();
            SuspendLayout();
            // 
            // p_addNode
            // 
            resources.ApplyResources(p_addNode, "p_addNode");
            p_addNode.Controls.Add(flowLayoutPanel1);
            p_addNode.Controls.Add(label33);
            p_addNode.Controls.Add(b_cancel);
            p_addNode.Controls.Add(b_save);
            p_addNode.Name = "p_addNode";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(p_modeSelector);
            flowLayoutPanel1.Controls.Add(p_configDevice);
            flowLayoutPanel1.Controls.Add(p_configLevel);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // p_modeSelector
            // 
            resources.ApplyResources(p_modeSelector, "p_modeSelector");
            p_modeSelector.Controls.Add(rb_addNode);
            p_modeSelector.Controls.Add(rb_addDevice);
            p_modeSelector.Name = "p_modeSelector";
            // 
            // rb_addNode
            // 
            resources.ApplyResources(rb_addNode, "rb_addNode");
            rb_addNode.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_addNode.Name = "rb_addNode";
            rb_addNode.CheckedChanged += rb_addNode_CheckedChanged;
            // 
            // rb_addDevice
            // 
            resources.ApplyResources(rb_addDevice, "rb_addDevice");
            rb_addDevice.Checked = true;
            rb_addDevice.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_addDevice.Name = "rb_addDevice";
            rb_addDevice.TabStop = true;
            rb_addDevice.CheckedChanged += rb_addDevice_CheckedChanged;
            // 
            // p_configDevice
            // 
            resources.ApplyResources(p_configDevice, "p_configDevice");
            p_configDevice.Controls.Add(tb_addDeviceName);
            p_configDevice.Controls.Add(panel6);
            p_configDevice.Controls.Add(jalvirixLabel11);
            p_configDevice.Controls.Add(nb_numAdd);
            p_configDevice.Controls.Add(jalvirixLabel9);
            p_configDevice.Controls.Add(tb_addDeviceDesc);
            p_configDevice.Controls.Add(jalvirixLabel8);
            p_configDevice.Controls.Add(jalvirixLabel7);
            p_configDevice.Name = "p_configDevice";
            // 
            // tb_addDeviceName
            // 
            resources.ApplyResources(tb_addDeviceName, "tb_addDeviceName");
            tb_addDeviceName.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            tb_addDeviceName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            tb_addDeviceName.Name = "tb_addDeviceName";
            // 
            // panel6
            // 
            resources.ApplyResources(panel6, "panel6");
            panel6.BackColor = System.Drawing.Color.LightGray;
            panel6.Name = "panel6";
            // 
            // jalvirixLabel11
            // 
            resources.ApplyResources(jalvirixLabel11, "jalvirixLabel11");
            jalvirixLabel11.ForeColor = System.Drawing.Color.DimGray;
            jalvirixLabel11.JalvirixStyle = JalvirixLabelStyle.Title;
            jalvirixLabel11.Name = "jalvirixLabel11";
            // 
            // nb_numAdd
            // 
            resources.ApplyResources(nb_numAdd, "nb_numAdd");
            nb_numAdd.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            nb_numAdd.Maximum = new decimal(new int[] { 128, 0, 0, 0 });
            nb_numAdd.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nb_numAdd.Name = "nb_numAdd";
            nb_numAdd.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // jalvirixLabel9
            // 
            resources.ApplyResources(jalvirixLabel9, "jalvirixLabel9");
            jalvirixLabel9.ForeColor = System.Drawing.Color.Black;
            jalvirixLabel9.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel9.Name = "jalvirixLabel9";
            // 
            // tb_addDeviceDesc
            // 
            resources.ApplyResources(tb_addDeviceDesc, "tb_addDeviceDesc");
            tb_addDeviceDesc.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            tb_addDeviceDesc.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            tb_addDeviceDesc.Name = "tb_addDeviceDesc";
            // 
            // jalvirixLabel8
            // 
            resources.ApplyResources(jalvirixLabel8, "jalvirixLabel8");
            jalvirixLabel8.ForeColor = System.Drawing.Color.Black;
            jalvirixLabel8.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel8.Name = "jalvirixLabel8";
            // 
            // jalvirixLabel7
            // 
            resources.ApplyResources(jalvirixLabel7, "jalvirixLabel7");
            jalvirixLabel7.ForeColor = System.Drawing.Color.Black;
            jalvirixLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel7.Name = "jalvirixLabel7";
            // 
            // p_configLevel
            // 
            resources.ApplyResources(p_configLevel, "p_configLevel");
            p_configLevel.Controls.Add(panel4);
            p_configLevel.Controls.Add(jalvirixLabel10);
            p_configLevel.Controls.Add(tb_addLevelName);
            p_configLevel.Controls.Add(jalvirixLabel6);
            p_configLevel.Controls.Add(cb_addLevelType);
            p_configLevel.Controls.Add(jalvirixLabel5);
            p_configLevel.Name = "p_configLevel";
            // 
            // panel4
            // 
            resources.ApplyResources(panel4, "panel4");
            panel4.BackColor = System.Drawing.Color.LightGray;
            panel4.Name = "panel4";
            // 
            // jalvirixLabel10
            // 
            resources.ApplyResources(jalvirixLabel10, "jalvirixLabel10");
            jalvirixLabel10.ForeColor = System.Drawing.Color.DimGray;
            jalvirixLabel10.JalvirixStyle = JalvirixLabelStyle.Title;
            jalvirixLabel10.Name = "jalvirixLabel10";
            // 
            // tb_addLevelName
            // 
            resources.ApplyResources(tb_addLevelName, "tb_addLevelName");
            tb_addLevelName.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            tb_addLevelName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            tb_addLevelName.Name = "tb_addLevelName";
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(jalvirixLabel6, "jalvirixLabel6");
            jalvirixLabel6.ForeColor = System.Drawing.Color.Black;
            jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // cb_addLevelType
            // 
            resources.ApplyResources(cb_addLevelType, "cb_addLevelType");
            cb_addLevelType.BackColor = System.Drawing.Color.White;
            cb_addLevelType.DrawMode = DrawMode.OwnerDrawFixed;
            cb_addLevelType.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_addLevelType.FormattingEnabled = true;
            cb_addLevelType.GreyedBackColor = false;
            cb_addLevelType.Items.AddRange(new object[] { resources.GetString("cb_addLevelType.Items"), resources.GetString("cb_addLevelType.Items1"), resources.GetString("cb_addLevelType.Items2") });
            cb_addLevelType.Name = "cb_addLevelType";
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(jalvirixLabel5, "jalvirixLabel5");
            jalvirixLabel5.ForeColor = System.Drawing.Color.Black;
            jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // label33
            // 
            resources.ApplyResources(label33, "label33");
            label33.ForeColor = System.Drawing.Color.Black;
            label33.JalvirixStyle = JalvirixLabelStyle.Small;
            label33.Name = "label33";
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
            // frmAddItem
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(p_addNode);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAddItem";
            Resizable = false;
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Load += frmView_Load;
            p_addNode.ResumeLayout(false);
            p_addNode.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            p_modeSelector.ResumeLayout(false);
            p_modeSelector.PerformLayout();
            p_configDevice.ResumeLayout(false);
            p_configDevice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nb_numAdd).EndInit();
            p_configLevel.ResumeLayout(false);
            p_configLevel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
