/*
 * Edits a caller-supplied UsbConfig in a modal dialog. Load copies its six flags and two levels
 * into the controls. Save records in FormModified whether any value differs, writes them back and
 * closes with OK, while Cancel closes without touching Config. The verbose panel is shown only in
 * SUPPORT or ADMIN mode, and the log check box enables or disables the dependent panels. An export
 * handler joins generated XBL bytes, a project header and the compressed project file, then writes
 * them to a path the user picks.
 */
using System;
using System.IO;
using System.Windows.Forms;
using QuameTix.Projects;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using MetroFramework;

namespace QuameTix
{
    public partial class frmUSBSettings : MetroFramework.Forms.MetroForm
    {
        #region Variables

        // ===========================================================
        // VARIABLES
        // ===========================================================		
        // Private Variables      
        private IntesisProject _mProject;
        /// <summary>
        /// The path and file name are passed together to CompressProjectFile when export bytes are
        /// built.
        /// </summary>
        private string _saveProjectPath;
        private string _saveFileName;
        private AppMode _appMode;

        #endregion
        #region Properties

        /// <summary>
        /// The caller keeps this reference, so SaveChanges updates the caller's object in place.
        /// </summary>
        public UsbConfig Config { set; get; }
        public bool ImportProj { set; get; }
        public byte[] XblData { get; set; }
        public string ImportPath { set; get; }
        /// <summary>
        /// Whether Save changed any of the USB host settings.
        /// </summary>
        public bool FormModified { get; private set; }

        #endregion

        #region Overrides/Events/Deleg/Handlers

        // ===========================================================
        // FUNCTIONS - 'Overrides/Events/Deleg/Handlers'
        // ===========================================================
        public frmUSBSettings(UsbConfig usb, string saveProjectPath, string saveFileName, IntesisProject proj, AppMode appMode)
        {
            // Owner is set before InitializeComponent so the dialog is tied to the main form from
            // the start.
            this.Owner = Program.GetMainForm();
            _appMode = appMode;
            Config = usb;
            _mProject = proj;
            _saveProjectPath = saveProjectPath;
            _saveFileName = saveFileName;
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
            // Selecting a label moves initial focus away from the editable controls.
            label1.Select();
        }
        void SetCustomTooltips()
        {
            // Tooltips on controls
            tt_usbHost.SetToolTip(cb_getLogsEnabled, Resources.tooltip_usb_cb_getLogsEnabled);
            // These resource tooltips replace the ones ApplyResources set in InitializeComponent,
            // because this runs later, from Load.
            tt_usbHost.SetToolTip(cb_sponsEnabled, Resources.tooltip_usb_cb_sponsEnabled);
            tt_usbHost.SetToolTip(cb_commsEnabled, Resources.tooltip_usb_cb_commsEnabled);
            tt_usbHost.SetToolTip(nb_debugLevel, Resources.tooltip_usb_nb_debugLevel);
            tt_usbHost.SetToolTip(nb_verboseLevel, Resources.tooltip_usb_nb_verboseLevel);
            tt_usbHost.SetToolTip(cb_getProjEnabled, Resources.tooltip_usb_cb_getProjEnabled);
            tt_usbHost.SetToolTip(cb_saveProjEnabled, Resources.tooltip_usb_cb_saveProjEnabled);
            tt_usbHost.SetToolTip(cb_saveFirmEnabled, Resources.tooltip_usb_cb_saveFirmEnabled);

        }

        internal void b_export_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // DoEvents lets the wait cursor appear before the modal save dialog blocks.
                Application.DoEvents();

                String file = FileUtils.SaveFileDialog("", FileUtils.GetFilter(FileUtils.EDialogFilter.UsbMapsProject), "Save file", "", true);
                // An empty result means the dialog was cancelled, so nothing is written and no
                // message is shown.
                if (!String.IsNullOrEmpty(file))
                {
                    byte[] fileBytes = new byte[0];

                    // On failure GenerateProjectFileBytes has already shown its own message, so
                    // the user sees a second, export-level message.
                    if (this.GenerateProjectFileBytes(ref fileBytes))
                    {
                        System.IO.File.WriteAllBytes(file, fileBytes);
                        MetroMessageBox.Show(this, Resources.message_USBExportOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    { MetroMessageBox.Show(this, Resources.message_USBExportNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information); }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                // The default cursor is restored before the error box so the message does not sit
                // under a wait cursor.
                Cursor.Current = Cursors.Default;
                MetroMessageBox.Show(this, Resources.message_USBExportNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets ShowDialog callers tell cancel from save.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // SaveChanges must run before closing so Config and FormModified are final when
            // ShowDialog returns.
            this.SaveChanges();

            // Set dialog result and close
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Returns false instead of throwing, and allBytes is only replaced once all three parts
        /// exist.
        /// </summary>
        private bool GenerateProjectFileBytes(ref byte[] allBytes)
        {
            try
            {
                // Generate XBL
                byte[] xbl = JalvirixXBL.GenerateXBLFile(_mProject, null);
                // A null XBL stops the export before any compression or header work is done.
                if (xbl == null)
                {
                    MetroMessageBox.Show(this, Resources.message_unableGenerateXBL, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                // Compress XML
                byte[] xml = JalvirixXBL.CompressProjectFile(_saveProjectPath, _saveFileName);

                // Generate ProjectZIP header, if proj has keys assigned (or not)
                byte[] header = ProjectUtils.GenerateProjectZIPHeader(_mProject, xml);
                // The output is laid out as xbl, header, xml with no gaps. With 100 XBL bytes, a
                // 16-byte header and 400 XML bytes, the array is 516 bytes.
                allBytes = new byte[xbl.Length + header.Length + xml.Length];

                // Join XBL + Project + XML compressed
                Buffer.BlockCopy(xbl, 0, allBytes, 0, xbl.Length);
                // In that example the header starts at offset 100.
                Buffer.BlockCopy(header, 0, allBytes, xbl.Length, header.Length);
                // In that example the compressed XML starts at offset 116 and runs to the end.
                Buffer.BlockCopy(xml, 0, allBytes, xbl.Length + header.Length, xml.Length);

                return true;
            }
            catch (Exception ex)
            {
                MetroMessageBox.Show(this, Resources.message_unableGenerateXBL, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The log records only the exception message, not the full exception object.
                SessionLog.WriteError("Error generating USB ProjectFile: " + ex.Message, 0);
                return false;
            }
        }

        private void SaveChanges()
        {
            // The comparison must come before the assignments below. Otherwise every field would
            // already match and FormModified would always be false.
            FormModified = Config.GetLogEnabled != cb_getLogsEnabled.Checked || Config.GetProjEnabled != cb_getProjEnabled.Checked
                || Config.SaveProjEnabled != cb_saveProjEnabled.Checked || Config.SaveFirmEnabled != cb_saveFirmEnabled.Checked
                || Config.SponsEnabled != cb_sponsEnabled.Checked || Config.CommsEnabled != cb_commsEnabled.Checked
                || Config.DebugLevel != (short)nb_debugLevel.Value || Config.VerboseLevel != (short)nb_verboseLevel.Value;
            Config.GetLogEnabled = cb_getLogsEnabled.Checked;
            Config.GetProjEnabled = cb_getProjEnabled.Checked;
            Config.SaveProjEnabled = cb_saveProjEnabled.Checked;
            Config.SaveFirmEnabled = cb_saveFirmEnabled.Checked;
            Config.SponsEnabled = cb_sponsEnabled.Checked;
            Config.CommsEnabled = cb_commsEnabled.Checked;
            // The numeric boxes allow up to 255, which fits in a short, so the cast keeps the
            // whole value.
            Config.DebugLevel = (short)nb_debugLevel.Value;
            Config.VerboseLevel = (short)nb_verboseLevel.Value;
        }

        private void cb_getLogsEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // Both the advanced-log panel and the verbose panel follow the master log check box.
            if (cb_getLogsEnabled.Checked == true)
            { p_logAdvanced.Enabled = true; p_verbose.Enabled = true; }
            else
            { p_logAdvanced.Enabled = false; p_verbose.Enabled = false; }
        }

        private void frmUSBSettings_Load(object sender, EventArgs e)
        {
            // Config TabOrder
            TabOrderManager tom = new TabOrderManager(this);
            // Tab order is set before the values are filled in, and it depends only on the layout.
            tom.SetTabOrder();

            // Set field values with UsbConfig data
            cb_getLogsEnabled.Checked = Config.GetLogEnabled;
            // Setting Checked on cb_getLogsEnabled above raises CheckedChanged only when the value
            // actually changes from the designer default.
            cb_getProjEnabled.Checked = Config.GetProjEnabled;
            cb_saveProjEnabled.Checked = Config.SaveProjEnabled;
            cb_saveFirmEnabled.Checked = Config.SaveFirmEnabled;
            cb_sponsEnabled.Checked = Config.SponsEnabled;
            cb_commsEnabled.Checked = Config.CommsEnabled;
            nb_debugLevel.Value = Config.DebugLevel;
            nb_verboseLevel.Value = Config.VerboseLevel;

            // If user mode, hide VERBOSE letter
            if (_appMode == AppMode.SUPPORT || _appMode == AppMode.ADMIN)
            {
                // Only SUPPORT and ADMIN modes can see or edit the verbose level.
                p_verbose.Visible = true;
            }
            else
            {
                p_verbose.Visible = false;
            }

            // This enables the advanced panel from the loaded value even when no CheckedChanged
            // event was raised.
            if (cb_getLogsEnabled.Checked == true)
            { p_logAdvanced.Enabled = true; }
            else
            { p_logAdvanced.Enabled = false; }

            // ImportPath is cleared on every load, so a value from an earlier showing does not
            // carry over.
            ImportPath = "";

            // Set Tooltips
            SetCustomTooltips();

            // Set focus on all controls so extenders update tooltip panel currents
            foreach (Control ctrl in this.Controls)
            {
                // Each top-level control gets focus in turn, so the tooltip extenders refresh
                // their current state.
                ctrl.Focus();
            }
            Application.DoEvents();
        }

        #endregion
    }
}
