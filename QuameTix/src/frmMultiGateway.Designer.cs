namespace QuameTix
{
    partial class frmMultiGateway
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMultiGateway));
            this.p_generalConfig = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.intesisLabel4 = new JalvirixLabel();
            this.tb_projectDescription = new JalvirixTextBox();
            this.label13 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.tb_configName = new JalvirixTextBox();
            this.p_generalConfigNode = new System.Windows.Forms.Panel();
            this.tb_nodeName = new JalvirixTextBox();
            this.cb_nodeType = new ComboBoxEx();
            this.intesisLabel3 = new JalvirixLabel();
            this.intesisLabel2 = new JalvirixLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.intesisLabel1 = new JalvirixLabel();
            this.p_addDelete = new System.Windows.Forms.Panel();
            this.b_clone = new JalvirixButton();
            this.b_addDevice = new JalvirixButton();
            this.b_delete = new JalvirixButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tt_common = new MetroFramework.Components.MetroToolTip();
            this.tv_gateways = new TreeViewGateways();
            this.p_generalConfig.SuspendLayout();
            this.p_generalConfigNode.SuspendLayout();
            this.p_addDelete.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_generalConfig
            // 
            this.p_generalConfig.Controls.Add(this.panel2);
            this.p_generalConfig.Controls.Add(this.intesisLabel4);
            this.p_generalConfig.Controls.Add(this.tb_projectDescription);
            this.p_generalConfig.Controls.Add(this.label13);
            this.p_generalConfig.Controls.Add(this.label5);
            this.p_generalConfig.Controls.Add(this.tb_configName);
            resources.ApplyResources(this.p_generalConfig, "p_generalConfig");
            this.p_generalConfig.Name = "p_generalConfig";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // intesisLabel4
            // 
            resources.ApplyResources(this.intesisLabel4, "intesisLabel4");
            this.intesisLabel4.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel4.JalvirixStyle = JalvirixLabelStyle.Title;
            this.intesisLabel4.Name = "intesisLabel4";
            // 
            // tb_projectDescription
            // 
            resources.ApplyResources(this.tb_projectDescription, "tb_projectDescription");
            this.tb_projectDescription.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_projectDescription.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_projectDescription.Name = "tb_projectDescription";
            this.tb_projectDescription.Validated += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // tb_configName
            // 
            resources.ApplyResources(this.tb_configName, "tb_configName");
            this.tb_configName.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_configName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_configName.Name = "tb_configName";
            this.tb_configName.Validated += new System.EventHandler(this.tb_configName_Validated);
            // 
            // p_generalConfigNode
            // 
            this.p_generalConfigNode.Controls.Add(this.tb_nodeName);
            this.p_generalConfigNode.Controls.Add(this.cb_nodeType);
            this.p_generalConfigNode.Controls.Add(this.intesisLabel3);
            this.p_generalConfigNode.Controls.Add(this.intesisLabel2);
            this.p_generalConfigNode.Controls.Add(this.panel1);
            this.p_generalConfigNode.Controls.Add(this.intesisLabel1);
            resources.ApplyResources(this.p_generalConfigNode, "p_generalConfigNode");
            this.p_generalConfigNode.Name = "p_generalConfigNode";
            // 
            // tb_nodeName
            // 
            resources.ApplyResources(this.tb_nodeName, "tb_nodeName");
            this.tb_nodeName.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_nodeName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_nodeName.Name = "tb_nodeName";
            this.tb_nodeName.Validated += new System.EventHandler(this.NodeChanged);
            // 
            // cb_nodeType
            // 
            this.cb_nodeType.BackColor = System.Drawing.Color.White;
            this.cb_nodeType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_nodeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_nodeType, "cb_nodeType");
            this.cb_nodeType.FormattingEnabled = true;
            this.cb_nodeType.GreyedBackColor = false;
            this.cb_nodeType.Items.AddRange(new object[] {
            resources.GetString("cb_nodeType.Items"),
            resources.GetString("cb_nodeType.Items1"),
            resources.GetString("cb_nodeType.Items2")});
            this.cb_nodeType.Name = "cb_nodeType";
            // 
            // intesisLabel3
            // 
            resources.ApplyResources(this.intesisLabel3, "intesisLabel3");
            this.intesisLabel3.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel3.Name = "intesisLabel3";
            // 
            // intesisLabel2
            // 
            resources.ApplyResources(this.intesisLabel2, "intesisLabel2");
            this.intesisLabel2.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel2.Name = "intesisLabel2";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // p_addDelete
            // 
            this.p_addDelete.Controls.Add(this.b_clone);
            this.p_addDelete.Controls.Add(this.b_addDevice);
            this.p_addDelete.Controls.Add(this.b_delete);
            this.p_addDelete.Controls.Add(this.panel5);
            resources.ApplyResources(this.p_addDelete, "p_addDelete");
            this.p_addDelete.Name = "p_addDelete";
            // 
            // b_clone
            // 
            this.b_clone.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_clone.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_clone, "b_clone");
            this.b_clone.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_clone.Name = "b_clone";
            this.b_clone.UseVisualStyleBackColor = false;
            this.b_clone.Click += new System.EventHandler(this.b_clone_Click);
            // 
            // b_addDevice
            // 
            this.b_addDevice.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_addDevice.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_addDevice, "b_addDevice");
            this.b_addDevice.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addDevice.Name = "b_addDevice";
            this.b_addDevice.UseVisualStyleBackColor = false;
            this.b_addDevice.Click += new System.EventHandler(this.b_addDevice_Click);
            // 
            // b_delete
            // 
            this.b_delete.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            resources.ApplyResources(this.b_delete, "b_delete");
            this.b_delete.ForeColor = System.Drawing.Color.DimGray;
            this.b_delete.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_delete.Name = "b_delete";
            this.b_delete.UseVisualStyleBackColor = false;
            this.b_delete.Click += new System.EventHandler(this.b_deleteDevice_Click);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // tt_common
            // 
            this.tt_common.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_common.StyleManager = null;
            this.tt_common.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // tv_gateways
            // 
            this.tv_gateways.AllowDrop = true;
            this.tv_gateways.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tv_gateways.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            resources.ApplyResources(this.tv_gateways, "tv_gateways");
            this.tv_gateways.ItemHeight = 20;
            this.tv_gateways.Name = "tv_gateways";
            this.tv_gateways.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_gateways_DrawNode);
            this.tv_gateways.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tv_gateways_ItemDrag);
            this.tv_gateways.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_gateways_AfterSelect);
            this.tv_gateways.DragDrop += new System.Windows.Forms.DragEventHandler(this.tv_gateways_DragDrop);
            this.tv_gateways.DragEnter += new System.Windows.Forms.DragEventHandler(this.tv_gateways_DragEnter);
            this.tv_gateways.DragOver += new System.Windows.Forms.DragEventHandler(this.tv_gateways_DragOver);
            this.tv_gateways.Validating += new System.ComponentModel.CancelEventHandler(this.tv_gateways_Validating);
            // 
            // frmMultiGateway
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.p_addDelete);
            this.Controls.Add(this.tv_gateways);
            this.Controls.Add(this.p_generalConfigNode);
            this.Controls.Add(this.p_generalConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmMultiGateway";
            this.Load += new System.EventHandler(this.frmMultiGateway_Load);
            this.p_generalConfig.ResumeLayout(false);
            this.p_generalConfig.PerformLayout();
            this.p_generalConfigNode.ResumeLayout(false);
            this.p_generalConfigNode.PerformLayout();
            this.p_addDelete.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private MetroFramework.Components.MetroToolTip tt_common;
        private System.Windows.Forms.Panel p_generalConfig;
        private JalvirixTextBox tb_projectDescription;
        private JalvirixLabel label13;
        private JalvirixLabel label5;
        private JalvirixTextBox tb_configName;
        private TreeViewGateways tv_gateways;
        public JalvirixButton b_addDevice;
        public JalvirixButton b_delete;
        private System.Windows.Forms.Panel p_generalConfigNode;
        private JalvirixTextBox tb_nodeName;
        private ComboBoxEx cb_nodeType;
        private JalvirixLabel intesisLabel3;
        private JalvirixLabel intesisLabel2;
        private System.Windows.Forms.Panel panel1;
        private JalvirixLabel intesisLabel1;
        private System.Windows.Forms.Panel panel2;
        private JalvirixLabel intesisLabel4;
        private System.Windows.Forms.Panel p_addDelete;
        private System.Windows.Forms.Panel panel5;
        public JalvirixButton b_clone;
    }
}
