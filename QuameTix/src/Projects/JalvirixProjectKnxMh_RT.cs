/*
 * Pairs a KNX HVAC internal side with an MH external side, keeping mInternal.KnxObjects and
 * mExternal.MhiObjects parallel so that entry i on each side is one signal whose ConfigID is i.
 * Form events rebuild these lists in a fixed order: broadcast signals, then outdoor-unit blocks,
 * then indoor-unit blocks. Each block is inserted by shifting later ConfigIDs, creating both
 * halves in the gap and re-sorting. Addresses, names, DPTs and allowed values are derived from IU,
 * OU and signal indices, and user edits are kept in AddressesStorer. Before binary generation,
 * PreXBLActions builds enabled-only copies, assigns ExternalIDs and groups shared MH values into
 * link-table entries.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Drawing;
using QuameTix;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MH;
using PeterO.Cbor;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Properties;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols.MH.Models;
using SelroTor;

namespace QuameTix.Projects
{
    /// <summary>
    /// Owns both protocol objects and all of the unit-driven signal generation for this
    /// application. The host reaches it only through the base-class overrides, the handlers wired
    /// in the constructor and the two form loaders. Every list change below must therefore keep the
    /// KNX and MH signal lists the same length and in the same order.
    /// </summary>
    public class JalvirixProjectKnxMh_RT : IntesisProject
    {
        //********************************
        //          KNX MH DEFINES
        //********************************
        private const int SIG_KNX_MH_ALL_STATUS = 0;
        /// <summary>
        /// Together with the status index above, broadcast indices 0 to 7 key the names, DPTs and
        /// allowed values of signals whose IU and OU indices are both -1. The three operating-mode
        /// entries are alternatives: CreateBroadcastObjects makes only the one that matches the
        /// configured OpmodeDpt.
        /// </summary>
        private const int SIG_KNX_MH_ALL_ONOFF = 1;
        private const int SIG_KNX_MH_ALL_OPMODE_HVAC = 2;
        private const int SIG_KNX_MH_ALL_OPMODE = 3;
        private const int SIG_KNX_MH_ALL_OPMODE_LEG = 4;
        private const int SIG_KNX_MH_ALL_SETPOINT = 5;
        private const int SIG_KNX_MH_ALL_FANSPEED = 6;
        private const int SIG_KNX_MH_ALL_LOCK = 7;
        /// <summary>
        /// Outdoor-unit indices restart at 0, so they overlap the broadcast and indoor values. The
        /// lookup methods tell the three sets apart by checking the IU and OU indices before
        /// switching on the value. CreateOUSignals creates all nineteen, 0 to 18, in this order.
        /// </summary>
        private const int SIG_KNX_MH_OU_COMPRESSSOR_1_FREQ = 0;
        private const int SIG_KNX_MH_OU_COMPRESSSOR_2_FREQ = 1;
        private const int SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP = 2;
        private const int SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP = 3;
        private const int SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP = 4;
        private const int SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP = 5;
        private const int SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP = 6;
        private const int SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP = 7;
        private const int SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP = 8;
        private const int SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP = 9;
        private const int SIG_KNX_MH_OU_UNIT_TEMP = 10;
        private const int SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_1 = 11;
        private const int SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_2 = 12;
        private const int SIG_KNX_MH_OU_CRACNKCASE_1_TEMP = 13;
        private const int SIG_KNX_MH_OU_CRACNKCASE_2_TEMP = 14;
        private const int SIG_KNX_MH_OU_COMPRESSOR_1_CURRENT = 15;
        private const int SIG_KNX_MH_OU_COMPRESSOR_2_CURRENT = 16;
        private const int SIG_KNX_MH_OU_HIGH_PRESSURE = 17;
        private const int SIG_KNX_MH_OU_LOW_PRESSURE = 18;
        /// <summary>
        /// Indoor-unit indices also restart at 0 and mostly come as control (_C) and status (_S)
        /// pairs. Each value is the signal index used to compute the default group address and to
        /// key AddressesStorer. Changing a value therefore moves that signal's generated address
        /// and loses the match with any address stored under the old value.
        /// </summary>
        private const int SIG_KNX_MH_IU_STATUS = 0;
        private const int SIG_KNX_MH_IU_ONOFF_C = 1;
        private const int SIG_KNX_MH_IU_ONOFF_S = 2;
        private const int SIG_KNX_MH_IU_OPMODE_HVAC_C = 3;
        private const int SIG_KNX_MH_IU_OPMODE_HVAC_S = 4;
        private const int SIG_KNX_MH_IU_OPMODE_C = 5;
        private const int SIG_KNX_MH_IU_OPMODE_S = 6;
        private const int SIG_KNX_MH_IU_OPMODE_LEG_C = 7;
        private const int SIG_KNX_MH_IU_OPMODE_LEG_S = 8;
        private const int SIG_KNX_MH_IU_MODE_COOL_HEAT_C = 9;
        private const int SIG_KNX_MH_IU_MODE_COOL_HEAT_S = 10;
        private const int SIG_KNX_MH_IU_AUTO_MODE_C = 11;
        private const int SIG_KNX_MH_IU_AUTO_MODE_S = 12;
        private const int SIG_KNX_MH_IU_HEAT_MODE_C = 13;
        private const int SIG_KNX_MH_IU_HEAT_MODE_S = 14;
        private const int SIG_KNX_MH_IU_COOL_MODE_C = 15;
        private const int SIG_KNX_MH_IU_COOL_MODE_S = 16;
        private const int SIG_KNX_MH_IU_FAN_MODE_C = 17;
        private const int SIG_KNX_MH_IU_FAN_MODE_S = 18;
        private const int SIG_KNX_MH_IU_DRY_MODE_C = 19;
        private const int SIG_KNX_MH_IU_DRY_MODE_S = 20;
        private const int SIG_KNX_MH_IU_TEMP_SP_C = 21;
        private const int SIG_KNX_MH_IU_TEMP_SP_S = 22;
        private const int SIG_KNX_MH_IU_FAN_ENUM_C = 23;
        private const int SIG_KNX_MH_IU_FAN_ENUM_S = 24;
        private const int SIG_KNX_MH_IU_FAN_SCAL_C = 25;
        private const int SIG_KNX_MH_IU_FAN_SCAL_S = 26;
        private const int SIG_KNX_MH_IU_FAN_LOW_C = 27;
        private const int SIG_KNX_MH_IU_FAN_LOW_S = 28;
        private const int SIG_KNX_MH_IU_FAN_MED_C = 29;
        private const int SIG_KNX_MH_IU_FAN_MED_S = 30;
        private const int SIG_KNX_MH_IU_FAN_HIGH_C = 31;
        private const int SIG_KNX_MH_IU_FAN_HIGH_S = 32;
        private const int SIG_KNX_MH_IU_FAN_POWER_C = 33;
        private const int SIG_KNX_MH_IU_FAN_POWER_S = 34;
        private const int SIG_KNX_MH_IU_VANE_POS_ENUM_C = 35;
        private const int SIG_KNX_MH_IU_VANE_POS_ENUM_S = 36;
        private const int SIG_KNX_MH_IU_VANE_POS_SCAL_C = 37;
        private const int SIG_KNX_MH_IU_VANE_POS_SCAL_S = 38;
        private const int SIG_KNX_MH_IU_VANE_POS1_C = 39;
        private const int SIG_KNX_MH_IU_VANE_POS1_S = 40;
        private const int SIG_KNX_MH_IU_VANE_POS2_C = 41;
        private const int SIG_KNX_MH_IU_VANE_POS2_S = 42;
        private const int SIG_KNX_MH_IU_VANE_POS3_C = 43;
        private const int SIG_KNX_MH_IU_VANE_POS3_S = 44;
        private const int SIG_KNX_MH_IU_VANE_POS4_C = 45;
        private const int SIG_KNX_MH_IU_VANE_POS4_S = 46;
        private const int SIG_KNX_MH_IU_VANE_POS_SWING_C = 47;
        private const int SIG_KNX_MH_IU_VANE_POS_SWING_S = 48;
        /// <summary>
        /// The unit's own ambient reading is always created for an indoor unit. The KNX ambient
        /// index on the next line is created only when the temperature sensor option is enabled.
        /// </summary>
        private const int SIG_KNX_MH_IU_AC_AMB_TEMP = 49;
        private const int SIG_KNX_MH_IU_KNX_AMB_TEMP = 50;
        private const int SIG_KNX_MH_IU_FILTER_SIGN_S = 51;
        private const int SIG_KNX_MH_IU_FILTER_RESET_C = 52;
        private const int SIG_KNX_MH_IU_UNIT_ERROR_S = 53;
        private const int SIG_KNX_MH_IU_COMPRESSOR_S = 54;
        private const int SIG_KNX_MH_IU_LOCK_C = 55;
        private const int SIG_KNX_MH_IU_LOCK_S = 56;
        private const int SIG_KNX_MH_IU_RC_ERROR_RESET_C = 57;
        private const int SIG_KNX_MH_IU_THERMO_ONOFF_S = 58;
        /// <summary>
        /// Indices 59 to 64 are created only when CommProtocol is SUPERLINK2, and so are the
        /// consumption indices that follow them.
        /// </summary>
        private const int SIG_KNX_MH_IU_EXP_VALVE_S = 59;
        private const int SIG_KNX_MH_IU_DECISION_FREQ_S = 60;
        private const int SIG_KNX_MH_IU_DEMAND_FREQ_S = 61;
        private const int SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S = 62;
        private const int SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S = 63;
        private const int SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S = 64;
        /// <summary>
        /// The nine consumption indices exist only when consumption is enabled and CommProtocol is
        /// SUPERLINK2. ON_MODE uses the first three and COOL_HEAT_MODES the last six. Their DPT and
        /// unit text follow the meter units setting.
        /// </summary>
        private const int SIG_KNX_MH_IU_CONSUM_YESTERDAY = 65;
        private const int SIG_KNX_MH_IU_CONSUM_TODAY = 66;
        private const int SIG_KNX_MH_IU_CONSUM_TOTAL = 67;
        private const int SIG_KNX_MH_IU_CONSUM_YESTERDAY_HEAT = 68;
        private const int SIG_KNX_MH_IU_CONSUM_TODAY_HEAT = 69;
        private const int SIG_KNX_MH_IU_CONSUM_TOTAL_HEAT = 70;
        private const int SIG_KNX_MH_IU_CONSUM_YESTERDAY_COOL = 71;
        private const int SIG_KNX_MH_IU_CONSUM_TODAY_COOL = 72;
        private const int SIG_KNX_MH_IU_CONSUM_TOTAL_COOL = 73;
        


        //***********************************************
        //			KNX MH PROJECT OBJECT  
        //***********************************************        
        public InternalKnx_Hvac mInternal { get; set; }
        /// <summary>
        /// External side holding the MH objects, both unit lists, GlobalConfig and ConsumptionFunc.
        /// Its MhiObjects list must stay the same length and order as mInternal.KnxObjects, because
        /// nearly every method here indexes both lists with the same number.
        /// </summary>
        public ExternalMH mExternal { get; set; }

        //PROJECT COMMON OBJECTS
        private ExternalBinaryInputs mExtraBI;
        /// <summary>
        /// Created in the constructor and replaced in PreXBLActions when MBM meter input is active.
        /// The binary-input counterpart declared just above is assigned only in PreXBLActions, so
        /// CreateExtraXBLNode depends on that method having run first when binary inputs are
        /// selected.
        /// </summary>
        private ExternalMbm mExtraMBM;
        /// <summary>
        /// Assigned by InitializeExternalComms and handed to the external side when its form
        /// options are loaded; until then it holds null.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// Overrides of the computed default group addresses, one entry per IU, OU and signal
        /// index. ParseDefaultGANode replaces the list from XML, UpdateGADefaultCollection edits
        /// it, and GetInternalXMLNode writes it back out.
        /// </summary>
        private List<GroupAddressMH> defaultGAList;
        /// <summary>
        /// Whenever this is false, CheckProject fails with a GENERAL error and the KNX parameters
        /// message before it reaches the MH, licence or object checks.
        /// </summary>
        private bool CheckKNXParams = true;
        /// <summary>
        /// These events are raised directly, without a null check. The host must therefore
        /// subscribe to each one before any form, unit or internal-side event reaches this class.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumKNXColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;
        public override PlatformGw Platform
        {
            // Fixed platform reported for this project type.
            get { return PlatformGw.RT_AIR; }
        }

        public override AppId ApplicationID
        {
            // Fixed application identifier reported to the host.
            get { return AppId.MH_AC_KNX; }
        }


        /// <summary>
        /// Creates both protocol sides and wires the internal events back into this project.
        /// Outdoor-unit SuperLink is turned off from the start.
        /// </summary>
        public JalvirixProjectKnxMh_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) 
            : base(_internal, _external, initializeForm)
        {
            // The address store must exist before any signal is created. CreateKNXMHObject reads
            // stored addresses, flags and active state from it for every object it builds.
            AddressesStorer = new StoredHvacAddresses();
            // The internal side is created with the COMMON DPT selection. Its four events are
            // attached straight away, so grid refreshes, single-cell updates, auto-enumeration
            // requests and DefaultGA parsing raised by it reach this project.
            mInternal = new InternalKnx_Hvac(initializeForm, DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            // The handler casts the sender to XmlNode and rebuilds defaultGAList from that node's
            // children.
            mInternal.ParseDefaultGANode += ParseDefaultGANode;

            mExternal = new ExternalMH(initializeForm);
            // This MBM helper is built from the constructor's internal protocol. PreXBLActions
            // builds a fresh one with MBS whenever MBM meter input is active.
            mExtraMBM = new ExternalMbm(_internal, initializeForm);
            mExternal.SuperLinkIEnabled = false;
            // Starts empty, so a project without overrides writes no DefaultGA element.
            defaultGAList = new List<GroupAddressMH>();   

            // Registers 0 in the base class's OemCodes list.
            OemCodes.Add(0);
        }

        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            // The internal side's request is passed on unchanged. Invoke throws if the host has
            // attached no handler.
            AutoEnumKNXColMainHandler.Invoke(sender, e);
        }

        /// <summary>
        /// Replaces the whole override list. Every child node must carry OU, IU, SignalIdx and GA
        /// attributes; a missing one throws on access.
        /// </summary>
        private void ParseDefaultGANode(object sender, EventArgs e)
        {
            // A new list replaces the old one instead of clearing it, so overrides from an earlier
            // parse never mix with these.
            defaultGAList = new List<GroupAddressMH>();
            XmlNode rootNode = (XmlNode) sender;
            // Every child node is read whatever its element name, so only elements carrying the
            // four expected attributes may appear under this node.
            foreach (XmlNode node in rootNode)
            {
                var group = new GroupAddressMH();
                // Convert.ToInt32 throws on non-numeric text, and nothing catches it here. One bad
                // attribute therefore stops the parse with the new list only partly filled.
                group.OU = Convert.ToInt32(node.Attributes["OU"].Value);
                group.IU = Convert.ToInt32(node.Attributes["IU"].Value);
                group.signalIdx = Convert.ToInt32(node.Attributes["SignalIdx"].Value);
                // The GA text is kept exactly as written in the XML, with no parsing or
                // normalising.
                group.groupAddress = node.Attributes["GA"].Value;
                defaultGAList.Add(group);
            }
        }

        /// <summary>
        /// The sender is the new address and Args[0] the row index in MhiObjects. Only addresses
        /// differing from the computed default are stored, updating an existing entry for the same
        /// IU/OU/signal or adding a new one.
        /// </summary>
        private void UpdateGADefaultCollection(object sender, EventArgs e)
        {
            // The sender is cast to String and Args[0] to int; either cast throws if the raising
            // side sends other types.
            String newAddress = (String) sender;
            int signalIdx = (int) ((MyEventArgs)e).Args[0];
            // Args[0] is used as a position in MhiObjects. That position equals the signal's
            // ConfigID as long as both lists stay sorted by ConfigID.
            var IUIndex = mExternal.MhiObjects[signalIdx].IUIndex;
            var OUIndex = mExternal.MhiObjects[signalIdx].OUIndex;
            var SignalSpecIndex = mExternal.MhiObjects[signalIdx].SignalSpecIndex;
            // Only an address that differs from the computed default is written. When the new
            // address equals the default, the list is left as it is.
            if (newAddress != GetDefaultGAValue(IUIndex, OUIndex, SignalSpecIndex))
            {
                // FindIndex returns -1 when no override exists yet for this IU, OU and signal,
                // which sends the code to the add branch.
                int index = defaultGAList.FindIndex(x => x.IU == IUIndex && x.OU == OUIndex && x.signalIdx == SignalSpecIndex);
                if (index != -1)
                {
                    // GroupAddressMH is a struct, so it is copied out, edited and written back.
                    GroupAddressMH mGroup = defaultGAList[index];
                    mGroup.groupAddress = newAddress;
                    defaultGAList[index] = mGroup;
                }
                else
                {
                    // A new entry records the three keys taken from the MH object together with
                    // the new address text.
                    var group = new GroupAddressMH();
                    group.IU = IUIndex;
                    group.OU = OUIndex;
                    group.signalIdx = SignalSpecIndex;
                    group.groupAddress = newAddress;
                    defaultGAList.Add(group);
                }
            }
        }

        /// <summary>
        /// Returns the generated group address text for one signal. CreateKNXMHObject uses it when
        /// AddressesStorer holds no address, and UpdateGADefaultCollection compares against it. An
        /// index of -1 on either side means there is no unit of that kind.
        /// </summary>
        private string GetDefaultGAValue(int iuIndex, int ouIndex, int signalIdx)
        {
            // The signal index is shifted to 1-based before building any address, so signal 0
            // never maps to offset 0.
            signalIdx++;
            // Assigned on every branch, either directly or through the out parameter of
            // ConvertStringToKNXAddress.
            ushort address;
            // The address layout depends on which unit the signal belongs to: broadcast signals
            // (no IU, no OU), outdoor-unit signals (OU only), and indoor-unit signals.
            if (iuIndex == -1)
            {
                if (ouIndex == -1)
                {
                    // Broadcast signals use the raw 1-based index as a 16-bit address with no
                    // group split. For example, signal 2 gives address 3.
                    address = (ushort)signalIdx;
                }
                else
                {
                    // Works on a copy, so signalIdx itself keeps the 1-based value.
                    var signalAux = signalIdx;
                    // Five outdoor units share one middle group, each taking its own 50-wide block
                    // of sub-addresses. For example, ouIndex 7 and signalIdx 2 give index 3,
                    // middle group 7/5+1 = 2, and key 7%5 = 2, so the address is "0/2/103".
                    var initAux = (ouIndex/5) + 1;
                    // The modulo keeps the base value below 255 before the block offset is added.
                    // Outdoor units use at most 19 signals, so real values never reach it.
                    signalAux = signalAux % 255;
                    int switchKey = (ouIndex % 5);
                    // For a non-negative ouIndex exactly one of these checks matches. It adds 0,
                    // 50, 100, 150 or 200, giving each of the five units that share a middle group
                    // its own range.
                    if (switchKey == 0) { signalAux = signalAux; }
                    if (switchKey == 1) { signalAux = signalAux + 50; }
                    if (switchKey == 2) { signalAux = signalAux + 100; }
                    if (switchKey == 3) { signalAux = signalAux + 150; }
                    if (switchKey == 4) { signalAux = signalAux + 200; }
                    // The text is parsed into a 16-bit address here and turned back into text at
                    // the end of the method.
                    JalvirixKnx.ConvertStringToKNXAddress("0/" + initAux + "/" + signalAux, out address);
                }
            }
            else
            {
                // Holds the sub-address before the address string is built.
                int signalToSum;
                // Two consecutive indoor units share one middle group. The even unit takes
                // sub-addresses from 1 upward; the odd unit takes 100 plus the 0-based index. For
                // example, iuIndex 4 with signalIdx 10 gives "1/2/11", and iuIndex 5 gives
                // "1/2/110".
                if (iuIndex % 2 == 0){ signalToSum = signalIdx;}
                else{ signalToSum = signalIdx - 1 + 100;}
                // Every 16 indoor units move to the next main group, and (iuIndex/2)%8 gives the
                // middle group. For example, iuIndex 16 gives "2/0/…" and iuIndex 33 gives
                // "3/0/…".
                var initAuxIU = (iuIndex / 16) + 1;
                var finalAuxIU = (iuIndex / 2) % 8;
                // Example: iuIndex 3 with signal 0 gives signalIdx 1. The unit is odd, so sub is
                // 1-1+100 = 100; main is 3/16+1 = 1 and middle is 3/2%8 = 1, giving "1/1/100".
                // iuIndex 0 with signal 0 gives "1/0/1".
                JalvirixKnx.ConvertStringToKNXAddress(initAuxIU + "/" + finalAuxIU + "/" + signalToSum, out address);
            }
            // The string is rebuilt from the parsed numeric address in 3-level form, so it follows
            // the current extended-address setting.
            return JalvirixKnx.ConvertKNXAddressToString(address, 3, mInternal.UseExtendedAddresses);
        }

        public override bool Serie700Allowed()
        {
            // Always true for this project type.
            return true;
        }

        //***********************************************
        //			KNX MH XML CONFIG METHODS
        //***********************************************
        public override bool WiringDiagramAllowed()
        {
            // Always true, so the wiring diagram option is offered for this project.
            return true;
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            // Parsing of the internal XML is left entirely to the internal side, with the second
            // argument passed as false.
            mInternal.ParseProtocolXML(node, false);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            XmlElement internalNode = mInternal.GetXMLProtocol(node, xDoc);
            // The DefaultGA element is written only when there are overrides, and it is appended
            // to the passed node rather than to the returned one.
            if (defaultGAList.Count != 0)
            {
                // Each override becomes one DefaultGAElement carrying OU, IU, SignalIdx and GA
                // attributes, the same names ParseDefaultGANode reads. Integers are written with
                // ToString and read back with Convert.ToInt32, so a save followed by a load
                // restores the same list.
                XmlElement defaultGANode = xDoc.CreateElement("DefaultGA");
                foreach (var groupAddressMh in defaultGAList)
                {
                    XmlElement GANode = xDoc.CreateElement("DefaultGAElement");
                    GANode.SetAttribute("OU", groupAddressMh.OU.ToString());
                    GANode.SetAttribute("IU", groupAddressMh.IU.ToString());
                    GANode.SetAttribute("SignalIdx", groupAddressMh.signalIdx.ToString());
                    GANode.SetAttribute("GA", groupAddressMh.groupAddress);
                    defaultGANode.AppendChild(GANode);
                }
                node.AppendChild(defaultGANode);
            }
            return internalNode;
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            // The external XML is parsed entirely by the external side.
            mExternal.ParseProtocolXML(node);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The external element is produced entirely by the external side; no DefaultGA data is
            // written here.
            return mExternal.GetXMLProtocol(node, xDoc);
        }


        //*****************************************
        //				KNX XBL Methods  
        //*****************************************
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            // Success is reported by the return value, and messageError holds the reason when it
            // is false.
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            // Same contract as the internal node: false plus a message on failure.
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// The extra node comes from the binary-input meters when that input mode is set, and from
        /// MBM otherwise.
        /// </summary>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // mExtraBI is assigned only in PreXBLActions, so in binary-input mode this must run
            // after that method. Any other input mode falls through to the MBM helper.
            if (mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
            {
                return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError);
            }
            return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError);
        }

        /// <summary>
        /// Builds the enabled-only lists that the binary is generated from. ExternalIDs are
        /// assigned as positions within those lists, so the steps below depend on this order.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            // Assigned first, so the out parameter already holds an empty message when the method
            // succeeds.
            messageError = "";
            try
            {
                // The link table is cleared and the extra protocol reset on every run, so a
                // previous generation cannot leak meters or links into this one.
                ProjectLinkTable.ClearTable();
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
                // Meter input is acted on only when consumption is enabled. Otherwise
                // ExternalExtraProtocol stays NONE and neither extra helper is rebuilt.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    // A fresh helper is built on every run, so meters from an earlier generation
                    // do not carry over.
                    mExtraBI = new ExternalBinaryInputs();
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                    // meterIdx tracks the position in Meters because assignments refer to meters
                    // by index, not by reference.
                    int meterIdx = 0;
                    foreach (var item in mExternal.ConsumptionFunc.Meters)
                    {
                        // A meter is enabled only when at least one assignment points to it and
                        // that assignment has at least one unit.
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
                        {
                            // Enabled is written onto the stored meter itself, so the flag also
                            // stays in the project after generation.
                            item.Enabled = true;
                        }
                        else
                        {
                            item.Enabled = false;
                        }
                        // Every meter is copied into the list, enabled or not, so list positions
                        // match the positions in Meters.
                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(item));
                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MBM)
                {
                    // Recorded first, because CreateConversionsTable checks it later to decide
                    // whether MBM conversions are added.
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    // A fresh MBM instance is created here, replacing the one built in the
                    // constructor.
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);
                    // The object list starts empty, and this loop only updates each meter's
                    // Enabled flag.
                    mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
                    int meterIdx = 0;
                    // Same enabling rule as the binary-input branch, so a meter with no assigned
                    // unit ends up disabled in either mode.
                    foreach (var item in mExternal.ConsumptionFunc.Meters)
                    {
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
                        {
                            item.Enabled = true;
                        }
                        else
                        {
                            item.Enabled = false;
                        }

                        meterIdx++;
                    }
                }

                // A new table replaces the one cleared above before any link collection is added
                // to it.
                ProjectLinkTable = new LinkTable();
                #region Filter Enabled Signals

                // All four enabled lists are recreated, so the positions assigned below start from
                // zero on every run.
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledIUList = new List<MhUnit>();
                mExternal.EnabledOUList = new List<MhUnit>();
                mExternal.EnabledMhiObjects = new List<MhObject>();

                // -1 means no communication-status signal is enabled; the value is set further
                // down if one is found.
                mExternal.IdxCommErr = -1;
                // Both stored lists are walked with the same index i, which requires them to be
                // the same length and order.
                for (int i=0 ; i<mInternal.KnxObjects.Count; i++)
                {
                    if (mInternal.KnxObjects[i].Enabled)
                    {
                        // A copy is used, so the ExternalID written here never touches the stored
                        // KnxObjects entry.
                        var myKnxObject = new KnxComObject(mInternal.KnxObjects[i]);
                        // The ExternalID on both sides is the object's position in its enabled
                        // list. The KNX and MH objects at the same position describe the same
                        // signal, as long as both lists stay appended in step.
                        myKnxObject.ExternalID = (short)mInternal.EnabledKnxObjects.Count;
                        mInternal.EnabledKnxObjects.Add(myKnxObject);
                        // The MH copy is appended in the same iteration. For example, if stored
                        // rows 0, 2 and 5 are enabled, they get ExternalIDs 0, 1 and 2 on both
                        // sides.
                        mExternal.EnabledMhiObjects.Add(new MhObject(mExternal.MhiObjects[i]) { ExternalID = (short)mExternal.EnabledMhiObjects.Count });
                    }
                }

                // The extra meter structures are filled only after the enabled MH list exists.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    // Passing by ref lets the external side replace the helper instance as well as
                    // fill it.
                    mExternal.InitializeExtraBIStructure(ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MBM)
                {
                    // The second argument is passed through to InitializeExtraMBMStructure as
                    // given.
                    mExternal.InitializeExtraMBMStructure(ref mExtraMBM, 17);
                }

               
                // Runs after the enabled lists exist, because the conversion tables are built from
                // them.
                CreateConversionsTable();

                // Only indoor units are scanned, so broadcast and outdoor signals always keep
                // their positional ExternalIDs.
                foreach (var unit in mExternal.IndoorUnitList)
                {
                    // Disabled signals are absent from EnabledMhiObjects, so they never join a
                    // group.
                    var allUnitSignals = mExternal.EnabledMhiObjects.Where(x => x.IUIndex == unit.Index).ToList();
                    // Distinct leaves one entry per SignalIndex value, so each group is built once
                    // per unit.
                    var uniqueSignalsList = allUnitSignals.Select(x => x.SignalIndex).Distinct().ToList();
                    foreach (var signalIndex in uniqueSignalsList)
                    {
                        // Within one indoor unit, signals that share a SignalIndex (for example
                        // control and status mapped to the same MH value) are grouped. Groups of
                        // two or more are routed through one numeric link table entry. A
                        // SignalIndex of -1 is never grouped.
                        var grouppedObjects = allUnitSignals.Where(x => x.SignalIndex == signalIndex && x.SignalIndex != -1).ToList();
                        // A lone member needs no link entry and keeps its own positional
                        // ExternalID and conversion.
                        if (grouppedObjects.Count > 1)
                        {
                            // Both lists are filled in the same order, so entry k of each belongs
                            // to the same member. The ExternalIDs read here are still positions in
                            // the enabled list.
                            var externalIDList = new List<int>();
                            var conversionIDList = new List<int>();
                            foreach (var signal in grouppedObjects)
                            {
                                externalIDList.Add(signal.ExternalID);
                                conversionIDList.Add(signal.ConversionID);
                            }
                            // The returned collection index becomes the shared ExternalID of every
                            // member. For example, three enabled signals of one unit with the same
                            // SignalIndex give one collection, and all three then carry its index.
                            var indexLink = ProjectLinkTable.CreateLinkTableCollection((int)LinkTable.LinkType.DEFAULT, externalIDList, conversionIDList);
                            for (var i = 0; i < grouppedObjects.Count; i++)
                            {
                                if (grouppedObjects[i].SignalIndex == signalIndex)
                                {
                                    // The member is found again by ConfigID, so the change lands
                                    // on its entry in EnabledMhiObjects.
                                    var signalIdx = mExternal.EnabledMhiObjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);
                                    if (signalIdx != -1)
                                    {
                                        // Grouped objects point to the link collection instead of
                                        // their own position, and ConversionID 255 marks that the
                                        // conversion is held per member in the link table.
                                        mExternal.EnabledMhiObjects[signalIdx].UseLinkTable = true;
                                        mExternal.EnabledMhiObjects[signalIdx].ExternalID = (short)indexLink;
                                        mExternal.EnabledMhiObjects[signalIdx].ConversionID = 255;
                                    }
                                }
                            }
                        }
                    }
                }
                // ConfigIDs of the enabled KNX objects are passed as the set MountUnitsArray works
                // from.
                List<int> ignoreIndex = mInternal.EnabledKnxObjects.Select<KnxComObject, int>(o => o.ConfigID).ToList();
                // Runs after grouping, once every MH ExternalID and link flag is final.
                mExternal.MountUnitsArray(ignoreIndex);

                // This loop runs after grouping, so grouped MH objects already carry their link
                // index when they are read below.
                for(int i=0;i<mInternal.EnabledKnxObjects.Count;i++)
                {
                    // A copy is edited and written back at the end of the iteration.
                    var auxKnxComObject = new KnxComObject(mInternal.EnabledKnxObjects[i]);
                    // The KNX ExternalID still holds its position in the enabled list at this
                    // point, so it is used to find the paired MH object. It is overwritten a few
                    // lines below.
                    var auxMhiObject = new MhObject(mExternal.EnabledMhiObjects[auxKnxComObject.ExternalID]);
                    int indexIU = -1, indexOU = -1;
                    // A signal with an IU index counts as indoor even if it also has an OU index;
                    // the OU index is used only when the IU index is -1. Broadcast signals leave
                    // both relative indices at -1.
                    if (auxMhiObject.IUIndex != -1)
                    {
                        // Unit indices are made relative to the enabled-unit lists, so disabled
                        // units leave no gaps.
                        indexIU = JalvirixMH.GetRelativeIUIndex(auxMhiObject, mExternal.EnabledIUList);
                    }
                    else if (auxMhiObject.OUIndex != -1)
                    {
                        indexOU = JalvirixMH.GetRelativeOUIndex(auxMhiObject, mExternal.EnabledOUList);
                    }

                    // The general communication-status broadcast signal becomes the gateway's
                    // comm-error index.
                    if (auxKnxComObject.IsGeneral && auxMhiObject.SignalIndex == SIG_KNX_MH_ALL_STATUS)
                    {
                        // Broadcast signals are never grouped above, so this is still the status
                        // signal's position in the enabled list.
                        mExternal.IdxCommErr = auxMhiObject.ExternalID;
                    }

                    // The KNX object's ExternalID is replaced by the MH-side ID built from the
                    // signal and its relative unit position.
                    auxKnxComObject.ExternalID = (short)JalvirixMH.ConstructMHExternalID(auxMhiObject, indexIU, indexOU);
                    // Written back by position, so EnabledKnxObjects keeps its order while each
                    // entry now carries the MH-side ID.
                    mInternal.EnabledKnxObjects[i] = auxKnxComObject;
                }

                #endregion
            }
            catch (Exception e)
            {
                // Any exception from the steps above ends here, so the enabled lists and link
                // table may be left partly built. The caller gets false and a fixed resource
                // message, and the exception goes only to the log.
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Conversions are collected from internal, external and, when MBM is active, extra sides
        /// into one shared list. Errors are logged and otherwise swallowed.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // A new list on every call, so conversions from an earlier generation are not
                // carried over.
                ActiveConversions = new List<Conversion>();
                // The active mappings are the same list as mRemappings, not a copy.
                ActiveMappings = mRemappings;
                // Internal conversions are added first and external ones after, so entries reach
                // ActiveConversions in that order.
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                if (ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
                {
                    // Only MBM meters add conversions; binary-input meters add none here.
                    mExtraMBM.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                }
            }
            catch (Exception e)
            {
                // When an exception is logged here the list may be partly filled, and
                // PreXBLActions continues without knowing.
                SessionLog.WriteError(e);
                return;
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            // Always succeeds with an empty message; no work is done after generation for this
            // project.
            messageError = "";
            return true;
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            // Always returns true without changing any project parameter.
            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The external check runs only if the internal one passed, because && short-circuits.
            // When both run, messageError ends up holding the external side's result.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Licence codes -1 and 3 both allow 128 indoor units, and an unparseable licence also
        /// falls back to 128. Codes 4 and unknown numbers allow 4. The outdoor limit is always 12.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int license;
            // int.TryParse returns false for null, empty or non-numeric text, which leads to the
            // 128-unit else branch below.
            if (int.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    case -1: //128IUs - 12OUs
                        mExternal.MaxIUUnits = 128;
                        mExternal.MaxOUUnits = 12;
                        break;
                    case 1: //16IUs - 12OUs
                        mExternal.MaxIUUnits = 16;
                        mExternal.MaxOUUnits = 12;
                        break;
                    case 2: //64IUs - 12OUs
                        mExternal.MaxIUUnits = 64;
                        mExternal.MaxOUUnits = 12;
                        break;
                    case 3: //128IUs - 12OUs
                        mExternal.MaxIUUnits = 128;
                        mExternal.MaxOUUnits = 12;
                        break;
                    case 4: //4IUs - 12OUs
                        mExternal.MaxIUUnits = 4;
                        mExternal.MaxOUUnits = 12;
                        break;
                    default: //4IUs - 12OUs
                        mExternal.MaxIUUnits = 4;
                        mExternal.MaxOUUnits = 12;
                        break;
                }
            }
            else
            {
                mExternal.MaxIUUnits = 128;
                mExternal.MaxOUUnits = 12;
            }
            // The signal limit scales with the indoor limit. For example, 64 indoor units give
            // 6400 objects.
            mInternal.MaxObjects = mExternal.MaxIUUnits * 100;
            // Called after MaxObjects is set, so the internal side sees the new limit.
            mInternal.UpdateProjectLicense();
        }

        public override int GetMaxLicense()
        {
            // Always 3, a code that UpdateProjectLicense maps to 128 indoor and 12 outdoor units.
            return 3;
        }



        public override int GetActiveSignals()
        {
            // Counts over the full KnxObjects list, not EnabledKnxObjects, so the result does not
            // depend on PreXBLActions having run.
            int active = 0;
            foreach (KnxComObject current in mInternal.KnxObjects)
            {
                if (current.Enabled)
                {
                    active++;
                }
            }
            return active;
        }

        public override int GetMaxSignals()
        {
            // The value UpdateProjectLicense set: 100 per allowed indoor unit, so 4 units give
            // 400.
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// An unknown numeric code reports the 4-unit limit, which matches the default branch
        /// above.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            
            int license;
            // Text that does not parse returns "-". Any number other than 1 to 4, including -1,
            // takes the default text.
            if (int.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    case 1: return "16 IUs; 12 OUs";
                    case 2: return "64 IUs; 12 OUs";
                    case 3: return "128 IUs; 12 OUs";
                    case 4: return "4 IUs; 12 OUs";
                    default: return "4 IUs; 12 OUs";
                }
            }
            return "-";
        }

        internal static string GetLicenseString(string appLicense)
        {
            int license;
            // Unlike GetLicenseComment, unknown numeric codes also return "-" here.
            if (int.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    case 1: return "Small";
                    case 2: return "Medium";
                    case 3: return "Large";
                    case 4: return "XXS";
                    default: return "-";
                }
            }
            return "-";
        }

        /// <summary>
        /// Throw a delegate UpdateSignalsGridView when a thread from MAPS change the values of the data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // The sender is replaced with an empty string; only the event args are passed on to
            // the host.
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel, or the cast throws before the host is
            // told.
            CellModificationModel modifiedCell = (CellModificationModel)sender;
            UpdateThisSignalGridView(modifiedCell, e);
        }


        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            // Forwards with an empty sender, like the other relays.
            UpdateNeedSave("", e);
        }


        //********************************************
        //				INIT METHODS        
        //********************************************

        #region INIT METHODS

        /// <summary>
        /// Realize specific cell settings.
        /// </summary>
        /// 
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Cell 0 holds the 1-based ConfigID, so one is subtracted to get the list index.
            var dataGridCellIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value)-1;
            
            // Control rows show only the W flag; status rows show R and T. All flag cells are
            // read-only here, and only the listening and sending address cells stay editable.
            if (!mExternal.MhiObjects[dataGridCellIndex].IsStatus) //Config
            {
                // The blank value is two spaces, the same placeholder GetButtonValue returns for
                // columns outside the internal range.
                dataGridViewRow.Cells[mInternal.COL_R].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_W].Value = "W";
            }
            else
            {

                // Status rows also blank the U and RI cells, which control rows leave untouched.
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

            // External columns sit after the internal ones, so their indices are offset by the
            // internal column count.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            // The same row object is returned after being edited in place.
            return dataGridViewRow;
        }

        //**************************************
        //				PROTOCOL 
        //************************************** 
        #region GRID FILL

        /// <summary>
        /// Populates the data grid view with the project
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out String errorMessage)
        {
            // The mutex is held while rows are built and is released on both the success and the
            // error path; InitializeUnitsConfig waits on the same mutex.
            UpdateSignalsMutex.WaitOne();
            // Rows are gathered in a local list and assigned to the out parameter only on success.
            List<DataGridViewRow> auxRows = new List<DataGridViewRow>();
            try
            {
                // One grid row per KnxObjects entry. MhiObjects is read with the same index, so
                // both lists must have the same count.
                for (int index = 0; index < mInternal.KnxObjects.Count; index++)
                {
                    var row = new DataGridViewRow();
                    // Internal cells go in first and external cells after. Every other method here
                    // assumes this layout when it offsets external columns by the internal column
                    // count.
                    mInternal.PopulateRow(ref row, index);
                    mExternal.PopulateRow(ref row, index);
                    // ConversionsEnabled returns false in this project, so the two conversion
                    // cells are never added.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, index);
                    }

                    // Colours are computed once per row and then applied to every cell in it.
                    Color backAux = GetRowBackColor(index);
                    Color foreAux = GetRowForeColor(index);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        cell.Style.BackColor = backAux;
                        cell.Style.ForeColor = foreAux;
                    }

                    auxRows.Add(row);
                    ApplyRowVisualization(row, index);
                    // The row index is taken after the Add, so it is the row's own position.
                    CheckThisRowSpecific(row, -1, (auxRows.Count - 1));
                }
            }
            catch (Exception e)
            {
                // On failure the out rows is null and the message joins the resource text with the
                // exception message. The mutex is released before returning, so later callers do
                // not block.
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }
            rows = auxRows;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Adds two cells: a text cell with the conversion summary and a button that opens the
        /// conversion dialog. Virtual rows get a read-only button.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Starts empty and is filled below only when the signal has filters or operations.
            var textbCellObject = new DataGridViewTextBoxCell();
            textbCellObject.Value = "";
            var textbtnCellObject = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    frmSelectConversion frmSelect;
                    // The sender is the button control; its parent's parent is cast to the hosting
                    // DataGridView.
                    Control auxForm = (Control)o;

                    DataGridViewCell selectedCell =
                        ((DataGridView)auxForm.Parent.Parent).SelectedCells[0];
                    // The dialog works on the currently selected cell's row; the summary cell is
                    // the column just to its left.
                    var myIndex = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                    DataGridViewCell optionsCell = ((DataGridView)auxForm.Parent.Parent).Rows[selectedCell.RowIndex]
                        .Cells[selectedCell.ColumnIndex - 1];

                    // Both sides of the row are handed to the dialog, built from the stored
                    // objects at the shared index.
                    var intStruct = new ConversionObject(mInternal.KnxObjects[myIndex]);
                    var extStruct = new ConversionObject(mExternal.MhiObjects[myIndex]);
                    // using disposes the dialog once ShowDialog returns.
                    using (frmSelect = new frmSelectConversion(mFilters, mOperations, intStruct, extStruct, Internal_Protocol.KNX, External_Protocol.MH))
                    {
                        frmSelect.StartPosition = FormStartPosition.CenterParent;
                        frmSelect.ShowDialog();
                        // Closing the dialog without SaveResults leaves both stored objects and
                        // both cells unchanged.
                        if (frmSelect.SaveResults)
                        {
                            // ReplaceConversions returns the object that is written back into the
                            // stored list at the same index.
                            mInternal.KnxObjects[myIndex] =
                                JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[myIndex],
                                    frmSelect.InternalObject);
                            mExternal.MhiObjects[myIndex] =
                                JalvirixConversion.ReplaceConversions(mExternal.MhiObjects[myIndex],
                                    frmSelect.ExternalObject);

                            // When either side still has a filter or operation, the summary text
                            // is rebuilt and the button shows the enabled text. Otherwise the
                            // summary is cleared and the button shows "-".
                            if ((frmSelect.InternalObject.FilterIDs.Count != 0) || (frmSelect.InternalObject.OperationIDs.Count != 0) || (frmSelect.ExternalObject.FilterIDs.Count != 0) || (frmSelect.ExternalObject.OperationIDs.Count != 0))
                            {
                                optionsCell.Value = JalvirixConversion.CreateStringFromConversions(frmSelect.InternalObject.FilterIDs, frmSelect.InternalObject.OperationIDs, frmSelect.ExternalObject.FilterIDs, frmSelect.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                optionsCell.Value = "";
                                e.Text = "-";
                            }

                            // The project is marked as changed only after a saved dialog.
                            UpdateNeedSave("", e);
                        }
                    }
                    // Handled is set whether or not the dialog saved.
                    e.Handled = true;
                }
            };
            // Same test as in the click handler, applied to the stored objects when the row is
            // first built.
            if (((mInternal.KnxObjects[i].FilterIDs.Count != 0) || (mInternal.KnxObjects[i].OperationIDs.Count != 0)) || ((mExternal.MhiObjects[i].FilterIDs.Count != 0) || (mExternal.MhiObjects[i].OperationIDs.Count != 0)))
            {
                textbCellObject.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs, mExternal.MhiObjects[i].FilterIDs, mExternal.MhiObjects[i].OperationIDs);
                textbtnCellObject.Value = Properties.Resources.text_enabled;
            }
            else
            {
                textbtnCellObject.Value = "-";
            }
            // The text cell is added before the button, which the click handler relies on when it
            // reads the column to the button's left.
            row.Cells.Add(textbCellObject);
            row.Cells.Add(textbtnCellObject);
            // Virtual rows keep their summary text, but their button is read-only.
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                textbtnCellObject.ReadOnly = true;
            }
        }
        #endregion

        /// <summary>
        /// Internal columns come first and external columns follow. Each part is copied cell by
        /// cell into its own row before being saved, and then the user address is recorded.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow auxRow = new DataGridViewRow();
            // The first cell less one indexes both KnxObjects and MhiObjects.
            var configIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Cells are cloned because a cell that already belongs to the grid row cannot be
                // added to a second row.
                DataGridViewCell auxCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                auxCell.Value = oldDataRow.Cells[i].Value;
                auxRow.Cells.Add(auxCell);
            }
            mInternal.SaveThisRow(auxRow, configIndex);
            auxRow = new DataGridViewRow();
            // The external range starts right after the internal columns and spans the external
            // column count.
            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                DataGridViewCell auxCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                auxCell.Value = oldDataRow.Cells[i].Value;
                auxRow.Cells.Add(auxCell);
            }
            mExternal.SaveThisRow(auxRow, configIndex);
            // Recorded after both saves, so the stored entry reflects the edited values.
            StoreUserAddress(configIndex);
        }

        /// <summary>
        /// Records the signal's current sending address, listening addresses, flags and enabled
        /// state under its IU/OU/signal key, so that a later rebuild can restore them through
        /// AddressesStorer.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            // The listening list and flags are turned into strings, the form in which
            // AddressesStorer keeps them.
            String listeningAddressString = JalvirixKnx.GetListeningGAString(mInternal.KnxObjects[idxConfig].ListeningGAList);
            String flagsString = JalvirixKnx.GetFlagsStringFromObject(mInternal.KnxObjects[idxConfig]);
            // The key uses the same IU, OU and specific signal index, with no port, that
            // CreateKNXMHObject later looks up.
            var auxHvac = new HvacCharacter()
            {
                Signal = mExternal.MhiObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.MhiObjects[idxConfig].IUIndex,
                OuIndex = mExternal.MhiObjects[idxConfig].OUIndex,
                PortIndex = JalvirixMH.NO_PORT
            };
            // The sending address, enabled state, listening addresses and flags are stored
            // together under that key, so one lookup restores them all.
            AddressesStorer.AddItem(auxHvac, mInternal.KnxObjects[idxConfig].SendingGA.AddressString, mInternal.KnxObjects[idxConfig].Enabled, false, listeningAddressString, flagsString);
        }

        /// <summary>
        /// Removes the same position from both lists so that they stay aligned, then renumbers the
        /// ConfigIDs on both sides.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.MhiObjects.RemoveAt(index);
            // Renumbering follows both removals, so on each side ConfigIDs again equal list
            // positions.
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        public override bool IsRemovableRow(int index)
        {
            // Always false, so no row is offered for removal.
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            // Decided by the KNX side only.
            if (mInternal.KnxObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        internal bool IsControl(int index)
        {
            // A row counts as control exactly when its MH object is not a status object.
            if (!mExternal.MhiObjects[index].IsStatus)
            {
                return true;
            }
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            // Decided by the KNX side only.
            if (mInternal.KnxObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }


        private Color GetColorTemplate(int groupID, bool dark)
        {
            // Groups alternate by parity: groups 0 and 2 get one shade, groups 1 and 3 the other.
            if ((groupID) % 2 == 0)
            {
                return JalvirixColors.GetBaseColor(5, false);
            }
            return JalvirixColors.GetBaseColor(5, true);
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // Rows whose unit is disabled get the disabled fore colour; all other rows are black.
            if (!mExternal.IsEnabledDevice(mExternal.MhiObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        #endregion
        //**************************************
        //				CHECK project 
        //**************************************
        #region CHECK project

        /// <summary>
        /// Method to check every project variable before the generation of the binary. If we detect an incompatibility or misconfiguration, 
        /// we set the first error detected and we will show to the user.  
        /// </summary>
        /// <param name="firstError"> object to store the first error detected.</param>
        /// <returns>Returns an error code of the project. </returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Assigned up front so every return path leaves them set. The later checks may
            // overwrite errorMessage.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            // Checks run in a fixed order and stop at the first failure: signals present, KNX
            // parameters, MH parameters, licence, then the per-object checks.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            //Check KNX parameters are correct set
            if (!CheckKNXParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }
            //Check MH project parameters
            if (!mExternal.CheckMhiParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            //Check license
            if (!CheckLicense(out errorMessage))
            {
                // Reached when CheckLicense fails. That call has already rebuilt the enabled KNX
                // and MH lists before running the side checks.
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // CheckObjects signals success with the string "0"; the result is judged by firstError
            // being -1.
            errorMessage = CheckObjects(ref firstError);
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            error = ErrorCheckProject.SIGNAL;
            return false;
        }
        #endregion

        #region CONVERSIONS

        public override void UpdateConversionIndexes()
        {
            // Both sides recompute their conversion indices from the same filter and operation
            // lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }


        #endregion
        //**************************************
        //				FORM MANAGE 
        //**************************************
        #region INTERNAL FORM

        /// <summary>
        /// Initializes the specific project form.
        /// </summary>
        public override Form LoadInternalForm()
        {
            // The base form is cast to the HVAC form type; any other type makes the cast throw.
            frmInternalKNX_HVAC frmInternal = (frmInternalKNX_HVAC)GetInternalForm();
            // UpdateInfo carries the address settings. The four config events attached below each
            // rebuild every signal through InitializeUnitsConfig.
            frmInternal.UpdateInfo += this.UpdateInfoInternal;
            // TopLevel false lets the form be hosted inside another control, and Dock Fill sizes
            // it to that host.
            frmInternal.TopLevel = false;
            frmInternal.AutoScroll = true;
            frmInternal.Dock = DockStyle.Fill;
            frmInternal.SetVanesPosition(true);
            frmInternal.SetFanSpeedAutoEnabled(false);
            frmInternal.SetVanesPositionText(KnxVanePositionTextMode.VANEPOS_AUTOSWING);
            frmInternal.UpdateOpMode += UpdateOpMode;
            frmInternal.UpdateFanSpeed += UpdateFanSpeed;
            frmInternal.UpdateVanePos += UpdateVanePos;
            frmInternal.UpdateTempSensor += UpdateTempSensor;

            return frmInternal;
        }

        /// <summary>
        /// Initializes the specific project form.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMH frmExternal = (frmExternalMH)GetExternalForm();
            // Each form event is bound to the unit or config handler of the same name in this
            // class.
            frmExternal.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            frmExternal.AddRemoveUnit += AddRemoveUnit;
            frmExternal.AddRemoveAllOU += AddRemoveAllOU;
            frmExternal.ModifyUnit += ModifyUnit;
            frmExternal.UpdateGlobalParamConfig += UpdateGlobalParamConfig;
            frmExternal.InitializeUnits += InitializeUnits;
            frmExternal.UpdateConsumptionFunction += UpdateConsumptionFunction;
            frmExternal.StopUpdate += StopUpdate;
            // The form is given the internal protocol and told that consumption is available, and
            // SetSuperLinkEnabled receives false for both arguments.
            frmExternal.SetInternalProtocol(_internalProtocol);
            frmExternal.SetConsumptionEnabled(true);
            frmExternal.SetSuperLinkEnabled(false, false);
            
            frmExternal.TopLevel = false;
            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;
            frmExternal.Dock = DockStyle.Fill;

            return frmExternal;
        }
        #endregion


        /// <summary>
        /// Returns the first non-"0" message from the per-object checks. Only enabled objects are
        /// examined.
        /// </summary>
        private String CheckObjects(ref int firstError)
        {
            // Only enabled signals are checked, so a disabled object cannot fail the project.
            var filteredEnabledSignals = mInternal.KnxObjects.Where(x => x.Enabled).ToList();
            for (int i = 0; i < filteredEnabledSignals.Count; i++)
            {
                // firstError is passed by reference and may be set by the internal check;
                // CheckProject decides the outcome from it.
                var auxiliarError = mInternal.CheckProjectObjects(filteredEnabledSignals[i], ref firstError);
                // A result other than "0" stops the loop at the first failing object.
                if (auxiliarError != "0")
                {
                    return auxiliarError;
                }
            }
            return "0";
        }

        /// <summary>
        /// Realize the license check.
        /// </summary>
        /// <param name="errorMessage"> Message of the error found, if any.</param>
        /// <returns> Bool if the license is correct or not.</returns>
        public bool CheckLicense(out String errorMessage)
        {
            // The enabled lists are rebuilt here, so the side licence checks run against the
            // current enabled signals.
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledMhiObjects = new List<MhObject>();
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled)
                {
                    var myKnxObject = new KnxComObject(mInternal.KnxObjects[i]);
                    myKnxObject.ExternalID = (short)mInternal.EnabledKnxObjects.Count;
                    mInternal.EnabledKnxObjects.Add(myKnxObject);
                    // Unlike PreXBLActions, the MH entries are added as stored, without the copy
                    // constructor or a new ExternalID.
                    mExternal.EnabledMhiObjects.Add(mExternal.MhiObjects[i]);
                }
            }
            // On a failed check the method returns early, so the temporary lists are left
            // populated.
            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            // On success both lists are emptied, so they hold nothing until PreXBLActions rebuilds
            // them.
            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledMhiObjects.Clear();
            errorMessage = "";
            return true;
        }

        #region PROTOCOLS
        /// <summary>
        /// Lines starting with "0" belong to the internal side; all others go to the external side.
        /// On a parse error, id and value are set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // The side is chosen by the first character alone, and each side parses the rest
                // of the line.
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
                SessionLog.WriteError("Error Parsing console COV. Error: " + e.Message);
                // Both are set to -1, so no partly parsed result is left behind.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Create the line for the protocol to update a signal
        /// </summary>
        /// <param name="value">Value to update</param>
        /// <param name="rowIndex">Index of the array to update the signal</param>
        /// <param name="columnIndex">Column of the array to update the signal</param>
        /// <param name="priority">That priority to update the signal</param>
        /// <returns>String with the line containing the update</returns>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string updateValueString = ""; // Empty string to construct the line
            try
            {
                // Column 1 is the internal protocol; any other column is treated as external.
                if (columnIndex == 1)
                {        // Column internal protocol
                    // Only the internal side receives the row index; the external side works from
                    // the config ID alone.
                    updateValueString = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);  // Call method of the internal
                }
                else
                {    // Column external protocol
                    updateValueString = mExternal.CreateExternalUpdateValueLine(value, cfgId); // Call method of the external
                }
                return updateValueString;     // Return the string with the line
            }
            catch (Exception e)
            {
                // Exceptions become an empty line after logging, so callers get "" instead of an
                // exception.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return ""; // Empty line
            }
        }

        /// <summary>
        /// Create the line for the protocol to query a signal
        /// </summary>
        /// <param name="columnIndex">Column of the array to update the signal</param>
        /// <param name="objConfigID">Configuration ID of the ask</param>
        /// <returns>String with the line containing the ask line</returns>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                String askValueString;
                if (columnIndex == 1)
                {                         // Column internal protocol
                    // Same column rule as CreateUpdateValueLine: column 1 is internal and every
                    // other column external.
                    askValueString = mInternal.CreateInternalAskValueLine(objConfigID);   // Call method of the internal
                }
                else
                {                                       // Column external protocol
                    askValueString = mExternal.CreateExternalAskValueLine(objConfigID);   // Call method of the external
                }

                return askValueString;        // Return the string with the line
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return ""; // Empty string
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Both lines are built for the same config ID, and the array is always internal
                // first, external second.
                var internalAsk = mInternal.CreateInternalAskValueLine(objConfigID);
                var externalAsk = mExternal.CreateExternalAskValueLine(objConfigID);
                return new[] { internalAsk, externalAsk };
                
            }
            catch (Exception e)
            {
                // On failure both entries are empty strings, which keeps the two-element shape.
                var auxArray = new[] {"", ""};
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return auxArray; // Empty string
            }
        }

        public override string GetExternalPrefix()
        {
            // Taken from the external side.
            return mExternal.GetPrefix();
        }

        #endregion

        #region IMPORT/EXPORT
        /// <summary>
        /// Each Excel row yields one KNX and one MH object. These are merged into the current
        /// signals by RestoreUserConfig, so rows that match no existing signal are ignored.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Set before the try, so the out parameter is assigned on every path.
            firstError = -1;
            try
            {
                List<KnxComObject> userKNXObjects = new List<KnxComObject>();
                List<MhObject> userMHObjects = new List<MhObject>();
                for (int i = 0; i < excelRows.Count; i++)
                {
                    // The internal side reads its columns from 0 and the external side from the
                    // internal column count, the same offset the grid uses.
                    userKNXObjects.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.KnxObjects.Count, false));
                    userMHObjects.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.MhiObjects.Count));
                }
                RestoreUserConfig(userKNXObjects, userMHObjects);
                // The grid is refreshed right after the merge.
                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception e)
            {
                // Any failure returns false, but the merge may already have updated some signals
                // by then.
                SessionLog.WriteError("PopulateProjectFromDataGridView", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Severity is compared by enum order: a worse external or conversion status replaces the
        /// internal one.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation auxStatus;
            var auxInternalDataRow = new DataGridViewRow();
            // Internal cells are cloned into their own row and made editable, so the internal
            // check works on a copy of the passed row.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell auxCell = (DataGridViewCell)row.Cells[i].Clone();
                auxCell.Value = row.Cells[i].Value;
                auxInternalDataRow.Cells.Add(auxCell);
                auxCell.ReadOnly = false;
            }
            auxStatus = mInternal.CheckThisExcelRow(auxInternalDataRow, out errorMessage);
            // The external and conversion checks run only when the internal status is not ERROR.
            if (auxStatus != RowValidation.ERROR)
            {
                var auxExternalDataRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < (mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count); i++)
                {
                    DataGridViewCell auxCell = (DataGridViewCell)row.Cells[i].Clone();
                    auxCell.Value = row.Cells[i].Value;
                    auxExternalDataRow.Cells.Add(auxCell);
                    auxCell.ReadOnly = false;
                }
                // The two cells after the external columns are appended to the external row too,
                // so the external check sees them.
                DataGridViewCell dummyRowCell;
                dummyRowCell = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                dummyRowCell.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                auxExternalDataRow.Cells.Add(dummyRowCell);
                dummyRowCell.ReadOnly = false;
                dummyRowCell = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                dummyRowCell.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                auxExternalDataRow.Cells.Add(dummyRowCell);
                dummyRowCell.ReadOnly = false;
                string auxErrorMessage;
                RowValidation auxExternalStatus = mExternal.CheckThisExcelRow(auxExternalDataRow, out auxErrorMessage);
                if (auxExternalStatus > auxStatus)
                {
                    errorMessage = auxErrorMessage;
                    return auxExternalStatus;
                }
                // The conversion check is given the whole row.
                RowValidation auxConversionStatus = CheckConversionRowIntegrity(row, null);
                // A conversion status worse than the external one is returned. Otherwise the
                // internal status and message are returned.
                if (auxConversionStatus > auxExternalStatus) return auxConversionStatus;
            }

            return auxStatus;
        }


        #endregion


        /// <summary>
        /// Realize actions in the specific internal form if something is changed. 
        /// Ex: The buttons in a IP form have to know if it´s DHCP or not to be
        /// enabled or disabled. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // The control's Name selects the setting; controls with other names change nothing.
            Control actualControl = (Control)sender;
            bool dataChanged = false;
            switch (actualControl.Name)
            {
                case "tb_physicalAddress":
                    {
                        // The text is converted to the numeric address before comparing, so only a
                        // different numeric value counts as a change.
                        int auxAddressInt = JalvirixKnx.ConvertStringToPhysicalKNXAddress(actualControl.Text);
                        if (mInternal.PhysicalAddress != auxAddressInt)
                        {
                            dataChanged = true;
                        }
                        mInternal.PhysicalAddress = auxAddressInt;
                        break;
                    }
                case "cb_useExtAddresses":
                    {
                        CheckBox auxAddress = (CheckBox)actualControl;
                        if (mInternal.UseExtendedAddresses != auxAddress.Checked)
                        {
                            dataChanged = true;
                        }
                        // Assigned even when unchanged; only the save notice depends on the
                        // comparison.
                        mInternal.UseExtendedAddresses = auxAddress.Checked;
                        break;
                    }
            }
            // The save notice carries the original control and args, and is raised only on a real
            // change.
            if (dataChanged)
            {
                UpdateNeedSave(sender, e);
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            // Forwards the form's stop request with an empty sender.
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Args holds the unit index, an indoor flag, and the update-grid and update-save flags, in
        /// that order. An identical unit only triggers refreshes.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            var auxArgs = (MyEventArgs)e; //Return index, isIndoorUnit, mustUpdateSignalsTab mustUpdateNeedSave
            // The stored unit is a new instance built from the sender, not the sender itself.
            var newUnit = new MhUnit((MhUnit)sender);
            var n = (int)auxArgs.Args[0];
            var isIndoor = (bool)auxArgs.Args[1];
            var mustUpdateSignalsTab = (bool)auxArgs.Args[2];
            var mustUpdateNeedSave = (bool)auxArgs.Args[3];
            // Read before the list entry is replaced, because the create decision below compares
            // the old and new enabled states.
            var oldUnitEnabled = isIndoor ? mExternal.IndoorUnitList[n].Enabled : mExternal.OutdoorUnitList[n].Enabled;
            var newUnitEnabled = newUnit.Enabled;

            // Unchanged unit: a refresh is raised only when both flags are set.
            if (JalvirixMH.MHUnitsEqual(newUnit, isIndoor ? mExternal.IndoorUnitList[n] : mExternal.OutdoorUnitList[n]))
            {
                if (mustUpdateSignalsTab && mustUpdateNeedSave)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }
            if (isIndoor)
            {
                // The new unit replaces the stored one before its signals are touched, so the
                // signal builders read the new settings.
                mExternal.IndoorUnitList[n] = newUnit;
                // Disabling a unit removes its signals. Signals are created only on a
                // false-to-true transition, so re-applying an enabled unit does not duplicate
                // them.
                if (!mExternal.IndoorUnitList[n].Enabled)
                {
                    DeleteUnitSignals(mExternal.IndoorUnitList[n], true);
                }
                else if(newUnitEnabled && !oldUnitEnabled)
                {
                    CreateUnitSignals(mExternal.IndoorUnitList[n]);
                }
            }
            else
            {
                mExternal.OutdoorUnitList[n] = newUnit;
                // Outdoor units follow the same rule. On enabling, CreateOUSignals adds nothing
                // unless CommProtocol is SUPERLINK2.
                if (!mExternal.OutdoorUnitList[n].Enabled)
                {
                    DeleteUnitSignals(mExternal.OutdoorUnitList[n], false);
                }
                else if(newUnitEnabled && !oldUnitEnabled)
                {
                    CreateOUSignals(mExternal.OutdoorUnitList[n]);
                }
            }
            SetConversions();
            // On a real change both notices follow the signals-tab flag; the save flag is used
            // only in the unchanged case above.
            if (mustUpdateSignalsTab)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Args holds the index, an indoor flag and a save flag. For an enabled unit, its signals
        /// are deleted and regenerated so that they follow the changed unit.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            var auxArgs = (MyEventArgs)e; //Return index, isIndoorUnit, mustUpdateNeedSave
            var newUnit = new MhUnit((MhUnit)sender);
            var n = (int)auxArgs.Args[0];
            var isIndoor = (bool)auxArgs.Args[1];
            var mustUpdateNeedSave = (bool)auxArgs.Args[2];
            if (isIndoor)
            {
                // An unchanged unit returns at once without any refresh.
                if (JalvirixMH.MHUnitsEqual(newUnit, mExternal.IndoorUnitList[n])) return;
                mExternal.IndoorUnitList[n] = newUnit;
                // A disabled unit is stored, but its existing signals are left as they are.
                if (!newUnit.Enabled) return;
                // Deleting before recreating keeps one block per unit, and CreateUnitSignals
                // inserts that block after lower-indexed units.
                DeleteUnitSignals(mExternal.IndoorUnitList[n], true);
                CreateUnitSignals(mExternal.IndoorUnitList[n]);
            }
            else
            {
                if (JalvirixMH.MHUnitsEqual(newUnit, mExternal.OutdoorUnitList[n])) return;
                mExternal.OutdoorUnitList[n] = newUnit;
                if (!newUnit.Enabled) return;
                DeleteUnitSignals(mExternal.OutdoorUnitList[n], false);
                CreateOUSignals(mExternal.OutdoorUnitList[n]);
            }
            SetConversions();
            // Here both the grid refresh and the save notice depend on the save flag.
            if (mustUpdateNeedSave)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }
        /// <summary>
        /// The order matters. The new global config is applied first, the current signals are
        /// backed up, both unit lists are rebuilt under the new config, broadcast signals are
        /// recreated, and only then are the user edits restored.
        /// </summary>
        private void UpdateGlobalParamConfig(object sender, EventArgs e)
        {
            // A copy of the sender is stored, so the form's object is not shared with the project.
            mExternal.GlobalConfig = new MhiGlobalConfig((MhiGlobalConfig)sender);
            // ToList makes a shallow copy of the list, so the backup survives the Clear and
            // rebuild below.
            var bkpSignals = mInternal.KnxObjects.ToList();
            var bkpExtSignals = mExternal.MhiObjects.ToList();
            // The current lists are passed in. InitializeUnits copies each unit into a new list,
            // then deletes and recreates that side's signals under the new config.
            InitializeUnits(mExternal.IndoorUnitList, new MyEventArgs(true));
            InitializeUnits(mExternal.OutdoorUnitList, new MyEventArgs(false));
            // Broadcast signals are rebuilt last and inserted at ConfigID 0, which shifts the unit
            // blocks up by the broadcast count.
            InitializeBroadcastSignals();
            // The match uses IU, OU and signal indices, so backed-up edits land on the rebuilt
            // signals whatever their new ConfigIDs.
            RestoreUserConfig(bkpSignals, bkpExtSignals);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The rebuild only happens when the enabled flag, the signal mode or the units change,
        /// since those decide which consumption signals exist and their DPT. Other consumption
        /// changes just replace the stored config.
        /// </summary>
        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            var newConsumption = (ConsumptionFunction)sender;
            var restore = mExternal.ConsumptionFunc.Enabled == newConsumption.Enabled && mExternal.ConsumptionFunc.SignalMode == newConsumption.SignalMode
                && mExternal.ConsumptionFunc.Units == newConsumption.Units;
            mExternal.ConsumptionFunc = new ConsumptionFunction((ConsumptionFunction)sender);
            // InitializeUnitsConfig regenerates every signal. Stored user addresses, flags and
            // active state still come back through AddressesStorer, which CreateKNXMHObject
            // consults.
            if (!restore) { InitializeUnitsConfig(); }
            UpdateNeedSave("", e);
        }

        private void InitializeBroadcastSignals()
        {
            // The delete must come first, because CreateBroadcastSignals does nothing while any
            // broadcast signal exists.
            DeleteBroadcastSignals();
            CreateBroadcastSignals();
            // Both notices are raised with an empty sender and fresh args.
            UpdateNeedSave("", new EventArgs());
            UpdateSignalsGridView("", new EventArgs());
        }

        /// <summary>
        /// Deletes in descending ConfigID order. DeleteObject renumbers the IDs after each removal,
        /// so deleting from the top keeps the remaining IDs valid.
        /// </summary>
        private void DeleteBroadcastSignals()
        {
            // Broadcast means both the IU and the OU index are -1.
            var broadcastSignals = mExternal.MhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex == -1).ToList();
            foreach (var obj in broadcastSignals.OrderByDescending(x => x.ConfigID).ToList())
            {
                // The ConfigID is used as the list index, which holds while position equals
                // ConfigID.
                DeleteObject(obj.ConfigID);
            }
        }

        private void InitializeAndRestore()
        {
            // Backups are taken before the rebuild, so the restore can copy user edits back onto
            // the new broadcast signals.
            var bkpSignals = mInternal.KnxObjects.ToList();
            var bkpExtSignals = mExternal.MhiObjects.ToList();
            InitializeBroadcastSignals();
            RestoreUserConfig(bkpSignals, bkpExtSignals);
        }

        /// <summary>
        /// The sender is the new unit list and Args[0] tells whether it is the indoor list. The
        /// unit list is copied field by field, its existing signals are removed highest-first, and
        /// signals are then regenerated for every enabled unit.
        /// </summary>
        private void InitializeUnits(object sender, MyEventArgs e)
        {
            // The sender must be a List<MhUnit>, and Args[0] says which side it belongs to.
            var auxUnits = (List < MhUnit > )sender; //IndoorUnits -- OutdoorUnits
            bool isIndoor = (bool)e.Args[0];
            if (isIndoor)
            {
                // A fresh list replaces the old one, so the stored units become exactly those in
                // the sender.
                mExternal.IndoorUnitList = new List<MhUnit>();
                foreach (var i in auxUnits)
                {
                    // Indoor copies include MeterIndex as well as the common fields.
                    mExternal.IndoorUnitList.Add(new MhUnit
                    {
                        Description = i.Description,
                        Enabled = i.Enabled,
                        Index = i.Index,
                        IndoorUnitAddress = i.IndoorUnitAddress,
                        OutdoorUnitAddress = i.OutdoorUnitAddress,
                        IsIndoor = i.IsIndoor,
                        MeterIndex = i.MeterIndex
                    });
                }
            }
            else
            {
                mExternal.OutdoorUnitList = new List<MhUnit>();
                foreach (var i in auxUnits)
                {
                    mExternal.OutdoorUnitList.Add(new MhUnit
                    {
                        Description = i.Description,
                        Enabled = i.Enabled,
                        Index = i.Index,
                        IndoorUnitAddress = i.IndoorUnitAddress,
                        OutdoorUnitAddress = i.OutdoorUnitAddress,
                        IsIndoor = i.IsIndoor
                    });
                }
            }

            // The indoor filter matches signals with an IU and no OU, and the outdoor filter the
            // reverse. Broadcast signals are never selected.
            var auxList = isIndoor ? mExternal.MhiObjects.Where(x => x.IUIndex != -1 && x.OUIndex == -1).ToList() : mExternal.MhiObjects.Where(x => x.OUIndex != -1 && x.IUIndex == -1).ToList();
            foreach (var obj in auxList.OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
            // Indoor signals are recreated for every enabled unit; outdoor signals also need
            // MonitoringOU.
            if (isIndoor)
            {
                foreach (var n in mExternal.IndoorUnitList)
                {
                    if (n.Enabled)
                    {
                        CreateUnitSignals(n);
                    }
                }
            }
            else if (mExternal.GlobalConfig.MonitoringOU)
            {
                foreach (var n in mExternal.OutdoorUnitList)
                {
                    if (n.Enabled)
                    {
                        CreateOUSignals(n);
                    }
                }
            }
            SetConversions();
            // e is passed on as the args of both notices.
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }
        /// <summary>
        /// Stores the unit change without touching any signals.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            var auxArgs = (MyEventArgs)e; //Return index, isIndoorUnit, mustUpdateSignalsTab mustUpdateNeedSave
            var newUnit = new MhUnit((MhUnit)sender);
            var n = (int)auxArgs.Args[0];
            var isIndoor = (bool)auxArgs.Args[1];
            if (isIndoor)
            {
                // Equal units return without a save notice.
                if (JalvirixMH.MHUnitsEqual(newUnit, mExternal.IndoorUnitList[n])) return;
                mExternal.IndoorUnitList[n] = newUnit;
            }
            else
            {
                if (JalvirixMH.MHUnitsEqual(newUnit, mExternal.OutdoorUnitList[n])) return;
                mExternal.OutdoorUnitList[n] = newUnit;
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Matches on a single index field, and deletes highest ConfigID first so that renumbering
        /// does not shift the targets still to be deleted.
        /// </summary>
        private void DeleteUnitSignals(MhUnit unit, bool isIndoor)
        {
            var unitIndex = unit.Index;
            // An indoor unit matches on IUIndex only and an outdoor unit on OUIndex only.
            var filteredSignals = isIndoor ? mExternal.MhiObjects.Where(x => x.IUIndex == unitIndex).ToList() : mExternal.MhiObjects.Where(x => x.OUIndex == unitIndex).ToList();
            foreach (var signal in filteredSignals.OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(signal.ConfigID);
            }
        }

        /// <summary>
        /// The sender is the new monitoring flag. Only enabled outdoor units are affected in either
        /// direction.
        /// </summary>
        private void AddRemoveAllOU(object sender, EventArgs e)
        {
            // Stored before the branch, so later rebuilds through InitializeUnitsConfig or
            // InitializeUnits read the new value.
            mExternal.GlobalConfig.MonitoringOU = (bool)sender;
            if (mExternal.GlobalConfig.MonitoringOU)
            {
                var unitsToExplore = mExternal.OutdoorUnitList.Where(x => x.Enabled);
                foreach (var unit in unitsToExplore)
                {
                    // Each enabled unit's block is inserted after lower-indexed outdoor blocks.
                    CreateOUSignals(unit);
                }
            }
            else
            {
                var unitsToExplore = mExternal.OutdoorUnitList.Where(x => x.Enabled);
                foreach (var unit in unitsToExplore)
                {
                    // Turning monitoring off deletes the outdoor blocks of all enabled units.
                    DeleteUnitSignals(unit, false);
                }
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The order of steps matters. The insert point is computed first, the later IDs are then
        /// shifted up by the signal count, the new objects are created in the gap, and finally both
        /// lists are re-sorted by ConfigID so that list position equals ConfigID again.
        /// </summary>
        public void CreateUnitSignals(MhUnit unit)
        {
            // Read before the shift, while the list still reflects the current layout.
            int idToInsert = CalculteIdToInsert(unit.Index, true);
            
            // The count comes from the same four internal configs that CreateSignalsWithParams
            // uses below, so the reserved gap matches the objects it creates.
            int signalsToAdd = GetSignalsToAdd(unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig, mInternal.TempSensorConfig);
            // IncrementIdxConfig is called with idToInsert-1 and both sides get the same shift, so
            // the KNX and MH lists stay aligned index for index.
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            // Objects are created starting at idToInsert, inside the gap the shift just opened.
            CreateSignalsWithParams(unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig, mInternal.TempSensorConfig, idToInsert);
            // Many callers index KnxObjects and MhiObjects by ConfigID, so the sort restores the
            // position-equals-ID rule after the insert.
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            // For example, if the previous unit's last signal is ConfigID 150, this block starts
            // at 151 and the later IDs move up by signalsToAdd. After sorting, position i again
            // holds ConfigID i.
            mExternal.MhiObjects = mExternal.MhiObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the KNX side first, then the MH side, both starting from the same ConfigID. Each
        /// branch must create the same signals in the same order on both sides, so that entry i of
        /// each list describes the same signal.
        /// </summary>
        private void CreateSignalsWithParams(MhUnit unit, OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePosition, TempSensor knxTempSensor, int configID = -1)
        {
            // When no ID is given, objects are appended at the end of the list.
            var currConfigId = (configID == -1) ? mInternal.KnxObjects.Count : configID;
            //KNX CONFIG
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_STATUS, currConfigId++, true, true, 0, false, false);
            // After the config ID come isStatus, enabled, updateGA, isVirtual and isGeneral, then
            // an optional conversion ID. Several control objects pass one while their status
            // partners pass none.
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_ONOFF_C, currConfigId++, false, true, 0, false, false);
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_ONOFF_S, currConfigId++, true, true, 0, false, false);
            // The three DPT checks are separate ifs, so one OpmodeDpt value matches at most one of
            // them; GetSignalsToAdd uses the same three checks.
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_OPMODE_HVAC_C, currConfigId++, false, true, 0, false, false, 0);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_OPMODE_HVAC_S, currConfigId++, true, true, 0, false, false);
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_OPMODE_C, currConfigId++, false, true, 0, false, false, 1);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_OPMODE_S, currConfigId++, true, true, 0, false, false);
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_OPMODE_LEG_C, currConfigId++, false, true, 0, false, false, 2);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_OPMODE_LEG_S, currConfigId++, true, true, 0, false, false);
            }
            // The cool/heat pair is independent of the base DPT choice and is added on top of it.
            if (opMode.Dpt1100Enabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_MODE_COOL_HEAT_C, currConfigId++, false, true, 0, false, false, 5);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_MODE_COOL_HEAT_S, currConfigId++, true, true, 0, false, false);
            }
            // Bit objects come as five control/status pairs when both options are on, or as five
            // of one kind otherwise. This matches the 10 or 5 counted in GetSignalsToAdd.
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_AUTO_MODE_C, currConfigId++, false, true, 0, false, false, 12);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_AUTO_MODE_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_HEAT_MODE_C, currConfigId++, false, true, 0, false, false, 10);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_HEAT_MODE_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_COOL_MODE_C, currConfigId++, false, true, 0, false, false, 9);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_COOL_MODE_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_MODE_C, currConfigId++, false, true, 0, false, false, 11);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_MODE_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_DRY_MODE_C, currConfigId++, false, true, 0, false, false, 13);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_DRY_MODE_S, currConfigId++, true, true, 0, false, false);
            }
            else if (opMode.BitControlEnabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_AUTO_MODE_C, currConfigId++, false, true, 0, false, false, 12);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_HEAT_MODE_C, currConfigId++, false, true, 0, false, false, 10);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_COOL_MODE_C, currConfigId++, false, true, 0, false, false, 9);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_MODE_C, currConfigId++, false, true, 0, false, false, 11);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_DRY_MODE_C, currConfigId++, false, true, 0, false, false, 13);
            }
            else if (opMode.BitStatusEnabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_AUTO_MODE_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_HEAT_MODE_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_COOL_MODE_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_MODE_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_DRY_MODE_S, currConfigId++, true, true, 0, false, false);
            }
            // The setpoint pair is always created.
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_TEMP_SP_C, currConfigId++, false, true, 0, false, false);
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_TEMP_SP_S, currConfigId++, true, true, 0, false, false);

            // One pair for enumerated or scaling fan speed, using separate checks as for the
            // operating mode.
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_ENUM_C, currConfigId++, false, true, 0, false, false, 3);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_ENUM_S, currConfigId++, true, true, 0, false, false);
            }
            if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_SCAL_C, currConfigId++, false, true, 0, false, false, 6);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_SCAL_S, currConfigId++, true, true, 0, false, false);
            }
            // Four fan-speed bits, paired when both bit options are on.
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_LOW_C, currConfigId++, false, true, 0, false, false, 9);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_LOW_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_MED_C, currConfigId++, false, true, 0, false, false, 10);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_MED_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_HIGH_C, currConfigId++, false, true, 0, false, false, 11);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_HIGH_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_POWER_C, currConfigId++, false, true, 0, false, false, 12);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_POWER_S, currConfigId++, true, true, 0, false, false);
            }
            else if (fanSpeed.BitControlEnabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_LOW_C, currConfigId++, false, true, 0, false, false, 9);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_MED_C, currConfigId++, false, true, 0, false, false, 10);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_HIGH_C, currConfigId++, false, true, 0, false, false, 11);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_POWER_C, currConfigId++, false, true, 0, false, false, 12);
            }
            else if (fanSpeed.BitStatusEnabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_LOW_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_MED_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_HIGH_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FAN_POWER_S, currConfigId++, true, true, 0, false, false);
            }

            // Here the DPT checks are if/else if, so at most one vane pair is added.
            if (vanePosition.DptValue == DptVanePosition.DPT_VALUE1)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS_ENUM_C, currConfigId++, false, true, 0, false, false, 8);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS_ENUM_S, currConfigId++, true, true, 0, false, false);
            }
            else if (vanePosition.DptValue == DptVanePosition.DPT_SCALING)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS_SCAL_C, currConfigId++, false, true, 0, false, false, 14);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS_SCAL_S, currConfigId++, true, true, 0, false, false);
            }
            if (vanePosition.BitControlEnabled && vanePosition.BitStatusEnabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS1_C, currConfigId++, false, true, 0, false, false, 10);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS1_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS2_C, currConfigId++, false, true, 0, false, false, 11);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS2_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS3_C, currConfigId++, false, true, 0, false, false, 12);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS3_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS4_C, currConfigId++, false, true, 0, false, false, 13);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS4_S, currConfigId++, true, true, 0, false, false);
            }
            else if(vanePosition.BitControlEnabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS1_C, currConfigId++, false, true, 0, false, false, 10);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS2_C, currConfigId++, false, true, 0, false, false, 11);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS3_C, currConfigId++, false, true, 0, false, false, 12);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS4_C, currConfigId++, false, true, 0, false, false, 13);
            }
            else if (vanePosition.BitStatusEnabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS1_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS2_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS3_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS4_S, currConfigId++, true, true, 0, false, false);
            }

            // The swing pair is added after any vane bits.
            if (vanePosition.AutoEnabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS_SWING_C, currConfigId++, false, true, 0, false, false, 9);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_VANE_POS_SWING_S, currConfigId++, true, true, 0, false, false);
            }
            // The unit's ambient reading is always created; the KNX ambient control is created
            // only with the sensor enabled.
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_AC_AMB_TEMP, currConfigId++, true, true, 0, false, false);
            if (knxTempSensor.Enabled)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_KNX_AMB_TEMP, currConfigId++, false, true, 0, false, false);
            }
            // These tail objects are created for every indoor unit.
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FILTER_SIGN_S, currConfigId++, true, true, 0, false, false);
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_FILTER_RESET_C, currConfigId++, false, true, 0, false, false);
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_UNIT_ERROR_S, currConfigId++, true, true, 0, false, false);
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_COMPRESSOR_S, currConfigId++, true, true, 0, false, false);
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_LOCK_C, currConfigId++, false, true, 0, false, false, 4);
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_LOCK_S, currConfigId++, true, true, 0, false, false);

            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_RC_ERROR_RESET_C, currConfigId++, false, true, 0, false, false);
            CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_THERMO_ONOFF_S, currConfigId++, true, true, 0, false, false);
            // Six objects exist only under SUPERLINK2. The last two heat-exchange entries pass
            // enabled false, so they start inactive unless AddressesStorer holds a stored state
            // for them.
            if (mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_EXP_VALVE_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_DECISION_FREQ_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_DEMAND_FREQ_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S, currConfigId++, true, true, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S, currConfigId++, true, false, 0, false, false);
                CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S, currConfigId++, true, false, 0, false, false);

                if (mExternal.ConsumptionFunc.Enabled)
                {
                    // The unitsCode 16 selects the conversion at operation index 16 for kWh. A
                    // value of -1 means no conversion.
                    var unitsCode = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 16 : -1;
                    // ON_MODE adds three objects; COOL_HEAT_MODES adds a heat triple, then a cool
                    // triple.
                    if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ON_MODE)
                    {
                        CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_CONSUM_YESTERDAY, currConfigId++, true, true, 0, false, false, unitsCode);
                        CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_CONSUM_TODAY, currConfigId++, true, true, 0, false, false, unitsCode);
                        CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_CONSUM_TOTAL, currConfigId++, true, true, 0, false, false, unitsCode);
                    }
                    else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                    {
                        CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_CONSUM_YESTERDAY_HEAT, currConfigId++, true, true, 0, false, false, unitsCode);
                        CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_CONSUM_TODAY_HEAT, currConfigId++, true, true, 0, false, false, unitsCode);
                        CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_CONSUM_TOTAL_HEAT, currConfigId++, true, true, 0, false, false, unitsCode);
                        CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_CONSUM_YESTERDAY_COOL, currConfigId++, true, true, 0, false, false, unitsCode);
                        CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_CONSUM_TODAY_COOL, currConfigId++, true, true, 0, false, false, unitsCode);
                        CreateKNXMHObject(unit.Index, JalvirixMH.NO_OU, SIG_KNX_MH_IU_CONSUM_TOTAL_COOL, currConfigId++, true, true, 0, false, false, unitsCode);
                    }
                }
            }

            // The MH side restarts at the same first ConfigID so that its objects pair up
            // one-to-one with the KNX objects just created.
            currConfigId = (configID == -1) ? mExternal.MhiObjects.Count : configID;
            //EXTERNAL CONFIG
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, true, true, true, 0, SIG_KNX_MH_IU_STATUS);
            // MH calls take the config ID twice, then the IU and OU index, three flags, a value,
            // the specific signal index and optional trailing arguments. Their order must mirror
            // the KNX calls above exactly.
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 1, SIG_KNX_MH_IU_ONOFF_C);
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 2, SIG_KNX_MH_IU_ONOFF_S);
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_OPMODE_HVAC_C);
                // The conversion moves sides. The KNX control carried 0, while here the MH control
                // carries none and the MH status carries 0 followed by true.
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_OPMODE_HVAC_S, 0, true);
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_OPMODE_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_OPMODE_S, 1, true);
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_OPMODE_LEG_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_OPMODE_LEG_S, 2, true);
            }
            if (opMode.Dpt1100Enabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_MODE_COOL_HEAT_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_MODE_COOL_HEAT_S, 5, true);
            }
            // Same branch structure and order as the KNX bit-mode block, so the entries line up
            // pair by pair.
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_AUTO_MODE_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_AUTO_MODE_S, 12, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_HEAT_MODE_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_HEAT_MODE_S, 10, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_COOL_MODE_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_COOL_MODE_S, 9, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_FAN_MODE_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_FAN_MODE_S, 11, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_DRY_MODE_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_DRY_MODE_S, 13, true);
            }
            else if (opMode.BitControlEnabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_AUTO_MODE_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_HEAT_MODE_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_COOL_MODE_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_FAN_MODE_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 3, SIG_KNX_MH_IU_DRY_MODE_C);
            }
            else if (opMode.BitStatusEnabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_AUTO_MODE_S, 12, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_HEAT_MODE_S, 10, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_COOL_MODE_S, 9, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_FAN_MODE_S, 11, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 4, SIG_KNX_MH_IU_DRY_MODE_S, 13, true);
            }

            // Setpoint pair, always created, as on the KNX side.
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 5, SIG_KNX_MH_IU_TEMP_SP_C);
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 6, SIG_KNX_MH_IU_TEMP_SP_S);

            // Same fan-speed branches as on the KNX side.
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 7, SIG_KNX_MH_IU_FAN_ENUM_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 8, SIG_KNX_MH_IU_FAN_ENUM_S, 3, true);
            }
            if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 7, SIG_KNX_MH_IU_FAN_SCAL_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 8, SIG_KNX_MH_IU_FAN_SCAL_S, 7, true);
            }
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 7, SIG_KNX_MH_IU_FAN_LOW_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 8, SIG_KNX_MH_IU_FAN_LOW_S, 9, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 7, SIG_KNX_MH_IU_FAN_MED_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 8, SIG_KNX_MH_IU_FAN_MED_S, 10, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 7, SIG_KNX_MH_IU_FAN_HIGH_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 8, SIG_KNX_MH_IU_FAN_HIGH_S, 11, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 7, SIG_KNX_MH_IU_FAN_POWER_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 8, SIG_KNX_MH_IU_FAN_POWER_S, 12, true);
            }
            else if (fanSpeed.BitControlEnabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 7, SIG_KNX_MH_IU_FAN_LOW_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 7, SIG_KNX_MH_IU_FAN_MED_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 7, SIG_KNX_MH_IU_FAN_HIGH_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 7, SIG_KNX_MH_IU_FAN_POWER_C);
            }
            else if (fanSpeed.BitStatusEnabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 8, SIG_KNX_MH_IU_FAN_LOW_S, 9, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 8, SIG_KNX_MH_IU_FAN_MED_S, 10, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 8, SIG_KNX_MH_IU_FAN_HIGH_S, 11, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 8, SIG_KNX_MH_IU_FAN_POWER_S, 12, true);
            }

            // Same if/else if vane choice as on the KNX side.
            if (vanePosition.DptValue == DptVanePosition.DPT_VALUE1)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 11, SIG_KNX_MH_IU_VANE_POS_ENUM_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 12, SIG_KNX_MH_IU_VANE_POS_ENUM_S, 8, true); 
            }
            else if (vanePosition.DptValue == DptVanePosition.DPT_SCALING)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 11, SIG_KNX_MH_IU_VANE_POS_SCAL_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 12, SIG_KNX_MH_IU_VANE_POS_SCAL_S, 15, true);
            }
            if (vanePosition.BitControlEnabled && vanePosition.BitStatusEnabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 11, SIG_KNX_MH_IU_VANE_POS1_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 12, SIG_KNX_MH_IU_VANE_POS1_S, 10, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 11, SIG_KNX_MH_IU_VANE_POS2_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 12, SIG_KNX_MH_IU_VANE_POS2_S, 11, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 11, SIG_KNX_MH_IU_VANE_POS3_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 12, SIG_KNX_MH_IU_VANE_POS3_S, 12, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 11, SIG_KNX_MH_IU_VANE_POS4_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 12, SIG_KNX_MH_IU_VANE_POS4_S, 13, true);
            }
            else if (vanePosition.BitControlEnabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 11, SIG_KNX_MH_IU_VANE_POS1_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 11, SIG_KNX_MH_IU_VANE_POS2_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 11, SIG_KNX_MH_IU_VANE_POS3_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 11, SIG_KNX_MH_IU_VANE_POS4_C);
            }
            else if (vanePosition.BitStatusEnabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 12, SIG_KNX_MH_IU_VANE_POS1_S, 10, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 12, SIG_KNX_MH_IU_VANE_POS2_S, 11, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 12, SIG_KNX_MH_IU_VANE_POS3_S, 12, true);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 12, SIG_KNX_MH_IU_VANE_POS4_S, 13, true);
            }

            if (vanePosition.AutoEnabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 11, SIG_KNX_MH_IU_VANE_POS_SWING_C);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 12, SIG_KNX_MH_IU_VANE_POS_SWING_S, 9, true);
            }
            // Ambient and optional KNX sensor objects, in the KNX order.
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 13, SIG_KNX_MH_IU_AC_AMB_TEMP);
            if (knxTempSensor.Enabled)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 26, SIG_KNX_MH_IU_KNX_AMB_TEMP);
            }
            // Tail objects in the same order as the KNX tail.
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 14, SIG_KNX_MH_IU_FILTER_SIGN_S);
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 17, SIG_KNX_MH_IU_FILTER_RESET_C);
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 15, SIG_KNX_MH_IU_UNIT_ERROR_S);
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 16, SIG_KNX_MH_IU_COMPRESSOR_S);
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 9, SIG_KNX_MH_IU_LOCK_C);
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 10, SIG_KNX_MH_IU_LOCK_S, 4, true);

            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, false, 18, SIG_KNX_MH_IU_RC_ERROR_RESET_C);
            mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 25, SIG_KNX_MH_IU_THERMO_ONOFF_S);
            // Same SUPERLINK2 condition as on the KNX side, so both sides create these six objects
            // and the consumption objects inside.
            if (mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 19, SIG_KNX_MH_IU_EXP_VALVE_S);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 20, SIG_KNX_MH_IU_DECISION_FREQ_S);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 21, SIG_KNX_MH_IU_DEMAND_FREQ_S);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 22, SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 23, SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, true, true, true, 24, SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S);
                if (mExternal.ConsumptionFunc.Enabled)
                {
                    // Recomputed with the same rule as on the KNX side.
                    var unitsCode = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 16 : -1;
                    if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ON_MODE)
                    {
                        // The values before the specific index run 35 to 33 here and 29 to 27,
                        // then 32 to 30, below. Pairing with the KNX objects still follows
                        // creation order, which is yesterday, today, total on both sides.
                        mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 35, SIG_KNX_MH_IU_CONSUM_YESTERDAY, unitsCode, true);
                        mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 34, SIG_KNX_MH_IU_CONSUM_TODAY, unitsCode, true);
                        mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 33, SIG_KNX_MH_IU_CONSUM_TOTAL, unitsCode, true);
                    }
                    else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                    {
                        mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 29, SIG_KNX_MH_IU_CONSUM_YESTERDAY_HEAT, unitsCode, true);
                        mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 28, SIG_KNX_MH_IU_CONSUM_TODAY_HEAT, unitsCode, true);
                        mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 27, SIG_KNX_MH_IU_CONSUM_TOTAL_HEAT, unitsCode, true);
                        mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 32, SIG_KNX_MH_IU_CONSUM_YESTERDAY_COOL, unitsCode, true);
                        mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 31, SIG_KNX_MH_IU_CONSUM_TODAY_COOL, unitsCode, true);
                        mExternal.CreateMhiObject(currConfigId, currConfigId++, unit.Index, JalvirixMH.NO_OU, false, true, true, 30, SIG_KNX_MH_IU_CONSUM_TOTAL_COOL, unitsCode, true);
                    }
                }
            }
        }


        private void SetConversions()
        {
        }
        
        /// <summary>
        /// Sets a single operation on every MH object of the given signal scope (status objects
        /// only, marked inverted) and on the KNX object with the same ConfigID (not inverted).
        /// </summary>
        private void SetObjectConversion(int signalSpecIndex, short conversionIndex,
            HvacSignalType signalType, bool setInternal = true, bool setExternal = true)
        {
            // The GLOBAL, IU and OU scopes are told apart by which index equals NO_OU or NO_IU.
            List<MhObject> auxList;
            switch (signalType)
            {
                case HvacSignalType.GLOBAL:
                    auxList = mExternal.MhiObjects.Where(x => x.SignalSpecIndex == signalSpecIndex &&
                        x.OUIndex == JalvirixMH.NO_OU && x.IUIndex == JalvirixMH.NO_IU).ToList();
                    break;
                case HvacSignalType.IU:
                    auxList = mExternal.MhiObjects.Where(x => x.SignalSpecIndex == signalSpecIndex &&
                        x.OUIndex == JalvirixMH.NO_OU && x.IUIndex != JalvirixMH.NO_IU).ToList();
                    break;
                case HvacSignalType.OU:
                    auxList = mExternal.MhiObjects.Where(x => x.SignalSpecIndex == signalSpecIndex &&
                            x.OUIndex != JalvirixMH.NO_OU && x.IUIndex == JalvirixMH.NO_IU).ToList();
                    break;
                default:
                    // An unknown scope gives an empty list, so nothing changes.
                    auxList = new List<MhObject>();
                    break;
            }
            foreach (var mhObject in auxList)
            {
                // & evaluates both operands; for bools the result equals that of &&.
                if (mhObject.IsStatus & setExternal)
                {
                    // Clear then Add leaves exactly one operation on the object.
                    mhObject.OperationIDs.Clear();
                    mhObject.OperationIDs.Add(new ConversionId
                    {
                        ConversionIndex = conversionIndex,
                        IsInverted = true
                    });
                }
                // The KNX partner is found by ConfigID, the key that pairs the two sides.
                var knxComObject = mInternal.KnxObjects.Find(x => x.ConfigID == mhObject.ConfigID);
                // The null check covers an MH object with no KNX partner of the same ConfigID.
                if ((knxComObject != null) & setInternal)
                {
                    {
                        knxComObject.OperationIDs.Clear();
                        knxComObject.OperationIDs.Add(new ConversionId
                        {
                            ConversionIndex = conversionIndex,
                            IsInverted = false
                        });
                    }
                }
            }
        }

        /// <summary>
        /// The address, flags and active state come from AddressesStorer when a stored entry exists
        /// for this IU/OU/signal; otherwise the defaults are used.
        /// </summary>
        private void CreateKNXMHObject(int iuIndex, int ouIndex, int idxSignal, int idxCfg, bool isStatus, bool enabled, int updateGA,
            bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // Every lookup below uses the same IU, OU and signal key with NO_PORT, so all stored
            // parts of one signal are read together.
            bool active = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, iuIndex, ouIndex, JalvirixMH.NO_PORT);
            // DPT and allowed values depend on the current temperature unit, so existing objects
            // pick up a change of that setting only when signals are rebuilt.
            var dpt = GetDPTString(iuIndex, ouIndex, idxSignal, mExternal.GlobalConfig.MhTemperatureUnits);
            var description = GetSignalName(iuIndex,ouIndex, idxSignal);
            var sendingGA = GetSendingGAFromMHUnit(iuIndex, idxSignal, ouIndex);
            // The empty string is the default when nothing is stored.
            var auxAddressExtra = AddressesStorer.GetAddressExtraFromUnit("", idxSignal, iuIndex, ouIndex, JalvirixMH.NO_PORT, true);
            var allowedValues = GetAllowedValues(iuIndex, ouIndex, idxSignal, mExternal.GlobalConfig.MhTemperatureUnits);
            bool u, t, ri, w, r;
            // Flags come from the store when present; otherwise they are derived from isStatus.
            SetFlagsFromMHUnit(isStatus, iuIndex, idxSignal, ouIndex, out u, out t, out ri, out w, out r);
            mInternal.CreateKNXObject(idxCfg, idxCfg, dpt, description, u, t, ri, w, r,
                active, 3, 0, updateGA, sendingGA, auxAddressExtra, true,
                isVirtual, isGeneral, allowedValues, conversionID, conversionInverted);
        }

        private string GetSendingGAFromMHUnit(int iuIndex, int signalIdx, int ouIndex = JalvirixMH.NO_OU)
        {
            // A stored address wins; otherwise the computed default is used. This method takes the
            // signal before the OU, while GetDefaultGAValue takes the OU before the signal.
            if (AddressesStorer.Contains(signalIdx, iuIndex, ouIndex, JalvirixMH.NO_PORT, true))
            {
                return AddressesStorer.GetAddress(signalIdx, iuIndex, ouIndex, JalvirixMH.NO_PORT);
            }
            else
            {
                return GetDefaultGAValue(iuIndex, ouIndex, signalIdx);
            }
        }

        /// <summary>
        /// With no stored flags, status signals get T and R, and control signals get W.
        /// </summary>
        private void SetFlagsFromMHUnit(bool isStatus, int iuIndex, int signalIdx, int ouIndex,
            out bool u, out bool t, out bool ri, out bool w, out bool r)
        {
            // Stays null unless a stored entry exists; an empty stored string is treated the same
            // as none.
            String auxAddressExtra = null;
            if (AddressesStorer.Contains(signalIdx, iuIndex, ouIndex, JalvirixMH.NO_PORT, true))
            {
                auxAddressExtra = AddressesStorer.GetAddressFlags(signalIdx, iuIndex, ouIndex, JalvirixMH.NO_PORT);
            }
            if (String.IsNullOrEmpty(auxAddressExtra))
            {
                u = false; t = isStatus; ri = false; w = !isStatus; r = isStatus;
                return;
            }
            else
            {
                // A stored string, as written by StoreUserAddress, is parsed back into the five
                // flags.
                JalvirixKnx.GetFlagsFromString(auxAddressExtra, out u, out t, out ri, out w, out r);
            }
        }

        /// <summary>
        /// Returns an empty string for signal indices not listed, and for setpoint or temperature
        /// entries when the temperature mode is neither Celsius nor Fahrenheit.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalIndex, JalvirixMH.MHITemperatureMode tempMode)
        {
            // The unit text returned for plain temperature readings.
            string auxTemp = TypeUtils.GetTemperatureCodeString(tempMode);
            // Broadcast is checked first, then outdoor, then indoor, because the three constant
            // sets share the same numbers.
            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalIndex)
                {
                    case SIG_KNX_MH_ALL_STATUS: return "0-No Error, 1-Failure";
                    case SIG_KNX_MH_ALL_ONOFF: return "0-Off, 1-On";
                    case SIG_KNX_MH_ALL_OPMODE_HVAC: return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";                           
                    case SIG_KNX_MH_ALL_OPMODE: return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool"; 
                    case SIG_KNX_MH_ALL_OPMODE_LEG: return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";
                    case SIG_KNX_MH_ALL_FANSPEED: return "0-Low, 1-Medium, 2-High, 3-Powerful";
                    case SIG_KNX_MH_ALL_SETPOINT:
                        {
                            switch (tempMode)
                            {
                                case JalvirixMH.MHITemperatureMode.CELSIUS: return "16..30ºC";
                                case JalvirixMH.MHITemperatureMode.FAHRENHEITs: return "60..86ºF";
                            }
                            // break leaves the switch and reaches the empty return below.
                            break;
                        }
                    case SIG_KNX_MH_ALL_LOCK: return "0-Unlock, 1-Lock";
                }
                return "";
            }
            // Any signal with an OU index is treated as an outdoor signal, whatever its IU index.
            if (ouIndex != -1)
            {
                // Outdoor readings return only a unit text, not a value range.
                switch (signalIndex)
                {
                    case SIG_KNX_MH_OU_COMPRESSSOR_1_FREQ: return "Hz";
                    case SIG_KNX_MH_OU_COMPRESSSOR_2_FREQ: return "Hz";
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP:
                    case SIG_KNX_MH_OU_UNIT_TEMP:
                    case SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_1:
                    case SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_2:
                    case SIG_KNX_MH_OU_CRACNKCASE_1_TEMP:
                    // Formatting with "{0}" simply returns auxTemp as text.
                    case SIG_KNX_MH_OU_CRACNKCASE_2_TEMP: return string.Format("{0}", auxTemp);
                    case SIG_KNX_MH_OU_COMPRESSOR_1_CURRENT: return "Amperes";
                    case SIG_KNX_MH_OU_COMPRESSOR_2_CURRENT: return "Amperes";
                    case SIG_KNX_MH_OU_HIGH_PRESSURE: return "MPa";
                    case SIG_KNX_MH_OU_LOW_PRESSURE: return "MPa";
                }
                return "";
            }
            // Indoor lookups come last; any index not listed returns the empty string after the
            // switch.
            switch (signalIndex)
            {
                case SIG_KNX_MH_IU_STATUS: return "0-No error, 1-Error";                
                case SIG_KNX_MH_IU_ONOFF_C: case SIG_KNX_MH_IU_ONOFF_S: return "0-Off, 1-On";
                case SIG_KNX_MH_IU_OPMODE_HVAC_C: case SIG_KNX_MH_IU_OPMODE_HVAC_S: return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                case SIG_KNX_MH_IU_OPMODE_C: case SIG_KNX_MH_IU_OPMODE_S: return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                case SIG_KNX_MH_IU_OPMODE_LEG_C: case SIG_KNX_MH_IU_OPMODE_LEG_S: return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";
                case SIG_KNX_MH_IU_MODE_COOL_HEAT_C: case SIG_KNX_MH_IU_MODE_COOL_HEAT_S: return "0-Cool, 1-Heat";
                case SIG_KNX_MH_IU_AUTO_MODE_C: return "1-Set auto mode";
                case SIG_KNX_MH_IU_AUTO_MODE_S: return "1-Auto mode active, 0-Auto mode not active";
                case SIG_KNX_MH_IU_HEAT_MODE_C: return "1-Set heat mode";
                case SIG_KNX_MH_IU_HEAT_MODE_S: return "1-Heat mode active, 0-Heat mode not active";
                case SIG_KNX_MH_IU_COOL_MODE_C: return "1-Set cool mode";
                case SIG_KNX_MH_IU_COOL_MODE_S: return "1-Cool mode active, 0-Cool mode not active";
                case SIG_KNX_MH_IU_FAN_MODE_C: return "1-Set fan mode";
                case SIG_KNX_MH_IU_FAN_MODE_S: return "1-Fan mode active, 0-Fan mode not active";
                case SIG_KNX_MH_IU_DRY_MODE_C: return "1-Set dry mode";
                case SIG_KNX_MH_IU_DRY_MODE_S: return "1-Dry mode active, 0-Dry mode not active";
                case SIG_KNX_MH_IU_TEMP_SP_C:
                case SIG_KNX_MH_IU_TEMP_SP_S:
                    {
                        switch (tempMode)
                        {
                            case JalvirixMH.MHITemperatureMode.CELSIUS: return "16..30ºC";
                            case JalvirixMH.MHITemperatureMode.FAHRENHEITs: return "60..86ºF";
                        }
                        // An unmatched temperature mode breaks out to the final empty return.
                        break;
                    }
                case SIG_KNX_MH_IU_FAN_ENUM_C: case SIG_KNX_MH_IU_FAN_ENUM_S: return "0-Low, 1-Medium, 2-High, 3-Powerful";
                case SIG_KNX_MH_IU_FAN_SCAL_C: return "Thresholds (0%..24%; 25%..49%; 50%..74%; 75%..100%)";
                case SIG_KNX_MH_IU_FAN_SCAL_S: return "Thresholds (25%; 50%; 75%; 100%)";
                case SIG_KNX_MH_IU_FAN_LOW_C: return "1-Set fan speed low";
                case SIG_KNX_MH_IU_FAN_LOW_S: return "1-Speed low active, 0-Speed low not active";
                case SIG_KNX_MH_IU_FAN_MED_C: return "1-Set fan speed medium";
                case SIG_KNX_MH_IU_FAN_MED_S: return "1-Speed medium active, 0-Speed medium not active";
                case SIG_KNX_MH_IU_FAN_HIGH_C: return "1-Set fan speed high";
                case SIG_KNX_MH_IU_FAN_HIGH_S: return "1-Speed high active, 0-Speed high not active";
                case SIG_KNX_MH_IU_FAN_POWER_C: return "1-Set fan speed powerful";
                case SIG_KNX_MH_IU_FAN_POWER_S: return "1-Speed powerful active, 0-Speed powerful not active";
                case SIG_KNX_MH_IU_VANE_POS_ENUM_C:  case SIG_KNX_MH_IU_VANE_POS_ENUM_S: return "1-Position 1..4-Position 4";
                case SIG_KNX_MH_IU_VANE_POS_SCAL_C: return "Thresholds (0%..24%; 25%..49%; 50%..74%; 75%..100%)";
                case SIG_KNX_MH_IU_VANE_POS_SCAL_S: return "Thresholds (25%; 50%; 75%; 100%)";
                case SIG_KNX_MH_IU_VANE_POS1_C: return "1-Set position-1 vanes";
                case SIG_KNX_MH_IU_VANE_POS1_S: return "1-Vanes position-1 active, 0-Vanes position-1 not active";
                case SIG_KNX_MH_IU_VANE_POS2_C: return "1-Set position-2 vanes";
                case SIG_KNX_MH_IU_VANE_POS2_S: return "1-Vanes position-2 active, 0-Vanes position-2 not active";
                case SIG_KNX_MH_IU_VANE_POS3_C: return "1-Set position-3 vanes";
                case SIG_KNX_MH_IU_VANE_POS3_S: return "1-Vanes position-3 active, 0-Vanes position-3 not active";
                case SIG_KNX_MH_IU_VANE_POS4_C: return "1-Set position-4 vanes";
                case SIG_KNX_MH_IU_VANE_POS4_S: return "1-Vanes position-4 active, 0-Vanes position-4 not active";
                case SIG_KNX_MH_IU_VANE_POS_SWING_C: case SIG_KNX_MH_IU_VANE_POS_SWING_S: return "0-Swing off; 1-Swing on";
                case SIG_KNX_MH_IU_AC_AMB_TEMP:
                {
                        switch (tempMode)
                        {
                            case JalvirixMH.MHITemperatureMode.CELSIUS: return "0..30 ºC";
                            case JalvirixMH.MHITemperatureMode.FAHRENHEITs: return "32..86ºF";
                        }
                        break;
                    }
                case SIG_KNX_MH_IU_KNX_AMB_TEMP: return string.Format("{0}", auxTemp);
                case SIG_KNX_MH_IU_FILTER_SIGN_S: return "0-Normal, 1-Alarm";
                case SIG_KNX_MH_IU_FILTER_RESET_C: return "0-No reset, 1-Reset";
                case SIG_KNX_MH_IU_UNIT_ERROR_S: return "0-No Error, X-Error (0..255)";
                case SIG_KNX_MH_IU_COMPRESSOR_S: return "0-Off, 1-On";
                case SIG_KNX_MH_IU_LOCK_C: case SIG_KNX_MH_IU_LOCK_S: return "0-Unlock, 1-Lock";
                case SIG_KNX_MH_IU_RC_ERROR_RESET_C: return "0-No reset, 1-Reset";
                case SIG_KNX_MH_IU_THERMO_ONOFF_S: return "0-Off, 1-On";
                case SIG_KNX_MH_IU_EXP_VALVE_S: return "(000..999)";
                case SIG_KNX_MH_IU_DECISION_FREQ_S: return "(0..255Hz)";
                case SIG_KNX_MH_IU_DEMAND_FREQ_S: return "(0..255Hz)";
                case SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S: return string.Format("{0}", auxTemp);
                case SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S: return string.Format("{0}", auxTemp);
                case SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S: return string.Format("{0}", auxTemp);
                case SIG_KNX_MH_IU_CONSUM_YESTERDAY:
                case SIG_KNX_MH_IU_CONSUM_TODAY:
                case SIG_KNX_MH_IU_CONSUM_TOTAL:
                case SIG_KNX_MH_IU_CONSUM_YESTERDAY_HEAT:
                case SIG_KNX_MH_IU_CONSUM_TODAY_HEAT:
                case SIG_KNX_MH_IU_CONSUM_TOTAL_HEAT:
                case SIG_KNX_MH_IU_CONSUM_YESTERDAY_COOL:
                case SIG_KNX_MH_IU_CONSUM_TODAY_COOL:
                case SIG_KNX_MH_IU_CONSUM_TOTAL_COOL:
                    // The unit text follows the current meter setting, not the setting in force
                    // when the signal was created.
                    return mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? "kWh" : "Wh";
            }
            return "";
        }

        private string GetSignalName(int iuIndex, int ouIndex, int signalIndex)
        {
            // Same broadcast, outdoor, indoor order as the allowed-values lookup, because the
            // constants overlap.
            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalIndex)
                {
                    case SIG_KNX_MH_ALL_STATUS: return "Status_Gateway Communication Status";
                    case SIG_KNX_MH_ALL_ONOFF: return "Control_On/Off (all units)";
                    case SIG_KNX_MH_ALL_OPMODE_HVAC:
                    case SIG_KNX_MH_ALL_OPMODE:
                    case SIG_KNX_MH_ALL_OPMODE_LEG: return "Control_Operating Mode (all units)";
                    case SIG_KNX_MH_ALL_FANSPEED: return "Control_Fan Speed (all units)";
                    case SIG_KNX_MH_ALL_SETPOINT: return "Control_Setpoint (all the units)";
                    case SIG_KNX_MH_ALL_LOCK: return "Control_Remote Lock/Unlock (all the units)";
                }
                return "";
            }
            // Every outdoor name starts with "Status_OU", matching the isStatus true that
            // CreateOUSignals passes for all of them.
            if (ouIndex != -1)
            {
                switch (signalIndex)
                {
                    case SIG_KNX_MH_OU_COMPRESSSOR_1_FREQ: return "Status_OU Compressor 1 Frequency";
                    case SIG_KNX_MH_OU_COMPRESSSOR_2_FREQ: return "Status_OU Compressor 2 Frequency";
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP: return "Status_OU Heat Exchange low 1 temperature";
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP: return "Status_OU Heat Exchange low 2 temperature";
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP: return "Status_OU Heat Exchange low 3 temperature";
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP: return "Status_OU Heat Exchange low 4 temperature";
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP: return "Status_OU Heat Exchange high 1 temperature";
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP: return "Status_OU Heat Exchange high 2 temperature";
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP: return "Status_OU Heat Exchange high 3 temperature";
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP: return "Status_OU Heat Exchange high 4 temperature";
                    case SIG_KNX_MH_OU_UNIT_TEMP: return "Status_OU Unit temperature";
                    case SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_1: return "Status_OU Discharge pipe temperature 1";
                    case SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_2: return "Status_OU Discharge pipe temperature 2";
                    case SIG_KNX_MH_OU_CRACNKCASE_1_TEMP: return "Status_OU Crankcase temperature 1";
                    case SIG_KNX_MH_OU_CRACNKCASE_2_TEMP: return "Status_OU Crankcase temperature 2";
                    case SIG_KNX_MH_OU_COMPRESSOR_1_CURRENT: return "Status_OU Compressor current 1";
                    case SIG_KNX_MH_OU_COMPRESSOR_2_CURRENT: return "Status_OU Compressor current 2";
                    case SIG_KNX_MH_OU_HIGH_PRESSURE: return "Status_OU High pressure";
                    case SIG_KNX_MH_OU_LOW_PRESSURE: return "Status_OU Low pressure";

                }
                return "";
            }
            // Each name starts with "Control_" or "Status_", matching the isStatus value the
            // object is created with.
            switch (signalIndex)
            {
                case SIG_KNX_MH_IU_STATUS: return "Status_CommError";
                case SIG_KNX_MH_IU_ONOFF_C: return "Control_On/Off";
                case SIG_KNX_MH_IU_ONOFF_S: return "Status_On/Off";
                case SIG_KNX_MH_IU_OPMODE_HVAC_C: 
                case SIG_KNX_MH_IU_OPMODE_C:
                case SIG_KNX_MH_IU_OPMODE_LEG_C: return "Control_Operation mode";
                case SIG_KNX_MH_IU_OPMODE_HVAC_S: 
                case SIG_KNX_MH_IU_OPMODE_S:
                case SIG_KNX_MH_IU_OPMODE_LEG_S: return "Status_Operation mode";
                case SIG_KNX_MH_IU_MODE_COOL_HEAT_C: return "Control_Mode Cool/Heat";
                case SIG_KNX_MH_IU_MODE_COOL_HEAT_S: return "Status_Mode Cool/Heat";
                case SIG_KNX_MH_IU_AUTO_MODE_C: return "Control_Auto mode";
                case SIG_KNX_MH_IU_AUTO_MODE_S: return "Status_Auto mode";
                case SIG_KNX_MH_IU_HEAT_MODE_C: return "Control_Heat mode";
                case SIG_KNX_MH_IU_HEAT_MODE_S: return "Status_Heat mode";
                case SIG_KNX_MH_IU_COOL_MODE_C: return "Control_Cool mode";
                case SIG_KNX_MH_IU_COOL_MODE_S: return "Status_Cool mode";
                case SIG_KNX_MH_IU_FAN_MODE_C: return "Control_Fan mode";
                case SIG_KNX_MH_IU_FAN_MODE_S: return "Status_Fan mode";
                case SIG_KNX_MH_IU_DRY_MODE_C: return "Control_Dry mode";
                case SIG_KNX_MH_IU_DRY_MODE_S: return "Status_Dry mode";
                case SIG_KNX_MH_IU_TEMP_SP_C: return "Control_Temperature setpoint";
                case SIG_KNX_MH_IU_TEMP_SP_S: return "Status_Temperature setpoint";
                case SIG_KNX_MH_IU_FAN_ENUM_C: return "Control_Fan speed enumerated";
                case SIG_KNX_MH_IU_FAN_ENUM_S: return "Status_Fan speed enumerated";
                case SIG_KNX_MH_IU_FAN_SCAL_C: return "Control_Fan speed scaling";
                case SIG_KNX_MH_IU_FAN_SCAL_S: return "Status_Fan speed scaling";
                case SIG_KNX_MH_IU_FAN_LOW_C: return "Control_Fan speed low";
                case SIG_KNX_MH_IU_FAN_LOW_S: return "Status_Fan speed low"; 
                case SIG_KNX_MH_IU_FAN_MED_C: return "Control_Fan speed medium"; 
                case SIG_KNX_MH_IU_FAN_MED_S: return "Status_Fan speed medium";
                case SIG_KNX_MH_IU_FAN_HIGH_C: return "Control_Fan speed high";
                case SIG_KNX_MH_IU_FAN_HIGH_S: return "Status_Fan speed high";
                case SIG_KNX_MH_IU_FAN_POWER_C: return "Control_Fan speed powerful";
                case SIG_KNX_MH_IU_FAN_POWER_S: return "Status_Fan speed powerful";
                case SIG_KNX_MH_IU_VANE_POS_ENUM_C: return "Control_Louver / Vane Position enumerated";
                case SIG_KNX_MH_IU_VANE_POS_ENUM_S: return "Status_Louver / Vane Position enumerated";
                case SIG_KNX_MH_IU_VANE_POS_SCAL_C: return "Control_Louver / Vane Position scaling";
                case SIG_KNX_MH_IU_VANE_POS_SCAL_S: return "Status_Louver / Vane Position scaling";
                case SIG_KNX_MH_IU_VANE_POS1_C: return "Control_Vanes position-1";
                case SIG_KNX_MH_IU_VANE_POS1_S: return "Status_Vanes position-1";
                case SIG_KNX_MH_IU_VANE_POS2_C: return "Control_Vanes position-2";
                case SIG_KNX_MH_IU_VANE_POS2_S: return "Status_Vanes position-2";
                case SIG_KNX_MH_IU_VANE_POS3_C: return "Control_Vanes position-3";
                case SIG_KNX_MH_IU_VANE_POS3_S: return "Status_Vanes position-3";
                case SIG_KNX_MH_IU_VANE_POS4_C: return "Control_Vanes position-4";
                case SIG_KNX_MH_IU_VANE_POS4_S: return "Status_Vanes position-4";
                case SIG_KNX_MH_IU_VANE_POS_SWING_C: return "Control_Vanes position swing";
                case SIG_KNX_MH_IU_VANE_POS_SWING_S: return "Status_Vanes position swing";
                case SIG_KNX_MH_IU_AC_AMB_TEMP: return "Status_AC ambient temperature";
                case SIG_KNX_MH_IU_KNX_AMB_TEMP: return "Control_KNX ambient temperature";
                case SIG_KNX_MH_IU_FILTER_SIGN_S: return "Status_FilterSign";
                case SIG_KNX_MH_IU_FILTER_RESET_C: return "Control_FilterReset";
                case SIG_KNX_MH_IU_UNIT_ERROR_S: return "Status_Unit error code";
                case SIG_KNX_MH_IU_COMPRESSOR_S: return "Status_Compressor status";
                case SIG_KNX_MH_IU_LOCK_C: return "Control_Remote Control Lock/Unlock";
                case SIG_KNX_MH_IU_LOCK_S: return "Status_Remote Control Lock/Unlock";
                case SIG_KNX_MH_IU_RC_ERROR_RESET_C: return "Control_RC Error Reset";
                case SIG_KNX_MH_IU_THERMO_ONOFF_S: return "Status_Thermo On/Off";
                case SIG_KNX_MH_IU_EXP_VALVE_S: return "Status_Expansion valve opening pulse status";
                case SIG_KNX_MH_IU_DECISION_FREQ_S: return "Status_Decision frequency status ";
                case SIG_KNX_MH_IU_DEMAND_FREQ_S: return "Status_Demand frequency status";
                case SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S: return "Status_Heat Exchange low 1 temperature";
                case SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S: return "Status_Heat Exchange low 2 temperature";
                case SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S: return "Status_Heat Exchange low 3 temperature";
                case SIG_KNX_MH_IU_CONSUM_YESTERDAY: return "Status_Consumption Yesterday";
                case SIG_KNX_MH_IU_CONSUM_TODAY: return "Status_Consumption Today";
                case SIG_KNX_MH_IU_CONSUM_TOTAL: return "Status_Consumption Total";
                case SIG_KNX_MH_IU_CONSUM_YESTERDAY_HEAT: return "Status_Consumption Yesterday Heat";
                case SIG_KNX_MH_IU_CONSUM_TODAY_HEAT: return "Status_Consumption Today Heat";
                case SIG_KNX_MH_IU_CONSUM_TOTAL_HEAT: return "Status_Consumption Total Heat";
                case SIG_KNX_MH_IU_CONSUM_YESTERDAY_COOL: return "Status_Consumption Yesterday Cool";
                case SIG_KNX_MH_IU_CONSUM_TODAY_COOL: return "Status_Consumption Today Cool";
                case SIG_KNX_MH_IU_CONSUM_TOTAL_COOL: return "Status_Consumption Total Cool";
            }
            return "";
        }


        public override bool NeedRecreateSignals(Version projVersion)
        {
            return projVersion == new Version("0.0.0.0") || projVersion < QuameTix.JalvirixUtils.VersioningUtils.GetSWVersion();
        }

        /// <summary>
        /// The conversions are reset before the rebuild. User settings are backed up, all signals
        /// are regenerated for the current config, and the matching user settings are copied back.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            // Conversions are reset first, so the rebuilt objects refer to the fresh operation
            // list.
            InitializeConversions();
            // Backups are taken before the rebuild clears both lists.
            var bkpSignals = mInternal.KnxObjects.ToList();
            var bkpExtSignals = mExternal.MhiObjects.ToList();
            // InitializeUnitsConfig holds the grid mutex while rebuilding and raises the grid and
            // save notices when it is done.
            InitializeUnitsConfig();
            RestoreUserConfig(bkpSignals, bkpExtSignals);
        }


        /// <summary>
        /// Copies user edits (enabled flag, addresses and the U/T/Ri flags) onto freshly built
        /// signals. A match requires the same IU, OU, SignalSpecIndex and SignalIndex, so signals
        /// that no longer exist after a rebuild are dropped silently.
        /// </summary>
        private void RestoreUserConfig(List<KnxComObject> _userKNXObjects, List<MhObject> _userMHObjects)
        {
            // The loop follows the KNX list but reads the MH list with the same i, so both inputs
            // must be the same length.
            for (int i = 0; i < _userKNXObjects.Count; i++)
            {
                // The paired lists are assumed to be index-aligned: the MH match index is also
                // used in KnxObjects.
                int index = mExternal.MhiObjects.FindIndex(x => x.IUIndex == _userMHObjects[i].IUIndex && x.OUIndex == _userMHObjects[i].OUIndex && x.SignalSpecIndex == _userMHObjects[i].SignalSpecIndex && x.SignalIndex == _userMHObjects[i].SignalIndex);
                if (index != -1)
                {
                    // A copy is edited and written back; the stored object is never changed in
                    // place.
                    KnxComObject auxObject = new KnxComObject(mInternal.KnxObjects[index]);
                    // Only these six properties are copied; DPT, description and conversions keep
                    // their rebuilt values.
                    auxObject.Enabled = _userKNXObjects[i].Enabled;
                    auxObject.SendingGA = _userKNXObjects[i].SendingGA;
                    auxObject.ListeningGAList = _userKNXObjects[i].ListeningGAList;
                    auxObject.Ri = _userKNXObjects[i].Ri;
                    auxObject.U = _userKNXObjects[i].U;
                    auxObject.T = _userKNXObjects[i].T;
                    
                    mInternal.KnxObjects[index] = auxObject;
                }
            }
        }

        /// <summary>
        /// The operation list is rebuilt in index order so that each entry's position equals its
        /// ID; the conversionID values passed to CreateKNXMHObject refer to these positions. IDs 0
        /// to 15 each point to the remapping with the same number, and 16 and 17 are arithmetic.
        /// </summary>
        public void InitializeConversions()
        {
            // Both lists are cleared first, so repeated calls never duplicate entries.
            mOperations.Clear(); mFilters.Clear();
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 7, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 8, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 9, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 10, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(11, ConversionType.LUT_REMAP, 11, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(12, ConversionType.LUT_REMAP, 12, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(13, ConversionType.LUT_REMAP, 13, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(14, ConversionType.LUT_REMAP, 14, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(15, ConversionType.LUT_REMAP, 15, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(16, ConversionType.ARITH, 3, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(17, ConversionType.ARITH, -3, 1, 0, 0));

            // mRemappings is the list CreateConversionsTable shares as ActiveMappings, so this
            // rebuild also changes what the next generation writes.
            mRemappings.Clear();
            // Each remapping pairs input values with output values position by position. For
            // example, the first one maps 0,1,3,9,14 to 3,1,0,2,4, and the count argument equals
            // the array length.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0, new float[] { 0, 1, 3, 9, 14 }, new float[] { 3, 1, 0, 2, 4 }));
            // For example, remapping 1 pairs inputs 0, 1, 2, 3, 4 with outputs 3, 1, 4, 2, 0, so
            // input 2 gives 4.
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 3, 1, 4, 2, 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 0, 1, 2, 4, 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 4, 0, 0, new float[] { 0, 1, 2, 3 }, new float[] { 0, 1, 2, 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 2, 0, 0, new float[] { 0, 1 }, new float[] { 1, 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 2, 0, 0, new float[] { 0, 1 }, new float[] { 0, 1 }));
            // Inputs 24, 49, 74, 100 here and 25, 50, 75, 100 in the next remapping match the
            // control and status threshold texts in GetAllowedValues. The fan-scaling control uses
            // operation 6 and its MH status uses 7; the vane-scaling pair uses 14 and 15.
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 4, 0, 0, new float[] { 24, 49, 74, 100 }, new float[] { 0, 1, 2, 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 4, 0, 0, new float[] { 25, 50, 75, 100 }, new float[] { 0, 1, 2, 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 4, 0, 0, new float[] { 1, 2, 3, 4 }, new float[] { 1, 2, 3, 4 }));
            // Remappings 9 to 13 each map the single input 1 to one output from 0 to 4, and the
            // one-bit controls use them. For example, operation 12 on the auto-mode control maps 1
            // to 3.
            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 1, 0, 0, new float[] { 1 }, new float[] { 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(10, 1, 0, 0, new float[] { 1 }, new float[] { 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(11, 1, 0, 0, new float[] { 1 }, new float[] { 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(12, 1, 0, 0, new float[] { 1 }, new float[] { 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(13, 1, 0, 0, new float[] { 1 }, new float[] { 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(14, 4, 0, 0, new float[] { 24, 49, 74, 100 }, new float[] { 1, 2, 3, 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(15, 4, 0, 0, new float[] { 25, 50, 75, 100 }, new float[] { 1, 2, 3, 4 }));
        }


        private string GetDPTString(int iuIndex, int ouIndex, int signalIndex, JalvirixMH.MHITemperatureMode tempMode)
        {
            // Each string pairs a KNX DPT number with its name and becomes the object's DPT
            // through CreateKNXMHObject.
            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalIndex)
                {
                    case SIG_KNX_MH_ALL_STATUS: return "1.005: alarm";
                    case SIG_KNX_MH_ALL_ONOFF: return "1.001: switch";
                    case SIG_KNX_MH_ALL_OPMODE_HVAC: return "20.105: HVAC ContrMode";
                    case SIG_KNX_MH_ALL_OPMODE: return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MH_ALL_OPMODE_LEG: return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MH_ALL_FANSPEED: return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MH_ALL_SETPOINT:
                        {
                            switch (tempMode)
                            {
                                case JalvirixMH.MHITemperatureMode.CELSIUS: return "9.001: temperature (ºC)"; 
                                case JalvirixMH.MHITemperatureMode.FAHRENHEITs: return "9.027: temperature (ºF)"; 
                            }
                            // Temperature entries give 9.001 for Celsius and 9.027 for Fahrenheit;
                            // any other mode breaks out to the empty return.
                            break;
                        }
                    case SIG_KNX_MH_ALL_LOCK: return "1.002: boolean";
                }
                return "";
            }

            // Outdoor DPTs cover status readings only: frequency, temperature, current and
            // pressure.
            if (ouIndex != -1)
            {
                switch (signalIndex)
                {
                    case SIG_KNX_MH_OU_COMPRESSSOR_1_FREQ: return "14.033: frequency (Hz)";
                    case SIG_KNX_MH_OU_COMPRESSSOR_2_FREQ: return "14.033: frequency (Hz)";
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP:
                    case SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP:
                    case SIG_KNX_MH_OU_UNIT_TEMP:
                    case SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_1:
                    case SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_2:
                    case SIG_KNX_MH_OU_CRACNKCASE_1_TEMP:
                    case SIG_KNX_MH_OU_CRACNKCASE_2_TEMP:
                        switch (tempMode)
                        {
                            case JalvirixMH.MHITemperatureMode.CELSIUS: return "9.001: temperature (ºC)";
                            case JalvirixMH.MHITemperatureMode.FAHRENHEITs: return "9.027: temperature (ºF)";
                        }
                        break;
                    case SIG_KNX_MH_OU_COMPRESSOR_1_CURRENT: return "14.019: electric current (A)";
                    case SIG_KNX_MH_OU_COMPRESSOR_2_CURRENT: return "14.019: electric current (A)";
                    case SIG_KNX_MH_OU_HIGH_PRESSURE: return "14.058: pressure (Pa)";
                    case SIG_KNX_MH_OU_LOW_PRESSURE: return "14.058: pressure (Pa)";
                }
                return "";
            }
            // Within each indoor control/status pair, both halves share the same DPT.
            switch (signalIndex)
            {
                case SIG_KNX_MH_IU_STATUS: return "1.005: alarm";
                case SIG_KNX_MH_IU_ONOFF_C: return "1.001: switch";
                case SIG_KNX_MH_IU_ONOFF_S: return "1.001: switch";
                case SIG_KNX_MH_IU_OPMODE_HVAC_C: return "20.105: HVAC ContrMode";
                case SIG_KNX_MH_IU_OPMODE_HVAC_S: return "20.105: HVAC ContrMode";
                case SIG_KNX_MH_IU_OPMODE_C: 
                case SIG_KNX_MH_IU_OPMODE_S: 
                case SIG_KNX_MH_IU_OPMODE_LEG_C: 
                case SIG_KNX_MH_IU_OPMODE_LEG_S: 
                case SIG_KNX_MH_IU_FAN_ENUM_C: 
                case SIG_KNX_MH_IU_FAN_ENUM_S: 
                case SIG_KNX_MH_IU_VANE_POS_ENUM_C:
                case SIG_KNX_MH_IU_VANE_POS_ENUM_S: return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_MH_IU_MODE_COOL_HEAT_C:
                case SIG_KNX_MH_IU_MODE_COOL_HEAT_S: return "1.100: cooling/heating";
                case SIG_KNX_MH_IU_AUTO_MODE_C:
                case SIG_KNX_MH_IU_AUTO_MODE_S:
                case SIG_KNX_MH_IU_HEAT_MODE_C: 
                case SIG_KNX_MH_IU_HEAT_MODE_S: 
                case SIG_KNX_MH_IU_COOL_MODE_C: 
                case SIG_KNX_MH_IU_COOL_MODE_S: 
                case SIG_KNX_MH_IU_FAN_MODE_C: 
                case SIG_KNX_MH_IU_FAN_MODE_S: 
                case SIG_KNX_MH_IU_DRY_MODE_C: 
                case SIG_KNX_MH_IU_DRY_MODE_S: return "1.001: switch";
                case SIG_KNX_MH_IU_FAN_LOW_C:
                case SIG_KNX_MH_IU_FAN_LOW_S:
                case SIG_KNX_MH_IU_FAN_MED_C:
                case SIG_KNX_MH_IU_FAN_MED_S:
                case SIG_KNX_MH_IU_FAN_HIGH_C:
                case SIG_KNX_MH_IU_FAN_HIGH_S:
                case SIG_KNX_MH_IU_FAN_POWER_C:
                case SIG_KNX_MH_IU_FAN_POWER_S:
                case SIG_KNX_MH_IU_VANE_POS1_C:
                case SIG_KNX_MH_IU_VANE_POS1_S:
                case SIG_KNX_MH_IU_VANE_POS2_C:
                case SIG_KNX_MH_IU_VANE_POS2_S:
                case SIG_KNX_MH_IU_VANE_POS3_C:
                case SIG_KNX_MH_IU_VANE_POS3_S:
                case SIG_KNX_MH_IU_VANE_POS4_C:
                case SIG_KNX_MH_IU_VANE_POS4_S:
                case SIG_KNX_MH_IU_VANE_POS_SWING_C:
                case SIG_KNX_MH_IU_VANE_POS_SWING_S: return "1.001: switch";
                case SIG_KNX_MH_IU_TEMP_SP_C:
                case SIG_KNX_MH_IU_TEMP_SP_S:
                    switch (tempMode)
                    {
                        case JalvirixMH.MHITemperatureMode.CELSIUS: return "9.001: temperature (ºC)"; 
                        case JalvirixMH.MHITemperatureMode.FAHRENHEITs: return "9.027: temperature (ºF)"; 
                    }
                    break;
                case SIG_KNX_MH_IU_FAN_SCAL_C: 
                case SIG_KNX_MH_IU_FAN_SCAL_S: 
                case SIG_KNX_MH_IU_VANE_POS_SCAL_C: 
                case SIG_KNX_MH_IU_VANE_POS_SCAL_S: return "5.001: percentage (0..100%)";
                case SIG_KNX_MH_IU_AC_AMB_TEMP:
                case SIG_KNX_MH_IU_KNX_AMB_TEMP:
                    switch (tempMode)
                    {
                        case JalvirixMH.MHITemperatureMode.CELSIUS: return "9.001: temperature (ºC)"; 
                        case JalvirixMH.MHITemperatureMode.FAHRENHEITs: return "9.027: temperature (ºF)"; 
                    }
                    break;
                case SIG_KNX_MH_IU_FILTER_SIGN_S: return "1.005: alarm";
                case SIG_KNX_MH_IU_FILTER_RESET_C: return "1.015: reset";
                case SIG_KNX_MH_IU_UNIT_ERROR_S: return "8.x: (2-byte, Signed Value)";
                case SIG_KNX_MH_IU_COMPRESSOR_S: return "1.001: switch";
                case SIG_KNX_MH_IU_LOCK_C:
                case SIG_KNX_MH_IU_LOCK_S: return "1.002: boolean";
                case SIG_KNX_MH_IU_RC_ERROR_RESET_C: return "1.015: reset";
                case SIG_KNX_MH_IU_THERMO_ONOFF_S: return "1.001: switch";
                case SIG_KNX_MH_IU_EXP_VALVE_S: return "8.x: (2-byte, Signed Value)";
                case SIG_KNX_MH_IU_DECISION_FREQ_S: return "14.033: frequency (Hz)";
                case SIG_KNX_MH_IU_DEMAND_FREQ_S: return "14.033: frequency (Hz)";
                case SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S:
                case SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S:
                case SIG_KNX_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S:
                    switch (tempMode)
                    {
                        case JalvirixMH.MHITemperatureMode.CELSIUS: return "9.001: temperature (ºC)";
                        case JalvirixMH.MHITemperatureMode.FAHRENHEITs: return "9.027: temperature (ºF)";
                    }
                    break;
                case SIG_KNX_MH_IU_CONSUM_YESTERDAY:
                case SIG_KNX_MH_IU_CONSUM_TODAY:
                case SIG_KNX_MH_IU_CONSUM_TOTAL:
                case SIG_KNX_MH_IU_CONSUM_YESTERDAY_HEAT:
                case SIG_KNX_MH_IU_CONSUM_TODAY_HEAT:
                case SIG_KNX_MH_IU_CONSUM_TOTAL_HEAT:
                case SIG_KNX_MH_IU_CONSUM_YESTERDAY_COOL:
                case SIG_KNX_MH_IU_CONSUM_TODAY_COOL:
                case SIG_KNX_MH_IU_CONSUM_TOTAL_COOL:
                    // Energy uses 13.013 for kWh and 13.010 for any other units setting.
                    return mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? "13.013: active energy (kWh)" : "13.010: active energy (Wh)";
            }
            return "";
        }

        /// <summary>
        /// This count must equal the number of objects CreateSignalsWithParams creates for the same
        /// settings. The caller shifts existing config IDs by this amount before inserting, so a
        /// mismatch leaves gaps or collisions in the ConfigID sequence.
        /// </summary>
        private int GetSignalsToAdd(MhUnit unit, OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePosition, TempSensor knxTempSensor)
        {
            // Worked example: DPT 20.105 only, enumerated fan and vane, no bits, swing or sensor,
            // and no SUPERLINK2 gives 3+2+2+2+2+1+14-6 = 20. These are the same twenty objects
            // CreateSignalsWithParams makes for those settings.
            int retValue = 0;
            //Status and On/Off
            retValue += 3;
            // At most one of these three checks adds 2, as in the creation code.
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                retValue += 2;
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                retValue += 2;
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                retValue += 2;
            }
            if (opMode.Dpt1100Enabled)
            {
                retValue += 2;
            }
            // Paired bits add 10, while control or status bits alone add 5.
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                retValue += 10;
            }
            else if (opMode.BitControlEnabled)
            {
                retValue += 5;
            }
            else if (opMode.BitStatusEnabled)
            {
                retValue += 5;
            }

            // Covers the setpoint control/status pair, which is always created.
            retValue += 2;
            // The fan DPT checks are separate ifs, like the operating-mode ones.
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
            {
                retValue += 2;
            }
            if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
            {
                retValue += 2;
            }
            // Paired fan bits add 8, and either kind alone adds 4.
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                retValue += 8;
            }
            else if (fanSpeed.BitControlEnabled)
            {
                retValue += 4;
            }
            else if (fanSpeed.BitStatusEnabled)
            {
                retValue += 4;
            }

            // The vane DPT checks are if/else if, as in the creation code.
            if (vanePosition.DptValue == DptVanePosition.DPT_VALUE1)
            {
                retValue += 2;
            }
            else if (vanePosition.DptValue == DptVanePosition.DPT_SCALING)
            {
                retValue += 2;
            }
            // Same rule for vane bits: 8 when paired, 4 for either kind alone.
            if (vanePosition.BitControlEnabled && vanePosition.BitStatusEnabled)
            {
                retValue += 8;
            }
            else if (vanePosition.BitControlEnabled)
            {
                retValue += 4;
            }
            else if (vanePosition.BitStatusEnabled)
            {
                retValue += 4;
            }
            if (vanePosition.AutoEnabled)
            {
                retValue += 2;
            }
            // Covers the AC ambient temperature, which is always created.
            retValue++;
            // The KNX ambient control is counted only with the sensor enabled.
            if (knxTempSensor.Enabled)
            {
                retValue++;
            }
            // The 8 always-present tail signals are filter sign, filter reset, unit error,
            // compressor, lock C, lock S, RC error reset and thermo. The 6 CN_CNT-only signals are
            // expansion valve, the two frequencies and three heat-exchange temperatures. Together
            // they make 14.
            retValue += 14;
            // Without CN_CNT, the six CN_CNT-only signals are not created, so they are taken back
            // out of the count.
            if (mExternal.GlobalConfig.CommProtocol != MhiCommunicationProtocol.SUPERLINK2) { retValue -= 6; }
            // Consumption signals are created only inside the CN_CNT block, so they are counted
            // only under the same condition. ON_MODE adds 3 signals; any other mode adds 6,
            // matching the heat and cool triples.
            if (mExternal.ConsumptionFunc.Enabled && mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ON_MODE)
                {
                    retValue += 3;
                }
                else
                {
                    retValue += 6;
                }
            }

            // With consumption on in ON_MODE and SUPERLINK2 active, the example above becomes 20 +
            // 6 + 3 = 29.
            return retValue;
        }

        /// <summary>
        /// Returns the ConfigID right after the last signal of every unit with a lower index, so a
        /// unit's block is inserted in unit order. When nothing precedes it, the block starts right
        /// after the broadcast block.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit, bool isIndoor)
        {
            List<MhObject> lstSignalsUnit;
            
            // Indoor and outdoor units look for their predecessors differently.
            if (isIndoor)
            {
                // The IUIndex < selectedUnit filter also matches broadcast and outdoor-unit
                // signals (IUIndex -1), so indoor blocks are always placed after them.
                lstSignalsUnit = mExternal.MhiObjects.Where(x => x.IUIndex < selectedUnit).ToList();
            }
            else
            {
                // Outdoor blocks follow lower-indexed outdoor blocks only, so they never land
                // after indoor signals.
                lstSignalsUnit = mExternal.MhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex != -1 && x.OUIndex < selectedUnit).ToList();
            }
            if (lstSignalsUnit.Count == 0)
            {
                // With six broadcast signals this is ConfigID 6, the first position after a
                // broadcast block that starts at 0.
                return GetSignalsToAddBroadcast(mInternal.OperatingModeConfig);
            }
            // Worked example: if the highest preceding ConfigID is 41, the new block starts at 42.
            return lstSignalsUnit.OrderByDescending(x => x.ConfigID).ToList().First().ConfigID + 1;
        }

        private void UpdateOpMode(object sender, EventArgs e)
        {
            // The new config decides which signals exist, so the whole set is rebuilt. The three
            // handlers below follow the same pattern.
            mInternal.OperatingModeConfig = (OperatingMode)sender;
            InitializeUnitsConfig();
        }

        private void UpdateFanSpeed(object sender, EventArgs e)
        {
            mInternal.FanSpeedConfig = (FanSpeed)sender;
            InitializeUnitsConfig();
        }

        private void UpdateVanePos(object sender, EventArgs e)
        {
            mInternal.VanePositionConfig = (VanePosition)sender;
            InitializeUnitsConfig();
        }

        private void UpdateTempSensor(object sender, EventArgs e)
        {
            mInternal.TempSensorConfig = (TempSensor)sender;
            InitializeUnitsConfig();
        }

        /// <summary>
        /// Rebuilds every signal from scratch while holding the grid mutex, so the grid is never
        /// filled from a half-built list. The order is broadcast, then outdoor units, then indoor
        /// units, which matches the insertion order CalculteIdToInsert expects.
        /// </summary>
        private void InitializeUnitsConfig()
        {
            UpdateSignalsMutex.WaitOne();
            // Both lists are cleared together, so they stay the same length.
            mInternal.KnxObjects.Clear(); mExternal.MhiObjects.Clear();
            // Broadcast signals go first, so on empty lists they take ConfigIDs from 0.
            CreateBroadcastSignals();
            for (int i = 0; i < mExternal.OutdoorUnitList.Count; i++)
            {
                // An outdoor unit needs both its own Enabled flag and MonitoringOU.
                if (mExternal.OutdoorUnitList[i].Enabled && mExternal.GlobalConfig.MonitoringOU)
                {
                    CreateOUSignals(mExternal.OutdoorUnitList[i]);
                }
            }
            // Indoor units come last, so CalculteIdToInsert places each one after every earlier
            // block.
            for (int i = 0; i < mExternal.IndoorUnitList.Count; i++)
            {
                if (mExternal.IndoorUnitList[i].Enabled)
                {
                    CreateUnitSignals(mExternal.IndoorUnitList[i]);
                }
            }
            SetConversions();
            // The mutex is released before the grid refresh is raised, because
            // PopulateSignalsGridView waits on the same mutex.
            UpdateSignalsMutex.ReleaseMutex();
            UpdateSignalsGridView("", new EventArgs());
            UpdateNeedSave("", new EventArgs());
        }

        /// <summary>
        /// Runs only when no broadcast signals exist yet, so calling it twice does not duplicate
        /// the block.
        /// </summary>
        public void CreateBroadcastSignals(int configIDOffset = 0)
        {
            // Broadcast signals are those with both indices at -1.
            int numberBroadcast = mExternal.MhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex == -1).ToList().Count;
            if (numberBroadcast == 0)
            {
                // Counted from the same OpmodeDpt that CreateBroadcastObjects reads.
                int signalsToAdd = GetSignalsToAddBroadcast(mInternal.OperatingModeConfig);
                // Existing IDs from configIDOffset upward are shifted by the broadcast count
                // before the block is inserted at that offset.
                mInternal.IncrementIdxConfig((configIDOffset - 1), signalsToAdd);
                mExternal.IncrementIdxConfig((configIDOffset - 1), signalsToAdd);
                // Objects are created at the offset, then both lists are sorted so that position
                // again equals ConfigID.
                CreateBroadcastObjects(mInternal.OperatingModeConfig, configIDOffset);
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MhiObjects = mExternal.MhiObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }
        /// <summary>
        /// The count must match CreateBroadcastObjects: status, on/off, the one operating-mode
        /// signal matching the DPT, fan speed, setpoint and lock. That makes 6 when one of the
        /// three DPTs is selected.
        /// </summary>
        private int GetSignalsToAddBroadcast(OperatingMode opModeConfig)
        {
            int retValue = 0;            
            // Counts the status and on/off signals.
            retValue++;
            retValue++;
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                retValue++;
            }
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                retValue++;
            }
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                retValue++;
            }
            // Adds fan speed, setpoint and lock. For example, with OpmodeDpt DPT_5X the total is
            // 2+1+3 = 6.
            retValue++;
            retValue++;
            retValue++;
            return retValue;
        }

        /// <summary>
        /// The same ConfigID is reused for the matching KNX and MH objects of each broadcast
        /// signal.
        /// </summary>
        private void CreateBroadcastObjects(OperatingMode opModeConfig, int configID = -1)
        {
            // With no config ID given, objects are appended after the current last one.
            var currConfigId = (configID == -1) ? mInternal.KnxObjects.Count : configID;
            // Broadcast KNX objects are created as virtual and general: the two true values just
            // before the optional conversion ID.
            CreateKNXMHObject(JalvirixMH.NO_IU, JalvirixMH.NO_OU, SIG_KNX_MH_ALL_STATUS, currConfigId++, true, true, 0, true, true);
            CreateKNXMHObject(JalvirixMH.NO_IU, JalvirixMH.NO_OU, SIG_KNX_MH_ALL_ONOFF, currConfigId++, false, true, 0, true, true);
            // Only one of the three operating-mode objects is made, matching the single count in
            // GetSignalsToAddBroadcast.
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
                CreateKNXMHObject(JalvirixMH.NO_IU, JalvirixMH.NO_OU, SIG_KNX_MH_ALL_OPMODE_HVAC, currConfigId++, false, true, 0, true, true, 0);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
                CreateKNXMHObject(JalvirixMH.NO_IU, JalvirixMH.NO_OU, SIG_KNX_MH_ALL_OPMODE, currConfigId++, false, true, 0, true, true, 1);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                CreateKNXMHObject(JalvirixMH.NO_IU, JalvirixMH.NO_OU, SIG_KNX_MH_ALL_OPMODE_LEG, currConfigId++, false, true, 0, true, true, 2);
            // Fan speed carries conversion 3 and lock carries conversion 4, while status, on/off
            // and setpoint carry none.
            CreateKNXMHObject(JalvirixMH.NO_IU, JalvirixMH.NO_OU, SIG_KNX_MH_ALL_FANSPEED, currConfigId++, false, true, 0, true, true, 3);
            CreateKNXMHObject(JalvirixMH.NO_IU, JalvirixMH.NO_OU, SIG_KNX_MH_ALL_SETPOINT, currConfigId++, false, true, 0, true, true);
            // The last KNX object takes currConfigId without incrementing it; the value is
            // recomputed for the MH side just below.
            CreateKNXMHObject(JalvirixMH.NO_IU, JalvirixMH.NO_OU, SIG_KNX_MH_ALL_LOCK, currConfigId, false, true, 0, true, true, 4);
            // The MH side restarts from the same starting ID, so its objects pair with the KNX
            // ones just created.
            currConfigId = (configID == -1) ? mExternal.MhiObjects.Count : configID;
            //EXTERNAL CONFIG
            mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, JalvirixMH.NO_OU, true, true, true, 0, SIG_KNX_MH_ALL_STATUS);
            mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, JalvirixMH.NO_OU, true, true, false, 1, SIG_KNX_MH_ALL_ONOFF);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, JalvirixMH.NO_OU, true, true, false, 2, SIG_KNX_MH_ALL_OPMODE_HVAC);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, JalvirixMH.NO_OU, true, true, false, 2, SIG_KNX_MH_ALL_OPMODE);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, JalvirixMH.NO_OU, true, true, false, 2, SIG_KNX_MH_ALL_OPMODE_LEG);
            mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, JalvirixMH.NO_OU, true, true, false, 4, SIG_KNX_MH_ALL_FANSPEED);
            mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, JalvirixMH.NO_OU, true, true, false, 3, SIG_KNX_MH_ALL_SETPOINT);
            // The last MH call also leaves currConfigId unchanged, matching the KNX side.
            mExternal.CreateMhiObject(currConfigId, currConfigId, JalvirixMH.NO_IU, JalvirixMH.NO_OU, true, true, false, 5, SIG_KNX_MH_ALL_LOCK);
        }

        /// <summary>
        /// The same shift-insert-sort sequence as CreateUnitSignals, applied to outdoor units.
        /// Returns the first ConfigID after the inserted block.
        /// </summary>
        public int CreateOUSignals(MhUnit unit)
        {
            // Both counts depend only on the current lists and CommProtocol.
            int signalsToAdd = CalculeOuSignalsToAdd();
            // The insert point falls after lower-indexed outdoor blocks, or right after the
            // broadcast block when there are none.
            int idToInsert = CalculteIdToInsert(unit.Index, false);
            mInternal.IncrementIdxConfig((idToInsert - 1), signalsToAdd);
            mExternal.IncrementIdxConfig((idToInsert - 1), signalsToAdd);
            CreateOUSignals(unit, idToInsert);
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MhiObjects = mExternal.MhiObjects.OrderBy(x => x.ConfigID).ToList();
            // For example, inserting at 30 with 19 signals returns 49.
            return (idToInsert + signalsToAdd);
        }

        /// <summary>
        /// The value 19 equals the number of outdoor-unit signals (indices 0 to 18) created by
        /// CreateOUSignals. It reuses a constant whose value happens to be 19.
        /// </summary>
        private int CalculeOuSignalsToAdd()
        {
            if (mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                return SIG_KNX_MH_IU_DRY_MODE_C;
            }
            // Outdoor-unit signals exist only under CN_CNT, so no IDs are reserved otherwise.
            return 0;
        }
        /// <summary>
        /// Nothing is created unless CN_CNT is active, which matches the zero count from
        /// CalculeOuSignalsToAdd.
        /// </summary>
        private void CreateOUSignals(MhUnit unit, int configID = -1)
        {
            // With no config ID given, the block is appended after the current last object.
            var currConfigId = (configID == -1) ? mInternal.KnxObjects.Count : configID;
            // Both halves test SUPERLINK2 separately, so with it off the method creates nothing on
            // either side.
            if (mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                //KNX CONFIG
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_COMPRESSSOR_1_FREQ, currConfigId++, true, true, 0, true, false);
                // Numbered readings start with only their first member enabled. The second
                // compressor frequency, the later heat exchanges and the second pipe, crankcase
                // and current readings pass false.
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_COMPRESSSOR_2_FREQ, currConfigId++, true, false, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP, currConfigId++, true, true, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP, currConfigId++, true, false, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP, currConfigId++, true, false, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP, currConfigId++, true, false, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP, currConfigId++, true, true, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP, currConfigId++, true, false, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP, currConfigId++, true, false, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP, currConfigId++, true, false, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_UNIT_TEMP, currConfigId++, true, true, 0, true, false); 
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_1, currConfigId++, true, true, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_2, currConfigId++, true, false, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_CRACNKCASE_1_TEMP, currConfigId++, true, true, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_CRACNKCASE_2_TEMP, currConfigId++, true, false, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_COMPRESSOR_1_CURRENT, currConfigId++, true, true, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_COMPRESSOR_2_CURRENT, currConfigId++, true, false, 0, true, false);
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_HIGH_PRESSURE, currConfigId++, true, true, 0, true, false);
                // The last object takes currConfigId without incrementing it, because nothing
                // follows in this block.
                CreateKNXMHObject(JalvirixMH.NO_IU, unit.Index, SIG_KNX_MH_OU_LOW_PRESSURE, currConfigId, true, true, 0, true, false);
            }
            // The MH side restarts from the same starting ID, as in the indoor block.
            currConfigId = (configID == -1) ? mExternal.MhiObjects.Count : configID;
            if (mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                //EXTERNAL CONFIG
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 0, SIG_KNX_MH_OU_COMPRESSSOR_1_FREQ);
                // The value before the signal index counts 0 to 18 in step with the signal index
                // itself.
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 1, SIG_KNX_MH_OU_COMPRESSSOR_2_FREQ);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 2, SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 3, SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 4, SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 5, SIG_KNX_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 6, SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 7, SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 8, SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 9, SIG_KNX_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 10, SIG_KNX_MH_OU_UNIT_TEMP);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 11, SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_1);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 12, SIG_KNX_MH_OU_DISCHARGE_PIPE_TEMP_2);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 13, SIG_KNX_MH_OU_CRACNKCASE_1_TEMP);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 14, SIG_KNX_MH_OU_CRACNKCASE_2_TEMP);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 15, SIG_KNX_MH_OU_COMPRESSOR_1_CURRENT);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 16, SIG_KNX_MH_OU_COMPRESSOR_2_CURRENT);
                mExternal.CreateMhiObject(currConfigId, currConfigId++, JalvirixMH.NO_IU, unit.Index, false, true, true, 17, SIG_KNX_MH_OU_HIGH_PRESSURE);
                mExternal.CreateMhiObject(currConfigId, currConfigId, JalvirixMH.NO_IU, unit.Index, false, true, true, 18, SIG_KNX_MH_OU_LOW_PRESSURE);
            }
        }

        public override List<int> GetListVisibleCols()
        {
            // Internal columns are collected at offset 0, then external ones offset by the
            // internal column count, matching the grid's column order.
            List<int> colsToVisualize = new List<int>();
            int currPosition = 0;
            mInternal.GetVisibleColumns(colsToVisualize, currPosition);
            currPosition += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(colsToVisualize, currPosition);
            return colsToVisualize;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            // Headers are added only when ConversionsEnabled is true, which it never is here, so
            // the list stays empty.
            if (ConversionsEnabled()) cols.AddRange(JalvirixConversion.GetColumnHeaders());
            return cols;
        }


        public override void LoadInternalConfigOptions(Control _form)
        {
            // The control must be the HVAC internal form, or the cast throws.
            frmInternalKNX_HVAC frmInternal = (frmInternalKNX_HVAC)_form;
            // The flag is set while the controls are filled and cleared at the end.
            frmInternal.autocheckNode = true;
            // Stored values are written into the controls while autocheckNode is set.
            frmInternal.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            frmInternal.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
            // The setback checkbox and its label are hidden for this project.
            frmInternal.cb_opModeSetback.Visible = false;
            frmInternal.label20.Visible = false;
            // The combo is set from the config, an item for the legacy DPT is added, and the
            // selection is then overwritten from the enum value, so the enum order must match the
            // item order.
            if (mInternal.OperatingModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                frmInternal.cb_opModeBaseDPT.SelectedIndex = 0;
            }
            else if (mInternal.OperatingModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                frmInternal.cb_opModeBaseDPT.SelectedIndex = 1;
            }
            frmInternal.cb_opModeBaseDPT.Items.Add(JalvirixMH.GetDPTDescription(BaseDptHvac.DPT_5X_LEG_ME));
            frmInternal.cb_opModeBaseDPT.SelectedIndex = (int)mInternal.OperatingModeConfig.OpmodeDpt;
            frmInternal.cb_opModeDPT1001.Checked = mInternal.OperatingModeConfig.Dpt1100Enabled;
            frmInternal.cb_opModeDPT5001.Visible = false;
            frmInternal.cb_opModeSetback.Checked = mInternal.OperatingModeConfig.EnableSetback;
            frmInternal.cb_opModeBitControl.Checked = mInternal.OperatingModeConfig.BitControlEnabled;
            frmInternal.cb_opModeBitStatus.Checked = mInternal.OperatingModeConfig.BitStatusEnabled;


            frmInternal.cb_tempSensorEnabled.Checked = mInternal.TempSensorConfig.Enabled;

            // The fan and vane combos follow the same enum-to-index rule as the operating-mode
            // combo.
            frmInternal.cb_fanSpeedDPT.SelectedIndex = (int)mInternal.FanSpeedConfig.DptValue;
            frmInternal.cb_fanSpeedAutoEnabled.Checked = mInternal.FanSpeedConfig.AutoEnabled;
            frmInternal.cb_fanSpeedBitControl.Checked = mInternal.FanSpeedConfig.BitControlEnabled;
            frmInternal.cb_fanSpeedBitStatus.Checked = mInternal.FanSpeedConfig.BitStatusEnabled;

            frmInternal.cb_vanePositionDPT.SelectedIndex = (int)mInternal.VanePositionConfig.DptValue;
            frmInternal.cb_vanePosAutoEnabled.Checked = mInternal.VanePositionConfig.AutoEnabled;
            frmInternal.cb_vanePositionBitControl.Checked = mInternal.VanePositionConfig.BitControlEnabled;
            frmInternal.cb_vanePositionBitStatus.Checked = mInternal.VanePositionConfig.BitStatusEnabled;
            // Cleared only after the last control is filled.
            frmInternal.autocheckNode = false;
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMH frmExternal = (frmExternalMH)_form;
            // _mComm is null until InitializeExternalComms has run.
            mExternal.LoadFormOptions(frmExternal, _mComm);
        }

        public override string GetButtonValue(object value, int columnIndex)
        {
            var retValue = "  ";
            // The value must be a string or null; any other type makes the cast throw.
            string valueString = (string)value;
            // Only internal columns cycle flag values; other columns return blank.
            if (columnIndex < mInternal.ColumnsCount)
            {
                retValue = mInternal.GetNextFlagValue(valueString, columnIndex);
            }
            return retValue;
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMH auxForm = (frmExternalMH)frmExternal;
            // The comm object is kept for later form loading, then passed to the form along with
            // the current licence limits.
            _mComm = commObject;
            auxForm.InitializeComms(_mComm);
            // These limits reflect the last UpdateProjectLicense call.
            auxForm.InitializeLicense(mExternal.MaxIUUnits, mExternal.MaxOUUnits);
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
            // The auto name and instance controls are hidden, and KNX auto-enumeration is routed
            // to AutoEnumKNX.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        public void AutoEnumKNX(Object sender, MyEventArgs e)
        {
            KnxAutoEnumStruct autoEnumStruct = (KnxAutoEnumStruct)sender;
            // Args[0] must hold the selected grid cells.
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];

            // Addresses are stored only when the enumeration succeeds; a failed call returns
            // without marking the project as changed.
            if(!mInternal.AutoEnumGroupAddresses(autoEnumStruct.StartAddress, autoEnumStruct.Increment, autoEnumStruct.Level, selectedCells, mInternal.ColumnsCount))
                return;
            // Each selected cell's row is stored, so a row selected in several columns is stored
            // once per cell with the same data.
            foreach (var obj in selectedCells)
            {
                var cell = (DataGridViewCell) obj;
                // The first cell less one gives the signal index.
                StoreUserAddress(Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1);
            }
            UpdateNeedSave(sender, e);
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool isAllowed = true;
            // Columns beyond both protocol ranges stay allowed.
            if (columnIndex < mInternal.ColumnsCount)
            {
                isAllowed = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                isAllowed = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return isAllowed;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // Every object is reported as enabled.
            return true;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the internal side decides whether the value is accepted.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }

        public override bool IsFixedRows()
        {
            // Rows are fixed, consistent with IsRemovableRow returning false.
            return true;
        }

        public override bool IsFixedFlags()
        {
            return false;
        }

        public override bool ImportAvailable()
        {
            // Import goes through ReplaceObjectsFromExcel.
            return true;
        }

        public override bool ConversionsEnabled()
        {
            // Returning false hides the conversion cells in PopulateSignalsGridView and the
            // conversion column headers.
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // Uses SignalIndex, and passes the OU index before the IU index.
            return JalvirixMH.GetSignalAllowedValues(mExternal.MhiObjects[objIndex].SignalIndex, mExternal.MhiObjects[objIndex].OUIndex, mExternal.MhiObjects[objIndex].IUIndex, mExternal.GlobalConfig.MhTemperatureUnits);
        }

        /// <summary>
        /// Realize the use of the special Tooltip for the Diagnostic tab = Internal Description.
        /// </summary>
        /// <param name="objIndex">Object index to obtain Internal Description.</param>
        /// <returns>Return a collection with the Internal Description.</returns>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // Uses the specific signal index, the same key used for names and DPTs.
            return GetAllowedValues(mExternal.MhiObjects[objIndex].IUIndex, mExternal.MhiObjects[objIndex].OUIndex, mExternal.MhiObjects[objIndex].SignalSpecIndex, mExternal.GlobalConfig.MhTemperatureUnits);
        }

        /// <summary>
        /// Method to know if an object should be separated in the DataGridView by a border.
        /// </summary>
        /// <param name="objIndex"> Actual object index.</param>
        /// <param name="lastIndex"> Object index to compare, in this case the last one.</param>
        /// <returns>Bool if the actual object should be separated.</returns>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            // An index equal to the list length is treated as the end of the grid, and no border
            // is drawn there.
            try
            {
                if (objIndex == mExternal.MhiObjects.Count)
                {
                    return false;
                }
                // A border separates rows whose unit (IU or OU) differs from the previous row.
                if ((mExternal.MhiObjects[objIndex].IUIndex != mExternal.MhiObjects[lastIndex].IUIndex
                    || mExternal.MhiObjects[objIndex].OUIndex != mExternal.MhiObjects[lastIndex].OUIndex))
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                // Out-of-range indices throw inside the try and end as false after logging.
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

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation rowStatus;
            // Column indices below the internal count belong to the internal side; the external
            // side receives indices relative to its own first column.
            if (colIndex < mInternal.ColumnsCount)
            {
                // The internal side receives the absolute column index, which is also its own
                // index because internal columns come first.
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowStatus);
            }
            if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                // The external side receives an index relative to its first column.
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowStatus);
            }
            // Columns beyond both sides pass without checks.
            return true;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With disabled rows hidden, a row is shown only when both its unit and its KNX object
            // are enabled.
            if (HideDisabledRows)
            {
                // objCfgId is used as a list index on both sides.
                row.Visible = mExternal.IsEnabledDevice(mExternal.MhiObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // The two values follow the header order from AddSpecificExcelColumnValues: specific
            // index first, then SignalIndex.
            values = new List<string>
            {
                mExternal.MhiObjects[signalIndex].SignalSpecIndex.ToString(),
                mExternal.MhiObjects[signalIndex].SignalIndex.ToString()
            };
            return true;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            // Header texts for the two extra Excel columns.
            values = new List<string> { "Sig Specific Index", "Sig Internal Index" };
            return true;
        }

        internal override bool GetEnabledResetConsumptions()
        {
            // Both consumption and its restart option must be on.
            return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
        }

        public override bool HasGatewayImage
        {
            // All optional panels are reported as available for this project.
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
            // null means no image path is provided.
            get { return null; }
        }

        public override string[] GetInformationGateway {
            // The single information line reported for this gateway.
            get { return new [] {"*Some extra features are only available for S700 products"}; }
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The licence list comes from the external side.
            return mExternal.GetAvailableLicense;
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The order codes come from the external side.
            return mExternal.GetAvailableOrderCode;
        }

        /// <summary>
        /// Keys a stored default-address override by OU, IU and signal index.
        /// </summary>
        private struct GroupAddressMH
        {
            /// <summary>
            /// Filled from the MH object's OUIndex, IUIndex and SignalSpecIndex, with groupAddress
            /// holding the address text.
            /// </summary>
            public int OU;
            public int IU;
            public int signalIdx;
            public string groupAddress;
        }

    }
}
