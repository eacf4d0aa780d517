/*
 * Joins a KNX object list and a Modbus master object list into one gateway project. Entry i of
 * mInternal.KnxObjects and entry i of mExternal.MbmObjects describe one signal, and ConfigID is
 * kept equal to that list position. The editing paths (row create, insert, delete and move, plus
 * device add, clone and template import) change both lists together and re-sort or renumber them
 * by ConfigID. The V4 INI and signals files and spreadsheet rows fill the two lists, and
 * CheckProject and CheckLicense validate them. PreXBLActions builds enabled copies, sorts the
 * Modbus side and cross-links ExternalIDs before it builds conversions and poll records, and
 * PostXBLActions restores ConfigID order afterwards. Grid columns are routed by position: indexes
 * below mInternal.ColumnsCount go to KNX, the next block goes to Modbus, and two trailing cells
 * hold the conversion string and its button.
 */
using QuameTix.Common;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using static QuameTix.JalvirixConversion;
using QuameTix.Protocols.KNX;
using MetroFramework;

namespace QuameTix.Projects
{
    /// <summary>
    /// Holds the two protocol halves and keeps them aligned. Most methods index both lists with the
    /// same number, so any change that adds, removes or reorders entries on one side has to do the
    /// same on the other.
    /// </summary>
    public class JalvirixProjectKnxMbm : IntesisProject
    {
        #region Variables
        /// <summary>
        /// The KNX side: physical address, licence limit, KnxObjects and, during download
        /// preparation, EnabledKnxObjects. KnxObjects[i] pairs with mExternal.MbmObjects[i].
        /// </summary>
        public InternalKnx mInternal { get; set; }
        /// <summary>
        /// The Modbus master side: RTU and TCP nodes with their devices, MbmObjects, media, poll
        /// record settings and the enabled lists built by PreXBLActions.
        /// </summary>
        public ExternalMbm mExternal { get; set; }
        #endregion

        #region Events
        /// <summary>
        /// These events are raised by direct invocation with no null check, so a handler has to be
        /// attached before any path that raises them runs.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler AutoEnumKNXColMainHandler;
        #endregion

        #region Initializators
        /// <summary>
        /// Fixed identifier for the KNX to Modbus master pairing that this project implements.
        /// </summary>
        public override AppId ApplicationID { get { return AppId.IBOX_KNX_MBM; } }
        /// <summary>
        /// The KNX side is built with DptSpecificSelection.COMMON, and the Modbus side is told that
        /// its partner protocol is KNX. Both sides raise UpdateObjectInDataGridView into the same
        /// UpdateThisSignal handler, so a cell change on either side refreshes the same grid row.
        /// </summary>
        public JalvirixProjectKnxMbm(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            //INTERNAL
            mInternal = new InternalKnx(initializeForm, DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += new EventHandler(UpdateSignals);
            mInternal.UpdateObjectInDataGridView += new EventHandler(UpdateThisSignal);
            mInternal.AutoEnumKNXGroupAddress += new EventHandler(AutoEnumKNXGroupAddress);
            //EXTERNAL
            mExternal = new ExternalMbm(Internal_Protocol.KNX, initializeForm);
            mExternal.UpdateObjectInDataGridView += new EventHandler(UpdateThisSignal);
            mExternal.AutoEnumRegistersHandler += new EventHandler(AutoEnumRegistersHandler);
            
            OemCodes.Add(0);
            OemCodes.Add(2);
        }
        /// <summary>
        /// Passes the KNX side's auto-enumeration request on to the grid unchanged, with the
        /// original sender and arguments.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler(sender, e);
        }

        /// <summary>
        /// This pairing always reports an S700 project and a wiring diagram as available.
        /// </summary>
        public override bool HasS700ProjectAvailable { get { return true; } }
        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Reading from project XML is fully delegated. The external call passes false as the
        /// second argument, and its meaning is defined by ExternalMbm.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node, false);
        }

        /// <summary>
        /// The node is received by ref but passed on by value, so the caller's reference is never
        /// replaced here. The helper's returned element is what the caller should use.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        #endregion

        #region Parse V4
        /// <summary>
        /// Imports the KNX part of a V4 project. The physical address comes from the PhyAdd key of
        /// the EIB section and is converted to the numeric form. The objects come from the signals
        /// file. Any exception is logged and reported as PARSE_INT_PROTOCOL, so the caller gets
        /// false rather than an exception.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            try
            {
                // The V4 format stores no keys, so the three keys are always set to these fixed
                // values.
                mInternal.PhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(iniFile.IniReadValue("EIB", "PhyAdd", ""));
                mInternal.Key1 = "0001";
                mInternal.Key2 = "0002";
                mInternal.Key3 = "0003";
                // The success flag and error code of the object import are returned unchanged.
                return mInternal.ParseKNXObjectsFromV4(signalsFile, externalName, out error);
            }
            catch(Exception e)
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                SessionLog.WriteError("Error on parse int protocol", e);
                return false;
            }
        }

        /// <summary>
        /// Imports the Modbus part of a V4 project, chosen by externalName. "Modbus" builds one RTU
        /// node, and "Modbus_TCP" builds TCP nodes. Any other name changes nothing and returns true
        /// with OK. conversions is always returned as null by this method.
        /// </summary>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            conversions = null;
            error = ProjectErrorV4.OK;

            try
            {
                switch (externalName)
                {
                    case "Modbus":
                        // The RTU list is replaced by exactly one node, so every imported device
                        // below lands in RtuNodes[0] and uses port 0. Media 0 is used for this RTU
                        // case, and 1 for the TCP case below.
                        mExternal.RtuNodes = new List<MbmRtuNode>(); mExternal.RtuNodes.Add(new MbmRtuNode() { IsOnlyPortB = true });
                        mExternal.Media = 0;
                        // A missing or unparsable baud rate throws, and the whole import then
                        // reports PARSE_EXT_PROTOCOL. Values below 1200 are raised to 1200.
                        int baudrate = Convert.ToInt32(V4Utils.ExtractV4Value(true, iniFile.IniReadValue(externalName, "Baudios", "")));
                        // For example, a file value of 600 is stored as 1200, while 9600 passes
                        // unchanged.
                        if (baudrate < 1200)
                        {
                            baudrate = 1200;
                        }
                        mExternal.RtuNodes[0].BaudRate = baudrate;
                        // A missing Paridad key falls back to "0", which gives parity 0 with one
                        // stop bit. A value that ToInt32 cannot read throws and ends the import.
                        int parity = Convert.ToInt32(V4Utils.ExtractV4ValueWitDefault(false, iniFile.IniReadValue(externalName, "Paridad", "0"), ""));
                        // Parity codes 0 to 2 pass straight through with one stop bit. Code 3
                        // becomes no parity with two stop bits, and any other code falls back to
                        // no parity with one stop bit.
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
                        // V4 files carry no data bit setting here, so eight data bits are always
                        // used.
                        mExternal.RtuNodes[0].DataBits = 8;

                        // The MSB_LSB flag is inverted, so 0 in the file turns into
                        // replicate_slave = true.
                        bool replicate_slave = !Convert.ToBoolean(Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue(externalName, "MSB_LSB", ""))));
                        // simple_data is true only when the extracted AddModBus value is exactly
                        // "0". Any other text, including an empty one, gives false.
                        bool simple_data = (V4Utils.ExtractV4Value(false, iniFile.IniReadValue(externalName, "AddModBus", ""))) == "0" ? true : false;

                        // Maquinas is read without a default. An empty or non-numeric value
                        // throws, and 0 or a negative count imports no devices.
                        int numSlaves = Convert.ToInt32(iniFile.IniReadValue(externalName, "Maquinas", ""));
                        for (int i = 0; i < numSlaves; i++)
                        {
                            // Keys are numbered from 1, so loop index 0 reads M1-Activada, M1-Num
                            // and M1-Nom. Any value that contains the character "1" counts as
                            // enabled.
                            MbmDevice device = new MbmDevice();
                            device.NodeIndex = 0;
                            device.SlaveIndex = i;
                            device.Index = i;
                            device.Enabled = iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Activada", "").Contains("1");                        
                            // SlaveIndex is first set to the loop index, then overwritten by the
                            // slave number from the file. Index keeps the loop position.
                            device.SlaveIndex = Convert.ToInt32(iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Num", ""));
                            device.Name = iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Nom", "");
                            // The timeout and manufacturer are fixed for imported devices because
                            // the V4 keys read here do not supply them.
                            device.Timeout = 1000; //temporal timeout
                            device.Manufacturer = ""; //temporal manufacturer

                            // Empty names are replaced with a 0-based default, for example "Device
                            // 0".
                            if(device.Name == "")
                            {
                                device.Name = "Device " + i.ToString();
                            }

                            // Devices are appended in file order, so Index matches the position in
                            // ContainedDevices of the only RTU node.
                            mExternal.RtuNodes[0].ContainedDevices.Add(device);
                        }

                        // The signals are parsed only after all devices exist, so objects in the
                        // signals file can refer to them. The two flags read above control how
                        // addresses and slaves are interpreted.
                        mExternal.ParseMBM_RTUObjectsFromEIBV4(signalsFile, replicate_slave, simple_data);

                        foreach (var dev in mExternal.RtuNodes[0].ContainedDevices)
                        {
                            // A comm-error object is added only for a device that does not already
                            // have a fixed virtual object on port 0. This keeps the import from
                            // creating two error signals for the same device.
                            if (mExternal.MbmObjects.Where(x => x.DeviceIndex == dev.Index && x.Port == 0 && x.IsFixed && x.IsVirtual).ToList().Count == 0)
                            {
                                // Port 0 is the single RTU node created above.
                                int index = dev.Index;
                                int port = 0;
                                string ObjName = mExternal.GetCommErrorObjectName(dev);
                                // The KNX object and the MBM object are created together with the
                                // same Count-based index. Both lists stay aligned by position, and
                                // every other method here relies on that alignment.
                                mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.005: alarm", ObjName, false, true, false, false, true, false, 3, 0, null, "", true, true, false, "", -1);
                                mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, port, index, 255, 255, -1, 99, 255, -1, 0, -1, true, true);
                            }
                        }
                        break;
                    // Media 1 selects TCP. RtuNodes is still reset to one node, so port 0 stays
                    // reserved for it and the TCP nodes start at port 1. TcpNodes itself is not
                    // cleared, and nodes are appended to it.
                    case "Modbus_TCP":
                        mExternal.Media = 1;
                        mExternal.RtuNodes = new List<MbmRtuNode>(); mExternal.RtuNodes.Add(new MbmRtuNode() { IsOnlyPortB = true });

                        int numMasters = Convert.ToInt32(iniFile.IniReadValue(externalName, "Maquinas", ""));
                        // replicate_slave and simple_data were declared in the Modbus case.
                        // Variables declared in a switch section share the whole switch block's
                        // scope, so here they are assigned, not redeclared.
                        replicate_slave = !Convert.ToBoolean(Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue(externalName, "MSB_LSB", ""))));
                        simple_data = (V4Utils.ExtractV4Value(false, iniFile.IniReadValue(externalName, "AddModBus", ""))) == "0" ? true : false;
                        for (int i = 0; i < numMasters; i++)
                        {
                            MbmTcpNode node = new MbmTcpNode();
                            node.Index = i;
                            // A missing or non-numeric port, or an IP text that IPAddress.Parse
                            // rejects, throws, and the import reports PARSE_EXT_PROTOCOL.
                            node.Port = Convert.ToInt32(iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Port", ""));
                            node.IPAddress = IPAddress.Parse(iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-IP", ""));
                            bool tcpNodeEnabled = iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Activada", "").Contains("1");
                            // A TCP node's devices come from the signals file, not from INI keys.
                            // The node's enabled flag is passed along so that the helper can apply
                            // it to them.
                            node.ContainedDevices = mExternal.GetMBMDevicesInNodeV4(signalsFile, node.Index, tcpNodeEnabled);
                            node.Description = iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Nom", "");
                            if (node.Description == "")
                            {
                                // As with RTU devices, an empty description gets a 0-based
                                // default, so the first unnamed node becomes "Node 0".
                                node.Description = "Node " + i.ToString();
                            }
                            mExternal.TcpNodes.Add(node);
                        }

                        // Runs before the comm-error loop below, so any objects it creates are
                        // already in MbmObjects when that loop looks for existing fixed virtual
                        // objects on each port.
                        ParseModbusTCPErrorSignalsV4(signalsFile);

                        foreach (var node in mExternal.TcpNodes)
                        {
                            foreach (var dev in node.ContainedDevices)
                            {
                                // TCP ports start at 1, so here node N maps to port N+1. Port 0 is
                                // the single RTU node.
                                if (mExternal.MbmObjects.Where(x => x.DeviceIndex == dev.Index && x.Port == (node.Index + 1) && x.IsFixed && x.IsVirtual).ToList().Count == 0)
                                {
                                    int index = dev.Index;
                                    int port = node.Index + 1; //INICIA EN 1
                                    string ObjName = mExternal.GetCommErrorObjectName(dev);
                                    mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.005: alarm", ObjName, false, true, false, false, true, false, 3, 0, null, "", true, true, false, "", -1);
                                    mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, port, index, 255, 255, -1, 99, 255, -1, 0, -1, true, true);
                                }
                            }
                        }

                        // The KNX objects are parsed after the error objects have been added, and
                        // before the MBM objects, so both lists grow in step.
                        mInternal.ParseObjectsFromModbusTCPProject(signalsFile, mExternal.TcpNodes, mExternal.RtuNodes);
                        mExternal.ParseMBM_TCPObjectsFromEIBV4(signalsFile, replicate_slave, simple_data);
                        break;
                    // An unrecognised external name leaves both protocols untouched, and the
                    // method still returns true.
                    default:
                        break;

                }

                

            } catch (Exception e)
            {
                // Every exception in either branch, from INI parsing, file reading or object
                // creation, ends up here. Objects added before the failure stay in the lists.
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                SessionLog.WriteError("Error on parse exttttttttttttt protocol", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the whole signals file and splits each line on tabs. Column 1 is the 1-based node
        /// number, 7 the name, 9 the unit, 10 the format, and 11 to 15 the R, W, T, U and enabled
        /// markers. A line with too few columns throws to the calling import.
        /// </summary>
        private void ParseModbusTCPErrorSignalsV4(string signalsFile)
        {
            string[] file = System.IO.File.ReadAllLines(signalsFile);
            // The first four lines of the signals file are skipped as header lines. Column 3
            // starting with "0" marks the rows read as node error signals.
            for (int i = 4; i < file.Length; i++)
            {
                bool isError = false;
                string[] split = file[i].Split('\t');
                if (split[3].StartsWith("0"))
                {
                    // A non-numeric node column throws here and aborts the import through the
                    // caller's catch.
                    int node = Convert.ToInt32(split[1]);
                    // A node number above the TCP node count sets the error flag, and that row
                    // creates no objects.
                    if (node > mExternal.TcpNodes.Count)
                    {
                        isError = true;
                    }

                    string Name = split[7];
                    string Unit = split[9];
                    string Format = split[10];
                    // Each flag is true when its column contains the marker letter anywhere, so
                    // "RW" in column 11 still counts as read.
                    bool read = split[11].Contains("R");
                    bool write = split[12].Contains("W");
                    bool toggle = split[13].Contains("T");
                    bool update = split[14].Contains("U");
                    bool enabled = split[15].Contains("1");
                    if (!isError)
                    {
                        // The file's node number is 1-based, so it is indexed here as node-1. The
                        // same number is passed below as the port, which matches the node.Index+1
                        // port numbering.
                        foreach (var dev in mExternal.TcpNodes[node - 1].ContainedDevices)
                        {
                            // One KNX and MBM pair is created for each device in the node, all
                            // with the same name and flags. Each pair takes the current Count as
                            // its ConfigID, which keeps the two lists aligned.
                            mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.001: switch", Name, update, toggle, false, write, read, enabled, 3, 0, Unit, Format, true, true, false, "", -1);
                            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, node, dev.Index, 255, 255, 255, 99, 255, -1, 0, 255, true, true);
                        }
                    }
                }
            }
        }
        #endregion

        #region XBL
        /// <summary>
        /// Building the download node is delegated to each protocol. The XBL nodes are expected to
        /// be built after PreXBLActions has filled the enabled lists.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Gives each enabled list a fresh, empty instance and marks every RTU node as having no
        /// poll-read signal (-1). The entries PreXBLActions adds then start from a known empty
        /// state.
        /// </summary>
        private void InitializeEnabledArrays()
        {
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledMbmObjects = new List<MbmObject>();
            mExternal.EnabledTCPNodes = new List<MbmTcpNode>();
            mExternal.EnabledRtuNodes = new List<MbmRtuNode>();
            mExternal.EnabledMBMErrorObjects = new List<MbmObject>();
            foreach (MbmRtuNode rtuNode in mExternal.RtuNodes)
            {
                rtuNode.IdxPollReadSignal = -1;
            }
        }

        /// <summary>
        /// Prepares everything the download needs. It builds enabled copies of the signals, orders
        /// the Modbus side, links each pair through ExternalID, then builds conversions and poll
        /// records. Any exception is logged, and false is returned with a resource message.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // InitializeEnabledArrays already resets these lists and the poll indexes. The
                // lines below repeat that reset, and they leave EnabledRtuNodes as the helper set
                // it.
                InitializeEnabledArrays();
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledMbmObjects = new List<MbmObject>();
                mExternal.EnabledTCPNodes = new List<MbmTcpNode>();
                mExternal.EnabledMBMErrorObjects = new List<MbmObject>();
                foreach (MbmRtuNode rtuNode in mExternal.RtuNodes)
                {
                    rtuNode.IdxPollReadSignal = -1;
                }

                // Pairs are skipped when the KNX object is disabled or when IsEnabledDevice
                // rejects the Modbus object. Non-virtual pairs go to EnabledMbmObjects, and
                // virtual pairs go to EnabledMBMErrorObjects.
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    // Enabled, non-virtual signals are copied rather than shared, so the
                    // renumbering below never alters the objects shown in the signal table.
                    if (mInternal.KnxObjects[i].Enabled && !mInternal.KnxObjects[i].IsVirtual && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                    {
                        KnxComObject KnxObject = new KnxComObject(mInternal.KnxObjects[i]);
                        // ExternalID starts out as the KNX object's own position in
                        // EnabledKnxObjects. The MBM copy keeps the same value, so each side of
                        // the pair can be found from the other after sorting.
                        KnxObject.ExternalID = (Int16)mInternal.EnabledKnxObjects.Count;
                        mInternal.EnabledKnxObjects.Add(KnxObject);

                        MbmObject MBMObject = new MbmObject(mExternal.MbmObjects[i]);
                        // This points back to the KNX copy that was just added. For example, if it
                        // is the third enabled object, this gives Count 3 minus 1, which is 2.
                        MBMObject.ExternalID = ((Int16)mInternal.EnabledKnxObjects.Count) - 1;
                        mExternal.EnabledMbmObjects.Add(MBMObject);

                    } else if (mInternal.KnxObjects[i].Enabled && mInternal.KnxObjects[i].IsVirtual && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                    {
                        KnxComObject KnxObject = new KnxComObject(mInternal.KnxObjects[i]);
                        KnxObject.ExternalID = -1; //temporary ID for error objects
                        mInternal.EnabledKnxObjects.Add(KnxObject);

                        MbmObject MBMObject = new MbmObject(mExternal.MbmObjects[i]);
                        // As in the branch above, the Modbus copy records the position of the KNX
                        // copy it pairs with.
                        MBMObject.ExternalID = ((Int16)mInternal.EnabledKnxObjects.Count) - 1;
                        mExternal.EnabledMBMErrorObjects.Add(MBMObject);
                    }
                }

                // The enabled device list has to exist before SortMBMArray runs. After the sort,
                // each MBM object's list position no longer matches its KNX partner's, and the
                // next loop repairs that.
                mExternal.CreateEnabledDevicesList();
                mExternal.SortMBMArray();

                // After the sort, each KNX copy is pointed at the new position of its MBM partner.
                // The MBM ExternalID still holds the KNX index, so the two sides become
                // cross-linked through that index.
                for (int i = 0; i < mExternal.EnabledMbmObjects.Count; i++)
                {
                    int KnxIndex = mExternal.EnabledMbmObjects[i].ExternalID;
                    // -1 and ushort.MaxValue are treated as meaning the object has no KNX partner,
                    // and that object is skipped.
                    if (KnxIndex != -1 && KnxIndex != ushort.MaxValue)
                    {
                        // The KNX entry is replaced with a fresh copy rather than edited in place.
                        KnxComObject newInternalObject = new KnxComObject(mInternal.EnabledKnxObjects[KnxIndex]);
                        // For example, if the KNX copy at index 2 has its Modbus partner sorted to
                        // position 0, that KNX copy gets ExternalID 0.
                        newInternalObject.ExternalID = (Int16) i;
                        mInternal.EnabledKnxObjects[KnxIndex] = newInternalObject;
                    }
                }

                // Only error objects with no device (DeviceIndex -1, the read-status objects) get
                // a KNX ExternalID built from the RTU node count. Other error objects keep -1.
                for(int i = 0; i < mExternal.EnabledMBMErrorObjects.Count; i++)
                {   
                    if(mExternal.EnabledMBMErrorObjects[i].DeviceIndex == -1)
                    {
                        int KnxIndex = mExternal.EnabledMBMErrorObjects[i].ExternalID;
                        // This looks up the KNX copy through the position stored before sorting.
                        // Error objects are not part of EnabledMbmObjects, so that position is
                        // still valid.
                        KnxComObject newInternalObject = new KnxComObject(mInternal.EnabledKnxObjects[KnxIndex]);
                        newInternalObject.ExternalID = IntesisMb.ConstructMBMExternalID(mExternal.EnabledMBMErrorObjects[i], -1, mExternal.EnabledRtuNodes.Count);
                        mInternal.EnabledKnxObjects[KnxIndex] = newInternalObject;
                    }
                }

                // Conversions and poll records are built last, from the enabled lists filled
                // above.
                CreateConversionsTable();
                // The list is reset before the check, so a project with poll records switched off
                // downloads an empty list instead of one left from an earlier run.
                mExternal.EnabledPollRecords = new List<PollRecord>();
                if (mExternal.PollRecordsEnabled)
                {
                    mExternal.EnabledPollRecords = mExternal.GenerateAllPollRecords(mExternal.PollRecordMaxReg, mExternal.PollRecordMissReg);
                }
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
        /// Rebuilds the active conversion and mapping lists from scratch. The KNX side adds its
        /// entries first, then the Modbus side appends to the same list, so their order in
        /// ActiveConversions follows that call order. Exceptions are only logged, so PreXBLActions
        /// goes on with whatever was added.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();

                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }catch(Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// PreXBLActions leaves the editable lists in place and works on copies, so only KnxObjects
        /// is re-sorted here. The enabled lists keep the state built for the download.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Restores ConfigID order on the editable list after building the download data.
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_postXBLActions;
                return false;
            }
        }

        #endregion

        #region License
        /// <summary>
        /// The checks short-circuit, so the Modbus check runs only if the KNX check passes.
        /// messageError comes from the last check that ran.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if(mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        public override void UpdateProjectLicense(string appLicense)
        {
            // For example, "600" sets both limits to 600, "500" falls to the default of 100, and
            // "abc" takes the else branch with 3000.
            if (Int32.TryParse(appLicense, out int licenseValue))
            {
                switch (licenseValue)
                {
                    // Each known licence tier sets both object limits to the same value. -1, or
                    // any text that is not a number, gets the top tier of 3000, while an unknown
                    // number gets the lowest tier of 100. The device limit is always 254.
                    case 100:
                        mInternal.MaxObjects = 100;
                        mExternal.MaxObjects = 100;
                        mExternal.MaxDevices = 254;
                        break;
                    case 250:
                        mInternal.MaxObjects = 250;
                        mExternal.MaxObjects = 250;
                        mExternal.MaxDevices = 254;
                        break;
                    case 600:
                        mInternal.MaxObjects = 600;
                        mExternal.MaxObjects = 600;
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
                    case -1:
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 254;
                        break;
                    default:
                        mInternal.MaxObjects = 100;
                        mExternal.MaxObjects = 100;
                        mExternal.MaxDevices = 254;
                        break;
                }
            }
            else
                {
                mInternal.MaxObjects = 3000;
                mExternal.MaxObjects = 3000;
                mExternal.MaxDevices = 254;
            }
            // Runs after the limits are set, in every branch, so the KNX side can act on its new
            // MaxObjects.
            mInternal.UpdateProjectLicense();
        }

        /// <summary>
        /// Matches the top tier used in UpdateProjectLicense.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 3000;
        }

        /// <summary>
        /// Counts the pairs whose KNX object is enabled and whose device IsEnabledDevice accepts.
        /// Virtual error objects are counted too.
        /// </summary>
        public override int GetActiveSignals()
        {
            int signals = 0;
            // This assumes KnxObjects and MbmObjects have the same length, with the same index
            // being one signal.
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                {
                    signals++;
                }
            }

            return signals;
        }

        /// <summary>
        /// Only the KNX limit is returned. UpdateProjectLicense always sets both sides to the same
        /// value.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// A fixed 3000, equal to the top licence tier.
        /// </summary>
        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }

        /// <summary>
        /// For example, a licence of "250" gives "Max GA=250 / Max Associations=500". A number with
        /// no matching tier gives "-".
        /// </summary>
        internal static string GetLicenseComment(string license)
        {
            // Associations are always twice the GA limit. Text that is not a number throws here
            // and is not caught.
            switch (Convert.ToInt32(license))
            {
                case 100:
                    return "Max GA=100 / Max Associations=200";
                case 250:
                    return "Max GA=250 / Max Associations=500";
                case 600:
                    return "Max GA=600 / Max Associations=1200";
                case 1200:
                    return "Max GA=1200 / Max Associations=2400";
                case 3000:
                    return "Max GA=3000 / Max Associations=6000";
                default:
                    return "-";
            }
        }

        #endregion

        #region Protocol Specific

        /// <summary>
        /// The grid refresh is raised with an empty string as the sender, whatever the original
        /// sender was.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender has to be a CellModificationModel. Any other type throws InvalidCastException
        /// from this cast.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel modifiedCell = (CellModificationModel)sender;
            UpdateThisSignalGridView(modifiedCell, e);
        }

        /// <summary>
        /// Passes the Modbus side's register auto-enumeration request on to the grid unchanged.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Builds one grid row per signal index. KNX cells come first, then Modbus cells, then the
        /// two conversion cells. Rows are only returned if every row is built. On any exception
        /// rows is null, and the error text includes the exception message.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> rws = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow newRow = new DataGridViewRow();

                    mInternal.PopulateRow(ref newRow, i);
                    mExternal.PopulateRow(ref newRow, i);

                    //COLUMNS SPECIFICS OF THIS PROJECT

                    PopulateExtraParameters(ref newRow, i);
                    // The text colour follows only the device's enabled state, not the KNX Enabled
                    // flag.
                    Color foreCellColor;
                    if (!mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                        foreCellColor = JalvirixColors.FORE_CELL_DISABLED;
                    else
                        foreCellColor = JalvirixColors.FORE_CELL_ENABLED;
                    foreach (DataGridViewCell c in newRow.Cells)
                    {
                        // Virtual rows get the virtual background. Other rows are painted white
                        // only when cell 1 reads as true, and otherwise keep their default style.
                        if (mInternal.KnxObjects[i].IsVirtual)
                        {
                            c.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(newRow.Cells[1].Value))
                        {
                            c.Style.BackColor = Color.White;
                        }
                        c.Style.ForeColor = foreCellColor;
                    }
                    rws.Add(newRow);
                    // i is used both as the object index and, in CheckThisRowSpecific, as the row
                    // index: rws.Count - 1 equals i right after the Add. Passing -1 as
                    // indexChanged means the flags are not recomputed from a read or write edit.
                    ApplyRowVisualization(newRow, i);
                    CheckThisRowSpecific(newRow, -1, rws.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }
            rows = rws;
            errorMessage = "";
            return true;
        }

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Cell 0 holds the 1-based ConfigID, so subtracting 1 gives the list index. For
            // example, a cell showing 5 gives index 4.
            int indexCfg = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            string readStr = dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_READ].Value.ToString();

            string writeStr = dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_WRITE].Value.ToString();

            // A temporary copy with the read and write functions taken from the grid, so the KNX
            // flags can follow the cells before anything is saved.
            MbmObject mbmObj = new MbmObject(mExternal.MbmObjects[indexCfg])
            {
                ReadFunc = (ModbusFunction)IntesisMb.GetIndexFromString(readStr),
                WriteFunc = (ModbusFunction)IntesisMb.GetIndexFromString(writeStr)
            };

            // Virtual rows lock every protocol column, because their content is fixed by the
            // device they report on.
            if (mInternal.KnxObjects[indexCfg].IsVirtual)
            {
                dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;
                // The R/I, W and U flag cells are blanked with a single space, so virtual rows
                // show no flag choice there.
                dataGridViewRow.Cells[mInternal.COL_RI].Value = " ";
                dataGridViewRow.Cells[mInternal.COL_W].Value = " ";
                dataGridViewRow.Cells[mInternal.COL_U].Value = " ";
                dataGridViewRow.Cells[mInternal.COL_U].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_T].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_RI].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_W].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_R].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVICE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_READ].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_WRITE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DATALENGTH].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_FORMAT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BYTEORDER].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_ADDRESS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEADBAND].ReadOnly = true;
                // "-" is also the data-length marker that ManageRowFromDataGridView treats as a
                // virtual row.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEADBAND].Value = "-";
                // The first cell after both protocol blocks is the conversion text cell that
                // PopulateExtraParameters adds.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }
            else
            {
                // The last argument is true only when this edit changed the read or write
                // function. In that case the flags are recomputed from it.
                JalvirixKnx.UpdateFlagsValueFromRWObject(dataGridViewRow, mbmObj.GetRwMode(), mInternal.COL_R, mInternal.COL_T, mInternal.COL_W, mInternal.COL_U, mInternal.COL_RI, ((mInternal.ColumnsCount + mExternal.COL_READ) == indexChanged || (mInternal.ColumnsCount + mExternal.COL_WRITE) == indexChanged));
            }

            // These rules apply to every row, virtual or not. Listening and sending addresses
            // always stay editable, and the base column is always locked.
            dataGridViewRow.Cells[mInternal.COL_LISTENING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.COL_SENDING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BASE].ReadOnly = true;
            // Formats whose text starts with "4" use bit fields, so they lock the data length. All
            // other formats lock the bit columns.
            if (!dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_FORMAT].Value.ToString().StartsWith("4"))
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BITLENGHT].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DATALENGTH].ReadOnly = true;
            }
            return dataGridViewRow;
        }

        /// <summary>
        /// Appends two cells: a text cell holding the encoded conversion string, then a button
        /// cell. The button opens the conversion dialog and writes the result back to both objects
        /// and to the text cell.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // The text cell stays "" when neither side has a filter or operation.
            // SaveConversionsFromRow later decodes this value.
            DataGridViewTextBoxCell eCon = new DataGridViewTextBoxCell();
            eCon.Value = "";
            DataGridViewTextButtonCell convCell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (object o, TextButton.TextButtonEventArgs e) =>
                {
                    Control txt = (Control)o;
                    // The button's grandparent is taken to be the grid. The text cell just left of
                    // the button holds the encoded conversion string.
                    var cell = ((DataGridView)txt.Parent.Parent).SelectedCells[0];
                    // The object index comes from the ConfigID in the selected row's cell 0, not
                    // from the row position, so it stays right when rows are hidden or reordered
                    // in the grid.
                    int indexCfg = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                    var gridCell = ((DataGridView)txt.Parent.Parent).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];
                    // The dialog edits conversion views of both objects. The stored objects are
                    // only changed if the user saves.
                    ConversionObject internalConversionObject = new ConversionObject(mInternal.KnxObjects[indexCfg]);
                    ConversionObject externalConversionObject = new ConversionObject(mExternal.MbmObjects[indexCfg]);
                    using (frmSelectConversion form = new frmSelectConversion(mFilters, mOperations, internalConversionObject, externalConversionObject, Internal_Protocol.KNX, External_Protocol.MBM))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        form.ShowDialog();
                        if (form.SaveResults)
                        {
                            // The returned objects replace the list entries at the same index on
                            // each side, which keeps the pair aligned.
                            mInternal.KnxObjects[indexCfg] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[indexCfg], form.InternalObject);
                            mExternal.MbmObjects[indexCfg] = JalvirixConversion.ReplaceConversions(mExternal.MbmObjects[indexCfg], form.ExternalObject);
                            // If a conversion is left on either side, the button shows as enabled.
                            // Otherwise both the text and the button are cleared.
                            if (form.InternalObject.FilterIDs.Count != 0 || form.InternalObject.OperationIDs.Count != 0 || form.ExternalObject.FilterIDs.Count != 0 || form.ExternalObject.OperationIDs.Count != 0)
                            {
                                gridCell.Value = CreateStringFromConversions(form.InternalObject.FilterIDs, form.InternalObject.OperationIDs, form.ExternalObject.FilterIDs, form.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                gridCell.Value = "";
                                e.Text = "-";
                            }
                            // The project is marked as changed only when the dialog saved results.
                            // Closing without saving changes nothing.
                            UpdateNeedSave("", e);
                        }
                    }
                    // The click is always marked handled, whether or not the dialog saved.
                    e.Handled = true;
                }
            };
            // The initial cell state follows the same rule as the dialog result: any filter or
            // operation on either side shows the enabled text.
            if (mInternal.KnxObjects[i].FilterIDs.Count != 0 || mInternal.KnxObjects[i].OperationIDs.Count != 0 || mExternal.MbmObjects[i].FilterIDs.Count != 0 || mExternal.MbmObjects[i].OperationIDs.Count != 0)
            {
                eCon.Value = CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs, mExternal.MbmObjects[i].FilterIDs, mExternal.MbmObjects[i].OperationIDs);
                convCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                convCell.Value = "-";
            }
            row.Cells.Add(eCon);
            row.Cells.Add(convCell);
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                // The conversion button of a virtual row is locked, matching the locked protocol
                // columns in CheckThisRowSpecific.
                convCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes one edited grid row back to both objects. The cells are split by column count:
        /// with 12 KNX and 14 Modbus columns, cells 0 to 11 go to the KNX side and 12 to 25 to the
        /// Modbus side. The conversion cell is then decoded separately.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            //Internal Values
            DataGridViewRow newDataRow = new DataGridViewRow();
            int indexCfg = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // A DataGridViewCell can belong to only one row, so each cell is cloned for the
                // new row. Its value is then copied explicitly.
                DataGridViewCell dataCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataCell.Value = oldDataRow.Cells[i].Value;
                newDataRow.Cells.Add(dataCell);
            }
            mInternal.SaveThisRow(newDataRow, indexCfg);

            //External Values
            newDataRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                DataGridViewCell dataCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataCell.Value = oldDataRow.Cells[i].Value;
                newDataRow.Cells.Add(dataCell);
            }

            mExternal.SaveThisRow(newDataRow, indexCfg);

            //Conversions Save
            SaveConversionsFromRow(oldDataRow, indexCfg);
        }

        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            // The conversion string sits two cells from the end, in the cell
            // PopulateExtraParameters adds just before the button cell. Both sides and both kinds
            // are decoded from that one string.
            mInternal.KnxObjects[indexCfg].OperationIDs = ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            // The four calls differ only in their two flags. The first flag separates the KNX side
            // from the Modbus side, and the second separates filter IDs from operation IDs.
            mInternal.KnxObjects[indexCfg].FilterIDs = ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.MbmObjects[indexCfg].OperationIDs = ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.MbmObjects[indexCfg].FilterIDs = ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow row;
            // With no index given, or an empty table, the new object is appended at the end.
            // Otherwise the ConfigIDs after indexRow are shifted up by one, and the object goes
            // into the gap.
            if (indexRow == -1 || mInternal.KnxObjects.Count == 0)
            {
                // An appended object is a "1.001: switch" with an empty name, and its Modbus
                // partner is created with the same Count-based index.
                mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.001: switch", "", true, false, false, true, false, true, 3, 0, null, "", false, false, false, "", -1);
                mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, -1, -1, 3, 6, 16, 0, 0, 0, 1, 0, false, false, 0f);
                row = new DataGridViewRow();
                // Row population uses the last index. Both lists have just grown by one, so the
                // two counts are equal here.
                mInternal.PopulateRow(ref row, mExternal.MbmObjects.Count - 1);
                mExternal.PopulateRow(ref row, mInternal.KnxObjects.Count - 1);
                PopulateExtraParameters(ref row, mInternal.KnxObjects.Count - 1);
            }
            else
            {
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);
                // For example, with ConfigIDs 0 to 5 and indexRow 2, IDs 3 to 5 become 4 to 6, and
                // the new pair takes the freed ID 3.
                int newIdConfig = mInternal.KnxObjects[indexRow].ConfigID + 1;
                mInternal.CreateKNXObject(newIdConfig, newIdConfig, "1.001: switch", "", true, false, false, true, false, true, 3, 0, null, "", false, false, false, "", -1);
                // Unlike the append branch above, an inserted Modbus object is created with port 0
                // rather than -1.
                mExternal.CreateMBMObject(newIdConfig, newIdConfig, 0, -1, 3, 6, 16, 0, 0, 0, 1, 0, false, false, 0f);
                // Sorting both lists by ConfigID puts the new pair at position 3 in both, so list
                // position again equals ConfigID.
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
                // On insert, the row returned is empty, and the real row comes from rebuilding the
                // grid.
                row = new DataGridViewRow();
            }
            return row;
        }

        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                // Every ConfigID after indexRow moves up by count, which leaves a gap of exactly
                // count IDs just after indexRow.
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);
                int newIdConfig = mInternal.KnxObjects[indexRow].ConfigID + 1;
                // For example, indexRow 4 with ConfigID 4 and count 3 frees IDs 5 to 7. The lists
                // are sorted again afterwards, so position once more equals ConfigID.
                for (int i = newIdConfig; i < (newIdConfig + count); i++)
                {
                    // Inserted objects are named "New Object", while CreateNewRow leaves the name
                    // empty.
                    mInternal.CreateKNXObject(i, i, "1.001: switch", "New Object", true, true, false, true, true, true, 3, 0, null, "", false, false, false, "", -1);
                    mExternal.CreateMBMObject(i, i, -1, -1, 3, 6, 16, 0, 0, 0, 1, 0, false, false, 0f);
                }
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// index is both the list position and the ConfigID. Both lists lose the same entry, and
        /// both sides then renumber their ConfigIDs so they again match position. Callers removing
        /// several objects delete in descending ConfigID order, so their remaining IDs stay valid.
        /// </summary>
        public override void DeleteObject(int index)
        {
            //Eliminar objeto
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.MbmObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        public override bool IsRemovableRow(int index)
        {
            //No removable row if signal come from built-device temmplate
            return !mInternal.KnxObjects[index].IsFixed;
        }

        public override bool IsVirtualRow(int index)
        {
            return mInternal.KnxObjects[index].IsVirtual;
        }

        /// <summary>
        /// Disabled devices use the disabled colour. Enabled ones use plain black here, while
        /// PopulateSignalsGridView uses FORE_CELL_ENABLED.
        /// </summary>
        public override System.Drawing.Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MbmObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// Every move is a single step, so the number of positions moved is always reported as 1.
        /// </summary>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            MoveRowByOne(index, move);
            return 1;
        }

        /// <summary>
        /// Both sides move the same index in the same direction, so the pair stays at matching
        /// positions.
        /// </summary>
        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure: minimum enabled
        /// objects, KNX parameters, Modbus parameters, licence, then per-object checks. The
        /// ErrorCheckProject value tells the caller which kind of message to show.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!mInternal.CheckMinimumObjectEnabled() || !mExternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!CheckKNXParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }
            // The Modbus parameter check fills errorMessage itself, so no resource text is set
            // here.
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

            errorMessage = CheckObjects(ref firstError);
            // firstError reports the failing object. -1 after CheckObjects is read as no error, so
            // callers start it at -1, as ManagePollRecords does.
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            else
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
        }

        private bool CheckKNXParams()
        {
            return true;
        }

        /// <summary>
        /// Both sides re-point their objects' conversion indexes at the shared mFilters and
        /// mOperations lists, after those lists have changed.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// TopLevel false lets the form be hosted inside another control, and Dock Fill makes it
        /// take the host's whole area.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalKNX form = (frmInternalKNX)GetInternalForm();
            form.UpdateInfo += new EventHandler(UpdateInfoInternal);
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }

        public override Form LoadExternalForm()
        {
            // Every device, node, template, media and poll record action raised by the form is
            // routed to a handler in this class. These handlers keep the object lists in step with
            // the node and device lists.
            frmExternalMBM form = (frmExternalMBM)GetExternalForm();
            form.UpdateInfo += new EventHandler(UpdateInfoExternal);
            form.ModifyDevice += new EventHandler<MyEventArgs>(ModifyDevice);
            form.RemoveDevice += new EventHandler<MyEventArgs>(RemoveDevice);
            form.AddDevice += new EventHandler<MyEventArgs>(AddDevice);
            form.CloneDevice += new EventHandler<MyEventArgs>(CloneDevice);
            form.AddTemplate += new EventHandler<MyEventArgs>(AddTemplate);
            form.CreateTemplate += new EventHandler<MyEventArgs>(CreateTemplate);
            form.ModifyRtuNode += new EventHandler(ModifyRtuNode);
            form.ModifyTCPNode += new EventHandler(ModifyTCPNode);
            form.DeleteTCPNode += new EventHandler(DeleteTCPNode);
            form.AddTCPNode += new EventHandler(AddTCPNode);
            form.ManagePollRecords += new EventHandler(ManagePollRecords);
            form.ModifyMedia += new EventHandler(ModifyMedia);
            // The form is limited to a dead band of 1000.
            form.UpdateMaxDeadBand(1000);
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }

        private string CheckObjects(ref int firstError)
        {
            // Only enabled, non-virtual KNX objects are paired with the filtered Modbus list. The
            // virtual flag therefore has to match on both sides of a pair, or the parallel walk
            // below compares the wrong objects.
            List<KnxComObject> internals = mInternal.KnxObjects.Where(x => x.Enabled && !x.IsVirtual).ToList();
            // The external filter uses ConfigID as an index into KnxObjects, so ConfigID has to
            // equal the list position. The two filtered lists are then walked in parallel by
            // position.
            List<MbmObject> externals = mExternal.MbmObjects.Where(x => mInternal.KnxObjects[x.ConfigID].Enabled && !x.IsVirtual).ToList();
            // Enabled virtual (error) objects are checked first and only on the KNX side, so a
            // fault in them is reported before any signal is examined.
            var errorObjects = mInternal.KnxObjects.Where(x => x.Enabled && x.IsVirtual).ToList();

            //Iterate error Objects
            for (int i = 0; i < errorObjects.Count; i++)
            {
                string result = mInternal.CheckProjectObjects(errorObjects[i], ref firstError);
                // The string "0" means the object passed. Any other string is the message to show,
                // and checking stops there.
                if (result != "0")
                {
                    return result;
                }
            }

            //Iterate signals
            for (int i = 0; i < internals.Count; i++)
            {
                string result = mInternal.CheckProjectObjects(internals[i], ref firstError);

                if (result != "0")
                {
                    return result;
                }

                result = mExternal.CheckProjectObjects(externals[i], ref firstError);

                if (result != "0")
                {
                    return result;
                }

                // A read function (not 255 and not NO_FUNCTION) needs the R or T flag on the KNX
                // side. 255 is treated here like having no function.
                if (externals[i].ReadFunc != (ModbusFunction)255 && externals[i].ReadFunc != ModbusFunction.NO_FUNCTION && !internals[i].R && !internals[i].T) //is read
                {
                    firstError = internals[i].ConfigID;
                    return Internal_KNX.Resources.warning_flagRT_read;
                }
                // For example, an object with a write function but neither the W nor the U flag
                // gives warning_flagWU_write, and firstError is set to its ConfigID.
                if (externals[i].WriteFunc != (ModbusFunction)255 && externals[i].WriteFunc != ModbusFunction.NO_FUNCTION && !internals[i].W && !internals[i].U)
                {
                    firstError = internals[i].ConfigID;
                    return Internal_KNX.Resources.warning_flagWU_write;
                }
            }

            return "0";
        }

        /// <summary>
        /// Builds temporary enabled lists with the same filter as GetActiveSignals. The KNX entries
        /// are new copies numbered 0 upward in ExternalID, while the Modbus entries are the list's
        /// own objects. The KNX licence check runs first, and the Modbus check runs only if it
        /// passes.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            List<KnxComObject> tempKnxObjects = new List<KnxComObject>();
            List<MbmObject> tempMBMObjects = new List<MbmObject>();
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                {
                    tempKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]) { ExternalID = (short) tempKnxObjects.Count });
                    tempMBMObjects.Add(mExternal.MbmObjects[i]);
                }
            }
            // The enabled lists are filled only so the licence checks can count them. On failure
            // they are left filled, and they are cleared only on success.
            mInternal.EnabledKnxObjects = tempKnxObjects;
            mExternal.EnabledMbmObjects = tempMBMObjects;
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledMbmObjects.Clear();
            errorMessage = "";
            return true;
        }

        private bool CheckMBMParams()
        {
            return true;
        }

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing line-end characters are removed, for example a final "\r\n".
                // Each step cuts one character.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                //0_2-13,JSON,25.00,0
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // On any failure id and value are both set to -1. The other ref parameters are
                // left as the caller passed them.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// rowIndex reaches only the KNX side. The Modbus line is built from the value and ConfigID
        /// alone. Any exception is logged, and "" is returned.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                // Column 1 is handled by KNX, and any other column by Modbus.
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return line;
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
                string line;
                // Same column routing as CreateUpdateValueLine. A failure is logged and gives "".
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    line = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Element 0 is the KNX request and element 1 the Modbus request. If either call throws,
        /// both are returned as "", even if the first one succeeded.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string[] values = new string[2];
                values[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                values[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                return values;
            }
            catch (Exception ex)
            {
                string[] values = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return values;
            }
        }
        #endregion

        #region Excel
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Only the virtual objects are kept, and their ConfigID and ExternalID are renumbered
            // from 0 before the spreadsheet rows are added after them.
            mInternal.KnxObjects = mInternal.KnxObjects.Where(x => x.IsVirtual).ToList();
            mExternal.MbmObjects = mExternal.MbmObjects.Where(x => x.IsVirtual).ToList();
            // For example, three kept virtual objects get ConfigID and ExternalID 0, 1 and 2 on
            // each side. Each side is renumbered on its own, so the pairs stay aligned only if the
            // virtual objects come in the same order in both lists.
            int configId = 0;
            mInternal.KnxObjects.ForEach(x =>
            {
                x.ConfigID = (short)configId++;
                x.ExternalID = x.ConfigID;
            });
            configId = 0;
            mExternal.MbmObjects.ForEach(x =>
            {
                x.ConfigID = (short)configId++;
                x.ExternalID = x.ConfigID;
            });
            return AddObjectsFromExcel(excelRows, out firstError);
        }

        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // With an empty list firstError stays -1. After a full success it holds the last row's
            // number, which equals excelRows.Count.
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    // firstError is kept 1-based, so a failure points at the row being processed.
                    firstError = i + 1;
                    // Rows are applied in order. An exception stops the loop, and rows already
                    // added stay in the project.
                    ManageRowFromDataGridView(excelRows[i]);
                }
                // The grid is refreshed only when every row has been applied.
                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
            return true;
        }

        private void ManageRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isVirtual = false;
            int index = -1;

            // A data length of "-" marks a virtual row. Such a row only updates the existing error
            // object for the same device and port, and adds nothing new.
            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DATALENGTH].Value.ToString() == "-")
            {
                isVirtual = true;
            }

            // The Modbus object is extracted first, using the current count as its index. The KNX
            // object below uses its own count, which equals the Modbus count from before this row
            // was added.
            MbmObject newMBMObject = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.MbmObjects.Count, isVirtual);
            if (!isVirtual)
            {
                mExternal.MbmObjects.Add(newMBMObject);
            }
            else
            {
                // The position found in MbmObjects is used directly as the KNX index below, which
                // depends on the two lists being aligned.
                index = mExternal.MbmObjects.FindIndex(x => x.DeviceIndex == newMBMObject.DeviceIndex && x.Port == newMBMObject.Port && x.IsVirtual);
            }
            KnxComObject newJalvirixObject = mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.KnxObjects.Count, isVirtual);
            // A virtual row with no matching object is dropped without notice.
            if (isVirtual && index > -1)
            {
                mInternal.KnxObjects[index].Enabled = newJalvirixObject.Enabled;
                mInternal.KnxObjects[index].Description = newJalvirixObject.Description;
                mInternal.KnxObjects[index].ListeningGAList = newJalvirixObject.ListeningGAList;
                mInternal.KnxObjects[index].SendingGA = newJalvirixObject.SendingGA;
                mInternal.KnxObjects[index].Priority = newJalvirixObject.Priority;
                return;
            }
            if (!isVirtual)
            {
                mInternal.KnxObjects.Add(newJalvirixObject);
            }
        }

        /// <summary>
        /// Validates one spreadsheet row in three stages: the KNX cells, the Modbus cells, then the
        /// conversion cells. The copies are made writable before each protocol check. An ERROR from
        /// the KNX stage is returned at once, without the other stages running.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation output = RowValidation.VALID;
            
            DataGridViewRow tempDataRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell dataCell = (DataGridViewCell)row.Cells[i].Clone();
                dataCell.Value = row.Cells[i].Value;
                tempDataRow.Cells.Add(dataCell);
                dataCell.ReadOnly = false;
            }

            output = mInternal.CheckThisExcelRow(tempDataRow, out errorMessage, out int idxConfig);

            if (output != RowValidation.ERROR)
            {
                tempDataRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell dataCell = (DataGridViewCell)row.Cells[i].Clone();
                    dataCell.Value = row.Cells[i].Value;
                    tempDataRow.Cells.Add(dataCell);
                    dataCell.ReadOnly = false;
                }
                var outputExt = mExternal.CheckThisExcelRow(tempDataRow, out string errorMessageExt, out idxConfig);
                // RowValidation is compared by its numeric order, and the more severe result wins.
                // The conversion check runs only if the external check did not win.
                if(outputExt > output)
                {
                    errorMessage = errorMessageExt;
                    return outputExt;
                }

                RowValidation outputCon = CheckConversionRowIntegrity(row);
                if (outputCon > outputExt)
                {
                    return outputCon;
                }
            }
            // When neither later stage wins, the KNX stage's result and message are returned.
            return output;
        }
        #endregion

        /*****INTERNAL BOX CONFIG EVENTS *******/
        #region Events

        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // The sender is expected to be a Control and is matched by its Name. The project is
            // marked as changed only when the new value differs from the stored one. Other control
            // names are ignored.
            Control cont = (Control)sender;
            bool needSave = false;
            switch (cont.Name)
            {
                case "tb_physicalAddress":
                    int physicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(cont.Text);
                    if (mInternal.PhysicalAddress != physicalAddress)
                        needSave = true;
                    mInternal.PhysicalAddress = physicalAddress;
                    break;
                case "cb_useExtAddresses":
                    CheckBox cb_useExtAddr = (CheckBox)cont;
                    if (mInternal.UseExtendedAddresses != cb_useExtAddr.Checked)
                        needSave = true;
                    mInternal.UseExtendedAddresses = cb_useExtAddr.Checked;
                    break;
                default:
                    break;
            }
            if (needSave)
                UpdateNeedSave(sender, e);
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool save = false;
            // The Modbus side applies the change and decides through save whether the project has
            // to be marked as changed.
            mExternal.UpdateInfoExternal(sender, e, ref save);

            if (save)
                UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Adds or removes the "Slave Currently Read" status object for one port. Status objects
        /// are virtual with DeviceIndex -1. That is the case that PreXBLActions treats as a
        /// read-status object when it builds their KNX ExternalID.
        /// </summary>
        private void ModifyCurrentReadSignal(bool newStatus, int portIndex)
        {
            if (newStatus) //Create Status object
            {
                int objCfgId = 0;
                int increment = 1;
                // Passing -1 shifts every ConfigID up by one, so the status object can take
                // ConfigID 0 at the top.
                mInternal.IncrementIdxConfig(objCfgId - 1, increment);
                mExternal.IncrementIdxConfig(objCfgId - 1, increment);
                mInternal.CreateKNXObject(objCfgId, objCfgId, "5.010: counter pulses (0..255)", "Slave Currently Read", true, true, false, true, true, true, 3, 0, "0/0/1", "", true, true, false, "", -1);
                mExternal.CreateMBMObject(objCfgId, objCfgId, portIndex, -1, -1, -1, -1, -1, 255, -1, 0, -1, true, true);

                // After the re-sort, the new status pair sits at position 0 on both sides.
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
            } else //Delete status object if exist
            {
                // Deleting in descending ConfigID order means each removal leaves the lower
                // ConfigIDs still waiting in the list unchanged.
                List<MbmObject> readObjDel = mExternal.MbmObjects.Where(x => x.Port == portIndex && x.DeviceIndex == -1 && x.IsVirtual).ToList().OrderByDescending(o => o.ConfigID).ToList();
                foreach(var obj in readObjDel)
                {
                    DeleteObject(obj.ConfigID);
                }
            }
        }

        /// <summary>
        /// Args[0] is a bool. The device change is always applied, but the save flag and the grid
        /// refresh happen only when it is true.
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            var args = (MyEventArgs)e;
            bool needSave = (bool)args.Args[0];
            mExternal.ModifyDevice(sender);
            if (needSave)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void AddDevice(object sender, EventArgs e)
        {
            var args = (MyEventArgs)e;
            MbmDevice newDevice = new MbmDevice((MbmDevice)sender);
            bool needSave = (bool)args.Args[0];
            // NodeIndex values below the RTU node count are RTU ports. Higher values index
            // TcpNodes after the RTU nodes are subtracted.
            if (newDevice.NodeIndex < mExternal.RtuNodes.Count) //Port A or B(Port B is id after last tcpnode port)
            {
                mExternal.RtuNodes[newDevice.NodeIndex].ContainedDevices.Add(newDevice);
            }
            else
            {
                mExternal.TcpNodes[newDevice.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(newDevice);
            }

            int portIndex = newDevice.NodeIndex;
            int deviceIndex = newDevice.Index;

            // Every added device gets one comm-error pair, appended at the end with Count-based
            // IDs. The KNX object is created disabled.
            string baseName = mExternal.GetCommErrorObjectName(newDevice);

            mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.005: alarm", baseName, false, true, false, false, true, false, 3, 0, null, "", true, true, false, "", -1);
            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, portIndex, deviceIndex, 255, 255, -1, 99, 255, -1, 0, -1, true, true);
            if (needSave)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void CloneDevice(object sender, EventArgs e)
        {
            var args = (MyEventArgs)e;
            MbmDevice newDevice = new MbmDevice((MbmDevice)sender);
            bool needSave = (bool)args.Args[0];
            // Args[1] is the source device whose signals are copied. The new device arrives as the
            // sender.
            MbmDevice clonedDevice = new MbmDevice((MbmDevice)args.Args[1]);
            if (newDevice.NodeIndex < mExternal.RtuNodes.Count) //Port A or B(Port B is id after last tcpnode port)
            {
                mExternal.RtuNodes[newDevice.NodeIndex].ContainedDevices.Add(newDevice);
            }
            else
            {
                mExternal.TcpNodes[newDevice.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(newDevice);
            }

            int portIndex = newDevice.NodeIndex;
            int deviceIndex = newDevice.Index;
            string baseName = mExternal.GetCommErrorObjectName(newDevice);
            // Unlike AddDevice, the comm-error object of a cloned device is created enabled.
            mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.005: alarm", baseName, false, true, false, false, true, true, 3, 0, null, "", true, true, false, "", -1);
            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, portIndex, deviceIndex, 255, 255, -1, 99, 255, -1, 0, -1, true, true);

            // Every non-virtual signal of the source device is copied onto the new device and
            // port, appended at the end with a matching ConfigID, and the conversion ID lists are
            // carried over.
            foreach (MbmObject mbmObj in mExternal.MbmObjects.Where(x => x.DeviceIndex == clonedDevice.Index && x.Port == clonedDevice.NodeIndex && !x.IsVirtual).ToList())
            {
                // This relies on ConfigID being equal to the list position.
                KnxComObject knxObj = new KnxComObject(mInternal.KnxObjects[mbmObj.ConfigID]);
                int configID = mInternal.KnxObjects.Count;
                int exID = mInternal.KnxObjects.Count;
                // The source DPT is turned back into its text form for CreateKNXObject. The new
                // pair takes the next free index on both sides.
                mInternal.CreateKNXObject(configID, exID, JalvirixKnx.ConvertDPTValueToString(knxObj.Dpt), knxObj.Description, knxObj.U, knxObj.T, knxObj.Ri, knxObj.W, knxObj.R, knxObj.Enabled, knxObj.Priority, knxObj.UpdateGA, knxObj.SendingGA.AddressString, "", false, false, false, "", -1);
                // The new entry is replaced with a copy that carries the source's filter and
                // operation ID lists.
                KnxComObject newKNXObject = new KnxComObject(mInternal.KnxObjects[mInternal.KnxObjects.Count - 1]);
                newKNXObject.FilterIDs = knxObj.FilterIDs;
                newKNXObject.OperationIDs = knxObj.OperationIDs;
                mInternal.KnxObjects[mInternal.KnxObjects.Count - 1] = newKNXObject;

                mExternal.CreateMBMObject(configID, exID, portIndex, deviceIndex, (int)mbmObj.ReadFunc, (int)mbmObj.WriteFunc, mbmObj.DataLength, (int)mbmObj.Format, mbmObj.ByteOrder, mbmObj.Bit, mbmObj.NumOfBits, mbmObj.Address, false, false);
                MbmObject newMBMObject = new MbmObject(mExternal.MbmObjects[mExternal.MbmObjects.Count - 1]);
                newMBMObject.FilterIDs = mbmObj.FilterIDs;
                newMBMObject.OperationIDs = mbmObj.OperationIDs;
                mExternal.MbmObjects[mExternal.MbmObjects.Count - 1] = newMBMObject;
            }
            if (needSave)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        /// <summary>
        /// The sender is the template, and Args[0] is the target device. The device is placed like
        /// in AddDevice and gets an enabled comm-error pair. It then receives the template's
        /// signals, and the project is always marked as changed afterwards.
        /// </summary>
        public override void AddTemplate(object sender, EventArgs e)
        {
            ModbusTemplate template = (ModbusTemplate)sender;
            MbmDevice newDevice = new MbmDevice((MbmDevice)((MyEventArgs)e).Args[0]);
            if (newDevice.NodeIndex < mExternal.RtuNodes.Count) //Port A or B(Port B is id after last tcpnode port)
            {
                mExternal.RtuNodes[newDevice.NodeIndex].ContainedDevices.Add(newDevice);
            }
            else
            {
                mExternal.TcpNodes[newDevice.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(newDevice);
            }

            int portIndex = newDevice.NodeIndex;
            int deviceIndex = newDevice.Index;
            string baseName = mExternal.GetCommErrorObjectName(newDevice);

            mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.005: alarm", baseName, false, true, false, false, true, true, 3, 0, null, "", true, true, false, "", -1);
            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, portIndex, deviceIndex, 255, 255, 1, 99, 255, -1, 0, -1, true, true);

            // The template's KNX and Modbus lists are read in parallel by index, so the template
            // has to hold them aligned.
            List<MbmObject> templateMBMObjects = template.MBMObjects;
            List<KnxComObject> templateKNXObjects = template.KNXObjects;
            // Template conversions are merged first, so the template objects' IDs point into
            // mFilters and mOperations before they are copied.
            AddTemplateConversionsToProject(template, templateMBMObjects, templateKNXObjects);
            for (int i = 0; i < templateMBMObjects.Count; i++)
            {
                int configId = mInternal.KnxObjects.Count;
                // Disabled template signals are skipped unless ImportDisabled is set. The ConfigID
                // is taken from the current count, so there are no gaps.
                if (templateKNXObjects[i].Enabled || template.ImportDisabled)
                {
                    mInternal.CreateKNXObject(configId, configId, JalvirixKnx.ConvertDPTValueToString(templateKNXObjects[i].Dpt), templateKNXObjects[i].Description, templateKNXObjects[i].U, templateKNXObjects[i].T, templateKNXObjects[i].Ri, templateKNXObjects[i].W, templateKNXObjects[i].R, templateKNXObjects[i].Enabled, templateKNXObjects[i].Priority, templateKNXObjects[i].UpdateGA, templateKNXObjects[i].SendingGA.AddressString, "", false, false, false, "", -1);
                    KnxComObject newKNXObject = new KnxComObject(mInternal.KnxObjects[mInternal.KnxObjects.Count - 1]);
                    newKNXObject.FilterIDs = templateKNXObjects[i].FilterIDs;
                    newKNXObject.OperationIDs = templateKNXObjects[i].OperationIDs;
                    mInternal.KnxObjects[mInternal.KnxObjects.Count - 1] = newKNXObject;

                    mExternal.CreateMBMObject(configId, configId, portIndex, deviceIndex, (int)templateMBMObjects[i].ReadFunc, (int)templateMBMObjects[i].WriteFunc, templateMBMObjects[i].DataLength, (int)templateMBMObjects[i].Format, templateMBMObjects[i].ByteOrder, templateMBMObjects[i].Bit, templateMBMObjects[i].NumOfBits, templateMBMObjects[i].Address, false, false, templateMBMObjects[i].DeadBand);
                    MbmObject newMBMObject = new MbmObject(mExternal.MbmObjects[mExternal.MbmObjects.Count - 1]);
                    newMBMObject.FilterIDs = templateMBMObjects[i].FilterIDs;
                    newMBMObject.OperationIDs = templateMBMObjects[i].OperationIDs;
                    mExternal.MbmObjects[mExternal.MbmObjects.Count - 1] = newMBMObject;
                }
            }
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Merges the template's filters and then its operations into the project lists. For each
        /// template conversion i, an equal project entry is reused or the template entry is
        /// appended, and the template objects that use i are re-pointed. For example, template
        /// filter 0 equal to project filter 4 moves those objects to 4.
        /// </summary>
        private void AddTemplateConversionsToProject(ModbusTemplate template, List<MbmObject> tempMBMObjects, List<KnxComObject> tempKNXObjects)
        {
            List<int> idObjects = new List<int>();
            List<int> exObjects = new List<int>();
            for (int i = 0; i < template.Filters.Count; i++)
            {
                int convIndex = -1;
                // An existing equal conversion is reused. Otherwise the conversion is appended,
                // and the objects are remapped to the resulting index.
                if (JalvirixConversion.ConversionContained(template.Filters[i], mFilters, out convIndex))
                {
                    JalvirixKnx.UpdateConversionIdxObjects(i, convIndex, tempKNXObjects, idObjects, true);
                    IntesisMb.UpdateConversionIdxObjects(i, convIndex, tempMBMObjects, exObjects, true);
                }
                else
                {
                    mFilters.Add(template.Filters[i]);
                    convIndex = mFilters.Count - 1;
                    JalvirixKnx.UpdateConversionIdxObjects(i, convIndex, tempKNXObjects, idObjects, true);
                    IntesisMb.UpdateConversionIdxObjects(i, convIndex, tempMBMObjects, exObjects, true);
                }
            }
            // The remapping bookkeeping is cleared between filters and operations, because the two
            // use separate index spaces.
            idObjects.Clear();
            exObjects.Clear();
            for (int i = 0; i < template.Operations.Count; i++)
            {
                int convIndex = -1;
                if (JalvirixConversion.ConversionContained(template.Operations[i], mOperations, out convIndex))
                {
                    JalvirixKnx.UpdateConversionIdxObjects(i, convIndex, tempKNXObjects, idObjects, false);
                    IntesisMb.UpdateConversionIdxObjects(i, convIndex, tempMBMObjects, exObjects, false);
                }
                else
                {
                    mOperations.Add(template.Operations[i]);
                    convIndex = mOperations.Count - 1;
                    JalvirixKnx.UpdateConversionIdxObjects(i, convIndex, tempKNXObjects, idObjects, false);
                    IntesisMb.UpdateConversionIdxObjects(i, convIndex, tempMBMObjects, exObjects, false);
                }
            }
        }

        /// <summary>
        /// The lists are passed as new List instances, so GenerateTemplate cannot change the
        /// project lists themselves. A success message is shown, and a failure shows nothing here.
        /// </summary>
        private void CreateTemplate(object sender, EventArgs e)
        {
            MbmDevice newDevice = new MbmDevice((MbmDevice)sender);
            ModbusTemplate template = new ModbusTemplate();
            bool success = template.GenerateTemplate(newDevice, mInternal.KnxObjects.ToList(), mExternal.MbmObjects.ToList(), mFilters.ToList(), mOperations.ToList());
            if (success)
            {
                MetroMessageBox.Show(Application.OpenForms[0], Protocols.MB.External.Resources.export_template_success, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void RemoveDevice(object sender, EventArgs e)
        {
            var args = (MyEventArgs)e;
            MbmDevice deletedDevice = new MbmDevice((MbmDevice)sender);
            bool needSave = (bool)args.Args[0];
            // Only the device's virtual objects are deleted. Its real signals are kept but
            // detached (device and port set to -1), and higher device indexes on the same port
            // move down by one.
            List<MbmObject> toDelete = mExternal.MbmObjects.Where(x => x.IsVirtual && x.DeviceIndex == deletedDevice.Index && x.Port == deletedDevice.NodeIndex).ToList().OrderByDescending(o => o.ConfigID).ToList();
            foreach (MbmObject obj in toDelete)
            {
                DeleteObject(obj.ConfigID);
            }
            // The device is removed from its node only after its virtual objects are gone.
            mExternal.DeleteDevice(deletedDevice);
            for (int i = 0; i < mExternal.MbmObjects.Count; i++)
            {
                // For example, removing device 2 on port 0 detaches device 2's signals, renumbers
                // device 3 as 2, and leaves device 1 and other ports unchanged. Objects already
                // detached (DeviceIndex -1) are skipped.
                MbmObject oldObj = new MbmObject(mExternal.MbmObjects[i]);
                if (oldObj.DeviceIndex != -1)
                {
                    if (oldObj.Port == deletedDevice.NodeIndex && oldObj.DeviceIndex == deletedDevice.Index)
                    {
                        oldObj.DeviceIndex = -1;
                        oldObj.Port = -1;
                    }
                    else if (oldObj.Port == deletedDevice.NodeIndex && oldObj.DeviceIndex > deletedDevice.Index)
                    {
                        oldObj.DeviceIndex--;
                    }
                }
                mExternal.MbmObjects[i] = oldObj;
            }
            if (needSave)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void ModifyTCPNode(object sender, EventArgs e)
        {
            // The sender carries the complete new node list. The nodes are copied and each gets a
            // new device list, while the device objects themselves are shared with the sender's
            // lists. The objects referring to those ports are not changed here.
            List<MbmTcpNode> newNodes = (List<MbmTcpNode>)sender;
            mExternal.TcpNodes.Clear();
            foreach (MbmTcpNode node in newNodes)
            {
                MbmTcpNode newNode = new MbmTcpNode(node);
                newNode.ContainedDevices = new List<MbmDevice>(node.ContainedDevices.ToList());
                mExternal.TcpNodes.Add(newNode);
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        private void ModifyRtuNode(object sender, EventArgs e)
        {
            List<MbmRtuNode> newNodes = (List<MbmRtuNode>)sender;
            // The old poll-read flags are saved by position before the list is cleared, so each
            // new node can be compared with the node that used to be at the same position.
            List<bool> currentReadArr = new List<bool>();
            foreach(MbmRtuNode node in mExternal.RtuNodes)
            {
                currentReadArr.Add(node.PollEnableReadSignal);
            }
            mExternal.RtuNodes.Clear();
            foreach (MbmRtuNode node in newNodes)
            {
                // IsOnlyPortB is forced to true on every node, as in the V4 import.
                MbmRtuNode newNode = new MbmRtuNode(node) { IsOnlyPortB = true };
                newNode.ContainedDevices = new List<MbmDevice>(node.ContainedDevices.ToList());
                mExternal.RtuNodes.Add(newNode);

                // The status object changes only when the poll-read option of this node changed,
                // compared by position with the old node list.
                if(node.PollEnableReadSignal != currentReadArr[newNodes.IndexOf(node)]) //Only if there is modification create the status register
                    ModifyCurrentReadSignal(node.PollEnableReadSignal, newNodes.IndexOf(node));
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }
        
        private void DeleteTCPNode(object sender, EventArgs e)
        {
            int indexDeleted = (int)sender;
            mExternal.TcpNodes.RemoveAt(indexDeleted);
            // The TCP node's port is its index plus the RTU node count. Its virtual objects are
            // removed before the remaining nodes are renumbered.
            List<MbmObject> toDelete = mExternal.MbmObjects.Where(x => x.IsVirtual && x.Port == indexDeleted + mExternal.RtuNodes.Count).ToList().OrderByDescending(o => o.ConfigID).ToList();
            foreach (MbmObject obj in toDelete)
            {
                DeleteObject(obj.ConfigID);
            }
            mExternal.UpdateTCPNodesAfterDelete(indexDeleted);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        private void AddTCPNode(object sender, EventArgs e)
        {
            // A new TCP node always starts with no devices, whatever the sender's copy contained.
            MbmTcpNode newNode = new MbmTcpNode((MbmTcpNode)sender);
            newNode.ContainedDevices = new List<MbmDevice>();
            mExternal.TcpNodes.Add(newNode);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        private void ModifyMedia(object sender, EventArgs e)
        {
            // The sender carries the new media value as an int.
            mExternal.Media = (int)sender;
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }
        private void ManagePollRecords(object sender, EventArgs e)
        {
            int objReturn = -1;
            ErrorCheckProject error;
            bool showWarning;
            string messageResult;
            string warningMessage;
            // The poll records are only opened for a project that passes CheckProject. Otherwise a
            // message shows why. In the SIGNAL case, objReturn + 1 is shown, so ConfigID 4 is
            // reported as object 5.
            if (!CheckProject(ref objReturn, false, out error, out messageResult, out showWarning, out warningMessage))
            {
                switch (error)
                {
                    case ErrorCheckProject.NO_SIGNALS:
                        MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + Properties.Resources.message_projectNoSignals + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    case ErrorCheckProject.SIGNAL:
                        MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + messageResult + ". " + Properties.Resources.message_CheckObject + " " + (objReturn + 1).ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    default:
                        MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + messageResult + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                }
            }
            else
            {
                // PreXBLActions fills the enabled and poll lists that the poll-record dialog
                // reads. A failure is only logged.
                if (!PreXBLActions(out messageResult))
                {
                    SessionLog.WriteError(messageResult);
                }
                using (frmPollRecords form = new frmPollRecords(mExternal))
                {
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();
                    // The register limits are kept only when the dialog closes with OK. The
                    // project is still marked as changed and refreshed in either case.
                    if (form.DialogResult == DialogResult.OK)
                    {
                        mExternal.PollRecordMaxReg = form.max_data;
                        mExternal.PollRecordMissReg = form.missing_registers;
                    }
                }
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        #endregion Events

        #region Common events
        /// <summary>
        /// KNX column indexes start at 0, and Modbus indexes are offset by the KNX column count.
        /// With 12 KNX columns, Modbus column 0 is reported as 12.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> colList = new List<int>();
            int indexStart = 0;
            mInternal.GetVisibleColumns(colList, indexStart);
            indexStart += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(colList, indexStart);
            return colList;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var output = new List<DataGridViewColumn>();
            // The conversion columns are added only when conversions are enabled for the project.
            if (ConversionsEnabled())
                output.AddRange(JalvirixConversion.GetColumnHeaders());
            return output;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            var form = (frmInternalKNX)_form;
            // Shows the numeric physical address in text form, the reverse of the conversion in
            // UpdateInfoInternal.
            form.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            form.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            var form = (frmExternalMBM)_form;
            mExternal.LoadFormOptions(form);
        }

        public override string GetButtonValue(object value, int columnIndex)
        {
            // Only KNX columns cycle through flag values. Any other column gets a two-space text.
            string buttonText = "  ";
            string currentValue = (string)value;
            if (columnIndex < mInternal.ColumnsCount)
            {
                buttonText = mInternal.GetNextFlagValue(currentValue, columnIndex);
            }
            return buttonText;
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Two controls of the shared signals tab are hidden. The register and group-address
            // auto-enumeration events are routed to this project.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            stuControl.AutoEnumRegister += new EventHandler<MyEventArgs>(AutoEnumRegister);
            stuControl.AutoEnumKNX += new EventHandler<MyEventArgs>(AutoEnumKNX);

            return stuControl;
        }


        internal override bool RequireEnableColumns(int columnIndex, out List<int> colsToEnable)
        {
            colsToEnable = new List<int>();
            // Changing the format can switch a row between bit-field and non-bit-field use, so the
            // bit and bit-length columns are listed to be re-enabled before the row is checked
            // again.
            if (columnIndex == (mInternal.ColumnsCount + mExternal.COL_FORMAT))
            {
                colsToEnable.Add(mInternal.ColumnsCount + mExternal.COL_BIT);
                colsToEnable.Add(mInternal.ColumnsCount + mExternal.COL_BITLENGHT);
                return true;
            }
            return false;
        }
        #endregion

        #region AutoEnumEvents
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct aes = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection dgcvSelectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            // Args[0] carries the selected cells. The project is marked as changed only when the
            // Modbus side reports that the enumeration succeeded.
            if (!mExternal.AutoEnumRegisters(aes.StartIndex, aes.Increment, dgcvSelectedCells, mInternal.ColumnsCount))
                return;
            UpdateNeedSave(sender, e);
        }

        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            KnxAutoEnumStruct aes = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection dgcvSelectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            // Same as AutoEnumRegister, but for KNX group addresses with a start address,
            // increment and level.
            if (!mInternal.AutoEnumGroupAddresses(aes.StartAddress, aes.Increment, aes.Level, dgcvSelectedCells, mInternal.ColumnsCount))
                return;
            UpdateNeedSave(sender, e);
        }

        #endregion

        #region CommonBasicEvents

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // For example, moving a row with ID 3 above a row with ID 2 makes it show 2 and the
            // other row show "3", so the IDs stay in ascending order on screen.
            int temporary = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            // Cell 0 and the first external column both show the ConfigID, so both are swapped
            // between the two rows.
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = temporary.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = temporary.ToString();
        }


        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            // Columns beyond both protocol blocks, such as the conversion columns, always allow
            // changing several rows at once.
            bool result = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                result = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                result = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return result;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // Only the device's state counts here. The KNX object's own Enabled flag is not
            // checked.
            if (mExternal.IsEnabledDevice(mExternal.MbmObjects[objectId]))
            {
                return true;
            }
            return false;
        }
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            // The Modbus check receives a column index relative to its own block, and whether the
            // row's object is binary or a bit field. For KNX columns that relative index is
            // negative.
            if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, (columnIndex - mInternal.ColumnsCount), IntesisMb.ObjectIsBinary(mExternal.MbmObjects[rowIndex]), IntesisMb.ObjectIsBitField(mExternal.MbmObjects[rowIndex])))
            {
                return false;
            }

            // Column indexes beyond both protocol blocks belong to the conversion columns.
            if(columnIndex > (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count) && !CheckConversionMultiAllowed(firstRowIndex, rowIndex))
            {
                return false;
            }
            return true;
        }


        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            // Conversions can be changed on several rows at once only when both sides allow it.
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        #endregion CommonBasicEvents

        #region S700
        /// <summary>
        /// Return InternalProtocol object
        /// </summary>
        public override Protocols.InternalProtocol GetInternalProtocol() { return mInternal; }

        /// <summary>
        /// Check if both devices are backwards compatible
        /// </summary>
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version connectedFWVersion = new Version(connectedDevice.AppVersion); //major.minor
                if (connectedFWVersion < new Version("1.0.4.0")) //Before KNX extended compatibility
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message);
                return true; //cancel check if fail
            }
        }
        #endregion S700

        /// <summary>
        /// For example, rows with DeviceIndex 0, 0, 1 get a border only between the second and
        /// third. An out-of-range lastIndex throws, is logged, and gives no border.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // objIndex being equal to the count means it is past the end, so no border is
                // drawn. A border separates rows whose device index differs.
                if (objIndex == mExternal.MbmObjects.Count)
                    return false;

                if (mExternal.MbmObjects[objIndex].DeviceIndex != mExternal.MbmObjects[lastIndex].DeviceIndex)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // Checks of a single protocol block are delegated to that side without changes.
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            // The Modbus side receives a column relative to its own block. Columns past both
            // blocks are always accepted.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out _);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out _);
            }
            else
            {
                return true;
            }
        }

        internal override bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
        {
            // Only the KNX DPT column uses the custom combo box drawing.
            if (columnIndex == mInternal.COL_DPT)
                return true;
            return false;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // When disabled rows are hidden, a row is visible only if both its device and its KNX
            // object are enabled.
            if (HideDisabledRows)
            {
                row.Visible = (mExternal.IsEnabledDevice(mExternal.MbmObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled);
            }
            else
            {
                row.Visible = true;
            }
        }

        public override void InitializeComponentsToValidate()
        {
            mExternal.InitializeComponentsToValidate();
        }

        public override void FinalizeComponentsToValidate()
        {
            mExternal.FinalizeComponentsToValidate();
        }

        public override int[] GetExternalIdxSelectables()
        {
            // Twelve external column indexes, 0 to 11, are offered as selectable.
            return new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        }

        #region Gateway UI
        public override bool HasGatewayImage { get { return true; } }
        public override bool HasModelSelector { get { return true; } }
        public override bool HasGatewayInformation { get { return true; } }

        public override bool HasSupportedLicenses { get { return true; } }

        public override bool HasSupportedOrderCodes { get { return true; } }

        /// <summary>
        /// No image path is given, even though HasGatewayImage is true.
        /// </summary>
        public override string GetImagePath { get { return null; } }

        public override string[] GetInformationGateway { get { return new string[] { "*Some extra features are only available for S700 products" }; } }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // These five tiers match the numbers that UpdateProjectLicense and GetLicenseComment
            // accept.
            return new string[] { "100 points", "250 points", "600 points", "1200 points", "3000 points" };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // A single order code is offered, whatever the template type.
            return new string[] { "INKNXMBM***vv00" };
        }

        #endregion
    }
}
