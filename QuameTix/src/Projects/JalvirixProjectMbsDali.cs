/*
 * Links a Modbus slave side, held in mInternal, to DALI lines, held in mExternal, through two
 * lists kept in step by index: the Modbus object at index i and the DALI object at index i
 * describe the same signal row. The constructor builds both protocol objects and routes their
 * change notifications to this project's grid and save events. Before XBL generation,
 * PreXBLActions copies the enabled pairs, orders them by Modbus address and cross-links their IDs.
 * It then builds conversions, the link table and the ECG array, in that order. The other methods
 * pass XML parsing, license limits, signal counts and grid row building to the two protocol
 * objects.
 */
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Properties;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali : IntesisProject
    {

        #region DALI
        #region Signal IDs
        /// <summary>
        /// IDs fall into numeric bands. The group band (6400-6416) and the broadcast band
        /// (6800-6816) match entry for entry, so a group ID plus 400 gives the broadcast command of
        /// the same name. In the input-device band each SET ID is its read ID plus 9, for example
        /// SIG_DALI_BI_MODE 6901 and SIG_DALI_BI_SET_MODE 6910.
        /// </summary>
        public const int SIG_DALI_ERR = 1;
        public const int SIG_DALI_TRIGGER_MULTISTATUS = 4;
        public const int SIG_DALI_STATUS = 5;
        public const int SIG_DALI_ACTUAL_LVL = 6;
        public const int SIG_DALI_DEVICE_TYPE = 7;
        public const int SIG_DALI_PHYSICAL_MINIMUM = 8;
        public const int SIG_DALI_MIN_LVL = 9;
        public const int SIG_DALI_MAX_LVL = 10;
        public const int SIG_DALI_POWERON_LVL = 11;
        public const int SIG_DALI_SYSFAILURE_LVL = 12;
        public const int SIG_DALI_FADETIME = 13;
        public const int SIG_DALI_FADERATE = 14;
        public const int SIG_DALI_ARC_POWERLVL = 15;
        public const int SIG_DALI_ARC_POWERONOFF = 16;
        public const int SIG_DALI_STEP_UPDOWN = 17;
        public const int SIG_DALI_RECALL_MINLEVEL = 18;
        public const int SIG_DALI_RECALL_MAXLEVEL = 19;
        public const int SIG_DALI_GOTO_SCENE = 20;
        public const int SIG_DALI_STORE_CURRLEVEL_ASSCENE = 21;
        public const int SIG_DALI_CLEARREMOVE_SCENE = 22;
        public const int SIG_DALI_SET_FADETIME = 23;
        public const int SIG_DALI_SET_FADERATE = 24;
        public const int SIG_DALI_SET_MINLVL = 25;
        public const int SIG_DALI_SET_MAXLVL = 26;
        public const int SIG_DALI_SET_POWERON_LVL = 27;
        public const int SIG_DALI_SET_SYSFAILURE_LVL = 28;
        public const int SIG_DALI_ADD_GROUP = 29;
        public const int SIG_DALI_DEL_GROUP = 30;
        public const int SIG_DALI_V4MULTICMD = 31;
        public const int SIG_DALI_BURNINTIME_PERIOD = 35;
        public const int SIG_DALI_EMG_FAIL_STATUS = 42; // From here on it is specific for emergency
        public const int SIG_DALI_EMG_MODE = 43;
        public const int SIG_DALI_EMG_STATUS = 44;
        public const int SIG_DALI_EMG_BATTCHARGE = 45;
        public const int SIG_DALI_EMG_FUNCTEST_TIMING = 46;
        public const int SIG_DALI_EMG_DURTEST_TIMING = 47;
        public const int SIG_DALI_EMG_FUNCTEST_INTERVAL = 48;
        public const int SIG_DALI_EMG_DURTEST_INTERVAL = 49;
        public const int SIG_DALI_EMG_TESTEXEC_TOUT = 50;
        public const int SIG_DALI_EMG_PROLONGTIME = 51;
        public const int SIG_DALI_EMG_DURATIONTEST_RES = 52;
        public const int SIG_DALI_EMG_OPERATIONTIME = 53;
        public const int SIG_DALI_EMG_EMERGENCY_LEVEL = 54;
        public const int SIG_DALI_EMG_EMERGENCY_MINLEVEL = 55;
        public const int SIG_DALI_EMG_EMERGENCY_MAXLEVEL = 56;
        public const int SIG_DALI_EMG_RATED_DURATION = 57;
        public const int SIG_DALI_EMG_FEATURES = 58;
        public const int SIG_DALI_EMG_EMERGENCY_TIME = 59;
        public const int SIG_DALI_EMG_REST = 60;
        public const int SIG_DALI_EMG_INHIBIT = 61;
        public const int SIG_DALI_EMG_RESET_INHIBIT = 62;
        public const int SIG_DALI_EMG_START_FUNC_TEST = 63;
        public const int SIG_DALI_EMG_START_DURATION_TEST = 64;
        public const int SIG_DALI_EMG_STOP_TEST = 65;
        public const int SIG_DALI_EMG_RESET_FUNC_TEST = 66;
        public const int SIG_DALI_EMG_RESET_DURATION_TEST = 67;
        public const int SIG_DALI_EMG_RESET_LAMPTIME = 68;
        public const int SIG_DALI_EMG_STORE_TEST_TOUT = 69;
        public const int SIG_DALI_EMG_STORE_PROLONGTIME = 70;
        public const int SIG_DALI_EMG_STORE_FUNCTEST_INTERVAL = 71;
        public const int SIG_DALI_EMG_STORE_FUNCDUR_INTERVAL = 72;
        public const int SIG_DALI_EMG_STORE_EMG_LEVEL = 73;
        public const int SIG_DALI_LED_FAIL_STATUS = 80; // From here on it is specific for LED modules
        public const int SIG_DALI_LED_GEARTYPE = 81;
        public const int SIG_DALI_LED_DIMCURVE = 82;
        public const int SIG_DALI_LED_ALLOWED_OPMODES = 83;
        public const int SIG_DALI_LED_FEATURES = 84;
        public const int SIG_DALI_LED_REFRUNNING = 85;
        public const int SIG_DALI_LED_CURPROTECTOR = 86;
        public const int SIG_DALI_LED_OPMODE = 87;
        public const int SIG_DALI_LED_FAST_FADETIME = 88;
        public const int SIG_DALI_LED_MINFAST_FADETIME = 89;
        public const int SIG_DALI_LED_REF_SYSPOWER = 90;
        public const int SIG_DALI_LED_ENABLE_DISABLE_CURRPROTECT = 91;
        public const int SIG_DALI_LED_SELECT_DIMCURVE = 92;
        public const int SIG_DALI_LED_STORE_FASTFADETIME = 93;
        public const int SIG_DALI_GROUP_ARCPOWER_LVL = 6400; // From here on it is specific for Group commands
        public const int SIG_DALI_GROUP_ARC_POWERONOFF = 6401;
        public const int SIG_DALI_GROUP_STEP_UPDOWN = 6402;
        public const int SIG_DALI_GROUP_RECALL_MINLEVEL = 6403;
        public const int SIG_DALI_GROUP_RECALL_MAXLEVEL = 6404;
        public const int SIG_DALI_GROUP_GOTO_SCENE = 6405;
        public const int SIG_DALI_GROUP_STORE_CURRLEVAN_ASSCENE = 6406;
        public const int SIG_DALI_GROUP_CLEARREMOVE_SCENE = 6407;
        public const int SIG_DALI_GROUP_SET_FADETIME = 6408;
        public const int SIG_DALI_GROUP_SET_FADERATE = 6409;
        public const int SIG_DALI_GROUP_SET_MINLVL = 6410;
        public const int SIG_DALI_GROUP_SET_MAXLVL = 6411;
        public const int SIG_DALI_GROUP_SET_POWERON_LVLTIME = 6412;
        public const int SIG_DALI_GROUP_SET_SYSFAILURE_LVL = 6413;
        public const int SIG_DALI_GROUP_SET_V4MULTICMD = 6414;
        public const int SIG_DALI_GROUP_BURNINTIME_STATUS = 6415;
        public const int SIG_DALI_GROUP_BURNINTIME = 6416;
        public const int SIG_DALI_BDCAST_ARCPOWER_LVL = 6800; //From here on it is specific for Broadcast commands
        public const int SIG_DALI_BDCAST_ARC_POWER_ONOFF = 6801;
        public const int SIG_DALI_BDCAST_STEP_UPDOWN = 6802;
        public const int SIG_DALI_BDCAST_RECALL_MINLEVEL = 6803;
        public const int SIG_DALI_BDCAST_RECALL_MAXLEVEL = 6804;
        public const int SIG_DALI_BDCAST_GOTO_SCENE = 6805;
        public const int SIG_DALI_BDCAST_STORE_CURRLVL_ASSCENE = 6806;
        public const int SIG_DALI_BDCAST_CLEARREMOVE_SCENE = 6807;
        public const int SIG_DALI_BDCAST_SET_FADETIME = 6808;
        public const int SIG_DALI_BDCAST_SET_FADERATE = 6809;
        public const int SIG_DALI_BDCAST_SET_MINLVL = 6810;
        public const int SIG_DALI_BDCAST_SET_MAXLEVEL = 6811;
        public const int SIG_DALI_BDCAST_SET_POWERON_LVL = 6812;
        public const int SIG_DALI_BDCAST_SET_SYSFAILURE_LVL = 6813;
        public const int SIG_DALI_BDCAST_SET_V4MULTICMD = 6814;
        public const int SIG_DALI_BDCAST_BURNINTIME_STATUS = 6815;
        public const int SIG_DALI_BDCAST_BURNINTIME = 6816;
        public const int SIG_DALI_BI_STATUS = 6900; //From here on it is specific for Input Devices
        public const int SIG_DALI_BI_MODE = 6901;
        public const int SIG_DALI_BI_SWITCH_CONFIG = 6902;
        public const int SIG_DALI_BI_SWITCH_LEVEL = 6903;
        public const int SIG_DALI_BI_SWITCH_SCENE = 6904;
        public const int SIG_DALI_BI_DIMMER_STEPMODE = 6905;
        public const int SIG_DALI_BI_DIMMER_STEPTIME = 6906;
        public const int SIG_DALI_BI_TARGET_MODE = 6907;
        public const int SIG_DALI_BI_TARGET_GROUP = 6908;
        public const int SIG_DALI_BI_TARGET_SA = 6909;
        public const int SIG_DALI_BI_SET_MODE = 6910;
        public const int SIG_DALI_BI_SET_SWITCH_CONFIG = 6911;
        public const int SIG_DALI_BI_SET_SWITCH_LEVEL = 6912;
        public const int SIG_DALI_BI_SET_SWITCH_SCENE = 6913;
        public const int SIG_DALI_BI_SET_DIMMER_STEPMODE = 6914;
        public const int SIG_DALI_BI_SET_DIMMER_STEPTIME = 6915;
        public const int SIG_DALI_BI_SET_TARGET_MODE = 6916;
        public const int SIG_DALI_BI_SET_TARGET_GROUP = 6917;
        public const int SIG_DALI_BI_SET_TARGET_SA = 6918;
        public const int SIG_DALI_INSTANCE_OCC_INPUTAVALUE = 14000; // From here on it is related specifically to an instance
        public const int SIG_DALI_INSTANCE_LIGHT_INPUTAVALUE = 14001; // (in a InputDevice)
        public const int SIG_DALI_INSTANCE_PUSH_EVENTS = 14002;
        public const int SIG_DALI_INSTANCE_PUSH_BUTTON_STUCK = 14003;
        public const int SIG_DALI_INSTANCE_ABS_INPUTAVALUE = 14004;
        #endregion
        #endregion

        #region Protocols
        /// <summary>
        /// Modbus side. The loops over its MbsObjects list read mExternal.DlObjects at the same
        /// index, so the two lists must keep the same length and order.
        /// </summary>
        public InternalMbs mInternal { get; set; }
        public ExternalDali mExternal { get; set; }
        #endregion

        #region Other variables
        private SelroTor.V6CommObject _mComm;
        #endregion

        #region Events
        /// <summary>
        /// Raised by UpdateSignals, which forwards the grid-refresh notifications of both protocol
        /// objects with an empty string as sender.
        /// </summary>
        public override event System.EventHandler UpdateSignalsGridView;
        // Use when only a signal must be updated
        public override event System.EventHandler UpdateThisSignalGridView;
        // Use when the change of the value means you need manual saving
        public override event System.EventHandler UpdateNeedSave;
        // Use when the update of the GridView is over and should be centered
        public override event System.EventHandler StopUpdateSignalsGridView;
        // Use when the a new enum has been introduce to sett the column for the main enum
        public override event System.EventHandler AutoEnumColMainHandler;
        public override event System.EventHandler UpdateColumnNameGridView;
        #endregion

        public override AppId ApplicationID { get {
            // The DALLETRO OEM build reports the Modbus TCP variant. Every other OEM reports the
            // Modbus serial application.
            if (JalvirixOem.Code == OemCode.DALLETRO)
                return AppId.IBOX_MBTCP_DALI_i;
            return AppId.IBOX_MBS_DALI;
        } }

        #region Constructors
        // When Open Project we need to create only internal and external objects, not XBL or Conversions table
        public JalvirixProjectMbsDali(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();

            // The internal object's grid-refresh, single-cell and auto-enum events are hooked to
            // private forwarders that raise them again as this project's events.
            mInternal = new InternalMbs(false, initializeForm, 30000, false);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            _externalProtocol = _external;
            _internalProtocol = _internal;

            // The OEM flag is passed in at construction and is also assigned through Enable301_302
            // below, so both routes carry the same value.
            mExternal = new ExternalDali(_internal, initializeForm, JalvirixOem.Enable301_302_MbsDaliAvailable, false);

            mExternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mExternal.UpdateSignalsGridView += UpdateSignals;
            mExternal.Enable301_302 = JalvirixOem.Enable301_302_MbsDaliAvailable;

            // RT features are turned off for this project whatever the OEM.
            mExternal.EnableRtFeatures = false;

            OemCodes.Add((int)JalvirixOem.Code);
        }

        /// <summary>
        /// License information is requested only when the DALI side has exactly two ports.
        /// GetMaxLicense and GetLicenseComment treat that second channel as the 128 license.
        /// </summary>
        public override bool NeedLicenseInfo()
        {
            return mExternal.PortsList.Count == 2;
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override bool HasS700ProjectAvailable => true;

        #endregion

        #region File operations
        /// <summary>
        /// Each protocol object parses and writes its own XML section; the project only passes the
        /// node through.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// The ref node is handed on by value, so the built element comes back as the return value
        /// and the caller's variable is never replaced here.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }
        #endregion

        #region XBL
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out  internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Prepares the enabled-object lists that XBL creation reads. An exception at any step is
        /// logged and becomes the generic preXBL error with a false result, and the enabled lists
        /// stay partly built.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // The enabled lists are rebuilt from empty on every call, so objects from an
                // earlier run are not carried into this one.
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledDlbjects = new List<DaliObject>();
                mExternal.EnabledDLECG = new List<List<DaliEcg>>();
                mExternal.EnabledInstances = new List<List<DaliInstance>>();
                mExternal.EnabledAreas = new List<List<DaliArea>>();

                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    // A row is kept only when its Modbus object is enabled and its DALI object at
                    // the same index passes IsValidDevice. New objects are built from both sides,
                    // so the ExternalID change below touches the new object and not the entry in
                    // MbsObjects.
                    if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsValidDevice(mExternal.DlObjects[i]))
                    {
                        MbsObject newObject = new MbsObject(mInternal.MbsObjects[i]);
                        // For now ExternalID holds the position of the matching DaliObject in
                        // EnabledDlbjects, so the pair can still be found after sorting. For
                        // example, the third kept row gets 2.
                        newObject.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(newObject);
                        mExternal.EnabledDlbjects.Add(new DaliObject(mExternal.DlObjects[i]));
                    }
                }

                // OrderBy is a stable sort, so sorting by Bit and then by Address gives rows
                // ordered by Address, with ties ordered by Bit. Example: kept rows A(address 10,
                // bit 1), B(5, 0) and C(10, 0) become B, C, A after the bit sort and stay B, C, A
                // after the address sort.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                // Writes the reverse link: each DaliObject's ExternalID becomes the position of
                // its Modbus partner in the sorted list. In the example, B's DaliObject (slot 1)
                // gets 0, C's (slot 2) gets 1 and A's (slot 0) gets 2.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    int idExtObject = mInternal.EnabledMbsObjects[i].ExternalID;

                    if (idExtObject != -1)
                    {
                        DaliObject newObject = new DaliObject(mExternal.EnabledDlbjects[idExtObject]);
                        newObject.ExternalID = (short)i;
                        mExternal.EnabledDlbjects[idExtObject] = newObject; //We assign a value to address
                    }
                }

                // CreateLinkTable collects each DaliObject's ExternalID and ConversionID, so it
                // runs after both the reverse-link loop above and the conversions step.
                CreateConversionsTable();
                CreateLinkTable();
                mExternal.MountEnabledECGArray(); //Create a "DaliECG" object corresponding to all ECG (Broadcast, Group and Node)

                // Last thing to do before XBL creation, create external ID and set in config rows podll property
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // This loop must come last. It reads the Modbus ExternalID as an index into
                    // EnabledDlbjects and then overwrites it with the DALI external ID built from
                    // the DALI object and its port's ChannelID, after which the value is no longer
                    // an index.
                    MbsObject enabledMbsObject = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    DaliObject enabledDaliObject = new DaliObject(mExternal.EnabledDlbjects[enabledMbsObject.ExternalID]);
                    enabledMbsObject.ExternalID = JalvirixDali.ConstructDaliExternalID(enabledDaliObject, mExternal.PortsList[enabledDaliObject.PortIndex].ChannelID);
                    mInternal.EnabledMbsObjects[i] = enabledMbsObject;
                }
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
        /// Rebuilds the project link table from empty. For each port, input device and instance,
        /// the enabled status objects are grouped by SignalIndex, with -1 excluded. Only groups of
        /// two or more get a link-table collection; a lone object keeps its own ExternalID and
        /// ConversionID.
        /// </summary>
        private void CreateLinkTable()
        {
            ProjectLinkTable.ClearTable();
            foreach (DaliPort port in mExternal.PortsList)
            {
                foreach (DaliInputDevice inputDevice in port.InputDeviceList)
                {
                    foreach (DaliInstance instance in inputDevice.Instances)
                    {
                        List<DaliObject> objects = mExternal.EnabledDlbjects.Where(x => x.IsStatus && x.PortIndex == port.Index && x.InputDeviceIndex == inputDevice.Idx && x.InstanceIndex == instance.Index).ToList();
                        foreach (int signalIndex in objects.Select(x => x.SignalIndex).Distinct().ToList())
                        {
                            List<DaliObject> grouppedObjects = objects.Where(x => x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();
                            if (grouppedObjects.Count > 1)
                            {
                                List<int> extIDs = new List<int>();
                                List<int> conIDs = new List<int>();
                                foreach (DaliObject obj in grouppedObjects)
                                {
                                    extIDs.Add(obj.ExternalID);
                                    conIDs.Add(obj.ConversionID);
                                }
                                // The collection is created from the members' current IDs. The
                                // returned base address then replaces each member's ExternalID,
                                // and ConversionID is set to 255 with UseLinkTable on.
                                int baseAddress = ProjectLinkTable.CreateLinkTableCollection(0, extIDs, conIDs);
                                for (int i = 0; i < grouppedObjects.Count; i++)
                                {
                                    if (grouppedObjects[i].SignalIndex == signalIndex)
                                    {
                                        // Members are found in EnabledDlbjects by ConfigID.
                                        // FindIndex returns the first match, and a member that is
                                        // not found (-1) is skipped.
                                        int ind = mExternal.EnabledDlbjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);
                                        if (ind != -1)
                                        {
                                            mExternal.EnabledDlbjects[ind].UseLinkTable = true;
                                            mExternal.EnabledDlbjects[ind].ExternalID = (short)baseAddress;
                                            mExternal.EnabledDlbjects[ind].ConversionID = 255;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Internal conversions go into the shared ActiveConversions list before the external ones.
        /// A failure is only logged, so PreXBLActions carries on with whatever conversions were
        /// added before it.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions); // First the Internal variables are created and then the external
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions); // If any internal was added we don't want to reemplace the value.
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// No steps run after XBL creation; this always reports success with an empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The || stops at the first failure, so the external check runs only if the internal
            // one passed. messageError comes from whichever check ran last.
            if (!mInternal.CheckObjectsAfterXblActions(out messageError) || !mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Update
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Only the element at index 3 of the XBL info is read, and it must be an XblNode.
                // A short list, a wrong type or a failure inside the DALI update is logged and
                // returns false.
                mExternal.UpdateParametersFromXBL((XblNode)xblInfo[3]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
            return true;
        }

        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            // Returns true with the low-Modbus message only for a connected device that reports
            // the IBOX_MBS_DALI application while the project's Modbus media is not RTU. A null or
            // disconnected device gives false.
            if (connectedDevice != null && connectedDevice.IsConnected && Convert.ToInt32(connectedDevice.AppId) == (int)AppId.IBOX_MBS_DALI)
            {
                if (mInternal.Media != (int)MbsMedia.RTU)
                {
                    message = Properties.Resources.message_low_mbs;
                    return true;
                }
            }
            return false;
        }

        public override void UpdateProjectLicense(string appLicense)
        {
            int license;
            // A non-numeric license string changes nothing, not even the DALI side. The
            // two-channel license value and 128 cap Modbus objects at 10000; any other number sets
            // -1, which GetMaxSignals then reports as it is.
            if (int.TryParse(appLicense, out license))
            {
                if (license == (int)AppId.IBOX_MBS_DALI_2CH || license == 128)
                    mInternal.MaxObjects = 10000;
                else
                    mInternal.MaxObjects = -1;
                mExternal.UpdateProjectLicense(license);
            }
        }

        public override int GetMaxLicense()
        {
            // One DALI port maps to the IBOX_MBS_DALI_2CH license value and any other port count
            // maps to 128. These match the Channel A and Channel A + Channel B labels in
            // GetLicenseComment.
            if (mExternal.PortsList.Count == 1)
                return (int)AppId.IBOX_MBS_DALI_2CH;
            else
                return 128;
        }

        public override int GetActiveSignals()
        {
            int count = 0;
            // Counts rows whose Modbus object is enabled and whose DALI object passes
            // IsEnabledDevice. PreXBLActions filters with IsValidDevice instead, so this count
            // uses its own test, not the one that chooses the XBL rows.
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                    count++;
            }
            return count;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            // Fixed limit used when no device is connected; it equals the MaxObjects value set for
            // the two recognised licenses.
            return 10000;
        }

        internal static string GetLicenseComment(string appLicense)
        {
            // Only the two license values recognised by UpdateProjectLicense get a channel label;
            // every other number gives "-".
            switch (Convert.ToInt32(appLicense))
            {
                case (int)AppId.IBOX_MBS_DALI_2CH: return "Channel A";
                case 128: return "Channel A + Channel B";
                default: return "-";
            }
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            // The original sender is replaced by an empty string before the event is raised again.
            UpdateSignalsGridView.Invoke("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // Expects the sender to be the CellModificationModel of the changed cell and passes it
            // on as sender, so the grid can refresh only that cell.
            CellModificationModel cell = (CellModificationModel)sender;
            UpdateThisSignalGridView.Invoke(cell, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            // Passes the internal object's auto-enum notification through unchanged, sender
            // included.
            AutoEnumColMainHandler.Invoke(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            // Raised from the DALI side when a change needs manual saving; forwarded with an empty
            // string as sender.
            UpdateNeedSave.Invoke("", e);
        }

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Cell 0 holds the 1-based row number, so row 1 maps to MbsObjects[0]. Only fixed
            // objects are changed; other rows come back as they were given.
            int indexObj = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            if (mInternal.MbsObjects[indexObj].IsFixed)
            {
                dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
                // Fixed rows keep their address locked only in the FIXED and V4_COMP address
                // modes. Other modes let the user move them.
                if (mInternal.AddressMode == MbsAddressMode.FIXED || mInternal.AddressMode == MbsAddressMode.V4_COMP)
                    dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;
                else
                    dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = false;
                dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
                // External columns sit after the internal ones in each row, so their indexes add
                // ColumnsCount. For example, with 10 internal columns an external column index of
                // 1 is cell 11.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_PORT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_ECG].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TRIGPOLL].ReadOnly = true;
            }
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per Modbus object, in list order: internal cells first, DALI cells
        /// after them, then extra conversion parameters when conversions are enabled. On any
        /// exception the error is logged, rows is null and the message is the grid error plus the
        /// exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataGridViewRow, i, false);
                    mExternal.PopulateRow(ref dataGridViewRow, i);
                    if (ConversionsEnabled())
                        PopulateExtraParameters(ref dataGridViewRow, i);

                    Color textColor = new Color();
                    // Text is greyed when the DALI object at the same index fails IsEnabledDevice,
                    // the same test GetActiveSignals counts with.
                    if (!mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                    {
                        textColor = JalvirixColors.FORE_CELL_DISABLED;
                    }
                    else
                    {
                        textColor = JalvirixColors.FORE_CELL_ENABLED;
                    }

                    foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                    {
                        // Back colour priority is general objects first, then virtual ones, then
                        // rows whose cell 1 converts to true. A row matching none of these keeps
                        // the back colour its cells already have.
                        if (mInternal.MbsObjects[i].IsGeneral)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        else if (mInternal.MbsObjects[i].IsVirtual)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value) == true)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;

                        cell.Style.ForeColor = textColor;
                    }
                    // The row is added before the visual and fixed-row passes, so Count - 1 is
                    // this row's index. Both calls then adjust the row object already in the list.
                    dataGridViewRows.Add(dataGridViewRow);
                    ApplyRowVisualization(dataGridViewRow, i);
                    CheckThisRowSpecific(dataGridViewRow, -1, dataGridViewRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = dataGridViewRows;
            errorMessage = "";
            return true;
        }
        #endregion
    }
}
