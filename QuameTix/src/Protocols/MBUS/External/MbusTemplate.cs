/*
 * Loads, displays and exports device templates that pair one M-Bus device's signals with objects
 * of one internal protocol: a BACnet server, KNX, or a Modbus server. Load reads an encrypted or
 * plain XML file into fresh protocol holders and into shared Filters and Operations conversion
 * lists. The populate methods then turn that state into grid columns and rows, where row i joins
 * internal object i with M-Bus object i. Each GenerateTemplate overload takes the project objects
 * of one device, renumbers them, rebuilds the conversion, state and map references, and writes a
 * file in the same layout Load reads. The protocol holders exist only after Load or a
 * GenerateTemplate call, so every other member depends on one of them running first.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Projects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.MBUS.External
{
	/// <summary>
	/// Holds one template at a time. The M-Bus object list and the active internal object list are
	/// kept aligned by position, and the grid, enable and rename methods all rely on that
	/// alignment.
	/// </summary>
	public class MbusTemplate
	{
		/// <summary>
		/// External M-Bus holder. Load and each GenerateTemplate overload create it, and it is null
		/// before either runs, so every member that reads it throws until one of them has been
		/// called.
		/// </summary>
		private ExternalMbus mbusProtocol;
		/// <summary>
		/// Internal holders. Load creates all three, but each GenerateTemplate overload recreates
		/// only the one it exports, so the other two keep whatever an earlier call left in them.
		/// </summary>
		private InternalMbs modbusProtocol;
		private InternalBacNet bacnetProtocol;
		private InternalKnx knxProtocol;
		/// <summary>
		/// ParseXMLMbusProtocol points this at the same list object the M-Bus holder owns. It does
		/// not follow a later replacement of that list by GenerateXMLTemplateExternal.
		/// </summary>
		private List<MbusObject> mbusObjects;
		/// <summary>
		/// Selects which internal holder the populate, visibility and modify methods use. Load
		/// first stores its argument here, and ParseXMLInternalProtocol then overwrites it from the
		/// template's ProtocolType attribute.
		/// </summary>
		private Internal_Protocol internalProtocol;
		/// <summary>
		/// Parsed from the header's Version attribute; mapsVersion below comes from MAPSVersion.
		/// </summary>
		private Version templateVersion;
		private Version mapsVersion;
		/// <summary>
		/// Becomes true only at the end of a successful Load. Nothing here resets it, so a later
		/// failed Load leaves an earlier true in place.
		/// </summary>
		private bool initialized;
		/// <summary>
		/// OEM code taken from the header's optional Author attribute; it is -1 when that attribute
		/// is absent.
		/// </summary>
		private int authorOEM;

		//EXTERNAL PROTOCOL		
		public bool ImportDisabled { get; set; }
		public Version VersionTemplate
		{
			get { return this.templateVersion; }
		}
		public MbusDevice MBUSDevice { get; set; }
		//Internal Protocol
		//Modbus
		public List<QuameTix.Protocols.MB.MbsObject> MBSObjects { get { return this.modbusProtocol.MbsObjects; } }
		//BACnet
		public List<QuameTix.Protocols.BAC.BACNetSrvObject> BACObjects { get { return this.bacnetProtocol.BacObjects; } }
		/// <summary>
		/// These pass straight through to the BACnet holder's lists, so they throw until Load has
		/// created that holder.
		/// </summary>
		public List<QuameTix.Protocols.BAC.BinaryStatesConfigObject> BinaryStates { get { return this.bacnetProtocol.BinaryStateValues; } }
		public List<QuameTix.Protocols.BAC.MultiStatesConfigObject> MultistateStates { get { return this.bacnetProtocol.MultiStateValues; } }
		public List<QuameTix.Protocols.BAC.BACnetMAPState> MAPTable { get { return this.bacnetProtocol.MapTables; } }

		//KNX
		public List<QuameTix.Protocols.KNX.KnxComObject> KNXObjects { get { return this.knxProtocol.KnxObjects; } }

		//CONVERSIONS
		public List<Conversion> Operations { get; set; }
		/// <summary>
		/// Input-side conversions. Load fills this from the second out list of the conversions
		/// parser, and GenerateTemplate rebuilds it so it holds only the conversions the exported
		/// objects use.
		/// </summary>
		public List<Conversion> Filters { get; set; }
		public Version VersionMAPS
		{
			get { return this.mapsVersion; }
		}
		/// <summary>
		/// Value parsed from the Author attribute in the template header.
		/// </summary>
		public int AuthorOEM { get { return this.authorOEM; } }
		public bool Initialized
		{
			get { return this.initialized; }
		}

		#region CTOR
		/// <summary>
		/// Leaves every holder null. Load or a GenerateTemplate overload must run before the
		/// populate, modify or list members are used.
		/// </summary>
		public MbusTemplate()
		{
			
		}
		#endregion

		#region PUBLIC METHODS

		#region LOAD TEMPLATE

		/// <summary>
		/// Load a M-Bus configuration template
		/// </summary>
		/// <param name="filePath">Path for the template to be load</param>
		/// <param name="internalProtocol">Internal protocol for the template to be load</param>
		/// <param name="project">Project to be load with the template</param>
		/// <param name="err">Return a MbusTemplate_error if the something went wrong loading the template</param>
		/// <returns>true if template is load. False template not load</returns>
		public bool Load(string filePath, Internal_Protocol internalProtocol, IntesisProject project, out MbusTemplateError err, bool encrypted = true)
		{
			try
			{
                // This value holds only until ParseXMLInternalProtocol reads the template's own
                // ProtocolType and replaces it.
                this.internalProtocol = internalProtocol;

                // New holders are created on every call. Objects from an earlier template are
                // therefore dropped even when this load fails further down.
                this.mbusProtocol = new ExternalMbus(project, false);
				this.modbusProtocol = new InternalMbs(false, true, 30000, false);
				this.bacnetProtocol = new InternalBacNet(false);
				this.knxProtocol = new InternalKnx(false, DptSpecificSelection.COMMON);

                // When encrypted is false, the file is read as plain text.
                string xml = "";
                // Decrypt the template file
                if (encrypted)
                {
                    // Any failure while reading or decrypting, including an exception thrown by
                    // the decryptor itself, becomes an exception with the message READ_FILE. The
                    // outer catch maps that message to MbusTemplateError.READ_FILE.
                    try
                    {
                        byte[] templateEncrypted = System.IO.File.ReadAllBytes(filePath);
                        xml = TemplateCryptoMatic.decryptTemplate(templateEncrypted);
                    }
                    catch(Exception)
                    {
                        throw new Exception("READ_FILE");
                    }
                    
                    // A null result from the decryptor, as opposed to an exception, is reported as
                    // DECRYPT_TEMPLATE instead of READ_FILE.
                    if (xml == null)
                    {
                        err = MbusTemplateError.DECRYPT_TEMPLATE;
                        return false;
                    }
                }
                else
                {
                    // A plain file that cannot be read takes the same READ_FILE route as an
                    // encrypted one.
                    try
                    {
                        xml = System.IO.File.ReadAllText(filePath);
                    }
                    catch (Exception)
                    {
                        throw new Exception("READ_FILE");
                    }
                }
				
				//Load the document
				XmlDocument xDoc = new XmlDocument();
				try
                {
                    // Malformed XML is reported as LOAD_XML, and the exception is logged.
                    xDoc.LoadXml(xml);
                }
				catch (Exception ex)
				{
					err = MbusTemplateError.LOAD_XML;
                    SessionLog.WriteError("Exception loading XML", ex);
                    return false;
				}

				//Get the root
				XmlNode nTemplate = xDoc.SelectSingleNode(@"Template");
				// If the document has no Template root, nTemplate is null and the catch in
				// ParseTemplateHeader turns the null access into PARSE_TEMPLATE_HEADER. The lines
				// below can therefore rely on nTemplate being set.
				if (!this.ParseTemplateHeader(nTemplate)) {err = MbusTemplateError.PARSE_TEMPLATE_HEADER; return false; }

				//Parsing External Protocol
				XmlNode xmlNode = nTemplate.SelectSingleNode(@"ExternalProtocol");
				// The M-Bus side is parsed first. The populate methods later index the internal
				// objects by the positions of these M-Bus objects.
				if (!this.ParseXMLMbusProtocol(xmlNode)) { err = MbusTemplateError.PARSE_XML_MBUS; return false; }

				//Parsing Internal Protocol
				if (!this.ParseXMLInternalProtocol(nTemplate.SelectSingleNode("InternalProtocol"))) { err = MbusTemplateError.PARSE_XML_INTERNAl; return false; }

				//Parsing conversions
				List<Conversion> conversionsInput;
				List<Conversion> conversionsOutput;

				// Output conversions become Operations and input conversions become Filters. The
				// objects' OperationIDs and FilterIDs index into these two lists.
				if (!XmlUtils.ParseConversionsFromXML(nTemplate.SelectSingleNode("Conversions"), out conversionsOutput, out conversionsInput))
				{ err = MbusTemplateError.PARSE_CONVERSIONS; return false; }
			
				this.Operations = conversionsOutput;
				this.Filters = conversionsInput;	
				
				this.initialized = true;
				err = MbusTemplateError.OK;				

				return true;
			}
			catch (Exception ex)
			{
                // Only the READ_FILE marker thrown above is recognised by its message. Any other
                // unexpected exception, such as one from a holder constructor, becomes the general
                // LOAD error.
                if (ex.Message.Equals("READ_FILE"))
                {
					err = MbusTemplateError.READ_FILE;
				}
                else
                {
                    err = MbusTemplateError.LOAD;
                }
                SessionLog.WriteError(ex);
				
				return false;
			}
		}
		
		#endregion

		#region POPULATE TEMPLATE

		/// <summary>
		/// Four M-Bus columns are hidden: IGNORED1, NUMBER, IGNORED2 and COMMENTS. Every other
		/// index is shown, including RESERVED2, VIF and any value outside the enum.
		/// </summary>
		internal bool ExternalVisibleColumn(int index)
		{
			switch (index)
			{
				case (int)Mbus_cols.IGNORED1:
				case (int)Mbus_cols.NUMBER:
				case (int)Mbus_cols.IGNORED2:
				case (int)Mbus_cols.COMMENTS:return false;
				case (int)Mbus_cols.RESERVED2:
				case (int)Mbus_cols.VIF:return true;	
				default:return true;
			}
		}

		/// <summary>
		/// Visibility depends on the internal protocol chosen at load. Only the listed columns of
		/// that protocol are shown. Every unlisted index is hidden, and so is every index when the
		/// protocol is NOT_DEFINED.
		/// </summary>
		internal bool InternalVisibleColumn(int index)
		{
			switch (this.internalProtocol)
			{
				#region BACNET
				case Internal_Protocol.BACNET:
					{
						switch (index)
						{
							case (int)Bacnet_cols.INSTANCE:
							case (int)Bacnet_cols.OBJECT:
							case (int)Bacnet_cols.NOTIFICATION:
							//Selected ones at input
							case (int)Bacnet_cols.INITIALVALUE:
							//Enable / Name
							case (int)Bacnet_cols.NAME:
								{
									return true;												
								}
							//Hidden columns
							case (int)Bacnet_cols.PRIORITY:
								{
									return false;
								}
							default:
								{
									return false;
								}
						}
					}
					#endregion BACNET
					#region KNX
				case Internal_Protocol.KNX:
					{
						switch (index)
						{
							case (int)Knx_cols.GROUPADDRESS:
							case (int)Knx_cols.FLAGS_E:
							case (int)Knx_cols.FLAGS_C:
							case (int)Knx_cols.FLAGS_R:
							case (int)Knx_cols.FLAGS_W:
							case (int)Knx_cols.FLAGS_T:
							case (int)Knx_cols.FLAGS_I:
							case (int)Knx_cols.KNXTYPE:
							case (int)Knx_cols.ACTIVE:
								{ return true; }
							// DPT, PRIORITY and NAME are listed separately but return the same
							// hidden result as the default case.
							case (int)Knx_cols.DPT: //Hidden output data type
							case (int)Knx_cols.PRIORITY:
							case (int)Knx_cols.NAME:
								{ return false; }
							default: { return false; }
						}
					}
					#endregion KNX
				case Internal_Protocol.MBS:
					{
						switch (index)
						{
							case (int)Mb_cols.ADDRESS:
							case (int)Mb_cols.TYPE:
							case (int)Mb_cols.SIZE:
							case (int)Mb_cols.WORD_ORDER:
							case (int)Mb_cols.BYTE_ORDER:
							case (int)Mb_cols.DATA_TYPE:
							case (int)Mb_cols.BIT:
							case (int)Mb_cols.MIN:
							case (int)Mb_cols.MAX:
								return true;
							default:
								return false;
						}
					}
				default:
					{
						return false;
					}
			}
		}
		
		/// <summary>
		/// Populate the M-Bus, Modbus, BACnet or KNX table with the template
		/// </summary>
		/// <param name="dataRows">M-Bus,Modbus, BACnet or KNX rows to populate with the template</param>
		/// <param name="err">Return a MbusTemplate_error if the something went wrong loading the template</param>
		/// <returns>true if table is populate. False table not populate</returns>
		public bool PopulateTemplateTable(ref List<DataGridViewRow> dataRows, out MbusTemplateError err)
		{
			// The ref list is replaced, not appended to, so whatever the caller passed in is
			// discarded.
			dataRows = new List<DataGridViewRow>();
			Int32 count = 0;
			try
			{
				//ROWS
				for (int cnt = 0; cnt < this.mbusProtocol.MbusObjects.Count; cnt++)
				{
					// Row cnt is built from M-Bus object cnt and internal object cnt at the same
					// index. The internal list must be at least as long as the M-Bus list; a
					// shorter one throws inside the loop and ends in the catch.
					DataGridViewRow row = new DataGridViewRow();

					//Create the row
					switch (this.internalProtocol)
					{
						// Cells are appended in the order internal, then M-Bus, then conversions,
						// which is the column order PopulateTemplateColumns produces. Changing one
						// order without the other misaligns the grid. With NOT_DEFINED no internal
						// cells are added.
						case Internal_Protocol.BACNET:
							this.bacnetProtocol.PopulateRow(ref row, cnt, null, false, false, "");
							break;
						case Internal_Protocol.KNX:
							this.knxProtocol.PopulateRow(ref row, cnt);
							break;
						case Internal_Protocol.MBS:
							this.modbusProtocol.PopulateRow(ref row, cnt, false);
							break;
					}

					this.mbusProtocol.PopulateRow(ref row, cnt);
					PopulateRowConversions(ref row, cnt);
					dataRows.Add(row);
					count++;
				}
			}
			catch (Exception ex)
			{
				SessionLog.WriteError(Properties.Resources.message_errorDataGrid, ex);
				// On any failure the partly built rows are dropped, so the caller never receives a
				// half-filled table.
				dataRows.Clear();
				err = MbusTemplateError.POPULATE_TEMPLATE_TABLE; 
				return false;
			}

			err = MbusTemplateError.OK;
			return true;
		}

		/// <summary>
		/// Builds a copy of object i with its copy constructor, sets the enabled flag on the copy
		/// and stores it back at index i. With NOT_DEFINED nothing changes. i must be a valid index
		/// into the active internal list.
		/// </summary>
		internal void ModifyEnabledObjStatus(Int32 i, Boolean enabled)
		{
			switch (this.internalProtocol)
			{
				case Internal_Protocol.BACNET:
					BACNetSrvObject mBac = new BACNetSrvObject(this.bacnetProtocol.BacObjects[i]);
					mBac.Active = enabled;
					this.bacnetProtocol.BacObjects[i] = mBac;
					break;
				case Internal_Protocol.KNX:
					QuameTix.Protocols.KNX.KnxComObject mKnx = new QuameTix.Protocols.KNX.KnxComObject(this.knxProtocol.KnxObjects[i]);
					mKnx.Enabled = enabled;
					this.knxProtocol.KnxObjects[i] = mKnx;
					break;
				case Internal_Protocol.MBS:
					QuameTix.Protocols.MB.MbsObject mMbs = new QuameTix.Protocols.MB.MbsObject(this.modbusProtocol.MbsObjects[i]);
					mMbs.IsEnabled = enabled;
					this.modbusProtocol.MbsObjects[i] = mMbs;
					break;
			}
		}

        /// <summary>
        /// Only BACnet names are limited. A name longer than 64 characters is cut to 64 and
        /// truncated is set to true. A shorter name leaves the flag unchanged, so a caller can pass
        /// one flag through many calls and check it once at the end. KNX and Modbus objects are
        /// left untouched.
        /// </summary>
        internal void ModifyNameObj(Int32 i, ref Boolean truncated)
        {
            switch (this.internalProtocol) {
                case Internal_Protocol.BACNET:
                    BACNetSrvObject mBac = new BACNetSrvObject(this.bacnetProtocol.BacObjects[i]);

                    //Name 64 chars
                    if (TypeUtils.TextBiggerThanMaximum(mBac.Name, 64))
                    {
                        truncated = true;
                    }
                    mBac.Name = TypeUtils.GetStringWithTruncate(mBac.Name, 64);

                    this.bacnetProtocol.BacObjects[i] = mBac;
                    break;
            }
        }

		/// <summary>
		/// Builds the single conversions cell that ends each row. Internal conversions give
		/// "-&gt;", M-Bus conversions give "&lt;-", both give "-&gt; / &lt;-", and neither leaves
		/// the cell empty. Example: BACnet object 3 has one filter and M-Bus object 3 has one
		/// operation; the internal check sets "-&gt;", then the M-Bus check finds "-&gt;" and
		/// writes "-&gt; / &lt;-".
		/// </summary>
		private void PopulateRowConversions(ref DataGridViewRow row, Int32 i)
		{
			DataGridViewTextBoxCell txtCell = new DataGridViewTextBoxCell();
			txtCell.Value = "";
			//Wheter internal
			switch (this.internalProtocol)
			{
				case Internal_Protocol.BACNET:
					if ((this.bacnetProtocol.BacObjects[i].FilterIDs.Count > 0) || (this.bacnetProtocol.BacObjects[i].OperationIDs.Count > 0))
					{
						txtCell.Value = "->";
					}
					break;
				case Internal_Protocol.KNX:
					if ((this.knxProtocol.KnxObjects[i].FilterIDs.Count > 0) || (this.knxProtocol.KnxObjects[i].OperationIDs.Count > 0))
					{
						txtCell.Value = "->";
					}
					break;
				case Internal_Protocol.MBS:
					if ((this.modbusProtocol.MbsObjects[i].FilterIDs.Count > 0) || (this.modbusProtocol.MbsObjects[i].OperationIDs.Count > 0))
					{
						txtCell.Value = "->";
					}
					break;
			}

			//Wheter external
			if ((this.mbusProtocol.MbusObjects[i].FilterIDs.Count > 0) || (this.mbusProtocol.MbusObjects[i].OperationIDs.Count > 0))
			{
				// The combined marker is detected by comparing against the exact "->" string set
				// above, so the two literals must stay identical.
				if (txtCell.Value.ToString() == "->")
				{ txtCell.Value = "-> / <-"; }
				else
				{ txtCell.Value = "<-"; }
			}

			//Add the conversions cell
			row.Cells.Add(txtCell);
		}

		/// <summary>
		/// Populate the M-Bus, BACnet or KNX table column headers with the template
		/// </summary>
		/// <param name="_cols">M-Bus, BACnet or KNX table column headers to populate with the template</param>
		/// <param name="err">Return a MbusTemplate_error if the something went wrong loading the template</param>
		/// <returns>true if table column headers is populate. False table column headers not populate</returns>
		public bool PopulateTemplateColumns(ref List<DataGridViewColumn> _cols, out MbusTemplateError err)
		{
			// Columns come in three groups: internal first, then M-Bus, then the single
			// conversions column. This must match the cell order PopulateTemplateTable builds.
			_cols = new List<DataGridViewColumn>();
			List<DataGridViewColumn> internalCols = new List<DataGridViewColumn>();
			try
			{
				//Internal protocol columns at first
				switch (internalProtocol)
				{
					//BACNET
					case Internal_Protocol.BACNET:
						internalCols = this.bacnetProtocol.GetInternalCols();
						break;
					//KNX
					case Internal_Protocol.KNX:
						internalCols = this.knxProtocol.GetInternalCols();
						break;
					//MBS
					case Internal_Protocol.MBS:
						internalCols = this.modbusProtocol.GetInternalCols();
						break;
				}
				//All cols
				foreach (DataGridViewColumn col in internalCols)
				{
					//Add the column
					_cols.Add(col);

					//Alignment for the header
					col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomLeft;
				}

				#region EXTERNAL
				// The same local list variable is reused for each group of columns.
				internalCols = this.mbusProtocol.GetExternalCols();

				//All cols
				foreach (DataGridViewColumn col in internalCols)
				{
					//Add the column
					_cols.Add(col);

					//Alignment for the header
					col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomLeft;
				}
				#endregion EXTERNAL

				#region CONVERSIONS
				//CONVERSIONS
                internalCols = GetConversionCols();
				
				//All cols
				foreach (DataGridViewColumn col in internalCols)
				{
					//Add the column
					_cols.Add(col);
					//Alignment for the header
					col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomLeft;
				} 
				#endregion CONVERSIONS
			}
			catch (Exception ex)
			{
                SessionLog.WriteError(Properties.Resources.message_errorDataGrid, ex);
                // A partial column list is cleared so a failure never yields a grid whose columns
                // do not match its rows.
                _cols.Clear();
				err = MbusTemplateError.POPULATE_TEMPLATE_COLUMNS;
				return false;
			}

			err = MbusTemplateError.OK;
			return true;
		}
		#endregion POPULATE TEMPLATE

		#region GENERATE TEMPLATES
		/// <summary>
		/// Exports one M-Bus device paired with its BACnet objects. _mbusObjects and _bacObjects
		/// are parallel: position i in one matches position i in the other, and the BACnet list
		/// must be at least as long. Conversions, state tables and MAP entries are copied into
		/// fresh lists that hold only what the selected objects use. Every reference is rewritten
		/// to point into those lists before GenerateXMLTemplate writes the file.
		/// </summary>
		internal bool GenerateTemplate(IntesisProject mProject, MbusDevice dev, List<BACNetSrvObject> _bacObjects, List<MbusObject> _mbusObjects, List<Conversion> mFilters, List<Conversion> mOperations, List<BinaryStatesConfigObject> binaryStates, List<MultiStatesConfigObject> multiStates, List<BACnetMAPState> mapTable)
		{
			try
			{
				//For conversions
				List<BACNetSrvObject> bObjs = new List<BACNetSrvObject>();
				List<MbusObject> mObjs = new List<MbusObject>();

				// Filters and Operations are replaced, so after an export they hold the exported
				// conversions and no longer those of any loaded template. Only the BACnet and
				// M-Bus holders are recreated.
				Filters = new List<Conversion>();
				Operations = new List<Conversion>();
				bacnetProtocol = new InternalBacNet(false);
				mbusProtocol = new ExternalMbus(mProject, false);

				//Id to an index
				Int32 index = 0;

				#region ADD SELECTED ROWS
				// Objects of device dev are copied and renumbered by their position among that
				// device's objects. Example: if project objects 2, 5 and 7 belong to dev, they get
				// ConfigID and ExternalID 0, 1 and 2, with DeviceIndex 0. ToList gives each copy
				// its own ID lists, so the rewrites below do not touch the project's objects.
				for (int i = 0; i < _mbusObjects.Count; i++)
				{
					//Only objects of the device
					if (_mbusObjects[i].DeviceIndex == dev.Index)
					{
						//Set index to 0, filter and operations
						MbusObject mbusObj = new MbusObject(_mbusObjects[i]);
						mbusObj.ConfigID = index;
						mbusObj.ExternalID = index;
						mbusObj.DeviceIndex = 0;
						mbusObj.FilterIDs = _mbusObjects[i].FilterIDs.ToList();
						mbusObj.OperationIDs = _mbusObjects[i].OperationIDs.ToList();
						mObjs.Add(mbusObj);

						//Set index to 0, filter and operations
						BACNetSrvObject bacObj = new BACNetSrvObject(_bacObjects[i]);
						bacObj.ConfigID = (short)index;
						bacObj.ExternalID = index;
						bacObj.FilterIDs = _bacObjects[i].FilterIDs.ToList();
						bacObj.OperationIDs = _bacObjects[i].OperationIDs.ToList();
						bObjs.Add(bacObj);


						index++;
					}
				}
				#endregion

				#region GET CONVERSIONS
				//Norrmal conversions
				for (int i = 0; i < bObjs.Count; i++)
				{
					#region FILTERS
					// Each filter reference still holds a project index into mFilters. If
					// ConversionContained finds that conversion already in Filters, the reference
					// is pointed at the match. Otherwise the conversion is appended and the
					// reference points at the new last slot. Example: objects 0 and 1 both use
					// project filter 4; object 0 appends it at position 0, and object 1 finds it
					// at 0, so the file holds one copy.
					for (int j = 0; j < bObjs[i].FilterIDs.Count; j++)
					{
						Int32 idx =-1;
						if (JalvirixConversion.ConversionContained(mFilters[bObjs[i].FilterIDs[j].ConversionIndex], this.Filters, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(bObjs[i].FilterIDs[j]);
							// The ConversionId is rebuilt and stored back rather than edited in
							// place, and its index is narrowed to Int16.
							co.ConversionIndex = (Int16)idx;
							bObjs[i].FilterIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Filters.Add(mFilters[bObjs[i].FilterIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(bObjs[i].FilterIDs[j]);
							co.ConversionIndex = (Int16)(Filters.Count - 1);
							bObjs[i].FilterIDs[j] = co;
						}
					}

					//MBUS
					for (int j = 0; j < mObjs[i].FilterIDs.Count; j++)
					{
						// M-Bus filters use the same Filters list as the BACnet side. A conversion
						// that ConversionContained reports as already present is therefore shared
						// by both sides and by several signals.
						Int32 idx = -1;
						if (JalvirixConversion.ConversionContained(mFilters[mObjs[i].FilterIDs[j].ConversionIndex], this.Filters, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].FilterIDs[j]);
							co.ConversionIndex = (Int16)idx;
							mObjs[i].FilterIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Filters.Add(mFilters[mObjs[i].FilterIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].FilterIDs[j]);
							co.ConversionIndex = (Int16)(Filters.Count - 1);
							mObjs[i].FilterIDs[j] = co;
						}
					}
					#endregion FILTERS

					#region OPERATIONS
					// Operations follow the same match-or-append scheme against mOperations and
					// the new Operations list, which is kept separate from Filters.
					for (int j = 0; j < bObjs[i].OperationIDs.Count; j++)
					{
						Int32 idx = -1;
						if (JalvirixConversion.ConversionContained(mOperations[bObjs[i].OperationIDs[j].ConversionIndex], this.Operations, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(bObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)idx;
							bObjs[i].OperationIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Operations.Add(mOperations[bObjs[i].OperationIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(bObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)(Operations.Count - 1);
							bObjs[i].OperationIDs[j] = co;
						}
					}

					// M-Bus operations share the Operations list in the same way that M-Bus
					// filters share Filters.
					for (int j = 0; j < mObjs[i].OperationIDs.Count; j++)
					{
						Int32 idx = -1;
						if (JalvirixConversion.ConversionContained(mOperations[mObjs[i].OperationIDs[j].ConversionIndex], this.Operations, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)idx;
							mObjs[i].OperationIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Operations.Add(mOperations[mObjs[i].OperationIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)(Operations.Count - 1);
							mObjs[i].OperationIDs[j] = co;
						}
					}
					#endregion OPERATIONS
				} 
				#endregion

				#region STATES AND MAPS
				//States
				List<BinaryStatesConfigObject> bsSetup = new List<BinaryStatesConfigObject>();
				List<MultiStatesConfigObject> msSetup = new List<MultiStatesConfigObject>();

				List<BACnetMAPState> mapSetup = new List<BACnetMAPState>();

				// State tables are handled only for objects whose LutIndex is not -1. The index is
				// resolved against the binary list or the multistate list depending on the object
				// type.
				for (int i = 0; i < bObjs.Count; i++)
				{
					if (bObjs[i].LutIndex != -1)
					{
						//Binary
						if (JalvirixBACnet.ObjectIsBinary(bObjs[i]))
						{
							Int32 idx;
							// A match means an earlier object already added this project table.
							// idx is its position in bsSetup and becomes the object's new
							// LutIndex.
							if (JalvirixBACnet.BACnetStateContained(bObjs[i].LutIndex, bsSetup, out idx))
							{
								BACNetSrvObject temp = new BACNetSrvObject(bObjs[i]);
								temp.LutIndex = idx;
								bObjs[i] = temp;
							}
							else
							{
								//ADD state table
								BinaryStatesConfigObject _stateTem = new BinaryStatesConfigObject(binaryStates[bObjs[i].LutIndex]);
								// The copy keeps the project's table index, by which later objects
								// find it; the tables are renumbered 0..n-1 once all are matched.
								_stateTem.Index = bObjs[i].LutIndex;
								bsSetup.Add(_stateTem);
								//Update reference
								BACNetSrvObject temp = new BACNetSrvObject(bObjs[i]);
								// A newly added table sits at the end of bsSetup. Example: the
								// first binary object uses project table 3 and gets 0; a later
								// object using table 3 matches and also gets 0; an object using
								// table 1 gets 1.
								temp.LutIndex = bsSetup.Count - 1;
								bObjs[i] = temp;
							}
						}

						//Multistate
						if (JalvirixBACnet.ObjectIsMultistate(bObjs[i]))
						{
							// The multistate check runs on the object as the binary branch may
							// have just replaced it. The same match-or-append scheme fills msSetup
							// from multiStates.
							Int32 idx;
							if (JalvirixBACnet.BACnetStateContained(bObjs[i].LutIndex, msSetup, out idx))
							{
								BACNetSrvObject temp = new BACNetSrvObject(bObjs[i]);
								temp.LutIndex = idx;
								bObjs[i] = temp;
							}
							else
							{
								//ADD state table
								MultiStatesConfigObject _stateTem = new MultiStatesConfigObject(multiStates[bObjs[i].LutIndex]);
								_stateTem.Index = bObjs[i].LutIndex;
								msSetup.Add(_stateTem);
								//Update reference
								BACNetSrvObject temp = new BACNetSrvObject(bObjs[i]);
								temp.LutIndex = msSetup.Count - 1;
								bObjs[i] = temp;
							}
						}
					}
				}

				//Maps
				for (int i = 0; i < bObjs.Count; i++)
				{
					// MapIndex values -1 and 255 are left as they are and add no map entry. Any
					// other value is matched or appended into mapSetup in the same way as the
					// state tables.
					if ((bObjs[i].MapIndex != -1) && (bObjs[i].MapIndex != 255))
					{
						Int32 idx=-1;
						if (JalvirixBACnet.BACnetMAPContained(bObjs[i].MapIndex, mapSetup, out idx))
						{
							BACNetSrvObject temp = new BACNetSrvObject(bObjs[i]);
							temp.MapIndex = idx;
							bObjs[i] = temp;
						}
						else
						{
							//ADD map
							BACnetMAPState mmap = new BACnetMAPState(mapTable[bObjs[i].MapIndex]);
							mmap.Index = bObjs[i].MapIndex;
							mapSetup.Add(mmap);
							//Update reference
							BACNetSrvObject temp = new BACNetSrvObject(bObjs[i]);
							temp.MapIndex = mapSetup.Count - 1;
							bObjs[i] = temp;
						}
					}
				} 
				// Written numbered 0..n-1, the LutIndex and MapIndex the objects now hold.
				for (int i = 0; i < bsSetup.Count; i++) bsSetup[i].Index = i;
				for (int i = 0; i < msSetup.Count; i++) msSetup[i].Index = i;
				for (int i = 0; i < mapSetup.Count; i++) mapSetup[i].Index = i;
				#endregion


				// The file is written only after every reference points into the new lists,
				// because the writer serializes the objects and tables as they stand.
				if (!this.GenerateXMLTemplate(dev, mObjs, bObjs, bsSetup, msSetup, mapSetup))
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("Unable to GenerateMBUSTemplate. Error: " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Performs the same export as the BACnet overload, but pairs the M-Bus objects with KNX
		/// objects and has no state or map tables. _knxObjects must be parallel to _mbusObjects and
		/// at least as long.
		/// </summary>
		internal bool GenerateTemplate(IntesisProject mProject, MbusDevice dev, List<QuameTix.Protocols.KNX.KnxComObject> _knxObjects, List<MbusObject> _mbusObjects, List<Conversion> mFilters, List<Conversion> mOperations)
		{
			try
			{
				//For conversions
				List<KnxComObject> kObjs = new List<KnxComObject>();
				List<MbusObject> mObjs = new List<MbusObject>();

				Filters = new List<Conversion>();
				Operations = new List<Conversion>();
				// Only the KNX and M-Bus holders are recreated here; Filters and Operations are
				// rebuilt as before.
				knxProtocol = new InternalKnx(false, DptSpecificSelection.COMMON);
				mbusProtocol = new ExternalMbus(mProject, false);

				//Id to an index
				Int32 index = 0;

				#region ADD SELECTED ROWS
				for (int i = 0; i < _mbusObjects.Count; i++)
				{
					//Only objects of the device
					if (_mbusObjects[i].DeviceIndex == dev.Index)
					{
						//Set index to 0, filter and operations
						MbusObject mbusObj = new MbusObject(_mbusObjects[i]);
						mbusObj.ConfigID = index;
						mbusObj.ExternalID = index;
						mbusObj.DeviceIndex = 0;
						mbusObj.FilterIDs = _mbusObjects[i].FilterIDs.ToList();
						mbusObj.OperationIDs = _mbusObjects[i].OperationIDs.ToList();
						mObjs.Add(mbusObj);

						//Set index to 0, filter and operations
						QuameTix.Protocols.KNX.KnxComObject knxObj = new QuameTix.Protocols.KNX.KnxComObject(_knxObjects[i]);
						// KNX IDs are narrowed to short, in the same numbering the M-Bus copy
						// receives.
						knxObj.ConfigID = (short)index;
						knxObj.ExternalID = (short)index;
						knxObj.FilterIDs = _knxObjects[i].FilterIDs.ToList();
						knxObj.OperationIDs = _knxObjects[i].OperationIDs.ToList();
						kObjs.Add(knxObj);

						index++;
					}
				}
				#endregion

				#region GET CONVERSIONS
				//Norrmal conversions
				for (int i = 0; i < kObjs.Count; i++)
				{
					#region FILTERS
					// Filters and operations are deduplicated exactly as in the BACnet overload.
					// KNX and M-Bus references share one Filters list and one Operations list.
					for (int j = 0; j < kObjs[i].FilterIDs.Count; j++)
					{
						Int32 idx = -1;
						if (JalvirixConversion.ConversionContained(mFilters[kObjs[i].FilterIDs[j].ConversionIndex], this.Filters, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(kObjs[i].FilterIDs[j]);
							co.ConversionIndex = (Int16)idx;
							kObjs[i].FilterIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Filters.Add(mFilters[kObjs[i].FilterIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(kObjs[i].FilterIDs[j]);
							co.ConversionIndex = (Int16)(Filters.Count - 1);
							kObjs[i].FilterIDs[j] = co;
						}
					}

					//MBUS
					for (int j = 0; j < mObjs[i].FilterIDs.Count; j++)
					{
						Int32 idx = -1;
						if (JalvirixConversion.ConversionContained(mFilters[mObjs[i].FilterIDs[j].ConversionIndex], this.Filters, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].FilterIDs[j]);
							co.ConversionIndex = (Int16)idx;
							mObjs[i].FilterIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Filters.Add(mFilters[mObjs[i].FilterIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].FilterIDs[j]);
							co.ConversionIndex = (Int16)(Filters.Count - 1);
							mObjs[i].FilterIDs[j] = co;
						}
					}
					#endregion FILTERS

					#region OPERATIONS
					for (int j = 0; j < kObjs[i].OperationIDs.Count; j++)
					{
						Int32 idx = -1;
						if (JalvirixConversion.ConversionContained(mOperations[kObjs[i].OperationIDs[j].ConversionIndex], this.Operations, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(kObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)idx;
							kObjs[i].OperationIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Operations.Add(mOperations[kObjs[i].OperationIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(kObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)(Operations.Count - 1);
							kObjs[i].OperationIDs[j] = co;
						}
					}

					for (int j = 0; j < mObjs[i].OperationIDs.Count; j++)
					{
						Int32 idx = -1;
						if (JalvirixConversion.ConversionContained(mOperations[mObjs[i].OperationIDs[j].ConversionIndex], this.Operations, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)idx;
							mObjs[i].OperationIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Operations.Add(mOperations[mObjs[i].OperationIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)(Operations.Count - 1);
							mObjs[i].OperationIDs[j] = co;
						}
					}
					#endregion OPERATIONS
				} 
				#endregion

				// This overload writes a KNX InternalProtocol node, using the KNX dialog filter.
				if (!this.GenerateXMLTemplate(dev, mObjs, kObjs))
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("Unable to GenerateMBUSTemplate. Error: " + ex.Message);
				return false;
			}
		}
		
		/// <summary>
		/// Performs the same export again, pairing the M-Bus objects with Modbus server objects.
		/// _mbsObjects must be parallel to _mbusObjects and at least as long.
		/// </summary>
		internal bool GenerateTemplate(IntesisProject mProject, MbusDevice dev, List<QuameTix.Protocols.MB.MbsObject> _mbsObjects, List<MbusObject> _mbusObjects, List<Conversion> mFilters, List<Conversion> mOperations)
		{
			try
			{
				//For conversions
				List<MbsObject> mbsObjs = new List<MbsObject>();
				List<MbusObject> mObjs = new List<MbusObject>();

				Filters = new List<Conversion>();
				Operations = new List<Conversion>();
				// The Modbus holder is recreated with the same constructor arguments that Load
				// uses.
				modbusProtocol = new InternalMbs(false, true, 30000, false);
				mbusProtocol = new ExternalMbus(mProject, false);

				//Id to an index
				Int32 index = 0;

				#region ADD SELECTED ROWS
				for (int i = 0; i < _mbusObjects.Count; i++)
				{
					//Only objects of the device
					if (_mbusObjects[i].DeviceIndex == dev.Index)
					{
						//Set index to 0, filter and operations
						MbusObject mbusObj = new MbusObject(_mbusObjects[i]);
						mbusObj.ConfigID = index;
						mbusObj.ExternalID = index;
						mbusObj.DeviceIndex = 0;
						mbusObj.FilterIDs = _mbusObjects[i].FilterIDs.ToList();
						mbusObj.OperationIDs = _mbusObjects[i].OperationIDs.ToList();
						mObjs.Add(mbusObj);

						//Set index to 0, filter and operations
						QuameTix.Protocols.MB.MbsObject mbsObj = new QuameTix.Protocols.MB.MbsObject(_mbsObjects[i]);
						mbsObj.ConfigID = (short)index;
						mbsObj.ExternalID = (short)index;
						mbsObj.FilterIDs = _mbsObjects[i].FilterIDs.ToList();
						mbsObj.OperationIDs = _mbsObjects[i].OperationIDs.ToList();
						mbsObjs.Add(mbsObj);

						index++;
					}
				}
				#endregion

				#region GET CONVERSIONS
				//Norrmal conversions
				for (int i = 0; i < mbsObjs.Count; i++)
				{
					#region FILTERS
					// Modbus and M-Bus filter and operation references are remapped with the same
					// match-or-append scheme as the other overloads.
					for (int j = 0; j < mbsObjs[i].FilterIDs.Count; j++)
					{
						Int32 idx = -1;
						if (JalvirixConversion.ConversionContained(mFilters[mbsObjs[i].FilterIDs[j].ConversionIndex], this.Filters, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(mbsObjs[i].FilterIDs[j]);
							co.ConversionIndex = (Int16)idx;
							mbsObjs[i].FilterIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Filters.Add(mFilters[mbsObjs[i].FilterIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(mbsObjs[i].FilterIDs[j]);
							co.ConversionIndex = (Int16)(Filters.Count - 1);
							mbsObjs[i].FilterIDs[j] = co;
						}
					}

					//MBUS
					for (int j = 0; j < mObjs[i].FilterIDs.Count; j++)
					{
						Int32 idx = -1;
						if (JalvirixConversion.ConversionContained(mFilters[mObjs[i].FilterIDs[j].ConversionIndex], this.Filters, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].FilterIDs[j]);
							co.ConversionIndex = (Int16)idx;
							mObjs[i].FilterIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Filters.Add(mFilters[mObjs[i].FilterIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].FilterIDs[j]);
							co.ConversionIndex = (Int16)(Filters.Count - 1);
							mObjs[i].FilterIDs[j] = co;
						}
					}
					#endregion FILTERS

					#region OPERATIONS
					for (int j = 0; j < mbsObjs[i].OperationIDs.Count; j++)
					{
						Int32 idx = -1;
						if (JalvirixConversion.ConversionContained(mOperations[mbsObjs[i].OperationIDs[j].ConversionIndex], this.Operations, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(mbsObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)idx;
							mbsObjs[i].OperationIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Operations.Add(mOperations[mbsObjs[i].OperationIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(mbsObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)(Operations.Count - 1);
							mbsObjs[i].OperationIDs[j] = co;
						}
					}

					for (int j = 0; j < mObjs[i].OperationIDs.Count; j++)
					{
						Int32 idx = -1;
						if (JalvirixConversion.ConversionContained(mOperations[mObjs[i].OperationIDs[j].ConversionIndex], this.Operations, out idx))
						{
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)idx;
							mObjs[i].OperationIDs[j] = co;
						}
						else
						{
							//ADD conversion
							this.Operations.Add(mOperations[mObjs[i].OperationIDs[j].ConversionIndex]);
							//Update reference
							ConversionId co = new ConversionId(mObjs[i].OperationIDs[j]);
							co.ConversionIndex = (Int16)(Operations.Count - 1);
							mObjs[i].OperationIDs[j] = co;
						}
					}
					#endregion OPERATIONS
				} 
				#endregion

				// This overload writes a Modbus InternalProtocol node, using the Modbus dialog
				// filter.
				if (!this.GenerateXMLTemplate(dev, mObjs, mbsObjs))
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("Unable to GenerateMBUSTemplate. Error: " + ex.Message);
				return false;
			}
		}

		#endregion GENERATE TEMPLATES

		/// <summary>
		/// Return the m-bus objects in the template
		/// </summary>
		/// <returns></returns>
		public List<MbusObject> MBUSObjects()
		{
			// Returns the holder's list itself, so a caller's changes show up in later populate
			// calls. It throws until Load or GenerateTemplate has created the holder.
			return this.mbusProtocol.MbusObjects;
		}
		#endregion PUBLIC METHODS

		#region PRIVATE METHODS
		#region LOAD TEMPLATE
		//
		//Gets the protocol version of the template
		//
		private Boolean ParseTemplateHeader(XmlNode templateNode)
		{
			// Version and MAPSVersion are required and must parse as System.Version; a missing
			// attribute or an unparsable value fails the header. Author is optional and defaults
			// to "-1", but a non-numeric Author also fails the header.
			try
			{
				//Get the version of the template
				templateVersion = new Version(templateNode.Attributes["Version"].Value.ToString());

				//Get the MAPS version of the template
				mapsVersion = new Version(templateNode.Attributes["MAPSVersion"].Value.ToString());

				//Get the OEM Code of the template
				authorOEM = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(templateNode, "Author", "-1"));
			}
			catch (Exception ex)
			{
                SessionLog.WriteError("Exception parsing template header", ex);
                return false;
			}
			return true;
		}

		private Boolean ParseXMLInternalProtocol(XmlNode internalNode)
		{
			Boolean retVal = true;
			try
			{
				// The ProtocolType strings must match those written by the
				// GenerateXMLTemplateInternal overloads. An unknown value is not an error: the
				// protocol becomes NOT_DEFINED, retVal stays true and Load continues with no
				// internal objects. A missing node or attribute throws and returns false.
				switch (internalNode.Attributes["ProtocolType"].Value.ToString())
				{
					case "BACnet Server":
						internalProtocol = Internal_Protocol.BACNET;
						retVal = ParseXMLBACnetProtocol(internalNode);
						break;
					case "KNX":
						internalProtocol = Internal_Protocol.KNX;
						retVal = ParseXMLKNXProtocol(internalNode);
						break;
					case "ModBus Server":
						internalProtocol = Internal_Protocol.MBS;
						retVal = ParseXMLMBSProtocol(internalNode);
						break;
					default:
						internalProtocol = Internal_Protocol.NOT_DEFINED;
						break;
				}

				return retVal;
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("ParseXMLInternalProtocol: Unable to read Internal Protocol template data. Messsage: " + ex.Message);
				retVal = false;
				return retVal;
			}
		}

		private bool ParseXMLMbusProtocol(XmlNode xmlNode)
		{
			try
			{
				// A missing ExternalProtocol node fails here, and Load reports it as
				// PARSE_XML_MBUS.
				if (xmlNode == null) return false;
				//M-Bus OBJECTS

				MBUSDevice = new MbusDevice(xmlNode.SelectSingleNode("Device"));
				// The template's single device is forced enabled and added to the holder's device
				// list before its signals are parsed.
				MBUSDevice.Enabled = true;
				mbusProtocol.MbusDevices.Add(this.MBUSDevice);

				this.mbusProtocol.ParseMBUSObjects(xmlNode.SelectSingleNode("Signals"));
				// mbusObjects now refers to the holder's own list object.
				this.mbusObjects = this.mbusProtocol.MbusObjects;
			}
			catch (Exception ex)
			{
                SessionLog.WriteError("ParseXMLModbusProtocol: Unable to read Modbus template data. Messsage: " + ex.Message);
                return false;
			}

			return true;
		}

		/// <summary>
		/// Returns true if successfull loading the tmeplate.
		/// </summary>
		/// <param name="xmlNode"></param>
		/// <returns></returns>
		private bool ParseXMLBACnetProtocol(XmlNode xmlNode)
		{
			try
			{
				if (xmlNode == null) { return false; }

				//BACnet Objects and template references
				bacnetProtocol.ParseBACObjects(xmlNode.SelectNodes("BACnetObject"));
				// Objects are parsed before the multistate, binary and MAP tables. Each table
				// reader receives its own container node, which may be null if the element is
				// absent.
				bacnetProtocol.ParseMultiStateTables(xmlNode.SelectSingleNode("MultiStateTextTables"));
				bacnetProtocol.ParseBinaryStateTables(xmlNode.SelectSingleNode("BinaryStateTextTables"));
				bacnetProtocol.ParseMAPStateTables(xmlNode.SelectSingleNode("MAPConfiguration"));
			}
			catch (Exception ex)
			{
                SessionLog.WriteError("ParseXMLBACnetProtocol: Unable to read BACnet template data. Messsage: " + ex.Message);
                return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true if successfull loading the tmeplate.
		/// </summary>
		/// <param name="xmlNode"></param>
		/// <returns></returns>
		private bool ParseXMLKNXProtocol(XmlNode xmlNode)
		{
			try
			{
				// Each KNXObject child of the node is handed to the KNX parser.
				if (xmlNode == null) { return false; }

				//KNX Objects and template references
				knxProtocol.ParseKNXObjects(xmlNode.SelectNodes("KNXObject"));
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("ParseXMLKNXProtocol: Unable to read KNX template data. Messsage: " + ex.Message);
				return false;
			}
			return true;
		}


		private bool ParseXMLMBSProtocol(XmlNode xmlNode)
		{
			try
			{
				// The whole InternalProtocol node goes to the Modbus parser, which reads its
				// children itself.
				if (xmlNode == null) return false;

				//Modbus OBJECTS
				modbusProtocol.ParseMBSObjectsXML(xmlNode);

			}
			catch (Exception ex)
			{
                SessionLog.WriteError("ParseXMLMBSProtocol: Unable to read MBS template data. Messsage: " + ex.Message);
                return false;
			}

			return true;
		}
		
		#endregion LOAD TEMPLATE

		#region POPULATE TEMPLATE
		/// <summary>
		/// Produces one editable text-button column, 80 wide, with automatic sorting. Its cells are
		/// the text cells PopulateRowConversions fills with the arrow markers.
		/// </summary>
		private List<DataGridViewColumn> GetConversionCols()
		{
			List<DataGridViewColumn> _cols = new List<DataGridViewColumn>();

			DataGridViewCell ceCell = new DataGridViewTextBoxCell();
			DataGridViewTextButtonColumn ceCol = new DataGridViewTextButtonColumn();
			ceCol.Name = Properties.Resources.column_conversions;
			ceCol.ReadOnly = false;
			ceCol.Width = 80;
			ceCol.SortMode = DataGridViewColumnSortMode.Automatic;
			ceCol.Visible = true;
            ceCol.CellTemplate = ceCell;
			ceCol.ToolTipText = Properties.Resources.column_conversionTooltip;
			_cols.Add(ceCol);
			return _cols;
		}
		#endregion POPULATE TEMPLATE
		#region GENERATE TEMPLATE

		/// <summary>
		/// Generates a template to export
		/// </summary>
		/// <param name="mbusObjects"></param>
		/// <param name="bacObjects"></param>
		private Boolean GenerateXMLTemplate(MbusDevice dev, List<MbusObject> mbusObjects, List<BACNetSrvObject> bacObjects, List<BinaryStatesConfigObject> binaryStates, List<MultiStatesConfigObject> multistateStates, List<BACnetMAPState> mapTable)
		{
			System.String fName = "";
            // If the dialog returns no path, fName stays empty.
            System.String path = FileUtils.SaveFileDialog("", FileUtils.GetFilter(FileUtils.EDialogFilter.BacMbusTemplate), "Save file", "M-BUS BACnet Template", true);
            if (!System.String.IsNullOrEmpty(path))
            {
                fName = path;
            }

			////Remove old if there is one
			if (System.IO.File.Exists(fName))
			{
				// Any existing file at the chosen path is deleted before the new document is
				// built.
				System.IO.File.Delete(fName);
			}

			XmlDocument xDoc = new XmlDocument();

			////Generate header
			//Add the XML declaration section
			XmlDeclaration xmldecl = xDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
			// The declaration is created with ISO-8859-1 and then changed, so the written
			// declaration names UTF-8.
			xmldecl.Encoding = "UTF-8";
			xDoc.AppendChild(xmldecl);
			// Children are appended in the order Conversions, InternalProtocol, ExternalProtocol.
			// Load looks each one up by name, so the order only affects the file layout.
			XmlElement xTemplateNode = GenerateXMLTemplateNode(xDoc, fName);

			//Conversions
			XmlElement xConversions = GenerateXMLConversionsNode(xDoc);
			xTemplateNode.AppendChild(xConversions);

			//Internal BACnet Protocol
			XmlElement xInternalProtocol = GenerateXMLTemplateInternal(bacObjects, binaryStates, multistateStates, mapTable, xDoc);
			xTemplateNode.AppendChild(xInternalProtocol);

			//External MBUS protocol
			XmlElement xExternalProtocol = GenerateXMLTemplateExternal(dev, mbusObjects, xDoc);
			xTemplateNode.AppendChild(xExternalProtocol);

			// The Template element becomes the document root once its children are attached.
			xDoc.AppendChild(xTemplateNode);


			//Save the document
			if (XmlUtils.SaveXMLToFile(xDoc, fName, true))
			{
                // Success and failure are only logged; the Boolean result is passed back through
                // GenerateTemplate to its caller.
                SessionLog.WriteMessage("M-BUS Template exported successfully", ActionKinds.Export, ActionTypes.Template);
                return true;
			}
			else
			{
                SessionLog.WriteWarning("M-BUS Template export fail", ActionTypes.Template);
                return false;
			}
		}

		/// <summary>
		/// Follows the same steps as the BACnet writer, using the KNX dialog filter. The child
		/// nodes are built first and appended afterwards, which gives the same element order.
		/// </summary>
		private Boolean GenerateXMLTemplate(MbusDevice dev, List<MbusObject> mbusObjects, List<KnxComObject> knxObjects)
		{
			System.String fName = "";
			System.String path = FileUtils.SaveFileDialog("", FileUtils.GetFilter(FileUtils.EDialogFilter.KnxMbusTemplate), "Save file", "M-BUS KNX Template", true);
			if (!System.String.IsNullOrEmpty(path))
			{
				fName = path;
			}

			////Remove old if there is one
			if (System.IO.File.Exists(fName))
			{
				System.IO.File.Delete(fName);
			}

			XmlDocument xDoc = new XmlDocument();

			////Generate header
			//Add the XML declaration section
			XmlDeclaration xmldecl = xDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
			xmldecl.Encoding = "UTF-8";
			xDoc.AppendChild(xmldecl);
			XmlElement xTemplateNode = GenerateXMLTemplateNode(xDoc, fName);

			//Conversions
			XmlElement xConversions = GenerateXMLConversionsNode(xDoc);

			////Internal KNX Protocol
			XmlElement xInternalProtocol = GenerateXMLTemplateInternal(knxObjects, xDoc);

			//External MBUS protocol
			XmlElement xExternalProtocol = GenerateXMLTemplateExternal(dev, mbusObjects, xDoc);

			xTemplateNode.AppendChild(xConversions);
			xTemplateNode.AppendChild(xInternalProtocol);
			xTemplateNode.AppendChild(xExternalProtocol);
			xDoc.AppendChild(xTemplateNode);


			//Save the document
			if (XmlUtils.SaveXMLToFile(xDoc, fName, true))
			{
                SessionLog.WriteMessage("M-BUS Template exported successfully", ActionKinds.Export, ActionTypes.Template);
                return true;
			}
			else
			{
                SessionLog.WriteWarning("M-BUS Template export fail", ActionTypes.Template);
                return false;
			}
		}

		/// <summary>
		/// Follows the same steps as the KNX writer, using the Modbus dialog filter and a Modbus
		/// InternalProtocol node.
		/// </summary>
		private Boolean GenerateXMLTemplate(MbusDevice dev, List<MbusObject> mbusObjects, List<MbsObject> mbsObjects)
		{
			System.String fName = "";
			System.String path = FileUtils.SaveFileDialog("", FileUtils.GetFilter(FileUtils.EDialogFilter.MbsMbusTemplate), "Save file", "M-BUS MBS Template", true);
			if (!System.String.IsNullOrEmpty(path))
			{
				fName = path;
			}

			////Remove old if there is one
			if (System.IO.File.Exists(fName))
			{
				System.IO.File.Delete(fName);
			}

			XmlDocument xDoc = new XmlDocument();

			////Generate header
			//Add the XML declaration section
			XmlDeclaration xmldecl = xDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
			xmldecl.Encoding = "UTF-8";
			xDoc.AppendChild(xmldecl);
			XmlElement xTemplateNode = GenerateXMLTemplateNode(xDoc, fName);

			//Conversions
			XmlElement xConversions = GenerateXMLConversionsNode(xDoc);

			////Internal MBS Protocol
			XmlElement xInternalProtocol = GenerateXMLTemplateInternal(mbsObjects, xDoc);

			//External MBUS protocol
			XmlElement xExternalProtocol = GenerateXMLTemplateExternal(dev, mbusObjects, xDoc);

			xTemplateNode.AppendChild(xConversions);
			xTemplateNode.AppendChild(xInternalProtocol);
			xTemplateNode.AppendChild(xExternalProtocol);
			xDoc.AppendChild(xTemplateNode);


			//Save the document
			if (XmlUtils.SaveXMLToFile(xDoc, fName, true))
			{
                SessionLog.WriteMessage("M-BM Template exported successfully", ActionKinds.Export, ActionTypes.Template);
                return true;
			}
			else
			{
                SessionLog.WriteWarning("M-BM Template export fail", ActionTypes.Template);
                return false;
			}
		}

		/// <summary>
		/// Assigns the list to the M-Bus holder before writing, so after an export MBUSObjects
		/// returns the exported, renumbered objects. It writes the device node first and then one
		/// signal per object under Signals, which are the names ParseXMLMbusProtocol reads back.
		/// </summary>
		private XmlElement GenerateXMLTemplateExternal(MbusDevice dev, List<MbusObject> mbusObjects, XmlDocument xDoc)
		{
			//Create the tree for the External protocol
			this.mbusProtocol.MbusObjects = mbusObjects;

			XmlElement xProtocolNode = xDoc.CreateElement("ExternalProtocol");
			xProtocolNode.SetAttribute("ProtocolType", "M-BUS");

			//Device MBUS
			xProtocolNode.AppendChild(dev.ToXML(xDoc));

			//Create the Signals 
			XmlElement xSignalsNode = xDoc.CreateElement("Signals");
			for (int i = 0; i < this.mbusProtocol.MbusObjects.Count; i++)
			{
				XmlElement xExternalSignal = this.mbusProtocol.MbusObjects[i].ToXML(xDoc);

				xSignalsNode.AppendChild(xExternalSignal);
			}

			//Append Signals to the protocol
			xProtocolNode.AppendChild(xSignalsNode);

			//Writing
			return xProtocolNode;
		}

		/// <summary>
		/// Replaces the BACnet holder's object list because CreateObjectNode takes an index into
		/// that list rather than an object. It writes the multistate, binary and MAP containers,
		/// then the objects. The tables passed in must already be renumbered to match the objects'
		/// LutIndex and MapIndex.
		/// </summary>
		private XmlElement GenerateXMLTemplateInternal(List<QuameTix.Protocols.BAC.BACNetSrvObject> bacObjects, List<BinaryStatesConfigObject> _binaryStates, List<MultiStatesConfigObject> _multiStates, List<BACnetMAPState> _mapTable, XmlDocument xDoc)
		{
			//Create the tree for the Internal protocol
			this.bacnetProtocol.BacObjects = bacObjects;

			XmlElement xProtocolNode = xDoc.CreateElement("InternalProtocol");
			xProtocolNode.SetAttribute("ProtocolType", "BACnet Server");

			//Create the tables
			XmlElement xLUT = xDoc.CreateElement("MultiStateTextTables");
			for (int i = 0; i < _multiStates.Count; i++)
			{					
				xLUT.AppendChild(this.bacnetProtocol.CreateMultiStateLUTNode(_multiStates[i], xDoc));
			}
			xProtocolNode.AppendChild(xLUT);

			xLUT = xDoc.CreateElement("BinaryStateTextTables");
			for (int i = 0; i < _binaryStates.Count; i++)
			{
				xLUT.AppendChild(this.bacnetProtocol.CreateBinaryLUTNode(_binaryStates[i], xDoc));
			}
			xProtocolNode.AppendChild(xLUT);

			xLUT = xDoc.CreateElement("MAPConfiguration");
			for (int i = 0; i < _mapTable.Count; i++)
			{
				xLUT.AppendChild(this.bacnetProtocol.CreateMAPLUTNode(_mapTable[i], xDoc));
			}
			xProtocolNode.AppendChild(xLUT);


			//Create the objects 
			for (int i = 0; i < this.bacnetProtocol.BacObjects.Count; i++)
			{
				xProtocolNode.AppendChild(this.bacnetProtocol.CreateObjectNode(i, xDoc));
			}

			//Writing
			return xProtocolNode;
		}

		/// <summary>
		/// Replaces the KNX holder's list so that CreateObjectNode(i) serializes exported object i.
		/// </summary>
		private XmlElement GenerateXMLTemplateInternal(List<QuameTix.Protocols.KNX.KnxComObject> knxObjects, XmlDocument xDoc)
		{
			//Create the tree for the Internal protocol
			this.knxProtocol.KnxObjects = knxObjects;

			XmlElement xProtocolNode = xDoc.CreateElement("InternalProtocol");
			xProtocolNode.SetAttribute("ProtocolType", "KNX");

			//Create the objects 
			for (int i = 0; i < this.knxProtocol.KnxObjects.Count; i++)
			{
				xProtocolNode.AppendChild(this.knxProtocol.CreateObjectNode(i, xDoc));
			}

			//Writing
			return xProtocolNode;
		}
		
		/// <summary>
		/// Modbus objects serialize themselves, but the list is still stored in the holder, so the
		/// Modbus pass-through properties show the exported objects afterwards.
		/// </summary>
		private XmlElement GenerateXMLTemplateInternal(List<QuameTix.Protocols.MB.MbsObject> mbsObjects, XmlDocument xDoc)
		{
			//Create the tree for the Internal protocol
			this.modbusProtocol.MbsObjects = mbsObjects;

			XmlElement xProtocolNode = xDoc.CreateElement("InternalProtocol");
			xProtocolNode.SetAttribute("ProtocolType", "ModBus Server");


			//Create the objects 
			foreach (MbsObject mbs in this.modbusProtocol.MbsObjects)
			{
				xProtocolNode.AppendChild(mbs.ToXml(xDoc));
			}

			//Writing
			return xProtocolNode;
		}


		/// <summary>
		/// Returns a valid node assuming the all conversions are selected.
		/// </summary>
		/// <param name="xDoc"></param>
		/// <returns></returns>
		private XmlElement GenerateXMLConversionsNode(XmlDocument xDoc)
		{
			// Writes the current Filters and Operations, which GenerateTemplate has just rebuilt,
			// so the conversion IDs in the exported objects index into these lists.
			return XmlUtils.GetConversionsNode(xDoc, this.Filters, this.Operations);
		}

		/// <summary>
		/// Author is written as -1 and Version as 1.0.0.0. MAPSVersion is the file version of the
		/// running assembly, which ParseTemplateHeader reads back. CreationDate uses the current
		/// culture's short date format.
		/// </summary>
		private XmlElement GenerateXMLTemplateNode(XmlDocument xDoc, string filepath)
		{
			FileVersionInfo fileVersionInfo =
				FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
			string version = fileVersionInfo.FileVersion;

			XmlElement xBranch = xDoc.CreateElement("Template");
			xBranch.SetAttribute("Author", "-1");
			xBranch.SetAttribute("Version", "1.0.0.0");
			xBranch.SetAttribute("Version", "1.0.0.0");
			xBranch.SetAttribute("MAPSVersion", version);
            xBranch.SetAttribute("Filepath", filepath);
            xBranch.SetAttribute("CreationDate", DateTime.Now.ToShortDateString());
            return xBranch;
		}
		#endregion GENERATE TEMPLATE

		#endregion PRIVATE METHODS

	}
}
