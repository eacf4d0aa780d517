/*
 * Holds one device's OCPP configuration: global parameters, chargers, charging profiles and signal
 * objects. It moves that configuration between the XML file, the settings form, a data grid and a
 * binary XBL tree. ParseProtocolXML fills the properties and GetXMLProtocol writes them back under
 * the same element names. CreateExternalXBLNode builds the XBL tree from those properties,
 * ChargersList and EnabledOcppObjects. The constructor leaves EnabledOcppObjects,
 * EnabledChargerList and ChargingProfiles unset, so they must be assigned first. That applies to
 * XBL building, the conversions table, the limit checks and the signal-viewer lines, whose "1OC:"
 * hex IDs use one of two bit layouts chosen by the total charger count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols;
using QuameTix.JalvirixUtils;
using SelroTor;

namespace QuameTix.Protocols.OCPP
{
    /// <summary>
    /// Plugs OCPP into the generic ExternalProtocol framework: the overrides supply its form, grid
    /// columns, row checks and XBL integrity check, while internal methods serve the OCPP-specific
    /// editing and signal-viewer paths.
    /// </summary>
    public class ExternalOcpp : ExternalProtocol
    {
        #region METHODS
        /// <summary>
        /// Created by the constructor only when initializeForm is true, and replaced by a new form
        /// on every GetMyForm call.
        /// </summary>
        private frmExternalOcpp _myForm;
        /// <summary>
        /// Sent as XBL child 1 after XBLParser.ReverseBytes; ParseProtocolXML defaults it to 9000
        /// when the element is missing.
        /// </summary>
        public ushort TcpPort { set; get; }
        /// <summary>
        /// Sent as XBL child 2 the same way as TcpPort; defaults to 10 when absent from the XML.
        /// </summary>
        public ushort KeepAlive { get; set; }
        /// <summary>
        /// Only written to XBL (as tag 6) when WorkingMode is not EXTERNAL; defaults to 0.
        /// </summary>
        public ushort HeartbeatTimeout { get; set; }
        /// <summary>
        /// Not a child of the root node; it is handed to every enabled charger's ToXBLNodeItem.
        /// Defaults to 60.
        /// </summary>
        public ushort HeartbeatInterval { get; set; }
        /// <summary>
        /// Written as 4 bytes in the charge-point node, cast to Int32 and without ReverseBytes,
        /// unlike the port values; defaults to 60.
        /// </summary>
        public ushort MeterValueSampleInterval { get; set; }
        public bool EnabledMeterValuesSampleConfiguration { get; set; }
        public bool EnableSmartCharging { get; set; }
        /// <summary>
        /// EXTERNAL selects root tag 0x19 and adds the central-system node; any other value gives
        /// root tag 0x17 plus the heartbeat-timeout node. Stored in XML as its integer value.
        /// </summary>
        public OCPPWorkingMode WorkingMode { get; set; }
        /// <summary>
        /// May hold an IP literal or a host name; CreateCentralSystemNode sends it as subnode 1 or
        /// subnode 3 depending on whether IPAddress.TryParse accepts it.
        /// </summary>
        public string IpCentralSystem { get; set; }
        public ushort PortCentralSystem { get; set; }
        /// <summary>
        /// Every signal object. PopulateRow and GetWriteEnabled index it directly.
        /// ReorderIdxConfigs and IncrementIdxConfig keep ConfigID and ExternalID equal for each
        /// entry.
        /// </summary>
        public List<OcppObject> OcppObjects { get; set; }
        public List<OcppCharger> ChargersList { get; set; }
        /// <summary>
        /// Not created here; MountChargersArray appends to it without clearing it. Its positions
        /// are what the multiple-charger external ID's charger field indexes.
        /// </summary>
        public List<OcppCharger> EnabledChargerList { get; set; }
        public List<SmartCharging.ChargingProfile> ChargingProfiles { get; set; }
        /// <summary>
        /// Not created here; it is the subset used for XBL output, the conversions table and
        /// signal-viewer lookups. The ParseExternalId methods search it, not OcppObjects.
        /// </summary>
        public List<OcppObject> EnabledOcppObjects { get; set; }
        public List<OcppObject> EnabledOcppObjectsForRestore { get; set; }
        /// <summary>
        /// Comma-separated measurand names; each entry is trimmed and matched exactly against
        /// MeterValuesDataDictionary values when the charge-point node is built.
        /// </summary>
        public string MeterValuesData { get; set; }
        private string _myTabName = "OCPP";
        private string _myPrefix = "OC";
        /// <summary>
        /// Numeric code to measurand name, filled once by the constructor and searched by value in
        /// CreateChargerPointNode.
        /// </summary>
        public Dictionary<int, string> MeterValuesDataDictionary = new Dictionary<int, string>();
        /// <summary>
        /// -1 is treated as "no limit" by CheckOcppParams and CheckLicense. The same holds for
        /// MaxChargers and MaxConnectors below.
        /// </summary>
        public int MaxObjects { get; set; } = -1;
        public int MaxChargers { get; set; } = -1;
        public int MaxConnectors { get; set; } = -1;

        /// <summary>
        /// Built by InitializeDataColumns and returned by GetExternalCols in the order that the
        /// _COL_ constants below describe.
        /// </summary>
        private DataGridViewColumn ch_index;
        private DataGridViewColumn ch_charger;
        private DataGridViewColumn ch_connector;
        #endregion

        #region _variables xml
        /// <summary>
        /// Positions inside this protocol's own block of columns; callers add the block's offset,
        /// as GetVisibleColumns shows.
        /// </summary>
        private const int _COL_INDEX = 0;
        private const int _COL_CHARGER = 1;
        private const int _COL_CONNECTOR = 2;

        /// <summary>
        /// Equals the number of columns GetExternalCols returns.
        /// </summary>
        public int ColumnsCount { get; } = 3;                                                        //This is used to position the columns based on result of the AddProtocol method
        public int COL_INDEX { get { return _COL_INDEX; } }
        public int COL_CHARGER { get { return _COL_CHARGER; } }
        public int COL_CONNECTOR { get { return _COL_CONNECTOR; } }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Passing false builds the object without constructing a Windows form.
        /// </summary>
        public ExternalOcpp(bool initializeForm = true)
        {
            if (initializeForm)
            {
                _myForm = new frmExternalOcpp();
            }

            // Only these two lists start empty; the Enabled lists and ChargingProfiles stay null
            // until something assigns them.
            OcppObjects = new List<OcppObject>();
            ChargersList = new List<OcppCharger>();
            InitializeDataColumns();
            // Must run only once per instance: Dictionary.Add throws on a repeated key.
            CreateMeterValuesDataDictionary();
        }

        #endregion

        #region VIRTUAL METHODS
        /// <summary>
        /// Each call discards the previous form and returns a fresh one.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmExternalOcpp();
            return _myForm;
        }

        /// <summary>
        /// Returns the same column instances on every call, in index, charger, connector order.
        /// </summary>
        public override List<DataGridViewColumn> GetExternalCols()
        {
            return new List<DataGridViewColumn> { ch_index, ch_charger, ch_connector};
        }

        public void InitializeDataColumns()
        {
            // This single text-box cell is the template for all three columns.
            DataGridViewCell dataCell = new DataGridViewTextBoxCell();
            // The index column is hidden and read-only, and it is typed UInt32 so it sorts
            // numerically. The charger and connector columns carry no ValueType.
            ch_index = new DataGridViewColumn
            {
                Name = Resources.ch_index,
                ReadOnly = true,
                Width = 55,
                ValueType = typeof(UInt32),
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = dataCell,
                ToolTipText = Resources.ch_index_tooltip,
            };
            ch_charger = new DataGridViewColumn
            {
                Name = Resources.ch_charger,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = dataCell,
                ToolTipText = Resources.ch_charger_tooltip,
            };
            ch_connector = new DataGridViewColumn
            {
                Name = Resources.ch_connector,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = dataCell,
                ToolTipText = Resources.ch_connector_tooltip,
            };
        }

        /// <summary>
        /// Accepts every row: the message is empty and the result is always OK.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            errorMessage = "";
            return RowValidation.OK;
        }

        /// <summary>
        /// Builds the root XBL node. The children go in this order: tags 1 and 2, then tag 6
        /// (central system, external mode only), then tags 3, 4 and 5 when non-empty, then tag 6
        /// (heartbeat timeout, other modes only), then tag 7 when enabled. Tag 6 therefore means
        /// different things in the two modes.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {
                bool blOCPPExternalMode = WorkingMode == OCPPWorkingMode.EXTERNAL;
                // The root carries no data of its own; everything it holds is in its children.
                uint tagId = (uint)(blOCPPExternalMode ? 0x19 : 0x17);
                externalNode = new XblNode(tagId, 0x00, null);

                // Nodes 1 and 2 : TCP Port and KeepAlive.
                XblNode nodeTCPPort = new XblNode(1, 2, BitConverter.GetBytes(XBLParser.ReverseBytes(TcpPort)));
                // Each of these first two children carries a 2-byte payload from BitConverter
                // applied to the ReverseBytes result.
                externalNode.Items.Add(nodeTCPPort);
                XblNode nodeKeepAlive = new XblNode(2, 2, BitConverter.GetBytes(XBLParser.ReverseBytes(KeepAlive)));
                externalNode.Items.Add(nodeKeepAlive);

                // Node 6 : Central System
                if (blOCPPExternalMode)
                {
                    // CreateCentralSystemNode always returns a node, so in external mode tag 6 is
                    // always present.
                    XblNode nodeCentralSystem = CreateCentralSystemNode();
                    if (nodeCentralSystem != null)
                    {
                        externalNode.Items.Add(nodeCentralSystem);
                    }
                }

                // Nodes 3 : External IDs.
                XblNode nodeExternalIds = GetExternalIDsXBLNode();
                // GetExternalIDsXBLNode returns null when no global status objects are enabled,
                // and then the root simply lacks tag 3.
                if (nodeExternalIds != null)
                {
                    externalNode.Items.Add(nodeExternalIds);
                }

                // Nodes 4 : Conversions.
                XblNode nodeConversions = GetConversionsXBLNode();
                // GetConversionsXBLNode returns null when none of the global status objects has a
                // conversion (all 0xFF), so tag 4 is omitted.
                if (nodeConversions != null)
                {
                    externalNode.Items.Add(nodeConversions);
                }

                // Nodes 5 : Chargers.
                XblNode nodeChargers = CreateChargersNode();
                // CreateChargersNode returns null when no charger in ChargersList is enabled, so
                // tag 5 is omitted.
                if (nodeChargers != null)
                {
                    externalNode.Items.Add(nodeChargers);
                }

                // Node 6 : HeartbeatTimeout
                if (!blOCPPExternalMode) {
                    // In non-external mode, tag 6 is free because no central-system node was
                    // added, and it carries the heartbeat timeout instead.
                    XblNode nodeHeartbeatTimeout = new XblNode(0x06, 0x02, System.BitConverter.GetBytes(XBLParser.ReverseBytes(HeartbeatTimeout)));
                    externalNode.Items.Add(nodeHeartbeatTimeout);
                }

                // Node 7 : ChargePoint (if enabled).
                if (EnabledMeterValuesSampleConfiguration)
                {
                    // MeterValuesData must not be null here, because CreateChargerPointNode splits
                    // it before checking it.
                    XblNode nodeChargePoint = CreateChargerPointNode();
                    externalNode.Items.Add(nodeChargePoint);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception while building is logged. The caller gets a null node, a localized
                // message and false, never a partial tree.
                SessionLog.WriteError(ex);
                externalNode = null;
                messageError = QuameTix.Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Subnode 1 holds the address bytes when IpCentralSystem parses as an IP literal, and
        /// subnode 3 holds the name bytes when it does not. Subnode 2, the port, is always present.
        /// The children appear in order 1, 2 or 2, 3.
        /// </summary>
        private XblNode CreateCentralSystemNode()
        {
            XblNode nodeCentralSystem = new XblNode(0x06, 0x00, null);

            IPAddress ipAddress;
            bool bIpParsed = IPAddress.TryParse(IpCentralSystem, out ipAddress);
            if (bIpParsed)
            {
                IPAddress ipCentralSystem = IPAddress.Parse(IpCentralSystem);
                XblNode nodeIp = new XblNode(0x01, 0x04, ipCentralSystem.GetAddressBytes());
                nodeCentralSystem.Items.Add(nodeIp);
            }

            // A 2-byte payload taken from the ReverseBytes result for PortCentralSystem.
            byte[] mPort = new byte[2];
            System.Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(PortCentralSystem)), 0, mPort, 0, 2);
            XblNode nodePort = new XblNode(0x02, (uint)mPort.Length, mPort);
            nodeCentralSystem.Items.Add(nodePort);

            if (!bIpParsed)
            {
                // The unparsed text is treated as a host name and encoded with
                // XBLParser.ConvertStringToByteArrayNull, with both size arguments set to 256.
                byte[] mDomain = XBLParser.ConvertStringToByteArrayNull(IpCentralSystem, 256, 256);
                XblNode domainNode = new XblNode(0x03, (uint)mDomain.Length, mDomain);
                nodeCentralSystem.Items.Add(domainNode);
            }

            // Called only after the last child is added, because the node was created with length
            // 0 and null data.
            XBLParser.UpdateNodeLenghtAndData(ref nodeCentralSystem);

            return nodeCentralSystem;
        }

        private XblNode GetExternalIDsXBLNode()
        {
            // We create the subnode that has the list of External IDs.
            // In order to use the XBL tag 0x003 we use the method GetSignalNodeNumber from
            // the JalvirixOCPP class. 
            // The method uses specific signal index ranges to decide the tag it returns,  so, 
            // as the signals index are sorted, we use the tags sorted. Then,  when we reached the last index
            // of the range then we know that we are on the next range, because the tags for the ranges are sorted by
            // User-Charger-Connector-ChargerPoint.
            // For example, the Last node of the range of User-Connector is 0x4B and we know that the 
            // next node of the range is the first node of Charger-Connector that has the node 0x60. 

            List<OcppObject> enabledStatus = EnabledOcppObjects.Where(x => x.ChargerIndex == -1 && x.ConnectorIndex == -1 && x.IsStatus == true).ToList();
            // Sorting by SignalIndex makes the duplicate-tag check below keep the entry with the
            // lowest SignalIndex.
            enabledStatus = enabledStatus.OrderBy(x => x.SignalIndex).ToList();
            if (enabledStatus.Count == 0)
            {
                // A null return tells CreateExternalXBLNode to leave tag 3 out.
                return null;
            }

            XblNode externalIdsNode = new XblNode(0x03, 0x00, null);
            for (int i = 0; i < enabledStatus.Count; i++) //For every object signal in the configuration.
            {
                // Payload comes from the object's ExternalID together with its UseLinkTable flag.
                byte[] mExternalIds = JalvirixBinaryOps.GetExternalIdBytes(enabledStatus[i].ExternalID, enabledStatus[i].UseLinkTable);

                // GetSignalNodeNumber maps SignalIndex to a tag. When two selected objects map to
                // the same tag, only the first one is emitted. For example, if SignalIndex 5 and 6
                // shared a tag, only the bytes for 5 would be written.
                int nodeTag = JalvirixOCPP.GetSignalNodeNumber(enabledStatus[i].SignalIndex);
                bool alreadyExists = false;
                // Linear scan of the tags already added; the list is small, so this costs little.
                foreach (XblElement node in externalIdsNode.Items)
                {
                    if (((XblNode)node).tagId == nodeTag)
                    {
                        alreadyExists = true;
                        break;
                    }
                }
                
                if (!alreadyExists)
                {
                    XblNode signalNode = new XblNode((uint)nodeTag, (uint)mExternalIds.Length, mExternalIds);
                    externalIdsNode.Items.Add(signalNode);
                }
                // Runs after every iteration, even when nothing was added, so the parent stays in
                // step with its children.
                XBLParser.UpdateNodeLenghtAndData(ref externalIdsNode);
            }
            if (externalIdsNode.Items.Count == 0)
            {
                return null;
            }
            return externalIdsNode;
        }

        /// <summary>
        /// Uses the same selection as GetExternalIDsXBLNode: objects with no charger and no
        /// connector that are status signals. Here, though, objects whose ConversionID is 0xFF are
        /// skipped, because 255 is the "no conversion" value set by CreateOcppObject and
        /// CreateConversionsTable.
        /// </summary>
        private XblNode GetConversionsXBLNode()
        {
            // We create the subnode that has the list of Conversions ID.
            // In order to use the XBL tag 0x004 we use the method GetSignalNodeNumber from
            // the JalvirixOCPP class. 
            // The method uses specific signal index ranges to decide the tag it returns,  so, 
            // as the signals index are sorted, we use the tags sorted. Then,  when we reached the last index
            // of the range then we know that we are on the next range, because the tags for the ranges are sorted by
            // User-Charger-Connector-ChargerPoint.
            // For example, the Last node of the range of User-Connector is 0x4B and we know that the 
            // next node of the range is the first node of Charger-Connector that has the node 0x60. 

            List<OcppObject> enabledConversions = EnabledOcppObjects.Where(x => x.ChargerIndex == -1 && x.ConnectorIndex == -1 && x.IsStatus == true).ToList();
            // Sorted so the duplicate-tag rule keeps the lowest SignalIndex, as for the external
            // IDs.
            enabledConversions = enabledConversions.OrderBy(x => x.SignalIndex).ToList();

            XblNode externalIdsNode = new XblNode(0x04, 0x00, null);
            for (int i = 0; i < enabledConversions.Count; i++) //For every object signal in the configuration.
            {
                if (enabledConversions[i].ConversionID != 0xFF)
                {
                    byte[] mConversionIds = new byte[1];
                    // One byte only: the first byte BitConverter yields, which on little-endian
                    // hosts is the low byte. For example, ConversionID 3 gives payload 0x03.
                    mConversionIds[0] = BitConverter.GetBytes(enabledConversions[i].ConversionID)[0];

                    int nodeTag = JalvirixOCPP.GetSignalNodeNumber(enabledConversions[i].SignalIndex);
                    bool alreadyExists = false;
                    foreach (XblElement node in externalIdsNode.Items)
                    {
                        if (((XblNode)node).tagId == nodeTag)
                        {
                            alreadyExists = true;
                            break;
                        }
                    }
                    
                    if (!alreadyExists)
                    {
                        XblNode signalNode = new XblNode((uint)nodeTag, (uint)mConversionIds.Length, mConversionIds);
                        externalIdsNode.Items.Add(signalNode);
                    }
                    XBLParser.UpdateNodeLenghtAndData(ref externalIdsNode);
                }
            }
            // Reached empty when there were no selected objects or all had 0xFF; the null return
            // leaves tag 4 out of the root.
            if (externalIdsNode.Items.Count == 0)
            {
                return null;
            }
            return externalIdsNode;
        }

        /// <summary>
        /// Tag 5 holds a single array with one element per enabled charger, in ChargersList order.
        /// CheckChargePointsInfoFromXBL later expects exactly this shape.
        /// </summary>
        private XblNode CreateChargersNode()
        {
            XblNode nodeChargers = new XblNode(0x05, 0x00, null);

            List<OcppCharger> enabledChargers = ChargersList.Where(x => x.Enabled == true).ToList();
            if (enabledChargers.Count == 0)
            {
                return null;
            }
            XblArray chargersArray = new XblArray(1, 0x00, null, true, enabledChargers.Count);
            for (int i = 0; i < enabledChargers.Count; i++)
            {
                // Each charger serializes itself and receives all enabled objects plus the
                // heartbeat interval, so filtering objects by charger happens inside
                // ToXBLNodeItem.
                chargersArray.Items[i] = enabledChargers[i].ToXBLNodeItem(EnabledOcppObjects, HeartbeatInterval);
                // Refreshed per element index, right after that element is filled.
                XBLParser.UpdateArrayLenghtAndData(ref chargersArray, i);
            }
            nodeChargers.Items.Add(chargersArray);

            return nodeChargers;
        }

        /// <summary>
        /// Tag 7 holds an array with one or two elements. Element 0 has subnode 1 holding constant
        /// 19 and subnode 2 holding the 4-byte sample interval. Element 1 exists only when
        /// MeterValuesData is not empty. It has subnode 1 holding constant 17 and subnode 2 holding
        /// 4 bytes per listed measurand code.
        /// </summary>
        private XblNode CreateChargerPointNode()
        {
            XblNode chargePointNode = new XblNode(0x07, 0x00, null);

            // Splitting an empty string yields one empty entry, so mValues always has at least 4
            // bytes even when element 1 is not built.
            string[] valuesDataArray = MeterValuesData.Split(',');
            byte[] mValues = new byte[valuesDataArray.Length * 4];

            XblArray chargePointArray;
            // The array length is fixed up front: 2 when measurands are configured, 1 otherwise.
            if (MeterValuesData != "")
            {
                chargePointArray = new XblArray(1, 0, null, true, 2);

            } else
            {
                chargePointArray = new XblArray(1, 0, null, true, 1);

            }

            //Add MeterValuesConfiguredMeasurands 
            byte[] auxBytes = new byte[2];
            // BitConverter gives 4 bytes for the int; only its first 2 are kept.
            Buffer.BlockCopy(BitConverter.GetBytes(19), 0, auxBytes, 0, 2);
            XblNode configuredMeasurandsNode = new XblNode(0x01, (uint)auxBytes.Length, auxBytes);

            //Add MeterValuesConfiguredSamplingInterval 
            auxBytes = new byte[4];
            Buffer.BlockCopy(BitConverter.GetBytes((Int32)MeterValueSampleInterval), 0, auxBytes, 0, 4);
            XblNode configuredSamplingIntervalNode = new XblNode(0x02, (uint)auxBytes.Length, auxBytes);

            // Element lists are created explicitly before nodes are added to them.
            chargePointArray.Items[0] = new List<XblElement>();
            chargePointArray.Items[0].Add(configuredMeasurandsNode);
            chargePointArray.Items[0].Add(configuredSamplingIntervalNode);

            //Add nodes if MeterValuesData is configured
            if (MeterValuesData != "")
            {
                //Add MeasurandsData
                auxBytes = new byte[2];
                Buffer.BlockCopy(BitConverter.GetBytes(17), 0, auxBytes, 0, 2);
                // Reusing the variables creates new nodes; the nodes already stored in element 0
                // are not affected.
                configuredMeasurandsNode = new XblNode(0x01, (uint)auxBytes.Length, auxBytes);
                for (int index = 0; index < valuesDataArray.Length; index++)
                {
                    // Unknown names leave their 4-byte slot zero. For example, "Frequency, SoC"
                    // trims to codes 12 and 20, written at offsets 0 and 4 of an 8-byte payload.
                    // "Frequency, Foo" leaves bytes 4 to 7 zero.
                    if (MeterValuesDataDictionary.ContainsValue(valuesDataArray[index].Trim()))
                    {
                        byte[] auxArray = BitConverter.GetBytes(MeterValuesDataDictionary.First(x => x.Value == valuesDataArray[index].Trim()).Key);
                        Array.Copy(auxArray, 0, mValues, index * 4, auxArray.Length);
                    }
                }
                configuredSamplingIntervalNode = new XblNode(0x02, (uint)mValues.Length, mValues);

                chargePointArray.Items[1] = new List<XblElement>();
                chargePointArray.Items[1].Add(configuredMeasurandsNode);
                chargePointArray.Items[1].Add(configuredSamplingIntervalNode);
            }

            chargePointNode.Items.Add(chargePointArray);

            return chargePointNode;
        }

        /// <summary>
        /// Convert the OCPP XML
        /// node into data and store
        /// it in the appropriate parameters
        /// </summary>
        /// <param name="node">XML configuration node</param>
        internal void ParseProtocolXML(XmlNode node)
        {
            // Every element is optional except ChargersList; missing values fall back to the
            // defaults shown.
            TcpPort = XmlUtils.GetInnerTextWithDefault(node, "TcpPort", (ushort)9000);
            KeepAlive = XmlUtils.GetInnerTextWithDefault(node, "KeepAlive", (ushort)10);
            HeartbeatTimeout = XmlUtils.GetInnerTextWithDefault(node, "HeartbeatTimeout", (ushort)0);
            HeartbeatInterval = XmlUtils.GetInnerTextWithDefault(node, "HeartbeatInterval", (ushort)60);
            MeterValueSampleInterval = XmlUtils.GetInnerTextWithDefault(node, "MeterValueSampleInterval", (ushort)60);
            EnabledMeterValuesSampleConfiguration = XmlUtils.GetInnerTextWithDefault(node, "EnabledMeterValuesSampleConfiguration", false);
            MeterValuesData = XmlUtils.GetInnerTextWithDefault(node, "MeterValuesData", "");
            // Read as a ushort and cast, which pairs with GetXMLProtocol writing the enum's
            // integer value.
            WorkingMode = (OCPPWorkingMode)XmlUtils.GetInnerTextWithDefault(node, "WorkingMode", (ushort)0);
            IpCentralSystem = XmlUtils.GetInnerTextWithDefault(node, "IpCentralSystem", "");
            PortCentralSystem = XmlUtils.GetInnerTextWithDefault(node, "PortCentralSystem", (ushort)9000);
            EnableSmartCharging = XmlUtils.GetInnerTextWithDefault(node, "EnableSmartCharging", false);

            XmlNode auxNode = node.SelectSingleNode("ChargersList");
            // The configuration must contain a ChargersList element, because ParseChargersFromXml
            // calls SelectNodes on it directly. By contrast, a missing ChargingProfiles element
            // gives an empty list, and a missing Signals element leaves OcppObjects unchanged.
            ChargersList = ParseChargersFromXml(auxNode);
            auxNode = node.SelectSingleNode("ChargingProfiles");
            ChargingProfiles = ParseChargingProfilesFromXml(auxNode);
            auxNode = node.SelectSingleNode("Signals");
            // Signals are appended to the existing OcppObjects rather than replacing it, while
            // ChargersList and ChargingProfiles are replaced. Parsing twice on one instance
            // therefore accumulates signals.
            ParseOcppObjectsFromXml(auxNode);
        }

        private List<OcppCharger> ParseChargersFromXml(XmlNode auxNode)
        {
            List<OcppCharger> chargerList = new List<OcppCharger>();

            // Builds one OcppCharger per Charger child, in document order.
            foreach (XmlNode n in auxNode.SelectNodes("Charger"))
            {
                chargerList.Add(new OcppCharger(n));
            }

            return chargerList;
        }

        private List<SmartCharging.ChargingProfile> ParseChargingProfilesFromXml(XmlNode auxNode)
        {
            List<SmartCharging.ChargingProfile> chargingProfilesList = new List<SmartCharging.ChargingProfile>();

            if (auxNode != null)
            {
                foreach (XmlNode n in auxNode.SelectNodes("ChargingProfile"))
                {
                    chargingProfilesList.Add(new SmartCharging.ChargingProfile(n));
                }
            }

            return chargingProfilesList;
        }

        private void ParseOcppObjectsFromXml(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }

            foreach (XmlNode n in auxNode.SelectNodes("Signal"))
            {
                // Appends rather than replaces; the list created by the constructor is reused.
                OcppObjects.Add(new OcppObject(n));
            }
        }

        /// <summary>
        /// Converts configuration parameters
        /// into Xml configuration tags and store
        /// them into the appropriate XML node 
        /// elements.
        /// </summary>
        /// <param name="node">XML configuration node</param>
        /// <param name="xDoc">XML configuration document</param>
        /// <returns>XML node with all the configuration</returns>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement auxNode = xDoc.CreateElement("TcpPort");
            auxNode.InnerText = TcpPort.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("KeepAlive");
            auxNode.InnerText = KeepAlive.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("HeartbeatTimeout");
            auxNode.InnerText = HeartbeatTimeout.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("HeartbeatInterval");
            auxNode.InnerText = HeartbeatInterval.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("MeterValueSampleInterval");
            auxNode.InnerText = MeterValueSampleInterval.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("EnabledMeterValuesSampleConfiguration");
            auxNode.InnerText = EnabledMeterValuesSampleConfiguration.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("MeterValuesData");
            auxNode.InnerText = MeterValuesData.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("WorkingMode");
            // Written as an integer so ParseProtocolXML can read it back as a ushort.
            auxNode.InnerText = ((int)WorkingMode).ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("IpCentralSystem");
            auxNode.InnerText = IpCentralSystem.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("PortCentralSystem");
            auxNode.InnerText = PortCentralSystem.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("EnableSmartCharging");
            auxNode.InnerText = EnableSmartCharging.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("ChargersList");
            // Disabled chargers are saved too; only XBL output filters by Enabled.
            foreach (OcppCharger charger in ChargersList)
            {
                auxNode.AppendChild(charger.ToXML(xDoc));
            }
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("ChargingProfiles");
            foreach (SmartCharging.ChargingProfile chargingProf in ChargingProfiles)
            {
                auxNode.AppendChild(chargingProf.ToXML(xDoc));
            }
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("Signals");
            foreach (OcppObject o in OcppObjects)
            {
                auxNode.AppendChild(o.ToXML(xDoc));
            }
            node.AppendChild(auxNode);

            return node;
        }

        /// <summary>
        /// Appends a new object at the end of OcppObjects with ConfigID and ExternalID both set
        /// from idxConfig (truncated to Int16). ConversionID starts at 255, meaning none, until
        /// CreateConversionsTable runs. A conversionID of -1 means no operation is attached; any
        /// other value adds one operation entry with the given inversion flag.
        /// </summary>
        public void CreateOcppObject(int idxConfig, int idxExternal, Int16 chargerIndex, Int16 connectorIndex,
                                    bool isVirtual, bool isFixed, bool isStatus, int signalIndex,
                                    int signalSpecIndex, OcppObjectType signalType, int conversionID = -1,
                                    bool conversionInverted = false)
        {
            OcppObject ocppObject = new OcppObject
            {
                ConfigID = (Int16)idxConfig,
                ExternalID = (Int16)idxExternal,
                ChargerIndex = chargerIndex,
                ConnectorIndex = connectorIndex,
                ConversionID = 255,
                IsVirtual = isVirtual,
                IsFixed = isFixed,
                IsStatus = isStatus,
                SignalIndex = signalIndex,
                SignalSpecIndex = signalSpecIndex,
                Type = signalType,
                RegisterDesc = JalvirixOCPP.GetRegisterName(signalIndex),
            };

            if (conversionID != -1)
            {
                ConversionId conversion = new ConversionId()
                {
                    ConversionIndex = (Int16)conversionID,
                    IsInverted = conversionInverted,
                };
                ocppObject.OperationIDs.Add(conversion);
            }

            OcppObjects.Add(ocppObject);
        }

        /// <summary>
        /// Codes 1 to 22. The names must match MeterValuesData entries exactly, including case,
        /// because CreateChargerPointNode compares them with ==.
        /// </summary>
        private void CreateMeterValuesDataDictionary()
        {
            MeterValuesDataDictionary.Add(1, "Current Export");
            MeterValuesDataDictionary.Add(2, "Current Import");
            MeterValuesDataDictionary.Add(3, "Current Offered");
            MeterValuesDataDictionary.Add(4, "Energy Active Export Register");
            MeterValuesDataDictionary.Add(5, "Energy Active Import Register");
            MeterValuesDataDictionary.Add(6, "Energy Reactive Export Register");
            MeterValuesDataDictionary.Add(7, "Energy Reactive Import Register");
            MeterValuesDataDictionary.Add(8, "Energy Active Export Interval");
            MeterValuesDataDictionary.Add(9, "Energy Active Import Interval");
            MeterValuesDataDictionary.Add(10, "Energy Reactive Export Interval");
            MeterValuesDataDictionary.Add(11, "Energy Reactive Import Interval");
            MeterValuesDataDictionary.Add(12, "Frequency");
            MeterValuesDataDictionary.Add(13, "Power Active Export");
            MeterValuesDataDictionary.Add(14, "Power Active Import");
            MeterValuesDataDictionary.Add(15, "Power Factor");
            MeterValuesDataDictionary.Add(16, "Power Offered");
            MeterValuesDataDictionary.Add(17, "Power Reactive Export");
            MeterValuesDataDictionary.Add(18, "Power Reactive Import");
            MeterValuesDataDictionary.Add(19, "RPM");
            MeterValuesDataDictionary.Add(20, "SoC");
            MeterValuesDataDictionary.Add(21, "Temperature");
            MeterValuesDataDictionary.Add(22, "N Voltage");
        }


        /// <summary>
        /// Gives every enabled object a ConversionID: the index that
        /// JalvirixConversion.CreateConversionList returns when the object has filters or
        /// operations, or 255 otherwise. GetConversionsXBLNode reads the IDs set here, so this must
        /// run before the XBL tree is built.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < EnabledOcppObjects.Count; i++)
            {
                int idx = 255;
                if (EnabledOcppObjects[i].FilterIDs.Count > 0 || EnabledOcppObjects[i].OperationIDs.Count > 0)
                {
                    idx = JalvirixConversion.CreateConversionList(EnabledOcppObjects[i].FilterIDs,
                                                              EnabledOcppObjects[i].OperationIDs,
                                                              mFilters, mOperations, activeConversions);
                }
                // The updated object is written back into the same list slot.
                OcppObject aux = EnabledOcppObjects[i];
                aux.ConversionID = (short)idx;
                EnabledOcppObjects[i] = aux;
            }
        }

        /// <summary>
        /// ChargerIndex is used as a position in ChargersList here. The charger is passed only when
        /// that position exists, so -1 or an out-of-range index gives null.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int objectIndex)
        {
            int chargerIndex = OcppObjects[objectIndex].ChargerIndex;
            if (chargerIndex == -1 || ChargersList.Count <= chargerIndex)
            {
                OcppObjects[objectIndex].PopulateRow(row, null);
            }
            else
            {
                OcppObjects[objectIndex].PopulateRow(row, ChargersList[chargerIndex]);
            }
        }

        /// <summary>
        /// Checks the enabled object count, the enabled charger count and each enabled charger's
        /// connectors against their limits. It stops at the first limit exceeded and returns its
        /// message.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledOcppObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of OCPP objects exceeded";
                return false;
            }
            if (EnabledChargerList.Count > MaxChargers)
            {
                messageError = "Maximum number of OCPP chargers exceeded";
                return false;
            }
            foreach (OcppCharger charger in EnabledChargerList)
            {
                if (charger.Connectors > MaxConnectors)
                {
                    messageError = "Maximum number of OCPP connectors exceeded";
                    return false;
                }
            }

            messageError = "";
            return true;
        }

        /// <summary>
        /// Leaves the row unchanged and does not touch isCorrect.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        /// <summary>
        /// Every object counts as enabled.
        /// </summary>
        internal bool IsEnabledDevice(OcppObject ocppObject)
        {
            return true;
        }

        /// <summary>
        /// Does nothing; edits are not saved through this path.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
        }

        public override bool GetWriteEnabled(int index)
        {
            // Writeability is decided by the object at that position in OcppObjects.
            return OcppObjects[index].IsWriteable();


        }

        /// <summary>
        /// Shifts the ConfigID of every object after position offset by increment, keeping
        /// ExternalID equal to it. For example, with ConfigIDs 0 to 4, offset 2 and increment 1,
        /// positions 3 and 4 become 4 and 5, which frees ID 3. A negative increment closes a gap
        /// instead.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < OcppObjects.Count; i++)
            {
                int idx = OcppObjects[i].ConfigID + increment;
                OcppObjects[i].ConfigID = (short)idx;
                OcppObjects[i].ExternalID = (short)(idx);
            }
        }

        /// <summary>
        /// Reads the second-to-last cell twice: the true flag parses it as filters and the false
        /// flag parses it as operations. ConfigID and ExternalID both come from offsetCfgId.
        /// </summary>
        internal OcppObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0)
        {
            return new OcppObject()
            {
                ConfigID = offsetCfgId,
                ExternalID = (short)(offsetCfgId),
                FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, row.Cells[row.Cells.Count - 2].Value.ToString()),
                OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, row.Cells[row.Cells.Count - 2].Value.ToString()),
            };
        }

        /// <summary>
        /// Runs three checks: the enabled charger count against MaxChargers, each enabled charger's
        /// connectors against MaxConnectors (which fails with an empty message), and unique Index
        /// values among enabled chargers.
        /// </summary>
        internal bool CheckOcppParams(out string errorMessage)
        {
            if (MaxChargers != -1)
            {
                if (ChargersList.Where(x => x.Enabled == true).ToList().Count > MaxChargers)
                {
                    errorMessage = Resources.license_maxCharges;
                    return false;
                }
            }

            var enabledList = ChargersList.Where(x => x.Enabled == true).ToList();
            foreach (var charger in enabledList)
            {
                if (MaxConnectors != -1)
                {
                    if (charger.Connectors > MaxConnectors)
                    {
                        errorMessage = "";
                        return false;
                    }
                }
            }

            // Skip(1) on each group keeps everything after its first member, so any leftover means
            // a duplicate. For example, indices 1, 2, 2 leave one entry and fail.
            var q = ChargersList.Where(x => x.Enabled == true).ToList()
                    .GroupBy(s => s.Index)
                    .SelectMany(grp => grp.Skip(1))
                    .ToList();

            if (q.Count > 0)
            {
                errorMessage = Resources.error_ChargeIdxUnique;
                return false;
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// "OCPP" labels the tab.
        /// </summary>
        public override string GetTabName()
        {
            return _myTabName;
        }

        /// <summary>
        /// "OC" also forms the "1OC:" start of the signal-viewer lines built below.
        /// </summary>
        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// The hidden index column is left out. With offset 10, this adds 11 and 12.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(_COL_CHARGER + offset);
            visibleCols.Add(_COL_CONNECTOR + offset);
        }

        /// <summary>
        /// Multiselect is always allowed.
        /// </summary>
        internal bool CheckColumnMultiselect()
        {
            return true;
        }

        /// <summary>
        /// Always returns null, whatever ID is given.
        /// </summary>
        internal OcppObject GetSortedObject(int objConfigID)
        {
            return null;
        }

        /// <summary>
        /// The flags are raised before the values are pushed into the form and lowered afterwards,
        /// so the form can tell loading apart from user edits. ToList gives the form new lists that
        /// share the same charger and profile objects.
        /// </summary>
        internal void LoadFormOptions(frmExternalOcpp externalForm, V6CommObject mComm)
        {
            externalForm.AutoChangeTable = true;
            externalForm.LoadingForm = true;

            externalForm.InitializeChargersArray(ChargersList.ToList());
            externalForm.InitializeChargingProfiles(ChargingProfiles.ToList());
            externalForm.InitializeComms(mComm);
            externalForm.InitializeLicense(MaxChargers, MaxConnectors);
            externalForm.InitializeGlobalParams(TcpPort, KeepAlive, WorkingMode, IpCentralSystem, PortCentralSystem, HeartbeatInterval,
                                                EnableSmartCharging, MeterValuesData, MeterValueSampleInterval, EnabledMeterValuesSampleConfiguration);

            externalForm.AutoChangeTable = false;
            externalForm.LoadingForm = false;
        }

        /// <summary>
        /// The index and connector columns sort numerically; the charger column does not.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == _COL_INDEX || index == _COL_CONNECTOR)
                return true;
            return false;
        }

        /// <summary>
        /// Accepts every value with an empty message and OK.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool retVal = true;
            error = RowValidation.OK;

            return retVal;
        }

        /// <summary>
        /// Produces "1OC:" followed by an 8-digit uppercase hex ID and "?". For example, ID 0xF805
        /// gives "1OC:0000F805?". If no enabled object has that ConfigID, idStr stays null and the
        /// line is "1OC:?".
        /// </summary>
        internal string CreateExternalAskValueLine(int objConfigID)
        {
            string idStr = null;

            var obj = EnabledOcppObjects.Find(x => x.ConfigID == objConfigID);

            if (obj != null) { 
                int chargerIdx = -1;
                if (obj.ChargerIndex != -1)
                {
                    //Calculo el índice del cargador en función de los habilitados.
                    chargerIdx = JalvirixOCPP.GetRelativeChargerIndex(obj, EnabledChargerList);
                }

                // The total charger count, not the enabled count, is passed here, matching
                // ParseOCPPExternalID's choice of bit layout.
                idStr = JalvirixOCPP.ConstructOcppExternalID(obj, ChargersList.Count, chargerIdx).ToString("X");
                idStr = idStr.PadLeft(8, '0');
            }

            return "1" + _myPrefix + ":" + idStr + "?";
        }

        /// <summary>
        /// Returns "" when the ConfigID is not among the enabled objects or the builder returns
        /// nothing; otherwise the line is prefixed with "1OC:".
        /// </summary>
        internal string CreateExternalUpdateValueLine(string value, int objConfigID)
        {
            string str = "";

            var obj = EnabledOcppObjects.FirstOrDefault(x => x.ConfigID == objConfigID);

            if (obj != null)
            {
                int chargerIdx = -1;
                if (obj.ChargerIndex != -1)
                {
                    //Calculo el índice del cargador en función de los habilitados.
                    chargerIdx = JalvirixOCPP.GetRelativeChargerIndex(obj, EnabledChargerList);
                }

                str = JalvirixOCPP.CreateSignalViewerLineNoPrefix(obj, value, ChargersList.Count, chargerIdx);
            }

            if (str == "")
            {
                return "";
            }

            return "1" + _myPrefix + ":" + str;
        }

        /// <summary>
        /// Decodes "1OC:&lt;hex&gt;=&lt;value&gt;;..." into the object's ConfigID, which is stored
        /// in id (and may be -1). Only the text before the first ';' is used. For STRING objects it
        /// is decoded from hex into stringValue. For other objects, "f" becomes 255, and anything
        /// else is parsed as an invariant-culture float, so "12.5" gives 12.5. When the ID is not
        /// found, value is left unchanged.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id, ref string stringValue, Boolean useReadDistinction = false)
        {
            //line -> 1OC:??=valor
            string[] splitCommand = line.Split('=');

            stringValue = null;
            //splitCommand[0] -> 1OC:??
            id = ParseOCPPExternalID(splitCommand, ChargersList.Count);
            int configId = id;
            if (configId != -1)
            { 

                //Traducir OC:FC00xx a ids de nuestro array
                if (EnabledOcppObjects.Find(x => x.ConfigID == configId).Type == OcppObjectType.STRING) {
                    stringValue = TypeUtils.ConvertHexStringToString(splitCommand[1].Split(';')[0]);
                }
                else { 
                    if (splitCommand[1].Split(';')[0] == "f")
                    {
                        value = 255; //Ponemos 255 porque 15 es operativo en algunos protocolos (por ejemplo, BACnet).
                    }
                    else
                    {
                        value = float.Parse(splitCommand[1].Split(';')[0], CultureInfo.InvariantCulture.NumberFormat);
                    }
                }
            }
        }

        /// <summary>
        /// Exactly one charger selects the single-charger layout; any other count, zero included,
        /// selects the multiple-charger layout.
        /// </summary>
        internal int ParseOCPPExternalID(string[] aux, int chargersCount)
        {
            if (chargersCount == 1)
            {
                return ParseExternalIdSingleCharger(aux);
            }
            else
            {
                return ParseExternalIdMultipleCharger(aux);
            }
        }

        /// <summary>
        /// Example: hex F805 gives charger field 0x1F, meaning a global object, with signal 5. Hex
        /// 0A07 gives charger 1, connector 2 and signal 7. Charger 1 is a position in
        /// EnabledChargerList, mapped to that charger's Index. Its connector is ignored when
        /// IsGlobalChargerSignal(7) is true.
        /// </summary>
        private int ParseExternalIdMultipleCharger(string[] aux)
        {
            // The lower 16 bits of the ExternalID are distributed as follows
            // XXXX.XYYY.ZZZZ.ZZZZ
            // |--->  5 bits for Charger Index [0x1F]
            // |--->  3 bits for Connector Index [0x07]
            // |--->  8 bits for SignalIndex [0xFF]

            try
            {
                // The hex text is what follows ':' in the part before '='.
                string auxHex = aux[0].Split(':')[1];
                int extID = int.Parse(auxHex, System.Globalization.NumberStyles.HexNumber);
                int chargeIdx = (extID & 0xF800) >> 11;
                int connectIdx = (extID & 0x0700) >> 8;
                int signalID = extID & 0x00FF;

                int retIndex;

                if (chargeIdx == 0x1F)
                {
                    // Global objects are matched by signal alone; ConnectorIndex is not checked in
                    // this branch.
                    retIndex = EnabledOcppObjects.FindIndex(x => x.ChargerIndex == -1 && x.SignalIndex == signalID);
                }
                else
                {
                    // An out-of-range position throws, and the catch below turns that into -1.
                    int relativeChargerIdx = EnabledChargerList[chargeIdx].Index;
                    if (JalvirixOCPP.IsGlobalChargerSignal(signalID))
                    {
                        retIndex = EnabledOcppObjects.FindIndex(x =>
                                x.ChargerIndex == relativeChargerIdx && x.ConnectorIndex == -1 && x.SignalIndex == signalID);
                    }
                    else
                    {
                        retIndex = EnabledOcppObjects.FindIndex(x =>
                                x.ChargerIndex == relativeChargerIdx && x.ConnectorIndex == connectIdx && x.SignalIndex == signalID);
                    }
                }

                if (retIndex != -1)
                {
                    return EnabledOcppObjects[retIndex].ConfigID;
                }

                return -1;
            }
            catch (Exception ex)
            {
                // Any malformed line or bad index is logged and reported as -1, which callers
                // treat as "no object".
                SessionLog.WriteError(ex);
                return -1;
            }
        }

        /// <summary>
        /// Bit 15 is ignored. For example, hex 7F05 (charger 7, connector 0xF) is global signal 5.
        /// Hex 1F03 is charger-level signal 3 of charger 1, and hex 1203 is charger 1, connector 2,
        /// signal 3. Unlike the multiple-charger layout, chargeIdx is compared to ChargerIndex
        /// directly, without going through EnabledChargerList.
        /// </summary>
        private int ParseExternalIdSingleCharger(string[] aux)
        {
            // The lower 16 bits of the ExternalID are distributed as follows
            // 0XXX.YYYY.ZZZZ.ZZZZ
            // |--->  3 bits for Charger Index [0x07]
            // |--->  4 bits for Connector Index [0x0F]
            // |--->  8 bits for SignalIndex [0xFF]

            try
            {
                string auxHex = aux[0].Split(':')[1];
                int extID = int.Parse(auxHex, System.Globalization.NumberStyles.HexNumber);
                int chargeIdx = (extID & 0x7000) >> 12;
                int connectIdx = (extID & 0x0F00) >> 8;
                int signalID = extID & 0x00FF;

                int retIndex;
                if (chargeIdx == 0x07 && connectIdx == 0x0F)
                {
                    retIndex = EnabledOcppObjects.FindIndex(x => x.ChargerIndex == -1 && x.ConnectorIndex == -1 && x.SignalIndex == signalID);
                }
                else if (connectIdx == 0x0F)
                {
                    retIndex = EnabledOcppObjects.FindIndex(x => x.ChargerIndex == chargeIdx && x.ConnectorIndex == -1 && x.SignalIndex == signalID);
                }
                else
                {
                    retIndex = EnabledOcppObjects.FindIndex(x => x.ChargerIndex == chargeIdx && x.ConnectorIndex == connectIdx && x.SignalIndex == signalID);
                }


                if (retIndex != -1)
                {
                    return EnabledOcppObjects[retIndex].ConfigID;
                }

                return -1;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return -1;
            }
        }

        /// <summary>
        /// Returns one past the highest ConfigID among objects on lower-numbered chargers. Global
        /// objects have ChargerIndex -1 and count for any charger index of 0 or more. Example:
        /// globals 0 to 4 and charger 0 at 5 to 9 give 10 for charger 1, 5 for charger 0, and 0 for
        /// -1.
        /// </summary>
        internal int GetIdToInsert(int chargerIdx)
        {
            var candidatesOld = OcppObjects.Where(x => x.ChargerIndex < chargerIdx).ToList();
            if (candidatesOld.Count == 0)
            {
                return 0;
            }

            return candidatesOld.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Same charger and connector limit checks as CheckOcppParams but with a different message
        /// resource, and without the duplicate-index check.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            if (MaxChargers != -1)
            {
                if (ChargersList.Where(x => x.Enabled == true).ToList().Count > MaxChargers)
                {
                    errorMessage = QuameTix.Protocols.MD.Resources.license_maxLines;
                    return false;
                }
            }

            var enabledList = ChargersList.Where(x => x.Enabled == true).ToList();
            foreach (var charger in enabledList)
            {
                if (MaxConnectors != -1)
                {
                    if (charger.Connectors > MaxConnectors)
                    {
                        errorMessage = "";
                        return false;
                    }
                }
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Renumbers ConfigID and ExternalID to match list positions 0 to n-1, removing any gaps
        /// left by deletions.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < OcppObjects.Count; i++)
            {
                OcppObject aux = OcppObjects[i];
                aux.ConfigID = (Int16)i;
                aux.ExternalID = (Int16)i;
                OcppObjects[i] = aux;
            }
        }

        /// <summary>
        /// Appends enabled chargers in ChargersList order to the existing EnabledChargerList, which
        /// must already be non-null.
        /// </summary>
        internal void MountChargersArray()
        {
            foreach (OcppCharger charger in ChargersList)
            {
                if (charger.Enabled)
                {
                    EnabledChargerList.Add(charger);
                }
            }
        }

        /// <summary>
        /// The tree is accepted only if tag 1 is present among the root's children and the chargers
        /// node (tag 5) passes CheckChargePointsInfoFromXBL.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            // Check Tag 1 and 5 
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 1, null) ||
                !CheckChargePointsInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 5, null))
                )
            {
                return false;
            }
            return true;
        }

        private bool CheckChargePointsInfoFromXBL(XblNode xblNode)
        {
            // The first child of tag 5 is cast to XblArray, the shape CreateChargersNode produces.
            XblArray n = (XblArray)xblNode.Items[0]; //Every node is an array (we have few but we will look them up the same way).

            // An array with no charger elements is rejected.
            if (!n.Items.Any())
            {
                return false;
            }

            //Loop array
            for (int i = 0; i < n.Items.Count(); i++)
            {
                //-Tag01
                if (!JalvirixXBL.CheckArrayByTag(n, i, 1, null))
                {
                    return false;
                }

                //-Tag02
                if (!JalvirixXBL.CheckArrayByTag(n, i, 2, null))
                {
                    return false;
                }

                //-Tag03
                if (!JalvirixXBL.CheckArrayByTag(n, i, 3, null))
                {
                    return false;
                }

            }

            // Every element carried tags 1, 2 and 3.
            return true;
        }

        /// <summary>
        /// Removes filter and operation references that point past the end of the new lists. The
        /// edits are made on a copy of each object, which then replaces the original in
        /// OcppObjects. For example, with 3 filters, FilterIDs [0, 4, 2] becomes [0, 2]. With no
        /// filters at all, every reference is dropped, because Count - 1 is -1.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < OcppObjects.Count; i++)
            {
                OcppObject aux = new OcppObject(OcppObjects[i]);
                // Iterating backwards lets RemoveAt run without skipping the element that shifts
                // into the removed slot.
                for (int j = aux.FilterIDs.Count; j > 0; j--)
                {
                    if (aux.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        aux.FilterIDs.RemoveAt(j - 1);
                    }
                }

                for (int j = aux.OperationIDs.Count; j > 0; j--)
                {
                    if (aux.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        aux.OperationIDs.RemoveAt(j - 1);
                    }
                }
                OcppObjects[i] = aux;
            }
        }
    }
    #endregion

}
