/*
 * Shows a project's summary as a read-only grid with three column groups (internal, external,
 * extra), lets the user hide each group, and exports the visible columns to an Excel workbook. The
 * constructor stores the project, and Load builds the grid in a fixed order: it clones the
 * project's columns, adds the project's rows, then applies colours and read-only mode. The groups
 * sit next to each other in the order internal, external, extra, and the checkbox handlers and the
 * Paint handler find each group's index range by adding the group counts. The header height is
 * doubled: CellPainting draws each column's header in the lower half, and Paint draws one titled
 * band per group across the upper half. Scroll and ColumnWidthChanged invalidate that upper strip
 * so the bands follow the columns.
 */
using MetroFramework.Forms;
using MetroFramework;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows.Forms;
using QuameTix.JalvirixUtils;
using System.Drawing;
using QuameTix.Projects;
using QuameTix.Properties;
using ClosedXML.Excel;
using System.Reflection;
using QuameTix;

namespace QuameTix
{
    public class frmExtraSummary : MetroForm
    {
        #region Attributes
        /// <summary>
        /// Supplies the columns, rows, visibility rules and group titles. Load and every Paint read
        /// it, so it must be set before the form is shown.
        /// </summary>
        private IntesisProject _mProject;
        protected internal System.ComponentModel.IContainer components;
        #endregion

        public frmExtraSummary(IntesisProject project)
        {
            // The owner is taken from the main form before the controls are built.
            this.Owner = Program.GetMainForm();
            // Assigned before InitializeComponent, because the Load and Paint handlers wired there
            // both read the project.
            _mProject = project;            
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        private void frmExtraSummary_Load(object sender, EventArgs e)
        {
            TabOrderManager _tabOrder = new TabOrderManager(this);
            _tabOrder.SetTabOrder();

            // Enable the double buffering option to improve the performance when cells are painting
            dgv_summary.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dgv_summary, true, null);
            // Adjust the column header height and disable the column headers resizing so the header is easy to manipulate
            dgv_summary.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // With DisableResizing set on the line above, the doubled value stays in place. For
            // example, 23 becomes 46: pixels 23 to 45 hold the column captions and 0 to 22 hold
            // the group band.
            dgv_summary.ColumnHeadersHeight = dgv_summary.ColumnHeadersHeight * 2;

            // Columns must exist before rows are added, because each project row carries cells
            // matched to this column set. Colours come last and do not depend on the data.
            CreateSummaryTableColumns();
            PopulateSummaryTable();
            SetOEMResources();

            // Set Readonly mode to all rows
            foreach (DataGridViewRow dr in dgv_summary.Rows)
            {
                // This runs once after population, so it covers only the rows present at Load.
                dr.ReadOnly = true;
            }
        }

        private void SetOEMResources()
        {
            // Apply OEM Resources
            dgv_summary.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_summary.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        private void PopulateSummaryTable()
        {
            // Rows are added in the order the project yields them, with no filtering.
            foreach(DataGridViewRow row in _mProject.PopulateSummaryGridView())
            {
                dgv_summary.Rows.Add(row);
            }
        }

        /// <summary>
        /// Creates the table columns for the summary.
        /// </summary>
        private void CreateSummaryTableColumns()
        {
            // The three lists are snapshots. Their counts decide where each group's index range
            // starts and ends.
            List<DataGridViewColumn> colsInternal = _mProject.GetInternalColumnHeaders().ToList();
            List<DataGridViewColumn> colsExternal = _mProject.GetExternalColumnHeaders().ToList();
            List<DataGridViewColumn> colsExtra = _mProject.GetExtraColumnHeaders().ToList();
 

            // The adding order internal, external, extra fixes the index ranges that the checkbox
            // handlers and Paint compute. Reordering these loops would break both.
            foreach (DataGridViewColumn col in colsInternal)
            {
                // A DataGridViewColumn can belong to only one grid, so a clone is added and the
                // project's own column objects stay unattached.
                dgv_summary.Columns.Add((DataGridViewColumn)col.Clone());
            }
            foreach (DataGridViewColumn col in colsExternal)
            {
                dgv_summary.Columns.Add((DataGridViewColumn)col.Clone());
            }
            foreach (DataGridViewColumn col in colsExtra)
            {
                dgv_summary.Columns.Add((DataGridViewColumn)col.Clone());
            }

            foreach (DataGridViewColumn col in dgv_summary.Columns)
            {
                // Initial visibility comes from the project, by column index. The group checkboxes
                // later re-show only columns this test allows.
                if (_mProject.VisibleSummaryCol(col.Index))
                {
                    col.Visible = true;
                }
                else
                {
                    col.Visible = false;
                }
                // Keeps header text low in the cell, since CellPainting only paints the lower half
                // of each header.
                col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomLeft;
            }
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Displays or hides some columns
        /// </summary>
        private void cb_viewInternal_CheckedChanged(object sender, EventArgs e)
        {
            // Internal columns occupy indices 0 up to GetInternalCols().Count - 1. Checking
            // re-shows only those that VisibleSummaryCol permits, so a column hidden at creation
            // stays hidden.
            if (cb_viewInternal.Checked)
            {
                for (int i = 0; i < _mProject.mInternal.GetInternalCols().Count; i++)
                {
                    if (_mProject.VisibleSummaryCol(dgv_summary.Columns[i].Index))
                    {
                        dgv_summary.Columns[i].Visible = true;
                    }
                }
            }
            else
            {
                // Unchecking hides the whole internal range, whatever the project's visibility
                // rule says.
                for (int i = 0; i < _mProject.mInternal.GetInternalCols().Count; i++)
                {
                    dgv_summary.Columns[i].Visible = false;
                }
            }
        }

        private void cb_viewExternal_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_viewExternal.Checked)
            {
                // External columns follow the internal ones. For example, with 4 internal and 3
                // external, this loops over indices 4, 5 and 6.
                for (int i = _mProject.mInternal.GetInternalCols().Count; i < _mProject.mExternal.GetExternalCols().Count + _mProject.mInternal.GetInternalCols().Count; i++)
                {
                    if (_mProject.VisibleSummaryCol(dgv_summary.Columns[i].Index))
                    {
                        dgv_summary.Columns[i].Visible = true;
                    }
                }
            }
            else
            {
                for (int i = _mProject.mInternal.GetInternalCols().Count; i < _mProject.mExternal.GetExternalCols().Count + _mProject.mInternal.GetInternalCols().Count; i++)
                {
                    dgv_summary.Columns[i].Visible = false;
                }
            }
        }

        private void cb_viewExtra_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_viewExtra.Checked)
            {
                // Extra columns run from the end of the external range to the last column in the
                // grid.
                for (int i = _mProject.mExternal.GetExternalCols().Count + _mProject.mInternal.GetInternalCols().Count; i < dgv_summary.Columns.Count; i++)
                {
                    if (_mProject.VisibleSummaryCol(dgv_summary.Columns[i].Index))
                    {
                        dgv_summary.Columns[i].Visible = true;
                    }
                }
            }
            else
            {
                for (int i = _mProject.mExternal.GetExternalCols().Count + _mProject.mInternal.GetInternalCols().Count; i < dgv_summary.Columns.Count; i++)
                {
                    dgv_summary.Columns[i].Visible = false;
                }
            }
        }

        private void dgv_summary_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only true column headers are handled (row -1), not the top-left corner (column -1).
            // Content and background are painted into the lower half only. For bounds Y=0 and
            // Height=46, r2 becomes Y=23, Height=23. Handled stops the default painting over the
            // full cell, which would cover the group band.
            if (e.RowIndex == -1 && e.ColumnIndex > -1)
            {
                Rectangle r2 = e.CellBounds;
                r2.Y += e.CellBounds.Height / 2;
                r2.Height = e.CellBounds.Height / 2;
                e.PaintBackground(r2, true);
                e.PaintContent(r2);
                e.Handled = true;
            }

            // Runs for every cell. If no visible column follows this one, a right border is drawn,
            // because CellBorderStyle is SingleHorizontal and would otherwise leave the grid's
            // right edge open.
            bool _isLastVisibleColumn = true;
            if (e.ColumnIndex != -1)
            {
                for (int i = e.ColumnIndex + 1; i < dgv_summary.Columns.Count; i++)
                {
                    if (dgv_summary.Columns[i].Visible)
                    {
                        _isLastVisibleColumn = false;
                        break;
                    }
                }

                if (_isLastVisibleColumn)
                {
                    e.AdvancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.Single;
                }
            }
        }

        private void dgv_summary_Paint(object sender, PaintEventArgs e)
        {
            // Titles are read again on every paint, so a change in the project shows up at the
            // next repaint.
            String titleInternal = _mProject.GetInternalTabName();
            String titleExternal = _mProject.GetExternalTabName();
            String titleExtra = _mProject.GetExtraTabName();

            // With no columns there is nothing to anchor a band to, so nothing is drawn.
            if (dgv_summary.ColumnCount > 0)
            {
                int offsetInternal = _mProject.GetInternalColumnHeaders().Count;
                int offsetExternal = _mProject.GetExternalColumnHeaders().Count;
                int offsetExtra = _mProject.GetExtraColumnHeaders().Count;

                // The internal search starts at index 3, so columns 0 to 2 never start the
                // internal band. Each lookup returns -1 when no column of that group is both
                // visible and on screen, and that group's band is then skipped.
                int firstVisibleInternal = GetFirstColumnVisible(3, offsetInternal);
                int firstVisibleExternal = GetFirstColumnVisible(offsetInternal, offsetInternal + offsetExternal);
                int firstVisibleExtra = GetFirstColumnVisible(offsetInternal+offsetExternal, offsetInternal + offsetExternal + offsetExtra);

                //TAB: Internal
                if (firstVisibleInternal != -1)
                {
                    // The band starts as the header rectangle of the first on-screen internal
                    // column. Later visible internal columns widen it. Columns scrolled out of
                    // view report width 0 and add nothing.
                    Rectangle r1 = dgv_summary.GetCellDisplayRectangle(firstVisibleInternal, -1, true);

                    int w2 = 0;
                    for (int j = firstVisibleInternal+1; j < _mProject.GetInternalColumnHeaders().Count; j++)
                    {
                        if (dgv_summary.Columns[j].Visible)
                        {
                            w2 += dgv_summary.GetCellDisplayRectangle(j, -1, true).Width;
                        }
                    }
                    // Check if the header is showing the top left cell header (0,0), the position should be
                    // moved to ensure that the cell is displayed correctly
                    if (r1.X == 0)
                    {
                        if (dgv_summary.RowHeadersVisible)
                        {
                            r1.X = dgv_summary.RowHeadersWidth;
                        }
                    }
                    // Moves the band one pixel below the grid's top edge.
                    if (r1.Y == 0)
                    {
                        r1.Y++;
                    }
                    if(r1.X == 0)
                    {
                        r1.X++;

                    }
                    // Example: first header width 80, with later visible headers of 60 and 50,
                    // gives 80 + 110 - 1 = 189 pixels.
                    r1.Width = r1.Width + w2 - 1;
                    // Fills the upper half minus 2 pixels. With a header height of 46, that is 21.
                    r1.Height = dgv_summary.ColumnHeadersHeight / 2 - 2;
                    e.Graphics.FillRectangle(new SolidBrush(SystemColors.ControlDark), r1);


                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.EllipsisWord; ;
                    format.FormatFlags = StringFormatFlags.LineLimit;

    
                    // A zero-size rectangle means nothing of the band is on screen, so no text is
                    // drawn.
                    if (r1.Width != 0 && r1.Height != 0)
                    {
                        e.Graphics.DrawString(titleInternal, dgv_summary.ColumnHeadersDefaultCellStyle.Font, new SolidBrush(dgv_summary.ColumnHeadersDefaultCellStyle.ForeColor), r1, format);
                    }
                }

                //TAB: External
                if (firstVisibleExternal != -1)
                {
                    Rectangle r1 = dgv_summary.GetCellDisplayRectangle(firstVisibleExternal, -1, true);
                    int w2 = 0;
                    int endOffset = 0;

                    // The end of the external range is the internal count plus the external count.
                    endOffset = _mProject.GetExternalColumnHeaders().Count + _mProject.GetInternalColumnHeaders().Count;

                    for (int j = firstVisibleExternal+1; j < endOffset; j++)
                    {
                        if (dgv_summary.Columns[j].Visible)
                        {
                            w2 += dgv_summary.GetCellDisplayRectangle(j, -1, true).Width;
                        }
                    }
                    r1.Width = r1.Width + w2-1;
                    // Uses the display rectangle's height, which matches the header height when
                    // the header is fully shown.
                    r1.Height = r1.Height / 2 - 2;
                    r1.Y++;

                    // In case the tab has no columns, no need to draw properties and the text.
                    if(r1.Width == 0)
                    {
                        // This return ends the whole Paint handler, so the extra band is also not
                        // drawn in this pass.
                        return;
                    }

                    e.Graphics.FillRectangle(new SolidBrush(SystemColors.ControlDark), r1);

                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.EllipsisWord; ;
                    format.FormatFlags = StringFormatFlags.LineLimit;

                    e.Graphics.DrawString(titleExternal, dgv_summary.ColumnHeadersDefaultCellStyle.Font, new SolidBrush(dgv_summary.ColumnHeadersDefaultCellStyle.ForeColor), r1, format);
                }

                //TAB: Extra
                if (firstVisibleExtra != -1)
                {
                    Rectangle r1 = dgv_summary.GetCellDisplayRectangle(firstVisibleExtra, -1, true);
                    // A zero width keeps a hidden anchor column from contributing to the band.
                    if (!dgv_summary.Columns[firstVisibleExtra].Visible)
                    {
                        r1.Width = 0;
                    }
                    int w2 = 0;
                    int endOffset = 0;

                    endOffset = offsetInternal + offsetExternal + offsetExtra;

                    for (int j = firstVisibleExtra + 1; j < endOffset; j++)
                    {
                        if (dgv_summary.Columns[j].Visible)
                        {
                            w2 += dgv_summary.GetCellDisplayRectangle(j, -1, true).Width;
                        }
                    }
                    // Unlike the other two bands, no pixel is subtracted here, so the band reaches
                    // the full width of its last column.
                    r1.Width = r1.Width + w2;
                    r1.Height = r1.Height / 2 - 2;
                    r1.Y++;

                    if (r1.Width == 0)
                    {
                        return;
                    }

                    e.Graphics.FillRectangle(new SolidBrush(SystemColors.ControlDark), r1);


                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.EllipsisWord; ;
                    format.FormatFlags = StringFormatFlags.LineLimit;

                    e.Graphics.DrawString(titleExtra, dgv_summary.ColumnHeadersDefaultCellStyle.Font, new SolidBrush(dgv_summary.ColumnHeadersDefaultCellStyle.ForeColor), r1, format);
                }
            }
        }

        /// <summary>
        /// Scans the range [offset, maxColumn) for the first column that is visible and has a
        /// non-empty header display rectangle, meaning it is at least partly scrolled into view.
        /// Example: for range 4 to 7, where 4 is hidden, 5 is off screen and 6 is shown, it returns
        /// 6. It returns -1 when no column qualifies.
        /// </summary>
        private int GetFirstColumnVisible(int offset, int maxColumn)
        {

            for (int i = offset; i < maxColumn; i++)
            {
                if (dgv_summary.Columns[(i)].Visible && dgv_summary.GetCellDisplayRectangle(i, -1, true).Height != 0)
                {
                    return i;
                }
            }
            return -1;
        }

        private void dgv_summary_Scroll(object sender, ScrollEventArgs e)
        {
            // Only the upper half of the header is invalidated, where the bands sit, so they are
            // redrawn at the new scroll offset.
            Rectangle recHeader = dgv_summary.DisplayRectangle;
            recHeader.Height = dgv_summary.ColumnHeadersHeight / 2;

            dgv_summary.Invalidate(recHeader);
        }

        private void dgv_summary_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // After a width change, band widths are recomputed on the next Paint of this strip.
            Rectangle recHeader = dgv_summary.DisplayRectangle;
            recHeader.Height = dgv_summary.ColumnHeadersHeight / 2;

            dgv_summary.Invalidate(recHeader);
        }

        private void b_export_Click(object sender, EventArgs e)
        {
            try
            {
                // DoEvents pumps pending messages so the wait cursor actually appears before the
                // slow work starts.
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();
                //Get the path from the GUI
                string path = FileUtils.SaveFileDialog("", FileUtils.GetFilter(FileUtils.EDialogFilter.Excel, null), "Save file", "", true);

                // An empty path means the dialog was cancelled, and nothing is written.
                if (!string.IsNullOrEmpty(path))
                {
                    //Create a new excel workbook with sheets
                    XLWorkbook wb = new XLWorkbook();
                    IXLWorksheet ws1 = wb.Worksheets.Add("Signals");
                    ws1.Name = "Signals";

                    //Header
                    int cellIndexForHeaders = 1;
                    // Only visible columns are exported, packed with no gaps. If columns 0, 2 and
                    // 3 are visible, they land in sheet columns 1, 2 and 3.
                    for (int j = 0; j < dgv_summary.Columns.Count; j++)
                    {
                        if (dgv_summary.Columns[j].Visible)
                        {
                            ws1.Cell(1, cellIndexForHeaders).Value = dgv_summary.Columns[j].HeaderText; //Headers
                            cellIndexForHeaders++;
                        }
                    }
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();
                    //Cells
                    for (int i = 0; i < dgv_summary.Rows.Count; i++)
                    {
                        cellIndexForHeaders = 1;
                        for (int j = 0; j < dgv_summary.Columns.Count; j++)
                        {
                            if (dgv_summary.Columns[j].Visible)
                            {
                                // Every exported cell needs a non-null value. ToString on a null
                                // value throws, the catch reports the error, and SaveAs is never
                                // reached.
                                ws1.Cell(i + 2, cellIndexForHeaders).Value = dgv_summary.Rows[i].Cells[j].Value.ToString();
                                cellIndexForHeaders++;
                            }
                        }
                    }
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();

                    
                    wb.SaveAs(path);
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();
                    // The success message is owned by the first open application form, not by this
                    // dialog.
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_XLSExportedOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception exc)
            {
                // Any failure (dialog, building the sheet or saving) ends here. The cursor is
                // reset, the user is shown the error text, and it is logged.
                Cursor.Current = Cursors.Default;
                MetroMessageBox.Show(this, Properties.Resources.message_errorXLSExport + exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                SessionLog.WriteError(Properties.Resources.message_errorXLSExport, exc);
            }
        }

        private void dgv_summary_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            //If it is cause numeric value
            int intCheck = 0;
            // Compares numerically only when both values parse as int, so "9" sorts before "10".
            // Otherwise it uses a culture-aware string comparison, so "CR24" sorts before "CR3".
            if (int.TryParse(e.CellValue1.ToString(), out intCheck) && int.TryParse(e.CellValue2.ToString(), out intCheck))
            {
                int cellInt1 = int.Parse(e.CellValue1.ToString());
                int cellInt2 = int.Parse(e.CellValue2.ToString());
                e.SortResult = cellInt1.CompareTo(cellInt2);
            }
            else //It's a string so there are values like int= value one value should fit into thie dgv like CR24 (string + int)
            {
                e.SortResult = String.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            }


            // Check for the best option to sort rows in case of a result equals to 0
            if (e.SortResult == 0 && e.Column.Name != dgv_summary.Columns[0].Name)
            {
                int cellInt1 = int.Parse(dgv_summary.Rows[e.RowIndex1].Cells[dgv_summary.Columns[0].Name].Value.ToString());
                int cellInt2 = int.Parse(dgv_summary.Rows[e.RowIndex2].Cells[dgv_summary.Columns[0].Name].Value.ToString());
                e.SortResult = cellInt1.CompareTo(cellInt2);
            }

            // Handled makes the grid use SortResult instead of its own comparison.
            e.Handled = true;
        }

        /// <summary>
        /// Builds the controls and wires every handler above. All three group checkboxes start
        /// checked, so each group begins governed only by VisibleSummaryCol. The grid forbids
        /// adding and deleting rows but lets the user reorder columns; reordering changes display
        /// order, not the indexes used here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExtraSummary));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            this.p_internalExtra = new QuameTix.TransparentPanel();
            this.label1 = new QuameTix.JalvirixLabel();
            this.b_export = new QuameTix.JalvirixButton();
            this.cb_viewExternal = new QuameTix.JalvirixCheckBox();
            this.cb_viewExtra = new QuameTix.JalvirixCheckBox();
            this.cb_viewInternal = new QuameTix.JalvirixCheckBox();
            this.l_misspoll = new QuameTix.JalvirixLabel();
            this.dgv_summary = new System.Windows.Forms.DataGridView();
            this.b_cancel = new QuameTix.JalvirixButton();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.p_internalExtra.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_summary)).BeginInit();
            this.SuspendLayout();
            // 
            // p_internalExtra
            // 
            resources.ApplyResources(this.p_internalExtra, "p_internalExtra");
            this.p_internalExtra.Controls.Add(this.label1);
            this.p_internalExtra.Controls.Add(this.b_export);
            this.p_internalExtra.Controls.Add(this.cb_viewExternal);
            this.p_internalExtra.Controls.Add(this.cb_viewExtra);
            this.p_internalExtra.Controls.Add(this.cb_viewInternal);
            this.p_internalExtra.Controls.Add(this.l_misspoll);
            this.p_internalExtra.Controls.Add(this.dgv_summary);
            this.p_internalExtra.Controls.Add(this.b_cancel);
            this.p_internalExtra.Name = "p_internalExtra";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            // 
            // b_export
            // 
            resources.ApplyResources(this.b_export, "b_export");
            this.b_export.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_export.Name = "b_export";
            this.b_export.Click += new System.EventHandler(this.b_export_Click);
            // 
            // cb_viewExternal
            // 
            resources.ApplyResources(this.cb_viewExternal, "cb_viewExternal");
            this.cb_viewExternal.Checked = true;
            this.cb_viewExternal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_viewExternal.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_viewExternal.Name = "cb_viewExternal";
            this.cb_viewExternal.CheckedChanged += new System.EventHandler(this.cb_viewExternal_CheckedChanged);
            // 
            // cb_viewExtra
            // 
            resources.ApplyResources(this.cb_viewExtra, "cb_viewExtra");
            this.cb_viewExtra.Checked = true;
            this.cb_viewExtra.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_viewExtra.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_viewExtra.Name = "cb_viewExtra";
            this.cb_viewExtra.CheckedChanged += new System.EventHandler(this.cb_viewExtra_CheckedChanged);
            // 
            // cb_viewInternal
            // 
            resources.ApplyResources(this.cb_viewInternal, "cb_viewInternal");
            this.cb_viewInternal.Checked = true;
            this.cb_viewInternal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_viewInternal.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_viewInternal.Name = "cb_viewInternal";
            this.cb_viewInternal.CheckedChanged += new System.EventHandler(this.cb_viewInternal_CheckedChanged);
            // 
            // l_misspoll
            // 
            resources.ApplyResources(this.l_misspoll, "l_misspoll");
            this.l_misspoll.ForeColor = System.Drawing.Color.Black;
            this.l_misspoll.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_misspoll.Name = "l_misspoll";
            // 
            // dgv_summary
            // 
            resources.ApplyResources(this.dgv_summary, "dgv_summary");
            this.dgv_summary.AllowUserToAddRows = false;
            this.dgv_summary.AllowUserToDeleteRows = false;
            this.dgv_summary.AllowUserToOrderColumns = true;
            this.dgv_summary.BackgroundColor = System.Drawing.Color.White;
            this.dgv_summary.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_summary.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_summary.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_summary.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle8;
            this.dgv_summary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_summary.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_summary.DefaultCellStyle = dataGridViewCellStyle9;
            this.dgv_summary.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_summary.EnableHeadersVisualStyles = false;
            this.dgv_summary.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_summary.Name = "dgv_summary";
            this.dgv_summary.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_summary.RowHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.dgv_summary.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_summary.RowTemplate.Height = 25;
            this.dgv_summary.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgv_summary_CellPainting);
            this.dgv_summary.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgv_summary_ColumnWidthChanged);
            this.dgv_summary.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dgv_summary_Scroll);
            this.dgv_summary.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dgv_summary_SortCompare);
            this.dgv_summary.Paint += new System.Windows.Forms.PaintEventHandler(this.dgv_summary_Paint);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewButtonColumn1
            // 
            this.dataGridViewButtonColumn1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewButtonColumn2
            // 
            this.dataGridViewButtonColumn2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            // 
            // frmExtraSummary
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.p_internalExtra);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "frmExtraSummary";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.Load += new System.EventHandler(this.frmExtraSummary_Load);
            this.p_internalExtra.ResumeLayout(false);
            this.p_internalExtra.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_summary)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Disposes the components container only on an explicit Dispose and only when it exists,
        /// then lets the base form release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn2;
        protected internal TransparentPanel p_internalExtra;
        /// <summary>
        /// The summary grid. Its column indexes follow the internal, external, extra order built at
        /// Load.
        /// </summary>
        public System.Windows.Forms.DataGridView dgv_summary;
        JalvirixButton b_cancel;
        JalvirixLabel l_misspoll;
        /// <summary>
        /// Each of the three group checkboxes toggles one group's index range through its
        /// CheckedChanged handler.
        /// </summary>
        JalvirixCheckBox cb_viewExternal;
        JalvirixCheckBox cb_viewExtra;
        JalvirixCheckBox cb_viewInternal;
        JalvirixButton b_export;
        JalvirixLabel label1;
    }
}
