/*
 * Pairs a list of internal WMP objects with a list of external PA objects and keeps them in step:
 * index i and ConfigID i on one side describe the same signal on the other. Rows are generated
 * from the PA line and unit setup: eight rows for each enabled indoor unit and one comm-error row
 * for each outdoor unit in use. Form events that edit lines or units delete, shift and re-insert
 * blocks of rows on both sides at once, then re-sort both lists by ConfigID. Before XBL
 * generation, PreXBLActions builds enabled-only copies of both lists and gives each side the
 * other's ID. The rest feeds the shared grid (populate, validate, lock cells), runs project and
 * license checks, imports Excel rows with rollback, and builds value request lines for either
 * side.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Enums;
using QuameTix.Properties;
using QuameTix.Protocols.PA;
using QuameTix.Protocols.WMP;
using QuameTix.Protocols.WMP.Internal;
using SelroTor;
using QuameTix.JalvirixUtils;
using MetroFramework;
using QuameTix.Protocols;

namespace QuameTix.Projects
{
    /// <summary>
    /// Most methods here index mInternal.WmpObjects and mExternal.PaObjects with the same number,
    /// so any change that adds, removes or reorders one list has to do the same to the other before
    /// control returns to the grid.
    /// </summary>
    public class JalvirixProjectWMPPA : IntesisProject
    {
        /// <summary>
        /// Internal side. Its WmpObjects list is indexed in step with mExternal.PaObjects, and the
        /// constructor forwards its grid events through this class.
        /// </summary>
        public InternalWMP mInternal { get; set; }
        /// <summary>
        /// External side. It owns LinesList, whose lines and units decide which rows exist, and the
        /// PaObjects list paired with mInternal.WmpObjects.
        /// </summary>
        public ExternalPA mExternal { get; set; }

        /// <summary>
        /// Signal spec indexes 0 to 7 are the eight rows made for each indoor unit, and 8 is the
        /// single outdoor-unit row. They key the names, the allowed values and the active state
        /// kept in AddressesStorer.
        /// </summary>
        private const int SIG_WMP_PA_IU_ONOFF = 0;
        private const int SIG_WMP_PA_IU_MODE = 1;
        private const int SIG_WMP_PA_IU_FANSPEED = 2;
        private const int SIG_WMP_PA_IU_VANEPOS = 3;
        private const int SIG_WMP_PA_IU_SETPOINT = 4;
        private const int SIG_WMP_PA_IU_AMBTEMP = 5;
        private const int SIG_WMP_PA_IU_UNIT_ERRORCODE = 6;
        private const int SIG_WMP_PA_IU_COMMERROR = 7;
        private const int SIG_WMP_PA_OU_COMMERROR = 8;

        /// <summary>
        /// Set only by InitializeExternalComms. Until then it holds null, and
        /// LoadExternalConfigOptions passes on whatever it holds.
        /// </summary>
        private V6CommObject _mComm;

        #region Event Handlers
        /// <summary>
        /// Most raisers below pass string.Empty as sender. UpdateThisSignalGridView gets the cell
        /// model, and AutoEnumColMainHandler gets the original sender. The grid's subscribers must
        /// be attached before any forwarding handler runs.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds both protocol sides from the initializeForm flag. It wires the internal side's
        /// grid events to the forwarding handlers below, so changes made inside InternalWMP reach
        /// the grid through this class. The _internal and _external arguments go only to the base
        /// constructor.
        /// </summary>
        public JalvirixProjectWMPPA(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalWMP(false, initializeForm, false);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal = new ExternalPA(initializeForm);
            ConstructWMPDicationaryValues();
            OemCodes.Add(0);
        }
        /// <summary>
        /// Fills WMPDictionary's project tables with texts indexed from 0. For example, mode 4
        /// reads COOL and vane 6 reads SWING.
        /// </summary>
        private void ConstructWMPDicationaryValues()
        {
            WMPDictionary.ProjectOnOff = new string[] { "OFF", "ON" };
            WMPDictionary.ProjectMode = new string[] { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
            WMPDictionary.ProjectFansp = new string[] { "AUTO", "1", "2", "3", "4", "5" };
            WMPDictionary.ProjectVaneUD = new string[] { "AUTO", "1", "2", "3", "4", "5", "SWING" };
        }
        public override AppId ApplicationID
        {
            get { return AppId.PA_AC_MBS; }
        }

        public override bool HasS700ProjectAvailable
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// License info is needed only when two lines are allowed. UpdateProjectLicense sets two
        /// lines for license -1, license 128 and any non-numeric license string.
        /// </summary>
        public override bool NeedLicenseInfo()
        {
            return mExternal.MaxLines == 2;
        }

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

        #region XBL
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
           return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Prepares the enabled lists and cross IDs that CreateInternalXBLNode and
        /// CreateExternalXBLNode read, so it must run before them. A row counts as enabled only
        /// when its internal object is enabled and its PA object belongs to an enabled device. Any
        /// exception is logged and returns false, leaving the lists as far as they got.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                // The link table and all three enabled lists are reset so a second run keeps
                // nothing from an earlier one. MountDevicesArray only appends to WmpEnabledDevices
                // and relies on this reset.
                ProjectLinkTable.ClearTable();
                mInternal.EnabledWmpObjects = new List<WmpObject>();
                mInternal.WmpEnabledDevices = new List<WmpDevice>();
                mExternal.EnabledPAObjects = new List<PAObject>();

                // Internal and external object lists are parallel: index i in one describes the
                // same signal as index i in the other.
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                    {
                        WmpObject wmpObject = new WmpObject(mInternal.WmpObjects[i]);
                        // ExternalID temporarily holds the position in the enabled list; the next
                        // loop reads it to find the matching PA object, then replaces it with the
                        // real ID.
                        wmpObject.ExternalID = (short)mInternal.EnabledWmpObjects.Count;
                        mInternal.EnabledWmpObjects.Add(wmpObject);
                        mExternal.EnabledPAObjects.Add(new PAObject(mExternal.PaObjects[i]));
                    }
                }

                // Conversions, units and devices must be built after the enabled lists are filled
                // and before IDs are computed, since ID construction reads the enabled unit lists
                // and the device array.
                CreateConversionsTable();
                mExternal.MountUnitsArray();
                MountDevicesArray();
                for (int i = 0; i < mInternal.EnabledWmpObjects.Count; i++)
                {
                    WmpObject wmpObjConfig = new WmpObject(mInternal.EnabledWmpObjects[i]);
                    // ExternalID was set to the enabled-list count when the object was added, so
                    // here it equals i and fetches the PA object added together with it.
                    PAObject paObjConfig = mExternal.EnabledPAObjects[wmpObjConfig.ExternalID];

                    // Both relative indexes start at -1. A general row with neither a unit nor an
                    // outdoor unit keeps both at -1 and passes -1 to GetDeviceIndex.
                    int iuId = -1;
                    int ouId = -1;

                    // When a PA object has both UnitID and OuID set, the unit branch wins. The
                    // relative index is computed against the line's EnabledUnitList or
                    // EnabledOuUnits, not against the full unit list.
                    int currentLineIndex = paObjConfig.LineIndex;

                    //PA GATEWAY INIT
                    if (paObjConfig.UnitID != -1)
                        iuId = JalvirixPA.GetRelativeIUIndex(paObjConfig, mExternal.LinesList[currentLineIndex].EnabledUnitList);
                    else if (paObjConfig.OuID != -1)
                        ouId = JalvirixPA.GetRelativeOUIndex(paObjConfig, mExternal.LinesList[currentLineIndex].EnabledOuUnits);

                    // The temporary position held in ExternalID is replaced by the PA-side ID
                    // built from the PA object and its relative indexes.
                    wmpObjConfig.ExternalID = JalvirixPA.ConstructPAExternalID(paObjConfig, iuId, ouId, true);
                    // The device index is looked up with whichever of the two relative indexes was
                    // set.
                    wmpObjConfig.DeviceIndex = JalvirixWmp.GetDeviceIndex(mInternal.WmpEnabledDevices, currentLineIndex, iuId != -1 ? iuId : ouId);

                    // Written back at i, so position i still pairs with EnabledPAObjects[i]. The
                    // PA object then takes the WMP-side ID built from the updated object and index
                    // i, so each side carries the other's ID.
                    mInternal.EnabledWmpObjects[i] = wmpObjConfig;
                    mExternal.EnabledPAObjects[i].ExternalID = JalvirixWmp.ConstructWMPExternalID(wmpObjConfig, i, true);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                // messageError gets only the resource text. The exception detail goes to the
                // session log.
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends one WmpDevice for each enabled unit of every line, in LinesList order, tagged
        /// with the line's Index. GetDeviceIndex later finds a device by line and relative index,
        /// so the per-line numbering restarts at 0.
        /// </summary>
        private void MountDevicesArray()
        {
            // Device indexes restart at 0 for each line and count only enabled units, e.g. enabled
            // units 0, 2, 5 become devices 0, 1, 2.
            int indexDevDIAW;
            foreach (var line in mExternal.LinesList)
            {
                //Mount the array for I/O Unit devices
                indexDevDIAW = 0;
                foreach (var unit in line.UnitsList)
                {
                    if (unit.Enabled)
                    {
                        mInternal.WmpEnabledDevices.Add(new WmpDevice
                        {
                            DeviceIndex = indexDevDIAW,
                            LineIndex = line.Index
                        });
                        indexDevDIAW++;
                    }
                }
            }
        }


        /// <summary>
        /// Rebuilds ActiveConversions from the filters and operations, internal side first, and
        /// points ActiveMappings at mRemappings. Exceptions are only logged, so PreXBLActions
        /// carries on with whatever part was built.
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
        /// Nothing is done after XBL generation, and success is always reported.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// The external check runs only when the internal one passes. messageError holds the text
        /// from the last check that ran.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {

            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            return false;
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// Sets limits from a numeric license code. License -1 gives two lines of 64 units, like
        /// license 128. Any unlisted number falls back to one line of 16, the same as license 16.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int license;
            if (Int32.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    case -1:
                        // The internal limit of 10000 set in each branch is overwritten by the
                        // per-unit formula below. Only the external 10000 stays in force.
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 2;
                        mExternal.MaxUnits = 64;
                        break;
                    case 16:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 16;
                        break;
                    case 64:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 64;
                        break;
                    case 128:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 2;
                        mExternal.MaxUnits = 64;
                        break;
                    default:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 16;
                        break;
                }

            }
            else
            {
                // A license string that doesn't parse as a number gets two lines of 64 units.
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;
                mExternal.MaxLines = 2;
                mExternal.MaxUnits = 64;
            }

            // Internal object limit is 50 signals per possible unit: license 128 gives 50 × 2 × 64
            // = 6400, license 16 gives 50 × 1 × 16 = 800. A non-numeric license string falls back
            // to two lines of 64.
            if (mExternal.MaxUnits != -1)
                mInternal.MaxObjects = 50 * (mExternal.MaxLines * mExternal.MaxUnits);
            else
                mInternal.MaxObjects = -1;
        }

        #endregion

        #region License
        /// <summary>
        /// 128 is the highest code UpdateProjectLicense names, giving two lines of 64 units.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 128;
        }

        /// <summary>
        /// Counts rows by the same rule PreXBLActions and CheckLicense use to fill their enabled
        /// lists: the internal object is enabled and the PA object's device is enabled.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                    activeSignals++;
            }
            return activeSignals;
        }
        /// <summary>
        /// Returns the internal limit computed in UpdateProjectLicense, for example 6400 for
        /// license 128 or 3200 for license 64.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Text shown for a license code. -1, any other unlisted number and non-numeric strings all
        /// show "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int license;
            if (Int32.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    case 16:
                        return "Line 1: 16 Units";
                    case 64:
                        return "Line 1: 64 Units";
                    case 128:
                        return "Line 1/2: 64 Units";
                    default:
                        return "-";
                }
            }
            return "-";
        }

        #endregion

        #region Update Form
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// Sender must be a CellModificationModel or the cast throws. It is then passed on as the
        /// sender of UpdateThisSignalGridView.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel cellMod = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellMod, e);
        }

        /// <summary>
        /// Same rebuild as RecreateSignals but without resetting the conversion tables. It
        /// snapshots both lists, regenerates every line's rows, then restores the enabled flags by
        /// matching signal identity.
        /// </summary>
        private void InitializeAndRestore()
        {
            List<WmpObject> _userWMPObjects = mInternal.WmpObjects.ToList();
            List<PAObject> _userPAObjects = mExternal.PaObjects.ToList();

            // InitializeSignals deletes and regenerates every line's rows from the current line
            // setup, so the snapshots above are the only record of the old enabled flags.
            InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(_userWMPObjects, _userPAObjects);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Locks the generated identity columns on every row, whatever indexChanged says. External
        /// column indexes are offset by mInternal.ColumnsCount because each row holds all internal
        /// cells first. For example, with 6 internal columns and COL_UNIT 2, grid cell 8 is locked.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_AC_NUM].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FUNCTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_COMMANDS].ReadOnly = true;

            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per internal object and pairs it with the PA object at the same
        /// index, so both lists must be the same length. On an exception it logs, returns rows as
        /// null plus the error text with the exception message, and discards any rows built so far.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> _rows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();

                    mInternal.PopulateRow(ref dataGridViewRow, i);
                    mExternal.PopulateRow(ref dataGridViewRow, i);

                    if (ConversionsEnabled())
                        PopulateExtraParameters(ref dataGridViewRow, i);

                    Color rowForeColor = GetRowForeColor(i);
                    // Background priority is general, then virtual, then the boolean in cell 1. A
                    // row that matches none of them keeps its cells' existing background.
                    foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                    {
                        if (mInternal.WmpObjects[i].IsGeneral)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        else if (mInternal.WmpObjects[i].IsVirtual)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value))
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;

                        // Every cell of a row whose device is disabled gets the disabled
                        // foreground from GetRowForeColor.
                        cell.Style.ForeColor = rowForeColor;
                    }
                    // The row goes into the list before the visibility and read-only steps. The
                    // list holds the same row object, so those later changes still show in the
                    // result.
                    _rows.Add(dataGridViewRow);
                    
                    //Visualization
                    ApplyRowVisualization(dataGridViewRow, i);
                    CheckThisRowSpecific(dataGridViewRow, -1);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }

            rows = _rows;
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Appends a text cell with the conversion summary and a button cell that opens the
        /// conversion dialog. It is called only when ConversionsEnabled returns true.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell conversionCell = new DataGridViewTextBoxCell();
            conversionCell.Value = "";

            DataGridViewTextButtonCell conversionButtonCell = new DataGridViewTextButtonCell();
            // The handler finds its row through the grid's selected cell, not the captured i, so
            // the object index comes from the row's current column 0 value when clicked.
            conversionButtonCell.ButtonClickHandler = (object o, TextButton.TextButtonEventArgs e) =>
            {
                Control control = (Control)o;

                // Relies on the button's control sitting two parents below the DataGridView.
                DataGridViewCell gridCell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                // Column 0 holds a 1-based config ID, so subtracting 1 gives the object index.
                int signalIndex = Convert.ToInt32(gridCell.OwningRow.Cells[0].Value) - 1;
                // The text cell holding the conversion string sits just left of the button cell.
                DataGridViewCell cell = ((DataGridView)control.Parent.Parent).Rows[gridCell.RowIndex].Cells[gridCell.ColumnIndex - 1];

                // The dialog works on ConversionObjects built from both paired objects. The
                // project lists change only when the dialog reports SaveResults.
                ConversionObject _cInternal = new ConversionObject(mInternal.WmpObjects[signalIndex]);
                ConversionObject _cExternal = new ConversionObject(mExternal.PaObjects[signalIndex]);

                using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, _cInternal, _cExternal, Internal_Protocol.MBS, External_Protocol.PA))
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.ShowDialog();

                    if (frm.SaveResults)
                    {
                        mInternal.WmpObjects[signalIndex] = JalvirixConversion.ReplaceConversions(mInternal.WmpObjects[signalIndex], frm.InternalObject);
                        mExternal.PaObjects[signalIndex] = JalvirixConversion.ReplaceConversions(mExternal.PaObjects[signalIndex], frm.ExternalObject);

                        // The summary is shown when any of the four filter or operation lists is
                        // non-empty. Otherwise the text cell is cleared and the button shows "-".
                        if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0 || frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                        {
                            cell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs, frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            cell.Value = "";
                            e.Text = "-";
                        }

                        UpdateNeedSave(string.Empty, e);
                    }
                }

                // The click is marked handled whether or not the results were saved.
                e.Handled = true;
            };
           
            // The initial cell text follows the same four-list rule as the dialog handler, using
            // the objects at row index i.
            if (mInternal.WmpObjects[i].FilterIDs.Count != 0 || mInternal.WmpObjects[i].OperationIDs.Count != 0 || mExternal.PaObjects[i].FilterIDs.Count != 0 || mExternal.PaObjects[i].OperationIDs.Count != 0)
            {
                conversionCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.WmpObjects[i].FilterIDs, mInternal.WmpObjects[i].OperationIDs, mExternal.PaObjects[i].FilterIDs, mExternal.PaObjects[i].OperationIDs);
                conversionButtonCell.Value = Properties.Resources.text_enabled;
            }
            else
                conversionButtonCell.Value = "-";

            row.Cells.Add(conversionCell);
            row.Cells.Add(conversionButtonCell);

            // Virtual rows get a read-only button, so their conversions can't be changed from the
            // grid.
            if (mInternal.WmpObjects[i].IsVirtual)
                conversionButtonCell.ReadOnly = true;
        }

        /// <summary>
        /// Splits an edited grid row into its internal and external halves, saves each to the
        /// object at configID, then records the row's address data. Each cell is cloned because a
        /// DataGridViewCell can belong to only one row at a time.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow newRow = new DataGridViewRow();
            // Column 0 holds the 1-based config ID; the internal columns come first, then the
            // external ones.
            int configID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell c = ((DataGridViewCell)oldDataRow.Cells[i].Clone());
                c.Value = oldDataRow.Cells[i].Value;
                newRow.Cells.Add(c);
            }
            mInternal.SaveThisRow(newRow, configID);
            newRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell c = ((DataGridViewCell)oldDataRow.Cells[i].Clone());
                c.Value = oldDataRow.Cells[i].Value;
                newRow.Cells.Add(c);
            }
            mExternal.SaveThisRow(newRow, configID);

            // Runs after both saves, so AddressesStorer records the updated AC number and enabled
            // flag.
            StoreUserAddress(configID);

        }

        /// <summary>
        /// Records the row's enabled flag and AC number keyed by signal spec, unit, outdoor unit
        /// and line. CreatePAWMPObject queries AddressesStorer with the same four keys when rows
        /// are rebuilt, which is how a user's enabled choice carries over.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            var signalSearch = new HvacCharacter()
            {
                Signal = mExternal.PaObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.PaObjects[idxConfig].UnitID,
                OuIndex = mExternal.PaObjects[idxConfig].OuID,
                PortIndex = mExternal.PaObjects[idxConfig].LineIndex
            };

            AddressesStorer.AddItem(signalSearch, mInternal.WmpObjects[idxConfig].AcNum.ToString(), mInternal.WmpObjects[idxConfig].IsEnabled, false);
        }

        /// <summary>
        /// Both lists must lose the same index and be renumbered so they stay paired by position.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.WmpObjects.RemoveAt(index);
            mExternal.PaObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }
        
        /// <summary>
        /// Every row built by CreateSignalsWithParams and CreateThisOUSignals passes isFixed true,
        /// so generated rows report as not removable.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.WmpObjects[index].IsFixed)
                return false;
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.WmpObjects[index].IsVirtual)
                return true;
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.WmpObjects[index].IsGeneral)
                return true;
            return false;
        }
        /// <summary>
        /// Only the device state is checked. A disabled internal object on an enabled device keeps
        /// black text.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.PaObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;
            return Color.Black;
        }
        #endregion
        #region Check Project before generating files

        /// <summary>
        /// Checks run in a fixed order and the first failure returns: at least one enabled signal,
        /// WMP parameters, PA parameters, license, then per-object checks. Only the last step uses
        /// firstError, which must stay -1 for the project to pass.
        /// </summary>
        public override bool CheckProject(
            ref int firstError,
            bool isDHCP,
            out ErrorCheckProject error,
            out string errorMessage,
            out bool showWarning,
            out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!mInternal.CheckWMPParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.WMP.Internal.Resources.error_params;
                return false;
            }

            // Here errorMessage comes from the PA check itself, unlike the WMP parameter check,
            // whose text is a fixed resource.
            if (!mExternal.CheckPAParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // On success errorMessage holds "0", the value CheckObjects returns when no object
            // failed.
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
        /// Checks only internally enabled objects, whatever their device state. It returns the
        /// internal checker's message, which is "0" when nothing failed.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<WmpObject> enabledObjects = mInternal.WmpObjects.Where(x => x.IsEnabled).ToList();
            string errorMessage = mInternal.CheckProjectObjects(enabledObjects, ref firstError);
            if (errorMessage != "0")
                return errorMessage;
            return "0";
        }
        #endregion
        #region Conversions
        /// <summary>
        /// Both sides refresh their conversion indexes against the same filter and operation lists,
        /// so IDs stay consistent between them.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }
        #endregion
        /// <summary>
        /// Builds temporary enabled lists for the license checks and clears them afterwards; on
        /// failure they are left filled.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledWmpObjects = new List<WmpObject>();
            mExternal.EnabledPAObjects = new List<PAObject>();
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                {
                    // As in PreXBLActions, ExternalID holds the position in the enabled list.
                    // These lists exist only for the two license checks below.
                    mInternal.EnabledWmpObjects.Add(new WmpObject(mInternal.WmpObjects[i]) { ExternalID = (short)mInternal.EnabledWmpObjects.Count });
                    mExternal.EnabledPAObjects.Add(new PAObject(mExternal.PaObjects[i]));
                }
            }
            // The external check is skipped when the internal one fails, and errorMessage keeps
            // the internal text.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            mInternal.EnabledWmpObjects.Clear();
            mExternal.EnabledPAObjects.Clear();
            errorMessage = "";
            return true;
        }
        /// <summary>
        /// Hides cb_autoBacName and b_autoEnumBacInstance on the signals tab and returns the same
        /// control.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            return stuControl;
        }

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps config IDs between the two rows in column 0 and in the first external column,
            // which mirrors it.
            int currentConfigID = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = currentConfigID.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = currentConfigID.ToString();
        }

        /// <summary>
        /// The cast requires the base form to be a frmInternalWMP. Its UpdateInfo event goes to
        /// UpdateInfoInternal, and update mode is switched off.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalWMP loadedFrm = (frmInternalWMP)GetInternalForm();
            loadedFrm.UpdateInfo += UpdateInfoInternal;
            loadedFrm.SetUpdateModeEnabled(false);
            return loadedFrm;
        }

        /// <summary>
        /// Routes every unit and line edit on the PA form to this class. Plain stores go to the
        /// NoUpdate handlers, while AddRemoveUnit, ModifyUnit and InitializePALine regenerate rows.
        /// The form is set up for embedding (not top level, filling its parent), with occupancy and
        /// global parameter options turned off.
        /// </summary>
        public override Form LoadExternalForm()
        {
            Protocols.PA.frmExternalPA loadedFrm = (Protocols.PA.frmExternalPA)GetExternalForm();
            loadedFrm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            loadedFrm.ModifyLineNoUpdate += ModifyLineNoUpdate;
            loadedFrm.AddRemoveUnit += AddRemoveUnit;
            loadedFrm.ModifyUnit += ModifyUnit;
            loadedFrm.InitializePALine += InitializePALine;
            loadedFrm.StopUpdate += StopUpdate;

            loadedFrm.TopLevel = false;
            loadedFrm.AutoScroll = true;
            loadedFrm.Dock = DockStyle.Fill;

            loadedFrm.SetConsumptionEnabled(false, true);
            loadedFrm.SetOccupancyEnabled(false);
            loadedFrm.SetGlobalParamsEnabled(false);

            return loadedFrm;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalWMP loadedFrm = (frmInternalWMP)_form;
            mInternal.LoadFormOptions(loadedFrm);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            Protocols.PA.frmExternalPA loadedFrm = (Protocols.PA.frmExternalPA)_form;
            mExternal.LoadFormOptions(loadedFrm, _mComm);
        }

        /// <summary>
        /// The comm object is stored before the form gets it, so later LoadExternalConfigOptions
        /// calls pass the same object. The form also receives the line and unit limits last set by
        /// UpdateProjectLicense.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            Protocols.PA.frmExternalPA loadedFrm = (Protocols.PA.frmExternalPA)frmExternal;
            _mComm = commObject;
            loadedFrm.InitializeComms(_mComm);
            loadedFrm.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits);
        }
        /// <summary>
        /// Fills id and value from one received line. stringValue is passed only to the internal
        /// parser.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            // Trailing line endings are stripped; the second check removes one more character,
            // handling a CR LF pair.
            if (line.EndsWith("\n") || line.EndsWith("\r"))
                line = line.Substring(0, line.Length - 1);
            if (line.EndsWith("\n") || line.EndsWith("\r"))
                line = line.Substring(0, line.Length - 1);

            try
            {
                // Lines starting with "0" belong to the internal side; all others are parsed as
                // external.
                if (line.StartsWith("0"))
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                else
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                // Parse failures are reported as id -1 and value -1 so the caller can ignore the
                // line.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Returns the command text that writes value to object cfgId. Any exception is logged and
        /// returns an empty string instead of a line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string valueResult = "";
            try
            {
                // Column 1 addresses the internal protocol; any other column is treated as
                // external.
                if (columnIndex == 1)
                    valueResult = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                else
                    valueResult = mExternal.CreateExternalUpdateValueLine(value, cfgId, PlatformGw.KTS);
                return valueResult;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return "";
            }

        }

        /// <summary>
        /// Uses the same side choice as CreateUpdateValueLine: column 1 asks the internal protocol,
        /// any other column the external one. Failures are logged and return an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string askValueLine;

                if (columnIndex == 1)
                    askValueLine = mInternal.CreateInternalAskValueLine(objConfigID);
                else
                    askValueLine = mExternal.CreateExternalAskValueLine(objConfigID);

                return askValueLine;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return "";
            }
        }
        /// <summary>
        /// Returns the internal request first and the external one second. If either call throws,
        /// both entries are empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[]
                {
                    mInternal.CreateInternalAskValueLine(objConfigID),
                    mExternal.CreateExternalAskValueLine(objConfigID)
                };
            }
            catch (Exception e)
            {
                string[] res = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return res;
            }
        }
        #region Write Enabled
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion

        #region Excel Section

        public override void PopulateProjectFromExcelRows(List<DataGridViewRow> excelRows, ImportExcelMode importMode)
        {
            // Copies of both lists are kept so a failing row restores the project to its state
            // before the import.
            mInternal.WmpObjectsForRestore = new List<WmpObject>();
            // ToList gives new lists, so adds and clears on WmpObjects and PaObjects leave these
            // restore copies alone. The objects inside the lists are the same ones.
            mInternal.WmpObjectsForRestore = mInternal.WmpObjects.ToList();
            mExternal.PAObjectsForRestore = new List<PAObject>();
            mExternal.PAObjectsForRestore = mExternal.PaObjects.ToList();

            int i = -1;
            try
            {
                // Add mode appends after the existing rows. Each extract call receives the current
                // list count, which grows by one per row on both sides.
                if (importMode == ImportExcelMode.IMPORT_ADD)
                {
                    for (i = 0; i < excelRows.Count; ++i)
                    {

                        bool generalRow = false;
                        // A unit cell of "-" marks a general row that belongs to no unit.
                        if (excelRows[i].Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].Value.ToString() == "-")
                            generalRow = true;

                        // The internal half is read from column 0 and the external half from
                        // mInternal.ColumnsCount, matching the grid layout.
                        WmpObject wmpObject = mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.WmpObjects.Count, generalRow, false);
                        mInternal.WmpObjects.Add(wmpObject);

                        // The PA extract gets the same general-row flag, so both halves of the
                        // pair agree on it.
                        PAObject paObject = mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.PaObjects.Count, generalRow);
                        mExternal.PaObjects.Add(paObject);
                    }
                }
                else
                {
                    // Replace mode clears both lists first. If a row fails, the restore copies
                    // taken above bring them back.
                    mInternal.WmpObjects.Clear();
                    mExternal.PaObjects.Clear();

                    for (int row = 0; row < excelRows.Count; ++row)
                    {
                        // i is the 1-based row number shown in the error message; in add mode it
                        // stays 0-based.
                        i = row + 1;
                        bool generalRow = false;
                        if (excelRows[row].Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].Value.ToString() == "-")
                            generalRow = true;

                        WmpObject wmpObject = mInternal.ExtractObjectInfoFromRow(excelRows[row], 0, mInternal.WmpObjects.Count, generalRow, false);
                        mInternal.WmpObjects.Add(wmpObject);

                        PAObject paObject = mExternal.ExtractObjectInfoFromRow(excelRows[row], mInternal.ColumnsCount, mExternal.PaObjects.Count, generalRow);
                        mExternal.PaObjects.Add(paObject);
                    }
                }
                // Restore copies are emptied on success so they hold no stale rows.
                mInternal.WmpObjectsForRestore.Clear();
                mExternal.PAObjectsForRestore.Clear();
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                // i is still -1 only when the failure happened before a row loop set it. Otherwise
                // the message names the failing row.
                if (i == -1)
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_unableUpdate, "", MessageBoxButtons.OK, 
                                MessageBoxIcon.Asterisk);
                else
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_unableUpdateIndex + (i).ToString(), "", MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                // New lists are built from the restore copies before those are cleared, so the
                // clear below doesn't empty the project.
                mInternal.WmpObjects = mInternal.WmpObjectsForRestore.ToList();
                mExternal.PaObjects = mExternal.PAObjectsForRestore.ToList();

                mInternal.WmpObjectsForRestore.Clear();
                mExternal.PAObjectsForRestore.Clear();
            }
        }

        /// <summary>
        /// Validates the internal cells first, and an internal ERROR returns at once with its
        /// message. Otherwise the external cells and then the conversion columns are checked, and a
        /// more severe result from either replaces the earlier one.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation isCorrect;
            DataGridViewRow tempDataRow = new DataGridViewRow();

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell c = ((DataGridViewCell)row.Cells[i].Clone());
                c.Value = row.Cells[i].Value;
                tempDataRow.Cells.Add(c);
                // Cells on the temporary row are made editable, whatever the source row had.
                c.ReadOnly = false;
            }
            int conversionError;
            isCorrect = mInternal.CheckThisExcelRow(tempDataRow, out errorMessage, out conversionError);
            if (isCorrect != RowValidation.ERROR)
            {
                tempDataRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell c = ((DataGridViewCell)row.Cells[i].Clone());
                    c.Value = row.Cells[i].Value;
                    tempDataRow.Cells.Add(c);
                    c.ReadOnly = false;
                }
                string externalError;
                RowValidation isCorrectE = mExternal.CheckThisExcelRow(tempDataRow, out externalError);
                // RowValidation values are compared by order, so the most severe result among
                // internal, external and conversion checks wins.
                if (isCorrectE > isCorrect)
                {
                    errorMessage = externalError;
                    return isCorrectE;
                }

                RowValidation conversionResult = CheckConversionRowIntegrity(row);
                if (conversionResult > isCorrectE)
                    return conversionResult;
            }
            return isCorrect;
        }
        #endregion

        /// <summary>
        /// mInternal decides through the two ref flags whether the change needs saving and whether
        /// the grid must refresh. This method only raises the matching events.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool updateNeedSave = false;
            bool updateTable = false;

            mInternal.UpdateInfoInternal(sender, e, ref updateNeedSave, ref updateTable);
            if (updateNeedSave)
                UpdateNeedSave(sender, e);
            if (updateTable)
                UpdateSignalsGridView(string.Empty, e);
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// Handles add or remove from the PA form. Args holds line index, unit index, show-message
        /// flag and update-table flag, in that order. The sender is the edited unit, and a new
        /// PAUnit built from it is what gets stored.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs myEventArgs = (MyEventArgs)e;
            PAUnit newUnitModified = new PAUnit((PAUnit)sender);
            int _lineIndex = (int)myEventArgs.Args[0];
            int _unitIndex = (int)myEventArgs.Args[1];
            bool _ShowMessage = (bool)myEventArgs.Args[2];
            bool _UpdateTable = (bool)myEventArgs.Args[3];

            // Read before the unit is replaced, so this holds the outdoor unit currently in the
            // list and oldOU the one from the incoming copy.
            int newOU = mExternal.LinesList[_lineIndex].UnitsList[_unitIndex].OutdoorUnit;
            int oldOU = newUnitModified.OutdoorUnit;

            // The unit's enabled state before and after the edit decides below whether rows are
            // created.
            bool currentUnitEnabled = mExternal.LinesList[_lineIndex].UnitsList[_unitIndex].Enabled;
            // A unit that stays enabled only has its AC numbers refreshed. Rows are rebuilt only
            // when it becomes disabled or goes from disabled to enabled.
            bool newUnitEnabled = newUnitModified.Enabled;


            // The equality check runs against the list before replacement; an identical unit only
            // triggers a table refresh.
            if (JalvirixPA.PAUnitsEqual(newUnitModified, mExternal.LinesList[_lineIndex].UnitsList[_unitIndex]))
            {
                // No need to update anything.
                if (_ShowMessage && _UpdateTable)
                {
                    // An unchanged unit still refreshes the grid and flags saving when both flags
                    // ask for it.
                    UpdateSignalsGridView(string.Empty, e);
                    UpdateNeedSave(string.Empty, e);
                }

                return;
            }

            // Stored first, because the AC-number refresh and the row rebuilds below all read
            // LinesList.
            mExternal.LinesList[_lineIndex].UnitsList[_unitIndex] = newUnitModified;

            // Change AC numbers
            foreach (PALine line in mExternal.LinesList)
            {
                foreach (PAUnit unit in line.UnitsList)
                {
                    if (unit.Enabled)
                    {
                        List<int> listConfigIdsToMod = mExternal.PaObjects.Where(x => (x.LineIndex == line.Index && x.OuID == unit.OutdoorUnit)).Select(o => o.ConfigID).ToList();
                        foreach (int configPA in listConfigIdsToMod)
                        {
                            // Find throws if a PA object has no internal object with the same
                            // ConfigID; both lists are kept in step by ConfigID.
                            mInternal.WmpObjects.Find(x => x.ConfigID == configPA).AcNum = GetAcNum(line.Index, unit.OutdoorUnit);
                        }
                    }
                }
            }

            // A unit on a disabled line or a disabled unit loses its rows, then outdoor rows are
            // adjusted since this unit may have been the last user of its outdoor unit.
            if (!mExternal.LinesList[_lineIndex].Enabled || !mExternal.LinesList[_lineIndex].UnitsList[_unitIndex].Enabled)
            {
                // Delete old Unit Signals
                DeleteUnitSignals(_lineIndex, mExternal.LinesList[_lineIndex].UnitsList[_unitIndex]);

                // Update OU signals
                UpdateOUSignals(_lineIndex, newOU, oldOU, _unitIndex);
            }
            else if (!currentUnitEnabled && newUnitEnabled)
            {
                // Update OU signals
                UpdateOUSignals(_lineIndex, newOU, oldOU, _unitIndex);

                // Create Unit Signals
                CreateUnitSignals(_lineIndex, mExternal.LinesList[_lineIndex].UnitsList[_unitIndex]);
            }

            // Only ShowMessage controls the refresh here. UpdateTable is read only in the
            // unchanged-unit branch above.
            if (_ShowMessage)
            {
                UpdateSignalsGridView(string.Empty, e);
                UpdateNeedSave(string.Empty, e);
            }
        }

        /// <summary>
        /// Handles a unit edit from the PA form. Args holds line index, unit index and update-table
        /// flag. The sender is stored as given, without building a new PAUnit. An enabled unit has
        /// its whole block deleted and recreated, which picks up any change of outdoor unit.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs myEventArgs = (MyEventArgs)e;
            PAUnit newUnitModified = (PAUnit)sender;
            int _lineIndex = (int)myEventArgs.Args[0];
            int _unitIndex = (int)myEventArgs.Args[1];
            bool _UpdateTable = (bool)myEventArgs.Args[2];

            // newOU and oldOU are read as in AddRemoveUnit, before the unit is replaced, and
            // passed to UpdateOUSignals in that order.
            int newOU = mExternal.LinesList[_lineIndex].UnitsList[_unitIndex].OutdoorUnit;
            int oldOU = newUnitModified.OutdoorUnit;

            // When nothing changed, it returns without raising any event, whatever UpdateTable
            // says.
            if (JalvirixPA.PAUnitsEqual(newUnitModified, mExternal.LinesList[_lineIndex].UnitsList[_unitIndex]))
            {
                // No need to update anything.
                return;
            }

            mExternal.LinesList[_lineIndex].UnitsList[_unitIndex] = newUnitModified;

            // Change AC numbers
            foreach (PALine line in mExternal.LinesList)
            {
                foreach (PAUnit unit in line.UnitsList)
                {
                    if (unit.Enabled)
                    {
                        List<int> listConfigIdsToMod = mExternal.PaObjects.Where(x => (x.LineIndex == line.Index && x.OuID == unit.OutdoorUnit)).Select(o => o.ConfigID).ToList();
                        foreach (int configPA in listConfigIdsToMod)
                        {
                            mInternal.WmpObjects.Find(x => x.ConfigID == configPA).AcNum = GetAcNum(line.Index, unit.OutdoorUnit);
                        }
                    }
                }
            }

            // When the modified unit is disabled the new state is stored but its existing rows are
            // left as they are.
            if (!newUnitModified.Enabled)
                return;

            // Delete old Unit Signals
            DeleteUnitSignals(_lineIndex, mExternal.LinesList[_lineIndex].UnitsList[_unitIndex]);

            // Update OU signals
            UpdateOUSignals(_lineIndex, newOU, oldOU, _unitIndex);

            // Create Unit Signals
            CreateUnitSignals(_lineIndex, mExternal.LinesList[_lineIndex].UnitsList[_unitIndex]);
            
            if (_UpdateTable)
            {
                UpdateSignalsGridView(string.Empty, e);
            }
            // Saving is flagged for every change that reaches the rebuild, even when the table
            // isn't refreshed.
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// The first two parameters arrive swapped at every call site: callers pass the unit's
        /// outdoor unit as stored in the list before replacement, then the outdoor unit of the
        /// incoming copy. The routine deletes signals for the second argument's outdoor unit and
        /// creates them for the first, so keep the argument order as it is when calling it.
        /// </summary>
        private void UpdateOUSignals(int lineIdx, int oldOUIndex, int newOUIndex, int currentUnit)
        {
            //OU OLD
            bool opAllowedOld = true;
            // opAllowedOld means no other enabled unit on the line still uses oldOUIndex, so its
            // row may go. opAllowedNew means this unit is enabled and no other enabled unit
            // already uses newOUIndex, so a row must be made. For example, if another enabled unit
            // sits on outdoor unit 3, an oldOUIndex of 3 keeps its row.
            bool opAllowedNew = true;
            // A disabled line never gets new outdoor-unit rows, but may still lose the old ones.
            if (!mExternal.LinesList[lineIdx].Enabled)
            {
                opAllowedOld = true;
                opAllowedNew = false;
            }
            else
            {
                // A disabled current unit can only lose outdoor rows here, never gain one.
                if (!mExternal.LinesList[lineIdx].UnitsList[currentUnit].Enabled)
                {
                    opAllowedNew = false;
                }
                // Other units are told apart by Index, so each unit's Index must match the
                // position currentUnit indexes in UnitsList above.
                foreach (PAUnit unit in mExternal.LinesList[lineIdx].UnitsList)
                {
                    if (unit.Index != currentUnit)
                    {
                        if (unit.Enabled)
                        {
                            if (unit.OutdoorUnit == oldOUIndex)
                                opAllowedOld = false;
                            if (unit.OutdoorUnit == newOUIndex)
                                opAllowedNew = false;
                        }
                    }
                }
            }

            if (opAllowedOld)
            {
                // Only outdoor-unit rows of this line (UnitID == -1) are removed, highest ConfigID
                // first, so deleting one row never shifts the index of a row still waiting in the
                // list.
                List<PAObject> paObjVirtualAux = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == -1 && x.OuID == oldOUIndex).ToList().OrderByDescending(o => o.ConfigID).ToList();
                foreach (var item in paObjVirtualAux)
                    DeleteObject(item.ConfigID);
            }
            // New outdoor-unit signals are created only when no other enabled unit on the line
            // already shares that outdoor unit; otherwise its row already exists and would be
            // duplicated.
            if (opAllowedNew)
            {
                // The insert position is taken before any shifting so that CreateOUSignals can
                // open a gap at exactly this ConfigID.
                int id = mExternal.GetIdToInsert(-1, newOUIndex, lineIdx);
                CreateOUSignals(lineIdx, newOUIndex, id);
            }
        }

        /// <summary>
        /// Opens a gap at configIDOffset, builds the outdoor row on both sides there, and re-sorts.
        /// Callers take configIDOffset from GetIdToInsert.
        /// </summary>
        public int CreateOUSignals(int lineIdx, int ouIndex, int configIDOffset)
        {
            // Every outdoor unit owns exactly one signal (its comm error row), so the gap opened
            // is one ConfigID wide.
            int addedSignals = 1;
            // Both object lists are shifted by the same amount from the same offset, because rows
            // are matched between the two lists by position and ConfigID; shifting only one would
            // misalign every later row.
            mInternal.IncrementIdxConfig(configIDOffset - 1, addedSignals);
            mExternal.IncrementIdxConfig(configIDOffset - 1, addedSignals);

            CreateThisOUSignals(lineIdx, ouIndex, configIDOffset);

            // The new objects are appended at the end of the lists, so re-sorting by ConfigID puts
            // them back into their gap and keeps list index equal to ConfigID.
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
            // Returns the first ConfigID after the inserted block, e.g. offset 24 gives 25.
            return configIDOffset + addedSignals;
        }

        private void CreateThisOUSignals(int lineIdx, int ouIndex, int position)
        {
            int configSignalOffset;
            // A position of -1 means append at the end of the current list.
            if (position == -1)
                configSignalOffset = mInternal.WmpObjects.Count;
            else
                configSignalOffset = position;

            // The outdoor unit's AC number is borrowed from the first enabled indoor unit wired to
            // it, so this must run after the line's unit list has been updated.
            int acNumAux = GetAcNum(lineIdx, ouIndex);

            /*                             _ln,   _unit, _ou,  _signalI, _signalSpec, _cfgOffset, _acNum, _command, _fixed, _virtual, _general, _convID, _convInv*/
            CreatePAWMPObject(lineIdx, -1, ouIndex, 9, SIG_WMP_PA_OU_COMMERROR, configSignalOffset, acNumAux, 0, true, true, false, conversionID: 1);

            // The external offset is recomputed because CreatePAWMPObject has just grown the
            // internal list; with -1 the external list count is the matching position.
            if (position == -1)
                configSignalOffset = mInternal.WmpObjects.Count;
            else
                configSignalOffset = position;

            //PA Outdoor Unit Objects
            mExternal.CreatePAObject(configSignalOffset, configSignalOffset, lineIdx, -1, ouIndex, true, true, true, false, 4, SIG_WMP_PA_OU_COMMERROR, 1, true);
        }

        #region Initialize Signals
        /// <summary>
        /// Sender must be a List&lt;PALine&gt;. InitializeAndRestore and RecreateSignals pass
        /// mExternal.LinesList itself.
        /// </summary>
        private void InitializeSignals(object sender, EventArgs e)
        {
            InitializePALines(sender, e);
        }

        private void InitializePALines(object sender, EventArgs e)
        {
            List<PALine> palinesToInit = (List<PALine>)sender;

            // A new outer list is made first, so writing into mExternal.LinesList below doesn't
            // disturb the list being read, even when sender was that same list.
            mExternal.LinesList = palinesToInit.ToList();
            for (int i = 0; i < palinesToInit.Count; i++)
            {
                PALine paline = palinesToInit[i];
                // Each line gets its own new units list, while the line object is the one from
                // sender.
                paline.UnitsList = palinesToInit[i].UnitsList.ToList();
                mExternal.LinesList[i] = paline;
                // InitializePALine replaces this slot again with a new PALine built from this one
                // and places it by the line's Index, so Index must match its position.
                InitializePALine(mExternal.LinesList[i], new MyEventArgs(i));
            }
            // The grid refresh and the save flag are raised once after all lines. InitializePALine
            // raises neither.
            UpdateSignalsGridView(string.Empty, e); 
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Also fired directly by the PA form's InitializePALine event, and in that case no grid
        /// refresh is raised from here.
        /// </summary>
        private void InitializePALine(object sender, EventArgs e)
        {
            PALine palineNewInfo = new PALine((PALine)sender);
            // Stored by the line's Index before rows are rebuilt, because row creation reads the
            // line's enabled state and units from LinesList.
            mExternal.LinesList[palineNewInfo.Index] = palineNewInfo;

            // Re-initialising a line wipes every row of that line, highest ConfigID first so
            // earlier deletions don't shift later targets, before rebuilding outdoor and indoor
            // rows.
            List<PAObject> paObjVirtualAux = mExternal.PaObjects.Where(x => x.LineIndex == palineNewInfo.Index).ToList().OrderByDescending(o => o.ConfigID).ToList();
            foreach (var item in paObjVirtualAux)
                DeleteObject(item.ConfigID);

            // A disabled line is left with no rows at all after the deletion above.
            if (mExternal.LinesList[palineNewInfo.Index].Enabled)
            {
                // Outdoor-unit rows are created before unit rows so that each unit block is
                // inserted after its line's outdoor rows as GetIdToInsert computes them.
                InitializeOUSignals(palineNewInfo.Index);
                // Only enabled units get rows, in UnitsList order, and CreateUnitSignals places
                // each block through GetIdToInsert.
                foreach (PAUnit unit in mExternal.LinesList[palineNewInfo.Index].UnitsList.Where(x => x.Enabled))
                {
                    CreateUnitSignals(palineNewInfo.Index, unit);
                }
            }
        }
        private void InitializeOUSignals(int lineIdx)
        {
            // Distinct keeps one set of outdoor signals per outdoor unit even when several indoor
            // units share it.
            List<int> ouByLine = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();
            for (int i = 0; i < ouByLine.Count; ++i)
            {
                // Each position is asked for after the previous outdoor row was inserted, so it
                // accounts for the rows already added.
                int id = mExternal.GetIdToInsert(-1, ouByLine[i], lineIdx);
                CreateOUSignals(lineIdx, ouByLine[i], id);
            }
        }

        /// <summary>
        /// Stores the edited unit without touching any rows or AC numbers. Saving is flagged only
        /// when the unit actually differs from the stored one.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs myEventArgs = (MyEventArgs)e;
            PAUnit newUnitModified = (PAUnit)sender;
            int _lineIndex = (int)myEventArgs.Args[0];
            int _unitIndex = (int)myEventArgs.Args[1];

            if (JalvirixPA.PAUnitsEqual(newUnitModified,
                mExternal.LinesList[_lineIndex].UnitsList[_unitIndex]))
            {
                // No need to update anything.
                return;
            }
            mExternal.LinesList[_lineIndex].UnitsList[_unitIndex] = newUnitModified;
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Stores a new PALine built from sender at the slot given by its Index and flags saving.
        /// There is no equality check and no row change.
        /// </summary>
        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            PALine newLineModified = new PALine((PALine)sender);
            mExternal.LinesList[newLineModified.Index] = newLineModified;
            UpdateNeedSave(string.Empty, e);
        }

        #endregion


        /// <summary>
        /// Removes only indoor rows on the given line whose UnitID is this unit's Index. Outdoor
        /// rows are handled by UpdateOUSignals.
        /// </summary>
        private void DeleteUnitSignals(int lineIdx, PAUnit unit)
        {
            // Descending ConfigID order is required because DeleteObject renumbers all following
            // rows after each removal.
            List<PAObject> paObjFilterVirtualAux = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == unit.Index).ToList().OrderByDescending(o => o.ConfigID).ToList();
            foreach (var item in paObjFilterVirtualAux)
                DeleteObject(item.ConfigID);
        }

        /// <summary>
        /// With the shift done first, the new block's ConfigIDs id to id+7 are free when
        /// CreateSignalsWithParams runs. For example, id 10 gives the block ConfigIDs 10 to 17.
        /// </summary>
        public void CreateUnitSignals(int lineIdx, PAUnit unit)
        {
           
            // The unit's block of 8 rows is placed by GetIdToInsert; all later rows on both sides
            // are shifted by that count before the new ones are created.
            int id = mExternal.GetIdToInsert(unit.Index, -1, lineIdx);
            // Must equal the number of CreatePAWMPObject and CreatePAObject calls in
            // CreateSignalsWithParams; a mismatch leaves gaps or duplicate ConfigIDs.
            int addedSignals = GetSignalsToAdd();
            mInternal.IncrementIdxConfig(id - 1, addedSignals);
            mExternal.IncrementIdxConfig(id - 1, addedSignals);

            CreateSignalsWithParams(lineIdx, unit, id);

            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the eight internal objects first, then the eight PA objects with the same
        /// ConfigIDs, so both lists grow by eight before the caller re-sorts. With configID -1,
        /// both sides append from their current list count, which is equal when the lists are
        /// paired.
        /// </summary>
        private void CreateSignalsWithParams(int lineIdx, PAUnit unit, int configID = -1)
        {
            //PA INTERNAL SIGNALS
            int idxConfigAux;
            if (configID == -1)
                idxConfigAux = mInternal.WmpObjects.Count;
            else
                idxConfigAux = configID;

            // The unit's Index is the IU index stored on every row of the block, and
            // DeleteUnitSignals finds the block by it.
            int IUIndex = unit.Index;
            int _acNum;
            // AC numbers are 1-based and line 2 starts after the 64 units of line 1: unit index 3
            // is AC 4 on line 0 and AC 68 on line 1.
            if (lineIdx == 0)
                _acNum = unit.Index + 1;
            else
                _acNum = 64 + unit.Index + 1;

            /*                             _ln,    _unit,   _ou, _signalI,       _signalSpec,         _cfgOffset,     _acNum, _command, _fixed, _virtual, _general, _convID, _convInv*/
            CreatePAWMPObject(lineIdx, IUIndex, -1, 0, SIG_WMP_PA_IU_ONOFF, idxConfigAux++, _acNum, 2, true, false, false);
            // Counting the first call, on/off passes no conversion ID. Mode, fan speed and vane
            // pass 2, 3 and 4, setpoint and ambient pass 0, the error code passes none and comm
            // error passes 1.
            CreatePAWMPObject(lineIdx, IUIndex, -1, 1, SIG_WMP_PA_IU_MODE, idxConfigAux++, _acNum, 2, true, false, false, 2);
            CreatePAWMPObject(lineIdx, IUIndex, -1, 2, SIG_WMP_PA_IU_FANSPEED, idxConfigAux++, _acNum, 2, true, false, false, 3);
            CreatePAWMPObject(lineIdx, IUIndex, -1, 3, SIG_WMP_PA_IU_VANEPOS, idxConfigAux++, _acNum, 2, true, false, false, 4);
            CreatePAWMPObject(lineIdx, IUIndex, -1, 5, SIG_WMP_PA_IU_SETPOINT, idxConfigAux++, _acNum, 2, true, false, false, 0);
            CreatePAWMPObject(lineIdx, IUIndex, -1, 6, SIG_WMP_PA_IU_AMBTEMP, idxConfigAux++, _acNum, 0, true, false, false, 0);
            CreatePAWMPObject(lineIdx, IUIndex, -1, 7, SIG_WMP_PA_IU_UNIT_ERRORCODE, idxConfigAux++, _acNum, 0, true, false, false);
            // The last call does not post-increment, leaving idxConfigAux on the block's final
            // ConfigID.
            CreatePAWMPObject(lineIdx, IUIndex, -1, 8, SIG_WMP_PA_IU_COMMERROR, idxConfigAux, _acNum, 0, true, false, false, 1);

            // The offset is reset so the external objects get the same ConfigIDs as the internal
            // ones just created.
            if (configID == -1)
                idxConfigAux = mExternal.PaObjects.Count;
            else
                idxConfigAux = configID;
            // The first two arguments carry the same ConfigID. Pairing with the internal object is
            // by ConfigID, not by the signal index argument, which runs in a different order from
            // the internal calls. Each conversion argument repeats the internal ID for that spec,
            // with -1 where the internal call passes none.
            mExternal.CreatePAObject(idxConfigAux, idxConfigAux++, lineIdx, IUIndex, -1, false, true, true, true, 0, SIG_WMP_PA_IU_ONOFF, -1, false);
            mExternal.CreatePAObject(idxConfigAux, idxConfigAux++, lineIdx, IUIndex, -1, false, true, true, true, 1, SIG_WMP_PA_IU_MODE, 2, true);
            mExternal.CreatePAObject(idxConfigAux, idxConfigAux++, lineIdx, IUIndex, -1, false, true, true, true, 3, SIG_WMP_PA_IU_FANSPEED, 3, true);
            mExternal.CreatePAObject(idxConfigAux, idxConfigAux++, lineIdx, IUIndex, -1, false, true, true, true, 4, SIG_WMP_PA_IU_VANEPOS, 4, true);
            mExternal.CreatePAObject(idxConfigAux, idxConfigAux++, lineIdx, IUIndex, -1, false, true, true, true, 2, SIG_WMP_PA_IU_SETPOINT, 0, true);
            // The flag just before the signal index is true for the first five specs and false
            // from ambient temperature on. This is the same split as the internal command value of
            // 2 versus 0.
            mExternal.CreatePAObject(idxConfigAux, idxConfigAux++, lineIdx, IUIndex, -1, false, true, true, false, 5, SIG_WMP_PA_IU_AMBTEMP, 0, true);
            mExternal.CreatePAObject(idxConfigAux, idxConfigAux++, lineIdx, IUIndex, -1, false, true, true, false, 19, SIG_WMP_PA_IU_UNIT_ERRORCODE, -1, false);
            mExternal.CreatePAObject(idxConfigAux, idxConfigAux, lineIdx, IUIndex, -1, false, true, true, false, 26, SIG_WMP_PA_IU_COMMERROR, 1, true);
        }

        private int GetAcNum(int lineIdx, int outdoorUnit)
        {
            int lineOff = 0;
            if (lineIdx > 0)
                lineOff = 64;

            // Throws if no enabled unit on the line uses this outdoor unit, because Find returns
            // null; callers only ask for outdoor units taken from enabled units. Line index 1 or
            // above adds 64, e.g. enabled unit index 2 on line 1 gives 67.
            return mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled).ToList().Find(x => x.OutdoorUnit == outdoorUnit).Index + lineOff + 1;
        }

        /// <summary>
        /// Builds one internal object at idxConfigOffset, using that value for both position
        /// arguments. Its name and allowed values come from GetSignalName and GetAllowedValues for
        /// the unit, outdoor unit and signal spec. Callers re-sort by ConfigID afterwards.
        /// </summary>
        private void CreatePAWMPObject(int lineIdx, int unitIdx, int ouIndex, int idxSignal, int idxSignalSpec, int idxConfigOffset, int acNum, int command, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // The active flag comes from the user's stored addresses so that rebuilding signals
            // keeps each row's earlier enabled state where one was stored.
            bool active = AddressesStorer.GetActiveFromUnit(true, idxSignalSpec, unitIdx, ouIndex, lineIdx);
            mInternal.CreateWMPObject(idxConfigOffset, idxConfigOffset,
                                        GetSignalName(unitIdx, ouIndex, idxSignalSpec),
                                        active, acNum, idxSignal, idxSignalSpec, GetAllowedValues(unitIdx, ouIndex, idxSignalSpec), command, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);

        }

        private int GetSignalsToAdd()
        {
            return 8;
        }

        /// <summary>
        /// Outdoor rows of the line are counted too, since their UnitID of -1 is below any unit
        /// index. For example, with an outdoor row at ConfigID 4 and unit 0 at 5 to 12, unit 1 gets
        /// 13.
        /// </summary>
        private int CalculteIdToInsert(int lineIdx, int selectedUnit)
        {
            List<PAObject> auxList = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID < selectedUnit).ToList();
            if (auxList.Count == 0)
            {
                return 0;
            }
            else
            {
                // The insert position is just after the highest ConfigID of earlier units on the
                // line, or 0 when there are none.
                return auxList.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
            }
        }
        /// <summary>
        /// Internal columns are reported from index 0 and external ones from
        /// mInternal.ColumnsCount, matching the row layout. i is passed by value, so it is advanced
        /// here between the two calls.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> res = new List<int>();
            int i = 0;
            mInternal.GetVisibleColumns(res, i);
            i += mInternal.ColumnsCount;

            mExternal.GetVisibleColumns(res, i);
            return res;
        }

        /// <summary>
        /// Conversion columns are added only when ConversionsEnabled returns true.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> list = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
                list.AddRange(JalvirixConversion.GetColumnHeaders());

            return list;
        }

        /// <summary>
        /// Columns past both protocol ranges allow multi-change. External columns are handed the
        /// absolute grid column index.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool somethingToChange = true;

            if (columnIndex < mInternal.ColumnsCount)
                somethingToChange = mInternal.CheckColumnMultiselect(columnIndex);
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                somethingToChange = mExternal.CheckColumnMultiselect(columnIndex);

            return somethingToChange;
        }


        /// <summary>
        /// Decides by the PA object's device alone. The internal IsEnabled flag is not considered.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.PaObjects[objectId]))
                return true;
            return false;
        }

        /// <summary>
        /// Only the internal side judges the cell, and value itself is not passed on.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;
            return true;
        }

        public override bool IsFixedRows() { return true; }

        public override bool ImportAvailable() { return false; }

        /// <summary>
        /// With false, PopulateSignalsGridView skips PopulateExtraParameters and
        /// GetSpecificColumnHeaders returns an empty list.
        /// </summary>
        public override bool ConversionsEnabled() { return false; }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                if (new Version(connectedDevice.AppVersion) < new Version("1.0.2.0"))
                    return false;
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + e.Message) ;
                return true;
            }
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            PAObject ext = mExternal.PaObjects[objIndex];

            return JalvirixPA.GetSignalAllowedValues(ext.SignalIndex, ext.OuID, ext.UnitID, mExternal.TemperatureMode, PlatformGw.KTS);
        }

        /// <summary>
        /// The internal tooltip is taken from the PA object at the same index, since names and
        /// allowed values are keyed by unit, outdoor unit and signal spec, which the PA object
        /// holds.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            PAObject ext = mExternal.PaObjects[objIndex];
            return GetAllowedValues(ext.UnitID, ext.OuID, ext.SignalSpecIndex);
        }

        /// <summary>
        /// The outdoor index is checked first, so an object with both indexes set gets outdoor
        /// texts. Unknown spec indexes and rows with neither index give an empty string.
        /// </summary>
        private string GetAllowedValues(int IUIdx, int OUIdx, int signalSpecIndex)
        {
            if (OUIdx != -1)
                switch (signalSpecIndex)
                {
                    case SIG_WMP_PA_OU_COMMERROR:
                        return "OK/ERR";
                    default:
                        return "";
                }

            if (IUIdx != -1)
                switch (signalSpecIndex)
                {
                    case SIG_WMP_PA_IU_ONOFF:
                        return "ON/OFF";
                    case SIG_WMP_PA_IU_MODE:
                        return "HEAT/COOL/FAN/DRY/AUTO";
                    case SIG_WMP_PA_IU_FANSPEED:
                        return "1/2/3/4/5/AUTO";
                    case SIG_WMP_PA_IU_VANEPOS:
                        return "1/2/3/4/5/AUTO/SWING";
                    case SIG_WMP_PA_IU_SETPOINT:
                        return "(ºC)";
                    case SIG_WMP_PA_IU_AMBTEMP:
                        return "(ºC)";
                    case SIG_WMP_PA_IU_UNIT_ERRORCODE:
                        return "0/X (see user manual)";
                    case SIG_WMP_PA_IU_COMMERROR:
                        return "OK/ERR";
                    default:
                        return "";
                }
            return "";
        }
        /// <summary>
        /// Uses the same precedence as GetAllowedValues. CreatePAWMPObject passes these names to
        /// the internal object it builds.
        /// </summary>
        private string GetSignalName(int IUIdx, int OUIndex, int signalSpecIndex)
        {
            if (OUIndex != -1)
                switch (signalSpecIndex)
                {
                    case SIG_WMP_PA_OU_COMMERROR:
                        return "Comm Error OU";
                    default:
                        return "";
                }

            if (IUIdx != -1)
                switch (signalSpecIndex)
                {
                    case SIG_WMP_PA_IU_ONOFF:
                        return "On/Off";
                    case SIG_WMP_PA_IU_MODE:
                        return "Operation Mode";
                    case SIG_WMP_PA_IU_FANSPEED:
                        return "Fan Speed";
                    case SIG_WMP_PA_IU_VANEPOS:
                        return "Vane Position";
                    case SIG_WMP_PA_IU_SETPOINT:
                        return "Temperature Setpoint (x10) (ºC) ";
                    case SIG_WMP_PA_IU_AMBTEMP:
                        return "AC Ambient Temperature (x10) (-35..92,5ºC)";
                    case SIG_WMP_PA_IU_UNIT_ERRORCODE:
                        return "Unit Error code (0-No Error,X-Error)";
                    case SIG_WMP_PA_IU_COMMERROR:
                        return "Error IU ";
                    default:
                        return "";
                }
            return "";
        }

        #region recreateSignals

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") ||projVersion < VersioningUtils.GetSWVersion())
                return true;
            return false;
        }

        /// <summary>
        /// Conversions are reset first, so the rebuilt rows refer to the standard operations and
        /// remappings.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();

            // User rows are copied before rebuilding so their enabled flags can be restored
            // afterwards.
            List<WmpObject> _userWMPObjects = mInternal.WmpObjects.ToList();
            List<PAObject> _userPAObjects = mExternal.PaObjects.ToList();

            InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(_userWMPObjects, _userPAObjects);
        }

        /// <summary>
        /// Walks both old snapshots in step, so _userPAObjects must be at least as long as
        /// _userWMPObjects. The internal object at the found index is replaced by a new WmpObject
        /// built from it, with only IsEnabled changed. Old rows with no match in the rebuilt lists
        /// are dropped.
        /// </summary>
        private void RestoreUserConfig(List<WmpObject> _userWMPObjects, List<PAObject> _userPAObjects)
        {
            for (int i = 0; i < _userWMPObjects.Count; i++)
            {
                // Rows are matched by line, unit, outdoor unit and signal indexes, not by
                // position, because rebuilding may reorder or renumber them; only the enabled flag
                // is carried over.
                int indexFound = mExternal.PaObjects.FindIndex(x => x.LineIndex == _userPAObjects[i].LineIndex && x.UnitID == _userPAObjects[i].UnitID && x.OuID == _userPAObjects[i].OuID &&
                 x.SignalSpecIndex == _userPAObjects[i].SignalSpecIndex && x.SignalIndex == _userPAObjects[i].SignalIndex);
                if (indexFound != -1)
                {
                    WmpObject wmpObject = new WmpObject(mInternal.WmpObjects[indexFound]);
                    wmpObject.IsEnabled = _userWMPObjects[i].IsEnabled;

                    mInternal.WmpObjects[indexFound] = wmpObject;
                }
               
            }
        }
        /// <summary>
        /// Clears and recreates five operations and four remappings. The conversion IDs 0 to 4
        /// passed to CreatePAWMPObject are the same IDs given to these operations.
        /// </summary>
        private void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            // Operation 0 is arithmetic. Operations 1 to 4 are LUT remaps whose third argument, 0
            // to 3, matches the remapping IDs created below.
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, -1, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 3, 0, 0, 0));

            mRemappings.Clear();
            // Remapping 0 inverts a two-state value: 0 becomes 1 and 1 becomes 0.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 2, 0, 0, new float[] { 0, 1 }, new float[] { 1, 0 }));
            // Remappings 1 and 2 map each value to itself, so 3 stays 3. In every remapping the
            // second argument equals the number of entries.
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 0, 1, 2, 3, 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 6, 0, 0, new float[] { 0, 1, 2, 3, 4, 5  }, new float[] { 0, 1, 2, 3, 4, 5 })); 
            // Vane remap sends 10 to 1 and shifts 1..5 up by one, e.g. 3 becomes 4; 0 stays 0.
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 7, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 10 }, new float[] { 0, 2, 3, 4, 5, 6, 1}));
        }

        #endregion

        /// <summary>
        /// Any exception, such as an index past the end of the list, is logged and gives no border.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // The index one past the end gets no border.
                if (objIndex == mExternal.PaObjects.Count)
                    return false;
                // A border is drawn where the unit or outdoor unit changes between consecutive
                // rows.
                if (mExternal.PaObjects[objIndex].UnitID != mExternal.PaObjects[lastIndex].UnitID ||
                    mExternal.PaObjects[objIndex].OuID != mExternal.PaObjects[lastIndex].OuID)
                    return true;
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
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// External columns are checked with an index relative to the external block. For example,
        /// with 6 internal columns, grid column 8 becomes external column 2. Columns beyond both
        /// blocks always pass.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation isCorrect;
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out isCorrect);
            if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out isCorrect);
            return true;
        }

        /// <summary>
        /// objCfgId is used directly as the PaObjects index. Rows of disabled devices are hidden
        /// only when HideDisabledRows is set.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
                row.Visible = mExternal.IsEnabledDevice(mExternal.PaObjects[objCfgId]);
            else
                row.Visible = true;
        }

        #region WelcomeScreenInfo
        public override bool HasGatewayImage { get { return true; } }

        public override bool HasModelSelector { get { return true; } }

        public override bool HasGatewayInformation { get { return true; } }

        public override bool HasSupportedLicenses { get { return true; } }
        public override bool HasSupportedOrderCodes { get { return true; } }

        public override string GetImagePath
        {
            get
            {
                return null;
            }
        }
        public override string[] GetInformationGateway
        {
            get { return new string[] { "*Some extra features are only available for S700 products" }; }
        }
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "INMBSPANxxxOvoo" };
        }
        public override string ExtraInfoSlug { get { return "-ha"; } }
       
        #endregion
    }
}
