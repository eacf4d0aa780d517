/*
 * Builds a gateway project that pairs KNX group objects from an InternalKnx_Hvac instance with PA
 * air-conditioning signals from an ExternalPA instance. The constructor subscribes to events
 * raised by the internal protocol, and project XML loading and saving are handed to the two
 * protocol objects. A list of default group addresses read from a DefaultGA node is written back
 * next to the internal node. Before XBL generation, PreXBLActions resets the link table and builds
 * matching enabled-object lists. It also creates an optional energy-meter helper (BI or MBM) and
 * the conversions table, groups duplicate status signals into link-table collections, and rewrites
 * KNX external IDs. CreateExtraXBLNode later uses the helper chosen there.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.PA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxPA_RT : IntesisProject
    {
        #region Constants

        /// <summary>
        /// Per-group signal indexes: this set and the two below reuse the same numbers, so a
        /// constant only has meaning inside its own group.
        /// </summary>
        private const int SIG_KNX_PA_ALL_C_ONOFF = (0); //INDEX
        private const int SIG_KNX_PA_ALL_C_OPMODE_HVAC = (1); //INDEX
        private const int SIG_KNX_PA_ALL_C_OPMODE_1BYTE = (2); //INDEX
        private const int SIG_KNX_PA_ALL_C_OPMODE_LEGACY = (3); //INDEX
        private const int SIG_KNX_PA_ALL_C_FANSPEED = (4); //INDEX
        private const int SIG_KNX_PA_ALL_C_FANSPEED_AUTO = (5); //INDEX
        private const int SIG_KNX_PA_ALL_C_VANEPOS = (6); //INDEX
        private const int SIG_KNX_PA_ALL_C_VANEPOS_SWING = (8); //INDEX
        private const int SIG_KNX_PA_ALL_C_SETPOINT = (9); //INDEX
        /// <summary>
        /// Outdoor-unit signal indexes, numbered from zero independently of the other two groups.
        /// </summary>
        private const int SIG_KNX_PA_OU_S_COMMERROR = (0); //INDEX
        private const int SIG_KNX_PA_OU_S_DEMANDLIMIT = (1); //INDEX
        private const int SIG_KNX_PA_OU_S_HIGHPRESSURE = (2); //INDEX
        private const int SIG_KNX_PA_OU_S_LOWPRESSURE = (3); //INDEX
        private const int SIG_KNX_PA_OU_S_WORKINGTIME1 = (4); //INDEX
        private const int SIG_KNX_PA_OU_S_WORKINGTIME2 = (5); //INDEX
        private const int SIG_KNX_PA_OU_S_WORKINGTIME3 = (6); //INDEX
        private const int SIG_KNX_PA_OU_C_DEMANDLIMIT = (7); //INDEX
        /// <summary>
        /// Per-unit signal indexes; GetDefaultGAValue also uses several of these values (10, 15,
        /// 30, 45, 60) as plain numeric multipliers and thresholds rather than as signal positions.
        /// </summary>
        private const int SIG_KNX_PA_C_ONOFF = (0); //INDEX
        private const int SIG_KNX_PA_S_ONOFF = (1); //INDEX
        private const int SIG_KNX_PA_IU_C_OPMODE_HVAC = (2); //INDEX
        private const int SIG_KNX_PA_IU_S_OPMODE_HVAC = (3); //INDEX
        private const int SIG_KNX_PA_IU_C_OPMODE_1BYTE = (4); //INDEX
        private const int SIG_KNX_PA_IU_S_OPMODE_1BYTE = (5); //INDEX
        private const int SIG_KNX_PA_IU_C_OPMODE_LEGACY = (6); //INDEX
        private const int SIG_KNX_PA_IU_S_OPMODE_LEGACY = (7); //INDEX
        private const int SIG_KNX_PA_IU_C_MODE_COOLHEAT = (8); //INDEX
        private const int SIG_KNX_PA_IU_S_MODE_COOLHEAT = (9); //INDEX
        private const int SIG_KNX_PA_IU_C_MODEON_HEAT = (10); //INDEX
        private const int SIG_KNX_PA_IU_C_MODEON_COOL = (11); //INDEX
        private const int SIG_KNX_PA_IU_C_MODE_AUTO = (12); //INDEX
        private const int SIG_KNX_PA_IU_S_MODE_AUTO = (13); //INDEX
        private const int SIG_KNX_PA_IU_S_MODE_AUTOHEAT = (14); //INDEX
        private const int SIG_KNX_PA_IU_S_MODE_AUTOCOOL = (15); //INDEX
        private const int SIG_KNX_PA_IU_C_MODE_HEAT = (16); //INDEX
        private const int SIG_KNX_PA_IU_S_MODE_HEAT = (17); //INDEX
        private const int SIG_KNX_PA_IU_C_MODE_COOL = (18); //INDEX
        private const int SIG_KNX_PA_IU_S_MODE_COOL = (19); //INDEX
        private const int SIG_KNX_PA_IU_C_MODE_FAN = (20); //INDEX
        private const int SIG_KNX_PA_IU_S_MODE_FAN = (21); //INDEX
        private const int SIG_KNX_PA_IU_C_MODE_DRY = (22); //INDEX
        private const int SIG_KNX_PA_IU_S_MODE_DRY = (23); //INDEX
        private const int SIG_KNX_PA_IU_C_FANSPEED_ENUM = (24); //INDEX
        private const int SIG_KNX_PA_IU_S_FANSPEED_ENUM = (25); //INDEX
        private const int SIG_KNX_PA_IU_C_FANSPEED_SCALE = (26); //INDEX
        private const int SIG_KNX_PA_IU_S_FANSPEED_SCALE = (27); //INDEX
        private const int SIG_KNX_PA_IU_C_FANSPEED_LOW = (28); //INDEX
        private const int SIG_KNX_PA_IU_S_FANSPEED_LOW = (29); //INDEX
        private const int SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS = (30); //INDEX
        private const int SIG_KNX_PA_IU_C_FANSPEED_MED = (31); //INDEX
        private const int SIG_KNX_PA_IU_S_FANSPEED_MED = (32); //INDEX
        private const int SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS = (33); //INDEX
        private const int SIG_KNX_PA_IU_C_FANSPEED_HIGH = (34); //INDEX
        private const int SIG_KNX_PA_IU_S_FANSPEED_HIGH = (35); //INDEX
        private const int SIG_KNX_PA_IU_C_FANSPEED_MANAUTO = (36); //INDEX
        private const int SIG_KNX_PA_IU_S_FANSPEED_MANAUTO = (37); //INDEX
        private const int SIG_KNX_PA_IU_C_VANES_ENUM = (38); //INDEX
        private const int SIG_KNX_PA_IU_S_VANES_ENUM = (39); //INDEX
        private const int SIG_KNX_PA_IU_C_VANES_SCALING = (40); //INDEX
        private const int SIG_KNX_PA_IU_S_VANES_SCALING = (41); //INDEX
        private const int SIG_KNX_PA_IU_C_VANES_POS1 = (44); //INDEX
        private const int SIG_KNX_PA_IU_S_VANES_POS1 = (45); //INDEX
        private const int SIG_KNX_PA_IU_C_VANES_POS2 = (46); //INDEX
        private const int SIG_KNX_PA_IU_S_VANES_POS2 = (47); //INDEX
        private const int SIG_KNX_PA_IU_C_VANES_POS3 = (48); //INDEX
        private const int SIG_KNX_PA_IU_S_VANES_POS3 = (49); //INDEX
        private const int SIG_KNX_PA_IU_C_VANES_POS4 = (50); //INDEX
        private const int SIG_KNX_PA_IU_S_VANES_POS4 = (51); //INDEX
        private const int SIG_KNX_PA_IU_C_VANES_POS5 = (52); //INDEX
        private const int SIG_KNX_PA_IU_S_VANES_POS5 = (53); //INDEX
        private const int SIG_KNX_PA_IU_C_VANES_STOP = (54); //INDEX
        private const int SIG_KNX_PA_IU_S_VANES_STOP = (55); //INDEX
        private const int SIG_KNX_PA_IU_C_VANES_SWING = (56); //INDEX
        private const int SIG_KNX_PA_IU_S_VANES_SWING = (57); //INDEX
        private const int SIG_KNX_PA_IU_C_SETPOINT = (58); //INDEX
        private const int SIG_KNX_PA_IU_S_SETPOINT = (59); //INDEX
        private const int SIG_KNX_PA_IU_S_AC_TEMP = (60); //INDEX
        private const int SIG_KNX_PA_IU_C_KNX_TEMP = (61); //INDEX
        private const int SIG_KNX_PA_IU_C_WIRED_RC = (62); //INDEX
        private const int SIG_KNX_PA_IU_S_WIRED_RC = (63); //INDEX
        private const int SIG_KNX_PA_IU_C_DISCH_SETPOINT_COOL = (64); //INDEX
        private const int SIG_KNX_PA_IU_S_DISCH_SETPOINT_COOL = (65); //INDEX
        private const int SIG_KNX_PA_IU_C_DISCH_SETPOINT_HEAT = (66); //INDEX
        private const int SIG_KNX_PA_IU_S_DISCH_SETPOINT_HEAT = (67); //INDEX
        private const int SIG_KNX_PA_IU_S_DISCH_CURRTEMP = (68); //INDEX
        private const int SIG_KNX_PA_IU_S_EXCHG_TEMP = (69); //INDEX
        private const int SIG_KNX_PA_IU_S_ERROR_UNIT = (70); //INDEX
        private const int SIG_KNX_PA_IU_S_ERROR_CODE = (71); //INDEX
        private const int SIG_KNX_PA_IU_S_FILTER_SIGN = (72); //INDEX
        private const int SIG_KNX_PA_IU_C_FILTER_RESET = (73); //INDEX
        private const int SIG_KNX_PA_IU_S_COMM_STATUS = (74); //INDEX
        private const int SIG_KNX_PA_IU_C_RC_ONOFF_DISABLED = (75); //INDEX
        private const int SIG_KNX_PA_IU_S_RC_ONOFF_DISABLED = (76); //INDEX
        private const int SIG_KNX_PA_IU_C_RC_MODE_DISABLED = (77); //INDEX
        private const int SIG_KNX_PA_IU_S_RC_MODE_DISABLED = (78); //INDEX
        private const int SIG_KNX_PA_IU_C_RC_SETPOINT_DISABLED = (79); //INDEX
        private const int SIG_KNX_PA_IU_S_RC_SETPOINT_DISABLED = (80); //INDEX
        private const int SIG_KNX_PA_IU_S_TYPE = (81); //INDEX
        private const int SIG_KNX_PA_CONS_YESTERDAY = (82); //INDEX
        private const int SIG_KNX_PA_CONS_TODAY = (83); //INDEX
        private const int SIG_KNX_PA_CONS_TOTAL = (84); //INDEX
        private const int SIG_KNX_PA_CONS_YESTERDAY_HEAT = (85); //INDEX
        private const int SIG_KNX_PA_CONS_TODAY_HEAT = (86); //INDEX
        private const int SIG_KNX_PA_CONS_TOTAL_HEAT = (87); //INDEX
        private const int SIG_KNX_PA_CONS_YESTERDAY_COOL = (88); //INDEX
        private const int SIG_KNX_PA_CONS_TODAY_COOL = (89); //INDEX
        private const int SIG_KNX_PA_CONS_TOTAL_COOL = (90); //INDEX

        #endregion

        /// <summary>
        /// Consumption helpers: at most one of these is created by each PreXBLActions run, chosen
        /// by the meter input mode; before that run both are unset.
        /// </summary>
        private ExternalMbm mExtraMBM;
        private ExternalBinaryInputs mExtraBI;
        private const int MAX_LENGTH_PWD = 20;
        private SelroTor.V6CommObject _mComm;
        /// <summary>
        /// Default group addresses read by ParseDefaultGANode; it starts empty and is replaced as a
        /// whole on each parse, and GetInternalXMLNode saves it only when it holds entries.
        /// </summary>
        private List<GroupAddressPA> defaultGAList;

        public InternalKnx_Hvac mInternal { get; set; }
        public ExternalPA mExternal { get; set; }

        /// <summary>
        /// Creates the two protocol objects and routes the internal protocol's grid-refresh,
        /// signal-update, auto-enumeration and default-GA events into this project's handlers.
        /// </summary>
        public JalvirixProjectKnxPA_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            this.AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalKnx_Hvac(initializeForm, DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            mInternal.ParseDefaultGANode += ParseDefaultGANode;
            mExternal = new ExternalPA(initializeForm);

            // Starting with an empty list means a project saved without a prior DefaultGA parse
            // gets no DefaultGA node.
            this.defaultGAList = new List<GroupAddressPA>();

            OemCodes.Add(0);
        }

        /// <summary>
        /// Relays the internal protocol's auto-enumeration request to this project's own event.
        /// Invoke is called directly, so the event needs a subscriber by the time mInternal raises
        /// it, or a NullReferenceException follows.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler.Invoke(sender, e);
        }
        /// <summary>
        /// The sender must be the DefaultGA XmlNode; each child becomes one GroupAddressPA.
        /// </summary>
        private void ParseDefaultGANode(object sender, EventArgs e)
        {
            // Replaced rather than cleared, so a second parse never appends to entries from the
            // first.
            defaultGAList = new List<GroupAddressPA>();
            foreach (XmlNode xmlnode in (XmlNode)sender)
            {
                // Every child needs OU, IU, LineIdx, SignalIdx and GA attributes. A missing one
                // makes Attributes[...] return null and .Value throw, and non-numeric text makes
                // Convert.ToInt32 throw FormatException; in both cases the list is left partly
                // filled.
                GroupAddressPA newGroupAddress = new GroupAddressPA
                {
                    OU = Convert.ToInt32(xmlnode.Attributes["OU"].Value),
                    IU = Convert.ToInt32(xmlnode.Attributes["IU"].Value),
                    lineIdx = Convert.ToInt32(xmlnode.Attributes["LineIdx"].Value),
                    signalIdx = Convert.ToInt32(xmlnode.Attributes["SignalIdx"].Value),
                    groupAddress = xmlnode.Attributes["GA"].Value,
                };
                defaultGAList.Add(newGroupAddress);
            }
        }

        /// <summary>
        /// Computes a default group address string for one signal from its line, its relative
        /// indoor-unit or outdoor-unit index (-1 when not applicable) and its zero-based signal
        /// index. The result is produced as a KNX address value and then formatted by JalvirixKnx
        /// with the internal protocol's UseExtendedAddresses setting.
        /// </summary>
        private string GetDefaultGAValue(int lineIdx, int IUIndex, int OUIndex, int signalIdx)
        {
            // Shifts to a one-based sub-address, e.g. signal index 0 becomes 1 and 6 becomes 7 in
            // every branch below.
            signalIdx++; //Index +1 to obtain the in-range name

            ushort groupAdress;

            // Neither unit index set: the address is just the shifted signal number taken as a raw
            // 16-bit value, e.g. signal 4 gives 5.
            if (IUIndex == -1 && OUIndex == -1) groupAdress = (ushort)(signalIdx);
            else if(OUIndex != -1)
            {
                int aux = OUIndex * SIG_KNX_PA_IU_C_MODEON_HEAT + signalIdx;
                int mainAddress;
                if (lineIdx == 0) mainAddress = (aux / 255) + 1;
                else mainAddress = (aux / 255) + 3;
                // The sub-part stays in 0..254; continuing the example, 301 % 255 = 46 gives
                // "0/2/46".
                aux = aux % 255;

                JalvirixKnx.ConvertStringToKNXAddress("0" + '/' + mainAddress.ToString() + '/' + aux.ToString(), out groupAdress);
            }
            else
            {
                if (lineIdx == 0)
                {
                    if (IUIndex < SIG_KNX_PA_IU_S_MODE_AUTOCOOL)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1).ToString() + "/1/" + signalIdx.ToString(), out groupAdress);
                    }
                    else if (IUIndex < SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 - SIG_KNX_PA_IU_S_MODE_AUTOCOOL).ToString() + "/2/" + signalIdx.ToString(), out groupAdress);
                    }
                    else if (IUIndex < SIG_KNX_PA_IU_S_VANES_POS1)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 - SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS).ToString() + "/3/" + signalIdx.ToString(), out groupAdress);
                    }
                    else if (IUIndex < SIG_KNX_PA_IU_S_AC_TEMP)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 - SIG_KNX_PA_IU_S_VANES_POS1).ToString() + "/4/" + signalIdx.ToString(), out groupAdress);
                    }
                    else
                    {
                        JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 - SIG_KNX_PA_IU_S_AC_TEMP).ToString() + "/5/" + signalIdx.ToString(), out groupAdress);
                    }
                }else{
                    // Other lines use the same blocks of 15 but with main groups 16..30: IUIndex 3
                    // with signal 0 gives "19/1/1", and IUIndex 20 with signal 6 gives "21/2/7".
                    if (IUIndex < SIG_KNX_PA_IU_S_MODE_AUTOCOOL)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 + SIG_KNX_PA_IU_S_MODE_AUTOCOOL).ToString() + "/1/" + signalIdx.ToString(), out groupAdress);
                    }
                    else if (IUIndex < SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1).ToString() + "/2/" + signalIdx.ToString(), out groupAdress);
                    }
                    else if (IUIndex < SIG_KNX_PA_IU_S_VANES_POS1)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 - SIG_KNX_PA_IU_S_MODE_AUTOCOOL).ToString() + "/3/" + signalIdx.ToString(), out groupAdress);
                    }
                    else if (IUIndex < SIG_KNX_PA_IU_S_AC_TEMP)
                    {
                        JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 - SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS).ToString() + "/4/" + signalIdx.ToString(), out groupAdress);
                    }
                    else
                    {
                        JalvirixKnx.ConvertStringToKNXAddress((IUIndex + 1 - SIG_KNX_PA_IU_S_VANES_POS1).ToString() + "/5/" + signalIdx.ToString(), out groupAdress);
                    }
                }
            }

            // The 3 passed here is forwarded unchanged to the formatter together with the
            // extended-address flag.
            return JalvirixKnx.ConvertKNXAddressToString(groupAdress, 3, mInternal.UseExtendedAddresses);
        }

        #region IntesisProject Members
        public override AppId ApplicationID { get { return AppId.PA_AC_KNX; } }
        public override PlatformGw Platform { get { return PlatformGw.RT_AIR; } }

        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumKNXColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;

        /// <summary>
        /// Both features are unconditionally reported as available for this project type.
        /// </summary>
        public override bool Serie700Allowed() { return true; }
        public override bool WiringDiagramAllowed() { return true; }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node, true);
        }
        /// <summary>
        /// Saves the internal protocol and, when default addresses exist, a DefaultGA node whose
        /// element and attribute names match what ParseDefaultGANode reads back.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            XmlElement internalNode = mInternal.GetXMLProtocol(node, xDoc);
            if(defaultGAList.Count != 0)
            {
                XmlElement defaultGANode = xDoc.CreateElement("DefaultGA");
                foreach (GroupAddressPA groupAddress in defaultGAList)
                {
                    XmlElement newGroupAddress = xDoc.CreateElement("DefaultGAElement");
                    newGroupAddress.SetAttribute("OU", groupAddress.OU.ToString());
                    newGroupAddress.SetAttribute("IU", groupAddress.IU.ToString());
                    newGroupAddress.SetAttribute("IU", groupAddress.IU.ToString());
                    newGroupAddress.SetAttribute("LineIdx", groupAddress.lineIdx.ToString());
                    newGroupAddress.SetAttribute("SignalIdx", groupAddress.signalIdx.ToString());
                    newGroupAddress.SetAttribute("GA", groupAddress.groupAddress);

                    defaultGANode.AppendChild(newGroupAddress);
                }
                // The DefaultGA node goes under the node passed in, not under the element returned
                // by mInternal.
                node.AppendChild(defaultGANode);
            }
            return internalNode;
        }
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node, true);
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
        /// Relies on PreXBLActions having set ExternalExtraProtocol and created the matching
        /// helper. BI selects mExtraBI, and every other value, NONE included, goes to mExtraMBM.
        /// </summary>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            if (this.ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                return (mExtraBI.CreateExternalXBLNode(out extraNode, out messageError, -1));
            }
            else
            {
                return (mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError, -1));
            }
        }

        /// <summary>
        /// Prepares the XBL build: it resets the link table and creates the consumption helper. It
        /// then keeps only KNX/PA pairs that are both enabled, builds conversions, merges duplicate
        /// status signals into link-table collections and encodes each KNX ExternalID.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Fresh link table and NONE on each run, so repeated builds never carry
                // collections or helpers over from an earlier one.
                this.ProjectLinkTable = new LinkTable();
                this.ExternalExtraProtocol = ExternalExtra_Protocol.NONE;

                // Binary-input metering: a meter is enabled when at least one assignment names its
                // position and lists at least one unit.
                if (this.mExternal.ConsumptionFunction.Enabled && (this.mExternal.ConsumptionFunction.InputMode == MeterInputMode.BINARY_INPUTS))
                {
                    this.ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    this.mExtraBI = new ExternalBinaryInputs();

                    this.mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();

                    int meterIdx = 0;

                    foreach (var Meter in this.mExternal.ConsumptionFunction.Meters)
                    {
                        // For example, with three meters and assignments only for MeterIndex 1
                        // (two units) and 2 (no units), only the second meter ends up enabled.
                        if (this.mExternal.ConsumptionFunction.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
                            Meter.Enabled = true;
                        else
                            Meter.Enabled = false;

                        // Every meter is copied into the list, enabled or not, so list positions
                        // keep matching meterIdx.
                        this.mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(Meter));

                        meterIdx++;
                    }

                }
                else if (this.mExternal.ConsumptionFunction.Enabled && (this.mExternal.ConsumptionFunction.InputMode == MeterInputMode.MODBUS_REGISTERS))
                {
                    this.ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    // Modbus-register metering applies the same enabling rule but fills no list
                    // here; the MBM objects come from InitializeExtraMBMStructure further down.
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);

                    this.mExtraMBM.EnabledMbmObjects = new List<MbmObject>();

                    int meterIdx = 0;

                    foreach (var Meter in this.mExternal.ConsumptionFunction.Meters)
                    {
                        if (this.mExternal.ConsumptionFunction.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
                            Meter.Enabled = true;
                        else
                            Meter.Enabled = false;


                        meterIdx++;
                    }
                }

                // Both enabled lists are rebuilt from scratch each run and filled in lockstep.
                this.mInternal.EnabledKnxObjects = new List<KnxComObject>();
                this.mExternal.EnabledPAObjects = new List<PAObject>();

                // KnxObjects and PaObjects are paired by position, so PaObjects must be at least
                // as long as KnxObjects and in the same order.
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    if (mInternal.KnxObjects[i].Enabled && this.mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                    {
                        KnxComObject newKnxObject = new KnxComObject(mInternal.KnxObjects[i]);
                        // Both halves of a pair get the same ExternalID, their position in the
                        // enabled lists, so a KNX object's ExternalID can later index
                        // EnabledPAObjects.
                        newKnxObject.ExternalID = (short)(this.mInternal.EnabledKnxObjects.Count);
                        this.mInternal.EnabledKnxObjects.Add(newKnxObject);
                        PAObject newObj = mExternal.PaObjects[i];
                        newObj.ExternalID = (short)(this.mExternal.EnabledPAObjects.Count);
                        this.mExternal.EnabledPAObjects.Add(newObj);
                    }
                }

                // Called only once EnabledPAObjects is complete.
                this.mExternal.MountUnitsArray();

                if (this.mExternal.ConsumptionFunction.Enabled && (this.mExternal.ConsumptionFunction.InputMode == MeterInputMode.BINARY_INPUTS))
                {
                    this.ProjectLinkTable = this.mExternal.InitializeExtraBIStructure(this.ProjectLinkTable, ref this.mExtraBI);
                }
                else if (this.mExternal.ConsumptionFunction.Enabled && (this.mExternal.ConsumptionFunction.InputMode == MeterInputMode.MODBUS_REGISTERS))
                {
                    // The MBM structure receives the link table and the value of
                    // SIG_KNX_PA_IU_C_MODE_DRY as given.
                    this.ProjectLinkTable = this.mExternal.InitializeExtraMBMStructure(this.ProjectLinkTable, ref this.mExtraMBM, SIG_KNX_PA_IU_C_MODE_DRY);
                }

                // Built after the helper is chosen, because CreateConversionsTable adds MBM
                // conversions only when ExternalExtraProtocol is already MBM.
                CreateConversionsTable();

                foreach (PALine line in mExternal.LinesList)
                {
                    foreach (PAUnit unit in line.UnitsList)
                    {
                        // Status objects of one indoor unit on one line, considered one signal
                        // index at a time.
                        List<PAObject> unitObjects = mExternal.EnabledPAObjects.Where(x => x.IsStatus && x.UnitID == unit.Index && x.LineIndex == line.Index).ToList();

                        foreach (int signalIndex in unitObjects.Select(x => x.SignalIndex).Distinct().ToList())
                        {
                            //Check for multiple same objects
                            List<PAObject> grouppedObjects = unitObjects.Where(x => x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();

                            // Only signals with two or more status objects for the same unit are
                            // merged; single ones keep their own ExternalID and conversion.
                            if (grouppedObjects.Count > 1)
                            {
                                List<int> extList = new List<int>();
                                List<int> convList = new List<int>();

                                foreach (PAObject groupObject in grouppedObjects)
                                {
                                    extList.Add(groupObject.ExternalID);
                                    convList.Add(groupObject.ConversionID);
                                }

                                // For example, two status objects of one unit sharing SignalIndex
                                // 17 with ExternalIDs 4 and 9 become one collection, and both
                                // objects then point at the collection index returned here.
                                int auxExternal = this.ProjectLinkTable.CreateLinkTableCollection(0, extList, convList); //0 is FIRST!!!

                                for (int i = 0; i < grouppedObjects.Count; i++)
                                {
                                    if (grouppedObjects[i].SignalIndex == signalIndex)
                                    {
                                        // Objects are found again by ConfigID and the updated
                                        // value is assigned back into the list slot.
                                        int findIndex = this.mExternal.EnabledPAObjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);

                                        if (findIndex != -1)
                                        {
                                            PAObject aux = this.mExternal.EnabledPAObjects[findIndex];
                                            aux.UseLinkTable = true;
                                            aux.ExternalID = (short)auxExternal;
                                            aux.ConversionID = 255; //255 will be harcoded for indicate 'NOT APPLY'
                                            this.mExternal.EnabledPAObjects[findIndex] = aux;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //REMOVE SIGNALINDEX AND INDEXRANGE VALUES FOR CONVERT TO MAPS EXTERNALID

                for (int i = 0; i < this.mInternal.EnabledKnxObjects.Count; i++)
                {
                    // The KNX ExternalID still equals the pair's position, because the collection
                    // step rewrote only the PA objects' ExternalIDs.
                    KnxComObject auxKnxObject = new KnxComObject(this.mInternal.EnabledKnxObjects[i]);
                    PAObject pAObject = mExternal.EnabledPAObjects[auxKnxObject.ExternalID];
                    int IUIndex = -1;
                    int OUIndex = -1;
                    int lineIndex = pAObject.LineIndex;
                    // An indoor-unit ID takes precedence; the relative index is counted among the
                    // enabled units or outdoor units of the object's own line, and both stay -1
                    // when neither ID is set.
                    if (pAObject.UnitID != -1) IUIndex = JalvirixPA.GetRelativeIUIndex(pAObject, mExternal.LinesList[lineIndex].EnabledUnitList);
                    else if (pAObject.OuID != -1) OUIndex = JalvirixPA.GetRelativeOUIndex(pAObject, mExternal.LinesList[lineIndex].EnabledOuUnits);

                    // After this the KNX ExternalID is an encoded PA identifier and no longer a
                    // list position.
                    auxKnxObject.ExternalID = (JalvirixPA.ConstructPAExternalID(pAObject, IUIndex, OUIndex, false));

                    this.mInternal.EnabledKnxObjects[i] = auxKnxObject;
                }
            }
            catch (Exception e)
            {
                // Any exception during preparation is logged and reported through the resource
                // error message, and the method returns false.
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds ActiveConversions from the internal protocol, then the external one, then the
        /// MBM helper when present, all appending into one shared list with the project's filters
        /// and operations.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                this.ActiveConversions = new List<Conversion>();
                // Mappings are taken directly from mRemappings.
                ActiveMappings = mRemappings;

                mInternal.CreateConversionsTable(mFilters, mOperations, this.ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, this.ActiveConversions);

                if (ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
                {
                    this.mExtraMBM.CreateConversionsTable(mFilters, mOperations, this.ActiveConversions);
                }
            }
            catch (Exception e)
            {
                // Failures are only logged, so PreXBLActions continues with whatever conversions
                // were added before the exception.
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// No work after the XBL build; this always succeeds.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// The &amp;&amp; stops after an internal failure, leaving that message. When the internal
        /// check passes, its message is overwritten by the external check's.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (this.mInternal.CheckObjectsAfterXblActions(out messageError) && this.mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            else return false;
        }

        /// <summary>
        /// The XBL information is not read; this always reports success.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        #endregion
    }
}
