/*
 * Joins a WMP internal model (mInternal) and an HS external model (mExternal) into one project
 * whose signal rows are paired by position: WmpObjects[i] and HsObjects[i] describe the same
 * signal, and ConfigID equals that position after every add, delete or reorder. Unit events from
 * the external form rebuild a block of eight signals for each enabled indoor unit and one signal
 * for each outdoor unit in use. They shift config ids through IncrementIdxConfig and then re-sort
 * both lists by ConfigID. Grid, validation and change-of-value calls split their work between the
 * two models by column range or by the first character of a line. Before XBL output, PreXBLActions
 * builds enabled copies of both lists and cross-links their external ids.
 */
using QuameTix;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.HS;
using QuameTix.Protocols.WMP;
using QuameTix.Protocols.WMP.Internal;
using SelroTor;
using LorriVia;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols;

namespace QuameTix.Projects
{
    public class IntesisProjectWmpHs: IntesisProject
    {
        #region Constants
        //internal
        private const int SIG_WMP_HS_IU_ONOFF           = 0;
        /// <summary>
        /// Values 0 to 7 are the eight indoor-unit signal specs and 8 is the single outdoor-unit
        /// spec. GetSignalName and GetAllowedValues switch on them. CreateSignalsWithParams passes
        /// them both as spec index and as signal index, not always the same constant for both.
        /// Renumbering them changes the keys RestoreUserConfig and StoreUserAddress match on.
        /// </summary>
        private const int SIG_WMP_HS_IU_MODE            = 1;
        private const int SIG_WMP_HS_IU_FANSPEED        = 2;
        private const int SIG_WMP_HS_IU_VANEPOS         = 3;
        private const int SIG_WMP_HS_IU_SETPOINT        = 4;
        private const int SIG_WMP_HS_IU_AMBTEMP         = 5;
        private const int SIG_WMP_HS_IU_UNITERROR       = 6;
        private const int SIG_WMP_HS_IU_UNIT_ERRORCODE  = 7;
        private const int SIG_WMP_HS_OU_COMMERROR       = 8;

        /// <summary>
        /// These are the per-unit signal counts: one per outdoor unit and eight per indoor unit.
        /// The literal counts in CreateOUSignals and GetSignalsToAdd and the number of objects
        /// CreateThisOUSignals and CreateSignalsWithParams build all carry the same values, so they
        /// must change together.
        /// </summary>
        private const int COUNT_OU_SIGNALS              = 1;
        private const int COUNT_IU_SIGNALS              = 8;
        #endregion
        #region Attributes

        /// <summary>
        /// This is null until InitializeExternalComms stores a comm object.
        /// LoadExternalConfigOptions hands whatever is stored here to mExternal.LoadFormOptions, so
        /// comms should be initialised before the config panel is loaded.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// Set once in the constructor when the external protocol is External_Protocol.HITACHI. It
        /// selects ApplicationID and the order code, and it is passed to ExternalHs and to the
        /// external form's licence setup.
        /// </summary>
        private bool _isHitachi;

        #endregion
        #region Properties

        /// <summary>
        /// Internal model; its WmpObjects list runs parallel to mExternal.HsObjects, so any insert,
        /// delete or reorder on one list must be mirrored on the other.
        /// </summary>
        public InternalWMP mInternal { get; set; }

        /// <summary>
        /// External model; it also owns UnitList, which the unit event handlers replace and read to
        /// decide which signals exist.
        /// </summary>
        public ExternalHs mExternal { get; set; }

        public override AppId ApplicationID => _isHitachi ? AppId.HI_AC_MBS : AppId.HS_AC_MBS;

        #endregion
        #region Constructors
        /// <summary>
        /// Both models are built here, and the internal model's grid events are wired to this
        /// project's relays. _isHitachi is computed before ExternalHs is constructed because that
        /// constructor takes it. The WMP dictionary texts are set once, and OEM code 0 is
        /// registered.
        /// </summary>
        public IntesisProjectWmpHs(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) :base(_internal, _external, initializeForm)
        {
            // A fresh address store for this project. StoreUserAddress writes the user's
            // per-signal choices into it, and CreateHsWmpObject reads the active flag back from it
            // when signals are rebuilt.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalWMP(false, initializeForm, false);
            // Events from the internal model are relayed as this project's events. The external
            // form's events are attached separately, in LoadExternalForm.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            _isHitachi = _external == External_Protocol.HITACHI;
            mExternal = new ExternalHs(_isHitachi, initializeForm);

            ConstructWMPDicationaryValues();
            OemCodes.Add(0);
        }

        /// <summary>
        /// These are the text lists the WMP side uses for on/off, mode, fan speed and up/down vane
        /// values. The mode, fan and vane lists have 5, 5 and 8 entries, the same sizes as the
        /// three remappings built in InitializeConversions.
        /// </summary>
        private void ConstructWMPDicationaryValues()
        {
            WMPDictionary.ProjectOnOff = new string[] {"OFF", "ON"};
            WMPDictionary.ProjectMode = new string[] { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
            WMPDictionary.ProjectFansp = new string[] { "AUTO", "1", "2", "3", "4" };
            WMPDictionary.ProjectVaneUD = new string[] { "AUTO", "1", "2", "3", "4", "5", "6", "7" };
        }

        #endregion
        #region Events
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler AutoEnumColMainHandler;
        #endregion
        #region Abstract methods
        #region Inherited methods

        // -Generic
        public override bool HasS700ProjectAvailable
        {
            get
            {
                return true;
            }
        }

        // -XMLs

        /// <summary>
        /// Parses the internal node of the given XML.
        /// </summary>
        /// <param name="node">Parses the given internal XML node</param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Parses the external node of the given XML.
        /// </summary>
        /// <param name="node">Parses the given external XML node</param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Returns the given internal XML node from the object.
        /// </summary>
        /// <param name="node">Out parameter with the resulting XML node</param>
        /// <param name="xDoc">XML document</param>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The node argument is passed on without ref, so the caller's variable is never
            // reassigned here or in GetExternalXMLNode. Only the returned element carries the
            // result.
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Returns the given external XML node from the object.
        /// </summary>
        /// <param name="node">Out parameter with the resulting XML node</param>
        /// <param name="xDoc">XML document</param>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        // -XBLs

        /// <summary>
        /// Returns the internal node converted to an XBL node.
        /// </summary>
        /// <param name="internalNode">Out parameter with resulting XBL internal node</param>
        /// <param name="messageError">Out parameter with a message to show to an user, in case of an error</param>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Returns the external node converted to an XBL node.
        /// </summary>
        /// <param name="externalNode">Out parameter with resulting XBL external node</param>
        /// <param name="messageError">Out parameter with a message to show to an user, in case of an error</param>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Perform actions before creating the XBL node.
        /// </summary>
        /// <param name="messageError">Out parameter with a message to show to an user, in case of an error</param>
        public override bool PreXBLActions(out string messageError)
        {
            // Works in two passes over enabled lists that are reset first. The first pass copies
            // each enabled WMP object, with ExternalID set to its position among the enabled ones,
            // and copies the HS object at the same index i, so the two enabled lists stay
            // parallel. Next the conversion table and the unit and device arrays are built. The
            // second pass then turns each pair's positional link into protocol external ids. Any
            // exception is logged and false is returned, with the enabled lists left partly built.
            messageError = "";
            try
            {
                mInternal.EnabledWmpObjects = new List<WmpObject>();
                mInternal.WmpEnabledDevices = new List<WmpDevice>();
                mExternal.EnabledUnitList = new List<HsUnit>();
                mExternal.EnabledOUUnits = new List<Hs_OuUnit>();
                mExternal.EnabledHsObjects = new List<HsObject>();
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    if (mInternal.WmpObjects[i].IsEnabled)
                    {
                        // Works on a copy, so the ExternalID written here and in the second pass
                        // does not touch the object in WmpObjects. Example: with objects 0 to 3
                        // and object 1 disabled, the enabled list holds copies of 0, 2 and 3 with
                        // ExternalID 0, 1 and 2.
                        WmpObject temp = new WmpObject(mInternal.WmpObjects[i]);
                        temp.ExternalID = (short) mInternal.EnabledWmpObjects.Count;
                        mInternal.EnabledWmpObjects.Add(temp);
                        mExternal.EnabledHsObjects.Add(new HsObject(mExternal.HsObjects[i]));
                    }
                }
                // Built before the arrays and the second pass. Its own errors are logged and
                // swallowed, so a failed table does not stop the XBL preparation.
                CreateConversionsTable();
                // MountUnitsArray runs before MountDevicesArray because the device list is derived
                // from mExternal.EnabledUnitList. Both must be ready before the second pass reads
                // relative unit indices and device indices.
                mExternal.MountUnitsArray();
                MountDevicesArray();

                for(int i=0;i< mInternal.EnabledWmpObjects.Count; i++)
                {
                    WmpObject tempWmpObject = new WmpObject(mInternal.EnabledWmpObjects[i]);

                    // At this point ExternalID still holds the first-pass position, which equals
                    // i, so this fetches the HS partner of the pair. It must be read before
                    // ExternalID is overwritten below.
                    HsObject tempHSObject = new HsObject(mExternal.EnabledHsObjects[tempWmpObject.ExternalID]);
                    int rIUIdx = -1;
                    int rOUIdx = -1;

                    // An object with a unit id is treated as indoor even if it also has an outdoor
                    // id. The outdoor index is looked up only when UnitID is -1, and an object
                    // with neither id keeps both relative indices at -1.
                    if (tempHSObject.UnitID != -1)
                    {
                        rIUIdx = JalvirixHs.GetRelativeIUIndex(tempHSObject, mExternal.EnabledUnitList);
                    }
                    else if(tempHSObject.Ouid != -1)
                    {
                        rOUIdx = JalvirixHs.GetRelativeOUIndex(tempHSObject, mExternal.EnabledOUUnits);
                    }
                    // The WMP copy's ExternalID switches here from a list position to the id built
                    // from its HS partner. The last argument tells ConstructHSExternalID whether
                    // the command is GET_SET.
                    tempWmpObject.ExternalID = JalvirixHs.ConstructHSExternalID(tempHSObject, rIUIdx , rOUIdx, tempWmpObject.Command == WmpCommand.GET_SET);
                    // The device index is looked up with the relative indoor index when there is
                    // one, otherwise with the outdoor index, which is -1 when neither applies.
                    tempWmpObject.DeviceIndex = Protocols.WMP.JalvirixWmp.GetDeviceIndex(mInternal.WmpEnabledDevices, 0, rIUIdx != -1 ? rIUIdx : rOUIdx);


                    // The modified copy is stored back at i. The HS entry is updated in place on
                    // the list element and gets an id built from the final WMP object and its
                    // enabled position i.
                    mInternal.EnabledWmpObjects[i] = tempWmpObject;
                    mExternal.EnabledHsObjects[i].ExternalID = (short) Protocols.WMP.JalvirixWmp.ConstructWMPExternalID(tempWmpObject, i, true);
                }
            } catch (Exception ex)
            {
                // The caller gets the generic resource message, not the exception text; the
                // details are only in the session log.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;

        }

        /// <summary>
        /// Adds one WmpDevice per enabled unit in EnabledUnitList, numbered from 0 in list order.
        /// For example, units that are enabled, disabled and enabled give devices 0 and 1. It only
        /// appends, so it relies on PreXBLActions having reset WmpEnabledDevices just before.
        /// </summary>
        private void MountDevicesArray()
        {
            int index = 0;
            foreach(HsUnit unit in mExternal.EnabledUnitList)
            {
                if (unit.Enabled)
                {
                    mInternal.WmpEnabledDevices.Add(new WmpDevice() { DeviceIndex = index});
                    index++;
                }
            }
        }

        /// <summary>
        /// Resets ActiveConversions, then lets the internal model append its entries before the
        /// external model; both read mFilters and mOperations. ActiveMappings is pointed at
        /// mRemappings.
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
        /// Perform actions after creating the XBL node.
        /// </summary>
        /// <param name="messageError">Out parameter with a message to show to an user, in case of an error</param>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// Performs checks after performing the XBL Post actions
        /// </summary>
        /// <param name="messageError">Out parameter with a message to show to an user, in case of an error</param>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {

            // The && short-circuits, so the external check runs only when the internal one passes.
            // messageError therefore holds the output of the first check that failed, or the
            // external check's output when both pass.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) &&
                mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        // -NewFile
        /// <summary>
        /// Update any protocol-dependant parameter with the info from the associated XBL file.
        /// </summary>
        /// <param name="xblInfo">XBL info</param>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }


        // -License
        /// <summary>
        /// Update any protocol-dependant parameter depending on a license index.
        /// </summary>
        /// <param name="appLicense"></param>
        public override void UpdateProjectLicense(string appLicense)
        {
            // Maps the licence text to a unit limit and an object limit. "16", and any integer
            // other than -1 or 64, gives 16 units and 1500 objects. "64", "-1" and text that is
            // not an integer, such as "" or "abc", give 64 units and 3000 objects. For example,
            // "32" falls into the default branch and yields 16 and 1500.
            int nUnits = -1;
            if (Int32.TryParse(appLicense, out nUnits))
            {
                switch (nUnits)
                {
                    case -1: // UNLIMITED
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        break;
                    case 16:
                        mExternal.MaxUnits = 16;
                        mInternal.MaxObjects = 1500;
                        break;
                    case 64:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        break;
                    default:
                        mExternal.MaxUnits = 16;
                        mInternal.MaxObjects = 1500;
                        break;
                }

            }
            else
            {
                mExternal.MaxUnits = 64;
                mInternal.MaxObjects = 3000;
            }
        }

        
        /// <summary>
        /// Fixed at 64, the highest MaxUnits value UpdateProjectLicense sets.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 64;
        }
        /// <summary>
        /// Returns the number of active signals in the project
        /// </summary>
        /// <returns></returns>
        public override int GetActiveSignals()
        {
            // Counts the index positions where the WMP object is enabled and the HS object at the
            // same index belongs to an enabled device; both conditions must hold.
            int nActiveSignals = 0;
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (
                    mInternal.WmpObjects[i].IsEnabled &&
                    mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                {
                    nActiveSignals += 1;
                }
            }

            return nActiveSignals;
        }
        /// <summary>
        /// Returns the maximum number of signals by license
        /// </summary>
        /// <returns></returns>
        public override int GetMaxSignals()
        {
            // Returns the object limit last set by UpdateProjectLicense.
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Only "16" and "64" produce a unit count text. "-1", other integers and non-numeric text
        /// all return "-", even where UpdateProjectLicense maps them to 64 units.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int nUnits = -1;
            if (Int32.TryParse(appLicense, out nUnits))
            {
                switch (nUnits)
                {
                    case 16:
                        return "Indoor Units: 16";
                    case 64:
                        return "Indoor Units: 64";
                    default:
                        return "-";
                }
            }
            return "-";
			
		}
        #endregion

        #region Child form - Functions

        // - Main Form - Signals Tab
        /// <summary>
        /// Updates the signals gridview, from the external child form to the main form.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void UpdateSignals(object sender, System.EventArgs e)
        {
            // Relays with an empty string as the sender, so UpdateSignalsGridView handlers receive
            // "" rather than the internal model.
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Updates the signals gridview with the change of a register value, from the external child form to the main form.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void UpdateThisSignal(object sender, System.EventArgs e)
        {
            // The internal model raises this event with a CellModificationModel as sender. Any
            // other sender type makes the cast throw InvalidCastException.
            CellModificationModel cModObj = (CellModificationModel)sender;
            UpdateThisSignalGridView(cModObj, e);
        }

        private void AutoEnumRegistersHandler(object sender, System.EventArgs e)
        {
            // Passes the sender on unchanged, unlike the relays that send "".
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Updates if the current state of the protocol is unsaved.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void UpdateNeedSaveProtocol(object sender, System.EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Perform actions on a given DataGrid Row.
        /// </summary>
        /// <param name="dataGridViewRow"></param>
        /// <param name="indexChanged"></param>
        /// <param name="rowIndex"></param>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Locks the same columns on every row, whatever changed. A row holds all internal
            // cells first, so an external column is addressed as mInternal.ColumnsCount plus its
            // external constant. For example, with 10 internal columns and COL_UNIT at 2, cell 12
            // is locked.
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_AC_NUM].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FUNCTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_COMMANDS].ReadOnly = true;

            // Check extra columns
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Populates the DataGridView with the current protocol values.
        /// </summary>
        /// <param name="rows">Rows to fill</param>
        /// <param name="errorMessage">Error message</param>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {

            // Builds one row per object index by letting each model append its own cells, internal
            // first and then external; every other column method here assumes that layout.
            // Conversion cells would follow, but ConversionsEnabled returns false in this project.
            // Any exception discards all rows, sets rows to null and returns false, with the
            // exception text appended to the resource message.
            List<DataGridViewRow> result = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    Color foreColor = GetRowForeColor(i);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Background precedence per cell: general rows first, then virtual rows,
                        // then rows whose cell 1 converts to true get the default colour; other
                        // rows keep their existing style. Convert.ToBoolean throws on text that is
                        // not a boolean, which lands in the catch below.
                        if (IsGeneralRow(i))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;

                        }
                        else if (IsVirtualRow(i))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cell.Style.ForeColor = foreColor;
                    }

                    result.Add(row);
                    // Visibility and the read-only locks are applied after the row is added. The
                    // list holds the same row object, so the returned entry reflects them.
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = result;
            errorMessage = "";
            return true;
        }


        /// <summary>
        /// Appends two cells: a text cell holding the conversion summary and, to its right, a
        /// button cell showing the enabled text or "-". The click handler relies on that order and
        /// reads the summary from the column just left of the button. Rows of virtual objects get a
        /// read-only button.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            System.Windows.Forms.DataGridViewTextBoxCell filterID = new DataGridViewTextBoxCell();
            filterID.Value = "";

            DataGridViewTextButtonCell cellButton;
            cellButton = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = delegate (object o, TextButton.TextButtonEventArgs e)
                {
                    // The clicked control sits two parents below the grid, and the grid's first
                    // selected cell gives the row. i is recomputed from cell 0's one-based number,
                    // so 5 becomes index 4. This makes the handler follow the row's current
                    // number, not the index captured when the cell was built.
                    Control control = (Control)o;
                    DataGridViewCell cell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                    i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                    DataGridViewCell filterIDCell = ((DataGridView)control.Parent.Parent).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];

                    ConversionObject WMPObject = new ConversionObject(mInternal.WmpObjects[i]);
                    ConversionObject HSObject = new ConversionObject(mExternal.HsObjects[i]);
                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, WMPObject, HSObject, Internal_Protocol.MBS, External_Protocol.HISENSE))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();

                        // Only a saved dialog changes both objects and the cells. The summary and
                        // button text are refreshed from the dialog's objects; they become empty
                        // and "-" when no filter or operation remains. A save is then requested.
                        if (frm.SaveResults)
                        {
                            mInternal.WmpObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.WmpObjects[i], frm.InternalObject);
                            mExternal.HsObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.HsObjects[i], frm.ExternalObject);
                            if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0 ||
                            frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                            {
                                filterIDCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs,
                                    frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                filterIDCell.Value = "";
                                e.Text = "-";
                            }
                            UpdateNeedSave("", e);
                        }
                    }
                    // e.Handled is set whether or not the dialog was saved.
                    e.Handled = true;
                }
            };

            // Initial state: a filter or operation on either object of the pair shows the combined
            // summary and the enabled text on the button.
            if (mInternal.WmpObjects[i].FilterIDs.Count != 0 || mInternal.WmpObjects[i].OperationIDs.Count != 0 ||
                mExternal.HsObjects[i].FilterIDs.Count != 0 || mExternal.HsObjects[i].OperationIDs.Count != 0)
            {
                filterID.Value = JalvirixConversion.CreateStringFromConversions(mInternal.WmpObjects[i].FilterIDs, mInternal.WmpObjects[i].OperationIDs, mExternal.HsObjects[i].FilterIDs, mExternal.HsObjects[i].OperationIDs);
                cellButton.Value = Properties.Resources.text_enabled;
            }
            else
            {
                cellButton.Value = "-";
            }
            row.Cells.Add(filterID);
            row.Cells.Add(cellButton);

            if (mInternal.WmpObjects[i].IsVirtual)
            {
                cellButton.ReadOnly = true;
            }

        }

        /// <summary>
        /// Updates the models from a given DataRow and a given index.
        /// </summary>
        /// <param name="oldDataRow">DataRow to get the information from</param>
        /// <param name="rowIndex">DataRow index</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Splits an edited grid row into its internal part, the first GetInternalCols().Count
            // cells, and the external part that follows, then saves each into its model. The
            // object index comes from cell 0 minus one, so it follows the row's number rather than
            // its grid position. Values are copied explicitly after Clone so each new cell carries
            // the edited value. Finally the user's choices are recorded in the address store.
            DataGridViewRow dataRow = new DataGridViewRow();
            int objIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                dataRow.Cells.Add(cell);
            }

            mInternal.SaveThisRow(dataRow, objIndex);
            dataRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                dataRow.Cells.Add(cell);
            }
            mExternal.SaveThisRow(dataRow, objIndex);
            StoreUserAddress(objIndex);
        }

        /// <summary>
        /// Keys the entry by the HS object's spec index, unit id and outdoor id with port -1. These
        /// are the same values CreateHsWmpObject queries with when it rebuilds that signal, so
        /// disabling, say, Fan Speed of one unit is recorded under the key its rebuilt object looks
        /// up. The AcNum text and the enabled flag are stored with it.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {

            HvacCharacter character = new HvacCharacter()
            {
                Signal = mExternal.HsObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.HsObjects[idxConfig].UnitID,
                OuIndex = mExternal.HsObjects[idxConfig].Ouid,
                PortIndex = -1
            };
            this.AddressesStorer.AddItem(character, mInternal.WmpObjects[idxConfig].AcNum.ToString(), mInternal.WmpObjects[idxConfig].IsEnabled, false, "", "");
        }

        /// <summary>
        /// Deletes an object from the models, given an index.
        /// The DataGrid must change.
        /// </summary>
        /// <param name="index">Index to remove</param>
        public override void DeleteObject(int index)
        {
            // Removes the pair at the same index from both lists, then renumbers both sides so
            // ConfigID again equals position. For example, deleting 3 of 10 turns the former 4 to
            // 9 into 3 to 8. Because positions shift, callers that delete several objects go from
            // the highest ConfigID down.
            mInternal.WmpObjects.RemoveAt(index);
            mExternal.HsObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            for(int i=0;i< mExternal.HsObjects.Count; i++)
            {
                HsObject objeExt = new HsObject(mExternal.HsObjects[i]);
                objeExt.ConfigID = (short) i;
                objeExt.ExternalID = (short) i;

                mExternal.HsObjects[i] = objeExt;
            }
            
        }

        /// <summary>
        /// Returns if a given row is removable or not.
        /// </summary>
        /// <param name="index">Row index</param>
        /// <returns>True if removable, False if non-removable</returns>
        public override bool IsRemovableRow(int index)
        {
            // Every signal built in this class is created with isFixed true, so none of those rows
            // can be removed.
            if (mInternal.WmpObjects[index].IsFixed)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns if a given row is virtual or not.
        /// </summary>
        /// <param name="index">Row index</param>
        /// <returns>True if a virtual row, False if a real row</returns>
        public override bool IsVirtualRow(int index)
        {
            // Among the signals built here, only the outdoor-unit comm error is created virtual.
            if (mInternal.WmpObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get if the row is a general row.
        /// </summary>
        /// <param name="index">Index of the objects</param>
        /// <returns>Bool</returns>

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.WmpObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Given an index of object, return the color it should have.
        /// </summary>
        /// <param name="objectIndex">Index of the object</param>
        /// <returns></returns>
        public override Color GetRowForeColor(int objectIndex)
        {
            // A row whose device is disabled gets the disabled fore colour whether or not the
            // signal itself is enabled.
            if (!mExternal.IsEnabledDevice(mExternal.HsObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        // - Project checking
        /// <summary>
        /// Checks if the given project is correct.
        /// </summary>
        /// <param name="firstError">Out parameter with the first error row</param>
        /// <param name="error">Generic type of error</param>
        /// <param name="errorMessage">Out parameter with the error message</param>
        /// <param name="showWarning">Out parameter with if a warning should be showed or not</param>
        /// <param name="warningMessage">Out parameter with the warning message</param>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Checks run in a fixed order, and the first failure decides the error kind: no
            // enabled signal, bad WMP parameters, bad HS parameters, licence, then per-object
            // checks. NO_SIGNALS leaves errorMessage empty. The last stage returns CheckObjects'
            // text, which is "0" when nothing failed, and succeeds only if firstError is -1
            // afterwards.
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
            if (!mExternal.CheckHIParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            // CheckLicense rebuilds the enabled lists and clears them on success. Running
            // CheckProject after PreXBLActions therefore discards the lists PreXBLActions built.
            if (!CheckLicense(out errorMessage)){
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
        /// Checks if the signal config is correct
        /// </summary>
        /// <returns></returns>
        private string CheckObjects(ref int firstError)
        {
            // Only enabled WMP objects are passed in; the HS side has no per-object check at this
            // step. "0" is the success value that CheckProject receives.
            List<WmpObject> activeWmpSignals = mInternal.WmpObjects.Where(x => x.IsEnabled).ToList();
            string errorMessageInt = mInternal.CheckProjectObjects(activeWmpSignals, ref firstError);

            if (errorMessageInt != "0")
            {
                return errorMessageInt;
            }
          
            return "0";
        }

        /// <summary>
        /// Updates the model if there is a change in the conversion index.
        /// Mostly thanks to a conversion deletion.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            // The internal model prunes its own references. For each HS object, filter and
            // operation references whose ConversionIndex lies past the end of mFilters or
            // mOperations are removed. Both loops run backwards so RemoveAt never shifts an entry
            // not yet visited; with 3 filters, references [0, 4, 2] become [0, 2]. The edited copy
            // then replaces the list entry.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);

            for (int i = 0; i < mExternal.HsObjects.Count; i++)
            {
                HsObject temp = new HsObject(mExternal.HsObjects[i]);
                for (int j = temp.FilterIDs.Count; j > 0; j--)
                {
                    if (temp.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        temp.FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (int j = temp.OperationIDs.Count; j > 0; j--)
                {
                    if (temp.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        temp.OperationIDs.RemoveAt(j - 1);
                    }
                }
                mExternal.HsObjects[i] = temp;
            }
        }

       

        /// <summary>
        /// Checks if the project uses all the license permissions or not.
        /// </summary>
        /// <returns></returns>
        public bool CheckLicense(out string errorMessage)
        {
            // Counts as licensed only signals that are enabled and whose HS object belongs to an
            // enabled device; PreXBLActions checks only IsEnabled. Each model checks its own limit
            // against these lists. On failure the lists stay filled and that model's message is
            // returned; on success they are cleared.
            mInternal.EnabledWmpObjects = new List<WmpObject>();
            mExternal.EnabledHsObjects = new List<HsObject>();
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && 
                    mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                {
                    mInternal.EnabledWmpObjects.Add(new WmpObject(mInternal.WmpObjects[i]) { ExternalID = (short)mInternal.EnabledWmpObjects.Count });
                    mExternal.EnabledHsObjects.Add(mExternal.HsObjects[i]);
                }
            }

            if(!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledWmpObjects.Clear();
            mExternal.EnabledHsObjects.Clear();
            errorMessage = "";
            return true;
        }

        // - Toolstrips

        /// <summary>
        /// Set the 'Signals' tab toolstrip visibility of the objects defined on the project.
        /// </summary>
        /// <param name="stuControl">Tool strip button</param>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Hides the cb_autoBacName and b_autoEnumBacInstance controls for this project type.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            return stuControl;
        }

        /// <summary>
        /// Swaps the indices of two rows that are being moved.
        /// </summary>
        /// <param name="dataGridViewRow"></param>
        /// <param name="prevRow"></param>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the numbers of two rows and writes each number into the first external column
            // as well. idxFirst is read first so the moved row's number survives. prevRow's cell 0
            // is still unchanged when it is copied twice into dataGridViewRow. For example, moving
            // row 5 above row 4 gives it "4" in both cells, and the other row gets "5".
            int idxFirst = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = idxFirst.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = idxFirst.ToString();
        }

        // - External Protocol

        /// <summary>
        /// Configures and returns the internal form.
        /// </summary>
        public override Form LoadInternalForm()
        {
            // Uses the base class's internal form and attaches UpdateInfoInternal so panel edits
            // reach the model. The update-mode control is turned off.
            frmInternalWMP _internalForm = (frmInternalWMP)GetInternalForm();
            _internalForm.UpdateInfo += UpdateInfoInternal;
            _internalForm.SetUpdateModeEnabled(false);

            return _internalForm;
        }

        public override Form LoadExternalForm()
        {
            // Attaches the five handlers that keep signals in step with the unit list. The
            // working-mode control is disabled at the current mode, temperature mode is hidden and
            // consumption is disabled. TopLevel must be false for a Form to sit inside another
            // control, and Dock Fill sizes it to its host.
            frmExternalHs _formExternal = (frmExternalHs)GetExternalForm();
            _formExternal.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            _formExternal.AddRemoveUnit += AddRemoveUnit;
            _formExternal.ModifyUnit += ModifyUnit;
            _formExternal.InitializeUnits += InitializeUnits;
            _formExternal.StopUpdate += StopUpdate;

            _formExternal.SetWorkingModeEnabled(false, mExternal.WorkingMode);
            _formExternal.SetTemperatureModeVisible(false);
            _formExternal.SetConsumptionEnabled(false);

            _formExternal.TopLevel = false;
            _formExternal.AutoScroll = true;
            _formExternal.Dock = DockStyle.Fill;
            return _formExternal;
        }

        /// <summary>
        /// Loads the internal options of the config panel.
        /// </summary>
        /// <param name="_form">Form with the internal panel</param>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalWMP _internalForm = (frmInternalWMP)_form;
            mInternal.LoadFormOptions(_internalForm);
        }

        /// <summary>
        /// Loads the external options of the config panel.
        /// </summary>
        /// <param name="_form">Form with the external panel</param>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalHs _formExternal = (frmExternalHs) _form;
            mExternal.LoadFormOptions(_formExternal, _mComm);
        }

        /// <summary>
        /// Initializes the external communications and license of the external form.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            // Stores the comm object for LoadExternalConfigOptions and hands the form the current
            // MaxUnits. UpdateProjectLicense should have run before this, or the form gets the
            // previous unit limit.
            frmExternalHs _formExternal = (frmExternalHs)frmExternal;
            _mComm = commObject;
            _formExternal.InitializeComms(_mComm);
            _formExternal.InitializeLicense(mExternal.MaxUnits, _isHitachi);
        }

        #endregion
        #region Change of value methods

        /// <summary>
        /// Parses a line into a change of value, given an id, a value and a protocol id.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="id"></param>
        /// <param name="value"></param>
        /// <param name="idProtocol"></param>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            // Strips up to two trailing line-break characters, so "\r\n", "\n\r", "\n" and "\r"
            // endings are all removed. Lines starting with "0" then go to the internal parser and
            // every other line to the external one. Any exception, including one from a null line,
            // is logged and sets id and value to -1; stringValue is not reset.
            try
            {
                // Remove \n or \r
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
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, false);
                }
            }
            catch(Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Creates a update value line from a given value, row index, column index and objCfgId
        /// </summary>
        /// <param name="value"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="cfgId"></param>
        /// <param name="priority"></param>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                // Column 1 selects the internal model. Every other column index, not only external
                // ones, goes to the external model. Exceptions are logged and yield "".
                if (columnIndex == 1)
                {
                    // 0
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    // 1
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return line;
            }
            catch(Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }


        /// <summary>
        /// Creates a ask value line from a given column index and objCfgId
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="objConfigID"></param>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;
                if (columnIndex == 1)
                {
                    // 0
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    // 1
                    line = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return line;
            }
            catch(Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // The internal line comes first and the external second. If either builder throws,
                // both entries come back empty rather than keeping the one that succeeded.
                return new string[] {mInternal.CreateInternalAskValueLine(objConfigID),
                                mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                string[] lines = { "" , "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return lines;
            }
        }

        public override string GetExternalPrefix()
        {
            return mExternal.GetPrefix();
        }
        #endregion

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        #region Child forms
        // - Internal config panel
        private void UpdateInfoInternal(object sender, System.EventArgs e)
        {
            // mInternal decides from the panel change whether a save is needed and whether the
            // grid must refresh. Each flag raises its own event, the save event first, and the
            // panel sender is passed on to UpdateNeedSave.
            bool needSave = false;
            bool updateSignals = false;
            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref updateSignals);
            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
            if (updateSignals)
            {
                UpdateSignalsGridView("", e);
            }
        }

        private void StopUpdate(object sender, System.EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }
        private void AddRemoveUnit(object sender, System.EventArgs e)
        {
            // Handles a unit being enabled or disabled from the external form. The sender unit is
            // copied into newUnit. Args holds the unit's list index, whether the change came from
            // a checkbox and whether a save prompt is wanted. The old outdoor index and enabled
            // flag are captured before the unit is replaced, because UpdateOUSignals needs the
            // previous outdoor unit.
            MyEventArgs MyEvent = (MyEventArgs)e;
            HsUnit newUnit = new HsUnit((HsUnit)sender);
            int selectedUnit = (int)MyEvent.Args[0];
            bool fromCheckbox = (bool)MyEvent.Args[1];
            bool showNeedSave = (bool)MyEvent.Args[2];

            int oldOuIndex = mExternal.UnitList[selectedUnit].OutdoorUnit;
            int newOuIndex = newUnit.OutdoorUnit;

            bool oldEnabled = mExternal.UnitList[selectedUnit].Enabled;
            bool newEnabled = newUnit.Enabled;

            // If nothing changed, only a checkbox action with showNeedSave refreshes the grid and
            // asks for a save; nothing else happens.
            if (JalvirixHs.HSUnitsEqual(newUnit, mExternal.UnitList[selectedUnit]))
            {
                if (fromCheckbox && showNeedSave == true)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }
            mExternal.UnitList[selectedUnit] = newUnit;
            // Each WMP object paired with an HS object on an outdoor unit used by an enabled unit
            // gets its AcNum from GetAcNum. For example, units 0 (OU 0, disabled), 1 (OU 0) and 2
            // (OU 1) give OU 0 objects AcNum 2 and OU 1 objects AcNum 3. If no WMP object has the
            // ConfigID, Find returns null and the assignment throws.
            foreach (HsUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    foreach (int idxConfig in (from o in mExternal.HsObjects
                                               where o.Ouid == unit.OutdoorUnit
                                               select o.ConfigID).ToList())
                    {
                        mInternal.WmpObjects.Find(x => x.ConfigID == idxConfig).AcNum = GetAcNum(unit.OutdoorUnit);
                    }
                }
            }
            // Disabling deletes the unit's block before UpdateOUSignals, which then drops the
            // outdoor signal if no other enabled unit shares it. Enabling creates the outdoor
            // signal first, so CalculteIdToInsert counts it and places the unit block after it. A
            // unit that stays enabled gets only AcNum updates in this handler.
            if (!mExternal.UnitList[selectedUnit].Enabled)
            {
                DeleteUnitSignals(mExternal.UnitList[selectedUnit]);
                UpdateOUSignals(oldOuIndex, newOuIndex, selectedUnit);
            }
            else if (newEnabled && !oldEnabled)
            {
                UpdateOUSignals(oldOuIndex, newOuIndex, selectedUnit);
                CreateUnitSignals(mExternal.UnitList[selectedUnit]);
            }
            if (fromCheckbox)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Handles a change to a unit's settings. After the unit is stored and AcNum refreshed, a
        /// disabled unit stops there, with no grid refresh or save request. An enabled unit has its
        /// block deleted, its outdoor signals updated and the block rebuilt in sorted position. The
        /// rebuilt signals look up their enabled state in AddressesStorer.
        /// </summary>
        private void ModifyUnit(object sender, System.EventArgs e)
        {
            MyEventArgs MyEvent = (MyEventArgs)e;
            HsUnit newUnit = new HsUnit((HsUnit)sender);
            int selectedUnit = (int)MyEvent.Args[0];
            bool fromCheckbox = (bool)MyEvent.Args[1];
            int oldOuIndex = mExternal.UnitList[selectedUnit].OutdoorUnit;
            int newOuIndex = newUnit.OutdoorUnit;
            if (JalvirixHs.HSUnitsEqual(newUnit, mExternal.UnitList[selectedUnit]))
            {
                return;
            }
            mExternal.UnitList[selectedUnit] = newUnit;
            // AcNum is refreshed once the changed unit is stored, so an outdoor unit left by its
            // first unit goes to the next enabled unit on it.
            foreach (HsUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    foreach (int idxConfig in (from o in mExternal.HsObjects
                                               where o.Ouid == unit.OutdoorUnit
                                               select o.ConfigID).ToList())
                    {
                        mInternal.WmpObjects.Find(x => x.ConfigID == idxConfig).AcNum = GetAcNum(unit.OutdoorUnit);
                    }
                }
            }
            if (!newUnit.Enabled)
            {
                return;
            }

            // UpdateOUSignals runs between the delete and the create so the outdoor signal is in
            // place before CalculteIdToInsert picks the block position. If the unit was alone on
            // its outdoor unit and keeps it, that outdoor signal is deleted and recreated.
            DeleteUnitSignals(mExternal.UnitList[selectedUnit]);
            UpdateOUSignals(oldOuIndex, newOuIndex, selectedUnit);
            CreateUnitSignals(mExternal.UnitList[selectedUnit]);
            if (fromCheckbox)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Rebuilds every unit and outdoor signal from a new unit list. The sender must be a
        /// List&lt;HsUnit&gt;, and a copy of it becomes UnitList. Each HS object with a unit or
        /// outdoor id is deleted, highest ConfigID first, so objects whose two ids are both -1
        /// survive. Outdoor signals are created next, then one block per enabled unit in list
        /// order, and finally the grid and save events fire.
        /// </summary>
        private void InitializeUnits(object sender, System.EventArgs e)
        {
            List<HsUnit> unitList = (List<HsUnit>)sender;
            mExternal.UnitList = unitList.ToList();
            // Delete them
            foreach(HsObject obj in (from x in (from x in mExternal.HsObjects
                    where x.UnitID != -1 || x.Ouid != -1
                    select x).ToList()
               orderby x.ConfigID descending
               select x).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
            InitializeOUSignals();
            // Create them
            foreach (HsUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        private void ModifyUnitNoUpdate(object sender, System.EventArgs e)
        {
            MyEventArgs MyEvent = (MyEventArgs)e;
            HsUnit newUnit = new HsUnit((HsUnit)sender);
            int selectedUnit = (int)MyEvent.Args[0];
            // Only stores the changed unit and requests a save; no signal is added, removed or
            // renumbered.
            if (JalvirixHs.HSUnitsEqual(newUnit, mExternal.UnitList[selectedUnit]))
            {
                return;
            }
            mExternal.UnitList[selectedUnit] = newUnit;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Deletes in descending ConfigID order from a snapshot. DeleteObject renumbers the lists,
        /// but the snapshot keeps the old ids. With a block at 10 to 17, deleting 10 first would
        /// move the old 11 to 10, and the snapshot's id 11 would then remove the old 12.
        /// </summary>
        private void DeleteUnitSignals(HsUnit unit)
        {
            // Delete asociated signals
            foreach (HsObject obj in (from x in (from x in mExternal.HsObjects
                                                 where x.UnitID == unit.Index
                                                 select x).ToList()
                                      orderby x.ConfigID descending
                                      select x).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }
        /// <summary>
        /// Finds where the unit's block belongs and passes idOffset - 1 and the block size to
        /// IncrementIdxConfig on both models. It then builds the block starting at idOffset and
        /// sorts both lists by ConfigID so that positions follow the ids again.
        /// </summary>
        public void CreateUnitSignals(HsUnit unit)
        {

            int idOffset = CalculteIdToInsert(unit.Index);
            int signalsToAdd = GetSignalsToAdd(unit);
            mInternal.IncrementIdxConfig(idOffset - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idOffset - 1, signalsToAdd);
            CreateSignalsWithParams(unit, idOffset);
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.HsObjects = mExternal.HsObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Builds the eight WMP objects with consecutive config ids, then resets the counter and
        /// builds eight HS objects with the same ids in the same spec order, so each pair shares
        /// one ConfigID. For example, configID 10 gives 10 to 17 on both sides. A configID of -1
        /// appends after the current end of each list. Every object is fixed, and the initial AcNum
        /// is unit.Index + 1.
        /// </summary>
        private void CreateSignalsWithParams(HsUnit unit, int configID = -1)
        {
            int idConfig;
            if (configID == -1)
            {
                idConfig = mInternal.WmpObjects.Count;
            }
            else
            {
                idConfig = configID;
            }
            // The fourth argument is the signal index stored with each object. From the setpoint
            // onward it is not the spec constant of the same name: setpoint uses 5, ambient 6,
            // error code 7 and unit error 8. Command 2 goes to the first five signals and 0 to the
            // last three, in line with the RWW and RO notes on the HS side. Conversion ids 0 to 3
            // equal the ids of the four operations made in InitializeConversions.
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_ONOFF, SIG_WMP_HS_IU_ONOFF, idConfig++, 2, unit.Index + 1, true, false, false); // OnOff
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_MODE, SIG_WMP_HS_IU_MODE, idConfig++, 2, unit.Index + 1, true, false, false, 1, false); // Mode
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_FANSPEED, SIG_WMP_HS_IU_FANSPEED, idConfig++, 2, unit.Index + 1, true, false, false, 2, false); // FanSpeed
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_VANEPOS, SIG_WMP_HS_IU_VANEPOS, idConfig++, 2, unit.Index + 1, true, false, false, 3, false); // Vane_Position
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_SETPOINT, SIG_WMP_HS_IU_AMBTEMP, idConfig++, 2, unit.Index + 1, true, false, false, 0, false); // Setpoint
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_AMBTEMP, SIG_WMP_HS_IU_UNITERROR, idConfig++, 0, unit.Index + 1, true, false, false); // Ambient Temperature
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_UNIT_ERRORCODE, SIG_WMP_HS_IU_UNIT_ERRORCODE, idConfig++, 0, unit.Index + 1, true, false, false); // Unit error code
            // The last call has no increment, so idConfig ends at the block's last id before it is
            // reset below.
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_UNITERROR, SIG_WMP_HS_OU_COMMERROR, idConfig, 0, unit.Index + 1, true, false, false); // Unit error

            if (configID == -1)
            {
                idConfig = mExternal.HsObjects.Count;
            }
            else
            {
                idConfig = configID;
            }
            // C# evaluates arguments left to right, so the first two arguments receive the same
            // config id and the post-increment advances it once per call. The eighth argument is a
            // separate HS-side number, not the spec constant. The spec constant after it must
            // follow the same order as the WMP calls above.
            mExternal.CreateHIObject(idConfig, idConfig++, unit.Index, -1, false, true, true, 0, SIG_WMP_HS_IU_ONOFF); // RWW
            mExternal.CreateHIObject(idConfig, idConfig++, unit.Index, -1, false, true, true, 1, SIG_WMP_HS_IU_MODE, 1, true); // RWW
            mExternal.CreateHIObject(idConfig, idConfig++, unit.Index, -1, false, true, true, 3, SIG_WMP_HS_IU_FANSPEED, 2, true); // RWW
            mExternal.CreateHIObject(idConfig, idConfig++, unit.Index, -1, false, true, true, 4, SIG_WMP_HS_IU_VANEPOS, 3, true); // RWW
            mExternal.CreateHIObject(idConfig, idConfig++, unit.Index, -1, false, true, true, 2, SIG_WMP_HS_IU_SETPOINT, 0, true); // RWW
            mExternal.CreateHIObject(idConfig, idConfig++, unit.Index, -1, false, true, true, 5, SIG_WMP_HS_IU_AMBTEMP, 0, true); // RO
            mExternal.CreateHIObject(idConfig, idConfig++, unit.Index, -1, false, true, true, 10, SIG_WMP_HS_IU_UNIT_ERRORCODE); // RO
            mExternal.CreateHIObject(idConfig, idConfig++, unit.Index, -1, false, true, true, 13, SIG_WMP_HS_IU_UNITERROR); // RO
        }

        /// <summary>
        /// Returns the index plus one of the first enabled unit, in list order, on that outdoor
        /// unit. With no enabled unit on it, Find returns null and reading Index throws
        /// NullReferenceException.
        /// </summary>
        private int GetAcNum(int outdoorUnit)
        {
            return mExternal.UnitList.Where(x => x.Enabled).ToList().Find(x => x.OutdoorUnit == outdoorUnit).Index + 1;
        }

        /// <summary>
        /// Both the config id and the external id are idxConfigOffset. The starting active flag is
        /// looked up in AddressesStorer with the spec index, unit and outdoor index, the same
        /// values StoreUserAddress records. The name and allowed values come from the GetSignalName
        /// and GetAllowedValues tables.
        /// </summary>
        private void CreateHsWmpObject(int unitIdx, int ouIndex, int idxSignalSpec, int idxSignal, int idxConfigOffset, 
            int command, int acnum, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // Storage query
            bool isActiveSignal = AddressesStorer.GetActiveFromUnit(true, idxSignalSpec, unitIdx, ouIndex, -1);

            mInternal.CreateWMPObject(
                idxConfigOffset,
                idxConfigOffset,
                GetSignalName(unitIdx, ouIndex, idxSignalSpec),
                isActiveSignal,
                acnum,
                idxSignal,
                idxSignalSpec,
                GetAllowedValues(unitIdx, ouIndex, idxSignalSpec),
                command,
                isFixed, isVirtual, isGeneral, conversionID, conversionInverted
            );
        }
        private int GetSignalsToAdd(HsUnit unit)
        {
            // Fixed at 8, the number of objects CreateSignalsWithParams builds on each side; the
            // unit is not consulted.
            int signalsToAdd = 8;
            return signalsToAdd;
        }

        /// <summary>
        /// Places a block right after the last signal whose UnitID is below the given index.
        /// Outdoor signals have UnitID -1, so they always count as earlier and unit blocks follow
        /// them. For example, with outdoor signals at 0 and 1 and unit 0 at 2 to 9, unit 1 starts
        /// at 10. With nothing earlier, the block starts at 0.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit)
        {
            List<HsObject> prevSignals = (from x in mExternal.HsObjects where x.UnitID < selectedUnit select x).ToList();
            if (prevSignals.Count == 0)
            {
                return 0;
            }
            HsObject lastSignal = new HsObject((from x in prevSignals orderby x.ConfigID descending select x).First());
            return lastSignal.ConfigID + 1;
        }

        /// <summary>
        /// Decides whether the outdoor signals for the old and the new outdoor unit must be removed
        /// or created. The old one is deleted unless another enabled unit still uses it. A new one
        /// is created only if the current unit is enabled and no other enabled unit already uses
        /// the new outdoor unit. Other units are told apart by Index, so Index must equal list
        /// position, as currentUnit does.
        /// </summary>
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {
            bool createNewOu = true;
            bool deleteOldOu = true;

            // Check for current unit new config
            if (!mExternal.UnitList[currentUnit].Enabled)
            {
                createNewOu = false;
            }

            // Check for the rest of units
            foreach (HsUnit unit in mExternal.UnitList)
            {
                if (unit.Index != currentUnit)
                {
                    if (unit.Enabled)
                    {
                        if (unit.OutdoorUnit == oldOUIndex)
                        {
                            deleteOldOu = false;
                        }
                        if (unit.OutdoorUnit == newOUIndex)
                        {
                            createNewOu = false;
                        }
                    }
                }
            }

            if (deleteOldOu)
            {
                List<HsObject> ouSignal = (from x in (from x in mExternal.HsObjects
                                                      where x.UnitID == -1 && x.Ouid == oldOUIndex
                                                      select x).ToList()
                                           orderby x.ConfigID descending
                                           select x).ToList();
                foreach (HsObject signal in ouSignal)
                {
                    DeleteObject(signal.ConfigID);
                }
            }
            // The new outdoor signal goes after the last outdoor signal with a lower Ouid, or at
            // 0, which keeps outdoor signals sorted by Ouid ahead of the unit blocks.
            if (createNewOu)
            {
                // Obtain the last Config
                List<HsObject> assignedSignals = (from x in mExternal.HsObjects
                                                  where x.UnitID == -1 && x.Ouid != -1 && x.Ouid < newOUIndex
                                                  select x).ToList();
                if (assignedSignals.Count > 0)
                {
                    HsObject lastSignal = new HsObject((from x in assignedSignals orderby x.ConfigID descending select x).First());
                    CreateOUSignals(newOUIndex, lastSignal.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(newOUIndex, 0);
                }
            }
        }

        /// <summary>
        /// Follows the same steps as CreateUnitSignals for a single signal: it passes the offset
        /// minus one to IncrementIdxConfig on both models, builds the pair at configIDOffset, then
        /// re-sorts both lists by ConfigID.
        /// </summary>
        public void CreateOUSignals(int ouIndex, int configIDOffset)
        {
            int signalsToAdd = 1;

            mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            CreateThisOUSignals(ouIndex, configIDOffset);

            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.HsObjects = mExternal.HsObjects.OrderBy(x => x.ConfigID).ToList();
        }
        /// <summary>
        /// Creates one outdoor signal per distinct outdoor unit of the enabled units, in first-seen
        /// order, each placed after existing ones with a lower Ouid. For example, with outdoor
        /// units 2 then 0, unit 2's signal goes to 0, then unit 0's signal goes to 0 and pushes it
        /// to 1.
        /// </summary>
        private void InitializeOUSignals()
        {
            List<int> ouIndexes = mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();
            for(int i = 0; i < ouIndexes.Count; i++)
            {
                List<HsObject> assignedSignals = (from x in mExternal.HsObjects
                                                  where x.UnitID == -1 && x.Ouid != -1 && x.Ouid < ouIndexes[i]
                                                  select x).ToList();
                if (assignedSignals.Count > 0)
                {
                    HsObject lastSignal = new HsObject((from x in assignedSignals orderby x.ConfigID descending select x).First());
                    CreateOUSignals(ouIndexes[i], lastSignal.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(ouIndexes[i], 0);
                }
            }
        }
        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            int idConfig;
            if (configID == -1)
            {
                idConfig = mInternal.WmpObjects.Count;
            }
            else
            {
                idConfig = configID;
            }
            // The outdoor signal's AcNum is the first enabled unit on it plus one, the same value
            // the unit handlers refresh later. The literal 9 is its signal index, and the object
            // is created fixed and virtual.
            int acnum = GetAcNum(ouIndex);
            CreateHsWmpObject(-1, ouIndex, SIG_WMP_HS_OU_COMMERROR, 9, idConfig, 0, acnum, true, true, false); // Outdoor error

            if (configID == -1)
            {
                idConfig = mExternal.HsObjects.Count;
            }
            else
            {
                idConfig = configID;
            }
            // The config id and the external id are both idConfig, as for the paired WMP object.
            mExternal.CreateHIObject(idConfig, idConfig, -1, ouIndex, true, true, true, 7, SIG_WMP_HS_OU_COMMERROR); // RO
        }
        #endregion
        #region Config methods
        /// <summary>
        /// Get all the indices of the objects that are visible.
        /// </summary>
        /// <returns>List of integer with the indices of the columns.</returns>
        public override List<int> GetListVisibleCols()
        {
            // External indices start after the internal columns. index is passed by value, so it
            // is advanced here rather than by GetVisibleColumns.
            List<int> result = new List<int>();
            int index = 0;
            mInternal.GetVisibleColumns(result, index);
            index += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(result, index);
            return result;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> res = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                res.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return res;
        }

        /// <summary>
        /// Columns below the internal count go to the internal check and the next range to the
        /// external one; an index past both ranges allows multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowMultiChange = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowMultiChange = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                allowMultiChange = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowMultiChange;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // Only the external device state decides this; the WMP object's own enabled flag is
            // not considered.
            if (mExternal.IsEnabledDevice(mExternal.HsObjects[objectId]))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Given a value between columns that has a restriction, check if it's correct.
        /// </summary>
        /// <param name="firstRowIndex"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {

            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if the project has a fixed number of rows or not.
        /// </summary>
        /// <returns>Bool</returns>
        public override bool IsFixedRows()
        {
            return true;
        }

        /// <summary>
        /// Check if the project can import Podium protocol csv and edits.
        /// </summary>
        /// <returns></returns>
        public override bool ImportAvailable()
        {
            return false;
        }

        /// <summary>
        /// Check if the project can have conversions.
        /// </summary>
        /// <returns></returns>
        public override bool ConversionsEnabled()
        {
            // With this false, PopulateSignalsGridView adds no conversion cells and
            // GetSpecificColumnHeaders returns an empty list.
            return false;
        }

        /// <summary>
        /// Returns the internal project protocol
        /// </summary>
        /// <returns></returns>
        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// Checks if the version on the connected device (GW) is compatible with specific features in the Application.
        /// </summary>
        /// <param name="connectedDevice"></param>
        /// <returns></returns>
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {

            try
            {
                Version gwVersion = new Version(connectedDevice.AppVersion);
                Version compareVersion = new Version("1.0.2.0");

                if (gwVersion < compareVersion)
                {
                    return false;
                }

                return true;
            }
            catch(Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message);
                return true;
            }
        }

        /// <summary>
        /// Get external diagnostic tooltip
        /// </summary>
        /// <param name="objIndex"></param>
        /// <returns></returns>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            return JalvirixHs.GetSignalAllowedValues(mExternal.HsObjects[objIndex].SignalIndex,
                    mExternal.HsObjects[objIndex].Ouid, mExternal.HsObjects[objIndex].UnitID,
                    mExternal.TemperatureMode, mExternal.WorkingMode);
        }

        /// <summary>
        /// Get internal diagnostic tooltip
        /// </summary>
        /// <param name="objIndex"></param>
        /// <returns></returns>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // The internal tooltip takes its keys from the HS object at the same index, because
            // the allowed-value table is keyed by unit, outdoor unit and spec index.
            return GetAllowedValues(mExternal.HsObjects[objIndex].UnitID, mExternal.HsObjects[objIndex].Ouid, mExternal.HsObjects[objIndex].SignalSpecIndex);
        }

        /// <summary>
        /// The outdoor index is checked first: an object with an outdoor index matches only the
        /// comm-error spec. Otherwise the indoor table applies, so (2, -1, SIG_WMP_HS_IU_SETPOINT)
        /// gives "(ºC)". With both indices -1, or an unknown spec, the result is empty.
        /// </summary>
        private string GetAllowedValues(int IUIdx, int OUIdx, int signalSpecIndex)
        {
            if(OUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_HS_OU_COMMERROR:
                        return "OK/ERR";
                    default:
                        return "";
                }
            }else if(IUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_HS_IU_ONOFF:
                        return "ON/OFF";
                    case SIG_WMP_HS_IU_MODE:
                        return "HEAT/COOL/FAN/DRY/AUTO";
                    case SIG_WMP_HS_IU_FANSPEED:
                        return "1/2/3/4/AUTO";
                    case SIG_WMP_HS_IU_VANEPOS:
                        return "1/2/3/4/5/6/7/AUTO";
                    case SIG_WMP_HS_IU_SETPOINT:
                        return "(ºC)";
                    case SIG_WMP_HS_IU_AMBTEMP:
                        return "(ºC)";
                    case SIG_WMP_HS_IU_UNITERROR:
                        return "OK/ERR";
                    case SIG_WMP_HS_IU_UNIT_ERRORCODE:
                        return "0/X (see user manual)";
                    default:
                        return "";
                }
            }else
            {
                return "";
            }
        }

        /// <summary>
        /// Same precedence as GetAllowedValues: outdoor first, indoor next, otherwise empty. These
        /// names are written into the WMP objects when they are created.
        /// </summary>
        private string GetSignalName(int iuIndex, int ouIndex, int signalSpecIndex)
        {
            if (ouIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_HS_OU_COMMERROR:
                        return "Comm Error OU";
                    default:
                        return "";
                }
            }
            else if (iuIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_HS_IU_ONOFF:
                        return "On/Off";
                    case SIG_WMP_HS_IU_MODE:
                        return "Operation Mode";
                    case SIG_WMP_HS_IU_FANSPEED:
                        return "Fan Speed";
                    case SIG_WMP_HS_IU_VANEPOS:
                        return "Vane Position UD";
                    case SIG_WMP_HS_IU_SETPOINT:
                        return "Temperature Setpoint (x10) (ºC)";
                    case SIG_WMP_HS_IU_AMBTEMP:
                        return "AC Ambient Temperature (x10)(ºC)";
                    case SIG_WMP_HS_IU_UNITERROR:
                        return "Error IU";
                    case SIG_WMP_HS_IU_UNIT_ERRORCODE:
                        return "Unit Error code (0-No Error,X-Error)";
                    default:
                        return "";
                }
            }
            else
            {
                return "";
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

        public override void RecreateSignals(Version projVersion)
        {
            // Order matters. Conversions are reset, then both lists are copied before
            // InitializeUnits deletes and rebuilds every unit and outdoor signal from the current
            // unit list. RestoreUserConfig then carries the enabled flags across. The copies are
            // new lists, so the deletions do not shorten them.
            InitializeConversions();
            List<WmpObject> _userWMPObjects = mInternal.WmpObjects.ToList();
            List<HsObject> _userHsObjects = mExternal.HsObjects.ToList();
            InitializeUnits(mExternal.UnitList, new EventArgs());
            RestoreUserConfig(_userWMPObjects, _userHsObjects);

        }

        private void RestoreUserConfig(List<WmpObject> _userWMPObjects, List<HsObject> _userHsObjects)
        {
            // Treats position i in both old lists as one pair and finds the new pair with the same
            // unit, outdoor unit, spec index and signal index. Only IsEnabled carries over. Old
            // signals with no match are dropped, and new signals without an old match keep the
            // state CreateHsWmpObject gave them.
            for(int i=0; i < _userWMPObjects.Count; i++)
            {
                int idx = mExternal.HsObjects.FindIndex(x=>
                                x.UnitID == _userHsObjects[i].UnitID &&
                                x.Ouid == _userHsObjects[i].Ouid &&
                                x.SignalSpecIndex == _userHsObjects[i].SignalSpecIndex &&
                                x.SignalIndex == _userHsObjects[i].SignalIndex);

                if (idx != -1)
                {
                    WmpObject newObject = new WmpObject(mInternal.WmpObjects[idx]);

                    newObject.IsEnabled = _userWMPObjects[i].IsEnabled;
                    mInternal.WmpObjects[idx] = newObject;
                }
            }
        }

        /// <summary>
        /// Replaces all operations, filters and remappings with a fixed set: operation 0 is
        /// arithmetic, and operations 1 to 3 are LUT remaps whose third argument, 0 to 2, equals
        /// the ids of the three remappings. Filters stay empty. The conversion ids 0 to 3 given to
        /// signals in CreateSignalsWithParams equal these operation ids.
        /// </summary>
        private void InitializeConversions()
        {
           

            // Operations
            mOperations.Clear();
            mFilters.Clear();

            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, -1, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 2, 0, 0, 0));

            // Remappings
            mRemappings.Clear();
            // The sizes 5, 5 and 8 equal the array lengths. In each remapping, the second array
            // holds the values of the first shifted one place right, with the last value moved to
            // the front.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0, new float[] {0,1,2,3,4}, new float[] {4,0,1,2,3}));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0, 0, new float[] {0,1,2,3,4}, new float[] {4,0,1,2,3}));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 8, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 6, 7}, new float[] { 7, 0, 1, 2, 3, 4, 5, 6 }));
        }

        /// <summary>
        /// Check if the row should include table borders.
        /// </summary>
        /// <param name="objIndex"></param>
        /// <param name="lastIndex"></param>
        /// <returns></returns>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            // A border separates rows whose unit id or outdoor id differs from the row at
            // lastIndex; object 9 on unit 0 and object 10 on unit 1 give true. objIndex equal to
            // the count means past the end and gets no border. Other out-of-range indices throw,
            // are logged and also give false.
            try { 
                if (objIndex == mExternal.HsObjects.Count)
            {
                return false;
            }
            else if(mExternal.HsObjects[objIndex].UnitID != mExternal.HsObjects[lastIndex].UnitID ||
                    mExternal.HsObjects[objIndex].Ouid != mExternal.HsObjects[lastIndex].Ouid)
            {
                return true;
            }
            return false;
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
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

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation rowValidation;
            // External columns are checked with an index relative to the first external column, so
            // grid column ColumnsCount + 2 becomes 2. Columns past both models pass.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowValidation, null);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowValidation, null);
            }
            return true;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With HideDisabledRows set, a row is shown only when both its device and its WMP
            // object are enabled; otherwise every row is shown.
            if (this.HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.HsObjects[objCfgId]) && mInternal.WmpObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        /// <summary>
        /// Get if the project has the image enable
        /// </summary>
        /// <returns>Returns a boolean which indicates if the project has the image enabled</returns>
        public override bool HasGatewayImage
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Get if the project has the model selector panel enabled
        /// </summary>
        /// <returns>Returns a boolean which indicates if the project has the model selector panel enabled</returns>
        public override bool HasModelSelector
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Get if the project has the information of the currently selected gateway enabled
        /// </summary>
        /// <returns>Returns a boolean which indicates if the project has the information of the currently selected gateway enabled</returns>
        public override bool HasGatewayInformation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Get if the project has the supported licenses enabled
        /// </summary>
        /// <returns>Returns a boolean which indicates if the project has the supported licenses enabled</returns>
        public override bool HasSupportedLicenses
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Get if the project has the supported order codes enabled
        /// </summary>
        /// <returns></returns>
        public override bool HasSupportedOrderCodes
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Get the image path of the currently selected gateway
        /// </summary>
        /// <returns>Returns the the image path of the currently selected gateway</returns>
        public override string GetImagePath
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Get the information of the currently selected gateway
        /// </summary>
        /// <returns>Returns an array with the different parts of the information of the currently selected gateway</returns>
        public override string[] GetInformationGateway
        {
            get
            {
                return new string[] { "*Some extra features are only available for S700 products" };
            }
        }

        /// <summary>
        /// Get the supported licenses by the currently selected gateway
        /// </summary>
        /// <returns>
        /// Returns an array with the supported licenses in string format
        /// </returns>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The platform argument is always PlatformGw.KTS, whatever isDualTemplate is.
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        /// <summary>
        /// Get the supported order codes by the current selected gateway
        /// </summary>
        /// <returns>Returns an array with the supported order codes</returns>
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The order code is chosen by the _isHitachi flag set in the constructor.
            if (_isHitachi)
            {
                return new string[] { "INMBSHITxxxOvoo" };
            }
            return new string[] { "INMBSHISxxxOvoo" };
        }

        public override string ExtraInfoSlug => "-ha";
        #endregion
        #endregion
    }
}
