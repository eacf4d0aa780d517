/*
 * Lets the user pick a project template from the XML files in the templates folder next to the
 * executable, narrowed by internal-protocol toggle buttons and by order-code text. On load every
 * file becomes a TemplateProject in _templates, and LoadTemplates adds grid rows protocol by
 * protocol, revealing the button of each protocol that got a row. ApplyFilter recomputes row
 * visibility from the internalProtocol field and the filter text, and runs on each text change and
 * each button toggle. The hosting wizard hears about selection changes through EnableNextButton
 * and a double-click choice through CreateProject.
 */
using QuameTix.Common_classes.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix
{
    public partial class frmWizard : Form
    {
        /// <summary>
        /// Cell positions in a grid row: internal protocol in the second cell, order code in the
        /// fifth, matching the cell order LoadInternalProjects builds.
        /// </summary>
        private const int INDEX_COL_ORDERCODE = 4;
        private const int INDEX_COL_INTERNAL = 1;
        /// <summary>
        /// Order codes with this suffix stay out of the initial list; they enter the grid only when
        /// the filter text itself ends with it, and CheckRow removes them when
        /// JalvirixOem.CheckOrderCode rejects them.
        /// </summary>
        private const string PROJECT_CODE_END = "TT";



        private List<TemplateProject> _templates;
        public bool IsCreating { get; set; }

        public event EventHandler EnableNextButton;
        public event EventHandler CreateProject;

        public frmWizard()
        {
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }


        #region Internal protocol buttons
        // Choices set buttons in wizard
        private string internalProtocol = "";

        //BacNet Server
        private void b_internalBAC_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            // A border size of 0 marks the button as unselected, so the border doubles as toggle
            // state. The protocol is set before SelectThisInternal because that call reapplies the
            // filter with it; deselecting clears it and reapplies only the text filter.
            if (b_internalBAC.FlatAppearance.BorderSize == 0)
            {
                internalProtocol = "BACnet Server";
                SelectThisInternal(bt.Name);
                b_internalBAC.FlatAppearance.BorderSize = 2;
                b_internalBAC.FlatAppearance.BorderColor = JalvirixOem.CorporativeColor;
            }
            else
            {
                internalProtocol = "";
                b_internalBAC.FlatAppearance.BorderSize = 0;
                ApplyFilter(tb_filter.Text);
            }
        }

        //Modbus Slave
        private void b_internalMBS_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            if (b_internalMBS.FlatAppearance.BorderSize == 0)
            {
                internalProtocol = "Modbus Slave";
                SelectThisInternal(bt.Name);
                b_internalMBS.FlatAppearance.BorderSize = 2;
                b_internalMBS.FlatAppearance.BorderColor = JalvirixOem.CorporativeColor;

            }
            else
            {
                internalProtocol = "";
                b_internalMBS.FlatAppearance.BorderSize = 0;
                ApplyFilter(tb_filter.Text);
            }
        }

        //KNX
        private void b_internalKNX_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            if (b_internalKNX.FlatAppearance.BorderSize == 0)
            {
                internalProtocol = "KNX";
                SelectThisInternal(bt.Name);
                b_internalKNX.FlatAppearance.BorderSize = 2;
                b_internalKNX.FlatAppearance.BorderColor = JalvirixOem.CorporativeColor;
            }
            else
            {
                internalProtocol = "";
                b_internalKNX.FlatAppearance.BorderSize = 0;
                ApplyFilter(tb_filter.Text);
            }
        }

        //ASCII
        private void b_internalASCII_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            if (b_internalASCII.FlatAppearance.BorderSize == 0)
            {
                internalProtocol = "ASCII";
                SelectThisInternal(bt.Name);
                b_internalASCII.FlatAppearance.BorderSize = 2;
                b_internalASCII.FlatAppearance.BorderColor = JalvirixOem.CorporativeColor;
            }
            else
            {
                internalProtocol = "";
                b_internalASCII.FlatAppearance.BorderSize = 0;
                ApplyFilter(tb_filter.Text);
            }
        }

        //ST Cloud
        private void b_internalI4B_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            if (b_internalI4B.FlatAppearance.BorderSize == 0)
            {
                // This text must equal a template's InternalProtocol exactly for its rows to stay
                // visible while the button is selected.
                internalProtocol = "ST Cloud";

                SelectThisInternal(bt.Name);
                b_internalI4B.FlatAppearance.BorderSize = 2;
                b_internalI4B.FlatAppearance.BorderColor = JalvirixOem.CorporativeColor;
            }
            else
            {
                internalProtocol = "";
                b_internalI4B.FlatAppearance.BorderSize = 0;
                ApplyFilter(tb_filter.Text);
            }
        }

        //WMP
        private void b_internalWMP_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            if (b_internalWMP.FlatAppearance.BorderSize == 0)
            {
                internalProtocol = "WMP";

                SelectThisInternal(bt.Name);
                b_internalWMP.FlatAppearance.BorderSize = 2;
                b_internalWMP.FlatAppearance.BorderColor = JalvirixOem.CorporativeColor;
            }
            else
            {
                internalProtocol = "";
                b_internalWMP.FlatAppearance.BorderSize = 0;
                ApplyFilter(tb_filter.Text);
            }
        }

        //Highlight the selected filter
        private void SelectThisInternal(string controlName)
        {
            // Filters first, then resets the border of every other button in the panel so only one
            // protocol looks selected; the clicked button's own border is set by the caller
            // afterwards. Each child is cast to Button, so the panel must hold only buttons.
            ApplyFilter(tb_filter.Text);
            foreach (var c in flp_internal.Controls) // this is from flp_internal flow layout panel
            {
                if (((Control)c).Name != controlName)
                {
                    ((Button)c).FlatAppearance.BorderSize = 0;
                }
            }
        }
        #endregion

        private void frmWizard_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();
            SetOEMResources();
            // Load all templates
            _templates = new List<TemplateProject>();


            // Every file in the folder is parsed as XML whatever its extension; XmlDocument.Load
            // throws on a file that is not well-formed XML, which ends this handler before
            // LoadTemplates runs.
            foreach (string s in Directory.GetFiles(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\templates\\"))
            {
                LoadTemplateInformation(s);
            }

            LoadTemplates();
            tb_filter.Focus();
        }

        // Applies the OEM brand colours to the templates grid
        private void SetOEMResources()
        {
            dgv_templates.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_templates.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        //Create the initial list of templates (no filter)
        private void LoadProtocolProjects(string protocolFilter, string protocolExtraFilter = "")
        {
            foreach (var tmp in _templates)
            {
                // The optional second name lets BACnet Router templates be listed together with
                // BACnet Server ones.
                if (tmp.InternalProtocol == protocolFilter || tmp.InternalProtocol == protocolExtraFilter)
                {
                    // Skips templates not offered for the current OEM code and those with the
                    // suffix; a protocol's button is made visible only when at least one of its
                    // rows is added.
                    if (tmp.OemCodeSupported(JalvirixOem.Code) && !tmp.OrderCode.ToUpper().EndsWith(PROJECT_CODE_END))
                    {
                        dgv_templates.Rows.Add(tmp.GetTemplateRow());
                        SetVisibleButton(tmp.InternalProtocol);
                    }
                }
            }
        }

        //load all the template projects grouped by internal protocol
        private void LoadTemplates()
        {
            LoadProtocolProjects("BACnet Server", "BACnet Router");
            LoadProtocolProjects("KNX");
            LoadProtocolProjects("Modbus Slave");
            LoadProtocolProjects("ASCII");
            LoadProtocolProjects("ST Cloud");
            LoadProtocolProjects("WMP");
        }

        /// <summary>
        /// There is no case for BACnet Router, so router rows reveal no button of their own.
        /// </summary>
        private void SetVisibleButton(string internalProtocol)
        {
            switch (internalProtocol)
            {
                case "BACnet Server":
                    b_internalBAC.Visible = true;
                    break;
                case "KNX":
                    b_internalKNX.Visible = true;
                    break;
                case "Modbus Slave":
                    b_internalMBS.Visible = true;
                    break;
                case "ASCII":
                    b_internalASCII.Visible = true;
                    break;
                case "ST Cloud":
                    b_internalI4B.Visible = true;
                    break;
                case "WMP":
                    b_internalWMP.Visible = true;
                    break;
            }
        }

        //Read the information of a template file. The template files are xml
        private void LoadTemplateInformation(string fileName)
        {
            var doc = new XmlDocument();
            doc.Load(fileName);
            // Only a root element named Project matches; when absent, prj is null and is passed to
            // TemplateProject as is.
            var prj = doc.SelectSingleNode("Project");
            _templates.Add(new TemplateProject(prj, fileName));
        }

        private void dgv_templates_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            // The sender argument carries a boxed bool saying whether any cell is selected, not
            // the grid itself.
            EventHandler nextEvent = EnableNextButton;
            nextEvent(dgv_templates.SelectedCells.Count > 0, e);
        }

        private void dgv_templates_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report index -1. IsCreating blocks repeated double-clicks, and it is
            // set even when no cell is selected, in which case no event is raised.
            if (!IsCreating && e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                IsCreating = true;
                EventHandler createEvent = CreateProject;
                if (dgv_templates.SelectedCells.Count > 0) createEvent(sender, e);
            }
        }

        private void tb_filter_TextChanged(object sender, EventArgs e)
        {
            ApplyFilter(tb_filter.Text);
        }

        private void ApplyFilter(string templateString)
        {
            // Index of the topmost row matched directly by the text, or -1 when none is.
            int firstRowVisible = -1;
            templateString = templateString.ToUpper();

            // Walks backwards because CheckRow may remove rows, which would shift rows not yet
            // visited if going forwards. The last assignment wins, so firstRowVisible ends as the
            // lowest matching index: matches at rows 3 and 1 give 1.
            for (int i = dgv_templates.Rows.Count - 1; i >= 0; i--)
            {
                //orderCode filter
                string orderCode = dgv_templates.Rows[i].Cells[INDEX_COL_ORDERCODE].Value.ToString().ToUpper();
                // An exact order-code match overrides everything: HideAll shows just that row and
                // the method returns before the suffix loading below, so an exact suffixed code
                // already in the grid is not added again.
                if (orderCode.Equals(templateString))
                {
                    HideAll(templateString);
                    return;
                }
                CheckRow(orderCode, templateString.ToUpper(), i, ref firstRowVisible);
            }
            List<TemplateProject> projects = _templates.Where(x => x.OrderCode.ToUpper().Equals(templateString)).ToList();

            // Templates whose order code equals the whole text are appended only when the text
            // ends with the suffix; these rows are added after the visibility pass and are not
            // checked against the selected protocol here.
            if(templateString.EndsWith(PROJECT_CODE_END))
            {
                foreach (var tmp in projects)
                {
                    LoadInternalProjects(tmp);
                }
            }
            
            // Either branch changes row selection, which reaches the wizard through
            // RowStateChanged and EnableNextButton.
            if (firstRowVisible > -1)
            {
                dgv_templates.Rows[firstRowVisible].Selected = true;
            }
            else
            {
                dgv_templates.ClearSelection();
            }
        }

        private void CheckRow(string orderCode, string templateString, int i, ref int firstRowVisible)
        {
            //internal protocol filter
            string internalProtocol = dgv_templates.Rows[i].Cells[INDEX_COL_INTERNAL].Value.ToString();
            // With a protocol selected, rows of other protocols are hidden and skip every text
            // check.
            if (!string.IsNullOrEmpty(this.internalProtocol))
            {
                if (string.Equals(internalProtocol, this.internalProtocol))
                {
                    dgv_templates.Rows[i].Visible = true;
                }
                else
                {
                    dgv_templates.Rows[i].Visible = false;
                    return;
                }
            }

            
            // For a code the OEM accepts, the row shows when its code contains the text (empty
            // text matches every code) and lacks the suffix, or when one of its child codes
            // contains the text; only the first case can make it the selected row.
            if (JalvirixOem.CheckOrderCode(orderCode))
            {
                if (orderCode.Contains(templateString) && !orderCode.EndsWith(PROJECT_CODE_END)) 
                {
                    firstRowVisible = i;
                    dgv_templates.Rows[i].Visible = true;
                }
                else if(IsContainedInChilds(orderCode, templateString))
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
                // Rejected suffixed rows are removed from the grid rather than hidden; other
                // rejected rows keep whatever visibility they had.
                if (orderCode.EndsWith(PROJECT_CODE_END))
                {
                    dgv_templates.Rows.RemoveAt(i);
                }

            }
        }

        private bool IsContainedInChilds(string parentOrderCode, string templateString)
        {
            // Takes the first known order code contained in the parent code and tests its child
            // codes for the text. Example: parent "AB12CD" contains known code "AB12", whose
            // children include "AB12-X"; text "2-X" matches.
            List<IntesisOrderCode> orderCodes = JalvirixLicense.InitializeAllOrderCodes();
            return orderCodes.Any(x => parentOrderCode.Contains(x.OrderCode.ToUpper())) && 
                    orderCodes.Find(x => parentOrderCode.Contains(x.OrderCode.ToUpper())).ChildOrderCodes.Any(x=>x.Contains(templateString));
        }

        private void HideAll(string templateString)
        {
            // Ignores the protocol button: rows whose code equals the text are shown and selected,
            // all others hidden.
            for (int i = 0; i < dgv_templates.Rows.Count; i++)
            {
                //orderCode filter
                string orderCode = dgv_templates.Rows[i].Cells[INDEX_COL_ORDERCODE].Value.ToString().ToUpper();
                if (orderCode.Equals(templateString))
                {
                    dgv_templates.Rows[i].Visible = true;
                    dgv_templates.Rows[i].Selected = true;
                }
                else
                {
                    dgv_templates.Rows[i].Visible = false;
                }
            }
        }

        private void LoadInternalProjects(TemplateProject tmp)
        {
            // Cells follow the column order the index constants rely on: template name, internal
            // protocol, external protocol, description, order code.
            DataGridViewRow row = new DataGridViewRow();

            DataGridViewCell cell = new DataGridViewTextBoxCell();
            cell.Value = tmp.TemplateName;
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = tmp.InternalProtocol;
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = tmp.ExternalProtocol;
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = tmp.Description;
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Value = tmp.OrderCode;
            row.Cells.Add(cell);

            // The row is added at most once, and only when the template lists the current OEM
            // code; otherwise it is discarded.
            foreach (int oem in tmp.OemCodes)
            {
                if (oem == (int)JalvirixOem.Code)
                {
                    dgv_templates.Rows.Add(row);
                    SetVisibleButton(tmp.InternalProtocol);
                    return;
                }
            }
        }
    }
}
