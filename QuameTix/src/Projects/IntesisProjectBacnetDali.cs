using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI;
using QuameTix.Properties;
using SelroTor;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    /// <summary>
    /// BACnet <-> DALI project
    /// </summary>
    public partial class JalvirixProjectBacnetDali : IntesisProject
    {
        /// <summary>
        /// Signals enums for BACnet <-> DALI
        /// </summary>
        public const int SIG_BAC_DALI_ERR = 0;
        /// <summary>
        /// The signal values form one contiguous run from 0 to 117, each used once, and are split
        /// into blocks by blank lines only.
        /// </summary>
        public const int SIG_BAC_DALI_TRIGGER_MULTISTATUS = 1;
        public const int SIG_BAC_DALI_STATUS = 2;
        public const int SIG_BAC_DALI_ACTUAL_LVL = 3;

        public const int SIG_BAC_DALI_DEVICE_TYPE = 4;
        public const int SIG_BAC_DALI_PHYSICAL_MINIMUM = 5;
        public const int SIG_BAC_DALI_MIN_LVL = 6;
        public const int SIG_BAC_DALI_MAX_LVL = 7;
        public const int SIG_BAC_DALI_POWERON_LVL = 8;
        public const int SIG_BAC_DALI_SYSFAILURE_LVL = 9;
        public const int SIG_BAC_DALI_FADETIME = 10;
        public const int SIG_BAC_DALI_FADERATE = 11;

        public const int SIG_BAC_DALI_ARC_POWERLVL = 12;
        public const int SIG_BAC_DALI_ARC_POWERONOFF = 13;
        public const int SIG_BAC_DALI_STEP_UPDOWN = 14;
        public const int SIG_BAC_DALI_RECALL_MINLEVEL = 15;
        public const int SIG_BAC_DALI_RECALL_MAXLEVEL = 16;
        public const int SIG_BAC_DALI_GOTO_SCENE = 17;
        public const int SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE = 18;
        public const int SIG_BAC_DALI_CLEARREMOVE_SCENE = 19;
        public const int SIG_BAC_DALI_SET_FADETIME = 20;
        public const int SIG_BAC_DALI_SET_FADERATE = 21;
        public const int SIG_BAC_DALI_SET_MINLVL = 22;
        public const int SIG_BAC_DALI_SET_MAXLVL = 23;
        public const int SIG_BAC_DALI_SET_POWERON_LVL = 24;
        public const int SIG_BAC_DALI_SET_SYSFAILURE_LVL = 25;
        public const int SIG_BAC_DALI_BURNINTIME_PERIOD = 26;

        public const int SIG_BAC_DALI_EMG_FAIL_STATUS = 27;
        public const int SIG_BAC_DALI_EMG_MODE = 28;
        public const int SIG_BAC_DALI_EMG_STATUS = 29;
        public const int SIG_BAC_DALI_EMG_BATTCHARGE = 30;
        public const int SIG_BAC_DALI_EMG_FUNCTEST_TIMING = 31;
        public const int SIG_BAC_DALI_EMG_DURTEST_TIMING = 32;
        public const int SIG_BAC_DALI_EMG_FUNCTEST_INTERVAL = 33;
        public const int SIG_BAC_DALI_EMG_DURTEST_INTERVAL = 34;
        public const int SIG_BAC_DALI_EMG_TESTEXEC_TOUT = 35;
        public const int SIG_BAC_DALI_EMG_PROLONGTIME = 36;
        public const int SIG_BAC_DALI_EMG_DURATIONTEST_RES = 37;
        public const int SIG_BAC_DALI_EMG_OPERATIONTIME = 38;
        public const int SIG_BAC_DALI_EMG_EMERGENCY_LEVEL = 39;
        public const int SIG_BAC_DALI_EMG_EMERGENCY_MINLEVEL = 40;
        public const int SIG_BAC_DALI_EMG_EMERGENCY_MAXLEVEL = 41;
        public const int SIG_BAC_DALI_EMG_RATED_DURATION = 42;
        public const int SIG_BAC_DALI_EMG_FEATURES = 43;
        public const int SIG_BAC_DALI_EMG_EMERGENCY_TIME = 44;
        public const int SIG_BAC_DALI_EMG_REST = 45;
        public const int SIG_BAC_DALI_EMG_INHIBIT = 46;
        public const int SIG_BAC_DALI_EMG_RESET_INHIBIT = 47;
        public const int SIG_BAC_DALI_EMG_START_FUNC_TEST = 48;
        public const int SIG_BAC_DALI_EMG_START_DURATION_TEST = 49;
        public const int SIG_BAC_DALI_EMG_STOP_TEST = 50;
        public const int SIG_BAC_DALI_EMG_RESET_FUNC_TEST = 51;
        public const int SIG_BAC_DALI_EMG_RESET_DURATION_TEST = 52;
        public const int SIG_BAC_DALI_EMG_RESET_LAMPTIME = 53;
        public const int SIG_BAC_DALI_EMG_STORE_TEST_TOUT = 54;
        public const int SIG_BAC_DALI_EMG_STORE_PROLONGTIME = 55;
        public const int SIG_BAC_DALI_EMG_STORE_FUNCTEST_INTERVAL = 56;
        public const int SIG_BAC_DALI_EMG_STORE_FUNCDUR_INTERVAL = 57;
        public const int SIG_BAC_DALI_EMG_STORE_EMG_LEVEL = 58;

        public const int SIG_BAC_DALI_LED_FAIL_STATUS = 59;
        public const int SIG_BAC_DALI_LED_GEARTYPE = 60;
        public const int SIG_BAC_DALI_LED_DIMCURVE = 61;
        public const int SIG_BAC_DALI_LED_ALLOWED_OPMODES = 62;
        public const int SIG_BAC_DALI_LED_FEATURES = 63;
        public const int SIG_BAC_DALI_LED_REFRUNNING = 64;
        public const int SIG_BAC_DALI_LED_CURPROTECTOR = 65;
        public const int SIG_BAC_DALI_LED_OPMODE = 66;
        public const int SIG_BAC_DALI_LED_FAST_FADETIME = 67;
        public const int SIG_BAC_DALI_LED_MINFAST_FADETIME = 68;
        public const int SIG_BAC_DALI_LED_REF_SYSPOWER = 69;
        public const int SIG_BAC_DALI_LED_ENABLE_DISABLE_CURRPROTECT = 70;
        public const int SIG_BAC_DALI_LED_SELECT_DIMCURVE = 71;
        public const int SIG_BAC_DALI_LED_STORE_FASTFADETIME = 72;

        public const int SIG_BAC_DALI_GROUP_ARCPOWER_LVL = 73;
        public const int SIG_BAC_DALI_GROUP_ARC_POWERONOFF = 74;
        public const int SIG_BAC_DALI_GROUP_STEP_UPDOWN = 75;
        public const int SIG_BAC_DALI_GROUP_RECALL_MINLEVEL = 76;
        public const int SIG_BAC_DALI_GROUP_RECALL_MAXLEVEL = 77;
        public const int SIG_BAC_DALI_GROUP_GOTO_SCENE = 78;
        public const int SIG_BAC_DALI_GROUP_STORE_CURRLEVAN_ASSCENE = 79;
        public const int SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE = 80;
        public const int SIG_BAC_DALI_GROUP_SET_FADETIME = 81;
        public const int SIG_BAC_DALI_GROUP_SET_FADERATE = 82;
        public const int SIG_BAC_DALI_GROUP_SET_MINLVL = 83;
        public const int SIG_BAC_DALI_GROUP_SET_MAXLVL = 84;
        public const int SIG_BAC_DALI_GROUP_SET_POWERON_LVLTIME = 85;
        public const int SIG_BAC_DALI_GROUP_SET_SYSFAILURE_LVL = 86;
        public const int SIG_BAC_DALI_GROUP_BURNINTIME_STATUS = 87;
        public const int SIG_BAC_DALI_GROUP_BURNINTIME = 88;

        public const int SIG_BAC_DALI_BDCAST_ARCPOWER_LVL = 89;
        public const int SIG_BAC_DALI_BDCAST_ARC_POWER_ONOFF = 90;
        public const int SIG_BAC_DALI_BDCAST_STEP_UPDOWN = 91;
        public const int SIG_BAC_DALI_BDCAST_RECALL_MINLEVEL = 92;
        public const int SIG_BAC_DALI_BDCAST_RECALL_MAXLEVEL = 93;
        public const int SIG_BAC_DALI_BDCAST_GOTO_SCENE = 94;
        public const int SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE = 95;
        public const int SIG_BAC_DALI_BDCAST_CLEARREMOVE_SCENE = 96;
        public const int SIG_BAC_DALI_BDCAST_SET_FADERATE = 97;
        public const int SIG_BAC_DALI_BDCAST_SET_FADETIME = 98;
        public const int SIG_BAC_DALI_BDCAST_SET_MINLVL = 99;
        public const int SIG_BAC_DALI_BDCAST_SET_MAXLVL = 100;
        public const int SIG_BAC_DALI_BDCAST_SET_POWERON_LVL = 101;
        public const int SIG_BAC_DALI_BDCAST_SET_SYSFAILURE_LVL = 102;
        public const int SIG_BAC_DALI_BDCAST_BURNINTIME_STATUS = 103;
        public const int SIG_BAC_DALI_BDCAST_BURNINTIME = 104;

        public const int SIG_BAC_DALI_ADDTOGROUP = 105;
        public const int SIG_BAC_DALI_REMOVEFROMGROUP = 106;

        public const int SIG_BAC_DALI_OCC_INPVALUE = 107;
        public const int SIG_BAC_DALI_LIGHT_INPVALUE = 108;
        public const int SIG_BAC_DALI_PUSH_RELEASED = 109;
        public const int SIG_BAC_DALI_PUSH_PRESSED = 110;
        public const int SIG_BAC_DALI_PUSH_SHORT_PRESS = 111;
        public const int SIG_BAC_DALI_PUSH_DOUBLE_PRESS = 112;
        public const int SIG_BAC_DALI_PUSH_LONG_PRESS_START = 113;
        public const int SIG_BAC_DALI_PUSH_LONG_PRESS_REPEAT = 114;
        public const int SIG_BAC_DALI_PUSH_LONG_PRESS_STOP = 115;
        public const int SIG_BAC_DALI_PUSH_FREE_STUCK = 116;
        public const int SIG_BAC_DALI_ABS_INPVALUE = 117;

        /// <summary>
        /// Extra MBS protocol
        /// </summary>
        InternalMbs mExtraMBS;

        /// <summary>
        /// Use this class for Jalvirix operations
        /// </summary>
        public QuameTix.Protocols.BAC.Internal.InternalBacNet mInternal { get; set; }

        /// <summary>
        /// Use this class for Jalvirix operations
        /// </summary>
        public QuameTix.Protocols.DALI.External.ExternalDali mExternal { get; set; }

        private const string ERROR_MAXOBJECTS = "MAXOBJECTS";

        /// <summary>
        /// Max number of characters in raw translation texts
        /// </summary>
        public const int MAX_LENGTH_STATETEXT = 24;

        /// <summary>
        /// Max number of characters in string signals
        /// </summary>
        public const int MAX_LENGTH_STRING = 32;

        /// <summary>
        /// Max number of characters in the box password
        /// </summary>
        public const int MAX_LENGTH_PWD = 20;

        //comunication with MAPS configuration tool
        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// Event that will be fired when the internal protocol signals data grid view need to be updated
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        /// <summary>
        /// Event that will be fired when a the internal protocol signal data grid view signal need to be updated
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;

        /// <summary>
        /// Event that will be fired when the project needs to be saved
        /// </summary>
        public override event EventHandler UpdateNeedSave;

        /// <summary>
        /// Event that will be fired when the signals data grid view updating must stop
        /// </summary>
        public override event EventHandler StopUpdateSignalsGridView;

        /// <summary>
        /// Return the application ID associated to the project
        /// </summary>
        public override AppId ApplicationID
        {
            get
            {
                // Only the BRARETIX OEM code picks between the two SCY IDs by port count; every
                // other OEM gets IBOX_BAC_DALI whatever the ports.
                if (JalvirixOem.Code == OemCode.BRARETIX)
                {
                    // More than one DALI port gives SCY_2DALI; a single port, or an empty port
                    // list, gives SCY_1DALI.
                    if (mExternal.PortsList.Count > 1)
                        return AppId.SCY_2DALI;
                    else
                        return AppId.SCY_1DALI;
                }
                else return AppId.IBOX_BAC_DALI;
            }
        }

        /// <summary>
        /// Create a new object to BACnet <-> DALI project
        /// </summary>
        /// <param name="_internal">Protocol for internal</param>
        /// <param name="_external">Protocol for external</param>
        /// <param name="initializeForm">False when protocol is used in backgroud - don't create any form/gridcontols associated to protocol, True otherwise</param>
        public JalvirixProjectBacnetDali(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            // Each project instance gets its own address store before the protocol objects are
            // built.
            AddressesStorer = new StoredHvacAddresses();
            // The BACnet side is always InternalBacNet whatever the _internal argument holds; that
            // argument is only kept in _internalType below, and initializeForm is passed on so
            // background use creates no forms.
            this.mInternal = new QuameTix.Protocols.BAC.Internal.InternalBacNet(initializeForm);
            // Both grid-refresh events of the BACnet object go to UpdateSignals and need-save goes
            // to UpdateNeedSaveProtocol, so edits in either protocol reach the same handlers of
            // this project.
            this.mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            this.mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            this.mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            this.mInternal.UpdateSignalsGridView += UpdateSignals;
            _internalType = _internal;
            this._externalType = _external;
            // The DALI side is created with BACNET named as its peer, whatever _internal holds,
            // and with the two flags after initializeForm fixed to true and false.
            this.mExternal = new QuameTix.Protocols.DALI.External.ExternalDali(Internal_Protocol.BACNET, initializeForm, true, false);
            this.mExternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            this.mExternal.UpdateSignalsGridView += UpdateSignals;
            // 301/302 support is switched on and RT features off for every project of this type,
            // right after the DALI object is created.
            this.mExternal.Enable301_302 = true;
            this.mExternal.EnableRtFeatures = false;

            // An MBS object exists from construction, so GetExtraXMLNode and CreateExtraXBLNode
            // always have an object to call even when no extra node is parsed; ParseExtraProtocol
            // may replace it later.
            this.mExtraMBS = new InternalMbs(true, initializeForm, 30000, false);
            // The current OEM code is added to OemCodes as an int.
            OemCodes.Add((int)JalvirixOem.Code);
        }

        /// <summary>
        /// Returns true only when there are exactly two ports; one port, or three, gives false.
        /// </summary>
        public override bool NeedLicenseInfo()
        {
            // Needed once a second port is added
            return mExternal.PortsList.Count == 2;
        }
        
        public override bool WiringDiagramAllowed()
        {
            // Wiring diagrams are allowed unconditionally for this project type.
            return true;    
        }

        /// <summary>
        /// Specifies if a S700 project is available for this project
        /// </summary>
        public override bool HasS700ProjectAvailable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Parse the internal protocol data in the nodes of a XML configuration file
        /// </summary>
        /// <param name="node">Xml node</param>
        public override void ParseInternalProtocol(System.Xml.XmlNode node)
        {
            // The whole node is handed to the BACnet object, which owns the layout of its section.
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Parse the external protocol
        /// </summary>
        /// <param name="node"></param>
        public override void ParseExternalProtocol(System.Xml.XmlNode node)
        {
            // The whole node is handed to the DALI object, which owns the layout of its section.
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Parse extra protocols
        /// </summary>
        /// <param name="node"></param>
        public override void ParseExtraProtocol(System.Xml.XmlNode node)
        {
            // The ProtocolType attribute chooses the parser; if the node has no such attribute the
            // collection indexer yields null and reading Value throws.
            switch (node.Attributes["ProtocolType"].Value.ToString())
            {
                case "MBS":
                    // A new MBS object, now with initializeForm true, replaces the one from the
                    // constructor before parsing, so parsed settings never mix with earlier ones.
                    this.mExtraMBS = new InternalMbs(true, true, 30000, false);
                    this.mExtraMBS.ParseProtocolXML(node);
                    break;
                // ASCII nodes, and nodes of any other type, are accepted and ignored, leaving
                // mExtraMBS unchanged.
                case "ASCII":
                    break;
            }
        }

        /// <summary>
        /// Writes the internal protocol in the XML node of configuration file
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xDoc"></param>
        /// <returns></returns>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The BACnet object writes its own section into the given node and returns the
            // element.
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Writes the external protocol in the XML node of configuration file
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xDoc"></param>
        /// <returns></returns>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Write the Extra XML node of configuration file
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xDoc"></param>
        /// <returns></returns>
        public override XmlElement GetExtraXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The extra section always comes from the MBS object, whatever InternalExtraProtocol
            // holds.
            return mExtraMBS.GetXMLProtocol(node, xDoc);
        }



        /// <summary>
        /// Create the XBL node nessessary in the confifruation file for the internal protocol
        /// </summary>
        /// <param name="internalNode"></param>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Create the XBL node nessessary in the confifruation file for the external protocol
        /// </summary>
        /// <param name="externalNode"></param>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            // The DALI builder is called with -1 as its third argument, passed through unchanged.
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Create the XBL node extra needeed in the configuration file for extra protocol
        /// </summary>
        /// <param name="extraNode"></param>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // The extra node is produced by the MBS object's CreateInternalXBLNode.
            return mExtraMBS.CreateInternalXBLNode(out extraNode, out messageError);
        }

        /// <summary>
        /// Enable EXtra Protocol
        /// </summary>
        /// <returns></returns>
        public override bool ExtraProtocolEnabled()
        {
            // Always true, so the extra protocol hooks above take part for every project of this
            // type.
            return true;
        }

        /// <summary>
        /// Actions needed to do before to create the configuration file for XBL
        /// </summary>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool PreXBLActions(out string messageError)
        {
            // messageError stays empty on success and holds the resource text after any failure.
            messageError = "";
            try
            {
                // The shared link table is emptied first so entries from an earlier generation
                // never survive into this one.
                ProjectLinkTable.ClearTable();

                // Only the MBS extra takes the three-way path; any other value of
                // InternalExtraProtocol builds the BACnet and DALI tables alone.
                if (this.InternalExtraProtocol == InternalExtra_Protocol.MBS)
                {
                    PreXBLActionsWithExtra();
                }
                else
                {
                    //Fill object enabled for BAC protocol
                    mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                    // Error signals are reset here; this branch adds none itself.
                    mInternal.ErrorSignals = new List<BACNetSrvObject>();

                    //Fill object enabled for DALI protocol
                    mExternal.EnabledDlbjects = new List<DaliObject>();

                    // ECGs
                    mExternal.EnabledDLECG = new List<List<DaliEcg>>();

                    mExternal.EnabledAreas = new List<List<DaliArea>>();

                    //Create enabled objects list without MBs logic
                    for (int i = 0; i < mInternal.BacObjects.Count; i++)
                        if (mInternal.BacObjects[i].Active && mExternal.IsValidDevice(mExternal.DlObjects[i]))
                        {
                            // BacObjects and DlObjects are parallel lists, so index i of one pairs
                            // with index i of the other, and a pair is enabled only when the
                            // BACnet object is active and the DALI device is valid. ExternalID is
                            // the enabled count before the add, which is the index the DALI
                            // partner gets in EnabledDlbjects: if only objects 0 and 2 qualify
                            // they get ExternalIDs 0 and 1.
                            mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i])
                            { ExternalID = (short)mInternal.EnabledBacObjects.Count });

                            mExternal.EnabledDlbjects.Add(new DaliObject(mExternal.DlObjects[i]));
                        }

                    // Sorting by ObjectID reorders only the BACnet list; each ExternalID still
                    // points at its DALI partner, which is why pairing rests on that ID and not on
                    // list position.
                    mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

                    // Fill Bac object aux table for simplify HiddesSize calculation Dlobjects to BacObjez conversion
                    mInternal.FillBacOnbjectAuxTable();

                    // Copy BacObj external indexes in Dlobjects
                    for (int cnt = 0; cnt < mInternal.BacObjectIdTable.Count; cnt++)
                    {
                        // ExternalID in the aux table is used as an index into EnabledDlbjects;
                        // entries holding -1 are skipped, and each other DALI object takes the
                        // position cnt of its BACnet entry in BacObjectIdTable as its ExternalID.
                        int Id = mInternal.BacObjectIdTable[cnt].ExternalID;
                        if (Id != -1)
                            mExternal.EnabledDlbjects[Id].ExternalID = (short)cnt;
                    }

                    // Conversion IDs must exist before the link tables, which read ConversionID
                    // from the DALI objects.
                    CreateConversionsTable();

                    // create link tables
                    foreach (var port in mExternal.PortsList)
                    {
                        foreach (var inputDevice in port.InputDeviceList)
                        {
                            foreach (var instance in inputDevice.Instances)
                            {
                                // Only status objects of this exact port, input device and
                                // instance are gathered, so signals of different instances are
                                // never linked together.
                                var dlObjects = mExternal.EnabledDlbjects.Where(
                                    x =>
                                    x.IsStatus &&
                                    x.PortIndex == port.Index &&
                                    x.InputDeviceIndex == inputDevice.Idx &&
                                    x.InstanceIndex == instance.Index).ToList();

                                // variable signal index
                                foreach (var signalIndex in dlObjects.Select(x => x.SignalIndex).Distinct().ToList())
                                {
                                    // Objects with SignalIndex -1 are dropped here, so they never
                                    // share a link table even when several of them occur.
                                    var grouppedObjects = dlObjects.Where(x => x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();

                                    //Create link table in second pass
                                    if (grouppedObjects.Count > 1)
                                    {
                                        // A link table is made only when two or more status
                                        // objects share a signal index; a lone object keeps its
                                        // own ExternalID and ConversionID.
                                        List<int> externalIds = new List<int>();
                                        List<int> conversionIds = new List<int>();

                                        foreach (var ob in grouppedObjects)
                                        {
                                            // IDs are collected before the loop below overwrites
                                            // them with the link table index.
                                            externalIds.Add(ob.ExternalID);
                                            conversionIds.Add(ob.ConversionID);
                                        }

                                        // The returned collection index becomes the shared
                                        // ExternalID of every object in the group; 0 is passed as
                                        // the first argument.
                                        int idx = ProjectLinkTable.CreateLinkTableCollection(0, externalIds, conversionIds);

                                        for (int i = 0; i < grouppedObjects.Count; i++)
                                        {
                                            if (grouppedObjects[i].SignalIndex == signalIndex)
                                            {
                                                // The list entry is found by ConfigID and updated
                                                // through its index; if no entry matches, index is
                                                // -1 and that object is left as it was.
                                                int index = mExternal.EnabledDlbjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);

                                                if (index != -1)
                                                {
                                                    mExternal.EnabledDlbjects[index].UseLinkTable = true;

                                                    mExternal.EnabledDlbjects[index].ExternalID = (short)idx;
                                                    // ConversionID is set to 255 once the object's real
                                                    // conversion ID has been stored in the link table
                                                    // collection.
                                                    mExternal.EnabledDlbjects[index].ConversionID = 255;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // generate ECG arrayd, moved from PostXBAactions
                    mExternal.MountEnabledECGArray();

                    for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                    {
                        // At this point each BACnet ExternalID is still its partner's index in
                        // EnabledDlbjects; it is read once to fetch that DALI object and is then
                        // replaced by the DALI external ID built from the object and its port's
                        // ChannelID, so this step cannot be repeated without rebuilding the lists
                        // first.
                        BACNetSrvObject bac = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                        DaliObject object_ = new DaliObject(mExternal.EnabledDlbjects[bac.ExternalID]);

                        bac.ExternalID = JalvirixDali.ConstructDaliExternalID(object_, mExternal.PortsList[object_.PortIndex].ChannelID);
                        this.mInternal.EnabledBacObjects[i] = bac;
                    }

                    // The counter is reset to 0 before the alarm and state tables are created, so
                    // each generation starts them from zero.
                    mInternal.ProcIdGenerator = 0;

                    // Create Alarm tables
                    mInternal.CreateAlarmFaultTables();

                    // create states table
                    mInternal.CreateStatesTable();
                }
            }
            catch (Exception err)
            {
                // Any exception from either branch, including those raised inside
                // PreXBLActionsWithExtra, is logged and reported as the generic pre-XBL error, and
                // the method returns false.
                SessionLog.WriteError(err);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Actions needed to do before to create the configuration file for XBL
        /// </summary>
        public void PreXBLActionsWithExtra()
        {
            // A new LinkTable replaces the one PreXBLActions has just cleared.
            ProjectLinkTable = new LinkTable();

            //Generate three tables. Dali + Bac + Extra
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledDlbjects = new List<DaliObject>();
            // ECGs
            mExternal.EnabledDLECG = new List<List<DaliEcg>>();
            mInternal.ErrorSignals = new List<BACNetSrvObject>();
            // Enabled instances are reset only on this path; the plain path leaves them as they
            // were.
            mExternal.EnabledInstances = new List<List<DaliInstance>>();
            mExternal.EnabledAreas = new List<List<DaliArea>>();
            // The MBS source list is emptied too; only EnabledMbsObjects is filled below.
            mExtraMBS.MbsObjects = new List<MbsObject>();
            mExtraMBS.EnabledMbsObjects = new List<MbsObject>();

            //Create enabled objects list
            int addrExtra = 0;
            // Same parallel-index pairing as the plain path, but every enabled pair also yields an
            // MbsObject made from the BACnet object, so the BACnet, DALI and MBS lists are
            // appended in step and share positions until they are sorted.
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
                if (mInternal.BacObjects[i].Active && mExternal.IsValidDevice(mExternal.DlObjects[i]))
                {
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i])
                    { ExternalID = mInternal.EnabledBacObjects.Count });

                    mExternal.EnabledDlbjects.Add(new DaliObject(mExternal.DlObjects[i]));

                    //Convert the BacNetObject in MbsObject
                    MbsObject extra = mExtraMBS.CreateMBSObjectExtra(mInternal.BacObjects[i], addrExtra);
                    // addrExtra advances by 2 when FormatExtra is 1 and by 1 otherwise: three
                    // enabled objects get addresses 0, 2, 4 in the first case and 0, 1, 2 in the
                    // second.
                    mExtraMBS.EnabledMbsObjects.Add(extra);
                    if (mExtraMBS.FormatExtra == 1) //F3
                        addrExtra++;
                    addrExtra++;
                }

            // Conversion IDs are created while the BACnet and MBS lists are still in the same
            // order.
            CreateConversionsTable();

            //Set Enabled Mbs the same conversion ID than Bac
            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                // Copying by index is valid only because this loop runs before the BACnet sort
                // below; moving it after the sort would give MBS objects the wrong conversion IDs.
                mExtraMBS.EnabledMbsObjects[i].ConversionID = mInternal.EnabledBacObjects[i].ConversionID;
            }

            // Unlike the plain path, BACnet ExternalIDs stay as positions in EnabledDlbjects on
            // this path and are not rewritten into DALI external IDs.
            mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

            // Fill Bac object aux table for simplify HiddesSize calculation Dlobjects to BacObjez conversion
            mInternal.FillBacOnbjectAuxTable();

            // generate ECG arrayd, moved from PostXBAactions
            mExternal.MountEnabledECGArray();

            // Sort MbsObject
            mExtraMBS.EnabledMbsObjects = mExtraMBS.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
            // OrderBy is stable, so sorting by Bit and then by Address leaves the list ordered by
            // Address, with Bit order kept among equal addresses.
            mExtraMBS.EnabledMbsObjects = mExtraMBS.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

            // Link tables are created only after every list has its final order and the ECG array
            // is mounted.
            CreateLinkTables();

            //Create exernalconversion table for Extra protocol
            int conversionId, extId, IndxSearch;

            for (int cnt = 0; cnt < mInternal.EnabledBacObjects.Count; cnt++)
            {
                //DALI --> EXTRA
                IndxSearch = mExternal.EnabledDlbjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[cnt].ConfigID);
                // Each cross reference is matched by ConfigID and not by position, because the
                // three lists were sorted differently; if nothing matches, FindIndex gives -1 and
                // the indexer throws, which PreXBLActions catches and reports.
                conversionId = mExternal.EnabledDlbjects[IndxSearch].ExternalID;
                // The DALI object's ExternalID is paired here with the BACnet position cnt.
                ProjectLinkTable.UpdateLinkTable(conversionId, cnt);

                //EXTRA --> DALI
                IndxSearch = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[cnt].ConfigID);
                extId = mExtraMBS.EnabledMbsObjects[IndxSearch].ExternalID;
                // The MBS object's ExternalID is paired with the same BACnet position cnt.
                ProjectLinkTable.UpdateLinkTable(extId, cnt);
            }

            for (int cntDali = 0; cntDali < mExternal.EnabledDlbjects.Count; cntDali++)
            {
                DaliObject object_ = mExternal.EnabledDlbjects[cntDali];
                // DALI entries are referenced by the constructed DALI external ID, built from the
                // object and its port's ChannelID, rather than by list position.
                int extIdDali = JalvirixDali.ConstructDaliExternalID(object_, mExternal.PortsList[object_.PortIndex].ChannelID);

                //DALI --> BAC
                IndxSearch = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExternal.EnabledDlbjects[cntDali].ConfigID);
                conversionId = mInternal.EnabledBacObjects[IndxSearch].ExternalID;
                // The BACnet partner's ExternalID is used as it stands, paired with the DALI
                // external ID.
                ProjectLinkTable.UpdateLinkTable(conversionId, extIdDali);

                //DALI--> EXTRA
                IndxSearch = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mExternal.EnabledDlbjects[cntDali].ConfigID);
                extId = mExtraMBS.EnabledMbsObjects[IndxSearch].ExternalID;
                // The MBS partner's ExternalID is increased by 1 before pairing, unlike the BACnet
                // value just above.
                ProjectLinkTable.UpdateLinkTable(extId + 1, extIdDali);
            }

            for (int cntMbs = 0; cntMbs < mExtraMBS.EnabledMbsObjects.Count; cntMbs++)
            {
                //EXTRA --> BAC
                IndxSearch = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[cntMbs].ConfigID);
                conversionId = mInternal.EnabledBacObjects[IndxSearch].ExternalID;
                // Both references from the MBS side add 1 to the partner's ExternalID and pair it
                // with the MBS position cntMbs.
                ProjectLinkTable.UpdateLinkTable(conversionId + 1, cntMbs);

                //EXTRA --> DALI
                IndxSearch = mExternal.EnabledDlbjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[cntMbs].ConfigID);
                conversionId = mExternal.EnabledDlbjects[IndxSearch].ExternalID;
                ProjectLinkTable.UpdateLinkTable(conversionId + 1, cntMbs);
            }

            // As on the plain path, the counter is reset before the alarm and state tables are
            // rebuilt.
            mInternal.ProcIdGenerator = 0;
            // Create Alarm tables
            mInternal.CreateAlarmFaultTables();

            // create states table
            mInternal.CreateStatesTable();
        }
    }
}
