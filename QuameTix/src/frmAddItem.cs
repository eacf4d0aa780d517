using QuameTix.Properties;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuameTix
{
	public partial class frmAddItem : MetroFramework.Forms.MetroForm
	{
		#region PRIVATE VARIABLES
		private NodeType parentType;
		private int countGateways;
		private int maxGateways;
		#endregion

		#region CONSTRUCTORS
		public frmAddItem(NodeType parentType, int countGateways, int maxGateways)
		{
			// Owner is set before InitializeComponent so the dialog belongs to the main form from
			// the start.
			Owner = Program.GetMainForm(null);
			InitializeComponent();

			JalvirixAnalytics.TrackScreen(this.Name);

			this.parentType = parentType;
			this.countGateways = countGateways;
			this.maxGateways = maxGateways;
		}
		#endregion

		#region PUBLIC VARIABLES

		#region NODE/LEVEL INFORMATION

		public NodeType NodeType { get; set; } // NodeType to be built (if any)
		public string DeviceName { get; set; } // Name shown on the Location property
		public string DeviceDescription { get; set; } // Description shown on the Maps Operating View screen
		public int DeviceCount { get; set; } // Number of devices to be added
		public string BuildElemName { get; set; } // Name of the node/level to be created
		#endregion

		
		#endregion

		#region PRIVATE METHODS
		/// <summary>
		/// Shows/Hides configuration panels with respect to the parent Node/Level
		/// </summary>
		/// <param name="parentType">Type of the parent node</param>
		private void SetConfigurationLevel(NodeType parentType)
		{
			p_modeSelector.Visible = true;

			switch (parentType)
			{
				case NodeType.LEVEL_0:
					FillComboBoxLevels(new List<NodeType> { NodeType.LEVEL_1, NodeType.LEVEL_2}); // All options
					cb_addLevelType.Enabled = true;
					rb_addDevice.Visible = true;
					rb_addNode.Visible = true;
					break;
				case NodeType.LEVEL_1:
					FillComboBoxLevels(new List<NodeType> { NodeType.LEVEL_2 }); // Room option only
					cb_addLevelType.Enabled = true;
					rb_addDevice.Visible = true;
					rb_addNode.Visible = true;
					break;
				case NodeType.LEVEL_2:
					cb_addLevelType.Enabled = false; // Room is already given
					rb_addDevice.Visible = true;
					rb_addNode.Visible = false;
					break;
				case NodeType.LEVEL_3:
					cb_addLevelType.Enabled = false;
					rb_addDevice.Visible = false;
					rb_addNode.Visible = false;
					break;
				default:
					break;
			}

			// Panel visibility follows the radio buttons, which is why both CheckedChanged
			// handlers call this method again.
			p_configDevice.Visible = rb_addDevice.Checked;
			p_configLevel.Visible = rb_addNode.Checked;
			// When adding a level is not offered, only device mode is possible, so the selector is
			// hidden.
			p_modeSelector.Visible = rb_addNode.Visible;// Hide mode selector if there is no option to select so.
		}
		/// <summary>
		/// Fills the list of levels to select
		/// </summary>
		/// <param name="list">List of options</param>
		private void FillComboBoxLevels(List<NodeType> list)
		{
			// Clearing first drops the three designer items, so only the levels allowed under the
			// parent remain selectable.
			cb_addLevelType.Items.Clear();

			foreach (NodeType item in list)
			{
				// The enum name is lower-cased and title-cased so that, for example, LEVEL_1 shows
				// as "Level_1"; GetTypeByName later matches this text against its names.
				cb_addLevelType.Items.Add(System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(item.ToString().ToLower()));
			}

			if (cb_addLevelType.Items.Count > 0)
				cb_addLevelType.SelectedIndex = 0;
		}
		/// <summary>
		/// Cancel changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void b_cancel_Click(object sender, EventArgs e)
		{			
			DialogResult = DialogResult.Cancel;
			Close();
		}
		/// <summary>
		/// Save changes to selected gateway
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void b_save_Click(object sender, EventArgs e)
		{
			if (!ValidateMaxGateways())
			{
				MetroMessageBox.Show(this, Resources.warning_maxGateways + maxGateways.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			
			// The result is set before SaveChanges, and the properties are filled before Close so
			// the caller can read them after the dialog returns.
			DialogResult = DialogResult.OK;
			SaveChanges(); 
			Close();
		}
		/// <summary>
		/// Execute when device count does not exceed the maximum number of gateways
		/// </summary>
		/// <returns>true/false</returns>
		private bool ValidateMaxGateways()
		{
			// Adding a level never counts against the gateway limit, so the check passes unless
			// device mode is selected.
			bool flag = true;

			if (rb_addDevice.Checked)
			{
				// Adding number of devices greater than overall amount of gateways
				flag = !(((int)nb_numAdd.Value + countGateways) > maxGateways);
			}

			return flag;
		}
		/// <summary>
		/// Saves user's choices and passes them back to captor
		/// </summary>
		private void SaveChanges()
		{
			if (rb_addDevice.Checked)
			{
				// Devices are always created at LEVEL_3 whatever the parent is.
				NodeType = NodeType.LEVEL_3;
				DeviceName = tb_addDeviceName.Text;
				DeviceDescription = tb_addDeviceDesc.Text;
				DeviceCount = (int)nb_numAdd.Value;
			}
			else
			{
				BuildElemName = tb_addLevelName.Text;
				NodeType = GetTypeByName(cb_addLevelType.Text);
			}
		}
		/// <summary>
		/// Return type for the given name
		/// </summary>
		/// <param name="levelText"></param>
		/// <returns></returns>
		private NodeType GetTypeByName(string levelText)
		{
			// Any text that is not "Building", "Apartment" or "Room" falls to the default, which
			// matches the level names shown in the combo box and otherwise yields LEVEL_2.
			switch (levelText)
			{
				case "Building":
					return NodeType.LEVEL_0;
				case "Apartment":
					return NodeType.LEVEL_1;
				case "Room":
					return NodeType.LEVEL_2;
				default:
					NodeType parsed;
					return Enum.TryParse(levelText, true, out parsed) ? parsed : NodeType.LEVEL_2;
			}
		}
		#endregion

		private void frmView_Load(object sender, EventArgs e)
		{
			// Shows / Hides configuration panel
			SetConfigurationLevel(parentType);
			// Device mode is forced on load even though the designer already checks it; if it is
			// already checked, no CheckedChanged is raised, and the panels are laid out by the
			// call above.
			rb_addDevice.Checked = true;
		}

		private void rb_addDevice_CheckedChanged(object sender, EventArgs e)
		{
			// Make visible forms for device configuration
			SetConfigurationLevel(parentType);
		}

		private void rb_addNode_CheckedChanged(object sender, EventArgs e)
		{
			// Make visible forms for level configuration
			SetConfigurationLevel(parentType);
		}
	}
}
