/*
 * Dialog that lists templates fetched from a template server for one internal and external
 * protocol pair, lets the user filter them by manufacturer and model text, and downloads the
 * chosen one. Load fetches both the manufacturer and template lists, fills the combo box and grid,
 * and closes the form if either request fails. Grid rows are built in the same order as
 * _allTemplatesList, and filtering and selection both rely on row position matching list position.
 * Save downloads into the temp folder and exposes FilePath and Manufacturer with DialogResult.OK;
 * export asks for a location and leaves the form open.
 */
using QuameTix.Common;
using QuameTix.JalvirixUtils;
using MetroFramework;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmTemplateExplorer : MetroForm
    {
        /// <summary>
        /// Both protocols are handed to TemplateServer and also choose the not-found message and
        /// the save dialog filter.
        /// </summary>
        private Internal_Protocol       _intProtocol;
        private External_Protocol       _extProtocol;
        private TemplateServer          _tempServer;
        /// <summary>
        /// The combo box lists these after its one designer item, so combo index minus one is an
        /// index into this list.
        /// </summary>
        private List<ManufacturerApiListModel>  _allManufctList;
        /// <summary>
        /// Row i of dgv_templates is built from element i, so this list is the lookup for selected
        /// and filtered rows.
        /// </summary>
        private List<TemplateApiListModel>      _allTemplatesList;

        /// <summary>
        /// Set only by a successful Save: the path of the downloaded temp file and the manufacturer
        /// name from the selected row.
        /// </summary>
        public string FilePath { get; set; }
        public string Manufacturer { get; set; }

        public frmTemplateExplorer(Internal_Protocol intProtocol, External_Protocol extProtocol)
        {
            this.Owner      = Program.GetMainForm();
            _intProtocol    = intProtocol;
            _extProtocol    = extProtocol;
            _tempServer     = new TemplateServer(_intProtocol, _extProtocol);
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// Setter for Custom Tool Tips.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_mbmTemplates.SetToolTip(b_save,          QuameTix.Properties.Resources.tooltip_tmplt_b_save);
            tt_mbmTemplates.SetToolTip(b_cancel,        QuameTix.Properties.Resources.tooltip_b_cancel);
            tt_mbmTemplates.SetToolTip(b_exportToFile,  QuameTix.Properties.Resources.tooltip_tmplt_b_exportToFile);
        }

        /// <summary>
        /// Dialog Loaded.
        /// Load default values, fill selectors and connect to server
        /// to get the list of available manufacturers and templates
        /// </summary>
        private void frmTemplateExplorer_Load(object sender, EventArgs e)
        {
            TabOrderManager tt_manager = new TabOrderManager(this);
            tt_manager.SetTabOrder();

            SetCustomTooltips();

            // Fix for #14994 - DataGridView selection Colors (unfocus and keyboard)
            dgv_templates.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_templates.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

            _allManufctList     = new List<ManufacturerApiListModel>();
            _allTemplatesList   = new List<TemplateApiListModel>();

            ServerError manufErr;
            ServerError templErr;

            // Both requests are made before any error check; the form needs both lists to work.
            _allManufctList     = _tempServer.GetManufacturersList(out manufErr);
            _allTemplatesList   = _tempServer.GetTemplatesList(out templErr);
            if ((manufErr != ServerError.NO_ERROR) || (templErr != ServerError.NO_ERROR))
            {
                string error = "";
                // The message is picked from templErr alone: when only the manufacturer request
                // failed, templErr is NO_ERROR and the default branch shows the connection error.
                switch (templErr)
                {
                    case ServerError.ERROR_CONNECTING:
                        error = Properties.Resources.mbmTemplatesServer_errorConn;
                        break;
                    case ServerError.ERROR_NOTFOUND:
                        // For an external protocol other than MBM or MBUS, error stays empty, so
                        // no message is shown but the form still closes.
                        switch (_extProtocol)
                        {
                            case External_Protocol.MBM:
                                error = Properties.Resources.mbmTemplatesServer_notFound;
                                break;
                            case External_Protocol.MBUS:
                                error = Properties.Resources.mbusTemplatesServer_notFound;
                                break;
                        }
                        break;
                    default:
                        error = Properties.Resources.mbmTemplatesServer_errorConn;
                        break;
                }
                if (!string.IsNullOrEmpty(error))
                {
                    MetroMessageBox.Show(this, error, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // Closing from Load ends the dialog with Cancel before the user can use it.
                this.DialogResult = DialogResult.Cancel;
                Close();
                return;
            }
            foreach (ManufacturerApiListModel item in _allManufctList)
            {
                cb_manufacturers.Items.Add(item.name);
            }
            PopulateTemplates(_allTemplatesList);
            // Selecting index 0, the designer item, raises SelectedIndexChanged, which runs
            // ApplyFilter with -1 so no manufacturer filter applies.
            cb_manufacturers.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills the Templates DataGridView with all the available templates
        /// </summary>
        private void PopulateTemplates(List<TemplateApiListModel> templList)
        {
            // Clearing first keeps row positions equal to list positions, which CreateTemplateRow
            // records in the first cell.
            dgv_templates.Rows.Clear();
            foreach (TemplateApiListModel item in templList)
            {
                dgv_templates.Rows.Add(CreateTemplateRow(item));
            }
        }
        /// <summary>
        /// Create a row for the Templates Datagridview from Template Item.
        /// </summary>
        private DataGridViewRow CreateTemplateRow(TemplateApiListModel tmpItem)
        {
            DataGridViewRow row     = new DataGridViewRow();
            Version modelVersion    = new Version(tmpItem.model.version);
            Version templVersion    = new Version(tmpItem.version);
            // Rows.Count is read before this row is added, so the first cell holds the row's
            // 0-based position: 0 for the first template, 1 for the next; b_save_Click parses it
            // back to index _allTemplatesList.
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = dgv_templates.Rows.Count });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = tmpItem.manufacturer.name });
            // Model major and minor are joined with no separator: model X with version 2.3 shows
            // as X-23, while template version 1.4 shows as V 1.4.
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = tmpItem.model.name + "-" + modelVersion.Major.ToString() + modelVersion.Minor });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = "V " + templVersion.Major.ToString() + "." + templVersion.Minor.ToString() });
            return row;
        }

        /// <summary>
        /// Close dialog without saving.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// Save and download the Template.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            // Check if valid selection in DataGridView
            if ((dgv_templates.SelectedRows.Count > 0) && (dgv_templates.SelectedRows[0].Visible))
            {
                // A non-empty outputPath makes SaveTemplateFile skip the save dialog and write
                // temp.tmplt inside the temp folder.
                string outputPath   = Path.Combine(new string[] { Path.GetTempPath() });
                // The stored position, not the visible order, selects the template, so hidden rows
                // do not shift the lookup.
                int id              = int.Parse(dgv_templates.SelectedRows[0].Cells[0].Value.ToString());
                if (!this.SaveTemplateFile(_allTemplatesList[id], ref outputPath))
                {
                    // If the download failed or was cancelled the dialog stays open and FilePath
                    // keeps its old value.
                    return;
                }
                this.FilePath       = outputPath;
                this.Manufacturer   = dgv_templates.SelectedRows[0].Cells[1].Value.ToString();
                this.DialogResult   = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Manufacturer filter change.
        /// </summary>
        private void cb_manufacturers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the single item added in the designer from resources, so subtracting one
            // gives -1 for it and an _allManufctList index for each server manufacturer, in the
            // order Load added them.
            ApplyFilter(cb_manufacturers.SelectedIndex - 1, tb_modelName.Text);
        }
        /// <summary>
        /// Apply Filters to the Templates List.
        /// </summary>
        private void ApplyFilter(int manufacturerIndex, string modelString)
        {
            string manufSlug;
            // Check manufacuter filter
            if (manufacturerIndex == -1)
            {
                // An empty slug turns the manufacturer test below off.
                manufSlug = "";
            }
            else
            {
                manufSlug   = _allManufctList[manufacturerIndex].slug;
            }
            // Check model filter and hide rows that don't pass the filtering
            for (int i = 0; i < _allTemplatesList.Count; i++)
            {
                // Check if item match PASS both types of filtering
                if ((manufSlug == "") || (_allTemplatesList[i].manufacturer.slug == manufSlug))
                {
                    // Case-insensitive substring test on FullName; an empty text box matches every
                    // model.
                    if (_allTemplatesList[i].model.FullName.ToUpper().Contains(modelString.ToUpper()))
                    {
                        dgv_templates.Rows[i].Visible = true;
                    }
                    else
                    {
                        dgv_templates.Rows[i].Visible = false;
                    }
                }
                else
                {
                    dgv_templates.Rows[i].Visible = false;
                }
            }
        }

        /// <summary>
        /// Model Text Name Changed.
        /// </summary>
        private void tb_modelName_TextChanged(object sender, EventArgs e)
        {
            // Same call as the combo box handler, so either change re-evaluates both filters over
            // every row.
            ApplyFilter(cb_manufacturers.SelectedIndex - 1, tb_modelName.Text);
        }

        /// <summary>
        /// Export to file.
        /// Download the Template and save it to the said location.
        /// </summary>
        private void b_exportToFile_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selected row that is still visible after filtering.
            if ((dgv_templates.SelectedRows.Count > 0) && (dgv_templates.SelectedRows[0].Visible))
            {
                string outputPath = "";
                // An empty outputPath makes SaveTemplateFile show a save dialog; the result is
                // ignored and the form stays open either way.
                this.SaveTemplateFile(_allTemplatesList[dgv_templates.SelectedRows[0].Index], ref outputPath);
            }
        }

        /// <summary>
        /// Save the Template File (give directory location) and save, or...
        /// ...download to TMP folder and return the location.
        /// </summary>
        private bool SaveTemplateFile(TemplateApiListModel template, ref string outputPath)
        {
            frmDownloadUpdateDlg dlgDownload;
            // Two modes: a non-empty path is treated as a folder and temp.tmplt is appended to it;
            // an empty path means the user picks the file.
            if (outputPath != "")
            {
                outputPath += "\\temp.tmplt";
            }
            else
            {
                outputPath = "";
                string dlgFilter = "";
                // The filter depends on the protocol pair; any pair not listed, such as MBM with
                // MBS, leaves it empty.
                switch (_extProtocol)
                {
                    case External_Protocol.MBM:
                        switch (_intProtocol)
                        {
                            case Internal_Protocol.BACNET:   dlgFilter=FileUtils.GetFilter(FileUtils.EDialogFilter.BacMbmTemplate); break;
                            case Internal_Protocol.KNX:      dlgFilter=FileUtils.GetFilter(FileUtils.EDialogFilter.MbsKnxTemplate); break;
                        }
                        break;
                    case External_Protocol.MBUS:
                        switch (_intProtocol)
                        {
                            case Internal_Protocol.BACNET:   dlgFilter=FileUtils.GetFilter(FileUtils.EDialogFilter.BacMbusTemplate); break;
                            case Internal_Protocol.KNX:      dlgFilter=FileUtils.GetFilter(FileUtils.EDialogFilter.KnxMbusTemplate); break;
                            case Internal_Protocol.MBS:      dlgFilter=FileUtils.GetFilter(FileUtils.EDialogFilter.MbsMbusTemplate); break;
                        }
                        break;
                }
                // Get full file path of requested file, with proper extension
                string returnPath = FileUtils.SaveFileDialog("", dlgFilter, "Save file", template.manufacturer.name + " - " + template.model.name);
                // An empty return means the dialog was dismissed, and false is returned before any
                // download starts.
                if (!string.IsNullOrEmpty(returnPath))
                {
                    outputPath  = returnPath;
                }
                else
                {
                    return false;
                }
            }
            // The download runs in its own modal dialog; only DialogResult.OK counts as success,
            // and a TargetInvocationException while showing it is logged and reported as false.
            dlgDownload     = new frmDownloadUpdateDlg(template.file, false, outputPath);
            try
            {
                dlgDownload.StartPosition = FormStartPosition.CenterParent;
                dlgDownload.ShowDialog();
                // If DialogResult = Abort, there was a connection error.
                if (dlgDownload.DialogResult == DialogResult.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (TargetInvocationException tie)
            {
                SessionLog.WriteError("Error on load download dialog", tie);
                return false;
            }
        }

    }
}
