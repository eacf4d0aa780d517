/*
 * Pairs a list of BACnet server objects with a list of MD objects one-to-one by position, keeps
 * the two aligned as lines and units change, and turns them into export data, grid rows and live
 * value messages. Signals are made in fixed blocks: seven global signals, plus seventeen for each
 * enabled unit. Each BACnet object's name, instance and allowed-values text is computed from its
 * line, unit and signal index. Unit and line events from the MD form delete and create these
 * blocks and shift later ConfigIDs, then both lists are re-sorted so that ConfigID equals list
 * position. PreXBLActions builds enabled subsets, sorts them by ObjectID and re-links the pairs
 * through ExternalID, and PostXBLActions restores ConfigID order afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Projects.Internal_BAC;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.MD;
using QuameTix.Protocols.MD.Models;
using Resources = QuameTix.Properties.Resources;
using ClosedXML.Excel;
using TextButton;
using MessageBox = System.Windows.Forms.MessageBox;

namespace QuameTix.Projects
{
    /// <summary>
    /// Specialisitation of a generic project for BACnet protocol.
    /// </summary>
    public class IntesisProjectBACnetMD : IntesisProject
    {

        #region Defines
        /// <summary>
        /// Signal indexes for the seven global (all-unit) objects, stored as SignalSpecIndex on
        /// objects whose unit index is -1. The naming, instance and allowed-values switches key on
        /// these values, and CreateGlobalSignalsWithParams creates one BACnet and one MD object for
        /// each. A new value must therefore be added to all of those places and to
        /// GetSignalsToAddBroadcast.
        /// </summary>
        private const int SIG_BAC_MD_GLOBAL_ONOFF = 0;
        private const int SIG_BAC_MD_GLOBAL_MODE = 1;
        private const int SIG_BAC_MD_GLOBAL_FANSPEED = 2;
        private const int SIG_BAC_MD_GLOBAL_VANEPOS = 3;
        private const int SIG_BAC_MD_GLOBAL_SETPOINT = 4;
        private const int SIG_BAC_MD_GLOBAL_OPMODE_FORCE = 5;
        private const int SIG_BAC_MD_GLOBAL_RC_LOCK = 6;

        /// <summary>
        /// Signal indexes 0 to 16 for the per-unit block, used as SignalSpecIndex together with a
        /// unit index of 0 or more. They overlap the global values 0 to 6, so every lookup checks
        /// whether the unit index is -1 before reading them. The number of values must equal
        /// GetSignalsToAdd, because the ConfigID shift and the creation order both assume a block
        /// of exactly 17.
        /// </summary>
        private const int SIG_BAC_MD_ONOFF_S = 0;
        private const int SIG_BAC_MD_ONOFF_C = 1;
        private const int SIG_BAC_MD_MODE_S = 2;
        private const int SIG_BAC_MD_MODE_C = 3;
        private const int SIG_BAC_MD_SETPOINT_S = 4;
        private const int SIG_BAC_MD_SETPOINT_C = 5;
        private const int SIG_BAC_MD_FANSPEED_S = 6;
        private const int SIG_BAC_MD_FANSPEED_C = 7;
        private const int SIG_BAC_MD_VANEPOS_S = 8;
        private const int SIG_BAC_MD_VANEPOS_C = 9;
        private const int SIG_BAC_MD_ROOMTEMP_S = 10;
        private const int SIG_BAC_MD_UNIT_ERRORCODE_S = 11;
        private const int SIG_BAC_MD_COMMERROR_S = 12;
        private const int SIG_BAC_MD_RC_LOCK_S = 13;
        private const int SIG_BAC_MD_RC_LOCK_C = 14;
        private const int SIG_BAC_MD_OPMODE_FORCE_S = 15;
        private const int SIG_BAC_MD_OPMODE_FORCE_C = 16;
        #endregion

        #region Constants
        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;
        #endregion

        #region Properties
        /// <summary>
        /// Paired with mExternal by position: BacObjects[i] and MdObjects[i] describe the same
        /// signal, and most loops here index both lists with the same i. Every insertion, deletion
        /// or reorder must be made on both lists. Both are kept sorted by ConfigID, which is also
        /// the list position.
        /// </summary>
        public InternalBacNet mInternal { get; set; }
        public ExternalMD mExternal { get; set; }
        #endregion

        #region Atributes
        /// <summary>
        /// Set only in InitializeExternalComms and then handed to the MD form options in
        /// LoadExternalConfigOptions, so it is null if those options are loaded before
        /// communications are initialised.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        /// <summary>
        /// True when the external protocol passed to the constructor is ACA, and never changed
        /// after that. It switches the MD constructor argument, the protocol name override, the
        /// S700 and model-selector flags, the licence setup sent to the form, the order code and
        /// the image slug.
        /// </summary>
        private bool _isIxdalin;

        #endregion

        #region Events
        /// <summary>
        /// These events are raised from the private forwarders and form handlers below, mostly with
        /// an empty string as sender, so subscribers cannot use the sender to tell where a change
        /// came from.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;
        #endregion

        #region Application ID
        /// <summary>
        /// The same application ID is reported for both the ACA and the non-ACA variant.
        /// </summary>
        public override AppId ApplicationID { get { return AppId.MD_AC_BAC; } }
        #endregion

        #region Constructors
        /// <summary>
        /// The base constructor runs first. Then mInternal is created and four of its events are
        /// routed to this class, so changes made inside the BACnet side reach the grid and the save
        /// state through this project's events. UpdateSignalsGridViewInternal and
        /// UpdateSignalsGridView both end in the same full grid refresh. The inherited OemCodes
        /// list gets the single entry 0.
        /// </summary>
        public IntesisProjectBACnetMD(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm) {
            mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;

            // Computed before mExternal is built because the MD side takes it as its first
            // constructor argument; the second argument is always false here.
            this._isIxdalin = _external == External_Protocol.ACA;

            mExternal = new ExternalMD(_isIxdalin, false, initializeForm);

            this.OemCodes.Add(0);
        }

        /// <summary>
        /// Returns false only for the ACA variant; HasModelSelector follows the same rule.
        /// </summary>
        public override bool HasS700ProjectAvailable
        {
            get
            {
                if (_isIxdalin)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns "ACA" for the ACA variant; null means this class gives no replacement protocol
        /// name.
        /// </summary>
        internal override string OverridedNameProtocol()
        {
            if (_isIxdalin)
            {
                return "ACA";
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Connection between controls and methods

        /// <summary>
        /// Wiring diagrams are offered for both variants.
        /// </summary>
        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Loading and saving hand the whole protocol section to the side that owns it. The
        /// external parser is always called with false as its second argument. The ref node
        /// parameters of the two Get methods are not reassigned here; the caller gets the value
        /// returned by the protocol object.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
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

        #endregion

        #region Preparation of the XBL file
        /// <summary>
        /// Each side builds its own XBL node and reports failure through the bool result, with the
        /// text in messageError. The external call passes -1 as its extra argument.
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
        /// Preparations for the xbl of the bacnet protocol (bacnet name, descriptions, default name)
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            // Stays empty on success; it is only set in the catch block.
            messageError = "";
            try
            {
                // Both enabled lists are rebuilt on every call, so objects left from an earlier
                // export or from CheckLicense are discarded first.
                mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                mExternal.EnabledMDObjects = new List<MdObject>();

                // Select Enabled Objects
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MdObjects[i]))
                    {
                        BACNetSrvObject actual = new BACNetSrvObject(mInternal.BacObjects[i]);
                        // ExternalID temporarily holds the position in EnabledMDObjects. That lets
                        // the loop below find the matching MD object after EnabledBacObjects is
                        // re-sorted by ObjectID.
                        actual.ExternalID = (short)mInternal.EnabledBacObjects.Count;
                        if (mInternal.AutoBacName)
                        {
                            // Names are rebuilt from the MD side because BacObjects[i] and
                            // MdObjects[i] describe the same signal. Both lists must stay the same
                            // length and in the same order.
                            actual.Name = GetBACNameFromIndex(mExternal.MdObjects[i].LineIndex, mExternal.MdObjects[i].UnitIndex, mExternal.MdObjects[i].SignalSpecIndex);
                        }
                        // Appending both in the same step keeps position k of EnabledMDObjects
                        // matched to the BACnet object with ExternalID k. Example: if only objects
                        // 0 and 3 qualify, they get ExternalID 0 and 1, and EnabledMDObjects holds
                        // MdObjects[0] and MdObjects[3] at those positions.
                        mInternal.EnabledBacObjects.Add(actual);
                        mExternal.EnabledMDObjects.Add(mExternal.MdObjects[i]);
                    }
                }

                // Sorting by ObjectID moves BACnet objects away from their MD partners. From here
                // on the pairing survives only through ExternalID.
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

                //Prepare objects
                mInternal.FillBacOnbjectAuxTable();
                // BacObjectIdTable is filled by FillBacOnbjectAuxTable. An entry with ExternalID
                // -1 has no MD partner and is skipped. The others give their table position to the
                // MD object as its ExternalID.
                for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                {
                    int actualIndex = mInternal.BacObjectIdTable[i].ExternalID;
                    if (actualIndex != -1)
                    {
                        mExternal.EnabledMDObjects[actualIndex].ExternalID = (short)i;
                    }
                }
                // The lines and units array must be built before the conversions table and before
                // the unit-relative index lookup below.
                mExternal.MountLinesUnitsArray();

                //Update conversions table
                this.CreateConversionsTable();

                //Update External IDs taking into account deleted/disabled lines
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    BACNetSrvObject actualBacObj = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    // Here ExternalID still holds the enabled-MD position set above. It is then
                    // replaced by the MD external ID built from line, relative unit and signal.
                    MdObject actualMdObj = mExternal.EnabledMDObjects[actualBacObj.ExternalID];
                    int divisionIdx = -1;
                    int line = actualMdObj.LineIndex;
                    // Global signals (UnitIndex -1) keep divisionIdx -1. Unit signals use their
                    // index among the enabled units of the line, so disabled units leave no gaps.
                    if (actualMdObj.UnitIndex != -1)
                    {
                        divisionIdx = JalvirixMD.GetRelativeIUIndex(actualMdObj, mExternal.LinesList[line].EnabledUnitList);
                    }
                    actualBacObj.ExternalID = JalvirixMD.ConstructMDExternalID(actualMdObj, divisionIdx, false);
                    // Writing back at index i keeps EnabledBacObjects in ObjectID order. Only the
                    // meaning of ExternalID changes, from a position in EnabledMDObjects to the MD
                    // external ID.
                    mInternal.EnabledBacObjects[i] = actualBacObj;
                }
                // Resets the ID generator before the alarm, fault and state tables are built. This
                // keeps their IDs the same each time the file is generated.
                mInternal.ProcIdGenerator = 0;
                mInternal.CreateAlarmFaultTables();
                mInternal.CreateStatesTable();

            }
            catch (Exception e)
            {
                // Any failure in the steps above is logged and becomes a single generic message.
                // The enabled lists, IDs and tables already changed are left as they are.
                SessionLog.WriteError(e);
                messageError = Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds ActiveConversions in one pass. A fresh list is filled first by the BACnet side
        /// and then by the MD side, each reading the shared filter and operation catalogues, and
        /// ActiveMappings takes the current remapping list. An exception is only logged, so
        /// PreXBLActions still returns true with whatever was added before the failure.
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
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// The ObjectID sorting in PreXBLActions works on EnabledBacObjects. This step re-sorts
        /// BacObjects by ConfigID so that ConfigID equals list position again, which DeleteObject,
        /// the grid rows and the pairing with MdObjects depend on.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Reorder objects after xbl generation
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Resources.error_postXBLActions;
                return false;
            }
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The checks short-circuit: the MD check runs only when the BACnet check passes. When
            // the MD check fails, its message replaces the BACnet one in messageError.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Takes the BACnet parameters from the third XBL element. The list must hold at
                // least three entries with a XblNode at index 2, or false is returned.
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// (Demo limits) Updates the project licenses maximum of lines, units and signals.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int intLicense;
            if (Int32.TryParse(appLicense, out intLicense))
            {
                // Licence codes are unit counts. 128 means two lines of 64. A code of -1, or text
                // that is not a number, gives the widest limits. Any other number falls back to
                // the 4-unit limits.
                switch (intLicense)
                {
                    case -1:
                        mExternal.MaxLines = 2;
                        mExternal.MaxUnits = 64;
                        // Every branch gives the BACnet and MD object limits the same number, so
                        // GetMaxSignals, which reads only the BACnet limit, speaks for both sides.
                        // Example: code 32 gives one line of 32 units and 2500 objects per side.
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        break;
                    case 4:
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 4;
                        mInternal.MaxObjects = 1500;
                        mExternal.MaxObjects = 1500;
                        break;
                    case 16:
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 16;
                        mInternal.MaxObjects = 1500;
                        mExternal.MaxObjects = 1500;
                        break;
                    case 32:
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 32;
                        mInternal.MaxObjects = 2500;
                        mExternal.MaxObjects = 2500;
                        break;
                    case 64:
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        break;
                    case 128:
                        mExternal.MaxLines = 2;
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        break;
                    default:
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 4;
                        mInternal.MaxObjects = 1500;
                        mExternal.MaxObjects = 1500;
                        break;
                }
            }
            else
            {
                // Text that is not a number, or null, gets the same limits as codes -1 and 128.
                mExternal.MaxLines = 2;
                mExternal.MaxUnits = 64;
                mInternal.MaxObjects = 3000;
                mExternal.MaxObjects = 3000;
            }
        }

        public override int GetMaxLicense()
        {
            // The largest licence code handled by UpdateProjectLicense.
            return 128;
        }

        public override int GetActiveSignals()
        {
            int total = 0;
            // Counts the same enabled set that PreXBLActions exports: active on the BACnet side
            // and on an enabled MD device.
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MdObjects[i]))
                {
                    total++;
                }
            }
            return total;
        }

        /// <summary>
        /// Reads only the BACnet limit set by UpdateProjectLicense; the MD limit always holds the
        /// same value.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Builds the licence description for a code. It follows the cases of UpdateProjectLicense,
        /// except that -1 has no case here: like unknown numbers and non-numeric text, it gives
        /// "-". Example: "128" gives "Channel A/B: 64 Units", matching two lines of 64 units.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int intLicense;
            if (Int32.TryParse(appLicense, out intLicense))
            {
                switch (intLicense)
                {
                    case 4:
                        return "Channel A: 4 Units";
                    case 16:
                        return "Channel A: 16 Units";
                    case 32:
                        return "Channel A: 32 Units";
                    case 64:
                        return "Channel A: 64 Units";
                    case 128:
                        return "Channel A/B: 64 Units";
                    default:
                        return "-";
                }
            }
            else
            {
                return "-";
            }
        }
        #endregion

        #region Methods for interaction between the form Main and Project

        /// <summary>
        /// Raises this project's grid-refresh event with an empty string as sender, whatever raised
        /// the inner event; UpdateNeedSaveProtocol does the same for the save flag.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e){
            this.UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The inner event sends a CellModificationModel as its sender, and any other sender type
        /// throws on the cast. The model is passed on unchanged as sender so the grid can find the
        /// cell to refresh.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e) {
            CellModificationModel cell = (CellModificationModel)sender;
            UpdateThisSignalGridView(cell, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e) {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Sets read-only flags on a row in place and returns the same row. The BACnet name cell is
        /// editable only while automatic names are off. The instance cell is editable only when the
        /// instance mode is not FIXED, because in FIXED mode ChangeObjectAddresses overwrites every
        /// instance. Description, configuration ID, state count, map value, type and units are
        /// never editable, and neither are the five MD index and type cells.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1) {
            //Always Read Only parameters
            if (mInternal.AutoBacName)
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            }
            else {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = false;
            }
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_NUMSTATES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_MAPVALUE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_UNITS].ReadOnly = true;

            if (mInternal.InstanceMode == BacInstanceMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = false;
            }
            // MD column constants count from the start of the external block, which begins at
            // mInternal.ColumnsCount in the grid row.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per object pair, using the same index i for BacObjects and
        /// MdObjects. Cells go in a fixed order: BACnet cells, then MD cells, then the two
        /// conversion cells when conversions are enabled. This matches the order used by
        /// GetListVisibleCols and GetSpecificColumnHeaders. On any exception no partial list is
        /// returned: rows is null and the message joins the resource text with the exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage) {

            List<DataGridViewRow> result = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++) {
                    DataGridViewRow actual = new DataGridViewRow();
                    MdObject actualMDObj = mExternal.MdObjects[i];
                    if (mInternal.AutoBacName)
                    {
                        // With automatic names on, the name is rebuilt from the MD indexes for
                        // display, so the name shown follows the current unit address. With them
                        // off, an empty string is passed.
                        mInternal.PopulateRow(ref actual, i, null, false, true, GetBACNameFromIndex(actualMDObj.LineIndex, actualMDObj.UnitIndex, actualMDObj.SignalSpecIndex));
                    }
                    else {
                        mInternal.PopulateRow(ref actual, i, null, false, true, "");
                    }
                    mExternal.PopulateRow(ref actual, i);
                    if (ConversionsEnabled()) {
                        PopulateExtraParameters(ref actual, i);
                    }

                    CheckThisRowSpecific(actual, -1);

                    // Rows whose MD device is disabled get the disabled fore colour on every cell,
                    // while the back colour still follows the general and virtual flags.
                    Color foreColor = GetRowForeColor(i);
                    foreach (DataGridViewCell cell in actual.Cells)
                    {
                        // Back colour priority is general, then virtual, then the value of cell 1
                        // converted to bool. When none applies, the cell keeps its existing style.
                        // Global signals are created as both virtual and general, so they always
                        // show the general colour.
                        if (mInternal.BacObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.BacObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(actual.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cell.Style.ForeColor = foreColor;
                    }

                    result.Add(actual);
                }
            }
            catch (Exception exc)
            {
                errorMessage = Resources.message_errorDataGrid + exc.Message;
                SessionLog.WriteError(errorMessage, exc);
                rows = null;
                return false;
            }

            rows = result;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Adds two cells to the row: a text cell with the conversion summary and a button cell
        /// that opens the conversion dialog. The button shows the enabled text when the pair
        /// already has filters, operations or a map index, and "-" otherwise. Virtual rows get a
        /// read-only button.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i) {

            DataGridViewTextBoxCell convParams = new DataGridViewTextBoxCell();
            convParams.Value = "";
            var gPlots = new DataGridViewTextButtonCell();
            // The lambda captures i but sets it again from the row number in column 0, because the
            // grid rows may have moved since the cell was built. Row numbers are 1-based.
            gPlots.ButtonClickHandler = (o, e) => {
                // The button control sits two levels below the DataGridView, so Parent.Parent is
                // cast to the grid, and the first selected cell is taken as the clicked one.
                var control = (Control)o;
                var cell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                // The text cell with the conversion summary sits just left of the button cell that
                // was clicked.
                var actualCell = ((DataGridView)control.Parent.Parent).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];
            

                // The dialog edits ConversionObject wrappers. The BACnet and MD objects are
                // replaced only when the dialog reports SaveResults, so cancelling leaves both
                // lists unchanged.
                ConversionObject internalObjectTemp = new ConversionObject(mInternal.BacObjects[i]);
                ConversionObject externalObjectTemp = new ConversionObject(mExternal.MdObjects[i]);
                using (frmSelectConversion frmConv = new frmSelectConversion(mFilters,
                                                                             mOperations,
                                                                             internalObjectTemp,
                                                                             externalObjectTemp,
                                                                             Internal_Protocol.BACNET,
                                                                             External_Protocol.MD))
                {
                    frmConv.StartPosition = FormStartPosition.CenterParent;
                    frmConv.ShowDialog();

                    if (frmConv.SaveResults)
                    {
                        mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], frmConv.InternalObject, frmConv.MAPIndex);
                        mExternal.MdObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MdObjects[i], frmConv.ExternalObject);
                        // After saving, the summary is shown when either side has filters or
                        // operations, or when a multistate object has a map index other than -1
                        // and 255. Otherwise the text cell is cleared and the button shows "-".
                        if(frmConv.InternalObject.FilterIDs.Count != 0 || 
                           frmConv.InternalObject.OperationIDs.Count != 0 || 
                           frmConv.ExternalObject.FilterIDs.Count != 0 || 
                           frmConv.ExternalObject.OperationIDs.Count != 0 || 
                           (frmConv.MAPIndex != -1 && frmConv.MAPIndex != 255 &&  JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i]))){
                            actualCell.Value = JalvirixConversion.CreateStringFromConversions(frmConv.InternalObject.FilterIDs, frmConv.InternalObject.OperationIDs, frmConv.ExternalObject.FilterIDs, frmConv.ExternalObject.OperationIDs, frmConv.MAPIndex);
                            e.Text = Resources.text_enabled;
                        }
                        else{
                            actualCell.Value = "";
                            e.Text = "-";
                        }
                        // The save event is raised only when the dialog result was saved; the
                        // button event is marked handled either way.
                        UpdateNeedSave("", e);
                    }
                }

                e.Handled = true;
                return;
            };

            // The first display tests MapIndex != -1 alone, without the 255 and multistate tests
            // applied after the dialog.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0 ||
                mInternal.BacObjects[i].OperationIDs.Count != 0 ||
                mExternal.MdObjects[i].FilterIDs.Count != 0 ||
                mExternal.MdObjects[i].OperationIDs.Count != 0 ||
                mInternal.BacObjects[i].MapIndex != -1 )
            {
                convParams.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs, mExternal.MdObjects[i].FilterIDs, mExternal.MdObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);
                gPlots.Value = Resources.text_enabled;
            }
            else {
                gPlots.Value = "-";
            }

            row.Cells.Add(convParams);
            row.Cells.Add(gPlots);

            if (mInternal.BacObjects[i].IsVirtual) {
                gPlots.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes edited grid values back into the object pair named by the row number in column 0,
        /// not by rowIndex, so a moved row still reaches the right objects. The row is split at
        /// mInternal's column count. Cells before the split go to the BACnet side's SaveThisRow,
        /// the next block of external columns goes to the MD side, and cells after that block are
        /// not saved. Each cell is cloned and its Value is set explicitly on the clone.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow oldDataRowInternal = new DataGridViewRow();

            // Column 0 holds the 1-based row number, which is the object index plus one.
            int actualIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int colIndex = 0; colIndex < mInternal.GetInternalCols().Count; colIndex++)
            {
                var oldCell = (DataGridViewCell)oldDataRow.Cells[colIndex].Clone();
                oldCell.Value = oldDataRow.Cells[colIndex].Value;
                oldDataRowInternal.Cells.Add(oldCell);
            }
            mInternal.SaveThisRow(oldDataRowInternal, actualIndex);

            oldDataRowInternal = new DataGridViewRow();
            // External cells come right after the internal ones, so the split point is the
            // internal column count.
            for (int colIndex = mInternal.GetInternalCols().Count; colIndex < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; colIndex++)
            {
                var oldCell = (DataGridViewCell)oldDataRow.Cells[colIndex].Clone();
                oldCell.Value = oldDataRow.Cells[colIndex].Value;
                oldDataRowInternal.Cells.Add(oldCell);
            }
            mExternal.SaveThisRow(oldDataRowInternal, actualIndex);
        }

        /// <summary>
        /// Objects are removed at the same index from both lists so the pairs stay aligned. The
        /// ConfigIDs are then renumbered to close the gap.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.BacObjects.RemoveAt(index);
            mExternal.MdObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed objects cannot be deleted one row at a time. IsVirtualRow and IsGeneralRow below
        /// read the matching flags the same way, by list index.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.BacObjects[index].IsFixed)
            {
                return false;
            }
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        public override bool IsGeneralRow(int index) {

            if (mInternal.BacObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The colour depends only on whether the MD device of this object is enabled, the same
        /// test used when signals are counted and exported.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MdObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            else {
                return Color.Black;
            }       
        }
        #endregion

        #region Check Project before XBL creation
        /// <summary>
        /// Checks if a project is ready to create the Xbl.
        /// Checks mins in Bacnet and MD Configuration. Unit configuration. And License limitations.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // The out values start empty, so every early return leaves a defined message and no
            // warning; this class never sets showWarning.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
           
            // Checks run in a fixed order, and the first failure sets the error kind: no active
            // signals, BACnet parameters, MD parameters, licence, then per-object problems.
            // NO_SIGNALS returns with an empty errorMessage.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            else if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }
            else if (!mExternal.CheckMDParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            else if (!CheckLicense(out errorMessage))
            {
                // CheckLicense rebuilds the enabled object lists as a side effect, so this check
                // changes mInternal.EnabledBacObjects and mExternal.EnabledMDObjects.
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            // CheckObjects returns "0" on success. firstError stays -1 unless a problem sets it to
            // the ConfigID of the first bad object.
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
        /// Checks only BACnet objects with Active set, whether or not their MD device is enabled.
        /// Duplicate names are checked first, then duplicate object IDs, then each object through
        /// CheckProjectObjects. The first failing check sets firstError to a ConfigID and returns a
        /// warning text; "0" means every check passed.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            //Check Object names and IDS
            List<BACNetSrvObject> EnabledBAC = mInternal.BacObjects.Where(x => x.Active == true).ToList();
            // Lists each object whose name is already used by an earlier active object.
            IEnumerable<BACNetSrvObject> selected = EnabledBAC.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            // GroupBy keeps keys in the order they first appear, so ElementAt(0) is the second
            // object carrying the earliest repeated name. Example: active names A, B, A report the
            // second A.
            if (selected.Any())
            {
                if (mInternal.AutoBacName)
                {
                    // With automatic names, a repeated name is allowed when the prefixes differ.
                    // Only a name and prefix repeated together is reported.
                    IEnumerable<BACNetSrvObject> selectedPrefix = EnabledBAC.GroupBy(s => new { s.Name, s.Prefix }).SelectMany(grp => grp.Skip(1));
                    if (selectedPrefix.Any())
                    {
                        firstError = selectedPrefix.ElementAt(0).ConfigID;
                        return Internal_BAC.Resources.warning_duplicatedBacName;
                    }
                }
                else {
                    firstError = selected.ElementAt(0).ConfigID;
                    return Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }
            // Take(1) keeps one extra object per repeated ObjectID. Only the first is reported.
            selected = EnabledBAC.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            if (selected.Any())
            {
                firstError = selected.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;
            }
            else
            {
                try
                {
                    for (int i = 0; i < EnabledBAC.Count; i++)
                    {
                        // Each call may set firstError itself. The loop stops at the first result
                        // other than "0".
                        string protocolErrors = mInternal.CheckProjectObjects(EnabledBAC[i], ref firstError);
                        if (protocolErrors != "0")
                        {
                            return protocolErrors;
                        }
                    }
                    return "0";
                }
                catch (Exception e)
                {
                    SessionLog.WriteError(e);
                    // An exception while checking objects reports the generic objects warning, and
                    // firstError keeps whatever value it had.
                    return Internal_BAC.Resources.warning_generateObjectsColl;
                }
            }
        }

        #endregion

        #region Conversions


        /// <summary>
        /// Updates internal data structure in respect to the current config of conversionList,
        /// removing invalid conversions.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #endregion

        #region License
        public bool CheckLicense(out string errorMessage)
        {
            // Builds the enabled subsets only for the licence checks. They are cleared on success,
            // but when a check fails they are left filled.
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledMDObjects = new List<MdObject>();

            //Select Enabled Objects
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MdObjects[i]))
                {
                    // ExternalID is the position in the enabled list, matching the pairing that
                    // PreXBLActions uses.
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]) { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledMDObjects.Add(mExternal.MdObjects[i]);
                }
            }
            // The BACnet licence is checked before the MD one, and the MD check runs only if the
            // BACnet check passes. Either failure returns its own message.
            if (!mInternal.CheckLicense(out errorMessage)) {
                return false;
            }
            else if (!mExternal.CheckLicense(out errorMessage)) {
                return false;
            }
            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledMDObjects.Clear();
            errorMessage = "";
            return true;
        }
        #endregion

        #region Signals Tab specific controls
        /// <summary>
        /// Adapts the shared signals toolbar for this project. The automatic instance button is
        /// hidden, and the automatic name checkbox is bound to UpdateAutoBacName and set to the
        /// current AutoBacName value.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl) {
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoBacNameEnabledChanged += UpdateAutoBacName;
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;
            // The default-name flag follows AutoBacName here and in UpdateAutoBacName, so the two
            // never differ.
            mInternal.UseDefaultName = mInternal.AutoBacName;

            return stuControl;
        }

        /// <summary>
        /// Reports the first configuration the row change touched. Trend logs are updated and
        /// checked before schedules, and when trend logs change, schedules are not updated in this
        /// call. Each update runs only when the project has at least one trend log or schedule.
        /// </summary>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";
            if (mInternal.TrendLogs.Count > 0 && mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
            {
                changeMessage = Protocols.BAC.Internal.Resources.message_trendLogsModified;
                return true;
            }
            if (mInternal.Schedules.Count > 0 && mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
            {
                changeMessage = Protocols.BAC.Internal.Resources.message_schedulesModified;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The sender must be the automatic name CheckBox. Every object is renamed in one pass from
        /// its MD line, unit and signal. The save event is then raised with the checkbox as sender;
        /// the grid is not refreshed here.
        /// </summary>
        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            var senderControl = (CheckBox)sender;
            mInternal.AutoBacName = senderControl.Checked;
            mInternal.UseDefaultName = mInternal.AutoBacName;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (senderControl.Checked)
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(mExternal.MdObjects[i].LineIndex, mExternal.MdObjects[i].UnitIndex, mExternal.MdObjects[i].SignalSpecIndex), false);
                }
                else
                {
                    // Both branches pass the generated name. The last argument decides how
                    // SetThisBACName treats it when automatic names are off.
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(mExternal.MdObjects[i].LineIndex, mExternal.MdObjects[i].UnitIndex, mExternal.MdObjects[i].SignalSpecIndex), true);
                }
            }

            UpdateNeedSave(sender, e);
        }

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the row numbers of two rows. The number is kept in column 0 and again in the
            // first external column, so both copies must change together.
            int tempRow = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = tempRow.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = tempRow.ToString();
        }

        #endregion

        #region Form Methods
        /// <summary>
        /// Prepares the BACnet settings form for embedding. All of its button and change events are
        /// routed to handlers in this class, and it becomes a non-top-level child that fills its
        /// host. The instance mode selector is enabled, and the description option and state
        /// manager are turned off.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalBacnet frmInternal = (frmInternalBacnet)GetInternalForm();
            frmInternal.UpdateInfo += UpdateInfoInternal;
            frmInternal.ManageMultistateValues += ManageMultistateValues;
            frmInternal.ManageBinaryValues += ManageBinaryValues;
            frmInternal.ManageNotificationClass += ManageNotificationClass;
            frmInternal.ManageCalendars += ManageCalendars;
            frmInternal.ManageSchedulers += ManageSchedulers;
            frmInternal.ManageTrendLogs += ManageTrendLogs;
            frmInternal.ManageBacDescription += ManageBacDescription;
            frmInternal.ShowObjectsInfo += ShowObjectsInfo;
            frmInternal.InstanceModeChanged += InstanceModeChanged;
            frmInternal.TopLevel = false;
            frmInternal.AutoScroll = true;
            frmInternal.Dock = DockStyle.Fill;
            frmInternal.SetInstanceModeEnabled(true);
            frmInternal.SetBacNetDescription(false);
            frmInternal.EnabledStateManager = false;
            return frmInternal;
        }

        /// <summary>
        /// Prepares the MD settings form the same way. Its events set how signals are rebuilt: the
        /// NoUpdate handlers only store settings, AddRemoveUnit and ModifyUnit rebuild one unit
        /// block, InitializeMDLine rebuilds one line, and UpdateTemperatureMode rebuilds every
        /// signal.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMD frmExternal = (frmExternalMD)GetExternalForm();
            frmExternal.ModifyUnitNoUpdate += ModifyUnitNoUpdate; //This does not involve signal update in list
            frmExternal.ModifyLineNoUpdate += ModifyLineNoUpdate;
            frmExternal.AddRemoveUnit += AddRemoveUnit;
            frmExternal.ModifyUnit += ModifyUnit;
            frmExternal.InitializeMDLine += InitializeMDLine;
            frmExternal.UpdateTemperatureMode += UpdateTemperatureMode;
            frmExternal.StopUpdate += StopUpdate;
            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;
            frmExternal.Dock = DockStyle.Fill;
            frmExternal.SetConsumptionEnabled(false);
            return frmExternal;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }

        /// <summary>
        /// The form must be a frmExternalMD; it receives the comm object stored by
        /// InitializeExternalComms.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMD frmExternal = (frmExternalMD)_form;
            mExternal.LoadFormOptions(frmExternal, _mComm);
        }

        /// <summary>
        /// Stores the comm object for later option loading and starts the form's communications. It
        /// then passes the current line and unit limits and the ACA flag to the form, so the form
        /// gets the limits from the last UpdateProjectLicense call made before this one.
        /// </summary>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMD frmExReal = (frmExternalMD)frmExternal;
            _mComm = commObject;
            frmExReal.InitializeComms(_mComm);

            frmExReal.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits, _isIxdalin, false);
        }
        #endregion

        #region Client Server Communications
        /// <summary>
        /// Turns one change-of-value line into an id and a value. At most two trailing line-break
        /// characters are removed, so both "\n" and "\r\n" endings are stripped, and the first
        /// character then decides which side parses the line. optParam is filled only by the BACnet
        /// side.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                //Remove end of line characters
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // Lines starting with "0" belong to the BACnet side. Any other line is sent to the
                // MD side.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                // On a parse failure, id -1 and value -1 tell the caller the line gave no value.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// priority is passed to the BACnet side only; MD writes do not take it. An exception is
        /// logged and an empty string is returned instead of a command line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string result = "";
            try
            {
                // Column 2 is the BACnet value column. Every other column writes to the MD side.
                if (columnIndex == 2)
                {
                    result = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    result = mExternal.CreateExternalUpdateValueLine(value, cfgId);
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
        /// Uses the same column rule as CreateUpdateValueLine: column 2 asks the BACnet side and
        /// any other column asks the MD side, both by ConfigID.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string result;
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
        /// Asks both sides about the same ConfigID, BACnet first. If either call throws, both
        /// entries come back empty, even when the first line was already built.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception e)
            {
                string[] result = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return result;
            }
        }

        /// <summary>
        /// Write permission is looked up by object index on the chosen side; the same index works
        /// on both sides because the lists are aligned.
        /// </summary>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion

        #region Events to handle from contained forms

        /// <summary>
        /// mInternal decides both outcomes: isCorrect raises the save event and signalsModify
        /// starts a full grid refresh. Either, both or neither may happen.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool isCorrect = false, signalsModify = false;
            mInternal.UpdateInfoInternal(sender, e, ref isCorrect, ref signalsModify);
            if (isCorrect)
            {
                UpdateNeedSave(sender, e);
            }
            if (signalsModify)
            {
                this.UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// This handler and the ones that follow pass the form's buttons straight to the matching
        /// management dialog on mInternal; no project state is changed here.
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
        /// Shows the object information dialog modally over its parent and disposes it when it
        /// closes.
        /// </summary>
        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            using (frmObjectsInfo frmObjectsInfo = new frmObjectsInfo(mInternal))
            {
                frmObjectsInfo.StartPosition = FormStartPosition.CenterParent;
                frmObjectsInfo.ShowDialog();
            }
        }

        private void InstanceModeChanged(object sender, EventArgs e)
        {
            // The sender is the new BacInstanceMode value, not a control.
            mInternal.InstanceMode = (BacInstanceMode)sender;

            // Instances are recalculated before the save event is raised, so a project saved in
            // FIXED mode always holds the computed instances.
            UpdateSignalsWithReadMode();

            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// CUSTOM and any other mode leave the stored instances as they are; the full grid refresh
        /// runs in every mode.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.InstanceMode)
            {
                case BacInstanceMode.FIXED:
                    // Fixed mode recalculates every instance from line, unit and signal, so any
                    // instances the user typed are overwritten.
                    ChangeObjectAddresses();
                    break;
                case BacInstanceMode.CUSTOM:
                    break;
                default:
                    break;
            }
            UpdateSignals(null, new EventArgs());
        }

        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                BACNetSrvObject actual = new BACNetSrvObject(mInternal.BacObjects[i]);
                MdObject actualMdObject = new MdObject(mExternal.MdObjects[i]);
                actual.BacInstance = GetBACInstanceFromMDUnit(actualMdObject.LineIndex, actualMdObject.UnitIndex, actualMdObject.SignalSpecIndex);
                mInternal.BacObjects[i] = actual;
                // The grid row is found by ConfigID, which matches the object's index.
                UpdateThisSignalGridView(new CellModificationModel()
                {
                    ColIndex = mInternal.COL_BACID,
                    NewValue = actual.BacInstance.ToString(),
                    ObjIndex = -1,
                    RowIndex = actual.ConfigID
                }, new EventArgs());
            }
        }

        /// <summary>
        /// Passes the form's stop request on to the grid with an empty sender.
        /// </summary>
        private void StopUpdate(object sender, EventArgs e)
        {
            this.StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Connects to AddRemoveUnit (Only for Toggle Checkbox from Unit Col)
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // Args carries, in order, the line index, the unit index, a grid-refresh flag and a
            // save flag. The sender is wrapped in a new MdUnit before it is stored in the line's
            // unit list.
            var args = (MyEventArgs)e;
            MdUnit newUnit = new MdUnit((MdUnit)sender);
            int lineIdx = (int)args.Args[0];
            int unitIndex = (int)args.Args[1];
            bool updateGrid = (bool)args.Args[2];
            bool updateNeedSave = (bool)args.Args[3];

            // Read before the unit is replaced, because the change from disabled to enabled is
            // what makes the signals below get created.
            bool previousUnitEnabled = mExternal.LinesList[lineIdx].UnitsList[unitIndex].Enabled;
            bool newUnitEnabled = newUnit.Enabled;

            // An unchanged unit still refreshes the grid, but only when both the grid and save
            // flags are set.
            if (JalvirixMD.MDUnitsEqual(newUnit, mExternal.LinesList[lineIdx].UnitsList[unitIndex]))
            {
                if (updateGrid & updateNeedSave)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }

            mExternal.LinesList[lineIdx].UnitsList[unitIndex] = newUnit;
            //Delete Unit
            if (!(mExternal.LinesList[lineIdx].Enabled && mExternal.LinesList[lineIdx].UnitsList[unitIndex].Enabled))
            {
                // Runs when either the line or the unit is disabled. When the unit has no signals,
                // the delete loop does nothing.
                DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIndex]);
            }
            //Create Unit signals
            else if (newUnitEnabled && !previousUnitEnabled)
            {
                // Only a change from disabled to enabled creates a block. An enabled unit that
                // stays enabled but has other changes keeps its current signals here; ModifyUnit
                // rebuilds them instead.
                CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIndex]);
            }

            // When the unit did change, the save event follows updateGrid rather than the save
            // flag in Args[3].
            if (updateGrid)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Args carries the line index, the unit index and a grid-refresh flag. Unlike
        /// AddRemoveUnit, the sender object is stored as given, and the save event is raised
        /// whether or not the grid is refreshed.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            var args = (MyEventArgs)e;
            MdUnit unit = (MdUnit)sender;
            int lineIdx = (int)args.Args[0];
            int unitIndex = (int)args.Args[1];
            bool updateGrid = (bool)args.Args[2];

            if (JalvirixMD.MDUnitsEqual(unit, mExternal.LinesList[lineIdx].UnitsList[unitIndex]))
            {
                return;
            }//nothing changed

            mExternal.LinesList[lineIdx].UnitsList[unitIndex] = unit;

            // A disabled unit's new settings are stored, but its signals are left as they are.
            if (!unit.Enabled)
            {
                return;
            }

            // Recreating the signals applies changes such as the unit address to the generated
            // names and instances.
            DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIndex]);
            CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIndex]);

            if (updateGrid)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Rebuilds every signal: the globals first, then each line from the list passed as sender,
        /// which must be a List&lt;MdLine&gt;. UpdateTemperatureMode and RecreateSignals pass
        /// mExternal.LinesList itself.
        /// </summary>
        private void InitializeSignals(object sender, EventArgs e)
        {
            InitializeGlobalSignals();
            InitializeMDLines(sender, e);
        }

        /// <summary>
        /// Initilize global signals (if remaining)
        /// </summary>
        private void InitializeGlobalSignals()
        {
            // Deleting before creating means repeated calls still leave a single block of seven
            // globals. Both events are raised here, before any line is rebuilt.
            DeleteGlobalSignals();
            CreateGlobalSignals();

            UpdateNeedSave("", new EventArgs());
            UpdateSignalsGridView("", new EventArgs());
        }

        public void CreateGlobalSignals()
        {
            // Global signals have line and unit -1. Later objects are shifted up by seven
            // ConfigIDs before the new ones are added at idToInsert.
            int idToInsert = mExternal.GetIdToInsert(-1, -1);
            int signalsCount = GetSignalsToAddBroadcast();

            // Example: with 34 unit objects at ConfigIDs 0..33 and GetIdToInsert returning 0,
            // those objects move to 7..40 and the globals take 0..6.
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsCount);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsCount);

            // The insert position is passed so that both sides create their objects with ConfigIDs
            // starting at idToInsert instead of appending them at the end.
            CreateGlobalSignalsWithParams(idToInsert);

            // Both lists are re-sorted by ConfigID so the new objects sit at their index and the
            // pairs line up.
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MdObjects = mExternal.MdObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void DeleteGlobalSignals()
        {
            // Deletes from the highest ConfigID down. DeleteObject removes by index and renumbers,
            // so going up would shift the indexes still to be removed.
            foreach (MdObject mdObj in mExternal.MdObjects.Where(x => x.LineIndex == -1 && x.UnitIndex == -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                // The ConfigID is used as the list index for DeleteObject, which holds only while
                // every ConfigID equals its position.
                DeleteObject(mdObj.ConfigID);
            }
        }

        private void InitializeMDLines(object sender, EventArgs e)
        {
            List<MdLine> backup = (List<MdLine>)sender;

            // Copies the line list and each unit list, so changes here do not alter the caller's
            // lists.
            mExternal.LinesList = backup.ToList();

            for (int i = 0; i < backup.Count; i++)
            {
                MdLine actual = backup[i];
                actual.UnitsList = backup[i].UnitsList.ToList();
                mExternal.LinesList[i] = actual;
                // Each line is rebuilt with its own index in MyEventArgs, so InitializeMDLine
                // raises a grid refresh and a save event once per line.
                InitializeMDLine(mExternal.LinesList[i], new MyEventArgs(i));
            }
      }

        /// <summary>
        /// Replaces the stored line with a copy built from the sender, then deletes every object on
        /// that line, both unit and line-level. If the line is enabled, a block is then created for
        /// each enabled unit. Example: an enabled line with units 0 and 2 enabled and unit 1
        /// disabled ends with 34 objects; a disabled line ends with none.
        /// </summary>
        private void InitializeMDLine(object sender, EventArgs e)
        {
            MdLine newLine = new MdLine((MdLine)sender);

            mExternal.LinesList[newLine.Index] = newLine;

            // Deleting in descending ConfigID order keeps the remaining indexes valid. This relies
            // on each ConfigID being the list index.
            foreach (MdObject mdObj in mExternal.MdObjects.Where(x => x.LineIndex == newLine.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(mdObj.ConfigID);
            }
            if (mExternal.LinesList[newLine.Index].Enabled)
            {
                foreach (MdUnit actualUnit in mExternal.LinesList[newLine.Index].UnitsList)
                {
                    if (actualUnit.Enabled)
                    {
                        CreateUnitSignals(newLine.Index, actualUnit);
                    }
                }
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        private int GetSignalsToAddBroadcast()
        {
            // Must equal the number of objects CreateGlobalSignalsWithParams adds on each side.
            return 7;
        }

        /// <summary>
        /// Returns the first ConfigID after every object on a lower line, or 0 when there are none.
        /// Global objects have line -1, so they count as lower than any line. Example: if the
        /// highest such ConfigID is 40, the result is 41.
        /// </summary>
        private int CalculteIdToInsertBroadcast(int lineIdx)
        {
            //Calcule id to insert the new signals
            List<MdObject> addedBefore = mExternal.MdObjects.Where(x => x.LineIndex < lineIdx).ToList();
            if (addedBefore.Count == 0)
            {
                return 0;
            }
            else
            {
                return addedBefore.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
            }
        }

        /// <summary>
        /// Always places general signals at the start of the list.
        /// </summary>
        private int CalculteIdToInsertGeneral()
        {
            return 0;
        }

        /// <summary>
        /// Removes the line-level objects of one line (unit index -1), highest ConfigID first so
        /// that the remaining indexes stay valid.
        /// </summary>
        private void DeleteBroadcastSignals(int lineIdx)
        {
            foreach (MdObject mdObj in mExternal.MdObjects.Where(x => x.LineIndex == lineIdx && x.UnitIndex == -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(mdObj.ConfigID);
            }
        }

        /// <summary>
        /// Args carries the line and unit index. The unit's settings are stored and the save flag
        /// is raised, but no signal is created, deleted or renamed, even when the unit's address
        /// changes.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            var args = (MyEventArgs)e;
            MdUnit unit = (MdUnit)sender;
            int lineIdx = (int)args.Args[0];
            int unitIndex = (int)args.Args[1];

            if (JalvirixMD.MDUnitsEqual(unit, mExternal.LinesList[lineIdx].UnitsList[unitIndex])) { return; }
            mExternal.LinesList[lineIdx].UnitsList[unitIndex] = unit;
            UpdateNeedSave("", e);
        }

        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            mExternal.TemperatureMode = (MdTemperatureMode)sender;
            // The objects are copied before regeneration, so user settings can be restored onto
            // the new signals.
            List<BACNetSrvObject> _userBACObjects = mInternal.BacObjects.ToList();
            List<MdObject> _userPAObjects = mExternal.MdObjects.ToList();
            // Rebuilding applies the new mode to every signal: the setpoint and room temperature
            // objects get the 62 or 64 units code, and the allowed-values texts are recomputed.
            InitializeSignals(mExternal.LinesList, new EventArgs());
            //Restore user conf
            RestoreUserConfig(_userBACObjects, _userPAObjects);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Stores a copy of the line at its own index without touching its signals; enabling or
        /// disabling a line takes effect through InitializeMDLine.
        /// </summary>
        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            MdLine newLineInfo = new MdLine((MdLine)sender);
            mExternal.LinesList[newLineInfo.Index] = newLineInfo;
            UpdateNeedSave("", e);
        }
        #endregion

        #region Methods to manage protocol Signals

        private void DeleteUnitSignals(int lineIdx, MdUnit unit)
        {
            // Descending order for the same reason as in DeleteGlobalSignals.
            foreach (MdObject mdObj in mExternal.MdObjects.Where(x => x.LineIndex == lineIdx && x.UnitIndex == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(mdObj.ConfigID);
            }
        }

        /// <summary>
        /// Creates all the Signals (both interal and external protocol) for a given unit, where lineIdx is the related line index of the unit.
        /// </summary>
        public void CreateUnitSignals(int lineIdx, MdUnit unit)
        {
            // GetIdToInsert takes the unit index first and the line index second;
            // CreateGlobalSignals passes -1 for both.
            int idToInsert = mExternal.GetIdToInsert(unit.Index, lineIdx);
            // Must equal the 17 objects CreateSignalsWithParams adds on each side.
            int signalsCount = GetSignalsToAdd();

            // Shifts every object at or after idToInsert by the block size, leaving room for the
            // new ConfigIDs.
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsCount);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsCount);

            CreateSignalsWithParams(lineIdx, unit, idToInsert);

            // Re-sorting by ConfigID puts the new block at its positions and keeps BacObjects[i]
            // paired with MdObjects[i].
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MdObjects = mExternal.MdObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the seven global objects on both sides. With position -1 they are appended at
        /// the current end; otherwise they start at position. Each object takes the next ConfigID,
        /// and the last call uses idx without incrementing, so the block spans exactly seven IDs.
        /// Example: position 0 gives ConfigIDs 0..6 on both sides.
        /// </summary>
        private void CreateGlobalSignalsWithParams(int position)
        {
            int idx;
            if (position == -1)
            {
                idx = mInternal.BacObjects.Count;
            }
            else
            {
                idx = position;
            }

            // The setpoint units code depends on the temperature mode: 62 for Celsius, 64 for
            // Fahrenheit.
            int maxValue = 62;
            if (mExternal.TemperatureMode == MdTemperatureMode.FAHRENHEIT) { maxValue = 64; }

            // The idx values must match the MD objects created below, so BACnet and MD objects
            // pair by ConfigID.
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_ONOFF,           idx++, BacnetType.BO, true, -1,   0, true, true);
            // The trailing conversion IDs 0, 1 and 2 on mode, fan speed and vane position match
            // the three LUT_REMAP operations created in InitializeConversions. Global objects are
            // created as virtual and general, which sets their grid colour and locks their
            // conversion button.
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_MODE,            idx++, BacnetType.MO, true, -1,   0, true, true, 0);
            // The state index argument picks the state text set from InitializeStateTexts.
            // Multistate 0 and 1 are the mode and fan texts, and binary 0, 1, 3 and 4 are on/off,
            // swing, lock and force. Analog objects pass -1 and a units code instead.
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_FANSPEED,        idx++, BacnetType.MO, true, -1,   1, true, true, 1);
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_VANEPOS,         idx++, BacnetType.BO, true, -1,   1, true, true, 2);
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_SETPOINT,        idx++, BacnetType.AO, true, maxValue,-1, true, true);
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_OPMODE_FORCE,    idx++, BacnetType.BO, true, -1,   4, true, true);
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_RC_LOCK,         idx,   BacnetType.BO, true, -1,   3, true, true);

            // idx is reset so the MD objects get the same ConfigIDs as the BACnet ones just
            // created.
            if (position == -1)
            {
                idx = mInternal.BacObjects.Count;
            }
            else
            {
                idx = position;
            }
            // Each call passes idx twice. C# evaluates arguments left to right, so the first gets
            // the current value and idx++ gives the same value before incrementing, and both
            // arguments of one object get the same number.
            mExternal.CreateMDObject(idx, idx++, -1, -1, true, true, false, 0, SIG_BAC_MD_GLOBAL_ONOFF, -1, false);
            mExternal.CreateMDObject(idx, idx++, -1, -1, true, true, false, 1, SIG_BAC_MD_GLOBAL_MODE, -1, false);
            mExternal.CreateMDObject(idx, idx++, -1, -1, true, true, false, 2, SIG_BAC_MD_GLOBAL_FANSPEED, -1, false);
            // The MD side numbers setpoint and vane differently from the BACnet order: fourth
            // BACnet is vane, fourth MD is setpoint. Keep both lists in step.
            mExternal.CreateMDObject(idx, idx++, -1, -1, true, true, false, 4, SIG_BAC_MD_GLOBAL_VANEPOS, -1, false);
            mExternal.CreateMDObject(idx, idx++, -1, -1, true, true, false, 3, SIG_BAC_MD_GLOBAL_SETPOINT, -1, false);
            mExternal.CreateMDObject(idx, idx++, -1, -1, true, true, false, 5, SIG_BAC_MD_GLOBAL_OPMODE_FORCE, -1, false);
            mExternal.CreateMDObject(idx, idx, -1, -1, true, true, false, 6, SIG_BAC_MD_GLOBAL_RC_LOCK, -1, false);
        }


        /// <summary>
        /// Creates the 17 objects of one unit on both sides. They start at configID, or with -1 the
        /// BACnet block starts at BacObjects.Count and the MD block at MdObjects.Count.
        /// </summary>
        private void CreateSignalsWithParams(int lineIdx, MdUnit unit, int configID = -1)
        {
            int idx;
            if (configID == -1)
            {
                idx = mInternal.BacObjects.Count;
            }
            else
            {
                idx = configID;
            }

            int unitIdx = unit.Index;
            int maxValue = 62;
            MdType actualType = JalvirixMD.GetTypeByUnitType(unit.Type);
            if (mExternal.TemperatureMode == MdTemperatureMode.FAHRENHEIT) { maxValue = 64; }
            // Unit objects are neither virtual nor general. Each _S object is an input type and
            // each _C object an output type, and both objects of a pair have the same state index:
            // for example 0 for both on/off objects and 3 for both lock objects.
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_ONOFF_S,              idx++, BacnetType.BI, true, -1,  0, false, false);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_ONOFF_C,              idx++, BacnetType.BO, true, -1,  0, false, false);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_MODE_S,               idx++, BacnetType.MI, true, -1,  0, false, false);
            // Only the command objects for mode, fan speed and vane position carry a conversion ID
            // (0, 1 and 2), which points at the LUT_REMAP operations from InitializeConversions.
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_MODE_C,               idx++, BacnetType.MO, true, -1,  0, false, false, 0);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_SETPOINT_S,           idx++, BacnetType.AI, true, maxValue,-1, false, false);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_SETPOINT_C,           idx++, BacnetType.AO, true, maxValue,-1, false, false);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_FANSPEED_S,           idx++, BacnetType.MI, true, -1,  1, false, false);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_FANSPEED_C,           idx++, BacnetType.MO, true, -1,  1, false, false, 1);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_VANEPOS_S,            idx++, BacnetType.BI, true, -1,  1, false, false);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_VANEPOS_C,            idx++, BacnetType.BO, true, -1,  1, false, false, 2);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_ROOMTEMP_S,           idx++, BacnetType.AI, true, maxValue,-1, false, false);
            // 95 is the units code given to the error-code object.
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_UNIT_ERRORCODE_S,     idx++, BacnetType.AI, true,  95,-1, false, false);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_COMMERROR_S,          idx++, BacnetType.BI, true, -1,  2, false, false);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_RC_LOCK_S,            idx++, BacnetType.BI, true, -1,  3, false, false);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_RC_LOCK_C,            idx++, BacnetType.BO, true, -1,  3, false, false);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_OPMODE_FORCE_S,       idx++, BacnetType.BI, true, -1,  4, false, false);
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_OPMODE_FORCE_C,       idx,   BacnetType.BO, true, -1,  4, false, false);

            // Resets idx to the first ConfigID of the block so each MD object pairs with the
            // BACnet object of the same signal.
            if (configID == -1)
            {
                idx = mExternal.MdObjects.Count;
            }
            else
            {
                idx = configID;
            }
            // The MD objects follow the same 17-step order as the BACnet block above, which is
            // what pairs them by ConfigID. The third boolean is true on _S objects and false on _C
            // objects, and each _S/_C pair has the same number in the eighth argument. The mode,
            // fan and vane status objects carry 0, 1 and 2 with a true final flag.
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, true, 0, SIG_BAC_MD_ONOFF_S, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, false, 0, SIG_BAC_MD_ONOFF_C, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, true, 1, SIG_BAC_MD_MODE_S, 0, true);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, false, 1, SIG_BAC_MD_MODE_C, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, true, 2, SIG_BAC_MD_SETPOINT_S, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, false, 2, SIG_BAC_MD_SETPOINT_C, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, true, 3, SIG_BAC_MD_FANSPEED_S, 1, true);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, false, 3, SIG_BAC_MD_FANSPEED_C, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, true, 4, SIG_BAC_MD_VANEPOS_S, 2, true);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, false, 4, SIG_BAC_MD_VANEPOS_C, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, true, 5, SIG_BAC_MD_ROOMTEMP_S, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, true, 20, SIG_BAC_MD_UNIT_ERRORCODE_S, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, true, 25, SIG_BAC_MD_COMMERROR_S, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, true, 19, SIG_BAC_MD_RC_LOCK_S, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, false, 19, SIG_BAC_MD_RC_LOCK_C, -1, false);
            mExternal.CreateMDObject(idx, idx++, lineIdx, unitIdx, false, true, true, 18, SIG_BAC_MD_OPMODE_FORCE_S, -1, false);
            mExternal.CreateMDObject(idx, idx, lineIdx, unitIdx, false, true, false, 18, SIG_BAC_MD_OPMODE_FORCE_C, -1, false);
        }


        /// <summary>
        /// Creates one BACnet object whose name, instance and allowed-values text all come from the
        /// same line, unit and signal index; the text also uses the current temperature mode.
        /// </summary>
        private void CreateMDBacNetObject(int lineIdx, int unitIdx, int idxSignal, int cfgID, BacnetType type, bool active, int units, int stateIndex, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // ConfigID and index get the same value, keeping the rule ConfigID == list position.
            mInternal.CreateBacNetObject(GetBACNameFromIndex(lineIdx, unitIdx, idxSignal), type, active, units, stateIndex, -1, -1, cfgID, cfgID, isVirtual, true, GetBACInstanceFromMDUnit(lineIdx, unitIdx,idxSignal), -1, isGeneral, GetAllowedValues(unitIdx, idxSignal, mExternal.TemperatureMode), conversionID, conversionInverted);
        }

        private int GetBACInstanceFromMDUnit(int lineIdx, int IUIdx, int signalSpecIndex = 0)
        {
            int bacInstance;
            // Global (all-unit) signals skip the unit and line terms, so their instance is only
            // the offset. Distinct BACnet types allow the repeated 0 and 1 values here.
            if (IUIdx == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_MD_GLOBAL_ONOFF: bacInstance = 0; break;
                    case SIG_BAC_MD_GLOBAL_MODE: bacInstance = 0; break;
                    case SIG_BAC_MD_GLOBAL_FANSPEED: bacInstance = 1; break;
                    case SIG_BAC_MD_GLOBAL_VANEPOS: bacInstance = 1; break;
                    case SIG_BAC_MD_GLOBAL_SETPOINT: bacInstance = 0; break;
                    case SIG_BAC_MD_GLOBAL_OPMODE_FORCE: bacInstance = 2; break;
                    case SIG_BAC_MD_GLOBAL_RC_LOCK: bacInstance = 3; break;
                    // An unknown signal index yields -1 for globals. For units, -1 is still added
                    // to the base, so the result is one below the unit's block.
                    default: bacInstance = -1; break;
                }
                return bacInstance;
            }

            // The offset is per object type. Within one unit each BI, BO, MI, MO, AI and AO gets a
            // distinct small offset. Keep them distinct when adding a signal of an existing type.
            switch (signalSpecIndex)
            {
                case SIG_BAC_MD_ONOFF_S: bacInstance = 0; break;
                case SIG_BAC_MD_ONOFF_C: bacInstance = 0; break;
                case SIG_BAC_MD_MODE_S: bacInstance = 0; break;
                case SIG_BAC_MD_MODE_C: bacInstance = 0; break;
                case SIG_BAC_MD_SETPOINT_S: bacInstance = 0; break;
                case SIG_BAC_MD_SETPOINT_C: bacInstance = 0; break;
                case SIG_BAC_MD_FANSPEED_S: bacInstance = 1; break;
                case SIG_BAC_MD_FANSPEED_C: bacInstance = 1; break;
                case SIG_BAC_MD_VANEPOS_S: bacInstance = 1; break;
                case SIG_BAC_MD_VANEPOS_C: bacInstance = 1; break;
                case SIG_BAC_MD_ROOMTEMP_S: bacInstance = 1; break;
                case SIG_BAC_MD_UNIT_ERRORCODE_S: bacInstance = 2; break;
                case SIG_BAC_MD_COMMERROR_S: bacInstance = 2; break;
                case SIG_BAC_MD_RC_LOCK_S: bacInstance = 3; break;
                case SIG_BAC_MD_RC_LOCK_C: bacInstance = 2; break;
                case SIG_BAC_MD_OPMODE_FORCE_S: bacInstance = 4; break;
                case SIG_BAC_MD_OPMODE_FORCE_C: bacInstance = 3; break;
                default: bacInstance = -1; break;
            }
            // Per-unit instance = (unit index + 1) * 100 + line * 20000 + signal offset. Example:
            // line 1, unit index 4, FanSpeed_S (offset 1) gives 500 + 20000 + 1 = 20501. Offsets
            // repeat across BACnet types (OnOff_S and Mode_S both use 0), so an instance is unique
            // only together with its object type.
            return ((IUIdx + 1) * 100 + lineIdx * 20000 + bacInstance);
        }

        /// <summary>
        /// Gives the default BACnet name of a signal. Global names are fixed texts and ignore
        /// lineIdx. An unknown signal index gives an empty string on either path.
        /// </summary>
        private string GetBACNameFromIndex(int lineIdx, int IUIdx, int signalSpecIndex)
        {
            if (IUIdx == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_MD_GLOBAL_ONOFF: return "On/Off (all units)";
                    case SIG_BAC_MD_GLOBAL_MODE: return "Mode (all units)";
                    case SIG_BAC_MD_GLOBAL_FANSPEED: return "FanSpeed (all units)";
                    case SIG_BAC_MD_GLOBAL_VANEPOS: return "Vane Position (all units)";
                    case SIG_BAC_MD_GLOBAL_SETPOINT: return "Temperature Setpoint (all units)";
                    case SIG_BAC_MD_GLOBAL_OPMODE_FORCE: return "Operating mode force (all Units)";
                    case SIG_BAC_MD_GLOBAL_RC_LOCK: return "Remote control lock (all units)";
                    default: return "";
                }
            }

            if (IUIdx != -1)
            {
                // This needs LinesList[lineIdx].UnitsList[IUIdx] to exist, so unit signals can
                // only be named after the line and unit are in LinesList.
                MdUnit actual = mExternal.LinesList[lineIdx].UnitsList[IUIdx];

                // Names use the unit's bus address plus one, padded to two digits. Address 0
                // becomes "U01_" and address 9 becomes "U10_". The name does not use the unit's
                // list index.
                string unit = "U" + (actual.IUAddress + 1).ToString("00") + "_";
                // Example: IUAddress 4 with SIG_BAC_MD_FANSPEED_S gives "U05_FanSpeed_S". The line
                // index is not part of the name.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_MD_ONOFF_S: return unit + "On/Off_S";
                    case SIG_BAC_MD_ONOFF_C: return unit + "On/Off_C";
                    case SIG_BAC_MD_MODE_S: return unit + "Mode_S";
                    case SIG_BAC_MD_MODE_C: return unit + "Mode_C";
                    case SIG_BAC_MD_SETPOINT_S: return unit + "Setpoint_S";
                    case SIG_BAC_MD_SETPOINT_C: return unit + "Setpoint_C";
                    case SIG_BAC_MD_FANSPEED_S: return unit + "FanSpeed_S";
                    case SIG_BAC_MD_FANSPEED_C: return unit + "FanSpeed_C";
                    case SIG_BAC_MD_VANEPOS_S: return unit + "Vane Position_S";
                    case SIG_BAC_MD_VANEPOS_C: return unit + "Vane Position_C";
                    case SIG_BAC_MD_ROOMTEMP_S: return unit + "Room Temperature";
                    case SIG_BAC_MD_UNIT_ERRORCODE_S: return unit + "Unit Error Code";
                    case SIG_BAC_MD_COMMERROR_S: return unit + "Communication Error IU";
                    case SIG_BAC_MD_RC_LOCK_S: return unit + "Remote control lock_S";
                    case SIG_BAC_MD_RC_LOCK_C: return unit + "Remote control lock_C";
                    case SIG_BAC_MD_OPMODE_FORCE_S: return unit + "Operating mode force_S";
                    case SIG_BAC_MD_OPMODE_FORCE_C: return unit + "Operating mode force_C";
                    default: return "";
                }
            }
            return "";
        }

        /// <summary>
        /// Block size for one unit, matching the 17 per-unit signal constants and the 17 creation
        /// calls on each side in CreateSignalsWithParams.
        /// </summary>
        private int GetSignalsToAdd()
        {
            return 17;
        }

        /// <summary>
        /// Returns the first ConfigID after the objects on the same line with a lower unit index,
        /// or 0 when there are none; earlier lines and global objects are not considered.
        /// Line-level objects (unit -1) count as lower than any unit. Example: if unit 3's block is
        /// the last lower one and ends at ConfigID 67, a new unit 5 starts at 68.
        /// </summary>
        private int CalculteIdToInsert(int lineIdx, int selectedUnit)
        {
            //Calcule id to insert the new signals
            List<MdObject> addedBefore = mExternal.MdObjects.Where(x => x.LineIndex == lineIdx && x.UnitIndex < selectedUnit).ToList();
            if (addedBefore.Count == 0)
            {
                return 0;
            }
            else
            {
                return addedBefore.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
            }
        }
        #endregion

        #region Columns Management
        /// <summary>
        /// Collects the visible column indexes of both sides into one list. The MD side receives
        /// mInternal.ColumnsCount as its start, so its indexes match the combined grid row.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> result = new List<int>();
            int startIndex = 0;
            mInternal.GetVisibleColumns(result, startIndex);
            startIndex = startIndex + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(result, startIndex);
            return result;
        }

        /// <summary>
        /// Headers are added under the same ConversionsEnabled test as the conversion cells in
        /// PopulateSignalsGridView, keeping the header and cell counts equal; because
        /// ConversionsEnabled returns false, the list stays empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> result = new List<DataGridViewColumn>();
            
            if (ConversionsEnabled()) {
                result.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return result;
        }

        /// <summary>
        /// The column index decides which side answers. Columns past both blocks, such as
        /// conversion columns, allow multiple changes.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex) {
            bool allowMultiChange = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowMultiChange = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allowMultiChange = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowMultiChange;
        }

        /// <summary>
        /// objectId is used as an index into MdObjects, so the same position rule as in the grid
        /// applies.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.MdObjects[objectId]))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Validate Signal values
        /// <summary>
        /// Only the BACnet side checks typed values here; MD cells are checked through ValidateCell
        /// and CheckExternalRow.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {

            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex)) { return false; }

            return true;
        }

        /// <summary>
        /// Fixed rows, no import and no conversions. Because ConversionsEnabled returns false, the
        /// conversion cells and headers stay out of the signals grid.
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool ImportAvailable()
        {
            return false;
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
        /// Passes a new IP and DHCP state to the BACnet side's BBMD settings and always reports the
        /// change as handled.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// Gives the same allowed-values text that was passed when the BACnet object was created,
        /// recomputed for the current temperature mode.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex) {
            MdObject currentMd = mExternal.MdObjects[objIndex];
            return GetAllowedValues(currentMd.UnitIndex, currentMd.SignalSpecIndex, mExternal.TemperatureMode);
        }

        /// <summary>
        /// The unit type is looked up only for unit signals; global objects, with line and unit -1,
        /// use V4_UNKNOWNIU. The MD text is keyed on SignalIndex, not on SignalSpecIndex as the
        /// BACnet text is.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex) {
            MdObject currentMd = mExternal.MdObjects[objIndex];
            MdUnitType unitType = MdUnitType.V4_UNKNOWNIU;
            if (currentMd.LineIndex != -1 && currentMd.UnitIndex != -1)
            {
                unitType = mExternal.LinesList[currentMd.LineIndex].UnitsList[currentMd.UnitIndex].Type;
            }
            MdType actualType = JalvirixMD.GetTypeByUnitType(unitType);
            return JalvirixMD.GetSignalAllowedValues(currentMd.SignalIndex, currentMd.UnitIndex, mExternal.TemperatureMode, actualType);
        }

        /// <summary>
        /// The setpoint and room temperature cases return text only for Celsius and Fahrenheit. Any
        /// other mode falls through to an empty string.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int signalSpecIndex, MdTemperatureMode tempMode) {
            if (iuIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_MD_GLOBAL_ONOFF:
                        return "0-Off, 1-On";
                    case SIG_BAC_MD_GLOBAL_MODE:
                        return "1-Heat, 2-Cool, 3-Fan, 4-Dry, 5-Auto";
                    case SIG_BAC_MD_GLOBAL_FANSPEED:
                        return "1-Auto, 2-Low, 3-Med, 4-High";
                    case SIG_BAC_MD_GLOBAL_VANEPOS:
                        return "0-Swing Off, 1-Swing On";
                    case SIG_BAC_MD_GLOBAL_OPMODE_FORCE:
                        return "0-No force, 1-Force";
                    case SIG_BAC_MD_GLOBAL_RC_LOCK:
                        return "0-Unlock, 1-Lock";
                    case SIG_BAC_MD_GLOBAL_SETPOINT:
                        switch (tempMode)
                        {
                            case MdTemperatureMode.CELSIUS:
                                return "17..30 ºC";
                            case MdTemperatureMode.FAHRENHEIT:
                                return "62..86 ºF";
                            default:
                                break;
                        }
                        // For a global setpoint in any other mode, this break leaves the switch.
                        // The unit branch below is skipped because iuIndex is -1, so the method
                        // returns an empty string.
                        break;
                    default:
                        return "";
                }
            }
            if (iuIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_MD_ONOFF_S:
                        return "0-Off, 1-On";
                    case SIG_BAC_MD_ONOFF_C:
                        return "0-Off, 1-On";
                    case SIG_BAC_MD_MODE_S:
                        return "1-Heat, 2-Cool, 3-Fan, 4-Dry, 5-Auto";
                    case SIG_BAC_MD_MODE_C:
                        return "1-Heat, 2-Cool, 3-Fan, 4-Dry, 5-Auto";
                    case SIG_BAC_MD_SETPOINT_S:
                    case SIG_BAC_MD_SETPOINT_C:
                        switch (tempMode)
                        {
                            case MdTemperatureMode.CELSIUS:
                                return "17..30 ºC";
                            case MdTemperatureMode.FAHRENHEIT:
                                return "62..86 ºF";
                            default:
                                break;
                        }
                        break;
                    case SIG_BAC_MD_FANSPEED_S:
                        return "1-Auto, 2-Low, 3-Med, 4-High";
                    case SIG_BAC_MD_FANSPEED_C:
                        return "1-Auto, 2-Low, 3-Med, 4-High";
                    case SIG_BAC_MD_VANEPOS_S:
                        return "0-Swing Off, 1-Swing On";
                    case SIG_BAC_MD_VANEPOS_C:
                        return "0-Swing Off, 1-Swing On";
                    case SIG_BAC_MD_ROOMTEMP_S:
                        switch (tempMode)
                        {
                            case MdTemperatureMode.CELSIUS:
                                return "-35..92,5 ºC";
                            case MdTemperatureMode.FAHRENHEIT:
                                return "-31..198,5 ºF";
                            default:
                                break;
                        }
                        break;
                    case SIG_BAC_MD_UNIT_ERRORCODE_S:
                        return "0-No Error, X-Error(0..255)";
                    case SIG_BAC_MD_COMMERROR_S:
                        return "0-No Error, 1-Error";
                    case SIG_BAC_MD_RC_LOCK_S:
                        return "0-Unlock, 1-Lock";
                    case SIG_BAC_MD_RC_LOCK_C:
                        return "0-Unlock, 1-Lock";
                    case SIG_BAC_MD_OPMODE_FORCE_S:
                        return "0-Not force, 1-Force";
                    case SIG_BAC_MD_OPMODE_FORCE_C:
                        return "0-Not force, 1-Force";
                    default:
                        return "";
                }
            }
            return "";
        }
        #endregion

        #region ReCreate signals
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version dVersion = new Version(connectedDevice.AppVersion);
                Version tVersion = new Version("1.0.1.0");

                if (dVersion < tVersion)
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

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") ||
                projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Resets the conversion and state text catalogues first, so the IDs used by the
        /// regenerated objects exist. It then takes snapshots of both lists before
        /// InitializeSignals deletes them, and copies the user settings onto the new objects.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            InitializeStateTexts();

            List<BACNetSrvObject> _userBACObjects = mInternal.BacObjects.ToList();
            List<MdObject> _userPAObjects = mExternal.MdObjects.ToList();
            InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(_userBACObjects, _userPAObjects);
        }

        /// <summary>
        /// Matches each old pair to its regenerated MD object by line, unit, signal spec index and
        /// signal index, then uses that same position in BacObjects, which relies on the two lists
        /// being aligned. Only Active, Name, RelinquishDefault, Cov and NcConfig are carried over;
        /// type, instance and states come from regeneration. Old signals with no match get nothing
        /// restored.
        /// </summary>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<MdObject> _userPAObjects)
        {
            //Iterates all user signals
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                //Obtains the new objectId of the copied signal
                int actualInternalId = mExternal.MdObjects.FindIndex(x => (x.LineIndex == _userPAObjects[i].LineIndex && x.UnitIndex == _userPAObjects[i].UnitIndex && x.SignalSpecIndex == _userPAObjects[i].SignalSpecIndex && x.SignalIndex == _userPAObjects[i].SignalIndex));

                if (actualInternalId != -1)
                {
                    BACNetSrvObject signalInternal = mInternal.BacObjects[actualInternalId];
                    signalInternal.Active = _userBACObjects[i].Active;
                    signalInternal.Name = _userBACObjects[i].Name;
                    signalInternal.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
                    signalInternal.Cov = _userBACObjects[i].Cov;
                    signalInternal.NcConfig = _userBACObjects[i].NcConfig;
                    mInternal.BacObjects[actualInternalId] = signalInternal;
                }
            }
        }

        /// <summary>
        /// Rebuilds the shared conversion catalogues from scratch. The operation and filter lists
        /// are cleared, and the three remap tables are recreated with IDs 0 to 2, each with a count
        /// argument equal to its array length (5, 4 and 2).
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();
            // The operation IDs 0 to 2 point to remap tables 0 to 2 below. The third number is the
            // remap index.
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0f, 0f, 0f, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1f, 0f, 0f, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2f, 0f, 0f, 0f));
            mRemappings.Clear();
            // Remap 0 maps five mode states 0..4 to 1, 4, 3, 2, 0. Example: state 0 ("Auto" in the
            // mode texts) maps to 1.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0f, 0f, new float[] { 0f, 1f, 2f, 3f, 4f }, new float[] { 1f, 4f, 3f, 2f, 0f }));
            // Remap 1 maps fan states 0..3 to 0, 3, 4, 5.
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 4, 0f, 0f, new float[] { 0f, 1f, 2f, 3f },       new float[] { 0f, 3f, 4f, 5f }));
            // Remap 2 maps 0 to 0 and 1 to 10.
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 2, 0f, 0f, new float[] { 0f, 1f },              new float[] { 0f, 10f }));
        }

        /// <summary>
        /// Rebuilds the BACnet state texts. The IDs here are the state indexes passed when objects
        /// are created: multistate 0 for mode and 1 for fan speed, and binary 0 to 4 for on/off,
        /// swing, error, lock and force.
        /// </summary>
        private void InitializeStateTexts()
        {
            mInternal.MultiStateValues.Clear();
            mInternal.BinaryStateValues.Clear();

            //Conversion stateText
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(0, 5, new string[] { "Heat", "Cool", "Fan", "Dry", "Auto" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(1, 4, new string[] { "Auto", "Low", "Med", "High" }, ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(0, "Off", "On", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(1, "Swing Off", "Swing On", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(2, "No Error", "Error", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(3, "Unlock", "Lock", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(4, "No force", "Force", ""));
        }
        #endregion

        #region Check Import
        /// <summary>
        /// Decides where the export table draws a border. An objIndex equal to the object count
        /// marks the end and gets no border. Otherwise a border appears when the unit index differs
        /// from that of the object at lastIndex, which separates the global block (unit -1) from
        /// the first unit. An index out of range is logged and gives no border.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                //Last index
                if( objIndex == mExternal.MdObjects.Count) { return false; }
                //Different Unit
                if (mExternal.MdObjects[objIndex].UnitIndex != mExternal.MdObjects[lastIndex].UnitIndex)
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
        #endregion

        #region Check Table

        /// <summary>
        /// Row checks go to the side that owns the columns, and each side receives the whole row.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// The MD side gets its column index counted from the start of its own block. Example: with
        /// 12 BACnet columns, grid column 14 is checked as MD column 2. Columns after both blocks
        /// are always valid.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation validation;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validation);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validation);
            }
            return true;
        }
        #endregion

        #region Low Limitations
        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            // Two lines (dual channel) over BACnet/IP on a connected device triggers a low-limit
            // message.
            if (connectedDevice != null &&
                mExternal.MaxLines == 2 && //DUAL CHANNEL
                !mInternal.Media) //BACNET/IP
            {
                message = Resources.message_low_bacip_media;
                return true;
            }
            return false;
        }
        #endregion

        #region Exports

        /// <summary>
        /// Adds only the BACnet worksheet to the exported workbook.
        /// </summary>
        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            mInternal.GetExcelSheet(_workBookClosed);
        }
        #endregion

        #region Tests
        /// <summary>
        /// Test helper that gives mInternal a fixed password.
        /// </summary>
        public override void SetValidPasswordsTest()
        {
            mInternal.Password = "admin";
        }
        #endregion

        #region GatewayConfig
        /// <summary>
        /// Gateway page options: the image, information, licences and order codes are always
        /// offered, while the model selector is hidden for the ACA variant. GetImagePath returns
        /// null, so this class gives no image path.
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
                if (_isIxdalin)
                {
                    return false;
                }
                return true;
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
            get
            {
                return true;
            }
        }
        public override bool HasSupportedOrderCodes
        {
            get
            {
                return true;
            }
        }
        public override string GetImagePath
        {
            get
            {
                return null;
            }
        }
        public override string[] GetInformationGateway
        {
            get
            {
                return new string[] { "*Some extra features are only available for S700 products" };
            }
        }
        /// <summary>
        /// Licences come from mExternal for PlatformGw.KTS; isDualTemplate does not change the
        /// result.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        /// <summary>
        /// The order code depends only on the ACA flag; isDualTemplate does not change it.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            if(_isIxdalin)
            {
                return new string[] { "INBACACAxxxOvoo" };
            }
            else
            {
                return new string[] { "INBACMIDxxxOvoo" };
            }
        }

        /// <summary>
        /// Only the ACA variant gives a slug, "-aca", and returns true; otherwise slugInfo stays
        /// empty.
        /// </summary>
        public override bool NeedInfoAboutImageSlug(out string slugInfo)
        {
            slugInfo = "";
            if (_isIxdalin)
            {
                slugInfo = "-aca";
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
