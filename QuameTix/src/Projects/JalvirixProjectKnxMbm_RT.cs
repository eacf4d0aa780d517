/*
 * Builds a project that pairs KNX group-address objects with Modbus objects and keeps the two in
 * step for the grid, the V4 import, Excel import and gateway configuration output. KnxObjects and
 * MbmObjects are parallel lists. Index i in one matches index i in the other, and ConfigID is used
 * as that list position, so every insert, delete, move and sort is applied to both lists. Device
 * and node handlers from the Modbus form add or remove the matching per-device communication-error
 * pairs, so the grid stays consistent with the device tree. Before the configuration is written,
 * PreXBLActions copies the enabled pairs into the Enabled* lists and cross-links their
 * ExternalIDs. It then builds the conversion table and the poll records. CheckProject and
 * CheckObjects check the project in a fixed order and stop at the first failing rule.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project type for the KNX-to-Modbus gateway on the RT platform. It delegates most work to the
    /// two protocol objects and coordinates what must change in both of them.
    /// </summary>
    public class JalvirixProjectKnxMbm_RT : IntesisProject
    {
        #region public properties

        /// <summary>
        /// KNX side of the project. Its KnxObjects list is kept index-aligned with
        /// mExternal.MbmObjects.
        /// </summary>
        public Protocols.KNX.Internal.InternalKnx mInternal { get; set; }

        /// <summary>
        /// Modbus side of the project. It holds the RTU and TCP node trees, the devices, and the
        /// MbmObjects list paired with mInternal.KnxObjects.
        /// </summary>
        public Protocols.MB.External.ExternalMbm mExternal { get; set; }

        #endregion public properties

        #region event handlers

        /// <summary>
        /// Raised when the whole signals grid must be rebuilt. The protocol objects and the device
        /// and node handlers in this class both trigger it.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        /// <summary>
        /// Raised with a CellModificationModel as sender when one grid row must be redrawn.
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;

        /// <summary>
        /// Raised whenever an action changes project data that has to be saved.
        /// </summary>
        public override event EventHandler UpdateNeedSave;

        /// <summary>
        /// Forwards Modbus register auto-enumeration requests from mExternal to the host.
        /// </summary>
        public override event EventHandler AutoEnumColMainHandler;

        /// <summary>
        /// Forwards KNX group-address auto-enumeration requests from mInternal to the host.
        /// </summary>
        public override event EventHandler AutoEnumKNXColMainHandler;

        #endregion event handlers

        public override AppId ApplicationID { get { return AppId.IBOX_KNX_MBM; } }

        /// <summary>
        /// Creates the two protocol objects with the same initializeForm flag. It subscribes
        /// forwarding handlers so that events from either side come out as this project's events.
        /// The external side is told that its internal partner is KNX.
        /// </summary>
        public JalvirixProjectKnxMbm_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            mInternal = new Protocols.KNX.Internal.InternalKnx(initializeForm, Protocols.KNX.DptSpecificSelection.COMMON);
            // The internal grid-refresh event is forwarded as UpdateSignalsGridView with an empty
            // sender (see UpdateSignals).
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;

            mExternal = new Protocols.MB.External.ExternalMbm(Internal_Protocol.KNX, initializeForm);
            // Both sides share the same single-row refresh handler, because a row shows KNX and
            // Modbus cells together.
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            // Two OEM codes are registered for this project type.
            OemCodes.Add(0);
            OemCodes.Add(2);
        }

        /// <summary>
        /// Forwards the KNX auto-enumeration request unchanged, sender included.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler(sender, e);
        }

        #region actions

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override PlatformGw Platform { get { return PlatformGw.RT; } }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Loads the KNX section of a saved project XML into mInternal.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Loads the Modbus section of a saved project XML into mExternal.
        /// </summary>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Builds the internal configuration node. The result and error message come straight from
        /// mInternal.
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
        /// The ref node argument is not passed on. mInternal builds its element from its own state
        /// inside xDoc.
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
        /// Imports the KNX side from an old V4 project. The physical address comes from the EIB
        /// section's PhyAdd entry, and the three keys are set to fixed values before the objects
        /// are read from the signals file. Any exception is logged and reported as
        /// PARSE_INT_PROTOCOL with a false result, so a bad INI entry does not propagate.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            try
            {
                mInternal.PhysicalAddress = Protocols.KNX.JalvirixKnx.ConvertStringToPhysicalKNXAddress(iniFile.IniReadValue("EIB", "PhyAdd", ""));
                mInternal.Key1 = "0001";
                mInternal.Key2 = "0002";
                mInternal.Key3 = "0003";

                // The success flag and error code come from the object parser itself. The try
                // block only adds exception handling.
                return mInternal.ParseKNXObjectsFromV4(signalsFile, externalName, out error);
            }
            catch (Exception ex)
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                SessionLog.WriteError("Error on parse int protocol", ex);
                return false;
            }
        }

        /// <summary>
        /// Imports the Modbus side of a V4 project. What it builds depends on externalName.
        /// "Modbus" builds one RTU node with one device per INI machine entry. "Modbus_TCP" builds
        /// one TCP node per machine. Any other name leaves the project unchanged and returns true.
        /// conversions is always returned null. Any exception returns false with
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
                        // The RTU node list is replaced, not extended, so re-importing does not
                        // stack nodes. The single node is marked as port-B only.
                        mExternal.RtuNodes = new List<Protocols.MB.MbmRtuNode>() { new Protocols.MB.MbmRtuNode() { IsOnlyPortB = true } };
                        mExternal.Media = 0;

                        // Example: a stored baud rate of 600 becomes 1200 after the clamp below. A
                        // rate of 9600 is kept as read.
                        int baudRate = Convert.ToInt32(JalvirixUtils.V4Utils.ExtractV4Value(true, iniFile.IniReadValue(externalName, "Baudios", "")));
                        if (baudRate < 1200) baudRate = 1200; //Value can/should not be lower than 1200 in V5 projects
                        mExternal.RtuNodes[0].BaudRate = baudRate;

                        // The V4 parity code also decides the stop bits. Codes 0 to 2 are copied
                        // as the parity with one stop bit. Code 3 becomes parity 0 with two stop
                        // bits. Any other value, for example 7, falls back to parity 0 with one
                        // stop bit.
                        int par = Convert.ToInt32(JalvirixUtils.V4Utils.ExtractV4ValueWitDefault(false, iniFile.IniReadValue(externalName, "Paridad", "0"), ""));
                        switch (par)
                        {
                            case 0:
                            case 1:
                            case 2:
                                mExternal.RtuNodes[0].Parity = par;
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

                        // V4 has no data-bits setting in this section, so every imported RTU node
                        // uses 8.
                        mExternal.RtuNodes[0].DataBits = 8;

                        // A MSB_LSB value of 1 gives isLSB false, and 0 gives isLSB true. A
                        // non-numeric value makes Convert.ToInt32 throw, which ends in the
                        // PARSE_EXT_PROTOCOL result.
                        var isLSB = !Convert.ToBoolean(Convert.ToInt32(JalvirixUtils.V4Utils.ExtractV4Value(false, iniFile.IniReadValue(externalName, "MSB_LSB", ""))));
                        var is64 = JalvirixUtils.V4Utils.ExtractV4Value(false, iniFile.IniReadValue(externalName, "AddModBus", "")) == "0"; //= 0  Dir. 64 bits ; <>0  nomes 64 bits reals

                        // The machine count must be numeric. An empty entry makes Convert throw
                        // and aborts the import.
                        var numMach = Convert.ToInt32(iniFile.IniReadValue(externalName, "Maquinas", ""));
                        // INI keys are 1-based while device indexes are 0-based. Device 0 reads
                        // "M1-Activada", "M1-Num" and "M1-Nom".
                        for (int i = 0; i < numMach; i++)
                        {
                            var device = new Protocols.MB.MbmDevice()
                            {
                                NodeIndex = 0,
                                Index = i,
                                Enabled = iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Activada", "").Contains("1"),
                                SlaveIndex = Convert.ToInt32(iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Num", "")),
                                Name = iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Nom", ""),
                                Timeout = 1000,
                                Manufacturer = ""
                            };
                            // An unnamed machine is given a positional name. For example, the
                            // third machine becomes "Device 2".
                            if (device.Name == "") device.Name = "Device " + i.ToString();

                            mExternal.RtuNodes[0].ContainedDevices.Add(device);
                        }

                        // The signal objects are read only after every device exists, so the
                        // parser can attach objects to devices already in RtuNodes[0].
                        mExternal.ParseMBM_RTUObjectsFromEIBV4(signalsFile, isLSB, is64);

                        // Each RTU device on port 0 that did not get a fixed virtual object from
                        // the signals file receives one. It is a paired KNX "1.005: alarm" object
                        // and Modbus object appended at the end of both lists, with ConfigID equal
                        // to the current list count.
                        foreach (var dev in mExternal.RtuNodes[0].ContainedDevices)
                        {
                            if (mExternal.MbmObjects.Where(x => x.DeviceIndex == dev.Index && x.Port == 0 && x.IsFixed && x.IsVirtual).ToList().Count == 0)
                            {
                                var devIndex = dev.Index;
                                var port = 0;
                                var commErrorObjectName = mExternal.GetCommErrorObjectName(dev);

                                // Both new objects use the same count-based ID, which keeps the
                                // KNX and Modbus lists aligned.
                                mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.005: alarm", commErrorObjectName,
                                    false, true, false, false, true, false, 3, 0, null, "", true, true, false, "", -1, false);
                                mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, port, devIndex,
                                    255, 255, -1, 99, 255, -1, 0, -1, true, true, 0);
                            }
                        }

                        break;
                    case "Modbus_TCP":
                        // Media is switched to TCP before any node is built. The RTU node list is
                        // still reset to one port-B node.
                        mExternal.Media = 1;

                        mExternal.RtuNodes = new List<Protocols.MB.MbmRtuNode>() { new Protocols.MB.MbmRtuNode() { IsOnlyPortB = true } };

                        var numMach2 = Convert.ToInt32(iniFile.IniReadValue(externalName, "Maquinas", ""));
                        var isLSB2 = !Convert.ToBoolean(Convert.ToInt32(JalvirixUtils.V4Utils.ExtractV4Value(false, iniFile.IniReadValue(externalName, "MSB_LSB", ""))));
                        var is642 = JalvirixUtils.V4Utils.ExtractV4Value(false, iniFile.IniReadValue(externalName, "AddModBus", "")) == "0"; //= 0  Dir. 64 bits ; <>0  nomes 64 bits reals

                        // Each machine entry becomes a TCP node. It has a 1-based INI key, the
                        // port and IP address from the INI, and the devices taken from the signals
                        // file for that node. A missing or malformed IP or port throws and aborts
                        // the import.
                        for (int i = 0; i < numMach2; i++)
                        {
                            var node = new Protocols.MB.MbmTcpNode(){
                                Index = i,
                                Port = Convert.ToInt32(iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Port", "")),
                                IPAddress = IPAddress.Parse(iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-IP", "")),
                                ContainedDevices = mExternal.GetMBMDevicesInNodeV4(signalsFile, i, iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Activada", "").Contains("1")),
                                Description = iniFile.IniReadValue(externalName, "M" + (i + 1).ToString() + "-Nom", "")
                            };
                            // A node without a description gets a positional one. For example,
                            // machine 1 becomes "Node 0".
                            if (node.Description == "") node.Description = "Node " + i.ToString();

                            mExternal.TcpNodes.Add(node);

                        }
                        // Error signals are imported after every TCP node exists, because the
                        // parser looks nodes up by their 1-based position in TcpNodes.
                        ParseModbusTCPErrorSignalsV4(signalsFile);

                        // TCP devices use port node.Index + 1, so node 0 maps to port 1. Port 0 is
                        // left to the RTU side.
                        foreach (var node in mExternal.TcpNodes)
                        {
                            foreach (var device in node.ContainedDevices)
                            {
                                if (mExternal.MbmObjects.Where(x => x.DeviceIndex == device.Index && x.Port == node.Index + 1 && x.IsFixed && x.IsVirtual).ToList().Count == 0)
                                {
                                    var devIndex = device.Index;
                                    var port = node.Index + 1;
                                    var commErrorObjectName = mExternal.GetCommErrorObjectName(device);

                                    mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.005: alarm", commErrorObjectName,
                                        false, true, false, false, true, false, 3, 0, null, "", true, true, false, "", -1, false);
                                    mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, port, devIndex,
                                        255, 255, -1, 99, 255, -1, 0, -1, true, true, 0);
                                }
                            }
                        }

                        // The KNX objects for the TCP project are parsed after the error pairs are
                        // created. The node lists are passed in so the objects can be tied to
                        // those nodes.
                        mInternal.ParseObjectsFromModbusTCPProject(signalsFile, mExternal.TcpNodes, mExternal.RtuNodes);

                        // The Modbus objects come last and use the byte-order and 64-bit flags
                        // read above.
                        mExternal.ParseMBM_TCPObjectsFromEIBV4(signalsFile, isLSB2, is642);

                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                SessionLog.WriteError("Error on parse exttttttttttttt protocol", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scans the tab-separated V4 signals file for rows whose fourth column starts with "0".
        /// Each such row creates one paired KNX "1.001: switch" object and Modbus object for every
        /// device of the TCP node named in the second column. The first four lines of the file are
        /// skipped.
        /// </summary>
        private void ParseModbusTCPErrorSignalsV4(string signalsFile)
        {
            var lines = File.ReadAllLines(signalsFile);

            for (int i = 4; i < lines.Length; i++)
            {
                var skip = false;
                var row = lines[i].Split('\t');

                // A row with fewer than 16 columns throws an IndexOutOfRangeException here or
                // below, and that fails the whole import.
                if (row[3].StartsWith("0"))
                {
                    // The node number is 1-based. A value above the number of TCP nodes marks the
                    // row to be skipped. For example, 3 with two nodes is skipped.
                    var indexTCP = Convert.ToInt32(row[1]);
                    if (indexTCP > mExternal.TcpNodes.Count) skip = true;

                    var interfaceName = row[7];
                    var hint = row[9];
                    var symbolName = row[10];

                    // Each flag is set when its column contains the letter. For example, a column
                    // 11 value of "R" sets the read flag.
                    var boolR = row[11].Contains("R");
                    var boolW = row[12].Contains("W");
                    var boolT = row[13].Contains("T");
                    var boolU = row[14].Contains("U");
                    var enabled = row[15].Contains("1");

                    if (!skip)
                    {
                        // One pair is created per device in the node. The KNX flags and enabled
                        // state come from the row, and the Modbus object uses port indexTCP and
                        // the device's index.
                        foreach (var device in mExternal.TcpNodes[indexTCP - 1].ContainedDevices)
                        {
                            mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.001: switch", interfaceName, boolU, boolT, false, boolW, boolR,
                                enabled, 3, 0, hint, symbolName, true, true, false, "", -1, false);

                            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, indexTCP, device.Index, 255, 255, 255, 99, 255, -1, 0, 255, true, true, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets every Enabled* list that PreXBLActions fills, and sets each RTU node's poll-read
        /// index to -1, so that each build starts from empty lists.
        /// </summary>
        private void InitializeEnabledArrays()
        {
            mInternal.EnabledKnxObjects = new List<Protocols.KNX.KnxComObject>();
            mExternal.EnabledMbmObjects = new List<Protocols.MB.MbmObject>();
            mExternal.EnabledTCPNodes = new List<Protocols.MB.MbmTcpNode>();
            mExternal.EnabledRtuNodes = new List<Protocols.MB.MbmRtuNode>();
            mExternal.EnabledMBMErrorObjects = new List<Protocols.MB.MbmObject>();
            foreach (var rtuNode in mExternal.RtuNodes) rtuNode.IdxPollReadSignal = -1;
        }

        /// <summary>
        /// Prepares the enabled-only object lists needed to write the gateway configuration. It
        /// copies each enabled pair whose Modbus device is enabled, links the copies to each other,
        /// builds the conversions table and regenerates poll records. Any exception is logged and
        /// turns into a false result with a resource message.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                InitializeEnabledArrays();

                mInternal.EnabledKnxObjects = new List<Protocols.KNX.KnxComObject>();
                mExternal.EnabledMbmObjects = new List<Protocols.MB.MbmObject>();
                mExternal.EnabledTCPNodes = new List<Protocols.MB.MbmTcpNode>();
                mExternal.EnabledMBMErrorObjects = new List<Protocols.MB.MbmObject>();
                foreach (var node in mExternal.RtuNodes) node.IdxPollReadSignal = -1;

                // The loop pairs KnxObjects[i] with MbmObjects[i] and depends on the two lists
                // being index-aligned. The KNX object's Enabled flag and the Modbus object's
                // device state must both be set for the pair to be copied.
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    if (mInternal.KnxObjects[i].Enabled && !mInternal.KnxObjects[i].IsVirtual && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                    {
                        var extInternalObject = new Protocols.KNX.KnxComObject(mInternal.KnxObjects[i]);
                        // A regular KNX copy first gets its own position in EnabledKnxObjects as
                        // its ExternalID. The loop after the sort replaces that value.
                        extInternalObject.ExternalID = (short)mInternal.EnabledKnxObjects.Count;
                        mInternal.EnabledKnxObjects.Add(extInternalObject);

                        var extMbmObject = new Protocols.MB.MbmObject(mExternal.MbmObjects[i]);
                        // The Modbus copy points back to its KNX copy's position, so the link
                        // survives any reordering of EnabledMbmObjects.
                        extMbmObject.ExternalID = (short)mInternal.EnabledKnxObjects.Count - 1;
                        mExternal.EnabledMbmObjects.Add(extMbmObject);
                    }
                    else if (mInternal.KnxObjects[i].Enabled && mInternal.KnxObjects[i].IsVirtual && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                    {
                        // A virtual (communication-error) KNX copy gets ExternalID -1. Its Modbus
                        // partner goes to EnabledMBMErrorObjects instead of EnabledMbmObjects.
                        Protocols.KNX.KnxComObject extInternalObject = new Protocols.KNX.KnxComObject(mInternal.KnxObjects[i]);
                        extInternalObject.ExternalID = -1;
                        mInternal.EnabledKnxObjects.Add(extInternalObject);

                        var extMbmObject = new Protocols.MB.MbmObject(mExternal.MbmObjects[i]);
                        extMbmObject.ExternalID = (short)(mInternal.EnabledKnxObjects.Count - 1);
                        mExternal.EnabledMBMErrorObjects.Add(extMbmObject);
                    }
                }
                // The enabled device list is built before sorting. The error-object loop below
                // uses EnabledRtuNodes.Count after this call.
                mExternal.CreateEnabledDevicesList();
                mExternal.SortMBMArray();

                // Re-links each KNX copy to its Modbus copy's position after sorting. For example,
                // if the sort swaps Modbus copies a(→0) and b(→1), KNX copy 1 gets ExternalID 0
                // and KNX copy 0 gets ExternalID 1.
                for (int i = 0; i < mExternal.EnabledMbmObjects.Count; i++)
                {
                    var idx = mExternal.EnabledMbmObjects[i].ExternalID;
                    if (idx != -1 && idx != ushort.MaxValue)
                    {
                        Protocols.KNX.KnxComObject extInternalObject = new Protocols.KNX.KnxComObject(mInternal.EnabledKnxObjects[idx]);
                        extInternalObject.ExternalID = (short)i;
                        mInternal.EnabledKnxObjects[idx] = extInternalObject;
                    }
                }


                // Error objects with DeviceIndex -1 are not tied to a device. Their KNX copy gets
                // a composed external ID built from the error object and the count of enabled RTU
                // nodes.
                for (int i = 0; i < mExternal.EnabledMBMErrorObjects.Count; i++)
                {
                    if (mExternal.EnabledMBMErrorObjects[i].DeviceIndex == -1)
                    {
                        var idx = mExternal.EnabledMBMErrorObjects[i].ExternalID;
                        Protocols.KNX.KnxComObject extInternalObject = new Protocols.KNX.KnxComObject(mInternal.EnabledKnxObjects[idx]);
                        extInternalObject.ExternalID = (Protocols.MB.IntesisMb.ConstructMBMExternalID(mExternal.EnabledMBMErrorObjects[i], -1, mExternal.EnabledRtuNodes.Count));
                        mInternal.EnabledKnxObjects[idx] = extInternalObject;
                    }
                }

                CreateConversionsTable();
                // The poll records are emptied first, so they stay empty when polling records are
                // disabled. Otherwise they are regenerated from the current limits.
                mExternal.EnabledPollRecords = new List<Protocols.MB.PollRecord>();
                if (mExternal.PollRecordsEnabled) mExternal.EnabledPollRecords = mExternal.GenerateAllPollRecords(mExternal.PollRecordMaxReg, mExternal.PollRecordMissReg);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds ActiveConversions from the project filters and operations, first for KNX and
        /// then for Modbus, into the same list. ActiveMappings is reset to empty. An exception here
        /// is logged and swallowed, so PreXBLActions continues with whatever was collected.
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
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// After the configuration is written, only the KNX list is re-sorted by ConfigID. Any
        /// exception is logged and returned as a resource message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_postXBLActions;
                return false;
            }
        }

        /// <summary>
        /// Runs the KNX check and then the Modbus check. The &amp;&amp; stops after the first
        /// failure, so messageError holds the message of the check that failed last.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Maps the license text to object and device limits. -1 and 3000 both give 3000 objects.
        /// 100, 250, 600 and 1200 give the same number. Any other number, for example 500, gives
        /// 100. Non-numeric text gives 3000. Every branch sets MaxDevices to 254. The KNX side is
        /// then told to apply its new limit.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int maxSignals;
            if (int.TryParse(appLicense, out maxSignals))
            {
                switch (maxSignals)
                {
                    case -1: //Unlimited licenses (Maintenance mode)
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 254;
                        break;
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
            mInternal.UpdateProjectLicense();
        }

        public override int GetMaxLicense()
        {
            return 3000;
        }

        /// <summary>
        /// Counts the pairs whose KNX object is enabled and whose Modbus device is enabled. Virtual
        /// error objects are counted too. For example, three enabled objects where one sits on a
        /// disabled device give 2.
        /// </summary>
        public override int GetActiveSignals()
        {
            var numGa = 0;
            for (int i = 0; i < mInternal.KnxObjects.Count; i++) if (mInternal.KnxObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.MbmObjects[i])) numGa++;
            return numGa;
        }

        /// <summary>
        /// The license limit used for signals is the KNX side's MaxObjects, which
        /// UpdateProjectLicense sets.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }
        #endregion actions

        #region Other functions
        /// <summary>
        /// Returns a license description text. Each listed tier allows twice as many associations
        /// as group addresses, for example 600 gives "Max GA=600 / Max Associations=1200". An
        /// unlisted number gives "-". Non-numeric text throws a FormatException from
        /// Convert.ToInt32.
        /// </summary>
        internal static string GetLicenseComment(string license)
        {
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
        #endregion  other functions

        #region handlers

        /// <summary>
        /// Forwards the grid refresh with an empty string as sender, whatever the original sender
        /// was.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender must be a CellModificationModel. Any other type throws InvalidCastException
        /// in the cast below.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel data = (CellModificationModel)sender;
            UpdateThisSignalGridView(data, e);
        }

        #endregion handlers

        #region forms control

        /// <summary>
        /// Forwards the Modbus auto-enumeration request unchanged.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Builds one grid row per object pair. Each row holds the KNX cells, then the Modbus
        /// cells, then a hidden conversion-text cell and a conversion button. Colours reflect the
        /// virtual state and the device state. Visibility and cell locks are then applied. On any
        /// exception rows is null and the message carries the exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> finalRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    // Both sides use the same index i, which depends on the two lists being
                    // aligned.
                    mInternal.PopulateRow(ref dataGridViewRow, i);
                    mExternal.PopulateRow(ref dataGridViewRow, i);
                    PopulateExtraParameters(ref dataGridViewRow, i);

                    Color foreColor;
                    // The text colour depends only on whether the Modbus device is enabled. The
                    // object's own Enabled flag does not affect it.
                    if (!mExternal.IsEnabledDevice(mExternal.MbmObjects[i])) foreColor = JalvirixColors.FORE_CELL_DISABLED;
                    else foreColor = JalvirixColors.FORE_CELL_ENABLED;
                    
                    foreach (DataGridViewCell dataGridViewCell in dataGridViewRow.Cells)
                    {
                        // Virtual rows get the virtual background. Otherwise a row whose second
                        // cell is true is painted white, and any other row keeps its default
                        // style.
                        if (mInternal.KnxObjects[i].IsVirtual) dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value)) dataGridViewCell.Style.BackColor = Color.White;
                        
                        dataGridViewCell.Style.ForeColor = foreColor;
                    }
                    
                    // The row is added before the row check, so finalRows.Count - 1 is this row's
                    // position.
                    finalRows.Add(dataGridViewRow);
                    ApplyRowVisualization(dataGridViewRow, i);
                    CheckThisRowSpecific(dataGridViewRow, -1, finalRows.Count - 1);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }
            rows = finalRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Sets editability for one row from its current cell values. Cell 0 holds the 1-based
        /// object number, so object index = number - 1. The read and write function names are taken
        /// from the cells, not from the stored object, so the flag update reflects edits not yet
        /// saved.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            int objctIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            string readFuncName = dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_READ].Value.ToString();
            string writeFuncName = dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_WRITE].Value.ToString();

            // The Modbus object is copied before the edited functions are applied, so the stored
            // object is left unchanged.
            Protocols.MB.MbmObject mbmObject = new Protocols.MB.MbmObject(mExternal.MbmObjects[objctIndex])
            {
                ReadFunc = (Protocols.MB.ModbusFunction)Protocols.MB.IntesisMb.GetIndexFromString(readFuncName),
                WriteFunc = (Protocols.MB.ModbusFunction)Protocols.MB.IntesisMb.GetIndexFromString(writeFuncName)
            };

            // Virtual rows are locked: flags, DPT and the Modbus addressing cells are made
            // read-only, RI, W and U are shown blank, and the deadband shows "-".
            if (mInternal.KnxObjects[objctIndex].IsVirtual)
            {
                dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;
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
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEADBAND].Value = "-";
                // The first cell after both protocol blocks is the hidden conversion-text cell
                // added by PopulateExtraParameters.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }
            else {
                // For regular rows, the KNX flag cells are set from the copy's read/write mode.
                // The last argument is true only when the column that changed is the read or write
                // function column.
                Protocols.KNX.JalvirixKnx.UpdateFlagsValueFromRWObject(dataGridViewRow, mbmObject.GetRwMode(),
                    mInternal.COL_R, mInternal.COL_T, mInternal.COL_W, mInternal.COL_U, mInternal.COL_RI, (mInternal.ColumnsCount + mExternal.COL_READ == indexChanged || mInternal.ColumnsCount + mExternal.COL_WRITE == indexChanged));
            }

            // Group-address columns stay editable for every row, virtual rows included.
            dataGridViewRow.Cells[mInternal.COL_LISTENING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.COL_SENDING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BASE].ReadOnly = true;

            // A format whose text starts with "4" keeps the bit and bit-length cells editable and
            // locks data length. Any other format does the reverse.
            if (!dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_FORMAT].Value.ToString().StartsWith("4"))
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BITLENGHT].ReadOnly = true;
            }
            else dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DATALENGTH].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Appends two conversion cells to a row: a hidden text cell that holds the encoded
        /// conversion string, then a button that shows the enabled text or "-". The button opens
        /// the conversion dialog. Virtual rows get a read-only button.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell conversionCell;
            DataGridViewTextBoxCell conversionCellHidden = new DataGridViewTextBoxCell();
            conversionCellHidden.Value = "";

            conversionCell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = ((o, e) =>
                {
                    // The grid is found two parents up from the clicked control, and the first
                    // selected cell is taken as the clicked one.
                    Control senderGrid = (Control)o;
                    DataGridViewCell dataGridViewCell = ((DataGridView)senderGrid.Parent.Parent).SelectedCells[0];
                    // The object index is read again from the row's number cell when the button is
                    // clicked. This ensures the dialog edits the object the row shows at that
                    // moment, even if rows were moved after the cell was created.
                    i = Convert.ToInt32(dataGridViewCell.OwningRow.Cells[0].Value) - 1;
                    // The cell just to the left of the button is the hidden conversion-text cell.
                    DataGridViewCell textBoxCell = ((DataGridView)senderGrid.Parent.Parent).Rows[dataGridViewCell.RowIndex].Cells[dataGridViewCell.ColumnIndex - 1];

                    var internalObject = new ConversionObject(mInternal.KnxObjects[i]);
                    var externalObject = new ConversionObject(mExternal.MbmObjects[i]);

                    using (frmSelectConversion conversionForm = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.KNX, External_Protocol.MBM))
                    {
                        conversionForm.StartPosition = FormStartPosition.CenterParent;
                        conversionForm.ShowDialog();
                        // Nothing is stored when the dialog is closed without saving.
                        if (conversionForm.SaveResults)
                        {
                            mInternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[i], conversionForm.InternalObject);
                            mExternal.MbmObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MbmObjects[i], conversionForm.ExternalObject);

                            // The hidden text and button label are updated together. The text is
                            // empty and the label "-" when no side has any filter or operation
                            // left.
                            if (conversionForm.InternalObject.FilterIDs.Count > 0 || conversionForm.InternalObject.OperationIDs.Count > 0 || conversionForm.ExternalObject.FilterIDs.Count > 0 || conversionForm.ExternalObject.OperationIDs.Count > 0)
                            {
                                textBoxCell.Value = JalvirixConversion.CreateStringFromConversions(conversionForm.InternalObject.FilterIDs, conversionForm.InternalObject.OperationIDs, conversionForm.ExternalObject.FilterIDs, conversionForm.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                textBoxCell.Value = "";
                                e.Text = "-";
                            }
                            UpdateNeedSave("", e);
                        }
                    }
                    // The click is always marked handled, saved or not.
                    e.Handled = true;
                })
            };

            if (mInternal.KnxObjects[i].FilterIDs.Count > 0 || mInternal.KnxObjects[i].OperationIDs.Count > 0 || mExternal.MbmObjects[i].FilterIDs.Count > 0 || mExternal.MbmObjects[i].OperationIDs.Count > 0)
            {
                conversionCellHidden.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs, mExternal.MbmObjects[i].FilterIDs, mExternal.MbmObjects[i].OperationIDs);
                conversionCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                conversionCell.Value = "-";
            }
            row.Cells.Add(conversionCellHidden);
            row.Cells.Add(conversionCell);

            if (mInternal.KnxObjects[i].IsVirtual) conversionCell.ReadOnly = true;
        }

        /// <summary>
        /// Writes an edited grid row back into both objects. The row is split by column counts: the
        /// first GetInternalCols().Count cells go to KNX and the next GetExternalCols().Count cells
        /// go to Modbus, each as a row of cloned cells with the values copied explicitly. Cell 0
        /// supplies the 1-based object number, so indexCfg = number - 1.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow newDataRow = new DataGridViewRow();
            int indexCfg = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell dataCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataCell.Value = oldDataRow.Cells[i].Value;
                newDataRow.Cells.Add(dataCell);
            }
            mInternal.SaveThisRow(newDataRow, indexCfg);
            newDataRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell dataCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataCell.Value = oldDataRow.Cells[i].Value;
                newDataRow.Cells.Add(dataCell);
            }
            mExternal.SaveThisRow(newDataRow, indexCfg);

            // Conversions are saved last, from the trailing cells of the original row.
            SaveConversionsFromRow(oldDataRow, indexCfg);
        }

        /// <summary>
        /// The hidden conversion text is second to last in the row, before the button. The same
        /// string is parsed four times, selecting KNX or Modbus and operations or filters through
        /// the two flags.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.KnxObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.KnxObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.MbmObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.MbmObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// Adds one object pair. With a valid indexRow in a non-empty list, the pair gets ConfigID
        /// one above that row's object, both lists are re-sorted by ConfigID so it sits right after
        /// that row, and an empty row is returned. Otherwise the pair is appended with ConfigID
        /// equal to the count and a fully populated row is returned.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow newDataRow;
            if (indexRow != -1 && mInternal.KnxObjects.Count != 0)
            {
                // IDs are bumped before the row's ConfigID is read. Both sides get the same shift
                // so their IDs stay matched.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);

                // Example: inserting after a row whose object has ConfigID 4 creates the pair with
                // ConfigID 5.
                int baseIdx = mInternal.KnxObjects[indexRow].ConfigID + 1;

                // The inserted Modbus object uses port 0, while the appended one below uses port
                // -1. All other arguments are the same.
                mInternal.CreateKNXObject(baseIdx, baseIdx, "1.001: switch", "", true, false, false, true, false, true, 3, 0, null, "", false, false, false, "", -1, false);
                mExternal.CreateMBMObject(baseIdx, baseIdx, 0, -1, 3, 6, 16, 0, 0, 0, 1, 0, false, false, 0);

                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
                newDataRow = new DataGridViewRow();
            }
            else
            {
                mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.001: switch", "", true, false, false, true, false, true, 3, 0, null, "", false, false, false, "", -1, false);
                mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, -1, -1, 3, 6, 16, 0, 0, 0, 1, 0, false, false, 0);
                newDataRow = new DataGridViewRow();
                mInternal.PopulateRow(ref newDataRow, mExternal.MbmObjects.Count - 1);
                mExternal.PopulateRow(ref newDataRow, mInternal.KnxObjects.Count - 1);
                PopulateExtraParameters(ref newDataRow, mInternal.KnxObjects.Count - 1);
            }
            return newDataRow;
        }

        /// <summary>
        /// Inserts count new "New Object" pairs after indexRow. For example, after ConfigID 4 with
        /// count 3, the new IDs are 5, 6 and 7. With indexRow -1 nothing is created.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);

                var baseIdx = mInternal.KnxObjects[indexRow].ConfigID + 1;
                for (int i = baseIdx; i < baseIdx + count; i++)
                {
                    mInternal.CreateKNXObject(i, i, "1.001: switch", "New Object", true, true, false, true, true, true, 3, 0, null, "", false, false, false, "", -1, false);
                    mExternal.CreateMBMObject(i, i, -1, -1, 3, 6, 16, 0, 0, 0, 1, 0, false, false, 0);
                }
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Removes the pair at one index from both lists, then renumbers the config IDs on both
        /// sides. Callers that delete several objects go in descending ConfigID order, so earlier
        /// removals do not shift later targets.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.MbmObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed objects, such as the per-device error objects created with the fixed flag, cannot
        /// be deleted from the grid.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.KnxObjects[index].IsFixed) return false;
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.KnxObjects[index].IsVirtual) return true;
            return false;
        }

        /// <summary>
        /// Disabled-device rows get the disabled colour. All others get black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MbmObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            MoveRowByOne(index, move);
            return 1; //Number of movements -> To update top row if necessary
        }

        /// <summary>
        /// Moves the pair in both lists by one step, so they stay aligned.
        /// </summary>
        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }

        /// <summary>
        /// Checks the project in order: at least one enabled object on each side, KNX parameters,
        /// Modbus parameters, license, then each object. It stops at the first failure and reports
        /// its category. showWarning is always false and warningMessage always empty. firstError is
        /// left -1 by CheckObjects when every object passes.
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
            if (!mExternal.CheckMBMParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            // CheckLicense refills and then clears the Enabled* lists, so any lists built earlier
            // by PreXBLActions are replaced here.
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
            else
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
        }

        /// <summary>
        /// KNX parameters have no check in this project, so this always passes.
        /// </summary>
        private bool CheckKNXParams()
        {
            return true;
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Embeds the KNX settings form as a child control that fills its host. Its UpdateInfo
        /// event is routed to UpdateInfoInternal.
        /// </summary>
        public override Form LoadInternalForm()
        {
            Protocols.KNX.Internal.frmInternalKNX knxConfigForm = (Protocols.KNX.Internal.frmInternalKNX)GetInternalForm();
            knxConfigForm.UpdateInfo += UpdateInfoInternal;
            knxConfigForm.TopLevel = false;
            knxConfigForm.AutoScroll = true;
            knxConfigForm.Dock = DockStyle.Fill;
            return knxConfigForm;
        }

        /// <summary>
        /// Embeds the Modbus settings form and connects every device, node, template, poll-record
        /// and media event to this project. Each of those handlers then updates both object lists.
        /// The form's deadband limit is set to 1000.
        /// </summary>
        public override Form LoadExternalForm()
        {
            Protocols.MB.External.frmExternalMBM mbmConfigForm = (Protocols.MB.External.frmExternalMBM)GetExternalForm();
            mbmConfigForm.UpdateInfo += UpdateInfoExternal;
            mbmConfigForm.ModifyDevice += ModifyDevice;
            mbmConfigForm.RemoveDevice += RemoveDevice;
            mbmConfigForm.AddDevice += AddDevice;
            mbmConfigForm.CloneDevice += CloneDevice;
            mbmConfigForm.AddTemplate += AddTemplate;
            mbmConfigForm.CreateTemplate += CreateTemplate;
            mbmConfigForm.ModifyRtuNode += ModifyRtuNode;
            mbmConfigForm.ModifyTCPNode += ModifyTCPNode;
            mbmConfigForm.DeleteTCPNode += DeleteTCPNode;
            mbmConfigForm.AddTCPNode += AddTCPNode;
            mbmConfigForm.ManagePollRecords += ManagePollRecords;
            mbmConfigForm.ModifyMedia += ModifyMedia;
            mbmConfigForm.UpdateMaxDeadBand(1000);
            mbmConfigForm.TopLevel = false;
            mbmConfigForm.AutoScroll = true;
            mbmConfigForm.Dock = DockStyle.Fill;
            return mbmConfigForm;
        }

        /// <summary>
        /// Checks each object and returns "0" when all pass, otherwise the first message, with
        /// firstError set. Virtual KNX objects are checked first. Then each enabled regular KNX
        /// object is checked together with its Modbus partner and the flag rules.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            var enabledGas = mInternal.KnxObjects.Where(x => x.Enabled && !x.IsVirtual).ToList();
            // Modbus objects are filtered by the KNX Enabled flag at index ConfigID, which assumes
            // that ConfigID equals the list position. Position i in this list must match position
            // i in enabledGas.
            var enabledMbmObjects = mExternal.MbmObjects.Where(x => mInternal.KnxObjects[x.ConfigID].Enabled && !x.IsVirtual).ToList();
            var virtualGas = mInternal.KnxObjects.Where(x => x.Enabled && x.IsVirtual).ToList();

            for (int i = 0; i < virtualGas.Count; i++)
            {
                var currentObjectMessage = mInternal.CheckProjectObjects(virtualGas[i], ref firstError);
                if (currentObjectMessage != "0") return currentObjectMessage;
            }
            
            for (int i = 0; i < enabledGas.Count; i++)
            {
                var currentObjectMessage = mInternal.CheckProjectObjects(enabledGas[i], ref firstError);
                if (currentObjectMessage != "0") return currentObjectMessage;

                currentObjectMessage = mExternal.CheckProjectObjects(enabledMbmObjects[i], ref firstError);
                if (currentObjectMessage != "0") return currentObjectMessage;
                
                // A read function needs the KNX R or T flag, and a write function needs W or U.
                // For example, a read function with both R and T off returns the read-flag
                // warning, and firstError is set to that object's ConfigID.
                if (enabledMbmObjects[i].ReadFunc != Protocols.MB.ModbusFunction.NO_FUNCTION && enabledMbmObjects[i].ReadFunc != Protocols.MB.ModbusFunction.NO_FUNCTION && enabledGas[i].R == false && enabledGas[i].T == false)
                {
                    firstError = enabledGas[i].ConfigID;
                    return Projects.Internal_KNX.Resources.warning_flagRT_read;
                }
                else if (enabledMbmObjects[i].WriteFunc != Protocols.MB.ModbusFunction.NO_FUNCTION && enabledMbmObjects[i].WriteFunc != Protocols.MB.ModbusFunction.NO_FUNCTION && enabledGas[i].W == false && enabledGas[i].U == false)
                {
                    firstError = enabledGas[i].ConfigID;
                    return Projects.Internal_KNX.Resources.warning_flagWU_write;
                }
            }
            return "0";
        }

        /// <summary>
        /// Temporarily fills the enabled lists with every enabled pair on an enabled device, then
        /// runs the KNX and Modbus license checks over them. The lists are cleared only when both
        /// checks pass. On failure they keep the copies and errorMessage holds the failing check's
        /// text.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledKnxObjects = new List<Protocols.KNX.KnxComObject>();
            mExternal.EnabledMbmObjects = new List<Protocols.MB.MbmObject>();
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                {
                    mInternal.EnabledKnxObjects.Add(new Protocols.KNX.KnxComObject(mInternal.KnxObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledKnxObjects.Count
                    });
                    // Unlike PreXBLActions, the Modbus entry is added as the same object, not a
                    // copy.
                    mExternal.EnabledMbmObjects.Add(mExternal.MbmObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage)) return false;
            if (!mExternal.CheckLicense(out errorMessage)) return false;
            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledMbmObjects.Clear();
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Modbus parameters are checked through mExternal.CheckMBMParams in CheckProject. This
        /// local method always returns true.
        /// </summary>
        private bool CheckMBMParams()
        {
            return true;
        }

        /// <summary>
        /// A change-of-value line with one trailing CR or LF has it removed. If a second line-end
        /// character remains, it is removed too. Lines starting with "0" belong to KNX,
        /// and all others to Modbus. On any exception id and value become -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);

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
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 1 produces a KNX update line that includes the row index. Any other column
        /// produces a Modbus line. Any exception is logged and gives an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string newLine = "";
            try
            {
                if (columnIndex == 1)
                {
                    newLine = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else
                {
                    newLine = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return newLine;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Column 1 asks the KNX side for the value, and any other column asks the Modbus side.
        /// Exceptions give an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                var msg = "";
                if (columnIndex == 1)
                {
                    msg = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    msg = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return msg;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns the KNX line and then the Modbus line. If either throws, both entries are empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[2] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return new string[2] { "", "" };
            }
        }
        #endregion

        #region implementation of Abstract

        /// <summary>
        /// Replaces every regular object with the Excel rows. Only virtual objects are kept. They
        /// are renumbered from 0 with ExternalID equal to ConfigID, for example kept objects at IDs
        /// 3 and 7 become 0 and 1, and then the rows are appended.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            mInternal.KnxObjects = mInternal.KnxObjects.Where(x => x.IsVirtual).ToList();
            mExternal.MbmObjects = mExternal.MbmObjects.Where(x => x.IsVirtual).ToList();

            var configId = 0;

            mInternal.KnxObjects.ForEach(x => { x.ConfigID = (short)configId++; x.ExternalID = x.ConfigID; });
            configId = 0;
            mExternal.MbmObjects.ForEach(x => { x.ConfigID = (short)configId++; x.ExternalID = x.ConfigID; });

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// Adds Excel rows one by one. firstError is set to the 1-based row number before each row,
        /// so after an exception it names the row that failed. After success it holds the last row
        /// number, or -1 when there were no rows. The grid is refreshed only on success.
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                for (var i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;
                    ManageRowFromDataGridView(excelRows[i]);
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
        /// A data-length cell of "-" marks a virtual row. A regular row appends a new pair, with
        /// IDs equal to each list's count. A virtual row does not add objects: it finds the
        /// existing virtual Modbus object with the same device and port and copies a few KNX
        /// settings into the KNX object at that index. If none is found the row is ignored.
        /// </summary>
        private void ManageRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isVirtual = false;
            int extIndex = -1;

            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DATALENGTH].Value.ToString() == "-") isVirtual = true;
            
            var newExtInfo = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.MbmObjects.Count, isVirtual);

            if (!isVirtual) mExternal.MbmObjects.Add(newExtInfo);
            else extIndex = mExternal.MbmObjects.FindIndex(x => x.IsVirtual && x.DeviceIndex == newExtInfo.DeviceIndex && x.Port == newExtInfo.Port);

            var newKnxInfo = mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.KnxObjects.Count, isVirtual);

            // The Modbus index is used to address the KNX list, which depends on the two lists
            // being aligned.
            if (isVirtual && extIndex > -1)
            {
                mInternal.KnxObjects[extIndex].Enabled = newKnxInfo.Enabled;
                mInternal.KnxObjects[extIndex].Description = newKnxInfo.Description;
                mInternal.KnxObjects[extIndex].ListeningGAList = newKnxInfo.ListeningGAList;
                mInternal.KnxObjects[extIndex].SendingGA = newKnxInfo.SendingGA;
                mInternal.KnxObjects[extIndex].Priority = newKnxInfo.Priority;
            }
            else if (!isVirtual) mInternal.KnxObjects.Add(newKnxInfo);
        }

        /// <summary>
        /// Checks an Excel row in parts. The KNX cells are checked first. Unless that gives ERROR,
        /// the Modbus cells and then the conversion cells are checked. A part's result replaces the
        /// current one only when its enum value is larger. The conversion check does not change
        /// errorMessage.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation result;
            DataGridViewRow internalRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell dataCell = (DataGridViewCell)row.Cells[i].Clone();
                dataCell.Value = row.Cells[i].Value;
                internalRow.Cells.Add(dataCell);
                // Cells are made writable so locks carried over from the source row do not affect
                // the check.
                dataCell.ReadOnly = false;
            }

            result = mInternal.CheckThisExcelRow(internalRow, out errorMessage, out int temp);

            if (result != RowValidation.ERROR)
            {
                DataGridViewRow externalRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell dataCell = (DataGridViewCell)row.Cells[i].Clone();
                    dataCell.Value = row.Cells[i].Value;
                    externalRow.Cells.Add(dataCell);
                    dataCell.ReadOnly = false;
                }

                RowValidation extResult = mExternal.CheckThisExcelRow(externalRow, out string errMsg, out temp);

                if (extResult > result)
                {
                    errorMessage = errMsg;
                    return extResult;
                }

                RowValidation convResult = CheckConversionRowIntegrity(row);

                if (convResult > extResult)
                {
                    return convResult;
                }
            }

            return result;
        }

        /// <summary>
        /// Handles edits on the KNX settings form, matched by control name. The project is marked
        /// for saving only when the value actually changes. For example, re-entering the same
        /// physical address does not mark it.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool needsave = false;
            switch (control.Name)
            {
                case "tb_physicalAddress":
                    int physAdd = Protocols.KNX.JalvirixKnx.ConvertStringToPhysicalKNXAddress(control.Text);
                    if (mInternal.PhysicalAddress != physAdd) needsave = true;
                    mInternal.PhysicalAddress = physAdd;
                    break;

                case "cb_useExtAddresses":
                    CheckBox chbox = (CheckBox)control;
                    if (mInternal.UseExtendedAddresses != chbox.Checked) needsave = true;
                    mInternal.UseExtendedAddresses = chbox.Checked;
                    break;

                default: break;
            }

            if (needsave) UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// The Modbus side applies the edit and reports through needSave whether anything changed.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool needSave = false;
            mExternal.UpdateInfoExternal(sender, e, ref needSave);
            if (needSave) UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Adds or removes the "Slave Currently Read" pair for one RTU port. When enabled, IDs are
        /// shifted, a pair with ConfigID 0 is created on that port with no device, and both lists
        /// are re-sorted so it becomes the first row. When disabled, every virtual Modbus object on
        /// the port with device -1 is deleted in descending ConfigID order.
        /// </summary>
        private void ModifyCurrentReadSignal(bool newStatus, int portIndex)
        {
            if (newStatus)
            {
                var idx = 0;

                mInternal.IncrementIdxConfig(idx - 1, 1);
                mExternal.IncrementIdxConfig(idx - 1, 1);

                mInternal.CreateKNXObject(0, 0, "5.010: counter pulses (0..255)", "Slave Currently Read", true, true, false, true, true, true, 3, 0, "0/0/1", "", true, true, false, "", -1, false);
                mExternal.CreateMBMObject(0, 0, portIndex, -1, -1, -1, -1, -1, 255, -1, 0, -1, true, true, 0);

                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
            }
            else
            {
                List<Protocols.MB.MbmObject> objectsToDelete = mExternal.MbmObjects.Where(x => x.Port == portIndex && x.DeviceIndex == -1 && x.IsVirtual).ToList().OrderByDescending(x => x.ConfigID).ToList();

                foreach (var object_ in objectsToDelete)
                {
                    this.DeleteObject(object_.ConfigID);
                }
            }
        }

        /// <summary>
        /// Args[0] says whether the change must be saved. The grid is refreshed only in that case.
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            bool needSave = (bool)((MyEventArgs)e).Args[0];
            mExternal.ModifyDevice(sender);

            if (needSave)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Adds a copy of the sent device to its node and creates its communication-error pair at
        /// the end of both lists. NodeIndex counts RTU nodes first and then TCP nodes. For example,
        /// with one RTU node, NodeIndex 3 means TcpNodes[2]. The same NodeIndex is used as the
        /// Modbus port of the error object.
        /// </summary>
        private void AddDevice(object sender, EventArgs e)
        {
            Protocols.MB.MbmDevice newDevice = new Protocols.MB.MbmDevice((Protocols.MB.MbmDevice)sender);
            bool needSave = (bool)((MyEventArgs)e).Args[0];

            if (newDevice.NodeIndex < mExternal.RtuNodes.Count) mExternal.RtuNodes[newDevice.NodeIndex].ContainedDevices.Add(newDevice);
            else mExternal.TcpNodes[newDevice.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(newDevice);

            var nodeIndex = newDevice.NodeIndex;
            var devIndex = newDevice.Index;
            var commErrorObjectName = mExternal.GetCommErrorObjectName(newDevice);

            mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.005: alarm", commErrorObjectName,
                false, true, false, false, true, false, 3, 0, null, "", true, true, false, "", -1, false);
            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, nodeIndex, devIndex,
                255, 255, -1, 99, 255, -1, 0, -1, true, true, 0);

            if (needSave)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }


        /// <summary>
        /// Adds a new device like AddDevice, then copies every regular object of the source device
        /// from Args[1], matched by its device index and node port. Each copy keeps the source
        /// settings and conversions, is appended with a new ID, and is attached to the new device.
        /// </summary>
        private void CloneDevice(object sender, EventArgs e)
        {
            Protocols.MB.MbmDevice newDevice = new Protocols.MB.MbmDevice((Protocols.MB.MbmDevice)sender);
            MyEventArgs args = (MyEventArgs)e;
            bool needSave = (bool)args.Args[0];
            var clonedDevice = new Protocols.MB.MbmDevice((Protocols.MB.MbmDevice)args.Args[1]);

            if (newDevice.NodeIndex < mExternal.RtuNodes.Count) mExternal.RtuNodes[newDevice.NodeIndex].ContainedDevices.Add(newDevice);
            else mExternal.TcpNodes[newDevice.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(newDevice);

            var nodeIndex = newDevice.NodeIndex;
            var devIndex = newDevice.Index;
            var commErrorObjectName = mExternal.GetCommErrorObjectName(newDevice);

            mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.005: alarm", commErrorObjectName,
                false, true, false, false, true, true, 3, 0, null, "", true, true, false, "", -1, false);
            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, nodeIndex, devIndex,
                255, 255, -1, 99, 255, -1, 0, -1, true, true, 0);

            var extObjects = mExternal.MbmObjects.Where(x => x.DeviceIndex == clonedDevice.Index && x.Port == clonedDevice.NodeIndex && x.IsVirtual == false).ToList();

            foreach (var extObj in extObjects)
            {
                // The paired KNX object is found by the Modbus object's ConfigID, which assumes
                // that ID is its list position.
                var knxObject = new Protocols.KNX.KnxComObject(mInternal.KnxObjects[extObj.ConfigID]);
                var idIndex = mInternal.KnxObjects.Count;
                mInternal.CreateKNXObject(idIndex, idIndex, Protocols.KNX.JalvirixKnx.ConvertDPTValueToString(knxObject.Dpt), knxObject.Description, knxObject.U, knxObject.T, knxObject.Ri, knxObject.W, knxObject.R,
                    knxObject.Enabled, knxObject.Priority, knxObject.UpdateGA, knxObject.SendingGA.AddressString, "", false, false, false, "", -1, false);

                // The created objects are replaced with copies that carry the source filter and
                // operation IDs, because CreateKNXObject and CreateMBMObject take no conversion
                // arguments.
                var knxNewObject = new Protocols.KNX.KnxComObject(mInternal.KnxObjects[mInternal.KnxObjects.Count - 1])
                {
                    FilterIDs = knxObject.FilterIDs,
                    OperationIDs = knxObject.OperationIDs
                };
                mInternal.KnxObjects[mInternal.KnxObjects.Count - 1] = knxNewObject;

                mExternal.CreateMBMObject(idIndex, idIndex, nodeIndex, devIndex, (int)extObj.ReadFunc, (int)extObj.WriteFunc,
                    extObj.DataLength, (int)extObj.Format, extObj.ByteOrder, extObj.Bit, extObj.NumOfBits, extObj.Address, false, false, 0);
                
                var extNewObject = new Protocols.MB.MbmObject(mExternal.MbmObjects[mExternal.MbmObjects.Count - 1])
                {
                    FilterIDs = extObj.FilterIDs,
                    OperationIDs = extObj.OperationIDs
                };
                mExternal.MbmObjects[mExternal.MbmObjects.Count - 1] = extNewObject;
            }

            if (needSave)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Adds a device from a template. It attaches a copy of the device sent in Args[0], creates
        /// its error pair, merges the template's conversions into the project, and appends one pair
        /// per template object. A disabled template object is added only when ImportDisabled is
        /// set. The project is always marked for saving.
        /// </summary>
        public override void AddTemplate(object sender, EventArgs e)
        {
            Protocols.MB.External.ModbusTemplate template = (Protocols.MB.External.ModbusTemplate)sender;
            Protocols.MB.MbmDevice newDevice = new Protocols.MB.MbmDevice((Protocols.MB.MbmDevice)((MyEventArgs)e).Args[0]);

            if (newDevice.NodeIndex < mExternal.RtuNodes.Count) mExternal.RtuNodes[newDevice.NodeIndex].ContainedDevices.Add(newDevice);
            else mExternal.TcpNodes[newDevice.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(newDevice);

            var nodeIndex = newDevice.NodeIndex;
            var devIndex = newDevice.Index;
            var commErrorObjectName = mExternal.GetCommErrorObjectName(newDevice);

            mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.005: alarm", commErrorObjectName,
                false, true, false, false, true, true, 3, 0, null, "", true, true, false, "", -1, false);
            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, nodeIndex, devIndex, 255, 255, 1, 99, 255, -1, 0, -1, true, true, 0);

            var tempMBMObjects = template.MBMObjects;
            var tempKNXObjects = template.KNXObjects;

            // Conversions are merged before the objects are created, so the template objects'
            // filter and operation IDs already point at project indexes when they are copied.
            AddTemplateConversionsToProject(template, tempMBMObjects, tempKNXObjects);

            for ( var i = 0; i < tempMBMObjects.Count; i++)
            {
                var idIndex = mInternal.KnxObjects.Count;
                if (tempKNXObjects[i].Enabled || template.ImportDisabled)
                {
                    mInternal.CreateKNXObject(idIndex, idIndex, Protocols.KNX.JalvirixKnx.ConvertDPTValueToString(tempKNXObjects[i].Dpt), tempKNXObjects[i].Description, tempKNXObjects[i].U, tempKNXObjects[i].T, tempKNXObjects[i].Ri, tempKNXObjects[i].W, tempKNXObjects[i].R,
                        tempKNXObjects[i].Enabled, tempKNXObjects[i].Priority, tempKNXObjects[i].UpdateGA, tempKNXObjects[i].SendingGA.AddressString, "", false, false, false, "", -1, false);

                    var knxNewObject = new Protocols.KNX.KnxComObject(mInternal.KnxObjects[mInternal.KnxObjects.Count - 1])
                    {
                        FilterIDs = tempKNXObjects[i].FilterIDs,
                        OperationIDs = tempKNXObjects[i].OperationIDs
                    };
                    mInternal.KnxObjects[mInternal.KnxObjects.Count - 1] = knxNewObject;

                    mExternal.CreateMBMObject(idIndex, idIndex, nodeIndex, devIndex, (int)tempMBMObjects[i].ReadFunc, (int)tempMBMObjects[i].WriteFunc,
                    tempMBMObjects[i].DataLength, (int)tempMBMObjects[i].Format, tempMBMObjects[i].ByteOrder, tempMBMObjects[i].Bit, tempMBMObjects[i].NumOfBits, tempMBMObjects[i].Address, false, false, tempMBMObjects[i].DeadBand);

                    var extNewObject = new Protocols.MB.MbmObject(mExternal.MbmObjects[mExternal.MbmObjects.Count - 1])
                    {
                        FilterIDs = tempMBMObjects[i].FilterIDs,
                        OperationIDs = tempMBMObjects[i].OperationIDs
                    };
                    mExternal.MbmObjects[mExternal.MbmObjects.Count - 1] = extNewObject;
                }
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Merges the template's filters and then its operations into the project lists. A
        /// conversion already in the project reuses that index. Otherwise it is appended. The
        /// template objects' IDs are remapped from template index i to the project index. For
        /// example, template filter 0 equal to project filter 4 makes references to 0 become 4.
        /// </summary>
        private void AddTemplateConversionsToProject(Protocols.MB.External.ModbusTemplate template, List<Protocols.MB.MbmObject> tempMBMObjects, List<Protocols.KNX.KnxComObject> tempKNXObjects)
        {
            List<int> tempFilterIdxs = new List<int>();
            List<int> tempOperationIdxs = new List<int>();

            for (int i = 0; i < template.Filters.Count; i++)
            {
                int conversionIndex = -1;

                if (JalvirixConversion.ConversionContained(template.Filters[i], mFilters, out conversionIndex))
                {
                    Protocols.KNX.JalvirixKnx.UpdateConversionIdxObjects(i, conversionIndex, tempKNXObjects, tempFilterIdxs, true);
                    Protocols.MB.IntesisMb.UpdateConversionIdxObjects(i, conversionIndex, tempMBMObjects, tempOperationIdxs, true);
                }
                else
                {
                    mFilters.Add(template.Filters[i]);
                    conversionIndex = mFilters.Count - 1;

                    Protocols.KNX.JalvirixKnx.UpdateConversionIdxObjects(i, conversionIndex, tempKNXObjects, tempFilterIdxs, true);
                    Protocols.MB.IntesisMb.UpdateConversionIdxObjects(i, conversionIndex, tempMBMObjects, tempOperationIdxs, true);
                }
            }

            // The collected index lists are cleared so the operation pass does not use filter
            // indexes.
            tempFilterIdxs.Clear();
            tempOperationIdxs.Clear();

            for (int i = 0; i < template.Operations.Count; i++)
            {
                int conversionIndex = -1;
                if (JalvirixConversion.ConversionContained(template.Operations[i], mOperations, out conversionIndex))
                {
                    Protocols.KNX.JalvirixKnx.UpdateConversionIdxObjects(i, conversionIndex, tempKNXObjects, tempFilterIdxs, false);
                    Protocols.MB.IntesisMb.UpdateConversionIdxObjects(i, conversionIndex, tempMBMObjects, tempOperationIdxs, false);
                }
                else
                {
                    mOperations.Add(template.Operations[i]);
                    conversionIndex = mOperations.Count - 1;

                    Protocols.KNX.JalvirixKnx.UpdateConversionIdxObjects(i, conversionIndex, tempKNXObjects, tempFilterIdxs, false);
                    Protocols.MB.IntesisMb.UpdateConversionIdxObjects(i, conversionIndex, tempMBMObjects, tempOperationIdxs, false);
                }
            }
        }

        /// <summary>
        /// Exports a device template only when the whole project passes the minimum-enabled check
        /// and CheckObjects. The lists handed to the template are new lists built with ToList. An
        /// error message is shown for NO_SIGNALS or SIGNAL. If GenerateTemplate returns false, no
        /// message is shown.
        /// </summary>
        private void CreateTemplate(object sender, EventArgs e)
        {
            Protocols.MB.MbmDevice tempMBMObject = new Protocols.MB.MbmDevice((Protocols.MB.MbmDevice)sender);
            
            Protocols.MB.External.ModbusTemplate template = new Protocols.MB.External.ModbusTemplate();
            ErrorCheckProject checkProject = ErrorCheckProject.NO_ERROR;

            if (!mInternal.CheckMinimumObjectEnabled() || !mExternal.CheckMinimumObjectEnabled())
            {
                checkProject = ErrorCheckProject.NO_SIGNALS;
            }

            int firstError = -1;

            string errorMessage = CheckObjects(ref firstError);

            if (firstError != -1) checkProject = ErrorCheckProject.SIGNAL;

            if (checkProject == ErrorCheckProject.NO_ERROR)
            {
                if (template.GenerateTemplate(tempMBMObject, mInternal.KnxObjects.ToList(), mExternal.MbmObjects.ToList(), mFilters.ToList(), mOperations.ToList()))
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Protocols.MB.External.Resources.export_template_success, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            switch (checkProject)
            {
                case ErrorCheckProject.NO_SIGNALS:
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + Properties.Resources.message_projectNoSignals + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;

                case ErrorCheckProject.SIGNAL:
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK +
                        " " + errorMessage + ". " + Properties.Resources.message_CheckObject + " " + (firstError + 1).ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
            }
        }

        /// <summary>
        /// Removes a device. It deletes the device's virtual objects in descending ConfigID order,
        /// removes the device itself, and then updates the regular objects. Those of the removed
        /// device are unassigned (device and port -1). Those of later devices on the same node have
        /// their index decremented. For example, removing device 1 moves device 2's objects to 1.
        /// </summary>
        private void RemoveDevice(object sender, EventArgs e)
        {
            var deletedDevice = new Protocols.MB.MbmDevice((Protocols.MB.MbmDevice)sender);
            bool needSave = (bool)(((MyEventArgs)e).Args[0]);

            var objectsToDelete = mExternal.MbmObjects.Where(x => x.IsVirtual && x.DeviceIndex == deletedDevice.Index && x.Port == deletedDevice.NodeIndex).ToList().OrderByDescending(x => x.ConfigID).ToList();

            foreach (var object_ in objectsToDelete) this.DeleteObject(object_.ConfigID);

            mExternal.DeleteDevice(deletedDevice);

            for (int i = 0; i < mExternal.MbmObjects.Count; i++)
            {
                // Every object is replaced with a copy, whether it was changed or not.
                var eObject = new Protocols.MB.MbmObject(mExternal.MbmObjects[i]);
                if (eObject.DeviceIndex != -1)
                {
                    if (eObject.Port == deletedDevice.NodeIndex && eObject.DeviceIndex == deletedDevice.Index)
                    {
                        eObject.DeviceIndex = -1;
                        eObject.Port = -1;
                    }
                    else if (eObject.Port == deletedDevice.NodeIndex && eObject.DeviceIndex > deletedDevice.Index)
                    {
                        eObject.DeviceIndex--;
                    }
                }

                mExternal.MbmObjects[i] = eObject;
            }

            if (needSave)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Replaces all TCP nodes with copies of the sent list. Each copy gets its own device list
        /// holding the same device objects.
        /// </summary>
        private void ModifyTCPNode(object sender, EventArgs e)
        {
            List<Protocols.MB.MbmTcpNode> modifiedNodes = (List<Protocols.MB.MbmTcpNode>)sender;
            mExternal.TcpNodes.Clear();

            foreach (var modifNode in modifiedNodes)
            {
                var newNode = new Protocols.MB.MbmTcpNode(modifNode){
                    ContainedDevices = new List<Protocols.MB.MbmDevice>(modifNode.ContainedDevices.ToList()) };

                mExternal.TcpNodes.Add(newNode);
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Replaces the RTU nodes with copies of the sent list, always marked port-B only. For each
        /// node whose poll-read flag differs from the flag recorded before the replacement at the
        /// same position, the read-signal pair is added or removed.
        /// </summary>
        private void ModifyRtuNode(object sender, EventArgs e)
        {
            var modifiedNodes = (List<Protocols.MB.MbmRtuNode>)sender;
            var currentStatus = new List<bool>();

            foreach (var node in mExternal.RtuNodes) currentStatus.Add(node.PollEnableReadSignal);

            mExternal.RtuNodes.Clear();

            foreach (var modifNode in modifiedNodes)
            {
                var newNode = new Protocols.MB.MbmRtuNode(modifNode) { IsOnlyPortB = true };
                newNode.ContainedDevices = new List<Protocols.MB.MbmDevice>(modifNode.ContainedDevices.ToList());
                mExternal.RtuNodes.Add(newNode);

                // The port index passed on is the node's position in the new list, found with
                // IndexOf.
                if (modifNode.PollEnableReadSignal != currentStatus[modifiedNodes.IndexOf(modifNode)]) ModifyCurrentReadSignal(modifNode.PollEnableReadSignal, modifiedNodes.IndexOf(modifNode)) ;
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender is the position in TcpNodes. Its virtual objects use port position +
        /// RtuNodes.Count, for example TCP node 0 with one RTU node is port 1, and they are deleted
        /// in descending ConfigID order before the remaining nodes are updated.
        /// </summary>
        private void DeleteTCPNode(object sender, EventArgs e)
        {
            var indexDeleted = (int)sender;
            mExternal.TcpNodes.RemoveAt(indexDeleted);

            var tempMbmData = mExternal.MbmObjects.Where(x => x.IsVirtual && x.Port == indexDeleted + mExternal.RtuNodes.Count).ToList().OrderByDescending(x => x.ConfigID).ToList();
            
            foreach (var gs in tempMbmData) this.DeleteObject(gs.ConfigID);
            
            mExternal.UpdateTCPNodesAfterDelete(indexDeleted);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// A new TCP node is added as a copy with an empty device list.
        /// </summary>
        private void AddTCPNode(object sender, EventArgs e)
        {
            Protocols.MB.MbmTcpNode newNode = new Protocols.MB.MbmTcpNode((Protocols.MB.MbmTcpNode)sender)
            {
                ContainedDevices = new List<Protocols.MB.MbmDevice>()
            };
            mExternal.TcpNodes.Add(newNode);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender carries the new media value as an int.
        /// </summary>
        private void ModifyMedia(object sender, EventArgs e)
        {
            mExternal.Media = (int)sender;
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Opens the poll-record dialog only when the whole project passes CheckProject. Otherwise
        /// a message matching the error category is shown. PreXBLActions runs first so the dialog
        /// sees current enabled lists and poll records. A failure there is only logged and the
        /// dialog still opens. The two limits are stored only when the dialog returns OK, but the
        /// project is marked for saving in every case.
        /// </summary>
        private void ManagePollRecords(object sender, EventArgs e)
        {
            int firstError = -1;
            var result = CheckProject(ref firstError, false, out ErrorCheckProject errorProject, out string errorMessage, out bool showWarning, out string warningMessage);
            if (!result)
            {
                switch (errorProject)
                {
                    case ErrorCheckProject.NO_SIGNALS:
                        MetroFramework.MetroMessageBox.Show(
                            System.Windows.Forms.Application.OpenForms[0],
                            Properties.Resources.message_projectNOK + " " + Properties.Resources.message_projectNoSignals + ".",
                            "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;

                    case ErrorCheckProject.SIGNAL:
                        MetroFramework.MetroMessageBox.Show(
                            System.Windows.Forms.Application.OpenForms[0],
                            Properties.Resources.message_projectNOK + " " + errorMessage + ". " + Properties.Resources.message_CheckObject + " " + (firstError + 1).ToString(),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;

                    default:
                        MetroFramework.MetroMessageBox.Show(
                            System.Windows.Forms.Application.OpenForms[0],
                            Properties.Resources.message_projectNOK + " " + errorMessage + ".",
                            "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;

                }
                return;
            }

            if (!PreXBLActions(out errorMessage))
            {
                SessionLog.WriteError(errorMessage);
            }

            using (Protocols.MB.External.frmPollRecords poll = new Protocols.MB.External.frmPollRecords(mExternal))
            {
                poll.StartPosition = FormStartPosition.CenterParent;
                poll.ShowDialog();

                if (poll.DialogResult == DialogResult.OK)
                {
                    mExternal.PollRecordMaxReg = poll.max_data;
                    mExternal.PollRecordMissReg = poll.missing_registers;
                }
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Collects the visible column indexes. External indexes are offset by the KNX column
        /// count, so they address the combined grid.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int index = 0;
            mInternal.GetVisibleColumns(visibleCols, index);
            index += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, index);
            return visibleCols;
        }

        /// <summary>
        /// Extra conversion columns are added only when conversions are enabled.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            if (ConversionsEnabled()) cols.AddRange(JalvirixConversion.GetColumnHeaders());

            return cols;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            Protocols.KNX.Internal.frmInternalKNX knxForm = (Protocols.KNX.Internal.frmInternalKNX)_form;
            knxForm.tb_physicalAddress.Text = Protocols.KNX.JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            knxForm.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            Protocols.MB.External.frmExternalMBM mbmForm = (Protocols.MB.External.frmExternalMBM)_form;
            mExternal.LoadFormOptions(mbmForm);
        }

        /// <summary>
        /// Only KNX flag columns have a next value. Any other column returns two spaces.
        /// </summary>
        public override string GetButtonValue(object value, int columnIndex)
        {
            string newButtonValue = "  ";
            var row = (string)value;

            if (columnIndex < mInternal.ColumnsCount)
            {
                newButtonValue = mInternal.GetNextFlagValue(row, columnIndex);
            }
            return newButtonValue;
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
        /// Hides two controls that this project does not use, and connects the Modbus and KNX
        /// auto-enumeration actions.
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
        /// A change in the Modbus format column requires the bit and bit-length columns to be
        /// re-enabled, matching the format rule in CheckThisRowSpecific.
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

        /// <summary>
        /// The sender carries the start index and increment, and Args[0] the selected cells. The
        /// project is marked for saving only if enumeration succeeds.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            Common.AutoEnumStruct enumStruct = (Common.AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mExternal.AutoEnumRegisters(enumStruct.StartIndex, enumStruct.Increment, cells, mInternal.ColumnsCount))
            {
                return;
            }
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Same pattern as AutoEnumRegister, but with a KNX start address, increment and level.
        /// </summary>
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            Protocols.KNX.KnxAutoEnumStruct enumStruct = (Protocols.KNX.KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mInternal.AutoEnumGroupAddresses(enumStruct.StartAddress, enumStruct.Increment, enumStruct.Level, cells, mInternal.ColumnsCount))
            {
                return;
            }
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Swaps the ID values of two rows being exchanged, in cell 0 and in the first Modbus cell.
        /// For example, rows showing 5 and 4 end up showing 4 and 5.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            var id = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = id.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = id.ToString();
        }

        /// <summary>
        /// KNX columns ask the KNX side, Modbus columns ask the Modbus side, and conversion columns
        /// always allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool ret = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                ret = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                ret = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return ret;
        }

        /// <summary>
        /// Whether an object counts as enabled here depends only on its Modbus device.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.MbmObjects[objectId])) return true;
            else return false;
        }

        /// <summary>
        /// A multi-edit value must pass the KNX check, the Modbus check with the column shifted to
        /// external numbering, and for conversion columns the conversion multi-change check on both
        /// sides.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex)) return false;
            if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount, Protocols.MB.IntesisMb.ObjectIsBinary(mExternal.MbmObjects[rowIndex]), Protocols.MB.IntesisMb.ObjectIsBitField(mExternal.MbmObjects[rowIndex]))) return false;
            if ((columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count) && !CheckConversionMultiAllowed(firstRowIndex, rowIndex)) return false;

            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        public override Protocols.InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                var thresholdVersion = new Version("1.0.4.0");
                var deviceVersion = new Version(connectedDevice.AppVersion);

                if (deviceVersion < thresholdVersion) return false;
                else return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true;
            }
        }

        /// <summary>
        /// A border is drawn between rows whose Modbus objects belong to different device indexes.
        /// An index equal to the object count means there is no next row, so no border is drawn.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.MbmObjects.Count) return false;

                if (mExternal.MbmObjects[objIndex].DeviceIndex != mExternal.MbmObjects[lastIndex].DeviceIndex) return true;

                return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }

        #region CheckRows
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        #endregion

        #region Validations

        /// <summary>
        /// Routes validation by column range. KNX columns use their own index, Modbus columns are
        /// shifted by the KNX column count, and anything after both is accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out RowValidation status, null);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out RowValidation status, null);
            }
            else
            {
                return true; //Return it as its a conversion
            }
        }

        internal override bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
        {
            if (columnIndex == mInternal.COL_DPT) return true;
            return false;
        }

        /// <summary>
        /// When disabled rows are hidden, a row is visible only if its Modbus device and its KNX
        /// object are both enabled.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows) row.Visible = (mExternal.IsEnabledDevice(mExternal.MbmObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled);
            else row.Visible = true;
        }
        #endregion

        public override void InitializeComponentsToValidate()
        {
            mExternal.InitializeComponentsToValidate();
        }

        public override void FinalizeComponentsToValidate()
        {
            mExternal.FinalizeComponentsToValidate();
        }

        /// <summary>
        /// Twelve Modbus column indexes, 0 to 11, can be selected.
        /// </summary>
        public override int[] GetExternalIdxSelectables()
        {
            return new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        }

        #region GatewayInformationAvailability
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;
        public override string[] GetInformationGateway => new string[]
        {
            "*Some extra features are only available for S700 products"
        };
        /// <summary>
        /// Five license entries, matching the tiers handled in UpdateProjectLicense and
        /// GetLicenseComment.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false) => new string[]
        {
            "100 points",
            "250 points",
            "600 points",
            "1200 points",
            "3000 points"
        };
        /// <summary>
        /// Five order codes, in the same order as GetAvailableLicense.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false) => new string[]
        {
            "IN701KNX1000000",
            "IN701KNX2500000",
            "IN701KNX6000000",
            "IN701KNX1K20000",
            "IN701KNX3K00000"
        };
        #endregion
    }
    #endregion
}
