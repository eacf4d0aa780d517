/*
 * Couples a Modbus-side object list (mInternal) with a KNX-side object list (mExternal) into one
 * gateway project whose signals grid shows each pair as a single row. The two lists are kept
 * index-aligned: every create, delete, move, sort and import acts on both, so row i of the grid,
 * MbsObjects[i] and KnxObjects[i] describe the same signal. Grid rows hold the internal columns
 * first, then the external columns offset by mInternal.ColumnsCount, then two conversion cells.
 * Events from both protocol objects are relayed to the project's own grid events, and before
 * binary generation PreXBLActions builds the enabled lists and the conversion table.
 */
using QuameTix.Common;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.External;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Properties;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project type for the RT platform; the per-license limits set in UpdateProjectLicense bound
    /// how many objects, group addresses and associations the two protocol sides accept.
    /// </summary>
    public class JalvirixProjectMBSKNX_RT : IntesisProject
	{
		public const int MAX_LENGTH_STATETEXT = 24;

		public const int MAX_LENGTH_STRING = 32;

		public const int MAX_LENGTH_PWD = 20;

		/// <summary>
		/// Modbus-side settings and objects; index i of its MbsObjects pairs with index i of
		/// mExternal.KnxObjects.
		/// </summary>
		public InternalMbs mInternal
		{
			get;
			set;
		}

		public ExternalKnx mExternal
		{
			get;
			set;
		}

		public override event EventHandler UpdateSignalsGridView;

		public override event EventHandler UpdateThisSignalGridView;

		public override event EventHandler UpdateNeedSave;

		public override event EventHandler AutoEnumColMainHandler;

		public override event EventHandler AutoEnumKNXColMainHandler;

		public override event EventHandler UpdateColumnNameGridView;

		public override AppId ApplicationID => AppId.IBOX_MBS_KNX;

		/// <summary>
		/// Creates both protocol objects and wires their events to the private relays below, so
		/// grid refreshes, single-cell updates and auto-enumeration requests raised inside either
		/// protocol reach the project's own events. The KNX object uses the COMMON DPT selection,
		/// and OEM code 0 is registered.
		/// </summary>
		public JalvirixProjectMBSKNX_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
			: base(_internal, _external, initializeForm)
		{
			mInternal = new InternalMbs(false, initializeForm);
			mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
			mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
			mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
			mExternal = new ExternalKnx(initializeForm, DptSpecificSelection.COMMON);
			mExternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
			mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
			OemCodes.Add(0);
		}

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override PlatformGw Platform => PlatformGw.RT;

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override void ParseInternalProtocol(XmlNode node)
		{
			mInternal.ParseProtocolXML(node);
		}

		public override void ParseExternalProtocol(XmlNode node)
		{
			mExternal.ParseProtocolXML(node);
		}

		public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
		{
			return mInternal.GetXMLProtocol(node, xDoc);
		}

		public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
		{
			return mExternal.GetXMLProtocol(node, xDoc);
		}

		/// <summary>
		/// Reads the Modbus settings from the MODBUS section of an old-format ini file, then the
		/// objects from signalsFile. SetDefaultParams runs first, so any setting not assigned here
		/// keeps its default. Any failure, including a value Convert.ToInt32 cannot parse, is
		/// logged and gives PARSE_INT_PROTOCOL with a false result; settings assigned before the
		/// failure stay assigned.
		/// </summary>
		public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
		{
			error = ProjectErrorV4.OK;
			try
			{
				mInternal.SetDefaultParams();
				mInternal.BaudRate = Convert.ToInt32(V4Utils.ExtractV4Value(isString: true, iniFile.IniReadValue("MODBUS", "Baudios", "")));
				mInternal.Media = Convert.ToInt32(V4Utils.ExtractV4Value(isString: false, iniFile.IniReadValue("MODBUS", "RS_TCP", "")));
				mInternal.ConnectionType = Convert.ToInt32(V4Utils.ExtractV4Value(isString: false, iniFile.IniReadValue("MODBUS", "RS485", "")));
				mInternal.SlaveNumber = Convert.ToInt32(V4Utils.ExtractV4Value(isString: false, iniFile.IniReadValue("MODBUS", "Slave", "")));
				mInternal.TcpPort = Convert.ToInt32(V4Utils.ExtractV4Value(isString: false, iniFile.IniReadValue("MODBUS", "Port", "")));
				mInternal.ParseMBSObjectsFromV4(signalsFile, externalName);
			}
			catch (Exception e)
			{
				error = ProjectErrorV4.PARSE_INT_PROTOCOL;
				SessionLog.WriteError("Error on parse int protocol", e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the KNX physical address from the KNX section, sets the three keys to fixed values
		/// and imports KNX objects from the same signals file the Modbus side reads. conversions is
		/// always returned null; failures are logged and reported as PARSE_EXT_PROTOCOL.
		/// </summary>
		public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
		{
			error = ProjectErrorV4.OK;
			conversions = null;
			try
			{
				mExternal.PhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(iniFile.IniReadValue("KNX", "PhyAdd", ""));
				mExternal.Key1 = "0001";
				mExternal.Key2 = "0002";
				mExternal.Key3 = "0003";
				mExternal.ParseKNXObjectsFromMBSV4(signalsFile);
			}
			catch (Exception e)
			{
				error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
				SessionLog.WriteError("Error on parse ext protocol", e);
				return false;
			}
			return true;
		}

		public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
		{
			return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
		}

		public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
		{
			return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
		}

		/// <summary>
		/// Prepares the enabled-object lists that binary generation reads. Each enabled Modbus
		/// object is copied and tagged with its position in the enabled list, and the KNX object at
		/// the same index is added alongside, so both enabled lists start aligned. Only the Modbus
		/// IsEnabled flag is tested here, whereas CheckLicense also requires the KNX flag.
		/// </summary>
		public override bool PreXBLActions(out string messageError)
		{
			messageError = "";
			try
			{
				mInternal.EnabledMbsObjects = new List<MbsObject>();
				mExternal.EnabledKnxObjects = new List<KnxComObject>();
				for (int i = 0; i < mInternal.MbsObjects.Count; i++)
				{
					if (mInternal.MbsObjects[i].IsEnabled)
					{
						MbsObject item = new MbsObject(mInternal.MbsObjects[i])
						{
							ExternalID = (short)mInternal.EnabledMbsObjects.Count
						};
						mInternal.EnabledMbsObjects.Add(item);
						mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
					}
				}
				// OrderBy is a stable sort, so sorting by Bit and then by Address leaves the list
				// ordered by Address with ties kept in Bit order. After this the Modbus list no
				// longer lines up with EnabledKnxObjects, which is why ExternalID was stored
				// first.
				mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy((MbsObject x) => x.Bit).ToList();
				mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy((MbsObject x) => x.Address).ToList();
				// Links each KNX object to the sorted Modbus position: ExternalID still holds the
				// pre-sort enabled position, which is also the KNX index. Example: enabled A
				// (Address 10) and B (Address 5) get ExternalID 0 and 1; after sorting B is at 0,
				// so EnabledKnxObjects[1] gets ExternalID 0 and EnabledKnxObjects[0] gets
				// ExternalID 1.
				for (int j = 0; j < mInternal.EnabledMbsObjects.Count; j++)
				{
					int num = mInternal.EnabledMbsObjects[j].ExternalID;
					if (num != -1)
					{
						// The object built from the entry replaces it in the enabled list only;
						// the entry in KnxObjects is not reassigned.
						KnxComObject item2 = new KnxComObject(mExternal.EnabledKnxObjects[num])
						{
							ExternalID = (short)j
						};
						mExternal.EnabledKnxObjects[num] = item2;
					}
				}
				// The conversion table is built last, once both enabled lists are in their final
				// order.
				CreateConversionsTable();
			}
			catch (Exception ex)
			{
				SessionLog.WriteError(ex);
				messageError = Properties.Resources.error_preXBLActions;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Starts fresh conversion and mapping lists, lets the internal side add its entries before
		/// the external side, both drawing on the project's filters and operations. Errors are
		/// logged and swallowed, so PreXBLActions still reports success with whatever entries were
		/// added.
		/// </summary>
		private void CreateConversionsTable()
		{
			try
			{
				ActiveConversions = new List<Conversion>();
				ActiveMappings = new List<RemapLut>();
				mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
				mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
			}
			catch (Exception e)
			{
				SessionLog.WriteError(e);
			}
		}

		public override bool PostXBLActions(out string messageError)
		{
			messageError = "";
			return true;
		}

		/// <summary>
		/// Short-circuits: the external check runs only when the internal one passes, and
		/// messageError holds the text of the last check that ran.
		/// </summary>
		public override bool CheckProjectAfterXblActions(out string messageError)
		{
			if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Maps a numeric license string to limits for both sides, with twice as many associations
		/// as group addresses. Example: "600" sets 600 Modbus objects, 600 KNX objects, 600 group
		/// addresses and 1200 associations. "-1" and "3000" both give the 3000 tier; any other
		/// number falls to the 100 tier.
		/// </summary>
		public override void UpdateProjectLicense(string appLicense)
		{
			if (int.TryParse(appLicense, out int result))
			{
				switch (result)
				{
				case -1:
				case 3000:
					mInternal.MaxObjects = 3000;
					mExternal.MaxGAddress = 3000;
					mExternal.MaxAssociations = 6000;
					mExternal.MaxObjects = 3000;
					break;
				// The 100 tier allows 250 KNX objects while the other limits stay at 100 and 200.
				case 100:
					mInternal.MaxObjects = 100;
					mExternal.MaxGAddress = 100;
					mExternal.MaxAssociations = 200;
					mExternal.MaxObjects = 250;
					break;
				case 250:
					mInternal.MaxObjects = 250;
					mExternal.MaxGAddress = 250;
					mExternal.MaxAssociations = 500;
					mExternal.MaxObjects = 250;
					break;
				case 600:
					mInternal.MaxObjects = 600;
					mExternal.MaxGAddress = 600;
					mExternal.MaxAssociations = 1200;
					mExternal.MaxObjects = 600;
					break;
				case 1200:
					mInternal.MaxObjects = 1200;
					mExternal.MaxGAddress = 1200;
					mExternal.MaxAssociations = 2400;
					mExternal.MaxObjects = 1200;
					break;
				default:
					mInternal.MaxObjects = 100;
					mExternal.MaxGAddress = 100;
					mExternal.MaxAssociations = 200;
					mExternal.MaxObjects = 250;
					break;
				}
			}
			else
			{
				// A string that is not an integer gets the largest tier, the same limits as
				// "3000".
				mInternal.MaxObjects = 3000;
				mExternal.MaxGAddress = 3000;
				mExternal.MaxAssociations = 6000;
				mExternal.MaxObjects = 3000;
			}
		}

		public override int GetMaxLicense()
		{
			return 3000;
		}

		/// <summary>
		/// Counts pairs where both the Modbus and the KNX object are enabled; KnxObjects is indexed
		/// with the Modbus index, relying on both lists having the same length.
		/// </summary>
		public override int GetActiveSignals()
		{
			int num = 0;
			for (int i = 0; i < mInternal.MbsObjects.Count; i++)
			{
				if (mInternal.MbsObjects[i].IsEnabled && mExternal.KnxObjects[i].Enabled)
				{
					num++;
				}
			}
			return num;
		}

		public override int GetMaxSignals()
		{
			return mInternal.MaxObjects;
		}

		public override int GetMaxSignalsDisconnected()
		{
			return 3000;
		}

		/// <summary>
		/// Text for a license tier, matching the tiers in UpdateProjectLicense. A non-numeric
		/// string makes Convert.ToInt32 throw; a null string converts to 0 and yields "-".
		/// </summary>
		internal static string GetLicenseComment(string license)
		{
			return Convert.ToInt32(license) switch
			{
				100 => "Max GA=100 / Max Associations=200", 
				250 => "Max GA=250 / Max Associations=500", 
				600 => "Max GA=600 / Max Associations=1200", 
				1200 => "Max GA=1200 / Max Associations=2400", 
				3000 => "Max GA=3000 / Max Associations=6000", 
				_ => "-", 
			};
		}

		/// <summary>
		/// Forwards a refresh request from the Modbus side, replacing the sender with an empty
		/// string.
		/// </summary>
		private void UpdateSignals(object sender, EventArgs e)
		{
			UpdateSignalsGridView("", e);
		}

		/// <summary>
		/// The sender must be a CellModificationModel; the cast throws InvalidCastException for
		/// anything else.
		/// </summary>
		private void UpdateThisSignal(object sender, EventArgs e)
		{
			CellModificationModel sender2 = (CellModificationModel)sender;
			UpdateThisSignalGridView(sender2, e);
		}

		private void AutoEnumRegistersHandler(object sender, EventArgs e)
		{
			AutoEnumColMainHandler(sender, e);
		}

		private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
		{
			AutoEnumKNXColMainHandler(sender, e);
		}

		/// <summary>
		/// Recomputes the KNX flag cells of a grid row from the read/write mode in its RW cell. A
		/// copy of the stored object receives the RW value parsed from the cell, so the mode is
		/// computed without changing MbsObjects; Cells[0] holds the 1-based ID, hence the minus
		/// one. KNX column indexes are shifted by mInternal.ColumnsCount because they follow the
		/// internal columns, and the last argument tells the helper whether the RW column itself
		/// was edited.
		/// </summary>
		public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
		{
			int objectIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
			MbsObject mbsObject = new MbsObject(mInternal.MbsObjects[objectIndex])
			{
				ReadWrite = (MbsReadWrite)IntesisMb.GetIndexFromString(dataGridViewRow.Cells[mInternal.COL_RW].Value.ToString())
			};
			JalvirixKnx.UpdateFlagsValueFromRWObject(dataGridViewRow, mbsObject.GetRwMode(), mExternal.COL_R + mInternal.ColumnsCount, mExternal.COL_T + mInternal.ColumnsCount, mExternal.COL_W + mInternal.ColumnsCount, mExternal.COL_U + mInternal.ColumnsCount, mExternal.COL_RI + mInternal.ColumnsCount, mInternal.COL_RW == indexChanged);
			// Fixed objects get their identifying, format and flag cells locked on both sides,
			// along with cell 19.
			if (mInternal.MbsObjects[objectIndex].IsFixed)
			{
				dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DPT].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LISTENING].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_U].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_T].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_RI].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_W].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_R].ReadOnly = true;
				dataGridViewRow.Cells[19].ReadOnly = true;
			}
			return dataGridViewRow;
		}

		/// <summary>
		/// Same RW parsing as CheckThisRowSpecific, but the resulting mode is handed to the KNX
		/// side through SetRwProject instead of updating cells.
		/// </summary>
		public override void GetRwSignalMode(DataGridViewRow dataGridViewRow)
		{
			int objectIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
			MbsObject mbsObject = new MbsObject(mInternal.MbsObjects[objectIndex])
			{
				ReadWrite = (MbsReadWrite)IntesisMb.GetIndexFromString(dataGridViewRow.Cells[mInternal.COL_RW].Value.ToString())
			};
			mExternal.SetRwProject(mbsObject.GetRwMode());
		}

		/// <summary>
		/// Builds one row per object pair: internal cells, external cells, then the two conversion
		/// cells, in the order GetListVisibleCols assumes. Any exception discards all rows built so
		/// far, returns null and appends the exception text to the error message.
		/// </summary>
		public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
		{
			List<DataGridViewRow> list = new List<DataGridViewRow>();
			try
			{
				for (int i = 0; i < mInternal.MbsObjects.Count; i++)
				{
					DataGridViewRow dataGridViewRow = new DataGridViewRow();
					mInternal.PopulateRow(ref dataGridViewRow, i);
					mExternal.PopulateRow(ref dataGridViewRow, i);
					PopulateExtraParameters(ref dataGridViewRow, i);
					// Virtual objects get the virtual background on every cell; otherwise a true
					// value in Cells[1] sets white, and a false one leaves the style the protocol
					// objects set.
					foreach (DataGridViewCell cell in dataGridViewRow.Cells)
					{
						if (mInternal.MbsObjects[i].IsVirtual)
						{
							cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
						}
						else if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value))
						{
							cell.Style.BackColor = Color.White;
						}
					}
					list.Add(dataGridViewRow);
					ApplyRowVisualization(dataGridViewRow, i);
				}
			}
			catch (Exception ex)
			{
				errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
				rows = null;
				return false;
			}
			rows = list;
			errorMessage = "";
			return true;
		}

		/// <summary>
		/// Appends the two conversion cells: a text cell holding the encoded filter and operation
		/// IDs of both sides, and a button cell showing the enabled text or "-". The text cell is
		/// therefore the second-to-last cell of the row, which SaveConversionsFromRow reads back.
		/// </summary>
		private void PopulateExtraParameters(ref DataGridViewRow row, int i)
		{
			DataGridViewTextBoxCell dataGridViewTextBoxCell = new DataGridViewTextBoxCell
            {
                Value = ""
			};
			DataGridViewTextButtonCell dataGridViewTextButtonCell = new DataGridViewTextButtonCell
			{
				ButtonClickHandler = delegate(object o, TextButton.TextButtonEventArgs e)
				{
					Control obj = (Control)o;
					DataGridViewCell dataGridViewCell = ((DataGridView)obj.Parent.Parent).SelectedCells[0];
					i = Convert.ToInt32(dataGridViewCell.OwningRow.Cells[0].Value) - 1;
					DataGridViewCell dataGridViewCell2 = ((DataGridView)obj.Parent.Parent).Rows[dataGridViewCell.RowIndex].Cells[dataGridViewCell.ColumnIndex - 1];
					ConversionObject conversionObject = new ConversionObject(mInternal.MbsObjects[i]);
					ConversionObject conversionObject2 = new ConversionObject(mExternal.KnxObjects[i]);
					using (frmSelectConversion frmSelectConversion2 = new frmSelectConversion(mFilters, mOperations, conversionObject, conversionObject2, Internal_Protocol.MBS, External_Protocol.KNX))
					{
						frmSelectConversion2.StartPosition = FormStartPosition.CenterParent;
						frmSelectConversion2.ShowDialog();
						// Only a saved dialog changes anything: both objects get the chosen
						// conversions, the text cell is rewritten or blanked when all four ID
						// lists are empty, the button text follows and the project is flagged as
						// needing a save. e.Handled is set whether or not the dialog was saved.
						if (frmSelectConversion2.SaveResults)
						{
							mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], frmSelectConversion2.InternalObject);
							mExternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.KnxObjects[i], frmSelectConversion2.ExternalObject);
							if (frmSelectConversion2.InternalObject.FilterIDs.Count != 0 || frmSelectConversion2.InternalObject.OperationIDs.Count != 0 || frmSelectConversion2.ExternalObject.FilterIDs.Count != 0 || frmSelectConversion2.ExternalObject.OperationIDs.Count != 0)
							{
								dataGridViewCell2.Value = JalvirixConversion.CreateStringFromConversions(frmSelectConversion2.InternalObject.FilterIDs, frmSelectConversion2.InternalObject.OperationIDs, frmSelectConversion2.ExternalObject.FilterIDs, frmSelectConversion2.ExternalObject.OperationIDs);
								e.Text = Properties.Resources.text_enabled;
							}
							else
							{
								dataGridViewCell2.Value = "";
								e.Text = "-";
							}
							UpdateNeedSave("", e);
						}
					}
					e.Handled = true;
				}
			};
			if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0 || mExternal.KnxObjects[i].FilterIDs.Count != 0 || mExternal.KnxObjects[i].OperationIDs.Count != 0)
			{
				dataGridViewTextBoxCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs, mExternal.KnxObjects[i].FilterIDs, mExternal.KnxObjects[i].OperationIDs);
				dataGridViewTextButtonCell.Value = Properties.Resources.text_enabled;
			}
			else
			{
				dataGridViewTextButtonCell.Value = "-";
			}
			row.Cells.Add(dataGridViewTextBoxCell);
			row.Cells.Add(dataGridViewTextButtonCell);
			// Virtual rows keep the button read-only so their conversions cannot be edited from
			// the grid.
			if (mInternal.MbsObjects[i].IsVirtual)
			{
				dataGridViewTextButtonCell.ReadOnly = true;
			}
		}

		/// <summary>
		/// Writes an edited grid row back into both objects. The row is split into an internal
		/// slice from column 0 and an external slice from the internal column count, each rebuilt
		/// from clones with values copied, so each protocol's SaveThisRow sees its own columns
		/// starting at index 0. Conversions are then parsed from the second-to-last cell.
		/// </summary>
		public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
		{
			DataGridViewRow dataGridViewRow = new DataGridViewRow();
			int indexCfg = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
			for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
			{
				DataGridViewCell dataGridViewCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
				dataGridViewCell.Value = oldDataRow.Cells[i].Value;
				dataGridViewRow.Cells.Add(dataGridViewCell);
			}
			mInternal.SaveThisRow(dataGridViewRow, indexCfg);
			dataGridViewRow = new DataGridViewRow();
			for (int j = mInternal.GetInternalCols().Count; j < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; j++)
			{
				DataGridViewCell dataGridViewCell2 = (DataGridViewCell)oldDataRow.Cells[j].Clone();
				dataGridViewCell2.Value = oldDataRow.Cells[j].Value;
				dataGridViewRow.Cells.Add(dataGridViewCell2);
			}
			mExternal.SaveThisRow(dataGridViewRow, indexCfg);
			SaveConversionsFromRow(oldDataRow, indexCfg);
		}

		/// <summary>
		/// All four ID lists are decoded from the same text cell; the isInternal and isFilter flags
		/// choose which part of the encoded string each list takes.
		/// </summary>
		private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
		{
			mInternal.MbsObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(isInternal: true, isFilter: false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
			mInternal.MbsObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(isInternal: true, isFilter: true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
			mExternal.KnxObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(isInternal: false, isFilter: false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
			mExternal.KnxObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(isInternal: false, isFilter: true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
		}

		/// <summary>
		/// With no insert position or an empty list, a new pair is appended with ConfigID equal to
		/// the current count and a full row is built for it. Otherwise IncrementIdxConfig runs on
		/// both sides, the new pair takes the ID one above the object at indexRow, and both lists
		/// are re-sorted by ConfigID so the pair sits right after it; that branch returns a row
		/// with no cells.
		/// </summary>
		public override DataGridViewRow CreateNewRow(int indexRow = -1)
		{
			DataGridViewRow dataGridViewRow;
			if (indexRow == -1 || mInternal.MbsObjects.Count == 0)
			{
				mInternal.CreateMBSObject(mInternal.MbsObjects.Count, mInternal.MbsObjects.Count, "", state: false);
				// New KNX objects start with the 2-byte unsigned DPT text and the flag and numeric
				// defaults passed here, the same values CreateRows uses.
				mExternal.CreateKNXObject(mExternal.KnxObjects.Count, mExternal.KnxObjects.Count, "7.x: (2-byte, Unsigned Value)", "", true, true, true, false, true, true, 3, 0, 0, null, "");
				dataGridViewRow = new DataGridViewRow();
				// The KNX count minus one equals the Modbus count minus one here, since both lists
				// just grew by one.
				mInternal.PopulateRow(ref dataGridViewRow, mExternal.KnxObjects.Count - 1);
				mExternal.PopulateRow(ref dataGridViewRow, mInternal.MbsObjects.Count - 1);
				PopulateExtraParameters(ref dataGridViewRow, mInternal.MbsObjects.Count - 1);
			}
			else
			{
				mInternal.IncrementIdxConfig(indexRow, 1);
				mExternal.IncrementIdxConfig(indexRow, 1);
				int cfgId = mInternal.MbsObjects[indexRow].ConfigID + 1;
				mInternal.CreateMBSObject(cfgId, cfgId, "", state: false);
				mExternal.CreateKNXObject(cfgId, cfgId, "7.x: (2-byte, Unsigned Value)", "", true, true, true, false, true, true, 3, 0, 0, null, "");
				mInternal.MbsObjects = mInternal.MbsObjects.OrderBy((MbsObject x) => x.ConfigID).ToList();
				mExternal.KnxObjects = mExternal.KnxObjects.OrderBy((KnxComObject o) => o.ConfigID).ToList();
				dataGridViewRow = new DataGridViewRow();
			}
			return dataGridViewRow;
		}

		/// <summary>
		/// Inserts count pairs after indexRow; with indexRow -1 nothing is created. Example: if the
		/// object at indexRow has ConfigID 4 and count is 3, the new pairs get IDs 5, 6 and 7 and
		/// the re-sort places them after it.
		/// </summary>
		public override void CreateRows(int count, int indexRow = -1)
		{
			if (indexRow != -1)
			{
				mInternal.IncrementIdxConfig(indexRow, count);
				mExternal.IncrementIdxConfig(indexRow, count);
				int num = mInternal.MbsObjects[indexRow].ConfigID + 1;
				for (int i = num; i < num + count; i++)
				{
					mInternal.CreateMBSObject(i, i, "", state: false);
					mExternal.CreateKNXObject(i, i, "7.x: (2-byte, Unsigned Value)", "", true, true, true, false, true, true, 3, 0, 0, null, "");
				}
				mInternal.MbsObjects = mInternal.MbsObjects.OrderBy((MbsObject x) => x.ConfigID).ToList();
				mExternal.KnxObjects = mExternal.KnxObjects.OrderBy((KnxComObject o) => o.ConfigID).ToList();
			}
		}

		/// <summary>
		/// Removes the same index from both lists before renumbering, which keeps index i of each
		/// list describing the same signal.
		/// </summary>
		public override void DeleteObject(int index)
		{
			mInternal.MbsObjects.RemoveAt(index);
			mExternal.KnxObjects.RemoveAt(index);
			mInternal.ReorderIdxConfigs();
			mExternal.ReorderIdxConfigs();
		}

		public override bool IsRemovableRow(int index)
		{
			if (mInternal.MbsObjects[index].IsFixed)
			{
				return false;
			}
			return true;
		}

		public override bool IsVirtualRow(int index)
		{
			if (mInternal.MbsObjects[index].IsVirtual)
			{
				return true;
			}
			return false;
		}

		public override Color GetRowForeColor(int objectIndex)
		{
			return Color.Black;
		}

		/// <summary>
		/// Always moves by a single position and reports 1.
		/// </summary>
		public override int ModifyObjectsPosition(int index, SignalsMove move)
		{
			MoveRowByOne(index, move);
			return 1;
		}

		private void MoveRowByOne(int index, SignalsMove move)
		{
			mInternal.MoveRowByOne(index, move);
			mExternal.MoveRowByOne(index, move);
		}

		/// <summary>
		/// Checks run in this order and stop at the first failure: at least one enabled object,
		/// Modbus parameters, license limits, then per-object checks. A firstError of -1 after
		/// CheckObjects means no object failed; any other value marks a failing object and gives
		/// SIGNAL.
		/// </summary>
		public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
		{
			errorMessage = "";
			showWarning = false;
			warningMessage = "";
			if (!mInternal.CheckMinimumObjectEnabled())
			{
				error = ErrorCheckProject.NO_SIGNALS;
				return false;
			}
			if (!mInternal.CheckMBSParams)
			{
				error = ErrorCheckProject.GENERAL;
				errorMessage = QuameTix.Protocols.MB.Internal.Resources.error_params;
				return false;
			}
			if (!CheckLicense(out errorMessage))
			{
				error = ErrorCheckProject.LICENSE;
				return false;
			}
			errorMessage = CheckObjects(ref firstError);
			if (firstError == -1)
			{
				error = ErrorCheckProject.NO_ERROR;
				return true;
			}
			error = ErrorCheckProject.SIGNAL;
			return false;
		}

		public override void UpdateConversionIndexes()
		{
			mInternal.UpdateConversionIndexes(mFilters, mOperations);
			mExternal.UpdateConversionIndexes(mFilters, mOperations);
		}

		/// <summary>
		/// Subscribes to the internal form's UpdateInfo and switches off its slave-address mode
		/// before returning it.
		/// </summary>
		public override Form LoadInternalForm()
		{
			frmInternalMBS frmInternalMBS2 = (frmInternalMBS)GetInternalForm();
			frmInternalMBS2.UpdateInfo += UpdateInfoInternal;
			frmInternalMBS2.SetSlaveAddressModeEnabled(enabled: false);
			return frmInternalMBS2;
		}

		/// <summary>
		/// The KNX form is set up to be embedded in a container: not top level, docked to fill,
		/// with scrolling.
		/// </summary>
		public override Form LoadExternalForm()
		{
			QuameTix.Protocols.KNX.External.frmExternalKnx frmExternalKnx2 = (QuameTix.Protocols.KNX.External.frmExternalKnx)GetExternalForm();
			frmExternalKnx2.UpdateInfo += UpdateInfoExternal;
			frmExternalKnx2.TopLevel = false;
			frmExternalKnx2.AutoScroll = true;
			frmExternalKnx2.Dock = DockStyle.Fill;
			return frmExternalKnx2;
		}

		/// <summary>
		/// Validates enabled objects: the Modbus list as a whole, then the KNX object of each
		/// enabled pair one by one. The KNX list is filtered by using each object's ConfigID as an
		/// index into MbsObjects, so ConfigIDs must equal list positions. "0" means no error; the
		/// first other text returned stops the checks.
		/// </summary>
		private string CheckObjects(ref int firstError)
		{
			List<MbsObject> list = mInternal.MbsObjects.Where((MbsObject x) => x.IsEnabled).ToList();
			List<KnxComObject> list2 = new List<KnxComObject>(from x in mExternal.KnxObjects
				where mInternal.MbsObjects[x.ConfigID].IsEnabled
				select x);
			string text = mInternal.CheckProjectObjects(list, ref firstError);
			if (text != "0")
			{
				return text;
			}
			for (int i = 0; i < list.Count; i++)
			{
				text = mExternal.CheckProjectObjects(list2[i], ref firstError);
				if (text != "0")
				{
					return text;
				}
			}
			return "0";
		}

		/// <summary>
		/// Fills the enabled lists with pairs where both sides are enabled, since the license
		/// checks of both protocols count those lists. The lists are cleared only when both checks
		/// pass; after a failure they remain filled.
		/// </summary>
		public bool CheckLicense(out string errorMessage)
		{
			mInternal.EnabledMbsObjects = new List<MbsObject>();
			mExternal.EnabledKnxObjects = new List<KnxComObject>();
			for (int i = 0; i < mInternal.MbsObjects.Count; i++)
			{
				if (mInternal.MbsObjects[i].IsEnabled && mExternal.KnxObjects[i].Enabled)
				{
					mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i])
					{
						ExternalID = (short)mInternal.EnabledMbsObjects.Count
					});
					mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
				}
			}
			if (!mInternal.CheckLicense(out errorMessage))
			{
				return false;
			}
			if (!mExternal.CheckLicense(out errorMessage))
			{
				return false;
			}
			mInternal.EnabledMbsObjects.Clear();
			mExternal.EnabledKnxObjects.Clear();
			errorMessage = "";
			return true;
		}

		/// <summary>
		/// Gathers every sending and listening group address of the enabled KNX objects, dropping
		/// repeats by Address, and stores them sorted by Address.
		/// </summary>
		private void MountGroupAddressesObject()
		{
			List<GroupAddress> list = new List<GroupAddress>();
			foreach (KnxComObject enabledKnxObject in mExternal.EnabledKnxObjects)
			{
				if (!list.Exists((GroupAddress x) => x.Address == enabledKnxObject.SendingGA.Address))
				{
					list.Add(enabledKnxObject.SendingGA);
				}
				foreach (GroupAddress item in enabledKnxObject.ListeningGAList)
				{
					if (!list.Exists((GroupAddress x) => x.Address == item.Address))
					{
						list.Add(item);
					}
				}
			}
			mExternal.GroupAddresses = list.OrderBy((GroupAddress o) => o.Address).ToList();
		}

		/// <summary>
		/// Builds one association per group address of each enabled object, sending address first.
		/// It has to run after MountGroupAddressesObject, because CreateAssociation looks addresses
		/// up in GroupAddresses.
		/// </summary>
		private void MountAssociationsObject()
		{
			mExternal.Associations = new List<Association>();
			for (int i = 0; i < mExternal.EnabledKnxObjects.Count; i++)
			{
				CreateAssociation((short)i, mExternal.EnabledKnxObjects[i].SendingGA.Address);
				foreach (GroupAddress item in mExternal.EnabledKnxObjects[i].ListeningGAList)
				{
					CreateAssociation((short)i, item.Address);
				}
			}
		}

		/// <summary>
		/// Indexes are stored 1-based: a group address at list position 2 and object 0 give
		/// AddressIndex 3 and GroupObjectIndex 1. An address not found in GroupAddresses gives
		/// FindIndex -1 and so AddressIndex 0. A pair already present is not added again.
		/// </summary>
		private void CreateAssociation(short configID, ushort address)
		{
			short num = 0;
			num = (short)mExternal.GroupAddresses.FindIndex((GroupAddress x) => x.Address == address);
			Association asc = new Association
			{
				AddressIndex = (short)(num + 1),
				GroupObjectIndex = (short)(configID + 1)
			};
			if (!mExternal.Associations.Exists((Association x) => x.AddressIndex == asc.AddressIndex && x.GroupObjectIndex == asc.GroupObjectIndex))
			{
				mExternal.Associations.Add(asc);
			}
		}

		private bool CheckMBMParams()
		{
			return true;
		}

		/// <summary>
		/// Drops up to two trailing line-break characters, enough for a "\r\n" ending, then routes
		/// the line by its first character: "0" goes to the Modbus side, which can also fill
		/// stringValue, anything else to the KNX side. On any exception id and value are set to -1
		/// and the line is logged.
		/// </summary>
		public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
		{
			try
			{
				if (line.EndsWith("\n") || line.EndsWith("\r"))
				{
					line = line.Substring(0, line.Length - 1);
				}
				if (line.EndsWith("\n") || line.EndsWith("\r"))
				{
					line = line.Substring(0, line.Length - 1);
				}
				if (line.StartsWith("0"))
				{
					mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
				}
				else
				{
					mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
				}
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
				id = -1;
				value = -1.0;
			}
		}

		/// <summary>
		/// Column 1 targets the Modbus side and every other column the KNX side, which also
		/// receives rowIndex. Any exception is logged and yields an empty string.
		/// </summary>
		public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
		{
			string result = "";
			try
			{
				result = ((columnIndex != 1) ? mExternal.CreateExternalUpdateValueLine(cfgId, rowIndex, value) : mInternal.CreateInternalUpdateValueLine(value, cfgId));
				return result;
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
				return "";
			}
		}

		public override string CreateAskValueLine(int columnIndex, int objConfigID)
		{
			try
			{
				return (columnIndex != 1) ? mExternal.CreateExternalAskValueLine(objConfigID) : mInternal.CreateInternalAskValueLine(objConfigID);
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
				return "";
			}
		}

		/// <summary>
		/// Returns the Modbus request first and the KNX request second; if either throws, both
		/// entries are empty.
		/// </summary>
		public override string[] CreateAskValueLines(int objConfigID)
		{
			try
			{
				return new string[2]
				{
					mInternal.CreateInternalAskValueLine(objConfigID),
					mExternal.CreateExternalAskValueLine(objConfigID)
				};
			}
			catch (Exception ex)
			{
				string[] result = new string[2] { "", "" };
				SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
				return result;
			}
		}

		/// <summary>
		/// Empties both lists, imports the rows and, on failure, puts back the lists saved before
		/// clearing. AddObjectsFromExcel takes its own snapshot after the clear, so only this outer
		/// restore brings back the old objects.
		/// </summary>
		internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
		{
			List<MbsObject> mbsRestore = mInternal.MbsObjects.ToList();
			List<KnxComObject> knxRestore = mExternal.KnxObjects.ToList();
			mInternal.MbsObjects.Clear();
			mExternal.KnxObjects.Clear();
			if (AddObjectsFromExcel(excelRows, out firstError))
			{
				return true;
			}
			mInternal.MbsObjects = mbsRestore;
			mExternal.KnxObjects = knxRestore;
			return false;
		}

		/// <summary>
		/// Appends each Excel row as a new pair, the internal part read from column 0 and the
		/// external part from the internal column count, each at the next free index. firstError
		/// follows the row being imported, so on failure it names that row and on success it ends
		/// at the last row index, or -1 for no rows. A failure restores both lists and skips the
		/// grid refresh.
		/// </summary>
		internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
		{
			firstError = -1;
			List<MbsObject> mbsRestore = mInternal.MbsObjects.ToList();
			List<KnxComObject> knxRestore = mExternal.KnxObjects.ToList();
			try
			{
				for (int i = 0; i < excelRows.Count; i++)
				{
					firstError = i;
					mInternal.ImportObjectFromExcelRow(excelRows[i], 0, mInternal.MbsObjects.Count);
					mExternal.ImportObjectFromExcelRow(excelRows[i], mInternal.ColumnsCount, mExternal.KnxObjects.Count);
				}
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("Error PopulateProjectFromDataGridView", ex);
				mInternal.MbsObjects = mbsRestore;
				mExternal.KnxObjects = knxRestore;
				return false;
			}
			UpdateSignalsGridView("", new EventArgs());
			return true;
		}

		/// <summary>
		/// Validates the internal and external slices of an Excel row separately, split as in
		/// UpdateObjectsFromRowInfo, with cells made editable for the check. RowValidation values
		/// are compared with &gt;, so the higher value wins. An internal ERROR stops before the
		/// external check; the external result and its message replace the internal ones only when
		/// higher, and the conversion result is returned only when higher than the external one.
		/// </summary>
		public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
		{
			DataGridViewRow dataGridViewRow = new DataGridViewRow();
			for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
			{
				DataGridViewCell dataGridViewCell = (DataGridViewCell)row.Cells[i].Clone();
				dataGridViewCell.Value = row.Cells[i].Value;
				dataGridViewRow.Cells.Add(dataGridViewCell);
				dataGridViewCell.ReadOnly = false;
			}
			RowValidation rowValidation = mInternal.CheckThisExcelRow(dataGridViewRow, out errorMessage);
			if (rowValidation != RowValidation.ERROR)
			{
				dataGridViewRow = new DataGridViewRow();
				int indexCfg;
				string externalErrorMessage;
				for (int j = mInternal.GetInternalCols().Count; j < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; j++)
				{
					DataGridViewCell dataGridViewCell2 = (DataGridViewCell)row.Cells[j].Clone();
					dataGridViewCell2.Value = row.Cells[j].Value;
					dataGridViewRow.Cells.Add(dataGridViewCell2);
					dataGridViewCell2.ReadOnly = false;
				}
				RowValidation rowValidation2 = mExternal.CheckThisExcelRow(dataGridViewRow, out externalErrorMessage, out indexCfg);
				if (rowValidation2 > rowValidation)
				{
					errorMessage = externalErrorMessage;
					return rowValidation2;
				}
				RowValidation rowValidation3 = CheckConversionRowIntegrity(row);
				if (rowValidation3 > rowValidation2)
				{
					return rowValidation3;
				}
			}
			return rowValidation;
		}

		/// <summary>
		/// Imports KNX objects from a grid whose Cells[0] checkbox marks rows to take. Mode 0
		/// appends checked rows, mode 1 clears both lists first, and mode 2 updates objects already
		/// using the row's group address and appends only rows whose address is unused. The Modbus
		/// description is built by the KNX side from the chosen description parts and separator. On
		/// any exception both lists are restored from the ForRestore snapshots and a message names
		/// the last row index reached, if any.
		/// </summary>
		public override void PopulateProjectFromKNXDataGridView(DataGridView dgv, int replaceMode, bool descGP, bool descGS, bool descGA, bool descObjName, string separator, bool isESF)
		{
			mInternal.MbsObjectsForRestore = new List<MbsObject>();
			mInternal.MbsObjectsForRestore = mInternal.MbsObjects.ToList();
			mExternal.KnxObjectsForRestore = new List<KnxComObject>();
			mExternal.KnxObjectsForRestore = mExternal.KnxObjects.ToList();
			int num = -1;
			try
			{
				if (replaceMode == 0)
				{
					for (int i = 0; i < dgv.Rows.Count; i++)
					{
						if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
						{
							num = i;
							mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.MbsObjects.Count, isESF, mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, -1));
							mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
						}
					}
				}
				else if (replaceMode == 1)
				{
					mInternal.MbsObjects.Clear();
					mExternal.KnxObjects.Clear();
					for (int j = 0; j < dgv.Rows.Count; j++)
					{
						if (Convert.ToBoolean(dgv.Rows[j].Cells[0].Value))
						{
							num = j;
							mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[j], mInternal.MbsObjects.Count, isESF, mExternal.ExtractDescriptionFromESF(dgv.Rows[j], descGP, descGS, descGA, descObjName, separator, -1));
							mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[j], mExternal.KnxObjects.Count, isESF);
						}
					}
				}
				else if (replaceMode == 2)
				{
					for (int k = 0; k < dgv.Rows.Count; k++)
					{
						if (!Convert.ToBoolean(dgv.Rows[k].Cells[0].Value))
						{
							continue;
						}
						num = k;
						List<int> list;
						// The group address is read from column 4 for ESF rows and from column 5
						// otherwise.
						if (isESF)
						{
							list = mExternal.CheckIfGAExist(dgv.Rows[k].Cells[4].Value.ToString());
						}
						else
						{
							list = mExternal.CheckIfGAExist(dgv.Rows[k].Cells[5].Value.ToString());
						}
						if (list.Count == 0)
						{
							mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[k], mInternal.MbsObjects.Count, isESF, mExternal.ExtractDescriptionFromESF(dgv.Rows[k], descGP, descGS, descGA, descObjName, separator, -1));
							mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[k], mExternal.KnxObjects.Count, isESF);
							continue;
						}
						// Every object already using the address is replaced, so one row can
						// update several pairs.
						foreach (int item in list)
						{
							mInternal.ReplaceObjectFromESFRow(dgv.Rows[k], item, isESF);
							mExternal.ReplaceObjectFromESFRow(dgv.Rows[k], descGP, descGS, descGA, descObjName, separator, item, isESF);
						}
					}
				}
				UpdateSignalsGridView("", new EventArgs());
				mInternal.MbsObjectsForRestore.Clear();
				mExternal.KnxObjectsForRestore.Clear();
			}
			catch (Exception e)
			{
				SessionLog.WriteError(e);
				if (num == -1)
				{
					MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_unableUpdate, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_unableUpdateIndex + num, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				mInternal.MbsObjects = mInternal.MbsObjectsForRestore.ToList();
				mExternal.KnxObjects = mExternal.KnxObjectsForRestore.ToList();
				mInternal.MbsObjectsForRestore.Clear();
				mExternal.KnxObjectsForRestore.Clear();
			}
		}

		/// <summary>
		/// Modbus form changes can request a save flag, a full grid refresh and new column names;
		/// the column-name event carries COL_ADDRESS as sender and the names in Args.
		/// </summary>
		private void UpdateInfoInternal(object sender, EventArgs e)
		{
			bool saveStatus = false;
			bool updateGrid = false;
			bool updateColumnName = false;
			mInternal.UpdateInfoInternal(sender, e, ref saveStatus, ref updateGrid, ref updateColumnName);
			if (saveStatus)
			{
				UpdateNeedSave(sender, e);
			}
			if (updateGrid)
			{
				UpdateSignalsGridView("", e);
			}
			if (updateColumnName)
			{
				EventHandler updateColumnNameGridView = UpdateColumnNameGridView;
				MyEventArgs myEventArgs = new MyEventArgs(new object[0]);
				myEventArgs.Args = mInternal.GetNameColumnByBase();
				updateColumnNameGridView(mInternal.COL_ADDRESS, myEventArgs);
			}
		}

		/// <summary>
		/// Only the save flag is relayed from the KNX form.
		/// </summary>
		private void UpdateInfoExternal(object sender, EventArgs e)
		{
			bool saveStatus = false;
			mExternal.UpdateInfoExternal(sender, e, ref saveStatus);
			if (saveStatus)
			{
				UpdateNeedSave(sender, e);
			}
		}

		/// <summary>
		/// Visible column indexes from both sides in one list, KNX indexes offset by the internal
		/// column count to match the row layout.
		/// </summary>
		public override List<int> GetListVisibleCols()
		{
			List<int> list = new List<int>();
			int initIndex = 0;
			mInternal.GetVisibleColumns(list, initIndex);
			initIndex += mInternal.ColumnsCount;
			mExternal.GetVisibleColumns(list, initIndex);
			return list;
		}

		/// <summary>
		/// The conversion columns are added only when conversions are enabled.
		/// </summary>
		public override List<DataGridViewColumn> GetSpecificColumnHeaders()
		{
			List<DataGridViewColumn> list = new List<DataGridViewColumn>();
			if (ConversionsEnabled())
			{
				list.AddRange(JalvirixConversion.GetColumnHeaders());
			}
			return list;
		}

		public override void LoadInternalConfigOptions(Control _form)
		{
			frmInternalMBS internalMbs = (frmInternalMBS)_form;
			mInternal.LoadFormOptions(internalMbs);
		}

		public override void LoadExternalConfigOptions(Control _form)
		{
			QuameTix.Protocols.KNX.External.frmExternalKnx frmExternalKnx2 = (QuameTix.Protocols.KNX.External.frmExternalKnx)_form;
			frmExternalKnx2.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mExternal.PhysicalAddress);
			frmExternalKnx2.cb_useExtAddresses.Checked = mExternal.UseExtendedAddresses;
		}

		/// <summary>
		/// Only columns past the first external column cycle a KNX flag value, computed from the
		/// current text and the column index within the external block; other columns return two
		/// spaces. Because the test is strictly greater, the column at exactly
		/// mInternal.ColumnsCount is not passed on.
		/// </summary>
		public override string GetButtonValue(object value, int columnIndex)
		{
			string result = "  ";
			string text = (string)value;
			if (columnIndex > mInternal.ColumnsCount)
			{
				result = mExternal.GetNextFlagValue(text, columnIndex - mInternal.ColumnsCount);
			}
			return result;
		}

		public override bool CheckWriteEnabledInternal(int index)
		{
			return mInternal.GetWriteEnabled(index);
		}

		public override bool CheckWriteEnabledExternal(int index)
		{
			return mExternal.GetWriteEnabled(index);
		}

		/// <summary>
		/// Hides cb_autoBacName and b_autoEnumBacInstance and wires the two auto-enumeration
		/// requests to this project.
		/// </summary>
		public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
		{
			stuControl.cb_autoBacName.Visible = false;
			stuControl.b_autoEnumBacInstance.Visible = false;
			stuControl.AutoEnumRegister += AutoEnumRegister;
			stuControl.AutoEnumKNX += AutoEnumKNX;
			return stuControl;
		}

		/// <summary>
		/// The sender carries the start index and increment and e.Args[0] holds the selected cells;
		/// the save flag is raised only when the Modbus side reports success.
		/// </summary>
		public void AutoEnumRegister(object sender, MyEventArgs e)
		{
			AutoEnumStruct registersAutoEnumStruct = (AutoEnumStruct)sender;
			DataGridViewSelectedCellCollection selectedCellCollection = (DataGridViewSelectedCellCollection)e.Args[0];
			if (!mInternal.AutoEnumRegisters(registersAutoEnumStruct.StartIndex, registersAutoEnumStruct.Increment, selectedCellCollection))
			{
				return;
			}
			UpdateNeedSave(sender, e);
		}

		/// <summary>
		/// Like AutoEnumRegister, with start address, increment and level; the internal column
		/// count lets the KNX side locate its columns in the selection.
		/// </summary>
		public void AutoEnumKNX(object sender, MyEventArgs e)
		{
			KnxAutoEnumStruct grpAddrAutoEnumStruct = (KnxAutoEnumStruct)sender;
			DataGridViewSelectedCellCollection selectedCellCollection = (DataGridViewSelectedCellCollection)e.Args[0];
			if (!mExternal.AutoEnumGroupAddresses(grpAddrAutoEnumStruct.StartAddress, grpAddrAutoEnumStruct.Increment, grpAddrAutoEnumStruct.Level, selectedCellCollection, mInternal.ColumnsCount))
			{
				return;
			}
			UpdateNeedSave(sender, e);
		}

		/// <summary>
		/// Swaps the 1-based IDs of two rows in both column 0 and the first external column, which
		/// repeats the ID. Example: a row showing 5 moved above one showing 4 ends with 4 and the
		/// other with 5.
		/// </summary>
		public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
		{
			int num = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
			dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
			dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
			prevRow.Cells[0].Value = num.ToString();
			prevRow.Cells[mInternal.ColumnsCount].Value = num.ToString();
		}

		/// <summary>
		/// Columns beyond both protocol blocks, such as the conversion cells, always allow multiple
		/// changes.
		/// </summary>
		public override bool ColumnAllowMultiChange(int columnIndex)
		{
			bool result = true;
			if (columnIndex < mInternal.ColumnsCount)
			{
				result = mInternal.CheckColumnMultiselect(columnIndex);
			}
			else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
			{
				result = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
			}
			return result;
		}

		public override bool IsEnabledObject(int objectId)
		{
			return true;
		}

		/// <summary>
		/// Besides the internal check, columns past both protocol blocks also need both sides to
		/// allow copying conversions between the two rows.
		/// </summary>
		public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
		{
			if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
			{
				return false;
			}
			if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count && !CheckConversionMultiAllowed(firstRowIndex, rowIndex))
			{
				return false;
			}
			return true;
		}

		private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
		{
			return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
		}

		public override InternalProtocol GetInternalProtocol()
		{
			return mInternal;
		}

		public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
		{
			return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
		}

		public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
		{
			return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
		}

		/// <summary>
		/// Sends the column to the side that owns it, shifting KNX columns to their own index;
		/// columns past both blocks always pass.
		/// </summary>
		public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
		{
			errorMessage = "";
			RowValidation rowValidation;
			if (mInternal.ColumnsCount <= colIndex)
			{
				if (mInternal.ColumnsCount > colIndex || colIndex >= mInternal.ColumnsCount + mExternal.ColumnsCount)
				{
					return true;
				}
				return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowValidation);
			}
			return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowValidation);
		}

		/// <summary>
		/// Only the KNX DPT column uses custom combo-box drawing.
		/// </summary>
		internal override bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
		{
			if (columnIndex == mInternal.ColumnsCount + mExternal.COL_DPT)
			{
				return true;
			}
			return false;
		}

		public override int[] GetInternalIdxToHide()
		{
			return new int[1] { 8 };
		}

		public override bool HasGatewayImage => true;

		public override bool HasModelSelector => true;

		public override bool HasGatewayInformation => true;

		public override bool HasSupportedLicenses => true;

		public override bool HasSupportedOrderCodes => true;

		public override string GetImagePath => null;

		public override string[] GetInformationGateway => new string[1] { "*Some extra features are only available for S700 products" };

		/// <summary>
		/// Five license tiers, in the same order as the order codes from GetOrderCodes and the
		/// tiers in GetLicenseComment.
		/// </summary>
		public override string[] GetAvailableLicense(bool isDualTemplate = false)
		{
			return new string[5] { "100 points", "250 points", "600 points", "1200 points", "3000 points" };
		}

		public override string[] GetOrderCodes(bool isDualTemplate = false)
		{
			return new string[5] { "IN701KNX1000000", "IN701KNX2500000", "IN701KNX6000000", "IN701KNX1K20000", "IN701KNX3K00000" };
		}
	}
}
