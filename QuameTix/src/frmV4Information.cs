/*
 * Shows a read-only, modal list of available V4 projects with a single button that closes it. The
 * constructor builds the grid in InitializeComponent, fills it from GetAvailableProjectsRows and
 * then applies the OEM selection colour, so both later steps rely on the grid already existing.
 */
using System;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Form listing the available V4 projects
    /// </summary>
    /// <seealso cref="MetroFramework.Forms.MetroForm" />
    public partial class frmV4Information : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="frmV4Information"/> class.
        /// </summary>
        public frmV4Information()
        {
            Owner = Program.GetMainForm();
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);
            LoadAvailableV4Projects();
            SetOEMResources();
        }

        private void SetOEMResources()
        {
            // Both the rows style and the default style get the colour, so highlighted rows use
            // it.
            dgv_availableProjects.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_availableProjects.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        private void LoadAvailableV4Projects()
        {
            // Each string array becomes one row, with its values taken in column order.
            foreach (string[] row in JalvirixV4.GetAvailableProjectsRows())
            {
                dgv_availableProjects.Rows.Add(row);
            }
            // Clears any selection left after adding rows.
            dgv_availableProjects.ClearSelection();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
