/*
 * Keeps a BACnet signal list and a KNX signal list in step, one object of each per grid row, plus
 * a Modbus-style MBS protocol that is only filled when a configuration is built. Creation,
 * deletion, moves, Excel import and KNX project import all act on mInternal.BacObjects and
 * mExternal.KnxObjects at the same index, and ConfigID ties both to the row number shown in cell
 * 0. A grid row holds the BACnet cells first, then the KNX cells, then the conversion cells, so
 * KNX column numbers are shifted by mInternal.ColumnsCount throughout. Before a configuration is
 * generated, PreXBLActions copies the active signals into the Enabled lists, sorts them by object
 * ID and rewrites ExternalID so each side points at its partner. Change events from the protocol
 * objects and from the configuration forms are forwarded to this class's own events, which the UI
 * listens to.
 */
using ClosedXML.Excel;
using QuameTix.Common;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.External;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using SelroTor;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using static QuameTix.Protocols.BAC.JalvirixBACnet;
using static QuameTix.JalvirixConversion;
using static QuameTix.Protocols.KNX.JalvirixKnx;

namespace QuameTix.Projects
{
    /// <summary>
    /// The protocol choices go to the base constructor. The signal lists are held by the protocol
    /// objects created below, not by this class.
    /// </summary>
    public class JalvirixProjectBacNetKnx_RT : IntesisProject
    {
        /// <summary>
        /// BACnet side. BacObjects[i] and mExternal.KnxObjects[i] describe the same signal, so any
        /// code that adds, removes or reorders one list must do the same to the other.
        /// </summary>
        public InternalBacNet mInternal { get; set; }
        public ExternalKnx mExternal { get; set; }
        /// <summary>
        /// Extra MBS protocol. It is created in the constructor and replaced when an MBS node is
        /// parsed. Its object lists are rebuilt only by PreXBLActionsWithExtra, which leaves
        /// MbsObjects empty and keeps EnabledMbsObjects.
        /// </summary>
        private InternalMbs mExtraMBS;

        public const int MAX_LENGTH_STATETEXT = 24;
        /// <summary>
        /// Passed to ExtractDescriptionFromESF as the length limit for descriptions built from
        /// imported KNX rows.
        /// </summary>
        public const int MAX_LENGTH_STRING = 64;
        public const int MAX_LENGTH_PWD = 20;

        /// <summary>
        /// Set by InitializeInternalComms and handed to the BACnet configuration form.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// When this flag is false, CheckProject stops with a GENERAL error after the BACnet
        /// parameter check.
        /// </summary>
        private bool CheckKNXParams = true;

        /// <summary>
        /// These events re-raise protocol and form events to the UI. UpdateSignalsGridView and
        /// UpdateNeedSave are raised with an empty string as sender.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumKNXColMainHandler;

        /// <summary>
        /// Compared with the connected device's AppId in CheckBACDescriptionRestriction,
        /// CheckLowLimitations and CheckBWCompatibility to decide whether the device runs this
        /// application.
        /// </summary>
        public override AppId ApplicationID => AppId.IBOX_BAC_KNX;

        #region GENERIC functions

        /// <summary>
        /// Creates new instance of JalvirixProjectBacNetKnx_RT with protocols passed as parameters
        /// and the internal/external program automatically configured
        /// </summary>
        /// <param name="_internal">Internal protocol</param>
        /// <param name="_external">External protocol</param>
        /// <param name="initializeForm">Boolean value to initialize front, only FALSE for validations</param>
        public JalvirixProjectBacNetKnx_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The BACnet side reports grid refreshes through two events and single-cell changes
            // through a third. All of them are routed to this class's handlers, so the UI only has
            // to listen here.
            mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;
            mInternal.Platform = PlatformGw.RT;

            // The KNX side is built with a DPT selection set and sends its cell updates to the
            // same handler as BACnet. Its auto-enumeration request goes to
            // AutoEnumKNXColMainHandler.
            mExternal = new ExternalKnx(initializeForm, DptSpecificSelection.INCLUDE_23_10_11_232);
            mExternal.AutoEnumKNXGroupAddress += new EventHandler(AutoEnumKNXGroupAddress);
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;

            // The MBS protocol is created even when no extra protocol is selected, so
            // GetExtraXMLNode, CreateExtraXBLNode and the summary code always have an instance to
            // call. The arguments are passed as they stand.
            mExtraMBS = new InternalMbs(true, initializeForm, 30000, false);

            // CheckBACDescriptionRestriction checks this flag, together with IncludeBACDescription
            // and HasExtendedBACDescription, before it applies the licence limit.
            mInternal.BacDescriptionAllowed = true;

            OemCodes.Add(0);
        }

        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            // Passes the KNX request on with the original sender and arguments.
            AutoEnumKNXColMainHandler(sender, e);
        }

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override PlatformGw Platform
        {
            get
            {
                return PlatformGw.RT;
            }
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// A device whose Platform is "700 Series" is accepted at once. Any other device goes
        /// through the non-licence branch of CheckBACDescriptionRestriction, which accepts null or
        /// disconnected devices and requires a matching AppId otherwise.
        /// </summary>
        private bool IsBacDescriptionAllowed(DiscoveredDevice device)
        {
            if (device != null && device.Platform == "700 Series")
            {
                return true;
            }

            return CheckBACDescriptionRestriction(device, out string message, false);
        }

        /// <summary>
        /// Check if Bacnet Description restriction is supported by the connected device
        /// </summary>
        /// <param name="connectedDevice">Device connected</param>
        /// <param name="message">Error message to be shown</param>
        /// <param name="checkLicence">Flag to check if licence is correct</param>
        /// <returns>True if the connected device supports de restriction, false otherwise</returns>
        internal override bool CheckBACDescriptionRestriction(DiscoveredDevice connectedDevice, out string message, bool checkLicence = false)
        {
            // The method has two modes. With checkLicence set, it only rejects a device whose
            // numeric licence is above 1200, and only when all three description flags are on. For
            // example, "3000" fails with the licence message, while "1200" or text that does not
            // parse passes. Without checkLicence, a connected device passes only if it runs this
            // application. Every other case returns true.
            message = "";
            if (checkLicence && connectedDevice != null)
            {
                if (mInternal.BacDescriptionAllowed && mInternal.IncludeBACDescription && mInternal.HasExtendedBACDescription)
                {
                    bool parseCorrect = int.TryParse(connectedDevice.AppLicense, out int licenseValue);

                    if (!parseCorrect)
                    {
                        return true;
                    }
                    else
                    {
                        if (licenseValue > 1200)
                        {
                            message = QuameTix.Projects.Internal_BAC.Resources.error_bacDescriptionLicence;
                            return false;
                        }
                    }
                }
            }

            if (!checkLicence && connectedDevice != null && connectedDevice.IsConnected)
            {
                // Convert.ToInt32 throws on AppId text that is not numeric. There is no catch
                // here, so the exception reaches the caller.
                AppId idCom = (AppId)Convert.ToInt32(connectedDevice.AppId);

                if (idCom == AppId.IBOX_BAC_KNX)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region PARSE/GENERATE XML

        /// <summary>
        /// Parse internal protocol from XML project NODE
        /// </summary>
        /// <param name="node">XMLNode to parce</param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Parse external protocol from XML project NODE
        /// </summary>
        /// <param name="node">XMLNode to parce</param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Parse extra protocol from XML project NODE
        /// </summary>
        /// <param name="node">XMLNode to parce</param>
        public override void ParseExtraProtocol(XmlNode node)
        {
            // The node must carry a ProtocolType attribute. If it does not, the indexer returns
            // null and the Value access throws.
            string intProtocol = node.Attributes["ProtocolType"].Value.ToString();

            switch (intProtocol)
            {
                case "MBS":
                    // A new instance with its form initialised replaces the current one before
                    // parsing, so no values from an earlier project remain. "ASCII" is accepted
                    // and ignored, and any other type leaves mExtraMBS as it was.
                    mExtraMBS = new InternalMbs(true, true, 30000, false);
                    mExtraMBS.ParseProtocolXML(node);
                    break;
                case "ASCII":
                    break;
            }
        }

        /// <summary>
        /// Generate XML node with Internal protocol information
        /// </summary>
        /// <param name="node">Node to update</param>
        /// <param name="xDoc">XmlDocument to update</param>
        /// <returns>Updated node</returns>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The node is passed to the protocol by value. The caller gets the protocol's result
            // through the return value, not through the ref parameter.
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Generate XML node with External protocol information
        /// </summary>
        /// <param name="node">Node to update</param>
        /// <param name="xDoc">XmlDocument to update</param>
        /// <returns>Updated node</returns>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Generate XML node with Extra protocol information
        /// </summary>
        /// <param name="node">Node to update</param>
        /// <param name="xDoc">XmlDocument to update</param>
        /// <returns>Updated node</returns>
        public override XmlElement GetExtraXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The MBS node is serialised even when InternalExtraProtocol is not MBS. It then holds
            // the defaults set in the constructor.
            return mExtraMBS.GetXMLProtocol(node, xDoc);
        }

        #endregion

        #region EPIT/EPBA

        /// <summary>
        /// Create the epit file from V4
        /// </summary>
        /// <param name="iniFile">The ini file to be read</param>
        /// <param name="signalsFile">The signals to be read</param>
        /// <param name="externalName">The external name</param>
        /// <param name="error">The error value</param>
        /// <returns>Returns false if there is some error</returns>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            // Starts from OK, so the caller can read error on success as well as on failure.
            error = ProjectErrorV4.OK;

            try
            {
                // DevName, Device, Port and EnableBBMD come from the BACNET section of the ini
                // file. AutoBacName comes from the section named after the external protocol. A
                // flag is on when its text contains "1" anywhere.
                mInternal.DeviceName = iniFile.IniReadValue("BACNET", "DevName");
                mInternal.Media = true;
                mInternal.AutoBacName = iniFile.IniReadValue(externalName, "AutoBacName").Contains("1");
                // The V4 ini file does not supply these settings here, so fixed defaults are
                // written in their place.
                mInternal.Password = "admin";
                // Convert.ToInt32 and Convert.ToUInt16 throw on missing or non-numeric text. The
                // catch below turns that into PARSE_INT_PROTOCOL. Settings assigned before the
                // failing line stay set.
                mInternal.DeviceInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Device"));
                mInternal.UdpPort = Convert.ToUInt16(iniFile.IniReadValue("BACNET", "Port"));
                mInternal.IsForeignDevice = false;
                mInternal.BbmdIP = "1.1.1.1";
                mInternal.RegistrationTTL = 300;
                mInternal.IsBBMD = iniFile.IniReadValue("BACNET", "EnableBBMD").Contains("1");
                mInternal.MaxMasters = 127;
                mInternal.MaxInfoFrames = 1;
                mInternal.MacAddress = 1;
                mInternal.Baudrate = 0;

                // Objects are parsed after the device parameters. If this call throws, the BACnet
                // object list may be partly filled when false is returned.
                mInternal.ParseBACObjectsFromV4(signalsFile, externalName);
            }
            catch (Exception ex)
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                SessionLog.WriteError("Error parsing int protocol", ex);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Create the ext protocol from V4
        /// </summary>
        /// <param name="iniFile">The ini file to be read</param>
        /// <param name="signalsFile">The signals to be read</param>
        /// <param name="externalName">The external name</param>
        /// <param name="error">The error value</param>
        /// <returns>Returns false if there is some error</returns>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName,
            out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            // This class does not produce V4 conversions, so the list is always null on return.
            conversions = null;
            error = ProjectErrorV4.OK;

            try
            {
                // The physical address is read from PhyAdd in the KNX section. The three keys get
                // fixed values.
                mExternal.PhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(iniFile.IniReadValue("KNX", "PhyAdd"));
                mExternal.Key1 = "0001";
                mExternal.Key2 = "0002";
                mExternal.Key3 = "0003";

                // The KNX objects come from the same signals file as the BACnet objects, which
                // keeps both lists the same length and order.
                mExternal.ParseKNXObjectsFromBACV4(signalsFile);
            }
            catch (Exception ex)
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                SessionLog.WriteError("Error on parse ext protocol", ex);

                return false;
            }

            return true;
        }

        #endregion

        #region EPBS

        /// <summary>
        /// Create new XblNode for bacnet internal protocol
        /// </summary>
        /// <param name="internalNode"> Node to be update</param>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            // Failure and its message come straight from the BACnet protocol object.
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Create new XblNode for KNX external protocol
        /// </summary>
        /// <param name="externalNode">Node to be update</param>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Create new XblNode for Extra MBS protocol
        /// </summary>
        /// <param name="extraNode">Node to be update</param>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // The MBS side is an internal protocol object, so its node is built with
            // CreateInternalXBLNode.
            return mExtraMBS.CreateInternalXBLNode(out extraNode, out messageError);
        }

        /// <summary>
        /// An extra protocol tab is always offered for this gateway. Whether the MBS path is used
        /// depends on InternalExtraProtocol in PreXBLActions.
        /// </summary>
        public override bool ExtraProtocolEnabled()
        {
            return true;
        }

        #endregion

        #region PREXBL, POSTXBL AND CHECKPROJECT

        /// <summary>
        /// Prepare signals to be sent to gateway 
        /// Enabled signals, Order from lower to higher, link tables, link mbs and merge knx, etc
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            // Each call rebuilds the Enabled lists from the full lists, so calling it again does
            // not add entries twice.
            messageError = "";
            try
            {
                // With MBS selected, link tables are needed and the separate routine builds
                // everything. Otherwise BACnet and KNX objects are paired directly through
                // ExternalID.
                if (InternalExtraProtocol == InternalExtra_Protocol.MBS)
                {
                    PreXBLActionsWithExtra();
                }
                else
                {
                    // New lists replace whatever CheckLicense or an earlier build left behind.
                    mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                    mExternal.EnabledKnxObjects = new List<KnxComObject>();

                    // Only the BACnet Active flag is tested here. Each active object is copied
                    // with ExternalID set to its position among the enabled ones, and the KNX
                    // object at the same full-list index is appended. For example, active rows 0,
                    // 2 and 5 get ExternalID 0, 1 and 2, and EnabledKnxObjects holds
                    // KnxObjects[0], [2] and [5].
                    for (int i = 0; i < mInternal.BacObjects.Count; i++)
                    {
                        if (mInternal.BacObjects[i].Active)
                        {
                            BACNetSrvObject itm = new BACNetSrvObject(mInternal.BacObjects[i])
                            {
                                ExternalID = (short)mInternal.EnabledBacObjects.Count
                            };

                            mInternal.EnabledBacObjects.Add(itm);
                            mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
                        }
                    }

                    // After sorting by ObjectID, each BACnet entry still finds its KNX partner
                    // through ExternalID. FillBacOnbjectAuxTable then builds BacObjectIdTable from
                    // the sorted list.
                    mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
                    mInternal.FillBacOnbjectAuxTable();

                    // This loop reverses the link. The KNX entry that a table slot points at gets
                    // ExternalID set to that slot, so KNX leads back to the BACnet table position.
                    // Entries with ExternalID -1 have no KNX partner and are skipped.
                    for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                    {
                        int idx = mInternal.BacObjectIdTable[i].ExternalID;
                        if (idx != -1)
                        {
                            // A new object built from the old one replaces the list entry, instead
                            // of the field being set on the existing entry.
                            KnxComObject itm = new KnxComObject(mExternal.EnabledKnxObjects[idx])
                            {
                                ExternalID = (short)i
                            };
                            mExternal.EnabledKnxObjects[idx] = itm;
                        }
                    }

                    // Reset before the alarm and fault tables are built, so the numbering starts
                    // from zero on every build.
                    mInternal.ProcIdGenerator = 0;
                    mInternal.CreateAlarmFaultTables();
                    // Conversions are created after the ExternalID rewiring and before the states
                    // table. The method logs its own errors, so a failure there does not stop this
                    // sequence.
                    CreateConversionsTable();
                    mInternal.CreateStatesTable();
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported with one general message. The Enabled lists
                // may be left half built.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// This path does the same enabling as PreXBLActions and also creates one MBS object per
        /// enabled signal. It then joins the three protocols through ProjectLinkTable instead of
        /// through direct ExternalIDs.
        /// </summary>
        internal void PreXBLActionsWithExtra()
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledKnxObjects = new List<KnxComObject>();
            mExtraMBS.MbsObjects = new List<MbsObject>();
            mExtraMBS.EnabledMbsObjects = new List<MbsObject>();
            // A new LinkTable replaces the previous one, so links from an earlier build do not
            // remain.
            ProjectLinkTable = new LinkTable();

            // The counter goes up by one for each enabled signal, or by two when FormatExtra is 1.
            // For three enabled signals that gives 0, 1, 2 or 0, 2, 4, and each value is passed as
            // the second argument to CreateMBSObjectExtra.
            int idxBacnetEnabled = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active)
                {
                    BACNetSrvObject itmBacnetEnabled = new BACNetSrvObject(mInternal.BacObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledBacObjects.Count
                    };
                    mInternal.EnabledBacObjects.Add(itmBacnetEnabled);
                    mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
                    mExtraMBS.EnabledMbsObjects.Add(mExtraMBS.CreateMBSObjectExtra(mInternal.BacObjects[i], idxBacnetEnabled));
                    if (mExtraMBS.FormatExtra == 1)
                    {
                        idxBacnetEnabled++;
                    }
                    idxBacnetEnabled++;
                }
            }

            // Conversions have to exist before the next loop, which copies each BACnet
            // ConversionID into the MBS object at the same enabled position.
            CreateConversionsTable();

            //Set Conversions to MBS equal to BACNet
            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                // One MBS object was added for every BACnet object above, so index i matches in
                // both lists here.
                MbsObject itm = new MbsObject(mExtraMBS.EnabledMbsObjects[i])
                {
                    ConversionID = mInternal.EnabledBacObjects[i].ConversionID
                };
                mExtraMBS.EnabledMbsObjects[i] = itm;
            }

            // Link tables are built while all three Enabled lists are still in enabled order,
            // before any of them is sorted, because CreateLinkTables reads each object's
            // ExternalID as it stands.
            CreateLinkTables();

            mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
            mInternal.FillBacOnbjectAuxTable();

            for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
            {
                // For each table slot with a KNX partner, the BacToKnx link item for that
                // ExternalID gives the KNX list position. That KNX object's ExternalID, which is
                // now a link table index, is passed to UpdateLinkTable with slot i. The same is
                // then done through the BacToMbs item for the MBS object.
                int idx = mInternal.BacObjectIdTable[i].ExternalID;
                if (idx != -1)
                {
                    int knxLink = mExternal.EnabledKnxObjects[ProjectLinkTable.GetLinkItem(idx, ProjectLinkTableType.BacToKnx).IdxExternal].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(knxLink, i);
                    int mbsLink = mExtraMBS.EnabledMbsObjects[ProjectLinkTable.GetLinkItem(idx, ProjectLinkTableType.BacToMbs).IdxExternal].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(mbsLink, i);
                }
            }

            // OrderBy is a stable sort, so the second sort leaves the list ordered by Address with
            // equal addresses kept in Bit order. For example, entries (Address 3, Bit 1), (3, 0)
            // and (1, 5) end up as (1, 5), (3, 0), (3, 1).
            mExtraMBS.EnabledMbsObjects = mExtraMBS.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
            mExtraMBS.EnabledMbsObjects = mExtraMBS.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

            mInternal.CreateAlarmFaultTables();
            mInternal.CreateStatesTable();
            // Only EnabledMbsObjects is kept after the build.
            mExtraMBS.MbsObjects.Clear();
        }

        /// <summary>
        /// Link objects with another in a table to be able to positioned untill third objects
        /// </summary>
        private void CreateLinkTables()
        {
            // Clearing first means rows are numbered from the start of the table on every call.
            ProjectLinkTable.ClearTable();

            //Create and initialize a link table to be able to establish relationships between protocol objects
            int knxIndex;
            // Each object is given two link items. Only the index returned by the first call is
            // kept, and it replaces the object's ExternalID, so after this method ExternalID holds
            // a link table index and no longer a list position.
            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                BACNetSrvObject item = new BACNetSrvObject(mInternal.EnabledBacObjects[i])
                {
                    UseLinkTables = true
                };
                knxIndex = ProjectLinkTable.CreateNewLinkItem(ProjectLinkTableType.BacToKnx, item.ExternalID, item.ConversionID, false);
                // 255 is passed as the conversion ID for this item and for the MBS item further
                // down, in place of the object's own ConversionID.
                ProjectLinkTable.CreateNewLinkItem(ProjectLinkTableType.BacToMbs, item.ExternalID, 255, true);
                //Assigne to Bacnet item ExternalID the index of the table with the link
                item.ExternalID = (short)knxIndex;
                mInternal.EnabledBacObjects[i] = item;
            }

            for (int i = 0; i < mExternal.EnabledKnxObjects.Count; i++)
            {
                KnxComObject item = new KnxComObject(mExternal.EnabledKnxObjects[i])
                {
                    UseLinkTables = true
                };
                knxIndex = (short)ProjectLinkTable.CreateNewLinkItem(ProjectLinkTableType.KNXToBac, item.ExternalID, item.ConversionID, false);
                ProjectLinkTable.CreateNewLinkItem(ProjectLinkTableType.BacToMbs, item.ExternalID, item.ConversionID, true);
                //Assigne to KNX item ExternalID the index of the table with the link
                item.ExternalID = (short)knxIndex;
                mExternal.EnabledKnxObjects[i] = item;
            }

            // MBS objects are linked last. Their ExternalID values, set by CreateMBSObjectExtra,
            // are read before being replaced.
            for (int i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                MbsObject item = new MbsObject(mExtraMBS.EnabledMbsObjects[i])
                {
                    UseLinkTables = true
                };
                knxIndex = (short)ProjectLinkTable.CreateNewLinkItem(ProjectLinkTableType.MbsToBac, item.ExternalID, 255, false);
                ProjectLinkTable.CreateNewLinkItem(ProjectLinkTableType.BacToKnx, item.ExternalID, item.ConversionID, true);
                //Assigne to MbsObject item ExternalID the index of the table with the link
                item.ExternalID = (short)knxIndex;
                mExtraMBS.EnabledMbsObjects[i] = item;
            }
        }

        /// <summary>
        /// Create cobnversion objects and maps from bacnet and knx objects 
        /// and assigns a conversion index to the objects
        /// </summary>
        private void CreateConversionsTable()
        {
            // Both protocols add to one shared ActiveConversions list with the project's filters
            // and operations, BACnet first and KNX second. An exception is only logged, and
            // callers continue with the lists as far as they were built.
            try
            {
                // New lists are created so conversions from an earlier build are not carried over.
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();

                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Keeps only the multistate tables that some enabled object refers to, in their original
        /// order, and renumbers LutIndex to match. For example, with four tables where enabled
        /// objects use LutIndex 1 and 3, EnabledMultiStateValues holds tables 1 and 3, and those
        /// objects get LutIndex 0 and 1.
        /// </summary>
        private void CreateStatesTable()
        {
            var usedTables = new List<int>();
            mInternal.EnabledMultiStateValues = new List<MultiStatesConfigObject>();

            for (int i = 0; i < mInternal.MultiStateValues.Count; i++)
            {
                for (int j = 0; j < mInternal.EnabledBacObjects.Count; j++)
                {
                    // The inner loop stops at the first user of the table, so each table index
                    // goes into usedTables at most once.
                    if (mInternal.EnabledBacObjects[j].LutIndex == i)
                    {
                        usedTables.Add(i);

                        break;
                    }
                }
            }

            foreach (int t in usedTables)
            {
                mInternal.EnabledMultiStateValues.Add(mInternal.MultiStateValues[t]);
            }

            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                // Objects with LutIndex -1, or with an index no enabled object uses, are not in
                // usedTables and are left unchanged.
                if (usedTables.Contains(mInternal.EnabledBacObjects[i].LutIndex))
                {
                    BACNetSrvObject altObj = new BACNetSrvObject(mInternal.EnabledBacObjects[i])
                    {
                        LutIndex = usedTables.IndexOf(mInternal.EnabledBacObjects[i].LutIndex)
                    };

                    mInternal.EnabledBacObjects[i] = altObj;
                }
            }
        }

        /// <summary>
        /// Reorder bacnet list after XBL actions
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            // Returns BacObjects to ConfigID order, which the grid uses. KnxObjects is not
            // reordered here.
            messageError = "";
            try
            {
                //Order by CFG ID
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_postXBLActions;
                return false;
            }
        }

        /// <summary>
        /// Aplication CheckProject method after the onesxml is readed and updated
        /// jsut to be sure that he is ok
        /// </summary>
        /// <param name="messageError"> UI error message if problems are found</param>
        /// <returns></returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The && stops at the first failure, so messageError holds the BACnet message when
            // BACnet fails. When both checks run, the KNX call sets the final message.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) &&
                mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void UpdateSignals(object sender, EventArgs e)//Method to handle event
        {
            // Handlers must be attached to UpdateSignalsGridView before protocol events fire,
            // because the event is raised here without a null check.
            UpdateSignalsGridView(string.Empty, e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // Only a CellModificationModel sender is accepted. Any other sender makes the cast
            // throw.
            CellModificationModel cell = (CellModificationModel)sender;
            UpdateThisSignalGridView(cell, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)//Method to handle event
        {
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Check if the datagridview row is correct in database variables
        /// </summary>
        /// <param name="dataGridViewRow">Row to be checked</param>
        /// <param name="indexChanged">Index of cell wich has been modified</param>
        /// <param name="rowIndex">Index of row changed, -1 if is a new row</param>
        /// <returns>DataGridView with corrected values</returns>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Cell 0 holds the 1-based configuration ID, so subtracting 1 gives the list index.
            // The type is parsed from the grid cell, which may hold a value not saved yet, and is
            // set on a copy so the stored object stays unchanged.
            int bacObjAux = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            BACNetSrvObject auxBacnetObj = new BACNetSrvObject(mInternal.BacObjects[bacObjAux])
            {
                TypeIndex = ParseBacType(dataGridViewRow.Cells[mInternal.COL_BACTYPE].Value.ToString())
            };

            // The BACnet read/write mode of that type sets the KNX flag cells R, T, W, U and RI.
            // Their column numbers are shifted by the BACnet column count. The last argument is
            // true only when the BACnet type column was the one edited.
            JalvirixKnx.UpdateFlagsValueFromRWObject(dataGridViewRow, auxBacnetObj.GetRwMode(),
                mExternal.COL_R + mInternal.ColumnsCount, mExternal.COL_T + mInternal.ColumnsCount, mExternal.COL_W + mInternal.ColumnsCount,
                mExternal.COL_U + mInternal.ColumnsCount, mExternal.COL_RI + mInternal.ColumnsCount, (indexChanged == mInternal.COL_BACTYPE));

            // With automatic naming the name is generated, so the name cell is locked for editing.
            // Otherwise it is unlocked.
            if (mInternal.AutoBacName)
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = false;
            }

            return dataGridViewRow;
        }

        /// <summary>
        /// Get and update de mode Read-Write of the KNX signal
        /// </summary>
        /// <param name="dataGridViewRow">Row to be checked</param>
        public override void GetRwSignalMode(DataGridViewRow dataGridViewRow)
        {
            // Uses the same index and type derivation as CheckThisRowSpecific, then passes the
            // resulting read/write mode to the KNX side.
            int bacObjAux = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            BACNetSrvObject auxBacnetObj = new BACNetSrvObject(mInternal.BacObjects[bacObjAux])
            {
                TypeIndex = ParseBacType(dataGridViewRow.Cells[mInternal.COL_BACTYPE].Value.ToString())
            };

            mExternal.SetRwProject(auxBacnetObj.GetRwMode());
        }

        #endregion

        #region PROTOCOL SIGNALLING - DataGridViewRow

        /// <summary>
        //Populate the signals GridView with values
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Each row is built in grid column order: BACnet cells, then KNX cells, then the two
            // conversion cells. Any exception discards the whole result, returns null rows and
            // returns false.
            var Result = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    PopulateExtraParameters(ref row, i);

                    foreach (var item in row.Cells)
                    {
                        // When cell 1 is true, every cell of the row gets a white background.
                        // Otherwise the cells keep the style the protocols gave them.
                        if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            ((DataGridViewCell)item).Style.BackColor = System.Drawing.Color.White;
                        }
                    }
                    Result.Add(row);
                    // Visual styling is applied after the row has been added to the result.
                    ApplyRowVisualization(row, i);
                }

            }
            catch (Exception ex)
            {
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);
                rows = null;
                return false;
            }

            rows = Result;
            errorMessage = "";
            return true;
        }

        public override List<DataGridViewRow> PopulateSummaryGridView()
        {
            var Result = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    mExtraMBS.PopulateExtraRow(ref row, i);

                    // A row is kept only when its cell count equals the sum of the three
                    // protocols' column counts. A row that does not match is left out without any
                    // message.
                    if (row.Cells.Count == mInternal.ColumnsCount + mExternal.ColumnsCount + mExtraMBS.ColumnsCount)
                    {
                        foreach (var cell in row.Cells)
                        {
                            if (Convert.ToBoolean(row.Cells[1].Value))
                            {
                                ((DataGridViewCell)cell).Style.BackColor = System.Drawing.Color.White;
                            }
                        }
                        Result.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.message_errorDataGrid, ex);

                // The first open form is the dialog owner. After an error the method returns an
                // empty list instead of partial rows.
                MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_errorDataGrid + ex.Message, "",
                                   MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                Result.Clear();
            }

            return Result;
        }

        /// <summary>
        /// Adds two cells: a text cell with the encoded conversions and a button cell showing the
        /// enabled text or "-". The button handler later writes its result into the text cell.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell cellConversion = new DataGridViewTextBoxCell();
            cellConversion.Value = "";
            DataGridViewTextButtonCell cellLaunchConversion = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) =>
                {
                    // The button control sits two levels inside the DataGridView. The row is found
                    // from the first selected cell, and i is taken again from that row's cell 0,
                    // so the dialog acts on the row clicked even if rows have moved since the cell
                    // was created.
                    Control ctrl = (Control)o;
                    var currentCell = ((DataGridView)ctrl.Parent.Parent).SelectedCells[0];
                    i = Convert.ToInt32(currentCell.OwningRow.Cells[0].Value) - 1;
                    // The conversions text cell is the column just left of the button.
                    DataGridViewCell cellToUpdate = ((DataGridView)ctrl.Parent.Parent).Rows[currentCell.RowIndex].Cells[currentCell.ColumnIndex - 1];

                    ConversionObject confObj = new ConversionObject(mInternal.BacObjects[i]);
                    ConversionObject extObj = new ConversionObject(mExternal.KnxObjects[i]);

                    using (frmSelectConversion frmConversion = new frmSelectConversion(mFilters, mOperations, confObj, extObj,
                        Internal_Protocol.BACNET, External_Protocol.KNX, mInternal.MapTables, mInternal.BacObjects[i].MapIndex,
                        mInternal.BacObjects[i].ObjectIsMultistate()))
                    {
                        frmConversion.StartPosition = FormStartPosition.CenterParent;
                        frmConversion.ShowDialog();

                        // Nothing changes if the dialog was closed without saving. When saved,
                        // both objects get the chosen conversions, and only the BACnet object gets
                        // the map index.
                        if (frmConversion.SaveResults)
                        {
                            mInternal.BacObjects[i] = ReplaceConversions(mInternal.BacObjects[i], frmConversion.InternalObject,
                                frmConversion.MAPIndex);
                            mExternal.KnxObjects[i] = ReplaceConversions(mExternal.KnxObjects[i], frmConversion.ExternalObject);

                            // The summary text is shown when either side has filters or
                            // operations. It is also shown when a multistate BACnet object has a
                            // map index other than -1 and 255. Otherwise the text cell is emptied
                            // and the button shows "-".
                            if (frmConversion.InternalObject.FilterIDs.Count != 0 || frmConversion.InternalObject.OperationIDs.Count != 0 ||
                                frmConversion.ExternalObject.FilterIDs.Count != 0 || frmConversion.ExternalObject.OperationIDs.Count != 0 ||
                                (frmConversion.MAPIndex != -1 && frmConversion.MAPIndex != 255 && (mInternal.BacObjects[i].ObjectIsMultistate())))
                            {
                                cellToUpdate.Value = CreateStringFromConversions(frmConversion.InternalObject.FilterIDs, frmConversion.InternalObject.OperationIDs,
                                    frmConversion.ExternalObject.FilterIDs, frmConversion.ExternalObject.OperationIDs, frmConversion.MAPIndex);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                cellToUpdate.Value = "";
                                e.Text = "-";
                            }

                            UpdateNeedSave(string.Empty, e);
                        }
                    }

                    // Marked as handled even when the dialog was cancelled.
                    e.Handled = true;
                }
            };

            // When the row is first built, any MapIndex other than -1 counts as configured, along
            // with filters or operations on either side.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0 || mInternal.BacObjects[i].OperationIDs.Count != 0 ||
                mExternal.KnxObjects[i].FilterIDs.Count != 0 || mExternal.KnxObjects[i].OperationIDs.Count != 0 ||
                mInternal.BacObjects[i].MapIndex != -1)
            {
                cellConversion.Value = CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs,
                    mExternal.KnxObjects[i].FilterIDs, mExternal.KnxObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);
                cellLaunchConversion.Value = Properties.Resources.text_enabled;
            }
            else
            {
                cellLaunchConversion.Value = "-";
            }

            row.Cells.Add(cellConversion);
            row.Cells.Add(cellLaunchConversion);
        }

        /// <summary>
        /// Update objects BACNetSrvObject and KnxComObject from a DataGridViewRow
        /// </summary>
        /// <param name="oldDataRow">New value of the DataGridRow</param>
        /// <param name="rowIndex">index of the object in the list</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // The edited row is split by column range. The first GetInternalCols().Count cells go
            // to BACnet and the next GetExternalCols().Count cells go to KNX. Both use the index
            // from cell 0, and rowIndex is not used.
            DataGridViewRow newDataRow = new DataGridViewRow();

            int cfgIdx = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                // The value is assigned after Clone so the new cell holds the row's current value.
                newCell.Value = oldDataRow.Cells[i].Value;
                newDataRow.Cells.Add(newCell);
            }

            mInternal.SaveThisRow(newDataRow, cfgIdx);
            newDataRow = new DataGridViewRow();

            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCell.Value = oldDataRow.Cells[i].Value;
                newDataRow.Cells.Add(newCell);
            }

            mExternal.SaveThisRow(newDataRow, cfgIdx);

            // Conversions are saved last, from the cells after the two protocol ranges.
            SaveConversionsFromRow(oldDataRow, cfgIdx);
        }

        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            // The conversion text sits in the second-to-last cell, because the button cell is
            // last. The same string is parsed five times, and the two flags choose the BACnet or
            // KNX part and filters or operations.
            mInternal.BacObjects[indexCfg].OperationIDs = ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.BacObjects[indexCfg].FilterIDs = ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.BacObjects[indexCfg].MapIndex = ConvertStringToMapIndex(oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.KnxObjects[indexCfg].OperationIDs = ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.KnxObjects[indexCfg].FilterIDs = ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// Creates a new row object and a new associated signal
        /// </summary>
        /// <param name="indexRow">Index of the row to insert after. -1 by default</param>
        /// <returns></returns>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow row;

            // Without a position, or with an empty list, the new pair is appended with ConfigID
            // equal to the current count. It has default BI and switch DPT settings, and its row
            // is filled here.
            if (indexRow == -1 || mInternal.BacObjects.Count == 0)
            {
                mInternal.CreateBacNetObject("", BacnetType.BI, false, -1, LUTFormats.BITMASK, -1, -1,
                    mInternal.BacObjects.Count, mInternal.BacObjects.Count, false, false, -1, -1, false, "", -1, false, -1);
                mExternal.CreateKNXObject(mExternal.KnxObjects.Count, mExternal.KnxObjects.Count, "1.001: switch", "", true, false, false, true, false, true, 3, 0, 0, null);

                row = new DataGridViewRow();
                mInternal.PopulateRow(ref row, mExternal.KnxObjects.Count - 1);
                mExternal.PopulateRow(ref row, mInternal.BacObjects.Count - 1);
                PopulateExtraParameters(ref row, mInternal.BacObjects.Count - 1);
            }
            else
            {
                // ConfigIDs after indexRow are moved up first. The new objects take the ConfigID
                // of row indexRow plus one, and the ConfigID sort puts them right after it. For
                // example, if row 2 has ConfigID 2, the new pair gets 3.
                mInternal.IncrementIdxConfig(indexRow);
                mExternal.IncrementIdxConfig(indexRow);

                int index = mInternal.BacObjects[indexRow].ConfigID + 1;
                mInternal.CreateBacNetObject("", BacnetType.BI, false, -1, LUTFormats.BITMASK, -1, -1,
                    index, index, false, false, -1, -1, false, "", -1, false, -1);
                mExternal.CreateKNXObject(index, index, "1.001: switch", "", true, false, false, true, false, true, 3, 0, 0, null);
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.KnxObjects = mExternal.KnxObjects.OrderBy(o => o.ConfigID).ToList();

                // In this branch the returned row has no cells.
                row = new DataGridViewRow();
            }
            return row;
        }

        public override void CreateRows(int count, int indexRow = -1)
        {
            // Only acts when a position is given. With -1, no rows are created.
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);

                // ConfigIDs run on from the anchor row. For example, if row 5 has ConfigID 5 and
                // count is 3, the new pairs get 6, 7 and 8, and sorting places them right after
                // it.
                int index = mInternal.BacObjects[indexRow].ConfigID + 1;
                for (int i = index; i < index + count; i++)
                {
                    mInternal.CreateBacNetObject("", BacnetType.BI, false, -1, LUTFormats.BITMASK, -1, -1,
                        i, i, false, false, -1, -1, false, "", -1, false, -1);
                    mExternal.CreateKNXObject(i, i, "1.001: switch", "", true, false, false, true, false, true, 3, 0, 0, null);

                }

                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.KnxObjects = mExternal.KnxObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Remove item from signals lists
        /// </summary>
        /// <param name="index">index of the sugnal to be removed</param>
        public override void DeleteObject(int index)
        {
            // The same index is removed from both lists so they stay paired, and then both
            // renumber their ConfigIDs. The index must be valid in both lists.
            mInternal.BacObjects.RemoveAt(index);
            mExternal.KnxObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Up/down the signal put in parameter
        /// </summary>
        /// <param name="index"> index of the row to be moved</param>
        /// <param name="move">up or down</param>
        /// <returns></returns>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            // Always moves by a single position and reports 1.
            MoveRowByOne(index, move);

            return 1;
        }

        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }

        #endregion

        #region AUXILIAR FUNCTIONS

        /// <summary>
        /// Check project is ok and all is correct
        /// </summary>
        /// <param name="firstError">Gives the index of the first error in the datagridview</param>
        /// <param name="isDHCP">Is the Gateway ip DHCP?</param>
        /// <param name="error">If there is any error return it here</param>
        /// <returns>True if the project is correct, otherwise return a string with th error messsage</returns>
        public override bool CheckProject(ref int firstError, bool isDHCP,
            out ErrorCheckProject error, out string errorMessage,
            out bool showWarning, out string warningMessage)
        {
            // Checks run in this order: minimum enabled signals, BACnet parameters, the KNX flag,
            // licence limits, then per-signal checks. The first failure decides error and returns.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }

            if (!CheckKNXParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }

            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // CheckObjects only writes firstError when it finds a problem, so the caller must pass
            // -1 for a clean project to return NO_ERROR. ViewMBSSummary does so.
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

        /// <summary>
        /// Builds temporary Enabled lists so the protocols can count what will be sent. Here a
        /// signal counts only when the BACnet object is Active and the KNX object is Enabled. On
        /// success the lists are emptied again.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {

            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledKnxObjects = new List<KnxComObject>();

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.KnxObjects[i].Enabled)
                {
                    mInternal.EnabledBacObjects.Add(
                       new BACNetSrvObject(mInternal.BacObjects[i])
                       {
                           ExternalID = (short)mInternal.EnabledBacObjects.Count
                       });

                    mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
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

            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledKnxObjects.Clear();

            errorMessage = "";
            return true;
        }

        private void MountGroupAddressesObject()
        {
            // Gathers each distinct group address from the sending and listening addresses of the
            // enabled KNX objects. The first object seen for an address is kept, and the result is
            // sorted by address value.
            List<GroupAddress> gpList = new List<GroupAddress>();

            foreach (var knxObject in mExternal.EnabledKnxObjects)
            {
                if (!gpList.Exists(x => x.Address == knxObject.SendingGA.Address))
                {
                    gpList.Add(knxObject.SendingGA);
                }

                foreach (var ga in knxObject.ListeningGAList)
                {
                    if (!gpList.Exists(x => x.Address == ga.Address))
                    {
                        gpList.Add(ga);
                    }
                }
            }

            mExternal.GroupAddresses = gpList.OrderBy(o => o.Address).ToList();
        }

        private void MountAssociationsObject()
        {
            // CreateAssociation looks addresses up in mExternal.GroupAddresses, so that list must
            // already be filled.
            mExternal.Associations = new List<Association>();

            for (int i = 0; i < mExternal.EnabledKnxObjects.Count; i++)
            {
                CreateAssociation((short)i, mExternal.EnabledKnxObjects[i].SendingGA.Address);

                foreach (var ga in mExternal.EnabledKnxObjects[i].ListeningGAList)
                {
                    CreateAssociation((short)i, ga.Address);
                }
            }
        }

        private void CreateAssociation(short configID, ushort address)
        {
            short groupAddressIndex = 0;

            // FindIndex returns -1 for an address that is not in the list, which gives
            // AddressIndex 0 below.
            groupAddressIndex = (short)mExternal.GroupAddresses.FindIndex(x => x.Address == address);

            Association asc = new Association();
            // Both indexes are stored 1-based. For example, the group address at list position 4
            // used by enabled object 0 becomes AddressIndex 5 and GroupObjectIndex 1.
            asc.AddressIndex = (short)(groupAddressIndex + 1);
            asc.GroupObjectIndex = (short)(configID + 1);

            // An address that is both the sending one and in the listening list would give the
            // same pair twice, so a pair already present is skipped.
            if (!mExternal.Associations.Exists(x => x.AddressIndex == asc.AddressIndex && x.GroupObjectIndex == asc.GroupObjectIndex))
            {
                mExternal.Associations.Add(asc);
            }
        }

        #endregion

        #region SIGNALS

        /// <summary>
        /// Gets next flag value 
        /// </summary>
        /// <param name="value">Actual flags string</param>
        /// <param name="columnIndex">Index of the flag to generate next</param>
        /// <returns></returns>
        public override string GetButtonValue(object value, int columnIndex)
        {
            // The default value is two spaces. Only columns after the first KNX column are passed
            // to the KNX side, with the column number made relative to the KNX columns.
            string aux = "  ";
            string stringValue = (string)value;

            if (columnIndex > mInternal.ColumnsCount)
            {
                aux = mExternal.GetNextFlagValue(stringValue, columnIndex - mInternal.ColumnsCount);
            }

            return aux;
        }

        /// <summary>
        /// Return the write value of a gateway signal 
        /// </summary>
        /// <param name="index"> Gets the value depending on the index position</param>
        /// <returns>Write value</returns>
        public override bool CheckWriteEnabledInternal(int index)
        {
            // The index is passed straight to the BACnet side.
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        #endregion

        #region SIGNALS TAB SPECIFIC CONTROLS

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Shows the BACnet instance auto-enumeration button and sets the auto-name checkbox
            // from the current setting. Every call attaches the handlers to the control again.
            stuControl.b_autoEnumBacInstance.Visible = true;
            stuControl.AutoBacNameEnabledChanged += new EventHandler(UpdateAutoBacName);
            stuControl.AutoEnumBacInstance += new EventHandler(AutoEnumBacInstance);
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;

            //Specific auto enum from external
            stuControl.AutoEnumKNX += new EventHandler<MyEventArgs>(AutoEnumKNX);

            return stuControl;
        }

        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            // Automatic names are regenerated after every row change.
            changeMessage = "";
            //If auto bac name enabled then update names
            if (mInternal.AutoBacName)
            {
                mInternal.UpdateBacName(true);
            }
            // Trend logs are checked first. Schedules are checked only when trend logs were not
            // changed, so the message reports the first configuration that was adjusted to the
            // edited objects.
            if (mInternal.TrendLogs.Count > 0 && mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
            {
                changeMessage = QuameTix.Protocols.BAC.Internal.Resources.message_trendLogsModified;
                return true;
            }
            else if (mInternal.Schedules.Count > 0 && mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
            {
                changeMessage = QuameTix.Protocols.BAC.Internal.Resources.message_schedulesModified;
                return true;
            }
            return false;
        }

        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            // Sender must be the auto-name checkbox. Its state both stores the setting and tells
            // UpdateBacName which way to update names. The project is marked as needing a save in
            // both cases.
            CheckBox auxCB = (CheckBox)sender;
            mInternal.AutoBacName = auxCB.Checked;

            if (auxCB.Checked)
            {
                mInternal.UpdateBacName(true);
            }
            else
            {
                mInternal.UpdateBacName(false);
            }

            UpdateNeedSave(sender, e);
        }

        public void AutoEnumBacInstance(object sender, EventArgs e)
        {
            // Sender carries the start instance and the step for numbering the BACnet instances.
            AutoEnumStruct autoEnum = (AutoEnumStruct)sender;

            mInternal.AutoEnumBACInstance(autoEnum.StartIndex, autoEnum.Increment);

            UpdateNeedSave(sender, e);
        }

        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            KnxAutoEnumStruct autoEnum = (KnxAutoEnumStruct)sender;
            // The first event argument holds the grid cells the user selected. The BACnet column
            // count lets the KNX side tell which of them are its own columns.
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];

            // When the KNX side reports that nothing was applied, the project is not marked as
            // changed.
            if (!mExternal.AutoEnumGroupAddresses(autoEnum.StartAddress, autoEnum.Increment, autoEnum.Level, cells, mInternal.ColumnsCount))
            {
                return;
            }

            UpdateNeedSave(sender, e);
        }

        #endregion

        #region SIGNALS INFO

        public override int GetActiveSignals()
        {
            // Counts a signal only when both the BACnet and the KNX object are enabled, the same
            // rule CheckLicense uses.
            int activeSignals = 0;

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.KnxObjects[i].Enabled)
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

        public override int GetMaxSignalsDisconnected()
        {
            // Matches the largest licence tier handled in UpdateProjectLicense.
            return 3000;
        }

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the configuration IDs of the two rows in cell 0 and in the first KNX column,
            // at index ColumnsCount. Both ID cells of a row stay equal. For example, rows showing
            // 4 and 5 end up showing 5 and 4.
            int currentId = Convert.ToInt32(dataGridViewRow.Cells[0].Value);

            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = currentId.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = currentId.ToString();
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Positions 2 and 3 of the XBL data hold the BACnet and KNX nodes. A wrong type or
                // a short list throws, which is logged and returns false.
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
                mExternal.UpdateKNXParametersFromXBL((XblNode)xblInfo[3]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }

            return true;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var columns = new List<DataGridViewColumn>();

            // Conversion columns are added only when the project has conversions enabled.
            if (ConversionsEnabled())
            {
                columns.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return columns;
        }

        public override List<DataGridViewColumn> GetExtraColumnHeaders()
        {
            return mExtraMBS.GetExtraCols();
        }

        public override List<int> GetListVisibleCols()
        {
            var visibleCols = new List<int>();
            int offset = 0;

            // The offsets follow the row layout: BACnet columns from 0, then KNX columns after
            // ColumnsCount. Extra columns are not added to this list.
            mInternal.GetVisibleColumns(visibleCols, offset);
            offset += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, offset);

            return visibleCols;
        }

        public override void UpdateConversionIndexes()
        {
            // Both sides get the same filter and operation lists, so their conversion indexes
            // refer to the same collection.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #endregion

        #region CONFIGURATION FORM

        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }
        public override void InitializeInternalComms(V6CommObject commObject, Control frmInternal)
        {
            // The control must be the BACnet form. Any other type makes the cast throw before the
            // comm object is stored.
            frmInternalBacnet frmBacnet = (frmInternalBacnet)frmInternal;
            _mComm = commObject;
            frmBacnet.InitializeComms(_mComm);
        }
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalKnx frmKNX = (frmExternalKnx)_form;

            // Shows the stored physical address in text form, along with the extended-address
            // setting.
            frmKNX.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mExternal.PhysicalAddress);
            frmKNX.cb_useExtAddresses.Checked = mExternal.UseExtendedAddresses;
        }

        public override void LoadExtraConfigOptions(Control _formInternal)
        {
            frmInternalMBS frmMBSInt = (frmInternalMBS)_formInternal;
            mExtraMBS.LoadFormOptions(frmMBSInt);
        }

        public override string GetExtraTabName()
        {
            return "MBS";
        }

        public override Form LoadInternalForm()
        {
            // Connects every BACnet form button to its handler in this class. The form is set up
            // as an embedded child that fills its container instead of a separate window.
            frmInternalBacnet formInternal = (frmInternalBacnet)GetInternalForm();

            formInternal.UpdateInfo += UpdateInfoInternal;
            formInternal.ManageMultistateValues += ManageMultistateValues;
            formInternal.ManageBinaryValues += ManageBinaryValues;
            formInternal.ManageNotificationClass += ManageNotificationClass;
            formInternal.ManageCalendars += ManageCalendars;
            formInternal.ManageSchedulers += ManageSchedulers;
            formInternal.ManageTrendLogs += ManageTrendLogs;
            formInternal.ManageBacDescription += ManageBacDescription;
            formInternal.ShowObjectsInfo += ShowObjectsInfo;
            formInternal.ManageMstpTimeouts += ManageMstpTimeouts;

            // Turns on the description and MS/TP timeout options in the form.
            formInternal.SetBacNetDescription(true);
            formInternal.SetMstpTiemouts(true);

            //Set form config options
            formInternal.TopLevel = false;
            formInternal.AutoScroll = true;
            formInternal.Dock = DockStyle.Fill;

            return formInternal;
        }

        public override Form LoadExternalForm()
        {
            frmExternalKnx formExternal = (frmExternalKnx)GetExternalForm();

            formExternal.UpdateInfo += UpdateInfoExternal;

            //Set form config options
            formExternal.TopLevel = false;
            formExternal.AutoScroll = true;
            formExternal.Dock = DockStyle.Fill;

            return formExternal;
        }

        public override Form LoadExtraMBSForm()
        {
            frmInternalMBS formMBS = (frmInternalMBS)GetExtraForm();

            formMBS.UpdateInfo += UpdateInfoExtraMBS;
            formMBS.ViewSummary += ViewMBSSummary;

            formMBS.TopLevel = false;
            formMBS.AutoScroll = true;
            formMBS.Dock = DockStyle.Fill;
            // The form receives the current FormatExtra, so its format selection starts from the
            // stored value.
            formMBS.ApplyExtraOptions(1, mExtraMBS.FormatExtra);

            return formMBS;
        }

        private Form GetExtraForm()
        {
            return mExtraMBS.GetMyForm();
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            // The KNX side decides whether anything changed and reports it through the ref flag.
            // Only then is the save event raised.
            bool isNeedSave = false;
            mExternal.UpdateInfoExternal(sender, e, ref isNeedSave);
            if (isNeedSave)
            {
                UpdateNeedSave(sender, e);
            }
        }

        private void UpdateInfoExtraMBS(object sender, EventArgs e)
        {
            // The control's Name selects the setting to store. In most cases the old and new
            // values are compared first, so the project is only marked as changed by a real
            // change. An unknown name changes nothing.
            Control control = (Control)sender;
            bool isNeedSave = false;

            switch (control.Name)
            {
                case "cb_byteOrder":
                    ComboBox cb_Byteorder = (ComboBox)control;
                    if (mExtraMBS.ByteOrder != (short)cb_Byteorder.SelectedIndex)
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.ByteOrder = (short)cb_Byteorder.SelectedIndex;
                    break;
                case "cb_media":
                    ComboBox cb_media = (ComboBox)control;
                    if (mExtraMBS.Media != (short)cb_media.SelectedIndex)
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.Media = (short)cb_media.SelectedIndex;
                    break;
                case "cb_conType":
                    ComboBox cb_conType = (ComboBox)control;
                    if (mExtraMBS.ConnectionType != (short)cb_conType.SelectedIndex)
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.ConnectionType = (short)cb_conType.SelectedIndex;
                    break;
                case "cb_baudrate":
                    ComboBox cb_baudRate = (ComboBox)control;
                    // Baud rate, data bits and stop bits are read from the combo text.
                    // Convert.ToInt32 throws on non-numeric text.
                    if (mExtraMBS.BaudRate != Convert.ToInt32(cb_baudRate.Text))
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.BaudRate = Convert.ToInt32(cb_baudRate.Text);

                    break;
                case "cb_dataBits":
                    ComboBox cb_dataBits = (ComboBox)control;
                    if (mExtraMBS.DataBits != Convert.ToInt32(cb_dataBits.Text))
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.DataBits = Convert.ToInt32(cb_dataBits.Text);
                    break;
                case "cb_parity":
                    ComboBox cb_partity = (ComboBox)control;
                    if (mExtraMBS.Parity != cb_partity.SelectedIndex)
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.Parity = cb_partity.SelectedIndex;
                    break;
                case "cb_stopBits":
                    ComboBox cb_stopBits = (ComboBox)control;
                    if (mExtraMBS.StopBits != Convert.ToInt32(cb_stopBits.Text))
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.StopBits = Convert.ToInt32(cb_stopBits.Text);
                    break;
                case "cb_dataType":
                    ComboBox cb_dataType = (ComboBox)control;

                    // Each preset writes data bits, stop bits and parity together. For example,
                    // index 1 gives 8, 1 and parity 2. The save flag is set even when the values
                    // did not change, and any index above 3 changes nothing but still sets the
                    // flag.
                    if (cb_dataType.SelectedIndex == 0)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 0;
                    }
                    else if (cb_dataType.SelectedIndex == 1)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 2;
                    }
                    else if (cb_dataType.SelectedIndex == 2)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 1;
                    }
                    else if (cb_dataType.SelectedIndex == 3)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 2;
                        mExtraMBS.Parity = 0;
                    }
                    isNeedSave = true;
                    break;
                case "nb_slaveNumber":
                    NumericUpDown nb_slaveNumber = (NumericUpDown)control;
                    // The comparison is made against the decimal control value, and the value is
                    // stored truncated to int.
                    if (mExtraMBS.SlaveNumber != nb_slaveNumber.Value)
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.SlaveNumber = (int)nb_slaveNumber.Value;
                    break;
                case "nb_tcpPort":
                    NumericUpDown nb_tcpPort = (NumericUpDown)control;
                    if (mExtraMBS.TcpPort != nb_tcpPort.Value)
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.TcpPort = (int)nb_tcpPort.Value;
                    break;
                case "nb_keepAlive":
                    NumericUpDown nb_keepAlive = (NumericUpDown)control;
                    if (mExtraMBS.KeepAlive != nb_keepAlive.Value)
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.KeepAlive = (int)nb_keepAlive.Value;
                    break;
                case "rb_updateCOV":
                    // The radio button is taken from sender, which is the same object as control.
                    RadioButton rb_updateCOV = (RadioButton)sender;
                    if (mExtraMBS.IsUpdateCOV != rb_updateCOV.Checked)
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.IsUpdateCOV = rb_updateCOV.Checked;
                    break;
                case "cb_analogFormat":
                    ComboBox cb_analogFormat = (ComboBox)control;
                    if (mExtraMBS.FormatExtra != cb_analogFormat.SelectedIndex)
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.FormatExtra = cb_analogFormat.SelectedIndex;
                    break;
                case "cb_baseRegister":
                    ComboBox cb_baseRegister = (ComboBox)control;
                    // The register base enum is compared and stored as the combo's selected index.
                    if ((int)mExtraMBS.RegisterBase != cb_baseRegister.SelectedIndex)
                    {
                        isNeedSave = true;
                    }
                    mExtraMBS.RegisterBase = (ModbusBase)cb_baseRegister.SelectedIndex;
                    break;
            }

            if (isNeedSave)
            {
                UpdateNeedSave(sender, e);
            }
        }

        private void ViewMBSSummary(object sender, EventArgs e)
        {
            // firstError must start at -1 for CheckProject to report success. On failure, the
            // message shows firstError plus one, which is the 1-based ID from cell 0.
            int firstError = -1;
            if (!CheckProject(ref firstError, false, out ErrorCheckProject eError, out string message,
                out bool showWarning, out string warningMessage))
            {
                MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + message + ". " +
                    Properties.Resources.message_CheckObject + " " + (firstError + 1).ToString(), "",
                                       MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Rebuilds the Enabled lists, including the MBS objects, before the summary dialog
            // opens. A failure is only logged and the dialog is still shown.
            if (!PreXBLActions(out message))
            {
                SessionLog.WriteError(message, 0);
            }

            using (frmExtraSummary formSummary = new frmExtraSummary(this))
            {
                formSummary.StartPosition = FormStartPosition.CenterParent;
                formSummary.ShowDialog();
            }
        }

        #endregion

        #region INTERNAL FORM TAB

        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool isNeedSave = false;
            // The BACnet side can both mark the project as changed and ask for a grid refresh.
            // Each request raises its own event.
            bool updateSignalsGrid = false;

            mInternal.UpdateInfoInternal(sender, e, ref isNeedSave, ref updateSignalsGrid);

            if (isNeedSave)
            {
                UpdateNeedSave(sender, e);
            }

            if (updateSignalsGrid)
            {
                UpdateSignalsGridView(string.Empty, e);
            }
        }
        private void ManageMultistateValues(object sender, EventArgs e)
        {
            // These handlers ignore their arguments and open the matching editor on the BACnet
            // side.
            mInternal.ManageMultistateValues();
        }

        private void ManageBinaryValues(object sender, EventArgs e)
        {
            mInternal.ManageBinaryValues();
        }

        private void ManageNotificationClass(object sender, EventArgs e)
        {
            mInternal.ManageNotificationClass();
        }

        private void ManageCalendars(object sender, EventArgs e)
        {
            mInternal.ManageCalendars();
        }

        private void ManageSchedulers(object sender, EventArgs e)
        {
            mInternal.ManageSchedules();
        }

        private void ManageTrendLogs(object sender, EventArgs e)
        {
            mInternal.ManageTrendLogs();
        }

        private void ManageBacDescription(object sender, EventArgs e)
        {
            mInternal.ManageBacDescription();
        }

        private void ManageMstpTimeouts(object sender, EventArgs e)
        {
            mInternal.ManageMstpTimeouts();
        }

        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            // Shows a modal dialog built from the BACnet protocol object, centred on its parent.
            using (frmObjectsInfo formInfo = new frmObjectsInfo(mInternal))
            {
                formInfo.StartPosition = FormStartPosition.CenterParent;
                formInfo.ShowDialog();
            }
        }

        private void UpdateLUTIdx(object sender, EventArgs e)
        {
            // Sender's text is the index of the deleted multistate table. Objects using it lose
            // their table, and objects using a higher table move down by one. For example, when
            // table 2 is deleted, LutIndex 2 becomes -1, 3 becomes 2, and 1 stays 1.
            int Idx = Convert.ToInt32(sender.ToString());

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].LutIndex >= Idx)
                {
                    BACNetSrvObject altObj = new BACNetSrvObject(mInternal.BacObjects[i]);

                    if (altObj.LutIndex == Idx)
                    {
                        altObj.LutIndex = -1;
                    }
                    else if (altObj.LutIndex != -1)
                    {
                        altObj.LutIndex--;
                    }

                    mInternal.BacObjects[i] = altObj;
                }
            }
        }
        #endregion

        #region AUXILIAR FUNCTIONS

        private string CheckObjects(ref int firstError)
        {
            // Only active BACnet objects are checked. The KNX objects are chosen by looking up
            // BacObjects at their ConfigID, which assumes ConfigID equals list position. The loop
            // below pairs subListBac[i] with sublistKnx[i], so both filtered lists must keep the
            // same order.
            List<BACNetSrvObject> subListBac = mInternal.BacObjects.Where(x => x.Active == true).ToList();

            var sublistKnx = mExternal.KnxObjects.Where(x => mInternal.BacObjects[x.ConfigID].Active == true).ToList();

            // Skip(1) returns every repeat after the first occurrence of a name. With auto names,
            // a repeated name is an error only if name and prefix repeat together.
            var duplicateBacName = subListBac.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));

            if (duplicateBacName.Any())
            {
                if (mInternal.AutoBacName)
                {
                    // With automatic naming, objects with the same name are only an error when
                    // their prefix also matches. For example, "Temp" with prefix "A" and "Temp"
                    // with prefix "B" pass.
                    var duplicatePrefix = subListBac.GroupBy(s => new { s.Name, s.Prefix }).SelectMany(grp => grp.Skip(1));

                    if (duplicatePrefix.Any())
                    {
                        firstError = duplicatePrefix.ElementAt(0).ConfigID;
                        return Projects.Internal_BAC.Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    firstError = duplicateBacName.ElementAt(0).ConfigID;
                    return Projects.Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }

            // For each repeated object ID, the second object with that ID is reported, and the
            // first such group sets firstError.
            duplicateBacName = subListBac.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));

            if (duplicateBacName.Any())
            {
                firstError = duplicateBacName.ElementAt(0).ConfigID;
                return Projects.Internal_BAC.Resources.warning_duplicatedObjectId;
            }

            try
            {
                for (int i = 0; i < subListBac.Count; i++)
                {
                    // Each protocol check returns "0" on success and an error message otherwise.
                    string commandError = mInternal.CheckProjectObjects(subListBac[i], ref firstError);

                    if (commandError != "0")
                    {
                        return commandError;
                    }

                    commandError = mExternal.CheckProjectObjects(sublistKnx[i], ref firstError);

                    if (commandError != "0")
                    {
                        return commandError;
                    }

                    // A BACnet output may not use the KNX write or update flags, and a BACnet
                    // input may not use the transmit or read flags. The first signal that breaks
                    // this rule is reported.
                    if (subListBac[i].ObjectIsOutput())
                    {
                        if (sublistKnx[i].W || sublistKnx[i].U)
                        {
                            firstError = subListBac[i].ConfigID;
                            return Projects.Internal_BAC.Resources.warning_bac_WU_knx;
                        }
                    }

                    if (subListBac[i].ObjectIsInput())
                    {
                        if (sublistKnx[i].T || sublistKnx[i].R)
                        {
                            firstError = subListBac[i].ConfigID;
                            return Projects.Internal_BAC.Resources.warning_bac_RT_knx;
                        }
                    }
                }
                return "0";
            }
            catch (Exception ex)
            {
                // Any exception, such as the two filtered lists having different lengths, is
                // reported with one general message. firstError keeps whatever was set before.
                SessionLog.WriteError(ex);
                return Projects.Internal_BAC.Resources.warning_generateObjectsColl;
            }
        }

        /// <summary>
        /// Parse a line with a change of value from the gw
        /// </summary>
        /// <parm name="line"></param>
        /// <param name="id"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // This strips up to two line-ending characters, for example "\r\n". After the
                // first character is removed, the check repeats. When the check passes again, it
                // removes one more character.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // After trimming, a line starting with "0" is a BACnet value and any other line is
                // a KNX value. The protocols fill id, value and optParam.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // On a parse error, both outputs are -1 so the caller can tell the line was
                // rejected.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Create the value updated command
        /// </summary>
        /// <param name="value">New value</param>
        /// <param name="columnIndex">Column that is updated, internal or external</param>
        /// <param name="cfgId">Config id of object to update</param>
        /// <returns></returns>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string result = "";
            try
            {
                // Column 2 selects the BACnet side. Every other column builds a KNX line.
                if (columnIndex == 2)
                {
                    result = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    // A KNX error message is shown to the user, but a line is still returned if
                    // one was built. An empty result is returned without the prefix.
                    result = JalvirixKnx.CreateSignalViewerLineNoPrefix(mExternal.KnxObjects[cfgId], rowIndex, value, out string mesError);
                    if (mesError != "")
                    {
                        MetroMessageBox.Show(Application.OpenForms[0], mesError, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    if (result == "")
                    {
                        return "";
                    }
                    else
                    {
                        result = "1KX:" + result;
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return "";
            }
        }

        /// <summary>
        /// Create the ask value command
        /// </summary>
        /// <param name="columnIndex">Used to use internal or external protocol object</param>
        /// <param name="objConfigID">Ta object that you want to update</param>
        /// <returns>Return the command to build</returns>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {

            try
            {
                string result;
                // The same column rule as CreateUpdateValueLine applies: column 2 for BACnet, any
                // other for KNX.
                if (columnIndex == 2)
                {
                    result = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    result = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return result;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return "";
            }
        }

        /// <summary>
        /// Create the ask value commands
        /// </summary>
        /// <param name="objConfigID">Ta object that you want to update</param>
        /// <returns>Return the command to build</returns>
        public override string[] CreateAskValueLines(int objConfigID)
        {

            try
            {
                // Entry 0 is the BACnet request and entry 1 the KNX request. If either one throws,
                // both entries come back empty.
                return new string[2] {mInternal.CreateInternalAskValueLine(objConfigID) , mExternal.CreateExternalAskValueLine(objConfigID)};
            }
            catch (Exception e)
            {
                string[] result = new string[2] { "" , ""};
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return result;
            }
        }


        #endregion

        #region EXCEL
        #region IMPORT FROM EXCEL

        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Both lists are cleared together so that the import fills them as a matched pair.
            mInternal.BacObjects.Clear();
            mExternal.KnxObjects.Clear();
            return AddObjectsFromExcel(excelRows, out firstError);
        }

        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // firstError follows the row being imported, so after a failure it names the failing
            // row. After success it holds the last index, or -1 for an empty list. Rows imported
            // before a failure stay in the lists.
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i;
                    // BACnet cells start at column 0 and KNX cells at the BACnet column count.
                    // Each new object takes the current list count as its configuration index.
                    mInternal.ImportObjectFromExcelRow(excelRows[i], 0,
                            mInternal.BacObjects.Count);

                    mExternal.ImportObjectFromExcelRow(excelRows[i], mInternal.ColumnsCount,
                        mExternal.KnxObjects.Count);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error PopulateProjectFromDataGridView", ex);
                return false;
            }
            UpdateSignalsGridView(string.Empty, new EventArgs());
            return true;
        }
        /// <summary>
        /// The row is split into BACnet and KNX parts the same way as in UpdateObjectsFromRowInfo.
        /// The copied cells are made editable before the protocol checks run.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            DataGridViewRow tempDataRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell newCell = (DataGridViewCell)row.Cells[i].Clone();
                newCell.Value = row.Cells[i].Value;
                tempDataRow.Cells.Add(newCell);
                newCell.ReadOnly = false;
            }
            int indexChanged = 0;
            RowValidation resultInternal = mInternal.CheckThisExcelRow(tempDataRow, out errorMessage, out indexChanged);

            // A BACnet ERROR ends the check. Otherwise the larger of the BACnet and KNX results is
            // used, and the conversion result is returned when it is larger than the KNX result.
            // In that case errorMessage keeps the BACnet text.
            if (resultInternal != RowValidation.ERROR)
            {
                tempDataRow = new DataGridViewRow();

                for (int i = mInternal.GetInternalCols().Count;
                    i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell newCell = (DataGridViewCell)row.Cells[i].Clone();
                    newCell.Value = row.Cells[i].Value;
                    tempDataRow.Cells.Add(newCell);
                    newCell.ReadOnly = false;
                }
                RowValidation resultExternal = mExternal.CheckThisExcelRow(tempDataRow, out string errorMessageExternal, out int indexChangedEx);

                if (resultExternal > resultInternal)
                {
                    errorMessage = errorMessageExternal;
                    return resultExternal;
                }

                RowValidation resultConv = CheckConversionRowIntegrity(row, mInternal.MapTables);

                if (resultConv > resultExternal)
                {
                    return resultConv;
                }
            }

            return resultInternal;
        }

        #endregion

        #region IMPORT FROM KNX XML

        public override void PopulateProjectFromKNXDataGridView(DataGridView dgv, int replaceMode, bool descGP, bool descGS, bool descGA, bool descObjName, string separator, bool isESF)
        {
            // Snapshots of both lists are taken first, so a failure part way through can put both
            // lists back.
            mInternal.BacObjectsForRestore = new List<BACNetSrvObject>();
            mInternal.BacObjectsForRestore = mInternal.BacObjects.ToList();

            mExternal.KnxObjectsForRestore = new List<KnxComObject>();
            mExternal.KnxObjectsForRestore = mExternal.KnxObjects.ToList();

            int lastIndexScanned = -1;

            try
            {
                // Mode 0 appends the ticked rows, mode 1 replaces both lists with them, and mode 2
                // updates signals that share a group address. Any other mode imports nothing but
                // still refreshes the grid.
                if (replaceMode == 0)
                {
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            lastIndexScanned = i;
                            // The KNX side builds the description from the chosen name parts and
                            // separator, limited to MAX_LENGTH_STRING, and the BACnet object is
                            // created with it.
                            mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.BacObjects.Count, isESF,
                                mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, MAX_LENGTH_STRING));
                            mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                        }
                    }
                }
                else if(replaceMode == 1)
                {
                    mInternal.BacObjects.Clear();
                    mExternal.KnxObjects.Clear();

                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            lastIndexScanned = i;
                            mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.BacObjects.Count, isESF,
                                mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, MAX_LENGTH_STRING));
                            mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                        }
                    }
                }
                else if(replaceMode == 2)
                {
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            lastIndexScanned = i;
                            List<int> gaIndex;
                            if (isESF)
                            {
                                // The group address is in column 4 for ESF rows and column 5
                                // otherwise. Every existing signal with that address is
                                // overwritten, and an address with no match is appended as a new
                                // signal.
                                gaIndex = mExternal.CheckIfGAExist(dgv.Rows[i].Cells[4].Value.ToString());
                            }
                            else
                            {
                                gaIndex = mExternal.CheckIfGAExist(dgv.Rows[i].Cells[5].Value.ToString());
                            }

                            if (gaIndex.Count == 0)
                            {
                                mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.BacObjects.Count, isESF,
                                    mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, MAX_LENGTH_STRING));
                                mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                            }
                            else
                            {
                                foreach(var item in gaIndex)
                                {
                                    mInternal.ReplaceObjectFromESFRow(dgv.Rows[i], item, isESF);
                                    mExternal.ReplaceObjectFromESFRow(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, item, isESF);
                                }
                            }
                        }
                    }
                }

                UpdateSignalsGridView(string.Empty, new EventArgs());

                mInternal.BacObjectsForRestore.Clear();
                mExternal.KnxObjectsForRestore.Clear();
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error PopulateProjectFromKNXDataGridView", ex);
                // The message names the 0-based index of the last ticked row reached. If no row
                // was reached, a general message is shown.
                if (lastIndexScanned == -1)
                {
                    MetroMessageBox.Show(Application.OpenForms[0],
                    Properties.Resources.message_unableUpdate,
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MetroMessageBox.Show(Application.OpenForms[0],
                        Properties.Resources.message_unableUpdateIndex + lastIndexScanned,
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // Both lists are put back from the snapshots, which undoes any partial import
                // before the snapshots are emptied.
                mInternal.BacObjects = mInternal.BacObjectsForRestore.ToList();
                mExternal.KnxObjects = mExternal.KnxObjectsForRestore.ToList();
                mInternal.BacObjectsForRestore.Clear();
                mExternal.KnxObjectsForRestore.Clear();
            }
        }

        #endregion

        #region DIRECT UPLOAD FROM XBL

        public override bool UploadXMLValuesFromXBL(System.Xml.XmlDocument projectFile, System.Collections.Generic.List<XblElement> xblInfo, System.Xml.XmlDocument xDoc)
        {
            try
            {
                // The project file is read by position: child 1 holds the protocol nodes, with
                // BACnet at index 3 and KNX at 4, matched with XBL elements 2 and 3. Any other
                // layout throws and returns false.
                mInternal.UpdateXMLNodeFromXBL(projectFile.ChildNodes[1].ChildNodes[3], (XblNode)xblInfo[2], xDoc);
                mExternal.UpdateXMLNodeFromXBL(projectFile.ChildNodes[1].ChildNodes[4], (XblNode)xblInfo[3]);
            }
            catch (Exception exception)
            {
                SessionLog.WriteError("UploadXMLValuesFromXBL", exception);
                return false;
            }
            return true;
        }

        #endregion

        #region LICENSE TYPE FUNCTIONALITY

        public override void UpdateProjectLicense(string appLicense)
        {
            // Text that does not parse is treated as 3000. Each tier sets the same object and
            // group address limit on both sides, with twice as many associations. For example,
            // "600" gives 600 objects and 1200 associations, "abc" gives 3000, and an unknown
            // number such as 500 falls back to 100.
            bool result = int.TryParse(appLicense, out int numLicense);

            if (!result)
            {
                numLicense = 3000;
            }

            switch (numLicense)
            {
                case 100:
                    mInternal.MaxObjects = 100;
                    mExternal.MaxObjects = 100;
                    mExternal.MaxGAddress = 100;
                    mExternal.MaxAssociations = 200;
                    break;
                case 250:
                    mInternal.MaxObjects = 250;
                    mExternal.MaxObjects = 250;
                    mExternal.MaxGAddress = 250;
                    mExternal.MaxAssociations = 500;
                    break;
                case 600:
                    mInternal.MaxObjects = 600;
                    mExternal.MaxObjects = 600;
                    mExternal.MaxGAddress = 600;
                    mExternal.MaxAssociations = 1200;
                    break;
                case 1200:
                    mInternal.MaxObjects = 1200;
                    mExternal.MaxObjects = 1200;
                    mExternal.MaxGAddress = 1200;
                    mExternal.MaxAssociations = 2400;
                    break;
                case -1:
                case 3000:
                    mInternal.MaxObjects = 3000;
                    mExternal.MaxObjects = 3000;
                    mExternal.MaxGAddress = 3000;
                    mExternal.MaxAssociations = 6000;
                    break;
                default:
                    mInternal.MaxObjects = 100;
                    mExternal.MaxObjects = 100;
                    mExternal.MaxGAddress = 100;
                    mExternal.MaxAssociations = 200;
                    break;
            }
        }

        public override int GetMaxLicense()
        {
            return 3000;
        }

        internal static string GetLicenseComment(string license)
        {
            // Describes the same tiers as UpdateProjectLicense. Convert.ToInt32 throws on
            // non-numeric text, and numbers outside the tiers give "-".
            switch (Convert.ToInt32(license))
            {
                case 100:
                    return "Max GA=100 / Max Associations=200";
                case 250:
                    return "Max GA=250 / Max Associations=500";
                case 600:
                    return "Max GA=600 / Max Associations=1200";
                case 1200:
                    return "Max GA=1200 / Max Associations=2400";
                case 3000:
                    return "Max GA=3000 / Max Associations=6000";
                default:
                    return "-";
            }
        }

        #endregion
        #endregion

        #region CHANGE OF VALUE

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            // Columns after the BACnet and KNX ranges allow multi-edit by default.
            bool result = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                result = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                result = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            }

            return result;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // The last argument is true only for analog objects that are not virtual.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, true,
                (!mInternal.BacObjects[rowIndex].IsVirtual && JalvirixBACnet.ObjectIsAnalog(mInternal.BacObjects[rowIndex]))))
            {
                return false;
            }

            // Conversion columns are only checked when the column number is greater than the
            // BACnet and KNX column counts added together.
            if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count &&
                !CheckConversionMultiAllowed(firstRowIndex, rowIndex))
            {
                return false;
            }

            return true;
        }

        bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            // Multi-edit of conversions is allowed only when both protocols allow it for the pair
            // of rows.
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        #endregion

        #region ETS EXPORT AND CONVERT TO BAC BACK - DELETE

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // The BACnet side gets the new address and DHCP flag. The method reports true in every
            // case.
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        #endregion

        #region (DEPRECATED) TESTER

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                // Only devices running this application are compared with the minimum version.
                // Other applications pass, and a version or name that cannot be parsed is logged
                // and also passes.
                Version auxVersion = new Version(connectedDevice.AppVersion);
                AppId auxVal = JalvirixLicense.GetCompIdFromAppName(connectedDevice.AppName);

                if (auxVal == AppId.IBOX_BAC_KNX)
                {
                    if (auxVersion < new Version("1.0.5.0"))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true;
            }
        }

        #endregion

        #region COLUMN TOOLTIP VALIDATION

        /// <summary>
        /// This method checks if the value inserted into one cell is correct
        /// </summary>
        /// <param name="colIndex">Index of the column of the cell to check</param>
        /// <param name="rowIndex">Index of the row of the cell to check</param>
        /// <param name="formattedValue">Value inserted i the cell</param>
        /// <returns>String containing message in case of problem, empty string if it's all correct</returns>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation result;

            // Columns after the KNX range are accepted without a check.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out result);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out result);
            }
            return true;
        }

        #endregion

        #region SUMMARY SPECIFIC DATA

        public override bool VisibleSummaryCol(int index)
        {
            if(index < mInternal.ColumnsCount)
            {
                return mInternal.VisibleSummaryCol(index);
            }
            else if(index >= mInternal.ColumnsCount && index < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.VisibleSummaryCol(index - mInternal.ColumnsCount);
            }
            else
            {
                // Columns after the KNX range belong to the MBS part of the summary grid.
                return mExtraMBS.VisibleSummaryCol(index - mInternal.ColumnsCount - mExternal.ColumnsCount);
            }
        }

        #endregion

        #region ON VALUE EDITED IN DATAGRID

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        #endregion

        internal override bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
        {
            // Custom drawing is used only for the KNX DPT column.
            if(columnIndex == mInternal.ColumnsCount + mExternal.COL_DPT)
            {
                return true;
            }
            return false;
        }

        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            // The BACnet sheet is added before the KNX sheet.
            mInternal.GetExcelSheet(_workBookClosed);
            mExternal.GetExcelSheet(_workBookClosed);
        }

        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            if (connectedDevice != null)
            {
                // For a connected device running this application, the description options are
                // switched on first. The method returns true when the extended description limit
                // check fails, with its message. Null or other devices return false.
                if (connectedDevice != null && connectedDevice.IsConnected && Convert.ToInt32(connectedDevice.AppId) == (int)AppId.IBOX_BAC_KNX)
                {
                    mInternal.IncludeBACDescription = true;
                    mInternal.HasExtendedBACDescription = true;
                    if (!mInternal.CheckBACnetDescriptionLimitation(out message, mInternal.MAX_BACNAME_DESCRIPTION_EXTENDED, true))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override bool CheckPropertiesV4()
        {
            // The KNX check runs first. The BACnet check only runs when the KNX check passes.
            return mExternal.CheckPropertiesV4() && mInternal.CheckPropertiesV4();
        }

        public override void SetValidPasswordsTest()
        {
            // Resets the BACnet password to the fixed default.
            mInternal.Password = "admin";
        }

        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => true;

        public override bool HasGatewayInformation => true;

        public override bool HasSupportedLicenses => true;

        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        public override string[] GetInformationGateway => 
            new string[] { "*Some extra features are only available for S700 products" };

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // Five tiers, matching the ones handled in UpdateProjectLicense.
            return new string[] { "100 points", "250 points", "600 points", "1200 points", "3000 points" };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // Five codes, as many as the licence labels above.
            return new string[] {
                    "IN701KNX1000000",
                    "IN701KNX2500000",
                    "IN701KNX6000000",
                    "IN701KNX1K20000",
                    "IN701KNX3K00000"
                };
        }
    }
}
