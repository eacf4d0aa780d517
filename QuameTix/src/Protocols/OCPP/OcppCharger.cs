using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols.OCPP.SmartCharging;
using QuameTix.JalvirixUtils;

namespace QuameTix.Protocols.OCPP
{
    /// <summary>
    /// Class to represent a OCPP charger.
    /// </summary>
    public class OcppCharger
    {
        /// <summary>
        /// Constants to identify Datagridview OCPP charger row columns.
        /// </summary>
        private const int COL_ENABLED = 0;
        private const int COL_IDENTIFIER = 1;
        private const int COL_CONNECTORS = 2;
        private const int COL_DESCRIPTION = 3;
        private const int MIN_CONNECTORS = 1;
        private const int MAX_CONNECTORS = 7;

        /// <summary>
        /// Gets or sets a value indicating whether the charger object is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the charger index in the ocpp table, calculated when the OCPP file is loaded.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the charger description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the charger identifier.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the charger connectors.
        /// </summary>
        public ushort Connectors { get; set; }

        /// <summary>
        /// Gets or sets the charger endpoint IP address.
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// Gets or sets the charger supported proocol versions.
        /// </summary>
        public List<string> ProtocolVersions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the charger object exists or not into the device ocpp table.
        /// </summary>
        public bool ExistsInDevice { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OcppCharger"/> class.
        /// </summary>
        public OcppCharger()
        {
            // Do nothing
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OcppCharger"/> class taking then parameters from a device OCPP file line.
        /// </summary>
        /// <param name="line">File line.</param>
        /// <param name="index">Charger index.</param>
        public OcppCharger(string line, int index)
        {
            // Fields are colon-separated; the identifier is read from position 3 (hex-encoded),
            // the IP from 4 and the protocol versions from 5, so a line with fewer than six fields
            // throws here.
            var parameters = line.Split(new[] { ':' });
            Index = index;
            // The device file line carries no connector count, so a single connector is assumed
            // until the user edits the row.
            Connectors = 1;
            Identifier = TypeUtils.ConvertHexStringToString(TypeUtils.ParseParameter(parameters[3]));
            IP = TypeUtils.ParseParameter(parameters[4]);
            ProtocolVersions = JalvirixOCPP.GetProtocolVersions(TypeUtils.ParseParameter(parameters[5]));
            Description = string.Empty;
            // Chargers read from the device start disabled and with no description; ExistsInDevice
            // is left at its default of false.
            Enabled = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OcppCharger"/> class by copying its base class.
        /// </summary>
        /// <param name="baseObject">Base object to copy.</param>
        public OcppCharger(OcppCharger baseObject)
        {
            Enabled = baseObject.Enabled;
            Index = baseObject.Index;
            Description = baseObject.Description;
            Identifier = baseObject.Identifier;
            Connectors = baseObject.Connectors;
            IP = baseObject.IP;
            // The protocol version list is shared with the source object, not copied; changing its
            // contents affects both chargers.
            ProtocolVersions = baseObject.ProtocolVersions;
            ExistsInDevice = baseObject.ExistsInDevice;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OcppCharger"/> class by parsing an XML file node.
        /// </summary>
        /// <param name="unitNode">XML file node.</param>
        public OcppCharger(XmlNode unitNode)
        {
            // Every attribute must be present: a missing one throws on .Value. IP,
            // ProtocolVersions and ExistsInDevice are not stored in the project XML, so they stay
            // at their defaults.
            Enabled                     = Convert.ToBoolean(unitNode.Attributes["Enabled"].Value);
            Index                       = Convert.ToInt32(unitNode.Attributes["Index"].Value);
            Description                 = unitNode.Attributes["Description"].Value;
            Identifier                  = unitNode.Attributes["Identifier"].Value;
            Connectors                  = Convert.ToUInt16(unitNode.Attributes["Connectors"].Value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OcppCharger"/> class by parsing from a SmartChargingInfo.
        /// </summary>
        /// <param name="chargingProfileInfo">Charging profile information.</param>
        public OcppCharger(ChargingProfileInfo chargingProfileInfo)
        {
            // Index, IP and Description are not set here; Index stays 0 and Description null until
            // the caller assigns them.
            Enabled = true; 
            // The cast truncates without a check; a negative or oversized NumConnectors wraps into
            // the ushort range.
            Connectors = (ushort)chargingProfileInfo.NumConnectors;
            Identifier = chargingProfileInfo.Identifier;
            ExistsInDevice = true;

            // Set to 1.6 protocol because only supports this version at the moment
            ProtocolVersions = JalvirixOCPP.GetProtocolVersions("ocpp1.6");
        }

        /// <summary>
        /// Prepare unit object to be stored into a XML file.
        /// </summary>
        /// <param name="xDoc">An XML document instance.</param>
        /// <returns>The unit XmlNode.</returns>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            // Only the attributes the XmlNode constructor reads back are written; IP,
            // ProtocolVersions and ExistsInDevice are lost on a save and reload.
            XmlElement xmlCharger = xDoc.CreateElement("Charger");
            xmlCharger.SetAttribute("Index", Index.ToString());
            xmlCharger.SetAttribute("Enabled", Enabled.ToString());
            xmlCharger.SetAttribute("Description", Description);
            xmlCharger.SetAttribute("Identifier", Identifier);
            xmlCharger.SetAttribute("Connectors", Connectors.ToString());
            return xmlCharger;
        }

        /// <summary>
        /// Prepare unit object row to be shown on datagridview in Discover Devices window.
        /// </summary>
        /// <returns>The <see cref="DataGridViewRow"/> representing this object.</returns>
        public DataGridViewRow GetDiscoverRow()
        {
            // Column order here is the one the Discover Devices grid expects. string.Join throws
            // if ProtocolVersions is null, as it is for a charger loaded from project XML.
            return new DataGridViewRow
            {
                Cells =
                {
                    new DataGridViewCheckBoxCell { Value = Enabled },
                    new DataGridViewTextBoxCell { Value = Identifier },
                    new DataGridViewTextBoxCell { Value = IP },
                    new DataGridViewTextBoxCell { Value = string.Join(",", ProtocolVersions) }
                }
            };
        }

        /// <summary>
        /// Get a data gridview row for this instance classas a configuration row.
        /// </summary>
        /// <returns>A new DataGridViewRow.</returns>
        public DataGridViewRow GetConfigurationRow()
        {
            // Cell order must match COL_ENABLED, COL_IDENTIFIER, COL_CONNECTORS and
            // COL_DESCRIPTION, which UpdateUnitFromRow and IsValidCellValue use to read the cells
            // back.
            return new DataGridViewRow()
            {
                Cells =
                                                                {
                                                                    new DataGridViewCheckAndTextCell()
                                                                    {
                                                                        // The visible label is one-based, while Index is
                                                                        // zero-based: Index 0 shows "Charger 1".
                                                                        Value = Enabled,
                                                                        Text = "Charger " + (Index + 1)
                                                                    },
                                                                    new DataGridViewTextBoxCell() { Value = Identifier },
                                                                    new DataGridViewTextBoxCell() { Value = Connectors },
                                                                    new DataGridViewTextBoxCell() { Value = Description },
                                                                }
            };
        }

        /// <summary>
        /// Update this instance from row data in DataGridView.
        /// </summary>
        /// <param name="row">Row to get data from.</param>
        internal void UpdateUnitFromRow(DataGridViewRow row)
        {
            // The identifier and connector cells must be non-null; only the description cell is
            // allowed to be empty.
            Enabled = Convert.ToBoolean(row.Cells[COL_ENABLED].Value);
            Identifier = row.Cells[COL_IDENTIFIER].Value.ToString();
            // The value is expected to have passed IsValidCellValue (1 to 7); any other text makes
            // Convert throw here.
            Connectors = Convert.ToUInt16(row.Cells[COL_CONNECTORS].Value.ToString());

            // Free description field (optional)
            if (row.Cells[COL_DESCRIPTION].Value == null)
            {
                Description = string.Empty;
            }
            else
            {
                Description = row.Cells[COL_DESCRIPTION].Value.ToString();
            }
        }

        /// <summary>
        /// Generates the XBLNodeItem corresponding to this unit.
        /// </summary>
        /// <param name="enabledObjects">List of signals requested at Data tab.</param>
        /// <param name="heartBeatInterval">Heartbeat interval time in minutes.</param>
        /// <returns>The list of XblElements corresponding to this instance.</returns>
        internal List<XblElement> ToXBLNodeItem(List<OcppObject> enabledObjects, ushort heartBeatInterval)
        {
            List<XblElement> list = new List<XblElement>();

            // Identifier node
            byte[] identByteArray = XBLParser.ConvertStringToByteArrayNull(Identifier, 255, 256);
            // Tag 1 holds the identifier as produced by ConvertStringToByteArrayNull with the
            // limits 255 and 256. IsValidCellValue keeps identifiers below 256 characters.
            XblNode identNode = new XblNode(1, (uint)identByteArray.Length, identByteArray, false);
            list.Add(identNode);

            // Heart beat interval node
            byte[] heartBeatIntervalBytes = new byte[2];
            // The interval is given in minutes and stored in seconds with the bytes reversed by
            // ReverseBytes, e.g. 5 minutes gives 300 seconds. The product is cast to ushort, so
            // intervals above 1092 minutes wrap around.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)(heartBeatInterval * 60))), 0, heartBeatIntervalBytes, 0, 2);
            XblNode heartBeatIntervalNode = new XblNode(2, 2, heartBeatIntervalBytes, false);
            list.Add(heartBeatIntervalNode);

            // Connectors
            byte[] connectorsBytes = new byte[2];
            // Tag 3 carries the connector count with the same byte reversal as the heartbeat.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(Connectors)), 0, connectorsBytes, 0, 2);
            XblNode connectorsNode = new XblNode(3, 2, connectorsBytes, false);
            list.Add(connectorsNode);

            /* Charger's EXTERNALIDs node */
            XblNode extIDsNode = GetExternalIDsXBLNode(enabledObjects, -1);

            // Tags 4 and 5 are added only when there is at least one matching signal; the helpers
            // return null otherwise.
            if (extIDsNode != null)
            {
                list.Add(extIDsNode);
            }

            /* Charger's CONVERSIONS node */
            XblNode convsNode = GetConversionsXBLNode(enabledObjects, -1);

            if (convsNode != null)
            {
                list.Add(convsNode);
            }

            // Connectors node
            XblNode connNode = CreateConnectorsNode(enabledObjects);

            if (connNode != null)
            {
                list.Add(connNode);
            }

            return list;
        }

        /// <summary>
        /// Create the connectors node.
        /// </summary>
        /// <param name="enabledObjects">List of signals enabled.</param>
        /// <returns>The XBL connector node</returns>
        private XblNode CreateConnectorsNode(List<OcppObject> enabledObjects)
        {
            // Conntectors signals, Node n6
            XblNode connNode = new XblNode(6, 0, null, true);

            // We'll always have one connector. Connector 0 is the charger and connector > 0 is the connectors
            // We need an array of connectors plus one (charger connectoro 0)
            XblArray connArray = new XblArray(1, 0, null, true, Connectors + 1);

            // The bound is inclusive because the last connector index equals Connectors.
            for (int index = 0; index <= Connectors; index++)
            {
                connArray.Items[index] = ToXBLConnNodeItem(enabledObjects, index);

                // Refresh arrays
                XBLParser.UpdateArrayLenghtAndData(ref connArray, index);
            }

            connNode.Items.Add(connArray);

            return connNode;
        }

        /// <summary>
        /// Charger xbl connector node item.
        /// </summary>
        /// <param name="enabledObjects">List of signals enabled.</param>
        /// <param name="connectorIndex">Index of the connector.</param>
        /// <returns>List of items corresponding to a specific connector.</returns>
        internal List<XblElement> ToXBLConnNodeItem(List<OcppObject> enabledObjects, int connectorIndex)
        {
            // An empty list is returned when the connector has no status signals; the array slot
            // is still filled.
            List<XblElement> list = new List<XblElement>();

            // Connector's external ids
            XblNode extIdsNode = GetExternalIDsXBLNode(enabledObjects, connectorIndex);

            if (extIdsNode != null)
            {
                list.Add(extIdsNode);
            }

            // Connector's converions
            XblNode convNode = GetConversionsXBLNode(enabledObjects, connectorIndex);

            if (convNode != null)
            {
                list.Add(convNode);
            }

            return list;
        }

        /// <summary>
        /// Gets a xbl node with the external ids of the list of signals that match with this charger and the specified connector index.
        /// </summary>
        /// <param name="enabledObjects">List of signals enabled.</param>
        /// <param name="connectorIndex">Index of the connector.</param>
        /// <returns>The external ids node, or null if there are none.</returns>
        private XblNode GetExternalIDsXBLNode(List<OcppObject> enabledObjects, int connectorIndex)
        {
            // Select signals belonging to this charger and sort by signal index
            List<OcppObject> statusObjects = enabledObjects.Where(x => x.ChargerIndex == this.Index && x.ConnectorIndex == connectorIndex && x.IsStatus).ToList();
            // Sorting by SignalIndex makes the order of the child nodes deterministic, and means
            // the lowest SignalIndex wins when two signals share a tag.
            statusObjects = statusObjects.OrderBy(x => x.SignalIndex).ToList();

            if (statusObjects.Count == 0)
            {
                return null;
            }

            // External ids node
            XblNode extIdsNode = new XblNode(4, 0, null, true);
            for (int i = 0; i < statusObjects.Count; i++)
            {
                // Create ExtID item
                byte[] extIdBytes = JalvirixBinaryOps.GetExternalIdBytes(statusObjects[i].ExternalID, statusObjects[i].UseLinkTable);
                // Different signals can map to the same node number; only the first one (in
                // SignalIndex order) is kept.
                int signalNodeNumber = JalvirixOCPP.GetSignalNodeNumber(statusObjects[i].SignalIndex);

                // Check if a node with the same tag exists
                var checkNode = false;
                foreach (XblElement node in extIdsNode.Items)
                {
                    if ((int)((XblNode)node).tagId == signalNodeNumber)
                    {
                        // If so, don't add it
                        checkNode = true;
                        break;
                    }
                }

                if (!checkNode)
                {
                    XblNode extIdNode = new XblNode((uint)signalNodeNumber, (uint)extIdBytes.Length, extIdBytes, false);
                    extIdsNode.Items.Add(extIdNode);
                }

                // Refresh ExtIDNodes
                XBLParser.UpdateNodeLenghtAndData(ref extIdsNode);
            }

            // Since the loop adds the first signal unconditionally, this branch is not reached
            // after the Count check above.
            if (extIdsNode.Items.Count == 0)
            {
                return null;
            }

            return extIdsNode;
        }

        /// <summary>
        /// Gets a xbl node with the conversions of the list of signals that match with this charger and the specified connector index.
        /// </summary>
        /// <param name="enabledObjects">List of signals enabled.</param>
        /// <param name="connectorIndex">Index of the connector.</param>
        /// <returns>The conversions node, or null if there are none.</returns>
        private XblNode GetConversionsXBLNode(List<OcppObject> enabledObjects, int connectorIndex)
        {
            // Select signals belonging to this charger and sort by signal index
            List<OcppObject> statusObjects = enabledObjects.Where(x => x.ChargerIndex == this.Index && x.ConnectorIndex == connectorIndex && x.IsStatus).ToList();
            statusObjects = statusObjects.OrderBy(x => x.SignalIndex).ToList();

            // Conversions node
            XblNode convsNode = new XblNode(5, 0, null, true);
            for (int i = 0; i < statusObjects.Count; i++)
            {
                // The value 0xff marks "no conversion". Such signals get no entry, which is why
                // this node can be empty even when signals exist.
                if (statusObjects[i].ConversionID != 0xff)
                {
                    // Create Conversion item
                    byte[] convBytes = new byte[1];
                    // Only the lowest byte of the int ConversionID is written, because
                    // BitConverter on Windows is little-endian; values above 255 are truncated.
                    convBytes[0] = BitConverter.GetBytes(statusObjects[i].ConversionID)[0];
                    int signalNodeNumber = JalvirixOCPP.GetSignalNodeNumber(statusObjects[i].SignalIndex);

                    // Check if a node with the same tag exists
                    var checkNode = false;
                    foreach (XblElement node in convsNode.Items)
                    {
                        if ((int)((XblNode)node).tagId == signalNodeNumber)
                        {
                            // If so, don't add it
                            checkNode = true;
                            break;
                        }
                    }

                    if (!checkNode)
                    {
                        XblNode convNode = new XblNode((uint)signalNodeNumber, (uint)convBytes.Length, convBytes, false);
                        convsNode.Items.Add(convNode);
                    }

                    // Refresh Conversion Nodes
                    XBLParser.UpdateNodeLenghtAndData(ref convsNode);
                }
            }

            if (convsNode.Items.Count == 0)
            {
                return null;
            }

            return convsNode;
        }

        /// <summary>
        /// Determines whether the signal list for a charger changes when editing a datagridview row.
        /// </summary>
        /// <param name="columnIndex">Index of column being edited.</param>
        /// <returns>True if requires signals recreation, else otherwise.</returns>
        internal static bool RequiresRecreateSignals(int columnIndex)
        {
            // Editing the identifier keeps the existing signals; any other column, including the
            // Enabled and Description columns, triggers signal recreation.
            if (columnIndex == COL_IDENTIFIER)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the inserted value in a datagridview cell row is valid.
        /// </summary>
        /// <param name="value">Value of the cell being edited.</param>
        /// <param name="columnIndex">Datagridview cell column index being edited.</param>
        /// <param name="rowIndex">Datagridview cell row index being edited.</param>
        /// <param name="errorMessage">Output error message parameter.</param>
        /// <returns>Validity of the cell value.</returns>
        internal static bool IsValidCellValue(object value, int columnIndex, int rowIndex, ref string errorMessage)
        {
            var connectors = 0;

            switch (columnIndex)
            {
                // Enabled
                case COL_ENABLED:
                    return true;

                // Description (can be empty)
                case COL_DESCRIPTION:
                    return true;

                // Identifier
                case COL_IDENTIFIER:
                    // The identifier must be non-empty, ASCII only and at most 255 characters,
                    // which keeps it within the 256-byte limit used for tag 1. A null value throws
                    // on ToString.
                    if (string.IsNullOrEmpty(value.ToString()) || !TypeUtils.IsASCII(value.ToString()) || value.ToString().Length >= 256)
                    {
                        errorMessage = Resources.warning_invalidIdentifier;
                        return false;
                    }

                    return true;

                // Connectors
                case COL_CONNECTORS:
                    // The connector count must parse as an integer from 1 to 7; the message is
                    // formatted with the maximum.
                    if (!int.TryParse(value.ToString(), out connectors) || connectors < MIN_CONNECTORS || connectors > MAX_CONNECTORS)
                    {
                        errorMessage = string.Format(Resources.warning_invalidConnector, MAX_CONNECTORS.ToString());
                        return false;
                    }

                    return true;

                default:
                    return true;
            }
        }
    }
}
