/*
 * Turns one Modbus master device and its signals into a portable template, and reads such a
 * template back. Load reads a file into fresh holders for the Modbus signals, BACnet objects and
 * KNX objects. Position i in every list describes the same signal, and the Populate and Modify
 * methods rely on that when building grid columns, rows and edits. GenerateTemplate copies one
 * project device's signals and their paired internal objects and numbers them from 0. It pulls
 * only the conversions, state tables and maps they reference into compact lists, then builds and
 * saves the XML. The internalProtocol field, set by Load or GenerateTemplate, picks which internal
 * holder the rest of the class uses.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.MB.External
{
    /// <summary>
    /// A Modbus device template: one Modbus master device with its signals, the BACnet or KNX
    /// objects paired with them, and the conversions they use. Templates are written by
    /// GenerateTemplate (*.bacmbm for BACnet, *.knxmbm for KNX) and read back by Load; a template
    /// of the other internal protocol is turned into objects of the project's protocol.
    /// </summary>
    public class ModbusTemplate
    {
        /// <summary>
        /// These ProtocolType values are written into the template and matched in
        /// ParseXMLInternalProtocol, so changing one stops files carrying the old text from
        /// loading.
        /// </summary>
        private const string BACNET_PROTOCOL_TYPE = "BACnet Server";
        private const string KNX_PROTOCOL_TYPE = "KNX";
        private const string MODBUS_PROTOCOL_TYPE = "ModBus Master";

        /// <summary>
        /// These holders are created only by Load, GenerateTemplate and SelectDeviceSignals. The
        /// list properties below read through them and throw if used before one of those has run.
        /// </summary>
        private ExternalMbm modbusProtocol;
        private InternalBacNet bacnetProtocol;
        private InternalKnx knxProtocol;
        /// <summary>
        /// Chooses the internal holder for columns, rows and edits. Load sets it to the project's
        /// protocol, or to the template's own when they differ and the project is not the other
        /// one. GenerateTemplate sets it to the protocol being exported.
        /// </summary>
        private Internal_Protocol internalProtocol;
        private Version templateVersion;
        private Version mapsVersion;
        /// <summary>
        /// Set true only at the end of a Load in which every step succeeded; any failed Load leaves
        /// it false.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Read from the optional Author attribute. It is -1 when that attribute is absent, which
        /// is also the value CreateTemplateDocument writes.
        /// </summary>
        private int authorOEM;

        public bool ImportDisabled { get; set; }
        public Version VersionTemplate { get { return templateVersion; } }
        public Version VersionMAPS { get { return mapsVersion; } }
        public int AuthorOEM { get { return authorOEM; } }
        public bool Initialized { get { return initialized; } }

        public MbmDevice MBMDevice { get; set; }
        /// <summary>
        /// Entry i pairs with BACObjects[i] or KNXObjects[i]; PopulateRowConversions and the Modify
        /// methods index both lists with the same i.
        /// </summary>
        public List<MbmObject> MBMObjects { get { return modbusProtocol.MbmObjects; } }

        //BACnet
        public List<BACNetSrvObject> BACObjects { get { return bacnetProtocol.BacObjects; } }
        public List<BinaryStatesConfigObject> BinaryStates { get { return bacnetProtocol.BinaryStateValues; } }
        public List<MultiStatesConfigObject> MultistateStates { get { return bacnetProtocol.MultiStateValues; } }
        public List<BACnetMAPState> MAPTable { get { return bacnetProtocol.MapTables; } }

        //KNX
        public List<KnxComObject> KNXObjects { get { return knxProtocol.KnxObjects; } }

        //CONVERSIONS
        public List<Conversion> Operations { get; set; }
        public List<Conversion> Filters { get; set; }

        /// <summary>
        /// Only the conversion lists exist after construction; the protocol holders are left null
        /// until Load or GenerateTemplate.
        /// </summary>
        public ModbusTemplate()
        {
            Operations = new List<Conversion>();
            Filters = new List<Conversion>();
        }

        #region LOAD TEMPLATE

        /// <summary>
        /// Loads a template file for a project whose internal protocol is internalProtocol. An
        /// encrypted file is decrypted first; otherwise it is read as XML text. A non-empty
        /// manufacturer (the one a downloaded template was listed under) replaces the device's.
        /// </summary>
        public bool Load(string filePath, Internal_Protocol internalProtocol, out ModbusTemplateError err, bool encrypted = true, string manufacturer = "")
        {
            try
            {
                // Stored before parsing because ParseXMLInternalProtocol compares it with the
                // protocol named in the file.
                this.internalProtocol = internalProtocol;
                this.initialized = false;

                // All holders are rebuilt on every load, so nothing from an earlier template stays.
                this.modbusProtocol = new ExternalMbm(internalProtocol, false);
                this.bacnetProtocol = new InternalBacNet(false);
                this.knxProtocol = new InternalKnx(false, DptSpecificSelection.COMMON);

                string xml;
                try
                {
                    if (encrypted)
                    {
                        // Encrypted templates are read as raw bytes and handed to the decryptor,
                        // while plain ones are read as text.
                        xml = TemplateCryptoMatic.decryptTemplate(System.IO.File.ReadAllBytes(filePath));
                    }
                    else
                    {
                        xml = System.IO.File.ReadAllText(filePath);
                    }
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError("Exception reading template", ex);
                    err = ModbusTemplateError.READ_FILE;
                    return false;
                }

                // A null result from the decryptor is reported as a decryption failure rather than
                // an XML error.
                if (xml == null)
                {
                    err = ModbusTemplateError.DECRYPT_TEMPLATE;
                    return false;
                }

                XmlDocument xDoc = new XmlDocument();
                try
                {
                    xDoc.LoadXml(xml);
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError("Exception loading XML", ex);
                    err = ModbusTemplateError.LOAD_XML;
                    return false;
                }

                // If the root is not Template, nTemplate is null and ParseTemplateHeader's catch
                // turns the null access into PARSE_TEMPLATE_HEADER.
                XmlNode nTemplate = xDoc.SelectSingleNode("Template");
                if (!ParseTemplateHeader(nTemplate)) { err = ModbusTemplateError.PARSE_TEMPLATE_HEADER; return false; }

                // The steps stop at the first failure, each with its own error code. The Modbus
                // part must come before the internal part because the cross-protocol conversion
                // reads MBMObjects.
                if (!ParseXMLModbusProtocol(nTemplate.SelectSingleNode("ExternalProtocol"), manufacturer)) { err = ModbusTemplateError.PARSE_XML_MODBUS; return false; }

                if (!ParseXMLInternalProtocol(nTemplate.SelectSingleNode("InternalProtocol"))) { err = ModbusTemplateError.PARSE_XML_INTERNAl; return false; }

                // The helper returns output conversions first; they become Operations, the input
                // ones Filters.
                List<Conversion> conversionsOutput;
                List<Conversion> conversionsInput;
                if (!XmlUtils.ParseConversionsFromXML(nTemplate.SelectSingleNode("Conversions"), out conversionsOutput, out conversionsInput))
                { err = ModbusTemplateError.PARSE_CONVERSIONS; return false; }

                Operations = conversionsOutput;
                Filters = conversionsInput;

                initialized = true;
                err = ModbusTemplateError.OK;
                return true;
            }
            catch (Exception ex)
            {
                // Any exception not caught inside a step, such as one from the conversions helper,
                // ends as LOAD.
                SessionLog.WriteError(ex);
                err = ModbusTemplateError.LOAD;
                return false;
            }
        }

        private bool ParseTemplateHeader(XmlNode templateNode)
        {
            try
            {
                // Version and MAPSVersion are required. A missing attribute, or text
                // System.Version cannot parse (for example "1" with no dot), fails the header.
                templateVersion = new Version(templateNode.Attributes["Version"].Value);
                mapsVersion = new Version(templateNode.Attributes["MAPSVersion"].Value);
                // A non-numeric Author makes Convert.ToInt32 throw, which also fails the header.
                authorOEM = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(templateNode, "Author", "-1"));
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Exception parsing template header", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the device and its signals. The device is placed alone in one serial node of the
        /// template's own protocol, so the signal rows can show it.
        /// </summary>
        private bool ParseXMLModbusProtocol(XmlNode xmlNode, string manufacturer)
        {
            try
            {
                if (xmlNode == null) return false;

                // Whatever index the file holds is overwritten with 0, to match the Port 0 and
                // DeviceIndex 0 given to every signal below.
                MBMDevice = new MbmDevice(xmlNode.SelectSingleNode("Device"), 0);
                MBMDevice.Index = 0;
                // The device is switched on regardless of the value stored in the file.
                MBMDevice.Enabled = true;
                if (!string.IsNullOrEmpty(manufacturer))
                {
                    MBMDevice.Manufacturer = manufacturer;
                }

                MbmRtuNode node = new MbmRtuNode();
                node.ContainedDevices.Add(MBMDevice);
                modbusProtocol.RtuNodes.Add(node);

                modbusProtocol.ParseMBMObjects(xmlNode.SelectSingleNode("Signals"));
                // Every signal is moved onto node 0 and device 0, the positions of the node and
                // device just added.
                foreach (MbmObject mbm in modbusProtocol.MbmObjects)
                {
                    mbm.Port = 0;
                    mbm.DeviceIndex = 0;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseXMLModbusProtocol: Unable to read Modbus template data. Messsage: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the internal objects. A template of the other internal protocol gets default
        /// objects of the project's protocol built from its objects and the Modbus signals.
        /// </summary>
        private bool ParseXMLInternalProtocol(XmlNode internalNode)
        {
            try
            {
                if (internalNode == null) return false;

                // A missing ProtocolType attribute throws here and ends in the catch as a parse
                // failure.
                switch (internalNode.Attributes["ProtocolType"].Value)
                {
                    case BACNET_PROTOCOL_TYPE:
                        bacnetProtocol.ParseMultiStateTables(internalNode.SelectSingleNode("MultiStateTextTables"));
                        bacnetProtocol.ParseBinaryStateTables(internalNode.SelectSingleNode("BinaryStateTextTables"));
                        bacnetProtocol.ParseMAPStateTables(internalNode.SelectSingleNode("MAPConfiguration"));
                        bacnetProtocol.ParseBACObjects(internalNode.SelectNodes("BACnetObject"));
                        // For a BACnet template in a KNX project, the BACnet objects are parsed
                        // first so KNX objects can be derived from them. internalProtocol stays
                        // KNX, so the grid shows the derived objects.
                        if (internalProtocol == Internal_Protocol.KNX)
                        {
                            return knxProtocol.CreateDefaultKNXObjects(bacnetProtocol.BacObjects, MBMObjects);
                        }
                        // For any project that is not KNX, the template is shown as BACnet,
                        // whatever value was passed to Load.
                        internalProtocol = Internal_Protocol.BACNET;
                        return true;
                    case KNX_PROTOCOL_TYPE:
                        knxProtocol.ParseKNXObjects(internalNode.SelectNodes("KNXObject"));
                        if (internalProtocol == Internal_Protocol.BACNET)
                        {
                            return bacnetProtocol.CreateDefaultBACnetObjects(knxProtocol.KnxObjects, MBMObjects);
                        }
                        // For any project that is not BACnet, the template is shown as KNX.
                        internalProtocol = Internal_Protocol.KNX;
                        return true;
                    // Any other ProtocolType, including the Modbus one, is rejected.
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseXMLInternalProtocol: Unable to read Internal Protocol template data. Messsage: " + ex.Message);
                return false;
            }
        }

        #endregion LOAD TEMPLATE

        #region POPULATE TEMPLATE

        /// <summary>
        /// Number, device, slave number and base are the same for every signal of a template and
        /// are hidden; the function, format, address and bit columns are shown.
        /// </summary>
        internal bool ExternalVisibleColumn(int index)
        {
            if (index == modbusProtocol.COL_INDEX
                || index == modbusProtocol.COL_DEVICE
                || index == modbusProtocol.COL_SLAVENUM
                || index == modbusProtocol.COL_BASE)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows the enabled box and the columns that tell the objects apart: the BACnet name,
        /// type and units, or the KNX description, DPT and flags.
        /// </summary>
        internal bool InternalVisibleColumn(int index)
        {
            // For any other internalProtocol, every internal column is hidden.
            switch (internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    return index == bacnetProtocol.COL_ENABLED
                        || index == bacnetProtocol.COL_BACNAME
                        || index == bacnetProtocol.COL_BACTYPE
                        || index == bacnetProtocol.COL_UNITS;
                case Internal_Protocol.KNX:
                    return index == knxProtocol.COL_ENABLED
                        || index == knxProtocol.COL_DESCRIPTION
                        || index == knxProtocol.COL_DPT
                        || index == knxProtocol.COL_U
                        || index == knxProtocol.COL_T
                        || index == knxProtocol.COL_RI
                        || index == knxProtocol.COL_W
                        || index == knxProtocol.COL_R;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Columns of the internal protocol, then the Modbus ones, then the conversions column.
        /// </summary>
        public bool PopulateTemplateColumns(ref List<DataGridViewColumn> _cols, out ModbusTemplateError err)
        {
            // The ref argument is replaced with a new list rather than appended to; after a
            // failure it is left empty.
            _cols = new List<DataGridViewColumn>();
            try
            {
                List<DataGridViewColumn> groupCols;
                switch (internalProtocol)
                {
                    case Internal_Protocol.BACNET:
                        groupCols = bacnetProtocol.GetInternalCols();
                        break;
                    case Internal_Protocol.KNX:
                        groupCols = knxProtocol.GetInternalCols();
                        break;
                    default:
                        groupCols = new List<DataGridViewColumn>();
                        break;
                }
                // This group order must match PopulateTemplateTable: internal cells first, then
                // Modbus cells, then the conversions marker.
                AddColumns(_cols, groupCols);
                AddColumns(_cols, modbusProtocol.GetExternalCols());
                AddColumns(_cols, GetConversionCols());
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.message_errorDataGrid, ex);
                _cols.Clear();
                err = ModbusTemplateError.POPULATE_TEMPLATE_COLUMNS;
                return false;
            }

            err = ModbusTemplateError.OK;
            return true;
        }

        private static void AddColumns(List<DataGridViewColumn> cols, List<DataGridViewColumn> groupCols)
        {
            foreach (DataGridViewColumn col in groupCols)
            {
                cols.Add(col);
                // The alignment is set on the same column objects the holders returned, after they
                // are added.
                col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomLeft;
            }
        }

        /// <summary>
        /// One row per Modbus signal: the internal object's cells, the signal's cells and the
        /// conversions marker, in the column order of PopulateTemplateColumns.
        /// </summary>
        public bool PopulateTemplateTable(ref List<DataGridViewRow> dataRows, out ModbusTemplateError err)
        {
            dataRows = new List<DataGridViewRow>();
            try
            {
                // Rows are counted from the Modbus signals. The internal list and the conversion
                // lists are read with the same i, so they need at least as many entries.
                for (int i = 0; i < modbusProtocol.MbmObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    // For a protocol other than BACnet or KNX, no internal cells are added, which
                    // matches the empty internal column group.
                    switch (internalProtocol)
                    {
                        case Internal_Protocol.BACNET:
                            bacnetProtocol.PopulateRow(ref row, i, null, false, false, "");
                            break;
                        case Internal_Protocol.KNX:
                            knxProtocol.PopulateRow(ref row, i);
                            break;
                    }
                    modbusProtocol.PopulateRow(ref row, i);
                    PopulateRowConversions(ref row, i);
                    dataRows.Add(row);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.message_errorDataGrid, ex);
                // A failure part-way through discards the rows already built, so the caller never
                // receives a partial table.
                dataRows.Clear();
                err = ModbusTemplateError.POPULATE_TEMPLATE_TABLE;
                return false;
            }

            err = ModbusTemplateError.OK;
            return true;
        }

        /// <summary>
        /// "-&gt;" when the internal object has conversions, "&lt;-" when the signal has, "-&gt; /
        /// &lt;-" for both.
        /// </summary>
        private void PopulateRowConversions(ref DataGridViewRow row, int i)
        {
            bool internalConv = false;
            switch (internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    // An object counts as having conversions if it has at least one filter id or
                    // operation id.
                    internalConv = BACObjects[i].FilterIDs.Count > 0 || BACObjects[i].OperationIDs.Count > 0;
                    break;
                case Internal_Protocol.KNX:
                    internalConv = KNXObjects[i].FilterIDs.Count > 0 || KNXObjects[i].OperationIDs.Count > 0;
                    break;
            }
            bool externalConv = MBMObjects[i].FilterIDs.Count > 0 || MBMObjects[i].OperationIDs.Count > 0;

            DataGridViewTextBoxCell txtCell = new DataGridViewTextBoxCell();
            // Example: a KNX object with one filter and a signal with none gives "->"; a signal
            // with an operation and an object with none gives "<-"; neither gives an empty cell.
            txtCell.Value = internalConv && externalConv ? "-> / <-" : internalConv ? "->" : externalConv ? "<-" : "";
            row.Cells.Add(txtCell);
        }

        private List<DataGridViewColumn> GetConversionCols()
        {
            // The column is editable, and its cell template is a plain text box cell, the same
            // kind PopulateRowConversions adds to each row.
            DataGridViewTextButtonColumn ceCol = new DataGridViewTextButtonColumn();
            ceCol.Name = Properties.Resources.column_conversions;
            ceCol.ReadOnly = false;
            ceCol.Width = 80;
            ceCol.SortMode = DataGridViewColumnSortMode.Automatic;
            ceCol.Visible = true;
            ceCol.CellTemplate = new DataGridViewTextBoxCell();
            ceCol.ToolTipText = Properties.Resources.column_conversionTooltip;
            return new List<DataGridViewColumn> { ceCol };
        }

        /// <summary>
        /// Sets the enabled state of the internal object of row i.
        /// </summary>
        internal void ModifyEnabledObjStatus(int i, bool enabled)
        {
            switch (internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    // Slot i receives a new object built from the current one with Active set; the
                    // old instance is no longer in the list.
                    BACNetSrvObject mBac = new BACNetSrvObject(BACObjects[i]);
                    mBac.Active = enabled;
                    BACObjects[i] = mBac;
                    break;
                case Internal_Protocol.KNX:
                    KnxComObject mKnx = new KnxComObject(KNXObjects[i]);
                    mKnx.Enabled = enabled;
                    KNXObjects[i] = mKnx;
                    break;
            }
        }

        /// <summary>
        /// BACnet names are cut to 64 characters; truncated is set when one was cut and is never
        /// reset here.
        /// </summary>
        internal void ModifyNameObj(int i, ref bool truncated)
        {
            // Only BACnet names have a length limit; for KNX this method changes nothing.
            if (internalProtocol == Internal_Protocol.BACNET)
            {
                BACNetSrvObject mBac = new BACNetSrvObject(BACObjects[i]);
                if (TypeUtils.TextBiggerThanMaximum(mBac.Name, 64))
                {
                    truncated = true;
                }
                mBac.Name = TypeUtils.GetStringWithTruncate(mBac.Name, 64);
                BACObjects[i] = mBac;
            }
        }

        #endregion POPULATE TEMPLATE

        #region GENERATE TEMPLATES

        /// <summary>
        /// Exports the signals of dev with their BACnet objects, and the conversions, state tables
        /// and maps they use, renumbered into compact lists. Returns false if anything throws or
        /// the file is not saved.
        /// </summary>
        internal bool GenerateTemplate(MbmDevice dev, List<BACNetSrvObject> _bacObjects, List<MbmObject> _mbmObjects, List<Conversion> mFilters, List<Conversion> mOperations, List<BinaryStatesConfigObject> binaryStates, List<MultiStatesConfigObject> multiStates, List<BACnetMAPState> mapTable)
        {
            try
            {
                // The protocol and a fresh BACnet holder are set before SelectDeviceSignals, which
                // builds the Modbus holder for this protocol.
                internalProtocol = Internal_Protocol.BACNET;
                bacnetProtocol = new InternalBacNet(false);
                List<MbmObject> mObjs;
                // The same project positions index _bacObjects, which assumes the project keeps
                // object i paired with signal i.
                List<int> indexes = SelectDeviceSignals(dev, _mbmObjects, mFilters, mOperations, out mObjs);

                List<BACNetSrvObject> bObjs = new List<BACNetSrvObject>();
                foreach (int i in indexes)
                {
                    BACNetSrvObject bacObj = new BACNetSrvObject(_bacObjects[i]);
                    // Example: signals at project positions 5, 9 and 12 give objects with ConfigID
                    // and ExternalID 0, 1 and 2, the same numbers as their signals.
                    bacObj.ConfigID = (short)bObjs.Count;
                    bacObj.ExternalID = bObjs.Count;
                    // Filters and Operations already hold the signals' conversions from
                    // SelectDeviceSignals. The objects' conversions are appended after them, and
                    // an equal conversion is reused.
                    bacObj.FilterIDs = RemapConversions(_bacObjects[i].FilterIDs, mFilters, Filters);
                    bacObj.OperationIDs = RemapConversions(_bacObjects[i].OperationIDs, mOperations, Operations);
                    bObjs.Add(bacObj);
                }

                List<BinaryStatesConfigObject> bsSetup = new List<BinaryStatesConfigObject>();
                List<MultiStatesConfigObject> msSetup = new List<MultiStatesConfigObject>();
                List<BACnetMAPState> mapSetup = new List<BACnetMAPState>();

                // Example: objects using binary tables 7, 7 and 3 end with LutIndex 0, 0 and 1,
                // and bsSetup holds copies of tables 7 and 3 in that order.
                for (int i = 0; i < bObjs.Count; i++)
                {
                    int idx;
                    // A LutIndex of -1 means no state table; the others point into the compacted
                    // binary or multistate list.
                    if (bObjs[i].LutIndex != -1)
                    {
                        // An object that is neither binary nor multistate keeps its project
                        // LutIndex unchanged.
                        if (JalvirixBACnet.ObjectIsBinary(bObjs[i]))
                        {
                            if (!JalvirixBACnet.BACnetStateContained(bObjs[i].LutIndex, bsSetup, out idx))
                            {
                                BinaryStatesConfigObject state = new BinaryStatesConfigObject(binaryStates[bObjs[i].LutIndex]);
                                state.Index = bObjs[i].LutIndex;
                                bsSetup.Add(state);
                                idx = bsSetup.Count - 1;
                            }
                            BACNetSrvObject temp = new BACNetSrvObject(bObjs[i]);
                            temp.LutIndex = idx;
                            bObjs[i] = temp;
                        }
                        if (JalvirixBACnet.ObjectIsMultistate(bObjs[i]))
                        {
                            if (!JalvirixBACnet.BACnetStateContained(bObjs[i].LutIndex, msSetup, out idx))
                            {
                                MultiStatesConfigObject state = new MultiStatesConfigObject(multiStates[bObjs[i].LutIndex]);
                                state.Index = bObjs[i].LutIndex;
                                msSetup.Add(state);
                                idx = msSetup.Count - 1;
                            }
                            BACNetSrvObject temp = new BACNetSrvObject(bObjs[i]);
                            temp.LutIndex = idx;
                            bObjs[i] = temp;
                        }
                    }
                    // MapIndex -1 and 255 both mean no map.
                    if (bObjs[i].MapIndex != -1 && bObjs[i].MapIndex != 255)
                    {
                        if (!JalvirixBACnet.BACnetMAPContained(bObjs[i].MapIndex, mapSetup, out idx))
                        {
                            // mapTable is indexed by the project MapIndex, so an index past its
                            // end throws and the whole export returns false.
                            BACnetMAPState map = new BACnetMAPState(mapTable[bObjs[i].MapIndex]);
                            map.Index = bObjs[i].MapIndex;
                            mapSetup.Add(map);
                            idx = mapSetup.Count - 1;
                        }
                        BACNetSrvObject temp = new BACNetSrvObject(bObjs[i]);
                        temp.MapIndex = idx;
                        bObjs[i] = temp;
                    }
                }

                // The copies kept the project's index, by which later objects found them; they are
                // written numbered 0..n-1, the LutIndex and MapIndex the objects now hold.
                for (int i = 0; i < bsSetup.Count; i++) bsSetup[i].Index = i;
                for (int i = 0; i < msSetup.Count; i++) msSetup[i].Index = i;
                for (int i = 0; i < mapSetup.Count; i++) mapSetup[i].Index = i;
                bacnetProtocol.BacObjects = bObjs;
                // The BACnet body is passed as a lambda so the compacted tables reach
                // GenerateXMLTemplateInternal, while CreateTemplateDocument is shared with the KNX
                // export.
                XmlDocument xDoc = CreateTemplateDocument(dev, mObjs, xd => GenerateXMLTemplateInternal(bsSetup, msSetup, mapSetup, xd));
                // Returns the save result, so a cancelled dialog reports false just as an error
                // does.
                return SaveTemplate(xDoc, FileUtils.EDialogFilter.BacMbmTemplate, "Modbus BACnet Template");
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GenerateMBMTemplate. Error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Exports the signals of dev with their KNX objects and the conversions they use.
        /// </summary>
        internal bool GenerateTemplate(MbmDevice dev, List<KnxComObject> _knxObjects, List<MbmObject> _mbmObjects, List<Conversion> mFilters, List<Conversion> mOperations)
        {
            try
            {
                internalProtocol = Internal_Protocol.KNX;
                knxProtocol = new InternalKnx(false, DptSpecificSelection.COMMON);
                List<MbmObject> mObjs;
                List<int> indexes = SelectDeviceSignals(dev, _mbmObjects, mFilters, mOperations, out mObjs);

                List<KnxComObject> kObjs = new List<KnxComObject>();
                foreach (int i in indexes)
                {
                    KnxComObject knxObj = new KnxComObject(_knxObjects[i]);
                    // KNX objects take the same 0..n-1 numbering as their signals; there are no
                    // state tables or maps to compact for KNX.
                    knxObj.ConfigID = (short)kObjs.Count;
                    knxObj.ExternalID = (short)kObjs.Count;
                    knxObj.FilterIDs = RemapConversions(_knxObjects[i].FilterIDs, mFilters, Filters);
                    knxObj.OperationIDs = RemapConversions(_knxObjects[i].OperationIDs, mOperations, Operations);
                    kObjs.Add(knxObj);
                }

                knxProtocol.KnxObjects = kObjs;
                XmlDocument xDoc = CreateTemplateDocument(dev, mObjs, GenerateXMLTemplateInternalKnx);
                return SaveTemplate(xDoc, FileUtils.EDialogFilter.MbsKnxTemplate, "Modbus KNX Template");
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GenerateMBMTemplate. Error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Picks the signals of dev (same node and device index), leaving out virtual ones such
        /// as the device's communication error signal, which is made again when the template is
        /// added. They are renumbered 0..n-1 on node 0, device 0, and their conversions are
        /// gathered into Filters and Operations. Returns the project positions of the picked
        /// signals, which are also the positions of their internal objects.
        /// </summary>
        private List<int> SelectDeviceSignals(MbmDevice dev, List<MbmObject> _mbmObjects, List<Conversion> mFilters, List<Conversion> mOperations, out List<MbmObject> mObjs)
        {
            // Filters and Operations are reset, so they hold only this device's conversions in
            // first-use order: the signals' first, then those of their internal objects.
            Filters = new List<Conversion>();
            Operations = new List<Conversion>();
            modbusProtocol = new ExternalMbm(internalProtocol, false);
            mObjs = new List<MbmObject>();
            List<int> indexes = new List<int>();

            for (int i = 0; i < _mbmObjects.Count; i++)
            {
                // Port is compared with the device's NodeIndex. A device with no real signals
                // gives empty lists and a template with no signals.
                if (_mbmObjects[i].Port == dev.NodeIndex && _mbmObjects[i].DeviceIndex == dev.Index && !_mbmObjects[i].IsVirtual)
                {
                    MbmObject mbmObj = new MbmObject(_mbmObjects[i]);
                    // Example: the device's signals at project positions 4, 6 and 10 become
                    // ConfigID 0, 1 and 2, and indexes returns 4, 6 and 10.
                    mbmObj.ConfigID = (short)mObjs.Count;
                    mbmObj.ExternalID = (short)mObjs.Count;
                    mbmObj.Port = 0;
                    mbmObj.DeviceIndex = 0;
                    mbmObj.FilterIDs = RemapConversions(_mbmObjects[i].FilterIDs, mFilters, Filters);
                    mbmObj.OperationIDs = RemapConversions(_mbmObjects[i].OperationIDs, mOperations, Operations);
                    mObjs.Add(mbmObj);
                    indexes.Add(i);
                }
            }
            modbusProtocol.MbmObjects = mObjs;
            return indexes;
        }

        /// <summary>
        /// Copies ids with each conversion index pointing into target: an equal conversion already
        /// there is reused, otherwise the project's conversion is appended.
        /// </summary>
        private static List<ConversionId> RemapConversions(List<ConversionId> ids, List<Conversion> source, List<Conversion> target)
        {
            List<ConversionId> remapped = new List<ConversionId>();
            foreach (ConversionId id in ids)
            {
                int idx;
                // source is indexed by the stored ConversionIndex, so each id must point into the
                // project list passed in as source.
                if (!JalvirixConversion.ConversionContained(source[id.ConversionIndex], target, out idx))
                {
                    // Example: ids pointing at project conversions 5 and 2, with target empty,
                    // give a target of those two conversions and new indexes 0 and 1. A later id
                    // whose conversion equals one of them gets that index again.
                    target.Add(source[id.ConversionIndex]);
                    idx = target.Count - 1;
                }
                // The list passed in is not modified; a new ConversionId built from each id is
                // given the new index.
                ConversionId co = new ConversionId(id);
                co.ConversionIndex = (short)idx;
                remapped.Add(co);
            }
            return remapped;
        }

        /// <summary>
        /// Template document: the header, then the conversions, the internal protocol and the
        /// Modbus device with its signals.
        /// </summary>
        private XmlDocument CreateTemplateDocument(MbmDevice dev, List<MbmObject> mbmObjects, Func<XmlDocument, XmlElement> internalNode)
        {
            XmlDocument xDoc = new XmlDocument();
            XmlDeclaration xmldecl = xDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xDoc.AppendChild(xmldecl);

            // MAPSVersion comes from the running assembly's file version, which
            // ParseTemplateHeader reads back with System.Version.
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            XmlElement xTemplateNode = xDoc.CreateElement("Template");
            xTemplateNode.SetAttribute("Author", "-1");
            xTemplateNode.SetAttribute("Version", "1.0.0.0");
            xTemplateNode.SetAttribute("MAPSVersion", fileVersionInfo.FileVersion);
            // CreationDate uses the current culture's short date format; Load never reads it.
            xTemplateNode.SetAttribute("CreationDate", DateTime.Now.ToShortDateString());

            // By this point Filters and Operations are complete, because both callers build the
            // document only after every object has been remapped.
            xTemplateNode.AppendChild(XmlUtils.GetConversionsNode(xDoc, Filters, Operations));
            xTemplateNode.AppendChild(internalNode(xDoc));

            XmlElement xProtocolNode = xDoc.CreateElement("ExternalProtocol");
            xProtocolNode.SetAttribute("ProtocolType", MODBUS_PROTOCOL_TYPE);
            // The written device has Index 0, matching the DeviceIndex 0 of every exported signal.
            MbmDevice templateDev = new MbmDevice(dev);
            templateDev.Index = 0;
            xProtocolNode.AppendChild(templateDev.ToXML(xDoc));
            XmlElement xSignalsNode = xDoc.CreateElement("Signals");
            for (int i = 0; i < mbmObjects.Count; i++)
            {
                // Signals are written from modbusProtocol's list, which SelectDeviceSignals set to
                // these same objects; the argument only supplies the count.
                xSignalsNode.AppendChild(modbusProtocol.CreateObjectNode(i, xDoc));
            }
            xProtocolNode.AppendChild(xSignalsNode);
            xTemplateNode.AppendChild(xProtocolNode);

            xDoc.AppendChild(xTemplateNode);
            return xDoc;
        }

        private XmlElement GenerateXMLTemplateInternal(List<BinaryStatesConfigObject> binaryStates, List<MultiStatesConfigObject> multiStates, List<BACnetMAPState> mapTable, XmlDocument xDoc)
        {
            XmlElement xProtocolNode = xDoc.CreateElement("InternalProtocol");
            xProtocolNode.SetAttribute("ProtocolType", BACNET_PROTOCOL_TYPE);

            // Entry k of each table list is written as the k-th child, the position a LutIndex or
            // MapIndex of k refers to. Load finds these elements by name, so their order within
            // InternalProtocol does not matter.
            XmlElement xLUT = xDoc.CreateElement("MultiStateTextTables");
            foreach (MultiStatesConfigObject state in multiStates)
            {
                xLUT.AppendChild(bacnetProtocol.CreateMultiStateLUTNode(state, xDoc));
            }
            xProtocolNode.AppendChild(xLUT);

            xLUT = xDoc.CreateElement("BinaryStateTextTables");
            foreach (BinaryStatesConfigObject state in binaryStates)
            {
                xLUT.AppendChild(bacnetProtocol.CreateBinaryLUTNode(state, xDoc));
            }
            xProtocolNode.AppendChild(xLUT);

            xLUT = xDoc.CreateElement("MAPConfiguration");
            foreach (BACnetMAPState map in mapTable)
            {
                xLUT.AppendChild(bacnetProtocol.CreateMAPLUTNode(map, xDoc));
            }
            xProtocolNode.AppendChild(xLUT);

            // Objects are written in list order, so object k lines up with signal k in the Signals
            // element.
            for (int i = 0; i < bacnetProtocol.BacObjects.Count; i++)
            {
                xProtocolNode.AppendChild(bacnetProtocol.CreateObjectNode(i, xDoc));
            }
            return xProtocolNode;
        }

        private XmlElement GenerateXMLTemplateInternalKnx(XmlDocument xDoc)
        {
            XmlElement xProtocolNode = xDoc.CreateElement("InternalProtocol");
            xProtocolNode.SetAttribute("ProtocolType", KNX_PROTOCOL_TYPE);
            // KNX templates carry only objects, one per exported signal and in the same order.
            for (int i = 0; i < knxProtocol.KnxObjects.Count; i++)
            {
                xProtocolNode.AppendChild(knxProtocol.CreateObjectNode(i, xDoc));
            }
            return xProtocolNode;
        }

        /// <summary>
        /// Asks where to save and writes the template encrypted; no path chosen saves nothing.
        /// </summary>
        private bool SaveTemplate(XmlDocument xDoc, FileUtils.EDialogFilter filter, string title)
        {
            string path = FileUtils.SaveFileDialog("", FileUtils.GetFilter(filter), "Save file", title, true);
            // An empty or null path means the dialog was cancelled, so nothing is written.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            if (XmlUtils.SaveXMLToFile(xDoc, path, true))
            {
                SessionLog.WriteMessage("Modbus Template exported successfully", ActionKinds.Export, ActionTypes.Template);
                return true;
            }
            // A failed write is logged as a warning and returns false, the same result as a
            // cancelled dialog.
            SessionLog.WriteWarning("Modbus Template export fail", ActionTypes.Template);
            return false;
        }

        #endregion GENERATE TEMPLATES
    }
}
