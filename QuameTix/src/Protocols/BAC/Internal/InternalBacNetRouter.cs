/*
 * Holds the configuration of a BACnet router device: name, password and instance, BACnet/IP
 * settings with an optional BBMD broadcast table, MS/TP settings, the two network numbers and a
 * list of server objects with their state-text, MAP, notification-class, calendar, schedule and
 * trend-log data. The configuration is loaded from XML by ParseProtocolXML and written back by
 * GetXMLProtocol, which uses the same element names. CreateInternalXBLNode encodes it as a tagged
 * XBL tree, and UpdateBACNetParametersFromXBL reads part of such a tree back. A grid edits the
 * objects: InitializeDataColumns and GetInternalCols define twelve columns in the order of the
 * _COL_ constants, PopulateRow fills a row, CheckThisRow validates and adjusts it, and SaveThisRow
 * writes it back into BacObjects. Before the tables are built, EnabledBacObjects and ErrorSignals
 * must be assigned, and CreateStatesTable, CreateAlarmFaultTables and FillBacOnbjectAuxTable then
 * work from them.
 */
using ClosedXML.Excel;
using QuameTix.Forms.Controls;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using SelroTor;
using Ookii.Dialogs.WinForms;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using static QuameTix.JalvirixUtils.TypeUtils;
using static QuameTix.Protocols.BAC.JalvirixBACnet;

namespace QuameTix.Protocols.BAC.Internal
{
    /// <summary>
    /// Implements the InternalProtocol overrides for the router (XBL creation, value and row
    /// checks, form, columns, tab name, prefix, write permission and numeric sorting) on top of the
    /// configuration it stores.
    /// </summary>
    public class InternalBacNetRouter : InternalProtocol
    {
        /// <summary>
        /// Grid column indexes 0 to 11. PopulateRow adds cells and GetInternalCols lists columns in
        /// exactly this order, so changing one constant means reordering both of them.
        /// </summary>
        private const int _COL_CONFIGID = 0;
        private const int _COL_ENABLED = 1;
        private const int _COL_DESCRIPTION = 2;
        private const int _COL_BACNAME = 3;
        private const int _COL_BACTYPE = 4;
        private const int _COL_BACID = 5;
        private const int _COL_UNITS = 6;
        private const int _COL_NC = 7;
        private const int _COL_MAPVALUE = 8;
        private const int _COL_NUMSTATES = 9;
        private const int _COL_RELDEFAULT = 10;
        private const int _COL_COVINCREMENT = 11;
        /// <summary>
        /// Password limit. The password is encoded into a null-terminated buffer of MAX_LENGTH_PWD
        /// + 1 = 21 bytes.
        /// </summary>
        private const int MAX_LENGTH_PWD = 20;
        /// <summary>
        /// Name limit, used for the 65-byte fixed device-name buffer in the XBL, for grid
        /// MaxInputLength and for the byte-length check in CheckAllowedValue.
        /// </summary>
        private const int MAX_BACNAME = 64;
        /// <summary>
        /// Created in the constructor only when initializeForm is true, and replaced by a new
        /// instance on every GetMyForm call.
        /// </summary>
        private frmInternalBacnetRouter _myForm;

        /// <summary>
        /// Equals the number of columns returned by GetInternalCols.
        /// </summary>
        public int ColumnsCount { get; } = 12;

        private DataGridViewColumn ch_number;
        private DataGridViewColumn ch_active;
        private DataGridViewColumn ch_description;
        private DataGridViewColumn ch_bacName;
        private DataGridViewColumn ch_bacType;
        private DataGridViewColumn ch_bacID;
        private GroupedComboBoxColumn ch_units;
        private DataGridViewTextButtonColumn ch_nc;
        private DataGridViewTextButtonColumn ch_map;
        private DataGridViewColumn ch_numStates;
        private DataGridViewColumn ch_relDefault;
        private DataGridViewColumn ch_covIncrement;

        /// <summary>
        /// Template units cell, filled once in the constructor. PopulateRow clones it for each row,
        /// so every row gets its own cell carrying the same grouped item list.
        /// </summary>
        private readonly GroupedComboBoxCell unitsComboBox;

        /// <summary>
        /// Raised by the notification-class button in PopulateRow after its dialog is confirmed.
        /// </summary>
        public event EventHandler UpdateNeedSave;

        #region Attributes
        public ushort UdpPort { get; set; }
        public bool IsBBMD { get; set; }
        public ushort IpNetNumber { get; set; }

        /// <summary>
        /// Rebuilt from scratch by FillBacOnbjectAuxTable and left sorted by ObjectID.
        /// </summary>
        public List<BACNetObjectIDStruct> BacObjectIdTable { get; set; }

        public int maxObjects { get; set; } = -1;

        /// <summary>
        /// Read-only copies of the column constants for callers outside the class.
        /// </summary>
        public int COL_CONFIGID { get { return _COL_CONFIGID; } }
        public int COL_ENABLED { get { return _COL_ENABLED; } }
        public int COL_DESCRIPTION { get { return _COL_DESCRIPTION; } }
        public int COL_BACNAME { get { return _COL_BACNAME; } }
        public int COL_BACTYPE { get { return _COL_BACTYPE; } }
        public int COL_BACID { get { return _COL_BACID; } }
        public int COL_UNITS { get { return _COL_UNITS; } }
        public int COL_NC { get { return _COL_NC; } }
        public int COL_MAPVALUE { get { return _COL_MAPVALUE; } }
        public int COL_NUMSTATES { get { return _COL_NUMSTATES; } }
        public int COL_RELDEFAULT { get { return _COL_RELDEFAULT; } }
        public int COL_COVINCREMENT { get { return _COL_COVINCREMENT; } }
        /// <summary>
        /// Returned by GetTabName. _myPrefix below is returned by both GetPrefix and
        /// GetSecondaryPrefix.
        /// </summary>
        private readonly string _myTabName = "BACnet Router";
        private readonly string _myPrefix = "BR";

        public string DeviceName { get; set; }
        /// <summary>
        /// Read from the AutoBacName XML element. When true, PopulateRow shows Prefix + Name,
        /// CheckThisRow makes the name cell read-only and SaveThisRow keeps the stored Name.
        /// </summary>
        private bool autoBacName;
        /// <summary>
        /// Only round-tripped between ParseProtocolXML and GetXMLProtocol.
        /// </summary>
        private bool Media { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// When true, CheckBacNetParams accepts an empty Password and CreateInternalXBLNode encodes
        /// an empty password in the same fixed-size field.
        /// </summary>
        public bool NoPassword { get; set; }
        public int DevInstance { get; set; }
        public short MaxMasters { get; set; }
        public short MaxInfoFrames { get; set; }
        public int MacAddress { get; set; }
        public short BaudRate { get; set; }
        public ushort MstpNetNumber { get; set; }
        /// <summary>
        /// Every multistate text table from XML, in file order. LutIndex values on objects are
        /// positions in this list.
        /// </summary>
        private List<MultiStatesConfigObject> _multiStateValues;
        /// <summary>
        /// Subset built by CreateStatesTable that holds only the tables still referenced by enabled
        /// objects or error signals.
        /// </summary>
        private List<MultiStatesConfigObject> _enabledmultiStateValues;
        private List<BinaryStatesConfigObject> _binaryStateValues;
        private List<BinaryStatesConfigObject> _enabledBinaryStateValues;
        /// <summary>
        /// MAP tables. ParseMAPStateTables sets each table's Index to its position in this list.
        /// </summary>
        private List<BACnetMAPState> _MAPTables;
        /// <summary>
        /// Filled by CreateAlarmFaultTables through each object's NcConfig. Both this list and
        /// _faultValues are recreated on every call.
        /// </summary>
        private List<string> _alarmValues;
        private List<string> _faultValues;

        public List<NotificationClassObject> NcList { get; set; }
        public List<BACCalendar> Calendars { get; set; }
        public List<BacSchedule> Schedules { get; set; }
        public List<BacTrendLog> TrendLogs { get; set; }
        public List<BacBDTObject> BdtTable { get; set; }
        public List<BACNetSrvObject> BacObjects { get; set; }
        /// <summary>
        /// The constructor leaves this list null. It must be assigned before CreateStatesTable,
        /// CreateAlarmFaultTables, FillBacOnbjectAuxTable or the signal-line helpers run, because
        /// all of them read it.
        /// </summary>
        public List<BACNetSrvObject> EnabledBacObjects { get; set; }
        /// <summary>
        /// Extra objects handled next to EnabledBacObjects. FillBacOnbjectAuxTable marks them as
        /// virtual, and the table builders also scan them for state-text and notification use.
        /// </summary>
        public List<BACNetSrvObject> ErrorSignals { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Passing false skips creating the form. The lists used by parsing are created empty, and
        /// InitializeDataColumns runs while autoBacName is still false.
        /// </summary>
        public InternalBacNetRouter(bool initializeForm = true)
        {
            BacObjects = new List<BACNetSrvObject>();
            _multiStateValues = new List<MultiStatesConfigObject>();
            _binaryStateValues = new List<BinaryStatesConfigObject>();
            _MAPTables = new List<BACnetMAPState>();
            BdtTable = new List<BacBDTObject>();
            if (initializeForm)
            {
                _myForm = new frmInternalBacnetRouter();
            }
            NcList = new List<NotificationClassObject>();
            Calendars = new List<BACCalendar>();
            Schedules = new List<BacSchedule>();
            TrendLogs = new List<BacTrendLog>();
            ErrorSignals = new List<BACNetSrvObject>();
            // Columns are built here, before any XML is parsed, so the name column starts out
            // editable.
            InitializeDataColumns();
            unitsComboBox = new GroupedComboBoxCell();
            // Fills the template once. Each row later receives a clone of it.
            unitsComboBox = PopulateGroupedUnitsComboBox(unitsComboBox);
        }

        #endregion

        #region InternalXBL
        /// <summary>
        /// Builds a tag-16 container whose children are, in order: name (tag 1), password (tag 3),
        /// instance (tag 4), IP (tag 5), MS/TP (tag 6) and router (tag 7). Any exception, including
        /// a bad BDT address or port, is logged, and the method returns false with a null node and
        /// a resource message.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            messageError = "";
            try
            {
                // The name is padded or truncated to the fixed 64-character field in a 65-byte
                // buffer, so the node length never depends on the name.
                byte[] byteName = XBLParser.ConvertStringToByteArrayFixLen(DeviceName, MAX_BACNAME, MAX_BACNAME + 1);
                XblNode devNameNode = new XblNode(1u, (uint)byteName.Length, byteName, false);
                // With no password, an empty string still fills the 21-byte field, so the password
                // node has the same size either way.
                if (NoPassword)
                {
                    byteName = XBLParser.ConvertStringToByteArrayNull("", MAX_LENGTH_PWD, MAX_LENGTH_PWD + 1);
                }
                else
                {
                    byteName = XBLParser.ConvertStringToByteArrayNull(Password, MAX_LENGTH_PWD, MAX_LENGTH_PWD + 1);
                }
                XblNode pwdNode = new XblNode(3u, (uint)byteName.Length, byteName, false);
                // XBLParser.ReverseBytes is applied before BitConverter.
                // UpdateBACNetParametersFromXBL reverses the raw array before
                // BitConverter.ToUInt32 when decoding, so the two paths must stay symmetric.
                byte[] naeBID = BitConverter.GetBytes(XBLParser.ReverseBytes((uint)DevInstance));
                XblNode devInstanceNode = new XblNode(4u, 4u, naeBID, false);

                XblNode bacIPNode = CreateBACNetIpXBLNode();
                XblNode bacMSTPNode = CreateBACNetMSTPXBLNode();
                XblNode bacRouterNode = CreateBACNetRouterXBLNode();

                // Created with length 0 and no data. UpdateNodeLenghtAndData must run only after
                // every child is added, and the order of the Add calls fixes the byte layout.
                internalNode = new XblNode(16u, 0u, null, true);
                internalNode.Items.Add(devNameNode);
                internalNode.Items.Add(pwdNode);
                internalNode.Items.Add(devInstanceNode);
                internalNode.Items.Add(bacIPNode);
                internalNode.Items.Add(bacMSTPNode);
                internalNode.Items.Add(bacRouterNode);

                // Passed by ref so the helper can update the node's length and data from its
                // children.
                XBLParser.UpdateNodeLenghtAndData(ref internalNode);
                return true;
            }
            catch (Exception ex)
            {
                // On failure, internalNode is nulled and the out message is set, so callers test
                // the return value rather than the node.
                SessionLog.WriteError(ex);
                internalNode = null;
                messageError = QuameTix.Properties.Resources.error_createInternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Tag-5 node: tag 1 holds the UDP port (2 bytes), tag 5 holds the BBMD flag (1 byte), and
        /// tag 6 holds the BDT table, which is present only for a BBMD.
        /// </summary>
        private XblNode CreateBACNetIpXBLNode()
        {
            XblNode bacIpNode = new XblNode(5u, 0u, null, true);
            XblNode udpPortNode = new XblNode(1u, 2u, BitConverter.GetBytes(XBLParser.ReverseBytes(UdpPort)), false);
            // Convert.ToByte(bool) yields 1 for true and 0 for false.
            XblNode bbmdIpNode = new XblNode(5u, 1u, new byte[] { Convert.ToByte(IsBBMD) }, false);
            bacIpNode.Items.Add(udpPortNode);
            bacIpNode.Items.Add(bbmdIpNode);

            // The table is written only when the device is a BBMD and has at least one entry.
            // Otherwise the node holds just the port and the flag.
            if (IsBBMD && BdtTable.Count > 0)
            {
                // Each entry takes 10 bytes: IPv4 address at offset 0, port at 4 and mask at 6.
                // For example, three entries make a 30-byte array, with entry 1 at bytes 10 to 19.
                byte[] bdtNode = new byte[BdtTable.Count * 10];
                int addressLength = 10;
                for (int i = 0; i < BdtTable.Count; i++)
                {
                    // A disabled entry keeps its 10-byte slot filled with zeros, so later entries
                    // stay at i*10 and the array length is always Count*10. IPAddress.Parse or
                    // Convert.ToUInt16 throws on bad text, and the exception reaches the catch in
                    // CreateInternalXBLNode.
                    if (BdtTable[i].Enabled)
                    {
                        //IP
                        Buffer.BlockCopy(IPAddress.Parse(BdtTable[i].Ip).GetAddressBytes(), 0, bdtNode, i * addressLength, 4);
                        //port
                        Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(Convert.ToUInt16(BdtTable[i].Port))), 0, bdtNode, i * addressLength + 4, 2);
                        //mask
                        Buffer.BlockCopy(IPAddress.Parse(BdtTable[i].Mask).GetAddressBytes(), 0, bdtNode, i * addressLength + 6, 4);
                    }
                }
                // Tag 6, whose length is the whole flat array.
                XblNode tableNode = new XblNode(6u, (uint)bdtNode.Length, bdtNode, false);
                bacIpNode.Items.Add(tableNode);
            }

            // Run after the optional table is added, so the computed length includes it.
            XBLParser.UpdateNodeLenghtAndData(ref bacIpNode);
            return bacIpNode;
        }

        /// <summary>
        /// Tag-6 node with four one-byte children (tags 1 to 4). Each value keeps only byte [0] of
        /// BitConverter.GetBytes, which is the low byte on a little-endian host. For example,
        /// MaxMasters 127 gives 0x7F, and 300 (0x12C) would give 0x2C.
        /// </summary>
        private XblNode CreateBACNetMSTPXBLNode()
        {
            XblNode bacMstpNode = new XblNode(6u, 0u, null, true);

            XblNode maxMastersNode = new XblNode(1u, 1u, new byte[] { BitConverter.GetBytes(MaxMasters)[0] }, false);
            XblNode maxFramesNode = new XblNode(2u, 1u, new byte[] { BitConverter.GetBytes(MaxInfoFrames)[0] }, false);
            XblNode macAddressNode = new XblNode(3u, 1u, new byte[] { BitConverter.GetBytes(MacAddress)[0] }, false);
            // BaudRate is the combo-box index restored by LoadFormOptions, so this byte carries
            // that index.
            XblNode baudrateNode = new XblNode(4u, 1u, new byte[] { BitConverter.GetBytes(BaudRate)[0] }, false);

            bacMstpNode.Items.Add(maxMastersNode);
            bacMstpNode.Items.Add(maxFramesNode);
            bacMstpNode.Items.Add(macAddressNode);
            bacMstpNode.Items.Add(baudrateNode);

            XBLParser.UpdateNodeLenghtAndData(ref bacMstpNode);
            return bacMstpNode;
        }

        /// <summary>
        /// Tag-7 node: tag 1 holds the MS/TP network number and tag 2 the IP network number, each 2
        /// bytes with the same byte reversal as the other fields. ExtractBACRouterInfoFromXBL reads
        /// them back.
        /// </summary>
        private XblNode CreateBACNetRouterXBLNode()
        {
            XblNode bacRouterNode = new XblNode(7u, 0u, null, true);
            byte[] netNumber = new byte[2];
            // Copies the two converted bytes into a fresh array that becomes the child node's
            // data.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(MstpNetNumber)), 0, netNumber, 0, 2);
            XblNode mstpNetNumberNode = new XblNode(1u, (uint)netNumber.Length, netNumber, false);
            bacRouterNode.Items.Add(mstpNetNumberNode);

            netNumber = new byte[2];
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(IpNetNumber)), 0, netNumber, 0, 2);
            XblNode ipNetNumberNode = new XblNode(2u, (uint)netNumber.Length, netNumber, false);
            bacRouterNode.Items.Add(ipNetNumberNode);

            // Computes the container length from both children.
            XBLParser.UpdateNodeLenghtAndData(ref bacRouterNode);
            return bacRouterNode;
        }

        #endregion

        #region BacnetParams
        /// <summary>
        /// Checks the bacnet parameters.
        /// </summary>
        /// <param name="isDHCP">if set to <c>true</c> [is dhcp] i.e. the BACnet IP is set to 0.0.0.0 (DHCP).</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        internal bool CheckBacNetParams(bool isDHCP, ref string errorMessage)
        {
            //check some parameters
            if (IsBBMD & isDHCP)
            {
                // The checks run in a fixed order. The first one that fails sets errorMessage and
                // returns false, so only one error is reported per call.
                errorMessage = Protocols.BAC.Resources.error_check_BBMD;
                return false;
            }

            // An empty password is allowed only when NoPassword is set.
            if (string.IsNullOrEmpty(Password) && !NoPassword)
            {
                errorMessage = Protocols.BAC.Resources.error_check_Pwd;
                return false;
            }

            // Broadcast-table entries are validated only for a BBMD. A non-BBMD device may carry
            // invalid entries without failing here.
            if (IsBBMD)
            {
                //parameters
                if (BdtTable.Any(x => !x.HasValidFields()))
                {
                    // The message receives the zero-based index of the first invalid entry. For
                    // example, if only the second entry fails HasValidFields, 1 is formatted in.
                    errorMessage = string.Format(Protocols.BAC.Resources.error_check_bdtObj, BdtTable.IndexOf(BdtTable.First(x => !x.HasValidFields())));
                    return false;
                }
            }

            // Both networks need distinct numbers. The XML defaults, 1 for IP and 2 for MS/TP,
            // pass this check.
            if (MstpNetNumber == IpNetNumber)
            {
                errorMessage = Protocols.BAC.Resources.error_check_MstpIp;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reorders the configuration index of the BACnet objects
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            // Sets ConfigID and ExternalID of every object to its list position, for example after
            // rows were added or removed. PopulateRow shows ConfigID + 1, its buttons subtract 1
            // to index BacObjects, and the notification handler indexes BacObjects by ConfigID, so
            // all of them need this equality.
            for (int i = 0; i < BacObjects.Count; i++)
            {
                BACNetSrvObject temp = new BACNetSrvObject(BacObjects[i]);
                // The position is cast to short, so indexes above 32767 would wrap.
                temp.ConfigID = (short)i;
                temp.ExternalID = (short)i;
                BacObjects[i] = temp;
            }
        }
        /// <summary>
        /// Update all elements of the Internal Form
        /// </summary>
        /// <param name="mComm"></param>
        public void LoadFormOptions(Form internalForm, V6CommObject mComm)
        {
            // The cast throws if a different form type is passed.
            frmInternalBacnetRouter internalBacnetRouterForm = (frmInternalBacnetRouter)internalForm;
            // Comms are initialised before any control is filled.
            internalBacnetRouterForm.InitializeComms(mComm);
            internalBacnetRouterForm.tb_deviceName.Text = DeviceName;
            internalBacnetRouterForm.tb_pwd.Password = Password;
            internalBacnetRouterForm.cb_noPassword.Checked = NoPassword;
            internalBacnetRouterForm.tb_devInstance.Text = DevInstance.ToString();
            internalBacnetRouterForm.nb_udpPort.Value = UdpPort;
            internalBacnetRouterForm.nb_ipNetNumber.Value = IpNetNumber;
            // Network role combo: index 1 selects BBMD and index 0 covers every other case.
            if (IsBBMD)
            {
                internalBacnetRouterForm.cb_networkRole.SelectedIndex = 1;
            }
            else
            {
                internalBacnetRouterForm.cb_networkRole.SelectedIndex = 0;
            }
            List<DataGridViewRow> bdtRows = CreateBDTRows();
            // The grid is cleared first so that reloading does not duplicate the BDT rows.
            internalBacnetRouterForm.dgv_bdt.Rows.Clear();
            foreach (DataGridViewRow row in bdtRows)
            {
                internalBacnetRouterForm.dgv_bdt.Rows.Add(row);
            }
            internalBacnetRouterForm.nb_maxMasters.Value = MaxMasters;
            internalBacnetRouterForm.nb_maxFrames.Value = MaxInfoFrames;
            internalBacnetRouterForm.nb_macAddress.Value = MacAddress;
            // BaudRate is stored as the combo index itself, not as a rate.
            internalBacnetRouterForm.cb_baudrate.SelectedIndex = BaudRate;
            internalBacnetRouterForm.nb_mstpNetNumber.Value = MstpNetNumber;
        }

        internal void UpdateBDTValues(DataGridView dgv)
        {
            // Updates entries only where both a grid row and a BdtTable entry exist at the same
            // index. Extra grid rows are ignored and entries beyond the grid's row count are left
            // unchanged.
            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                if (BdtTable.Count > i)
                {
                    BdtTable[i].UpdateValuesFromRow(dgv.Rows[i]);
                }
            }
        }
        /// <summary>
        /// Entry 0 is the device's own entry, the one CreateBDTRows flags as first. It takes the
        /// given IP with FixedIp = !isDhcp. The call does nothing when the table is empty.
        /// </summary>
        internal void UpdateBBMDIP(string ip, bool isDhcp)
        {
            if (BdtTable.Count > 0)
            {
                // Entry 0 receives the device's current address. The BBMD-with-DHCP case itself is
                // rejected later by CheckBacNetParams.
                BdtTable[0].Ip = ip;
                BdtTable[0].FixedIp = !isDhcp;
            }
        }

        /// <summary>
        /// Writes the port text into entry 0 only, and does nothing on an empty table.
        /// </summary>
        internal void UpdateBBMDPort(int port)
        {
            if (BdtTable.Count > 0)
            {
                BdtTable[0].Port = port.ToString();
            }
        }

        /// <summary>
        /// Produces one grid row per entry, in table order.
        /// </summary>
        internal List<DataGridViewRow> CreateBDTRows()
        {
            List<DataGridViewRow> retVal = new List<DataGridViewRow>();
            foreach (BacBDTObject item in BdtTable)
            {
                // Only the entry found at position 0 is passed true.
                retVal.Add(item.GetBdtRow(BdtTable.IndexOf(item) == 0));
            }
            return retVal;
        }
        #endregion

        #region Parse
        /// <summary>
        /// Parses the protocol specific XML.
        /// </summary>
        /// <param name="node">Given Protocol Node.</param>
        internal void ParseProtocolXML(XmlNode node)
        {
            // Required elements are read straight through SelectSingleNode(...).InnerText, so a
            // missing DevName, Media, AutoBacName, Password, DevInstance or BACnetIP element
            // throws NullReferenceException.
            DeviceName = node.SelectSingleNode("DevName").InnerText;
            Media = Convert.ToBoolean(node.SelectSingleNode("Media").InnerText);
            autoBacName = Convert.ToBoolean(node.SelectSingleNode("AutoBacName").InnerText);
            Password = node.SelectSingleNode("Password").InnerText;
            // The password's Disabled attribute is optional and defaults to false.
            NoPassword = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(node.SelectSingleNode("Password"), "Disabled", false));
            DevInstance = Convert.ToInt32(node.SelectSingleNode("DevInstance").InnerText);
            XmlNode auxNode = node.SelectSingleNode("BACnetIP");
            UdpPort = Convert.ToUInt16(auxNode.SelectSingleNode("UDPPort").InnerText);
            IsBBMD = Convert.ToBoolean(auxNode.SelectSingleNode("BBMD").InnerText);
            // IPNetNumber defaults to "1" when absent. Out-of-range text is cast down to ushort,
            // so in an unchecked context "70000" becomes 4464.
            IpNetNumber = (ushort)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(auxNode, "IPNetNumber", "1"));
            // BDTTables is required here, because ParseBDTTables does not accept a null node.
            auxNode = auxNode.SelectSingleNode("BDTTables");
            ParseBDTTables(auxNode);
            auxNode = node.SelectSingleNode("BACnetMSTP");
            MaxMasters = Convert.ToInt16(auxNode.SelectSingleNode("MaxMasters").InnerText);
            MaxInfoFrames = Convert.ToInt16(auxNode.SelectSingleNode("MaxInfoFrames").InnerText);
            MacAddress = Convert.ToInt32(auxNode.SelectSingleNode("MACAddress").InnerText);
            BaudRate = Convert.ToInt16(auxNode.SelectSingleNode("Baudrate").InnerText);
            // MSTPNetNumber defaults to "2", so an older file that lacks both numbers still gets
            // two different network numbers.
            MstpNetNumber = (ushort)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(auxNode, "MSTPNetNumber", "2"));
            // State, MAP and notification sections are optional, since their parsers accept null.
            auxNode = node.SelectSingleNode("MultiStateTextTables");
            ParseMultiStateTables(auxNode);
            auxNode = node.SelectSingleNode("BinaryStateTextTables");
            ParseBinaryStateTables(auxNode);
            auxNode = node.SelectSingleNode("MAPConfiguration");
            ParseMAPStateTables(auxNode);
            // The notification-class, calendar, scheduler and trend-log parsers append without
            // clearing, so this method expects those lists to be empty beforehand.
            auxNode = node.SelectSingleNode("NotificationClasses");
            ParseNotificationClasses(auxNode);
            auxNode = node.SelectSingleNode("BACnetCalendars");
            ParseBACCalendars(auxNode);
            auxNode = node.SelectSingleNode("BACnetSchedulers");
            ParseBACSchedulers(auxNode);
            auxNode = node.SelectSingleNode("BACnetTrendLogs");
            ParseBACTrendLogs(auxNode);
            // Objects are parsed last, because ParseBACObjects reads _multiStateValues to derive
            // StatesCount when NumOfStates is missing.
            XmlNodeList objects = node.SelectNodes("BACnetObject");
            ParseBACObjects(objects);
        }

        /// <summary>
        /// Updates the indexes of the conversions.
        ///
        /// This function will remove those conversions that are out of range
        /// </summary>
        /// <param name="mFilters">The filters.</param>
        /// <param name="mOperations">The operations.</param>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            // Drops filter and operation references whose ConversionIndex is past the end of the
            // given lists. For example, with 3 filters, indexes 0 to 2 are kept and 3 is removed.
            // With an empty list, Count - 1 is -1, so every non-negative index is removed.
            for (int i = 0; i < BacObjects.Count; i++)
            {
                // Both inner loops run backwards so that RemoveAt does not shift entries still to
                // be visited. The copy then replaces the list element.
                BACNetSrvObject temp = new BACNetSrvObject(BacObjects[i]);
                //Filters execution from the value which is reading from bacnet
                for (int id = temp.FilterIDs.Count; id > 0; id--)
                {
                    //remove the conversions that are out range
                    if (temp.FilterIDs[id - 1].ConversionIndex > (mFilters.Count - 1))
                    {
                        temp.FilterIDs.RemoveAt(id - 1);
                    }
                }
                //Operations execution from the value which is reading from bacnet
                for (int id = temp.OperationIDs.Count; id > 0; id--)
                {
                    //remove the conversions that are out range
                    if (temp.OperationIDs[id - 1].ConversionIndex > (mOperations.Count - 1))
                    {
                        temp.OperationIDs.RemoveAt(id - 1);
                    }
                }
                BacObjects[i] = temp;
            }
        }

        /// <summary>
        /// Only the name column is checked, against MAX_BACNAME bytes of its string value. Every
        /// other column passes. error is always RowValidation.OK, even when false is returned.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool temp = true;
            // value is cast to string, so the caller must pass text for this column.
            if (columnIndex == _COL_BACNAME && !TypeUtils.CheckByteLength((string)value, MAX_BACNAME))
            {
                temp = false;
                errorMessage = QuameTix.Properties.Resources.message_invalidTextLength;
            }
            error = RowValidation.OK;
            return temp;
        }

        /// <summary>
        /// Gets the XML configuration protocol specific.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="xDoc">The x document.</param>
        /// <returns></returns>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            // Element names and nesting must match ParseProtocolXML. Booleans are written as
            // "True"/"False", which Convert.ToBoolean reads back.
            XmlElement aux = xDoc.CreateElement("DevName");
            aux.InnerText = DeviceName;
            node.AppendChild(aux);
            aux = xDoc.CreateElement("Media");
            aux.InnerText = Media.ToString();
            node.AppendChild(aux);
            aux = xDoc.CreateElement("AutoBacName");
            aux.InnerText = autoBacName.ToString();
            node.AppendChild(aux);
            // The password text is written even when disabled, and the Disabled attribute tells
            // the parser to ignore it.
            aux = xDoc.CreateElement("Password");
            aux.InnerText = Password;
            aux.SetAttribute("Disabled", NoPassword.ToString());
            node.AppendChild(aux);
            aux = xDoc.CreateElement("DevInstance");
            aux.InnerText = DevInstance.ToString();
            node.AppendChild(aux);
            aux = xDoc.CreateElement("BACnetIP");
            XmlElement aux2 = xDoc.CreateElement("UDPPort");
            aux2.InnerText = UdpPort.ToString();
            aux.AppendChild(aux2);
            aux2 = xDoc.CreateElement("BBMD");
            aux2.InnerText = IsBBMD.ToString();
            aux.AppendChild(aux2);
            aux2 = xDoc.CreateElement("IPNetNumber");
            aux2.InnerText = IpNetNumber.ToString();
            aux.AppendChild(aux2);
            aux2 = xDoc.CreateElement("BDTTables");
            // Each BDT entry serialises itself, and ParseBDTTables rebuilds it from the resulting
            // BDTObject elements.
            foreach (BacBDTObject item in BdtTable)
            {
                aux2.AppendChild(item.ToXml(xDoc));
            }
            aux.AppendChild(aux2);
            // The BACnetIP element is attached only after its children, including the table, are
            // complete.
            node.AppendChild(aux);
            aux = xDoc.CreateElement("BACnetMSTP");
            aux2 = xDoc.CreateElement("MaxMasters");
            aux2.InnerText = MaxMasters.ToString();
            aux.AppendChild(aux2);
            aux2 = xDoc.CreateElement("MaxInfoFrames");
            aux2.InnerText = MaxInfoFrames.ToString();
            aux.AppendChild(aux2);
            aux2 = xDoc.CreateElement("MACAddress");
            aux2.InnerText = MacAddress.ToString();
            aux.AppendChild(aux2);
            aux2 = xDoc.CreateElement("Baudrate");
            aux2.InnerText = BaudRate.ToString();
            aux.AppendChild(aux2);
            // BACnetMSTP is attached before MSTPNetNumber is appended. Since the element is added
            // by reference, the next child still ends up inside it.
            node.AppendChild(aux);
            // Read back through GetInnerTextWithDefault with default "2".
            aux2 = xDoc.CreateElement("MSTPNetNumber");
            aux2.InnerText = MstpNetNumber.ToString();
            aux.AppendChild(aux2);
            // Tables are written in list order. For multistate and binary tables the id attribute
            // carries each table's own Index.
            aux = xDoc.CreateElement("MultiStateTextTables");
            for (int tableID = 0; tableID < _multiStateValues.Count; tableID++)
            {
                aux2 = CreateMultiStateLUTNode(_multiStateValues[tableID], xDoc);
                aux.AppendChild(aux2);
            }
            node.AppendChild(aux);
            aux = xDoc.CreateElement("BinaryStateTextTables");
            for (int tableID = 0; tableID < _binaryStateValues.Count; tableID++)
            {
                aux2 = CreateBinaryLUTNode(_binaryStateValues[tableID], xDoc);
                aux.AppendChild(aux2);
            }
            node.AppendChild(aux);
            // The MAP parser ignores the id attribute written here and renumbers tables by
            // position, so file order defines MAP indexes.
            aux = xDoc.CreateElement("MAPConfiguration");
            for (int mapID = 0; mapID < _MAPTables.Count; mapID++)
            {
                aux2 = CreateMAPLUTNode(_MAPTables[mapID], xDoc);
                aux.AppendChild(aux2);
            }
            node.AppendChild(aux);
            aux = xDoc.CreateElement("NotificationClasses");
            for (int i = 0; i < NcList.Count; i++)
            {
                aux.AppendChild(NcList[i].ToXml(xDoc));
            }
            node.AppendChild(aux);
            aux = xDoc.CreateElement("BACnetCalendars");
            foreach (BACCalendar item in Calendars)
            {
                aux.AppendChild(item.ToXml(xDoc));
            }
            node.AppendChild(aux);
            aux = xDoc.CreateElement("BACnetTrendLogs");
            foreach (BacTrendLog item in TrendLogs)
            {
                aux.AppendChild(item.ToXml(xDoc));
            }
            node.AppendChild(aux);
            aux = xDoc.CreateElement("BACnetSchedulers");
            foreach (BacSchedule item in Schedules)
            {
                aux.AppendChild(item.ToXml(xDoc));
            }
            node.AppendChild(aux);
            // Objects become repeated BACnetObject siblings directly under the protocol node,
            // matching SelectNodes("BACnetObject") in the parser.
            for (int i = 0; i < BacObjects.Count; i++)
            {
                aux = CreateObjectNode(i, xDoc);
                node.AppendChild(aux);
            }
            return node;
        }

        /// <summary>
        /// Creates the object node given a BACNetObject
        /// </summary>
        /// <param name="i">The object index.</param>
        /// <param name="xDoc">The x document.</param>
        /// <returns></returns>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            // Writes one object. Conversion lists become "index,flag" pairs joined by ";", where
            // flag is 1 when inverted. For example, operations (2, not inverted) and (5, inverted)
            // give "2,0;5,1", and an empty list gives "".
            XmlElement retVal = xDoc.CreateElement("BACnetObject");
            // Both the ID attribute and idxConfig carry ConfigID.
            retVal.SetAttribute("ID", BacObjects[i].ConfigID.ToString());
            XmlElement temp = xDoc.CreateElement("BACName");
            temp.InnerText = BacObjects[i].Name;
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("Description");
            temp.InnerText = BacObjects[i].Description;
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("BACType");
            // The type is stored as its integer value, which the parser casts back to BacnetType.
            temp.InnerText = ((int)BacObjects[i].TypeIndex).ToString();
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("BACInstance");
            temp.InnerText = BacObjects[i].BacInstance.ToString();
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("ObjectID");
            // Written for reference only. ParseBACObjects recomputes ObjectID from type and
            // instance.
            temp.InnerText = BacObjects[i].ObjectID.ToString();
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("Polarity");
            temp.InnerText = BacObjects[i].Polarity.ToString();
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("LUT");
            temp.InnerText = BacObjects[i].LutIndex.ToString();
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("MAP");
            temp.InnerText = BacObjects[i].MapIndex.ToString();
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("idxConfig");
            temp.InnerText = BacObjects[i].ConfigID.ToString();
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("idxExternal");
            temp.InnerText = BacObjects[i].ExternalID.ToString();
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("IdxOperations");
            // The ";" separator is added only between items, so no separator follows the last
            // pair.
            string auxString = "";
            for (int id = 0; id < BacObjects[i].OperationIDs.Count; id++)
            {
                auxString += BacObjects[i].OperationIDs[id].ConversionIndex.ToString();
                if (BacObjects[i].OperationIDs[id].IsInverted)
                {
                    auxString += ",1";
                }
                else
                {
                    auxString += ",0";
                }
                if (id != BacObjects[i].OperationIDs.Count - 1)
                {
                    auxString += ";";
                }
            }
            temp.InnerText = auxString;
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("IdxFilters");
            auxString = "";
            for (int id = 0; id < BacObjects[i].FilterIDs.Count; id++)
            {
                auxString += BacObjects[i].FilterIDs[id].ConversionIndex.ToString();
                if (BacObjects[i].FilterIDs[id].IsInverted)
                {
                    auxString += ",1";
                }
                else
                {
                    auxString += ",0";
                }
                if (id != BacObjects[i].FilterIDs.Count - 1)
                {
                    auxString += ";";
                }
            }
            temp.InnerText = auxString;
            retVal.AppendChild(temp);

            temp = xDoc.CreateElement("Active");
            temp.InnerText = BacObjects[i].Active.ToString();
            retVal.AppendChild(temp);
            retVal.AppendChild(BacObjects[i].BacUnits.ToXml(xDoc));
            temp = xDoc.CreateElement("COV");
            // InvariantCulture keeps "." as the decimal mark, for example 0.5 as "0.5", which
            // matches the invariant Convert.ToSingle in ParseBACObjects.
            temp.InnerText = BacObjects[i].Cov.ToString(CultureInfo.InvariantCulture);
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("Relinquish");
            temp.InnerText = BacObjects[i].RelinquishDefault.ToString(CultureInfo.InvariantCulture);
            retVal.AppendChild(temp);
            temp = xDoc.CreateElement("NumOfStates");
            temp.InnerText = BacObjects[i].StatesCount.ToString();
            retVal.AppendChild(temp);
            // Notification settings serialise themselves, and NotificationClassConfig reads them
            // back from the NotificationClass element.
            retVal.AppendChild(BacObjects[i].NcConfig.ToXml(xDoc));
            temp = xDoc.CreateElement("Virtual");
            // All three flags are attributes of one element. The parser treats General as optional
            // and, when the element is missing, sets Status and Fixed to false.
            temp.SetAttribute("Status", BacObjects[i].IsVirtual.ToString());
            temp.SetAttribute("Fixed", BacObjects[i].IsFixed.ToString());
            temp.SetAttribute("General", BacObjects[i].IsGeneral.ToString());
            retVal.AppendChild(temp);

            return retVal;
        }
        /// <summary>
        /// Creates the multi state LUT node.
        /// </summary>
        /// <param name="statesObject">The states object.</param>
        /// <param name="xDoc">The x document.</param>
        /// <returns></returns>
        internal XmlElement CreateMultiStateLUTNode(MultiStatesConfigObject statesObject, XmlDocument xDoc)
        {
            // Writes one State element per text up to ElementsCount, so TextsList needs at least
            // that many entries. The parser takes NumberOfElements from the attribute, not from
            // the number of State elements.
            XmlElement retVal = xDoc.CreateElement("LUT");
            retVal.SetAttribute("id", statesObject.Index.ToString());
            retVal.SetAttribute("NumberOfElements", statesObject.ElementsCount.ToString());
            // Loop bound is the declared count, not TextsList.Count.
            for (int j = 0; j < statesObject.ElementsCount; j++)
            {
                XmlElement hijo2 = xDoc.CreateElement("State");
                hijo2.SetAttribute("Text", statesObject.TextsList[j]);
                retVal.AppendChild(hijo2);
            }
            return retVal;
        }

        /// <summary>
        /// Creates the binary LUT node.
        /// </summary>
        /// <param name="binaryState">The binary state.</param>
        /// <param name="xDoc">The x document.</param>
        /// <returns></returns>
        internal XmlElement CreateBinaryLUTNode(BinaryStatesConfigObject binaryState, XmlDocument xDoc)
        {
            // A binary table has no children, since both texts are attributes.
            XmlElement retVal = xDoc.CreateElement("LUT");
            retVal.SetAttribute("id", binaryState.Index.ToString());
            retVal.SetAttribute("ActiveText", binaryState.ActiveText.ToString());
            retVal.SetAttribute("InactiveText", binaryState.InactiveText.ToString());
            return retVal;
        }

        /// <summary>
        /// Creates the MAP LUT node.
        /// </summary>
        /// <param name="mapState">State of the map.</param>
        /// <param name="xDoc">The x document.</param>
        /// <returns></returns>
        internal XmlElement CreateMAPLUTNode(BACnetMAPState mapState, XmlDocument xDoc)
        {
            // Writes the default state and one State element per value, up to ElementsCount
            // entries of Values.
            XmlElement mapNode = xDoc.CreateElement("LUT");
            // Index is written as id, but ParseMAPStateTables assigns Index from position instead.
            mapNode.SetAttribute("id", mapState.Index.ToString());
            mapNode.SetAttribute("NumberOfElements", mapState.ElementsCount.ToString());
            mapNode.SetAttribute("DefaultState", mapState.DefaultState.ToString());
            for (int j = 0; j < mapState.ElementsCount; j++)
            {
                XmlElement hijo2 = xDoc.CreateElement("State");
                hijo2.SetAttribute("Value", mapState.Values[j].ToString());
                mapNode.AppendChild(hijo2);
            }
            return mapNode;
        }

        internal void CreateStatesTable()
        {
            // Compacts the state-text tables to those used by enabled objects or error signals and
            // renumbers the LutIndex values to match. Multistate tables become 0..m-1 and binary
            // tables follow at m..m+b-1, forming one index space. The list holds original table
            // indexes in ascending order.
            List<int> multistateIndexes = new List<int>();
            _enabledmultiStateValues = new List<MultiStatesConfigObject>();
            _enabledBinaryStateValues = new List<BinaryStatesConfigObject>();
            //add to the multistate list those objects with lutIndex>=0
            for (int i = 0; i < _multiStateValues.Count; i++)
            {
                // added lets the error-signal scan be skipped once an enabled object already uses
                // the table, so each index is recorded at most once.
                bool added = false;
                //adding looking at the objects
                for (int j = 0; j < EnabledBacObjects.Count; j++)
                {
                    // Only multistate objects count here, so a binary object with the same
                    // LutIndex does not keep a multistate table alive.
                    if (JalvirixBACnet.ObjectIsMultistate(EnabledBacObjects[j]) && EnabledBacObjects[j].LutIndex == i)
                    {
                        multistateIndexes.Add(i);
                        added = true;
                        break;
                    }
                }
                //adding looking at the virtual objects
                if (!added)
                {
                    for (int j = 0; j < ErrorSignals.Count; j++) {
                        if (JalvirixBACnet.ObjectIsMultistate(ErrorSignals[j]) && ErrorSignals[j].LutIndex == i) {
                            multistateIndexes.Add(i);
                            break;
                        }
                    }
                }
            }
            // For example, with four multistate tables where objects use 1 and 3, the list is [1,
            // 3] and the enabled subset holds those two tables in that order.
            foreach (int id in multistateIndexes)
            {
                _enabledmultiStateValues.Add(_multiStateValues[id]);
            }
            // Continuing the example, a multistate object with LutIndex 3 becomes IndexOf(3) = 1.
            // The replacement copy is written into EnabledBacObjects by position.
            for (int i = 0; i < EnabledBacObjects.Count; i++)
            {
                if (multistateIndexes.Contains(EnabledBacObjects[i].LutIndex))
                {
                    BACNetSrvObject temp = new BACNetSrvObject(EnabledBacObjects[i]);
                    // The type check sits inside the Contains test, because an object of another
                    // kind can carry the same number and must keep its index.
                    if (JalvirixBACnet.ObjectIsMultistate(temp))
                    {
                        temp.LutIndex = multistateIndexes.IndexOf(EnabledBacObjects[i].LutIndex);
                        EnabledBacObjects[i] = temp;
                    }
                }
            }
            for (int i = 0; i < ErrorSignals.Count; i++)
            {
                if (multistateIndexes.Contains(ErrorSignals[i].LutIndex))
                {
                    BACNetSrvObject temp = new BACNetSrvObject(ErrorSignals[i]);
                    if (JalvirixBACnet.ObjectIsMultistate(temp))
                    {
                        temp.LutIndex = multistateIndexes.IndexOf(ErrorSignals[i].LutIndex);
                        ErrorSignals[i] = temp;
                    }
                }
            }

            // The index list is reused for binary tables.
            multistateIndexes.Clear();
            // Offset placing binary tables after the kept multistate tables.
            int auxInt = _enabledmultiStateValues.Count;
            for (int i = 0; i < _binaryStateValues.Count; i++)
            {
                //adding looking at the objects
                bool added = false;
                for (int j = 0; j < EnabledBacObjects.Count; j++)
                {
                    if (JalvirixBACnet.ObjectIsBinary(EnabledBacObjects[j]) && EnabledBacObjects[j].LutIndex == i)
                    {
                        multistateIndexes.Add(i);
                        added = true;
                        break;
                    }
                }
                //adding looking at the virtual objects
                if (!added)
                {
                    for (int j = 0; j < ErrorSignals.Count; j++)
                    {
                        if (JalvirixBACnet.ObjectIsBinary(ErrorSignals[j]) && ErrorSignals[j].LutIndex == i)
                        {
                            multistateIndexes.Add(i);
                            break;
                        }
                    }
                }
            }
            foreach (int id in multistateIndexes)
            {
                _enabledBinaryStateValues.Add(_binaryStateValues[id]);
            }
            for (int i = 0; i < EnabledBacObjects.Count; i++)
            {
                if (multistateIndexes.Contains(EnabledBacObjects[i].LutIndex))
                {
                    BACNetSrvObject temp = new BACNetSrvObject(EnabledBacObjects[i]);
                    if (JalvirixBACnet.ObjectIsBinary(temp))
                    {
                        // For example, with two kept multistate tables and binary tables 0 and 2
                        // in use, a binary object with LutIndex 2 becomes IndexOf(2) + 2 = 3.
                        temp.LutIndex = multistateIndexes.IndexOf(EnabledBacObjects[i].LutIndex) + auxInt;
                        EnabledBacObjects[i] = temp;
                    }
                }
            }
            for (int i = 0; i < ErrorSignals.Count; i++)
            {
                if (multistateIndexes.Contains(ErrorSignals[i].LutIndex))
                {
                    BACNetSrvObject temp = new BACNetSrvObject(ErrorSignals[i]);
                    if (JalvirixBACnet.ObjectIsBinary(temp))
                    {
                        temp.LutIndex = multistateIndexes.IndexOf(ErrorSignals[i].LutIndex) + auxInt;
                        ErrorSignals[i] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the alarm and fault lists from multistate objects that have a notification
        /// class, enabled objects first and then error signals. Each object's NcConfig receives the
        /// same two shared lists.
        /// </summary>
        internal void CreateAlarmFaultTables()
        {
            _alarmValues = new List<string>();
            _faultValues = new List<string>();
            for (int i = 0; i < EnabledBacObjects.Count; i++)
            {
                // NotificationIndex -1 means no notification class, and such objects are skipped.
                if (JalvirixBACnet.ObjectIsMultistate(EnabledBacObjects[i]) && EnabledBacObjects[i].NcConfig.NotificationIndex != -1)
                {
                    EnabledBacObjects[i].NcConfig.UpdateAlarmValuesId(_alarmValues);
                    EnabledBacObjects[i].NcConfig.UpdateFaultValuesId(_faultValues);
                }
            }
            for (int i = 0; i < ErrorSignals.Count; i++)
            {
                if (JalvirixBACnet.ObjectIsMultistate(ErrorSignals[i]) && ErrorSignals[i].NcConfig.NotificationIndex != -1)
                {
                    ErrorSignals[i].NcConfig.UpdateAlarmValuesId(_alarmValues);
                    ErrorSignals[i].NcConfig.UpdateFaultValuesId(_faultValues);
                }
            }
        }

        /// <summary>
        /// Parses the BDT tables.
        /// </summary>
        /// <param name="auxNode">The aux node.</param>
        internal void ParseBDTTables(XmlNode auxNode)
        {
            // Clears and refills the table from the BDTObject children. A null node throws here,
            // unlike the other table parsers.
            BdtTable.Clear();
            foreach (XmlNode item in auxNode.SelectNodes("BDTObject"))
            {
                BdtTable.Add(new BacBDTObject(item));
            }
        }
        /// <summary>
        /// Parses the multi state tables.
        /// </summary>
        /// <param name="auxNode">The aux node.</param>
        internal void ParseMultiStateTables(XmlNode auxNode)
        {
            // Clears first, and a null node leaves the list empty. Index comes from the id
            // attribute while LutIndex values address list positions, so the two agree only when
            // ids match file order.
            _multiStateValues.Clear();
            if (auxNode != null)
            {
                foreach (XmlNode item in auxNode.SelectNodes("LUT"))
                {
                    MultiStatesConfigObject multistate = new MultiStatesConfigObject();
                    // NumberOfElements and id are required attributes. A missing one throws
                    // NullReferenceException.
                    multistate.ElementsCount = Convert.ToInt32(item.Attributes["NumberOfElements"].Value);
                    multistate.Index = Convert.ToInt32(item.Attributes["id"].Value);
                    multistate.TextsList = new List<string>();
                    foreach (XmlNode hijo2 in item.SelectNodes("State"))
                    {
                        // Texts are collected from every State element, whatever NumberOfElements
                        // says.
                        string aux = hijo2.Attributes["Text"].Value;
                        multistate.TextsList.Add(aux);
                    }
                    _multiStateValues.Add(multistate);
                }
            }
        }

        /// <summary>
        /// Parses the binary state tables.
        /// </summary>
        /// <param name="auxNode">The aux node.</param>
        internal void ParseBinaryStateTables(XmlNode auxNode)
        {
            // Clears first, and a null node leaves the list empty. id, ActiveText and InactiveText
            // are all required.
            _binaryStateValues.Clear();
            if (auxNode != null)
            {
                foreach (XmlNode item in auxNode.SelectNodes("LUT"))
                {
                    BinaryStatesConfigObject binaryState = new BinaryStatesConfigObject();
                    binaryState.Index = Convert.ToInt32(item.Attributes["id"].Value);
                    binaryState.ActiveText = item.Attributes["ActiveText"].Value.ToString();
                    binaryState.InactiveText = item.Attributes["InactiveText"].Value.ToString();
                    _binaryStateValues.Add(binaryState);
                }
            }
        }

        /// <summary>
        /// Parses the MAP state tables.
        /// </summary>
        /// <param name="auxNode">The aux node.</param>
        internal void ParseMAPStateTables(XmlNode auxNode)
        {
            // Clears first, and a null node leaves the list empty.
            _MAPTables.Clear();
            if (auxNode != null)
            {
                foreach (XmlNode item in auxNode.SelectNodes("LUT"))
                {
                    BACnetMAPState mapState = new BACnetMAPState();
                    mapState.ElementsCount = Convert.ToInt32(item.Attributes["NumberOfElements"].Value);
                    // Index is the table's position in the list, not its id attribute.
                    mapState.Index = _MAPTables.Count;
                    // DefaultState is optional and falls back to 0.
                    if (item.Attributes["DefaultState"] != null)
                    {
                        mapState.DefaultState = Convert.ToInt32(item.Attributes["DefaultState"].Value);
                    }
                    else
                    {
                        mapState.DefaultState = 0;
                    }

                    mapState.Values = new List<int>();
                    foreach (XmlNode hijo2 in item.SelectNodes("State"))
                    {
                        int aux = Convert.ToInt32(hijo2.Attributes["Value"].Value);
                        mapState.Values.Add(aux);
                    }
                    mapState.Name = "";
                    _MAPTables.Add(mapState);
                }
            }
        }
        /// <summary>
        /// Parses the BAC objects.
        /// </summary>
        /// <param name="_objects">The objects.</param>
        internal void ParseBACObjects(XmlNodeList _objects)
        {
            // Appends one BACNetSrvObject per BACnetObject element. BACName, Active, BACType,
            // BACInstance, Polarity, LUT, MAP, idxConfig, idxExternal, IdxFilters, IdxOperations,
            // Units, COV and Relinquish are required.
            foreach (XmlNode item in _objects)
            {
                BACNetSrvObject newObject = new BACNetSrvObject();
                newObject.Name = item.SelectSingleNode("BACName").InnerText;
                // Description is optional and defaults to "".
                if (item.SelectSingleNode("Description") != null)
                {
                    newObject.Description = item.SelectSingleNode("Description").InnerText.ToString();
                }
                else
                {
                    newObject.Description = "";
                }
                newObject.Active = Convert.ToBoolean(item.SelectSingleNode("Active").InnerText);
                newObject.TypeIndex = (BacnetType)Convert.ToInt32(item.SelectSingleNode("BACType").InnerText);
                newObject.BacInstance = Convert.ToInt32(item.SelectSingleNode("BACInstance").InnerText);
                // ObjectID is always recomputed from type and instance, and the stored ObjectID
                // element is not read.
                newObject.ObjectID = JalvirixBACnet.GetObjectID(newObject.TypeIndex, newObject.BacInstance);
                newObject.Polarity = Convert.ToBoolean(item.SelectSingleNode("Polarity").InnerText);
                newObject.LutIndex = Convert.ToInt32(item.SelectSingleNode("LUT").InnerText);
                newObject.MapIndex = Convert.ToInt32(item.SelectSingleNode("MAP").InnerText);
                newObject.ConfigID = Convert.ToInt16(item.SelectSingleNode("idxConfig").InnerText);
                newObject.ExternalID = Convert.ToInt16(item.SelectSingleNode("idxExternal").InnerText);
                // Prefix is built from type and instance before the name is shown. PopulateRow
                // prepends it when autoBacName is set.
                newObject.Prefix = GetPrefixFromObject(newObject);
                // A stored 255 means "none" and is kept as -1. The same holds for MAP and Units
                // below.
                if (newObject.LutIndex == 255) newObject.LutIndex = -1;
                if (newObject.MapIndex == 255) newObject.MapIndex = -1;
                // The conversion lists are parsed from the "index,flag;..." text written by
                // CreateObjectNode.
                newObject.FilterIDs = JalvirixConversion.ParseConversionIDs(item.SelectSingleNode("IdxFilters").InnerText);
                newObject.OperationIDs = JalvirixConversion.ParseConversionIDs(item.SelectSingleNode("IdxOperations").InnerText);
                newObject.ConversionID = 255;
                newObject.BacUnits.Index = Convert.ToInt32(item.SelectSingleNode("Units").Attributes["Value"].Value);
                if (newObject.BacUnits.Index == 255) newObject.BacUnits.Index = -1;
                newObject.BacUnits.Description = item.SelectSingleNode("Units").Attributes["Description"].Value;
                newObject.Cov = Convert.ToSingle(item.SelectSingleNode("COV").InnerText, CultureInfo.InvariantCulture);
                newObject.RelinquishDefault = Convert.ToSingle(item.SelectSingleNode("Relinquish").InnerText, CultureInfo.InvariantCulture);
                // An explicit NumOfStates always wins. Otherwise a multistate object without a
                // table gets 65535, one with a table gets that table's ElementsCount, and any
                // other object gets -1, which the grid shows as "-".
                if (item.SelectSingleNode("NumOfStates") != null)
                {
                    newObject.StatesCount = Convert.ToInt32(item.SelectSingleNode("NumOfStates").InnerText);
                }
                else if (JalvirixBACnet.ObjectIsMultistate(newObject) && newObject.LutIndex == -1)
                {
                    // The multistate case with no text table.
                    newObject.StatesCount = 65535;
                }
                else if (JalvirixBACnet.ObjectIsMultistate(newObject) && newObject.LutIndex != -1)
                {
                    // LutIndex is used as a list position, so it must be within the range of the
                    // multistate tables parsed just before.
                    newObject.StatesCount = _multiStateValues[newObject.LutIndex].ElementsCount;
                }
                else
                {
                    newObject.StatesCount = -1;
                }
                // Built from the NotificationClass child element.
                newObject.NcConfig = new NotificationClassConfig(item.SelectSingleNode("NotificationClass"));
                XmlNode virtualnode = item.SelectSingleNode("Virtual");
                if (virtualnode != null)
                {
                    newObject.IsVirtual = Convert.ToBoolean(virtualnode.Attributes["Status"].Value);
                    newObject.IsFixed = Convert.ToBoolean(virtualnode.Attributes["Fixed"].Value);
                    // General is optional. When absent, IsGeneral keeps the value set by the
                    // BACNetSrvObject constructor.
                    if (virtualnode.Attributes["General"] != null)
                    {
                        newObject.IsGeneral = Convert.ToBoolean(virtualnode.Attributes["General"].Value);
                    }
                }
                else
                {
                    // An object without a Virtual element is neither virtual nor fixed.
                    newObject.IsVirtual = false;
                    newObject.IsFixed = false;
                }
                BacObjects.Add(newObject);
            }
        }

        /// <summary>
        /// Builds "type text_instance_". For example, a type whose text is T with instance 12 gives
        /// "T_12_".
        /// </summary>
        private string GetPrefixFromObject(BACNetSrvObject newObject)
        {
            return JalvirixBACnet.GetStringFromBacType(newObject.TypeIndex) + "_" + newObject.BacInstance.ToString() + "_";
        }

        /// <summary>
        /// Parses the notification classes.
        /// </summary>
        /// <param name="auxNode">The node.</param>
        internal void ParseNotificationClasses(XmlNode auxNode)
        {
            // A null node adds nothing. Items are appended without clearing the list.
            if (auxNode != null)
            {
                foreach (XmlNode ncObject in auxNode.SelectNodes("NotificationClassObject")) {
                    NcList.Add(new NotificationClassObject(ncObject));
                }
            }
        }
        /// <summary>
        /// Parses the BAC trend logs.
        /// </summary>
        /// <param name="auxNode">The node.</param>
        internal void ParseBACTrendLogs(XmlNode auxNode)
        {
            // Same pattern for trend logs: a null node is tolerated and items are appended.
            if (auxNode != null)
            {
                foreach (XmlNode item in auxNode.SelectNodes("TrendLogObject"))
                {
                    TrendLogs.Add(new BacTrendLog(item));
                }
            }
        }
        /// <summary>
        /// Parses the BACNet calendars.
        /// </summary>
        /// <param name="auxNode">The node.</param>
        internal void ParseBACCalendars(XmlNode auxNode)
        {
            if (auxNode != null)
            {
                foreach (XmlNode item in auxNode.SelectNodes("BACnetCalendarObject"))
                {
                    Calendars.Add(new BACCalendar(item));
                }
            }
        }
        /// <summary>
        /// Parses the BAC scheduler.
        /// </summary>
        /// <param name="auxNode">The node.</param>
        internal void ParseBACSchedulers(XmlNode auxNode)
        {
            if (auxNode != null)
            {
                foreach (XmlNode item in auxNode.SelectNodes("BACnetSchedulerObject"))
                {
                    Schedules.Add(new BacSchedule(item));
                }
            }
        }
        #endregion

        #region Populate
        /// <summary>
        /// Adds the twelve cells in _COL_ order, so the row must start without cells. Column 0
        /// shows ConfigID + 1, and both button handlers subtract 1 to get back to the BacObjects
        /// index.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i, External_Protocol externalProtocol, bool forceName = false, bool forceInstance = false, bool forceType = false, string forcedName = "")
        {
            DataGridViewCell aux = new DataGridViewTextBoxCell();
            // The displayed number is one-based. For example, ConfigID 0 shows as "1".
            aux.Value = (BacObjects[i].ConfigID + 1).ToString();
            aux.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(aux);
            aux.ReadOnly = true;
            DataGridViewCheckBoxCell cell3 = new DataGridViewCheckBoxCell();
            cell3.Value = BacObjects[i].Active;
            cell3.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row.Cells.Add(cell3);
            DataGridViewTextBoxCell auxText = new DataGridViewTextBoxCell();
            auxText.Value = BacObjects[i].Description;
            auxText.MaxInputLength = MAX_BACNAME;
            row.Cells.Add(auxText);
            auxText.ReadOnly = autoBacName;
            auxText.ReadOnly = true;
            auxText = new DataGridViewTextBoxCell();
            // Name precedence: a non-empty forcedName, then the raw Name when forceName is set,
            // then Prefix + Name when autoBacName is set, and otherwise Name.
            if (forcedName != "")
            {
                auxText.Value = forcedName;
            }
            else if (forceName)
            {
                auxText.Value = BacObjects[i].Name;
            }
            else if (autoBacName)
            {
                auxText.Value = BacObjects[i].Prefix + BacObjects[i].Name;
            }
            else
            {
                auxText.Value = BacObjects[i].Name;
            }
            auxText.MaxInputLength = MAX_BACNAME;
            row.Cells.Add(auxText);
            auxText.ReadOnly = autoBacName;
            auxText.ReadOnly = true;
            DataGridViewComboBoxCell auxCombo = new DataGridViewComboBoxCell();
            auxCombo = PopulateTypesComboBox(auxCombo, false);
            auxCombo.FlatStyle = FlatStyle.Flat;
            auxCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            // The type text comes from ParseBacTypeString, and CheckThisRow compares it to strings
            // such as "2: AV".
            auxCombo.Value = ParseBacTypeString(BacObjects[i].TypeIndex);
            row.Cells.Add(auxCombo);
            auxCombo.ReadOnly = false;
            // The cell's final ReadOnly state is set on the lines after this block.
            if (BacObjects[i].IsFixed || forceType)
            {
                auxCombo.ReadOnly = true;
            }
            auxCombo.ReadOnly = true;
            auxCombo.FlatStyle = FlatStyle.Flat;
            auxText = new DataGridViewTextBoxCell();
            auxText.Value = BacObjects[i].BacInstance.ToString();
            auxText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(auxText);
            auxText.ReadOnly = false;
            auxText.ReadOnly = true;
            // A clone, so every row has its own units cell while sharing the template's items.
            GroupedComboBoxCell unitsCombo = (GroupedComboBoxCell)unitsComboBox.Clone();
            unitsCombo.Value = BacObjects[i].BacUnits.Index;
            row.Cells.Add(unitsCombo);
            unitsCombo.ReadOnly = true;
            // Notification-class button. It edits every selected cell at once, but only when all
            // selected cells are in the NC column and all their objects share the first object's
            // type. Otherwise it returns without setting e.Handled.
            DataGridViewTextButtonCell auxButton = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = delegate (object o, TextButton.TextButtonEventArgs e)
                {
                    Control c = (Control)o;
                    // The grid is reached through the button's parent chain, and the first
                    // selected cell picks the reference row.
                    DataGridViewCell currentCell = (c.Parent.Parent as DataGridView).SelectedCells[0];
                    DataGridViewRow selectedRow = (c.Parent.Parent as DataGridView).Rows[currentCell.RowIndex];
                    // Reassigns the captured parameter i, so the handler always works on the
                    // clicked row rather than on the row it was created for.
                    i = Convert.ToInt32(selectedRow.Cells[0].Value.ToString()) - 1;

                    BACNetSrvObject objectSelected = BacObjects[i];
                    List<BACNetSrvObject> auxList = new List<BACNetSrvObject>();
                    foreach (DataGridViewCell selectedCell in (c.Parent.Parent as DataGridView).SelectedCells)
                    {
                        // A selection that reaches into any other column cancels the whole action.
                        if (selectedCell.ColumnIndex != _COL_NC)
                        {
                            // If someone is trying to do this, something is wrong. Send them back.
                            return;
                        }
                        auxList.Add(BacObjects[Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value.ToString()) - 1]);
                    }
                    foreach (BACNetSrvObject o2 in auxList)
                    {
                        // Mixed object types cancel the action, because one dialog edits a single
                        // type's notification settings.
                        if (o2.TypeIndex != objectSelected.TypeIndex)
                        {
                            return;
                        }
                    }
                    // The dialog opens on the reference object with the full notification-class
                    // list.
                    using (frmNCSelection ncSelection = new frmNCSelection(objectSelected, NcList))
                    {
                        ncSelection.StartPosition = FormStartPosition.CenterParent;
                        ncSelection.ShowDialog();
                        if (ncSelection.DialogResult == DialogResult.OK)
                        {
                            // The reference object is replaced by the dialog's edited object.
                            BacObjects[i] = ncSelection.ModifiedObject;
                            for (int j = 0; j < auxList.Count; j++)
                            {
                                int idx = auxList[j].ConfigID;
                                // Each selected object, the reference one included, receives its
                                // own copy of the new NcConfig. It is addressed by ConfigID, which
                                // relies on ConfigID matching list position.
                                BacObjects[idx].NcConfig = new NotificationClassConfig(ncSelection.ModifiedObject.NcConfig);
                            }
                            if (ncSelection.ModifiedObject.NcConfig.NotificationIndex == -1)
                            {
                                e.Text = "-";
                            }
                            else
                            {
                                e.Text = ncSelection.ModifiedObject.NcConfig.NotificationIndex.ToString();
                            }
                            // Signals unsaved changes after the cell text is updated.
                            UpdateNeedSave("", e);
                        }
                    }
                    // Reached on both OK and cancel.
                    e.Handled = true;
                }
            };
            // -1 is shown as "-", which ParseNCIndex turns back into -1.
            if (BacObjects[i].NcConfig.NotificationIndex == -1)
            {
                auxButton.Value = "-";
            }
            else
            {
                auxButton.Value = BacObjects[i].NcConfig.NotificationIndex.ToString();
            }
            row.Cells.Add(auxButton);
            auxButton.ReadOnly = true;
            // For the options button
            auxButton = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = delegate (object o, TextButton.TextButtonEventArgs e)
                {
                    // State-text button. It resolves the clicked row the same way as the
                    // notification button, then opens a multistate or binary selector depending on
                    // the object's type. For any other type, nothing happens.
                    Control c = (Control)o;
                    DataGridViewCell currentCell = (c.Parent.Parent as DataGridView).SelectedCells[0];
                    DataGridViewRow selectedRow = (c.Parent.Parent as DataGridView).Rows[currentCell.RowIndex];
                    i = Convert.ToInt32(selectedRow.Cells[0].Value.ToString()) - 1;
                    BACNetSrvObject objectSelected = BacObjects[i];
                    if (JalvirixBACnet.ObjectIsMultistate(objectSelected))
                    {
                        // The current selection is parsed from the cell text, so "-" opens with
                        // -1.
                        using (frmMultiStateSelectorText textStates = new frmMultiStateSelectorText(_multiStateValues.ToList(), ParseLutIndex(e.Text)))
                        {
                            textStates.StartPosition = FormStartPosition.CenterParent;
                            textStates.ShowDialog();
                            // SelectedIndex -1 means no selection and leaves the text unchanged.
                            // 255 means the table was cleared.
                            if (textStates.SelectedIndex != -1)
                            {
                                // Only the cell text changes here. SaveThisRow later reads the
                                // index back with ParseLutIndex.
                                if (textStates.SelectedIndex == 255)
                                {
                                    e.Text = "-";
                                }
                                else
                                {
                                    // Text format "index: first; second", plus "(...)" when a
                                    // table has more than two states. For example, table 2 with
                                    // Off, Low, High gives "2: Off; Low(...)". The table needs at
                                    // least two texts.
                                    e.Text = textStates.SelectedIndex.ToString() + ": " + _multiStateValues[textStates.SelectedIndex].TextsList[0] + "; " + _multiStateValues[textStates.SelectedIndex].TextsList[1];
                                    if (_multiStateValues[textStates.SelectedIndex].ElementsCount > 2)
                                    {
                                        e.Text += "(...)";
                                    }
                                }
                            }
                            e.Handled = true;
                        }
                    }
                    else if (JalvirixBACnet.ObjectIsBinary(objectSelected))
                    {
                        // The binary selector receives a copy of the binary tables and the index
                        // parsed from the cell.
                        using (frmBinaryStateSelector textStates = new frmBinaryStateSelector(_binaryStateValues.ToList(), ParseLutIndex(e.Text)))
                        {
                            textStates.StartPosition = FormStartPosition.CenterParent;
                            textStates.ShowDialog();
                            if (textStates.SelectedIndex != -1)
                            {
                                if (textStates.SelectedIndex == 255)
                                {
                                    e.Text = "-";
                                }
                                else
                                {
                                    // Binary format "index: active; inactive".
                                    e.Text = textStates.SelectedIndex.ToString() + ": " + _binaryStateValues[textStates.SelectedIndex].ActiveText + "; " + _binaryStateValues[textStates.SelectedIndex].InactiveText;
                                }
                            }
                            e.Handled = true;
                        }
                    }
                }
            };
            // The initial text uses the same formats as the handler, so LutIndex must be inside
            // the matching table list.
            if (BacObjects[i].LutIndex == -1)
            {
                auxButton.Value = "-";
            }
            else if (JalvirixBACnet.ObjectIsMultistate(BacObjects[i]))
            {
                // Builds the same "index: first; second" text as the multistate branch of the
                // handler.
                auxButton.Value = BacObjects[i].LutIndex.ToString() + ": " + _multiStateValues[BacObjects[i].LutIndex].TextsList[0] + "; " + _multiStateValues[BacObjects[i].LutIndex].TextsList[1];
                if (_multiStateValues[BacObjects[i].LutIndex].ElementsCount > 2)
                {
                    auxButton.Value += "(...)";
                }
            }
            else if (JalvirixBACnet.ObjectIsBinary(BacObjects[i]))
            {
                auxButton.Value = BacObjects[i].LutIndex.ToString() + ": " + _binaryStateValues[BacObjects[i].LutIndex].ActiveText + "; " + _binaryStateValues[BacObjects[i].LutIndex].InactiveText;
            }
            row.Cells.Add(auxButton);
            auxButton.ReadOnly = true;

            auxText = new DataGridViewTextBoxCell();
            // -1 is displayed as "-". The relinquish and COV cells below follow the same rule.
            auxText.Value = ParseNumOfstatesFromString(BacObjects[i].StatesCount);
            auxText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(auxText);
            auxText.ReadOnly = true;
            auxText = new DataGridViewTextBoxCell();
            auxText.Value = ParseRDFromString(BacObjects[i].RelinquishDefault);
            auxText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(auxText);
            auxText.ReadOnly = true;
            auxText = new DataGridViewTextBoxCell();
            auxText.Value = ParseCOVFromString(BacObjects[i].Cov);
            auxText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(auxText);
            auxText.ReadOnly = true;
        }

        internal void FillBacOnbjectAuxTable()
        {
            // Collects every object ID the device exposes, each paired with its ExternalID, then
            // sorts the list by ObjectID.
            BacObjectIdTable = new List<BACNetObjectIDStruct>();
            foreach (BACNetSrvObject bacobj in EnabledBacObjects)
            {
                BACNetObjectIDStruct auxid = new BACNetObjectIDStruct();
                auxid.ObjectID = bacobj.ObjectID;
                auxid.ExternalID = bacobj.ExternalID;
                // Enabled objects are flagged as non-virtual and non-general.
                auxid.IsVirtual = false;
                auxid.IsGeneral = false;
                BacObjectIdTable.Add(auxid);
            }
            foreach (BACNetSrvObject bacobj in ErrorSignals) {
                BACNetObjectIDStruct auxid = new BACNetObjectIDStruct();
                auxid.ObjectID = bacobj.ObjectID;
                auxid.ExternalID = bacobj.ExternalID;
                // Error signals are the entries flagged as virtual.
                auxid.IsVirtual = true;
                auxid.IsGeneral = false;
                BacObjectIdTable.Add(auxid);
            }
            foreach (NotificationClassObject nc in NcList) {
                BACNetObjectIDStruct auxid = new BACNetObjectIDStruct();
                auxid.ObjectID = nc.ObjectId;
                // Notification classes, calendars, schedules and trend logs have no external
                // signal, so they get -1, and IsGeneral is left at its default.
                auxid.ExternalID = -1;
                auxid.IsVirtual = false;
                BacObjectIdTable.Add(auxid);
            }
            foreach (BACCalendar calendar in Calendars) {
                BACNetObjectIDStruct auxid = new BACNetObjectIDStruct();
                auxid.ObjectID = calendar.ObjectID;
                auxid.ExternalID = -1;
                auxid.IsVirtual = false;
                BacObjectIdTable.Add(auxid);
            }
            foreach (BacSchedule schedule in Schedules) {
                BACNetObjectIDStruct auxid = new BACNetObjectIDStruct();
                auxid.ObjectID = schedule.ObjectID;
                auxid.ExternalID = -1;
                auxid.IsVirtual = false;
                BacObjectIdTable.Add(auxid);
            }
            foreach (BacTrendLog trendlog in TrendLogs) {
                BACNetObjectIDStruct auxid = new BACNetObjectIDStruct();
                auxid.ObjectID = trendlog.ObjectId;
                auxid.ExternalID = -1;
                auxid.IsVirtual = false;
                BacObjectIdTable.Add(auxid);
            }
            // OrderBy is stable, so entries with equal ObjectID keep the order in which they were
            // added.
            BacObjectIdTable = BacObjectIdTable.OrderBy(x => x.ObjectID).ToList();
        }

        private object ParseCOVFromString(float cov)
        {
            // -1 means "not applicable" and is shown as "-". The exact comparison works because
            // GetCOVIncrementFromString stores exactly -1.
            if (cov == -1)
            {
                return "-";
            }
            else
            {
                // Uses the current culture, so 0.5 may appear as "0,5". CheckThisRow only rewrites
                // commas for the relinquish column.
                return cov.ToString();
            }
        }
        private object ParseRDFromString(float rd)
        {
            if (rd == -1)
            {
                return "-";
            }
            else
            {
                return rd.ToString();
            }
        }
        private string ParseNumOfstatesFromString(int numstates)
        {
            if (numstates == -1)
            {
                return "-";
            }
            else
            {
                return numstates.ToString();
            }
        }
        #endregion

        #region UI
        /// <summary>
        /// Gets the window of BACNetnRouter Internal.
        /// </summary>
        /// <returns></returns>
        public override Form GetMyForm()
        {
            // Creates a fresh form on every call and replaces the one kept in _myForm.
            _myForm = new frmInternalBacnetRouter();
            return _myForm;
        }

        /// <summary>
        /// Gets the datagrid view columns.
        /// </summary>
        /// <returns></returns>
        public override List<DataGridViewColumn> GetInternalCols()
        {
            // Order must match the _COL_ constants and the cell order in PopulateRow.
            return new List<DataGridViewColumn>()
            {
                ch_number,
                ch_active,
                ch_description,
                ch_bacName,
                ch_bacType,
                ch_bacID,
                ch_units,
                ch_nc,
                ch_map,
                ch_numStates,
                ch_relDefault,
                ch_covIncrement
            };
        }

        /// <summary>
        /// Initializes the data columns.
        /// </summary>
        public void InitializeDataColumns()
        {
            // One template cell of each kind is shared as CellTemplate by several columns.
            // Description, NC, state-text, number-of-states, relinquish and COV columns start
            // hidden.
            DataGridViewCell checkTexCell = new DataGridViewTextBoxCell();
            DataGridViewCell checkComboCell = new DataGridViewComboBoxCell();
            DataGridViewCheckBoxCell checkChechBoxCell = new DataGridViewCheckBoxCell();
            //Index: integer; read only
            ch_number = new DataGridViewColumn
            {
                SortMode = DataGridViewColumnSortMode.Automatic,
                Name = QuameTix.Properties.Resources.bacnet_index,
                Width = 35,
                ReadOnly = true,
                CellTemplate = checkTexCell,
                ToolTipText = QuameTix.Properties.Resources.bacnet_indexTooltip,
            };
            //Active: integer; readandwrite
            ch_active = new DataGridViewCheckBoxColumn
            {
                SortMode = DataGridViewColumnSortMode.Automatic,
                Name = QuameTix.Properties.Resources.bacnet_active,
                ReadOnly = false,
                Width = 50,
                CellTemplate = checkChechBoxCell,
                ToolTipText = QuameTix.Properties.Resources.bacnet_activeTooltip,
            };
            //Description: string; writeandread
            ch_description = new DataGridViewColumn
            {
                Name = QuameTix.Properties.Resources.bacnet_description,
                Width = 250,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = checkTexCell,
                ToolTipText = QuameTix.Properties.Resources.bacnet_descriptionTooltip
            };
            //InstanceNumber
            ch_bacID = new DataGridViewColumn
            {
                Name = QuameTix.Properties.Resources.bacnet_instance,
                Width = 70,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = checkTexCell,
                ToolTipText = QuameTix.Properties.Resources.bacnet_instanceTooltip
            };
            ch_bacName = new DataGridViewColumn
            {
                Name = QuameTix.Properties.Resources.bacnet_name,
                Width = 120,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = checkTexCell,
                ReadOnly = false,
                ToolTipText = QuameTix.Properties.Resources.bacnet_nameTooltip
            };
            // Because the constructor calls this before any XML is parsed, this branch takes
            // effect only when the method is called again later.
            if (autoBacName)
            {
                ch_bacName.ReadOnly = true;
            }
            ch_bacType = new DataGridViewColumn
            {
                Name = QuameTix.Properties.Resources.bacnet_type,
                Width = 65,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = checkTexCell,
                ReadOnly = false,
                ToolTipText = QuameTix.Properties.Resources.bacnet_typeTooltip
            };
            ch_units = new GroupedComboBoxColumn
            {
                Name = QuameTix.Properties.Resources.bacnet_units,
                Width = 150,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = checkComboCell,
                ReadOnly = false,
                ToolTipText = QuameTix.Properties.Resources.bacnet_unitsTooltip
            };
            // A text-button column with a text-box cell as its template. PopulateRow adds the
            // actual button cells.
            ch_nc = new DataGridViewTextButtonColumn
            {
                Name = QuameTix.Properties.Resources.bacnet_nc,
                Width = 100,
                Visible = false,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = checkTexCell,
                ToolTipText = QuameTix.Properties.Resources.bacnet_ncTooltip
            };
            ch_map = new DataGridViewTextButtonColumn
            {
                Name = QuameTix.Properties.Resources.bacnet_stateText,
                Width = 100,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = checkTexCell,
                ReadOnly = false,
                Visible = false,
                ToolTipText = QuameTix.Properties.Resources.bacnet_stateTextTooltip
            };
            ch_numStates = new DataGridViewColumn
            {
                Name = QuameTix.Properties.Resources.bacnet_numStates,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                Visible = false,
                CellTemplate = checkTexCell,
                ToolTipText = QuameTix.Properties.Resources.bacnet_numStates_tooltip
            };
            ch_relDefault = new DataGridViewColumn
            {
                Name = QuameTix.Properties.Resources.bacnet_relinquish,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                Visible = false,
                CellTemplate = checkTexCell,
                ToolTipText = QuameTix.Properties.Resources.bacnet_relinquish_tooltip
            };
            ch_covIncrement = new DataGridViewColumn
            {
                Name = QuameTix.Properties.Resources.bacnet_covIncrement,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                Visible = false,
                CellTemplate = checkTexCell,
                ToolTipText = QuameTix.Properties.Resources.bacnet_covIncrement_tooltip
            };
        }

        /// <summary>
        /// Gets the name of the BACnet Router tab.
        /// </summary>
        /// <returns></returns>
        public override string GetTabName()
        {
            // Fixed text, the same for every instance.
            return _myTabName;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Returns the same prefix as GetPrefix.
        /// </summary>
        public string GetSecondaryPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Checks the this row.
        /// </summary>
        /// <param name="dataGridViewRow">The data grid view row.</param>
        /// <param name="indexChanged">The index changed.</param>
        /// <param name="isCorrect">if set to <c>true</c> [is correct].</param>
        /// <returns></returns>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            // retVal is the same row object as dataGridViewRow, so later reads see values written
            // earlier in this method. isCorrect is only ever set to false, so the caller must
            // start it at true.
            DataGridViewRow retVal = dataGridViewRow;

            // Column 0 is always read-only, and the name follows autoBacName.
            retVal.Cells[0].ReadOnly = true;
            retVal.Cells[_COL_BACNAME].ReadOnly = autoBacName;
            retVal.Cells[_COL_BACTYPE].ReadOnly = false;
            int auxInt;
            // The instance must be an integer from 0 to 4194303 inclusive.
            if (!int.TryParse(dataGridViewRow.Cells[_COL_BACID].Value.ToString(), out auxInt) || auxInt < 0 || auxInt > 4194303)
            {
                isCorrect = false;
            }
            // Commas become dots before parsing, for example "1,5" becomes "1.5", which matches
            // the invariant parse in GetRDFromString.
            retVal.Cells[_COL_RELDEFAULT].Value = dataGridViewRow.Cells[_COL_RELDEFAULT].Value.ToString().Replace(",", ".");
            float res;
            // A null value or text that is neither "-" nor a number fails. The COV and
            // number-of-states checks below follow the same rule.
            if ((dataGridViewRow.Cells[_COL_RELDEFAULT].Value == null) || ((dataGridViewRow.Cells[_COL_RELDEFAULT].Value.ToString() != "-") && !Single.TryParse(dataGridViewRow.Cells[_COL_RELDEFAULT].Value.ToString(), out res)))
            {
                isCorrect = false;
            }
            if ((dataGridViewRow.Cells[_COL_COVINCREMENT].Value == null) || ((dataGridViewRow.Cells[_COL_COVINCREMENT].Value.ToString() != "-") && !Single.TryParse(dataGridViewRow.Cells[_COL_COVINCREMENT].Value.ToString(), out res)))
            {
                isCorrect = false;
            }
            int numStatesAuxInt;
            if ((dataGridViewRow.Cells[_COL_NUMSTATES].Value == null) || ((dataGridViewRow.Cells[_COL_NUMSTATES].Value.ToString() != "-") && !int.TryParse(dataGridViewRow.Cells[_COL_NUMSTATES].Value.ToString(), out numStatesAuxInt)))
            {
                isCorrect = false;
            }
            // Runs on every check. Analog types (AI, AO, AV) use units and COV and have no state
            // text or state count, while all other types get the opposite.
            if ((dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "0: AI") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "1: AO") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "2: AV"))
            {
                retVal.Cells[_COL_UNITS].ReadOnly = false;
                retVal.Cells[_COL_MAPVALUE].ReadOnly = true;
                retVal.Cells[_COL_MAPVALUE].Value = "-";
                retVal.Cells[_COL_COVINCREMENT].ReadOnly = false;
                retVal.Cells[_COL_NUMSTATES].Value = "-";
                retVal.Cells[_COL_NUMSTATES].ReadOnly = true;
            }
            else
            {
                // Non-analog rows always have units reset to -1, so the 95 default further down
                // can only apply to analog rows.
                retVal.Cells[_COL_UNITS].ReadOnly = true;
                retVal.Cells[_COL_UNITS].Value = -1;
                retVal.Cells[_COL_MAPVALUE].ReadOnly = false;
                retVal.Cells[_COL_COVINCREMENT].ReadOnly = true;
                retVal.Cells[_COL_COVINCREMENT].Value = "-";
                retVal.Cells[_COL_NUMSTATES].ReadOnly = false;
            }
            // AV, BV, MV, AI, BI and MI have no relinquish default and are forced to "-".
            if ((dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "2: AV") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "5: BV") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "19: MV") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "0: AI") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "3: BI") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "13: MI"))
            {
                retVal.Cells[_COL_RELDEFAULT].ReadOnly = true;
                retVal.Cells[_COL_RELDEFAULT].Value = "-";
            }
            else if (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "14: MO")
            {
                //default relinquish can't be 0 on multistateOutputs
                if ((dataGridViewRow.Cells[_COL_RELDEFAULT].Value.ToString() == "-") || (dataGridViewRow.Cells[_COL_RELDEFAULT].Value.ToString() == "0"))
                {
                    // For MO, "-" or "0" becomes "1". Any other value is kept.
                    retVal.Cells[_COL_RELDEFAULT].Value = "1";
                }
                retVal.Cells[_COL_RELDEFAULT].ReadOnly = false;
            }
            else
            {
                // For the remaining types, for example AO and BO, "-" becomes "0".
                if (dataGridViewRow.Cells[_COL_RELDEFAULT].Value.ToString() == "-")
                {
                    retVal.Cells[_COL_RELDEFAULT].Value = "0";
                }
                retVal.Cells[_COL_RELDEFAULT].ReadOnly = false;
            }
            // Runs only when the type column itself changed. For example, switching a row from
            // "14: MO" (units -1, COV "-") to "1: AO" sets units to 95 and COV to "0".
            if (indexChanged == _COL_BACTYPE)
            {
                if ((dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "0: AI") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "1: AO") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "2: AV"))
                {
                    // A previously blank unit gets 95. An existing unit is kept.
                    if (Convert.ToInt32(dataGridViewRow.Cells[_COL_UNITS].Value) == -1)
                    {
                        retVal.Cells[_COL_UNITS].Value = 95;
                    }
                    retVal.Cells[_COL_UNITS].ReadOnly = false;
                    retVal.Cells[_COL_MAPVALUE].Value = "-";
                    if (dataGridViewRow.Cells[_COL_COVINCREMENT].Value.ToString() == "-")
                    {
                        retVal.Cells[_COL_COVINCREMENT].Value = "0";
                    }
                    retVal.Cells[_COL_COVINCREMENT].ReadOnly = false;
                    retVal.Cells[_COL_NUMSTATES].Value = "-";
                    retVal.Cells[_COL_NUMSTATES].ReadOnly = true;
                }
                else
                {
                    retVal.Cells[_COL_UNITS].Value = -1;
                    retVal.Cells[_COL_UNITS].ReadOnly = true;
                    retVal.Cells[_COL_COVINCREMENT].Value = "-";
                    retVal.Cells[_COL_COVINCREMENT].ReadOnly = true;
                    retVal.Cells[_COL_MAPVALUE].ReadOnly = false;
                }
            }
            // Runs only when the state-text column changed and the row is still valid. It derives
            // the number of states from the chosen table.
            if (indexChanged == _COL_MAPVALUE && isCorrect)
            {
                int lutIndex = ParseLutIndex(retVal.Cells[_COL_MAPVALUE].Value.ToString());
                // Multistate with no table gives 65535, editable. With a table it gives the
                // table's ElementsCount, read-only.
                if ((dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "13: MI") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "14: MO") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "19: MV"))
                {
                    if (lutIndex == -1)
                    {
                        retVal.Cells[_COL_NUMSTATES].Value = 65535;
                        retVal.Cells[_COL_NUMSTATES].ReadOnly = false;
                    }
                    else
                    {
                        retVal.Cells[_COL_NUMSTATES].Value = _multiStateValues[lutIndex].ElementsCount.ToString();
                        retVal.Cells[_COL_NUMSTATES].ReadOnly = true;
                    }
                }
                else if ((dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "3: BI") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "4: BO") || (dataGridViewRow.Cells[_COL_BACTYPE].Value.ToString() == "5: BV"))
                {
                    if (lutIndex == -1)
                    {
                        retVal.Cells[_COL_NUMSTATES].Value = "-";
                    }
                    else
                    {
                        // A binary object with a table always has two states, and "-" without one.
                        retVal.Cells[_COL_NUMSTATES].Value = 2.ToString();
                    }
                    retVal.Cells[_COL_NUMSTATES].ReadOnly = true;
                }
            }
            return retVal;
        }

        internal bool CheckColumnMultiselect(int columnIndex)
        {
            // Every column allows multiple selection.
            return true;
        }

        public override void SaveThisRow(DataGridViewRow tempDataRow, int indexChanged)
        {
            // Here indexChanged is the BacObjects index of the row, not a column. The object is
            // copied, filled from the cells and then written back to the list.
            BACNetSrvObject tempObject = new BACNetSrvObject(BacObjects[indexChanged]);
            // Column 0 is one-based, so subtracting 1 restores ConfigID, and ExternalID is set to
            // the same value.
            tempObject.ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[_COL_CONFIGID].Value.ToString()) - 1);
            tempObject.ExternalID = tempObject.ConfigID;
            // With autoBacName, the cell shows Prefix + Name, so the stored Name is left
            // unchanged.
            if (!autoBacName)
            {
                if (tempDataRow.Cells[_COL_BACNAME].Value == null)
                {
                    tempObject.Name = "";
                }
                else
                {
                    tempObject.Name = tempDataRow.Cells[_COL_BACNAME].Value.ToString();
                }
            }
            tempObject.TypeIndex = JalvirixBACnet.ParseBacType(tempDataRow.Cells[_COL_BACTYPE].Value.ToString());
            tempObject.Description = tempDataRow.Cells[_COL_DESCRIPTION].Value.ToString();
            tempObject.BacInstance = Convert.ToInt32(tempDataRow.Cells[_COL_BACID].Value.ToString());
            tempObject.Active = Convert.ToBoolean(tempDataRow.Cells[_COL_ENABLED].Value);
            // Unboxing with (int) needs an int in the cell, which CheckThisRow provides with -1 or
            // 95. The rebuilt units entry has an empty description.
            tempObject.BacUnits = (BACUnits)GetUnitsFromIndex((int)tempDataRow.Cells[_COL_UNITS].Value);
            tempObject.NcConfig.NotificationIndex = ParseNCIndex(tempDataRow.Cells[_COL_NC].Value.ToString());
            // "-" becomes -1 for NC, state table, state count, relinquish and COV. Otherwise the
            // number before any ':' or the invariant-parsed value is used.
            tempObject.LutIndex = ParseLutIndex(tempDataRow.Cells[_COL_MAPVALUE].Value.ToString());
            tempObject.StatesCount = GetNumOfStatesFromString(tempDataRow.Cells[_COL_NUMSTATES].Value.ToString());
            tempObject.RelinquishDefault = (float)GetRDFromString(tempDataRow.Cells[_COL_RELDEFAULT].Value.ToString());
            tempObject.Cov = GetCOVIncrementFromString(tempDataRow.Cells[_COL_COVINCREMENT].Value.ToString());
            // ObjectID is recomputed from the saved type and instance.
            tempObject.ObjectID = JalvirixBACnet.GetObjectID(tempObject.TypeIndex, tempObject.BacInstance);
            BacObjects[indexChanged] = tempObject;
        }
        /// <summary>
        /// "-" gives -1. Otherwise the text is parsed with InvariantCulture, for example "1.5"
        /// gives 1.5, and SaveThisRow then narrows it to float.
        /// </summary>
        private double GetRDFromString(string s)
        {
            if (s == "-")
            {
                return -1;
            }
            else
            {
                return double.Parse(s, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// "-" gives -1, and any other text is converted with InvariantCulture.
        /// </summary>
        private float GetCOVIncrementFromString(string s)
        {
            if (s == "-")
            {
                return -1;
            }
            else
            {
                return Convert.ToSingle(s, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// "-" gives -1. Otherwise Convert.ToInt32 uses the current culture and throws on
        /// non-numeric text.
        /// </summary>
        private int GetNumOfStatesFromString(string s)
        {
            if (s == "-")
            {
                return -1;
            }
            else
            {
                return Convert.ToInt32(s);
            }
        }
        #endregion

        #region CHECKFIRST
        /// <summary>
        /// Checks that all MultistatesObjects with state text could have the same configuration
        /// </summary>
        /// <param name="firstRowIndex">Index of the first row.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <returns></returns>
        internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex)
        {
            // For multi-row edits of the state-text column, both rows must be multistate or both
            // binary. A first row of any other kind always fails, while other columns always pass.
            if (columnIndex == _COL_MAPVALUE)
            {
                if (JalvirixBACnet.ObjectIsMultistate(BacObjects[firstRowIndex]))
                {
                    if (JalvirixBACnet.ObjectIsMultistate(BacObjects[rowIndex]))
                    {
                        return true;
                    }
                }
                else if (JalvirixBACnet.ObjectIsBinary(BacObjects[firstRowIndex]))
                {
                    if (JalvirixBACnet.ObjectIsBinary(BacObjects[rowIndex]))
                    {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Can the object be written?
        /// </summary>
        /// <param name="index">BAC Object index</param>
        /// <returns>False if the object is an input; True otherwise.</returns>
        public override bool GetWriteEnabled(int index)
        {
            // Inputs are read-only and every other object type is writable.
            if (JalvirixBACnet.ObjectIsInput(BacObjects[index]))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Wraps an index in a new BACUnits with an empty description. The return type is object,
        /// so SaveThisRow casts the result.
        /// </summary>
        private object GetUnitsFromIndex(int units)
        {
            BACUnits retVal = new BACUnits();
            try
            {
                retVal.Index = units;
                retVal.Description = "";
                return retVal;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return null;
            }
        }
        #endregion

        #region External

        /// <summary>
        /// Updates the bacnet parameters from xbl.
        /// </summary>
        /// <param name="bacXBL">The bac XBL.</param>
        internal void UpdateBACNetParametersFromXBL(XblNode bacXBL)
        {
            // Reads back a tree like the one from CreateInternalXBLNode. Tag 3 (password) and any
            // unknown tag are skipped, and tags 8 and 9 are explicitly ignored.
            foreach (XblElement temp in bacXBL.Items)
            {
                switch (temp.tagId)
                {
                    case 1:
                        DeviceName = XBLParser.ConvertByteArrayFixedToString(temp.rawContent);
                        break;
                    // Array.Reverse changes rawContent in place, so decoding the same node twice
                    // would read the bytes in the opposite order.
                    case 4:
                        // Reversal undoes the encoding order before BitConverter reads the four
                        // bytes.
                        Array.Reverse(temp.rawContent);
                        DevInstance = (int)BitConverter.ToUInt32(temp.rawContent, 0);
                        break;
                    case 5:
                        // These tags are expected to be containers, and the cast throws otherwise.
                        XblNode ipNode = (XblNode)temp;
                        UpdateBacNetIPFromXBL(ipNode);
                        break;
                    case 6:
                        XblNode mstpNode = (XblNode)temp;
                        UpdateBacNetMSTPFromXBL(mstpNode);
                        break;
                    case 7:
                        XblNode routerNode = (XblNode)temp;
                        ExtractBACRouterInfoFromXBL(routerNode);
                        break;
                    // Explicitly left unsupported, like tag 9.
                    case 8:
                        //Mote Max, DO NOT SUPPORT
                        break;
                    case 9:
                        //multi-server, DO NOT SUPPORT
                        break;
                }
            }
        }

        /// <summary>
        /// Only the tag-6 broadcast table is read. The UDP port and BBMD flag in this node are not
        /// applied.
        /// </summary>
        private void UpdateBacNetIPFromXBL(XblNode ipNode)
        {
            foreach (XblElement temp in ipNode.Items)
            {
                // The whole BdtTable is replaced by the list decoded from the flat 10-byte
                // records.
                if (temp.tagId == 6)
                {
                    //BDT TABLE!
                    BdtTable = JalvirixBACnet.ExtractBDTInfoFromXBL(temp.rawContent);
                }
            }
        }
        /// <summary>
        /// Updates the BAC net MSTP from XBL.
        /// </summary>
        /// <param name="mstpNode">The mstp node.</param>
        private void UpdateBacNetMSTPFromXBL(XblNode mstpNode)
        {
            // Only max masters and max info frames are applied. The MAC address (tag 3) and baud
            // rate (tag 4) are left unchanged.
            foreach (XblElement temp in mstpNode.Items)
            {
                switch (temp.tagId)
                {
                    case 1:
                        MaxMasters = Convert.ToInt16(temp.rawContent[0]);
                        break;
                    case 2:
                        MaxInfoFrames = Convert.ToInt16(temp.rawContent[0]);
                        break;
                    case 3:
                        //Mac ID. ? DO NOT SUPPORT
                        break;
                    case 4:
                        //Baud Rate. DO NOT SUPPORT
                        break;
                }
            }
        }
        /// <summary>
        /// Extracts the BAC router info from XBL.
        /// </summary>
        /// <param name="routerNode">The router node.</param>
        private void ExtractBACRouterInfoFromXBL(XblNode routerNode)
        {
            // Reads both 2-byte network numbers, reversing each raw array in place first, as for
            // the device instance.
            foreach (XblElement temp in routerNode.Items)
            {
                switch (temp.tagId)
                {
                    case 1:
                        Array.Reverse(temp.rawContent);
                        MstpNetNumber = BitConverter.ToUInt16(temp.rawContent, 0);
                        break;
                    case 2:
                        Array.Reverse(temp.rawContent);
                        IpNetNumber = BitConverter.ToUInt16(temp.rawContent, 0);
                        break;
                }
            }
        }
        #endregion

        #region Utils
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            // offset shifts the indexes when these columns follow others in a combined grid. For
            // example, offset 5 adds 5, 8, 9 and 10.
            visibleCols.Add(offset);
            visibleCols.Add(_COL_BACNAME + offset);
            visibleCols.Add(_COL_BACTYPE + offset);
            visibleCols.Add(_COL_BACID + offset);
        }
        /// <summary>
        /// Parses the map value index from string
        /// </summary>
        /// <param name="v">Text of the cell.</param>
        /// <returns></returns>
        private int ParseLutIndex(string v)
        {
            // "-" means no table and gives -1.
            if (v == "-")
            {
                return -1;
            }
            // Takes the text before the first ':'. For example, "3: On; Off" gives 3 and a bare
            // "7" gives 7. Non-numeric text throws FormatException.
            return Convert.ToInt32(v.Split(new char[] { ':' })[0]);
        }

        /// <summary>
        /// Same parsing rule for the notification-class cell.
        /// </summary>
        private int ParseNCIndex(string v)
        {
            if (v == "-")
            {
                return -1;
            }
            return Convert.ToInt32(v.Split(new char[] { ':' })[0]);
        }

        internal IXLWorksheet GetExcelSheet(XLWorkbook wb)
        {
            // Adds a sheet with a bold "Units" header in cell A1 and lists every unit from the
            // units combo below it, one per row starting at row 2.
            IXLWorksheet registers = wb.Worksheets.Add("BACnet Server");
            registers.Cell(1, 1).Value = "Units";
            registers.Cell(1, 1).Style.Font.Bold = true;
            registers.Cell(1, 1).WorksheetColumn().Width = 100;
            DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
            cell = PopulateUnitsComboBox(cell);
            for (int i = 0; i < cell.Items.Count; i++)
            {
                // Unit i goes to row i + 2 of column 1.
                registers.Cell(i + 2, 1).Value = cell.Items[i];
            }
            return registers;
        }

        public override bool SortByNumber(int index)
        {
            // Config ID, instance, COV, relinquish and number of states sort numerically. Every
            // other column does not.
            if (index == _COL_CONFIGID)
            {
                return true;
            }
            if (index == _COL_BACID)
            {
                return true;
            }
            if (index == _COL_COVINCREMENT)
            {
                return true;
            }
            if (index == _COL_RELDEFAULT)
            {
                return true;
            }
            if (index == _COL_NUMSTATES)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Parses the Internal ChangeOfValue line
        /// </summary>
        /// <param name="line">Signal viewwer line.</param>
        /// <param name="value">reference to the value.</param>
        /// <param name="id">reference to the object ID.</param>
        /// <param name="optParam1">piority info</param>
        internal void ParseInternalChangeOfValue(string line, ref double value, ref int id, ref int optParam1)
        {
            // Expected format "prefix:hexID=value;...;priority". For example,
            // "0BR:0080000C=21.5;0;8" gives the object with ObjectID 0x0080000C, value 21.5 and
            // optParam1 8.
            string[] arrayLine = line.Split(new char[] { '=' });
            // The hex ID is the second field after splitting on ':', so the prefix must not
            // contain another ':'.
            int objectID = int.Parse(arrayLine[0].Split(new char[] { ':' })[1], NumberStyles.HexNumber);
            var obj = EnabledBacObjects.Find(x => x.ObjectID == objectID);
            if (obj != null)
            {
                id = obj.ConfigID;
            }
            else
            {
                id = -1;
            }
            // A value of "f" is reported as 255 instead of being parsed.
            if (arrayLine[1].Split(';')[0] == "f")
            {
                value = 255;
            }
            else
            {
                value = float.Parse(arrayLine[1].Split(new char[] { ';' })[0], CultureInfo.InvariantCulture.NumberFormat);
            }
            // optParam1 is set only when exactly three ';' fields are present, and is left
            // unchanged otherwise.
            if (arrayLine[1].Split(new char[] { ';' }).Length == 3)
            {
                optParam1 = Convert.ToInt32(arrayLine[1].Split(new char[] { ';' })[2]);
            }
        }

        internal string CreateInternalUpdateValueLine(string value, int objConfigID, string priority)
        {
            // The prefix is added only when the helper returns a non-empty line. An empty result
            // passes through as "".
            string auxline = JalvirixBACnet.CreateSignalViewerLineNoPrefix(EnabledBacObjects.Find(x => x.ConfigID == objConfigID), value, priority);
            if (auxline == "")
            {
                return "";
            }
            return "0BR:" + auxline;
        }

        internal string CreateInternalAskValueLine(int objConfigID)
        {
            // Throws NullReferenceException when no enabled object has this ConfigID. The ID is
            // formatted as uppercase hex.
            string auxline = EnabledBacObjects.Find(x => x.ConfigID == objConfigID).ObjectID.ToString("X");
            // Padded to eight digits, for example 0x80000C becomes "0080000C" and the line
            // "0BR:0080000C?", the same ID form that ParseInternalChangeOfValue reads.
            auxline = auxline.PadLeft(8, '0');
            return "0BR:" + auxline + "?";
        }
        #endregion
    }
}
