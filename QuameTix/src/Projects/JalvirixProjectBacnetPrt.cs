/*
 * Configures a gateway project that joins a BACnet server side (mInternal), a PROFINET or
 * EtherNet/IP side (mExternal) and an extra Modbus server tab (mExtraMBS). The configured lists
 * mInternal.BacObjects and mExternal.PrtObjects are kept index-aligned, so position i in both
 * describes one signal, and each grid row is built from the BACnet cells, then the PRT cells, then
 * two conversion cells. Before XBL generation, PreXBLActions copies the active objects into the
 * Enabled lists, sorts them and cross-links their ExternalIDs. When the extra MBS protocol is
 * selected, it also builds a three-way link table. Events from the internal, external and extra
 * forms are routed to handlers that update the protocol objects and raise UpdateNeedSave or
 * UpdateSignalsGridView back to the hosting project.
 */
using ClosedXML.Excel;
using QuameTix.Common;
using QuameTix.Properties;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.PRT;
using QuameTix.Protocols.PRT.External;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Resources = QuameTix.Properties.Resources;
using QuameTix.Protocols.MB;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project for BACnet server to PROFINET or EIP gateways. Every operation that adds, removes,
    /// moves or reads signals touches BacObjects and PrtObjects at the same index, so both lists
    /// must always have equal length and matching order.
    /// </summary>
    public class JalvirixProjectBacnetPrt : IntesisProject
    {
        /// <summary>
        /// BACnet server side. Its BacObjects list is the master list: PRT objects are enabled or
        /// disabled from each BACnet object's Active flag.
        /// </summary>
        public Protocols.BAC.Internal.InternalBacNet mInternal { get; set; }

        /// <summary>
        /// PRT side, built in the constructor as PROFINET when _isProfinet is true and as EIP
        /// otherwise. Its PrtObjects list mirrors mInternal.BacObjects index by index.
        /// </summary>
        public Protocols.PRT.External.ExternalPrt mExternal { get; set; }

        /// <summary>
        /// Instance for internal MBS when using BACnet -> PROFINET/ETHERNET/IP with Extra Tab.
        /// </summary>
        private Protocols.MB.Internal.InternalMbs mExtraMBS;
        /// True when protocol is Profinet, false when EIP.
        private bool _isProfinet;

        /// <summary>
        /// Public length limits for state texts, strings and passwords.
        /// </summary>
        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;

        /// <summary>
        /// Communication object stored by InitializeExternalComms and handed to the external form
        /// in LoadExternalConfigOptions. It stays null until InitializeExternalComms has run.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// Application ID depends only on _isProfinet, which is fixed in the constructor, so it
        /// cannot change for the lifetime of the project.
        /// </summary>
        public override AppId ApplicationID
        {
            get
            {
                if (_isProfinet)
                {
                    return AppId.IBOX_BAC_PRT;
                }
                else
                {
                    return AppId.IBOX_BAC_EIP;
                }
            }
        }

        /// <summary>
        /// Raised by the private forwarding handlers below. They are invoked directly, so the
        /// hosting project must subscribe before any protocol or form event reaches them.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        public override event EventHandler UpdateThisSignalGridView;

        public override event EventHandler UpdateNeedSave;

        public override event EventHandler DisconnectFromDeviceEvent;

        /// <summary>
        /// Builds both protocol sides and hooks the internal side's change events to the forwarding
        /// handlers. _isProfinet must be set before ExternalPrt is created because it is passed to
        /// its constructor. The extra MBS instance is created here as well, so the extra XML and
        /// XBL methods have an object even when no extra node is ever parsed.
        /// </summary>
        public JalvirixProjectBacnetPrt(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;
            _internalType = _internal;
            _externalType = _external;
            // Any external protocol other than PROFINET is treated as EIP throughout the class.
            _isProfinet = _external == External_Protocol.PROFINET;
            mExternal = new ExternalPrt(_isProfinet, initializeForm);
            mExtraMBS = new InternalMbs(true, initializeForm, 30000, false);
            // Registers OEM code 0 for this project in the base class list.
            this.OemCodes.Add(0);
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            // Loads the BACnet configuration from the project XML node; the PRT side is parsed
            // separately by ParseExternalProtocol.
            mInternal.ParseProtocolXML(node);
        }


        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        public override void ParseExtraProtocol(XmlNode node)
        {
            // Reads the ProtocolType attribute of the extra node. If the attribute is missing, the
            // indexer returns null and reading Value throws.
            string valueExtra = node.Attributes["ProtocolType"].Value.ToString();
            switch (valueExtra)
            {
                // For MBS, the instance created by the constructor is replaced by a new one, with
                // form initialisation forced on, before parsing. Settings from that earlier
                // instance therefore do not carry over into the parsed one.
                case "MBS":
                    {
                        //Create an internal MBS
                        mExtraMBS = new InternalMbs(true, true, 30000, false);
                        mExtraMBS.ParseProtocolXML(node);
                        break;
                    }
                // ASCII is accepted and ignored. Any other ProtocolType value also leaves the
                // extra MBS instance unchanged.
                case "ASCII":
                    {
                        break;
                    }
            }
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // Serialises the BACnet side. The node is passed on as a value, so the ref parameter
            // itself is never reassigned here.
            return mInternal.GetXMLProtocol(node, xDoc);
        }


        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExtraXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // Always serialises the extra MBS instance, which matches ExtraProtocolEnabled
            // returning true.
            return mExtraMBS.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Create internal protocol node to load in the app.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Create external protocol node to load in the app.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            // Builds the PRT XBL node through the external side, passing -1 as its extra argument.
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // The extra MBS node is produced through the MBS internal-node builder, the same path
            // an MBS-only project would use.
            return mExtraMBS.CreateInternalXBLNode(out extraNode, out messageError);
        }

        public override bool ExtraProtocolEnabled()
        {
            // The extra protocol tab is reported as available for every instance of this project.
            return true;
        }

        /// <summary>
        /// Sort all objects before XBL generation
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            // Starts empty so callers can read a defined message even on success.
            messageError = "";
            try
            {
                // InternalExtraProtocol comes from the base project. Selecting MBS switches to the
                // linked three-protocol build, and any other value runs the two-protocol build
                // below.
                if (InternalExtraProtocol == InternalExtra_Protocol.MBS)
                {
                    PreXBLActionsWithExtra();
                }
                else
                {
                    // Both Enabled lists are recreated on each call. This lets repeated calls from
                    // report generation or the summary view rebuild them without accumulating
                    // entries.
                    mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                    mExternal.EnabledPRTObjects = new List<PrtObject>();

                    // Relies on index alignment: an active BACnet object at i is paired with the
                    // PRT object at i. For example, Active flags [true, false, true] give two
                    // enabled BACnet objects with ExternalID 0 and 1, and PRT objects built from
                    // PrtObjects[0] and PrtObjects[2] with ExternalID 0 and 1. Each PRT object
                    // takes its name from the BACnet object just added.
                    for (int i = 0; i < mInternal.BacObjects.Count; i++)
                    {
                        if (mInternal.BacObjects[i].Active)
                        {
                            // The new object's ExternalID is its position in EnabledBacObjects
                            // before sorting, which is also the position of its PRT partner.
                            mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i])
                            { ExternalID = (short)mInternal.EnabledBacObjects.Count });
                            mExternal.EnabledPRTObjects.Add(new PrtObject(mExternal.PrtObjects[i])
                            { ExternalID = (short)mExternal.EnabledPRTObjects.Count, Name = mInternal.EnabledBacObjects.Last().Name });
                        }
                    }

                    //Sort object by ObjectID
                    mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
                    //Fill extra auxiliar table
                    mInternal.FillBacOnbjectAuxTable();

                    // Forward link: each entry of BacObjectIdTable at position i holds in
                    // ExternalID the pre-sort PRT position, and that PRT object is given
                    // ExternalID i. For example, if table entry 3 holds ExternalID 0,
                    // EnabledPRTObjects[0].ExternalID becomes 3. Entries holding -1 have no PRT
                    // partner and are skipped.
                    for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                    {
                        int idx = mInternal.BacObjectIdTable[i].ExternalID;
                        if (idx != -1)
                        {
                            mExternal.EnabledPRTObjects[idx].ExternalID = (short)i;
                        }
                    }
                    // The PRT list is reordered by the external side after the forward link is
                    // set. This is why the reverse link below must use the reordered positions.
                    mExternal.SortPRTArray();

                    // Reverse link: each PRT object at its new position i uses its ExternalID,
                    // which is a table position, to look up the ObjectID and set the matching
                    // enabled BACnet object's ExternalID to i. If Find returns no match, the null
                    // result throws and the catch below reports the failure.
                    for (int i = 0; i < mExternal.EnabledPRTObjects.Count; i++)
                    {
                        int idx = mExternal.EnabledPRTObjects[i].ExternalID;
                        if (idx != -1)
                        {
                            int objId = mInternal.BacObjectIdTable[idx].ObjectID;
                            mInternal.EnabledBacObjects.Find(x => x.ObjectID == objId).ExternalID = (short)i;
                        }
                    }
                    //Create conversions table and modify in consecuence the IDs for conversions
                    mInternal.ProcIdGenerator = 0;
                    // Alarm/fault tables, conversions and state tables are built in this order,
                    // each time after ProcIdGenerator has been reset to zero just above, so every
                    // run starts from the same counter value.
                    mInternal.CreateAlarmFaultTables();
                    CreateConversionsTable();
                    mInternal.CreateStatesTable();
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and replaced by a resource message with a false result.
                // The Enabled lists may be left partly built.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Linked build used when the extra MBS protocol is active. It builds enabled BACnet, PRT
        /// and MBS lists of equal length from the active objects, then creates a link table where
        /// each object gets two link items, and records which sorted index on each side matches
        /// each item by ConfigID. Every FindIndex here assumes a ConfigID match exists: a -1 result
        /// makes the indexer throw, and the calling PreXBLActions reports the failure.
        /// </summary>
        internal void PreXBLActionsWithExtra()
        {
            // A fresh LinkTable is created each call, so links from an earlier run do not survive.
            ProjectLinkTable = new LinkTable();
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledPRTObjects = new List<PrtObject>();
            // Both MBS lists are reset. The MBS objects come only from the active BACnet objects
            // below, not from any stored MBS configuration.
            mExtraMBS.MbsObjects = new List<MbsObject>();
            mExtraMBS.EnabledMbsObjects = new List<MbsObject>();

            // Running ID given to each extra MBS object. It advances by two per object when
            // FormatExtra is 1 (two values per object) and by one otherwise. For example, three
            // active objects get IDs 0, 2, 4 with FormatExtra 1, and 0, 1, 2 otherwise.
            int extraLinkTableID = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active)
                {
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i])
                    { ExternalID = (short)mInternal.EnabledBacObjects.Count });
                    // Unlike the two-protocol path, the PRT object's ExternalID is not overwritten
                    // here. CreateLinkTables later passes it to the link items.
                    mExternal.EnabledPRTObjects.Add(new PrtObject(mExternal.PrtObjects[i])
                    { Name = mInternal.EnabledBacObjects.Last().Name });
                    MbsObject currentExtra = mExtraMBS.CreateMBSObjectExtra(mInternal.BacObjects[i], extraLinkTableID);
                    mExtraMBS.EnabledMbsObjects.Add(currentExtra);
                    if (mExtraMBS.FormatExtra == 1)//Two values per object
                    {
                        extraLinkTableID = extraLinkTableID + 1;
                    }
                    extraLinkTableID = extraLinkTableID + 1;
                }
            }
            // Conversions are built before the MBS loop so that each enabled BACnet object already
            // has its ConversionID to hand to its MBS twin.
            CreateConversionsTable();
            // Position i in EnabledMbsObjects matches position i in EnabledBacObjects because both
            // were appended in the same loop above, and neither list has been sorted yet.
            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                mExtraMBS.EnabledMbsObjects[i].ConversionID = mInternal.EnabledBacObjects[i].ConversionID;
            }
            // Must run after ConversionIDs are set and before the linking loops below. Those loops
            // read each object's ExternalID, which CreateLinkTables has replaced with the position
            // of its first link item.
            CreateLinkTables();
            //Sort object by ObjectID
            mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
            //Fill extra auxiliar table
            mInternal.FillBacOnbjectAuxTable();
            //Create link table BAC
            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                // For each BACnet object in ObjectID order, the PRT and MBS partners are found by
                // ConfigID. Their first link items are then updated with the BACnet sorted index
                // i.
                int idx = mExternal.EnabledPRTObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[i].ConfigID);
                int IdInTable = mExternal.EnabledPRTObjects[idx].ExternalID;
                ProjectLinkTable.UpdateLinkTable(IdInTable, i);

                idx = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[i].ConfigID);
                IdInTable = mExtraMBS.EnabledMbsObjects[idx].ExternalID;
                ProjectLinkTable.UpdateLinkTable(IdInTable, i);
            }
            //Create Link Table for PRT
            mExternal.SortPRTArray();
            // After the PRT list is reordered, each PRT index i is recorded against its BACnet
            // partner's first link item and against its MBS partner's stored position plus one.
            for (int i = 0; i < mExternal.EnabledPRTObjects.Count; i++)
            {
                int idx = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExternal.EnabledPRTObjects[i].ConfigID);
                int IdInTable = mInternal.EnabledBacObjects[idx].ExternalID;
                ProjectLinkTable.UpdateLinkTable(IdInTable, i);

                idx = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mExternal.EnabledPRTObjects[i].ConfigID);
                IdInTable = mExtraMBS.EnabledMbsObjects[idx].ExternalID;
                // CreateLinkTables made two consecutive CreateNewLinkItem calls per object and
                // stored only the first returned position. The +1 is applied to that stored
                // position.
                ProjectLinkTable.UpdateLinkTable(IdInTable + 1, i);
            }
            //Create Link Table for extra, have to match the index on extra object list
            for (int i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                // Each MBS index i is recorded against its BACnet and PRT partners' stored
                // positions plus one, so it lands on the link item just after each partner's
                // first.
                int idx = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                int IdInTable = mInternal.EnabledBacObjects[idx].ExternalID;
                ProjectLinkTable.UpdateLinkTable(IdInTable + 1, i);

                idx = mExternal.EnabledPRTObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                IdInTable = mExternal.EnabledPRTObjects[idx].ExternalID;
                ProjectLinkTable.UpdateLinkTable(IdInTable + 1, i);
            }

            //Create conversions table and modify in consecuence the IDs for conversions
            mInternal.ProcIdGenerator = 0;
            // The alarm/fault, conversion and state tables are rebuilt after linking, after
            // ProcIdGenerator has been reset to zero above, in the same order as the two-protocol
            // path.
            mInternal.CreateAlarmFaultTables();
            CreateConversionsTable();
            mInternal.CreateStatesTable();

        }

        /// <summary>
        /// Clears the link table and adds two items per enabled object, first for all BACnet
        /// objects, then PRT, then MBS. The first byte argument is a target code, and 255 is passed
        /// in place of a conversion ID on some items. Each object is switched to link-table mode,
        /// and its ExternalID is replaced by the position returned for its first item, so the old
        /// ExternalID is only available while its two items are being created.
        /// </summary>
        private void CreateLinkTables()
        {
            ProjectLinkTable.ClearTable();
            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                mInternal.EnabledBacObjects[i].UseLinkTables = true;
                // Both items use the BACnet object's current ExternalID. Only the first carries
                // its ConversionID, and only the second passes true as the last argument.
                int LinkPosition = ProjectLinkTable.CreateNewLinkItem(Convert.ToByte(1), mInternal.EnabledBacObjects[i].ExternalID, mInternal.EnabledBacObjects[i].ConversionID, false);
                ProjectLinkTable.CreateNewLinkItem(Convert.ToByte(2), mInternal.EnabledBacObjects[i].ExternalID, 255, true);
                mInternal.EnabledBacObjects[i].ExternalID = LinkPosition;
            }
            for (int i = 0; i < mExternal.EnabledPRTObjects.Count; i++)
            {
                mExternal.EnabledPRTObjects[i].UseLinkTables = true;
                // For PRT objects, both items carry the object's ConversionID. The second item is
                // the one feeding the extra side.
                int LinkPosition = ProjectLinkTable.CreateNewLinkItem(Convert.ToByte(0), mExternal.EnabledPRTObjects[i].ExternalID, mExternal.EnabledPRTObjects[i].ConversionID, false);
                //Add prt value to extra
                ProjectLinkTable.CreateNewLinkItem(Convert.ToByte(2), mExternal.EnabledPRTObjects[i].ExternalID, mExternal.EnabledPRTObjects[i].ConversionID, true);
                mExternal.EnabledPRTObjects[i].ExternalID = (short)LinkPosition;
            }
            for (int i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                mExtraMBS.EnabledMbsObjects[i].UseLinkTables = true;
                // For MBS objects, the first item passes 255 instead of a conversion ID, and the
                // second carries the MBS ConversionID that was copied from the BACnet twin.
                int LinkPosition = ProjectLinkTable.CreateNewLinkItem(Convert.ToByte(0), mExtraMBS.EnabledMbsObjects[i].ExternalID, 255, false);
                ProjectLinkTable.CreateNewLinkItem(Convert.ToByte(1), mExtraMBS.EnabledMbsObjects[i].ExternalID, mExtraMBS.EnabledMbsObjects[i].ConversionID, true);
                mExtraMBS.EnabledMbsObjects[i].ExternalID = (short)LinkPosition;
            }
        }

        /// <summary>
        /// Generates the conversions table with the needed conversions for each object, to be inserted in the XML
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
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
        /// Leaves the configured BACnet list ordered by ConfigID once generation is done, keeping
        /// the grid's row order tied to ConfigID.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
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

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // Both checks write the same messageError. If the BACnet check fails, the && stops
            // before the PRT check and its message is returned. If it passes, the PRT check's
            // message replaces it.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Forwards the internal side's refresh request to the hosting project, using an empty
        /// string as sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel. RowModificationPostActions also calls
            // this directly with one to push computed offsets into single cells.
            CellModificationModel cellModification = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellModification, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Check row before placing it in its place, change cells are read-only.
        /// Return the DataGridViewRow after checkig it.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            BacnetType bacType = JalvirixBACnet.ParseBacType(dataGridViewRow.Cells[mInternal.COL_BACTYPE].Value.ToString());
            if (JalvirixBACnet.TypeIsAnalog(bacType))
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].Value = JalvirixAb.ConvertDataTypeToString(AbDataType.ABP_FLOAT);
            }
            else if (JalvirixBACnet.TypeIsBinary(bacType))
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].Value = JalvirixAb.ConvertDataTypeToString(mExternal.IsProfinet ? AbDataType.ABP_BOOL : AbDataType.ABP_BIT);
            }
            else if (JalvirixBACnet.TypeIsMultistate(bacType))
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].Value = JalvirixAb.ConvertDataTypeToString(AbDataType.ABP_UINT16);
            }
            if (JalvirixBACnet.TypeIsInput(bacType))
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DIRECTION].Value = JalvirixPrt.ConvertDirectionToString(PrtDirection.OUTPUT);
            }
            else if (JalvirixBACnet.TypeIsOutput(bacType))
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DIRECTION].Value = JalvirixPrt.ConvertDirectionToString(PrtDirection.INPUT);
            }
            // The index, type, direction and all four offset cells are locked because they are
            // derived from the BACnet type or computed by CalculateOffsets.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DIRECTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_I_BYTEOFSSET].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_I_BITOFSSET].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_O_BYTEOFSSET].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_O_BITOFSSET].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per configured signal: BACnet cells, PRT cells, then the two
        /// conversion cells. The PRT offsets and blob sizes are recomputed first so the rows show
        /// current values. On an exception, rows is null, the method returns false and the message
        /// includes the exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            //Checking active
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                // PRT objects follow the BACnet Active flag. PrtObjects must be at least as long
                // as BacObjects here.
                mExternal.PrtObjects[i].Enabled = mInternal.BacObjects[i].Active;
            }
            // Offsets depend on the enabled objects, the alignment mode and the protocol. The
            // total input and output sizes are stored for the size checks and the blob labels.
            JalvirixPrt.CalculateOffsets(mExternal.PrtObjects, mExternal.AlignmentMode, _isProfinet, out int _inputBlobSize, out int _outputBlobSize);
            mExternal.InputBlobSize = _inputBlobSize;
            mExternal.OutputBlobSize = _outputBlobSize;
            List<DataGridViewRow> objectListRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i, GetBACTypesList());
                    mExternal.PrtObjects[i].GenerateRow(row);
                    PopulateExtraParameters(ref row, i);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Cell 1 is read as a boolean for every cell of the row. Convert.ToBoolean
                        // accepts a bool or the strings "True"/"False" and turns null into false,
                        // so only truthy rows get a white background.
                        if (Convert.ToBoolean(row.Cells[1].Value))//Check if Signal can be used depending on its license
                        {
                            cell.Style.BackColor = System.Drawing.Color.White;
                        }
                    }
                    objectListRows.Add(row);
                    // Applied after the row is added to the list, using the signal index i.
                    ApplyRowVisualization(row, i);
                }
            }
            catch (Exception ex)
            {
                errorMessage = Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);
                rows = null;
                return false;
            }
            rows = objectListRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Builds read-only summary rows from BACnet cells, PRT cells and the extra MBS cells
        /// instead of conversion cells. Rows whose cell count differs from the three column counts
        /// combined are left out without notice. On an exception, a message box is shown on the
        /// first open form and an empty list is returned.
        /// </summary>
        public override List<DataGridViewRow> PopulateSummaryGridView()
        {
            List<DataGridViewRow> objectListRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PrtObjects[i].GenerateRow(row);
                    mExtraMBS.PopulateExtraRow(ref row, i);
                    if (row.Cells.Count == mInternal.ColumnsCount + mExternal.ColumnsCount + mExtraMBS.ColumnsCount)
                    {
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            if (Convert.ToBoolean(row.Cells[1].Value))//Check if Signal can be used depending on its license
                            {
                                cell.Style.BackColor = System.Drawing.Color.White;
                            }
                        }

                        objectListRows.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Resources.message_errorDataGrid, ex);
                MetroMessageBox.Show(Application.OpenForms[0],
                   Resources.message_errorDataGrid + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                objectListRows.Clear();
            }
            return objectListRows;
        }

        /// <summary>
        /// The six BACnet types offered for a signal: analog, binary and multistate, each as input
        /// or output.
        /// </summary>
        private List<BacnetType> GetBACTypesList()
        {
            return new List<BacnetType>
            {
                BacnetType.AI,
                BacnetType.AO,
                BacnetType.BI,
                BacnetType.BO,
                BacnetType.MI,
                BacnetType.MO
            };
        }

        /// <summary>
        /// Generates the Extra parameters conversion tap with the button to open the external and internal conversion tabs for each variable.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell blankCell = new DataGridViewTextBoxCell() { Value = "" };
            DataGridViewTextButtonCell conversionButton = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (object o, TextButton.TextButtonEventArgs e) =>
                {
                    // The button's control is assumed to sit two parents below the DataGridView,
                    // as an editing control inside the grid. The notification cell is the one just
                    // left of the selected button cell.
                    Control control = (Control)o;
                    DataGridViewCell activeCell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                    // The object index is read at click time from the row's first cell, which is
                    // one-based, so the handler follows the row's current number rather than the
                    // index the row was built with. For example, a row showing 7 edits index 6.
                    i = Convert.ToInt32(activeCell.OwningRow.Cells[0].Value) - 1;
                    DataGridViewCell notificationCell = ((DataGridView)control.Parent.Parent).Rows[activeCell.RowIndex].Cells[activeCell.ColumnIndex - 1];

                    ConversionObject internalObj = new ConversionObject(mInternal.BacObjects[i]);
                    ConversionObject externalObj = new ConversionObject(mExternal.PrtObjects[i]);
                    External_Protocol externalProt = _isProfinet ? External_Protocol.PROFINET : External_Protocol.EIP;

                    using (var form = new frmSelectConversion(mFilters, mOperations, internalObj, externalObj, Internal_Protocol.BACNET, externalProt, mInternal.MapTables,
                        mInternal.BacObjects[i].MapIndex, JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        form.ShowDialog();
                        // Objects are replaced only when the dialog was saved. The button shows
                        // the enabled text if either side has a filter or an operation, or if a
                        // multistate object has a map index other than -1 and 255; otherwise both
                        // cells are reset.
                        if (form.SaveResults)
                        {
                            mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], form.InternalObject, form.MAPIndex);
                            mExternal.PrtObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.PrtObjects[i], form.ExternalObject);
                            if (form.InternalObject.FilterIDs.Count != 0 || form.InternalObject.OperationIDs.Count != 0 ||
                                form.ExternalObject.FilterIDs.Count != 0 || form.ExternalObject.OperationIDs.Count != 0 ||
                                (form.MAPIndex != -1 && form.MAPIndex != 255 && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                            {
                                notificationCell.Value = JalvirixConversion.CreateStringFromConversions(form.InternalObject.FilterIDs, form.InternalObject.OperationIDs, form.ExternalObject.FilterIDs, form.ExternalObject.OperationIDs, form.MAPIndex);
                                e.Text = Resources.text_enabled;
                            }
                            else
                            {
                                notificationCell.Value = "";
                                e.Text = "-";
                            }
                            // The TextButton event arguments are passed on as the EventArgs of the
                            // save notification.
                            UpdateNeedSave(string.Empty, e);
                        }
                    }
                    // Marked handled whether or not the dialog was saved.
                    e.Handled = true;
                }
            };
            // At build time, any MapIndex other than -1 counts as a conversion, whatever the
            // object type.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0 || mInternal.BacObjects[i].OperationIDs.Count != 0 || mExternal.PrtObjects[i].FilterIDs.Count != 0 ||
                mExternal.PrtObjects[i].OperationIDs.Count != 0 || mInternal.BacObjects[i].MapIndex != -1)
            {
                blankCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs,
                    mExternal.PrtObjects[i].FilterIDs, mExternal.PrtObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);
                conversionButton.Value = Resources.text_enabled;
            }
            else
            {
                conversionButton.Value = "-";
            }
            row.Cells.Add(blankCell);
            row.Cells.Add(conversionButton);
        }

        /// <summary>
        /// Writes an edited grid row back into the objects. The row is split into the BACnet slice
        /// and the PRT slice, and each is saved under the index taken from the one-based first cell
        /// (row 5 saves index 4). Conversions are then parsed from the conversion cells.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempRow = new DataGridViewRow();
            int cfgId = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // The value is assigned explicitly after Clone, so the temporary row carries the
                // edited value of each cell.
                DataGridViewCell originalCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                originalCell.Value = oldDataRow.Cells[i].Value;
                tempRow.Cells.Add(originalCell);
            }

            mInternal.SaveThisRow(tempRow, cfgId);

            tempRow = new DataGridViewRow();
            // The PRT slice starts right after the BACnet columns and ends before the conversion
            // cells.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell originalCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                originalCell.Value = oldDataRow.Cells[i].Value;
                tempRow.Cells.Add(originalCell);
            }
            mExternal.SaveThisRow(tempRow, cfgId);

            SaveConversionsFromRow(oldDataRow, cfgId);

        }

        /// <summary>
        /// Reads the second-to-last cell, the text cell from PopulateExtraParameters that holds the
        /// encoded conversion string. The same string is decoded five times: BACnet operations and
        /// filters, BACnet map index, then PRT operations and filters. The first flag selects the
        /// side and the second selects filters over operations. A null cell value throws on
        /// ToString.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.BacObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.BacObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.BacObjects[indexCfg].MapIndex = JalvirixConversion.ConvertStringToMapIndex(oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.PrtObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.PrtObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// Two modes. With indexRow -1 or an empty list, a BI object and a matching OUTPUT PRT
        /// object are appended, and a fully built row is returned. Otherwise, the ConfigIDs are
        /// shifted to open a slot after indexRow, the new pair is inserted, both lists are
        /// re-sorted by ConfigID, and an empty row is returned. New PRT objects are BOOL on
        /// PROFINET and BIT on EIP, matching what CheckThisRowSpecific derives for a BI signal.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow row;
            if (indexRow == -1 || mInternal.BacObjects.Count == 0)
            {
                mInternal.CreateBacNetObject("", BacnetType.BI, false, -1, LUTFormats.BITMASK, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count);
                mExternal.CreatePRTObject(mExternal.PrtObjects.Count, mExternal.PrtObjects.Count, mExternal.IsProfinet ? AbDataType.ABP_BOOL : AbDataType.ABP_BIT, PrtDirection.OUTPUT);
                //Create new row with the added object
                row = new DataGridViewRow();
                // PrtObjects.Count - 1 and BacObjects.Count - 1 are the same index here, because
                // one object was just added to each list.
                mInternal.PopulateRow(ref row, (mExternal.PrtObjects.Count - 1), GetBACTypesList());
                mExternal.PrtObjects[mInternal.BacObjects.Count - 1].GenerateRow(row);
                PopulateExtraParameters(ref row, mInternal.BacObjects.Count - 1);
            }
            else
            {
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);
                // The new ConfigID is one more than the ConfigID of the object at indexRow, read
                // after IncrementIdxConfig has run on both sides.
                int actualCfg = mInternal.BacObjects[indexRow].ConfigID + 1;
                //Create new row with the added object
                mInternal.CreateBacNetObject("", BacnetType.BI, false, -1, LUTFormats.BITMASK, -1, -1, actualCfg, actualCfg);
                mExternal.CreatePRTObject(cfgId: actualCfg, extId: actualCfg,
                    type: mExternal.IsProfinet ? AbDataType.ABP_BOOL : AbDataType.ABP_BIT, direction: PrtDirection.OUTPUT);
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.PrtObjects = mExternal.PrtObjects.OrderBy(o => o.ConfigID).ToList();
                row = new DataGridViewRow();
            }
            return row;
        }

        /// <summary>
        /// Inserts count new BI/OUTPUT pairs after indexRow, with consecutive ConfigIDs starting
        /// one past that object's ConfigID as read after the shift. If that value is 6 and count is
        /// 3, the new objects get 6, 7 and 8 for both ConfigID and extId. With indexRow -1, nothing
        /// is created.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);
                int actualCfg = mInternal.BacObjects[indexRow].ConfigID + 1;
                for (int i = actualCfg; i < actualCfg + count; i++)
                {
                    mInternal.CreateBacNetObject("", BacnetType.BI, false, -1, LUTFormats.BITMASK, -1, -1, i, i);
                    mExternal.CreatePRTObject(cfgId: i, extId: i,
                    type: mExternal.IsProfinet ? AbDataType.ABP_BOOL : AbDataType.ABP_BIT, direction: PrtDirection.OUTPUT);
                }
                // Both lists are re-sorted by ConfigID so the inserted pairs move into place at
                // the same index on both sides.
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.PrtObjects = mExternal.PrtObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Removes the pair at index, then renumbers ConfigID and ExternalID on both sides to
        /// 0..n-1. For example, deleting index 1 from ConfigIDs 0, 1, 2 leaves 0, 1.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.BacObjects.RemoveAt(index);
            mExternal.PrtObjects.RemoveAt(index);

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                mInternal.BacObjects[i].ConfigID = (short)i;
                mInternal.BacObjects[i].ExternalID = (short)i;
            }

            for (int i = 0; i < mExternal.PrtObjects.Count; i++)
            {
                mExternal.PrtObjects[i].ConfigID = (short)i;
                mExternal.PrtObjects[i].ExternalID = (short)i;
            }
        }

        /// <summary>
        /// Moves one signal and reports one moved position in every case.
        /// </summary>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            MoveRowByOne(index, move);
            return 1;
        }

        private void MoveRowByOne(int index, SignalsMove move)
        {
            // Both sides move the same row in the same direction so the lists stay aligned.
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure: at least one enabled
        /// object, BACnet parameters, license, PRT I/O size, then per-object checks. A NO_SIGNALS
        /// result leaves errorMessage empty. The signal check reads firstError after CheckObjects,
        /// so callers must pass -1 for a clean result to be recognised.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage,
            out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            //Check objects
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
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            if (!mExternal.CheckSizeIO(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            // CheckObjects returns "0" when all objects pass. On failure, firstError holds the
            // ConfigID of the offending object.
            errorMessage = CheckObjects(ref firstError);
            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
            error = ErrorCheckProject.NO_ERROR;
            return true;
        }

        /// <summary>
        /// Builds temporary Enabled lists from the active objects so both sides can count licensed
        /// signals, then clears them again on success. On failure, the lists are returned still
        /// filled. The PRT list holds the configured PrtObjects entries themselves, not new
        /// objects.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledPRTObjects = new List<PrtObject>();
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active)
                {
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]) { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledPRTObjects.Add(mExternal.PrtObjects[i]);
                }
            }

            //Check internal license
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            //Check external license
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledPRTObjects.Clear();
            errorMessage = "";
            return true;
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
        /// Adapts the shared signals tab for this project: it shows the BACnet instance
        /// auto-enumeration button and both blob-size labels, hooks the auto-name and
        /// auto-enumeration events, and sets the auto-name checkbox from the stored flag.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.b_autoEnumBacInstance.Visible = true;
            stuControl.AutoBacNameEnabledChanged += UpdateAutoBacName;
            stuControl.AutoEnumBacInstance += AutoEnumBacInstance;
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;
            stuControl.l_prtInputBlob.Visible = true;
            stuControl.l_prtOutputBlob.Visible = true;
            return stuControl;
        }

        /// <summary>
        /// The sender must be a CheckBox. Its state is stored and then applied to all names through
        /// UpdateBacName. The checkbox itself is passed on as the sender of UpdateNeedSave.
        /// </summary>
        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            mInternal.AutoBacName = checkBox.Checked;
            if (checkBox.Checked)
            {
                mInternal.UpdateBacName(true);
            }
            else
            {
                mInternal.UpdateBacName(false);
            }
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// The sender carries the start index and increment used to renumber BACnet instances.
        /// </summary>
        public void AutoEnumBacInstance(object sender, EventArgs e)
        {
            AutoEnumStruct autoEnum = (AutoEnumStruct)sender;
            mInternal.AutoEnumBACInstance(autoEnum.StartIndex, autoEnum.Increment);
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Counts active BACnet objects only; PRT Enabled flags are derived from these and are not
        /// counted.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeObjects = 0;
            foreach (BACNetSrvObject bObj in mInternal.BacObjects)
            {
                if (bObj.Active)
                {
                    ++activeObjects;
                }
            }
            return activeObjects;
        }

        public override int GetMaxSignals()
        {
            // MaxObjects is set to 1200 by UpdateProjectLicense once a numeric license is
            // received.
            return mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            // Fixed limit used when no device is connected.
            return 1200;
        }

        /// <summary>
        /// Swaps the number shown in cell 0 between two rows being exchanged, and copies it to the
        /// first PRT column as well. A row showing 5 and a previous row showing 4 end up showing 4
        /// and 5.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            //Swap ConfigId and row index value
            int temp = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = temp.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = temp.ToString();
        }

        /// <summary>
        /// Expects the BACnet node at position 2 of the XBL element list. A shorter list or a
        /// different element type throws, which is logged and returns false.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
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
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            // Conversion columns are added only when the base project reports conversions enabled.
            if (ConversionsEnabled())
            {
                cols.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return cols;
        }

        public override List<DataGridViewColumn> GetExtraColumnHeaders()
        {
            return mExtraMBS.GetExtraCols();
        }

        /// <summary>
        /// Collects visible column indexes. The BACnet indexes start at 0 and the PRT indexes start
        /// at the BACnet column count, because colIdx is passed by value and advanced here between
        /// the two calls.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int colIdx = 0;
            mInternal.GetVisibleColumns(visibleCols, colIdx);
            colIdx = colIdx + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, colIdx);
            return visibleCols;
        }

        /// <summary>
        /// Passes the current filter and operation lists to both sides.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            // The stored communication object is null until InitializeExternalComms has run.
            frmExternalPrt form = (frmExternalPrt)_form;
            mExternal.LoadFormOptions(form, _mComm);
        }

        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            // The control must be the PRT form. The object is stored before the form initialises
            // with it, so later option loading can use it.
            frmExternalPrt form = (frmExternalPrt)frmExternal;
            _mComm = commObject;
            form.InitializeComms(_mComm);
        }

        public override void LoadExtraConfigOptions(Control _formInternal)
        {
            // The control must be the MBS internal form.
            Protocols.MB.Internal.frmInternalMBS form = (Protocols.MB.Internal.frmInternalMBS)_formInternal;
            mExtraMBS.LoadFormOptions(form);
        }

        public override string GetExtraTabName()
        {
            // Tab caption for the extra protocol.
            return "MBS";
        }

        /// <summary>
        /// Prepares the BACnet form as a child control filling its host and wires its change and
        /// management events to this project. SetBacNetDescription is called with false before the
        /// form is returned.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalBacnet form = (frmInternalBacnet)GetInternalForm();
            form.UpdateInfo += new EventHandler(UpdateInfoInternal);
            form.ManageMultistateValues += new EventHandler(ManageMultistateValues);
            form.ManageBinaryValues += new EventHandler(ManageBinaryValues);
            form.ManageNotificationClass += new EventHandler(ManageNotificationClass);
            form.ManageCalendars += new EventHandler(ManageCalendars);
            form.ManageSchedulers += new EventHandler(ManageSchedulers);
            form.ManageTrendLogs += new EventHandler(ManageTrendLogs);
            form.ManageBacDescription += new EventHandler(ManageBacDescription);
            form.ShowObjectsInfo += new EventHandler(ShowObjectsInfo);
            form.SetBacNetDescription(false);
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }

        public override Form LoadExternalForm()
        {
            frmExternalPrt form = (frmExternalPrt)GetExternalForm();
            form.UpdateInfo += new EventHandler(UpdateInfoExternal);
            // PROFINET forms get the report, TAG, UDT and GSD generators. EIP forms get the report
            // handler, L5X, EDS, device disconnect and I/O size checks.
            if (_isProfinet)
            {
                form.GenerateProfinetReportFile += new EventHandler(GenerateProfinetReportFile);
                form.GenerateProfinetTAGFile += new EventHandler(GenerateProfinetTAGFile);
                form.GenerateProfinetUdtFile += new EventHandler(GenerateProfinetUdtFile);
                form.GenerateProfinetGSDFile += new EventHandler(GenerateProfinetGSDFile);
            }
            else
            {
                form.GenerateProfinetReportFile += new EventHandler(GenerateProfinetReportFile);
                form.GenerateEIPL5XFile += new EventHandler(GenerateEIPL5XFile);
                form.GenerateEIPEDSFile += new EventHandler(GenerateEIPEDSFile);
                form.DisconnectFromDeviceEvent += new EventHandler(DisconnectFromDevice);
                form.CheckIOSizesConfigured += new EventHandler<MyEventArgs>(CheckIOSizes);
            }
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }

        /// <summary>
        /// Prepares the MBS form as a filled child control, wires its change and summary events,
        /// and applies the extra layout with the current FormatExtra.
        /// </summary>
        public override Form LoadExtraMBSForm()
        {
            frmInternalMBS form = (frmInternalMBS)GetExtraForm();
            form.UpdateInfo += new EventHandler(UpdateInfoExtraMBS);
            form.ViewSummary += new EventHandler(ViewMBSSummary);
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            //Change to MBSSV layout
            form.ApplyExtraOptions(1, mExtraMBS.FormatExtra);
            return form;
        }

        private Form GetExtraForm()
        {
            return mExtraMBS.GetMyForm();
        }

        /// <summary>
        /// Derive the disconnection from the device into the IntesisProject
        /// </summary>
        private void DisconnectFromDevice(object sender, EventArgs e)
        {
            // Re-raises the form's disconnect request through this project's event with an empty
            // string as sender.
            DisconnectFromDeviceEvent("", e);
        }

        /// <summary>
        /// The sender is the box size as a decimal and Args[0] tells whether the input or the
        /// output area is being checked. Only a notice is shown and nothing is changed. For
        /// example, an input blob of 40 against a box size of 32 shows the input-size message.
        /// </summary>
        private void CheckIOSizes(object sender, MyEventArgs e)
        {
            bool isInputCheck = (bool)e.Args[0];
            decimal boxSize = (decimal)sender;
            //Show dialog if box size is smaller than used memory
            if (isInputCheck && mExternal.InputBlobSize > boxSize)
            {
                MetroMessageBox.Show(Application.OpenForms[0],
                Resources.message_eip_errorSizeInput, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (!isInputCheck && mExternal.OutputBlobSize > boxSize)
            {
                MetroMessageBox.Show(Application.OpenForms[0],
                Resources.message_eip_errorSizeOutput, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Applies one PRT form control change, selected by the control's name. The value is always
        /// stored, and a save is requested only when it differs from the stored one. Only the
        /// alignment mode also requests a grid refresh, because CalculateOffsets takes it as input.
        /// Unknown control names change nothing.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool needSave = false;
            bool needUpdate = false;
            switch (control.Name)
            {
                case "cb_alignment":
                    ComboBoxEx comboBoxEx = (ComboBoxEx)control;
                    if ((int)mExternal.AlignmentMode != comboBoxEx.SelectedIndex)
                    {
                        needSave = true;
                        needUpdate = true;
                    }
                    // SelectedIndex is cast to PrtOffsetMode, so the combo's item order must match
                    // the enum order.
                    mExternal.AlignmentMode = (PrtOffsetMode)comboBoxEx.SelectedIndex;
                    break;
                case "cb_wsEnabled":
                    CheckBox cb_wsEnabled = (CheckBox)control;
                    if (mExternal.WebServerEnabled != cb_wsEnabled.Checked)
                    {
                        needSave = true;
                    }
                    mExternal.WebServerEnabled = cb_wsEnabled.Checked;
                    break;
                case "cb_hicpEnabled":
                    CheckBox cb_hicpEnabled = (CheckBox)control;
                    if (mExternal.HicpEnabled != cb_hicpEnabled.Checked)
                    {
                        needSave = true;
                    }
                    mExternal.HicpEnabled = cb_hicpEnabled.Checked;
                    break;
                case "cb_ftpEnabled":
                    CheckBox cb_ftpEnabled = (CheckBox)control;
                    if (mExternal.FtpEnabled != cb_ftpEnabled.Checked)
                    {
                        needSave = true;
                    }
                    mExternal.FtpEnabled = cb_ftpEnabled.Checked;
                    break;
                case "cb_strictIOEnabled":
                    CheckBox cb_strictIOEnabled = (CheckBox)control;
                    if (mExternal.StricIOMatchEnabled != cb_strictIOEnabled.Checked)
                    {
                        needSave = true;
                    }
                    mExternal.StricIOMatchEnabled = cb_strictIOEnabled.Checked;
                    break;
                case "cb_autoSize":
                    CheckBox cb_automaticIOSizes = (CheckBox)control;
                    if (mExternal.AutomaticIOSizes != cb_automaticIOSizes.Checked)
                    {
                        needSave = true;
                    }
                    mExternal.AutomaticIOSizes = cb_automaticIOSizes.Checked;
                    break;
                case "nb_dataSizeTo":
                    NumericBoxEx numeric = (NumericBoxEx)control;
                    if (mExternal.DataSizeTo != (int)numeric.Value)
                    {
                        needSave = true;
                    }
                    mExternal.DataSizeTo = (int)numeric.Value;
                    break;
                case "nb_dataSizeFrom":
                    NumericBoxEx numeric1 = (NumericBoxEx)control;
                    if (mExternal.DataSizeFrom != (int)numeric1.Value)
                    {
                        needSave = true;
                    }
                    mExternal.DataSizeFrom = (int)numeric1.Value;
                    break;
            }
            if (needSave)
            {
                this.UpdateNeedSave(sender, e);
            }
            if (needUpdate)
            {
                this.UpdateSignalsGridView(string.Empty, e);
            }
        }

        /// <summary>
        /// Modify the extra MBS settings when a control of its form is changed.
        /// </summary>
        private void UpdateInfoExtraMBS(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool changeMBS = false;
            switch (control.Name)
            {
                case "cb_byteOrder":
                    ComboBox comboBox = (ComboBox)control;
                    if (mExtraMBS.ByteOrder != (short)comboBox.SelectedIndex)
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.ByteOrder = (short)comboBox.SelectedIndex;
                    break;
                case "cb_media":
                    ComboBox comboBox1 = (ComboBox)control;
                    if (mExtraMBS.Media != (short)comboBox1.SelectedIndex)
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.Media = (short)comboBox1.SelectedIndex;
                    break;
                case "cb_conType":
                    ComboBox comboBox2 = (ComboBox)control;
                    if (mExtraMBS.ConnectionType != (short)comboBox2.SelectedIndex)
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.ConnectionType = (short)comboBox2.SelectedIndex;
                    break;
                case "cb_baudrate":
                    ComboBox comboBox3 = (ComboBox)control;
                    // The combo text is converted with Convert.ToInt32, so non-numeric text throws
                    // out of this handler.
                    if (mExtraMBS.BaudRate != Convert.ToInt32(comboBox3.Text))
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.BaudRate = Convert.ToInt32(comboBox3.Text);
                    break;
                case "cb_dataBits":
                    ComboBox comboBox4 = (ComboBox)control;
                    if (mExtraMBS.DataBits != Convert.ToInt32(comboBox4.Text))
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.DataBits = Convert.ToInt32(comboBox4.Text);
                    break;
                case "cb_parity":
                    ComboBox comboBox5 = (ComboBox)control;
                    if (mExtraMBS.Parity != comboBox5.SelectedIndex)
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.Parity = comboBox5.SelectedIndex;
                    break;
                case "cb_stopBits":
                    ComboBox comboBox6 = (ComboBox)control;
                    if (mExtraMBS.StopBits != Convert.ToInt32(comboBox6.Text))
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.StopBits = Convert.ToInt32(comboBox6.Text);
                    break;
                case "cb_dataType":
                    ComboBox comboBox7 = (ComboBox)control;
                    // Presets for the serial frame: index 0 is 8 data bits, no parity, 1 stop bit;
                    // 1 uses even parity; 2 uses odd parity; 3 uses no parity with 2 stop bits. A
                    // save is requested for every selection, even an index outside these four.
                    if (comboBox7.SelectedIndex == 0)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = (int)System.IO.Ports.Parity.None;
                    }
                    else if (comboBox7.SelectedIndex == 1)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = (int)System.IO.Ports.Parity.Even;
                    }
                    else if (comboBox7.SelectedIndex == 2)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = (int)System.IO.Ports.Parity.Odd;
                    }
                    else if (comboBox7.SelectedIndex == 3)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 2;
                        mExtraMBS.Parity = (int)System.IO.Ports.Parity.None;
                    }
                    changeMBS = true;
                    break;
                case "nb_slaveNumber":
                    NumericUpDown numericUpDown = (NumericUpDown)control;
                    // The stored int is compared with the control's decimal value, and the value
                    // is truncated to int when stored.
                    if (mExtraMBS.SlaveNumber != numericUpDown.Value)
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.SlaveNumber = (int)numericUpDown.Value;
                    break;
                case "nb_tcpPort":
                    NumericUpDown num_port = (NumericUpDown)control;
                    if (mExtraMBS.TcpPort != num_port.Value)
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.TcpPort = (int)num_port.Value;
                    break;
                case "nb_keepAlive":
                    NumericUpDown num_keep = (NumericUpDown)control;
                    if (mExtraMBS.KeepAlive != num_keep.Value)
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.KeepAlive = (int)num_keep.Value;
                    break;
                case "rb_updateCOV":
                    // Reads the sender, which is the same control as the one switched on.
                    RadioButton rb_updateCOV = (RadioButton)sender;
                    if (mExtraMBS.IsUpdateCOV != rb_updateCOV.Checked)
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.IsUpdateCOV = rb_updateCOV.Checked;
                    break;
                case "cb_analogFormat":
                    ComboBox comboBox8 = (ComboBox)control;
                    // FormatExtra 1 makes PreXBLActionsWithExtra advance the MBS IDs by two per
                    // object, so changing it changes the ID spacing.
                    if (mExtraMBS.FormatExtra != comboBox8.SelectedIndex)
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.FormatExtra = comboBox8.SelectedIndex;
                    break;
                case "cb_baseRegister":
                    ComboBox comboBox9 = (ComboBox)control;
                    if ((int)mExtraMBS.RegisterBase != comboBox9.SelectedIndex)
                    {
                        changeMBS = true;
                    }
                    mExtraMBS.RegisterBase = (Protocols.MB.ModbusBase)comboBox9.SelectedIndex;
                    break;
            }
            if (changeMBS)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Validates the project first and shows the failing signal as firstError + 1 for a
        /// one-based number. PreXBLActions then rebuilds the Enabled lists and, with MBS selected,
        /// the link table, before the summary form gets this project. A PreXBLActions failure is
        /// only logged and the form still opens.
        /// </summary>
        private void ViewMBSSummary(object sender, EventArgs e)
        {
            int firstError = -1;
            ErrorCheckProject error;
            string errorMessage, warningMessage;
            bool showWarning;
            if (!CheckProject(ref firstError, false, out error, out errorMessage, out showWarning, out warningMessage))
            {
                MetroMessageBox.Show(Application.OpenForms[0],
                   Resources.message_projectNOK + " " + errorMessage + ". " + Resources.message_CheckObject + " " + (firstError + 1).ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!PreXBLActions(out errorMessage))
            {
                SessionLog.WriteError(errorMessage);
            }
            using (var form = new frmExtraSummary(this))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Builds one name, description, BACnet type and units entry per enabled PRT object, in the
        /// PRT order set by PreXBLActions. Each entry comes from the BACnet object with the same
        /// ConfigID. With auto-naming, names join prefix and name with an underscore, so prefix
        /// "AHU1" and name "Temp" give "AHU1_Temp". A PRT object without a partner adds "-" to all
        /// four lists, keeping them aligned.
        /// </summary>
        private void GenerateProfinetReportFile(object sender, EventArgs e)
        {
            // A PreXBLActions failure is only logged, and the report is built from whatever
            // Enabled lists exist.
            if (!PreXBLActions(out string errorMessage))
            {
                SessionLog.WriteError(errorMessage);
            }
            List<string> names = new List<string>();
            List<string> descriptions = new List<string>();
            List<string> bacTypes = new List<string>();
            List<string> units = new List<string>();
            foreach (PrtObject obj in mExternal.EnabledPRTObjects)
            {
                int indx = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == obj.ConfigID);
                if (indx != -1)
                {
                    if (mInternal.AutoBacName)
                    {
                        names.Add(mInternal.EnabledBacObjects[indx].Prefix + "_" + mInternal.EnabledBacObjects[indx].Name);
                    }
                    else
                    {
                        names.Add(mInternal.EnabledBacObjects[indx].Name);
                    }
                    descriptions.Add(mInternal.EnabledBacObjects[indx].Description);
                    bacTypes.Add(JalvirixBACnet.ParseBacTypeString(mInternal.EnabledBacObjects[indx].TypeIndex));
                    units.Add(mInternal.EnabledBacObjects[indx].BacUnits.GetFullString());
                }
                else
                {
                    names.Add("-");
                    descriptions.Add("-");
                    bacTypes.Add("-");
                    units.Add("-");
                }
            }
            mExternal.GenerateProfinetConfigReport(names, descriptions, bacTypes, units);
        }

        /// <summary>
        /// Same lookup as the report, but with auto-naming the prefix and name are joined without a
        /// separator, so "AHU1" and "Temp" give "AHU1Temp".
        /// </summary>
        private void GenerateProfinetTAGFile(object sender, EventArgs e)
        {
            if (!PreXBLActions(out string errorMessage))
            {
                SessionLog.WriteError(errorMessage);
            }
            List<string> names = new List<string>();
            foreach (PrtObject obj in mExternal.EnabledPRTObjects)
            {
                int indx = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == obj.ConfigID);
                if (indx != -1)
                {
                    if (mInternal.AutoBacName) { names.Add(mInternal.EnabledBacObjects[indx].Prefix + mInternal.EnabledBacObjects[indx].Name); }
                    else
                    {
                        names.Add(mInternal.EnabledBacObjects[indx].Name);
                    }
                }
                else
                {
                    names.Add("-");
                }
            }
            mExternal.GenerateProfinetTAGFile(names);
        }

        /// <summary>
        /// Names are built as for the TAG file, plus one description per entry, with "-" for both
        /// when the BACnet partner is missing.
        /// </summary>
        private void GenerateProfinetUdtFile(object sender, EventArgs e)
        {
            if (!PreXBLActions(out string errorMessage))
            {
                SessionLog.WriteError(errorMessage);
            }
            List<string> names = new List<string>();
            List<string> descriptions = new List<string>();
            foreach (PrtObject obj in mExternal.EnabledPRTObjects)
            {
                int indx = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == obj.ConfigID);
                if (indx != -1)
                {
                    if (mInternal.AutoBacName) { names.Add(mInternal.EnabledBacObjects[indx].Prefix + mInternal.EnabledBacObjects[indx].Name); }
                    else
                    {
                        names.Add(mInternal.EnabledBacObjects[indx].Name);
                    }
                    descriptions.Add(mInternal.EnabledBacObjects[indx].Description);
                }
                else
                {
                    names.Add("-");
                    descriptions.Add("-");
                }
            }
            mExternal.GenerateProfinetUdtFile(names, descriptions);
        }

        /// <summary>
        /// The GSD file is generated from the PRT side alone, after the lists are rebuilt.
        /// </summary>
        private void GenerateProfinetGSDFile(object sender, EventArgs e)
        {
            if (!PreXBLActions(out string errorMessage))
            {
                SessionLog.WriteError(errorMessage);
            }
            mExternal.GenerateProfinetGSDFile();
        }

        /// <summary>
        /// The EIP L5X file is produced by the external method named GenerateProfinetL5XFile.
        /// </summary>
        private void GenerateEIPL5XFile(object sender, EventArgs e)
        {
            if (!PreXBLActions(out string errorMessage))
            {
                SessionLog.WriteError(errorMessage);
            }
            mExternal.GenerateProfinetL5XFile();
        }

        /// <summary>
        /// The EDS file is generated without first rebuilding the Enabled lists.
        /// </summary>
        private void GenerateEIPEDSFile(object sender, EventArgs e)
        {
            mExternal.GenerateEIPEDSFile();
        }

        /// <summary>
        /// The BACnet side decides through the ref flags whether a save and a grid refresh are
        /// needed.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needSave = false;
            bool needUpdate = false;
            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref needUpdate);
            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
            if (needUpdate)
            {
                UpdateSignalsGridView(string.Empty, e);
            }
        }

        /// <summary>
        /// These handlers forward the BACnet form's management buttons to the matching mInternal
        /// method; ManageSchedulers calls ManageSchedules.
        /// </summary>
        private void ManageMultistateValues(object sender, EventArgs e)
        {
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

        /// <summary>
        /// Shows the BACnet objects information modally, centred on its parent.
        /// </summary>
        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            using (var form = new frmObjectsInfo(mInternal))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Adjusts look-up table indexes after the table at a given index is removed: objects
        /// pointing at it get -1, and objects pointing higher shift down by one. With index 2,
        /// LutIndex 2 becomes -1, 5 becomes 4 and 1 stays 1. The sender's text must parse as an
        /// int. Each changed object is replaced by a new one built from it.
        /// </summary>
        private void UpdateLUTIdx(object sender, EventArgs e)
        {
            int lutIndexToRemove = Convert.ToInt32(sender.ToString());
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].LutIndex >= lutIndexToRemove)
                {
                    BACNetSrvObject obj = new BACNetSrvObject(mInternal.BacObjects[i]);
                    if (obj.LutIndex == lutIndexToRemove)
                    {
                        obj.LutIndex = -1;
                    }
                    else
                    {
                        if (obj.LutIndex != -1)
                        {
                            obj.LutIndex = obj.LutIndex - 1;
                        }
                    }
                    mInternal.BacObjects[i] = obj;
                }
            }
        }

        /// <summary>
        /// Checks protocol objects after modifications and checks that there isn't duplicates
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<BACNetSrvObject> bacObjects = mInternal.BacObjects.Where(x => x.Active).ToList();
            //Check duplicates name
            var duplicates = bacObjects
            .GroupBy(s => s.Name)
            .SelectMany(grp => grp.Skip(1));
            // Same names are allowed only when auto-naming is on and the prefixes differ. All
            // active objects are then compared again by prefix and name together.
            if (duplicates.Any())
            {
                if (mInternal.AutoBacName)
                {
                    //Check prefix + name
                    duplicates = bacObjects.GroupBy(s => new { s.Prefix, s.Name }).SelectMany(grp => grp.Skip(1));
                    if (duplicates.Any())
                    {
                        firstError = duplicates.ElementAt(0).ConfigID;
                        return Internal_BAC.Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    firstError = duplicates.ElementAt(0).ConfigID;
                    return Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }

            //Check duplicates ObjectId
            duplicates = bacObjects
            .GroupBy(s => s.ObjectID)
            .SelectMany(grp => grp.Skip(1).Take(1));

            if (duplicates.Any())
            {
                firstError = duplicates.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;
            }
            try
            {
                // Per-object checks stop at the first result other than "0". An exception is
                // logged and replaced by a generic message.
                for (int i = 0; i < bacObjects.Count; i++)
                {
                    string result = this.mInternal.CheckProjectObjects(bacObjects[i], ref firstError);
                    if (result != "0")
                    {
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return Internal_BAC.Resources.warning_generateObjectsColl;
            }
            return "0";
        }

        /// <summary>
        /// Strips up to two trailing line-break characters, so "...\r\n" loses both, then routes
        /// the line by its first character: "0" goes to the BACnet parser, which also fills
        /// optParam, and anything else goes to the PRT parser. On an exception, id and value are
        /// set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.StartsWith("0"))   //Bacnet protocol
                {
                    this.mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    this.mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            try
            {
                string returnedString;
                // Column index 2 selects the BACnet side and every other column selects PRT. The
                // priority is passed only to the BACnet builder.
                if (columnIndex == 2) //Internal BACnet -> Modify Signal
                {
                    returnedString = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else //External
                {
                    returnedString = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return returnedString;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                // On failure, an empty line is returned after logging.
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string returnedString;
                // The same column rule as CreateUpdateValueLine: only column 2 reads from BACnet.
                if (columnIndex == 2) //Internal BACnet -> Read Signal
                {
                    returnedString = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else //External
                {
                    returnedString = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return returnedString;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return "";
            }
        }

        public override String[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Returns the BACnet request first and the PRT request second. If either call
                // throws, both entries come back empty.
                return new String[] {mInternal.CreateInternalAskValueLine(objConfigID),
                        mExternal.CreateExternalAskValueLine(objConfigID)};
            }
            catch (Exception e)
            {
                String[] returnedString = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return returnedString;
            }
        }

        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Both lists are cleared before appending, so the imported rows fully replace the
            // configuration.
            mInternal.BacObjects.Clear();
            mExternal.PrtObjects.Clear();
            return AddObjectsFromExcel(excelRows, out firstError);
        }
        /// <summary>
        /// For each row, the BACnet object is read from column 0 and the PRT object from the column
        /// after the BACnet columns, each getting the current list length as its index. firstError
        /// holds the row being processed, so after an exception it names that row. Objects added
        /// before the failure stay in both lists. The method returns true on every path and reports
        /// problems only through the message boxes.
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i;
                    BACNetSrvObject newObjBac = mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.BacObjects.Count, false, false, true);
                    this.mInternal.BacObjects.Add(newObjBac);
                    PrtObject newObjExt = mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.PrtObjects.Count);
                    this.mExternal.PrtObjects.Add(newObjExt);
                }
                // The grid refresh is raised only after all rows were added.
                this.UpdateSignalsGridView(string.Empty, new EventArgs());
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                if (firstError == -1)
                {
                    MetroMessageBox.Show(Application.OpenForms[0], Resources.message_unableUpdate, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MetroMessageBox.Show(Application.OpenForms[0],
                    Resources.message_unableUpdateIndex + firstError.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            return true;
        }

        /// <summary>
        /// Validates an imported row in slices. The BACnet slice comes first, and ERROR returns
        /// immediately. Otherwise the PRT slice is checked and returned if its result ranks above
        /// the BACnet one, which relies on RowValidation values being ordered by severity. The
        /// BACnet message is then restored, the conversion cells are checked against the BACnet map
        /// tables, and that result is returned if it ranks above the PRT result. In all other cases
        /// the BACnet result is returned.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            //Create new temp row
            RowValidation worstValidation;
            DataGridViewRow tempRow = new DataGridViewRow();
            int objectIdx;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell dataCell = (DataGridViewCell)row.Cells[i].Clone();
                dataCell.Value = row.Cells[i].Value;
                tempRow.Cells.Add(dataCell);
                dataCell.ReadOnly = false;
            }
            worstValidation = mInternal.CheckThisExcelRow(tempRow, out errorMessage, out objectIdx);
            if (worstValidation != RowValidation.ERROR)
            {
                string errorToSave = errorMessage;
                tempRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell dataCell = (DataGridViewCell)row.Cells[i].Clone();
                    dataCell.Value = row.Cells[i].Value;
                    tempRow.Cells.Add(dataCell);
                    dataCell.ReadOnly = false;
                }
                RowValidation newValidation = mExternal.CheckThisExcelRow(tempRow, out errorMessage, out objectIdx);
                if (newValidation > worstValidation)
                {
                    return newValidation;
                }
                errorMessage = errorToSave;

                RowValidation conversionValidation = CheckConversionRowIntegrity(row, mInternal.MapTables);
                if (conversionValidation > newValidation)
                {
                    return conversionValidation;
                }
            }
            return worstValidation;
        }

        public override bool UploadXMLValuesFromXBL(XmlDocument projectFile, List<XblElement> xblInfo, XmlDocument xDoc)
        {
            try
            {
                // The project XML is addressed by fixed child positions, and the BACnet XBL node
                // is expected at position 2. Any mismatch throws, which is logged and returns
                // false.
                mInternal.UpdateXMLNodeFromXBL(projectFile.ChildNodes[1].ChildNodes[3], (XblNode)xblInfo[2], xDoc);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Update the current limitations based on the Appliction License from the box.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (Int32.TryParse(appLicense, out int number))
            {
                mInternal.MaxObjects = 1200;
                mExternal.MaxObjects = 1200;
            }

        }

        public override int GetMaxLicense()
        {
            // Fixed maximum license size.
            return 1200;
        }
        
        /// <summary>
        /// Returns an empty comment for the five listed license sizes and "-" for any other.
        /// Convert.ToInt32 turns null into 0, which gives "-", and throws on non-numeric text.
        /// </summary>
        internal static string GetLicenseComment(string license)
        {
            switch (Convert.ToInt32(license))
            {
                case 100:
                case 250:
                case 600:
                case 1200:
                case 3000:
                    return "";
                default:
                    return "-";
            }
        }

        /// <summary>
        /// BACnet columns are checked one by one, and all PRT columns share a single answer. Any
        /// later column allows multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowMultiChange = true;
            if (columnIndex < mInternal.ColumnsCount)//BACnet columns
            {
                allowMultiChange = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)//EIP columns
            {
                allowMultiChange = mExternal.CheckColumnMultiselect();
            }
            return allowMultiChange;
        }

        /// <summary>
        /// Runs the BACnet value check first, passing whether the object at rowIndex is analog.
        /// Only for column indexes greater than the BACnet and PRT column counts combined does it
        /// also require both sides to allow shared conversions between the first and current rows.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            //1. Object depending checks
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, true, JalvirixBACnet.ObjectIsAnalog(mInternal.BacObjects[rowIndex])))
            {
                return false;
            }

            //3. Conversions Enabled depending check
            if (columnIndex > (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count))
            {
                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Both sides must allow the conversion to be copied from the first selected row to this
        /// one.
        /// </summary>
        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        public override Protocols.InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // Passes the new IP and DHCP state to the BACnet side and always reports success.
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// BACnet columns are validated directly. PRT columns are shifted by the BACnet column
        /// count into the external side's own numbering, so with 10 BACnet columns, grid column 12
        /// is checked as column 2. Any later column is accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation validationError;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validationError);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validationError);
            }
            return true;
        }

        /// <summary>
        /// Runs after row edits, in this order: reapplies auto-names, syncs PRT Enabled from BACnet
        /// Active, recomputes offsets and blob sizes, pushes the four offset cells of every PRT
        /// object as read-only through UpdateThisSignal (addressed by ConfigID), updates the blob
        /// labels when a tab control is given, then updates trend logs and schedules. It returns
        /// true with a message for the first of those two that reports a change, so schedules are
        /// not updated in the same call when trend logs changed.
        /// </summary>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";
            //Update BacnetObject name
            if (mInternal.AutoBacName)
            {
                mInternal.UpdateBacName(true);
            }

            //Checking active
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                mExternal.PrtObjects[i].Enabled = mInternal.BacObjects[i].Active;
            }
            JalvirixPrt.CalculateOffsets(mExternal.PrtObjects, mExternal.AlignmentMode, _isProfinet, out int _inputBlobSize, out int _outputBlobSize);
            mExternal.InputBlobSize = _inputBlobSize;
            mExternal.OutputBlobSize = _outputBlobSize;

            for (int i = 0; i < mExternal.PrtObjects.Count; i++)
            {
                CellModificationModel cellModification = new CellModificationModel()
                {
                    ColIndex = mInternal.ColumnsCount + mExternal.COL_I_BYTEOFSSET,
                    ObjIndex = mExternal.PrtObjects[i].ConfigID,
                    NewValue = JalvirixPrt.GetStringFromValue(mExternal.PrtObjects[i].InputByteOffset),
                    ReadOnly = true
                };
                UpdateThisSignal(cellModification, new EventArgs());

                cellModification = new CellModificationModel()
                {
                    ColIndex = mInternal.ColumnsCount + mExternal.COL_I_BITOFSSET,
                    ObjIndex = mExternal.PrtObjects[i].ConfigID,
                    NewValue = JalvirixPrt.GetStringFromValue(mExternal.PrtObjects[i].InputBitOffset),
                    ReadOnly = true
                };
                UpdateThisSignal(cellModification, new EventArgs());

                cellModification = new CellModificationModel()
                {
                    ColIndex = mInternal.ColumnsCount + mExternal.COL_O_BYTEOFSSET,
                    ObjIndex = mExternal.PrtObjects[i].ConfigID,
                    NewValue = JalvirixPrt.GetStringFromValue(mExternal.PrtObjects[i].OutputByteOffset),
                    ReadOnly = true
                };
                UpdateThisSignal(cellModification, new EventArgs());

                cellModification = new CellModificationModel()
                {
                    ColIndex = mInternal.ColumnsCount + mExternal.COL_O_BITOFSSET,
                    ObjIndex = mExternal.PrtObjects[i].ConfigID,
                    NewValue = JalvirixPrt.GetStringFromValue(mExternal.PrtObjects[i].OutputBitOffset),
                    ReadOnly = true
                };
                UpdateThisSignal(cellModification, new EventArgs());
            }
            if (control != null)
            {
                // The labels show the sizes just stored by CalculateOffsets.
                control.l_prtInputBlob.Text = String.Format(Resources.prt_inputBloblSize, mExternal.InputBlobSize.ToString());
                control.l_prtOutputBlob.Text = String.Format(Resources.prt_outputBloblSize, mExternal.OutputBlobSize.ToString());
            }
            //Check tlog and schedules
            if (mInternal.TrendLogs.Count > 0)
            {
                // Trend logs are checked against the configured BACnet objects.
                if (mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_trendLogsModified;
                    return true;
                }
            }
            if (mInternal.Schedules.Count > 0)
            {
                if (mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_schedulesModified;
                    return true;
                }
            }
            return false;
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // Row checks for the BACnet slice are delegated; the PRT slice is checked separately
            // by CheckExternalRow.
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
           // Adds only the BACnet side's extra worksheet to the export.
           mInternal.GetExcelSheet(_workBookClosed);
        }

        public override void SetValidPasswordsTest()
        {
            // Sets a fixed BACnet password for tests.
            mInternal.Password = "admin";
        }

        /// <summary>
        /// Fixed capability flags for this gateway: it has an image, gateway information, licenses
        /// and order codes, but no model selector.
        /// </summary>
        public override bool HasGatewayImage { get { return true; } }

        public override bool HasModelSelector { get { return false; } }

        public override bool HasGatewayInformation { get { return true; } }

        public override bool HasSupportedLicenses { get { return true; } }

        public override bool HasSupportedOrderCodes { get { return true; } }

        public override string GetImagePath
        {
            get
            {
                // No image path is provided.
                return null;
            }
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // Offers a single license option.
            return new String[] { "1200 points" };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The order code is chosen only by the external protocol.
            if (_isProfinet)
            {
                return new String[] { "INBACPRT***vv00" };
            }
            else
            {
                return new String[] { "INBACEIP***vv00" };
            }
        }

    }
}
