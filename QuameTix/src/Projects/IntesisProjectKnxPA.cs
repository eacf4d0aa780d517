/*
 * Builds and maintains the signal list of a project that links KNX group objects to PA units. The
 * list has one global block, one block per outdoor unit (OU) in use and one block per enabled
 * indoor unit, and each signal is a KNX object plus a PA object sharing one ConfigID. Form events
 * for lines, units, operating mode, fan, vane, temperature sensor and temperature mode delete and
 * regenerate these blocks. Before each rebuild the current lists are copied, and RestoreUserConfig
 * then puts user edits back on signals that still exist, while AddressesStorer lets new objects
 * pick up stored addresses and flags. The grid, Excel import and gateway value lines all find
 * objects by list position, so KnxObjects and PaObjects must stay the same length, sorted by
 * ConfigID and aligned index for index. PreXBLActions prepares export by filtering the enabled
 * pairs, merging duplicate status signals into link tables and rewriting external IDs.
 */
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.PA;
using QuameTix.Protocols.PA.Models;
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
    public class IntesisProjectKnxPA : IntesisProject
    {

        #region Signal indexes
        /// <summary>
        /// Indexes of the signals that address all units at once, which are created with line, unit
        /// and OU index all -1. The OU group and the indoor-unit group below reuse the same
        /// numbers, so an index has meaning only together with the unit and OU index it is stored
        /// with. For that reason GetSignalName, GetAllowedValues and GetDPTString test those two
        /// indexes before they switch on the signal index.
        /// </summary>
        private const int SIG_KNX_PA_ALL_C_ONOFF = 0;                   // Control of on/off
        private const int SIG_KNX_PA_ALL_C_OPMODE_HVAC = 1;             // Control of operating mode 20.105
        private const int SIG_KNX_PA_ALL_C_OPMODE_1BYTE = 2;            // Control of operating mode 5.xxx
        private const int SIG_KNX_PA_ALL_C_OPMODE_LEGACY = 3;           // Control of operating mode 5.xxx_LEGACY_ME
        private const int SIG_KNX_PA_ALL_C_FANSPEED = 4;                // Control of fan speed
        private const int SIG_KNX_PA_ALL_C_FANSPEED_AUTO = 5;           // Control of fan speed AUTO
        private const int SIG_KNX_PA_ALL_C_VANEPOS = 6;                 // Control of vanes position
        private const int SIG_KNX_PA_ALL_C_VANEPOS_SWING = 8;           // Control of vanes position SWING
        private const int SIG_KNX_PA_ALL_C_SETPOINT = 9;                // Control of temperature setpoint

        /// <summary>
        /// Indexes of the outdoor-unit signals, used when an object has unit index -1 and a real OU
        /// index. CreateThisOUSignals creates them in the order 0, 7, 1, 2, 3, 4, 5, 6. It leaves
        /// out 5 and 6 (compressor 2 and 3 working time) when any unit assigned to that OU on the
        /// line is a PAC unit.
        /// </summary>
        private const int SIG_KNX_PA_OU_S_COMMERROR = 0;                // Status of OU communication error
        private const int SIG_KNX_PA_OU_S_DEMANDLIMIT = 1;              // Status of OU demand limitation
        private const int SIG_KNX_PA_OU_S_HIGHPRESSURE = 2;             // Status of OU high pressure
        private const int SIG_KNX_PA_OU_S_LOWPRESSURE = 3;              // Status of OU low pressure
        private const int SIG_KNX_PA_OU_S_WORKINGTIME1 = 4;             // Status of OU compressor 1 working time
        private const int SIG_KNX_PA_OU_S_WORKINGTIME2 = 5;             // Status of OU compressor 2 working time
        private const int SIG_KNX_PA_OU_S_WORKINGTIME3 = 6;             // Status of OU compressor 3 working time
        private const int SIG_KNX_PA_OU_C_DEMANDLIMIT = 7;              // Control of OU demand limitation

        /// <summary>
        /// Indexes of the per-indoor-unit signals. CreateSignalsWithParams creates them in
        /// ascending order, skipping the groups turned off in the operating-mode, fan, vane and
        /// temperature-sensor settings. SIG_KNX_PA_C_ONOFF has the same value, 0, as the global
        /// on/off index, and the global block also uses it for its on/off object.
        /// </summary>
        private const int SIG_KNX_PA_C_ONOFF = 0;
        private const int SIG_KNX_PA_S_ONOFF = 1;                       // Status of on/off
        private const int SIG_KNX_PA_IU_C_OPMODE_HVAC = 2;              // Control of operating mode 20.105
        private const int SIG_KNX_PA_IU_S_OPMODE_HVAC = 3;              // Status of operating mode 20.105
        private const int SIG_KNX_PA_IU_C_OPMODE_1BYTE = 4;             // Control of operating mode 5.xxx
        private const int SIG_KNX_PA_IU_S_OPMODE_1BYTE = 5;             // Status of operating mode 5.xxx
        private const int SIG_KNX_PA_IU_C_OPMODE_LEGACY = 6;            // Control of operating mode 5.xxx_LEGACY_ME
        private const int SIG_KNX_PA_IU_S_OPMODE_LEGACY = 7;            // Status of operating mode 5.xxx_LEGACY_ME
        private const int SIG_KNX_PA_IU_C_MODE_COOLHEAT = 8;            // Control of mode cool/heat
        private const int SIG_KNX_PA_IU_S_MODE_COOLHEAT = 9;            // Status of mode cool/heat
        private const int SIG_KNX_PA_IU_C_MODEON_HEAT = 10;             // Control of mode on+heat
        private const int SIG_KNX_PA_IU_C_MODEON_COOL = 11;             // Control of mode on+cool
        private const int SIG_KNX_PA_IU_C_MODE_AUTO = 12;               // Control of mode auto
        private const int SIG_KNX_PA_IU_S_MODE_AUTO = 13;               // Status of mode auto
        private const int SIG_KNX_PA_IU_S_MODE_AUTOHEAT = 14;           // Status of mode auto heat
        private const int SIG_KNX_PA_IU_S_MODE_AUTOCOOL = 15;           // Status of mode auto cool
        private const int SIG_KNX_PA_IU_C_MODE_HEAT = 16;               // Control of mode heat
        private const int SIG_KNX_PA_IU_S_MODE_HEAT = 17;               // Status of mode heat
        private const int SIG_KNX_PA_IU_C_MODE_COOL = 18;               // Control of mode cool
        private const int SIG_KNX_PA_IU_S_MODE_COOL = 19;               // Status of mode cool
        private const int SIG_KNX_PA_IU_C_MODE_FAN = 20;                // Control of mode fan
        private const int SIG_KNX_PA_IU_S_MODE_FAN = 21;                // Status of mode fan
        private const int SIG_KNX_PA_IU_C_MODE_DRY = 22;                // Control of mode dry
        private const int SIG_KNX_PA_IU_S_MODE_DRY = 23;                // Status of mode dry
        private const int SIG_KNX_PA_IU_C_FANSPEED_ENUM = 24;           // Control of fan speed enumerated
        private const int SIG_KNX_PA_IU_S_FANSPEED_ENUM = 25;           // Status of fan speed enumerated
        private const int SIG_KNX_PA_IU_C_FANSPEED_SCALE = 26;          // Control of fan speed scal
        private const int SIG_KNX_PA_IU_S_FANSPEED_SCALE = 27;          // Status of  fan speed scal
        private const int SIG_KNX_PA_IU_C_FANSPEED_LOW = 28;            // Control of fan speed low
        private const int SIG_KNX_PA_IU_S_FANSPEED_LOW = 29;            // Status of fan speed low
        private const int SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS = 30;        // Status of fan speed low+
        private const int SIG_KNX_PA_IU_C_FANSPEED_MED = 31;            // Control of fan speed med
        private const int SIG_KNX_PA_IU_S_FANSPEED_MED = 32;            // Status of fan speed med
        private const int SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS = 33;        // Status of fan speed med+
        private const int SIG_KNX_PA_IU_C_FANSPEED_HIGH = 34;           // Control of fan speed high
        private const int SIG_KNX_PA_IU_S_FANSPEED_HIGH = 35;           // Status of fan speed high
        private const int SIG_KNX_PA_IU_C_FANSPEED_MANAUTO = 36;        // Control of fan speed man/auto
        private const int SIG_KNX_PA_IU_S_FANSPEED_MANAUTO = 37;        // Status of fan speed man/auto
        private const int SIG_KNX_PA_IU_C_VANES_ENUM = 38;              // Control of vanes position enumerated
        private const int SIG_KNX_PA_IU_S_VANES_ENUM = 39;              // Status of vanes position enumerated
        private const int SIG_KNX_PA_IU_C_VANES_SCALING = 40;           // Control of vanes position scaling
        private const int SIG_KNX_PA_IU_S_VANES_SCALING = 41;           // Status of vanes position scaling
        private const int SIG_KNX_PA_IU_C_VANES_POS1 = 44;              // Control of vanes position-1
        private const int SIG_KNX_PA_IU_S_VANES_POS1 = 45;              // Status of vanes position-1
        private const int SIG_KNX_PA_IU_C_VANES_POS2 = 46;              // Control of vanes position-2
        private const int SIG_KNX_PA_IU_S_VANES_POS2 = 47;              // Status of vanes position-2
        private const int SIG_KNX_PA_IU_C_VANES_POS3 = 48;              // Control vanes position-3
        private const int SIG_KNX_PA_IU_S_VANES_POS3 = 49;              // Status of vanes position-3
        private const int SIG_KNX_PA_IU_C_VANES_POS4 = 50;              // Control of vanes position-4
        private const int SIG_KNX_PA_IU_S_VANES_POS4 = 51;              // Status vanes position-4
        private const int SIG_KNX_PA_IU_C_VANES_POS5 = 52;              // Control of vanes position-5
        private const int SIG_KNX_PA_IU_S_VANES_POS5 = 53;              // Status of vanes position-5
        private const int SIG_KNX_PA_IU_C_VANES_STOP = 54;              // Control of vanes stop
        private const int SIG_KNX_PA_IU_S_VANES_STOP = 55;              // Status of vanes stop
        private const int SIG_KNX_PA_IU_C_VANES_SWING = 56;             // Control of vanes position swing
        private const int SIG_KNX_PA_IU_S_VANES_SWING = 57;             // Status of vanes position swing
        private const int SIG_KNX_PA_IU_C_SETPOINT = 58;                // Control of temperature setpoint
        private const int SIG_KNX_PA_IU_S_SETPOINT = 59;                // Status of temperature setpoint
        private const int SIG_KNX_PA_IU_S_AC_TEMP = 60;                 // Status of ambient temperature
        private const int SIG_KNX_PA_IU_C_KNX_TEMP = 61;                // Control of knx temperature
        private const int SIG_KNX_PA_IU_C_WIRED_RC = 62;                // Control of wired remote control
        private const int SIG_KNX_PA_IU_S_WIRED_RC = 63;                // Status of wired remote control
        private const int SIG_KNX_PA_IU_C_DISCH_SETPOINT_COOL = 64;     // Control of discharge setpoint cool
        private const int SIG_KNX_PA_IU_S_DISCH_SETPOINT_COOL = 65;     // Status of discharge setpoint cool
        private const int SIG_KNX_PA_IU_C_DISCH_SETPOINT_HEAT = 66;     // Control of discharge setpoint heat
        private const int SIG_KNX_PA_IU_S_DISCH_SETPOINT_HEAT = 67;     // Status of discharge setpoint heat
        private const int SIG_KNX_PA_IU_S_DISCH_CURRTEMP = 68;          // Status of discharge current temp
        private const int SIG_KNX_PA_IU_S_EXCHG_TEMP = 69;              // Status of heat exchanger temperature
        private const int SIG_KNX_PA_IU_S_ERROR_UNIT = 70;              // Status of error unit
        private const int SIG_KNX_PA_IU_S_ERROR_CODE = 71;              // Status of error code
        private const int SIG_KNX_PA_IU_S_FILTER_SIGN = 72;             // Status of filter sign
        private const int SIG_KNX_PA_IU_C_FILTER_RESET = 73;            // Control of filter reset
        private const int SIG_KNX_PA_IU_S_COMM_STATUS = 74;             // Status of unit communication
        private const int SIG_KNX_PA_IU_C_RC_ONOFF_DISABLED = 75;       // Control of on/off disabled
        private const int SIG_KNX_PA_IU_S_RC_ONOFF_DISABLED = 76;       // Status of on/off disabled
        private const int SIG_KNX_PA_IU_C_RC_MODE_DISABLED = 77;        // Control of mode disabled
        private const int SIG_KNX_PA_IU_S_RC_MODE_DISABLED = 78;        // Status of mode disabled
        private const int SIG_KNX_PA_IU_C_RC_SETPOINT_DISABLED = 79;    // Control of temp setpoint disabled
        private const int SIG_KNX_PA_IU_S_RC_SETPOINT_DISABLED = 80;    // Status of temp setpoint disabled
        private const int SIG_KNX_PA_IU_S_TYPE = 81;                    // Status of unit type

        private const int MAX_LENGTH_PWD = 20;

        #endregion

        /// <summary>
        /// KNX half of the project. It holds KnxObjects, whose entry i is paired with
        /// mExternal.PaObjects[i]. It also holds the operating-mode, fan-speed, vane-position and
        /// temperature-sensor settings that decide which signals each indoor unit and the global
        /// block get.
        /// </summary>
        public InternalKnx_Hvac mInternal { get; set; }

        /// <summary>
        /// PA half of the project. It holds the lines with their indoor units, PaObjects kept
        /// aligned with mInternal.KnxObjects, and the temperature mode that chooses units, names,
        /// DPTs and allowed-value texts for temperature signals.
        /// </summary>
        public ExternalPA mExternal { get; set; }

        /// <summary>
        /// One default group-address entry from a DefaultGA XML node, keyed by outdoor unit, indoor
        /// unit, line and signal index. ParseDefaultGANode fills these entries and
        /// GetInternalXMLNode writes them back on save.
        /// </summary>
        private struct GroupAddressPA
        {
            public string groupAddress;
            public int IU;
            public int OU;
            public int lineIdx;
            public int signalIdx;
        }
        /// <summary>
        /// Communication object stored by InitializeExternalComms and handed to the PA form by
        /// LoadExternalConfigOptions. It is assigned nowhere else, so it stays null until
        /// InitializeExternalComms has run.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// Default group-address entries loaded from the project file. The list is empty when the
        /// file had none, and then GetInternalXMLNode writes no DefaultGA element.
        /// </summary>
        private List<GroupAddressPA> defaultGAList;

        /// <summary>
        /// Events toward the hosting UI. The relay handlers in this class invoke them directly
        /// without a null check, so each one needs a subscriber before such a handler runs, or the
        /// call throws.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumKNXColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;

        /// <summary>
        /// Application identifier that marks this project type as the PA-to-KNX gateway.
        /// </summary>
        public override AppId ApplicationID
        {
            get 
            {
                return AppId.PA_AC_KNX;
            }
        }

        /// <summary>
        /// Creates both protocol halves and subscribes to the KNX half's grid, auto-enumeration and
        /// default-address events before any signal exists, so later signal creation can raise
        /// them. AddressesStorer is assigned first because every CreateKNXPAObject call reads
        /// stored addresses, flags and enabled state from it. defaultGAList starts empty, so a
        /// project without a DefaultGA node saves none.
        /// </summary>
        public IntesisProjectKnxPA(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalKnx_Hvac(initializeForm, Protocols.KNX.DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;

            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            mInternal.ParseDefaultGANode += ParseDefaultGANode;

            this.mExternal = new ExternalPA(initializeForm);

            defaultGAList = new List<GroupAddressPA>();

            OemCodes.Add(0);
        }

        /// <summary>
        /// Relays the KNX half's auto-enumeration request unchanged to AutoEnumKNXColMainHandler.
        /// With no subscriber the Invoke call throws a NullReferenceException.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler.Invoke(sender, e);
        }

        /// <summary>
        /// Replaces the default group-address list with the children of the XML node passed as
        /// sender. Each child must carry OU, IU, LineIdx, SignalIdx and GA attributes. A missing
        /// attribute makes the indexer return null and .Value throw, and a non-numeric index makes
        /// Convert.ToInt32 throw; either way the new list is left holding only the entries parsed
        /// before the failure.
        /// </summary>
        private void ParseDefaultGANode(object sender, EventArgs e)
        {
            defaultGAList = new List<GroupAddressPA>();
            XmlNode node = (XmlNode)sender;
            foreach (XmlNode groupAddress in node)
            {
                GroupAddressPA gaPA = new GroupAddressPA();
                gaPA.OU = Convert.ToInt32(groupAddress.Attributes["OU"].Value);
                gaPA.IU = Convert.ToInt32(groupAddress.Attributes["IU"].Value);
                gaPA.lineIdx = Convert.ToInt32(groupAddress.Attributes["LineIdx"].Value);
                gaPA.signalIdx = Convert.ToInt32(groupAddress.Attributes["SignalIdx"].Value);
                gaPA.groupAddress = groupAddress.Attributes["GA"].Value;
                defaultGAList.Add(gaPA);
            }
        }

        /// <summary>
        /// Builds the default three-level group address for a signal that has no stored address.
        /// The signal index is first made 1-based. Global signals then use that number directly as
        /// the raw 16-bit address. OU signals go to main group 0, with middle and sub group derived
        /// from OUIndex*10 plus the signal number. Indoor-unit signals are spread over middle
        /// groups 1 to 5 by ranges of unit index, and the main group is counted from the start of
        /// each range.
        /// </summary>
        private string GetDefaultGAValue(int lineIdx, int IUIndex, int OUIndex, int signalIdx)
        {
            signalIdx++;            // First signalIdx on main grid is 1
            ushort gaValue;
            if (IUIndex == -1 && OUIndex == -1)
            {
                // Global signals take the raw value as the address: index 0 becomes raw address 1,
                // which is 0/0/1 in the standard three-level split.
                gaValue = (ushort)(signalIdx);
            }
            else if (OUIndex != -1)
            {
                // Ten sub addresses per outdoor unit, wrapping every 255 into the next middle
                // group. Example: OUIndex 3 and signal 2 give 32, so the address is 0/1/32.
                // OUIndex 30 and signal 5 give 305, so middle group 2 and sub address 50, that is
                // 0/2/50. Because of the modulo, sub address 255 is never produced.
                int signalwPos = OUIndex * 10 + signalIdx;
                int lineID = (signalwPos / 255) + 1;
                signalwPos = signalwPos % 255;
                Protocols.KNX.JalvirixKnx.ConvertStringToKNXAddress("0/" + lineID.ToString() + "/" + signalwPos.ToString(), out gaValue);
            }
            else if (IUIndex < SIG_KNX_PA_IU_S_MODE_AUTOCOOL)
            {
                // Unit indexes below 15 (the value of SIG_KNX_PA_IU_S_MODE_AUTOCOOL, used here as
                // a bound) get main group unit+1 in middle group 1. Example: unit 4 with the
                // setpoint control, index 58 and so 59 after the increment, gives 5/1/59.
                Protocols.KNX.JalvirixKnx.ConvertStringToKNXAddress(((IUIndex + 1)).ToString() + "/1/" + signalIdx.ToString(), out gaValue);
            }
            else if (IUIndex < SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS)
            {
                // Unit indexes 15 to 29 use middle group 2 and start main groups again at 1: unit
                // 16 gives main group 16+1-15 = 2.
                Protocols.KNX.JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 - SIG_KNX_PA_IU_S_MODE_AUTOCOOL).ToString() + "/2/" + signalIdx.ToString(), out gaValue);
            }
            else if (IUIndex < SIG_KNX_PA_IU_S_VANES_POS1)
            {
                // Unit indexes 30 up to 43 (bounds 30 and 44) use middle group 3, with the main
                // group counted from unit 30.
                Protocols.KNX.JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 - SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS).ToString() + "/3/" + signalIdx.ToString(), out gaValue);
            }
            else if (IUIndex < SIG_KNX_PA_IU_S_AC_TEMP)
            {
                // Unit indexes 44 up to 59 use middle group 4, with the main group counted from
                // unit 44.
                Protocols.KNX.JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 - SIG_KNX_PA_IU_S_VANES_POS1).ToString() + "/4/" + signalIdx.ToString(), out gaValue);
            }
            else
            {
                // Unit indexes 60 and above use middle group 5, with the main group counted from
                // unit 60: unit 63 gives main group 4.
                Protocols.KNX.JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 - SIG_KNX_PA_IU_S_AC_TEMP).ToString() + "/5/" + signalIdx.ToString(), out gaValue);
            }
            // Converts the raw value back to three-level text, following the project's
            // extended-address setting.
            return Protocols.KNX.JalvirixKnx.ConvertKNXAddressToString(gaValue, 3, mInternal.UseExtendedAddresses);
        }

        public override bool HasS700ProjectAvailable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The wiring-diagram view is allowed for this project type.
        /// </summary>
        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Loads the KNX half from XML. DefaultGA entries do not come through this method: the KNX
        /// half raises the ParseDefaultGANode event subscribed in the constructor.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node, false);
        }

        /// <summary>
        /// Serializes the KNX half and, when default addresses were loaded, adds a DefaultGA
        /// element with one DefaultGAElement per entry. That element is appended to the node passed
        /// by reference, not to the returned protocol element, so the caller's node is the one that
        /// carries it.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            XmlElement internalNode = mInternal.GetXMLProtocol(node, xDoc);
            if (defaultGAList.Count != 0)
            {
                XmlElement defaultGANode = xDoc.CreateElement("DefaultGA");
                foreach (GroupAddressPA defaultGA in defaultGAList)
                {
                    XmlElement gaNode = xDoc.CreateElement("DefaultGAElement");
                    gaNode.SetAttribute("OU", defaultGA.OU.ToString());
                    gaNode.SetAttribute("IU", defaultGA.IU.ToString());
                    gaNode.SetAttribute("IU", defaultGA.IU.ToString());
                    gaNode.SetAttribute("LineIdx", defaultGA.lineIdx.ToString());
                    gaNode.SetAttribute("SignalIdx", defaultGA.signalIdx.ToString());
                    gaNode.SetAttribute("GA", defaultGA.groupAddress);

                    defaultGANode.AppendChild(gaNode);
                }
                node.AppendChild(defaultGANode);
            }

            return internalNode;
        }

        /// <summary>
        /// Loads the PA half, including lines, units and objects, from its XML node.
        /// </summary>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node, false);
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
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }
        
        /// <summary>
        /// Prepares the enabled object lists for export in three passes. First it copies every pair
        /// whose KNX object is enabled and whose PA device is enabled, numbering both copies with
        /// their position in the new lists. Second it builds the conversion tables and merges
        /// status objects of one unit that share a SignalIndex into link tables. Third it replaces
        /// each KNX ExternalID with a PA address built from the line, the relative indoor or
        /// outdoor index and the signal. Any exception is logged and reported as
        /// error_preXBLActions with a false result.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // A fresh link table per run, so tables from an earlier export do not carry over.
                ProjectLinkTable = new LinkTable();
                mInternal.EnabledKnxObjects = new List<Protocols.KNX.KnxComObject>();
                mExternal.EnabledPAObjects = new List<Protocols.PA.PAObject>();
                // Pairs are taken by the same index i in both lists, which depends on KnxObjects
                // and PaObjects being aligned.
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    if (mInternal.KnxObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                    {
                        Protocols.KNX.KnxComObject knxObject = new Protocols.KNX.KnxComObject(mInternal.KnxObjects[i]);
                        // ExternalID is the position in the enabled lists, the same number on both
                        // sides: the third enabled pair gets 2 in each list. The last loop of this
                        // method relies on that to find each KNX object's PA partner.
                        knxObject.ExternalID = (short)mInternal.EnabledKnxObjects.Count;
                        mInternal.EnabledKnxObjects.Add(knxObject);

                        Protocols.PA.PAObject paObject = mExternal.PaObjects[i];
                        paObject.ExternalID = (short)mExternal.EnabledPAObjects.Count;
                        mExternal.EnabledPAObjects.Add(paObject);
                    }
                }

                // Conversions are built before grouping, and the grouping step copies each status
                // object's current ConversionID into its link table.
                CreateConversionsTable();

                // Create LinkTables for status signals of same type (ONOFF, OPMODE, MODE).
                foreach (var line in mExternal.LinesList)
                {
                    foreach (var unit in line.UnitsList)
                    {
                        // Only status objects of this unit on this line are considered, so control
                        // objects never share a link table.
                        var unitObjects = mExternal.EnabledPAObjects.Where(x => x.IsStatus == true && x.UnitID == unit.Index && x.LineIndex == line.Index).ToList();

                        var signalIndexes = unitObjects.Select(x => x.SignalIndex).Distinct().ToList();
                        foreach (var signalIndex in signalIndexes)
                        {
                            // Objects whose SignalIndex is -1 are excluded and are never put in a
                            // link table.
                            var grouppedObjects = unitObjects.Where(x => x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();
                            // A table is made only for two or more objects with the same
                            // SignalIndex. For example, three such objects give one table listing
                            // their three ExternalIDs and three ConversionIDs in the same order.
                            if (grouppedObjects.Count > 1)
                            {
                                List<int> groupIndexList = new List<int>();
                                List<int> conversionIndexList = new List<int>();

                                foreach (var paObject in grouppedObjects)
                                {
                                    groupIndexList.Add(paObject.ExternalID);
                                    conversionIndexList.Add(paObject.ConversionID);
                                }
                                // The ExternalIDs and ConversionIDs are gathered before the loop
                                // below overwrites them; the returned tableID then takes their
                                // place.
                                int tableID = ProjectLinkTable.CreateLinkTableCollection(0, groupIndexList, conversionIndexList);

                                for (int j = 0; j < grouppedObjects.Count; j++)
                                {
                                    if (grouppedObjects[j].SignalIndex == signalIndex)
                                    {
                                        // Each grouped object is found again in EnabledPAObjects
                                        // by ConfigID, and the changed object is written back to
                                        // that slot. Afterwards it refers to the link table
                                        // through ExternalID and UseLinkTable, and ConversionID
                                        // 255 replaces its own conversion.
                                        int enabledPAObjIdx = mExternal.EnabledPAObjects.FindIndex(x => x.ConfigID == grouppedObjects[j].ConfigID);
                                        if (enabledPAObjIdx != -1)
                                        {
                                            PAObject paObject = mExternal.EnabledPAObjects[enabledPAObjIdx];
                                            paObject.UseLinkTable = true;
                                            paObject.ExternalID = (short)tableID;
                                            paObject.ConversionID = 255;
                                            mExternal.EnabledPAObjects[enabledPAObjIdx] = paObject;
                                        }
                                    }
                                }
                            }
                        }

                    }

                }
                // MountUnitsArray runs on the PA side once grouping is settled. The KNX loop below
                // still finds each PA partner through the KNX ExternalID, which is still the list
                // position from the first pass, not a link-table ID.
                mExternal.MountUnitsArray();
                for (int i = 0; i < mInternal.EnabledKnxObjects.Count; i++)
                {
                    Protocols.KNX.KnxComObject knxObject = new Protocols.KNX.KnxComObject(mInternal.EnabledKnxObjects[i]);
                    PAObject paObject = mExternal.EnabledPAObjects[knxObject.ExternalID];

                    // Calculate sorted PA Index
                    int iuIdx = -1;
                    int ouIdx = -1;
                    int lineIdx = paObject.LineIndex;
                    // Indoor-unit objects get an index relative to the line's enabled units, and
                    // OU objects get one relative to the line's enabled OUs. Global objects keep
                    // both at -1.
                    if (paObject.UnitID != -1)
                    {
                        iuIdx = JalvirixPA.GetRelativeIUIndex(paObject, mExternal.LinesList[lineIdx].EnabledUnitList);
                    }
                    else if (paObject.OuID != -1)
                    {
                        ouIdx = JalvirixPA.GetRelativeOUIndex(paObject, mExternal.LinesList[lineIdx].EnabledOuUnits);
                    }
                    // From here on the KNX ExternalID encodes the PA target and no longer equals
                    // the list position.
                    knxObject.ExternalID = JalvirixPA.ConstructPAExternalID(paObject, iuIdx, ouIdx);
                    mInternal.EnabledKnxObjects[i] = knxObject;
                }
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
        /// Rebuilds ActiveConversions from the project's filters and operations, KNX half first,
        /// with both halves appending to the same list; ActiveMappings is set to the remapping list
        /// itself. Errors are logged and swallowed, so PreXBLActions carries on with whatever was
        /// built.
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
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// Both halves must pass. The PA check runs only if the KNX check passed, so messageError
        /// holds the message of the last check that ran.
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
        /// Sets the limits from the license string: 16 gives 16 units, 64 or -1 give 64, any other
        /// number gives 16, and text that is not a number gives 64. Every case allows 10000 objects
        /// and one line, and afterwards the KNX half reapplies its own license limits.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (Int32.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case -1: //64 units
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 64;
                        break;
                    case 16: //16 units
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 16;
                        break;
                    case 64: //64 units
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 64;
                        break;
                    default: //16 units
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 16;
                        break;
                }
            }
            else
            {
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;
                mExternal.MaxLines = 1;
                mExternal.MaxUnits = 64;
            }
            mInternal.UpdateProjectLicense();
        }

        /// <summary>
        /// 64 is the largest unit count UpdateProjectLicense can set.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 64;
        }

        /// <summary>
        /// Counts enabled KNX objects only; unlike PreXBLActions it does not look at whether the PA
        /// device is enabled.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            foreach (var obj in mInternal.KnxObjects)
            {
                if (obj.Enabled)
                {
                    activeSignals++;
                }
            }
            return activeSignals;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Text for the license column. Only 16 and 64 get a description; -1, other numbers and
        /// text that is not a number all show "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (Int32.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case 16: //16 units
                        return "Line 1: 16 Units";
                    case 64: //64 units
                        return "Line 1: 64 Units";
                    default:
                        return "-";
                }
            }
            return "-";
        }

        #region Update Project

        /// <summary>
        /// Forwards the KNX half's request to redraw the grid, with an empty string as sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender must be the CellModificationModel of the changed cell; any other type makes
        /// the cast throw.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel signal = (CellModificationModel)sender;
            UpdateThisSignalGridView(signal, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Applies fixed flag display and read-only rules to one grid row. Cell 0 holds the 1-based
        /// object number, so 1 is subtracted to get the list index. Controls show only W, while
        /// statuses show R and T with U, RI and W blanked, which matches the defaults
        /// SetFlagsFromPAUnit gives when no stored flags exist. Of the cells set here, only the
        /// listening and sending address columns stay editable. PA columns sit after the KNX ones,
        /// so their index is mInternal.ColumnsCount plus the PA column index.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            int idx = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            if (!mExternal.PaObjects[idx].IsStatus)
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


            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per object pair while holding UpdateSignalsMutex, which is released on
        /// both the success and the error path. Each row gets the KNX cells, then the PA cells for
        /// the same index, then conversion cells if enabled. Backgrounds are chosen in order:
        /// general rows, then virtual rows, then rows whose cell 1 is true get the default colour;
        /// other rows keep their cells' own colour. On any exception rows is null and the message
        /// includes the exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            UpdateSignalsMutex.WaitOne();
            List<DataGridViewRow> dataRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow rowToAdd = new DataGridViewRow();
                    mInternal.PopulateRow(ref rowToAdd, i);
                    mExternal.PopulateRow(ref rowToAdd, i);
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref rowToAdd, i);
                    }
                    // The fore colour depends only on whether the row's PA device is enabled, not
                    // on the KNX enabled flag.
                    Color foreColor = GetRowForeColor(i);
                    // First we color the not enabled rows
                    foreach (DataGridViewCell cellToAdd in rowToAdd.Cells)
                    {
                        if (mInternal.KnxObjects[i].IsGeneral)
                        {
                            cellToAdd.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.KnxObjects[i].IsVirtual)
                        {
                            cellToAdd.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(rowToAdd.Cells[1].Value))
                        {
                            cellToAdd.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cellToAdd.Style.ForeColor = foreColor;
                    }
                    dataRows.Add(rowToAdd);
                    // Visibility and the control/status cell rules are applied after the row is
                    // added, with its position in the list as rowIndex.
                    ApplyRowVisualization(rowToAdd, i);
                    CheckThisRowSpecific(rowToAdd, -1, dataRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }

            rows = dataRows;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Appends two conversion cells: a text cell with the conversion summary and a button cell
        /// showing the enabled text or "-". Clicking the button opens the conversion dialog for
        /// that object pair.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Conversions

            DataGridViewTextBoxCell textCell = new DataGridViewTextBoxCell();
            textCell.Value = "";
            DataGridViewTextButtonCell buttonCell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    // The button's editing control sits two levels below the grid, so
                    // Parent.Parent reaches the DataGridView. The selected cell's row gives the
                    // object number (cell 0 minus 1), and the cell just left of the button is the
                    // summary text cell added below.
                    Control datagridControl = (Control)o;
                    DataGridViewCell cell = ((DataGridView)datagridControl.Parent.Parent).SelectedCells[0];
                    int configID = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                    DataGridViewCell cellToModify = ((DataGridView)datagridControl.Parent.Parent).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];

                    ConversionObject internalObject = new ConversionObject(mInternal.KnxObjects[configID]);
                    ConversionObject externalObject = new ConversionObject(mExternal.PaObjects[configID]);

                    // Shows the dialog modally. On save, both objects take the dialog's
                    // conversions and the summary and button text are refreshed; the button shows
                    // "-" when neither side keeps a filter or operation.
                    using (frmSelectConversion frmSel = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.KNX, External_Protocol.PA))
                    {
                        frmSel.StartPosition = FormStartPosition.CenterParent;
                        frmSel.ShowDialog();
                        if (frmSel.SaveResults)
                        {
                            mInternal.KnxObjects[configID] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[configID], frmSel.InternalObject);
                            mExternal.PaObjects[configID] = JalvirixConversion.ReplaceConversions(mExternal.PaObjects[configID], frmSel.ExternalObject);
                            if (frmSel.InternalObject.FilterIDs.Count != 0 || frmSel.InternalObject.OperationIDs.Count != 0 ||
                                frmSel.ExternalObject.FilterIDs.Count != 0 || frmSel.ExternalObject.OperationIDs.Count != 0)
                            {
                                cellToModify.Value = JalvirixConversion.CreateStringFromConversions(frmSel.InternalObject.FilterIDs, frmSel.InternalObject.OperationIDs,
                                    frmSel.ExternalObject.FilterIDs, frmSel.ExternalObject.OperationIDs, -1);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                cellToModify.Value = "";
                                e.Text = "-";
                            }
                            UpdateNeedSave("", e);
                        }
                    }
                    // The click is marked handled whether or not the dialog saved.
                    e.Handled = true;
                },
            };


            // A row shows the enabled text if either side has any filter or operation.
            if (mInternal.KnxObjects[i].FilterIDs.Count != 0 || mInternal.KnxObjects[i].OperationIDs.Count != 0 ||
                mExternal.PaObjects[i].FilterIDs.Count != 0 || mExternal.PaObjects[i].OperationIDs.Count != 0)
            {
                textCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs,
                    mExternal.PaObjects[i].FilterIDs, mExternal.PaObjects[i].OperationIDs, -1);
                buttonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                buttonCell.Value = "-";
            }

            row.Cells.Add(textCell);
            row.Cells.Add(buttonCell);

            // Virtual objects get a read-only button; among the objects this class creates, the
            // virtual ones are the global and OU signals.
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                buttonCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes an edited grid row back to its object pair. The first GetInternalCols().Count
        /// cells go to the KNX half and the next GetExternalCols().Count to the PA half. Each
        /// half's cells are cloned into a new row, so each half sees its columns from index 0.
        /// Finally the address, flags and enabled state are stored, so a later rebuild of the
        /// signals keeps the edit.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow internalRow = new DataGridViewRow();
            int idx = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(cell);
            }
            mInternal.SaveThisRow(internalRow, idx);
            internalRow = new DataGridViewRow();

            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(cell);
            }
            mExternal.SaveThisRow(internalRow, idx);

            StoreUserAddress(idx);
        }

        /// <summary>
        /// Records the user's sending address, listening addresses, flags and enabled state in
        /// AddressesStorer, keyed by the PA object's SignalSpecIndex, unit, OU and line.
        /// CreateKNXPAObject looks entries up with the same four values, so a regenerated signal
        /// gets the stored address instead of the default from GetDefaultGAValue.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            string listeningGAStr = Protocols.KNX.JalvirixKnx.GetListeningGAString(mInternal.KnxObjects[idxConfig].ListeningGAList);
            string flagsStr = Protocols.KNX.JalvirixKnx.GetFlagsStringFromObject(mInternal.KnxObjects[idxConfig]);
            HvacCharacter obj = new HvacCharacter()
            {
                Signal = mExternal.PaObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.PaObjects[idxConfig].UnitID,
                OuIndex = mExternal.PaObjects[idxConfig].OuID,
                PortIndex = mExternal.PaObjects[idxConfig].LineIndex,
            };
            AddressesStorer.AddItem(obj, mInternal.KnxObjects[idxConfig].SendingGA.AddressString, mInternal.KnxObjects[idxConfig].Enabled, false, listeningGAStr, flagsStr);
        }

        /// <summary>
        /// Removes the pair at one list position from both halves, then renumbers ConfigIDs on
        /// each, keeping index i of one list paired with index i of the other. The argument is a
        /// position, and each removal shifts later objects down. That is why callers removing
        /// several objects go from the highest ConfigID down.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.PaObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Rows come from generated signal blocks, so the user cannot delete any row.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.KnxObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Control or status is read from the PA object: anything not flagged as status counts as a
        /// control.
        /// </summary>
        internal bool IsControl(int index)
        {
            if (!mExternal.PaObjects[index].IsStatus)
            {
                return true;
            }
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.KnxObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }

        private Color GetColorTemplate(int groupID, bool dark)
        {
            if (groupID % 2 == 0)
                return JalvirixColors.GetBaseColor(5, false);
            else
                return JalvirixColors.GetBaseColor(5, true);
        }

        /// <summary>
        /// Greys out rows whose PA device is disabled, whatever the KNX enabled flag says.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.PaObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }
        #endregion

        #region Check Project Objects

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure: at least one enabled
        /// object, KNX parameters, PA parameters, license, then each enabled object. Only the last
        /// step sets firstError. A value of -1 after it means every object passed, and errorMessage
        /// then holds the "0" that CheckObjects returns on success.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!CheckKNXParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }

            if (!mExternal.CheckPAParams(out errorMessage, false))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            // CheckLicense fills the enabled lists only to count them against the license limits.
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            errorMessage = CheckObjects(ref firstError);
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

        private bool CheckKNXParams()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Passes the project's current filter and operation lists to both halves so each can
        /// refresh its conversion indexes.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #region Launch Forms

        /// <summary>
        /// Returns the KNX settings form ready to embed in a parent control: not top level,
        /// scrollable and docked to fill. It subscribes the handlers that rebuild all signals when
        /// the operating-mode, fan-speed, vane-position or temperature-sensor settings change. The
        /// vane setting is shown in stop/swing text mode.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalKNX_HVAC theform = (frmInternalKNX_HVAC)GetInternalForm();
            theform.UpdateInfo += UpdateInfoInternal;
            theform.UpdateOpMode += UpdateOpMode;
            theform.UpdateFanSpeed += UpdateFanSpeed;
            theform.UpdateVanePos += UpdateVanePos;
            theform.UpdateTempSensor += UpdateTempSensor;
            theform.TopLevel = false;
            theform.AutoScroll = true;
            theform.Dock = DockStyle.Fill;
            theform.SetVanesPosition(true);
            theform.SetVanesPositionText(Protocols.KNX.KnxVanePositionTextMode.VANEPOS_STOPSWING);
            return theform;
        }

        /// <summary>
        /// Returns the PA form ready to embed and subscribes the line, unit, occupancy,
        /// temperature-mode and stop handlers. Occupancy and consumption options are switched off
        /// for this project type.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalPA theExternalForm = (frmExternalPA)GetExternalForm();
            theExternalForm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            theExternalForm.UpdateOccupancyConfig += UpdateOccupancyConfig;
            theExternalForm.ModifyLineNoUpdate += ModifyLineNoUpdate;
            theExternalForm.AddRemoveUnit += AddRemoveUnit;
            theExternalForm.ModifyUnit += ModifyUnit;
            theExternalForm.InitializePALine += InitializePALine;
            theExternalForm.UpdateTemperatureMode += UpdateTemperatureMode;
            theExternalForm.StopUpdate += StopUpdate;

            theExternalForm.TopLevel = false;
            theExternalForm.AutoScroll = true;
            theExternalForm.Dock = DockStyle.Fill;
            theExternalForm.SetOccupancyEnabled(false);
            theExternalForm.SetConsumptionEnabled(false, true);
            return theExternalForm;
        }

        /// <summary>
        /// Relays the PA form's request to stop grid updates.
        /// </summary>
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Rebuilds every signal of one line. The sender is copied into that line's slot, then all
        /// PA objects of the line, indoor and outdoor, are deleted together with their KNX
        /// partners. An enabled line then gets one OU block for each OU used by an enabled unit,
        /// followed by one block per enabled unit. The mutex is released before the grid and save
        /// events are raised. e must be a MyEventArgs, or the cast throws.
        /// </summary>
        private void InitializePALine(object sender, EventArgs e)
        {
            MyEventArgs eventArgs = (MyEventArgs)e;
            UpdateSignalsMutex.WaitOne();
            PALine newLine = new PALine((PALine)sender);
            mExternal.LinesList[newLine.Index] = newLine;
            // Sorted by descending ConfigID because DeleteObject takes a position. With ConfigIDs
            // 5 and 7, removing 7 first leaves 5 in place; removing 5 first would shift 7 to 6
            // once ConfigIDs are renumbered.
            List<PAObject> paObjects = mExternal.PaObjects.Where(x => x.LineIndex == newLine.Index).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (PAObject paObject in paObjects)
            {
                DeleteObject(paObject.ConfigID);
            }

            if (mExternal.LinesList[newLine.Index].Enabled)
            {
                InitializeOUSignals(newLine.Index);
                foreach (PAUnit unit in mExternal.LinesList[newLine.Index].UnitsList.Where(x => x.Enabled))
                {
                    CreateUnitSignals(newLine.Index, unit);
                }
            }

            UpdateSignalsMutex.ReleaseMutex();
            // Event for early signal creation
            UpdateSignalsGridView("", eventArgs);
            UpdateNeedSave("", eventArgs);
        }

        /// <summary>
        /// Keeps OU blocks in step with the OUs that have enabled units after one unit changes. The
        /// old OU's block is deleted unless another enabled unit on the line still uses that OU. A
        /// block for the new OU is created only if the changed unit is enabled and no other enabled
        /// unit already uses that OU, since in that case its block already exists. Example: units 0
        /// and 1 use OU 2 and unit 0 moves to OU 3; the OU 2 block stays because of unit 1, and an
        /// OU 3 block is inserted.
        /// </summary>
        private void UpdateOUSignals(int lineIdx, int oldOUIndex, int newOUIndex, int currentUnit)
        {
            // Delete signals for old OU (consider other units in same lne)
            bool isnewOUValid = true;
            bool isOldOUValid = true;
            // A disabled line always deletes the old OU block and never creates a new one.
            if (!mExternal.LinesList[lineIdx].Enabled)
            {
                isOldOUValid = true;
                isnewOUValid = false;
            }
            else
            {
                // currentUnit is used both as a list position here and as a unit Index in the loop
                // below, so the two must agree.
                if (!mExternal.LinesList[lineIdx].UnitsList[currentUnit].Enabled)
                {
                    isnewOUValid = false;
                }
                foreach (PAUnit unit in mExternal.LinesList[lineIdx].UnitsList)
                {
                    if (unit.Index != currentUnit && unit.Enabled)
                    {
                        if (unit.OutdoorUnit == oldOUIndex)
                        {
                            isOldOUValid = false;
                        }
                        if (unit.OutdoorUnit == newOUIndex)
                        {
                            isnewOUValid = false;
                        }
                    }
                }
            }

            // When the old and new OU are the same and the changed unit is its only enabled user,
            // the block is deleted here and created again just below.
            if (isOldOUValid)
            {
                List<PAObject> paObjects = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == -1 && x.OuID == oldOUIndex).ToList().OrderByDescending(x => x.ConfigID).ToList();
                foreach (PAObject paObject in paObjects)
                {
                    DeleteObject(paObject.ConfigID);
                }
            }
            if (isnewOUValid)
            {
                // Create signals for new OU
                int position = mExternal.GetIdToInsert(-1, newOUIndex, lineIdx);
                CreateOUSignals(lineIdx, newOUIndex, position);
            }
        }

        /// <summary>
        /// Inserts one OU block at configIDOffset and returns the ConfigID just after it. The block
        /// has 8 signals, or 6 when any unit on the line assigned to this OU, enabled or not, is a
        /// PAC unit. IncrementIdxConfig on both halves moves the ConfigIDs past configIDOffset-1 up
        /// by the block size, the objects are created, and both lists are re-sorted so position
        /// equals ConfigID again. Example: offset 40 with no PAC unit creates ConfigIDs 40 to 47
        /// and returns 48.
        /// </summary>
        public int CreateOUSignals(int lineIdx, int ouIndex, int configIDOffset)
        {
            List<PAUnit> units = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.OutdoorUnit == ouIndex).ToList();
            bool hasPACUnit = false;
            if (units.Exists(o => o.Type == PAUnitType.PAC))
            {
                hasPACUnit = true;
            }
            // This count must equal the number of objects CreateThisOUSignals creates (6 or 8), or
            // the moved ConfigIDs and the new ones will not fit together.
            int idxConfigtoAdd = hasPACUnit ? 6 : 8;
            mInternal.IncrementIdxConfig(configIDOffset - 1, idxConfigtoAdd);
            mExternal.IncrementIdxConfig(configIDOffset - 1, idxConfigtoAdd);
            CreateThisOUSignals(lineIdx, ouIndex, configIDOffset, hasPACUnit);
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();

            return configIDOffset + idxConfigtoAdd;
        }

        /// <summary>
        /// Creates the KNX objects and then the PA objects of one OU block in the same signal
        /// order, so the objects at each ConfigID pair up. Position -1 appends each half at the end
        /// of its own list. OU KNX objects are created as virtual and not general. The last call in
        /// each half does not advance the offset.
        /// </summary>
        private void CreateThisOUSignals(int lineIdx, int ouIndex, int position, bool containsPACUnit)
        {
            int idxConfigOffset;
            if (position == -1)
            {
                idxConfigOffset = mInternal.KnxObjects.Count;
            }
            else
            {
                idxConfigOffset = position;
            }
            // KNX objects
            CreateKNXPAObject(lineIdx, -1, ouIndex, SIG_KNX_PA_OU_S_COMMERROR, idxConfigOffset++, true, true, 0, true, false);
            CreateKNXPAObject(lineIdx, -1, ouIndex, SIG_KNX_PA_OU_C_DEMANDLIMIT, idxConfigOffset++, false, true, 0, true, false);
            CreateKNXPAObject(lineIdx, -1, ouIndex, SIG_KNX_PA_OU_S_DEMANDLIMIT, idxConfigOffset++, true, true, 0, true, false);
            CreateKNXPAObject(lineIdx, -1, ouIndex, SIG_KNX_PA_OU_S_HIGHPRESSURE, idxConfigOffset++, true, true, 0, true, false);
            CreateKNXPAObject(lineIdx, -1, ouIndex, SIG_KNX_PA_OU_S_LOWPRESSURE, idxConfigOffset++, true, true, 0, true, false);
            CreateKNXPAObject(lineIdx, -1, ouIndex, SIG_KNX_PA_OU_S_WORKINGTIME1, idxConfigOffset++, true, true, 0, true, false);
            if (!containsPACUnit)
            {
                CreateKNXPAObject(lineIdx, -1, ouIndex, SIG_KNX_PA_OU_S_WORKINGTIME2, idxConfigOffset++, true, true, 0, true, false);
                CreateKNXPAObject(lineIdx, -1, ouIndex, SIG_KNX_PA_OU_S_WORKINGTIME3, idxConfigOffset, true, true, 0, true, false);
            }

            // PA
            if (position == -1)
            {
                idxConfigOffset = mExternal.PaObjects.Count;
            }
            else
            {
                idxConfigOffset = position;
            }
            // PA objects of an OU block carry unit -1 and the OU index; UpdateOUSignals finds them
            // for deletion by exactly those values.
            mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, lineIdx, -1, ouIndex, true, true, true, 4, SIG_KNX_PA_OU_S_COMMERROR, -1);
            mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, lineIdx, -1, ouIndex, true, true, false, 0, SIG_KNX_PA_OU_C_DEMANDLIMIT, -1);
            mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, lineIdx, -1, ouIndex, true, true, true, 0, SIG_KNX_PA_OU_S_DEMANDLIMIT, -1);
            mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, lineIdx, -1, ouIndex, true, true, true, 1, SIG_KNX_PA_OU_S_HIGHPRESSURE, 20, true);
            mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, lineIdx, -1, ouIndex, true, true, true, 2, SIG_KNX_PA_OU_S_LOWPRESSURE, 20, true);
            mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, lineIdx, -1, ouIndex, true, true, true, 3, SIG_KNX_PA_OU_S_WORKINGTIME1, -1);
            if (!containsPACUnit)
            {
                mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, lineIdx, -1, ouIndex, true, true, true, 5, SIG_KNX_PA_OU_S_WORKINGTIME2, -1);
                mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset, lineIdx, -1, ouIndex, true, true, true, 6, SIG_KNX_PA_OU_S_WORKINGTIME3, -1);
            }
        }

        /// <summary>
        /// Stores a unit change that needs no signal rebuild: Args[0] is the line and Args[1] the
        /// unit position. If the unit equals the stored one, nothing changes and the save flag is
        /// not raised.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs eventArgs = (MyEventArgs)e;
            PAUnit unit = (PAUnit)sender;
            int lineIdx = (int)eventArgs.Args[0];
            int idx = (int)eventArgs.Args[1];

            if (JalvirixPA.PAUnitsEqual(unit, mExternal.LinesList[lineIdx].UnitsList[idx]))
            {
                return;
            }

            mExternal.LinesList[lineIdx].UnitsList[idx] = unit;

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Stores a copy of the occupancy settings sent by the form and marks the project as
        /// needing a save.
        /// </summary>
        private void UpdateOccupancyConfig(object sender, EventArgs e)
        {
            mExternal.OccupConfig = new PAOccupancyConfig((PAOccupancyConfig)sender);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The temperature mode changes the names, DPTs and allowed-value texts of temperature
        /// signals, so all signals are rebuilt. The lists are copied first, and RestoreUserConfig
        /// then puts enabled state, addresses and flags back on signals that still exist.
        /// </summary>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            mExternal.TemperatureMode = (PATemperatureMode)sender;
            List<KnxComObject> tempKNXObjects = mInternal.KnxObjects.ToList();
            List<PAObject> tempPAObjects = mExternal.PaObjects.ToList();
            InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(tempKNXObjects, tempPAObjects);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Full rebuild: the global block first, then every line. sender must be the list of lines.
        /// </summary>
        private void InitializeSignals(object sender, EventArgs e)
        {
            InitializeGlobalSignals();
            InitializePALines(sender, e);
        }

        /// <summary>
        /// Replaces the line list with a new list of the same lines, gives each line its own copy
        /// of its unit list, and rebuilds each line's signals. The event argument carries the line
        /// position.
        /// </summary>
        private void InitializePALines(object sender, EventArgs e)
        {
            List<PALine> tmpLineList = (List<PALine>)sender;

            mExternal.LinesList = tmpLineList.ToList();
            for (int idx = 0; idx < tmpLineList.Count; idx++)
            {
                PALine line = tmpLineList[idx];
                line.UnitsList = tmpLineList[idx].UnitsList.ToList();
                mExternal.LinesList[idx] = line;
                InitializePALine(mExternal.LinesList[idx], new MyEventArgs(new object[] { idx }));
            }
        }

        /// <summary>
        /// Deletes and recreates the global block while holding the mutex, then raises the save and
        /// refresh events.
        /// </summary>
        private void InitializeGlobalSignals()
        {
            UpdateSignalsMutex.WaitOne();
            DeleteGlobalSignals();
            CreateGlobalSignals();
            UpdateSignalsMutex.ReleaseMutex();

            UpdateNeedSave("", new EventArgs());
            UpdateSignalsGridView("", new EventArgs());
        }

        private void DeleteGlobalSignals()
        {
            // Global objects are those with line, unit and OU all -1; they are deleted highest
            // ConfigID first so the remaining positions stay valid.
            List<PAObject> globalObjects = mExternal.PaObjects.Where(x => x.LineIndex == -1 && x.UnitID == -1 && x.OuID == -1).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (PAObject paObject in globalObjects)
            {
                DeleteObject(paObject.ConfigID);
            }
        }

        /// <summary>
        /// Inserts the global block at the position the PA half reports for line, unit and OU -1.
        /// It first opens a gap of exactly the size GetSignalsToAddGlobal counts, then creates the
        /// objects and re-sorts both lists. Example: 20.105 operating mode with fan and vane auto
        /// off gives 5 objects (on/off, mode, fan, vane, setpoint), and turning both auto options
        /// on gives 7.
        /// </summary>
        public void CreateGlobalSignals()
        {
            int position = mExternal.GetIdToInsert(-1, -1, -1);

            int idxConfigtoAdd = GetSignalsToAddGlobal(mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig);
            mInternal.IncrementIdxConfig(position - 1, idxConfigtoAdd);
            mExternal.IncrementIdxConfig(position - 1, idxConfigtoAdd);
            CreateGlobalSignalsWithParams(position, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig);

            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the global KNX objects and then the matching PA objects in the same order from
        /// the same start. The operating-mode object follows the selected base DPT; with none of
        /// the three DPTs no mode object is made, and GetSignalsToAddGlobal counts the same way.
        /// Global KNX objects are created both virtual and general.
        /// </summary>
        private void CreateGlobalSignalsWithParams(int position, OperatingMode opModeConfig, FanSpeed fanSpeedConfig, VanePosition vanePosConfig)
        {
            int idxConfigOffset;
            if (position == -1)
            {
                idxConfigOffset = mInternal.KnxObjects.Count;
            }
            else
            {
                idxConfigOffset = position;
            }
            // KNX objects
            CreateKNXPAObject(-1, -1, -1, SIG_KNX_PA_C_ONOFF, idxConfigOffset++, false, true, 0, true, true);
            if (opModeConfig.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_20105)
            {
                CreateKNXPAObject(-1, -1, -1, SIG_KNX_PA_ALL_C_OPMODE_HVAC, idxConfigOffset++, false, true, 0, true, true, 0);
            }
            else if (opModeConfig.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X)
            {
                CreateKNXPAObject(-1, -1, -1, SIG_KNX_PA_ALL_C_OPMODE_1BYTE, idxConfigOffset++, false, true, 0, true, true);
            }
            else if (opModeConfig.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X_LEG_ME)
            {
                CreateKNXPAObject(-1, -1, -1, SIG_KNX_PA_ALL_C_OPMODE_LEGACY, idxConfigOffset++, false, true, 0, true, true, 1);
            }
            CreateKNXPAObject(-1, -1, -1, SIG_KNX_PA_ALL_C_FANSPEED, idxConfigOffset++, false, true, 0, true, true, 2);
            if (fanSpeedConfig.AutoEnabled)
            {
                CreateKNXPAObject(-1, -1, -1, SIG_KNX_PA_ALL_C_FANSPEED_AUTO, idxConfigOffset++, false, true, 0, true, true, 3);
            }
            CreateKNXPAObject(-1, -1, -1, SIG_KNX_PA_ALL_C_VANEPOS, idxConfigOffset++, false, true, 0, true, true, 4);
            if (vanePosConfig.AutoEnabled)
            {
                CreateKNXPAObject(-1, -1, -1, SIG_KNX_PA_ALL_C_VANEPOS_SWING, idxConfigOffset++, false, true, 0, true, true, 5);
            }
            CreateKNXPAObject(-1, -1, -1, SIG_KNX_PA_ALL_C_SETPOINT, idxConfigOffset, false, true, 0, true, true);

            // PA
            if (position == -1)
            {
                idxConfigOffset = mExternal.PaObjects.Count;
            }
            else
            {
                idxConfigOffset = position;
            }
            // Global PA objects carry line, unit and OU -1, which is what DeleteGlobalSignals
            // looks for later.
            mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, -1, -1, -1, true, true, false, 0,
                SIG_KNX_PA_C_ONOFF, -1);
            if (opModeConfig.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_20105)
            {
                mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, -1, -1, -1, true, true, false, 1,
                SIG_KNX_PA_ALL_C_OPMODE_HVAC, -1);
            }
            else if (opModeConfig.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X)
            {
                mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, -1, -1, -1, true, true, false, 1,
                    SIG_KNX_PA_ALL_C_OPMODE_1BYTE, -1);
            }
            else if (opModeConfig.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X_LEG_ME)
            {
                mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, -1, -1, -1, true, true, false, 1,
                    SIG_KNX_PA_ALL_C_OPMODE_LEGACY, -1);
            }
            mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, -1, -1, -1, true, true, false, 2,
                SIG_KNX_PA_ALL_C_FANSPEED, -1);
            if (fanSpeedConfig.AutoEnabled)
            {
                mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, -1, -1, -1, true, true, false, 2,
                    SIG_KNX_PA_ALL_C_FANSPEED_AUTO, -1);
            }
            mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, -1, -1, -1, true, true, false, 3,
                SIG_KNX_PA_ALL_C_VANEPOS, -1);
            if (vanePosConfig.AutoEnabled)
            {
                mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset++, -1, -1, -1, true, true, false, 3,
                    SIG_KNX_PA_ALL_C_VANEPOS_SWING, -1);
            }
            mExternal.CreatePAObject(idxConfigOffset, idxConfigOffset, -1, -1, -1, true, true, false, 4,
                SIG_KNX_PA_ALL_C_SETPOINT, -1);
        }

        /// <summary>
        /// Checks the enabled KNX objects in list order and returns the first message other than
        /// "0"; "0" means they all passed. firstError is set inside the KNX half's check.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            var enabledObjects = mInternal.KnxObjects.Where(x => x.Enabled).ToList();
            for (int i = 0; i < enabledObjects.Count; i++)
            {
                string errorMessage = mInternal.CheckProjectObjects(enabledObjects[i], ref firstError);
                if (errorMessage != "0")
                {
                    return errorMessage;
                }
            }
            return "0";
        }

        /// <summary>
        /// Fills the enabled lists with every pair whose KNX object is enabled, numbering the KNX
        /// copies by position, then lets both halves check their limits. On success the lists are
        /// cleared again; a failed check returns with them still filled.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledKnxObjects = new List<Protocols.KNX.KnxComObject>();
            mExternal.EnabledPAObjects = new List<Protocols.PA.PAObject>();
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled)
                {
                    mInternal.EnabledKnxObjects.Add(new Protocols.KNX.KnxComObject(mInternal.KnxObjects[i]) { ExternalID = (short)mInternal.EnabledKnxObjects.Count });
                    mExternal.EnabledPAObjects.Add(new Protocols.PA.PAObject(mExternal.PaObjects[i]));
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage, false))
            {
                return false;
            }
            mExternal.EnabledPAObjects.Clear();
            mInternal.EnabledKnxObjects.Clear();
            errorMessage = "";
            return true;
        }
        #endregion

        #region Parse TCP

        /// <summary>
        /// Routes a value line received from the gateway: a line starting with "0" goes to the KNX
        /// half, any other line to the PA half. A parsing exception is logged and reported as id
        /// and value -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 1 means the KNX side; any other column builds a PA write line for the KTS
        /// platform. A failure is logged and yields an empty line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string toSend = "";
            try
            {
                if (columnIndex == 1)
                {
                    toSend = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else
                {
                    toSend = mExternal.CreateExternalUpdateValueLine(value, cfgId, PlatformGw.KTS);
                }
                return toSend;
            }
            catch(Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Builds a read request for one side. A PA object rejected by IsExternalSignalReadable
        /// gives an empty string, and so does any exception.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string toSend;
                if (columnIndex == 1)
                {
                    toSend = mInternal.CreateInternalAskValueLine(objConfigID);

                }
                else if (IsExternalSignalReadable(objConfigID))
                {
                    toSend = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                else
                {
                    return "";
                }
                return toSend;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns both read requests, KNX in slot 0 and PA in slot 1. Slot 1 is empty for PA
        /// objects that cannot be read, and both slots are empty after an exception.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string[] toSend = new string[2];
                toSend[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                if (IsExternalSignalReadable(objConfigID))
                {
                    toSend[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                else
                {
                    toSend[1] = "";
                }
                return toSend;
            }
            catch (Exception e)
            {
                string[] emptyLines = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return emptyLines;
            }
        }

        /// <summary>
        /// Decides whether a PA object can be read back. Controls on global objects, controls on
        /// indoor units and the OU demand-limit control all return false, and status objects return
        /// true. For the objects this class creates, every control falls into one of those three
        /// cases, so only status signals get a read request.
        /// </summary>
        public bool IsExternalSignalReadable(int objConfigID)
        {
            PAObject sortedObject = mExternal.GetSortedObject(mExternal.PaObjects[objConfigID].ConfigID);
            if (sortedObject.LineIndex == -1 && !sortedObject.IsStatus)
            {
                return false;
            }
            else if (sortedObject.OuID == -1 && !sortedObject.IsStatus)
            {
                return false;
            }
            else if (sortedObject.OuID != -1 && !sortedObject.IsStatus && sortedObject.SignalSpecIndex == SIG_KNX_PA_OU_C_DEMANDLIMIT)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Import/Export

        /// <summary>
        /// Imports settings from Excel rows without changing which signals exist. Each row is
        /// parsed into a temporary KNX and PA object, and RestoreUserConfig copies enabled state,
        /// addresses and the Ri, U and T flags onto generated signals with the same line, unit, OU
        /// and signal indexes. Rows with no match are ignored. An exception is logged and returns
        /// false with firstError still -1.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                List<KnxComObject> tempKnxObjects = new List<KnxComObject>();
                List<PAObject> tempPAObjects = new List<PAObject>();
                for (int i = 0; i < excelRows.Count; i++)
                {
                    tempKnxObjects.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.KnxObjects.Count, false));
                    tempPAObjects.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.PaObjects.Count, false));
                }

                RestoreUserConfig(tempKnxObjects, tempPAObjects);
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
        /// Validates one Excel row by splitting it into its KNX part and its PA part. Cloned cells
        /// are made editable so each half's checker treats them as input.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation worstError;
            DataGridViewRow internalRow = new DataGridViewRow();

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                internalRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            // A KNX result of ERROR ends the check at once; the PA part and the conversions are
            // checked only otherwise.
            worstError = mInternal.CheckThisExcelRow(internalRow, out errorMessage);

            if (worstError != RowValidation.ERROR)
            {
                internalRow = new DataGridViewRow();

                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                    cell.Value = row.Cells[i].Value;
                    internalRow.Cells.Add(cell);
                    cell.ReadOnly = false;
                }
                // The two cells right after the PA columns are copied along with the PA cells, so
                // the PA checker sees them after its own columns.
                DataGridViewCell indexCell = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                indexCell.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                internalRow.Cells.Add(indexCell);
                indexCell.ReadOnly = false;

                indexCell = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                indexCell.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                internalRow.Cells.Add(indexCell);
                indexCell.ReadOnly = false;

                RowValidation externalError = mExternal.CheckThisExcelRow(internalRow, out string messageError);
                // RowValidation values are compared by rank: the PA result and its message are
                // returned only when they rank above the KNX result.
                if (externalError > worstError)
                {
                    errorMessage = messageError;
                    return externalError;
                }

                // The conversion result is returned when it ranks above the PA result; otherwise
                // the KNX result is returned.
                RowValidation conversionError = CheckConversionRowIntegrity(row);
                if (conversionError > externalError)
                {
                    return conversionError;
                }
            }
            return worstError;
        }
        #endregion

        #region Form Handlers
        /// <summary>
        /// Copies the physical address or the extended-address option from the form control named
        /// in sender. The value is always stored, but the save flag is raised only when it actually
        /// changed. Other control names are ignored.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool changed = false;
            switch (control.Name)
            {
                case "tb_physicalAddress":
                    int physicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(control.Text);
                    if (mInternal.PhysicalAddress != physicalAddress)
                    {
                        changed = true;
                    }
                    mInternal.PhysicalAddress = physicalAddress;
                    break;
                case "cb_useExtAddresses":
                    CheckBox addExt = (CheckBox)control;
                    if (mInternal.UseExtendedAddresses != addExt.Checked)
                    {
                        changed = true;
                    }
                    mInternal.UseExtendedAddresses = addExt.Checked;
                    break;
                default:
                    break;
            }

            if (changed)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Handles a unit being enabled, disabled or changed on a line. Args[0] is the line,
        /// Args[1] the unit position, and Args[2] and Args[3] are two flags that control the
        /// refresh. The stored unit is replaced with a copy of the sender, then signals are deleted
        /// or created to match the new state. The grid and save flag are refreshed when Args[2] is
        /// true.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs eventArgs = (MyEventArgs)e;
            PAUnit unit = new PAUnit((PAUnit)sender);
            int lineIdx = (int)eventArgs.Args[0];
            int idx = (int)eventArgs.Args[1];
            bool firstEvent = (bool)eventArgs.Args[2];
            bool secondEvent = (bool)eventArgs.Args[3];
            // The old OU and enabled state are read before the stored unit is replaced, because
            // UpdateOUSignals needs both the old and the new OU.
            int oldOUIndex = mExternal.LinesList[lineIdx].UnitsList[idx].OutdoorUnit;
            int newOUIndex = unit.OutdoorUnit;
            bool oldValidUnit = mExternal.LinesList[lineIdx].UnitsList[idx].Enabled;
            bool newValidUnit = unit.Enabled;
            // No change: the grid and save flag are refreshed only when both Args[2] and Args[3]
            // are true.
            if (JalvirixPA.PAUnitsEqual(unit, mExternal.LinesList[lineIdx].UnitsList[idx]))
            {
                if (firstEvent && secondEvent)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }
            
            mExternal.LinesList[lineIdx].UnitsList[idx] = unit;

            // A disabled line or unit loses its own signals, and its OU block goes too when no
            // other enabled unit on the line uses that OU.
            if (mExternal.LinesList[lineIdx].Enabled == false || mExternal.LinesList[lineIdx].UnitsList[idx].Enabled == false)
            {
                DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[idx]);
                UpdateOUSignals(lineIdx, oldOUIndex, newOUIndex, idx);
            }
            else
            {
                // A newly enabled unit: its OU block is settled first, then its own block is
                // inserted. A unit that stays enabled gets no signal changes on this path.
                if (newValidUnit && !oldValidUnit)
                {
                    UpdateOUSignals(lineIdx, oldOUIndex, newOUIndex, idx);
                    CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[idx]);
                }
            }

            if (firstEvent)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Applies a changed unit and rebuilds its signals. Args[0] is the line, Args[1] the unit
        /// position and Args[2] whether to refresh the grid. An unchanged unit returns at once.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs eventArgs = (MyEventArgs)e;
            PAUnit unit = (PAUnit)sender;
            int lineIdx = (int)eventArgs.Args[0];
            int idx = (int)eventArgs.Args[1];
            bool firstEvent = (bool)eventArgs.Args[2];
            int oldOUIndex = mExternal.LinesList[lineIdx].UnitsList[idx].OutdoorUnit;
            int newOUIndex = unit.OutdoorUnit;

            if (JalvirixPA.PAUnitsEqual(unit, mExternal.LinesList[lineIdx].UnitsList[idx]))
            {
                return;
            }

            mExternal.LinesList[lineIdx].UnitsList[idx] = unit;

            // A disabled unit is stored, but its signals stay as they are and the save flag is not
            // raised.
            if (!unit.Enabled)
            {
                return;
            }

            // Delete, settle the OU blocks, then recreate: the unit block is rebuilt from scratch
            // with the current settings. For example, changing the type to PAC drops the five
            // discharge signals.
            DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[idx]);
            UpdateOUSignals(lineIdx, oldOUIndex, newOUIndex, idx);
            CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[idx]);

            if (firstEvent)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Stores a copy of a changed line without rebuilding its signals and marks the project as
        /// needing a save.
        /// </summary>
        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            PALine line = new PALine((PALine)sender);
            mExternal.LinesList[line.Index] = line;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Deletes every PA object, and through DeleteObject its KNX partner, whose line and unit
        /// match. OU and global objects have unit -1 and are kept. Deletion goes from the highest
        /// ConfigID down so positions stay valid.
        /// </summary>
        private void DeleteUnitSignals(int lineIdx, PAUnit unit)
        {
            List<PAObject> paObjects = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (PAObject paObject in paObjects)
            {
                DeleteObject(paObject.ConfigID);
            }
        }

        /// <summary>
        /// Inserts one indoor-unit block at the position the PA half reports for this unit and
        /// line. The gap size comes from GetSignalsToAdd and must equal what
        /// CreateSignalsWithParams creates; both lists are re-sorted by ConfigID afterwards.
        /// </summary>
        public void CreateUnitSignals(int lineIdx, PAUnit unit)
        {
            int position = mExternal.GetIdToInsert(unit.Index, -1, lineIdx);

            int idxConfigtoAdd = GetSignalsToAdd(unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig, mInternal.TempSensorConfig);
            mInternal.IncrementIdxConfig(position - 1, idxConfigtoAdd);
            mExternal.IncrementIdxConfig(position - 1, idxConfigtoAdd);
            CreateSignalsWithParams(lineIdx, unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig, mInternal.TempSensorConfig, position);

            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the KNX objects of one indoor unit, then the PA objects in the same order from
        /// the same start, so each ConfigID pairs a KNX and a PA object for one signal; configID -1
        /// appends at the end. The signals present depend on the operating-mode DPT and bit
        /// options, fan and vane DPT and bit options, the auto options, the KNX temperature sensor
        /// and whether the unit is PAC. Example: 20.105 mode, enumerated fan and vane, no bit or
        /// auto options, no sensor and a non-PAC unit give 31 signals; a PAC unit gives 26.
        /// </summary>
        private void CreateSignalsWithParams(int lineIdx, PAUnit unit, OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePosition, Common_classes.Functionallity.Specific.TempSensor knxTempSensor, int configID = -1)
        {
            // KNX Objects
            int indoorIndex;
            if (configID == -1)
            {
                indoorIndex = mInternal.KnxObjects.Count;
            }
            else
            {
                indoorIndex = configID;
            }
            int iuIndex = unit.Index;
            PAUnitType unitType = unit.Type;

            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_C_ONOFF, indoorIndex++, false, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_S_ONOFF, indoorIndex++, true, true, 0, false, false);
            if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_20105)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_OPMODE_HVAC, indoorIndex++, false, true, 0, false, false, 0);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_OPMODE_HVAC, indoorIndex++, true, true, 0, false, false);
            }
            else if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_OPMODE_1BYTE, indoorIndex++, false, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_OPMODE_1BYTE, indoorIndex++, true, true, 0, false, false);
            }
            else if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X_LEG_ME)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_OPMODE_LEGACY, indoorIndex++, false, true, 0, false, false, 1);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_OPMODE_LEGACY, indoorIndex++, true, true, 0, false, false);
            }
            if (opMode.Dpt1100Enabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODE_COOLHEAT, indoorIndex++, false, true, 0, false, false, 7);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_COOLHEAT, indoorIndex++, true, true, 0, false, false);
            }
            if (opMode.Dpt5001Enabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODEON_HEAT, indoorIndex++, false, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODEON_COOL, indoorIndex++, false, true, 0, false, false);
            }
            // Mode bit objects: with both bit options, control and status alternate for each mode;
            // control only gives five controls, and status only gives seven statuses, including
            // auto-heat and auto-cool.
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODE_AUTO, indoorIndex++, false, true, 0, false, false, 8);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTO, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTOHEAT, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTOCOOL, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODE_HEAT, indoorIndex++, false, true, 0, false, false, 5);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_HEAT, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODE_COOL, indoorIndex++, false, true, 0, false, false, 11);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_COOL, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODE_FAN, indoorIndex++, false, true, 0, false, false, 12);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_FAN, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODE_DRY, indoorIndex++, false, true, 0, false, false, 13);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_DRY, indoorIndex++, true, true, 0, false, false);
            }
            else if (opMode.BitControlEnabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODE_AUTO, indoorIndex++, false, true, 0, false, false, 8);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODE_HEAT, indoorIndex++, false, true, 0, false, false, 5);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODE_COOL, indoorIndex++, false, true, 0, false, false, 11);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODE_FAN, indoorIndex++, false, true, 0, false, false, 12);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_MODE_DRY, indoorIndex++, false, true, 0, false, false, 13);
            }
            else if (opMode.BitStatusEnabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTO, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTOHEAT, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTOCOOL, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_HEAT, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_COOL, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_FAN, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_MODE_DRY, indoorIndex++, true, true, 0, false, false);
            }
            // Fan-speed value object: enumerated or scaling, chosen by the fan DPT; any other DPT
            // value adds neither pair.
            if (fanSpeed.DptValue == Protocols.KNX.DptFanSpeed.DPT_VALUE1)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_ENUM, indoorIndex++, false, true, 0, false, false, 2);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_ENUM, indoorIndex++, true, true, 0, false, false);
            }
            else if (fanSpeed.DptValue == Protocols.KNX.DptFanSpeed.DPT_SCALING)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_SCALE, indoorIndex++, false, true, 0, false, false, 15);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_SCALE, indoorIndex++, true, true, 0, false, false);
            }
            // Fan bit objects: controls exist for low, med and high, and statuses for low, low+,
            // med, med+ and high, so low+ and med+ exist only as status.
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_LOW, indoorIndex++, false, true, 0, false, false, 5);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_LOW, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_MED, indoorIndex++, false, true, 0, false, false, 12);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_MED, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_HIGH, indoorIndex++, false, true, 0, false, false, 9);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_HIGH, indoorIndex++, true, true, 0, false, false);
            }
            else if (fanSpeed.BitControlEnabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_LOW, indoorIndex++, false, true, 0, false, false, 5);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_MED, indoorIndex++, false, true, 0, false, false, 12);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_HIGH, indoorIndex++, false, true, 0, false, false, 9);
            }
            else if (fanSpeed.BitStatusEnabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_LOW, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_MED, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_HIGH, indoorIndex++, true, true, 0, false, false);
            }
            if (fanSpeed.AutoEnabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_MANAUTO, indoorIndex++, false, true, 0, false, false, 3);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_MANAUTO, indoorIndex++, true, true, 0, false, false);
            }
            if (vanePosition.DptValue == Protocols.KNX.DptVanePosition.DPT_VALUE1)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_ENUM, indoorIndex++, false, true, 0, false, false, 4);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_ENUM, indoorIndex++, true, true, 0, false, false);
            }
            else if (vanePosition.DptValue == Protocols.KNX.DptVanePosition.DPT_SCALING)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_SCALING, indoorIndex++, false, true, 0, false, false, 17);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_SCALING, indoorIndex++, true, true, 0, false, false);
            }
            // Vane bit objects: five positions, each with control and status, or only the enabled
            // half.
            if (vanePosition.BitControlEnabled && vanePosition.BitStatusEnabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_POS1, indoorIndex++, false, true, 0, false, false, 13);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_POS1, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_POS2, indoorIndex++, false, true, 0, false, false, 12);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_POS2, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_POS3, indoorIndex++, false, true, 0, false, false, 11);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_POS3, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_POS4, indoorIndex++, false, true, 0, false, false, 9);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_POS4, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_POS5, indoorIndex++, false, true, 0, false, false, 10);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_POS5, indoorIndex++, true, true, 0, false, false);
            }
            else if (vanePosition.BitControlEnabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_POS1, indoorIndex++, false, true, 0, false, false, 13);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_POS2, indoorIndex++, false, true, 0, false, false, 12);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_POS3, indoorIndex++, false, true, 0, false, false, 11);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_POS4, indoorIndex++, false, true, 0, false, false, 9);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_POS5, indoorIndex++, false, true, 0, false, false, 10);
            }
            else if (vanePosition.BitStatusEnabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_POS1, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_POS2, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_POS3, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_POS4, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_POS5, indoorIndex++, true, true, 0, false, false);
            }
            if (vanePosition.AutoEnabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_STOP, indoorIndex++, false, true, 0, false, false, 3);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_STOP, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_VANES_SWING, indoorIndex++, false, true, 0, false, false, 5);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_VANES_SWING, indoorIndex++, true, true, 0, false, false);
            }
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_SETPOINT, indoorIndex++, false, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_SETPOINT, indoorIndex++, true, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_AC_TEMP, indoorIndex++, true, true, 0, false, false);
            if (knxTempSensor.Enabled)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_KNX_TEMP, indoorIndex++, false, true, 0, false, false);
            }
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_WIRED_RC, indoorIndex++, false, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_WIRED_RC, indoorIndex++, true, true, 0, false, false);
            // PAC units get no discharge setpoint or discharge temperature signals, and
            // GetSignalsToAdd skips the same five.
            if (unitType != PAUnitType.PAC)
            {
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_DISCH_SETPOINT_COOL, indoorIndex++, false, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_DISCH_SETPOINT_COOL, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_DISCH_SETPOINT_HEAT, indoorIndex++, false, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_DISCH_SETPOINT_HEAT, indoorIndex++, true, true, 0, false, false);
                CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_DISCH_CURRTEMP, indoorIndex++, true, true, 0, false, false);
            }
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_EXCHG_TEMP, indoorIndex++, true, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_ERROR_UNIT, indoorIndex++, true, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_ERROR_CODE, indoorIndex++, true, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_FILTER_SIGN, indoorIndex++, true, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_FILTER_RESET, indoorIndex++, false, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_COMM_STATUS, indoorIndex++, true, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_RC_ONOFF_DISABLED, indoorIndex++, false, true, 0, false, false, 21);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_RC_ONOFF_DISABLED, indoorIndex++, true, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_RC_MODE_DISABLED, indoorIndex++, false, true, 0, false, false, 21);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_RC_MODE_DISABLED, indoorIndex++, true, true, 0, false, false);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_C_RC_SETPOINT_DISABLED, indoorIndex++, false, true, 0, false, false, 21);
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_RC_SETPOINT_DISABLED, indoorIndex++, true, true, 0, false, false);
            // The last KNX object does not advance the index, since the PA objects below restart
            // from the start.
            CreateKNXPAObject(lineIdx, iuIndex, -1, SIG_KNX_PA_IU_S_TYPE, indoorIndex, true, true, 0, false, false);

            // PA External Objects
            if (configID == -1)
            {
                // The PA objects restart at the same start position, so they take the same
                // ConfigIDs as the KNX objects above.
                indoorIndex = mExternal.PaObjects.Count;
            }
            else
            {
                indoorIndex = configID;
            }

            // Indoor-unit PA objects carry the line and unit index with OU -1, the values
            // DeleteUnitSignals and RestoreUserConfig match on.
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 0, SIG_KNX_PA_C_ONOFF, -1);

            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 0, SIG_KNX_PA_S_ONOFF, -1);

            if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_20105)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_OPMODE_HVAC, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_OPMODE_HVAC, 0, true);
            }
            else if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_OPMODE_1BYTE, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_OPMODE_1BYTE, -1);
            }
            else if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X_LEG_ME)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_OPMODE_LEGACY, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_OPMODE_LEGACY, 6, true);
            }
            if (opMode.Dpt1100Enabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_COOLHEAT, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_COOLHEAT, 7, true);
            }
            if (opMode.Dpt5001Enabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 32, SIG_KNX_PA_IU_C_MODEON_HEAT, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 33, SIG_KNX_PA_IU_C_MODEON_COOL, -1);
            }
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_AUTO, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTO, 8, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTOHEAT, 9, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTOCOOL, 10, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_HEAT, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_HEAT, 5, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_COOL, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_COOL, 11, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_FAN, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_FAN, 12, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_DRY, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_DRY, 13, true);
            }
            else if (opMode.BitControlEnabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_AUTO, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_HEAT, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_COOL, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_FAN, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_DRY, -1);

            }
            else if (opMode.BitStatusEnabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTO, 8, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTOHEAT, 9, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTOCOOL, 10, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_HEAT, 5, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_COOL, 11, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_FAN, 12, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_DRY, 13, true);

            }
            if (fanSpeed.DptValue == Protocols.KNX.DptFanSpeed.DPT_VALUE1)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_ENUM, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_ENUM, 14, true);
            }
            else if (fanSpeed.DptValue == Protocols.KNX.DptFanSpeed.DPT_SCALING)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_SCALE, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_SCALE, 16, true);
            }
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_LOW, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_LOW, 5, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS, 13, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_MED, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_MED, 12, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS, 11, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_HIGH, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_HIGH, 9, true);
            }
            else if (fanSpeed.BitControlEnabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_LOW, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_MED, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_HIGH, -1);

            }
            else if (fanSpeed.BitStatusEnabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_LOW, 5, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS, 13, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_MED, 12, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS, 11, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_HIGH, 9, true);

            }
            if (fanSpeed.AutoEnabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_MANAUTO, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_MANAUTO, 3, true);
            }
            if (vanePosition.DptValue == Protocols.KNX.DptVanePosition.DPT_VALUE1)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_ENUM, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_ENUM, 4, true);
            }
            else if (vanePosition.DptValue == Protocols.KNX.DptVanePosition.DPT_SCALING)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_SCALING, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_SCALING, 18, true);
            }
            if (vanePosition.BitControlEnabled && vanePosition.BitStatusEnabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS1, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS1, 13, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS2, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS2, 12, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS3, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS3, 11, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS4, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS4, 9, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS5, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS5, 10, true);
            }
            else if (vanePosition.BitControlEnabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS1, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS2, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS3, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS4, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS5, -1);
            }
            else if (vanePosition.BitStatusEnabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS1, 13, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS2, 12, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS3, 11, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS4, 9, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS5, 10, true);
            }
            if (vanePosition.AutoEnabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_STOP, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_STOP, 3, true);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_SWING, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_SWING, 5, true);
            }
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 2, SIG_KNX_PA_IU_C_SETPOINT, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 2, SIG_KNX_PA_IU_S_SETPOINT, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 5, SIG_KNX_PA_IU_S_AC_TEMP, -1);
            if (knxTempSensor.Enabled)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 28, SIG_KNX_PA_IU_C_KNX_TEMP, -1);
            }
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 6, SIG_KNX_PA_IU_C_WIRED_RC, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 6, SIG_KNX_PA_IU_S_WIRED_RC, -1);
            if (unitType != PAUnitType.PAC)
            {
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 7, SIG_KNX_PA_IU_C_DISCH_SETPOINT_COOL, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 7, SIG_KNX_PA_IU_S_DISCH_SETPOINT_COOL, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 8, SIG_KNX_PA_IU_C_DISCH_SETPOINT_HEAT, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 8, SIG_KNX_PA_IU_S_DISCH_SETPOINT_HEAT, -1);
                mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 9, SIG_KNX_PA_IU_S_DISCH_CURRTEMP, -1);
            }
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 10, SIG_KNX_PA_IU_S_EXCHG_TEMP, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 19, SIG_KNX_PA_IU_S_ERROR_UNIT, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 19, SIG_KNX_PA_IU_S_ERROR_CODE, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 20, SIG_KNX_PA_IU_S_FILTER_SIGN, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 21, SIG_KNX_PA_IU_C_FILTER_RESET, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 26, SIG_KNX_PA_IU_S_COMM_STATUS, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 22, SIG_KNX_PA_IU_C_RC_ONOFF_DISABLED, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 22, SIG_KNX_PA_IU_S_RC_ONOFF_DISABLED, 21, true);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 23, SIG_KNX_PA_IU_C_RC_MODE_DISABLED, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 23, SIG_KNX_PA_IU_S_RC_MODE_DISABLED, 21, true);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, false, 24, SIG_KNX_PA_IU_C_RC_SETPOINT_DISABLED, -1);
            mExternal.CreatePAObject(indoorIndex, indoorIndex++, lineIdx, iuIndex, -1, false, true, true, 24, SIG_KNX_PA_IU_S_RC_SETPOINT_DISABLED, 21, true);
            mExternal.CreatePAObject(indoorIndex, indoorIndex, lineIdx, iuIndex, -1, false, true, true, 25, SIG_KNX_PA_IU_S_TYPE, 19, true);
        }

        /// <summary>
        /// Creates one KNX object for a signal. Enabled state, sending address, extra data and
        /// flags come from AddressesStorer when the user stored them, and from the defaults
        /// otherwise. Name, DPT and allowed-value text depend on the signal index read together
        /// with the unit and OU index. idxConfigOffset is passed as both the position and the
        /// ConfigID, and isVirtual and isGeneral are passed on unchanged.
        /// </summary>
        private void CreateKNXPAObject(int lineIdx, int unitIdx, int ouIndex, int signalIndex, int idxConfigOffset, bool isStatus, bool enabled, int updateGA, bool isVirtual,
            bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            bool activeFlag = AddressesStorer.GetActiveFromUnit(enabled, signalIndex, unitIdx, ouIndex, lineIdx);

            string dptString = GetDPTString(unitIdx, ouIndex, signalIndex);
            string name = GetSignalName(unitIdx, ouIndex, signalIndex, isStatus);
            string sendingGA = GetSendingGAFromPAUnit(unitIdx, signalIndex, ouIndex, lineIdx);
            string extra = AddressesStorer.GetAddressExtraFromUnit("", signalIndex, unitIdx, ouIndex, lineIdx, false);
            string allowedValues = GetAllowedValues(unitIdx, ouIndex, signalIndex);

            SetFlagsFromPAUnit(isStatus, signalIndex, unitIdx, ouIndex, lineIdx, out bool flagU, out bool flagT, out bool flagRI, out bool flagW, out bool flagR);
            mInternal.CreateKNXObject(idxConfigOffset, idxConfigOffset, dptString, name, flagU, flagT, flagRI, flagW, flagR, activeFlag, 3, 0, updateGA, sendingGA, extra, true, isVirtual, isGeneral, allowedValues, conversionID, conversionInverted);
        }

        /// <summary>
        /// A stored address wins; otherwise the default address from GetDefaultGAValue is used.
        /// </summary>
        private string GetSendingGAFromPAUnit(int unitIndex, int signalIdx, int ouIndex, int lineIndex)
        {
            if (AddressesStorer.Contains(signalIdx, unitIndex, ouIndex, lineIndex, false))
            {
                return AddressesStorer.GetAddress(signalIdx, unitIndex, ouIndex, lineIndex, false);
            }
            return GetDefaultGAValue(lineIndex, unitIndex, ouIndex, signalIdx);
        }

        /// <summary>
        /// Without stored flags (none stored, or an empty string) a status gets T and R, a control
        /// gets W, and U and RI are off. Stored flags are parsed instead when present.
        /// </summary>
        private void SetFlagsFromPAUnit(bool isStatus, int signalIndex, int unitIndex, int ouIndex, int lineIndex,
            out bool u, out bool t, out bool ri, out bool w, out bool r)
        {
            string flagStr = null;
            if (AddressesStorer.Contains(signalIndex, unitIndex, ouIndex, lineIndex, false))
            {
                flagStr = AddressesStorer.GetAddressFlags(signalIndex, unitIndex, ouIndex, lineIndex, false);
            }

            if (string.IsNullOrEmpty(flagStr))
            {
                u = false;
                t = isStatus;
                ri = false;
                w = !isStatus;
                r = isStatus;
                return;
            }
            Protocols.KNX.JalvirixKnx.GetFlagsFromString(flagStr, out u, out t, out ri, out w, out r);
        }

        /// <summary>
        /// Returns the allowed-values text for a signal, shown in the grid and in the KNX tooltip.
        /// The unit index is tested first, then the OU index, and both -1 means a global signal,
        /// because the same number names a different signal in each group. Temperature entries
        /// follow the PA temperature mode. Unknown indexes give an empty string.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalIndex)
        {
            if (iuIndex != -1)
            {
                switch (signalIndex)
                {
                    // IU Signals
                    case SIG_KNX_PA_C_ONOFF:                        // Control of on/off -> 0, 1
                        return "0-Off,1-On";
                    case SIG_KNX_PA_S_ONOFF:                        // Status of on/off -> 0, 1
                        return "0-Off,1-On";
                    case SIG_KNX_PA_IU_C_OPMODE_HVAC:               // Control of operating mode -> 0, 1, 3, 9, 14
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case SIG_KNX_PA_IU_S_OPMODE_HVAC:               // Status of operating mode -> 0, 1, 3, 9, 14
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case SIG_KNX_PA_IU_C_OPMODE_1BYTE:              // Control of operating mode -> 0, 1, 2, 3, 4
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case SIG_KNX_PA_IU_S_OPMODE_1BYTE:              // Status of operating mode -> 0, 1, 2, 3, 4, 5, 6
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-AutoHeat, 6-AutoCool";
                    case SIG_KNX_PA_IU_C_OPMODE_LEGACY:             // Control of operating mode -> 0, 1, 2, 3, 4
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";
                    case SIG_KNX_PA_IU_S_OPMODE_LEGACY:             // Status of operating mode -> 0, 1, 2, 3, 4, 5, 6
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto, 5-AutoHeat, 6-AutoCool";
                    case SIG_KNX_PA_IU_C_MODE_COOLHEAT:             // Control of mode cool/heat -> 0, 1
                        return "0-Cool, 1-Heat";
                    case SIG_KNX_PA_IU_S_MODE_COOLHEAT:             // Status of mode cool/heat -> 0, 1
                        return "0-Cool, 1-Heat";
                    case SIG_KNX_PA_IU_C_MODEON_HEAT:               // Control of mode on+heat -> 0, 1
                        return "0%-Off, 1%-100%-On+Heat";
                    case SIG_KNX_PA_IU_C_MODEON_COOL:               // Control of mode on+cool -> 0, 1
                        return "0%-Off, 1%-100%-On+Cool";
                    case SIG_KNX_PA_IU_C_MODE_AUTO:                 // Control of mode auto -> 0, 1
                        return "1-Set auto mode";
                    case SIG_KNX_PA_IU_S_MODE_AUTO:                 // Status of mode auto -> 0, 1
                        return "1-Auto mode active, 0-Auto mode not active";
                    case SIG_KNX_PA_IU_S_MODE_AUTOHEAT:             // Status of mode auto heat -> 0, 1
                        return "1-AutoHeat mode active, 0-AutoHeat mode not active";
                    case SIG_KNX_PA_IU_S_MODE_AUTOCOOL:             // Status of mode auto cool -> 0, 1
                        return "1-AutoCool mode active, 0-AutoCool mode not active";
                    case SIG_KNX_PA_IU_C_MODE_HEAT:                 // Control of mode heat -> 0, 1
                        return "1-Set heat mode";
                    case SIG_KNX_PA_IU_S_MODE_HEAT:                 // Status of mode heat -> 0, 1
                        return "1-Heat mode active, 0-Heat mode not active";
                    case SIG_KNX_PA_IU_C_MODE_COOL:                 // Control of mode cool -> 0, 1
                        return "1-Set cool mode";
                    case SIG_KNX_PA_IU_S_MODE_COOL:                 // Status of mode cool -> 0, 1
                        return "1-Cool mode active, 0-Cool mode not active";
                    case SIG_KNX_PA_IU_C_MODE_FAN:                  // Control of mode fan -> 0, 1
                        return "1-Set fan mode";
                    case SIG_KNX_PA_IU_S_MODE_FAN:                  // Status of mode fan -> 0, 1
                        return "1-Fan mode active, 0-Fan mode not active";
                    case SIG_KNX_PA_IU_C_MODE_DRY:                  // Control of mode dry -> 0, 1
                        return "1-Set dry mode";
                    case SIG_KNX_PA_IU_S_MODE_DRY:                  // Status of mode dry -> 0, 1
                        return "1-Dry mode active, 0-Dry mode not active";
                    case SIG_KNX_PA_IU_C_FANSPEED_ENUM:             // Control of fan speed enum -> 1, 2, 3
                        return "1-Low, 2-Med, 3-High";
                    case SIG_KNX_PA_IU_S_FANSPEED_ENUM:             // Status of fan speed enum -> 1, 2, 4, 3, 5
                        return "1-Low,2-Low+,3-Med,4-Med+,5-High";
                    case SIG_KNX_PA_IU_C_FANSPEED_SCALE:            // Control of fan speed scal -> 0, 33, 66, 100
                        return "Thresholds (0%..49%; 50%..82%; 83%..100%)";
                    case SIG_KNX_PA_IU_S_FANSPEED_SCALE:            // Status of  fan speed scal -> 20, 40, 60, 80, 100
                        return "Thresholds (20%; 40%; 60%; 80%; 100%)";
                    case SIG_KNX_PA_IU_C_FANSPEED_LOW:              // Control of fan speed low -> 0, 1
                        return "1-Set fan speed low";
                    case SIG_KNX_PA_IU_S_FANSPEED_LOW:              // Status of fan speed low -> 0, 1
                        return "1-Speed low active, 0-Speed low not active";
                    case SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS:          // Status of fan speed low+ -> 0, 1
                        return "1-Speed low+ active, 0-Speed low+ not active";
                    case SIG_KNX_PA_IU_C_FANSPEED_MED:              // Control of fan speed med -> 0, 1
                        return "1-Set fan speed med";
                    case SIG_KNX_PA_IU_S_FANSPEED_MED:              // Status of fan speed med -> 0, 1
                        return "1-Speed med active, 0-Speed med not active";
                    case SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS:          // Status of fan speed med+ -> 0, 1
                        return "1-Speed med+ active, 0-Speed med+ not active";
                    case SIG_KNX_PA_IU_C_FANSPEED_HIGH:             // Control of fan speed high -> 0, 1
                        return "1-Set fan speed high";
                    case SIG_KNX_PA_IU_S_FANSPEED_HIGH:             // Status of fan speed high -> 0, 1
                        return "1-Speed high active, 0-Speed high not active";
                    case SIG_KNX_PA_IU_C_FANSPEED_MANAUTO:          // Control of fan speed man/auto -> 0, 1
                        return "0-Manual; 1-Auto";
                    case SIG_KNX_PA_IU_S_FANSPEED_MANAUTO:          // Status of fan speed man/auto -> 0, 1
                        return "0-Manual; 1-Auto";
                    case SIG_KNX_PA_IU_C_VANES_ENUM:                // Control of vanes position enum -> 1, 2, 3, 4, 0
                        return "1-Position 1..5-Position 5";
                    case SIG_KNX_PA_IU_S_VANES_ENUM:                // Status of vanes position enum -> 1, 2, 3, 4, 5, 0
                        return "1-Position 1..5-Position 5";
                    case SIG_KNX_PA_IU_C_VANES_SCALING:             // Control of vanes position scaling -> 0, 24, 49, 74, 100
                        return "Thresholds (0..29%; 30..49%; 50..69%; 70..89%; 90..100%)";
                    case SIG_KNX_PA_IU_S_VANES_SCALING:             // Status of vanes position scaling -> 20, 40, 60, 80, 100
                        return "Thresholds (20%; 40%; 60%; 80%; 100%)";
                    case SIG_KNX_PA_IU_C_VANES_POS1:                // Control of vanes position-1 -> 0, 1
                        return "1-Set position-1 vanes";
                    case SIG_KNX_PA_IU_S_VANES_POS1:                // Status of vanes position-1 -> 0, 1
                        return "1-Vanes position-1 active, 0-Vanes position-1 not active";
                    case SIG_KNX_PA_IU_C_VANES_POS2:                // Control vanes position-2 -> 0, 1
                        return "1-Set position-2 vanes";
                    case SIG_KNX_PA_IU_S_VANES_POS2:                // Status of vanes position-2 -> 0, 1
                        return "1-Vanes position-2 active, 0-Vanes position-2 not active";
                    case SIG_KNX_PA_IU_C_VANES_POS3:                // Control of vanes position-3 -> 0, 1
                        return "1-Set position-3 vanes";
                    case SIG_KNX_PA_IU_S_VANES_POS3:                // Status vanes position-3 -> 0, 1
                        return "1-Vanes position-3 active, 0-Vanes position-3 not active";
                    case SIG_KNX_PA_IU_C_VANES_POS4:                // Control of vanes position-4 -> 0, 1
                        return "1-Set position-4 vanes";
                    case SIG_KNX_PA_IU_S_VANES_POS4:                // Status of vanes position-4 -> 0, 1
                        return "1-Vanes position-4 active, 0-Vanes position-4 not active";
                    case SIG_KNX_PA_IU_C_VANES_POS5:                // Control of vanes position-5 -> 0, 1
                        return "1-Set position-5 vanes";
                    case SIG_KNX_PA_IU_S_VANES_POS5:                // Status of vanes position-5 -> 0, 1
                        return "1-Vanes position-5 active, 0-Vanes position-5 not active";
                    case SIG_KNX_PA_IU_C_VANES_STOP:                // Control of vanes stop -> 0, 1
                        return "1-Set stop vanes";
                    case SIG_KNX_PA_IU_S_VANES_STOP:                // Status of vanes stop -> 0, 1
                        return "1-Vanes stop active, 0-Vanes stop not active";
                    case SIG_KNX_PA_IU_C_VANES_SWING:               // Control of vanes position swing -> 0, 1
                        return "0-Swing off; 1-Swing on";
                    case SIG_KNX_PA_IU_S_VANES_SWING:               // Status of vanes position swing -> 0, 1
                        return "0-Swing off; 1-Swing on";
                    case SIG_KNX_PA_IU_C_SETPOINT:                  // Control of temperature setpoint -> 9.001, 9.027
                        // Only Celsius is tested; any other temperature mode shows Fahrenheit.
                        if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                        {
                            return "ºC";
                        }
                        else
                        {
                            return "ºF";
                        }
                    case SIG_KNX_PA_IU_S_SETPOINT:                  // Status of temperature setpoint -> 9.001, 9.027
                        if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                        {
                            return "ºC";
                        }
                        else
                        {
                            return "ºF";
                        }
                    case SIG_KNX_PA_IU_S_AC_TEMP:                   // Status of ambient temperature -> 9.001, 9.027
                        if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                        {
                            // The range text is given in both units; -35 °C corresponds to -31 °F.
                            return "-35..92,5 ºC";
                        }
                        else
                        {
                            return "-31..198,5 ºF";
                        }
                    case SIG_KNX_PA_IU_C_KNX_TEMP:                  // Control of knx temperature -> 9.001, 9.027
                        if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                        {
                            return "ºC";
                        }
                        else
                        {
                            return "ºF";
                        }
                    case SIG_KNX_PA_IU_C_WIRED_RC:                  // Control of wired remote control -> 0, 1
                        return "0-Body sensor,1-Remote control sensor";
                    case SIG_KNX_PA_IU_S_WIRED_RC:                  // Status of wired remote control -> 0, 1
                        return "0-Body sensor,1-Remote control sensor";
                    case SIG_KNX_PA_IU_C_DISCH_SETPOINT_COOL:       // Control of discharge setpoint cool -> 9.001, 9.027
                        if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                        {
                            return "-10..10 ºC";
                        }
                        else
                        {
                            return "14..50 ºF";
                        }
                    case SIG_KNX_PA_IU_S_DISCH_SETPOINT_COOL:       // Status of discharge setpoint cool -> 9.001, 9.027
                        if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                        {
                            return "-10..10 ºC";
                        }
                        else
                        {
                            return "14..50 ºF";
                        }
                    case SIG_KNX_PA_IU_C_DISCH_SETPOINT_HEAT:       // Control of discharge setpoint heat -> 9.001, 9.027
                        if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                        {
                            return "-10..10 ºC";
                        }
                        else
                        {
                            return "14..50 ºF";
                        }
                    case SIG_KNX_PA_IU_S_DISCH_SETPOINT_HEAT:       // Status of discharge setpoint heat -> 9.001, 9.027
                        if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                        {
                            return "-10..10 ºC";
                        }
                        else
                        {
                            return "14..50 ºF";
                        }
                    case SIG_KNX_PA_IU_S_DISCH_CURRTEMP:            // Status of discharge current temp -> 9.001, 9.027
                        if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                        {
                            return "-35..92,5 ºC";
                        }
                        else
                        {
                            return "-31..198,5 ºF";
                        }
                    case SIG_KNX_PA_IU_S_EXCHG_TEMP:                // Status of heat exchanger temperature -> 9.001, 9.027
                        if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                        {
                            return "-1..26 ºC";
                        }
                        else
                        {
                            return "30,2..78,8 ºF";
                        }
                    case SIG_KNX_PA_IU_S_ERROR_UNIT:                // Status of error unit -> 0, 1
                        return "0-No error, 1-Error";
                    case SIG_KNX_PA_IU_S_ERROR_CODE:                // Status of error code -> -1, err. Code
                        return "0-No Error, X-Error (0..255)";
                    case SIG_KNX_PA_IU_S_FILTER_SIGN:               // Status of filter sign -> 0, 1
                        return "0-Normal, 1-Alarm";
                    case SIG_KNX_PA_IU_C_FILTER_RESET:              // Control of filter reset -> 0, 1
                        return "0-No reset, 1-Reset";
                    case SIG_KNX_PA_IU_S_COMM_STATUS:               // Status of unit communication -> 0, 1
                        return "0-Not exist, 1-Exist";
                    case SIG_KNX_PA_IU_C_RC_ONOFF_DISABLED:         // Control of on/off disabled -> 0, 1
                        return "0-No disabled, 1-Disabled";
                    case SIG_KNX_PA_IU_S_RC_ONOFF_DISABLED:         // Status of on/off disabled -> 0, 1
                        return "0-No disabled, 1-Disabled";
                    case SIG_KNX_PA_IU_C_RC_MODE_DISABLED:          // Control of mode disabled -> 0, 1
                        return "0-No disabled, 1-Disabled";
                    case SIG_KNX_PA_IU_S_RC_MODE_DISABLED:          // Status of mode disabled -> 0, 1
                        return "0-No disabled, 1-Disabled";
                    case SIG_KNX_PA_IU_C_RC_SETPOINT_DISABLED:      // Control of temp setpoint disabled -> 0, 1
                        return "0-No disabled, 1-Disabled";
                    case SIG_KNX_PA_IU_S_RC_SETPOINT_DISABLED:      // Status of temp setpoint disabled -> 0, 1
                        return "0-No disabled, 1-Disabled";
                    case SIG_KNX_PA_IU_S_TYPE:                      // Status of unit type -> 1, 2, 3, 4, 5
                        return "1-Not Defined, 2-TBD, 3-GHP, 4-PAC, 5-VRF";
                    default:
                        return "";
                }
            }
            else if (ouIndex != -1)
            {
                // OU texts; the demand limit takes a percentage from 0 to 200, and 255 means no
                // limit.
                switch (signalIndex)
                {
                    // OU Signals
                    case SIG_KNX_PA_OU_S_COMMERROR:                 // Status of OU communication error -> 0, 1
                        return "0-No error, 1-Error";
                    case SIG_KNX_PA_OU_S_DEMANDLIMIT:               // Status of OU demand limitation -> 0, 1..200, 255
                        return "0..200 % (255-No limit)";
                    case SIG_KNX_PA_OU_C_DEMANDLIMIT:               // Control of OU demand limitation -> 0, 1..200, 255
                        return "0..200 % (255-No limit)";
                    case SIG_KNX_PA_OU_S_HIGHPRESSURE:              // Status of OU high pressure -> 0..65535
                        return "Pa";
                    case SIG_KNX_PA_OU_S_LOWPRESSURE:               // Status of OU low pressure -> 0..65535
                        return "Pa";
                    case SIG_KNX_PA_OU_S_WORKINGTIME1:              // Status of OU compressor 1 working time -> 0..16777215 hour
                        return "0..16777215 hours";
                    case SIG_KNX_PA_OU_S_WORKINGTIME2:              // Status of OU compressor 2 working time -> 0..16777215 hour
                        return "0..16777215 hours";
                    case SIG_KNX_PA_OU_S_WORKINGTIME3:              // Status of OU compressor 3 working time -> 0..16777215 hour
                        return "0..16777215 hours";
                    default:
                        return "";
                }
            }
            else
            {
                //Global Signals
                switch (signalIndex)
                {
                    // Global signals; their values mirror the indoor-unit controls of the same
                    // kind.
                    case SIG_KNX_PA_ALL_C_ONOFF:                    // Control of on/off (all units) -> 0, 1
                        return "0-Off, 1-On";
                    case SIG_KNX_PA_ALL_C_OPMODE_HVAC:              // Control of operation mode (all units) -> 0, 1, 3, 9, 14
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case SIG_KNX_PA_ALL_C_OPMODE_1BYTE:             // Control of operation mode (all units) -> 0, 1, 2, 3, 4
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case SIG_KNX_PA_ALL_C_OPMODE_LEGACY:            // Control of operation mode (all units) -> 0, 1, 2, 3, 4
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";
                    case SIG_KNX_PA_ALL_C_FANSPEED:                 // Control of fan speed (all units) -> 0, 1, 2, 3
                        return "1-Low, 2-Med, 3-High";
                    case SIG_KNX_PA_ALL_C_FANSPEED_AUTO:            // Control of fan speed auto (all units) -> 0, 1
                        return "1-Set auto fan; 0-Stop auto fan";
                    case SIG_KNX_PA_ALL_C_VANEPOS:                  // Control of vanes position (all units) -> 0, 1, 2, 3, 4, 5
                        return "1-Position 1..5-Position 5";
                    case SIG_KNX_PA_ALL_C_VANEPOS_SWING:            // Control of vanes position swing (all units) -> 0, 1
                        return "1-Set swing vanes; 0-Stop swing vanes";
                    case SIG_KNX_PA_ALL_C_SETPOINT:                 // Control of temperature setpoint (all units) -> 9.001, 9.027
                        if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                        {
                            return "ºC";
                        }
                        else
                        {
                            return "ºF";
                        }
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Returns the display name of a signal, with the same branch order as GetAllowedValues:
        /// unit index, then OU index, then global. Temperature signal names include °C or °F
        /// according to the PA temperature mode, so a mode change needs the signals rebuilt to
        /// rename them. Unknown indexes give an empty string.
        /// </summary>
        private string GetSignalName(int iuIndex, int ouIndex, int signalSpecIndex, bool isStatus)
        {
            string temperatureUnits;
            if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                temperatureUnits = "ºC";
            else
                temperatureUnits = "ºF";
            if (iuIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    // IU Signals
                    case SIG_KNX_PA_C_ONOFF:
                        return "Control_On/Off";
                    case SIG_KNX_PA_S_ONOFF:
                        return "Status_On/Off";
                    case SIG_KNX_PA_IU_C_OPMODE_HVAC:
                        return "Control_Operation mode";
                    case SIG_KNX_PA_IU_S_OPMODE_HVAC:
                        return "Status_Operation mode";
                    case SIG_KNX_PA_IU_C_OPMODE_1BYTE:
                        return "Control_Operation mode";
                    case SIG_KNX_PA_IU_S_OPMODE_1BYTE:
                        return "Status_Operation mode";
                    case SIG_KNX_PA_IU_C_OPMODE_LEGACY:
                        return "Control_Operation mode";
                    case SIG_KNX_PA_IU_S_OPMODE_LEGACY:
                        return "Status_Operation mode";
                    case SIG_KNX_PA_IU_C_MODE_COOLHEAT:
                        return "Control_Mode Cool/Heat";
                    case SIG_KNX_PA_IU_S_MODE_COOLHEAT:
                        return "Status_Mode Cool/Heat";
                    case SIG_KNX_PA_IU_C_MODEON_HEAT:
                        return "Control_Heat mode&ON";
                    case SIG_KNX_PA_IU_C_MODEON_COOL:
                        return "Control_Cool mode&ON";
                    case SIG_KNX_PA_IU_C_MODE_AUTO:
                        return "Control_Auto mode";
                    case SIG_KNX_PA_IU_S_MODE_AUTO:
                        return "Status_Auto mode";
                    case SIG_KNX_PA_IU_S_MODE_AUTOHEAT:
                        return "Status_AutoHeat mode";
                    case SIG_KNX_PA_IU_S_MODE_AUTOCOOL:
                        return "Status_AutoCool mode";
                    case SIG_KNX_PA_IU_C_MODE_HEAT:
                        return "Control_Heat mode";
                    case SIG_KNX_PA_IU_S_MODE_HEAT:
                        return "Status_Heat mode";
                    case SIG_KNX_PA_IU_C_MODE_COOL:
                        return "Control_Cool mode";
                    case SIG_KNX_PA_IU_S_MODE_COOL:
                        return "Status_Cool mode";
                    case SIG_KNX_PA_IU_C_MODE_FAN:
                        return "Control_Fan mode";
                    case SIG_KNX_PA_IU_S_MODE_FAN:
                        return "Status_Fan mode";
                    case SIG_KNX_PA_IU_C_MODE_DRY:
                        return "Control_Dry mode";
                    case SIG_KNX_PA_IU_S_MODE_DRY:
                        return "Status_Dry mode";
                    case SIG_KNX_PA_IU_C_FANSPEED_ENUM:
                        return "Control_Fan speed enumerated";
                    case SIG_KNX_PA_IU_S_FANSPEED_ENUM:
                        return "Status_Fan speed enumerated";
                    case SIG_KNX_PA_IU_C_FANSPEED_SCALE:
                        return "Control_Fan speed scaling";
                    case SIG_KNX_PA_IU_S_FANSPEED_SCALE:
                        return "Status_Fan speed scaling";
                    case SIG_KNX_PA_IU_C_FANSPEED_LOW:
                        return "Control_Fan speed low";
                    case SIG_KNX_PA_IU_S_FANSPEED_LOW:
                        return "Status_Fan speed low";
                    case SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS:
                        return "Status_Fan speed low+";
                    case SIG_KNX_PA_IU_C_FANSPEED_MED:
                        return "Control_Fan speed med";
                    case SIG_KNX_PA_IU_S_FANSPEED_MED:
                        return "Status_Fan speed med";
                    case SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS:
                        return "Status_Fan speed med+";
                    case SIG_KNX_PA_IU_C_FANSPEED_HIGH:
                        return "Control_Fan speed high";
                    case SIG_KNX_PA_IU_S_FANSPEED_HIGH:
                        return "Status_Fan speed high";
                    case SIG_KNX_PA_IU_C_FANSPEED_MANAUTO:
                        return "Control_Fan speed Man/Auto";
                    case SIG_KNX_PA_IU_S_FANSPEED_MANAUTO:
                        return "Status_Fan speed Man/Auto";
                    case SIG_KNX_PA_IU_C_VANES_ENUM:
                        return "Control_Vanes position enumerated";
                    case SIG_KNX_PA_IU_S_VANES_ENUM:
                        return "Status_Vanes position enumerated";
                    case SIG_KNX_PA_IU_C_VANES_SCALING:
                        return "Control_Vanes position scaling";
                    case SIG_KNX_PA_IU_S_VANES_SCALING:
                        return "Status_Vanes position scaling";
                    case SIG_KNX_PA_IU_C_VANES_POS1:
                        return "Control_Vanes position-1";
                    case SIG_KNX_PA_IU_S_VANES_POS1:
                        return "Status_Vanes position-1";
                    case SIG_KNX_PA_IU_C_VANES_POS2:
                        return "Control_Vanes position-2";
                    case SIG_KNX_PA_IU_S_VANES_POS2:
                        return "Status_Vanes position-2";
                    case SIG_KNX_PA_IU_C_VANES_POS3:
                        return "Control_Vanes position-3";
                    case SIG_KNX_PA_IU_S_VANES_POS3:
                        return "Status_Vanes position-3";
                    case SIG_KNX_PA_IU_C_VANES_POS4:
                        return "Control_Vanes position-4";
                    case SIG_KNX_PA_IU_S_VANES_POS4:
                        return "Status_Vanes position-4";
                    case SIG_KNX_PA_IU_C_VANES_POS5:
                        return "Control_Vanes position-5";
                    case SIG_KNX_PA_IU_S_VANES_POS5:
                        return "Status_Vanes position-5";
                    case SIG_KNX_PA_IU_C_VANES_STOP:
                        return "Control_Vanes position stop";
                    case SIG_KNX_PA_IU_S_VANES_STOP:
                        return "Status_Vanes position stop";
                    case SIG_KNX_PA_IU_C_VANES_SWING:
                        return "Control_Vanes position swing";
                    case SIG_KNX_PA_IU_S_VANES_SWING:
                        return "Status_Vanes position swing";
                    case SIG_KNX_PA_IU_C_SETPOINT:
                        return "Control_Temperature setpoint (" + temperatureUnits + ")";
                    case SIG_KNX_PA_IU_S_SETPOINT:
                        return "Status_Temperature setpoint (" + temperatureUnits + ")";
                    case SIG_KNX_PA_IU_S_AC_TEMP:
                        return "Status_AC ambient temperature (" + temperatureUnits + ")";
                    case SIG_KNX_PA_IU_C_KNX_TEMP:
                        return "Control_KNX ambient temperature (" + temperatureUnits + ")";
                    case SIG_KNX_PA_IU_C_WIRED_RC:
                        return "Control_Wired remote controller";
                    case SIG_KNX_PA_IU_S_WIRED_RC:
                        return "Status_Wired remote controller";
                    case SIG_KNX_PA_IU_C_DISCH_SETPOINT_COOL:
                        return "Control_Disch. setpoint cool (" + temperatureUnits + ")";
                    case SIG_KNX_PA_IU_S_DISCH_SETPOINT_COOL:
                        return "Status_Disch. setpoint cool (" + temperatureUnits + ")";
                    case SIG_KNX_PA_IU_C_DISCH_SETPOINT_HEAT:
                        return "Control_Disch. setpoint heat (" + temperatureUnits + ")";
                    case SIG_KNX_PA_IU_S_DISCH_SETPOINT_HEAT:
                        return "Status_Disch. setpoint heat (" + temperatureUnits + ")";
                    case SIG_KNX_PA_IU_S_DISCH_CURRTEMP:
                        return "Status_Disch. current temperature (" + temperatureUnits + ")";
                    case SIG_KNX_PA_IU_S_EXCHG_TEMP:
                        return "Status_Heat exchanger temperature (" + temperatureUnits + ")";
                    case SIG_KNX_PA_IU_S_ERROR_UNIT:
                        return "Status_Unit error";
                    case SIG_KNX_PA_IU_S_ERROR_CODE:
                        return "Status_Unit error code";
                    case SIG_KNX_PA_IU_S_FILTER_SIGN:
                        return "Status_FilterSign";
                    case SIG_KNX_PA_IU_C_FILTER_RESET:
                        return "Control_FilterReset";
                    case SIG_KNX_PA_IU_S_COMM_STATUS:
                        return "Status_Communication status with IU";
                    case SIG_KNX_PA_IU_C_RC_ONOFF_DISABLED:
                        return "Control_On/Off Remote control disablement";
                    case SIG_KNX_PA_IU_S_RC_ONOFF_DISABLED:
                        return "Status_On/Off Remote control disablement";
                    case SIG_KNX_PA_IU_C_RC_MODE_DISABLED:
                        return "Control_Mode Remote control disablement";
                    case SIG_KNX_PA_IU_S_RC_MODE_DISABLED:
                        return "Status_Mode Remote control disablement";
                    case SIG_KNX_PA_IU_C_RC_SETPOINT_DISABLED:
                        return "Control_Setpoint Remote control disablement";
                    case SIG_KNX_PA_IU_S_RC_SETPOINT_DISABLED:
                        return "Status_Setpoint Remote control disablement";
                    case SIG_KNX_PA_IU_S_TYPE:
                        return "Status_Unit type";
                    default:
                        return "";
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    // OU Signals
                    case SIG_KNX_PA_OU_S_COMMERROR:
                        return "Status_Communication Error OU";
                    case SIG_KNX_PA_OU_S_DEMANDLIMIT:
                        return "Status_Demand Limit. Ratio";
                    case SIG_KNX_PA_OU_C_DEMANDLIMIT:
                        return "Control_Demand Limit. Ratio";
                    case SIG_KNX_PA_OU_S_HIGHPRESSURE:
                        return "Status_High Pressure Sensor";
                    case SIG_KNX_PA_OU_S_LOWPRESSURE:
                        return "Status_Low Pressure Sensor";
                    case SIG_KNX_PA_OU_S_WORKINGTIME1:
                        return "Status_Compressor 1 operation time";
                    case SIG_KNX_PA_OU_S_WORKINGTIME2:
                        return "Status_Compressor 2 operation time";
                    case SIG_KNX_PA_OU_S_WORKINGTIME3:
                        return "Status_Compressor 3 operation time";
                    default:
                        return "";
                }
            }
            else
            {
                //Global Signals
                switch (signalSpecIndex)
                {
                    case SIG_KNX_PA_ALL_C_ONOFF:
                        return "On/Off (all units)";
                    case SIG_KNX_PA_ALL_C_OPMODE_HVAC:
                        return "Operating Mode (all units)";
                    case SIG_KNX_PA_ALL_C_OPMODE_1BYTE:
                        return "Operating Mode (all units)";
                    case SIG_KNX_PA_ALL_C_OPMODE_LEGACY:
                        return "Operating Mode (all units)";
                    case SIG_KNX_PA_ALL_C_FANSPEED:
                        return "Fan Speed (all units)";
                    case SIG_KNX_PA_ALL_C_FANSPEED_AUTO:
                        return "Fan Speed AUTO (all units)";
                    case SIG_KNX_PA_ALL_C_VANEPOS:
                        return "Vanes position (all units)";
                    case SIG_KNX_PA_ALL_C_VANEPOS_SWING:
                        return "Vanes position Swing (all units)";
                    case SIG_KNX_PA_ALL_C_SETPOINT:
                        return "Temperature Setpoint (" + temperatureUnits + ") (all units)";
                    default:
                        return "";
                }
            }
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the conversion lists and all signals, then restores user settings from copies
        /// of both lists taken before the rebuild. InitializeUnitsConfig calls it with null.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();

            List<KnxComObject> tempKNXObjects = mInternal.KnxObjects.ToList();
            List<PAObject> tempPaObjects = mExternal.PaObjects.ToList();
            InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(tempKNXObjects, tempPaObjects);
        }

        /// <summary>
        /// Copies user settings from old objects onto regenerated ones. For each old pair (index i
        /// in both input lists) it looks for a new PA object with the same line, unit, OU,
        /// SignalSpecIndex and SignalIndex, then edits the KNX object at that same index. Enabled,
        /// the sending and listening addresses and the Ri, U and T flags come from the old object;
        /// everything else keeps the regenerated value. Old signals with no match, such as fan bit
        /// objects after bit control is turned off, are dropped. The two input lists must be the
        /// same length.
        /// </summary>
        private void RestoreUserConfig(List<KnxComObject> _userKNXObjects, List<PAObject> _userPAObjects)
        {
            for (int i = 0; i < _userKNXObjects.Count; i++)
            {
                int coincidentPAObj = mExternal.PaObjects.FindIndex(x => x.LineIndex == _userPAObjects[i].LineIndex && x.UnitID == _userPAObjects[i].UnitID
                && x.OuID == _userPAObjects[i].OuID && x.SignalSpecIndex == _userPAObjects[i].SignalSpecIndex
                && x.SignalIndex == _userPAObjects[i].SignalIndex);

                if (coincidentPAObj != -1)
                {
                    // The KNX object at the PA match's index is its partner, because the two lists
                    // stay aligned.
                    KnxComObject tmpObj = new KnxComObject(mInternal.KnxObjects[coincidentPAObj]);
                    tmpObj.Enabled = _userKNXObjects[i].Enabled;
                    tmpObj.SendingGA = _userKNXObjects[i].SendingGA;
                    tmpObj.ListeningGAList = _userKNXObjects[i].ListeningGAList;
                    tmpObj.Ri = _userKNXObjects[i].Ri;
                    tmpObj.U = _userKNXObjects[i].U;
                    tmpObj.T = _userKNXObjects[i].T;
                    mInternal.KnxObjects[coincidentPAObj] = tmpObj;
                }
            }
        }

        /// <summary>
        /// Rebuilds the operation and remapping lists used by conversions; filters are cleared and
        /// none are added. Each operation is keyed by a signal index constant. The third argument
        /// of each LUT_REMAP operation runs from 0 to 20, the same ids as the 21 remappings built
        /// below, and the mode-fan control uses an arithmetic operation instead.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            // IU
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_C_ONOFF,
                    ConversionType.LUT_REMAP, 0, 0));                  // PA Control On/Off/All

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_S_ONOFF,
                    ConversionType.LUT_REMAP, 1, 0));                  // PA Status On/Off/All

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_OPMODE_HVAC,
                    ConversionType.LUT_REMAP, 2, 0));                  // PA Control Mode HVAC

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_OPMODE_HVAC,
                    ConversionType.LUT_REMAP, 3, 4));                  // PA Status Mode HVAC

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_OPMODE_1BYTE,
                    ConversionType.LUT_REMAP, 4, 0));                  // PA Control Mode 1Byte

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_OPMODE_1BYTE,
                    ConversionType.LUT_REMAP, 5, 4));                  // PA Status Mode 1Byte

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_OPMODE_LEGACY,
                    ConversionType.LUT_REMAP, 6, 0));                  // PA Control Mode Legacy

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_OPMODE_LEGACY,
                    ConversionType.LUT_REMAP, 7, 0));                  // PA Status Mode Legacy

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODE_COOLHEAT,
                    ConversionType.LUT_REMAP, 8, 4));                  // PA Control Mode Cool_Heat

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_COOLHEAT,
                    ConversionType.LUT_REMAP, 9, 4));                  // PA Status Mode Cool_Heat

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODEON_HEAT,
                    ConversionType.LUT_REMAP, 10, 4));                 // PA Control Mode On+Heat

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODEON_COOL,
                    ConversionType.LUT_REMAP, 11, 4));                 // PA Control Mode On+Cool

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODE_AUTO,
                    ConversionType.LUT_REMAP, 12, 4));                 // PA Control Mode Auto

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_AUTO,
                    ConversionType.LUT_REMAP, 13, 4));                 // PA Status Mode Auto

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_AUTOHEAT,
                    ConversionType.LUT_REMAP, 14, 0));                 // PA Status Mode AutoHeat

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_AUTOCOOL,
                    ConversionType.LUT_REMAP, 15, 1));                 // PA Status Mode AutoCool

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODE_HEAT,
                    ConversionType.LUT_REMAP, 16, 0));                 // PA Control Mode Heat

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_HEAT,
                    ConversionType.LUT_REMAP, 17, 1));                 // PA Status Mode Heat

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODE_COOL,
                    ConversionType.LUT_REMAP, 18, 0));                 // PA Control Mode Cool

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_COOL,
                    ConversionType.LUT_REMAP, 19, 0));                 // PA Status Mode Cool

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_C_MODE_FAN,
                    ConversionType.ARITH, -5, 1));                     // PA Control Mode Fan

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_PA_IU_S_MODE_FAN,
                    ConversionType.LUT_REMAP, 20, 0));                 // PA Status Mode Fan

            // Initialize Remapping List

            mRemappings.Clear();

            // Each remapping gives an id, an entry count equal to the array lengths, and two
            // arrays paired by position: here 0 with 0, 1 with 1, 3 with 4, 9 with 3 and 14 with
            // 2. Its first array holds the values GetAllowedValues lists for the 20.105 operating
            // mode.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0,
                new float[] { 0, 1, 3, 9, 14 },
                new float[] { 0, 1, 4, 3, 2 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0, 0,
                new float[] { 1, 2, 3, 4, 5 },
                new float[] { 4, 1, 3, 2, 0 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 3, 0, 0,
                new float[] { 1, 2, 3 },
                new float[] { 1, 3, 5 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0, 0,
                new float[] { 1 },
                new float[] { 0 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 5, 0, 0,
                new float[] { 1, 2, 3, 4, 5 },
                new float[] { 2, 3, 4, 5, 6 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0, 0,
                new float[] { 1 },
                new float[] { 1 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 7, 0, 0,
                new float[] { 0, 1, 2, 3, 4, 5, 6 },
                new float[] { 4, 1, 3, 2, 0, 5, 6 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 2, 0, 0,
                new float[] { 0, 1 },
                new float[] { 4, 1 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 1, 0, 0,
                new float[] { 1 },
                new float[] { 0 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 1, 0, 0,
                new float[] { 1 },
                new float[] { 5 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(10, 1, 0, 0,
                new float[] { 1 },
                new float[] { 6 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(11, 1, 0, 0,
                new float[] { 1 },
                new float[] { 4 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(12, 1, 0, 0,
                new float[] { 1 },
                new float[] { 3 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(13, 1, 0, 0,
                new float[] { 1 },
                new float[] { 2 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(14, 5, 0, 0,
                new float[] { 1, 2, 3, 4, 5 },
                new float[] { 1, 2, 3, 4, 5 }));

            // Here the first array holds the upper bounds 49, 82 and 100, the same thresholds
            // GetAllowedValues shows for scaled fan-speed control.
            mRemappings.Add(JalvirixConversion.CreateRemapping(15, 3, 0, 0,
                new float[] { 49, 82, 100 },
                new float[] { 1, 3, 5 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(16, 5, 0, 0,
                new float[] { 20, 40, 60, 80, 100 },
                new float[] { 1, 2, 3, 4, 5 }));

            // The bounds 29, 49, 69, 89 and 100 match the thresholds shown for scaled
            // vane-position control.
            mRemappings.Add(JalvirixConversion.CreateRemapping(17, 5, 0, 0,
                new float[] { 29, 49, 69, 89, 100 },
                new float[] { 2, 3, 4, 5, 6 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(18, 5, 0, 0,
                new float[] { 20, 40, 60, 80, 100 },
                new float[] { 2, 3, 4, 5, 6 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(19, 5, 0, 0,
                new float[] { 1, 2, 3, 4, 5 },
                new float[] { 0, 1, 2, 3, 4 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(20, 2, 0, 0,
                new float[] { 0, 1 },
                new float[] { 1, 0 }));
        }

        /// <summary>
        /// Returns the DPT text for a signal. Unlike the other two lookups it tests for a global
        /// signal first (unit and OU both -1), then an OU signal, and treats everything else as an
        /// indoor-unit signal. Unknown global and OU indexes fall back to 1.001 switch; unknown
        /// indoor-unit indexes give an empty string.
        /// </summary>
        private string GetDPTString(int iuIndex, int ouIndex, int signalSpecIndex)
        {
            string temperatureUnitsRat;
            // Temperature signals use 9.001 in Celsius mode and 9.027 in any other mode.
            if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS)
                temperatureUnitsRat = "9.001: temperature (ºC)";
            else
                temperatureUnitsRat = "9.027: temperature (ºF)";
            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    // Global signals

                    case SIG_KNX_PA_ALL_C_ONOFF:                    // Control of on/off (all units) -> 0, 1
                        return "1.001: switch";
                    case SIG_KNX_PA_ALL_C_OPMODE_HVAC:              // Control of operation mode (all units) -> 0, 1, 3, 9, 14
                        return "20.105: HVAC ContrMode";
                    case SIG_KNX_PA_ALL_C_OPMODE_1BYTE:             // Control of operation mode (all units) -> 0, 1, 2, 3, 4
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_PA_ALL_C_OPMODE_LEGACY:            // Control of operation mode (all units) -> 
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_PA_ALL_C_FANSPEED:                 // Control of fan speed (all units) -> 
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_PA_ALL_C_FANSPEED_AUTO:            // Control of fan speed AUTO (all units) -> 
                        return "1.001: switch";
                    case SIG_KNX_PA_ALL_C_VANEPOS:                  // Control of vanes position (all units) -> 
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_PA_ALL_C_VANEPOS_SWING:            // Control of vanes position swing (all units) -> 
                        return "1.001: switch";
                    case SIG_KNX_PA_ALL_C_SETPOINT:                 // Control of temperature setpoint (all units) -> 
                        return temperatureUnitsRat;
                    default:
                        return "1.001: switch";
                }
            }
            else if (ouIndex != -1)
            {
                // OU Signals
                switch (signalSpecIndex)
                {
                    case SIG_KNX_PA_OU_S_COMMERROR:                 // Status of OU communication error -> 0, 1
                        return "1.005: alarm";
                    case SIG_KNX_PA_OU_S_DEMANDLIMIT:               // Status of OU demand limitation -> 0, 1..200, 255
                        return "5.004: percentage (0..255%)";
                    case SIG_KNX_PA_OU_C_DEMANDLIMIT:               // Control of OU demand limitation -> 0, 1..200, 255
                        return "5.004: percentage (0..255%)";
                    case SIG_KNX_PA_OU_S_HIGHPRESSURE:              // Status of OU high pressure -> 0..65535
                        return "14.058: pressure (Pa)";
                    case SIG_KNX_PA_OU_S_LOWPRESSURE:               // Status of OU low pressure -> 0..65535
                        return "14.058: pressure (Pa)";
                    case SIG_KNX_PA_OU_S_WORKINGTIME1:              // Status of OU compressor 1 working time -> 0..16777215 hour
                        return "7.007: time (h)";
                    case SIG_KNX_PA_OU_S_WORKINGTIME2:              // Status of OU compressor 2 working time -> 0..16777215 hour
                        return "7.007: time (h)";
                    case SIG_KNX_PA_OU_S_WORKINGTIME3:              // Status of OU compressor 3 working time -> 0..16777215 hour
                        return "7.007: time (h)";
                    default:
                        return "1.001: switch";
                }
            }

            switch (signalSpecIndex)
            {
                // IU Signals
                case SIG_KNX_PA_C_ONOFF:                        // Control of on/off -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_S_ONOFF:                        // Status of on/off -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_OPMODE_HVAC:               // Control of operating mode -> 0, 1, 3, 9, 14
                    return "20.105: HVAC ContrMode";
                case SIG_KNX_PA_IU_S_OPMODE_HVAC:               // Status of operating mode -> 0, 1, 3, 9, 14
                    return "20.105: HVAC ContrMode";
                case SIG_KNX_PA_IU_C_OPMODE_1BYTE:              // Control of operating mode -> 0, 1, 2, 3, 4
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_PA_IU_S_OPMODE_1BYTE:              // Status of operating mode -> 0, 1, 2, 3, 4, 5, 6
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_PA_IU_C_OPMODE_LEGACY:             // Control of operating mode -> 0, 1, 2, 3, 4
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_PA_IU_S_OPMODE_LEGACY:             // Status of operating mode -> 0, 1, 2, 3, 4, 5, 6
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_PA_IU_C_MODE_COOLHEAT:             // Control of mode cool/heat -> 0, 1
                    return "1.100: cooling/heating";
                case SIG_KNX_PA_IU_S_MODE_COOLHEAT:             // Status of mode cool/heat -> 0, 1
                    return "1.100: cooling/heating";
                case SIG_KNX_PA_IU_C_MODEON_HEAT:               // Control of mode on+heat -> 0, 1
                    return "5.001: percentage (0..100%)";
                case SIG_KNX_PA_IU_C_MODEON_COOL:               // Control of mode on+cool -> 0, 1
                    return "5.001: percentage (0..100%)";
                case SIG_KNX_PA_IU_C_MODE_AUTO:                 // Control of mode auto -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_MODE_AUTO:                 // Status of mode auto -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_MODE_AUTOHEAT:             // Status of mode auto heat -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_MODE_AUTOCOOL:             // Status of mode auto cool -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_MODE_HEAT:                 // Control of mode heat -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_MODE_HEAT:                 // Status of mode heat -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_MODE_COOL:                 // Control of mode cool -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_MODE_COOL:                 // Status of mode cool -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_MODE_FAN:                  // Control of mode fan -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_MODE_FAN:                  // Status of mode fan -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_MODE_DRY:                  // Control of mode dry -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_MODE_DRY:                  // Status of mode dry -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_FANSPEED_ENUM:             // Control of fan speed enum -> 0, 1, 2, 3
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_PA_IU_S_FANSPEED_ENUM:             // Status of fan speed enum -> 0, 1, 2, 3, 4
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_PA_IU_C_FANSPEED_SCALE:            // Control of fan speed scale -> 0, 33, 66, 100
                    return "5.001: percentage (0..100%)";
                case SIG_KNX_PA_IU_S_FANSPEED_SCALE:            // Status of fan speed scale -> 0, 20, 40, 60, 80, 100
                    return "5.001: percentage (0..100%)";
                case SIG_KNX_PA_IU_C_FANSPEED_LOW:              // Control of fan speed low -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_FANSPEED_LOW:              // Status of fan speed low -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS:          // Status of fan speed low+ -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_FANSPEED_MED:              // Control of fan speed med -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_FANSPEED_MED:              // Status of fan speed med -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS:          // Status of fan speed med+ -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_FANSPEED_HIGH:             // Control of fan speed high -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_FANSPEED_HIGH:             // Status of fan speed high -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_FANSPEED_MANAUTO:          // Control of fan speed man/auto -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_FANSPEED_MANAUTO:          // Status of fan speed man/auto -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_VANES_ENUM:                // Control of vanes position enum -> 0, 1, 2, 3, 4, 5
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_PA_IU_S_VANES_ENUM:                // Status of vanes position enum -> 0, 1, 2, 3, 4, 5, 6
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_PA_IU_C_VANES_SCALING:             // Control of vanes position scaling -> 0, 24, 49, 74, 100
                    return "5.001: percentage (0..100%)";
                case SIG_KNX_PA_IU_S_VANES_SCALING:             // Status of vanes position scaling -> 0, 20, 40, 60, 80, 100
                    return "5.001: percentage (0..100%)";
                case SIG_KNX_PA_IU_C_VANES_POS1:                // Control of vanes position-1 -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_VANES_POS1:                // Status of vanes position-1 -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_VANES_POS2:                // Control vanes position-2 -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_VANES_POS2:                // Status of vanes position-2 -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_VANES_POS3:                // Control of vanes position-3 -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_VANES_POS3:                // Status vanes position-3 -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_VANES_POS4:                // Control of vanes position-4 -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_VANES_POS4:                // Status of vanes position-4 -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_VANES_POS5:                // Control of vanes position-5 -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_VANES_POS5:                // Status of vanes position-5 -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_VANES_STOP:                // Control of vanes stop -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_VANES_STOP:                // Status of vanes stop -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_VANES_SWING:               // Control of vanes position swing -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_VANES_SWING:               // Status of vanes position swing -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_SETPOINT:                  // Control of temperature setpoint -> 9.001, 9.027
                    return temperatureUnitsRat;
                case SIG_KNX_PA_IU_S_SETPOINT:                  // Status of temperature setpoint -> 9.001, 9.027
                    return temperatureUnitsRat;
                case SIG_KNX_PA_IU_S_AC_TEMP:                   // Status of ambient temperature -> 9.001, 9.027
                    return temperatureUnitsRat;
                case SIG_KNX_PA_IU_C_KNX_TEMP:                  // Control of knx temperature -> 9.001, 9.027
                    return temperatureUnitsRat;
                case SIG_KNX_PA_IU_C_WIRED_RC:                  // Control of wired remote control -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_S_WIRED_RC:                  // Status of wired remote control -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_DISCH_SETPOINT_COOL:       // Control of discharge setpoint cool -> 9.001, 9.027
                    return temperatureUnitsRat;
                case SIG_KNX_PA_IU_S_DISCH_SETPOINT_COOL:       // Status of discharge setpoint cool -> 9.001, 9.027
                    return temperatureUnitsRat;
                case SIG_KNX_PA_IU_C_DISCH_SETPOINT_HEAT:       // Control of discharge setpoint heat -> 9.001, 9.027
                    return temperatureUnitsRat;
                case SIG_KNX_PA_IU_S_DISCH_SETPOINT_HEAT:       // Status of discharge setpoint heat -> 9.001, 9.027
                    return temperatureUnitsRat;
                case SIG_KNX_PA_IU_S_DISCH_CURRTEMP:            // Status of discharge current temp -> 9.001, 9.027
                    return temperatureUnitsRat;
                case SIG_KNX_PA_IU_S_EXCHG_TEMP:                // Status of heat exchanger temperature -> 9.001, 9.027
                    return temperatureUnitsRat;
                case SIG_KNX_PA_IU_S_ERROR_UNIT:                // Status of error unit -> 0, 1
                    return "1.005: alarm";
                case SIG_KNX_PA_IU_S_ERROR_CODE:                // Status of error code -> -1, err. Code
                    return "8.x: (2-byte, Signed Value)";
                case SIG_KNX_PA_IU_S_FILTER_SIGN:               // Status of filter sign -> 0, 1
                    return "1.005: alarm";
                case SIG_KNX_PA_IU_C_FILTER_RESET:              // Control of filter reset -> 0, 1
                    return "1.015: reset";
                case SIG_KNX_PA_IU_S_COMM_STATUS:               // Status of unit communication -> 0, 1
                    return "1.001: switch";
                case SIG_KNX_PA_IU_C_RC_ONOFF_DISABLED:         // Control of on/off disabled -> 0, 1
                    return "1.002: boolean";
                case SIG_KNX_PA_IU_S_RC_ONOFF_DISABLED:         // Status of on/off disabled -> 0, 1
                    return "1.002: boolean";
                case SIG_KNX_PA_IU_C_RC_MODE_DISABLED:          // Control of mode disabled -> 0, 1
                    return "1.002: boolean";
                case SIG_KNX_PA_IU_S_RC_MODE_DISABLED:          // Status of mode disabled -> 0, 1
                    return "1.002: boolean";
                case SIG_KNX_PA_IU_C_RC_SETPOINT_DISABLED:      // Control of temp setpoint disabled -> 0, 1
                    return "1.002: boolean";
                case SIG_KNX_PA_IU_S_RC_SETPOINT_DISABLED:      // Status of temp setpoint disabled -> 0, 1
                    return "1.002: boolean";
                case SIG_KNX_PA_IU_S_TYPE:                      // Status of unit type -> 0, 1, 2, 3, 4
                    return "5.x: (8-bit, Unsigned Value)";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Counts the objects CreateSignalsWithParams will make for one unit with the given
        /// settings, branch for branch, so CreateUnitSignals opens a gap of the right size. Any
        /// signal added to or removed from one method must change the other the same way. Example:
        /// 20.105 mode alone, enumerated fan and vane, no bit or auto options, no sensor and a
        /// non-PAC unit count 31.
        /// </summary>
        private int GetSignalsToAdd(PAUnit unit, OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePosition, Common_classes.Functionallity.Specific.TempSensor knxTempSensor)
        {
            int numSignal = 0;

            numSignal++;                    // SIG_KNX_PA_C_ONOFF
            numSignal++;                    // SIG_KNX_PA_S_ONOFF
            if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_20105)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_OPMODE_HVAC
                numSignal++;                // SIG_KNX_PA_IU_S_OPMODE_HVAC
            }
            else if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_OPMODE_1BYTE
                numSignal++;                // SIG_KNX_PA_IU_S_OPMODE_1BYTE
            }
            else if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X_LEG_ME)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_OPMODE_LEGACY
                numSignal++;                // SIG_KNX_PA_IU_S_OPMODE_LEGACY
            }
            if (opMode.Dpt1100Enabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_MODE_COOLHEAT
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_COOLHEAT
            }
            if (opMode.Dpt5001Enabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_MODEON_HEAT
                numSignal++;                // SIG_KNX_PA_IU_C_MODEON_COOL
            }
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_MODE_AUTO
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_AUTO
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_AUTOHEAT
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_AUTOCOOL
                numSignal++;                // SIG_KNX_PA_IU_C_MODE_HEAT
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_HEAT
                numSignal++;                // SIG_KNX_PA_IU_C_MODE_COOL
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_COOL
                numSignal++;                // SIG_KNX_PA_IU_C_MODE_FAN
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_FAN
                numSignal++;                // SIG_KNX_PA_IU_C_MODE_DRY
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_DRY
            }
            else if (opMode.BitControlEnabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_MODE_AUTO
                numSignal++;                // SIG_KNX_PA_IU_C_MODE_HEAT
                numSignal++;                // SIG_KNX_PA_IU_C_MODE_COOL
                numSignal++;                // SIG_KNX_PA_IU_C_MODE_FAN
                numSignal++;                // SIG_KNX_PA_IU_C_MODE_DRY
            }
            else if (opMode.BitStatusEnabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_AUTO
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_AUTOHEAT
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_AUTOCOOL
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_HEAT
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_COOL
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_FAN
                numSignal++;                // SIG_KNX_PA_IU_S_MODE_DRY
            }
            if (fanSpeed.DptValue == Protocols.KNX.DptFanSpeed.DPT_VALUE1)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_FANSPEED_ENUM
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_ENUM
            }
            else if (fanSpeed.DptValue == Protocols.KNX.DptFanSpeed.DPT_SCALING)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_FANSPEED_SCALE
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_SCALE
            }
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_FANSPEED_LOW
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_LOW
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS
                numSignal++;                // SIG_KNX_PA_IU_C_FANSPEED_MED
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_MED
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS
                numSignal++;                // SIG_KNX_PA_IU_C_FANSPEED_HIGH
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_HIGH
            }
            else if (fanSpeed.BitControlEnabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_FANSPEED_LOW
                numSignal++;                // SIG_KNX_PA_IU_C_FANSPEED_MED
                numSignal++;                // SIG_KNX_PA_IU_C_FANSPEED_HIGH
            }
            else if (fanSpeed.BitStatusEnabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_LOW
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_MED
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_HIGH
            }
            if (fanSpeed.AutoEnabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_FANSPEED_MANAUTO
                numSignal++;                // SIG_KNX_PA_IU_S_FANSPEED_MANAUTO
            }
            if (vanePosition.DptValue == Protocols.KNX.DptVanePosition.DPT_VALUE1)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_ENUM
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_ENUM
            }
            else if (vanePosition.DptValue == Protocols.KNX.DptVanePosition.DPT_SCALING)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_SCALING
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_SCALING
            }
            if (vanePosition.BitControlEnabled && vanePosition.BitStatusEnabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_POS1
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_POS1
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_POS2
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_POS2
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_POS3
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_POS3
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_POS4
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_POS4
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_POS5
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_POS5
            }
            else if (vanePosition.BitControlEnabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_POS1
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_POS2
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_POS3
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_POS4
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_POS5
            }
            else if (vanePosition.BitStatusEnabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_POS1
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_POS2
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_POS3
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_POS4
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_POS5
            }
            if (vanePosition.AutoEnabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_STOP
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_STOP
                numSignal++;                // SIG_KNX_PA_IU_C_VANES_SWING
                numSignal++;                // SIG_KNX_PA_IU_S_VANES_SWING
            }
            numSignal++;                    // SIG_KNX_PA_IU_C_SETPOINT
            numSignal++;                    // SIG_KNX_PA_IU_S_SETPOINT
            numSignal++;                    // SIG_KNX_PA_IU_S_AC_TEMP
            if (knxTempSensor.Enabled)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_KNX_TEMP
            }
            numSignal++;                    // SIG_KNX_PA_IU_C_WIRED_RC
            numSignal++;                    // SIG_KNX_PA_IU_S_WIRED_RC
            if (unit.Type != PAUnitType.PAC)
            {
                numSignal++;                // SIG_KNX_PA_IU_C_DISCH_SETPOINT_COOL
                numSignal++;                // SIG_KNX_PA_IU_S_DISCH_SETPOINT_COOL
                numSignal++;                // SIG_KNX_PA_IU_C_DISCH_SETPOINT_HEAT
                numSignal++;                // SIG_KNX_PA_IU_S_DISCH_SETPOINT_HEAT
                numSignal++;                // SIG_KNX_PA_IU_S_DISCH_CURRTEMP
            }
            numSignal++;                    // SIG_KNX_PA_IU_S_EXCHG_TEMP
            numSignal++;                    // SIG_KNX_PA_IU_S_ERROR_UNIT
            numSignal++;                    // SIG_KNX_PA_IU_S_ERROR_CODE
            numSignal++;                    // SIG_KNX_PA_IU_S_FILTER_SIGN
            numSignal++;                    // SIG_KNX_PA_IU_C_FILTER_RESET
            numSignal++;                    // SIG_KNX_PA_IU_S_COMM_STATUS
            numSignal++;                    // SIG_KNX_PA_IU_C_RC_ONOFF_DISABLED
            numSignal++;                    // SIG_KNX_PA_IU_S_RC_ONOFF_DISABLED
            numSignal++;                    // SIG_KNX_PA_IU_C_RC_MODE_DISABLED
            numSignal++;                    // SIG_KNX_PA_IU_S_RC_MODE_DISABLED
            numSignal++;                    // SIG_KNX_PA_IU_C_RC_SETPOINT_DISABLED
            numSignal++;                    // SIG_KNX_PA_IU_S_RC_SETPOINT_DISABLED
            numSignal++;                    // SIG_KNX_PA_IU_S_TYPE

            return numSignal;
        }

        /// <summary>
        /// Counts the global objects CreateGlobalSignalsWithParams will create, mirroring its
        /// branches: on/off, fan, vane and setpoint always, plus one operating-mode object for a
        /// known DPT and the two auto objects when enabled, so from 4 to 7.
        /// </summary>
        private int GetSignalsToAddGlobal(OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePosition)
        {
            int numSignal = 0;

            numSignal++;                    // SIG_KNX_PA_ALL_C_ONOFF
            if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_20105)
            {
                numSignal++;                // SIG_KNX_PA_ALL_C_OPMODE_HVAC
            }
            else if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X)
            {
                numSignal++;                // SIG_KNX_PA_ALL_C_OPMODE_1BYTE
            }
            else if (opMode.OpmodeDpt == Protocols.KNX.BaseDptHvac.DPT_5X_LEG_ME)
            {
                numSignal++;                // SIG_KNX_PA_ALL_C_OPMODE_LEGACY
            }
            numSignal++;                    // SIG_KNX_PA_ALL_C_FANSPEED
            if (fanSpeed.AutoEnabled)
            {
                numSignal++;                // SIG_KNX_PA_ALL_C_FANSPEED_AUTO
            }
            numSignal++;                    // SIG_KNX_PA_ALL_C_VANEPOS
            if (vanePosition.AutoEnabled)
            {
                numSignal++;                // SIG_KNX_PA_ALL_C_VANEPOS_SWING
            }
            numSignal++;                    // SIG_KNX_PA_ALL_C_SETPOINT

            return numSignal;
        }
        #region After Launch Update
        /// <summary>
        /// Applies a new operating-mode setting and rebuilds all signals. The copies taken before
        /// the rebuild restore user settings on signals that still exist, such as addresses of the
        /// on/off objects.
        /// </summary>
        private void UpdateOpMode(object sender, EventArgs e)
        {
            mInternal.OperatingModeConfig = (OperatingMode)sender;
            List<KnxComObject> tempKNXObjects = mInternal.KnxObjects.ToList();
            List<PAObject> tempPAObjects = mExternal.PaObjects.ToList();
            InitializeUnitsConfig();
            RestoreUserConfig(tempKNXObjects, tempPAObjects);
        }

        /// <summary>
        /// Applies a new fan-speed setting and rebuilds all signals, then restores user settings
        /// from the copies taken first.
        /// </summary>
        private void UpdateFanSpeed(object sender, EventArgs e)
        {
            mInternal.FanSpeedConfig = (FanSpeed)sender;
            List<KnxComObject> tempKNXObjects = mInternal.KnxObjects.ToList();
            List<PAObject> tempPAObjects = mExternal.PaObjects.ToList();
            InitializeUnitsConfig();
            RestoreUserConfig(tempKNXObjects, tempPAObjects);
        }

        /// <summary>
        /// Applies a new vane-position setting and rebuilds all signals, then restores user
        /// settings from the copies taken first.
        /// </summary>
        private void UpdateVanePos(object sender, EventArgs e)
        {
            mInternal.VanePositionConfig = (VanePosition)sender;
            List<KnxComObject> tempKNXObjects = mInternal.KnxObjects.ToList();
            List<PAObject> tempPAObjects = mExternal.PaObjects.ToList();
            InitializeUnitsConfig();
            RestoreUserConfig(tempKNXObjects, tempPAObjects);
        }

        /// <summary>
        /// Applies a new KNX temperature-sensor setting, which adds or removes one control per
        /// unit, and rebuilds all signals, then restores user settings.
        /// </summary>
        private void UpdateTempSensor(object sender, EventArgs e)
        {
            mInternal.TempSensorConfig = (Common_classes.Functionallity.Specific.TempSensor)sender;
            List<KnxComObject> tempKNXObjects = mInternal.KnxObjects.ToList();
            List<PAObject> tempPAObjects = mExternal.PaObjects.ToList();
            InitializeUnitsConfig();
            RestoreUserConfig(tempKNXObjects, tempPAObjects);
        }

        /// <summary>
        /// Full regeneration of conversions and signals, with null as the version.
        /// </summary>
        private void InitializeUnitsConfig()
        {
            RecreateSignals(null);
        }

        /// <summary>
        /// Creates one OU block for each distinct OU used by an enabled unit on the line, so units
        /// sharing an OU get a single block. The insert position is asked for again for each block,
        /// because every inserted block moves the positions after it.
        /// </summary>
        private void InitializeOUSignals(int lineIdx)
        {
            List<int> ouIndexes = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled == true).Select(x => x.OutdoorUnit).Distinct().ToList();
            for (int i = 0; i < ouIndexes.Count; i++)
            {
                int position = mExternal.GetIdToInsert(-1, ouIndexes[i], lineIdx);
                CreateOUSignals(lineIdx, ouIndexes[i], position);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Visible column indexes: KNX columns from 0, then PA columns offset by the KNX column
        /// count, matching the row layout.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int colOffset = 0;
            mInternal.GetVisibleColumns(visibleCols, colOffset);
            colOffset += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, colOffset);
            return visibleCols;
        }

        /// <summary>
        /// Conversion columns are added only when ConversionsEnabled is true, which this class
        /// never returns, so the list comes back empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> specCols = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                specCols.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return specCols;
        }

        /// <summary>
        /// Fills the KNX settings form from the current configuration, with autocheckNode true
        /// while the values are set and false again at the end. The setback option and label20 are
        /// hidden. The legacy DPT entry is appended before SelectedIndex is set from the enum's
        /// integer value, so the combo box must hold an entry at that index.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalKNX_HVAC form = (frmInternalKNX_HVAC)_form;
            form.autocheckNode = true;
            form.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            form.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;

            form.cb_opModeSetback.Visible = false;
            form.label20.Visible = false;
            form.cb_opModeBaseDPT.Items.Add(JalvirixPA.GetDPTDescription(Protocols.KNX.BaseDptHvac.DPT_5X_LEG_ME));
            form.cb_opModeBaseDPT.SelectedIndex = (int)mInternal.OperatingModeConfig.OpmodeDpt;
            form.cb_opModeDPT1001.Checked = mInternal.OperatingModeConfig.Dpt1100Enabled;
            form.cb_opModeDPT5001.Checked = mInternal.OperatingModeConfig.Dpt5001Enabled;
            form.cb_opModeSetback.Checked = mInternal.OperatingModeConfig.EnableSetback;
            form.cb_opModeBitControl.Checked = mInternal.OperatingModeConfig.BitControlEnabled;
            form.cb_opModeBitStatus.Checked = mInternal.OperatingModeConfig.BitStatusEnabled;
            form.cb_tempSensorEnabled.Checked = mInternal.TempSensorConfig.Enabled;
            form.cb_fanSpeedDPT.SelectedIndex = (int)mInternal.FanSpeedConfig.DptValue;
            form.cb_fanSpeedAutoEnabled.Checked = mInternal.FanSpeedConfig.AutoEnabled;
            form.cb_fanSpeedBitControl.Checked = mInternal.FanSpeedConfig.BitControlEnabled;
            form.cb_fanSpeedBitStatus.Checked = mInternal.FanSpeedConfig.BitStatusEnabled;
            form.cb_vanePositionDPT.SelectedIndex = (int)mInternal.VanePositionConfig.DptValue;
            form.cb_vanePosAutoEnabled.Checked = mInternal.VanePositionConfig.AutoEnabled;
            form.cb_vanePositionBitControl.Checked = mInternal.VanePositionConfig.BitControlEnabled;
            form.cb_vanePositionBitStatus.Checked = mInternal.VanePositionConfig.BitStatusEnabled;
            form.autocheckNode = false;
        }

        /// <summary>
        /// _mComm is still null here unless InitializeExternalComms has already run.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalPA form = (frmExternalPA)_form;
            this.mExternal.LoadFormOptions(form, _mComm);
        }

        /// <summary>
        /// Only KNX flag columns cycle to their next value; any other column returns two spaces.
        /// </summary>
        public override string GetButtonValue(object value, int columnIndex)
        {
            string currentValue = "  ";
            string valueToCheck = (string)value;
            if (columnIndex < mInternal.ColumnsCount)
            {
                currentValue = mInternal.GetNextFlagValue(valueToCheck, columnIndex);
            }
            return currentValue;
        }

        /// <summary>
        /// Stores the communication object for later use by LoadExternalConfigOptions and gives it
        /// to the PA form together with the line and unit limits set by UpdateProjectLicense.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalPA externalPA = (frmExternalPA)frmExternal;
            _mComm = commObject;
            externalPA.InitializeComms(_mComm);
            externalPA.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits);
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return this.mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return this.mExternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Hides cb_autoBacName and b_autoEnumBacInstance and subscribes the KNX auto-enumeration
        /// handler to the signals tab.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        /// <summary>
        /// Numbers the group addresses of the selected cells from StartAddress by Increment at the
        /// given level. If the KNX half refuses, nothing else happens. Otherwise each touched row's
        /// address is stored, so later signal rebuilds keep the numbering.
        /// </summary>
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            Protocols.KNX.KnxAutoEnumStruct autoEnum = (Protocols.KNX.KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection list = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mInternal.AutoEnumGroupAddresses(autoEnum.StartAddress, autoEnum.Increment, autoEnum.Level, list, mInternal.ColumnsCount)) { return; }
            foreach (DataGridViewCell cell in list)
            {
                StoreUserAddress(Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1);
            }
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// KNX columns ask the KNX half; PA columns, those after the KNX ones, ask the PA half with
        /// the same absolute index. Any other column allows multiple changes.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowedValue = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowedValue = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allowedValue = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowedValue;
        }

        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        /// <summary>
        /// Only the KNX half judges the change; value is not passed on.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex)) { return false; }
            return true;
        }

        /// <summary>
        /// Rows are generated from lines and units and cannot be added or removed by hand.
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool IsFixedFlags()
        {
            return false;
        }

        public override bool ImportAvailable()
        {
            return true;
        }

        /// <summary>
        /// Conversions are off for this project type, which hides the conversion columns and skips
        /// PopulateExtraParameters.
        /// </summary>
        public override bool ConversionsEnabled()
        {
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return this.mInternal;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                if (new System.Version(connectedDevice.AppVersion) < new Version("1.0.0.0"))
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + e.Message, 0);
                return true;
            }
        }

        /// <summary>
        /// The PA tooltip comes from the PA signal index, OU and unit, in the current temperature
        /// mode.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            PAObject paObj = mExternal.PaObjects[objIndex];
            return JalvirixPA.GetSignalAllowedValues(paObj.SignalIndex, paObj.OuID, paObj.UnitID, mExternal.TemperatureMode, PlatformGw.KTS);
        }

        /// <summary>
        /// The KNX tooltip reuses GetAllowedValues with the PA object's SignalSpecIndex, the index
        /// the KNX object was created with.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            PAObject paObj = new PAObject(mExternal.PaObjects[objIndex]);
            return GetAllowedValues(paObj.UnitID, paObj.OuID, paObj.SignalSpecIndex);
        }

        /// <summary>
        /// Draws a border between rows that belong to different units or OUs. An index equal to the
        /// list length, one past the last row, gives no border, and any exception is logged and
        /// gives none.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.PaObjects.Count) { return false; }
                if (mExternal.PaObjects[objIndex].UnitID != mExternal.PaObjects[lastIndex].UnitID || mExternal.PaObjects[objIndex].OuID != mExternal.PaObjects[lastIndex].OuID)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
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
        /// KNX columns are validated by the KNX half and its result is returned directly. PA
        /// columns are validated with indexes relative to the first PA column, and only a failure
        /// there returns false. Any other column is accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation validation;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validation);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount &&
                !mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validation))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With HideDisabledRows set, a row is shown only if both its PA device and its KNX object
        /// are enabled; otherwise every row is shown.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.PaObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        /// <summary>
        /// Adds the PA object's SignalSpecIndex and SignalIndex to each exported row, in the order
        /// of the two column names below.
        /// </summary>
        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            values = new List<string> {
                mExternal.PaObjects[signalIndex].SignalSpecIndex.ToString(),
                mExternal.PaObjects[signalIndex].SignalIndex.ToString() };
            return true;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            values = new List<string> { "Sig Specific Index", "Sig Internal Index" };
            return true;
        }

        public override bool HasGatewayImage
        {
            get
            {
                return true;
            }
        }

        public override bool HasModelSelector
        {
            get
            {
                return true;
            }
        }

        public override bool HasGatewayInformation
        {
            get
            {
                return true;
            }
        }

        public override bool HasSupportedLicenses
        {
            get
            {
                return true;
            }
        }

        public override bool HasSupportedOrderCodes
        {
            get
            {
                return true;
            }
        }

        public override string GetImagePath
        {
            get
            {
                return null;
            }
        }

        public override string[] GetInformationGateway
        {
            get
            {
                // Note shown with the gateway information.
                return new string[] { "*Some extra features are only available for S700 products" };
            }
        }

        /// <summary>
        /// The two license choices offered, 16 and 64 indoor units, which are the values
        /// UpdateProjectLicense and GetLicenseComment recognise.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[] { "016 - 16 Indoor Units / 16 Outdoor Units", "064 - 64 Indoor Units / 32 Outdoor Units" };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "INKNXPANxxxOvoo" };
        }
    }
}
