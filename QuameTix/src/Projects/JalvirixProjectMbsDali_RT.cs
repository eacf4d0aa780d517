/*
 * Pairs a Modbus-side protocol object (mInternal) with a DALI-side protocol object (mExternal) to
 * form one project for the RT platform. The constructor builds both sides and routes their events
 * out through this project's own events. XML load and save, XBL node creation and post-XBL checks
 * are each handed to the matching side. PreXBLActions must run before XBL generation: it pairs the
 * two sides' object lists by index, orders the enabled pairs by Modbus address, and builds the
 * conversion and link tables. It then stamps each Modbus object with an ID derived from its DALI
 * partner. License strings set how many Modbus objects the project may hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QuameTix.Protocols;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.MB;


namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali_RT : IntesisProject
    {
        /// <summary>
        /// DALI side of the project, created in the constructor. Its DlObjects list is read by the
        /// same index as mInternal.MbsObjects, so entry i on each side describes one signal.
        /// </summary>
        public Protocols.DALI.External.ExternalDali mExternal
        {
            get;
            set;
        }
        /// <summary>
        /// Modbus side of the project, created in the constructor. Its MbsObjects list runs
        /// parallel to mExternal.DlObjects.
        /// </summary>
        public Protocols.MB.Internal.InternalMbs mInternal
        {
            get;
            set;
        }

        public override event System.EventHandler UpdateSignalsGridView;
        public override event System.EventHandler UpdateThisSignalGridView;
        public override event System.EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler UpdateColumnNameGridView;

        /// <summary>
        /// Signal identifiers grouped by numeric range: per-device values below 100, colour, energy
        /// and diagnostic values from 25000, group commands around 6400, broadcast around 6800,
        /// areas around 6840, switch inputs around 6900, and input-device instances around 14000.
        /// In the shown code only GetMaxLicense reads one of them.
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
        public const int SIG_DALI_EMG_FAIL_STATUS = 42;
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
        public const int SIG_DALI_LED_FAIL_STATUS = 80;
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
        public const int SIG_DALI_LED_STORE_FASTFADETIME = 93;
        public const int SIG_DALI_COLOUR_STORE_AS_SCENE = 25000;
        public const int SIG_DALI_COLOUR_CLEAR_FROM_SCENE = 25001;
        public const int SIG_DALI_COLOUR_ARC_LEVEL = 25002;
        public const int SIG_DALI_COLOUR_ARC_WHITE_LEVEL_RGBW = 25004;
        public const int SIG_DALI_COLOUR_TC_STEP_WARMER_COOLER = 25005;
        public const int SIG_DALI_COLOUR_ACTUAL_COL_LVL = 25006;
        public const int SIG_DALI_COLOUR_ACTUAL_COL_WHITE_LVL = 25008;
        public const int SIG_DALI_COLOUR_POWER_ON = 25010;
        public const int SIG_DALI_COLOUR_POWER_ON_WHITE = 25012;
        public const int SIG_DALI_COLOUR_SYS_FAIL = 25014;
        public const int SIG_DALI_COLOUR_SYS_FAIL_WHITE = 25016;
        public const int SIG_DALI_COLOUR_MIN_COL_RANGE = 25018;
        public const int SIG_DALI_COLOUR_MAX_COL_RANGE = 25020;
        public const int SIG_DALI_COLOUR_SET_POWER_ON = 25022;
        public const int SIG_DALI_COLOUR_SET_POWER_ON_WHITE = 25024;
        public const int SIG_DALI_COLOUR_SET_SYS_FAIL = 25026;
        public const int SIG_DALI_COLOUR_SET_SYS_FAIL_WHITE = 25028;
        public const int SIG_DALI_COLOUR_SET_MIN_COL_LVL = 25030;
        public const int SIG_DALI_COLOUR_SET_MAX_COL_LVL = 25032;
        public const int SIG_DALI_ENERGY_ACTIVE_ENERGY = 25034;
        public const int SIG_DALI_ENERGY_ACTIVE_POWER = 25036;
        public const int SIG_DALI_ENERGY_APPARENT_ENERGY = 25038;
        public const int SIG_DALI_ENERGY_APPARENT_POWER = 25040;
        public const int SIG_DALI_ENERGY_ACTIVE_ENERGY_LOADSIDE = 25042;
        public const int SIG_DALI_ENERGY_ACTIVE_POWER_LOADSIDE = 25044;
        public const int SIG_DALI_DIAG_CTRL_GEAR_OP_TIME = 25046;
        public const int SIG_DALI_DIAG_CTRL_GEAR_START_COUNTER = 25048;
        public const int SIG_DALI_DIAG_CTRL_GEAR_TEMP = 25050;
        public const int SIG_DALI_DIAG_CTRL_GEAR_FAILURE = 25051;
        public const int SIG_DALI_DIAG_LIGHT_START_COUNTER_RESETTABLE = 25052;
        public const int SIG_DALI_DIAG_LIGHT_SET_START_COUNTER_RESETTABLE = 25054;
        public const int SIG_DALI_DIAG_LIGHT_START_COUNTER = 25056;
        public const int SIG_DALI_DIAG_LIGHT_ON_TIME_RESETTABLE = 25058;
        public const int SIG_DALI_DIAG_LIGHT_SET_ON_TIME_RESETTABLE = 25060;
        public const int SIG_DALI_DIAG_LIGHT_ON_TIME = 25062;
        public const int SIG_DALI_DIAG_LIGHT_TEMP = 25064;
        public const int SIG_DALI_DIAG_LAMP_FAILURE = 25065;
        public const int SIG_DALI_DIAG_RATED_MEDIAN_USE_FUL_LIFE_OF_LUMINAIRE = 25066;
        public const int SIG_DALI_DIAG_INT_CTRL_FEAR_REF_TEMP = 25067;
        public const int SIG_DALI_DIAG_RATED_MEDIAN_USE_FUL_LIGHT_SOURCE_STARTS = 25068;
        public const int SIG_DALI_GROUP_ARCPOWER_LVL = 6400;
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
        public const int SIG_DALI_GROUP_LIGHT_ACTIVE = 6415;
        public const int SIG_DALI_GROUP_BURNINTIME_STATUS = 6415;
        public const int SIG_DALI_GROUP_BURNINTIME = 6416;
        public const int SIG_DALI_GROUP_ARC_COL_LVL = 6416;
        public const int SIG_DALI_GROUP_ARC_COL_WHITE_LVL = 6417;
        public const int SIG_DALI_GROUP_COL_STEP_WARM_COOL = 6418;
        public const int SIG_DALI_BDCAST_ARCPOWER_LVL = 6800;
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
        public const int SIG_DALI_BDCAST_ARC_COL_LVL = 6815;
        public const int SIG_DALI_BDCAST_ARC_COL_WHITE_LVL = 6816;
        public const int SIG_DALI_BDCAST_COL_STEP_WARM_COOL = 6817;
        public const int SIG_DALI_BI_STATUS = 6900;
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
        public const int SIG_DALI_INPUTDEVICE_COMERROR = 13992;
        public const int SIG_DALI_INSTANCE_OCC_INPUTAVALUE = 14000;
        public const int SIG_DALI_INSTANCE_LIGHT_INPUTAVALUE = 14001;
        public const int SIG_DALI_INSTANCE_PUSH_EVENTS = 14002;
        public const int SIG_DALI_INSTANCE_PUSH_BUTTON_STUCK = 14003;
        public const int SIG_DALI_INSTANCE_ABS_INPUTAVALUE = 14004;
        public const int SIG_DALI_AREA_OCC_STATE = 6840;
        public const int SIG_DALI_AREA_LIGHT_AVARAGE = 6841;
        public const int SIG_DALI_AREA_DAYLIGHT_ACTIVE = 6842;

        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// The application ID depends on the OEM code: the DALLETRO OEM reports IBOX_MBTCP_DALI_i
        /// and every other OEM reports IBOX_MBS_DALI.
        /// </summary>
        public override AppId ApplicationID
        {
            get
            {
                if (JalvirixOem.Code == OemCode.DALLETRO)
                {
                    return AppId.IBOX_MBTCP_DALI_i;
                }
                return AppId.IBOX_MBS_DALI;
            }
        }

        /// <summary>
        /// Both sides must exist before any other member is used, since nearly every override
        /// dereferences mInternal or mExternal. Grid-refresh, auto-enumeration and need-save
        /// notifications from either side are re-raised through this project's events by the
        /// private handlers at the end of the class.
        /// </summary>
        public JalvirixProjectMbsDali_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();

            mInternal = new Protocols.MB.Internal.InternalMbs(false, initializeForm, 30000, false);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            _externalProtocol = _external;
            _internalProtocol = _internal;
            // The DALI side is given the internal protocol descriptor and has Enable301_302 and
            // EnableRtFeatures switched on for this RT project.
            mExternal = new Protocols.DALI.External.ExternalDali(_internal, initializeForm, true, true);
            mExternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mExternal.UpdateSignalsGridView += UpdateSignals;
            mExternal.Enable301_302 = true;
            mExternal.EnableRtFeatures = true;

            // Registers the current OEM code with the project's list of OEM codes.
            OemCodes.Add((int)JalvirixOem.Code);
        }

        /// <summary>
        /// License information is requested only when the DALI side has exactly two ports.
        /// </summary>
        public override bool NeedLicenseInfo()
        {
            return mExternal.PortsList.Count == 2;
        }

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
        /// The XML and XBL members that follow hand the work to the matching protocol side and
        /// return its result unchanged.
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

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Builds the enabled object lists that XBL generation reads. The step order matters: the
        /// DALI objects' ExternalID values are set to their sorted Modbus positions before
        /// CreateLinkTable collects them, and the final loop still needs each Modbus ExternalID to
        /// index EnabledDlbjects. Any exception is logged and the method returns false with a
        /// resource message. The enabled lists may then be left partly built.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // All enabled lists are replaced with new empty lists, so repeated calls start
                // clean and never append to an earlier run.
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledDlbjects = new List<DaliObject>();
                mExternal.EnabledDLECG = new List<List<DaliEcg>>();
                mExternal.EnabledInstances = new List<List<DaliInstance>>();
                mExternal.EnabledAreas = new List<List<DaliArea>>();

                // MbsObjects[i] and DlObjects[i] are paired by position, so DlObjects needs at
                // least as many entries as MbsObjects. A pair is kept only when the Modbus object
                // is enabled and the DALI side accepts the device.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsValidDevice(mExternal.DlObjects[i]))
                    {
                        MbsObject objI = new MbsObject(mInternal.MbsObjects[i]);
                        // For now the Modbus copy's ExternalID holds the index of its DALI partner
                        // in EnabledDlbjects. Both lists grow in step, so the value equals that
                        // index.
                        objI.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(objI);

                        mExternal.EnabledDlbjects.Add(new DaliObject(mExternal.DlObjects[i]));
                    }
                }

                // Enumerable.OrderBy is a stable sort, so sorting by Bit and then by Address
                // yields address order with bit order as the tie-break. For example, (addr 10, bit
                // 2), (addr 5, bit 0), (addr 10, bit 1) becomes (5,0), (10,1), (10,2).
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();        //First, order by bit default operation
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();    //Apply the BMS order after that, no bit order at this point

                // After sorting, each DALI object learns where its Modbus partner now sits. The
                // partner at sorted position j points to DALI index tmpIndex, so that DALI copy's
                // ExternalID becomes j.
                for (int j = 0; j < mInternal.EnabledMbsObjects.Count; j++)
                {
                    int tmpIndex = mInternal.EnabledMbsObjects[j].ExternalID;
                    if (tmpIndex != -1)
                    {
                        DaliObject dlObj = new DaliObject(mExternal.EnabledDlbjects[tmpIndex]);
                        dlObj.ExternalID = (short)j;
                        mExternal.EnabledDlbjects[tmpIndex] = dlObj;
                    }
                }

                // Conversions are built before the link table, because CreateLinkTable reads each
                // status object's ConversionID and ExternalID into the table.
                CreateConversionsTable();
                CreateLinkTable();

                mExternal.MountEnabledECGArray();

                mExternal.MountEnabledAreasArray();

                // Each Modbus ExternalID still holds its DALI partner's index in EnabledDlbjects.
                // It is replaced here with the ID returned by ConstructDaliExternalID, computed
                // from that DALI object and its port's ChannelID. Past this point the Modbus
                // ExternalID no longer indexes EnabledDlbjects.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    MbsObject mbsObj = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    DaliObject dObj = new DaliObject(mExternal.EnabledDlbjects[mbsObj.ExternalID]);

                    mbsObj.ExternalID = Protocols.DALI.JalvirixDali.ConstructDaliExternalID(dObj,
                        mExternal.PortsList[dObj.PortIndex].ChannelID);
                    mInternal.EnabledMbsObjects[i] = mbsObj;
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
        /// Merges status objects that read the same signal of the same input-device instance on the
        /// same port. The walk covers each port, each of its input devices and each instance. Where
        /// two or more enabled status objects share a SignalIndex other than -1, one link-table
        /// collection is made from their ExternalIDs and ConversionIDs. Each of those objects is
        /// then pointed at the collection: UseLinkTable is set, ExternalID becomes the collection
        /// index and ConversionID becomes 255. A signal used by only one object is left as it is.
        /// </summary>
        private void CreateLinkTable()
        {
            // The table is cleared first, so each PreXBLActions run rebuilds it from scratch.
            ProjectLinkTable.ClearTable();

            foreach (var port in mExternal.PortsList)
            {
                foreach (var inputDevice in port.InputDeviceList)
                {
                    foreach (var instance in inputDevice.Instances)
                    {
                        List<DaliObject> tmplist = mExternal.EnabledDlbjects.Where(x =>
                            x.IsStatus && x.PortIndex == port.Index && x.InputDeviceIndex == inputDevice.Idx &&
                            x.InstanceIndex == instance.Index).ToList();

                        foreach (int signalIndex in tmplist.Select(x => x.SignalIndex).Distinct().ToList())
                        {
                            // Objects with SignalIndex -1 are dropped here, so they never form a
                            // group even when several of them share that value.
                            List<DaliObject> grouppedObjects = tmplist.Where(x => x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();
                            if (grouppedObjects.Count > 1)
                            {
                                List<int> extIds = new List<int>();
                                List<int> convIds = new List<int>();

                                foreach (var gObj in grouppedObjects)
                                {
                                    extIds.Add(gObj.ExternalID);
                                    convIds.Add(gObj.ConversionID);
                                }

                                int linkTableIdx = ProjectLinkTable.CreateLinkTableCollection(0, extIds, convIds);
                                for (int i = 0; i < grouppedObjects.Count; ++i)
                                {
                                    if (grouppedObjects[i].SignalIndex == signalIndex)
                                    {
                                        // The matching enabled object is found by ConfigID. If
                                        // several objects share a ConfigID, only the first is
                                        // changed. If none matches, the object is skipped.
                                        int idx = mExternal.EnabledDlbjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);
                                        if (idx != -1)
                                        {
                                            mExternal.EnabledDlbjects[idx].UseLinkTable = true;
                                            mExternal.EnabledDlbjects[idx].ExternalID = (short)linkTableIdx;
                                            mExternal.EnabledDlbjects[idx].ConversionID = 255;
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
        /// Creates a new ActiveConversions list and lets the Modbus side and then the DALI side add
        /// their entries to it, using the project's filters and operations. An exception is only
        /// logged, so PreXBLActions carries on with whatever conversions were added before the
        /// failure.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// No work is needed after XBL generation; this always succeeds with an empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the DALI check runs only when the Modbus check passes.
        /// messageError therefore comes from whichever check ran last.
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
        /// Only the element at index 3 is used, and it must be an XblNode. A shorter list, a wrong
        /// type or a failure inside the DALI side is logged and gives false.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                mExternal.UpdateParametersFromXBL((XblNode)xblInfo[3]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true and sets the low-limitation message only when a connected device reports
        /// the GW_MBS_DALI application and the Modbus media is not TCP. A null or disconnected
        /// device gives false and leaves message untouched.
        /// </summary>
        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            if (connectedDevice != null && connectedDevice.IsConnected &&
                Convert.ToInt32(connectedDevice.AppId) == (int)AppId.GW_MBS_DALI && mInternal.Media != (int)MbsMedia.TCP)
            {
                message = Properties.Resources.message_low_mbs;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps the license to the Modbus object cap. For example, "128" and "-1" give 8830, while
        /// "64" or any other number such as "32" gives 4415. Text that does not parse gives 8830,
        /// and intAppLicense stays 0, which is the value then passed to the DALI side.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out int intAppLicense))
            {
                switch (intAppLicense)
                {
                    case -1:
                        mInternal.MaxObjects = 8830;
                        break;
                    case 64:
                        mInternal.MaxObjects = 4415;
                        break;
                    case 128:
                        mInternal.MaxObjects = 8830;
                        break;
                    default:
                        mInternal.MaxObjects = 4415;
                        break;
                }
            }
            else
            {
                mInternal.MaxObjects = 8830;
            }

            mExternal.UpdateProjectLicense(intAppLicense);
        }

        /// <summary>
        /// One port gives 64, the value of the constant used here, which matches the 64 license
        /// case above. Any other port count, including zero, gives 128.
        /// </summary>
        public override int GetMaxLicense()
        {
            if (mExternal.PortsList.Count == 1)
                return SIG_DALI_EMG_START_DURATION_TEST;
            else if (mExternal.PortsList.Count == 2)
                return 128;
            else
                return 128;
        }

        /// <summary>
        /// Counts the pairs the current settings allow, walking MbsObjects and DlObjects by the
        /// same index. The DALI test here is IsEnabledDevice.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            for (int i = 0; i < mInternal.MbsObjects.Count; ++i)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                {
                    activeSignals++;
                }
            }
            return activeSignals;
        }

        /// <summary>
        /// The cap is whatever UpdateProjectLicense last set on the Modbus side.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// A fixed limit that does not depend on the license or port count.
        /// </summary>
        public override int GetMaxSignalsDisconnected()
        {
            return 10000;
        }

        /// <summary>
        /// Converts with Convert.ToInt32, so text that is not a number throws FormatException,
        /// unlike the TryParse in UpdateProjectLicense. A null string converts to 0 and gives "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            switch (Convert.ToInt32(appLicense))
            {
                case 64:
                    return "Channel A";
                case 128:
                    return "Channel A + Channel B";
                default:
                    return "-";
            }
        }

        /// <summary>
        /// Re-raises grid refreshes from either protocol side, with string.Empty as the sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// The sender must be a CellModificationModel; any other sender type throws
        /// InvalidCastException here. That model is passed on as the sender of
        /// UpdateThisSignalGridView.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            var parameters = (CellModificationModel)sender;
            UpdateThisSignalGridView(parameters, e);
        }

        /// <summary>
        /// Passes the Modbus side's auto-enumeration request on unchanged, keeping the original
        /// sender.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Re-raises the DALI side's need-save notice, with string.Empty as the sender.
        /// </summary>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave(string.Empty, e);
        }
    }
}
