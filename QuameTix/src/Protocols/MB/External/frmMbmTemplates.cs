/*
 * Loads a Modbus device template chosen either from a local file dialog or from a template
 * explorer, and shows its objects in a grid for review. Each load clears the grid and fills it
 * with the columns and rows the template produces, on the one template object created in the
 * constructor. Painting is split in two: Paint draws the internal and external group bands in the
 * upper half of the doubled header, and CellPainting draws each column title in the lower half.
 * Scroll and width changes invalidate that upper half. On Save, the device name is checked against
 * the existing devices, and the grid's enabled flags, object names and import option are written
 * back into the template.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using QuameTix.Projects;
using MetroFramework.Forms;
using MetroFramework;

#endregion

namespace QuameTix.Protocols.MB.External
{
    /// <summary>
    /// Modal dialog that loads one Modbus device template, previews its objects in a two-row header
    /// grid, and hands back the edited template through InitializedTemplate when it closes with OK.
    /// </summary>
    public class frmMbmTemplates : MetroForm
    {

        //Constructor
        public frmMbmTemplates(IntesisProject project, List<MbmDevice> devicesList, Internal_Protocol internalProtocol)
        {
            // Owner is set before InitializeComponent so the dialog is parented to the main form
            // from the start.
            Owner = Program.GetMainForm();
            _mProject = project;
            // The template is created once and never replaced. Every later load calls Load on this
            // same object, so state from an earlier load can remain if a later load fails.
            _template = new ModbusTemplate();
            _MBMdevicesList = devicesList;
            _internalProtocol = internalProtocol;
            InitializeComponent();
            // Name is assigned inside InitializeComponent, so this call must stay after it to
            // report the form's real name.
            JalvirixAnalytics.TrackScreen(Name);
        }
        /// <summary>
        /// The caller reads this after the dialog closes. On Cancel it can still be a template that
        /// was loaded or edited but not accepted.
        /// </summary>
        public ModbusTemplate InitializedTemplate
        {
            get
            {
                return _template;
            }
        }



        private void frmMBMTemplates_Load(object sender, EventArgs e)
        {
            // Runs before the grid changes below, on the controls InitializeComponent created.
            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();

            // DoubleBuffered is not public on DataGridView, so it is set through reflection.
            // Without it, the header band drawn in the Paint handler flickers on every repaint.
            dgv_objects.GetType().
            GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(dgv_objects, true, null);

            // Resizing is disabled so the doubled height stays fixed. Both halves are computed
            // from ColumnHeadersHeight / 2.
            dgv_objects.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // The header is doubled so the top half can hold the group band drawn in
            // dgv_objects_Paint. The bottom half holds each column's own header, drawn in
            // CellPainting. For example, a 23 px header becomes 46 px, giving a 23 px band and 23
            // px titles.
            dgv_objects.ColumnHeadersHeight = dgv_objects.ColumnHeadersHeight * 2;

            // Both styles get the same selection colour. The rows style takes precedence over the
            // default style for data rows, so setting only one could leave the other colour
            // showing.
            dgv_objects.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_objects.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

            // These calls run after InitializeComponent, so they replace the resource tooltips the
            // designer set on the same six controls.
            SetCustomTooltips();
        }
        private void SetCustomTooltips()
        {
            // Each SetToolTip replaces any tooltip already on that control, and leaves other
            // controls untouched.
            tt_mbmTemplates.SetToolTip(b_save, QuameTix.Properties.Resources.tooltip_b_save);
            tt_mbmTemplates.SetToolTip(b_cancel, QuameTix.Properties.Resources.tooltip_b_cancel);
            tt_mbmTemplates.SetToolTip(b_browse, QuameTix.Properties.Resources.tooltip_mbm_b_browse);
            tt_mbmTemplates.SetToolTip(b_download, QuameTix.Properties.Resources.tooltip_mbm_b_download);
            tt_mbmTemplates.SetToolTip(cb_importDisabled, QuameTix.Properties.Resources.tooltip_mbm_cb_importDisabled);
            tt_mbmTemplates.SetToolTip(tb_devName, QuameTix.Properties.Resources.tooltip_mbm_tb_devName);
        }

        private void b_browse_Click(object sender, EventArgs e)
        {
            string selectedFile;

            // Only Internal_Protocol.BACNET and Internal_Protocol.KNX get their own filter. In
            // each case the first filter entry is the one preselected when the dialog opens.
            CustomOpenTemplateFile fileDialog = new CustomOpenTemplateFile();
            // For any other protocol value, the extension and filter are left at the dialog's
            // defaults.
            switch (_internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    fileDialog.Extension = "knxmbm;bacmbm";
                    fileDialog.FileDlgFilter = "Modbus Device Template (*.knxmbm,*.knxmbr)|*.knxmbm;*.knxmbr|Modbus Device Template (*.bacmbm)|*.bacmbm";
                    break;
                case Internal_Protocol.KNX:
                    fileDialog.Extension = "bacmbm;knxmbm";
                    fileDialog.FileDlgFilter = "Modbus Device Template (*.bacmbm)|*.bacmbm|Modbus Device Template (*.knxmbm,*.knxmbr)|*.knxmbm;*.knxmbr";
                    break;
            }

            fileDialog.FileDlgCaption = "Please, select a Modbus device template";
            fileDialog.FileDlgDefaultViewMode = Win32Types.FolderViewMode.List;

            // The dialog always opens at the drive root and does not remember the last folder.
            fileDialog.FileDlgInitialDirectory = "C:";

            // Passing this form as owner keeps the file dialog modal to this dialog.
            if (fileDialog.ShowDialog(this) == DialogResult.OK)
            {
                selectedFile = fileDialog.MSDialog.FileName;
            }
            else
            {
                // On cancel the current grid, labels and template are left as they were.
                return;
            }

            // The grid is cleared first because LoadTemplate appends columns and rows to whatever
            // is already there.
            dgv_objects.Columns.Clear();
            dgv_objects.Rows.Clear();
            
            // Local files carry no manufacturer, so an empty one is passed. The explorer path
            // passes its own manufacturer.
            LoadTemplate(selectedFile,"");
        }

        private void LoadTemplate(string filePath, string manufacturer = "")
        {
            // The initial value is overwritten by the out parameter. The error code is not
            // inspected here; any failure shows the same message.
            ModbusTemplateError templateError = ModbusTemplateError.LOAD;
            // On a load failure, ShowControls(false) blanks the name and labels and disables Save.
            // A half-loaded template therefore cannot be accepted.
            if (!_template.Load(filePath, _internalProtocol, out templateError, true, manufacturer))
            {
                MetroMessageBox.Show(this, Resources.error_openTemplate, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ShowControls(false);
                return;
            }

            List<DataGridViewColumn> columnsList = null;
            // columnsList starts as null and is passed by ref, so the Count check below depends on
            // PopulateTemplateColumns always assigning a list.
            _template.PopulateTemplateColumns(ref columnsList, out templateError);

            // A template with no columns is treated as a load failure.
            if (columnsList.Count == 0)
            {
                MetroMessageBox.Show(this, Resources.error_openTemplate, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ShowControls(false);
                return;
            }
            
            List<DataGridViewRow> rowsList = null;
            // Unlike columns, an empty row list is accepted. The grid then shows headers only, and
            // Save stays enabled.
            _template.PopulateTemplateTable(ref rowsList, out templateError);

            foreach (DataGridViewColumn column in columnsList)
            {
                // Columns go in the order returned and the grid was cleared first, so each
                // column's Index equals its position in columnsList. IsVisibleCol relies on that
                // mapping.
                dgv_objects.Columns.Add(column);
            	// Index is assigned only once the column has been added to the grid, so visibility
            	// is set after Add.
            	column.Visible = IsVisibleCol(column.Index);
                if (column.Index != 1) // only the enabled column is editable
                    column.ReadOnly = true;
            }
            foreach (DataGridViewRow row in rowsList)
            {
                // Rows are added only after all columns exist, so each row's cells line up with
                // the columns just added.
                dgv_objects.Rows.Add(row);
            }

            ShowControls(true);
            // The text box starts with the template's own name. b_save_Click compares whatever it
            // holds against the existing devices.
            tb_devName.Text = _template.MBMDevice.Name;
            l_templateManufacturer.Text = _template.MBMDevice.Manufacturer;
            l_templateAuthor.Text = JalvirixOem.GetManufacturerName(_template.AuthorOEM);
            // The flag is reset on each load because ModifyNameObj sets it by reference.
            askTruncateName = false;
        }

        /// <summary>
        /// Pass true after a successful load, or false to fall back to the empty-table label.
        /// </summary>
        private void ShowControls(Boolean visible)
        {
            p_devInfo.Visible = visible;
            dgv_objects.Visible = visible;
            l_emptyTable.Visible = !visible;
            
            cb_importDisabled.Visible = visible;
            // Save follows visibility, so it is enabled only after LoadTemplate completes.
            b_save.Enabled = visible;
            
            if (!visible)
            {
                tb_devName.Text = "";
                l_templateManufacturer.Text = "";
                l_templateAuthor.Text = "";
            }
        }

        private void b_download_Click(object sender, EventArgs e)
        {
            // The using block disposes the explorer after its FilePath and Manufacturer have been
            // read.
            using (frmTemplateExplorer frm = new frmTemplateExplorer(_internalProtocol, External_Protocol.MBM))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                // A template is loaded only when the explorer closes with OK. Otherwise the
                // current preview is kept.
                if (frm.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Clearing happens only on OK, so cancelling the explorer leaves the current
                    // preview intact.
                    dgv_objects.Columns.Clear();
                    dgv_objects.Rows.Clear();

                    LoadTemplate(frm.FilePath, frm.Manufacturer);
                }
            }
        }

        /// <summary>
        /// Grid columns are the internal columns followed by the external ones. For example, with 5
        /// internal columns, grid index 7 maps to external column 2.
        /// </summary>
        private bool IsVisibleCol(int index)
        {
            // The internal column count is read from the project on every call. It must match the
            // number of internal columns the template placed first.
            if (index < _mProject.mInternal.GetInternalCols().Count)
                return _template.InternalVisibleColumn(index);
            else
            {
                index -= _mProject.mInternal.GetInternalCols().Count;
                return _template.ExternalVisibleColumn(index);
            }
        }

        private void dgv_objects_Paint(object sender, PaintEventArgs e)
        {
            // Both group titles are read from the project on every repaint.
            var internalTabName = _mProject.GetInternalTabName();
            var externalTabName = _mProject.GetExternalTabName();
            // Before any template is loaded the grid has no columns, and nothing is drawn.
            if (dgv_objects.ColumnCount > 0)
            {
                // Uses the first visible column at index 3 or later. GetFirstColumnVisible falls
                // back to 0 when none is visible.
                var firstInternalCol = GetFirstColumnVisible(3);
                // Row index -1 addresses the header cell. With cutOverflow set to true, the
                // rectangle is clipped to the visible part of the column.
                Rectangle r1 = dgv_objects.GetCellDisplayRectangle(firstInternalCol, -1, true);
                int sw1 = 0;
                // The band grows by every visible column after the first, up to the internal
                // header count. For example, with 5 internal headers and visible columns 3 and 4
                // at 80 and 60 px, r1 is 80 px, sw1 is 60, and the final width is 139.
                for (var i = firstInternalCol + 1; i < _mProject.GetInternalColumnHeaders().Count; i++)
                {
                    if (dgv_objects.Columns[i].Visible)
                        sw1 += dgv_objects.GetCellDisplayRectangle(i, -1, true).Width;
                }
                // GetCellDisplayRectangle returns an empty rectangle for a column that is not on
                // screen. An X of 0 is moved past the row headers when they are shown. The
                // following 1 px nudges keep the fill off the grid's outer border.
                if (r1.X == 0)
                {
                    if (dgv_objects.RowHeadersVisible)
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

                r1.Width = r1.Width + sw1 - 1;
                // The band takes the upper half of the header, less 2 px so the cell borders
                // remain visible.
                r1.Height = dgv_objects.ColumnHeadersHeight / 2 - 2;
                // The same dark fill is used for both bands, so only their titles tell them apart.
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.ControlDark), r1);
                StringFormat format1 = new StringFormat();
                format1.Alignment = StringAlignment.Center;
                format1.LineAlignment = StringAlignment.Center;
                format1.Trimming = StringTrimming.EllipsisWord;
                format1.FormatFlags = StringFormatFlags.LineLimit;
                // Centred text with word-ellipsis trimming keeps a long group title within the
                // band instead of spilling past it.
                e.Graphics.DrawString(internalTabName, dgv_objects.ColumnHeadersDefaultCellStyle.Font, new SolidBrush(dgv_objects.ColumnHeadersDefaultCellStyle.ForeColor), r1, format1);


                //EXTERNAL

                var firstExternalCol = GetFirstColumnVisible(_mProject.GetInternalColumnHeaders().Count);
                // The external band starts at the first visible column at or after the internal
                // header count.
                Rectangle r = dgv_objects.GetCellDisplayRectangle(firstExternalCol, -1, true);
                int sw = 0;
                int lastCol;
                // When conversions are enabled, the last column is left out of the external band's
                // width.
                if (_mProject.ConversionsEnabled())
                    lastCol = dgv_objects.Columns.Count - 1;
                else
                    lastCol = dgv_objects.Columns.Count;

                // For example, with 12 columns and conversions enabled, lastCol is 11, so column
                // 11's width is not added.
                for (int i = firstExternalCol + 1; i < lastCol; i++)
                {

                    if (dgv_objects.Columns[i].Visible)
                    {
                        sw += dgv_objects.GetCellDisplayRectangle(i, -1, true).Width;
                    }
                }
                r.Width = r.Width + sw;
                // Unlike r1, the height here comes from the header cell's own rectangle, halved
                // and reduced by 2 px. The Y and X nudges applied to r1 are not applied to r.
                r.Height = r.Height / 2 - 2;
                // A zero width means no external column is on screen, so nothing is drawn.
                if (r.Width == 0)
                    return;
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.ControlDark), r);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisWord;
                format.FormatFlags = StringFormatFlags.LineLimit;
                e.Graphics.DrawString(externalTabName, dgv_objects.ColumnHeadersDefaultCellStyle.Font, new SolidBrush(dgv_objects.ColumnHeadersDefaultCellStyle.ForeColor), r, format);

            }
        }

        /// <summary>
        /// Returns the index of the first visible column at or after offset. It also returns 0 when
        /// offset is at or beyond ColumnCount.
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

        private void dgv_objects_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells paint only their lower half and mark the event handled. This keeps the
            // default painter from drawing over the group band in the upper half.
            if (e.RowIndex == -1 && e.ColumnIndex > -1)
            {
                // For example, a 46 px header cell at Y = 0 becomes a 23 px rectangle starting at
                // Y = 23.
                Rectangle r2 = e.CellBounds;
                r2.Y += e.CellBounds.Height / 2;
                r2.Height = e.CellBounds.Height / 2;
                e.PaintBackground(r2, true);
                e.PaintContent(r2);
                e.Handled = true;
            }

            // The flag starts true for every cell painted and is cleared only by the search below.
            Boolean internalCell = true;
            // The last visible internal column gets a right border, which visually separates the
            // internal group from the external group. A column stays marked as internal only if no
            // visible internal column follows it.
            if (e.ColumnIndex != -1 && e.ColumnIndex < _mProject.mInternal.GetInternalCols().Count)
            {
                // For example, with 5 internal columns where column 3 is visible and column 4
                // hidden, painting column 3 finds no visible follower and gets the border. Column
                // 2 does not get it, because column 3 is visible.
                for (int i = e.ColumnIndex + 1; i < _mProject.mInternal.GetInternalCols().Count; i++)
                {
                    if (dgv_objects.Columns[i].Visible)
                    {
                        internalCell = false;
                        break;
                    }
                }
                
                if (internalCell)
                {
                    e.AdvancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.Single;
                }
                
            }
        }


        /// <summary>
        /// The band spans several columns and is drawn only in Paint. After a scroll or a width
        /// change, only the top half is invalidated so the band is redrawn in its new place.
        /// </summary>
        private void dgv_objects_Scroll(object sender, ScrollEventArgs e)
        {
            // DisplayRectangle starts at the grid's top edge, so halving the header height covers
            // exactly the band area.
            Rectangle rtHeader = dgv_objects.DisplayRectangle;
            rtHeader.Height = dgv_objects.ColumnHeadersHeight / 2;
            dgv_objects.Invalidate(rtHeader);
        }
        private void dgv_objects_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            Rectangle rtHeader = dgv_objects.DisplayRectangle;
            rtHeader.Height = dgv_objects.ColumnHeadersHeight / 2;
            dgv_objects.Invalidate(rtHeader);
        }

        /// <summary>
        /// ModifyNameObj sets this flag by ref when a name needs truncating. It is reset only in
        /// LoadTemplate, so once set it stays true across repeated Save clicks on the same load.
        /// </summary>
        private Boolean askTruncateName;

        private void b_save_Click(object sender, EventArgs e)
        {
            // The name check is an exact, case-sensitive comparison. An unchanged template name is
            // also rejected if an existing device already uses it.
            foreach (MbmDevice device in _MBMdevicesList)
            {
                // A match against any existing device stops Save before anything in the template
                // is changed.
                if (tb_devName.Text == device.Name)
                {
                    MetroMessageBox.Show(TopLevelControl, QuameTix.Properties.Resources.message_MBMDeviceNameInvalid, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }

            // The template name is overwritten only when the text differs, so an unedited name
            // leaves the template untouched.
            if (tb_devName.Text != _template.MBMDevice.Name)
            {
                _template.MBMDevice.Name = tb_devName.Text;
            }

            // The slave index is the first address not used by the existing devices, searching
            // from 1.
            _template.MBMDevice.SlaveIndex = IntesisMb.GetFirstFreeAddress(_MBMdevicesList, 1);

            // Row i is assumed to match template object i, because the rows were added in the
            // order PopulateTemplateTable returned them. Column 1 holds the enabled checkbox.
            for (int i = 0; i < dgv_objects.Rows.Count; i++)
            {                
                // Convert.ToBoolean returns false for a null cell value, so an empty cell imports
                // the object as disabled.
                _template.ModifyEnabledObjStatus(i, Convert.ToBoolean(dgv_objects.Rows[i].Cells[1].Value));
                // Called for every row, after that row's enabled status is written. Any row can
                // set askTruncateName.
                _template.ModifyNameObj(i, ref askTruncateName);
            }

            // The designer starts this checkbox checked, so disabled objects are imported unless
            // the user clears it.
            _template.ImportDisabled = cb_importDisabled.Checked;

            // The prompt comes after the names have already been modified. Cancelling keeps the
            // dialog open, but the template keeps those changes.
            if (askTruncateName)
            {
                // The 64-character limit is passed into the message text. Only OK lets Save
                // continue.
                if (MetroMessageBox.Show(TopLevelControl, string.Format(QuameTix.Properties.Resources.message_BACnetNameExceeds64char, 64), "", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
                {
                    return;
                }
            }

            //Check if template is properly initialized
            if (_template.Initialized)
                DialogResult = DialogResult.OK;
            else
                DialogResult = DialogResult.Cancel;
            // Even when every check passes, a template that reports itself uninitialized makes the
            // dialog close with Cancel.
            Close();

        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // The template is not reset here, so InitializedTemplate still returns whatever was
            // loaded.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created non-control components, such as the tooltip.
            // Controls are disposed by the base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Template
        /// <summary>
        /// Source of the internal column count, the group tab titles and the conversions flag used
        /// when laying out the header.
        /// </summary>
        private IntesisProject _mProject;
        private ModbusTemplate _template;
        /// <summary>
        /// The existing devices, read for the duplicate-name check and passed to the free-address
        /// search.
        /// </summary>
        private List<MbmDevice> _MBMdevicesList;
        /// <summary>
        /// Selects the file filter, is passed to template loading, and selects the explorer's
        /// protocol.
        /// </summary>
        private Internal_Protocol _internalProtocol;
        #endregion

        #region Interface member

        protected internal IContainer components;
        private TransparentPanel p_templates;
        private JalvirixLabel l_exploreTemplate;
        protected internal Panel panel1;
        private JalvirixLabel label1;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        protected internal Panel panel3;
        private JalvirixLabel label6;
        private JalvirixButton b_browse;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        /// <summary>
        /// Its header height is doubled in the Load handler. The Paint and CellPainting handlers
        /// both depend on that split.
        /// </summary>
        protected internal DataGridView dgv_objects;
        private JalvirixTextBox tb_devName;
        private JalvirixLabel l_devName;
        /// <summary>
        /// Its value is copied into the template's ImportDisabled on Save.
        /// </summary>
        private JalvirixCheckBox cb_importDisabled;
        private JalvirixLabel l_templateAuthor;
        private JalvirixLabel metroLabel5;
        private JalvirixLabel l_templateManufacturer;
        private JalvirixLabel metroLabel2;
        /// <summary>
        /// Shown in place of the grid whenever ShowControls hides it.
        /// </summary>
        private JalvirixLabel l_emptyTable;
        protected internal Panel p_devInfo;
        protected internal MetroFramework.Components.MetroToolTip tt_mbmTemplates;
        private JalvirixButton b_download;
        #endregion
        /// <summary>
        /// Creates every control, applies layout and text from the form's resources, and wires the
        /// Click, Load and grid painting handlers. RowHeadersVisible is false here, so the
        /// row-header offset in the Paint handler does not apply unless that is changed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMbmTemplates));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.p_templates = new QuameTix.TransparentPanel();
            this.b_download = new QuameTix.JalvirixButton();
            this.p_devInfo = new System.Windows.Forms.Panel();
            this.l_templateAuthor = new QuameTix.JalvirixLabel();
            this.metroLabel5 = new QuameTix.JalvirixLabel();
            this.l_devName = new QuameTix.JalvirixLabel();
            this.l_templateManufacturer = new QuameTix.JalvirixLabel();
            this.tb_devName = new QuameTix.JalvirixTextBox();
            this.metroLabel2 = new QuameTix.JalvirixLabel();
            this.l_emptyTable = new QuameTix.JalvirixLabel();
            this.cb_importDisabled = new QuameTix.JalvirixCheckBox();
            this.b_browse = new QuameTix.JalvirixButton();
            this.dgv_objects = new System.Windows.Forms.DataGridView();
            this.l_exploreTemplate = new QuameTix.JalvirixLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new QuameTix.JalvirixLabel();
            this.b_cancel = new QuameTix.JalvirixButton();
            this.b_save = new QuameTix.JalvirixButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label6 = new QuameTix.JalvirixLabel();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tt_mbmTemplates = new MetroFramework.Components.MetroToolTip();
            this.p_templates.SuspendLayout();
            this.p_devInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_objects)).BeginInit();
            this.SuspendLayout();
            // 
            // p_templates
            // 
            resources.ApplyResources(this.p_templates, "p_templates");
            this.p_templates.Controls.Add(this.b_download);
            this.p_templates.Controls.Add(this.p_devInfo);
            this.p_templates.Controls.Add(this.l_emptyTable);
            this.p_templates.Controls.Add(this.cb_importDisabled);
            this.p_templates.Controls.Add(this.b_browse);
            this.p_templates.Controls.Add(this.dgv_objects);
            this.p_templates.Controls.Add(this.l_exploreTemplate);
            this.p_templates.Controls.Add(this.panel1);
            this.p_templates.Controls.Add(this.label1);
            this.p_templates.Controls.Add(this.b_cancel);
            this.p_templates.Controls.Add(this.b_save);
            this.p_templates.Controls.Add(this.panel3);
            this.p_templates.Controls.Add(this.label6);
            this.p_templates.Name = "p_templates";
            this.tt_mbmTemplates.SetToolTip(this.p_templates, resources.GetString("p_templates.ToolTip"));
            // 
            // b_download
            // 
            resources.ApplyResources(this.b_download, "b_download");
            this.b_download.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_download.ForeColor = System.Drawing.Color.DimGray;
            this.b_download.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_download.Name = "b_download";
            this.tt_mbmTemplates.SetToolTip(this.b_download, resources.GetString("b_download.ToolTip"));
            this.b_download.UseVisualStyleBackColor = false;
            this.b_download.Click += new System.EventHandler(this.b_download_Click);
            // 
            // p_devInfo
            // 
            resources.ApplyResources(this.p_devInfo, "p_devInfo");
            this.p_devInfo.Controls.Add(this.l_templateAuthor);
            this.p_devInfo.Controls.Add(this.metroLabel5);
            this.p_devInfo.Controls.Add(this.l_devName);
            this.p_devInfo.Controls.Add(this.l_templateManufacturer);
            this.p_devInfo.Controls.Add(this.tb_devName);
            this.p_devInfo.Controls.Add(this.metroLabel2);
            this.p_devInfo.Name = "p_devInfo";
            this.tt_mbmTemplates.SetToolTip(this.p_devInfo, resources.GetString("p_devInfo.ToolTip"));
            // 
            // l_templateAuthor
            // 
            resources.ApplyResources(this.l_templateAuthor, "l_templateAuthor");
            this.l_templateAuthor.ForeColor = System.Drawing.Color.Black;
            this.l_templateAuthor.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_templateAuthor.Name = "l_templateAuthor";
            this.tt_mbmTemplates.SetToolTip(this.l_templateAuthor, resources.GetString("l_templateAuthor.ToolTip"));
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = System.Drawing.Color.Black;
            this.metroLabel5.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel5.Name = "metroLabel5";
            this.tt_mbmTemplates.SetToolTip(this.metroLabel5, resources.GetString("metroLabel5.ToolTip"));
            // 
            // l_devName
            // 
            resources.ApplyResources(this.l_devName, "l_devName");
            this.l_devName.ForeColor = System.Drawing.Color.Black;
            this.l_devName.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_devName.Name = "l_devName";
            this.tt_mbmTemplates.SetToolTip(this.l_devName, resources.GetString("l_devName.ToolTip"));
            // 
            // l_templateManufacturer
            // 
            resources.ApplyResources(this.l_templateManufacturer, "l_templateManufacturer");
            this.l_templateManufacturer.ForeColor = System.Drawing.Color.Black;
            this.l_templateManufacturer.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_templateManufacturer.Name = "l_templateManufacturer";
            this.tt_mbmTemplates.SetToolTip(this.l_templateManufacturer, resources.GetString("l_templateManufacturer.ToolTip"));
            // 
            // tb_devName
            // 
            resources.ApplyResources(this.tb_devName, "tb_devName");
            this.tb_devName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_devName.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_devName.Name = "tb_devName";
            this.tt_mbmTemplates.SetToolTip(this.tb_devName, resources.GetString("tb_devName.ToolTip"));
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            this.tt_mbmTemplates.SetToolTip(this.metroLabel2, resources.GetString("metroLabel2.ToolTip"));
            // 
            // l_emptyTable
            // 
            resources.ApplyResources(this.l_emptyTable, "l_emptyTable");
            this.l_emptyTable.ForeColor = System.Drawing.Color.Black;
            this.l_emptyTable.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_emptyTable.Name = "l_emptyTable";
            this.tt_mbmTemplates.SetToolTip(this.l_emptyTable, resources.GetString("l_emptyTable.ToolTip"));
            // 
            // cb_importDisabled
            // 
            resources.ApplyResources(this.cb_importDisabled, "cb_importDisabled");
            this.cb_importDisabled.Checked = true;
            this.cb_importDisabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_importDisabled.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_importDisabled.Name = "cb_importDisabled";
            this.tt_mbmTemplates.SetToolTip(this.cb_importDisabled, resources.GetString("cb_importDisabled.ToolTip"));
            // 
            // b_browse
            // 
            resources.ApplyResources(this.b_browse, "b_browse");
            this.b_browse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_browse.ForeColor = System.Drawing.Color.DimGray;
            this.b_browse.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_browse.Name = "b_browse";
            this.tt_mbmTemplates.SetToolTip(this.b_browse, resources.GetString("b_browse.ToolTip"));
            this.b_browse.UseVisualStyleBackColor = false;
            this.b_browse.Click += new System.EventHandler(this.b_browse_Click);
            // 
            // dgv_objects
            // 
            resources.ApplyResources(this.dgv_objects, "dgv_objects");
            this.dgv_objects.AllowUserToAddRows = false;
            this.dgv_objects.AllowUserToDeleteRows = false;
            this.dgv_objects.AllowUserToResizeRows = false;
            this.dgv_objects.BackgroundColor = System.Drawing.Color.White;
            this.dgv_objects.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_objects.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_objects.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_objects.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_objects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_objects.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_objects.EnableHeadersVisualStyles = false;
            this.dgv_objects.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_objects.Name = "dgv_objects";
            this.dgv_objects.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_objects.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_objects.RowHeadersVisible = false;
            this.dgv_objects.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_objects.RowTemplate.Height = 25;
            this.tt_mbmTemplates.SetToolTip(this.dgv_objects, resources.GetString("dgv_objects.ToolTip"));
            this.dgv_objects.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgv_objects_CellPainting);
            this.dgv_objects.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgv_objects_ColumnWidthChanged);
            this.dgv_objects.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dgv_objects_Scroll);
            this.dgv_objects.Paint += new System.Windows.Forms.PaintEventHandler(this.dgv_objects_Paint);
            // 
            // l_exploreTemplate
            // 
            resources.ApplyResources(this.l_exploreTemplate, "l_exploreTemplate");
            this.l_exploreTemplate.ForeColor = System.Drawing.Color.Black;
            this.l_exploreTemplate.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_exploreTemplate.Name = "l_exploreTemplate";
            this.tt_mbmTemplates.SetToolTip(this.l_exploreTemplate, resources.GetString("l_exploreTemplate.ToolTip"));
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            this.tt_mbmTemplates.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            this.tt_mbmTemplates.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.tt_mbmTemplates.SetToolTip(this.b_cancel, resources.GetString("b_cancel.ToolTip"));
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.tt_mbmTemplates.SetToolTip(this.b_save, resources.GetString("b_save.ToolTip"));
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            this.panel3.Name = "panel3";
            this.tt_mbmTemplates.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.DimGray;
            this.label6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label6.Name = "label6";
            this.tt_mbmTemplates.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // dataGridViewTextBoxColumn1
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // tt_mbmTemplates
            // 
            this.tt_mbmTemplates.Style = MetroFramework.MetroColorStyle.Green;
            this.tt_mbmTemplates.StyleManager = null;
            this.tt_mbmTemplates.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmMbmTemplates
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.p_templates);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "frmMbmTemplates";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tt_mbmTemplates.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmMBMTemplates_Load);
            this.p_templates.ResumeLayout(false);
            this.p_templates.PerformLayout();
            this.p_devInfo.ResumeLayout(false);
            this.p_devInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_objects)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
