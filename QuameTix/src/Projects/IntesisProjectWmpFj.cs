/*
 * Joins a WMP internal protocol model (mInternal) and a Fujitsu external model (mExternal) into
 * one gateway project, where position i in mInternal.WmpObjects and in mExternal.FjObjects
 * describes the same signal row, so every insert, delete and re-sort touches both lists. Unit
 * events from the external form delete and rebuild per-unit signal blocks: nine for an indoor
 * unit, two for an outdoor one, with consecutive ConfigIDs placed after the blocks of
 * lower-numbered units. Grid methods split each row at the internal column count and hand each
 * half to its side. Before XBL generation, PreXBLActions builds enabled copies, the conversion
 * table and the device list, then cross-links external IDs. Grid population and full signal
 * rebuilds share UpdateSignalsMutex.
 */
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.WMP;
using QuameTix.Protocols.WMP.Internal;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project class for the WMP/Fujitsu pairing; the row index is the link between the two sides,
    /// so callers must keep mInternal.WmpObjects and mExternal.FjObjects the same length and in the
    /// same order.
    /// </summary>
    public class IntesisProjectWmpFj : IntesisProject
    {
        #region Properties

        /// <summary>
        /// Internal side, created in the constructor; its grid events are forwarded to this
        /// project's own events by the private handlers below.
        /// </summary>
        public InternalWMP mInternal { get; set; }

        /// <summary>
        /// External side, which holds the air units (AirUnits) and the FJ objects paired with the
        /// WMP objects.
        /// </summary>
        public ExternalFj mExternal { get; set; }

        #endregion Properties

        #region Variables

        /// <summary>
        /// Communication object stored by InitializeExternalComms and later passed to
        /// LoadFormOptions; it stays null until that method has run.
        /// </summary>
        private V6CommObject _mComm;

        #endregion Variables

        #region Constants
        // Signals
        private const int SIG_WMP_FJ_IU_ONOFF = 0;
        /// <summary>
        /// Signal spec indices, used as idxSignalSpec when creating objects and as the switch keys
        /// of GetAllowedValues and GetSignalName; indoor keys are 0 to 9 and outdoor keys 10 and
        /// 11, so the two switches never share a key.
        /// </summary>
        private const int SIG_WMP_FJ_IU_MODE = 1;
        private const int SIG_WMP_FJ_IU_FANSPEED = 2;
        /// <summary>
        /// FANSPEED and FANSPEED_MED are alternatives: an indoor unit gets exactly one of them,
        /// chosen by IntesisFj.MedFlagEnabled.
        /// </summary>
        private const int SIG_WMP_FJ_IU_FANSPEED_MED = 3;
        private const int SIG_WMP_FJ_IU_VANEPOS_UD = 4;
        private const int SIG_WMP_FJ_IU_VANEPOS_LR = 5;
        private const int SIG_WMP_FJ_IU_SETPOINT = 6;
        private const int SIG_WMP_FJ_IU_AMBTEMP = 7;
        private const int SIG_WMP_FJ_IU_UNITERROR = 8;
        private const int SIG_WMP_FJ_IU_ERRORCODE = 9;

        private const int SIG_WMP_FJ_OU_UNITERROR = 10;
        private const int SIG_WMP_FJ_OU_ERRORCODE = 11;

        /// <summary>
        /// Must equal the number of objects CreateOutdoorSignalsWithParams creates per side (two),
        /// because CreateUnitSignals shifts existing config indices by this amount.
        /// </summary>
        private const int COUNT_OU_SIGNALS = 2;
        /// <summary>
        /// Nine, not ten: the indoor constants include both fan-speed variants, but only one of
        /// them is created per unit; must stay equal to the objects made by
        /// CreateIndoorSignalsWithParams.
        /// </summary>
        private const int COUNT_IU_SIGNALS = 9;
        #endregion Constants

        #region Events

        /// <summary>
        /// These events are invoked directly by the handlers in this class, so the host must
        /// subscribe to them before any form or internal event can reach those handlers.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;

        #endregion Events

        #region Constructor
        /// <summary>
        /// Builds both sides and wires internal events. AddressesStorer must be set before any
        /// signal is created, since CreateFJWmpObject reads it for every WMP object.
        /// </summary>
        public IntesisProjectWmpFj(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalWMP(false, initializeForm, false);
            // Internal grid refresh, single-cell update and auto-enumeration requests are routed
            // through UpdateSignals, UpdateThisSignal and AutoEnumRegistersHandler to the
            // project-level events.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;


            mExternal = new ExternalFj(initializeForm);

            // Fills the WMPDictionary label arrays used for this project's on/off, mode, fan speed
            // and vane values.
            ConstructWMPDicationaryValues();

            OemCodes.Add(0);
        }


        #endregion

        #region



        /// <summary>
        /// Sets the text labels per value group: fan speed has six labels (AUTO and 1 to 5),
        /// left-right vane six (1 to 5 and SWING) and up-down vane five (1 to 4 and SWING).
        /// </summary>
        private void ConstructWMPDicationaryValues()
        {
            WMPDictionary.ProjectOnOff = new string[] { "OFF", "ON" };
            WMPDictionary.ProjectMode = new string[] { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
            WMPDictionary.ProjectFansp = new string[] { "AUTO", "1", "2", "3", "4", "5" };
            WMPDictionary.ProjectVaneLR = new string[] { "1", "2", "3", "4", "5", "SWING" };
            WMPDictionary.ProjectVaneUD = new string[] { "1", "2", "3", "4", "SWING" };
        }
        #endregion



        #region Main methods

        /// <summary>
        /// Reports that an S700 variant of the project can be offered; the online assistant text at
        /// the end of the class refers to it.
        /// </summary>
        public override bool HasS700ProjectAvailable => true;

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Fixed application ID for this project type, independent of the loaded configuration.
        /// </summary>
        public override AppId ApplicationID
        {
            get { return AppId.FJ_AC_MBS;}
        }


        /// <summary>
        /// XML load/save and XBL node creation are pure delegation to the matching side; this class
        /// adds no data of its own to them.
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

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Prepares both sides for XBL generation in a fixed order: rebuild the enabled lists,
        /// build conversions, mount units, mount devices, then cross-link IDs. Any exception is
        /// logged and reported through messageError with a false result; the enabled lists may then
        /// be partly filled.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Fresh lists on every call, so running this twice never duplicates entries.
                mInternal.EnabledWmpObjects = new List<WmpObject>();
                mInternal.WmpEnabledDevices = new List<WmpDevice>();
                mExternal.EnabledIndoorUnits = new List<FjAirUnit>();
                mExternal.EnabledOutdoorUnits = new List<FjAirUnit>();
                mExternal.EnabledFJObjects = new List<FJObject>();

                // Only the WMP IsEnabled flag decides here; the FJ object at the same index is
                // copied along with it, keeping the two enabled lists parallel.
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    if (mInternal.WmpObjects[i].IsEnabled)
                    {
                        // tell the enabled objects where to add their information
                        WmpObject tempObj = new WmpObject(mInternal.WmpObjects[i]);
                        // Temporary ExternalID equal to the object's position in the enabled list,
                        // e.g. with objects 0 to 4 where 1 and 3 are disabled, objects 0, 2 and 4
                        // get 0, 1 and 2; the second loop uses it to find the paired FJ copy.
                        tempObj.ExternalID = (short)mInternal.EnabledWmpObjects.Count;
                        mInternal.EnabledWmpObjects.Add(tempObj);
                        mExternal.EnabledFJObjects.Add(new FJObject(mExternal.FjObjects[i]) { ExternalID = (short)mExternal.EnabledFJObjects.Count });
                    }
                }

                // need a dict of external and internal conversion at the same time since the object is the same
                CreateConversionsTable();

                #region External
                // Must run before MountDevicesArray, which reads EnabledIndoorUnits and
                // EnabledOutdoorUnits.
                mExternal.MountUnitsArray();
                #endregion External
                #region Internal
                MountDevicesArray();
                #endregion Internal

                // Second pass replaces the temporary IDs with real cross-protocol IDs; it works on
                // copies and writes them back by index.
                for (int i = 0; i < mInternal.EnabledWmpObjects.Count; i++)
                {
                    WmpObject internalObject = new WmpObject(mInternal.EnabledWmpObjects[i]);
                    // The temporary ExternalID equals i at this point, so this picks the FJ copy
                    // added in the same step as this WMP copy.
                    FJObject externalObject = mExternal.EnabledFJObjects[internalObject.ExternalID];
                    internalObject.ExternalID = IntesisFj.ConstructFJExternalID(externalObject, false);
                    // Indoor signals map to the device at their AirUnitID; outdoor signals are
                    // offset past the indoor count, e.g. with 3 enabled indoor units an outdoor
                    // signal with AirUnitID 1 looks up device 4.
                    internalObject.DeviceIndex = JalvirixWmp.GetDeviceIndex(mInternal.WmpEnabledDevices, 0, externalObject.IsIndoorSignal ? externalObject.AirUnitID : (mExternal.EnabledIndoorUnits.Count + externalObject.AirUnitID));
                    mInternal.EnabledWmpObjects[i] = internalObject;
                    
                    // Uses internalObject after its ExternalID and DeviceIndex were set above, so
                    // the FJ side receives an ID built from the final WMP values.
                    mExternal.EnabledFJObjects[i].ExternalID = (short)JalvirixWmp.ConstructWMPExternalID(internalObject, i, true);
                }

                
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions; 
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds one WmpDevice per enabled unit, indoor units first and then outdoor units, numbered
        /// from 0 without gaps, e.g. 2 indoor and 1 outdoor unit give DeviceIndex 0, 1 and 2. Units
        /// whose Enabled flag is false get no device.
        /// </summary>
        private void MountDevicesArray()
        {
            // At the moment we will have a 1-1 relation of devices in IU and OU
            int idx = 0;
            foreach(var iu in mExternal.EnabledIndoorUnits)
            {
                if (iu.Enabled)
                {
                    mInternal.WmpEnabledDevices.Add(new WmpDevice { DeviceIndex = idx });
                    idx++;
                }
            }
            foreach (var ou in mExternal.EnabledOutdoorUnits)
            {
                if (ou.Enabled)
                {
                    mInternal.WmpEnabledDevices.Add(new WmpDevice { DeviceIndex = idx });
                    idx++;
                }
            }
        }

        /// <summary>
        /// Starts a new ActiveConversions list that both sides append to, internal entries first,
        /// and points ActiveMappings at mRemappings. Exceptions are logged and not rethrown, so
        /// PreXBLActions continues with whatever entries were added.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;

                // Internal Conversions
                mInternal.CreateConversionsTable(mFilters,mOperations, ActiveConversions);

                // External Conversions
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// No post-generation work for this project; always succeeds with an empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// The external check runs only if the internal one passes, so messageError holds the text
        /// of the last check that ran.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            else return false;
        }

        /// <summary>
        /// XBL elements are ignored here; the project has no parameters to read back.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// Only whether the string parses as an integer matters: any such string, e.g. "0" or "42",
        /// sets the same limits of 16 indoor units, 16 outdoor units and 10000 objects per side; a
        /// non-numeric string leaves the current limits unchanged.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            bool convertTentativeInt = int.TryParse(appLicense, out int license);

            if (convertTentativeInt == true)
            {
                mExternal.MaxIndoorUnits = 16;
                mExternal.MaxOutdoorUnits = 16;
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;            
            }
        }

        #endregion

        #region Modify Signals Tab

        /// <summary>
        /// Fixed maximum shown to the license logic, independent of UpdateProjectLicense.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 16;
        }

        /// <summary>
        /// Counts rows whose WMP object is enabled and whose paired FJ object belongs to an enabled
        /// device; relies on both lists sharing indices.
        /// </summary>
        public override int GetActiveSignals()
        {
            int count = 0;
            for(int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if(mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.FjObjects[i]))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The signal limit comes from the internal side, which UpdateProjectLicense sets to 10000
        /// when the license string is numeric.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// This project has no license comment; the dash is returned for every input.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            return "-";
        }

        #endregion

        #region Grid data validation
        /// <summary>
        /// Checks the values entered within a row.
        /// </summary>
        /// <param name="oldDataRow">Row data to check.</param>
        /// <param name="isCorrect">Returns error if the row has any errors.</param>
        /// <param name="indexChanged">Index of the column changed.</param>
        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            // newRow is the same row object as oldDataRow, so every write below changes the
            // caller's row in place.
            DataGridViewRow newRow = oldDataRow;

            #region Check internal row

            // Scratch row holding clones of the internal cells, columns 0 up to the internal
            // column count, so the internal side can check them with its own column numbering.
            DataGridViewRow tempDgvr = new DataGridViewRow();

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Read-only is lifted on the source cell and the clone so the internal check can
                // write into every cell; CheckThisRowSpecific locks the fixed columns again at the
                // end.
                oldDataRow.Cells[i].ReadOnly = false;
                // DataGridViewCell.Clone does not carry the cell's Value, so it is copied
                // explicitly on the next line.
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                tempDgvr.Cells.Add(cell);
                cell.ReadOnly = false;
            }
            // indexChanged is passed unchanged because internal columns start at grid column 0.
            tempDgvr = mInternal.CheckThisRow(tempDgvr, indexChanged, ref isCorrect);

            // A failed check returns null; the caller's row already has read-only lifted on the
            // checked cells.
            if (!isCorrect) return null;

            // Checking went correct, need to update the received values in the DataGridViewRow corresponding to the param in the InternalConfig
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Copies back both the value and the read-only state the internal check decided
                // on.
                newRow.Cells[i].Value = tempDgvr.Cells[i].Value;
                newRow.Cells[i].ReadOnly = tempDgvr.Cells[i].ReadOnly;
            }
            #endregion Check internal row
            #region Check external row

            tempDgvr = new DataGridViewRow();

            // External cells follow the internal ones, e.g. with 6 internal and 5 external columns
            // this covers grid columns 6 to 10.
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                tempDgvr.Cells.Add(cell);
                cell.ReadOnly = false;
            }
            // The changed column is shifted to the external side's numbering, e.g. grid column 8
            // with 6 internal columns becomes 2; a change in an internal column gives a negative
            // index here.
            tempDgvr = mExternal.CheckThisRow(tempDgvr, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);

            if (!isCorrect) return null;

            // Checking went correct, need to update the received values in the DataGridViewRow corresponding to the param in the ExternalConfig
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                // Maps each scratch cell back to its grid column by adding the internal column
                // count again.
                newRow.Cells[i].Value = tempDgvr.Cells[i - mInternal.GetInternalCols().Count].Value;
                newRow.Cells[i].ReadOnly = tempDgvr.Cells[i - mInternal.GetInternalCols().Count].ReadOnly;
            }
            #endregion Check external row

            // Re-applies the fixed read-only columns after both checks may have changed them.
            newRow = CheckThisRowSpecific(newRow, indexChanged);

            return newRow;
        }

        /// <summary>
        /// Relays the internal side's refresh request as a full grid refresh with an empty-string
        /// sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }
        /// <summary>
        /// The sender must be a CellModificationModel; any other sender type throws on this cast.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel cellModified = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellModified, e);
        }

        /// <summary>
        /// Passes auto-enumeration requests from the internal side through unchanged.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }
        #endregion Grid data validation

        #region Grid Format

        /// <summary>
        /// Locks the columns the user must not edit: the internal description, AC number, function,
        /// values and commands, and the external index and unit description, whose positions are
        /// offset by the internal column count. Other cells keep their current state.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_AC_NUM].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FUNCTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_COMMANDS].ReadOnly = true;

            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITDESC].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per object index: internal cells, then external cells, then optional
        /// conversion cells, then colors, visibility and fixed-column locks. UpdateSignalsMutex is
        /// held for the whole build and released on both the success and the error path.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Blocks while InitializeUnitsConfig is clearing and refilling the object lists.
            UpdateSignalsMutex.WaitOne();
            List<DataGridViewRow> rowList = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    DataGridViewRow dgr = new DataGridViewRow();
                    #region Internal Columns
                    mInternal.PopulateRow(ref dgr, i);
                    #endregion Internal Columns

                    #region External Columns
                    mExternal.PopulateRow(ref dgr, i);
                    #endregion External Columns
                    #region Extra Column

                    // ConversionsEnabled returns false in this class, so the two conversion cells
                    // are not added here.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref dgr, i);
                    }

                    #endregion Extra Column
                    #region Custom formatting per row and column

                    // One color pair per row, applied to every cell; disabled devices get the
                    // disabled fore color from GetRowForeColor.
                    var backColor = GetRowBackColor(i);
                    var foreColor = GetRowForeColor(i);
                    foreach (var cell in dgr.Cells)
                    {
                        ((DataGridViewCell)cell).Style.BackColor = backColor;
                        ((DataGridViewCell)cell).Style.ForeColor = foreColor;
                    }

                    #endregion Custom formatting per row and column

                    // Add Row to the list
                    rowList.Add(dgr);

                    // Visibility is decided by object index i, matching the order rows are added.
                    ApplyRowVisualization(dgr,i);

                    #region Row specific format
                    // rowList.Count - 1 equals i here, since exactly one row is added per
                    // iteration.
                    CheckThisRowSpecific(dgr, -1, (rowList.Count - 1));
                    #endregion Row specific format
                }
            }
            catch (Exception e)
            {
                // On failure no partial list is returned: rows is null and the message carries the
                // exception text.
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }
            rows = rowList;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Populates the columns for conversions in the row.
        /// </summary>
        /// <param name="row">Row onto which add the columns</param>
        /// <param name="i">Number of the row</param>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {

            // Text cell holding the conversion summary string; the button cell is added right
            // after it, and the click handler reads the summary cell as the cell one column to its
            // left.
            var originalValueExtra = new DataGridViewTextBoxCell();
            originalValueExtra.Value = "";

            // The button cell shows "enabled" text or "-" and opens the conversion selector for
            // its row when clicked.
            var conversionCell = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) =>
                {
                    Control button = (Control)o;

                    // Expects the button to sit two levels below the DataGridView and takes the
                    // first selected cell as the clicked one.
                    DataGridViewCell dgvc = ((DataGridView)button.Parent.Parent).SelectedCells[0];

                    // The captured i is replaced at click time by the 1-based object number in
                    // column 0 minus one, e.g. a row showing 5 edits object 4, so the handler
                    // follows the row even if rows were reordered after the cell was built.
                    i = Convert.ToInt32(dgvc.OwningRow.Cells[0].Value) - 1;

                    // The summary cell sits directly left of the clicked button cell; it is
                    // updated only when the dialog result is saved.
                    DataGridViewCell currentCell = ((DataGridView)button.Parent.Parent).Rows[dgvc.RowIndex].Cells[dgvc.ColumnIndex-1];
                    var internalObject = new ConversionObject(mInternal.WmpObjects[i]);
                    var externalObject = new ConversionObject(mExternal.FjObjects[i]);
                    using (var popUp = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.KNX, External_Protocol.FUJITSU))
                    {
                        popUp.StartPosition = FormStartPosition.CenterParent;
                        popUp.ShowDialog();

                        // Objects are changed only when the dialog reports SaveResults; cancelling
                        // leaves both sides untouched.
                        if (popUp.SaveResults)
                        {
                            // Both paired objects receive the conversions chosen in the dialog at
                            // the same index, keeping the row consistent across the two sides.
                            mInternal.WmpObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.WmpObjects[i], popUp.InternalObject);
                            mExternal.FjObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.FjObjects[i], popUp.ExternalObject);
                            // If any filter or operation list on either side is non-empty the
                            // summary string and "enabled" text are shown; if all four are empty,
                            // the summary is cleared and the button shows "-".
                            if (popUp.InternalObject.FilterIDs.Count != 0 || popUp.InternalObject.OperationIDs.Count != 0 || popUp.ExternalObject.FilterIDs.Count != 0 || popUp.ExternalObject.OperationIDs.Count != 0)
                            {
                                currentCell.Value = JalvirixConversion.CreateStringFromConversions(popUp.InternalObject.FilterIDs, popUp.InternalObject.OperationIDs, popUp.ExternalObject.FilterIDs, popUp.ExternalObject.OperationIDs, -1);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                currentCell.Value = "";
                                e.Text = "-";
                            }

                            // Marks the project as needing a save after every saved dialog, even
                            // if the chosen conversions equal the old ones.
                            UpdateNeedSave("", e);
                        }
                    }
                    // Marks the click as handled whether or not the dialog was saved.
                    e.Handled = true;

                }
            };
            // Same rule as in the click handler: any non-empty filter or operation list on either
            // side shows the summary and "enabled".
            if (mInternal.WmpObjects[i].FilterIDs.Count != 0 || mInternal.WmpObjects[i].OperationIDs.Count != 0 || mExternal.FjObjects[i].FilterIDs.Count != 0 || mExternal.FjObjects[i].OperationIDs.Count != 0)
            {
                originalValueExtra.Value = JalvirixConversion.CreateStringFromConversions(mInternal.WmpObjects[i].FilterIDs, mInternal.WmpObjects[i].OperationIDs, mExternal.FjObjects[i].FilterIDs, mExternal.FjObjects[i].OperationIDs, -1);
                conversionCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                conversionCell.Value = "-";
            }

            // The summary cell must be added before the button cell, because the click handler
            // locates it at ColumnIndex - 1.
            row.Cells.Add(originalValueExtra);
            row.Cells.Add(conversionCell);

            //  Virtual Object
            if (mInternal.WmpObjects[i].IsVirtual)
                conversionCell.ReadOnly = true;

        }

        /// <summary>
        /// Writes an edited row back to both sides. The object index comes from the 1-based number
        /// in column 0, e.g. "3" saves object 2; the row is split at the internal column count, as
        /// in CheckThisRow.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempDgvr = new DataGridViewRow();
            int objectid = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Clone does not carry Value, so each value is copied onto its clone before
                // saving.
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                tempDgvr.Cells.Add(cell);
            }
            mInternal.SaveThisRow(tempDgvr, objectid);

            tempDgvr = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                tempDgvr.Cells.Add(cell);
            }
            mExternal.SaveThisRow(tempDgvr, objectid);
        }
        #endregion Grid Format

        #region  Signal Operations

        /// <summary>
        /// Removes the same list position from both sides, then lets each side renumber its config
        /// indices. Callers in this class pass a ConfigID as the index, so they rely on ConfigID
        /// matching list position; they delete in descending ConfigID order so a removal never
        /// shifts a position still to be deleted.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.WmpObjects.RemoveAt(index);
            mExternal.FjObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Rows are never removable by the user; signals only disappear through the unit handlers.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        /// <summary>
        /// A row is virtual when its WMP object is flagged virtual.
        /// </summary>
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.WmpObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A row counts as a control signal when its FJ object is not a status signal.
        /// </summary>
        internal bool IsControl(int index)
        {
            if (!mExternal.FjObjects[index].IsStatus)
                return true;
            return false;
        }

        /// <summary>
        /// A row is general when its WMP object is flagged general.
        /// </summary>
        public override bool IsGeneralRow(int index)
        {
            if (mInternal.WmpObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }
        #endregion  Signal Operations

        #region CheckProject

        /// <summary>
        /// Rows whose FJ object belongs to a disabled device get the disabled fore color; all
        /// others are black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.FjObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;

            return Color.Black;
        }
        /// <summary>
        /// Runs the checks in order and stops at the first failure: no enabled object gives
        /// NO_SIGNALS, bad FJ parameters GENERAL, license limits LICENSE, then the per-object check
        /// SIGNAL. The warning outputs are always cleared.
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

            if (!mExternal.CheckFJParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // Success is read from firstError after the object check, not from the returned
            // message, which is "0" when the objects pass.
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
        #endregion CheckProject

        #region Conversions

        /// <summary>
        /// Both sides re-index their conversion references against the same filter and operation
        /// lists.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #endregion Conversions

        #region Load Forms
        /// <summary>
        /// Expects GetInternalForm to return a frmInternalWMP; update mode is switched off and
        /// configuration changes come back through UpdateInfoInternal.
        /// </summary>
        public override Form LoadInternalForm()
        {
            var internalForm = (frmInternalWMP)GetInternalForm();
            internalForm.UpdateInfo += UpdateInfoInternal;
            internalForm.SetUpdateModeEnabled(false);
            return internalForm;
        }

        /// <summary>
        /// Wires the external form's unit events to the handlers in this class and embeds the form
        /// as a filling, scrollable child control rather than a separate window; temperature mode
        /// and consumption options are switched off.
        /// </summary>
        public override Form LoadExternalForm()
        {
            var externalForm = (frmExternalFj)GetExternalForm();
            externalForm.UpdateInfo += UpdateInfoExternal;
            externalForm.ModifyUnit += ModifyUnit;
            externalForm.AddRemoveUnit += AddRemoveUnit;
            externalForm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            externalForm.InitializeUnits += InitializeUnits;
            externalForm.RecreateSignals += RecreateSignalsFromLegacy;
            externalForm.StopUpdate += StopUpdate;
            externalForm.EnableTemperatureMode(false);
            externalForm.SetConsumptionEnabled(false);



            externalForm.TopLevel = false;
            externalForm.AutoScroll = true;
            externalForm.Dock = DockStyle.Fill;
            return externalForm;
        }

        /// <summary>
        /// Checks only objects that are enabled; IsEnabledObject returns true for every ID in this
        /// class, so the IsEnabled flag alone filters. Returns "0" when no error was found and the
        /// internal side's message otherwise.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<WmpObject> ObjectsToCheck = mInternal.WmpObjects.Where(x => x.IsEnabled && IsEnabledObject(x.ConfigID)).ToList();

            string errorMessage = mInternal.CheckProjectObjects(ObjectsToCheck, ref firstError);
            if (errorMessage != "0")
            {
                return errorMessage;
            }

            return "0";
        }

        /// <summary>
        /// Fills the enabled lists temporarily so each side can check its license limits. Unlike
        /// PreXBLActions, an object counts here only if its FJ device is also enabled; WMP copies
        /// get sequential ExternalIDs from 0.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledWmpObjects = new List<WmpObject>();
            mExternal.EnabledFJObjects = new List<FJObject>();
            for(int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if(mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.FjObjects[i]))
                {
                    mInternal.EnabledWmpObjects.Add(new WmpObject(mInternal.WmpObjects[i]) { ExternalID = (short)mInternal.EnabledWmpObjects.Count });
                    mExternal.EnabledFJObjects.Add(mExternal.FjObjects[i]);
                }
            }

            // On a failed check the method returns before the clear below, so the temporary
            // enabled lists keep their entries.
            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            // Cleared on success so the temporary lists do not linger; PreXBLActions rebuilds them
            // before use.
            mInternal.EnabledWmpObjects.Clear();
            mExternal.EnabledFJObjects.Clear();
            errorMessage = "";

            return true;
        }
        #endregion Load Forms

        #region Communications

        /// <summary>
        /// Parses one change-of-value line from the gateway. Lines starting with "0" go to the
        /// internal parser and all others to the external one; on any exception the line is logged
        /// and id and value are set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Two passes remove up to two trailing line-break characters, e.g. "...\r\n" loses
                // both the "\n" and the "\r".
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);

                if (line.StartsWith("0"))
                {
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
        /// Column 1 builds an internal update line and any other column an external one; on an
        /// exception the error is logged and an empty string is returned.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId, true);
                }

                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Same column rule as CreateUpdateValueLine: column 1 asks the internal side, any other
        /// column the external side; errors give an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    line = mExternal.CreateExternalAskValueLine(objConfigID, true);
                }
                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }




        /// <summary>
        /// Returns the internal and external ask lines as a pair, in that order; if either call
        /// throws, both entries are empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID, true) };
            }
            catch (Exception ex)
            {
                string[] res = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return res;
            }
        }


        #endregion Communications

        #region Project events handler
        /// <summary>
        /// Event handler for when the object configuration is changed from the WMP configuration form.
        /// </summary>
        /// <param name="sender">InternalWMP object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool hasNameChanged = false;
            bool hasCountsChanged = false;
            // The internal side reports separately whether a name changed, which only needs a
            // save, and whether object counts changed, which needs a full grid rebuild.
            mInternal.UpdateInfoInternal(sender, e, ref hasNameChanged, ref hasCountsChanged);

            if (hasNameChanged)
            {
                UpdateNeedSave(sender, e);
            }
            if (hasCountsChanged)
            {
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Event handler for when the object configuration is changed from the Fujitsu configuration form.
        /// </summary>
        /// <param name="sender">ExternalFJ object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool hasTempChanged = false;
            // ModifyUnitsInSignals is handed over as the callback the external side may call; only
            // a temperature change raises the save flag here.
            mExternal.UpdateInfoExternal(sender, e, ref hasTempChanged, ModifyUnitsInSignals);

            if (hasTempChanged)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// The Celsius flag is not used; the callback only triggers a full grid refresh.
        /// </summary>
        private void ModifyUnitsInSignals(bool changeToCelsius)
        {
            UpdateSignalsGridView("", new EventArgs());
        }
        /// <summary>
        /// Applies an edited unit from the form. Args holds the unit index, a UCO-changed flag and
        /// an update-GUI flag. An unchanged unit returns at once; otherwise the copy replaces the
        /// stored unit.
        /// </summary>
        private void ModifyUnit(object sender, MyEventArgs e)
        {
            MyEventArgs ev = e;
            FjAirUnit newUnit = new FjAirUnit((FjAirUnit)sender);
            int index = (int)ev.Args[0];
            bool ucoChanged = (bool)ev.Args[1];
            bool updateGui = (bool)ev.Args[2];
            if (IntesisFj.FJUnitsEqual(newUnit,mExternal.AirUnits[index]))
                return;

            mExternal.AirUnits[index] = newUnit;

            // A disabled unit is stored but its signals are left as they are and no save is
            // requested.
            if (!newUnit.Enabled)
                return;

            // Remove signals from the protocol for the given unit, we will create new ones with the new params later on this method
            DeleteUnitSignals(index);

            // Create new signals from new unit parameters
            CreateUnitSignals(mExternal.AirUnits[index]);

            if(updateGui)
                UpdateSignalsGridView("", e);

            UpdateNeedSave("", e);
        }


        /// <summary>
        /// Applies an enable/disable change from the form; Args holds the unit index, a UCO-changed
        /// flag, an update-GUI flag and the new enable status. Disabling deletes the unit's
        /// signals; enabling a unit that was disabled creates them; other changes to an enabled
        /// unit only replace the stored unit.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs ev = (MyEventArgs)e;
            FjAirUnit newUnit = new FjAirUnit((FjAirUnit)sender);
            int index = (int)ev.Args[0];
            bool ucoChanged = (bool)ev.Args[1];
            bool updateGui = (bool)ev.Args[2];
            bool newEnableStatus = (bool)ev.Args[3];
            bool prevEnableStatus = mExternal.AirUnits[index].Enabled;
            bool curEnableStatus = newUnit.Enabled;
            // An unchanged unit only triggers a refresh and save request when the GUI should
            // update and the new status is enabled.
            if (IntesisFj.FJUnitsEqual(newUnit, mExternal.AirUnits[index]))
            {
                if (updateGui && newEnableStatus)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }

            mExternal.AirUnits[index] = newUnit;
            if (!mExternal.AirUnits[index].Enabled)
            {
                DeleteUnitSignals(index);
            }
            else
            {

                // Signals are created only on a disabled-to-enabled transition, so an already
                // enabled unit is not given a second block.
                if (curEnableStatus && !prevEnableStatus)
                    CreateUnitSignals(mExternal.AirUnits[index]);
            }

            if (updateGui)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }
        /// <summary>
        /// Stores an edited unit without touching signals or the grid; only the save flag is
        /// raised, and an unchanged unit does nothing.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs ev = (MyEventArgs)e;
            FjAirUnit newUnit = new FjAirUnit((FjAirUnit)sender);
            int index = (int)ev.Args[0];
            bool ucoChanged = (bool)ev.Args[1];
            if (IntesisFj.FJUnitsEqual(newUnit, mExternal.AirUnits[index]))
                return;
            mExternal.AirUnits[index] = newUnit;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Deletes every FJ object whose AirUnitID equals unitIndex, together with its paired WMP
        /// object, highest ConfigID first so that list positions of the remaining ones stay valid.
        /// </summary>
        private void DeleteUnitSignals(int unitIndex)
        {
            foreach (FJObject fjO in mExternal.FjObjects.Where(x => x.AirUnitID == unitIndex).OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(fjO.ConfigID);
            }
        }

        /// <summary>
        /// Inserts one unit's signal block: finds the first free ConfigID after lower-numbered
        /// units, asks both sides to shift config indices past newConfigID - 1 by the block size,
        /// creates the block with consecutive ConfigIDs, then re-sorts both lists by ConfigID so
        /// list position follows ConfigID again.
        /// </summary>
        public void CreateUnitSignals(FjAirUnit unit)
        {
            int newConfigID = CalculteIdToInsert(unit.Index);
            int signalsToAdd = GetSignalsToAdd(unit);
            mInternal.IncrementIdxConfig(newConfigID - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(newConfigID - 1, signalsToAdd);

            // Indoor units get nine signals, with the fan-speed variant chosen by the unit's MED
            // flag; outdoor units get two.
            if (unit.IsIndoor)
            {
                CreateIndoorSignalsWithParams(unit, newConfigID, IntesisFj.MedFlagEnabled(unit));
            }
            else
            {
                CreateOutdoorSignalsWithParams(unit, newConfigID);
            }

            //internal list must be always sorted
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            //external list must be always sorted
            mExternal.FjObjects = mExternal.FjObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Block size per unit type, used to shift existing config indices before inserting.
        /// </summary>
        private int GetSignalsToAdd(FjAirUnit airUnit)
        {
            if (!airUnit.IsIndoor)
                return COUNT_OU_SIGNALS;
            else
                return COUNT_IU_SIGNALS;
        }

        /// <summary>
        /// Appends a copy of the sender unit to the unit list without creating any signals.
        /// </summary>
        private void AddUnit(object sender, EventArgs e)
        {
            FjAirUnit newUnit = new FjAirUnit((FjAirUnit)sender);
            mExternal.AirUnits.Add(newUnit);
        }

        /// <summary>
        /// Enables or disables a unit from the form's checkbox; Args holds the unit ID and an
        /// update-GUI flag. The stored unit is replaced only when the ID is inside the list, then
        /// signals are created or deleted from the new unit's Enabled flag.
        /// </summary>
        private void EnableUnit(object sender, EventArgs e)
        {
            MyEventArgs ev = (MyEventArgs)e;
            int unitID = (int)ev.Args[0];
            bool updateGUI = (bool)ev.Args[1];
            FjAirUnit newUnit = new FjAirUnit((FjAirUnit)sender);

            // Means the unit has been enabled in the cbEnabled CheckBox
            // We must update internal and external saved unit with this of the form
            if (mExternal.AirUnits.Count > unitID)
                mExternal.AirUnits[unitID] = newUnit;

            // Signal creation and deletion use newUnit.Index, not the unitID from Args.
            if (newUnit.Enabled)
            {
                CreateUnitSignals(newUnit);
            }

            else // means the unit has been disabled in the cbEnabled CheckBox
            {
                // Remove signals from the protocol for the given unit
                DeleteUnitSignals(newUnit.Index);
            }

            if (updateGUI)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Relays the form's request to pause grid updates to the host.
        /// </summary>
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Removes the unit at the sender index, deletes its signals, then renumbers AirUnitIDs
        /// above it, e.g. deleting unit 2 turns unit 3's objects into unit 2's, keeping AirUnitID
        /// equal to the unit's list position. Objects with AirUnitID -1 are not changed, since -1
        /// is never greater.
        /// </summary>
        private void RemoveUnit(object sender, EventArgs e)
        {
            int idxDeleted = (int)sender;

            mExternal.RemoveUnitFromList(idxDeleted);

            // First remove every object corresponding to the indoor unit deleted.
            foreach (FJObject fjO in mExternal.FjObjects.Where(x => x.AirUnitID == idxDeleted).OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(fjO.ConfigID);
            }

            // Then update every FJObject with AirUnitID higher than the deleted unit, AirUnitID-- so it coincides with the index of the list
            for (int i = 0; i < mExternal.FjObjects.Count; i++)
            {
                // The element is read, changed and written back, so the new AirUnitID is stored in
                // the list whether or not reading it yields a copy.
                var obj = mExternal.FjObjects[i];
                if (obj.AirUnitID > idxDeleted)
                    obj.AirUnitID--;
                mExternal.FjObjects[i] = obj;
            }

            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Replaces the unit list with copies of the sender list, drops every object tied to a unit
        /// (AirUnitID other than -1) while keeping unit-less ones, then rebuilds blocks for enabled
        /// units in list order.
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {
            List<FjAirUnit> units = (List<FjAirUnit>)sender;

            mExternal.AirUnits = new List<FjAirUnit>();

            foreach (FjAirUnit unitEvent in units)
            {
                mExternal.AirUnits.Add(new FjAirUnit(unitEvent));
            }

            // Unit signals will be recreated so we delete the conversions related to them
            foreach (FJObject fjO in mExternal.FjObjects.Where(x => x.AirUnitID != -1).OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(fjO.ConfigID);
            }

            foreach (FjAirUnit unit in mExternal.AirUnits)
            {
                if (unit.Enabled)
                    CreateUnitSignals(unit);
            }

            UpdateSignalsGridView("", e);

        }

        #endregion

        #region Create Signals

        /// <summary>
        /// Creates the indoor WMP and FJ objects with parameters and added to the mInternal.WmpObjects and mExternal.FjObjects list
        /// with the information of the CU described in configID.
        /// </summary>
        /// <param name="newUnit">unit to create signals from</param>
        /// <param name="configID">unique ID of the users project</param>
        /// <param name="medEnabled"> true if Med Flag set on the Coil Unit </param>
        private void CreateIndoorSignalsWithParams(FjAirUnit newUnit, int configID, bool medEnabled)
        {
            // A configID of -1 appends after the current last object by starting from the list
            // count.
            int currentConfigID;
            if (configID == -1)
            {
                currentConfigID = mInternal.WmpObjects.Count;
            }
            else
            {
                currentConfigID = configID;
            }

            // Unit index identifies the unit; AcNum is its 1-based number, e.g. unit index 0 gets
            // AcNum 1.
            int FID = newUnit.Index;
            int AcNum = newUnit.Index+1;

            // INTERNAL

            // Indoor Unit ON/OFF
            CreateFJWmpObject(FID, -1, 0, SIG_WMP_FJ_IU_ONOFF, currentConfigID++, AcNum, 2, true, false, false, -1, false);
            // Indoor Unit Mode
            CreateFJWmpObject(FID, -1, 1, SIG_WMP_FJ_IU_MODE, currentConfigID++, AcNum, 2, true, false, false, 2, false);
            // Indoor Unit Fansp
            // Create signal depending if MED Flag is true
            if (medEnabled)
            {
                // MED units get the fan-speed signal with a fifth speed; others get the four-speed
                // one. Both use internal signal index 2, so later positions do not depend on the
                // choice.
                CreateFJWmpObject(FID, -1, 2, SIG_WMP_FJ_IU_FANSPEED_MED, currentConfigID++, AcNum, 2, true, false, false, 5, false);
            }
            else
            {
                CreateFJWmpObject(FID, -1, 2, SIG_WMP_FJ_IU_FANSPEED, currentConfigID++, AcNum, 2, true, false, false, 4, false);
            }
            // Indoor Unit Vanepos UD
            CreateFJWmpObject(FID, -1, 3, SIG_WMP_FJ_IU_VANEPOS_UD, currentConfigID++, AcNum, 2, true, false, false, 3, false);
            // Indoor Unit Vanepos LR
            CreateFJWmpObject(FID, -1, 4, SIG_WMP_FJ_IU_VANEPOS_LR, currentConfigID++, AcNum, 2, true, false, false, 6, false);
            // Indoor Unit Setpoint
            CreateFJWmpObject(FID, -1, 5, SIG_WMP_FJ_IU_SETPOINT, currentConfigID++, AcNum, 2, true, false, false, 0, false);
            // Indoor Unit Ambtemp
            CreateFJWmpObject(FID, -1, 6, SIG_WMP_FJ_IU_AMBTEMP, currentConfigID++, AcNum, 0, true, false, false, 0, false);
            // Indoor Unit Uniterror
            CreateFJWmpObject(FID, -1, 7, SIG_WMP_FJ_IU_UNITERROR, currentConfigID++, AcNum, 0, true, false, false, -1, false);
            // Indoor Unit Errorcode
            CreateFJWmpObject(FID, -1, 8, SIG_WMP_FJ_IU_ERRORCODE, currentConfigID, AcNum, 0, true, false, false, 1, false);

            // EXTERNAL

            if (configID == -1)
            {
                // The external side restarts from the same starting ConfigID, so the nth external
                // object gets the same ConfigID as the nth internal one. Each signal uses the same
                // conversion ID on both sides, while the trailing flag is false on the WMP side
                // and true here wherever the ID is not -1.
                currentConfigID = mExternal.FjObjects.Count;
            }
            else
            {
                currentConfigID = configID;
            }
            // C# evaluates arguments left to right, so the first two arguments receive the same
            // value before the increment, e.g. 9 and 9, then 10 and 10 on the next call.
            mExternal.CreateFJObject(currentConfigID, currentConfigID++, FID, false, true, true, 1, SIG_WMP_FJ_IU_ONOFF, true, -1, false);
            mExternal.CreateFJObject(currentConfigID, currentConfigID++, FID, false, true, true, 3, SIG_WMP_FJ_IU_MODE, true, 2, true);
            if (medEnabled)
            {
                mExternal.CreateFJObject(currentConfigID, currentConfigID++, FID, false, true, true, 5, SIG_WMP_FJ_IU_FANSPEED_MED, true, 5, true);
            }
            else
            {
                mExternal.CreateFJObject(currentConfigID, currentConfigID++, FID, false, true, true, 5, SIG_WMP_FJ_IU_FANSPEED, true, 4, true);
            }
            mExternal.CreateFJObject(currentConfigID, currentConfigID++, FID, false, true, true, 7, SIG_WMP_FJ_IU_VANEPOS_UD, true, 3, true);
            mExternal.CreateFJObject(currentConfigID, currentConfigID++, FID, false, true, true, 9, SIG_WMP_FJ_IU_VANEPOS_LR, true, 6, true);
            mExternal.CreateFJObject(currentConfigID, currentConfigID++, FID, false, true, true, 11, SIG_WMP_FJ_IU_SETPOINT, true, 0, true);
            mExternal.CreateFJObject(currentConfigID, currentConfigID++, FID, false, true, true, 13, SIG_WMP_FJ_IU_AMBTEMP, true, 0, true);
            mExternal.CreateFJObject(currentConfigID, currentConfigID++, FID, false, true, true, 22, SIG_WMP_FJ_IU_UNITERROR, true, -1, false);
            // The last call does not increment, so a block that starts at 9 ends at 17 with nine
            // objects.
            mExternal.CreateFJObject(currentConfigID, currentConfigID, FID, false, true, true, 21, SIG_WMP_FJ_IU_ERRORCODE, true, 1, true);

        }

        /// <summary>
        /// Creates the outdoor WMP and FJ objects with parameters and set the idxConfig given by the caller.
        /// </summary>
        /// <param name="newUnit">unit to create signals from</param>
        /// <param name="configID">unique ID of the users project</param>
        private void CreateOutdoorSignalsWithParams(FjAirUnit newUnit, int configID = -1)
        {
            // Same layout as the indoor block but with two signals; configID -1 again means append
            // after the last object.
            int currentConfigID;
            if (configID == -1)
            {
                currentConfigID = mInternal.WmpObjects.Count;
            }
            else
            {
                currentConfigID = configID;
            }

            // The unit index is passed as ouIndex with unitIdx -1, which sends GetSignalName and
            // GetAllowedValues into their outdoor branch.
            int OUnitID = newUnit.Index;
            int AcNum = newUnit.Index+1;

            //Outdoor Unit Uniterror
            CreateFJWmpObject(-1, OUnitID, 7, SIG_WMP_FJ_OU_UNITERROR, currentConfigID++, AcNum, 0, true, false, false, -1, false);
            // Outdoor Unit Errorcode
            CreateFJWmpObject(-1, OUnitID, 8, SIG_WMP_FJ_OU_ERRORCODE, currentConfigID, AcNum, 0, true, false, false, 1, false);

            // EXTERNAL

            if (configID == -1)
            {
                currentConfigID = mExternal.FjObjects.Count;
            }
            else
            {
                currentConfigID = configID;
            }
            // The flag after the spec index is false for outdoor objects, where the indoor calls
            // pass true.
            mExternal.CreateFJObject(currentConfigID, currentConfigID++, OUnitID, false, true, true, 7, SIG_WMP_FJ_OU_UNITERROR, false, -1, false);
            mExternal.CreateFJObject(currentConfigID, currentConfigID, OUnitID, false, true, true, 6, SIG_WMP_FJ_OU_ERRORCODE, false, 1, true);
        }

        /// <summary>
        /// Creates one WMP object with the given params.
        /// </summary>
        /// <param name="unitIdx">Index of the fj unit in the list mExternal.AirUnits</param>
        /// <param name="idxSignal">This signals' index in the FJ AC Model signals array located in IntesisFj.cs</param>
        /// <param name="idxSignalSpec">This signals' index in the FJ Signals Specification array located in IntesisFj.cs</param>
        /// <param name="idxConfigOffset">Unique ID of this signal in the users project configuration</param>
        /// <param name="acNum">Ac Number (Bacnet-KNX-Modbus Register)</param>
        /// <param name="command">Command of the signal</param>
        private void CreateFJWmpObject(int unitIdx, int ouIndex, int idxSignal, int idxSignalSpec, int idxConfigOffset, int acNum, int command, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // Builds one WMP object: the active state comes from AddressesStorer, and the name and
            // allowed-values text from the helpers below, keyed on the spec index. idxConfigOffset
            // is passed twice, so both ID arguments of CreateWMPObject receive the same value.
            var active = AddressesStorer.GetActiveFromUnit(true, idxSignalSpec, unitIdx, ouIndex, -1);

            mInternal.CreateWMPObject(idxConfigOffset, idxConfigOffset, GetSignalName(unitIdx, ouIndex, idxSignalSpec), active, acNum, idxSignal, idxSignalSpec, GetAllowedValues(unitIdx, ouIndex, idxSignalSpec), command, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }

        /// <summary>
        /// Returns a string with the allowed values for the corresponding signal index in JalvirixWmp.cs
        /// </summary>
        /// <param name="signalIndex">Index of the signal in JalvirixWmp.cs</param>
        /// <returns>String with allowed values.</returns>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalIndex)
        {
            // Outdoor Units
            if (ouIndex != -1)
                switch (signalIndex)
                {
                    // Any ouIndex other than -1 selects the outdoor branch; a spec index not
                    // listed for the chosen branch gives an empty string.
                    case SIG_WMP_FJ_OU_UNITERROR:
                        return "0/X (see user manual)";
                    case SIG_WMP_FJ_OU_ERRORCODE:
                        return "OK/ERR";
                    default:
                        return "";
                }
            else
                // Indoor Units
                switch (signalIndex)
                {
                    case SIG_WMP_FJ_IU_ONOFF:
                        return "ON/OFF";
                    case SIG_WMP_FJ_IU_MODE:
                        return "HEAT/COOL/FAN/DRY/AUTO";
                    case SIG_WMP_FJ_IU_FANSPEED:
                        return "1/2/3/4/AUTO";
                    case SIG_WMP_FJ_IU_FANSPEED_MED:
                        return "1/2/3/4/5/AUTO";
                    case SIG_WMP_FJ_IU_VANEPOS_UD:
                        return "1/2/3/4/SWING";
                    case SIG_WMP_FJ_IU_VANEPOS_LR:
                        return "1/2/3/4/5/SWING";
                    case SIG_WMP_FJ_IU_SETPOINT:
                        return "(ºC)";
                    case SIG_WMP_FJ_IU_AMBTEMP:
                        return "(ºC)";
                    case SIG_WMP_FJ_IU_UNITERROR:
                        return "0/X (see user manual)";
                    case SIG_WMP_FJ_IU_ERRORCODE:
                        return "OK/ERR";
                    default:
                        return "";
                }
        }

        /// <summary>
        /// Returns a string with the description for the corresponding signal index in JalvirixWmp.cs
        /// </summary>
        /// <param name="signalIndex">Index of the signal in JalvirixWmp.cs</param>
        /// <returns>Signal description</returns>
        private string GetSignalName(int iuIndex, int ouIndex, int signalIndex)
        {
            // Outdoor signals
            if (ouIndex != -1)
            {
                // Same branching as GetAllowedValues: any ouIndex other than -1 means outdoor, and
                // unknown spec indices give an empty name. Both fan-speed variants share one
                // display name.
                switch (signalIndex)
                {
                    case SIG_WMP_FJ_OU_UNITERROR:
                        return "Outdoor unit error code";
                    case SIG_WMP_FJ_OU_ERRORCODE:
                        return "Error OU";
                    default:
                        return "";
                }
            }
            // Indoor signals
            else
            {
                switch (signalIndex)
                {
                    case SIG_WMP_FJ_IU_ONOFF:
                        return "On/Off";
                    case SIG_WMP_FJ_IU_MODE:
                        return "Operation Mode";
                    case SIG_WMP_FJ_IU_FANSPEED:
                        return "Fan Speed";
                    case SIG_WMP_FJ_IU_FANSPEED_MED:
                        return "Fan Speed";
                    case SIG_WMP_FJ_IU_VANEPOS_UD:
                        return "Vane Position UD";
                    case SIG_WMP_FJ_IU_VANEPOS_LR:
                        return "Vane Position LR";
                    case SIG_WMP_FJ_IU_SETPOINT:
                        return "Temperature Setpoint (x10) (ºC)";
                    case SIG_WMP_FJ_IU_AMBTEMP:
                        return "AC Ambient Temperature (x10)(ºC)";
                    case SIG_WMP_FJ_IU_UNITERROR:
                        return "Unit Error code (0-No Error,X-Error)";
                    case SIG_WMP_FJ_IU_ERRORCODE:
                        return "Error IU";
                    default:
                        return "";
                }
            }
        }
        #endregion Create Signals

        #region Recreate Signals

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
                return true;
            return false;
        }

        /// <summary>
        /// Recreates the signals from the units stored in the gateway.
        /// </summary>
        private void RecreateSignalsFromLegacy(object sender, MyEventArgs e)
        {
            // The sender list and the Args[0] list play different roles: signals are rebuilt from
            // copies of the Args[0] list, while the sender list is what RestoreUserConfigLegacy
            // indexes by saved AirUnitID.
            List<FjAirUnit> units = (List<FjAirUnit>)sender;
            List<FjAirUnit> oldUnits = (List<FjAirUnit>)e.Args[0];

            mExternal.AirUnits = new List<FjAirUnit>();

            foreach (FjAirUnit unitEvent in oldUnits)
            {
                mExternal.AirUnits.Add(new FjAirUnit(unitEvent));
            }

            // Conversions are reset before the rebuild so the new objects' conversion IDs refer to
            // the default tables.
            InitializeConversions();

            // Save the current user configured signals so we can import their configuration later.
            var _userWmpObjects = mInternal.WmpObjects.ToList();
            // ToList makes new lists, so these snapshots keep the old objects after
            // InitializeUnitsConfig clears the live lists.
            var _userFJObjects = mExternal.FjObjects.ToList();

            InitializeUnitsConfig();
            RestoreUserConfigLegacy(_userWmpObjects, _userFJObjects, units, oldUnits);

        }
        /// <summary>
        /// Copies only the IsEnabled flag of each saved object onto the matching rebuilt object;
        /// saved objects with no match are dropped. The two saved lists are read with the same
        /// index, so they must be parallel.
        /// </summary>
        private void RestoreUserConfigLegacy(List<WmpObject> _userWmpObjects, List<FJObject> _userFJObjects, List<FjAirUnit> oldUnits, List<FjAirUnit> newUnits)
        {
            // Restore the ObjectEnabled field from the user tags
            for (int i = 0; i < _userWmpObjects.Count; i++)
            {
                int index;
                FjAirUnit newUnit = null;
                int objId = _userFJObjects[i].AirUnitID;
                if (objId != -1)
                {
                    // The saved AirUnitID is used as an index into the first unit list, so it must
                    // be inside that list.
                    FjAirUnit oldUnit = oldUnits[objId];

                    // we make better to check the user & enabled params from the units to avoid situations where the user
                    // changes the info from the controller and generates a gpac
                    // we recreate the signals but keep the units with the same name and index but different info
                    newUnit = newUnits.Find(x => x.Description == oldUnit.Description && x.Enabled == oldUnit.Enabled && x.RefrigID == oldUnit.RefrigID && x.UnitID == oldUnit.UnitID && x.IsIndoor == oldUnit.IsIndoor);
                }
                if (newUnit != null)
                {
                    // With a matched unit the rebuilt object is looked up by that unit's Index
                    // plus the same spec index, signal index and indoor flag.
                    index = mExternal.FjObjects.FindIndex(x => x.AirUnitID == newUnit.Index && x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex && x.SignalIndex == _userFJObjects[i].SignalIndex && x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal);
                }
                // if no unit found, unit might have been deleted by the user OR unit just differ in params
                // we search based on the AirUnitID
                else
                {
                    // Without a matched unit the search falls back to the saved AirUnitID itself.
                    index = mExternal.FjObjects.FindIndex(x => x.AirUnitID == _userFJObjects[i].AirUnitID && x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex && x.SignalIndex == _userFJObjects[i].SignalIndex && x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal);
                }
                // if the user has modified any signal from the signals tab, we save its IsEnabled tag
                if (index != -1)
                {
                    // The rebuilt object is copied, changed and stored back by index rather than
                    // edited in place.
                    var objectToUpdate = new WmpObject(mInternal.WmpObjects[index]);
                    objectToUpdate.IsEnabled = _userWmpObjects[i].IsEnabled;
                    mInternal.WmpObjects[index] = objectToUpdate;
                }
            }

        }
        /// <summary>
        /// Rebuilds all signals from the current units and restores each object's IsEnabled flag;
        /// the version argument is not consulted.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();

            // Save the current user configured signals so we can import their configuration later.
            var _userWmpObjects = mInternal.WmpObjects.ToList();
            var _userFJObjects = mExternal.FjObjects.ToList();

            InitializeUnitsConfig();
            RestoreUserConfig(_userWmpObjects, _userFJObjects);

        }

        private void RestoreUserConfig(List<WmpObject> _userWmpObjects, List<FJObject> _userFJObjects)
        {
            // Restore the ObjectEnabled field from the user tags
            for (int i = 0; i < _userWmpObjects.Count; i++)
            {
                // Matching here uses AirUnitID, spec index and signal index only; objects with no
                // match keep the enabled state the rebuild gave them.
                int index = mExternal.FjObjects.FindIndex(x => x.AirUnitID == _userFJObjects[i].AirUnitID && x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex && x.SignalIndex == _userFJObjects[i].SignalIndex);

                // if the user has modified any signal from the signals tab, we save its IsEnabled tag
                if (index != -1)
                {
                    var objectToUpdate = new WmpObject(mInternal.WmpObjects[index]);
                    objectToUpdate.IsEnabled = _userWmpObjects[i].IsEnabled;
                    mInternal.WmpObjects[index] = objectToUpdate;
                }
            }

        }

        /// <summary>
        /// Resets the conversion tables to their defaults: operation 0 is the arithmetic default,
        /// and operations 1 to 6 are lookup remaps that carry 0 to 5 as their third argument, the
        /// same numbers the remappings below take as their first.
        /// </summary>
        private void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear(); 

            // CONVERSIONS
            // Default conversion (Unspecified)
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, -1, 1, 0, 0));

            // Remapping operations
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 3, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 4, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 5, 0, 0, 0));

            // REMAPPINGS
            mRemappings.Clear();
            // Each remapping pairs two arrays of equal length position by position, e.g. the
            // on/off one pairs 0 with 1 and 1 with 0; the second argument equals the entry count
            // (2, 5 or 6) and must be kept in step with the arrays.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 2, 0, 0, new float[] { 0, 1 }, new float[] { 1, 0 })); // Filter: On/Off Remapper 
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 4, 1, 3, 2, 0 })); // Filter: Operation Mode Remapper
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 5, 0, 0, new float[] { 1, 2, 3, 4, 10 }, new float[] { 0, 1, 2, 3, 4 })); // Filter: Fan Speed Remapper
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 3, 4, 0, 2, 1 })); // Filter: Vane Position UD Remapper
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 6, 0, 0, new float[] { 0, 1, 2, 3, 4, 5 }, new float[] { 3, 4, 0, 5, 6, 1 })); // Filter: Vane Position LR Remapper
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 6, 0, 0, new float[] { 1, 2, 3, 4, 5, 10 }, new float[] { 0, 1, 2, 3, 4, 5 })); // Filter: Fan Speed+Med Remapper
        }

        /// <summary>
        /// Returns the ID of the biggest config object from the selected unit, Calculates the value where the new units' signals should
        /// be added onto.
        /// </summary>
        /// <param name="selectedUnit">Selected unit from the combobox</param>
        /// <returns></returns>
        private int CalculteIdToInsert(int selectedUnit)
        {
            // Looks at objects of units numbered below the selected one, which also includes
            // AirUnitID -1 objects. With unit 0 at ConfigIDs 0 to 8 and unit 2 at 9 to 17,
            // selecting unit 1 gives 9; when no such object exists the block starts at 0.
            var fjObjects = mExternal.FjObjects.Where(x => x.AirUnitID < selectedUnit).ToList();
            if (fjObjects.Count == 0)
                return 0;

            return fjObjects.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        private void InitializeUnitsConfig()
        {
            // Both lists are cleared and refilled while UpdateSignalsMutex is held, so
            // PopulateSignalsGridView never reads them half built; the events are raised after the
            // mutex is released.
            UpdateSignalsMutex.WaitOne();
            mInternal.WmpObjects.Clear();
            mExternal.FjObjects.Clear();
            for (int i = 0; i < mExternal.AirUnits.Count; i++)
            {
                if (mExternal.AirUnits[i].Enabled)
                    CreateUnitSignals(mExternal.AirUnits[i]);
            }
            UpdateSignalsMutex.ReleaseMutex();
            UpdateSignalsGridView("", new EventArgs());
            UpdateNeedSave("", new EventArgs());
        }

        #endregion Recreate Signals

        #region "Advanced View"

        /// <summary>
        /// Collects visible column indices in grid numbering: internal columns from 0, external
        /// columns offset by the internal column count.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleColsList = new List<int>();

            int currentInitialCol = 0;
            mInternal.GetVisibleColumns(visibleColsList, currentInitialCol);
            currentInitialCol += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleColsList, currentInitialCol);

            return visibleColsList;
        }

        /// <summary>
        /// With ConversionsEnabled returning false in this class, no extra column headers are added
        /// and the list stays empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> newCols = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
                newCols.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return newCols;
        }

        /// <summary>
        /// Expects a frmInternalWMP; the cast throws for any other control.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalWMP formControl = (frmInternalWMP)_form;
            
            mInternal.LoadFormOptions(formControl);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalFj formControl = (frmExternalFj)_form;
            // Passes the stored communication object, which is still null if
            // InitializeExternalComms has not run yet.
            mExternal.LoadFormOptions(formControl, _mComm, false);
        }

        /// <summary>
        /// Stores the communication object for later form loads, hands it to the form, and passes
        /// the unit limits that UpdateProjectLicense set.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalFj formControl = (frmExternalFj)frmExternal;

            _mComm = commObject;
            formControl.InitializeComms(_mComm);

            formControl.InitializeLicense(mExternal.MaxIndoorUnits, mExternal.MaxOutdoorUnits);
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
        /// Hides the automatic BACnet name and instance controls, which this project does not use.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;

            stuControl.b_autoEnumBacInstance.Visible = false;
            return stuControl;
        }

        /// <summary>
        /// Internal columns ask the internal side; external columns ask the external side with the
        /// grid-wide index unchanged; any column beyond both sides allows multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool state = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                // Internal Column
                state = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else
            {
                if(columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
                {
                    // External Column
                    state = mExternal.CheckColumnMultiselect(columnIndex);
                }
            }
            return state;
        }

        /// <summary>
        /// Every object ID counts as enabled in this project, so filters built on this method pass
        /// every object.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        /// <summary>
        /// Only the internal side is consulted, and the value argument is not passed on.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if(!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rows are fixed (they come from units, not user inserts), flags are not, and neither
        /// import nor conversions are offered.
        /// </summary>
        public override bool IsFixedRows() { return true; }

        public override bool IsFixedFlags() { return false; }
        
        public override bool ImportAvailable() { return false; }

        public override bool ConversionsEnabled() { return false; }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// Checks backwards compatibility.
        /// </summary>
        /// <param name="connectedDevice">Given device to connect.</param>
        /// <returns>If the device is backwards compatible.</returns>
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                if (new Version(connectedDevice.AppVersion) < new Version("1.0.1.0"))
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true;
            }
        }

        /// <summary>
        /// Picks which index argument gets the object's AirUnitID by the indoor flag of the unit at
        /// that position in AirUnits; objects with AirUnitID -1 pass -1 for both.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            int ouIndex = -1;
            int iuIndex = -1;
            if(mExternal.FjObjects[objIndex].AirUnitID != -1)
            {
                if (mExternal.AirUnits[mExternal.FjObjects[objIndex].AirUnitID].IsIndoor)
                {
                    iuIndex = mExternal.FjObjects[objIndex].AirUnitID;
                }
                else
                {
                    ouIndex = mExternal.FjObjects[objIndex].AirUnitID;
                }
            }
            return IntesisFj.GetSignalAllowedValues(mExternal.FjObjects[objIndex].SignalIndex, iuIndex , ouIndex);
        }

        /// <summary>
        /// The indoor flag of the FJ object chooses the branch, and its SignalSpecIndex is used as
        /// the key into GetAllowedValues.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            if (mExternal.FjObjects[objIndex].IsIndoorSignal)
            {
                return GetAllowedValues(mExternal.FjObjects[objIndex].AirUnitID, -1, mExternal.FjObjects[objIndex].SignalSpecIndex);
            }
            else
            {
                return GetAllowedValues(-1, mExternal.FjObjects[objIndex].AirUnitID, mExternal.FjObjects[objIndex].SignalSpecIndex);
            }
        }

        /// <summary>
        /// This checks if index given has to be separated from the one above.
        /// That happens when a new unit starts its signals.
        /// </summary>
        /// <param name="objIndex"></param>
        /// <returns></returns>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            // A border is drawn where the row's AirUnitID differs from that of the row at
            // lastIndex, i.e. where a new unit's block starts; objIndex equal to the list count
            // returns false, and any out-of-range index is logged and returns false.
            try
            {
                if (objIndex == mExternal.FjObjects.Count)
                    return false;
                if (mExternal.FjObjects[objIndex].AirUnitID != mExternal.FjObjects[lastIndex].AirUnitID)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }
        /// <summary>
        /// Delegates without shifting column numbers, so the caller must pass a row and changed
        /// index in the internal side's numbering.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Also passes indexChanged through unchanged, unlike CheckThisRow, which subtracts the
        /// internal column count first.
        /// </summary>
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// External columns are shifted to the external side's numbering before checking; columns
        /// beyond both sides are accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation correct;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out correct, null);
            }
            else
            {
                if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
                {
                    return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out correct, null);
                }
            }
            return true;
        }

        /// <summary>
        /// objCfgId is used as a list index into both sides; with HideDisabledRows a row stays
        /// visible only if its FJ device and its WMP object are both enabled.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.FjObjects[objCfgId]) && mInternal.WmpObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        #endregion AdvancedView

        #region Online Edit Assistant
        /// <summary>
        /// Fixed answers for the online edit assistant; no image path is given, and the information
        /// text refers to S700 products.
        /// </summary>
        public override bool HasGatewayImage { get => true; }
        public override bool HasModelSelector { get => true; }
        public override bool HasGatewayInformation { get => true; }
        public override bool HasSupportedLicenses { get => true; }
        public override bool HasSupportedOrderCodes { get => true; }
        public override string GetImagePath { get => null; }
        public override string[] GetInformationGateway { get => new string[] { "*Some extra features are only available for S700 products" }; }
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // License options come from the external side for the KTS platform; the dual-template
            // flag is not used.
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // A single fixed order code, returned whatever the template flag.
            return new string[] { "INMBSFGLxxxO000" };
        }

        public override string ExtraInfoSlug { get => "-ha"; }
        #endregion
    }
}
