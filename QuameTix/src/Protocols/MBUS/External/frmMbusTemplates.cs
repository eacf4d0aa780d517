/*
 * Lets the user pick an M-BUS device template, from a file dialog or from a template explorer, and
 * shows its objects in a grid. The user can rename the device and choose which objects are
 * enabled, and those choices are written back into the template. Both load buttons clear the grid
 * and call LoadTemplate, which fills `_template`, builds the columns and rows, and uses
 * ShowControls to switch the device panel on or off. The grid's column header is drawn in two
 * halves: CellPainting draws each column title in the lower half, Paint draws internal and
 * external protocol bands across the upper half, and Scroll and ColumnWidthChanged invalidate that
 * upper half so the bands follow the columns. b_save_Click checks the device name, pushes each
 * row's enabled state into the template and sets DialogResult; the caller then reads
 * InitializedTemplate.
 */
using QuameTix.Projects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Forms;
using Ionic.Zip;

namespace QuameTix.Protocols.MBUS.External
{
    public partial class frmMbusTemplates : MetroForm
    {
        IntesisProject _mProject;
        MbusTemplate _template;
        /// <summary>
        /// Existing devices, used only in b_save_Click to reject a device name that is already
        /// taken.
        /// </summary>
        List<MbusDevice> _MBUSdevicesList;
        Internal_Protocol _internalProtocol;
        /// <summary>
        /// Reset in LoadTemplate and passed by ref to ModifyNameObj while saving; if it comes back
        /// true, the user must confirm name truncation before the dialog closes.
        /// </summary>
        bool askTruncateName;

        #region Properties
        /// <summary>
        /// Returns the same template instance this form edits, not a copy. b_save_Click sets
        /// DialogResult to OK only when that template reports Initialized.
        /// </summary>
        public MbusTemplate InitializedTemplate
        {
            get
            {
                return _template;
            }
        }
        #endregion


        #region Events

        /// <summary>
        /// Runs after the constructor has built the controls, so tab order and grid tweaks apply to
        /// the finished layout.
        /// </summary>
        private void frmMBUSTemplates_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();

            // Set enable double buffering on the datagrid
            dgv_objects.GetType()
                .GetProperty("DoubleBuffered",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(dgv_objects, true, null);
            // Disable row resize to allow height header resize
            dgv_objects.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // Set height header
            dgv_objects.ColumnHeadersHeight = dgv_objects.ColumnHeadersHeight * 2;
            // Runs after the designer tooltips are set, so these six controls get these texts
            // instead.
            SetCustomTooltips();
        }

        /// <summary>
        /// `_template` starts as an empty template and is filled only when LoadTemplate succeeds.
        /// </summary>
        public frmMbusTemplates(IntesisProject project, List<MbusDevice> devicesList, Internal_Protocol internalProtocol)
        {
            Owner = Program.GetMainForm();
            _mProject = project;
            _template = new MbusTemplate();
            _MBUSdevicesList = devicesList;
            _internalProtocol = internalProtocol;

            // Runs after the fields are set, then SetOEMResources overrides the designer selection
            // colours.
            InitializeComponent();
            SetOEMResources();

            // Google analytics
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        private void SetOEMResources()
        {
            dgv_objects.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_objects.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        private void SetCustomTooltips()
        {
            // Main buttons
            tt_mbmTemplates.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_mbmTemplates.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);

            // Left panel
            tt_mbmTemplates.SetToolTip(b_browse, Properties.Resources.tooltip_mbm_b_browse);
            tt_mbmTemplates.SetToolTip(b_download, Properties.Resources.tooltip_mbm_b_download);

            // Right Panel
            tt_mbmTemplates.SetToolTip(cb_importDisabled, Properties.Resources.tooltip_mbm_cb_importDisabled);
            tt_mbmTemplates.SetToolTip(tb_devName, Properties.Resources.tooltip_mbm_tb_devName);
        }

        /// <summary>
        /// The file extension and filter follow the internal protocol; any protocol not listed
        /// falls back to the BACNET extension.
        /// </summary>
        private void b_browse_Click(object sender, EventArgs e)
        {
            String filePath;

            CustomOpenTemplateFile dialog = new CustomOpenTemplateFile();
            switch (_internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    dialog.Extension = "bacmbus";
                    dialog.FileDlgFilter = "M-BUS Device Template(*.bacmbus)|*.bacmbus";
                    break;
                case Internal_Protocol.KNX:
                    dialog.Extension = "knxmbus";
                    dialog.FileDlgFilter = "M-BUS Device Template(*.knxmbus)|*.knxmbus";
                    break;
                case Internal_Protocol.MBS:
                    dialog.Extension = "mbsmbus";
                    dialog.FileDlgFilter = "M-BUS Device Template(*.mbsmbus)|*.mbsmbus";
                    break;
                default:
                    dialog.Extension = "bacmbus";
                    dialog.FileDlgFilter = "M-BUS Device Template(*.bacmbus)|*.bacmbus";
                    break;
            }

            dialog.FileDlgCaption = "Please, select a M-BUS device template";
            dialog.FileDlgDefaultViewMode = Win32Types.FolderViewMode.List;
            dialog.FileDlgInitialDirectory = "C:";
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                filePath = dialog.MSDialog.FileName;
            }
            else
            {
                // Cancelling the dialog leaves the grid and the current template untouched.
                return;
            }
            // LoadTemplate only adds columns and rows, so the grid must be emptied first or the
            // new template would append to the old one.
            dgv_objects.Columns.Clear();
            dgv_objects.Rows.Clear();

            LoadTemplate(filePath);
        }

        /// <summary>
        /// The error out values are not inspected here; any failure shows the same message and
        /// hides the template controls.
        /// </summary>
        private void LoadTemplate(String filePath)
        {
            MbusTemplateError error = MbusTemplateError.LOAD;
            List<DataGridViewColumn> listColumns = null;
            List<DataGridViewRow> listRows = null;

            if (!_template.Load(filePath, _internalProtocol, _mProject, out error, true))
            {

                MetroMessageBox.Show(this, MB.External.Resources.error_openTemplate, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ShowControls(false);
                return;
            }

            // `listColumns` starts null and is read after this call, so the code relies on
            // PopulateTemplateColumns assigning it; an empty list is treated as a failed load.
            _template.PopulateTemplateColumns(ref listColumns, out error);
            if (listColumns.Count == 0)
            {
                MetroMessageBox.Show(this, MB.External.Resources.error_openTemplate, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ShowControls(false);
                return;
            }

            _template.PopulateTemplateTable(ref listRows, out error);

            foreach (DataGridViewColumn col in listColumns)
            {
                // The column is added before Visible is set because a DataGridViewColumn's Index
                // is -1 until it belongs to a grid, and IsVisibleCol uses that index.
                dgv_objects.Columns.Add(col);
                col.Visible = IsVisibleCol(col.Index);

                // Only enabled is editable
                if (col.Index != 1)
                    col.ReadOnly = true;
            }

            // Rows are added only after every column exists, so their cells line up with the
            // columns.
            foreach (DataGridViewRow row in listRows)
            {
                dgv_objects.Rows.Add(row);
            }
            ShowControls(true);

            tb_devName.Text = _template.MBUSDevice.Name;
            l_templateManufacturer.Text = _template.MBUSDevice.Manufacturer;
            l_templateAuthor.Text = JalvirixOem.GetManufacturerName(_template.AuthorOEM);

            // Cleared so a truncation flag from an earlier template cannot carry over to this one.
            askTruncateName = false;
        }

        /// <summary>
        /// With `false`, the grid and device panel are hidden, the empty-table label is shown, Save
        /// is disabled and the device labels and name box are blanked.
        /// </summary>
        private void ShowControls(bool visible)
        {
            p_devInfo.Visible = visible;
            dgv_objects.Visible = visible;
            l_emptyTable.Visible = !visible;
            cb_importDisabled.Visible = visible;
            b_save.Enabled = visible;

            // Clear fields
            if (!visible)
            {
                tb_devName.Text = "";
                l_templateManufacturer.Text = "";
                l_templateAuthor.Text = "";
            }
        }

        /// <summary>
        /// The explorer is modal; only an OK result clears the grid and loads the file at its
        /// FilePath.
        /// </summary>
        private void b_download_Click(object sender, EventArgs e)
        {
            using (frmTemplateExplorer fte = new frmTemplateExplorer(_internalProtocol, External_Protocol.MBUS))
            {
                fte.StartPosition = FormStartPosition.CenterParent;
                fte.ShowDialog();

                if (fte.DialogResult == DialogResult.OK)
                {
                    dgv_objects.Columns.Clear();
                    dgv_objects.Rows.Clear();
                    LoadTemplate(fte.FilePath);
                }
            }
        }

        /// <summary>
        /// Columns are numbered internal first, then external. For example, with 5 internal
        /// columns, index 7 is rebased to external column 2.
        /// </summary>
        private bool IsVisibleCol(int index)
        {
            if (index < _mProject.mInternal.GetInternalCols().Count())
                return _template.InternalVisibleColumn(index);
            index -= _mProject.mInternal.GetInternalCols().Count();
            return _template.ExternalVisibleColumn(index);
        }

        /// <summary>
        /// Fills the upper half of the header with two bands labelled with the internal and
        /// external tab names. The internal band starts at the first visible column from index 3
        /// and spans the visible columns up to the internal header count.
        /// </summary>
        private void dgv_objects_Paint(object sender, PaintEventArgs e)
        {
            string internalProtocol;
            string externalProtocol;

            internalProtocol = _mProject.GetInternalTabName();
            externalProtocol = _mProject.GetExternalTabName();

            if (dgv_objects.ColumnCount > 0)
            {
                // Use dataGridInternal.GetColumnDisplayRectangle(index, false) if the columns can go
                // off the left of the display area.
                int firstVisibleCol = GetFirstColumnVisible(3);
                Rectangle r1 = dgv_objects.GetCellDisplayRectangle(firstVisibleCol, -1, true);
                int width1 = 0;
                for (int i = firstVisibleCol + 1; i < _mProject.GetInternalColumnHeaders().Count; i++)
                {
                    if (dgv_objects.Columns[i].Visible)
                        width1 += dgv_objects.GetCellDisplayRectangle(i, -1, true).Width;
                }
                // Nudges the band off the row headers and the grid's outer border when the cell
                // rectangle starts at the edge.
                if (r1.X == 0 && dgv_objects.RowHeadersVisible)
                {
                    r1.X = dgv_objects.RowHeadersWidth;
                }

                if (r1.Y == 0)
                {
                    r1.Y++;
                }
                if (r1.X == 0)
                {
                    r1.X++;
                }

                r1.Width = r1.Width + width1 - 1;
                // The band takes the top half of the doubled header, minus 2 pixels so it does not
                // cover the lower titles.
                r1.Height = (dgv_objects.ColumnHeadersHeight / 2) - 2;
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.ControlDark), r1);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisWord;
                format.FormatFlags = StringFormatFlags.LineLimit;
                e.Graphics.DrawString(internalProtocol, dgv_objects.ColumnHeadersDefaultCellStyle.Font,
                    new SolidBrush(dgv_objects.ColumnHeadersDefaultCellStyle.ForeColor), r1, format);

                // Topright large header
                int firstVisibleCol2 = GetFirstColumnVisible(_mProject.GetInternalColumnHeaders().Count);
                Rectangle r2 = dgv_objects.GetCellDisplayRectangle(firstVisibleCol2, -1, true);

                int width2 = 0;
                int extraRightCells = 0;

                // Remove right margin on unit conversion
                if (_mProject.ConversionsEnabled())
                {
                    extraRightCells = dgv_objects.Columns.Count - 1;
                }
                else
                {
                    extraRightCells = dgv_objects.Columns.Count;
                }

                for (int i = firstVisibleCol2 + 1; i < extraRightCells; i++)
                {
                    if (dgv_objects.Columns[i].Visible)
                        width2 += dgv_objects.GetCellDisplayRectangle(i, -1, true).Width;
                }
                r2.Width = r2.Width + width2;
                r2.Height = (r2.Height / 2) - 2;

                // GetCellDisplayRectangle returns an empty rectangle for columns that are not
                // displayed, so a zero width means there is nothing to draw.
                if (r2.Width == 0)
                    return;

                e.Graphics.FillRectangle(new SolidBrush(SystemColors.ControlDark), r2);
                format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisWord;
                format.FormatFlags = StringFormatFlags.LineLimit;
                e.Graphics.DrawString(externalProtocol, dgv_objects.ColumnHeadersDefaultCellStyle.Font,
                    new SolidBrush(dgv_objects.ColumnHeadersDefaultCellStyle.ForeColor), r2, format);
            }
        }

        /// <summary>
        /// Returns the first visible column at or after `offset`, or 0 if none is visible, so a
        /// band then falls back to column 0.
        /// </summary>
        private int GetFirstColumnVisible(int offset)
        {
            for (int i = offset; i < dgv_objects.ColumnCount; i++)
            {
                if (dgv_objects.Columns[i].Visible)
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// Header cells paint only their lower half and are marked handled, leaving the upper half
        /// for dgv_objects_Paint.
        /// </summary>
        private void dgv_objects_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            bool lastVisible;

            // paint header over 2 rows
            if (e.RowIndex == -1 && e.ColumnIndex > -1)
            {
                Rectangle r2 = e.CellBounds;
                r2.Y += e.CellBounds.Height / 2;
                r2.Height = e.CellBounds.Height / 2;
                e.PaintBackground(r2, true);
                e.PaintContent(r2);
                e.Handled = true;
            }

            lastVisible = true;
            // Draw bar between internal and external protocol
            if (e.ColumnIndex != -1 && e.ColumnIndex < _mProject.mInternal.GetInternalCols().Count())
            {
                // If no later internal column is visible, this column gets a single right border
                // as the divider. For example, with 4 internal columns and columns 2 and 3 hidden,
                // column 1 gets the border.
                for (int i = e.ColumnIndex + 1; i < _mProject.mInternal.GetInternalCols().Count(); i++)
                {
                    if (dgv_objects.Columns[i].Visible)
                    {
                        lastVisible = false;
                        break;
                    }
                }
                if (lastVisible)
                    e.AdvancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.Single;
            }
        }

        /// <summary>
        /// Scrolling moves the columns under the bands, so only the upper header half is
        /// invalidated to redraw them.
        /// </summary>
        private void dgv_objects_Scroll(object sender, ScrollEventArgs e)
        {
            // Repaint the header when scrolling
            Rectangle DR = dgv_objects.DisplayRectangle;
            DR.Height = dgv_objects.ColumnHeadersHeight / 2;
            dgv_objects.Invalidate(DR);
        }

        /// <summary>
        /// Changing a column width changes a band's width, so the upper header half is redrawn.
        /// </summary>
        private void dgv_objects_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Repaint the header when column widht changed
            Rectangle DR = dgv_objects.DisplayRectangle;
            DR.Height = dgv_objects.ColumnHeadersHeight / 2;
            dgv_objects.Invalidate(DR);
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // M-Bus Devices do not change the name between configurations
            foreach (MbusDevice mbus in _MBUSdevicesList)
            {
                if (tb_devName.Text == mbus.Name)
                {
                    MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_MBMDeviceNameInvalid, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            
            // Template updated
            if (tb_devName.Text != _template.MBUSDevice.Name)
            {
                // When renamed, the device is replaced by a copy with the new name instead of
                // being changed in place.
                MbusDevice dev = new MbusDevice(_template.MBUSDevice);
                dev.Name = tb_devName.Text;
                _template.MBUSDevice = dev;
            }

            // Row i is assumed to match template object i. Column 1 is the only editable, enabled
            // column, and a null cell converts to false.
            for (int i = 0; i < dgv_objects.Rows.Count; i++)
            {
                _template.ModifyEnabledObjStatus(i, Convert.ToBoolean(dgv_objects.Rows[i].Cells[1].Value));
                _template.ModifyNameObj(i, ref askTruncateName);
            }

            _template.ImportDisabled = cb_importDisabled.Checked;

            // Truncate names, user confirmations
            if (askTruncateName)
            {
                // If the user cancels here, the form stays open, but the enabled states and names
                // already written into `_template` remain.
                if (MetroMessageBox.Show(
                    this.TopLevelControl,
                    string.Format(Properties.Resources.message_BACnetNameExceeds64char, 64),
                    "",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Exclamation)
                    != DialogResult.OK)
                {
                    return;
                }
            }

            // An uninitialized template, for example when nothing was loaded, closes the dialog as
            // Cancel.
            if (_template.Initialized)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }

            Close();
        }

        /// <summary>
        /// Closes without writing anything into the template.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion
    }
}
