/*
 * Pairs an ASCII internal protocol with a BACnet client external protocol on the RT platform,
 * keeping two parallel lists, mInternal.AsciiObjects and mExternal.BacObjects, where the objects
 * at the same position form one signal and their ConfigID is expected to equal that position. Grid
 * rows are built by joining the internal columns, the external columns and two conversion cells,
 * and edits are split back into those column ranges for each protocol to check and save. Device
 * events from the BACnet form add, remove or rebuild devices, each with one virtual error signal,
 * and then renumber ConfigIDs and device indexes to keep both lists aligned. PreXBLActions filters
 * the enabled signals, sorts them by ASCII string and cross-links the external ids of both sides.
 * License limits, V4 import, Excel import and live value lines are delegated to the two protocol
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using QuameTix.Common;
using QuameTix.JalvirixUtils;

using QuameTix.Protocols;
using QuameTix.Protocols.ASCII;
using QuameTix.Protocols.ASCII.Internal;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.External;

using QuameTix.Projects.Internal_ASCII;

namespace QuameTix.Projects
{
    public class JalvirixProjectAsciiBacnet_RT : IntesisProject
    {
        #region CONSTANTS
        private const string ERROR_MAXOBJECTS = "MAXOBJECTS";
        #endregion

        #region MEMBERS
        /// <summary>
        /// Internal half of every signal. Its AsciiObjects list must stay the same length and order
        /// as mExternal.BacObjects, because most loops here read both lists with the same index i
        /// and many lookups treat a ConfigID as a list position.
        /// </summary>
        public InternalAscii mInternal { get; set; }
        public ExternalBacNet mExternal { get; set; }

        /// <summary>
        /// Communication object stored by InitializeExternalComms and later handed to the external
        /// form by LoadExternalConfigOptions; until InitializeExternalComms has run it holds its
        /// default null.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        #endregion

        #region EVENTS
        /// <summary>
        /// These events are raised from the private handlers further down, which forward events
        /// coming from mInternal, mExternal and the two configuration forms; several of them pass
        /// an empty string as sender.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler AutoEnumASCIIColMainHandler;
        #endregion

        #region PROPERTIES
        public override AppId ApplicationID
        {
            get { return AppId.IBOX_ASCII_BAC; }
        }
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Builds both protocol objects and subscribes to their events before anything else uses
        /// them, so grid refreshes, single-cell updates, auto-enumeration and need-save notices
        /// from either side reach this project's own events.
        /// </summary>
        public JalvirixProjectAsciiBacnet_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            mInternal = new InternalAscii(false, initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumASCIIString += AutoEnumASCIIString;

            // The external object receives Internal_Protocol.MBS as its first argument. Its
            // platform is then set to RT, matching the Platform override below.
            mExternal = new ExternalBacNet(Internal_Protocol.MBS, initializeForm);
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal.UpdateNeedSave += UpdateNeedSaveProtocol;

            mExternal.Platform = PlatformGw.RT;

            OemCodes.Add(0);
        }
        #endregion

        #region FUNCTIONS
        #region BASIC
        public override bool Serie700Allowed()
        {
            return true;
        }

        public override PlatformGw Platform
        {
            get { return PlatformGw.RT; }
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Subscribed to the external form's ManageMstpTimeouts event in LoadExternalForm; it only
        /// forwards the request to mExternal.
        /// </summary>
        private void ManageMstpTimeouts(object sender, EventArgs e)
        {
            mExternal.ManageMstpTimeouts();
        }
        #endregion

        #region PARSE XML
        public override void ParseInternalProtocol(System.Xml.XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(System.Xml.XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }
        #endregion

        #region GET XML NODE
        public override System.Xml.XmlElement GetInternalXMLNode(ref System.Xml.XmlElement node, System.Xml.XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override System.Xml.XmlElement GetExternalXMLNode(ref System.Xml.XmlElement node, System.Xml.XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }
        #endregion

        #region V4 PARSE PROTOCOL
        /// <summary>
        /// Imports internal settings from a V4 ini file. Baud rate, media and TCP port come from
        /// the "ASCI-INT" section; connection type, read/write commands and keep-alive are fixed
        /// values; the MS/TP values on mExternal are also set here. It then loads the ASCII objects
        /// from the signals file.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            try
            {
                mInternal.BaudRate = Convert.ToInt32(V4Utils.ExtractV4Value(true, iniFile.IniReadValue("ASCI-INT", "Baudios", "")));
                mInternal.Media = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("ASCI-INT", "RS_TCP", "0")));
                mInternal.ConnectionType = 0;   //0 for Client, 1 for Server
                mInternal.TcpPort = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("ASCI-INT", "Port", "0")));
                mInternal.WriteCommand = "=";
                mInternal.ReadCommand = "?";
                mInternal.KeepAlive = 30;

                mExternal.MaxMasters = 127;  // MBS address Range (1-127).
                mExternal.MaxInfoFrames = 10;
                mExternal.MacAddress = 1;   //Station address MAC
                mExternal.BaudRate = 0;     // 0:auto, 1:9600,2:19200, 3:38400,4:57600, 5:76800, 6:115200

                // externalName is reassigned to the first section name of the ini file before it
                // is used for the object import. Because the parameter is neither ref nor out, the
                // caller never sees this new value.
                externalName = iniFile.GetSectionNames()[0];
                mInternal.ParseASCIIObjectsFromV4(signalsFile, externalName);
            }
            catch
            {
                // Any exception, including a failed Convert.ToInt32 or an empty section list, ends
                // here and is not logged; only the error code tells the caller which part failed.
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Imports BACnet settings and devices from the "BACNET" section of a V4 ini file, then
        /// loads BACnet objects from the signals file. The conversions output is always null here.
        /// </summary>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            conversions = null;
            try
            {
                mExternal.DevName = iniFile.IniReadValue("BACNET", "DevName", "");
                // The device instance falls back to 246 when the key is missing.
                mExternal.DevInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Device", "246"));

                // Sequential comms are switched off only by the exact value "0"; a missing key
                // reads as "" and therefore switches them on.
                mExternal.SeqComms = (iniFile.IniReadValue("BACNET", "SecuencialComms", "") != "0");

                // A missing "Maquinas" key yields "", which makes Convert.ToInt32 throw. The catch
                // below then logs the exception and returns PARSE_EXT_PROTOCOL.
                int numDevices = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Maquinas", ""));
                for (int i = 0; i < numDevices; i++)
                {
                    BACnetDevice newDevice = JalvirixBACnet.CreateDefaultDevice(null);

                    newDevice.Index = i;
                    // Device keys are numbered from 1 while Index starts at 0, so device index 0
                    // reads keys such as "M1-Nombre" and "M1-Device". The device counts as enabled
                    // whenever the value contains the character '1' anywhere.
                    newDevice.Enabled = (iniFile.IniReadValue("BACNET", "M" + (i + 1).ToString() + "-Activada", "").Contains("1"));
                    newDevice.Name = (iniFile.IniReadValue("BACNET", "M" + (i + 1).ToString() + "-Nombre", ""));
                    newDevice.RecipientInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "M" + (i + 1).ToString() + "-Device", ""));
                    newDevice.RecipientAddressIP = iniFile.IniReadValue("BACNET", "M" + (i + 1).ToString() + "-IP", "");
                    newDevice.RecipientAddressPort = Convert.ToInt32(iniFile.IniReadValue("BACNET", "M" + (i + 1).ToString() + "-Port", ""));
                    newDevice.ReadType = JalvirixBACnet.ParseReadTypeV4(iniFile.IniReadValue("BACNET", "M" + (i + 1).ToString() + "-Lectura", ""));

                    // SendWhoIs2DirectIp is a single key for the whole section, so when it is "1"
                    // every imported device gets the direct IP recipient type.
                    if (iniFile.IniReadValue("BACNET", "SendWhoIs2DirectIp", "") == "1")
                    {
                        newDevice.RecipientType = BacRecipientType.ADDRESS_IP;
                    }

                    mExternal.BacDevices.Add(newDevice);
                }

                //Cargar datos xls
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
        #endregion

        #region CREATE XBL
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }
        #endregion

        #region PRE & POST XBL
        /// <summary>
        /// Rebuilds the enabled-object lists of both protocols from scratch and links their
        /// external ids. Step by step: keep the signals that are enabled and whose device is
        /// enabled; sort the ASCII side; tell each BACnet object its ASCII position; let mExternal
        /// mount and sort its arrays; tell each ASCII object its BACnet position; then build the
        /// conversions table. Returns false with a log entry when a link cannot be found.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                //create and fuse both lists into the internal one
                mInternal.EnabledAsciiObjects = new List<AsciiObject>();
                mExternal.EnabledBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledVirtualBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledBacDevices = new List<BACnetDevice>();

                // Ascii filtering
                for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
                {
                    // The same index i is used in both lists, so this filter relies on the
                    // positions being aligned. Copies are added, so changing ExternalID below does
                    // not touch the objects shown in the grid.
                    if (mInternal.AsciiObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                    {
                        mInternal.EnabledAsciiObjects.Add(new AsciiObject(mInternal.AsciiObjects[i]));

                        // Bacnet filtering
                        if (mExternal.BacObjects[i].IsVirtual)
                        {
                            mExternal.EnabledVirtualBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i]));
                        }
                        else
                        {
                            mExternal.EnabledBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i]));
                        }
                    }
                }

                // Sort list Alphabetically
                mInternal.EnabledAsciiObjects = mInternal.EnabledAsciiObjects.OrderBy(x => x.AsciiString, StringComparer.Ordinal).ToList();

                // after sorting ascii we have to search the corresponding bacnet signal updating its ascii externalID
                for (int i = 0; i < mInternal.EnabledAsciiObjects.Count; i++)
                {
                    // The found bacnet signal hasnt got same ascii external ID than ascii one. We need it in conversions.BacnetConfigID
                    if (mExternal.EnabledBacObjects.Any(x => x.ConfigID == mInternal.EnabledAsciiObjects[i].ConfigID))
                    {
                        // After the ordinal sort, each BACnet copy with the same ConfigID takes
                        // the ASCII position as its ExternalID. Example: enabled strings "B"
                        // (ConfigID 0) and "A" (ConfigID 1) sort to A,B, so the BACnet object with
                        // ConfigID 1 gets ExternalID 0 and the one with ConfigID 0 gets 1. Ordinal
                        // order compares character codes, so "Z" sorts before "a".
                        mExternal.EnabledBacObjects.Find(x => x.ConfigID == mInternal.EnabledAsciiObjects[i].ConfigID).ExternalID = i;
                    }
                    else if (mExternal.EnabledVirtualBacObjects.Any(x => x.ConfigID == mInternal.EnabledAsciiObjects[i].ConfigID))
                    {
                        mExternal.EnabledVirtualBacObjects.Find(x => x.ConfigID == mInternal.EnabledAsciiObjects[i].ConfigID).ExternalID = i;
                    }
                    else
                    {
                        // Reached when a sorted ASCII entry has no BACnet partner in either
                        // enabled list. The method then stops before mounting devices or building
                        // conversions.
                        SessionLog.WriteError("bacclientObject is null");
                        return false;
                    }
                    
                }

                // MountDevicesArray and SortBACObjectsArray run only after the ASCII-side
                // ExternalIDs are set. The loop that follows reads the BACnet order these calls
                // produce.
                mExternal.MountDevicesArray();
                // Sort library array
                mExternal.SortBACObjectsArray();
                // Reverse link: each ASCII copy takes as its ExternalID the position of its
                // ConfigID partner in the sorted non-virtual BACnet list. Virtual BACnet objects
                // are not included here, so their ASCII partners keep the ExternalID they had
                // before.
                for (int i = 0; i < mExternal.EnabledBacObjects.Count; i++)
                {
                    AsciiObject asciiObject = mInternal.EnabledAsciiObjects.Find(x => x.ConfigID == mExternal.EnabledBacObjects[i].ConfigID);

                    if (asciiObject != null)
                    {
                        // Associate the bacnet label with the ExternalID from lib
                        asciiObject.ExternalID = (short) i;
                    }
                    else
                    {
                        SessionLog.WriteError("bacclientObject is null");
                        return false;
                    }
                }

                foreach (BACNetClientObject obj in mExternal.EnabledVirtualBacObjects)
                {
                    // Each virtual object's ExternalID, which is the sorted ASCII position set
                    // above, is stored as ErrExternalID of the enabled device at the object's
                    // DeviceIndex. This requires EnabledBacDevices to have an entry at that index
                    // by now.
                    mExternal.EnabledBacDevices[obj.DeviceIndex].ErrExternalID = obj.ExternalID;
                }

                // Runs last so that the conversions are built from the final ExternalIDs of both
                // sides.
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
        /// Builds the conversions again: internal conversions are added first, then external ones
        /// are appended to the same ActiveConversions list. Exceptions are only logged, so
        /// PreXBLActions still reports success if this step fails.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // If we reach this point, all signals have valid index for current filter and operation
                // We can now calculate the external_ids from these records
                // and convert array into lists to make it allowedValues
                ActiveConversions = new List<Conversion>();
                // ActiveMappings is reset to an empty list here; neither protocol call below
                // receives it.
                ActiveMappings = new List<RemapLut>();

                // INTERNAL
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);

                // EXTERNAL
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
        #endregion

        /// <summary>
        /// Runs the internal check first and the external check only if the internal one passes.
        /// messageError therefore comes from whichever check ran last.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // Internal checking
            if (!mInternal.CheckObjectsAfterXblActions(out messageError))
            {
                return false;
            }

            // External checking
            if (mExternal.CheckObjectsAfterXblActions(out messageError))
            {
            }
            else
            {
                return false;
            }

            return true;
        }

        // Update Project parameters from information in xbl tag
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            // Only element 3 of xblInfo is used, cast to XblNode. A shorter list or an element of
            // another type throws, and the catch turns that into a logged error and a false
            // result.
            try
            {
                //External updated values
                mExternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[3]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }

            return true;
        }

        #region PROJECT PARAMETERS
        /// <summary>
        /// Sets object and device limits from the license text. Recognised numbers set matching
        /// limits, with 256 devices in every branch. Example: "100" gives 100 internal and 250
        /// external objects; an unlisted number such as "500" gets the same values as "100"; text
        /// that is not a number gets the 3000 limits.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    // A license value of -1 gets the 3000 limits.
                    case -1:
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 256;
                        break;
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
        /// Counts signals by the same rule PreXBLActions uses to filter them (ASCII object enabled
        /// and its device enabled), so this count matches the number of enabled objects that step
        /// will build.
        /// </summary>
        public override int GetActiveSignals()
        {
            int nSignals = 0;
            for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
            {
                if (mInternal.AsciiObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                {
                    nSignals++;
                }
            }
            return nSignals;
        }

        /// <summary>
        /// Returns only the internal limit. With license 100 this is 100 even though the external
        /// limit is 250.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }

        /// <summary>
        /// Returns "" for the five listed license sizes and "-" for any other number.
        /// Convert.ToInt32 turns a null string into 0, which gives "-", and throws on other
        /// non-numeric text.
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
                default:
                    return "-";
            }
        }
        #endregion

        #region DATAGRIDVIEW

        #region SINGLE SIGNALS FUNCTION

        /// <summary>
        /// Checks an edited row in two passes. Cells 0..nInt-1 are copied into a temporary row and
        /// checked by mInternal; the results are written back. The external cells are then copied
        /// from offset nInt and checked by mExternal. Any failure returns null, and the outcome is
        /// passed to CheckThisRowSpecific. The cells are cloned, so the protocol checks work on
        /// copies and only values and ReadOnly flags reach the row.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            DataGridViewRow newRow = oldDataRow;
            DataGridViewRow tempDataRow = new DataGridViewRow();

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;

                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
                tempCell.ReadOnly = false;
            }

            tempDataRow = mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);

            if (!isCorrect) { return null; }

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                newRow.Cells[i].Value = tempDataRow.Cells[i].Value;
                newRow.Cells[i].ReadOnly = tempDataRow.Cells[i].ReadOnly;
            }

            tempDataRow = new DataGridViewRow();

            // External segment: columns nInt up to nInt+nExt-1 of the grid row become cells 0 up
            // to nExt-1 of the temporary row.
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;

                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
                tempCell.ReadOnly = false;
            }

            // The changed column is shifted into the external range. Example: with 10 internal
            // columns, a change in grid column 12 is reported as external column 2, and a change
            // in internal column 3 arrives as -7.
            tempDataRow = mExternal.CheckThisRow(tempDataRow, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);
            if (!isCorrect) { return null; }

            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                newRow.Cells[i].Value = tempDataRow.Cells[i - mInternal.GetInternalCols().Count].Value;
                newRow.Cells[i].ReadOnly = tempDataRow.Cells[i - mInternal.GetInternalCols().Count].ReadOnly;
            }

            // The type-driven rules and the read-only locks are applied after both protocol
            // checks, so they override whatever those checks set on the same cells.
            newRow = CheckThisRowSpecific(newRow, indexChanged);
            return newRow;

        }

        private void UpdateSignals(object sender, System.EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender must be a CellModificationModel; any other sender makes this cast throw.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel cellModel = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellModel, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        private void AutoEnumASCIIString(object sender, EventArgs e)
        {
            AutoEnumASCIIColMainHandler(sender, e);
        }
        #endregion

        #region POPULATING
        /// <summary>
        /// Builds one grid row per signal index. The internal cells come first, then the external
        /// cells, then the two conversion cells, so the column offsets used elsewhere hold. Style,
        /// visibility and the type rules are applied before the next row. Any exception discards
        /// all rows and returns the message text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();

            try
            {
                //Unify loop for external and internal properties
                for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
                {
                    DataGridViewRow newDataRow = new DataGridViewRow();

                    //Internal Projec
                    mInternal.PopulateRow(ref newDataRow, i);

                    //External protocol
                    mExternal.PopulateRow(ref newDataRow, i);

                    //Specific parsing
                    PopulateExtraParameters(ref newDataRow, i);

                    Color foreColor;
                    // Rows whose BACnet device is disabled get the disabled fore color on every
                    // cell.
                    if (!mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                    { foreColor = JalvirixColors.FORE_CELL_DISABLED; }
                    else
                    { foreColor = JalvirixColors.FORE_CELL_ENABLED; }

                    foreach (DataGridViewCell cell in newDataRow.Cells)
                    {
                        // Virtual signals get the virtual back color. Other rows turn white only
                        // when cell 1 converts to true; otherwise the default style is kept.
                        // Convert.ToBoolean throws on text that is not a boolean, which ends in
                        // the catch below.
                        if (mInternal.AsciiObjects[i].IsVirtual) { cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL; }
                        else { if (Convert.ToBoolean(newDataRow.Cells[1].Value)) { cell.Style.BackColor = Color.White; } }
                        cell.Style.ForeColor = foreColor;
                    }

                    dataGridViewRows.Add(newDataRow);
                    // rowIndex is passed as the last position in the list, and indexChanged is -1
                    // because no column was edited.
                    ApplyRowVisualization(newDataRow, i);
                    CheckThisRowSpecific(newDataRow, -1, dataGridViewRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                errorMessage = QuameTix.Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = dataGridViewRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Derives the ASCII columns from the BACnet type. Binary types make the signal DIGITAL,
        /// others ANALOG. Output types force WRITE, input types READ, and any other type
        /// READ_WRITE. Output types also clear and lock the spontaneous column. Virtual signals
        /// then lock their identity columns. It is called after a row check and while populating.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            //Change type combobox -> automatically parse AI / DI combinations
            BacnetType bacnetType = JalvirixBACnet.ParseBacType(dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].Value.ToString());

            //Change in AI BI column -> automatically change AD
            if (JalvirixBACnet.TypeIsBinary(bacnetType))
            {
                // For example, a binary type such as BI marks the row DIGITAL, while AI marks it
                // ANALOG.
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].Value = JalvirixAscii.ConvertADToString(AsciiAdMode.DIGITAL);
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].Value = JalvirixAscii.ConvertADToString(AsciiAdMode.ANALOG);
            }

            //change in AI AO AV BI BO BV column -> automatically change R/W column
            if (JalvirixBACnet.TypeIsOutput(bacnetType))
            {
                dataGridViewRow.Cells[mInternal.COL_READWRITE].Value = JalvirixAscii.GetRWStringFromIndex(AsciiReadWrite.WRITE);
            }
            else if (JalvirixBACnet.TypeIsInput(bacnetType))
            {
                dataGridViewRow.Cells[mInternal.COL_READWRITE].Value = JalvirixAscii.GetRWStringFromIndex(AsciiReadWrite.READ);
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_READWRITE].Value = JalvirixAscii.GetRWStringFromIndex(AsciiReadWrite.READ_WRITE);
            }

            // Spont for input objects
            if (JalvirixBACnet.TypeIsOutput(bacnetType))
            {
                dataGridViewRow.Cells[mInternal.COL_SPONS].Value = false;
                dataGridViewRow.Cells[mInternal.COL_SPONS].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_SPONS].ReadOnly = false;
            }

            //Any row specific for virtual rows
            int index = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            // Cell 0 holds the ConfigID plus one, so "1" maps to list index 0. Virtual rows lock
            // the config, description, A/D, read/write, external index, device, instance and type
            // cells, and the cell right after the external columns.
            if (mInternal.AsciiObjects[index].IsVirtual)
            {
                dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_READWRITE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVINDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
                // This offset is the first cell after the external columns, which is the
                // conversion text cell added by PopulateExtraParameters.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_READWRITE].ReadOnly = true;
            }

            // The ASCII string cell is read-only while automatic ASCII string numbering is on.
            dataGridViewRow.Cells[mInternal.COL_ASCIISTRING].ReadOnly = mInternal.UseAutoASCIIString;

            return dataGridViewRow;
        }

        /// <summary>
        /// Appends the two conversion cells: a text cell with the encoded conversions and a button
        /// cell that shows "-" or the enabled text. The button opens the conversion dialog for that
        /// row's pair of objects.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell noModifyCell = new DataGridViewTextBoxCell
            {
                Value = ""
            };

            DataGridViewTextButtonCell textButtonCell = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = delegate (Object o, TextButton.TextButtonEventArgs e)
                {
                    Control control = (Control)o;
                    // The grid is found two parents above the button control. The first selected
                    // cell is taken as the clicked cell, and cell 0 of its row gives the object
                    // index.
                    DataGridViewCell dataGridViewCell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                    int index = Convert.ToInt32(dataGridViewCell.OwningRow.Cells[0].Value) - 1;
                    // The conversion text cell sits directly to the left of the button cell, so it
                    // is found at ColumnIndex - 1.
                    DataGridViewCell relatedCell = ((DataGridView)control.Parent.Parent).Rows[dataGridViewCell.RowIndex].Cells[dataGridViewCell.ColumnIndex - 1];

                    // The dialog edits ConversionObject copies. The stored objects change only
                    // when the dialog reports SaveResults.
                    ConversionObject temporalInternal = new ConversionObject(mInternal.AsciiObjects[index]);
                    ConversionObject temporalExternal = new ConversionObject(mExternal.BacObjects[index]);

                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, temporalInternal, temporalExternal, Internal_Protocol.ASCII, External_Protocol.BACNET))
                    {
                        //Permit modify history
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();
                        if (frm.SaveResults)
                        {
                            mInternal.AsciiObjects[index] = JalvirixConversion.ReplaceConversions(mInternal.AsciiObjects[index], frm.InternalObject);
                            mExternal.BacObjects[index] = JalvirixConversion.ReplaceConversions(mExternal.BacObjects[index], frm.ExternalObject);

                            // With no filters or operations on either side, the text cell is
                            // cleared and the button shows "-"; otherwise the cell gets the
                            // encoded string.
                            if (frm.InternalObject.FilterIDs.Count == 0 && frm.InternalObject.OperationIDs.Count == 0 &&
                                frm.ExternalObject.FilterIDs.Count == 0 && frm.ExternalObject.OperationIDs.Count == 0)
                            {
                                relatedCell.Value = "";
                                e.Text = "-";
                            }
                            else
                            {
                                relatedCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs,
                                                                                                  frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            UpdateNeedSave("", e);
                        }
                    }
                    //End
                    e.Handled = true;
                }
            };

            //Load conversion strings
            if (mInternal.AsciiObjects[i].FilterIDs.Count > 0 || mInternal.AsciiObjects[i].OperationIDs.Count > 0 ||
               mExternal.BacObjects[i].FilterIDs.Count > 0 || mExternal.BacObjects[i].OperationIDs.Count > 0)
            {
                // On load, conversions on either side fill the text cell with the same encoding
                // the dialog writes, so SaveConversionsFromRow can read it back.
                noModifyCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.AsciiObjects[i].FilterIDs, mInternal.AsciiObjects[i].OperationIDs,
                                                                                   mExternal.BacObjects[i].FilterIDs, mExternal.BacObjects[i].OperationIDs);
                textButtonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                textButtonCell.Value = "-";
            }

            // The text cell is added before the button cell. This makes the text cell the
            // second-to-last cell of the row, which SaveConversionsFromRow relies on.
            row.Cells.Add(noModifyCell);
            row.Cells.Add(textButtonCell);

            if (mInternal.AsciiObjects[i].IsVirtual)
            {
                // Virtual signals cannot open the conversion dialog.
                textButtonCell.ReadOnly = true;
            }
        }
        #endregion

        #region UPDATE & PARSE ROW
        /// <summary>
        /// Save the object row after some change from row.
        /// </summary>
        /// <param name="oldDataRow"></param>
        /// <param name="rowIndex"></param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempDataRow = new DataGridViewRow();
            // The target index comes from cell 0 minus one, not from rowIndex. Example: a row
            // showing "4" saves into list index 3.
            int indexCfg = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
            }

            // Each protocol receives only its own column range, starting at 0, just as in
            // CheckThisRow.
            mInternal.SaveThisRow(tempDataRow, indexCfg);

            tempDataRow = new DataGridViewRow();

            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {

                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
            }

            mExternal.SaveThisRow(tempDataRow, indexCfg);

            // Conversions are read from the row last, after both protocols have saved their
            // columns.
            SaveConversionsFromRow(oldDataRow, indexCfg);
        }

        /// <summary>
        /// Parses the second-to-last cell, which is the conversion text cell, four times. The first
        /// flag is true for the ASCII object and false for the BACnet object; the second flag is
        /// true for filter ids and false for operation ids.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            // Save Conversion
            mInternal.AsciiObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.AsciiObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.BacObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.BacObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// With indexRow -1 or an empty list, a new pair is appended and a populated row is
        /// returned. Otherwise the pair is inserted after indexRow and an empty row is returned.
        /// New pairs default to AI, READ and ANALOG, with name "Obj_n" and ASCII string "D" plus n
        /// padded to four digits.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow newTemporalRow;

            if (indexRow == -1 || mInternal.AsciiObjects.Count == 0)
            {
                //Adds to the end
                mInternal.CreateASCIIObject(mInternal.AsciiObjects.Count, mInternal.AsciiObjects.Count, "Obj_" + mInternal.AsciiObjects.Count.ToString(),
                                       false, "D" + mInternal.AsciiObjects.Count.ToString().PadLeft(4, '0'), AsciiReadWrite.READ,
                                       false, AsciiAdMode.ANALOG, false, false, false, -1, false);

                // Appending uses the current count as the ConfigID. Example: with 5 objects the
                // new pair gets ConfigID 5, name "Obj_5" and string "D0005"; at 12345 objects
                // PadLeft adds nothing and the string is "D12345".
                mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count, -1, BacnetType.AI,
                                             -1, false, false, false, false);

                newTemporalRow = new DataGridViewRow();
                //Internal Protocol
                mInternal.PopulateRow(ref newTemporalRow, mExternal.BacObjects.Count - 1);

                //External Protocol
                mExternal.PopulateRow(ref newTemporalRow, mInternal.AsciiObjects.Count - 1);

                //ExtraParameters
                PopulateExtraParameters(ref newTemporalRow, mInternal.AsciiObjects.Count - 1);
            }
            else
            {
                // IncrementIdxConfig runs on both lists before the new ConfigID is read from the
                // row at indexRow.
                mInternal.IncrementIdxConfig(indexRow);
                mExternal.IncrementIdxConfig(indexRow);

                //Adds after row
                int cfgId = mInternal.AsciiObjects[indexRow].ConfigID + 1;

                // The new pair takes the ConfigID one past the row at indexRow.
                mInternal.CreateASCIIObject(cfgId, cfgId, "Obj_" + cfgId.ToString(),
                                        false, "D" + cfgId.ToString().PadLeft(4, '0'), AsciiReadWrite.READ,
                                        false, AsciiAdMode.ANALOG, false, false, false, -1, false);

                mExternal.CreateBACnetObject(cfgId, cfgId, -1, BacnetType.AI,
                                             -1, false, false, false, false);
                //Reorganize indexes of all components
                mInternal.AsciiObjects = mInternal.AsciiObjects.OrderBy(x => x.ConfigID).ToList();
                // Sorting both lists by ConfigID puts the new pair into position, so list position
                // and ConfigID agree again for later index-based access.
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();

                //Not needed add row
                newTemporalRow = new DataGridViewRow();
            }

            return newTemporalRow;
        }

        /// <summary>
        /// Inserts count new pairs after indexRow. With indexRow -1 nothing is created. Example: if
        /// the row at indexRow has ConfigID 4 and count is 3, pairs with ConfigIDs 5, 6 and 7 are
        /// created, then both lists are sorted by ConfigID.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            //LOCAL
            if (indexRow != -1)
            {
                //Adds after row
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);

                int cfgId = mInternal.AsciiObjects[indexRow].ConfigID + 1;

                for (int i = cfgId; i < (cfgId + count); i++)
                {
                    mInternal.CreateASCIIObject(i, i, "Obj_" + i.ToString(),
                                            false, "D" + i.ToString().PadLeft(4, '0'), AsciiReadWrite.READ,
                                            false, AsciiAdMode.ANALOG, false, false, false, -1, false);

                    mExternal.CreateBACnetObject(i, i, -1, BacnetType.AI,
                                                 -1, false, false, false, false);
                }

                //Reorganize lost component
                mInternal.AsciiObjects = mInternal.AsciiObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();

            }
        }


        /// <summary>
        /// Removes the pair at index from both lists, then replaces every remaining object with a
        /// copy whose ConfigID and ExternalID equal its new position. Example: deleting index 2 of
        /// ConfigIDs 0..4 leaves 0,1,3,4, which are renumbered 0,1,2,3.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.AsciiObjects.RemoveAt(index);
            mExternal.BacObjects.RemoveAt(index);

            // reordena los indices de pas inservibles
            for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
            {
                AsciiObject newObject = new AsciiObject(mInternal.AsciiObjects[i]);
                newObject.ConfigID = (short)i;
                newObject.ExternalID = (short)i;
                mInternal.AsciiObjects[i] = newObject;
            }

            for (int i = 0; i < mExternal.BacObjects.Count; i++)
            {
                BACNetClientObject newObject = new BACNetClientObject(mExternal.BacObjects[i]);
                newObject.ConfigID = (short)i;
                newObject.ExternalID = (short)i;
                mExternal.BacObjects[i] = newObject;
            }
        }

        public override bool IsRemovableRow(int index)
        {
            if (mInternal.AsciiObjects[index].IsFixed)
            {
                return false;
            }
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.AsciiObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Enabled rows return plain black here, while PopulateSignalsGridView uses the
        /// FORE_CELL_ENABLED color for them.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {

            if (!mExternal.IsEnabledDevice(mExternal.BacObjects[objectIndex]))
            { return JalvirixColors.FORE_CELL_DISABLED; }
            else
            { return Color.Black; }
        }
        #endregion

        #region REORDER

        /// <summary>
        /// Always moves by one position and reports one moved row. Both lists move together so
        /// their positions stay aligned.
        /// </summary>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            //in BACNET / ASCII
            MoveRowByOne(index, move);

            return 1;
        }

        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }
        #endregion
        #endregion

        #region EXPORT

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure: at least one usable
        /// signal, BACnet parameters, license limits, then per-object checks. Only the last check
        /// uses firstError.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // Check asc if bacnet is enabled, for minimum enabled rows must exists
            if (!CheckMinimumObjectsEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            // External specific check
            if (!mExternal.CheckBACnetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.EXTERNAL;
                return false;
            }

            // Common check
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // Objects checking.
            errorMessage = CheckObjects(ref firstError);
            // CheckObjects leaves firstError at -1 when every object passes; any other value marks
            // the failing entry.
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
        /// Succeeds when at least one enabled ASCII object shares its ConfigID with a BACnet object
        /// whose device is enabled.
        /// </summary>
        private bool CheckMinimumObjectsEnabled()
        {
            List<AsciiObject> enabledObjects = mInternal.AsciiObjects.Where(x => x.Enabled).ToList();
            List<BACNetClientObject> enabledBacObjects = mExternal.BacObjects.Where(x => mExternal.IsEnabledDevice(x)).ToList();

            if (enabledObjects.Any(x => enabledBacObjects.Any(y => y.ConfigID == x.ConfigID)))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region LOADING
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Returns the internal form ready to embed and routes its setting changes to
        /// UpdateInfoInternal.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalAscii frmInternal = (frmInternalAscii)GetInternalForm();
            frmInternal.UpdateInfo += UpdateInfoInternal;

            //Prepare for loading
            frmInternal.TopLevel = false;
            // A Form with TopLevel false can be placed inside another control, and Dock Fill makes
            // it fill that host.
            frmInternal.AutoScroll = true;
            frmInternal.Dock = DockStyle.Fill;
            return frmInternal;
        }

        /// <summary>
        /// Hooks every device and setting event of the BACnet form to the handlers below before the
        /// form is embedded. Without these handlers, device changes on the form would not update
        /// the signal lists.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalBacnet frmExternal = (frmExternalBacnet)GetExternalForm();
            frmExternal.UpdateInfo += UpdateInfoExternal;
            frmExternal.ModifyDevice += ModifyDevice;
            frmExternal.CreateDevice += CreateDevice;
            frmExternal.RemoveDevice += RemoveDevice;
            frmExternal.ModifyDeviceUpdate += ModifyDeviceUpdate;
            frmExternal.AddObjectsFromEde += AddObjectsFromEDE;
            frmExternal.IntializeAllDevices += IntializeAllDevices;
            frmExternal.ManageMstpTimeouts += ManageMstpTimeouts;

            // Rt+ on Protocol not RPs PVs editable
            frmExternal.SetEnabledRdPvSpecs(false);

            // Rt+ on Protocol reconfig mstp timers (Tusage fixed)
            frmExternal.SetMstpTiemouts(true);

            //Prepare for loading
            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;
            frmExternal.Dock = DockStyle.Fill;
            return frmExternal;
        }

        /// <summary>
        /// Validates the enabled objects in two stages: first a duplicate ASCII string search, then
        /// the per-object checks of both protocols in list order. It returns "0" when there is no
        /// error, or the first error text found.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<AsciiObject> enabledObjects = mInternal.AsciiObjects.Where(x => x.Enabled && IsEnabledObject(x.ConfigID)).ToList();
            // AsciiObjects is indexed by each BACnet object's ConfigID, so this filter relies on
            // ConfigID equalling list position. Both filters apply the same conditions to
            // ConfigIDs, so their entries line up by index in the loop below.
            List<BACNetClientObject> enabledBacObjects = mExternal.BacObjects.Where(x => mInternal.AsciiObjects[x.ConfigID].Enabled && IsEnabledObject(x.ConfigID)).ToList();

            foreach (AsciiObject obj in enabledObjects)
            {
                string asciiString = obj.AsciiString;
                // firstError is set to the position of the other object in the enabled list.
                // Example: if "D0001" is used by ConfigIDs 2 and 5, visiting ConfigID 2 finds the
                // entry of ConfigID 5 and reports its position.
                int index = enabledObjects.FindIndex(x => asciiString == x.AsciiString && x.ConfigID != obj.ConfigID);

                //Objects repeated
                if (index != -1)
                {
                    firstError = index;
                    return Projects.Internal_ASCII.Resources.error_asciiStringRepeated;
                }
            }

            for (int i = 0; i < enabledObjects.Count; i++)
            {
                string internalError = mInternal.CheckProjectObjects(enabledObjects[i], ref firstError);
                if (internalError != "0")
                {
                    return internalError;
                }

                string externalError = mExternal.CheckProjectObjects(enabledBacObjects[i], ref firstError);
                if (externalError != "0")
                {
                    return externalError;
                }
            }

            return "0";
        }

        /// <summary>
        /// Fills the enabled lists so both protocol license checks can count them. ASCII copies get
        /// ExternalID 0,1,2… in order. Both lists are emptied again only when both checks pass; on
        /// a failure the method returns first and the lists stay filled.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            //create and fuse both lists into the internal one
            mInternal.EnabledAsciiObjects = new List<AsciiObject>();
            mExternal.EnabledBacObjects = new List<BACNetClientObject>();

            for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
            {
                if (mInternal.AsciiObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                {
                    mInternal.EnabledAsciiObjects.Add(new AsciiObject(mInternal.AsciiObjects[i]) { ExternalID = (short)mInternal.EnabledAsciiObjects.Count });
                    mExternal.EnabledBacObjects.Add(mExternal.BacObjects[i]);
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

            mInternal.EnabledAsciiObjects.Clear();
            mExternal.EnabledBacObjects.Clear();

            errorMessage = "";
            return true;
        }
        #endregion

        #region COV & CREATE STRING

        /// <summary>
        /// Routes one live change-of-value line to the protocol that owns it and returns the values
        /// through the ref parameters. On any exception, id and value are set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol,ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing line-end characters are removed, so "…\r\n" loses both the
                // "\n" and the "\r".
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                //Internal protcol signal
                if (line.StartsWith("0"))
                {
                    // Lines that start with "0" belong to the internal protocol. Anything else,
                    // including an empty line, goes to the external parser, which can also set
                    // optParam.
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    //External protocol signal
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, ref optParam);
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
        /// Column 1 builds an internal write line; any other column builds an external one, and
        /// only the external line receives priority (default "16"). Errors are logged and return
        /// "".
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string returningString = "";

            try
            {
                //Update value from internal pro
                if (columnIndex == 1)
                {
                    returningString = mInternal.CreateInternalUpdateValueLine(value, cfgId);

                }
                else
                {
                    //Update value from external pro
                    returningString = mExternal.CreateExternalUpdateValueLine(value, cfgId, priority);
                }
                return returningString;

            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Uses the same column rule as CreateUpdateValueLine: column 1 asks the internal protocol,
        /// any other column the external one.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string returningString;

                //Ask value to internal proc
                if (columnIndex == 1)
                {
                    returningString = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    //Ask value to external proc
                    returningString = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return returningString;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Slot 0 holds the internal request and slot 1 the external one. An exception in either
        /// call returns two empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string[] returningStrings = new string[2];

                //Ask value to internal proc
                returningStrings[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                returningStrings[1] = mExternal.CreateExternalAskValueLine(objConfigID);

                return returningStrings;
            }
            catch (Exception ex)
            {
                string[] returningStrings = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return returningStrings;
            }
        }
        #endregion

        #region EXCEL

        /// <summary>
        /// Keeps only the virtual objects, renumbers them, then appends the Excel rows. Example:
        /// virtual objects at ConfigIDs 0 and 3 become 0 and 1, with ExternalID equal to the new
        /// ConfigID.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            //Clean not virtual objects and not fixed objects
            mInternal.AsciiObjects = mInternal.AsciiObjects.Where(x => x.IsVirtual).ToList();
            mExternal.BacObjects = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();

            //Normalize configs
            int configId = 0;
            mInternal.AsciiObjects.ForEach(x => { x.ConfigID = (short)configId++; x.ExternalID = (short)x.ConfigID; });
            configId = 0;
            mExternal.BacObjects.ForEach(x => { x.ConfigID = (short)configId++; x.ExternalID = x.ConfigID; });

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// Adds each Excel row as a signal pair and refreshes the grid once at the end. An empty
        /// list still triggers the refresh and leaves firstError at -1.
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;

            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    // firstError is the 1-based row number and is set before the row is processed,
                    // so after an exception it names the row that failed. After success it holds
                    // the row count.
                    firstError = i + 1;
                    //Add signal into main protocol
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
        /// Treats a row whose instance cell is "-" as a virtual signal. Non-virtual rows append a
        /// new BACnet object and a new ASCII object. A virtual row adds nothing; it copies its
        /// ASCII fields onto an existing signal instead.
        /// </summary>
        private void ManageExcelRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isVirtual = false;

            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].Value.ToString() == "-")
            {
                //Virtual object
                isVirtual = true;
            }

            // The new object's ConfigID is taken from the current BACnet count, which equals the
            // ASCII count used below while the lists are aligned.
            BACNetClientObject newBACObject = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.BacObjects.Count, isVirtual, false);
            int eliminatedBacnetElement = -1;
            if (isVirtual)
            {
                // For virtual rows, the target is the first existing BACnet object with the same
                // device index.
                eliminatedBacnetElement = mExternal.BacObjects.FindIndex(x => x.DeviceIndex == newBACObject.DeviceIndex);
            }
            else
            {
                mExternal.BacObjects.Add(newBACObject);
            }


            AsciiObject newAsciiObject = mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.AsciiObjects.Count, isVirtual, false);

            //Is virtual and
            if ((isVirtual) && (eliminatedBacnetElement > -1))
            {
                // Join internal element with bac virtual object
                mInternal.AsciiObjects[eliminatedBacnetElement].Enabled = newAsciiObject.Enabled;
                // Only enabled, description, spontaneous flag and ASCII string are copied onto the
                // ASCII object at that position. If no object matched the device, the row is
                // dropped.
                mInternal.AsciiObjects[eliminatedBacnetElement].Description = newAsciiObject.Description;
                mInternal.AsciiObjects[eliminatedBacnetElement].SponsEnabled = newAsciiObject.SponsEnabled;
                mInternal.AsciiObjects[eliminatedBacnetElement].AsciiString = newAsciiObject.AsciiString;
            }
            else if(!isVirtual)
            {
                // is not virtual
                mInternal.AsciiObjects.Add(newAsciiObject);
            }
        }

        /// <summary>
        /// Validates an Excel row in up to three stages: internal columns, external columns, then
        /// the conversion cells. A later result replaces the earlier one only when it compares
        /// greater. An internal result of ERROR returns immediately.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation rowValidation2, rowValidation3, rowValid;
            DataGridViewRow tempRow = new DataGridViewRow();

            for (int i = 0; i < mInternal.ColumnsCount; i++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)row.Cells[i].Clone();
                tempCell.Value = row.Cells[i].Value;
                tempRow.Cells.Add(tempCell);
                tempCell.ReadOnly = false;
            }

            rowValid = mInternal.CheckThisExcelRow(tempRow, out errorMessage);

            if (rowValid != RowValidation.ERROR)
            {
                tempRow = new DataGridViewRow();

                for (int i = mInternal.ColumnsCount; i < (mExternal.ColumnsCount + mInternal.ColumnsCount); i++)
                {
                    DataGridViewCell tempCell = (DataGridViewCell)row.Cells[i].Clone();
                    tempCell.Value = row.Cells[i].Value;
                    tempRow.Cells.Add(tempCell);
                    tempCell.ReadOnly = false;
                }

                rowValidation2 = mExternal.CheckThisExcelRow(tempRow, out string errorMessage2);

                // When the external result compares greater than the internal one, the external
                // message replaces the internal one.
                if (rowValidation2 > rowValid)
                {
                    errorMessage = errorMessage2;
                    return rowValidation2;
                }

                // The conversion result is compared with the external result, not with the
                // internal one, and it carries no message.
                rowValidation3 = CheckConversionRowIntegrity(row);

                //Check conversions integrity
                if (rowValidation3 > rowValidation2)
                {
                    return rowValidation3;
                }

            }

            return rowValid;
        }
        #endregion

        #region CHECK OBJECTS & CHANGES EVENTS

        /// <summary>
        /// Handles changes from the internal form based on the control's Name. It stores the new
        /// value in mInternal and raises need-save only when the value actually changed. Names not
        /// listed are ignored.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {

            Control control = (Control)sender;
            bool changesDetected = false;

            //common check between all internals
            switch (control.Name)
            {
                // Here the sender is cast to RadioButton directly rather than through control.
                case "rb_updateCOV":
                    RadioButton rb = (RadioButton)sender;
                    if (mInternal.DetectCOV != rb.Checked)
                    {
                        changesDetected = true;
                    }
                    mInternal.DetectCOV = rb.Checked;
                    break;

                case "cb_ansRequired":
                    CheckBox cb = (CheckBox)control;
                    if (mInternal.AnswerRequired != cb.Checked)
                    {
                        changesDetected = true;
                    }
                    mInternal.AnswerRequired = cb.Checked;
                    break;

                case "cb_useCustomStrings":
                    CheckBox cbUseCustomString = (CheckBox)control;
                    if (mInternal.CustomStrings != cbUseCustomString.Checked)
                    {
                        changesDetected = true;
                    }
                    mInternal.CustomStrings = cbUseCustomString.Checked;
                    break;

                case "tb_readCmd":
                    if (mInternal.ReadCommand != control.Text)
                    {
                        changesDetected = true;
                    }
                    mInternal.ReadCommand = control.Text;
                    break;

                case "tb_writeCmd":
                    if (mInternal.WriteCommand != control.Text)
                    {
                        changesDetected = true;
                    }
                    mInternal.WriteCommand = control.Text;
                    break;

                case "cb_media":
                    ComboBox cblMedia = (ComboBox)control;
                    if (mInternal.Media != (short)cblMedia.SelectedIndex)
                    {
                        changesDetected = true;
                    }
                    mInternal.Media = (short)cblMedia.SelectedIndex;
                    break;

                case "cb_conType":
                    ComboBox cbConType = (ComboBox)control;
                    if (mInternal.ConnectionType != (short)cbConType.SelectedIndex)
                    {
                        changesDetected = true;
                    }
                    mInternal.ConnectionType = (short)cbConType.SelectedIndex;
                    break;

                case "cb_baudrate":
                    ComboBox cbBaudrate = (ComboBox)control;
                    // Baud rate, data bits and stop bits are parsed from the combo box text;
                    // media, connection type and parity use SelectedIndex.
                    if (mInternal.BaudRate != Convert.ToInt32(cbBaudrate.Text))
                    {
                        changesDetected = true;
                    }
                    mInternal.BaudRate = Convert.ToInt32(cbBaudrate.Text);
                    break;

                case "cb_dataBits":
                    ComboBox cbDataBits = (ComboBox)control;
                    if (mInternal.DataBits != Convert.ToInt32(cbDataBits.Text))
                    {
                        changesDetected = true;
                    }
                    mInternal.DataBits = Convert.ToInt32(cbDataBits.Text);
                    break;

                case "cb_parity":
                    ComboBox cbParity = (ComboBox)control;
                    if (mInternal.Parity != cbParity.SelectedIndex)
                    {
                        changesDetected = true;
                    }
                    mInternal.Parity = cbParity.SelectedIndex;
                    break;

                case "cb_stopBits":
                    ComboBox cbStopBits = (ComboBox)control;
                    if (mInternal.StopBits != Convert.ToInt32(cbStopBits.Text))
                    {
                        changesDetected = true;
                    }
                    mInternal.StopBits = Convert.ToInt32(cbStopBits.Text);
                    break;

                case "cb_dataType":
                    ComboBox cbDataType = (ComboBox)control;
                    // Data type presets: index 0 sets 8 data bits, 1 stop bit, parity 0; index 1
                    // sets 8, 1, parity 2; index 2 sets 8, 1, parity 1; index 3 sets 8, 2 stop
                    // bits, parity 0. Any other index changes nothing but still raises need-save.
                    if (cbDataType.SelectedIndex == 0)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 0;
                    }
                    else if (cbDataType.SelectedIndex == 1)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 2;
                    }
                    else if (cbDataType.SelectedIndex == 2)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 1;
                    }
                    else if (cbDataType.SelectedIndex == 3)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 2;
                        mInternal.Parity = 0;
                    }

                    //must be set yo true allways when data type changed
                    changesDetected = true;
                    break;

                case "nb_tcpPort":
                    NumericUpDown nudTcpPort = (NumericUpDown)control;
                    // The port is compared as a decimal against NumericUpDown.Value and stored
                    // truncated to int.
                    if (mInternal.TcpPort != nudTcpPort.Value)
                    {
                        changesDetected = true;
                    }
                    mInternal.TcpPort = (int)nudTcpPort.Value;
                    break;

                case "nb_keepAlive":
                    NumericUpDown nudKeepAlive = (NumericUpDown)control;
                    if (mInternal.KeepAlive != nudKeepAlive.Value)
                    {
                        changesDetected = true;
                    }
                    mInternal.KeepAlive = (int)nudKeepAlive.Value;
                    break;

            }

            if (changesDetected)
            {
                UpdateNeedSave(sender, e);
            }
        }


        /// <summary>
        /// mExternal applies the change itself and reports, through the two flags, whether saving
        /// is needed and whether the signal grid must be rebuilt.
        /// </summary>
        private void UpdateInfoExternal(object sender, System.EventArgs e)
        {
            bool changesDetected = false;
            bool updateSignals = false;

            mExternal.UpdateInfoExternal(sender, e, ref changesDetected, ref updateSignals);

            if (changesDetected)
            {
                UpdateNeedSave(sender, e);
            }

            if (updateSignals)
            {
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Stores a copy of the device and adds its virtual error signal. Args[0] decides whether
        /// need-save and grid refresh are raised, so bulk callers can skip them.
        /// </summary>
        private void CreateDevice(object sender, EventArgs e)
        {
            BACnetDevice device = new BACnetDevice((BACnetDevice)sender);
            bool enabledEvent = (bool)((MyEventArgs)e).Args[0];

            mExternal.BacDevices.Add(device);
            CreateDeviceVirtualSignals(device, device.Index);

            if (enabledEvent)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Replaces the device list with discovered devices. For each device, its old virtual
        /// signals are dropped, a fresh error signal is created, and the discovered objects of that
        /// device are appended in BacInstance order.
        /// </summary>
        private void IntializeAllDevices(object sender, EventArgs e)
        {
            List<BACnetDevice> allDevices = (List<BACnetDevice>)sender;
            MyEventArgs myEventArgs = (MyEventArgs)e;
            List<BACNetClientObject> bACNetClientObjects = (List<BACNetClientObject>)myEventArgs.Args[0];
            BacnetDiscoverImportMode importMode = (BacnetDiscoverImportMode)myEventArgs.Args[1];

            mExternal.BacDevices.Clear();

            // REPLACE mode replaces all signals. In other modes the existing signals are kept and
            // the discovered ones are appended.
            if (importMode == BacnetDiscoverImportMode.REPLACE)
            {
                mInternal.AsciiObjects.Clear();
                mExternal.BacObjects.Clear();
            }

            for (int i = 0; i < allDevices.Count; i++)
            {
                mExternal.BacDevices.Add(allDevices[i]);

                // Deleting before creating keeps only one virtual error signal per device when an
                // existing device index is imported again.
                DeleteDeviceVirtualSignals(allDevices[i]);
                CreateDeviceVirtualSignals(allDevices[i], allDevices[i].Index);

                //Create regular signals
                List<BACNetClientObject> deviceObjects = bACNetClientObjects.Where(x => x.DeviceIndex == allDevices[i].Index).OrderBy(x => x.BacInstance).ToList();

                for (int j = 0; j < deviceObjects.Count; j++)
                {
                    // Each new pair takes the current ASCII count as its ConfigID, so it goes at
                    // the end. It starts enabled, with the ASCII string "D" plus the padded
                    // ConfigID and a read/write mode derived from the BACnet type.
                    int objectCfgId = mInternal.AsciiObjects.Count;
                    mInternal.CreateASCIIObject(objectCfgId, objectCfgId, deviceObjects[j].Description,
                                           true, "D" + objectCfgId.ToString().PadLeft(4, '0'),
                                           JalvirixAscii.GetRWModeFromBACnetClient(deviceObjects[j].Type), false,
                                           AsciiAdMode.ANALOG, false, false, false, -1, false);

                    mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count, deviceObjects[j].DeviceIndex, deviceObjects[j].Type,
                                                 deviceObjects[j].BacInstance, false, false, false, false);
                }

            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Appends one enabled pair per EDE object, sorted by instance across all devices. The
        /// ASCII count is used as the ConfigID of both sides, which relies on the two lists having
        /// the same length.
        /// </summary>
        private void AddObjectsFromEDE(object sender, EventArgs e)
        {
            foreach (EdeObject ede in ((List<EdeObject>)sender).OrderBy(x => x.Instance).ToList())
            {
                int i = mInternal.AsciiObjects.Count;
                mInternal.CreateASCIIObject(i, i, ede.Name,
                                       true, "D" + i.ToString().PadLeft(4, '0'),
                                       AsciiReadWrite.READ, false,
                                       AsciiAdMode.ANALOG, false, false, false, -1, false);
                mExternal.CreateBACnetObject(i, i, ede.DeviceIndex, ede.Type,
                                             ede.Instance, false, false, false, false);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Replaces the device at the given index with a copy. An index past the end of the list is
        /// ignored; Args[1] controls the refresh and need-save events.
        /// </summary>
        private void ModifyDeviceUpdate(object sender, MyEventArgs e)
        {
            BACnetDevice device = new BACnetDevice((BACnetDevice)sender);
            int index = (int)e.Args[0];
            bool enabledEvent = (bool)e.Args[1];

            if (index >= mExternal.BacDevices.Count) { return; }

            mExternal.BacDevices[index] = device;

            if (enabledEvent)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Inserts one virtual error signal right after the last existing virtual signal, so
        /// virtual signals stay together at the top. A negative enabledIndex skips it.
        /// </summary>
        private void CreateDeviceVirtualSignals(BACnetDevice device, int enabledIndex)
        {
            if (enabledIndex < 0) return;
            int index = CalculteIdToInsertSignal(device);

            // Incrementar el idx un size 1.
            int size = 1; // Un objeto
            // Called with index - 1 and size 1 before the error signal is created at index. The
            // re-sort by ConfigID then puts the new pair into its list position. Example: with
            // virtual ConfigIDs 0 and 1, the new signal gets ConfigID 2.
            mInternal.IncrementIdxConfig(index-1, size);
            mExternal.IncrementIdxConfig(index-1, size);

            CreateErrorSignal(device, index);

            // Reordenar.
            mInternal.AsciiObjects = mInternal.AsciiObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
        }

        private int CalculteIdToInsertSignal(BACnetDevice device)
        {
            List<BACNetClientObject> lastVirtualData = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();

            if (lastVirtualData.Count == 0) return 0;
            
            // Returns one past the highest ConfigID of any virtual BACnet object, or 0 when there
            // is none.
            return lastVirtualData.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Creates the virtual "Comm Error" pair for a device: a BI object with instance -1 on the
        /// BACnet side. With configID -1 each side uses its own list count, which appends at the
        /// end.
        /// </summary>
        private void CreateErrorSignal(BACnetDevice device, int configID = -1)
        {
            //Internal protocol
            int newConfigId;
            if (configID == -1)
            {
                newConfigId = mInternal.AsciiObjects.Count;
            }
            else
            {
                newConfigId = configID;
            }

            // The ASCII string adds the device index after the padded ConfigID. Example: ConfigID
            // 2 on device 3 gives "D00023".
            mInternal.CreateASCIIObject(newConfigId, newConfigId, "Comm Error",
                                        true, "D" + newConfigId.ToString().PadLeft(4, '0') + device.Index.ToString(),
                                        AsciiReadWrite.READ, false,
                                        AsciiAdMode.ANALOG, true, true, false, -1, false);

            //External protocol
            if (configID == -1)
            {
                newConfigId = mExternal.BacObjects.Count;
            }
            else
            {
                newConfigId = configID;
            }

            mExternal.CreateBACnetObject(newConfigId, newConfigId, device.Index, BacnetType.BI,
                                         -1, true, true, true, false);
        }

        /// <summary>
        /// Replaces the device at Args[0] with a copy and always raises need-save, but does not
        /// refresh the grid.
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            MyEventArgs myEventArgs = (MyEventArgs)e;
            BACnetDevice device = new BACnetDevice((BACnetDevice)sender);
            int index = (int)myEventArgs.Args[0];

            mExternal.BacDevices[index] = device;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Deletes the device's virtual signals and the device itself, then rebuilds every BACnet
        /// object with its device index adjusted. Example: removing device 1 leaves objects of
        /// device 0 unchanged, sets objects of device 1 to -1 (no device), and moves objects of
        /// device 2 to 1.
        /// </summary>
        private void RemoveDevice(object sender, EventArgs e)
        {
            BACnetDevice device = new BACnetDevice((BACnetDevice)sender);
            bool enabledEvent = (bool)((MyEventArgs)e).Args[0];

            DeleteDeviceVirtualSignals(device);
            mExternal.DeleteDevice(device);

            for (int i = 0; i < mExternal.BacObjects.Count; i++)
            {
                BACNetClientObject newObject = new BACNetClientObject(mExternal.BacObjects[i]);

                if (newObject.DeviceIndex != -1)
                {
                    if (newObject.DeviceIndex == device.Index)
                    {
                        newObject.DeviceIndex = -1;
                    }
                    else
                    {
                        if (newObject.DeviceIndex > device.Index)
                        {
                            newObject.DeviceIndex -= 1;
                        }
                    }
                }

                mExternal.BacObjects[i] = newObject;
            }

            if (enabledEvent)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void DeleteDeviceVirtualSignals(BACnetDevice newDevice, int index = -1)
        {
            if (index == -1)
            {
                index = newDevice.Index;
            }

            // First, the virtual signals
            List<BACNetClientObject> virtualSignals = mExternal.BacObjects.Where(x => x.DeviceIndex == index && x.IsVirtual).OrderByDescending(x => x.ConfigID).ToList();
            // Deletion goes in descending ConfigID order because DeleteObject renumbers the later
            // rows. Example: with virtual ConfigIDs 3 and 7, deleting 3 first would turn 7 into 6,
            // and DeleteObject(7) would then remove the wrong pair.
            foreach (BACNetClientObject obj in virtualSignals)
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Get a list with visible column indexes
        /// </summary>
        /// <returns>List of Integers. Each integer represent the index of the corresponding column</returns>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleColIndex = new List<int>();

            int firstOffset = 0;

            mInternal.GetVisibleColumns(visibleColIndex, firstOffset);

            // External visible columns are reported with an offset equal to the internal column
            // count, matching the grid layout.
            firstOffset += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleColIndex, firstOffset);

            return visibleColIndex;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            // The conversion column headers are added only when conversions are enabled.
            List<DataGridViewColumn> internalList = new List<DataGridViewColumn>();

            //Permit external conversions
            if (ConversionsEnabled())
            { internalList.AddRange(JalvirixConversion.GetColumnHeaders()); }

            return internalList;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalAscii frmInternal = (frmInternalAscii)_form;

            mInternal.LoadFormOptions(frmInternal, false);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalBacnet frmExternal = (frmExternalBacnet)_form;

            mExternal.LoadFormOptions(frmExternal, _mComm);
        }

        /// <summary>
        /// The communication object has to be stored here before LoadExternalConfigOptions runs,
        /// because that method passes _mComm on to the form.
        /// </summary>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalBacnet frm = (frmExternalBacnet)frmExternal;
            _mComm = commObject;
            frm.InitializeComms(_mComm);

            frm.InitializeLicense(mExternal.maxDevices);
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
        /// Hides the automatic BACnet name, BACnet instance and ASCII string controls, and connects
        /// the two auto-enumeration events to handlers that apply the numbering through the
        /// protocols.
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

        private void AutoEnumASCII(object sender, MyEventArgs e)
        {
            AsciiAutoEnumStruct info = (AsciiAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];

            // ASCII numbering uses column offset 0; need-save is raised only when the numbering
            // was applied.
            if (!mInternal.AutoASCIIString(info.StartIndex, info.Increment, cells, 0))
            {
                return;
            }

            UpdateNeedSave(sender, e);
        }

        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct info = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];

            // Register numbering uses an offset equal to the internal column count, because the
            // external columns start right after the internal ones.
            if (!mExternal.AutoEnumRegisters(info.StartIndex, info.Increment, cells, mInternal.ColumnsCount))
            {
                return;
            }

            UpdateNeedSave(sender, e);
        }
        #endregion

        #region OTHERS
        /// <summary>
        /// Swaps the ConfigID labels of two rows being moved: cell 0 and the first external cell.
        /// Example: rows showing 5 and 4 end up showing 4 and 5 in both cells.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int index = Convert.ToInt32(dataGridViewRow.Cells[0].Value);

            //modify cfg index
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            //modify cfg index
            prevRow.Cells[0].Value = index.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = index.ToString();
        }

        /// <summary>
        /// Columns are routed to the protocol that owns them, with the external index shifted by
        /// the internal count. Columns past both ranges, such as the conversion cells, allow
        /// multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool columnAllowMultiChange = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                columnAllowMultiChange = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                columnAllowMultiChange = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            }

            return columnAllowMultiChange;
        }

        /// <summary>
        /// objectId is used as a position in BacObjects.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            return mExternal.IsEnabledDevice(mExternal.BacObjects[objectId]);
        }

        /// <summary>
        /// The internal check gets the raw column and the external check gets it shifted by the
        /// internal count, so each protocol sees a column outside its own range when the edit is
        /// not in it. The conversion check applies only to columns past both ranges.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }

            if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount))
            {
                return false;
            }

            if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count)
            {
                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return (mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex)) && (mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex));

        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            mExternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// Returns true when the object at objIndex belongs to a different device than the one at
        /// lastIndex, so device groups get a border between them. objIndex equal to the count
        /// returns false; other out-of-range indexes throw and are logged as false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.BacObjects.Count) { return false; }

                if (mExternal.BacObjects[objIndex].DeviceIndex != mExternal.BacObjects[lastIndex].DeviceIndex)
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
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Sends the cell to the protocol that owns its column, shifted for the external side;
        /// cells past both ranges are accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation rowValidation;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowValidation);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowValidation);
            }

            return true;
        }

        /// <summary>
        /// With HideDisabledRows off every row is visible. Otherwise a row is shown only when its
        /// device and its ASCII object are both enabled.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (!HideDisabledRows) { row.Visible = true; return; }

            row.Visible = (mExternal.IsEnabledDevice(mExternal.BacObjects[objCfgId]) && mInternal.AsciiObjects[objCfgId].Enabled);
        }

        #endregion

        #region CHECH PROPERTIES V4

        /// <summary>
        /// The &amp;&amp; stops early, so the internal properties are checked only when the
        /// external check passes.
        /// </summary>
        public override bool CheckPropertiesV4()
        {
            return mExternal.CheckPropertiesV4() && mInternal.CheckPropertiesV4();
        }

        #endregion

        #region TEST METHODS

        public override void SetValidPasswordsTest()
        {
            mExternal.Password = "admin";
        }

        #endregion

        #region HOMOLOGATION

        public override bool HasGatewayImage
        {
            get => true;
        }

        public override bool HasModelSelector
        {
            get => true;
        }

        public override bool HasGatewayInformation
        {
            get => true;
        }

        public override bool HasSupportedLicenses
        {
            get => true;
        }

        public override bool HasSupportedOrderCodes
        {
            get => true;
        }

        public override string GetImagePath
        {
            // default(string) is null, so no image path is provided.
            get => default(string);
        }

        /// <summary>
        /// Lists the same five sizes that UpdateProjectLicense and GetLicenseComment recognise.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[] { "100 points", "250 points", "600 points", "1200 points", "3000 points"};
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "IN7004851000000", "IN7004852500000", "IN7004856000000", "IN7004851K20000", "IN7004853K00000" };
        }
        #endregion

        #endregion
    }
}
