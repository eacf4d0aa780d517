/*
 * Holds one LON protocol configuration and moves it between XML, the editing grid, the settings
 * form, a tab-separated import file and a binary XBL tree. The network globals (domain, subnet,
 * node, addressing mode and poll period), the device list and the signal list are filled by
 * ParseProtocol or ParseLonObjectsFromBACV4. Grid edits then go through CheckThisRow,
 * CheckAllowedValue and SaveThisRow, and GetXMLProtocol writes everything back. For export,
 * calling code assigns EnabledLonObjects and EnabledLonErrorObjects, and CreateEnabledDevicesList,
 * CreateConversionsTable and SortLONArray prepare them before CreateExternalXBLNode runs.
 * Signal-viewer lines use an eight-hex-digit index that GetDiagnosticIndex and
 * GetConfigIndexFromDiagnostic convert to and from.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.MB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.LON.External
{
  
    /// <summary>
    /// Overrides the ExternalProtocol members for the form, the grid columns, XBL building and
    /// checking, and row checks. The Enabled lists and LonObjectsForRestore are not created by the
    /// constructor and must be assigned by the caller before the methods that use them run.
    /// </summary>
    public class ExternalLon : ExternalProtocol
    {
      #region Variables Públicas

      /// <summary>
      /// Master list of signals in grid order. After ReorderIdxConfigs, the entry at position i has
      /// ConfigID and ExternalID equal to i, and the grid's index cell shows that value plus one.
      /// </summary>
      public List<LonObject> LonObjects { get; set; }
        /// <summary>
        /// Signals chosen for export. CreateEnabledDevicesList rewrites their DeviceIndex to
        /// positions in EnabledDevices, and an object's position in this list is its diagnostic
        /// index.
        /// </summary>
        public List<LonObject> EnabledLonObjects { get; set; }
        /// <summary>
        /// Per-device signals that diagnostics address through the device number with bit 0x8000
        /// set, not through a list position.
        /// </summary>
        public List<LonObject> EnabledLonErrorObjects { get; set; }
        public List<LonObject> LonObjectsForRestore { get; set; }
        /// <summary>
        /// Full device list. A LonObject.DeviceIndex is a position in it, and -1 (shown as "-" in
        /// the grid) means no device.
        /// </summary>
        public List<LonDevice> Devices { get; set; }
        /// <summary>
        /// Filled by CreateEnabledDevicesList with copies of the devices that have at least one
        /// enabled or error object; each copy's Index is its position here.
        /// </summary>
        public List<LonDevice> EnabledDevices { get; set; }
        /// <summary>
        /// Rebuilt from IntesisLon.PopulateSNVTTable in ParseProtocol rather than read from XML;
        /// entries are looked up by Number.
        /// </summary>
        public List<Lon_Snvt> SnvtCollection { get; set; }
        /// <summary>
        /// User-defined entries. GetXMLProtocol writes each with its list position, and SNVT
        /// lookups search this list together with SnvtCollection.
        /// </summary>
        public List<Snvt_Item> UnvtCollection { get; set; }

        /// <summary>
        /// Converted to and from text by TypeUtils for the XML and the form. The XBL writes the
        /// whole array as tag 2, with its own Length, while LenghtDomain goes separately as tag 1.
        /// </summary>
        public byte[] Domain { get; set; }
        /// <summary>
        /// Only the first byte of BitConverter.GetBytes reaches the XBL, which is the low byte on
        /// little-endian machines, so values above 255 wrap.
        /// </summary>
        public int LenghtDomain { get; set; }
        /// <summary>
        /// Like Subnet below and LonNode, only one byte is exported; for example, 300 becomes 44 on
        /// a little-endian machine.
        /// </summary>
        public int Subnet { get; set; }
        public int LonNode { get; set; }
        public LonAddressing AddressingMode { get; set; } //0 NeuronID-Based, 1 Subnet-Node Based
        /// <summary>
        /// Cast to ushort for XBL tag 6, so only values from 0 to 65535 survive unchanged.
        /// </summary>
        public int PollPeriod { get; set; }
        #endregion

        #region Variables Públicas para aceptación de eventos
        /// <summary>
        /// Raised by AutoEnumRegisters with a CellModificationModel as the sender. The event is
        /// invoked directly, so a handler must be attached before that method runs.
        /// </summary>
        public event EventHandler UpdateObjectInDataGridView;
        /// <summary>
        /// Passed to each LonObject.GenerateRow in PopulateRow; it is not raised in this class.
        /// </summary>
        public event EventHandler AutoEnumRegistersHandler;
        #endregion

        #region Columns management
        /// <summary>
        /// Fixed column order of the protocol's part of the grid. CheckThisExcelRow walks positions
        /// 0 to ColumnsCount-1 and CheckAllowedValue switches on these constants.
        /// </summary>
        public const int _COL_INDEX = 0;
        public const int _COL_DEVICE = 1;
        public const int _COL_SNVTNAME = 2;
        public const int _COL_ADDRESS = 3;
        public const int _COL_RW = 4;

        /// <summary>
        /// Must match the five columns that GetExternalCols returns; CheckThisExcelRow rejects rows
        /// with any other cell count.
        /// </summary>
        public int ColumnsCount { get; set; } = 5;
        /// <summary>
        /// Instance mirrors of the constants. Several methods add a column offset to them when this
        /// protocol's columns sit after other columns in a shared grid.
        /// </summary>
        public int COL_INDEX { get { return _COL_INDEX; } }
        public int COL_DEVICE { get { return _COL_DEVICE; } }
        public int COL_SNVTNAME { get { return _COL_SNVTNAME; } }
        public int COL_ADDRESS { get { return _COL_ADDRESS; } }
        public int COL_RW { get { return _COL_RW; } }

        private readonly string _myTabName = "LON";
        /// <summary>
        /// Also used to build the "1LN:" signal-viewer lines; CreateExternalAskValueLine writes the
        /// same letters literally.
        /// </summary>
        private readonly string _myPrefix = "LN";

        private DataGridViewColumn ch_index;
        private DataGridViewColumn ch_device;                
        private DataGridViewColumn ch_snvtName;
        private DataGridViewColumn ch_address;
        private DataGridViewColumn ch_rw;
        #endregion

        #region Content Definition
        //Strings
        public const int MAX_STRING_LENGTH = 128;
        /// <summary>
        /// Upper bound for address cells, shared by CheckThisRow and CheckAllowedValue.
        /// </summary>
        private const int MAX_ADDRESS_VALUE = 65535;
        /// <summary>
        /// -1 means no limit. Any other value caps EnabledLonObjects.Count in
        /// CheckObjectsAfterXblActions and CheckLicense.
        /// </summary>
        public int MaxObjects { get; set; } = -1;
        #endregion

        #region Variables Privadas
        /// <summary>
        /// Created in the constructor only when requested; otherwise GetMyForm creates it on first
        /// use.
        /// </summary>
        private frmExternalLon _myForm;
        private readonly Internal_Protocol _internalProtocol;
        #endregion
        #region Externally accesible methods
         /// <summary>
         /// Passing initializeForm as false builds the object without a window. The columns are
         /// built here, so GetExternalCols returns usable columns right after construction.
         /// </summary>
         public ExternalLon(Internal_Protocol internalProtocol, bool initializeForm = true)
        {
            if (initializeForm)
            {
                _myForm = new frmExternalLon();
            }
            LonObjects = new List<LonObject>(); 
            Devices = new List<LonDevice>();
            SnvtCollection = new List<Lon_Snvt>();
            UnvtCollection = new List<Snvt_Item>();
            _internalProtocol = internalProtocol;
            InitializeDataColumns();
        }


        /// <summary>
        /// Returns the same form instance on every call once it exists.
        /// </summary>
        public override Form GetMyForm()
        {
            if (_myForm == null)
            {
                _myForm = new frmExternalLon();
            }
            return _myForm;
        }
        /// <summary>
        /// Returns the five column objects built by InitializeDataColumns, so repeated calls share
        /// those instances. The order matches the _COL_ constants.
        /// </summary>
        public override List<DataGridViewColumn> GetExternalCols()
        {
            return new List<DataGridViewColumn>() { ch_index, ch_device,ch_snvtName,ch_address,ch_rw };
        }
        /// <summary>
        /// All five columns share one text-box cell as their template. The index column is hidden,
        /// read-only and typed uint, so automatic sorting compares numbers rather than text; the
        /// headers and tooltips come from resources.
        /// </summary>
        public void InitializeDataColumns()
        {
            DataGridViewCell dataCell = new DataGridViewTextBoxCell();
            this.ch_index = new DataGridViewColumn();
            this.ch_index.Name = QuameTix.Properties.Resources.lon_index;
            this.ch_index.ReadOnly = true;
            this.ch_index.Width = 55;
            this.ch_index.ValueType = typeof(uint);
            this.ch_index.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_index.Visible = false;
            this.ch_index.CellTemplate = dataCell;
            this.ch_index.ToolTipText = QuameTix.Properties.Resources.lon_indexTooltip;

            this.ch_device = new DataGridViewColumn();
            this.ch_device.Name = QuameTix.Properties.Resources.lon_device;
            this.ch_device.Width = 140;            
            this.ch_device.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_device.Visible = true;
            this.ch_device.CellTemplate = dataCell;
            this.ch_device.ToolTipText = QuameTix.Properties.Resources.lon_deviceTooltip;

            this.ch_snvtName = new DataGridViewColumn();
            this.ch_snvtName.Name = QuameTix.Properties.Resources.lon_snvtName;
            this.ch_snvtName.Width = 150;
            this.ch_snvtName.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_snvtName.Visible = true;
            this.ch_snvtName.CellTemplate = dataCell;
            this.ch_snvtName.ToolTipText = QuameTix.Properties.Resources.lon_snvtNameTooltip;            

            this.ch_address = new DataGridViewColumn();
            this.ch_address.Name = QuameTix.Properties.Resources.lon_address;
            this.ch_address.Width = 150;
            this.ch_address.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_address.Visible = true;
            this.ch_address.CellTemplate = dataCell;
            this.ch_address.ToolTipText = QuameTix.Properties.Resources.lon_addressTooltip;

            
            this.ch_rw = new DataGridViewColumn();
            this.ch_rw.Name = QuameTix.Properties.Resources.lon_rw;
            this.ch_rw.Width = 55;
            this.ch_rw.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_rw.Visible = true;
            this.ch_rw.CellTemplate = dataCell;
            this.ch_rw.ToolTipText = QuameTix.Properties.Resources.lon_rwTooltip;

        }

        /// <summary>
        /// Copies the globals into the form controls and rebuilds the device tree. autoCheckNode
        /// stays true for the whole fill and is set back to false at the end. The tree is built
        /// from the form's _devicesList after InitializeDevicesArray has received Devices.
        /// </summary>
        internal void LoadFormOptions(frmExternalLon externalForm)
        {
            externalForm.InitializeDevicesArray(Devices);
            externalForm.autoCheckNode = true;
            externalForm.tb_domain.Text = TypeUtils.ByteArrayToString(Domain);
            externalForm.nb_subnet.Value = Subnet;
            externalForm.nb_pollPeriod.Value = PollPeriod;
            externalForm.cb_domainLength.Text = LenghtDomain.ToString();
            externalForm.nb_node.Value = LonNode;
            // Only the two known modes are handled; any other value leaves both radio buttons as
            // they were.
            switch (AddressingMode)
            {
                case LonAddressing.NEURONID:
                    externalForm.rb_typeNeuronID.Checked = true;
                    break;
                case LonAddressing.SUBNET:
                    externalForm.rb_typeSubnet.Checked = true;
                    break;
            }
            


            //INTRODUCIR DEVICES
            externalForm.tv_devices.Nodes.Clear();
            // A single root node holds all devices, so each device goes under Nodes[0].
            externalForm.tv_devices.Nodes.Add("LON Devices");
            foreach (LonDevice dev in externalForm._devicesList)
            {
                System.Windows.Forms.TreeNode devNode = externalForm.GetDeviceTreeNode(dev);
                externalForm.tv_devices.Nodes[0].Nodes.Add(devNode);

                // Pushes each node's Checked value, taken from the device's Enabled flag, into the
                // tri-state tree so that its own check state matches.
                if (devNode.Checked)
                {
                    externalForm.tv_devices.SetChecked(devNode, TriStateTreeView.CheckState.Checked);
                }
                else
                {
                    externalForm.tv_devices.SetChecked(devNode, TriStateTreeView.CheckState.Unchecked);

                }

            }

            externalForm.tv_devices.ExpandAll();
            externalForm.autoCheckNode = false;
        }

        /// <summary>
        /// Orders by device and then by address. OrderBy is stable, so ties keep their previous
        /// order. Diagnostic indexes are positions in this list, so they change when it is sorted.
        /// </summary>
        internal void SortLONArray()
        {
            EnabledLonObjects = EnabledLonObjects.OrderBy(x => x.DeviceIndex).ThenBy(y => y.Address).ToList();
        }

        /// <summary>
        /// Checks a pasted row. A wrong cell count fails at column 0. Otherwise each cell goes
        /// through CheckAllowedValue with row index -1, and the first failure returns that cell's
        /// column and validation result. On success errorColumn is -1.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage, out int errorColumn)
        {
            errorMessage = "";
            errorColumn = 0;
            //first validate ncols
            if (tempRow.Cells.Count != ColumnsCount)
            {
                errorColumn = 0;
                return RowValidation.ERROR;  //Wrong number of cols
            }

            //NOW CHECK EACH CELL
            for (int i = 0; i < ColumnsCount; i++)
            {
                RowValidation auxError;
                errorColumn = i; //so we dont forget where the error is
                string value = tempRow.Cells[i].Value.ToString();
                if (!CheckAllowedValue(i, -1, value, out errorMessage, out auxError))
                {
                    return auxError;
                }
            }

            errorColumn = -1;
            return RowValidation.OK;

        }
 
        /// <summary>
        /// Imports signals from a tab-separated file read with the system default encoding,
        /// skipping the first four lines. Fields used: 1 device number counted from 1, 2 SNVT
        /// number, 3 SNVT item name, 4 address, 11 access text. Field 11 is read before the line
        /// type is known, so every line needs at least twelve fields. Each new object gets ConfigID
        /// and ExternalID equal to the current LonObjects.Count, so numbering continues after
        /// existing objects.
        /// </summary>
        internal void ParseLonObjectsFromBACV4(string signalsFile)
        {
            string[] lines = System.IO.File.ReadAllLines(signalsFile, System.Text.Encoding.Default);
            for (int i = 4; i < lines.Length; i++)
            {
                string[] parts = lines[i].Split(new char[] { '\t' });                
                int snvt = Convert.ToInt32(parts[2]);
                string snvtName = parts[3];
                int rw;
                string auxRW = parts[11];
                // "RW" maps to 2, "W" to 1, and any other text, including "R", to 0, before the
                // value is cast to LonReadWriteMode.
                switch (auxRW)
                {
                    case "RW":
                        rw = 2;
                        break;
                    case "W":
                        rw = 1;
                        break;
                    default: //case "R"
                        rw = 0;
                        break;
                }
                int addr;
                int device;
                
                switch (snvt)
                {
                    case -2:
                        // Lines with SNVT number -2 add nothing.
                        continue; //Skip this line (headers)
                    case -1:
                        device = Convert.ToInt32(parts[1]);                        
                        // SNVT -1 creates a virtual, fixed object with address -1, SNVT -1 and
                        // item -2. The device number is shifted to a zero-based position.
                        CreateLONObject(LonObjects.Count, LonObjects.Count, device - 1, -1, 0, -1, -2, true,true);
                        break;
                    default:
                        device = Convert.ToInt32(parts[1]);
                        addr = Convert.ToInt32(parts[4]);
                        // If the SNVT exists and has an item with this exact name, snvtItem is
                        // that item's position; for example, a name found third in the list gives
                        // 2. If the name is not found, or the SNVT is 0, the item is 0.
                        int snvtItem= 0;
                        if (snvt==0)
                        {
                            snvtItem = 0;
                        }
                        else if (SnvtCollection.Any(x => x.Number == snvt))
                        {
                            if (SnvtCollection.Find(x => x.Number == snvt).SnvtItems.Any(x => x.Name == snvtName))
                            {
                                snvtItem = SnvtCollection.Find(x => x.Number == snvt).SnvtItems.FindIndex(x => x.Name == snvtName);
                            }
                            else
                            {
                                snvtItem = 0;
                            }
                        }                        
                        else
                        {
                            // An SNVT number missing from SnvtCollection is replaced by 0 with
                            // item 0.
                            snvt = 0;                            
                        }

                        CreateLONObject(LonObjects.Count, LonObjects.Count, device - 1, addr, rw, snvt, snvtItem,false,false);
                        break;

                }
            }

        }

        #endregion

        #region XBL
        #region PROJECT

        /// <summary>
        /// Builds the protocol's XBL tree. Container tag 17 holds tags 1 to 6 for the globals, then
        /// tag 7 for devices and tag 8 for signals, each added only when its builder returns a
        /// node. Any exception, for example from a null Domain or EnabledDevices, is logged and
        /// gives a null node, the resource error text and false.
        /// </summary>
        public override Boolean CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            Byte[] node;
            XblNode auxNode;

            messageError = "";
            try
            {
                externalNode = new XblNode(17, 0, null, true);

                node = new Byte[1];
                node[0] = BitConverter.GetBytes(LenghtDomain)[0];
                auxNode = new XblNode(1, 1, node);
                externalNode.Items.Add(auxNode);

                auxNode = new XblNode(2, (uint)(Domain.Length), Domain);
                externalNode.Items.Add(auxNode);

                node = new Byte[1];
                node[0] = BitConverter.GetBytes(Subnet)[0];
                auxNode = new XblNode(3, 1, node);
                externalNode.Items.Add(auxNode);

                node = new Byte[1];
                node[0] = BitConverter.GetBytes(LonNode)[0];
                auxNode = new XblNode(4, 1, node);
                externalNode.Items.Add(auxNode);

                node = new Byte[1];
                node[0] = BitConverter.GetBytes((int)AddressingMode)[0];
                auxNode = new XblNode(5, 1, node);
                externalNode.Items.Add(auxNode);

                // The poll period goes through XBLParser.ReverseBytes before BitConverter produces
                // its two bytes.
                auxNode = new XblNode(6, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)PollPeriod)));
                externalNode.Items.Add(auxNode);

                XblNode auxNode1;
                auxNode1 = CreateDevicesXBLNode();
                if(auxNode1 != null)
                {
                    externalNode.Items.Add(auxNode1);
                }
               
                XblNode auxNode2;
                auxNode2 = CreateSignalsXBLNode();
                if (auxNode2 != null)
                {
                    externalNode.Items.Add(auxNode2);
                }
                
               

                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                externalNode = null;
                messageError = QuameTix.Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Builds tag 8 with one array (tag 1) sized to the count of non-virtual enabled objects. i
        /// walks every enabled object while j counts only the entries written, so virtual objects
        /// leave no gaps. Returns null only when EnabledLonObjects is empty; if every object is
        /// virtual, the node holds an empty array.
        /// </summary>
        private XblNode CreateSignalsXBLNode()
        {
            XblNode pointsNode, aNode;
            Byte[] node;

            pointsNode = new XblNode(8, 0, null, true);
            XblArray lonObjectsArray = new XblArray(1, 0, null, true, EnabledLonObjects.Where(x=>x.IsVirtual==false).ToList().Count);

            int j = 0;
            for (int i = 0; i < EnabledLonObjects.Count; i++)
            {
                if (EnabledLonObjects[i].IsVirtual)
                {
                    continue; //Skip data for object only for diagnostic plugin
                }
                lonObjectsArray.Items[j] = new List<XblElement>();

                //Device Indes
                node = new Byte[2];
                // The device index is a position in EnabledDevices, because
                // CreateEnabledDevicesList has already remapped it.
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)EnabledLonObjects[i].DeviceIndex)), 0, node, 0, 2);
                aNode = new XblNode(1, 2, node);
                lonObjectsArray.Items[j].Add(aNode);

                //SNVT Index
                node = new Byte[1];
                // Only the first byte of the SNVT number is written.
                Buffer.BlockCopy(BitConverter.GetBytes((uint)EnabledLonObjects[i].SnvtNumber), 0, node, 0, 1);
                aNode = new XblNode(2, 1, node);
                lonObjectsArray.Items[j].Add(aNode);

                //Address
                if (EnabledLonObjects[i].Address < 256)
                {
                    node = new Byte[1];
                    Buffer.BlockCopy(BitConverter.GetBytes((uint)EnabledLonObjects[i].Address), 0, node, 0, 1);
                }
                else
                {
                    node = new Byte[3];
                    Buffer.BlockCopy(BitConverter.GetBytes((uint)EnabledLonObjects[i].Address), 0, node, 0, 2);
                    Buffer.BlockCopy(BitConverter.GetBytes(0), 0, node, 2, 1);
                }
                aNode = new XblNode(3, (uint)node.Length, node);
                lonObjectsArray.Items[j].Add(aNode);


                //rw
                node = new Byte[1];
                Buffer.BlockCopy(BitConverter.GetBytes((uint)EnabledLonObjects[i].RwMode), 0, node, 0, 1);
                aNode = new XblNode(4, 1, node);
                lonObjectsArray.Items[j].Add(aNode);

                // Offset, type, bit layout, scaling values and filter all come from the SNVT entry
                // found through the object's number and item, not from the object itself.
                Snvt_Item tempSNVT = IntesisLon.GetSNVTFromSNVTIndex(EnabledLonObjects[i].SnvtNumber, EnabledLonObjects[i].SnvtItem, SnvtCollection, UnvtCollection);

                //Offset
                node = new Byte[2];
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)tempSNVT.Offset)), 0, node, 0, 2);
                aNode = new XblNode(5, 2, node);
                lonObjectsArray.Items[j].Add(aNode);

                //Data Type
                node = new Byte[1];
                Buffer.BlockCopy(BitConverter.GetBytes((uint)tempSNVT.Type), 0, node, 0, 1);
                aNode = new XblNode(6, 1, node);
                lonObjectsArray.Items[j].Add(aNode);

                //Only send bitoffset and bitlength if BITFIELDS type, else dont bother
                if (tempSNVT.BitOffset != -1)
                {
                    node = new Byte[1];
                    Buffer.BlockCopy(BitConverter.GetBytes((uint)tempSNVT.BitOffset), 0, node, 0, 1);
                    aNode = new XblNode(7, 1, node);
                    lonObjectsArray.Items[j].Add(aNode);
                }

                if (tempSNVT.BitLength != -1)
                {
                    node = new Byte[1];
                    Buffer.BlockCopy(BitConverter.GetBytes((uint)tempSNVT.BitLength), 0, node, 0, 1);
                    aNode = new XblNode(8, 1, node);
                    lonObjectsArray.Items[j].Add(aNode);
                }
                //Only send a, b and c if not BITFIELDS type, else dont bother
                if (tempSNVT.Type!=SnvtDataType.BITFIELDS || EnabledLonObjects[i].SnvtNumber==0)
                {
                    node = new Byte[2];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)tempSNVT.A)), 0, node, 0, 2);
                    aNode = new XblNode(9, 2, node);
                    lonObjectsArray.Items[j].Add(aNode);

                    node = new Byte[2];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)tempSNVT.B)), 0, node, 0, 2);
                    aNode = new XblNode(10, 2, node);
                    lonObjectsArray.Items[j].Add(aNode);

                    node = new Byte[2];
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)tempSNVT.C)), 0, node, 0, 2);
                    aNode = new XblNode(11, 2, node);
                    lonObjectsArray.Items[j].Add(aNode);
                }
                
                
                XblNode aNode1, aNode2;
                //External ID connected to signal viewer
                node = JalvirixBinaryOps.GetExternalIdBytes(EnabledLonObjects[i].ExternalID,EnabledLonObjects[i].UseLinkTables);
                aNode1 = new XblNode(12, (uint)node.Length, node);
                lonObjectsArray.Items[j].Add(aNode1);

                //Config index
                node = new Byte[2];
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)EnabledLonObjects[i].ConfigID)), 0, node, 0, 2);
                // When the first of the two bytes is zero, the second byte moves to the front and
                // the array shrinks to one byte, so tag 13 takes one or two bytes.
                if(node[0] == 0x00) //For index 0x145 -> 0x1045 -> 0x45
                {
                    node[0] = node[1]; 
                    Array.Resize<Byte>(ref node, 1); //Remove Zero Padding
                }
                aNode2 = new XblNode(13, (uint)node.Length, node);
                lonObjectsArray.Items[j].Add(aNode2);
                
                // 0xFF is the "no conversion" value set by CreateLONObject and
                // CreateConversionsTable; tag 14 is left out for it.
                if (EnabledLonObjects[i].ConversionID != 0xFF)
                {
                    node = new Byte[1];
                    node[0] = BitConverter.GetBytes(EnabledLonObjects[i].ConversionID)[0];
                    aNode = new XblNode(14, 1, node);
                    lonObjectsArray.Items[j].Add(aNode);
                }

                //Filter
                if (tempSNVT.Filter != 0)
                {
                    node = new Byte[1];
                    Buffer.BlockCopy(BitConverter.GetBytes((uint)tempSNVT.Filter), 0, node, 0, 1);
                    aNode = new XblNode(15, 1, node);
                    lonObjectsArray.Items[j].Add(aNode);
                }

                //Update size of child trees
                XBLParser.UpdateArrayLenghtAndData(ref lonObjectsArray, j);
                j++;
            }

            if(EnabledLonObjects.Count > 0)
            {
                pointsNode.Items.Add(lonObjectsArray);
                return pointsNode;
            }
            return null;

        }
        /// <summary>
        /// Builds tag 7 with one array entry per enabled device. In Neuron ID mode an entry holds
        /// tag 1 with a declared length of 6; in subnet mode it holds tags 2 and 3 with one byte
        /// each. Tag 4 is added only when the device has a communication-error ID. Returns null
        /// when there are no enabled devices.
        /// </summary>
        private XblNode CreateDevicesXBLNode()
        {
            XblNode devicesNode;

            devicesNode = new XblNode(7, 0, null, true);

            XblArray devicesArray;
            devicesArray = new XblArray(1, 0, null, true, EnabledDevices.Count);
            for (int i = 0; i < EnabledDevices.Count; i++)
            {
                devicesArray.Items[i] = new List<XblElement>();
                if (AddressingMode == LonAddressing.NEURONID)
                {
                    XblNode device;
                    device = new XblNode(1, 6, EnabledDevices[i].NeuronID);
                    devicesArray.Items[i].Add(device);
                }
                else
                {
                    Byte[] node;
                    XblNode aNode;

                    node = new Byte[1];
                    node[0] = BitConverter.GetBytes(EnabledDevices[i].Subnet)[0];
                    aNode = new XblNode(2, 1, node);
                    devicesArray.Items[i].Add(aNode);

                    node = new Byte[1];
                    node[0] = BitConverter.GetBytes(EnabledDevices[i].Node)[0];
                    aNode = new XblNode(3, 1, node);
                    devicesArray.Items[i].Add(aNode);
                }


                if (EnabledDevices[i].IdxCommError != -1)
                {
                    byte[] node;
                    XblNode aNode;
                    node = JalvirixBinaryOps.GetExternalIdBytes(EnabledDevices[i].IdxCommError, EnabledDevices[i].UseLinkTables);
                    aNode = new XblNode(4, (uint)node.Length, node);
                    devicesArray.Items[i].Add(aNode);
                }
                XBLParser.UpdateArrayLenghtAndData(ref devicesArray, i);
            }

            if(devicesArray.Items.Length == 0)
            {
                return null;
            }

            devicesNode.Items.Add(devicesArray);
            return devicesNode;

            
        }
        #endregion

        #region EXTERNAL PROTOCOL

        /// <summary>
        /// Appends to EnabledDevices, so that list should be empty beforehand. For example, with
        /// devices 0, 1 and 2 and objects only on 0 and 2, the copies land at 0 and 1 and objects
        /// on device 2 are rewritten to 1. A new index never exceeds i and i only rises, so objects
        /// that were already rewritten are never matched again.
        /// </summary>
        internal void CreateEnabledDevicesList()
        {
            for (int i = 0; i < Devices.Count; i++)
            {
                int index1 = EnabledLonObjects.FindIndex(x => x.DeviceIndex == i);
                int index3 = EnabledLonErrorObjects.FindIndex(x => x.DeviceIndex == i);

                // Devices referenced by no enabled or error object are left out of the export.
                if (index1 == -1  && index3 == -1)
                {
                    continue;
                }

                LonDevice auxDev = new LonDevice(Devices[i]);
                auxDev.Index = EnabledDevices.Count;
                EnabledDevices.Add(auxDev);
                
                //Reference inside objects points to deviceIndex
                for (int j = 0; j < EnabledLonObjects.Count; j++)
                {
                    if(EnabledLonObjects[j].DeviceIndex == i)
                    {
                        LonObject auxObj = new LonObject(EnabledLonObjects[j]);
                        auxObj.DeviceIndex = EnabledDevices.Count-1;
                        EnabledLonObjects[j] = auxObj;
                    }
                }

                for (int j = 0; j < EnabledLonErrorObjects.Count; j++)
                {
                    if (EnabledLonErrorObjects[j].DeviceIndex == i)
                    {
                        LonObject auxObj = new LonObject(EnabledLonErrorObjects[j]);
                        auxObj.DeviceIndex = EnabledDevices.Count - 1;
                        EnabledLonErrorObjects[j] = auxObj;
                    }
                }
            }
        }

        #endregion

        #region XML
        /// <summary>
        /// Each of the six global elements must exist; a missing one makes SelectSingleNode return
        /// null and the read throws. UNVTs and devices replace their lists, while signals are
        /// appended to LonObjects.
        /// </summary>
        internal void ParseProtocol(XmlNode node)
        {
            //GLOBALS
            Domain = TypeUtils.StringToByteArray(node.SelectSingleNode("Domain").InnerText);
            LenghtDomain = Convert.ToInt32(node.SelectSingleNode("LenghtDomain").InnerText);
            Subnet = Convert.ToInt32(node.SelectSingleNode("Subnet").InnerText);
            LonNode = Convert.ToInt32(node.SelectSingleNode("Node").InnerText);
            AddressingMode = (LonAddressing)Convert.ToInt32(node.SelectSingleNode("AddressingMode").InnerText);
            PollPeriod = Convert.ToInt32(node.SelectSingleNode("PollPeriod").InnerText);

            SnvtCollection = IntesisLon.PopulateSNVTTable();

            XmlNode auxNode;

            auxNode = node.SelectSingleNode("UNVTs");
            UnvtCollection = ParseUNVTItems(auxNode);
            //Parse Devices items
            auxNode = node.SelectSingleNode("Devices");
            Devices = ParseLONDevices(auxNode);

            auxNode = node.SelectSingleNode("Signals"); //Parse points data
            ParseLONObjects(auxNode);
 
        }
        /// <summary>
        /// Writes the same element names that ParseProtocol reads and returns the element it was
        /// given.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement auxNode;

            auxNode = xDoc.CreateElement("Domain");
            auxNode.InnerText = TypeUtils.ByteArrayToString(Domain);
            node.AppendChild(auxNode);
            
            auxNode = xDoc.CreateElement("LenghtDomain");
            auxNode.InnerText = LenghtDomain.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("Subnet");
            auxNode.InnerText = Subnet.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("Node");
            auxNode.InnerText = LonNode.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("AddressingMode");
            auxNode.InnerText = ((int)AddressingMode).ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("PollPeriod");
            auxNode.InnerText = PollPeriod.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("UNVTs");
            foreach (Snvt_Item item in UnvtCollection)
            {
                // IndexOf gives the first position whose item equals this one.
                auxNode.AppendChild(item.ToXml(UnvtCollection.IndexOf(item),xDoc));
            }
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("Devices");
            foreach (LonDevice item in Devices)
            {
                auxNode.AppendChild(item.ToXml(xDoc));
            }
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("Signals");
            foreach (LonObject item in LonObjects)
            {
                auxNode.AppendChild(item.ToXml(xDoc));
            }
            node.AppendChild(auxNode);

            return node;
        }
        #endregion
        #endregion

        #region Objects manipulation
        /// <summary>
        /// A missing Signals element adds nothing; otherwise every Signal child is appended in
        /// document order.
        /// </summary>
        internal void ParseLONObjects(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }

            XmlNodeList aNodes = auxNode.SelectNodes("Signal");

            foreach (XmlNode eNode in aNodes)
            {
                LonObjects.Add(new LonObject(eNode)); 
            }
        }

        /// <summary>
        /// Returns an empty list when the UNVTs element is missing.
        /// </summary>
        private List<Snvt_Item> ParseUNVTItems(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return new List<Snvt_Item>();
            }

            List<Snvt_Item> unvts = new List<Snvt_Item>();

            XmlNodeList auxList = auxNode.SelectNodes("UNVT");
            foreach (XmlNode uNode in auxList)
            {
                unvts.Add(new Snvt_Item(uNode));
            }
            return unvts;
        }

        /// <summary>
        /// Gives each enabled object a conversion index. The index is 0xFF when the object has no
        /// filters or operations; otherwise it is whatever JalvirixConversion.CreateConversionList
        /// returns for the object's lists and the three shared lists. The value is stored as a
        /// short.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < EnabledLonObjects.Count; i++)
            {
                int index = 0xFF; //xFF => No conversion issued
                if ((EnabledLonObjects[i].FilterIDs.Count > 0)||(EnabledLonObjects[i].OperationIDs.Count > 0))
                {
                    index = JalvirixConversion.CreateConversionList(this.EnabledLonObjects[i].FilterIDs, this.EnabledLonObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }
                LonObject auxLon = new LonObject(EnabledLonObjects[i]);
                auxLon.ConversionID = (short)index;
                EnabledLonObjects[i] = auxLon;
            }
        }

        /// <summary>
        /// Returns an empty list when the Devices element is missing; otherwise one device per
        /// Device child, in order.
        /// </summary>
        internal List<LonDevice> ParseLONDevices(XmlNode auxNode)
        {
            if(auxNode == null)
            {
                return new List<LonDevice>();
            }

            List<LonDevice> auxList = new List<LonDevice>();

            XmlNodeList auxNodes = auxNode.SelectNodes("Device");
            foreach (XmlNode eNode in auxNodes)
            {
                auxList.Add(new LonDevice(eNode));
            }
            return auxList;
        }

        /// <summary>
        /// Appends a new object with no conversion set. Callers here pass LonObjects.Count for both
        /// indexes, which keeps ConfigID equal to the object's position.
        /// </summary>
        public void CreateLONObject(int idxConfig, int idxExternal, int deviceIndex, int address, int rwMode, int snvtIndex, int snvtItem, bool isVirtual = false, bool isFixed = false)
        {
            LonObject auxObject = new LonObject
            {
                //Config index
                ConfigID = (short)idxConfig,
                //Index at Jalvirix Array
                ExternalID = (short)idxExternal,
                DeviceIndex = deviceIndex, //References the LON DEVICE List
                RwMode = (LonReadWriteMode)(rwMode),
                SnvtNumber = snvtIndex,
                SnvtItem = snvtItem,
                Address = address,
                ConversionID = 0xFF, //No conversion set on this object
                IsVirtual = isVirtual,
                IsFixed = isFixed
            };
            LonObjects.Add(auxObject);
        }

        /// <summary>
        /// Returns "0" when the object has a device and an SNVT. Otherwise it stores the object's
        /// ConfigID in firstError and returns the matching resource text; the device is checked
        /// first.
        /// </summary>
        internal string CheckProjectObjects(LonObject checkObject, ref int firstError)
        {
            if(checkObject.DeviceIndex == -1)
            {
                //This configuration is not possible!
                firstError = checkObject.ConfigID;
                return Resources.error_deviceLonReg;
            }

            if(checkObject.SnvtNumber == -1)
            {
                //This configuration is not possible!
                firstError = checkObject.ConfigID;
                return Resources.error_selectValidSnvt;
            }
            return "0";
        }
        /// <summary>
        /// For example, with MaxObjects 100, 101 enabled objects fail with this fixed English
        /// message, while CheckLicense reports the same case with resource text and the limit.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (MaxObjects != -1 && EnabledLonObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of LON objects exceeded";
                return false;
            }
            messageError = "";
            return true;
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        internal bool CheckLONParams()
        {
            return true;
        }

        /// <summary>
        /// The row is filled by the object's own GenerateRow using the device list and both SNVT
        /// tables.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row,  int i)
        {
            LonObjects[i].GenerateRow(row, AutoEnumRegistersHandler, Devices,SnvtCollection, UnvtCollection);
        }

        /// <summary>
        /// The index cell holds the position plus one. Only address edits on non-virtual rows are
        /// checked: an empty value, text that is not all digits, or a number above 65535 sets
        /// isCorrect to false. The method never sets it to true, so the caller sets its starting
        /// value.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref Boolean isCorrect)
        {
            int rowIndex = Convert.ToInt32(dataGridViewRow.Cells[COL_INDEX].Value) - 1;
            if (!LonObjects[rowIndex].IsVirtual)
            {
                //ADDRESS
                if (indexChanged == this.COL_ADDRESS)
                {
                    if (dataGridViewRow.Cells[COL_ADDRESS].Value == null
                    || !System.Text.RegularExpressions.Regex.IsMatch(dataGridViewRow.Cells[COL_ADDRESS].Value.ToString(), "^\\d+$")
                    || Convert.ToInt32(dataGridViewRow.Cells[COL_ADDRESS].Value.ToString()) > MAX_ADDRESS_VALUE)
                    {

                        isCorrect = false;
                    }
                }
            }
            return dataGridViewRow;
        }

        /// <summary>
        /// False for an object with no device (-1), otherwise the Enabled flag of Devices at that
        /// position.
        /// </summary>
        internal bool IsEnabledDevice(LonObject lonObject)
        {
            int idx = lonObject.DeviceIndex;
            if (idx == -1)
            {
                return false;
            }
            if (!Devices[idx].Enabled)
            {
                return false;

            }
            return true;
        }

        /// <summary>
        /// Rebuilds the object at rowIndex from the cell texts, so ConfigID and ExternalID become
        /// the index cell value minus one. Fields that are not read from the row keep what the
        /// LonObject(LonObject) constructor carries over.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            LonObject auxObj = new LonObject(LonObjects[rowIndex]);
            auxObj.ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[COL_INDEX].Value.ToString())-1);
            auxObj.ExternalID = auxObj.ConfigID;
            auxObj.DeviceIndex = GetIndexFromDeviceName(tempDataRow.Cells[COL_DEVICE].Value.ToString());
            auxObj.RwMode = (LonReadWriteMode)(IntesisLon.GetIndexFromString(tempDataRow.Cells[COL_RW].Value.ToString()));
            auxObj.SnvtNumber = IntesisLon.GetSNVTIndexFromString(tempDataRow.Cells[COL_SNVTNAME].Value.ToString(),SnvtCollection,UnvtCollection);
            auxObj.SnvtItem = IntesisLon.GetSNVTItemFromString(tempDataRow.Cells[COL_SNVTNAME].Value.ToString(), auxObj.SnvtNumber, SnvtCollection, UnvtCollection);
            auxObj.Address = IntesisLon.GetIndexFromString(tempDataRow.Cells[COL_ADDRESS].Value.ToString());
            LonObjects[rowIndex] = auxObj;
        }

        /// <summary>
        /// "-" and unknown names give -1. With duplicate names the first match wins, and any
        /// exception is logged and also gives -1.
        /// </summary>
        private short GetIndexFromDeviceName(string value)
        {
            try
            {
                if (value == "-")
                {
                    return -1;
                }
                else
                {
                    for (int i = 0; i < Devices.Count; i++)
                    {
                        if (Devices[i].Name == value)
                        {
                            return (short)i;
                        }
                    }
                    return -1;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return -1;
            }

        }
        /// <summary>
        /// Adds increment to ConfigID for every object after offset and sets ExternalID to the same
        /// result. For example, with offset 2 and increment 1, IDs 3 and 4 become 4 and 5; a
        /// negative increment shifts them down.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < LonObjects.Count; i++)
            {
                int auxIdx = LonObjects[i].ConfigID + increment;
                LonObject auxObj = new LonObject(LonObjects[i]);
                auxObj.ConfigID = (short)auxIdx;
                auxObj.ExternalID = (short)auxIdx;
                LonObjects[i] = auxObj;
            }
            return;
        }
        /// <summary>
        /// offsetColumn shifts every cell read, while offsetCfgId is used directly as the ConfigID.
        /// Filters and operations are both parsed from the second-to-last cell of the row. Virtual
        /// objects get address -1 and are fixed; others take the address cell as an integer.
        /// </summary>
        internal LonObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isVirtual = false)
        {

            LonObject lonObject = new LonObject();
            //Write new values for the object
            lonObject.ConfigID = offsetCfgId;
            lonObject.ExternalID = lonObject.ConfigID;
            lonObject.DeviceIndex = GetIndexFromDeviceName(row.Cells[COL_DEVICE + offsetColumn].Value.ToString());
            lonObject.SnvtNumber = IntesisLon.GetSNVTIndexFromString(row.Cells[COL_SNVTNAME + offsetColumn].Value.ToString(),SnvtCollection,UnvtCollection);
            lonObject.SnvtItem = IntesisLon.GetSNVTItemFromString(row.Cells[COL_SNVTNAME + offsetColumn].Value.ToString(), lonObject.SnvtNumber, SnvtCollection, UnvtCollection);
            lonObject.RwMode = (LonReadWriteMode)(IntesisLon.GetIndexFromString(row.Cells[COL_RW + offsetColumn].Value.ToString()));
            lonObject.FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, row.Cells[row.Cells.Count - 2].Value.ToString());
            lonObject.OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, row.Cells[row.Cells.Count - 2].Value.ToString());

            if (isVirtual)
            {
                lonObject.IsFixed = true;
                lonObject.IsVirtual = true;
                lonObject.Address = -1;
            }
            else
            {
                lonObject.Address = Convert.ToInt32(row.Cells[COL_ADDRESS + offsetColumn].Value);
                lonObject.IsFixed = false;
                lonObject.IsVirtual = false;
            }
            return lonObject;
        }
        #endregion

        #region Protocol and usage functions
        public override string GetTabName()
        {
            return _myTabName;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Only the device, address and SNVT columns are added; the index and RW columns are left
        /// out.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(COL_DEVICE + offset);
            visibleCols.Add(COL_ADDRESS + offset);
            visibleCols.Add(COL_SNVTNAME + offset);
        }
        /// <summary>
        /// Virtual objects are never writable; other objects are writable in WRITE or READWRITE
        /// mode.
        /// </summary>
        public override Boolean GetWriteEnabled(int index)
        {
            if (LonObjects[index].IsVirtual)
            {
                return false;
            }

            if ((LonObjects[index].RwMode == LonReadWriteMode.WRITE) || (LonObjects[index].RwMode == LonReadWriteMode.READWRITE))
            {
                return true;
            }
            return false;
        }


        #endregion
        #region Specific to External protocol
        /// <summary>
        /// Builds a tree node for a Modbus device: name and text are the device name, and the check
        /// box follows Enabled.
        /// </summary>
        internal TreeNode GetDeviceTreeNode(MbmDevice dev)
        {

            TreeNode devNode = new TreeNode();
            devNode.Name = dev.Name;
            devNode.Text = dev.Name;
            devNode.Checked = dev.Enabled;

            return devNode;
        }
        /// <summary>
        /// Descriptions longer than 10 characters are cut to 10 plus "..."; for example, "Main
        /// building panel" becomes "Main build..." followed by " (address:port)".
        /// </summary>
        internal TreeNode GetTCPNodeTreeNode(MbmTcpNode tcpNode)
        {
            TreeNode tcpNodeNode = new TreeNode();
            string description = tcpNode.Description;
            if (description.Length>10)
            {
                description = description.Substring(0,10)+"...";
            }
            tcpNodeNode.Name = description + " (" + tcpNode.IPAddress.ToString() + ":" + tcpNode.Port.ToString() + ")";
            tcpNodeNode.Text = description + " (" + tcpNode.IPAddress.ToString() + ":" + tcpNode.Port.ToString() + ")";

            return tcpNodeNode;
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;

        }

        /// <summary>
        /// Fails without changing anything if any selected cell lies outside the address column.
        /// Otherwise rows are numbered in row order, each number found from the row's first cell
        /// minus one. Virtual rows are skipped and use up no number; for example, start 10 and step
        /// 5 over three rows with a virtual middle row give 10 and 15. Each change is sent to the
        /// grid through the event with ObjIndex -1.
        /// </summary>
        internal bool AutoEnumRegisters(int startIndex, int increment, DataGridViewSelectedCellCollection cellCollection, int colOffset)
        {
            List<DataGridViewCell> cellCollectionList = new List<DataGridViewCell>();

            foreach (DataGridViewCell tempCell in cellCollection)
            {
                if (tempCell.ColumnIndex != COL_ADDRESS + colOffset)
                {
                    return false;
                }

                cellCollectionList.Add(tempCell);

            }
            cellCollectionList = cellCollectionList.OrderBy(x => x.RowIndex).ToList();
            int iterator = startIndex;
            for (int i = 0; i < cellCollectionList.Count; i++)
            {
                int objectIndex = Convert.ToInt32(cellCollectionList[i].OwningRow.Cells[0].Value) - 1;
                LonObject lonObject = new LonObject(LonObjects[objectIndex]);
                if(!lonObject.IsVirtual)
                {
                    lonObject.Address = iterator;
                    LonObjects[objectIndex] = lonObject;
                    this.UpdateObjectInDataGridView(new CellModificationModel { ColIndex = COL_ADDRESS + colOffset, NewValue = lonObject.Address.ToString(), ObjIndex = -1, RowIndex = cellCollectionList[i].RowIndex }, new EventArgs());
                    iterator = iterator + increment;
                }
            }
            return true;


        }

        /// <summary>
        /// Reads characters 4 to 7 as hex, so the string needs at least eight characters. With bit
        /// 15 set, the low 15 bits are a device index, and the ConfigID of the first error object
        /// on that device is returned, or -1 if there is none; for example, "00008002" means device
        /// 2. Otherwise the value is a position in EnabledLonObjects; for example, "0000000A" means
        /// position 10.
        /// </summary>
        internal int GetConfigIndexFromDiagnostic(string diagStringIdx)
        {
            int configIndex = Convert.ToInt32(diagStringIdx.Substring(4, 4), 16);

            int realIndex = -1;

            if (((configIndex & 0x8000) >> 15) == 1)
            {
                //Error, find X3 object with this deviceIndex
                int devIndex = configIndex & 0x7FFF;
                int errObjIndex = EnabledLonErrorObjects.FindIndex(x => x.DeviceIndex == devIndex);

                if (errObjIndex != -1)
                {
                    realIndex = EnabledLonErrorObjects[errObjIndex].ConfigID;
                }
            }
            else
            {
                realIndex = EnabledLonObjects[configIndex].ConfigID;
            }

            return realIndex;
        }
        /// <summary>
        /// Inverse of GetConfigIndexFromDiagnostic. An enabled object gives "0000" plus its
        /// position in four hex digits, so position 26 gives "0000001A". An error object on device
        /// 3 gives "00008003", and one with no device gives an empty string. An unknown ConfigID
        /// gives "FFFFFFFF".
        /// </summary>
        internal string GetDiagnosticIndex(int objectIndex)
        {
            string diagStringIdx = "";

            if (EnabledLonObjects.FindIndex(x => x.ConfigID == objectIndex) != -1)
            {
                int realEnabledObjectIndex = EnabledLonObjects.FindIndex(x => x.ConfigID == objectIndex);
                diagStringIdx = realEnabledObjectIndex.ToString("X");
                diagStringIdx = "0000" + diagStringIdx.PadLeft(4, '0');
            }
            else if (EnabledLonErrorObjects.FindIndex(x => x.ConfigID == objectIndex) != -1)
            {
                LonObject lonObject = new LonObject(EnabledLonErrorObjects.Find(x => x.ConfigID == objectIndex));
                if (lonObject.DeviceIndex != -1)
                {
                    diagStringIdx = (0x8000 + lonObject.DeviceIndex).ToString("X").PadLeft(8, '0');
                }
            }
            else
            {
                return "FFFFFFFF";
            }
            return diagStringIdx;

        }

        /// <summary>
        /// Changes both IDs of the two neighbours and then swaps them, so ConfigID keeps matching
        /// the position; for example, moving index 4 down gives IDs 5 and 4 and then swaps them
        /// into place. The caller must make sure the neighbour exists. Unlike the other methods,
        /// this one changes the stored objects directly instead of replacing them.
        /// </summary>
        internal void MoveRowByOne(int index, SignalsMove move)
        {
            if (move == SignalsMove.MOVE_DOWN)
            {
                //increment idx on row, and swap
                LonObjects[index].ConfigID++;
                LonObjects[index].ExternalID++;
                LonObjects[index + 1].ConfigID--;
                LonObjects[index + 1].ExternalID--;
                TypeUtils.SwapListItems<LonObject>(LonObjects,index,index+1);
            }
            else //MOVE_UP
            {
                //decrement idx on row, and swap
                LonObjects[index].ConfigID--;
                LonObjects[index].ExternalID--;
                LonObjects[index-1].ConfigID++;
                LonObjects[index-1].ExternalID++;
                TypeUtils.SwapListItems<LonObject>(LonObjects, index, index - 1);
            }
        }

        /// <summary>
        /// Removes the device at the position given by its Index, then lowers Index by one on every
        /// later device. Objects' DeviceIndex values are not changed here.
        /// </summary>
        internal void DeleteDevice(LonDevice deletedDevice)
        {
            Devices.RemoveAt(deletedDevice.Index);
            for (int i = 0; i < Devices.Count; i++)
            {
                if(Devices[i].Index > deletedDevice.Index)
                {
                    LonDevice auxDev = new LonDevice(Devices[i]);
                    auxDev.Index--;
                    Devices[i] = auxDev;
                }
            }
        }

        #endregion
        #region Globals-related

        /// <summary>
        /// SORT BY ELECTRICAL CONFIG EXTERNAL ID
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == COL_INDEX)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// errorMessage starts as the generic invalid-value text and is replaced only for address
        /// errors. The index, device and RW columns always pass. An address must pass
        /// CheckUIntAndDash with a range of 0 to 65535. Unknown columns fail.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = QuameTix.Properties.Resources.error_invalidValue;
            //FILL INTERNALS
            switch (columnIndex)
            {
                case _COL_INDEX://ROW INDEX
                    //no need to check as we only paste over visible rows 
                    error = RowValidation.OK;
                    return true;
                case _COL_DEVICE: //DEVICE
                    error = RowValidation.OK;
                    return true;
                case _COL_SNVTNAME: //SNVT NAME
                    try
                    {
                        // "-" is accepted as no SNVT. Otherwise a standard SNVT must also resolve
                        // an item, meaning not -1.
                        if ((string)value != "-")
                        {
                            int index = IntesisLon.GetSNVTIndexFromString((string)value,SnvtCollection,UnvtCollection);
                            if ((index !=  -1)&&(SnvtCollection.Exists(x=>x.Number == index)))
                            {
                                Lon_Snvt auxSnvt = SnvtCollection.Find(x => x.Number == index);
                                if (IntesisLon.GetSNVTItemFromString((string)value, auxSnvt.Number,SnvtCollection,UnvtCollection) != -1)
                                {
                                    error = RowValidation.OK;
                                    return true;
                                }
                                else
                                {
                                    error = RowValidation.ERROR_FORMAT;
                                    return false;
                                }
                            }
                            else
                            {
                                // An SNVT number that is not in SnvtCollection passes only when it
                                // is 0; -1 and any other number fail.
                                if (index!=0)
                                {
                                    error = RowValidation.ERROR_FORMAT;
                                    return false;
                                }                                
                            }
                        }
                        error = RowValidation.OK;
                        return true;
                    }
                    catch (Exception e)
                    {
                        SessionLog.WriteError("Exception while check value, error format", e);
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                case _COL_ADDRESS://lon IndEX

                    if (TypeUtils.CheckUIntAndDash((string)value, out _, 0, MAX_ADDRESS_VALUE))
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    errorMessage = Resources.col_error_lonIndex;
                    error = RowValidation.ERROR_FORMAT;
                    return false;

                case _COL_RW://RW
                    error = RowValidation.OK;
                    return true;




                default:
                    error = RowValidation.ERROR_FORMAT;
                    return false;
            }
        }


        /// <summary>
        /// Splits the line at "=". The part after ':' on the left is the diagnostic index turned
        /// into a ConfigID, and the text before ';' on the right is the value. A value of "f", or
        /// an empty right side, gives 255.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id)
        {
            String[] var_diag = line.Split(new string[] { "=" }, StringSplitOptions.None);
            id = GetConfigIndexFromDiagnostic(var_diag[0].Split(new Char[] { ':' })[1]);
            if (var_diag[1].Split(';')[0] == "f" || var_diag[1] == "")
            {
                value = 255;
            }
            else
            {
                string s = var_diag[1].Split(new Char[] { ';' })[0];
                value = TypeUtils.ParseDoubleFromValueString(s);                
            }

        }

        /// <summary>
        /// id is a position in LonObjects. An empty result from IntesisLon is passed on unchanged,
        /// without the "1LN:" prefix.
        /// </summary>
        internal string CreateExternalUpdateValueLine(string value, int id)
        {
            string consoleValue = IntesisLon.CreateSignalViewerLineNoPrefix(LonObjects[id], GetDiagnosticIndex(LonObjects[id].ConfigID), value,SnvtCollection,UnvtCollection);
            if (consoleValue == "")
            {
                return "";
            }
            return "1" + this._myPrefix + ":" + consoleValue;
        }

        internal string CreateExternalAskValueLine(int objConfigID)
        {
            // For an object that is neither enabled nor an error object, this gives
            // "1LN:FFFFFFFF?".
            string diagStringAux = GetDiagnosticIndex(objConfigID);
            return "1LN:" + diagStringAux + "?";
        }

        /// <summary>
        /// Fails only when a limit is set and the enabled object count exceeds it; the message ends
        /// with the limit.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            if(MaxObjects!= -1)
            {
                //should block import
                if(EnabledLonObjects.Count > MaxObjects)
                {
                    errorMessage = QuameTix.Properties.Resources.error_maxObjects + MaxObjects.ToString();
                    return false;
                }
            }
            errorMessage = "";
            return true;
        }
        /// <summary>
        /// Tags 1 to 8 must all be present, and the device and signal arrays under tags 7 and 8 are
        /// then checked entry by entry.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 1, null)) { return false; }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 2, null)) { return false; }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 3, null)) { return false; }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 4, null)) { return false; }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 5, null)) { return false; }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 6, null)) { return false; }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 7, null)
                || !CheckDevicesfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 7, null)))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 8, null)
                || !CheckNVFieldsInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 8, null)))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Renumbers both IDs to the list position; for example, IDs 0, 1 and 3 become 0, 1 and 2.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < LonObjects.Count; i++)
            {
                LonObject auxObj = new LonObject(LonObjects[i]);
                auxObj.ConfigID = (short)(i);
                auxObj.ExternalID = (short)i;
                LonObjects[i] = auxObj;
            }
        }

        /// <summary>
        /// Each device entry must have its address, tag 1 (Neuron ID) or tags 2 and 3 (subnet and
        /// node), to pass this check. Tag 4, the communication-error ID, is left out for a device
        /// without that signal.
        /// </summary>
        private bool CheckDevicesfoFromXBL(XblNode portsNode)
        {
            XblArray aArray = (XblArray)portsNode.Items[0];
            for (int j = 0; j < aArray.Items.Count(); j++)
            {
                if (!JalvirixXBL.CheckArrayByTag(aArray, j, 1, null)
                    && !(JalvirixXBL.CheckArrayByTag(aArray, j, 2, null) && JalvirixXBL.CheckArrayByTag(aArray, j, 3, null)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each signal entry must carry tags 1, 2, 3, 4, 6 and 12. The optional tags written by
        /// CreateSignalsXBLNode are not required here, and neither is tag 5 or 13.
        /// </summary>
        private bool CheckNVFieldsInfoFromXBL(XblNode portsNode)
        {
            XblArray aArray = (XblArray)portsNode.Items[0];
            for (int j = 0; j < aArray.Items.Count(); j++)
            {
                if (!JalvirixXBL.CheckArrayByTag(aArray, j, 1, null)) { return false; }
                if (!JalvirixXBL.CheckArrayByTag(aArray, j, 2, null)) { return false; }
                if (!JalvirixXBL.CheckArrayByTag(aArray, j, 3, null)) { return false; }
                if (!JalvirixXBL.CheckArrayByTag(aArray, j, 4, null)) { return false; }
                if (!JalvirixXBL.CheckArrayByTag(aArray, j, 6, null)) { return false; }
                if (!JalvirixXBL.CheckArrayByTag(aArray, j, 12, null)) { return false; }
            }
            return true;
        }

        /// <summary>
        /// Drops filter and operation references whose index is past the end of the current lists;
        /// for example, with three filters, indexes 1, 4 and 2 keep only 1 and 2. The loops run
        /// backwards so that RemoveAt does not shift entries that have not been visited yet.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < LonObjects.Count; i++)
            {
                LonObject internalObject = new LonObject(LonObjects[i]);
                for (int j = internalObject.FilterIDs.Count; j > 0; j--)
                {
                    if(internalObject.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        internalObject.FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (int j = internalObject.OperationIDs.Count; j > 0; j--)
                {
                    if (internalObject.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        internalObject.OperationIDs.RemoveAt(j - 1);
                    }
                }
                LonObjects[i] = internalObject; //Place back once modifications are done
            }
        }

        /// <summary>
        /// A virtual target is rejected; otherwise both objects' ConversionObject views must have
        /// the same RW mode.
        /// </summary>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
        {
            if (LonObjects[objectIndex].IsVirtual) //Do not check for the virtual signals
            {
                return false;
            }
            ConversionObject object1 = new ConversionObject(LonObjects[firstObjectIndex]);
            ConversionObject object2 = new ConversionObject(LonObjects[objectIndex]);
            if (object1.RwMode != object2.RwMode)
            {
                //only check riwm
                return false;
            }

            return true;
        }

        /// <summary>
        /// Virtual rows reject every column index of 0 or more; a negative column index always
        /// passes.
        /// </summary>
        internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex)
        {
            if (columnIndex>= 0 && LonObjects[rowIndex].IsVirtual)
            {
                return false;
            }
            return true;
        }
        #endregion Globals related

        /// <summary>
        /// Chooses the setting by control name and sets hasChanged only when the new value differs;
        /// hasChanged is never reset to false here.
        /// </summary>
        internal void UpdateInfoExternal(object sender, EventArgs e, ref Boolean hasChanged)
        {
            Control tbAux = (Control)sender;
            switch (tbAux.Name)
            {
                case "tb_domain":
                    if (!Domain.SequenceEqual(TypeUtils.StringToByteArray(tbAux.Text))) { hasChanged = true; }
                    Domain = TypeUtils.StringToByteArray(tbAux.Text);
                    break;
                case "nb_subnet":
                    NumericUpDown nb_ExternalSubnet = (NumericUpDown)tbAux;

                    if (Subnet != nb_ExternalSubnet.Value) { hasChanged = true; }
                    Subnet = (int)nb_ExternalSubnet.Value;
                    break;
                case "nb_pollPeriod":
                    NumericUpDown nb_ExternalPollPeriod = (NumericUpDown)tbAux;

                    if (PollPeriod != nb_ExternalPollPeriod.Value) { hasChanged = true; }
                    PollPeriod = (int)nb_ExternalPollPeriod.Value;
                    break;
                case "cb_domainLength":
                    ComboBox cb_ExternalDomainLength = (ComboBox)tbAux;

                    if (LenghtDomain != Convert.ToInt32(cb_ExternalDomainLength.Text)) { hasChanged = true; }
                    LenghtDomain = Convert.ToInt32(cb_ExternalDomainLength.Text);
                    break;
                case "nb_node":
                    NumericUpDown nb_ExternalNode = (NumericUpDown)tbAux;

                    if (LonNode != nb_ExternalNode.Value) { hasChanged = true; }
                    LonNode = (int)nb_ExternalNode.Value;
                    break;
                case "rb_typeNeuronID":
                    RadioButton rb_ExternalTypeNeuronID = (RadioButton)tbAux;
                    // Relies on NEURONID being 0 and SUBNET being 1. With the Neuron ID button
                    // unchecked, !Checked becomes 1, giving SUBNET. Each button's event sets the
                    // mode whether that button is checked or not.
                    if ((int)AddressingMode != Convert.ToInt32(!rb_ExternalTypeNeuronID.Checked)) { hasChanged = true; }

                    AddressingMode = (LonAddressing)Convert.ToInt32(!rb_ExternalTypeNeuronID.Checked);

                    break;
                case "rb_typeSubnet":
                    RadioButton rb_ExternalTypeSubnet = (RadioButton)tbAux;

                    if ((int)AddressingMode != Convert.ToInt32(rb_ExternalTypeSubnet.Checked)) { hasChanged = true; }

                    AddressingMode = (LonAddressing)Convert.ToInt32(rb_ExternalTypeSubnet.Checked);
                    break;
            }
        }
    }

}
