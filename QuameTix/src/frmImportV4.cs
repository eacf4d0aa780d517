/*
 * Lets the user pick a folder, loads it as a V4 project and shows its details before the caller
 * takes it. Each browse first hides the details panel and disables Save. A successful load then
 * fills the labels and enables Save only when the project passes the V6 support check. The loaded
 * project is kept in a field that callers read through the V4Project property. Save closes with OK
 * and Cancel closes with Cancel.
 */
using System;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Form to add an JalvirixBox V4 project
    /// </summary>
    /// <seealso cref="MetroFramework.Forms.MetroForm" />
    public partial class frmImportV4 : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Replaced on each browse that gets past the folder dialog, even when the load then fails;
        /// a cancelled dialog keeps the previous value.
        /// </summary>
        private V4Project _v4Proj;

        /// <summary>
        /// Gets the v4 project.
        /// </summary>
        /// <value>
        /// The v4 project.
        /// </value>
        public V4Project V4Project => _v4Proj;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmImportV4"/> class.
        /// </summary>
        public frmImportV4()
        {
            Owner = Program.GetMainForm();
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void b_browse_Click(object sender, EventArgs e)
        {
            // Resetting the view first means a cancelled or failed browse never leaves an earlier
            // project's details or an enabled Save button showing.
            p_projInfo.Visible = false;
            b_save.Enabled = false;

            // Browse for folder
            Ookii.Dialogs.WinForms.VistaFolderBrowserDialog folderBrowser = new Ookii.Dialogs.WinForms.VistaFolderBrowserDialog();
            // The dialog opens at the last used V4 folder, and the chosen folder is stored back
            // only on OK, so a cancelled dialog keeps the old starting path.
            folderBrowser.SelectedPath = IntesisPaths.PathV4Folder;
            string newV4Folder;
            if (folderBrowser.ShowDialog(this) == DialogResult.OK)
            {
                newV4Folder = folderBrowser.SelectedPath;
                IntesisPaths.PathV4Folder = newV4Folder;
            }
            else
            {
                return;
            }

            _v4Proj = new V4Project();
            // The project is filled through the ref argument, and a false result means the folder
            // did not load as a project; the details panel then stays hidden and Save stays
            // disabled.
            if (JalvirixV4.LoadV4ProjectFromPath(ref _v4Proj, newV4Folder) == false)
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.error_invalidLinkboxPrj, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                p_projInfo.Visible = false;
                return;
            }

            LoadV4ProjectInformation(_v4Proj);
            p_projInfo.Visible = true;
        }

        /// <summary>
        /// Any exception while copying fields is logged and swallowed, so the labels can be left
        /// partly filled while Save remains disabled from the browse step.
        /// </summary>
        private void LoadV4ProjectInformation(V4Project newV4Proj)
        {
            try
            {
                l_projName.Text = newV4Proj.FolderName;
                l_intProt.Text = newV4Proj.IntV4Protocol;
                l_extProt.Text = newV4Proj.ExtV4Protocol;
                l_sent.Text = newV4Proj.SentDate;
                l_modified.Text = newV4Proj.ModifiedDate;
                l_linkboxVer.Text = newV4Proj.LinkBoxVersion;
                l_desc.Text = newV4Proj.ProjectName;

                // Only a project that passes IsV6Supported enables Save; otherwise the support
                // label turns red and Save stays off.
                if (JalvirixV4.IsV6Supported(newV4Proj) == true)
                {
                    l_mapsSupport.ForeColor = System.Drawing.Color.Black;
                    l_mapsSupport.Text = Properties.Resources.text_supportedProject;
                    b_save.Enabled = true;
                }
                else
                {
                    l_mapsSupport.ForeColor = System.Drawing.Color.Red;
                    l_mapsSupport.Text = Properties.Resources.text_notSupportedProject;
                    b_save.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Shows the list of available projects modally and disposes it when closed; it does not
        /// change the loaded project.
        /// </summary>
        private void b_v4Projects_Click(object sender, EventArgs e)
        {
            using (frmV4Information frmV4Inf = new frmV4Information())
            {
                frmV4Inf.StartPosition = FormStartPosition.CenterParent;
                frmV4Inf.ShowDialog();
            }
        }
    }
}
