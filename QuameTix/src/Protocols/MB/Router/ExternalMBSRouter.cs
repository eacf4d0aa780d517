/*
 * Holds the settings of a Modbus router entry: serial line parameters, a TCP port and keep-alive,
 * and a list of router signal objects. ParseProtocolXML loads the settings and signals from a
 * project XML node, and GetXMLProtocol writes them back in the same element layout.
 * CreateExternalXBLNode turns the settings into a nested binary tag tree. For the signals it reads
 * _enabledMbsObjects, which this class never assigns, so a caller must fill that list first and
 * should run CreateConversionsTable before export so ConversionID holds real indexes instead of
 * 255. LoadFormOptions copies the settings into an editor form's controls.
 */
using QuameTix.JalvirixUtils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.MB.Router
{
    class ExternalMBSRouter : ExternalProtocol
    {
        /// <summary>
        /// Set by the constructor only when initializeForm is true, and replaced by a fresh form on
        /// every GetMyForm call.
        /// </summary>
        private frmExternalMBSRouter _myForm;

        /// <summary>
        /// Full signal list, filled by CreateMBSObject and ParseMBSObjectsXML and written to XML.
        /// ReorderIdxConfigs and UpdateConversionIndexes swap entries for new objects built from
        /// the old ones rather than editing them in place.
        /// </summary>
        public List<MbsRouterObject> _mbsObjects;
        /// <summary>
        /// Signals used for binary export and for decoding value lines. ParseExternalChangeOfValue
        /// indexes this list by position, so its order must match the indexes the remote side
        /// sends.
        /// </summary>
        public List<MbsRouterObject> _enabledMbsObjects;
        public int columnsCount;
        public int baudRate;
        /// <summary>
        /// Holds a System.IO.Ports.Parity value as an int (None 0, Odd 1, Even 2), which
        /// LoadFormOptions also uses directly as a combo box index.
        /// </summary>
        public int parity;
        public int dataBits;
        public int stopBits;
        public int timeInterFrame;
        public int timeout;
        public int tcpPort;
        public int keepAlive;
        public int MaxObjects { get; set; } = -1;
        readonly string _myTabName = "Modbus Router";
        readonly string _myPrefix = "MR";

        internal readonly bool CheckMBSParams = true;
        /// <summary>
        /// Without defaultParams every numeric setting stays 0 until ParseProtocolXML runs. Passing
        /// initializeForm false builds the object with no window.
        /// </summary>
        public ExternalMBSRouter(bool defaultParams = false, bool initializeForm = true)
        {
            if (initializeForm) _myForm = new frmExternalMBSRouter();
            _mbsObjects = new List<MbsRouterObject>();

            if (defaultParams) SetDefaultParams();
        }

        private void SetDefaultParams()
        {
            timeout = 1000;
            baudRate = 9600;
            dataBits = 8;
            parity = (int)System.IO.Ports.Parity.None;
            stopBits = 1;
            // The XML reader falls back to 60 when TimeInterframe is absent, so a defaulted object
            // and one read from a file lacking that attribute get different values.
            timeInterFrame = 1000;
            tcpPort = 502;
            keepAlive = 10;
        }

        /// <summary>
        /// Each call builds a new form set up to be hosted as a filling child control (not a
        /// top-level window) and overwrites _myForm.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmExternalMBSRouter();
            _myForm.TopLevel = false;
            _myForm.AutoScroll = true;
            _myForm.Dock = DockStyle.Fill;
            return _myForm;
        }

        /// <summary>
        /// The router adds no extra grid columns.
        /// </summary>
        public override List<DataGridViewColumn> GetExternalCols()
        {
            return new List<DataGridViewColumn>();
        }

        /// <summary>
        /// Children are added in a fixed order: serial config, TCP config, external index table,
        /// conversion table. The last two are left out when their builders return null. Any
        /// exception is logged, externalNode becomes null and the method returns false with a
        /// resource message.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {
                externalNode = new XblNode((uint)XblNode.Tag.mbRouterEntry);

                XblNode rtuConfigNode = CreateRTUConfigNode();
                if (rtuConfigNode != null) { externalNode.Items.Add(rtuConfigNode); }

                XblNode tcpConfigNode = CreateTCPConfigNode();
                if (tcpConfigNode != null) { externalNode.Items.Add(tcpConfigNode); }

                XblNode idxExternalNode = CreateIdxExternalNode();
                if (idxExternalNode != null) { externalNode.Items.Add(idxExternalNode); }

                XblNode conversionsNode = CreateConversionsNode();
                if (conversionsNode != null) { externalNode.Items.Add(conversionsNode); }

                // Runs after all children are attached, so the parent's length and data cover
                // them.
                XBLParser.UpdateNodeLenghtAndData(ref externalNode);
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                externalNode = null;
                messageError = Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Builds the serial config from six child nodes. The 4-byte fields pass through
        /// XBLParser.ReverseBytes before BitConverter.GetBytes. BitConverter emits host byte order,
        /// so that step sets the byte order in the output. For example, baud 9600 is the uint
        /// 0x00002580.
        /// </summary>
        private XblNode CreateRTUConfigNode()
        {
            XblNode rtuConfigNode = new XblNode((uint)XblNode.MBRTag.MBRCommConfig);
            XblNode baudRateNode = new XblNode((uint)XblNode.MBCommConfigTag.baudRate, 4, BitConverter.GetBytes(XBLParser.ReverseBytes((uint)baudRate)));
            // Keeps only element 0 of the int's bytes, which is the low byte on a little-endian
            // host. So 8 becomes 0x08, while a value such as 256 would keep only 0x00.
            var docCbFunc = new byte[] { BitConverter.GetBytes(dataBits)[0] };
            XblNode dataBitsNode = new XblNode((uint)XblNode.MBCommConfigTag.dataBits, 1, docCbFunc);
            docCbFunc = new byte[] { BitConverter.GetBytes(parity)[0] };
            XblNode parityBitsNode = new XblNode((uint)XblNode.MBCommConfigTag.parityValue, 1, docCbFunc);
            docCbFunc = new byte[] { BitConverter.GetBytes(stopBits)[0] };
            XblNode stopBitsNode =new XblNode((uint)XblNode.MBCommConfigTag.stopBits, 1, docCbFunc);
            XblNode timeInterFrameNode = new XblNode((uint)XblNode.MBCommConfigTag.timerInterframe, 4, BitConverter.GetBytes(XBLParser.ReverseBytes((uint)timeInterFrame)));
            XblNode timeOutNode = new XblNode((uint)XblNode.MBCommConfigTag.timeout, 4, BitConverter.GetBytes(XBLParser.ReverseBytes((uint)timeout)));

            rtuConfigNode.Items.Add(baudRateNode);
            rtuConfigNode.Items.Add(dataBitsNode);
            rtuConfigNode.Items.Add(parityBitsNode);
            rtuConfigNode.Items.Add(stopBitsNode);
            rtuConfigNode.Items.Add(timeInterFrameNode);
            rtuConfigNode.Items.Add(timeOutNode);
            XBLParser.UpdateNodeLenghtAndData(ref rtuConfigNode);
            return rtuConfigNode;
        }

        /// <summary>
        /// Port and keep-alive are cast to ushort, so values above 65535 lose their high bits. Each
        /// field is then stored as exactly 2 bytes, for example port 502 is 0x01F6.
        /// </summary>
        private XblNode CreateTCPConfigNode()
        {
            XblNode tcpConfigNode = new XblNode((uint)XblNode.MBRTag.MBRTCPConfig);

            var tcpDstPort = new byte[2];
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)tcpPort)), 0, tcpDstPort, 0, 2);
            XblNode dstPortNode = new XblNode((uint)XblNode.MBCommTCPConfigTag.port, (uint)tcpDstPort.Length, tcpDstPort);
            tcpConfigNode.Items.Add(dstPortNode);

            var keepAliveTime = new byte[2];
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)keepAlive)), 0, keepAliveTime, 0, 2);
            XblNode timeKeepAliveNode = new XblNode((uint)XblNode.MBCommTCPConfigTag.timerKeepAlive, (uint)keepAliveTime.Length, keepAliveTime);
            tcpConfigNode.Items.Add(timeKeepAliveNode);

            XBLParser.UpdateNodeLenghtAndData(ref tcpConfigNode);
            return tcpConfigNode;
        }

        /// <summary>
        /// Adds one child per enabled signal. The child's tag is SignalIndex + 1, so signal index 4
        /// gives tag 5, and its data is the external ID bytes. Returns null when there are no
        /// enabled signals, so the parent omits the table.
        /// </summary>
        private XblNode CreateIdxExternalNode()
        {
            XblNode idxExternalNode = new XblNode((uint)XblNode.MBRTag.MBRExternalConfig);
            for (var i = 0; i < _enabledMbsObjects.Count; i++)
            {
                byte[] newExternalId = JalvirixBinaryOps.GetExternalIdBytes(_enabledMbsObjects[i].ExternalID, false);
                XblNode idxExternalConfig = new XblNode((uint)_enabledMbsObjects[i].SignalIndex + 1, (uint)newExternalId.Length, newExternalId);
                idxExternalNode.Items.Add(idxExternalConfig);
            }
            if (_enabledMbsObjects.Count > 0) { return idxExternalNode; }
            else { return null; }
        }

        /// <summary>
        /// 255 marks a signal with no conversion table entry. It is set by CreateMBSObject and the
        /// XML reader, and by CreateConversionsTable when a signal has no filters or operations.
        /// </summary>
        private XblNode CreateConversionsNode()
        {
            XblNode conversionsNode = new XblNode((uint)XblNode.MBRTag.MBRConversions);
            for (var i = 0; i < _enabledMbsObjects.Count; i++)
            {
                if (_enabledMbsObjects[i].ConversionID != 255)
                {
                    // Writes the low byte of the short ConversionID as a one-byte value, tagged
                    // SignalIndex + 1 like the external index table.
                    byte[] objectConversionIndex = new byte[] { BitConverter.GetBytes(_enabledMbsObjects[i].ConversionID)[0] };
                    XblNode objectsConversionNode = new XblNode((uint)_enabledMbsObjects[i].SignalIndex + 1, (uint)objectConversionIndex.Length, objectConversionIndex);
                    conversionsNode.Items.Add(objectsConversionNode);
                }
            }
            // The check is on emitted children, not on signal count, so enabled signals that all
            // lack conversions still produce no node.
            if (conversionsNode.Items.Count > 0) { return conversionsNode; }
            else return null;
        }

        /// <summary>
        /// A conversionID of -1 means none; any other value adds one operation entry and leaves
        /// filters empty. ConversionID starts at 255 until CreateConversionsTable assigns it. The
        /// indexes are narrowed to short.
        /// </summary>
        public void CreateMBSObject(int idxConfig, int idxExternal, bool isFixed, bool isVirtual, bool isGeneral, 
                                            int signalIndex, int signalSpecIndex, int conversionID = -1, bool conversionInverted = false)
        {
            MbsRouterObject mbsObject = new MbsRouterObject();
            mbsObject.ConfigID = (short)idxConfig;
            mbsObject.ExternalID = (short)idxExternal;
            mbsObject.OperationIDs = new List<ConversionId>();
            mbsObject.FilterIDs = new List<ConversionId>();
            mbsObject.SignalIndex = signalIndex;
            mbsObject.SignalSpecIndex = signalSpecIndex;
            if (conversionID != -1)
            {
                ConversionId convId = new ConversionId();
                convId.ConversionIndex = (short)conversionID;
                convId.IsInverted = conversionInverted;
                mbsObject.OperationIDs.Add(convId);
            }
            mbsObject.ConversionID = 255;
            mbsObject.IsFixed = isFixed;
            mbsObject.IsVirtual = isVirtual;
            mbsObject.IsGeneral = isGeneral;
            this._mbsObjects.Add(mbsObject);
        }

        /// <summary>
        /// Baudrate, DataBits, Parity, StopBits and Port must be present: a missing attribute makes
        /// Attributes[...] null and the .Value access throws. TimeInterframe, Timeout and KeepAlive
        /// fall back to defaults. Parsed signals are appended to _mbsObjects without clearing it.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            var rtuConfigNode = node.SelectSingleNode("RTUConfig");
            baudRate = Convert.ToInt32(rtuConfigNode.Attributes["Baudrate"].Value);
            dataBits = Convert.ToInt32(rtuConfigNode.Attributes["DataBits"].Value);
            parity = Convert.ToInt32(rtuConfigNode.Attributes["Parity"].Value);
            stopBits = Convert.ToInt32(rtuConfigNode.Attributes["StopBits"].Value);
            timeInterFrame = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(rtuConfigNode, "TimeInterframe", "60"));
            timeout = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(rtuConfigNode, "Timeout", "1000"));

            tcpPort = Convert.ToInt32(node.SelectSingleNode("TCPConfig").Attributes["Port"].Value);
            keepAlive = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(node.SelectSingleNode("TCPConfig"), "KeepAlive", "10"));

            var auxNode = node.SelectSingleNode("Signals");
            ParseMBSObjectsXML(auxNode);
        }

        /// <summary>
        /// A null node adds nothing. Each Signal needs idxConfig, idxExternal, IdxFilters and
        /// IdxOperations. SignalIndex defaults to 0, and SignalSpecIndex defaults to the
        /// SignalIndex just read. Convert.ToInt16 throws above 32767.
        /// </summary>
        internal void ParseMBSObjectsXML(XmlNode auxNode)
        {
            if (auxNode != null)
            {
                foreach (XmlNode objectNode in auxNode.SelectNodes("Signal"))
                {
                    MbsRouterObject mbsRouterDevice = new MbsRouterObject();
                    mbsRouterDevice.ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
                    mbsRouterDevice.ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
                    mbsRouterDevice.FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
                    mbsRouterDevice.OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
                    mbsRouterDevice.ConversionID = 255;
                    mbsRouterDevice.SignalIndex = Convert.ToInt16(XmlUtils.GetInnerTextWithDefault(objectNode, "SignalIndex", "0"));
                    mbsRouterDevice.SignalSpecIndex = Convert.ToInt16(XmlUtils.GetInnerTextWithDefault(objectNode, "SignalSpecIndex", mbsRouterDevice.SignalIndex.ToString()));
                    XmlNode virtualNode = objectNode.SelectSingleNode("Virtual");
                    // With no Virtual element all three flags are false. When it is present,
                    // Status and Fixed are required and General defaults to "False".
                    // Convert.ToBoolean accepts the "True"/"False" text that CreateObjectNode
                    // writes.
                    if(virtualNode != null)
                    {
                        mbsRouterDevice.IsVirtual = Convert.ToBoolean(virtualNode.Attributes["Status"].Value);
                        mbsRouterDevice.IsFixed = Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);
                        mbsRouterDevice.IsGeneral = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(virtualNode, "General", "False"));
                    }
                    else
                    {
                        mbsRouterDevice.IsVirtual = false;
                        mbsRouterDevice.IsFixed = false;
                        mbsRouterDevice.IsGeneral = false;
                    }
                    this._mbsObjects.Add(mbsRouterDevice);
                }
            }
        }

        /// <summary>
        /// Writes the same elements and attribute names ParseProtocolXML reads, covering every
        /// signal in _mbsObjects, not just enabled ones. It appends to and returns the node passed
        /// in.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement protocolXMLNode = xDoc.CreateElement("RTUConfig");
            protocolXMLNode.SetAttribute("TimeInterframe", timeInterFrame.ToString());
            protocolXMLNode.SetAttribute("Baudrate", baudRate.ToString());
            protocolXMLNode.SetAttribute("DataBits", dataBits.ToString());
            protocolXMLNode.SetAttribute("Parity", parity.ToString());
            protocolXMLNode.SetAttribute("StopBits", stopBits.ToString());
            protocolXMLNode.SetAttribute("Timeout", timeout.ToString());
            node.AppendChild(protocolXMLNode);

            protocolXMLNode = xDoc.CreateElement("TCPConfig");
            protocolXMLNode.SetAttribute("Port", tcpPort.ToString());
            protocolXMLNode.SetAttribute("KeepAlive", keepAlive.ToString());
            node.AppendChild(protocolXMLNode);

            protocolXMLNode = xDoc.CreateElement("Signals");
            for (int i = 0; i < _mbsObjects.Count; i++)
            {
                var objectNode = CreateObjectNode(i, xDoc);
                protocolXMLNode.AppendChild(objectNode);
            }
            node.AppendChild(protocolXMLNode);
            return node;
        }

        /// <summary>
        /// The ID attribute repeats ConfigID, and ParseMBSObjectsXML does not read it back.
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            XmlElement objectNode = xDoc.CreateElement("Signal");
            objectNode.SetAttribute("ID", _mbsObjects[i].ConfigID.ToString());

            XmlElement idxConfigObjectNode = xDoc.CreateElement("idxConfig");
            idxConfigObjectNode.InnerText = _mbsObjects[i].ConfigID.ToString();
            objectNode.AppendChild(idxConfigObjectNode);

            idxConfigObjectNode = xDoc.CreateElement("idxExternal");
            idxConfigObjectNode.InnerText = _mbsObjects[i].ExternalID.ToString();
            objectNode.AppendChild(idxConfigObjectNode);

            idxConfigObjectNode = xDoc.CreateElement("IdxOperations");
            // Each conversion is written as "index,flag" with flag 1 when inverted, and pairs are
            // joined by ';'. For example {3,false},{5,true} gives "3,0;5,1", and an empty list
            // gives empty text.
            StringBuilder operationConversionsStr = new StringBuilder();
            for (int op = 0; op < _mbsObjects[i].OperationIDs.Count; op++)
            {
                operationConversionsStr.Append(_mbsObjects[i].OperationIDs[op].ConversionIndex.ToString());
                operationConversionsStr.Append(_mbsObjects[i].OperationIDs[op].IsInverted ? ",1" : ",0");
                if (op != _mbsObjects[i].OperationIDs.Count - 1) { operationConversionsStr.Append(";"); }
            }
            idxConfigObjectNode.InnerText = operationConversionsStr.ToString();
            objectNode.AppendChild(idxConfigObjectNode);

            idxConfigObjectNode = xDoc.CreateElement("SignalIndex");
            idxConfigObjectNode.InnerText = _mbsObjects[i].SignalIndex.ToString();
            objectNode.AppendChild(idxConfigObjectNode);

            idxConfigObjectNode = xDoc.CreateElement("SignalSpecIndex");
            idxConfigObjectNode.InnerText = _mbsObjects[i].SignalSpecIndex.ToString();
            objectNode.AppendChild(idxConfigObjectNode);

            idxConfigObjectNode = xDoc.CreateElement("IdxFilters");
            StringBuilder filterConversionsStr = new StringBuilder();
            for (int op = 0; op < _mbsObjects[i].FilterIDs.Count; op++)
            {
                filterConversionsStr.Append(_mbsObjects[i].FilterIDs[op].ConversionIndex.ToString());
                filterConversionsStr.Append(_mbsObjects[i].FilterIDs[op].IsInverted ? ",1" : ",0");
                if (op != _mbsObjects[i].FilterIDs.Count - 1) { filterConversionsStr.Append(";"); }
            }
            idxConfigObjectNode.InnerText = filterConversionsStr.ToString();
            objectNode.AppendChild(idxConfigObjectNode);

            idxConfigObjectNode = xDoc.CreateElement("Virtual");
            idxConfigObjectNode.SetAttribute("Status", _mbsObjects[i].IsVirtual.ToString());
            idxConfigObjectNode.SetAttribute("Fixed", _mbsObjects[i].IsFixed.ToString());
            idxConfigObjectNode.SetAttribute("General", _mbsObjects[i].IsGeneral.ToString());
            objectNode.AppendChild(idxConfigObjectNode);
            return objectNode;
        }

        /// <summary>
        /// Renumbers ConfigID and ExternalID to each signal's list position. For example, after the
        /// middle of three signals is removed, IDs 0 and 2 become 0 and 1.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < _mbsObjects.Count; i++)
            {
                MbsRouterObject auxMbsObject = new MbsRouterObject(this._mbsObjects[i]);
                auxMbsObject.ConfigID = (short)i;
                auxMbsObject.ExternalID = (short)i;
                this._mbsObjects[i] = auxMbsObject;
            }
        }

        /// <summary>
        /// Router rows need no per-row saving, so this does nothing.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
        }

        /// <summary>
        /// Rows are returned unchanged and isCorrect is not touched.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        /// <summary>
        /// Drops filter and operation references whose index is at or past the end of the given
        /// lists. For example, with 3 filters, references {1,4,2} keep 1 and 2. Negative indexes
        /// are not removed.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < _mbsObjects.Count; i++)
            {
                MbsRouterObject auxObject = new MbsRouterObject(this._mbsObjects[i]);
                // Iterates from the end so RemoveAt does not shift entries that have not been
                // checked yet.
                for (int j = auxObject.FilterIDs.Count; j > 0; j--)
                {

                    if (auxObject.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                        auxObject.FilterIDs.RemoveAt(j - 1);
                }
                for (int j = auxObject.OperationIDs.Count; j > 0; j--)
                {
                    if (auxObject.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                        auxObject.OperationIDs.RemoveAt(j - 1);
                }
                this._mbsObjects[i] = auxObject;
            }
        }

        /// <summary>
        /// Gives each enabled signal the index returned by JalvirixConversion.CreateConversionList,
        /// or 255 when it has neither filters nor operations. Only _enabledMbsObjects entries are
        /// replaced, so _mbsObjects keep their old ConversionID.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < _enabledMbsObjects.Count; i++)
            {
                int convID = 255;
                if (_enabledMbsObjects[i].FilterIDs.Count > 0 || _enabledMbsObjects[i].OperationIDs.Count > 0)
                {
                    convID = JalvirixConversion.CreateConversionList(_enabledMbsObjects[i].FilterIDs, _enabledMbsObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }
                MbsRouterObject auxObject = new MbsRouterObject(this._enabledMbsObjects[i]);
                // The int result is narrowed to short; CreateConversionsNode later keeps only its
                // low byte.
                auxObject.ConversionID = (short)convID;
                this._enabledMbsObjects[i] = auxObject;
            }
        }

        public override string GetTabName()
        {
            return _myTabName;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Every column allows multiple selection.
        /// </summary>
        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        public override bool GetWriteEnabled(int index)
        {
            return false;
        }

        public override bool SortByNumber(int index)
        {
            return false;
        }

        /// <summary>
        /// Every value is accepted with RowValidation.OK.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool valueCorrect = true;
            error = RowValidation.OK;
            return valueCorrect;
        }

        /// <summary>
        /// Expects text like "X:0A=12.5;..." with a hex position after the colon. That example
        /// gives position 10, id becomes the ConfigID of enabled signal 10, and value becomes 12.5.
        /// A line without '=' or ':' throws an index exception, as does a position past the enabled
        /// list.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id)
        {
            string[] splitTCP = line.Split(new char[] { '=' });
            int signalIndex = int.Parse(splitTCP[0].Split(new char[] { ':' })[1], NumberStyles.HexNumber);
            id = _enabledMbsObjects[signalIndex].ConfigID;
            // A first field of "f", or nothing after '=', is reported as the value 255.
            if (splitTCP[1].Split(';')[0] == "f" || splitTCP[1] == "") { value = 255; return; }
            string aux = splitTCP[1].Split(new char[] { ';' })[0];
            value = TypeUtils.ParseDoubleFromValueString(aux);
        }
        /// <summary>
        /// isLoadingParams is true only while the controls are filled. cb_parity's item order must
        /// follow the Parity enum numbering, since the int is used as its index.
        /// </summary>
        internal void LoadFormOptions(frmExternalMBSRouter externalForm)
        {
            externalForm.isLoadingParams = true;
            externalForm.cb_baudrate.Text = this.baudRate.ToString();
            externalForm.cb_dataBits.Text = this.dataBits.ToString();
            externalForm.cb_parity.SelectedIndex = this.parity;
            externalForm.cb_stopBits.Text = this.stopBits.ToString();
            externalForm.nb_timeInterFrame.Value = this.timeInterFrame;
            externalForm.nb_devTimeout.Value = this.timeout;
            // Maps 8N1, 8E1, 8O1 and 8N2 to data type entries 0 to 3; any other combination leaves
            // cb_dataType's selection as it was.
            if (dataBits == 8 && parity == (int)System.IO.Ports.Parity.None && stopBits == 1) { externalForm.cb_dataType.SelectedIndex = 0; }
            else if (dataBits == 8 && parity == (int)System.IO.Ports.Parity.Even && stopBits == 1) { externalForm.cb_dataType.SelectedIndex = 1; }
            else if (dataBits == 8 && parity == (int)System.IO.Ports.Parity.Odd && stopBits == 1) { externalForm.cb_dataType.SelectedIndex = 2; }
            else if (dataBits == 8 && parity == (int)System.IO.Ports.Parity.None && stopBits == 2) { externalForm.cb_dataType.SelectedIndex = 3; }
            externalForm.nb_tcpPort.Value = this.tcpPort;
            externalForm.nb_keepAlive.Value = this.keepAlive;
            externalForm.isLoadingParams = false;
        }
    }
}
