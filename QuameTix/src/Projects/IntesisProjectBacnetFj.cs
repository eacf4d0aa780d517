/*
 * Joins a BACnet server side (mInternal) and an FJ air-unit side (mExternal) into one gateway
 * project. Each configured signal is a pair of objects at the same position in
 * mInternal.BacObjects and mExternal.FjObjects, and the add, delete and reorder paths shown here
 * keep both lists sorted by ConfigID so that position and ConfigID match. Unit events from the
 * external form create or delete fixed blocks of signals per air unit: 38 per indoor unit and 8
 * per outdoor unit. A block of 9 general signals with AirUnitID -1 sits first. Grid rows hold the
 * internal columns first and the external columns after them, and PreXBLActions cross-links the
 * enabled objects of both sides before XBL generation.
 */
using ClosedXML.Excel;
using QuameTix.Common;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.FJ;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TextButton;
using static QuameTix.Protocols.FJ.Resources;

namespace QuameTix.Projects
{
    public class IntesisProjectBacnetFj : IntesisProject
    {
        /// <summary>
        /// BACnet server side of the project; owns BacObjects, whose index i pairs with
        /// mExternal.FjObjects[i].
        /// </summary>
        public InternalBacNet mInternal { get; set; }
        /// <summary>
        /// FJ side of the project; owns AirUnits and FjObjects. FjObjects[i].AirUnitID is a
        /// position in AirUnits, or -1 for general signals.
        /// </summary>
        public ExternalFj mExternal { get; set; }

        /// <summary>
        /// Signal indexes for the general (AirUnitID -1) block, in creation order;
        /// CreateGeneralSignalsWithParams makes exactly these nine, matching COUNT_GENERAL_SIGNALS.
        /// </summary>
        private const int SIG_BAC_FJ_ALL_C_GATEWAYES = 0;
        private const int SIG_BAC_FJ_ALL_S_GATEWAYES = 1;
        private const int SIG_BAC_FJ_ALL_S_ERROR = 2;
        private const int SIG_BAC_FJ_ALL_S_ERRORCODE = 3;
        private const int SIG_BAC_FJ_ALL_C_ONOFF = 4;
        private const int SIG_BAC_FJ_ALL_C_MODE = 5;
        private const int SIG_BAC_FJ_ALL_C_FANSPEED = 6;
        private const int SIG_BAC_FJ_ALL_C_SETPOINT = 7;
        private const int SIG_BAC_FJ_ALL_S_DISABLE = 8;

        /// <summary>
        /// Signal indexes for one indoor unit, 0 through 37; CreateIndoorSignals creates them in
        /// this order, so the count of 38 must stay equal to COUNT_IU_SIGNALS.
        /// </summary>
        private const int SIG_BAC_FJ_IU_S_EXIST = 0;
        private const int SIG_BAC_FJ_IU_C_ONOFF = 1;
        private const int SIG_BAC_FJ_IU_S_ONOFF = 2;
        private const int SIG_BAC_FJ_IU_C_OPMODE = 3;
        private const int SIG_BAC_FJ_IU_S_OPMODE = 4;
        private const int SIG_BAC_FJ_IU_C_FANSPEED = 5;
        private const int SIG_BAC_FJ_IU_S_FANSPEED = 6;
        private const int SIG_BAC_FJ_IU_C_AIRFLOWVT = 7;
        private const int SIG_BAC_FJ_IU_S_AIRFLOWVT = 8;
        private const int SIG_BAC_FJ_IU_C_AIRFLOWHZ = 9;
        private const int SIG_BAC_FJ_IU_S_AIRFLOWHZ = 10;
        private const int SIG_BAC_FJ_IU_C_SETPOINT = 11;
        private const int SIG_BAC_FJ_IU_S_SETPOINT = 12;
        private const int SIG_BAC_FJ_IU_S_AMBTEMP = 13;
        private const int SIG_BAC_FJ_IU_C_RC_PROHIBIT = 14;
        private const int SIG_BAC_FJ_IU_S_RC_PROHIBIT = 15;
        private const int SIG_BAC_FJ_IU_C_THERMOSTAT_OFF = 16;
        private const int SIG_BAC_FJ_IU_S_THERMOSTAT_OFF = 17;
        private const int SIG_BAC_FJ_IU_C_RESET_FILTER = 18;
        private const int SIG_BAC_FJ_IU_S_FILTERSIGN = 19;
        private const int SIG_BAC_FJ_IU_S_EMERGENCY = 20;
        private const int SIG_BAC_FJ_IU_S_ERROR = 21;
        private const int SIG_BAC_FJ_IU_S_ERRORCODE = 22;
        private const int SIG_BAC_FJ_IU_C_TEMPLIMVALID = 23;
        private const int SIG_BAC_FJ_IU_S_TEMPLIMVALID = 24;
        private const int SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM = 25;
        private const int SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM = 26;
        private const int SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM = 27;
        private const int SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM = 28;
        private const int SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM = 29;
        private const int SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM = 30;
        private const int SIG_BAC_FJ_IU_C_COOLTEMP_HILIM = 31;
        private const int SIG_BAC_FJ_IU_S_COOLTEMP_HILIM = 32;
        private const int SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM = 33;
        private const int SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM = 34;
        private const int SIG_BAC_FJ_IU_C_HEATTEMP_HILIM = 35;
        private const int SIG_BAC_FJ_IU_S_HEATTEMP_HILIM = 36;
        private const int SIG_BAC_FJ_IU_S_MANAGED_MODE = 37;

        /// <summary>
        /// Signal indexes for one outdoor unit, 0 through 7, matching COUNT_OU_SIGNALS and the
        /// eight calls in CreateOutdoorSignals.
        /// </summary>
        private const int SIG_BAC_FJ_OU_C_CAPACITY_SAVE = 0;
        private const int SIG_BAC_FJ_OU_S_CAPACITY_SAVE = 1;
        private const int SIG_BAC_FJ_OU_C_FORCED_OFF = 2;
        private const int SIG_BAC_FJ_OU_S_FORCED_OFF = 3;
        private const int SIG_BAC_FJ_OU_C_LOW_NOISE_OP = 4;
        private const int SIG_BAC_FJ_OU_S_LOW_NOISE_OP = 5;
        private const int SIG_BAC_FJ_OU_S_ERROR = 6;
        private const int SIG_BAC_FJ_OU_S_ERROR_CODE = 7;

        private const string ERROR_MAXOBJECTS = "MAXOBJECTS";

        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;
        /// <summary>
        /// Communication object stored by InitializeExternalComms and later handed to
        /// mExternal.LoadFormOptions; it stays null until InitializeExternalComms has run.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// Block sizes used by CreateUnitSignals and CreateBroadcastSignals to shift ConfigIDs
        /// before inserting. If a signal is added to or removed from a Create*Signals method, the
        /// matching count here must change with it, or the shifted gap and the created block no
        /// longer line up.
        /// </summary>
        public const int COUNT_IU_SIGNALS = 38;
        public const int COUNT_OU_SIGNALS = 8;
        public const int COUNT_GENERAL_SIGNALS = 9;

        /// <summary>
        /// Sets up both sides and subscribes to the internal side's events so that they come back
        /// out as this project's own events. AddressesStorer is created before any signal, because
        /// CreateFJBacNetObject and GetBACInstanceFromFJUnit read it.
        /// </summary>
        public IntesisProjectBacnetFj(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();

            mInternal = new InternalBacNet(initializeForm);
            // Two different internal events are routed to the same UpdateSignals forwarder, so
            // either one causes a full grid refresh.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;
            // ForceName is set on the internal side so its naming follows the fixed names produced
            // by GetBACNameFromIndex.
            mInternal.ForceName = true;

            mExternal = new ExternalFj(initializeForm);

            // Adds one OEM code to the base class list.
            OemCodes.Add(0x01);
        }

        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;

        public override AppId ApplicationID => AppId.UTY_VBGX;

        #region XML Functions
        /// <summary>
        /// XML load and save pass the node straight to the matching side; this class adds nothing
        /// to the XML of either side.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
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

        #region XBL Actions
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }
        /// <summary>
        /// The external node is built with -1 as the third argument.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }
        /// <summary>
        /// Prepares both sides for XBL generation. It collects the active signal pairs into enabled
        /// lists, sorts the BACnet list by ObjectID, and links each enabled BACnet object to its FJ
        /// object through ExternalID values. It then rebuilds the alarm, conversion and state
        /// tables. It returns false with a generic message if anything throws.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            // Cleared first so that a successful run returns an empty message.
            messageError = "";

            try
            {
                // Every run starts from new lists, so repeated generations never add to entries
                // left by an earlier run or by CheckLicense.
                mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                mInternal.ErrorSignals = new List<BACNetSrvObject>();
                mExternal.EnabledIndoorUnits = new List<FjAirUnit>();
                mExternal.EnabledOutdoorUnits = new List<FjAirUnit>();
                mExternal.EnabledFJObjects = new List<FJObject>();

                // Copies each active pair into the enabled lists. Both copies get the same
                // ExternalID, their position in the enabled lists. For example, if the active
                // objects sit at positions 0, 3 and 5, they get ExternalIDs 0, 1 and 2 on both
                // sides.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    if (mInternal.BacObjects[i].Active)
                    { 
                        BACNetSrvObject bo = new BACNetSrvObject(mInternal.BacObjects[i]);
                        bo.ExternalID = (short)mInternal.EnabledBacObjects.Count;
                        mInternal.EnabledBacObjects.Add(bo);
                        mExternal.EnabledFJObjects.Add(
                            new FJObject(mExternal.FjObjects[i])
                            { ExternalID = (short)mExternal.EnabledFJObjects.Count });
                    }
                }

                // Rebuilt here and again after the tables below; each call starts
                // ActiveConversions and ActiveMappings from empty lists.
                CreateConversionsTable();
                mExternal.MountUnitsArray();

                // After this sort, a BACnet entry's position no longer matches its FJ partner. Its
                // ExternalID still holds the FJ enabled index set above, and the next loops rely
                // on that.
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
                // Fills BacObjectIdTable from the sorted list; the loop below reads it.
                mInternal.FillBacOnbjectAuxTable();

                // Writes into each linked FJ object its position in BacObjectIdTable. Entries with
                // ExternalID -1 have no FJ partner and are skipped. For example, a table entry at
                // position 4 with ExternalID 1 sets EnabledFJObjects[1].ExternalID to 4.
                for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                {
                    int extId = mInternal.BacObjectIdTable[i].ExternalID;
                    if (extId != -1)
                    { 
                        mExternal.EnabledFJObjects[extId].ExternalID = (short)i;
                    }
                }

                //get final external address in EnabledFJ array , the XBL array
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    // Builds a new object from the enabled entry and reads its FJ partner through
                    // ExternalID, which is still the FJ enabled index at this point. It then
                    // replaces ExternalID with the value IntesisFj.ConstructFJExternalID derives
                    // from that FJ object and stores the result back at the same position.
                    BACNetSrvObject boCopy = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    FJObject fjCopy = mExternal.EnabledFJObjects[boCopy.ExternalID];
                    boCopy.ExternalID = IntesisFj.ConstructFJExternalID(fjCopy, false);
                    mInternal.EnabledBacObjects[i] = boCopy;
                }

                // The procedure ID counter restarts at 0 before the alarm and fault tables are
                // built, so each generation numbers them from the same start.
                mInternal.ProcIdGenerator = 0;
                mInternal.CreateAlarmFaultTables();
                CreateConversionsTable();
                mInternal.CreateStatesTable();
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
        /// Resets the active conversion and mapping lists and lets the internal side fill
        /// ActiveConversions from the project filters and operations. Exceptions are logged and not
        /// passed on, so PreXBLActions goes on even if this step fails.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }


        /// <summary>
        /// Puts BacObjects back into ConfigID order after generation, so that list position and
        /// ConfigID agree again for the grid and edit code that indexes by either. Only the BACnet
        /// list is sorted here.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();

                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_postXBLActions;
                return false;
            }
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The check short-circuits: the external side is checked only when the internal one
            // passes, and messageError holds the text of whichever check ran last.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;

            return false;
        }

        /// <summary>
        /// xblInfo must hold the BACnet node at position 2 and the FJ node at position 3. A shorter
        /// list or a different element type throws, which is logged, and the method returns false.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
                mExternal.UpdateFJParametersFromXBL((XblNode)xblInfo[3]);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
            return true;
        }
        #endregion

        #region License methods

        /// <summary>
        /// Any string that parses as an integer sets the same fixed limits, whatever its value:
        /// 10000 objects per side and 128 indoor and 128 outdoor units. A non-numeric string leaves
        /// the limits as they were.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (Int32.TryParse(appLicense, out int val))
            {
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;
                mExternal.MaxIndoorUnits = 128;
                mExternal.MaxOutdoorUnits= 128;
            }
        }

        public override int GetMaxLicense()
        {
            // Fixed value; it matches the unit limits set in UpdateProjectLicense.
            return 128;
        }
        /// <summary>
        /// Counts BACnet objects whose Active flag is set. Whether their air unit is enabled is not
        /// considered.
        /// </summary>
        public override int GetActiveSignals()
        {
            int numEnabled = 0;
            foreach (var obj in mInternal.BacObjects)
                if (obj.Active) numEnabled++;
            return numEnabled;
        }
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Returns "-" for every license string.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            return "-";
        }

        #endregion

        #region View methods

        /// <summary>
        /// Validates an edited grid row by splitting it into its two halves. The first
        /// GetInternalCols().Count cells go to mInternal.CheckThisRow and the next
        /// GetExternalCols().Count cells go to mExternal.CheckThisRow, each as cloned cells in a
        /// temporary row. The checked values and ReadOnly flags are copied back, and
        /// CheckThisRowSpecific then locks the fixed columns again. It returns null as soon as
        /// either side reports the row as incorrect.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            // newDataRow is the caller's row object and not a copy, so every write below changes
            // oldDataRow as well. If the external check fails, the internal half has already been
            // written back.
            DataGridViewRow newDataRow = oldDataRow;
            DataGridViewRow tempDataRow = new DataGridViewRow();
            /* Check internal visible values */
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // ReadOnly is cleared on the source cell and on its clone so the side checks can
                // change any value. CheckThisRowSpecific restores the locks at the end.
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell temporalCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                temporalCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(temporalCell);
                temporalCell.ReadOnly = false;
            }
            // The internal check may return a different row object, so the copy-back below reads
            // from its result.
            tempDataRow = mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
            if (!isCorrect)
                return null;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                newDataRow.Cells[i].Value = tempDataRow.Cells[i].Value;
                newDataRow.Cells[i].ReadOnly = tempDataRow.Cells[i].ReadOnly;
            }

            /* Check external visible values */
            tempDataRow = new DataGridViewRow();
            // External cells start right after the internal ones. With 10 internal and 6 external
            // columns, cells 10 to 15 are copied into positions 0 to 5 of the temporary row.
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell temporalCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                temporalCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(temporalCell);
                temporalCell.ReadOnly = false;
            }
            // The changed column is shifted into the external range. With 10 internal columns, an
            // edit in grid column 12 reaches the external side as 2, and an edit in internal
            // column 3 arrives as -7.
            tempDataRow = mExternal.CheckThisRow(tempDataRow, (indexChanged - mInternal.GetInternalCols().Count), ref isCorrect);
            if (!isCorrect)
                return null;
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                // The temporary row is zero-based, so the read index moves back by the internal
                // column count: grid column 12 reads temporary cell 2.
                newDataRow.Cells[i].Value = tempDataRow.Cells[i- mInternal.GetInternalCols().Count].Value;
                newDataRow.Cells[i].ReadOnly = tempDataRow.Cells[i- mInternal.GetInternalCols().Count].ReadOnly;
            }

            // Runs last so that no side check can leave an identity column editable.
            newDataRow = CheckThisRowSpecific(newDataRow, indexChanged, -1);

            return newDataRow;
        }

        /// <summary>
        /// Re-raises the internal grid refresh as this project's event, with an empty string as
        /// sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }
        /// <summary>
        /// The sender must be a CellModificationModel; the cast throws for any other sender before
        /// the event is raised.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel cmm = (CellModificationModel)sender;
            UpdateThisSignalGridView(cmm, e);
        }
        /// <summary>
        /// Re-raises the internal need-save notice with an empty string as sender.
        /// </summary>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Locks the columns that identify a signal and must not be edited by hand. On the internal
        /// side these are name, description, ConfigID, number of states, map value, BACnet type,
        /// units and BACnet ID. On the external side they are index, unit description, refrigerant,
        /// unit ID and unit type. External columns are found by adding mInternal.ColumnsCount to
        /// the external column number.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_NUMSTATES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_MAPVALUE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_UNITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;

            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITDESC].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_REFRIG].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITTYPE].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per position in BacObjects. Each row is filled by the internal side
        /// and then by the external side at the same index, so both lists must have the same
        /// length. Text color shows whether the FJ device is enabled. Background color is chosen
        /// with general first, then virtual, then default when the second cell converts to true.
        /// Any exception empties the result and returns false with the message logged.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> view = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);

                    Color foreColor;
                    if (!mExternal.IsEnabledDevice(mExternal.FjObjects[i]))
                        foreColor = JalvirixColors.FORE_CELL_DISABLED;
                    else
                        foreColor = JalvirixColors.FORE_CELL_ENABLED;

                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Background precedence: a general signal keeps the general color even if
                        // it is also virtual. A non-general, non-virtual row whose second cell is
                        // false or null keeps the cell's existing back color.
                        if (mInternal.BacObjects[i].IsGeneral)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        else if (mInternal.BacObjects[i].IsVirtual)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;

                        cell.Style.ForeColor = foreColor;
                    }

                    // The row is added before the visualization and lock steps, so view.Count - 1
                    // equals i, the object index.
                    view.Add(row);
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1, (view.Count - 1));
                }
            }
            catch (Exception e)
            {
                // The exception text is appended to the localized grid error message, and the
                // combined text is both returned and logged.
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                SessionLog.WriteError(errorMessage, e);
                rows = null;
                return false;
            }

            rows = view;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Builds a conversion summary cell and a button cell and appends them to a row. The button
        /// opens a conversion selector for the pair at the row's object index. If the user saves,
        /// the filters, operations and MAP index of both objects are replaced, and the summary text
        /// is refreshed or cleared.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell CellConversion = new DataGridViewTextBoxCell();
            CellConversion.Value = "";

            DataGridViewTextButtonCell ButtonCell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    Control _control = (Control)o;
                    DataGridViewCell selectedCell = ((DataGridView)_control.Parent.Parent).SelectedCells[0];
                    // The lambda does not use the index it was created with; it reassigns the
                    // captured i from the selected row's first cell, which holds a 1-based number.
                    // A first cell of 5 selects objects at index 4.
                    i = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;

                    // The summary cell is the one just left of the clicked button, because
                    // CellConversion is added to the row before ButtonCell.
                    DataGridViewCell c = ((DataGridView)_control.Parent.Parent).Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];
                    ConversionObject bomCopy = new ConversionObject(mInternal.BacObjects[i]);
                    ConversionObject fjCopy = new ConversionObject(mExternal.FjObjects[i]);

                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, 
                        bomCopy, fjCopy, Internal_Protocol.BACNET, External_Protocol.FUJITSU, 
                        mInternal.MapTables, mInternal.BacObjects[i].MapIndex, 
                        JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();
                        if (frm.SaveResults)
                        {
                            mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], frm.InternalObject, frm.MAPIndex);
                            mExternal.FjObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.FjObjects[i], frm.ExternalObject);

                            // A summary is shown when any filter or operation list on either side
                            // is non-empty. It is also shown when the object is multistate and has
                            // a MAP index other than -1 or 255. Otherwise the summary is cleared
                            // and the button shows "-".
                            if (((frm.InternalObject.FilterIDs.Count != 0)
                                || (frm.InternalObject.OperationIDs.Count != 0)
                                || (frm.ExternalObject.FilterIDs.Count != 0)
                                || (frm.ExternalObject.OperationIDs.Count != 0))
                                || 
                                    (
                                        (frm.MAPIndex != -1) 
                                        && (frm.MAPIndex != 255) 
                                        && (JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i]))
                                    )
                               )
                            {
                                c.Value = JalvirixConversion.CreateStringFromConversions(
                                    frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs,
                                    frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs,
                                    frm.MAPIndex);
                                e.Text = Properties.Resources.text_enabled;
                            }

                            else
                            {
                                c.Value = "";
                                e.Text = "-";
                            }

                            UpdateNeedSave("", e);
                        }
                    }

                    // The click is marked handled whether or not the dialog was saved.
                    e.Handled = true;
                }
            };

            // When the row is first built, any MapIndex other than -1 counts as a configured
            // conversion. Multistate objects and the value 255 get no special treatment here.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0
                    || mInternal.BacObjects[i].OperationIDs.Count != 0
                    || mExternal.FjObjects[i].FilterIDs.Count != 0
                    || mExternal.FjObjects[i].OperationIDs.Count != 0
                    || mInternal.BacObjects[i].MapIndex != -1)
            {
                CellConversion.Value = JalvirixConversion.CreateStringFromConversions(
                        mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs,
                        mExternal.FjObjects[i].FilterIDs, mExternal.FjObjects[i].OperationIDs,
                        mInternal.BacObjects[i].MapIndex);
                ButtonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                ButtonCell.Value = "-";
            }

            row.Cells.Add(CellConversion);
            row.Cells.Add(ButtonCell);
            // Virtual signals get a read-only button, so their conversions cannot be edited.
            if (mInternal.BacObjects[i].IsVirtual)
                ButtonCell.ReadOnly = true;
        }
        /// <summary>
        /// Saves an edited row back into the objects. The target index comes from the row's first
        /// cell minus one, not from rowIndex, so a row showing 7 updates the objects at index 6.
        /// The internal and external halves are cloned into separate rows and saved by their own
        /// sides.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempDataRow = new DataGridViewRow();
            int index = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            /* Update internal visible values */
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell temporalCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                temporalCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(temporalCell);
            }

            mInternal.SaveThisRow(tempDataRow, index);

            /* Update external visible values */
            tempDataRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                DataGridViewCell temporalCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                temporalCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(temporalCell);
            }

            mExternal.SaveThisRow(tempDataRow, index);
        }
        /// <summary>
        /// Removes the pair at one list position from both sides and lets each side renumber its
        /// ConfigIDs. Callers pass a ConfigID as the index, which works only while ConfigID equals
        /// list position. For that reason, multi-object deletes go in descending ConfigID order, so
        /// earlier positions do not move.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.BacObjects.RemoveAt(index);
            mExternal.FjObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }
        /// <summary>
        /// No row can be removed by the user; signals come and go only with their air units.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
                return true;
            return false;
        }
        /// <summary>
        /// Disabled devices get the disabled color; all other rows are black rather than
        /// FORE_CELL_ENABLED.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.FjObjects[objectIndex]))
                    return JalvirixColors.FORE_CELL_DISABLED;

            return Color.Black;
        }
        /// <summary>
        /// Runs the project checks in a fixed order and stops at the first failure: at least one
        /// enabled object, BACnet parameters, FJ parameters, license, and then per-object checks.
        /// The FJ parameter failure always reports the maximum-units message, whatever text
        /// CheckFJParams returned. Success depends on firstError still being -1 after CheckObjects.
        /// The shown duplicate checks write it only when they find a problem, so callers pass -1
        /// in.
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

            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }
            if (!mExternal.CheckFJParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.FJ.Resources.error_maxNumUnits;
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
            error = ErrorCheckProject.SIGNAL;
            return false;
        }

        /// <summary>
        /// Both sides update their conversion indexes against the same project filters and
        /// operations.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }
        #endregion

        #region Forms Methods

        /// <summary>
        /// Wraps the internal form as an embedded control and connects its events to the handlers
        /// below. It switches off the state manager, calendars, schedules, trend logs and BACnet
        /// description editing. It also disables both transport radio buttons, so the user cannot
        /// change the transport choice from this form.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalBacnet frm = (frmInternalBacnet)GetInternalForm();

            frm.UpdateInfo += UpdateInfoInternal;
            frm.ManageBinaryValues += ManageBinaryValues;
            frm.ManageMultistateValues += ManageMultistateValues;
            frm.ManageNotificationClass += ManageNotificationClass;
            frm.ManageCalendars += ManageCalendars;
            frm.ManageSchedulers += ManageSchedulers;
            frm.ManageTrendLogs += ManageTrendLogs;
            frm.ManageBacDescription += ManageBacDescription;
            frm.ShowObjectsInfo += ShowObjectsInfo;
            frm.TopLevel = false;
            frm.AutoScroll = true;
            frm.Dock = DockStyle.Fill;
            frm.EnabledStateManager = false;
            frm.EnabledCalendars = false;
            frm.EnabledSchedules = false;
            frm.EnabledTrendLogs = false;
            frm.SetBacNetDescription(false);

            frm.rb_IP.Enabled = false;
            frm.rb_MSTP.Enabled = false;

            return frm;
        }
        /// <summary>
        /// Wraps the external form as an embedded control and connects both the older unit events
        /// (AddRemoveUnit, ModifyUnitLegacy, RecreateSignals) and the newer ones (AddUnit,
        /// RemoveUnit, EnableUnit, ModifyUnit). All of these handlers change AirUnits and the
        /// signal lists of this project. Consumption settings are turned off.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalFj frm = (frmExternalFj)GetExternalForm();

            frm.UpdateInfo += UpdateInfoExternal;

            frm.AddRemoveUnit += AddRemoveUnit;
            frm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            frm.InitializeUnits += InitializeUnits;
            frm.RecreateSignals += RecreateSignalsFromLegacy;
            frm.StopUpdate += StopUpdate;

            frm.AddUnit += AddUnit;
            frm.RemoveUnit += RemoveUnit;
            frm.EnableUnit += EnableUnit;
            frm.ModifyUnitLegacy += ModifyUnitLegacy;
            frm.ModifyUnit += ModifyUnit;
            frm.InitializeUnitsLegacy += InitializeUnits;
            frm.StopUpdate += StopUpdate;

            frm.SetConsumptionEnabled(false);
            frm.TopLevel = false;
            frm.AutoScroll = true;
            frm.Dock = DockStyle.Fill;

            return frm;
        }

        #endregion

        #region Check methods

        /// <summary>
        /// Checks the active objects only and returns a resource message for the first problem
        /// found, or "0" when there is none. firstError receives the ConfigID of the offending
        /// object. Duplicate names are checked first, then duplicate ObjectIDs, then each object
        /// through the internal side in list order.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<BACNetSrvObject> permittedBacObjects = mInternal.BacObjects.Where(x => x.Active).ToList();

            //Check if duplicated bacname
            var duplicatedBacNames = permittedBacObjects.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            if (duplicatedBacNames.Any())
            {
                // With AutoBacName on, the same name is allowed when the prefixes differ; only a
                // repeated Name and Prefix pair is an error. If all duplicate names differ in
                // prefix, checking goes on to ObjectIDs.
                if (mInternal.AutoBacName)
                {
                    //Only if there is the option to have the same name for some signals, if we have the same name but no with the same prefix, its an error
                    var duplicatedPrefix = permittedBacObjects.GroupBy(s => new { s.Name, s.Prefix }).SelectMany(grp => grp.Skip(1));
                    if (duplicatedPrefix.Any())
                    {
                        firstError = duplicatedPrefix.ElementAt(0).ConfigID;
                        return Internal_BAC.Resources.warning_duplicatedBacName; 
                    }
                }
                else
                {
                    firstError = duplicatedBacNames.ElementAt(0).ConfigID;
                    return Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }

            //Check if duplicated bacnet object Id
            var duplicatedBacObjectId = permittedBacObjects.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            if (duplicatedBacObjectId.Any())
            {
                firstError = duplicatedBacObjectId.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;
            }
            
            for (int i = 0; i < permittedBacObjects.Count; i++)
            {
                string ret;
                // A result other than "0" is an error message, which is returned at once;
                // firstError has then been set by the internal side.
                if ((ret = mInternal.CheckProjectObjects(permittedBacObjects[i], ref firstError)) != "0")
                    return ret;
            }

            return "0";
        }

        /// <summary>
        /// Fills temporary enabled lists with the active pairs and has both sides check them
        /// against their license limits. The lists are emptied again only when both checks pass. On
        /// failure they stay filled until PreXBLActions or the next call replaces them.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledFJObjects = new List<FJObject>();

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active)
                {
                    // ExternalID is the position in the enabled list, as in PreXBLActions.
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i])
                    { ExternalID = (short)mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledFJObjects.Add(mExternal.FjObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledFJObjects.Clear();

            errorMessage = "";
            return true;
        }

        #endregion

        #region Working
        /// <summary>
        /// Routes one change-of-value line to the side it belongs to. Up to two trailing line-break
        /// characters are removed, so "\r\n" goes completely. A line starting with "0" is parsed by
        /// the internal side, which may also set optParam; any other line is parsed by the external
        /// side. If parsing throws, the line is logged and id and value are set to -1. stringValue
        /// is not changed here.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // The check runs twice, so that both characters of a Windows-style line ending are
                // removed.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                if (line.StartsWith("0"))
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                else
                    mExternal.PraseExternalChangeOfValue(line, ref value, ref id, false);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Builds the write command for a cell. Column 2 targets the internal BACnet value, with
        /// the given priority, which defaults to "16". Every other column builds an external
        /// command. Any exception is logged and yields an empty line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                if (columnIndex == 2)
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                else
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId, false);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                line = "";
            }

            return line;
        }
        /// <summary>
        /// Same column rule as CreateUpdateValueLine: column 2 asks the internal side, any other
        /// column asks the external side. On failure an empty string is returned after logging.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;
                if (columnIndex == 2)
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                else
                    line = mExternal.CreateExternalAskValueLine(objConfigID, false);

                return line;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns the internal ask line first and the external one second. If either side throws,
        /// both entries come back empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID, false) };
            }
            catch (Exception e)
            {
                string[] lines = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return lines;
            }
        }
         
        #endregion

        #region Handler Methods

        /// <summary>
        /// The internal side reports through two flags; a change marks the project as needing a
        /// save, and a forced update then refreshes the whole grid.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool changeMade = false;
            bool forceUpdate = false;

            mInternal.UpdateInfoInternal(sender, e, ref changeMade, ref forceUpdate);

            if (changeMade)
                UpdateNeedSave(sender, e);

            if (forceUpdate)
                UpdateSignalsGridView("", e);
        }
        /// <summary>
        /// The Manage* handlers below pass the form request straight to the matching internal-side
        /// method, which runs its own dialog or logic.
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
        /// Opens the object information dialog modally, centered on its parent, and disposes it
        /// when closed.
        /// </summary>
        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            using (frmObjectsInfo frm = new frmObjectsInfo(mInternal))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            }
        }
        
        /// <summary>
        /// Passes ModifyUnitsInSignals as a callback, so the external side can switch the
        /// temperature units of existing BACnet objects when its setting changes.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool changeMade = false;
            mExternal.UpdateInfoExternal(sender, e, ref changeMade, ModifyUnitsInSignals);
            if (changeMade)
                UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Switches BACnet engineering units between the two values the code pairs with Celsius and
        /// Fahrenheit. When changing to Celsius, objects at index 64 ("degrees_Fahrenheit") become
        /// 62 ("degrees_Celsius"), and the reverse happens when changing away. Objects with any
        /// other unit are left alone. Each changed object is replaced by a new one with the new
        /// BACUnits, and the grid is refreshed once at the end.
        /// </summary>
        private void ModifyUnitsInSignals(bool changeToCelsius)
        {
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].BacUnits.Index == 64 & changeToCelsius)
                {
                    BACUnits bu = new BACUnits()
                    {
                        Index = 62,
                        Description = "degrees_Celsius"
                    };
                    BACNetSrvObject bso = new BACNetSrvObject(mInternal.BacObjects[i])
                    {
                        BacUnits = bu
                    };
                    mInternal.BacObjects[i] = bso;
                }
                else if (mInternal.BacObjects[i].BacUnits.Index == 62 && !changeToCelsius)
                {
                    BACUnits bu = new BACUnits()
                    {
                        Index = 64,
                        Description = "degrees_Fahrenheit"
                    };
                    BACNetSrvObject bso = new BACNetSrvObject(mInternal.BacObjects[i])
                    {
                        BacUnits = bu
                    };
                    mInternal.BacObjects[i] = bso;
                }
            }
            UpdateSignalsGridView("", new EventArgs());
        }

        /// <summary>
        /// Older-style unit edit: Args[0] is the unit position and Args[1] says whether to refresh
        /// the grid. Only the unit entry is replaced; its signals are not rebuilt. Need-save is
        /// raised every time.
        /// </summary>
        private void ModifyUnitLegacy(object sender, MyEventArgs e)
        {
            MyEventArgs args = e;
            FjAirUnit updatedUnit = new FjAirUnit((FjAirUnit)sender);
            int index = (int)args.Args[0];
            bool updateView = (bool)args.Args[1];

            /* Modify unit in list */
            mExternal.AirUnits[index] = updatedUnit;

            /* View signal name and update view */
            if (updateView)
                UpdateSignalsGridView("", e);

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Unit edit that rebuilds signals. Args hold the position, a reset flag and a refresh
        /// flag. An unchanged unit, as judged by FJUnitsEqual, returns at once. A changed but
        /// disabled unit is stored and the method returns, without touching its signals and without
        /// raising need-save. An enabled unit gets its signal block deleted and recreated, so names
        /// and instances follow its new IDs.
        /// </summary>
        private void ModifyUnit(object sender, MyEventArgs e)
        {
            MyEventArgs args = e;
            FjAirUnit updatedUnit = new FjAirUnit((FjAirUnit)sender);
            int index = (int)args.Args[0];
            bool resetParams = (bool)args.Args[1];
            bool updateView = (bool)args.Args[2];

            if (IntesisFj.FJUnitsEqual(updatedUnit, mExternal.AirUnits[index]))
                return;

            /* Modify unit in list */
            mExternal.AirUnits[index] = updatedUnit;

            if (!updatedUnit.Enabled)
                return;

            /* Destroy signals */
            DeleteUnitSignals(index);

            /* Recreate signals with new descriptions */
            CreateUnitSignals(mExternal.AirUnits[index]);

            /* View signal name and update view */
            if (updateView)
                UpdateSignalsGridView("", e);

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Replaces the unit list with the list passed as sender and refreshes the grid; signals
        /// are not rebuilt.
        /// </summary>
        private void UpdateUnits(object sender, EventArgs e)
        {
            List<FjAirUnit> updatedIntesisUnits = (List<FjAirUnit>)sender;

            /* Modify unit in list */
            mExternal.AirUnits = updatedIntesisUnits;

            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Renames the BACnet object of each FJ signal of one unit. FJ ConfigID is used as the
        /// BACnet list index, which holds only while both lists are in ConfigID order.
        /// </summary>
        private void ModifyThisUnitSignals(int unitIndex)
        {
            foreach (var obj in mExternal.FjObjects.Where(x => x.AirUnitID == unitIndex).ToList())
            {
                mInternal.BacObjects[obj.ConfigID] = ModifyThisObjectName(mInternal.BacObjects[obj.ConfigID], mExternal.AirUnits[unitIndex]);
            }
        }

        /// <summary>
        /// Replaces a unit's signal block with one that fits its current type, 38 signals for
        /// indoor and 8 for outdoor. Both lists are then sorted back into ConfigID order.
        /// </summary>
        private void ChangeUnitType(int unitIndex)
        {
            /* First delete all the signals related with the actual unit */
            DeleteUnitSignals(unitIndex);

            /* Then create new signals depending on the type of new unit */
            CreateUnitSignals(mExternal.AirUnits[unitIndex]);

            /* After all the changes, reorder projects lists to their idConfif order */
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
            mExternal.FjObjects = mExternal.FjObjects.OrderBy(o => o.ConfigID).ToList();
        }

        private void DeleteUnitSignals(int unitIndex)
        {
            // The first ToList fixes the set of objects before deletion changes the list.
            // Descending ConfigID order removes later positions first, so the ConfigIDs still
            // waiting to be deleted keep pointing at the right objects.
            foreach (var obj in mExternal.FjObjects.Where(x => x.AirUnitID == unitIndex).ToList().OrderByDescending(o => o.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /***********************  HANDLERS ***************************/
        private BACNetSrvObject ModifyThisObjectName(BACNetSrvObject bacObject, FjAirUnit airUnit)
        {
            var ret = new BACNetSrvObject(bacObject);
            string newPrefix = bacObject.Name.Substring(0, 3) +
                                airUnit.RefrigID.ToString("00") + "_" +
                                airUnit.UnitID.ToString("00");

            var vec = bacObject.Name.Split('_');
            string newName = newPrefix;
            for (int i = 3; i < vec.Length; i++)
            {
                newName = string.Concat(newName, "_", vec[i]);
            }

            ret.Name = newName;
            return ret;
        }

        //LEGACY
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            FjAirUnit updatedUnit = new FjAirUnit((FjAirUnit)sender);
            int index = (int)args.Args[0];
            bool resetParams = (bool)args.Args[1];
            bool updateView = (bool)args.Args[2];
            bool updateExtParams = (bool)args.Args[3];
            bool oldEnable = mExternal.AirUnits[index].Enabled;
            bool newEnable = updatedUnit.Enabled;

            if (IntesisFj.FJUnitsEqual(updatedUnit, mExternal.AirUnits[index]))
            {
                if (updateView && updateExtParams)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }

                return;
            }

            mExternal.AirUnits[index] = updatedUnit;
            if (!mExternal.AirUnits[index].Enabled)
            {
                /* Destroy signals */
                DeleteUnitSignals(index);
            }
            else
            {
                if (!oldEnable && newEnable)
                    CreateUnitSignals(mExternal.AirUnits[index]);
            }

            if (updateView)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Stores a changed unit and raises need-save without touching signals or refreshing the
        /// grid. Args[0] is the unit position.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            FjAirUnit updatedUnit = new FjAirUnit((FjAirUnit)sender);
            int index = (int)args.Args[0];
            bool updateView = (bool)args.Args[1];

            if (IntesisFj.FJUnitsEqual(updatedUnit, mExternal.AirUnits[index]))
                return;
            mExternal.AirUnits[index] = updatedUnit;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Appends a new unit entry only; signals for it are created later through EnableUnit or a
        /// unit initialization.
        /// </summary>
        private void AddUnit(object sender, EventArgs e)
        {
            FjAirUnit updatedUnit = new FjAirUnit((FjAirUnit)sender);
            /* Add unit to the list */
            mExternal.AirUnits.Add(updatedUnit);
        }

        /// <summary>
        /// Stores the unit if its position is inside the list, then creates its block when it is
        /// enabled or deletes signals by its own Index when it is not. The position argument is
        /// used only for storing. Need-save and refresh are raised only when Args[1] asks for them.
        /// </summary>
        private void EnableUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            int index = (int)args.Args[0];
            bool updateView = (bool)args.Args[1];
            FjAirUnit updatedUnit = new FjAirUnit((FjAirUnit)sender);

            /* Modify unit in list */
            if (mExternal.AirUnits.Count > index)
                mExternal.AirUnits[index] = updatedUnit;

            /* Destroy signals */
            if (updatedUnit.Enabled)
                CreateUnitSignals(updatedUnit);
            else
                DeleteUnitSignals(updatedUnit.Index);

            if (updateView)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }
        #endregion

        #region Create Signals
        /// <summary>
        /// Inserts a unit's signal block right after the signals of all lower-numbered units. Both
        /// sides get the slot before the insertion point and the block size, so their existing
        /// ConfigIDs can make room. The block is then created, and both lists are sorted by
        /// ConfigID so that position and ConfigID agree again.
        /// </summary>
        public void CreateUnitSignals(FjAirUnit unit)
        {
            /* Always insert at the end of the same unit signals */
            int newConfigID = CalculteIdToInsert(unit.Index);
            
            /* Assign units */
            int numSignalsToAdd = GetSignalsToAdd(unit);
            mInternal.IncrementIdxConfig(newConfigID - 1, numSignalsToAdd);
            mExternal.IncrementIdxConfig(newConfigID - 1, numSignalsToAdd);

            if (unit.IsIndoor)
                CreateIndoorSignals(unit, newConfigID);
            else
                CreateOutdoorSignals(unit, newConfigID);

            /* After all the changes, reorder projects lists to their idConfif order */
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
            mExternal.FjObjects = mExternal.FjObjects.OrderBy(o => o.ConfigID).ToList();
        }

        /// <summary>
        /// Block size follows the unit type: indoor units get 38 signals and outdoor units 8.
        /// </summary>
        private int GetSignalsToAdd(FjAirUnit unit)
        {
            if (unit.IsIndoor)
                return COUNT_IU_SIGNALS;
            return COUNT_OU_SIGNALS;
        }

        /// <summary>
        /// Returns one past the highest ConfigID among signals of units numbered below the given
        /// one. General signals have AirUnitID -1, so they always count as earlier. With general
        /// signals at 0 to 8 and unit 0 at 9 to 46, unit 1 is inserted at 47. It returns 0 when no
        /// earlier signals exist.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit)
        {
            /* Need to take care where we added the new group of signals. It has to be correlative to alreeady existing
             * signals. */

            /* Take the last ConfigID from all the previously created indoorUnits */
            var previousUnits = mExternal.FjObjects.Where(x => x.AirUnitID < selectedUnit).ToList();
            if (previousUnits.Count == 0)
                return 0;
            else
                return previousUnits.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// The sender is the position of the removed unit. After the unit leaves the list, its
        /// signals are deleted highest ConfigID first. Every signal of a later unit then has its
        /// AirUnitID lowered by one to follow the shifted list: removing unit 2 turns AirUnitID 5
        /// into 4.
        /// </summary>
        private void RemoveUnit(object sender, EventArgs e)
        {
            int idxDeleted = (int)sender;
            mExternal.RemoveUnitFromList(idxDeleted);

            /* Remove and reorder rest of the signals not being managed */
            foreach (var obj in mExternal.FjObjects.Where(x => x.AirUnitID == idxDeleted).ToList().OrderByDescending(o => o.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
            for (int i = 0; i < mExternal.FjObjects.Count; i++)
            {
                if (mExternal.FjObjects[i].AirUnitID > idxDeleted)
                    mExternal.FjObjects[i].AirUnitID = mExternal.FjObjects[i].AirUnitID - 1;
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Replaces the unit list with copies of the sender's units and deletes every unit signal,
        /// keeping the general block. It then creates a block for each enabled unit in list order
        /// and refreshes the grid. Need-save is not raised here.
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {
            List<FjAirUnit> newUnits = (List<FjAirUnit>)sender;

            mExternal.AirUnits = new List<FjAirUnit>();
            foreach (var unit in newUnits)
            {
                mExternal.AirUnits.Add(new FjAirUnit(unit));
            }

            /* Delete existing signals */
            foreach (var obj in mExternal.FjObjects.Where(x => x.AirUnitID != -1).ToList().OrderByDescending(o => o.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }

            /* And create new ones */
            foreach (var unit in mExternal.AirUnits)
            {
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }

            UpdateSignalsGridView("", e);
        }

        private void CreateIndoorSignals(FjAirUnit newUnit, int configID = -1)
        {
            /* First the internal side */

            int temp;

            // 0x3E is 62 and 0x40 is 64, the unit indexes ModifyUnitsInSignals pairs with
            // degrees_Celsius and degrees_Fahrenheit. The choice follows the external temperature
            // setting at creation time.
            if (mExternal.TemperatureCelsius)
                temp = 0x3E;
            else
                temp = 0x40;

            int configId;
            // Without an explicit ConfigID the block is appended after the current last BACnet
            // object.
            if (configID == -1)
                configId = mInternal.BacObjects.Count;
            else
                configId = configID;

            // Arguments: unit, outdoor index -1 (which selects the indoor names and instances),
            // signal index, ConfigID, BACnet type, enabled, units and state table index. The state
            // table index matches the numbering in InitializeStateTexts: binary table 3 is "Not
            // Exists"/"Exists", and multistate table 1 (used for operation mode) is Cool, Heat,
            // Fan, Dry, Auto.
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_EXIST, configId++, BacnetType.BI, true, -1, 3, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_ONOFF, configId++, BacnetType.BO, true, -1, 1, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_ONOFF, configId++, BacnetType.BI, true, -1, 1, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_OPMODE, configId++, BacnetType.MO, true, -1, 1, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_OPMODE, configId++, BacnetType.MI, true, -1, 1, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_FANSPEED, configId++, BacnetType.MO, true, -1, 0, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_FANSPEED, configId++, BacnetType.MI, true, -1, 0, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_AIRFLOWVT, configId++, BacnetType.MO, true, -1, 3, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_AIRFLOWVT, configId++, BacnetType.MI, true, -1, 3, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_AIRFLOWHZ, configId++, BacnetType.MO, true, -1, 4, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_AIRFLOWHZ, configId++, BacnetType.MI, true, -1, 4, false, false);
            // Analog temperature setting; it carries the temperature units and uses 255 in the
            // state position.
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_SETPOINT, configId++, BacnetType.AO, true, temp, 255, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_SETPOINT, configId++, BacnetType.AI, true, temp, 255, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_AMBTEMP, configId++, BacnetType.AI, true, temp, 255, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_RC_PROHIBIT, configId++, BacnetType.MO, true, -1, 2, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_RC_PROHIBIT, configId++, BacnetType.MI, true, -1, 2, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_THERMOSTAT_OFF, configId++, BacnetType.BO, true, -1, 7, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_THERMOSTAT_OFF, configId++, BacnetType.BI, true, -1, 7, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_RESET_FILTER, configId++, BacnetType.BO, true, -1, 6, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_FILTERSIGN, configId++, BacnetType.BI, true, -1, 5, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_EMERGENCY, configId++, BacnetType.BI, true, -1, 8, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_ERROR, configId++, BacnetType.BI, true, -1, 9, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_ERRORCODE, configId++, BacnetType.MI, true, -1, 0x0ff, false, false, 239);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_TEMPLIMVALID, configId++, BacnetType.BO, true, -1, 4, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_TEMPLIMVALID, configId++, BacnetType.BI, true, -1, 4, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM, configId++, BacnetType.AO, true, temp, 255, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM, configId++, BacnetType.AI, true, temp, 255, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM, configId++, BacnetType.AO, true, temp, 255, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM, configId++, BacnetType.AI, true, temp, 255, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM, configId++, BacnetType.AO, true, temp, 255, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM, configId++, BacnetType.AI, true, temp, 255, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_COOLTEMP_HILIM, configId++, BacnetType.AO, true, temp, 255, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_COOLTEMP_HILIM, configId++, BacnetType.AI, true, temp, 255, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM, configId++, BacnetType.AO, true, temp, 255, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM, configId++, BacnetType.AI, true, temp, 255, false, false);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_HEATTEMP_HILIM, configId++, BacnetType.AO, true, temp, 255, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_HEATTEMP_HILIM, configId++, BacnetType.AI, true, temp, 255, false, false);
            // The last call uses configId without incrementing, so a block starting at ConfigID 47
            // ends at 84, 38 objects in total.
            CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_MANAGED_MODE, configId, BacnetType.MI, true, -1, 8, false, false);

            /* And now the external side */
            int configIdFJ;
            // The FJ side uses the same ConfigIDs as the BACnet side, so each new FJ object lands
            // at the same position as its BACnet partner after sorting.
            if (configID == -1)
                configIdFJ = mExternal.FjObjects.Count;
            else
                configIdFJ = configID;

            // The unit's position in AirUnits is found by refrigerant ID, unit ID and indoor flag,
            // taking the first match. If the unit is not in the list, -1 is stored.
            int indexInList = mExternal.AirUnits.FindIndex(x => x.RefrigID == newUnit.RefrigID && x.UnitID == newUnit.UnitID && x.IsIndoor);
            // C# evaluates arguments left to right, so configIdFJ and configIdFJ++ both pass the
            // same number, and the counter moves on by one afterwards.
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_EXIST, SIG_BAC_FJ_IU_S_EXIST, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_ONOFF, SIG_BAC_FJ_IU_C_ONOFF, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_ONOFF, SIG_BAC_FJ_IU_S_ONOFF, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_OPMODE, SIG_BAC_FJ_IU_C_OPMODE, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_OPMODE, SIG_BAC_FJ_IU_S_OPMODE, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_FANSPEED, SIG_BAC_FJ_IU_C_FANSPEED, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_FANSPEED, SIG_BAC_FJ_IU_S_FANSPEED, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_AIRFLOWVT, SIG_BAC_FJ_IU_C_AIRFLOWVT, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_AIRFLOWVT, SIG_BAC_FJ_IU_S_AIRFLOWVT, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_AIRFLOWHZ, SIG_BAC_FJ_IU_C_AIRFLOWHZ, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_AIRFLOWHZ, SIG_BAC_FJ_IU_S_AIRFLOWHZ, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_SETPOINT, SIG_BAC_FJ_IU_C_SETPOINT, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_SETPOINT, SIG_BAC_FJ_IU_S_SETPOINT, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_AMBTEMP, SIG_BAC_FJ_IU_S_AMBTEMP, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_RC_PROHIBIT, SIG_BAC_FJ_IU_C_RC_PROHIBIT, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_RC_PROHIBIT, SIG_BAC_FJ_IU_S_RC_PROHIBIT, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_THERMOSTAT_OFF, SIG_BAC_FJ_IU_C_THERMOSTAT_OFF, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_THERMOSTAT_OFF, SIG_BAC_FJ_IU_S_THERMOSTAT_OFF, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_RESET_FILTER, SIG_BAC_FJ_IU_C_RESET_FILTER, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_FILTERSIGN, SIG_BAC_FJ_IU_S_FILTERSIGN, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_EMERGENCY, SIG_BAC_FJ_IU_S_EMERGENCY, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_ERROR, SIG_BAC_FJ_IU_S_ERROR, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_ERRORCODE, SIG_BAC_FJ_IU_S_ERRORCODE, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_TEMPLIMVALID, SIG_BAC_FJ_IU_C_TEMPLIMVALID, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_TEMPLIMVALID, SIG_BAC_FJ_IU_S_TEMPLIMVALID, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM, SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM, SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM, SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM, SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM, SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_COOLTEMP_HILIM, SIG_BAC_FJ_IU_C_COOLTEMP_HILIM, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_COOLTEMP_HILIM, SIG_BAC_FJ_IU_S_COOLTEMP_HILIM, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM, SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM, SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_IU_C_HEATTEMP_HILIM, SIG_BAC_FJ_IU_C_HEATTEMP_HILIM, true, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_IU_S_HEATTEMP_HILIM, SIG_BAC_FJ_IU_S_HEATTEMP_HILIM, true, -1, false);
            // As on the BACnet side, the last object does not increment the counter.
            mExternal.CreateFJObject(configIdFJ, configIdFJ, indexInList, false, true, true, 44, SIG_BAC_FJ_IU_S_MANAGED_MODE, true, -1, false);
        }
       
        /// <summary>
        /// Creates one BACnet object for a signal and inserts it through the internal side with the
        /// given ConfigID in both ID positions. Its enabled state comes from AddressesStorer for
        /// this signal, unit and outdoor index, with the requested value passed in. The name and
        /// instance come from the two lookups below. A null unit (general signals) is stored with
        /// unit index -1.
        /// </summary>
        private void CreateFJBacNetObject(FjAirUnit unit, int ouIndex, int idxSignal, 
            int cfgID, BacnetType type, bool enabled, int units, int stateIndex,
            bool isVirtual, bool isGeneral, int numStates = -1, int conversionID = -1, 
            bool conversionInverted = false, int relinquishDef = -1)
        {
            int fjUnitIdx = (unit != null) ? unit.Index : -1;
            bool enBac = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, fjUnitIdx, ouIndex, -1);

            mInternal.CreateBacNetObject(GetBACNameFromIndex(unit, idxSignal, ouIndex), 
                type, 
                enBac,
                units, 
                stateIndex, 
                -1, 
                -1, 
                cfgID, 
                cfgID, 
                isVirtual, 
                true, 
                GetBACInstanceFromFJUnit(unit, idxSignal, ouIndex),
                numStates, 
                isGeneral, 
                "", 
                conversionID, 
                conversionInverted, 
                relinquishDef);
        }

        /// <summary>
        /// Builds the fixed signal name in one of three branches. A unit with outdoor index -1
        /// gives indoor names, a unit with an outdoor index gives outdoor names, and no unit gives
        /// general names. Unit names start with "IU_" or "OU_" and two-digit refrigerant and unit
        /// IDs, so refrigerant 1, unit 2 with the on/off setting gives
        /// "IU_01_02_Operation_Setting". IDs above 99 give more digits. An index with no case
        /// returns an empty string.
        /// </summary>
        private string GetBACNameFromIndex(FjAirUnit unit, int signalSpecIndex, int outdoorIndex = -1)
        {
            if (unit != null && outdoorIndex == -1)
            {
                string start = "IU_" + unit.RefrigID.ToString("00") + "_" + unit.UnitID.ToString("00") + "_";
                switch (signalSpecIndex)
                {
                    case SIG_BAC_FJ_IU_S_EXIST:
                        return start + "Exists_Status";
                    case SIG_BAC_FJ_IU_C_ONOFF:
                        return start + "Operation_Setting";
                    case SIG_BAC_FJ_IU_S_ONOFF:
                        return start + "Operation_Status";
                    case SIG_BAC_FJ_IU_C_OPMODE:
                        return start + "OperationMode_Setting";
                    case SIG_BAC_FJ_IU_S_OPMODE:
                        return start + "OperationMode_Status";
                    case SIG_BAC_FJ_IU_C_FANSPEED:
                        return start + "FanSpeed_Setting";
                    case SIG_BAC_FJ_IU_S_FANSPEED:
                        return start + "FanSpeed_Status";
                    case SIG_BAC_FJ_IU_C_AIRFLOWVT:
                        return start + "AirFlowDirVT_Setting";
                    case SIG_BAC_FJ_IU_S_AIRFLOWVT:
                        return start + "AirFlowDirVT_Status";
                    case SIG_BAC_FJ_IU_C_AIRFLOWHZ:
                        return start + "AirFlowDirHZ_Setting";
                    case SIG_BAC_FJ_IU_S_AIRFLOWHZ:
                        return start + "AirFlowDirHZ_Status";
                    case SIG_BAC_FJ_IU_C_SETPOINT:
                        return start + "SetTemp_Setting";
                    case SIG_BAC_FJ_IU_S_SETPOINT:
                        return start + "SetTemp_Status";
                    case SIG_BAC_FJ_IU_S_AMBTEMP:
                        return start + "SpaceTemp_Status";
                    case SIG_BAC_FJ_IU_C_RC_PROHIBIT:
                        return start + "RC_Prohibit_Setting";
                    case SIG_BAC_FJ_IU_S_RC_PROHIBIT:
                        return start + "RC_Prohibit_Status";
                    case SIG_BAC_FJ_IU_C_THERMOSTAT_OFF:
                        return start + "ThermostatOFF_Setting";
                    case SIG_BAC_FJ_IU_S_THERMOSTAT_OFF:
                        return start + "ThermostatOFF_Status";
                    case SIG_BAC_FJ_IU_C_RESET_FILTER:
                        return start + "Reset_Filter_Setting";
                    case SIG_BAC_FJ_IU_S_FILTERSIGN:
                        return start + "FilterSign_Status";
                    case SIG_BAC_FJ_IU_S_EMERGENCY:
                        return start + "Emergency_Status";
                    case SIG_BAC_FJ_IU_S_ERROR:
                        return start + "Error_Status";
                    case SIG_BAC_FJ_IU_S_ERRORCODE:
                        return start + "ErrorCode_Status";
                    case SIG_BAC_FJ_IU_C_TEMPLIMVALID:
                        return start + "TempLimValid_Setting";
                    case SIG_BAC_FJ_IU_S_TEMPLIMVALID:
                        return start + "TempLimValid_Status";
                    case SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM:
                        return start + "AutoTempLoLim_Setting";
                    case SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM:
                        return start + "AutoTempLoLim_Status";
                    case SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM:
                        return start + "AutoTempHiLim_Setting";
                    case SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM:
                        return start + "AutoTempHiLim_Status";
                    case SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM:
                        return start + "CoolTempLoLim_Setting";
                    case SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM:
                        return start + "CoolTempLoLim_Status";
                    case SIG_BAC_FJ_IU_C_COOLTEMP_HILIM:
                        return start + "CoolTempHiLim_Setting";
                    case SIG_BAC_FJ_IU_S_COOLTEMP_HILIM:
                        return start + "CoolTempHiLim_Status";
                    case SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM:
                        return start + "HeatTempLoLim_Setting";
                    case SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM:
                        return start + "HeatTempLoLim_Status";
                    case SIG_BAC_FJ_IU_C_HEATTEMP_HILIM:
                        return start + "HeatTempHiLim_Setting";
                    case SIG_BAC_FJ_IU_S_HEATTEMP_HILIM:
                        return start + "HeatTempHiLim_Status";
                    case SIG_BAC_FJ_IU_S_MANAGED_MODE:
                        return start + "Managed_Mode_Status";
                }
            }
            else if (unit != null && outdoorIndex != -1)
            {
                string start = "OU_" + unit.RefrigID.ToString("00") + "_" + unit.UnitID.ToString("00") + "_";
                switch (signalSpecIndex)
                {
                    case SIG_BAC_FJ_OU_C_CAPACITY_SAVE:
                        return start + "CapacitySave_Setting";
                    case SIG_BAC_FJ_OU_S_CAPACITY_SAVE:
                        return start + "CapacitySave_Status";
                    case SIG_BAC_FJ_OU_C_FORCED_OFF:
                        return start + "ForcedOff_Setting";
                    case SIG_BAC_FJ_OU_S_FORCED_OFF:
                        return start + "ForcedOff_Status";
                    case SIG_BAC_FJ_OU_C_LOW_NOISE_OP:
                        return start + "LowNoiseOp_Setting";
                    case SIG_BAC_FJ_OU_S_LOW_NOISE_OP:
                        return start + "LowNoiseOp_Status";
                    case SIG_BAC_FJ_OU_S_ERROR:
                        return start + "Error_Status";
                    case SIG_BAC_FJ_OU_S_ERROR_CODE:
                        return start + "ErrorCode_Status";
                }
            }
            else
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_FJ_ALL_C_GATEWAYES:
                        return "Gateway_ES_Setting";
                    case SIG_BAC_FJ_ALL_S_GATEWAYES:
                        return "Gateway_ES_Status";
                    case SIG_BAC_FJ_ALL_S_ERROR:
                        return "Gateway_Error_Status";
                    case SIG_BAC_FJ_ALL_S_ERRORCODE:
                        return "Gateway_ErrorCode_Status";
                    case SIG_BAC_FJ_ALL_C_ONOFF:
                        return "Batch_Operation_Setting";
                    case SIG_BAC_FJ_ALL_C_MODE:
                        return "Batch_OperationMode_Setting";
                    case SIG_BAC_FJ_ALL_C_FANSPEED:
                        return "Batch_Fanspeed_Setting";
                    case SIG_BAC_FJ_ALL_C_SETPOINT:
                        return "Batch_SetTemp_Setting";
                    case SIG_BAC_FJ_ALL_S_DISABLE:
                        return "Batch_RC_Prohibition_Setting";
                }
            }

            return "";
        }

        /// <summary>
        /// Gives the BACnet instance number for a signal. In CUSTOM instance mode, an address
        /// stored for this signal, unit and outdoor index wins. Otherwise general signals get small
        /// fixed numbers. Unit signals join a per-signal base, two-digit refrigerant ID and
        /// two-digit unit ID. For example, the indoor on/off status (base 11) of refrigerant 1,
        /// unit 5 is 110105, and the outdoor capacity-save setting (base 32) of refrigerant 2, unit
        /// 0 is 320200. An unmatched general index, or an outdoor index with no unit, returns -1.
        /// </summary>
        private int GetBACInstanceFromFJUnit(FjAirUnit unit, int signalIndex = 0, int ouIndex = -1)
        {
            int instance;
            int unitIdx = (unit == null) ? -1 : unit.Index;

            if (mInternal.InstanceMode == BacInstanceMode.CUSTOM && 
                AddressesStorer.Contains(signalIndex, unitIdx, ouIndex, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalIndex, unitIdx, ouIndex, -1, true));
            }
            else if (ouIndex == -1 && unit == null)
            {
                // Several general signals share instance 0 or 1; they are told apart by their
                // BACnet types (for example BO versus BI), which the duplicate ObjectID check in
                // CheckObjects looks at.
                switch (signalIndex)
                {
                    case SIG_BAC_FJ_ALL_C_GATEWAYES:
                        return 0;
                    case SIG_BAC_FJ_ALL_S_GATEWAYES:
                        return 0;
                    case SIG_BAC_FJ_ALL_S_ERROR:
                        return 1;
                    case SIG_BAC_FJ_ALL_S_ERRORCODE:
                        return 0;
                    case SIG_BAC_FJ_ALL_C_ONOFF:
                        return 1;
                    case SIG_BAC_FJ_ALL_C_MODE:
                        return 0;
                    case SIG_BAC_FJ_ALL_C_FANSPEED:
                        return 1;
                    case SIG_BAC_FJ_ALL_C_SETPOINT:
                        return 0;
                    case SIG_BAC_FJ_ALL_S_DISABLE:
                        return 2;
                }
            }
            else if (ouIndex == -1 && unit != null)
            {
                // Bases repeat across signals of different BACnet types: the existence status (BI)
                // and the on/off setting (BO) both use 10. An unlisted index falls back to base 0,
                // which leaves only the unit digits.
                switch (signalIndex)
                {
                    case SIG_BAC_FJ_IU_S_EXIST:
                        instance = 10;
                        break;
                    case SIG_BAC_FJ_IU_C_ONOFF:
                        instance = 10;
                        break;
                    case SIG_BAC_FJ_IU_S_ONOFF:
                        instance = 11;
                        break;
                    case SIG_BAC_FJ_IU_C_OPMODE:
                        instance = 10;
                        break;
                    case SIG_BAC_FJ_IU_S_OPMODE:
                        instance = 10;
                        break;
                    case SIG_BAC_FJ_IU_C_FANSPEED:
                        instance = 11;
                        break;
                    case SIG_BAC_FJ_IU_S_FANSPEED:
                        instance = 11;
                        break;
                    case SIG_BAC_FJ_IU_C_AIRFLOWVT:
                        instance = 12;
                        break;
                    case SIG_BAC_FJ_IU_S_AIRFLOWVT:
                        instance = 12;
                        break;
                    case SIG_BAC_FJ_IU_C_AIRFLOWHZ:
                        instance = 13;
                        break;
                    case SIG_BAC_FJ_IU_S_AIRFLOWHZ:
                        instance = 13;
                        break;
                    case SIG_BAC_FJ_IU_C_SETPOINT:
                        instance = 10;
                        break;
                    case SIG_BAC_FJ_IU_S_SETPOINT:
                        instance = 10;
                        break;
                    case SIG_BAC_FJ_IU_S_AMBTEMP:
                        instance = 11;
                        break;
                    case SIG_BAC_FJ_IU_C_RC_PROHIBIT:
                        instance = 14;
                        break;
                    case SIG_BAC_FJ_IU_S_RC_PROHIBIT:
                        instance = 14;
                        break;
                    case SIG_BAC_FJ_IU_C_THERMOSTAT_OFF:
                        instance = 11;
                        break;
                    case SIG_BAC_FJ_IU_S_THERMOSTAT_OFF:
                        instance = 12;
                        break;
                    case SIG_BAC_FJ_IU_C_RESET_FILTER:
                        instance = 12;
                        break;
                    case SIG_BAC_FJ_IU_S_FILTERSIGN:
                        instance = 13;
                        break;
                    case SIG_BAC_FJ_IU_S_EMERGENCY:
                        instance = 14;
                        break;
                    case SIG_BAC_FJ_IU_S_ERROR:
                        instance = 15;
                        break;
                    case SIG_BAC_FJ_IU_S_ERRORCODE:
                        instance = 15;
                        break;
                    case SIG_BAC_FJ_IU_C_TEMPLIMVALID:
                        instance = 13;
                        break;
                    case SIG_BAC_FJ_IU_S_TEMPLIMVALID:
                        instance = 16;
                        break;
                    case SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM:
                        instance = 11;
                        break;
                    case SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM:
                        instance = 12;
                        break;
                    case SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM:
                        instance = 12;
                        break;
                    case SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM:
                        instance = 13;
                        break;
                    case SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM:
                        instance = 13;
                        break;
                    case SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM:
                        instance = 14;
                        break;
                    case SIG_BAC_FJ_IU_C_COOLTEMP_HILIM:
                        instance = 14;
                        break;
                    case SIG_BAC_FJ_IU_S_COOLTEMP_HILIM:
                        instance = 15;
                        break;
                    case SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM:
                        instance = 15;
                        break;
                    case SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM:
                        instance = 16;
                        break;
                    case SIG_BAC_FJ_IU_C_HEATTEMP_HILIM:
                        instance = 16;
                        break;
                    case SIG_BAC_FJ_IU_S_HEATTEMP_HILIM:
                        instance = 17;
                        break;
                    case SIG_BAC_FJ_IU_S_MANAGED_MODE:
                        instance = 16;
                        break;
                    default:
                        instance = 0;
                        break;
                }
                // The number is built as text and then converted. Refrigerant or unit IDs of three
                // or more digits widen the result, and a value beyond Int32 range makes
                // Convert.ToInt32 throw.
                return Convert.ToInt32(instance.ToString() + unit.RefrigID.ToString("00") + unit.UnitID.ToString("00"));
            }
            else if (ouIndex != -1 && unit != null)
            {
                switch (signalIndex)
                {
                    case SIG_BAC_FJ_OU_C_CAPACITY_SAVE:
                        instance = 32;
                        break;
                    case SIG_BAC_FJ_OU_S_CAPACITY_SAVE:
                        instance = 32;
                        break;
                    case SIG_BAC_FJ_OU_C_FORCED_OFF:
                        instance = 30;
                        break;
                    case SIG_BAC_FJ_OU_S_FORCED_OFF:
                        instance = 31;
                        break;
                    case SIG_BAC_FJ_OU_C_LOW_NOISE_OP:
                        instance = 30;
                        break;
                    case SIG_BAC_FJ_OU_S_LOW_NOISE_OP:
                        instance = 33;
                        break;
                    case SIG_BAC_FJ_OU_S_ERROR:
                        instance = 30;
                        break;
                    case SIG_BAC_FJ_OU_S_ERROR_CODE:
                        instance = 31;
                        break;
                    default:
                        instance = 0;
                        break;
                }

                return Convert.ToInt32(instance.ToString() + unit.RefrigID.ToString("00") + unit.UnitID.ToString("00"));
            }
            
            return -1;
        }

        /// <summary>
        /// Returns the tooltip text listing the allowed values of a BACnet signal. An indoor index
        /// without an outdoor index selects the indoor texts, any outdoor index selects the outdoor
        /// texts, and everything else falls to the general texts. Signal indexes with no case give
        /// an empty string.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalSpecIndex)
        {
            if (iuIndex != -1 && ouIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_FJ_IU_S_EXIST:
                        return "0-Not Exist, 1-Exist";
                    case SIG_BAC_FJ_IU_C_ONOFF:
                        return "0-OFF, 1-ON";
                    case SIG_BAC_FJ_IU_S_ONOFF:
                        return "0-OFF, 1-ON";
                    case SIG_BAC_FJ_IU_C_OPMODE:
                        return "1-Cool, 2-Heat, 3-Fan, 4-Dry, 5-Auto";
                    case SIG_BAC_FJ_IU_S_OPMODE:
                        return "1-Cool, 2-Heat, 3-Fan, 4-Dry, 5-Auto";
                    case SIG_BAC_FJ_IU_C_FANSPEED:
                        return "1-Low, 2-High, 3-Med, 4-Auto, 5-Quiet, 6-Med_Low, 7-Med_High";
                    case SIG_BAC_FJ_IU_S_FANSPEED:
                        return "1-Low, 2-High, 3-Med, 4-Auto, 5-Quiet, 6-Med_Low, 7-Med_High";
                    case SIG_BAC_FJ_IU_C_AIRFLOWVT:
                        return "1-Pos1, 2-Pos2, 3-Pos3, 4-Pos4, 5-Swing";
                    case SIG_BAC_FJ_IU_S_AIRFLOWVT:
                        return "1-Pos1, 2-Pos2, 3-Pos3, 4-Pos4, 5-Swing";
                    case SIG_BAC_FJ_IU_C_AIRFLOWHZ:
                        return "1-Pos1, 2-Pos2, 3-Pos3, 4-Pos4, 5-Pos5, 6-Swing";
                    case SIG_BAC_FJ_IU_S_AIRFLOWHZ:
                        return "1-Pos1, 2-Pos2, 3-Pos3, 4-Pos4, 5-Pos5, 6-Swing";
                    case SIG_BAC_FJ_IU_C_SETPOINT:
                        return "0.0 ~ 63.5(°C) – 30.0 ~ 148(°F)";
                    case SIG_BAC_FJ_IU_S_SETPOINT:
                        return "0.0 ~ 63.5(°C) – 30.0 ~ 148(°F)";
                    case SIG_BAC_FJ_IU_S_AMBTEMP:
                        return "0.0 ~ 63.5(°C) – 30.0 ~ 148(°F)";
                    case SIG_BAC_FJ_IU_C_RC_PROHIBIT:
                        return "1 to 65 (check manual)";
                    case SIG_BAC_FJ_IU_S_RC_PROHIBIT:
                        return "1 to 65 (check manual)";
                    case SIG_BAC_FJ_IU_C_THERMOSTAT_OFF:
                        return "0-Reset, 1-Set";
                    case SIG_BAC_FJ_IU_S_THERMOSTAT_OFF:
                        return "0-Reset, 1-Set";
                    case SIG_BAC_FJ_IU_C_RESET_FILTER:
                        return "0-Reset, 1-Not Reset";
                    case SIG_BAC_FJ_IU_S_FILTERSIGN:
                        return "0-No sign, 1-Sign";
                    case SIG_BAC_FJ_IU_S_EMERGENCY:
                        return "0-Normal, 1-Stop";
                    case SIG_BAC_FJ_IU_S_ERROR:
                        return "0-Normal, 1-Fault";
                    case SIG_BAC_FJ_IU_S_ERRORCODE:
                        return "1-No Error, X-Error";
                    case SIG_BAC_FJ_IU_C_TEMPLIMVALID:
                        return "0-Invalid, 1-Valid";
                    case SIG_BAC_FJ_IU_S_TEMPLIMVALID:
                        return "0-Invalid, 1-Valid";
                    case SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_C_COOLTEMP_HILIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_S_COOLTEMP_HILIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_C_HEATTEMP_HILIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_S_HEATTEMP_HILIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";
                    case SIG_BAC_FJ_IU_S_MANAGED_MODE:
                        return "1-None, 2-Master, 3-Slave, 4-External";
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_FJ_OU_C_CAPACITY_SAVE:
                        return "1-Not Set, 2-100%, 3-90%, 4-80%, 5-70%, 6-60%, 7-50%, 8-40%";
                    case SIG_BAC_FJ_OU_S_CAPACITY_SAVE:
                        return "1-Not Set, 2-100%, 3-90%, 4-80%, 5-70%, 6-60%, 7-50%, 8-40%";
                    case SIG_BAC_FJ_OU_C_FORCED_OFF:
                        return "0-Reset, 1-Set";
                    case SIG_BAC_FJ_OU_S_FORCED_OFF:
                        return "0-Reset, 1-Set";
                    case SIG_BAC_FJ_OU_C_LOW_NOISE_OP:
                        return "1-Stop, 2-Lev1_Quiet, 3-Lev1_Ability, 4-Lev2_Quiet, 5-Lev2_Ability, 6-Lev3_Quiet, 7-Lev3_Ability";
                    case SIG_BAC_FJ_OU_S_LOW_NOISE_OP:
                        return "1 to 16 (check manual)";
                    case SIG_BAC_FJ_OU_S_ERROR:
                        return "0-Normal, 1-Fault";
                    case SIG_BAC_FJ_OU_S_ERROR_CODE:
                        return "1-No Error, X-Error";
                }
            }
            else
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_FJ_ALL_C_GATEWAYES:
                        return "0-Not Used, 1-Energy Saving";
                    case SIG_BAC_FJ_ALL_S_GATEWAYES:
                        return "0-Not Used, 1-Energy Saving";
                    case SIG_BAC_FJ_ALL_S_ERROR:
                        return "0-Normal, 1-Abnormal";
                    case SIG_BAC_FJ_ALL_S_ERRORCODE:
                        return "1-No Error, 2-Hardware Comm Error, 3-No Config Error";
                    case SIG_BAC_FJ_ALL_C_ONOFF:
                        return "0-OFF, 1-ON";
                    case SIG_BAC_FJ_ALL_C_MODE:
                        return "1-Cool, 2-Heat, 3-Fan, 4-Dry, 5-Auto";
                    case SIG_BAC_FJ_ALL_C_FANSPEED:
                        return "1-Low, 2-High, 3-Med, 4-Auto, 5-Quiet, 6-Med_Low, 7-Med_High";
                    case SIG_BAC_FJ_ALL_C_SETPOINT:
                        return "0.0 ~ 63.5(°C) – 30.0 ~ 148(°F)";
                    case SIG_BAC_FJ_ALL_S_DISABLE:
                        return "1-No disabled, 2-Disabled";
                }
            }

            return "";
        }

        /// <summary>
        /// Creates the eight outdoor signals the same way as the indoor block. The unit's UnitID is
        /// passed as the outdoor index, so it is never -1 for a real ID, and names and instances
        /// take the outdoor branches. On the FJ side the second signal index is -1 and the flag
        /// after it is false, unlike the indoor calls.
        /// </summary>
        private void CreateOutdoorSignals(FjAirUnit newUnit, int configID = -1)
        {
            /* First the internal side */
            int configId;
            if (configID == -1)
                configId = mInternal.BacObjects.Count;
            else
                configId = configID;

            CreateFJBacNetObject(newUnit, newUnit.UnitID, SIG_BAC_FJ_OU_C_CAPACITY_SAVE, configId++, BacnetType.MO, true, -1, 5, false, false);
            CreateFJBacNetObject(newUnit, newUnit.UnitID, SIG_BAC_FJ_OU_S_CAPACITY_SAVE, configId++, BacnetType.MI, true, -1, 5, false, false);
            CreateFJBacNetObject(newUnit, newUnit.UnitID, SIG_BAC_FJ_OU_C_FORCED_OFF, configId++, BacnetType.BO, true, -1, 7, false, false);
            CreateFJBacNetObject(newUnit, newUnit.UnitID, SIG_BAC_FJ_OU_S_FORCED_OFF, configId++, BacnetType.BI, true, -1, 7, false, false);
            CreateFJBacNetObject(newUnit, newUnit.UnitID, SIG_BAC_FJ_OU_C_LOW_NOISE_OP, configId++, BacnetType.MO, true, -1, 7, false, false);
            CreateFJBacNetObject(newUnit, newUnit.UnitID, SIG_BAC_FJ_OU_S_LOW_NOISE_OP, configId++, BacnetType.MI, true, -1, 6, false, false);
            CreateFJBacNetObject(newUnit, newUnit.UnitID, SIG_BAC_FJ_OU_S_ERROR, configId++, BacnetType.BI, true, -1, 9, false, false);
            CreateFJBacNetObject(newUnit, newUnit.UnitID, SIG_BAC_FJ_OU_S_ERROR_CODE, configId, BacnetType.MI, true, -1, 0x0ff, false, false, 239);

            /* And now the external side */
            int configIdFJ;
            if (configID == -1)
                configIdFJ = mExternal.FjObjects.Count;
            else
                configIdFJ = configID;

            // Finds the unit among the outdoor entries with the same refrigerant and unit IDs; -1
            // if there is none.
            int indexInList = mExternal.AirUnits.FindIndex(x => x.RefrigID == newUnit.RefrigID && x.UnitID == newUnit.UnitID && !x.IsIndoor);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_OU_C_CAPACITY_SAVE, -1, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_OU_S_CAPACITY_SAVE, -1, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_OU_C_FORCED_OFF, -1, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_OU_S_FORCED_OFF, -1, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, false, SIG_BAC_FJ_OU_C_LOW_NOISE_OP, -1, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_OU_S_LOW_NOISE_OP, -1, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, indexInList, false, true, true, SIG_BAC_FJ_OU_S_ERROR, -1, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ, indexInList, false, true, true, SIG_BAC_FJ_OU_S_ERROR_CODE, -1, false, -1, false);
        }
        /// <summary>
        /// Creates the nine general signals with no unit. On the BACnet side they are marked
        /// virtual and general, which gives them the general row color and a read-only conversion
        /// button. On the FJ side they get air unit -1, so CalculteIdToInsert always places unit
        /// blocks after them.
        /// </summary>
        private void CreateGeneralSignalsWithParams(int configID = -1)
        {
            /* First the internal side */
            int configId;
            if (configID == -1)
                configId = mInternal.BacObjects.Count;
            else
                configId = configID;

            CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_C_GATEWAYES, configId++, BacnetType.BO, true, -1, 0, true, true);
            CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_S_GATEWAYES, configId++, BacnetType.BI, true, -1, 0, true, true);
            CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_S_ERROR, configId++, BacnetType.BI, true, -1, 2, true, true);
            CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_S_ERRORCODE, configId++, BacnetType.MI, true, -1, -1, true, true);
            CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_C_ONOFF, configId++, BacnetType.BO, true, -1, 1, true, true);
            CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_C_MODE, configId++, BacnetType.MO, true, -1, 1, true, true);
            CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_C_FANSPEED, configId++, BacnetType.MO, true, -1, 0, true, true);
            // This setpoint always uses units 62, the Celsius index, whatever the external
            // temperature setting is; ModifyUnitsInSignals switches it later like any other
            // object.
            CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_C_SETPOINT, configId++, BacnetType.AO, true, 0x3E, -1, true, true, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
            CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_S_DISABLE, configId, BacnetType.MO, true, -1, 2, true, true);

            /* Now FJ Side */
            int configIdFJ;
            if (configID == -1)
                configIdFJ = mExternal.FjObjects.Count;
            else
                configIdFJ = configID;

            mExternal.CreateFJObject(configIdFJ, configIdFJ++, -1, true, true, false, SIG_BAC_FJ_ALL_C_GATEWAYES, SIG_BAC_FJ_ALL_C_GATEWAYES, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, -1, true, true, true, SIG_BAC_FJ_ALL_S_GATEWAYES, SIG_BAC_FJ_ALL_S_GATEWAYES, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, -1, true, true, true, SIG_BAC_FJ_ALL_S_ERROR, SIG_BAC_FJ_ALL_S_ERROR, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, -1, true, true, true, SIG_BAC_FJ_ALL_S_ERRORCODE, SIG_BAC_FJ_ALL_S_ERRORCODE, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, -1, true, true, false, SIG_BAC_FJ_ALL_C_ONOFF, SIG_BAC_FJ_ALL_C_ONOFF, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, -1, true, true, false, SIG_BAC_FJ_ALL_C_MODE, SIG_BAC_FJ_ALL_C_MODE, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, -1, true, true, false, SIG_BAC_FJ_ALL_C_FANSPEED, SIG_BAC_FJ_ALL_C_FANSPEED, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ++, -1, true, true, false, SIG_BAC_FJ_ALL_C_SETPOINT, SIG_BAC_FJ_ALL_C_SETPOINT, false, -1, false);
            mExternal.CreateFJObject(configIdFJ, configIdFJ, -1, true, true, false, SIG_BAC_FJ_ALL_S_DISABLE, SIG_BAC_FJ_ALL_S_DISABLE, false, -1, false);
        }
        #endregion

        #region Visual Settings
        /// <summary>
        /// Visible column indexes for the whole grid: the internal ones as they are, then the
        /// external ones shifted by the internal column count.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int offset = 0;
            mInternal.GetVisibleColumns(visibleCols, offset);
            offset += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, offset);
            
            return visibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> colHeader = new List<DataGridViewColumn>();
            // ConversionsEnabled returns false in this class, so the list stays empty and no
            // conversion columns are added.
            if(ConversionsEnabled())
                colHeader.AddRange(JalvirixConversion.GetColumnHeaders());

            return colHeader;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalFj frm = (frmExternalFj)_form;
            bool dhcpEnabled = false;
            // DHCP is passed as disabled every time, together with the stored communication
            // object, which is null until InitializeExternalComms has run.
            mExternal.LoadFormOptions(frm, _mComm, dhcpEnabled);
        }

        /// <summary>
        /// Stores the communication object for later option loading and gives the form both the
        /// connection and the current indoor and outdoor unit limits.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalFj frm = (frmExternalFj)frmExternal;
            _mComm = commObject;
            frm.InitializeComms(_mComm);
            frm.InitializeLicense(mExternal.MaxIndoorUnits, mExternal.MaxOutdoorUnits);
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
        /// Hides the auto-name and enumeration controls but still connects their handlers and sets
        /// the checkbox from the internal setting, so the state stays in step if the controls are
        /// shown elsewhere.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.b_enum.Visible = false;
            stuControl.AutoBacNameEnabledChanged += UpdateAutoBacName;
            stuControl.AutoEnumBacInstance += AutoEnumBacInstance;
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;

            return stuControl;
        }

        /// <summary>
        /// After a row edit, trend logs are brought in line with the objects first, and then
        /// schedules. The first one that reports a change returns its message, so schedules are not
        /// checked in a call where the trend logs changed.
        /// </summary>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";
            if (mInternal.TrendLogs.Count > 0)
            {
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

        /// <summary>
        /// The sender must be the checkbox; its state becomes the AutoBacName rule used by the
        /// duplicate-name check, and the project is marked as needing a save.
        /// </summary>
        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            mInternal.AutoBacName = chk.Checked;
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// The sender carries the start index and increment for renumbering instances on the
        /// internal side; the project is then marked as needing a save.
        /// </summary>
        public void AutoEnumBacInstance(object sender, EventArgs e)
        {
            AutoEnumStruct aes = (AutoEnumStruct)sender;
            mInternal.AutoEnumBACInstance(aes.StartIndex, aes.Increment);
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Columns before the internal count ask the internal side and the next block asks the
        /// external side. Columns past both blocks allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool ret = true;
            if (columnIndex < mInternal.ColumnsCount)
                ret = mInternal.CheckColumnMultiselect(columnIndex);
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                ret = mExternal.CheckColumnMultiselect(columnIndex);
            return ret;
        }

        /// <summary>
        /// Object enablement here means only that the FJ device of the object at this index is
        /// enabled; the BACnet Active flag is not considered.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.FjObjects[objectId]))
                return true;
            return false;
        }

        /// <summary>
        /// Only the internal side validates single values; external columns are not checked here.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, false, false))
                return false;
            return true;
        }

        public override bool IsFixedRows()
        {
            // Rows are fixed because signals exist only as blocks generated from air units.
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
        /// Finds out from the object's air unit whether it belongs to an indoor or an outdoor unit
        /// and passes its AirUnitID in the matching argument; general signals (AirUnitID -1) pass
        /// -1 for both.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            int outIndex = -1;
            int inIndex = -1;

            if (mExternal.FjObjects[objIndex].AirUnitID != -1)
            { 
                if (mExternal.AirUnits[mExternal.FjObjects[objIndex].AirUnitID].IsIndoor)
                    inIndex = mExternal.FjObjects[objIndex].AirUnitID;
                else
                    outIndex = mExternal.FjObjects[objIndex].AirUnitID;
            }

            return IntesisFj.GetSignalAllowedValues(mExternal.FjObjects[objIndex].SignalIndex, inIndex, outIndex);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // Indoor signals use their SignalSpecIndex with the unit as indoor index. All others
            // use SignalIndex with AirUnitID as outdoor index, which is -1 for general signals and
            // so selects the general texts.
            if (mExternal.FjObjects[objIndex].IsIndoorSignal)
                return GetAllowedValues(mExternal.FjObjects[objIndex].AirUnitID, -1, mExternal.FjObjects[objIndex].SignalSpecIndex);
            else
                return GetAllowedValues(-1, mExternal.FjObjects[objIndex].AirUnitID, mExternal.FjObjects[objIndex].SignalIndex);
        }

        /// <summary>
        /// The new IP and DHCP flag go to the internal side's BBMD setting, and the method returns
        /// true in every case.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            mInternal.UpdateBBMDIP(ip, isDhcp);

            return true;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version compVersion = new Version("1.1.1.0");
                Version disVersion = new Version(connectedDevice.AppVersion);

                if (disVersion > compVersion)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + e.Message, 0);
                return true;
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
        /// Sends the value to the side that owns the column. External columns are shifted to their
        /// own numbering first: with 10 internal columns, grid column 12 is checked as external
        /// column 2. Columns past both blocks are accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out RowValidation rowValidation);
            }
            else if ((colIndex >= mInternal.ColumnsCount) && (colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount)))
            {
                
                return mExternal.CheckAllowedValue((colIndex - mInternal.ColumnsCount), rowIndex, formattedValue, out errorMessage, out RowValidation rowValidation);
            }
            return true;
        }

        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            mInternal.GetExcelSheet(_workBookClosed);
        }
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if ((projVersion == new Version("0.0.0.0")) || (projVersion < VersioningUtils.GetSWVersion()))
                return true;
            else
                return false;
        }

        /// <summary>
        /// The sender holds the previous unit list and Args[0] the new one. The current objects are
        /// copied into lists before InitializeUnitsConfig clears and regenerates everything.
        /// Settings are then restored by matching old units to new ones.
        /// </summary>
        private void RecreateSignalsFromLegacy(object sender, EventArgs e)
        {
            List<FjAirUnit> oldUnits = (List<FjAirUnit>)sender;
            List<FjAirUnit> newUnits = (List<FjAirUnit>)((MyEventArgs)e).Args[0];

            mExternal.AirUnits = new List<FjAirUnit>();
            foreach (var unit in newUnits)
            {
                mExternal.AirUnits.Add(new FjAirUnit(unit));
            }
            InitializeConversions();

            List<BACNetSrvObject> userBACObjects = mInternal.BacObjects.ToList();
            List<FJObject> userFJObjects = mExternal.FjObjects.ToList();

            InitializeUnitsConfig();

            RestoreUserConfigLegacy(userBACObjects, userFJObjects, oldUnits, newUnits);
        }

        /// <summary>
        /// For each saved pair, finds the regenerated FJ object of the same unit and signal, and
        /// copies the user's Active, Name, RelinquishDefault, Cov and NcConfig onto the BACnet
        /// object at that position. Saved pairs are matched by position i in both saved lists. A
        /// unit is re-found in the new list by description, enabled flag, IDs and type. If no such
        /// unit exists, the old AirUnitID is matched directly. Signals with no match keep their
        /// generated defaults.
        /// </summary>
        private void RestoreUserConfigLegacy(List<BACNetSrvObject> _userBACObjects, List<FJObject> _userFJObjects, List<FjAirUnit> oldUnits, List<FjAirUnit> newUnits)
        {
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                FjAirUnit oldUnit = null;
                FjAirUnit newUnit = null;
                if (_userFJObjects[i].AirUnitID != -1)
                {
                    oldUnit = oldUnits[_userFJObjects[i].AirUnitID];
                    newUnit = newUnits.Find(x => x.Description == oldUnit.Description &&
                        x.Enabled == oldUnit.Enabled && x.RefrigID == oldUnit.RefrigID &&
                        x.UnitID == oldUnit.UnitID && x.IsIndoor == oldUnit.IsIndoor);
                }

                int idx;
                if (newUnit != null)
                {
                    // The FJ position found is also used as the BACnet index, which holds because
                    // both lists were just regenerated and sorted by ConfigID.
                    idx = mExternal.FjObjects.FindIndex(x => x.AirUnitID == newUnit.Index &&
                        x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex &&
                        x.SignalIndex == _userFJObjects[i].SignalIndex && x.IsIndoorSignal==_userFJObjects[i].IsIndoorSignal);
                }
                else
                {
                    idx = mExternal.FjObjects.FindIndex(x => x.AirUnitID == _userFJObjects[i].AirUnitID &&
                    x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex && x.SignalIndex == _userFJObjects[i].SignalIndex &&
                    x.IsIndoorSignal== _userFJObjects[i].IsIndoorSignal);
                }

                BACNetSrvObject bSoNewCopy;
                if (idx != -1)
                {
                    bSoNewCopy = mInternal.BacObjects[idx];
                    bSoNewCopy.Active = _userBACObjects[i].Active;
                    bSoNewCopy.Name = _userBACObjects[i].Name;
                    bSoNewCopy.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
                    bSoNewCopy.Cov = _userBACObjects[i].Cov;
                    bSoNewCopy.NcConfig = _userBACObjects[i].NcConfig;
                    mInternal.BacObjects[idx] = bSoNewCopy;
                }
            }
        }
        /// <summary>
        /// Clears conversions and rebuilds the state tables. It then copies the current objects,
        /// regenerates all signals from the unit list, and restores the user settings by unit and
        /// signal indexes.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();

            //User config, keep internal signals simply with different units and extra parameters
            InitializeStateTexts();
            List<BACNetSrvObject> userBACObjects = mInternal.BacObjects.ToList();
            List<FJObject> userFJObjects = mExternal.FjObjects.ToList();

            InitializeUnitsConfig();

            RestoreUserConfig(userBACObjects, userFJObjects);
        }

        /// <summary>
        /// Rebuilds the state text tables that the stateIndex arguments in the Create*Signals
        /// methods refer to by number: multistate tables 0 to 8 and binary tables 0 to 9. The
        /// tables are cleared first, so repeated calls do not add duplicates.
        /// </summary>
        private void InitializeStateTexts()
        {
            mInternal.MultiStateValues.Clear();
            mInternal.BinaryStateValues.Clear();

            // The first argument is the table number and the second the number of states, which
            // equals the number of texts, for example 7 fan speeds here.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(0,
                7, new string[] { "Low", "High", "Med", "Auto", "Quiet", "Med-Low", "Med-High" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(1,
                5, new string[] { "Cool", "Heat", "Fan", "Dry", "Auto" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(2,
                65, new string[] { "-/-/-/-/-/-/-", "-/-/-/-/-/-/FL", "-/-/-/-/-/ON/-", "-/-/-/-/-/ON/FL", "-/-/-/-/OP/-/-", "-/-/-/-/OP/-/FL", "-/-/-/-/OP/ON/-", "-/-/-/-/OP/ON/FL", "-/-/-/MD/-/-/-", "-/-/-/MD/-/-/FL", "-/-/-/MD/-/ON/-", "-/-/-/MD/-/ON/FL", "-/-/-/MD/OP/-/-", "-/-/-/MD/OP/-/FL", "-/-/-/MD/OP/ON/-", "-/-/-/MD/OP/ON/FL", "-/-/TP/-/-/-/-", "-/-/TP/-/-/-/FL", "-/-/TP/-/-/ON/-", "-/-/TP/-/-/ON/FL", "-/-/TP/-/OP/-/-", "-/-/TP/-/OP/-/FL", "-/-/TP/-/OP/ON/-", "-/-/TP/-/OP/ON/FL", "-/-/TP/MD/-/-/-", "-/-/TP/MD/-/-/FL", "-/-/TP/MD/-/ON/-", "-/-/TP/MD/-/ON/FL", "-/-/TP/MD/OP/-/-", "-/-/TP/MD/OP/-/FL", "-/-/TP/MD/OP/ON/-", "-/-/TP/MD/OP/ON/FL", "-/TR/-/-/-/-/-", "-/TR/-/-/-/-/FL", "-/TR/-/-/-/ON/-", "-/TR/-/-/-/ON/FL", "-/TR/-/-/OP/-/-", "-/TR/-/-/OP/-/FL", "-/TR/-/-/OP/ON/-", "-/TR/-/-/OP/ON/FL", "-/TR/-/MD/-/-/-", "-/TR/-/MD/-/-/FL", "-/TR/-/MD/-/ON/-", "-/TR/-/MD/-/ON/FL", "-/TR/-/MD/OP/-/-", "-/TR/-/MD/OP/-/FL", "-/TR/-/MD/OP/ON/-", "-/TR/-/MD/OP/ON/FL", "-/TR/TP/-/-/-/-", "-/TR/TP/-/-/-/FL", "-/TR/TP/-/-/ON/-", "-/TR/TP/-/-/ON/FL", "-/TR/TP/-/OP/-/-", "-/TR/TP/-/OP/-/FL", "-/TR/TP/-/OP/ON/-", "-/TR/TP/-/OP/ON/FL", "-/TR/TP/MD/-/-/-", "-/TR/TP/MD/-/-/FL", "-/TR/TP/MD/-/ON/-", "-/TR/TP/MD/-/ON/FL", "-/TR/TP/MD/OP/-/-", "-/TR/TP/MD/OP/-/FL", "-/TR/TP/MD/OP/ON/-", "-/TR/TP/MD/OP/ON/FL", "ALL/-/-/-/-/-/-" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(3,
                5, new string[] { "1", "2", "3", "4", "Swing" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(4,
                6, new string[] { "1", "2", "3", "4", "5", "Swing" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(5,
                8, new string[] { "Not Set", "100%", "90%", "80%", "70%", "60%", "50%", "40%" }));
            // 0x10 is 16, the count of texts in this table.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(6,
                0x10, new string[] { "Not Set","-/-/E", "-/A/-", "-/A/E", "1/-/-", "1/-/E", "1/A/-", "1/A/E", "2/-/-", "2/-/E", "2/A/-", "2/A/E", "3/-/-", "3/-/E", "3/A/-", "3/A/E" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(7,
                7, new string[] { "Stop", "Level1-Quiet", "Level1-Ability", "Level2-Quiet", "Level2-Ability", "Level3-Quiet", "Level3-Ability" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(8,
                4, new string[] { "None", "Master", "Slave", "External" }));

            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(0,
                "Not Used", "Energy Saving"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(1,
                "Off", "On"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(2,
                "Normal", "Abnormal"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(3,
                "Not Exists", "Exists"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(4,
                "Invalid", "Valid"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(5,
                "Unsigned", "Signed"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(6,
                "Reset", "Not Reset"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(7,
                "Reset", "Set"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(8,
                "Normal", "Stop"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(9,
                "Normal", "Fault"));
        }

        /// <summary>
        /// Empties both lists and regenerates them. The general block comes first, at ConfigIDs 0
        /// to 8 because the lists are empty. Then comes one block per enabled unit in list order,
        /// each placed after the lower units by CreateUnitSignals. The grid is refreshed and
        /// need-save is raised.
        /// </summary>
        private void InitializeUnitsConfig()
        {
            mInternal.BacObjects.Clear();
            mExternal.FjObjects.Clear();

            CreateBroadcastSignals();

            for (int i = 0; i < mExternal.AirUnits.Count; i++)
            {
                if (mExternal.AirUnits[i].Enabled)
                {
                    CreateUnitSignals(mExternal.AirUnits[i]);
                }
            }

            UpdateSignalsGridView("", new EventArgs());
            UpdateNeedSave("", new EventArgs());

        }

        /// <summary>
        /// Adds the nine general signals only if none exist yet, so repeated calls do not make a
        /// second block. The given offset becomes their first ConfigID after later objects are
        /// shifted; with the default 0 they take 0 to 8. Both lists are then sorted back into
        /// ConfigID order.
        /// </summary>
        public void CreateBroadcastSignals(int configIDOffset = 0)
        {
            var broadcastUnits  = mExternal.FjObjects.Where(x => x.AirUnitID == -1).ToList();
            if (broadcastUnits.Count == 0)
            {
                int units;

                /* Add units */
                units = COUNT_GENERAL_SIGNALS;
                mInternal.IncrementIdxConfig(configIDOffset - 1, units);
                mExternal.IncrementIdxConfig(configIDOffset - 1, units);
                CreateGeneralSignalsWithParams(configIDOffset);

                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.FjObjects = mExternal.FjObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// For each saved pair, finds the regenerated FJ object with the same AirUnitID,
        /// SignalSpecIndex and SignalIndex. It then copies the user's Active, Name,
        /// RelinquishDefault, Cov and NcConfig onto the BACnet object at that position. Saved
        /// signals of units that no longer produce a block have no match and are dropped.
        /// </summary>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<FJObject> _userFJObjects)
        {
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                var idx = mExternal.FjObjects.FindIndex(x => x.AirUnitID == _userFJObjects[i].AirUnitID &&
                    x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex && x.SignalIndex == _userFJObjects[i].SignalIndex);

                BACNetSrvObject bSoNewCopy;
                if (idx != -1)
                {
                    bSoNewCopy = mInternal.BacObjects[idx];
                    bSoNewCopy.Active = _userBACObjects[i].Active;
                    bSoNewCopy.Name = _userBACObjects[i].Name;
                    bSoNewCopy.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
                    bSoNewCopy.Cov = _userBACObjects[i].Cov;
                    bSoNewCopy.NcConfig = _userBACObjects[i].NcConfig;
                    mInternal.BacObjects[idx] = bSoNewCopy;
                }
            }
        }

        /// <summary>
        /// Empties the project's operations, filters and remappings, so regenerated signals start
        /// without conversions.
        /// </summary>
        private void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();
            mRemappings.Clear();
        }
        #endregion
        /// <summary>
        /// objCfgId is used as a list index on both sides. With HideDisabledRows set, a row shows
        /// only when its FJ device is enabled and its BACnet object is active; otherwise every row
        /// is shown.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.FjObjects[objCfgId]) &&
                    mInternal.BacObjects[objCfgId].Active;
            }
            else
            {
                //Make the row visible
                row.Visible = true;
            }
        }
        /// <summary>
        /// Sets a fixed password on the internal side for test runs.
        /// </summary>
        public override void SetValidPasswordsTest()
        {
            mInternal.Password = "admin";
        }
    }
}
