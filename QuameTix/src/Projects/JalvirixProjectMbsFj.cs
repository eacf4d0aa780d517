/*
 * Joins an MBS register table to an FJ air-conditioning bus for one project type. Every signal is
 * a pair of objects, an MbsObject in mInternal and an FJObject in mExternal, and the two share the
 * same list index and ConfigID. Signals are never typed in. General signals come first, then each
 * enabled indoor or outdoor unit gets a fixed block, and each signal's register address is
 * computed from its unit's position unless CUSTOM mode holds a stored user address. Events from
 * the unit form delete and rebuild these blocks, grid callbacks split each row between the two
 * halves by column offset, and PreXBLActions turns the paired lists into sorted, cross-linked
 * export lists. UpdateSignalsMutex keeps grid population away from a half-built signal set.
 */
using QuameTix.Common;
using QuameTix.Enums;
using QuameTix.Protocols;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.JalvirixUtils;
using WeifenLuo.WinFormsUI.Docking;
using static QuameTix.Properties.Resources;
using static QuameTix.Protocols.MB.ModbusConst;

namespace QuameTix.Projects
{
    /// <summary>
    /// Holds the two protocol halves and keeps their object lists index-aligned. Most members
    /// either forward to one half, or walk both lists with one shared index i and treat
    /// MbsObjects[i] and FjObjects[i] as one signal. Any code that inserts, removes or sorts on one
    /// side has to do the same on the other, or later lookups pair the wrong objects.
    /// </summary>
    public class JalvirixProjectMbsFj : IntesisProject
    {
        /// <summary>
        /// General signal indexes 0..16. Each one is also the register address of its general
        /// signal (see GetAddressFromSignal) and the key into the name and allowed-value tables, so
        /// renumbering one moves an exposed register. The 17 entries match COUNT_GENERAL_SIGNALS.
        /// </summary>
        private const int SIG_MBS_FJ_ALL_GATEWAYES = 0;
        private const int SIG_MBS_FJ_ALL_S_ERROR = 1;
        private const int SIG_MBS_FJ_ALL_S_ERRORCODE = 2;
        private const int SIG_MBS_FJ_ALL_C_ON = 3;
        private const int SIG_MBS_FJ_ALL_C_OFF = 4;
        private const int SIG_MBS_FJ_ALL_C_MODE_AUTO = 5;
        private const int SIG_MBS_FJ_ALL_C_MODE_HEAT = 6;
        private const int SIG_MBS_FJ_ALL_C_MODE_DRY = 7;
        private const int SIG_MBS_FJ_ALL_C_MODE_FAN = 8;
        private const int SIG_MBS_FJ_ALL_C_MODE_COOL = 9;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_AUTO = 10;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_QUIET = 11;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_LOW = 12;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_MEDLOW = 13;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_MEDHIGH = 14;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_HIGH = 15;
        private const int SIG_MBS_FJ_ALL_C_SETPOINT = 16;

        /// <summary>
        /// Outdoor signal indexes 0..3. GetAddressFromSignal adds them to each outdoor unit's
        /// 25-wide register block, so an index above 24 would reach into the next unit's block.
        /// </summary>
        private const int SIG_MBS_FJ_OU_S_CAPACITYSAVE = 0;
        private const int SIG_MBS_FJ_OU_S_FORCEDOFF = 1;
        private const int SIG_MBS_FJ_OU_S_ERROR = 2;
        private const int SIG_MBS_FJ_OU_S_ERRORCODE = 3;

        /// <summary>
        /// Indoor signal indexes 0..25. FANSPEED and FANSPEED_MED are alternatives for one slot, so
        /// a unit gets 25 of these 26 signals. That is why GetAddressFromSignal maps every index
        /// after FANSPEED_MED to index - 1.
        /// </summary>
        private const int SIG_MBS_FJ_IU_ONOFF = 0;
        private const int SIG_MBS_FJ_IU_MODE = 1;
        private const int SIG_MBS_FJ_IU_FANSPEED = 2;
        private const int SIG_MBS_FJ_IU_FANSPEED_MED = 3;
        private const int SIG_MBS_FJ_IU_VANEPOS_UD = 4;
        private const int SIG_MBS_FJ_IU_VANEPOS_LR = 5;
        private const int SIG_MBS_FJ_IU_SETPOINT = 6;
        private const int SIG_MBS_FJ_IU_AMBTEMP = 7;
        private const int SIG_MBS_FJ_IU_TEMPLIMIT = 8;
        private const int SIG_MBS_FJ_IU_HEAT_SETP_UPLIM = 9;
        private const int SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM = 10;
        private const int SIG_MBS_FJ_IU_COOL_SETP_UPLIM = 11;
        private const int SIG_MBS_FJ_IU_COOL_SETP_LOWLIM = 12;
        private const int SIG_MBS_FJ_IU_AUTO_SETP_UPLIM = 13;
        private const int SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM = 14;
        private const int SIG_MBS_FJ_IU_UNITERROR = 15;
        private const int SIG_MBS_FJ_IU_ERRORCODE = 16;
        private const int SIG_MBS_FJ_IU_FILTERALARM = 17;
        private const int SIG_MBS_FJ_IU_ALARM_RST = 18;
        private const int SIG_MBS_FJ_IU_COMMERROR = 19;
        private const int SIG_MBS_FJ_IU_EMGCY = 20;
        private const int SIG_MBS_FJ_IU_RCALLOW_FULL = 21;
        private const int SIG_MBS_FJ_IU_RCALLOW_ONOFF = 22;
        private const int SIG_MBS_FJ_IU_RCALLOW_MODE = 23;
        private const int SIG_MBS_FJ_IU_RCALLOW_SETP = 24;
        private const int SIG_MBS_FJ_IU_THERMOOFF = 25;


        /// <summary>
        /// Block sizes passed to IncrementIdxConfig before a block is created. Each must equal the
        /// number of objects the matching Create...WithParams method adds to each list, or
        /// ConfigIDs in the two lists would collide or leave gaps.
        /// </summary>
        private const int COUNT_OU_SIGNALS = 4;
        private const int COUNT_IU_SIGNALS = 25;
        private const int COUNT_GENERAL_SIGNALS = 17;
        /// <summary>
        /// The MBS half and the FJ half. Their object lists are read with the same index throughout
        /// this class.
        /// </summary>
        public InternalMbs mInternal { get; set; }
        public ExternalFj mExternal { get; set; }

        /// <summary>
        /// Set only by InitializeExternalComms and passed on by LoadExternalConfigOptions. It stays
        /// null until the former has run.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// These events are raised directly without null checks, so handlers must be attached
        /// before any code path that raises them runs.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler UpdateColumnNameGridView;

        /// <summary>
        /// Both halves start with no objects. Signals appear only after InitializeUnitsConfig runs,
        /// through RecreateSignals or the unit events, or after the halves parse a saved project.
        /// </summary>
        public JalvirixProjectMbsFj(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The address store starts empty. It is filled only through StoreUserAddress.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalMbs(false, initializeForm, 30000, false);
            // The internal half's grid notifications are relayed to this project's own events by
            // UpdateSignals, UpdateThisSignal and AutoEnumRegistersHandler below.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal = new ExternalFj(initializeForm);
            OemCodes.Add(0);
        }

        /// <summary>
        /// Fixed capability answers for this project type. They do not depend on project state.
        /// </summary>
        public override bool HasS700ProjectAvailable { get => true; }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override AppId ApplicationID => AppId.FJ_AC_MBS;

        /// <summary>
        /// Load and save are split by side. The internal XML node goes only to mInternal and the
        /// external node only to mExternal, with no cross-checking between them here.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// XBL node creation is likewise delegated per side, and the side's own success flag and
        /// message are returned unchanged.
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
        /// Builds the enabled, sorted and cross-linked object lists that the XBL export uses. Any
        /// exception is logged and reported as a generic pre-XBL error, and the lists may be left
        /// half built.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // The enabled lists are replaced with new lists on every call, so running the
                // export twice does not duplicate entries.
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledIndoorUnits = new List<FjAirUnit>();
                mExternal.EnabledOutdoorUnits = new List<FjAirUnit>();
                mExternal.EnabledFJObjects = new List<FJObject>();

                // Only the MBS object's IsEnabled flag is tested here. Unlike CheckLicense and
                // GetActiveSignals, a disabled device does not exclude its signals from the export
                // lists.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled)
                    {
                        MbsObject newFpObj = new MbsObject(mInternal.MbsObjects[i]);
                        // ExternalID temporarily holds the position in EnabledFJObjects. This is
                        // what lets the FJ object be found again after the MBS list is re-sorted.
                        newFpObj.ExternalID = Convert.ToInt16(mInternal.EnabledMbsObjects.Count);
                        // Both enabled lists grow together, so right after this loop the enabled
                        // MBS object at position k and the enabled FJ object at position k are
                        // partners, and both carry ExternalID k.
                        mInternal.EnabledMbsObjects.Add(newFpObj);

                        // FjObjects[i] pairs with MbsObjects[i]. Both lists must stay
                        // index-aligned and the same length, or this pairs the wrong objects or
                        // throws.
                        mExternal.EnabledFJObjects.Add(new FJObject(mExternal.FjObjects[i])
                        {
                            ExternalID = Convert.ToInt16(mExternal.EnabledFJObjects.Count)
                        });
                    }
                }

                // Conversions are built while both enabled lists are still in matching order.
                // Errors inside CreateConversionsTable are logged there and do not stop this
                // method.
                CreateConversionsTable();

                // Two stable sorts in sequence: the result is ordered by Address, and entries with
                // the same Address are ordered by Bit. Swapping the two lines would reverse that
                // priority.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                // Example: the enabled MBS objects hold ExternalIDs 0, 1 and 2, and sorting puts
                // them in the order 2, 0, 1. The loop then sets the FJ ExternalIDs to FJ[2] = 0,
                // FJ[0] = 1 and FJ[1] = 2.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    int externalId = mInternal.EnabledMbsObjects[i].ExternalID;
                    // -1 marks an MBS object with no partner index, and such objects are left
                    // unlinked. Every object added above receives a count from 0 upward, so in
                    // this method each one has a partner.
                    if (externalId != -1)
                    {
                        // Each enabled FJ object now records the sorted position of its MBS
                        // partner.
                        mExternal.EnabledFJObjects[externalId].ExternalID = Convert.ToInt16(i);
                    }
                }

                mExternal.MountUnitsArray();

                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // This runs after MountUnitsArray. The MBS ExternalID is then replaced with
                    // the value built from the FJ object, so the index-based link above is no
                    // longer available after this loop.
                    MbsObject objMbs = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    // objMbs.ExternalID still holds its partner's position in EnabledFJObjects,
                    // which was assigned before the sort, so this lookup fetches the matching FJ
                    // object.
                    FJObject objExt = mExternal.EnabledFJObjects[objMbs.ExternalID];
                    int newExtId = IntesisFj.ConstructFJExternalID(objExt);
                    objMbs.ExternalID = newExtId;
                    // The updated copy is written back at position i, so the Address and Bit order
                    // set by the sort is kept.
                    mInternal.EnabledMbsObjects[i] = objMbs;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds ActiveConversions from the current filters and operations, first the internal
        /// side and then the external side, into one shared list. ActiveMappings is set to
        /// mRemappings itself. A failure is logged and swallowed, so ActiveConversions may be left
        /// partly filled while the caller carries on.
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


        /// <summary>
        /// Nothing is done after the XBL export for this project, and the result is always success.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// &amp;&amp; short-circuits, so the external check runs only if the internal check passed.
        /// messageError then holds whatever the last check that ran wrote to it.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// No project parameters are read back from XBL for this project, so every input is
        /// accepted.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        public override void UpdateProjectLicense(string appLicense)
        {
            // Any integer-parsable licence string sets the same fixed limits. Anything else leaves
            // the current limits unchanged.
            if (int.TryParse(appLicense, out _))
            {
                mExternal.MaxIndoorUnits = 16;
                mExternal.MaxOutdoorUnits = 16;
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;
            }
        }

        /// <summary>
        /// This matches the 16 indoor and 16 outdoor unit limits that UpdateProjectLicense sets.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 16;
        }

        public override int GetActiveSignals()
        {
            int count = 0;
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                // Counts signals that are enabled and whose device is enabled. This is the same
                // condition CheckLicense uses.
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.FjObjects[i]))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The maximum comes from mInternal.MaxObjects, which UpdateProjectLicense raises to 10000
        /// when it is given a numeric licence.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Always "-", whatever licence string is passed.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            return "-";
        }

        /// <summary>
        /// Checks a full grid row in three stages: the internal columns through mInternal, then the
        /// external columns through mExternal, then this project's fixed read-only rules. Each half
        /// checks a copy of its own slice of cells, so a failed check never writes values back into
        /// the caller's row.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            DataGridViewRow resultDataRow = oldDataRow;

            DataGridViewRow dataGridViewRowInt = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each internal cell of the caller's row is made editable before the check, so
                // that read-only state is decided afresh by the check and by CheckThisRowSpecific.
                oldDataRow.Cells[i].ReadOnly = false;

                DataGridViewCell ogDataCellComm = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                // The value is assigned after cloning so the copy is certain to carry the current
                // cell value.
                ogDataCellComm.Value = oldDataRow.Cells[i].Value;
                dataGridViewRowInt.Cells.Add(ogDataCellComm);
                ogDataCellComm.ReadOnly = false;
            }

            // indexChanged is passed unchanged, because the internal columns start at column 0 of
            // the full row.
            dataGridViewRowInt = mInternal.CheckThisRow(dataGridViewRowInt, indexChanged, ref isCorrect);

            // On a failed check this returns null and the caller's row is left untouched, except
            // that every cell has been made editable above.
            if (!isCorrect)
            {
                return null;
            }

            // The checked cells are copied back into the caller's row. Internal columns come
            // first, and external columns follow at an offset of the internal column count.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // ReadOnly is copied along with Value, so the internal check's decisions about
                // editability reach the grid.
                resultDataRow.Cells[i].Value = dataGridViewRowInt.Cells[i].Value;
                resultDataRow.Cells[i].ReadOnly = dataGridViewRowInt.Cells[i].ReadOnly;
            }

            DataGridViewRow dataGridViewRowExt = new DataGridViewRow();
            // The external slice covers the columns from the internal column count up to that
            // count plus the external column count, minus one. Example: with 10 internal and 6
            // external columns, cells 10..15 are copied into a new row at positions 0..5.
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;

                DataGridViewCell ogDataCellComm = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                ogDataCellComm.Value = oldDataRow.Cells[i].Value;
                dataGridViewRowExt.Cells.Add(ogDataCellComm);
                ogDataCellComm.ReadOnly = false;
            }

            // The external check receives a column index relative to its own columns. A change in
            // an internal column gives a negative index here.
            dataGridViewRowExt = mExternal.CheckThisRow(dataGridViewRowExt, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);

            if (!isCorrect)
            {
                return null;
            }

            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                // Subtracting the internal column count maps each full-row column back to its
                // position in the external slice.
                resultDataRow.Cells[i].Value = dataGridViewRowExt.Cells[i - mInternal.GetInternalCols().Count].Value;
                resultDataRow.Cells[i].ReadOnly = dataGridViewRowExt.Cells[i - mInternal.GetInternalCols().Count].ReadOnly;
            }

            // The project's own read-only rules run last, so they override whatever either half's
            // check set.
            resultDataRow = CheckThisRowSpecific(resultDataRow, indexChanged);

            return resultDataRow;
        }

        /// <summary>
        /// The grid refresh is raised with an empty-string sender, whatever sender the internal
        /// half supplied.
        /// </summary>
        void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// sender must be a CellModificationModel. Any other type makes this cast throw
        /// InvalidCastException.
        /// </summary>
        void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel rowInfo = (CellModificationModel)sender;
            UpdateThisSignalGridView(rowInfo, e);
        }

        /// <summary>
        /// The internal auto-enumeration event is relayed unchanged to the main handler.
        /// </summary>
        void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Applies read-only rules that do not depend on the cell values. It is used both after an
        /// edit (CheckThisRow) and while building rows (PopulateSignalsGridView), which passes -1
        /// as indexChanged.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // These columns are generated and never edited. The address is editable only in CUSTOM
            // address mode.
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;

            // Only FIXED mode locks the address. Every other mode value, not just CUSTOM, unlocks
            // it.
            if (mInternal.AddressMode == MbsAddressMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = false;
            }
            // External cells are addressed at mInternal.ColumnsCount plus their own column index.
            // The index and unit-description cells are locked in every address mode.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITDESC].ReadOnly = true;


            return dataGridViewRow;
        }

        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // The mutex is released on both the success path and the exception path. A new return
            // path would need to release it too.
            UpdateSignalsMutex.WaitOne();
            // Rows are collected in a local list and handed out only on success, so on failure the
            // caller receives null and no partial list.
            List<DataGridViewRow> newDataRows = new List<DataGridViewRow>();
            try
            {
                // Builds one row per object pair. Internal cells come first, then external cells,
                // then the optional conversion cells, which matches the column offsets used in
                // CheckThisRow and GetListVisibleCols.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow newDataRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref newDataRow, i);
                    mExternal.PopulateRow(ref newDataRow, i);

                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref newDataRow, i);
                    }

                    // The fore colour comes from GetRowForeColor below, which greys rows whose
                    // device is disabled. Both colours are applied to every cell of the row.
                    Color backRowColor = GetRowBackColor(i);
                    Color foreRowColor = GetRowForeColor(i);

                    foreach (DataGridViewCell cell in newDataRow.Cells)
                    {
                        cell.Style.BackColor = backRowColor;
                        cell.Style.ForeColor = foreRowColor;
                    }

                    newDataRows.Add(newDataRow);

                    // Visibility is set after the colours and may hide the row when
                    // HideDisabledRows is on.
                    ApplyRowVisualization(newDataRow, i);
                    // Uses the row's index in the new list, which equals i because a row is added
                    // on every pass.
                    CheckThisRowSpecific(newDataRow, -1, newDataRows.Count - 1);

                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                // The message is the resource text with the exception message appended. The mutex
                // is released on this path as well.
                errorMessage = message_errorDataGrid + ex.Message;
                rows = null; UpdateSignalsMutex.ReleaseMutex();
                return false;
            }
            rows = newDataRows;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Appends two cells: a text cell holding the conversion summary, then a button cell that
        /// shows text_enabled or "-". The button's click handler opens the conversion dialog for
        /// whichever row was clicked.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell cbConversion;

            DataGridViewTextBoxCell conversionValue = new DataGridViewTextBoxCell();
            conversionValue.Value = "";

            cbConversion = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = new EventHandler<TextButton.TextButtonEventArgs>((object o, TextButton.TextButtonEventArgs e) =>
                {
                    Control selectedControl = (Control)o;
                    // The clicked control's grandparent is cast to the grid, and the first
                    // selected cell gives the row and column being edited.
                    DataGridViewSelectedCellCollection selectedCellsConversions = ((DataGridView)selectedControl.Parent.Parent).SelectedCells;
                    DataGridViewCell cell = selectedCellsConversions[0];

                    // Recomputes i from the row's first cell, which is 1-based, at click time. The
                    // row may have moved since the cell was built, so the captured i may no longer
                    // be correct.
                    i = (Convert.ToInt32((cell.OwningRow.Cells[0].Value)) - 1);

                    // The summary cell is the one just left of the button, because the text cell
                    // is added before the button cell below.
                    DataGridViewCell selectedCell = ((DataGridView)selectedControl.Parent.Parent).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];

                    // The dialog works on ConversionObject wrappers built from both halves'
                    // objects at index i.
                    ConversionObject oInt = new ConversionObject(mInternal.MbsObjects[i]);
                    ConversionObject oExt = new ConversionObject(mExternal.FjObjects[i]);
                    // Conversions are stored per object. If the dialog is cancelled, SaveResults
                    // is false and nothing changes.
                    using (frmSelectConversion newConversionForm = new frmSelectConversion(mFilters, mOperations, oInt, oExt, Internal_Protocol.KNX, External_Protocol.FUJITSU))
                    {
                        // ShowDialog blocks until the dialog closes, and the results are read only
                        // after that.
                        newConversionForm.StartPosition = FormStartPosition.CenterParent;
                        newConversionForm.ShowDialog();

                        if (newConversionForm.SaveResults)
                        {
                            // Both sides at index i are replaced with the result of
                            // ReplaceConversions, built from the dialog's internal and external
                            // objects.
                            mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], newConversionForm.InternalObject);
                            mExternal.FjObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.FjObjects[i], newConversionForm.ExternalObject);

                            // If either side has any filter or operation, the summary text and the
                            // button show it. Otherwise the summary is cleared to empty and the
                            // button shows "-".
                            if (newConversionForm.InternalObject.FilterIDs.Count != 0 || newConversionForm.InternalObject.OperationIDs.Count != 0 ||
                                newConversionForm.ExternalObject.FilterIDs.Count != 0 || newConversionForm.ExternalObject.OperationIDs.Count != 0)
                            {
                                selectedCell.Value = JalvirixConversion.CreateStringFromConversions(newConversionForm.InternalObject.FilterIDs, newConversionForm.InternalObject.OperationIDs,
                                    newConversionForm.ExternalObject.FilterIDs, newConversionForm.ExternalObject.OperationIDs, -1);

                                e.Text = text_enabled;
                            }
                            else
                            {
                                selectedCell.Value = "";
                                e.Text = "-";
                            }
                            // The save flag is raised only when the dialog saved. A cancelled
                            // dialog changes nothing.
                            UpdateNeedSave("", e);
                        }
                    }
                    // The event is marked handled whether or not the dialog saved.
                    e.Handled = true;
                    return;
                })
            };

            // The initial cell state follows the same rule as the click handler, so a freshly
            // built row and an edited row look the same.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0 ||
                mExternal.FjObjects[i].FilterIDs.Count != 0 || mExternal.FjObjects[i].OperationIDs.Count != 0)
            {
                conversionValue.Value = JalvirixConversion.CreateStringFromConversions(
                    mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs,
                    mExternal.FjObjects[i].FilterIDs, mExternal.FjObjects[i].OperationIDs, -1);
                cbConversion.Value = text_enabled;
            }
            else
            {
                cbConversion.Value = "-";
            }

            row.Cells.Add(conversionValue);
            row.Cells.Add(cbConversion);

            // Virtual rows get a read-only button, so their conversions cannot be opened from the
            // grid.
            if (mInternal.MbsObjects[i].IsVirtual)
            {
                cbConversion.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes an edited grid row back into both object lists and then records the address. The
        /// object is found through the number in cell 0 and not through rowIndex, so a grid whose
        /// row order differs from the list still saves to the right pair.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow InternalRow = new DataGridViewRow();
            // The first cell holds the 1-based object number. It is used here as a zero-based
            // index into both object lists.
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell ogDataCellComm = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                ogDataCellComm.Value = oldDataRow.Cells[i].Value;
                InternalRow.Cells.Add(ogDataCellComm);
            }

            // The internal save runs first, so StoreUserAddress below reads the newly saved
            // address and enabled flag.
            mInternal.SaveThisRow(InternalRow, idxConfig);

            DataGridViewRow ExternalRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell ogDataCellComm = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                ogDataCellComm.Value = oldDataRow.Cells[i].Value;
                ExternalRow.Cells.Add(ogDataCellComm);
            }

            mExternal.SaveThisRow(ExternalRow, idxConfig);

            // Records the user's address so it can be reapplied if signals are rebuilt while in
            // CUSTOM mode.
            StoreUserAddress(idxConfig);
        }

        /// <summary>
        /// Keys the stored address by signal spec index and unit. Indoor signals fill
        /// HvacUnitIndex, others fill OuIndex, and the unused field is -1. A signal with AirUnitID
        /// -1 ends up with both unit fields at -1 on either branch.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            HvacCharacter hvacChar = new HvacCharacter()
            {
                Signal = mExternal.FjObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.FjObjects[idxConfig].IsIndoorSignal ? mExternal.FjObjects[idxConfig].AirUnitID : -1,
                OuIndex = mExternal.FjObjects[idxConfig].IsIndoorSignal ? -1 : mExternal.FjObjects[idxConfig].AirUnitID,
                PortIndex = -1
            };

            // The address is stored as text, together with the enabled flag and whether CUSTOM
            // mode is active. GetAddressFromSignal reads the address back only in CUSTOM mode, and
            // CreateFJMBSObject reads the active state when it rebuilds a signal.
            AddressesStorer.AddItem(hvacChar, mInternal.MbsObjects[idxConfig].Address.ToString(),
                mInternal.MbsObjects[idxConfig].IsEnabled, mInternal.AddressMode == MbsAddressMode.CUSTOM);
        }

        /// <summary>
        /// Removes the pair at the same index from both lists, which keeps them aligned, then calls
        /// ReorderIdxConfigs on each side. The index must be valid in both lists.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.FjObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Rows are never removable from the grid. Signals are added and removed only through unit
        /// changes.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A signal counts as a control whenever its FJ object is not marked as a status signal.
        /// </summary>
        internal bool IsControl(int index)
        {
            if (!mExternal.FjObjects[index].IsStatus)
                return true;
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.MbsObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the device's enabled state affects the colour. A disabled object on an enabled
        /// device keeps black text.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.FjObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }

            return Color.Black;
        }


        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // Checks run in this order and stop at the first failure. The signal check runs last
            // and only looks at enabled objects.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!CheckKNXParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }

            // CheckFJParams writes errorMessage itself, so its text is returned as it stands.
            if (!mExternal.CheckFJParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            // CheckLicense also fills the enabled lists as a side effect (see its comments).
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // errorMessage receives CheckObjects' text, which is "0" when mInternal reported no
            // problem.
            errorMessage = CheckObjects(ref firstError);
            // firstError stays -1 only if no object failed. Otherwise it marks the first failing
            // object.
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

        private bool CheckKNXParams()
        {
            return true;
        }

        /// <summary>
        /// Both halves re-resolve their conversion indexes against the same filter and operation
        /// lists.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Only address mode is left selectable on the internal form. Byte order, update mode,
        /// register base and slave address mode are all disabled for this project.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalMBS frm = (frmInternalMBS)GetInternalForm();
            // UpdateInfo routes settings changes through UpdateInfoInternal. AddressModeChanged
            // switches between FIXED and CUSTOM addressing.
            frm.UpdateInfo += UpdateInfoInternal;
            frm.AddressModeChanged += AddressModeChanged;
            frm.SetByteOrderEnabled(false);
            frm.SetUpdateModeEnabled(false);
            frm.SetAddressModeEnabled(true, false);
            frm.SetRegisterBaseEnabled(false);
            frm.SetSlaveAddressModeEnabled(false);
            // The register base is forced to 0 and its selector is disabled, so the computed
            // addresses are used as they are.
            mInternal.RegisterBase = ModbusBase.BASE_0;
            return frm;
        }

        /// <summary>
        /// Unit edits on the form arrive through these events. ModifyUnit rebuilds the signals of
        /// an enabled unit, AddRemoveUnit creates or drops a block when the enabled flag changes,
        /// ModifyUnitNoUpdate only stores the unit, InitializeUnits replaces the whole unit list,
        /// and RecreateSignals handles a legacy project.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalFj frm = (frmExternalFj)GetExternalForm();
            frm.UpdateInfo += UpdateInfoExternal;
            frm.ModifyUnit += ModifyUnit;
            frm.AddRemoveUnit += AddRemoveUnit;
            frm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            frm.InitializeUnits += InitializeUnits;
            frm.RecreateSignals += RecreateSignalsFromLegacy;
            frm.StopUpdate += StopUpdate;
            frm.SetConsumptionEnabled(false);

            // The form is embedded as a child control and filled to its container, not shown as
            // its own window.
            frm.TopLevel = false;
            frm.AutoScroll = true;
            frm.Dock = DockStyle.Fill;
            return frm;
        }

        /// <summary>
        /// IsEnabledObject always returns true in this class, so the filter here reduces to each
        /// object's IsEnabled flag.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<MbsObject> mbsObjects = mInternal.MbsObjects.Where(x => x.IsEnabled && IsEnabledObject(x.ConfigID)).ToList();

            // firstError is set by CheckProjectObjects, and the string it returns is passed back
            // unchanged.
            string s = mInternal.CheckProjectObjects(mbsObjects, ref firstError);

            if (s != "0")
            {
                return s;
            }

            return "0";
        }

        public bool CheckLicense(out string errorMessage)
        {
            // Both enabled lists are filled only for the licence check. They are cleared on
            // success but left filled when either check fails.
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledFJObjects = new List<FJObject>();

            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.FjObjects[i]))
                {
                    // ExternalID is the running position in the enabled list, the same scheme
                    // PreXBLActions uses. FJ objects are added as they are, without a copy being
                    // built here.
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i])
                    {
                        ExternalID = Convert.ToInt16(mInternal.EnabledMbsObjects.Count)
                    });
                    mExternal.EnabledFJObjects.Add(mExternal.FjObjects[i]);
                }
            }

            // The internal limit is checked first. If it fails, the external limit is never
            // checked.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledFJObjects.Clear();

            errorMessage = "";

            return true;
        }

        /// <summary>
        /// Decodes one change-of-value line into an object id and value for the diagnostics view.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Strips at most two trailing newline characters, which covers a line ending in
                // "\r\n".
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }


                // Example: a line ending "\r\n" loses the "\n" in the first test and the "\r" in
                // this one.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // A line starting with "0" is a value from the Modbus side. Anything else is
                // passed to the external parser. On failure, id and value are both set to -1.
                if (line.StartsWith("0"))
                {
                    // Only the internal parser can fill stringValue. The external parser is called
                    // with true in its last argument.
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.PraseExternalChangeOfValue(line, ref value, ref id, true);
                }

            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Builds a write request for one object. cfgId selects the object on the chosen side.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string result = "";
            try
            {
                // Column 1 addresses the Modbus side. Every other column goes to the external
                // side. On failure this returns an empty string.
                if (columnIndex == 1)
                {
                    result = mInternal.CreateInternalUpdateValueLine(value, cfgId);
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

        /// <summary>
        /// Builds a read request for one object. The column chooses the side in the same way as
        /// CreateUpdateValueLine.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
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
            string[] result;
            try
            {
                // Index 0 is the Modbus request and index 1 is the external one. Both are empty if
                // either one throws.
                result = new string[2];
                // Both requests are built in one try block, so a failure in the second one
                // discards the first as well.
                result[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                result[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                return result;
            }
            catch (Exception ex)
            {
                result = new string[2];
                result[0] = "";
                result[1] = "";
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return result;
            }
        }

        /// <summary>
        /// mInternal decides through the three ref flags what changed, and this method only raises
        /// the matching events. The address column header is renamed with the text from
        /// GetNameColumnByBase, and the column index is passed as the sender.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needSave = false;
            bool updateSignals = false;
            bool updateColumnNameAddress = false;
            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref updateSignals, ref updateColumnNameAddress);
            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }

            if (updateSignals)
            {
                UpdateSignalsGridView("", e);
            }

            if (updateColumnNameAddress)
            {
                UpdateColumnNameGridView(mInternal.COL_ADDRESS, new MyEventArgs()
                {
                    Args = mInternal.GetNameColumnByBase()
                });
            }
        }

        /// <summary>
        /// sender carries the new MbsAddressMode value itself and is cast directly. A sender of any
        /// other type throws.
        /// </summary>
        private void AddressModeChanged(object sender, EventArgs e)
        {
            mInternal.AddressMode = (MbsAddressMode)sender;

            // The mode is stored first because GetAddressFromSignal, called during the update,
            // reads AddressMode.
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Applies a mode switch to the existing signals and then refreshes the whole grid.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                    // Switching to FIXED discards every stored user address. Addresses are then
                    // recomputed from their unit's position.
                    AddressesStorer = new StoredHvacAddresses();
                    // The stored table was emptied on the line above, so every address produced
                    // here is the computed one.
                    ChangeObjectAddresses();
                    break;

                case MbsAddressMode.CUSTOM:
                    // Switching to CUSTOM keeps the current addresses as they are.
                    break;
            }
            UpdateSignals(null, new EventArgs());
        }

        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                int outdoorIdx, indoorIdx;
                // AirUnitID is used here as a position in AirUnits.
                int hvacUnitIndexLegacy = mExternal.FjObjects[i].AirUnitID;
                // AirUnitID -1 marks general signals. Any other value selects an indoor or outdoor
                // unit by its list index.
                if (hvacUnitIndexLegacy == -1)
                {
                    //This case is General signals
                    outdoorIdx = -1;
                    indoorIdx = -1;
                }
                else if (mExternal.AirUnits[hvacUnitIndexLegacy].IsIndoor)
                {
                    //This case is for indoor signals
                    outdoorIdx = -1;
                    indoorIdx = hvacUnitIndexLegacy;
                }
                else
                {
                    outdoorIdx = hvacUnitIndexLegacy;
                    indoorIdx = -1;
                }

                // Example: a signal of the outdoor unit that comes first among outdoor units, with
                // signal index 1 (FORCEDOFF), gets 1 * 25 + 10000 + 1 = 10026.
                mInternal.MbsObjects[i].Address = GetAddressFromSignal(mExternal.FjObjects[i].SignalSpecIndex, indoorIdx, outdoorIdx);

                // Each new address is pushed to its grid cell one at a time. RowIndex carries the
                // object's ConfigID and ObjIndex is -1.
                UpdateThisSignalGridView(new CellModificationModel()
                {
                    ColIndex = mInternal.COL_ADDRESS,
                    NewValue = mInternal.MbsObjects[i].Address.ToString(),
                    ObjIndex = -1,
                    RowIndex = mInternal.MbsObjects[i].ConfigID
                }, new EventArgs());
            }
        }

        /// <summary>
        /// mExternal reports through needSave whether anything changed. It may also call
        /// ModifyUnitsInSignals, which only refreshes the whole grid.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool needSave = false;
            mExternal.UpdateInfoExternal(sender, e, ref needSave, ModifyUnitsInSignals);
            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
        }

        private void ModifyUnitsInSignals(bool changeToCelsius)
        {
            UpdateSignalsGridView("", new EventArgs());
        }

        /// <summary>
        /// Replaces one unit and, if it is enabled, rebuilds its signals. Args[0] is the unit's
        /// list position, Args[1] a temperature-unit flag and Args[2] whether to refresh the grid.
        /// </summary>
        private void ModifyUnit(object sender, MyEventArgs e)
        {
            //Modified unit
            MyEventArgs args = e;
            FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);

            int selectedUnit = (int)args.Args[0];
            bool changeToCelsius = (bool)args.Args[1];
            bool updateSignals = (bool)args.Args[2];

            // An unchanged unit returns early, with neither a save flag nor a refresh.
            if (IntesisFj.FJUnitsEqual(unit, mExternal.AirUnits[selectedUnit]))
            {
                return;
            }

            mExternal.AirUnits[selectedUnit] = unit;

            // A disabled unit is stored, but its signals are left as they are.
            if (!unit.Enabled)
            {
                return;
            }

            // An enabled unit gets its signals rebuilt. A change of the med flag switches between
            // the FANSPEED and FANSPEED_MED rows.
            DeleteUnitSignals(selectedUnit);
            // Deleting first leaves no signals of this unit in place, so the new block is not a
            // second copy. It is inserted after the signals of lower-indexed units, which is where
            // the old block sat.
            CreateUnitSignals(mExternal.AirUnits[selectedUnit]);

            if (updateSignals)
            {
                UpdateSignalsGridView("", e);
            }

            // The save flag is raised even when updateSignals is false.
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Like ModifyUnit, but it acts on enabled-state changes. Args[3] is a notify flag, which
        /// is used only when the unit is unchanged.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            
            MyEventArgs args = (MyEventArgs)e;
            FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);

            int selectedUnit = (int)args.Args[0];
            bool changeToCelsius = (bool)args.Args[1];
            bool updateSignals = (bool)args.Args[2];
            bool sendNotify = (bool)args.Args[3];
            
            // The previous enabled state is read before the unit is replaced, so the change of
            // state can be detected below.
            bool previousState = mExternal.AirUnits[selectedUnit].Enabled;
            bool currentState = unit.Enabled;

            // If nothing changed, the grid and save flag are refreshed only when the caller asked
            // for both update and notify.
            if (IntesisFj.FJUnitsEqual(unit, mExternal.AirUnits[selectedUnit]))
            {
                if (updateSignals && sendNotify)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }

                return;
            }

            mExternal.AirUnits[selectedUnit] = unit;

            // Disabling drops the unit's block, and enabling a disabled unit creates one. A unit
            // that stays enabled but changed in other ways is stored without touching its signals.
            if (!mExternal.AirUnits[selectedUnit].Enabled)
            {
                DeleteUnitSignals(selectedUnit);
            }
            else if (currentState && !previousState)
            {
                CreateUnitSignals(mExternal.AirUnits[selectedUnit]);
            }

            if (updateSignals)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);

            // Only Args[0] and Args[1] are read here, unlike AddRemoveUnit, which reads four
            // arguments.
            int selectedUnit = (int)args.Args[0];
            bool changeToCelsius = (bool)args.Args[1];

            // This only stores the unit and flags the project as changed. Signals and the grid are
            // not touched.
            if (IntesisFj.FJUnitsEqual(unit, mExternal.AirUnits[selectedUnit]))
            {
                return;
            }

            mExternal.AirUnits[selectedUnit] = unit;
            UpdateNeedSave("", e);
        }

        private void DeleteUnitSignals(int unitIndex)
        {
            // Objects are deleted from the highest ConfigID down. DeleteObject removes by index
            // and then renumbers, so lower ConfigIDs still point at the right rows.
            foreach (FJObject obj in mExternal.FjObjects
                .Where(x => x.AirUnitID == unitIndex).ToList()
                .OrderByDescending(x => x.ConfigID).ToList())
            {
                // Example: for a unit owning ConfigIDs 17..20, deletion runs 20, 19, 18, 17.
                // Deleting 17 first would shift the other rows down, and the call for 18 would
                // then remove the wrong row.
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Create every FJ-MBS and FJ Object of an unit
        /// </summary>
        /// <param name="unit">FJMBS Object to create</param>
        public void CreateUnitSignals(FjAirUnit unit)
        {
            // New unit signals go right after the last object whose AirUnitID is lower than this
            // unit's index. General signals have AirUnitID -1, so they always stay first, and an
            // empty list gives 0.
            int configIDForNewUnit = CalculteIdToInsert(unit.Index);

            // Increment IdxConfig after the selected Unit
            int signalsToAdd = GetSignalsToAdd(unit);
            // ConfigIDs from this point on are moved forward by the block size, which keeps
            // ConfigIDs unique before the new block is created at configIDForNewUnit.
            mInternal.IncrementIdxConfig(configIDForNewUnit - 1, signalsToAdd);
            // Both lists get the same shift, so paired objects keep equal ConfigIDs. Example: with
            // general signals at 0..16 and indoor unit 0 at 17..41, adding indoor unit 1 gives
            // configIDForNewUnit 42, and the new block takes 42..66.
            mExternal.IncrementIdxConfig(configIDForNewUnit - 1, signalsToAdd);

            if (unit.IsIndoor)
            {
                // MedFlagEnabled decides which of the two fan-speed rows the new block contains.
                CreateIndoorSignalsWithParams(unit, configIDForNewUnit, IntesisFj.MedFlagEnabled(unit));
            }
            else
            {
                CreateOutdoorSignalsWithParams(unit, configIDForNewUnit);
            }

            //Order signals by ID
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            // The new block's ConfigIDs fall inside the existing range, so both lists are sorted
            // by ConfigID. OrderBy is stable and the same key is used on both sides, which puts
            // the pairs back at matching indexes.
            mExternal.FjObjects = mExternal.FjObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Signal count when creating an Air Unit
        /// </summary>
        /// <param name="airUnit">null when creating general signals</param>
        private int GetSignalsToAdd(FjAirUnit airUnit)
        {
            // General Object
            if (airUnit == null)
            {
                // 17 general signals, the number CreateGeneralSignalsWithParams creates.
                return COUNT_GENERAL_SIGNALS;
            }
            // Indoor object
            if (airUnit.IsIndoor)
            {
                // This count must equal the number of signals CreateIndoorSignalsWithParams makes.
                // That is 25, because only one of FANSPEED and FANSPEED_MED is created.
                return COUNT_IU_SIGNALS;
            }
            //Outdoor object
            else
            {
                // 4 outdoor signals, the number CreateOutdoorSignalsWithParams creates.
                return COUNT_OU_SIGNALS;
            }
        }

        /// <summary>
        /// Only appends the unit to the list. No signals are created for it here.
        /// </summary>
        private void AddUnit(object sender, EventArgs e)
        {
            FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);
            mExternal.AirUnits.Add(unit);
        }

        private void EnableUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            int selectedUnit = (int)args.Args[0];
            bool updateSignals = (bool)args.Args[1];

            FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);
            // The stored unit is replaced only when selectedUnit is within the list. Signals are
            // still created or deleted even when it is not.
            if (mExternal.AirUnits.Count > selectedUnit)
            {
                mExternal.AirUnits[selectedUnit] = unit;
            }

            if (unit.Enabled)
            {
                CreateUnitSignals(unit);
            }
            else
            {
                // Deletion matches signals on unit.Index as their AirUnitID.
                DeleteUnitSignals(unit.Index);
            }

            if (updateSignals)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// SendNotify is needed when updating from a separated XBL
        /// can arrive several messages of UpdateMbfjConfig and UpdateMbfjSignals
        /// we can't update the signals until both have arrived
        /// </summary>
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        private void RemoveUnit(object sender, EventArgs e)
        {
            // sender is the removed unit's position in the list, boxed as an int.
            int idxDeleted = (int)sender;
            mExternal.RemoveUnitFromList(idxDeleted);

            // Delete from the highest ConfigID down, for the same reason as in DeleteUnitSignals.
            foreach (FJObject obj in mExternal.FjObjects.Where(x => x.AirUnitID == idxDeleted).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }

            // Example: removing unit 1 from units 0, 1 and 2 deletes unit 1's signals, and unit
            // 2's signals then get AirUnitID 1.
            for (int i = 0; i < mExternal.FjObjects.Count; i++)
            {
                FJObject Obj = mExternal.FjObjects[i];
                // Units after the removed one move down one place in the list. Their signals'
                // AirUnitID is lowered to keep pointing at the same unit.
                if (Obj.AirUnitID > idxDeleted)
                {
                    Obj.AirUnitID -= 1;
                }
                mExternal.FjObjects[i] = Obj;
            }

            UpdateSignalsGridView("", e);
        }

        private void InitializeUnits(object sender, EventArgs e)
        {
            // sender is the complete new unit list. The current list is rebuilt from it before any
            // signal work starts.
            List<FjAirUnit> newUnitsList = (List<FjAirUnit>)sender;
            mExternal.AirUnits = new List<FjAirUnit>();
            foreach(FjAirUnit newUnit in newUnitsList)
            {
                mExternal.AirUnits.Add(new FjAirUnit(newUnit));
            }

            // Every unit signal is dropped, but general signals (AirUnitID -1) are kept. Signals
            // are then rebuilt only for enabled units.
            foreach (FJObject obj in mExternal.FjObjects.Where(x => x.AirUnitID != -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }

            // Blocks are created in list order, so each CalculteIdToInsert call places the new
            // block after the one before it.
            foreach(FjAirUnit newUnit in mExternal.AirUnits)
            {
                if (newUnit.Enabled)
                {
                    CreateUnitSignals(newUnit);
                }
            }

            UpdateSignalsGridView("", e);
        }

        #region Create Functions

        /// <summary>
        /// configID -1 appends the block at the current list end, while CreateUnitSignals always
        /// passes an explicit ConfigID. The MBS and FJ sections must create the same signals in the
        /// same order from the same starting ConfigID, because the k-th MBS object pairs with the
        /// k-th FJ object.
        /// </summary>
        private void CreateIndoorSignalsWithParams(FjAirUnit newUnit, int configID, bool medEnabled)
        {
            int idxConfig;
            if (configID == -1)
            {
                idxConfig = mInternal.MbsObjects.Count;
            }
            else
            {
                idxConfig = configID;
            }
            // In each MBS call below: the unit index, no outdoor index, the signal index, the
            // ConfigID, 16 bits, the format, bit 255, the access mode, fixed, not virtual, and a
            // conversion ID. The conversion IDs match entries built in InitializeConversions, for
            // example 12 for the shared x10 operation.
            int refrigID = newUnit.Index;
            //FJMBSObjects
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_ONOFF, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, 14);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_MODE, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, 7);
            // Exactly one fan-speed row is created: FANSPEED with conversion 8, or FANSPEED_MED
            // with conversion 9.
            if (!medEnabled)
            {
                CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_FANSPEED, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, 8);
            }
            else
            {
                CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_FANSPEED_MED, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, 9);
            }

            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_VANEPOS_UD, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, 10);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_VANEPOS_LR, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, 11);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_SETPOINT, idxConfig++, 16, MB_FORMAT_UNSIGNED, 255, MB_RW_READ_WRITE, true, false, 12);
            // The ambient temperature is read-only and has no conversion, unlike the setpoint rows
            // around it.
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_AMBTEMP, idxConfig++, 16, MB_FORMAT_UNSIGNED, 255, MB_RW_READ, true, false, -1);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_TEMPLIMIT, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, -1);

            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_HEAT_SETP_UPLIM, idxConfig++, 16, MB_FORMAT_UNSIGNED, 255, MB_RW_READ_WRITE, true, false, 12);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM, idxConfig++, 16, MB_FORMAT_UNSIGNED, 255, MB_RW_READ_WRITE, true, false, 12);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_COOL_SETP_UPLIM, idxConfig++, 16, MB_FORMAT_UNSIGNED, 255, MB_RW_READ_WRITE, true, false, 12);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_COOL_SETP_LOWLIM, idxConfig++, 16, MB_FORMAT_UNSIGNED, 255, MB_RW_READ_WRITE, true, false, 12);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_AUTO_SETP_UPLIM, idxConfig++, 16, MB_FORMAT_UNSIGNED, 255, MB_RW_READ_WRITE, true, false, 12);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM, idxConfig++, 16, MB_FORMAT_UNSIGNED, 255, MB_RW_READ_WRITE, true, false, 12);

            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_UNITERROR, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ, true, false, -1);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_ERRORCODE, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ, true, false, -1);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_FILTERALARM, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ, true, false, -1);
            // Filter reset is given the raw read/write value 1, unlike the named constants used
            // for the other rows.
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_ALARM_RST, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, false, 13);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_COMMERROR, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ, true, false, -1);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_EMGCY, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ, true, false, -1);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_RCALLOW_FULL, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, -1);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_RCALLOW_ONOFF, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, -1);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_RCALLOW_MODE, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, -1);
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_RCALLOW_SETP, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, -1);
            // The last signal takes idxConfig without increment, so a unit's block covers
            // configID..configID + 24.
            CreateFJMBSObject(refrigID, -1, SIG_MBS_FJ_IU_THERMOOFF, idxConfig, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, false, -1);


            //FJObjects
            if (configID == -1)
            {
                // As with the MBS section, -1 appends at the end of the FJ list.
                idxConfig = mExternal.FjObjects.Count;
            }
            else
            {
                // FJ objects reuse the same ConfigIDs as their MBS partners, which keeps the two
                // lists aligned.
                idxConfig = configID;
            }
            // C# evaluates arguments left to right, so the first argument reads idxConfig before
            // the second one increments it. Both therefore receive the same ConfigID.
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 1, SIG_MBS_FJ_IU_ONOFF, true, 14, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 3, SIG_MBS_FJ_IU_MODE, true, 7, true);
            if (!medEnabled)
            {
                mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 5, SIG_MBS_FJ_IU_FANSPEED, true, 8, true);
            }
            else
            {
                mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 5, SIG_MBS_FJ_IU_FANSPEED_MED, true, 9, true);
            }

            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 7, SIG_MBS_FJ_IU_VANEPOS_UD, true, 10, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 9, SIG_MBS_FJ_IU_VANEPOS_LR, true, 11, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 11, SIG_MBS_FJ_IU_SETPOINT, true, 12, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 13, SIG_MBS_FJ_IU_AMBTEMP, true, 12, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 23, SIG_MBS_FJ_IU_TEMPLIMIT, true, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 35, SIG_MBS_FJ_IU_HEAT_SETP_UPLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 33, SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 31, SIG_MBS_FJ_IU_COOL_SETP_UPLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 29, SIG_MBS_FJ_IU_COOL_SETP_LOWLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 27, SIG_MBS_FJ_IU_AUTO_SETP_UPLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 25, SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 21, SIG_MBS_FJ_IU_UNITERROR, true, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 22, SIG_MBS_FJ_IU_ERRORCODE, true, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 19, SIG_MBS_FJ_IU_FILTERALARM, true, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, false, 18, SIG_MBS_FJ_IU_ALARM_RST, true, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 0, SIG_MBS_FJ_IU_COMMERROR, true, 13, true);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 20, SIG_MBS_FJ_IU_EMGCY, true, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 40, SIG_MBS_FJ_IU_RCALLOW_FULL, true, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 41, SIG_MBS_FJ_IU_RCALLOW_ONOFF, true, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 42, SIG_MBS_FJ_IU_RCALLOW_MODE, true, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 43, SIG_MBS_FJ_IU_RCALLOW_SETP, true, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig, refrigID, false, true, true, 16, SIG_MBS_FJ_IU_THERMOOFF, true, -1, false);
        }

        /// <summary>
        /// Outdoor signals pass -1 as the indoor index and the unit as OUIndex. That selects the
        /// outdoor branches of the address, name and allowed-value lookups, and the 25-wide outdoor
        /// register blocks.
        /// </summary>
        private void CreateOutdoorSignalsWithParams(FjAirUnit newUnit, int configID = -1)
        {
            int idxConfig;
            if (configID == -1)
            {
                idxConfig = mInternal.MbsObjects.Count;
            }
            else
            {
                idxConfig = configID;
            }
            int refrigID = newUnit.Index;
            //FJMBSObjects
            CreateFJMBSObject(-1, refrigID, SIG_MBS_FJ_OU_S_CAPACITYSAVE, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ, true, false, -1);
            CreateFJMBSObject(-1, refrigID, SIG_MBS_FJ_OU_S_FORCEDOFF, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ, true, false, -1);
            CreateFJMBSObject(-1, refrigID, SIG_MBS_FJ_OU_S_ERROR, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ, true, false, -1);
            CreateFJMBSObject(-1, refrigID, SIG_MBS_FJ_OU_S_ERRORCODE, idxConfig, 16, MB_FORMAT_BINARY, 255, MB_RW_READ, true, false, -1);

            //FJObjects
            if (configID == -1)
            {
                idxConfig = mExternal.FjObjects.Count;
            }
            else
            {
                idxConfig = configID;
            }

            // The FJ objects reuse the ConfigIDs of the four MBS objects above, in the same order.
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 1, SIG_MBS_FJ_OU_S_CAPACITYSAVE, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 3, SIG_MBS_FJ_OU_S_FORCEDOFF, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, refrigID, false, true, true, 6, SIG_MBS_FJ_OU_S_ERROR, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig, refrigID, false, true, true, 7, SIG_MBS_FJ_OU_S_ERRORCODE, false, -1, false);

        }

        /// <summary>
        /// General signals pass -1 for both unit indexes. CreateFJMBSObject derives isGeneral from
        /// that, and GetAddressFromSignal gives them their signal index as the address.
        /// </summary>
        private void CreateGeneralSignalsWithParams(int configID = -1)
        {
            int idxConfig;
            if (configID == -1)
            {
                idxConfig = mInternal.MbsObjects.Count;
            }
            else
            {
                idxConfig = configID;
            }
            //FJMBSObjects
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_GATEWAYES, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ_WRITE, true, true, -1);
            // The two gateway error rows are read-only, while the row above them is read/write.
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_S_ERROR, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ, true, true, -1);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_S_ERRORCODE, idxConfig++, 16, MB_FORMAT_BINARY, 255, MB_RW_READ, true, true, -1);
            // Broadcast commands carry the raw read/write value 1 and are marked virtual, unlike
            // the status rows above.
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_ON, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 2);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_OFF, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 0);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_MODE_AUTO, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 1);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_MODE_HEAT, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 2);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_MODE_DRY, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 3);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_MODE_FAN, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 4);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_MODE_COOL, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 0);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_AUTO, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 3);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_QUIET, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 1);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_LOW, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 0);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_MEDLOW, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 5);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_MEDHIGH, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 6);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_HIGH, idxConfig++, 16, MB_FORMAT_BINARY, 255, 1, true, true, 2);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_SETPOINT, idxConfig, 16, MB_FORMAT_UNSIGNED, 255, 1, true, true, 12);

            //FJObjects
            if (configID == -1)
            {
                idxConfig = mExternal.FjObjects.Count;
            }
            else
            {
                idxConfig = configID;
            }

            // General FJ objects take AirUnitID -1. CreateBroadcastSignals and InitializeUnits use
            // that value to recognise them.
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, true, 0, SIG_MBS_FJ_ALL_GATEWAYES, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, true, 2, SIG_MBS_FJ_ALL_S_ERROR, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, true, 3, SIG_MBS_FJ_ALL_S_ERRORCODE, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 4, SIG_MBS_FJ_ALL_C_ON, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 4, SIG_MBS_FJ_ALL_C_OFF, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 5, SIG_MBS_FJ_ALL_C_MODE_AUTO, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 5, SIG_MBS_FJ_ALL_C_MODE_HEAT, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 5, SIG_MBS_FJ_ALL_C_MODE_DRY, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 5, SIG_MBS_FJ_ALL_C_MODE_FAN, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 5, SIG_MBS_FJ_ALL_C_MODE_COOL, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_AUTO, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_QUIET, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_LOW, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_MEDLOW, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_MEDHIGH, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_HIGH, false, -1, false);
            mExternal.CreateFJObject(idxConfig, idxConfig, -1, true, true, false, 7, SIG_MBS_FJ_ALL_C_SETPOINT, false, -1, false);

        }

        /// <summary>
        /// Creates one MBS object whose ConfigID is passed twice, matching the FJ side. Its address
        /// is worked out at creation, so in CUSTOM mode a stored user address is picked up here.
        /// Example description: the indoor ONOFF signal becomes "On/Off (0-Off, 1-On)".
        /// </summary>
        private void CreateFJMBSObject(int unitIdx, int OUIndex, int idxSignal, int idxConfigOffset, int lenBits, int format, int bit, int readWrite,
            bool isFixed, bool isVirtual, int conversionID = -1, bool conversionInverted = false)
        {
            // A signal with no indoor and no outdoor unit is a general signal.
            bool isGeneral = unitIdx == -1 && OUIndex == -1;
            // The active state comes from stored addresses, so it is kept across rebuilds.
            var isActive= AddressesStorer.GetActiveFromUnit(true, idxSignal, unitIdx, OUIndex, -1);
            // The description is the signal name followed by its allowed values in parentheses.
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetSignalName(unitIdx, OUIndex, idxSignal) + " (" + GetAllowedValues(unitIdx, OUIndex, idxSignal) + ")",
                isActive, lenBits, format, GetAddressFromSignal(idxSignal, unitIdx, OUIndex), bit, readWrite, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }

        private int GetAddressFromSignal(int signalIndex, int unitIdx, int ouIndex)
        {
            int address; //Address where the signal is wrote
            // In CUSTOM mode, an address the user stored for this signal and unit overrides the
            // computed one. In FIXED mode the stored table is never consulted here.
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM && AddressesStorer.Contains(signalIndex, unitIdx, ouIndex, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalIndex, unitIdx, ouIndex, -1, true));
            }
            // unitIdx is compared with FjAirUnit.Index, not with the unit's list position.
            if (unitIdx != -1)
            {
                // LegacyIdx is the register offset inside the unit's block of 100. Any signal not
                // listed in the switch stays at offset 0.
                int LegacyIdx = 0; //Not configured yet
                // Example: the MODE signal (index 1) keeps offset 1, FANSPEED_MED (3) shares
                // offset 2, and VANEPOS_UD (4) takes offset 3.
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_IU_ONOFF:
                        LegacyIdx = SIG_MBS_FJ_IU_ONOFF;
                        break;
                    case SIG_MBS_FJ_IU_MODE:
                        LegacyIdx = SIG_MBS_FJ_IU_MODE;
                        break;
                    case SIG_MBS_FJ_IU_FANSPEED:
                        LegacyIdx = SIG_MBS_FJ_IU_FANSPEED;
                        break;
                    case SIG_MBS_FJ_IU_FANSPEED_MED:
                        // Both fan-speed variants share offset 2. A unit only ever has one of
                        // them, chosen by the med flag, so this does not collide.
                        LegacyIdx = SIG_MBS_FJ_IU_FANSPEED;
                        break;
                    case SIG_MBS_FJ_IU_VANEPOS_UD:
                        // From here on each offset is the signal index minus 1. This closes the
                        // gap left by the shared fan-speed slot, so offsets run 0..24 for the 25
                        // indoor signals.
                        LegacyIdx = SIG_MBS_FJ_IU_VANEPOS_UD - 1;
                        break;
                    case SIG_MBS_FJ_IU_VANEPOS_LR:
                        LegacyIdx = SIG_MBS_FJ_IU_VANEPOS_LR - 1;
                        break;
                    case SIG_MBS_FJ_IU_SETPOINT:
                        LegacyIdx = SIG_MBS_FJ_IU_SETPOINT - 1;
                        break;
                    case SIG_MBS_FJ_IU_AMBTEMP:
                        LegacyIdx = SIG_MBS_FJ_IU_AMBTEMP - 1;
                        break;
                    case SIG_MBS_FJ_IU_TEMPLIMIT:
                        LegacyIdx = SIG_MBS_FJ_IU_TEMPLIMIT - 1;
                        break;
                    case SIG_MBS_FJ_IU_HEAT_SETP_UPLIM:
                        LegacyIdx = SIG_MBS_FJ_IU_HEAT_SETP_UPLIM - 1;
                        break;
                    case SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM:
                        LegacyIdx = SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM - 1;
                        break;
                    case SIG_MBS_FJ_IU_COOL_SETP_UPLIM:
                        LegacyIdx = SIG_MBS_FJ_IU_COOL_SETP_UPLIM - 1;
                        break;
                    case SIG_MBS_FJ_IU_COOL_SETP_LOWLIM:
                        LegacyIdx = SIG_MBS_FJ_IU_COOL_SETP_LOWLIM - 1;
                        break;
                    case SIG_MBS_FJ_IU_AUTO_SETP_UPLIM:
                        LegacyIdx = SIG_MBS_FJ_IU_AUTO_SETP_UPLIM - 1;
                        break;
                    case SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM:
                        LegacyIdx = SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM - 1;
                        break;
                    case SIG_MBS_FJ_IU_UNITERROR:
                        LegacyIdx = SIG_MBS_FJ_IU_UNITERROR - 1;
                        break;
                    case SIG_MBS_FJ_IU_ERRORCODE:
                        LegacyIdx = SIG_MBS_FJ_IU_ERRORCODE - 1;
                        break;
                    case SIG_MBS_FJ_IU_FILTERALARM:
                        LegacyIdx = SIG_MBS_FJ_IU_FILTERALARM - 1;
                        break;
                    case SIG_MBS_FJ_IU_ALARM_RST:
                        LegacyIdx = SIG_MBS_FJ_IU_ALARM_RST - 1;
                        break;
                    case SIG_MBS_FJ_IU_COMMERROR:
                        LegacyIdx = SIG_MBS_FJ_IU_COMMERROR - 1;
                        break;
                    case SIG_MBS_FJ_IU_EMGCY:
                        LegacyIdx = SIG_MBS_FJ_IU_EMGCY - 1;
                        break;
                    case SIG_MBS_FJ_IU_RCALLOW_FULL:
                        LegacyIdx = SIG_MBS_FJ_IU_RCALLOW_FULL - 1;
                        break;
                    case SIG_MBS_FJ_IU_RCALLOW_ONOFF:
                        LegacyIdx = SIG_MBS_FJ_IU_RCALLOW_ONOFF - 1;
                        break;
                    case SIG_MBS_FJ_IU_RCALLOW_MODE:
                        LegacyIdx = SIG_MBS_FJ_IU_RCALLOW_MODE - 1;
                        break;
                    case SIG_MBS_FJ_IU_RCALLOW_SETP:
                        LegacyIdx = SIG_MBS_FJ_IU_RCALLOW_SETP - 1;
                        break;
                    case SIG_MBS_FJ_IU_THERMOOFF:
                        LegacyIdx = SIG_MBS_FJ_IU_THERMOOFF - 1;
                        // If no unit has the given Index, Find gives null and IndexOf returns -1,
                        // so the block term is (-1 + 1) * 100 = 0 and the address equals
                        // LegacyIdx.
                        break;
                }
                // Indoor address is (position among indoor units + 1) * 100 + LegacyIdx, so each
                // indoor unit owns a block of 100 registers. Example: the second indoor unit's
                // setpoint gives (1 + 1) * 100 + 5 = 205. The position counts only indoor units in
                // list order, so enabling or disabling a unit does not move the others, but
                // inserting or removing one does.
                address = (mExternal.AirUnits.Where(x => x.IsIndoor).ToList().IndexOf(mExternal.AirUnits.Find(x => x.Index == unitIdx)) + 1) * 100 + LegacyIdx;
            }
            else if (ouIndex != -1)
            {
                // Outdoor address is (position among outdoor units + 1) * 25 + 10000 + signal
                // index. Example: the first outdoor unit's error code gives 1 * 25 + 10000 + 3 =
                // 10028. Blocks are 25 wide and only four signals are used, so they never overlap.
                address = ((mExternal.AirUnits.Where(x => !x.IsIndoor).ToList().IndexOf(mExternal.AirUnits.Find(x => x.Index == ouIndex)) + 1) * 25) + 10000 + signalIndex;
            }
            else
            {
                // General signals use their signal index as the address, which gives 0..16. These
                // sit below the first indoor block, which starts at 100.
                address = signalIndex;
            }

            return address;
        }

        /// <summary>
        /// Branches are tested in this order: both indexes -1 selects the general table, an outdoor
        /// index selects the outdoor table, and everything else, including any indoor index, uses
        /// the indoor table. An unknown signal index returns an empty string, and so do the two
        /// gateway error signals.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalIndex)
        {
            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_ALL_GATEWAYES:
                        return "0-Disable energy saving, 1-Enable energy saving";
                    case SIG_MBS_FJ_ALL_S_ERROR:
                        return "";
                    case SIG_MBS_FJ_ALL_S_ERRORCODE:
                        return "";
                    case SIG_MBS_FJ_ALL_C_ON:
                        return "1-Set the units On";
                    case SIG_MBS_FJ_ALL_C_OFF:
                        return "1-Set the units Off";
                    case SIG_MBS_FJ_ALL_C_MODE_AUTO:
                        return "1-Set Auto Mode";
                    case SIG_MBS_FJ_ALL_C_MODE_HEAT:
                        return "1-Set Heat Mode";
                    case SIG_MBS_FJ_ALL_C_MODE_DRY:
                        return "1-Set Dry Mode";
                    case SIG_MBS_FJ_ALL_C_MODE_FAN:
                        return "1-Set Fan Mode";
                    case SIG_MBS_FJ_ALL_C_MODE_COOL:
                        return "1-Set Cool Mode";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_AUTO:
                        return "1-Set Fan Speed Auto";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_QUIET:
                        return "1-Set Fan Speed Quiet";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_LOW:
                        return "1-Set Fan Speed Low";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_MEDLOW:
                        return "1-Set Fan Speed Med-Low";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_MEDHIGH:
                        return "1-Set Fan Speed Med-High";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_HIGH:
                        return "1-Set Fan Speed High";
                    case SIG_MBS_FJ_ALL_C_SETPOINT:
                        return "x10ºC/ºF";
                    default:
                        return "";
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_OU_S_CAPACITYSAVE:
                        return "0-Not set, 1-100%,2-90%,3-80%,4-70%,5-60%,6-50%,7-40%";
                    case SIG_MBS_FJ_OU_S_FORCEDOFF:
                        return "0-Not forced, 1-Forced off";
                    case SIG_MBS_FJ_OU_S_ERROR:
                        return "0-No error, 1-Error";
                    case SIG_MBS_FJ_OU_S_ERRORCODE:
                        return "0-No error, X-Error";
                    default:
                        return "";
                }
            }
            else
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_IU_ONOFF:
                        return "0-Off, 1-On";
                    case SIG_MBS_FJ_IU_MODE:
                        return "0-Auto,1-Heat,2-Dry,3-Fan,4-Cool";
                    case SIG_MBS_FJ_IU_FANSPEED:
                        return "0-Auto,1-Quiet,2-Low,3-Med,4-High";
                    case SIG_MBS_FJ_IU_FANSPEED_MED:
                        return "0-Auto,1-Quiet,2-Low,3-Med-Low,4-Med-High,5-High";
                    case SIG_MBS_FJ_IU_VANEPOS_UD:
                        return "1-Pos1,2-Pos2,3-Pos3,4-Pos4,10-Swing";
                    case SIG_MBS_FJ_IU_VANEPOS_LR:
                        return "1-Pos1,2-Pos2,3-Pos3,4-Pos4,5-Pos5,10-Swing";
                    case SIG_MBS_FJ_IU_SETPOINT:
                        return "x10ºC/ºF";
                    case SIG_MBS_FJ_IU_AMBTEMP:
                        return "0..63.5ºC/32..147ºF";
                    case SIG_MBS_FJ_IU_TEMPLIMIT:
                        return "0-Invalid, 1-Valid";
                    case SIG_MBS_FJ_IU_HEAT_SETP_UPLIM:
                        return "10..30ºC/50..86ºF";
                    case SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM:
                        return "10..30ºC/50..86ºF";
                    case SIG_MBS_FJ_IU_COOL_SETP_UPLIM:
                        return "10..30ºC/50..86ºF";
                    case SIG_MBS_FJ_IU_COOL_SETP_LOWLIM:
                        return "10..30ºC/50..86ºF";
                    case SIG_MBS_FJ_IU_AUTO_SETP_UPLIM:
                        return "10..30ºC/50..86ºF";
                    case SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM:
                        return "10..30ºC/50..86ºF";
                    case SIG_MBS_FJ_IU_UNITERROR:
                        return "0-No error, 1-Error";
                    case SIG_MBS_FJ_IU_ERRORCODE:
                        return "0-No Error,X-Error";
                    case SIG_MBS_FJ_IU_FILTERALARM:
                        return "0-Normal,1-Alarm";
                    case SIG_MBS_FJ_IU_ALARM_RST:
                        return "1-Reset";
                    case SIG_MBS_FJ_IU_COMMERROR:
                        return "0-No error,1-Error";
                    case SIG_MBS_FJ_IU_EMGCY:
                        return "0-Off,1-On";
                    case SIG_MBS_FJ_IU_RCALLOW_FULL:
                        return "0-Allow,1-Not allow";
                    case SIG_MBS_FJ_IU_RCALLOW_ONOFF:
                        return "0-Allow,1-Not allow";
                    case SIG_MBS_FJ_IU_RCALLOW_MODE:
                        return "0-Allow,1-Not allow";
                    case SIG_MBS_FJ_IU_RCALLOW_SETP:
                        return "0-Allow,1-Not allow";
                    case SIG_MBS_FJ_IU_THERMOOFF:
                        return "0-Thermo Off,1-Thermo On";


                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Uses the same branch order as GetAllowedValues. Both fan-speed variants share the name
        /// "Fan Speed", so only the allowed-value text tells them apart in a description.
        /// </summary>
        private string GetSignalName(int iuIndex, int ouIndex, int signalIndex)
        {
            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_ALL_GATEWAYES:
                        return "Gateway ES";
                    case SIG_MBS_FJ_ALL_S_ERROR:
                        return "Gateway error";
                    case SIG_MBS_FJ_ALL_S_ERRORCODE:
                        return "Gateway error code";
                    case SIG_MBS_FJ_ALL_C_ON:
                        return "On (all the units)";
                    case SIG_MBS_FJ_ALL_C_OFF:
                        return "Off (all the units)";
                    case SIG_MBS_FJ_ALL_C_MODE_AUTO:
                        return "Operation Mode Auto (all the units)";
                    case SIG_MBS_FJ_ALL_C_MODE_HEAT:
                        return "Operation Mode Heat (all the units)";
                    case SIG_MBS_FJ_ALL_C_MODE_DRY:
                        return "Operation Mode Dry (all the units)";
                    case SIG_MBS_FJ_ALL_C_MODE_FAN:
                        return "Operation Mode Fan (all the units)";
                    case SIG_MBS_FJ_ALL_C_MODE_COOL:
                        return "Operation Mode Cool (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_AUTO:
                        return "Fan Speed Auto (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_QUIET:
                        return "Fan Speed Quiet (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_LOW:
                        return "Fan Speed Low (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_MEDLOW:
                        return "Fan Speed Med-Low (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_MEDHIGH:
                        return "Fan Speed Med-High (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_HIGH:
                        return "Fan Speed High (all the units)";
                    case SIG_MBS_FJ_ALL_C_SETPOINT:
                        return "Temperature Setpoint (all units)";
                    default:
                        return "";
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_OU_S_CAPACITYSAVE:
                        return "Capacity save";
                    case SIG_MBS_FJ_OU_S_FORCEDOFF:
                        return "Forced Off";
                    case SIG_MBS_FJ_OU_S_ERROR:
                        return "Error";
                    case SIG_MBS_FJ_OU_S_ERRORCODE:
                        return "Error code";
                    default:
                        return "";
                }
            }
            else
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_IU_ONOFF:
                        return "On/Off";
                    case SIG_MBS_FJ_IU_MODE:
                        return "Operation Mode";
                    case SIG_MBS_FJ_IU_FANSPEED:
                        return "Fan Speed";
                    case SIG_MBS_FJ_IU_FANSPEED_MED:
                        return "Fan Speed";
                    case SIG_MBS_FJ_IU_VANEPOS_UD:
                        return "Vane Position U-D";
                    case SIG_MBS_FJ_IU_VANEPOS_LR:
                        return "Vane Position L-R";
                    case SIG_MBS_FJ_IU_SETPOINT:
                        return "Temperature Setpoint";
                    case SIG_MBS_FJ_IU_AMBTEMP:
                        return "Ambient Temperature (x10)";
                    case SIG_MBS_FJ_IU_TEMPLIMIT:
                        return "Temperature Limit Valid";
                    case SIG_MBS_FJ_IU_HEAT_SETP_UPLIM:
                        return "Heat Setpoint Up Limit (x10)";
                    case SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM:
                        return "Heat Setpoint Low Limit (x10)";
                    case SIG_MBS_FJ_IU_COOL_SETP_UPLIM:
                        return "Cool Setpoint Up Limit (x10)";
                    case SIG_MBS_FJ_IU_COOL_SETP_LOWLIM:
                        return "Cool Setpoint Low Limit (x10)";
                    case SIG_MBS_FJ_IU_AUTO_SETP_UPLIM:
                        return "Auto Setpoint Up Limit (x10)";
                    case SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM:
                        return "Auto Setpoint Low Limit (x10)";
                    case SIG_MBS_FJ_IU_UNITERROR:
                        return "Unit Error";
                    case SIG_MBS_FJ_IU_ERRORCODE:
                        return "Unit Error code";
                    case SIG_MBS_FJ_IU_FILTERALARM:
                        return "Filter Alarm";
                    case SIG_MBS_FJ_IU_ALARM_RST:
                        return "Filter Alarm Reset";
                    case SIG_MBS_FJ_IU_COMMERROR:
                        return "Communication Error IU";
                    case SIG_MBS_FJ_IU_EMGCY:
                        return "Emergency";
                    case SIG_MBS_FJ_IU_RCALLOW_FULL:
                        return "Allow full control from RC";
                    case SIG_MBS_FJ_IU_RCALLOW_ONOFF:
                        return "Allow On/Off from RC";
                    case SIG_MBS_FJ_IU_RCALLOW_MODE:
                        return "Allow Mode from RC";
                    case SIG_MBS_FJ_IU_RCALLOW_SETP:
                        return "Allow Setpoint from RC";
                    case SIG_MBS_FJ_IU_THERMOOFF:
                        return "Thermo Off";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Check if it's necessary to recreate signals from projVersion (project version) of xml to Jalvirix current version.
        /// This method is intended to be called BEFORE parsing ProtocolXML.
        /// </summary>
        /// <param name="projVersion">Project's version. If Version 0.0.0.0 is passed, this will always recreate new signals</param>
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Special recreation for legacy HVAC
        /// </summary>
        private void RecreateSignalsFromLegacy(object sender, MyEventArgs e)
        {
            // sender carries the units as read from the legacy project, and Args[0] carries them
            // after parsing. The parsed list becomes the active unit list.
            List<FjAirUnit> legacyUnits = (List<FjAirUnit>)sender;
            List<FjAirUnit> legacyParsedUnits = (List<FjAirUnit>)e.Args[0];

            mExternal.AirUnits = new List<FjAirUnit>();
            foreach (FjAirUnit newUnit in legacyParsedUnits)
            {
                mExternal.AirUnits.Add(new FjAirUnit(newUnit));
            }

            // InitializeConversions replaces the filters, operations and remappings before the
            // signals are regenerated.
            InitializeConversions();

            // ToList takes new list objects before InitializeUnitsConfig clears the live lists, so
            // the user's old objects stay reachable for the restore.
            List<MbsObject> _userMBSObjects = mInternal.MbsObjects.ToList();
            List<FJObject> _userFJObjects = mExternal.FjObjects.ToList();

            // This clears and regenerates every signal, so addresses, names and conversions go
            // back to their defaults.
            InitializeUnitsConfig();
            RestoreUserConfigLegacy(_userMBSObjects, _userFJObjects, legacyUnits, legacyParsedUnits);
        }

        /// <summary>
        /// oldUnits is indexed by the old AirUnitID, so it must be in the order the old signals
        /// were built with. Matching of the regenerated signals uses newUnit.Index.
        /// </summary>
        private void RestoreUserConfigLegacy(List<MbsObject> _userMBSObjects, List<FJObject> _userFJObjects, List<FjAirUnit> oldUnits, List<FjAirUnit> newUnits)
        {
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                FjAirUnit oldUnit;
                FjAirUnit newUnit = null;

                int hvacUnitIndex = _userFJObjects[i].AirUnitID;
                if (hvacUnitIndex != -1)
                {
                    // A general signal (AirUnitID -1) skips unit matching and keeps newUnit null.
                    oldUnit = oldUnits[hvacUnitIndex];

                    // Each legacy unit is matched to its parsed counterpart by description,
                    // enabled flag, RefrigID, UnitID and indoor flag. If there is no match, the
                    // old AirUnitID is used as it stands.
                    newUnit = newUnits.Find(x => x.Description == oldUnit.Description && x.Enabled == oldUnit.Enabled && x.RefrigID == oldUnit.RefrigID && x.UnitID == oldUnit.UnitID && x.IsIndoor == oldUnit.IsIndoor);
                }

                int idxChange = -1;
                if (newUnit != null)
                {
                    // Looks in the regenerated lists for the same signal on the matched unit,
                    // comparing signal spec index, signal index and the indoor flag.
                    idxChange = mExternal.FjObjects.FindIndex(x => (x.AirUnitID == newUnit.Index)
                                                                && (x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex)
                                                                && (x.SignalIndex == _userFJObjects[i].SignalIndex)
                                                                && (x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal));
                }
                else
                {
                    idxChange = mExternal.FjObjects.FindIndex(x => (x.AirUnitID == _userFJObjects[i].AirUnitID)
                                                                && (x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex)
                                                                && (x.SignalIndex == _userFJObjects[i].SignalIndex)
                                                                && (x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal));
                }

                // Only the enabled flag of the user's old signal is carried over. Signals with no
                // counterpart are dropped.
                if (idxChange != -1)
                {
                    MbsObject Obj = new MbsObject(mInternal.MbsObjects[idxChange]);
                    Obj.IsEnabled = _userMBSObjects[i].IsEnabled;
                    mInternal.MbsObjects[idxChange] = Obj;
                }
            }
        }

        /// <summary>
        /// Same as the legacy path but with no unit remapping. The units stay as they are, so
        /// AirUnitIDs are compared directly.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            //Initialice conversions, mappings and filters
            InitializeConversions();

            //Save FJ and MBS Objects temporarily to restore its values
            List<MbsObject> _userMBSObjects = mInternal.MbsObjects.ToList();
            List<FJObject> _userFJObjects = mExternal.FjObjects.ToList();

            InitializeUnitsConfig();

            RestoreUserConfig(_userMBSObjects, _userFJObjects);
        }

        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<FJObject> _userFJObjects)
        {
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                // Matches on unit, signal spec and signal index. Only IsEnabled is restored, and
                // every other field keeps its regenerated value.
                int idxChange = mExternal.FjObjects.FindIndex(x => (x.AirUnitID == _userFJObjects[i].AirUnitID)
                                                                && (x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex)
                                                                && (x.SignalIndex == _userFJObjects[i].SignalIndex));

                // A user signal with no regenerated counterpart, for example one from a unit that
                // is now disabled, is dropped.
                if (idxChange != -1)
                {
                    MbsObject Obj = new MbsObject(mInternal.MbsObjects[idxChange]);
                    Obj.IsEnabled = _userMBSObjects[i].IsEnabled;
                    mInternal.MbsObjects[idxChange] = Obj;
                }
            }
        }

        /// <summary>
        /// Filters are left empty after this call. Operation IDs 0..14 are the ones referenced by
        /// the conversionID arguments in the Create...WithParams methods.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            //// Operations
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 4, 0, 0));      //Energy saving (module - value)
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 4, 0, 0));       //Energy saving (value - module)

            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 4, 0, 0));       //Mode Atomatic (module - value)
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 4, 0, 0));       //Mode Heat (module - value)
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 4, 0, 0));       //Mode Dry (module - value)
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 4, 0, 0));       //Mode Fan (module - value)
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 4, 0, 0));       //Mode Cool (module - value)

            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 7, 0, 0, 0));       //Fan speed Auto (module - value)
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 8, 0, 0, 0));       //Fan speed Quiet (module - value)
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 9, 0, 0, 0));       //Fan speed Low (module - value)
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 10, 0, 0, 0));      //Fan speed Med-Low (module - value)
            mOperations.Add(JalvirixConversion.CreateConversion(11, ConversionType.LUT_REMAP, 11, 0, 0, 0));      //Fan speed Med-High (module - value)
            // This is the only arithmetic operation. It is shared by the setpoint, temperature and
            // limit signals and corresponds to their "x10" descriptions.
            mOperations.Add(JalvirixConversion.CreateConversion(12, ConversionType.ARITH, -1, 1, 0, 0));      //Value Celsius*10

            // The third argument of each LUT_REMAP operation matches a remapping ID below. For
            // example, operation 13 carries 12 and operation 14 carries 13.
            mOperations.Add(JalvirixConversion.CreateConversion(13, ConversionType.LUT_REMAP, 12, 0, 0, 0));      //Vane Pos UD
            mOperations.Add(JalvirixConversion.CreateConversion(14, ConversionType.LUT_REMAP, 13, 0, 0, 0));      //Vane Pos LR

            //// Mappings
            mRemappings.Clear();
            // ON_OFF
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 1, 0, 0, new float[1] { 1 }, new float[1] { 0 }));                                //Off
            // mRemappings is the same list that CreateConversionsTable later assigns to
            // ActiveMappings.
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 1, 0, 0, new float[1] { 1 }, new float[1] { 4 })); //On

            // MODE
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 1, 0, 0, new float[1] { 1 }, new float[1] { 1 })); //Mode Auto
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0, 0, new float[1] { 1 }, new float[1] { 3 })); //Mode Heat
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 1, 0, 0, new float[1] { 1 }, new float[1] { 2 })); //Mode Dry
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0, 0, new float[1] { 1 }, new float[1] { 5 })); //Mode Fan
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0, 0, new float[1] { 1 }, new float[1] { 6 })); //Mode Cool

            // FANSPEED
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 5, 0, 0, new float[5] { 0, 1, 2, 3, 4 }, new float[5] { 4, 1, 3, 2, 0 })); //FanSpeed Automatic
            // In each remapping, the second argument equals the length of the two arrays, so each
            // input position pairs with the output at the same position.
            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 5, 0, 0, new float[5] { 0, 1, 2, 3, 4 }, new float[5] { 3, 4, 0, 2, 1 })); //FanSpeed Quiet
            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 6, 0, 0, new float[6] { 0, 1, 2, 3, 4, 5 }, new float[6] { 3, 4, 0, 5, 6, 1 })); //FanSpeed Low
            mRemappings.Add(JalvirixConversion.CreateRemapping(10, 5, 0, 0, new float[5] { 1, 2, 3, 4, 10 }, new float[5] { 0, 1, 2, 3, 4 })); //FanSpeed Med-Low
            mRemappings.Add(JalvirixConversion.CreateRemapping(11, 6, 0, 0, new float[6] { 1, 2, 3, 4, 5, 10 }, new float[6] { 0, 1, 2, 3, 4, 5 })); //FanSpeed Med-High

            // VANE UD & LR
            mRemappings.Add(JalvirixConversion.CreateRemapping(12, 2, 0, 0, new float[2] { 0, 1 }, new float[2] { 1, 0 })); //Vane Position UD
            mRemappings.Add(JalvirixConversion.CreateRemapping(13, 2, 0, 0, new float[2] { 0, 1 }, new float[2] { 0, 1 }));   //Vane Position LR
        }

        private int CalculteIdToInsert(int selectedUnit)
        {
            // Uses the unit's Index and not its list position, so units must be indexed in list
            // order for the insertion point to be correct.
            List<FJObject> affectedObjects = mExternal.FjObjects.Where(x => x.AirUnitID < selectedUnit).ToList();
            // With no object below the given unit, the block goes to ConfigID 0.
            if (affectedObjects.Count == 0)
            {
                return 0;
            }
            else
            {
                // Example: general signals 0..16 and unit 0 at 17..41 give, for unit Index 1, a
                // highest ConfigID of 41 among AirUnitID < 1, so the block starts at 42.
                return affectedObjects.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
            }
        }

        private void InitializeUnitsConfig()
        {
            // The mutex is held while both lists are empty and being rebuilt, so the grid is never
            // populated from a partial set. It is released before the grid events are raised.
            UpdateSignalsMutex.WaitOne();
            // Both lists are emptied together so they stay aligned. Unit blocks are then rebuilt
            // from scratch.
            mInternal.MbsObjects.Clear();
            mExternal.FjObjects.Clear();

            // General signals are created first, at ConfigID 0. Unit blocks are then inserted
            // after them in unit order.
            CreateBroadcastSignals(0);

            // CreateUnitSignals is called while the mutex is held. The calls shown here do not
            // take the mutex themselves.
            for (int i = 0; i < mExternal.AirUnits.Count; i++)
            {
                if (mExternal.AirUnits[i].Enabled)
                {
                    CreateUnitSignals(mExternal.AirUnits[i]);
                }
            }
            // The mutex is released before the grid event, so the grid handler can take it to
            // repopulate.
            UpdateSignalsMutex.ReleaseMutex();
            UpdateSignalsGridView("", new EventArgs());
            UpdateNeedSave("", new EventArgs());

        }

        public void CreateBroadcastSignals(int configIDOffset = 0)
        {
            // General signals are created only if none exist, so repeated calls do not duplicate
            // them.
            if (mExternal.FjObjects.Where(x => x.AirUnitID == -1).ToList().Count == 0)
            {
                // The general block is 17 signals, which is COUNT_GENERAL_SIGNALS.
                int signalsToAdd = 0;
                //Get signals to add when creating general object
                signalsToAdd = GetSignalsToAdd(null);

                // Increment IdxConfig after the selected Unit
                mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
                // With offset 0 the shift starts from -1, so existing objects move up by 17 and
                // the general block can take 0..16.
                mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);

                // The block is created at configIDOffset, inside the range that was just freed.
                CreateGeneralSignalsWithParams(configIDOffset);

                //Order signals by ID
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.FjObjects = mExternal.FjObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        #endregion

        /// <summary>
        /// indexOfColumns tells each half where its columns start in the combined row. The external
        /// half starts at mInternal.ColumnsCount.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> listVisibCols = new List<int>();

            int indexOfColumns = 0;
            mInternal.GetVisibleColumns(listVisibCols, indexOfColumns);

            indexOfColumns = indexOfColumns + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(listVisibCols, indexOfColumns);

            return listVisibCols;
        }

        /// <summary>
        /// The extra headers are added only when conversions are enabled, matching the cells
        /// PopulateExtraParameters appends.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> dList = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                dList.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return dList;
        }

        /// <summary>
        /// The control must be a frmInternalMBS. Any other type makes the cast throw.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS frmInt = (frmInternalMBS)_form;
            mInternal.LoadFormOptions(frmInt);
        }


        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalFj frmExt = (frmExternalFj)_form;
            // _mComm is null unless InitializeExternalComms has run first.
            mExternal.LoadFormOptions(frmExt, _mComm, false);
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            // The comm object is kept here so LoadExternalConfigOptions can pass it on later.
            frmExternalFj frmExt = (frmExternalFj)frmExternal;
            _mComm = commObject;
            frmExt.InitializeComms(_mComm);
            // The form receives the current unit limits, which UpdateProjectLicense sets to 16
            // each.
            frmExt.InitializeLicense(mExternal.MaxIndoorUnits, mExternal.MaxOutdoorUnits);
        }

        /// <summary>
        /// Both write checks forward the object index unchanged to their own half.
        /// </summary>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            //Hide unnused fields
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            // Register auto-enumeration from the signals tab is wired to AutoEnumRegister.
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            // sender is an AutoEnumStruct holding the start value and the increment, and Args[0]
            // holds the selected cells.
            AutoEnumStruct eventArgs = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];

            // The save flag is raised only if mInternal reports that it changed registers.
            if (!mInternal.AutoEnumRegisters(eventArgs.StartIndex, eventArgs.Increment, selectedCells))
            {
                return;
            }

            UpdateNeedSave(sender, e);
            return;
        }

        /// <summary>
        /// Check if a column should allow to individually changing one cell
        /// </summary>
        /// <param name="columnIndex">Column you wanna check</param>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool CanMultipleEdit = true;
            // Columns past both the internal and external ranges default to allowing multi-edit.
            if (columnIndex < mInternal.ColumnsCount)
            {
                CanMultipleEdit = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                CanMultipleEdit = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return CanMultipleEdit;
        }

        /// <summary>
        /// Every object counts as enabled here, so only each object's own flags filter it.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        /// <summary>
        /// Only mInternal decides, and columnIndex is passed as the full-row index.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;
            return true;
        }

        /// <summary>
        /// Rows are fixed because they come from the unit configuration and cannot be inserted by
        /// the user.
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
        /// AirUnitID is used here as a position in AirUnits. IntesisFj is given SignalIndex,
        /// whereas GetInternalDiagnosticTooltip uses SignalSpecIndex.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            int _OUIndex = -1, _IUIndex = -1;
            // AirUnitID -1 leaves both indexes at -1, which selects the general allowed-value
            // texts.
            if (mExternal.FjObjects[objIndex].AirUnitID != -1)
            {
                if (mExternal.AirUnits[mExternal.FjObjects[objIndex].AirUnitID].IsIndoor)
                {
                    _IUIndex = mExternal.FjObjects[objIndex].AirUnitID;
                }
                else
                {
                    _OUIndex = mExternal.FjObjects[objIndex].AirUnitID;
                }
            }

            return IntesisFj.GetSignalAllowedValues(mExternal.FjObjects[objIndex].SignalIndex, _IUIndex, _OUIndex);

        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {

            // Indoor signals pass their unit as the indoor index and all others pass it as the
            // outdoor index. General signals reach the outdoor branch with -1 and so fall through
            // to the indoor table.
            if (mExternal.FjObjects[objIndex].IsIndoorSignal)
                return GetAllowedValues(mExternal.FjObjects[objIndex].AirUnitID, -1, mExternal.FjObjects[objIndex].SignalSpecIndex);
            else
                return GetAllowedValues(-1, mExternal.FjObjects[objIndex].AirUnitID, mExternal.FjObjects[objIndex].SignalSpecIndex);
        }
        /// <summary>
        /// Example: objIndex 17, the first row of the unit with AirUnitID 0, compared with
        /// lastIndex 16, a general row with AirUnitID -1, returns true. An out-of-range lastIndex
        /// throws, is logged, and gives false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An index equal to the list length marks the end of the list, where no border is
                // drawn.
                if (objIndex == mExternal.FjObjects.Count)
                    return false;

                // A border is drawn where the AirUnitID changes, which separates each unit's block
                // in the table.
                if (mExternal.FjObjects[objIndex].AirUnitID != mExternal.FjObjects[lastIndex].AirUnitID)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Raw forwarders: tempDataRow must already hold only that half's cells, with column
        /// indexes relative to that half.
        /// </summary>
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
            errorMessage = "";
            RowValidation dmr;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out dmr);
            }
            else
            {
                if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                {
                    // External columns are rebased to start at 0 before validation. Columns beyond
                    // both ranges are always accepted.
                    return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out dmr);
                }
            }
            return true;
        }

        /// <summary>
        /// objCfgId is used as an index into both object lists.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                // With HideDisabledRows set, a row is shown only when both its device and its
                // object are enabled.
                row.Visible = mExternal.IsEnabledDevice(mExternal.FjObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
            }else row.Visible = true;
        }

        /// <summary>
        /// Returns the array of hidden columns
        /// </summary>
        public override int[] GetInternalIdxToHide()
        {
            // A new array is returned on every call. 8 is an internal column index.
            return new int[] { 8 };
        }

        #region Export Template functions
        /// <summary>
        /// Fixed answers used by the export template.
        /// </summary>
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;
        public override string[] GetInformationGateway => new[] { "*Some extra features are only available for S700 products" };

        /// <summary>
        /// The licence list comes from mExternal for the KTS platform, whatever isDualTemplate is.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        /// <summary>
        /// A single fixed order code is returned, whatever isDualTemplate is.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new[]{
                "INMBSFGLxxxO000"};
        }
        #endregion
    }
}
