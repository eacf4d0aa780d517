/*
 * Couples a KNX internal protocol with a DALI external protocol in one project. The constructor
 * builds an InternalKnx and an ExternalDali and relays their events to the grid and save-state
 * events this class exposes. Both sides are indexed in parallel, so KNX object i and DALI object i
 * form one grid row and, when enabled, one pair in the XBL output. Before the XBL is built,
 * PreXBLActions keeps only enabled pairs, builds conversions and then points each KNX ExternalID
 * at its DALI object. A list of group address overrides is loaded from and saved to a DefaultGA
 * XML node and checked against addresses computed from unit, group, signal and instance indices.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using System.Xml;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Properties;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxDali : IntesisProject
    {

        #region constant for DALI homekit lights. Detailed description has to be find in DALI object

        // DAL_Err
        public const int SIG_KNX_DALI_ERR = 0;
        /// <summary>
        /// Per-unit signal indices; GetDefaultGAValue uses each index of this range directly as the
        /// last level of the unit's default group address.
        /// </summary>
        public const int SIG_KNX_DALI_TRIGGER_MULTISTATUS = 4;
        public const int SIG_KNX_DALI_STATUS = 5;
        public const int SIG_KNX_DALI_ACTUAL_LVL = 6;
        public const int SIG_KNX_DALI_DEVICE_TYPE = 7;
        public const int SIG_KNX_DALI_PHYSICAL_MINIMUM = 8;
        public const int SIG_KNX_DALI_MIN_LVL = 9;
        public const int SIG_KNX_DALI_MAX_LVL = 10;
        public const int SIG_KNX_DALI_POWERON_LVL = 11;
        public const int SIG_KNX_DALI_SYSFAILURE_LVL = 12;
        public const int SIG_KNX_DALI_FADETIME = 13;
        public const int SIG_KNX_DALI_FADERATE = 14;
        public const int SIG_KNX_DALI_ARC_POWERLVL = 15;
        public const int SIG_KNX_DALI_ARC_POWERONOFF = 16;
        public const int SIG_KNX_DALI_STEP_UPDOWN = 17;
        public const int SIG_KNX_DALI_RECALL_MINLEVEL = 18;
        public const int SIG_KNX_DALI_RECALL_MAXLEVEL = 19;
        public const int SIG_KNX_DALI_GOTO_SCENE = 20;
        public const int SIG_KNX_DALI_STORE_CURRLEVEL_ASSCENE = 21;
        public const int SIG_KNX_DALI_CLEARREMOVE_SCENE = 22;
        public const int SIG_KNX_DALI_ADD_GROUP = 23;
        public const int SIG_KNX_DALI_DEL_GROUP = 24;
        public const int SIG_KNX_DALI_SET_FADETIME = 25;
        public const int SIG_KNX_DALI_SET_FADERATE = 26;
        public const int SIG_KNX_DALI_SET_MINLVL = 27;
        public const int SIG_KNX_DALI_SET_MAXLVL = 28;
        public const int SIG_KNX_DALI_SET_POWERON_LVL = 29;
        public const int SIG_KNX_DALI_SET_SYSFAILURE_LVL = 30;
        public const int SIG_KNX_DALI_BURNINTIME_PERIOD = 35;
        #endregion

        #region constant for Emergency lights. Detailed description has to be find in DALI object

        /// <summary>
        /// Emergency signal indices; GetDefaultGAValue subtracts SIG_KNX_DALI_POWERON_LVL (11) from
        /// them, so 42..73 become address offsets 31..62 under the unit's main and middle group.
        /// </summary>
        public const int SIG_KNX_DALI_EMG_FAIL_STATUS = 42;
        public const int SIG_KNX_DALI_EMG_MODE = 43;
        public const int SIG_KNX_DALI_EMG_STATUS = 44;
        public const int SIG_KNX_DALI_EMG_BATTCHARGE = 45;
        public const int SIG_KNX_DALI_EMG_FUNCTEST_TIMING = 46;
        public const int SIG_KNX_DALI_EMG_DURTEST_TIMING = 47;
        public const int SIG_KNX_DALI_EMG_FUNCTEST_INTERVAL = 48;
        public const int SIG_KNX_DALI_EMG_DURTEST_INTERVAL = 49;
        public const int SIG_KNX_DALI_EMG_TESTEXEC_TOUT = 50;
        public const int SIG_KNX_DALI_EMG_PROLONGTIME = 51;
        public const int SIG_KNX_DALI_EMG_DURATIONTEST_RES = 52;
        public const int SIG_KNX_DALI_EMG_OPERATIONTIME = 53;
        public const int SIG_KNX_DALI_EMG_EMERGENCY_LEVEL = 54;
        public const int SIG_KNX_DALI_EMG_EMERGENCY_MINLEVEL = 55;
        public const int SIG_KNX_DALI_EMG_EMERGENCY_MAXLEVEL = 56;
        public const int SIG_KNX_DALI_EMG_RATED_DURATION = 57;
        public const int SIG_KNX_DALI_EMG_FEATURES = 58;
        public const int SIG_KNX_DALI_EMG_EMERGENCY_TIME = 59;
        public const int SIG_KNX_DALI_EMG_REST = 60;
        public const int SIG_KNX_DALI_EMG_INHIBIT = 61;
        public const int SIG_KNX_DALI_EMG_RESET_INHIBIT = 62;
        public const int SIG_KNX_DALI_EMG_START_FUNC_TEST = 63;
        public const int SIG_KNX_DALI_EMG_START_DURATION_TEST = 64;
        public const int SIG_KNX_DALI_EMG_STOP_TEST = 65;
        public const int SIG_KNX_DALI_EMG_RESET_FUNC_TEST = 66;
        public const int SIG_KNX_DALI_EMG_RESET_DURATION_TEST = 67;
        public const int SIG_KNX_DALI_EMG_RESET_LAMPTIME = 68;
        public const int SIG_KNX_DALI_EMG_STORE_TEST_TOUT = 69;
        public const int SIG_KNX_DALI_EMG_STORE_PROLONGTIME = 70;
        public const int SIG_KNX_DALI_EMG_STORE_FUNCTEST_INTERVAL = 71;
        public const int SIG_KNX_DALI_EMG_STORE_FUNCDUR_INTERVAL = 72;
        public const int SIG_KNX_DALI_EMG_STORE_EMG_LEVEL = 73;

        #endregion

        #region constant for LED lights. Detailed description has to be find in DALI object

        /// <summary>
        /// LED signal indices; GetDefaultGAValue subtracts SIG_KNX_DALI_EMG_DURTEST_INTERVAL (49)
        /// from them, so 80..93 become address offsets 31..44.
        /// </summary>
        public const int SIG_KNX_DALI_LED_FAIL_STATUS = 80;
        public const int SIG_KNX_DALI_LED_GEARTYPE = 81;
        public const int SIG_KNX_DALI_LED_DIMCURVE = 82;
        public const int SIG_KNX_DALI_LED_ALLOWED_OPMODES = 83;
        public const int SIG_KNX_DALI_LED_FEATURES = 84;
        public const int SIG_KNX_DALI_LED_REFRUNNING = 85;
        public const int SIG_KNX_DALI_LED_CURPROTECTOR = 86;
        public const int SIG_KNX_DALI_LED_OPMODE = 87;
        public const int SIG_KNX_DALI_LED_FAST_FADETIME = 88;
        public const int SIG_KNX_DALI_LED_MINFAST_FADETIME = 89;
        public const int SIG_KNX_DALI_LED_REF_SYSPOWER = 90;
        public const int SIG_KNX_DALI_LED_ENABLE_DISABLE_CURRPROTECT = 91;
        public const int SIG_KNX_DALI_LED_SELECT_DIMCURVE = 92;
        public const int SIG_KNX_DALI_LED_STORE_FASTFADETIME = 93;


        #endregion
        #region constant for group DALI homekit lights. Detailed description has to be find in DALI object

        /// <summary>
        /// Group signal indices start at 6400; GetDefaultGAValue subtracts this first value, so
        /// they become offsets 0..15 under main groups 9 and 10.
        /// </summary>
        public const int SIG_KNX_DALI_GROUP_ARCPOWER_LVL = 6400;
        public const int SIG_KNX_DALI_GROUP_ARC_POWERONOFF = 6401;
        public const int SIG_KNX_DALI_GROUP_STEP_UPDOWN = 6402;
        public const int SIG_KNX_DALI_GROUP_RECALL_MINLEVEL = 6403;
        public const int SIG_KNX_DALI_GROUP_RECALL_MAXLEVEL = 6404;
        public const int SIG_KNX_DALI_GROUP_GOTO_SCENE = 6405;
        public const int SIG_KNX_DALI_GROUP_STORE_CURRLEVAN_ASSCENE = 6406;
        public const int SIG_KNX_DALI_GROUP_CLEARREMOVE_SCENE = 6407;
        public const int SIG_KNX_DALI_GROUP_SET_FADETIME = 6408;
        public const int SIG_KNX_DALI_GROUP_SET_FADERATE = 6409;
        public const int SIG_KNX_DALI_GROUP_SET_MINLVL = 6410;
        public const int SIG_KNX_DALI_GROUP_SET_MAXLVL = 6411;
        public const int SIG_KNX_DALI_GROUP_SET_POWERON_LVLTIME = 6412;
        public const int SIG_KNX_DALI_GROUP_SET_SYSFAILURE_LVL = 6413;
        public const int SIG_KNX_DALI_GROUP_BURNINTIME_STATUS = 6414;
        public const int SIG_KNX_DALI_GROUP_BURNINTIME = 6415;

        #endregion

        #region constant for broadcast DALI homekit lights. Detailed description has to be find in DALI object

        /// <summary>
        /// Broadcast signal indices start at 6800; GetDefaultGAValue subtracts this first value and
        /// places them as 11/0/0 to 11/0/15.
        /// </summary>
        public const int SIG_KNX_DALI_BDCAST_ARCPOWER_LVL = 6800;
        public const int SIG_KNX_DALI_BDCAST_ARC_POWER_ONOFF = 6801;
        public const int SIG_KNX_DALI_BDCAST_STEP_UPDOWN = 6802;
        public const int SIG_KNX_DALI_BDCAST_RECALL_MINLEVEL = 6803;
        public const int SIG_KNX_DALI_BDCAST_RECALL_MAXLEVEL = 6804;
        public const int SIG_KNX_DALI_BDCAST_GOTO_SCENE = 6805;
        public const int SIG_KNX_DALI_BDCAST_STORE_CURRLVL_ASSCENE = 6806;
        public const int SIG_KNX_DALI_BDCAST_CLEARREMOVE_SCENE = 6807;
        public const int SIG_KNX_DALI_BDCAST_SET_FADERATE = 6808;
        public const int SIG_KNX_DALI_BDCAST_SET_FADETIME = 6809;
        public const int SIG_KNX_DALI_BDCAST_SET_MINLVL = 6810;
        public const int SIG_KNX_DALI_BDCAST_SET_MAXLVL = 6811;
        public const int SIG_KNX_DALI_BDCAST_SET_POWERON_LVL = 6812;
        public const int SIG_KNX_DALI_BDCAST_SET_SYSFAILURE_LVL = 6813;
        public const int SIG_KNX_DALI_BDCAST_BURNINTIME_STATUS = 6814;
        public const int SIG_KNX_DALI_BDCAST_BURNINTIME = 6815;

        #endregion


        #region constant for input dali occupancy and luminance sensors. Detailed description has to be find in DALI object

        /// <summary>
        /// Input sensor signal indices, in a range of their own far above the group and broadcast
        /// ranges.
        /// </summary>
        public const int SIG_KNX_DALI_OCC_INPVALUE = 14000;
        public const int SIG_KNX_DALI_LIGHT_INPVALUE = 14001;


        #endregion

        #region common project methods

        /// <summary>
        /// These events are raised by the relay handlers below with no null check, so the host must
        /// subscribe before the protocol objects fire their own events.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler AutoEnumKNXColMainHandler;

        /// <summary>
        /// Backing field for the mExternal property; the constructor assigns it through that
        /// property.
        /// </summary>
        QuameTix.Protocols.DALI.External.ExternalDali _mExternal;
        List<KnxComObject> knxObjectsForRestore;
        SelroTor.V6CommObject _mComm;
        /// <summary>
        /// Group address overrides, one entry per object whose address differs from the computed
        /// default. Entries are keyed by ECG, group, port, signal and instance index.
        /// </summary>
        List<GroupAddressDALI> defaultGAList;

        public QuameTix.Protocols.DALI.External.ExternalDali mExternal
        {
            get { return _mExternal; }
            set { _mExternal = value; }
        }
        public QuameTix.Protocols.KNX.Internal.InternalKnx mInternal { get; set; }

        public override AppId ApplicationID
        {
            get
            {
                return AppId.IBOX_KNX_DALI;
            }
        }
        #region  toda la inicialización del proyecto

        /// <summary>
        /// Wires both protocol objects to this project's relay handlers. The initializeForm flag is
        /// passed on to the base class, InternalKnx and ExternalDali alike.
        /// </summary>
        public JalvirixProjectKnxDali(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {




            this.AddressesStorer = new StoredHvacAddresses();



            // The KNX side reports grid refreshes, single-cell updates, auto-enumeration requests
            // and the DefaultGA XML node back to this class through these subscriptions.
            mInternal = new InternalKnx(initializeForm, DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += new EventHandler(UpdateSignals);
            mInternal.UpdateObjectInDataGridView += new EventHandler(UpdateThisSignal);
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            mInternal.ParseDefaultGANode += ParseDefaultGANode;

            knxObjectsForRestore = new List<KnxComObject>();

            // The DALI side is created for a KNX internal protocol. Its save-needed and
            // grid-refresh events are relayed, and the 301/302 and Rt features are turned off for
            // this application.
            mExternal = new QuameTix.Protocols.DALI.External.ExternalDali(Internal_Protocol.KNX, initializeForm, false, false);
            mExternal.UpdateNeedSave += new System.EventHandler(UpdateNeedSaveProtocol);
            mExternal.UpdateSignalsGridView += new EventHandler(UpdateSignals);
            mExternal.Enable301_302 = false;
            mExternal.EnableRtFeatures = false;


            // Starts with no overrides; ParseDefaultGANode replaces this list when a project file
            // holding a DefaultGA node is loaded.
            defaultGAList = new List<GroupAddressDALI>();
           


            // Registers OEM code 0 as this project's only OEM code in the constructor.
            OemCodes.Add(0);
        }

        /// <summary>
        /// Relays the KNX auto-enumeration request unchanged to the AutoEnumKNXColMainHandler
        /// subscriber.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler(sender, e);
        }

        /// <summary>
        /// Rebuilds the override list from the DefaultGA XML node passed as sender, with one entry
        /// per child element. Any earlier entries are dropped first, so loading twice leaves no
        /// duplicates.
        /// </summary>
        private void ParseDefaultGANode(object sender, EventArgs e)
        {
            defaultGAList = new List<GroupAddressDALI>();
            XmlNode daliGANode = (XmlNode)sender;
            foreach (XmlNode gaNode in daliGANode)
            {
                GroupAddressDALI gaDali;
                // ECGIdx, GroupIdx, PortIdx, SignalIdx and GA are read straight from the attribute
                // collection, so a child lacking any of them makes the parse throw.
                gaDali.ecgIdx = Convert.ToInt32(gaNode.Attributes["ECGIdx"].Value);
                gaDali.groupIdx = Convert.ToInt32(gaNode.Attributes["GroupIdx"].Value);
                gaDali.portIdx = Convert.ToInt32(gaNode.Attributes["PortIdx"].Value);
                gaDali.signalIdx = Convert.ToInt32(gaNode.Attributes["SignalIdx"].Value);
                // InstanceIdx is read with -1 as the fallback, so entries written without that
                // attribute load as non-instance entries.
                gaDali.instanceIndex = XmlUtils.GetAttributeWithDefault(gaNode, "InstanceIdx", -1);
                gaDali.groupAddress = gaNode.Attributes["GA"].Value;
                defaultGAList.Add(gaDali);
            }
        }
        #endregion 

        /// <summary>
        /// Records the group address typed for one DALI object. The sender is the new address text,
        /// and the first event argument is the object's index in DlObjects.
        /// </summary>
        private void UpdateGADefaultCollection(object sender, EventArgs e)
        {
            string newDptGA = (string)sender;
            int idx = (int)((MyEventArgs)e).Args[0]; // we take the incomp index
            // The key fields are read from the DALI object so the override matches the same tuple
            // that ParseDefaultGANode and PopulateDefaultGANode use.
            int portIdx = mExternal.DlObjects[idx].PortIndex;
            int ecgIdx = mExternal.DlObjects[idx].EcgIndex;
            int groupIdx = mExternal.DlObjects[idx].GroupIndex;
           
            int signalIdx = mExternal.DlObjects[idx].SignalIndex;
            int instanceIndex = mExternal.DlObjects[idx].InstanceIndex;
            // An address equal to the default is not stored, and an override already in the list
            // for the object is removed.
            if (newDptGA != GetDefaultGAValue(ecgIdx, groupIdx, signalIdx, instanceIndex))
            {
                // we search on the collection
                int index = defaultGAList.FindIndex(x => x.ecgIdx == ecgIdx && x.portIdx == portIdx && x.signalIdx == signalIdx 
                                                        && x.groupIdx == groupIdx && x.instanceIndex == instanceIndex);

                // No entry exists for this object yet, so a new override is appended.
                if (index == -1)
                {
                    GroupAddressDALI gaDali;
                    gaDali.ecgIdx = ecgIdx;
                    gaDali.portIdx = portIdx;
                    gaDali.groupIdx = groupIdx;
                    gaDali.signalIdx = signalIdx;
                    gaDali.instanceIndex = instanceIndex;
                    gaDali.groupAddress = newDptGA;
                    defaultGAList.Add(gaDali);
                }
                else // the object is already on the collection
                {
                    // GroupAddressDALI is copied out of the list by value, so it is changed and
                    // then written back; setting the field on the list element alone would not
                    // update the stored entry.
                    GroupAddressDALI gaDali = defaultGAList[index];
                    gaDali.groupAddress = newDptGA;
                    defaultGAList[index] = gaDali;
                }
            }
            else
            {
                // The new address equals the computed default, so any override for this object is
                // removed and the DefaultGA node stays minimal.
                defaultGAList.RemoveAll(x => x.ecgIdx == ecgIdx && x.portIdx == portIdx && x.signalIdx == signalIdx
                                            && x.groupIdx == groupIdx && x.instanceIndex == instanceIndex);
            }
        }

     

        /// <summary>
        /// Computes the default group address text for a signal. Units with no instance fill main
        /// groups 1..8, eight units per main group. Instances go to main group 12, DALI groups to 9
        /// and 10, and broadcast to 11. Example: unit 10, signal SIG_KNX_DALI_ACTUAL_LVL (6) gives
        /// "2/2/6".
        /// </summary>
        private string GetDefaultGAValue(int unitIdx, int groupIdx, int signalIdx, int instanceIdx)
        {
            ushort k;
         
            // Plain unit signal. Emergency and LED indices are first rebased so they fit as the
            // last address level; other unit signals are used as they are.
            if (unitIdx != -1 && instanceIdx == -1)
            {
                if (signalIdx >= SIG_KNX_DALI_EMG_FAIL_STATUS && signalIdx <= SIG_KNX_DALI_EMG_STORE_EMG_LEVEL)
                {
                    signalIdx -= SIG_KNX_DALI_POWERON_LVL;
                }
                else if (signalIdx >= SIG_KNX_DALI_LED_FAIL_STATUS && signalIdx <= SIG_KNX_DALI_LED_STORE_FASTFADETIME)
                {
                    signalIdx -= SIG_KNX_DALI_EMG_DURTEST_INTERVAL;
                }
                // Eight units per main group, with the middle group as the unit's position within
                // its block of eight. Example: unit 3 with emergency signal 42 gives 42 - 11 = 31,
                // so "1/3/31".
                if (unitIdx < 8)
                {
                    JalvirixKnx.ConvertStringToKNXAddress("1/" + (unitIdx).ToString() + "/" + (signalIdx).ToString(), out k);
                }
                else if (unitIdx < 16)
                {
                    JalvirixKnx.ConvertStringToKNXAddress("2/" + (unitIdx - 8).ToString() + "/" + (signalIdx).ToString(), out k);
                }
                else if (unitIdx < 24)
                {
                    JalvirixKnx.ConvertStringToKNXAddress("3/" + (unitIdx - 16).ToString() + "/" + (signalIdx).ToString(), out k);
                }
                else if (unitIdx < 32)
                {
                    JalvirixKnx.ConvertStringToKNXAddress("4/" + (unitIdx - 24).ToString() + "/" + (signalIdx).ToString(), out k);
                }
                else if (unitIdx < 40)
                {
                    JalvirixKnx.ConvertStringToKNXAddress("5/" + (unitIdx - 32).ToString() + "/" + (signalIdx).ToString(), out k);
                }
                else if (unitIdx < 48)
                {
                    JalvirixKnx.ConvertStringToKNXAddress("6/" + (unitIdx - 40).ToString() + "/" + (signalIdx).ToString(), out k);
                }
                else if (unitIdx < 56)
                {
                    JalvirixKnx.ConvertStringToKNXAddress("7/" + (unitIdx - 48).ToString() + "/" + (signalIdx).ToString(), out k);
                }
                else if (unitIdx < 64)
                {
                    JalvirixKnx.ConvertStringToKNXAddress("8/" + (unitIdx - 56).ToString() + "/" + (signalIdx).ToString(), out k);
                }
                else
                {
                    // Units 64 and above get no computed address and fall back to the numeric
                    // value 1.
                    k = 1;
                }
            }
            else if (instanceIdx != -1)//  // para mapear en las instancias el grupo 12 
            {
                    // Instance addresses pack sixteen units per middle group, with ten slots per
                    // unit. Example: unit 20, instance 3 gives 10 * 4 + 3 = 43 in middle group 1,
                    // so "12/1/43".
                    int addressAux = 10 * (unitIdx % 16) + instanceIdx;
                    if (unitIdx < 16)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress("12/0/" + (addressAux).ToString(), out k);
                    }
                    else if (unitIdx < 32)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress("12/1/" + (addressAux).ToString(), out k);
                    }
                    else if (unitIdx < 48)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress("12/2/" + (addressAux).ToString(), out k);
                    }
                    else if (unitIdx < 64)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress("12/3/" + (addressAux).ToString(), out k);
                    }
                    else
                    {
                        k = 0;
                        JalvirixKnx.ConvertKNXAddressToString(k, 3, mInternal.UseExtendedAddresses);
                    }
            }
            else if (groupIdx != -1)
            {
                // Group signals are rebased to 0..15. Groups 0..7 go to main group 9 and groups 8
                // and up to main group 10, each with the group's position as the middle group.
                // Example: group 9 with signal 6401 gives "10/1/1".
                signalIdx -= SIG_KNX_DALI_GROUP_ARCPOWER_LVL;
                if (groupIdx < 8)
                {
                    JalvirixKnx.ConvertStringToKNXAddress("9/" + (groupIdx).ToString() + "/" + (signalIdx).ToString(), out k);
                }
                else
                {
                    JalvirixKnx.ConvertStringToKNXAddress("10/" + (groupIdx - 8).ToString() + "/" + (signalIdx).ToString(), out k);
                }
            }
            else 
            {
                // No unit, instance or group is given, so the signal is treated as broadcast.
                // Example: signal 6805 gives "11/0/5".
                signalIdx -= SIG_KNX_DALI_BDCAST_ARCPOWER_LVL;
                JalvirixKnx.ConvertStringToKNXAddress("11/0/" + (signalIdx).ToString(), out k);
            }
            // The numeric address k is turned back into text in the project's current
            // extended-address mode, so the default matches the format stored for user-entered
            // addresses.
            return JalvirixKnx.ConvertKNXAddressToString(k, 3, mInternal.UseExtendedAddresses);
        }

        #region xml and xbl methods

        /// <summary>
        /// License information is requested only when the DALI side has exactly two ports.
        /// </summary>
        public override bool NeedLicenseInfo()
        {
            return (mExternal.PortsList.Count == 2);
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }


        public override bool HasS700ProjectAvailable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Writes one DefaultGAElement per override with the same attribute names that
        /// ParseDefaultGANode reads, so a save followed by a load gives back the same list.
        /// </summary>
        XmlElement PopulateDefaultGANode(XmlDocument xDoc)
        {
            XmlElement gaDefaultGroupNode = xDoc.CreateElement("DefaultGA");
            foreach (GroupAddressDALI gaElement in defaultGAList)
            {
                XmlElement gaXML = xDoc.CreateElement("DefaultGAElement");
                gaXML.SetAttribute("ECGIdx", gaElement.ecgIdx.ToString());
                gaXML.SetAttribute("GroupIdx", gaElement.groupIdx.ToString());
                gaXML.SetAttribute("PortIdx", gaElement.portIdx.ToString());
                gaXML.SetAttribute("SignalIdx", gaElement.signalIdx.ToString());
                gaXML.SetAttribute("InstanceIdx", gaElement.instanceIndex.ToString());
                gaXML.SetAttribute("GA", gaElement.groupAddress);
                gaDefaultGroupNode.AppendChild(gaXML);
            }
            return gaDefaultGroupNode;
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }
        /// <summary>
        /// The KNX protocol XML is produced first; the DefaultGA node is then added to the caller's
        /// node only when at least one override exists.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            XmlElement info = mInternal.GetXMLProtocol(node, xDoc);
            if (defaultGAList.Count != 0)
            {
                XmlElement gaNode = PopulateDefaultGANode(xDoc);
                node.AppendChild(gaNode);
            }
            return info;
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
            // -1 is passed through to the DALI side's XBL builder as its last argument.
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Prepares the enabled object lists that the XBL builders read. A KNX object and the DALI
        /// object at the same index are kept together only when the KNX object is enabled and the
        /// DALI device is valid.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // All enabled collections are replaced, so running this again does not add to the
                // results of an earlier run.
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledDlbjects = new List<DaliObject>();
                mExternal.EnabledDLECG = new List<List<DaliEcg>>();
                mExternal.EnabledInstances = new List<List<DaliInstance>>();
                mExternal.EnabledAreas = new List<List<DaliArea>>();
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    if (mInternal.KnxObjects[i].Enabled && mExternal.IsValidDevice(mExternal.DlObjects[i]))
                    {
                        // Both copies get the same ExternalID, their position in the enabled
                        // lists, which pairs them for the second loop below.
                        mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]) { ExternalID = (short)mInternal.EnabledKnxObjects.Count });
                        mExternal.EnabledDlbjects.Add(new DaliObject(mExternal.DlObjects[i]) { ExternalID = (short)mExternal.EnabledDlbjects.Count });
                    }
                }
                // Conversions are built from the freshly filtered lists, and the enabled ECG array
                // is mounted before ExternalIDs are rewritten.
                CreateConversionsTable();
                mExternal.MountEnabledECGArray();
                for (int n = 0; n < mInternal.EnabledKnxObjects.Count; n++)
                {
                    KnxComObject knxObjAux = new KnxComObject(mInternal.EnabledKnxObjects[n]);
                    // Uses the ExternalID set in the first loop as the index of the paired DALI
                    // object, then replaces it with an ID built from that object and its port's
                    // channel. This loop must run after the first one.
                    DaliObject dlObjAux = new DaliObject(mExternal.EnabledDlbjects[knxObjAux.ExternalID]);
                    knxObjAux.ExternalID = JalvirixDali.ConstructDaliExternalID(dlObjAux, mExternal.PortsList[dlObjAux.PortIndex].ChannelID);
                    mInternal.EnabledKnxObjects[n] = knxObjAux;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported with the resource error message, and the
                // method returns false.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resets the active conversion list and fills it from the KNX side first and then the DALI
        /// side, using the shared filters and operations. The mappings are taken from mRemappings.
        /// Errors are logged and not passed to the caller.
        /// </summary>
        void CreateConversionsTable()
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
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";

            return true;
        }

        /// <summary>
        /// The DALI check runs only if the KNX check passes, so messageError comes from whichever
        /// check ran last.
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

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// A license that does not parse as an integer is ignored. Otherwise the KNX object limit
        /// is set to 10000 whatever the value, and the parsed number goes to the DALI side.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int ints;
            if (Int32.TryParse(appLicense, out ints))
            {
                mInternal.MaxObjects = 10000;
                mExternal.UpdateProjectLicense(ints);
                mInternal.UpdateProjectLicense();
            }
        }
        #endregion

        #endregion

        #region app specific project methods

        /// <summary>
        /// One DALI port allows 64; any other port count, including zero, gives 128.
        /// </summary>
        public override int GetMaxLicense()
        {
            if (mExternal.PortsList.Count == 1)
            {
                return 64;
            }
            else
            {
                return 128;
            }
        }

        /// <summary>
        /// Counts enabled KNX objects, whether or not their DALI device is valid.
        /// </summary>
        public override int GetActiveSignals()
        {
            int count = 0;
            foreach (var obj in mInternal.KnxObjects)
            {
                if (obj.Enabled)
                {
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
            return 10000;
        }

        /// <summary>
        /// Labels a license value of 64 as "Channel B" and any other number as "-"; Convert.ToInt32
        /// throws on text that is not numeric.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (Convert.ToInt32(appLicense) == 64)
            {
                return "Channel B";
            }
            else
            {
                return "-";
            }
        }

        /// <summary>
        /// Relays a grid refresh from either protocol with an empty string as sender.
        /// </summary>
        void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// The sender from the KNX side is cast to CellModificationModel before being relayed, so
        /// it must be of that type.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel mCell = (CellModificationModel)sender;
            UpdateThisSignalGridView(mCell, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Sets the access-flag cells and read-only columns for one row. Cell 0 holds the 1-based
        /// row number, used here to find the DALI object.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            int extintIdx = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            DaliObject dalObj = new DaliObject(mExternal.DlObjects[extintIdx]);

            
            // SignalIndex 1 is only marked writable; its other flag cells are left unchanged.
            if (dalObj.SignalIndex == 1) // signal is write
            {
                dataGridViewRow.Cells[mInternal.COL_W].Value = "W";
            }
            else // not write
            {
                // Status signals are read-only, so the W, U and RI flags are cleared and only R is
                // shown.
                if (dalObj.IsStatus) // signal is one of the R read signals
                {
                    dataGridViewRow.Cells[mInternal.COL_W].Value = "  ";
                    dataGridViewRow.Cells[mInternal.COL_U].Value = "  ";
                    dataGridViewRow.Cells[mInternal.COL_RI].Value = "  ";
                    dataGridViewRow.Cells[mInternal.COL_R].Value = "R";
                }
                else // output signal R-W or R
                {
                    // Other signals are writable, and their T flag is cleared.
                    dataGridViewRow.Cells[mInternal.COL_T].Value = "  ";
                    dataGridViewRow.Cells[mInternal.COL_W].Value = "W";
                }
            }
            

            dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_PRIORITY].ReadOnly = true;
            // External columns come after all internal ones, so their indices are offset by the
            // KNX column count.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_ECG].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TRIGPOLL].ReadOnly = true;




            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per KNX object, joining the KNX columns and the DALI columns of the
        /// object at the same index.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> rowList = new List<DataGridViewRow>();
           

            try
            {
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    // Extra conversion parameters are added to the row only when conversions are
                    // enabled for the project.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    Color foreColor;
                    // Text is greyed when the DALI device is not enabled, whatever the object
                    // kind.
                    if (!mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                    {
                        foreColor = JalvirixColors.FORE_CELL_DISABLED;
                    }
                    else
                    {
                        foreColor = JalvirixColors.FORE_CELL_ENABLED;
                    }
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Background priority: general objects first, then virtual ones, then rows
                        // whose cell 1 converts to true. Other rows keep the default style.
                        if (mInternal.KnxObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.KnxObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cell.Style.ForeColor = foreColor;
                    }

                    rowList.Add(row);
                    // Visualization and row-specific flags are applied after the row is added,
                    // which still works because the list holds the same row object.
                    ApplyRowVisualization(row, i); //to hide columns which are not needed for this signal
                    CheckThisRowSpecific(row, i, -1);


                }
            }
            catch (Exception ex)
            {
                // On failure no partial rows are returned; rows is null and the error message
                // includes the exception text.
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }
            rows = rowList;
            errorMessage = "";
            return true;


        }
        #endregion
    }
}
