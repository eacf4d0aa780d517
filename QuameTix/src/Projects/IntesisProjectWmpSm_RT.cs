/*
 * Builds a gateway project that pairs an internal WMP object list with an external SM object list.
 * The code relies on index i in one list and index i in the other describing the same signal. Unit
 * events from the external form delete and insert signal pairs for each indoor unit and outdoor
 * unit, adjusting ConfigIDs on both sides and re-sorting both lists together. The grid shows one
 * row per pair, internal cells first and external cells after them, and row edits are written back
 * to both sides by the same index. Before XBL generation, PreXBLActions copies the enabled pairs,
 * builds conversions and device lists, and points each side's ExternalID at the other. License
 * codes set the unit limit and through it the object limit, and incoming change-of-value lines are
 * routed to a side by their first character.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Enums;
using QuameTix.Protocols;
using QuameTix.Protocols.SM;
using QuameTix.Protocols.WMP;
using QuameTix.Protocols.WMP.Internal;
using SelroTor;
using TextButton;

namespace QuameTix.Projects
{
    /// <summary>
    /// Keeps no unit or object lists of its own; all per-signal state lives in mInternal and
    /// mExternal. Every method that indexes one list by position expects the other list to have the
    /// same length and order.
    /// </summary>
    public class IntesisProjectWmpSm_RT : IntesisProject
    {
        /// <summary>
        /// Internal side. Its WmpObjects list is indexed in step with mExternal.SmObjects, and it
        /// is replaced by a sorted copy whenever a unit or outdoor signal block is inserted.
        /// </summary>
        public InternalWMP mInternal { get; set; }
        /// <summary>
        /// External side. It owns UnitList, SmObjects, MaxUnits and the enabled lists filled before
        /// XBL generation; MaxUnits also sets both object limits in UpdateProjectLicense.
        /// </summary>
        public ExternalSM mExternal { get; set; }

        /// <summary>
        /// These events are invoked directly, without a null check, so the host must subscribe
        /// before any unit event, dialog save or signal recreation raises them, or the call throws
        /// NullReferenceException.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler UpdateColumnNameGridView;

        public override AppId ApplicationID => AppId.SM_ACN_MBS;
        public override PlatformGw Platform => PlatformGw.RT_AIR;
        public override bool UseSameAppId => true;

        /// <summary>
        /// Signal spec indexes for the internal objects. The same numbers key GetSignalName and
        /// GetAllowedValues, the signal value of the address store key and one of the numbers
        /// passed to mExternal.CreateSMObject for the paired object. Values 0 to 8 are used for
        /// indoor units and 9 for an outdoor unit.
        /// </summary>
        private const int SIG_WMP_SM_IU_ONOFF = 0;
        private const int SIG_WMP_SM_IU_MODE_IU_AHU = 1;
        private const int SIG_WMP_SM_IU_MODE_HE = 2;
        private const int SIG_WMP_SM_IU_MODE_EHS_ERV = 3;
        private const int SIG_WMP_SM_IU_FANSPEED = 4;
        private const int SIG_WMP_SM_IU_VANEPOS = 5;
        private const int SIG_WMP_SM_IU_SETPOINT = 6;
        private const int SIG_WMP_SM_IU_AMBTEMP = 7;
        private const int SIG_WMP_SM_IU_UNIT_ERRORCODE = 8;
        private const int SIG_WMP_SM_OU_COMMERROR = 9;

        /// <summary>
        /// Set only by InitializeExternalComms; until then it is null, and
        /// LoadExternalConfigOptions passes that null to mExternal.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// Both sides receive initializeForm. The internal events are wired before the WMP
        /// dictionary texts are set.
        /// </summary>
        public IntesisProjectWmpSm_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            // A fresh address store per project. StoreUserAddress writes to it and
            // CreateSMWMPObject reads from it, so enabled flags set by the user can outlive the
            // delete-and-recreate cycles of unit edits.
            AddressesStorer = new StoredHvacAddresses();
            // WMP protocol for internal
            mInternal = new InternalWMP(false, initializeForm, true);
            // Grid refresh, single-cell update and auto-enumeration requests from the internal
            // side are passed on through this project's own events.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            // SM protocol for external
            mExternal = new ExternalSM(initializeForm);
            ConstructWMPDicationaryValues();
            OemCodes.Add(0);
        }

        private void ConstructWMPDicationaryValues()
        {
            // Each array is a value list indexed from 0, so OFF is 0 and ON is 1.
            WMPDictionary.ProjectOnOff = new[] { "OFF", "ON" };
            // Positions 0 to 4 are AUTO, HEAT, DRY, FAN and COOL, the same order labelled in mode
            // remapping 1 of InitializeConversions.
            WMPDictionary.ProjectMode = new[] { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
            WMPDictionary.ProjectFansp = new[] { "AUTO", "1", "2", "3" };
            WMPDictionary.ProjectVaneUD = new[] { "AUTO", "SWING" };
        }

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override string DiagramSlug => "connection-diagram-ha";

        public override string LinkSlug => "link-app-ha";

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        #region file management

        /// <summary>
        /// Each side parses only its own protocol node; the writers below work the same way.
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
        /// Rebuilds every enabled list from scratch on each call, so objects disabled since the
        /// last run drop out. Any exception in either pass is logged and gives the resource error
        /// message with false; the lists may then be only partly filled.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                // All five enabled lists are replaced first. MountDevicesArray below appends to
                // WmpEnabledDevices, so it needs the empty list set here.
                mInternal.EnabledWmpObjects = new List<WmpObject>();
                mInternal.WmpEnabledDevices = new List<WmpDevice>();
                mExternal.EnabledUnitList = new List<SMUnit>();
                mExternal.EnabledOUUnits = new List<SM_OUUnit>();

                mExternal.EnabledSMObjects = new List<SMObject>();

                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    if (mInternal.WmpObjects[i].IsEnabled == true)
                    {
                        // The copy gets a temporary ExternalID equal to its position among enabled
                        // objects, so EnabledWmpObjects[k] and EnabledSMObjects[k] hold the same
                        // pair. Example: with objects 0 and 2 enabled, object 2 gets ExternalID 1.
                        // The second loop reads this value as an index before overwriting it.
                        var internalObj = new WmpObject(mInternal.WmpObjects[i]);
                        internalObj.ExternalID = (short)mInternal.EnabledWmpObjects.Count;
                        mInternal.EnabledWmpObjects.Add(internalObj);

                        // Takes the SM object at the same position i, relying on the two full
                        // lists being aligned by index.
                        mExternal.EnabledSMObjects.Add(new SMObject(mExternal.SmObjects[i]));
                    }
                }

                // Failures inside CreateConversionsTable are logged there and do not stop this
                // method.
                CreateConversionsTable();

                // Units are mounted before devices because MountDevicesArray walks
                // mExternal.EnabledUnitList.
                mExternal.MountUnitsArray();
                MountDevicesArray();

                for (int i = 0; i < mInternal.EnabledWmpObjects.Count; i++)
                {
                    // Works on a copy and writes it back at position i once both IDs are set.
                    WmpObject thisWmpObject = new WmpObject(mInternal.EnabledWmpObjects[i]);

                    // ExternalID still holds the temporary index from the first loop here, which
                    // equals i.
                    SMObject smObject = new SMObject(mExternal.EnabledSMObjects[thisWmpObject.ExternalID]);

                    // At most one relative index is set: the indoor one when the SM object has a
                    // unit, otherwise the outdoor one when it has an outdoor unit. An object with
                    // neither keeps both at -1.
                    int iuRelativeIndex = -1;
                    int ouRelativeIndex = -1;
                    //search relative index independantly if it's a unit or an outdoor
                    if (smObject.UnitID != -1)
                        iuRelativeIndex = JalvirixSM.GetRelativeIUIndexNotChiller(smObject, mExternal.EnabledUnitList);//if there are more than one unit linked to that ou, look for the first unit of the list
                    else if (smObject.OUid != -1)
                        ouRelativeIndex = JalvirixSM.GetRelativeOUIndex(smObject, mExternal.EnabledOUUnits);

                    //construct externalID for that object
                    thisWmpObject.ExternalID = JalvirixSM.ConstructSMExternalID(smObject, iuRelativeIndex, ouRelativeIndex, thisWmpObject.Command == WmpCommand.GET_SET);
                    //construct deviceIndex for that object. WMP only has a protocol for IU, so:
                    thisWmpObject.DeviceIndex = JalvirixWmp.GetDeviceIndex(mInternal.WmpEnabledDevices, 0, iuRelativeIndex != -1 ? iuRelativeIndex : ouRelativeIndex);

                    // The copy is stored before the SM side is updated, and ConstructWMPExternalID
                    // receives this copy with its new ExternalID and DeviceIndex.
                    mInternal.EnabledWmpObjects[i] = thisWmpObject;

                    // The SM object takes its ExternalID from the updated WMP object and position
                    // i, so each enabled pair refers to the other.
                    mExternal.EnabledSMObjects[i].ExternalID = JalvirixWmp.ConstructWMPExternalID(thisWmpObject, i, true);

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
        /// Adds one WMP device per enabled, non-chiller unit, numbered from 0 in list order.
        /// Example: enabled units IU, CHILLER, AHU give devices 0 and 1, with the AHU taking 1.
        /// </summary>
        private void MountDevicesArray()
        {
            int count = 0;
            foreach (var _unit in mExternal.EnabledUnitList)
            {
                if (_unit.Enabled && _unit.Type != SmUnitType.CHILLER)// forget about chiller
                {
                    mInternal.WmpEnabledDevices.Add(new WmpDevice
                    {
                        DeviceIndex = count
                    });
                    count++;
                }
            }
        }

        /// <summary>
        /// Both sides append to the one ActiveConversions list, internal first, and ActiveMappings
        /// is set from mRemappings, which InitializeConversions fills. An exception is logged and
        /// swallowed, leaving whatever was added so far.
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

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        #endregion

        #region Protocol / XML

        /// <summary>
        /// The &amp;&amp; stops at the first failure, so the external check runs only when the
        /// internal one passes, and messageError holds the text of the last check that ran.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) &&
                mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// XBL parameters are ignored here, and the result is always true.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            // Nothing to do
            return true;
        }

        /// <summary>
        /// Maps the license code to a unit limit and gives both sides an object limit of 100 per
        /// unit. Example: "1" gives 16 units and 1600 objects. "-1" and "2" give 64 units. "4" and
        /// any other number give 4. Text that is not a number gives 64 units and 6400 objects.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out int license) == true)
            {
                switch (license)
                {
                    case -1:
                        mExternal.MaxUnits = 64;
                        break;
                    case 1: //OTHER_LICENSE_16
                        mExternal.MaxUnits = 16;
                        break;
                    case 2: //OTHER_LICENSE_64
                        mExternal.MaxUnits = 64;
                        break;
                    case 4: //OTHER_LICENSE_4
                        mExternal.MaxUnits = 4;
                        break;
                    default: //LITE, not available in this project
                        mExternal.MaxUnits = 4;
                        break;
                }
            }
            else
            {
                mExternal.MaxUnits = 64;
            }
            mInternal.MaxObjects = 100 * mExternal.MaxUnits;
            mExternal.MaxObjects = 100 * mExternal.MaxUnits;
        }

        /// <summary>
        /// Code 2 is the one UpdateProjectLicense maps to 64 units.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 2;
        }

        #endregion

        #region Signal Management

        /// <summary>
        /// Counts pairs whose WMP object is enabled and whose SM object belongs to an enabled
        /// device. CheckLicense uses the same test to choose the objects it passes to the license
        /// checks.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled == true && mExternal.IsEnabledDevice(mExternal.SmObjects[i]))
                {
                    activeSignals++;
                }
            }
            return activeSignals;
        }

        /// <summary>
        /// This is the internal limit, which UpdateProjectLicense sets together with the external
        /// one.
        /// </summary>
        public override int GetMaxSignals() => mInternal.MaxObjects;

        /// <summary>
        /// Gives the license text for 1, 2 and 4. Any other number gives the 4-unit text, and text
        /// that is not a number gives "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out int license) == true)
            {
                switch (license)
                {
                    case 1:
                        return "16 Indoor Units";
                    case 2:
                        return "64 Indoor Units";
                    case 4:
                        return "4 Indoor Units";
                    default:
                        return "4 Indoor Units";
                }
            }

            return "-";
        }

        #endregion

        #region IHM - Window Handlers

        /// <summary>
        /// The original sender is replaced by an empty string before forwarding.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The internal side must raise this event with a CellModificationModel as sender; any
            // other sender type makes this cast throw InvalidCastException.
            CellModificationModel cellChange = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellChange, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        #endregion

        #region DataGridView

        /// <summary>
        /// Locks the read-only columns of a row in place and returns it. External columns are
        /// addressed by adding mInternal.ColumnsCount because each row holds all internal cells
        /// followed by all external cells.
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

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per object pair in list order, so row position equals the object index
        /// used by the other grid methods. Any exception is logged, sets rows to null and returns
        /// false with the message, and the rows built so far are dropped.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            var gridRows = new List<DataGridViewRow>();

            try
            {


                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    // creates row with cells and adds values
                    var dataRow = new DataGridViewRow();

                    // fill internal protocol specific columns

                    mInternal.PopulateRow(ref dataRow, i);

                    // fill external protocol specific columns
                    mExternal.PopulateRow(ref dataRow, i);

                    // When enabled, the two conversion cells are appended after the external
                    // cells.
                    if (ConversionsEnabled())
                        PopulateExtraParameters(ref dataRow, i);

                    //row color
                    Color ForeColor = GetRowForeColor(i);

                    // Back color priority is general, then virtual, then a second cell whose value
                    // converts to true. A row matching none keeps the default cell style, and
                    // every cell takes the fore color from the SM device's enabled state.
                    foreach (DataGridViewCell cell in dataRow.Cells)
                    {
                        if (mInternal.WmpObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.WmpObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataRow.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cell.Style.ForeColor = ForeColor;
                    }

                    // The row is added before visibility and read-only flags are set; it is the
                    // same object, so it still receives those changes.
                    gridRows.Add(dataRow);

                    ApplyRowVisualization(dataRow, i);

                    // Called with indexChanged -1 to lock the same cells in every row.
                    CheckThisRowSpecific(dataRow, -1);

                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }


            rows = gridRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Appends a text cell with the conversion summary and a button cell whose click opens the
        /// conversion dialog for the pair. Virtual objects get a read-only button.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            //default empty cell
            var textcell = new DataGridViewTextBoxCell
            {
                Value = ""
            };

            //button to launch conversion window
            var buttonConversion = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = ((o, e) =>
                {
                    //1. calculte cell
                    Control control = (Control)o;

                    // The clicked control sits two parents below the grid, and the first selected
                    // cell is taken as the clicked one. Cell 0 holds the 1-based object number, so
                    // subtracting 1 gives the list index. This overwrites the captured i, so the
                    // handler does not use the index the row was built with.
                    DataGridViewCell cellPressed = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                    i = Convert.ToInt32(cellPressed.OwningRow.Cells[0].Value) - 1;
                    //error cell (last cell in the row, next to buttonConversion)
                    DataGridViewCell errorCell = ((DataGridView)control.Parent.Parent).Rows[cellPressed.RowIndex].Cells[cellPressed.ColumnIndex - 1];

                    //2. open window

                    var _internalObject = new ConversionObject(mInternal.WmpObjects[i]);
                    // The dialog works on ConversionObject copies; the lists change only when the
                    // user saves.
                    var _externalObject = new ConversionObject(mExternal.SmObjects[i]);
                    using (var f = new frmSelectConversion(mFilters, mOperations, _internalObject, _externalObject, Internal_Protocol.MBS, External_Protocol.SM))
                    {
                        f.StartPosition = FormStartPosition.CenterParent;
                        f.ShowDialog();

                        // On save, both objects get the chosen filter and operation IDs, the
                        // summary and button text are set from the dialog's lists, and
                        // UpdateNeedSave is raised.
                        if (f.SaveResults)
                        {
                            mInternal.WmpObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.WmpObjects[i], f.InternalObject);

                            mExternal.SmObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.SmObjects[i], f.ExternalObject);
                            //3. change cell value
                            if ((f.InternalObject.FilterIDs.Count != 0) || (f.InternalObject.OperationIDs.Count != 0) || (f.ExternalObject.FilterIDs.Count != 0) || (f.ExternalObject.OperationIDs.Count != 0))
                            {
                                // The cell to the button's left gets the summary text. With no
                                // filters and no operations on either side, it is cleared and the
                                // button shows "-".
                                errorCell.Value = JalvirixConversion.CreateStringFromConversions(f.InternalObject.FilterIDs,
                                                                                        f.InternalObject.OperationIDs,
                                                                                        f.ExternalObject.FilterIDs,
                                                                                        f.ExternalObject.OperationIDs,
                                                                                        -1);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                errorCell.Value = "";
                                e.Text = "-";
                            }

                            UpdateNeedSave("", e);
                        }
                    }

                    // Marks the click as handled whether or not the dialog was saved.
                    e.Handled = true;

                })
            };

            // initialize the cells depending on the values
            if ((mInternal.WmpObjects[i].FilterIDs.Count != 0) || (mInternal.WmpObjects[i].OperationIDs.Count != 0) ||
            (mExternal.SmObjects[i].FilterIDs.Count != 0) || (mExternal.SmObjects[i].OperationIDs.Count != 0))
            {
                textcell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.WmpObjects[i].FilterIDs,
                                                                                mInternal.WmpObjects[i].OperationIDs,
                                                                                mExternal.SmObjects[i].FilterIDs,
                                                                                mExternal.SmObjects[i].OperationIDs,
                                                                                -1);
                buttonConversion.Value = Properties.Resources.text_enabled;
            }
            else
            {
                buttonConversion.Value = "-";
            }

            row.Cells.Add(textcell);
            row.Cells.Add(buttonConversion);
            if (mInternal.WmpObjects[i].IsVirtual)
            {
                buttonConversion.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes an edited row back to both sides. idx is the 1-based number in cell 0 minus 1.
        /// The first GetInternalCols().Count cells go to mInternal, and the next
        /// GetExternalCols().Count cells go to mExternal, each as a new row starting at column 0.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            var internalRow = new DataGridViewRow();
            int idx = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned and given the source cell's value, so the row passed to
                // SaveThisRow carries the edited value without touching the grid row.
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(cell);
            }
            mInternal.SaveThisRow(internalRow, idx);
            internalRow = new DataGridViewRow();

            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(cell);
            }
            mExternal.SaveThisRow(internalRow, idx);
            // Runs after both saves, so the stored entry uses the saved AcNum and enabled flag.
            StoreUserAddress(idx);
        }

        /// <summary>
        /// Records the AcNum text and enabled flag under a key of signal spec, unit, outdoor unit
        /// and port -1. CreateSMWMPObject queries the store with the same key parts when it
        /// recreates a signal.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            var objectKey = new HvacCharacter
            {
                Signal = mExternal.SmObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.SmObjects[idxConfig].UnitID,
                OuIndex = mExternal.SmObjects[idxConfig].OUid,
                PortIndex = -1
            };
            AddressesStorer.AddItem(objectKey, mInternal.WmpObjects[idxConfig].AcNum.ToString(),
                mInternal.WmpObjects[idxConfig].IsEnabled, false);
        }

        /// <summary>
        /// Removes the pair at one list position from both sides and renumbers both sides'
        /// ConfigIDs. Callers pass an object's ConfigID as the position and delete in descending
        /// ConfigID order, so each removal leaves the lower positions still to be deleted in place.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.WmpObjects.RemoveAt(index);
            mExternal.SmObjects.RemoveAt(index);

            //fix IdxConfig of all objects after the deletion
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        public override bool IsRemovableRow(int index)
        {
            // Fixed objects cannot be removed, and every unit and outdoor object created by this
            // class is created as fixed.
            return mInternal.WmpObjects[index].IsFixed ? false : true;
        }

        public override bool IsVirtualRow(int index)
        {
            return mInternal.WmpObjects[index].IsVirtual;
        }

        public override bool IsGeneralRow(int index)
        {
            return mInternal.WmpObjects[index].IsGeneral;
        }

        /// <summary>
        /// Rows of objects whose SM device is disabled use the disabled fore color.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            return mExternal.IsEnabledDevice(mExternal.SmObjects[objectIndex]) ? Color.Black : JalvirixColors.FORE_CELL_DISABLED;
        }

        #endregion

        #region Check Project

        /// <summary>
        /// Checks run in a fixed order, and the first failure decides the error kind: no enabled
        /// object, WMP parameters, SM parameters, license, then per-object checks. After
        /// CheckObjects, errorMessage holds its returned string, and success depends only on
        /// firstError being -1.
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
            if (!mInternal.CheckWMPParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.WMP.Internal.Resources.error_params;
                return false;
            }
            if (!mExternal.CheckSMParams(out errorMessage))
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
        /// Passes only enabled WMP objects, in list order, to the internal object check; the SM
        /// objects are not checked here.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            var listEnabledObjects = mInternal.WmpObjects
            .Where(x => x.IsEnabled == true)
            .ToList();

            string errResult = mInternal.CheckProjectObjects(listEnabledObjects, ref firstError);

            if (errResult != "0")
                return errResult;

            return "0";
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Fills the enabled lists with pairs whose WMP object and SM device are both enabled, runs
        /// the internal and then the external license check, and clears the lists on success. A
        /// failed check returns at once and leaves the lists filled; PreXBLActions rebuilds them
        /// anyway.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledWmpObjects = new List<WmpObject>();
            mExternal.EnabledSMObjects = new List<SMObject>();

            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled == true && mExternal.IsEnabledDevice(mExternal.SmObjects[i]))
                {
                    // ExternalID is the position in the enabled list, as in the first pass of
                    // PreXBLActions.
                    mInternal.EnabledWmpObjects.Add(new WmpObject(mInternal.WmpObjects[i]) { ExternalID = (short)mInternal.EnabledWmpObjects.Count });
                    mExternal.EnabledSMObjects.Add(mExternal.SmObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            mInternal.EnabledWmpObjects.Clear();
            mExternal.EnabledSMObjects.Clear();

            errorMessage = "";
            return true;
        }

        #endregion

        #region Signals_Tab_Utils

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            return stuControl;
        }

        /// <summary>
        /// Swaps the object numbers of two rows when one moves past the other; cell 0 and the first
        /// external cell, at index mInternal.ColumnsCount, both hold that number. Example: moving
        /// row 5 above row 4 leaves it showing 4 and the other row showing 5.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int idMove = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;//id shown in grid
            prevRow.Cells[0].Value = idMove.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = idMove.ToString();
        }

        #endregion

        #region InfoForms

        /// <summary>
        /// Subscribes UpdateInfoInternal on each call and turns update mode off before returning
        /// the form.
        /// </summary>
        public override Form LoadInternalForm()
        {
            var internalForm = (frmInternalWMP)GetInternalForm();
            internalForm.UpdateInfo += UpdateInfoInternal;
            internalForm.SetUpdateModeEnabled(false);
            return internalForm;
        }

        /// <summary>
        /// Wires the four unit events that create and delete signals, and turns off global
        /// parameters, dual setpoint and consumption. The form is then set up as an embedded child
        /// that fills its container rather than a top-level window.
        /// </summary>
        public override Form LoadExternalForm()
        {
            var externalForm = (QuameTix.Protocols.SM.frmExternalSM)GetExternalForm();
            externalForm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            externalForm.AddRemoveUnit += AddRemoveUnit;
            externalForm.ModifyUnit += ModifyUnit;
            externalForm.InitializeUnits += InitializeUnits;
            externalForm.SetLabelInformationWMP(true);
            externalForm.EnableGlobalParams(false);
            externalForm.EnableDualSetpoint(false);
            externalForm.SetInternalProtocol(_internalProtocol);
            externalForm.SetConsumptionEnabled(false);
            externalForm.TopLevel = false;
            externalForm.AutoScroll = true;
            externalForm.Dock = DockStyle.Fill;
            return externalForm;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            var internalForm = (frmInternalWMP)_form;
            mInternal.LoadFormOptions(internalForm);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            var externalForm = (QuameTix.Protocols.SM.frmExternalSM)_form;
            mExternal.LoadFormOptions(externalForm, _mComm);
        }

        #endregion

        #region Communication - SelroTor

        /// <summary>
        /// Stores the communication object for later LoadExternalConfigOptions calls. The form
        /// receives whatever MaxUnits holds at this moment.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var externalForm = (QuameTix.Protocols.SM.frmExternalSM)frmExternal;
            _mComm = commObject;
            externalForm.InitializeComms(_mComm);
            externalForm.InitializeLicense(mExternal.MaxUnits);
        }

        /// <summary>
        /// Strips at most two trailing terminators, then routes by the first character: "0" goes to
        /// the internal parser and anything else to the external one. Example: a line ending in CR
        /// then LF loses the LF on the first test and the CR on the second. Only the internal
        /// parser receives stringValue.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value,
            int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.EndsWith(ProtocolCharacters.LF) || line.EndsWith(ProtocolCharacters.CR))
                    line = line.Substring(0, line.Length - 1);
                if (line.EndsWith(ProtocolCharacters.LF) || line.EndsWith(ProtocolCharacters.CR))
                    line = line.Substring(0, line.Length - 1);

                if (line.StartsWith("0")) //internal protocol
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else //external protocol
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                // Any parse exception is logged with the line, and id and value are both set to
                // -1.
                SessionLog.WriteError("ParseChangeOfValue " + line + @": ", ex);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 1 selects the internal side, and every other column index goes to the external
        /// side. Exceptions are logged and give an empty line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string sUpdate = "";
            try
            {
                //there are just 2 sides, that's why we compare with Internal
                if (columnIndex == 1)//WMP (internal)
                    sUpdate = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                else//External to JalvirixBox
                    sUpdate = mExternal.CreateExternalUpdateValueLine(value, cfgId);

                return sUpdate;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, (int)LogError.MsgType.CONS_PROTOCOL);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                //there are just 2 sides, that's why we compare with Internal
                string createdLine;
                if (columnIndex == 1)//WMP (internal)
                {
                    createdLine = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else //External to JalvirixBox
                {
                    createdLine = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return createdLine;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, (int)LogError.MsgType.CONS_PROTOCOL);
                return "";
            }
        }

        /// <summary>
        /// Returns the internal ask line first and the external one second. If either throws, both
        /// entries are empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }

            catch (Exception ex)
            {
                var exceptionLines = new[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, (int)LogError.MsgType.CONS_PROTOCOL);
                return exceptionLines;
            }
        }

        public override bool CheckWriteEnabledInternal(int index) => mInternal.GetWriteEnabled(index);

        public override bool CheckWriteEnabledExternal(int index) => mExternal.GetWriteEnabled(index);

        #endregion

        #region Events

        /// <summary>
        /// The internal side reports whether a setting changed and whether the grid must be
        /// redrawn, and this method raises the matching events.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool tabChanged = false;
            bool showProtocol2 = false;
            mInternal.UpdateInfoInternal(sender, e, ref tabChanged, ref showProtocol2);
            if (tabChanged)
                UpdateNeedSave(sender, e);
            if (showProtocol2)
            {
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Handles a unit added to or removed from the list. Args carries the unit index, addToList
        /// and refreshGridView in that order. The old outdoor unit and enabled flag are read before
        /// the stored unit is replaced because they decide what is deleted or created.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            var myArgs = (MyEventArgs)e;
            var _unit = new SMUnit((SMUnit)sender);
            var unitIndex = (int)myArgs.Args[0];
            var addToList = (bool)myArgs.Args[1];
            var refreshGridView = (bool)myArgs.Args[2];
            int oldOUIndex = mExternal.UnitList.ElementAt(unitIndex).OutdoorUnit;
            int newOUIndex = _unit.OutdoorUnit;
            bool enabled1 = mExternal.UnitList.ElementAt(unitIndex).Enabled;
            bool enabled2 = _unit.Enabled;

            // An unchanged unit changes no signals. The grid is refreshed only when addToList and
            // refreshGridView are both true.
            if (JalvirixSM.SMUnitsEqual(_unit, mExternal.UnitList.ElementAt(unitIndex)))
            {
                if (addToList && refreshGridView)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;// unit not modified, don't reorder or recreate signals
            }

            //replace unit in unit list
            mExternal.UnitList[unitIndex] = _unit;

            //search all indoors connected to the outdoor unit, don't include the current unit
            foreach (var unit in mExternal.UnitList)
            {
                if (unit.Enabled == true)
                {
                    // Every object whose OUid matches an enabled unit's outdoor unit gets GetAcNum
                    // for that outdoor unit. This runs after the replacement, so the edited unit
                    // is counted, and Find must locate a WMP object for each such ConfigID.
                    foreach (var configSM in (from SMObject x in mExternal.SmObjects where x.OUid == unit.OutdoorUnit select x).Select(o => o.ConfigID).ToList())
                    {
                        mInternal.WmpObjects.Find(x => x.ConfigID == configSM).AcNum = GetAcNum(unit.OutdoorUnit);
                    }
                }
            }

            // A unit that is now disabled loses its signals, and its old outdoor signal goes too
            // unless another enabled unit still uses it. A unit that was and stays enabled keeps
            // its signals, and only the AcNum pass above applies.
            if (!mExternal.UnitList[unitIndex].Enabled)//delete old
            {

                DeleteUnitSignals(mExternal.UnitList[unitIndex]);

                //delete ou or create new ou signals??
                UpdateOUSignals(oldOUIndex, newOUIndex, unitIndex);
            }
            else if (enabled2 && !enabled1)
            {
                //delete ou or create new ou signals??
                UpdateOUSignals(oldOUIndex, newOUIndex, unitIndex);

                // Outdoor signals are handled first, so CalculteIdToInsert counts them when
                // choosing where the unit's block goes.
                CreateUnitSignals(mExternal.UnitList[unitIndex]);
            }


            if (addToList)
            {
                UpdateSignalsGridView("", e);
            }
            // UpdateNeedSave is raised for every changed unit, even when the grid is not
            // refreshed.
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Handles an edit to an existing unit; Args carries the unit index and refreshGridView. An
        /// enabled unit has all its signals deleted and recreated, with outdoor signals updated in
        /// between, so a type or outdoor-unit change yields the matching signal set.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            var myArgs = (MyEventArgs)e;
            var _unit = new SMUnit((SMUnit)sender);
            var unitIndex = (int)myArgs.Args[0];
            var refreshGridView = (bool)myArgs.Args[1];
            int oldOUIndex = mExternal.UnitList.ElementAt(unitIndex).OutdoorUnit;
            int newOUIndex = _unit.OutdoorUnit;

                if (JalvirixSM.SMUnitsEqual(_unit, mExternal.UnitList.ElementAt(unitIndex)))
                return;// unit not modified, don't reorder or recreate signals

            //replace unit in unit list
            mExternal.UnitList[unitIndex] = _unit;

            //search all indoors connected to the outdoor unit, including the current unit
            foreach (var unit in mExternal.UnitList)
            {
                if (unit.Enabled == true)
                {
                    foreach (var configSM in (from SMObject x in mExternal.SmObjects where x.OUid == unit.OutdoorUnit select x).Select(o => o.ConfigID).ToList())
                    {
                        mInternal.WmpObjects.Find(x => x.ConfigID == configSM).AcNum = GetAcNum(unit.OutdoorUnit);
                    }
                }
            }

            // A disabled unit gets only the AcNum pass. The method returns before any signal
            // change and without raising UpdateNeedSave.
            if (!_unit.Enabled)
                return;

            DeleteUnitSignals(mExternal.UnitList[unitIndex]);

            //delete ou or create new ou signals??
            UpdateOUSignals(oldOUIndex, newOUIndex, unitIndex);

            CreateUnitSignals(mExternal.UnitList[unitIndex]);

            if (refreshGridView)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Replaces the unit list with a copy of the sender list and rebuilds all unit and outdoor
        /// signals. Objects tied to a unit or an outdoor unit are deleted highest ConfigID first;
        /// objects with neither are kept. Outdoor signals for enabled units are created next, then
        /// unit signals.
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {
            var myArgs = (List<SMUnit>)sender;
            mExternal.UnitList = myArgs.ToList();

            //orderbydescending to delete the last ones
            foreach (SMObject _object in mExternal.SmObjects.Where(x => x.UnitID != -1 || x.OUid != -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(_object.ConfigID);
            }
            // Outdoor signals go first so each unit's insertion point from CalculteIdToInsert
            // lands after them.
            InitializeOUSignals();

            foreach (SMUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                    CreateUnitSignals(unit);
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Stores the edited unit without touching signals or AcNum values, and marks the project
        /// as needing a save if the unit changed.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            var myArgs = (MyEventArgs)e;
            var _unit = new SMUnit((SMUnit)sender);
            var unitIndex = (int)myArgs.Args[0];

            if (JalvirixSM.SMUnitsEqual(_unit, mExternal.UnitList.ElementAt(unitIndex)))
                return;// unit not modified, don't reorder or recreate signals

            //replace unit in unit list
            mExternal.UnitList[unitIndex] = _unit;

            UpdateNeedSave("", e);
        }

        #endregion

        #region SignalTab - Specific Row Handle

        /// <summary>
        /// Deletes one unit's objects by UnitID, highest ConfigID first. Outdoor signals are left
        /// to UpdateOUSignals.
        /// </summary>
        private void DeleteUnitSignals(SMUnit unit)
        {
            foreach (SMObject _object in mExternal.SmObjects.Where(x => x.UnitID == unit.Index).ToList()
                .OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(_object.ConfigID);
            }
        }

        /// <summary>
        /// Inserts a unit's signal block into both lists. The starting ConfigID comes from
        /// CalculteIdToInsert, and IncrementIdxConfig is called on both sides with the same
        /// arguments so their ConfigIDs stay equal. The block is then created from that ConfigID.
        /// </summary>
        public void CreateUnitSignals(SMUnit unit)
        {
            var idToInsert = CalculteIdToInsert(unit.Index);
            // Must equal the number of objects CreateSignalsWithParams creates on each side for
            // this unit type, or ConfigIDs would overlap or leave gaps.
            var signalsToAdd = GetSignalsToAdd(unit);
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            CreateSignalsWithParams(unit, idToInsert);
            // Sorting both lists by ConfigID puts the new objects at their insertion point so
            // positions line up again.
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates a unit's internal objects, then its external objects, with the same ConfigIDs in
        /// the same order, so each ConfigID names one signal on both sides. With configID -1,
        /// numbering starts at each list's current count. Chillers get no signals.
        /// </summary>
        private void CreateSignalsWithParams(SMUnit unit, int configID = -1)
        {
            if (unit.Type != SmUnitType.CHILLER)
            {
                // Each call except the last uses the current offset and then advances it; the
                // error code reuses the offset without advancing. Example: an IU inserted at 10
                // gets on/off 10, mode 11, fan speed 12, vane 13, setpoint 14, ambient 15 and
                // error code 16.
                int configIDOffset = (configID == -1) ? mInternal.WmpObjects.Count : configID;
                // ERV units get neither on/off nor mode; ERV_PLUS units get both.
                if (unit.Type != SmUnitType.ERV)
                {
                    CreateSMWMPObject(unit.Index,-1, SIG_WMP_SM_IU_ONOFF, (int)SM_SIGNAL_MODEL_IU.SM_ONOFF,
                        configIDOffset++, (int)WmpCommand.GET_SET, unit.Index + 1, true, false, false);

                    // The mode signal's spec constant and last argument depend on the unit type:
                    // IU and AHU share one variant, HE has its own, and EHS shares one with
                    // ERV_PLUS.
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        CreateSMWMPObject(unit.Index,-1, SIG_WMP_SM_IU_MODE_IU_AHU, (int)SM_SIGNAL_MODEL_IU.SM_MODE, configIDOffset++,
                        (int)WmpCommand.GET_SET, unit.Index + 1, true, false, false, (int)SIMR_MODE.WMPIU_MODE);
                    }
                    else if (unit.Type == SmUnitType.HE)
                    {
                        CreateSMWMPObject(unit.Index,-1, SIG_WMP_SM_IU_MODE_HE, (int)SM_SIGNAL_MODEL_IU.SM_MODE, configIDOffset++,
                        (int)WmpCommand.GET_SET, unit.Index + 1, true, false, false, (int)SIMR_MODE.WMPHE_MODE);
                    }
                    else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        CreateSMWMPObject(unit.Index,-1, SIG_WMP_SM_IU_MODE_EHS_ERV, (int)SM_SIGNAL_MODEL_IU.SM_MODE,
                            configIDOffset++, (int)WmpCommand.GET_SET, unit.Index + 1, true, false, false, (int)SIMR_MODE.WMPEHS_ERV_MODE);
                    }
                }
                if (unit.Type == SmUnitType.IU)
                {
                    CreateSMWMPObject(unit.Index, -1, SIG_WMP_SM_IU_FANSPEED, (int)SM_SIGNAL_MODEL_IU.SM_FANSP,
                        configIDOffset++, (int)WmpCommand.GET_SET, unit.Index + 1, true, false, false, 5);

                    CreateSMWMPObject(unit.Index, -1, SIG_WMP_SM_IU_VANEPOS, (int)SM_SIGNAL_MODEL_IU.SM_VANEUD,
                        configIDOffset++, (int)WmpCommand.GET_SET, unit.Index + 1, true, false, false, 6);
                }

                // Setpoint and ambient temperature exist for IU and AHU, and for EHS only when its
                // temperature sensor is enabled. The same test appears on the external side and in
                // GetSignalsToAdd.
                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
                {
                    CreateSMWMPObject(unit.Index,-1, SIG_WMP_SM_IU_SETPOINT, (int)SM_SIGNAL_MODEL_IU.SM_SETPOINT,
                    configIDOffset++, (int)WmpCommand.GET_SET, unit.Index + 1, true, false, false, 0);

                    CreateSMWMPObject(unit.Index,-1, SIG_WMP_SM_IU_AMBTEMP, (int)SM_SIGNAL_MODEL_IU.SM_ROOM_TEMP,
                        configIDOffset++, (int)WmpCommand.GET, unit.Index + 1, true, false, false, 0);
                }

                CreateSMWMPObject(unit.Index,-1, SIG_WMP_SM_IU_UNIT_ERRORCODE, (int)SM_SIGNAL_MODEL_IU.SM_ERRORCODE,
                configIDOffset, (int)WmpCommand.GET, unit.Index + 1, true, false, false);

                // The offset restarts from the same ConfigID for the external side.
                if (configID == -1)
                    configIDOffset = mExternal.SmObjects.Count;
                else
                    configIDOffset = configID;

                // In each call below, the second of the two small numbers is the SIG_WMP_SM_*
                // value of the internal object created with the same ConfigID, for example 4 for
                // fan speed and 8 for the error code.
                if (unit.Type != SmUnitType.ERV)
                {
                    mExternal.CreateSMObject(configIDOffset, configIDOffset++, unit.Index, false, true,
                        true, 0, 0, -1, -1);
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        mExternal.CreateSMObject(configIDOffset, configIDOffset++, unit.Index, false, true, true,
                            1, 1, -1, (int)SIMR_MODE.WMPIU_MODE, true);
                    }
                    else if (unit.Type == SmUnitType.HE)
                    {
                        mExternal.CreateSMObject(configIDOffset, configIDOffset++, unit.Index, false, true, true,
                            1, 2, -1, (int)SIMR_MODE.WMPHE_MODE, true);
                    }
                    else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        mExternal.CreateSMObject(configIDOffset, configIDOffset++, unit.Index, false, true, true,
                            1, 3, -1, (int)SIMR_MODE.WMPEHS_ERV_MODE, true);
                    }
                }
                if (unit.Type == SmUnitType.IU)
                {
                    mExternal.CreateSMObject(configIDOffset, configIDOffset++, unit.Index, false, true,
                        true, 3, 4, -1, 5, true);

                    mExternal.CreateSMObject(configIDOffset, configIDOffset++, unit.Index, false, true,
                        true, 4, 5, -1, 6, true);
                }
                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
                {
                    mExternal.CreateSMObject(configIDOffset, configIDOffset++, unit.Index, false, true,
                        true, 2, 6, -1, 0, true);
                    mExternal.CreateSMObject(configIDOffset, configIDOffset++, unit.Index, false, true,
                        true, 5, 7, -1, 0, true);
                }
                mExternal.CreateSMObject(configIDOffset, configIDOffset, unit.Index, false, true, true,
                    9, 8, -1, -1);
            }
        }

        /// <summary>
        /// Gives the AcNum shared by the signals of an outdoor unit: the Index plus 1 of the first
        /// enabled unit on it, in list order. Example: enabled units with Index 3 and 5 on outdoor
        /// unit 1 give 4.
        /// </summary>
        int GetAcNum(int outdoorUnit)
        {
            return mExternal.UnitList.Where(x => x.Enabled).ToList().Find(x => x.OutdoorUnit == outdoorUnit).Index + 1;
        }

        /// <summary>
        /// Creates one internal object whose ConfigID and position argument are both
        /// idxConfigOffset. Its active flag comes from the address store, and its name and allowed
        /// values come from the string tables below.
        /// </summary>
        private void CreateSMWMPObject(int unitIdx, int ouIndex, int idxSignalSpec, int idxSignal, int idxConfigOffset, int command, int acnum, bool isFixed,
            bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            var activeStored = AddressesStorer.GetActiveFromUnit(true, idxSignalSpec, unitIdx,ouIndex, -1);

            mInternal.CreateWMPObject(idxConfigOffset, idxConfigOffset, GetSignalName(unitIdx, ouIndex, idxSignalSpec), activeStored, acnum, idxSignal, idxSignalSpec, GetAllowedValues(unitIdx,ouIndex, idxSignalSpec),
                command, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }

        /// <summary>
        /// Counts the objects CreateSignalsWithParams creates per side: IU 7, AHU 5, HE 3, EHS 5
        /// with its temperature sensor enabled or 3 without, ERV_PLUS 3, ERV 1 and chiller 0.
        /// </summary>
        int GetSignalsToAdd(SMUnit unit)
        {
            int count = 0;
            if (unit.Type != SmUnitType.CHILLER)
            {
                if (unit.Type != SmUnitType.ERV)
                {
                    count++;
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        count++;
                    }
                    else if (unit.Type == SmUnitType.HE)
                    {
                        count++;
                    }
                    else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        count++;
                    }
                }
                if (unit.Type == SmUnitType.IU)
                {
                    count++;
                    count++;
                }

                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
                {
                    count++;
                    count++;
                }
                count++;
            }
            return count;
        }

        /// <summary>
        /// Returns the ConfigID after the last object whose UnitID is below the selected unit, or 0
        /// when there is none. Objects with UnitID -1, such as outdoor signals, pass this test for
        /// any unit index from 0 up, so unit blocks go after them. Example: outdoor signals at 0
        /// and 1 and unit 0 at 2 to 8 give 9 for unit 3.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit)
        {

            var smObject = mExternal.SmObjects.Where(x => x.UnitID < selectedUnit).ToList();
            if (smObject.Count == 0)
            {
                return 0;
            }
            var maxsmObject = new SMObject(smObject.OrderByDescending(x => x.ConfigID).First());
            return (maxsmObject.ConfigID + 1);
        }

        //delete or create ou signals with the first ou, if it exists
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {
            // if there's another unit already associated to that ou index, don't delete that first ou signals
            bool createNew = true;
            // The edited unit is read by list position currentUnit, while the other units are
            // compared by Index, so each unit's Index must equal its list position. A disabled
            // unit creates nothing. Another enabled unit on the old outdoor unit keeps that
            // signal, and one already on the new outdoor unit means its signal exists.
            bool deleteOld = true;

            if (!mExternal.UnitList[currentUnit].Enabled)
                createNew = false;

            foreach (var unit in mExternal.UnitList)
            {
                if (unit.Index != currentUnit && unit.Enabled)
                {
                    if (unit.OutdoorUnit == oldOUIndex)
                        deleteOld = false;
                    if (unit.OutdoorUnit == newOUIndex)
                        createNew = false;
                }
            }

            if (deleteOld)
            {
                // Removes the old outdoor unit's signal, highest ConfigID first.
                foreach (SMObject _object in mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid == oldOUIndex).ToList()
                    .OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(_object.ConfigID);
                }
            }
            if (createNew)
            {
                // The new outdoor signal is placed after the last outdoor object whose OUid is
                // below newOUIndex.
                var ousObjects = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < newOUIndex).ToList();
                // Example: outdoor signals for outdoor units 0 and 3 at ConfigIDs 0 and 1 put
                // outdoor unit 2 at ConfigID 1. With no lower outdoor signal, the new one goes to
                // 0.
                if (ousObjects.Count > 0)
                {
                    var lastOUObject = new SMObject(ousObjects.OrderByDescending(x => x.ConfigID).First());
                    CreateOUSignals(newOUIndex, lastOUObject.ConfigID + 1);
                }
                else
                    CreateOUSignals(newOUIndex, 0);

            }
        }

        /// <summary>
        /// Inserts the single outdoor pair at configIDOffset. IncrementIdxConfig is called on both
        /// sides with the same arguments, and both lists are re-sorted, as in CreateUnitSignals.
        /// </summary>
        public void CreateOUSignals(int ouIndex, int configIDOffset)
        {
            int signalsToAdd = 1;
            mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            CreateThisOUSignals(ouIndex, configIDOffset);
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates one outdoor signal per distinct outdoor unit among enabled units, in first-seen
        /// order. Each goes to the ConfigID after the outdoor signals with lower numbers, or to 0.
        /// Example: order 2 then 0 creates 2 at ConfigID 0, then 0 also at ConfigID 0.
        /// </summary>
        private void InitializeOUSignals()
        {
            var ouIndexes = mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();
            for (int i = 0; i < ouIndexes.Count; i++)
            {
                var ou_objects = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < ouIndexes[i]).ToList();

                SMObject lastOUObject;
                if (ou_objects.Count > 0)
                {
                    lastOUObject = new SMObject(ou_objects.OrderByDescending(x => x.ConfigID).First());
                    CreateOUSignals(ouIndexes[i], lastOUObject.ConfigID + 1);
                }
                else
                    CreateOUSignals(ouIndexes[i], 0);
            }
        }

        /// <summary>
        /// The internal outdoor object is virtual and GET only, and carries the AcNum of the first
        /// enabled unit on that outdoor unit. The external object has unit -1 and takes ouIndex as
        /// its outdoor unit.
        /// </summary>
        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            int configIDOffset = (configID == -1) ? mInternal.WmpObjects.Count : configID;

            int thisAcnum = GetAcNum(ouIndex);

            CreateSMWMPObject(-1, ouIndex, SIG_WMP_SM_OU_COMMERROR, (int)SM_SIGNAL_MODEL_OU.SM_OCODE, configIDOffset,
                (int)WmpCommand.GET, thisAcnum, true, true, false, 1);

            if (configID == -1)
                configIDOffset = mExternal.SmObjects.Count;
            else
                configIDOffset = configID;

            mExternal.CreateSMObject(configIDOffset, configIDOffset, -1, true, true, true,
                0, (int)Enums.SM_SIGNAL_MODEL_OU.SM_OCODE, ouIndex, (int)Enums.SIMR_SIGN.SIMR_SINV, true);
        }


        #endregion

        /// <summary>
        /// External column indexes are shifted by the internal column count, matching the row
        /// layout.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> ret = new List<int>();
            int startIndex = 0;

            mInternal.GetVisibleColumns(ret, startIndex);

            startIndex += mInternal.ColumnsCount;

            mExternal.GetVisibleColumns(ret, startIndex);

            return ret;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var ret = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
                ret.AddRange(JalvirixConversion.GetColumnHeaders());

            return ret;
        }

        /// <summary>
        /// Columns past both sides allow multi-change by default.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            var res = true;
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
            return mExternal.IsEnabledDevice(mExternal.SmObjects[objectId]) ? true : false;
        }

        /// <summary>
        /// Only the internal side validates here, and the value argument is not checked.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;
            return true;
        }

        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool ImportAvailable() => false;

        /// <summary>
        /// Returning false leaves out the conversion cells in PopulateSignalsGridView and the
        /// conversion column headers.
        /// </summary>
        public override bool ConversionsEnabled() => false;

        public override QuameTix.Protocols.InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            var smObject = new SMObject(mExternal.SmObjects[objIndex]);
            return JalvirixSM.GetSignalAllowedValues(smObject.SignalIndex, smObject.OUid,smObject.UnitID,mExternal.TemperatureMode);
        }

        /// <summary>
        /// Reads the SM object at the same index and feeds its unit, outdoor unit and signal spec
        /// into GetAllowedValues, relying on the two lists being aligned.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            var smObject = new SMObject(mExternal.SmObjects[objIndex]);
            return GetAllowedValues(smObject.UnitID,smObject.OUid,smObject.SignalSpecIndex);
        }

        #region internal wmp string table

        /// <summary>
        /// The outdoor branch is tested first: an outdoor object has text only for the
        /// communication error signal, and an object with neither index gets an empty string.
        /// GetSignalName branches the same way.
        /// </summary>
        private string GetAllowedValues(int IUIdx, int OUIdx, int signalSpecIndex)
        {
            if(OUIdx != -1)
            {
                if (signalSpecIndex == SIG_WMP_SM_OU_COMMERROR)
                    return "OK/ERR";
                return "";
            }
            if (IUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_SM_IU_ONOFF:
                        return "ON/OFF";
                    case SIG_WMP_SM_IU_MODE_IU_AHU:
                        return "HEAT/COOL/FAN/DRY/AUTO";
                    case SIG_WMP_SM_IU_MODE_HE:
                        return "HEAT/COOL";
                    case SIG_WMP_SM_IU_MODE_EHS_ERV:
                        return "HEAT/COOL/AUTO";
                    case SIG_WMP_SM_IU_FANSPEED:
                        return "1/2/3/AUTO";
                    case SIG_WMP_SM_IU_VANEPOS:
                        return "AUTO/SWING";
                    case SIG_WMP_SM_IU_SETPOINT:
                        return "(ºC)";
                    case SIG_WMP_SM_IU_AMBTEMP:
                        return "(ºC)";
                    case SIG_WMP_SM_IU_UNIT_ERRORCODE:
                        return "0/X (see user manual)";
                    default:
                        return "";
                }
            }            
            return "";
        }     

        private string GetSignalName(int iuIndex, int ouIndex, int signalSpecIndex)
        {
            if(ouIndex != -1)
            {
                if (signalSpecIndex == SIG_WMP_SM_OU_COMMERROR)
                    return "Outdoor unit communication error";
                return "";
            }
            if (iuIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_SM_IU_ONOFF:
                        return "On/Off";
                    case SIG_WMP_SM_IU_MODE_IU_AHU:
                        return "Operation Mode IU/AHU";
                    case SIG_WMP_SM_IU_MODE_HE:
                        return "Operation Mode HE";
                    case SIG_WMP_SM_IU_MODE_EHS_ERV:
                        return "Operation Mode EHS/ERV+";
                    case SIG_WMP_SM_IU_FANSPEED:
                        return "Fan Speed";
                    case SIG_WMP_SM_IU_VANEPOS:
                        return "Vane Position";
                    case SIG_WMP_SM_IU_SETPOINT:
                        return "Temperature Setpoint (x10) (ºC)";
                    case SIG_WMP_SM_IU_AMBTEMP:
                        return "AC Ambient Temperature (x10)";
                    case SIG_WMP_SM_IU_UNIT_ERRORCODE:
                        return "Unit Error code (0-No Error,X-Error)";
                    default:
                        return "";
                }
            }
            return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < JalvirixUtils.VersioningUtils.GetSWVersion())
                return true;
            return false;
        }

        /// <summary>
        /// Resets conversions, keeps copies of both object lists, rebuilds all signals through
        /// InitializeUnits with the current unit list, then copies back only the enabled flags.
        /// InitializeUnits also raises the grid and need-save events.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();

            var _userWMPObjects = mInternal.WmpObjects.ToList();
            var _userSMObjects = mExternal.SmObjects.ToList();

            InitializeUnits(mExternal.UnitList, new EventArgs());//init all signals again
            RestoreUserConfig(_userWMPObjects, _userSMObjects);//restore enabled signals
        }

        /// <summary>
        /// Matches each old pair to a new SM object by UnitID, OUid, SignalSpecIndex and
        /// SignalIndex, then puts the old WMP enabled flag on a copy of the new WMP object at that
        /// position. Both old lists are read by the same index, so they must be the same length.
        /// Example: a disabled fan speed on unit 2 finds the new unit 2 fan speed and stays
        /// disabled.
        /// </summary>
        private void RestoreUserConfig(List<WmpObject> _userWMPObjects, List<SMObject> _userSMObjects)
        {

            for (int i = 0; i < _userWMPObjects.Count; i++)
            {
                int newIndex = mExternal.SmObjects.FindIndex(x => x.UnitID == _userSMObjects[i].UnitID
                && x.OUid == _userSMObjects[i].OUid
                && x.SignalSpecIndex == _userSMObjects[i].SignalSpecIndex
                && x.SignalIndex == _userSMObjects[i].SignalIndex);
                if (newIndex != -1)
                {
                    var _object = new WmpObject(mInternal.WmpObjects[newIndex]);
                    _object.IsEnabled = _userWMPObjects[i].IsEnabled; ;

                    mInternal.WmpObjects[newIndex] = _object;
                }//if index == -1 the signal no longer appears on the system, doesn't exist anymore, don't restore the signal
            }

        }

        /// <summary>
        /// Replaces all operations and remappings with a fixed set. Operation 0 is arithmetic, and
        /// operations 1 to 6 are LUT remaps whose third argument, 0 to 5, equals the first argument
        /// of the six remappings below. In each remapping, the second argument equals the length of
        /// both arrays.
        /// </summary>
        private void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, -1f, 1f, 0f, 0f));//default inverted
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 0, 0f, 0f, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 1, 0f, 0f, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 2, 0f, 0f, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 3, 0f, 0f, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 4, 0f, 0f, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 5, 0f, 0f, 0f));

            mRemappings.Clear();

            //remappings for onoff
            //from SM
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 2, 0, 0, new[] { 0f, 1f },
                new[] { 1f, 0f }));
            //remappings for mode, two way conversions, internal/external and modes-speeds are the same
            //from SM
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0, 0, new[] { 0f /* Auto */ , 1f /* Heat */, 2f /* Dry */, 3f /* Fan */, 4f /* Cool */},
                new[] { 0f, 1f, 2f, 3f, 4f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 2, 0, 0, new[] { 1f /* Heat */, 4f /* Cool */},
                new[] { 1f, 4f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 3, 0, 0, new[] { 0f /* Auto */ , 1f /* Heat */, 4f /* Cool */},
                new[] { 0f, 1f, 4f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 4, 0, 0, new[] { 0f /* Auto */ , 1f /* Heat */, 2f /* Dry */, 3f /* Fan */},
                new[] { 0f, 1f, 2f, 3f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 2, 0, 0, new[] { 0f, 10f },
                new[] { 0f, 1f }));
        }
        #endregion

        /// <summary>
        /// Asks for a border between two objects that belong to different units or outdoor units.
        /// objIndex equal to the list count returns false, and any other index out of range throws
        /// inside the try and also returns false after logging.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.SmObjects.Count)
                    return false;
                if (mExternal.SmObjects[objIndex].UnitID != mExternal.SmObjects[lastIndex].UnitID || mExternal.SmObjects[objIndex].OUid != mExternal.SmObjects[lastIndex].OUid)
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

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Internal columns are checked with their own index and external ones with the index minus
        /// the internal column count; a column past both passes. The RowValidation result is
        /// discarded.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation res;
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out res);
            else if (colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out res);
            return true;
        }

        /// <summary>
        /// With HideDisabledRows set, a row is shown only when its SM device and its WMP object are
        /// both enabled.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
                row.Visible = mExternal.IsEnabledDevice(mExternal.SmObjects[objCfgId]) && mInternal.WmpObjects[objCfgId].IsEnabled;
            else
                row.Visible = true;
        }

        #region ImportExportProjectForm

        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        public override string[] GetInformationGateway => new[] { "*Some extra features are only available for S700 products" };

        public override string[] GetAvailableLicense(bool isDualTemplate = false) => mExternal.GetAvailableLicense(PlatformGw.RT_AIR);

        public override string[] GetOrderCodes(bool isDualTemplate = false) => new[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", //saml is subset of s700
                "IN770SAMXXSO000", "IN770SAM00SO000", "IN770SAM00MO000" };


        public override string ExtraInfoSlug => "-ha";

        #endregion
    }
}
