/*
 * Pairs a KNX HVAC internal protocol model (mInternal) with an ME external protocol model
 * (mExternal) in one project, treating KnxObjects[i] and MeObjects[i] as the two halves of the
 * same signal. Grid and enumeration events raised by mInternal are relayed through this project's
 * own events. XML persistence goes to each model, and a DefaultGA list of group-address entries is
 * stored beside the internal node. PreXBLActions builds the enabled object lists, the conversion
 * table and link tables for ME status objects that share a signal, then rewrites the KNX external
 * IDs so they point at the final ME objects. License strings set controller and group limits, and
 * CheckThisRowSpecific labels and locks grid cells according to each object's direction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.ME;


namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe : IntesisProject
    {
        /// <summary>
        /// Indices for the global signals, numbered 0 to 14 in their own range. They overlap
        /// numerically with the per-group constants below, so a value only has meaning within its
        /// own set.
        /// </summary>
        public const int SIG_KNX_ME_ALL_COMMERR = 0;
        public const int SIG_KNX_ME_ALL_RESET = 1;
        public const int SIG_KNX_ME_ALL_ONOFF = 2;
        public const int SIG_KNX_ME_ALL_OPMODE_IC = 3;
        public const int SIG_KNX_ME_ALL_OPMODE_IC2 = 4;
        public const int SIG_KNX_ME_ALL_OPMODE_ICLEG = 5;
        public const int SIG_KNX_ME_ALL_OPMODE_LS = 6;
        public const int SIG_KNX_ME_ALL_OPMODE_ATW = 7;
        public const int SIG_KNX_ME_ALL_FS_IC = 8;
        public const int SIG_KNX_ME_ALL_FS_LS = 9;
        public const int SIG_KNX_ME_ALL_FS_AUTO = 10;
        public const int SIG_KNX_ME_ALL_VP = 11;
        public const int SIG_KNX_ME_ALL_VP_AUTO = 12;
        public const int SIG_KNX_ME_ALL_VP_SWING = 13;
        public const int SIG_KNX_ME_ALL_SETPOINT = 14;
        /// <summary>
        /// Per-group signal indices from 0 to 133, mostly in C_/S_ pairs. Some of these values
        /// (S_HEATMODE_IC = 15, C_AUTOMODE_LS = 30, S_ECOMODE_ATW = 45, C_SPOINT_DIS = 100) are
        /// also used in this class as plain numeric limits, so renumbering this list changes the
        /// default address layout and GetMaxLicense.
        /// </summary>
        public const int SIG_KNX_ME_C_ONOFF = 0;
        public const int SIG_KNX_ME_S_ONOFF = 1;
        public const int SIG_KNX_ME_C_MODE_IC_HVAC = 2;
        public const int SIG_KNX_ME_S_MODE_IC_HVAC = 3;
        public const int SIG_KNX_ME_C_MODE_IC_ENUM = 4;
        public const int SIG_KNX_ME_S_MODE_IC_ENUM = 5;
        public const int SIG_KNX_ME_C_MODE_IC_LEGACY = 6;
        public const int SIG_KNX_ME_S_MODE_IC_LEGACY = 7;
        public const int SIG_KNX_ME_C_HCMODE_IC = 8;
        public const int SIG_KNX_ME_S_HCMODE_IC = 9;
        public const int SIG_KNX_ME_C_HEAT_MODEON_IC = 10;
        public const int SIG_KNX_ME_C_COOL_MODEON_IC = 11;
        public const int SIG_KNX_ME_C_AUTO_MODE_IC = 12;
        public const int SIG_KNX_ME_S_AUTO_MODE_IC = 13;
        public const int SIG_KNX_ME_C_HEATMODE_IC = 14;
        public const int SIG_KNX_ME_S_HEATMODE_IC = 15;
        public const int SIG_KNX_ME_C_COOLMODE_IC = 16;
        public const int SIG_KNX_ME_S_COOLMODE_IC = 17;
        public const int SIG_KNX_ME_C_FANMODE_IC = 18;
        public const int SIG_KNX_ME_S_FANMODE_IC = 19;
        public const int SIG_KNX_ME_C_DRYMODE_IC = 20;
        public const int SIG_KNX_ME_S_DRYMODE_IC = 21;
        public const int SIG_KNX_ME_S_AUTOHEATMODE_IC = 22;
        public const int SIG_KNX_ME_S_AUTOCOOLMODE_IC = 23;
        public const int SIG_KNX_ME_C_SBACKMODE_IC = 24;
        public const int SIG_KNX_ME_S_SBACKMODE_IC = 25;
        public const int SIG_KNX_ME_S_SBACK_HEATMODE_IC = 26;
        public const int SIG_KNX_ME_S_SBACK_COOLMODE_IC = 27;
        public const int SIG_KNX_ME_C_MODE_LS = 28;
        public const int SIG_KNX_ME_S_MODE_LS = 29;
        public const int SIG_KNX_ME_C_AUTOMODE_LS = 30;
        public const int SIG_KNX_ME_S_AUTOMODE_LS = 31;
        public const int SIG_KNX_ME_C_RECOVMODE_LS = 32;
        public const int SIG_KNX_ME_S_RECOVMODE_LS = 33;
        public const int SIG_KNX_ME_C_BYPASSMODE_LS = 34;
        public const int SIG_KNX_ME_S_BYPASSMODE_LS = 35;
        public const int SIG_KNX_ME_C_MODE_ATW = 36;
        public const int SIG_KNX_ME_S_MODE_ATW = 37;
        public const int SIG_KNX_ME_C_HWATERMODE_ATW = 38;
        public const int SIG_KNX_ME_S_HWATERMODE_ATW = 39;
        public const int SIG_KNX_ME_C_HEATMODE_ATW = 40;
        public const int SIG_KNX_ME_S_HEATMODE_ATW = 41;
        public const int SIG_KNX_ME_C_COOLMODE_ATW = 42;
        public const int SIG_KNX_ME_S_COOLMODE_ATW = 43;
        public const int SIG_KNX_ME_C_ECOMODE_ATW = 44;
        public const int SIG_KNX_ME_S_ECOMODE_ATW = 45;
        public const int SIG_KNX_ME_C_FREEZEMODE_ATW = 46;
        public const int SIG_KNX_ME_S_FREEZEMODE_ATW = 47;
        public const int SIG_KNX_ME_C_FANSPEED_ENUM4 = 48;
        public const int SIG_KNX_ME_S_FANSPEED_ENUM4 = 49;
        public const int SIG_KNX_ME_C_FANSPEED_ENUM3 = 50;
        public const int SIG_KNX_ME_S_FANSPEED_ENUM3 = 51;
        public const int SIG_KNX_ME_C_FANSPEED_ENUM2 = 52;
        public const int SIG_KNX_ME_S_FANSPEED_ENUM2 = 53;
        public const int SIG_KNX_ME_C_FANSPEED_SCALE4 = 54;
        public const int SIG_KNX_ME_S_FANSPEED_SCALE4 = 55;
        public const int SIG_KNX_ME_C_FANSPEED_SCALE3 = 56;
        public const int SIG_KNX_ME_S_FANSPEED_SCALE3 = 57;
        public const int SIG_KNX_ME_C_FANSPEED_SCALE2 = 58;
        public const int SIG_KNX_ME_S_FANSPEED_SCALE2 = 59;
        public const int SIG_KNX_ME_C_FANSPEED_1 = 60;
        public const int SIG_KNX_ME_S_FANSPEED_1 = 61;
        public const int SIG_KNX_ME_C_FANSPEED_2 = 62;
        public const int SIG_KNX_ME_S_FANSPEED_2 = 63;
        public const int SIG_KNX_ME_C_FANSPEED_3 = 64;
        public const int SIG_KNX_ME_S_FANSPEED_3 = 65;
        public const int SIG_KNX_ME_C_FANSPEED_4 = 66;
        public const int SIG_KNX_ME_S_FANSPEED_4 = 67;
        public const int SIG_KNX_ME_C_FANSPEED_AUTO = 68;
        public const int SIG_KNX_ME_S_FANSPEED_AUTO = 69;
        public const int SIG_KNX_ME_C_VANEPOS_ENUM = 70;
        public const int SIG_KNX_ME_S_VANEPOS_ENUM = 71;
        public const int SIG_KNX_ME_C_VANEPOS_SCALE = 72;
        public const int SIG_KNX_ME_S_VANEPOS_SCALE = 73;
        public const int SIG_KNX_ME_C_VANEPOS_AUTO = 74;
        public const int SIG_KNX_ME_S_VANEPOS_AUTO = 75;
        public const int SIG_KNX_ME_C_VANEPOS_HORIZ = 76;
        public const int SIG_KNX_ME_S_VANEPOS_HORIZ = 77;
        public const int SIG_KNX_ME_C_VANEPOS_POS2 = 78;
        public const int SIG_KNX_ME_S_VANEPOS_POS2 = 79;
        public const int SIG_KNX_ME_C_VANEPOS_POS3 = 80;
        public const int SIG_KNX_ME_S_VANEPOS_POS3 = 81;
        public const int SIG_KNX_ME_C_VANEPOS_POS4 = 82;
        public const int SIG_KNX_ME_S_VANEPOS_POS4 = 83;
        public const int SIG_KNX_ME_C_VANEPOS_VERT = 84;
        public const int SIG_KNX_ME_S_VANEPOS_VERT = 85;
        public const int SIG_KNX_ME_C_VANEPOS_SWING = 86;
        public const int SIG_KNX_ME_S_VANEPOS_SWING = 87;
        public const int SIG_KNX_ME_C_SETPOINT_IC = 88;
        public const int SIG_KNX_ME_S_SETPOINT_IC = 89;
        public const int SIG_KNX_ME_C_SETPOINT = 90;
        public const int SIG_KNX_ME_S_SETPOINT = 91;
        public const int SIG_KNX_ME_S_AMBTEMP = 92;
        public const int SIG_KNX_ME_C_AMBTEMP = 93;
        public const int SIG_KNX_ME_C_OPSTATUS_LS = 94;
        public const int SIG_KNX_ME_S_OPSTATUS_LS = 95;
        public const int SIG_KNX_ME_C_ONOFF_DIS = 96;
        public const int SIG_KNX_ME_S_ONOFF_DIS = 97;
        public const int SIG_KNX_ME_C_OPMODE_DIS = 98;
        public const int SIG_KNX_ME_S_OPMODE_DIS = 99;
        public const int SIG_KNX_ME_C_SPOINT_DIS = 100;
        public const int SIG_KNX_ME_S_SPOINT_DIS = 101;
        public const int SIG_KNX_ME_C_FILTER_DIS = 102;
        public const int SIG_KNX_ME_S_FILTER_DIS = 103;
        public const int SIG_KNX_ME_S_OPTIME = 104;
        public const int SIG_KNX_ME_S_GROUPERR = 105;
        public const int SIG_KNX_ME_S_GROUPERRCODE = 106;
        public const int SIG_KNX_ME_C_GROUPERRRST = 107;
        public const int SIG_KNX_ME_S_MODEL = 108;
        public const int SIG_KNX_ME_C_SBACK = 109;
        public const int SIG_KNX_ME_S_SBACK = 110;
        public const int SIG_KNX_ME_C_SPOINT_DUAL_UPPER = 111;
        public const int SIG_KNX_ME_S_SPOINT_DUAL_UPPER = 112;
        public const int SIG_KNX_ME_C_SPOINT_HEAT_ATW = 113;
        public const int SIG_KNX_ME_S_SPOINT_HEAT_ATW = 114;
        public const int SIG_KNX_ME_C_SPOINT_DUAL_LOWER = 115;
        public const int SIG_KNX_ME_S_SPOINT_DUAL_LOWER = 116;
        public const int SIG_KNX_ME_C_SPOINT_ECO = 117;
        public const int SIG_KNX_ME_S_SPOINT_ECO = 118;
        public const int SIG_KNX_ME_C_SPOINT_AUTO = 119;
        public const int SIG_KNX_ME_S_SPOINT_AUTO = 120;
        public const int SIG_KNX_ME_C_SPOINT_HWATER = 121;
        public const int SIG_KNX_ME_S_SPOINT_HWATER = 122;
        public const int SIG_KNX_ME_C_SPOINT_SBACKU = 123;
        public const int SIG_KNX_ME_S_SPOINT_SBACKU = 124;
        public const int SIG_KNX_ME_C_SPOINT_FREEZE = 125;
        public const int SIG_KNX_ME_S_SPOINT_FREEZE = 126;
        public const int SIG_KNX_ME_C_SPOINT_SBACKL = 127;
        public const int SIG_KNX_ME_S_SPOINT_SBACKL = 128;
        public const int SIG_KNX_ME_C_SPOINT_COOLATW = 129;
        public const int SIG_KNX_ME_S_SPOINT_COOLATW = 130;
        public const int SIG_KNX_ME_S_OUTDOOR_TEMP = 131;

        public const int SIG_KNX_ME_S_FILTER = 132;
        public const int SIG_KNX_ME_S_FILTER_RST = 133;
        public const int COUNT_CONTROLLER_SIGNALS = 13;

        /// <summary>
        /// KNX-side model whose KnxObjects list is read position by position alongside
        /// mExternal.MeObjects. Its Enabled flag decides which pairs reach the enabled lists.
        /// </summary>
        public QuameTix.Protocols.KNX.Internal.HVAC.InternalKnx_Hvac mInternal { get; set; }
        /// <summary>
        /// ME-side model that holds MeObjects, the G50 controller list with its groups, and the
        /// controller and group limits set from the license.
        /// </summary>
        public QuameTix.Protocols.ME.ExternalME mExternal { get; set; }        
        SelroTor.V6CommObject _mComm;
        private readonly System.Threading.Mutex enableGroupsMutex;
        /// <summary>
        /// Default group addresses read from a DefaultGA XML node. The list is replaced as a whole
        /// on each parse and written back by GetInternalXMLNode only when it is not empty.
        /// </summary>
        private List<UserGroupAddress> defaultGAList;


        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumKNXColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;

        /// <summary>
        /// Creates both models with the same initializeForm flag, with the HVAC model using
        /// DptSpecificSelection.COMMON. It subscribes to mInternal's events so that grid refreshes,
        /// default-address parsing and auto-enumeration all pass through this class.
        /// </summary>
        public JalvirixProjectKnxMe(Internal_Protocol _internal, External_Protocol _external,bool initializeForm = true) : base(_internal, _external,initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();

            mInternal = new InternalKnx_Hvac(initializeForm, DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            mInternal.ParseDefaultGANode += ParseDefaultGANode;
            mExternal = new ExternalME(initializeForm);            
            defaultGAList = new List<UserGroupAddress>();

            OemCodes.Add(0);
            enableGroupsMutex = new System.Threading.Mutex(); 
        }
        /// <summary>
        /// Forwards the enumeration request to the project's handler and keeps the original sender.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler(sender, e);
        }

        /// <summary>
        /// Discards the previous list and rebuilds it from the children of the XmlNode passed as
        /// sender. Each child needs integer ControllerIdx, GroupIdx and SignalIdx attributes plus a
        /// GA string. A missing attribute or a non-numeric value throws, which leaves the list
        /// holding only the children read before the failure.
        /// </summary>
        private void ParseDefaultGANode(object sender, EventArgs e)
        {
            defaultGAList = new List<UserGroupAddress>();
            foreach(XmlNode x in (XmlNode)sender)
            {
                UserGroupAddress node = default(UserGroupAddress);
                node.controllerIdx = Convert.ToInt32(x.Attributes["ControllerIdx"].Value);
                node.groupIdx = Convert.ToInt32(x.Attributes["GroupIdx"].Value);
                node.signalIdx = Convert.ToInt32(x.Attributes["SignalIdx"].Value);
                node.groupAddress = x.Attributes["GA"].Value;
                defaultGAList.Add(node);
            }
        }
        /// <summary>
        /// Builds the default group address for one signal as a 16-bit value. It returns the
        /// address as text through JalvirixKnx.ConvertKNXAddressToString, honouring
        /// mInternal.UseExtendedAddresses.
        /// </summary>
        private string GetDefaultGAValue(int controllerIdx, int groupIdx, int signalIdx)
        {
            UInt16 ga;
            // The address uses 1-based signal numbers, so signal index 0 becomes 1.
            signalIdx++;
            //Globals
            if (groupIdx == -1)
            {
                // Global signals use the 1-based index directly as the raw address, and controller
                // 1's globals sit 15 higher. For example, signal index 2 gives 3 for controller 0
                // and 18 for controller 1.
                ga = (UInt16)signalIdx;
                if (controllerIdx == 1)
                {                    
                    ga += SIG_KNX_ME_S_HEATMODE_IC;
                }
                
            }
            //Controller 1&2 IC Signals
            else
            {                
                if(controllerIdx == 1)
                {
                    // Controller 1 is shifted to middle value 4. This leaves middle values 0 to 3
                    // for controller 0's four bands of groups and 4 to 7 for controller 1's bands.
                    controllerIdx = 4;
                }

                // Groups are split into bands of 15, using the constants' values 15, 30 and 45 as
                // bounds; every group from 45 upward falls into the last band. Within a band, the
                // main part is the group's 1-based position and the band number is added to the
                // middle. Example: controller 0, group 17, signal index 4 lands in the 15 to 29
                // band, giving 3/1/5.
                if(groupIdx < SIG_KNX_ME_S_HEATMODE_IC)
                    JalvirixKnx.ConvertStringToKNXAddress((groupIdx + 1).ToString() + "/" + (controllerIdx).ToString() + "/" + (signalIdx).ToString(), out ga);
                else if(groupIdx < SIG_KNX_ME_C_AUTOMODE_LS)
                    JalvirixKnx.ConvertStringToKNXAddress((groupIdx + 1 - SIG_KNX_ME_S_HEATMODE_IC).ToString() + "/" + (controllerIdx + 1).ToString() + "/" + (signalIdx).ToString(), out ga);
                else if(groupIdx < SIG_KNX_ME_S_ECOMODE_ATW)
                    JalvirixKnx.ConvertStringToKNXAddress((groupIdx + 1 - SIG_KNX_ME_C_AUTOMODE_LS).ToString() + "/" + (controllerIdx + 2).ToString() + "/" + (signalIdx).ToString(), out ga);
                else
                    JalvirixKnx.ConvertStringToKNXAddress((groupIdx + 1 - SIG_KNX_ME_S_ECOMODE_ATW).ToString() + "/" + (controllerIdx + 3).ToString() + "/" + (signalIdx).ToString(), out ga);
            }
            return JalvirixKnx.ConvertKNXAddressToString(ga, 3, mInternal.UseExtendedAddresses);

        }
        
        public override bool HasS700ProjectAvailable  // Returns true if S700 Project EnableS is allowed
        {
            get
            {
                return true;
            }
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override AppId ApplicationID { get { return AppId.ME_AC_KNX; } }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node, false);

        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node); // ME Properties

        }


        /// <summary>
        /// Serializes mInternal first, then appends a DefaultGA element to the caller's node, not
        /// to the returned internal node. It adds one DefaultGAElement per entry, using the same
        /// attribute names ParseDefaultGANode reads, so the list round-trips; nothing is added for
        /// an empty list.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            //HVAC Control Application
            XmlElement internalNode = mInternal.GetXMLProtocol(node, xDoc);

            if (defaultGAList.Count > 0)
            {
                XmlElement defaultGA = xDoc.CreateElement("DefaultGA");
                foreach(var e in defaultGAList)
                {
                    XmlElement xmlGA = xDoc.CreateElement("DefaultGAElement");
                    xmlGA.SetAttribute("ControllerIdx", e.controllerIdx.ToString());
                    xmlGA.SetAttribute("GroupIdx", e.groupIdx.ToString());
                    xmlGA.SetAttribute("SignalIdx", e.signalIdx.ToString());
                    xmlGA.SetAttribute("GA", e.groupAddress);
                    defaultGA.AppendChild(xmlGA);
                }
                node.AppendChild(defaultGA);
            }
            return internalNode;

        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            ////ME Controller properties, etc..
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
        /// Prepares the runtime object tables in a fixed order: enabled lists, conversions, link
        /// tables, then KNX external IDs, with each step reading what the previous one built. Any
        /// exception is logged and reported through messageError with a false result, and lists
        /// already rebuilt at that point are left as they are.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                // Each call starts from an empty link table and empty enabled lists, so repeated
                // calls do not accumulate entries.
                ProjectLinkTable = new LinkTable();
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledMEObjects = new List<MeObject>();

                // KnxObjects[i] and MeObjects[i] are taken together, so both lists must share
                // length and order, and only the KNX side's Enabled flag is checked. Both copies
                // get the same ExternalID, their position in the enabled lists; if objects 0 and 3
                // are enabled, they get IDs 0 and 1.
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    if (mInternal.KnxObjects[i].Enabled == true)
                    {
                        KnxComObject knxObj = new KnxComObject(mInternal.KnxObjects[i]);
                        knxObj.ExternalID = (short)mInternal.EnabledKnxObjects.Count;
                        mInternal.EnabledKnxObjects.Add(knxObj);

                        MeObject meObj = new MeObject(mExternal.MeObjects[i]);
                        meObj.ExternalID = (short)mExternal.EnabledMEObjects.Count;
                        mExternal.EnabledMEObjects.Add(meObj);
                    }
                }

                // Runs once the enabled lists exist and before the loop below reads each ME
                // object's ConversionID.
                CreateConversionsTable();

                //Change all external objects associated to linktables
                foreach (var cont in mExternal.G50List)
                {
                    foreach(var group in cont.Groups)
                    {
                        // Collects the enabled status objects of this controller and group; those
                        // sharing a SignalIndex are merged below.
                        var meObjInController = mExternal.EnabledMEObjects.Where(x => x.IsStatus == true && x.G50ID == cont.Index && x.GroupID == group.Idx).ToList();
                        var signalIndexList = meObjInController.Select(x => x.SignalIndex).Distinct().ToList();
                        foreach(int signalIndex in signalIndexList)
                        {
                            var grouppedObjects = meObjInController.Where(x => x.SignalIndex == signalIndex && x.IsStatus == true && x.SignalIndex != -1).ToList();
                            // Only a signal read by two or more status objects gets a link table,
                            // and SignalIndex -1 is excluded. A lone object keeps its own
                            // ExternalID and conversion.
                            if (grouppedObjects.Count > 1)
                            {
                                List<int> eIDs = new List<int>();
                                List<int> cIDs = new List<int>();
                                foreach(var eobj in grouppedObjects)
                                {
                                    eIDs.Add(eobj.ExternalID);
                                    cIDs.Add(eobj.ConversionID);
                                }
                               
                                // The collection is built from the members' ExternalIDs and
                                // ConversionIDs, gathered before any member is rewritten. The
                                // returned index becomes the new ExternalID of every member.
                                int linktable = ProjectLinkTable.CreateLinkTableCollection(0, eIDs, cIDs);

                                //Find each object in meObjects and change the conversion and linktable
                                for (int i = 0; i < grouppedObjects.Count; i++)
                                {
                                    if (grouppedObjects[i].SignalIndex == signalIndex)
                                    {
                                        // Members are found again by ConfigID. FindIndex takes the
                                        // first match, and a member that cannot be found is left
                                        // unchanged.
                                        var myIndex = mExternal.EnabledMEObjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);

                                        if (myIndex != -1)
                                        {
                                            MeObject tempME = new MeObject(mExternal.EnabledMEObjects[myIndex]);
                                            tempME.UseLinkTable = true;
                                            tempME.ExternalID = (short)linktable;
                                            // Linked objects take ConversionID 255 because their
                                            // conversion IDs were handed to the link table
                                            // collection above.
                                            tempME.ConversionID = 255;
                                            mExternal.EnabledMEObjects[myIndex] = tempME;
                                        }
                                    }
                                }
                                
                            }
                        }
                    }
                }
                mExternal.UpdateG50CommError();
                
               

                // At this point knxObj.ExternalID still holds the position assigned in the first
                // loop, which finds the paired, possibly link-tabled, ME object. Only afterwards
                // is it overwritten with JalvirixMe.ConstructMEExternalID, so this loop must come
                // after the link tables are applied.
                for (int i = 0; i < mInternal.EnabledKnxObjects.Count; i++)
                {
                    var knxObj = new KnxComObject(mInternal.EnabledKnxObjects[i]);
                    var meObj = new MeObject(mExternal.EnabledMEObjects[knxObj.ExternalID]);
                    knxObj.ExternalID = (short)JalvirixMe.ConstructMEExternalID(meObj);
                    mInternal.EnabledKnxObjects[i] = knxObj;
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
        /// Starts a fresh ActiveConversions list that the internal model and then the external
        /// model add to, sharing mFilters and mOperations; ActiveMappings takes the mRemappings
        /// reference. Exceptions are logged and swallowed, so PreXBLActions carries on and can
        /// still return true after a failure here.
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

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";

            return true;
        }

        /// <summary>
        /// If the internal check fails, the external check is skipped and messageError keeps the
        /// internal message. If it passes, the external check's message replaces it.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            bool internalCheck = mInternal.CheckObjectsAfterXblActions(out messageError);

            if (internalCheck && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            return false;
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {

            return true;
        }

        /// <summary>
        /// MaxObjects is 10000 in every case; only the limits change. License -1 and 100 give 2
        /// controllers with 50 groups, 50 gives 1 with 50, and 15 or any other number gives 1 with
        /// 15. A string that is not an integer gives 2 with 50. mInternal.UpdateProjectLicense runs
        /// after the limits are set, whatever the input.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int license;
            if (Int32.TryParse(appLicense, out license)) {
                switch(license)
                {
                    case -1:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxControllers = 2;
                        mExternal.MaxGroups = 50;
                        break;
                    case 15:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = 15;
                        break;
                    case 50:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = 50;
                        break;
                    case 100:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxControllers = 2;
                        mExternal.MaxGroups = 50;
                        break;
                    default:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = 15;
                        break;
                }
            } 
            else
            {
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;
                mExternal.MaxControllers = 2;
                mExternal.MaxGroups = 50;
            }
            mInternal.UpdateProjectLicense();
        }

        /// <summary>
        /// Returns 100, the numeric value of SIG_KNX_ME_C_SPOINT_DIS.
        /// </summary>
        public override int GetMaxLicense()
        {
            return JalvirixProjectKnxMe.SIG_KNX_ME_C_SPOINT_DIS;
        }

        /// <summary>
        /// Counts the KNX objects whose Enabled flag is set, returning 0 for an empty list.
        /// </summary>
        public override int GetActiveSignals()
        {
            int count = 0;
            foreach(var o in mInternal.KnxObjects)
            {
                if (o.Enabled)
                    count++;
            }
            return count;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Returns display text for a license. Only 15, 50 and 100 have descriptions; -1, any other
        /// number and non-numeric strings all give "-".
        /// </summary>
        static internal string GetLicenseComment(string appLicense)
        {
            int license;
            if (Int32.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    case 15:
                        return "Controller 1: 15 Groups";
                    case 50:
                        return "Controller 1: 50 Groups";
                    case 100:
                        return "Controller 1/2: 50 Groups";
                    default:
                        return "-";
                }
            }
            return "-";

        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            // Passes an empty string as sender, so handlers do not receive mInternal as sender.
            UpdateSignalsGridView("",e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel; any other type throws
            // InvalidCastException here.
            CellModificationModel cellModified = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellModified,e);
        }

        /// <summary>
        /// Column 0 holds the 1-based signal number, so a value of 1 selects MeObjects[0] and
        /// KnxObjects[0].
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged , int rowIndex = -1)
        {
            var signalIdx = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            // Non-status ME objects show only the W flag. Status objects show R and T and blank W,
            // U and RI, with a two-space string marking a hidden flag.
            if (!mExternal.MeObjects[signalIdx].IsStatus) //Internal is always a read property
            {
                //Update visibility of cells
                dataGridViewRow.Cells[mInternal.COL_R].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_W].Value = "W";
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_W].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_U].Value = "  "; //Unbounded in read objects
                dataGridViewRow.Cells[mInternal.COL_RI].Value = "  "; //Read on initialization flag in read objects
                dataGridViewRow.Cells[mInternal.COL_R].Value = "R";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "T";
            }



            if(mInternal.KnxObjects[signalIdx].IsFixed)
            {
                // External columns follow the internal ones in the row, so their cell index is
                // offset by mInternal.ColumnsCount. Fixed objects cannot change their index, group
                // or controller.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_GROUP].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CONTROLLER].ReadOnly = true;
            }
            //Disable internal modification of General properties
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_U].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_T].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RI].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_W].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_R].ReadOnly = true;
            // After every description and flag cell is locked, listening and sending are the only
            // cells set editable here.
            dataGridViewRow.Cells[mInternal.COL_LISTENING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.COL_SENDING].ReadOnly = false;
            
            return dataGridViewRow;
        }
    }
}
