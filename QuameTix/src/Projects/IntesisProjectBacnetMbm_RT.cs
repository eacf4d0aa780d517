/*
 * Joins three pieces into one gateway project: a BACnet server setup (mInternal), a Modbus master
 * setup (mExternal) and an extra Modbus slave (mExtraMBS). It loads and saves them as XML, imports
 * legacy INI and signal files, builds the signals grid, imports Excel rows, edits devices and
 * nodes, and fills the enabled-object tables used before the XBL output is built. Each signal is a
 * pair: the BACnet object and the Modbus object at the same list position, usually with ConfigID
 * equal to that position, and most methods index both lists with one number. Inserts, deletes and
 * reorders must therefore touch both lists. Events from the protocol objects and forms are
 * forwarded to this class's grid and need-save events, and a lazily created mutex makes grid
 * population wait while device and RTU-node edits run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ClosedXML.Excel;
using QuameTix.Common;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB.Internal;
using Internal_BAC = QuameTix.Projects.Internal_BAC;
using Resources = QuameTix.Properties.Resources;

namespace QuameTix.Projects
{
	public partial class IntesisProjectBacnetMbm_RT : IntesisProject
    {
        #region Constants

        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;

        #endregion
        /// <summary>
        /// Extra Modbus slave side. It is created in the constructor and replaced when a saved
        /// project holds an MBS extra node. Its enabled objects are derived from the enabled BACnet
        /// objects only in PreXBLActionsWithExtra.
        /// </summary>
        private InternalMbs mExtraMBS;
        /// <summary>
        /// Set only by InitializeInternalComms, which also hands it to the BACnet form.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        #region MultiThreadingVariables

        /// <summary>
        /// Created on first use by whichever of PopulateSignalsGridView, ModifyDevice, AddDevice,
        /// ModifyRtuNode or AddTCPNode runs first. Rows are then never generated while those
        /// handlers change devices or nodes. A Mutex can be acquired again by the thread that owns
        /// it, so a refresh event raised on the same thread while the mutex is held does not block
        /// when it leads back to PopulateSignalsGridView.
        /// </summary>
        private Mutex updateSignalsMutexBacMbm;

        #endregion

        #region Properties

        /// <summary>
        /// BACnet server side. BacObjects[i] is paired with mExternal.MbmObjects[i] throughout this
        /// class.
        /// </summary>
        public InternalBacNet mInternal { get; set; }

        /// <summary>
        /// Modbus master side. RTU nodes are numbered first and TCP nodes after them, so TCP node k
        /// uses port k + RtuNodes.Count: with two RTU nodes, TCP node 0 is port 2.
        /// </summary>
        public ExternalMbm mExternal { get; set; }
        #endregion
        #region Events

        /// <summary>
        /// Raised with an empty string as sender to ask the host for a full rebuild of the signals
        /// grid.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        /// <summary>
        /// Raised with a CellModificationModel as sender, describing a single cell to refresh.
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;

        /// <summary>
        /// Raised whenever the project has unsaved changes. Most callers pass an empty string as
        /// sender, but form handlers pass the control that changed.
        /// </summary>
        public override event EventHandler UpdateNeedSave;

        /// <summary>
        /// Carries the external protocol's register auto-enumeration notification out to the host.
        /// </summary>
        public override event EventHandler AutoEnumColMainHandler;

        #endregion
        public override AppId ApplicationID => AppId.IBOX_BAC_MBM;
        /// <summary>
        /// Builds the BACnet and Modbus sides and routes their notifications to this class's
        /// events. Both UpdateSignalsGridViewInternal and UpdateSignalsGridView of the BACnet side
        /// go to UpdateSignals, so either one causes a full grid refresh. The BACnet side is set to
        /// the RT platform with descriptions allowed. The Modbus side is built for a BACnet
        /// internal protocol.
        /// </summary>
        public IntesisProjectBacnetMbm_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true):base(_internal, _external, initializeForm)
		{
			mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol; 
            mInternal.UpdateSignalsGridView += UpdateSignals; 
			mInternal.Platform = PlatformGw.RT;

            mExternal = new ExternalMbm(Internal_Protocol.BACNET, initializeForm);
			mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;


            // The extra slave exists from construction on. GetExtraXMLNode, CreateExtraXBLNode and
            // the summary grid can therefore use it even when the saved project had no MBS node.
            mExtraMBS = new InternalMbs(true, initializeForm);
            mInternal.BacDescriptionAllowed = true;
            
			OemCodes.Add(0);
            OemCodes.Add(2);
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
        /// <summary>
        /// A device reporting the "700 Series" platform is accepted at once. Any other device is
        /// judged by CheckBACDescriptionRestriction without the licence test, so only its app id
        /// and version matter. A null device also ends up true, because both branches of that
        /// method require a non-null device.
        /// </summary>
        private bool IsBacDescriptionAllowed(DiscoveredDevice device)
        {
            if (device != null && device.Platform == "700 Series")
            {
                return true;
            }

            return CheckBACDescriptionRestriction(device, out var _);
        }

        public override void ParseInternalProtocol(XmlNode node)
		{
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Only an "MBS" node is read. It replaces the constructor's extra slave with a new one
        /// built with both flags true, then parses the node. "ASCII" and any other ProtocolType
        /// leave the current extra object unchanged. A node without a ProtocolType attribute gives
        /// a null attribute here, and reading .Value then throws NullReferenceException.
        /// </summary>
        public override void ParseExtraProtocol(XmlNode node)
        {
            string protocol = node.Attributes["ProtocolType"].Value.ToString();
            switch (protocol)
            {
                case "MBS":
                    mExtraMBS = new InternalMbs(true, true);
                    mExtraMBS.ParseProtocolXML(node);
                    break;
                case "ASCII":
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The ref parameter is passed on as a plain value. The element returned is whatever the
        /// BACnet side builds on that node.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExtraXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The extra slave is serialised whether or not an extra protocol is selected, because
            // the field always holds an object.
            return  mExtraMBS.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Fills the BACnet settings from the BACNET section of a legacy INI file. Only DevName,
        /// Device, Port and EnableBBMD come from the file; every other setting gets a fixed value,
        /// including Media true and auto naming off. Device and Port go through Convert, so an
        /// empty or non-numeric value throws; that exception is caught, logged and reported as
        /// PARSE_INT_PROTOCOL with false. For a Modbus_TCP source no objects are read here;
        /// ParseExternalProtocolFromV4 creates them.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            try
            {
                mInternal.DeviceName = iniFile.IniReadValue("BACNET", "DevName", "");
                mInternal.Media = true;
                mInternal.AutoBacName = false;
                mInternal.Password = "admin";
                mInternal.DeviceInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Device", ""));
                mInternal.UdpPort = Convert.ToUInt16(iniFile.IniReadValue("BACNET", "Port", ""));
                mInternal.IsForeignDevice = false;
                mInternal.BbmdIP = "1.1.1.1";
                mInternal.RegistrationTTL = 300;
                // Contains("1") treats any value that holds the character 1 as enabled, so both
                // "1" and "10" turn BBMD on and an empty value turns it off.
                mInternal.IsBBMD = iniFile.IniReadValue("BACNET", "EnableBBMD", "").Contains("1");
                mInternal.MaxMasters = 127;
                mInternal.MaxInfoFrames = 1;
                mInternal.MacAddress = 1;
                mInternal.Baudrate = 0;

                mInternal.PfmTimeout = 60;
                mInternal.TpTimeout = 60;

                // Modbus_TCP projects skip this object parse. ParseExternalProtocolFromV4 later
                // calls ParseObjectsFromModbusTCPProject with the TCP node list, which this method
                // does not have.
                if (externalName !="Modbus_TCP")
				{
                    mInternal.ParseBACObjectsFromV4(signalsFile, externalName);
                }
                
			}
			catch (Exception ex)
			{
				error = ProjectErrorV4.PARSE_INT_PROTOCOL;
				SessionLog.WriteError("Error on parse int protocol", ex);
				return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the Modbus master from the legacy INI section named by externalName. Both known
        /// branches first create two empty RTU nodes, which fixes the RTU node count at 2 for all
        /// port arithmetic below. Each device ends with one communication-error pair: a BACnet BI
        /// plus a Modbus object with no read or write function. Any other externalName changes
        /// nothing and still returns true. Exceptions are logged and reported as
        /// PARSE_EXT_PROTOCOL; conversions stays null unless the RTU parse fills it.
        /// </summary>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName,out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            conversions = null;
            error = ProjectErrorV4.OK;
            try
            {
                switch (externalName)
                {
                    case "Modbus_TCP":
                        // Media is set to 1 for the TCP source and to 0 for the serial source
                        // below.
                        mExternal.Media = 1;

                        mExternal.RtuNodes = new List<MbmRtuNode>()
                        {
                            new MbmRtuNode(),
                            new MbmRtuNode()
                        };

                        // Maquinas holds the node count and must be numeric. The MSB_LSB flag is
                        // negated: a stored "1" gives isOrderInvertedTCP false, and "0" gives
                        // true. AddModBus equal to "0" marks addresses that start at zero.
                        int numNodes = Convert.ToInt32(iniFile.IniReadValue("Modbus_TCP", "Maquinas", ""));
                        bool isOrderInvertedTCP =
                            !Convert.ToBoolean(
                                Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("Modbus_TCP", "MSB_LSB", ""))));
                        bool modbusAddressStartFrom0TCP =
                            V4Utils.ExtractV4Value(false, iniFile.IniReadValue("Modbus_TCP", "AddModBus", "")) == "0";

                        // INI keys count from 1 (M1-Port, M2-Port…) while node indexes count from
                        // 0, hence i+1 in every key. The M{n}-Activada flag is true when it
                        // contains "1" and is passed to GetMBMDevicesInNodeV4. A bad IP or port
                        // text throws into the catch below.
                        for (int i = 0; i < numNodes; i++)
                        {
                            MbmTcpNode node = new MbmTcpNode
                            {
                                Index = i,
                                Port = Convert.ToInt32(iniFile.IniReadValue("Modbus_TCP", $"M{i+1}-Port", "")),
                                IPAddress = System.Net.IPAddress.Parse(iniFile.IniReadValue("Modbus_TCP", $"M{i+1}-IP", "")),
                                ContainedDevices =
                                mExternal.GetMBMDevicesInNodeV4(signalsFile, i,
                                    iniFile.IniReadValue("Modbus_TCP", $"M{i+1}-Activada", "").Contains("1")),
                                Description = iniFile.IniReadValue("Modbus_TCP", $"M{i+1}-Nom", "")
                            };

                            // An empty M{n}-Nom gives the default name "Node i", with i counted
                            // from 0.
                            if (node.Description == "")
                            {
                                node.Description = "Node " + i;
                            }
                            mExternal.TcpNodes.Add(node);
                        }

                        // Runs before the loop below. That loop adds a fallback error pair only
                        // for devices that still have no fixed virtual object on their port, so
                        // objects created here can stop a second pair from being added.
                        ParseModbusTCPErrorSignalsV4(signalsFile);

                        foreach (MbmTcpNode node in mExternal.TcpNodes)
                        {
                            foreach (MbmDevice dev in node.ContainedDevices)
                            {
                                // The port of a device in TCP node n is n + RtuNodes.Count, for
                                // example node 1 with two RTU nodes gives port 3. The
                                // Where(...).Count == 0 test asks whether any fixed virtual Modbus
                                // object exists for this device index and port.
                                if (mExternal.MbmObjects.Where(x => x.DeviceIndex == dev.Index && x.Port == node.Index + mExternal.RtuNodes.Count && x.IsFixed && x.IsVirtual).ToList().Count == 0)
                                {
                                    int deviceIdx = dev.Index;
                                    int port = node.Index + mExternal.RtuNodes.Count;
                                    string objectName = mExternal.GetCommErrorObjectName(dev);
                                    // Both id arguments are the current list count on each side.
                                    // The BACnet object and its Modbus partner therefore land at
                                    // the same position as long as both lists had equal length
                                    // before.
                                    mInternal.CreateBacNetObject(objectName, BacnetType.BI, false, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, false,"",-1);
                                    mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, port, deviceIdx, (int)ModbusFunction.NO_FUNCTION, (int)ModbusFunction.NO_FUNCTION,
                                        -1, (int)ModbusFormat.U_INT16_ABCD, 255, -1, 0, -1, true, true, 0);
                                }
                            }
                        }

                        // BACnet objects are read first with the node list, then the Modbus
                        // objects with the byte-order and address-base flags read above. Both come
                        // after the error pairs created so far.
                        mInternal.ParseObjectsFromModbusTCPProject(signalsFile, mExternal.TcpNodes);
                        mExternal.ParseMBM_TCPObjectsFromBACV4(signalsFile,isOrderInvertedTCP,modbusAddressStartFrom0TCP);
                        
                        break;

                    // The serial branch fills only the first RTU node. The second node stays empty
                    // but present, so code that reads RtuNodes[1] still finds it.
                    case "Modbus":
                        mExternal.RtuNodes = new List<MbmRtuNode>()
                        {
                            new MbmRtuNode(),
                            new MbmRtuNode()
                        };
                        mExternal.Media = 0;
                        // The Baudios value goes through ExtractV4Value with the first flag true.
                        // Anything below 1200, including 0, is raised to 1200.
                        var baudRate = Convert.ToInt32(V4Utils.ExtractV4Value(true, iniFile.IniReadValue("Modbus", "Baudios", "")));
                        if (baudRate < 1200)
                        {
                            baudRate = 1200;
                        }

                        mExternal.RtuNodes[0].BaudRate = baudRate;
                        // Paridad 0, 1 and 2 are kept as parity with one stop bit. The value 3
                        // becomes parity 0 with two stop bits. Any other number falls back to
                        // parity 0 and one stop bit. For example, 3 gives Parity 0 and StopBits 2,
                        // and 7 gives Parity 0 and StopBits 1. Data bits are always 8.
                        int parity = Convert.ToInt32(V4Utils.ExtractV4ValueWitDefault(false, iniFile.IniReadValue("Modbus", "Paridad", "0"), ""));
                        switch (parity)
                        {
                            case 0:
                            case 1:
                            case 2:
                                mExternal.RtuNodes[0].Parity = parity;
                                mExternal.RtuNodes[0].StopBits = 1;
                                break;
                            case 3:
                                mExternal.RtuNodes[0].Parity = 0;
                                mExternal.RtuNodes[0].StopBits = 2;
                                break;
                            default:
                                mExternal.RtuNodes[0].Parity = 0;
                                mExternal.RtuNodes[0].StopBits = 1;
                                break;
                        }
                        mExternal.RtuNodes[0].DataBits = 8;

                        bool isOrderInvertedRTU =
                            !Convert.ToBoolean(
                                Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("Modbus", "MSB_LSB", ""))));
                        // Every legacy device goes into RTU node 0 with its 0-based index.
                        // M{n}-Num must be numeric and becomes SlaveIndex. Timeout is fixed at
                        // 1000, and an empty name becomes "Device i".
                        int numDevices = Convert.ToInt32(iniFile.IniReadValue("Modbus", "Maquinas", ""));
                        bool modbusAddressStartFrom0RTU =
                            V4Utils.ExtractV4Value(false, iniFile.IniReadValue("Modbus", "AddModBus", "")) == "0"; 
                        for (int i = 0; i < numDevices; i++)
                        {
                            MbmDevice device = new MbmDevice
                            {
                                NodeIndex = 0,
                                Index = i,
                                Enabled = iniFile.IniReadValue("Modbus", "M" + (i + 1) + "-Activada", "").Contains("1"),
                                SlaveIndex = Convert.ToInt32(iniFile.IniReadValue("Modbus", "M" + (i + 1) + "-Num", "")),
                                Name = iniFile.IniReadValue("Modbus", "M" + (i + 1) + "-Nom", ""),
                                Timeout = 1000,
                                Manufacturer = ""
                            };
                            if (device.Name == "")
                            {
                                device.Name = "Device " + i;
                            }
                            mExternal.RtuNodes[0].ContainedDevices.Add(device);
                        }
                        // This parse is the only place conversions gets a value. The error-pair
                        // check that follows runs after this parse, so it also sees the fixed
                        // virtual objects the parse created.
                        mExternal.ParseMBM_RTUObjectsFromBACV4(signalsFile, isOrderInvertedRTU, modbusAddressStartFrom0RTU, out conversions);
                        // Serial devices all sit on port 0. A device with no fixed virtual object
                        // on that port gets one BACnet BI and one Modbus error object at the
                        // current counts.
                        foreach (MbmDevice dev in mExternal.RtuNodes[0].ContainedDevices)
                        {
                            if (mExternal.MbmObjects.Where(x => x.DeviceIndex == dev.Index && x.Port == 0 && x.IsFixed && x.IsVirtual).ToList().Count == 0)
                            {
                                int deviceIdx = dev.Index;
                                int port = 0;
                                string objectName = mExternal.GetCommErrorObjectName(dev);
                                mInternal.CreateBacNetObject(objectName, BacnetType.BI, false, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, false, "", -1);
                                mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, port, deviceIdx, (int)ModbusFunction.NO_FUNCTION, (int)ModbusFunction.NO_FUNCTION,
                                    -1, (int)ModbusFormat.U_INT16_ABCD, 255, -1, 0, -1, true, true, 0);
                            }
                        }

                        break;

                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                SessionLog.WriteError("Error on parse int protocol", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the tab-separated legacy signals file from its fifth line on and uses only rows
        /// whose fourth column starts with "0". Column 1 is a node number counted from 1, column 7
        /// the object name, column 9 the BACnet type before the first "-", column 10 an optional
        /// device id (empty gives -1) and column 11 a flag holding "1". Each row adds one pair for
        /// every device in TcpNodes[comPort - 1]. A row with fewer than 12 columns or non-numeric
        /// fields throws out to the caller's catch.
        /// </summary>
        private void ParseModbusTCPErrorSignalsV4(string signalsFile)
        {
            string[] file = File.ReadAllLines(signalsFile);
            for (int i = 4; i < file.Length; i++)
            {
                bool skipSignal = false;
                var cels = file[i].Split('\t');
                if (cels[3].StartsWith("0"))
                {/*Is an error signal */
                    var comPort = Convert.ToInt32(cels[1]);
                    // Rows whose node number is not below TcpNodes.Count are skipped. Port and the
                    // other fields are still computed for them first.
                    if (comPort >= mExternal.TcpNodes.Count)
                    {
                        skipSignal = true;
                    }
                    // With two RTU nodes, comPort 1 gives port 2: node number 1 is TcpNodes[0],
                    // whose port is 0 + RtuNodes.Count.
                    var port = comPort + mExternal.RtuNodes.Count - 1;
                    // Only the text before the first "-" is converted, so "3-Something" gives
                    // BacnetType 3. The number is cast to the enum without a range check.
                    var dataType = Convert.ToInt32(cels[9].Split('-')[0]);
                    var deviceId = -1;
                    if (cels[10] != "")
                    {
                        deviceId = Convert.ToInt32(cels[10]);
                    }
                    var isReadOnly = cels[11].Contains("1");

                    if (!skipSignal)
                    {
                        foreach (MbmDevice device in mExternal.TcpNodes[comPort - 1].ContainedDevices)
                        {
                            mInternal.CreateBacNetObject(cels[7], (BacnetType)dataType, isReadOnly, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, deviceId, -1, false, "", -1);
                            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, port, device.Index, 255, 255, 255, (int)ModbusFormat.U_INT16_ABCD, 255, -1, 0, 255, true, true, 0.0f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each discovered conversion, its Conversion is added to mOperations with the "V4_"
        /// prefix unless an equal one is already there; either way conversionIndex comes back. That
        /// index is attached to the BACnet object as not inverted and to the Modbus object as
        /// inverted. Both objects are found by using ConfigID as a list position. A null or empty
        /// list changes nothing, and the method returns true in every case that does not throw.
        /// </summary>
        internal override bool CreateAndAssignV4Conversions(List<ConversionV4> discoveredConversions)
        {
            if (discoveredConversions != null && discoveredConversions.Any())
            {
                foreach (ConversionV4 conversion in discoveredConversions)
                {
                    int conversionIndex = -1;
                    // The out index is cast to short when stored in ConversionId.ConversionIndex,
                    // so it must fit in 16 bits.
                    JalvirixConversion.AddConversionIfNotContained(conversion.Conversion, mOperations, out conversionIndex, "V4_");
                    mInternal.BacObjects[conversion.ConfigID].OperationIDs.Add(new ConversionId { IsInverted = false, ConversionIndex = (short)conversionIndex });
                    mExternal.MbmObjects[conversion.ConfigID].OperationIDs.Add(new ConversionId { IsInverted = true, ConversionIndex = (short)conversionIndex });
                }
                return true;
            }
            return true;
        }

        #region VisualRepresentationMethods

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            return mExtraMBS.CreateInternalXBLNode(out extraNode, out messageError);
        }

        #endregion
        #region XMLParsingMethods

        public override bool ExtraProtocolEnabled()
        {
            return true;
        }
        /// <summary>
        /// Prepares the Enabled collections and their cross-references before building. With the
        /// MBS extra protocol selected, the work is handed to PreXBLActionsWithExtra. Otherwise the
        /// steps run in this order: reset, collect enabled pairs, build conversions, sort the
        /// BACnet objects by ObjectID, fill the ID table, then set ExternalIDs on both sides.
        /// Modbus ExternalIDs are positions in BacObjectIdTable, so FillBacOnbjectAuxTable must run
        /// before them. BACnet ExternalIDs are computed after SortMBMArray so they follow the final
        /// Modbus order. Any exception is logged and gives error_preXBLActions with false.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
			{
                // Only the MBS extra selection takes the link-table path. Any other value of
                // InternalExtraProtocol uses the direct ExternalID path below.
                if (InternalExtraProtocol == InternalExtra_Protocol.MBS)
                {
                    PreXBLActionsWithExtra();
                }
                else
                {
				    InitializeEnabledArrays();

				    // A BACnet object qualifies when it is Active and its Modbus partner, found by
				    // ConfigID rather than by position, belongs to an enabled device. New objects
				    // are built from the originals for the Enabled lists, so ExternalIDs written
				    // below go to the new objects and not to the BacObjects or MbmObjects lists.
				    foreach (BACNetSrvObject bacObject in mInternal.BacObjects.Where(x=> x.Active && mExternal.IsEnabledDevice(mExternal.MbmObjects.Find(y => y.ConfigID == x.ConfigID))))
				    {
					    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(bacObject));
					    if (!bacObject.IsVirtual)
					    {
						    mExternal.EnabledMbmObjects.Add(new MbmObject(mExternal.MbmObjects.Find(x => x.ConfigID == bacObject.ConfigID)));
                            }
					    else
					    {
						    mExternal.EnabledMBMErrorObjects.Add(new MbmObject(mExternal.MbmObjects.Find(x => x.ConfigID == bacObject.ConfigID)));
					    }
                    }

				    CreateConversionsTable();

                    // Sorting by ObjectID comes before FillBacOnbjectAuxTable, and the loop below
                    // uses BacObjectIdTable position i as the value stored in Modbus ExternalID.
                    mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
                    mInternal.FillBacOnbjectAuxTable();

                    // For each table entry that resolves to an object, the Modbus partner with the
                    // same ConfigID gets ExternalID i. The normal list is searched first, then the
                    // error list. Entries with no matching object or partner are skipped.
                    for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                    {
	                    BACNetSrvObject bacObj = mInternal.GetObjectFromIdTable(mInternal.BacObjectIdTable[i]);
	                    if (bacObj != null)
	                    {
		                    if (mExternal.EnabledMbmObjects.Any(x => x.ConfigID == bacObj.ConfigID))
		                    {
			                    mExternal.EnabledMbmObjects.Find(x => x.ConfigID == bacObj.ConfigID).ExternalID = i;
		                    }

		                    else if (mExternal.EnabledMBMErrorObjects.Any(x => x.ConfigID == bacObj.ConfigID))
		                    {
			                    mExternal.EnabledMBMErrorObjects.Find(x => x.ConfigID == bacObj.ConfigID).ExternalID = i;
                            }
	                    }
                    }
                    
				    // Both calls come before the loops below. Those loops read
				    // EnabledRtuNodes.Count and the positions in the sorted EnabledMbmObjects.
				    mExternal.CreateEnabledDevicesList();
				    mExternal.SortMBMArray();

				    // Each BACnet partner gets the id that ConstructMBMExternalID builds from the
				    // Modbus object, its position in EnabledMbmObjects and the enabled RTU node
				    // count. IndexOf is a linear search, so this loop grows with the square of the
				    // number of enabled objects.
				    foreach (MbmObject mbmObject in mExternal.EnabledMbmObjects)
				    {
					    BACNetSrvObject bacObj = mInternal.EnabledBacObjects.Find(x => x.ConfigID == mbmObject.ConfigID);
					    if (bacObj != null)
					    {
                            bacObj.ExternalID = IntesisMb.ConstructMBMExternalID(mbmObject, mExternal.EnabledMbmObjects.IndexOf(mbmObject), mExternal.EnabledRtuNodes.Count);
                        }

				    }
				    // Error objects are numbered by their own position in EnabledMBMErrorObjects.
				    // That numbering is separate from the normal objects, and
				    // ConstructMBMExternalID gets the same RTU node count.
				    foreach (MbmObject mbmObject in mExternal.EnabledMBMErrorObjects)
				    {
					    BACNetSrvObject bacObj = mInternal.EnabledBacObjects.Find(x => x.ConfigID == mbmObject.ConfigID);
					    if (bacObj != null)
					    {
						    bacObj.ExternalID = IntesisMb.ConstructMBMExternalID(mbmObject, mExternal.EnabledMBMErrorObjects.IndexOf(mbmObject), mExternal.EnabledRtuNodes.Count);
					    }

				    }
                    

                    // ProcIdGenerator goes back to 0 before the alarm/fault and state tables are
                    // created, so every run of this method starts from the same value.
                    mInternal.ProcIdGenerator = 0;
				    mInternal.CreateAlarmFaultTables();
				    mInternal.CreateStatesTable();

				    // The poll-record list is always replaced. It is generated with
				    // PollRecordMaxReg and PollRecordMissReg only when poll records are enabled;
				    // otherwise it stays empty.
				    mExternal.EnabledPollRecords = new List<PollRecord>();
                    if (mExternal.PollRecordsEnabled)
                    {
                        mExternal.EnabledPollRecords = mExternal.GenerateAllPollRecords(mExternal.PollRecordMaxReg, mExternal.PollRecordMissReg);
                    }
                }

                return true;

			}
			catch(Exception ex)
			{
                SessionLog.WriteError(ex);
				messageError = Resources.error_preXBLActions;
				return false;
			}
        }

        /// <summary>
        /// Gives every Enabled collection on both sides a new empty list, including ErrorSignals,
        /// TCP and RTU nodes. Each configured RTU node's IdxPollReadSignal is set to -1, so no
        /// polling index from an earlier build is kept.
        /// </summary>
        void InitializeEnabledArrays()
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mInternal.ErrorSignals = new List<BACNetSrvObject>();

            mExternal.EnabledMbmObjects = new List<MbmObject>();
            mExternal.EnabledTCPNodes = new List<MbmTcpNode>();
            mExternal.EnabledRtuNodes = new List<MbmRtuNode>();
            mExternal.EnabledMBMErrorObjects = new List<MbmObject>();

            foreach (MbmRtuNode node in mExternal.RtuNodes)
            {
                node.IdxPollReadSignal = -1;
            }
        }
        /// <summary>
        /// Link-table version of PreXBLActions, used when the MBS extra slave is selected. Each
        /// enabled signal gets three objects: BACnet, Modbus master and extra slave. They are
        /// joined through ProjectLinkTable entries instead of direct ExternalIDs. Objects are
        /// paired by list position i, so BacObjects and MbmObjects must share positions here. The
        /// order of the steps matters because CreateLinkTables replaces every ExternalID with a
        /// link-table index, and all UpdateLinkTable calls after it work on those indexes.
        /// </summary>
        internal void PreXBLActionsWithExtra()
        {
            // A new LinkTable replaces the one from any earlier build, so no entries are left
            // over.
            ProjectLinkTable= new LinkTable();

            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mInternal.ErrorSignals = new List<BACNetSrvObject>();

            mExternal.EnabledMbmObjects = new List<MbmObject>();
            mExternal.EnabledMBMErrorObjects = new List<MbmObject>();
            mExternal.EnabledTCPNodes = new List<MbmTcpNode>();
            mExternal.EnabledRtuNodes = new List<MbmRtuNode>();

            // MbsObjects as well as EnabledMbsObjects are emptied. During this method, extra
            // objects come only from CreateMBSObjectExtra.
            mExtraMBS.MbsObjects = new List<MbsObject>();
            mExtraMBS.EnabledMbsObjects = new List<MbsObject>();


            foreach (MbmRtuNode node in mExternal.EnabledRtuNodes)
            {
                node.IdxPollReadSignal = -1;
            }
            // extraIndex is the running index passed to CreateMBSObjectExtra. It goes up by one
            // per enabled signal, and by one more when FormatExtra is ADD_STATE_TEXT. With
            // ADD_STATE_TEXT, three signals get 0, 2 and 4; otherwise they get 0, 1 and 2.
            int extraIndex = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                // Unlike the plain path, the Modbus partner is taken at position i, not searched
                // by ConfigID. A virtual BACnet object sends its partner to the error list.
                if(mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                {
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]));
                    if (mInternal.BacObjects[i].IsVirtual)
                    {
                        mExternal.EnabledMBMErrorObjects.Add(new MbmObject(mExternal.MbmObjects[i]));
                    }
                    else
                    {
                        mExternal.EnabledMbmObjects.Add(new MbmObject(mExternal.MbmObjects[i]));
                    }
                    // An extra object is created for every enabled signal, virtual or not.
                    // EnabledMbsObjects therefore has exactly as many entries as
                    // EnabledBacObjects, in the same order.
                    mExtraMBS.EnabledMbsObjects.Add(mExtraMBS.CreateMBSObjectExtra(mInternal.BacObjects[i], extraIndex));
                    if (mExtraMBS.FormatExtra == (int)InternalMbs.ExtraDataFormat.ADD_STATE_TEXT)
                    {
                        extraIndex++;
                    }
                    extraIndex++;
                }
            }

            // Built while EnabledBacObjects is still in collection order, so the ConversionIDs
            // copied in the next loop line up with EnabledMbsObjects by index.
            CreateConversionsTable();

            // Index i means the same signal in both lists because neither has been sorted yet.
            // Each extra object takes its BACnet partner's ConversionID, which CreateLinkTables
            // later uses for the extra object's write item.
            for(int i=0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                mExtraMBS.EnabledMbsObjects[i].ConversionID = mInternal.EnabledBacObjects[i].ConversionID;
            }

            // CreateEnabledDevicesList must come before CreateLinkTables, which walks
            // EnabledRtuNodes and EnabledTCPNodes to give device error and polling signals their
            // link items. From here on, ExternalID values on all three sides are read-item
            // indexes. The later loops reach the write item as read index + 1, relying on each
            // write item directly following its read item.
            mExternal.CreateEnabledDevicesList();
            CreateLinkTables();
            // Sorted after the link items exist, so the BACnet read items stay in collection order
            // while the ID table follows ObjectID order.
            mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
            mInternal.FillBacOnbjectAuxTable();

            // BACnet view: for each position i in BacObjectIdTable, the read items of the partners
            // are given i via UpdateLinkTable. For a normal object these are the Modbus object and
            // the extra object. For a virtual object they are the device error signal (or the RTU
            // node's polling signal) and the extra object.
            for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
            {
                BACNetSrvObject bacObj = mInternal.GetObjectFromIdTable(mInternal.BacObjectIdTable[i]);
                if (bacObj != null)
                {
                    // Virtual objects are matched in the error list by ConfigID. A normal object
                    // has no entry there, and a virtual object has no entry in the normal list.
                    if (bacObj.IsVirtual)
                    {
                        int eiError = mExternal.EnabledMBMErrorObjects.FindIndex(x => x.ConfigID == bacObj.ConfigID);
                        // DeviceIndex -1 marks a port-level virtual object, such as the "Slave
                        // Currently Read" pair from ModifyCurrentReadSignal. It has no device, so
                        // its link goes through the RTU node selected by Port and that node's
                        // IdxPollReadSignal.
                        if(mExternal.EnabledMBMErrorObjects[eiError].DeviceIndex != -1)
                        {
                            int portIndex =
                                IntesisMb.GetEnabledDeviceFromObject(mExternal.EnabledMBMErrorObjects[eiError],
                                    mExternal.EnabledRtuNodes, mExternal.EnabledTCPNodes).ErrExternalID;
                            ProjectLinkTable.UpdateLinkTable(portIndex, i);
                        }
                        else
                        {
                            int portIndex = mExternal.EnabledRtuNodes[mExternal.EnabledMBMErrorObjects[eiError].Port]
                                .IdxPollReadSignal;
                            ProjectLinkTable.UpdateLinkTable(portIndex, i);
                        }
                        
                        // eiError is reused for the extra list. The extra object with the same
                        // ConfigID has its read item linked to position i as well.
                        eiError = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == bacObj.ConfigID);
                        int readInsideWriteOutside = mExtraMBS.EnabledMbsObjects[eiError].ExternalID;
                        ProjectLinkTable.UpdateLinkTable(readInsideWriteOutside, i);
                    }
                    else
                    {
                        int ei = mExternal.EnabledMbmObjects.FindIndex(x => x.ConfigID == bacObj.ConfigID);
                        int portIndex = mExternal.EnabledMbmObjects[ei].ExternalID;
                        ProjectLinkTable.UpdateLinkTable(portIndex, i);
                        ei = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == bacObj.ConfigID);
                        portIndex = mExtraMBS.EnabledMbsObjects[ei].ExternalID;
                        ProjectLinkTable.UpdateLinkTable(portIndex, i);
                    }
                }
            }

           
            // Sorting happens after the BACnet view and before the Modbus view. Index i in the
            // next loop is therefore the position in the sorted EnabledMbmObjects.
            mExternal.SortMBMArray();

            // Modbus view: each non-virtual enabled Modbus object's position i is given to its
            // BACnet partner's read item and to the extra object's write item (read index + 1).
            for (int i = 0; i < mExternal.EnabledMbmObjects.Count; i++)
            {
                if (!mExternal.EnabledMbmObjects[i].IsVirtual)
                {
                    int ei = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExternal.EnabledMbmObjects[i].ConfigID);
                    int read = mInternal.EnabledBacObjects[ei].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(read, i);
                    ei = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mExternal.EnabledMbmObjects[i].ConfigID);
                    int readInsideWriteOutside = mExtraMBS.EnabledMbsObjects[ei].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(readInsideWriteOutside+1, i);

                }
            }

            //Creamos la Link Table para asignar el signal inside a los errores de comunicación
            for (int i = 0; i < mExternal.EnabledMBMErrorObjects.Count; i++)
            {
                // Only port-level error objects (DeviceIndex -1) are handled here. Their target is
                // the id ConstructMBMExternalID builds with index -1, not a list position. Both
                // the BACnet read item and the extra write item receive that id.
                if (mExternal.EnabledMBMErrorObjects[i].DeviceIndex == -1)
                {
                    int ei = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExternal.EnabledMBMErrorObjects[i].ConfigID);
                    int read = mInternal.EnabledBacObjects[ei].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(read, IntesisMb.ConstructMBMExternalID(mExternal.EnabledMBMErrorObjects[i], -1, mExternal.EnabledRtuNodes.Count));
                    ei = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mExternal.EnabledMBMErrorObjects[i].ConfigID);
                    int readInsideWriteOutside = mExtraMBS.EnabledMbsObjects[ei].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(readInsideWriteOutside+1, IntesisMb.ConstructMBMExternalID(mExternal.EnabledMBMErrorObjects[i], -1, mExternal.EnabledRtuNodes.Count));
                }
            }


            // Extra-slave view: for each position i, the BACnet partner's write item (read + 1)
            // gets i. So does the Modbus partner's write item: its own for normal objects, or the
            // device error or polling signal's write item (+1) for virtual objects.
            for (int i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                if (mExtraMBS.EnabledMbsObjects[i].IsVirtual)
                {
                    int ei = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    int read = mInternal.EnabledBacObjects[ei].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(read+1, i);
                    ei = mExternal.EnabledMBMErrorObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    if (mExternal.EnabledMBMErrorObjects[ei].DeviceIndex != -1)
                    {
                        int portIndex =
                            IntesisMb.GetEnabledDeviceFromObject(mExternal.EnabledMBMErrorObjects[ei],
                                mExternal.EnabledRtuNodes, mExternal.EnabledTCPNodes).ErrExternalID;
                        ProjectLinkTable.UpdateLinkTable(portIndex+1, i);
                    }
                    else
                    {
                        int portIndex = mExternal.EnabledRtuNodes[mExternal.EnabledMBMErrorObjects[ei].Port]
                            .IdxPollReadSignal;
                        ProjectLinkTable.UpdateLinkTable(portIndex+1, i);
                    }
                }
                else
                {
                    int ei = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    int read = mInternal.EnabledBacObjects[ei].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(read+1, i);
                    ei = mExternal.EnabledMbmObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    int portIndex = mExternal.EnabledMbmObjects[ei].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(portIndex+1, i);
                }

            }


            // Same closing steps as the plain path. Procedure ids restart at 0, alarm/fault and
            // state tables are rebuilt, and poll records are regenerated only when enabled.
            mInternal.ProcIdGenerator = 0;
            mInternal.CreateAlarmFaultTables();
            mInternal.CreateStatesTable();

            mExternal.EnabledPollRecords = new List<PollRecord>();
            if (mExternal.PollRecordsEnabled)
            {
                mExternal.EnabledPollRecords = mExternal.GenerateAllPollRecords(mExternal.PollRecordMaxReg, mExternal.PollRecordMissReg);
            }
        }

        /// <summary>
        /// Clears ProjectLinkTable and creates a read item then a write item for every enabled
        /// BACnet, Modbus and extra object. The same happens for every device error signal in
        /// enabled RTU and TCP nodes and for each enabled polling signal. Each ExternalID is then
        /// replaced with its read item index and UseLinkTables is set. First arguments differ by
        /// side: BACnet read 1 and write 2, Modbus and device reads 0 and writes 2, extra read 0
        /// and write 1. Conversion 255 is used where no ConversionID is passed. Write indexes are
        /// not stored.
        /// </summary>
        private void CreateLinkTables()
        {
            ProjectLinkTable.ClearTable();
            for(int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                mInternal.EnabledBacObjects[i].UseLinkTables = true;
                int read = ProjectLinkTable.CreateNewLinkItem(1, mInternal.EnabledBacObjects[i].ExternalID,
                    mInternal.EnabledBacObjects[i].ConversionID, false);
                int write = ProjectLinkTable.CreateNewLinkItem(2, mInternal.EnabledBacObjects[i].ExternalID,
                    255, true);
                mInternal.EnabledBacObjects[i].ExternalID = read;
            }
            for(int i = 0; i < mExternal.EnabledMbmObjects.Count; i++)
            {
                mExternal.EnabledMbmObjects[i].UseLinkTables = true;
                // Each index is cast to short before it is stored, so indexes above 32767 would
                // wrap to negative values.
                int read = (short)ProjectLinkTable.CreateNewLinkItem(0, 
                    mExternal.EnabledMbmObjects[i].ExternalID, mExternal.EnabledMbmObjects[i].ConversionID, false);
                int write = (short)ProjectLinkTable.CreateNewLinkItem(2, 
                    mExternal.EnabledMbmObjects[i].ExternalID, mExternal.EnabledMbmObjects[i].ConversionID, true);
                mExternal.EnabledMbmObjects[i].ExternalID = (short)read;
            }

            // Device error items are created per contained device of each enabled RTU node, then
            // polling items for nodes with PollEnableReadSignal set. TCP nodes below get device
            // items only.
            foreach (MbmRtuNode node in mExternal.EnabledRtuNodes)
            {
                foreach (MbmDevice device in node.ContainedDevices)
                {
                    device.UseLinkTables = true;

                    int errorRd = (short)ProjectLinkTable.CreateNewLinkItem(0,
                        device.ErrExternalID, 255, false);
                    int errorWr = (short)ProjectLinkTable.CreateNewLinkItem(2,
                        device.ErrExternalID, 255, true);
                    device.ErrExternalID = (short)errorRd;
                }

                // Only nodes with PollEnableReadSignal get polling link items, and only their
                // IdxPollReadSignal is replaced with a read-item index.
                if (node.PollEnableReadSignal)
                {
                    node.UseLinkTablesidxPollReadSignal = true;

                    int rd = (short)ProjectLinkTable.CreateNewLinkItem(0,
                        node.IdxPollReadSignal, 255, false);
                    int wr = (short)ProjectLinkTable.CreateNewLinkItem(2,
                        node.IdxPollReadSignal, 255, true);

                    node.IdxPollReadSignal = (short)rd;
                }
                
            }

            foreach (MbmTcpNode node in mExternal.EnabledTCPNodes)
            {
                foreach (MbmDevice device in node.ContainedDevices)
                {
                    device.UseLinkTables = true;

                    int errorRd = (short)ProjectLinkTable.CreateNewLinkItem(0,
                        device.ErrExternalID, 255, false);

                    int errorWr = (short)ProjectLinkTable.CreateNewLinkItem(2,
                        device.ErrExternalID, 255, true);
                    device.ErrExternalID = (short)errorRd;
                    
                }
            }
            // Extra objects use their ConversionID on the write item and 255 on the read item, the
            // reverse of the Modbus objects, which carry ConversionID on both.
            for (int i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                mExtraMBS.EnabledMbsObjects[i].UseLinkTables = true;
                int read = (short)ProjectLinkTable.CreateNewLinkItem(0,
                    mExtraMBS.EnabledMbsObjects[i].ExternalID, 255, false);
                int write = (short)ProjectLinkTable.CreateNewLinkItem(1,
                    mExtraMBS.EnabledMbsObjects[i].ExternalID, 
                    mExtraMBS.EnabledMbsObjects[i].ConversionID, true);
                mExtraMBS.EnabledMbsObjects[i].ExternalID = (short)read;
            }
        }
        /// <summary>
        /// ActiveConversions and ActiveMappings are replaced with empty lists. Each side then works
        /// with the shared mFilters and mOperations and adds to ActiveConversions, BACnet first.
        /// Exceptions are logged and not rethrown, so callers continue with whatever was added
        /// before the failure.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings= new List<RemapLut>();

                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// After the build, BacObjects goes back to ConfigID order. MbmObjects is not re-sorted
        /// here.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                return true;
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Resources.error_postXBLActions;
                return false;
            }
        }
        /// <summary>
        /// The BACnet check runs first. If it fails, the Modbus check is skipped and the BACnet
        /// message stays in messageError; if only the Modbus check fails, its message is returned.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) &&
                mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Positions 2 and 3 of xblInfo are cast to XblNode for the BACnet and Modbus sides. A
        /// shorter list or another element type throws, is logged, and gives false.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
		{
            try
            {
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
                mExternal.UpdateMBMParametersFromXBL((XblNode)xblInfo[3]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("UpdateProjectParametersFromXBL", ex);
                return false;
            }

            return true;
        }

        #endregion
        /// <summary>
        /// A numeric licence string picks the object limits. -1 gives 3000, and the listed values
        /// 100, 130, 250, 260, 600, 650, 1200 and 3000 give the same number. Any other number falls
        /// to the default of 100, for example "500" gives 100. A non-numeric or empty string gives
        /// 3000. MaxDevices is 254 in every case.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
		{
            // C# takes the default branch only when no case label matches, even though it is
            // written first.
            if (int.TryParse(appLicense, out var license))
            {
                switch (license)
                {
                    default:
                        mInternal.MaxObjects = 100;
                        mExternal.MaxObjects = 100;
                        mExternal.MaxDevices = 254;
                        break;
                    case -1:
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 254;
                        break;
                    case 100:
                        mInternal.MaxObjects = 100;
                        mExternal.MaxObjects = 100;
                        mExternal.MaxDevices = 254;
                        break;
                    case 130:
                        mInternal.MaxObjects = 130;
                        mExternal.MaxObjects = 130;
                        mExternal.MaxDevices = 254;
                        break;
                    case 250:
                        mInternal.MaxObjects = 250;
                        mExternal.MaxObjects = 250;
                        mExternal.MaxDevices = 254;
                        break;
                    case 260:
                        mInternal.MaxObjects = 260;
                        mExternal.MaxObjects = 260;
                        mExternal.MaxDevices = 254;
                        break;
                    case 600:
                        mInternal.MaxObjects = 600;
                        mExternal.MaxObjects = 600;
                        mExternal.MaxDevices = 254;
                        break;
                    case 650:
                        mInternal.MaxObjects = 650;
                        mExternal.MaxObjects = 650;
                        mExternal.MaxDevices = 254;
                        break;
                    case 1200:
                        mInternal.MaxObjects = 1200;
                        mExternal.MaxObjects = 1200;
                        mExternal.MaxDevices = 254;
                        break;
                    case 3000:
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 254;
                        break;
                }
            }
            else
            {
                // Text that is not an integer takes the 3000-object limits, the same as licence
                // -1.
                mInternal.MaxObjects = 3000;
                mExternal.MaxObjects = 3000;
                mExternal.MaxDevices = 254;
            }
		}

        public override int GetMaxLicense()
        {
	        return 3000;
		}

        /// <summary>
        /// Counts Active BACnet objects whose Modbus partner at the same position belongs to an
        /// enabled device, the same test CheckLicense and PreXBLActionsWithExtra use to collect
        /// enabled pairs.
        /// </summary>
        public override int GetActiveSignals()
        {
            int dimmersCounter = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                {
                    dimmersCounter++;
                }
            }
            return dimmersCounter;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }
        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }

        internal static string GetLicenseComment(string appLicense)
        {
            return "-";
        }

        #region EventHandlerMethods
        /// <summary>
        /// Replaces the sender with an empty string, which is the full-refresh form of the grid
        /// event used throughout this class.
        /// </summary>
        void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender must be a CellModificationModel. Any other type throws InvalidCastException
        /// here.
        /// </summary>
        void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel cellMod = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellMod, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }
        #endregion

        /// <summary>
        /// Cell 0 holds the row number counted from 1, so subtracting 1 gives the object position.
        /// This method only ever sets cells read-only, apart from the name column, which it also
        /// unlocks when auto naming is off. Fixed objects lock BACnet type, units and COV
        /// increment. They also lock every Modbus addressing column plus the first column after the
        /// Modbus block.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            int index = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            // With auto naming on, the name is produced by UpdateBacName, so manual edits of the
            // name cell are blocked.
            if (mInternal.AutoBacName)
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            }
            else
            {
	            dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = false; 
            }

            if (mInternal.BacObjects[index].IsFixed)
            {
				dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = true;
				dataGridViewRow.Cells[mInternal.COL_UNITS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_COVINCREMENT].ReadOnly = true;

                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVICE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_READ].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_WRITE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DATALENGTH].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_FORMAT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BYTEORDER].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_ADDRESS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BITLENGHT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;

			}
			// Format texts starting with "4" keep bit and bit-length editable and lock data
			// length. All other formats lock bit and bit-length. The format cell value must not be
			// null, or ToString throws.
			if (!dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_FORMAT].Value.ToString().StartsWith("4"))
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BITLENGHT].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DATALENGTH].ReadOnly = true;
            }

            // The address base column is read-only on every row.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BASE].ReadOnly = true;
			return dataGridViewRow;
		}

        /// <summary>
        /// Builds one row per BACnet object while holding the mutex. Cells are added in order:
        /// BACnet, Modbus, then the conversion text and button, followed by the read-only rules. On
        /// any exception the mutex is released, rows is null, errorMessage carries the exception
        /// text and the result is false. On success the mutex is released before rows is filled.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            if (updateSignalsMutexBacMbm == null)
            {
                updateSignalsMutexBacMbm = new Mutex();
            }
            // Blocks while ModifyDevice, AddDevice, ModifyRtuNode or AddTCPNode hold the mutex on
            // another thread, so rows are never generated from half-changed lists.
            updateSignalsMutexBacMbm.WaitOne();

            List<DataGridViewRow> dataGridViewRow = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    PopulateExtraParameters(ref row, i);
                    CheckThisRowSpecific(row,-1);

                    Color foreGroundColor;
                    // Fore colour marks whether the Modbus partner's device is enabled. It is
                    // applied to every cell of the row.
                    if (!mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                    {
                        foreGroundColor = JalvirixColors.FORE_CELL_DISABLED;
                    }
                    else
                    {
                        foreGroundColor = JalvirixColors.FORE_CELL_ENABLED;
                    }

                    // Virtual rows get the virtual back colour. Other rows get white only when
                    // cell 1 converts to true; otherwise their default style is left alone.
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        if (mInternal.BacObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            cell.Style.BackColor = Color.White;
                        }

                        cell.Style.ForeColor = foreGroundColor;
                    }

                    dataGridViewRow.Add(row);
                            
                    // Called after the row is already in the result list. HideDisabledRows can
                    // therefore hide it without removing it.
                    ApplyRowVisualization(row,i);
                }
            }
            catch (Exception ex)
            {
                // The mutex is released on this path too, before returning, so a failed population
                // does not leave later callers waiting.
                errorMessage = Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);
                rows = null; 
                updateSignalsMutexBacMbm.ReleaseMutex();
                return false;
            }

            updateSignalsMutexBacMbm.ReleaseMutex();

            rows = dataGridViewRow;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Builds rows with the extra slave's cells in place of the conversion cells, without
        /// taking the mutex. An exception is logged, shown in a message box over the first open
        /// form, and gives an empty list.
        /// </summary>
        public override List<DataGridViewRow> PopulateSummaryGridView()
        {
            List<DataGridViewRow> dataGridViewRowSummary = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    mExtraMBS.PopulateExtraRow(ref row, i);

                    // Only rows whose cell count equals the BACnet, Modbus and extra column counts
                    // added together are kept. Rows where PopulateExtraRow added a different
                    // number of cells are left out of the summary.
                    if (row.Cells.Count == mInternal.ColumnsCount + mExternal.ColumnsCount+ mExtraMBS.ColumnsCount)
                    {

                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            if (Convert.ToBoolean(row.Cells[1].Value))
                            {
                                cell.Style.BackColor = Color.White;
                            }
                        }
                        dataGridViewRowSummary.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // Summary rows built before the failure are dropped by the Clear below, so the
                // caller never sees a partial list.
                SessionLog.WriteError(Resources.message_errorDataGrid, ex);
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.message_errorDataGrid + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                dataGridViewRowSummary.Clear();
            }
            return dataGridViewRowSummary;
        }

        /// <summary>
        /// Adds two cells. The first is a text cell with the conversion summary string. The second
        /// is a button cell showing Resources.text_enabled when any filter, operation or MAP index
        /// exists, or "-" otherwise. SaveConversionsFromRow later reads the text cell as the
        /// second-to-last cell of the row, so this must stay the last pair of cells added.
        /// </summary>
        void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell buttonCell;
            DataGridViewTextBoxCell readCell = new DataGridViewTextBoxCell();
            readCell.Value = "";
            buttonCell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    Control c = (Control)o;
                    DataGridViewCell cell = (((DataGridView)c.Parent.Parent).SelectedCells[0]);
                    // The handler does not use the i captured when the cell was created. It reads
                    // the position again from cell 0 of the selected cell's row, since rows can
                    // have moved since then.
                    i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                    // The conversion text cell is taken as the cell immediately left of the
                    // clicked button cell, matching the order in which the two cells are added
                    // below.
                    DataGridViewCell conversionCell = ((DataGridView)c.Parent.Parent).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];
                    ConversionObject conversionObject = new ConversionObject(mInternal.BacObjects[i]);
                    ConversionObject conversionObjectExternal = new ConversionObject(mExternal.MbmObjects[i]);
                    // The dialog edits both objects' filters and operations, and for multistate
                    // objects a MAP table index. The last constructor argument tells it whether
                    // the BACnet object is multistate.
                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations,
                        conversionObject, conversionObjectExternal, Internal_Protocol.BACNET, External_Protocol.MBM,
                        mInternal.MapTables, mInternal.BacObjects[i].MapIndex, JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();

                        // Only a saved dialog changes anything: both objects at i are replaced
                        // with the versions carrying the new conversions.
                        if (frm.SaveResults)
                        {
                            mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i],frm.InternalObject,frm.MAPIndex);
                            mExternal.MbmObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MbmObjects[i], frm.ExternalObject);

                            // The text is rebuilt when either side has a filter or operation, or
                            // when a multistate object got a MAP index other than -1 and 255.
                            // Otherwise the text is cleared and the button shows "-". For example,
                            // a non-multistate object with MAP index 2 and no conversions shows
                            // "-".
                            if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0 ||
                                frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0 ||
                                (frm.MAPIndex != -1 && frm.MAPIndex != 255 && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                            {
                                conversionCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs,
                                    frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs, frm.MAPIndex);
                                e.Text = Resources.text_enabled;
                            }
                            else
                            {
                                conversionCell.Value = "";
                                e.Text = "-";
                            }

                            UpdateNeedSave("", e);
                        }
                    }

                    // The click is marked handled whether or not the dialog was saved.
                    e.Handled = true;

                }
            };
            // When a row is built, any MapIndex other than -1 counts as a conversion. The 255 and
            // multistate tests apply only after the dialog.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0 || mInternal.BacObjects[i].OperationIDs.Count != 0 ||
                mExternal.MbmObjects[i].FilterIDs.Count != 0 || mExternal.MbmObjects[i].OperationIDs.Count != 0 ||
                mInternal.BacObjects[i].MapIndex != -1)
            {
                readCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, 
                    mInternal.BacObjects[i].OperationIDs, mExternal.MbmObjects[i].FilterIDs, 
                    mExternal.MbmObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);
                buttonCell.Value = Resources.text_enabled;
            }
            else
            {
                buttonCell.Value = "-";
            }

            row.Cells.Add(readCell);

            row.Cells.Add(buttonCell);

            // Virtual rows get a read-only conversion button. The summary text is still shown for
            // them.
            if (mInternal.BacObjects[i].IsVirtual)
            {
                buttonCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Splits an edited grid row back into its two sides. The first GetInternalCols().Count
        /// cells go to the BACnet save and the next GetExternalCols().Count cells to the Modbus
        /// save. Each cell is cloned and its value copied, because a cell can belong to only one
        /// row. With 10 BACnet and 12 Modbus columns, cells 0–9 and 10–21 are used. Position comes
        /// from cell 0 minus 1.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            int index = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            //BAC
            for (int x = 0; x < mInternal.GetInternalCols().Count; x++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[x].Clone();
                cell.Value = oldDataRow.Cells[x].Value;
                dataGridViewRow.Cells.Add(cell);
            }
            // The Modbus loop starts where the BACnet loop ended, so both rows are built from one
            // contiguous run of cells.
            mInternal.SaveThisRow(dataGridViewRow, index);

            //MBM
            dataGridViewRow = new DataGridViewRow();
            for (int x = mInternal.GetInternalCols().Count; x < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; x++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[x].Clone();
                cell.Value = oldDataRow.Cells[x].Value;
                dataGridViewRow.Cells.Add(cell);
            }
            mExternal.SaveThisRow(dataGridViewRow, index);

            // Conversions are read last from the row's own conversion cell, which lies beyond both
            // protocol ranges.
            SaveConversionsFromRow(oldDataRow,index);
        }

        /// <summary>
        /// One summary string, the second-to-last cell, is parsed five times. The first flag true
        /// picks the BACnet part and false the Modbus part; the second flag true picks filters and
        /// false operations. The MAP index is read for the BACnet side only. A null cell value
        /// throws at ToString.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.BacObjects[indexCfg].OperationIDs =
                JalvirixConversion.ConvertStringToConversion(true,false, 
                oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            
            mInternal.BacObjects[indexCfg].FilterIDs =
                JalvirixConversion.ConvertStringToConversion(true,true, 
                oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mInternal.BacObjects[indexCfg].MapIndex =
                JalvirixConversion.ConvertStringToMapIndex(oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());


            mExternal.MbmObjects[indexCfg].OperationIDs =
                JalvirixConversion.ConvertStringToConversion(false,false,
                    oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            
            mExternal.MbmObjects[indexCfg].FilterIDs =
                JalvirixConversion.ConvertStringToConversion(false,true,
                    oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
                
            
        }

        /// <summary>
        /// Without a position, or when the list is empty, a default pair is appended with the
        /// current count as id and populated into the returned row. The BACnet object is an
        /// inactive AV with units index 95, LUT 255 and MAP -1. The Modbus object uses port 0, no
        /// device, read function 3, write function 6, data length 16 and one bit.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow row = new DataGridViewRow();

            // An empty list falls through to the append branch even when indexRow is given,
            // because there is no object at indexRow to read a ConfigID from.
            if (indexRow == -1 || mInternal.BacObjects.Count == 0)
            {
                mInternal.CreateBacNetObject("", BacnetType.AV, false, 95, 255, -1, -1, mInternal.BacObjects.Count,
                    mInternal.BacObjects.Count, false, false, -1, -1, false,  "", -1);
                mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, 0, -1, 3, 6, 16, 0, 0, 0, 1, 0, false, false, 0);

                // Both indexes are count − 1 after the two appends. If the lists were equal
                // before, they point to the same new pair.
                mInternal.PopulateRow(ref row, mExternal.MbmObjects.Count - 1);
                mExternal.PopulateRow(ref row, mInternal.BacObjects.Count - 1);
                PopulateExtraParameters(ref row, mInternal.BacObjects.Count - 1);
            }
            else
            {
                // Inserting after indexRow: ids after that position move up by one, and the new
                // pair takes that object's ConfigID + 1. The returned row stays empty, so the
                // caller must refresh the grid itself.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);

                int id = mInternal.BacObjects[indexRow].ConfigID + 1;
                mInternal.CreateBacNetObject("", BacnetType.AV, false, 95, 255, -1, -1, id, id,
                    false, false, -1, -1, false, "",-1);
                mExternal.CreateMBMObject(id, id, 0, -1, 3, 6, 16, 0, 0, 0, 1, 0, false,false,0);
                // Re-sorting by ConfigID moves the new pair from the end of both lists to its
                // place after indexRow, restoring the equality of position and ConfigID.
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
            }

            return row;
        }

        /// <summary>
        /// Does nothing when indexRow is -1. Otherwise ids after indexRow move up by count, and
        /// count default pairs are created with consecutive ConfigIDs right after it; then both
        /// lists are sorted. If the object at indexRow has ConfigID 4 and count is 3, the new ids
        /// are 5, 6 and 7. Unlike CreateNewRow, these Modbus objects start on port -1.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);
                int id = mInternal.BacObjects[indexRow].ConfigID + 1;
                // The id range [id, id + count) fills exactly the gap that IncrementIdxConfig
                // opened.
                for (int i = id; i < id + count; i++)
                {
                    mInternal.CreateBacNetObject("", BacnetType.AV, false, 95, 255, -1, -1, i, i,
                        false, false, -1, -1, false, "", -1);
                    mExternal.CreateMBMObject(i, i, -1, -1, 3, 6, 16, 0, 0, 0, 1, 0, false,false,0);

                }

                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }
        /// <summary>
        /// Removes the same position from both lists and then renumbers ConfigIDs on each side.
        /// Callers that delete several objects go from the highest ConfigID down, so the positions
        /// still to delete are not shifted by earlier removals.
        /// </summary>
        public override void DeleteObject(int index)
        {
	        mInternal.BacObjects.RemoveAt(index);
	        mExternal.MbmObjects.RemoveAt(index); 
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed rows, set for the generated error objects, cannot be deleted from the grid.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
	        return !mInternal.BacObjects[index].IsFixed;
        }

		public override bool IsVirtualRow(int index)
		{
			return mInternal.BacObjects[index].IsVirtual;
		}

        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MbmObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            else
            {
                return JalvirixColors.FORE_CELL_ENABLED;
            }
        }

        /// <summary>
        /// Always moves by a single place and reports one affected row.
        /// </summary>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            MoveRowByOne(index, move);
            return 1;
        }

        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index,move);
            mExternal.MoveRowByOne(index,move);
        }
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure. First, at least one
        /// Active BACnet object must be paired with an enabled device. Then come the BACnet
        /// parameters, the Modbus parameters, the licence, an optional description-length warning
        /// and the per-object checks. firstError is changed only by CheckObjects, and -1 after it
        /// means success. error names the failing stage, and the description warning never makes
        /// the result false.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
	        errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // The Any test uses each Modbus object's ConfigID as a position in BacObjects, so
            // ConfigIDs must be valid positions there.
            if (!mInternal.CheckMinimumObjectEnabled() || !mExternal.CheckMinimumObjectEnabled() || !mExternal.MbmObjects.Any(x =>
                mExternal.IsEnabledDevice(x) &&
                mInternal.BacObjects[x.ConfigID].Active))
            {
                error = ErrorCheckProject.NO_SIGNALS;
	            return false;
            }

            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
				return false;
            }
            if (!mExternal.CheckMBMParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

			// The description limit is checked only when descriptions are allowed and included.
			// Extended descriptions switch to the extended limit, and going over it only sets
			// showWarning with warningMessage.
			if (mInternal.BacDescriptionAllowed && mInternal.IncludeBACDescription)
			{
				int bacDescriptionLimit = mInternal.MAX_BACNAME_DESCRIPTION;
				if (mInternal.HasExtendedBACDescription)
				{
					bacDescriptionLimit = mInternal.MAX_BACNAME_DESCRIPTION_EXTENDED;
				}
				showWarning = !mInternal.CheckBACnetDescriptionLimitation(out warningMessage, bacDescriptionLimit);
			}

			// CheckObjects returns "0" on success, but only firstError decides the outcome here.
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
        #region ExternalMethods

        /// <summary>
        /// Hooks the BACnet form's events to the handlers in this class and embeds it as a child,
        /// not top-level, docked to fill and scrollable. The description and MS/TP timeout options
        /// are turned on.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalBacnet frmInternal = (frmInternalBacnet)GetInternalForm();
            frmInternal.UpdateInfo += UpdateInfoInternal;
            frmInternal.ManageMultistateValues += ManageMultistateValues;
            frmInternal.ManageBinaryValues += ManageBinaryValues;
            frmInternal.ManageNotificationClass += ManageNotificationClass;
            frmInternal.ManageCalendars += ManageCalendars;
            frmInternal.ManageSchedulers += ManageSchedulers;
            frmInternal.ManageTrendLogs += ManageTrendLogs;
            frmInternal.ShowObjectsInfo += ShowObjectsInfo;
            frmInternal.ManageBacDescription += ManageBacDescription;
            frmInternal.ManageMstpTimeouts += ManageMstpTimeouts;
            frmInternal.TopLevel = false;
            frmInternal.AutoScroll = true;
            frmInternal.Dock = DockStyle.Fill;
            frmInternal.SetBacNetDescription(true);
            frmInternal.SetMstpTiemouts(true);
            return frmInternal;
        }

        /// <summary>
        /// Hooks the Modbus form's device, template, node, poll-record and media events to the
        /// handlers in this class and embeds it the same way as the BACnet form.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMBM frm = (frmExternalMBM)GetExternalForm();
            frm.UpdateInfo += UpdateInfoExternal; 
            frm.ModifyDevice += ModifyDevice;
            frm.RemoveDevice += RemoveDevice;
            frm.AddDevice += AddDevice; 
            frm.CloneDevice += CloneDevice;
            frm.AddTemplate += AddTemplate;
            frm.CreateTemplate += CreateTemplate;
            frm.ModifyTCPNode += ModifyTCPNode;
            frm.ModifyRtuNode += ModifyRtuNode;
            frm.DeleteTCPNode += DeleteTCPNode;
            frm.AddTCPNode += AddTCPNode; 
            frm.ManagePollRecords += ManagePollRecords;
            frm.ModifyMedia += ModifyMedia;
            frm.TopLevel = false;
            frm.AutoScroll = true;
            frm.Dock = DockStyle.Fill;
            return frm;
        }

        public override Form GetExternalForm()
        {
            return mExternal.GetMyForm();
        }

        public override Form GetInternalForm()
        {
            return mInternal.GetMyForm();
        }

        #endregion

        #region ExternalMethodsExtraMBS

        /// <summary>
        /// The extra slave's form gets its update and summary handlers, then the option call
        /// receives 1 and the current FormatExtra, so the form opens with the stored format.
        /// </summary>
        public override Form LoadExtraMBSForm()
        {
            frmInternalMBS frmInternal = (frmInternalMBS)GetExtraForm();
            frmInternal.UpdateInfo += UpdateInfoExtraMBS;
            frmInternal.ViewSummary += ViewMBSSummary;
            frmInternal.TopLevel = false;
            frmInternal.AutoScroll = true;
            frmInternal.Dock = DockStyle.Fill;
            frmInternal.ApplyExtraOptions(1, mExtraMBS.FormatExtra);
            return frmInternal;
        }
        
        private Form GetExtraForm()
        {
            return mExtraMBS.GetMyForm();
        }
        #endregion

        /// <summary>
        /// Returns "0" when every Active object passes. Otherwise it returns a resource message and
        /// sets firstError to the ConfigID of the offending object. Duplicate names are checked
        /// first, then duplicate ObjectIDs, then each object's own checks and the input/output
        /// direction rules. An exception is logged and gives warning_generateObjectsColl.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
			List<BACNetSrvObject> objects;
            List<MbmObject> mbmObjects;

            objects = mInternal.BacObjects.Where(x => x.Active).ToList();
            // mbmObjects keeps the Modbus objects whose BACnet partner (ConfigID used as position)
            // is Active. objects[i] and mbmObjects[i] are later treated as partners, which holds
            // when both lists are in matching order.
            mbmObjects = mExternal.MbmObjects.Where(x => mInternal.BacObjects[x.ConfigID].Active).ToList();

            // GroupBy with Skip(1) yields the second and later members of every name group. Names
            // A, B, A give one entry, the second A, and its ConfigID becomes firstError.
            IEnumerable<BACNetSrvObject> listBac = objects.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            if (listBac.Any())
            {
	            // With auto naming, the prefix comes from the device and object type. A repeated
	            // name is reported only when the same name and prefix repeat together.
	            if (mInternal.AutoBacName)
				{
		            // With auto naming, the same name under different prefixes is allowed. Names
		            // "Temp" with prefixes "1_P" and "2_P" pass, while two "Temp" objects with
		            // prefix "1_P" are reported.
		            IEnumerable<BACNetSrvObject> listBacPrefix = objects.GroupBy(s => new { s.Name, s.Prefix }).SelectMany(grp => grp.Skip(1));
                    if (listBacPrefix.Any())
					{
						firstError = listBacPrefix.ElementAt(0).ConfigID;
						return Internal_BAC.Resources.warning_duplicatedBacName;
					}
				}
				else
				{
					firstError = listBac.ElementAt(0).ConfigID;
					return Internal_BAC.Resources.warning_duplicatedBacName;
				}
            }
            // Skip(1).Take(1) keeps one repeat per duplicated ObjectID. ElementAt(0) reports the
            // repeat from the first such group.
            listBac = objects.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            if (listBac.Any())
            {
                firstError = listBac.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;
            }
            try
            {
                // Each object's own BACnet check runs first. Its result replaces "0" only when it
                // fails, and then the method stops.
                for (int i = 0; i < objects.Count; i++)
                {
                    string resultInt = mInternal.CheckProjectObjects(objects[i], ref firstError);
                    if (resultInt != "0")
                    {
                        return resultInt;
                    }

                    // Virtual objects skip the Modbus checks because their partner has no read or
                    // write function.
                    if (!objects[i].IsVirtual)
                    {
                        string resultExt = mExternal.CheckProjectObjects(mbmObjects[i], ref firstError);
                        if (resultExt != "0")
                        {
                            return resultExt;
                        }
                    }
                    // Direction rules: an input object must have a read function and no write
                    // function, and an output object must have a write function and no read
                    // function. The first rule broken sets firstError to the Modbus object's
                    // ConfigID.
                    if (!objects[i].IsVirtual)
                    {
                        if (JalvirixBACnet.ObjectIsInput(objects[i]) && mbmObjects[i].ReadFunc == ModbusFunction.NO_FUNCTION)
                        {
                            firstError = mbmObjects[i].ConfigID;
                            return Internal_BAC.Resources.warning_inputBac_R_lon;
                        }

                        if (JalvirixBACnet.ObjectIsInput(objects[i]) && mbmObjects[i].WriteFunc != ModbusFunction.NO_FUNCTION)
                        {
                            firstError = mbmObjects[i].ConfigID;
                            return Internal_BAC.Resources.warning_inputBac_W_lon;
                        }
                        if (JalvirixBACnet.ObjectIsOutput(objects[i]) && mbmObjects[i].WriteFunc == ModbusFunction.NO_FUNCTION)
                        {
                            firstError = mbmObjects[i].ConfigID;
                            return Internal_BAC.Resources.warning_outputBac_W_lon;
                        }

                        if (JalvirixBACnet.ObjectIsOutput(objects[i]) && mbmObjects[i].ReadFunc != ModbusFunction.NO_FUNCTION)
                        {
                            firstError = mbmObjects[i].ConfigID;
                            return Internal_BAC.Resources.warning_outputBac_R_lon;
                        }
                    }
                }
                return "0";
            }
            catch(Exception ex)
            {
                SessionLog.WriteError("CheckObjects", ex);
                return Internal_BAC.Resources.warning_generateObjectsColl;
            }
        }

        /// <summary>
        /// Fills the Enabled lists with Active pairs of enabled devices so both sides' CheckLicense
        /// calls can inspect them. BACnet entries get ExternalID 0, 1, 2… by order of addition. The
        /// lists are emptied again only on success; after a failed check they keep the entries
        /// added here.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledMbmObjects = new List<MbmObject>();

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                {
                    // The BACnet entry is built from the original with ExternalID set to the
                    // current count. The Modbus entry added next is the list element itself.
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]){ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledMbmObjects.Add(mExternal.MbmObjects[i]);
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
            // Clearing here stops the temporary lists from being mistaken for a prepared build.
            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledMbmObjects.Clear();
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Removes up to two trailing line-break characters, so "\r\n" is fully stripped. Lines
        /// starting with "0" go to the BACnet parser, which can also set optParam; every other line
        /// goes to the Modbus parser. On any exception the line is logged and both id and value
        /// become -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, 
            ref int optParam, ref string stringValue)
        {
	        try
	        {
		        // Each test drops one character. Two tests are needed because a line can end with
		        // both "\r" and "\n".
		        if (line.EndsWith("\n") || line.EndsWith("\r"))
		        {
			        line = line.Substring(0, line.Length - 1);
		        }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                // The leading "0" selects the BACnet side. The Modbus parser never receives such a
                // line.
                if (line.StartsWith("0"))
		        {
			        mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
			        mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
	        }
	        catch (Exception e)
	        {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": " , e);
                id = -1;
		        value = -1;
	        }
        }

        /// <summary>
        /// Column index 2 means the BACnet value column; every other column is treated as the
        /// Modbus side. priority reaches only the BACnet line, and its default "16" is passed
        /// through unchanged. Errors are logged and give an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex , int cfgId, string priority = "16")
        {
            string res = "";
            try
            {
                if (columnIndex == 2)
                {
                    res = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    res = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return res;
            }
            catch (Exception exception)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + exception.Message, 0);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string res = "";
                if (columnIndex == 2)
                {
                    res = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    res = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return res;
            }
            catch (Exception exception)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + exception.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns the BACnet ask line first and the Modbus line second. If either call throws,
        /// both entries come back empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception exception)
            {
                string[] result = {"", ""};
                SessionLog.WriteError("Unable to CreateAskValueLine: " + exception.Message, 0);
                return result;
            }
        }

        #region ExcelMethods
        /// <summary>
        /// Keeps only virtual objects on both sides, renumbers them by their current order, and
        /// then appends the Excel rows. Virtual objects with ConfigIDs 3 and 7 become 0 and 1, and
        /// ExternalID follows ConfigID. Both lists must hold their virtual objects in the same
        /// order for the pairs to stay aligned.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            mInternal.BacObjects = mInternal.BacObjects.Where(x => x.IsVirtual).ToList();
            mExternal.MbmObjects = mExternal.MbmObjects.Where(x => x.IsVirtual).ToList();

            int configId = 0;
            // The BACnet ConfigID is cast to short here, while the Modbus ConfigID below is stored
            // as an int.
            mInternal.BacObjects.ForEach(x => { x.ConfigID=(short)configId; x.ExternalID = x.ConfigID; configId++; });
            configId = 0;
            mExternal.MbmObjects.ForEach(x => { x.ConfigID = configId; x.ExternalID = x.ConfigID; configId++; });

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// Adds each Excel row as a pair and refreshes the grid afterwards. firstError holds the
        /// 1-based number of the row being handled, so after a failure it names the row that threw.
        /// Rows handled before that stay added, and no refresh is raised. After success firstError
        /// equals the row count, or -1 for an empty list.
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;

            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    // Set before the row is processed, so the value at the time of an exception is
                    // that row's number.
                    firstError = i + 1;

                    ManageExcelRowFromDataGridView(excelRows[i]);
                }

                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A "-" in the data-length column marks a row for a device error object. Such a row adds
        /// no Modbus object; it finds the existing virtual object with the same device and port.
        /// That object's BACnet partner then takes the row's Active flag, description, name and
        /// instance. If no such virtual object exists, the row adds nothing. Other rows append one
        /// Modbus and one BACnet object, with the current counts as their ids.
        /// </summary>
        private void ManageExcelRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isDuplicatedMbmObject = false;
            int newMBMObjectIndex = -1;
            // The cell value must not be null, since ToString is called on it directly.
            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DATALENGTH].Value.ToString() == "-")
            {
                isDuplicatedMbmObject = true;
            }
            MbmObject newMBMObject = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount,
                mExternal.MbmObjects.Count, isDuplicatedMbmObject);
            if (!isDuplicatedMbmObject)
            {
                mExternal.MbmObjects.Add(newMBMObject);
            }
            else
            {
                // The device's error object on the same port is taken as the match. Its position
                // is also used as the BACnet index, which relies on both lists sharing positions.
                newMBMObjectIndex = mExternal.MbmObjects.FindIndex(x => x.IsVirtual && x.DeviceIndex == newMBMObject.DeviceIndex && x.Port == newMBMObject.Port);
            }

            BACNetSrvObject newBacObject; 
            // The BACnet object is extracted even for error rows. Its fields are copied below, and
            // the object itself is not added.
            newBacObject = mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.BacObjects.Count, isDuplicatedMbmObject, false);
            if (isDuplicatedMbmObject && newMBMObjectIndex > -1)
            {
                mInternal.BacObjects[newMBMObjectIndex].Active = newBacObject.Active;
                mInternal.BacObjects[newMBMObjectIndex].Description = newBacObject.Description;
                mInternal.BacObjects[newMBMObjectIndex].Name = newBacObject.Name;
                mInternal.BacObjects[newMBMObjectIndex].BacInstance = newBacObject.BacInstance;
            }
            else
            {
                if (!isDuplicatedMbmObject)
                {
                    mInternal.BacObjects.Add(newBacObject);
                }
            }
        }

        /// <summary>
        /// Validates the BACnet cells. Unless that gives ERROR, it then checks the Modbus cells and
        /// then the conversion cells, returning the greater RowValidation value. Cells are cloned
        /// with ReadOnly cleared so the checks treat them as editable. When the Modbus result is
        /// greater than the BACnet one, its own message is kept. Otherwise errorMessage is reset to
        /// the BACnet message, including when the conversion result is returned.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation rValidation;
            DataGridViewRow dataGridViewRow = new DataGridViewRow();

            //Internal
            for (int x = 0; x < mInternal.GetInternalCols().Count; x++)
            {
                DataGridViewCell cell = (DataGridViewCell)row.Cells[x].Clone();
                cell.Value = row.Cells[x].Value;
                dataGridViewRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            int firstError = 0;
            // An ERROR result skips the Modbus and conversion checks entirely and is returned at
            // the end with the BACnet message.
            rValidation = mInternal.CheckThisExcelRow(dataGridViewRow, out errorMessage, out firstError);
            if (rValidation != RowValidation.ERROR)
            {
                string errorMessageInternal = errorMessage;
                dataGridViewRow = new DataGridViewRow();
                int firstErrorExternal;

                //External
                for (int x = mInternal.GetInternalCols().Count; x < (mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count); x++)
                {
                    DataGridViewCell cell = (DataGridViewCell)row.Cells[x].Clone();
                    cell.Value = row.Cells[x].Value;
                    dataGridViewRow.Cells.Add(cell);
                    cell.ReadOnly = false;
                }

                firstErrorExternal = 0;
                RowValidation validationExternal = mExternal.CheckThisExcelRow(dataGridViewRow, out errorMessage, out firstErrorExternal);
                // The Modbus result wins only when it is greater than the BACnet result. The
                // conversion result is then compared with the Modbus result, not with the BACnet
                // one.
                if (validationExternal > rValidation)
                {
                    return validationExternal;
                }
                errorMessage = errorMessageInternal;

                //Conversions
                RowValidation validationConversions = CheckConversionRowIntegrity(row, mInternal.MapTables);
                if (validationConversions > validationExternal)
                {
                    return validationConversions;
                }
            }

            return rValidation;
        }

        #endregion
        #region ExternalProtocolMethods

        /// <summary>
        /// Applies a BACnet form change and raises the grid and need-save events as the BACnet side
        /// reports. When a change needs saving and Media is false, the conflict between MS/TP and
        /// RTU port B is settled before the save flag is raised.
        /// </summary>
        void UpdateInfoInternal(object sender, EventArgs e)
		{
            bool updateNeedSave = false;
            bool updateGridView = false;
            mInternal.UpdateInfoInternal(sender, e, ref updateNeedSave, ref updateGridView);
            if (updateNeedSave)
	        {
	            // Media false is treated as MS/TP here, the case that can clash with devices on
	            // the second RTU node.
	            if (!mInternal.Media)
	            {
	                ManageMstpChangeWithDualRtu(sender);
	            }

                UpdateNeedSave(sender, e);
	        }

            if (updateGridView)
	        {
                UpdateSignalsGridView("", e);
	        }
		}

        /// <summary>
        /// Acts only when the second RTU node has enabled devices, so RtuNodes must hold at least
        /// two nodes. Yes disables RTU port B and keeps MS/TP; any other answer disables MS/TP.
        /// </summary>
        private void ManageMstpChangeWithDualRtu(object sender)
        {
            if (mExternal.RtuNodes[1].ContainedDevices.Any(x => x.Enabled))
            {
                if (MetroFramework.MetroMessageBox.Show(Application.OpenForms[0],
                        Internal_BAC.Resources.warning_mbm_mstpChangeWithDualRtu, "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    mExternal.DisableRtuPortB();
                    return;
                }

                mInternal.DisableMstp();
            }
        }

        /// <summary>
        /// Mirror of ManageMstpChangeWithDualRtu for a change on the Modbus side. It asks only when
        /// Media is false: Yes disables MS/TP, and any other answer disables RTU port B.
        /// </summary>
        private void ManageDualRtuChangeWithMstp()
        {
            if (!mInternal.Media)
            {
                if (MetroFramework.MetroMessageBox.Show(Application.OpenForms[0],
                        Internal_BAC.Resources.warning_mbm_dualRtuChangeWithMstp, "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    mInternal.DisableMstp();
                    return;
                }

                mExternal.DisableRtuPortB();
            }
        }

        /// <summary>
        /// This handler and the five after it pass each BACnet form button straight to the
        /// InternalBacNet method of the same purpose, with no state kept here.
        /// </summary>
        void ManageMultistateValues(object sender, EventArgs e)
        {
            mInternal.ManageMultistateValues();
        }

        void ManageBinaryValues(object sender, EventArgs e)
        {
            mInternal.ManageBinaryValues();
        }

        void ManageNotificationClass(object sender, EventArgs e)
        {
            mInternal.ManageNotificationClass();
        }

        void ManageCalendars(object sender, EventArgs e)
        {
            mInternal.ManageCalendars();
        }

        void ManageSchedulers(object sender, EventArgs e)
        {
            mInternal.ManageSchedules();
        }

        void ManageTrendLogs(object sender, EventArgs e)
        {
            mInternal.ManageTrendLogs();
        }

		void ManageBacDescription(object sender, EventArgs e)
		{
			mInternal.ManageBacDescription();
		}

		void ManageMstpTimeouts(object sender, EventArgs e)
        {
			mInternal.ManageMstpTimeouts();
		}

        /// <summary>
        /// Shows a modal information dialog for the BACnet side, centred on its parent and disposed
        /// when closed.
        /// </summary>
        void ShowObjectsInfo(object sender, EventArgs e)
        {
            using (frmObjectsInfo frm = new frmObjectsInfo(mInternal))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Only need-save is forwarded for Modbus form changes. No grid refresh is raised here,
        /// unlike UpdateInfoInternal.
        /// </summary>
        void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool updateNeedSave = false;
            mExternal.UpdateInfoExternal(sender, e, ref updateNeedSave);
            if (updateNeedSave)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Enabling inserts a "Slave Currently Read" pair at position 0. IncrementIdxConfig(-1, 1)
        /// moves every existing id up by one, the pair takes ConfigID 0, and both lists are
        /// re-sorted. The Modbus object is virtual with DeviceIndex -1 on the given port, and the
        /// link-table build reaches it through that node's IdxPollReadSignal.
        /// </summary>
        void ModifyCurrentReadSignal(bool newStatus, int portIndex)
        {
	        if (newStatus) // Se cambia a habilitado
            {
                int initialIndex = 0;
                int increment = 1;
                mInternal.IncrementIdxConfig(initialIndex - increment, increment);
                mExternal.IncrementIdxConfig(initialIndex - increment, increment);

                mInternal.CreateBacNetObject("Slave Currently Read", BacnetType.AV, false, 95, 255, -1, -1, 0, 0,
                    true, true, -1,-1, false, "", -1);
                mExternal.CreateMBMObject(0, 0, portIndex, -1, -1, -1, -1, -1, 255, -1, 0, -1, true, true, 0);
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
            }
	        else // Se desactiva
            {
                // Every virtual, device-less object on the port is removed, from the highest
                // ConfigID down, so each deletion leaves the positions of the remaining ones
                // valid.
                List<MbmObject> portObjects = mExternal.MbmObjects.Where(x => x.Port == portIndex && x.DeviceIndex == -1 && x.IsVirtual).ToList();
                foreach (MbmObject mbmObject in portObjects.OrderByDescending(o=> o.ConfigID).ToList())
                {
                    DeleteObject(mbmObject.ConfigID);
                }
            }
        }

        /// <summary>
        /// Dispatches on the sending control's Name and stores the value in the extra slave.
        /// Need-save is raised only when the value actually changed, except for cb_dataType, which
        /// always raises it. Baud rate, data bits and stop bits come from the combo text and must
        /// be numeric. The other settings use SelectedIndex or the numeric value. Control names not
        /// listed are ignored.
        /// </summary>
        void UpdateInfoExtraMBS(object sender, EventArgs e)
        {
            Control c = (Control)sender;
            bool isSaveNeeded = false;
            switch (c.Name)
            {
                case "cb_byteOrder":
                    ComboBox byteOrder = ((ComboBox)c);
                    if (mExtraMBS.ByteOrder != byteOrder.SelectedIndex)
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.ByteOrder = Convert.ToInt16(byteOrder.SelectedIndex);
                    break;
                case "cb_media": 
                    ComboBox cb_media = ((ComboBox)c);
                    if (mExtraMBS.Media != cb_media.SelectedIndex)
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.Media = Convert.ToInt16(cb_media.SelectedIndex);
                    break;
                case "cb_conType": 
                    ComboBox cb_conType = ((ComboBox)c);
                    if (mExtraMBS.ConnectionType != cb_conType.SelectedIndex)
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.ConnectionType = Convert.ToInt16(cb_conType.SelectedIndex);
                    break;
                case "cb_baudrate": 
                    ComboBox cb_baudrate = ((ComboBox)c);
                    // The text is converted twice, once for the comparison and once for the
                    // assignment. Empty or non-numeric text throws FormatException on the first
                    // one.
                    if (mExtraMBS.BaudRate != Convert.ToInt32(cb_baudrate.Text))
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.BaudRate = Convert.ToInt32(cb_baudrate.Text);
                    break;
                case "cb_dataBits": 
                    ComboBox cb_dataBits = ((ComboBox)c);
                    if (mExtraMBS.DataBits != Convert.ToInt32(cb_dataBits.Text))
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.DataBits = Convert.ToInt32(cb_dataBits.Text);
                    break;
                case "cb_parity": 
                    ComboBox cb_parity = ((ComboBox)c);
                    if (mExtraMBS.Parity != cb_parity.SelectedIndex)
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.Parity = Convert.ToInt32(cb_parity.SelectedIndex);
                    break;
                case "cb_stopBits": 
                    ComboBox cb_stopBits = ((ComboBox)c);
                    if (mExtraMBS.StopBits != Convert.ToInt32(cb_stopBits.Text))
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.StopBits = Convert.ToInt32(cb_stopBits.Text);
                    break;
                // Presets for data bits, stop bits and parity by index: 0 → 8/1/0, 1 → 8/1/2, 2 →
                // 8/1/1, 3 → 8/2/0. Any other index keeps the current values but still marks the
                // project as changed.
                case "cb_dataType": 
                    ComboBox cb_dataType = ((ComboBox)c);
                    if (cb_dataType.SelectedIndex == 0)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 0;
                    }
                    else if (cb_dataType.SelectedIndex == 1)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 2;
                    }
                    else if (cb_dataType.SelectedIndex == 2)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 1;
                    }
                    else if (cb_dataType.SelectedIndex == 3)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 2;
                        mExtraMBS.Parity = 0;
                    }
                    // Set without comparing, so choosing the same preset again still raises
                    // need-save.
                    isSaveNeeded = true;
                    break;
                case "nb_slaveNumber": 
                    NumericUpDown nb_slaveNumber = ((NumericUpDown)c);
                    if (mExtraMBS.SlaveNumber != (int)nb_slaveNumber.Value)
                    {
                        isSaveNeeded = true;
                    }
	                mExtraMBS.SlaveNumber = (int)nb_slaveNumber.Value;
                    break;
                case "nb_tcpPort": 
                    NumericUpDown nb_tcpPort = ((NumericUpDown)c);
                    if (mExtraMBS.TcpPort != (int)nb_tcpPort.Value)
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.TcpPort = (int)nb_tcpPort.Value;
                    break;
                case "nb_keepAlive": 
                    NumericUpDown nb_keepAlive = ((NumericUpDown)c);
                    if (mExtraMBS.KeepAlive != (int)nb_keepAlive.Value)
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.KeepAlive = (int)nb_keepAlive.Value;
                    break;
                case "rb_updateCOV":
                    RadioButton cb_updateCOV = (RadioButton)sender;
                    if (mExtraMBS.IsUpdateCOV != cb_updateCOV.Checked)
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.IsUpdateCOV = cb_updateCOV.Checked;
                    break;
                case "cb_analogFormat":
                    ComboBox cb_ExtraDataFormatBinaries = (ComboBox)c;
                    if (mExtraMBS.FormatExtra != cb_ExtraDataFormatBinaries.SelectedIndex)
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.FormatExtra = cb_ExtraDataFormatBinaries.SelectedIndex;
                    break; 
                case "cb_baseRegister": 
                    ComboBox cb_baseRegister = ((ComboBox)c);
                    if (mExtraMBS.RegisterBase != (ModbusBase)cb_baseRegister.SelectedIndex)
                    {
                        isSaveNeeded = true;
                    }
                    mExtraMBS.RegisterBase = (ModbusBase)cb_baseRegister.SelectedIndex;
                    break;
            }
            if (isSaveNeeded)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Requires a passing CheckProject; on failure the message names object number firstError +
        /// 1 and the summary is not opened. PreXBLActions then rebuilds the Enabled lists, and a
        /// failure there is only logged. The summary dialog opens with this project.
        /// </summary>
        void ViewMBSSummary(object sender, EventArgs e)
        {
            int firstError = -1;
            bool showWarning; ErrorCheckProject eCheck;
            string warningProjectMessage, errorMessage;
            if (!CheckProject(ref firstError, false,
                out eCheck, out errorMessage, out showWarning, out warningProjectMessage))
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.message_projectNOK + " " + 
                                                            errorMessage + ". " +
                                                                            Resources.message_CheckObject + " " + 
                                                                            (firstError + 1).ToString(), "", 
                    MessageBoxButtons.OK , MessageBoxIcon.Asterisk);
                return;
            }
            // Runs after the check so the summary is built from enabled objects of a valid
            // project.
            if (!PreXBLActions(out errorMessage))
            {
                SessionLog.WriteError(errorMessage);
            }
            using (frmExtraSummary frm = new frmExtraSummary(this))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Applies a device change while holding the mutex. When the change is reported as a
        /// modification and the second RTU node has enabled devices, the MS/TP conflict is settled
        /// before need-save and refresh.
        /// </summary>
        void ModifyDevice(object sender, EventArgs e)
        {
	        if (updateSignalsMutexBacMbm == null)
	        {
		        updateSignalsMutexBacMbm = new Mutex();
	        }

	        updateSignalsMutexBacMbm.WaitOne();

            // Args[0] of the MyEventArgs tells whether anything changed. A different EventArgs
            // type throws InvalidCastException here.
            bool isModified = (bool)((MyEventArgs)e).Args[0];
    
            mExternal.ModifyDevice(sender);

            if (isModified)
            {
                // Tested after the device change, so a device just enabled on the second RTU node
                // triggers the MS/TP question.
                if (mExternal.RtuNodes[1].ContainedDevices.Any(x => x.Enabled))
                {
                    ManageDualRtuChangeWithMstp();
                }
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }

			updateSignalsMutexBacMbm.ReleaseMutex();
		}

        /// <summary>
        /// Adds a device and its communication-error pair while holding the mutex. A NodeIndex
        /// below RtuNodes.Count selects an RTU node. A larger NodeIndex selects TcpNodes[NodeIndex
        /// − RtuNodes.Count], so with two RTU nodes NodeIndex 3 is TcpNodes[1]. The error pair is
        /// created even when isModified is false; only the refresh events depend on it.
        /// </summary>
        void AddDevice(object sender, EventArgs e)
        {
	        if (updateSignalsMutexBacMbm == null)
	        {
		        updateSignalsMutexBacMbm = new Mutex();
	        }

	        updateSignalsMutexBacMbm.WaitOne();

            MbmDevice newDevice = new MbmDevice((MbmDevice) sender);
	        bool isModified = (bool)((MyEventArgs) e).Args[0];
	        // NodeIndex is used directly as the Modbus port of the error object below, keeping RTU
	        // and TCP ports in one numbering.
	        if (newDevice.NodeIndex < mExternal.RtuNodes.Count)//RTU
            {
                mExternal.RtuNodes[newDevice.NodeIndex].ContainedDevices.Add(newDevice);
            }
			else//TCP
			{
                mExternal.TcpNodes[newDevice.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(newDevice);
            }

			int nodeIndex = newDevice.NodeIndex;
			int nodeDevice = newDevice.Index;
			string objectName = mExternal.GetCommErrorObjectName(newDevice);
			// Both sides use the current counts as ids, so the pair sits at the same new position
			// in each list.
			mInternal.CreateBacNetObject(objectName, BacnetType.BI, false, -1, -1, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, false,"",-1);
			mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, nodeIndex, nodeDevice, (int)ModbusFunction.NO_FUNCTION, (int)ModbusFunction.NO_FUNCTION,
				-1, (int)ModbusFormat.U_INT16_ABCD, 255, -1, 0, -1, true, true, 0);
			if (isModified)
			{
				UpdateNeedSave("", e);
				UpdateSignalsGridView("", e);
			}

			updateSignalsMutexBacMbm.ReleaseMutex();

		}

        /// <summary>
        /// Adds the new device and its error pair as AddDevice does, without the mutex. It then
        /// copies every non-virtual signal of the source device onto the new device. Source signals
        /// are matched by device Index and port, where port equals the source NodeIndex. Each copy
        /// gets ids equal to the list count at that moment.
        /// </summary>
        void CloneDevice(object sender, EventArgs e)
        {
            MbmDevice newDevice = new MbmDevice((MbmDevice) sender);
            MyEventArgs a = (MyEventArgs) e;
            bool isModified = (bool) a.Args[0];
            MbmDevice cloneDevice = new MbmDevice((MbmDevice) a.Args[1]);
            if (newDevice.NodeIndex < mExternal.RtuNodes.Count)//RTU
            {
                mExternal.RtuNodes[newDevice.NodeIndex].ContainedDevices.Add(newDevice);
            }
            else//TCP
            {
                mExternal.TcpNodes[newDevice.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(newDevice);
            }
            int nodeIndex = newDevice.NodeIndex;
            int nodeDevice = newDevice.Index;
            string objectName = mExternal.GetCommErrorObjectName(newDevice);
            mInternal.CreateBacNetObject(objectName, BacnetType.BI, true, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, false, "",-1);
            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, nodeIndex, nodeDevice, (int) ModbusFunction.NO_FUNCTION, 
                (int) ModbusFunction.NO_FUNCTION,-1, (int) ModbusFormat.U_INT16_ABCD, 255, -1, 0, -1, true, true, 0);

            // Cloning signals
            List<MbmObject> cloneObjects = mExternal.MbmObjects.Where(x =>
                x.DeviceIndex == cloneDevice.Index && x.Port == cloneDevice.NodeIndex && !x.IsVirtual).ToList();
            // The source BACnet object is found by using the Modbus ConfigID as a position in
            // BacObjects.
            foreach (var cloneObject in cloneObjects)
            {
                // Name, type, Active flag, units, LUT, MAP and notification class come from the
                // source. The new object has no description or instance set in this call.
                BACNetSrvObject newBacObject = new BACNetSrvObject(mInternal.BacObjects[cloneObject.ConfigID]);
                int newId = mInternal.BacObjects.Count;

                mInternal.CreateBacNetObject(newBacObject.Name, newBacObject.TypeIndex, newBacObject.Active,
                    newBacObject.BacUnits.Index, newBacObject.LutIndex, newBacObject.MapIndex,
                    newBacObject.NcConfig.NotificationIndex, newId, newId, false, false,-1,-1, false, "", -1);

                // The new last entry is rebuilt and replaced so the source's filter and operation
                // lists can be assigned, since CreateBacNetObject is called here without them. The
                // Modbus object below gets the same treatment.
                BACNetSrvObject tempObj = new BACNetSrvObject(mInternal.BacObjects[mInternal.BacObjects.Count - 1]);
                tempObj.FilterIDs = newBacObject.FilterIDs;
                tempObj.OperationIDs = newBacObject.OperationIDs;
                mInternal.BacObjects[mInternal.BacObjects.Count - 1] = tempObj; 

                mExternal.CreateMBMObject(newId, newId, nodeIndex, nodeDevice,(int)cloneObject.ReadFunc, 
                    (int)cloneObject.WriteFunc, cloneObject.DataLength, (int)cloneObject.Format, cloneObject.ByteOrder,
                    cloneObject.Bit, cloneObject.NumOfBits, cloneObject.Address, false, false, 0.0f);

                MbmObject tempMbmObj = new MbmObject(mExternal.MbmObjects[mExternal.MbmObjects.Count - 1]);
                tempMbmObj.FilterIDs = cloneObject.FilterIDs;
                tempMbmObj.OperationIDs = cloneObject.OperationIDs;
                mExternal.MbmObjects[mExternal.MbmObjects.Count - 1] = tempMbmObj; 
            }

            if (isModified)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

		/// <summary>
		/// Adds the device from Args[0] with an error pair, then merges the template's filters,
		/// operations, state tables and MAP tables into the project. After that it creates one pair
		/// per template object that is Active, or per object when ImportDisabled is set. Template
		/// lists are read by position, so BACObjects[i] must belong with MBMObjects[i]. Both events
		/// are null-checked before being raised.
		/// </summary>
		public override void AddTemplate(object sender, EventArgs e)
		{
			ModbusTemplate template = (ModbusTemplate)sender;
            MbmDevice mbmDevice = new MbmDevice((MbmDevice)((MyEventArgs)e).Args[0]);

            if (mbmDevice.NodeIndex < mExternal.RtuNodes.Count)//RTU
            {
	            mExternal.RtuNodes[mbmDevice.NodeIndex].ContainedDevices.Add(mbmDevice);
            }
            else//TCP
            {
	            mExternal.TcpNodes[mbmDevice.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(mbmDevice);
            }
            int nodeIndex = mbmDevice.NodeIndex;
            int nodeDevice = mbmDevice.Index;
            string objectName = mExternal.GetCommErrorObjectName(mbmDevice);
            mInternal.CreateBacNetObject(objectName, BacnetType.BI, true, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, false,"",-1);
            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, nodeIndex, nodeDevice, (int)ModbusFunction.NO_FUNCTION, (int)ModbusFunction.NO_FUNCTION,
                -1, (int)ModbusFormat.U_INT16_ABCD, 255, -1, 0, -1, true, true, 0);
			List<MbmObject> tempMBMObjects = template.MBMObjects;
			List<BACNetSrvObject> tempBacObjects = template.BACObjects;

            // The merges come first so that indexes in the template objects already point into the
            // project's own tables when those objects are copied below.
            AddTemplateConversionsToProject(template, tempMBMObjects, tempBacObjects);

            AddBACStatesToProject(template, tempMBMObjects, tempBacObjects);

            // The loop runs over MBMObjects.Count, so BACObjects must be at least as long. Each
            // new pair takes the current BACnet count as its id on both sides.
            for (int i = 0; i < tempMBMObjects.Count; i++)
            {
                int id = mInternal.BacObjects.Count;
                // Inactive template objects are dropped unless ImportDisabled is set; when they
                // are imported they keep their inactive flag.
                if (tempBacObjects[i].Active || template.ImportDisabled)
                {
                    mInternal.CreateBacNetObject(tempBacObjects[i].Name, tempBacObjects[i].TypeIndex, tempBacObjects[i].Active,
                        tempBacObjects[i].BacUnits.Index, tempBacObjects[i].LutIndex, tempBacObjects[i].MapIndex,
                        tempBacObjects[i].NcConfig.NotificationIndex, id, id, false, false, -1, -1, false, tempBacObjects[i].Description, -1);

                    BACNetSrvObject tempObj = new BACNetSrvObject(mInternal.BacObjects[mInternal.BacObjects.Count - 1]);
                    tempObj.FilterIDs = tempBacObjects[i].FilterIDs;
                    tempObj.OperationIDs = tempBacObjects[i].OperationIDs;
                    mInternal.BacObjects[mInternal.BacObjects.Count - 1] = tempObj;

                    mExternal.CreateMBMObject(id, id, nodeIndex, nodeDevice, (int)tempMBMObjects[i].ReadFunc,
                        (int)tempMBMObjects[i].WriteFunc, tempMBMObjects[i].DataLength, (int)tempMBMObjects[i].Format,
                        tempMBMObjects[i].ByteOrder, tempMBMObjects[i].Bit, tempMBMObjects[i].NumOfBits, tempMBMObjects[i].Address, false, false, 0);

                    MbmObject tempMbmObj = new MbmObject(mExternal.MbmObjects[mExternal.MbmObjects.Count - 1]);
                    tempMbmObj.FilterIDs = tempMBMObjects[i].FilterIDs;
                    tempMbmObj.OperationIDs = tempMBMObjects[i].OperationIDs;
                    mExternal.MbmObjects[mExternal.MbmObjects.Count - 1] = tempMbmObj;
                }
            }
            // Unlike the other device handlers, both events are checked for subscribers before
            // being raised.
            if (UpdateNeedSave != null)
			{
                UpdateNeedSave("", e);
			}

            if (UpdateSignalsGridView != null)
			{
                UpdateSignalsGridView("", e);
			}
        }

		/// <summary>
		/// Exports the given device as a template only when the signal presence check and
		/// CheckObjects both pass. A successful export shows a confirmation; a failed
		/// GenerateTemplate shows nothing. On failure the matching message is shown.
		/// </summary>
		private void CreateTemplate(object sender, EventArgs e)
		{
            MbmDevice enabledDevice = new MbmDevice((MbmDevice)sender);
            ErrorCheckProject error = ErrorCheckProject.NO_ERROR;
            int firstError = -1;

            ModbusTemplate mod = new ModbusTemplate();
            // The same signal presence test as CheckProject is used, but the parameter, licence
            // and description checks are skipped.
            if (!mInternal.CheckMinimumObjectEnabled() || !mExternal.CheckMinimumObjectEnabled() || !mExternal.MbmObjects.Any(x =>
				mExternal.IsEnabledDevice(x) &&
				mInternal.BacObjects[x.ConfigID].Active))
			{
				error = ErrorCheckProject.NO_SIGNALS;
			}
			// CheckObjects always runs. When both checks fail, error ends as SIGNAL, so the object
			// message is shown instead of the no-signals message.
			string errorMessage = CheckObjects(ref firstError);
			if (firstError != -1)
			{
				error = ErrorCheckProject.SIGNAL;
			}
			if (error == ErrorCheckProject.NO_ERROR)
			{
				if (mod.GenerateTemplate(enabledDevice, mInternal.BacObjects.ToList(), mExternal.MbmObjects.ToList(), mFilters.ToList(), mOperations.ToList(),
                    mInternal.BinaryStateValues, mInternal.MultiStateValues, mInternal.MapTables))
                {
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], QuameTix.Protocols.MB.External.Resources.export_template_success, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }

			switch (error)
            {
                case ErrorCheckProject.NO_SIGNALS:
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.message_projectNOK + " " + Resources.message_projectNoSignals + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                case ErrorCheckProject.SIGNAL:
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.message_projectNOK + " " + errorMessage + ". " + Resources.message_CheckObject + " " + (firstError + 1).ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
            }
        }

        /// <summary>
        /// For each template filter, an equal project filter is reused or the template filter is
        /// appended. The update helpers then change template index i to project index tableIndex in
        /// both object lists. Operations are processed the same way afterwards. The objectsEffected
        /// lists are shared by all iterations of one pass and cleared between the filter and
        /// operation passes, so their contents never carry from filters into operations.
        /// </summary>
        private void AddTemplateConversionsToProject(ModbusTemplate template, List<MbmObject> tempMBMObjects,
            List<BACNetSrvObject> tempBacObjects)
        {
            List<int> objectsEffected = new List<int>();
            List<int> mbmObjectsEffected = new List<int>();
            // Template index i and project index tableIndex usually differ. A template filter 0
            // that equals project filter 4 makes objects using filter 0 point to 4.
            for (int i = 0; i < template.Filters.Count; i++)
            {
                int tableIndex = -1;
                if (JalvirixConversion.ConversionContained(template.Filters[i], mFilters, out tableIndex))
                {
                    JalvirixBACnet.UpdateConversionIdxObjects(i, tableIndex, tempBacObjects, objectsEffected,
                        true);
                    IntesisMb.UpdateConversionIdxObjects(i, tableIndex, tempMBMObjects, mbmObjectsEffected,
                        true);
                }
                else
                {
                    mFilters.Add(template.Filters[i]);
                    tableIndex = mFilters.Count - 1;
                    JalvirixBACnet.UpdateConversionIdxObjects(i, tableIndex, tempBacObjects, objectsEffected,
                        true);
                    IntesisMb.UpdateConversionIdxObjects(i, tableIndex, tempMBMObjects,
                        mbmObjectsEffected, true);
                }

            }

            // Cleared so the operation pass starts with empty tracking lists, since operation
            // indexes are a separate numbering from filter indexes.
            objectsEffected.Clear();
            mbmObjectsEffected.Clear();
            for (int i = 0; i < template.Operations.Count; i++)
            {
                int tableIndex = -1;
                if (JalvirixConversion.ConversionContained(template.Operations[i], mOperations, out tableIndex))
                {
                    JalvirixBACnet.UpdateConversionIdxObjects(i, tableIndex, tempBacObjects, objectsEffected,
                        false);
                    IntesisMb.UpdateConversionIdxObjects(i, tableIndex, tempMBMObjects, mbmObjectsEffected,
                        false);
                }
                else
                {
                    mOperations.Add(template.Operations[i]);
                    tableIndex = mOperations.Count - 1;
                    JalvirixBACnet.UpdateConversionIdxObjects(i, tableIndex, tempBacObjects, objectsEffected,
                        false);
                    IntesisMb.UpdateConversionIdxObjects(i, tableIndex, tempMBMObjects,
                        mbmObjectsEffected, false);
                }
            }
        }

        /// <summary>
        /// Merges binary state tables, multistate tables and MAP tables. Each one either reuses an
        /// equal project entry or appends a new one, then the template objects are remapped to the
        /// project index. Appended binary and multistate entries get Index equal to their new
        /// position, while MAP tables are appended as they are. Each of the three passes uses a
        /// fresh tracking list.
        /// </summary>
        private void AddBACStatesToProject(ModbusTemplate template, List<MbmObject> tempMBMObjects, List<BACNetSrvObject> tempBacObjects)
        {
            List<int> objectsEffected = new List<int>();
            for (int i = 0; i < template.BinaryStates.Count; i++)
            {
                int indexLUT = 0;
                // The last two flags pick the table kind for UpdateStateIndexObject: true,false
                // for binary states, false,false for multistate states and false,true for MAP
                // tables.
                if (JalvirixBACnet.LUTContained(template.BinaryStates[i], mInternal.BinaryStateValues, out indexLUT))
                {
                    JalvirixBACnet.UpdateStateIndexObject(i, indexLUT, tempBacObjects, objectsEffected, true, false);
                }
                else
                {
                    // Index is set to the count before the Add, which equals the position the
                    // entry is about to take.
                    mInternal.BinaryStateValues.Add(new BinaryStatesConfigObject(template.BinaryStates[i])
                    {
                        Index = mInternal.BinaryStateValues.Count
                    });
                    indexLUT = mInternal.BinaryStateValues.Count - 1;
                    JalvirixBACnet.UpdateStateIndexObject(i, indexLUT, tempBacObjects, objectsEffected, true, false);
                }
            }

            objectsEffected = new List<int>();
            for (int i = 0; i < template.MultistateStates.Count; i++)
            {
                int indexLUT = 0;
                if (JalvirixBACnet.LUTContained(template.MultistateStates[i], mInternal.MultiStateValues, out indexLUT))
                {
                    JalvirixBACnet.UpdateStateIndexObject(i, indexLUT, tempBacObjects, objectsEffected, false, false);
                }
                else
                {
                    mInternal.MultiStateValues.Add(new MultiStatesConfigObject(template.MultistateStates[i])
                    {
                        Index = mInternal.MultiStateValues.Count
                    });
                    indexLUT = mInternal.MultiStateValues.Count - 1;
                    JalvirixBACnet.UpdateStateIndexObject(i, indexLUT, tempBacObjects, objectsEffected, false, false);
                }
            }

            objectsEffected = new List<int>();
            // MAP lookups start indexLUT at -1 instead of 0. The out parameter is assigned by
            // LUTContained either way.
            for (int i = 0; i < template.MAPTable.Count; i++)
            {
                int indexLUT = -1;
                if (JalvirixBACnet.LUTContained(template.MAPTable[i], mInternal.MapTables, out indexLUT))
                {
                    JalvirixBACnet.UpdateStateIndexObject(i, indexLUT, tempBacObjects, objectsEffected, false, true);
                }
                else
                {
                    mInternal.MapTables.Add(template.MAPTable[i]);
                    indexLUT = mInternal.MapTables.Count - 1;
                    JalvirixBACnet.UpdateStateIndexObject(i, indexLUT, tempBacObjects, objectsEffected, false, true);
                }
            }
            objectsEffected.Clear();
        }

        /// <summary>
        /// Deletes the device's virtual objects, removes the device, and then walks every Modbus
        /// object. Objects still tied to the removed device lose their device and port (both -1).
        /// Objects on the same port with a higher device index move down by one, so removing device
        /// 1 on port 0 turns device 2 into device 1. Each entry is replaced by a rebuilt object
        /// with the new values.
        /// </summary>
        void RemoveDevice(object sender, EventArgs e)
        {
            MbmDevice deletedDevice = new MbmDevice((MbmDevice) sender);
            bool isModified = (bool) ((MyEventArgs) e).Args[0];
            // Sorted from the highest ConfigID down, so each DeleteObject leaves the positions of
            // the remaining ones unchanged.
            var virtualObjects = mExternal.MbmObjects.Where(x =>
                x.IsVirtual && x.DeviceIndex == deletedDevice.Index && x.Port == deletedDevice.NodeIndex).OrderByDescending(o => o.ConfigID).ToList();
            foreach (MbmObject mbmObject in virtualObjects)
            {
                DeleteObject(mbmObject.ConfigID);
            }

            // Runs after the error objects are gone and before the renumbering loop below.
            mExternal.DeleteDevice(deletedDevice);
            
            // RESETING THE ASSOCIATED LIST OF VIRTUAL OBJECTS
            for(int j = 0; j < mExternal.MbmObjects.Count; j++)
            {
                // A new object is built, changed and written back at j, even when it is not
                // changed.
                MbmObject mbmObj = new MbmObject(mExternal.MbmObjects[j]);
                if(mbmObj.DeviceIndex != -1)
                {
                    if (mbmObj.Port == deletedDevice.NodeIndex && mbmObj.DeviceIndex == deletedDevice.Index)
                    { 
                        mbmObj.DeviceIndex = -1;
                        mbmObj.Port = -1; 
                    }
                    else if (mbmObj.Port == deletedDevice.NodeIndex && mbmObj.DeviceIndex > deletedDevice.Index)
                    {
                        mbmObj.DeviceIndex--;
                    }
                }

                mExternal.MbmObjects[j] = mbmObj;
            }

            if (isModified)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Replaces the TCP node list with copies of the sent nodes, each given a new list holding
        /// the same device entries. No objects are created or removed here, so devices missing from
        /// the new nodes keep their signals.
        /// </summary>
        void ModifyTCPNode(object sender, EventArgs e)
        {
            List<MbmTcpNode> TCPNodes = (List<MbmTcpNode>) sender;
            mExternal.TcpNodes.Clear();
            foreach (MbmTcpNode newNode in TCPNodes)
            {
                MbmTcpNode node = new MbmTcpNode(newNode);
                node.ContainedDevices = new List<MbmDevice>(newNode.ContainedDevices.ToList());
                mExternal.TcpNodes.Add(node);
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// While holding the mutex, released in finally, it stores each node's old
        /// PollEnableReadSignal and replaces the RTU node list with copies. For every node whose
        /// flag changed, it creates or removes the "Slave Currently Read" pair. Old flags are
        /// looked up by the new node's position, so the sent list must not be longer than the old
        /// one.
        /// </summary>
        void ModifyRtuNode(object sender, EventArgs e)
        {
	        if (updateSignalsMutexBacMbm == null)
	        {
		        updateSignalsMutexBacMbm = new Mutex();
	        }

	        updateSignalsMutexBacMbm.WaitOne();
	        try
	        {
		        List<MbmRtuNode> RTUNodes = (List<MbmRtuNode>) sender;
                // The old flags must be saved before Clear, because the node objects are replaced
                // and the old values would be lost.
                List<bool> initialReadSignalConfig = new List<bool>();
                foreach (var rtuNode in mExternal.RtuNodes)
                {
	                initialReadSignalConfig.Add(rtuNode.PollEnableReadSignal);
                }
                mExternal.RtuNodes.Clear();
		        foreach (MbmRtuNode newNode in RTUNodes)
		        {
			        MbmRtuNode node = new MbmRtuNode(newNode);
			        node.ContainedDevices = new List<MbmDevice>(newNode.ContainedDevices.ToList());
			        mExternal.RtuNodes.Add(node);

	                // IndexOf on the sent list gives the node's position, which is also the port
	                // passed to ModifyCurrentReadSignal.
	                if (newNode.PollEnableReadSignal != initialReadSignalConfig[RTUNodes.IndexOf(newNode)])
	                {
						ModifyCurrentReadSignal(newNode.PollEnableReadSignal, RTUNodes.IndexOf(newNode));

					}
		        }

		        UpdateNeedSave("", e);
		        UpdateSignalsGridView("", e);
	        }
	        finally
	        {
		        updateSignalsMutexBacMbm.ReleaseMutex();
	        }

        }

		/// <summary>
		/// TCP ports are numbered after the RTU ports, so node k is port k + RtuNodes.Count. That
		/// node's error objects are deleted from the highest ConfigID down before the remaining
		/// nodes are renumbered.
		/// </summary>
		void DeleteTCPNode(object sender, EventArgs e)
        {
            // The node is removed before its objects, so UpdateTCPNodesAfterDelete sees the
            // shortened list. The port test below uses RtuNodes.Count, which does not change here.
            int indexDeleted = (int) sender;
            mExternal.TcpNodes.RemoveAt(indexDeleted);
            // The query is turned into a list first because DeleteObject changes MbmObjects, and
            // changing a List while enumerating it throws InvalidOperationException.
            foreach (MbmObject mbmObject in mExternal.MbmObjects.Where(x =>
                x.IsVirtual && x.Port == indexDeleted + mExternal.RtuNodes.Count).ToList().OrderByDescending(o => o.ConfigID)
                .ToList())
            {
                DeleteObject(mbmObject.ConfigID);
            }

            mExternal.UpdateTCPNodesAfterDelete(indexDeleted);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Appends a copy of the sent node while holding the mutex. The refresh events are raised
        /// while the mutex is still held.
        /// </summary>
        void AddTCPNode(object sender, EventArgs e)
        {
	        if (updateSignalsMutexBacMbm == null)
	        {
				updateSignalsMutexBacMbm = new Mutex();
			}

	        updateSignalsMutexBacMbm.WaitOne();
            MbmTcpNode newNode = new MbmTcpNode((MbmTcpNode) sender);
            // The new node starts with no devices, whatever the sent node contained.
            newNode.ContainedDevices = new List<MbmDevice>();
            mExternal.TcpNodes.Add(newNode);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
            updateSignalsMutexBacMbm.ReleaseMutex();
		}

        /// <summary>
        /// sender carries the new media as a boxed int. It is stored on the Modbus side and
        /// followed by need-save and a grid refresh.
        /// </summary>
        void ModifyMedia(object sender, EventArgs e)
        {
            int media = (int) sender;
            mExternal.Media = media;
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Requires a passing CheckProject and shows a message by failure kind: no signals, a bad
        /// object (named as firstError + 1), or any other stage. PreXBLActions then rebuilds the
        /// Enabled lists and poll records before the dialog opens with the Modbus side, and a
        /// failure there is only logged. OK stores the form's max data and missing registers.
        /// </summary>
        void ManagePollRecords(object sender, EventArgs e)
        {
            int firstError = -1;
            bool showWarning; ErrorCheckProject eCheck;
            string warningProjectMessage, errorMessage;
            if (!CheckProject(ref firstError,false,
                out eCheck, out errorMessage, out showWarning, out warningProjectMessage))
            {
                switch (eCheck)
                {
                    case ErrorCheckProject.NO_SIGNALS:
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.message_projectNOK + " " + Resources.message_projectNoSignals + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    case ErrorCheckProject.SIGNAL:
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.message_projectNOK + " " + errorMessage + ". " + Resources.message_CheckObject + " " + (firstError + 1).ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    default:
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.message_projectNOK + " " + errorMessage + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                }
            }
            // Poll records are regenerated here with the current limits, so the form starts from
            // the stored configuration.
            if (!PreXBLActions(out errorMessage))
            {
                SessionLog.WriteError(errorMessage);
            }
            using (frmPollRecords frm = new frmPollRecords(mExternal))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    mExternal.PollRecordMaxReg = frm.max_data;
                    mExternal.PollRecordMissReg = frm.missing_registers;
                }
            }
            // Raised after the dialog closes, even when it was cancelled.
            UpdateNeedSave("", e); 
            UpdateSignalsGridView("", e);
        }

        #endregion

        #region LoadConfigOptions
        /// <summary>
        /// BACnet columns come first. The Modbus side receives the BACnet column count as its start
        /// index, so its visible columns are reported in grid positions.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
	        List<int> result = new List<int>();
            int startIndex = 0;
            mInternal.GetVisibleColumns(result, startIndex);
            startIndex += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(result, startIndex);
            return result;
        }

		/// <summary>
		/// Conversion column headers are added only when conversions are enabled. Otherwise the
		/// result is empty.
		/// </summary>
		public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
	        List<DataGridViewColumn> result = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
	            result.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return result;
		}

        public override List<DataGridViewColumn> GetExtraColumnHeaders()
        {
            return mExtraMBS.GetExtraCols();
        }

		public override void LoadInternalConfigOptions(Control _form)
        {
	        mInternal.LoadFormOptions((Form)_form);
		}

        /// <summary>
        /// The communication object is kept in _mComm and passed to the BACnet form's
        /// InitializeComms.
        /// </summary>
        public override void InitializeInternalComms(SelroTor.V6CommObject commObject, Control frmInternal)
        {
            frmInternalBacnet form = (frmInternalBacnet)frmInternal;
            _mComm = commObject;
            form.InitializeComms(_mComm);
        }

		public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMBM frm = (frmExternalMBM)_form;
	        mExternal.LoadFormOptions(frm);
        }

        #region ExtraConfigParameters
        public override void LoadExtraConfigOptions(Control _formInternal)
        {
            frmInternalMBS frmInternal = (frmInternalMBS)_formInternal;
            mExtraMBS.LoadFormOptions(frmInternal);
        }

        public override string GetExtraTabName()
        {
            return "MBS";
        }
        #endregion

        #endregion

        #region SignalsTabUtils_Handlers

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Subscribes the auto-naming and register auto-enumeration handlers. It also sets the
        /// auto-name checkbox to the stored setting before returning the control.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            #region AutoNamingMethods

            stuControl.AutoBacNameEnabledChanged += UpdateAutoBacName;
	        stuControl.AutoEnumBacInstance += AutoEnumBacInstance;
	        stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;

            #endregion
            #region RegisterAutoEnumeration

            stuControl.AutoEnumRegister += AutoEnumRegister;

            #endregion
            return stuControl;
        }

        /// <summary>
        /// This method will be called after the last column of the row has been changed to modified the rows. If a
        /// troughoutthe Tab change more than one row, the object will concate the messages reurned after each execution
        /// </summary>
        /// <param name="changeMessage">Differences descriptions, if there is any</param>
        /// <param name="control"> Signals Tab Utils control </param>
        /// <returns>Returns true if some row has been changed</returns>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";

            if (mInternal.AutoBacName)
            {
	            UpdateBacName();
			}

			// Trend logs are updated only when some exist. When they report a change, the method
			// returns at once, so schedules are not updated in the same call.
			if (mInternal.TrendLogs.Count > 0 && mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
            {
                changeMessage = QuameTix.Protocols.BAC.Internal.Resources.message_trendLogsModified;
                return true;
            }

			// Reached only when trend logs reported no change. A schedule change then gives its
			// own message and true.
			if (mInternal.Schedules.Count > 0 && mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
            {
                changeMessage = QuameTix.Protocols.BAC.Internal.Resources.message_schedulesModified;
                return true;
            }
			return false;
        }

        /// <summary>
        /// A change in the Modbus format column asks for bit and bit-length to be re-enabled, since
        /// CheckThisRowSpecific may have locked them for the previous format. Every other column
        /// asks for nothing.
        /// </summary>
        internal override bool RequireEnableColumns(int columnIndex, out List<int> colsToEnable)
        {
            colsToEnable = new List<int>();
            if (columnIndex == mInternal.ColumnsCount + mExternal.COL_FORMAT)
            {
                colsToEnable.Add(mInternal.ColumnsCount + mExternal.COL_BIT);
                colsToEnable.Add(mInternal.ColumnsCount + mExternal.COL_BITLENGHT);
                return true;
            }
            return false;
        }
        #region AutoNamingMethods

        /// <summary>
        /// The sender must be the auto-name CheckBox. Turning it on regenerates every name with
        /// device numbers; turning it off calls the BACnet side with false. Need-save is raised
        /// either way.
        /// </summary>
        public void UpdateAutoBacName(object sender, EventArgs e)
		{
			CheckBox cb = (CheckBox)sender;
			mInternal.AutoBacName = cb.Checked;
			if (cb.Checked )
			{
				UpdateBacName();
			}
			else
			{
				mInternal.UpdateBacName(false);
			}
			UpdateNeedSave(sender, e);
		}

		/// <summary>
		/// For each BACnet object, builds a prefix from its Modbus partner's slave number (skipped
		/// when that is "-") and from GetPrefixFromObject. Name and prefix are then cut to
		/// MAX_BACNAME_LEN together. Slave "5" and object prefix "P" give prefix "5_P". The rebuilt
		/// object replaces the original, and a read-only cell update with prefix + name goes to the
		/// grid.
		/// </summary>
		private void UpdateBacName()
	    {
			for (int i = 0; i < mInternal.BacObjects.Count; i++)
			{
				BACNetSrvObject bacNetObject = new BACNetSrvObject(mInternal.BacObjects[i]);

				// Partners are taken by position, so BacObjects and MbmObjects must have the same
				// length here.
				string modbusNum = mExternal.MbmObjects[i].GetDeviceSlaveNum(mExternal.RtuNodes, mExternal.TcpNodes);
				if (modbusNum != "-")
				{
					bacNetObject.Prefix = modbusNum + "_" + mInternal.GetPrefixFromObject(bacNetObject);
				}
				else
				{
					bacNetObject.Prefix = mInternal.GetPrefixFromObject(bacNetObject);
				}
				// Truncation happens after the prefix is set so the combined length is limited,
				// not the bare name.
				bacNetObject.Name = JalvirixBACnet.TruncateNameAndPrefix(mInternal.MAX_BACNAME_LEN, bacNetObject);
				CellModificationModel cellModModel = new CellModificationModel();
				cellModModel.ColIndex = mInternal.COL_BACNAME;
				cellModModel.ObjIndex = bacNetObject.ConfigID;
				cellModModel.NewValue = bacNetObject.Prefix + bacNetObject.Name;
				cellModModel.ReadOnly = true;

				mInternal.BacObjects[i] = bacNetObject;
				UpdateThisSignalGridView(cellModModel, new EventArgs());
			}
			
		}

		/// <summary>
		/// The sender is an AutoEnumStruct carrying the start value and increment. Numbering is
		/// done by the BACnet side, and need-save is raised afterwards.
		/// </summary>
		public void AutoEnumBacInstance(object sender, EventArgs e)
	    {
		    AutoEnumStruct autoBuff = (AutoEnumStruct) sender;
		    mInternal.AutoEnumBACInstance(autoBuff.StartIndex, autoBuff.Increment);
		    UpdateNeedSave(sender, e);
	    }

        #endregion

        #region RegisterAutoEnumeration

        /// <summary>
        /// Args[0] holds the selected grid cells. The BACnet column count is passed so the Modbus
        /// side can turn grid columns into its own columns. Need-save is raised only when
        /// AutoEnumRegisters reports success.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct autoBuff = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCellCollection = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mExternal.AutoEnumRegisters(autoBuff.StartIndex, autoBuff.Increment, selectedCellCollection,
                mInternal.ColumnsCount))
            {
                return;
            }
			UpdateNeedSave(sender, e);
		}
        #endregion
        /// <summary>
        /// Swaps the numbers of two rows during a move. The value in cell 0 and in the first Modbus
        /// cell (index ColumnsCount) moves between the moved row and the previous row, so both
        /// sides' number columns follow the swap.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int configId = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = configId.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = configId.ToString();
        }

        /// <summary>
        /// Columns in the BACnet range use the BACnet rule, columns in the Modbus range use the
        /// Modbus rule, and any column beyond both allows multi-change.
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
		        result = mExternal.CheckColumnMultiselect(columnIndex);
	        }

	        return result;
        }

        public override bool IsEnabledObject(int objectId)
        {
	        if (mExternal.IsEnabledDevice(mExternal.MbmObjects[objectId]))
	        {
		        return true;
	        }

	        return false;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
	        //Distributed checks
	        if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex,
		        !mInternal.BacObjects[rowIndex].IsVirtual, JalvirixBACnet.ObjectIsAnalog(mInternal.BacObjects[rowIndex])))
	        {
		        return false; 
            }
	        // The Modbus check receives the column relative to the start of the Modbus block,
	        // together with the binary and bit-field state of that row's Modbus object.
	        if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount, 
		        IntesisMb.ObjectIsBinary(mExternal.MbmObjects[rowIndex]), IntesisMb.ObjectIsBitField(mExternal.MbmObjects[rowIndex])))
	        {
		        return false; 
	        }
	        // The conversion multi-change check applies only to column indexes greater than the
	        // BACnet and Modbus column counts added together, and needs both sides to allow it.
	        if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count && !CheckConversionMultiAllowed(firstRowIndex, rowIndex))
	        {
		        return false;
            }

            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
	        return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) &&
	               mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        public override InternalProtocol GetInternalProtocol()
        {
	        return mInternal;
        }

        /// <summary>
        /// The new IP and DHCP flag are passed to the BBMD settings, and the method reports true in
        /// every case.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }
        #endregion

	    public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
	        try
	        {
                Version versionOld = new Version(connectedDevice.AppVersion);
                switch (JalvirixLicense.GetCompIdFromAppName(connectedDevice.AppName))
                {
                    case AppId.IBOX_BAC_MBM:
                        Version v1011 = new Version("1.0.11.0");
                        if (versionOld < v1011)
                        {
                            return false;
                        }
                        break;
                    case AppId.IBOX_BACIP_MBM:
                    case AppId.IBOX_BAC_MBM_2S:
                    default:
                        return true;
                }

                return true;
            }
	        catch (Exception e)
	        {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + e.Message, 0);
                return true;
            }
        }

        /// <summary>
        /// The column range picks the side. The Modbus side receives the column relative to its
        /// first column, and any column beyond both ranges is accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
	        errorMessage = "";
	        RowValidation rValidation;
            if (colIndex < mInternal.ColumnsCount)
	        {
		        return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rValidation);
	        }
	        else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
	        {
		        return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rValidation);
	        }

            return true;
        }

        /// <summary>
        /// Returns true when the object's device index differs from the one at lastIndex, so a
        /// border is drawn between device groups. objIndex equal to the list count gives false.
        /// Other out-of-range indexes throw, are logged and also give false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
	        try
	        {
		        if (objIndex == mExternal.MbmObjects.Count)
		        {
			        return false;
		        }

		        if (mExternal.MbmObjects[objIndex].DeviceIndex != mExternal.MbmObjects[lastIndex].DeviceIndex)
		        {
			        return true; 
		        }

		        return false;
	        }
	        catch (Exception ex)
	        {
		        SessionLog.WriteError("IncludeTableBorder", ex);
		        return false;
	        }
        }

        #region SignalsTabUtilsMethods

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        #endregion

        /// <summary>
        /// Returns true with a message for configurations this method treats as limited. For a
        /// connected device reporting AppId 34, that means enabled devices on the second RTU node
        /// or Media false. For any project, it means an RTU node on PhysicalPort 1 with enabled
        /// devices while Media is false. RtuNodes must hold at least two nodes for the first test.
        /// </summary>
        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            if (connectedDevice != null && connectedDevice.IsConnected && Convert.ToInt32(connectedDevice.AppId) == 34)
            {
                if (mExternal.RtuNodes[1].ContainedDevices.Any(x => x.Enabled) || !mInternal.Media)
                {
                    message = Resources.message_low_bacip_media;
                    return true;
                }
            }
            if (connectedDevice != null && connectedDevice.IsConnected && Convert.ToInt32(connectedDevice.AppId) == 34)
            {
                if (mExternal.RtuNodes[1].ContainedDevices.Any(x => x.Enabled) || !mInternal.Media)
                {
                    message = Resources.message_low_bacip_media;
                    return true;
                }
            }
            // This test runs even with no device connected, so it also applies to offline
            // projects.
            if (mExternal.RtuNodes.Any(x => (x.PhysicalPort == 1 && x.ContainedDevices.Any(y => y.Enabled))) && !mInternal.Media)
            {
	            message = Internal_BAC.Resources.warning_mbm_rtuPortsConfig;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the BACnet side adds its own worksheets to the workbook.
        /// </summary>
        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            mInternal.GetExcelSheet(_workBookClosed);
        }

        /// <summary>
        /// With HideDisabledRows, a row is shown only when its Modbus device is enabled and its
        /// BACnet object is Active. Otherwise every row is made visible again.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.MbmObjects[objCfgId]) &&
                              mInternal.BacObjects[objCfgId].Active;
                return;
            }
            row.Visible = true;
        }

        /// <summary>
        /// The Modbus check runs first, and the BACnet check runs only when it passes.
        /// </summary>
        public override bool CheckPropertiesV4()
        {
            return mExternal.CheckPropertiesV4() && mInternal.CheckPropertiesV4();
        }

        public override void InitializeComponentsToValidate()
        {
            mExternal.InitializeComponentsToValidate();
        }

        public override void FinalizeComponentsToValidate()
        {
            mExternal.FinalizeComponentsToValidate();
        }

        /// <summary>
        /// Checks the cross-links left by PreXBLActions. Every enabled BACnet object needs a Modbus
        /// partner, normal or error, and ExternalID must equal the id built from that partner.
        /// Every normal enabled Modbus object needs a BACnet partner, and ExternalID must equal the
        /// partner's position in BacObjectIdTable. Objects with UseLinkTables pass without the
        /// comparison. The first mismatch or missing partner gives false.
        /// </summary>
        public override bool CheckEnabledObjectsCollections()
        {
            if(!mInternal.CheckEnabledObjectsCollection() || !mExternal.CheckEnabledObjectsCollection())
            {
                return false;
            }
            foreach(var x in mInternal.EnabledBacObjects)
            {
                MbmObject mObj = GetEquivalentMbmObject(x.ConfigID, out int mi);
                if (mObj != null)
                {
                    // For error partners, mi is -1, so the expected id is built with index -1.
                    if (x.ExternalID == IntesisMb.ConstructMBMExternalID(mObj, mi, mExternal.EnabledRtuNodes.Count) || x.UseLinkTables)
                    {
                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            foreach(MbmObject mbmObj in mExternal.EnabledMbmObjects)
            {
                BACNetSrvObject bacNetObj = GetEquivalentBacObject(mbmObj.ConfigID, out int bnid);
                if (bacNetObj != null)
                {
                    // bnid is the partner's position in BacObjectIdTable, the value PreXBLActions
                    // stores in Modbus ExternalID.
                    if (mbmObj.ExternalID == bnid || mbmObj.UseLinkTables)
                    {
                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Searches the normal enabled list first, giving its position, then the error list, giving
        /// -1. It returns null with -1 when neither list holds the ConfigID.
        /// </summary>
        public MbmObject GetEquivalentMbmObject(int configId, out int signalIndex)
        {
            signalIndex = -1;
            MbmObject mObj;
            if (mExternal.EnabledMbmObjects.Any(x => x.ConfigID == configId))
            {
                mObj = mExternal.EnabledMbmObjects.Find(x => x.ConfigID == configId);
                signalIndex = mExternal.EnabledMbmObjects.IndexOf(mObj);
                return mObj;
            }
            else if (mExternal.EnabledMBMErrorObjects.Any(x => x.ConfigID == configId))
            {
                mObj = mExternal.EnabledMBMErrorObjects.Find(x => x.ConfigID == configId);
                signalIndex = -1;
                return mObj;
            }
            return null;
        }
        /// <summary>
        /// signalIndex is the position of the object's ObjectID in BacObjectIdTable, or -1 when the
        /// object or its table entry is missing.
        /// </summary>
        public BACNetSrvObject GetEquivalentBacObject(int configId, out int signalIndex)
        {
            BACNetSrvObject obj;
            signalIndex = -1;
            if (mInternal.EnabledBacObjects.Any(x => x.ConfigID == configId))
            {
                obj = mInternal.EnabledBacObjects.Find(x => x.ConfigID == configId);
                signalIndex = mInternal.BacObjectIdTable.FindIndex(x => x.ObjectID == obj.ObjectID);
                return obj;
            }
            return null;
        }

		/// <summary>
		/// checkLicence picks one of two separate tests. With checkLicence, a device and extended
		/// descriptions allowed and included, a numeric licence above 1200 is refused with
		/// error_bacDescriptionLicence, while a non-numeric licence passes. "3000" gives false and
		/// "1200" gives true. Without checkLicence and with a connected device, the BACIP app id is
		/// refused, and older versions of the two other listed app ids are refused. Everything else
		/// gives true.
		/// </summary>
		internal override bool CheckBACDescriptionRestriction(DiscoveredDevice connectedDevice, out string message, bool checkLicence = false)
		{
            message = "";
            if (checkLicence && connectedDevice != null && mInternal.BacDescriptionAllowed
                                                        && mInternal.IncludeBACDescription 
                                                        && mInternal.HasExtendedBACDescription)
            {                
                
                int license;
                if (!int.TryParse(connectedDevice.AppLicense, out license)) //OK to Flash if there is no License
                {
	                return true;
                }

                if (license > 1200)
                {
                    message = Internal_BAC.Resources.error_bacDescriptionLicence;
                    return false;
                }
            }
            // The AppVersion text must parse as a Version. Here a parse failure throws to the
            // caller, since this method has no catch.
            if (!checkLicence && connectedDevice != null && connectedDevice.IsConnected)
            {
                AppId appId = (AppId)Convert.ToInt32(connectedDevice.AppId);
                if (appId == AppId.IBOX_BACIP_MBM)
                {
                    return false;
                }

                Version v = new Version(connectedDevice.AppVersion);
                if ((appId == AppId.IBOX_BAC_MBM && (v < new Version("1.1.4.0")))
                    || (appId == AppId.IBOX_BAC_MBM_2S && (v < new Version("1.0.1.0"))))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// More than one RTU node with enabled devices gives the two-port LED message. Exactly one
        /// such node on PhysicalPort 1 gives the port B message. Any other layout gives no warning.
        /// </summary>
        internal override bool GetLedBehaviourWarning(out string message)
        {
            message = "";
            List<MbmRtuNode> rtNodes =
                mExternal.RtuNodes.Where(x => x.ContainedDevices.Any(y => y.Enabled)).ToList();

            if (rtNodes.Count > 1)
            {
                message = "Remember that current configuration implies: " + "\r\n" +
                          "Port A Modbus RTU activity is shown in LED Port A " + "\r\n" +
	                      "Port B Modbus RTU activity is shown in LED Port B";
                return true;
            }
            if (rtNodes.Count == 1 && rtNodes[0].PhysicalPort == 1)
            {
                message = "Remember that current configuration implies: " + "\r\n" +
                          "Port B Modbus RTU activity is shown in LED Port B";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a container node with one single-byte entry for port A and one for port B, chosen
        /// from the enabled RTU nodes. Two nodes give 1 and 1. One node on PhysicalPort 1 gives 255
        /// and 1. One node on another port, or none, gives 1 and 0. EnabledRtuNodes must already be
        /// filled by a PreXBLActions run for the count to be meaningful.
        /// </summary>
        internal override XblElement GetLedConfigXblNode()
        {
            XblNode masterNode = new XblNode(19, 0, null, true);

            XblNode portA;
            XblNode portB;
            if (mExternal.EnabledRtuNodes.Count == 2)
            {
                portA = new XblNode(1, 1,
                    new byte[] {1}, false);
                portB = new XblNode(2, 1,
                    new byte[] {1}, false);
            }
            else if (mExternal.EnabledRtuNodes.Count == 1)
            {
                if (mExternal.EnabledRtuNodes[0].PhysicalPort == 1)
                {
                    portA = new XblNode(1, 1,
                        new byte[] { 255 }, false);
                    portB = new XblNode(2, 1,
                        new byte[] { 1 }, false);
                }
                else
                {
                    portA = new XblNode(1, 1,
                        new byte[] { 1 }, false);
                    portB = new XblNode(2, 1,
                        new byte[] { 0 }, false);
                }
            }
            else
            {
                portA = new XblNode(1, 1,
                    new byte[] { 1 }, false);
                portB = new XblNode(2, 1,
                    new byte[] { 0 }, false);
            }

            masterNode.Items.Add(portA);
            masterNode.Items.Add(portB);

            return masterNode;
        }

        /// <summary>
        /// Sets the BACnet password to the fixed default also used for legacy imports.
        /// </summary>
        public override void SetValidPasswordsTest()
		{
			mInternal.Password = "admin";
		}

        public override int[] GetExternalIdxSelectables()
        {
            return new int[]
            {
	            0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11
            };
        }

        public override bool HasGatewayImage
        {
            get { return true; }
        }

        public override bool HasModelSelector
        {
            get { return true; }
        }

        public override bool HasGatewayInformation
        {
            get { return true; }
        }

        public override bool HasSupportedLicenses
        {
            get { return true; }
        }

        public override bool HasSupportedOrderCodes
        {
            get { return true; }
        }


        public override string GetImagePath
        {
            get { return null; }
        }

        

		public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
	        return new string[]{ "100 points", "250 points", "600 points", "1200 points", "3000 points"};
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
	    {
		    return new string[]{ "IN7004851000000", "IN7004852500000", "IN7004856000000", "IN7004851K20000", "IN7004853K00000"};
        }
    }
}
