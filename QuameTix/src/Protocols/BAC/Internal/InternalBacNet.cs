/*
 * Serializes the BACnet server settings held in this object into a tree of XblNode elements, each
 * tagged with a numeric id, and also defines the column layout of the configuration data grid.
 * CreateInternalXBLNode is the entry point: it encodes device-level fields directly, asks helper
 * methods for the IP, MS/TP, object, lookup-table, map and alarm/fault subtrees, and appends them
 * in fixed id order under a container node. Container nodes get their length and data only from
 * UpdateNodeLenghtAndData, so that call must come after every child is added. Optional subtrees
 * come back null when their lists are empty and are then left out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Forms.Controls;
using QuameTix.Properties;

namespace QuameTix.Protocols.BAC.Internal
{
    public partial class InternalBacNet : InternalProtocol
    {
        #region Data grid constants

        /// <summary>
        /// Starts at 12, matching the twelve column indices 0 through 11 defined below.
        /// </summary>
        public int ColumnsCount { get; set; } = 12;

        /// <summary>
        /// Instance-level views of the _COL_* constants, each returning the same fixed index, so
        /// code holding an instance can address grid cells without using the class name.
        /// </summary>
        public int COL_CONFIGID => _COL_CONFIGID;
        public int COL_ENABLED => _COL_ENABLED;
        public int COL_DESCRIPTION => _COL_DESCRIPTION;
        public int COL_BACNAME => _COL_BACNAME;
        public int COL_BACTYPE => _COL_BACTYPE;
        public int COL_BACID => _COL_BACID;
        public int COL_UNITS => _COL_UNITS;
        public int COL_NC => _COL_NC;
        public int COL_MAPVALUE => _COL_MAPVALUE;
        public int COL_NUMSTATES => _COL_NUMSTATES;
        public int COL_RELDEFAULT => _COL_RELDEFAULT;
        public int COL_COVINCREMENT => _COL_COVINCREMENT;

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
        /// Built once in the constructor and filled with grouped units by
        /// JalvirixBACnet.PopulateGroupedUnitsComboBox; being readonly, only the constructor can
        /// assign it.
        /// </summary>
        private readonly GroupedComboBoxCell unitsComboBox;

        /// <summary>
        /// The twelve indices run from 0 to 11 without gaps, which is what the default of 12 in
        /// ColumnsCount counts.
        /// </summary>
        public const int _COL_CONFIGID = 0;
        public const int _COL_ENABLED = 1;
        public const int _COL_DESCRIPTION = 2;
        public const int _COL_BACNAME = 3;
        public const int _COL_BACTYPE = 4;
        public const int _COL_BACID = 5;
        public const int _COL_UNITS = 6;
        public const int _COL_NC = 7;
        public const int _COL_MAPVALUE = 8;
        public const int _COL_NUMSTATES = 9;
        public const int _COL_RELDEFAULT = 10;
        public const int _COL_COVINCREMENT = 11;

        private readonly string _myTabName = "BACnet Server";
        private readonly string _myPrefix = "BS";


        #endregion

        public int MaxObjects { get; set; } = -1;
        public string DeviceName { get; set; }
        public bool Media { get; set; }
        public string Password { get; set; }
        public bool NoPassword { get; set; }
        public int DeviceInstance { get; set; }
        public bool AutoBacName { get; set; }
        public bool UseDefaultName { get; set; }
        public bool ForceName { get; set; }
        public bool MstpDisabled { get; set; }

        public BacInstanceMode InstanceMode { get; set; }

        public ushort UdpPort { get; set; }
        public bool IsForeignDevice { get; set; }
        public string BbmdIP { get; set; }
        public short RegistrationTTL { get; set; }
        public bool BacDescriptionAllowed { get; set; }

        public bool IsBBMD { get; set; }

        public short MaxMasters { get; set; }
        public short MaxInfoFrames { get; set; }
        public int MacAddress { get; set; }
        public short Baudrate { get; set; }
        public short PfmTimeout { get; set; }
        public short TpTimeout { get; set; }

        public List<BACNetSrvObject> BacObjects { get; set; }
        public List<BACNetSrvObject> EnabledBacObjects { get; set; }
        public List<BACNetSrvObject> BacObjectsForRestore { get; set; }
        public List<BACNetObjectIDStruct> BacObjectIdTable { get; set; }

        public List<BACNetSrvObject> ErrorSignals { get; set; }

        public List<MultiStatesConfigObject> MultiStateValues { get; set; }
        public List<MultiStatesConfigObject> EnabledMultiStateValues { get; set; }
        public List<BinaryStatesConfigObject> BinaryStateValues { get; set; }
        public List<BinaryStatesConfigObject> EnabledBinaryStateValues { get; set; }

        public List<BACnetMAPState> MapTables { get; set; }

        public List<NotificationClassObject> NcList { get; set; }
        public List<string> AlarmValues { get; set; }
        public List<string> FaultValues { get; set; }

        public List<BACCalendar> Calendars { get; set; }
        public List<BacSchedule> Schedules { get; set; }

        public List<BacTrendLog> TrendLogs { get; set; }

        public int ProcIdGenerator { get; set; }

        public bool IncludeBACDescription { get; set; }
        public bool HasExtendedBACDescription { get; set; }

        public List<BacBDTObject> BdtTable { get; set; }
        public bool TempSensorEnabled { get; set; } // Aux field for save BacConfig

        public TempSensor TempSensorConfig { get; set; }

        public event EventHandler UpdateObjectInDataGridView;
        public event EventHandler UpdateNeedSave;
        public event EventHandler UpdateSignalsGridView;

        public override int DebugLevel { get; } = 3;

        /// <summary>
        /// Instance copies of the length constants below, readable through an instance.
        /// </summary>
        public int MAX_BACNAME_LEN { get; } = MAX_BACNAME_LENGTH;
        public int MAX_BACNAME_DESCRIPTION_EXTENDED { get; } = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
        public int MAX_BACNAME_DESCRIPTION { get; } = MAX_TOTAL_BYTES_DESCRIPTION;

        public PlatformGw Platform { get; set; }

        #region Constants

        /// <summary>
        /// Byte limits handed to XBLParser: each state text uses 24 for both size arguments of
        /// ConvertStringToByteArrayNull, the password uses 20 with 21, and the device name uses 64
        /// with 65.
        /// </summary>
        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_PWD = 20;
        public const int MAX_TIMEVALUES = 12;
        public const int MAX_EXCEPTIONS = 16;
        public const int MAX_BACINSTANCE = 4194302;
        public const int MAX_BACNAME_LENGTH = 64;
        public const int MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED = 255;
        public const int MAX_TOTAL_BYTES_DESCRIPTION = 96;

        #endregion

        private frmInternalBacnet _myForm;

        /// <summary>
        /// Creates most lists, but the Enabled multi-state and binary lists, EnabledBacObjects and
        /// BacObjectIdTable stay null until assigned; the two Enabled state lists must be set
        /// before CreateInternalXBLNode, because its LUT step sorts them.
        /// </summary>
        public InternalBacNet(bool initializeForm = true)
        {
            BacObjects = new List<BACNetSrvObject>();
            BacObjectsForRestore = new List<BACNetSrvObject>();

            MultiStateValues = new List<MultiStatesConfigObject>();
            BinaryStateValues = new List<BinaryStatesConfigObject>();
            MapTables = new List<BACnetMAPState>();
            BdtTable = new List<BacBDTObject>();
            NcList = new List<NotificationClassObject>();
            Calendars = new List<BACCalendar>();
            Schedules = new List<BacSchedule>();
            TrendLogs = new List<BacTrendLog>();
            ErrorSignals = new List<BACNetSrvObject>();
            TempSensorConfig = new TempSensor();

            InitializeDataColumns();

            // The helper's return value replaces the freshly created cell, so the field holds
            // whatever instance PopulateGroupedUnitsComboBox hands back.
            unitsComboBox = new GroupedComboBoxCell();
            unitsComboBox = JalvirixBACnet.PopulateGroupedUnitsComboBox(unitsComboBox);
        }

        /// <summary>
        /// Returns true with the finished tree in internalNode and an empty messageError; on any
        /// exception it logs it, sets internalNode to null, puts a resource error text in
        /// messageError and returns false. Exceptions thrown inside the helper methods, such as an
        /// unparsable IP address, also end up here.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            messageError = "";
            try
            {
                //*************************************
                // DEVICE NAME (FIXED LENGTH) XBLid == 1
                //*************************************
                var devByteArray = XBLParser.ConvertStringToByteArrayFixLen(DeviceName, MAX_BACNAME_LENGTH,
                    (MAX_BACNAME_LENGTH + 1));
                // Device name becomes a fixed-length leaf with id 1, and its declared length is
                // taken from the produced array rather than assumed.
                var devXblNode = new XblNode(1, (uint) devByteArray.Length, devByteArray, false);

                //*************************************
                // DEVICE MEDIA XBLid == 2
                //*************************************
                var media = new[] {(byte) Convert.ToInt32(Media)};
                // Media flag as a one-byte leaf: Convert.ToInt32 maps false to 0 and true to 1.
                var mediaXblNode = new XblNode(2, 1, media, false);

                //*************************************
                // PASSWORD XBLid == 3
                //*************************************
                if (NoPassword)
                    devByteArray = XBLParser.ConvertStringToByteArrayNull("", (MAX_LENGTH_PWD),
                        21);
                else
                    devByteArray = XBLParser.ConvertStringToByteArrayNull(Password, (MAX_LENGTH_PWD),
                        21);

                // When NoPassword is set, an empty string is encoded instead of Password, so leaf
                // 3 is built with the same conversion limits either way.
                var pwdXblNode = new XblNode(3, (uint) devByteArray.Length, devByteArray, false);

                //*************************************
                // DEVICE INSTANCE XBLid == 4
                //*************************************

                var instByteArray = BitConverter.GetBytes(XBLParser.ReverseBytes((uint) DeviceInstance));
                // Instance is cast to uint and byte-reversed before GetBytes, so on a
                // little-endian host the four bytes come out most significant first; for example
                // 1000 (0x000003E8) becomes 00 00 03 E8.
                var instXblNode = new XblNode(4, 4, instByteArray, false);

                //*************************************
                // BACNet IP XBLid == 5
                //*************************************        
                var ipNode = CreateBACNetIpXBLNode();

                //*************************************
                // BACNet MS/TP XBLid == 6
                //*************************************
                var mstpNode = CreateBACNetMSTPXBLNode();

                //**********************************************
                // BACNet OBJECTS CONFIGURATION XBLid == 7
                //**********************************************
                var boNode = CreateBACNetObjectsXBLNode();

                //**********************************************
                // BACNet LUTs CONFIGURATION XBLid == 8
                //**********************************************
                var lutsNode = CreateBACLUTsXBLNode();

                //**********************************************
                // BACNet MAPs CONFIGURATION XBLid == 9
                //**********************************************
                var mapsNode = CreateBACMAPSXBLNode();

                //**********************************************
                // BACNet MX OVERRIDDEN ALARM VALUES XBLid == 10
                //**********************************************
                var maXmlNode= CreateBACMXAlarmValuesXBLNode();

                //**********************************************
                // BACNet MX OVERRIDDEN FAULT VALUES XBLid == 11
                //**********************************************
                var mfXmlNode= CreateBACMXFaultValuesXBLNode();
                //*******************************
                // ADD NODES TO MAIN XBLNode
                //*******************************

                internalNode = new XblNode(3, 0, null, true);

                // Children go under the container with id 3 in ascending id order, 1 through 7,
                // then the optional 8 to 11 only when present, so their position in Items follows
                // their ids.
                internalNode.Items.Add(devXblNode);
                internalNode.Items.Add(mediaXblNode);
                internalNode.Items.Add(pwdXblNode);
                internalNode.Items.Add(instXblNode);
                internalNode.Items.Add(ipNode);
                internalNode.Items.Add(mstpNode);
                internalNode.Items.Add(boNode);
                if (lutsNode != null)
                    internalNode.Items.Add(lutsNode);

                if (mapsNode != null)
                    internalNode.Items.Add(mapsNode);
                if (maXmlNode != null)
                    internalNode.Items.Add(maXmlNode);

                if (mfXmlNode != null)
                    internalNode.Items.Add(mfXmlNode);
                //***********************************************************
                // Once we have finished add up the length of the node parent
                //***********************************************************
                XBLParser.UpdateNodeLenghtAndData(ref internalNode);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure during building is logged, and internalNode is nulled so no partly
                // filled tree reaches the caller.
                SessionLog.WriteError(ex);
                internalNode = null;
                messageError = Properties.Resources.error_createInternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Builds container 5 holding UDP port, foreign-device flag, BBMD address, registration TTL
        /// and BBMD flag as leaves 1 to 5, plus leaf 6 with the broadcast distribution table.
        /// </summary>
        private XblNode CreateBACNetIpXBLNode()
        {
            var ipNode = new XblNode(5, 0, null, true);
            //BACNET UDP PORT
            var udpPortNode = new XblNode(1, 2, BitConverter.GetBytes(XBLParser.ReverseBytes(UdpPort)), false);

            //BACNET IP ENABLE FOREIGN DEVICE        
            var fd = new[] {(byte) Convert.ToInt32(IsForeignDevice)};
            var fdNode = new XblNode(2, 1, fd, false);

            //BACNET BBMD IP
            var result = IPAddress.Parse(BbmdIP);
            // BbmdIP must parse with IPAddress.Parse; a null or malformed string throws, which
            // aborts the whole build through the catch in CreateInternalXBLNode. The leaf declares
            // 4 bytes, the size of an IPv4 address.
            var bbmdIpNode = new XblNode(3, 4, result.GetAddressBytes(), false);
            //BACNET REGISTRATION TTL        
            var regNode = new XblNode(4, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort) RegistrationTTL)),
                false);

            //BACNET BBMD ENABLE        
            var bbmd = new[] {(byte) Convert.ToInt32(IsBBMD)};
            var bbmdNode = new XblNode(5, 1, bbmd, false);


            ipNode.Items.Add(udpPortNode);
            ipNode.Items.Add(fdNode);
            ipNode.Items.Add(bbmdIpNode);
            ipNode.Items.Add(regNode);
            ipNode.Items.Add(bbmdNode);

            // The table is written only when this device is a BBMD and has at least one row;
            // otherwise leaf 6 is absent.
            if (IsBBMD && BdtTable.Count > 0)
            {
                //BACNET BBMD TABLE
                var bdtEntryLen = 4 + 2 + 4; //IP+PORT+MASK
                // Ten bytes per row (4 IP, 2 port, 4 mask), sized for all rows including disabled
                // ones; three rows give a 30-byte array.
                var bdtByteArray = new byte[BdtTable.Count * bdtEntryLen];

                // Row i always writes at offset i*10, so a disabled row leaves its ten bytes zero
                // instead of closing the gap; with only rows 0 and 2 enabled, row 2 still starts
                // at byte 20.
                for (var i = 0; i < BdtTable.Count; i++)
                    if (BdtTable[i].Enabled)
                    {
                        //BDT ENtry
                        Buffer.BlockCopy(IPAddress.Parse(BdtTable[i].Ip).GetAddressBytes(), 0, bdtByteArray,
                            (i * bdtEntryLen), 4);
                        // Port goes through Convert.ToUInt16 and is byte-reversed like UdpPort,
                        // then is placed right after the IP at offset i*10+4; the mask follows at
                        // i*10+6.
                        Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(Convert.ToUInt16(BdtTable[i].Port))),
                            0, bdtByteArray, (i * bdtEntryLen) + 4, 2);
                        //MASK
                        Buffer.BlockCopy(
                            IPAddress.Parse(BdtTable[i].Mask).GetAddressBytes(),
                            0, bdtByteArray, (i * bdtEntryLen) + 6, 4);
                    }

                //XBLNode BBMD TABLE
                var bdtNode = new XblNode(6, (uint) bdtByteArray.Length, bdtByteArray, false);
                ipNode.Items.Add(bdtNode);
            }

            //ADD SUBNODES TO MAIN NODE AND RETURN ITS
            XBLParser.UpdateNodeLenghtAndData(ref ipNode);
            // Container length is computed only after all leaves, including the optional table,
            // are attached.
            return ipNode;
        }

        /// <summary>
        /// Builds leaf 8 as one flat byte array: for each enabled multi-state entry a count byte
        /// and its encoded texts, then for each enabled binary entry a count byte of 2 followed by
        /// its inactive and active texts. Returns null when both lists are empty.
        /// </summary>
        private XblElement CreateBACLUTsXBLNode()
        {
            // Both lists are replaced by copies sorted by Index, so table order follows Index
            // rather than insertion order, and the sorted order stays on the properties
            // afterwards.
            EnabledMultiStateValues =
                (EnabledMultiStateValues).OrderBy(x => x.Index).ToList();
            EnabledBinaryStateValues =
                (EnabledBinaryStateValues).OrderBy(x => x.Index).ToList();
            // Size starts with one byte per entry for the count bytes; the loops below add text
            // sizes by encoding every text once just to measure it.
            var lutsLen = EnabledMultiStateValues.Count +
                          EnabledBinaryStateValues.Count;

            if (lutsLen == 0)
                return null;

            foreach (var multiState in EnabledMultiStateValues)
                foreach (var stateText in multiState.TextsList)
                    lutsLen += XBLParser.ConvertStringToByteArrayNull(stateText, MAX_LENGTH_STATETEXT,
                        MAX_LENGTH_STATETEXT).Length;

            foreach (var binState in EnabledBinaryStateValues)
            {
                lutsLen += XBLParser.ConvertStringToByteArrayNull(binState.InactiveText, MAX_LENGTH_STATETEXT,
                    MAX_LENGTH_STATETEXT).Length;
                lutsLen += XBLParser.ConvertStringToByteArrayNull(binState.ActiveText, MAX_LENGTH_STATETEXT,
                    MAX_LENGTH_STATETEXT).Length;
            }

            // The buffer is sized from the measurement, and the writing loops encode the same
            // texts in the same order, so bufferIndex finishes exactly at lutsLen.
            var lutsByteArray = new byte[lutsLen];
            var bufferIndex = 0;
            // Count byte is the first byte of BitConverter.GetBytes(ElementsCount), which is the
            // low byte on little-endian hosts.
            foreach (var multiState in EnabledMultiStateValues)
            {
                //Elements total
                var tempByteArray = new[] {BitConverter.GetBytes(multiState.ElementsCount)[0]};
                Buffer.BlockCopy(tempByteArray, 0, lutsByteArray, bufferIndex, 1);
                bufferIndex++;

                foreach (var stateText in multiState.TextsList)
                {
                    tempByteArray = XBLParser.ConvertStringToByteArrayNull(stateText, MAX_LENGTH_STATETEXT,
                        MAX_LENGTH_STATETEXT);
                    Buffer.BlockCopy(tempByteArray, 0, lutsByteArray, bufferIndex, tempByteArray.Length);
                    bufferIndex += tempByteArray.Length;
                }
            }

            // A binary entry always carries exactly two texts, so its count byte is the constant
            // 2, with the inactive text first and the active text second.
            foreach (var binState in EnabledBinaryStateValues)
            {
                //Elements total
                var tempByteArray = new[] {BitConverter.GetBytes(2)[0]};
                Buffer.BlockCopy(tempByteArray, 0, lutsByteArray, bufferIndex, 1);
                bufferIndex++;

                tempByteArray =
                    XBLParser.ConvertStringToByteArrayNull(binState.InactiveText, MAX_LENGTH_STATETEXT,
                        MAX_LENGTH_STATETEXT);
                Buffer.BlockCopy(tempByteArray, 0, lutsByteArray, bufferIndex, tempByteArray.Length);
                bufferIndex += tempByteArray.Length;

                tempByteArray =
                    XBLParser.ConvertStringToByteArrayNull(binState.ActiveText, MAX_LENGTH_STATETEXT,
                        MAX_LENGTH_STATETEXT);
                Buffer.BlockCopy(tempByteArray, 0, lutsByteArray, bufferIndex, tempByteArray.Length);
                bufferIndex += tempByteArray.Length;
            }


            // Leaf with id 8 whose declared length is the whole buffer.
            return new XblNode(8, (uint) lutsByteArray.Length, lutsByteArray, false);
        }

        /// <summary>
        /// Builds leaf 9 from MapTables: per map a count byte, a default-state byte, then four
        /// bytes per value; returns null for an empty list.
        /// </summary>
        private XblElement CreateBACMAPSXBLNode()
        {
            // MapTables is replaced by a copy ordered by Index, so the stored list is reordered as
            // well.
            MapTables = (MapTables).OrderBy(x => x.Index).ToList();
            // Two header bytes per map plus four per element; maps with 3 and 5 elements give 2*2
            // + 4*3 + 4*5 = 36 bytes.
            var mapsListByteLen = MapTables.Count * 2;
            if (MapTables.Count == 0)
                return null;
            // Sizing uses ElementsCount while writing walks Values, so each map's Values must hold
            // exactly ElementsCount items for the buffer to be filled exactly.
            foreach (var map in MapTables)
                mapsListByteLen += 4 * map.ElementsCount;

            var mapsByteArray = new byte[mapsListByteLen];
            var bufferIndex = 0;

            foreach (var map in MapTables)
            {
                // Count and default state each keep only the first byte of BitConverter.GetBytes.
                var tempByteArray = new[] {BitConverter.GetBytes(map.ElementsCount)[0]};
                Buffer.BlockCopy(tempByteArray, 0, mapsByteArray, bufferIndex, 1);
                bufferIndex++;

                tempByteArray = new[] {BitConverter.GetBytes(map.DefaultState)[0]};
                Buffer.BlockCopy(tempByteArray, 0, mapsByteArray, bufferIndex, 1);
                bufferIndex++;

                foreach (var mapValue in map.Values)
                {
                    // Four bytes of each value's BitConverter.GetBytes result are copied without
                    // ReverseBytes, so they stay in host byte order, unlike the port and instance
                    // fields elsewhere in this class.
                    Buffer.BlockCopy(BitConverter.GetBytes(mapValue), 0,
                        mapsByteArray, bufferIndex, 4);
                    bufferIndex += 4;
                }
            }

            return new XblNode(9, (uint) mapsByteArray.Length, mapsByteArray, false);
        }

        /// <summary>
        /// Builds container 6 with MS/TP settings, each stored as a single byte in leaves 1 to 6;
        /// leaves 5 and 6, the PFM and TP timeouts, are attached only on the RT platform.
        /// </summary>
        private XblNode CreateBACNetMSTPXBLNode()
        {
            var mstpNode = new XblNode(6, 0, null, true);

            //MaxMasters
            var maxMasters = new[] {BitConverter.GetBytes(MaxMasters)[0]};
            // Only the first byte of BitConverter.GetBytes is kept for each setting, the low byte
            // on little-endian hosts, so a MaxMasters of 127 is written as 0x7F.
            var maxMastersNode = new XblNode(1, 1, maxMasters, false);

            //MaxInfoFrames
            var maxInfFrames = new[] {BitConverter.GetBytes(MaxInfoFrames)[0]};
            var maxInfFramesNode = new XblNode(2, 1, maxInfFrames, false);

            //BACNet MS/TP MAC address
            var macAddress = new[] {BitConverter.GetBytes(MacAddress)[0]};
            var macAddressNode = new XblNode(3, 1, macAddress, false);

            //BACNet MS/TP Baudrate
            var baudrate = new[] {BitConverter.GetBytes(Baudrate)[0]};
            var baudrateNode = new XblNode(4, 1, baudrate, false);

            //PFM Timeout
            var pfmTimeout = new[] {BitConverter.GetBytes(PfmTimeout)[0]};
            var pfmTimeoutNode = new XblNode(5, 1, pfmTimeout, false);

            //TP Timeout
            var tpTimeout = new[] {BitConverter.GetBytes(TpTimeout)[0]};
            var tpTimeoutNode = new XblNode(6, 1, tpTimeout, false);


            mstpNode.Items.Add(maxMastersNode);
            mstpNode.Items.Add(maxInfFramesNode);
            mstpNode.Items.Add(macAddressNode);
            mstpNode.Items.Add(baudrateNode);
            // Both timeout leaves are always built but attached only when Platform is
            // PlatformGw.RT; on other platforms the container holds four leaves.
            if (Platform == PlatformGw.RT)
            {
                mstpNode.Items.Add(pfmTimeoutNode);
                mstpNode.Items.Add(tpTimeoutNode);
            }


            // Length is summed after the platform check, so it covers either four or six leaves.
            XBLParser.UpdateNodeLenghtAndData(ref mstpNode);

            return mstpNode;
        }
    }
}
