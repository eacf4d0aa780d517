/*
 * Maps KNX communication objects onto MD objects for one gateway application, and keeps the two
 * object lists index-aligned, so position i in mInternal.KnxObjects and position i in
 * mExternal.MdObjects describe the same signal and share a ConfigID. Signals are generated rather
 * than edited. A fixed block of global signals comes first, then one block per enabled unit on
 * each enabled line, and the KNX option settings, the temperature mode and the consumption
 * settings decide which signals exist. Any setting change clears and rebuilds both lists, and user
 * data is carried over either by AddressesStorer lookups or by RestoreUserConfig, which matches
 * old and new objects on their MD indices. Before binary export, PreXBLActions copies the enabled
 * pairs, groups status objects into link tables and rewrites the KNX external IDs. Grid rows are
 * built from the internal columns followed by the external columns, and the host UI is notified
 * through the overridden events.
 */
using QuameTix.Common_classes;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MD;
using QuameTix.Protocols.MD.Models;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols;

namespace QuameTix.Projects.Internal_KNX.RT_AIR
{
    /// <summary>
    /// Project type that owns one KNX side (mInternal) and one MD side (mExternal) and coordinates
    /// them. Every method that adds, deletes or reorders objects changes both lists in the same
    /// way. Code that touches only one list breaks the index pairing that row population,
    /// validation and PreXBLActions depend on.
    /// </summary>
    public class IntesisProjectKnxMD_RT : IntesisProject
    {
        /// <summary>
        /// KNX side. It holds KnxObjects, the option objects (OperatingModeConfig, FanSpeedConfig,
        /// VanePositionConfig, TempSensorConfig) that decide which per-unit signals are generated,
        /// and the address settings used by GetDefaultGAValue.
        /// </summary>
        public InternalKnx_Hvac mInternal { get; set; }
        /// <summary>
        /// MD side. It holds the lines and their units, MdObjects, the enabled copies used for
        /// export, ConsumptionFunc, TemperatureMode and the MaxUnits limit set by
        /// UpdateProjectLicense.
        /// </summary>
        public ExternalMD mExternal { get; set; }

        /// <summary>
        /// Created only in PreXBLActions, and only when consumption is enabled with binary-input
        /// meters. Before that it is null, so CreateExtraXBLNode must not be called first.
        /// </summary>
        private ExternalBinaryInputs mExtraBI;
        /// <summary>
        /// Created only in PreXBLActions when consumption is enabled with MODBUS_TCP meters.
        /// CreateConversionsTable and CreateExtraXBLNode read it only after that choice has been
        /// made.
        /// </summary>
        private ExternalMbm mExtraMBM;

        /// <summary>
        /// These events are raised by direct invocation with no null check, so the host must
        /// subscribe before any rebuild, row edit or form event runs; otherwise a
        /// NullReferenceException is thrown.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        /// <summary>
        /// Raised when mInternal reports an auto-enumeration request; forwarded unchanged by
        /// AutoEnumKNXGroupAddress.
        /// </summary>
        public override event EventHandler AutoEnumKNXColMainHandler;
        /// <summary>
        /// Raised from StopUpdate when the external form asks the host to pause grid refreshes.
        /// </summary>
        public override event EventHandler StopUpdateSignalsGridView;

        public override PlatformGw Platform { get { return PlatformGw.RT_AIR; } }
        public override AppId ApplicationID => AppId.MD_AC_KNX;
        /// <summary>
        /// Read only by CheckProject, where false makes the check fail with
        /// ErrorCheckProject.GENERAL. Within this class it is only initialised to true.
        /// </summary>
        bool CheckKNXParams = true;
        /// <summary>
        /// Communication object handed over by InitializeExternalComms. It stays null until then,
        /// and LoadExternalConfigOptions passes it on as is.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// True when the external protocol is ACA. It is passed to ExternalMD and to the external
        /// form's license setup.
        /// </summary>
        private bool _isIxdalin;
        /// <summary>
        /// True when the external protocol is CARRIER. It switches the license table, order codes,
        /// slugs, wiring diagram name, model selector and protocol name override.
        /// </summary>
        private bool _isCarrier;

        /// <summary>
        /// The order of these steps matters. AddressesStorer must exist before any signal is
        /// created because CreateKNXMDObject reads it. The mInternal events are wired before
        /// anything can raise them. The two flags are computed before ExternalMD is built from
        /// them.
        /// </summary>
        public IntesisProjectKnxMD_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // Per-signal store of user group addresses, flags and enabled state, keyed by signal
            // and unit index. Because it lives outside the object lists, a full rebuild can hand
            // the addresses back through GetSendingGAFromMHUnit and GetFlagsFromMHUnit.
            AddressesStorer = new StoredHvacAddresses();

            mInternal = new InternalKnx_Hvac(initializeForm, DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            // When mInternal meets a default-address node while parsing XML, it calls
            // ParseDefaultGANode with that node as sender.
            mInternal.ParseDefaultGANode += ParseDefaultGANode;

            _isIxdalin = _external == External_Protocol.ACA;
            _isCarrier = _external == External_Protocol.CARRIER;
            mExternal = new ExternalMD(_isIxdalin, _isCarrier, initializeForm);
            defaultGAList = new List<GroupAddressMD>();

            // Adds a single OEM code of 0 to the list the base class exposes.
            OemCodes.Add(0);
        }


        /// <summary>
        /// Pure pass-through; it throws if the host has not subscribed to
        /// AutoEnumKNXColMainHandler.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler.Invoke(sender, e);
        }

        /// <summary>
        /// Rebuilds defaultGAList from the children of the XmlNode passed as sender. Each child
        /// must carry IU, SignalIdx and GA attributes. A missing attribute makes the indexer return
        /// null, and .Value then throws. A non-numeric IU or SignalIdx makes Convert.ToInt32 throw
        /// FormatException. Earlier entries are discarded first, so loading twice never duplicates
        /// them.
        /// </summary>
        private void ParseDefaultGANode(object sender, EventArgs e)
        {
            defaultGAList = new List<GroupAddressMD>();
            foreach (XmlNode node in (XmlNode)sender)
            {
                // A struct local must have every field assigned before it is used as a whole, so
                // all three fields are set before Add.
                GroupAddressMD gAddress;
                gAddress.IU = Convert.ToInt32(node.Attributes["IU"].Value);
                gAddress.signalIdx = Convert.ToInt32(node.Attributes["SignalIdx"].Value);
                gAddress.groupAddress = node.Attributes["GA"].Value;
                defaultGAList.Add(gAddress);
            }
        }

        private void UpdateGADefaultCollection(object sender, EventArgs e)
        {
            string lineaAct = (string)sender;
            int unitObjectIndex = (int)((MyEventArgs)e).Args[0];
            int iuIndex = this.mExternal.MdObjects[unitObjectIndex].UnitIndex;
            int signalIdx = this.mExternal.MdObjects[unitObjectIndex].SignalSpecIndex;
        }


        /// <summary>
        /// Global signal indices, used only with iuIndex -1. They overlap numerically with the
        /// per-unit indices below, so GetSignalName, GetDPTString and GetAllowedValues first branch
        /// on iuIndex and only then switch on these values.
        /// </summary>
        private const int SIG_KNX_MD_ALL_ONOFF = 0;
        private const int SIG_KNX_MD_ALL_OPMODE_HVAC = 1;
        private const int SIG_KNX_MD_ALL_OPMODE = 2;
        private const int SIG_KNX_MD_ALL_OPMODE_LEG = 3;
		private const int SIG_KNX_MD_ALL_FANSPEED = 4;
		private const int SIG_KNX_MD_ALL_FANSPEED_AUTO = 5;
        private const int SIG_KNX_MD_ALL_SETPOINT = 6;
        private const int SIG_KNX_MD_ALL_OPMODE_FORCE = 7;
        private const int SIG_KNX_MD_ALL_LOCK = 8;

        /// <summary>
        /// Per-unit signal indices, mostly in control (_C) and status (_S) pairs. They are keys for
        /// AddressesStorer, the default group address, the description, the DPT text and the
        /// allowed-values text, so renumbering them moves stored user addresses onto other signals.
        /// </summary>
        private const int SIG_KNX_MD_IU_COMM_ERR_S = 0;

		private const int SIG_KNX_MD_IU_ON_OFF_C = 1;
		private const int SIG_KNX_MD_IU_ON_OFF_S = 2;

		private const int SIG_KNX_MD_IU_OPMODE_HVAC_C = 3;
		private const int SIG_KNX_MD_IU_OPMODE_HVAC_S = 4;

        private const int SIG_KNX_MD_IU_OPMODE_C = 5;
        private const int SIG_KNX_MD_IU_OPMODE_S = 6;

		private const int SIG_KNX_MD_IU_OPMODE_LEG_C = 7;
		private const int SIG_KNX_MD_IU_OPMODE_LEG_S = 8;

        private const int SIG_KNX_MD_IU_MODE_COOL_HEAT_C = 9;
        private const int SIG_KNX_MD_IU_MODE_COOL_HEAT_S = 10;

		private const int SIG_KNX_MD_IU_AUTO_MODE_C = 11;
		private const int SIG_KNX_MD_IU_AUTO_MODE_S = 12;

		private const int SIG_KNX_MD_IU_HEAT_MODE_C = 13;
		private const int SIG_KNX_MD_IU_HEAT_MODE_S = 14;

		private const int SIG_KNX_MD_IU_COOL_MODE_C = 15;
		private const int SIG_KNX_MD_IU_COOL_MODE_S = 16;

        private const int SIG_KNX_MD_IU_FAN_MODE_C = 17;
        private const int SIG_KNX_MD_IU_FAN_MODE_S = 18;

        private const int SIG_KNX_MD_IU_DRY_MODE_C = 19;
        private const int SIG_KNX_MD_IU_DRY_MODE_S = 20;

        private const int SIG_KNX_MD_IU_TEMP_SETPOINT_C = 21;
        private const int SIG_KNX_MD_IU_TEMP_SETPOINT_S = 22;

		private const int SIG_KNX_MD_IU_FAN_SPEED_ENUM_C = 23;
		private const int SIG_KNX_MD_IU_FAN_SPEED_ENUM_S = 24;

        private const int SIG_KNX_MD_IU_FAN_SPEED_SCAL_C = 25;
        private const int SIG_KNX_MD_IU_FAN_SPEED_SCAL_S = 26;

        private const int SIG_KNX_MD_IU_FAN_SPEED_LOW_C = 27;
        private const int SIG_KNX_MD_IU_FAN_SPEED_LOW_S = 28;

        private const int SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_C = 29;
        private const int SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_S = 30;

        private const int SIG_KNX_MD_IU_FAN_SPEED_HIGH_C = 31;
        private const int SIG_KNX_MD_IU_FAN_SPEED_HIGH_S = 32;

		private const int SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_C = 33;
        private const int SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_S = 34;

        private const int SIG_KNX_MD_IU_VANE_POS_SWING_C = 35;
        private const int SIG_KNX_MD_IU_VANE_POS_SWING_S = 36;

		private const int SIG_KNX_MD_IU_AC_AMB_TEMP_S = 37;

        private const int SIG_KNX_MD_IU_KNX_AMB_TEMP_C = 38;

        private const int SIG_KNX_MD_IU_UNIT_ERROR_S = 39;

		private const int SIG_KNX_MD_IU_REMOTE_LOCK_C = 40;
		private const int SIG_KNX_MD_IU_REMOTE_LOCK_S = 41;

		private const int SIG_KNX_MD_IU_FORCE_OP_MODE_C = 42;
		private const int SIG_KNX_MD_IU_FORCE_OP_MODE_S = 43;

        /// <summary>
        /// Consumption indices. They exist only while ConsumptionFunc is enabled: the three general
        /// ones in GENERAL_CONSUMPTION mode, otherwise the six heat and cool ones.
        /// </summary>
        private const int SIG_KNX_MD_CONS_YESTERDAY = 44;
        private const int SIG_KNX_MD_CONS_TODAY = 45;
        private const int SIG_KNX_MD_CONS_TOTAL = 46;

        private const int SIG_KNX_MD_CONS_YESTERDAY_HEAT = 47;
        private const int SIG_KNX_MD_CONS_TODAY_HEAT = 48;
        private const int SIG_KNX_MD_CONS_TOTAL_HEAT = 49;

        private const int SIG_KNX_MD_CONS_YESTERDAY_COOL = 50;
        private const int SIG_KNX_MD_CONS_TODAY_COOL = 51;
        private const int SIG_KNX_MD_CONS_TOTAL_COOL = 52;

        /// <summary>
        /// One persisted default-address entry, written to and read from DefaultGAElement nodes
        /// with the attributes IU, SignalIdx and GA.
        /// </summary>
        struct GroupAddressMD
        {
            public int IU;
            public int signalIdx;
            public string groupAddress;
        }

        /// <summary>
        /// Builds a three-level address text from unit and signal. For a global signal (iuIndex
        /// -1), the shifted signal number becomes the raw address value. For a unit, two units
        /// share one middle level: even units use ids from 1 up and odd units use ids from 100 up.
        /// Example: iuIndex 5, signalIdx 3 gives 4 after the shift, and because 5 is odd the id is
        /// 4-1+100=103. The plane is 5/16+1=1 and the line is (5/2)%8=2, so the text is "1/2/103".
        /// iuIndex 18, signal 0 gives "2/1/1".
        /// </summary>
        private string GetDefaultGAValue(int iuIndex, int signalIdx)
        {
            // Shifts the index to start at 1, so an even unit's first signal gets id 1 rather than
            // 0.
            signalIdx = signalIdx + 1;

            ushort newGa;
            if (iuIndex == -1)
            {
                newGa = (ushort)(signalIdx);
            }
            else
            {
                // Odd units undo the shift and add 100, so unit 4 (ids 1..53) and unit 5 (ids
                // 100..152) never collide on the same line.
                int id = (iuIndex % 2 == 0) ? signalIdx : signalIdx - 1 + 100;
                // Every 16 units move to the next first level: units 0..15 get 1, units 16..31 get
                // 2.
                int plane = (iuIndex / 16) + 1;
                // Pairs of units share a middle level, and it wraps every 8 pairs: units 0-1 get
                // 0, units 2-3 get 1, and units 16-17 get 0 again under the next first level.
                int line = (iuIndex / 2) % 8;
                JalvirixKnx.ConvertStringToKNXAddress(plane.ToString() + "/" + line.ToString() + "/" + id.ToString(), out newGa);
            }

            // Both branches format the address with three levels, honouring the
            // UseExtendedAddresses setting.
            return JalvirixKnx.ConvertKNXAddressToString(newGa, 3, mInternal.UseExtendedAddresses);
        }

        /// <summary>
        /// Default-address entries filled by ParseDefaultGANode. GetInternalXMLNode writes them
        /// back only when the list is non-empty.
        /// </summary>
        List<GroupAddressMD> defaultGAList;


        public override bool Serie700Allowed()
        {
            return true;
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Only the _isCarrier variant has a named wiring diagram; the others return an empty
        /// string.
        /// </summary>
        public override string WiringDiagramName()
        {
            if (_isCarrier)
            {
                return "CAR-AC-KNX";
            }

            return string.Empty;
        }

        /// <summary>
        /// Both slugs depend only on _isCarrier.
        /// </summary>
        public override string LinkSlug => _isCarrier ? "" : "link-app";
        public override string DiagramSlug => _isCarrier ? "connection-diagram-car" : "connection-diagram";

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);

            return;
        }

        /// <summary>
        /// The DefaultGA element is appended to the caller's node, not to the element mInternal
        /// returns. It is omitted when defaultGAList is empty, so a project saved with no entries
        /// reloads with an empty list.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            XmlElement internalProt = mInternal.GetXMLProtocol(node, xDoc);
            if (defaultGAList.Count > 0)
            {
                XmlElement defaultGANode = xDoc.CreateElement("DefaultGA");
                foreach (GroupAddressMD element in defaultGAList)
                {
                    XmlElement elementNode = xDoc.CreateElement("DefaultGAElement");
                    elementNode.SetAttribute("IU", element.IU.ToString());
                    elementNode.SetAttribute("SignalIdx", element.signalIdx.ToString());
                    elementNode.SetAttribute("GA", element.groupAddress);
                    defaultGANode.AppendChild(elementNode);
                }
                node.AppendChild(defaultGANode);
            }
            return internalProt;
        }


        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);

            return;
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
        /// Depends on PreXBLActions having set ExternalExtraProtocol and created the matching
        /// helper. BI uses mExtraBI, and every other value goes to mExtraMBM, which exists only
        /// after the MBM branch of PreXBLActions.
        /// </summary>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            if (ExternalExtraProtocol == ExternalExtra_Protocol.BI)
                return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError);
            else
                return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError);
        }

        /// <summary>
        /// Builds the export view of the project. It enables meters that have unit assignments,
        /// copies every enabled KNX/MD pair into the enabled lists, mounts lines and units,
        /// prepares the extra meter structure, builds conversions, merges duplicate status signals
        /// per unit into link tables, and rewrites KNX external IDs into MD addressing. Any
        /// exception is logged and turns into false with a resource message. Whatever was built
        /// before the failure is left in place.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Both the old link table and the extra protocol choice are reset, so a previous
                // export's settings never leak into this one.
                ProjectLinkTable.ClearTable();
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;

                // In binary-input mode, a meter counts as enabled exactly when some assignment
                // names its index and has at least one unit. The flag is written on the configured
                // meter itself, and a new EnergyMeter built from it is added to mExtraBI. Example:
                // two meters and one assignment {MeterIndex 1, UnitIdxs [3]} give meter 0 disabled
                // and meter 1 enabled.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    mExtraBI = new ExternalBinaryInputs();
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                    int meterIdx = 0;
                    foreach (EnergyMeter em in mExternal.ConsumptionFunc.Meters)
                    {
                        // Any runs immediately inside the loop, so the lambda sees the current
                        // meterIdx, which tracks the position in Meters.
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => ((x.MeterIndex == meterIdx) && (x.UnitIdxs.Count > 0))))
                            em.Enabled = true;
                        else
                            em.Enabled = false;
                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(em));
                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS_TCP)
                {
                    // Only the Enabled flags of the meters change here. EnabledMbmObjects starts
                    // empty and mExtraMBM is passed by ref to InitializeExtraMBMStructure later.
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
					//Para configurar un TCP-Client a través de una Puerta SeriE-Ethernet, hay que utilizar el protocolo MBS.
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS);
                    mExtraMBM.EnabledMbmObjects = new List<Protocols.MB.MbmObject>();
                    int meterIdx = 0;
                    foreach (EnergyMeter em in mExternal.ConsumptionFunc.Meters)
                    {
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => ((x.MeterIndex == meterIdx) && (x.UnitIdxs.Count > 0))))
                            em.Enabled = true;
                        else
                            em.Enabled = false;
                        meterIdx++;
                    }
                }

                // A fresh table replaces the one cleared above, so the collection indices returned
                // by CreateLinkTableCollection start from this export.
                ProjectLinkTable = new LinkTable();
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledMDObjects = new List<Protocols.MD.MdObject>();

                // ENABLED ONLY
                for (int i_cfg = 0; i_cfg < mInternal.KnxObjects.Count; i_cfg++)
                {
                    // Disabled pairs are skipped on both sides at once, so the two enabled lists
                    // stay the same length and in the same order.
                    if (mInternal.KnxObjects[i_cfg].Enabled)
                    {
                        KnxComObject tempKnx = new KnxComObject(mInternal.KnxObjects[i_cfg]);
                        // Example: with Enabled flags [true, false, true], the KNX objects of
                        // configs 0 and 2 get ExternalID 0 and 1, and the MD objects of configs 0
                        // and 2 land at enabled positions 0 and 1.
                        tempKnx.ExternalID = (short)mInternal.EnabledKnxObjects.Count; // external ID should refer to the existing (enabled) MD objects
                        mInternal.EnabledKnxObjects.Add(tempKnx);

                        // Uses the same i_cfg on MdObjects, relying on the index pairing. The MD
                        // copy's ExternalID is its own position in EnabledMDObjects.
                        mExternal.EnabledMDObjects.Add(new Protocols.MD.MdObject(mExternal.MdObjects[i_cfg]) { ExternalID = (short)mExternal.EnabledMDObjects.Count });

                    }
                }
                // MOUNT THE MD UNITS & LINES ARRAY
                mExternal.MountLinesUnitsArray();
                // Runs after MountLinesUnitsArray, which lays out lines and units from the enabled
                // objects just collected.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    mExternal.InitializeExtraBIStructure(ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS_TCP)
                {
                    // The Modbus structure takes the value of SIG_KNX_MD_IU_FAN_MODE_C, 17, as its
                    // conversion index.
                    mExternal.InitializeExtraMBMStructure(ref mExtraMBM, SIG_KNX_MD_IU_FAN_MODE_C);
                }
                // Called after the extra-protocol branch so that CreateConversionsTable can see
                // ExternalExtraProtocol and include mExtraMBM when needed.
                CreateConversionsTable(); //Because there can only be one IU, the conversions table is only created once

                // FOR EACH MD UNIT, used by several signals (those signals will be virtualized)
                foreach (MdLine actualLine in mExternal.LinesList)
                {
                    // Only enabled units are grouped. Status objects are chosen by UnitIndex
                    // alone, so a unit's objects are found by the index the unit carries.
                    foreach (MdUnit unit in actualLine.EnabledUnitList)
                    {
                        List<Protocols.MD.MdObject> grouppedObjects = new List<Protocols.MD.MdObject>();
                        List<Protocols.MD.MdObject> unitObjects = (from x in this.mExternal.EnabledMDObjects where (x.IsStatus && x.UnitIndex == unit.Index) select x).ToList();
                        // Each distinct SignalIndex among the unit's status objects is tried once
                        // as a group key.
                        foreach (int signalIndex in (from x in unitObjects select x.SignalIndex).Distinct().ToList())
                        {

                            // SignalIndex -1 is excluded, so objects without an MD signal are
                            // never merged even when several exist.
                            grouppedObjects = (from x in unitObjects where (x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1) select x).ToList();
                            // A lone status object keeps its own ExternalID and conversion; only
                            // groups of two or more become link-table collections.
                            if (grouppedObjects.Count > 1)
                            {
                                List<int> linkedIndexes = new List<int>();
                                List<int> conversionIndexes = new List<int>();
                                foreach (Protocols.MD.MdObject obj in grouppedObjects)
                                {
                                    linkedIndexes.Add(obj.ExternalID);
                                    conversionIndexes.Add(obj.ConversionID);
                                }

                                // linkedIndexes holds the members' enabled positions and
                                // conversionIndexes their conversions, in the same order. Example:
                                // two status objects at positions 7 and 9 with conversions 5 and 6
                                // create one collection from [7, 9] and [5, 6].
                                int linkedTableIndex = ProjectLinkTable.CreateLinkTableCollection((ushort)LinkTable.LinkType.DEFAULT, linkedIndexes.ToList(), conversionIndexes.ToList()); // Take care! Hardcode for SINGLE ALARM Compression

                                for (int i = 0; i < grouppedObjects.Count; i++)
                                {
                                    if (grouppedObjects[i].SignalIndex == signalIndex)
                                    {
                                        // Looks the member up by ConfigID, because its position in
                                        // EnabledMDObjects is what must be replaced.
                                        int realIndex = mExternal.EnabledMDObjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);
                                        if(realIndex != -1)
                                        {
                                            // The member is rebuilt and stored back into the list.
                                            // The objects held in unitObjects keep their original
                                            // ExternalID and ConversionID, so later groups for
                                            // other signals still read the original values.
                                            Protocols.MD.MdObject tempObj = new Protocols.MD.MdObject(mExternal.EnabledMDObjects[realIndex]);
                                            tempObj.UseLinkTable = true;
                                            tempObj.ExternalID = (short)linkedTableIndex;
                                            // The member now points at the collection index
                                            // through ExternalID. Its own conversion is set to 255
                                            // because its conversion id now sits in the
                                            // collection's list.
                                            tempObj.ConversionID = 255;
                                            mExternal.EnabledMDObjects[realIndex] = tempObj;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Translate KNX internal IDs to local IU ID
                for (int knxIndex = 0; knxIndex < mInternal.EnabledKnxObjects.Count; knxIndex++)
                {
                    // At this point ExternalID is still the enabled position set during the copy
                    // loop. Link-table rewriting changed MD objects in place without moving them,
                    // so the position is still valid.
                    KnxComObject tempKnx = new KnxComObject(mInternal.EnabledKnxObjects[knxIndex]);
                    Protocols.MD.MdObject tempMd = new Protocols.MD.MdObject(mExternal.EnabledMDObjects[tempKnx.ExternalID]);

                    // Global objects keep -1; for unit objects, the unit's position among its
                    // line's enabled units replaces the configured unit index.
                    int relativeUnitIdx = -1;
                    int lineIdx = tempMd.LineIndex;
                    if (tempMd.UnitIndex != -1)
                        relativeUnitIdx = JalvirixMD.GetRelativeIUIndex(tempMd, mExternal.LinesList[lineIdx].EnabledUnitList);

                    // The final KNX ExternalID comes from the MD object and the relative unit
                    // index, so it no longer refers to a list position.
                    tempKnx.ExternalID = JalvirixMD.ConstructMDExternalID(tempMd, relativeUnitIdx);
                    mInternal.EnabledKnxObjects[knxIndex] = tempKnx;
                }

            } catch (Exception ex)
            {
                // The error is logged and false is returned; link table and enabled lists may be
                // half-built after a failure.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }
        // Conversions allowed (3 Remaps of strings, fan speed, temperature)
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;

                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                if (ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
                    mExtraMBM.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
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
        /// Short-circuit evaluation means mExternal is checked only when mInternal passes. On
        /// failure messageError holds the message of whichever check ran last.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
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
        /// Non-numeric text and -1 give 64 units, T1 gives 16, T2 gives 64 and XXS gives 4. Any
        /// other number gives 4 for _isCarrier and 16 otherwise. The KNX limits are then derived
        /// from MaxUnits.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out int converted))
            {
                switch (converted)
                {
                    case -1: mExternal.MaxUnits = 64; break;
                    case (int)License.T1_LICENSE: mExternal.MaxUnits = 16; break;
                    case (int)License.T2_LICENSE: mExternal.MaxUnits = 64; break;
                    case (int)License.XXS_LICENSE: mExternal.MaxUnits = 4; break;
                    default: mExternal.MaxUnits = _isCarrier ? 4 : 16; break;
                }
            }
            else mExternal.MaxUnits = 64;

            // A budget of 100 objects per unit. Example: T1 gives 16 units and 1600 objects.
            mInternal.MaxObjects = mExternal.MaxUnits * 100;
            // Associations are capped at twice the group-address limit mInternal already holds.
            mInternal.MaxAssociations = mInternal.MaxGAddress * 2;
            mInternal.UpdateProjectLicense();
        }

        public override int GetMaxLicense()
        {
            return _isCarrier ? (int)License.XXS_LICENSE : (int)License.T2_LICENSE;
        }

        /// <summary>
        /// -1 is the value UpdateProjectLicense maps to 64 units, so non-_isCarrier projects
        /// default to the largest limit.
        /// </summary>
        internal override int GetProjectLicense()
        {
            return _isCarrier ? (int)License.XXS_LICENSE : -1;
        }

        internal override int[] GetProjectLicenses()
        {
            if (_isCarrier)
            {
                return new int[]{ (int)License.XXS_LICENSE };
            }

            return new int[]{ (int)License.T1_LICENSE, (int)License.T2_LICENSE, (int)License.XXS_LICENSE };
        }

        internal override bool IsCarrier()
        {
            return _isCarrier;
        }

        internal override string OverridedNameProtocol()
        {
            if (_isCarrier)
                return "CAR";
            return null;
        }

        /// <summary>
        /// Counts enabled KNX objects over the whole list, global signals included.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            foreach (KnxComObject tObject in mInternal.KnxObjects)
            {
                if (tObject.Enabled) activeSignals++;
            }

            return activeSignals;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }


        /// <summary>
        /// Text label for a license value. -1 is a valid number and falls to the default branch, so
        /// it reads "16 Indoor Units"; only non-numeric text gives "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out int converted))
            {
                switch (converted)
                {
                    case (int)License.T1_LICENSE: return "16 Indoor Units";
                    case (int)License.T2_LICENSE: return "64 Indoor Units";
                    case (int)License.XXS_LICENSE: return "4 Indoor Units";
                    default: return "16 Indoor Units";
                }
            }
            return "-";
        }

        /// <summary>
        /// Like GetLicenseComment, but an unknown number gives "-" instead of a unit count.
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            if (int.TryParse(appLicense, out int converted))
            {
                switch (converted)
                {
                    case (int)License.T1_LICENSE: return "Small";
                    case (int)License.T2_LICENSE: return "Medium";
                    case (int)License.XXS_LICENSE: return "XXS";
                    default: return "-";
                }
            }
            return "-";
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }
        /// <summary>
        /// Rebuilds all signals while keeping user settings. The snapshots are taken first because
        /// InitializeSignals clears the live lists, and RestoreUserConfig then copies settings onto
        /// the regenerated objects that match.
        /// </summary>
        private void InitializeAndRestore()
        {
            List<KnxComObject> userKNXObjects = mInternal.KnxObjects.ToList();
            List<Protocols.MD.MdObject> usermdObjects = mExternal.MdObjects.ToList();

            InitializeSignals(mExternal.LinesList, new EventArgs());

            RestoreUserConfig(userKNXObjects, usermdObjects);
        }
        /// <summary>
        /// The changed cell's model travels as sender and is handed on as the event's sender.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel args = (CellModificationModel)sender;
            UpdateThisSignalGridView(args, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The first cell holds the 1-based ConfigID, which is converted to a list index. Control
        /// rows show only the W flag and status rows show R and T. The description, values, DPT and
        /// flag columns are then locked, and the listening and sending columns stay editable.
        /// External columns are addressed at mInternal.ColumnsCount plus the external column index.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Example: a first cell of "5" selects MdObjects[4].
            int objectIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            if (!mExternal.MdObjects[objectIndex].IsStatus) // control signal
            {
                // Only R and T are blanked for control rows. U and RI keep whatever the row
                // already shows.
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

            //Permanent Readonly columns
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

            // Row cells are laid out internal columns first, so every external column index is
            // offset by the number of internal columns.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per KnxObjects index while holding UpdateSignalsMutex, so a rebuild
        /// cannot clear the lists halfway through. The mutex is released on both the success and
        /// the error path. On error, rows is null and the message carries the exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            UpdateSignalsMutex.WaitOne();

            List<DataGridViewRow> tempDatagridRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow indexDataRow = new DataGridViewRow();
                    // Internal cells go first and external cells second. Every column offset used
                    // by CheckThisRowSpecific, UpdateObjectsFromRowInfo and ValidateCell assumes
                    // this order.
                    mInternal.PopulateRow(ref indexDataRow, i);
                    mExternal.PopulateRow(ref indexDataRow, i);

                    // ConversionsEnabled returns false in this class, so the two conversion cells
                    // are added only where a subclass turns it on.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref indexDataRow, i);
                    }

                    //PopulateRow 2nd part
                    Color rowBackColor = GetRowBackColor(i);
                    // Every cell gets the same colours: the back colour from the base class and
                    // the grey disabled fore colour when the object's device is disabled.
                    Color rowForeColor = GetRowForeColor(i);
                    foreach (DataGridViewCell clone in indexDataRow.Cells)
                    {
                        clone.Style.BackColor = rowBackColor;
                        clone.Style.ForeColor = rowForeColor;
                    }

                    tempDatagridRows.Add(indexDataRow);
                    // Hides the row when HideDisabledRows is set and the object is disabled on
                    // either side.
                    ApplyRowVisualization(indexDataRow, i);

                    // Apply Read/Write specific edition permissions
                    CheckThisRowSpecific(indexDataRow, -1, tempDatagridRows.Count - 1);
                }
            }
            catch (Exception e)
            {
                // Logs, returns null rows with the message, and releases the mutex before
                // returning false.
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }

            rows = tempDatagridRows;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();

            return true;
        }
        /// <summary>
        /// Adds a text cell with the conversion summary and, to its right, a button cell showing
        /// the enabled text or "-". Clicking the button opens frmSelectConversion for the row's KNX
        /// and MD objects. Saving replaces their conversions, refreshes both cells and raises
        /// UpdateNeedSave. Virtual rows get a read-only button.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell extraParam;

            DataGridViewTextBoxCell cellConversion = new DataGridViewTextBoxCell();
            cellConversion.Value = "";
            extraParam = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) =>
                {
                    Control button = (Control)o;
                    DataGridViewCell selectedCell = ((DataGridView)button.Parent.Parent).SelectedCells[0];
                    // The handler overwrites the captured parameter i with the index of the
                    // selected row, so it edits the row the user selected rather than the row it
                    // was built for.
                    i = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                    // Relies on the conversion text cell sitting directly left of the button,
                    // which the Add order at the end of this method sets up.
                    DataGridViewCell cellValue = ((DataGridView)button.Parent.Parent).Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];
                    ConversionObject knxObject = new ConversionObject(mInternal.KnxObjects[i]);
                    ConversionObject mdObject = new ConversionObject(mExternal.MdObjects[i]);
                    // Passes both objects wrapped as ConversionObject instances with the KNX and
                    // MH protocol kinds. The dialog is disposed when the using block ends.
                    using (frmSelectConversion frmConv = new frmSelectConversion(mFilters, mOperations, knxObject, mdObject, Internal_Protocol.KNX, External_Protocol.MH))
                    {
                        frmConv.StartPosition = FormStartPosition.CenterParent;
                        frmConv.ShowDialog();
                        if (frmConv.SaveResults)
                        {
                            mInternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[i], frmConv.InternalObject);
                            mExternal.MdObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MdObjects[i], frmConv.ExternalObject);
                            // The text cell shows the summary only when at least one filter or
                            // operation remains on either side; otherwise both cells are reset.
                            if (frmConv.InternalObject.FilterIDs.Count > 0 || frmConv.InternalObject.OperationIDs.Count > 0 ||
                                frmConv.ExternalObject.FilterIDs.Count > 0 || frmConv.ExternalObject.OperationIDs.Count > 0)
                            {
                                cellValue.Value = JalvirixConversion.CreateStringFromConversions(frmConv.InternalObject.FilterIDs, frmConv.InternalObject.OperationIDs, frmConv.ExternalObject.FilterIDs, frmConv.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            } else {
                                cellValue.Value = "";
                                e.Text = "-";
                            }

                            // Raised only when the dialog reports SaveResults.
                            UpdateNeedSave("", e);
                        }
                    }
                    // The click is marked handled whether or not the user saved.
                    e.Handled = true;
                }
            };

            // The initial display uses the same rule as the click handler: any filter or operation
            // on either object counts as enabled.
            if (mInternal.KnxObjects[i].FilterIDs.Count > 0 || mInternal.KnxObjects[i].OperationIDs.Count > 0 ||
                                mExternal.MdObjects[i].FilterIDs.Count > 0 || mExternal.MdObjects[i].OperationIDs.Count > 0)
            {
                cellConversion.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs, mExternal.MdObjects[i].FilterIDs, mExternal.MdObjects[i].OperationIDs);
                extraParam.Value = Properties.Resources.text_enabled;
            } else {
                extraParam.Value = "-";
            }
            row.Cells.Add(cellConversion);
            row.Cells.Add(extraParam);

            // Virtual rows cannot open the dialog because their button cell is read-only.
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                extraParam.ReadOnly = true;
            }
        }




        /// <summary>
        /// Splits the edited row into its internal part (cells 0 to Ni-1) and its external part
        /// (cells Ni to Ni+Ne-1), where Ni and Ne are the column counts. Each part is saved under
        /// the row's ConfigID, and the address is then stored so that later rebuilds keep it.
        /// Example: with Ni 12 and Ne 6, cells 0..11 go to mInternal and cells 12..17 to mExternal.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tmpRow = new DataGridViewRow();
            int objCfgId = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // The cell's Value is copied explicitly after Clone, so the saved row always
                // carries what the grid shows.
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tmpRow.Cells.Add(tempCell);
            }

            mInternal.SaveThisRow(tmpRow, objCfgId);

            tmpRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tmpRow.Cells.Add(tempCell);
            }

            mExternal.SaveThisRow(tmpRow, objCfgId);
            // Runs after SaveThisRow so that the stored address reflects the edited KNX object.
            StoreUserAddress(objCfgId);
        }

        /// <summary>
        /// Records the sending address, enabled state, listening addresses and flag string of one
        /// KNX object. The key is the MD object's SignalSpecIndex and UnitIndex with PortIndex -1.
        /// CreateKNXMDObject later looks the same key up, which is how edits survive a
        /// regeneration.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            string knxGAs = JalvirixKnx.GetListeningGAString(mInternal.KnxObjects[idxConfig].ListeningGAList);
            string flags = JalvirixKnx.GetFlagsStringFromObject(mInternal.KnxObjects[idxConfig]);
            HvacCharacter ch = new HvacCharacter
            {
                Signal = mExternal.MdObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.MdObjects[idxConfig].UnitIndex,
                PortIndex = -1
            };

            AddressesStorer.AddItem(ch, mInternal.KnxObjects[idxConfig].SendingGA.AddressString, mInternal.KnxObjects[idxConfig].Enabled, false, knxGAs, flags);
        }

        /// <summary>
        /// Removes the same index from both lists and renumbers both sides, so the pairing and
        /// ConfigID-as-index hold afterwards. Callers that delete several objects go in descending
        /// ConfigID order, so the indices still to be deleted do not shift.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.MdObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Users can never delete a row directly; objects appear and disappear only through signal
        /// regeneration.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.KnxObjects[index].IsVirtual)
                return true;

            return false;
        }

        internal bool IsControl(int index)
        {
            if(!mExternal.MdObjects[index].IsStatus)
            { return true; }
                return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.KnxObjects[index].IsGeneral)
                return true;
            return false;
        }

        /// <summary>
        /// Alternates the template colour on the parity of groupID: even gives GetBaseColor(5,
        /// false) and odd gives GetBaseColor(5, true).
        /// </summary>
        private Color GetColorTemplate(int groupID, bool dark)
        {
            if (groupID % 2 == 0)
                return JalvirixColors.GetBaseColor(5, false);
            return JalvirixColors.GetBaseColor(5, true);
        }

        /// <summary>
        /// The fore colour depends only on whether the MD object's device is enabled; every other
        /// row is black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MdObjects[objectIndex])) return JalvirixColors.FORE_CELL_DISABLED;

            return Color.Black;
        }

        /// <summary>
        /// Checks are made in a fixed order, and the first failure decides the error kind: no
        /// enabled object gives NO_SIGNALS, then the KNX parameters and the MD parameters give
        /// GENERAL, then the license gives LICENSE, and finally per-object checks give SIGNAL.
        /// firstError stays -1 only when every object passes.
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

            if (!CheckKNXParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }

            if (!mExternal.CheckMDParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // CheckObjects returns "0" for success, and mInternal sets firstError when an object
            // fails.
            errorMessage = CheckObjects(ref firstError);
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }

            error = ErrorCheckProject.SIGNAL;
            return false;
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Prepares the embedded KNX form. Vane position options are shown, the fan-speed auto
        /// option is disabled and the vane text uses the auto-swing wording. Each option event
        /// handler stores the new option object and rebuilds every signal.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalKNX_HVAC formInternal = (frmInternalKNX_HVAC)GetInternalForm();
            formInternal.UpdateInfo += UpdateInfoInternal;

            // A Form must not be top-level to be hosted inside another control, so TopLevel is
            // cleared before docking.
            formInternal.TopLevel = false;
            formInternal.AutoScroll = true;
            formInternal.Dock = DockStyle.Fill;

            formInternal.SetVanesPosition(true);
            formInternal.SetFanSpeedAutoEnabled(false);
            formInternal.SetVanesPositionText(KnxVanePositionTextMode.VANEPOS_AUTOSWING);
            formInternal.UpdateOpMode += UpdateOpMode;
            formInternal.UpdateFanSpeed += UpdateFanSpeed;
            formInternal.UpdateVanePos += UpdateVanePos;
            formInternal.UpdateTempSensor += UpdateTempSensor;
            return formInternal;
        }

        /// <summary>
        /// Subscribes the unit, line, temperature, consumption and stop handlers, then passes the
        /// internal protocol kind and turns the consumption UI on before embedding the form.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMD formExternal = (frmExternalMD)GetExternalForm();

            formExternal.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            formExternal.ModifyLineNoUpdate += ModifyLineNoUpdate;
            formExternal.AddRemoveUnit += AddRemoveUnit;
            formExternal.ModifyUnit += ModifyUnit;
            formExternal.InitializeMDLine += InitializeMDLine;
            formExternal.UpdateTemperatureMode += UpdateTemperatureMode;
            formExternal.UpdateConsumptionFunction += UpdateConsumptionFunction;
            formExternal.StopUpdate += StopUpdate;

            formExternal.SetInternalProtocol(_internalProtocol);
            formExternal.SetConsumptionEnabled(true);

            formExternal.TopLevel = false;
            formExternal.AutoScroll = true;
            formExternal.Dock = DockStyle.Fill;

            return formExternal;
        }

        /// <summary>
        /// Checks only enabled objects, in list order, and returns the first result that is not
        /// "0"; "0" means every object passed.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<KnxComObject> enabledObjects = (from x in mInternal.KnxObjects where (x.Enabled) select x).ToList();

            for (int i = 0; i < enabledObjects.Count(); i++)
            {
                string fin = mInternal.CheckProjectObjects(enabledObjects[i], ref firstError);
                if (fin != "0")
                {
                    return fin;
                }
            }

            return "0";
        }

        /// <summary>
        /// Fills the enabled lists only so that both sides can count what would be exported. KNX
        /// copies get their position as ExternalID, while the MD entries are the configured objects
        /// themselves. The lists are cleared only on success; after a failure they keep this
        /// content until PreXBLActions or another call rebuilds them.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledMDObjects = new List<Protocols.MD.MdObject>();
            for (int knxIdx = 0; knxIdx < mInternal.KnxObjects.Count; knxIdx++)
            {
                if (mInternal.KnxObjects[knxIdx].Enabled == true)
                {
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[knxIdx]) { ExternalID = (short)mInternal.EnabledKnxObjects.Count });
                    mExternal.EnabledMDObjects.Add(mExternal.MdObjects[knxIdx]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledMDObjects.Clear();
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Lines starting with "0" are treated as KNX values and all others as MD values. Any parse
        /// exception is logged, and id and value are both set to -1 so callers can recognise the
        /// failure.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.StartsWith("0")) //En este caso, la línea proviene del protocolo KNX (Internal)
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error Parsing console COV. Error: " + e.Message, 0);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 1 selects the KNX side and every other column the MD side. Errors are logged and
        /// give an empty line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                if (columnIndex == 1) //Internal KNX object selected
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return line;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Same column rule as CreateUpdateValueLine. A failure on either side gives an empty
        /// string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                if (columnIndex == 1) //KNX object selected
                {
                    return mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    return mExternal.CreateExternalAskValueLine(objConfigID);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns the KNX line followed by the MD line. If either throws, both entries are empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception e)
            {
                string[] lines = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return lines;
            }
        }

        public override string GetExternalPrefix()
        {
            return mExternal.GetPrefix();
        }

        /// <summary>
        /// Builds KNX and MD objects from each imported row, with the MD columns starting at
        /// mInternal.ColumnsCount. It then merges them into the current signals through
        /// RestoreUserConfig, so only rows whose MD indices match an existing object change
        /// anything. Only enabled state, addresses and U/T/RI flags are taken over.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1; // not used
            try
            {
                List<KnxComObject> tempInternalList = new List<KnxComObject>();
                List<Protocols.MD.MdObject> tempExternalList = new List<Protocols.MD.MdObject>();
                for (int i = 0; i < excelRows.Count; i++)
                {
                    tempInternalList.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.KnxObjects.Count, false));
                    // The imported MD object pairs with the KNX object built from the same row,
                    // which is the pairing RestoreUserConfig expects.
                    tempExternalList.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.MdObjects.Count, false));
                }
                RestoreUserConfig(tempInternalList, tempExternalList);

                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception e)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates an imported row in two stages. The internal cells go first. If they are not
        /// ERROR, the external cells plus the two cells following them are checked, and then the
        /// conversion cells. A stage's result wins when it compares greater than the one before it.
        /// Example: internal passes, external reports a higher level, so the external result and
        /// its message are returned.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation result;
            DataGridViewRow tmpRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)row.Cells[i].Clone();
                tempCell.Value = row.Cells[i].Value;
                tmpRow.Cells.Add(tempCell);
                // Cells are made writable in the copy, so the checks are not affected by read-only
                // state set in the grid.
                tempCell.ReadOnly = false;
            }

            result = mInternal.CheckThisExcelRow(tmpRow, out errorMessage);

            if (result != RowValidation.ERROR)
            {
                tmpRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell tempCell = (DataGridViewCell)row.Cells[i].Clone();
                    tempCell.Value = row.Cells[i].Value;
                    tmpRow.Cells.Add(tempCell);
                    tempCell.ReadOnly = false;
                }
                // The external check receives the external columns plus the next two cells of the
                // imported row, taken at positions Ni+Ne and Ni+Ne+1.
                DataGridViewCell tempCell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                tempCell2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                tmpRow.Cells.Add(tempCell2);
                tempCell2.ReadOnly = false;
                tempCell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                tempCell2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                tmpRow.Cells.Add(tempCell2);
                tempCell2.ReadOnly = false;
                string tmpError;
                RowValidation tmpResult = mExternal.CheckThisExcelRow(tmpRow, out tmpError);
                if (tmpResult > result)
                {
                    errorMessage = tmpError;
                    return tmpResult;
                }

                // The conversion result is compared with the external result, and it is returned
                // only when it ranks higher.
                RowValidation cRes = CheckConversionRowIntegrity(row);
                if (cRes > tmpResult)
                {
                    return cRes;
                }
            }

            return result;
        }

        #region GridViewEvents Methods
        /// <summary>
        /// Dispatches on the control's Name. The new value is always stored, but UpdateNeedSave is
        /// raised only when it differs from the current one, so re-entering the same address does
        /// not mark the project dirty.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool needSave = false;
            switch (control.Name)
            {
                case "tb_physicalAddress":
                    // The text is converted to the numeric physical address before comparing, so
                    // different spellings of the same address count as unchanged.
                    int newPhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(control.Text);
                    if (mInternal.PhysicalAddress != newPhysicalAddress)
                    {
                        needSave = true;
                    }
                    mInternal.PhysicalAddress = newPhysicalAddress;
                    break;
                case "cb_useExtAddresses":
                    CheckBox cbExtAddresses = (CheckBox)control;
                    if (mInternal.UseExtendedAddresses != cbExtAddresses.Checked)
                    {
                        needSave = true;
                    }
                    mInternal.UseExtendedAddresses = cbExtAddresses.Checked;
                    break;

                default:
                    break;
            }

            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
        }
        #endregion

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The event args carry line index, unit index, an indoor flag and an update flag, in that
        /// order. An unchanged unit means the edit was cancelled. Otherwise the unit is stored, its
        /// signals are deleted when it is now disabled, and created when it has just become
        /// enabled. An enabled unit that stays enabled is stored without rebuilding its signals.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs mea = (MyEventArgs)e;
            MdUnit mdUnit = new MdUnit((MdUnit)sender);
            int lineIndex = (int)mea.Args[0];
            int unitIndex = (int)mea.Args[1];
            bool isIndoor = (bool)mea.Args[2];
			bool updateSignals = (bool)mea.Args[3];

			// Read before the unit is replaced below, because the comparison needs the state that
			// existed before the edit.
			bool oldBundleActive = mExternal.LinesList[lineIndex].UnitsList[unitIndex].Enabled;
            bool newBundleActive = mdUnit.Enabled;

            // check if user edited Unit and clicked cancel
            if (JalvirixMD.MDUnitsEqual(mdUnit, mExternal.LinesList[lineIndex].UnitsList[unitIndex]))
            {//Se canceló la edición
                if (isIndoor && updateSignals)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }

                return;
            }

            mExternal.LinesList[lineIndex].UnitsList[unitIndex] = mdUnit;

            if (!mExternal.LinesList[lineIndex].UnitsList[unitIndex].Enabled)
            {
                DeleteUnitSignals(mExternal.LinesList[lineIndex].UnitsList[unitIndex], isIndoor);
            }
            else if (newBundleActive && !oldBundleActive)
            {
                // Only the transition from disabled to enabled creates signals, so an
                // already-enabled unit never gets a duplicate block.
                CreateUnitSignals(mExternal.LinesList[lineIndex].UnitsList[unitIndex]);
            }

            if (isIndoor)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Unlike AddRemoveUnit, an enabled unit's signals are always deleted and recreated, so
        /// changed unit settings reach the generated objects. A disabled unit is stored and left
        /// without any signal change.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs mea = (MyEventArgs)e;
            MdUnit mdUnit = new MdUnit((MdUnit)sender);
            int lineIndex = (int)mea.Args[0];
            int unitIndex = (int)mea.Args[1];
            bool isIndoor = (bool)mea.Args[2];

            // check if user edited Unit and clicked cancel
            if (JalvirixMD.MDUnitsEqual(mdUnit, mExternal.LinesList[lineIndex].UnitsList[unitIndex]))
            {//Se canceló la edición
                return;
            }

            mExternal.LinesList[lineIndex].UnitsList[unitIndex] = mdUnit;

            if (!mdUnit.Enabled)
            {
                return;
            }

            // Deletion runs first, because CreateUnitSignals places the new block after the
            // objects of lower-indexed units and expects none of this unit's objects to remain.
            DeleteUnitSignals(mExternal.LinesList[lineIndex].UnitsList[unitIndex], isIndoor);
            CreateUnitSignals(mExternal.LinesList[lineIndex].UnitsList[unitIndex]);

            if (isIndoor)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Deletes and recreates the global block. CreateGlobalSignals does nothing while any
        /// global object exists, so the delete must come first.
        /// </summary>
        private void InitializeGlobalSignals()
        {
            DeleteGlobalSignals();
            CreateGlobalSignals();

            UpdateNeedSave("", new EventArgs());
            UpdateSignalsGridView("", new EventArgs());
        }

        private void DeleteGlobalSignals()
        {
            // Global objects are those with UnitIndex -1. They are removed highest ConfigID first,
            // so the remaining indices stay valid.
            foreach (Protocols.MD.MdObject obj in (from x in mExternal.MdObjects where x.UnitIndex == -1 select x).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Inserts the global block only when none exists. Room is made on both sides for the
        /// counted number of ids, the objects are created with consecutive ids from the insertion
        /// point, and both lists are sorted by ConfigID so list position equals ConfigID again.
        /// </summary>
        public void CreateGlobalSignals()
        {
            int countGlobalSignals = (from x in mExternal.MdObjects where x.UnitIndex == -1 select x).ToList().Count;
            if (countGlobalSignals == 0)
            {
                // Always 0 here, so the global block sits at the start of both lists.
                int idToInsert = CalculteIdToInsertBroadcast();
                int signalsToAdd = GetSignalsToAddBroadcast(mInternal.OperatingModeConfig);
                // The room made here comes from GetSignalsToAddBroadcast, while
                // CreateGlobalSignalsWithParams creates the objects itself, one per call.
                mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
                mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

                CreateGlobalSignalsWithParams(mInternal.OperatingModeConfig, idToInsert);

                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MdObjects = mExternal.MdObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Creates the global KNX objects and then the matching MD objects, restarting the id from
        /// the same base so the n-th KNX and n-th MD objects share a ConfigID. With DPT_20105 the
        /// ids run: on/off 0, operating mode 1, fan speed 2, fan auto 3, setpoint 4, force 5, lock
        /// 6. Any branch added to one half needs the same branch in the other half.
        /// </summary>
        private void CreateGlobalSignalsWithParams(OperatingMode opModeConfig, int configID = -1)
        {
            int idCfg;
            if (configID == -1)
            {
                idCfg = mInternal.KnxObjects.Count;
            }
            else
            {
                idCfg = configID;
            }

            // Global KNX objects get iuIndex -1, are controls, are enabled and are marked virtual
            // and general. The last number given, where present, is the conversion id.
            CreateKNXMDObject(-1, -1, SIG_KNX_MD_ALL_ONOFF, idCfg++, false, true, 0, true, true);
            // At most one of the three operating-mode branches matches the selected DPT. When none
            // matches, the block has no operating-mode object.
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                CreateKNXMDObject(-1, -1, SIG_KNX_MD_ALL_OPMODE_HVAC, idCfg++, false, true, 0, true, true, 0);
            }
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                CreateKNXMDObject(-1, -1, SIG_KNX_MD_ALL_OPMODE, idCfg++, false, true, 0, true, true);
            }
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                CreateKNXMDObject(-1, -1, SIG_KNX_MD_ALL_OPMODE_LEG, idCfg++, false, true, 0, true, true, 1);
            }
            CreateKNXMDObject(-1, -1, SIG_KNX_MD_ALL_FANSPEED, idCfg++, false, true, 0, true, true, 2);
            CreateKNXMDObject(-1, -1, SIG_KNX_MD_ALL_FANSPEED_AUTO, idCfg++, false, true, 0, true, true, 3);
            CreateKNXMDObject(-1, -1, SIG_KNX_MD_ALL_SETPOINT, idCfg++, false, true, 0, true, true);
            CreateKNXMDObject(-1, -1, SIG_KNX_MD_ALL_OPMODE_FORCE, idCfg++, false, true, 0, true, true);
            CreateKNXMDObject(-1, -1, SIG_KNX_MD_ALL_LOCK, idCfg++, false, true, 0, true, true);


            if (configID == -1)
            {
                idCfg = mExternal.MdObjects.Count;
            }
            else
            {
                idCfg = configID;
            }
            // C# evaluates arguments left to right, so the first argument receives idCfg and the
            // second receives the same value before the post-increment takes effect.
            mExternal.CreateMDObject(idCfg, idCfg++, -1, -1, true, true, false, SIG_KNX_MD_ALL_ONOFF, SIG_KNX_MD_ALL_ONOFF);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                mExternal.CreateMDObject(idCfg, idCfg++, -1, -1, true, true, false, 1, SIG_KNX_MD_ALL_OPMODE_HVAC, 0, true);
            }
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                mExternal.CreateMDObject(idCfg, idCfg++, -1, -1, true, true, false, 1, SIG_KNX_MD_ALL_OPMODE);
            }
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                mExternal.CreateMDObject(idCfg, idCfg++, -1, -1, true, true, false, 1, SIG_KNX_MD_ALL_OPMODE_LEG, 1, true);
            }
            mExternal.CreateMDObject(idCfg, idCfg++, -1, -1, true, true, false, 2, SIG_KNX_MD_ALL_FANSPEED, 2, true);
            mExternal.CreateMDObject(idCfg, idCfg++, -1, -1, true, true, false, 2, SIG_KNX_MD_ALL_FANSPEED_AUTO, 3, true);
            mExternal.CreateMDObject(idCfg, idCfg++, -1, -1, true, true, false, 3, SIG_KNX_MD_ALL_SETPOINT);
            mExternal.CreateMDObject(idCfg, idCfg++, -1, -1, true, true, false, 5, SIG_KNX_MD_ALL_OPMODE_FORCE);
            mExternal.CreateMDObject(idCfg, idCfg++, -1, -1, true, true, false, 6, SIG_KNX_MD_ALL_LOCK);
        }

        /// <summary>
        /// Stores an edited unit without touching any signal; an unchanged unit is treated as a
        /// cancelled edit.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs mea = (MyEventArgs)e;
            MdUnit mdUnit = new MdUnit((MdUnit)sender);
            int lineIndex = (int)mea.Args[0];
            int unitIndex = (int)mea.Args[1];
            if (JalvirixMD.MDUnitsEqual(mdUnit, mExternal.LinesList[lineIndex].UnitsList[unitIndex]))
            {//Se canceló la edición
                return;
            }

            mExternal.LinesList[lineIndex].UnitsList[unitIndex] = mdUnit;

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The line replaces the entry at its own Index with no cancel check, so every call marks
        /// the project as needing a save.
        /// </summary>
        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            MdLine mdLine = new MdLine((MdLine)sender);
            mExternal.LinesList[mdLine.Index] = mdLine;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Rebuilds signals only when Enabled, SignalMode or Units changes, because those decide
        /// whether consumption objects exist, how many there are, and their DPT, allowed values and
        /// conversion. The new settings are stored before the rebuild so generation reads them.
        /// </summary>
        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            ConsumptionFunction newCf = (ConsumptionFunction)sender;
            bool resetSignals = (mExternal.ConsumptionFunc.Enabled != newCf.Enabled) ||
                         (mExternal.ConsumptionFunc.SignalMode != newCf.SignalMode) ||
                         (mExternal.ConsumptionFunc.Units != newCf.Units);
            mExternal.ConsumptionFunc = new ConsumptionFunction(newCf);

            if (resetSignals)
            {
                InitializeAndRestore();
            }

            UpdateNeedSave("", e);
        }
        /// <summary>
        /// Global signals are always inserted at ConfigID 0.
        /// </summary>
        private int CalculteIdToInsertBroadcast()
        {
            return 0;
        }

        /// <summary>
        /// The mode is stored before the rebuild because the DPT and allowed-value texts of
        /// setpoint and temperature signals are chosen from it. The snapshot and restore keep the
        /// users' addresses and flags.
        /// </summary>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            mExternal.TemperatureMode = (MdTemperatureMode)sender;
            List<KnxComObject> userKNXObjects = mInternal.KnxObjects.ToList();
            List<Protocols.MD.MdObject> usermdObjects = mExternal.MdObjects.ToList();
            InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(userKNXObjects, usermdObjects);
            UpdateNeedSave("", e);
        }

        private void DeleteUnitSignals(MdUnit unit, bool isIndoor)
        {
            // Matches objects on UnitIndex alone and deletes them highest ConfigID first, so
            // positions still to be deleted do not shift.
            foreach (Protocols.MD.MdObject obj in (from x in mExternal.MdObjects where x.UnitIndex == unit.Index select x).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Places the new unit's block right after the last object of any lower unit index. Room is
        /// made for exactly GetSignalsToAdd ids on both sides, the objects are created, and both
        /// lists are sorted by ConfigID.
        /// </summary>
        public void CreateUnitSignals(MdUnit unit)
        {
            int idToInsert = CalculteIdToInsert(unit.Index, true);
            // This count must equal the number of objects CreateSignalsWithParams creates for the
            // same options, or the ConfigIDs after the block end up with gaps or overlaps.
            int signalsToAdd = GetSignalsToAdd(mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig, mInternal.TempSensorConfig);
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            CreateSignalsWithParams(unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig, mInternal.TempSensorConfig, idToInsert);

            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MdObjects = mExternal.MdObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates one unit's KNX objects and then its MD objects in the same order, restarting the
        /// id from the same base, so each KNX object pairs with the MD object of equal ConfigID.
        /// Example count: DPT_20105, both bit options for mode, DPT_VALUE1 fan speed, fan auto,
        /// vane auto, temperature sensor and general consumption give 3+2+10+2+2+2+2+1+1+5+3 = 33
        /// objects per side.
        /// </summary>
        private void CreateSignalsWithParams(MdUnit unit, OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePosition, TempSensor knxTempSensor, int configID = -1)
        {
            int idCfg;
            if (configID == -1)
            {
                idCfg = mInternal.KnxObjects.Count;
            }
            else
            {
                idCfg = configID;
            }

            // Per-unit KNX objects carry the unit's index and ouIndex -1. isStatus follows the
            // _C/_S suffix and decides the default flags, and none is virtual.
            CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_COMM_ERR_S, idCfg++, true, true, 0, isVirtual: false);
            CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_ON_OFF_C, idCfg++, false, true, 0, isVirtual: false);
            CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_ON_OFF_S, idCfg++, true, true, 0, isVirtual: false);

            // As with the global block, at most one of the three DPT branches adds its
            // control/status pair.
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_OPMODE_HVAC_C, idCfg++, false, true, 0, isVirtual: false, conversionID: 0);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_OPMODE_HVAC_S, idCfg++, true, true, 0, isVirtual: false);
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_OPMODE_C, idCfg++, false, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_OPMODE_S, idCfg++, true, true, 0, isVirtual: false);
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_OPMODE_LEG_C, idCfg++, false, true, 0, isVirtual: false, conversionID: 1);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_OPMODE_LEG_S, idCfg++, true, true, 0, isVirtual: false);
            }
            if (opMode.Dpt1100Enabled)
            {
                // Several conversionID arguments are written with SIG_ constants; only their
                // numeric value reaches CreateKNXObject. For example, SIG_KNX_MD_ALL_FANSPEED
                // passes 4.
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_MODE_COOL_HEAT_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_ALL_FANSPEED);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_MODE_COOL_HEAT_S, idCfg++, true, true, 0, isVirtual: false);
            }
            // With both bit options each mode gets a control and a status object, 10 in all. With
            // only one option, 5 objects of that kind are created. With neither, no mode bits are
            // created.
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_AUTO_MODE_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_ALL_FANSPEED_AUTO);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_AUTO_MODE_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_HEAT_MODE_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_ALL_SETPOINT);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_HEAT_MODE_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_COOL_MODE_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_ALL_OPMODE_FORCE);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_COOL_MODE_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_MODE_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_ALL_LOCK);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_MODE_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_DRY_MODE_C, idCfg++, false, true, 0, isVirtual: false, conversionID: 9);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_DRY_MODE_S, idCfg++, true, true, 0, isVirtual: false);
            }
            else if (opMode.BitControlEnabled)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_AUTO_MODE_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_ALL_FANSPEED_AUTO);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_HEAT_MODE_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_ALL_SETPOINT);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_COOL_MODE_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_ALL_OPMODE_FORCE);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_MODE_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_ALL_LOCK);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_DRY_MODE_C, idCfg++, false, true, 0, isVirtual: false, conversionID: 9);
            }
            else if (opMode.BitStatusEnabled)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_AUTO_MODE_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_HEAT_MODE_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_COOL_MODE_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_MODE_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_DRY_MODE_S, idCfg++, true, true, 0, isVirtual: false);
            }
            CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_TEMP_SETPOINT_C, idCfg++, false, true, 0, isVirtual: false);
            CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_TEMP_SETPOINT_S, idCfg++, true, true, 0, isVirtual: false);

            // Only one fan-speed DPT can match, so at most one of the value and scaling pairs is
            // created.
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_ENUM_C, idCfg++, false, true, 0, isVirtual: false, conversionID: 2);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_ENUM_S, idCfg++, true, true, 0, isVirtual: false);
            }
            if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_SCAL_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_IU_HEAT_MODE_S);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_SCAL_S, idCfg++, true, true, 0, isVirtual: false);
            }
            // Same pattern as the mode bits: 6 objects with both options, 3 with either one alone.
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_LOW_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_IU_MODE_COOL_HEAT_S);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_LOW_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_IU_AUTO_MODE_C);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_HIGH_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_IU_AUTO_MODE_S);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_HIGH_S, idCfg++, true, true, 0, isVirtual: false);
            }
            else if (fanSpeed.BitControlEnabled)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_LOW_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_IU_MODE_COOL_HEAT_S);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_IU_AUTO_MODE_C);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_HIGH_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_IU_AUTO_MODE_S);
            }
            else if (fanSpeed.BitStatusEnabled)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_LOW_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_S, idCfg++, true, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_HIGH_S, idCfg++, true, true, 0, isVirtual: false);
            }
            if (fanSpeed.AutoEnabled)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_C, idCfg++, false, true, 0, isVirtual: false);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_S, idCfg++, true, true, 0, isVirtual: false);
            }
            if (vanePosition.AutoEnabled)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_VANE_POS_SWING_C, idCfg++, false, true, 0, isVirtual: false, conversionID: SIG_KNX_MD_IU_HEAT_MODE_C);
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_VANE_POS_SWING_S, idCfg++, true, true, 0, isVirtual: false);
            }
            // The unit's ambient temperature status is always created. The KNX ambient temperature
            // input exists only when the temperature sensor option is on.
            CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_AC_AMB_TEMP_S, idCfg++, true, true, 0, isVirtual: false);
            if (knxTempSensor.Enabled)
            {
                CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_KNX_AMB_TEMP_C, idCfg++, false, true, 0, isVirtual: false);
            }
            CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_UNIT_ERROR_S, idCfg++, true, true, 0, isVirtual: false);
            CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_REMOTE_LOCK_C, idCfg++, false, true, 0, isVirtual: false);
            CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_REMOTE_LOCK_S, idCfg++, true, true, 0, isVirtual: false);
            CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FORCE_OP_MODE_C, idCfg++, false, true, 0, isVirtual: false);
            CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_IU_FORCE_OP_MODE_S, idCfg++, true, true, 0, isVirtual: false);
            // Consumption objects are created with isStatus false, so without stored flags they
            // get the control default (W set, R and T clear). kWh units select operation 16 from
            // InitializeConversions; any other unit leaves -1.
            if (mExternal.ConsumptionFunc.Enabled)
            {
                int conversionIndex = (mExternal.ConsumptionFunc.Units == MeterUnits.KWH) ? 16 : -1;
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_CONS_YESTERDAY, idCfg++, false, true, 0, conversionID: conversionIndex);
                    CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_CONS_TODAY, idCfg++, false, true, 0, conversionID: conversionIndex);
                    CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_CONS_TOTAL, idCfg++, false, true, 0, conversionID: conversionIndex);
                }
                else
                {
                    CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_CONS_YESTERDAY_HEAT, idCfg++, false, true, 0, conversionID: conversionIndex);
                    CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_CONS_TODAY_HEAT, idCfg++, false, true, 0, conversionID: conversionIndex);
                    CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_CONS_TOTAL_HEAT, idCfg++, false, true, 0, conversionID: conversionIndex);
                    CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_CONS_YESTERDAY_COOL, idCfg++, false, true, 0, conversionID: conversionIndex);
                    CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_CONS_TODAY_COOL, idCfg++, false, true, 0, conversionID: conversionIndex);
                    CreateKNXMDObject(unit.Index, -1, SIG_KNX_MD_CONS_TOTAL_COOL, idCfg++, false, true, 0, conversionID: conversionIndex);
                }
            }



            // The MD half restarts at the same base id, so its objects receive the same ConfigIDs
            // as the KNX objects above.
            if (configID == -1)
            {
                idCfg = mExternal.MdObjects.Count;
            }
            else
            {
                idCfg = configID;
            }
            // COMM_ERR_S
            mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                true, true, true, 
                25, SIG_KNX_MD_IU_COMM_ERR_S);
            // ON_OFF_C
            mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                false, true, false,
                0, SIG_KNX_MD_IU_ON_OFF_C);
            // ON_OFF_S
            mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                false, true, true,
                0, SIG_KNX_MD_IU_ON_OFF_S);

            // Status objects in these blocks pass a conversion id together with a trailing true
            // flag, while control objects use the defaults.
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                // OPMODE_HVAC_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_OPMODE_HVAC_C);
                // OPMODE_HVAC_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_OPMODE_HVAC_S,
                    conversionID: 0, true);
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                // OPMODE_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_OPMODE_C);
                // OPMODE_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_OPMODE_S);
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                // OPMODE_LEG_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_OPMODE_LEG_C);
                // OPMODE_LEG_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_OPMODE_LEG_S,
                    conversionID: 1, true);
            }
            if (opMode.Dpt1100Enabled)
            {
                // MODE_COOL_HEAT_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_MODE_COOL_HEAT_C);
                // MODE_COOL_HEAT_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_MODE_COOL_HEAT_S,
                    conversionID: 4, true);
            }
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                // AUTO_MODE_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_AUTO_MODE_C);
                // AUTO_MODE_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_AUTO_MODE_S,
                    conversionID: 5, true);
                // HEAT_MODE_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_HEAT_MODE_C);
                // HEAT_MODE_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_HEAT_MODE_S,
                    conversionID: 6, true);
                // COOL_MODE_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_COOL_MODE_C);
                // COOL_MODE_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_COOL_MODE_S,
                    conversionID: 7, true);
                // FAN_MODE_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_FAN_MODE_C);
                // FAN_MODE_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_FAN_MODE_S,
                    conversionID: 8, true);
                // DRY_MODE_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_DRY_MODE_C);
                // DRY_MODE_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_DRY_MODE_S,
                    conversionID: 9, true);
            }
            else if (opMode.BitControlEnabled)
            {
                // AUTO_MODE_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_AUTO_MODE_C);
                // HEAT_MODE_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_HEAT_MODE_C);
                // COOL_MODE_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_COOL_MODE_C);
                // FAN_MODE_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_FAN_MODE_C);
                // DRY_MODE_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    1, SIG_KNX_MD_IU_DRY_MODE_C);
            }
            else if (opMode.BitStatusEnabled)
            {
                // AUTO_MODE_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_AUTO_MODE_S,
                    conversionID: 5, true);
                // HEAT_MODE_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_HEAT_MODE_S,
                    conversionID: 6, true);
                // COOL_MODE_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_COOL_MODE_S,
                    conversionID: 7, true);
                // FAN_MODE_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_FAN_MODE_S,
                    conversionID: 8, true);
                // DRY_MODE_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    1, SIG_KNX_MD_IU_DRY_MODE_S,
                    conversionID: 9, true);
            }
            // TEMP_SETPOINT_C
            mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                false, true, false,
                2, SIG_KNX_MD_IU_TEMP_SETPOINT_C);
            // TEMP_SETPOINT_S
            mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                false, true, true,
                2, SIG_KNX_MD_IU_TEMP_SETPOINT_S);

            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
            {
                // FAN_SPEED_ENUM_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    3, SIG_KNX_MD_IU_FAN_SPEED_ENUM_C);
                // FAN_SPEED_ENUM_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    3, SIG_KNX_MD_IU_FAN_SPEED_ENUM_S,
                    conversionID: 2, true);
            }
            // SIG_KNX_MD_IU_COOL_MODE_C is used here only as the number 15.
            if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
            {
                // FAN_SPEED_SCAL_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    3, SIG_KNX_MD_IU_FAN_SPEED_SCAL_C);
                // FAN_SPEED_SCAL_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    3, SIG_KNX_MD_IU_FAN_SPEED_SCAL_S,
                    conversionID: SIG_KNX_MD_IU_COOL_MODE_C, true);
            }
            // The branches mirror the KNX half exactly, so the pairs line up by ConfigID.
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                // FAN_SPEED_LOW_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    3, SIG_KNX_MD_IU_FAN_SPEED_LOW_C);
                // FAN_SPEED_LOW_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    3, SIG_KNX_MD_IU_FAN_SPEED_LOW_S,
                    conversionID: SIG_KNX_MD_IU_MODE_COOL_HEAT_S, true);
                // FAN_SPEED_MEDIUM_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    3, SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_C);
                // FAN_SPEED_MEDIUM_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    3, SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_S,
                    conversionID: SIG_KNX_MD_IU_AUTO_MODE_C, true);
                // FAN_SPEED_HIGH_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    3, SIG_KNX_MD_IU_FAN_SPEED_HIGH_C);
                // FAN_SPEED_HIGH_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    3, SIG_KNX_MD_IU_FAN_SPEED_HIGH_S,
                    conversionID: SIG_KNX_MD_IU_AUTO_MODE_S, true);
            }
            else if (fanSpeed.BitControlEnabled)
            {
                // FAN_SPEED_LOW_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    3, SIG_KNX_MD_IU_FAN_SPEED_LOW_C);
                // FAN_SPEED_MEDIUM_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    3, SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_C);
                // FAN_SPEED_HIGH_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    3, SIG_KNX_MD_IU_FAN_SPEED_HIGH_C);
            }
            else if (fanSpeed.BitStatusEnabled)
            {
                // FAN_SPEED_LOW_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    3, SIG_KNX_MD_IU_FAN_SPEED_LOW_S,
                    conversionID: SIG_KNX_MD_IU_MODE_COOL_HEAT_S, true);
                // FAN_SPEED_MEDIUM_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    3, SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_S,
                    conversionID: SIG_KNX_MD_IU_AUTO_MODE_C, true);
                // FAN_SPEED_HIGH_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    3, SIG_KNX_MD_IU_FAN_SPEED_HIGH_S,
                    conversionID: SIG_KNX_MD_IU_AUTO_MODE_S, true);
            }
            if (fanSpeed.AutoEnabled)
            {
                // FAN_SPEED_MAN_AUTO_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    3, SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_C);
                // FAN_SPEED_MAN_AUTO_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    3, SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_S);
            }
            if (vanePosition.AutoEnabled)
            {
                // VANE_POS_SWING_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    4, SIG_KNX_MD_IU_VANE_POS_SWING_C);
                // VANE_POS_SWING_S
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, true,
                    4, SIG_KNX_MD_IU_VANE_POS_SWING_S,
                    conversionID: SIG_KNX_MD_IU_HEAT_MODE_C, true);
            }
            // AC_AMB_TEMP_S
            mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                false, true, true,
                5, SIG_KNX_MD_IU_AC_AMB_TEMP_S);
            // As in the KNX half, this object is created only when the temperature sensor option
            // is on.
            if (knxTempSensor.Enabled)
            {
                // KNX_AMB_TEMP_C
                mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                    false, true, false,
                    28, SIG_KNX_MD_IU_KNX_AMB_TEMP_C);
            }
            // UNIT_ERROR_S
            mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                false, true, true,
                20, SIG_KNX_MD_IU_UNIT_ERROR_S);
            // REMOTE_LOCK_C
            mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                false, true, false,
                SIG_KNX_MD_IU_DRY_MODE_C, SIG_KNX_MD_IU_REMOTE_LOCK_C);
            // REMOTE_LOCK_S
            mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                false, true, true,
                SIG_KNX_MD_IU_DRY_MODE_C, SIG_KNX_MD_IU_REMOTE_LOCK_S);
            // FORCE_OP_MODE_C
            mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                false, true, false,
                SIG_KNX_MD_IU_FAN_MODE_S, SIG_KNX_MD_IU_FORCE_OP_MODE_C);
            // FORCE_OP_MODE_S
            mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                false, true, true,
                SIG_KNX_MD_IU_FAN_MODE_S, SIG_KNX_MD_IU_FORCE_OP_MODE_S);
            // From here on, several SIG_ constants fill numeric MD arguments
            // (SIG_KNX_MD_IU_DRY_MODE_C stands for 19, for example); only their values matter.
            // Consumption objects use the same conversionIndex rule as the KNX half.
            if (mExternal.ConsumptionFunc.Enabled)
            {
                int conversionIndex = (mExternal.ConsumptionFunc.Units == MeterUnits.KWH) ? 16 : -1;
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    // CONS_YESTERDAY
                    mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                        false, true, true,
                        SIG_KNX_MD_IU_AC_AMB_TEMP_S, SIG_KNX_MD_CONS_YESTERDAY, conversionID: conversionIndex, true);
                    // CONS_TODAY
                    mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                        false, true, true,
                        SIG_KNX_MD_IU_VANE_POS_SWING_S, SIG_KNX_MD_CONS_TODAY, conversionID: conversionIndex, true);
                    // CONS_TOTAL
                    mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                        false, true, true,
                        SIG_KNX_MD_IU_VANE_POS_SWING_C, SIG_KNX_MD_CONS_TOTAL, conversionID: conversionIndex, true);
                }
                else
                {
                    // CONS_YESTERDAY_HEAT
                    mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                        false, true, true,
                        SIG_KNX_MD_IU_FAN_SPEED_HIGH_C, SIG_KNX_MD_CONS_YESTERDAY_HEAT, conversionID: conversionIndex, true);
                    // CONS_TODAY_HEAT
                    mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                        false, true, true,
                        SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_S, SIG_KNX_MD_CONS_TODAY_HEAT, conversionID: conversionIndex, true);
                    // CONS_TOTAL_HEAT
                    mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                        false, true, true,
                        SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_C, SIG_KNX_MD_CONS_TOTAL_HEAT, conversionID: conversionIndex, true);

                    // CONS_YESTERDAY_COOL
                    mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                        false, true, true,
                        SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_S, SIG_KNX_MD_CONS_YESTERDAY_COOL, conversionID: conversionIndex, true);
                    // CONS_TODAY_COOL
                    mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                        false, true, true,
                        SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_C, SIG_KNX_MD_CONS_TODAY_COOL, conversionID: conversionIndex, true);
                    // CONS_TOTAL_COOL
                    mExternal.CreateMDObject(idCfg, idCfg++, 0, unit.Index,
                        false, true, true,
                        SIG_KNX_MD_IU_FAN_SPEED_HIGH_S, SIG_KNX_MD_CONS_TOTAL_COOL, conversionID: conversionIndex, true);
                }
            }
        }
        /// <summary>
        /// Builds one KNX object from the signal tables and AddressesStorer. Stored data takes
        /// priority over defaults: active state, sending address, extra address string and flags
        /// come from the store when an entry exists for this signal and unit. The DPT, description
        /// and allowed values are recomputed from the signal index and the current temperature
        /// mode. idxCfg is used both as ConfigID and as the second id argument.
        /// </summary>
        private void CreateKNXMDObject(int iuIndex, int ouIndex, int idxSignal, int idxCfg, bool isStatus, bool enabled, int updateGA, bool isVirtual = false, bool isGeneral = false, int conversionID = -1, bool conversionInverted = false)
        {
            // The enabled argument serves as the fallback when the store holds no entry for this
            // signal and unit.
            bool activeGAMDIU = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, iuIndex, ouIndex, -1);
            string dPTString = GetDPTString(iuIndex, idxSignal, mExternal.TemperatureMode);
            string description = GetSignalName(iuIndex, idxSignal);
            string sendingGAs = GetSendingGAFromMHUnit(iuIndex, idxSignal, -1);
            // The store is asked for the extra address string, with an empty string as fallback.
            string addrExtra = AddressesStorer.GetAddressExtraFromUnit("", idxSignal, iuIndex, ouIndex, -1, true);
            string allowedValues = GetAllowedValues(iuIndex, idxSignal, mExternal.TemperatureMode);
            GetFlagsFromMHUnit(isStatus, iuIndex, idxSignal, ouIndex, out bool U, out bool T, out bool RI, out bool W, out bool R);

            mInternal.CreateKNXObject(idxCfg, idxCfg, dPTString, description, U, T, RI, W, R, activeGAMDIU, 3, 0, updateGA, sendingGAs, addrExtra, true, isVirtual, isGeneral, allowedValues, conversionID, conversionInverted);
        }

        /// <summary>
        /// A stored sending address wins. Otherwise the default address is computed from the unit
        /// and the signal index.
        /// </summary>
        private string GetSendingGAFromMHUnit(int iuIndex, int signalIdx, int ouIndex = -1)
        {
            if (AddressesStorer.Contains(signalIdx, iuIndex, ouIndex, -1, true))
                return AddressesStorer.GetAddress(signalIdx, iuIndex, ouIndex, -1);
            else
                return GetDefaultGAValue(iuIndex, signalIdx);


        }
        /// <summary>
        /// With no stored flags, or an empty flag string, a status object gets T and R and a
        /// control object gets W; U and RI start cleared. Stored flags are parsed with
        /// GetFlagsFromString instead.
        /// </summary>
        private void GetFlagsFromMHUnit(bool isStatus, int iuIndex, int signalIdx, int ouIndex, out bool U, out bool T, out bool RI, out bool W, out bool R)
        {
            string flags = null;
            if (AddressesStorer.Contains(signalIdx, iuIndex, ouIndex, -1, true))
                flags = AddressesStorer.GetAddressFlags(signalIdx, iuIndex, ouIndex, -1);

            if (string.IsNullOrEmpty(flags))
            {
                U = false;
                T = isStatus;
                RI = false;
                W = !isStatus;
                R = isStatus;
                return;
            }

            JalvirixKnx.GetFlagsFromString(flags, out U, out T, out RI, out W, out R);
        }

        /// <summary>
        /// Returns the allowed-values text for the diagnostic tooltip and the values column. Global
        /// and per-unit indices are looked up in separate switches. The setpoint and temperature
        /// texts depend on tempMode, and a mode other than Celsius or Fahrenheit leaves the switch
        /// and returns "". Unknown indices also return "".
        /// </summary>
        private string GetAllowedValues(int iuIndex, int signalIndex, MdTemperatureMode tempMode)
        {
            // The control object shows the three-band thresholds and the status object shows the
            // three-point scale. They match the inputs of remappings 14 and 15 in
            // InitializeConversions.
            const string FAN_SPEED_SCALING_THRESHOLDS_2BYTE = "Thresholds (0%..49%; 50%..82%; 83%..100%)";
            const string FAN_SPEED_SCALING_THRESHOLDS_1BYTE = "Thresholds (33%; 66%; 100%)";

            if (iuIndex == -1) //Global MD object
            {
                switch (signalIndex)
                {
                    case SIG_KNX_MD_ALL_ONOFF: //Global OnOff
                        return "0-Off, 1-On";
                    case SIG_KNX_MD_ALL_OPMODE_HVAC: //KNX Operating mode HVAC format
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case SIG_KNX_MD_ALL_OPMODE: //KNX Operating mode
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case SIG_KNX_MD_ALL_OPMODE_LEG: //KNX Operating mode LEGACY ME
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";
                    case SIG_KNX_MD_ALL_FANSPEED: //KNX Fan speed
                        return "0-Low, 1-Medium, 2-High, 3-Powerful";
                    case SIG_KNX_MD_ALL_FANSPEED_AUTO: //KNX Fan speed Auto
                        return "1-Set auto fan; 0-Stop auto fan";
                    case SIG_KNX_MD_ALL_SETPOINT: //KNX Temperature setpoint
                        switch (tempMode)
                        {
                            case MdTemperatureMode.CELSIUS:
                                return "17..30ºC";
                            case MdTemperatureMode.FAHRENHEIT:
                                return "62..86ºF";
                        }
                        break;
                    case SIG_KNX_MD_ALL_OPMODE_FORCE: //Force operating mode
                        return "0-No force, 1-Force";
                    case SIG_KNX_MD_ALL_LOCK: //Remote lock
                        return "0-Unlock, 1-Lock";
                    default:
                        return "";
                }
            }
            else
            {
                switch (signalIndex)
                {
                    case SIG_KNX_MD_IU_COMM_ERR_S:
                        return "0-No error, 1-Error";
                    case SIG_KNX_MD_IU_ON_OFF_C: //Unit OnOff
                        return "0-Off, 1-On";
                    case SIG_KNX_MD_IU_ON_OFF_S: //Unit OnOff
                        return "0-Off, 1-On";
                    case SIG_KNX_MD_IU_OPMODE_HVAC_C: //KNX Operating mode HVAC format
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case SIG_KNX_MD_IU_OPMODE_HVAC_S: //KNX Operating mode HVAC format
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    case SIG_KNX_MD_IU_OPMODE_C: //KNX Operating mode
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case SIG_KNX_MD_IU_OPMODE_S: //KNX Operating mode
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case SIG_KNX_MD_IU_OPMODE_LEG_C: //KNX Operating mode LEGACY ME
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";
                    case SIG_KNX_MD_IU_OPMODE_LEG_S: //KNX Operating mode LEGACY ME
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";
                    case SIG_KNX_MD_IU_MODE_COOL_HEAT_C: //KNX Operating mode 1100
                        return "0-Cool, 1-Heat";
                    case SIG_KNX_MD_IU_MODE_COOL_HEAT_S: //KNX Operating mode 1100
                        return "0-Cool, 1-Heat";
                    case SIG_KNX_MD_IU_AUTO_MODE_C: //KNX Operating mode Auto
                        return "1-Set auto mode";
                    case SIG_KNX_MD_IU_AUTO_MODE_S: //KNX Operating mode Auto
                        return "1-Auto mode active, 0-Auto mode not active";
                    case SIG_KNX_MD_IU_HEAT_MODE_C: //KNX Operating mode Heat
                        return "1-Set heat mode";
                    case SIG_KNX_MD_IU_HEAT_MODE_S: //KNX Operating mode Heat
                        return "1-Heat mode active, 0-Heat mode not active";
                    case SIG_KNX_MD_IU_COOL_MODE_C: //KNX Operating mode Cool
                        return "1-Set cool mode";
                    case SIG_KNX_MD_IU_COOL_MODE_S: //KNX Operating mode Cool
                        return "1-Cool mode active, 0-Cool mode not active";
                    case SIG_KNX_MD_IU_FAN_MODE_C: //KNX Operating mode Fan
                        return "1-Set fan mode";
                    case SIG_KNX_MD_IU_FAN_MODE_S: //KNX Operating mode Fan
                        return "1-Fan mode active, 0-Fan mode not active";
                    case SIG_KNX_MD_IU_DRY_MODE_C: //KNX Operating mode Dry
                        return "1-Set dry mode";
                    case SIG_KNX_MD_IU_DRY_MODE_S: //KNX Operating mode Dry
                        return "1-Dry mode active, 0-Dry mode not active";
                    case SIG_KNX_MD_IU_TEMP_SETPOINT_C: //Temperature setpoint
                    case SIG_KNX_MD_IU_TEMP_SETPOINT_S: //Temperature setpoint
                        switch (tempMode)
                        {
                            case MdTemperatureMode.CELSIUS:
                                return "17..30ºC";
                            case MdTemperatureMode.FAHRENHEIT:
                                return "62..86ºF";
                        }
                        break;
                    case SIG_KNX_MD_IU_FAN_SPEED_ENUM_C: //KNX fan speed enumerated
                        return "0-Low, 1-Medium, 2-High";
                    case SIG_KNX_MD_IU_FAN_SPEED_ENUM_S: //KNX fan speed enumerated
                        return "0-Low, 1-Medium, 2-High";
                    case SIG_KNX_MD_IU_FAN_SPEED_SCAL_C: //KNX fan speed scaling
                        return FAN_SPEED_SCALING_THRESHOLDS_2BYTE;
                    case SIG_KNX_MD_IU_FAN_SPEED_SCAL_S: //KNX fan speed scaling
                        return FAN_SPEED_SCALING_THRESHOLDS_1BYTE;
                    case SIG_KNX_MD_IU_FAN_SPEED_LOW_C: //KNX Fan speed low
                        return "1-Set fan speed low";
                    case SIG_KNX_MD_IU_FAN_SPEED_LOW_S: //KNX Fan speed low
                        return "1-Speed low active, 0-Speed low not active";
                    case SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_C: //KNX Fan speed medium
                        return "1-Set fan speed medium";
                    case SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_S: //KNX Fan speed medium
                        return "1-Speed medium active, 0-Speed medium not active";
                    case SIG_KNX_MD_IU_FAN_SPEED_HIGH_C: //KNX Fan speed high
                        return "1-Set fan speed high";
                    case SIG_KNX_MD_IU_FAN_SPEED_HIGH_S: //KNX Fan speed high
                        return "1-Speed high active, 0-Speed high not active";
                    case SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_C: //KNX Fan speed Man Auto
                        return "0-Manual; 1-Auto";
                    case SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_S: //KNX Fan speed Man Auto
                        return "0-Manual; 1-Auto";
                    case SIG_KNX_MD_IU_VANE_POS_SWING_C: //KNX VanesUD position swing
                        return "0-Swing off; 1-Swing on";
                    case SIG_KNX_MD_IU_VANE_POS_SWING_S: //KNX VanesUD position swing
                        return "0-Swing off; 1-Swing on";
                    case SIG_KNX_MD_IU_AC_AMB_TEMP_S: //AC ambient temperature
                    case SIG_KNX_MD_IU_KNX_AMB_TEMP_C: //KNX ambient temperature
                        switch (tempMode)
                        {
                            case MdTemperatureMode.CELSIUS:
                                return "0..30ºC";
                            case MdTemperatureMode.FAHRENHEIT:
                                return "32..86ºF";
                        }
                        break;
                    case SIG_KNX_MD_IU_UNIT_ERROR_S:
                        return "0-No Error, X-Error (0..255)";
                    case SIG_KNX_MD_IU_REMOTE_LOCK_C: //Remote lock
                        return "0-Unlock, 1-Lock";
                    case SIG_KNX_MD_IU_REMOTE_LOCK_S: //Remote lock
                        return "0-Unlock, 1-Lock";
                    case SIG_KNX_MD_IU_FORCE_OP_MODE_C: //Force operating mode
                        return "0-No force, 1-Force";
                    case SIG_KNX_MD_IU_FORCE_OP_MODE_S: //Force operating mode
                        return "0-No force, 1-Force";
                    case SIG_KNX_MD_CONS_YESTERDAY:
                    case SIG_KNX_MD_CONS_TODAY:
                    case SIG_KNX_MD_CONS_TOTAL:
                    case SIG_KNX_MD_CONS_YESTERDAY_HEAT:
                    case SIG_KNX_MD_CONS_TODAY_HEAT:
                    case SIG_KNX_MD_CONS_TOTAL_HEAT:
                    case SIG_KNX_MD_CONS_YESTERDAY_COOL:
                    case SIG_KNX_MD_CONS_TODAY_COOL:
                    case SIG_KNX_MD_CONS_TOTAL_COOL:
                        // The consumption text follows the unit currently set in ConsumptionFunc,
                        // so changing Units also changes this text.
                        if (mExternal.ConsumptionFunc.Units == MeterUnits.KWH)
                            return "kWh";
                        else
                            return "Wh";
                }
                return "";
            }
            return "";
        }

        /// <summary>
        /// Returns the description shown in the grid. The three global operating-mode variants
        /// share one name because only one of them exists at a time. Unknown indices give "".
        /// </summary>
        private string GetSignalName(int iuIndex, int signalIndex)
        {
            if (iuIndex == -1) //Global MD object
            {
                switch (signalIndex)
                {
                    case SIG_KNX_MD_ALL_ONOFF: //Global OnOff
                        return "Control_On/Off (all units)";
                    case SIG_KNX_MD_ALL_OPMODE_HVAC: //KNX Operating mode HVAC format
                    case SIG_KNX_MD_ALL_OPMODE: //KNX Operating mode
                    case SIG_KNX_MD_ALL_OPMODE_LEG: //KNX Operating mode LEGACY ME
                        return "Control_Operating Mode (all units)";
                    case SIG_KNX_MD_ALL_FANSPEED: //KNX Fan speed
                        return "Control_Fan Speed (all units)";
                    case SIG_KNX_MD_ALL_FANSPEED_AUTO: //KNX Fan speed Auto
                        return "Control_Fan Speed AUTO (all units)";
                    case SIG_KNX_MD_ALL_SETPOINT: //KNX Temperature setpoint
                        return "Control_Setpoint (all the units)";
                    case SIG_KNX_MD_ALL_OPMODE_FORCE: //Force operating mode
                        return "Control_Operating Mode force (all the units)";
                    case SIG_KNX_MD_ALL_LOCK: //Remote lock
                        return "Control_Remote Lock/Unlock (all the units)";
                    default:
                        return "";
                }
            }
            else
            {
                switch (signalIndex)
                {
                    case SIG_KNX_MD_IU_COMM_ERR_S: //Communications errors
                        return "Status_CommError";
                    case SIG_KNX_MD_IU_ON_OFF_C:
                        return "Control_On/Off";
                    case SIG_KNX_MD_IU_ON_OFF_S:
                        return "Status_On/Off";
                    case SIG_KNX_MD_IU_OPMODE_HVAC_C:
                        return "Control_Operation mode";
                    case SIG_KNX_MD_IU_OPMODE_HVAC_S:
                        return "Status_Operation mode";
                    case SIG_KNX_MD_IU_OPMODE_C:
                        return "Control_Operation mode";
                    case SIG_KNX_MD_IU_OPMODE_S:
                        return "Status_Operation mode";
                    case SIG_KNX_MD_IU_OPMODE_LEG_C:
                        return "Control_Operation mode";
                    case SIG_KNX_MD_IU_OPMODE_LEG_S:
                        return "Status_Operation mode";
                    case SIG_KNX_MD_IU_MODE_COOL_HEAT_C:
                        return "Control_Mode Cool/Heat";
                    case SIG_KNX_MD_IU_MODE_COOL_HEAT_S:
                        return "Status_Mode Cool/Heat";
                    case SIG_KNX_MD_IU_AUTO_MODE_C:
                        return "Control_Auto mode";
                    case SIG_KNX_MD_IU_AUTO_MODE_S:
                        return "Status_Auto mode";
                    case SIG_KNX_MD_IU_HEAT_MODE_C:
                        return "Control_Heat mode";
                    case SIG_KNX_MD_IU_HEAT_MODE_S:
                        return "Status_Heat mode";
                    case SIG_KNX_MD_IU_COOL_MODE_C:
                        return "Control_Cool mode";
                    case SIG_KNX_MD_IU_COOL_MODE_S:
                        return "Status_Cool mode";
                    case SIG_KNX_MD_IU_FAN_MODE_C:
                        return "Control_Fan mode";
                    case SIG_KNX_MD_IU_FAN_MODE_S:
                        return "Status_Fan mode";
                    case SIG_KNX_MD_IU_DRY_MODE_C:
                        return "Control_Dry mode";
                    case SIG_KNX_MD_IU_DRY_MODE_S:
                        return "Status_Dry mode";
                    case SIG_KNX_MD_IU_TEMP_SETPOINT_C:
                        return "Control_Temperature setpoint";
                    case SIG_KNX_MD_IU_TEMP_SETPOINT_S:
                        return "Status_Temperature setpoint";

                    case SIG_KNX_MD_IU_FAN_SPEED_ENUM_C: //KNX fan speed enumerated
                        return "Control_Fan speed enumerated";
                    case SIG_KNX_MD_IU_FAN_SPEED_ENUM_S: //KNX fan speed enumerated
                        return "Status_Fan speed enumerated";
                    case SIG_KNX_MD_IU_FAN_SPEED_SCAL_C: //KNX fan speed scaling
                        return "Control_Fan speed scaling";
                    case SIG_KNX_MD_IU_FAN_SPEED_SCAL_S: //KNX fan speed scaling
                        return "Status_Fan speed scaling";
                    case SIG_KNX_MD_IU_FAN_SPEED_LOW_C: //KNX Fan speed low
                        return "Control_Fan speed low";
                    case SIG_KNX_MD_IU_FAN_SPEED_LOW_S: //KNX Fan speed low
                        return "Status_Fan speed low";
                    case SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_C: //KNX Fan speed medium
                        return "Control_Fan speed medium";
                    case SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_S: //KNX Fan speed medium
                        return "Status_Fan speed medium";
                    case SIG_KNX_MD_IU_FAN_SPEED_HIGH_C: //KNX Fan speed high
                        return "Control_Fan speed high";
                    case SIG_KNX_MD_IU_FAN_SPEED_HIGH_S: //KNX Fan speed high
                        return "Status_Fan speed high";
                    case SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_C: //KNX Fan speed Man Auto
                        return "Control_Fan speed Man/Auto";
                    case SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_S: //KNX Fan speed Man Auto
                        return "Status_Fan speed Man/Auto";
                    case SIG_KNX_MD_IU_VANE_POS_SWING_C: //KNX VanesUD position swing
                        return "Control_VanesUD position swing";
                    case SIG_KNX_MD_IU_VANE_POS_SWING_S: //KNX VanesUD position swing
                        return "Status_VanesUD position swing";
                    case SIG_KNX_MD_IU_AC_AMB_TEMP_S: //ambient temperature
                        return "Status_AC ambient temperature";
                    case SIG_KNX_MD_IU_KNX_AMB_TEMP_C: //ambient temperature
                        return "Control_KNX ambient temperature";
                    case SIG_KNX_MD_IU_UNIT_ERROR_S: //Error code
                        return "Status_Unit error code";
                    case SIG_KNX_MD_IU_REMOTE_LOCK_C: //Remote lock
                        return "Control_Remote control lock";
                    case SIG_KNX_MD_IU_REMOTE_LOCK_S: //Remote lock
                        return "Status_Remote control lock";
                    case SIG_KNX_MD_IU_FORCE_OP_MODE_C: //Force operating mode
                        return "Control_Force operating mode";
                    case SIG_KNX_MD_IU_FORCE_OP_MODE_S: //Force operating mode
                        return "Status_Force operating mode";
                    case SIG_KNX_MD_CONS_YESTERDAY:
                        return "Status_Consumption Yesterday";
                    case SIG_KNX_MD_CONS_TODAY:
                        return "Status_Consumption Today";
                    case SIG_KNX_MD_CONS_TOTAL:
                        return "Status_Consumption Total";
                    case SIG_KNX_MD_CONS_YESTERDAY_HEAT:
                        return "Status_Consumption Yesterday Heat";
                    case SIG_KNX_MD_CONS_TODAY_HEAT:
                        return "Status_Consumption Today Heat";
                    case SIG_KNX_MD_CONS_TOTAL_HEAT:
                        return "Status_Consumption Total Heat";
                    case SIG_KNX_MD_CONS_YESTERDAY_COOL:
                        return "Status_Consumption Yesterday Cool";
                    case SIG_KNX_MD_CONS_TODAY_COOL:
                        return "Status_Consumption Today Cool";
                    case SIG_KNX_MD_CONS_TOTAL_COOL:
                        return "Status_Consumption Total Cool";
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
        /// Conversions are rebuilt first. The lists are then snapshotted, regenerated with the
        /// current options and restored, so signals defined by the newer software appear while
        /// matching user settings are kept.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            List<KnxComObject> userKNXObjects = mInternal.KnxObjects.ToList();
            List<Protocols.MD.MdObject> usermdObjects = mExternal.MdObjects.ToList();
            InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(userKNXObjects, usermdObjects);
        }

        /// <summary>
        /// For each old pair i, finds the new MD object with the same LineIndex, UnitIndex,
        /// SignalSpecIndex and SignalIndex, and copies Enabled, SendingGA, ListeningGAList, Ri, U
        /// and T into the KNX object at that index. Old objects without a match are dropped, and
        /// new ones without a match keep their generated values. Both lists must be index-aligned,
        /// as the snapshots in this class are.
        /// </summary>
        private void RestoreUserConfig(List<KnxComObject> _userKNXObjects, List<Protocols.MD.MdObject> _userMDObjects)
        {
            for (int i = 0; i < _userKNXObjects.Count; i++)
            {
                // Example: a unit's status on/off object moves from index 10 to index 20 after
                // mode bits are added; the match on MD indices finds index 20 and the settings
                // follow it there.
                int realIndex = mExternal.MdObjects.FindIndex(x => x.LineIndex == _userMDObjects[i].LineIndex &&
                                                                    x.UnitIndex == _userMDObjects[i].UnitIndex &&
                                                                    x.SignalSpecIndex == _userMDObjects[i].SignalSpecIndex
                                                                  && x.SignalIndex == _userMDObjects[i].SignalIndex
                                                                    );
                if (realIndex != -1)
                {
                    // A new object is built from the regenerated one, the user fields are set on
                    // it, and it is stored back into the list.
                    KnxComObject tempCom = new KnxComObject(mInternal.KnxObjects[realIndex]);
                    tempCom.Enabled = _userKNXObjects[i].Enabled;
                    tempCom.SendingGA = _userKNXObjects[i].SendingGA;
                    tempCom.ListeningGAList = _userKNXObjects[i].ListeningGAList;
                    tempCom.Ri = _userKNXObjects[i].Ri;
                    tempCom.U = _userKNXObjects[i].U;
                    tempCom.T = _userKNXObjects[i].T;
                    mInternal.KnxObjects[realIndex] = tempCom;
                }
            }
        }

        /// <summary>
        /// Rebuilds the conversion catalogue from scratch. Operations 0 to 15 are LUT remaps and
        /// operations 16 and 17 are arithmetic operations. Each LUT operation k passes k as its
        /// remap argument, matching remapping k below. Ids are positional, so the order of Add
        /// calls must match the numbers.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 7, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 8, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 9, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 10, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(11, ConversionType.LUT_REMAP, 11, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(12, ConversionType.LUT_REMAP, 12, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(13, ConversionType.LUT_REMAP, 13, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(14, ConversionType.LUT_REMAP, 14, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(15, ConversionType.LUT_REMAP, 15, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(16, ConversionType.ARITH, 3, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(17, ConversionType.ARITH, -3, 1, 0, 0));
            mRemappings.Clear();
            // Remapping 0 has five input values {0,1,3,9,14} and outputs {0,1,4,3,2}. The inputs
            // are the HVAC-format mode values listed in GetAllowedValues, and each output is the
            // DPT_5X value of the same mode name there. For example, 3 (Cool) becomes 4 (Cool).
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0, new float[] { 0, 1, 3, 9, 14 }, new float[] { 0, 1, 4, 3, 2 }));
            // Remapping 1 takes the legacy order {0..4} to {4,1,3,2,0}. Example: legacy 0, listed
            // as Cool, becomes 4, which the DPT_5X list calls Cool.
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 4, 1, 3, 2, 0 }));
            // Remapping 2 shifts the enumerated fan speeds 0, 1, 2 to 3, 4, 5.
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 3, 0, 0, new float[] { 0, 1, 2 }, new float[] { 3, 4, 5 }));
            // Remapping 3 swaps 1 and 0, so it inverts a single bit.
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 2, 0, 0, new float[] { 1, 0 }, new float[] { 0, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 2, 0, 0, new float[] { 0, 1 }, new float[] { 4, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0, 0, new float[] { 1 }, new float[] { 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0, 0, new float[] { 1 }, new float[] { 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 1, 0, 0, new float[] { 1 }, new float[] { 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 1, 0, 0, new float[] { 1 }, new float[] { 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 1, 0, 0, new float[] { 1 }, new float[] { 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(10, 1, 0, 0, new float[] { 1 }, new float[] { 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(11, 1, 0, 0, new float[] { 1 }, new float[] { 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(12, 1, 0, 0, new float[] { 1 }, new float[] { 5 }));
            // Remapping 13 maps 0 to 0 and 1 to 10.
            mRemappings.Add(JalvirixConversion.CreateRemapping(13, 2, 0, 0, new float[] { 0, 1 }, new float[] { 0, 10 }));
            // Remappings 14 and 15 use 49/82/100 and 33/66/100 as inputs, the thresholds shown in
            // GetAllowedValues for the scaling control and scaling status, each mapped to 3, 4 and
            // 5.
            mRemappings.Add(JalvirixConversion.CreateRemapping(14, 3, 0, 0, new float[] { 49, 82, 100 }, new float[] { 3, 4, 5 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(15, 3, 0, 0, new float[] { 33, 66, 100 }, new float[] { 3, 4, 5 }));
        }

        /// <summary>
        /// Returns the KNX DPT text for a signal. It uses the same split into global and per-unit
        /// tables as GetAllowedValues. Setpoint and temperature signals pick 9.001 or 9.027 from
        /// the temperature mode, and consumption signals pick Wh or kWh from ConsumptionFunc.Units.
        /// Anything unmatched returns "".
        /// </summary>
        private string GetDPTString(int iuIndex, int signalIndex, MdTemperatureMode tempMode)
        {
            if (iuIndex == -1) //Global MD object
            {
                switch (signalIndex)
                {
                    case SIG_KNX_MD_ALL_ONOFF: //Global OnOff
                        return "1.001: switch";
                    case SIG_KNX_MD_ALL_OPMODE_HVAC: //KNX Operating mode HVAC format
                        return "20.105: HVAC ContrMode";
                    case SIG_KNX_MD_ALL_OPMODE: //KNX Operating mode
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MD_ALL_OPMODE_LEG: //KNX Operating mode LEGACY ME
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MD_ALL_FANSPEED: //KNX Fan speed
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MD_ALL_FANSPEED_AUTO: //KNX Fan speed Auto
                        return "1.001: switch";
                    case SIG_KNX_MD_ALL_SETPOINT: //KNX Temperature setpoint
                        switch (tempMode)
                        {
                            case MdTemperatureMode.CELSIUS:
                                return "9.001: temperature (ºC)";
                            case MdTemperatureMode.FAHRENHEIT:
                                return "9.027: temperature (ºF)";
                        }
                        break;
                    case SIG_KNX_MD_ALL_OPMODE_FORCE: //Force operating mode
                        return "1.002: boolean";
                    case SIG_KNX_MD_ALL_LOCK: //Remote lock
                        return "1.002: boolean";
                    default:
                        return "";
                }
            }
            else
            {
                switch (signalIndex)
                {
                    case SIG_KNX_MD_IU_COMM_ERR_S: //Communications errors
                        return "1.005: alarm";
                    case SIG_KNX_MD_IU_ON_OFF_C:
                        return "1.001: switch"; //Control on/off
                    case SIG_KNX_MD_IU_ON_OFF_S:
                        return "1.001: switch"; //Status on/off
                    case SIG_KNX_MD_IU_OPMODE_HVAC_C:
                        return "20.105: HVAC ContrMode";
                    case SIG_KNX_MD_IU_OPMODE_HVAC_S:
                        return "20.105: HVAC ContrMode";
                    case SIG_KNX_MD_IU_OPMODE_C:
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MD_IU_OPMODE_S:
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MD_IU_OPMODE_LEG_C:
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MD_IU_OPMODE_LEG_S:
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MD_IU_MODE_COOL_HEAT_C:
                        return "1.100: cooling/heating";
                    case SIG_KNX_MD_IU_MODE_COOL_HEAT_S:
                        return "1.100: cooling/heating";
                    case SIG_KNX_MD_IU_AUTO_MODE_C:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_AUTO_MODE_S:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_HEAT_MODE_C:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_HEAT_MODE_S:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_COOL_MODE_C:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_COOL_MODE_S:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_FAN_MODE_C:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_FAN_MODE_S:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_DRY_MODE_C:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_DRY_MODE_S:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_TEMP_SETPOINT_C:
                    case SIG_KNX_MD_IU_TEMP_SETPOINT_S: // Temperature setpoints
                        switch (tempMode) {
                            case MdTemperatureMode.CELSIUS:
                                return "9.001: temperature (ºC)";
                            case MdTemperatureMode.FAHRENHEIT:
                                return "9.027: temperature (ºF)";
                        }
                        break;
                    case SIG_KNX_MD_IU_FAN_SPEED_ENUM_C:
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MD_IU_FAN_SPEED_ENUM_S:
                        return "5.x: (8-bit, Unsigned Value)";
                    case SIG_KNX_MD_IU_FAN_SPEED_SCAL_C:
                        return "5.001: percentage (0..100%)";
                    case SIG_KNX_MD_IU_FAN_SPEED_SCAL_S:
                        return "5.001: percentage (0..100%)";
                    case SIG_KNX_MD_IU_FAN_SPEED_LOW_C:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_FAN_SPEED_LOW_S:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_C:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_FAN_SPEED_MEDIUM_S:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_FAN_SPEED_HIGH_C:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_FAN_SPEED_HIGH_S:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_C:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_FAN_SPEED_MAN_AUTO_S:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_VANE_POS_SWING_C:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_VANE_POS_SWING_S:
                        return "1.001: switch";
                    case SIG_KNX_MD_IU_AC_AMB_TEMP_S:
                    case SIG_KNX_MD_IU_KNX_AMB_TEMP_C: //TemperatureC
                        switch (tempMode)
                        {
                            case MdTemperatureMode.CELSIUS:
                                return "9.001: temperature (ºC)";
                            case MdTemperatureMode.FAHRENHEIT:
                                return "9.027: temperature (ºF)";
                        }
                        break;
                    case SIG_KNX_MD_IU_UNIT_ERROR_S: // Error code
                        return "8.x: (2-byte, Signed Value)";
                    case SIG_KNX_MD_IU_REMOTE_LOCK_C: //Remote lock
                        return "1.002: boolean";
                    case SIG_KNX_MD_IU_REMOTE_LOCK_S: //Remote lock
                        return "1.002: boolean";
                    case SIG_KNX_MD_IU_FORCE_OP_MODE_C: //Force operating mode
                        return "1.002: boolean";
                    case SIG_KNX_MD_IU_FORCE_OP_MODE_S: //Force operating mode
                        return "1.002: boolean";
                    case SIG_KNX_MD_CONS_YESTERDAY:
                    case SIG_KNX_MD_CONS_TODAY:
                    case SIG_KNX_MD_CONS_TOTAL:
                    case SIG_KNX_MD_CONS_YESTERDAY_HEAT:
                    case SIG_KNX_MD_CONS_TODAY_HEAT:
                    case SIG_KNX_MD_CONS_TOTAL_HEAT:
                    case SIG_KNX_MD_CONS_YESTERDAY_COOL:
                    case SIG_KNX_MD_CONS_TODAY_COOL:
                    case SIG_KNX_MD_CONS_TOTAL_COOL:
                        if (mExternal.ConsumptionFunc.Units == MeterUnits.KWH)
                            return "13.013: active energy (kWh)";
                        else 
                            return "13.010: active energy (Wh)";
                    default:
                        return "";
                }
            }
            return "";
        }

        /// <summary>
        /// Counts the per-unit objects CreateSignalsWithParams will create for the same options,
        /// using the same branch structure. Example: DPT_5X, no 1100, no mode bits, DPT_SCALING,
        /// only fan control bits, nothing else, no consumption gives 3+2+2+2+3+1+5 = 18.
        /// </summary>
        private int GetSignalsToAdd(OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePosition, TempSensor knxTempSensor)
        {
            int result = 0;

            result += 3; //Comm_err; OnOff control and status
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                result += 2;
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                result += 2;
            }
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                result += 2;
            }
            if (opMode.Dpt1100Enabled)
            {
                result += 2;
            }
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                result += 10;
            }
            else if (opMode.BitControlEnabled)
            {
                result += 5;
            }
            else if (opMode.BitStatusEnabled)
            {
                result += 5;
            }

            result += 2; //Temp_setpoint control and status
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
            {
                result += 2;
            }
            if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
            {
                result += 2;
            }
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                result += 6;
            }
            else if (fanSpeed.BitControlEnabled)
            {
                result += 3;
            }
            else if (fanSpeed.BitStatusEnabled)
            {
                result += 3;
            }
            if (fanSpeed.AutoEnabled)
            {
                result += 2;
            }

            if (vanePosition.AutoEnabled)
            {
                result += 2;
            }

            result++; //Status AC amb temperature
            if (knxTempSensor.Enabled)
            {
                result++;
            }

            if (mExternal.ConsumptionFunc.Enabled)
            {
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                    result += 3;
                else
                    result += 6;
            }
            // Unit error status, the two remote-lock objects and the two force-mode objects are
            // always created.
            result += 5; //Unit error; Remote lock; Force operating mode

            return result;
        }
        /// <summary>
        /// Finds where a unit's block starts. Objects with a lower UnitIndex, including global
        /// objects at -1, come before it, and the block starts one past the highest ConfigID among
        /// them. Example: unit 0 owns ConfigIDs 7..39, so unit 1 starts at 40. When nothing
        /// precedes the unit, the start is the broadcast count.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit, bool isIndoor)
        {
            List<Protocols.MD.MdObject> tempCol = (from x in mExternal.MdObjects where (x.UnitIndex < selectedUnit) select x).ToList();
            if (tempCol.Count == 0)
            {
                return GetSignalsToAddBroadcast(mInternal.OperatingModeConfig);
            }

            return (from x in tempCol orderby x.ConfigID descending select x).First().ConfigID + 1;
        }

        /// <summary>
        /// Each option handler replaces the option object and rebuilds every signal without
        /// snapshot or restore. User addresses, flags and enabled state come back only through
        /// AddressesStorer inside CreateKNXMDObject.
        /// </summary>
        private void UpdateOpMode(object sender, EventArgs e)
        {
            mInternal.OperatingModeConfig = (OperatingMode)sender;
            InitializeSignals(mExternal.LinesList, new EventArgs());
        }
        private void UpdateFanSpeed(object sender, EventArgs e)
        {
            mInternal.FanSpeedConfig = (FanSpeed)sender;
            InitializeSignals(mExternal.LinesList, new EventArgs());
        }
        private void UpdateVanePos(object sender, EventArgs e)
        {
            mInternal.VanePositionConfig = (VanePosition)sender;
            InitializeSignals(mExternal.LinesList, new EventArgs());
        }
        private void UpdateTempSensor(object sender, EventArgs e)
        {
            mInternal.TempSensorConfig = (TempSensor)sender;
            InitializeSignals(mExternal.LinesList, new EventArgs());
        }
        /// <summary>
        /// Holds UpdateSignalsMutex while both lists are cleared and the global block and every
        /// line are regenerated, so PopulateSignalsGridView never sees a half-built list. The grid
        /// refresh and save flag are raised after release. The nested helpers raise the same events
        /// while the mutex is still held.
        /// </summary>
        private void InitializeSignals(object sender, EventArgs e)
        {
            UpdateSignalsMutex.WaitOne();
            mInternal.KnxObjects.Clear();
            mExternal.MdObjects.Clear();
            // Globals are created first, so CalculteIdToInsert always finds them preceding every
            // unit and places the first unit block after them.
            InitializeGlobalSignals();
            InitializeMDLines(sender, e);
            UpdateSignalsMutex.ReleaseMutex();
            UpdateSignalsGridView("", new EventArgs());
            UpdateNeedSave("", new EventArgs());
        }
        /// <summary>
        /// sender must be a List&lt;MdLine&gt;. LinesList becomes a new list, each line gets a new
        /// UnitsList list, and InitializeMDLine runs for every line in order, with its position
        /// passed as the event argument.
        /// </summary>
        private void InitializeMDLines(object sender, EventArgs e)
        {
            List<MdLine> newLines = (List<MdLine>)sender;

            mExternal.LinesList = newLines.ToList();
            for (int i = 0; i < newLines.Count; i++)
            {
                MdLine tempLine = newLines[i];
                tempLine.UnitsList = newLines[i].UnitsList.ToList();
                mExternal.LinesList[i] = tempLine;

                InitializeMDLine(mExternal.LinesList[i], new MyEventArgs(new object[] { i }));
            }
        }
        /// <summary>
        /// Stores the line at its own Index and deletes every object belonging to that line,
        /// highest ConfigID first. If the line is enabled, a block is created for each enabled unit
        /// in list order. Disabling a line therefore removes all of its units' signals.
        /// </summary>
        private void InitializeMDLine(object sender, EventArgs e)
        {
            MdLine newLine = new MdLine((MdLine)sender);
            mExternal.LinesList[newLine.Index] = newLine;
            foreach (Protocols.MD.MdObject obj in (from x in mExternal.MdObjects where x.LineIndex == newLine.Index select x).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }

            if (mExternal.LinesList[newLine.Index].Enabled)
            {
                foreach (MdUnit unit in mExternal.LinesList[newLine.Index].UnitsList)
                {
                    if (unit.Enabled)
                    {
                        CreateUnitSignals(unit);
                    }
                }
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Counts one on/off object, one operating-mode object for the matching DPT, and the
        /// fan-speed, setpoint and force entries. Example: DPT_20105 gives 1+1+3 = 5, and an
        /// unmatched DPT gives 4.
        /// </summary>
        private int GetSignalsToAddBroadcast(OperatingMode opModeConfig)
        {
            int result = 0;

            result += 1; //ON_OFF

            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                result += 1;
            }
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                result += 1;
            }
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                result += 1;
            }

            result += 1; //FAN_SPEED_ALL
            result += 1; //SET_POINT
            result += 1; //FORCE_OP_MODE_ALL

            return result;
        }

        /// <summary>
        /// Internal columns are reported from offset 0 and external ones from offset
        /// mInternal.ColumnsCount. columnCount is passed by value, so the offset is computed here
        /// rather than by the callees.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int columnCount = 0;
            mInternal.GetVisibleColumns(visibleCols, columnCount);
            columnCount = columnCount + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, columnCount);
            return visibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                cols.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return cols;
        }

        /// <summary>
        /// Copies the current KNX options into the form. autocheckNode is set true before the
        /// controls change and false after. The setback checkbox and its label are hidden. The base
        /// DPT combo is set only for DPT_20105 (index 0) and DPT_5X (index 1); any other DPT leaves
        /// its selection unchanged. Fan and vane combos take the enum's numeric value as index.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalKNX_HVAC form = (frmInternalKNX_HVAC)_form;
            form.autocheckNode = true;
            form.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            form.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;

            form.cb_opModeSetback.Visible = false;
            form.label20.Visible = false;

            if (mInternal.OperatingModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                form.cb_opModeBaseDPT.SelectedIndex = 0;
            }
            else if (mInternal.OperatingModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                form.cb_opModeBaseDPT.SelectedIndex = 1;
            }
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
        /// _mComm is null until InitializeExternalComms has run, and it is passed on as is.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMD form = (frmExternalMD)_form;
            mExternal.LoadFormOptions(form, _mComm);
        }

        /// <summary>
        /// Only internal flag columns cycle to their next value; any other column gets a blank
        /// button value.
        /// </summary>
        public override string GetButtonValue(object value, int columnIndex)
        {
            string currVal = (string)value;
            string retVal = "  ";

            if (columnIndex < mInternal.ColumnsCount)
            {
                retVal = mInternal.GetNextFlagValue(currVal, columnIndex);
            }
            return retVal;
        }

        /// <summary>
        /// Stores the communication object for later LoadExternalConfigOptions calls, then hands
        /// the form the comms and the MD limits along with both variant flags.
        /// </summary>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMD thisForm = (frmExternalMD)frmExternal;
            _mComm = commObject;


			thisForm.InitializeComms(_mComm);
			thisForm.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits, _isIxdalin, _isCarrier);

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
        /// Hides two controls this project does not use and routes the auto-enumeration request to
        /// AutoEnumKNX.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        /// <summary>
        /// Assigns consecutive addresses to the selected cells from the start address, increment
        /// and level. Nothing changes when mInternal rejects the request. Afterwards each selected
        /// cell's row is stored in AddressesStorer, so the new addresses survive regeneration. A
        /// row with several selected cells is simply stored more than once.
        /// </summary>
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
			KnxAutoEnumStruct autoEnumKnxStruct = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];

            if (!mInternal.AutoEnumGroupAddresses(autoEnumKnxStruct.StartAddress, autoEnumKnxStruct.Increment, autoEnumKnxStruct.Level, selectedCells, mInternal.ColumnsCount))
                return;

            foreach (DataGridViewCell item in selectedCells)
            {
                StoreUserAddress(Convert.ToInt32(item.OwningRow.Cells[0].Value) - 1);
            }

            UpdateNeedSave(sender, e);
        }
        /// <summary>
        /// Internal columns ask mInternal. Indices in the external range ask mExternal with the
        /// index as given. Any column beyond both ranges allows multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool result = true;

            if (columnIndex < mInternal.ColumnsCount)
            {
                result = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                result = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return result;
        }

        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }
        /// <summary>
        /// Only mInternal takes part in the check; the proposed value is not passed on.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }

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

        public override bool ConversionsEnabled()
        {
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// Uses the unit's Type when the object has both a line and a unit index. Global objects
        /// fall back to V4_UNKNOWNIU. The MD-side allowed values are then looked up for that type
        /// and the current temperature mode.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            Protocols.MD.MdObject refObj = mExternal.MdObjects[objIndex];
            MdUnitType unitType = MdUnitType.V4_UNKNOWNIU;
            if (refObj.LineIndex != -1 && refObj.UnitIndex != -1)
            {
                unitType = mExternal.LinesList[refObj.LineIndex].UnitsList[refObj.UnitIndex].Type;
            }
            MdType type = JalvirixMD.GetTypeByUnitType(unitType);
            return JalvirixMD.GetSignalAllowedValues(refObj.SignalIndex, refObj.UnitIndex, mExternal.TemperatureMode, type);
        }

        /// <summary>
        /// The KNX tooltip comes from this class's table, keyed by the MD object's UnitIndex and
        /// SignalSpecIndex.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            Protocols.MD.MdObject refObj = mExternal.MdObjects[objIndex];

            return GetAllowedValues(refObj.UnitIndex, refObj.SignalSpecIndex, mExternal.TemperatureMode);
        }
        /// <summary>
        /// A border is drawn where the unit index changes between objIndex and lastIndex, which
        /// visually separates each unit's block. objIndex equal to the list count gives false, and
        /// any exception, such as a bad index, is logged and gives false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.MdObjects.Count)
                {
                    return false;
                }

                if (mExternal.MdObjects[objIndex].UnitIndex != mExternal.MdObjects[lastIndex].UnitIndex)
                {
                    return true;
                }
                return false;
            } catch (Exception e) {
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
        /// External columns are validated with the internal column count subtracted, so mExternal
        /// sees its own column numbering. Columns beyond both ranges pass.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            RowValidation rv;

            errorMessage = "";
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rv);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return (mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rv));
            }

            return true;
        }

        /// <summary>
        /// With HideDisabledRows set, a row is visible only when its MD device is enabled and its
        /// KNX object is enabled; otherwise every row is visible.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = (mExternal.IsEnabledDevice(mExternal.MdObjects[objCfgId]) &&
                               mInternal.KnxObjects[objCfgId].Enabled );
            }
            else
            {
                row.Visible = true;
            }
        }


        /// <summary>
        /// Supplies the two per-signal values that pair with the column names from
        /// AddSpecificExcelColumnValues, in the same order.
        /// </summary>
        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            values = new List<string>() { mExternal.MdObjects[signalIndex].SignalSpecIndex.ToString(), mExternal.MdObjects[signalIndex].SignalIndex.ToString() };
            return true;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            values = new List<string>() { "Sig Specific Index", "Sig Internal Index" };
            return true;
        }

        /// <summary>
        /// Restarting consumption is offered only when consumption is enabled and the restart
        /// option is set.
        /// </summary>
        internal override bool GetEnabledResetConsumptions()
        {
            return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
        }


        #region Gateway information
        /*
         * GATEWAY_INFO::  
         * Add here all the parameters asked by the gateway information form of the application.
         * Moreover this propertires are user ones that can be modified by the user when loading
         * a configuration project of the same App type (MD_AC_BACNET, MD_AC_KNX, etc.)
         * Model? (Yes - No)
         * License? (Yes - No) -> Uses the parent method signature. When a new License is added to the licenses array is necessary to
         * modify the method signature to suit the specific needs of the device licenses
         * Behaviour: Mandatory or Not? (For Backup load and save)
         * Blocking: When Backup load detects inconsistencies stops the loading process (_backupSeverity)
         * */
        public override bool HasGatewayImage { get { return true; } }
        /// <summary>
        /// The _isCarrier variant offers no model selection.
        /// </summary>
        public override bool HasModelSelector { get { return _isCarrier ? false : true; } }
        public override bool HasGatewayInformation { get { return true; } }
        public override bool HasSupportedLicenses { get { return true; } }
        public override bool HasSupportedOrderCodes { get { return true; } }

        //If we have an image, write it's path here
        public override string GetImagePath { get { return null; } }
        public override string[] GetInformationGateway
        {
            get
            {
                return new string[] {"*Some extra features are only available for S700 products"};
            }
        }

        /// <summary>
        /// The license list depends only on the RT_AIR platform passed to mExternal.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        /// <summary>
        /// _isCarrier projects expose a single order code; all others expose six.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            if (_isCarrier)
            {
                return new string[] {  "IN770CARXXSO038" };
            }
            return new string[] {
                "IN770AIRXXSO000",
                "IN770AIR00SO000",
                "IN770AIR00MO000",
                "IN770MIDXXSO000",
                "IN770MID00SO000",
                "IN770MID00MO000"
            };
        }

        /// <summary>
        /// Only the _isCarrier variant adds a suffix to the image slug and reports that it did.
        /// </summary>
        public override bool NeedInfoAboutImageSlug(out string slugInfo)
        {
            slugInfo = "";
            if (_isCarrier)
            {
                slugInfo = "-car";
                return true;
            }
            return false;
        }
        #endregion
    }
}
