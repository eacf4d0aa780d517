/*
 * Joins an I4B internal protocol (mInternal) with an MBM external protocol (mExternal) into one
 * project. Each signal is a pair, I4BObjects[i] with MbmObjects[i], and most methods rely on the
 * two lists having equal length, equal order and ConfigID equal to list position. Grid rows follow
 * the same split: internal columns first, then external columns at offset mInternal.ColumnsCount,
 * then two optional conversion cells. Form events add, change or remove devices, widgets and
 * nodes, keep both lists in step, and then raise UpdateNeedSave and UpdateSignalsGridView. Before
 * export, PreXBLActions builds the enabled lists, cross-links external IDs between the two sides
 * and mounts the conversion tables.
 */
using QuameTix.Common;
using QuameTix.Protocols;
using QuameTix.Protocols.I4B;
using QuameTix.Protocols.I4B.Internal;
using QuameTix.Protocols.I4B.Widget;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using MetroFramework;
using SelroTor;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project that pairs the I4B internal side with the MBM external side; the base class supplies
    /// mFilters, mOperations, mRemappings, the link table and the shared checks.
    /// </summary>
    public class JalvirixProjectI4BMbm: IntesisProject
    {
        #region Attributes
        /// <summary>
        /// Fixed application identifier reported for every project of this class.
        /// </summary>
        public override AppId ApplicationID
        {
            get
            {
                return AppId.IBOX_I4B_485_TCP;
            }
        }
        /// <summary>
        /// Internal side; its I4BObjects list is index-paired with mExternal.MbmObjects, so every
        /// insert, delete, sort or move must be mirrored on the other list.
        /// </summary>
        public Protocols.I4B.Internal.InternalI4B mInternal { get; set; }
        /// <summary>
        /// External side; holds the MBM objects plus the RTU and TCP node lists whose devices the
        /// signals point to through Port and DeviceIndex.
        /// </summary>
        public QuameTix.Protocols.MB.External.ExternalMbm  mExternal { get; set; }
        /// <summary>
        /// Communication object stored by InitializeInternalComms and later handed to
        /// mInternal.LoadFormOptions; it stays null until InitializeInternalComms has run.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// These four events are invoked directly by the handlers below, so the hosting view must
        /// subscribe before any form or protocol event reaches this project.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;

        #endregion

        /// <summary>
        /// Builds both protocol sides and forwards their grid and auto-enumeration events to this
        /// project's own events; the external side is told that its internal partner is STCLOUD.
        /// </summary>
        public JalvirixProjectI4BMbm(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true): base(_internal, _external, initializeForm)
        {
            //Create Objects
            bool minkits = false;
            // Always false here; passed on to InternalI4B together with the form flag.
            mInternal = new InternalI4B(minkits, initializeForm);
            // Internal grid refreshes are re-raised as UpdateSignalsGridView through
            // UpdateSignals.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mExternal = new ExternalMbm(Internal_Protocol.STCLOUD, initializeForm);
            // External single-cell updates are re-raised as UpdateThisSignalGridView with the
            // CellModificationModel as sender.
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            // Adds the two OEM codes this project accepts to the inherited list.
            OemCodes.Add(0);
            OemCodes.Add(5);
        }

        #region XML protocol parser

        /// <summary>
        /// The XML loaders and writers below hand the node straight to the matching protocol side;
        /// this project keeps no XML state of its own.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }
        public override void ParseExternalProtocol(XmlNode node)
        {
            // The external parser takes an extra boolean, passed here as false.
            mExternal.ParseProtocolXML(node, false);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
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
            // The external XBL builder takes an extra integer argument, passed here as -1.
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Prepares the enabled object lists and cross-links their external IDs before export.
        /// Non-virtual pairs end up in EnabledMbmObjects, virtual ones in EnabledMBMErrorObjects.
        /// Each enabled I4B object gets an MBM-derived ID, and each enabled MBM object (or its
        /// device or RTU node) gets an I4B-derived ID. Returns false with an empty messageError if
        /// a ConfigID cannot be matched, and false with a resource message if anything throws.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            try
            {
                messageError = "";
                // Starts an empty link table; MountWidgetsExternalIDs fills it further down.
                ProjectLinkTable = new LinkTable();
                mInternal.EnabledI4BObjects = new List<I4BObject>();
                mInternal.EnabledDevices = new List<I4BDevice>();
                mInternal.EnabledWidgets = new List<I4BWidget>();
                mExternal.EnabledMbmObjects = new List<MbmObject>();
                mExternal.EnabledRtuNodes = new List<MbmRtuNode>();
                mExternal.EnabledTCPNodes = new List<MbmTcpNode>();
                mExternal.EnabledMBMErrorObjects = new List<MbmObject>();

                // Clears the node-level read-signal index on every RTU node, so only nodes whose
                // virtual signal is enabled in this export get a value in the second pass below.
                foreach (MbmRtuNode rtuNode in mExternal.RtuNodes)
                {
                    rtuNode.IdxPollReadSignal = -1;
                }

                //Ignore objects that are currently not enabled
                for (int i = 0; i < mInternal.I4BObjects.Count; i++)
                {
                    // The same index i is read from both lists, which holds only while I4BObjects
                    // and MbmObjects are the same length and order; a pair is kept only if the I4B
                    // object is enabled and both sides report its device as enabled.
                    if (mInternal.I4BObjects[i].Enabled && mInternal.IsEnabledDevice(mInternal.I4BObjects[i]) && mExternal.IsEnabledDevice(mExternal.MbmObjects[i]))
                    {
                        if (!mExternal.MbmObjects[i].IsVirtual)
                        {
                            // The I4B copy temporarily gets its position in the enabled list as
                            // ExternalID, and the MBM copy stores that same position; for example
                            // the third kept pair gets 2 on both sides.
                            mInternal.EnabledI4BObjects.Add(new I4BObject(mInternal.I4BObjects[i]) { ExternalID = mInternal.EnabledI4BObjects.Count });
                            mExternal.EnabledMbmObjects.Add(new MbmObject(mExternal.MbmObjects[i]) { ExternalID = mInternal.EnabledI4BObjects.Count - 1 });
                        }
                        else
                        {
                            // Virtual pairs keep ExternalID -1 on the I4B copy for now, while the
                            // MBM copy goes to the error list and stores the position of its I4B
                            // partner; the node-level loop below reads that position back.
                            mInternal.EnabledI4BObjects.Add(new I4BObject(mInternal.I4BObjects[i]) { ExternalID = -1 });
                            mExternal.EnabledMBMErrorObjects.Add(new MbmObject(mExternal.MbmObjects[i]) { ExternalID = mInternal.EnabledI4BObjects.Count - 1 });
                        }
                    }
                }
                mExternal.CreateEnabledDevicesList();

                // After this sort, positions in EnabledMbmObjects no longer match positions in
                // EnabledI4BObjects, which is why the loop below pairs objects by ConfigID.
                mExternal.SortMBMArray();

                for (int i = 0; i < mExternal.EnabledMbmObjects.Count; i++)
                {
                    I4BObject i4bObject = mInternal.EnabledI4BObjects.Find(x => x.ConfigID == mExternal.EnabledMbmObjects[i].ConfigID);
                    if (i4bObject != null)
                    {
                        // The I4B partner's ExternalID is rebuilt from the MBM object, its
                        // position i in the sorted list and the number of enabled RTU nodes,
                        // replacing the temporary position set above.
                        i4bObject.ExternalID = IntesisMb.ConstructMBMExternalID(mExternal.EnabledMbmObjects[i], i, mExternal.EnabledRtuNodes.Count);
                    }
                    else
                    {
                        // A sorted MBM object without an I4B partner with the same ConfigID aborts
                        // the preparation; messageError stays empty.
                        SessionLog.WriteError("mbmObejct is null");
                        return false;
                    }
                }

                for (int i = 0; i < mExternal.EnabledMBMErrorObjects.Count; i++)
                {
                    // Only node-level error objects (DeviceIndex -1) are handled here, with -1
                    // passed as position; device-level error objects get their link in the second
                    // pass.
                    if (mExternal.EnabledMBMErrorObjects[i].DeviceIndex == -1)
                    {
                        int indexOfErrObejctInList = mExternal.EnabledMBMErrorObjects[i].ExternalID;
                        // ExternalID of the error object still holds its partner's position in
                        // EnabledI4BObjects, so it is used directly as the index into that list.
                        mInternal.EnabledI4BObjects[indexOfErrObejctInList].ExternalID = IntesisMb.ConstructMBMExternalID(mExternal.EnabledMBMErrorObjects[i], -1, mExternal.EnabledRtuNodes.Count);
                    }                  
                }

                // Must run before the second pass, which indexes EnabledWidgets by each object's
                // WidgetIdx.
                mInternal.CreateEnabledDevicesWidgetsList();

                // Runs after the external IDs are set and before widget IDs are mounted into the
                // link table.
                CreateConversionsTable();
                mInternal.MountWidgetsExternalIDs(ProjectLinkTable);

                // Second pass, opposite direction: each enabled I4B object writes an ID built from
                // itself and its widget into its MBM partner, or into the device or RTU node that
                // owns the error signal.
                foreach (I4BObject i4bObject in mInternal.EnabledI4BObjects)
                {
                    if (mExternal.EnabledMbmObjects.Any(x => x.ConfigID == i4bObject.ConfigID))
                    {
                        MbmObject mbmObject = mExternal.EnabledMbmObjects.Find(x => x.ConfigID == i4bObject.ConfigID);
                        if (mbmObject != null)
                        {
                            // Write-only I4B signals give their MBM partner ExternalID -1 instead
                            // of a constructed ID.
                            if (i4bObject.RWMode == I4BObjectRWMode.WRITE)
                            {
                                //For Write only signals force the standard BAS "not used" external Id = -1
                                mbmObject.ExternalID = -1;
                            }
                            else
                            {
                                mbmObject.ExternalID = JalvirixI4B.ConstructI4BExternalID(i4bObject, mInternal.EnabledWidgets[i4bObject.WidgetIdx]);
                            }
                        }
                    }
                    else if (mExternal.EnabledMBMErrorObjects.Any(x => x.ConfigID == i4bObject.ConfigID))
                    {
                        var mbmObject = mExternal.EnabledMBMErrorObjects.Find(x => x.ConfigID == i4bObject.ConfigID);
                        if (mbmObject != null)
                        {
                            //Case it is device comm error, save the external ID on device comm error
                            if (mbmObject.DeviceIndex != -1)
                            {
                                var indexInEnabledDevices = IntesisMb.GetEnabledDeviceFromObject(mbmObject, mExternal.EnabledRtuNodes, mExternal.EnabledTCPNodes);
                                indexInEnabledDevices.ErrExternalID = JalvirixI4B.ConstructI4BExternalID(i4bObject, mInternal.EnabledWidgets[i4bObject.WidgetIdx]);
                            }
                            else //Case it is a Comms Error from RTU Node, save the external ID into RTU Array
                            {
                                mExternal.RtuNodes[mbmObject.Port].IdxPollReadSignal = JalvirixI4B.ConstructI4BExternalID(i4bObject, mInternal.EnabledWidgets[i4bObject.WidgetIdx]);
                            }
                        }
                    }
                    else
                    {
                        // An enabled I4B object with no MBM partner in either enabled list aborts
                        // the preparation.
                        SessionLog.WriteError("mbmObject is null");
                        return false;
                    }
                }

                // Poll records are rebuilt on every call and stay empty unless polling is enabled,
                // in which case they are generated from the stored maximum and missing register
                // settings.
                mExternal.EnabledPollRecords = new List<PollRecord>();
                if (mExternal.PollRecordsEnabled)
                {
                    mExternal.EnabledPollRecords = mExternal.GenerateAllPollRecords(mExternal.PollRecordMaxReg, mExternal.PollRecordMissReg);
                }

                return true;
            }
            catch (Exception e)
            {
                // Any exception is logged and reported through a resource message, and the enabled
                // lists are left however far they had been built.
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
        }

        /// <summary>
        /// Appends one remapping and one conversion per qualifying signal of each enabled widget to
        /// the given lists. Each conversion's index is operations.Count at the moment it is
        /// created, which is the position it takes when appended at the end of that iteration. For
        /// example, with 5 operations already present, the next signal's conversion and every
        /// ConversionId recorded for it carry index 5.
        /// </summary>
        internal void MountObjectRemappings(List<Conversion> operations, List<RemapLut> remappings)
        {
            //Mount the tables
            for (int i = 0; i < mInternal.EnabledWidgets.Count; i++)
            {
                // Selects the enabled signals whose WidgetIdx equals this widget's position, so
                // WidgetIdx is read as an index into EnabledWidgets, as in PreXBLActions.
                List<I4BObject> signals = mInternal.EnabledI4BObjects.Where(x => x.WidgetIdx == i).ToList();
                switch (mInternal.EnabledWidgets[i].Type)
                {
                    case I4BWidgetType.ENUMERATION:
                        foreach (I4BObject signal in signals)
                        {
                            RemapLut currentRemap = JalvirixI4B.GenerateObjectRemapping(mInternal.EnabledWidgets[i], signal);
                            int indexOfRemap;
                            // Equal remappings are shared: an existing match returns its index;
                            // otherwise the new one gets the next index and is appended, so two
                            // signals with the same table point to the same remap.
                            if (!currentRemap.CheckIfContained(remappings, out indexOfRemap))
                            {
                                indexOfRemap = remappings.Count;
                                currentRemap.Index = indexOfRemap;
                                remappings.Add(currentRemap);
                            }
                            bool inverted = false;
                            // The inversion flag for the conversion comes from the widget's
                            // enumeration configuration.
                            if (mInternal.EnabledWidgets[i].EnumConfig.UseInverseDefault())
                            {
                                inverted = true;
                            }
                            Conversion currentConv = JalvirixI4B.GenerateObjectConversion(operations.Count, indexOfRemap, inverted, false);
                            if (signal.IsControl)
                            {
                                // Control signals reference the conversion non-inverted on the I4B
                                // side.
                                signal.OperationIDs.Add(new ConversionId { ConversionIndex = (short)operations.Count, IsInverted = false });
                            }
                            if (!signal.Virtual)
                            {
                                //Search the index of the MBM object wath the same configID than the I4B object and store it in the MBM object
                                int mbmIndex = mExternal.EnabledMbmObjects.FindIndex(x => x.ConfigID == signal.ConfigID);
                                if (IntesisMb.ObjectIsReadable(mExternal.EnabledMbmObjects[mbmIndex]))
                                {
                                    mExternal.EnabledMbmObjects[mbmIndex].OperationIDs.Add(new ConversionId { ConversionIndex = (short)operations.Count, IsInverted = true });
                                }
                            }
                            else
                            {
                                // Virtual signals are looked up in the error list instead, with
                                // the same readability rule.
                                int mbmIndex = mExternal.EnabledMBMErrorObjects.FindIndex(x => x.ConfigID == signal.ConfigID);
                                if (IntesisMb.ObjectIsReadable(mExternal.EnabledMBMErrorObjects[mbmIndex]))
                                {
                                    mExternal.EnabledMBMErrorObjects[mbmIndex].OperationIDs.Add(new ConversionId { ConversionIndex = (short)operations.Count, IsInverted = true });
                                }
                            }
                            // Appended last, so the index used by the ConversionIds above matches
                            // this conversion's position.
                            operations.Add(currentConv);
                        }
                        break;
                    // Binary widgets create a conversion only for control signals; a status-only
                    // binary signal adds neither a conversion nor a remapping.
                    case I4BWidgetType.BINARY:
                        foreach (var signal in signals)
                        {
                            RemapLut currentRemap = JalvirixI4B.GenerateObjectRemapping(mInternal.EnabledWidgets[i], signal);
                            bool alreadyExists = true;
                            int indexOfRemap;
                            // On a miss the new remap gets the next index, but it is appended only
                            // inside the control branch, so the index stays valid only because
                            // both happen together.
                            if (!currentRemap.CheckIfContained(remappings, out indexOfRemap))
                            {
                                alreadyExists = false;
                                currentRemap.Index = remappings.Count;
                                indexOfRemap = remappings.Count;
                            }
                            if (signal.IsControl)
                            {
                                Conversion currentConv = JalvirixI4B.GenerateObjectConversion(operations.Count, indexOfRemap, false, false);
                                {
                                    ConversionId conversionId = new ConversionId();
                                    conversionId.ConversionIndex = (short)operations.Count;
                                    conversionId.IsInverted = false;
                                    signal.OperationIDs.Add(conversionId);
                                }
                                if (!alreadyExists)
                                {
                                    remappings.Add(currentRemap);
                                }
                                operations.Add(currentConv);
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Runs MountObjectRemappings on the stored lists to publish ActiveMappings and
        /// ActiveConversions, then puts the stored filters, operations and remappings back to their
        /// earlier contents. The entries added for export therefore do not stay in the saved
        /// project lists.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // Snapshots taken with ToList are new lists, so appending to mOperations and
                // mRemappings later does not change them.
                List<Conversion> ListFilters = mFilters.ToList();
                List<Conversion> ListOperations = mOperations.ToList();
                List<RemapLut> ListRemaps = mRemappings.ToList();

                MountObjectRemappings(mOperations, mRemappings);

                // ActiveMappings keeps the list that received the appended remaps; assigning the
                // snapshot to mRemappings afterwards changes only the field, not ActiveMappings.
                ActiveMappings = mRemappings;
                ActiveConversions = new List<Conversion>();
                // Each side fills ActiveConversions from the filters and the extended operations
                // list, internal side first.
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);

                mFilters = ListFilters;
                mOperations = ListOperations;
                mRemappings = ListRemaps;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// Reads time-zone settings from the second XBL element, which must be an XblNode; a
        /// shorter list or another element type throws and gives false.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                UpdateTimeZoneParametersFromXBL((XblNode)xblInfo[1]);
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Maps the license string to device limits shared by both sides; objects are capped at
        /// 3000 in every case. Numeric 4, 8, 16 and 32 give that many devices, -1 gives 32, and any
        /// other number gives 4; a non-numeric string gives 32. For example "8" gives 8 devices and
        /// 96 widgets, while "10" gives 4 devices.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int numAppLicense;
            if (int.TryParse(appLicense, out numAppLicense))
            {
                switch (numAppLicense)
                {
                    case -1:
                        mInternal.MaxDevices = 32;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 32;
                        break;
                    case 4:
                        mInternal.MaxDevices = 4;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 4;
                        break;
                    case 8:
                        mInternal.MaxDevices = 8;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 8;
                        break;
                    case 16:
                        mInternal.MaxDevices = 16;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 16;
                        break;
                    case 32:
                        mInternal.MaxDevices = 32;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 32;
                        break;
                    default:
                        mInternal.MaxDevices = 4;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 4;
                        break;
                }
            }
            else
            {
                mInternal.MaxDevices = 32;
                mInternal.MaxObjects = 3000;
                mExternal.MaxObjects = 3000;
                mExternal.MaxDevices = 32;
            }
            // Widgets are limited to twelve per internal device, for example 16 devices allow 192
            // widgets.
            if (mInternal.MaxDevices != -1)
                mInternal.MaxWidgets = 12 * mInternal.MaxDevices;
        }

        /// <summary>
        /// Highest license value this project reports.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 32;
        }

        /// <summary>
        /// Counts I4B objects that are enabled and whose internal and external devices are both
        /// enabled; IsEnabledObject takes the ConfigID as a list position.
        /// </summary>
        public override int GetActiveSignals()
        {
            int count = 0;
            foreach (I4BObject signal in mInternal.I4BObjects.Where(x => IsEnabledObject(x.ConfigID)))
            {
                if (signal.Enabled)
                    count++;
            }
            return count;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Fixed signal limit reported when no device is connected.
        /// </summary>
        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            // Re-raises the internal refresh with string.Empty as sender.
            UpdateSignalsGridView(string.Empty, e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The external side must send a CellModificationModel; any other sender makes the cast
            // throw.
            CellModificationModel cmm = (CellModificationModel)sender;
            UpdateThisSignalGridView(cmm, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Builds one row per config index in the form internal cells, external cells, and then two
        /// conversion cells when conversions are enabled. Each row is colored and has its read-only
        /// rules applied before the next one is built. On any exception the rows output is null and
        /// the message carries the exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> tableRows = new List<DataGridViewRow>();
            try
            {
                //Create each row that will be added to the data grid view
                for (int idxConfig = 0; idxConfig < mInternal.I4BObjects.Count; idxConfig++)
                {
                    DataGridViewRow tempDataRow = new DataGridViewRow();

                    // The loop index is the config index for both sides, so rows keep the same
                    // order as the paired lists.
                    mInternal.PopulateRow(ref tempDataRow, idxConfig, false);
                    mExternal.PopulateRow(ref tempDataRow, idxConfig);
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref tempDataRow, idxConfig);
                    }

                    Color foreColor = GetRowForeColor(idxConfig);
                    foreach (DataGridViewCell cell in tempDataRow.Cells)
                    {
                        // Virtual rows take the virtual background color; other rows turn white
                        // only when the second cell's value converts to true, and keep their
                        // default background otherwise. Every cell gets the row's fore color from
                        // GetRowForeColor.
                        if (mInternal.I4BObjects[idxConfig].Virtual) cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(tempDataRow.Cells[1].Value)) cell.Style.BackColor = Color.White;
                        cell.Style.ForeColor = foreColor;
                    }
                    tableRows.Add(tempDataRow);
                    // Applies the read-only rules to the row just added, with -1 as the changed
                    // column.
                    CheckThisRowSpecific(tempDataRow, -1, tableRows.Count - 1);

                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }
            rows = tableRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Sets read-only rules on one row. The first cell holds the 1-based config index, and
        /// external columns are addressed as mInternal.ColumnsCount plus the external column
        /// constant. For example, with 6 internal columns, external column 2 is cell 8.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            int configIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            bool isVirtual = mInternal.I4BObjects[configIndex].Virtual;

            // Virtual rows lock every editable external cell, plus the first cell after the
            // external columns, which is the conversion text cell when conversions are shown.
            if (isVirtual)
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVICE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_READ].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_WRITE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DATALENGTH].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_FORMAT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BYTEORDER].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_ADDRESS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BITLENGHT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }

            // The Format cell's text decides which size fields apply: a value starting with "4"
            // locks data length and leaves bit and bit length editable, and any other value locks
            // bit and bit length.
            if (!dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_FORMAT].Value.ToString().StartsWith("4"))
            {
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BITLENGHT].ReadOnly = true;
            }
            else dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DATALENGTH].ReadOnly = true;
            // Base is locked on every row.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_BASE].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Method PopulateExtraParameters, adds the conversion cells of the signal defined to the row
        /// </summary>
        /// <param name="row">Row where the cells will go</param>
        /// <param name="idxConfig">Is the index of the signal in mInternal.I4BObjects and mExternal.MbmObjects</param>
        private void PopulateExtraParameters(ref DataGridViewRow row, int idxConfig)
        {
            // The button cell's click handler looks up its row again when clicked rather than
            // trusting the captured index, because rows can be moved or renumbered after the cell
            // is built.
            DataGridViewTextButtonCell buttonCell;

            DataGridViewTextBoxCell textCell = new DataGridViewTextBoxCell();
            textCell.Value = "";

            buttonCell = new DataGridViewTextButtonCell();
            buttonCell.ButtonClickHandler += delegate (object o, TextButton.TextButtonEventArgs e)
            {
                Control button = (Control)o;
                // The button's grandparent is taken to be the grid; the first selected cell gives
                // the row, and the cell just left of it is the conversion text cell.
                DataGridViewCell selCell = ((DataGridView)button.Parent.Parent).SelectedCells[0];
                // Overwrites the captured idxConfig with the row's 1-based ID minus one, so the
                // dialog edits the pair shown in that row now.
                idxConfig = Convert.ToInt32(selCell.OwningRow.Cells[0].Value) - 1;
                DataGridViewCell rowCell = ((DataGridView)button.Parent.Parent).Rows[selCell.RowIndex].Cells[selCell.ColumnIndex - 1];

                // The dialog works on ConversionObject wrappers built from the pair; the pair is
                // replaced only when the dialog reports SaveResults.
                ConversionObject iObj = new ConversionObject(mInternal.I4BObjects[idxConfig]);
                ConversionObject eObj = new ConversionObject(mExternal.MbmObjects[idxConfig]);

                using (frmSelectConversion frmSelectConversion = new frmSelectConversion(mFilters, mOperations, iObj, eObj, Internal_Protocol.STCLOUD, External_Protocol.MBM))
                {
                    frmSelectConversion.StartPosition = FormStartPosition.CenterParent;
                    frmSelectConversion.ShowDialog();

                    if (frmSelectConversion.SaveResults)
                    {
                        mInternal.I4BObjects[idxConfig] = JalvirixConversion.ReplaceConversions(mInternal.I4BObjects[idxConfig], frmSelectConversion.InternalObject);
                        mExternal.MbmObjects[idxConfig] = JalvirixConversion.ReplaceConversions(mExternal.MbmObjects[idxConfig], frmSelectConversion.ExternalObject);
                        // If any filter or operation remains on either side, the text cell gets
                        // the encoded conversion string and the button reads as enabled; otherwise
                        // the text is cleared and the button shows "-".
                        if (frmSelectConversion.InternalObject.FilterIDs.Count != 0 || frmSelectConversion.InternalObject.OperationIDs.Count != 0
                            || frmSelectConversion.ExternalObject.FilterIDs.Count != 0 || frmSelectConversion.ExternalObject.OperationIDs.Count != 0)
                        {
                            rowCell.Value = JalvirixConversion.CreateStringFromConversions(frmSelectConversion.InternalObject.FilterIDs, frmSelectConversion.InternalObject.OperationIDs
                                , frmSelectConversion.ExternalObject.FilterIDs, frmSelectConversion.ExternalObject.OperationIDs, -1);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            rowCell.Value = "";
                            e.Text = "-"; ;
                        }
                        // Marks the project as needing a save only after a saved dialog; a
                        // cancelled dialog still marks the click as handled.
                        UpdateNeedSave("", e);
                    }
                }
                e.Handled = true;
            };

            // Sets the cells' first state from the pair's current filters and operations, using
            // the same rule the click handler uses.
            if (mInternal.I4BObjects[idxConfig].FilterIDs.Count != 0 || mInternal.I4BObjects[idxConfig].OperationIDs.Count != 0
                || mExternal.MbmObjects[idxConfig].FilterIDs.Count != 0 || mExternal.MbmObjects[idxConfig].OperationIDs.Count != 0)
            {
                textCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.I4BObjects[idxConfig].FilterIDs, mInternal.I4BObjects[idxConfig].OperationIDs
                    , mExternal.MbmObjects[idxConfig].FilterIDs, mExternal.MbmObjects[idxConfig].OperationIDs, -1);
                buttonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                buttonCell.Value = "-";
            }

            // The text cell is added before the button cell; SaveConversionsFromRow and the click
            // handler both depend on that order.
            row.Cells.Add(textCell);
            row.Cells.Add(buttonCell);
            // Virtual signals cannot open the conversion dialog.
            if (mInternal.I4BObjects[idxConfig].Virtual)
                buttonCell.ReadOnly = true;
        }

        /// <summary>
        /// Writes an edited grid row back into the pair at the row's 1-based ID minus one. The
        /// internal and external column ranges are copied into separate temporary rows for each
        /// side's SaveThisRow, and then the conversion text is parsed. Cells are cloned because a
        /// DataGridViewCell can belong to only one row, and the value is assigned explicitly after
        /// each clone.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempRow = new DataGridViewRow();
            int idx = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int c = 0; c < mInternal.GetInternalCols().Count; c++)
            {
                DataGridViewCell myCell = (DataGridViewCell)oldDataRow.Cells[c].Clone();
                myCell.Value = oldDataRow.Cells[c].Value;
                tempRow.Cells.Add(myCell);
            }
            mInternal.SaveThisRow(tempRow, idx);

            tempRow = new DataGridViewRow();
            // External cells start right after the internal ones and span the external column
            // count.
            for (int c = mInternal.GetInternalCols().Count; c < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; c++)
            {
                DataGridViewCell myCell = (DataGridViewCell)oldDataRow.Cells[c].Clone();
                myCell.Value = oldDataRow.Cells[c].Value;
                tempRow.Cells.Add(myCell);
            }
            mExternal.SaveThisRow(tempRow, idx);
            SaveConversionsFromRow(oldDataRow, idx);
        }
        /// <summary>
        /// Parses the conversion text from the second-to-last cell four times; the two flags choose
        /// side and filter-or-operation, matching the list each result is assigned to.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.I4BObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.I4BObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.MbmObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.MbmObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// Adds one empty signal pair. With indexRow -1 or an empty list the pair is appended with
        /// ConfigID equal to the count, and a fully populated row is returned. Otherwise the IDs
        /// after indexRow are shifted by IncrementIdxConfig, the new pair takes ConfigID one above
        /// the object at indexRow, and both lists are re-sorted by ConfigID so it lands right after
        /// that row. In that case the returned row is empty.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow row;
            if (indexRow == -1 || mInternal.I4BObjects.Count == 0)
            {
                mInternal.CreateI4BObject(mInternal.I4BObjects.Count, mInternal.I4BObjects.Count, "", true, -1, -1, -1);
                mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, -1, -1, 3, 6, 16, 0, 0, 0, 1, 0, false, false, 0);
                row = new DataGridViewRow();
                // The internal row uses MbmObjects.Count - 1 and the external row I4BObjects.Count
                // - 1; these are the same position while the lists stay the same length.
                mInternal.PopulateRow(ref row, mExternal.MbmObjects.Count - 1, false);
                mExternal.PopulateRow(ref row, mInternal.I4BObjects.Count - 1);
                if (ConversionsEnabled())
                {
                    PopulateExtraParameters(ref row, mInternal.I4BObjects.Count - 1);
                }
            }
            else
            {
                // Both sides must be shifted by the same amount before the new pair is created, so
                // the re-sort keeps them aligned.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);
                int newID = mInternal.I4BObjects[indexRow].ConfigID + 1;
                mInternal.CreateI4BObject(newID, newID, "", true, -1, -1, -1);
                mExternal.CreateMBMObject(newID, newID, -1, -1, 3, 6, 16, 0, 0, 0, 1, 0, false, false, 0);
                // Sorting by ConfigID restores position equals ConfigID on both lists after the
                // insert.
                mInternal.I4BObjects = mInternal.I4BObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
                row = new DataGridViewRow();
            }
            return row;
        }

        /// <summary>
        /// Inserts count empty pairs after indexRow in the same way as CreateNewRow, but with false
        /// as the fourth internal argument and no row building; with indexRow -1 nothing happens.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);
                int newID = mInternal.I4BObjects[indexRow].ConfigID + 1;
                // New IDs run from one above the object at indexRow; for example, with ConfigID 4
                // at indexRow and count 3, IDs 5, 6 and 7 are created.
                for (int i = newID; i < newID + count; i++)
                {
                    mInternal.CreateI4BObject(i, i, "", false, -1, -1, -1);
                    mExternal.CreateMBMObject(i, i, -1, -1, 3, 6, 16, 0, 0, 0, 1, 0, false, false, 0);
                }
                mInternal.I4BObjects = mInternal.I4BObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
            }

        }

        /// <summary>
        /// Removes the pair at a list position and renumbers both lists so that ConfigID and
        /// ExternalID equal the new position again. For example, deleting position 2 of five pairs
        /// turns the former 3 and 4 into 2 and 3. Callers that delete several objects must allow
        /// for this renumbering.
        /// </summary>
        public override void DeleteObject(int index)
        {
            // Deleting objects from Internal
            mInternal.I4BObjects.RemoveAt(index);
            // Deleting objects from External
            mExternal.MbmObjects.RemoveAt(index);

            foreach (I4BObject iObj in mInternal.I4BObjects)
            {
                // IndexOf walks the list for each element, so renumbering costs grow with the
                // square of the list length.
                iObj.ConfigID = (short)mInternal.I4BObjects.IndexOf(iObj);
                iObj.ExternalID = (short)mInternal.I4BObjects.IndexOf(iObj);  // By now are the same
            }

            foreach (MbmObject mObj in mExternal.MbmObjects)
            {
                mObj.ConfigID = (short)mExternal.MbmObjects.IndexOf(mObj);
                mObj.ExternalID = (short)mExternal.MbmObjects.IndexOf(mObj); // By now are the same
            }
        }

        /// <summary>
        /// Fixed objects cannot be removed from the grid.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.I4BObjects[index].Fixed)
                return false;
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.I4BObjects[index].Virtual)
                return true;
            return false;
        }

        /// <summary>
        /// Rows whose internal or external device is disabled are drawn in the disabled color.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mInternal.IsEnabledDevice(mInternal.I4BObjects[objectIndex]) || !mExternal.IsEnabledDevice(mExternal.MbmObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }

            return Color.Black;
        }

        /// <summary>
        /// Moves the pair one step in both lists and always reports one row moved.
        /// </summary>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            MoveRowByOne(index, move);
            return 1;
        }

        /// <summary>
        /// Move a row from mInternal.I4BObjects and mExternal.MbmObjects in the index position to the right or left given by 'move' enumerator.
        /// </summary>
        /// <param name="index">Index of the row to be moved</param>
        /// <param name="move">Enumerator to select move left or right</param>
        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }

        /// <summary>
        /// Runs the project checks in a fixed order and stops at the first failure: IP settings, at
        /// least one usable signal, internal parameters, external parameters, license, and then
        /// each object. error tells the caller which group failed, and for SIGNAL failures
        /// firstError holds the config index.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            showWarning = false;
            warningMessage = "";
            //Check IP data
            errorMessage = "";
            if (!CheckIpConfig(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckMinimumObjectsEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            // When the internal parameter check fails, the method returns true with error GENERAL
            // and an empty errorMessage; showWarning and warningMessage keep whatever that check
            // set.
            if (!mInternal.CheckI4BParams(out showWarning, out warningMessage))
            {
                errorMessage = "";
                error = ErrorCheckProject.GENERAL;
                return true;
            }
            if (!mExternal.CheckMBMParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            // CheckLicense rebuilds the enabled lists, so it must run before any PreXBLActions
            // that is meant to keep them.
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            if (!CheckObjects(ref firstError, out errorMessage))
            {
                // If the object check fails but leaves firstError at -1, the project is reported
                // as passing with NO_ERROR.
                if (firstError == -1)
                {
                    error = ErrorCheckProject.NO_ERROR;
                    return true;
                }
                error = ErrorCheckProject.SIGNAL;
                return false;
            }

            error = ErrorCheckProject.NO_ERROR;
            return true;
        }

        /// <summary>
        /// True when at least one enabled I4B object on an enabled device has a non-virtual MBM
        /// partner with the same ConfigID on an enabled device.
        /// </summary>
        private bool CheckMinimumObjectsEnabled()
        {
            var i4bObjectsEnabled = mInternal.I4BObjects.Where(x => x.Enabled && mInternal.IsEnabledDevice(x)).ToList();
            var enabledMbmObjects = mExternal.MbmObjects.Where(x => !x.IsVirtual && mExternal.IsEnabledDevice(x)).ToList();

            if (i4bObjectsEnabled.Any(x => enabledMbmObjects.Any(y => y.ConfigID == x.ConfigID)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both sides refresh their conversion references from the current filter and operation
        /// lists.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }
        /// <summary>
        /// Casts the inherited internal form to frmInternalI4B and attaches the device, widget and
        /// server handlers of this project to it; each call attaches them again.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalI4B frmInternalI4B =
                (frmInternalI4B)GetInternalForm();
            frmInternalI4B.ModifyServerName += new System.EventHandler(this.ModifyI4BServerName);
            frmInternalI4B.ModifyHubPrefix += new System.EventHandler(this.ModifyI4BHubPrefix);
            frmInternalI4B.ModifyDevice += new System.EventHandler<MyEventArgs>(this.ModifyI4BDevice);
            frmInternalI4B.AddDevice += new System.EventHandler<MyEventArgs>(this.AddI4BDevice);
            frmInternalI4B.RemoveDevice += new System.EventHandler<MyEventArgs>(this.RemoveI4BDevice);
            frmInternalI4B.CloneDevice += new System.EventHandler<MyEventArgs>(this.CloneI4BDevice);
            frmInternalI4B.ChangeDeviceIndexCallback += new System.EventHandler<MyEventArgs>(this.ChangeDeviceIndex);
            frmInternalI4B.ModifyWidget += new System.EventHandler<MyEventArgs>(this.ModifyWidget);
            frmInternalI4B.AddWidget += new System.EventHandler<MyEventArgs>(this.AddWidget);
            frmInternalI4B.RemoveWidget += new System.EventHandler<MyEventArgs>(this.RemoveWidget);
            frmInternalI4B.CloneWidget += new System.EventHandler<MyEventArgs>(this.CloneWidget);
            frmInternalI4B.ChangeWidgetIndexCallback += new System.EventHandler<MyEventArgs>(this.ChangeWidgetIndex);
            return frmInternalI4B;
        }

        /// <summary>
        /// Prepares the external form as an embedded child control: it is not top level, fills its
        /// container, scrolls, and has template management turned off.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMBM frmExternalMBM =
            (frmExternalMBM)GetExternalForm();

            frmExternalMBM.UpdateInfo += new EventHandler(UpdateInfoExternal);
            frmExternalMBM.ModifyDevice += new EventHandler<MyEventArgs>(ModifyDevice);
            frmExternalMBM.RemoveDevice += new EventHandler<MyEventArgs>(RemoveDevice);
            frmExternalMBM.AddDevice += new EventHandler<MyEventArgs>(AddDevice);
            frmExternalMBM.CloneDevice += new EventHandler<MyEventArgs>(CloneDevice);
            frmExternalMBM.AddTemplate += new EventHandler<MyEventArgs>(AddTemplate);
            frmExternalMBM.CreateTemplate += new EventHandler<MyEventArgs>(CreateTemplate);
            frmExternalMBM.ModifyRtuNode += new EventHandler(ModifyRtuNode);
            frmExternalMBM.ModifyTCPNode += new EventHandler(ModifyTCPNode);
            frmExternalMBM.DeleteTCPNode += new EventHandler(DeleteTCPNode);
            frmExternalMBM.AddTCPNode += new EventHandler(AddTCPNode);
            frmExternalMBM.ManagePollRecords += new EventHandler(ManagePollRecords);

            frmExternalMBM.ModifyMedia += new EventHandler(ModifyMedia);

            frmExternalMBM.SetTemplatesManagement(false);

            frmExternalMBM.TopLevel = false;
            frmExternalMBM.AutoScroll = true;
            frmExternalMBM.Dock = DockStyle.Fill;
            return frmExternalMBM;
        }

        /// <summary>
        /// Checks every enabled object that sits on enabled devices. Internal rules run first on
        /// the whole list; then each non-virtual pair is checked on the MBM side and for function
        /// coverage. Both filtered lists use the same predicate on the I4B object, so position i in
        /// each refers to the same pair as long as ConfigID equals list position.
        /// </summary>
        private bool CheckObjects(ref int firstError, out string errorMessage)
        {
            List<I4BObject> enabledI4BObjects = mInternal.I4BObjects.Where(x => x.Enabled && IsEnabledObject(x.ConfigID)).ToList();
            // The MBM list is filtered by its partner's Enabled flag, read through ConfigID, so it
            // contains exactly the entries kept in the I4B list.
            List<MbmObject> enabledMbmObjects = mExternal.MbmObjects.Where(x => mInternal.I4BObjects[x.ConfigID].Enabled && IsEnabledObject(x.ConfigID)).ToList();

            if (!mInternal.CheckProjectObjects(enabledI4BObjects, ref firstError, out errorMessage, " (ST Cloud)"))
                return false;

            for (int i = 0; i < enabledI4BObjects.Count; i++)
            {
                if (!enabledI4BObjects[i].Virtual)
                {
                    errorMessage = mExternal.CheckProjectObjects(enabledMbmObjects[i], ref firstError);
                    // The external check returns "0" when the object passes; any other string is
                    // the error message, and firstError is set by that call.
                    if (errorMessage != "0")
                    {
                        return false;
                    }
                }
                if (!enabledI4BObjects[i].Virtual)
                {
                    // A status signal needs an MBM read function and a control signal a write
                    // function; failing either sets firstError to the object's ConfigID and
                    // selects the matching resource message.
                    if (enabledMbmObjects[i].ReadFunc == ModbusFunction.NO_FUNCTION && enabledI4BObjects[i].IsStatus)
                    {
                        firstError = enabledI4BObjects[i].ConfigID;
                        errorMessage = QuameTix.Projects.Internal_I4B.Resources.warning_bac_R_stc;
                        return false;
                    }
                    if (enabledMbmObjects[i].WriteFunc == ModbusFunction.NO_FUNCTION && enabledI4BObjects[i].IsControl)
                    {
                        firstError = enabledI4BObjects[i].ConfigID;
                        errorMessage = QuameTix.Projects.Internal_I4B.Resources.warning_bac_W_stc;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Method CheckLicense, verifies that the amount of signals and devices doesn't exceed the license limits.
        /// </summary>
        /// <param name="errorMessage">String with the message than will be shown if an error appears</param>
        /// <returns>True if OK and False if not.</returns>
        public bool CheckLicense(out string errorMessage)
        {
            // Temporarily fills the enabled lists with every enabled pair on enabled devices,
            // because both sides' license checks count those lists; they are cleared again only on
            // success.
            mInternal.EnabledI4BObjects = new List<I4BObject>();
            mExternal.EnabledMbmObjects = new List<MbmObject>();

            for (int i = 0; i < mInternal.I4BObjects.Count; i++)
            {
                if (mInternal.I4BObjects[i].Enabled && IsEnabledObject(i))
                {
                    mInternal.EnabledI4BObjects.Add(new I4BObject(mInternal.I4BObjects[i]) { ExternalID = mInternal.EnabledI4BObjects.Count });
                    mExternal.EnabledMbmObjects.Add(mExternal.MbmObjects[i]);
                }
            }

            //Check Internal
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            //Check External
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledI4BObjects.Clear();
            mExternal.EnabledMbmObjects.Clear();

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Strips at most two trailing line-break characters, so "\r\n" is fully removed. Lines
        /// starting with "0" are parsed by the internal side and all others by the external side.
        /// On any exception the line is logged and id and value are set to -1; the other reference
        /// parameters are never changed.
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
        /// Column 1 builds an internal update line and every other column an external one; priority
        /// and rowIndex are not used, and failures give an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            try
            {
                string updateValueLine;
                if (columnIndex == 1) //value -> Internal
                {
                    updateValueLine = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    updateValueLine = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return updateValueLine;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return "";
            }
        }

        /// <summary>
        /// Same column routing as CreateUpdateValueLine, for a request to read a value.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string updateValueLine;
                if (columnIndex == 1) //value -> Internal
                {
                    updateValueLine = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    updateValueLine = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return updateValueLine;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns the internal request at index 0 and the external one at index 1; if either
        /// throws, both entries are empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            string[] updateValueLines;
            try
            {
                updateValueLines = new string[2];
                updateValueLines[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                updateValueLines[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                return updateValueLines;
            }
            catch (Exception e)
            {
                updateValueLines = new string[2] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return updateValueLines;
            }
        }

        #region FromExcel
        /// <summary>
        /// Drops every non-virtual object, renumbers the remaining virtual ones from 0 on each
        /// list, and then appends the rows. For example, virtual pairs at positions 4 and 9 become
        /// 0 and 1. Each list is filtered by its own virtual flag, so pairing holds only when both
        /// sides agree on which objects are virtual.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            //Clear all non virtual objects
            mInternal.I4BObjects = mInternal.I4BObjects.Where(x => x.Virtual).ToList();
            mExternal.MbmObjects = mExternal.MbmObjects.Where(x => x.IsVirtual).ToList();
            int configId = 0;
            mInternal.I4BObjects.ForEach(x =>
            {
                x.ConfigID = (short)configId++;
                x.ExternalID = x.ConfigID;
            });
            configId = 0;
            mExternal.MbmObjects.ForEach(x =>
            {
                x.ConfigID = (short)configId++;
                x.ExternalID = x.ConfigID;
            });
            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// firstError is set to the 1-based row number before each row, so after an exception it
        /// names the failing row. After success it equals the row count, or stays -1 for an empty
        /// list. One grid refresh is raised at the end.
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;
                    ManageRowFromDataGridView(excelRows[i]);
                }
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
        /// A data-length cell of "-" marks the row as virtual. A non-virtual row appends a new
        /// pair. A virtual row does not add objects; it updates the enabled flag, description,
        /// device, widget and read/write mode of the I4B object at the position of the existing MBM
        /// object with the same DeviceIndex and Port. A virtual row with no such object is ignored.
        /// </summary>
        private void ManageRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isVirtual = false;
            int actualIndex = -1;
            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DATALENGTH].Value.ToString() == "-")
                isVirtual = true;
            // The external object is built with the current MBM count as its index, before
            // anything is appended.
            MbmObject newMBMObject = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.MbmObjects.Count, isVirtual);
            if (!isVirtual)
                mExternal.MbmObjects.Add(newMBMObject);
            else
                actualIndex = mExternal.MbmObjects.FindIndex(x => x.DeviceIndex == newMBMObject.DeviceIndex && x.Port == newMBMObject.Port);


            I4BObject newObj = new I4BObject(mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.I4BObjects.Count, isVirtual));
            if (isVirtual && actualIndex > -1)
            {
                mInternal.I4BObjects[actualIndex].Enabled = newObj.Enabled;
                mInternal.I4BObjects[actualIndex].Description = newObj.Description;
                mInternal.I4BObjects[actualIndex].DevIdx = newObj.DevIdx;
                mInternal.I4BObjects[actualIndex].WidgetIdx = newObj.WidgetIdx;
                mInternal.I4BObjects[actualIndex].RWMode = newObj.RWMode;
            }
            else if (!isVirtual)
            {
                mInternal.I4BObjects.Add(newObj);
            }
        }

        /// <summary>
        /// Checks an imported row in the order internal columns, external columns, conversion
        /// cells, comparing RowValidation values with &gt; so the larger value is returned. An
        /// internal ERROR stops at once. A larger external result returns with the external
        /// message. Otherwise the internal message is restored, and a larger conversion result is
        /// returned with that internal message; failing that, the internal result is returned.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation validation;
            DataGridViewRow tempDataRow = new DataGridViewRow();
            for (int c = 0; c < mInternal.GetInternalCols().Count; c++)
            {
                DataGridViewCell myCell = (DataGridViewCell)row.Cells[c].Clone();
                myCell.Value = row.Cells[c].Value;
                tempDataRow.Cells.Add(myCell);
                // Cells are cloned into a detached row and made editable so read-only flags from
                // the grid cannot affect the check.
                myCell.ReadOnly = false;
            }
            int eCol;
            validation = mInternal.CheckThisExcelRow(tempDataRow, out errorMessage, out eCol);
            if (validation != RowValidation.ERROR)
            {
                tempDataRow = new DataGridViewRow();
                for (int c = mInternal.GetInternalCols().Count; c < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; c++)
                {
                    DataGridViewCell myCell = (DataGridViewCell)row.Cells[c].Clone();
                    myCell.Value = row.Cells[c].Value;
                    tempDataRow.Cells.Add(myCell);
                    myCell.ReadOnly = false;
                }
                string internalError = errorMessage;
                RowValidation internalValidation = validation;
                validation = mExternal.CheckThisExcelRow(tempDataRow, out errorMessage, out eCol);
                if (validation > internalValidation)
                {
                    return validation;
                }
                else
                {
                    errorMessage = internalError;
                    RowValidation convValidation = CheckConversionRowIntegrity(row, null);
                    if (convValidation > validation)
                        return convValidation;
                    validation = internalValidation;
                }
            }
            return validation;
        }
        #endregion


        /// <summary>
        /// Adds a copy of the sender widget to the device given in Args[0]; signals are adapted
        /// first, while the widget's new index is still the current widget count.
        /// </summary>
        private void AddWidget(object sender, EventArgs e)
        {
            I4BWidget newWidget = new I4BWidget((I4BWidget)sender);
            int devIndex = (int)((MyEventArgs)e).Args[0];
            mInternal.AdaptObjectsAfterChangesWidget(newWidget, null, devIndex, mInternal.I4BDevices[devIndex].Widgets.Count);
            mInternal.I4BDevices[devIndex].Widgets.Add(newWidget);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Same as AddWidget, but the save flag and refresh are raised only when Args[1] is true.
        /// </summary>
        private void CloneWidget(object sender, EventArgs e)
        {
            I4BWidget newWidget = new I4BWidget((I4BWidget)sender);
            int devIndex = (int)((MyEventArgs)e).Args[0];
            bool needsUpdateSignals = (bool)((MyEventArgs)e).Args[1];
            mInternal.AdaptObjectsAfterChangesWidget(newWidget, null, devIndex, mInternal.I4BDevices[devIndex].Widgets.Count);
            mInternal.I4BDevices[devIndex].Widgets.Add(newWidget);
            if (needsUpdateSignals)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Signals are adapted before removal, while the widget at Args[1] still exists on the
        /// device from Args[0].
        /// </summary>
        private void RemoveWidget(object sender, EventArgs e)
        {
            int devIndex = (int)((MyEventArgs)e).Args[0];
            int widgetIndex = (int)((MyEventArgs)e).Args[1];
            mInternal.AdaptObjectsAfterChangesWidget(null, null, devIndex, widgetIndex);
            mInternal.I4BDevices[devIndex].RemoveWidget(widgetIndex);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The old widget is passed to the adaptation before it is replaced, so signals can be
        /// moved from the old definition to the new one.
        /// </summary>
        private void ModifyWidget(object sender, EventArgs e)
        {
            I4BWidget widget = new I4BWidget((I4BWidget)sender);
            int devIndex = (int)((MyEventArgs)e).Args[0];
            int widIndex = (int)((MyEventArgs)e).Args[1];
            bool needsUpdateSignals = (bool)((MyEventArgs)e).Args[2];
            mInternal.AdaptObjectsAfterChangesWidget(widget, mInternal.I4BDevices[devIndex].Widgets[widIndex], devIndex, widIndex);
            mInternal.I4BDevices[devIndex].Widgets[widIndex] = widget;
            if (needsUpdateSignals)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Appends a copy of the sender device; existing signals are not adapted.
        /// </summary>
        private void AddI4BDevice(object sender, EventArgs e)
        {
            I4BDevice newDevice = new I4BDevice((I4BDevice)sender);
            mInternal.I4BDevices.Add(newDevice);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }
        /// <summary>
        /// Signals are adapted for the removed device index before the device itself is deleted.
        /// </summary>
        private void RemoveI4BDevice(object sender, EventArgs e)
        {
            int removedDeviceIdx = (int)((MyEventArgs)e).Args[0];
            bool needsUpdateSignals = (bool)((MyEventArgs)e).Args[1];
            //Update current signals
            mInternal.AdaptObjectsAfterChangesDevice(null, null, removedDeviceIdx);
            mInternal.DeleteDevice(removedDeviceIdx);
            if (needsUpdateSignals)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        /// <summary>
        /// The sender is the new server name string.
        /// </summary>
        private void ModifyI4BServerName(object sender, EventArgs e)
        {
            string serverName = (string)sender;
            mInternal.UpdateServerName(serverName);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The sender is the new hub prefix string.
        /// </summary>
        private void ModifyI4BHubPrefix(object sender, EventArgs e)
        {
            string hubPrefix = (string)sender;
            mInternal.UpdateHubPrefix(hubPrefix);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Adapts signals from the device currently at Args[0] to the modified copy before
        /// replacing it in the list.
        /// </summary>
        private void ModifyI4BDevice(object sender, EventArgs e)
        {
            I4BDevice modifiedDevice = new I4BDevice((I4BDevice)sender);
            int indexModifiedDevice = (int)((MyEventArgs)e).Args[0];
            //Update current signals
            mInternal.AdaptObjectsAfterChangesDevice(modifiedDevice, mInternal.I4BDevices[indexModifiedDevice], indexModifiedDevice);
            mInternal.I4BDevices[indexModifiedDevice] = modifiedDevice;
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Adds a copy of the sender device; the refresh depends on Args[0].
        /// </summary>
        private void CloneI4BDevice(object sender, EventArgs e)
        {
            I4BDevice clonedDevice = new I4BDevice((I4BDevice)sender);
            bool needsUpdateSignals = (bool)((MyEventArgs)e).Args[0];
            mInternal.I4BDevices.Add(clonedDevice);
            if (needsUpdateSignals)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        /// <summary>
        /// The sender is the target index and Args[0] the current index; the move itself is done by
        /// the internal side.
        /// </summary>
        private void ChangeDeviceIndex(object sender, EventArgs e)
        {
            int desiredIndex = (int)sender;
            int currentIndex = (int)((MyEventArgs)e).Args[0];
            mInternal.ChangeDeviceIndex(desiredIndex, currentIndex);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender is the target index; Args holds the widget's current index and its device
        /// index.
        /// </summary>
        private void ChangeWidgetIndex(object sender, EventArgs e)
        {
            int desiredIndex = (int)sender;
            int currentIndex = (int)((MyEventArgs)e).Args[0];
            int deviceIndex = (int)((MyEventArgs)e).Args[1];
            mInternal.ChangeWidgetIndex(desiredIndex, currentIndex, deviceIndex);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Lets the external side apply the change and marks the project as needing a save only if
        /// that side reports it was required.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool updateRequired = false;
            mExternal.UpdateInfoExternal(sender, e, ref updateRequired);
            if (updateRequired)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Enabling adds one virtual pair named "Slave Currently Read" for the RTU node at
        /// portIndex at ConfigID 0: existing IDs are shifted through IncrementIdxConfig from -1,
        /// and both lists are re-sorted. Disabling deletes that node's virtual node-level objects
        /// (DeviceIndex -1) from the highest ConfigID down, because DeleteObject renumbers later
        /// positions. With IDs 0 and 5, deleting 5 first leaves 0 valid.
        /// </summary>
        private void ModifyCurrentReadSignal(bool newStatus, int portIndex)
        {
            if (newStatus)
            {
                int indexModifiedObj = 0;
                int incrementValue = 1;
                mInternal.IncrementIdxConfig(indexModifiedObj - 1, incrementValue);
                mExternal.IncrementIdxConfig(indexModifiedObj - 1, incrementValue);

                mInternal.CreateI4BObject(0, 0, "Slave Currently Read", true, -1, -1, -1, true, true);
                mExternal.CreateMBMObject(0, 0, portIndex, -1, -1, -1, -1, -1, 255, -1, 0, -1, true, true, 0);
                mInternal.I4BObjects = mInternal.I4BObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbmObjects = mExternal.MbmObjects.OrderBy(o => o.ConfigID).ToList();
            }
            else
            {
                List<MbmObject> objsToRemove = mExternal.MbmObjects.Where(x => x.Port == portIndex && x.DeviceIndex == -1 && x.IsVirtual).ToList().OrderByDescending(y => y.ConfigID).ToList();
                foreach (MbmObject mbmObj in objsToRemove)
                {
                    DeleteObject(mbmObj.ConfigID);
                }
            }
        }
        /// <summary>
        /// The external side applies the device change; the refresh depends on Args[0].
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            bool needsUpdateSignals = (bool)((MyEventArgs)e).Args[0];
            mExternal.ModifyDevice(sender);
            if (needsUpdateSignals)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Adds a copy of the sender device to its node and creates a virtual comm-error pair for
        /// it at the end of both lists. NodeIndex counts RTU nodes first and then TCP nodes; for
        /// example, with 2 RTU nodes, NodeIndex 3 refers to TcpNodes[1].
        /// </summary>
        private void AddDevice(object sender, EventArgs e)
        {
            MbmDevice addedDevice = new MbmDevice((MbmDevice)sender);
            bool needsUpdateSignals = (bool)((MyEventArgs)e).Args[0];
            if (addedDevice.NodeIndex < mExternal.RtuNodes.Count)
            {
                mExternal.RtuNodes[addedDevice.NodeIndex].ContainedDevices.Add(addedDevice);
            }
            else
            {
                mExternal.TcpNodes[addedDevice.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(addedDevice);
            }
            // The same node index is stored as the error object's Port, so MBM ports follow the
            // combined RTU-then-TCP numbering.
            int portIndex = addedDevice.NodeIndex; //Is the index of the RTU or TCP Node is on the array/list.
            int devIndex = addedDevice.Index; //Is the index of the MBM device is on the ContainedDevices from the node.
            string name = mExternal.GetCommErrorObjectName(addedDevice);
            mInternal.CreateI4BObject(mInternal.I4BObjects.Count, mInternal.I4BObjects.Count, name, true, -1, -1, -1, true, true);
            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, portIndex, devIndex, 255, 255, -1, 99, 255, -1, 0, -1, true, true, 0);

            if (needsUpdateSignals)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        /// <summary>
        /// Adds the new device with its comm-error pair, as AddDevice does, and then copies every
        /// non-virtual signal of the source device in Args[1] onto the new device. Copies keep the
        /// source's description, widget placement, Modbus settings, filters and operations, and are
        /// appended with ConfigID equal to the current count.
        /// </summary>
        private void CloneDevice(object sender, EventArgs e)
        {
            MbmDevice addedDevice = new MbmDevice((MbmDevice)sender);
            bool needsUpdateSignals = (bool)((MyEventArgs)e).Args[0];
            MbmDevice clonedDevice = new MbmDevice((MbmDevice)((MyEventArgs)e).Args[1]);
            if (addedDevice.NodeIndex < mExternal.RtuNodes.Count)
            {
                mExternal.RtuNodes[addedDevice.NodeIndex].ContainedDevices.Add(addedDevice);
            }
            else
            {
                mExternal.TcpNodes[addedDevice.NodeIndex - mExternal.RtuNodes.Count].ContainedDevices.Add(addedDevice);
            }
            int portIndex = addedDevice.NodeIndex; //Is the index of the RTU or TCP Node is on the array/list.
            int devIndex = addedDevice.Index; //Is the index of the MBM device is on the ContainedDevices from the node.
            string name = mExternal.GetCommErrorObjectName(addedDevice);
            mInternal.CreateI4BObject(mInternal.I4BObjects.Count, mInternal.I4BObjects.Count, name, true, -1, -1, -1, true, true);
            mExternal.CreateMBMObject(mExternal.MbmObjects.Count, mExternal.MbmObjects.Count, portIndex, devIndex, 255, 255, -1, 99, 255, -1, 0, -1, true, true, 0);

            // Source signals are matched by the source device's index and node; the comm-error
            // object just created is virtual and so not included.
            List<MbmObject> signalsToCopy = mExternal.MbmObjects.Where(x => x.DeviceIndex == clonedDevice.Index && x.Port == clonedDevice.NodeIndex && !x.IsVirtual).ToList();

            foreach (MbmObject mObj in signalsToCopy)
            {
                // The I4B partner is read at the MBM object's ConfigID, which assumes ConfigID
                // equals list position on both lists.
                I4BObject iObj = new I4BObject(mInternal.I4BObjects[mObj.ConfigID]);
                int newID = mInternal.I4BObjects.Count;
                mInternal.CreateI4BObject(newID, newID, iObj.Description, iObj.Enabled, iObj.DevIdx, iObj.WidgetIdx, iObj.BitIdx, false, false);
                mInternal.I4BObjects.Last().FilterIDs = iObj.FilterIDs;
                mInternal.I4BObjects.Last().OperationIDs = iObj.OperationIDs;

                mExternal.CreateMBMObject(newID, newID, portIndex, devIndex, (int)mObj.ReadFunc, (int)mObj.WriteFunc, mObj.DataLength, (int)mObj.Format, mObj.ByteOrder, mObj.Bit, mObj.NumOfBits, mObj.Address, false, false, 0);
                mExternal.MbmObjects.Last().FilterIDs = mObj.FilterIDs;
                mExternal.MbmObjects.Last().OperationIDs = mObj.OperationIDs;
            }

            if (needsUpdateSignals)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Template creation only shows a not-available message.
        /// </summary>
        private void CreateTemplate(object sender, EventArgs e)
        {
            MetroMessageBox.Show(Application.OpenForms[0], QuameTix.Projects.Internal_I4B.Resources.message_mbsTemplateNotAvailable, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Deletes the device's virtual comm-error objects, removes the device from the external
        /// side, and then renumbers references. Real signals on the deleted device are left
        /// unassigned (Port and DeviceIndex -1), and signals on later devices of the same node move
        /// down by one. For example, deleting device 1 on node 0 turns device 2 into device 1.
        /// </summary>
        private void RemoveDevice(object sender, EventArgs e)
        {
            MbmDevice deletedDevice = new MbmDevice((MbmDevice)sender);
            bool needsUpdateSignals = (bool)((MyEventArgs)e).Args[0];
            //Delete the signals of the MBM device
            List<MbmObject> objsToRemove = mExternal.MbmObjects.Where(x => x.IsVirtual && x.DeviceIndex == deletedDevice.Index && x.Port == deletedDevice.NodeIndex).ToList();
            foreach (MbmObject mbmObj in objsToRemove)
            {
                DeleteObject(mbmObj.ConfigID);
            }

            mExternal.DeleteDevice(deletedDevice);

            for (int i = 0; i < mExternal.MbmObjects.Count; i++)
            {
                // Each object is rebuilt as a copy, adjusted, and written back to its slot.
                MbmObject mbmObj = new MbmObject(mExternal.MbmObjects[i]);
                if (mbmObj.DeviceIndex != -1)
                {
                    if (mbmObj.Port == deletedDevice.NodeIndex && mbmObj.DeviceIndex == deletedDevice.Index)
                    {
                        mbmObj.DeviceIndex = -1;
                        mbmObj.Port = -1;
                    }
                    else if (mbmObj.Port == deletedDevice.NodeIndex && mbmObj.DeviceIndex > deletedDevice.Index)
                    {
                        mbmObj.DeviceIndex--;
                    }
                }
                mExternal.MbmObjects[i] = mbmObj;
            }
            if (needsUpdateSignals)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Replaces every TCP node with copies from the sender list; each copy gets a new device
        /// list holding the sender node's devices.
        /// </summary>
        private void ModifyTCPNode(object sender, EventArgs e)
        {
            List<MbmTcpNode> modNodes = (List<MbmTcpNode>)sender;
            mExternal.TcpNodes.Clear();
            foreach (MbmTcpNode mN in modNodes)
            {
                MbmTcpNode newMN = new MbmTcpNode(mN);
                newMN.ContainedDevices = new List<MbmDevice>(mN.ContainedDevices.ToList());
                mExternal.TcpNodes.Add(newMN);
            }
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Records each RTU node's read-signal flag by position, replaces the nodes with copies,
        /// and adds or removes the node-level read signal wherever the flag at a position has
        /// changed.
        /// </summary>
        private void ModifyRtuNode(object sender, EventArgs e)
        {
            List<MbmRtuNode> modNodes = (List<MbmRtuNode>)sender;
            List<bool> actReadSignalStatus = new List<bool>();
            foreach (MbmRtuNode mN in mExternal.RtuNodes)
            {
                actReadSignalStatus.Add(mN.PollEnableReadSignal);
            }
            mExternal.RtuNodes.Clear();
            foreach (MbmRtuNode mN in modNodes)
            {
                MbmRtuNode newMN = new MbmRtuNode(mN);
                newMN.ContainedDevices = new List<MbmDevice>(mN.ContainedDevices.ToList());
                mExternal.RtuNodes.Add(newMN);
                // The old flags are compared by position in the new list, so this relies on the
                // new list keeping the node order of the old one.
                if (mN.PollEnableReadSignal != actReadSignalStatus[modNodes.IndexOf(mN)])
                {
                    ModifyCurrentReadSignal(mN.PollEnableReadSignal, modNodes.IndexOf(mN));
                }
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Removes the TCP node and its virtual signals, then lets the external side renumber what
        /// remains. TCP node k has port RtuNodes.Count + k; for example, with 2 RTU nodes, deleting
        /// TCP node 1 removes virtual objects on port 3.
        /// </summary>
        private void DeleteTCPNode(object sender, EventArgs e)
        {
            int indexDeleted = (int)sender;
            mExternal.TcpNodes.RemoveAt(indexDeleted);

            List<MbmObject> objsToRemove = mExternal.MbmObjects.Where(x => x.IsVirtual && x.Port == indexDeleted + mExternal.RtuNodes.Count).ToList().OrderByDescending(y => y.DeviceIndex).ToList();
            foreach (MbmObject mbmObj in objsToRemove)
            {
                DeleteObject(mbmObj.ConfigID);
            }

            mExternal.UpdateTCPNodesAfterDelete(indexDeleted);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Adds a copy of the sender node with an empty device list.
        /// </summary>
        private void AddTCPNode(object sender, EventArgs e)
        {
            MbmTcpNode newNode = new MbmTcpNode((MbmTcpNode)sender); ;
            newNode.ContainedDevices = new List<MbmDevice>();
            mExternal.TcpNodes.Add(newNode);

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender is the new media value as an int.
        /// </summary>
        private void ModifyMedia(object sender, EventArgs e)
        {
            mExternal.Media = (int)sender;
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Runs the full project check first and shows an information box for the first failure;
        /// SIGNAL errors name the object by its 1-based number. On success it runs PreXBLActions,
        /// so the enabled lists the poll-record dialog reads are current; a failure there is logged
        /// only. The register limits are stored only when the dialog closes with OK.
        /// </summary>
        private void ManagePollRecords(object sender, EventArgs e)
        {
            int firstError = -1;
            if (!CheckProject(ref firstError, false, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage))
            {
                switch (error)
                {
                    case ErrorCheckProject.NO_SIGNALS:
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + Properties.Resources.message_projectNoSignals + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    case ErrorCheckProject.SIGNAL:
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + errorMessage + ". " + Properties.Resources.message_CheckObject + " " + (firstError + 1).ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    default:
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + errorMessage + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                }
                return;

            }
            if (!PreXBLActions(out errorMessage))
            {
                SessionLog.WriteError(errorMessage);
            }
            using (frmPollRecords frmPollRecords = new frmPollRecords(mExternal))
            {
                frmPollRecords.StartPosition = FormStartPosition.CenterParent;
                frmPollRecords.ShowDialog();
                if (frmPollRecords.DialogResult == DialogResult.OK)
                {
                    mExternal.PollRecordMaxReg = frmPollRecords.max_data;
                    mExternal.PollRecordMissReg = frmPollRecords.missing_registers;
                }
            }
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Visible internal columns are collected from position 0 and external ones from the
        /// internal column count, matching the row layout.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> myList = new List<int>();
            int currentPos = 0;
            mInternal.GetVisibleColumns(myList, currentPos);
            currentPos += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(myList, currentPos);
            return myList;
        }
        /// <summary>
        /// Adds the two conversion column headers only when conversions are enabled, matching the
        /// cells PopulateExtraParameters adds.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> specificHeaders = new List<DataGridViewColumn>();
            //If filters and conversions are enabled we need these two columns
            if (ConversionsEnabled())
            {
                specificHeaders.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return specificHeaders;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalI4B myForm = (frmInternalI4B)_form;
            // Hands the stored communication object to the internal form options; it is null until
            // InitializeInternalComms has run.
            mInternal.LoadFormOptions(myForm, _mComm);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMBM myExtForm = (frmExternalMBM)_form;
            mExternal.LoadFormOptions(myExtForm);
        }

        /// <summary>
        /// Stores the communication object for later option loading and starts the form's
        /// communications with it.
        /// </summary>
        public override void InitializeInternalComms(V6CommObject commObject, Control frmInternal)
        {
            frmInternalI4B myForm =
                (frmInternalI4B)frmInternal;
            _mComm = commObject;
            myForm.InitializeComms(_mComm);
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
        /// Hides the two BAC auto-naming controls and routes the register auto-enumeration command
        /// to this project.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += new EventHandler<MyEventArgs>(this.AutoEnumRegister);
            return stuControl;
        }

        #region Specific Signals Tab Utils handlers
        /// <summary>
        /// Lets the external side number the selected register cells from the start index by the
        /// increment; the save flag is raised only if that succeeds.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct AES = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mExternal.AutoEnumRegisters(AES.StartIndex, AES.Increment, selectedCells, mInternal.ColumnsCount))
            {
                return;
            }
            UpdateNeedSave(sender, e);
        }
        #endregion


        /// <summary>
        /// Swaps the ID values of two rows in the first cell and in the first external cell, which
        /// both show the row's ID.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int thisID = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = thisID.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = thisID.ToString();
        }

        /// <summary>
        /// Asks the side that owns the column; the external side gets the column index without
        /// subtracting the internal column count, and columns past both sides allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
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

        /// <summary>
        /// objectId is used as a position in both lists, so the pair counts as enabled only when
        /// its internal and external devices are both enabled.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mInternal.IsEnabledDevice(mInternal.I4BObjects[objectId]) && mExternal.IsEnabledDevice(mExternal.MbmObjects[objectId]))
                return true;
            return false;
        }

        /// <summary>
        /// A value must pass the internal check and the external check, which gets the column
        /// shifted by the internal column count and the object's binary and bit-field flags. Only
        /// columns beyond the internal and external ranges also need the conversion check.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;

            if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount, IntesisMb.ObjectIsBinary(mExternal.MbmObjects[rowIndex]), IntesisMb.ObjectIsBitField(mExternal.MbmObjects[rowIndex])))
                return false;

            if (columnIndex > (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count))
            {
                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Conversions may be copied between rows only if both sides allow it.
        /// </summary>
        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// Draws a border when the device index of objIndex differs from that of lastIndex.
        /// objIndex equal to the object count means past the end and gives false, as does any
        /// exception.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.MbmObjects.Count)
                    return false;
                if (mExternal.MbmObjects[objIndex].DeviceIndex != mExternal.MbmObjects[lastIndex].DeviceIndex)
                    return true;

                return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("IncludeTableBorder", e);
                return false;
            }
        }

        /// <summary>
        /// On an exception the row is returned unchanged and isCorrect keeps its value.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            try
            {
                return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return tempDataRow;
            }
        }

        /// <summary>
        /// Same exception handling as CheckInternalRow, for the external side.
        /// </summary>
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            try
            {
                return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return tempDataRow;
            }
        }

        /// <summary>
        /// Validates a cell with the side that owns its column, with external columns shifted to
        /// the external side's numbering; columns past both ranges are accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation validation;
            if (colIndex < mInternal.ColumnsCount)
            {
                return (mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validation));
            }
            if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return (mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validation));
            }
            return true;
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The external check runs only if the internal one passes, so messageError comes from
            // whichever check ran last.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            return false;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With HideDisabledRows set, a row is shown only if both devices are enabled and the
            // I4B object itself is enabled.
            if (HideDisabledRows)
                row.Visible = mInternal.IsEnabledDevice(mInternal.I4BObjects[objCfgId]) && mExternal.IsEnabledDevice(mExternal.MbmObjects[objCfgId]) && mInternal.I4BObjects[objCfgId].Enabled;
            else
                row.Visible = true;
        }

        #region XML components reference management

        public override void InitializeComponentsToValidate()
        {
            // External components are handled before internal ones here and in
            // FinalizeComponentsToValidate.
            mExternal.InitializeComponentsToValidate();
            mInternal.InitializeComponentsToValidate();
        }

        public override void FinalizeComponentsToValidate()
        {
            mExternal.FinalizeComponentsToValidate();
            mInternal.FinalizeComponentsToValidate();
        }

        #endregion

        #region INSTALLER

        public override bool DnsEnabled()
        {
            return true;
        }

        #endregion

        #region Versioning and starting Management

        internal override string GetWarningMessageFwUpdate(Version serverVersion, Version currentVersion)
        {
            if (currentVersion <= new Version("1.0.1.0"))
            {
                return QuameTix.Projects.Internal_I4B.Resources.message_warningFwUpdate;
            }
            return null;
        }

        internal override bool UsesCloudConection()
        {
            return true;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version fwVersion = new Version(connectedDevice.AppVersion);
                if (fwVersion < new Version("1.0.8.0"))
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + e.Message);
                return true;
            }
        }

        #endregion

        #region Express Config

        /// <summary>
        /// Offers the twelve external indices 0 to 11 for express configuration.
        /// </summary>
        public override int[] GetExternalIdxSelectables()
        {
            return new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        }

        #endregion

        #region Licensing Management

        /// <summary>
        /// Only the gateway image is available among these licensing UI features.
        /// </summary>
        public override bool HasGatewayImage { get { return true; } }
        public override bool HasModelSelector { get { return false; } }
        public override bool HasGatewayInformation { get { return false; } }
        public override bool HasSupportedLicenses { get { return false; } }
        public override bool HasSupportedOrderCodes { get { return false; } }

        #endregion
    }
}
