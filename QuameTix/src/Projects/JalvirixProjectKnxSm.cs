/*
 * Project type that pairs a KNX HVAC protocol (mInternal) with an SM protocol (mExternal), so that
 * the KNX object at position i in mInternal.KnxObjects belongs with the SM object at position i in
 * mExternal.SmObjects. The constructor builds both sides and forwards the KNX side's events to
 * this project's events, and XML and XBL reading and writing are passed to the matching protocol.
 * Before XBL generation, PreXBLActions copies the enabled object pairs, builds the conversion
 * table, joins SM status objects that share a unit and signal index into link-table entries, and
 * then rewrites each KNX object's ExternalID to point at its SM object. License values set the
 * object and unit limits, and PopulateSignalsGridView builds one grid row per object pair while
 * holding UpdateSignalsMutex.
 */
#region References
using PeterO.Cbor;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.SM;
using QuameTix.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
#endregion

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxSm : IntesisProject
    {
        #region Constants 

        /// <summary>
        /// Signal index constants; the two OU_ constants share the value 0, and the ALL_ group
        /// below numbers project-wide signals from 1 to 10.
        /// </summary>
        const int SIG_KNX_SM_OU_COMM_ERROR = 0;
        const int SIG_KNX_SM_OU_ADDRESSING_ERROR = 0;

        const int SIG_KNX_SM_ALL_ONOFF = 1;
        const int SIG_KNX_SM_ALL_OPMODE_HVAC = 2;
        const int SIG_KNX_SM_ALL_OPMODE_1BYTE = 3;
        const int SIG_KNX_SM_ALL_OPMODE_LEGACY = 4;
        const int SIG_KNX_SM_ALL_FANSPEED = 5;
        const int SIG_KNX_SM_ALL_FANSPEED_AUTO = 6;
        const int SIG_KNX_SM_ALL_VANEPOSITION = 7;
        const int SIG_KNX_SM_ALL_SETPOINT = 8;
        const int SIG_KNX_SM_ALL_VENT_ONOFF = 9;
        const int SIG_KNX_SM_ALL_HOTWATER_ONOFF = 10;

        /// <summary>
        /// Per-unit signal indices from 0 to 122, mostly in C_/S_ pairs with adjacent values. The
        /// numeric values are also used as thresholds and limits elsewhere in this class, so
        /// renumbering them changes that behaviour too.
        /// </summary>
        const int SIG_KNX_SM_IU_C_ONOFF = 0;
        const int SIG_KNX_SM_IU_S_ONOFF = 1;
        const int SIG_KNX_SM_IU_C_OPMODE_HVAC = 2;
        const int SIG_KNX_SM_IU_S_OPMODE_HVAC = 3;
        const int SIG_KNX_SM_IU_C_OPMODE_1BYTE = 4;
        const int SIG_KNX_SM_IU_S_OPMODE_1BYTE = 5;
        const int SIG_KNX_SM_IU_C_OPMODE_LEGACY = 6;
        const int SIG_KNX_SM_IU_S_OPMODE_LEGACY = 7;
        const int SIG_KNX_SM_IU_C_MODE_COOLHEAT = 8;
        const int SIG_KNX_SM_IU_S_MODE_COOLHEAT = 9;
        const int SIG_KNX_SM_IU_C_MODEON_HEAT = 10;
        const int SIG_KNX_SM_IU_C_MODEON_COOL = 11;
        const int SIG_KNX_SM_IU_C_MODE_AUTO = 12;
        const int SIG_KNX_SM_IU_S_MODE_AUTO = 13;
        const int SIG_KNX_SM_IU_C_MODE_HEAT = 14;
        const int SIG_KNX_SM_IU_S_MODE_HEAT = 15;
        const int SIG_KNX_SM_IU_C_MODE_COOL = 16;
        const int SIG_KNX_SM_IU_S_MODE_COOL = 17;
        const int SIG_KNX_SM_IU_C_MODE_FAN = 18;
        const int SIG_KNX_SM_IU_S_MODE_FAN = 19;
        const int SIG_KNX_SM_IU_C_MODE_DRY = 20;
        const int SIG_KNX_SM_IU_S_MODE_DRY = 21;
        const int SIG_KNX_SM_IU_C_MODE_COOLSTORAGE = 22;
        const int SIG_KNX_SM_IU_S_MODE_COOLSTORAGE = 23;
        const int SIG_KNX_SM_IU_C_MODE_HEATSTORAGE = 24;
        const int SIG_KNX_SM_IU_S_MODE_HEATSTORAGE = 25;
        const int SIG_KNX_SM_IU_C_FANSPEED_ENUM = 26;
        const int SIG_KNX_SM_IU_S_FANSPEED_ENUM = 27;
        const int SIG_KNX_SM_IU_C_FANSPEED_SCALE = 28;
        const int SIG_KNX_SM_IU_S_FANSPEED_SCALE = 29;
        const int SIG_KNX_SM_IU_C_FANSPEED_LOW = 30;
        const int SIG_KNX_SM_IU_S_FANSPEED_LOW = 31;
        const int SIG_KNX_SM_IU_C_FANSPEED_MID = 32;
        const int SIG_KNX_SM_IU_S_FANSPEED_MID = 33;
        const int SIG_KNX_SM_IU_C_FANSPEED_HIGH = 34;
        const int SIG_KNX_SM_IU_S_FANSPEED_HIGH = 35;
        const int SIG_KNX_SM_IU_C_FANSPEED_MANAUTO = 36;
        const int SIG_KNX_SM_IU_S_FANSPEED_MANAUTO = 37;
        const int SIG_KNX_SM_IU_C_VANES_SWING = 38;
        const int SIG_KNX_SM_IU_S_VANES_SWING = 39;
        const int SIG_KNX_SM_IU_C_SETPOINT = 40;
        const int SIG_KNX_SM_IU_S_SETPOINT = 41;
        const int SIG_KNX_SM_IU_S_AC_TEMP = 42;
        const int SIG_KNX_SM_IU_C_KNX_TEMP = 43;
        const int SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_IU = 44;
        const int SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU = 45;
        const int SIG_KNX_SM_IU_C_DISCH_SETPOINT_COOL_AHU = 46;
        const int SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_AHU = 47;
        const int SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_IU = 48;
        const int SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_IU = 49;
        const int SIG_KNX_SM_IU_C_DISCH_SETPOINT_HEAT_AHU = 50;
        const int SIG_KNX_SM_IU_S_DISCH_SETPOINT_HEAT_AHU = 51;
        const int SIG_KNX_SM_IU_S_DISCH_CURRTEMP = 52;
        const int SIG_KNX_SM_IU_S_ERROR_CODE = 53;
        const int SIG_KNX_SM_IU_S_ERROR_CHILLERERROR = 54;
        const int SIG_KNX_SM_IU_S_ERROR_CHILLERNUM = 55;
        const int SIG_KNX_SM_IU_S_FILTER_SIGN = 56;
        const int SIG_KNX_SM_IU_C_FILTER_RESET = 57;
        const int SIG_KNX_SM_IU_S_COMM_STATUS = 58;
        const int SIG_KNX_SM_IU_C_RC_DISABLED = 59;
        const int SIG_KNX_SM_IU_S_RC_DISABLED = 60;
        const int SIG_KNX_SM_IU_C_BUZZERSOUND = 61;
        const int SIG_KNX_SM_IU_S_TYPE = 62;

        const int SIG_KNX_SM_IU_C_HW_ONOFF = 63;
        const int SIG_KNX_SM_IU_S_HW_ONOFF = 64;
        const int SIG_KNX_SM_IU_C_HW_MODE_HEHT = 65;
        const int SIG_KNX_SM_IU_S_HW_MODE_HEHT = 66;
        const int SIG_KNX_SM_IU_C_HW_MODE_EHS = 67;
        const int SIG_KNX_SM_IU_S_HW_MODE_EHS = 68;
        const int SIG_KNX_SM_IU_C_HW_ECOMODE = 69;
        const int SIG_KNX_SM_IU_S_HW_ECOMODE = 70;
        const int SIG_KNX_SM_IU_C_HW_STANDBYMODE = 71;
        const int SIG_KNX_SM_IU_S_HW_STANDBYMODE = 72;
        const int SIG_KNX_SM_IU_C_HW_POWERMODE = 73;
        const int SIG_KNX_SM_IU_S_HW_POWERMODE = 74;
        const int SIG_KNX_SM_IU_C_HW_FORCEMODE = 75;
        const int SIG_KNX_SM_IU_S_HW_FORCEMODE = 76;
        const int SIG_KNX_SM_IU_C_HW_SETPOINT_HE = 77;
        const int SIG_KNX_SM_IU_S_HW_SETPOINT_HE = 78;
        const int SIG_KNX_SM_IU_C_HW_SETPOINT_HT = 79;
        const int SIG_KNX_SM_IU_S_HW_SETPOINT_HT = 80;
        const int SIG_KNX_SM_IU_C_HW_SETPOINT_EHS = 81;
        const int SIG_KNX_SM_IU_S_HW_SETPOINT_EHS = 82;
        const int SIG_KNX_SM_IU_S_HW_CURRTEMP = 83;
        const int SIG_KNX_SM_IU_S_WI_TEMP = 84;
        const int SIG_KNX_SM_IU_S_WO_TEMP = 85;
        const int SIG_KNX_SM_IU_C_WO_SETPOINT_HE = 86;
        const int SIG_KNX_SM_IU_S_WO_SETPOINT_HE = 87;
        const int SIG_KNX_SM_IU_C_WO_SETPOINT_HT = 88;
        const int SIG_KNX_SM_IU_S_WO_SETPOINT_HT = 89;
        const int SIG_KNX_SM_IU_C_WO_SETPOINT_EHS = 90;
        const int SIG_KNX_SM_IU_S_WO_SETPOINT_EHS = 91;
        const int SIG_KNX_SM_IU_C_WO_SETPOINT_CHILLER = 92;
        const int SIG_KNX_SM_IU_S_WO_SETPOINT_CHILLER = 93;
        const int SIG_KNX_SM_IU_S_WO_SETPOINT_AVGTEMP = 94;

        const int SIG_KNX_SM_IU_C_VENT_ONOFF = 95;
        const int SIG_KNX_SM_IU_S_VENT_ONOFF = 96;
        const int SIG_KNX_SM_IU_C_VENT_OPMODE = 97;
        const int SIG_KNX_SM_IU_S_VENT_OPMODE = 98;
        const int SIG_KNX_SM_IU_C_VENT_BYPASSMODE = 99;
        const int SIG_KNX_SM_IU_S_VENT_BYPASSMODE = 100;
        const int SIG_KNX_SM_IU_C_VENT_HEATEXMODE = 101;
        const int SIG_KNX_SM_IU_S_VENT_HEATEXMODE = 102;
        const int SIG_KNX_SM_IU_C_VENT_SLEEPMODE = 103;
        const int SIG_KNX_SM_IU_S_VENT_SLEEPMODE = 104;
        const int SIG_KNX_SM_IU_C_VENT_AUTOMODE = 105;
        const int SIG_KNX_SM_IU_S_VENT_AUTOMODE = 106;
        const int SIG_KNX_SM_IU_C_VENT_FS_ENUM = 107;
        const int SIG_KNX_SM_IU_S_VENT_FS_ENUM = 108;
        const int SIG_KNX_SM_IU_C_VENT_FS_SCALING = 109;
        const int SIG_KNX_SM_IU_S_VENT_FS_SCALING = 110;
        const int SIG_KNX_SM_IU_C_VENT_FS_LOW = 111;
        const int SIG_KNX_SM_IU_S_VENT_FS_LOW = 112;
        const int SIG_KNX_SM_IU_C_VENT_FS_HIGH = 113;
        const int SIG_KNX_SM_IU_S_VENT_FS_HIGH = 114;
        const int SIG_KNX_SM_IU_C_VENT_FS_TURBO = 115;
        const int SIG_KNX_SM_IU_S_VENT_FS_TURBO = 116;

        const int SIG_KNX_SM_IU_C_WINDFREE = 117;
        const int SIG_KNX_SM_IU_S_WINDFREE = 118;
        const int SIG_KNX_SM_IU_C_AIRCLEAN = 119;
        const int SIG_KNX_SM_IU_S_AIRCLEAN = 120;
        const int SIG_KNX_SM_IU_C_360CST = 121;
        const int SIG_KNX_SM_IU_S_360CST = 122;

        #endregion

        private SelroTor.V6CommObject _mComm;

        #region Create Protocols

        /// <summary>
        /// KNX Protocol
        /// </summary>
        public InternalKnx_Hvac mInternal { get; set; }

        /// <summary>
        /// SM v6 Protocol
        /// </summary>
        public ExternalSM mExternal { get; set; }

        #endregion

        /// <summary>
        /// Delegate to update the signals in the DataGridView
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        /// <summary>
        /// Event to update this signal
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;

        /// <summary>
        /// Event to notify that the project has been modified (some check has changed)
        /// </summary>
        public override event EventHandler UpdateNeedSave;

        /// <summary>
        /// Event to notify that the KNX autoenumeration must be started independently of the SM part
        /// </summary>
        public override event EventHandler AutoEnumKNXColMainHandler;

        #region Constructors

        /// <summary>
        /// Project constructor
        /// </summary>
        public JalvirixProjectKnxSm(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            // Both protocol objects must exist before the event subscriptions below, because the
            // handlers are attached to mInternal's events.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalKnx_Hvac(initializeForm, DptSpecificSelection.COMMON);

            // Special handling
            mInternal.UpdateSignalsGridViewInternal += new EventHandler(UpdateSignals);
            // KNX-side grid and autoenumeration events are relayed through the private handlers
            // further down to this project's public events.
            mInternal.UpdateObjectInDataGridView += new EventHandler(UpdateThisSignal);
            mInternal.AutoEnumKNXGroupAddress += new EventHandler(AutoEnumKNXGroupAddress);
            mInternal.ParseDefaultGANode += new EventHandler(ParseDefaultGANode);

            // Initialization of the External Protocol
            mExternal = new ExternalSM(initializeForm);

            // Fixed onflow codes enabled
            OemCodes.Add(0);
        }

        /// <summary>
        /// Autoenumeration from JalvirixKnx to AppGlobal to MAPS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoEnumKNXGroupAddress(object sender, System.EventArgs e)
        {
            // Invoke is called without a null check, so a handler must be attached to
            // AutoEnumKNXColMainHandler before the KNX side raises AutoEnumKNXGroupAddress;
            // otherwise a NullReferenceException is thrown.
            AutoEnumKNXColMainHandler.Invoke(sender, e);
        }

        /// <summary>
        /// Default address 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParseDefaultGANode(object sender, EventArgs e)
        {
        }

        /// <param name="unitIndex"></param>
        /// <param name="ou"></param>
        /// <param name="signalIdx"></param>
        private string GetDefaultGAValue(int unitIndex, int ou, int signalIdx)
        {
            // The incremented signal index is 1-based from here on and becomes the last part of
            // every group address built below.
            signalIdx++;
            ushort _auxGA = 0;
            // unitIndex -1 selects project-wide signals: with ou also -1 the raw address number is
            // the 1-based signal index, otherwise the address is 0/1/(ou+1), for example ou 2
            // gives 0/1/3.
            if (unitIndex == -1)
            {
                // General Signals
                if (ou == -1) _auxGA = (ushort)(signalIdx);
                else JalvirixKnx.ConvertStringToKNXAddress($"0/1/{ou + 1}", out _auxGA);
            }
            else if (unitIndex < SIG_KNX_SM_IU_S_MODE_HEAT)
            {
                // The unitIndex ranges are compared against signal constants used as plain
                // numbers: below 15 the first part is unitIndex+1 and the middle part is 1, so
                // unitIndex 0 with signalIdx 3 gives 1/1/4.
                JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1).ToString() + "/1/" + signalIdx.ToString(), out _auxGA);
            }
            else if (unitIndex < SIG_KNX_SM_IU_C_FANSPEED_LOW)
            {
                // From 15 to 29 the first part restarts from 1 with middle part 2; for example
                // unitIndex 20 and signalIdx 4 give 20+1-15 = 6, so the address is 6/2/5.
                JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_SM_IU_S_MODE_HEAT).ToString() + "/2/" + signalIdx.ToString(), out _auxGA);
            }
            else if (unitIndex < SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU)
            {
                // From 30 to 44 the first part is unitIndex+1-30 with middle part 3, so unitIndex
                // 30 maps to 1/3/n.
                JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_SM_IU_C_FANSPEED_LOW).ToString() + "/3/" + signalIdx.ToString(), out _auxGA);
            }
            else if (unitIndex < SIG_KNX_SM_IU_S_RC_DISABLED)
            {
                // From 45 to 59 the first part is unitIndex+1-45 with middle part 4.
                JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_SM_IU_S_DISCH_SETPOINT_COOL_IU).ToString() + "/4/" + signalIdx.ToString(), out _auxGA);
            }
            else
            {
                // From 60 upward the first part is unitIndex+1-60 with middle part 5; there is no
                // upper limit here, so larger indices keep increasing the first part.
                JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_SM_IU_S_RC_DISABLED).ToString() + "/5/" + signalIdx.ToString(), out _auxGA);
            }
            // The numeric address is turned back into a string, formatted according to
            // mInternal.UseExtendedAddresses.
            return JalvirixKnx.ConvertKNXAddressToString(_auxGA, 3, mInternal.UseExtendedAddresses);
        }

        #endregion

        public override bool HasS700ProjectAvailable { get { return true; } }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override AppId ApplicationID { get { return AppId.SM_ACN_KNX; } }

        /// <summary>
        /// Method to parse the particular things of the InternalProtocol when reading an XML file
        /// </summary>
        /// <param name="node">Node that contains the XML information</param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            // The XML parse and write methods below only pass the node to the matching protocol
            // object; this project stores no XML of its own.
            mInternal.ParseProtocolXML(node, false);
        }

        /// <summary>
        /// Method to read the XML specifics of the Internal Protocol
        /// </summary>
        /// <param name="node">Node XML</param>
        /// <param name="xDoc">XML document</param>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Method to parse the particular things of the External Protocol when reading an XML file
        /// </summary>
        /// <param name="node">Node that contains the XML information</param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Method to read the XML specifics of the External Protocol
        /// </summary>
        /// <param name="node">Node XML</param>
        /// <param name="xDoc">XML document</param>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Method that creates the XblNode for the Internal Protocol
        /// </summary>
        /// <param name="internalNode">out XblNode that contains the specifics of the protocol</param>
        /// <param name="messageError">Out error message</param>
        /// <returns>true if the method finished succesfully</returns>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            // The XBL node creation for each side is also passed on; the result and the error
            // message come from the protocol object.
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Method to create the first node (Internal Protocols)
        /// </summary>
        /// <param name="externalNode">XblNode variable that contains the first node generated</param>
        /// <param name="messageError">Error message if the method doesn't finish succesfully</param>
        /// <returns>True if everything is generated without any problem</returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Method that disables the objects that aren't used and modifies the linked objects from both Internal and External protocol
        /// </summary>
        /// <param name="messageError">Out error message</param>
        /// <returns>true if the method finished succesfully</returns>
        public override bool PreXBLActions(out String messageError)
        {
            // PreXBLActions rebuilds all enabled lists and the link table from scratch on every
            // call, so earlier results are never reused.
            messageError = "";
            try
            {
                ProjectLinkTable = new LinkTable();

                // Disabling the configID that aren't Used
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                // These enabled lists start empty; the loop below fills the object lists, and the
                // final loop reads EnabledUnitList and EnabledOUUnits after MountUnitsArray has
                // run.
                mExternal.EnabledUnitList = new List<SMUnit>();
                mExternal.EnabledOUUnits = new List<SM_OUUnit>();
                mExternal.EnabledSMObjects = new List<SMObject>();

                // KnxObjects and SmObjects are indexed together, so the KNX enabled flag also
                // decides whether SM object i is copied; SmObjects must be at least as long as
                // KnxObjects.
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    if (mInternal.KnxObjects[i].Enabled)
                    {
                        // Copies are added, so the changes to ExternalID below do not touch the
                        // objects shown in the grid.
                        KnxComObject knxEnabledObj = new KnxComObject(mInternal.KnxObjects[i]);

                        // For now the KNX ExternalID is the position in the enabled lists. Both
                        // enabled lists grow in lockstep, so this number is also the index of the
                        // matching SM copy, which the final loop relies on.
                        knxEnabledObj.ExternalID = (short)(mInternal.EnabledKnxObjects.Count);
                        mInternal.EnabledKnxObjects.Add(knxEnabledObj);

                        SMObject smEnabledObj = new SMObject(mExternal.SmObjects[i]);
                        smEnabledObj.ExternalID = (short)mExternal.EnabledSMObjects.Count;
                        mExternal.EnabledSMObjects.Add(smEnabledObj);
                    }
                }

                // Conversions are built after the enabled lists are filled and before linking,
                // because linking reads each object's ConversionID.
                CreateConversionsTable();

                // Linking objects that share the same signal index and that are enabled: ExternalID of the first object of the link (e.g 4 and 6 EXTID: 0 and 1, linked to EXTD 0)
                foreach (var unit in mExternal.UnitList)
                {
                    // Only SM status objects of the current unit are considered for linking;
                    // command objects always keep their own ExternalID.
                    List<SMObject> unitObjects = mExternal.EnabledSMObjects.Where(x => x.IsStatus && x.UnitID == unit.Index).ToList();
                    foreach (var signalIndex in unitObjects.Select(x => x.SignalIndex).Distinct().ToList())
                    {
                        // Objects with SignalIndex -1 are never grouped, and a signal index used
                        // by just one status object gets no link-table entry.
                        List<SMObject> grouppedObjects = unitObjects.Where(x => x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();
                        if (grouppedObjects.Count > 1)
                        {
                            List<int> configIDs = new List<int>();
                            List<int> convIDs = new List<int>();
                            foreach (var obj in grouppedObjects)
                            {
                                configIDs.Add(obj.ExternalID);
                                convIDs.Add(obj.ConversionID);
                            }
                            // The link entry collects the current ExternalIDs and ConversionIDs of
                            // the grouped objects. For example, two status objects at enabled
                            // positions 4 and 6 produce configIDs [4, 6] and one link-table ID
                            // that both of them then share.
                            int linkTableID = ProjectLinkTable.CreateLinkTableCollection(0, configIDs, convIDs);
                            for (int i = 0; i < grouppedObjects.Count; i++)
                            {
                                if (grouppedObjects[i].SignalIndex == signalIndex)
                                {
                                    // The match is by ConfigID in the full enabled list; the first
                                    // match is replaced, and its position stays the same, so the
                                    // KNX ExternalIDs set above still point to the right entry.
                                    int auxIndex = mExternal.EnabledSMObjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);
                                    if (auxIndex != -1)
                                    {
                                        // A new SMObject is stored in place of the old entry, with
                                        // UseLinkTable set, ExternalID replaced by the link-table
                                        // ID and ConversionID set to 255.
                                        SMObject obj = new SMObject(mExternal.EnabledSMObjects[auxIndex]);
                                        obj.UseLinkTable = true;
                                        obj.ExternalID = (short)linkTableID;
                                        obj.ConversionID = 255;
                                        mExternal.EnabledSMObjects[auxIndex] = obj;
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs after linking and before the final loop, which reads EnabledUnitList and
                // EnabledOUUnits to compute the relative indices.
                mExternal.MountUnitsArray();

                // Creating the ExternalID from SM to KNX dependent on Unit, IU, OU, Active signal
                for (int i = 0; i < mInternal.EnabledKnxObjects.Count; i++)
                {
                    KnxComObject knxObj = new KnxComObject(mInternal.EnabledKnxObjects[i]);
                    // The temporary ExternalID set earlier is used here as the index of the paired
                    // SM object.
                    SMObject obj = new SMObject(mExternal.EnabledSMObjects[knxObj.ExternalID]);
                    int relIUIndex = -1, relOUIndex = -1;
                    // A unit object gets a relative IU index; otherwise an object with an OU id
                    // gets a relative OU index; if neither is set, both stay -1.
                    if (obj.UnitID != -1)
                    {
                        relIUIndex = JalvirixSM.GetRelativeIUIndex(obj, mExternal.EnabledUnitList);
                    }
                    else if (obj.OUid != -1)
                    {
                        relOUIndex = JalvirixSM.GetRelativeOUIndex(obj, mExternal.EnabledOUUnits);
                    }
                    // The KNX ExternalID is replaced by the ID built from the SM object and its
                    // relative indices, so after this loop it no longer matches the enabled-list
                    // position.
                    knxObj.ExternalID = (short)JalvirixSM.ConstructSMExternalID(obj, relIUIndex, relOUIndex, false);
                    mInternal.EnabledKnxObjects[i] = knxObj;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole preparation with false and a resource error
                // message; the partly filled lists are left as they are.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        private void CreateConversionsTable()
        {
            try
            {
                // The conversion list is recreated, and both protocols append to the same list
                // using the project's filters and operations.
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception ex)
            {
                // Exceptions here are only logged, so PreXBLActions goes on with whatever
                // conversions were added before the failure.
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Method to execute after the XBL has been read
        /// </summary>
        /// <param name="messageError">Out error message</param>
        /// <returns>true if the method finished succesfully</returns>
        public override bool PostXBLActions(out string messageError)
        {
            // Nothing runs after the XBL is read; the method always succeeds with an empty
            // message.
            messageError = ""; return true;
        }

        /// <summary>
        /// Installing check
        /// </summary>
        /// <param name="messageError">Error message</param>
        /// <returns>True if everything is OK</returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The KNX side is checked first; if it fails, the SM check does not run and its
            // message is the one returned.
            if (!mInternal.CheckObjectsAfterXblActions(out messageError))
                return false;

            if (!mExternal.CheckObjectsAfterXblActions(out messageError))
                return false;

            return true;
        }

        /// <summary>
        /// Method to update the settings of the project using the new .xbl file uploaded
        /// </summary>
        /// <param name="xblInfo">New XBL with the protocol information</param>
        /// <returns>True if the method completes succesfully</returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            // The uploaded XBL information is not applied; the method always reports success.
            return true;
        }

        /// <summary>
        /// Method that updates the neccessary variables depending on the s700 license
        /// </summary>
        /// <param name="appLicense"></param>
        public override void UpdateProjectLicense(string appLicense)
        {
            // A numeric license selects the object and unit limits; non-numeric text falls through
            // to 10000 objects and 64 units.
            if (int.TryParse(appLicense, out int licenseVal))
            {
                switch (licenseVal)
                {
                    // Values -1, 4, 8, 32 and 64 keep 10000 objects, and the unit limit is 64 for
                    // -1 or equal to the value for the others.
                    case -1:  // For all the bundles of SM - ACN
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxUnits = 64;
                            break;
                        }
                    case 4:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxUnits = 4;
                            break;
                        }
                    case 8:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxUnits = 8;
                            break;
                        }
                    case 16:
                        {
                            // The constant evaluates to 16, so this license gives 16 units, and it
                            // is the only case that lowers both object limits to 1500.
                            mExternal.MaxUnits = SIG_KNX_SM_IU_C_MODE_COOL;
                            mInternal.MaxObjects = 1500;
                            mExternal.MaxObjects = 1500;
                            break;
                        }
                    case 32:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxUnits = 32;
                            break;
                        }
                    case 64:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxUnits = 64;
                            break;
                        }
                    // Any other parsed number, such as 0 or 12, gets 10000 objects and only 4
                    // units.
                    default:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxUnits = 4;
                            break;
                        }
                }
            }
            else
            {
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;
                mExternal.MaxUnits = 64;
            }

            // Called in every branch, after the limits are set, so the KNX side can apply its new
            // MaxObjects.
            mInternal.UpdateProjectLicense();
        }

        /// <summary>
        /// Max. value of the license
        /// </summary>
        /// <returns>Max. value of the license</returns>
        public override int GetMaxLicense()
        {
            // Returns the constant's value, 64.
            return SIG_KNX_SM_IU_S_HW_ONOFF;
        }

        public override int GetActiveSignals()
        {
            var activeSignals = 0;
            // Counts enabled KNX objects, the same rule PreXBLActions uses to choose which pairs
            // are exported.
            foreach (var knx_obj in mInternal.KnxObjects)
            {
                if (knx_obj.Enabled) activeSignals++;
            }
            return activeSignals;
        }

        /// <summary>
        /// Max. signals depending on the license
        /// </summary>
        /// <returns>Max. signals depending on the license</returns>
        public override int GetMaxSignals()
        {
            // The signal limit is the KNX MaxObjects set by UpdateProjectLicense.
            return mInternal.MaxObjects;
        }

        internal static string GetLicenseComment(string appLicense)
        {
            // Only 4, 8, 32 and 64 produce a text; other numbers, including -1 and 16, and
            // non-numeric input return "-".
            if (int.TryParse(appLicense, out int licenseVal))
            {
                switch (licenseVal)
                {
                    case 4:
                        return "Indoor Units: 4";
                    case 8:
                        return "Indoor Units: 8";
                    case 32:
                        return "Indoor Units: 32";
                    case 64:
                        return "Indoor Units: 64";
                    default:
                        return "-";
                }
            }
            return "-";
        }

        /// <summary>
        /// Method that is triggered when one event Updates the DataGridView (Internal)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // The original sender is dropped and an empty string is passed in its place.
            UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// Method that is trigger when one event updates the DataGridView for this signal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel; any other type throws
            // InvalidCastException.
            CellModificationModel row_index = (CellModificationModel)sender;
            UpdateThisSignalGridView(row_index, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave(string.Empty, e);
        }        

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Cell 0 holds a 1-based row number, turned into the index shared by the KNX and SM
            // object lists; row 1 maps to index 0.
            int index = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            // Command (non-status) SM objects show only the W flag; status objects show R and T
            // and clear W, U and RI.
            if (!mExternal.SmObjects[index].IsStatus)
            {
                dataGridViewRow.Cells[mInternal.COL_R].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_W].Value = "W";
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_W].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_U].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_RI].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_R].Value = "R";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "T";
            }

            // Most KNX flag columns are fixed by the checks above and are read-only; only the
            // listening and sending columns stay editable.
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_U].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_T].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RI].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_W].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_R].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LISTENING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.COL_SENDING].ReadOnly = false;

            // SM columns come after all KNX columns in the same row, so their indices are shifted
            // by mInternal.ColumnsCount.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            
            return dataGridViewRow;
        }

        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out String errorMessage)
        {
            // The mutex is held for the whole build and released on both the success path and the
            // exception path.
            UpdateSignalsMutex.WaitOne();
            List<DataGridViewRow> populatedRows = new List<DataGridViewRow>();
            try
            {
                for (Int32 i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    // The KNX cells go in first, then the SM cells, which matches the column
                    // offset used in CheckThisRowSpecific.
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);

                    // Extra parameter cells are added only when conversions are enabled, after
                    // both protocol column sets.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    // Colours are applied to every cell, including the extra parameter cells,
                    // before the visualization and per-row checks run.
                    Color backColor = GetRowBackColor(i);
                    Color foreColor = GetRowForeColor(i);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        cell.Style.BackColor = backColor;
                        cell.Style.ForeColor = foreColor;
                    }

                    populatedRows.Add(row);

                    ApplyRowVisualization(row, i);

                    // The per-row check runs last, so its flag text and read-only settings
                    // override anything set by the earlier population steps.
                    CheckThisRowSpecific(row, -1, populatedRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                // On failure the rows built so far are discarded, and the error message carries
                // the exception text after the resource message.
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }

            rows = populatedRows;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }
    }
}
