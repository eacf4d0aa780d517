/*
 * Dialog for choosing the maximum number of registers per poll record and whether missing
 * registers are allowed, with a live grid preview of the records these settings produce. The
 * constructor copies the current settings from the protocol into the public fields, and the Load
 * handler clamps them, pushes them into the controls and builds the first preview. Every change to
 * the checkbox or numeric box rebuilds the whole preview through the protocol's record generator.
 * Only Save copies the control values back into the public fields and returns OK, so a caller
 * reads those fields after the dialog closes.
 */
using QuameTix.Properties;
using MetroFramework.Components;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.MB.External
{
    /// <summary>
    /// Window form for the poll records configuration
    /// </summary>
    public partial class frmPollRecords : MetroForm
    {
        /// <summary>
        /// Flag indicating the possibility based on the fw version for missing registers
        /// </summary>
        public bool missing_registers = false;

        /// <summary>
        /// Maximum number of registers per poll record
        /// </summary>
        public int max_data = 255;

        private ExternalMbm _protocol;

        #region Tooltip

        /// <summary>
        /// Called from Load, after InitializeComponent has already set tooltips from the form
        /// resources, so these values replace those.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_pollRecords.SetToolTip(cb_missRegEnabled, Properties.Resources.tooltip_poll_cb_missRegEnabled);
            tt_pollRecords.SetToolTip(nb_max_data, Properties.Resources.tooltip_poll_nb_max_data);
            tt_pollRecords.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_pollRecords.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        #endregion Tooltip

        #region Constructor

        /// <summary>
        /// The fields are filled before InitializeComponent, so they hold the protocol's values by
        /// the time Load reads them.
        /// </summary>
        public frmPollRecords(ExternalMbm prot)
        {
            Owner = Program.GetMainForm();
            _protocol = prot;
            max_data = prot.PollRecordMaxReg;
            missing_registers = prot.PollRecordMissReg;
            InitializeComponent();

            JalvirixAnalytics.TrackScreen(Name);
        }

        #endregion Constructor

        #region Private methods

        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // The fields change only here; Cancel or closing the window leaves them at the values
            // set in the constructor and Load.
            max_data = (int)nb_max_data.Value;
            missing_registers = cb_missRegEnabled.Checked;
            Close();
        }

        private void b_preview_Click(object sender, EventArgs e)
        {
            GeneratePollRecordsPreview();
        }

        private void GeneratePollRecordsPreview()
        {
            dgv_pollRecords.Rows.Clear();
            List<PollRecord> records = _protocol.GenerateAllPollRecords((int)nb_max_data.Value, cb_missRegEnabled.Checked);

            foreach (PollRecord p in records)
            {
                // The row index is the record's position in the list, found by IndexOf for each
                // record.
                dgv_pollRecords.Rows.Add(p.GetMyRow(records.IndexOf(p), _protocol));
            }
        }

        private void frmPollRecords_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();
            SetCustomTooltips();

            // Setting Checked and Value can raise their change handlers and rebuild the preview
            // early, and the explicit call below still builds it when neither value actually
            // changes.
            cb_missRegEnabled.Checked = missing_registers;

            int minimumSize = GetMinimumSize();

            if (max_data < minimumSize)
            {
                max_data = minimumSize;
            }

            // Minimum is raised before Value is set, and max_data has already been lifted to at
            // least this minimum.
            nb_max_data.Minimum = minimumSize;
            nb_max_data.Value = max_data;
            GeneratePollRecordsPreview();

            /* Set OEM styles */
            SetOEMResources();
        }

        private void SetOEMResources()
        {
            dgv_pollRecords.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_pollRecords.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        /// <summary>
        /// The largest matching length is tested first, so objects with lengths 32 and 48 give 3;
        /// with none of 32, 48 or 64 the minimum is 1.
        /// </summary>
        private int GetMinimumSize()
        {
            int minimumSize;
            if (_protocol.EnabledMbmObjects.Any(x => x.DataLength == 64))
            {
                minimumSize = 4;
            }
            else if (_protocol.EnabledMbmObjects.Any(x => x.DataLength == 48))
            {
                minimumSize = 3;
            }
            else if (_protocol.EnabledMbmObjects.Any(x => x.DataLength == 32))
            {
                minimumSize = 2;
            }
            else
            {
                minimumSize = 1;
            }

            return minimumSize;
        }

        private void cb_missRegEnabled_CheckedChanged(object sender, EventArgs e)
        {
            GeneratePollRecordsPreview();
        }

        private void nb_max_data_ValueChanged(object sender, EventArgs e)
        {
            GeneratePollRecordsPreview();
        }

        private void frmPollRecords_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so Ctrl+Alt+D reaches here even while a child control
            // has focus, and it toggles both index columns.
            if (e.Control && e.Alt && e.KeyCode == Keys.D)
            {
                col_idxFirst.Visible = !col_idxFirst.Visible;
                col_idxLast.Visible = !col_idxLast.Visible;
            }
        }

        private void p_pollRecords_Paint(object sender, PaintEventArgs e)
        {
        }

        #endregion Private methods
    }
}
