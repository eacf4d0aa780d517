/*
 * Lets the user pick a XIF file, loads it into a XifTemplate and lists the template's objects in a
 * grid where only column 1 (the enabled flag) can be edited. The constructor creates the template,
 * the Load handler prepares the grid, and the Browse button leads to LoadXIFFile, which fills
 * columns and rows and toggles controls through ShowControls. The grid header is twice its normal
 * height: the Paint handler draws internal and external group captions in the top half, and
 * CellPainting draws the ordinary header text in the bottom half. Save writes the device name,
 * each row's enabled flag and names, and the import-disabled flag back to the template, then
 * closes with OK only if the template reports Initialized.
 */
using QuameTix.Properties;
using QuameTix.Projects;
using QuameTix.Protocols.LON;
using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QuameTix.Protocols.LON.External
{
    public partial class frmXifTemplates : MetroForm
    {
        #region Global variables
        /// <summary>
        /// Supplies the internal column count and the group caption names used to split the grid
        /// into internal and external column groups.
        /// </summary>
        IntesisProject _mProject;
        /// <summary>
        /// Created in the constructor, so InitializedTemplate is not null even before a file is
        /// loaded.
        /// </summary>
        XifTemplate _template;

        /// <summary>
        /// Initialized template to return
        /// </summary>
        public XifTemplate InitializedTemplate { get { return _template; } }
        /// <summary>
        /// Used only on save: a device name equal to any Name in this list is rejected.
        /// </summary>
        List<LonDevice> _LONdevicesList;
        
        Internal_Protocol _internalProtocol;

        /// <summary>
        /// Determines if BACnet name is truncated
        /// </summary>
        bool askTruncateName;
        #endregion

        #region Load Window
        /// <summary>
        /// Called when form is loaded
        /// </summary>
        private void frmXIFTemplates_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            // DoubleBuffered is non-public on DataGridView, so it is set through reflection to
            // reduce flicker while the custom header band is repainted on scroll and resize.
            dgv_objects.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dgv_objects, true, null);
            dgv_objects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // Doubling the header height (for example 23 to 46) leaves the top half for the group
            // captions drawn in dgv_objects_Paint.
            dgv_objects.ColumnHeadersHeight = dgv_objects.ColumnHeadersHeight * 2;

            SetCustomTooltips();
            SetOEMResources();
        }

        /// <summary>
        /// Apply OEM-specific resources during loading
        /// </summary>
        private void SetOEMResources()
        {
            //Select multiple cells by specific OEM color 
            dgv_objects.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            // Setting both styles keeps the corporate selection colour whichever of the two a cell
            // resolves through.
            dgv_objects.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public frmXifTemplates(IntesisProject project, List<LonDevice> devicesList, Internal_Protocol internalProtocol)
        {
            Owner = QuameTix.Program.GetMainForm(null);

            _mProject = project;
            // Must run before InitializeComponent finishes nothing else, but the template has to
            // exist before any Browse or Save handler can fire.
            _template = new XifTemplate(internalProtocol, true);
            _LONdevicesList = devicesList;
            _internalProtocol = internalProtocol;
            InitializeComponent();
            
            JalvirixAnalytics.TrackScreen(this.Name);
        }
        #endregion

        /// <summary>
        /// Put custom tooltips to reach a equal behavior between controls
        /// </summary>
        void SetCustomTooltips()
        {
            tt_mbmTemplates.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_mbmTemplates.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
            tt_mbmTemplates.SetToolTip(b_browse, Properties.Resources.tooltip_mbm_b_browse);
            tt_mbmTemplates.SetToolTip(cb_importDisabled, Properties.Resources.tooltip_mbm_cb_importDisabled);
            tt_mbmTemplates.SetToolTip(tb_devName, Properties.Resources.tooltip_mbm_tb_devName);
        }

        #region Browse
        /// <summary>
        /// Called when Browse button is pressed
        /// </summary>
        private void b_browse_Click(object sender, EventArgs e)
        {
            string filePath;

            var dialog = new CustomOpenTemplateFile();
            dialog.FileDlgFilter = "XIF File(*.XIF)|*.XIF";
            dialog.Extension = "XIF";
            dialog.FileDlgCaption = "Please, select a XIF file";
            dialog.FileDlgDefaultViewMode = Win32Types.FolderViewMode.List;
            dialog.FileDlgInitialDirectory = "C:";

            if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // Only reached on OK; any other dialog result leaves the current grid and template
                // untouched.
                filePath = dialog.MSDialog.FileName;
            }
            else
                return;

            // Clearing first means a failed load below leaves an empty, hidden grid rather than
            // stale rows.
            dgv_objects.Columns.Clear();
            dgv_objects.Rows.Clear();

            LoadXIFFile(filePath);
        }

        /// <summary>
        /// Try to load a XIF and populate the columns, rows and devnavi string
        /// </summary>
        /// <param name="filePath"></param>
        void LoadXIFFile(string filePath)
        {
            // The file name without extension is passed to the template, for example "Dev1.XIF"
            // gives "Dev1".
            string dirName = Path.GetFileNameWithoutExtension(filePath);

            // Each of the three failure paths shows the same message and hides the grid through
            // ShowControls(false), which also blanks the device name.
            if (!_template.Load(filePath, _internalProtocol, dirName, true))
            {
                MetroMessageBox.Show(this, Resources.error_openXifFile, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ShowControls(false);
                return;
            }

            List<DataGridViewColumn> columns = _template.PopulateTemplateColumns();
            if (columns.Count == 0)
            {
                MetroMessageBox.Show(this, Resources.error_openXifFile, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ShowControls(false);
                return;
            }
            List<DataGridViewRow> rows = _template.PopulateTemplateTable();
            if (rows.Count == 0)
            {
                MetroMessageBox.Show(this, Resources.error_openXifFile, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ShowControls(false);
                return;

            }

            // A column's Index is -1 until it is added, so Add must come before IsVisibleCol and
            // the read-only test, which both depend on Index.
            foreach (DataGridViewColumn col in columns)
            {
                dgv_objects.Columns.Add(col);
                col.Visible = IsVisibleCol(col.Index);
                // Column 1 stays editable because save reads each row's enabled flag from
                // Cells[1].
                if (col.Index != 1)
                {
                    col.ReadOnly = true;
                }
            }

            foreach (DataGridViewRow row in rows)
            {
                // The row count before each Add equals the position of the row being added, so row
                // i is matched to LONObjects[i]; this relies on the rows list being in the same
                // order as LONObjects.
                if (_template.LONObjects[dgv_objects.Rows.Count].SnvtNumber == -1)
                {
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        cell.ReadOnly = true;
                        cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                    }
                }

                dgv_objects.Rows.Add(row);
            }

            ShowControls(true);
            tb_devName.Text = _template.LONDevice.Name;
            // Reset on every successful load so a truncation warning only reflects the current
            // template.
            askTruncateName = false;
        }

        /// <summary>
        /// Set controls to visible on dependency
        /// </summary>
        void ShowControls(bool visible)
        {
            p_devInfo.Visible = visible;
            dgv_objects.Visible = visible;
            // The empty-table label is shown exactly when the grid and its related controls are
            // hidden.
            l_emptyTable.Visible = !visible;
            cb_importDisabled.Visible = visible;
            b_save.Enabled = visible;
            if (!visible)
            {
                tb_devName.Text = "";
            }
        }
        #endregion

        /// <summary>
        /// Matches from project columns by index
        /// </summary>
        bool IsVisibleCol(int index)
        {
            // Grid columns are the internal columns followed by the external ones; with 10
            // internal columns, index 12 maps to external index 2.
            if (index < _mProject.mInternal.GetInternalCols().Count)                // Internal
            {
                return _template.InternalVisibleColumn(index);
            }
            else
            {
                index = index - _mProject.mInternal.GetInternalCols().Count;        // External
                return _template.ExternalVisibleColumn(index);
            }
        }

        /// <summary>
        /// Paint two custom header rows
        /// </summary>
        private void dgv_objects_Paint(object sender, PaintEventArgs e)
        {
            string nameTable1 = _mProject.GetInternalTabName();
            string nameTable2 = _mProject.GetExternalTabName();

            if (dgv_objects.ColumnCount > 0)
            {
                // Custom Header Text for internal column header
                int cellIndex1 = GetFirstColumnVisible(3);
                System.Drawing.Rectangle rectangle1 = dgv_objects.GetCellDisplayRectangle(cellIndex1, -1, true);
                int aux = 0;
                // Adds the header widths of the remaining visible internal columns so the band
                // spans the whole internal group.
                for (int col = cellIndex1 + 1; col < _mProject.GetInternalColumnHeaders().Count; col++)
                {
                    if (dgv_objects.Columns[col].Visible)
                    {
                        aux = aux + dgv_objects.GetCellDisplayRectangle(col, -1, true).Width;
                    }
                }

                // A zero X is moved past the row headers when they are shown, then nudged by one
                // pixel so the band does not overlap the grid border.
                if (rectangle1.X == 0 && dgv_objects.RowHeadersVisible)
                    rectangle1.X = dgv_objects.RowHeadersWidth;

                if (rectangle1.Y == 0)
                    rectangle1.Y += 1;

                if (rectangle1.X == 0)
                    rectangle1.X += 1;

                rectangle1.Width = rectangle1.Width + aux - 1;
                // Half the header height minus 2 keeps the band inside the top half, which
                // CellPainting leaves unpainted.
                rectangle1.Height = dgv_objects.ColumnHeadersHeight / 2 - 2;

                e.Graphics.FillRectangle(new SolidBrush(SystemColors.ControlDark), rectangle1);

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisWord;
                format.FormatFlags = StringFormatFlags.LineLimit;

                e.Graphics.DrawString(nameTable1,
                    dgv_objects.ColumnHeadersDefaultCellStyle.Font,
                    new SolidBrush(dgv_objects.ColumnHeadersDefaultCellStyle.ForeColor),
                    rectangle1,
                    format);

                // External column header
                int cellIndex2 = GetFirstColumnVisible(_mProject.GetInternalColumnHeaders().Count);
                rectangle1 = dgv_objects.GetCellDisplayRectangle(cellIndex2, -1, true);
                aux = 0;
                int ncols = 0;
                // With conversions enabled the last column is left out of the external caption
                // span.
                if (_mProject.ConversionsEnabled())
                {
                    ncols = dgv_objects.Columns.Count - 1;
                }
                else
                {
                    ncols = dgv_objects.Columns.Count;
                }
                for (int col = cellIndex2 + 1; col < ncols; col++)
                {
                    if (dgv_objects.Columns[col].Visible)
                    {
                        aux = aux + dgv_objects.GetCellDisplayRectangle(col, -1, true).Width;
                    }
                }

                rectangle1.Width = rectangle1.Width + aux;
                // The header cell rectangle's height is the full header height, so halving it
                // gives the same top band as the internal caption.
                rectangle1.Height = rectangle1.Height / 2 - 2;

                // A zero width means no external column is displayed, so no external caption is
                // drawn.
                if (rectangle1.Width == 0)
                    return;

                e.Graphics.FillRectangle(new SolidBrush(SystemColors.ControlDark), rectangle1);

                format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisWord;
                format.FormatFlags = StringFormatFlags.LineLimit;

                e.Graphics.DrawString(nameTable2,
                    dgv_objects.ColumnHeadersDefaultCellStyle.Font,
                    new SolidBrush(dgv_objects.ColumnHeadersDefaultCellStyle.ForeColor),
                    rectangle1,
                    format);
            }
        }

        /// <summary>
        /// Used to paint custom header text from internal to external columns
        /// </summary>
        int GetFirstColumnVisible(int offset)
        {
            // Returns the first visible column at or after offset, falling back to column 0 when
            // none is visible.
            for (int col = offset; col < dgv_objects.ColumnCount; col++)
            {
                if (dgv_objects.Columns[col].Visible)
                {
                    return col;
                }
            }
            return 0;
        }

        /// <summary>
        /// General paint of cells and custom
        /// </summary>
        private void dgv_objects_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells paint only their bottom half; for a 46-pixel header the text goes in
            // Y+23 to Y+46, leaving the top for the group captions.
            if (e.RowIndex == -1 && e.ColumnIndex > -1)
            {
                System.Drawing.Rectangle rect = e.CellBounds;
                rect.Y = rect.Y + e.CellBounds.Height / 2;
                rect.Height = e.CellBounds.Height / 2;
                e.PaintBackground(rect, true);
                e.PaintContent(rect);
                e.Handled = true;
            }

            // The last visible internal column gets a single right border, marking the split
            // between the internal and external groups.
            bool last = true;
            if (e.ColumnIndex != -1 && e.ColumnIndex < _mProject.mInternal.GetInternalCols().Count)
            {
                for (int col = e.ColumnIndex + 1; col < _mProject.mInternal.GetInternalCols().Count; col++)
                {
                    if (dgv_objects.Columns[col].Visible)
                    {
                        last = false;
                        break;
                    }
                }

                if (last)
                {
                    e.AdvancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.Single;
                }
            }
        }

        /// <summary>
        /// Called when gdv scrolled to repaint header
        /// </summary>
        private void dgv_objects_Scroll(object sender, ScrollEventArgs e)
        {
            // Caption positions depend on scroll offset, so only the top half of the header is
            // invalidated to redraw them.
            System.Drawing.Rectangle rectangle = dgv_objects.DisplayRectangle;
            rectangle.Height = dgv_objects.ColumnHeadersHeight / 2;
            dgv_objects.Invalidate(rectangle);
        }

        /// <summary>
        /// Called when gdv width changed to repaint header
        /// </summary>
        private void dgv_objects_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Column widths change the caption spans, so the same top header band is redrawn.
            System.Drawing.Rectangle rectangle = dgv_objects.DisplayRectangle;
            rectangle.Height = dgv_objects.ColumnHeadersHeight / 2;
            dgv_objects.Invalidate(rectangle);
        }

        /// <summary>
        /// Called when save button is pressed
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            // The comparison is exact and case-sensitive, and the check runs before anything in
            // the template is changed.
            foreach (LonDevice device in _LONdevicesList)
            {
                if (tb_devName.Text == device.Name)
                {
                    MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_MBMDeviceNameInvalid, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            if (tb_devName.Text != _template.LONDevice.Name)        // Device name modified
            {
                // A new LonDevice is built from the template's device with the edited name and
                // assigned back, instead of renaming the existing instance.
                LonDevice updateLonDev = new LonDevice(_template.LONDevice);
                updateLonDev.Name = tb_devName.Text;
                _template.LONDevice = updateLonDev;
            }

            // Modify objects in case of enabled and name
            for (int index = 0; index < dgv_objects.Rows.Count; index++)
            {
                // Row index matches template object index; Convert.ToBoolean turns a null cell
                // value into false. ModifyNameObj may set askTruncateName through the ref
                // argument.
                _template.ModifyEnabledObjStatus(index, Convert.ToBoolean(dgv_objects.Rows[index].Cells[1].Value));
                _template.ModifyNameObj(index, ref askTruncateName);
            }
           
            _template.ImportDisabled = cb_importDisabled.Checked;

            if (askTruncateName)
            {
                // Cancelling here keeps the form open, but the changes made to the template above
                // have already been applied.
                if (MetroMessageBox.Show(this.TopLevelControl, string.Format(Properties.Resources.message_BACnetNameExceeds64char, 64), "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.OK)
                    return;
            }

            // Callers see OK only when the template reports Initialized; otherwise the form closes
            // as cancelled even after a successful save.
            if (_template.Initialized)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Called when cancel button is pressed
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Closes without writing any grid edits or the device name back to the template.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
