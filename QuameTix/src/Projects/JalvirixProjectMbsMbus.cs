/*
 * Pairs an internal list of MbsObject entries with an external list of MbusObject entries, and
 * treats them as one table: grid row i, MbsObjects[i] and MbusObjects[i] describe the same signal,
 * and most code here indexes both lists with the same number. Parsing, XML and XBL work are passed
 * to mInternal and mExternal. PreXBLActions then builds the Enabled* lists, sorts them and
 * cross-links their ExternalID fields. Handlers raised by the external form add, clone, remove or
 * import M-Bus devices and keep the paired lists aligned. License tiers, grid row building, Excel
 * import and value-line creation are split between the two sides in the same way.
 */
using QuameTix.Common;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.MBUS;
using QuameTix.Protocols.MBUS.External;
using SelroTor;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Projects
{
    /// <summary>
    /// Every operation that adds, removes, moves or reorders objects changes both lists together,
    /// because the rest of the class assumes MbsObjects[i] and MbusObjects[i] belong together and
    /// often uses an object's ConfigID as its list position.
    /// </summary>
    public class JalvirixProjectMbsMbus : IntesisProject
    {
        #region Properties

        /// <summary>
        /// Set only by InitializeExternalComms and later handed to the external form by
        /// LoadExternalConfigOptions; until then it holds the field default.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// Internal side of each signal; its MbsObjects list is index-aligned with
        /// mExternal.MbusObjects.
        /// </summary>
        public InternalMbs mInternal { get; set; }

        /// <summary>
        /// External side, which also owns the M-Bus device list (MbusDevices) that objects refer to
        /// through DeviceIndex.
        /// </summary>
        public ExternalMbus mExternal { get; set; }

        /// <summary>
        /// These events are raised with Invoke and no null check, so the hosting view must
        /// subscribe to them before any handler in this class runs.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler UpdateColumnNameGridView;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates both sides first and then subscribes to their grid events, so the protocol
        /// objects can push row refreshes and auto-enumeration requests through this project. The
        /// external side receives this project instance.
        /// </summary>
        public JalvirixProjectMbsMbus(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The grid-refresh event from the internal side goes to UpdateSignals. Per-cell
            // updates from both sides go to UpdateThisSignal, which expects a
            // CellModificationModel as sender.
            mInternal = new InternalMbs(false, initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            mExternal = new ExternalMbus(this, initializeForm);
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;

            // Registers the two OEM codes this project accepts in the base class OemCodes list.
            OemCodes.Add((int)OEM.JalvirixHome);
            OemCodes.Add((int)OEM.Talnodor);
        }

        #endregion

        #region IntesisProject Members

        #region Appication ID

        /// <summary>
        /// Fixed application id, which CheckBWCompatibility also compares against the id reported
        /// by a connected device.
        /// </summary>
        public override AppId ApplicationID
        {
            get
            {
                return AppId.IBOX_MBS_MBUS;
            }
        }

        #endregion

        #region Parsers and CreateXMLNode

        /// <summary>
        /// Each side parses its own XML node. The project keeps no parsing state of its own.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// The ref node is passed on by value and not reassigned here. The returned element is
        /// whatever the internal side builds.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        #endregion

        #region XBL Actions

        /// <summary>
        /// XBL node creation is left to each side. It works on the Enabled* lists that
        /// PreXBLActions fills, so PreXBLActions is the step that prepares them.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Builds the enabled working copies in five ordered steps. It filters, sorts by address,
        /// links the external objects back to their sorted internal positions, resolves virtual
        /// signals, and finally sorts the external array and rewrites the internal indexes. Each
        /// step reads the ExternalID values left by the step before, so the order cannot change.
        /// Any exception logs the error, sets a resource message and returns false, which can leave
        /// the lists partly built.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // All four enabled lists start empty, so each call rebuilds them from scratch
                // instead of appending to the previous run.
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledMbusObjects = new List<MbusObject>();
                mExternal.EnabledDevices = new List<MbusDevice>();
                mExternal.EnabledMbusErrorObjects = new List<MbusObject>();

                //Create enabled arrays of objects
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    // A row is included only when its internal object is enabled and its paired
                    // external object belongs to an enabled device. MbusObjects is read with the
                    // same i, which relies on both lists having the same length.
                    if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.MbusObjects[i]))
                    {
                        // The original objects are left alone. Only copies go into the enabled
                        // lists, and their ExternalID is rewritten here.
                        MbsObject tempMB_MBSObject = new MbsObject(mInternal.MbsObjects[i]);

                        // For a non-virtual row, both copies temporarily store the copy's position
                        // in EnabledMbusObjects. For example, the third non-virtual row accepted
                        // gets 2 on both sides.
                        if (!mInternal.MbsObjects[i].IsVirtual)
                        {
                            MbusObject tempMB_MBUSObject = new MbusObject(mExternal.MbusObjects[i]);
                            tempMB_MBUSObject.ExternalID = (short)mExternal.EnabledMbusObjects.Count;

                            tempMB_MBSObject.ExternalID = (short)mExternal.EnabledMbusObjects.Count;
                            mExternal.EnabledMbusObjects.Add(tempMB_MBUSObject);
                            mInternal.EnabledMbsObjects.Add(tempMB_MBSObject);
                        }
                        else
                        {
                            // A virtual row (an error or status signal) is indexed into
                            // EnabledMbusErrorObjects instead. The internal copy keeps that
                            // error-list position, which the special-cases loop below uses to find
                            // its external partner.
                            MbusObject tempMB_MBUSObject = new MbusObject(mExternal.MbusObjects[i]);
                            tempMB_MBUSObject.ExternalID = (short)mExternal.EnabledMbusErrorObjects.Count;

                            tempMB_MBSObject.ExternalID = mExternal.EnabledMbusErrorObjects.Count;
                            mExternal.EnabledMbusErrorObjects.Add(tempMB_MBUSObject);
                            mInternal.EnabledMbsObjects.Add(tempMB_MBSObject);
                        }                        
                    }
                }

                // Make sure Bit objects are in order
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();

                // Make sure addresses are in order
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                // Modify External ID values
                for (int i=0; i<mInternal.EnabledMbsObjects.Count; i++)
                {
                    // After sorting, the ExternalID on each internal copy still points into
                    // EnabledMbusObjects. That external entry gets its ExternalID changed to the
                    // internal object's new sorted position i. Example: if the internal entry now
                    // at position 0 holds ExternalID 4, EnabledMbusObjects[4].ExternalID becomes
                    // 0.
                    int enabledIndex = mInternal.EnabledMbsObjects[i].ExternalID;
                    // Virtual entries are skipped because their ExternalID indexes the error list,
                    // not EnabledMbusObjects.
                    if (enabledIndex != -1 && !mInternal.EnabledMbsObjects[i].IsVirtual)
                    {
                        // The modified copy is written back into the list slot rather than changed
                        // in place.
                        var newObj = new MbusObject(mExternal.EnabledMbusObjects[enabledIndex]);
                        newObj.ExternalID = (short)i;
                        mExternal.EnabledMbusObjects[enabledIndex] = newObj;
                    }
                }

                #region Create Enabled Devices

                // Must run before the special-cases loop, because that loop searches
                // EnabledDevices. The list was reset to empty at the start of this method.
                mExternal.CreateEnabledDevicesList();

                #endregion

                #region Conversions

                // Rebuilds the project-wide conversion tables from the shared filters and
                // operations before the XBL nodes are produced.
                CreateConversionsTable();

                #endregion

                #region Create Special Cases

                // Resolves each enabled virtual signal. Its stored ExternalID is its position in
                // EnabledMbusErrorObjects, and i is its final sorted internal position. That
                // position i is recorded either on the matching enabled device or on the external
                // side as a whole.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    if (mInternal.EnabledMbsObjects[i].IsVirtual && mInternal.EnabledMbsObjects[i].ExternalID != -1)
                    {
                        MbsObject tempMb_Mbs = new MbsObject(mInternal.EnabledMbsObjects[i]);
                        MbusObject tempMb_Mbus = new MbusObject(mExternal.EnabledMbusErrorObjects[tempMb_Mbs.ExternalID]);
                        var deviceIndex = tempMb_Mbus.DeviceIndex;
                        // devIndex is -1 when the signal's device is not in EnabledDevices, for
                        // example a general signal with no device or a device that is not enabled.
                        var devIndex = mExternal.EnabledDevices.FindIndex(x => x.Index == deviceIndex);

                        // Codes not listed in this switch fall through with the copy unchanged,
                        // and it is still written back at the end of the loop body.
                        switch (tempMb_Mbus.Code)
                        {
                            case MbusCode.COMM_ERR:
                                // A comm-error signal that matches no enabled device becomes the
                                // gateway-wide IdxCommErr. Otherwise it is stored on that device.
                                // In both cases its ExternalID keeps the error-list position.
                                if (devIndex == -1)
                                {
                                    mExternal.IdxCommErr = i;
                                }
                                else
                                {
                                    MbusDevice tempDev = new MbusDevice(mExternal.EnabledDevices[devIndex]);
                                    tempDev.IdxCommError = i;
                                    mExternal.EnabledDevices[devIndex] = tempDev;
                                }
                                break;
                            case MbusCode.FORCE_BUS_READ:
                                mExternal.IdxForceBusReading = i;
                                // For this code and several below, ExternalID is replaced by a
                                // value that JalvirixMbus.GetExternalIdx computes from the code
                                // and the device index, in place of the error-list position.
                                tempMb_Mbs.ExternalID = JalvirixMbus.GetExternalIdx(tempMb_Mbus.Code, tempMb_Mbus.DeviceIndex);
                                break;
                            case MbusCode.CONT_POLLING:
                                mExternal.IdxContPolling = i;
                                tempMb_Mbs.ExternalID = JalvirixMbus.GetExternalIdx(tempMb_Mbus.Code, tempMb_Mbus.DeviceIndex);
                                break;
                            case MbusCode.BUS_ACTIVITY:
                                mExternal.IdxBusActivity = i;
                                // Bus activity records its internal position, but ExternalID
                                // becomes -1, so it has no external index.
                                tempMb_Mbs.ExternalID = -1;
                                break;
                            // The device's IdxForceDevReading is set only when the device is
                            // enabled, but ExternalID is recomputed in either case.
                            case MbusCode.DEV_FORCE_READ:
                                if (devIndex != -1)
                                {
                                    MbusDevice tempDev = new MbusDevice(mExternal.EnabledDevices[devIndex]);
                                    tempDev.IdxForceDevReading = i;
                                    mExternal.EnabledDevices[devIndex] = tempDev;
                                }
                                tempMb_Mbs.ExternalID = JalvirixMbus.GetExternalIdx(tempMb_Mbus.Code, tempMb_Mbus.DeviceIndex);
                                break;
                            // Unlike DEV_FORCE_READ, the ExternalID here is recomputed only when
                            // the device is found. Otherwise it keeps the error-list position.
                            case MbusCode.DEV_STATUS:
                                if (devIndex != -1)
                                {
                                    MbusDevice tempDev = new MbusDevice(mExternal.EnabledDevices[devIndex]);
                                    tempDev.IdxStatus = i;
                                    mExternal.EnabledDevices[devIndex] = tempDev;
                                    tempMb_Mbs.ExternalID = JalvirixMbus.GetExternalIdx(tempMb_Mbus.Code, tempMb_Mbus.DeviceIndex);
                                }                                
                                break;
                        }
                        // Writes the resolved copy back at the same sorted position, so the
                        // indexes recorded above stay valid.
                        mInternal.EnabledMbsObjects[i] = tempMb_Mbs;
                    }
                }
                #endregion

                // The external array is sorted first. UpdateMBSIndexes then reads each external
                // ExternalID as a position in EnabledMbsObjects, as set by the link-back loop
                // above.
                mExternal.SortMBUSArray();
                UpdateMBSIndexes();
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                // The caller gets only the generic resource text. The exception details go to the
                // session log.
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// For each enabled external object with an ExternalID other than -1, the internal object
        /// at that position gets ExternalID 65535. After PreXBLActions, this marks every internal
        /// entry that has a non-virtual external partner. Virtual entries keep the values set by
        /// the special-cases loop.
        /// </summary>
        private void UpdateMBSIndexes()
        {
            for (int i=0; i<mExternal.EnabledMbusObjects.Count; i++)
            {
                int idxEnabled = mExternal.EnabledMbusObjects[i].ExternalID;
                if (idxEnabled != -1)
                {
                    var newMBSobj = new MbsObject(mInternal.EnabledMbsObjects[idxEnabled]);
                    newMBSobj.ExternalID = 65535;
                    mInternal.EnabledMbsObjects[idxEnabled] = newMBSobj;
                }               
            }
        }

        /// <summary>
        /// Clears ActiveConversions and ActiveMappings, then lets the internal side and then the
        /// external side append entries built from the shared mFilters and mOperations lists.
        /// Internal conversions therefore come first. Exceptions are logged and swallowed, so
        /// PreXBLActions carries on with a table that may be partial.
        /// </summary>
        void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// Nothing is needed after XBL generation for this project, so it always succeeds with an
        /// empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The external check runs only if the internal one passes. messageError therefore
            // comes from whichever check ran last.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            return false;
        }
        #endregion

        #region License

        /// <summary>
        /// Sets the device and object limits from the license text. Tiers 10, 20, 50 and 60 allow
        /// that many devices with 25 objects each (for example, 50 gives 50 devices and 1250
        /// objects). Both -1 and 120 give the top tier of 120 devices and 3000 objects. Any other
        /// number falls back to 10 and 250, while text that is not an integer gets the top tier.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int temp;
            if (int.TryParse(appLicense, out temp))
            {
                switch (temp)
                {
                    case -1:
                        mExternal.MaxDevices = 120;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        break;
                    case 10:
                        mExternal.MaxDevices = 10;
                        mInternal.MaxObjects = 250;
                        mExternal.MaxObjects = 250;
                        break;
                    case 20:
                        mExternal.MaxDevices = 20;
                        mInternal.MaxObjects = 500;
                        mExternal.MaxObjects = 500;
                        break;
                    case 50:
                        mExternal.MaxDevices = 50;
                        mInternal.MaxObjects = 1250;
                        mExternal.MaxObjects = 1250;
                        break;
                    case 60:
                        mExternal.MaxDevices = 60;
                        mInternal.MaxObjects = 1500;
                        mExternal.MaxObjects = 1500;
                        break;
                    case 120:
                        mExternal.MaxDevices = 120;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        break;
                    default:
                        mExternal.MaxDevices = 10;
                        mInternal.MaxObjects = 250;
                        mExternal.MaxObjects = 250;
                        break;
                }
            }
            else
            {
                mExternal.MaxDevices = 120;
                mInternal.MaxObjects = 3000;
                mExternal.MaxObjects = 3000;
            }
        }

        /// <summary>
        /// Fixed at the top tier's device count, independent of the license actually applied.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 120;
        }

        /// <summary>
        /// Uses the same filter as PreXBLActions and CheckLicense: the internal object is enabled
        /// and its paired external object's device is enabled.
        /// </summary>
        public override int GetActiveSignals()
        {
            int count = 0;
            for(int i=0; i<mInternal.MbsObjects.Count; i++)
            {
                if(mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.MbusObjects[i]))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Reflects the internal limit last set by UpdateProjectLicense.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Matches the top tier's object limit when no device is connected.
        /// </summary>
        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }

        /// <summary>
        /// Convert.ToInt32 throws a FormatException on text that is not numeric, unlike the
        /// TryParse in UpdateProjectLicense. A null argument converts to 0. Values with no listed
        /// tier, including -1, return "-".
        /// </summary>
        static internal string GetLicenseComment(string license)
        {
            switch (Convert.ToInt32(license))
            {
                case 10:
                    return "Max Obj=250 / Max MBUS Meters=10";
                case 20:
                    return "Max Obj=500 / Max MBUS Meters=20";
                case 50:
                    return "Max Obj=1250 / Max MBUS Meters=50";
                case 60:
                    return "Max Obj=1500 / Max MBUS Meters=60";
                case 120:
                    return "Max Obj=3000 / Max MBUS Meters=120";
            }
            return "-";
        }
        #endregion

        #region Events

        /// <summary>
        /// Forwards the internal grid-refresh request with an empty string as sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// The sender must be a CellModificationModel, otherwise the cast throws. It is forwarded
        /// as the sender so the view knows which cell changed.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel tempModel = (CellModificationModel)sender;
            UpdateThisSignalGridView.Invoke(tempModel, e);
        }

        /// <summary>
        /// Both sides are subscribed to this handler, and the original sender and arguments pass
        /// through unchanged.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler.Invoke(sender, e);
        }
        #endregion

        #region Signals and Devices Tab
        #region DataGridView

        /// <summary>
        /// Cell 0 holds the 1-based config id, so subtracting 1 gives the object index. For fixed
        /// objects, the editable internal and external columns are locked. External columns sit
        /// after the internal ones, so their indexes are offset by mInternal.ColumnsCount.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex=-1)
        {
            int i = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            // Check RW/RO, disable columns 
            if (mInternal.MbsObjects[i].IsFixed)
            {
                dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVICE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CODE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_REGISTER].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_MAGNITUDE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITS].ReadOnly = true;
                // This is the first cell after both protocol blocks, which is the conversion text
                // cell that PopulateExtraParameters adds.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }

            // The read/write column is locked on every row, not only on fixed ones.
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per object index: internal cells first, then external cells, then the two
        /// conversion cells. The cells are then coloured and shown or hidden. Any exception
        /// discards all rows and returns false with the exception text added to the resource
        /// message.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> dataRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i, false);
                    mExternal.PopulateRow(ref row, i);
                    PopulateExtraParameters(ref row, i);

                    Color tempColor;

                    // Text colour depends only on whether the row's device is enabled. The
                    // object's own enabled flag does not affect it.
                    if (!mExternal.IsEnabledDevice(mExternal.MbusObjects[i]))
                        tempColor = JalvirixColors.FORE_CELL_DISABLED;
                    else
                        tempColor = JalvirixColors.FORE_CELL_ENABLED;

                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Background priority is general, then virtual, then default when cell 1's
                        // value converts to true. A cell that matches none of these keeps its
                        // existing background style.
                        if (mInternal.MbsObjects[i].IsGeneral)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        else if (mInternal.MbsObjects[i].IsVirtual)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;

                        cell.Style.ForeColor = tempColor;
                    }

                    dataRows.Add(row);
                    ApplyRowVisualization(row, i);

                    //Filling row with Fixed info (like Add/Remove column, modify R/W, etc.)
                    CheckThisRowSpecific(row, -1, dataRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = dataRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Appends two cells to the row. The first is a text cell holding the encoded conversion
        /// string. The second is a button cell labelled with the "enabled" text or "-". Clicking
        /// the button opens the conversion dialog and, if the user saves, stores the results on
        /// both objects and refreshes both cells. SaveConversionsFromRow later reads the text cell
        /// as the second-to-last cell, so these two must stay last and in this order.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell dataRowConversions = new DataGridViewTextBoxCell();
            dataRowConversions.Value = "";

            DataGridViewTextButtonCell dataRowButtons = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    // The grid is found two parents above the clicked control. The row is taken
                    // from the grid's first selected cell, so the captured i is overwritten with
                    // the row currently selected.
                    Control tempControl = (Control)o;
                    DataGridViewCell tempCell = ((DataGridView)(tempControl.Parent.Parent)).SelectedCells[0];
                    i = Convert.ToInt32(tempCell.OwningRow.Cells[0].Value) - 1;
                    // The text cell to update is the one directly left of the selected button
                    // cell.
                    DataGridViewCell cell = ((DataGridView)(tempControl.Parent.Parent)).Rows[tempCell.RowIndex].Cells[tempCell.ColumnIndex - 1];

                    // The dialog edits these wrappers. The project objects are replaced only if
                    // the user saves.
                    ConversionObject object_mbs_mbus = new ConversionObject(mInternal.MbsObjects[i]);
                    ConversionObject object_mbus_mbs = new ConversionObject(mExternal.MbusObjects[i]);

                    // Open ConversionMap dialog
                    using (frmSelectConversion form = new frmSelectConversion(mFilters, mOperations,
                        object_mbs_mbus, object_mbus_mbs, Internal_Protocol.MBS, External_Protocol.MBUS))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;

                        form.ShowDialog();

                        if (form.SaveResults)
                        {
                            // ReplaceConversions produces new objects that are stored back at the
                            // same index on both sides.
                            mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], form.InternalObject);
                            mExternal.MbusObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MbusObjects[i], form.ExternalObject);

                            // If any of the four filter or operation lists is non-empty, the text
                            // cell gets the encoded string and the button shows the "enabled"
                            // text. Otherwise the text cell is cleared and the button shows "-".
                            if (form.InternalObject.FilterIDs.Count != 0 || form.InternalObject.OperationIDs.Count != 0
                                    || form.ExternalObject.FilterIDs.Count != 0 || form.ExternalObject.OperationIDs.Count != 0)
                            {
                                cell.Value = JalvirixConversion.CreateStringFromConversions(form.InternalObject.FilterIDs,
                                    form.InternalObject.OperationIDs, form.ExternalObject.FilterIDs, form.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                cell.Value = "";
                                e.Text = "-";
                            }

                            UpdateNeedSave.Invoke("", e);
                        }
                    }
                    // Dialog close
                    e.Handled = true;
                }
            };

            // Initial state when the row is built: the cell is filled as soon as either object
            // carries any filter or operation.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0
                                    || mExternal.MbusObjects[i].FilterIDs.Count != 0 || mExternal.MbusObjects[i].OperationIDs.Count != 0)
            {
                dataRowConversions.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs,
                    mInternal.MbsObjects[i].OperationIDs, mExternal.MbusObjects[i].FilterIDs, mExternal.MbusObjects[i].OperationIDs);
                dataRowButtons.Value = Properties.Resources.text_enabled;
            }
            else if (mExternal.MbusObjects[i].FilterIDs.Count != 0 || mExternal.MbusObjects[i].OperationIDs.Count != 0)
            {
                dataRowButtons.Value = Properties.Resources.text_enabled;
            }
            else
                dataRowButtons.Value = "-";

            row.Cells.Add(dataRowConversions);
            row.Cells.Add(dataRowButtons);

            // Virtual rows cannot open the conversion dialog.
            if (mInternal.MbsObjects[i].IsVirtual)
                dataRowButtons.ReadOnly = true;
        }

        /// <summary>
        /// Splits an edited grid row back into its two sides. Cells from 0 up to the internal
        /// column count go to the internal side, the next block goes to the external side, and the
        /// conversion text is parsed last. The target index comes from cell 0 minus one.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataRow = new DataGridViewRow();
            int cfgIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            //MBS Row Update
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned into a fresh row that holds only one side's columns. The
                // value is assigned separately after cloning.
                var dataCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataCell.Value = oldDataRow.Cells[i].Value;
                dataRow.Cells.Add(dataCell);
            }

            mInternal.SaveThisRow(dataRow, cfgIndex);

            dataRow = new DataGridViewRow();

            //MBUS Row Update
            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                var dataCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataCell.Value = oldDataRow.Cells[i].Value;
                dataRow.Cells.Add(dataCell);
            }

            mExternal.SaveThisRow(dataRow, cfgIndex);

            SaveConversionsFromRow(oldDataRow, cfgIndex);
        }

        /// <summary>
        /// All four lists are decoded from the same conversion text cell, which is second to last
        /// because the button cell comes last. The first flag selects internal (true) or external
        /// (false). The second selects filters (true) or operations (false).
        /// </summary>
        void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.MbsObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.MbsObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.MbusObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.MbusObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// With indexRow -1 or an empty list, a default pair is appended and returned as a filled
        /// row. The pair uses ConfigID equal to the current count, device 255, code MEASURE, 16-bit
        /// signed and read-only. Otherwise both sides run IncrementIdxConfig from indexRow, a pair
        /// with id ConfigID at indexRow plus one is created, both lists are sorted by ConfigID, and
        /// an empty row is returned.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow dataGridViewRow;
            if (indexRow == -1 || mInternal.MbsObjects.Count == 0)
            {
                mInternal.CreateMBSObject(mInternal.MbsObjects.Count, mInternal.MbsObjects.Count, "", false, 16, (int)MbmObjectType.SIGNED_C2, 0,
                    255, (int)MbsObject.enumRW.RO, false, false, false, -1, false, -1);

                mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, 255, MbusCode.MEASURE,
                    0, false, false, false, -1, false, "-", "-");

                dataGridViewRow = new DataGridViewRow();

                // Both counts equal the new last index here, because exactly one object was just
                // added to each list.
                mInternal.PopulateRow(ref dataGridViewRow, mExternal.MbusObjects.Count - 1, false);
                mExternal.PopulateRow(ref dataGridViewRow, mInternal.MbsObjects.Count - 1);
                PopulateExtraParameters(ref dataGridViewRow, mInternal.MbsObjects.Count - 1);
            }
            else
            {
                //Increment indexes configs below indexRow
                mInternal.IncrementIdxConfig(indexRow);
                mExternal.IncrementIdxConfig(indexRow);

                #region MBS Objects

                // Example: if the object at indexRow has ConfigID 4, the new pair is created with
                // ConfigID and ExternalID 5 before the sort places it.
                int id = mInternal.MbsObjects[indexRow].ConfigID + 1;
                mInternal.CreateMBSObject(id, id, "", false, 16, (int)MbmObjectType.SIGNED_C2, 0,
                    255, (int)MbsObject.enumRW.RO, false, false, false, -1, false, -1);
                #endregion

                #region MBUS Objects
                mExternal.CreateMBUSObject(id, id, 255, MbusCode.MEASURE,
                    0, false, false, false, -1, false, "-", "-");
                #endregion

                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbusObjects = mExternal.MbusObjects.OrderBy(o => o.ConfigID).ToList();

                dataGridViewRow = new DataGridViewRow();
            }

            return dataGridViewRow;
        }

        /// <summary>
        /// Only inserts after indexRow; with -1 it does nothing. count pairs get consecutive ids
        /// starting after the ConfigID at indexRow. Example: count 3 after ConfigID 7 gives 8, 9
        /// and 10. Both lists are then sorted by ConfigID.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);

                #region MBS Objects

                int id = mInternal.MbsObjects[indexRow].ConfigID + 1;
                for (int i = id; i < id + count; i++)
                {
                    mInternal.CreateMBSObject(i, i, "", false, 16, (int)MbmObjectType.SIGNED_C2, 0,
                    255, (int)MbsObject.enumRW.RO, false, false, false, -1, false, -1);

                    mExternal.CreateMBUSObject(i, i, 255, MbusCode.MEASURE,
                    0, false, false, false, -1, false, "-", "-");
                }
                

                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbusObjects = mExternal.MbusObjects.OrderBy(o => o.ConfigID).ToList();
                #endregion
            }
        }

        #endregion

        #region Row Information

        /// <summary>
        /// Removes the same position from both lists, then renumbers config ids on each side.
        /// Callers that delete several objects by ConfigID do so in descending order, so the lower
        /// ids still to be deleted keep their positions.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.MbusObjects.RemoveAt(index);

            // Reorder
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed objects, such as the per-device error signals, cannot be deleted from the grid.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.MbsObjects[index].IsFixed)
            {
                return false;
            }
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual)
                return true;
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.MbsObjects[index].IsGeneral)
                return true;
            return false;
        }

        /// <summary>
        /// Same colour rule as PopulateSignalsGridView: it depends only on whether the object's
        /// device is enabled.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MbusObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;
            return JalvirixColors.FORE_CELL_ENABLED;
        }

        #endregion

        #region Row Modification

        /// <summary>
        /// Always moves a single step and reports 1 as the number of rows moved.
        /// </summary>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            MoveRowByOne(index, move);
            return 1;
        }

        /// <summary>
        /// Both sides move the same index in the same direction, which keeps the pairing intact.
        /// </summary>
        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }
        #endregion

        #region Project Integrity Checker

        /// <summary>
        /// Checks in a fixed order, and the first failure sets the error kind. The order is: at
        /// least one enabled signal (NO_SIGNALS), M-Bus parameters (GENERAL), license limits
        /// (LICENSE), then per-object checks (SIGNAL). Success is judged by firstError being -1
        /// after CheckObjects, not by the message it returns.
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

            if (!mExternal.CheckMBUSParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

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

        /// <summary>
        /// Both sides re-index their conversion references against the current shared filters and
        /// operations.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }
        #endregion

        #region Config Tab

        public override Form LoadInternalForm()
        {
            // The form comes from the base class. Slave address mode is switched off for this
            // project before it is returned.
            frmInternalMBS frmInternal = (frmInternalMBS)GetInternalForm();
            frmInternal.UpdateInfo += this.UpdateInfoInternal;
            frmInternal.SetSlaveAddressModeEnabled(false);
            return frmInternal;
        }

        /// <summary>
        /// Wires all external form events to the device and template handlers below. It then embeds
        /// the form as a child control that fills its container and scrolls.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMbus frmExternal = (frmExternalMbus)GetExternalForm();
            frmExternal.UpdateInfo += this.UpdateInfoExternal;
            frmExternal.ModifyDevice += this.ModifyDevice;
            frmExternal.RemoveDevice += this.RemoveDevice;
            frmExternal.AddDevice += this.AddDevice;
            frmExternal.CloneDevice += this.CloneDevice;
            frmExternal.InitializeDevices += this.InitializeDevices;
            frmExternal.StopUpdate += this.StopUpdate;
            frmExternal.ManageTimeouts += this.ManageTimeouts;
            frmExternal.CreateTemplate += this.CreateTemplate;
            frmExternal.AddTemplate += this.AddTemplate;

            frmExternal.ShowAllScanParameters(true);
            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;
            frmExternal.Dock = DockStyle.Fill;
            return frmExternal;
        }

        #endregion
        #endregion
        #region Private functions
        #region Project Integrity Checker

        /// <summary>
        /// mbusList holds external objects whose internal partner at MbsObjects[ConfigID] is
        /// enabled, which relies on ConfigID matching list position. "0" is the success value.
        /// Checks run in this order: internal objects, repeated registers, then each external
        /// object. The per-object loop walks mbusList using mbsList's count.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<MbsObject> mbsList = mInternal.MbsObjects.Where(x => x.IsEnabled == true).ToList();
            List<MbusObject> mbusList = mExternal.MbusObjects.Where(x => mInternal.MbsObjects[x.ConfigID].IsEnabled == true).ToList();
            string messageError = mInternal.CheckProjectObjects(mbsList, ref firstError);
            if (messageError != "0")
                return messageError;

            if (!mExternal.CheckMBUSObjects(mbusList, ref firstError))
                return Protocols.MBUS.External.Resources.warning_repeteadReg;

            for (int i = 0; i < mbsList.Count; i++)
            {
                messageError = mExternal.CheckProjectObjects(mbusList[i], ref firstError);
                if (messageError != "0")
                    return messageError;
            }
            return "0";
        }

        /// <summary>
        /// Fills the enabled lists with the same filter as PreXBLActions, giving each internal copy
        /// ExternalID equal to its position, so both sides can count against their limits. The
        /// lists are cleared only on success. A failed check returns with them still populated, and
        /// any lists built earlier by PreXBLActions are replaced.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledMbusObjects = new List<MbusObject>();

            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.MbusObjects[i]))
                {
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count});
                    mExternal.EnabledMbusObjects.Add(mExternal.MbusObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
                return false;

            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledMbusObjects.Clear();

            errorMessage = "";
            return true;
        }

        #endregion

        #region Values Manager

        /// <summary>
        /// Strips at most two trailing CR or LF characters, so "...\r\n" ends up clean. Lines
        /// starting with "0" are parsed by the internal side and all others by the external side.
        /// On any exception, id and value are set to -1 so the caller can ignore the update.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);


                if (line.StartsWith("0"))
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                else
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 1 selects the internal side and any other column the external side. Errors are
        /// logged and return an empty line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string updateLine = "";
            try
            {
                if (columnIndex == 1) //if value & column write correspond to MBS
                {
                    updateLine = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    updateLine = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return updateLine;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, (int)LogPriority.Normal);
                return "";
            }
        }

        /// <summary>
        /// Same column rule as CreateUpdateValueLine. An empty string is returned on failure.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line = "";
                if (columnIndex == 1) //if value & column write correspond to MBS
                {
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    line = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return line;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, (int)LogPriority.Normal);
                return "";
            }
        }

        /// <summary>
        /// Returns the internal line first and the external line second. If either call throws,
        /// both entries are empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {                
                return (new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) });
            }
            catch (Exception e)
            {
                string[] errorArray = { "", ""};
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, (int)LogPriority.Normal);
                return errorArray;
            }
        }
        #endregion

        #region Excel import and export functions
        /// <summary>
        /// Replace all objects from Excel to the current project
        /// </summary>
        /// <param name="excelRows">List of row read from file</param>
        /// <param name="firstError">Index of the first error found</param>
        /// <returns>True if no error ocurred</returns>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Keeps only virtual objects on each side, then renumbers them from 0 in list order.
            // ConfigID and ExternalID are set equal on both sides, so the pairing holds before the
            // Excel rows are appended.
            mInternal.MbsObjects = mInternal.MbsObjects.Where(x => x.IsVirtual).ToList();
            mExternal.MbusObjects = mExternal.MbusObjects.Where(x => x.IsVirtual).ToList();

            var configId = 0;
            mInternal.MbsObjects.ForEach(x => { x.ConfigID = (short)configId++; x.ExternalID = x.ConfigID; });
            configId = 0;
            mExternal.MbusObjects.ForEach(x => { x.ConfigID = configId++; x.ExternalID = x.ConfigID; });

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// Add all objects from Excel to the current project
        /// </summary>
        /// <param name="excelRows">List of row read from file</param>
        /// <param name="firstError">Index of the first error found</param>
        /// <returns>True if no error ocurrs</returns>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // firstError is set to the 1-based row number before each row is processed, so after
            // an exception it names the row that failed. After success it equals the row count, or
            // stays -1 when there are no rows.
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;
                    ManageRowFromDataGridView(excelRows[i]);
                }
                // The grid refreshes only after every row has been handled.
                UpdateSignalsGridView.Invoke("", new EventArgs());
            }
            catch (Exception e)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Iterate all rows depending the cell value
        /// </summary>
        /// <param name="dataGridViewRow">Row to manage</param>
        private void ManageRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {

            // Ordinary rows append a new pair. Virtual and bus-activity rows never create objects.
            // Instead they look up an existing external object with the same device and code and
            // copy the enabled flag and address onto the internal object at that same index. If no
            // match exists, the row is dropped.
            bool isBusActivity = false;
            bool isMBM_Virtual = false;
            int idx_duplicated = -1;

            string code = dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CODE].Value.ToString();
            string device = dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVICE].Value.ToString();

            //If Code = 0 and Device = "-"  OR Code = (1, 2 or 3) -> MBM_Virtual code
            if ((code.StartsWith("0") && device == "-") || (code.StartsWith("1") || code.StartsWith("2") || code.StartsWith("3")))
            {
                isMBM_Virtual = true;
            }
            // Code = 0 and device != "-" -> Bus Activity code || Code = 4 or 5 Cont. pooling and Force Read code
            else if ((code.StartsWith("0") && device != "-") || (code.StartsWith("4") || code.StartsWith("5")))
            {
                isBusActivity = true;
            }

            // The external object is extracted even for special rows, because its general, virtual
            // and fixed flags are copied onto the internal object below.
            MbusObject newMBUSObject = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.MbusObjects.Count, false, false);
            if (!isBusActivity && !isMBM_Virtual)
            {
                //Busactivity objects can't be duplicted, config each one is a new objetc
                mExternal.MbusObjects.Add(newMBUSObject);
            }
            else
            {
                // The index found in the external list is reused for the internal list, which
                // relies on the two lists being aligned.
                idx_duplicated = mExternal.MbusObjects.FindIndex(x => x.DeviceIndex == newMBUSObject.DeviceIndex && x.Code == newMBUSObject.Code);
            }

            //Extract values from datagridview to InternalObject
            MbsObject newMBSObject = mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.MbsObjects.Count, isBusActivity, isMBM_Virtual, true);
            newMBSObject.IsGeneral = newMBUSObject.IsGeneral;
            newMBSObject.IsVirtual = newMBUSObject.IsVirtual;
            newMBSObject.IsFixed = newMBUSObject.IsFixed;

            //If is duplicated object
            if ((isMBM_Virtual | isBusActivity) && idx_duplicated > -1)
            {
                // Only the enabled flag and address carry over from the spreadsheet. The other
                // fields of the existing special signal are kept.
                mInternal.MbsObjects[idx_duplicated].IsEnabled = newMBSObject.IsEnabled;
                mInternal.MbsObjects[idx_duplicated].Address = newMBSObject.Address;
            }
            else if (!isMBM_Virtual && !isBusActivity)
            {
                mInternal.MbsObjects.Add(newMBSObject);
            }
        }

        /// <summary>
        /// Validates the internal columns and stops if they give ERROR. Otherwise it validates the
        /// external columns and returns that result, with its message, when its enum value is
        /// greater. Conversions are checked last and returned when greater than the external
        /// result. In that case the message stays the one from the internal check.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            //Read internal object
            RowValidation errorValidation;
            DataGridViewRow dataRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Cells are cloned into a separate row with their values copied and made editable
                // before the side-specific check runs.
                var dataCell = (DataGridViewCell)row.Cells[i].Clone();
                dataCell.Value = row.Cells[i].Value;
                dataRow.Cells.Add(dataCell);
                dataCell.ReadOnly = false;
            }

            errorValidation = mInternal.CheckThisExcelRow(dataRow, out errorMessage);
            if (errorValidation != RowValidation.ERROR)
            {
                dataRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < (mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count); i++)
                {
                    var dataCell = (DataGridViewCell)row.Cells[i].Clone();
                    dataCell.Value = row.Cells[i].Value;
                    dataRow.Cells.Add(dataCell);
                    dataCell.ReadOnly = false;
                }

                RowValidation errorValidationExt = mExternal.CheckThisExcelRow(dataRow, out string errorMsgExt);
                if (errorValidationExt > errorValidation)
                {
                    errorMessage = errorMsgExt;
                    return errorValidationExt;
                }

                RowValidation errorValidationConv = CheckConversionRowIntegrity(row);
                if (errorValidationConv > errorValidationExt)
                {
                    return errorValidationConv;
                }
            }
            return errorValidation;
        }

        #endregion

        #region Events Dialogs

        /// <summary>
        /// The internal side reports through three flags whether to mark the project dirty, refresh
        /// the grid, or rename the address column. The rename passes COL_ADDRESS as the sender and
        /// the new names in MyEventArgs.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needSave = false;
            bool updateSignals = false;
            bool updateColumnName = false;
            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref updateSignals, ref updateColumnName);
            if (needSave) UpdateNeedSave.Invoke(sender, e);
            if (updateSignals) UpdateSignalsGridView("", e);
            if (updateColumnName) UpdateColumnNameGridView.Invoke(mInternal.COL_ADDRESS, new MyEventArgs() { Args = mInternal.GetNameColumnByBase() });
        }

        /// <summary>
        /// The device's Index is used as its position in MbusDevices, and the copy replaces the
        /// entry there. Args[0] decides whether the view is notified.
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            MbusDevice tempDev = new MbusDevice((MbusDevice)sender);
            bool sendEvent = (bool)((MyEventArgs)e).Args[0];

            mExternal.MbusDevices[tempDev.Index] = tempDev;
            if (sendEvent)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// After the device is appended, its three fixed virtual signals are created using the
        /// device's Index.
        /// </summary>
        private void AddDevice(object sender, EventArgs e)
        {
            bool sendEvent = (bool)((MyEventArgs)e).Args[0];
            MbusDevice tempDev = new MbusDevice((MbusDevice)sender);
            mExternal.MbusDevices.Add(tempDev);
            int idxCreated = tempDev.Index;

            // Create three error signals
            CreateVirtualErrorSignals(idxCreated);

            // Send event
            if (sendEvent)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// The sender is the new empty device and Args[1] is the device being cloned. After the new
        /// device's error signals are created, each non-virtual object of the source device is
        /// copied into a new pair at the end of the list. The copy keeps the internal settings,
        /// code, register and conversions, but uses the new device index.
        /// </summary>
        private void CloneDevice(object sender, EventArgs e)
        {
            MbusDevice emptyDevice = new MbusDevice((MbusDevice)sender);
            MyEventArgs args = (MyEventArgs)e;
            bool sendEvent = (bool)args.Args[0];
            MbusDevice clonedDevice = new MbusDevice((MbusDevice)args.Args[1]);

            mExternal.MbusDevices.Add(emptyDevice);
            int idxCreated = emptyDevice.Index;

            // Create three error signals
            CreateVirtualErrorSignals(idxCreated);

            // Clone signals
            List<MbusObject> tempObj = mExternal.MbusObjects.Where(x => x.DeviceIndex == clonedDevice.Index && !x.IsVirtual).ToList();
            foreach (var item in tempObj)
            {
                // The internal partner is read at MbsObjects[item.ConfigID], which relies on
                // ConfigID equalling list position.
                MbsObject mbsObject = new MbsObject(mInternal.MbsObjects[item.ConfigID]);
                int newIndex = mInternal.MbsObjects.Count;
                mInternal.CreateMBSObject(newIndex, newIndex, mbsObject.Description, mbsObject.IsEnabled, mbsObject.DataLength,
                    (int)mbsObject.Format, mbsObject.Address, mbsObject.Bit, (int)mbsObject.ReadWrite, false, false, false, -1, false, -1);
                //Added conversions
                var tempMBS = new MbsObject(mInternal.MbsObjects[mInternal.MbsObjects.Count - 1]);
                tempMBS.FilterIDs = mbsObject.FilterIDs;
                tempMBS.OperationIDs = mbsObject.OperationIDs;
                mInternal.MbsObjects[mInternal.MbsObjects.Count - 1] = tempMBS;

                mExternal.CreateMBUSObject(newIndex, newIndex, idxCreated, item.Code, item.Register,
                                 false, false, false, -1, false, "-", "-");

                var tempMBUS = new MbusObject(mExternal.MbusObjects[mExternal.MbusObjects.Count - 1]);
                tempMBUS.FilterIDs = item.FilterIDs;
                tempMBUS.OperationIDs = item.OperationIDs;
                mExternal.MbusObjects[mExternal.MbusObjects.Count - 1] = tempMBUS;
            }

            if (sendEvent)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// The sender is the template and Args[0] the new empty device. Template conversions are
        /// merged first, so the template objects' ids are remapped before any objects are created.
        /// Disabled template entries are skipped unless ImportDisabled is set. Virtual entries
        /// update the error signal already created for the device, and all other entries become new
        /// MEASURE pairs. Notifications are always raised.
        /// </summary>
        public override void AddTemplate(object sender, EventArgs e)
        {
            MbusTemplate template = (MbusTemplate)sender;
            MbusDevice emptyDevice = new MbusDevice((MbusDevice)((MyEventArgs)e).Args[0]);
            mExternal.MbusDevices.Add(emptyDevice);
            int idxCreated = emptyDevice.Index;

            // Create three error signals
            CreateVirtualErrorSignals(idxCreated);

            // Create signals
            List<MbusObject> tempMbusObjects = template.MBUSObjects();
            List<MbsObject> tempMbsObjects = template.MBSObjects;

            // Add conversions
            AddTemplateConversionsToProject(template, tempMbusObjects, tempMbsObjects);

            // Create signals
            for (int i = 0; i < tempMbusObjects.Count; i++)
            {
                int newIndex = mInternal.MbsObjects.Count;
                if (tempMbsObjects[i].IsEnabled || template.ImportDisabled)
                {
                    if (tempMbsObjects[i].IsVirtual) //Virtual objects(error signals) are already created
                    {
                        //Update matched virtual object
                        var matchError = mExternal.MbusObjects.FindIndex(x => x.DeviceIndex == idxCreated && x.Code == tempMbusObjects[i].Code);
                        if (matchError != -1)
                        {
                            mInternal.MbsObjects[matchError].IsEnabled = tempMbsObjects[i].IsEnabled;
                            mInternal.MbsObjects[matchError].Description = tempMbsObjects[i].Description;
                            mInternal.MbsObjects[matchError].Address = tempMbsObjects[i].Address;
                        }
                    }
                    else
                    {
                        mInternal.CreateMBSObject(newIndex, newIndex, tempMbsObjects[i].Description, tempMbsObjects[i].IsEnabled, tempMbsObjects[i].DataLength,
                        (int)tempMbsObjects[i].Format, tempMbsObjects[i].Address, tempMbsObjects[i].Bit, (int)tempMbsObjects[i].ReadWrite, false, false, false, -1, false, -1);
                        //Added conversions
                        var tempMBS = new MbsObject(mInternal.MbsObjects[mInternal.MbsObjects.Count - 1]);
                        tempMBS.FilterIDs = tempMbsObjects[i].FilterIDs;
                        tempMBS.OperationIDs = tempMbsObjects[i].OperationIDs;
                        mInternal.MbsObjects[mInternal.MbsObjects.Count - 1] = tempMBS;

                        // The code is always MEASURE here, whatever code the template entry holds.
                        // Only the register comes from the template.
                        mExternal.CreateMBUSObject(newIndex, newIndex, idxCreated, MbusCode.MEASURE, tempMbusObjects[i].Register,
                                            false, false, false, -1, false, "-", "-");

                        var tempMBUS = new MbusObject(mExternal.MbusObjects[mExternal.MbusObjects.Count - 1]);
                        tempMBUS.FilterIDs = tempMbusObjects[i].FilterIDs;
                        tempMBUS.OperationIDs = tempMbusObjects[i].OperationIDs;
                        mExternal.MbusObjects[mExternal.MbusObjects.Count - 1] = tempMBUS;
                    }
                }
            }

            UpdateNeedSave.Invoke("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Each template filter and then each operation is looked up in the project list. An
        /// existing match reuses its index; otherwise the entry is appended and takes the last
        /// index. UpdateConversionIdxObjects then remaps template position i to that project index
        /// on both sides. Example: template filter 0 found at project index 3 remaps references 0
        /// to 3.
        /// </summary>
        private void AddTemplateConversionsToProject(MbusTemplate template, List<MbusObject> tempMBUSObjects, List<MbsObject> tempMBSObjects)
        {
            List<int> tempMBS = new List<int>();
            List<int> tempMBUS = new List<int>();
            for (int i = 0; i < template.Filters.Count; i++)
            {
                int idx = -1;
                if (JalvirixConversion.ConversionContained(template.Filters[i], mFilters, out idx))
                {
                    IntesisMb.UpdateConversionIdxObjects(i, idx, tempMBSObjects, tempMBS, true);
                    JalvirixMbus.UpdateConversionIdxObjects(i, idx, tempMBUSObjects, tempMBUS, true);
                }
                else
                {
                    mFilters.Add(template.Filters[i]);
                    idx = mFilters.Count - 1;

                    IntesisMb.UpdateConversionIdxObjects(i, idx, tempMBSObjects, tempMBS, true);
                    JalvirixMbus.UpdateConversionIdxObjects(i, idx, tempMBUSObjects, tempMBUS, true);
                }
            }

            // The scratch index lists are shared within the filter pass and cleared before the
            // operation pass.
            tempMBS.Clear();
            tempMBUS.Clear();

            for (int i = 0; i < template.Operations.Count; i++)
            {
                int idx = -1;
                if (JalvirixConversion.ConversionContained(template.Operations[i], mOperations, out idx))
                {
                    IntesisMb.UpdateConversionIdxObjects(i, idx, tempMBSObjects, tempMBS, false);
                    JalvirixMbus.UpdateConversionIdxObjects(i, idx, tempMBUSObjects, tempMBUS, false);
                }
                else
                {
                    mOperations.Add(template.Operations[i]);
                    idx = mOperations.Count - 1;

                    IntesisMb.UpdateConversionIdxObjects(i, idx, tempMBSObjects, tempMBS, false);
                    JalvirixMbus.UpdateConversionIdxObjects(i, idx, tempMBUSObjects, tempMBUS, false);
                }
            }
        }

        private void CreateTemplate(object sender, EventArgs e)
        {
            MbusDevice tempDev = new MbusDevice((MbusDevice)sender);
            MbusTemplate template = new MbusTemplate();

            // Copies of the object and conversion lists are passed, so the template generator does
            // not work on the live lists. The success box appears only when generation reports
            // success.
            if (template.GenerateTemplate(this, tempDev, mInternal.MbsObjects.ToList(), mExternal.MbusObjects.ToList(),
                                            mFilters.ToList(), mOperations.ToList()))
            {
                MetroMessageBox.Show(Application.OpenForms[0], Protocols.MB.External.Resources.export_template_success, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Appends three enabled, fixed, virtual pairs for a device, in this order: comm error
        /// (read-only), force reading (read/write) and status (read-only). Each gets the next
        /// address from GetMaxAddress. The external codes COMM_ERR, DEV_FORCE_READ and DEV_STATUS
        /// are the ones PreXBLActions resolves and RemoveDevice deletes. Each internal object is
        /// created before its external partner, so both counts stay equal.
        /// </summary>
        private void CreateVirtualErrorSignals(int idxCreated)
        {
            mInternal.CreateMBSObject(mInternal.MbsObjects.Count, mInternal.MbsObjects.Count, "Comm Error Device " + idxCreated, true, 16, (int)MbmObjectType.SIGNED_C2,
                            mInternal.GetMaxAddress(), (int)MbsObject.enumBitNA.NA, (int)MbsObject.enumRW.RO, true, true, false);
            mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, idxCreated, MbusCode.COMM_ERR, -1, true, true);

            mInternal.CreateMBSObject(mInternal.MbsObjects.Count, mInternal.MbsObjects.Count, "Force reading Device " + idxCreated, true, 16, (int)MbmObjectType.SIGNED_C2,
                            mInternal.GetMaxAddress(), (int)MbsObject.enumBitNA.NA, (int)MbsObject.enumRW.RW, true, true, false);
            mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, idxCreated, MbusCode.DEV_FORCE_READ, -1, true, true);

            mInternal.CreateMBSObject(mInternal.MbsObjects.Count, mInternal.MbsObjects.Count, "Status M-BUS Device " + idxCreated, true, 16, (int)MbmObjectType.SIGNED_C2,
                            mInternal.GetMaxAddress(), (int)MbsObject.enumBitNA.NA, (int)MbsObject.enumRW.RO, true, true, false);
            mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, idxCreated, MbusCode.DEV_STATUS, -1, true, true);
        }

        /// <summary>
        /// Deletes the device's virtual signals, highest ConfigID first, and then the device
        /// itself. Remaining objects are re-pointed: those on the removed device go to 255 (the
        /// device value new rows get), and higher device indexes drop by one. Example: removing
        /// device 2 moves its objects to 255, moves device 5's objects to 4, and leaves device 1's
        /// objects unchanged.
        /// </summary>
        private void RemoveDevice(object sender, EventArgs e)
        {
            MbusDevice tempDev = new MbusDevice((MbusDevice)sender);
            bool sendEvent = (bool)((MyEventArgs)e).Args[0];

            // Objetos virtuales: Comm error, force device read, status
            foreach (var item in mExternal.MbusObjects.Where(x => x.IsVirtual && x.DeviceIndex == tempDev.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(item.ConfigID);
            }

            mExternal.DeleteDevice(tempDev);

            for (int i = 0; i < mExternal.MbusObjects.Count; i++)
            {
                MbusObject tempObj = new MbusObject(mExternal.MbusObjects[i]);
                if (tempObj.DeviceIndex != 255)
                {
                    if (tempObj.DeviceIndex == tempDev.Index)
                    {
                        tempObj.DeviceIndex = 255;
                    }
                    else if (tempObj.DeviceIndex > tempDev.Index)
                    {
                        tempObj.DeviceIndex -= 1;
                    }
                }
                mExternal.MbusObjects[i] = tempObj;
            }

            if (sendEvent)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Args holds: [0] clear-all flag, [1] registers to import, [2] the count of leading
        /// devices that already exist, [3] whether to add operations. The device list is replaced
        /// by a copy of the sender. A count of 0 first removes device-bound non-general virtual
        /// signals and then deletes or detaches real ones. Error signals are created only for
        /// devices from that count onward, before the register signals.
        /// </summary>
        public void InitializeDevices(object sender, EventArgs e)
        {
            List<MbusDevice> tempDev = (List<MbusDevice>)sender;
            MyEventArgs args = (MyEventArgs)e;
            bool clearAll = (bool)args.Args[0];
            List<MbusRegister> listRegisters = (List<MbusRegister>)args.Args[1];
            int devices = (int)args.Args[2];
            bool createNewOperations = (bool)args.Args[3];

            mExternal.MbusDevices = tempDev.ToList();

            if (devices == 0)
            {
                // Remove virtual general signals
                List<MbusObject> listVirtual = mExternal.MbusObjects.Where(x => x.DeviceIndex != -1 && x.IsVirtual && !x.IsGeneral).ToList();
                listVirtual = listVirtual.OrderByDescending(x => x.ConfigID).ToList();
                foreach (var item in listVirtual)
                {
                    DeleteObject(item.ConfigID);
                }

                // Remove not virtual signals
                List<MbusObject> listRealObjects = mExternal.MbusObjects.Where(x => x.DeviceIndex != -1 && !x.IsVirtual && !x.IsGeneral).ToList();
                listRealObjects = listRealObjects.OrderByDescending(x => x.ConfigID).ToList();

                if (clearAll) // Remove real signals
                {
                    foreach (var item in listRealObjects)
                    {
                        DeleteObject(item.ConfigID);
                    }
                }
                else // Only disable it
                {
                    for (int i = 0; i < listRealObjects.Count; i++)
                    {
                        // In detach mode, each object is kept but given device -1. ConfigID is
                        // used as the list position.
                        MbusObject tempObj = new MbusObject(mExternal.MbusObjects[listRealObjects[i].ConfigID]);
                        tempObj.DeviceIndex = -1;
                        mExternal.MbusObjects[listRealObjects[i].ConfigID] = tempObj;
                    }
                }
            }

            // Create virtual signals before numeric signals 
            for (int i = devices; i < mExternal.MbusDevices.Count; i++)
            {
                CreateVirtualErrorSignals(i);
            }

            // Create signals
            foreach (var item in listRegisters)
            {
                int tempIndex = mInternal.MbsObjects.Count;
                int tempAddress = mInternal.GetMaxAddress();

                int conversionIndex = -1;
                if (createNewOperations)
                {
                    var operation = item.GetConversion();
                    if (operation != null)
                    {
                        // When the register has a conversion, it is added to mOperations unless
                        // already present, and conversionIndex receives its index. Otherwise
                        // conversionIndex stays -1 for the new external object.
                        JalvirixConversion.AddConversionIfNotContained(operation, mOperations, out conversionIndex, "(" + item.Units + ") Operation_");
                    }
                }

                // Imported registers become enabled, read-only, 32-bit signed objects at the next
                // free address.
                mInternal.CreateMBSObject(tempIndex, tempIndex, item.Description, true, 32, (int)MbmObjectType.SIGNED_C2,
                                            tempAddress, (int)MbsObject.enumBitNA.NA, (int)MbsObject.enumRW.RO, false, false, false);

                // The meter index is relative to the new devices, so the count of existing devices
                // is added. Example: meter 0 with a count of 2 maps to device 2.
                mExternal.CreateMBUSObject(tempIndex, tempIndex, (item.MeterIndex + devices), MbusCode.MEASURE, item.RegNum, false, false, false, conversionIndex, false, item.Units, item.Description);

            }

            UpdateNeedSave.Invoke("", e);
            UpdateSignalsGridView("", e);
        }

        private void ManageTimeouts(object sender, EventArgs e)
        {
            // The project is marked dirty only when the timeouts dialog reports a change.
            if (mExternal.ManageTimeoutsForm())
            {
                UpdateNeedSave.Invoke("", e);
            }
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool saveRequired = false;
            mExternal.UpdateInfoExternal(sender, e, ref saveRequired);
            if(saveRequired) UpdateNeedSave.Invoke(sender, e);
        }

        #endregion

        #region Columns and Cells

        /// <summary>
        /// Internal visible columns come first. External column indexes are offset by the internal
        /// column count so they match grid positions.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> retList = new List<int>();
            int currentIdx = 0;
            mInternal.GetVisibleColumns(retList, currentIdx);
            currentIdx += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(retList, currentIdx);
            return retList;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();

            // The two conversion columns appear only when conversions are enabled for the project.
            if (ConversionsEnabled())
            {
                columns.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return columns;
        }
        #endregion

        #region Form management functions

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS frmInMbs = (frmInternalMBS)_form;
            mInternal.LoadFormOptions(frmInMbs);
        }

        /// <summary>
        /// autoCheckNode is true while the form is filled from the project and false again at the
        /// end, bracketing the programmatic tree checks. The device tree has a single root with one
        /// child per device, and each child's tri-state check mirrors its node's Checked value.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMbus frmExMbus = (frmExternalMbus)_form;
            frmExMbus.InitializeDevicesArray(mExternal.MbusDevices);
            frmExMbus.InitializeInternalProtocol(_internalProtocol);
            frmExMbus.InitializeScanConfig(mExternal.ScanConfig);

            frmExMbus.autoCheckNode = true;

            frmExMbus.cb_contPolling.Checked = mExternal.ContinousPoll;
            frmExMbus.cb_readOnStart.Checked = mExternal.ReadOnStart;
            frmExMbus.cb_resetOnStart.Checked = mExternal.ResetOnStart;
            frmExMbus.cb_resetSubcode.Checked = mExternal.EnableResetSubcode;
            frmExMbus.cb_appResetSubcode.SelectedIndex = JalvirixMbus.GetIndexByResetSubCode(mExternal.ResetSubCode);
            frmExMbus.nb_pollPeriod.Value = mExternal.TimePolling;
            frmExMbus.cb_baudrate.Text = mExternal.Baudrate.ToString();

            frmExMbus.tv_devices.Nodes.Clear();
            frmExMbus.tv_devices.Nodes.Add("M-Bus Devices");

            foreach (var device in mExternal.MbusDevices)
            {
                var tempNode = mExternal.GetDeviceTreeNode(device);
                frmExMbus.tv_devices.Nodes[0].Nodes.Add(tempNode);
                if (tempNode.Checked)
                    frmExMbus.tv_devices.SetChecked(tempNode, TriStateTreeView.CheckState.Checked);
                else
                    frmExMbus.tv_devices.SetChecked(tempNode, TriStateTreeView.CheckState.Unchecked);
            }
            frmExMbus.tv_devices.ExpandAll();

            // Passes the comm object stored by InitializeExternalComms, which may not have been
            // set yet.
            frmExMbus.InitializeComms(_mComm);
            frmExMbus.autoCheckNode = false;
        }

        #endregion

        #region Secondary external connection with UsefulTools
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMbus tempFrmExt = (frmExternalMbus)frmExternal;
            // Stored so that later calls to LoadExternalConfigOptions hand the same comm object to
            // a reloaded form.
            _mComm = commObject;
            tempFrmExt.InitializeComms(_mComm);
        }
        #endregion

        #endregion

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Hides the two name and instance auto-enumeration controls and routes register
        /// auto-enumeration to AutoEnumRegister.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            // The sender carries the start value and increment, and Args[0] holds the selected
            // grid cells.
            AutoEnumStruct autoEnum = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selCells = (DataGridViewSelectedCellCollection)e.Args[0];

            // The M-Bus side is tried only when the selection did not cover Modbus columns. A
            // failed M-Bus enumeration returns without raising the save notice.
            bool internalEnum = mInternal.AutoEnumRegisters(autoEnum.StartIndex, autoEnum.Increment, selCells, 0);

            if (!internalEnum)
            {
                // The external side receives the internal column count as an offset, so it can map
                // grid columns onto its own columns.
                bool registersAutoEnum = mExternal.AutoEnumRegisters(autoEnum.StartIndex, autoEnum.Increment, selCells, mInternal.ColumnsCount);
                if (!registersAutoEnum) 
                    return;
            }

            UpdateNeedSave.Invoke(sender, e);
        }

        /// <summary>
        /// Swaps the config id shown in cell 0 and in the first external cell (at the internal
        /// column count) between the two rows. Example: a row showing 5 above one showing 4 ends
        /// with 4 and 5.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            var i = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = i.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = i.ToString();
        }

        /// <summary>
        /// Internal columns are checked by the internal side. The external range is passed on with
        /// the grid-wide column index unchanged. Columns past both blocks, such as the conversion
        /// cells, are allowed.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allow = true;
            if (columnIndex < mInternal.ColumnsCount) //if value & column write correspond to MBS
            {
                allow = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                allow = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allow;
        }

        /// <summary>
        /// Only the device's enabled state is checked here, not the internal object's own enabled
        /// flag.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if(mExternal.IsEnabledDevice(mExternal.MbusObjects[objectId]))
                return true;
            return false;
        }

        /// <summary>
        /// The internal check always applies. The conversion check applies only to columns strictly
        /// after index ColumnsCount sum, which is the button cell that PopulateExtraParameters adds
        /// second.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;

            if(columnIndex > (mInternal.ColumnsCount + mExternal.ColumnsCount) && !CheckConversionMultiAllowed(firstRowIndex, rowIndex))
            {
                return false;
            }
            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            // Both sides must allow multi-row conversion changes between the two rows.
            return (mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex));
        }

        public override Protocols.InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version version = new Version(connectedDevice.AppVersion);
 
                switch (JalvirixLicense.GetCompIdFromAppName(connectedDevice.AppName))
                {
                    case AppId.IBOX_MBS_MBUS:
                        if (version < new Version("1.0.3.0"))
                            return false;
                        break;
                }
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + e.Message, (int)LogPriority.Normal);
                return true;
            }
        }

        /// <summary>
        /// A border is drawn between rows whose objects belong to different devices. objIndex equal
        /// to the object count means past the last row and gives no border. Exceptions are logged
        /// and also give no border.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.MbusObjects.Count)
                    return false;

                if (mExternal.MbusObjects[objIndex].DeviceIndex != mExternal.MbusObjects[lastIndex].DeviceIndex)
                    return true;

                return false;
            }
            catch(Exception e)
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
        /// Internal columns are checked with the grid index. External columns are shifted to the
        /// external side's local index, for example grid column ColumnsCount becomes 0. Columns
        /// past both blocks are always valid.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation tempError;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out tempError);
            }
            
            if(colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue((colIndex - mInternal.ColumnsCount), rowIndex, formattedValue, out errorMessage, out tempError);
            }
            return true;
        }

        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            // The message applies only when the connected unit is this gateway and the Modbus side
            // is not TCP.
            if (connectedDevice != null && connectedDevice.IsConnected 
                && Convert.ToInt32(connectedDevice.AppId) == (int)AppId.IBOX_MBS_MBUS
                && mInternal.Media != (int)MbsMedia.TCP)
            {
                // Returns true with the low-limit message so the caller can show it. In all other
                // cases the message is left unchanged.
                message = Properties.Resources.message_low_mbs;
                return true;
            }
                return false;
        }

        /// <summary>
        /// With HideDisabledRows set, a row stays visible only when both its device and its
        /// internal object are enabled, the same rule GetActiveSignals counts.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = (mExternal.IsEnabledDevice(mExternal.MbusObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled);
            }
            else
            {
                row.Visible = true;
            }
        }

        /// <summary>
        /// Internal column indexes that the grid hides for this project.
        /// </summary>
        public override int[] GetInternalIdxToHide()
        {
            return new int[] { 8 };
        }

        public override bool HasGatewayImage { get => true; }

        public override bool HasModelSelector { get => false; }

        public override bool HasGatewayInformation { get => true; }

        public override bool HasSupportedLicenses { get => true; }

        public override bool HasSupportedOrderCodes { get => true; }

        /// <summary>
        /// No image path is given, even though HasGatewayImage is true.
        /// </summary>
        public override string GetImagePath { get => null; } 

        /// <summary>
        /// Labels offered for license selection. They are display text, separate from the numeric
        /// tiers that UpdateProjectLicense parses.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[] { "10 devices", "20 devices", "60 devices", "120 devices" };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "INMBSMEB***vv00" };
        }

        #endregion
    }

}
