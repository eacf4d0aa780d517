/*
 * Ties a BACnet side (mInternal), a Modbus master side (mExternal) and an extra Modbus slave side
 * (mExtraMBS) into one gateway project. Each signal is a pair: BacObjects[i] and MbmObjects[i] sit
 * at the same list position and share a ConfigID, so every add, insert, delete, move and sort is
 * applied to both lists. Projects arrive from XML, legacy v4 INI and signal files, Excel rows, or
 * grid and form events. Before a binary configuration is built, PreXBLActions copies active pairs
 * on enabled devices into the Enabled* lists, orders them and cross-links their ExternalIDs,
 * building a link table when the extra protocol is MBS. A lazily created Mutex serialises grid
 * population with several device and node handlers.
 */
using CSharpAnalytics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ClosedXML.Excel;
using QuameTix.Common;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Properties;
using QuameTix.Protocols;
using SelroTor;

namespace QuameTix.Projects
{
    /// <summary>
    /// Many methods index BacObjects and MbmObjects with the same position, or use a ConfigID as a
    /// list index. Both only work while the two lists have equal length, are ordered by ConfigID
    /// and are numbered from 0 without gaps. That is why the insert paths re-sort both lists after
    /// creating objects, and why DeleteObject renumbers both.
    /// </summary>
    public class JalvirixProjectBacnetMbm : IntesisProject
    {
        /// <summary>
        /// BACnet side of each signal pair. The constructor hooks its grid-refresh, single-cell and
        /// need-save notifications to this project's own events, so UI updates raised inside it
        /// reach the host through this class.
        /// </summary>
        public InternalBacNet mInternal { get; set; }
        /// <summary>
        /// Modbus master side: RTU nodes, TCP nodes, the devices inside them and the MbmObjects
        /// that pair with BacObjects. Ports are numbered RTU nodes first and TCP nodes after them,
        /// so TCP node n is port n + RtuNodes.Count.
        /// </summary>
        public ExternalMbm mExternal { get; set; }
        /// <summary>
        /// Extra slave-side protocol. The constructor creates a default instance so the save, XBL
        /// and form methods always have one; ParseExtraProtocol replaces it when the project holds
        /// an "MBS" extra node.
        /// </summary>
        private InternalMbs mExtraMBS;

        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;
        /// <summary>
        /// Communication object received in InitializeInternalComms and handed to the BACnet form
        /// there.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// Created on first use by whichever method needs it first. A Mutex is re-entrant for the
        /// thread that owns it. So if a grid refresh raised inside ModifyDevice, AddDevice,
        /// ModifyRtuNode or AddTCPNode reaches PopulateSignalsGridView on the same thread, it does
        /// not block itself.
        /// </summary>
        private Mutex updateSignalsMutexBacMbm;

        /// <summary>
        /// Most handlers below invoke these events without a null check. Invoking an event that has
        /// no subscriber throws NullReferenceException, so the host must subscribe before any form
        /// or grid handler runs. Only AddTemplate checks for null first.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;

        /// <summary>
        /// Identifies the application for this project type. CheckBWCompatibility and
        /// CheckBACDescriptionRestriction compare a connected device's app id against this and
        /// related values.
        /// </summary>
        public override AppId ApplicationID
        {
            get
            {
                return AppId.IBOX_BAC_MBM;
            }
        }

        /// <summary>
        /// Builds the three protocol sides. The BACnet side is told its platform and whether
        /// descriptions are allowed before any project data is parsed. Passing initializeForm
        /// through lets the sides be created without forms, for example for tests or batch
        /// conversion.
        /// </summary>
        public JalvirixProjectBacnetMbm(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            mInternal = new InternalBacNet(initializeForm);
            // Both the internal-only and the general grid-refresh notifications of the BACnet side
            // go to the same UpdateSignals handler, so either one refreshes the whole grid.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;
            mInternal.Platform = PlatformGw.KTS;
            // With no device known yet, IsBacDescriptionAllowed(null) goes to
            // CheckBACDescriptionRestriction with a null device and checkLicence false. Neither
            // guarded branch runs, so the flag starts true. ApplyRestrictions re-evaluates it once
            // a device is known.
            mInternal.BacDescriptionAllowed = IsBacDescriptionAllowed(null);

            mExternal = new ExternalMbm(Internal_Protocol.BACNET, initializeForm);
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            // Register auto-enumeration requests from the Modbus side are forwarded through
            // AutoEnumColMainHandler to the host.
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            // Default extra-protocol instance used until a parsed "MBS" node replaces it. Saving
            // or building XBL without parsing serialises this default.
            mExtraMBS = new InternalMbs(true, initializeForm, 30000);

            // Both OEM codes are added to the list the base class keeps for this project.
            OemCodes.Add(OemCode_UsrManual.JALVIRIX_OEM);
            OemCodes.Add(OemCode_UsrManual.JALNOBEX);
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override bool HasS700ProjectAvailable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Only the description allowance is refreshed for the newly known device. The form
        /// controls passed in are not touched here.
        /// </summary>
        public override void ApplyRestrictions(Control frmInternal, Control frmExternal, DiscoveredDevice device)
        {
            mInternal.BacDescriptionAllowed = IsBacDescriptionAllowed(device);
        }

        /// <summary>
        /// A device whose Platform string equals "700 Series" is allowed at once. Anything else,
        /// including null, is decided by CheckBACDescriptionRestriction with checkLicence false.
        /// That denies a connected IBOX_BACIP_MBM device and older IBOX_BAC_MBM or IBOX_BAC_MBM_2S
        /// firmware, and allows the rest.
        /// </summary>
        private bool IsBacDescriptionAllowed(DiscoveredDevice device)
        {
            if ((device != null) && (device.Platform == "700 Series"))
                return true;
            else
            {
                string message;
                return CheckBACDescriptionRestriction(device, out message);
            }
        }

        #region v5.0 Parsing
        /// <summary>
        /// XML parsing is delegated wholly to each protocol side. These methods only pick which
        /// side receives the node.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// The ProtocolType attribute selects the extra protocol. A node without that attribute
        /// makes the indexer return null, and the following .Value throws. Only "MBS" changes
        /// state; "ASCII" and unknown types leave the default instance in place.
        /// </summary>
        public override void ParseExtraProtocol(XmlNode node)
        {
            string extraProtocolType = node.Attributes["ProtocolType"].Value.ToString();
            switch (extraProtocolType)
            {
                case "MBS":
                    {
                        // A fresh instance, built with its form, replaces the constructor default
                        // before parsing, so nothing from the default carries over.
                        mExtraMBS = new InternalMbs(true, true, 30000);
                        mExtraMBS.ParseProtocolXML(node);
                        break;
                    }
                case "ASCII":
                    {
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion
        
        #region v5.0 Save
        /// <summary>
        /// Saving mirrors parsing: each side writes its own XML. The ref node argument is handed on
        /// by value to the side's GetXMLProtocol.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Always serialises mExtraMBS. When no extra node was parsed, this is the default instance
        /// from the constructor.
        /// </summary>
        public override XmlElement GetExtraXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExtraMBS.GetXMLProtocol(node, xDoc);
        }
        #endregion

        #region v4.0 Parsing

        /// <summary>
        /// Converts a v4 INI [BACNET] section into the BACnet side. DevName, Device, Port and
        /// EnableBBMD are read from the file. The other settings get fixed values because the v4
        /// file does not carry them. An empty Device or Port value makes Convert throw
        /// FormatException, which is caught and reported as PARSE_INT_PROTOCOL.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            try
            {
                this.mInternal.DeviceName = iniFile.IniReadValue("BACNET", "DevName", "");
                // These are set to fixed values rather than read from the INI, so every v4 project
                // starts with the same media, naming, password, foreign-device, BBMD address,
                // MS/TP and timeout settings.
                this.mInternal.Media = true;
                this.mInternal.AutoBacName = false;
                this.mInternal.Password = "admin";
                this.mInternal.DeviceInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Device", ""));
                this.mInternal.UdpPort = Convert.ToUInt16(iniFile.IniReadValue("BACNET", "Port", ""));

                this.mInternal.IsForeignDevice = false;
                this.mInternal.BbmdIP = "1.1.1.1";
                this.mInternal.RegistrationTTL = 300;
                // Contains("1") makes any value holding a 1 enable BBMD; an empty or missing key
                // gives false.
                this.mInternal.IsBBMD = iniFile.IniReadValue("BACNET", "EnableBBMD", "").Contains("1");

                this.mInternal.MaxMasters = 127;
                this.mInternal.MaxInfoFrames = 1;
                this.mInternal.MacAddress = 1;
                this.mInternal.Baudrate = 0;
                this.mInternal.PfmTimeout = 60;
                this.mInternal.TpTimeout = 60;

                // A Modbus_TCP project creates its BACnet objects in ParseExternalProtocolFromV4,
                // through ParseModbusTCPErrorSignalsV4, the comm-error loop and
                // ParseObjectsFromModbusTCPProject. Parsing them here as well would duplicate
                // every signal.
                if (externalName != "Modbus_TCP")
                    this.mInternal.ParseBACObjectsFromV4(signalsFile, externalName);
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
        /// Converts the v4 [Modbus] (RTU) or [Modbus_TCP] section into RTU or TCP nodes, devices
        /// and object pairs. Any other externalName returns true without changes. conversions is
        /// filled only by the RTU branch; it stays null otherwise, which
        /// CreateAndAssignV4Conversions accepts. Any exception returns false with
        /// PARSE_EXT_PROTOCOL.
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
                        // Two RTU nodes are always created because other methods read RtuNodes[1]
                        // directly. Only node 0 receives the v4 serial settings and devices; node
                        // 1 stays at its defaults.
                        mExternal.RtuNodes = new List<MbmRtuNode>
                        {
                            new MbmRtuNode(),
                            new MbmRtuNode()
                        };

                        mExternal.Media = (int)MbsMedia.RTU;
                        // Baud rates below 1200 are raised to 1200. A stored 600, for instance,
                        // becomes 1200. An empty value makes Convert throw, which ends the parse.
                        int baudrate = Convert.ToInt32(V4Utils.ExtractV4Value(true, iniFile.IniReadValue("Modbus", "Baudios", "")));
                        if (baudrate < 1200)
                            baudrate = 1200;
                        mExternal.RtuNodes[0].BaudRate = baudrate;
                        // The v4 parity code also encodes stop bits. Codes 0, 1 and 2 keep their
                        // parity with 1 stop bit. Code 3 becomes parity 0 with 2 stop bits. Any
                        // other value falls back to parity 0 with 1 stop bit. Example: "3" gives
                        // Parity 0, StopBits 2.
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
                        // and1Condition is the inverse of the MSB_LSB flag: Convert.ToBoolean(int)
                        // is true for any non-zero value, so "1" yields false and "0" yields true.
                        bool and1Condition = !Convert.ToBoolean(Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("Modbus",
                                                                                "MSB_LSB", ""))));
                        int deviceCount = Convert.ToInt32(iniFile.IniReadValue("Modbus", "Maquinas", ""));
                        // and2Condition is true only when AddModBus reads exactly "0". Both flags
                        // go to the object parser, which decides how registers are read from the
                        // v4 file.
                        bool and2Condition = V4Utils.ExtractV4Value(false, iniFile.IniReadValue("Modbus",
                                                                            "AddModBus", "")) == "0"; //Compatibility between v4 and v5
                        // Device keys in the INI are 1-based while device indexes are 0-based. For
                        // i = 0 the loop reads M1-Activada, M1-Num and M1-Nom. SlaveIndex is first
                        // set to i and then overwritten with the M{i+1}-Num value. An empty name
                        // becomes "Device 0".
                        for (int i = 0; i < deviceCount; i++)
                        {
                            MbmDevice mbmDevice = new MbmDevice();
                            mbmDevice.NodeIndex = 0;
                            mbmDevice.SlaveIndex = i;
                            mbmDevice.Index = i;
                            mbmDevice.Enabled = iniFile.IniReadValue("Modbus", "M" + (i + 1) +
                                                                "-Activada", "").Contains("1");
                            mbmDevice.SlaveIndex = Convert.ToInt32(iniFile.IniReadValue("Modbus",
                                                                    "M" + (i + 1) + "-Num", ""));
                            mbmDevice.Name = iniFile.IniReadValue("Modbus", "M" + (i + 1) +
                                                                "-Nom", "");
                            mbmDevice.Timeout = 1000;
                            mbmDevice.Manufacturer = "";
                            if (mbmDevice.Name == "")
                                mbmDevice.Name = "Device " + i;

                            mExternal.RtuNodes[0].ContainedDevices.Add(mbmDevice);
                        }

                        // Devices must already be in RtuNodes[0] here, because the object parser
                        // runs after the device loop and assigns objects to those devices. The
                        // conversions it finds are later attached by CreateAndAssignV4Conversions.
                        mExternal.ParseMBM_RTUObjectsFromBACV4(signalsFile, and1Condition, and2Condition, out conversions);

                        // Each device on port 0 that has no fixed virtual object yet gets one
                        // comm-error pair: a BI BACnet object named by GetCommErrorObjectName and
                        // a matching Modbus object without a write function. Both use the current
                        // list count as ConfigID, so the two lists grow in step. Devices that
                        // already have one are skipped, so no second error signal is added.
                        foreach (MbmDevice dev in mExternal.RtuNodes[0].ContainedDevices)
                        {
                            if (mExternal.MbmObjects.Where(x => x.DeviceIndex == dev.Index &&
                                x.Port == 0 && x.IsFixed && x.IsVirtual).ToList().Count == 0)
                            {
                                int nodeIndex = dev.Index;
                                int portIndex = 0;
                                string communicationErrorName = mExternal.GetCommErrorObjectName(dev);

                                this.mInternal.CreateBacNetObject(communicationErrorName, BacnetType.BI, false, -1, 255, -1, -1, this.mInternal.BacObjects.Count, this.mInternal.BacObjects.Count, true, true, -1, -1, false, "", -1, false, -1);
                                this.mExternal.CreateMBMObject(this.mExternal.MbmObjects.Count, this.mExternal.MbmObjects.Count, portIndex, nodeIndex, 255, (int)ModbusFunction.NO_FUNCTION, -1, 99, 255, -1, 0, -1, true, true, 0f);
                            }
                        }
                        break;
                    // TCP devices come from the signals file per node rather than from the INI.
                    // Two empty RTU nodes are still created so that port numbering puts TCP node 0
                    // at port 2.
                    case "Modbus_TCP":
                        mExternal.Media = (int)MbsMedia.TCP;
                        mExternal.RtuNodes = new List<MbmRtuNode>
                        {
                            new MbmRtuNode(),
                            new MbmRtuNode()
                        };
                        int nodeNumber = Convert.ToInt32(iniFile.IniReadValue("Modbus_TCP", "Maquinas", ""));
                        and1Condition = !Convert.ToBoolean(Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("Modbus_TCP",
                                                              "MSB_LSB", ""))));
                        and2Condition = V4Utils.ExtractV4Value(false, iniFile.IniReadValue("Modbus_TCP",
                                                               "AddModBus", "")) == "0"; //Compatibility between v4 and v5

                        // Node keys are again 1-based: i = 0 reads M1-Port, M1-IP, M1-Activada and
                        // M1-Nom. IPAddress.Parse throws on an empty or malformed address, which
                        // aborts the whole external parse. The enabled flag is passed to
                        // GetMBMDevicesInNodeV4 so devices inherit it.
                        for (int i = 0; i < nodeNumber; i++)
                        {
                            MbmTcpNode mbmTcpNode = new MbmTcpNode();
                            mbmTcpNode.Index = i;
                            mbmTcpNode.Port = Convert.ToInt32(iniFile.IniReadValue("Modbus_TCP", "M"
                                                                                          + (i + 1) + "-Port", ""));
                            mbmTcpNode.IPAddress = IPAddress.Parse(iniFile.IniReadValue("Modbus_TCP", "M"
                                                                                        + (i + 1) + "-IP", ""));
                            bool enabled = iniFile.IniReadValue("Modbus_TCP", "M" + (i + 1) +
                                                                    "-Activada", "").Contains("1");
                            mbmTcpNode.ContainedDevices = mExternal.GetMBMDevicesInNodeV4(signalsFile, mbmTcpNode.Index, enabled);
                            mbmTcpNode.Description = iniFile.IniReadValue("Modbus_TCP", "M" + (i + 1) +
                                                                                "-Nom", "");

                            if (mbmTcpNode.Description == "")
                                mbmTcpNode.Description = "Node " + i;

                            mExternal.TcpNodes.Add(mbmTcpNode);
                        }
                        // Order matters. The error signals from the file are created first. The
                        // loop then adds comm-error pairs only for devices still lacking one. It
                        // tests Port against node.Index + RtuNodes.Count, the same numbering
                        // ParseModbusTCPErrorSignalsV4 derives from its 1-based node id (nodeId 1
                        // gives 1 + 2 - 1 = 2 = node 0 + 2). Only then are the ordinary BACnet and
                        // Modbus objects parsed.
                        ParseModbusTCPErrorSignalsV4(signalsFile);
                        foreach (MbmTcpNode node in mExternal.TcpNodes)
                        {
                            foreach (MbmDevice dev in node.ContainedDevices)
                            {
                                if (mExternal.MbmObjects.Where(x => x.DeviceIndex == dev.Index
                                            && x.Port == node.Index + mExternal.RtuNodes.Count && x.IsFixed && x.IsVirtual).ToList().Count == 0)
                                {
                                    int nodeIndex = dev.Index;
                                    int portIndex = node.Index + mExternal.RtuNodes.Count;
                                    string communicationErrorName = mExternal.GetCommErrorObjectName(dev);

                                    this.mInternal.CreateBacNetObject(communicationErrorName, BacnetType.BI, false, -1, 255, -1, -1, this.mInternal.BacObjects.Count, this.mInternal.BacObjects.Count, true, true, -1, -1, false, "", -1, false, -1);
                                    this.mExternal.CreateMBMObject(this.mExternal.MbmObjects.Count, this.mExternal.MbmObjects.Count, portIndex, nodeIndex, 255, (int)ModbusFunction.NO_FUNCTION, -1, 99, 255, -1, 0, -1, true, true, 0f);
                                }
                            }
                        }
                        this.mInternal.ParseObjectsFromModbusTCPProject(signalsFile, mExternal.TcpNodes);
                        this.mExternal.ParseMBM_TCPObjectsFromBACV4(signalsFile, and1Condition, and2Condition);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex2)
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                SessionLog.WriteError("Error on parse int protocol", ex2);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the tab-separated v4 signals file, skipping its first four lines. Each row whose
        /// fourth column starts with "0" becomes one BACnet/Modbus pair per device of its TCP node.
        /// Column 1 is the 1-based node id, 7 the name, 9 the type (the text before the first '-',
        /// parsed as BacnetType), 10 the instance and 11 the writable flag. The Modbus objects
        /// carry NO_FUNCTION for both read and write.
        /// </summary>
        private void ParseModbusTCPErrorSignalsV4(string signalsFile)
        {
            string[] allLines = System.IO.File.ReadAllLines(signalsFile);
            // Starting at 4 skips the header lines. A row with fewer than twelve tab-separated
            // fields throws IndexOutOfRangeException, which ends the external parse.
            for (int i = 4; i < allLines.Length; i++)
            {
                bool nodeDisabled = false;
                string[] signal = allLines[i].Split('\t');
                // Create signal
                if (signal[3].StartsWith("0"))
                {
                    // nodeId is 1-based, so TcpNodes[nodeId - 1] is the node and the port is
                    // nodeId + RtuNodes.Count - 1. With two RTU nodes, nodeId 1 maps to port 2.
                    int nodeId = Convert.ToInt32(signal[1]);
                    // Node ids beyond the number of TCP nodes are ignored.
                    if (nodeId > mExternal.TcpNodes.Count)
                    {
                        nodeDisabled = true;
                    }
                    int nodeIndex = nodeId + mExternal.RtuNodes.Count - 1;

                    int bacnetType = Convert.ToInt32(signal[9].Split('-')[0]);

                    // An empty instance column leaves -1, which is passed to CreateBacNetObject
                    // for the BACnet instance.
                    int bacnetInstance = -1;
                    if (signal[10] != string.Empty)
                        bacnetInstance = Convert.ToInt32(signal[10]);

                    // Any "1" in the column marks the BACnet object writable.
                    bool internalWritable = signal[11].Contains("1");

                    if (!nodeDisabled)
                    {
                        // The row is repeated for every device in the node, so a node with three
                        // devices yields three pairs. All of them share the name from column 7 and
                        // differ only in device index.
                        foreach (MbmDevice dev in mExternal.TcpNodes[nodeId - 1].ContainedDevices)
                        {
                            this.mInternal.CreateBacNetObject(signal[7], (BacnetType)bacnetType, internalWritable, -1, 255, -1,
                                                        -1, this.mInternal.BacObjects.Count, this.mInternal.BacObjects.Count, true, true, bacnetInstance, -1, false, "", -1, false, -1);
                            this.mExternal.CreateMBMObject(this.mExternal.MbmObjects.Count, this.mExternal.MbmObjects.Count, nodeIndex, dev.Index, (int)ModbusFunction.NO_FUNCTION, (int)ModbusFunction.NO_FUNCTION,
                                                        255, 99, 255, -1, 0, 255, true, true, 0f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches each conversion found while parsing v4 objects. AddConversionIfNotContained
        /// reuses an equal entry in mOperations, or appends one named with the "V4_" prefix, and
        /// reports its index. That index goes to the BACnet object as not inverted and to the
        /// Modbus object as inverted, both looked up with ConfigID as list position. The result is
        /// true whether or not any conversions exist.
        /// </summary>
        internal override bool CreateAndAssignV4Conversions(List<ConversionV4> discoveredConversions)
        {
            if (discoveredConversions != null && discoveredConversions.Any())
            {
                foreach (ConversionV4 conversionV4 in discoveredConversions)
                {
                    int convIndex = -1;
                    JalvirixConversion.AddConversionIfNotContained(conversionV4.Conversion, this.mOperations, out convIndex, "V4_");
                    this.mInternal.BacObjects[conversionV4.ConfigID].OperationIDs.Add(new ConversionId
                    {
                        IsInverted = false,
                        ConversionIndex = (short)convIndex
                    });
                    this.mExternal.MbmObjects[conversionV4.ConfigID].OperationIDs.Add(new ConversionId
                    {
                        IsInverted = true,
                        ConversionIndex = (short)convIndex
                    });
                }
                return true;
            }
            return true;
        }
        #endregion

        #region XBL
        /// <summary>
        /// XBL node creation is delegated to each side. The extra side uses InternalMbs's own
        /// internal-node builder, since it is a slave protocol.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return this.mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return this.mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            return mExtraMBS.CreateInternalXBLNode(out extraNode, out messageError);
        }

        /// <summary>
        /// Always true for this project. Whether the extra link tables are actually built depends
        /// on InternalExtraProtocol in PreXBLActions.
        /// </summary>
        public override bool ExtraProtocolEnabled()
        {
            return true;
        }
        #endregion

        #region Normalization and Validation of objects 
        /// <summary>
        /// Prepares the Enabled* collections that XBL generation reads. With the MBS extra
        /// protocol, PreXBLActionsWithExtra does everything, including link tables. Otherwise this
        /// branch copies active pairs on enabled devices, builds conversions, orders BACnet objects
        /// by ObjectID and cross-assigns ExternalIDs. Any exception is logged and returns false
        /// with a resource message; the Enabled* lists are then left partly built.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                if (InternalExtraProtocol == InternalExtra_Protocol.MBS)
                {
                    PreXBLActionsWithExtra();
                }
                else
                {
                    // All Enabled* lists are reset first, so repeated calls, such as from
                    // ViewMBSSummary or ManagePollRecords, never add duplicates.
                    InitializeEnabledArrays();
                    // A BACnet object is taken when it is Active and the Modbus object with the
                    // same ConfigID belongs to an enabled device. Virtual BACnet objects, which
                    // are the comm-error and read signals, have their Modbus partners placed in
                    // EnabledMBMErrorObjects, so ordinary and error objects are numbered
                    // separately.
                    foreach (BACNetSrvObject bacObject in
                        mInternal.BacObjects.Where(x => x.Active == true
                                                  && mExternal.IsEnabledDevice(mExternal.MbmObjects.Find(y => y.ConfigID == x.ConfigID))))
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
                    // Conversions are built from the project lists before any ExternalID is
                    // rewritten. The order of these later steps does not depend on this call.
                    CreateConversionsTable();

                    // Create internal table
                    mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

                    // FillBacOnbjectAuxTable builds BacObjectIdTable from the sorted enabled
                    // objects. A position in that table becomes the ExternalID of the Modbus
                    // partner. For example, the BACnet object at table position 5 gives its Modbus
                    // object ExternalID 5, whether it sits in the ordinary or the error list.
                    mInternal.FillBacOnbjectAuxTable();
                    for (int count = 0; count < mInternal.BacObjectIdTable.Count; count++)
                    {
                        BACNetSrvObject bacObj = mInternal.GetObjectFromIdTable(mInternal.BacObjectIdTable[count]);
                        if (bacObj != null)
                        {
                            if (mExternal.EnabledMbmObjects.Any(x => x.ConfigID == bacObj.ConfigID))
                                mExternal.EnabledMbmObjects.Find(x => x.ConfigID == bacObj.ConfigID).ExternalID = count;
                            else if (mExternal.EnabledMBMErrorObjects.Any(x => x.ConfigID == bacObj.ConfigID))
                                mExternal.EnabledMBMErrorObjects.Find(x => x.ConfigID == bacObj.ConfigID).ExternalID = count;
                        }
                    }
                    // The enabled device and node lists must exist and the Modbus list must be
                    // sorted before the next loops. ConstructMBMExternalID takes each object's
                    // IndexOf position in the sorted list and the EnabledRtuNodes count.
                    mExternal.CreateEnabledDevicesList();
                    mExternal.SortMBMArray();

                    // Construct External ID
                    foreach (MbmObject mbmObject in mExternal.EnabledMbmObjects)
                    {
                        // Each BACnet object's ExternalID is derived from its Modbus partner's
                        // position in the sorted enabled list. CheckEnabledObjectsCollections
                        // later checks the same formula.
                        BACNetSrvObject bACObject = mInternal.EnabledBacObjects.Find(x => x.ConfigID == mbmObject.ConfigID);
                        if (bACObject != null)
                        {
                            bACObject.ExternalID = IntesisMb.ConstructMBMExternalID(mbmObject, mExternal.EnabledMbmObjects.IndexOf(mbmObject), mExternal.EnabledRtuNodes.Count);
                        }
                    }
                    // Error objects use their position in EnabledMBMErrorObjects, a separate
                    // numbering from the ordinary Modbus objects above.
                    foreach (MbmObject mbmObject in mExternal.EnabledMBMErrorObjects)
                    {
                        BACNetSrvObject bACObject = mInternal.EnabledBacObjects.Find(x => x.ConfigID == mbmObject.ConfigID);
                        if (bACObject != null)
                        {
                            bACObject.ExternalID = IntesisMb.ConstructMBMExternalID(mbmObject, mExternal.EnabledMBMErrorObjects.IndexOf(mbmObject), mExternal.EnabledRtuNodes.Count);
                        }
                    }
                    // The procedure id counter restarts at 0 before the alarm, fault and state
                    // tables are generated, so ids are the same on every run.
                    mInternal.ProcIdGenerator = 0;

                    // Create tables (alarm, fault and state)
                    mInternal.CreateAlarmFaultTables();
                    mInternal.CreateStatesTable();

                    // Poll records are cleared on every run and regenerated only when enabled, so
                    // a disabled feature leaves an empty list rather than stale records.
                    mExternal.EnabledPollRecords = new List<PollRecord>();
                    if (mExternal.PollRecordsEnabled)
                    {
                        mExternal.EnabledPollRecords = mExternal.GenerateAllPollRecords(mExternal.PollRecordMaxReg, mExternal.PollRecordMissReg);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
        }

        /// <summary>
        /// Resets every Enabled* collection on both sides. It also sets IdxPollReadSignal to -1 on
        /// every configured RTU node, which marks the poll read signal as not yet placed.
        /// </summary>
        private void InitializeEnabledArrays()
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mInternal.ErrorSignals = new List<BACNetSrvObject>();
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
        /// Variant of PreXBLActions for the MBS extra protocol. Every enabled pair also gets an
        /// extra slave object. CreateLinkTables then replaces every ExternalID with a link item id,
        /// and UpdateLinkTable records which position on one side feeds which link. The steps must
        /// run in this order: selection, conversions, device list, link creation, BACnet sort,
        /// BACnet-indexed links, Modbus sort, then Modbus- and slave-indexed links.
        /// </summary>
        internal void PreXBLActionsWithExtra()
        {
            ProjectLinkTable = new LinkTable();

            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mInternal.ErrorSignals = new List<BACNetSrvObject>();
            mExternal.EnabledMbmObjects = new List<MbmObject>();
            mExternal.EnabledMBMErrorObjects = new List<MbmObject>();
            mExternal.EnabledTCPNodes = new List<MbmTcpNode>();
            mExternal.EnabledRtuNodes = new List<MbmRtuNode>();
            // The extra side's MbsObjects and EnabledMbsObjects are rebuilt from the BACnet
            // objects on each run, so their earlier contents are always discarded.
            mExtraMBS.MbsObjects = new List<MbsObject>();
            mExtraMBS.EnabledMbsObjects = new List<MbsObject>();

            foreach (MbmRtuNode rtuNode in mExternal.EnabledRtuNodes)
            {
                rtuNode.IdxPollReadSignal = -1;
            }

            // contExtra is the counter handed to CreateMBSObjectExtra. It advances by 2 per object
            // in FLOAT format and by 1 otherwise. For example, three FLOAT objects receive 0, 2
            // and 4, while three non-FLOAT objects receive 0, 1 and 2.
            int contExtra = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                // Selection here is by list position: BacObjects[i] and MbmObjects[i] are read
                // together, unlike the other branch, which matches by ConfigID. Both lists must
                // therefore be aligned.
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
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
                    // One extra object is created per enabled pair, in the same order, so
                    // EnabledMbsObjects[i] and EnabledBacObjects[i] refer to the same signal until
                    // the BACnet list is re-sorted further down.
                    mExtraMBS.EnabledMbsObjects.Add(mExtraMBS.CreateMBSObjectExtra(mInternal.BacObjects[i], contExtra));
                    if (mExtraMBS.FormatExtra == (int)MBS_Format.FLOAT)
                        contExtra++;
                    contExtra++;
                }
            }

            // The conversion IDs are copied by position. This must happen before the BACnet list
            // is sorted by ObjectID, while positions still line up with EnabledMbsObjects.
            CreateConversionsTable();

            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                mExtraMBS.EnabledMbsObjects[i].ConversionID = mInternal.EnabledBacObjects[i].ConversionID;
            }
            mExternal.CreateEnabledDevicesList();

            // CreateLinkTables replaces every ExternalID with the id of its new link item. So from
            // here on, every ExternalID read below is a link id rather than a protocol address.
            CreateLinkTables();

            // Create internal table
            mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

            // For each BACnet id table position, the link items feeding it are bound to that
            // position. A virtual object takes its source from the device's ErrExternalID, or,
            // when DeviceIndex is -1, from its RTU port's IdxPollReadSignal. A normal object takes
            // its Modbus partner's ExternalID. Both kinds also bind their extra slave object's
            // link.
            mInternal.FillBacOnbjectAuxTable();
            for (int count = 0; count < mInternal.BacObjectIdTable.Count; count++)
            {
                BACNetSrvObject bacObj = mInternal.GetObjectFromIdTable(mInternal.BacObjectIdTable[count]);
                if (bacObj != null)
                {
                    int linkOffset;
                    if (bacObj.IsVirtual)
                    {
                        int errorMbmObjIndex = mExternal.EnabledMBMErrorObjects.FindIndex(f => f.ConfigID == bacObj.ConfigID);
                        if (mExternal.EnabledMBMErrorObjects[errorMbmObjIndex].DeviceIndex != -1)
                        {
                            linkOffset = IntesisMb.GetEnabledDeviceFromObject(mExternal.EnabledMBMErrorObjects[errorMbmObjIndex], mExternal.EnabledRtuNodes, mExternal.EnabledTCPNodes).ErrExternalID;
                            ProjectLinkTable.UpdateLinkTable(linkOffset, count);
                        }
                        else
                        {
                            // DeviceIndex -1 marks the per-port read signal created by
                            // ModifyCurrentReadSignal. Its Port is used directly as an index into
                            // EnabledRtuNodes.
                            linkOffset = mExternal.EnabledRtuNodes[mExternal.EnabledMBMErrorObjects[errorMbmObjIndex].Port].IdxPollReadSignal;
                            ProjectLinkTable.UpdateLinkTable(linkOffset, count);
                        }

                        int extraMbsObjIndex = mExtraMBS.EnabledMbsObjects.FindIndex(f => f.ConfigID == bacObj.ConfigID);
                        linkOffset = mExtraMBS.EnabledMbsObjects[extraMbsObjIndex].ExternalID;
                        ProjectLinkTable.UpdateLinkTable(linkOffset, count);
                    }
                    else
                    {
                        int mbmObjIndex = mExternal.EnabledMbmObjects.FindIndex(f => f.ConfigID == bacObj.ConfigID);
                        linkOffset = mExternal.EnabledMbmObjects[mbmObjIndex].ExternalID;
                        ProjectLinkTable.UpdateLinkTable(linkOffset, count);
                        int extraMbsObjIndex = mExtraMBS.EnabledMbsObjects.FindIndex(f => f.ConfigID == bacObj.ConfigID);
                        linkOffset = mExtraMBS.EnabledMbsObjects[extraMbsObjIndex].ExternalID;
                        ProjectLinkTable.UpdateLinkTable(linkOffset, count);
                    }
                }
            }
            // The Modbus list is sorted only now, after the BACnet-indexed bindings. The next loop
            // binds by position i in the sorted Modbus list.
            mExternal.SortMBMArray();

            // Construct External ID
            for (int i = 0; i < mExternal.EnabledMbmObjects.Count; i++)
            {
                // Normal MBM objects
                if (!mExternal.EnabledMbmObjects[i].IsVirtual)
                {
                    // For each ordinary Modbus object at sorted position i, the link items of its
                    // BACnet partner and of its extra object are bound to i. The extra object's
                    // offset is shifted by BIT_OFFSET.
                    int mbmObjIndex = mInternal.EnabledBacObjects.FindIndex(f => f.ConfigID == mExternal.EnabledMbmObjects[i].ConfigID);
                    int linkOffset = mInternal.EnabledBacObjects[mbmObjIndex].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(linkOffset, i);

                    int extraMbsObjIndex = mExtraMBS.EnabledMbsObjects.FindIndex(f => f.ConfigID == mExternal.EnabledMbmObjects[i].ConfigID);
                    linkOffset = mExtraMBS.EnabledMbsObjects[extraMbsObjIndex].ExternalID + (int)MBS_Format.BIT_OFFSET;
                    ProjectLinkTable.UpdateLinkTable(linkOffset, i);
                }
            }
            // Only error objects without a device, the per-port read signals, are bound here.
            // Their position comes from ConstructMBMExternalID with -1 as list index rather than
            // from i.
            for (int i = 0; i < mExternal.EnabledMBMErrorObjects.Count; i++)
            {
                // Virtual Com Error Objects
                if (mExternal.EnabledMBMErrorObjects[i].DeviceIndex == -1)
                {
                    int mbmObjIndex = mInternal.EnabledBacObjects.FindIndex(f => f.ConfigID == mExternal.EnabledMBMErrorObjects[i].ConfigID);
                    int linkOffset = mInternal.EnabledBacObjects[mbmObjIndex].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(linkOffset, IntesisMb.ConstructMBMExternalID(mExternal.EnabledMBMErrorObjects[i], -1, mExternal.EnabledRtuNodes.Count));

                    int extraMbsObjIndex = mExtraMBS.EnabledMbsObjects.FindIndex(f => f.ConfigID == mExternal.EnabledMBMErrorObjects[i].ConfigID);
                    linkOffset = mExtraMBS.EnabledMbsObjects[extraMbsObjIndex].ExternalID + (int)MBS_Format.BIT_OFFSET;
                    ProjectLinkTable.UpdateLinkTable(linkOffset, IntesisMb.ConstructMBMExternalID(mExternal.EnabledMBMErrorObjects[i], -1, mExternal.EnabledRtuNodes.Count));
                }
            }
            // Binds each extra slave position i to its sources. Every offset is shifted by
            // BIT_OFFSET. A virtual extra object takes its BACnet link and either the device error
            // link or the port's read-signal link. A normal one takes its BACnet and Modbus links.
            for (int i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                if (mExtraMBS.EnabledMbsObjects[i].IsVirtual)
                {
                    // Virtual signals (and speicifc error objects) of the MBS PROTOCOL

                    int bacObjIndex = mInternal.EnabledBacObjects.FindIndex(f => f.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    int linkOffset = mInternal.EnabledBacObjects[bacObjIndex].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(linkOffset + (int)MBS_Format.BIT_OFFSET, i);

                    int mbmObjIndex = mExternal.EnabledMBMErrorObjects.FindIndex(f => f.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    if (mExternal.EnabledMBMErrorObjects[mbmObjIndex].DeviceIndex != -1)
                    {
                        linkOffset = IntesisMb.GetEnabledDeviceFromObject(mExternal.EnabledMBMErrorObjects[mbmObjIndex], mExternal.EnabledRtuNodes, mExternal.EnabledTCPNodes).ErrExternalID;
                        ProjectLinkTable.UpdateLinkTable(linkOffset + (int)MBS_Format.BIT_OFFSET, i);
                    }
                    else
                    {
                        linkOffset = mExternal.EnabledRtuNodes[mExternal.EnabledMBMErrorObjects[mbmObjIndex].Port].IdxPollReadSignal;
                        ProjectLinkTable.UpdateLinkTable(linkOffset + (int)MBS_Format.BIT_OFFSET, i);
                    }
                }
                else
                {
                    // Normal MBS objects are treated in the same way as MBM's
                    int bacObjIndex = mInternal.EnabledBacObjects.FindIndex(f => f.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    int linkOffset = mInternal.EnabledBacObjects[bacObjIndex].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(linkOffset + (int)MBS_Format.BIT_OFFSET, i);

                    int mbmObjIndex = mExternal.EnabledMbmObjects.FindIndex(f => f.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    linkOffset = mExternal.EnabledMbmObjects[mbmObjIndex].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(linkOffset + (int)MBS_Format.BIT_OFFSET, i);
                }
            }
            // Same closing steps as the plain branch: reset the procedure id counter, regenerate
            // alarm, fault and state tables, and regenerate poll records only when enabled.
            mInternal.ProcIdGenerator = 0;

            // Create tables (alarm, fault and state)
            mInternal.CreateAlarmFaultTables();
            mInternal.CreateStatesTable();

            mExternal.EnabledPollRecords = new List<PollRecord>();
            if (mExternal.PollRecordsEnabled)
            {
                mExternal.EnabledPollRecords = mExternal.GenerateAllPollRecords(mExternal.PollRecordMaxReg, mExternal.PollRecordMissReg);
            }
        }

        // Setup LinkTables for INBACMBM + External Protocols
        private void CreateLinkTables()
        {
            // Every enabled entity gets a pair of link items: a primary one that carries its
            // conversion, and an auxiliary writable one. The primary id then becomes its
            // ExternalID and UseLinkTables is set. BACnet objects, Modbus objects, device error
            // signals, enabled RTU read signals and extra slave objects are handled in that order,
            // so their link ids come out in that order. 255 is passed where an item has no
            // conversion.
            ProjectLinkTable.ClearTable();
            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                mInternal.EnabledBacObjects[i].UseLinkTables = true;
                int linkID = ProjectLinkTable.CreateNewLinkItem((int)OperationTables.INTERNAL, mInternal.EnabledBacObjects[i].ExternalID, mInternal.EnabledBacObjects[i].ConversionID, false);
                ProjectLinkTable.CreateNewLinkItem((int)OperationTables.EXTERNAL_AUX_WRITABLE, mInternal.EnabledBacObjects[i].ExternalID, 255, true);
                mInternal.EnabledBacObjects[i].ExternalID = linkID;
            }

            for (int i = 0; i < mExternal.EnabledMbmObjects.Count; i++)
            {
                mExternal.EnabledMbmObjects[i].UseLinkTables = true;
                int linkID = (short)ProjectLinkTable.CreateNewLinkItem((int)OperationTables.EXTERNAL_PRI, mExternal.EnabledMbmObjects[i].ExternalID, mExternal.EnabledMbmObjects[i].ConversionID, false);
                ProjectLinkTable.CreateNewLinkItem((int)OperationTables.EXTERNAL_AUX_WRITABLE, mExternal.EnabledMbmObjects[i].ExternalID, mExternal.EnabledMbmObjects[i].ConversionID, true);
                mExternal.EnabledMbmObjects[i].ExternalID = (short)linkID;
            }

            foreach (MbmRtuNode currNode in mExternal.EnabledRtuNodes)
            {
                foreach (MbmDevice dev in currNode.ContainedDevices)
                {
                    dev.UseLinkTables = true;
                    int linkID = (short)ProjectLinkTable.CreateNewLinkItem((int)OperationTables.EXTERNAL_PRI, dev.ErrExternalID, 255, false);
                    ProjectLinkTable.CreateNewLinkItem((int)OperationTables.EXTERNAL_AUX_WRITABLE, dev.ErrExternalID, 255, true);
                    dev.ErrExternalID = (short)linkID;
                }
                // A read-signal link is created only for RTU nodes with PollEnableReadSignal set.
                // Other nodes keep IdxPollReadSignal at the -1 that PreXBLActions set.
                if (currNode.PollEnableReadSignal)
                {
                    currNode.UseLinkTablesidxPollReadSignal = true;
                    int linkID = (short)ProjectLinkTable.CreateNewLinkItem((int)OperationTables.EXTERNAL_PRI, currNode.IdxPollReadSignal, 255, false);
                    ProjectLinkTable.CreateNewLinkItem((int)OperationTables.EXTERNAL_AUX_WRITABLE, currNode.IdxPollReadSignal, 255, true);
                    currNode.IdxPollReadSignal = (short)linkID;
                }
            }
            foreach (MbmTcpNode currNode in mExternal.EnabledTCPNodes)
            {
                foreach (MbmDevice dev in currNode.ContainedDevices)
                {
                    dev.UseLinkTables = true;
                    int linkID = (short)ProjectLinkTable.CreateNewLinkItem((int)OperationTables.EXTERNAL_PRI, dev.ErrExternalID, 255, false);
                    ProjectLinkTable.CreateNewLinkItem((int)OperationTables.EXTERNAL_AUX_WRITABLE, dev.ErrExternalID, 255, true);
                    dev.ErrExternalID = (short)linkID;
                }
            }

            // For the extra slave objects, the second item goes to the INTERNAL table with the
            // object's conversion, unlike the other entities, whose second item is the auxiliary
            // writable one without it.
            for (int i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                mExtraMBS.EnabledMbsObjects[i].UseLinkTables = true;
                int linkID = (short)ProjectLinkTable.CreateNewLinkItem((int)OperationTables.EXTERNAL_PRI, mExtraMBS.EnabledMbsObjects[i].ExternalID, 255, false);
                ProjectLinkTable.CreateNewLinkItem((int)OperationTables.INTERNAL, mExtraMBS.EnabledMbsObjects[i].ExternalID, mExtraMBS.EnabledMbsObjects[i].ConversionID, true);
                mExtraMBS.EnabledMbsObjects[i].ExternalID = (short)linkID;
            }
        }

        /// <summary>
        /// Rebuilds the active conversion and mapping lists, with the BACnet side first and the
        /// Modbus side appending to the same list. Exceptions are only logged, so a failure leaves
        /// the partly filled lists and lets PreXBLActions continue.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                this.ActiveConversions = new List<Conversion>();
                this.ActiveMappings = new List<RemapLut>();

                this.mInternal.CreateConversionsTable(this.mFilters, this.mOperations, this.ActiveConversions);
                this.mExternal.CreateConversionsTable(this.mFilters, this.mOperations, this.ActiveConversions);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// XBL building reorders BacObjects by ObjectID through the enabled copies. Restoring
        /// ConfigID order afterwards keeps the grid and the index pairing with MbmObjects aligned.
        /// Failures are logged and return false with a resource message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Resort based on ConfigID
                this.mInternal.BacObjects = this.mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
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

        #region Check objects information
        /// <summary>
        /// The &amp;&amp; short-circuits, so the Modbus check runs only when the BACnet check
        /// passes, and messageError comes from whichever check ran last.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            else
                return false;
        }

        /// <summary>
        /// The list entries at the INTERNAL_INDEX and EXTERNAL_INDEX positions are cast to XblNode
        /// and applied to each side. A missing entry or a different element type throws, which is
        /// logged and returns false.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                this.mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[(int)XBLNodeIndex.INTERNAL_INDEX]);
                this.mExternal.UpdateMBMParametersFromXBL((XblNode)xblInfo[(int)XBLNodeIndex.EXTERNAL_INDEX]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("UpdateProjectParametersFromXBL", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps the license string to object limits. "-1" and "3000" give 3000; 130, 250, 260, 600,
        /// 650 and 1200 give themselves; any other integer gives 100. A non-numeric string gives
        /// 3000. MaxDevices is 254 in every case. For example, "500" gives 100 objects, while "abc"
        /// gives 3000.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int licenseInt;
            if (Int32.TryParse(appLicense, out licenseInt))
            {
                switch (licenseInt)
                {
                    case (-1):
                    case 3000:
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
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

                    default:
                        mInternal.MaxObjects = 100;
                        mExternal.MaxObjects = 100;
                        mExternal.MaxDevices = 254;
                        break;
                }
            }
            else
            {
                mInternal.MaxObjects = 3000;    //3000 default license
                mExternal.MaxObjects = 3000;
                mExternal.MaxDevices = 254;
            }
        }

        /// <summary>
        /// Fixed ceiling reported for this project, independent of what UpdateProjectLicense set.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 3000;   //Max license by default
        }

        /// <summary>
        /// Counts pairs by position with the same test used by PreXBLActionsWithExtra and
        /// CheckLicense: BACnet Active and Modbus device enabled.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                {
                    activeSignals++;
                }
            }
            return activeSignals;
        }

        public override int GetMaxSignals()
        {
            return this.mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }

        /// <summary>
        /// Returns "-" for every license value.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            return "-";
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// Bridges the internal refresh notifications to the project event with an empty-string
        /// sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender must be a CellModificationModel; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel modCell = (CellModificationModel)sender;
            UpdateThisSignalGridView(modCell, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Forwards register auto-enumeration from the Modbus side unchanged, keeping the original
        /// sender.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }
        #endregion

        #region Column Manage
        /// <summary>
        /// Sets which cells of one grid row can be edited. The INDEX cell holds the 1-based
        /// ConfigID, so subtracting 1 gives the list position in BacObjects. External columns start
        /// at mInternal.ColumnsCount; if that were 12, external column 3 would be cell 15. This
        /// method only makes cells read-only, except for the BACnet name cell, so edit rights it
        /// removed are restored by RequireEnableColumns.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            int objectIndex = Convert.ToInt32(dataGridViewRow.Cells[(int)MappingCols.INDEX].Value) - 1; //-1 For the object configID

            // Check BAC Name is it is activated
            if (mInternal.AutoBacName)
            {
                dataGridViewRow.Cells[this.mInternal.COL_BACNAME].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[this.mInternal.COL_BACNAME].ReadOnly = false;
            }

            // Check if it is fixed, to disable its configuration columns
            if (mInternal.BacObjects[objectIndex].IsFixed)
            {
                dataGridViewRow.Cells[this.mInternal.COL_BACTYPE].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.COL_UNITS].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.COL_COVINCREMENT].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_DEVICE].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_READ].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_WRITE].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_DATALENGTH].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_FORMAT].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_BYTEORDER].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_ADDRESS].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_BITLENGHT].ReadOnly = true;
                // Index ColumnsCount + external ColumnsCount is the first cell after both protocol
                // blocks: the conversion text cell added by PopulateExtraParameters. Fixed objects
                // cannot change conversions either.
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.ColumnsCount].ReadOnly = true;
            }

            // Check if formatis 4x and disables bit columns or disables data length
            if (!dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_FORMAT].Value.ToString().StartsWith("4"))
            {
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_BITLENGHT].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_DATALENGTH].ReadOnly = true;
            }
            dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_BASE].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per pair position. Each row holds BACnet cells, then Modbus cells,
        /// then the conversion text and button cells, then read-only rules, colours and visibility.
        /// The Mutex is released on both the success and the exception path; on failure rows is
        /// null and the error message holds the resource text plus the exception message.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            if (updateSignalsMutexBacMbm == null)
                updateSignalsMutexBacMbm = new Mutex();

            updateSignalsMutexBacMbm.WaitOne();
            List<DataGridViewRow> dataGridView_MBM= new List<DataGridViewRow>();
            
            try
            {
                for (int objCounter = 0; objCounter < this.mInternal.BacObjects.Count; objCounter++)
                {
                    DataGridViewRow dataGridView_MBM_perObject = new DataGridViewRow();
                    this.mInternal.PopulateRow(ref dataGridView_MBM_perObject, objCounter, null, false);
                    this.mExternal.PopulateRow(ref dataGridView_MBM_perObject, objCounter);
                    this.PopulateExtraParameters(ref dataGridView_MBM_perObject, objCounter);
                    this.CheckThisRowSpecific(dataGridView_MBM_perObject, -1);

                    Color foreColor;
                    // Rows of disabled devices get the disabled foreground colour on every cell,
                    // whatever their Active state.
                    if (!mExternal.IsEnabledDevice(mExternal.MbmObjects[objCounter]))
                        foreColor = JalvirixColors.FORE_CELL_DISABLED;
                    else
                        foreColor = JalvirixColors.FORE_CELL_ENABLED;

                    foreach (DataGridViewCell cell in dataGridView_MBM_perObject.Cells)
                    {
                        // Virtual rows get the virtual background. Otherwise a row whose second
                        // cell converts to true gets a white background; others keep their default
                        // style.
                        if (mInternal.BacObjects[objCounter].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataGridView_MBM_perObject.Cells[1].Value))
                        {
                            cell.Style.BackColor = Color.White;
                        }
                        cell.Style.ForeColor = foreColor;
                    }
                    dataGridView_MBM.Add(dataGridView_MBM_perObject);
                    // Visibility is applied after the row is added, so hidden rows are still
                    // returned and only their Visible flag differs.
                    ApplyRowVisualization(dataGridView_MBM_perObject, objCounter);
                }
            }
            catch(Exception ex)
            {
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);
                rows = null;
                updateSignalsMutexBacMbm.ReleaseMutex();
                return false;
            }
            updateSignalsMutexBacMbm.ReleaseMutex();
            rows = dataGridView_MBM;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Builds the read-only summary, including the extra slave cells. Rows whose cell count
        /// differs from the three column counts combined are skipped. On any exception the error is
        /// logged and shown, and an empty list is returned.
        /// </summary>
        public override List<DataGridViewRow> PopulateSummaryGridView()
        {
            List<DataGridViewRow> dataGridView_MBM = new List<DataGridViewRow>();

            try
            {
                for (int objCounter = 0; objCounter < this.mInternal.BacObjects.Count; objCounter++)
                {
                    DataGridViewRow dataGridView_MBM_perObject = new DataGridViewRow();
                    this.mInternal.PopulateRow(ref dataGridView_MBM_perObject, objCounter, null, false);
                    this.mExternal.PopulateRow(ref dataGridView_MBM_perObject, objCounter);
                    this.mExtraMBS.PopulateExtraRow(ref dataGridView_MBM_perObject, objCounter);

                    if (dataGridView_MBM_perObject.Cells.Count == this.mInternal.ColumnsCount + this.mExternal.ColumnsCount + this.mExtraMBS.ColumnsCount)
                    {
                        foreach (DataGridViewCell cell in dataGridView_MBM_perObject.Cells)
                        {
                            if (Convert.ToBoolean(dataGridView_MBM_perObject.Cells[1].Value))
                            {
                                cell.Style.BackColor = Color.White;
                            }
                        }
                        dataGridView_MBM.Add(dataGridView_MBM_perObject);
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.message_errorDataGrid, ex);
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_errorDataGrid + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                dataGridView_MBM.Clear();
            }
            return dataGridView_MBM;
        }

        /// <summary>
        /// Appends the conversion text cell and a button cell to the row. The button opens the
        /// conversion dialog; the text shows the current filters, operations and map index.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell dataButtonCell;
            DataGridViewTextBoxCell conversionCell = new DataGridViewTextBoxCell()
            {
                Value = ""
            };

            dataButtonCell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = ((o, e) =>
                {
                    Control cont = (Control)o;
                    DataGridViewCell actualSelectCell = ((DataGridView)cont.Parent.Parent).SelectedCells[0];
                    // The captured i is overwritten from the selected row's 1-based INDEX cell
                    // when clicked. So the dialog edits the row the user has selected, even if
                    // rows were reordered after the cell was created.
                    i = Convert.ToInt32(actualSelectCell.OwningRow.Cells[(int)MappingCols.INDEX].Value) - 1;
                    // The cell one column left of the button is the conversion text cell; it
                    // receives the new conversion string.
                    DataGridViewCell iconCell = ((DataGridView)cont.Parent.Parent).Rows[actualSelectCell.RowIndex].Cells[actualSelectCell.ColumnIndex - 1];
                    ConversionObject conversionCfgInt = new ConversionObject(mInternal.BacObjects[i]);
                    ConversionObject conversionCfgExt = new ConversionObject(mExternal.MbmObjects[i]);

                    using (frmSelectConversion form = new frmSelectConversion(this.mFilters, this.mOperations, conversionCfgInt, conversionCfgExt, Internal_Protocol.BACNET,
                        External_Protocol.MBM, this.mInternal.MapTables, this.mInternal.BacObjects[i].MapIndex, JalvirixBACnet.ObjectIsMultistate(this.mInternal.BacObjects[i])))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        form.ShowDialog();
                        // Results are stored only when the dialog reports SaveResults. Both sides'
                        // conversions are replaced, and the map index is updated on the BACnet
                        // side.
                        if (form.SaveResults)
                        {
                            this.mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(this.mInternal.BacObjects[i], form.InternalObject, form.MAPIndex);
                            this.mExternal.MbmObjects[i] = JalvirixConversion.ReplaceConversions(this.mExternal.MbmObjects[i], form.ExternalObject);
                            // "Enabled" is shown when either side has a filter or operation, or
                            // when a multistate object has a map index other than -1 and 255.
                            // Otherwise the text cell is cleared and the button shows "-".
                            if (form.InternalObject.FilterIDs.Count != 0 || form.InternalObject.OperationIDs.Count != 0 ||
                                form.ExternalObject.FilterIDs.Count != 0 || form.ExternalObject.OperationIDs.Count != 0 ||
                                (form.MAPIndex != -1 && form.MAPIndex != 255 && JalvirixBACnet.ObjectIsMultistate(this.mInternal.BacObjects[i])))
                            {
                                iconCell.Value = JalvirixConversion.CreateStringFromConversions(form.InternalObject.FilterIDs, form.InternalObject.OperationIDs,
                                    form.ExternalObject.FilterIDs, form.ExternalObject.OperationIDs, form.MAPIndex);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                iconCell.Value = "";
                                e.Text = "-";
                            }
                            UpdateNeedSave("", e);
                        }
                    }
                    e.Handled = true;
                })
            };

            // The initial button text is "Enabled" when either side has filters or operations, or
            // when the BACnet MapIndex is anything but -1.
            if (this.mInternal.BacObjects[i].FilterIDs.Count != 0 || this.mInternal.BacObjects[i].OperationIDs.Count != 0 ||
                this.mExternal.MbmObjects[i].FilterIDs.Count != 0 || this.mExternal.MbmObjects[i].OperationIDs.Count != 0
                || mInternal.BacObjects[i].MapIndex != -1)
            {
                conversionCell.Value = JalvirixConversion.CreateStringFromConversions(this.mInternal.BacObjects[i].FilterIDs, this.mInternal.BacObjects[i].OperationIDs,
                    this.mExternal.MbmObjects[i].FilterIDs, this.mExternal.MbmObjects[i].OperationIDs, this.mInternal.BacObjects[i].MapIndex);
                dataButtonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                dataButtonCell.Value = "-";
            }
            row.Cells.Add(conversionCell);
            row.Cells.Add(dataButtonCell);
            // Virtual rows get a read-only button, so conversions cannot be attached to comm-error
            // or read signals from the grid.
            if (this.mInternal.BacObjects[i].IsVirtual)
                dataButtonCell.ReadOnly = true;
        }

        /// <summary>
        /// Splits an edited row back into the two sides. The first GetInternalCols().Count cells
        /// are cloned for the BACnet side, the next GetExternalCols().Count cells for the Modbus
        /// side, and each side saves them under the 0-based ConfigID. Conversions are then parsed
        /// from the text cell.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataGridView_MBM_perRow = new DataGridViewRow();
            int configID = Convert.ToInt32(oldDataRow.Cells[(int)MappingCols.INDEX].Value) - 1; //Base 1-> Base 0
            for (int i = 0; i < this.mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell dataGridViewCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataGridViewCell.Value = oldDataRow.Cells[i].Value;
                dataGridView_MBM_perRow.Cells.Add(dataGridViewCell);
            }
            mInternal.SaveThisRow(dataGridView_MBM_perRow, configID);

            dataGridView_MBM_perRow = new DataGridViewRow();
            for (int i = this.mInternal.GetInternalCols().Count; i < this.mInternal.GetInternalCols().Count + this.mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell dataGridViewCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataGridViewCell.Value = oldDataRow.Cells[i].Value;
                dataGridView_MBM_perRow.Cells.Add(dataGridViewCell);
            }
            mExternal.SaveThisRow(dataGridView_MBM_perRow, configID);

            SaveConversionsFromRow(oldDataRow, configID);
        }

        /// <summary>
        /// The cell second from the end is the conversion text cell. The same string is parsed five
        /// times: BACnet operations, BACnet filters, BACnet map index, Modbus operations and Modbus
        /// filters. The boolean pair selects the side and whether filters or operations are
        /// extracted.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            this.mInternal.BacObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            this.mInternal.BacObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            this.mInternal.BacObjects[indexCfg].MapIndex = JalvirixConversion.ConvertStringToMapIndex(oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            this.mExternal.MbmObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            this.mExternal.MbmObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// With indexRow -1, or with no objects, a default pair is appended with ConfigID equal to
        /// the current count and a populated row is returned. Otherwise later ConfigIDs are shifted
        /// by one, the pair is created at indexRow's ConfigID + 1 and both lists are re-sorted;
        /// this path returns an empty row. Defaults are an AV in percent, holding-register read,
        /// single-register write, word data and 4x format.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow newDataRow = new DataGridViewRow();
            if (indexRow == -1 || mInternal.BacObjects.Count == 0)
            {
                //Create Internal object
                mInternal.CreateBacNetObject("", BacnetType.AV, false, (int)BacnetEngUnitsPos.UNITS_PERCENT, 255, -1,
                                            -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, false, false, -1, -1, false, "", -1, false, -1);
                mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, 0, -1, (int)ModbusFunction.READ_HOLD_REGS,
                    (int)ModbusFunction.WRITE_SINGLE_REG, (int)ModbusData.WORD, (int)ModbusFormat._4X, 0, 0, 1, 0, false, false, 0f);
                //Populate row
                mInternal.PopulateRow(ref newDataRow, mExternal.MbmObjects.Count - 1, null, false);
                mExternal.PopulateRow(ref newDataRow, mInternal.BacObjects.Count - 1);
                PopulateExtraParameters(ref newDataRow, mInternal.BacObjects.Count - 1);
            }
            else
            {
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);
                // newID is read after IncrementIdxConfig has run. If row 2 still holds ConfigID 2,
                // the new pair gets 3 and the re-sort places it right after row 2.
                int newID = mInternal.BacObjects[indexRow].ConfigID + 1;
                //Create Internal object
                mInternal.CreateBacNetObject("", BacnetType.AV, false, (int)BacnetEngUnitsPos.UNITS_PERCENT, 255, -1,
                                            -1, newID, newID, false, false, -1, -1, false, "", -1, false, -1);
                mExternal.CreateMBMObject(newID, newID, 0, -1, (int)ModbusFunction.READ_HOLD_REGS,
                    (int)ModbusFunction.WRITE_SINGLE_REG, (int)ModbusData.WORD, (int)ModbusFormat._4X, 0, 0, 1, 0, false, false, 0f);

                // Resort new objects
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();

            }
            return newDataRow;
        }

        /// <summary>
        /// Inserts count default pairs after indexRow with consecutive ConfigIDs newID … newID +
        /// count - 1, then re-sorts both lists. With indexRow -1 nothing is created. Unlike
        /// CreateNewRow, the Modbus objects here are given -1 as their third argument.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);
                int newID = mInternal.BacObjects[indexRow].ConfigID + 1;
                for (int i = newID; i < newID + count; i++)
                {
                    //Create Internal object
                    mInternal.CreateBacNetObject("", BacnetType.AV, false, (int)BacnetEngUnitsPos.UNITS_PERCENT, 255, -1,
                                                -1, i, i, false, false, -1, -1, false, "", -1, false, -1);
                    mExternal.CreateMBMObject(i, i, -1, -1, (int)ModbusFunction.READ_HOLD_REGS,
                        (int)ModbusFunction.WRITE_SINGLE_REG, (int)ModbusData.WORD, (int)ModbusFormat._4X, 0, 0, 1, 0, false, false, 0f);
                }
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Removes the same position from both lists, then renumbers ConfigIDs on each side.
        /// Callers pass a ConfigID, which equals the position only while the lists stay sorted and
        /// gap-free. Multi-object callers delete from the highest ConfigID down so the remaining
        /// ones stay valid.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.BacObjects.RemoveAt(index);
            mExternal.MbmObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed objects, such as comm-error signals, cannot be removed from the grid.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.BacObjects[index].IsFixed)
                return false;
            else
                return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
                return true;
            else
                return false;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MbmObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;
            else
                return JalvirixColors.FORE_CELL_ENABLED;
        }

        /// <summary>
        /// Every move is one step on both sides, so the method always reports 1 position moved.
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
        #endregion

        #region XBL specific
        /// <summary>
        /// Checks run in a fixed order and the first failure decides the error kind: no usable
        /// signals, BACnet parameters, Modbus parameters, license, then per-object checks. The
        /// description-length check only sets a warning and never fails. Callers must pass
        /// firstError as -1, because success is detected by it still being -1 after CheckObjects.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            // The third test requires at least one Modbus object on an enabled device whose BACnet
            // partner, found with ConfigID as list position, is Active.
            if (!this.mInternal.CheckMinimumObjectEnabled() 
                || !this.mExternal.CheckMinimumObjectEnabled() 
                || !this.mExternal.MbmObjects.Any(x => mExternal.IsEnabledDevice(x) && this.mInternal.BacObjects[x.ConfigID].Active))
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!this.mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }

            if (!this.mExternal.CheckMBMParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            if (mInternal.BacDescriptionAllowed && mInternal.IncludeBACDescription)
            {
                // The extended description limit applies only when the BACnet side reports the
                // extended description feature.
                int availableLength = mInternal.MAX_BACNAME_DESCRIPTION;
                if (mInternal.HasExtendedBACDescription)
                    availableLength = mInternal.MAX_BACNAME_DESCRIPTION_EXTENDED;
                showWarning = !mInternal.CheckBACnetDescriptionLimitation(out warningMessage, availableLength);
            }

            errorMessage = CheckObjects(ref firstError);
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

        public override void UpdateConversionIndexes()
        {
            this.mInternal.UpdateConversionIndexes(this.mFilters, this.mOperations);
            this.mExternal.UpdateConversionIndexes(this.mFilters, this.mOperations);
        }

        /// <summary>
        /// Wires the BACnet form's buttons and changes to this project's handlers, embeds it as a
        /// non-top-level, docked child, and enables its description control.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalBacnet form = (frmInternalBacnet)this.GetInternalForm();
            form.UpdateInfo += UpdateInfoInternal;
            form.ManageMultistateValues += this.ManageMultistateValues;
            form.ManageBinaryValues += this.ManageBinaryValues;
            form.ManageNotificationClass += this.ManageNotificationClass;
            form.ManageCalendars += this.ManageCalendars;
            form.ManageSchedulers += this.ManageSchedulers;
            form.ManageTrendLogs += this.ManageTrendLogs;
            form.ShowObjectsInfo += ShowObjectsInfo;
            form.ManageBacDescription += ManageBacDescription;
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            form.SetBacNetDescription(true);
            return form;
        }

        /// <summary>
        /// Wires the Modbus form's device, template, node, media and poll-record actions to this
        /// project, because those actions must also create or delete the paired BACnet objects.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMBM form = (frmExternalMBM)this.GetExternalForm();
            form.UpdateInfo += this.UpdateInfoExternal;
            form.ModifyDevice += this.ModifyDevice;
            form.RemoveDevice += this.RemoveDevice;
            form.AddDevice += this.AddDevice;
            form.CloneDevice += this.CloneDevice;
            form.AddTemplate += this.AddTemplate;
            form.CreateTemplate += this.CreateTemplate;
            form.ModifyTCPNode += this.ModifyTCPNode;
            form.ModifyRtuNode += this.ModifyRtuNode;
            form.DeleteTCPNode += this.DeleteTCPNode;
            form.AddTCPNode += this.AddTCPNode;
            form.ManagePollRecords += this.ManagePollRecords;
            form.ModifyMedia += ModifyMedia;
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }

        public override Form GetExternalForm()
        {
            return this.mExternal.GetMyForm();
        }

        public override Form GetInternalForm()
        {
            return this.mInternal.GetMyForm();
        }

        /// <summary>
        /// The extra form is set up in NORMAL mode with the current extra format, so its
        /// analog-format choice reflects FormatExtra.
        /// </summary>
        public override Form LoadExtraMBSForm()
        {
            frmInternalMBS form = (frmInternalMBS)GetExtraForm();
            form.UpdateInfo += this.UpdateInfoExtraMBS;
            form.ViewSummary += this.ViewMBSSummary;
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            form.ApplyExtraOptions((int)MBS_Mode.NORMAL, mExtraMBS.FormatExtra);
            return form;
        }

        private Form GetExtraForm()
        {
            return mExtraMBS.GetMyForm();
        }

        /// <summary>
        /// Checks the active objects for duplicate names, duplicate object ids, per-object errors
        /// and read or write direction. It returns the first message found and sets firstError to
        /// that object's ConfigID. "0" means no error. Both filtered lists are built with the same
        /// Active test on BacObjects, so position i in each refers to the same pair while the lists
        /// are aligned.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<BACNetSrvObject> bacObjectsEnabled = mInternal.BacObjects.Where(x => x.Active == true).ToList();
            List<MbmObject> mbmObjectsEnabled = mExternal.MbmObjects.Where(x => mInternal.BacObjects[x.ConfigID].Active == true).ToList();

            // GroupBy plus Skip(1) keeps every repeated occurrence after the first. For names A,
            // B, A, C, A it yields the second and third A.
            IEnumerable<BACNetSrvObject> duplicatedNameObjects = bacObjectsEnabled.GroupBy(s => s.Name)
                                                    .SelectMany(grp => grp.Skip(1));
            if (duplicatedNameObjects.Any())
            {
                // With automatic naming, a duplicate name is reported only if its prefixes also
                // clash for objects of that name, since the prefix is what separates generated names.
                if (mInternal.AutoBacName)
                {
                    // With automatic naming, a shared name alone is accepted. A duplicate is
                    // reported only when Prefix and Name are both equal.
                    IEnumerable<BACNetSrvObject> duplicatedPrefix = bacObjectsEnabled.GroupBy(s => new { s.Prefix, s.Name })
                                                    .SelectMany(grp => grp.Skip(1));
                    if (duplicatedPrefix.Any())
                    {
                        firstError = duplicatedPrefix.ElementAt(0).ConfigID;
                        return Internal_BAC.Resources.warning_duplicatedBacName;
                    }
                }
                else //default
                {
                    firstError = duplicatedNameObjects.ElementAt(0).ConfigID;
                    return Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }

            // Take(1) keeps one repeat per duplicated ObjectID; only the first such object is ever
            // reported.
            IEnumerable<BACNetSrvObject> duplicatedIdObjects = bacObjectsEnabled.GroupBy(s => s.ObjectID)
                                                    .SelectMany(grp => grp.Skip(1).Take(1));
            if (duplicatedIdObjects.Any())
            {
                firstError = duplicatedIdObjects.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;
            }

            try
            {
                for (int i = 0; i < bacObjectsEnabled.Count; i++)
                {
                    string errorCheck = this.mInternal.CheckProjectObjects(bacObjectsEnabled[i], ref firstError);
                    if (errorCheck != "0")
                        return errorCheck;
                    // Virtual objects have no Modbus register to check, so both the Modbus object
                    // check and the direction rules are skipped for them.
                    if (!bacObjectsEnabled[i].IsVirtual)
                    {
                        errorCheck = mExternal.CheckProjectObjects(mbmObjectsEnabled[i], ref firstError);
                        if (errorCheck != "0")
                            return errorCheck;
                    }
                    if (!bacObjectsEnabled[i].IsVirtual)
                    {
                        // Input objects must have a read function and no write function; output
                        // objects must have a write function and no read function. Objects that
                        // are neither are not constrained here.
                        if (JalvirixBACnet.ObjectIsInput(bacObjectsEnabled[i]) && mbmObjectsEnabled[i].ReadFunc == ModbusFunction.NO_FUNCTION)
                        {
                            firstError = mbmObjectsEnabled[i].ConfigID;
                            return Internal_BAC.Resources.warning_inputBac_R_lon;
                        }
                        if (JalvirixBACnet.ObjectIsInput(bacObjectsEnabled[i]) && mbmObjectsEnabled[i].WriteFunc != ModbusFunction.NO_FUNCTION)
                        {
                            firstError = mbmObjectsEnabled[i].ConfigID;
                            return Internal_BAC.Resources.warning_inputBac_W_lon;
                        }
                        if (JalvirixBACnet.ObjectIsOutput(bacObjectsEnabled[i]) && mbmObjectsEnabled[i].WriteFunc == ModbusFunction.NO_FUNCTION)
                        {
                            firstError = mbmObjectsEnabled[i].ConfigID;
                            return Internal_BAC.Resources.warning_outputBac_W_lon;
                        }
                        if (JalvirixBACnet.ObjectIsOutput(bacObjectsEnabled[i]) && mbmObjectsEnabled[i].ReadFunc != ModbusFunction.NO_FUNCTION)
                        {
                            firstError = mbmObjectsEnabled[i].ConfigID;
                            return Internal_BAC.Resources.warning_outputBac_R_lon;
                        }
                    }
                }
                return "0";
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("CheckObjects", ex);
                return Internal_BAC.Resources.warning_generateObjectsColl;
            }
        }

        /// <summary>
        /// Fills the enabled lists with Active pairs on enabled devices, giving each BACnet copy
        /// its list position as ExternalID, so each side's license check can count them. The Modbus
        /// list holds the project's own instances. The lists are cleared only when both checks
        /// pass; after a failure they keep these entries.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledMbmObjects = new List<MbmObject>();
            for (int i = 0; i < mInternal.BacObjects.Count; i++)// Number if bac objects = number of mbm object
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                {
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i])
                    {
                        ExternalID = mInternal.EnabledBacObjects.Count
                    });
                    mExternal.EnabledMbmObjects.Add(mExternal.MbmObjects[i]);
                }
            }
            if (!mInternal.CheckLicense(out errorMessage))
                return false;

            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledMbmObjects.Clear();

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Strips at most two trailing CR or LF characters, so "…\r\n" loses both. A line starting
        /// with "0" is routed to the BACnet parser, which also fills optParam; any other line goes
        /// to the Modbus parser, which leaves optParam and stringValue as given. On any exception
        /// id and value are set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);

                // Compare if is interna or external
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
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
                value = -1;
            }
        }

        /// <summary>
        /// Grid column 2 is the BACnet value column; any other column index builds a Modbus update
        /// line. Only the BACnet line takes the priority, "16" by default. Failures are logged and
        /// return an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                if (columnIndex == 2)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else //external
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Column 2 asks the BACnet side, any other column the Modbus side. Failures return an
        /// empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;

                if (columnIndex == 2)//Internal
                {
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else //external
                {
                    line = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns both request lines for one ConfigID, BACnet first. If either fails, both entries
        /// are empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string internalLine;
                string externalLine;

                internalLine = mInternal.CreateInternalAskValueLine(objConfigID);
                externalLine = mExternal.CreateExternalAskValueLine(objConfigID);
                return new string[] { internalLine, externalLine };
            }
            catch (Exception ex)
            {
                string[] returnString;
                returnString = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return returnString;
            }
        }
        #endregion

        #region XLS associated
        /// <summary>
        /// Keeps only the virtual pairs and renumbers them from 0 in list order on both sides, with
        /// ExternalID equal to ConfigID. The Excel rows are then appended after them. Example:
        /// virtual objects at ConfigIDs 3 and 7 become 0 and 1, and the first Excel row becomes
        /// ConfigID 2.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            mInternal.BacObjects = new List<BACNetSrvObject>(mInternal.BacObjects.Where(x => x.IsVirtual));
            mExternal.MbmObjects = new List<MbmObject>(mExternal.MbmObjects.Where(x => x.IsVirtual));
            int configId = 0;
            mInternal.BacObjects.ForEach(x => { x.ConfigID = (short)configId++; x.ExternalID = x.ConfigID; });
            configId = 0;
            mExternal.MbmObjects.ForEach(x => { x.ConfigID = configId++; x.ExternalID = x.ConfigID; });

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// firstError is set to the 1-based row number before each row, so an exception reports the
        /// failing row. On success it stays at the last row number, or -1 for an empty list, and
        /// the grid is refreshed once at the end.
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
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
        /// A "-" in the data-length cell marks a comm-error row. Such a row does not add objects;
        /// it updates the existing error pair found by the same DeviceIndex and Port. The Modbus
        /// match position is used as the BACnet position, and only Active, Description, Name and
        /// BacInstance are copied. When no match exists the row is dropped.
        /// </summary>
        private void ManageExcelRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isModbusCommErrorObject = false;
            int index = -1;
            if (dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_DATALENGTH].Value.ToString() == "-")
                isModbusCommErrorObject = true;

            // The new Modbus object's ConfigID is the current count, which matches the position
            // the BACnet object receives in the append below.
            MbmObject newMBMObject = this.mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.MbmObjects.Count, isModbusCommErrorObject);

            if (!isModbusCommErrorObject)
            {
                mExternal.MbmObjects.Add(newMBMObject);
            }
            else
            {
                index = mExternal.MbmObjects.FindIndex(x => (x.DeviceIndex == newMBMObject.DeviceIndex && x.Port == newMBMObject.Port));
            }
            BACNetSrvObject newBACObject = mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.BacObjects.Count, isModbusCommErrorObject, false, true);

            if (isModbusCommErrorObject && index > -1)
            {
                mInternal.BacObjects[index].Active = newBACObject.Active;
                mInternal.BacObjects[index].Description = newBACObject.Description;
                mInternal.BacObjects[index].Name = newBACObject.Name;
                mInternal.BacObjects[index].BacInstance = newBACObject.BacInstance;
            } 
            else if (!isModbusCommErrorObject)
            {
                mInternal.BacObjects.Add(newBACObject);
            }
        }

        /// <summary>
        /// The row's cells are cloned into a BACnet-only row and then a Modbus-only row, each made
        /// writable and checked by its side. An ERROR result on the BACnet side is returned at
        /// once. A Modbus result greater than the BACnet one is returned with its message.
        /// Otherwise the BACnet message is restored, and a conversion result greater than the
        /// Modbus one is returned. Failing all of that, the BACnet result is returned.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            DataGridViewRow newDataRow = new DataGridViewRow();

            for (int i = 0; i < this.mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell dataGridViewCell = (DataGridViewCell)row.Cells[i].Clone();
                dataGridViewCell.Value = row.Cells[i].Value;
                newDataRow.Cells.Add(dataGridViewCell);
                dataGridViewCell.ReadOnly = false;
            }
            int rowIndexInternal = 0;
            RowValidation internalChecking = this.mInternal.CheckThisExcelRow(newDataRow, out errorMessage, out rowIndexInternal);
            if (internalChecking != RowValidation.ERROR)
            {
                RowValidation checking;
                string internalErrorMessage = errorMessage;
                newDataRow = new DataGridViewRow();

                for (int i = this.mInternal.GetInternalCols().Count; i < this.mExternal.GetExternalCols().Count + this.mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell dataGridViewCell = (DataGridViewCell)row.Cells[i].Clone();
                    dataGridViewCell.Value = row.Cells[i].Value;
                    newDataRow.Cells.Add(dataGridViewCell);
                    dataGridViewCell.ReadOnly = false;
                }

                int rowIndex = 0;
                checking = this.mExternal.CheckThisExcelRow(newDataRow, out errorMessage, out rowIndex);
                if (checking > internalChecking)
                    return checking;

                errorMessage = internalErrorMessage;

                RowValidation checking2 = CheckConversionRowIntegrity(row, this.mInternal.MapTables);
                if (checking2 > checking)
                    return checking2;
            }

            return internalChecking;
        }
        #endregion

        #region Internal event handlers
        /// <summary>
        /// After the BACnet side applies a form change, a saved change while Media is false may
        /// conflict with RTU port B. ManageMstpChangeWithDualRtu runs before the save and refresh
        /// events so the user resolves that first.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {

            bool updateNeedSave = false;
            bool updateDataGridView = false;
            mInternal.UpdateInfoInternal(sender, e, ref updateNeedSave, ref updateDataGridView);

            if (updateNeedSave && mInternal.Media == false)
            {
                ManageMstpChangeWithDualRtu(sender);
            }

            if (updateNeedSave)
            {
                UpdateNeedSave(sender, e);
            }

            if (updateDataGridView)
            {
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// RTU port B is RtuNodes[1]. If it has enabled devices, the user chooses: Yes disables
        /// port B, No disables MS/TP on the BACnet side, so only one of the two stays active.
        /// </summary>
        private void ManageMstpChangeWithDualRtu(object sender)
        {
            if (mExternal.RtuNodes[1].ContainedDevices.Any(x => x.Enabled == true))
            {
                if (MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Internal_BAC.Resources.warning_mbm_mstpChangeWithDualRtu, "",
               MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    mExternal.DisableRtuPortB();
                else
                    mInternal.DisableMstp();
            }
        }

        /// <summary>
        /// Mirror of the previous check, run when a device change enables port B. It only acts
        /// while Media is false; Yes disables MS/TP, No disables port B.
        /// </summary>
        private void ManageDualRtuChangeWithMstp()
        {
            if (mInternal.Media == false)
            {
                if (MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Internal_BAC.Resources.warning_mbm_dualRtuChangeWithMstp, "",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    mInternal.DisableMstp();
                else
                    mExternal.DisableRtuPortB();
            }
        }

        private void ManageMultistateValues(object sender, EventArgs e)
        {
            mInternal.ManageMultistateValues();
        }

        private void ManageBinaryValues(object sender, EventArgs e)
        {
            mInternal.ManageBinaryValues();
        }

        private void ManageNotificationClass(object sender, EventArgs e)
        {
            mInternal.ManageNotificationClass();
        }

        private void ManageCalendars(object sender, EventArgs e)
        {
            mInternal.ManageCalendars();
        }

        private void ManageSchedulers(object sender, EventArgs e)
        {
            mInternal.ManageSchedules();
        }

        private void ManageTrendLogs(object sender, EventArgs e)
        {
            mInternal.ManageTrendLogs();
        }

        private void ManageBacDescription(object sender, EventArgs e)
        {
            mInternal.ManageBacDescription();
        }

        /// <summary>
        /// Shows a modal dialog over the BACnet side; nothing is written back here.
        /// </summary>
        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            using (frmObjectsInfo form = new frmObjectsInfo(this.mInternal))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog();
            }
        }
        #endregion

        #region External event handlers

        /// <summary>
        /// Only the save flag is propagated. Modbus form changes handled here never trigger a grid
        /// refresh.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool updateNeedSave = false;
            mExternal.UpdateInfoExternal(sender, e, ref updateNeedSave);

            if (updateNeedSave)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Turning the signal on first shifts every ConfigID up by one (IncrementIdxConfig from
        /// -1), then creates a virtual, fixed "Slave Currently Read" pair at ConfigID 0 with device
        /// index -1 on the given port, and re-sorts so it comes first. Turning it off deletes every
        /// virtual, device-less object on that port, highest ConfigID first, so the positions still
        /// to be deleted do not shift.
        /// </summary>
        private void ModifyCurrentReadSignal(bool newStatus, int portIndex)
        {
            if (newStatus) // creaet new virtual signal
            {
                int dummyObjectIndex = 0;
                int newID = dummyObjectIndex;
                mInternal.IncrementIdxConfig(newID - 1, 1);
                mExternal.IncrementIdxConfig(newID - 1, 1);
                mInternal.CreateBacNetObject("Slave Currently Read", BacnetType.AV, false, (int)BacnetEngUnitsPos.UNITS_PERCENT, 255, -1,
                                            -1, 0, 0, true, true, -1, -1, false, "", -1, false, -1);
                mExternal.CreateMBMObject(0, 0, portIndex, -1, -1,
                    -1, -1, -1, 255, -1, 0, -1, true, true, 0f);
                // Resort new objects (first dummy then fixed signals)
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();

            }
            else // delete signal
            {
                List<MbmObject> objectsToBeDeleted = mExternal.MbmObjects.Where(x => x.Port == portIndex && x.DeviceIndex == -1 && x.IsVirtual).ToList();
                objectsToBeDeleted = objectsToBeDeleted.OrderByDescending(x => x.ConfigID).ToList();
                foreach (MbmObject obj in objectsToBeDeleted)
                {
                    this.DeleteObject(obj.ConfigID);
                }
            }
        }

        /// <summary>
        /// Applies one extra-protocol form control, chosen by the control's Name, and raises the
        /// save event only when the stored value changes. The data-type combo always marks the
        /// project changed and maps indices to framing: 0 to 8N1, 1 to 8E1, 2 to 8O1, 3 to 8N2. Any
        /// other index leaves framing unchanged.
        /// </summary>
        private void UpdateInfoExtraMBS(object sender, EventArgs e)
        {
            Control ctrl = (Control)sender;
            bool updateNeedSave = false;
            switch (ctrl.Name)
            {
                case "cb_byteOrder":
                    ComboBox cb_byteOrder = (ComboBox)ctrl;
                    if (mExtraMBS.ByteOrder != (short)cb_byteOrder.SelectedIndex)
                        updateNeedSave = true;
                    mExtraMBS.ByteOrder = (short)cb_byteOrder.SelectedIndex;
                    break;
                case "cb_media":
                    ComboBox cb_media = (ComboBox)ctrl;
                    if (mExtraMBS.Media != (short)cb_media.SelectedIndex)
                        updateNeedSave = true;
                    mExtraMBS.Media = (short)cb_media.SelectedIndex;
                    break;
                case "cb_conType":
                    ComboBox cb_conType = (ComboBox)ctrl;
                    if (mExtraMBS.ConnectionType != (short)cb_conType.SelectedIndex)
                        updateNeedSave = true;
                    mExtraMBS.ConnectionType = (short)cb_conType.SelectedIndex;
                    break;
                case "cb_baudrate":
                    ComboBox cb_baudrate = (ComboBox)ctrl;
                    // Baud rate, data bits and stop bits are parsed from the combo text, so
                    // non-numeric text throws FormatException here.
                    if (mExtraMBS.BaudRate != Convert.ToInt32(cb_baudrate.Text))
                        updateNeedSave = true;
                    mExtraMBS.BaudRate = Convert.ToInt32(cb_baudrate.Text);
                    break;
                case "cb_dataBits":
                    ComboBox cb_dataBits = (ComboBox)ctrl;
                    if (mExtraMBS.DataBits != Convert.ToInt32(cb_dataBits.Text))
                        updateNeedSave = true;
                    mExtraMBS.DataBits = Convert.ToInt32(cb_dataBits.Text);
                    break;
                case "cb_parity":
                    ComboBox cb_parity = (ComboBox)ctrl;
                    if (mExtraMBS.Parity != cb_parity.SelectedIndex)
                        updateNeedSave = true;
                    mExtraMBS.Parity = cb_parity.SelectedIndex;
                    break;
                case "cb_stopBits":
                    ComboBox cb_stopBits = (ComboBox)ctrl;
                    if (mExtraMBS.StopBits != Convert.ToInt32(cb_stopBits.Text))
                        updateNeedSave = true;
                    mExtraMBS.StopBits = Convert.ToInt32(cb_stopBits.Text);
                    break;
                case "cb_dataType":
                    ComboBox cb_dataType = (ComboBox)ctrl;
                    if (cb_dataType.SelectedIndex == 0)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = (int)ModbusParitySelection.NONE;
                    }
                    else if (cb_dataType.SelectedIndex == 1)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = (int)ModbusParitySelection.EVEN;
                    }
                    else if (cb_dataType.SelectedIndex == 2)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = (int)ModbusParitySelection.ODD;
                    }
                    else if (cb_dataType.SelectedIndex == 3)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 2;
                        mExtraMBS.Parity = (int)ModbusParitySelection.NONE;
                    }
                    updateNeedSave = true;
                    break;
                case "nb_slaveNumber":
                    NumericUpDown nb_slaveNumber = (NumericUpDown)ctrl;
                    // NumericUpDown.Value is a decimal; the comparison is exact, and the stored
                    // value is truncated to int.
                    if (mExtraMBS.SlaveNumber != nb_slaveNumber.Value)
                        updateNeedSave = true;
                    mExtraMBS.SlaveNumber = (int)nb_slaveNumber.Value;
                    break;
                case "nb_tcpPort":
                    NumericUpDown nb_tcpPort = (NumericUpDown)ctrl;
                    if (mExtraMBS.TcpPort != nb_tcpPort.Value)
                        updateNeedSave = true;
                    mExtraMBS.TcpPort = (int)nb_tcpPort.Value;
                    break;
                case "nb_keepAlive":
                    NumericUpDown nb_keepAlive = (NumericUpDown)ctrl;
                    if (mExtraMBS.KeepAlive != nb_keepAlive.Value)
                        updateNeedSave = true;
                    mExtraMBS.KeepAlive = (int)nb_keepAlive.Value;
                    break;
                case "rb_updateCOV":
                    RadioButton rb_updateCOV = (RadioButton)sender;    //this is passed from the inside of the radiobutton, sender instead of ctrl
                    if (mExtraMBS.IsUpdateCOV != rb_updateCOV.Checked)
                        updateNeedSave = true;
                    mExtraMBS.IsUpdateCOV = rb_updateCOV.Checked;
                    break;
                case "cb_analogFormat":
                    ComboBox cb_analogFormat = (ComboBox)ctrl;
                    if (mExtraMBS.FormatExtra != cb_analogFormat.SelectedIndex)
                        updateNeedSave = true;
                    mExtraMBS.FormatExtra = cb_analogFormat.SelectedIndex;
                    break;
                case "cb_baseRegister":
                    ComboBox cb_baseRegister = (ComboBox)ctrl;
                    if ((int)mExtraMBS.RegisterBase != cb_baseRegister.SelectedIndex)
                        updateNeedSave = true;
                    mExtraMBS.RegisterBase = (ModbusBase)cb_baseRegister.SelectedIndex;
                    break;
                default:
                    break;
            }

            if (updateNeedSave)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// The summary is shown only for a valid project. A failure shows the message with
        /// firstError + 1 as the 1-based object number. PreXBLActions is then run to fill the
        /// enabled collections the summary reads; its failure is only logged and the dialog still
        /// opens.
        /// </summary>
        private void ViewMBSSummary(object sender, EventArgs e)
        {
            int firstError = -1;
            ErrorCheckProject error;
            bool showWarning;
            string message, warningMessage;
            if (!CheckProject(ref firstError, false, out error, out message, out showWarning, out warningMessage))
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + message + ". " +
                    Properties.Resources.message_CheckObject + " " + (firstError + 1).ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            string messageError;
            if (!PreXBLActions(out messageError))
            {
                SessionLog.WriteError(messageError);
            }

            using (frmExtraSummary form = new frmExtraSummary(this))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Args[0] tells whether the grid should refresh. Only in that case is a port B conflict
        /// with MS/TP resolved and the save and refresh events raised. The Mutex is released in
        /// both cases.
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            if (updateSignalsMutexBacMbm == null)
                updateSignalsMutexBacMbm = new Mutex();

            updateSignalsMutexBacMbm.WaitOne();
            bool updateDataGridView = (bool)((MyEventArgs)e).Args[0];
            this.mExternal.ModifyDevice(sender);
            if (updateDataGridView)
            {
                if (mExternal.RtuNodes[1].ContainedDevices.Any(x => x.Enabled == true))
                {
                    ManageDualRtuChangeWithMstp();
                }
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
            updateSignalsMutexBacMbm.ReleaseMutex();
        }

        /// <summary>
        /// Adds the device under the Mutex. NodeIndex values below RtuNodes.Count address RTU
        /// nodes, and higher ones address TcpNodes[NodeIndex - RtuNodes.Count]; with two RTU nodes,
        /// NodeIndex 3 means TcpNodes[1]. Every new device gets a comm-error pair appended at the
        /// end of both lists.
        /// </summary>
        private void AddDevice(object sender, EventArgs e)
        {
            if (updateSignalsMutexBacMbm == null)
                updateSignalsMutexBacMbm = new Mutex();

            updateSignalsMutexBacMbm.WaitOne();
            MbmDevice device = new MbmDevice((MbmDevice)sender);
            bool updateDataGridView = (bool)((MyEventArgs)e).Args[0];

            if (device.NodeIndex < mExternal.RtuNodes.Count)
            {
                mExternal.RtuNodes[device.NodeIndex].ContainedDevices.Add(device);
            }
            else
            {
                mExternal.TcpNodes[device.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(device);
            }

            int nodeIndex = device.NodeIndex;
            int slaveIndex = device.Index;
            string communicationErrorName = mExternal.GetCommErrorObjectName(device);

            mInternal.CreateBacNetObject(communicationErrorName, BacnetType.BI, false, -1, -1, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, false, "", -1, false, -1);

            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, nodeIndex, slaveIndex, 255, (int)ModbusFunction.NO_FUNCTION, -1, 99, 255, -1, 0, -1, true, true, 0f);

            if (updateDataGridView)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
            updateSignalsMutexBacMbm.ReleaseMutex();
        }

        /// <summary>
        /// Adds a device and its comm-error pair, then duplicates every non-virtual pair of the
        /// source device (Args[1]) onto it. Matches use Index and Port == NodeIndex. Each copy gets
        /// the next list count as ConfigID on both sides and takes its BACnet partner by ConfigID
        /// as position. Filters and operations are copied onto the new objects.
        /// </summary>
        private void CloneDevice(object sender, EventArgs e)
        {
            MbmDevice device = new MbmDevice((MbmDevice)sender);
            MyEventArgs newEvent = (MyEventArgs)e;
            bool updateDataGridView = (bool)newEvent.Args[0];
            MbmDevice clonedDevice = new MbmDevice((MbmDevice)newEvent.Args[1]);
            MbmDevice currDevice;
            if (device.NodeIndex < mExternal.RtuNodes.Count)
            {
                mExternal.RtuNodes[device.NodeIndex].ContainedDevices.Add(device);
                currDevice = mExternal.RtuNodes[device.NodeIndex].ContainedDevices.Last();
            }
            else
            {
                mExternal.TcpNodes[device.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(device);
                currDevice = mExternal.TcpNodes[device.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Last();

            }

            int nodeIndex = device.NodeIndex;
            // The slave index comes from the device as stored in the node list, which is the
            // instance the new objects refer to.
            int slaveIndex = currDevice.Index;
            string communicationErrorName = mExternal.GetCommErrorObjectName(device);

            mInternal.CreateBacNetObject(communicationErrorName, BacnetType.BI, true, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, false, "", -1, false, -1);

            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, nodeIndex, slaveIndex, (int)ModbusFunction.NO_FUNCTION, (int)ModbusFunction.NO_FUNCTION, -1, 99, 255, -1, 0, -1, true, true, 0f);


            // ToList takes a snapshot, so pairs appended inside the loop are not cloned again.
            List<MbmObject> mbmObjectsToClone = mExternal.MbmObjects.Where(x => x.DeviceIndex == clonedDevice.Index && x.Port == clonedDevice.NodeIndex && !x.IsVirtual).ToList();

            foreach (MbmObject mbmObjClone in mbmObjectsToClone)
            {
                BACNetSrvObject bACObjClone = new BACNetSrvObject(mInternal.BacObjects[mbmObjClone.ConfigID]);
                int newBacId = mInternal.BacObjects.Count;

                // Create Internal Object
                mInternal.CreateBacNetObject(bACObjClone.Name, bACObjClone.TypeIndex, bACObjClone.Active, bACObjClone.BacUnits.Index, bACObjClone.LutIndex, bACObjClone.MapIndex,
                    bACObjClone.NcConfig.NotificationIndex, newBacId, newBacId, false, false,
                    -1, -1, false, "", -1, false, -1);
                // The creation call takes no filter or operation lists, so the last object is
                // replaced by a copy that carries them. The same is done for the Modbus object
                // below.
                BACNetSrvObject objToChange = new BACNetSrvObject(mInternal.BacObjects[mInternal.BacObjects.Count - 1]);
                objToChange.FilterIDs = bACObjClone.FilterIDs;
                objToChange.OperationIDs = bACObjClone.OperationIDs;
                mInternal.BacObjects[mInternal.BacObjects.Count - 1] = objToChange;

                // Create Extenal Object
                mExternal.CreateMBMObject(newBacId, newBacId, nodeIndex, slaveIndex, (int)mbmObjClone.ReadFunc, (int)mbmObjClone.WriteFunc, mbmObjClone.DataLength, (int)mbmObjClone.Format
                , mbmObjClone.ByteOrder, mbmObjClone.Bit, mbmObjClone.NumOfBits, mbmObjClone.Address, false, false, 0f);
                MbmObject objToChange2 = new MbmObject(mExternal.MbmObjects[mExternal.MbmObjects.Count - 1]);
                objToChange2.FilterIDs = mbmObjClone.FilterIDs;
                objToChange2.OperationIDs = mbmObjClone.OperationIDs;
                mExternal.MbmObjects[mExternal.MbmObjects.Count - 1] = objToChange2;
            }

            if (updateDataGridView)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Adds the template device with its comm-error pair, then imports the template's pairs.
        /// The template's filters, operations, binary and multistate states and map tables are
        /// merged into the project first, so the template objects' indices point at project entries
        /// before they are copied. Inactive template objects are skipped unless ImportDisabled is
        /// set.
        /// </summary>
        public override void AddTemplate(object sender, EventArgs e)
        {
            ModbusTemplate template = (ModbusTemplate)sender;
            MbmDevice device = new MbmDevice((MbmDevice)((MyEventArgs)e).Args[0]);

            MbmDevice currDevice;
            if (device.NodeIndex < mExternal.RtuNodes.Count)
            {
                mExternal.RtuNodes[device.NodeIndex].ContainedDevices.Add(device);
                currDevice = mExternal.RtuNodes[device.NodeIndex].ContainedDevices.Last();
            }
            else
            {
                mExternal.TcpNodes[device.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(device);
                currDevice = mExternal.TcpNodes[device.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Last();
            }

            int nodeIndex = device.NodeIndex;
            int slaveIndex = currDevice.Index;
            string communicationErrorName = mExternal.GetCommErrorObjectName(device);

            mInternal.CreateBacNetObject(communicationErrorName, BacnetType.BI, true, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, false, "", -1, false, -1);

            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, nodeIndex, slaveIndex, (int)ModbusFunction.NO_FUNCTION, (int)ModbusFunction.NO_FUNCTION, -1, 99, 255, -1, 0, -1, true, true, 0f);

            List<MbmObject> tempMBMObjects = template.MBMObjects;
            List<BACNetSrvObject> tempBacObjects = template.BACObjects;

            AddTemplateConversionsToProject(template, tempMBMObjects, tempBacObjects);

            AddBACStatesToProject(template, tempMBMObjects, tempBacObjects);

            // tempBacObjects[i] and tempMBMObjects[i] form a pair; both are created with newID,
            // the BACnet count before the insert, so the two lists stay aligned.
            for (int i = 0; i < tempMBMObjects.Count; i++) // Number if bac objects = number of mbm object
            {
                int newID = mInternal.BacObjects.Count;
                if (tempBacObjects[i].Active || template.ImportDisabled)
                {
                    // Create internal object
                    mInternal.CreateBacNetObject(tempBacObjects[i].Name, tempBacObjects[i].TypeIndex, tempBacObjects[i].Active, tempBacObjects[i].BacUnits.Index,
                                                tempBacObjects[i].LutIndex, tempBacObjects[i].MapIndex, tempBacObjects[i].NcConfig.NotificationIndex,
                                                newID, newID, false, false, -1, -1, false, tempBacObjects[i].Description, -1, false, -1);

                    BACNetSrvObject tempBacObject = new BACNetSrvObject(mInternal.BacObjects[mInternal.BacObjects.Count - 1]);
                    tempBacObject.FilterIDs = tempBacObjects[i].FilterIDs;
                    tempBacObject.OperationIDs = tempBacObjects[i].OperationIDs;
                    mInternal.BacObjects[mInternal.BacObjects.Count - 1] = tempBacObject;

                    // Create external object
                    mExternal.CreateMBMObject(newID, newID, nodeIndex, slaveIndex, (int)tempMBMObjects[i].ReadFunc, (int)tempMBMObjects[i].WriteFunc, tempMBMObjects[i].DataLength,
                                              (int)tempMBMObjects[i].Format, tempMBMObjects[i].ByteOrder, tempMBMObjects[i].Bit, tempMBMObjects[i].NumOfBits, tempMBMObjects[i].Address, false, false, 0f);

                    MbmObject temp = new MbmObject(mExternal.MbmObjects[mExternal.MbmObjects.Count - 1]);
                    temp.FilterIDs = tempMBMObjects[i].FilterIDs;
                    temp.OperationIDs = tempMBMObjects[i].OperationIDs;
                    mExternal.MbmObjects[mExternal.MbmObjects.Count - 1] = temp;
                }
            }

            // This is the only handler that checks the events for subscribers before raising them.
            if (UpdateNeedSave != null)
                UpdateNeedSave("", e);
            if (UpdateSignalsGridView != null)
                UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Exports the device's pairs together with the project's conversion, state and map tables
        /// into a template. Only success is reported to the user; a false result shows nothing.
        /// </summary>
        private void CreateTemplate(object sender, EventArgs e)
        {
            MbmDevice device = new MbmDevice((MbmDevice)sender);
            ModbusTemplate exportTemplate = new ModbusTemplate();
            if (exportTemplate.GenerateTemplate(device, this.mInternal.BacObjects.ToList(), this.mExternal.MbmObjects.ToList(),
                this.mFilters.ToList(), this.mOperations.ToList(), this.mInternal.BinaryStateValues, this.mInternal.MultiStateValues, this.mInternal.MapTables))
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Protocols.MB.External.Resources.export_template_success, "",
                      MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void AddTemplateConversionsToProject(ModbusTemplate template, List<MbmObject> tempMBMObjects, List<BACNetSrvObject> tempBacObjects)
        {
            // Add filters and operations
            List<int> indexes = new List<int>();
            // For each template filter j, an equal project filter is reused, or the filter is
            // appended. Either way, template objects pointing at j are renumbered to the project
            // index. For example, if template filter 0 equals project filter 4, its objects now
            // point at 4; a new filter appended to six filters gets 6. The index lists are shared
            // across iterations and cleared before operations.
            List<int> indexesTemp = new List<int>();
            for (int j = 0; j < template.Filters.Count; j++)
            {
                int index = -1;
                if (JalvirixConversion.ConversionContained(template.Filters[j], this.mFilters, out index))
                {
                    JalvirixBACnet.UpdateConversionIdxObjects(j, index, tempBacObjects, indexes, true);
                    IntesisMb.UpdateConversionIdxObjects(j, index, tempMBMObjects, indexesTemp, true);
                }
                else
                {
                    mFilters.Add(template.Filters[j]);
                    index = mFilters.Count - 1;
                    JalvirixBACnet.UpdateConversionIdxObjects(j, index, tempBacObjects, indexes, true);
                    IntesisMb.UpdateConversionIdxObjects(j, index, tempMBMObjects, indexesTemp, true);
                }
            }
            indexes.Clear();
            indexesTemp.Clear();

            //operations is similar to filters
            for (int j = 0; j < template.Operations.Count; j++)
            {
                int index = -1;
                if (JalvirixConversion.ConversionContained(template.Operations[j], this.mOperations, out index))
                {
                    JalvirixBACnet.UpdateConversionIdxObjects(j, index, tempBacObjects, indexes, false);
                    IntesisMb.UpdateConversionIdxObjects(j, index, tempMBMObjects, indexesTemp, false);
                }
                else
                {
                    mOperations.Add(template.Operations[j]);
                    index = mOperations.Count - 1;
                    JalvirixBACnet.UpdateConversionIdxObjects(j, index, tempBacObjects, indexes, false);
                    IntesisMb.UpdateConversionIdxObjects(j, index, tempMBMObjects, indexesTemp, false);
                }
            }
        }

        private void AddBACStatesToProject(ModbusTemplate template, List<MbmObject> tempMBMObjects, List<BACNetSrvObject> tempBacObjects)
        {
            // Add BIN values and update BACObjects
            List<int> indexes = new List<int>();
            // Binary states, multistate states and map tables are merged the same way as filters.
            // New binary and multistate entries get Index set to the list count before appending,
            // so Index equals their list position. Map tables are appended as given.
            for (int j = 0; j < template.BinaryStates.Count; j++)
            {
                int index;
                if (JalvirixBACnet.LUTContained(template.BinaryStates[j], this.mInternal.BinaryStateValues, out index))
                {
                    JalvirixBACnet.UpdateStateIndexObject(j, index, tempBacObjects, indexes, true, false);
                }
                else
                {
                    this.mInternal.BinaryStateValues.Add(new BinaryStatesConfigObject(template.BinaryStates[j])
                    {
                        Index = this.mInternal.BinaryStateValues.Count
                    });
                    index = this.mInternal.BinaryStateValues.Count - 1;
                    JalvirixBACnet.UpdateStateIndexObject(j, index, tempBacObjects, indexes, true, false);
                }
            }

            // Add MLT values and update BACObjects
            indexes = new List<int>();
            for (int j = 0; j < template.MultistateStates.Count; j++)
            {
                int index;
                if (JalvirixBACnet.LUTContained(template.MultistateStates[j], this.mInternal.MultiStateValues, out index))
                {
                    JalvirixBACnet.UpdateStateIndexObject(j, index, tempBacObjects, indexes, false, false);
                }
                else
                {
                    this.mInternal.MultiStateValues.Add(new MultiStatesConfigObject(template.MultistateStates[j])
                    {
                        Index = this.mInternal.MultiStateValues.Count
                    });
                    index = this.mInternal.MultiStateValues.Count - 1;
                    JalvirixBACnet.UpdateStateIndexObject(j, index, tempBacObjects, indexes, false, false);
                }
            }

            //MAPTables
            indexes = new List<int>();
            for (int j = 0; j < template.MAPTable.Count; j++)
            {
                int index = -1;
                if (JalvirixBACnet.LUTContained(template.MAPTable[j], this.mInternal.MapTables, out index))
                {
                    JalvirixBACnet.UpdateStateIndexObject(j, index, tempBacObjects, indexes, false, true);
                }
                else
                {
                    this.mInternal.MapTables.Add(template.MAPTable[j]);
                    index = this.mInternal.MapTables.Count - 1;
                    JalvirixBACnet.UpdateStateIndexObject(j, index, tempBacObjects, indexes, false, true);
                }
            }
            indexes.Clear();
        }

        /// <summary>
        /// Deletes the device's virtual pairs, highest ConfigID first, removes the device, then
        /// re-points remaining Modbus objects on the same port. Objects still naming the deleted
        /// device become unassigned (device and port -1). Objects on higher device indexes move
        /// down one. Example: deleting device 1 turns device 2's objects into device 1 and leaves
        /// device 1's ordinary objects unassigned.
        /// </summary>
        private void RemoveDevice(object sender, EventArgs e)
        {
            MbmDevice deletedDevice = new MbmDevice((MbmDevice)sender);
            bool updateDataGridView = (bool)((MyEventArgs)e).Args[0];
            List<MbmObject> mbmObjectsToDelete = this.mExternal.MbmObjects.Where(x => x.IsVirtual && x.DeviceIndex == deletedDevice.Index && x.Port == deletedDevice.NodeIndex).ToList().OrderByDescending(x => x.ConfigID).ToList();

            foreach (MbmObject mbmObject in mbmObjectsToDelete)
            {
                this.DeleteObject(mbmObject.ConfigID);
            }

            this.mExternal.DeleteDevice(deletedDevice);

            for (int i = 0; i < mExternal.MbmObjects.Count; i++)
            {
                MbmObject currObject = new MbmObject(mExternal.MbmObjects[i]);
                if (currObject.DeviceIndex != -1)
                {
                    if (currObject.Port == deletedDevice.NodeIndex && currObject.DeviceIndex == deletedDevice.Index)
                    {
                        currObject.DeviceIndex = -1;
                        currObject.Port = -1;
                    }
                    else if (currObject.Port == deletedDevice.NodeIndex && currObject.DeviceIndex > deletedDevice.Index)
                    {
                        currObject.DeviceIndex--;
                    }
                }
                mExternal.MbmObjects[i] = currObject;
            }
            if (updateDataGridView)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Replaces all TCP nodes with copies of the edited list. Each copy gets a new list holding
        /// the same device instances.
        /// </summary>
        private void ModifyTCPNode(object sender, EventArgs e)
        {
            List<MbmTcpNode> tcpNodes = (List<MbmTcpNode>)sender;
            this.mExternal.TcpNodes.Clear();
            foreach (MbmTcpNode node in tcpNodes)
            {
                MbmTcpNode currNode = new MbmTcpNode(node);
                currNode.ContainedDevices = new List<MbmDevice>(node.ContainedDevices.ToList());
                this.mExternal.TcpNodes.Add(currNode);
            }
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Records each existing RTU node's PollEnableReadSignal by position, then replaces the
        /// nodes with copies. Where a node's flag differs from the previous one at its position,
        /// ModifyCurrentReadSignal adds or removes that port's read signal. The Mutex is released
        /// in finally even if one of these steps throws.
        /// </summary>
        private void ModifyRtuNode(object sender, EventArgs e)
        {
            if (updateSignalsMutexBacMbm == null)
                updateSignalsMutexBacMbm = new Mutex();

            updateSignalsMutexBacMbm.WaitOne();
            try
            {
                List<MbmRtuNode> rtuNodes = (List<MbmRtuNode>)sender;
                List<bool> previousSettings = new List<bool>();

                foreach (MbmRtuNode rtuNode in mExternal.RtuNodes)
                {
                    previousSettings.Add(rtuNode.PollEnableReadSignal);
                }
                mExternal.RtuNodes.Clear();
                foreach (MbmRtuNode node in rtuNodes)
                {
                    MbmRtuNode currNode = new MbmRtuNode(node);
                    currNode.ContainedDevices = new List<MbmDevice>(node.ContainedDevices.ToList());
                    this.mExternal.RtuNodes.Add(currNode);
                    if (node.PollEnableReadSignal != previousSettings[rtuNodes.IndexOf(node)])
                    {
                        this.ModifyCurrentReadSignal(node.PollEnableReadSignal, rtuNodes.IndexOf(node));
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
        /// The sender is the TCP node's list index, and its port is that index + RtuNodes.Count;
        /// with two RTU nodes, deleting TCP node 0 removes virtual objects on port 2. The node is
        /// removed from the list before its objects are deleted.
        /// </summary>
        private void DeleteTCPNode(object sender, EventArgs e)
        {
            int indexDeleted = (int)sender;

            this.mExternal.TcpNodes.RemoveAt(indexDeleted);
            List<MbmObject> objectsToBeDeleted = this.mExternal.MbmObjects.Where(x => x.IsVirtual && x.Port == indexDeleted + this.mExternal.RtuNodes.Count).ToList();
            // Objects are deleted from the highest ConfigID down. UpdateTCPNodesAfterDelete
            // then renumbers the remaining ports.
            objectsToBeDeleted = objectsToBeDeleted.OrderByDescending(x => x.ConfigID).ToList();
            foreach (MbmObject obj in objectsToBeDeleted)
            {
                this.DeleteObject(obj.ConfigID);
            }
            this.mExternal.UpdateTCPNodesAfterDelete(indexDeleted);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The node is added as a copy with an empty device list, so no objects are created until
        /// devices are added.
        /// </summary>
        private void AddTCPNode(object sender, EventArgs e)
        {
            if (updateSignalsMutexBacMbm == null)
                updateSignalsMutexBacMbm = new Mutex();

            updateSignalsMutexBacMbm.WaitOne();
            MbmTcpNode tcpNode = new MbmTcpNode((MbmTcpNode)sender);
            tcpNode.ContainedDevices = new List<MbmDevice>();
            this.mExternal.TcpNodes.Add(tcpNode);

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
            updateSignalsMutexBacMbm.ReleaseMutex();
        }

        /// <summary>
        /// The sender carries the new media value as a boxed int; any other type throws on the
        /// cast.
        /// </summary>
        private void ModifyMedia(object sender, EventArgs e)
        {
            this.mExternal.Media = (int)sender;

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The poll-record dialog needs a valid project and fresh enabled collections. A failed
        /// check shows a message whose wording depends on the error kind. The dialog's register
        /// limits are stored only on OK, but the save and refresh events are raised in every case
        /// after the dialog.
        /// </summary>
        private void ManagePollRecords(object sender, EventArgs e)
        {
            int firstError = -1;
            ErrorCheckProject error;
            bool showWarning;
            string message, warningMessage;
            if (!CheckProject(ref firstError, false, out error, out message, out showWarning, out warningMessage))
            {
                switch (error)
                {
                    case ErrorCheckProject.NO_SIGNALS:
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + Properties.Resources.message_projectNoSignals + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    case ErrorCheckProject.SIGNAL:
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + message + ". " +
                        Properties.Resources.message_CheckObject + " " + (firstError + 1).ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    default:
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + message + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                }

                return;
            }
            string messageError;
            if (!PreXBLActions(out messageError))
            {
                SessionLog.WriteError(messageError);
            }

            using (frmPollRecords form = new frmPollRecords(this.mExternal))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK)
                {
                    mExternal.PollRecordMaxReg = form.max_data;
                    mExternal.PollRecordMissReg = form.missing_registers;
                }
            }
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }
        #endregion

        #region GUI handler
        /// <summary>
        /// Each side adds its visible column indexes with an offset: 0 for BACnet and the BACnet
        /// column count for Modbus, giving one index space for the combined grid.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();

            int deltaColCount = 0;
            this.mInternal.GetVisibleColumns(visibleCols, deltaColCount);
            deltaColCount += this.mInternal.ColumnsCount;
            this.mExternal.GetVisibleColumns(visibleCols, deltaColCount);
            return visibleCols;
        }

        /// <summary>
        /// Conversion columns are added only when conversions are enabled for the project.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> columnHeaders = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                columnHeaders.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return columnHeaders;
        }

        public override List<DataGridViewColumn> GetExtraColumnHeaders()
        {
            return mExtraMBS.GetExtraCols();
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            this.mInternal.LoadFormOptions((Form)(object)_form);
        }

        /// <summary>
        /// Keeps the communication object and hands it to the BACnet form, which must be an
        /// frmInternalBacnet or the cast throws.
        /// </summary>
        public override void InitializeInternalComms(V6CommObject commObject, Control frmInternal)
        {
            frmInternalBacnet form = (frmInternalBacnet)(object)frmInternal;
            this._mComm = commObject;
            form.InitializeComms(this._mComm);

        }
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMBM form = (frmExternalMBM)(object)_form;
            this.mExternal.LoadFormOptions(form);
        }


        public override void LoadExtraConfigOptions(Control _formInternal)
        {
            frmInternalMBS formInternalMBS = (frmInternalMBS)(object)_formInternal;
            this.mExtraMBS.LoadFormOptions(formInternalMBS);
        }

        public override string GetExtraTabName()
        {
            return "MBS";
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return this.mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return this.mExternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Subscribes the signals tab's auto-naming and auto-enumeration controls and sets the
        /// checkbox from the current AutoBacName state.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.AutoBacNameEnabledChanged += UpdateAutoBacName;
            stuControl.AutoEnumBacInstance += AutoEnumBacInstance;
            stuControl.cb_autoBacName.Checked = this.mInternal.AutoBacName;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        /// <summary>
        /// Refreshes automatic names, then lets trend logs and schedules react to the changed
        /// objects. A trend-log change returns at once with its message, so schedules are only
        /// updated when trend logs did not change.
        /// </summary>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";
            if (this.mInternal.AutoBacName)
                UpdateBacName();
            if (this.mInternal.TrendLogs.Count > 0)
            {
                if (this.mInternal.UpdateTrendLogsConfig(this.mInternal.TrendLogs, this.mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_trendLogsModified;
                    return true;
                }
            }
            if (this.mInternal.Schedules.Count > 0)
            {
                if (this.mInternal.UpdateSchedulesConfig(this.mInternal.Schedules, this.mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_schedulesModified;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Changing the format column must unlock the bit and bit-length columns, because
        /// CheckThisRowSpecific only ever locks them; it then re-locks whichever ones the new
        /// format does not use.
        /// </summary>
        internal override bool RequireEnableColumns(int columnIndex, out List<int> colsToEnable)
        {
            colsToEnable = new List<int>();
            if (columnIndex == this.mInternal.ColumnsCount + this.mExternal.COL_FORMAT)
            {
                colsToEnable.Add(this.mInternal.ColumnsCount + this.mExternal.COL_BIT);
                colsToEnable.Add(this.mInternal.ColumnsCount + this.mExternal.COL_BITLENGHT);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turning auto-naming off lets the BACnet side restore manual names; turning it on
        /// regenerates every name here. Either way the project is marked changed.
        /// </summary>
        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            CheckBox cbAutoEnumeration = (CheckBox)sender;
            this.mInternal.AutoBacName = cbAutoEnumeration.Checked;
            if (cbAutoEnumeration.Checked == false)
                this.mInternal.UpdateBacName(false);
            else
                UpdateBacName();
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Rebuilds every BACnet name from its Modbus partner at the same position. When the
        /// device's slave number is known, the prefix becomes slave number + "_" + the object
        /// prefix; if that prefix were P and the slave 12, the result would be "12_P". The name is
        /// truncated to fit MAX_BACNAME_LEN with the prefix, and the grid cell is updated as
        /// read-only with prefix plus name.
        /// </summary>
        private void UpdateBacName()
        {
            for (int i = 0; i < this.mInternal.BacObjects.Count; i++)
            {
                BACNetSrvObject modifiedObject = new BACNetSrvObject(this.mInternal.BacObjects[i]);

                string currentSlaveNumber = this.mExternal.MbmObjects[i].GetDeviceSlaveNum(this.mExternal.RtuNodes, this.mExternal.TcpNodes);
                if (currentSlaveNumber != "-")
                {
                    modifiedObject.Prefix = currentSlaveNumber + "_" +
                                            this.mInternal.GetPrefixFromObject(modifiedObject);
                }
                else
                {
                    modifiedObject.Prefix = this.mInternal.GetPrefixFromObject(modifiedObject);
                }

                modifiedObject.Name = JalvirixBACnet.TruncateNameAndPrefix(this.mInternal.MAX_BACNAME_LEN, modifiedObject);
                CellModificationModel modCell = default(CellModificationModel);
                modCell.ColIndex = mInternal.COL_BACNAME;
                modCell.ObjIndex = modifiedObject.ConfigID;

                modCell.NewValue = modifiedObject.Prefix + modifiedObject.Name;
                modCell.ReadOnly = true;

                this.mInternal.BacObjects[i] = modifiedObject;
                UpdateThisSignalGridView(modCell, new EventArgs());
            }
        }

        public void AutoEnumBacInstance(object sender, EventArgs e)
        {
            AutoEnumStruct aes = (AutoEnumStruct)sender;
            this.mInternal.AutoEnumBACInstance(aes.StartIndex, aes.Increment);
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// The save event is raised only when the Modbus side reports that it renumbered registers.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct aes = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!this.mExternal.AutoEnumRegisters(aes.StartIndex, aes.Increment, selectedCells, this.mInternal.ColumnsCount))
                return;

            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Swaps the 1-based index between two moved rows in both the BACnet INDEX cell and the
        /// first Modbus cell. The two copies stay equal, so a row with index 4 moved above index 5
        /// ends up showing 5 in both cells, and vice versa.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int currBacId = Convert.ToInt32(dataGridViewRow.Cells[(int)MappingCols.INDEX].Value);
            dataGridViewRow.Cells[(int)MappingCols.INDEX].Value = prevRow.Cells[(int)MappingCols.INDEX].Value;
            dataGridViewRow.Cells[this.mInternal.ColumnsCount].Value = prevRow.Cells[(int)MappingCols.INDEX].Value;
            prevRow.Cells[(int)MappingCols.INDEX].Value = currBacId.ToString();
            prevRow.Cells[this.mInternal.ColumnsCount].Value = currBacId.ToString();
        }

        /// <summary>
        /// Columns past both protocol blocks, such as the conversion columns, allow multi-row
        /// change by default.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowMultiChange = true;

            if (columnIndex < this.mInternal.ColumnsCount)
            {
                allowMultiChange = this.mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < this.mInternal.ColumnsCount + this.mExternal.ColumnsCount)
            {
                allowMultiChange = this.mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowMultiChange;
        }

        public override bool IsEnabledObject(int objectId)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MbmObjects[objectId]))
                return false;
            else
                return true;
        }

        /// <summary>
        /// A value must pass the BACnet check, the Modbus check with the column shifted into the
        /// Modbus block, and, for columns past both blocks, the conversion multi-change check. The
        /// BACnet check receives whether the object is non-virtual and analog; the Modbus check
        /// receives whether it is binary or a bit field.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!this.mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex,
                !this.mInternal.BacObjects[rowIndex].IsVirtual, JalvirixBACnet.ObjectIsAnalog(this.mInternal.BacObjects[rowIndex])))
            {
                return false;
            }

            if (!this.mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - this.mInternal.ColumnsCount,
                IntesisMb.ObjectIsBinary(this.mExternal.MbmObjects[rowIndex]), IntesisMb.ObjectIsBitField(this.mExternal.MbmObjects[rowIndex])))
            {
                return false;
            }

            if (columnIndex > (this.mInternal.GetInternalCols().Count + this.mExternal.GetExternalCols().Count) && !CheckConversionMultiAllowed(firstRowIndex, rowIndex))
            {
                return false;
            }
            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return this.mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && this.mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return this.mInternal;
        }

        /// <summary>
        /// Passes the new address and DHCP state to the BACnet side's BBMD settings and always
        /// reports success.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            this.mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// Only an IBOX_BAC_MBM device older than the version literal is reported incompatible. Any
        /// other app id is compatible. A version string that cannot be parsed is logged and treated
        /// as compatible.
        /// </summary>
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version appVersionConnected = new Version(connectedDevice.AppVersion);
                switch (JalvirixLicense.GetCompIdFromAppName(connectedDevice.AppName))
                {
                    case AppId.IBOX_BAC_MBM:
                        if (appVersionConnected < new Version("1.0.11.0")) //mstp && dualrtu
                            return false;
                        break;
                    case AppId.IBOX_BACIP_MBM:
                        return true;
                }
                //If no incompatibility has been found return true
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true;
            }
        }

        /// <summary>
        /// Columns below the BACnet column count are validated by the BACnet side; the Modbus block
        /// is validated with the index shifted to 0. Any later column is accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation validationError;
            if (colIndex < this.mInternal.ColumnsCount)//Internal
            {
                return this.mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validationError);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount)) //EXTERNAL
            {
                return this.mExternal.CheckAllowedValue(colIndex - this.mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validationError);
            }
            return true;
        }

        /// <summary>
        /// A border is drawn between two rows whose Modbus objects belong to different device
        /// indexes. objIndex equal to the list count means there is no next row, so no border. Any
        /// out-of-range index is logged and gives false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if(objIndex == mExternal.MbmObjects.Count)
                    return false;
                if (mExternal.MbmObjects[objIndex].DeviceIndex != mExternal.MbmObjects[lastIndex].DeviceIndex)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("IncludeTableBorder",ex);
                return false;
            }
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return this.mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return this.mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Returns true with a message when the configuration exceeds what the connected or target
        /// box supports. A connected IBOX_BACIP_MBM cannot use RTU port B devices or a Media other
        /// than true. Enabled devices on the RTU node at physical port 1 also conflict with a Media
        /// other than true, whether or not a device is connected.
        /// </summary>
        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            if (connectedDevice != null && connectedDevice.IsConnected)
            {
                if ((Convert.ToInt32(connectedDevice.AppId) == (int)AppId.IBOX_BACIP_MBM))
                {
                    if (mExternal.RtuNodes[1].ContainedDevices.Any(x => x.Enabled == true) || this.mInternal.Media != true)
                    {
                        message = Properties.Resources.message_low_bacip_media;
                        return true;
                    }
                }
            }
            if (connectedDevice != null && connectedDevice.IsConnected)
            {
                if ((Convert.ToInt32(connectedDevice.AppId) == (int)AppId.IBOX_BACIP_MBM))
                {
                    if (mExternal.RtuNodes[1].ContainedDevices.Any(x => x.Enabled == true) || this.mInternal.Media != true)
                    {
                        message = Properties.Resources.message_low_bacip_media;
                        return true;
                    }
                }
            }
            if (mExternal.RtuNodes.Any(x => x.PhysicalPort == 1 && x.ContainedDevices.Any(y => y.Enabled == true)) && this.mInternal.Media != true) 
            {
                message = Internal_BAC.Resources.warning_mbm_rtuPortsConfig;
                return true;
            }
            return false;
        }

        internal override void AddSpecificExcelWorksheets(ClosedXML.Excel.XLWorkbook _workBookClosed)
        {
            mInternal.GetExcelSheet(_workBookClosed);
        }

        /// <summary>
        /// Rows are hidden only when HideDisabledRows is set and the pair is either inactive or on
        /// a disabled device; otherwise every row is shown.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (this.HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.MbmObjects[objCfgId]) && mInternal.BacObjects[objCfgId].Active;
            }
            else
                row.Visible = true;

        }

        public override bool CheckPropertiesV4()
        {
            return (this.mExternal.CheckPropertiesV4() && this.mInternal.CheckPropertiesV4());
        }

        public override void InitializeComponentsToValidate()
        {
            this.mExternal.InitializeComponentsToValidate();
        }

        public override void FinalizeComponentsToValidate()
        {
            this.mExternal.FinalizeComponentsToValidate();
        }

        /// <summary>
        /// Checks that both enabled collections agree after XBL preparation. A BACnet object's
        /// ExternalID must equal the ConstructMBMExternalID value for its Modbus partner, and a
        /// Modbus object's ExternalID must equal its partner's position in BacObjectIdTable.
        /// Objects using link tables are exempt. Any object without a partner fails the check.
        /// </summary>
        public override bool CheckEnabledObjectsCollections()
        {
            if (!this.mInternal.CheckEnabledObjectsCollection() || !this.mExternal.CheckEnabledObjectsCollection())
                return false;

            // Check that configID match externalID and in external objects als
            foreach (BACNetSrvObject bacObject in this.mInternal.EnabledBacObjects)
            {
                int objectIndex;
                MbmObject mbeMbmObject = GetEquivalentMbmObject(bacObject.ConfigID, out objectIndex);
                if (mbeMbmObject != null)
                {
                    if (bacObject.ExternalID != IntesisMb.ConstructMBMExternalID(mbeMbmObject, objectIndex, this.mExternal.EnabledRtuNodes.Count) && !bacObject.UseLinkTables)
                        return false;
                }
                else
                    return false;
            }
            foreach (MbmObject mbmObject in this.mExternal.EnabledMbmObjects)
            {
                int objectIndex;
                BACNetSrvObject eqBacNetObject = GetEquivalentBacObject(mbmObject.ConfigID, out objectIndex);
                if (eqBacNetObject != null)
                {
                    if (mbmObject.ExternalID != objectIndex && !mbmObject.UseLinkTables)
                        return false;
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Searches ordinary enabled Modbus objects first and reports their list position. A match
        /// among error objects reports -1 as position. No match returns null.
        /// </summary>
        public MbmObject GetEquivalentMbmObject(int configId, out int signalIndex)
        {
            signalIndex = -1;
            if (this.mExternal.EnabledMbmObjects.Any(x => x.ConfigID == configId))
            {
                MbmObject mbmObject = this.mExternal.EnabledMbmObjects.Find(x => x.ConfigID == configId);
                signalIndex = this.mExternal.EnabledMbmObjects.IndexOf(mbmObject);
                return mbmObject;
            }

            if (this.mExternal.EnabledMBMErrorObjects.Any(x => x.ConfigID == configId))
            {
                MbmObject mbmObject = this.mExternal.EnabledMBMErrorObjects.Find(x => x.ConfigID == configId);
                signalIndex = -1;
                return mbmObject;
            }

            return null;
        }

        /// <summary>
        /// The reported position is the BACnet object's place in BacObjectIdTable, matched by
        /// ObjectID; -1 when the ConfigID is not enabled.
        /// </summary>
        public BACNetSrvObject GetEquivalentBacObject(int configId, out int signalIndex)
        {
            if (this.mInternal.EnabledBacObjects.Any(x => x.ConfigID == configId))
            {
                BACNetSrvObject bacObject = this.mInternal.EnabledBacObjects.Find(x => x.ConfigID == configId);
                signalIndex = this.mInternal.BacObjectIdTable.FindIndex(x => x.ObjectID == bacObject.ObjectID);
                return bacObject;
            }

            signalIndex = -1;
            return null;
        }

        /// <summary>
        /// In licence mode, with descriptions allowed, included and extended, a numeric licence
        /// above 1200 is refused with a message; "3000" fails while "1200" passes. A non-numeric
        /// licence returns true at once. Otherwise, for a connected device, IBOX_BACIP_MBM is
        /// always refused, and IBOX_BAC_MBM and IBOX_BAC_MBM_2S below their version literals are
        /// refused. Every other case is allowed.
        /// </summary>
        internal override bool CheckBACDescriptionRestriction(DiscoveredDevice connectedDevice, out string message, bool checkLicence = false)
        {
            message = "";

            if (checkLicence && (connectedDevice != null) && mInternal.BacDescriptionAllowed && mInternal.IncludeBACDescription && this.mInternal.HasExtendedBACDescription)
            {
                int licenseInt;
                if (!Int32.TryParse(connectedDevice.AppLicense, out licenseInt))
                    return true;
                if (licenseInt > 1200)
                {
                    message = Internal_BAC.Resources.error_bacDescriptionLicence;
                    return false;
                }
            }

            if (!checkLicence && (connectedDevice != null) && connectedDevice.IsConnected)
            {
                AppId connectedBoxApp = (AppId)Convert.ToInt32(connectedDevice.AppId);

                if (connectedBoxApp == AppId.IBOX_BACIP_MBM)
                    return false;
                Version appVersionConnected = new Version(connectedDevice.AppVersion);
                if(((connectedBoxApp == AppId.IBOX_BAC_MBM) && appVersionConnected < new Version("1.1.4.0")) ||
                ((connectedBoxApp == AppId.IBOX_BAC_MBM_2S) && appVersionConnected < new Version("1.0.1.0"))
                    ) //dual_mstp to prevent oscillation
                    return false;
            }
            return true;
        }

        // Led Behaviour Warning Methods
        internal override bool GetLedBehaviourWarning(out string message)
        {
            // A warning is produced when more than one RTU node has enabled devices, or when the
            // only such node is on physical port 1; a single node on port 0, or none, gives no
            // warning.
            message = "";
            List<MbmRtuNode> activeRtuNodes = mExternal.RtuNodes.Where(x => x.ContainedDevices.Any(y => y.Enabled == true)).ToList();
            if (activeRtuNodes.Count > 1)
            {
                message = "Remember that current configuration implies: " + Environment.NewLine +
                          "Port A Modbus RTU activity is shown in LED Port A " + Environment.NewLine +
                          "Port B Modbus RTU activity is shown in LED Port B";
                return true;
            }
            else if (activeRtuNodes.Count == 1 && activeRtuNodes[0].PhysicalPort == 1)
            {
                message = "Remember that current configuration implies: " + Environment.NewLine +
                          "Port B Modbus RTU activity is shown in LED Port B";
                return true;
            }
            return false;
        }

        /// <summary>
        /// LED behaviour is chosen from EnabledRtuNodes, so PreXBLActions must have run first. Two
        /// enabled RTU nodes give echo STATIC_ENABLE with RXTX_ENABLE. A single node on physical
        /// port 1 gives ECHO_ENABLE with RXTX_ENABLE. A single node on any other port, or no nodes,
        /// gives STATIC_ENABLE with STATIC_DISABLE.
        /// </summary>
        internal override XblElement GetLedConfigXblNode()
        {
            XblNode portNode = new XblNode((uint)XBLLedPortProperties.CONTAINER_ID, (uint)XBLLedPortProperties.CONTAINER_TYPE, null, true);
            XblNode echoEnableNode;
            XblNode rxTxEnableNode;
            if (mExternal.EnabledRtuNodes.Count == 2)
            {
                echoEnableNode = new XblNode((uint)XBLLedPortProperties.ECHO_ENABLE_NODE, (uint)XBLLedPortProperties.ECHO_ENABLE_TYPE, new byte[] { (byte)LedPortBehaviour.STATIC_ENABLE }, false);
                rxTxEnableNode = new XblNode((uint)XBLLedPortProperties.RXTX_ENABLE_NODE, (uint)XBLLedPortProperties.RXTX_ENABLE_TYPE, new byte[] { (byte)LedPortBehaviour.RXTX_ENABLE }, false);
            }
            else if (mExternal.EnabledRtuNodes.Count == 1)
            {
                if (mExternal.EnabledRtuNodes[0].PhysicalPort == 1) //PORTB
                {
                    echoEnableNode = new XblNode((uint)XBLLedPortProperties.ECHO_ENABLE_NODE, (uint)XBLLedPortProperties.ECHO_ENABLE_TYPE, new byte[] { (byte)LedPortBehaviour.ECHO_ENABLE }, false);
                    rxTxEnableNode = new XblNode((uint)XBLLedPortProperties.RXTX_ENABLE_NODE, (uint)XBLLedPortProperties.RXTX_ENABLE_TYPE, new byte[] { (byte)LedPortBehaviour.RXTX_ENABLE }, false);
                }
                else //PORTA
                {
                    echoEnableNode = new XblNode((uint)XBLLedPortProperties.ECHO_ENABLE_NODE, (uint)XBLLedPortProperties.ECHO_ENABLE_TYPE, new byte[] { (byte)LedPortBehaviour.STATIC_ENABLE }, false);
                    rxTxEnableNode = new XblNode((uint)XBLLedPortProperties.RXTX_ENABLE_NODE, (uint)XBLLedPortProperties.RXTX_ENABLE_TYPE, new byte[] { (byte)LedPortBehaviour.STATIC_DISABLE }, false);
                }    
            }
            else
            {
                echoEnableNode = new XblNode((uint)XBLLedPortProperties.ECHO_ENABLE_NODE, (uint)XBLLedPortProperties.ECHO_ENABLE_TYPE, new byte[] { (byte)LedPortBehaviour.STATIC_ENABLE }, false);
                rxTxEnableNode = new XblNode((uint)XBLLedPortProperties.RXTX_ENABLE_NODE, (uint)XBLLedPortProperties.RXTX_ENABLE_TYPE, new byte[] { (byte)LedPortBehaviour.STATIC_DISABLE }, false);
            }

            portNode.Items.Add(echoEnableNode);
            portNode.Items.Add(rxTxEnableNode);

            return portNode;
        }
        public override void SetValidPasswordsTest()
        {
            this.mInternal.Password = "admin";
        }

        /// <summary>
        /// Twelve external column positions, 0 through 11, are offered as selectable.
        /// </summary>
        public override int[] GetExternalIdxSelectables()
        {
            return new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        }

        public override bool HasGatewayImage { get => true; }
        public override bool HasModelSelector { get => true; }
        public override bool HasGatewayInformation { get => true; }
        public override bool HasSupportedLicenses { get => true; }
        public override bool HasSupportedOrderCodes { get => true; }
        public override string GetImagePath { get => null; }
        /// <summary>
        /// Licence labels offered for selection; the numeric tiers that UpdateProjectLicense
        /// accepts are handled separately from these strings.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[] { "100 points", "250 points", "600 points", "1200 points", "3000 points" };
        }
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "INBACMBM***0000" };
        }
        #endregion
    }
}
