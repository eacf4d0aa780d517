/*
 * Exposes the IR protocol to the external-protocol grid and options form, and keeps the IR signal
 * objects, gateways, tree nodes and brand catalogue in shared lists. ParseProtocolXML reads the
 * Server and Signals sections, sets up the RCF catalogue client and fills Brands, and
 * GetXMLProtocol writes the same sections back. Rows and options are then filled from those lists
 * through PopulateRow and LoadFormOptions, so Brands is only set once parsing has run. Several
 * methods index IrObjects directly by ConfigID, so ReorderIdxConfigs and IncrementIdxConfig keep
 * ConfigID and ExternalID in step with list positions. Ask and update lines for the link are built
 * with a "1IR:" prefix, and change-of-value lines are parsed back into a ConfigID and a numeric
 * value.
 */
using QuameTix.Common_classes;
using QuameTix.Common_classes.Enums;
using QuameTix.Protocols.IR.Models;
using QuameTix.Properties;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using static QuameTix.Protocols.ExternalProtocol;

namespace QuameTix.Protocols.IR
{
    /// <summary>
    /// External - IR Class
    /// </summary>
    public class ExternalIR : ExternalProtocol
    {
        #region "Public attributes""

        #region IR Ota List
        /// <summary>
        /// Filled by ParseProtocolXML, either from the update dialog or straight from the catalogue
        /// client; passed to GenerateRow and to the options form.
        /// </summary>
        public List<IrBrand> Brands { get; set; }
        /// <summary>
        /// Read from the Server element's Hostname attribute, with a built-in default when the
        /// attribute is missing.
        /// </summary>
        public string OtaServer { get; set; }
        /// <summary>
        /// Defaults to "-"; replaced with the current short time once every catalogue step
        /// succeeds, or with the string the options form reports through its callback.
        /// </summary>
        public string ServerUpdate { get; set; }
        public int ObjectsCount { get; set; }

        public override int DebugLevel => 3;

        /// <summary>
        /// Public mirrors of the private column constants; callers add the protocol's grid offset
        /// to them, as GetVisibleColumns does.
        /// </summary>
        public int COL_INDEX => _COL_INDEX;
        public int COL_GATEWAY => _COL_GATEWAY;
        public int COL_MANUFACTURER => _COL_MANUFACTURER;
        public int COL_RCF => _COL_RCF;
        public int COL_SPECINDEX => _COL_SPECINDEX;
        public int COL_SIGINDEX => _COL_SIGINDEX;

        public List<IrObject> IrObjects { get; set; }
        public List<IsIrGateway> Gateways { get; set; }
        public List<NodeTreeView> Nodes { get; set; }
        /// <summary>
        /// Not created in the constructor, so it must be assigned before GetSortedObject runs.
        /// </summary>
        public List<IrObject> EnabledIrObjects { get; set; }
        public List<IrObject> IrObjectsForRestore { get; set; }

        public int ColumnsCount { get; set; } = 5;


        #endregion
        #endregion

        /// <summary>
        /// Returned unchanged by GetTabName and GetPrefix.
        /// </summary>
        private string _myTabName = "IR";
        private string _myPrefix = "IR";
        /// <summary>
        /// The first four constants match the order of GetExternalCols (index 0, gateway 1,
        /// manufacturer 2, RCF 3).
        /// </summary>
        private const int _COL_INDEX = 0;
        private const int _COL_GATEWAY = 1;
        private const int _COL_MANUFACTURER = 2;
        private const int _COL_RCF = 3;
        private const int _COL_SPECINDEX = 5;
        private const int _COL_SIGINDEX = 6;

        public const int MAX_STRING_LENGTH = 128;
        /// <summary>
        /// Set in the constructor only when requested, and replaced with a new instance on every
        /// GetMyForm call.
        /// </summary>
        private frmExternalIr _myForm;

        //Columns
        DataGridViewColumn ch_index;
        DataGridViewColumn ch_gateway;
        DataGridViewColumn ch_manufacturer;
        DataGridViewColumn ch_rcf;

        #region IR Ota List

        // Api interface for manage RCF catalog
        private RcfManager apiManager;

        #endregion

        /// <summary>
        /// IR protocol class
        /// </summary>
        /// <param name="initializeForm">If true form is intialized</param>
        public ExternalIR(bool initializeForm = true)
        {
            // When false, _myForm stays null until GetMyForm is called.
            if (initializeForm)
            {
                _myForm = new frmExternalIr();
            }

            // New list
            IrObjects = new List<IrObject>();
            // Gateways and Nodes start empty; Brands and EnabledIrObjects are not created here.
            Gateways = new List<IsIrGateway>();
            Nodes = new List<NodeTreeView>();

            // Initialization of IR external columns
            InitializeDataColumns();
        }

        /// <summary>
        /// Gets the the user control for IR
        /// </summary>
        /// <returns>Form</returns>
        public override Form GetMyForm()
        {
            // A fresh form is built on every call and set up as a child control that fills its
            // host, not as a top-level window.
            _myForm = new frmExternalIr()
            {
                TopLevel = false,
                AutoScroll = true,
                Dock = DockStyle.Fill
            };

            return _myForm;
        }

        /// <summary>
        /// Get all the external protocol columns that need to be shown
        /// </summary>
        /// <returns>Returns a list of DatagridViewColumn%</returns>
        public override List<DataGridViewColumn> GetExternalCols()
        {
            // List order is the grid order, and it matches the COL_ constants from 0 to 3.
            return new List<DataGridViewColumn> { 
                ch_index, 
                ch_gateway, 
                ch_manufacturer, 
                ch_rcf
            };
        }

        /// <summary>
        /// Initialize the different columns for the datatable wich appear in the
        /// external tab.
        /// </summary>
        public void InitializeDataColumns()
        {
            // Common cel
            DataGridViewCell cell = new DataGridViewTextBoxCell();

            // External index
            ch_index = new DataGridViewColumn
            {
                Name = "#",
                ReadOnly = true,
                Width = 55,
                ValueType = typeof(uint),
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = cell,
                ToolTipText = Resources.tooltip_signal
            };

            // Gateway
            ch_gateway = new DataGridViewColumn
            {
                Name = Resources.ch_gateway,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cell,
                ToolTipText = Resources.ch_gateway_tt
            };

            // IR Manufacturer
            ch_manufacturer = new DataGridViewColumn
            {
                Name = Resources.ch_manufacturer,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cell,
                ToolTipText = Resources.ch_manufacturer_tt
            };

            // IR RCF
            ch_rcf = new DataGridViewColumn
            {
                Name = Resources.ch_rcf,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cell,
                ToolTipText = Resources.ch_rcf_tt
            };

        }

        /// <summary>
        /// Creates an external protocol XBL node
        /// </summary>
        /// <param name="externalNode">Returns the generated external protocol node.</param>
        /// <param name="messageError"></param>
        /// <param name="forcedTag"></param>
        /// <returns>Returns True if OK.</returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {
                // Error message
                messageError = "";
                // No XBL node is produced for IR: callers get a null node, an empty message and a
                // true result.
                externalNode = null;

                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged, and callers see only the resource error text with
                // false.
                SessionLog.WriteError(ex);
                externalNode = null;
                messageError = Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Parse from XML file
        /// </summary>
        /// <param name="node"></param>
        /// <param name="showUpdateForm"></param>
        internal void ParseProtocolXML(XmlNode node, bool showUpdateForm)
        {
            XmlNode auxNode, serverNode;
            //Parse signals
            serverNode = node.SelectSingleNode("Server");
            // The client created below is bound to this hostname, so the default applies whenever
            // the file has no Hostname attribute.
            OtaServer  = XmlUtils.GetAttributeWithDefault(serverNode, "Hostname", "https://ota-api.example/v1/");
            ServerUpdate = XmlUtils.GetAttributeWithDefault(serverNode, "ServerUpdate", "-");

            // A new catalogue client is created on every parse and replaces any earlier one.
            apiManager = new RcfManager(OtaServer);

            // Starts true, and every failed step clears it, so ServerUpdate is stamped only when
            // all steps succeed.
            bool isUpdateOk_catalogue = true;

            if (showUpdateForm)
            {
                // The modal dialog drives the update; only an OK result counts as success, but
                // Brands is taken from the dialog whatever the result.
                using (frmUpdateOta f = new frmUpdateOta(apiManager, ""))
                {
                    f.StartPosition = FormStartPosition.CenterParent;
                    f.ShowDialog();
                    // Lets pending window messages run after the dialog closes and before its
                    // result is read.
                    Application.DoEvents();
                    isUpdateOk_catalogue = f.DialogResult == DialogResult.OK;
                    Brands = f.GetBrands();
                }
            }
            else
            {
                // Must initialize the RCF catalog and Brand catalog
                if (apiManager.InitializeRcfCatalogue() == false)
                {
                    isUpdateOk_catalogue = false;
                }
                // A false findRcfToUpdate is also treated as a failed update.
                Brands = apiManager.InitializeBrandCatalogue(out bool findRcfToUpdate, false, "");

                if (findRcfToUpdate == false)
                {
                    isUpdateOk_catalogue = false;
                }

                if (apiManager.InitializeFirmCatalogue() == false)
                {
                    isUpdateOk_catalogue = false;
                }
            }

            if (isUpdateOk_catalogue)
            {
                // Only the time of day is stored, formatted by the current culture, for example
                // "14:05".
                ServerUpdate = DateTime.Now.ToShortTimeString();
            }

            // Parse the signals
            auxNode = node.SelectSingleNode("Signals");
            // IrObjects is not cleared first, so the parsed signals are appended after any objects
            // already in the list.
            ParseIrObjectsFromXML(auxNode);
        }

        /// <summary>
        /// Parse the input object and update the internal list.
        /// </summary>
        /// <param name="auxNode">XmlNode to the signals node</param>
        private void ParseIrObjectsFromXML(XmlNode auxNode)
        {
            // A missing Signals element leaves IrObjects unchanged.
            if (auxNode == null)
                return;

            var signals = auxNode.SelectNodes("Signal");
            foreach (XmlNode signalNode in signals)
            {
                // Each Signal element becomes one IrObject, in document order.
                IrObjects.Add(new IrObject(signalNode));
            }
        }

        /// <summary>
        /// Adds all the external protocol attributes to the xml node.
        /// </summary>
        /// <param name="node">Xml node to be filled with the IR specific values</param>
        /// <param name="xDoc">Xml document to create the node</param>
        /// <returns></returns>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            // Export the server address
            var entry = xDoc.CreateElement("Server");
            // Written with the same attribute names that ParseProtocolXML reads, so saving and
            // reloading keeps both values.
            entry.SetAttribute("Hostname", OtaServer);
            entry.SetAttribute("ServerUpdate", ServerUpdate);
            node.AppendChild(entry);

            // Each object serialises itself in list order; this is the list that
            // ParseIrObjectsFromXML rebuilds on load.
            entry = xDoc.CreateElement("Signals");
            foreach (var dataEntry in IrObjects)
            {
                // Append the node to the root
                entry.AppendChild(dataEntry.ToXml(xDoc));
            }

            // Append the node to the root
            node.AppendChild(entry);

            // Returns the node to be added
            return node;
        }

        /// <summary>
        /// Derives isControl as the inverse of isStatus, so an object made through this overload is
        /// either status or control, never both.
        /// </summary>
        public void CreateIrObject(int idxConfig, int idxExternal, int gatewayIndex, bool isVirtual, bool isFixed, bool isStatus, int signalIndex, int signalSpecIndex, int conversionID = -1, bool conversionInverted = false)
        {
            CreateIrObject(idxConfig, idxExternal, gatewayIndex, isVirtual, isFixed, isStatus, !isStatus, signalIndex, signalSpecIndex, conversionID, conversionInverted);
        }

        /// <summary>
        /// Creates an IR Object with the input parameters.
        /// </summary>
        /// <param name="idxConfig">Index of the item in the configuration list.</param>
        /// <param name="idxExternal">Index of the external list.</param>
        /// <param name="gatewaIndex">Gateway Index of the external list.</param>
        /// <param name="isVirtual">True if this MAPS object is virtual.</param>
        /// <param name="isFixed">True if this MAPS object cannot be edited</param>
        /// <param name="isStatus">True if this MAPS object is status.</param>
        /// <param name="isControl">True if this MAPS object is control.</param>
        /// <param name="signalIndex">Signal index.</param>
        /// <param name="signalSpecIndex">Spec Index.</param>
        /// <param name="conversionID">Conversion ID index (-1 = no conversion).</param>
        /// <param name="conversionInverted">True for inverting.</param>
        public void CreateIrObject(int idxConfig, int idxExternal, int gatewaIndex, bool isVirtual, bool isFixed, bool isStatus, bool isControl, int signalIndex, int signalSpecIndex, int conversionID = -1, bool conversionInverted = false )
        {
            // Indices are cast to short, so values outside the short range wrap; FilterIDs starts
            // empty.
            IrObject irObject = new IrObject
            {
                ConfigID = (short)idxConfig,
                ExternalID = (short)idxExternal,
                GatewayId = gatewaIndex,
                FilterIDs = new List<ConversionId>(),
                OperationIDs = new List<ConversionId>(),
                IsVirtual = isVirtual,
                IsFixed = isFixed,
                IsStatus = isStatus,
                IsControl = isControl,
                SignalIndex = signalIndex,
                SignalSpecIndex = signalSpecIndex
            };

            // -1 means no conversion; any other value adds one OperationIDs entry that carries the
            // inversion flag.
            if (conversionID != -1)
            {
                ConversionId c = new ConversionId();
                c.ConversionIndex = (short)conversionID;
                c.IsInverted = conversionInverted;
                irObject.OperationIDs.Add(c);
            }

            // Set to 255 for every object created here, whatever conversionID is; the requested
            // conversion is recorded only in OperationIDs.
            irObject.ConversionID = 255;


            // Adds the new signalObject to the list
            IrObjects.Add(irObject);
        }

        /// <summary>
        /// Populate row with IR Info
        /// </summary>
        /// <param name="row"></param>
        /// <param name="i"></param>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            // Use the row of the object and populate it - values, combos and so on
            IrObjects[i].GenerateRow(row, Gateways, Brands);
        }

        /// <summary>
        /// Returns the row unchanged and leaves isCorrect as the caller set it.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        internal bool IsEnabledDevice(IrObject irObject)
        {
            // GatewayId -1 means no gateway; the && short-circuits, so -1 is never used to index
            // Gateways.
            if (irObject.GatewayId != -1 && Gateways[irObject.GatewayId].Enabled)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// IR rows need no saving step here.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            
        }

        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            // Only items after offset shift. With offset 2 and increment 1, the items at positions
            // 3 and later get ConfigID+1, and ExternalID is set equal to the new ConfigID.
            for (int i = offset + 1; i < IrObjects.Count; i++)
            {
                int newConfigIdx = IrObjects[i].ConfigID + increment;
                // A new IrObject built from the old one replaces the entry in the list.
                var item = new IrObject(IrObjects[i]);
                item.ConfigID = (short)newConfigIdx;
                item.ExternalID = (short)newConfigIdx;
                IrObjects[i] = item;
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
        /// Only the gateway column is reported; with offset 10 it adds 11.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(COL_GATEWAY + offset);
        }

        /// <summary>
        /// Every column allows multiselect editing.
        /// </summary>
        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Looks for the object by ConfigID among the enabled objects first, and falls back to list
        /// position, which relies on ConfigID matching the position.
        /// </summary>
        internal IrObject GetSortedObject(int objConfigID)
        {
            if (EnabledIrObjects.FindIndex(x => x.ConfigID == objConfigID) != -1)
            {
                return EnabledIrObjects.Find(x => x.ConfigID == objConfigID);
            }

            return IrObjects[objConfigID];
        }

        internal void LoadFormOptions(Form externalForm, V6CommObject mComm, IsIrGwWorkingMode workingMode)
        {
            // Throws InvalidCastException if the form is not an frmExternalIr.
            frmExternalIr frmOptions = (frmExternalIr)externalForm;
            frmOptions.SetOtaServer(OtaServer, ServerUpdate);
            frmOptions.InitializeNodes(Nodes);
            frmOptions.ApplyWorkingModeRestrictions(workingMode);
            // Gateways are loaded before UpdateGatewaysControl so that the control shows the
            // current list.
            frmOptions.InitializeGateways(Gateways);
            frmOptions.InitializeComms(mComm, null);
            frmOptions.InitializeBrands(Brands);
            frmOptions.UpdateGatewaysControl();

            // Removing before adding keeps a single handler attached when LoadFormOptions runs
            // more than once on the same form.
            frmOptions.ServerUpdateCallback -= UpdateServerUpdateDate;
            frmOptions.ServerUpdateCallback += UpdateServerUpdateDate;
        }

        private void UpdateServerUpdateDate(object sender, EventArgs e)
        {
            // The form passes the new date text as sender; a sender that is not a string throws
            // here.
            ServerUpdate = (string)sender;
        }

        /// <summary>
        /// Only the index column sorts numerically.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == _COL_INDEX)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every value in every column is accepted, with an OK result and an empty message.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool isAllowed = true;
            error = RowValidation.OK;
            return isAllowed;
        }

        /// <summary>
        /// Always reports valid parameters, with a null message.
        /// </summary>
        internal bool CheckIsIrParams(out string errorMessage)
        {
            errorMessage = null;
            return true;
        }

        internal string CreateExternalAskValueLine(int objConfigID)
        {
            // The ID is written as uppercase hex padded to eight digits; 0x1A2B gives
            // "1IR:00001A2B?".
            var index = JalvirixIr.ConstructIrExternalID(IrObjects[objConfigID]);
            var strIndex = index.ToString("X");
            strIndex = strIndex.PadLeft(8, '0');
            return "1IR:" + strIndex + "?";
        }

        internal void ReorderIdxConfigs()
        {
            // Sets ConfigID and ExternalID to each item's list position, which restores the
            // position lookup used by GetSortedObject and the line builders.
            for (int i = 0; i < IrObjects.Count; i++)
            {
                IrObject item = IrObjects[i];
                item.ConfigID = (short)i;
                item.ExternalID = (short)i;
                IrObjects[i] = item;
            }
        }

        internal string CreateExternalUpdateValueLine(string value, int objConfigID)
        {
            // An empty result means there is nothing to send, so no bare prefix is returned.
            string line = JalvirixIr.CreateSignalViewerLineNoPrefix(IrObjects[objConfigID], value);
            if (line == "")
                return "";

            return "1IR:" + line;
        }

        /// <summary>
        /// Expects "prefix:HEX=value;...". For "1IR:0000001A=21.5;x" the index 0x1A = 26 is matched
        /// with gwIndex, id becomes that object's ConfigID (or -1 when there is no match), and
        /// value becomes 21.5.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, int gwIndex, ref double value, ref int id)
        {
            // Desglosar
            string[] aux = line.Split('=');
            //IrObject
            var index = aux[0].Split(':')[1];
            // Throws on a missing ':' part or a non-hex index, because nothing catches the
            // exception here.
            int signalIndex = int.Parse(index, NumberStyles.HexNumber);
            //Find the position of the index in the list
            IrObject item = IrObjects.Find(x => (x.SignalIndex == signalIndex) && (x.GatewayId == gwIndex));

            if (item != null)
            {
                id = item.ConfigID;
            }
            else
                id = -1;

            // The "f" token is mapped to 255 instead of being parsed.
            if (aux[1].Split(';')[0] == "f")
            {
                value = 255;
                return;
            }

            var formatValue = aux[1].Split(';')[0];

            // Invariant culture is used, so the decimal separator is always '.', whatever the
            // machine locale.
            value = float.Parse(formatValue, NumberFormatInfo.InvariantInfo);
        }

        public override bool GetWriteEnabled(int index)
        {
            // Writing is enabled only for status objects.
            return IrObjects[index].IsStatus;
        }
    }
}
