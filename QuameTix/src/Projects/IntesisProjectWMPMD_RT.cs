/*
 * Builds and maintains a signal table that pairs internal WMP objects with external MD objects by
 * position, so row i of the signals grid is WmpObjects[i] followed by MdObjects[i]. Unit and line
 * events from the external form add or remove a block of eight signals per indoor unit on both
 * sides, keeping ConfigIDs and list order in step, then raise grid-refresh and need-save events.
 * Before XBL generation, PreXBLActions copies the enabled objects, rebuilds the conversion tables
 * and rewrites both sides' external IDs into relative indexes. License text sets the unit, line
 * and object limits used by the external side.
 */
using SelroTor;
using QuameTix.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols.WMP.Internal;
using QuameTix.Protocols.WMP;
using QuameTix.Protocols;
using QuameTix.Forms;
using QuameTix.Protocols.MD;
using QuameTix.Protocols.MD.Models;
using QuameTix.JalvirixUtils;
using System.Drawing;
using QuameTix.Properties;

namespace QuameTix.Projects
{
    public class IntesisProjectWMPMD_RT : IntesisProject
    {
        /// <summary>
        /// Signal spec indexes used by the GetAllowedValues and GetSignalName switches and passed
        /// as idxSignalSpec when each indoor-unit signal is created; the eight values 0..7 match
        /// the eight signals built per unit in CreateIndoorSignalsWithParams.
        /// </summary>
        private const int SIG_WMP_MD_IU_ONOFF = 0;
        private const int SIG_WMP_MD_IU_MODE = 1;
        private const int SIG_WMP_MD_IU_FANSPEED = 2;
        private const int SIG_WMP_MD_IU_VANEPOS = 3;
        private const int SIG_WMP_MD_IU_SETPOINT = 4;
        private const int SIG_WMP_MD_IU_AMBTEMP = 5;
        private const int SIG_WMP_MD_IU_UNIT_ERRORCODE = 6;
        private const int SIG_WMP_MD_IU_UNITERROR = 7;

        /// <summary>
        /// Comm object set by InitializeExternalComms and later handed to the external form options
        /// in LoadExternalConfigOptions; it stays null until InitializeExternalComms has run.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        /// <summary>
        /// Set once in the constructor from the external protocol and used for the wiring diagram
        /// name, slugs, order codes, model selector and the external form's license setup.
        /// </summary>
        private bool _isBosch;
        private bool _isCarrier;

        /// <summary>
        /// The two sides are indexed with the same i throughout this class, so WmpObjects and
        /// MdObjects must always have the same length and order; every add, delete and sort below
        /// touches both lists.
        /// </summary>
        public InternalWMP mInternal { get; set; }
        public ExternalMD mExternal { get; set; }

        #region EVENTS
        /// <summary>
        /// Each event is raised with Invoke directly, so a subscriber must be attached before any
        /// handler that raises it runs, otherwise the call throws NullReferenceException.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler UpdateColumnNameGridView;
        public override event EventHandler StopUpdateSignalsGridView;
        #endregion

        public override AppId ApplicationID => AppId.MD_AC_MBS;

        public IntesisProjectWMPMD_RT(
            Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
                : base(_internal, _external, initializeForm)
        {
            // The internal side is created and its grid events wired before the external side
            // exists, so those handlers must not be triggered during construction.
            this.AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalWMP(false, initializeForm, true);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            // _isBosch is true only for ACA and _isCarrier only for CARRIER, so at most one flag
            // is set and both are false for any other external protocol.
            _isBosch = (_external == External_Protocol.ACA);
            _isCarrier = (_external == External_Protocol.CARRIER);
            mExternal = new ExternalMD(_isBosch, _isCarrier, initializeForm);

            // Fills the WMPDictionary value arrays that give the text for each WMP value of this
            // project.
            ConstructWMPDicationaryValues();
            // Registers 0 in the base class's OEM code list.
            this.OemCodes.Add(0);
        }

        private void ConstructWMPDicationaryValues()
        {
            // The array position is the value: for example mode value 4 reads as "COOL" and fan
            // speed 0 reads as "AUTO".
            WMPDictionary.ProjectOnOff = new string[] { "OFF", "ON" };
            WMPDictionary.ProjectMode = new string[] { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
            WMPDictionary.ProjectFansp = new string[] { "AUTO", "1", "2", "3", "4", "5" };
            WMPDictionary.ProjectVaneUD = new string[] { "STOP", "SWING" };
        }

        public override bool Serie700Allowed()
        {
            //We use Serie 7 features.
            return true;
        }

        public override PlatformGw Platform => PlatformGw.RT_AIR;

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override string WiringDiagramName()
        {
            // _isCarrier is checked before _isBosch; when neither flag is set the method returns
            // an empty name.
            if (_isCarrier)
            {
                return "CAR-AC-WMP";
            }
            if (_isBosch)
            {
                return "ACA-AC-WMP";
            }
            return System.String.Empty;
        }

        /// <summary>
        /// _isCarrier projects get an empty link slug; all others share "link-app-ha".
        /// </summary>
        public override string LinkSlug => _isCarrier ? "" : "link-app-ha";

        public override string DiagramSlug => _isCarrier ? "connection-diagram-car-ha" : "connection-diagram-ha";

        public override bool UseSameAppId => true;

        public override void ParseInternalProtocol(XmlNode node)
        {
             mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
             mExternal.ParseProtocolXML(node,false);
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
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError,-1);
        }

        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                mInternal.EnabledWmpObjects = new List<WmpObject>();
                mInternal.WmpEnabledDevices = new List<WmpDevice>();
                mExternal.EnabledMDObjects = new List<MdObject>();
                // First pass: keep only enabled WMP objects, copied, and put the MD object at the
                // same i beside each one, so both enabled lists stay aligned. Example: with
                // objects 0, 2 and 3 enabled, the enabled lists hold three entries each.
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    if (mInternal.WmpObjects[i].IsEnabled)
                    {
                        WmpObject objInt = new WmpObject(mInternal.WmpObjects[i]);
                        // Temporary ExternalID equal to the object's position in the enabled list
                        // (0, 1, 2 in the example above); the second loop uses it to find the
                        // paired MD object before overwriting it.
                        objInt.ExternalID = (short)mInternal.EnabledWmpObjects.Count;
                        mInternal.EnabledWmpObjects.Add(objInt);
                        mExternal.EnabledMDObjects.Add(mExternal.MdObjects[i]);
                    }
                }
                //Conversions must be created after every index change
                CreateConversionsTable();
                // Runs before MountDevicesArray and the second loop, both of which read
                // LinesList[...].EnabledUnitList.
                mExternal.MountLinesUnitsArray();
                MountDevicesArray();
                // Second pass: the conversions table and device array are built by now, so each
                // enabled pair can get its final cross-referencing IDs.
                for (int i = 0; i < mInternal.EnabledWmpObjects.Count; i++)
                {
                    WmpObject objInt = new WmpObject(mInternal.EnabledWmpObjects[i]);
                    // objInt.ExternalID still holds the enabled position from the first pass,
                    // which equals i here, so this picks the MD object paired with this WMP
                    // object.
                    MdObject objExt = new MdObject(mExternal.EnabledMDObjects[objInt.ExternalID]);
                    //Need to use relative indexes
                    int relIUIndex = -1;
                    int lineIdx = objExt.LineIndex;
                    if (objExt.UnitIndex != -1)
                    {
                        relIUIndex = JalvirixMD.GetRelativeIUIndex(objExt, mExternal.LinesList[lineIdx].EnabledUnitList);
                    }
                    // Replaces the temporary position with the MD-side ID built from the object
                    // and its relative unit index, telling the builder whether the WMP command is
                    // GET_SET.
                    objInt.ExternalID = JalvirixMD.ConstructMDExternalID(objExt,
                        relIUIndex, objInt.Command == WmpCommand.GET_SET);
                    objInt.DeviceIndex = JalvirixWmp.GetDeviceIndex(mInternal.WmpEnabledDevices, 0, relIUIndex);
                    mInternal.EnabledWmpObjects[i] = objInt;
                    // The MD side gets an ID built from the finished WMP object and its enabled
                    // position i, narrowed to short.
                    mExternal.EnabledMDObjects[i].ExternalID =
                        (short)JalvirixWmp.ConstructWMPExternalID(objInt, i, true);
                }
            }
            catch (Exception ex)
            {
                // Any exception in either pass is logged and reported with a generic resource
                // message; the enabled lists may then be partly filled.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        private void MountDevicesArray()
        {
            int index = 0;
            foreach (var unit in mExternal.LinesList[0].EnabledUnitList)
            {
                if (unit.Enabled)
                {
                    mInternal.WmpEnabledDevices.Add(new WmpDevice() { DeviceIndex = index });
                    index++;
                }
            }
        }

        private void CreateConversionsTable()
        {
            try
            {
                // A fresh list is filled first by the internal side and then by the external side,
                // so internal conversions come first.
                ActiveConversions = new List<Conversion>();
                // ActiveMappings refers to the same mRemappings list object, so later changes to
                // mRemappings show through it.
                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so PreXBLActions goes on with whatever
                // conversions were added before the failure.
                SessionLog.WriteError(ex);
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // Because && short-circuits, a failing internal check leaves its own message and skips
            // the external check; when the internal check passes, the external call overwrites
            // messageError.
            if (mInternal.CheckObjectsAfterXblActions(out messageError)
                && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            //NOT PARAMETERS IN XBL
            return true;
        }

        public override void UpdateProjectLicense(string appLicense)
        {
            // Numeric licenses map as follows: -1 and 2 give 64 units, 1 gives 16, and 4 or any
            // other number gives 4; text that is not a number gives 64.
            if (Int32.TryParse(appLicense, out int num))
            {
                switch (num)
                {
                    case -1:
                        mExternal.MaxUnits = 64;
                        break;
                    case 1:
                        //Small
                        mExternal.MaxUnits = 16;
                        break;
                    case 2:
                        //Medium
                        mExternal.MaxUnits = 64;
                        break;
                    case 4:
                        //XXS
                        mExternal.MaxUnits = 4;
                        break;
                    default:
                        mExternal.MaxUnits = 4;
                        break;
                }
            }
            else
            {
                mExternal.MaxUnits = 64;
            }
            // Lines are fixed to one, and objects allowed are 50 per unit: license "1" gives 16
            // units and 800 objects.
            mExternal.MaxLines = 1;
            mExternal.MaxObjects = 50 * mExternal.MaxUnits;
        }

        public override int GetMaxLicense()
        {
            // Fixed value returned regardless of the current license text.
            return 4;
        }

        public override int GetActiveSignals()
        {
            int ret = 0;
            // Counts rows whose WMP object is enabled and whose paired MD object belongs to an
            // enabled device; relies on both lists sharing indexes.
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled
                    && mExternal.IsEnabledDevice(mExternal.MdObjects[i]))
                {
                    ret++;
                }
            }
            return ret;
        }
        public override int GetMaxSignals()
        {
            // The signal limit reported comes from the internal side, not from the license-derived
            // MaxObjects on the external side.
            return this.mInternal.MaxObjects;
        }

        #region Overrides

        internal override bool IsCarrier()
        {
            return _isCarrier;
        }

        internal override string OverridedNameProtocol()
        {
            // Returns null when _isCarrier is false.
            return _isCarrier ? "CAR" : null;
        }

        #endregion

        #region Static functions

        internal static string GetLicenseComment(string appLicense)
        {
            // Numbers 1, 2 and 4 have their own text; -1 and any other number fall to the default
            // "4 Indoor Units", and text that is not a number gives "-".
            if (Int32.TryParse(appLicense, out int num))
            {
                switch (num)
                {
                    case 1:
                        //16 IU
                        return "16 Indoor Units";
                    case 2:
                        //64 IUs
                        return "64 Indoor Units";
                    case 4:
                        return "4 Indoor Units";
                    default:
                        return "4 Indoor Units";
                }
            }
            return "-";
        }

        internal static string GetLicenseString(string appLicense)
        {
            // Names the known license numbers; any other number, or text that is not a number, is
            // returned unchanged.
            if (Int32.TryParse(appLicense, out int num))
            {
                switch (num)
                {
                    case 1:
                        //16 IU
                        return "Small";
                    case 2:
                        //64 IUs
                        return "Medium";
                    case 4:
                        return "XXS";
                    default:
                        return appLicense;
                }
            }
            return appLicense;
        }

        #endregion

        #region Event Handlers
        private void UpdateSignals(object sender, EventArgs e)
        {
            // Forwards the internal side's refresh request with an empty string as sender.
            UpdateSignalsGridView.Invoke("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel or the cast throws InvalidCastException;
            // it is forwarded as the sender so the grid knows which cell changed.
            CellModificationModel cmModel = (CellModificationModel)sender;
            UpdateThisSignalGridView.Invoke(cmModel, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            // Passes the internal side's sender and arguments on unchanged.
            this.AutoEnumColMainHandler.Invoke(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            // Forwards a need-save request with an empty string as sender.
            this.UpdateNeedSave.Invoke("", e);
        }

        #endregion

        #region DataGridView

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow,
            int indexChanged, int rowIndex = -1)
        {
            /* Set Read-Only True cells to disable modification */
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            // Descriptive and fixed columns of the internal side are made read-only so the user
            // cannot edit them.
            dataGridViewRow.Cells[mInternal.COL_AC_NUM].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FUNCTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_COMMANDS].ReadOnly = true;

            // The grid row holds all internal cells first, so external column constants are offset
            // by mInternal.ColumnsCount: with 10 internal columns, external column 2 is cell 12.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;

            return dataGridViewRow;
        }

        /**
         * Specific protocol functions
         */
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Builds one row per WMP object, in list order, so grid row i shows object i.
            List<DataGridViewRow> ret = new List<DataGridViewRow>();
            try
            {
                var ConvsEnabled = ConversionsEnabled();
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    DataGridViewRow dataGridRow = new DataGridViewRow();
                    // Internal cells are added before external cells, which sets the column layout
                    // that every offset calculation in this class assumes.
                    mInternal.PopulateRow(ref dataGridRow, i);
                    mExternal.PopulateRow(ref dataGridRow, i);
                    // ConversionsEnabled returns false in this class, so the two conversion cells
                    // are not added here.
                    if (ConvsEnabled)
                    {
                        PopulateExtraParameters(ref dataGridRow, i);
                    }
                    // Applies the read-only rules with no changed column and no row index.
                    CheckThisRowSpecific(dataGridRow, -1, rowIndex: -1);
                    //Set color to emphasize general and fixed signals
                    Color color = GetRowForeColor(i);

                    // Back color precedence: general first, then virtual, then a truthy value in
                    // cell 1; otherwise the back color is left as is. The fore color is set on
                    // every cell from GetRowForeColor.
                    foreach (DataGridViewCell item in dataGridRow.Cells)
                    {
                        if (mInternal.WmpObjects[i].IsGeneral)
                        {
                            item.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.WmpObjects[i].IsVirtual)
                        {
                            item.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataGridRow.Cells[1].Value))//ValueImport
                        {
                            item.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        item.Style.ForeColor = color;
                    }
                    ret.Add(dataGridRow);
                    // Visibility is applied with the list position used as the object index, which
                    // holds because rows are built in list order.
                    ApplyRowVisualization(dataGridRow, i);
                }
            }
            catch (Exception ex)
            {
                // On any exception no rows are returned and the message carries the exception
                // text.
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = ret;
            errorMessage = "";
            return true;
        }

        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Adds two cells: a text cell with the conversion summary and a button cell that opens
            // the conversion selector.
            DataGridViewTextBoxCell conversionCell = new DataGridViewTextBoxCell();
            conversionCell.Value = "";
            var dataGridButtonCell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = delegate (object s, TextButton.TextButtonEventArgs buttonClickEventArgs)
                {
                    Control ctrl = (Control)s;
                    // The clicked control's grandparent must be the DataGridView; the first
                    // selected cell stands for the clicked cell.
                    DataGridViewCell selector = ((DataGridView)ctrl.Parent.Parent).SelectedCells[0];
                    // Column 0 holds a 1-based number: a row showing "5" maps to object index 4.
                    i = Convert.ToInt32(selector.OwningRow.Cells[0].Value) - 1;
                    // The conversion text cell is taken as the cell just left of the selected
                    // cell, which matches the order in which the text cell and button cell are
                    // added below.
                    DataGridViewCell cell = ((DataGridView)ctrl.Parent.Parent).Rows[selector.RowIndex].Cells[selector.ColumnIndex - 1];
                    var objectInternal = new ConversionObject(mInternal.WmpObjects[i]);
                    var objectExternal = new ConversionObject(mExternal.MdObjects[i]);
                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations,
                        objectInternal, objectExternal,
                        Internal_Protocol.MBS, External_Protocol.HISENSE))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();
                        // Conversions are replaced on both objects only when the dialog reports
                        // saved results; cancelling leaves objects and cells unchanged.
                        if (frm.SaveResults)
                        {
                            mInternal.WmpObjects[i] = JalvirixConversion.ReplaceConversions(
                                mInternal.WmpObjects[i], frm.InternalObject);
                            mExternal.MdObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MdObjects[i], frm.ExternalObject);
                            //Update TableView and intObjList
                            if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0 ||
                                frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                            {
                                cell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs,
                                    frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs);
                                buttonClickEventArgs.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                cell.Value = "";
                                buttonClickEventArgs.Text = "-";
                            }
                            UpdateNeedSave.Invoke("", buttonClickEventArgs);
                        }
                    }
                    // Marked handled whether or not the dialog saved anything.
                    buttonClickEventArgs.Handled = true;
                }
            };
            // Initial cell text uses the same rule as the click handler: any filter or operation
            // on either side shows the summary.
            if (mInternal.WmpObjects[i].FilterIDs.Count != 0 || mInternal.WmpObjects[i].OperationIDs.Count != 0
                || mExternal.MdObjects[i].FilterIDs.Count != 0 || mExternal.MdObjects[i].OperationIDs.Count != 0)
            {
                conversionCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.WmpObjects[i].FilterIDs, mInternal.WmpObjects[i].OperationIDs,
                    mExternal.MdObjects[i].FilterIDs, mExternal.MdObjects[i].OperationIDs);
                dataGridButtonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                dataGridButtonCell.Value = "-";
            }
            row.Cells.Add(conversionCell);
            row.Cells.Add(dataGridButtonCell);
            // Virtual objects keep the button visible but read-only, so their conversions cannot
            // be edited from the grid.
            if (mInternal.WmpObjects[i].IsVirtual)
            {
                dataGridButtonCell.ReadOnly = true;
            }
        }

        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataGridRow = new DataGridViewRow();
            // Column 0 holds the 1-based object number, so "3" updates object index 2.
            int objectIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // Splits the grid row at the internal column count: the first part is saved to the
            // internal object and the following external columns to the external object.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                var newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                // The value is copied explicitly after Clone so the new row carries the cell
                // contents.
                newCell.Value = oldDataRow.Cells[i].Value;
                dataGridRow.Cells.Add(newCell);
            }
            mInternal.SaveThisRow(dataGridRow, objectIndex);
            dataGridRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                var newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCell.Value = oldDataRow.Cells[i].Value;
                dataGridRow.Cells.Add(newCell);
            }
            mExternal.SaveThisRow(dataGridRow, objectIndex);
        }

        public override void DeleteObject(int index)
        {
            // Removes the same index from both lists to keep them aligned, then has each side
            // reorder its config indexes. Callers pass a ConfigID as the index, which works while
            // ConfigIDs equal list positions.
            mInternal.WmpObjects.RemoveAt(index);
            mExternal.MdObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        public override bool IsRemovableRow(int index)
        {
            // Every signal created in this class is fixed, so those rows cannot be removed.
            return !mInternal.WmpObjects[index].IsFixed;
        }

        public override bool IsVirtualRow(int index)
        {
            return mInternal.WmpObjects[index].IsVirtual;
        }

        public override bool IsGeneralRow(int index)
        {
            return mInternal.WmpObjects[index].IsGeneral;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // Rows whose MD object belongs to a disabled device get the disabled fore color; all
            // others are black.
            if (!mExternal.IsEnabledDevice(mExternal.MdObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage,
            out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            //Any signal enabled?
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                // errorMessage stays empty for this case; the caller gets only the NO_SIGNALS
                // code.
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!mInternal.CheckWMPParams)
            {
                error = ErrorCheckProject.GENERAL; errorMessage = QuameTix.Protocols.WMP.Internal.Resources.error_params;
                return false;
            }
            if (!mExternal.CheckMDParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            // CheckObjects leaves firstError at -1 when no object fails; any other value marks the
            // first failing object.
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

        private string CheckObjects(ref int firstError)
        {
            // Only enabled WMP objects are checked; the result text "0" means no error.
            List<WmpObject> listObjectsToCheck = mInternal.WmpObjects.Where(x => x.IsEnabled).ToList();
            string errorCheckingObjects = mInternal.CheckProjectObjects(listObjectsToCheck, ref firstError);
            if (errorCheckingObjects != "0")
            {
                return errorCheckingObjects;
            }
            return "0";
        }

        public override void UpdateConversionIndexes()
        {
            // Both sides refresh their conversion indexes against the same filter and operation
            // lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledWmpObjects = new List<WmpObject>();
            mExternal.EnabledMDObjects = new List<MdObject>();
            // Builds the enabled lists the two license checks read: an object counts only if it is
            // enabled and its paired MD object belongs to an enabled device. ExternalID is set to
            // the position in the enabled list.
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled &&
                    mExternal.IsEnabledDevice(mExternal.MdObjects[i]))
                {
                    mInternal.EnabledWmpObjects.Add(new WmpObject(mInternal.WmpObjects[i])
                    { ExternalID = (short)mInternal.EnabledWmpObjects.Count });
                    mExternal.EnabledMDObjects.Add(new MdObject(mExternal.MdObjects[i]));
                }
            }

            if (!mInternal.CheckLicense(out errorMessage)) return false;
            if (!mExternal.CheckLicense(out errorMessage)) return false;
            // After both checks pass the temporary lists are emptied.
            mInternal.EnabledWmpObjects.Clear();
            mExternal.EnabledMDObjects.Clear();
            errorMessage = "";
            return true;
        }

        #endregion

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // These two controls are hidden on the signals tab for this project.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            return stuControl;
        }

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the object numbers of the moved row and the previous row, both in column 0 and
            // in the first external cell, which holds the same number: rows numbered 3 and 2 end
            // up numbered 2 and 3.
            int conf = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = conf.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = conf.ToString();
        }

        public override System.Windows.Forms.Form LoadInternalForm()
        {
            // The internal form must be a frmInternalWMP; its update notices are routed to
            // UpdateInfoInternal.
            var _form = (frmInternalWMP)GetInternalForm();
            _form.UpdateInfo += UpdateInfoInternal;
            _form.SetUpdateModeEnabled(false);
            return _form;
        }
        public override System.Windows.Forms.Form LoadExternalForm()
        {
            // Wires the external form's line and unit events to the handlers below, which keep the
            // signal lists in step with the unit configuration.
            var _form = (frmExternalMD)GetExternalForm();
            _form.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            _form.ModifyLineNoUpdate += ModifyLineNoUpdate;
            _form.AddRemoveUnit += AddRemoveUnit;
            _form.ModifyUnit += ModifyUnit;
            _form.InitializeMDLine += InitializeMDLine;
            _form.UpdateTemperatureMode += UpdateTemperatureMode;
            _form.StopUpdate += StopUpdate;
            _form.SetInternalProtocol(Internal_Protocol.WMP);
            _form.SetConsumptionEnabled(false);
            // Set up as a child control filling its host instead of as a separate window.
            _form.TopLevel = false;
            _form.AutoScroll = true;
            _form.Dock = DockStyle.Fill;
            return _form;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            var _frm = (frmInternalWMP)_form;
            mInternal.LoadFormOptions(_frm);
        }
        public override void LoadExternalConfigOptions(Control _form)
        {
            var _frm = (frmExternalMD)_form;
            // Passes _mComm, which is still null if InitializeExternalComms has not run yet.
            mExternal.LoadFormOptions(_frm, this._mComm);
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMD _frmExt = (frmExternalMD)frmExternal;
            // The comm object is stored before the form uses it, so later
            // LoadExternalConfigOptions calls get the same object.
            this._mComm = commObject;
            _frmExt.InitializeComms(this._mComm);
            // Uses the MaxLines and MaxUnits current at this call, as set by UpdateProjectLicense.
            _frmExt.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits, _isBosch, _isCarrier);
        }

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref String stringValue)
        {
            // Removes up to two trailing line-end characters, one per check, so a line ending in
            // "\r\n" loses both.
            if (line.EndsWith("\n") || line.EndsWith("\r"))
            {
                line = line.Substring(0, line.Length - 1);
            }
            if (line.EndsWith("\n") || line.EndsWith("\r"))
            {
                line = line.Substring(0, line.Length - 1);
            }
            try
            {
                // Lines starting with "0" go to the internal parser; any other line, including an
                // empty one, goes to the external parser.
                if (line.StartsWith("0"))//Protocol Servidor
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else//Protocol Cliente
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, false);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error Parsing console COV. Error: " + ex.Message, 0);
                // A parse failure is logged and reported as id and value -1.
                id = -1;
                value = -1;
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string ret;
                // Column 1 asks the internal side; any other column asks the external side.
                if (columnIndex == 1)
                {
                    //Internal protocol
                    ret = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    //External Protocol
                    ret = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return ret;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                // Any failure is logged and gives an empty line.
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Returns the internal line first and the external line second.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID),
                    mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                // If either call throws, both lines come back empty, even when the other one
                // succeeded.
                string[] ret = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return ret;
            }
        }

        public override string GetExternalPrefix()
        {
            return mExternal.GetPrefix();
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string ret = "";
            try
            {
                // Column 1 writes through the internal side; any other column writes through the
                // external side.
                if (columnIndex == 1)
                {
                    //Internal protocol
                    ret = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    //External Protocol
                    ret = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return ret;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        #region ProjectFormUserInterface

        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // The internal side decides through the two ref flags whether the project needs saving
            // and whether the grid must be rebuilt.
            bool save = false, updateInfo = false;
            mInternal.UpdateInfoInternal(sender, e, ref save, ref updateInfo);
            if (save)
            {
                // The original sender is forwarded for the save notice, while the refresh notice
                // uses an empty string.
                UpdateNeedSave.Invoke(sender, e);
            }
            if (updateInfo)
            {
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            // Forwards the form's stop request with an empty string as sender.
            StopUpdateSignalsGridView.Invoke("", e);
        }

        /// <summary>
        /// Method to handle adding or removing a new IU
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // Args must hold, in order: line index, unit index, whether to refresh the grid and
            // mark for saving, and an extra need-save flag; other types make the casts throw.
            var eventArgs = (MyEventArgs)e;
            // A copy of the sent unit is stored, so later changes to the form's object do not
            // reach the project.
            MdUnit unit = new MdUnit((MdUnit)sender);
            int lineIdx = (int)eventArgs.Args[0];
            int unitIdx = (int)eventArgs.Args[1];
            var isEnabled = (bool)eventArgs.Args[2];
            var updateNeedSave = (bool)eventArgs.Args[3];
            // The old enabled state is read before the stored unit is replaced, because the
            // comparison below needs it afterwards.
            var oldEnabled = mExternal.LinesList[lineIdx].UnitsList[unitIdx].Enabled;
            var newEnabled = unit.Enabled;

            // An unchanged unit creates or deletes no signals; it only refreshes and marks for
            // saving when both flags are set.
            if (JalvirixMD.MDUnitsEqual(unit, mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                if (isEnabled && updateNeedSave)
                {
                    UpdateSignalsGridView.Invoke("", e);
                    UpdateNeedSave.Invoke("", e);
                }
                return;
            }
            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = unit;
            // A disabled line or unit loses its signals; a unit that has just turned on gets its
            // eight signals; a unit that stays enabled with other changes keeps its signals as
            // they are.
            if (!mExternal.LinesList[lineIdx].Enabled || !mExternal.LinesList[lineIdx].UnitsList[unitIdx].Enabled)
            {
                //There is needed some change
                DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);

            }
            else if (newEnabled && !oldEnabled)
            {
                //There is needed some change
                CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            }
            // Refresh and need-save are raised only when the sender asked for them.
            if (isEnabled)
            {
                UpdateSignalsGridView.Invoke("", e);
                UpdateNeedSave.Invoke("", e);
            }
        }

        /// <summary>
        /// Method to handle the edition of the IU name
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModifyUnit(object sender, EventArgs e)
        {
            // Args must hold line index, unit index and the refresh flag; the unit is stored as a
            // copy.
            var eventArgs = (MyEventArgs)e;
            MdUnit tempUnit = new MdUnit((MdUnit)sender);
            int lineIdx = (int)eventArgs.Args[0];
            int unitIdx = (int)eventArgs.Args[1];
            var isEnabled = (bool)eventArgs.Args[2];

            if (JalvirixMD.MDUnitsEqual(tempUnit, mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                return;
            }
            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = tempUnit;
            // A disabled unit is stored without touching signals or raising events.
            if (!tempUnit.Enabled)
            {
                return;
            }

            // Delete and recreate rebuild the unit's eight signals with current names; their
            // enabled state comes from AddressesStorer, not from the deleted objects.
            DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            if (isEnabled)
            {
                UpdateSignalsGridView.Invoke("", e);
                UpdateNeedSave.Invoke("", e);
            }
        }

        #endregion

        #region GridView

        public override List<int> GetListVisibleCols()
        {
            List<int> ret = new List<int>();
            int index = 0;
            // The index is passed by value, so the external side gets the internal column count as
            // its offset explicitly.
            mInternal.GetVisibleColumns(ret, index);
            index += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(ret, index);
            return ret;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> ret = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                ret.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return ret;
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool ret = true;
            // Internal columns ask the internal side and external columns the external side;
            // columns past both, such as conversion columns, allow multi-change.
            if (columnIndex < mInternal.ColumnsCount)
            {
                ret = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                ret = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return ret;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // Enabled here means the paired MD object belongs to an enabled device, whatever the
            // WMP object's own flag.
            return mExternal.IsEnabledDevice(mExternal.MdObjects[objectId]);
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the internal side is consulted; the proposed value is not passed on.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }

        public override bool IsFixedRows()
        {
            // Rows are fixed: signals come only from unit configuration, never from user-added
            // rows.
            return true;
        }

        public override bool ImportAvailable()
        {
            return false;
        }

        public override bool ConversionsEnabled()
        {
            // Returning false keeps conversion cells and headers out of the grid.
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            MdObject user_object = mExternal.MdObjects[objIndex];
            // Objects not tied to both a line and a unit fall back to the unknown unit type.
            MdUnitType unitType = MdUnitType.V4_UNKNOWNIU;
            if (user_object.LineIndex != -1 && user_object.UnitIndex != -1)
            {
                unitType = mExternal.LinesList[user_object.LineIndex].UnitsList[user_object.UnitIndex].Type;
            }
            MdType type = JalvirixMD.GetTypeByUnitType(unitType);
            // The allowed-values text depends on signal index, unit, temperature mode and the type
            // derived from the unit type.
            return JalvirixMD.GetSignalAllowedValues(user_object.SignalIndex, user_object.UnitIndex, mExternal.TemperatureMode, type);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // Reads the MD object because the signal spec index used for the internal text is
            // stored on the MD side.
            MdObject user_object = mExternal.MdObjects[objIndex];
            return GetAllowedValues(user_object.UnitIndex, user_object.SignalSpecIndex, mExternal.TemperatureMode);
        }

        private string GetAllowedValues(int iuIndex, int signalSpecIndex, MdTemperatureMode tempMode)
        {
            // Any mode other than CELSIUS is shown as Fahrenheit.
            string temperatureUnit = (tempMode == MdTemperatureMode.CELSIUS) ? "ºC" : "ºF";
            switch (signalSpecIndex)
            {
                case SIG_WMP_MD_IU_ONOFF: return "ON/OFF";
                case SIG_WMP_MD_IU_MODE: return "HEAT/COOL/FAN/DRY/AUTO";
                case SIG_WMP_MD_IU_FANSPEED: return "1/2/3/4/5/AUTO";
                case SIG_WMP_MD_IU_VANEPOS: return "STOP/SWING";
                case SIG_WMP_MD_IU_SETPOINT:
                // Setpoint and ambient temperature share one text that shows only the unit; spec
                // indexes outside 0..7 give an empty string.
                case SIG_WMP_MD_IU_AMBTEMP: return "(" + temperatureUnit + ")";
                case SIG_WMP_MD_IU_UNIT_ERRORCODE: return "0/X (see user manual)";
                case SIG_WMP_MD_IU_UNITERROR: return "OK/ERR";
            }
            return "";
        }

        private string GetSignalName(int iuIndex, int signalSpecIndex, MdTemperatureMode tempMode)
        {
            string temperatureUnit = (tempMode == MdTemperatureMode.CELSIUS) ? "ºC" : "ºF";
            switch (signalSpecIndex)
            {
                case SIG_WMP_MD_IU_ONOFF: return "On/Off";
                case SIG_WMP_MD_IU_MODE: return "Operation Mode";
                case SIG_WMP_MD_IU_FANSPEED: return "Fan Speed";
                case SIG_WMP_MD_IU_VANEPOS: return "Vane Position";
                // The setpoint name carries the current unit, so changing the temperature mode
                // requires rebuilding names, as UpdateTemperatureMode does.
                case SIG_WMP_MD_IU_SETPOINT: return "Temperature Setpoint (x10) (" + temperatureUnit + ")";
                case SIG_WMP_MD_IU_AMBTEMP:
                    // The ambient name carries a fixed range text for each mode.
                    if (tempMode == MdTemperatureMode.CELSIUS)
                    {
                        return "AC Ambient Temperature (x10) (-35..92,5ºC)";
                    }
                    return "AC Ambient Temperature (x10) (-31..198,5ºF)";
                case SIG_WMP_MD_IU_UNIT_ERRORCODE: return "Unit Error code (0-No Error,X-Error)";
                case SIG_WMP_MD_IU_UNITERROR: return "Error IU ";
            }
            return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            //Recreate if old version
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }


        public override void RecreateSignals(Version projVersion)
        {
            // Conversions are reset first so the conversion IDs used by the new signals refer to
            // the operations built there.
            this.InitializeConversions();
            // Snapshots are taken before rebuilding because InitializeSignals deletes and
            // recreates every object; ToList keeps the old entries after the project lists change.
            var _userWMPbjects = mInternal.WmpObjects.ToList();
            var _userMDObjects = mExternal.MdObjects.ToList();
            this.InitializeSignals(mExternal.LinesList, new EventArgs());
            // Only each signal's enabled flag is carried over from the snapshot.
            RestoreUserConfig(_userWMPbjects, _userMDObjects);
        }

        private void InitializeSignals(object sender, EventArgs e)
        {
            InitializeMDLines(sender, e);
        }

        private void InitializeMDLines(object sender, EventArgs e)
        {
            // The sender must be a List<MdLine>; LinesList is replaced by a new list and each line
            // gets its own new UnitsList list.
            List<MdLine> temp = (List<MdLine>)sender;
            mExternal.LinesList = temp.ToList();
            for (int i = 0; i < temp.Count; i++)
            {
                MdLine tempLine = temp[i];
                tempLine.UnitsList = temp[i].UnitsList.ToList();
                mExternal.LinesList[i] = tempLine;
                // The event argument holds the line's position; each line raises its own refresh
                // and need-save notices.
                InitializeMDLine(mExternal.LinesList[i], new MyEventArgs(new object[] { i }));
            }
        }

        private void InitializeMDLine(object sender, EventArgs e)
        {
            // The line is stored at its own Index, so Index must be a valid position in LinesList.
            MdLine newLine = new MdLine((MdLine)sender);
            mExternal.LinesList[newLine.Index] = newLine;
            // Deletes the line's objects in descending ConfigID order so each removal leaves lower
            // ConfigIDs at their positions: with ConfigIDs 8..15, 15 goes first and 8 last. ToList
            // takes the set before deleting changes MdObjects.
            foreach (var user_object in mExternal.MdObjects.Where(x => x.LineIndex == newLine.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(user_object.ConfigID);
            }
            // Signals are created only for an enabled line, and only for its enabled units, in
            // UnitsList order.
            if (mExternal.LinesList[newLine.Index].Enabled)
            {
                foreach (MdUnit unit in mExternal.LinesList[newLine.Index].UnitsList)
                {
                    if (unit.Enabled)
                    {
                        this.CreateUnitSignals(newLine.Index, unit);
                    }
                }
            }
            UpdateSignalsGridView.Invoke("", e);
            UpdateNeedSave.Invoke("", e);
        }

        public void CreateUnitSignals(int lineIdx, MdUnit unit)
        {
            // Gets the ConfigID where the unit's block starts, then shifts existing config indexes
            // on both sides by 8 to make room.
            int cfgIndex = mExternal.GetIdToInsert(unit.Index, lineIdx);
            // Eight matches the number of objects CreateIndoorSignalsWithParams creates on each
            // side.
            int numSignals = 8;
            mInternal.IncrementIdxConfig(cfgIndex - 1, numSignals);
            mExternal.IncrementIdxConfig(cfgIndex - 1, numSignals);
            CreateIndoorSignalsWithParams(lineIdx, unit, cfgIndex);
            // Sorting by ConfigID puts the new block at its position in both lists, so list index
            // equals ConfigID again: a block inserted at 8 holds positions 8..15.
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MdObjects = mExternal.MdObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CreateIndoorSignalsWithParams(int lineIdx, MdUnit unit, int configID = -1)
        {
            int wmpConfigId;
            if (configID == -1)
            {
                // -1 appends the block at the end of the list; CreateUnitSignals always passes an
                // explicit start.
                wmpConfigId = mInternal.WmpObjects.Count;
            }
            else
            {
                wmpConfigId = configID;
            }
            //Commands WMP: 0 - GET, 1 - SET, 2 - GET-SET, 4 - SET-SEND, 7- SEND
            //function: AMBTEMP / UNIT-ERRORCODE / UNITERROR can only be used for GETS
            CreateMDWMPObject(unit.Index, SIG_WMP_MD_IU_ONOFF, 0, wmpConfigId++, 
                command: 2, acnum: unit.Index + 1, isFixed: true, isVirtual: false, isGeneral: false, conversionID: -1);
            // Signal indexes used are 0, 1, 2, 3, 5, 6, 7 and 8; the first five signals use
            // command 2 and the last three command 0, per the comment above.
            CreateMDWMPObject(unit.Index, SIG_WMP_MD_IU_MODE, 1, wmpConfigId++,
                command: 2, acnum: unit.Index + 1, isFixed: true, isVirtual: false, isGeneral: false, 
                conversionID: 1, conversionInverted: false);
            CreateMDWMPObject(unit.Index, SIG_WMP_MD_IU_FANSPEED, 2, wmpConfigId++,
                command: 2, acnum: unit.Index + 1, isFixed: true, isVirtual: false, isGeneral: false, 
                conversionID: 2, conversionInverted: false);
            // Conversion IDs 1, 2 and 3 point at the mode, fan and vane operations built in
            // InitializeConversions, and 0 at the setpoint operation; the vane conversion is the
            // only inverted one.
            CreateMDWMPObject(unit.Index, SIG_WMP_MD_IU_VANEPOS, 3, wmpConfigId++, 
                command: 2, acnum: unit.Index + 1, isFixed: true, isVirtual: false, isGeneral: false, 
                conversionID: 3, conversionInverted: true);
            CreateMDWMPObject(unit.Index, SIG_WMP_MD_IU_SETPOINT, 5, wmpConfigId++, 
                command: 2, acnum: unit.Index + 1, isFixed: true, isVirtual: false, isGeneral: false, 
                conversionID: 0, conversionInverted: false);
            CreateMDWMPObject(unit.Index, SIG_WMP_MD_IU_AMBTEMP, 6, wmpConfigId++, 
                command: 0, acnum: unit.Index + 1, isFixed: true, isVirtual: false, isGeneral: false, 
                conversionID: -1, conversionInverted: false);
            CreateMDWMPObject(unit.Index, SIG_WMP_MD_IU_UNIT_ERRORCODE, 7, wmpConfigId++, 
                command: 0, acnum: unit.Index + 1, isFixed: true, isVirtual: false, isGeneral: false, 
                conversionID: -1, conversionInverted: false);
            CreateMDWMPObject(unit.Index, SIG_WMP_MD_IU_UNITERROR, 8, wmpConfigId,
                command: 0, acnum: unit.Index + 1, isFixed: true, isVirtual: false, isGeneral: false, conversionID: -1);
            if (configID == -1)
            {
                // MD objects start at the same ConfigID as the WMP block, or at the end of
                // MdObjects when none was given.
                configID = mExternal.MdObjects.Count;
            }
            else
            {
                configID = configID;
            }
            // Both ID arguments get the same value, since C# evaluates arguments left to right and
            // the increment takes effect after the second is read: the first call receives 8, 8
            // and the next 9, 9.
            mExternal.CreateMDObject(configID, configID++, lineIdx, unit.Index, false, true, true,
                0, 0, -1, false);
            mExternal.CreateMDObject(configID, configID++, lineIdx, unit.Index, false, true, true,
                1, 1, 1, true);
            mExternal.CreateMDObject(configID, configID++, lineIdx, unit.Index, false, true, true,
               3, 2, 2, true);
            mExternal.CreateMDObject(configID, configID++, lineIdx, unit.Index, false, true, true,
                4, 3, 3, false);
            mExternal.CreateMDObject(configID, configID++, lineIdx, unit.Index, false, true, true,
                2, 4, 0, true);
            mExternal.CreateMDObject(configID, configID++, lineIdx, unit.Index, false, true, true,
                5, 5, 0, true);
            mExternal.CreateMDObject(configID, configID++, lineIdx, unit.Index, false, true, true,
                20, 6, -1, false);
            mExternal.CreateMDObject(configID, configID++, lineIdx, unit.Index, false, true, true,
                25, 7, -1, false);
        }

        private void CreateMDWMPObject(int unitIdx, int idxSignalSpec, int idxSignal, int idxConfigOffset,
            int command, int acnum, bool isFixed, bool isVirtual, bool isGeneral,
            int conversionID = -1, bool conversionInverted = false)
        {
            // Each signal's initial enabled state comes from AddressesStorer for this spec index
            // and unit.
            bool active = AddressesStorer.GetActiveFromUnit(true, idxSignalSpec, unitIdx, -1, -1);

            // The same offset is passed as both IDs, and the name and allowed-values text follow
            // the current temperature mode.
            mInternal.CreateWMPObject(idxConfigOffset, idxConfigOffset,
                GetSignalName(unitIdx, idxSignalSpec, mExternal.TemperatureMode), active, acnum, idxSignal, idxSignalSpec,
                GetAllowedValues(unitIdx, idxSignalSpec, mExternal.TemperatureMode),
                command, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }

        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            // The sender must be a boxed MdTemperatureMode; names depend on the mode, so every
            // signal is rebuilt and the enabled flags are restored afterwards.
            mExternal.TemperatureMode = (MdTemperatureMode)sender;
            var _userWMPbjects = mInternal.WmpObjects.ToList();
            var _userMDObjects = mExternal.MdObjects.ToList();
            this.InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(_userWMPbjects, _userMDObjects);
            UpdateNeedSave.Invoke("", e);
        }

        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            // Stores a copy of the line without touching signals.
            MdLine tempLine = new MdLine((MdLine)sender);
            mExternal.LinesList[tempLine.Index] = tempLine;
            UpdateNeedSave.Invoke("", e);
        }

        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            var eventArgs = (MyEventArgs)e;
            // The sent unit is stored as received, with no copy, and no signals change; an
            // unchanged unit raises nothing.
            MdUnit tempUnit = (MdUnit)sender;
            int lineIdx = (int)eventArgs.Args[0];
            int unitIdx = (int)eventArgs.Args[1];
            if (JalvirixMD.MDUnitsEqual(tempUnit, mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                return;
            }
            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = tempUnit;
            UpdateNeedSave.Invoke("", e);
        }

        private void DeleteUnitSignals(int lineIdx, MdUnit unit)
        {
            // ToList takes the matching set before deleting, since changing MdObjects during the
            // foreach would throw InvalidOperationException; descending ConfigID order keeps the
            // remaining indexes valid.
            foreach (var user_object in mExternal.MdObjects.Where(x => x.LineIndex == lineIdx && x.UnitIndex == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(user_object.ConfigID);
            }
        }

        private int GetSignalsToAddBroadcast()
        {
            return 18;
        }

        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // The index one past the last object draws no border; a border is drawn where the
                // unit index changes between the two objects, and any other bad index ends up in
                // the catch and draws none.
                if (objIndex == mExternal.MdObjects.Count)
                {
                    return false;
                }
                if (mExternal.MdObjects[objIndex].UnitIndex != mExternal.MdObjects[lastIndex].UnitIndex)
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

        #endregion GridView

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
            RowValidation validationResult;
            // External columns are rebased before checking: with 10 internal columns, grid column
            // 12 is checked as external column 2. Columns past both sides are accepted.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validationResult);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validationResult);
            }
            return true;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With HideDisabledRows set, a row is shown only if its WMP object is enabled and its
            // MD object belongs to an enabled device.
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.MdObjects[objCfgId])
                           && mInternal.WmpObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        #region FormUtils

        /**
         * Functions that need to be override per protocol
         */
        public override System.Windows.Forms.Form GetExternalForm()
        {
            return this.mExternal.GetMyForm();
        }

        public override System.Windows.Forms.Form GetInternalForm()
        {
            return this.mInternal.GetMyForm();
        }

        /// <summary>
        /// Method that restores the configuration from the user when regenerating
        /// the array of MdObjects and InternalObjects
        /// </summary>
        /// <param name="_userWMPbjects"></param>
        /// <param name="_userMDObjects"></param>
        private void RestoreUserConfig(List<WmpObject> _userWMPbjects, List<MdObject> _userMDObjects)
        {
            // Expects both snapshots to be aligned by index, as the project lists are; each saved
            // pair is matched to the new MD object with the same line, unit, spec index and signal
            // index.
            for (int i = 0; i < _userWMPbjects.Count; i++)
            {
                int idx = mExternal.MdObjects.FindIndex(x =>
                    x.LineIndex == _userMDObjects[i].LineIndex &&
                    x.UnitIndex == _userMDObjects[i].UnitIndex &&
                    x.SignalSpecIndex == _userMDObjects[i].SignalSpecIndex &&
                    x.SignalIndex == _userMDObjects[i].SignalIndex
                );

                // Saved signals with no match, such as those of a unit that is now disabled, are
                // dropped; a matched one gives only its enabled flag to a copy of the new WMP
                // object at that position.
                if (idx != -1)
                {
                    WmpObject objInt = new WmpObject(mInternal.WmpObjects[idx]);
                    objInt.IsEnabled = _userWMPbjects[i].IsEnabled;
                    mInternal.WmpObjects[idx] = objInt;
                }
            }
        }

        public void InitializeConversions()
        {
            // All three lists are emptied before rebuilding, so the operation IDs 0..3 and
            // remapping IDs 0..2 created below are the only ones.
            this.mOperations.Clear();
            this.mFilters.Clear();
            this.mRemappings.Clear();

            // Operation 0 is the arithmetic conversion referenced by setpoint signals.
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, -1f, 1f, 0, 0));

            // Operation mode
            float[] origRemap = { 0, 1, 2, 3, 4 };
            float[] destRemap = { 0, 1, 2, 3, 4 };
            // The third argument of each LUT_REMAP operation (0, 1 and 2) matches the ID of the
            // remapping created right after it.
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 0f, 0f, 0f, 0f));
            // Mode and fan remaps map each value to itself, position by position.
            mRemappings.Add(
                JalvirixConversion.CreateRemapping(0, origRemap.Length, 0, 0, origRemap, destRemap));

            // Fan speed
            float[] origRemap2 = { 0, 1, 2, 3, 4, 5 };
            float[] destRemap2 = { 0, 1, 2, 3, 4, 5 };
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 1f, 0f, 0f, 0f));
            mRemappings.Add(
                JalvirixConversion.CreateRemapping(1, origRemap2.Length, 0, 0, origRemap2, destRemap2));

            // Vane position
            float[] origRemap3 = new float[] { 0, 10 };
            // The vane arrays are paired by position, origin to destination.
            float[] destRemap3 = new float[] { 14, 10 };
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 2f, 0f, 0f, 0f));
            mRemappings.Add(
                JalvirixConversion.CreateRemapping(2, origRemap3.Length, 0, 0, origRemap3, destRemap3));

        }

        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => !_isCarrier;

        public override bool HasGatewayInformation => true;

        public override bool HasSupportedLicenses => true;

        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // Licenses come from the external side for the same RT_AIR platform that Platform
            // reports.
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // _isCarrier selects the single-item list; all other projects get the six-item list.
            return !_isCarrier
                ? new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770MIDXXSO000", "IN770MID00SO000", "IN770MID00MO000" }
                : new string[] { "IN770CARXXSO038" };
        }

        public override string ExtraInfoSlug => "-ha";

        /// <summary>
        /// Only _isCarrier projects report a slug, "-car"; others return false with an empty slug.
        /// </summary>
        public override bool NeedInfoAboutImageSlug(out string slugInfo)
        {
            slugInfo = "";
            if (_isCarrier)
            {
                slugInfo = "-car";
                return true;
            }
            return false;
        }

        #endregion
    }
}
