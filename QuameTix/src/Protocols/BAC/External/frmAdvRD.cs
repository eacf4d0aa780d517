/*
 * A dialog that lets the user pick which BACnet property to read (present value or relinquish
 * default) and toggle the RDPVSpec option. The caller passes the current values to the
 * constructor, the Load handler copies them into the controls, and Save copies the control state
 * back into the public properties before closing with OK. Cancel closes without writing anything
 * back, so the properties hold the result once the dialog has closed.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using System;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace QuameTix.Protocols.BAC.External
{
    public partial class frmAdvRD : MetroForm
    {
        public bool ShowRDPVSpec { get; set; }
        public bool EnabledRDPVSpec { get; set; }
        public BacProperty BacProperty { get; set; }

        public frmAdvRD(BacProperty bacProperty, bool showRDPVSpec, bool enabledRDPVSpec = false)
        {
            Owner = Program.GetMainForm();
            InitializeComponent();
            // The controls are filled only on Load, so a caller may still change these properties
            // after construction and before showing the dialog.
            BacProperty = bacProperty;
            EnabledRDPVSpec = enabledRDPVSpec;
            ShowRDPVSpec = showRDPVSpec;
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void frmAdvDiscoverBACnet_Load(object sender, EventArgs e)
        {
            new TabOrderManager(this).SetTabOrder();
            SetCustomTooltips();
            LoadConfigParameters();
        }

        #region Configuration methods
        private void LoadConfigParameters()
        {
            // When the panel is hidden, the checkbox still receives EnabledRDPVSpec and Save still
            // writes its state back, so a hidden option keeps its incoming value.
            if (ShowRDPVSpec)
            {
                lb_note.Text = Resources.lable_notePlural;
            }
            else
            {
                lb_note.Text = Resources.lable_noteSingular;
            }
            p_enableRdPvSpecs.Visible = ShowRDPVSpec;
            cb_devEnabledRDPVSpec.Checked = EnabledRDPVSpec;
            // A property with no entry in the list gives -1, which leaves the combo box empty; a
            // save then maps that back to PRESENT_VALUE.
            cb_devReadProperty.SelectedIndex = GetReadPropertyComboIndex();
        }

        internal int GetReadPropertyComboIndex()
        {
            // This must stay the inverse of GetReadPropertyFromIndex: RELINQUISH_DEFAULT gives 1,
            // which maps back to RELINQUISH_DEFAULT, while any unlisted property gives -1 and
            // becomes PRESENT_VALUE after a save.
            switch (BacProperty)
            {
                case BacProperty.PRESENT_VALUE:
                    return 0;
                case BacProperty.RELINQUISH_DEFAULT:
                    return 1;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// The order must match the combo items: 0 is present value and 1 is relinquish default.
        /// Any other index, including -1, gives PRESENT_VALUE.
        /// </summary>
        internal BacProperty GetReadPropertyFromIndex(int selectedIndex)
        {
            switch (selectedIndex)
            {
                case 0:
                    return BacProperty.PRESENT_VALUE;
                case 1:
                    return BacProperty.RELINQUISH_DEFAULT;
                default:
                    return BacProperty.PRESENT_VALUE;
            }
        }
        #endregion

        private void SetCustomTooltips()
        {
            // These calls replace the tooltips set from resources in InitializeComponent for these
            // three controls.
            tt_advRelDef.SetToolTip(cb_devReadProperty, Properties.Resources.tooltip_bc_cb_devReadType);

            tt_advRelDef.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_advRelDef.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        #region Events

        private void SaveChanges()
        {
            // The values are written back only on save; on cancel the properties keep what the
            // constructor set.
            EnabledRDPVSpec = cb_devEnabledRDPVSpec.Checked;
            BacProperty = GetReadPropertyFromIndex(cb_devReadProperty.SelectedIndex);
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // SaveChanges runs before the result is set, so the properties are already updated
            // whenever the result is OK.
            SaveChanges();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion
    }
}
