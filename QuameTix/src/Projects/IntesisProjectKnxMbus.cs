/*
 * Combines a KNX object list (mInternal) and an M-Bus object list (mExternal) into one project.
 * Grid row i shows KNX object i in the first columns, M-Bus object i after them, and two
 * conversion cells at the end, so adds, deletes, moves and imports change both lists at the same
 * position. Device actions from the M-Bus form (add, clone, template, scan, remove) create, delete
 * or renumber objects, and each new device gets three virtual KNX/M-Bus pairs. PreXBLActions
 * builds enabled copies of both lists, cross-links them through ExternalID and records where the
 * virtual flag objects ended up. Checks, license limits, live value lines and Excel import are
 * split by column range or line prefix and handed to the two protocol objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common;
using QuameTix.Protocols;
using QuameTix.Properties;
using System.Drawing;
using MetroFramework;
using SelroTor;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.MBUS.External;
using QuameTix.Protocols.MBUS;
using TextButton;

namespace QuameTix.Projects
{
    /// <summary>
    /// Most overrides hand the work to mInternal or mExternal. The logic kept here is what needs
    /// both lists at once: pairing by index, ExternalID cross-links, virtual device objects and
    /// device renumbering.
    /// </summary>
    public class IntesisProjectKnxMbus : IntesisProject
    {
        /// <summary>
        /// Communication object stored by InitializeExternalComms and passed to the M-Bus form in
        /// LoadExternalConfigOptions. It stays null until InitializeExternalComms has run.
        /// </summary>
        private V6CommObject _mComm;

        #region Properties

        /// <summary>
        /// mInternal.KnxObjects[i] and mExternal.MbusObjects[i] describe the same grid row, and
        /// most methods below index both lists with one number. Both lists must therefore have the
        /// same length and order, with ConfigID equal to the list position.
        /// </summary>
        public InternalKnx mInternal { get; set; }
        public ExternalMbus mExternal { get; set; }

        /// <summary>
        /// These events are raised directly by the forwarding handlers below, without a null check,
        /// so a handler has to be attached before any protocol or device event fires.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler AutoEnumKNXColMainHandler;
        public override AppId ApplicationID
        {
            // Identifies this project type as the KNX to M-Bus application.
            get { return AppId.IBOX_KNX_MBUS; }
        }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Both protocol selectors go to the base constructor, and initializeForm is passed on to
        /// the base and to both protocol objects. The KNX side uses the COMMON DPT selection, and
        /// the M-Bus side gets a reference to this project.
        /// </summary>
        public IntesisProjectKnxMbus(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            //##########################################################################################
            //  Create the basic KNX Internal protocol and add all the events to manage them            #
            //  ----------------------------------------------------------------------------------------#
            mInternal = new InternalKnx(initializeForm, DptSpecificSelection.COMMON);
            // Grid refreshes and single-object updates raised by the KNX side are re-raised as
            // this project's own events.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            //##########################################################################################
            //  Create the M-Bus External Protocol                                                      #
            //  ----------------------------------------------------------------------------------------#
            mExternal = new ExternalMbus(this, initializeForm);
            // Both protocols report single-object changes through UpdateThisSignal, which casts
            // its sender to CellModificationModel.
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            //##########################################################################################
            //  Create the specific protocol signals and add specific events                            #
            //  ----------------------------------------------------------------------------------------#
            OemCodes.Add(0); // KM
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// Passes the original sender and arguments on to whoever handles KNX column
        /// auto-enumeration.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler(sender, e);
        }




        #endregion Events

        #region Load and save XML info

        /// <summary>
        /// Loading is split by side: the KNX section goes to mInternal here and the M-Bus section
        /// to mExternal below. Each side fills only its own list, and nothing here checks that the
        /// two lists end up the same length.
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
        /// The ref node is handed on as a plain argument. The caller receives the element that the
        /// protocol object returns.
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

        #region iBOXBASIC related

        /// <summary>
        /// XBL node creation is left entirely to each protocol object. The bool result and
        /// messageError come straight from them.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Builds the enabled-only lists used for export in three steps. First, pair the enabled
        /// KNX and M-Bus objects and link them through ExternalID. Second, for virtual objects,
        /// record the position j of each flag object in the project or its device. Third, after
        /// SortMBUSArray, overwrite the ExternalID of every KNX entry that a normal M-Bus object
        /// points at. The steps must run in this order, because each one reads ExternalID values
        /// written by the one before.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                // All four enabled lists are recreated, so repeated calls never carry over entries
                // from an earlier run.
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledMbusObjects = new List<MbusObject>();
                mExternal.EnabledDevices = new List<MbusDevice>();
                mExternal.EnabledMbusErrorObjects = new List<MbusObject>();
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    // An object is exported only when its KNX side is enabled and its M-Bus device
                    // is enabled. MbusObjects[i] is read at the same index as KnxObjects[i], so a
                    // shorter M-Bus list would throw and end in the catch below.
                    if (mInternal.KnxObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.MbusObjects[i]))                        // Insert only the enabled objects
                    {
                        // Normal pairs point at each other. Example: objects 0 (normal), 1
                        // (virtual) and 2 (normal), all enabled. Object 0 gives KNX copy
                        // ExternalID 0 and M-Bus copy ExternalID 0. Object 2 gives KNX copy
                        // ExternalID 1 (one normal M-Bus copy already stored) and M-Bus copy
                        // ExternalID 2, its KNX position.
                        if (!mInternal.KnxObjects[i].IsVirtual)
                        {
                            KnxComObject temp = new KnxComObject(mInternal.KnxObjects[i]);
                            temp.ExternalID = (short)mExternal.EnabledMbusObjects.Count;
                            mInternal.EnabledKnxObjects.Add(temp);
                            MbusObject tempE = new MbusObject(mExternal.MbusObjects[i]);
                            tempE.ExternalID = (short)mInternal.EnabledKnxObjects.Count - 1;
                            mExternal.EnabledMbusObjects.Add(tempE);
                        }
                        else
                        {
                            // Virtual objects go to EnabledMbusErrorObjects instead. In the
                            // example, object 1 gets KNX ExternalID 0, its position in the error
                            // list, and its M-Bus copy gets ExternalID 1, its KNX position.
                            KnxComObject tempv = new KnxComObject(mInternal.KnxObjects[i]);
                            tempv.ExternalID = (short)mExternal.EnabledMbusErrorObjects.Count;
                            mInternal.EnabledKnxObjects.Add(tempv);
                            MbusObject tempEv = new MbusObject(mExternal.MbusObjects[i]);
                            tempEv.ExternalID = (short)mInternal.EnabledKnxObjects.Count - 1;
                            mExternal.EnabledMbusErrorObjects.Add(tempEv);

                        }
                    }
                }

                // CreateEnabledDevicesList runs after the pairing loop and before the flag loop,
                // which looks up devices in EnabledDevices by their Index.
                mExternal.CreateEnabledDevicesList();
                // The conversions table is rebuilt here, between the pairing loop and the flag
                // loop.
                CreateConversionsTable();

                //=> Update virtual KNX Objects
                for (int j = 0; j < mInternal.EnabledKnxObjects.Count; j++)
                {
                    // Second step: j is the position in EnabledKnxObjects, and it is stored as a
                    // flag index either on the project or on the object's device, depending on the
                    // M-Bus code.
                    if (mInternal.EnabledKnxObjects[j].IsVirtual && mInternal.EnabledKnxObjects[j].ExternalID != -1)
                    {
                        KnxComObject kT = new KnxComObject(mInternal.EnabledKnxObjects[j]);
                        // For a virtual entry the ExternalID from the first step is its position
                        // in EnabledMbusErrorObjects, so it indexes that list directly.
                        MbusObject mT = new MbusObject(mExternal.EnabledMbusErrorObjects[kT.ExternalID]);
                        int tempIdx = mT.DeviceIndex;
                        // idxdev is the position in EnabledDevices of the device with the object's
                        // DeviceIndex, or -1 when no enabled device has that Index.
                        int idxdev = mExternal.EnabledDevices.FindIndex(x => x.Index == tempIdx);
                        switch (mT.Code)
                        {
                            // With no matching device, the communication error flag is stored on
                            // the project. Otherwise it is stored on that device. Either way
                            // ExternalID keeps its first-step value.
                            case MbusCode.COMM_ERR:
                                if (idxdev == -1)
                                {
                                    mExternal.IdxCommErr = j;           // Communication error flag
                                }
                                else
                                {
                                    // Devices are changed on a copy that is then written back. The
                                    // same copy-and-store pattern is used for every object and
                                    // device update in this method.
                                    MbusDevice tempD = new MbusDevice(mExternal.EnabledDevices[idxdev]);
                                    tempD.IdxCommError = j;           // Communication error flag
                                    mExternal.EnabledDevices[idxdev] = tempD;
                                }
                                break;
                            case MbusCode.FORCE_BUS_READ:
                                mExternal.IdxForceBusReading = j;    // Trigger flag
                                // The ExternalID from the first pass is replaced by the index
                                // JalvirixMbus.GetExternalIdx derives from the code and device.
                                kT.ExternalID = (short)JalvirixMbus.GetExternalIdx(mT.Code, mT.DeviceIndex);            // Follows device status
                                break;
                            case MbusCode.CONT_POLLING:
                                mExternal.IdxContPolling = j;       // Trigger flag
                                kT.ExternalID = (short)JalvirixMbus.GetExternalIdx(mT.Code, mT.DeviceIndex);            // Follows device status
                                break;
                            case MbusCode.BUS_ACTIVITY:
                                // Bus activity has no M-Bus partner, so its KNX entry gets
                                // ExternalID -1.
                                mExternal.IdxBusActivity = j;      // No external obj
                                kT.ExternalID = -1;
                                break;
                            case MbusCode.DEV_FORCE_READ:
                                // The device stores j only when it is enabled, but ExternalID is
                                // recomputed from the code and device in both cases.
                                if (idxdev != -1)
                                {
                                    MbusDevice tempD = new MbusDevice(mExternal.EnabledDevices[idxdev]);
                                    tempD.IdxForceDevReading = j;    // Trigger flag
                                    mExternal.EnabledDevices[idxdev] = tempD;
                                }
                                kT.ExternalID = (short)JalvirixMbus.GetExternalIdx(mT.Code, mT.DeviceIndex);            // Follows device status
                                break;
                            case MbusCode.DEV_STATUS:
                                // ExternalID is recomputed only when the device is found.
                                // Otherwise it keeps the error-list index from the first step.
                                if (idxdev != -1)
                                {
                                    MbusDevice tempD = new MbusDevice(mExternal.EnabledDevices[idxdev]);
                                    tempD.IdxStatus = j;             // Device status flag
                                    mExternal.EnabledDevices[idxdev] = tempD;
                                    kT.ExternalID = (short)JalvirixMbus.GetExternalIdx(mT.Code, mT.DeviceIndex);            // Follows device status
                                }
                                break;
                        }
                        // kT is a copy, so this write-back is what makes the ExternalID changes
                        // visible in EnabledKnxObjects.
                        mInternal.EnabledKnxObjects[j] = kT;
                    }
                }

                // The loop below runs after the sort and reads each M-Bus entry's ExternalID,
                // which still holds the EnabledKnxObjects position assigned in the first step.
                mExternal.SortMBUSArray();

                // Each KNX entry that a normal enabled M-Bus object points at gets ExternalID
                // 0xFFFF, replacing the M-Bus position stored in the first step. Virtual KNX
                // entries are not reached, because their M-Bus copies are in
                // EnabledMbusErrorObjects.
                for (int i = 0; i < mExternal.EnabledMbusObjects.Count; i++)            // Update KNX objects that are associated with this one
                {
                    int externalIdx = mExternal.EnabledMbusObjects[i].ExternalID;
                    if (externalIdx != -1)
                    {
                        KnxComObject tempKnx = new KnxComObject(mInternal.EnabledKnxObjects[externalIdx]);
                        tempKnx.ExternalID = 0xFFFF;
                        mInternal.EnabledKnxObjects[externalIdx] = tempKnx;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in any step leaves the enabled lists partly built. The caller only
                // sees false and the resource error text.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects the conversions used by both sides into ActiveConversions, drawing on the
        /// project's filter and operation lists.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // Both lists are recreated, so entries from an earlier export are dropped. KNX
                // conversions are added before M-Bus ones.
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();

                //Add conversions to list and update objects
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here, so PreXBLActions does not see the failure and
                // carries on.
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Nothing has to run after the XBL build for this pair, so it reports success with an
        /// empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }
        #endregion iBOXBASIC related

        #region Cross Project Actions

        /// <summary>
        /// The M-Bus check runs only when the KNX check passes, so messageError holds the text of
        /// whichever check ran last.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError))
            {
                if (mExternal.CheckObjectsAfterXblActions(out messageError))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Turns the license text into object and device limits. Each listed tier allows 25 objects
        /// per device: 10 gives 250, 20 gives 500, 30 gives 750, 50 gives 1250, 60 gives 1500 and
        /// 120 gives 3000. KNX and M-Bus get the same object limit.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int license = 0;
            // Text that is not an integer goes to the else branch and gets the largest limits. An
            // integer outside the switch gets the smallest tier, 250 objects and 10 devices.
            if (int.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    // -1 is handled exactly like 120.
                    case -1:
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 120;
                        break;
                    case 10:
                        mInternal.MaxObjects = 250;
                        mExternal.MaxDevices = 10;
                        mExternal.MaxObjects = 250;
                        break;
                    case 20:
                        mInternal.MaxObjects = 500;
                        mExternal.MaxDevices = 20;
                        mExternal.MaxObjects = 500;
                        break;
                    case 30:
                        mInternal.MaxObjects = 750;
                        mExternal.MaxDevices = 30;
                        mExternal.MaxObjects = 750;
                        break;
                    case 50:
                        mInternal.MaxObjects = 1250;
                        mExternal.MaxDevices = 50;
                        mExternal.MaxObjects = 1250;
                        break;
                    case 60:
                        mInternal.MaxObjects = 1500;
                        mExternal.MaxDevices = 60;
                        mExternal.MaxObjects = 1500;
                        break;
                    case 120:
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxDevices = 120;
                        break;

                    default:
                        mInternal.MaxObjects = 250;
                        mExternal.MaxDevices = 10;
                        mExternal.MaxObjects = 250;
                        break;
                }
            }
            else
            {
                mInternal.MaxObjects = 3000;
                mExternal.MaxObjects = 3000;
                mExternal.MaxDevices = 120;
            }
            // Only the KNX side is told to refresh after the limits change, whichever branch was
            // taken.
            mInternal.UpdateProjectLicense();
        }

        public override int GetMaxLicense()
        {
            // Matches the largest device tier in UpdateProjectLicense.
            return 120;
        }

        /// <summary>
        /// Counts enabled KNX objects, virtual ones included, without checking whether their M-Bus
        /// device is enabled. PreXBLActions uses that stricter test.
        /// </summary>
        public override int GetActiveSignals()
        {
            int enabled = 0;
            foreach (KnxComObject o in mInternal.KnxObjects)
            {
                if (o.Enabled)
                {
                    enabled++;
                }
            }

            return enabled;
        }

        public override int GetMaxSignals()
        {
            // The KNX object limit, as set by UpdateProjectLicense.
            return mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            // Equals the object limit of the largest tier.
            return 3000;
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string, which falls to "-", and throws for
        /// non-numeric text. The keys here are object counts, not the device counts used by
        /// UpdateProjectLicense.
        /// </summary>
        internal static string GetLicenseComment(string license)
        {
            switch (Convert.ToInt32(license))
            {
                case 100:
                    return "Max GA=100 / Max Associations=200";

                case 250:
                    return "Max GA=250 / Max MBUS Meters=10";

                case 500:
                    return "Max GA=600 / Max MBUS Meters=20";

                case 1500:
                    return "Max GA=1200 / Max MBUS Meters=60";

                case 3000:
                    return "Max GA=3000 /  Max MBUS Meters=120";

                default:
                    return "-";
            }
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            // Re-raised with an empty string as sender, so the original sender is not passed on.
            UpdateSignalsGridView("", e);
        }
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // Any sender that is not a CellModificationModel throws InvalidCastException here.
            CellModificationModel cellinfo = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellinfo, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            // Passes the original sender on to the M-Bus register auto-enumeration handler.
            AutoEnumColMainHandler(sender, e);
        }



        #endregion Cross Project Actions

        #region Manage Data Grid View Specific


        /// <summary>
        /// Sets the editable state of one grid row. Cell 0 holds the 1-based row number, so i is
        /// the list index. The flag columns are never typed into; they are refreshed from the M-Bus
        /// read/write mode at the end.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            //=> Read only cells                
            int i = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            dataGridViewRow.Cells[mInternal.COL_U].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_T].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RI].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_W].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_R].ReadOnly = true;

            // M-Bus columns are addressed as mInternal.ColumnsCount plus the M-Bus column number,
            // because the KNX columns come first in every row. The index and code cells are locked
            // for all rows.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CODE].ReadOnly = true;

            // Virtual rows also lock the DPT, device, register, magnitude and units cells. They
            // also lock the first cell after the M-Bus columns, which PopulateExtraParameters
            // fills with the hidden conversion string.
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVICE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_REGISTER].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_MAGNITUDE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;

            }

            // The R, T, W, U and Ri flags follow GetRwMode of the paired M-Bus object, so changing
            // the M-Bus read/write mode changes these cells.
            JalvirixKnx.UpdateFlagsValueFromRWObject(dataGridViewRow, mExternal.MbusObjects[i].GetRwMode(), mInternal.COL_R, mInternal.COL_T, mInternal.COL_W, mInternal.COL_U, mInternal.COL_RI, false);
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per KNX object. Each row gets its KNX cells, then its M-Bus cells,
        /// then the two conversion cells; this order fixes the column offsets used throughout the
        /// class.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            //=> Initialize variables
            List<DataGridViewRow> newRows = new List<DataGridViewRow>();

            //=> Add all the rows
            try
            {
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    // Add objects to the dataGridView
                    DataGridViewRow row = new DataGridViewRow();

                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    PopulateExtraParameters(ref row, i);

                    //=> Change cell color in case of general and virtual objects
                    Color foreColor;
                    // Text colour reflects only whether the object's M-Bus device is enabled.
                    if (!mExternal.IsEnabledDevice(mExternal.MbusObjects[i])) { foreColor = JalvirixColors.FORE_CELL_DISABLED; }
                    else { foreColor = JalvirixColors.FORE_CELL_ENABLED; }

                    foreach (DataGridViewCell dataGridViewCell in row.Cells)
                    {
                        // Background priority is general, then virtual, then a true value in cell
                        // 1. A normal row with a false cell 1 keeps the default cell style.
                        if (mInternal.KnxObjects[i].IsGeneral)
                        {
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.KnxObjects[i].IsVirtual)
                        {
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }

                        dataGridViewCell.Style.ForeColor = foreColor;
                    }

                    // Add all rows to the dataGridView
                    newRows.Add(row);
                    // The row is added to newRows before these calls, so rowIndex is its position
                    // in that list.
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1, newRows.Count - 1);
                }
            }
            catch (Exception e)
            {
                // On any failure no partial list is returned: rows is null and the exception text
                // is appended to the resource message.
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }

            rows = newRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Adds the hidden conversion-string cell and the button cell that opens the conversion
        /// dialog, and sets their starting text from the object's filter and operation IDs.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell comColumn;
            // The hidden cell starts as an empty string, which SaveConversionsFromRow later
            // parses. It must sit directly before the button cell, because the click handler reads
            // ColumnIndex - 1.
            DataGridViewTextBoxCell convHiddenCell = new DataGridViewTextBoxCell();
            convHiddenCell.Value = "";

            // ComColumn_Values
            comColumn = new DataGridViewTextButtonCell();
            // The handler runs later, on click. It takes the row from the grid's first selected
            // cell and reassigns the captured i from that row's cell 0, so it stays right after
            // ModifyMoveRow has swapped row numbers.
            comColumn.ButtonClickHandler = (o, e) =>
            {
                Control temp = (Control)o;
                // The clicked control's parent's parent is cast to DataGridView, so the button
                // control must sit two levels below the grid.
                DataGridViewCell currentCell = ((DataGridView)temp.Parent.Parent).SelectedCells[0];
                i = Convert.ToInt32(currentCell.OwningRow.Cells[0].Value) - 1;
                DataGridViewCell hiddenCell = ((DataGridView)temp.Parent.Parent).Rows[currentCell.RowIndex].Cells[currentCell.ColumnIndex - 1];
                // The dialog edits copies of both objects. The objects are changed only when
                // SaveResults is true.
                ConversionObject iCell = new ConversionObject(mInternal.KnxObjects[i]);
                ConversionObject eCell = new ConversionObject(mExternal.MbusObjects[i]);
                using (frmSelectConversion conFrm = new frmSelectConversion(mFilters, mOperations, iCell, eCell, Internal_Protocol.KNX, External_Protocol.MBUS))
                {
                    conFrm.StartPosition = FormStartPosition.CenterParent;
                    conFrm.ShowDialog();
                    if (conFrm.SaveResults)
                    {
                        // ReplaceConversions returns the objects that are stored back into both
                        // lists at the same index.
                        mInternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[i], conFrm.InternalObject);
                        mExternal.MbusObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MbusObjects[i], conFrm.ExternalObject);
                        // If any of the four ID lists is non-empty, the hidden cell gets the
                        // combined string and the button shows the enabled text. Otherwise the
                        // hidden cell becomes empty and the button shows "-".
                        if (conFrm.InternalObject.FilterIDs.Count != 0 || conFrm.InternalObject.OperationIDs.Count != 0 || conFrm.ExternalObject.FilterIDs.Count != 0 || conFrm.ExternalObject.OperationIDs.Count != 0)
                        {
                            hiddenCell.Value = JalvirixConversion.CreateStringFromConversions(conFrm.InternalObject.FilterIDs, conFrm.InternalObject.OperationIDs, conFrm.ExternalObject.FilterIDs, conFrm.ExternalObject.OperationIDs);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            hiddenCell.Value = "";
                            e.Text = "-";
                        }

                        UpdateNeedSave("", e);
                    }
                }

                // The event is marked handled even when the dialog is cancelled.
                e.Handled = true;       // Event already manager, in order to do not toggle values in single mode
                return;
            };


            // The starting text uses the same four-list test as the click handler.
            if (mInternal.KnxObjects[i].FilterIDs.Count != 0 || mInternal.KnxObjects[i].OperationIDs.Count != 0 || mExternal.MbusObjects[i].FilterIDs.Count != 0 || mExternal.MbusObjects[i].OperationIDs.Count != 0)
            {
                convHiddenCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs, mExternal.MbusObjects[i].FilterIDs, mExternal.MbusObjects[i].OperationIDs);
                comColumn.Value = Properties.Resources.text_enabled;
            }
            else
            {
                comColumn.Value = "-";
            }

            // The hidden cell goes first and the button second, which is the order both the click
            // handler and SaveConversionsFromRow rely on.
            row.Cells.Add(convHiddenCell);
            row.Cells.Add(comColumn);

            if (mInternal.KnxObjects[i].IsVirtual)
            {
                // Virtual rows cannot open the dialog because their button cell is read-only.
                comColumn.ReadOnly = true;
            }

        }

        /// <summary>
        /// Writes a grid row back into the objects. The KNX cells and the M-Bus cells are each
        /// copied into their own temporary row and saved by their protocol, and then the
        /// conversions are read from the hidden cell.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            //=> Create prev new datagrid
            DataGridViewRow tempDataRow = new DataGridViewRow();
            int i = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1; //the first cell in the table always has the index

            //=> Copy over all the data
            for (int k = 0; k < mInternal.GetInternalCols().Count; k++)
            {
                // Cells are cloned so the originals stay in the grid, and Value is copied onto
                // each clone explicitly. The temporary row starts at 0, so SaveThisRow sees the
                // KNX columns at their own numbers.
                DataGridViewCell dataGridViewCell = (DataGridViewCell)oldDataRow.Cells[k].Clone();
                dataGridViewCell.Value = oldDataRow.Cells[k].Value;
                tempDataRow.Cells.Add(dataGridViewCell);
            }

            mInternal.SaveThisRow(tempDataRow, i);

            tempDataRow = new DataGridViewRow();
            // The second copy starts at the first M-Bus column. In the new temporary row those
            // cells start again at 0, which matches mExternal's own column numbers.
            for (int k = mInternal.GetInternalCols().Count; k < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; k++)
            {
                DataGridViewCell dataGridViewCell = (DataGridViewCell)oldDataRow.Cells[k].Clone();
                dataGridViewCell.Value = oldDataRow.Cells[k].Value;
                tempDataRow.Cells.Add(dataGridViewCell);
            }

            mExternal.SaveThisRow(tempDataRow, i);
            // Conversions are taken from the hidden cell, not from the KNX or M-Bus cells.
            SaveConversionsFromRow(oldDataRow, i); 



        }

        /// <summary>
        /// The hidden cell, second from last, holds one string for both sides. It is parsed four
        /// times: the first flag picks KNX (true) or M-Bus, and the second picks filters (true) or
        /// operations. A null cell value throws on ToString.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.KnxObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.KnxObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.MbusObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.MbusObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }



        /// <summary>
        /// Adds one KNX/M-Bus pair, either at the end of both lists or after indexRow.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow newRow;
            // The pair is appended when no position is given, or when the KNX list is empty and
            // there is nothing to insert after.
            if (indexRow == -1 || mInternal.KnxObjects.Count == 0) //Add to end
            {

                // A new pair gets a 2-byte float DPT, T and R set, enabled, priority 3, and M-Bus
                // device 255 with code MEASURE and register 0. Both ConfigIDs equal the current
                // list length.
                mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "9.x: (2-byte, Float Value)", "", false, true, false, false, true, true, 3, 0, null, "", false, false, false, "", -1, false);
                mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, 255, MbusCode.MEASURE, 0, false, false, false, -1, false, "-", "-");
                newRow = new DataGridViewRow();
                // Both indexes point at the object just appended, which is the last one in both
                // lists.
                mInternal.PopulateRow(ref newRow, mExternal.MbusObjects.Count - 1);
                mExternal.PopulateRow(ref newRow, mInternal.KnxObjects.Count - 1);
                PopulateExtraParameters(ref newRow, mInternal.KnxObjects.Count - 1);
            }
            else
            {
                // update the config id of objects after the one to be placed after current selected
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);
                // newidx is one above the selected object's ConfigID, read after both
                // IncrementIdxConfig calls. Example: selecting row 4 with ConfigID 4 creates both
                // objects with ConfigID 5.
                int newidx = mInternal.KnxObjects[indexRow].ConfigID + 1; // configId
                mInternal.CreateKNXObject(newidx, newidx, "9.x: (2-byte, Float Value)", "", false, true, false, false, true, true, 3, 0, null, "", false, false, false, "", -1, false);
                mExternal.CreateMBUSObject(newidx, newidx, 255, MbusCode.MEASURE, 0, false, false, false, -1, false, "-", "-");
                // Both lists are re-sorted by ConfigID so that list position matches ConfigID
                // again, as the index-based methods in this class require.
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbusObjects = mExternal.MbusObjects.OrderBy(o => o.ConfigID).ToList();
                // The insert path returns a row without cells.
                newRow = new DataGridViewRow();
            }
            return newRow;
        }

        /// <summary>
        /// Inserts count pairs after indexRow. With indexRow -1 nothing is created.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);
                // New ConfigIDs run from newidx to newidx + count - 1. Example: indexRow 2 with
                // ConfigID 2 and count 3 creates IDs 3, 4 and 5.
                int newidx = mInternal.KnxObjects[indexRow].ConfigID + 1;
                for (int i = newidx; i < (newidx + count); i++)
                {
                    mInternal.CreateKNXObject(i, i, "9.x: (2-byte, Float Value)", "", false, true, false, false, true, true, 3, 0, null, "", false, false, false, "", -1, false);
                    mExternal.CreateMBUSObject(i, i, 255, MbusCode.MEASURE, 0, false, false, false, -1, false, "-", "-");
                }

                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbusObjects = mExternal.MbusObjects.OrderBy(o => o.ConfigID).ToList();
                return;
            }
        }
        /// <summary>
        /// Removes the pair at the same index from both lists so they stay aligned, then lets each
        /// side renumber its ConfigIDs.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.MbusObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Rows whose KNX object is fixed cannot be deleted.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if(mInternal.KnxObjects[index].IsFixed)
            {
                return false;
            }

            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            // Virtual and general state are read from the KNX object only.
            if (mInternal.KnxObjects[index].IsVirtual)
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

        /// <summary>
        /// Uses the same device test as PopulateSignalsGridView. Rows on enabled devices return
        /// black.
        /// </summary>
        public override System.Drawing.Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MbusObjects[objectIndex])) { return JalvirixColors.FORE_CELL_DISABLED; }
            return Color.Black;
        }

        /// <summary>
        /// Moves the pair by one position and always reports 1.
        /// </summary>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            //=> Move the KNX item
            MoveRowByOne(index, move);
            return 1;
        }

        /// <summary>
        /// Both lists move the same index in the same direction, which keeps the pairs aligned.
        /// </summary>
        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);


        }

        #endregion Manage Data Grid View Specific

        #region Project DataGridView Verifications

        /// <summary>
        /// Runs the project checks in a fixed order and stops at the first failure: at least one
        /// enabled object, KNX parameters, M-Bus parameters, license, then each enabled object. The
        /// out error tells the caller which check failed.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // Check signals are correct
            // ---------------------------------------------------------
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                // No enabled object stops the check before any parameter is looked at.
                error = ErrorCheckProject.NO_SIGNALS; return false;
            }

            //=> Check KNX Object Params are correct
            if (!mInternal.CheckKNXParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = QuameTix.Protocols.KNX.Resources.error_params;
                return false;
            }
                        
            // The M-Bus parameter check supplies its own errorMessage, unlike the KNX check above,
            // which uses a fixed resource text.
            if(!mExternal.CheckMBUSParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            // CheckLicense rebuilds the enabled lists as a side effect.
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            //=> Check all enabled objects
            errorMessage = CheckObjects(ref firstError);
            // firstError comes from the caller and is only changed by the object checks, so this
            // test treats success as "still -1" and expects the caller to pass -1 in.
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

        public override void UpdateConversionIndexes()
        {
            // Refreshes the conversion indexes on both sides from the same project filter and
            // operation lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #endregion

        #region Advanced and export to drx verifications

        public override Form LoadInternalForm()
        {
            // The form is embedded as a child control: it is not top-level and fills its
            // container.
            frmInternalKNX frmInternal = (frmInternalKNX)GetInternalForm();
            frmInternal.UpdateInfo += UpdateInfoInternal;
            frmInternal.TopLevel = false;
            frmInternal.AutoScroll = true;
            frmInternal.Dock = DockStyle.Fill;
            return frmInternal;
        }

        public override Form LoadExternalForm()
        {
            // All device actions on the M-Bus form (modify, remove, add, clone, initialize,
            // template and timeout) are handled by the methods below.
            frmExternalMbus frmExternal = (frmExternalMbus)GetExternalForm();
            frmExternal.UpdateInfo += UpdateInfoExternal;
            frmExternal.ModifyDevice += ModifyDevice;
            frmExternal.RemoveDevice += RemoveDevice;
            frmExternal.AddDevice += AddDevice;
            frmExternal.CloneDevice += CloneDevice;
            frmExternal.InitializeDevices += InitializeDevices;
            frmExternal.StopUpdate += StopUpdate;
            frmExternal.ManageTimeouts += ManageTimeouts;
            frmExternal.CreateTemplate += CreateTemplate;
            frmExternal.AddTemplate += AddTemplate;
            frmExternal.ShowAllScanParameters(false);
            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;
            frmExternal.Dock = DockStyle.Fill;
            return frmExternal;
        }

        /// <summary>
        /// Checks every enabled pair and returns "0" when all pass, or the first error text found.
        /// firstError is updated by the protocol checks.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            //=> Check all objects enabled in order to create xbl sentences
            List<KnxComObject> knxFEobjs = mInternal.KnxObjects.Where(x => x.Enabled == true).ToList<KnxComObject>();
            // M-Bus objects are kept when the KNX object at their ConfigID is enabled, which
            // requires ConfigID to equal the list position.
            List<MbusObject> smo = mExternal.MbusObjects.Where(x => mInternal.KnxObjects[x.ConfigID].Enabled == true).ToList<MbusObject>();
            // The repeated-register check on the whole set runs first, and its warning is returned
            // before any per-object check.
            if (!mExternal.CheckMBUSObjects(smo, ref firstError))
            {
                return QuameTix.Protocols.MBUS.External.Resources.warning_repeteadReg;
            }

            for (int i = 0; i < knxFEobjs.Count; i++)
            {
                string errorMessage = mInternal.CheckProjectObjects(knxFEobjs[i], ref firstError);
                // The protocol checks return "0" for no error. The first other text ends the scan,
                // and KNX objects are checked before M-Bus objects.
                if (errorMessage != "0") { return errorMessage; }
            }

            //=> Check MBUS Enabled Objects
            for (int i = 0; i < smo.Count; i++)
            {
                string errorMessage = mExternal.CheckProjectObjects(smo[i], ref firstError);
                if (errorMessage != "0") { return errorMessage; }
            }

            return "0";
        }


        /// <summary>
        /// Checks the license by filling the enabled lists with every enabled pair and letting both
        /// protocols count them. The device state is not considered here, unlike in PreXBLActions.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledMbusObjects = new List<MbusObject>();
            mExternal.EnabledDevices = new List<MbusDevice>();
            //=> Check total number of objects < license
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled)                        // Insert only the enabled objects
                {
                    // Each KNX copy's ExternalID is its position in the enabled list. The M-Bus
                    // entry added next to it is the list element itself, not a new copy.
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]) { ExternalID = (short)mInternal.EnabledKnxObjects.Count });
                    mExternal.EnabledMbusObjects.Add(mExternal.MbusObjects[i]);
                }
            }

            // When a check fails, the enabled lists are left filled and the protocol's message is
            // returned.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            // The lists are emptied again only on success.
            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledMbusObjects.Clear();
            mExternal.EnabledDevices.Clear();
            errorMessage = "";
            return true;
        }
        #endregion Advanced verifications

        #region Protocol communications
        /// <summary>
        /// Applies one incoming value line to the matching side. The side fills id and value
        /// through the ref parameters.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                //Get flag value
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    // Two passes strip at most two trailing line breaks, so "...\r\n" becomes
                    // "...".
                    line = line.Substring(0, line.Length - 1); ;
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1); ;
                }
                // A line that starts with "0" goes to the KNX parser. Any other first character
                // goes to the M-Bus parser.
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
                // On failure both id and value are set to -1 after the line is logged.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Creates the needed message to send to the JalvirixBox
        /// </summary>
        /// <param name="value">New value to send</param>
        /// <param name="rowIndex">Row that has been clicked</param>
        /// <param name="columnIndex">Column that has been clicked</param>
        /// <returns></returns>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            // Column 1 selects the KNX line builder, which also gets rowIndex. Every other column
            // builds an M-Bus line from cfgId alone. Failures are logged at debug level and return
            // an empty string.
            string returnString = "";
            try
            {
                // Create the packages                
                if (columnIndex == 1)                   //Internal Case
                {
                    returnString = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else                                    // External Case
                {
                    returnString = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return returnString;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, (int)SessionLog.LOG_LEVELS.LOG_MDEBUG);
                return "";
            }
        }

        /// <summary>
        /// Uses the same column rule as CreateUpdateValueLine, with an empty string returned on
        /// failure.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string returnString;
                if (columnIndex == 1)                   //Internal Case
                {
                    returnString = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else                                    // External Case
                {
                    returnString = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return returnString;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, (int)SessionLog.LOG_LEVELS.LOG_MDEBUG);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Slot 0 holds the KNX request and slot 1 the M-Bus request. If either builder
                // throws, both slots come back empty.
                string[] returnString = new string[2];

                //Internal Case
                returnString[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                // External Case
                returnString[1] = mExternal.CreateExternalAskValueLine(objConfigID);

                return returnString;
            }
            catch (Exception e)
            {
                string[] returnString = new string[2] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, (int)SessionLog.LOG_LEVELS.LOG_MDEBUG);
                return returnString;
            }
        }

        #endregion Protocol communications

        #region Excel Import

        /// <summary>
        /// Drops all non-virtual objects from both lists and then imports the Excel rows on top of
        /// the virtual ones.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            mInternal.KnxObjects = mInternal.KnxObjects.Where(x => x.IsVirtual).ToList<KnxComObject>();
            mExternal.MbusObjects = mExternal.MbusObjects.Where(x => x.IsVirtual).ToList<MbusObject>();

            int configId = 0;
            // The remaining objects are renumbered from 0 in list order, with ExternalID set equal
            // to ConfigID. Each list uses its own counter. Example: virtual objects at 3, 7 and 8
            // become 0, 1 and 2.
            mInternal.KnxObjects.ForEach(x => { x.ConfigID = (short)(configId++); x.ExternalID = x.ConfigID; });
            configId = 0;
            mExternal.MbusObjects.ForEach(x => { x.ConfigID = (short)(configId++); x.ExternalID = x.ConfigID; });
         
            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// Imports the rows in order and refreshes the grid once at the end. The first row that
        /// throws aborts the rest of the import.
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;

            // Add all the new rows
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    // firstError is the 1-based number of the row being processed, so after an
                    // exception it names the row that failed. After a full run it equals the row
                    // count, so only the return value shows success.
                    firstError = i + 1;
                    ManageRowFromDataGridView(excelRows[i]);
                }


                // The refresh is raised once after all rows, not once per row.
                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception e)
            {
                // Write the error in the log
                SessionLog.WriteError("PopulateProjectFromDataGridView", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds one imported row. Normal rows append a new pair. Rows for virtual objects only
        /// update the KNX object of an existing virtual pair.
        /// </summary>
        private void ManageRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {

            bool isVirtualGA = false, isVirtualMB = false; //Virtual allows null value in the list

            int devIndex = -1;

            // Code and device are read as text from the M-Bus part of the row. A null cell throws
            // here and aborts the import at this row.
            string codeString = dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CODE].Value.ToString();
            string deviceString = dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVICE].Value.ToString();
            // Rows are sorted by the first character of the code text. Codes starting with 1, 2 or
            // 3, or "0" with device "-", set isVirtualMB. "0" with a device, or a code starting
            // with 4 or 5, sets isVirtualGA. Anything else is a normal row.
            if ((codeString.StartsWith("0") && deviceString == "-") || (codeString.StartsWith("1") || codeString.StartsWith("2")
                || codeString.StartsWith("3")))  // Create Error Internal Objects with no associated devices to index at -1 or virtual digitular mbus device objects
            {
                isVirtualMB = true;
            }
            else if ((codeString.StartsWith("0") && deviceString != "-") || (codeString.StartsWith("4") || codeString.StartsWith("5"))) // Virtaul digital Objects of KNX that are not ERROR objects
            {
                isVirtualGA = true;
            }
            // The M-Bus object is built for every row, with the current list length as its index.
            // It is appended only for normal rows; for virtual rows it only serves to find the
            // existing object with the same device and code.
            var newMBUSObject = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.MbusObjects.Count, false, false); //index of mbus object equals number of mbus objects 

            if (!isVirtualGA && !isVirtualMB)
            {
                mExternal.MbusObjects.Add(newMBUSObject);
            }
            else
            {
                // devIndex is the position of the matching M-Bus object, and it is also used as
                // the KNX index below because both lists share positions.
                devIndex = mExternal.MbusObjects.FindIndex(x => x.DeviceIndex == newMBUSObject.DeviceIndex && x.Code == newMBUSObject.Code);
            }

            // The KNX object takes IsGeneral, IsVirtual and IsFixed from the M-Bus object built
            // from the same row.
            KnxComObject newKNXObject = new KnxComObject(mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.KnxObjects.Count, isVirtualGA)) { IsGeneral = newMBUSObject.IsGeneral, IsVirtual = newMBUSObject.IsVirtual, IsFixed = newMBUSObject.IsFixed };

            #region Update Virtual Objects from Excel

            if (isVirtualMB | isVirtualGA)
            {
                // With no match (devIndex -1) a virtual row changes nothing. With a match, only
                // the enable state, description, listening and sending addresses and priority are
                // copied onto the existing KNX object.
                if (devIndex > -1)
                {
                    mInternal.KnxObjects[devIndex].Enabled = newKNXObject.Enabled;
                    mInternal.KnxObjects[devIndex].Description = newKNXObject.Description;
                    mInternal.KnxObjects[devIndex].ListeningGAList = newKNXObject.ListeningGAList;
                    mInternal.KnxObjects[devIndex].SendingGA = newKNXObject.SendingGA;
                    mInternal.KnxObjects[devIndex].Priority = newKNXObject.Priority;
                }
            }
            #endregion
            else
            {
                // Normal rows append the KNX object after the M-Bus one, so both lists keep the
                // same length.
                mInternal.KnxObjects.Add(newKNXObject);
            }
        }


        /// <summary>
        /// Validates an Excel row in two parts, as UpdateObjectsFromRowInfo splits them: the KNX
        /// cells first, then the M-Bus cells in a 0-based temporary row, then the conversion cells.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {

            //Normal columns
            DataGridViewRow tempDataRow = new DataGridViewRow();

            for (int k = 0; k < mInternal.GetInternalCols().Count; k++)
            {
                DataGridViewCell dataGridViewCell = (DataGridViewCell)row.Cells[k].Clone();
                dataGridViewCell.Value = row.Cells[k].Value;
                tempDataRow.Cells.Add(dataGridViewCell);
                dataGridViewCell.ReadOnly = false;
            }

            int knxAddressType;
            RowValidation errorInt = mInternal.CheckThisExcelRow(tempDataRow, out errorMessage, out knxAddressType);
                                    

            // A KNX result of ERROR skips the M-Bus and conversion checks and is returned with the
            // KNX message.
            if (errorInt != RowValidation.ERROR)
            {
                tempDataRow = new DataGridViewRow();

                for (int k = mInternal.GetInternalCols().Count; k < (mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count); k++)
                {
                    DataGridViewCell dataGridViewCell = (DataGridViewCell)row.Cells[k].Clone();
                    dataGridViewCell.Value = row.Cells[k].Value;
                    tempDataRow.Cells.Add(dataGridViewCell);
                    dataGridViewCell.ReadOnly = false;

                }

                string errorMessageExt;
                RowValidation errorExt = mExternal.CheckThisExcelRow(tempDataRow, out errorMessageExt);

                // RowValidation values are compared by their order, with a higher value treated as
                // more severe. The M-Bus result and message win only when that result is strictly
                // higher than the KNX one.
                if (errorExt > errorInt)
                {
                    errorMessage = errorMessageExt;
                    return errorExt;
                }

                // The conversion result is compared with the M-Bus result, not the KNX one. No
                // message is returned for it, so errorMessage still holds the KNX text.
                RowValidation errorConv = CheckConversionRowIntegrity(row, null);
                if (errorConv > errorExt)
                {
                    return errorConv;
                }
            }

            return errorInt;
        }
        #endregion Excel Import

        #region Event functions

        /// <summary>
        /// Applies a change from the KNX options form, chosen by the control's Name. Controls with
        /// other names are ignored.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            Control temp = (Control)sender;
            bool needSave = false;
            switch (temp.Name)
            {
                case "tb_physicalAddress":
                    // The new address is stored even when it is unchanged. needSave is set only
                    // when it differs.
                    int newPhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(temp.Text);
                    if (mInternal.PhysicalAddress != newPhysicalAddress)
                    {
                        needSave = true;
                    }
                    mInternal.PhysicalAddress = newPhysicalAddress;
                    break;

                case "cb_useExtAddresses":
                    CheckBox cb = (CheckBox)temp;
                    if (mInternal.UseExtendedAddresses != cb.Checked)
                    {
                        needSave = true;
                    }
                    mInternal.UseExtendedAddresses = cb.Checked;
                    break;

                default:
                    break;
            }

            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
        }


        /// <summary>
        /// Replaces a device with a copy of the edited one sent by the M-Bus form. Args[0] of the
        /// event arguments decides whether the project is marked changed and the grid refreshed.
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            MbusDevice newDevice = new MbusDevice((MbusDevice)sender);
            bool changeOk = (bool)((MyEventArgs)e).Args[0];
            // newDevice.Index is used as a list position, so a device's Index must equal its place
            // in MbusDevices.
            mExternal.MbusDevices[newDevice.Index] = newDevice;
            if (changeOk)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }


        /// <summary>
        /// Appends a copy of the new device and creates its three virtual pairs before any refresh.
        /// </summary>
        private void AddDevice(object sender, EventArgs e)
        {
            bool changeOk = (bool)((MyEventArgs)e).Args[0];
            MbusDevice newDevice = new MbusDevice((MbusDevice)sender);
            mExternal.MbusDevices.Add(newDevice);
            int createdIdx = newDevice.Index;
            CreateVirtualErrorSignals(createdIdx);

            if (changeOk)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }


        /// <summary>
        /// Adds a copy of the new device, gives it virtual pairs, and duplicates every non-virtual
        /// object of the source device (Args[1]) onto it.
        /// </summary>
        private void CloneDevice(object sender, EventArgs e)
        {
            MbusDevice newDevice = new MbusDevice((MbusDevice)sender);
            bool changeOk = (bool)((MyEventArgs)e).Args[0];
            MbusDevice clonedDevice = new MbusDevice((MbusDevice)((MyEventArgs)e).Args[1]);
            mExternal.MbusDevices.Add(newDevice);
            int createdIdx = newDevice.Index;
            CreateVirtualErrorSignals(createdIdx);

            // ToList takes a snapshot before the loop, so the pairs added inside it are not
            // visited again and the list can grow while the loop runs.
            foreach (MbusObject mo in mExternal.MbusObjects.Where(x => x.DeviceIndex == clonedDevice.Index && !x.IsVirtual).ToList())
            {
                // The source KNX object is found at the M-Bus object's ConfigID, which relies on
                // ConfigID matching the list position.
                KnxComObject kTemp = new KnxComObject(mInternal.KnxObjects[mo.ConfigID]);
                int knxIdx = mInternal.KnxObjects.Count;
                // The copy keeps the source's DPT, description, flags, enabled state, priority,
                // update value and sending address. Its ConfigID is the KNX list length before the
                // add.
                mInternal.CreateKNXObject(knxIdx, knxIdx, JalvirixKnx.ConvertDPTValueToString(kTemp.Dpt), kTemp.Description, kTemp.U, kTemp.T, kTemp.Ri, kTemp.W, kTemp.R, kTemp.Enabled, kTemp.Priority, kTemp.UpdateGA, kTemp.SendingGA.AddressString, "", false, false, false, "", -1, false);
                KnxComObject kref = new KnxComObject(mInternal.KnxObjects[mInternal.KnxObjects.Count - 1]);
                // Filter and operation IDs are set on a copy afterwards and written back, since
                // the create call shown takes none.
                kref.FilterIDs = kTemp.FilterIDs;
                kref.OperationIDs = kTemp.OperationIDs;
                mInternal.KnxObjects[mInternal.KnxObjects.Count - 1] = kref;

                // The M-Bus partner takes the new device index but keeps the source's code and
                // register.
                mExternal.CreateMBUSObject(knxIdx, knxIdx, createdIdx, mo.Code, mo.Register, false, false, false, -1, false, "-", "-");
                MbusObject mTemp = new MbusObject(mExternal.MbusObjects[mExternal.MbusObjects.Count - 1]);
                mTemp.FilterIDs = mo.FilterIDs;
                mTemp.OperationIDs = mo.OperationIDs;
                mExternal.MbusObjects[mExternal.MbusObjects.Count - 1] = mTemp;
            }

            if (changeOk)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Adds a device from a template (the sender) using the device in Args[0]. It merges the
        /// template's conversions into the project, then creates or updates one KNX/M-Bus pair per
        /// template object.
        /// </summary>
        public override void AddTemplate(object sender, EventArgs e)
        {
            MbusTemplate tempTemplate = (MbusTemplate)sender;
            MbusDevice newDevice = new MbusDevice((MbusDevice)((MyEventArgs)e).Args[0]);
            mExternal.MbusDevices.Add(newDevice);
            int idxCreated = newDevice.Index;
            CreateVirtualErrorSignals(idxCreated);

            List<MbusObject> tempMBUSObjects = tempTemplate.MBUSObjects();
            List<KnxComObject> tempKNXobjects = tempTemplate.KNXObjects;

            // This runs before any object is created, so the filter and operation IDs copied below
            // come from the template lists after UpdateConversionIdxObjects has processed them.
            AddTemplateConversionsToProject(tempTemplate, tempMBUSObjects, tempKNXobjects);

            // Template lists are paired by index: KNX object i belongs to M-Bus object i, and the
            // loop runs over the M-Bus count.
            for (int i = 0; i < tempMBUSObjects.Count; i++)
            {
                int knxIdx = mInternal.KnxObjects.Count;
                // Disabled template objects are skipped unless the template has ImportDisabled
                // set.
                if (tempKNXobjects[i].Enabled || tempTemplate.ImportDisabled)
                {
                    if (tempKNXobjects[i].IsVirtual) //No creenmos los objetos virtuales 
                    {
                        // Virtual template objects do not create new pairs. They update the KNX
                        // object of the virtual pair that CreateVirtualErrorSignals has just made
                        // for this device with the same code. If there is no match, nothing
                        // changes.
                        int tempIndex = mExternal.MbusObjects.FindIndex(x => x.DeviceIndex == idxCreated && x.Code == tempMBUSObjects[i].Code);
                        if (tempIndex != -1)
                        {
                            mInternal.KnxObjects[tempIndex].Enabled = tempKNXobjects[i].Enabled;
                            mInternal.KnxObjects[tempIndex].Description = tempKNXobjects[i].Description;
                            mInternal.KnxObjects[tempIndex].ListeningGAList = tempKNXobjects[i].ListeningGAList;
                            mInternal.KnxObjects[tempIndex].SendingGA = tempKNXobjects[i].SendingGA;
                            mInternal.KnxObjects[tempIndex].R = tempKNXobjects[i].R;
                            mInternal.KnxObjects[tempIndex].Ri = tempKNXobjects[i].Ri;
                            mInternal.KnxObjects[tempIndex].T = tempKNXobjects[i].T;
                            mInternal.KnxObjects[tempIndex].W = tempKNXobjects[i].W;
                            mInternal.KnxObjects[tempIndex].U = tempKNXobjects[i].U;
                        }

                        continue;

                    }

                    // New KNX objects are always created enabled, even when the template object
                    // was disabled and ImportDisabled let it through.
                    mInternal.CreateKNXObject(knxIdx, knxIdx, JalvirixKnx.ConvertDPTValueToString(tempKNXobjects[i].Dpt), tempKNXobjects[i].Description, tempKNXobjects[i].U, tempKNXobjects[i].T, tempKNXobjects[i].Ri, tempKNXobjects[i].W, tempKNXobjects[i].R, true, tempKNXobjects[i].Priority, tempKNXobjects[i].UpdateGA, tempKNXobjects[i].SendingGA.AddressString, "", false, false, false, "", -1, false);
                    KnxComObject kTemp = new KnxComObject(mInternal.KnxObjects[mInternal.KnxObjects.Count - 1]);
                    kTemp.FilterIDs = tempKNXobjects[i].FilterIDs;
                    kTemp.OperationIDs = tempKNXobjects[i].OperationIDs;
                    mInternal.KnxObjects[mInternal.KnxObjects.Count - 1] = kTemp;

                    // Each M-Bus object uses code MEASURE and the template's register, whatever
                    // code the template object had.
                    mExternal.CreateMBUSObject(knxIdx, knxIdx, idxCreated, MbusCode.MEASURE, tempMBUSObjects[i].Register, false, false, false, -1, false, "-", "-");
                    MbusObject mTemp = new MbusObject(mExternal.MbusObjects[mExternal.MbusObjects.Count - 1]);
                    mTemp.FilterIDs = tempMBUSObjects[i].FilterIDs;
                    mTemp.OperationIDs = tempMBUSObjects[i].OperationIDs;
                    mExternal.MbusObjects[mExternal.MbusObjects.Count - 1] = mTemp;
                }
            }

            // Unlike the other device handlers, this one always marks the project changed and
            // refreshes the grid.
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Appends three virtual pairs for device idxCreated: communication error, forced device
        /// reading and device status. Each device adds them as three consecutive rows at the end.
        /// </summary>
        private void CreateVirtualErrorSignals(int idxCreated)
        {
            // Each KNX object takes the current KNX length as its ConfigID and its M-Bus partner
            // the current M-Bus length, so the two share a ConfigID only while the lists are the
            // same length. The error object sends only (T and R set, as for new rows).
            mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.005: alarm", "Comm Error Device " + idxCreated.ToString(), false, true, false, false, true, true, 3, 0, null, "", true, true, false, "", -1, false);
            mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, idxCreated, MbusCode.COMM_ERR, -1, true, true, false, -1, false, "-", "-");

            // The forced-reading object also has U and W set, so it can be written from KNX.
            mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.010: start/stop", "Force reading Device " + idxCreated.ToString(), true, true, false, true, true, true, 3, 0, null, "", true, true, false, "", -1, false);
            mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, idxCreated, MbusCode.DEV_FORCE_READ, -1, true, true, false, -1, false, "-", "-");

            // The status object uses an 8-bit counter DPT with the same flags as the error object.
            mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "5.010: counter pulses (0..255)", "Status M-BUS Device " + idxCreated.ToString(), false, true, false, false, true, true, 3, 0, null, "", true, true, false, "", -1, false);
            mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, idxCreated, MbusCode.DEV_STATUS, -1, true, true, false, -1, false, "-", "-");


        }

        /// <summary>
        /// Adds the template's filters and operations to the project lists, reusing an equal entry
        /// when there is one, and hands the template's object lists to UpdateConversionIdxObjects
        /// with each template index i and its project index.
        /// </summary>
        private void AddTemplateConversionsToProject(MbusTemplate template, List<MbusObject> tempMBUSObjects, List<KnxComObject> tempKNXObjects)
        {
            List<int> knxIndexes = new List<int>();
            List<int> mbusIndexes = new List<int>();

            for (int i = 0; i < template.Filters.Count; i++)
            {
                int indexProject = -1;
                // Example: if template filter 0 equals project filter 3, indexProject is 3. If
                // template filter 1 is new and the project holds 5 filters, it is appended and
                // indexProject is 5.
                if (JalvirixConversion.ConversionContained(template.Filters[i], mFilters, out indexProject))
                {
                    JalvirixKnx.UpdateConversionIdxObjects(i, indexProject, tempKNXObjects, knxIndexes, isFilter: true);
                    JalvirixMbus.UpdateConversionIdxObjects(i, indexProject, tempMBUSObjects, mbusIndexes, isFilter: true);
                }
                else
                {
                    mFilters.Add(template.Filters[i]);
                    indexProject = mFilters.Count - 1;
                    JalvirixKnx.UpdateConversionIdxObjects(i, indexProject, tempKNXObjects, knxIndexes, isFilter: true);
                    JalvirixMbus.UpdateConversionIdxObjects(i, indexProject, tempMBUSObjects, mbusIndexes, isFilter: true);
                }
            }

            // The index lists are passed through every filter iteration and are emptied before the
            // operation pass starts.
            knxIndexes.Clear();
            mbusIndexes.Clear();

            for (int i = 0; i < template.Operations.Count; i++)
            {
                int indexProject = -1;
                if (JalvirixConversion.ConversionContained(template.Operations[i], mOperations, out indexProject))
                {
                    JalvirixKnx.UpdateConversionIdxObjects(i, indexProject, tempKNXObjects, knxIndexes, isFilter: false);
                    JalvirixMbus.UpdateConversionIdxObjects(i, indexProject, tempMBUSObjects, mbusIndexes, isFilter: false);
                }
                else
                {
                    mOperations.Add(template.Operations[i]);
                    indexProject = mOperations.Count - 1;
                    JalvirixKnx.UpdateConversionIdxObjects(i, indexProject, tempKNXObjects, knxIndexes, isFilter: false);
                    JalvirixMbus.UpdateConversionIdxObjects(i, indexProject, tempMBUSObjects, mbusIndexes, isFilter: false);
                }
            }
        }

        /// <summary>
        /// Saves a template from one device, using the current objects and conversions.
        /// </summary>
        private void CreateTemplate(object sender, EventArgs e)
        {
            MbusDevice copyDevice = new MbusDevice((MbusDevice)sender);
            MbusTemplate newTemplate = new MbusTemplate();
            // The lists are passed as new List instances, so GenerateTemplate cannot change the
            // project lists themselves. A message is shown only when it reports success.
            if (newTemplate.GenerateTemplate(this, copyDevice, mInternal.KnxObjects.ToList(), mExternal.MbusObjects.ToList(), mFilters.ToList(), mOperations.ToList()))
            {
                // The message box is owned by the first open form of the application.
                MetroMessageBox.Show(Application.OpenForms[0], Protocols.MB.External.Resources.export_template_success, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }



        /// <summary>
        /// Removes a device. Its virtual pairs are deleted, its remaining objects are unassigned,
        /// and higher device indexes shift down by one.
        /// </summary>
        private void RemoveDevice(object sender, EventArgs e)
        {
            MbusDevice tempDeletedDevice = new MbusDevice((MbusDevice)sender);
            bool changeOk = (bool)((MyEventArgs)e).Args[0];
            // Deletion goes from the highest ConfigID down, so removing one pair never moves the
            // pairs still waiting to be deleted.
            foreach (MbusObject mo in mExternal.MbusObjects.Where(x => x.IsVirtual && x.DeviceIndex == tempDeletedDevice.Index).ToList().OrderByDescending(y => y.ConfigID).ToList())
            {
                DeleteObject(mo.ConfigID);
            }

            mExternal.DeleteDevice(tempDeletedDevice);
            for (int i = 0; i < mExternal.MbusObjects.Count; i++)
            {
                MbusObject tempO = new MbusObject(mExternal.MbusObjects[i]);
                // Objects already on 255, the device value that new rows get, are skipped.
                // Otherwise they would be decremented like any index above the removed one.
                if (tempO.DeviceIndex != 255)
                {
                    if (tempO.DeviceIndex == tempDeletedDevice.Index)
                    {
                        // Example: removing device 2 moves objects from device 2 to 255, objects
                        // from device 3 to device 2, and leaves device 1 alone.
                        tempO.DeviceIndex = 255;
                    }
                    else if (tempO.DeviceIndex > tempDeletedDevice.Index)
                    {
                        tempO.DeviceIndex--;
                    }
                }

                mExternal.MbusObjects[i] = tempO;
            }

            if (changeOk)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Applies a device scan. Args[0] (force), Args[1] (registers) and Args[2] (regsSize) steer
        /// it. The device list is replaced by a copy of the sender list, and virtual pairs and one
        /// measuring pair per register are added.
        /// </summary>
        public void InitializeDevices(object sender, EventArgs e)
        {
            List<MbusDevice> mDevices = (List<MbusDevice>)sender;
            MyEventArgs args = (MyEventArgs)e;
            // Initialize arguments
            bool force = (bool)args.Args[0];
            List<MbusRegister> registers = (List<MbusRegister>)args.Args[1];
            int regsSize = (int)args.Args[2]; // Description: 0 -> First read, 2-> ReInitialize
                                              //Description: 0: First Reading, malculed devices also with error association and z_errors
                                              //         1: Same devices, add registers not contained after last scan Add new devices and non contained signals at the end
                                              //         2: Clear all devices and all objects not virtual, associations are removed. Virtual devices remain   

            //Keep replace all devices or clear the deprecated ones
            mExternal.MbusDevices = mDevices.ToList();

            //This deletes the signals of devices that disapear
            if (regsSize == 0)
            {

                // With regsSize 0, every virtual, non-general object with a device index other
                // than -1 is deleted, from the highest ConfigID down.
                List<MbusObject> deviceObjects = mExternal.MbusObjects.Where(x => x.DeviceIndex != -1 && x.IsVirtual && !x.IsGeneral).ToList<MbusObject>();
                deviceObjects = deviceObjects.OrderByDescending(x => x.ConfigID).ToList<MbusObject>();
                foreach (MbusObject mo in deviceObjects)
                {
                    DeleteObject(mo.ConfigID);
                }
                deviceObjects = mExternal.MbusObjects.Where(x => x.DeviceIndex != -1 && !x.IsVirtual && !x.IsGeneral).ToList<MbusObject>();
                deviceObjects = deviceObjects.OrderByDescending(x => x.ConfigID).ToList<MbusObject>();
                // force deletes the remaining device objects too. Without force, they keep their
                // rows but their device index is set to -1.
                if (force)
                {
                    foreach (var mo in deviceObjects)
                    {
                        DeleteObject(mo.ConfigID);
                    }
                }
                else if (regsSize == 0) //Reinitilize all registers in get and delete them in control list
                {
                    for (int i = 0; i < deviceObjects.Count; i++)
                    {
                        // ConfigID is used as the list index. That holds here because this list
                        // was built after the deletions above.
                        MbusObject tempO = new MbusObject(mExternal.MbusObjects[deviceObjects[i].ConfigID]);
                        tempO.DeviceIndex = -1;
                        mExternal.MbusObjects[deviceObjects[i].ConfigID] = tempO;
                    }
                }
            }


            // Virtual pairs are created only for devices from position regsSize on. Example: with
            // regsSize 3 and 5 devices, devices 3 and 4 get them.
            for (int i = regsSize; i < mExternal.MbusDevices.Count; i++)
            {
                CreateVirtualErrorSignals(i);
            }
            foreach (MbusRegister reg in registers)
            {
                int idxInt = mInternal.KnxObjects.Count;
                int extTemp = -1;
                float uf1 = 0, uf2 = 1;
                // The DPT and two unit factors are derived from the register's units. The
                // conversion, if any, is built from those factors.
                string dptReal = JalvirixKnx.GetUnitsFromRegister(reg.Units, out uf1, out uf2);
                Conversion conv = reg.GetConversion(uf1, uf2);
                if (conv != null)
                {
                    // extTemp becomes the operation's position in the project list, whether it was
                    // already there or just added. It stays -1 when the register needs no
                    // conversion.
                    JalvirixConversion.AddConversionIfNotContained(conv, mOperations, out extTemp, "(" + reg.Units + ") Operation_");
                }
                mInternal.CreateKNXObject(idxInt, idxInt, dptReal, reg.Description, false, true, false, false, true, true, 3, 0, null, "", false, false, false, "", -1, false);
                // The device index is MeterIndex plus regsSize. Example: meter 1 maps to device 1
                // when regsSize is 0, and to device 4 when it is 3.
                mExternal.CreateMBUSObject(idxInt, idxInt, reg.MeterIndex + regsSize, MbusCode.MEASURE, reg.RegNum, false, false, false, extTemp, false, reg.Units, reg.Description);
            }
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }


        private void ManageTimeouts(object sender, EventArgs e)
        {
            // The project is marked changed only when the timeout form reports a change.
            if (mExternal.ManageTimeoutsForm())
            {
                UpdateNeedSave("", e);
            }
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool needSave = false;
            // mExternal applies the change and sets needSave itself.
            mExternal.UpdateInfoExternal(sender, e, ref needSave);
            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
        }





        #endregion Event functions

        #region Initialize or Load Config

        /// <summary>
        /// Returns visible column numbers for the whole row. M-Bus numbers are shifted by
        /// mInternal.ColumnsCount: with 12 KNX columns, M-Bus column 2 becomes 14.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> columnsVisibility = new List<int>();
            int indxCols = 0;

            //=> Fill KNX Cols
            mInternal.GetVisibleColumns(columnsVisibility, indxCols);
            indxCols += mInternal.ColumnsCount;

            mExternal.GetVisibleColumns(columnsVisibility, indxCols);

            return columnsVisibility;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> specificColumnHeaders = new List<DataGridViewColumn>();
            // Conversion headers are added only when conversions are enabled, matching the two
            // extra cells added to every row.
            if (ConversionsEnabled())
            {
                specificColumnHeaders.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return specificColumnHeaders;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalKNX frmInternal = (frmInternalKNX)_form;
            // Fills the KNX options form from the stored physical address and the extended-address
            // setting.
            frmInternal.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            frmInternal.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMbus frmExternal = (frmExternalMbus)_form;
            // Fills the M-Bus options form from the stored devices, scan settings, polling, reset
            // and baud rate values.
            frmExternal.InitializeDevicesArray(mExternal.MbusDevices);
            frmExternal.InitializeInternalProtocol(_internalProtocol);
            frmExternal.InitializeScanConfig(mExternal.ScanConfig);
            // autoCheckNode is set true before the device tree and controls are filled and back to
            // false at the end, so it is on only while this method fills the form.
            frmExternal.autoCheckNode = true;
            frmExternal.cb_contPolling.Checked = mExternal.ContinousPoll;
            frmExternal.cb_readOnStart.Checked = mExternal.ReadOnStart;
            frmExternal.cb_resetOnStart.Checked = mExternal.ResetOnStart;
            frmExternal.cb_resetSubcode.Checked = mExternal.EnableResetSubcode;
            frmExternal.cb_appResetSubcode.SelectedIndex = JalvirixMbus.GetIndexByResetSubCode(mExternal.ResetSubCode);

            frmExternal.nb_pollPeriod.Value = mExternal.TimePolling;
            frmExternal.cb_baudrate.Text = mExternal.Baudrate.ToString();
            frmExternal.tv_devices.Nodes.Clear();
            // The tree is rebuilt from scratch under one root node, and each device node's check
            // state is set from its Checked value.
            frmExternal.tv_devices.Nodes.Add("M-Bus Devices");
            foreach (MbusDevice md in mExternal.MbusDevices)
            {
                TreeNode tn = mExternal.GetDeviceTreeNode(md);
                frmExternal.tv_devices.Nodes[0].Nodes.Add(tn);
                if (tn.Checked) { frmExternal.tv_devices.SetChecked(tn, TriStateTreeView.CheckState.Checked); }
                else { frmExternal.tv_devices.SetChecked(tn, TriStateTreeView.CheckState.Unchecked); }
            }
            frmExternal.tv_devices.ExpandAll();
            // Passes _mComm on to the form, which is still null if InitializeExternalComms has not
            // run.
            frmExternal.InitializeComms(_mComm);
            frmExternal.autoCheckNode = false;
        }

        public override string GetButtonValue(object value, int columnIndex)
        {
            // Only KNX flag columns change value on a click. For any other column the two-space
            // string is returned.
            string valToChange = "  ";
            string val = ((string)value);
            if (columnIndex < mInternal.ColumnsCount)
            {
                valToChange = mInternal.GetNextFlagValue(val, columnIndex);
            }
            return valToChange;
        }

        #endregion

        #region Truck Rolls
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMbus frmMbus = (frmExternalMbus)frmExternal;
            // The communication object is kept in _mComm so LoadExternalConfigOptions can pass it
            // to the form again later.
            _mComm = commObject;
            frmMbus.InitializeComms(_mComm);
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            // Both write checks are delegated by index to the protocol that owns the object.
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion

        #region Specific Handlers
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Hides the two controls not used by this project and wires the register and
            // group-address auto-enumeration.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }
        #endregion

        #region Auto Enum Events

        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct aes = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            // The project is marked changed only when the enumeration reports success. The M-Bus
            // side gets mInternal.ColumnsCount to find its columns in the selection.
            if (!mExternal.AutoEnumRegisters(aes.StartIndex, aes.Increment, selectedCells, mInternal.ColumnsCount)) { return; }
            UpdateNeedSave(sender, e);
        }
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            KnxAutoEnumStruct aes = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            // Same rule as AutoEnumRegister, for KNX group addresses with a start address,
            // increment and level.
            if (!mInternal.AutoEnumGroupAddresses(aes.StartAddress, aes.Increment, aes.Level, selectedCells, mInternal.ColumnsCount)) { return; }
            UpdateNeedSave(sender, e);
        }
        #endregion

        #region Miscneaneous

        /// <summary>
        /// Swaps the displayed row numbers of two rows being exchanged. Each number is written to
        /// cell 0 and to the first M-Bus column so the two stay equal. Example: rows showing 4 and
        /// 5 end up showing 5 and 4.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int shownIdx = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = shownIdx.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = shownIdx.ToString();
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool res = true;
            // Columns are routed by range. Columns after both protocols, the conversion cells,
            // always allow multi-change.
            if (columnIndex < mInternal.ColumnsCount)
            {
                res = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                res = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return res;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // Always returns true; this project has no extra per-object enable rule here.
            return true;
        }
        /// <summary>
        /// Both protocols are asked for every column: the KNX side with the raw column and the
        /// M-Bus side with the column minus mInternal.ColumnsCount. Either one can refuse.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex)) { return false; }
            if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount)) { return false; }

            // "Greater than" reaches only columns after the hidden conversion cell, such as the
            // button cell. There, both rows' conversions must allow a shared change.
            if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count
                && !CheckConversionMultiAllowed(firstRowIndex, rowIndex)) { return false; }
            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            // Both protocols must allow the shared conversion for the pair of rows.
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        public override bool IsFixedFlags()
        {
            // Flags stay editable per object; this project does not fix them.
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                // A device whose application version is below the version given here is rejected.
                // A version text that cannot be parsed is logged and accepted.
                Version ConnVersion = new Version(connectedDevice.AppVersion);
                if (ConnVersion < new Version("1.0.1.0"))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, (int)SessionLog.LOG_LEVELS.LOG_MDEBUG);
                return true;
            }
        }
        #endregion Miscneaneous

        /// <summary>
        /// Returns true when the object at objIndex is on a different M-Bus device than the object
        /// at lastIndex. objIndex equal to the list length gives false, and any exception is logged
        /// and gives false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.MbusObjects.Count)
                {
                    return false;
                }
                else if (mExternal.MbusObjects[objIndex].DeviceIndex != mExternal.MbusObjects[lastIndex].DeviceIndex)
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
            // Row checks are delegated to the protocol that owns those columns. isCorrect is set
            // by the protocol.
            tempDataRow = mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
            return tempDataRow;
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            tempDataRow = mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
            return tempDataRow;
        }

        /// <summary>
        /// Routes a cell check by column range, shifting M-Bus columns back to their own numbering.
        /// Columns after both protocols are always valid.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation errorLevel;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out errorLevel);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out errorLevel);
            }

            return true;
        }

        internal override bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
        {
            // The custom combo box drawing is used only for the KNX DPT column.
            if (columnIndex == mInternal.COL_DPT) { return true; }
            return false;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // When HideDisabledRows is on, a row is hidden if its M-Bus device or its KNX object
            // is disabled. In every other case the row is made visible again.
            if (HideDisabledRows)
            {
                if (!mExternal.IsEnabledDevice(mExternal.MbusObjects[objCfgId]) || !mInternal.KnxObjects[objCfgId].Enabled)
                {
                    row.Visible = false;
                    return;
                }
            }
            row.Visible = true;
        }

        /// <summary>
        /// Fixed capabilities of this project type: a gateway image and information panel,
        /// supported licenses and order codes, but no model selector.
        /// </summary>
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
                return false;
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
            get { return true; }
        }

        public override bool HasSupportedOrderCodes
        {
            get { return true; }
        }

        public override string GetImagePath
        {
            // No image path is given for this project type.
            get { return null; }
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The selectable license tiers, by device count.
            return new string[] { "10 devices", "20 devices", "60 devices", "120 devices" };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The single order code offered for this project type.
            return new string[] { "INKNXMEB***vv00" };
        }
    }
}
