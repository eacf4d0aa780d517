using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common_classes;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Enums;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.LG;
using SelroTor;

using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.KNX;
using QuameTix.JalvirixUtils;

namespace QuameTix.Projects
{
    /// <summary>
    /// JalvirixProjectKnxLg class. This represents the projects from KNX to LG.
    /// </summary>
    public class JalvirixProjectKnxLg : IntesisProject
    {
        /// <summary>
        /// Broadcast signal indices, used with unit index -1 for objects that address every unit at
        /// once. They share the values 0 to 9 with the per-unit indices below, so GetDPTString,
        /// GetSignalName and GetAllowedValues test for iuIndex == -1 before switching on a signal
        /// index. Depending on the operating-mode DPT and the fan auto option,
        /// GetSignalsToAddBroadcast counts six to eight of them.
        /// </summary>
        private const int SIG_KNX_LG_ALL_ONOFF = 0;
        private const int SIG_KNX_LG_ALL_MODE_HVAC = 1;
        private const int SIG_KNX_LG_ALL_MODE_1BYTE = 2;
        private const int SIG_KNX_LG_ALL_MODE_LEGACY = 3;
        private const int SIG_KNX_LG_VENT_DX_ONOFF = 4;
        private const int SIG_KNX_LG_VENT_DX_MODE_1BYTE = 5;
        private const int SIG_KNX_LG_ALL_FANSPEED = 6;
        private const int SIG_KNX_LG_ALL_FANSPEED_AUTO = 7;
        private const int SIG_KNX_LG_ALL_VANEPOS_SWING = 8;
        private const int SIG_KNX_LG_ALL_SETPOINT = 9;

        /// <summary>
        /// Per-unit signal indices, paired as control (C) and status (S) where both exist. Several
        /// of these constants are also used elsewhere purely for their numeric value: as the
        /// multiplier 10 and the bounds 15, 30, 45 and 60 in GetDefaultGAValue, as the limits 16,
        /// 64 and 100 in UpdateProjectLicense, and as number arguments to CreateLGObject and
        /// CreateConversion. Changing a value here therefore changes those calculations as well as
        /// the signal numbering.
        /// </summary>
        private const int SIG_KNX_LG_IU_C_ONOFF = 0;
        private const int SIG_KNX_LG_IU_S_ONOFF = 1;
        private const int SIG_KNX_LG_IU_C_OPMODE_HVAC = 2;
        private const int SIG_KNX_LG_IU_S_OPMODE_HVAC = 3;
        private const int SIG_KNX_LG_IU_C_OPMODE_1BYTE = 4;
        private const int SIG_KNX_LG_IU_S_OPMODE_1BYTE = 5;
        private const int SIG_KNX_LG_IU_C_OPMODE_LEG_1BYTE = 6;
        private const int SIG_KNX_LG_IU_S_OPMODE_LEG_1BYTE = 7;
        private const int SIG_KNX_LG_IU_C_MODE_COOLHEAT = 8;
        private const int SIG_KNX_LG_IU_S_MODE_COOLHEAT = 9;
        private const int SIG_KNX_LG_IU_C_MODEON_HEAT = 10;
        private const int SIG_KNX_LG_IU_C_MODEON_COOL = 11;
        private const int SIG_KNX_LG_IU_C_MODE_AUTO = 12;
        private const int SIG_KNX_LG_IU_S_MODE_AUTO = 13;
        private const int SIG_KNX_LG_IU_C_MODE_HEAT = 14;
        private const int SIG_KNX_LG_IU_S_MODE_HEAT = 15;
        private const int SIG_KNX_LG_IU_C_MODE_COOL = 16;
        private const int SIG_KNX_LG_IU_S_MODE_COOL = 17;
		private const int SIG_KNX_LG_IU_C_MODE_FAN = 18;
        private const int SIG_KNX_LG_IU_S_MODE_FAN = 19;
        private const int SIG_KNX_LG_IU_C_MODE_DRY = 20;
        private const int SIG_KNX_LG_IU_S_MODE_DRY = 21;
        private const int SIG_KNX_LG_IU_C_FANSPEED_ENUM = 22;
        private const int SIG_KNX_LG_IU_S_FANSPEED_ENUM = 23;
        /// <summary>
        /// The enumerated fan-speed pair for DX and VENT units sits at 100 and 101, outside the 0
        /// to 79 run, so these indices stay distinct from every other case label in the switch
        /// methods. GetDefaultGAValue adds one to the signal index, so their default sub-addresses
        /// become 101 and 102.
        /// </summary>
        private const int SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT = 100;
        private const int SIG_KNX_LG_IU_S_FANSPEED_ENUM_DX_VENT = 101;
        private const int SIG_KNX_LG_IU_C_FANSPEED_SCALE = 24;
        private const int SIG_KNX_LG_IU_S_FANSPEED_SCALE = 25;
        private const int SIG_KNX_LG_IU_C_FANSPEED_LOW = 26;
        private const int SIG_KNX_LG_IU_S_FANSPEED_LOW = 27;
        private const int SIG_KNX_LG_IU_C_FANSPEED_MID = 28;
        private const int SIG_KNX_LG_IU_S_FANSPEED_MID = 29;
        private const int SIG_KNX_LG_IU_C_FANSPEED_HIGH = 30;
        private const int SIG_KNX_LG_IU_S_FANSPEED_HIGH = 31;
        private const int SIG_KNX_LG_IU_C_FANSPEED_MANAUTO = 32;
        private const int SIG_KNX_LG_IU_S_FANSPEED_MANAUTO = 33;
        private const int SIG_KNX_LG_IU_C_VANES_POS = 34;
        private const int SIG_KNX_LG_IU_S_VANES_POS = 35;
        private const int SIG_KNX_LG_IU_C_SETPOINT = 36;
        private const int SIG_KNX_LG_IU_S_SETPOINT = 37;
        private const int SIG_KNX_LG_IU_S_AMB_TEMP = 38;
        private const int SIG_KNX_LG_IU_C_KNX_TEMP = 39;
        private const int SIG_KNX_LG_IU_C_REMOTE_CTRL_LOCK = 40;
        private const int SIG_KNX_LG_IU_S_REMOTE_CTRL_LOCK = 41;
        private const int SIG_KNX_LG_IU_S_UNITERROR = 42;
        private const int SIG_KNX_LG_IU_S_ERRORCODE = 43;
        private const int SIG_KNX_LG_IU_S_ACCUM_POWER = 44;
        private const int SIG_KNX_LG_IU_C_VENT_ONOFF = 45;
        private const int SIG_KNX_LG_IU_S_VENT_ONOFF = 46;
        private const int SIG_KNX_LG_IU_C_VENT_OPMODE = 47;
        private const int SIG_KNX_LG_IU_S_VENT_OPMODE = 48;
        private const int SIG_KNX_LG_IU_C_VENT_NORMAL = 49;
        private const int SIG_KNX_LG_IU_S_VENT_NORMAL = 50;
        private const int SIG_KNX_LG_IU_C_VENT_HEATEX = 51;
        private const int SIG_KNX_LG_IU_S_VENT_HEATEX = 52;
        private const int SIG_KNX_LG_IU_C_VENT_AUTO = 53;
        private const int SIG_KNX_LG_IU_S_VENT_AUTO = 54;
        private const int SIG_KNX_LG_IU_S_FILTERSIGN = 55;
        private const int SIG_KNX_LG_IU_S_SUPPLY_TEMP = 56;
        private const int SIG_KNX_LG_IU_S_OUT_TEMP = 57;
        private const int SIG_KNX_LG_IU_C_HEATER = 58;
        private const int SIG_KNX_LG_IU_S_HEATER = 59;
        private const int SIG_KNX_LG_IU_C_POWER_SAVING = 60;
        private const int SIG_KNX_LG_IU_S_POWER_SAVING = 61;
        private const int SIG_KNX_LG_IU_C_RAPIDITY = 62;
        private const int SIG_KNX_LG_IU_S_RAPIDITY = 63;
        private const int SIG_KNX_LG_IU_C_HUMIDITY = 64;
        private const int SIG_KNX_LG_IU_S_HUMIDITY = 65;
        private const int SIG_KNX_LG_IU_S_A2W_SETPOINT_MODE = 66;
        private const int SIG_KNX_LG_IU_C_A2W_SETPOINT = 67;
        private const int SIG_KNX_LG_IU_S_A2W_SETPOINT = 68;
        private const int SIG_KNX_LG_IU_C_HOTWATER_ONOFF = 69;
        private const int SIG_KNX_LG_IU_S_HOTWATER_ONOFF = 70;
        private const int SIG_KNX_LG_IU_S_HOTWATER_ONLY = 71;
        private const int SIG_KNX_LG_IU_C_HOTWATER_SETPOINT = 72;
        private const int SIG_KNX_LG_IU_S_HOTWATER_SETPOINT = 73;
        private const int SIG_KNX_LG_IU_S_WATER_INLET_TEMP = 74;
        private const int SIG_KNX_LG_IU_S_WATER_DISCH_TEMP = 75;
        private const int SIG_KNX_LG_IU_S_WATER_TANK_TEMP = 76;
        private const int SIG_KNX_LG_IU_S_WATER_SOLAR_TEMP = 77;
        private const int SIG_KNX_LG_IU_S_TYPE = 78;
        /// <summary>
        /// Communication error is the only per-unit index without a C or S marker.
        /// CreateSignalsWithParams creates it as the final object of every unit block, and
        /// GetSignalName puts the unit number into its name.
        /// </summary>
        private const int SIG_KNX_LG_IU_COMM_ERROR = 79;

        /// <summary>
        /// The handlers below raise these events with Invoke, which throws NullReferenceException
        /// when no handler is attached, so the main form must subscribe before any unit or option
        /// change arrives. UpdateSignalsGridView asks for a full grid rebuild,
        /// UpdateThisSignalGridView for a single cell, and UpdateNeedSave marks the project as
        /// changed.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumKNXColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;
        
        /// <summary>
        /// Communication object stored by InitializeExternalComms and passed to the external form
        /// in LoadExternalConfigOptions. It stays null until InitializeExternalComms has run.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// Type of application
        /// </summary>
        public override AppId ApplicationID => AppId.LG_AC_KNX;

        /// <summary>
        /// Internal protocol of the project
        /// </summary>
        public InternalKnx_Hvac mInternal { get; set; }

        /// <summary>
        /// External protocol of the project.
        /// </summary>
        public ExternalLg mExternal { get; set; }

        /// <summary>
        /// Flag to enable/disable generation of signals from user parameters.
        /// </summary>
        private bool CheckKNXParams = true;

        /// <summary>
        /// Default group-address entries that ParseDefaultGANode fills and GetInternalXMLNode
        /// writes back as DefaultGA/DefaultGAElement nodes, so a loaded project saves them again
        /// unchanged. Each entry pairs a unit index and a signal index with a group-address string.
        /// </summary>
        List<GroupAddressLG> defaultGAList;
        /// <summary>
        /// One saved default group address: IU and signalIdx locate the signal, and groupAddress
        /// keeps the text exactly as it was read from the XML attribute.
        /// </summary>
        private struct GroupAddressLG
        {
            public string groupAddress;
            public int IU;
            public int signalIdx;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_internal">KNX protocol</param>
        /// <param name="_external">LG protocol</param>
        /// <param name="initializeForm">True if the form of internal protocol has to be loaded</param>
        public JalvirixProjectKnxLg(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal,
            _external, initializeForm)
        {

            // The protocol objects passed to the constructor go only to the base constructor. This
            // class builds its own InternalKnx_Hvac and ExternalLg, and every later call goes
            // through mInternal and mExternal. AddressesStorer has to exist before any object is
            // created, because CreateKNXLGObject reads stored addresses, flags and active states
            // from it.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalKnx_Hvac(initializeForm, DptSpecificSelection.COMMON);
            // Internal protocol events are relayed to the main form through this class's own
            // events. ParseDefaultGANode receives the DefaultGA node as its sender and fills
            // defaultGAList from it.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            mInternal.ParseDefaultGANode += ParseDefaultGANode;

            mExternal = new ExternalLg(initializeForm);

            // Starts empty, so GetInternalXMLNode writes no DefaultGA element until defaults have
            // been parsed from a project.
            defaultGAList = new List<GroupAddressLG>();
            OemCodes.Add(0);
        }

        /// <summary>
        /// Passes the internal protocol's auto-enumeration request on to the main form, keeping the
        /// original sender and arguments.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler.Invoke(sender, e);
        }

        /// <summary>
        /// Replaces defaultGAList rather than merging into it, so a second call keeps only the
        /// entries of the second node. Each child must carry IU, SignalIdx and GA attributes. If an
        /// attribute is absent, Attributes[...] returns null and .Value throws
        /// NullReferenceException. Non-numeric IU or SignalIdx text makes Convert.ToInt32 throw
        /// FormatException. Neither exception is caught here.
        /// </summary>
        private void ParseDefaultGANode(object sender, EventArgs e)
        {
            defaultGAList = new List<GroupAddressLG>();
            // Enumerating an XmlNode yields its child nodes. A comment or text child has null
            // Attributes and would fail on the first lookup, so the node is expected to contain
            // only element children.
            foreach (XmlNode line in (XmlNode)sender)
            {
                GroupAddressLG defaultGA = new GroupAddressLG();
                defaultGA.IU = Convert.ToInt32(line.Attributes["IU"].Value);
                defaultGA.signalIdx = Convert.ToInt32(line.Attributes["SignalIdx"].Value);
                defaultGA.groupAddress = line.Attributes["GA"].Value;
                defaultGAList.Add(defaultGA);
            }

        }

        /// <summary>
        /// Builds the default three-level group address for a signal when AddressesStorer holds
        /// none. Per-unit signals are spread over blocks of 15 units, and the middle group names
        /// the block: units 0-14 use x/1/y, 15-29 use x/2/y, 30-44 use x/3/y, 45-59 use x/4/y, and
        /// 60 upward use x/5/y. Here x is the unit's one-based position inside its block and y is
        /// the one-based signal index.
        /// </summary>
        private string GetDefaultGAValue(int unitIndex, int ou, int signalIdx)
        {
            UInt16 ga = 0;
            // The index is made one-based before any branch runs, so every default sub-address is
            // the signal index plus one. For example, signal 36 becomes sub-address 37, and signal
            // 0 becomes 1.
            signalIdx++;
            if (unitIndex == -1)
            {
                // A broadcast signal with no outdoor-unit index uses the incremented signal index
                // directly as the raw 16-bit address; signal 3, for example, becomes raw value 4.
                // The other branches build a text address and parse it instead.
                if (ou == -1)
                {
                    ga = (UInt16)signalIdx;
                }
                else
                {
                    // With an outdoor-unit index, addresses are numbered ou*10 + signal, using
                    // SIG_KNX_LG_IU_C_MODEON_HEAT for its value 10, and wrapped into middle groups
                    // of 255 starting at 1. Example: ou 30 and signal 4 give 300 + 5 = 305, middle
                    // group 305/255 + 1 = 2, and sub-address 305 % 255 = 50, so the result is
                    // 0/2/50.
                    int newYearOfTheDragonIsComing = ou * SIG_KNX_LG_IU_C_MODEON_HEAT + signalIdx;
                    int newLine = newYearOfTheDragonIsComing / 255 + 1;
                    newYearOfTheDragonIsComing %= 255;
                    string toSend = "0/" + newLine.ToString() + "/" + newYearOfTheDragonIsComing.ToString();
                    JalvirixKnx.ConvertStringToKNXAddress(toSend, out ga);
                }
            }
            else if (unitIndex < SIG_KNX_LG_IU_S_MODE_HEAT)
            {
                JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1).ToString() + "/1/" + signalIdx.ToString(), out ga);
                
            }
            else if (unitIndex < SIG_KNX_LG_IU_C_FANSPEED_HIGH)
            {
                // Units 15 to 29: unit 20 with signal 5 gives 20 + 1 - 15 = 6, so the address is
                // 6/2/6.
                JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_LG_IU_S_MODE_HEAT).ToString() + "/2/" + signalIdx.ToString(), out ga);
            }
            else if (unitIndex < SIG_KNX_LG_IU_C_VENT_ONOFF)
            {
                // Units 30 to 44: unit 44 with signal 9 gives 44 + 1 - 30 = 15, so the address is
                // 15/3/10.
                JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_LG_IU_C_FANSPEED_HIGH).ToString() + "/3/" + signalIdx.ToString(), out ga);
            }
            else if (unitIndex < SIG_KNX_LG_IU_C_POWER_SAVING)
            {
                // Units 45 to 59: unit 45 with signal 0 gives 1/4/1.
                JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_LG_IU_C_VENT_ONOFF).ToString() + "/4/" + signalIdx.ToString(), out ga);
            }
            else
            {
                // Units 60 and above: unit 63 with signal 78 gives 63 + 1 - 60 = 4, so the address
                // is 4/5/79.
                JalvirixKnx.ConvertStringToKNXAddress((unitIndex + 1 - SIG_KNX_LG_IU_C_POWER_SAVING).ToString() + "/5/" + signalIdx.ToString(), out ga);
            }

            // Every branch ends with the numeric value in ga, which is turned back into text with
            // three levels and the project's UseExtendedAddresses setting. The returned string
            // therefore follows the current address format, not necessarily the text built above.
            return JalvirixKnx.ConvertKNXAddressToString(ga, 3, mInternal.UseExtendedAddresses);
        }
        #region ParsingProtocolsXML
        /// <summary>
        /// Reads the XML and parses with the internal protocol.
        /// </summary>
        /// <param name="node">Internal protocol node</param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            // The false argument is passed through to the internal parser unchanged. defaultGAList
            // is not touched here; only the ParseDefaultGANode handler fills it.
            mInternal.ParseProtocolXML(node, false);

        }
        /// <summary>
        /// Gets the internal XML node with the internal protocol parameters.
        /// </summary>
        /// <param name="node">Internal node</param>
        /// <param name="xDoc">XML Document</param>
        /// <returns>Internal protocol node</returns>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The DefaultGA element is appended to node, the element passed by reference, not to
            // the returned protocolNode. It is written only when the list has entries, so a
            // project without defaults gets no DefaultGA element at all.
            XmlElement protocolNode = mInternal.GetXMLProtocol(node, xDoc);
            if (defaultGAList.Count > 0)
            {
                XmlElement gaNode = xDoc.CreateElement("DefaultGA");
                foreach (GroupAddressLG ga in defaultGAList)
                {
                    // The attribute names IU, SignalIdx and GA match the ones ParseDefaultGANode
                    // reads, so saved entries load back unchanged.
                    XmlElement gaElement = xDoc.CreateElement("DefaultGAElement");
                    gaElement.SetAttribute("IU", ga.IU.ToString());
                    gaElement.SetAttribute("SignalIdx", ga.signalIdx.ToString());
                    gaElement.SetAttribute("GA", ga.groupAddress);
                    gaNode.AppendChild(gaElement);
                }
                node.AppendChild(gaNode);
            }
            return protocolNode;
        }


        /// <summary>
        /// Reads the XML and parses with the external protocol.
        /// </summary>
        /// <param name="node">External protocol node</param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);

        }

        /// <summary>
        /// Gets the external XML node with the external protocol parameters.
        /// </summary>
        /// <param name="node">External node</param>
        /// <param name="xDoc">XML Document</param>
        /// <returns>External protocol node</returns>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return (mExternal.GetXMLProtocol(node, xDoc));
        }
        #endregion

        #region XBLOperations
        /// <summary>
        /// Gets the node from the internal protocol to include in the XBL configuration file.
        /// </summary>
        /// <param name="internalNode">Internal node</param>
        /// <param name="messageError">Message error</param>
        /// <returns></returns>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Gets the node from the external protocol to include in the XBL configuration file.
        /// </summary>
        /// <param name="externalNode">External node</param>
        /// <param name="messageError">Message error</param>
        /// <returns></returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Stuff to do before create the XBL output file. Includes:
        /// - Collect the enabled objects
        /// - Create the conversions table and the link table
        /// - Construct the external IDs of the enabled KNX objects
        /// </summary>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool PreXBLActions(out string messageError)
        {
            // Works in three passes over freshly built lists. The first pass pairs up the enabled
            // objects. The second merges status objects that share a signal into link-table
            // entries. The third rewrites each KNX object's ExternalID into the encoded external
            // ID of its partner. Any exception is logged and turns into a false result with
            // error_preXBLActions, leaving the enabled lists and link table partly built.
            messageError = "";
            try
            {
                // Each run starts from a new link table and empty enabled lists, so calling this
                // twice does not accumulate entries from an earlier run.
                ProjectLinkTable = new LinkTable();
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledUnitList = new List<LGIUUnit>();
                mExternal.EnabledLGObjects = new List<LGObject>();

                // KnxObjects and LgObjects are parallel: index i on both sides is the same signal,
                // which is why LgObjects[i] is copied together with KnxObjects[i]. Each copy gets
                // its position in its own enabled list as its ExternalID. After this loop both
                // enabled lists have equal length, and the KNX object at position p belongs with
                // the external object at position p. For example, if objects 0, 2 and 5 are
                // enabled, they become positions 0, 1 and 2 on both sides.
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    if (mInternal.KnxObjects[i].Enabled)
                    {
                        KnxComObject knxObj = new KnxComObject(mInternal.KnxObjects[i]);
                        knxObj.ExternalID = (short)mInternal.EnabledKnxObjects.Count;
                        mInternal.EnabledKnxObjects.Add(knxObj);

                        //Now we populate the external address for the LGObject
                        LGObject lg = new LGObject(mExternal.LgObjects[i]);
                        lg.ExternalID = (short)mExternal.EnabledLGObjects.Count;
                        mExternal.EnabledLGObjects.Add(lg);
                    }
                }
                // The conversion table is built once the enabled lists exist and before the
                // link-table pass, which then overwrites ConversionID on every linked object.
                CreateConversionsTable();
                //Update the LinkTable
                foreach (LGIUUnit unit in mExternal.UnitList)
                {
                    // For each unit, this collects the enabled status objects whose IUIndex
                    // matches the unit's Index, and lists the distinct SignalIndex values among
                    // them. Objects whose IUIndex matches no unit in UnitList, such as broadcast
                    // objects with IU -1, are never grouped.
                    List<LGObject> statusObjectList = mExternal.EnabledLGObjects.Where(x=>x.IsStatus && x.IUIndex == unit.Index).ToList();
                    List<int> statusIndexList = statusObjectList.Select(x=>x.SignalIndex).Distinct().ToList();
                    foreach (int signalIndex in statusIndexList)
                    {
                        List<LGObject> grouppedObjects = statusObjectList.Where(x => 
                                x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();
                        // Grouping happens only when two or more enabled status objects of the
                        // same unit share a SignalIndex that isn't -1. A lone object keeps its own
                        // ExternalID and ConversionID.
                        if (grouppedObjects.Count > 1)
                        {
                            List<int> lgExtIdList = new List<int>();
                            List<int> conversionIdList = new List<int>();
                            foreach (LGObject lgObj in grouppedObjects)
                            {
                                lgExtIdList.Add(lgObj.ExternalID);
                                conversionIdList.Add(lgObj.ConversionID);
                            }
                            // The collection is built from the members' external IDs and
                            // conversion IDs, in member order, and the 0 is passed to
                            // CreateLinkTableCollection as given. The returned index becomes the
                            // ExternalID of every member.
                            int linkTableIndex = ProjectLinkTable.CreateLinkTableCollection(0, lgExtIdList, conversionIdList);
                            for (int j = 0; j < grouppedObjects.Count; j++)
                            {
                                if (grouppedObjects[j].SignalIndex == signalIndex)
                                {
                                    // The object is found again by ConfigID, which each copy kept
                                    // from its source, and is updated in EnabledLGObjects itself.
                                    // FindIndex returns the first match, so ConfigIDs need to be
                                    // unique for the right object to be changed.
                                    int posInList = mExternal.EnabledLGObjects.FindIndex(x => x.ConfigID == grouppedObjects[j].ConfigID);
                                    if (posInList != -1)
                                    {
                                        mExternal.EnabledLGObjects[posInList].UseLinkTable = true;
                                        mExternal.EnabledLGObjects[posInList].ExternalID = (short)linkTableIndex;
                                        // ConversionID 255 replaces each member's own conversion,
                                        // which now travels in the collection's conversion list
                                        // built above.
                                        mExternal.EnabledLGObjects[posInList].ConversionID = 255;
                                    }
                                }
                            }
                        }
                    }
                }
                // MountUnitsArray runs before the loop below, which passes
                // mExternal.EnabledUnitList to GetRelativeIUIndex.
                mExternal.MountUnitsArray();
                // At this point a KNX object's ExternalID is still its position p in the enabled
                // list. EnabledLGObjects[p] is therefore its partner, even when the partner's own
                // ExternalID was replaced by a link-table index above. The copy then gets its
                // encoded external ID from ConstructLgExternalID, computed with the relative index
                // from GetRelativeIUIndex or with -1 for broadcast objects, and replaces the list
                // entry in place.
                for (int i = 0; i < mInternal.EnabledKnxObjects.Count; i++)
                {
                    KnxComObject tempObj = new KnxComObject(mInternal.EnabledKnxObjects[i]);
                    LGObject targetLGObj = mExternal.EnabledLGObjects[tempObj.ExternalID];
                    int relativeIUIndex = -1;
                    if (targetLGObj.IUIndex != -1)
                    {
                        relativeIUIndex = JalvirixLG.GetRelativeIUIndex(targetLGObj, mExternal.EnabledUnitList);
                    }
                    tempObj.ExternalID = (short)JalvirixLG.ConstructLgExternalID(targetLGObj, relativeIUIndex, false);
                    mInternal.EnabledKnxObjects[i] = tempObj;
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
        /// Updates the ExternalID parameter with the conversion table index and populates the actives conversions.
        /// </summary>
        private void CreateConversionsTable()
        {
            // Rebuilds ActiveConversions from scratch, with the internal side first and the
            // external side second, both appending to the same list, and publishes mRemappings as
            // ActiveMappings. Exceptions are only logged, so PreXBLActions carries on with
            // whatever conversions were added before the failure.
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

        /// <summary>
        /// In this case, null
        /// </summary>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }
        #endregion

        #region CheckProject operations

        /// <summary>
        /// Checks the project after XBL actions are executed.
        /// </summary>
        /// <param name="messageError">Message to return</param>
        /// <returns>True if everything goes ok.</returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The && short-circuits, so the external check runs only when the internal one passes.
            // messageError holds the message of whichever check ran last.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) &&
                mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            return false;
        }
        #endregion

        /// <summary>
        /// Update the project parameters using the information extract from the XBL file.
        /// </summary>
        /// <param name="xblInfo">XblElement list</param>
        /// <returns>True if everything goes ok.</returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// Eligible license for this model.
        /// </summary>
        /// <param name="appLicense"></param>
        public override void UpdateProjectLicense(String appLicense)
        {
            // Sets the unit and object limits from the license text, using constants for their
            // values: SIG_KNX_LG_IU_C_HUMIDITY gives 64 units, SIG_KNX_LG_IU_C_MODE_COOL gives 16
            // units, and SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT gives 100 objects per unit. So -1,
            // 64 and any non-numeric text give 64 units and 6400 objects, while 16 gives 16 units
            // and 1600 objects.
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case -1:
                        mExternal.MaxUnits = SIG_KNX_LG_IU_C_HUMIDITY;
                        mInternal.MaxObjects = mExternal.MaxUnits * SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT;
                        mExternal.MaxObjects = mExternal.MaxUnits * SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT;
                        break;
                    case 16:
                        mExternal.MaxUnits = SIG_KNX_LG_IU_C_MODE_COOL;
                        mInternal.MaxObjects = mExternal.MaxUnits * SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT;
                        mExternal.MaxObjects = mExternal.MaxUnits * SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT;
                        break;
                    case 64:
                        mExternal.MaxUnits = SIG_KNX_LG_IU_C_HUMIDITY;
                        mInternal.MaxObjects = mExternal.MaxUnits * SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT;
                        mExternal.MaxObjects = mExternal.MaxUnits * SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT;
                        break;
                    // Any other number falls back to 16 units, with MaxObjects written as the
                    // literal 1600 rather than derived from MaxUnits. This count therefore does
                    // not follow a change to either constant.
                    default:
                        mExternal.MaxUnits = SIG_KNX_LG_IU_C_MODE_COOL;
                        mInternal.MaxObjects = 1600;
                        mExternal.MaxObjects = 1600;
                        break;
                }
            }
            else
            {
                mExternal.MaxUnits = SIG_KNX_LG_IU_C_HUMIDITY;
                mInternal.MaxObjects = mExternal.MaxUnits * SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT;
                mExternal.MaxObjects = mExternal.MaxUnits * SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT;
            }

            // Every branch above sets MaxObjects to a positive value, so this block runs after
            // each of them. Group addresses are capped at one per object and associations at two
            // per object: 1600 objects, for example, give 1600 addresses and 3200 associations.
            if (mInternal.MaxObjects != -1)
            {
                mInternal.MaxGAddress = mInternal.MaxObjects;
                mInternal.MaxAssociations = mInternal.MaxObjects * 2;
            }
        }

        /// <summary>
        /// Returns the maximum value of IDUs for this protocol.
        /// </summary>
        /// <returns></returns>
        public override int GetMaxLicense()
        {
            // Returns SIG_KNX_LG_IU_C_HUMIDITY for its value 64, the same unit count the largest
            // license case above grants.
            return SIG_KNX_LG_IU_C_HUMIDITY;
        }

        /// <summary>
        /// Gets the number of active signals.
        /// </summary>
        /// <returns></returns>
        public override int GetActiveSignals()
        {
            // Counts enabled objects across the whole list, including the broadcast objects, and
            // disabled units contribute nothing because their objects are not created at all.
            int count = 0;
            foreach (var knxObject in mInternal.KnxObjects)
            {
                if (knxObject.Enabled)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Gets the maximum number of signals.
        /// </summary>
        /// <returns></returns>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        #region parseLicense

        /// <summary>
        /// Convert.ToInt32 throws FormatException on non-numeric text, while a null string converts
        /// to 0 and falls through to the default "-". Only 16 and 64 produce a unit count.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            switch (Convert.ToInt32(appLicense))
            {
                case 16:
                    return "Indoor Units: 16";
                case 64:
                    return "Indoor Units: 64";
                default:
                    return "-";
            }
        }
        
        /// <summary>
        /// Refresh the datagridview of signals. This is owned by the Main form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // Forwards the event with an empty string as sender, so subscribers can't use the
            // sender to tell which internal change caused the refresh.
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// Refresh one row in the datagridview of signals.
        /// This is owned by the Main form.
        /// </summary>
        /// <param name="sender">Contains the index of signal and the column index to modify</param>
        /// <param name="e"></param>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel; any other type makes the cast throw
            // InvalidCastException before the form is notified.
            CellModificationModel auxCellModel = (CellModificationModel)sender;
            this.UpdateThisSignalGridView.Invoke(auxCellModel, e);
        }
        /// <summary>
        /// Update need save on signal edition (in the datagridview).
        /// This is owned by the Main form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Checks the values of the cells of one row looking for empty values or objects disabled by some
        /// other cell-value (FrostProtection, etc.)
        /// </summary>
        /// <param name="dataGridViewRow">Row to check</param>
        /// <param name="indexChanged">No implemented</param>
        /// <returns>The row with the actualized values in the cells.</returns>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex =-1)
        {
            // Cell 0 holds the one-based object number, so a value of 1 selects LgObjects[0]. The
            // flag texts are based on that external object's IsStatus, not on where the row sits
            // in the grid.
            int i = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            // If it is a status write here "R" and not "W" and viceversa
            if (!mExternal.LgObjects[i].IsStatus)
            {
                // Control objects get only the write mark and an empty T cell. Status objects get
                // only the read mark, with W, U and RI emptied. This matches the defaults
                // SetFlagsFromLgUnit gives: T and R for status objects, W for control objects.
                dataGridViewRow.Cells[mInternal.COL_T].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_W].Value = "W";
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_W].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_U].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_RI].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_R].Value = "R";

            }


            // Objects can not change
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_U].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_T].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RI].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_W].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_R].ReadOnly = true;


            // L&S GAs and external GAs can change
            dataGridViewRow.Cells[mInternal.COL_LISTENING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.COL_SENDING].ReadOnly = false;


            // External cells follow all the internal ones, so their indexes are offset by
            // mInternal.ColumnsCount. These locks are applied on every call, so a cell made
            // editable elsewhere is locked again whenever the row is rechecked. Only the listening
            // and sending address cells are left editable.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Checks if the grid view is correctly filled.
        /// </summary>
        /// <param name="rows">List of rows</param>
        /// <param name="errorMessage">Error message in the case of populate the grid view is not correctly done.</param>
        /// <returns></returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Holds UpdateSignalsMutex for the whole build, because InitializeUnitsConfig takes
            // the same mutex while it clears and regenerates the lists. The mutex is released on
            // both the success path and the error path, and on error rows is null and the message
            // carries the exception text.
            UpdateSignalsMutex.WaitOne();
            List<DataGridViewRow> rws = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    // Internal cells are added before external ones, which gives the column layout
                    // that the other row methods index with mInternal.ColumnsCount as offset. The
                    // filter and operation cells go last and are added only when
                    // ConversionsEnabled returns true, which it never does in this class.
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    if (ConversionsEnabled())
                        PopulateExtraParameters(ref row, i);
                    // The colours are applied to every cell before the visibility and flag checks
                    // run, so a hidden row keeps its colours when it is shown again.
                    Color rowBColor = GetRowBackColor(i);
                    Color rowFColor = GetRowForeColor(i);
                    foreach (DataGridViewCell celd in row.Cells)
                    {
                        celd.Style.BackColor = rowBColor;
                        celd.Style.ForeColor = rowFColor;
                    }
                    rws.Add(row);
                    // The row is added to the result before ApplyRowVisualization and
                    // CheckThisRowSpecific run on it. Both change the same row instance, so their
                    // changes still appear in the returned list.
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1, rws.Count - 1);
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

            rows = rws;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Populate Extra cells of the row (filters & operations)
        /// </summary>
        /// <param name="row"></param>
        /// <param name="i"></param>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Extra parameters: Filters and operations
            DataGridViewTextBoxCell extraCell = new DataGridViewTextBoxCell();
            // Builds a text cell holding the filter and operation summary and a button cell that
            // opens the conversion editor. They are appended in that order after the external
            // cells, so the text cell sits immediately left of the button.
            extraCell.Value = "";
            DataGridViewTextButtonCell extraButton = new DataGridViewTextButtonCell();
            // The handler does not rely on the captured i. It reaches the grid through two Parent
            // steps from the button control, takes the first selected cell, and re-reads the
            // object number from cell 0 of that cell's row, overwriting i. The summary cell is the
            // column just left of the selected cell, looked up in the row whose index equals the
            // object number, so grid rows have to stay in object order.
            extraButton.ButtonClickHandler = delegate (object o, TextButton.TextButtonEventArgs e)
            {
                Control senderControl = (Control)o;
                var cell = ((DataGridView)senderControl.Parent.Parent).SelectedCells[0];
                i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                DataGridViewCell selectedCell = ((DataGridView)senderControl.Parent.Parent).Rows[i].Cells[cell.ColumnIndex - 1];
                ConversionObject intConversionObject = new ConversionObject(mInternal.KnxObjects[i]);
                ConversionObject extConversionObject = new ConversionObject(mExternal.LgObjects[i]);
                // The using block disposes the dialog after ShowDialog returns, even if an
                // exception escapes from the code inside it.
                using (frmSelectConversion frmSelectConversion = new frmSelectConversion(mFilters, mOperations, intConversionObject, extConversionObject,
                    Internal_Protocol.KNX_HVAC, External_Protocol.LG))
                {
                    frmSelectConversion.StartPosition = FormStartPosition.CenterParent;

                    frmSelectConversion.ShowDialog();
                    // Conversions are written back only when the dialog reports SaveResults. The
                    // summary and the button caption are then updated together: the enabled text
                    // when either side still has a filter or an operation, and "-" when none
                    // remain. e.Handled is set on every path, including cancel.
                    if (frmSelectConversion.SaveResults)
                    {
                        // Both objects at the same index are updated, so the internal and external
                        // halves of the pair keep matching conversion settings.
                        mInternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[i], frmSelectConversion.InternalObject);
                        mExternal.LgObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.LgObjects[i], frmSelectConversion.ExternalObject);
                        if (frmSelectConversion.InternalObject.FilterIDs.Count != 0 || frmSelectConversion.InternalObject.OperationIDs.Count != 0 ||
                            frmSelectConversion.ExternalObject.FilterIDs.Count != 0 || frmSelectConversion.ExternalObject.OperationIDs.Count != 0)
                        {
                            selectedCell.Value = JalvirixConversion.CreateStringFromConversions(frmSelectConversion.InternalObject.FilterIDs,
                                    frmSelectConversion.InternalObject.OperationIDs, frmSelectConversion.ExternalObject.FilterIDs,
                                    frmSelectConversion.ExternalObject.OperationIDs, -1);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            selectedCell.Value = "";
                            e.Text = "-";
                        }

                        UpdateNeedSave.Invoke("", e);
                    }
                }
                e.Handled = true;
            };
            // The initial state mirrors the handler: a summary and the enabled caption when any of
            // the four ID lists is non-empty, and otherwise an empty summary with "-".
            if (mInternal.KnxObjects[i].FilterIDs.Count != 0 || mInternal.KnxObjects[i].OperationIDs.Count != 0
                || mExternal.LgObjects[i].FilterIDs.Count != 0 || mExternal.LgObjects[i].OperationIDs.Count != 0)
            {
                extraCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs,
                    mInternal.KnxObjects[i].OperationIDs, mExternal.LgObjects[i].FilterIDs, mExternal.LgObjects[i].OperationIDs, -1);
                extraButton.Value = Properties.Resources.text_enabled;
            }
            else
            {
                extraButton.Value = "-";
            }
            row.Cells.Add(extraCell);
            row.Cells.Add(extraButton);
            // Virtual objects, such as the broadcast ones created with isVirtual set, get a
            // read-only button, so their conversions can't be opened from the grid.
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                extraButton.ReadOnly = true;
            }
        }
        /// <summary>
        /// Given an fixed position, it could be that row is different to the object in this position
        /// </summary>
        /// <param name="oldDataRow">The row to check </param>
        /// <param name="rowIndex">The index of this row</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Splits the edited grid row into its internal and external column slices and saves
            // each into the object at the row's object number. It then records the KNX addressing
            // in AddressesStorer so the edit survives the next regeneration of the objects.
            DataGridViewRow row = new DataGridViewRow();
            int i = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            // create a new register in the list with the modified row values
            for (int columnIndex = 0; columnIndex < mInternal.GetInternalCols().Count; columnIndex++)
            {
                // Each cell is cloned and given the original value, so the row handed to
                // SaveThisRow does not share cell instances with the grid.
                DataGridViewCell acceptedCell = (DataGridViewCell)oldDataRow.Cells[columnIndex].Clone();
                acceptedCell.Value = oldDataRow.Cells[columnIndex].Value;
                row.Cells.Add(acceptedCell);
            }

            // The internal protocol receives a row that contains only its own cells, starting at
            // column 0.
            mInternal.SaveThisRow(row, i);

            row = new DataGridViewRow();
            // The external slice starts right after the internal columns and spans
            // GetExternalCols().Count cells. Any conversion cells beyond that are not passed to
            // SaveThisRow.
            for (int columnIndex = mInternal.GetInternalCols().Count; columnIndex < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; columnIndex++)
            {
                DataGridViewCell acceptedCell = (DataGridViewCell)oldDataRow.Cells[columnIndex].Clone();
                acceptedCell.Value = oldDataRow.Cells[columnIndex].Value;
                row.Cells.Add(acceptedCell);
            }

            mExternal.SaveThisRow(row, i);

            StoreUserAddress(i);
        }

        /// <summary>
        /// Records the KNX side of one object in AddressesStorer, keyed by its unit index and its
        /// SignalSpecIndex (which GetInternalDiagnosticTooltip also treats as the SIG_ signal
        /// index), with outdoor and port indexes of -1. The sending address, enabled state,
        /// listening addresses and flags are all stored as strings. CreateKNXLGObject reads them
        /// back under the same key, so after any rebuild the regenerated object gets these values
        /// instead of the defaults.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            string listeningGAS = JalvirixKnx.GetListeningGAString(mInternal.KnxObjects[idxConfig].ListeningGAList);
            string addressFlags = JalvirixKnx.GetFlagsStringFromObject(mInternal.KnxObjects[idxConfig]);
            HvacCharacter hvacPair = new HvacCharacter
            {
                Signal = mExternal.LgObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.LgObjects[idxConfig].IUIndex,
                OuIndex = -1,
                PortIndex = -1
            };
            // The false argument is passed to AddItem unchanged. The listening addresses and flags
            // are flattened to strings by the JalvirixKnx helpers above before storage.
            AddressesStorer.AddItem(hvacPair, mInternal.KnxObjects[idxConfig].SendingGA.AddressString, mInternal.KnxObjects[idxConfig].Enabled,
                false, listeningGAS, addressFlags);
            
        }
        /// <summary>
        /// Deletes the row at index
        /// </summary>
        /// <param name="index"></param>
        public override void DeleteObject(int index)
        {
            // Removes the pair at index from both lists together, which keeps them parallel. Every
            // later object then shifts down by one, so callers deleting several objects work in
            // descending ConfigID order. Deleting 7 and then 5 works as intended, but deleting 5
            // first would turn the old 7 into 6, and DeleteObject(7) would then remove a different
            // object.
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.LgObjects.RemoveAt(index);

            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                // ConfigID and ExternalID are renumbered to the new positions 0..n-1 on both
                // sides. The rest of the class relies on this, because it indexes both lists with
                // a ConfigID.
                mInternal.KnxObjects[i].ConfigID = (short)i;
                mInternal.KnxObjects[i].ExternalID = (short)i;
            }

            for (int i = 0; i < mExternal.LgObjects.Count; i++)
            {
                mExternal.LgObjects[i].ConfigID = (short)i;
                mExternal.LgObjects[i].ExternalID = (short)i;
            }
        }

        /// <summary>
        /// Checks if the index signal is deletable
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override bool IsRemovableRow(int index)
        {
            // Returns false for every index, so no row counts as removable here. Objects leave the
            // lists through DeleteUnitSignals and InitializeUnits instead.
            return false;
        }

        /// <summary>
        /// Checks if the index signal is a virtual signal
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override bool IsVirtualRow(int index)
        {
            return mInternal.KnxObjects[index].IsVirtual;
        }

        public override bool IsGeneralRow(int index)
        {
            return mInternal.KnxObjects[index].IsGeneral;
        }

        /// <summary>
        /// Gets the color of the text of the row depending if the device of the object is enabled
        /// </summary>
        /// <param name="objectIndex"></param>
        /// <returns></returns>
        public override Color GetRowForeColor(int objectIndex)
        {
            // Rows whose device IsEnabledDevice rejects use the disabled foreground colour, and
            // all others use black. The background colour comes separately from GetRowBackColor.
            return !mExternal.IsEnabledDevice(mExternal.LgObjects[objectIndex]) ? JalvirixColors.FORE_CELL_DISABLED : Color.Black;
        }

        /// <summary>
        /// Check if the project is correctly constructed.
        /// </summary>
        /// <param name="firstError">index of row with error</param>
        /// <param name="errorMessage">Message to return.</param>
        /// <param name="showWarning"></param>
        /// <param name="warningMessage"></param>
        /// <returns>True if there is no error in the project</returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning,
            out string warningMessage)
        {
            // The checks stop at the first failure, in this order: at least one enabled object,
            // the CheckKNXParams flag, the external parameters, the license, and then each enabled
            // object. When the license check fails, its message is replaced by error_maxObjects
            // followed by MaxObjects.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            errorMessage = "";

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
            if (!mExternal.CheckLGParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            // Check license
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                errorMessage = Properties.Resources.error_maxObjects + mInternal.MaxObjects;
                return false;
            }

            // Check each object
            errorMessage = CheckObjects(ref firstError);
            // Success is decided by firstError staying -1 after the per-object checks. The
            // returned message is "0" when every enabled object passes.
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
            // Both sides recompute their conversion indexes from the same filter and operation
            // lists, so they stay consistent with each other.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

		/// <summary>
        /// Load Internal form options
        /// </summary>
        /// <returns></returns>
        public override Form LoadInternalForm()
        {
            // Embeds the KNX options form as a child control (TopLevel off, docked to fill) and
            // wires its option events. Operating mode, fan speed, vane position and temperature
            // sensor changes each rebuild every object through InitializeUnitsConfig. UpdateInfo
            // only stores the physical address or the extended-address flag.
            frmInternalKNX_HVAC form = (frmInternalKNX_HVAC)GetInternalForm();
            form.UpdateInfo += UpdateInfoInternal;
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            form.SetVanesPosition(false);
            form.UpdateOpMode += UpdateOpMode;
            form.UpdateFanSpeed += UpdateFanSpeed;
            form.UpdateVanePos += UpdateVanePos;
            form.UpdateTempSensor += UpdateTempSensor;

            return form;
        }

        /// <summary>
        /// Load External form options
        /// </summary>
        /// <returns></returns>
        public override Form LoadExternalForm()
        {
            //SetFormParameters
            frmExternalLG form = (frmExternalLG)GetExternalForm();
            // set forms delegates
            form.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            // The unit handlers differ in how much they rebuild. AddRemoveUnit adds or deletes one
            // unit's objects, ModifyUnit recreates them, and ModifyUnitNoUpdate only stores the
            // unit. InitializeUnits rebuilds every unit block. UpdateTemperatureMode and
            // UpdateConfigurationSlave rebuild every block and then restore the user's settings.
            form.AddRemoveUnit += AddRemoveUnit;
            form.ModifyUnit += ModifyUnit;
            form.InitializeUnits += InitializeUnits;
            form.StopUpdate += StopUpdate;
            form.UpdateTemperatureMode += UpdateTemperatureMode;
            form.UpdateConfigurationSlave += UpdateConfigurationSlave;
            form.ModifyConfiguration += ModifyConfiguration;
            form.ShowTempMode(false);

            // The external form is embedded the same way as the internal one: not top-level,
            // auto-scrolling and docked to fill its host.
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;

            return form;
        }

        /// <summary>
        /// Checks all the signals used. This is called when a project is opened.
        /// </summary>
        /// <param name="firstError">index to the firstError</param>
        /// <returns>The error message of the first wrong signal, or "0" if all enabled signals are correct.</returns>
        private string CheckObjects(ref int firstError)
        {
            // Only enabled objects are checked, in list order. The first message other than "0" is
            // returned at once, so at most one object error is reported per call.
            List<KnxComObject> _knxObjects = mInternal.KnxObjects.Where(x => x.Enabled).ToList();
            for (int i = 0; i < _knxObjects.Count; i++)
            {
                string obj1ErrorMsg = mInternal.CheckProjectObjects(_knxObjects[i], ref firstError);
                if (obj1ErrorMsg != "0")
                {
                    return obj1ErrorMsg;
                }
            }

            return "0";
        }

        /// <summary>
        /// Check if the number of object doesn't exceed the license of the product.
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        /// <returns>True if everything is ok</returns>
        public bool CheckLicense(out string errorMessage)
        {

            // Builds temporary enabled lists so that both license checks can count them. The KNX
            // side gets copies with sequential ExternalIDs, as in PreXBLActions, while the
            // external side gets the list's own entries.
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledLGObjects = new List<LGObject>();
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled)
                {
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledKnxObjects.Count
                    });
                    mExternal.EnabledLGObjects.Add(mExternal.LgObjects[i]);
                        
                }
            }

            // On a failed check both lists keep their contents. PreXBLActions later starts from
            // new lists, so leftovers from here do not reach the output.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            // The temporary lists are emptied only after both checks pass.
            mExternal.EnabledLGObjects.Clear();
            mInternal.EnabledKnxObjects.Clear();

            errorMessage = "";
            return true;
        }

        #endregion

        #region ExtDeviceOperations
        public override void ParseChangeOfValue(string line, ref int id, ref double value,
            int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Lines that start with "0" belong to the internal protocol, and every other line
                // belongs to the external one. On any parse exception the line is logged, and id
                // and value come back as -1.
                if (line.StartsWith("0"))
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                else
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);

            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex,
            int cfgId, string priority = "16")
        {
            try
            {
                string result;
                // Column 1 selects the internal protocol, and any other column index goes to the
                // external one. On failure the error is logged and an empty line is returned.
                if (columnIndex == 1)
                {
                    result = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else
                {
                    result = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return result;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            // Uses the same column rule as CreateUpdateValueLine: column 1 goes to the internal
            // protocol and everything else to the external one, with an empty line returned on
            // failure.
            try
            {
                string result;
                if (columnIndex == 1)
                {
                    result = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    result = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return result;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Builds both ask lines for one object, internal first. If either call throws,
                // both results come back empty, even when the internal line had already been
                // built.
                string resultInt = mInternal.CreateInternalAskValueLine(objConfigID);
                string resultExt = mExternal.CreateExternalAskValueLine(objConfigID);
                return new[] { resultInt, resultExt };
            }
            catch (Exception ex)
            {
                string[] results = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return results;
            }
        }
        #endregion

        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Imported rows do not replace the generated objects. Each row is parsed into
            // temporary internal and external objects, with external cells starting at column
            // mInternal.ColumnsCount. RestoreUserConfig then copies their settings onto existing
            // objects with the same unit, spec index and signal index. Rows that match no
            // generated signal are dropped without error, and firstError stays -1 on every path.
            firstError = -1;
            try
            {
                List<KnxComObject> auxKNXObjects = new List<KnxComObject>();
                List<LGObject> auxLGObjects = new List<LGObject>();
                for (int i = 0; i < excelRows.Count; i++)
                {
                    auxKNXObjects.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.KnxObjects.Count, false));
                    auxLGObjects.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.LgObjects.Count));
                }

                RestoreUserConfig(auxKNXObjects, auxLGObjects);

                // The grid is refreshed only after every row has been applied. An exception skips
                // the refresh, is logged, and leads to a false result.
                UpdateSignalsGridView.Invoke("", new EventArgs());

            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
            return true;
        }

        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            // Validates an imported row in stages and keeps the most severe result, comparing
            // RowValidation values numerically. The internal slice is checked first, and an ERROR
            // there is returned straight away without any external checks.
            RowValidation valid;
            DataGridViewRow aux = new DataGridViewRow();
            for (int columnIndex = 0; columnIndex < mInternal.GetInternalCols().Count; columnIndex++)
            {
                DataGridViewCell acceptedCell = (DataGridViewCell)row.Cells[columnIndex].Clone();
                acceptedCell.Value = row.Cells[columnIndex].Value;
                aux.Cells.Add(acceptedCell);
                // Each cloned cell is made writable before the protocol checks see it.
                acceptedCell.ReadOnly = false;
            }
            valid = mInternal.CheckThisExcelRow(aux, out errorMessage);
            if (valid != RowValidation.ERROR)
            {
                RowValidation externalValidation;
                // The external slice consists of the external columns plus the two cells right
                // after them. The row therefore needs at least internal + external + 2 cells, or
                // the indexers below throw.
                aux = new DataGridViewRow();
                for (int columnIndex = mInternal.GetInternalCols().Count; 
                    columnIndex < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; 
                    columnIndex++)
                {
                    DataGridViewCell acceptedCell = (DataGridViewCell)row.Cells[columnIndex].Clone();
                    acceptedCell.Value = row.Cells[columnIndex].Value;
                    aux.Cells.Add(acceptedCell);
                    acceptedCell.ReadOnly = false;
                }

                // The two extra cells sit at indexes internal + external and internal + external +
                // 1. They are appended after the external slice so the external check sees them as
                // its last two cells.
                DataGridViewCell acceptedCell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                acceptedCell2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                aux.Cells.Add(acceptedCell2);
                acceptedCell2.ReadOnly = false;

                acceptedCell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count  + mInternal.GetInternalCols().Count + 1].Clone();
                acceptedCell2.Value = row.Cells[mExternal.GetExternalCols().Count  + mInternal.GetInternalCols().Count + 1].Value;
                aux.Cells.Add(acceptedCell2);
                acceptedCell2.ReadOnly = false;

                externalValidation = mExternal.CheckThisExcelRow(aux, out string errorMessage2);
                // The external result, together with its message, replaces the internal one only
                // when it is numerically greater. The conversion check is then compared with the
                // external result rather than the internal one. Its result is returned with the
                // message that is already set, because it produces no message of its own.
                if (externalValidation > valid)
                {
                    errorMessage = errorMessage2;
                    return externalValidation;
                }

                // The conversion columns are checked with null as the second argument.
                RowValidation validAux = CheckConversionRowIntegrity(row, null);
                if (validAux > externalValidation)
                {
                    return validAux;
                }
            }

            return valid;
        }
        /// <summary>
        /// Dispatches on the control's Name. tb_physicalAddress parses the text into a physical
        /// address, and cb_useExtAddresses copies the checkbox state. Both values are stored even
        /// when unchanged, but UpdateNeedSave is raised only when a value actually differs.
        /// Controls with any other name are ignored.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            Control senderControl = (Control)sender;
            bool changed = false;
            switch (senderControl.Name)
            {
                case "tb_physicalAddress":
                    int tempPhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(senderControl.Text);
                    if (mInternal.PhysicalAddress != tempPhysicalAddress)
                        changed = true;
                    mInternal.PhysicalAddress = tempPhysicalAddress;
                    break;
                case "cb_useExtAddresses":
                    CheckBox checkBox = (CheckBox)senderControl;

                    if (mInternal.UseExtendedAddresses != checkBox.Checked)
                        changed = true;
                    mInternal.UseExtendedAddresses = checkBox.Checked;
                    break;
            }

            if (changed)
                UpdateNeedSave.Invoke(sender, e);
        }

        /// <summary>
        /// Stops the update of the signals grid view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView.Invoke("", e);
        }

        private void AddRemoveUnit(object sender, EventArgs e)
        {

            // Args carries the unit position, whether to refresh the grid, and whether to mark the
            // project as changed. The sender unit is copied first, so later changes to the form's
            // object do not reach UnitList. When the copy equals the stored unit nothing is
            // rebuilt, and the refresh and save mark happen only if both flags are set.
            MyEventArgs argument = (MyEventArgs)e;

            LGIUUnit tempSendingUnit = new LGIUUnit((LGIUUnit)sender);
            int unitIndex = (int)argument.Args[0];
            bool updateValues = (bool)argument.Args[1];
            bool updateSaveFlag = (bool)argument.Args[2];
            // prevEnabled is read before UnitList is overwritten. It is what lets the code below
            // tell a newly enabled unit from one that was already enabled.
            bool prevEnabled = mExternal.UnitList[unitIndex].Enabled;
            bool nextEnabled = tempSendingUnit.Enabled;
            if (JalvirixLG.LGUnitsEqual(tempSendingUnit, mExternal.UnitList[unitIndex]))
            {
                if (updateValues && updateSaveFlag)
                {
                    UpdateSignalsGridView.Invoke("", e);
                    UpdateNeedSave.Invoke("", e);
                }

                return;
            }

            mExternal.UnitList[unitIndex] = tempSendingUnit;
            
            // A disabled unit loses all its objects, and a unit that switched from disabled to
            // enabled gets a fresh block. A unit that stays enabled but differs in other fields
            // keeps its existing objects here, unlike in ModifyUnit. On this path only
            // updateValues decides the refresh and save mark; updateSaveFlag matters only in the
            // unchanged case above.
            if (!mExternal.UnitList[unitIndex].Enabled)
                DeleteUnitSignals(mExternal.UnitList[unitIndex]);
            else if (nextEnabled && !prevEnabled)
                CreateUnitSignals(mExternal.UnitList[unitIndex]);
            
            if (updateValues)
            {
                UpdateSignalsGridView.Invoke("", e);
                UpdateNeedSave.Invoke("", e);
            }
        }

        private void ModifyUnit(object sender, EventArgs e)
        {
            // Replaces a unit that stays enabled and regenerates its objects, so a type change
            // yields the correct set. A unit that is now disabled is stored, but its objects are
            // left in place and no save mark is raised. The grid refresh depends on Args[1], while
            // the save mark is raised on every path that rebuilds.
            MyEventArgs argument = (MyEventArgs)e;
            LGIUUnit tempSendingUnit = new LGIUUnit((LGIUUnit)sender);
            int unitIndex = (int)argument.Args[0];
            bool updateValues = (bool)argument.Args[1];
            if (JalvirixLG.LGUnitsEqual(tempSendingUnit, mExternal.UnitList[unitIndex]))
            {
                return;
            }

            mExternal.UnitList[unitIndex] = tempSendingUnit;
            if (!tempSendingUnit.Enabled)
            {
                return;
            }

            // The old block is removed first, because creation only inserts. Without the deletion
            // the unit would hold both its old and its new objects.
            DeleteUnitSignals(mExternal.UnitList[unitIndex]);
            CreateUnitSignals(mExternal.UnitList[unitIndex]);
            if (updateValues)
            {
                UpdateSignalsGridView.Invoke("", e);
            }

            UpdateNeedSave.Invoke("", e);
        }

        private void InitializeUnits(object sender, EventArgs e)
        {
            // The sender list is read through auxUnits after UnitList gets a new list. Passing
            // mExternal.UnitList itself as the sender, as UpdateTemperatureMode does, therefore
            // still works: the copies are made from the old list object before it is dropped.
            List<LGIUUnit> auxUnits = (List<LGIUUnit>)sender;
            mExternal.UnitList = new List<LGIUUnit>();
            foreach (LGIUUnit lgiu in auxUnits)
                mExternal.UnitList.Add(new LGIUUnit(lgiu));

            // First, delete all the selected unit signals
            List<LGObject> toDelete = mExternal.LgObjects.Where(x => !(x.IUIndex == -1)).ToList().OrderByDescending(x => x.ConfigID).ToList();
            // Broadcast objects (IU -1) are kept. Every unit object is deleted in descending
            // ConfigID order, and then blocks are recreated for the enabled units in list order.
            foreach (var lgObject in toDelete)
                DeleteObject(lgObject.ConfigID);

            // Now, create the signals   
            foreach (var lgiu in mExternal.UnitList)
                if (lgiu.Enabled)
                    CreateUnitSignals(lgiu);

            // The refresh and save events are raised once, after the whole rebuild.
            UpdateSignalsGridView.Invoke("", e);
            UpdateNeedSave.Invoke("", e);
        }

        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            // The new mode is stored first. Then every unit block is rebuilt and the user settings
            // are restored, in the same sequence as UpdateConfigurationSlave. InitializeUnits
            // already raises UpdateNeedSave, and it is raised again here after the restore.
            mExternal.TemperatureMode = (LgTemperatureMode)sender;
            // "The user may have restore objects with previous config, so we need to store the current
            // values.
            //At this point, UserKNXObjects and UserLGObjects are the same, but we store both in case we change the 
            //architecture for the project
            // So we create a copy of the list of signals
            List<KnxComObject> tempUserKNXObjects = mInternal.KnxObjects.ToList();
            // ToList creates new lists that hold the same object instances. The snapshot therefore
            // still reaches the old objects after InitializeUnits removes them from the live
            // lists, so RestoreUserConfig can copy the enabled state, addresses and U/T/Ri flags
            // onto the regenerated objects.
            List<LGObject> tempUserLGObjects = mExternal.LgObjects.ToList();

            // We delete the old and create the new structures (All signals in disable)
            InitializeUnits(mExternal.UnitList, new EventArgs());

            // And Restore the previous config to keep the old user config.
            RestoreUserConfig(tempUserKNXObjects, tempUserLGObjects);
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// This method is used only to actualize the configuration in the Slave external unit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateConfigurationSlave(object sender, EventArgs e)
        {
            // "The user may have restore objects with previous config, so we need to store the current
            // values.
            //At this point, UserKNXObjects and UserLGObjects are the same, but we store both in case we change the 
            //architecture for the project
            // So we create a copy of the list of signals
            List<KnxComObject> tempUserKNXObjects = mInternal.KnxObjects.ToList();
            // Uses the same rebuild-and-restore sequence as UpdateTemperatureMode without changing
            // any stored setting. Every unit block is regenerated from the current configuration
            // while the user's per-signal settings are carried over.
            List<LGObject> tempUserLGObjects = mExternal.LgObjects.ToList();

            // We delete the old and create the new structures (All signals in disable)
            InitializeUnits(mExternal.UnitList, new EventArgs());

            // And Restore the previous config to keep the old user config.
            RestoreUserConfig(tempUserKNXObjects, tempUserLGObjects);
            UpdateNeedSave.Invoke("", e);
        }
        
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            // Stores a changed unit without touching its objects or refreshing the grid, but still
            // marks the project as changed, while an equal unit is ignored. The object list does
            // not reflect the change until something rebuilds it.
            MyEventArgs argument = (MyEventArgs)e;

            LGIUUnit tempSendingUnit = new LGIUUnit((LGIUUnit)sender);
            
            int unitIndex = (int)argument.Args[0];
            if (JalvirixLG.LGUnitsEqual(tempSendingUnit, mExternal.UnitList[unitIndex]))
            {
                return;
            }

            mExternal.UnitList[unitIndex] = tempSendingUnit;
            UpdateNeedSave.Invoke("", e);
        }
        
        private void ModifyConfiguration(object sender, EventArgs e)
        {
            MyEventArgs argument = (MyEventArgs)e;
            // Args holds, in order, the slave configuration, the interframe timeout, the polling
            // timeout and the PDI flag, and the casts throw if the form sends a different layout.
            // No objects are rebuilt here, so a new PdiEnabled value affects only the
            // accumulated-power objects of blocks created later.
            mExternal.TimeoutPolling = (int)argument.Args[2];
            mExternal.TimeoutInterframe = (int)argument.Args[1];
            mExternal.SlavesConfig = (LGControllerConfig)argument.Args[0];
            mExternal.PdiEnabled = (bool) argument.Args[3];

            UpdateNeedSave.Invoke("", e);
        }
        private void DeleteUnitSignals(LGIUUnit unit)
        {
            // Deletes in descending ConfigID order, so each removal leaves unchanged the positions
            // of the objects still to be removed (see DeleteObject).
            List<LGObject> toDelete = mExternal.LgObjects.Where(x => x.IUIndex == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList();

            foreach (var lgObject in toDelete)
                DeleteObject(lgObject.ConfigID);
        }
        /// <summary>
        /// Creates the signals of the unit at its position in the current table
        /// </summary>
        /// <param name="unit"></param>
        public void CreateUnitSignals(LGIUUnit unit)
        {
            // Inserts one unit's block right after the last object of every lower-indexed unit,
            // including the broadcast objects. Example: with broadcast objects at 0-7 and unit 0
            // at 8-30, unit 1 starts at 31.
            int idToInsert = CalculteIdToInsert(unit.Index);
            // The count has to match exactly what CreateSignalsWithParams creates for the same
            // unit and options. If it does not, the numbering on the two sides drifts away from
            // the list positions.
            int sigsToAdd = GetSignalsToAdd(unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mExternal.PdiEnabled, mInternal.TempSensorConfig);

            // Both sides are given the same insertion point and count before creation, so their
            // numbering moves in step.
            mInternal.IncrementIdxConfig(idToInsert - 1, sigsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, sigsToAdd);
            CreateSignalsWithParams(unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.TempSensorConfig, mExternal.PdiEnabled, idToInsert);
            
            // Sorting by ConfigID restores the invariant that list position equals ConfigID, which
            // DeleteObject, the grid and PreXBLActions all rely on.
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.LgObjects = mExternal.LgObjects.OrderBy(x => x.ConfigID).ToList();
        }
        
        /// <summary>
        /// Creates the objects of one unit twice: first the KNX side, then the external side. Both
        /// halves walk the same conditions in the same order, so the object at each ConfigID is the
        /// same signal on both sides. A new signal or condition must be added to both halves and
        /// counted in GetSignalsToAdd. With configID -1, numbering starts at the end of each list.
        /// </summary>
        private void CreateSignalsWithParams(LGIUUnit unit, OperatingMode opMode, FanSpeed fanSpeed, TempSensor knxTempSensor, bool pdiEnabled, int configID = -1)
        {
            int index;
            if (configID == -1)
                index = mInternal.KnxObjects.Count;
            else
                index = configID;
            

            // VENT units get no on/off or operating-mode objects. The fan and dry mode bits
            // further down are created only for AC units.
            if (unit.Type != LGUnitType.VENT)
            {
                // Control objects are created with isStatus false and status objects with isStatus
                // true, and this flag selects the default KNX flags in SetFlagsFromLgUnit.
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_ONOFF, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_ONOFF, index++, true, true);
                // The three operating-mode DPT choices exclude each other. A setting that matches
                // none of them creates no operating-mode pair.
                if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
                {
                    // The trailing arguments are updateGA 0, isVirtual false, isGeneral false and
                    // a conversionID. On the KNX side only the control objects of multi-valued
                    // settings carry one, and their status partners keep the default -1.
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_OPMODE_HVAC, index++, false, true, 0, false, false, 0);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_OPMODE_HVAC, index++, true, true);
                }
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_OPMODE_1BYTE, index++, false, true, 0, false, false, 1);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_OPMODE_1BYTE, index++, true, true);
                }
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_OPMODE_LEG_1BYTE, index++, false, true);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_OPMODE_LEG_1BYTE, index++, true, true);
                }
                // The 1.100 cool/heat pair and the two 5.001 mode-and-on controls are each
                // optional and independent of the main DPT choice.
                if (opMode.Dpt1100Enabled)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODE_COOLHEAT, index++, false, true);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_MODE_COOLHEAT, index++, true, true);
                }
                if (opMode.Dpt5001Enabled)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODEON_HEAT, index++, false, true);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODEON_COOL, index++, false, true);
                }
                // With both bit options enabled, control and status objects are interleaved in
                // pairs. Otherwise only the controls or only the statuses are created. The same
                // pattern is used for the fan speed bits below and mirrored on the external side.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODE_AUTO, index++, false, true, 0, false, false, 3);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_MODE_AUTO, index++, true, true);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODE_HEAT, index++, false, true, 0, false, false, 4);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_MODE_HEAT, index++, true, true);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODE_COOL, index++, false, true, 0, false, false, 5);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_MODE_COOL, index++, true, true);
                }
                else if (opMode.BitControlEnabled)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODE_AUTO, index++, false, true, 0, false, false, 3);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODE_HEAT, index++, false, true, 0, false, false, 4);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODE_COOL, index++, false, true, 0, false, false, 5);
                }
                else if (opMode.BitStatusEnabled)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_MODE_AUTO, index++, true, true);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_MODE_HEAT, index++, true, true);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_MODE_COOL, index++, true, true);

                }

                // Fan and dry mode bits exist for AC units only, and they follow the same
                // control/status choice as the auto, heat and cool bits.
                if (unit.Type == LGUnitType.AC)
                {
                    if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                    {
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODE_FAN, index++, false, true, 0, false, false, 6);
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_MODE_FAN, index++, true, true);
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODE_DRY, index++, false, true, 0, false, false, 7);
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_MODE_DRY, index++, true, true);
                    }
                    else if (opMode.BitControlEnabled)
                    {
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODE_FAN, index++, false, true, 0, false, false, 6);
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_MODE_DRY, index++, false, true, 0, false, false, 7);
                    }
                    else if (opMode.BitStatusEnabled)
                    {
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_MODE_FAN, index++, true, true);
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_MODE_DRY, index++, true, true);
                    }
                }
            }

            // AWHP units have no fan-speed objects. The enumerated pair uses indices 100/101 for
            // DX and VENT units and 22/23 for the others, and GetAllowedValues describes the two
            // sets differently.
            if (unit.Type != LGUnitType.AWHP)
            {
                if (fanSpeed.DptValue == (DptFanSpeed.DPT_VALUE1))
                {
                    if (unit.Type == LGUnitType.DX || unit.Type == LGUnitType.VENT)
                    {
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT, index++, false, true);
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_FANSPEED_ENUM_DX_VENT, index++, true, true);
                    }
                    else
                    {
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_FANSPEED_ENUM, index++, false, true);
                        CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_FANSPEED_ENUM, index++, true, true);
                    }
                }

                // DptValue is compared with 0 separately from the DPT_VALUE1 test above, so the
                // enumerated pair and the scaling pair are decided by two independent conditions.
                if (fanSpeed.DptValue == 0)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_FANSPEED_SCALE, index++, false, true, 0, false, false, 8);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_FANSPEED_SCALE, index++, true, true);
                }

                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_FANSPEED_LOW, index++, false, true, 0, false, false, 4);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_FANSPEED_LOW, index++, true, true); 
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_FANSPEED_MID, index++, false, true, 0, false, false, 7);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_FANSPEED_MID, index++, true, true);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_FANSPEED_HIGH, index++, false, true, 0, false, false, 6);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_FANSPEED_HIGH, index++, true, true);
                }
                else if (fanSpeed.BitControlEnabled)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_FANSPEED_LOW, index++, false, true, 0, false, false, 4);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_FANSPEED_MID, index++, false, true, 0, false, false, 7);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_FANSPEED_HIGH, index++, false, true, 0, false, false, 6);
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_FANSPEED_LOW, index++, true, true);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_FANSPEED_MID, index++, true, true);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_FANSPEED_HIGH, index++, true, true);
                }

                // The manual/auto pair follows the fan AutoEnabled option, as does the broadcast
                // fan auto object.
                if (fanSpeed.AutoEnabled)
                {
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_FANSPEED_MANAUTO, index++, false, true, 0, false, false, 5);
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_FANSPEED_MANAUTO, index++, true, true);
                }
            }

            // Vane swing exists only for AC units; the setpoint pair that follows exists for AC
            // and DX units.
            if (unit.Type == LGUnitType.AC)
            {
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_VANES_POS, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_VANES_POS, index++, true, true);
            }

            if (unit.Type == LGUnitType.AC || unit.Type == LGUnitType.DX)
            {
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_SETPOINT, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_SETPOINT, index++, true, true);
            }

            // Ambient temperature exists for every type except VENT. The KNX temperature input is
            // added for AC and DX units only when the sensor option is on.
            if (unit.Type == LGUnitType.AC || unit.Type == LGUnitType.DX || unit.Type == LGUnitType.AWHP)
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_AMB_TEMP, index++, true, true);

            if (unit.Type == LGUnitType.AC || unit.Type == LGUnitType.DX)
            {
                if (knxTempSensor.Enabled)
                    CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_KNX_TEMP, index++, false, true);
            }

            // The lock pair, unit error and error code are created for every unit type.
            CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_REMOTE_CTRL_LOCK, index++, false, true);
            CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_REMOTE_CTRL_LOCK, index++, true, true);
            CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_UNITERROR, index++, true, true);
            CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_ERRORCODE, index++, true, true);

            // Accumulated power needs both the PDI option and a unit type other than VENT.
            if (pdiEnabled && unit.Type != LGUnitType.VENT)
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_ACCUM_POWER, index++, true, true);
            
            // The eleven ventilation objects (45 to 55) go to VENT and DX units, the ten DX extras
            // (56 to 65) to DX only, and the twelve water objects (66 to 77) to AWHP only.
            // GetSignalsToAdd counts them as 11, 10 and 12.
            if (unit.Type == LGUnitType.VENT || unit.Type == LGUnitType.DX)
            {
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_VENT_ONOFF, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_VENT_ONOFF, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_VENT_OPMODE, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_VENT_OPMODE, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_VENT_NORMAL, index++, false, true, 0, false, false, 5);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_VENT_NORMAL, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_VENT_HEATEX, index++, false, true, 0, false, false, 4);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_VENT_HEATEX, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_VENT_AUTO, index++, false, true, 0, false, false, 3);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_VENT_AUTO, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_FILTERSIGN, index++, true, true);
            }

            if (unit.Type == LGUnitType.DX)
            {
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_SUPPLY_TEMP, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_OUT_TEMP, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_HEATER, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_HEATER, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_POWER_SAVING, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_POWER_SAVING, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_RAPIDITY, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_RAPIDITY, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_HUMIDITY, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_HUMIDITY, index++, true, true);
            }

            if (unit.Type == LGUnitType.AWHP)
            {
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_A2W_SETPOINT_MODE, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_A2W_SETPOINT, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_A2W_SETPOINT, index++, true, true);

                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_HOTWATER_ONOFF, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_HOTWATER_ONOFF, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_HOTWATER_ONLY, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_C_HOTWATER_SETPOINT, index++, false, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_HOTWATER_SETPOINT, index++, true, true);

                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_WATER_INLET_TEMP, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_WATER_DISCH_TEMP, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_WATER_TANK_TEMP, index++, true, true);
                CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_WATER_SOLAR_TEMP, index++, true, true);
            }

            // Unit type and communication error close every block. The last call passes index
            // without ++, so index ends on the ConfigID of that final object.
            CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_S_TYPE, index++, true, true);

            CreateKNXLGObject(unit.Index, SIG_KNX_LG_IU_COMM_ERROR, index, true, true);



            //EXTERNAL
            if (configID == -1)
                index = mExternal.LgObjects.Count;
            else
                index = configID;

            // The external half starts again from the same ConfigID the internal half started
            // from, and creates the same signal constants in the same order.
            if (unit.Type != LGUnitType.VENT)
            {
                // Each call passes index++ and then index. C# evaluates arguments left to right,
                // so the two values are n and n+1 (for example 12 and 13), and index moves on to
                // n+1.
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 0, SIG_KNX_LG_IU_C_ONOFF, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 0, SIG_KNX_LG_IU_S_ONOFF, -1, false);
                if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_OPMODE_HVAC, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_OPMODE_HVAC, 0, true);
                }
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_OPMODE_1BYTE, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_OPMODE_1BYTE, 1, true);
                }
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_OPMODE_LEG_1BYTE, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_OPMODE_LEG_1BYTE, -1, false);
                }
                if (opMode.Dpt1100Enabled)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_MODE_COOLHEAT, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_MODE_COOLHEAT, -1, false);
                }
                if (opMode.Dpt5001Enabled)
                {
                    // The two mode-and-on objects pass SIG_KNX_LG_IU_S_SETPOINT and
                    // SIG_KNX_LG_IU_S_AMB_TEMP for their numeric values 37 and 38, not as signals.
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_S_SETPOINT, SIG_KNX_LG_IU_C_MODEON_HEAT, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_S_AMB_TEMP, SIG_KNX_LG_IU_C_MODEON_COOL, -1, false);
                }

                // Mirrors the bit-object choice of the KNX half. Here the status objects carry the
                // extra number and true arguments, while the control objects pass -1 and false.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_MODE_AUTO, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_MODE_AUTO, 3, true);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_MODE_HEAT, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_MODE_HEAT, 4, true);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_MODE_COOL, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_MODE_COOL, 5, true);
                }
                else if (opMode.BitControlEnabled)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_MODE_AUTO, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_MODE_HEAT, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_MODE_COOL, -1, false);
                }
                else if (opMode.BitStatusEnabled)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_MODE_AUTO, 3, true);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_MODE_HEAT, 4, true);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_MODE_COOL, 5, true);
                }

                if (unit.Type == LGUnitType.AC)
                {
                    if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                    {
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_MODE_FAN, -1, false);
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_MODE_FAN, 6, true);
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_MODE_DRY, -1, false);
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_MODE_DRY, 7, true);
                    }
                    else if (opMode.BitControlEnabled)
                    {
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_MODE_FAN, -1, false);
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 3, SIG_KNX_LG_IU_C_MODE_DRY, -1, false);
                    }
                    else if (opMode.BitStatusEnabled)
                    {
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_MODE_FAN, 6, true);
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 3, SIG_KNX_LG_IU_S_MODE_DRY, 7, true);
                    }
                }
            }

            if (unit.Type != LGUnitType.AWHP)
            {
                if (fanSpeed.DptValue == (DptFanSpeed.DPT_VALUE1))
                {
                    // The DX/VENT and general enumerated fan-speed objects are chosen by the same
                    // type test as on the KNX side, so both halves create matching indices.
                    if (unit.Type == LGUnitType.DX || unit.Type == LGUnitType.VENT)
                    {
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 5, SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT, -1, false);
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 5, SIG_KNX_LG_IU_S_FANSPEED_ENUM_DX_VENT, -1, false);
                    }
                    else
                    {
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 5, SIG_KNX_LG_IU_C_FANSPEED_ENUM, -1, false);
                        mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 5, SIG_KNX_LG_IU_S_FANSPEED_ENUM, -1, false);
                    }
                }

                if (fanSpeed.DptValue == 0)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 5, SIG_KNX_LG_IU_C_FANSPEED_SCALE, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 5, SIG_KNX_LG_IU_S_FANSPEED_SCALE, 9, true);
                }

                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 5, SIG_KNX_LG_IU_C_FANSPEED_LOW, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 5, SIG_KNX_LG_IU_S_FANSPEED_LOW, 4, true);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 5, SIG_KNX_LG_IU_C_FANSPEED_MID, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 5, SIG_KNX_LG_IU_S_FANSPEED_MID, 7, true);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 5, SIG_KNX_LG_IU_C_FANSPEED_HIGH, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 5, SIG_KNX_LG_IU_S_FANSPEED_HIGH, 6, true);
                }
                else if (fanSpeed.BitControlEnabled)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 5, SIG_KNX_LG_IU_C_FANSPEED_LOW, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 5, SIG_KNX_LG_IU_C_FANSPEED_MID, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 5, SIG_KNX_LG_IU_C_FANSPEED_HIGH, -1, false);
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 5, SIG_KNX_LG_IU_S_FANSPEED_LOW, 4, true);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 5, SIG_KNX_LG_IU_S_FANSPEED_MID, 7, true);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 5, SIG_KNX_LG_IU_S_FANSPEED_HIGH, 6, true);
                }

                if (fanSpeed.AutoEnabled)
                {
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 5, SIG_KNX_LG_IU_C_FANSPEED_MANAUTO, -1, false);
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 5, SIG_KNX_LG_IU_S_FANSPEED_MANAUTO, 5, true);
                }
            }

            if (unit.Type == LGUnitType.AC)
            {
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 4, SIG_KNX_LG_IU_C_VANES_POS, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 4, SIG_KNX_LG_IU_S_VANES_POS, -1, false);
            }

            if (unit.Type == LGUnitType.AC || unit.Type == LGUnitType.DX)
            {
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 6, SIG_KNX_LG_IU_C_SETPOINT, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 6, SIG_KNX_LG_IU_S_SETPOINT, -1, false);
            }

            if (unit.Type == LGUnitType.AC || unit.Type == LGUnitType.DX || unit.Type == LGUnitType.AWHP)
            {
			    // Ambient temperature passes SIG_KNX_LG_IU_S_MODE_FAN for its numeric value 19,
			    // not as a signal.
			    mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_S_MODE_FAN, SIG_KNX_LG_IU_S_AMB_TEMP, -1, false);
            }

            if (unit.Type == LGUnitType.AC || unit.Type == LGUnitType.DX)
            {
                if (knxTempSensor.Enabled)
                    mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_C_KNX_TEMP, SIG_KNX_LG_IU_C_KNX_TEMP, -1, false);
            }

            mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 1, SIG_KNX_LG_IU_C_REMOTE_CTRL_LOCK, -1, false);
            mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 1, SIG_KNX_LG_IU_S_REMOTE_CTRL_LOCK, -1, false);
            // The unit error and error code objects pass SIG_KNX_LG_IU_C_MODE_FAN for its numeric
            // value 18.
            mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_MODE_FAN, SIG_KNX_LG_IU_S_UNITERROR, -1, false);
            mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_MODE_FAN, SIG_KNX_LG_IU_S_ERRORCODE, -1, false);

            if (pdiEnabled && unit.Type != LGUnitType.VENT)
            {
                // Accumulated power passes SIG_KNX_LG_IU_C_VANES_POS (34) and
                // SIG_KNX_LG_IU_C_MODEON_HEAT (10) as plain numbers.
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_VANES_POS, SIG_KNX_LG_IU_S_ACCUM_POWER, SIG_KNX_LG_IU_C_MODEON_HEAT, true);
            }

            if (unit.Type == LGUnitType.VENT || unit.Type == LGUnitType.DX)
            {
                // The ventilation objects pass SIG_KNX_LG_IU_S_MODE_AUTO,
                // SIG_KNX_LG_IU_C_MODE_AUTO and SIG_KNX_LG_IU_C_MODEON_COOL for their numeric
                // values 13, 12 and 11.
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_S_MODE_AUTO, SIG_KNX_LG_IU_C_VENT_ONOFF, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_S_MODE_AUTO, SIG_KNX_LG_IU_S_VENT_ONOFF, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_C_MODE_AUTO, SIG_KNX_LG_IU_C_VENT_OPMODE, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_MODE_AUTO, SIG_KNX_LG_IU_S_VENT_OPMODE, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_C_MODE_AUTO, SIG_KNX_LG_IU_C_VENT_NORMAL, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_MODE_AUTO, SIG_KNX_LG_IU_S_VENT_NORMAL, 5, true);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_C_MODE_AUTO, SIG_KNX_LG_IU_C_VENT_HEATEX, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_MODE_AUTO, SIG_KNX_LG_IU_S_VENT_HEATEX, 4, true);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_C_MODE_AUTO, SIG_KNX_LG_IU_C_VENT_AUTO, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_MODE_AUTO, SIG_KNX_LG_IU_S_VENT_AUTO, 3, true);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_MODEON_COOL, SIG_KNX_LG_IU_S_FILTERSIGN, -1, false);
            }

            if (unit.Type == LGUnitType.DX)
            {
                // The DX extras likewise reuse mode and fan constants for their numeric values,
                // next to the literals 9, 8 and 7 for the power-saving, rapidity and humidity
                // pairs.
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_S_MODE_DRY, SIG_KNX_LG_IU_S_SUPPLY_TEMP, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_FANSPEED_ENUM, SIG_KNX_LG_IU_S_OUT_TEMP, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_C_MODEON_HEAT, SIG_KNX_LG_IU_C_HEATER, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_MODEON_HEAT, SIG_KNX_LG_IU_S_HEATER, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 9, SIG_KNX_LG_IU_C_POWER_SAVING, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 9, SIG_KNX_LG_IU_S_POWER_SAVING, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 8, SIG_KNX_LG_IU_C_RAPIDITY, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 8, SIG_KNX_LG_IU_S_RAPIDITY, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, 7, SIG_KNX_LG_IU_C_HUMIDITY, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, 7, SIG_KNX_LG_IU_S_HUMIDITY, -1, false);
            }

            if (unit.Type == LGUnitType.AWHP)
            {
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_S_MODE_HEAT, SIG_KNX_LG_IU_S_A2W_SETPOINT_MODE, -1, false); //66
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_C_MODE_HEAT, SIG_KNX_LG_IU_C_A2W_SETPOINT, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_MODE_HEAT, SIG_KNX_LG_IU_S_A2W_SETPOINT, -1, false);

                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_S_MODE_COOL, SIG_KNX_LG_IU_C_HOTWATER_ONOFF, -1, false); //69
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_S_MODE_COOL, SIG_KNX_LG_IU_S_HOTWATER_ONOFF, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_FANSPEED_MID, SIG_KNX_LG_IU_S_HOTWATER_ONLY, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, false, SIG_KNX_LG_IU_C_MODE_COOL, SIG_KNX_LG_IU_C_HOTWATER_SETPOINT, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_MODE_COOL, SIG_KNX_LG_IU_S_HOTWATER_SETPOINT, -1, false);

                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_FANSPEED_HIGH, SIG_KNX_LG_IU_S_WATER_INLET_TEMP, -1, false); // 74
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_S_FANSPEED_HIGH, SIG_KNX_LG_IU_S_WATER_DISCH_TEMP, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_FANSPEED_MANAUTO, SIG_KNX_LG_IU_S_WATER_TANK_TEMP, -1, false);
                mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_S_FANSPEED_MANAUTO, SIG_KNX_LG_IU_S_WATER_SOLAR_TEMP, -1, false);
            }

            // SIG_KNX_LG_IU_C_SETPOINT (36) and SIG_KNX_LG_IU_S_VANES_POS (35) are again passed
            // for their numeric values. The block ends with the same two signals as the KNX half.
            mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_C_SETPOINT, SIG_KNX_LG_IU_S_TYPE, -1, false);

            mExternal.CreateLGObject(index++, index, unit.Index, false, true, true, SIG_KNX_LG_IU_S_VANES_POS, SIG_KNX_LG_IU_COMM_ERROR, -1, false);
            
        }

        /// <summary>
        /// Gathers everything one KNX object needs and creates it at idxCfg, which fills both
        /// leading ID arguments. The active state and the extra listening addresses come from
        /// AddressesStorer, which is given the enabled argument and an empty string as fallbacks.
        /// The sending address and flags come from stored entries when present and from the
        /// computed defaults otherwise. The DPT, name and allowed-values text come from the switch
        /// methods keyed by unit and signal.
        /// </summary>
        private void CreateKNXLGObject(int idxUnit, int idxSignal, int idxCfg, bool isStatus, bool enabled, int updateGA = 0, bool isVirtual = false, bool isGeneral = false, int conversionID = -1, bool conversionInverted = false)
        {
            bool active = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, idxUnit, -1, -1);
            string dpt = GetDPTString(idxUnit, idxSignal);
            string signalName = GetSignalName(idxUnit, idxSignal);
            string gaString = GetSendingGAFromLGUnit(idxUnit, idxSignal);
            string gaStringExtra = AddressesStorer.GetAddressExtraFromUnit("", idxSignal, idxUnit, -1, -1, false);
            string allowedValues = GetAllowedValues(idxUnit, idxSignal);
            bool isU, isT, isRi, isW, isR;
            SetFlagsFromLgUnit(isStatus, idxUnit, idxSignal, out isU, out isT, out isRi, out isW, out isR);
            mInternal.CreateKNXObject(idxCfg, idxCfg, dpt, signalName, isU, isT, isRi, isW, isR, active, 3, 0, updateGA, gaString, gaStringExtra, true, isVirtual, isGeneral, allowedValues, conversionID, conversionInverted);
        }
		/// <summary>
        /// Gets the sending group address of the signal: the stored one or the default one
        /// </summary>
        /// <param name="iuIndex"></param>
        /// <param name="signalIdx"></param>
        /// <param name="ouIndex"></param>
        /// <returns></returns>
        private string GetSendingGAFromLGUnit(int iuIndex, int signalIdx, int ouIndex = -1)
        {
            // A stored address is returned whenever AddressesStorer holds this key. This is what
            // keeps user-edited addresses across rebuilds; the computed default is used only for
            // signals never stored.
            if (AddressesStorer.Contains(signalIdx, iuIndex, ouIndex, -1, false))
            {
                return AddressesStorer.GetAddress(signalIdx, iuIndex, ouIndex, -1, false);
            }

            return GetDefaultGAValue(iuIndex, ouIndex, signalIdx);
        }

        /// <summary>
        /// Get flags from LG unit
        /// </summary>
        /// <param name="isStatus"></param>
        /// <param name="iuIndex"></param>
        /// <param name="signalIdx"></param>
        /// <param name="u"></param>
        /// <param name="t"></param>
        /// <param name="ri"></param>
        /// <param name="w"></param>
        /// <param name="r"></param>
        private void SetFlagsFromLgUnit(bool isStatus, int iuIndex, int signalIdx, out bool u, out bool t, out bool ri, out bool w, out bool r)
        {
            // Stored flags are used only when a non-empty flag string exists for the signal.
            // Otherwise status objects default to T and R, control objects to W, and U and RI are
            // off. Example: a status object with no stored entry gets T and R true and W false.
            string addressFlags = null;
            if (AddressesStorer.Contains(signalIdx, iuIndex, -1, -1, false))
            {
                addressFlags = AddressesStorer.GetAddressFlags(signalIdx, iuIndex, -1, -1, false);
            }

            if (string.IsNullOrEmpty(addressFlags))
            {
                u = false;
                t = isStatus;
                ri = false;
                w = !isStatus;
                r = isStatus;
                return;
            }

            JalvirixKnx.GetFlagsFromString(addressFlags, out u, out t, out ri, out w, out r);
            
        }

        private string GetAllowedValues(int iuIndex, int signalIndex)
        {
            // Broadcast and per-unit indices overlap (0 to 9 exist in both tables), so iuIndex -1
            // is tested first to pick the right table. An unknown broadcast index returns an empty
            // string.
            if (iuIndex == -1)
            {
                switch (signalIndex)
                {
                        case SIG_KNX_LG_ALL_ONOFF:
                            return "0-Off, 1-On";
                        case SIG_KNX_LG_ALL_MODE_HVAC:
                            return "0-Auto, 1-Heat, 3-Cool, 9-Fan (only AC), 14-Dry (only AC)";
                        case SIG_KNX_LG_ALL_MODE_LEGACY:
                            return "0-Auto, 1-Heat, 2-Dry (only AC), 3-Fan (only AC), 4-Cool";
                        case SIG_KNX_LG_ALL_MODE_1BYTE:
                            return "0-Auto, 1-Heat, 2-Dry (only AC), 3-Fan (only AC), 4-Cool";
                        case SIG_KNX_LG_VENT_DX_ONOFF:
                            return "0-Off, 1-On";
                        case SIG_KNX_LG_VENT_DX_MODE_1BYTE:
                            return "0-Normal, 1-Heater_Exchange, 4-Auto";
                        case SIG_KNX_LG_ALL_FANSPEED:
                            return "1-Low, 2-Med, 3-High (AC) / 1-Low, 2-High, 3-Superhigh (VENT,DX)";
                        case SIG_KNX_LG_ALL_FANSPEED_AUTO:
                            return "1-Set auto fan; 0-Stop auto fan";
                        case SIG_KNX_LG_ALL_VANEPOS_SWING:
                            return "0-Swing Off, 1-Swing On";
                        case SIG_KNX_LG_ALL_SETPOINT:
                            return "16..30ºC";
                        default:
                            return "";
                        }
            }

            // Per-unit lookups read UnitList[iuIndex].Type, so the unit's Index must be a valid
            // position in UnitList or the indexer throws. The type only affects the operating-mode
            // texts.
            LGUnitType unitType = mExternal.UnitList[iuIndex].Type;
            switch (signalIndex)
            {
                case SIG_KNX_LG_IU_C_ONOFF:
                    return "0-Off,1-On";
                case SIG_KNX_LG_IU_S_ONOFF:
                    return "0-Off,1-On";
                case SIG_KNX_LG_IU_C_OPMODE_HVAC:
                case SIG_KNX_LG_IU_S_OPMODE_HVAC:
                    // DX and AWHP units get the three-mode text without fan and dry, while other
                    // types list all five modes.
                    if ((unitType == LGUnitType.DX) || (unitType == LGUnitType.AWHP))
                    {
                        return "0-Auto, 1-Heat, 3-Cool";
                    }
                    else
                    {
                        return "0-Auto, 1-Heat, 3-Cool, 9-Fan, 14-Dry";
                    }
                case SIG_KNX_LG_IU_C_OPMODE_1BYTE:
                case SIG_KNX_LG_IU_S_OPMODE_1BYTE:
                    if ((unitType == LGUnitType.DX) || (unitType == LGUnitType.AWHP))
                    {
                        return "0-Auto, 1-Heat, 4-Cool";
                    }
                    else
                    {
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    }
                case SIG_KNX_LG_IU_C_OPMODE_LEG_1BYTE:
                case SIG_KNX_LG_IU_S_OPMODE_LEG_1BYTE:
                    if ((unitType == LGUnitType.DX) || (unitType == LGUnitType.AWHP))
                    {
                        return "0-Cool, 1-Heat, 4-Auto";
                    }
                    else
                    {
                        return "0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto";
                    }
                case SIG_KNX_LG_IU_C_MODE_COOLHEAT:
                    return "0-Cool, 1-Heat";
                case SIG_KNX_LG_IU_S_MODE_COOLHEAT:
                    return "0-Cool, 1-Heat";
                case SIG_KNX_LG_IU_C_MODEON_HEAT:
                    return "0%-Off, 1%-100%-On+Heat";
                case SIG_KNX_LG_IU_C_MODEON_COOL:
                    return "0%-Off, 1%-100%-On+Heat";
                case SIG_KNX_LG_IU_C_MODE_AUTO:
                    return "1-Set auto mode";
                case SIG_KNX_LG_IU_S_MODE_AUTO:
                    return "1-Auto mode active, 0-Auto mode not active";
                case SIG_KNX_LG_IU_C_MODE_HEAT:
                    return "1-Set heat mode";
                case SIG_KNX_LG_IU_S_MODE_HEAT:
                    return "1-Heat mode active, 0-Heat mode not active";
                case SIG_KNX_LG_IU_C_MODE_COOL:
                    return "1-Set cool mode";
                case SIG_KNX_LG_IU_S_MODE_COOL:
                    return "1-Cool mode active, 0-Cool mode not active";
                case SIG_KNX_LG_IU_C_MODE_FAN:
                    return "1-Set fan mode";
                case SIG_KNX_LG_IU_S_MODE_FAN:
                    return "1-Fan mode active, 0-Fan mode not active";
                case SIG_KNX_LG_IU_C_MODE_DRY:
                    return "1-Set dry mode";
                case SIG_KNX_LG_IU_S_MODE_DRY:
                    return "1-Dry mode active, 0-Dry mode not active";
                case SIG_KNX_LG_IU_C_FANSPEED_ENUM:
                case SIG_KNX_LG_IU_S_FANSPEED_ENUM:
                    return "1-Low, 2-Med, 3-High";
                case SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT:
                case SIG_KNX_LG_IU_S_FANSPEED_ENUM_DX_VENT:
                    return "1-Low, 2-High, 3-SuperHigh";
                case SIG_KNX_LG_IU_C_FANSPEED_SCALE:
                    return "Thresholds (0..49%, 50..82%, 83..100%)";
                case SIG_KNX_LG_IU_S_FANSPEED_SCALE:
                    return "Thresholds (33%, 67%, 100%)";
                case SIG_KNX_LG_IU_C_FANSPEED_LOW:
                    return "1-Set fan speed low";
                case SIG_KNX_LG_IU_S_FANSPEED_LOW:
                    return "1-Speed low active, 0-Speed low not active";
                case SIG_KNX_LG_IU_C_FANSPEED_MID:
                    return "1-Set fan speed mid";
                case SIG_KNX_LG_IU_S_FANSPEED_MID:
                    return "1-Speed mid active, 0-Speed mid not active";
                case SIG_KNX_LG_IU_C_FANSPEED_HIGH:
                    return "1-Set fan speed high";
                case SIG_KNX_LG_IU_S_FANSPEED_HIGH:
                    return "1-Speed high active, 0-Speed high not active";
                case SIG_KNX_LG_IU_C_FANSPEED_MANAUTO:
                    return "0-Manual; 1-Auto";
                case SIG_KNX_LG_IU_S_FANSPEED_MANAUTO:
                    return "0-Manual; 1-Auto";
                case SIG_KNX_LG_IU_C_VANES_POS:
                    return "0-Swing Off, 1-Swing On ";
                case SIG_KNX_LG_IU_S_VANES_POS:
                    return "0-Swing Off, 1-Swing On ";
                case SIG_KNX_LG_IU_C_SETPOINT:
                    return "16..30ºC";
                case SIG_KNX_LG_IU_S_SETPOINT:
                    return "16..30ºC";
                case SIG_KNX_LG_IU_S_AMB_TEMP:
                    return "-10..50ºC";
                case SIG_KNX_LG_IU_C_KNX_TEMP:
                    return "ºC/ºF";
                case SIG_KNX_LG_IU_C_REMOTE_CTRL_LOCK:
                    return "0-Disable, 1-Enable";
                case SIG_KNX_LG_IU_S_REMOTE_CTRL_LOCK:
                    return "0-Disable, 1-Enable";
                case SIG_KNX_LG_IU_S_UNITERROR:
                    return "0-No Error, 1-Error";
                case SIG_KNX_LG_IU_S_ERRORCODE:
                        return "0-No Error, X-Error (1..255)";
                case SIG_KNX_LG_IU_S_ACCUM_POWER:
                    return "0..9999990 Wh";
                case SIG_KNX_LG_IU_C_VENT_ONOFF:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_S_VENT_ONOFF:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_C_VENT_OPMODE:
                    return "0-Normal, 1-Heater_Exchange, 4-Auto";
                case SIG_KNX_LG_IU_S_VENT_OPMODE:
                    return "0-Normal, 1-Heater_Exchange, 4-Auto";
                case SIG_KNX_LG_IU_C_VENT_NORMAL:
                    return "1-Set Vent. Normal mode";
                case SIG_KNX_LG_IU_S_VENT_NORMAL:
                    return "1-Vent. Normal mode active, 0-Vent. Normal mode not active";
                case SIG_KNX_LG_IU_C_VENT_HEATEX:
                    return "1-Set Vent. HeatEx mode";
                case SIG_KNX_LG_IU_S_VENT_HEATEX:
                    return "1-Vent. HeatEx mode active, 0-Vent. HeatEx mode not active";
                case SIG_KNX_LG_IU_C_VENT_AUTO:
                    return "1-Set Vent. Auto mode";
                case SIG_KNX_LG_IU_S_VENT_AUTO:
                    return "1-Vent. Auto mode active, 0-Vent. Auto mode not active";
                case SIG_KNX_LG_IU_S_FILTERSIGN:
                    return "0-Normal, 1-Alarm";
                case SIG_KNX_LG_IU_S_SUPPLY_TEMP:
                    return "-10..50ºC";
                case SIG_KNX_LG_IU_S_OUT_TEMP:
                    return "-10..50ºC";
                case SIG_KNX_LG_IU_C_HEATER:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_S_HEATER:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_C_POWER_SAVING:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_S_POWER_SAVING:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_C_RAPIDITY:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_S_RAPIDITY:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_C_HUMIDITY:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_S_HUMIDITY:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_S_A2W_SETPOINT_MODE:
                    return "0-Air, 1-Water";
                case SIG_KNX_LG_IU_C_A2W_SETPOINT:
                    return "Air (16..30ºC) / Water (6..80ºC)";
                case SIG_KNX_LG_IU_S_A2W_SETPOINT:
                    return "Air (16..30ºC) / Water (6..80ºC)";
                case SIG_KNX_LG_IU_C_HOTWATER_ONOFF:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_S_HOTWATER_ONOFF:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_S_HOTWATER_ONLY:
                    return "0-Off, 1-On";
                case SIG_KNX_LG_IU_C_HOTWATER_SETPOINT:
                    return "30..80ºC";
                case SIG_KNX_LG_IU_S_HOTWATER_SETPOINT:
                    return "30..80ºC";
                case SIG_KNX_LG_IU_S_WATER_INLET_TEMP:
                    return "0..100ºC";
                case SIG_KNX_LG_IU_S_WATER_DISCH_TEMP:
                    return "0..100ºC";
                case SIG_KNX_LG_IU_S_WATER_TANK_TEMP:
                    return "0..100ºC";
                case SIG_KNX_LG_IU_S_WATER_SOLAR_TEMP:
                    return "0..100ºC";
                case SIG_KNX_LG_IU_S_TYPE:
                    return "0-Not Defined; 1-AC; 2-VENT; 3-DX; 4-AWHP";
                case SIG_KNX_LG_IU_COMM_ERROR:
                    return "0-No error, 1-Error";
                default:
                    return "";
            }
        }
        private string GetSignalName(int iuIndex, int signalIndex)
        {
            // Uses the same two-table split as GetAllowedValues. The per-unit names do not depend
            // on the unit's type, and unknown indices return an empty name.
            if (iuIndex == -1)
            {
                switch (signalIndex)
                {
                        case SIG_KNX_LG_ALL_ONOFF:
                            return "On/Off for AC, DX and AWHP (all units)";
                        case SIG_KNX_LG_ALL_MODE_HVAC:
                            return "Operating Mode for AC, DX and AWHP (all units)";
                        case SIG_KNX_LG_ALL_MODE_LEGACY:
                            return "Operating Mode for AC, DX and AWHP (all units)";
                        case SIG_KNX_LG_ALL_MODE_1BYTE:
                            return "Operating Mode for AC, DX and AWHP (all units)";
                        case SIG_KNX_LG_VENT_DX_ONOFF:
                            return "On/Off VENT and DX (all units)";
                        case SIG_KNX_LG_VENT_DX_MODE_1BYTE:
                            return "Control VENT and DX Operation mode";
                        case SIG_KNX_LG_ALL_FANSPEED:
                            return "Fan Speed (all units)";
                        case SIG_KNX_LG_ALL_FANSPEED_AUTO:
                            return "Fan Speed AUTO (all units)";
                        case SIG_KNX_LG_ALL_VANEPOS_SWING:
                            return "Vane position swing (all units)";
                        case SIG_KNX_LG_ALL_SETPOINT:
                            return "Temperature Setpoint (all units)";
                        default:
                            return "";
                        }
            }

            switch (signalIndex)
            {
                case SIG_KNX_LG_IU_C_ONOFF:
                    return "Control_On/Off";
                case SIG_KNX_LG_IU_S_ONOFF:
                    return "Status_On/Off";

                case SIG_KNX_LG_IU_C_OPMODE_HVAC:
                    return "Control_Operation mode";
                case SIG_KNX_LG_IU_S_OPMODE_HVAC:
                    return "Status_Operation mode";

                case SIG_KNX_LG_IU_C_OPMODE_1BYTE:
                    return "Control_Operation mode";
                case SIG_KNX_LG_IU_S_OPMODE_1BYTE:
                    return "Status_Operation mode";

                case SIG_KNX_LG_IU_C_OPMODE_LEG_1BYTE:
                    return "Control_Operation mode";
                case SIG_KNX_LG_IU_S_OPMODE_LEG_1BYTE:
                    return "Status_Operation mode";

                case SIG_KNX_LG_IU_C_MODE_COOLHEAT:
                    return "Control_Mode Cool/Heat";
                case SIG_KNX_LG_IU_S_MODE_COOLHEAT:
                    return "Status_Mode Cool/Heat";

                case SIG_KNX_LG_IU_C_MODEON_HEAT:
                    return "Control_Heat mode&ON";
                case SIG_KNX_LG_IU_C_MODEON_COOL:
                    return "Control_Cool mode&ON";

                case SIG_KNX_LG_IU_C_MODE_AUTO:
                    return "Control_Auto mode";
                case SIG_KNX_LG_IU_S_MODE_AUTO:
                    return "Status_Auto mode";
                case SIG_KNX_LG_IU_C_MODE_HEAT:
                    return "Control_Heat mode";
                case SIG_KNX_LG_IU_S_MODE_HEAT:
                    return "Status_Heat mode";
                case SIG_KNX_LG_IU_C_MODE_COOL:
                    return "Control_Cool mode";
                case SIG_KNX_LG_IU_S_MODE_COOL:
                    return "Status_Cool mode";
                case SIG_KNX_LG_IU_C_MODE_FAN:
                    return "Control_Fan mode";
                case SIG_KNX_LG_IU_S_MODE_FAN:
                    return "Status_Fan mode";
                case SIG_KNX_LG_IU_C_MODE_DRY:
                    return "Control_Dry mode";
                case SIG_KNX_LG_IU_S_MODE_DRY:
                    return "Status_Dry mode";

                // The DX/VENT enumerated fan-speed indices share their names with the general
                // ones, so the two sets can be told apart only by index or by allowed-values text.
                case SIG_KNX_LG_IU_C_FANSPEED_ENUM:
                case SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT:
                    return "Control_Fan speed enumerated";
                case SIG_KNX_LG_IU_S_FANSPEED_ENUM:
                case SIG_KNX_LG_IU_S_FANSPEED_ENUM_DX_VENT:
                    return "Status_Fan speed enumerated";
                case SIG_KNX_LG_IU_C_FANSPEED_SCALE:
                    return "Control_Fan speed scaling";
                case SIG_KNX_LG_IU_S_FANSPEED_SCALE:
                    return "Status_Fan speed scaling";
                case SIG_KNX_LG_IU_C_FANSPEED_LOW:
                    return "Control_Fan speed low";
                case SIG_KNX_LG_IU_S_FANSPEED_LOW:
                    return "Status_Fan speed low";
                case SIG_KNX_LG_IU_C_FANSPEED_MID:
                    return "Control_Fan speed med";
                case SIG_KNX_LG_IU_S_FANSPEED_MID:
                    return "Status_Fan speed med";
                case SIG_KNX_LG_IU_C_FANSPEED_HIGH:
                    return "Control_Fan speed high";
                case SIG_KNX_LG_IU_S_FANSPEED_HIGH:
                    return "Status_Fan speed high";
                case SIG_KNX_LG_IU_C_FANSPEED_MANAUTO:
                    return "Control_Fan speed Man/Auto";
                case SIG_KNX_LG_IU_S_FANSPEED_MANAUTO:
                    return "Status_Fan speed Man/Auto";

                case SIG_KNX_LG_IU_C_VANES_POS:
                    return "Control_Vane position swing";
                case SIG_KNX_LG_IU_S_VANES_POS:
                    return "Status_Vane position swing";

                case SIG_KNX_LG_IU_C_SETPOINT:
                    return "Control_Temperature Setpoint";
                case SIG_KNX_LG_IU_S_SETPOINT:
                    return "Status_Temperature Setpoint";

                case SIG_KNX_LG_IU_S_AMB_TEMP:
                    return "Status_AC Ambient Temperature";
                case SIG_KNX_LG_IU_C_KNX_TEMP:
                    return "Control_KNX ambient Temperature";

                case SIG_KNX_LG_IU_C_REMOTE_CTRL_LOCK:
                    return "Control_Remote control lock";
                case SIG_KNX_LG_IU_S_REMOTE_CTRL_LOCK:
                    return "Status_Remote control lock";

                case SIG_KNX_LG_IU_S_UNITERROR:
                    return  "Status_Unit error";
                case SIG_KNX_LG_IU_S_ERRORCODE:
                    return "Status_Unit error code";

                case SIG_KNX_LG_IU_S_ACCUM_POWER:
                    return "Status_Accumulated power consumption";

                case SIG_KNX_LG_IU_C_VENT_ONOFF:
                    return "Control_Vent.On/Off";
                case SIG_KNX_LG_IU_S_VENT_ONOFF:
                    return "Status_Vent.On/Off";
                case SIG_KNX_LG_IU_C_VENT_OPMODE:
                    return "Control_Vent. Operation mode";
                case SIG_KNX_LG_IU_S_VENT_OPMODE:
                    return "Status_Vent.Operation mode";
                case SIG_KNX_LG_IU_C_VENT_NORMAL:
                    return "Control_Vent.Normal mode";
                case SIG_KNX_LG_IU_S_VENT_NORMAL:
                    return "Status_Vent.Normal mode";
                case SIG_KNX_LG_IU_C_VENT_HEATEX:
                    return "Control_Vent.HeatEx mode";
                case SIG_KNX_LG_IU_S_VENT_HEATEX:
                    return "Status_Vent.HeatEx mode";
                case SIG_KNX_LG_IU_C_VENT_AUTO:
                    return "Control_Vent.Auto mode";
                case SIG_KNX_LG_IU_S_VENT_AUTO:
                    return "Status_Vent.Auto mode";
                case SIG_KNX_LG_IU_S_FILTERSIGN:
                    return "Status_FilterSign";
                case SIG_KNX_LG_IU_S_SUPPLY_TEMP:
                    return "Status_Supply air temperature";
                case SIG_KNX_LG_IU_S_OUT_TEMP:
                    return "Status_Outdoor temperature";

                case SIG_KNX_LG_IU_C_HEATER:
                    return "Control_Heater";
                case SIG_KNX_LG_IU_S_HEATER:
                    return "Status_Heater";
                case SIG_KNX_LG_IU_C_POWER_SAVING:
                    return "Control_Power saving";
                case SIG_KNX_LG_IU_S_POWER_SAVING:
                    return "Status_Power saving";
                case SIG_KNX_LG_IU_C_RAPIDITY:
                    return "Control_Rapidity";
                case SIG_KNX_LG_IU_S_RAPIDITY:
                    return "Status_Rapidity";
                case SIG_KNX_LG_IU_C_HUMIDITY:
                    return "Control_Humidity";
                case SIG_KNX_LG_IU_S_HUMIDITY:
                    return "Status_Humidity";

                case SIG_KNX_LG_IU_S_A2W_SETPOINT_MODE:
                    return "Status_A2W setpoint mode";
                case SIG_KNX_LG_IU_C_A2W_SETPOINT:
                    return "Control_A2W setpoint";
                case SIG_KNX_LG_IU_S_A2W_SETPOINT:
                    return "Status_A2W setpoint";
                case SIG_KNX_LG_IU_C_HOTWATER_ONOFF:
                    return "Control_HotWater On/Off";
                case SIG_KNX_LG_IU_S_HOTWATER_ONOFF:
                    return "Status_HotWater On/Off";
                case SIG_KNX_LG_IU_S_HOTWATER_ONLY:
                    return "Status_HotWater only";
                case SIG_KNX_LG_IU_C_HOTWATER_SETPOINT:
                    return "Control_HotWater setpoint";
                case SIG_KNX_LG_IU_S_HOTWATER_SETPOINT:
                    return "Status_HotWater setpoint";

                case SIG_KNX_LG_IU_S_WATER_INLET_TEMP:
                    return "Status_Water inlet temperature";
                case SIG_KNX_LG_IU_S_WATER_DISCH_TEMP:
                    return "Status_Water discharge temperature";
                case SIG_KNX_LG_IU_S_WATER_TANK_TEMP:
                    return "Status_Water tank temperature";
                case SIG_KNX_LG_IU_S_WATER_SOLAR_TEMP:
                    return "Status_Water solar temperature";

                case SIG_KNX_LG_IU_S_TYPE:
                    return "Status_Unit type";

                case SIG_KNX_LG_IU_COMM_ERROR:
                    // The unit index is embedded as two hex digits, so unit 10 gives "Status
                    // IU0A_Communication Error IU" and unit 5 gives "Status IU05_Communication
                    // Error IU".
                    return "Status IU" + iuIndex.ToString("X2") + "_Communication Error IU";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Checks if the project needs to recreate all signals. If it's a previous version, we team that a change
        /// has been done in signals and need a recreation.
        /// </summary>
        /// <param name="projVersion">project version</param>
        /// <returns></returns>
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
                return true;
            return false;
        }

        /// <summary>
        /// Recreate signals for projects after an "update" that change this feature.
        /// The user config is maintained.
        /// </summary>
        /// <param name="projVersion"></param>
        public override void RecreateSignals(Version projVersion)
        {
            //Recreate the Conversion List
            InitializeConversions();

            //At this point, copy the backup of signals
            List<KnxComObject> tempUserKNXObjects = mInternal.KnxObjects.ToList();
            // The snapshot is taken after InitializeConversions and before InitializeUnitsConfig
            // clears both lists. It keeps the old objects so RestoreUserConfig can carry their
            // enabled state, addresses and U/T/Ri flags onto the regenerated ones. Unlike the unit
            // handlers, this rebuild also recreates the broadcast objects.
            List<LGObject> tempUserLGObjects = mExternal.LgObjects.ToList();

            // Populate the new list
            InitializeUnitsConfig();

            // Restore the previous config
            RestoreUserConfig(tempUserKNXObjects, tempUserLGObjects);
        }

        /// <summary>
        /// Restores the previous list of knx and lg objects to preserve user config
        /// </summary>
        /// <param name="_userKNXObjects"></param>
        /// <param name="_userLGObjects"></param>
        private void RestoreUserConfig(List<KnxComObject> _userKNXObjects, List<LGObject> _userLGObjects)
        {
            // For each old pair at position i, this finds the new external object with the same
            // IUIndex, SignalSpecIndex and SignalIndex. Its KNX partner at the same position
            // receives the enabled state, the sending address, the listening addresses and the Ri,
            // U and T flags, while W and R keep their regenerated values. Both old lists must be
            // the same length, because _userLGObjects is indexed with the KNX count.
            for (int i = 0; i < _userKNXObjects.Count; i++)
            {
                int config = mExternal.LgObjects.FindIndex(x => x.IUIndex == _userLGObjects[i].IUIndex &&
                                            x.SignalSpecIndex == _userLGObjects[i].SignalSpecIndex
                                            && x.SignalIndex == _userLGObjects[i].SignalIndex);
                // An old signal with no match in the new lists is dropped. When two old objects
                // match the same new object, the later one overwrites the earlier.
                if (config != -1)
                {
                    mInternal.KnxObjects[config].Enabled = _userKNXObjects[i].Enabled;
                    mInternal.KnxObjects[config].SendingGA = _userKNXObjects[i].SendingGA;
                    mInternal.KnxObjects[config].ListeningGAList = _userKNXObjects[i].ListeningGAList;
                    mInternal.KnxObjects[config].Ri = _userKNXObjects[i].Ri;
                    mInternal.KnxObjects[config].U = _userKNXObjects[i].U;
                    mInternal.KnxObjects[config].T = _userKNXObjects[i].T;
                }
            }
        }

        /// <summary>
        /// Initialize Conversions.
        /// </summary>
        private void InitializeConversions()
        {
            // Replaces the operation, filter and remapping lists with a fixed set. Filters end up
            // empty. There are ten LUT_REMAP operations numbered with the broadcast indices 0 to
            // 9, plus one ARITH operation numbered with SIG_KNX_LG_IU_C_MODEON_HEAT's value 10.
            mOperations.Clear();
            mFilters.Clear();

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_LG_ALL_ONOFF, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_LG_ALL_MODE_HVAC, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_LG_ALL_MODE_1BYTE, ConversionType.LUT_REMAP, 2, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_LG_ALL_MODE_LEGACY, ConversionType.LUT_REMAP, 3, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_LG_VENT_DX_ONOFF, ConversionType.LUT_REMAP, 4, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_LG_VENT_DX_MODE_1BYTE, ConversionType.LUT_REMAP, 5, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_LG_ALL_FANSPEED, ConversionType.LUT_REMAP, 6, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_LG_ALL_FANSPEED_AUTO, ConversionType.LUT_REMAP, 7, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_LG_ALL_VANEPOS_SWING, ConversionType.LUT_REMAP, 8, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_LG_ALL_SETPOINT, ConversionType.LUT_REMAP, 9, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_LG_IU_C_MODEON_HEAT, ConversionType.ARITH, -3, 1, 0, 0));

            mRemappings.Clear();
            // Each remapping's count argument equals the length of its two arrays (5, 1 or 3), and
            // the two arrays of each entry are always the same length.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_LG_ALL_ONOFF, 5, 0, 0,
                new float[] { 0, 1, 3, 9, 14}, new float[] { 4, 1, 0, 3, 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_LG_ALL_MODE_HVAC, 5, 0, 0,
                new float[] { 0, 1, 2, 3, 4 }, new float[] { 4, 1, 2, 3, 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_LG_ALL_MODE_1BYTE, 1, 0, 0,
                new float[] { 1 }, new float[] { 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_LG_ALL_MODE_LEGACY, 1, 0, 0,
                new float[] { 1 }, new float[] { 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_LG_VENT_DX_ONOFF, 1, 0, 0,
                new float[] { 1 }, new float[] { 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_LG_VENT_DX_MODE_1BYTE, 1, 0, 0,
                new float[] { 1 }, new float[] { 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_LG_ALL_FANSPEED, 1, 0, 0,
                new float[] { 1 }, new float[] { 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_LG_ALL_FANSPEED_AUTO, 1, 0, 0,
                new float[] { 1 }, new float[] { 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_LG_ALL_VANEPOS_SWING, 3, 0, 0,
                new float[] { 49, 82, 100 }, new float[] { 1, 2, 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_LG_ALL_SETPOINT, 3, 0, 0,
                new float[] { 33, 67, 100 }, new float[] { 1, 2, 3 }));

        }
        /// <summary>
        /// Gets the string that contains the properties of the DPT
        /// </summary>
        /// <param name="iuIndex"></param>
        /// <param name="signalIndex"></param>
        /// <returns></returns>
        private string GetDPTString(int iuIndex, int signalIndex)
        {
            // Returns the DPT description text for each signal. The broadcast table comes first
            // because its indices overlap the per-unit ones. Only the operating-mode indices
            // matching the chosen DPT are ever created, so each created object gets the
            // description of its own DPT. Unknown indices return an empty string.
            if (iuIndex == -1)
            {
                switch (signalIndex)
                {
                        case SIG_KNX_LG_ALL_ONOFF:
                            return "1.001: switch";
                        case SIG_KNX_LG_ALL_MODE_HVAC:
                            return "20.105: HVAC ContrMode";
                        case SIG_KNX_LG_ALL_MODE_LEGACY:
                            return "5.x: (8-bit, Unsigned Value)";
                        case SIG_KNX_LG_ALL_MODE_1BYTE:
                            return "5.x: (8-bit, Unsigned Value)";
                        case SIG_KNX_LG_VENT_DX_ONOFF:
                            return "1.001: switch";
                        case SIG_KNX_LG_VENT_DX_MODE_1BYTE:
                            return "5.x: (8-bit, Unsigned Value)";
                        case SIG_KNX_LG_ALL_FANSPEED:
                            return "5.x: (8-bit, Unsigned Value)";
                        case SIG_KNX_LG_ALL_FANSPEED_AUTO:
                            return "1.001: switch";
                        case SIG_KNX_LG_ALL_VANEPOS_SWING:
                            return "1.001: switch";
                        case SIG_KNX_LG_ALL_SETPOINT:
                            return "9.001: temperature (ºC)";
                        default:
                            return "";
                        }
            }

            switch (signalIndex)
            {
                case SIG_KNX_LG_IU_C_ONOFF:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_ONOFF:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_OPMODE_HVAC:
                    return "20.105: HVAC ContrMode";
                case SIG_KNX_LG_IU_S_OPMODE_HVAC:
                    return "20.105: HVAC ContrMode";
                case SIG_KNX_LG_IU_C_OPMODE_LEG_1BYTE:
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_LG_IU_S_OPMODE_LEG_1BYTE:
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_LG_IU_C_OPMODE_1BYTE:
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_LG_IU_S_OPMODE_1BYTE:
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_LG_IU_C_MODE_COOLHEAT:
                    return "1.100: cooling/heating";
                case SIG_KNX_LG_IU_S_MODE_COOLHEAT:
                    return "1.100: cooling/heating";
                case SIG_KNX_LG_IU_C_MODEON_HEAT:
                    return "5.001: percentage (0..100%)";
                case SIG_KNX_LG_IU_C_MODEON_COOL:
                    return "5.001: percentage (0..100%)";
                case SIG_KNX_LG_IU_C_MODE_AUTO:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_MODE_AUTO:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_MODE_HEAT:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_MODE_HEAT:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_MODE_COOL:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_MODE_COOL:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_MODE_FAN:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_MODE_FAN:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_MODE_DRY:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_MODE_DRY:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_FANSPEED_ENUM:
                case SIG_KNX_LG_IU_S_FANSPEED_ENUM:
                case SIG_KNX_LG_IU_C_FANSPEED_ENUM_DX_VENT:
                case SIG_KNX_LG_IU_S_FANSPEED_ENUM_DX_VENT:
                    return "5.010: counter pulses (0..255)";
                case SIG_KNX_LG_IU_C_FANSPEED_SCALE:
                    return "5.001: percentage (0..100%)";
                case SIG_KNX_LG_IU_S_FANSPEED_SCALE:
                    return "5.001: percentage (0..100%)";
                case SIG_KNX_LG_IU_C_FANSPEED_LOW:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_FANSPEED_LOW:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_FANSPEED_MID:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_FANSPEED_MID:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_FANSPEED_HIGH:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_FANSPEED_HIGH:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_FANSPEED_MANAUTO:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_FANSPEED_MANAUTO:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_VANES_POS:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_VANES_POS:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_SETPOINT:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_S_SETPOINT:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_S_AMB_TEMP:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_C_KNX_TEMP:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_C_REMOTE_CTRL_LOCK:
                    return "1.002: boolean";
                case SIG_KNX_LG_IU_S_REMOTE_CTRL_LOCK:
                    return "1.002: boolean";
                case SIG_KNX_LG_IU_S_UNITERROR:
                    return "1.005: alarm";
                case SIG_KNX_LG_IU_S_ERRORCODE:
                    return "8.x: (2-byte, Signed Value)";
                case SIG_KNX_LG_IU_S_ACCUM_POWER:
                    return "13.010: active energy (Wh)";
                case SIG_KNX_LG_IU_C_VENT_ONOFF:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_VENT_ONOFF:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_VENT_OPMODE:
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_LG_IU_S_VENT_OPMODE:
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_LG_IU_C_VENT_NORMAL:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_VENT_NORMAL:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_VENT_HEATEX:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_VENT_HEATEX:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_VENT_AUTO:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_VENT_AUTO:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_FILTERSIGN:
                    return "1.005: alarm";
                case SIG_KNX_LG_IU_S_SUPPLY_TEMP:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_S_OUT_TEMP:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_C_HEATER:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_HEATER:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_POWER_SAVING:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_POWER_SAVING:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_RAPIDITY:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_RAPIDITY:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_HUMIDITY:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_HUMIDITY:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_A2W_SETPOINT_MODE:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_A2W_SETPOINT:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_S_A2W_SETPOINT:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_C_HOTWATER_ONOFF:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_HOTWATER_ONOFF:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_S_HOTWATER_ONLY:
                    return "1.001: switch";
                case SIG_KNX_LG_IU_C_HOTWATER_SETPOINT:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_S_HOTWATER_SETPOINT:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_S_WATER_INLET_TEMP:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_S_WATER_DISCH_TEMP:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_S_WATER_TANK_TEMP:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_S_WATER_SOLAR_TEMP:
                    return "9.001: temperature (ºC)";
                case SIG_KNX_LG_IU_S_TYPE:
                    return "5.x: (8-bit, Unsigned Value)";
                case SIG_KNX_LG_IU_COMM_ERROR:
                    return "1.005: alarm";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Get the signals to add for a particular unit.
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="opMode"></param>
        /// <param name="fanSpeed"></param>
        /// <param name="pdiEnabled"></param>
        /// <param name="knxTempSensor"></param>
        /// <returns></returns>
        private int GetSignalsToAdd(LGIUUnit unit, OperatingMode opMode, FanSpeed fanSpeed, bool pdiEnabled, TempSensor knxTempSensor)
        {
            // Computes the number of signals to create
            int sigsToAdd = 0;

            // Mirrors CreateSignalsWithParams condition by condition, counting the KNX objects of
            // one unit. Example: an AWHP unit with the 5.x operating-mode DPT, no extra mode DPTs
            // or bit objects, and PDI off counts 2 + 2 + 1 + 4 + 12 + 2 = 23, the same 23 objects
            // the creation method makes. Any change to CreateSignalsWithParams has to be repeated
            // here.
            if (unit.Type != LGUnitType.VENT)
            {
                sigsToAdd +=2; // On-off
                if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
                    sigsToAdd +=2;
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                    sigsToAdd += 2;
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                        sigsToAdd += 2;
                if (opMode.Dpt1100Enabled) sigsToAdd +=2;
                if (opMode.Dpt5001Enabled) sigsToAdd +=2;
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                        sigsToAdd += 6;
                else if (opMode.BitControlEnabled)
                        sigsToAdd += 3;
                else if (opMode.BitStatusEnabled)
                        sigsToAdd += 3;
                    // The fan and dry mode bits are counted for AC units only, matching the
                    // AC-only block in CreateSignalsWithParams.
                    if (unit.Type == LGUnitType.AC)
                    {
                        if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                            sigsToAdd += 4;
                        else if (opMode.BitControlEnabled)
                            sigsToAdd += 2;
                        else if (opMode.BitStatusEnabled)
                            sigsToAdd += 2;
                    }
            }

            // AWHP units skip the fan-speed counts just as they skip the fan-speed objects. The
            // two DptValue tests are independent here too.
            if (unit.Type != LGUnitType.AWHP)
            {
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                        sigsToAdd +=2;
                if (fanSpeed.DptValue == 0)
                        sigsToAdd +=2;
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                        sigsToAdd +=6;
                else if (fanSpeed.BitControlEnabled)
                        sigsToAdd +=3;
                else if (fanSpeed.BitStatusEnabled)
                        sigsToAdd +=3;
                
                if (fanSpeed.AutoEnabled)
                        sigsToAdd +=2;
            }

            if (unit.Type == LGUnitType.AC)
                sigsToAdd +=2; // VanePos
            if ((unit.Type == LGUnitType.AC) || (unit.Type == LGUnitType.DX))
                sigsToAdd +=2; // Setpoint
            if ((unit.Type == LGUnitType.AC) || (unit.Type == LGUnitType.DX) || (unit.Type == LGUnitType.AWHP))
                sigsToAdd +=1; // Amb Temp

            if ((unit.Type == LGUnitType.AC) || (unit.Type == LGUnitType.DX))
            {
                if (knxTempSensor.Enabled)
                    sigsToAdd += 1;
            }

            // The lock pair, unit error and error code are counted for every unit type, matching
            // the four unconditional calls in the creation method.
            sigsToAdd +=4; // Lock, status_lock, Error, Error code
            if (pdiEnabled && (unit.Type != LGUnitType.VENT)) sigsToAdd +=1; // Power
            // VENT, DX
            if ((unit.Type == LGUnitType.VENT) || (unit.Type == LGUnitType.DX)) sigsToAdd +=11; // 11 signals
            // DX Exclusive
            if ((unit.Type == LGUnitType.DX)) sigsToAdd +=10; // 10 signals
            // AWHP Exclusive
            if ((unit.Type == LGUnitType.AWHP)) sigsToAdd +=12; // 12 signals
            // Unit type and communication error close every block and are counted for every type.
            sigsToAdd += 2; // type and communication error

            return sigsToAdd;
        }
        /// <summary>
        /// This method is used to determine where to insert the signals from a new IU.
        /// </summary>
        /// <param name="selectedUnit">Index IU</param>
        /// <returns>Config ID to insert the signals</returns>
        private int CalculteIdToInsert(int selectedUnit)
        {
            // Objects of lower-indexed units and broadcast objects (IU -1) come before the new
            // block, so the block starts one past the highest ConfigID among them, or at 0 when
            // there are none. Example: for unit 0, broadcast objects at 0-7 give 8. Objects of
            // higher units are ignored, so unit 1 added after unit 2 exists is placed ahead of
            // unit 2's block.
            List<LGObject> tempLGObjects = mExternal.LgObjects.Where(x => x.IUIndex < selectedUnit).ToList();
            if (tempLGObjects.Count == 0)
            {
                return 0;
            }

            return tempLGObjects.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        #region KNXButtons

        /// <summary>
        /// Handler when OpMode is updated in frmInternalKNX
        /// </summary>
        /// <param name="sender">OperatingMode</param>
        /// <param name="e">Event args</param>
        private void UpdateOpMode(object sender, EventArgs e)
        {
            // Stores the option and rebuilds every object. No snapshot is restored here, so user
            // settings come back only as far as AddressesStorer holds them.
            mInternal.OperatingModeConfig = (OperatingMode)sender;
            InitializeUnitsConfig();
        }

        /// <summary>
        /// Handler when fan speed is updated in frmInternalKNX
        /// </summary>
        /// <param name="sender">FanSpeed</param>
        /// <param name="e">Event args</param>
        private void UpdateFanSpeed(object sender, EventArgs e)
        {
            mInternal.FanSpeedConfig = (FanSpeed)sender;
            InitializeUnitsConfig();
        }

        /// <summary>
        /// Handler when Vane position is updated in frmInternalKNX
        /// </summary>
        /// <param name="sender">VanePosition</param>
        /// <param name="e">Event args</param>
        private void UpdateVanePos(object sender, EventArgs e)
        {
            // The vane settings are stored before the rebuild, which passes them on to
            // CreateBroadcastObjects.
            mInternal.VanePositionConfig = (VanePosition)sender;
            InitializeUnitsConfig();
        }

        /// <summary>
        /// Handler when Temp Sensor option is updated in frmInternalKNX
        /// </summary>
        /// <param name="sender">TempSensor</param>
        /// <param name="e">Event args</param>
        private void UpdateTempSensor(object sender, EventArgs e)
        {
            mInternal.TempSensorConfig = (TempSensor)sender;
            // VirtualTemp on the external side follows the sensor option before the rebuild, which
            // adds or removes the KNX temperature input objects of AC and DX units.
            mExternal.VirtualTemp = mInternal.TempSensorConfig.Enabled;
            InitializeUnitsConfig();
        }
        /// <summary>
        /// This method is used when the user change the KNX features that affect to the signals.
        /// The method replaces the lists of objects with the new generated lists.
        /// </summary>
        private void InitializeUnitsConfig()
        {
            // Clears both lists and regenerates everything while holding UpdateSignalsMutex.
            // Broadcast objects come first, at ConfigID 0 onward, followed by a block for each
            // enabled unit in UnitList order.
            UpdateSignalsMutex.WaitOne();
            // If the user changes the operationMode, fanSpeed, TempSensor or vanePos configs, we need
            // to resestructure the two list of objects,
            // and relink the external address of each signal.
            mInternal.KnxObjects.Clear();
            mExternal.LgObjects.Clear();
            //Create the Broadcast signals.
            CreateBroadcastSignals();

            // Create the signals of the enabled units
            for (int i = 0; i < mExternal.UnitList.Count; i++)
            {
                // Disabled units get no objects at all, so re-enabling one later goes through
                // AddRemoveUnit or a full rebuild.
                if (mExternal.UnitList[i].Enabled)
                {
                    CreateUnitSignals(mExternal.UnitList[i]);
                }
            }

            // The mutex is released before the refresh and save events are raised, so a grid
            // rebuild triggered by these events does not find the lists locked.
            UpdateSignalsMutex.ReleaseMutex();
            UpdateSignalsGridView.Invoke("", new EventArgs());
            UpdateNeedSave.Invoke("", new EventArgs());
        }

        /// <summary>
        /// Creates the signals of Broadcast feature at the given position of the signals list, if they don't exist yet.
        /// </summary>
        public void CreateBroadcastSignals(int configIDOffset = 0)
        {
            // Does nothing when broadcast objects already exist, so repeated calls never duplicate
            // them. Otherwise the count from GetSignalsToAddBroadcast goes to IncrementIdxConfig
            // on both sides at configIDOffset - 1. The objects are then created from
            // configIDOffset, which defaults to 0, the top of the list.
            if (mExternal.LgObjects.Where(x => x.IUIndex == -1).ToList().Count == 0)
            {
                int signalsToAdd = GetSignalsToAddBroadcast(mInternal.OperatingModeConfig,
                                    mInternal.FanSpeedConfig);

                mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
                mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);

                CreateBroadcastObjects(mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig,
                    configIDOffset);

                //Reorder again the two lists of objects
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                // Both lists are sorted again so list position equals ConfigID after the
                // insertion.
                mExternal.LgObjects = mExternal.LgObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }
        /// <summary>
        /// Creates the signals of Broadcast feature. The number of signals depends on the configuration parameters.
        /// </summary>
        /// <param name="opModeConfig"></param>
        /// <param name="fanSpeedConfig"></param>
        /// <param name="vanePosConfig"></param>
        /// <param name="configID"></param>
        private void CreateBroadcastObjects(OperatingMode opModeConfig, FanSpeed fanSpeedConfig, VanePosition vanePosConfig, int configID = -1)
        {
            int index;
            if (configID == -1)
                index = mInternal.KnxObjects.Count;
            else
                index = configID;

            //Internal
            CreateKNXLGObject(-1, SIG_KNX_LG_ALL_ONOFF, index ++, false, true, 0, true, true);
            // Only one operating-mode broadcast object is created, chosen by the DPT, and none
            // when the DPT matches none of the three values. All broadcast KNX objects are created
            // as virtual and general.
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
                CreateKNXLGObject(-1, SIG_KNX_LG_ALL_MODE_HVAC, index ++, false, true, 0, true, true, 0);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
                CreateKNXLGObject(-1, SIG_KNX_LG_ALL_MODE_1BYTE, index ++, false, true, 0, true, true, 1);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                CreateKNXLGObject(-1, SIG_KNX_LG_ALL_MODE_LEGACY, index ++, false, true, 0, true, true);
            CreateKNXLGObject(-1, SIG_KNX_LG_VENT_DX_ONOFF, index ++, false, true, 0, true, true);
            CreateKNXLGObject(-1, SIG_KNX_LG_VENT_DX_MODE_1BYTE, index ++, false, true, 0, true, true);
            CreateKNXLGObject(-1, SIG_KNX_LG_ALL_FANSPEED, index ++, false, true, 0, true, true);
            if (fanSpeedConfig.AutoEnabled)
                CreateKNXLGObject(-1, SIG_KNX_LG_ALL_FANSPEED_AUTO, index ++, false, true, 0, true, true, 2);
            CreateKNXLGObject(-1, SIG_KNX_LG_ALL_VANEPOS_SWING, index ++, false, true, 0, true, true);
            // The final object passes index without ++, so index ends on the setpoint's ConfigID.
            CreateKNXLGObject(-1, SIG_KNX_LG_ALL_SETPOINT, index, false, true, 0, true, true);


            //Extenal
            if (configID == -1)
                index = mExternal.LgObjects.Count;
            else
                index = configID;

            // The external calls pass index and then index++. Both arguments therefore carry the
            // same ConfigID n, for example 3 and 3, before index moves on to n+1.
            mExternal.CreateLGObject(index, index ++, -1, true, true, false, 0, SIG_KNX_LG_ALL_ONOFF, -1, false);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
                mExternal.CreateLGObject(index, index ++, -1, true, true, false, 3, SIG_KNX_LG_ALL_MODE_HVAC, -1, false);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
                mExternal.CreateLGObject(index, index ++, -1, true, true, false, 3, SIG_KNX_LG_ALL_MODE_1BYTE, -1, false);
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                mExternal.CreateLGObject(index, index ++, -1, true, true, false, 3, SIG_KNX_LG_ALL_MODE_LEGACY, -1, false);
            // The vent on/off and vent mode objects pass SIG_KNX_LG_IU_S_MODE_AUTO and
            // SIG_KNX_LG_IU_C_MODE_AUTO for their numeric values 13 and 12.
            mExternal.CreateLGObject(index, index ++, -1, true, true, false, SIG_KNX_LG_IU_S_MODE_AUTO, SIG_KNX_LG_VENT_DX_ONOFF, -1, false);
            mExternal.CreateLGObject(index, index ++, -1, true, true, false, SIG_KNX_LG_IU_C_MODE_AUTO, SIG_KNX_LG_VENT_DX_MODE_1BYTE, -1, false);
            mExternal.CreateLGObject(index, index ++, -1, true, true, false, 5, SIG_KNX_LG_ALL_FANSPEED, -1, false);
            if (fanSpeedConfig.AutoEnabled)
                mExternal.CreateLGObject(index, index++, -1, true, true, false, 5, SIG_KNX_LG_ALL_FANSPEED_AUTO, -1, false);
            mExternal.CreateLGObject(index, index ++, -1, true, true, false, 4, SIG_KNX_LG_ALL_VANEPOS_SWING, -1, false);
            mExternal.CreateLGObject(index, index, -1, true, true, false, 6, SIG_KNX_LG_ALL_SETPOINT, -1, false);
        }
        /// <summary>
        /// This method calculates the number of signals to add for the broadcast functionality.
        /// </summary>
        /// <param name="opModeConfig"></param>
        /// <param name="fanSpeedConfig"></param>
        /// <returns></returns>
        private int GetSignalsToAddBroadcast(OperatingMode opModeConfig, FanSpeed fanSpeedConfig)
        {
            // Counts what CreateBroadcastObjects creates: on/off, at most one operating-mode
            // object, then vent on/off, vent mode and fan speed, the optional fan auto object, and
            // finally vane swing and setpoint. Example: the 20.105 DPT with fan auto on gives 1 +
            // 1 + 3 + 1 + 2 = 8, while a DPT matching none of the three with auto off gives 6.
            int lgObjectsToAdd = 0;

            lgObjectsToAdd++; // OnOff
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
                lgObjectsToAdd++;
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
                lgObjectsToAdd++;
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                lgObjectsToAdd++;
            lgObjectsToAdd += 3; // vent on/off, vent opmode, fan speed
            if (fanSpeedConfig.AutoEnabled)
                lgObjectsToAdd ++;
            lgObjectsToAdd += 2; // vane pos and setpoint
            return lgObjectsToAdd;
        }
        
        #endregion

        #region ViewHandling

        /// <summary>
        /// Gets the index of cols to set visible.
        /// </summary>
        /// <returns></returns>
        public override List<int> GetListVisibleCols()
        {
            // Internal visible columns are collected from index 0 and external ones from
            // mInternal.ColumnsCount onward, matching the internal-then-external cell order of
            // every row.
            List<int> visibleCols = new List<int>();
            int lastColumn = 0;
            // We start at 0 because the cells showed are the same if we add an object
            // or if we are editing an existing object. This means that we draw a dataGridView + buttons in both cases,
            // and the columns to show are the same.
            mInternal.GetVisibleColumns(visibleCols, lastColumn);
            lastColumn += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, lastColumn);
            return visibleCols;
        }
        /// <summary>
        /// Gets the specific cols (filter and operations) to show when edit an signals (Internal or external)
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var headers = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                headers.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return headers;
        }
        /// <summary>
        /// Loads the Internal form options from the XML node in the current protocol sections items loaded.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {

            frmInternalKNX_HVAC form = (frmInternalKNX_HVAC)_form;
            // autocheckNode is true while the controls are filled and is set back to false at the
            // end. The setback checkbox and its label are hidden.
            form.autocheckNode = true;
            form.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            form.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
            form.cb_opModeSetback.Visible = false;
            form.label20.Visible = false;

            // The legacy 5.x entry is appended to the combo box and selected at index 2, so the
            // box must hold exactly two entries before this runs. Any other DPT selects the index
            // equal to its enum value.
            form.cb_opModeBaseDPT.Items.Add(JalvirixLG.GetDPTDescription(BaseDptHvac.DPT_5X_LEG_ME));
            if (mInternal.OperatingModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                form.cb_opModeBaseDPT.SelectedIndex = 2;
            else
                form.cb_opModeBaseDPT.SelectedIndex = (int)mInternal.OperatingModeConfig.OpmodeDpt;

            // cb_opModeDPT1001 shows Dpt1100Enabled and cb_opModeDPT5001 shows Dpt5001Enabled. The
            // hidden setback checkbox is still set from EnableSetback.
            form.cb_opModeDPT1001.Checked = mInternal.OperatingModeConfig.Dpt1100Enabled;
            form.cb_opModeDPT5001.Checked = mInternal.OperatingModeConfig.Dpt5001Enabled;
            form.cb_opModeSetback.Checked = mInternal.OperatingModeConfig.EnableSetback;
            form.cb_opModeBitControl.Checked = mInternal.OperatingModeConfig.BitControlEnabled;
            form.cb_opModeBitStatus.Checked = mInternal.OperatingModeConfig.BitStatusEnabled;
            form.cb_tempSensorEnabled.Checked = mInternal.TempSensorConfig.Enabled;
            // The fan-speed and vane-position DPT combo boxes are selected by enum value, so their
            // item order must follow the enum order.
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
        /// Loads the External form options from the XML node in the current protocol sections items loaded.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalLG form = (frmExternalLG)_form;
            // _mComm is set only by InitializeExternalComms, so before that call the external form
            // receives null here.
            mExternal.LoadFormOptions(form, _mComm);
        }

        public override string GetButtonValue(object value, int columnIndex)
        {
            // Only internal columns cycle flag values through GetNextFlagValue; a click in any
            // other column gets two spaces back. The value must be a string or null, because any
            // other type makes the cast throw.
            string newValue = "  ";
            string strVal = (string)value;
            if (columnIndex < mInternal.ColumnsCount)
            {
                newValue = mInternal.GetNextFlagValue(strVal, columnIndex);
            }

            return newValue;
        }

        /// <summary>
        /// Initializes the communications of the LG external form and its license.
        /// </summary>
        /// <param name="commObject">Comm object</param>
        /// <param name="frmExternal">frmExternalLG to update the status.</param>
        /// <param name="device">Device handle to obtain the protocol.</param>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            // Stores the comm object for later LoadExternalConfigOptions calls, then gives the
            // form the comm object and the current MaxUnits. The form therefore sees whatever unit
            // limit UpdateProjectLicense last set.
            frmExternalLG formExternalLG = (frmExternalLG)frmExternal;
            _mComm = commObject;

            formExternalLG.InitializeComms(_mComm);
            formExternalLG.InitializeLicense(mExternal.MaxUnits);
        }

        /// <summary>
        /// For KNX, all cells are editable when the project is new.
        /// For LG, this is not true, as IU signals are now resctricted and cannot be manually changed.
        /// </summary>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// For KNX, all cells are editable when the project is new.
        /// For LG, this is not true, as IU signals are now resctricted and cannot be manually changed.
        /// </summary>
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Hides cb_autoBacName and b_autoEnumBacInstance and subscribes AutoEnumKNX to the
            // tab's auto-enumeration event.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            // Renumbers the group addresses of the selected cells from the given start, increment
            // and level. On success each affected object is written to AddressesStorer, so the new
            // numbers survive later rebuilds, and the project is marked as changed. Rows are found
            // through cell 0's one-based object number, and a row with several selected cells is
            // stored once per cell. A failed enumeration returns before anything is stored.
            KnxAutoEnumStruct autoEnumStruct = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection autoEnumList = (DataGridViewSelectedCellCollection)e.Args[0];
            bool result = mInternal.AutoEnumGroupAddresses(autoEnumStruct.StartAddress, autoEnumStruct.Increment, autoEnumStruct.Level, 
                autoEnumList,mInternal.ColumnsCount);
            if (!result)
                return;

            foreach (DataGridViewCell dataGridViewCell in autoEnumList)
            {
                StoreUserAddress(Convert.ToInt32(dataGridViewCell.OwningRow.Cells[0].Value) - 1);
            }

            UpdateNeedSave.Invoke(sender, e);
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            // Columns beyond both protocols' columns, such as conversion columns, allow
            // multi-change because result starts as true.
            bool result = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                result = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                result = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return result;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // LG never convert manually signals, so we return always true
            return true;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rows are fixed because the object list is generated from units and options, which
        /// matches IsRemovableRow returning false for every index.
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

        public override bool ConversionsEnabled()
        {
            // Returns false, so in this class PopulateSignalsGridView never adds filter and
            // operation cells and GetSpecificColumnHeaders returns no headers.
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // Always describes the values in Celsius, whatever mExternal.TemperatureMode holds.
            LGObject target = mExternal.LgObjects[objIndex];
            return JalvirixLG.GetSignalAllowedValues(target.SignalIndex, target.IUIndex, LgTemperatureMode.CELSIUS);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // Looks the object up on the external side and reads its unit and SignalSpecIndex,
            // relying on both lists sharing positions. It then reuses GetAllowedValues, the same
            // text used for KNX values.
            LGObject target = mExternal.LgObjects[objIndex];
            return GetAllowedValues(target.IUIndex, target.SignalSpecIndex);
        }

        /// <summary>
        /// Checks when it's necessary add a border to the datagridview
        /// </summary>
        /// <param name="objIndex"></param>
        /// <param name="lastIndex"></param>
        /// <returns></returns>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // A border goes between rows whose objects belong to different units, including
                // the step from the broadcast objects to the first unit. objIndex equal to the
                // list count returns false, and any other out-of-range index is caught, logged,
                // and also gives false.
                if (objIndex == mExternal.LgObjects.Count)
                    return false;

                return mExternal.LgObjects[objIndex].IUIndex != mExternal.LgObjects[lastIndex].IUIndex;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        #endregion

        #region RowValidation
        /// <summary>
        /// Perform the validation and change of rows when user make a change.
        /// </summary>
        /// <param name="tempDataRow"></param>
        /// <param name="indexChanged"></param>
        /// <param name="isCorrect"></param>
        /// <returns></returns>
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
            // Internal columns are validated by the internal protocol with their absolute index.
            // External columns are shifted back by mInternal.ColumnsCount. Anything beyond both
            // sets, such as conversion columns, is accepted without a check.
            errorMessage = "";
            RowValidation rowValidation;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowValidation, null);
            }

            if (colIndex >= mInternal.ColumnsCount + mExternal.ColumnsCount ||
                mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowValidation, null))
            {
                return true;
            }


            return false;
        }
        #endregion
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With HideDisabledRows on, a row is visible only when its device is enabled and its
            // KNX object is enabled. Otherwise every row is shown, which also reverses an earlier
            // hide.
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.LgObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled;
            }
            else
            {
                row.Visible = true;
            }

        }

        internal override void ActiveSupportMode(Control _formExternal, bool show)
        {
            frmExternalLG formExtern = (frmExternalLG)_formExternal;
            // Support mode shows or hides the external form's advanced options; the internal form
            // is not affected.
            formExtern.ShowAdvancedOptions(show);
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // Adds SignalSpecIndex and then SignalIndex, in the same order as the two headers
            // AddSpecificExcelColumnValues returns. These are two of the three keys
            // RestoreUserConfig matches on.
            values = new List<string> { mExternal.LgObjects[signalIndex].SignalSpecIndex.ToString(), mExternal.LgObjects[signalIndex].SignalIndex.ToString() };
            return true;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            values = new List<string> {"Sig Specific Index", "Sig Internal Index" };
            return true;
        }
        /// <summary>
        /// Reports a gateway image and no model selector, gateway information, supported licenses
        /// or order codes for this project type.
        /// </summary>
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => false;
        public override bool HasGatewayInformation => false;
        public override bool HasSupportedLicenses => false;
        public override bool HasSupportedOrderCodes => false;
    }
}
