/*
 * Bridges a Modbus internal protocol object and a BACnet client external protocol object into one
 * gateway project for the RT platform. It keeps two parallel signal lists, mInternal.MbsObjects
 * and mExternal.BacObjects, which the code reads by the same position and keeps sorted by
 * ConfigID, so one position describes one grid row. Grid rows are built by letting each side fill
 * its own block of columns and then adding two conversion cells, and edits are split back by
 * column range into the owning protocol. Before XBL generation, PreXBLActions copies the enabled
 * pairs, sorts them, cross-links their ExternalIDs and builds the active conversion table. BACnet
 * device changes coming from the external form add, remove or renumber one virtual "Comm Error"
 * signal per device and keep the DeviceIndex of objects in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.External;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.JalvirixUtils;
using SelroTor;

namespace QuameTix.Projects
{
    public class JalvirixProjectMbsBacnet_RT : IntesisProject
    {
        /// <summary>
        /// Modbus side of the project; its MbsObjects list is indexed in parallel with
        /// mExternal.BacObjects throughout this class, so any insert, delete, move or sort on one
        /// list is mirrored on the other.
        /// </summary>
        public InternalMbs mInternal { get; set; }
        /// <summary>
        /// BACnet client side of the project, holding the BACnet objects, the device list and the
        /// device limits set by UpdateProjectLicense.
        /// </summary>
        public ExternalBacNet mExternal { get; set; }
        /// <summary>
        /// Communication object handed over by InitializeExternalComms and later passed to the
        /// external form options; it stays null until InitializeExternalComms has run.
        /// </summary>
        private V6CommObject _mComm;

        #region Events
        /// <summary>
        /// Events the host form subscribes to; the handlers below forward protocol notifications to
        /// them, so they are raised without a null check and need a subscriber before any
        /// forwarding handler fires.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler UpdateColumnNameGridView;
        #endregion

        public override AppId ApplicationID => AppId.IBOX_MBS_BAC;

        /// <summary>
        /// JalvirixProjectMbs_BACNET constructor
        /// This constructor creates a new InternalMbs (mInternal) and a new ExternalBacnet (mExternal)
        /// and activates UpdateSignals as the UpdateSignalsGridViewInternal event for the InternalMbs, and
        /// UpdateThisSignal as UpdateObjectInDataGridView.
        /// For BACNET Client: UpdateThisSignal is also activated as UpdateObjectInDataGridView
        /// so any time a value is changed on BACNET Client signals, it is also changed on the MBS part.
        /// </summary>
        public JalvirixProjectMbsBacnet_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The Modbus side is created in an initial state whose thread setup depends on
            // initializeForm, as the trailing remark notes; its list refresh, single-row update
            // and auto-enumeration notifications are routed to this project's handlers.
            mInternal = new InternalMbs(false, initializeForm, 30000, false); //if no initializeForm, no thread is initialized
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            // Both protocol objects report single-row changes to UpdateThisSignal, so a value
            // change on either side refreshes the same grid row; only the BACnet side reports
            // need-save changes directly.
            mExternal = new ExternalBacNet(Internal_Protocol.MBS, initializeForm);
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            // Matches the Platform property of this project, so the external protocol works with
            // the same RT platform value the project reports.
            mExternal.Platform = PlatformGw.RT;

            // Registers OEM code 0 for this project in the inherited OemCodes list.
            OemCodes.Add(0);
        }

        public override bool Serie700Allowed()
        {
            return true;
        }

        /// <summary>
        /// Fixed to RT regardless of constructor arguments.
        /// </summary>
        public override PlatformGw Platform
        {
            get => PlatformGw.RT;
        }

        /// <summary>
        /// Forwarded from the external form's ManageMstpTimeouts event, which LoadExternalForm
        /// wires up.
        /// </summary>
        private void ManageMstpTimeouts(object sender, EventArgs e)
        {
            mExternal.ManageMstpTimeouts();
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// XML loading and saving are delegated whole to the protocol objects; this class adds
        /// nothing to the protocol nodes.
        /// </summary>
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
        /// Imports Modbus settings from a legacy V4 INI file and signal file; any conversion
        /// failure aborts the import, logs it, sets PARSE_INT_PROTOCOL and returns false.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            try
            {
                // Defaults are applied first so any setting not overwritten below, such as the
                // serial framing when the parity value is not recognised, keeps a defined value.
                mInternal.SetDefaultParams();

                // Each value is read from the MODBUS section and passed through ExtractV4Value
                // before Convert.ToInt32; a missing or non-numeric entry makes Convert throw,
                // which lands in the catch block.
                mInternal.BaudRate = Convert.ToInt32(V4Utils.ExtractV4Value(true, iniFile.IniReadValue("MODBUS", "Baudios", "")));
                mInternal.Media = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "RS_TCP", "")));
                mInternal.ConnectionType = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "RS485", "")));
                mInternal.SlaveNumber = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "Slave", "")));
                mInternal.TcpPort = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "Port", "")));
                mInternal.KeepAlive = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "tmoutInactivity_sec", "")));

                // One legacy parity value is decoded into three framing settings; they are
                // assigned only when the decode succeeds, otherwise the defaults from
                // SetDefaultParams stay.
                if(Protocols.MB.IntesisMb.GetDataTypeFromV4Value(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "Paridad", "")), out int b0, out int b1, out int b2))
                {
                    mInternal.DataBits = b0;
                    mInternal.StopBits = b1;
                    mInternal.Parity = b2;
                }
                
                // Signal objects are read last, after the connection settings, from the separate
                // signals file.
                mInternal.ParseMBSObjectsFromV4(signalsFile, externalName);
            }
            catch (Exception e)
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                SessionLog.WriteError("Error on parse int protocol", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Imports BACnet client settings and device list from a legacy V4 INI file; conversions is
        /// always returned as null, and any failure sets PARSE_EXT_PROTOCOL and returns false.
        /// </summary>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            conversions = null;
            try
            {
                // MS/TP related settings are not read from the V4 file; they are set to fixed
                // values before the INI values are applied.
                mExternal.MaxMasters = 127;
                mExternal.MaxInfoFrames = 10;
                mExternal.MacAddress = 1;
                mExternal.BaudRate = 0;
                
                
                mExternal.DevName = iniFile.IniReadValue("BACNET", "DevName", "");
                // A missing Device entry falls back to instance 246; a non-numeric one throws and
                // aborts the import.
                mExternal.DevInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Device", "246"));
                // Sequential communication is on unless the entry is exactly "0", so a missing
                // entry (empty string) turns it on.
                mExternal.SeqComms = iniFile.IniReadValue("BACNET", "SecuencialComms", "") != "0";

                // Device count comes from the Maquinas entry; devices are then read from keys M1
                // to Mn, so for a count of 2 the keys M1-... and M2-... are read while
                // device.Index is 0 and 1.
                int numberDevices = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Maquinas", ""));
                for(int i = 0; i < numberDevices; i++)
                {
                    BACnetDevice device = JalvirixBACnet.CreateDefaultDevice(null);
                    device.Index = i;
                    // A device counts as enabled when its Activada value contains the character 1
                    // anywhere.
                    device.Enabled = iniFile.IniReadValue("BACNET", "M" + (i+1).ToString() + "-Activada", "").Contains("1");//M1-Activada=
                    device.Name = iniFile.IniReadValue("BACNET", "M" + (i+1).ToString() + "-Nombre", "");//M1-Nombre=MaquinaMRV1
                    device.RecipientInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "M" + (i+1).ToString() + "-Device", ""));//M1-Device=1234
                    device.RecipientAddressIP = iniFile.IniReadValue("BACNET", "M" + (i+1).ToString() + "-IP", "");//M1-IP=192.168.1.37
                    device.RecipientAddressPort = Convert.ToInt32(iniFile.IniReadValue("BACNET", "M" + (i+1).ToString() + "-Port", ""));//M1-Port=12001
                    device.ReadType = JalvirixBACnet.ParseReadTypeV4(iniFile.IniReadValue("BACNET", "M" + (i+1).ToString() + "-Lectura", ""));//M1-Lectura=1
                    // SendWhoIs2DirectIp is a section-wide flag read inside the loop, so when it
                    // is "1" every imported device gets the IP address recipient type.
                    if(iniFile.IniReadValue("BACNET", "SendWhoIs2DirectIp", "") == "1")//SendWhoIs2DirectIp=1
                        device.RecipientType = BacRecipientType.ADDRESS_IP;

                    mExternal.BacDevices.Add(device);
                }

                // BACnet signal objects are read after the devices are added, so objects can refer
                // to the device indexes just created.
                mExternal.ParseBACnetObjectsFromV4(signalsFile, externalName);
            }
            catch (Exception e)
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                SessionLog.WriteError("Error on parse ext protocol", e);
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
            // The BACnet node is created with -1 as the last argument; the Modbus node needs no
            // such extra argument.
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Creates two Lists, one for enabled objects on each protocol for easier handling
        /// on XBL Creator thread.
        /// Stores as well the active conversions in ActiveConversions
        /// </summary>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool PreXBLActions(out string messageError)
        {
            // Flow: copy enabled object pairs, sort the Modbus copies, give BACnet copies an
            // ExternalID equal to their position in the sorted Modbus list, let the external side
            // build and sort its arrays, then give the Modbus copies an ExternalID equal to their
            // position in the BACnet list.
            messageError = "";
            try
            {
                //Create two List<class> on pre-xbl state for easier handling each on a different thread.
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledVirtualBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledBacDevices = new List<BACnetDevice>();

                // A pair is taken only when the Modbus object is enabled and the BACnet object at
                // the same position belongs to an enabled device; copies are stored, so later
                // edits to them do not touch the project lists.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                    {
                        mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]));
                        // Virtual BACnet objects (the per-device error signals) go into their own
                        // list so they can be linked to their device below.
                        if (mExternal.BacObjects[i].IsVirtual)
                            mExternal.EnabledVirtualBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i]));
                        else
                            mExternal.EnabledBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i]));
                    }
                }

                // LINQ OrderBy is stable, so sorting by Bit and then by Address leaves the list
                // ordered by Address with ties ordered by Bit; for example (address 5, bit 2), (5,
                // 0), (3, 1) becomes (3, 1), (5, 0), (5, 2).
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                mInternal.EnabledMbsObjects =
                    mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList(); //then order for address

                // Each sorted Modbus copy must have a BACnet copy with the same ConfigID in either
                // the normal or the virtual list; if none is found the error is logged and the
                // whole step fails.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    if (mExternal.EnabledBacObjects.Any(x => x.ConfigID == mInternal.EnabledMbsObjects[i].ConfigID))
                    {
                        mExternal.EnabledBacObjects.Find(x => x.ConfigID == mInternal.EnabledMbsObjects[i].ConfigID)
                            .ExternalID = i; //ExternalBacObject ID order match exactly with internalMb id's
                    }
                    else if(mExternal.EnabledVirtualBacObjects.Any(x => x.ConfigID == mInternal.EnabledMbsObjects[i].ConfigID))
                    {
                        mExternal.EnabledVirtualBacObjects.Find(x => x.ConfigID == mInternal.EnabledMbsObjects[i].ConfigID)
                            .ExternalID = i; //ExternalBacObject ID order match exactly with internalMb id's
                    }
                    else
                    {
                        SessionLog.WriteError("bacclientObject is null");
                        return false;
                    }
                }

                // Device array mounting and BACnet sorting happen only after the ExternalIDs above
                // are set, and the back-link below uses the BACnet order they produce.
                mExternal.MountDevicesArray();
                mExternal.SortBACObjectsArray();
                // Modbus ExternalID is stored as a short and points at the BACnet object's
                // position; a BACnet copy without a matching Modbus copy fails the step.
                for (int i = 0; i < mExternal.EnabledBacObjects.Count; i++)
                {
                    MbsObject mbsObject = mInternal.EnabledMbsObjects.Find(x => x.ConfigID == mExternal.EnabledBacObjects[i].ConfigID);
                    if (mbsObject != null)
                    {
                        mbsObject.ExternalID = (short) i;
                    }
                    else
                    {
                        SessionLog.WriteError("bacclientObject is null");
                        return false;
                    }
                }

                // Uses DeviceIndex as a position in EnabledBacDevices, so each virtual object's
                // DeviceIndex must be a valid position in the list built by MountDevicesArray.
                foreach (BACNetClientObject obj in mExternal.EnabledVirtualBacObjects)
                {
                    mExternal.EnabledBacDevices[obj.DeviceIndex].ErrExternalID = obj.ExternalID; //update ErrExternalID for Device Object. Used on XBLCreator
                }

                // Conversions are built last, after IDs are final; errors inside it are only
                // logged and do not make PreXBLActions fail.
                CreateConversionsTable();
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
        /// Builds fresh ActiveConversions and ActiveMappings lists from the shared filters and
        /// operations; Modbus entries are added before BACnet entries into the same list.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();
                //Create a new list of active conversions (object + conversions operations and filters) to avoid these from being serialized on XBLCreator
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// Nothing to do after XBL creation for this project; it always reports success with an
        /// empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// Check objects (address, value, bit's etc etc...)
        /// </summary>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // Modbus checks run first and the BACnet checks only run if they pass, because of the
            // short-circuit &&.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;

            return false;
        }

        /// <summary>
        /// Once XBL has been created, XBLCreator dll will send back some changes in protocol parameters, as BBMD ip and slave id's etc etc..
        /// </summary>
        /// <param name="xblInfo"></param>
        /// <returns></returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Only the fourth element of the XBL info list is used and is cast to XblNode; a
                // shorter list or another element type throws and the method returns false after
                // logging.
                mExternal.UpdateBACNetParametersFromXBL((XblNode) xblInfo[3]);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update project license.
        /// </summary>
        /// <param name="appLicense"></param>
        public override void UpdateProjectLicense(string appLicense)
        {
            // Maps a license string to object and device limits. Examples: "250" gives 250
            // internal and 250 external objects; "100" gives 100 internal but 250 external; "-1"
            // or a non-numeric string gives 3000 for both; any other number, such as "500", falls
            // to the default of 100 and 250.
            int ret;
            if (int.TryParse(appLicense, out ret))
            {
                switch (ret)
                {
                    case -1:
                        mInternal.MaxObjects = 3000; //Internal how much is active
                        mExternal.maxObjects = 3000; //External maximum checking
                        mExternal.maxDevices = 256;
                        break;
                    // Device limit is 256 in every branch; only the object limits change with the
                    // license.
                    case 100:
                        mInternal.MaxObjects = 100; //Internal how much is active
                        mExternal.maxObjects = 250; //External maximum checking
                        mExternal.maxDevices = 256;
                        break;
                    case 250:
                        mInternal.MaxObjects = 250; //Internal how much is active
                        mExternal.maxObjects = 250; //External maximum checking
                        mExternal.maxDevices = 256;
                        break;
                    case 600:
                        mInternal.MaxObjects = 600; //Internal how much is active
                        mExternal.maxObjects = 600; //External maximum checking
                        mExternal.maxDevices = 256;
                        break;
                    case 1200:
                        mInternal.MaxObjects = 1200; //Internal how much is active
                        mExternal.maxObjects = 1200; //External maximum checking
                        mExternal.maxDevices = 256;
                        break;
                    case 3000:
                        mInternal.MaxObjects = 3000; //Internal how much is active
                        mExternal.maxObjects = 3000; //External maximum checking
                        mExternal.maxDevices = 256;
                        break;
                    default:
                        mInternal.MaxObjects = 100; //Internal how much is active
                        mExternal.maxObjects = 250; //External maximum checking
                        mExternal.maxDevices = 256;
                        break;
                }
            }
            else
            {
                mInternal.MaxObjects = 3000; //Internal how much is active
                mExternal.maxObjects = 3000; //External maximum checking
                mExternal.maxDevices = 256;
            }
        }

        public override int GetMaxLicense()
        {
            // Fixed ceiling independent of the current license setting.
            return 3000; //3000 objects for bacnet client
        }

        /// <summary>
        /// Counts positions whose Modbus object is enabled and whose BACnet object's device is
        /// enabled; for three rows where only rows 0 and 2 pass both tests the result is 2.
        /// </summary>
        public override int GetActiveSignals()
        {
            int numSignals = 0;
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && IsEnabledObject(i))
                    numSignals++;
            }

            return numSignals;
        }

        /// <summary>
        /// Reflects the limit last set by UpdateProjectLicense, which is 3000 for a non-numeric or
        /// "-1" license.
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
        /// Returns the comments of the selected license
        /// in comboBox_licenses.Text
        /// </summary>
        /// <param name="license"></param>
        /// <returns></returns>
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

        #region GridView Functions

        /// <summary>
        /// Raised by internalMBS object, updates signal grid view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // Forwards with an empty string as sender, so subscribers cannot tell which protocol
            // asked for the refresh.
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// Raised by internal or external when a particular signal has been updated from the .XML file.
        /// Will update only that row from the dataGridView.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender is expected to be a CellModificationModel describing the changed cell;
            // any other sender type throws an InvalidCastException here.
            var obj = (CellModificationModel) sender;
            UpdateThisSignalGridView.Invoke(obj, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            // Keeps the original sender so the host knows which protocol raised the
            // auto-enumeration.
            AutoEnumColMainHandler.Invoke(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Returns a List<DataGridViewRow> with all signals, one at a time.
        /// </summary>
        /// <param name="rows"></param>
        /// <returns></returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Builds one row per position in the parallel lists: Modbus columns first, then BACnet
            // columns, then the two conversion cells, so column indexes of the BACnet block start
            // at mInternal.ColumnsCount.
            var r = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    var row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i, false);
                    mExternal.PopulateRow(ref row, i);
                    PopulateExtraParameters(ref row, i); //Now filters and operations are prepared

                    // Text colour depends only on whether the BACnet object's device is enabled,
                    // not on the Modbus enabled flag.
                    Color foreColor;
                    if (!mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                        foreColor = JalvirixColors.FORE_CELL_DISABLED;
                    else
                        foreColor = JalvirixColors.FORE_CELL_ENABLED;

                    foreach (DataGridViewCell dataGridViewCell in row.Cells) //Paint the cell white if enabled checkbox
                    {
                        // Virtual rows always get the virtual background; other rows are painted
                        // white only when cell 1 holds true, and otherwise keep their default
                        // background.
                        if (mInternal.MbsObjects[i].IsVirtual)
                        {
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else
                        {
                            if (Convert.ToBoolean(row.Cells[1].Value))
                            {
                                dataGridViewCell.Style.BackColor = Color.White;
                            }
                        }

                        dataGridViewCell.Style.ForeColor = foreColor;
                    }

                    r.Add(row);
                    // Visibility and the read-only rules for virtual rows are applied after the
                    // row is added; rowIndex is passed as the row's position in the list being
                    // built.
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1, r.Count - 1);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                // On failure no partial list is returned; rows is null and the message carries the
                // exception text.
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }

            rows = r;
            errorMessage = "";
            return true;
        }

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Cell 0 holds the 1-based configuration number, so a row showing 5 maps to position 4
            // in MbsObjects.
            int indexCfg = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            // Rows of virtual objects get their identity columns locked on both the Modbus and
            // BACnet side; other rows are returned unchanged.
            if (mInternal.MbsObjects[indexCfg].IsVirtual)
            {
                //Make enable read only. One should not change if object is enabled or disabled.
                dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;

                // BACnet column indexes are relative to the BACnet block, so they are shifted by
                // the Modbus column count to address the combined row.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVINDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true; //Priority
            }

            return dataGridViewRow;
        }

        /// <summary>
        /// Prepares the JalvirixConversion cells to be filled
        /// </summary>
        /// <param name="row"></param>
        /// <param name="i"></param>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Adds two cells to the row: a text cell holding the encoded conversion string and a
            // button cell that shows the enabled text or "-" and opens the conversion dialog.
            var cellObject = new DataGridViewTextBoxCell();
            cellObject.Value = "";

            var cellButton = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    var control = (Control) o;
                    var cell = ((DataGridView) control.Parent.Parent).SelectedCells[0]; //Conversion cell

                    //There is where we need to prepare jalvirixconversion and internal/external objects
                    i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                    // The text cell with the conversion string sits one column left of the button
                    // cell.
                    var cellFilter = ((DataGridView) control.Parent.Parent).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];

                    var internalObject = new ConversionObject(mInternal.MbsObjects[i]);
                    var externalObject = new ConversionObject(mExternal.BacObjects[i]);

                    using (var f = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.MBS, External_Protocol.BACNET))
                    {
                        f.StartPosition = FormStartPosition.CenterParent;
                        f.ShowDialog();
                        // Changes are written only when the dialog reports SaveResults; otherwise
                        // only e.Handled is set.
                        if (f.SaveResults)
                        {
                            mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], f.InternalObject);
                            mExternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.BacObjects[i], f.ExternalObject);

                            // When all four filter and operation lists are empty the text cell is
                            // cleared and the button shows "-", matching the initial state built
                            // below.
                            if (f.InternalObject.FilterIDs.Count != 0 || f.InternalObject.OperationIDs.Count != 0
                                                                     || f.ExternalObject.FilterIDs.Count != 0 || f.ExternalObject.OperationIDs.Count != 0)
                            {
                                cellFilter.Value = JalvirixConversion.CreateStringFromConversions(
                                    f.InternalObject.FilterIDs, f.InternalObject.OperationIDs,
                                    f.ExternalObject.FilterIDs, f.ExternalObject.OperationIDs);

                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                cellFilter.Value = "";
                                e.Text = "-";
                            }
                            UpdateNeedSave.Invoke("", e);
                        }
                    }

                    e.Handled = true;
                }
            };

            // Initial cell state mirrors what is stored on both objects at position i.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0
                                                             || mExternal.BacObjects[i].FilterIDs.Count != 0 || mExternal.BacObjects[i].OperationIDs.Count != 0)
            {
                cellObject.Value = JalvirixConversion.CreateStringFromConversions(
                    mInternal.MbsObjects[i].FilterIDs,
                    mInternal.MbsObjects[i].OperationIDs,
                    mExternal.BacObjects[i].FilterIDs,
                    mExternal.BacObjects[i].OperationIDs);
                
                cellButton.Value = Properties.Resources.text_enabled;
            }
            else
                cellButton.Value = "-";

            row.Cells.Add(cellObject);
            row.Cells.Add(cellButton);

            // Virtual rows cannot open the conversion dialog from the grid because their button
            // cell is read-only.
            if (mInternal.MbsObjects[i].IsVirtual)
            {
                cellButton.ReadOnly = true;
            }
        }

        #endregion

        #region Gridview actions

        /// <summary>
        /// Splits an edited grid row back into the two protocols: the first GetInternalCols().Count
        /// cells go to the Modbus object, the next GetExternalCols().Count cells to the BACnet
        /// object, and the conversion cell is decoded last.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            var tempRow = new DataGridViewRow();
            int indexCfg = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Cells are cloned with their values into a new row so each SaveThisRow receives a
                // row whose cell 0 is its own first column.
                var cell = (DataGridViewCell) oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                tempRow.Cells.Add(cell);
            }

            mInternal.SaveThisRow(tempRow, indexCfg);

            tempRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                var cell = (DataGridViewCell) oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                tempRow.Cells.Add(cell);
            }

            mExternal.SaveThisRow(tempRow, indexCfg);

            SaveConversionsFromRow(oldDataRow, indexCfg);
        }

        /// <summary>
        /// Reads the conversion string from the second-to-last cell of the row and decodes it four
        /// times: first flag true for the Modbus side and false for BACnet, second flag true for
        /// filters and false for operations.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.MbsObjects[indexCfg].OperationIDs =
                JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.MbsObjects[indexCfg].FilterIDs =
                JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.BacObjects[indexCfg].OperationIDs =
                JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.BacObjects[indexCfg].FilterIDs =
                JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// With indexRow -1 or an empty list, a new pair is appended and a filled row is returned;
        /// otherwise a pair is inserted after indexRow and an empty row is returned.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow r;
            if ((indexRow == -1) || (mInternal.MbsObjects.Count == 0))
            {
                // The new Modbus object and BACnet object get ConfigID equal to the current list
                // length, so appending keeps ConfigID equal to position.
                mInternal.CreateMBSObject(mInternal.MbsObjects.Count, mInternal.MbsObjects.Count, "",
                    false, 16, 0, 0, 255, 0, false, false, false, -1, false, -1);

                mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count,
                    -1, BacnetType.AI, -1, false,false, false, false);
                
                r = new DataGridViewRow();
                mInternal.PopulateRow(ref r, mExternal.BacObjects.Count-1, false);
                mExternal.PopulateRow(ref r, mInternal.MbsObjects.Count-1);
                PopulateExtraParameters(ref r, mInternal.MbsObjects.Count - 1);
            }
            else
            {
                // IncrementIdxConfig is called on both lists before creating the pair with
                // ConfigID one above the selected row's, and both lists are then sorted by
                // ConfigID so the new pair lands directly after that row.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);

                int configId = mInternal.MbsObjects[indexRow].ConfigID + 1;
                mInternal.CreateMBSObject(configId, configId, "",
                    false, 16, 0, 0, 255, 0, false, false, false, -1, false, -1);
                mExternal.CreateBACnetObject(configId, configId, -1,
                    BacnetType.AI, -1, false, false, false, false);
                
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();

                r = new DataGridViewRow();
            }

            return r;
        }

        /// <summary>
        /// Inserts count pairs after indexRow; with indexRow -1 nothing is created. Example:
        /// selected ConfigID 4 and count 3 create ConfigIDs 5, 6 and 7 after IncrementIdxConfig(4,
        /// 3), then both lists are sorted by ConfigID.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);

                int configId = mInternal.MbsObjects[indexRow].ConfigID + 1;
                for (int i = configId; i < configId + count; i++)
                {
                    mInternal.CreateMBSObject(i, i, "",
                        false, 16, 0, 0, 255, 0, false, false, false, -1, false, -1);
                    mExternal.CreateBACnetObject(i, i, -1,
                        BacnetType.AI, -1, false, false, false, false);
                }
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Removes the same position from both lists so they stay parallel, then each side
        /// renumbers its configuration indexes.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.BacObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        public override bool IsRemovableRow(int index)
        {
            // Fixed objects cannot be removed; the check is made on the Modbus object only.
            if (mInternal.MbsObjects[index].IsFixed)
                return false;

            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual) //virtual Mbs Object is used as we have variable information in that row.
                return true;

            return false;
        }

        /// <summary>
        /// Rows of objects on a disabled device get the disabled colour, others plain black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.BacObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;

            return Color.Black;
        }

        /// <summary>
        /// Moves signals up or down
        /// </summary>
        /// <param name="index"></param>
        /// <param name="move"></param>
        /// <returns></returns>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            // Reports a move of one row in every case.
            MoveRowByOne(index, move);
            return 1;
        }

        /// <summary>
        /// Moves BACNET and MBS signals up or down
        /// </summary>
        /// <param name="index"></param>
        /// <param name="move"></param>
        private void MoveRowByOne(int index, SignalsMove move)
        {
            // Both sides move the same row in the same direction, which keeps positions paired.
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }

        #endregion

        #region CheckProject functions

        public override bool CheckProject(ref int firstError, bool isDHCP,
            out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Checks run in order: at least one enabled pair, then BACnet parameters, then
            // per-object checks; the first failure decides the error kind.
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

            errorMessage = CheckObjects(ref firstError);
            // Success is decided by firstError still being -1 after CheckObjects, not by the
            // returned message.
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true; //Correct
            }

            error = ErrorCheckProject.SIGNAL;
            return false;
        }

        /// <summary>
        /// Returns true when at least one enabled Modbus object shares its ConfigID with a BACnet
        /// object whose device is enabled.
        /// </summary>
        private bool CheckMinimumObjectsEnabled()
        {
            var enabledMbsObjects = mInternal.MbsObjects.Where(x => x.IsEnabled).ToList();
            var enabledBacObjects = mExternal.BacObjects.Where(x => mExternal.IsEnabledDevice(x)).ToList();
            if (enabledMbsObjects.Any(x =>
                enabledBacObjects.Any(y => y.ConfigID == x.ConfigID)))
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

        #endregion

        #region VisualForms and Visual something

        public override Form LoadInternalForm()
        {
            // Subscribes to the form's info updates and turns off slave address mode before the
            // form is returned.
            var f = (frmInternalMBS) GetInternalForm();
            f.UpdateInfo += UpdateInfoInternal;
            f.SetSlaveAddressModeEnabled(false);
            return f;
        }

        public override Form LoadExternalForm()
        {
            // Wires device and discovery events from the BACnet form to this project, then sets it
            // up as a child control that fills its container.
            var f = (frmExternalBacnet) GetExternalForm();
            f.UpdateInfo += UpdateInfoExternal;
            f.ModifyDevice += ModifyDevice;
            f.CreateDevice += CreateDevice;
            f.RemoveDevice += RemoveDevice;
            f.ModifyDeviceUpdate += ModifyDeviceUpdate;
            f.AddObjectsFromEde += AddObjectsFromEde;
            f.IntializeAllDevices += IntializeAllDevices;
            f.ManageMstpTimeouts += ManageMstpTimeouts;

            f.SetEnabledRdPvSpecs(false);
            f.SetMstpTiemouts(true);
            f.TopLevel = false;
            f.AutoScroll = true;
            f.Dock = DockStyle.Fill;
            return f;
        }

        /// <summary>
        /// Checks the project in general
        /// </summary>
        /// <param name="firstError">The position of the first error on the signals datagridview</param>
        /// <returns></returns>
        private string CheckObjects(ref int firstError)
        {
            // ConfigID is used as a position in MbsObjects and BacObjects here, so this relies on
            // ConfigID matching list position.
            var enabledMbsObjects = mInternal.MbsObjects.Where(x => x.IsEnabled && IsEnabledObject(x.ConfigID)).ToList();

            var enabledBacObjects = mExternal.BacObjects.Where(x => mInternal.MbsObjects[x.ConfigID].IsEnabled && IsEnabledObject(x.ConfigID))
                .ToList();

            string s = "";

            // "0" means no problem; any other string is an error message that is returned at once,
            // Modbus checks first.
            s = mInternal.CheckProjectObjects(enabledMbsObjects, ref firstError);
            if (s != "0")
                return s;

            for (int i = 0; i < enabledMbsObjects.Count; i++)
            {
                s = mExternal.CheckProjectObjects(enabledBacObjects[i], ref firstError);
                if (s != "0")
                    return s;
            }

            return "0";
        }

        /// <summary>
        /// Builds temporary enabled lists, with ExternalID set to the running position of each
        /// Modbus copy, so each side can count against its license; the lists are cleared only when
        /// both checks pass.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledBacObjects = new List<BACNetClientObject>();
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && IsEnabledObject(i))
                {
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i])
                        {ExternalID = (short) mInternal.EnabledMbsObjects.Count});
                    mExternal.EnabledBacObjects.Add(mExternal.BacObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledBacObjects.Clear();
            errorMessage = "";
            return true;
        }

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol,
            ref int optParam, ref string stringValue)
        {
            try
            {
                // Removes up to two trailing line-break characters, so a line ending in "\r\n"
                // loses both.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);

                // Lines starting with "0" belong to the Modbus side and are parsed into value, id
                // and stringValue; all others go to the BACnet side, which fills optParam instead
                // of stringValue.
                if (line.StartsWith("0"))
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                else
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, ref optParam);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                // On any parse failure id and value are both set to -1 so the caller can ignore
                // the line.
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string updateValueLine = "";
            try
            {
                // Column 1 is treated as the Modbus value column; every other column writes
                // through the BACnet side with the given priority, "16" by default.
                if (columnIndex == 1)
                {
                    updateValueLine = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    updateValueLine = mExternal.CreateExternalUpdateValueLine(value, cfgId, priority);
                }

                return updateValueLine;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string askValueLine = "";
                if (columnIndex == 1)
                {
                    askValueLine = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    askValueLine = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return askValueLine;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns two lines, Modbus first and BACnet second; if either creation throws, both
        /// entries are empty strings.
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
            catch (Exception e)
            {
                var askValueLine = new[] {"", ""};
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return askValueLine;
            }
        }

        /// <summary>
        /// Replaces all objects in the project with those in the datagridview
        /// </summary>
        /// <param name="excelRows"></param>
        /// <param name="firstError"></param>
        /// <returns></returns>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Only virtual objects survive a full replace; they are renumbered from 0 so that
            // ConfigID and ExternalID equal their new position before the rows are added.
            mInternal.MbsObjects = mInternal.MbsObjects.Where(x => x.IsVirtual).ToList();
            mExternal.BacObjects = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();

            int configId = 0;
            mInternal.MbsObjects.ForEach(x => { x.ConfigID = (short) configId++; x.ExternalID = x.ConfigID; });
            configId = 0;
            mExternal.BacObjects.ForEach(x => { x.ConfigID = (short) configId++; x.ExternalID = x.ConfigID; });

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // firstError holds the 1-based number of the row being processed, so after a failure
            // it points at the failing row, and after success it equals the number of rows, or -1
            // for an empty list.
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;
                    ManageRowFromDataGridView(excelRows[i]);
                }

                // The grid is refreshed once after all rows are added, not per row.
                UpdateSignalsGridView.Invoke("", new EventArgs());
            }
            catch (Exception e)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", e);
                return false;
            }

            return true;
        }

        private void ManageRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isExistBACnetDevice = false;
            int deviceIndex = -1;
            // A "-" in the BACnet instance column marks the row as the virtual signal of an
            // existing device rather than a new object.
            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].Value.ToString() == "-")
            {
                isExistBACnetDevice = true;
            }

            BACNetClientObject addObjectExt =
                mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount,
                    mExternal.BacObjects.Count, isExistBACnetDevice, false);

            if (isExistBACnetDevice)
            {
                // Looks up the first BACnet object with the same DeviceIndex as the extracted
                // object and uses its position to find the Modbus object to update.
                deviceIndex = mExternal.BacObjects.FindIndex(x => x.DeviceIndex == addObjectExt.DeviceIndex);
            }
            else
            {
                mExternal.BacObjects.Add(addObjectExt);
            }

            MbsObject addObject = new MbsObject(
                mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0,
                    mInternal.MbsObjects.Count, isExistBACnetDevice, false, true));

            // For a device row that was found, only enabled state, description and address of the
            // Modbus object are taken from the row; nothing is added to either list.
            if (isExistBACnetDevice && deviceIndex > -1) //if Virtual Object, we change only enable state, description and address
            {
                mInternal.MbsObjects[deviceIndex].IsEnabled = addObject.IsEnabled;
                mInternal.MbsObjects[deviceIndex].Description = addObject.Description;
                mInternal.MbsObjects[deviceIndex].Address = addObject.Address;
                return;
            }

            // A device row whose device was not found adds nothing, while a normal row adds both
            // objects at the end of their lists.
            if (!isExistBACnetDevice)
            {
                mInternal.MbsObjects.Add(addObject);
            }
        }

        /// <summary>
        /// Validates a row in three stages and returns the most severe RowValidation, comparing
        /// enum values with &gt;; if Modbus reports ERROR the later stages are skipped.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation valMbs;
            DataGridViewRow rowcopy = new DataGridViewRow();

            // Cells are cloned with values and made editable so the protocol check sees a plain
            // row for its own columns.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell) row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                rowcopy.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            valMbs = mInternal.CheckThisExcelRow(rowcopy, out errorMessage);

            if (valMbs != RowValidation.ERROR)
            {
                rowcopy = new DataGridViewRow();

                for (int i = mInternal.GetInternalCols().Count;
                    i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count;
                    i++)
                {
                    DataGridViewCell cell = (DataGridViewCell) row.Cells[i].Clone();
                    cell.Value = row.Cells[i].Value;
                    rowcopy.Cells.Add(cell);
                    cell.ReadOnly = false;
                }

                var valBac = mExternal.CheckThisExcelRow(rowcopy, out string errorMessageBac);
                // The BACnet result and message replace the Modbus ones only when the BACnet
                // result is higher.
                if (valBac > valMbs)
                {
                    errorMessage = errorMessageBac;
                    return valBac;
                }

                // Conversion columns are checked on the full row; a higher result is returned
                // without changing the message.
                var valConv = CheckConversionRowIntegrity(row, null);
                if (valConv > valBac)
                {
                    return valConv;
                }
            }

            return valMbs;
        }

        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // The Modbus side reports through three flags what the change requires; each flag
            // raises its own event.
            bool isNeedSave = false, isNeedTableInfo = false, isNeedHeaderInfo = false;
            mInternal.UpdateInfoInternal(sender, e, ref isNeedSave, ref isNeedTableInfo, ref isNeedHeaderInfo);
            if (isNeedSave)
            {
                UpdateNeedSave.Invoke(sender, e);
            }

            if (isNeedTableInfo)
            {
                UpdateSignalsGridView.Invoke("", e);
            }

            if (isNeedHeaderInfo)
            {
                // Header refresh sends the address column index as sender and the column names
                // from GetNameColumnByBase as arguments.
                MyEventArgs eventArgs = new MyEventArgs();
                eventArgs.Args = mInternal.GetNameColumnByBase();
                UpdateColumnNameGridView.Invoke(mInternal.COL_ADDRESS, eventArgs);
            }
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool isNeedSave = false, isNeedTableInfo = false;
            // Same pattern as UpdateInfoInternal, without the header refresh.
            mExternal.UpdateInfoExternal(sender, e, ref isNeedSave, ref isNeedTableInfo);

            if (isNeedSave)
            {
                UpdateNeedSave.Invoke(sender, e);
            }

            if (isNeedTableInfo)
            {
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        private void CreateDevice(object sender, EventArgs e)
        {
            // A copy of the device is stored; Args[0] says whether it is new, and only new devices
            // trigger save and grid refresh.
            var device = new BACnetDevice((BACnetDevice) sender);
            var newDevice = (bool) ((MyEventArgs) e).Args[0];

            mExternal.BacDevices.Add(device);
            // The device's virtual error signal is inserted after the existing virtual signals; a
            // negative Index skips it.
            CreateDeviceVirtualSignals(device, device.Index);
            if (newDevice)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        private void IntializeAllDevices(object sender, EventArgs e)
        {
            var allDevices = (List<BACnetDevice>) sender;
            var myEventArgs = (MyEventArgs) e;

            // Args[0] holds the discovered objects of all devices and Args[1] the import mode.
            var discoveredSignalsFromAllDevices = (List<BACNetClientObject>) myEventArgs.Args[0];
            var importMode = (BacnetDiscoverImportMode) myEventArgs.Args[1];

            // The device list is always replaced. REPLACE mode also wipes all signals; otherwise the
            // discovered signals are appended to the existing ones.
            mExternal.BacDevices.Clear();
            if (importMode == BacnetDiscoverImportMode.REPLACE)
            {
                mInternal.MbsObjects.Clear();
                mExternal.BacObjects.Clear();
            }

            for (int i = 0; i < allDevices.Count; i++)
            {
                mExternal.BacDevices.Add(allDevices[i]);
                // Old virtual signals of the device are removed before one is recreated, so
                // repeated discovery leaves one error signal per device.
                DeleteDeviceVirtualSignals(allDevices[i]);
                CreateDeviceVirtualSignals(allDevices[i], allDevices[i].Index);

                //filter devices and sort them
                List<BACNetClientObject> bacnetObjectsForDevice =
                    discoveredSignalsFromAllDevices.Where(x => x.DeviceIndex == allDevices[i].Index)
                        .OrderBy(x => x.BacInstance).ToList();
                for (int j = 0; j < bacnetObjectsForDevice.Count; j++)
                {
                    // Each new pair is appended with ConfigID equal to the current list length;
                    // the Modbus address is also set to that value, and length, format and
                    // read/write come from the BACnet type.
                    int configId = mInternal.MbsObjects.Count;
                    mInternal.CreateMBSObject(configId, configId, bacnetObjectsForDevice[j].Description, true,
                        IntesisMb.GetLenBitsFromBACClient(bacnetObjectsForDevice[j].Type), IntesisMb.GetFormatFromBACClient(bacnetObjectsForDevice[j].Type),
                        configId, -1, IntesisMb.GetRWFromBACClient(bacnetObjectsForDevice[j].Type),
                        false, false, false, -1, false, -1);

                    mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count,
                        bacnetObjectsForDevice[j].DeviceIndex, bacnetObjectsForDevice[j].Type,
                        bacnetObjectsForDevice[j].BacInstance, false, false, false, false);
                }
            }

            UpdateNeedSave.Invoke("", e);
            UpdateSignalsGridView.Invoke("", e);
        }


        private void AddObjectsFromEde(object sender, EventArgs e)
        {
            // EDE objects are appended in ascending instance order with the current list length as
            // ConfigID; only need-save is raised, not a grid refresh.
            var objectsDiscovered = (List<EdeObject>) sender;

            foreach (var obj in objectsDiscovered.OrderBy(x => x.Instance).ToList())
            {
                int configId = mInternal.MbsObjects.Count;
                mInternal.CreateMBSObject(configId, configId, obj.Name, true, 16, 0,
                    0, 0, 2,
                    false, false, false, -1, false, -1);

                mExternal.CreateBACnetObject(configId, configId, obj.DeviceIndex, obj.Type, obj.Instance, false, false, false, false);
            }

            UpdateNeedSave.Invoke("", e);
        }

        private void ModifyDeviceUpdate(object sender, MyEventArgs e)
        {
            var eventArgs = e;

            BACnetDevice newDevice = new BACnetDevice((BACnetDevice) sender);
            int deviceIndex = (int) eventArgs.Args[0];
            bool updateForm = (bool) eventArgs.Args[1];

            // An index outside the current device list is ignored without error.
            if (deviceIndex >= mExternal.BacDevices.Count)
                return;

            mExternal.BacDevices[deviceIndex] = newDevice;
            // The stored device is replaced in every case; the refresh and need-save events fire
            // only when Args[1] is true.
            if (updateForm)
            {
                UpdateSignalsGridView.Invoke("", eventArgs);
                UpdateNeedSave.Invoke("", eventArgs);
            }
        }

        /// <summary>
        /// Inserts the device's error signal after the last virtual signal, shifting later
        /// configuration indexes by one and sorting both lists by ConfigID again.
        /// </summary>
        private void CreateDeviceVirtualSignals(BACnetDevice device, int enabledIndex)
        {
            if (enabledIndex < 0)
                return;

            int configID = CalculteIdToInsertSignal(device);
            int num = 1;

            //Increment Idx Configs
            mInternal.IncrementIdxConfig(configID - 1, num);
            mExternal.IncrementIdxConfig(configID - 1, num);

            CreateErrorSignal(device, configID);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.BacObjects = mExternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Returns one past the highest ConfigID among virtual BACnet objects, or 0 when there are
        /// none; with virtual ConfigIDs 0 and 1 it returns 2.
        /// </summary>
        private int CalculteIdToInsertSignal(BACnetDevice device)
        {
            var virtualObjects = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();
            if (virtualObjects.Count == 0)
                return 0;

            var m = virtualObjects.OrderByDescending(x => x.ConfigID).First();

            return m.ConfigID + 1;
        }

        /// <summary>
        /// Creates an virtual signal for every device. It will be displayed as read only signal in the datagridview
        /// </summary>
        private void CreateErrorSignal(BACnetDevice device, int configID = -1)
        {
            int configId;
            // With the default -1 each object is appended at the end of its own list; otherwise
            // both use the given configuration index.
            if (configID == -1)
                configId = mInternal.MbsObjects.Count;
            else
                configId = configID;

            //Create internal MbObject
            mInternal.CreateMBSObject(configId, configId, "Comm Error", true, 16,
                0, mInternal.GetMaxAddress(), -1, 0, true, true,
                false,
                -1, false, -1);

            if (configID == -1)
                configId = mExternal.BacObjects.Count;
            else
                configId = configID;

            //Create external BacObject
            mExternal.CreateBACnetObject(configId, configId, device.Index, BacnetType.BI, -1, true, true, true, false);
        }

        private void ModifyDevice(object sender, EventArgs e)
        {
            var myEventArgs = (MyEventArgs) e;

            BACnetDevice modifiedDevice = new BACnetDevice((BACnetDevice) sender);
            int deviceIndex = (int) myEventArgs.Args[0];

            // The device at Args[0] is replaced by a copy of the sender and need-save is raised;
            // the grid is not refreshed.
            mExternal.BacDevices[deviceIndex] = modifiedDevice;
            UpdateNeedSave.Invoke("", e);
        }

        private void RemoveDevice(object sender, EventArgs e)
        {
            BACnetDevice oldDevice = new BACnetDevice((BACnetDevice) sender);
            bool updateForm = (bool) ((MyEventArgs) e).Args[0];

            // Virtual signals are removed and the device deleted before object device indexes are
            // renumbered.
            DeleteDeviceVirtualSignals(oldDevice);
            mExternal.DeleteDevice(oldDevice);
            // Objects on the removed device are detached with -1 and objects on later devices move
            // down by one; with devices 0, 1, 2 and device 1 removed, device 2 objects become
            // device 1.
            for (int i = 0; i < mExternal.BacObjects.Count; i++)
            {
                BACNetClientObject obj = new BACNetClientObject(mExternal.BacObjects[i]);
                if (obj.DeviceIndex != -1)
                {
                    if (obj.DeviceIndex == oldDevice.Index)
                    {
                        obj.DeviceIndex = -1;
                    }
                    else if (obj.DeviceIndex > oldDevice.Index)
                    {
                        obj.DeviceIndex--;
                    }
                }

                mExternal.BacObjects[i] = obj;
            }

            if (updateForm)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        /// <summary>
        /// index defaults to the device's own Index, so callers can pass an explicit index to
        /// remove signals of another position.
        /// </summary>
        private void DeleteDeviceVirtualSignals(BACnetDevice newDevice, int index = -1)
        {
            if (index == -1)
                index = newDevice.Index;

            // Highest ConfigIDs are removed first, so removing one does not shift the positions of
            // those still to be removed; DeleteObject uses ConfigID as the list position.
            var filteredBacArray = mExternal.BacObjects.Where(x => x.DeviceIndex == index && x.IsVirtual).ToList()
                .OrderByDescending(o => o.ConfigID).ToList();

            foreach (var binfo in filteredBacArray)
            {
                DeleteObject(binfo.ConfigID);
            }
        }

        #endregion

        #region Form Methods

        public override List<int> GetListVisibleCols()
        {
            List<int> iList = new List<int>();
            // Modbus columns come first; the BACnet visible columns are offset by the Modbus
            // column count.
            var i = 0;
            mInternal.GetVisibleColumns(iList, i);
            i += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(iList, i);
            return iList;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> specificDatagridColumns = new List<DataGridViewColumn>();
            // Conversion columns are added only when conversions are enabled for the project.
            if (ConversionsEnabled())
                specificDatagridColumns.AddRange(JalvirixConversion.GetColumnHeaders());
            return specificDatagridColumns;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            var f = (frmInternalMBS) _form;
            mInternal.LoadFormOptions(f);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            var f = (frmExternalBacnet) _form;

            // Uses the communication object stored by InitializeExternalComms; if that has not run
            // yet, null is passed.
            mExternal.LoadFormOptions(f, _mComm);
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var f = (frmExternalBacnet) frmExternal;
            // The communication object is kept for LoadExternalConfigOptions, and the form's
            // device limit is set from the license-dependent maxDevices.
            _mComm = commObject;
            f.InitializeComms(_mComm);
            f.InitializeLicense(mExternal.maxDevices);
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            //Activate the AutoEnum register button.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        public void AutoEnumRegister(object sender, MyEventArgs  e)
        {
            AutoEnumStruct autoEnumStruct = (AutoEnumStruct) sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection) e.Args[0];

            // The Modbus side is tried first with column offset 0; if it does not handle the
            // selection the BACnet side is tried with its column offset, and need-save is raised
            // only when one side handled it.
            if (!mInternal.AutoEnumRegisters(autoEnumStruct.StartIndex, autoEnumStruct.Increment, cells, 0))
            {
                if (!mExternal.AutoEnumRegisters(autoEnumStruct.StartIndex, autoEnumStruct.Increment, cells,
                    mInternal.ColumnsCount))
                {
                    return;
                }
            }
            UpdateNeedSave.Invoke(sender, e);
        }

        /// <summary>
        /// Used for Up and Down buttons. Do not use data from clicked row but from previous row.
        /// </summary>
        /// <param name="dgvRow"></param>
        /// <param name="prevRow"></param>
        public override void ModifyMoveRow(DataGridViewRow dgvRow, DataGridViewRow prevRow)
        {
            // Swaps the configuration numbers of the two rows in cell 0 and in the first BACnet
            // column, both taking the value from cell 0 of the other row.
            int num = Convert.ToInt32(dgvRow.Cells[0].Value);
            dgvRow.Cells[0].Value = prevRow.Cells[0].Value;
            dgvRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = num.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = num.ToString();
        }

        /// <summary>
        /// Check if column selected is in datagridview and allow multichange value.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allow = true;
            // Columns past both protocol blocks, such as the conversion columns, allow
            // multi-change by default.
            if (columnIndex < mInternal.ColumnsCount)
            {
                allow = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allow = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            }
            return allow;
        }

        public override bool IsEnabledObject(int objectId)
        {
            //If device is not enabled, object is neither
            if (mExternal.IsEnabledDevice(mExternal.BacObjects[objectId]))
                return true;
            return false;
        }

        //Called from SignalsTabDataGridViewCellValidating
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Both protocols must accept the value, the BACnet side with its column index shifted
            // by the Modbus column count; columns past both blocks also need the conversion range
            // check.
            if (!(mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex)))
                return false;
            if (!(mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount)))
                return false;
            if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count)//Conversions, only allowed if not selected a big range
            {
                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex))
                    return false;
            }
            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            // Multi-row conversion edits are allowed only when both sides allow the selected
            // range.
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && (mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex));
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        #endregion

        #region Function's from form1

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // The new IP is passed to the BACnet side for the BBMD settings; the method always
            // returns true.
            mExternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// Called from form when painting the datagridview rows
        /// </summary>
        /// <param name="objIndex"></param>
        /// <param name="lastIndex"></param>
        /// <returns></returns>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // A border is drawn between two rows whose BACnet objects belong to different
                // devices; past the last object none is drawn, and an out-of-range index is logged
                // and returns false.
                if (objIndex == mExternal.BacObjects.Count)
                    return false;

                if (mExternal.BacObjects[objIndex].DeviceIndex !=
                    mExternal.BacObjects[lastIndex].DeviceIndex)
                    return true;

                return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow,
            int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow,
            int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation r;

            // Example: with 10 Modbus and 8 BACnet columns, column 3 goes to Modbus, column 12 to
            // BACnet as column 2, and column 20 is accepted without a check.
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out r);
            if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out r);

            return true;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With HideDisabledRows set, a row is shown only when its device is enabled and its
            // Modbus object is enabled.
            if (HideDisabledRows)
                row.Visible = mExternal.IsEnabledDevice(mExternal.BacObjects[objCfgId]) && (mInternal.MbsObjects[objCfgId].IsEnabled);
            else
                row.Visible = true;
        }

        #endregion

        #region V4Creator

        public override bool CheckPropertiesV4()
        {
            // BACnet properties are checked first; the Modbus check is skipped if they fail.
            if (!mExternal.CheckPropertiesV4() || !mInternal.CheckPropertiesV4())
                return false;

            return true;
        }

        public override void SetValidPasswordsTest()
        {
            mExternal.Password = "admin"; //Should be admin for testing
        }

        #endregion

        #region JalvirixBox
        public override int[] GetInternalIdxToHide()
        {
            return new int[] { 8 };
        }

        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => true;

        public override bool HasGatewayInformation => true;

        public override bool HasSupportedLicenses => true;

        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        /// <summary>
        /// Five license sizes, the same numeric values that UpdateProjectLicense and
        /// GetLicenseComment recognise.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[] { "100 points", "250 points", "600 points", "1200 points", "3000 points" };
        }

        /// <summary>
        /// Returns five order codes, as many entries as GetAvailableLicense.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "IN7004851000000", "IN7004852500000", "IN7004856000000", "IN7004851K20000", "IN7004853K00000" };
        }
        #endregion
    }
}
