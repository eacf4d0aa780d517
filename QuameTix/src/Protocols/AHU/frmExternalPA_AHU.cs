/*
 * Lets the user edit one PAAHUUnit's port, type, addresses and capacity and reports each change to
 * the owner. LoadUnitParams copies a unit into the controls, and UnitChanged rebuilds a unit from
 * them whenever a combo box selection changes or a numeric box is validated. UnitChanged compares
 * the rebuilt unit with the stored Unit and raises UnitModifiedCallback only when they differ.
 * Unit must be set through LoadUnitParams before UnitChanged runs with loadingForm false, because
 * it calls Unit.IsEqual.
 */
namespace QuameTix.Protocols.AHU
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using SelroTor;

    /// <summary>
    /// External PA to AHU gateway programming screen.
    /// </summary>
    public class frmExternalPA_AHU : Form
    {
        public frmExternalPA_AHU()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Occurs when [unit modified callback].
        /// </summary>
        public event EventHandler<MyEventArgs> UnitModifiedCallback;

        /// <summary>
        /// Indicates whether the unit params are being loaded or not.
        /// </summary>
        public bool loadingForm;

        /// <summary>
        /// Kept from InitializeComms; the shown code only stores it.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// Last unit loaded or reported; UnitChanged compares against it.
        /// </summary>
        private PAAHUUnit Unit;

        private void frmExternalPA_AHU_Load(object sender, EventArgs e)
        {
            // Set tab order
            var tabManager = new TabOrderManager(this);
            tabManager.SetTabOrder();

            SetCustomTooltips();

            JalvirixAnalytics.TrackScreen(this.Name);
        }

        #region TOOLTIPS

        private void SetCustomTooltips()
        {
            this.tt_pa_ahu.SetToolTip(this.cb_port, Resources.tooltip_cb_port);
            this.tt_pa_ahu.SetToolTip(this.nb_ouAddress, Resources.tooltip_nb_ouAddress);
            this.tt_pa_ahu.SetToolTip(this.nb_iuAddress, Resources.tooltip_nb_iuAddress);
            this.tt_pa_ahu.SetToolTip(this.nb_centralAddress, Resources.tooltip_nb_centralAddress);
            this.tt_pa_ahu.SetToolTip(this.cb_unitType, Resources.tooltip_cb_unitType);
            this.tt_pa_ahu.SetToolTip(this.cb_capacity, Resources.tooltip_cb_capacity);
        }

        #endregion

        internal void InitializeComms(V6CommObject mComm)
        {
            this._mComm = mComm;
        }

        internal void LoadUnitParams(PAAHUUnit unit)
        {
            // Port and type are mapped to list indices through helpers here, while UnitChanged
            // casts the selected indices straight back to the enums.
            this.cb_port.SelectedIndex = JalvirixPAAHU.GetIndexFromPort(unit.Port);
            // Unit addresses are zero-based and the boxes are one-based, so OutdoorUnit 0 shows as
            // 1; the 1..30 range of nb_ouAddress allows OutdoorUnit 0..29.
            this.nb_ouAddress.Value = unit.OutdoorUnit + 1;
            this.nb_iuAddress.Value = unit.IndoorUnit + 1;
            this.nb_centralAddress.Value = unit.CCAddress + 1;
            this.cb_unitType.SelectedIndex = JalvirixPAAHU.GetIndexFromType(unit.UnitType);
            // Capacity is used directly as an index into the 39 entries of cb_capacity.
            this.cb_capacity.SelectedIndex = unit.Capacity;

            // Setting the controls above can raise SelectedIndexChanged before this line runs, so
            // UnitChanged still compares against the old Unit unless loadingForm is true.
            this.Unit = unit;
        }

        private void UnitChanged(object sender, EventArgs e)
        {
            // Suppresses reports while the owner loads values into the controls.
            if (!this.loadingForm)
            {

                PAAHUUnit params_unit = new PAAHUUnit()
                {
                    Port = (PAAHUPort)this.cb_port.SelectedIndex,
                    UnitType = (PAAHUUnitType)this.cb_unitType.SelectedIndex,
                    OutdoorUnit = (int)this.nb_ouAddress.Value - 1,
                    IndoorUnit = (int)this.nb_iuAddress.Value - 1,
                    CCAddress = (int)this.nb_centralAddress.Value - 1,
                    Capacity = this.cb_capacity.SelectedIndex
                };
                // Reselecting the same values raises nothing; porttypechanged comes from IsEqual.
                if (!this.Unit.IsEqual(params_unit, out bool porttypechanged))
                {
                    this.Unit = params_unit;
                    // The new unit is the sender, and the port/type flag is the only element of
                    // the argument array.
                    UnitModifiedCallback?.Invoke(this.Unit, new MyEventArgs(new object[] { porttypechanged }));
                }
            }
        }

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
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalPA_AHU));
            this.p_config = new System.Windows.Forms.Panel();
            this.cb_capacity = new QuameTix.ComboBoxEx();
            this.jalvirixLabel6 = new QuameTix.JalvirixLabel();
            this.cb_unitType = new QuameTix.ComboBoxEx();
            this.nb_centralAddress = new QuameTix.NumericBoxEx();
            this.nb_iuAddress = new QuameTix.NumericBoxEx();
            this.nb_ouAddress = new QuameTix.NumericBoxEx();
            this.cb_port = new QuameTix.ComboBoxEx();
            this.jalvirixLabel5 = new QuameTix.JalvirixLabel();
            this.jalvirixLabel4 = new QuameTix.JalvirixLabel();
            this.jalvirixLabel3 = new QuameTix.JalvirixLabel();
            this.jalvirixLabel2 = new QuameTix.JalvirixLabel();
            this.jalvirixLabel1 = new QuameTix.JalvirixLabel();
            this.label1 = new QuameTix.JalvirixLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tt_pa_ahu = new MetroFramework.Components.MetroToolTip();
            this.p_config.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_centralAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_iuAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ouAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // p_config
            // 
            this.p_config.Controls.Add(this.cb_capacity);
            this.p_config.Controls.Add(this.jalvirixLabel6);
            this.p_config.Controls.Add(this.cb_unitType);
            this.p_config.Controls.Add(this.nb_centralAddress);
            this.p_config.Controls.Add(this.nb_iuAddress);
            this.p_config.Controls.Add(this.nb_ouAddress);
            this.p_config.Controls.Add(this.cb_port);
            this.p_config.Controls.Add(this.jalvirixLabel5);
            this.p_config.Controls.Add(this.jalvirixLabel4);
            this.p_config.Controls.Add(this.jalvirixLabel3);
            this.p_config.Controls.Add(this.jalvirixLabel2);
            this.p_config.Controls.Add(this.jalvirixLabel1);
            this.p_config.Controls.Add(this.label1);
            this.p_config.Controls.Add(this.panel1);
            resources.ApplyResources(this.p_config, "p_config");
            this.p_config.Name = "p_config";
            // 
            // cb_capacity
            // 
            this.cb_capacity.BackColor = System.Drawing.Color.White;
            this.cb_capacity.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_capacity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_capacity.FormattingEnabled = true;
            this.cb_capacity.GreyedBackColor = false;
            this.cb_capacity.Items.AddRange(new object[] {
            resources.GetString("cb_capacity.Items"),
            resources.GetString("cb_capacity.Items1"),
            resources.GetString("cb_capacity.Items2"),
            resources.GetString("cb_capacity.Items3"),
            resources.GetString("cb_capacity.Items4"),
            resources.GetString("cb_capacity.Items5"),
            resources.GetString("cb_capacity.Items6"),
            resources.GetString("cb_capacity.Items7"),
            resources.GetString("cb_capacity.Items8"),
            resources.GetString("cb_capacity.Items9"),
            resources.GetString("cb_capacity.Items10"),
            resources.GetString("cb_capacity.Items11"),
            resources.GetString("cb_capacity.Items12"),
            resources.GetString("cb_capacity.Items13"),
            resources.GetString("cb_capacity.Items14"),
            resources.GetString("cb_capacity.Items15"),
            resources.GetString("cb_capacity.Items16"),
            resources.GetString("cb_capacity.Items17"),
            resources.GetString("cb_capacity.Items18"),
            resources.GetString("cb_capacity.Items19"),
            resources.GetString("cb_capacity.Items20"),
            resources.GetString("cb_capacity.Items21"),
            resources.GetString("cb_capacity.Items22"),
            resources.GetString("cb_capacity.Items23"),
            resources.GetString("cb_capacity.Items24"),
            resources.GetString("cb_capacity.Items25"),
            resources.GetString("cb_capacity.Items26"),
            resources.GetString("cb_capacity.Items27"),
            resources.GetString("cb_capacity.Items28"),
            resources.GetString("cb_capacity.Items29"),
            resources.GetString("cb_capacity.Items30"),
            resources.GetString("cb_capacity.Items31"),
            resources.GetString("cb_capacity.Items32"),
            resources.GetString("cb_capacity.Items33"),
            resources.GetString("cb_capacity.Items34"),
            resources.GetString("cb_capacity.Items35"),
            resources.GetString("cb_capacity.Items36"),
            resources.GetString("cb_capacity.Items37"),
            resources.GetString("cb_capacity.Items38")});
            resources.ApplyResources(this.cb_capacity, "cb_capacity");
            this.cb_capacity.Name = "cb_capacity";
            this.cb_capacity.SelectedIndexChanged += new System.EventHandler(this.UnitChanged);
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(this.jalvirixLabel6, "jalvirixLabel6");
            this.jalvirixLabel6.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // cb_unitType
            // 
            this.cb_unitType.BackColor = System.Drawing.Color.White;
            this.cb_unitType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_unitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_unitType.FormattingEnabled = true;
            this.cb_unitType.GreyedBackColor = false;
            this.cb_unitType.Items.AddRange(new object[] {
            resources.GetString("cb_unitType.Items"),
            resources.GetString("cb_unitType.Items1"),
            resources.GetString("cb_unitType.Items2")});
            resources.ApplyResources(this.cb_unitType, "cb_unitType");
            this.cb_unitType.Name = "cb_unitType";
            this.cb_unitType.SelectedIndexChanged += new System.EventHandler(this.UnitChanged);
            // 
            // nb_centralAddress
            // 
            resources.ApplyResources(this.nb_centralAddress, "nb_centralAddress");
            this.nb_centralAddress.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_centralAddress.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nb_centralAddress.Name = "nb_centralAddress";
            this.nb_centralAddress.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_centralAddress.Validated += new System.EventHandler(this.UnitChanged);
            // 
            // nb_iuAddress
            // 
            resources.ApplyResources(this.nb_iuAddress, "nb_iuAddress");
            this.nb_iuAddress.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_iuAddress.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nb_iuAddress.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_iuAddress.Name = "nb_iuAddress";
            this.nb_iuAddress.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_iuAddress.Validated += new System.EventHandler(this.UnitChanged);
            // 
            // nb_ouAddress
            // 
            resources.ApplyResources(this.nb_ouAddress, "nb_ouAddress");
            this.nb_ouAddress.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_ouAddress.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nb_ouAddress.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_ouAddress.Name = "nb_ouAddress";
            this.nb_ouAddress.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_ouAddress.Validated += new System.EventHandler(this.UnitChanged);
            // 
            // cb_port
            // 
            this.cb_port.BackColor = System.Drawing.Color.White;
            this.cb_port.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_port.FormattingEnabled = true;
            this.cb_port.GreyedBackColor = false;
            this.cb_port.Items.AddRange(new object[] {
            resources.GetString("cb_port.Items"),
            resources.GetString("cb_port.Items1")});
            resources.ApplyResources(this.cb_port, "cb_port");
            this.cb_port.Name = "cb_port";
            this.cb_port.SelectedIndexChanged += new System.EventHandler(this.UnitChanged);
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(this.jalvirixLabel5, "jalvirixLabel5");
            this.jalvirixLabel5.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(this.jalvirixLabel4, "jalvirixLabel4");
            this.jalvirixLabel4.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tt_pa_ahu
            // 
            this.tt_pa_ahu.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_pa_ahu.StyleManager = null;
            this.tt_pa_ahu.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmExternalPA_AHU
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.p_config);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalPA_AHU";
            this.Load += new System.EventHandler(this.frmExternalPA_AHU_Load);
            this.p_config.ResumeLayout(false);
            this.p_config.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_centralAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_iuAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ouAddress)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        protected internal System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel p_config;
        private JalvirixLabel label1;
        private ComboBoxEx cb_unitType;
        private NumericBoxEx nb_centralAddress;
        private NumericBoxEx nb_iuAddress;
        private NumericBoxEx nb_ouAddress;
        private ComboBoxEx cb_port;
        private JalvirixLabel jalvirixLabel5;
        private JalvirixLabel jalvirixLabel4;
        private JalvirixLabel jalvirixLabel3;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel jalvirixLabel1;
        private ComboBoxEx cb_capacity;
        private JalvirixLabel jalvirixLabel6;
        private MetroFramework.Components.MetroToolTip tt_pa_ahu;
    }
}
