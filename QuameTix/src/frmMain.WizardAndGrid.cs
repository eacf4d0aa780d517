using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using MetroFramework;
using MetroFramework.Forms;

namespace QuameTix
{
    /// <summary>
    /// Members frmMain's designer and pieces call and no other piece holds: the start page's
    /// wizard and discovery panels, the menu handlers, the signal grid's painting and mouse
    /// handlers and the Excel import.
    /// </summary>
    public partial class frmMain : MetroForm
    {
        /// <summary>
        /// State the window was last put in: 0 normal, 1 minimised, 2 maximised.
        /// </summary>
        private int isMaximized;

        /// <summary>
        /// Marks the program's main window (the one Program runs).
        /// </summary>
        public bool IsMainForm { get; set; }

        /// <summary>
        /// Name and version the window caption is made from.
        /// </summary>
        public string AppName { get; set; }

        #region START PAGE

        /// <summary>
        /// Redraws the window so the border style just set takes effect.
        /// </summary>
        private void ApplyBorderStyle()
        {
            Invalidate();
        }

        /// <summary>
        /// Validates the control being edited; false when its value is refused, so the caller
        /// leaves things as they are. A grid being edited ends its edit, then the focus goes to
        /// the main tabs, as when the user clicks elsewhere: the control left raises its
        /// Validating and Validated events (Mono's Validate does nothing, and a menu click leaves
        /// no control). The grid's edit is ended first because its edit box, removed as the edit
        /// ends, otherwise took the focus back into the grid's form.
        /// </summary>
        private bool ValidateActiveControl()
        {
            if (!ct_mainControlTab.CanFocus)
            {
                return Validate();
            }
            Control active = this;
            while (active is ContainerControl container && container.ActiveControl != null)
            {
                active = container.ActiveControl;
            }
            for (; active != null; active = active.Parent)
            {
                if (active is DataGridView grid && !grid.EndEdit())
                {
                    return false;
                }
            }
            ActiveControl = ct_mainControlTab;
            return ActiveControl == ct_mainControlTab;
        }

        /// <summary>
        /// Shows the template selector in the start page's right panel; the Next button creates
        /// the project of the selected template.
        /// </summary>
        private void LoadWizardForm()
        {
            if (_frmWizard == null || _frmWizard.IsDisposed)
            {
                _frmWizard = new frmGatewaySelector(gwApiManager) { TopLevel = false, FormBorderStyle = FormBorderStyle.None };
                _frmWizard.Size = new Size(splitContainerMain.Panel2.Size.Width, splitContainerMain.Panel2.Size.Height);
                _frmWizard.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                _frmWizard.EnableNextButton += EnableNextButton;
                _frmWizard.CreateProject += CreateProjectFromWizard;
                splitContainerMain.Panel2.Controls.Add(_frmWizard);
            }
            b_wizardNext.Enabled = false;
            // Mono keeps a hidden anchored button at its designed place when the panel grows, so it
            // is placed here at its designed margins from the panel's bottom right corner.
            b_wizardNext.Location = new Point(splitContainerMain.Panel2.ClientSize.Width - b_wizardNext.Width - 12, splitContainerMain.Panel2.ClientSize.Height - b_wizardNext.Height - 14);
            _frmWizard.Show();
            _frmWizard.BringToFront();
            b_wizardNext.BringToFront();
        }

        /// <summary>
        /// Shows the gateway discovery in the start page's right panel: to receive the project of
        /// a gateway, to update its firmware, or (shicpMode) to set its IP settings.
        /// </summary>
        private void LoadDiscoverForm(bool updateFirmware, bool shicpMode)
        {
            CloseFormDiscover();
            if (_mComm == null)
            {
                _mComm = new SelroTor.V6CommObject(true);
            }
            _frmDiscover = new frmDiscover(_mComm, updateFirmware, shicpMode) { TopLevel = false, FormBorderStyle = FormBorderStyle.None };
            _frmDiscover.Size = new Size(splitContainerMain.Panel2.Size.Width, splitContainerMain.Panel2.Size.Height);
            _frmDiscover.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _frmDiscover.CreateProject += CreateProjectFromDiscover;
            splitContainerMain.Panel2.Controls.Add(_frmDiscover);
            _frmDiscover.Show();
            _frmDiscover.BringToFront();
        }

        private void b_wizardNext_Click(object sender, EventArgs e)
        {
            if (_frmWizard == null || _frmWizard.IsDisposed || _frmWizard.IsCreating)
            {
                return;
            }
            _frmWizard.IsCreating = true;
            CreateProjectFromWizard(sender, e);
        }

        /// <summary>
        /// Creates a project from the template selected in the wizard (Next button or a double
        /// click on the template): its file in the templates folder beside the program is opened
        /// as a new, unsaved project of the template's platform.
        /// </summary>
        private void CreateProjectFromWizard(object sender, EventArgs e)
        {
            _frmWizard.Save();
            templateProjectPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\templates\\" + _frmWizard.TemplateName;
            b_wizardNext.Visible = false;
            ForceCreateNewProject(templateProjectPath, _frmWizard.Platform);
            if (!_frmWizard.IsDisposed)
            {
                _frmWizard.Close();
            }
        }

        /// <summary>
        /// Opens the project the discovery received from a gateway and saved (sender is its path;
        /// the arguments tell whether the gateway's external configuration changed and give the
        /// XBL it sent, which then updates the project).
        /// </summary>
        private void CreateProjectFromDiscover(object sender, MyEventArgs e)
        {
            string path = (string)sender;
            bool externalChanged = e.Args.Length > 0 && e.Args[0] is bool && (bool)e.Args[0];
            byte[] xblData = e.Args.Length > 1 ? e.Args[1] as byte[] : null;
            Invoke(new MethodInvoker(() =>
            {
                CloseFormDiscover();
                if (!LoadProject(path))
                {
                    return;
                }
                if (externalChanged && xblData != null)
                {
                    JalvirixXBL.UpdateProjectInfoFromXBL(xblData, ref mProject);
                    SaveConfiguration(null, false);
                    LoadProject(path);
                    NeedSave = false;
                }
            }));
        }

        /// <summary>
        /// Back from the start page to the project that is open.
        /// </summary>
        private void b_back_Click(object sender, EventArgs e)
        {
            b_back.Visible = false;
            l_started.Visible = true;
            ms_generalMenu.Visible = true;
            lINKBOXToolStripMenuItem_Click(sender, e);
        }

        private void b_back_MouseEnter(object sender, EventArgs e)
        {
            b_back.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.left, true);
        }

        private void b_back_MouseLeave(object sender, EventArgs e)
        {
            b_back.BackgroundImage = Properties.Resources.left;
        }

        #endregion START PAGE

        #region MENU

        /// <summary>
        /// New project from the menu: the start page with the template wizard.
        /// </summary>
        private void ts_newProject_Click(object sender, EventArgs e)
        {
            if (ct_mainControlTab.Visible)
            {
                lINKBOXToolStripMenuItem_Click(sender, e);
            }
            if (!ct_mainControlTab.Visible)
            {
                link_NewProject_LinkClicked(sender, null);
            }
        }

        /// <summary>
        /// Imports a project from a USB host file.
        /// </summary>
        private void ts_import_Click(object sender, EventArgs e)
        {
            LoadProjectFromUSBHost();
        }

        /// <summary>
        /// Exports the project to a USB host file (the file Project > Import reads), by the USB
        /// host settings form's export.
        /// </summary>
        private void ts_exportUSBHost_Click(object sender, EventArgs e)
        {
            using (frmUSBSettings usbSettings = new frmUSBSettings(mProject.UsbConfig, saveProjectPath, saveFileName, mProject, appMode))
            {
                usbSettings.b_export_Click(sender, e);
            }
        }

        private void ts_close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void englishToolStripMenuItem_Click(object sender, EventArgs e) { ChangeLanguage("en"); }
        private void españolToolStripMenuItem_Click(object sender, EventArgs e) { ChangeLanguage("es"); }
        private void chineseToolStripMenuItem_Click(object sender, EventArgs e) { ChangeLanguage("zh"); }
        private void rusoToolStripMenuItem_Click(object sender, EventArgs e) { ChangeLanguage("ru"); }
        private void francesToolStripMenuItem_Click(object sender, EventArgs e) { ChangeLanguage("fr"); }
        private void alemanToolStripMenuItem_Click(object sender, EventArgs e) { ChangeLanguage("de"); }
        private void polacoToolStripMenuItem_Click(object sender, EventArgs e) { ChangeLanguage("pl"); }
        private void arabBoolStripMenuItem1_Click(object sender, EventArgs e) { ChangeLanguage("ar"); }
        private void japaneseToolStripMenuItem_Click(object sender, EventArgs e) { ChangeLanguage("ja"); }
        private void italianoToolStripMenuItem_Click(object sender, EventArgs e) { ChangeLanguage("it"); }

        #endregion MENU

        #region SIGNALS GRID

        /// <summary>
        /// A double click on an editable cell starts editing it.
        /// </summary>
        private void dgv_signals_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || dgv_signals[e.ColumnIndex, e.RowIndex].ReadOnly)
            {
                return;
            }
            dgv_signals.BeginEdit(true);
        }

        /// <summary>
        /// An editable combo box cell opens for editing as soon as it is entered, so one click
        /// shows its list.
        /// </summary>
        private void dgv_signals_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewCell cell = dgv_signals[e.ColumnIndex, e.RowIndex];
            if (cell is DataGridViewComboBoxCell && !cell.ReadOnly && dgv_signals.SelectedCells.Count <= 1)
            {
                dgv_signals.BeginEdit(false);
            }
        }

        /// <summary>
        /// Keeps the selection as it was before a click on one of its cells: a click on one of
        /// several selected check boxes (or value cells) then sets all of them
        /// (dgv_signals_CellContentClick), which clears the snapshot again.
        /// </summary>
        private void dgv_signals_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.ColumnIndex >= 0 && dgv_signals[e.ColumnIndex, e.RowIndex].Selected)
            {
                selected = dgv_signals.SelectedCells;
            }
            else
            {
                selected = null;
            }
        }

        /// <summary>
        /// Shows the tooltip of the column header or cell under the mouse (the grid's own cell
        /// tooltips are off).
        /// </summary>
        private void dgv_signals_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.ColumnIndex >= dgv_signals.Columns.Count || e.RowIndex >= dgv_signals.Rows.Count)
            {
                return;
            }
            string text = e.RowIndex < 0 ? dgv_signals.Columns[e.ColumnIndex].ToolTipText : dgv_signals[e.ColumnIndex, e.RowIndex].ToolTipText;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            Rectangle cell = dgv_signals.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            tt_signals.Show(text, dgv_signals, cell.X + cell.Width / 2, cell.Bottom, 5000);
        }

        private void dgv_signals_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            tt_signals.Hide(dgv_signals);
        }

        /// <summary>
        /// Column headers are twice their height (set when the window loads): each header is
        /// painted in the lower half, and dgv_signals_Paint writes the protocol names over the
        /// upper half.
        /// </summary>
        private void dgv_signals_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex != -1 || e.ColumnIndex < 0)
            {
                return;
            }
            Rectangle lower = e.CellBounds;
            lower.Y += e.CellBounds.Height / 2;
            lower.Height = e.CellBounds.Height - e.CellBounds.Height / 2;
            e.PaintBackground(e.CellBounds, false);
            e.PaintContent(lower);
            e.Handled = true;
        }

        /// <summary>
        /// Writes the internal and external protocol names over the upper half of the headers of
        /// their columns.
        /// </summary>
        private void dgv_signals_Paint(object sender, PaintEventArgs e)
        {
            if (mProject == null || mProject.mInternal == null || mProject.mExternal == null)
            {
                return;
            }
            int internalCount = mProject.mInternal.GetInternalCols().Count;
            int externalCount = mProject.mExternal.GetExternalCols().Count;
            PaintColumnGroup(e.Graphics, 0, internalCount, mProject.GetInternalTabName());
            PaintColumnGroup(e.Graphics, internalCount, internalCount + externalCount, mProject.GetExternalTabName());
        }

        private void PaintColumnGroup(Graphics graphics, int first, int end, string title)
        {
            Rectangle group = Rectangle.Empty;
            for (int i = first; i < end && i < dgv_signals.Columns.Count; i++)
            {
                if (!dgv_signals.Columns[i].Visible)
                {
                    continue;
                }
                Rectangle header = dgv_signals.GetCellDisplayRectangle(i, -1, true);
                if (header.Width == 0)
                {
                    continue;
                }
                group = group.IsEmpty ? header : Rectangle.Union(group, header);
            }
            if (group.IsEmpty)
            {
                return;
            }
            group.Height = dgv_signals.ColumnHeadersHeight / 2;
            using (SolidBrush back = new SolidBrush(dgv_signals.ColumnHeadersDefaultCellStyle.BackColor))
            using (Pen line = new Pen(dgv_signals.GridColor))
            {
                graphics.FillRectangle(back, group);
                graphics.DrawRectangle(line, group.X, group.Y, group.Width - 1, group.Height - 1);
            }
            TextRenderer.DrawText(graphics, title, dgv_signals.ColumnHeadersDefaultCellStyle.Font ?? dgv_signals.Font, group,
                dgv_signals.ColumnHeadersDefaultCellStyle.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        /// <summary>
        /// The protocol names span several columns, so the upper half of the headers is drawn
        /// again when the columns move or change width; a width the user sets is kept in the
        /// project's column layout.
        /// </summary>
        private void dgv_signals_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (e.Column != null && e.Column.DataGridView == dgv_signals && mProject != null && internalColumns != null)
            {
                SaveColumnsConfiguration();
            }
            InvalidateColumnGroups();
        }

        private void dgv_signals_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                InvalidateColumnGroups();
            }
        }

        private void InvalidateColumnGroups()
        {
            Rectangle headers = dgv_signals.DisplayRectangle;
            headers.Height = dgv_signals.ColumnHeadersHeight / 2;
            dgv_signals.Invalidate(headers);
        }

        /// <summary>
        /// A choice in a grid combo box is committed at once, so the cell holds it while the
        /// list is still open.
        /// </summary>
        private void DataGridComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (dgv_signals.IsCurrentCellDirty)
            {
                dgv_signals.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Imports the signals of an Excel file exported for the same protocol pair (frmExport):
        /// they replace the project's signals or are added to them, and the conversions of the
        /// file replace the project's.
        /// </summary>
        private void b_import_Click(object sender, EventArgs e)
        {
            if (mProject == null || !ValidateActiveControl())
            {
                return;
            }
            string path = FileUtils.OpenFileDialog(IntesisPaths.PathSaveProject, FileUtils.EDialogFilter.Excel, "Open file");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }

            string message = ImportSignalsFromExcel(path);
            if (!string.IsNullOrEmpty(message))
            {
                MetroMessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            dgv_signals.Focus();
        }

        /// <summary>
        /// Returns the text to show when the file cannot be imported or some of its rows were
        /// left out, or null.
        /// </summary>
        private string ImportSignalsFromExcel(string path)
        {
            ExcelParserError error;
            string internalName = "";
            string externalName = "";
            if (!ExcelParser.GetProtocolsFromHeader(path, out error, ref internalName, ref externalName))
            {
                return Properties.Resources.error_excel_fileHeader;
            }
            if (internalName != ProtocolUtils.GetProtocolName(mProject._internalProtocol) || externalName != ProtocolUtils.GetProtocolName(mProject._externalProtocol))
            {
                return string.Format(Properties.Resources.message_importExcelProtocols, internalName, externalName);
            }

            ExcelParser parser = new ExcelParser(path, mProject);
            List<DataGridViewColumn> cols;
            List<DataGridViewRow> rows;
            if (!parser.Parse(out error, out cols, out rows))
            {
                return error == ExcelParserError.VERSION ? Properties.Resources.message_importExcelVersion : Properties.Resources.error_excel_specificWorksheet;
            }

            // Each row is checked by the project; a failing row is left out and reported with its
            // sheet row (the data starts at row 8, under the column titles) and the check's error.
            List<string> rowErrors = new List<string>();
            for (int i = rows.Count - 1; i >= 0; i--)
            {
                RowValidation validation;
                string rowError;
                if (!parser.CheckRowIntegrity(rows[i], out validation, out rowError))
                {
                    rowErrors.Insert(0, string.Format(Properties.Resources.error_excel_sheet, i + 8) + " " + rowError);
                    rows.RemoveAt(i);
                }
            }
            string rowsMessage = rowErrors.Count > 0 ? string.Join(Environment.NewLine, rowErrors) : null;
            if (rows.Count == 0 && rowsMessage != null)
            {
                return rowsMessage;
            }

            DialogResult answer = MetroMessageBox.Show(this, Properties.Resources.message_importExcelMode, "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Cancel)
            {
                return null;
            }

            Cursor.Current = Cursors.WaitCursor;
            List<Conversion> conversions;
            if (mProject.ConversionsEnabled() && parser.ExcelImportConversions(out conversions) && conversions.Count > 0)
            {
                mProject.mFilters = conversions.Where(x => x.Type == ConversionType.FILTER).ToList();
                mProject.mOperations = conversions.Where(x => x.Type != ConversionType.FILTER).ToList();
                mProject.UpdateConversionIndexes();
            }
            mProject.PopulateProjectFromExcelRows(rows, answer == DialogResult.Yes ? ImportExcelMode.REPLACE : ImportExcelMode.ADD);
            Cursor.Current = Cursors.Default;

            UpdateSignalsGridView("", EventArgs.Empty);
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab, true);
            return rowsMessage;
        }

        #endregion SIGNALS GRID
    }
}
