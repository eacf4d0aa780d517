/*
 * Joins an ASCII internal protocol model and a BACnet client external model into one gateway
 * project. It keeps two parallel object lists, mInternal.AsciiObjects and mExternal.BacObjects,
 * where one position and one ConfigID describe one signal, so every add, insert, delete, move or
 * import changes both lists the same way. Grid rows are the internal columns, then the external
 * columns, then two conversion cells, and edits are split back to each side by column offset.
 * Before XBL generation, PreXBLActions copies the enabled pairs, orders them by ASCII string and
 * cross-links their ExternalIDs. Device events from the BACnet form add or remove one virtual
 * "Comm Error" signal per device, which shifts the ConfigIDs of the other signals.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.ASCII;
using QuameTix.Protocols.ASCII.Internal;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.External;
using QuameTix.Properties;
using SelroTor;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project for an ASCII-to-BACnet gateway that passes almost all protocol work to mInternal and
    /// mExternal. Its own job is to keep the two object lists aligned by index and ConfigID, and to
    /// merge their grid columns into a single table.
    /// </summary>
    public class JalvirixProjectAsciiBacnet : IntesisProject
    {
        #region Variables

        private const string ERROR_MAXOBJECTS = "MAXOBJECTS";
        /// <summary>
        /// Communication object stored by InitializeExternalComms and later passed to the external
        /// form in LoadExternalConfigOptions. It stays null until comms have been initialized.
        /// </summary>
        private V6CommObject _mComm = null;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Both protocol models are created in the constructor. Almost every method here indexes
        /// their object lists with the same position.
        /// </summary>
        public InternalAscii mInternal { get; set; }
        public ExternalBacNet mExternal { get; set; }

        /// <summary>
        /// These events are raised by the private relay handlers further down. The relays turn
        /// protocol-level notifications into grid-refresh and save-needed notifications for the
        /// host.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler AutoEnumASCIIColMainHandler;

        public override AppId ApplicationID
        {
            get { return AppId.IBOX_ASCII_BAC; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Builds both protocol models with the same initializeForm flag and wires their
        /// notifications to the relay handlers. The external model is constructed with
        /// Internal_Protocol.MBS as it stands, and its platform is set to KTS.
        /// </summary>
        public JalvirixProjectAsciiBacnet(Internal_Protocol _internal, External_Protocol _external,
            bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            mInternal = new InternalAscii(false, initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumASCIIString += AutoEnumASCIIString;

            mExternal = new ExternalBacNet(Internal_Protocol.MBS, initializeForm);
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mExternal.Platform = PlatformGw.KTS;

            // Registers OEM code 0 in the base class list for this project type.
            OemCodes.Add(0);
        }

        public override bool HasS700ProjectAvailable
        {
            get { return true; }
        }

        #endregion Constructor

        #region Protocol parsing

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Loads internal settings from the "ASCI-INT" section of a V4 ini file, then loads the
        /// ASCII objects. Any exception is swallowed and reported as PARSE_INT_PROTOCOL with a
        /// false result. The same method also sets fixed external MS/TP values (127 masters, 10
        /// info frames, MAC 1, baud rate 0), because the V4 file does not supply them here.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName,
            out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            try
            {
                mInternal.BaudRate =
                    Convert.ToInt32(V4Utils.ExtractV4Value(true,
                        iniFile.IniReadValue("ASCI-INT", "Baudios", "")));
                mInternal.Media = Convert.ToInt32(V4Utils.ExtractV4Value(false,
                    iniFile.IniReadValue("ASCI-INT", "RS_TCP", "0")));
                // The connection type is always set to 0 and is not read from the ini. The read
                // and write command characters are fixed as well.
                mInternal.ConnectionType = 0;
                mInternal.TcpPort = Convert.ToInt32(V4Utils.ExtractV4Value(false,
                    iniFile.IniReadValue("ASCI-INT", "Port", "0")));
                mInternal.WriteCommand = "=";
                mInternal.ReadCommand = "?";

                mInternal.KeepAlive = 30;
                mExternal.MaxMasters = 127;
                mExternal.MaxInfoFrames = 10;
                mExternal.MacAddress = 1;
                mExternal.BaudRate = 0;

                // Overwrites the externalName parameter with the ini's first section name before
                // the objects are parsed. This is a by-value parameter, so the caller's variable
                // is not changed.
                externalName = iniFile.GetSectionNames()[0];
                mInternal.ParseASCIIObjectsFromV4(signalsFile, externalName);
            }
            catch
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads BACnet device settings and remote devices from the "BACNET" section, then loads
        /// the BACnet objects. The conversions output is always null. Any exception is logged and
        /// reported as PARSE_EXT_PROTOCOL.
        /// </summary>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName,
            out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            conversions = null;
            try
            {
                mExternal.DevName = iniFile.IniReadValue("BACNET", "DevName", "");
                mExternal.DevInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Device", "246"));
                // Sequential comms is on for any value other than "0". This includes a missing
                // key, which reads as "" and so turns the option on.
                mExternal.SeqComms = iniFile.IniReadValue("BACNET", "SecuencialComms", "") != "0";

                // A missing "Maquinas" key gives "", and Convert.ToInt32("") throws a
                // FormatException. The catch block then makes the whole method return false.
                var numDevices = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Maquinas", ""));
                // Ini keys are numbered from 1, while device Index values start at 0. For example,
                // i = 0 reads "M1-Nombre", "M1-IP" and so on into the device with Index 0.
                for (var i = 0; i < numDevices; i++)
                {
                    var bacDevice = JalvirixBACnet.CreateDefaultDevice(null);
                    bacDevice.Index = i;
                    // A device is enabled when the stored value contains a "1" anywhere in it, not
                    // only when it equals "1".
                    bacDevice.Enabled = iniFile.IniReadValue("BACNET", "M" + (i + 1) + "-Activada", "").Contains("1");
                    bacDevice.Name = iniFile.IniReadValue("BACNET", "M" + (i + 1) + "-Nombre", "");
                    bacDevice.RecipientInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "M" + (i + 1) +
                                                                                                 "-Device", ""));
                    bacDevice.RecipientAddressIP = iniFile.IniReadValue("BACNET", "M" + (i + 1) + "-IP", "");
                    bacDevice.RecipientAddressPort = Convert.ToInt32(
                        iniFile.IniReadValue("BACNET", "M" + (i + 1) + "-Port", ""));
                    bacDevice.ReadType =
                        JalvirixBACnet.ParseReadTypeV4(iniFile.IniReadValue("BACNET", "M" + (i + 1) + "-Lectura", ""));

                    // SendWhoIs2DirectIp is a section-wide key, but it is read again for each
                    // device. When it is "1", every imported device gets the IP-address recipient
                    // type.
                    if (iniFile.IniReadValue("BACNET", "SendWhoIs2DirectIp", "") == "1")
                        bacDevice.RecipientType = BacRecipientType.ADDRESS_IP;

                    mExternal.BacDevices.Add(bacDevice);
                }

                mExternal.ParseBACnetObjectsFromV4(signalsFile, externalName);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Exception on parse external protocol", ex);
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                return false;
            }

            return true;
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        #endregion Protocol parsing

        #region XBL

        /// <summary>
        /// Builds the enabled object lists used to generate XBL, in a fixed order. First, pair
        /// selection. Then the ASCII side is sorted and each BACnet object's ExternalID is set to
        /// its partner's sorted ASCII position. Then the BACnet lists are sorted and each ASCII
        /// object's ExternalID is set to its partner's BACnet position. Finally, device error IDs
        /// and conversions are filled in. Any exception becomes a resource error message and a
        /// false result.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                // All four enabled lists are replaced first, so nothing from an earlier run
                // remains.
                mInternal.EnabledAsciiObjects = new List<AsciiObject>();
                mExternal.EnabledBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledVirtualBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledBacDevices = new List<BACnetDevice>();

                // A pair is enabled only when the ASCII object is enabled and its BACnet object's
                // device is enabled. Both lists are read with the same index i, so BacObjects must
                // be at least as long as AsciiObjects. Copies are stored so the renumbering below
                // leaves the edited project untouched.
                for (var i = 0; i < mInternal.AsciiObjects.Count; i++)
                {
                    if (mInternal.AsciiObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                    {
                        mInternal.EnabledAsciiObjects.Add(new AsciiObject(mInternal.AsciiObjects[i]));

                        // Virtual BACnet objects (per-device error signals) go to their own list.
                        // They are left out of the BACnet sort and out of the reverse linking loop
                        // further down.
                        if (mExternal.BacObjects[i].IsVirtual)
                            mExternal.EnabledVirtualBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i]));
                        else
                            mExternal.EnabledBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i]));
                    }
                }

                // Sorting is ordinal, so "D0010" comes after "D0009" and uppercase letters come
                // before lowercase ones. Each BACnet partner then takes the ASCII object's sorted
                // position as its ExternalID. For example, with strings "D0002" and "D0001", the
                // object holding "D0001" gets position 0.
                mInternal.EnabledAsciiObjects = mInternal.EnabledAsciiObjects.OrderBy(x => x.AsciiString, StringComparer.Ordinal).ToList();
                for (var i = 0; i < mInternal.EnabledAsciiObjects.Count; i++)
                {
                    // The partner is matched by ConfigID, first among normal objects and then
                    // among virtual ones. If neither list holds a matching ConfigID, the error is
                    // logged and the method returns false without a message.
                    if (mExternal.EnabledBacObjects.Any(x => x.ConfigID == mInternal.EnabledAsciiObjects[i].ConfigID))
                        mExternal.EnabledBacObjects.Find(x => x.ConfigID == mInternal.EnabledAsciiObjects[i].ConfigID)
                            .ExternalID = i;
                    else if (mExternal.EnabledVirtualBacObjects.Any(x => x.ConfigID == mInternal.EnabledAsciiObjects[i].ConfigID))
                        mExternal.EnabledVirtualBacObjects.Find(x => x.ConfigID == mInternal.EnabledAsciiObjects[i].ConfigID)
                            .ExternalID = i;
                    else
                    {
                        SessionLog.WriteError("bacclientObject is null");
                        return false;
                    }
                }

                // Runs after the BACnet ExternalIDs are set and before the reverse link below.
                // After the sort, each position i in EnabledBacObjects becomes the ExternalID of
                // the ASCII object with the same ConfigID.
                mExternal.MountDevicesArray();
                mExternal.SortBACObjectsArray();
                for (var i = 0; i < mExternal.EnabledBacObjects.Count; i++)
                {
                    // Only non-virtual BACnet objects are visited here. ASCII objects paired with
                    // virtual signals keep the ExternalID copied from AsciiObjects.
                    var asciiObject = mInternal.EnabledAsciiObjects.Find(x =>
                        x.ConfigID == mExternal.EnabledBacObjects[i].ConfigID);
                    if (asciiObject != null)
                        asciiObject.ExternalID = (short)i;
                    else
                    {
                        SessionLog.WriteError("bacclientObject is null");
                        return false;
                    }
                }

                // Each device's error ID is taken from its virtual object's ExternalID, which is
                // the ASCII sort position set above. EnabledBacDevices was emptied at the top of
                // the method and is indexed by DeviceIndex only after MountDevicesArray has run.
                foreach (var bacObject in mExternal.EnabledVirtualBacObjects)
                    mExternal.EnabledBacDevices[bacObject.DeviceIndex].ErrExternalID = bacObject.ExternalID;
                CreateConversionsTable();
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
        /// Rebuilds the active conversion and mapping tables. Internal entries are added first,
        /// then external entries, into the same ActiveConversions list. Exceptions are only logged,
        /// so PreXBLActions still reports success when this step fails.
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

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// Both checks write the same messageError. When the internal check fails, the external
        /// check is skipped and the internal message remains. When the internal check passes, the
        /// external check overwrites the message.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) &&
                mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            return false;
        }

        /// <summary>
        /// Only the fourth XBL element is used, cast to XblNode. A shorter list or a different
        /// element type throws, which is logged and returns false.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                mExternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[3]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }

            return true;
        }

        #endregion XBL

        #region Signal parsing

        /// <summary>
        /// Sets object and device limits from a license string. Known tiers map to fixed limits,
        /// any other number falls back to 100 internal and 250 external, and text that is not a
        /// number gets the 3000 limits, the same as -1. For example, "600" gives 600/600 and "abc"
        /// gives 3000/3000. The device limit is 256 in every branch.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out var license))
                switch (license)
                {
                    case -1:
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 256;
                        break;

                    // For this tier, the external object limit is set to 250 while the internal
                    // limit is 100.
                    case 100:
                        mInternal.MaxObjects = 100;
                        mExternal.maxObjects = 250;
                        mExternal.maxDevices = 256;
                        break;

                    case 250:
                        mInternal.MaxObjects = 250;
                        mExternal.maxObjects = 250;
                        mExternal.maxDevices = 256;
                        break;

                    case 600:
                        mInternal.MaxObjects = 600;
                        mExternal.maxObjects = 600;
                        mExternal.maxDevices = 256;
                        break;

                    case 1200:
                        mInternal.MaxObjects = 1200;
                        mExternal.maxObjects = 1200;
                        mExternal.maxDevices = 256;
                        break;

                    case 3000:
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 256;
                        break;

                    default:
                        mInternal.MaxObjects = 100;
                        mExternal.maxObjects = 250;
                        mExternal.maxDevices = 256;
                        break;
                }
            else
            {
                mInternal.MaxObjects = 3000;
                mExternal.maxObjects = 3000;
                mExternal.maxDevices = 256;
            }
        }

        public override int GetMaxLicense()
        {
            return 3000;
        }

        /// <summary>
        /// Counts signals with the same test PreXBLActions uses: the ASCII object is enabled and
        /// its BACnet device is enabled. Both lists are indexed together.
        /// </summary>
        public override int GetActiveSignals()
        {
            var enabled = 0;
            for (var i = 0; i < mInternal.AsciiObjects.Count; i++)
                if (mInternal.AsciiObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                    enabled++;

            return enabled;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }

        /// <summary>
        /// Returns an empty comment for the five listed tiers and "-" for any other number. Text
        /// that is not a number makes Convert.ToInt32 throw. A null string converts to 0 and so
        /// gives "-".
        /// </summary>
        internal static string GetLicenseComment(string license)
        {
            switch (Convert.ToInt32(license))
            {
                case 100:
                case 250:
                case 600:
                case 1200:
                case 3000:
                    return "";
            }

            return "-";
        }

        /// <summary>
        /// Validates an edited grid row in two slices. The internal columns are checked first and
        /// written back, then the external columns, then the cross-protocol rules in
        /// CheckThisRowSpecific. A failure on either side returns null. If the internal check
        /// passes but the external one fails, the internal values have already been copied into the
        /// original row.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            var finalDataGridViewRow = oldDataRow;

            var tempDataRow = new DataGridViewRow();
            // Cells are cloned with ReadOnly cleared, so the protocol validators can rewrite any
            // value. ReadOnly is also cleared on the original cells, and the flags are later
            // copied back from the validated clones.
            for (var i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            tempDataRow = mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
            if (!isCorrect)
                return null;

            for (var i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                finalDataGridViewRow.Cells[i].Value = tempDataRow.Cells[i].Value;
                finalDataGridViewRow.Cells[i].ReadOnly = tempDataRow.Cells[i].ReadOnly;
            }

            tempDataRow = new DataGridViewRow();
            for (var i = mInternal.GetInternalCols().Count;
                 i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count;
                 i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            // The external validator sees its own column numbering. For example, with 10 internal
            // columns, a change in grid column 12 arrives as column 2. An edit in an internal
            // column arrives as a negative index.
            tempDataRow = mExternal.CheckThisRow(tempDataRow, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);
            if (!isCorrect)
                return null;

            for (var i = mInternal.GetInternalCols().Count;
                 i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count;
                 i++)
            {
                finalDataGridViewRow.Cells[i].Value = tempDataRow.Cells[i - mInternal.GetInternalCols().Count].Value;
                finalDataGridViewRow.Cells[i].ReadOnly =
                    tempDataRow.Cells[i - mInternal.GetInternalCols().Count].ReadOnly;
            }

            finalDataGridViewRow = CheckThisRowSpecific(finalDataGridViewRow, indexChanged);

            return finalDataGridViewRow;
        }

        /// <summary>
        /// Relays use string.Empty as the sender. A host that reads the sender therefore cannot
        /// tell which protocol raised the refresh.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView(string.Empty, e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel, otherwise the cast throws
            // InvalidCastException.
            var objectModified = (CellModificationModel) sender;
            UpdateThisSignalGridView(objectModified, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave(string.Empty, e);
        }

        private void AutoEnumASCIIString(object sender, EventArgs e)
        {
            AutoEnumASCIIColMainHandler(sender, e);
        }

        /// <summary>
        /// Builds one grid row per ASCII object, placing the internal cells, then the external
        /// cells, then the two conversion cells. It also applies colors and visibility and runs the
        /// cross-protocol rules for each row. Any exception returns null rows and an error message
        /// that includes the exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            var thisRows = new List<DataGridViewRow>();
            try
            {
                for (var i = 0; i < mInternal.AsciiObjects.Count; i++)
                {
                    var row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    PopulateExtraParameters(ref row, i);

                    Color colFore;
                    // Text is drawn in the disabled color when the object's BACnet device is
                    // disabled, whatever the ASCII object's own Enabled flag is.
                    if (!mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                        colFore = JalvirixColors.FORE_CELL_DISABLED;
                    else
                        colFore = JalvirixColors.FORE_CELL_ENABLED;

                    foreach (DataGridViewCell thisCell in row.Cells)
                    {
                        // Virtual rows get the virtual background. Other rows are set to white
                        // only when the cell at index 1 converts to true; otherwise the background
                        // is left as it is.
                        if (mInternal.AsciiObjects[i].IsVirtual)
                            thisCell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                            thisCell.Style.BackColor = Color.White;

                        thisCell.Style.ForeColor = colFore;
                    }

                    thisRows.Add(row);
                    ApplyRowVisualization(row, i);

                    // Passes -1 as indexChanged and the new row's position in the list, so the
                    // rules run as a full-row pass.
                    CheckThisRowSpecific(row, -1, thisRows.Count-1);
                }
            }
            catch (Exception ex)
            {
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = thisRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Derives the ASCII columns that depend on the BACnet type, so the user cannot set them
        /// directly. Binary types become DIGITAL and all others ANALOG. Output types become WRITE,
        /// input types READ, and anything else READ_WRITE. Output checking comes first, so a type
        /// that passes both the output and input tests gets WRITE.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            var bacType = JalvirixBACnet.ParseBacType(dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].Value.ToString());
            if (JalvirixBACnet.TypeIsBinary(bacType))
            {
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].Value =
                    JalvirixAscii.ConvertADToString(
                        AsciiAdMode
                            .DIGITAL);
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].Value =
                    JalvirixAscii.ConvertADToString(AsciiAdMode.ANALOG);
            }

            if (JalvirixBACnet.TypeIsOutput(bacType))
            {
                dataGridViewRow.Cells[mInternal.COL_READWRITE].Value =
                    JalvirixAscii.GetRWStringFromIndex(AsciiReadWrite.WRITE);
            }
            else if (JalvirixBACnet.TypeIsInput(bacType))
            {
                dataGridViewRow.Cells[mInternal.COL_READWRITE].Value =
                    JalvirixAscii.GetRWStringFromIndex(AsciiReadWrite.READ);
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_READWRITE].Value =
                    JalvirixAscii.GetRWStringFromIndex(AsciiReadWrite.READ_WRITE);
            }

            // Output objects have the spontaneous flag cleared and locked. Other types unlock it
            // but keep its value.
            if (JalvirixBACnet.TypeIsOutput(bacType))
            {
                dataGridViewRow.Cells[mInternal.COL_SPONS].Value = false;
                dataGridViewRow.Cells[mInternal.COL_SPONS].ReadOnly = true;
            }
            else
                dataGridViewRow.Cells[mInternal.COL_SPONS].ReadOnly = false;
            
            // Cell 0 holds the ConfigID plus one, so 1 maps to object 0. The lookup assumes
            // position in AsciiObjects equals ConfigID.
            var indexCfg = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            // Virtual (error) rows lock their identity, type and device columns. They also lock
            // the first extra column, at index internal plus external column count, which is the
            // conversions text cell.
            if (mInternal.AsciiObjects[indexCfg].IsVirtual)
            {
                dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_READWRITE].ReadOnly = true;

                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVINDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }
            else
            {
                // Digital and read/write stay locked on normal rows too, because the type rules
                // above fill them in.
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_READWRITE].ReadOnly = true;
            }
            
            // When automatic ASCII strings are enabled, the string column is read-only.
            dataGridViewRow.Cells[mInternal.COL_ASCIISTRING].ReadOnly = mInternal.UseAutoASCIIString;
            return dataGridViewRow;
        }

        /// <summary>
        /// Adds the two conversion cells to a row: a text cell with the encoded filter and
        /// operation IDs, and a button cell that shows the enabled text or "-". Virtual rows get a
        /// read-only button.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            //First, we are initializing the conversions cell only
            var cellConv = new DataGridViewTextBoxCell { Value = "" };
            // The click handler does not trust the captured i. It finds the row again from the
            // selected cell's ConfigID, so it still targets the right object after rows have been
            // moved or re-sorted.
            var cellBut = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) =>
                {
                    var myControl = (Control) o;
                    // Expects the clicked control's grandparent to be the DataGridView. Any other
                    // parent chain makes the cast throw.
                    var myDataGridView = (DataGridView) myControl.Parent.Parent;
                    var cell = myDataGridView.SelectedCells[0];
                    i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                    // The cell to update is the column just left of the button, which is the
                    // conversions text cell that PopulateExtraParameters adds first.
                    var cellToModify = myDataGridView.Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];

                    var internalObject = new ConversionObject(mInternal.AsciiObjects[i]);
                    var externalObject = new ConversionObject(mExternal.BacObjects[i]);

                    // The dialog edits ConversionObject copies. The project objects are only
                    // replaced when SaveResults is true, so cancelling changes nothing.
                    using (var actionDialog = new frmSelectConversion(mFilters, mOperations, internalObject,
                        externalObject, Internal_Protocol.ASCII, External_Protocol.BACNET))
                    {
                        actionDialog.StartPosition = FormStartPosition.CenterParent;
                        actionDialog.ShowDialog();

                        if (actionDialog.SaveResults)
                        {
                            mInternal.AsciiObjects[i] =
                                JalvirixConversion.ReplaceConversions(mInternal.AsciiObjects[i], actionDialog.InternalObject);
                            mExternal.BacObjects[i] =
                                JalvirixConversion.ReplaceConversions(mExternal.BacObjects[i], actionDialog.ExternalObject);
                            // When all four ID lists are empty, the text cell is cleared and the
                            // button shows "-", the same display as a row that never had
                            // conversions.
                            if (actionDialog.InternalObject.FilterIDs.Count != 0
                                || actionDialog.InternalObject.OperationIDs.Count != 0
                                || actionDialog.ExternalObject.FilterIDs.Count != 0
                                || actionDialog.ExternalObject.OperationIDs.Count != 0)
                            {
                                cellToModify.Value = JalvirixConversion.CreateStringFromConversions(
                                    actionDialog.InternalObject.FilterIDs,
                                    actionDialog.InternalObject.OperationIDs,
                                    actionDialog.ExternalObject.FilterIDs,
                                    actionDialog.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                cellToModify.Value = "";
                                e.Text = "-";
                            }

                            UpdateNeedSave(string.Empty, e);
                        }
                    }
                    // The click is marked handled even when the dialog was cancelled.
                    e.Handled = true;
                }
            };

            if (mInternal.AsciiObjects[i].FilterIDs.Count != 0 || mInternal.AsciiObjects[i].OperationIDs.Count != 0 ||
                mExternal.BacObjects[i].FilterIDs.Count != 0 || mExternal.BacObjects[i].OperationIDs.Count != 0)
            {
                cellConv.Value = JalvirixConversion.CreateStringFromConversions(mInternal.AsciiObjects[i].FilterIDs,
                    mInternal.AsciiObjects[i].OperationIDs,
                    mExternal.BacObjects[i].FilterIDs, mExternal.BacObjects[i].OperationIDs);
                cellBut.Value = Properties.Resources.text_enabled;
            }
            else
            {
                cellBut.Value = "-";
            }

            row.Cells.Add(cellConv);
            row.Cells.Add(cellBut);

            if (mInternal.AsciiObjects[i].IsVirtual) cellBut.ReadOnly = true;
        }

        /// <summary>
        /// Writes an edited row back into the model. The target object is found from cell 0
        /// (ConfigID plus one), not from rowIndex. The internal slice, the external slice and the
        /// conversion string are each saved to the same indexCfg.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            var internalRow = new DataGridViewRow();
            var indexCfg = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (var i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(cell);
            }

            mInternal.SaveThisRow(internalRow, indexCfg);

            var externalRow = new DataGridViewRow();
            for (var i = mInternal.GetInternalCols().Count;
                 i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count;
                 i++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                externalRow.Cells.Add(cell);
            }

            mExternal.SaveThisRow(externalRow, indexCfg);

            SaveConversionsFromRow(oldDataRow, indexCfg);
        }

        /// <summary>
        /// The conversions text cell is second from last. Its one string is parsed four times, with
        /// the two flags choosing internal or external side and filter or operation IDs. A null
        /// cell value throws on ToString.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.AsciiObjects[indexCfg].OperationIDs =
                JalvirixConversion.ConvertStringToConversion(true, false,
                    oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.AsciiObjects[indexCfg].FilterIDs =
                JalvirixConversion.ConvertStringToConversion(true, true,
                    oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.BacObjects[indexCfg].OperationIDs =
                JalvirixConversion.ConvertStringToConversion(false, false,
                    oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.BacObjects[indexCfg].FilterIDs =
                JalvirixConversion.ConvertStringToConversion(false, true,
                    oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// Adds a signal pair. With indexRow -1 or an empty list, it appends a pair whose ConfigID
        /// is the current count and returns a filled row. For example, with 7 objects the new ones
        /// are "Obj_7" with ASCII string "D0007". Otherwise it inserts after the object at indexRow
        /// and returns an empty row.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow row;
            if (indexRow == -1 || mInternal.AsciiObjects.Count == 0)
            {
                mInternal.CreateASCIIObject(mInternal.AsciiObjects.Count, mInternal.AsciiObjects.Count,
                    "Obj_" + mInternal.AsciiObjects.Count, false,
                    "D" + mInternal.AsciiObjects.Count.ToString().PadLeft(4, '0'), AsciiReadWrite.READ, false,
                    AsciiAdMode.ANALOG, false, false, false, -1);
                mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count, -1,
                    BacnetType.AI, -1, false, false, false, false);

                row = new DataGridViewRow();
                // The two PopulateRow calls use indices from different lists. These are the same
                // index only while both lists are the same length.
                mInternal.PopulateRow(ref row, mExternal.BacObjects.Count - 1);
                mExternal.PopulateRow(ref row, mInternal.AsciiObjects.Count - 1);
                PopulateExtraParameters(ref row, mInternal.AsciiObjects.Count - 1);
            }
            else
            {
                // IncrementIdxConfig runs on both sides with the same arguments before the new
                // pair takes ConfigID ind, the ID right after the one at indexRow. Re-sorting by
                // ConfigID then places the new pair where position matches its ID.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);

                var ind = mInternal.AsciiObjects[indexRow].ConfigID + 1;
                mInternal.CreateASCIIObject(ind, ind, "Obj_" + ind, false, "D" + ind.ToString().PadLeft(4, '0'),
                    AsciiReadWrite.READ, false, AsciiAdMode.ANALOG, false, false, false, -1);
                mExternal.CreateBACnetObject(ind, ind, -1, BacnetType.AI, -1, false, false, false, false);

                mInternal.AsciiObjects = mInternal.AsciiObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();

                row = new DataGridViewRow();
            }

            return row;
        }

        /// <summary>
        /// Inserts count pairs after indexRow with consecutive ConfigIDs. For example, if the
        /// object at indexRow has ConfigID 4 and count is 3, the new IDs are 5, 6 and 7
        /// ("Obj_5"/"D0005" through "Obj_7"/"D0007"). With indexRow -1, nothing is created.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);

                var index = mInternal.AsciiObjects[indexRow].ConfigID + 1;
                for (var i = index; i < index + count; i++)
                {
                    mInternal.CreateASCIIObject(i, i, "Obj_" + i, false, "D" + i.ToString().PadLeft(4, '0'), AsciiReadWrite.READ, false,
                        AsciiAdMode.ANALOG, false, false, false, -1);
                    mExternal.CreateBACnetObject(i, i, -1, BacnetType.AI, -1, false, false, false, false);
                }

                mInternal.AsciiObjects = mInternal.AsciiObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Removes the pair at index from both lists. It then renumbers each remaining object so
        /// ConfigID and ExternalID equal its new position. For example, deleting index 2 out of 5
        /// turns former IDs 3 and 4 into 2 and 3. Each element is replaced by a renumbered copy.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.AsciiObjects.RemoveAt(index);
            mExternal.BacObjects.RemoveAt(index);
            for (var i = 0; i < mInternal.AsciiObjects.Count; i++)
            {
                var ascii = new AsciiObject(mInternal.AsciiObjects[i])
                {
                    ConfigID = (short)i,
                    ExternalID = (short)i
                };
                mInternal.AsciiObjects[i] = ascii;
            }

            for (var i = 0; i < mExternal.BacObjects.Count; i++)
            {
                var objQuery = new BACNetClientObject(mExternal.BacObjects[i])
                {
                    ConfigID = (short)i,
                    ExternalID = (short)i
                };
                mExternal.BacObjects[i] = objQuery;
            }
        }

        /// <summary>
        /// A row can be removed unless its ASCII object is marked fixed.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.AsciiObjects[index].IsFixed)
                return false;

            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.AsciiObjects[index].IsVirtual)
                return true;

            return false;
        }

        /// <summary>
        /// Returns black for rows whose device is enabled. PopulateSignalsGridView uses
        /// FORE_CELL_ENABLED for those rows instead.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.BacObjects[objectIndex])) return JalvirixColors.FORE_CELL_DISABLED;
            return Color.Black;
        }

        /// <summary>
        /// Always moves one step and reports 1. Both sides move with the same index and direction,
        /// which keeps the pairs aligned.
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

        #endregion Signal parsing

        #region Project checking

        /// <summary>
        /// Checks run in order and stop at the first failure: at least one enabled pair, BACnet
        /// parameters, license limits, then per-object checks. The final result depends on
        /// firstError still being -1, so callers must pass -1 in. A value left in it by the caller
        /// also reads as a signal error.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error,
            out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!CheckMinimumObjectsEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!mExternal.CheckBACnetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.EXTERNAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            //then we check the objects
            errorMessage = CheckObjects(ref firstError);
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }

            error = ErrorCheckProject.SIGNAL;
            return false;
        }
        
        /// <summary>
        /// Succeeds when at least one enabled ASCII object shares a ConfigID with a BACnet object
        /// whose device is enabled. With empty lists it returns false.
        /// </summary>
        private bool CheckMinimumObjectsEnabled()
        {
            var enabledObjects = mInternal.AsciiObjects.Where(x => x.Enabled).ToList();
            var enabledBacObjects = mExternal.BacObjects.Where(x => mExternal.IsEnabledDevice(x)).ToList();
            if (enabledObjects.Any(x => enabledBacObjects.Any(y => y.ConfigID == x.ConfigID)))
                return true;
            return false;
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Embeds the ASCII settings form as a child control with TopLevel off, scrolling on and
        /// fill docking. Its changes reach the model through UpdateInfoInternal.
        /// </summary>
        public override Form LoadInternalForm()
        {
            var internalForm = (frmInternalAscii)GetInternalForm();
            internalForm.UpdateInfo += UpdateInfoInternal;

            internalForm.TopLevel = false;
            internalForm.AutoScroll = true;
            internalForm.Dock = DockStyle.Fill;
            return internalForm;
        }

        /// <summary>
        /// Embeds the BACnet settings form and wires all device add, modify, remove, discovery and
        /// EDE import events to the handlers below. Two form options are turned off for this
        /// project.
        /// </summary>
        public override Form LoadExternalForm()
        {
            var externalForm = (frmExternalBacnet)GetExternalForm();
            externalForm.UpdateInfo += UpdateInfoExternal;
            externalForm.ModifyDevice += ModifyDevice;
            externalForm.CreateDevice += CreateDevice;
            externalForm.RemoveDevice += RemoveDevice;
            externalForm.ModifyDeviceUpdate += ModifyDeviceUpdate;
            externalForm.AddObjectsFromEde += AddObjectsFromEDE;
            externalForm.IntializeAllDevices += IntializeAllDevices;

            externalForm.SetEnabledRdPvSpecs(false);
            externalForm.SetMstpTiemouts(false);

            externalForm.TopLevel = false;
            externalForm.AutoScroll = true;
            externalForm.Dock = DockStyle.Fill;
            return externalForm;
        }

        /// <summary>
        /// Returns "0" when every enabled pair is valid; otherwise it returns an error message and
        /// sets firstError. The ASCII and BACnet lists are filtered with the same test, so they
        /// stay aligned by position. The BACnet filter reads AsciiObjects[x.ConfigID], which
        /// assumes position equals ConfigID.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            var asciiFinalRows = mInternal.AsciiObjects
                .Where(x => x.Enabled && IsEnabledObject(x.ConfigID)).ToList();

            var bacFinalRows = mExternal.BacObjects.Where(x =>
                mInternal.AsciiObjects[x.ConfigID].Enabled && IsEnabledObject(x.ConfigID))
                .ToList();

            foreach (var obj in asciiFinalRows)
            {
                var stringValue = obj.AsciiString;

                // Duplicate ASCII strings among enabled objects are an error, with firstError set
                // to the other duplicate's position in the filtered list. For example, if filtered
                // objects 0 and 3 share "D0001", the first outer pass finds index 3.
                var errorIndex =
                    asciiFinalRows.FindIndex(x => stringValue == x.AsciiString && x.ConfigID != obj.ConfigID);
                if (errorIndex != -1)
                {
                    firstError = errorIndex;
                    return Internal_ASCII.Resources.error_asciiStringRepeated;
                }
            }

            for (var i = 0; i < asciiFinalRows.Count; i++)
            {
                var error = mInternal.CheckProjectObjects(asciiFinalRows[i], ref firstError);
                if (error != "0")
                    return error;

                // The BACnet object with the same filtered position is checked right after its
                // ASCII partner. The first message that is not "0" is returned.
                error = mExternal.CheckProjectObjects(bacFinalRows[i], ref firstError);
                if (error != "0")
                    return error;
            }

            return "0";
        }

        /// <summary>
        /// Fills the enabled lists only so the protocol license checks can count them. ASCII copies
        /// get ExternalIDs 0, 1, 2… in order. The lists are cleared on success and stay filled when
        /// a check fails.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledAsciiObjects = new List<AsciiObject>();
            mExternal.EnabledBacObjects = new List<BACNetClientObject>();
            for (var i = 0; i < mInternal.AsciiObjects.Count; i++)
            {
                if (mInternal.AsciiObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                {
                    mInternal.EnabledAsciiObjects.Add(new AsciiObject(mInternal.AsciiObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledAsciiObjects.Count
                    });
                    mExternal.EnabledBacObjects.Add(mExternal.BacObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            mInternal.EnabledAsciiObjects.Clear();
            mExternal.EnabledBacObjects.Clear();
            errorMessage = "";
            return true;
        }

        #endregion Project checking

        #region Values

        /// <summary>
        /// Routes a change-of-value line to the protocol that owns it. Up to two trailing CR or LF
        /// characters are removed, so "…\r\n" loses both. Lines starting with "0" go to the
        /// internal parser and all others to the external one. An exception sets id and value to -1
        /// and leaves optParam and stringValue unchanged.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol,
            ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);

                if (line.StartsWith("0"))
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                else
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, ref optParam);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Grid column 1 sends the value through the internal protocol; every other column goes
        /// through the external one with the given BACnet priority, which defaults to "16".
        /// Failures are logged and return an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId,
            string priority = "16")
        {
            var line = "";
            try
            {
                if (columnIndex == 1)
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                else
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId, priority);

                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Same routing as CreateUpdateValueLine: column 1 asks the internal side and any other
        /// column asks the external side. An empty string means the line could not be built.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;
                if (columnIndex == 1)
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                else
                    line = mExternal.CreateExternalAskValueLine(objConfigID);

                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns the internal line first, then the external one. If either call throws, both are
        /// returned as empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new[]
                {
                    mInternal.CreateInternalAskValueLine(objConfigID),
                    mExternal.CreateExternalAskValueLine(objConfigID)
                };
            }
            catch (Exception ex)
            {
                var lines = new[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return lines;
            }
        }

        #endregion Values

        #region Excel

        /// <summary>
        /// Keeps only virtual (per-device error) objects and renumbers them from 0, making
        /// ExternalID equal ConfigID. It then appends the Excel rows. The kept objects are
        /// renumbered in place rather than replaced with copies.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            mInternal.AsciiObjects = mInternal.AsciiObjects.Where(x => x.IsVirtual).ToList();
            mExternal.BacObjects = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();

            var configId = 0;
            mInternal.AsciiObjects.ForEach(x =>
            {
                x.ConfigID = (short)configId++;
                x.ExternalID = (short)x.ConfigID;
            });

            configId = 0;
            mExternal.BacObjects.ForEach(x =>
            {
                x.ConfigID = (short)configId++;
                x.ExternalID = x.ConfigID;
            });

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// Imports rows one by one, with firstError holding the 1-based row number being processed.
        /// After an exception it names the failing row. After success it equals the number of rows,
        /// or stays -1 for an empty list. The grid is refreshed only when every row imports.
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                for (var i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;
                    ManageExcelRowFromDataGridView(excelRows[i]);
                }

                UpdateSignalsGridView(string.Empty, new EventArgs());
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A "-" in the BACnet instance column marks a virtual row. Virtual rows create no objects;
        /// they only update the ASCII fields of the first existing pair whose BACnet object has the
        /// same DeviceIndex. If no pair matches, the row is ignored. Normal rows are appended to
        /// both lists.
        /// </summary>
        private void ManageExcelRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            var isVirtual = false;
            var virtualIndex = -1;
            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].Value.ToString() == "-")
                isVirtual = true;

            // The BACnet object is extracted with the count taken before it is added. The ASCII
            // extraction below uses its own count, so both new objects get the same position when
            // the lists start aligned.
            var newBACObject = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount,
                mExternal.BacObjects.Count, isVirtual, false);
            if (isVirtual)
                virtualIndex = mExternal.BacObjects.FindIndex(x => x.DeviceIndex == newBACObject.DeviceIndex);
            else
                mExternal.BacObjects.Add(newBACObject);

            var newAsciiObject = mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.AsciiObjects.Count,
                isVirtual, false);
            if (isVirtual && virtualIndex > -1)
            {
                mInternal.AsciiObjects[virtualIndex].Enabled = newAsciiObject.Enabled;
                mInternal.AsciiObjects[virtualIndex].Description = newAsciiObject.Description;
                mInternal.AsciiObjects[virtualIndex].SponsEnabled = newAsciiObject.SponsEnabled;
                mInternal.AsciiObjects[virtualIndex].AsciiString = newAsciiObject.AsciiString;
                return;
            }

            if (!isVirtual)
                mInternal.AsciiObjects.Add(newAsciiObject);
        }

        /// <summary>
        /// Checks an imported row slice by slice and returns the most severe result, comparing
        /// RowValidation values with &gt;. An internal ERROR returns at once. A more severe
        /// external result replaces the internal one and its message. A conversion result is
        /// returned only if it is more severe than the external result.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            var tempDataRow = new DataGridViewRow();
            for (var i = 0; i < mInternal.ColumnsCount; i++)
            {
                var cell = (DataGridViewCell)row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                tempDataRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            var internalValidation = mInternal.CheckThisExcelRow(tempDataRow, out errorMessage);
            if (internalValidation == RowValidation.ERROR)
                return internalValidation;

            tempDataRow = new DataGridViewRow();
            for (var i = mInternal.ColumnsCount; i < mExternal.ColumnsCount + mInternal.ColumnsCount; i++)
            {
                var cell = (DataGridViewCell)row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                tempDataRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            var externalValidation = mExternal.CheckThisExcelRow(tempDataRow, out var externalMessage);
            if (externalValidation > internalValidation)
            {
                errorMessage = externalMessage;
                return externalValidation;
            }

            var conversionValidation = CheckConversionRowIntegrity(row, null);
            if (conversionValidation > externalValidation)
                return conversionValidation;

            return internalValidation;
        }

        #endregion Excel

        #region Utils

        /// <summary>
        /// Applies one settings control to the ASCII model, chosen by the control's Name. Each case
        /// compares the old and new values before assigning, so a save is requested only when
        /// something changed. Names not listed are ignored.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            var control = (Control)sender;

            var sendNeedSave = false;
            switch (control.Name)
            {
                case "rb_updateCOV":
                {
                    // This case casts sender to RadioButton, while the other cases cast the
                    // Control they already hold.
                    var control2 = (RadioButton)sender;
                    if (mInternal.DetectCOV != control2.Checked)
                        sendNeedSave = true;
                    mInternal.DetectCOV = control2.Checked;
                    break;
                }
                case "cb_ansRequired":
                {
                    var control2 = (CheckBox)control;
                    if (mInternal.AnswerRequired != control2.Checked)
                        sendNeedSave = true;
                    mInternal.AnswerRequired = control2.Checked;
                    break;
                }
                case "cb_useCustomStrings":
                {
                    var control2 = (CheckBox)control;
                    if (mInternal.CustomStrings != control2.Checked)
                        sendNeedSave = true;
                    mInternal.CustomStrings = control2.Checked;
                    break;
                }
                case "tb_readCmd":
                {
                    if (mInternal.ReadCommand != control.Text)
                        sendNeedSave = true;
                    mInternal.ReadCommand = control.Text;
                    break;
                }
                case "tb_writeCmd":
                {
                    if (mInternal.WriteCommand != control.Text)
                        sendNeedSave = true;
                    mInternal.WriteCommand = control.Text;
                    break;
                }
                case "cb_media":
                {
                    var control2 = (ComboBox)control;
                    // Media and connection type store the combo box's SelectedIndex, not its text.
                    // Baud rate, data bits and stop bits parse the displayed text as a number.
                    if (mInternal.Media != (short)control2.SelectedIndex)
                        sendNeedSave = true;
                    mInternal.Media = (short)control2.SelectedIndex;
                    break;
                }
                case "cb_conType":
                {
                    var control2 = (ComboBox)control;
                    if (mInternal.ConnectionType != (short)control2.SelectedIndex)
                        sendNeedSave = true;
                    mInternal.ConnectionType = (short)control2.SelectedIndex;
                    break;
                }
                case "cb_baudrate":
                {
                    var control2 = (ComboBox)control;
                    if (mInternal.BaudRate != Convert.ToInt32(control2.Text))
                        sendNeedSave = true;
                    mInternal.BaudRate = Convert.ToInt32(control2.Text);
                    break;
                }
                case "cb_dataBits":
                {
                    var control2 = (ComboBox)control;
                    if (mInternal.DataBits != Convert.ToInt32(control2.Text))
                        sendNeedSave = true;
                    mInternal.DataBits = Convert.ToInt32(control2.Text);
                    break;
                }
                case "cb_parity":
                {
                    var control2 = (ComboBox)control;
                    if (mInternal.Parity != control2.SelectedIndex)
                        sendNeedSave = true;
                    mInternal.Parity = control2.SelectedIndex;
                    break;
                }
                case "cb_stopBits":
                {
                    var control2 = (ComboBox)control;
                    if (mInternal.StopBits != Convert.ToInt32(control2.Text))
                        sendNeedSave = true;
                    mInternal.StopBits = Convert.ToInt32(control2.Text);
                    break;
                }
                // Sets data bits, stop bits and parity together from one preset index. Index 0
                // gives 8/1/parity 0, index 1 parity 2, index 2 parity 1, and index 3 gives
                // 8/2/parity 0. A save is always requested, even for an unchanged or unlisted
                // index.
                case "cb_dataType":
                {
                    var control2 = (ComboBox)control;
                    if (control2.SelectedIndex == 0)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 0;
                    }
                    else if (control2.SelectedIndex == 1)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 2;
                    }
                    else if (control2.SelectedIndex == 2)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 1;
                    }
                    else if (control2.SelectedIndex == 3)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 2;
                        mInternal.Parity = 0;
                    }

                    sendNeedSave = true;
                    break;
                }
                case "nb_tcpPort":
                {
                    var control2 = (NumericUpDown)control;
                    // NumericUpDown.Value is a decimal. The comparison uses it unchanged, but the
                    // stored value is cast to int, so any fraction is dropped.
                    if (mInternal.TcpPort != control2.Value)
                        sendNeedSave = true;
                    mInternal.TcpPort = (int)control2.Value;
                    break;
                }
                case "nb_keepAlive":
                {
                    var control2 = (NumericUpDown)control;
                    if (mInternal.KeepAlive != control2.Value)
                        sendNeedSave = true;
                    mInternal.KeepAlive = (int)control2.Value;
                    break;
                }
            }

            if (sendNeedSave)
                UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// The external model applies the change and decides, through the two ref flags, whether a
        /// save or a full grid refresh is needed.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            var sendNeedSave = false;
            var updateDataGridView = false;

            mExternal.UpdateInfoExternal(sender, e, ref sendNeedSave, ref updateDataGridView);
            if (sendNeedSave)
                UpdateNeedSave(sender, e);
            if (updateDataGridView)
                UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// Adds a copy of the device, then inserts its virtual error signal using the device's own
        /// Index. Args[0] controls whether save and grid refresh notifications are sent, so batch
        /// callers can hold them back.
        /// </summary>
        private void CreateDevice(object sender, EventArgs e)
        {
            var newSender = new BACnetDevice((BACnetDevice)sender);
            var arg = (bool)((MyEventArgs)e).Args[0];
            mExternal.BacDevices.Add(newSender);

            CreateDeviceVirtualSignals(newSender, newSender.Index);
            if (arg)
            {
                UpdateNeedSave(string.Empty, e);
                UpdateSignalsGridView(string.Empty, e);
            }
        }

        /// <summary>
        /// Replaces the device list with discovered devices and imports their objects. REPLACE mode
        /// clears all signals first; any other mode keeps existing signals. For each device, its
        /// old virtual signals are removed and one new error signal is inserted. Its discovered
        /// objects are then appended in BacInstance order, with the ASCII read/write mode derived
        /// from the BACnet type.
        /// </summary>
        private void IntializeAllDevices(object sender, EventArgs e)
        {
            var discoveredList = (List<BACnetDevice>)sender;
            var castE = (MyEventArgs)e;
            var objList = (List<BACNetClientObject>)castE.Args[0];
            var importMode = (BacnetDiscoverImportMode)castE.Args[1];

            mExternal.BacDevices.Clear();

            if (importMode == BacnetDiscoverImportMode.REPLACE)
            {
                mInternal.AsciiObjects.Clear();
                mExternal.BacObjects.Clear();
            }

            for (var j = 0; j < discoveredList.Count; j++)
            {
                mExternal.BacDevices.Add(discoveredList[j]);

                DeleteDeviceVirtualSignals(discoveredList[j]);
                CreateDeviceVirtualSignals(discoveredList[j], discoveredList[j].Index);

                // Objects are matched to a device by DeviceIndex against the device's Index.
                // Objects whose index matches no discovered device are not imported.
                var thisObjectsList = objList.Where(x => x.DeviceIndex == discoveredList[j].Index).OrderBy(x=> x.BacInstance).ToList();
                for (int i = 0; i < thisObjectsList.Count; i++)
                {
                    var indexNew = mInternal.AsciiObjects.Count;
                    mInternal.CreateASCIIObject(indexNew, indexNew, thisObjectsList[i].Description, true,
                        "D" + indexNew.ToString().PadLeft(4, '0'), JalvirixAscii.GetRWModeFromBACnetClient(thisObjectsList[i].Type), false,
                        AsciiAdMode.ANALOG, false, false, false, -1);
                    mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count,
                        thisObjectsList[i].DeviceIndex, thisObjectsList[i].Type, thisObjectsList[i].BacInstance, false, false, false, false);
                }
            }

            UpdateNeedSave(string.Empty, e);
            UpdateSignalsGridView(string.Empty, e);
        }


        /// <summary>
        /// Appends one pair per EDE object in instance order, using the object name as the
        /// description and "D" plus a four-digit padded index as the ASCII string. A save is
        /// requested, but no grid refresh is raised here.
        /// </summary>
        private void AddObjectsFromEDE(object sender, EventArgs e)
        {
            var objs = ((List<EdeObject>)sender).OrderBy(x=> x.Instance).ToList();
            foreach (var obj in objs)
            {
                var index = mInternal.AsciiObjects.Count;
                mInternal.CreateASCIIObject(index, index, obj.Name, true,
                    "D" + index.ToString().PadLeft(4, '0'), AsciiReadWrite.READ, false,
                    AsciiAdMode.ANALOG, false, false, false, -1, false);
                mExternal.CreateBACnetObject(index, index, obj.DeviceIndex, obj.Type, obj.Instance, false,
                    false, false, false);
            }

            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Args[0] is the device position and Args[1] says whether to notify. A position at or
        /// beyond the list end is ignored; a negative one throws.
        /// </summary>
        private void ModifyDeviceUpdate(object sender, MyEventArgs e)
        {
            var receivedValue = e;
            var thisDevice = new BACnetDevice((BACnetDevice)sender);
            var index = (int)receivedValue.Args[0];
            var res = (bool)receivedValue.Args[1];
            if (index >= mExternal.BacDevices.Count)
                return;
            mExternal.BacDevices[index] = thisDevice;
            if (res)
            {
                UpdateSignalsGridView(string.Empty, e);
                UpdateNeedSave(string.Empty, e);
            }
        }

        /// <summary>
        /// Inserts the device's single error signal just after the highest existing virtual
        /// ConfigID, or at 0 when there are none. Existing IDs from that point are shifted by one
        /// on both sides, and both lists are re-sorted by ConfigID. For example, with virtual IDs 0
        /// and 1, the new signal takes ID 2. A negative index creates nothing.
        /// </summary>
        private void CreateDeviceVirtualSignals(BACnetDevice device, int enabledIndex)
        {
            if (enabledIndex < 0)
                return;

            var deviceIndex = CalculteIdToInsertSignal(device);

            var totalNum = 1;
            mInternal.IncrementIdxConfig(deviceIndex - 1, totalNum);
            mExternal.IncrementIdxConfig(deviceIndex - 1, totalNum);
            CreateErrorSignal(device, deviceIndex);

            mInternal.AsciiObjects = mInternal.AsciiObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.BacObjects = mExternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Looks only at virtual objects, so error signals stay grouped together ahead of the
        /// signals inserted after them.
        /// </summary>
        private int CalculteIdToInsertSignal(BACnetDevice device)
        {
            var tempList = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();
            if (tempList.Count == 0)
                return 0;

            var newObject = tempList.OrderByDescending(x => x.ConfigID).First();
            return newObject.ConfigID + 1;
        }

        /// <summary>
        /// Creates the paired error signal: an ASCII object named "Comm Error" and a BACnet BI
        /// object with instance -1 on the device. Its ASCII string is the padded ID followed by the
        /// device Index. For example, ID 2 on device 1 gives "D00021". With configID -1, each side
        /// appends at its own list end.
        /// </summary>
        private void CreateErrorSignal(BACnetDevice device, int configID = -1)
        {
            int index;
            if (configID == -1)
                index = mInternal.AsciiObjects.Count;
            else
                index = configID;

            mInternal.CreateASCIIObject(index, index, "Comm Error", true,
                "D" + index.ToString().PadLeft(4, '0') + device.Index, AsciiReadWrite.READ, false,
                AsciiAdMode.ANALOG, true, true, false, -1);

            if (configID == -1)
                index = mExternal.BacObjects.Count;
            else
                index = configID;

            mExternal.CreateBACnetObject(index, index, device.Index, BacnetType.BI, -1, true, true,
                true, false);
        }

        /// <summary>
        /// Replaces the device at Args[0] with a copy of the sender and requests a save. The grid
        /// is not refreshed.
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            var castE = (MyEventArgs)e;
            var newDevice = new BACnetDevice((BACnetDevice)sender);
            var devIndex = (int)castE.Args[0];

            mExternal.BacDevices[devIndex] = newDevice;

            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Removes a device and its virtual signals, then remaps the DeviceIndex of the remaining
        /// objects. Objects on the removed device become unassigned (-1), and higher indices shift
        /// down by one. For example, removing device 1 turns 3 into 2, turns 1 into -1 and leaves 0
        /// unchanged.
        /// </summary>
        private void RemoveDevice(object sender, EventArgs e)
        {
            var newDevice = new BACnetDevice((BACnetDevice)sender);
            var arg = (bool)((MyEventArgs)e).Args[0];

            DeleteDeviceVirtualSignals(newDevice);
            mExternal.DeleteDevice(newDevice);

            for (var i = 0; i < mExternal.BacObjects.Count; i++)
            {
                var tempObject = new BACNetClientObject(mExternal.BacObjects[i]);
                if (tempObject.DeviceIndex != -1)
                {
                    if (tempObject.DeviceIndex == newDevice.Index)
                        tempObject.DeviceIndex = -1;
                    else if (tempObject.DeviceIndex > newDevice.Index)
                        tempObject.DeviceIndex--;
                }

                mExternal.BacObjects[i] = tempObject;
            }

            if (arg)
            {
                UpdateNeedSave(string.Empty, e);
                UpdateSignalsGridView(string.Empty, e);
            }
        }

        /// <summary>
        /// Deletes in descending ConfigID order, because each DeleteObject renumbers everything
        /// after the removed pair. For example, with virtual IDs 4 and 7, deleting 7 first leaves 4
        /// still at position 4.
        /// </summary>
        private void DeleteDeviceVirtualSignals(BACnetDevice newDevice, int index = -1)
        {
            if (index == -1)
                index = newDevice.Index;

            var virtualObjs = mExternal.BacObjects.Where(x => x.DeviceIndex == index && x.IsVirtual).ToList()
                .OrderByDescending(x => x.ConfigID).ToList();
            foreach (var obj in virtualObjs)
                DeleteObject(obj.ConfigID);
        }

        /// <summary>
        /// The external visible columns are offset by the internal column count, matching the
        /// merged row layout.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            var indexes = new List<int>();

            var start = 0;
            mInternal.GetVisibleColumns(indexes, start);

            start += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(indexes, start);

            return indexes;
        }

        /// <summary>
        /// Conversion column headers are added only when conversions are enabled. This matches the
        /// two cells that PopulateExtraParameters adds at the end of each row.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var addCols = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
                addCols.AddRange(JalvirixConversion.GetColumnHeaders());

            return addCols;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            var form = (frmInternalAscii)_form;
            mInternal.LoadFormOptions(form, false);
        }

        /// <summary>
        /// Passes the stored comm object, which is null until InitializeExternalComms has run.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            var form = (frmExternalBacnet)_form;
            mExternal.LoadFormOptions(form, _mComm);
        }

        #endregion Utils

        #region Comms

        /// <summary>
        /// Stores the comm object for later form loads and gives the external form the device
        /// limit. That limit is set by UpdateProjectLicense and is 256 in every branch.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal,
            DiscoveredDevice device)
        {
            var externalForm = (frmExternalBacnet)frmExternal;

            _mComm = commObject;
            externalForm.InitializeComms(_mComm);
            externalForm.InitializeLicense(mExternal.maxDevices);
        }

        #endregion Comms

        #region Signals Actions

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Hides the automatic BACnet name, BACnet instance and ASCII-string controls, and wires
        /// the ASCII string and register auto-numbering actions.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            stuControl.cb_autoASCIIString.Visible = false;
            stuControl.AutoEnumASCII += AutoEnumASCII;
            stuControl.AutoEnumRegister += AutoEnumRegister;

            return stuControl;
        }

        /// <summary>
        /// The ASCII columns start at grid column 0, so the column offset is 0. A save is requested
        /// only when the auto-numbering reports success.
        /// </summary>
        private void AutoEnumASCII(object sender, MyEventArgs e)
        {
            var castSender = (AsciiAutoEnumStruct)sender;
            var receivedValue = (DataGridViewSelectedCellCollection)e.Args[0];

            var AsciiProtocol = mInternal;

            if (!AsciiProtocol.AutoASCIIString(castSender.StartIndex, castSender.Increment, receivedValue, 0)) return;
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// BACnet columns start after the ASCII columns, so the internal column count is passed as
        /// the offset.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            var castSender = (AutoEnumStruct)sender;
            var receivedValue = (DataGridViewSelectedCellCollection)e.Args[0];

            var BacnetProtocol = mExternal;

            if (!BacnetProtocol.AutoEnumRegisters(castSender.StartIndex, castSender.Increment, receivedValue, mInternal.ColumnsCount)) return;

            UpdateNeedSave(sender, e);
        }

        #endregion Signals Actions

        #region Common Transformations

        /// <summary>
        /// Swaps the displayed IDs of two moved rows, in cell 0 and in the first external cell,
        /// which also shows the ID. Both sides of each row keep showing the same number. For
        /// example, rows showing 4 and 5 end up showing 5 and 4.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            var tempId = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            //Update Row view
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = tempId.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = tempId.ToString();
        }

        #endregion Common Transformations

        #region Automatization methods

        /// <summary>
        /// Each protocol decides for its own columns, using a local index. Columns past both
        /// slices, such as the conversion cells, always allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            var allowed = true;

            if (columnIndex < mInternal.ColumnsCount)
                allowed = mInternal.CheckColumnMultiselect(columnIndex);
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                allowed = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);

            return allowed;
        }

        /// <summary>
        /// An object counts as enabled from its BACnet device alone; the ASCII Enabled flag is not
        /// checked. objectId is used directly as a position in BacObjects.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.BacObjects[objectId])) return true;
            return false;
        }

        /// <summary>
        /// Both protocols are always asked. The external one receives columnIndex minus the
        /// internal column count, which is negative for ASCII columns. The conversion check runs
        /// only for columns after the first extra column.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;
            if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount))
                return false;

            if (columnIndex > (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count))
                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex))
                    return false;

            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) &&
                   mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        #endregion Automatization methods

        #region Model specific actions

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// Forwards the new IP and DHCP state to the BACnet side and always reports success.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            mExternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// Draws a border between rows whose BACnet objects belong to different devices. An
        /// objIndex equal to the list length returns false. Any other out-of-range index is logged
        /// and also returns false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.BacObjects.Count)
                    return false;
                if (mExternal.BacObjects[objIndex].DeviceIndex != mExternal.BacObjects[lastIndex].DeviceIndex)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged,
            ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged,
            ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Routes validation to the protocol that owns the column, using a local column index.
        /// Columns outside both slices always pass.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";

            if (colIndex < mInternal.ColumnsCount) //This is the ASCII standard part of the table
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out var _);
            if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                //BACnet specific part of the table
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out var _);

            return true;
        }

        /// <summary>
        /// With HideDisabledRows set, a row is shown only when its device is enabled and its ASCII
        /// object is enabled; otherwise every row is visible.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
                row.Visible = mExternal.IsEnabledDevice(mExternal.BacObjects[objCfgId]) && mInternal.AsciiObjects[objCfgId].Enabled;
            else
                row.Visible = true;
        }

        /// <summary>
        /// The external check runs first, and the internal one is skipped when it fails.
        /// </summary>
        public override bool CheckPropertiesV4()
        {
            return mExternal.CheckPropertiesV4() && mInternal.CheckPropertiesV4();
        }

        public override void SetValidPasswordsTest()
        {
            mExternal.Password = "admin";
        }

        #endregion Model specific actions

        #region Inteface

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

        /// <summary>
        /// Lists the two license tiers offered for selection. UpdateProjectLicense also accepts
        /// other tiers.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new[] { "600 points", "3000 points" };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new[] { "INASCBAC***vv00" };
        }

        #endregion Inteface
    }
}
