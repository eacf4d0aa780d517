/*
 * Lets the user pick a gateway template, read from the XML files in the "templates" folder next to
 * the entry assembly. On load, each file becomes a TemplateProject. The grid is then filled with
 * one row per template for the current OEM code, grouped by internal protocol, and a protocol
 * button is shown only once a row for that protocol is added. Filter text and the protocol toggle
 * buttons both run ApplyFilter, which hides or shows rows and selects the top match. A selection
 * change builds a JalvirixTemplate, and LoadControlsByTemplate fills the image, model, license and
 * order-code panels. The host listens to EnableNextButton and CreateProject and calls Save to read
 * TemplateName and Platform.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuameTix.Common_classes.Functionallity;
using QuameTix.Common_classes.Models;
using QuameTix.Properties;

namespace QuameTix
{
	public partial class frmGatewaySelector : Form
	{
		/// <summary>
		/// Entries are compared with uppercased order codes and uppercased filter text, so they
		/// must be written in uppercase to match.
		/// </summary>
		string[] HIDDEN_PROJECTS = new []{ "INMBSPAN001O105" };// List with the hidden templates (this projects only can be open with the order code)
		/// <summary>
		/// Column 0 holds the value Save uses as the template name, and the ACA checks search it
		/// for "128" or "ACA"; rows built by LoadInternalProjects put TemplateName here.
		/// </summary>
		const int INDEX_COL_DESCRIPTION = 0;
		const int INDEX_COL_ORDERCODE = 4;
		const int INDEX_COL_INTERNAL = 1;
		const int INDEX_COL_EXTERNAL = 2;
		/// <summary>
		/// Codes ending in this suffix are never listed at load time; they only appear when the
		/// whole code is typed into the filter.
		/// </summary>
		const string PROJECT_CODE_END = "TT"; //Works with "TT-EXTTT"
		private List<TemplateProject> _templates;
		private string _internalProtocol;
		private string _externalProtocol;
		private JalvirixTemplate _selectedTemplate;
		/// <summary>
		/// True while a device model change reloads the panels, so LoadControlsByTemplate leaves
		/// the model combo and its current selection alone.
		/// </summary>
		private bool _modifingTemplate;
		/// <summary>
		/// Set while the grid is first filled, so selection changes during load do not build a
		/// template.
		/// </summary>
		private bool _loadingForm;
		private GwManager _gwApiManager;


		public string TemplateName { get; set; }
		public PlatformGw Platform { get; set; }
		public bool IsCreating { get; set; }

		/// <summary>
		/// Path of an image downloaded from the back office; it is deleted the next time the
		/// two-argument LoadImage runs.
		/// </summary>
		private string _previousImage = null;

		/// <summary>
		/// Raised with a boxed bool as sender, true when the grid has a selected cell.
		/// </summary>
		public event EventHandler EnableNextButton;
		public event EventHandler CreateProject;
		/// <summary>
		/// Active protocol filter set by the toggle buttons and read by CheckRow; an empty string
		/// means no protocol filter.
		/// </summary>
		string internalProtocol = "";

		public frmGatewaySelector(GwManager gwApiManager)
		{
			InitializeComponent();
			JalvirixAnalytics.TrackScreen(this.Name);
			// Kept for gateway image lookups and downloads in LoadControlsByTemplate.
			this._gwApiManager = gwApiManager;
		}

		/// <summary>
		/// Both styles are set because row style and default style each carry their own selection
		/// color.
		/// </summary>
		private void SetOEMResources()
		{
			dgv_templates.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
			dgv_templates.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
		}

		private void SetCustomToolTips()
		{
			tt_wizard.SetToolTip(jalvirixLabel3, "NOTE:" + Environment.NewLine + "    xxx: Capacity" + Environment.NewLine + "    vv: Version" + Environment.NewLine + "    OO: Specific Manufacturer");
			tt_wizard.SetToolTip(p_supportedOrderCod, "NOTE:" + Environment.NewLine + "    xxx: Capacity" + Environment.NewLine + "    vv: Version" + Environment.NewLine + "    OO: Specific Manufacturer");
		}

		/// <summary>
		/// Order matters: _templates must be filled before LoadTemplates reads it, and _loadingForm
		/// stays true until the initial selection is cleared, so nothing is chosen when the form
		/// opens.
		/// </summary>
		private void frmGatewaySelector_Load(object sender, EventArgs e)
		{
			TabOrderManager tabOrderManager = new TabOrderManager(this);
			tabOrderManager.SetTabOrder();

			//Hide all tabs of template information
			p_deviceModel.Visible = false;
			p_gatewayImage.Visible = false;
			p_gwInformation.Visible = false;
			p_supportedLic.Visible = false;
			p_supportedOrderCod.Visible = false;

			tb_supportedLic.BackColor = Color.White;
			tb_supportedOrderCod.BackColor = Color.White;
			tb_supportedLic.ForeColor = Color.Black;
			tb_supportedOrderCod.ForeColor = Color.Black;

			SetOEMResources();

			//Load all templates from the data base
			_templates = new List<TemplateProject>();

			// Every file in the folder is tried; a file that fails to parse is logged and skipped
			// by LoadTemplateInformation.
			string[] templatesPath = Directory.GetFiles(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\templates\\");
			foreach (var template in templatesPath)
			{
				LoadTemplateInformation(template);
			}

			_loadingForm = true;
			LoadTemplates();

			SetCustomToolTips();

			tb_filter.Focus();
			// Clears selected cell
			dgv_templates.ClearSelection();
			dgv_templates.CurrentCell = null;

			_loadingForm = false;
		}

		#region Event Handlers

		/// <summary>
		/// Toggle: a border size of 0 means the button is off. The filter string is set before
		/// SelectThisInternal, because ApplyFilter reads it. Clicking an active button clears the
		/// protocol filter and filters again by text only.
		/// </summary>
		private void b_internalBAC_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			if (b_internalBAC.FlatAppearance.BorderSize == 0)
			{
				internalProtocol = "BACnet Server";
				SelectThisInternal(button.Name);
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

		/// <summary>
		/// Same toggle as the BACnet button, filtering on "Modbus Slave".
		/// </summary>
		private void b_internalMBS_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			if (b_internalMBS.FlatAppearance.BorderSize == 0)
			{
				internalProtocol = "Modbus Slave";
				SelectThisInternal(button.Name);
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

		/// <summary>
		/// Same toggle, filtering on "KNX".
		/// </summary>
		private void b_internalKNX_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			if (b_internalKNX.FlatAppearance.BorderSize == 0)
			{
				internalProtocol = "KNX";
				SelectThisInternal(button.Name);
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

		/// <summary>
		/// Same toggle, filtering on "ASCII".
		/// </summary>
		private void b_internalASCII_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			if (b_internalASCII.FlatAppearance.BorderSize == 0)
			{
				internalProtocol = "ASCII";
				SelectThisInternal(button.Name);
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

		/// <summary>
		/// Same toggle; this button filters on "ST Cloud", the same string SetVisibleButton maps to
		/// it.
		/// </summary>
		private void b_internalI4B_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			if (b_internalI4B.FlatAppearance.BorderSize == 0)
			{
				internalProtocol = "ST Cloud";
				SelectThisInternal(button.Name);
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

		/// <summary>
		/// Same toggle, filtering on "WMP".
		/// </summary>
		private void b_internalWMP_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			if (b_internalWMP.FlatAppearance.BorderSize == 0)
			{
				internalProtocol = "WMP";
				SelectThisInternal(button.Name);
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

		/// <summary>
		/// Filters again, then resets the border of every other button so only one appears active;
		/// the caller sets the clicked button's border afterwards. Every child of flp_internal is
		/// cast to Button.
		/// </summary>
		private void SelectThisInternal(string controlName)
		{
			ApplyFilter(tb_filter.Text);
			foreach (Control control in flp_internal.Controls)
			{
				if (control.Name != controlName)
				{
					((Button)control).FlatAppearance.BorderSize = 0;
				}
			}
		}

		// Loads only those projects that target protocolFilter, and only those for the BACnet server that are valid
		private void LoadProtocolProjects(string protocolFilter, string protocolExtraFilter = "")
		{
			foreach (TemplateProject template in _templates)
			{
				// Templates for the extra protocol, such as "BACnet Router", are added in the same
				// pass as the main one.
				if (template.InternalProtocol == protocolFilter || template.InternalProtocol == protocolExtraFilter)
				{
					if (template.OemCodeSupported(JalvirixOem.Code))
					{
						// Order codes ending in "TT" and the hidden codes are left out here;
						// ApplyFilter can add them later through LoadInternalProjects.
						if (!template.OrderCode.ToUpper().EndsWith(PROJECT_CODE_END) && !HIDDEN_PROJECTS.Contains(template.OrderCode.ToUpper()))
						{
							dgv_templates.Rows.Add(template.GetTemplateRow());
							SetVisibleButton(template.InternalProtocol);
						}
					}
				}
			}
		}

		/// <summary>
		/// The order of these calls sets the order of rows in the grid.
		/// </summary>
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
		/// Only shows buttons, never hides them; a protocol with no case leaves the buttons as they
		/// were.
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

		/// <summary>
		/// Reads the root "Project" node; any exception, from the XML load or from the
		/// TemplateProject constructor, is logged and the file is skipped.
		/// </summary>
		private void LoadTemplateInformation(string fileName)
		{
			try
			{
				var doc = new System.Xml.XmlDocument();
				doc.Load(fileName);
				System.Xml.XmlNode project = doc.SelectSingleNode("Project");
				TemplateProject template = new TemplateProject(project, fileName);
				_templates.Add(template);
			}
			catch (Exception e)
			{
				SessionLog.WriteError("LoadTemplateInformation() error with file: " + fileName, e);
			}
		}

		private void dgv_templates_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
		{
			EnableNextButton.Invoke(dgv_templates.SelectedCells.Count > 0, e);
		}

		/// <summary>
		/// IsCreating blocks repeated double clicks, and header clicks (index -1) are ignored;
		/// CreateProject is raised only when a cell is selected.
		/// </summary>
		private void dgv_templates_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (!IsCreating && e.RowIndex != -1 && e.ColumnIndex != -1)
			{
				IsCreating = true;
				EventHandler createProject = CreateProject;
				if (dgv_templates.SelectedCells.Count > 0)
				{
					createProject.Invoke(sender, e);
				}
			}
		}


		private void tb_filter_TextChanged(object sender, EventArgs e)
		{
			ApplyFilter(tb_filter.Text);
		}

		/// <summary>
		/// Walks the rows from bottom to top, so a RemoveAt in CheckRow shifts only rows already
		/// visited. firstRowVisible is overwritten at each selectable match, so it ends on the
		/// topmost one.
		/// </summary>
		private void ApplyFilter(string templateString)
		{
			int firstRowVisible = -1;
			templateString = templateString.ToUpper();
			for (int i = dgv_templates.Rows.Count - 1; i >= 0; i--)
			{
				// The filter is matched against the order-code column, in uppercase on both sides.
				var orderCode = dgv_templates.Rows[i].Cells[INDEX_COL_ORDERCODE].Value.ToString().ToUpper();

				//if there's a fully match with the order code it will show and select this project
				if (orderCode.Equals(templateString))
				{
					// An exact match shows and selects only the matching rows and returns early.
					// Setting Selected raises SelectionChanged, which builds the template through
					// ManageSelectedRow.
					HideAll(templateString);
					return;
				}

				// If the whole string does not match order code just applies the filter and continue
				// ************************* HERE IS WHERE THE FILTER ACTUALLY TAKES PLACE
				foreach (var ordCde in orderCode.Split(new[] {Environment.NewLine}, StringSplitOptions.None)) // Used to allow many order codes inside the same cell. (0xA, 0xD, \r \n new line)
				{
					// Empty pieces from blank lines inside the cell are skipped; the first code
					// that counts as a match stops the loop for that row.
					if (!String.IsNullOrEmpty(ordCde))
					{
						if (CheckRow(ordCde, templateString, i, ref firstRowVisible))
						{
							break;
						}
					}
				}
			}

			//Line bellow for the hidden projects
			var projectsByOrderCode = _templates.Where(x => x.OrderCode.ToUpper().Equals(templateString)).ToList();

			// Opens project if end of templateString is TT or the order code is "INMBSPAN001O105"
			if (templateString.EndsWith(PROJECT_CODE_END) || HIDDEN_PROJECTS.Contains(templateString))
			{
				// Loads all projects related to filter (This code should not be here in principle)
				foreach (TemplateProject t in projectsByOrderCode)
				{
					// Typing a full code such as "XTT" appends each template whose uppercased
					// order code is exactly "XTT", subject to the OEM check in
					// LoadInternalProjects.
					LoadInternalProjects(t);
				}
			}

			// Executed when there's a filter applied
			if (firstRowVisible > -1)
			{
				// Show Firt row valid
				dgv_templates.Rows[firstRowVisible].Selected = true;
				_internalProtocol = dgv_templates.Rows[firstRowVisible].Cells[INDEX_COL_INTERNAL].Value.ToString();
				_externalProtocol = dgv_templates.Rows[firstRowVisible].Cells[INDEX_COL_EXTERNAL].Value.ToString();
				// A DALI external protocol with "128" in column 0, or an external "BACnet Server"
				// with "ACA" there, enables the ACA single-channel option.
				bool canUseAcaSingleCh = false;
				// DALI-128 and BACnet devices that has ACA in their templates are the only devices that can use the ACA single channel license
				if (_externalProtocol == "DALI")
				{
					if (dgv_templates.Rows[firstRowVisible].Cells[INDEX_COL_DESCRIPTION].Value.ToString().Contains("128"))
					{
						canUseAcaSingleCh = true;
					}
				}
				else if (_externalProtocol == "BACnet Server" && dgv_templates.Rows[firstRowVisible].Cells[INDEX_COL_DESCRIPTION].Value.ToString().Contains("ACA"))
				{
					canUseAcaSingleCh = true;
				}

				// Sets template information
				_selectedTemplate = new JalvirixTemplate(_internalProtocol, _externalProtocol, canUseAcaSingleCh);
				// Shows the panels for the newly built template.
				LoadControlsByTemplate();
			}
			else
			{
				// Template selected is not valid, no template is shown
				dgv_templates.ClearSelection();
				// With no selectable row, the selection is cleared and all information panels are
				// hidden.
				HideTempaltesInfo();
			}
		}

		// Check if the row is correct accordingly to templateString
		private bool CheckRow(string orderCode, string templateString, int i, ref int firstRowVisible)
		{
			var rowInternalProtocol = dgv_templates.Rows[i].Cells[INDEX_COL_INTERNAL].Value.ToString();

			//check internal protocol filter
			if (!String.IsNullOrEmpty(internalProtocol))
			{
				// If the row applies to the used filters, this row is shown. Otherwise, this row is hidden and the next row is checked
				if (rowInternalProtocol.Equals(internalProtocol))
				{
					dgv_templates.Rows[i].Visible = true;
				}
				else
				{
					dgv_templates.Rows[i].Visible = false;
					return false;
				}
			}

			// Codes rejected by CheckOrderCode and not hidden are shown when they hold the typed
			// text, but never chosen for selection.
			if (JalvirixOem.CheckOrderCode(orderCode))
			{
				// A code containing the text that is not a "TT" or hidden code becomes the
				// candidate for selection.
				if (orderCode.Contains(templateString) && !orderCode.EndsWith(PROJECT_CODE_END) && !HIDDEN_PROJECTS.Contains(orderCode))
				{
					firstRowVisible = i;
					dgv_templates.Rows[i].Visible = true;
					return true;
				}
				// A code whose child order codes contain the text is shown, but never becomes the
				// selected row.
				if (IsContainedInChilds(orderCode, templateString))
				{
					dgv_templates.Rows[i].Visible = true;
					return true;
				}
				dgv_templates.Rows[i].Visible = false;
				return false;
			}
			// Don't show the hidden projects
			if (orderCode.EndsWith(PROJECT_CODE_END) || HIDDEN_PROJECTS.Contains(orderCode))
			{
				// Removing row i works with the descending loop in ApplyFilter, because only rows
				// after i move down.
				dgv_templates.Rows.RemoveAt(i);
				return false;
			}
			// With an empty filter Contains("") is true, so the row stays visible.
			dgv_templates.Rows[i].Visible = orderCode.Contains(templateString);
			return orderCode.Contains(templateString);
		}

		/// <summary>
		/// Builds the full order-code catalog, finds the first entry whose code appears inside the
		/// parent code, and reports whether any of its child codes contains the text. The Any check
		/// before Find ensures Find returns an entry.
		/// </summary>
		private bool IsContainedInChilds(string parentOrderCode, string templateString)
		{
			List<IntesisOrderCode> allOrderCodes = JalvirixLicense.InitializeAllOrderCodes();
			return allOrderCodes.Any(x => parentOrderCode.Contains(x.OrderCode.ToUpper())) && allOrderCodes.Find(x => parentOrderCode.Contains(x.OrderCode.ToUpper())).ChildOrderCodes.Any(x => x.Contains(templateString));
		}

		/// <summary>
		/// Rows are compared with the filter text, which has already been uppercased by
		/// ApplyFilter.
		/// </summary>
		private void HideAll(string templateString)
		{
			for (int i = 0; i < dgv_templates.Rows.Count; i++)
			{
				if (dgv_templates.Rows[i].Cells[INDEX_COL_ORDERCODE].Value.ToString().ToUpper().Equals(templateString))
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

		/// <summary>
		/// Builds a row with its cells in the grid's column order 0 to 4. The row is added, and its
		/// protocol button shown, only when the template's OEM codes include the current one;
		/// otherwise it is dropped.
		/// </summary>
		private void LoadInternalProjects(TemplateProject tmp)
		{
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
			foreach (var allowedJalvirixOem in tmp.OemCodes)
			{
				if (allowedJalvirixOem == (int)JalvirixOem.Code)
				{
					dgv_templates.Rows.Add(row);
					SetVisibleButton(tmp.InternalProtocol);
					return;
				}
			}
		}

		private void b_save_Click(object sender, EventArgs e)
		{
			Save();
		}

		/// <summary>
		/// Needs a selected row and a built template. For example, a column 0 value "X" gives
		/// "X-Template.tmpl".
		/// </summary>
		internal void Save()
		{
			//Set location
			TemplateName = dgv_templates.SelectedRows[0].Cells[0].Value.ToString() + "-Template.tmpl";
			Platform = _selectedTemplate.Platform;
		}

		/// <summary>
		/// Panel visibility follows the template's flags. The image comes from
		/// GetImageFileFromAppId, using "kt" for the KTS platform and "rt" otherwise. If no local
		/// file is found, the image is hidden when there is no internet connection, or else
		/// downloaded from the back office. A download result is marked for later deletion, and any
		/// exception falls back to a download.
		/// </summary>
		private void LoadControlsByTemplate()
		{
			p_gatewayImage.Visible = _selectedTemplate.HasGatewayImage;
			p_deviceModel.Visible = _selectedTemplate.HasModelSelector;
			p_gwInformation.Visible = false;
			p_supportedLic.Visible = _selectedTemplate.HasSupportedLicenses;
			p_supportedOrderCod.Visible = _selectedTemplate.HasSupportedOrderCodes;

			//Load gateway image
			if (_selectedTemplate.HasGatewayImage)
			{
				string imageLocation;
				try
				{
					string platform = _selectedTemplate.Platform == PlatformGw.KTS ? "kt" : "rt";
					_gwApiManager.GetImageFileFromAppId(_selectedTemplate.GetApplicationId(), out imageLocation, _selectedTemplate.GetTemplateFileName(platform), _selectedTemplate.Platform);
					if (imageLocation != null && File.Exists(imageLocation))
					{
						// Calling with one argument resolves to the one-argument overload, which
						// leaves any earlier downloaded file in place.
						LoadImage(imageLocation);
					}
					else if (_gwApiManager.Status == ApiStatus.NO_INTERNET_CONNECTION)
					{
						img_gateway.Visible = false;
					}
					else if (!_gwApiManager.DownloadImageFromBackOffice(_selectedTemplate.GetApplicationId(), out imageLocation, _selectedTemplate.GetTemplateFileName(), _selectedTemplate.Platform))
					{
						img_gateway.Visible = false;
					}
					else
					{
						LoadImage(imageLocation, true);
					}
				}
				catch (Exception ex)
				{
					if (!_gwApiManager.DownloadImageFromBackOffice(_selectedTemplate.GetApplicationId(), out imageLocation, _selectedTemplate.GetTemplateFileName(), _selectedTemplate.Platform))
					{
						img_gateway.Visible = false;
					}
					else
					{
						LoadImage(imageLocation, true);
					}
				}
			}

			// The model list is rebuilt only for a new template; during a model change it is kept,
			// so the chosen model is not reset to the first entry.
			if (_selectedTemplate.HasModelSelector && !_modifingTemplate)
			{
				// When data sources are modified, the selected index changed sets automatically to the first data source 
				// Avoid calling to LoadControlsByTemplate() in SelectedIndexChanged method
				cb_deviceModel.SelectedIndexChanged -= cb_deviceModel_SelectedIndexChanged;
				cb_deviceModel.Items.Clear();
				cb_deviceModel.Items.AddRange(_selectedTemplate.GetDeviceModels);
				cb_deviceModel.SelectedIndex = 0;
				cb_deviceModel.SelectedIndexChanged += cb_deviceModel_SelectedIndexChanged;
			}

			if (_selectedTemplate.HasGatewayInformation)
			{
				tb_gwInformation.Text = String.Join(Environment.NewLine, _selectedTemplate.GetInformationGateway);
			}

			if (_selectedTemplate.HasSupportedLicenses)
			{
				tb_supportedLic.Text = GetFormattedInfo(_selectedTemplate.GetAvailableLicense);
			}

			if (_selectedTemplate.HasSupportedOrderCodes)
			{
				tb_supportedOrderCod.Text = GetFormattedInfo(_selectedTemplate.GetOrderCodes);
			}
		}

		private void HideTempaltesInfo()
		{
			p_gatewayImage.Visible = false;
			p_deviceModel.Visible = false;
			p_gwInformation.Visible = false;
			p_supportedLic.Visible = false;
			p_supportedOrderCod.Visible = false;
		}


		/// <summary>
		/// An empty array gives an empty string; otherwise the entries are joined one per line.
		/// </summary>
		private string GetFormattedInfo(string[] info)
		{
			if (info.Count() == 0)
			{
				return "";
			}
			return String.Join(Environment.NewLine, info);
		}

		/// <summary>
		/// Applies the chosen model to the template, reloads the panels with _modifingTemplate set
		/// so the combo is not rebuilt, then publishes the possibly changed Platform.
		/// </summary>
		private void cb_deviceModel_SelectedIndexChanged(object sender, EventArgs e)
		{
			_selectedTemplate.UpdateProjectByPlatform(cb_deviceModel.SelectedItem.ToString());
			_modifingTemplate = true;
			LoadControlsByTemplate();
			Platform = _selectedTemplate.Platform;
			_modifingTemplate = false;
		}

		private void dgv_templates_SelectionChanged(object sender, EventArgs e)
		{
			if (!_loadingForm)
			{
				ManageSelectedRow(sender);
			}
		}

		/// <summary>
		/// The old bitmap is disposed first so its file is released. The earlier downloaded file is
		/// then deleted, and the new path is remembered only when it came from a download. Example:
		/// download A with true sets _previousImage to A; a later call for B deletes A and resets
		/// the field to null.
		/// </summary>
		private void LoadImage(string imagePath, bool savePreviousImage = false)
		{
			img_gateway.Visible = true;
			if (img_gateway.Image != null)
			{
				img_gateway.Image.Dispose();
			}
			img_gateway.Image = new Bitmap(imagePath);

			DeleteImageFormTemp();
			if (savePreviousImage)
			{
				_previousImage = imagePath;
			}
			else
			{
				_previousImage = null;
			}
		}

		/// <summary>
		/// USED ONLY FOR NO MODEL SELECTOR 
		/// Loads an image for the current template without deleting previous images
		/// </summary>
		/// <param name="imagePath">Image to show</param>
		private void LoadImage(string imagePath)
		{
			// Unlike the two-argument overload, this one does not touch _previousImage.
			img_gateway.Visible = true;
			if (img_gateway.Image != null)
			{
				img_gateway.Image.Dispose();
			}
			img_gateway.Image = new Bitmap(imagePath);
		}

		/// <summary>
		/// Errors are swallowed so a file that cannot be removed never stops the image from being
		/// shown.
		/// </summary>
		private void DeleteImageFormTemp()
		{
			try
			{
				if (_previousImage != null)
				{
					if (File.Exists(_previousImage))
					{
						File.Delete(_previousImage);
					}
				}
			}
			catch (Exception e)
			{
				// No Exceptinos allowed here
			}

		}

		/// <summary>
		/// Uses the current cell's row, or the first selected row when there is no current cell,
		/// and returns without changes if neither exists. Here the BACnet ACA test reads the
		/// internal protocol column. Platform is published before the panels reload.
		/// </summary>
		private void ManageSelectedRow(object sender)
		{
			DataGridView table = (DataGridView)sender;
			DataGridViewCell cell = table.CurrentCell;

			int selectedRow;
			if (cell == null)
			{
				if (table.SelectedRows.Count == 0)
				{
					return;
				}
				selectedRow = table.SelectedRows[0].Index;
			}
			else
			{
				selectedRow = cell.RowIndex;
			}

			_internalProtocol = table.Rows[selectedRow].Cells[INDEX_COL_INTERNAL].Value.ToString();
			_externalProtocol = table.Rows[selectedRow].Cells[INDEX_COL_EXTERNAL].Value.ToString();
			bool canUseAcaSingleCh = false;
			// Aca device template names contain ACA in its name
			if (_externalProtocol == "DALI")
			{
				if (table.Rows[selectedRow].Cells[INDEX_COL_DESCRIPTION].Value.ToString().Contains("128"))
				{
					canUseAcaSingleCh = true;
				}
			}
			else if (_internalProtocol == "BACnet Server" && table.Rows[selectedRow].Cells[INDEX_COL_DESCRIPTION].Value.ToString().Contains("ACA"))
			{
				canUseAcaSingleCh = true;
			}
			_selectedTemplate = new JalvirixTemplate(_internalProtocol, _externalProtocol, canUseAcaSingleCh);
			Platform = _selectedTemplate.Platform;
			LoadControlsByTemplate();
		}

		#endregion Event Handlers

	}
}
