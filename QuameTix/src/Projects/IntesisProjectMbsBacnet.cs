/*
 * Joins a Modbus-side object list (mInternal.MbsObjects) and a BACnet client object list
 * (mExternal.BacObjects) into one gateway project, and keeps the two lists aligned so that
 * position i in each describes the same signal and the same grid row. Loading runs through XML or
 * V4 ini parsing, editing runs through grid rows and form events that add, move, delete or rewrite
 * matching pairs, and export runs through PreXBLActions, which builds enabled, cross-indexed
 * copies before the two XBL nodes are created. Events raised by the two protocol objects and by
 * their forms are forwarded as this project's own events. Most methods index both lists with one
 * shared id, so any change to one list must be made to the other in the same order.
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
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.External;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using SelroTor;

namespace QuameTix.Projects
{
    /// <summary>
    /// Each signal is stored as two objects, one in mInternal.MbsObjects and one in
    /// mExternal.BacObjects, at the same index. A signal's ConfigID is also used as that index in
    /// many places (DeleteDeviceVirtualSignals, CheckObjects), so the ids are expected to equal
    /// list positions.
    /// </summary>
    public class IntesisProjectMbsBacnet : IntesisProject
    {
        /// <summary>
        /// Holds the communication object passed to InitializeExternalComms.
        /// LoadExternalConfigOptions hands it to the BACnet side, so it is still null if that
        /// method runs first.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// The Modbus side: its object list, its grid columns (ColumnsCount, the COL_* indexes) and
        /// its export copy EnabledMbsObjects.
        /// </summary>
        public InternalMbs mInternal { get; set; }

        /// <summary>
        /// The BACnet client side: the device list, the object list that runs parallel to the
        /// Modbus list, and the enabled export copies filled by PreXBLActions.
        /// </summary>
        public ExternalBacNet mExternal { get; set; }

        /// <summary>
        /// These events are raised only through the relay handlers and form callbacks below, mostly
        /// with an empty string as sender.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler UpdateColumnNameGridView;

        public override AppId ApplicationID => AppId.IBOX_MBS_BAC;

        /// <summary>
        /// Builds both protocol objects and subscribes to their events, so grid refreshes,
        /// single-cell updates, auto-enumeration requests and save flags from either side reach
        /// this project's events. The BACnet side is created with Internal_Protocol.MBS and its
        /// platform is set to KTS.
        /// </summary>
        public IntesisProjectMbsBacnet(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // Only the internal side reports full-grid refreshes, and only the external side
            // reports the need-save flag; both report single-object updates and auto-enumeration.
            mInternal = new InternalMbs(false, initializeForm, 30000, false);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            mExternal = new ExternalBacNet(Internal_Protocol.MBS, initializeForm);
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal.UpdateNeedSave += UpdateNeedSaveProtocol;
			mExternal.Platform = PlatformGw.KTS;

            OemCodes.Add(0);
        }

        public override bool HasS700ProjectAvailable => true;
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
        /// Reads the Modbus serial and TCP settings from the [MODBUS] section of a V4 ini file,
        /// then loads the signals file. Any exception, for example Convert.ToInt32 failing on an
        /// empty or non-numeric value, sets PARSE_INT_PROTOCOL and returns false, so values already
        /// written stay set on mInternal.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            try
            {
                // Defaults go in first so that anything the ini does not overwrite, such as data
                // bits when the parity key cannot be decoded, keeps a defined value.
                mInternal.SetDefaultParams();

                mInternal.BaudRate = Convert.ToInt32(V4Utils.ExtractV4Value(true, iniFile.IniReadValue("MODBUS", "Baudios", "")));
                mInternal.Media = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "RS_TCP", "")));
                mInternal.ConnectionType = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "RS485", "")));
                mInternal.SlaveNumber = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "Slave", "")));
                mInternal.TcpPort = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "Port", "")));
                mInternal.KeepAlive = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "tmoutInactivity_sec", "")));

                int baudBits, stopbits, parity;
                // The "Paridad" value holds data bits, stop bits and parity together. The three
                // fields are changed only when GetDataTypeFromV4Value reports success; otherwise
                // the defaults stay.
                if (IntesisMb.GetDataTypeFromV4Value(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "Paridad", "")), out baudBits, out stopbits, out parity))
                {
                    mInternal.DataBits = baudBits;
                    mInternal.StopBits = stopbits;
                    mInternal.Parity = parity;
                }

                mInternal.ParseMBSObjectsFromV4(signalsFile, externalName);
            }
            catch (Exception ex)
            {
                // Failure is reported both in the return value and in error, and error stays OK on
                // success.
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                SessionLog.WriteError("Error on parse int protocol", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the BACnet device settings and the list of remote devices from the [BACNET]
        /// section, then loads the BACnet signals. The conversions list is always returned as null.
        /// Any exception yields PARSE_EXT_PROTOCOL and false.
        /// </summary>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            conversions = null;
            try
            {
                // These MS/TP values are fixed here and are not read from the ini file.
                mExternal.MaxMasters = 127;
                mExternal.MaxInfoFrames = 10;
                mExternal.MacAddress = 1;
                mExternal.BaudRate = 0;

                mExternal.DevName = iniFile.IniReadValue("BACNET", "DevName", "");
                // When the ini returns the default "246", the device instance becomes 246.
                // SeqComms is false only when the key reads exactly "0", so an empty value turns
                // it on.
                mExternal.DevInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Device", "246"));
                mExternal.SeqComms = iniFile.IniReadValue("BACNET", "SecuencialComms", "") != "0";

                // "Maquinas" gives the number of remote devices. If it reads as an empty string,
                // Convert.ToInt32 throws and the whole external parse fails.
                int numMachines = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Maquinas", ""));
                for (int i = 0; i < numMachines; i++)
                {
                    BACnetDevice newDevice = JalvirixBACnet.CreateDefaultDevice(null);

                    newDevice.Index = i;
                    // Ini keys are 1-based while Index is 0-based: for i = 0 the keys are
                    // "M1-Activada", "M1-Nombre" and so on. A device counts as enabled when its
                    // value contains "1" anywhere.
                    newDevice.Enabled = iniFile.IniReadValue("BACNET", "M" + (i + 1) + "-Activada", "").Contains("1");
                    newDevice.Name = iniFile.IniReadValue("BACNET", "M" + (i + 1) + "-Nombre", "");
                    newDevice.RecipientInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "M" + (i + 1) + "-Device", ""));
                    newDevice.RecipientAddressIP = iniFile.IniReadValue("BACNET", "M" + (i + 1) + "-IP", "");
                    newDevice.RecipientAddressPort = Convert.ToInt32(iniFile.IniReadValue("BACNET", "M" + (i + 1) + "-Port", ""));
                    newDevice.ReadType = JalvirixBACnet.ParseReadTypeV4(iniFile.IniReadValue("BACNET", "M" + (i + 1) + "-Lectura", ""));
                    // SendWhoIs2DirectIp is one global key, read again on each pass, so when it is
                    // "1" every device gets the IP recipient type.
                    if (iniFile.IniReadValue("BACNET", "SendWhoIs2DirectIp", "") == "1")
                    {
                        newDevice.RecipientType = BacRecipientType.ADDRESS_IP;
                    }

                    mExternal.BacDevices.Add(newDevice);
                }

                // Devices are added before the signals are parsed, so parsed objects can refer to
                // device indexes that already exist.
                mExternal.ParseBACnetObjectsFromV4(signalsFile, externalName);

            }
            catch (Exception ex)
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                SessionLog.WriteError("Error on parse ext protocol", ex);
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
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Prepares the export: copies every enabled pair into the Enabled* lists, sorts the Modbus
        /// copies by register, and then points each side's ExternalID at the position of its
        /// partner in the other side's sorted list. It returns false when a partner is missing, and
        /// also when any step throws, with messageError taken from the resources.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                #region equality table
                // Creating the final arrays
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                // Virtual BACnet objects go into their own list, so the real and virtual lists get
                // separate positions.
                mExternal.EnabledBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledVirtualBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledBacDevices = new List<BACnetDevice>();

                // Create the IDX correlation
                for (int id = 0; id < mInternal.MbsObjects.Count; id++)
                {
                    // A pair is exported only when the Modbus object is enabled and the BACnet
                    // object's device is enabled. BacObjects is indexed with the Modbus position,
                    // which relies on both lists having the same length.
                    if (mInternal.MbsObjects[id].IsEnabled && mExternal.IsEnabledDevice(mExternal.BacObjects[id]))
                    {
                        // Copies are exported, so setting ExternalID below does not change the
                        // objects shown in the grid.
                        mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[id]));
                        if (mExternal.BacObjects[id].IsVirtual)
                        {
                            mExternal.EnabledVirtualBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[id]));
                        }
                        else
                        {
                            mExternal.EnabledBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[id]));
                        }
                    }
                }

                // Sort the arrays
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                // Enumerable.OrderBy is a stable sort, so sorting by Bit and then by Address gives
                // address order with ties broken by bit. For example, (Address 10, Bit 3), (10,
                // 1), (5, 0) become (5, 0), (10, 1), (10, 3).
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                // There are several CFGID that must point to different external indexes
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // Each BACnet copy, real or virtual, records the position i of its Modbus
                    // partner in the sorted Modbus list. A Modbus copy with no BACnet partner in
                    // either list stops the export.
                    if (mExternal.EnabledBacObjects.Any(x => x.ConfigID == mInternal.EnabledMbsObjects[i].ConfigID))
                    {
                        mExternal.EnabledBacObjects.Find(x => x.ConfigID == mInternal.EnabledMbsObjects[i].ConfigID).ExternalID = i;
                    }
                    else if (mExternal.EnabledVirtualBacObjects.Any(x => x.ConfigID == mInternal.EnabledMbsObjects[i].ConfigID))
                    {
                        mExternal.EnabledVirtualBacObjects.Find(x => x.ConfigID == mInternal.EnabledMbsObjects[i].ConfigID).ExternalID = i;
                    }
                    else
                    {
                        SessionLog.WriteError("bacclientObject is null");
                        return false;
                    }
                }
                // Device mounting and BACnet sorting come after the Modbus positions are recorded,
                // so those ExternalIDs survive the BACnet reorder.
                mExternal.MountDevicesArray();
                mExternal.SortBACObjectsArray();

                // Reverse link: each Modbus copy records the position of its partner in the final
                // real BACnet list. Virtual objects are not in EnabledBacObjects, so their Modbus
                // partners keep the ExternalID they had before.
                for (int i = 0; i < mExternal.EnabledBacObjects.Count; i++)
                {
                    var bacclientObject = mInternal.EnabledMbsObjects.Find(x => x.ConfigID == mExternal.EnabledBacObjects[i].ConfigID);
                    if (bacclientObject != null)
                    {
                        bacclientObject.ExternalID = (short)i;
                    }
                    else
                    {
                        SessionLog.WriteError("bacclientObject is null");
                        return false;
                    }
                }

                // Error objects must be pointed too
                foreach (BACNetClientObject obj in mExternal.EnabledVirtualBacObjects)
                {
                    // Each virtual object's ExternalID, which is its Modbus position from the loop
                    // above, becomes the error pointer of its device. EnabledBacDevices is indexed
                    // by the object's DeviceIndex.
                    mExternal.EnabledBacDevices[obj.DeviceIndex].ErrExternalID = obj.ExternalID;
                }

                #endregion

                // Runs only when every link above succeeded. Its own errors are logged inside it
                // and do not make PreXBLActions return false.
                CreateConversionsTable();
            }
            catch (Exception exc)
            {
                SessionLog.WriteError(exc);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the active conversion list from the project filters and operations. The
        /// internal side fills ActiveConversions first and the external side appends to the same
        /// list, so internal entries come first. ActiveMappings is reset to empty.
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
        /// &amp;&amp; stops early, so a failed internal check leaves its message and the external
        /// check never runs. On success messageError holds whatever the external check wrote.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) &&
                mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the element at position 3 of the XBL information is used, cast to a node, to update
        /// the BACnet parameters. A list that is too short or an element of another type is logged
        /// and gives false.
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

        /// <summary>
        /// Turns a license string into object and device limits. "600" gives 600 Modbus and 600
        /// BACnet objects, "100" gives 100 and 250, and any other number falls back to 100 and 250.
        /// A non-numeric string gives the 3000 limits. Devices stay at 256 in every case.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (Int32.TryParse(appLicense, out int licenseKey))
            {
                switch (licenseKey)
                {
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
                    // -1 is handled the same way as the 3000 license.
                    case -1:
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
                // An unparsable license string is treated as the largest one rather than the
                // smallest.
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
        /// Counts positions whose Modbus object is enabled and whose BACnet object belongs to an
        /// enabled device, which is the same pairing test PreXBLActions uses.
        /// </summary>
        public override int GetActiveSignals()
        {
            int count = 0;
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                // Only fitlered signals
                if (mInternal.MbsObjects[i].IsEnabled && IsEnabledObject(i))
                {
                    // The same index i is used for both lists, so this also relies on the lists
                    // being aligned.
                    count++;
                }
            }

            return count;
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
        /// Returns an empty string for the five known license sizes and "-" for anything else. A
        /// non-numeric string makes Convert.ToInt32 throw, and a null string converts to 0 and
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
                default:
                    return "-";
            }
        }

        /// <summary>
        /// The original sender is replaced by an empty string before the refresh is forwarded.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView.Invoke("",e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel. It is forwarded as the sender of
            // UpdateThisSignalGridView.
            CellModificationModel arguments = (CellModificationModel)sender;
            UpdateThisSignalGridView.Invoke(arguments, e);
        }

        /// <summary>
        /// Forwards auto-enumeration requests from either protocol side with sender and arguments
        /// unchanged.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler.Invoke(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Builds one grid row per object pair: the Modbus cells first, then the BACnet cells, then
        /// the conversion text cell and the conversion button cell. Each row is then coloured,
        /// given its visibility and checked for read-only cells. On any exception rows is null and
        /// the message contains the exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {

            // Rows are collected in a local list and assigned to rows only at the end, so a
            // failure partway through never returns a partial table.
            List<DataGridViewRow> tempRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow dataRow = new DataGridViewRow();

                    mInternal.PopulateRow(ref dataRow, i);
                    mExternal.PopulateRow(ref dataRow, i);
                    PopulateExtraParameters(ref dataRow, i);

                    // Color
                    Color foreColor;
                    // Text turns grey when the BACnet object's device is disabled, whatever the
                    // row's own enabled state.
                    if (!mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                    {
                        foreColor = JalvirixColors.FORE_CELL_DISABLED;
                    }
                    else
                    {
                        foreColor = JalvirixColors.FORE_CELL_ENABLED;
                    }

                    foreach (DataGridViewCell dataCell in dataRow.Cells)
                    {
                        // A virtual row gets the virtual background on every cell. Otherwise the
                        // background becomes white only when the second cell's value converts to
                        // true, and the cell keeps its default otherwise.
                        if (mInternal.MbsObjects[i].IsVirtual)
                        {
                            dataCell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataRow.Cells[1].Value))
                        {
                            dataCell.Style.BackColor = Color.White;
                        }
                        dataCell.Style.ForeColor = foreColor;
                    }

                    tempRows.Add(dataRow);

                    // Visibility is applied after the row is added, and it depends on the
                    // HideDisabledRows setting.
                    ApplyRowVisualization(dataRow, i);

                    // -1 means no cell changed. The row index passed is the row's position in
                    // tempRows, which is i.
                    CheckThisRowSpecific(dataRow, -1, tempRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = tempRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Cell 0 holds the 1-based ConfigID: a value of 5 points to object 4. For virtual rows the
        /// identifying Modbus and BACnet cells are made read-only, and so is the first cell after
        /// both protocol blocks, which is the conversion text cell added by
        /// PopulateExtraParameters.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            int idx = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            if (mInternal.MbsObjects[idx].IsVirtual)
            {
                dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVINDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }

            return dataGridViewRow;
        }

        /// <summary>
        /// Appends the two conversion cells for object i: a text cell holding the encoded filter
        /// and operation ids, and a button cell that opens the conversion dialog. The button shows
        /// the "enabled" text when either side has a filter or an operation, and "-" otherwise.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell Operation = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) =>
                {
                    // The button is hosted two levels below the DataGridView, which is why
                    // Parent.Parent is cast to the grid.
                    Control buttonIn = (Control)o;
                    DataGridViewCell selectedCell = ((DataGridView)buttonIn.Parent.Parent).SelectedCells[0];

                    // The captured i is overwritten with the ConfigID of the selected row, so the
                    // dialog edits the row that is selected at click time, not the row the cell
                    // was built for.
                    i = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                    // The conversion text cell sits directly to the left of the button cell.
                    DataGridViewCell convCell = ((DataGridView)buttonIn.Parent.Parent).Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];

                    // The dialog works on ConversionObject wrappers; the stored objects change
                    // only when the user saves.
                    ConversionObject objCfgex = new ConversionObject(mInternal.MbsObjects[i]);
                    ConversionObject objCfg = new ConversionObject(mExternal.BacObjects[i]);

                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, objCfgex, objCfg, Internal_Protocol.MBS, External_Protocol.BACNET))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();
                        if (frm.SaveResults)
                        {
                            // Both sides are replaced together so their filter and operation ids
                            // stay in step with the text written to the cell.
                            mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], frm.InternalObject);
                            mExternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.BacObjects[i], frm.ExternalObject);
                            if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0
                                || frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                            {
                                convCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs,
                                                                    frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                convCell.Value = "";
                                e.Text = "-";
                            }
                            // Changes reach the save flag only through a saved dialog; closing
                            // without saving changes nothing.
                            UpdateNeedSave.Invoke("", e);
                        }
                    }

                    // Marks the click as handled whether or not anything was saved.
                    e.Handled = true;

                }
            };

            // ConversionString
            DataGridViewTextBoxCell ConversionString = new DataGridViewTextBoxCell
            {
                Value = ""
            };

            // Same rule as in the dialog handler: any filter or operation on either side produces
            // the encoded text and the "enabled" label.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0
                || mExternal.BacObjects[i].FilterIDs.Count != 0 || mExternal.BacObjects[i].OperationIDs.Count != 0)
            {
                ConversionString.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs,
                                                                                        mExternal.BacObjects[i].FilterIDs, mExternal.BacObjects[i].OperationIDs);
                Operation.Value = Properties.Resources.text_enabled;
            }
            else
            {
                Operation.Value = "-";
            }

            // The order matters: the text cell comes before the button, which is what ColumnIndex
            // - 1 and Cells.Count - 2 expect.
            row.Cells.Add(ConversionString);
            row.Cells.Add(Operation);

            // Virtual rows get a read-only button so their conversions cannot be edited.
            if (mInternal.MbsObjects[i].IsVirtual)
            {
                Operation.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes an edited grid row back into the objects. The row is split into the Modbus column
        /// block and the BACnet column block, and each is cloned into its own temporary row,
        /// because each side's SaveThisRow reads columns from 0. Conversions are then read from the
        /// text cell.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempDataRow = new DataGridViewRow();

            // Cell 0 holds the 1-based ConfigID, so the objects written are at ConfigID - 1 in
            // both lists.
            int indexCfg = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell intCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                intCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(intCell);
            }
            mInternal.SaveThisRow(tempDataRow, indexCfg);
            tempDataRow = new DataGridViewRow();
            // The BACnet block starts right after the Modbus columns and has as many cells as the
            // external column list.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell intCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                intCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(intCell);
            }
            mExternal.SaveThisRow(tempDataRow, indexCfg);

            // Conversions are parsed last, so they are set after whatever SaveThisRow wrote on
            // either side.
            SaveConversionsFromRow(oldDataRow, indexCfg);

        }

        /// <summary>
        /// Cells.Count - 2 is the conversion text cell, since the button is the last cell. The same
        /// string is parsed four times, with the first flag choosing the Modbus or BACnet side and
        /// the second choosing filter ids or operation ids.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.MbsObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.MbsObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.BacObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.BacObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// With indexRow -1 or an empty table, a default pair is appended with ConfigID equal to
        /// the current count and a row is built for it. Otherwise a pair is inserted after indexRow
        /// and a row with no cells is returned.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow newRow;

            // Defaults on both sides: a WORD register and a BACnet AI object with no device (-1)
            // and instance -1.
            if (indexRow == -1 || mInternal.MbsObjects.Count == 0)
            {
                // Adding at the end of the table
                mInternal.CreateMBSObject(mInternal.MbsObjects.Count, mInternal.MbsObjects.Count, "", false,
                    (int)MBregLenBits.WORD, 0, 0,
                    255, 0, false,
                    false, false, -1, false, -1);
                mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count, -1,
                    BacnetType.AI, -1,
                    false, false, false, false);

                newRow = new DataGridViewRow();

                // Both counts are equal at this point because one object was just added to each
                // list, so either count minus one is the new index.
                mInternal.PopulateRow(ref newRow, mExternal.BacObjects.Count - 1);
                mExternal.PopulateRow(ref newRow, mInternal.MbsObjects.Count - 1);
                PopulateExtraParameters(ref newRow, mInternal.MbsObjects.Count - 1);
            }
            else
            {
                // Adding in the middle of the table
                mInternal.IncrementIdxConfig(indexRow, 1);
                // Both sides get the same increment so their ConfigIDs stay equal for each row.
                mExternal.IncrementIdxConfig(indexRow, 1);

                // Create Object
                int newIdx = mInternal.MbsObjects[indexRow].ConfigID + 1;

                // The new pair takes the ConfigID one past the row at indexRow. For example,
                // inserting after a row with ConfigID 4 creates ConfigID 5.
                mInternal.CreateMBSObject(newIdx, newIdx, "", false,
                    (int)MBregLenBits.WORD, 0, 0,
                    255, 0, false,
                    false, false, -1, false, -1);
                mExternal.CreateBACnetObject(newIdx, newIdx, -1, BacnetType.AI, -1,
                    false, false, false, false);

                // Sort Object
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                // Sorting both lists by ConfigID puts the new pair directly after indexRow, and in
                // the same position in both lists.
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();

                // The returned row has no cells yet.
                newRow = new DataGridViewRow();
            }

            return newRow;
        }

        /// <summary>
        /// Inserts count default pairs after indexRow. For example, with ConfigID 4 at indexRow and
        /// count 3, ConfigIDs 5, 6 and 7 are created. Nothing happens when indexRow is -1.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);

                // Create Object
                int newIdx = mInternal.MbsObjects[indexRow].ConfigID + 1;

                // Each step creates one Modbus and one BACnet object with the same id, so the two
                // lists grow in step.
                for (int i = newIdx; i < newIdx + count; i++)
                {
                    mInternal.CreateMBSObject(i, i, "", false,
                        (int)MBregLenBits.WORD, 0, 0,
                        255, 0, false,
                        false, false, -1, false, -1);
                    mExternal.CreateBACnetObject(i, i, -1, BacnetType.AI, -1,
                        false, false, false, false);
                }

                // Sort Object
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                // Sorting moves the new block behind indexRow in both lists.
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Removes the pair at one list position and then has each side reorder its ConfigIDs.
        /// Removing from both lists keeps positions aligned.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.BacObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// A row can be removed only when its Modbus object is not fixed; the BACnet side is not
        /// consulted.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.MbsObjects[index].IsFixed)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only the Modbus object's virtual flag decides this.
        /// </summary>
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Grey when the BACnet object's device is disabled, and otherwise black.
        /// PopulateSignalsGridView uses FORE_CELL_ENABLED for the same case instead.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.BacObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// Moves a pair by one step on both sides and always reports that one row moved.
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

        /// <summary>
        /// Checks in a fixed order and stops at the first failure: at least one enabled pair, then
        /// the BACnet device parameters (which depend on isDHCP), then each signal. firstError
        /// stays -1 unless a signal check sets it.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // Minimum objects
            if (!CheckMinimumObjectsEnabled())
            {
                // NO_SIGNALS leaves errorMessage empty, since no message is written for it.
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            // Check Native Parameters
            if (!mExternal.CheckBACnetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.EXTERNAL;
                return false;
            }

            // Check Signals
            errorMessage = CheckObjects(ref firstError);
            // The signal check reports failure through firstError; its returned string becomes the
            // message.
            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }

            error = ErrorCheckProject.NO_ERROR;
            return true;
        }

        /// <summary>
        /// True when at least one enabled Modbus object shares a ConfigID with a BACnet object
        /// whose device is enabled. The match is by ConfigID, not by list position, and every pair
        /// is compared, so the cost grows with the product of the list sizes.
        /// </summary>
        private bool CheckMinimumObjectsEnabled()
        {
            List<MbsObject> mbsObjects = mInternal.MbsObjects
                .Where(x => x.IsEnabled).ToList();

            List<BACNetClientObject> enabledBacObjects = mExternal.BacObjects
                .Where(x => mExternal.IsEnabledDevice(x)).ToList();

            if (mbsObjects.Any(x => enabledBacObjects.Any(y => y.ConfigID == x.ConfigID)))
            {
                return true;
            }

            return false;
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public override Form LoadInternalForm()
        {
            frmInternalMBS form = (frmInternalMBS)GetInternalForm();
            form.UpdateInfo += UpdateInfoInternal;
            form.SetSlaveAddressModeEnabled(false);

            return form;
        }

        public override Form LoadExternalForm()
        {
            frmExternalBacnet form = (frmExternalBacnet)GetExternalForm();
			form.UpdateInfo += UpdateInfoExternal;
            form.ModifyDevice += ModifyDevice;
            form.CreateDevice += CreateDevice;
            form.RemoveDevice += RemoveDevice;
            form.ModifyDeviceUpdate += ModifyDeviceUpdate;
            form.AddObjectsFromEde += AddObjectsFromEde;
            form.IntializeAllDevices += IntializeAllDevices;
            form.SetEnabledRdPvSpecs(false);
            form.SetMstpTiemouts(false);
			
			form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }

        /// <summary>
        /// Checks the enabled Modbus objects as a group and then each enabled BACnet object in
        /// turn, returning "0" when everything passes or the first failure text otherwise.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<MbsObject> enabledMbsObjects = mInternal.MbsObjects
                .Where(x => x.IsEnabled && IsEnabledObject(x.ConfigID)).ToList();
            // The BACnet filter applies the same test, keyed by ConfigID, as the Modbus filter.
            // When ConfigIDs equal list positions both filtered lists have the same length and
            // pair up by position.
            List<BACNetClientObject> enabledBacClientObjects = mExternal.BacObjects
                .Where(x => mInternal.MbsObjects[x.ConfigID].IsEnabled && IsEnabledObject(x.ConfigID)).ToList();

            // "0" is the success value here; any other string is an error message to show.
            string result = mInternal.CheckProjectObjects(enabledMbsObjects, ref firstError);
            if (result != "0")
            {
                return result;
            }
            // The loop runs over the Modbus count and uses the same position in the BACnet list.
            for (int i = 0; i < enabledMbsObjects.Count; i++)
            {
                result = mExternal.CheckProjectObjects(enabledBacClientObjects[i], ref firstError);
                if (result != "0")
                {
                    return result;
                }
            }
            return "0";
        }

        /// <summary>
        /// Builds temporary enabled lists, numbering each Modbus copy's ExternalID by its position,
        /// so that each side can count against its license. The lists are cleared only when both
        /// checks pass.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledBacObjects = new List<BACNetClientObject>();
            // Create the IDX correlation
            for (int id = 0; id < mInternal.MbsObjects.Count; id++)
            {
                if (mInternal.MbsObjects[id].IsEnabled && IsEnabledObject(id))
                {
                    // Modbus entries are copies while BACnet entries are the stored objects
                    // themselves.
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[id]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
                    mExternal.EnabledBacObjects.Add(mExternal.BacObjects[id]);
                }
            }

            // Internal
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            // External
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledBacObjects.Clear();

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Splits a value-change line by its first character: "0" goes to the Modbus parser,
        /// anything else to the BACnet parser. On any exception id and value are both set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Two passes remove up to two trailing line-break characters, so "…\r\n" loses
                // both. A third trailing break would remain.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // Only the Modbus parser receives stringValue, and only the BACnet parser receives
                // optParam.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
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
        /// Column 1 writes through the Modbus side and any other column through the BACnet side,
        /// which takes the priority (16 by default). Errors are logged and give an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string ret = "";
            try
            {
                if (columnIndex == 1)
                {
                    ret = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    ret = mExternal.CreateExternalUpdateValueLine(value, cfgId, priority);
                }
                return ret;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Same column rule as CreateUpdateValueLine, with an empty string returned on error.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string ret;
                if (columnIndex == 1)
                {
                    ret = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    ret = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return ret;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns the Modbus request first and the BACnet request second. One failure makes both
        /// entries empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                // Both entries are cleared even if only the second call failed.
                string[] ret = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return ret;
            }
        }
        #region ExcelTable
        /// <summary>
        /// Replaces all non-virtual pairs with the Excel rows. Virtual pairs are kept and
        /// renumbered from 0 on each side separately, so virtual objects at positions 3 and 7
        /// become ConfigIDs and ExternalIDs 0 and 1 before the Excel rows are appended after them.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Removing real points
            mInternal.MbsObjects = mInternal.MbsObjects.Where(x => x.IsVirtual).ToList();
            // The same filter runs on both lists, which keeps them aligned only if the virtual
            // flags match position by position.
            mExternal.BacObjects = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();

            int idCounter = 0;
            mInternal.MbsObjects.ForEach(x =>
            {
                x.ConfigID = (short)idCounter++;
                x.ExternalID = x.ConfigID;
            });

            idCounter = 0;
            mExternal.BacObjects.ForEach(x =>
            {
                x.ConfigID = (short)idCounter++;
                x.ExternalID = x.ConfigID;
            });

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// Processes Excel rows in order. firstError holds the 1-based number of the row being
        /// processed, so after an exception it names the failing row, and after success it equals
        /// the number of rows. The grid refresh runs only when every row succeeded.
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;
                    ManageRowFromDataGridView(excelRows[i]);
                }

                // A single refresh after all rows, rather than one per row.
                UpdateSignalsGridView.Invoke("", new EventArgs());
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Adds one Excel row as a new pair, or, when its BACnet instance cell is "-", updates an
        /// existing Modbus object instead of adding. In that case the target is the first BACnet
        /// object on the same device, and only its Modbus enabled flag, description and address
        /// change.
        /// </summary>
        private void ManageRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isRealObject = false;
            int indexToInsert = -1;
            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].Value.ToString() == "-")
            {
                // Its a modbus address, but not a bacnet object -> We have to set a index by default
                isRealObject = true;
            }

            // The BACnet object is built first, using the current BACnet count as its new id; it
            // is appended only when the row is not an update.
            BACNetClientObject newBACObject = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.BacObjects.Count, isRealObject, false);

            if (isRealObject)
            {
                // FindIndex returns -1 when no BACnet object uses that device, and then the row
                // changes nothing.
                indexToInsert = mExternal.BacObjects.FindIndex(x => x.DeviceIndex == newBACObject.DeviceIndex);
            }
            else
            {
                mExternal.BacObjects.Add(newBACObject);
            }

            // Built with the current Modbus count as its id, which matches the BACnet id as long
            // as both lists have the same length.
            MbsObject newMBSObject = new MbsObject(mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.MbsObjects.Count, isRealObject, false, true));

            if (isRealObject && indexToInsert > -1)
            {
                mInternal.MbsObjects[indexToInsert].IsEnabled = newMBSObject.IsEnabled;
                mInternal.MbsObjects[indexToInsert].Description = newMBSObject.Description;
                mInternal.MbsObjects[indexToInsert].Address = newMBSObject.Address;
            }
            else if (!isRealObject)
            {
                // Appending only in this branch keeps the BACnet append above and this one paired.
                mInternal.MbsObjects.Add(newMBSObject);
            }
        }

        /// <summary>
        /// Validates an Excel row per side on cloned, editable copies of each column block. An
        /// internal ERROR stops there. Otherwise the external result replaces it when its
        /// RowValidation value is larger, and then the conversion result is compared against the
        /// external result.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation retVal;
            // Internal
            DataGridViewRow tempDataRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell intCell = (DataGridViewCell)row.Cells[i].Clone();
                intCell.Value = row.Cells[i].Value;
                tempDataRow.Cells.Add(intCell);
                intCell.ReadOnly = false;
            }
            // The clones are made writable so that read-only flags copied from the source row do
            // not block the check.
            retVal = mInternal.CheckThisExcelRow(tempDataRow, out errorMessage);
            if (retVal != RowValidation.ERROR)
            {
                tempDataRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell intCell = (DataGridViewCell)row.Cells[i].Clone();
                    intCell.Value = row.Cells[i].Value;
                    tempDataRow.Cells.Add(intCell);
                    intCell.ReadOnly = false;
                }
                RowValidation retValExt = mExternal.CheckThisExcelRow(tempDataRow, out string msg);
                // RowValidation values are compared by size, so a larger value takes precedence
                // together with its message.
                if (retValExt > retVal)
                {
                    errorMessage = msg;
                    return retValExt;
                }

                // Convesion
                RowValidation retValConv = CheckConversionRowIntegrity(row, null);
                // A larger conversion result is returned without changing errorMessage.
                if (retValConv > retValExt)
                {
                    return retValConv;
                }
            }
            return retVal;
        }
        #endregion

        #region IntesisForms
        /// <summary>
        /// Lets the Modbus side decide what changed after its form edits and then raises only the
        /// matching events. A column-name change passes the address column index as sender and the
        /// new header names in the arguments.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needUpdateSave = false;
            bool needGridViewSigUpdate = false;
            bool needColumnNameUpdate = false;
            mInternal.UpdateInfoInternal(sender, e, ref needUpdateSave, ref needGridViewSigUpdate, ref needColumnNameUpdate);

            if (needUpdateSave)
            {
                UpdateNeedSave.Invoke(sender, e);
            }

            if (needGridViewSigUpdate)
            {
                UpdateSignalsGridView.Invoke("", e);
            }

            if (needColumnNameUpdate)
            {
                MyEventArgs myEvent = new MyEventArgs
                {
                    Args = mInternal.GetNameColumnByBase()
                };
                // Sent with COL_ADDRESS as sender, so the receiver can tell which column to
                // rename.
                UpdateColumnNameGridView.Invoke(mInternal.COL_ADDRESS, myEvent);
            }
        }

        /// <summary>
        /// Same as the internal handler, but without the column-name update.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool needUpdateSave = false;
            bool needGridViewSigUpdate = false;
            mExternal.UpdateInfoExternal(sender, e, ref needUpdateSave, ref needGridViewSigUpdate);

            if (needUpdateSave)
            {
                UpdateNeedSave.Invoke(sender, e);
            }

            if (needGridViewSigUpdate)
            {
                UpdateSignalsGridView.Invoke("", e);
            }
        }

		/// <summary>
		/// Adds a copy of the device raised by the form, and creates its comm-error virtual signal.
		/// Args[0] is a bool that decides whether save and grid refresh events follow.
		/// </summary>
		private void CreateDevice(object sender, EventArgs e)
        {
            BACnetDevice newDevice = new BACnetDevice((BACnetDevice)sender);
            bool needUpdate = (bool)((MyEventArgs)e).Args[0];
            mExternal.BacDevices.Add(newDevice);

            // The device's Index is passed as its enabled index; a negative Index creates no
            // signal.
            CreateDeviceVirtualSignals(newDevice, newDevice.Index);

            if (needUpdate)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        /// <summary>
        /// Replaces the whole device list with the discovered one. In REPLACE mode every signal
        /// pair is cleared first. Then, for each device in order, its error signal is rebuilt and
        /// one pair is appended for each of its discovered objects, sorted by BACnet instance.
        /// </summary>
        private void IntializeAllDevices(object sender, EventArgs e)
        {
            List<BACnetDevice> allDevices = (List<BACnetDevice>)sender;
            MyEventArgs arguments = ((MyEventArgs)e);
            List<BACNetClientObject> allObjects = (List<BACNetClientObject>)arguments.Args[0];
            BacnetDiscoverImportMode mode = (BacnetDiscoverImportMode)arguments.Args[1];

            // Devices are always cleared, while objects are cleared only in REPLACE mode; in other
            // modes the new pairs are added after the existing ones.
            mExternal.BacDevices.Clear();

            if (mode == BacnetDiscoverImportMode.REPLACE)
            {
                mInternal.MbsObjects.Clear();
                mExternal.BacObjects.Clear();
            }

            for (int i = 0; i < allDevices.Count; i++)
            {
                mExternal.BacDevices.Add(allDevices[i]);

                // Deleting before creating keeps at most one error signal per device when earlier
                // signals exist.
                DeleteDeviceVirtualSignals(allDevices[i]);
                CreateDeviceVirtualSignals(allDevices[i], allDevices[i].Index);

                // Objects of this device sorted by instance
                List<BACNetClientObject> enabledBacObjects = allObjects.Where(x => x.DeviceIndex == allDevices[i].Index).OrderBy(x => x.BacInstance).ToList();
                for (int j = 0; j < enabledBacObjects.Count; j++)
                {
                    // The new Modbus ConfigID and its register address are both the current Modbus
                    // count. Register size, format and read/write access are derived from the
                    // BACnet object type.
                    int newIdx = mInternal.MbsObjects.Count;
                    mInternal.CreateMBSObject(newIdx, newIdx,
                        enabledBacObjects[j].Description, true,
                        IntesisMb.GetLenBitsFromBACClient(enabledBacObjects[j].Type),
                        IntesisMb.GetFormatFromBACClient(enabledBacObjects[j].Type),
                        newIdx, -1,
                        IntesisMb.GetRWFromBACClient(enabledBacObjects[j].Type), false,
                        false, false, -1, false, -1);

                    // The BACnet side uses its own count as its id, so ids match only while both
                    // lists have the same length.
                    mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count,
                        enabledBacObjects[j].DeviceIndex, enabledBacObjects[j].Type, enabledBacObjects[j].BacInstance,
                        false, false, false, false);                    
                }
            }

            UpdateNeedSave.Invoke("", e);
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// Appends one pair per EDE object, sorted by instance. Each Modbus object is a WORD
        /// register whose address equals its ConfigID: with 5 existing pairs, two EDE objects get
        /// ids and addresses 5 and 6. Only the save flag is raised, not a grid refresh.
        /// </summary>
        private void AddObjectsFromEde(object sender, EventArgs e)
        {
            foreach (EdeObject edeObject in ((List<EdeObject>)sender).OrderBy(x => x.Instance).ToList())
            {
                int newIdx = mInternal.MbsObjects.Count;
                mInternal.CreateMBSObject(newIdx, newIdx,
                    edeObject.Name, true,
                    (int)MBregLenBits.WORD,
                    0,
                    newIdx, 0,
                    2, false,
                    false, false, -1, false, -1);

                mExternal.CreateBACnetObject(newIdx, newIdx,
                    edeObject.DeviceIndex, edeObject.Type, edeObject.Instance,
                    false, false, false, false);
            }

            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Replaces the device at Args[0] with a copy of the sender and refreshes when Args[1] is
        /// true. An index past the end of the device list is ignored.
        /// </summary>
        private void ModifyDeviceUpdate(object sender, MyEventArgs e)
        {
            MyEventArgs arguments = e;

            BACnetDevice newDevice = new BACnetDevice((BACnetDevice)sender);
            int idxToUpdate = (int)arguments.Args[0];
            bool needUpdate = (bool)arguments.Args[1];

            if (idxToUpdate >= mExternal.BacDevices.Count) return;

            mExternal.BacDevices[idxToUpdate] = newDevice;

            if (needUpdate)
            {
                UpdateSignalsGridView.Invoke("", e);
                UpdateNeedSave.Invoke("", e);
            }
        }

        /// <summary>
        /// Inserts one comm-error pair for a device after the last existing virtual signal, then
        /// re-sorts both lists by ConfigID so the pair moves into that place. Nothing happens when
        /// enabledIndex is negative.
        /// </summary>
        private void CreateDeviceVirtualSignals(BACnetDevice device, int enabledIndex)
        {
            if (enabledIndex < 0) return;

            // For example, with virtual objects at ConfigIDs 0 and 1 the new error pair takes
            // ConfigID 2, so error signals stay together at the top of the table.
            int idToInsert = CalculteIdToInsertSignal(device);
            const int AMOUNT_OF_ITEMS = 1;
            mInternal.IncrementIdxConfig(idToInsert - 1, AMOUNT_OF_ITEMS);
            mExternal.IncrementIdxConfig(idToInsert - 1, AMOUNT_OF_ITEMS);
            CreateErrorSignal(device, idToInsert);

            // Sort Object
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            // Both lists are sorted the same way to keep positions aligned after the insert.
            mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
        }

        /// <summary>
        /// Gives one past the highest ConfigID among virtual BACnet objects, or 0 when there is
        /// none. The result depends only on existing virtual objects.
        /// </summary>
        private int CalculteIdToInsertSignal(BACnetDevice device)
        {
            List<BACNetClientObject> virtualBacObjects = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();
            if (virtualBacObjects.Count == 0)
            {
                return 0;
            }

            return virtualBacObjects.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Creates a virtual "Comm Error" pair: a fixed, virtual Modbus WORD at the side's maximum
        /// address and a BACnet BI object bound to the device. With configID -1 each side appends
        /// using its own count.
        /// </summary>
        private void CreateErrorSignal(BACnetDevice device, int configID = -1)
        {
            int idx;
            if (configID == -1)
            {
                idx = mInternal.MbsObjects.Count;
            }
            else
            {
                idx = configID;
            }

            mInternal.CreateMBSObject(idx, idx, "Comm Error", true,
                                        (int)MBregLenBits.WORD, 0, mInternal.GetMaxAddress(), -1, 0,
                                        true, true, false, -1, false, -1);

            if (configID == -1)
            {
                idx = mExternal.BacObjects.Count;
            }
            else
            {
                idx = configID;
            }

            // The BACnet flags differ from the Modbus ones, and the object is tied to device.Index
            // so that RemoveDevice and DeleteDeviceVirtualSignals can find it.
            mExternal.CreateBACnetObject(idx, idx, device.Index, BacnetType.BI, -1,
                                            true, true, true, false);
        }

		/// <summary>
		/// Replaces the device at Args[0] without a bounds check and always raises the save flag,
		/// but no grid refresh.
		/// </summary>
		private void ModifyDevice(object sender, EventArgs e)
        {
            MyEventArgs arguments = ((MyEventArgs)e);
            BACnetDevice newDevice = new BACnetDevice((BACnetDevice)sender);
            int idxToUpdate = (int)arguments.Args[0];
            mExternal.BacDevices[idxToUpdate] = newDevice;

            UpdateNeedSave.Invoke("", e);

        }

        /// <summary>
        /// Removes a device, its virtual signals and its references. Objects on the removed device
        /// get DeviceIndex -1 and those on higher devices shift down by one: removing device 2
        /// turns 2 into -1, 3 into 2, and leaves 1 unchanged.
        /// </summary>
        private void RemoveDevice(object sender, EventArgs e)
        {
            BACnetDevice newDevice = new BACnetDevice((BACnetDevice)sender);
            bool needUpdate = (bool)((MyEventArgs)e).Args[0];

            // Virtual signals are deleted while the device still exists, because they are found by
            // the device's Index.
            DeleteDeviceVirtualSignals(newDevice);
            mExternal.DeleteDevice(newDevice);

            // Updating the array index of devices. Also we have to set -1 to those signals that pointed to the device
            for (int i = 0; i < mExternal.BacObjects.Count; i++)
            {
                // Each object is copied, edited and written back into its slot.
                BACNetClientObject obj = new BACNetClientObject(mExternal.BacObjects[i]);
                if (obj.DeviceIndex != -1)
                {
                    if (obj.DeviceIndex == newDevice.Index)
                    {
                        obj.DeviceIndex = -1;
                    }
                    else if (obj.DeviceIndex > newDevice.Index)
                    {
                        // The shift follows the device list, which loses one entry at this index.
                        obj.DeviceIndex--;
                    }
                }
                mExternal.BacObjects[i] = obj;
            }

            if (needUpdate)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        /// <summary>
        /// Deletes every virtual pair tied to a device, by default the device's own Index.
        /// DeleteObject takes a list position and is given ConfigID, which relies on ConfigID equal
        /// to position.
        /// </summary>
        private void DeleteDeviceVirtualSignals(BACnetDevice newDevice, int index = -1)
        {
            if (index == -1)
            {
                index = newDevice.Index;
            }

            // We order by descending to avoid data losing in 'DeleteObject' method
            List<BACNetClientObject> virtualBacObjects = mExternal.BacObjects.Where(x => x.DeviceIndex == index && x.IsVirtual).ToList().OrderByDescending(x => x.ConfigID).ToList();

            // Deleting in descending ConfigID order means each removal only shifts positions above
            // the next target: with virtual objects at 1 and 4, removing 4 first leaves 1 still
            // valid.
            for (int i = 0; i < virtualBacObjects.Count; i++)
            {
                DeleteObject(virtualBacObjects[i].ConfigID);
            }
        }
        #endregion

        /// <summary>
        /// Collects visible grid column indexes, with the Modbus columns counted from 0 and the
        /// BACnet columns offset by the Modbus column count.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> colList = new List<int>();
            int initialIndex = 0;

            mInternal.GetVisibleColumns(colList, initialIndex);

            initialIndex += mInternal.ColumnsCount;

            mExternal.GetVisibleColumns(colList, initialIndex);

            return colList;
        }

        /// <summary>
        /// Conversion column headers are added only when conversions are enabled; otherwise the
        /// list is empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> dataGridViewColumns = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
                dataGridViewColumns.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return dataGridViewColumns;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS form = (frmInternalMBS)_form;
            mInternal.LoadFormOptions(form);
        }

        /// <summary>
        /// Relies on InitializeExternalComms having stored _mComm first.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalBacnet form = (frmExternalBacnet)_form;
            mExternal.LoadFormOptions(form, _mComm);
        }

        /// <summary>
        /// Stores the communication object for later loads of the external form, then starts that
        /// form's communications and limits its device count to the licensed maximum.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalBacnet extBacnetForm = (frmExternalBacnet)frmExternal;
            _mComm = commObject;
            extBacnetForm.InitializeComms(_mComm);
            extBacnetForm.InitializeLicense(mExternal.maxDevices);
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
        /// Hides the BACnet name and instance auto-enumeration controls and subscribes to register
        /// auto-enumeration.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Bac Name
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            stuControl.AutoEnumRegister += AutoEnumRegister;

            return stuControl;
        }

        /// <summary>
        /// Auto-enumerates the selected cells from a start value and increment. The Modbus side
        /// gets column offset 0 and the BACnet side gets the Modbus column count. Because of ||,
        /// the BACnet side runs only when the Modbus side reports no change.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct autoEnumStruct = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (mInternal.AutoEnumRegisters(autoEnumStruct.StartIndex, autoEnumStruct.Increment, selectedCells, 0) ||
                mExternal.AutoEnumRegisters(autoEnumStruct.StartIndex, autoEnumStruct.Increment, selectedCells, mInternal.ColumnsCount))
            {
                UpdateNeedSave.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Swaps the displayed indexes of two rows being exchanged, writing the new value both into
        /// cell 0 and into the first BACnet cell. For example, rows "3" and "4" swap both values.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int tempIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = tempIndex.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = tempIndex.ToString();
        }

        /// <summary>
        /// Each side decides for its own column block, and columns past both blocks always allow
        /// multi-change. The BACnet side receives the grid column index without subtracting the
        /// Modbus column count.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool res = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                res = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                res = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return res;
        }

        /// <summary>
        /// An object counts as enabled here when its BACnet object's device is enabled; the Modbus
        /// enabled flag is not checked.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.BacObjects[objectId]))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every side must accept the value. The BACnet side receives the column shifted by the
        /// Modbus column count, and the conversion multi-change rule applies only to columns past
        /// both protocol blocks.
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
                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex)) return false;
            }

            return true;
        }

        /// <summary>
        /// Both sides must allow the multi-row conversion change.
        /// </summary>
        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) &&
                   mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// Passes the new address and DHCP state to the BACnet side and always reports true.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            mExternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// A border is drawn between rows whose BACnet objects belong to different devices. An
        /// objIndex equal to the object count gives false, and an index out of range throws and is
        /// logged as false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.BacObjects.Count)
                {
                    return false;
                }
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
        /// Routes validation by column block, and the BACnet side receives a column shifted by the
        /// Modbus column count. Columns past both blocks, such as the conversion cells, are always
        /// valid.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out RowValidation unused);
            }
            if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out RowValidation unused);
            }
            return true;
        }

        /// <summary>
        /// When hiding is on, a row is visible only when both its Modbus object is enabled and its
        /// BACnet object's device is enabled.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.BacObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        /// <summary>
        /// The BACnet check runs first; because of &amp;&amp;, the Modbus check is skipped when it
        /// fails.
        /// </summary>
        public override bool CheckPropertiesV4()
        {
            return mExternal.CheckPropertiesV4() && mInternal.CheckPropertiesV4();
        }

        public override void SetValidPasswordsTest()
        {
            mExternal.Password = "admin";
        }

        public override int[] GetInternalIdxToHide()
        {
            return new int[]{ 8 };
        }

        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;

        /// <summary>
        /// The labels follow the license sizes handled by UpdateProjectLicense.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[] { "100 points", "250 points", "600 points", "1200 points", "3000 points" };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "INMBSBAC***vv00" };
        }
    }
}
