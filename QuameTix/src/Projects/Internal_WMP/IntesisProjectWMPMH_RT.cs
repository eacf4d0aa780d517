/*
 * Joins a WMP internal protocol and an MH external protocol into one gateway project, keeping
 * mInternal.WmpObjects and mExternal.MhiObjects as parallel lists where position i in each
 * describes the same signal. Calls such as DeleteObject(signal.ConfigID) treat a ConfigID as that
 * list position. Unit events from the MH form delete or insert fixed blocks of signals (eight per
 * indoor unit, one per outdoor unit) at positions computed from unit indexes, shift later
 * ConfigIDs and re-sort both lists. A grid row holds the internal cells followed by the external
 * cells, so external column indexes are offset by mInternal.ColumnsCount. Before export,
 * PreXBLActions builds enabled-only copies and computes external IDs and device indexes, while
 * CheckProject and CheckLicense validate against the limits set by UpdateProjectLicense.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.MH;
using QuameTix.Protocols.MH.Models;
using QuameTix.Protocols.WMP;
using QuameTix.Protocols.WMP.Internal;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects.Internal_WMP
{
    /// <summary>
    /// Gateway project that owns one InternalWMP and one ExternalMH instance and keeps their object
    /// lists index-aligned; every row, delete and restore operation below addresses both lists with
    /// the same index.
    /// </summary>
    public class IntesisProjectWMPMH_RT : IntesisProject
    {

        /// <summary>
        /// Signal spec indexes stored on each object as idxSignalSpec. Values 0 to 7 belong to an
        /// indoor unit block and 8 to an outdoor unit; GetSignalName, GetAllowedValues and
        /// AddressesStorer lookups all switch on them, so renumbering one breaks those lookups for
        /// projects saved earlier.
        /// </summary>
        private const int SIG_WMP_MH_IU_ON_OFF = 0;
        private const int SIG_WMP_MH_IU_OPERATION_MODE = 1;
        private const int SIG_WMP_MH_IU_FAN_SPEED = 2;
        private const int SIG_WMP_MH_IU_VANE_POSITION = 3;
        private const int SIG_WMP_MH_IU_TEMP_SETPOINT = 4;
        private const int SIG_WMP_MH_IU_ROOM_TEMP = 5;
        private const int SIG_WMP_MH_IU_UNIT_ERRCODE = 6;
        private const int SIG_WMP_MH_IU_ERROR_IU = 7;
        /// <summary>
        /// Only signal created for an outdoor unit; both GetSignalName and GetAllowedValues return
        /// an empty string for any other spec on an object that has an outdoor index.
        /// </summary>
        private const int SIG_WMP_MH_OU_COMM_ERROR = 8;

        /// <summary>
        /// Communication object handed in by InitializeExternalComms and later passed to
        /// mExternal.LoadFormOptions; it is null until InitializeExternalComms has run.
        /// </summary>
        SelroTor.V6CommObject _mComm;
        /// <summary>
        /// Holds the WMP objects; its WmpObjects list must stay the same length and order as
        /// mExternal.MhiObjects.
        /// </summary>
        public InternalWMP mInternal { get; set; }
        /// <summary>
        /// Holds the MH objects and the indoor and outdoor unit lists that drive signal creation.
        /// </summary>
        public ExternalMH mExternal { get; set; }

        /// <summary>
        /// Raised to ask the host to rebuild the grid; the handlers in this class raise it with an
        /// empty string as sender.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler AutoEnumColMainHandler;



        /// <summary>
        /// Fixed application id reported for this project type.
        /// </summary>
        public override AppId ApplicationID
        {
            get
            {
                return AppId.MH_AC_MBS;
            }
        }

        public override PlatformGw Platform
        {
            get
            {
                return PlatformGw.RT_AIR;
            }
        }

        /// <summary>
        /// Reports that this project reuses the same application id, as returned unconditionally
        /// here.
        /// </summary>
        public override bool UseSameAppId
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public IntesisProjectWMPMH_RT(Internal_Protocol _internal, External_Protocol _external,
            bool initializeForm = true) : base(_internal, _external,initializeForm)
        {
            // The address store is created before any signal is built because CreateMhWmpObject
            // queries it for each new object's enabled state.
            AddressesStorer = new StoredHvacAddresses();
            // The internal protocol is created first and its grid events are forwarded to this
            // project's public events through the private handlers below.
            mInternal = new InternalWMP(false, initializeForm, true);
            mInternal.UpdateSignalsGridViewInternal += new EventHandler(UpdateSignals);
            mInternal.UpdateObjectInDataGridView += new EventHandler(UpdateThisSignal);
            mInternal.AutoEnumRegistersHandler += new EventHandler(AutoEnumRegistersHandler);

            mExternal = new ExternalMH(initializeForm);
            // SuperLink support on the MH side is switched off, matching
            // SetSuperLinkEnabled(false, false) in LoadExternalForm.
            mExternal.SuperLinkIEnabled = false;

            // Fills the WMP value dictionaries before any form or signal uses them.
            ConstructWMPDicationaryValues();

            // Registers an OEM code on the base class list for this project.
            OemCodes.Add((int)OEM.JalvirixHome);
        }

        /// <summary>
        /// Sets the value label lists used by the WMP side. The mode list has five entries, the fan
        /// list four and the vane list five, the same counts as remappings 1, 2 and 3 built in
        /// InitializeConversions.
        /// </summary>
        private void ConstructWMPDicationaryValues()
        {
            WMPDictionary.ProjectOnOff = new string[] { "OFF", "ON" };
            WMPDictionary.ProjectMode = new string[] { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
            WMPDictionary.ProjectFansp = new string[] { "1", "2", "3", "4" };
            WMPDictionary.ProjectVaneUD = new string[] { "1", "2", "3", "4", "SWING" };
        }

        /// <summary>
        /// Reports that the 700 series is allowed for this project.
        /// </summary>
        public override bool Serie700Allowed()
        {
            return true;
        }

        /// <summary>
        /// Slug used to look up the connection diagram for this project.
        /// </summary>
        public override string DiagramSlug
        {
            get{return "connection-diagram-ha";}
        }

        public override string LinkSlug
        {
            get {return "link-app-ha"; }
        }

        /// <summary>
        /// Reports that a wiring diagram is available.
        /// </summary>
        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Parses the internal protocol received
        /// </summary>
        public override void ParseInternalProtocol(System.Xml.XmlNode node)
        {
            // Loading is delegated entirely to the WMP side; the MH side is loaded separately by
            // ParseExternalProtocol.
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        ///  Parses the external protocol received
        /// </summary>
        public override void ParseExternalProtocol(System.Xml.XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Generates a new XMLElement with the internal protocol info
        /// </summary>
        public override System.Xml.XmlElement GetInternalXMLNode(ref System.Xml.XmlElement node, System.Xml.XmlDocument xDoc)
        {
            // The ref node is passed through by value; the returned element is what the caller
            // should use.
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Generates a new XMLElement with the external protocol info
        /// </summary>
        public override System.Xml.XmlElement GetExternalXMLNode(ref System.Xml.XmlElement node, System.Xml.XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Fills the XblNode to export the project to XBL internal
        /// </summary>
        /// <param name="internalNode">The XblNode with info</param>
        /// <returns>True if not errors and false otherwise</returns>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            // Export of the internal side relies on EnabledWmpObjects prepared by PreXBLActions.
            return (mInternal.CreateInternalXBLNode(out internalNode, out messageError));
        }

        /// <summary>
        /// Fills the XblNode to export the project to XBL external
        /// </summary>
        /// <param name="externalNode">The XblNode with info</param>
        /// <returns>True if not errors and false otherwise</returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            // The -1 argument is passed through to the MH exporter unchanged.
            return (mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1));
        }

        /// <summary>
        /// Prepares the enabled objects, units and devices before exporting to XBL
        /// </summary>
        /// <param name="messageError">Error found</param>
        /// <returns>True if not errors and false otherwise</returns>
        public override bool PreXBLActions(out string messageError)
        {
            // Cleared here so that the success path returns an empty message.
            messageError = "";
            try
            {
                // All five enabled lists start empty, so running the method twice does not
                // accumulate entries.
                mInternal.EnabledWmpObjects = new List<WmpObject>();
                mInternal.WmpEnabledDevices = new List<WmpDevice>();
                mExternal.EnabledIUList = new List<MhUnit>();
                mExternal.EnabledOUList = new List<MhUnit>();
                mExternal.EnabledMhiObjects = new List<MhObject>();

                // First pass: copies every enabled object pair. Both lists receive their copy at
                // the same moment, so position k in EnabledWmpObjects and in EnabledMhiObjects
                // refer to the same signal.
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    if (mInternal.WmpObjects[i].IsEnabled)
                    {
                        WmpObject _enabledObj = new WmpObject(mInternal.WmpObjects[i]);
                        // Temporarily stores the position in the enabled list; the second loop
                        // uses it to find the matching MH object before it is overwritten with the
                        // real external id.
                        _enabledObj.ExternalID = (short)mInternal.EnabledWmpObjects.Count;
                        mInternal.EnabledWmpObjects.Add(_enabledObj);
                        // Reads mExternal.MhiObjects with the internal index i, which depends on
                        // the two full lists being aligned.
                        mExternal.EnabledMhiObjects.Add(new MhObject(mExternal.MhiObjects[i]));
                    }
                }

                // Conversions are built after the enabled lists exist and before any ids are
                // rewritten.
                CreateConversionsTable();

                List<int> _enabledConfigIds = mInternal.EnabledWmpObjects.Select(o => o.ConfigID).ToList();
                // The unit arrays are built from the config ids of enabled objects only, so a unit
                // with no enabled signals can end up absent from EnabledIUList or EnabledOUList.
                mExternal.MountUnitsArray(_enabledConfigIds);
                // Must run after MountUnitsArray because it reads EnabledIUList.
                MountDevicesArray();

                // Second pass: for each enabled object, locates its unit among the enabled units
                // and rewrites both external ids and the device index. This needs the unit and
                // device lists built just above.
                for (int i = 0; i < mInternal.EnabledWmpObjects.Count; i++)
                {
                    WmpObject _wmpObj = new WmpObject(mInternal.EnabledWmpObjects[i]);
                    // Uses the temporary position stored in the first pass to fetch the paired MH
                    // object.
                    MhObject _mhObj = new MhObject(mExternal.EnabledMhiObjects[_wmpObj.ExternalID]);
                    int _relativeIU = -1;
                    int _relativeOU = -1;
                    // An object that has an indoor index is placed by its indoor unit; the outdoor
                    // index is consulted only when there is no indoor index, and an object with
                    // neither keeps both relative indexes at -1.
                    if (_mhObj.IUIndex != -1)
                    {
                        _relativeIU = JalvirixMH.GetRelativeIUIndex(_mhObj, mExternal.EnabledIUList);
                    }
                    else if (_mhObj.OUIndex != -1)
                    {
                        _relativeOU = JalvirixMH.GetRelativeOUIndex(_mhObj, mExternal.EnabledOUList);
                    }

                    // The last argument tells the MH id builder whether the WMP object is GET_SET
                    // rather than read-only.
                    _wmpObj.ExternalID = JalvirixMH.ConstructMHExternalID(_mhObj, _relativeIU, _relativeOU, _wmpObj.Command == WmpCommand.GET_SET);
                    // The device index comes from the relative indoor index when set, otherwise
                    // from the relative outdoor index.
                    _wmpObj.DeviceIndex = JalvirixWmp.GetDeviceIndex(mInternal.WmpEnabledDevices, 0, _relativeIU != -1 ? _relativeIU : _relativeOU);
                    mInternal.EnabledWmpObjects[i] = _wmpObj;
                    // The MH object's external id is derived from the rewritten WMP object and its
                    // enabled position i.
                    mExternal.EnabledMhiObjects[i].ExternalID = (short)JalvirixWmp.ConstructWMPExternalID(_wmpObj, i, true);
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
        /// Numbers one WmpDevice per enabled unit in EnabledIUList, counting from 0. With three
        /// units where the second is disabled, the devices get indexes 0 and 1.
        /// </summary>
        private void MountDevicesArray()
        {
            int _deviceIndex = 0;
            foreach (MhUnit unit in mExternal.EnabledIUList)
            {
                if (unit.Enabled)
                {
                    mInternal.WmpEnabledDevices.Add(new WmpDevice() { DeviceIndex = _deviceIndex });
                    _deviceIndex++;
                }
            }
        }

        /// <summary>
        /// Rebuilds ActiveConversions from the current filters and operations and points
        /// ActiveMappings at mRemappings. Exceptions are logged and swallowed, so PreXBLActions
        /// continues even if conversions fail to build.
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

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // Internal objects are checked first; the external check runs only if the internal one
            // passes, and its message then overwrites the internal one.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// Applies the unit limits of the license to the project
        /// </summary>
        /// <param name="appLicense">The device license</param>
        public override void UpdateProjectLicense(string appLicense)
        {
            int _license;
            int _maxIUUnits;
            // A string that is not an integer is treated like the largest license, giving 128
            // indoor units.
            if (int.TryParse(appLicense, out _license))
            {
                switch (_license)
                {
                    // -1 and 3 both give 128 indoor units, 1 gives 16, 2 gives 64, and any other
                    // integer falls back to 4.
                    case -1:
                    case 3:
                        _maxIUUnits = 128;
                        break;
                    case 1:
                        _maxIUUnits = 16;
                        break;
                    case 2:
                        _maxIUUnits = 64;
                        break;
                    default:
                        _maxIUUnits = 4;
                        break;
                }
            }
            else
            {
                _maxIUUnits = 128;
            }

            mExternal.MaxIUUnits = _maxIUUnits;
            // The outdoor unit limit is 12 for every license.
            mExternal.MaxOUUnits = 12;
            // Each outdoor unit is budgeted 20 objects and each indoor unit 40, plus 6. With the
            // fallback of 4 indoor units this gives 6 + 240 + 160 = 406.
            mInternal.MaxObjects = 6 + 20 * mExternal.MaxOUUnits + 40 * mExternal.MaxIUUnits;
        }

        /// <summary>
        /// Highest license value accepted by this project, the one that maps to 128 indoor units
        /// above.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 3;
        }

        /// <summary>
        /// Returns the number of active signals on the gateway (Internal)
        /// </summary>
        /// <returns>The number active signals</returns>
        public override int GetActiveSignals()
        {
            int cont = 0;
            foreach (WmpObject obj in mInternal.WmpObjects)
            {
                if (obj.IsEnabled)
                    cont++;
            }
            return (cont);
        }

        /// <summary>
        /// Returns the maximum number of allowed signals on the gateway (Internal)
        /// </summary>
        /// <returns>The maximum number of allowed signals</returns>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Human-readable summary of a license value; 1, 2 and 3 name their indoor unit limits, any
        /// other integer reads as 4 indoor units, and a non-numeric string gives "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int _license;
            if (int.TryParse(appLicense, out _license))
            {
                switch (_license)
                {
                    case 1:
                        return "16 IUs; 12 OUs";
                    case 2:
                        return "64 IUs; 12 OUs";
                    case 3:
                        return "128 IUs; 12 OUs";
                    default:
                        return "4 IUs; 12 OUs";
                }
            }
            return "-";
        }

        /// <summary>
        /// Forwards the internal protocol's refresh request to the host with an empty string as
        /// sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Copies both lists and restores the enabled flags from the copies onto the current lists.
        /// </summary>
        private void InitializeAndRestore()
        {
            List<WmpObject> _userWMPObjects = mInternal.WmpObjects.ToList();
            List<MhObject> _userMhObjects = mExternal.MhiObjects.ToList();
            RestoreUserConfig(_userWMPObjects, _userMhObjects);
        }

        /// <summary>
        /// The sender must be a CellModificationModel; any other sender type throws an
        /// InvalidCastException here.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel _model = (CellModificationModel)sender;
            UpdateThisSignalGridView(_model, e);
        }

        /// <summary>
        /// Forwards auto-enumeration requests from the internal protocol to the host.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Sets the project-specific read-only cells of the dataGridView Row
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
        /// Builds one grid row per WMP object from the internal then external cells at the same
        /// index, then colours it. On any exception it logs the error, returns false and hands back
        /// null rows with the exception text appended to the message.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> listRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataGridViewRow, i);
                    mExternal.PopulateRow(ref dataGridViewRow, i);
                    // Conversion columns are added only when conversions are enabled, which this
                    // project reports as false.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref dataGridViewRow, i);
                    }

                    // The fore colour depends on whether the object's MH device is enabled and is
                    // applied to every cell of the row.
                    Color _col = GetRowForeColor(i);

                    foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                    {
                        // Background priority is general first, then virtual, then the value of
                        // cell 1 converting to true; a row matching none keeps its default cell
                        // style.
                        if (mInternal.WmpObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.WmpObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value) == true)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }

                        cell.Style.ForeColor = _col;
                    }

                    listRows.Add(dataGridViewRow);
                    // Visibility and read-only cells are applied after the row is added, and both
                    // mutate the row object already in the list.
                    ApplyRowVisualization(dataGridViewRow, i);
                    CheckThisRowSpecific(dataGridViewRow, -1, -1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return (false);
            }

            rows = listRows;
            errorMessage = "";
            return (true);
        }


        /// <summary>
        /// Appends the conversion summary cell and a button cell to a row. The button opens the
        /// conversion dialog for the clicked row and writes the result back to both objects.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            var conversionsCell = new DataGridViewTextBoxCell();
            conversionsCell.Value = "";

            DataGridViewTextButtonCell conversionBtnCell = new DataGridViewTextButtonCell() { ButtonClickHandler = (o, e) =>
            {
                var _button = (Control)o;
                var selectedCell = ((DataGridView)_button.Parent.Parent).SelectedCells[0];

                // Cell 0 holds the 1-based object id, so subtracting one gives the list index. It
                // replaces the captured i, so the handler edits the object of the row that was
                // clicked.
                int objectID = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                i = objectID;

                // The summary text cell is the column immediately left of the button.
                var _cellStr = ((DataGridView)_button.Parent.Parent).Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];

                ConversionObject conversionObj = new ConversionObject(mInternal.WmpObjects[i]);

                ConversionObject conversionExt = new ConversionObject(mExternal.MhiObjects[i]);


                // The dialog receives copies of the current filters, operations and both objects'
                // conversion settings; nothing is changed unless SaveResults is true.
                using (frmSelectConversion dlg = new frmSelectConversion(this.mFilters, this.mOperations, conversionObj, conversionExt, Internal_Protocol.WMP, External_Protocol.MH))
                {
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    dlg.ShowDialog();
                    if (dlg.SaveResults)
                    {
                        mInternal.WmpObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.WmpObjects[i], dlg.InternalObject);
                        mExternal.MhiObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MhiObjects[i], dlg.ExternalObject);

                        // If any of the four filter or operation lists is non-empty, the summary
                        // string is shown and the button reads as enabled; otherwise both cells
                        // are reset.
                        if (dlg.InternalObject.FilterIDs.Count != 0 || dlg.InternalObject.OperationIDs.Count != 0 || dlg.ExternalObject.FilterIDs.Count != 0 || dlg.ExternalObject.OperationIDs.Count != 0)
                        {
                            _cellStr.Value = JalvirixConversion.CreateStringFromConversions(dlg.InternalObject.FilterIDs, dlg.InternalObject.OperationIDs, dlg.ExternalObject.FilterIDs, dlg.ExternalObject.OperationIDs);
                            e.Text = Properties.Resources.text_enabled;
                        }

                        else
                        {
                            _cellStr.Value = "";
                            e.Text = "-";
                        }

                        // Flags the project as needing a save only when the dialog results were
                        // kept.
                        UpdateNeedSave("", e);
                    }
                }
                // Marks the click handled whether or not the dialog was saved.
                e.Handled = true;
            }
            };

            
            // Initial cell contents reflect the conversions already stored on both objects at
            // index i.
            if (mInternal.WmpObjects[i].FilterIDs.Count != 0 || mInternal.WmpObjects[i].OperationIDs.Count != 0 || mExternal.MhiObjects[i].FilterIDs.Count != 0 || mExternal.MhiObjects[i].OperationIDs.Count != 0)
            {
                conversionsCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.WmpObjects[i].FilterIDs, mInternal.WmpObjects[i].OperationIDs, mExternal.MhiObjects[i].FilterIDs, mExternal.MhiObjects[i].OperationIDs);
                conversionBtnCell.Value = Properties.Resources.text_enabled;
            }

            else
            {
                conversionBtnCell.Value = "-";
            }


            row.Cells.Add(conversionsCell);
            row.Cells.Add(conversionBtnCell);

            // Virtual rows cannot have their conversions edited.
            if (mInternal.WmpObjects[i].IsVirtual)
            {
                conversionBtnCell.ReadOnly = true;
            }
        }
        /// <summary>
        /// Modifies the object based on the information of this row
        /// </summary>
        /// <param name="oldDataRow">The data row contaning the info</param>
        /// <param name="rowIndex">The row index</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {

            // Splits the grid row back into its internal part and its external part and saves each
            // to the object identified by cell 0. The internal part is the first
            // GetInternalCols().Count cells and the external part the next GetExternalCols().Count
            // cells.
            DataGridViewRow newRow = new DataGridViewRow();
            int objectID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned and its value is assigned explicitly, so the new row carries
                // the current values.
                DataGridViewCell dataGridViewCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataGridViewCell.Value = oldDataRow.Cells[i].Value;
                newRow.Cells.Add(dataGridViewCell);
            }
            // Cell 0 holds the 1-based id, so objectID is the list index shared by both protocols.
            mInternal.SaveThisRow(newRow, objectID);

            newRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell dataGridViewCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataGridViewCell.Value = oldDataRow.Cells[i].Value;
                newRow.Cells.Add(dataGridViewCell);
            }
            mExternal.SaveThisRow(newRow, objectID);
            // After both sides are saved, the user's enabled choice is recorded so that a later
            // signal rebuild can restore it.
            StoreUserAddress(objectID);
        }

        /// <summary>
        /// Records one signal's enabled state in the address store, keyed by signal spec, indoor
        /// index, outdoor index and port -1. CreateMhWmpObject queries the store with the same
        /// spec, indexes and port -1 when it rebuilds signals.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            HvacCharacter _hc = new HvacCharacter
            {
                Signal = mExternal.MhiObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.MhiObjects[idxConfig].IUIndex,
                OuIndex = mExternal.MhiObjects[idxConfig].OUIndex,
                PortIndex = -1
            };

            AddressesStorer.AddItem(_hc, mInternal.WmpObjects[idxConfig].AcNum.ToString(), mInternal.WmpObjects[idxConfig].IsEnabled, false);

        }

        /// <summary>
        /// Removes the pair at index from both lists, then renumbers. Each remaining MH object gets
        /// ConfigID and ExternalID equal to its new position, which is why callers delete several
        /// objects from the highest ConfigID down.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.WmpObjects.RemoveAt(index);
            mExternal.MhiObjects.RemoveAt(index);
            // Internal config indexes are reordered by the WMP side itself.
            mInternal.ReorderIdxConfigs();

            for (int i = 0; i < mExternal.MhiObjects.Count; i++)
            {
                // Each MH object is replaced by an updated copy rather than changed in place.
                MhObject _updObj = new MhObject(mExternal.MhiObjects[i]);
                _updObj.ConfigID = (short)i;
                _updObj.ExternalID = (short)i;
                mExternal.MhiObjects[i] = _updObj;
            }

        }

        /// <summary>
        /// Fixed objects, which include every signal created by this class, cannot be removed from
        /// the grid.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.WmpObjects[index].IsFixed)
            {
                return (false);
            }
            return (true);
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.WmpObjects[index].IsVirtual)
            {
                return (true);
            }
            return (false);
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.WmpObjects[index].IsGeneral)
            {
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Rows whose MH device is disabled get the disabled fore colour; all others are black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MhiObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// Checks the App if there is an error
        /// </summary>
        /// <param name="firstError">Returns the first error index</param>
        /// <param name="isDHCP">If DHCP is selected</param>
        /// <param name="errorMessage">Error found</param>
        /// <returns>True if correct project and false otherwise</returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // A project with no enabled objects fails before any parameter check.
            if(!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!mInternal.CheckWMPParams)
            {
                error = ErrorCheckProject.GENERAL;
                // The internal parameter check gives no message of its own, so a resource string
                // is used.
                errorMessage = QuameTix.Protocols.WMP.Internal.Resources.error_params;
                return false;
            }
            if (!mExternal.CheckMhiParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            // Runs after the parameter checks; CheckLicense rebuilds the enabled lists used by
            // both license checks.
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // The returned string becomes the error message, but failure is decided only by
            // firstError being something other than -1 after the call.
            errorMessage = CheckObjects(ref firstError);
            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return (false);
            }

            error = ErrorCheckProject.NO_ERROR;
            return (true);
        }

        /// <summary>
        /// Validates only the enabled WMP objects; CheckProjectObjects reports the failing position
        /// through firstError.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {

            List<WmpObject> copyWMPObjects = mInternal.WmpObjects.Where(x => x.IsEnabled).ToList();

            string index = mInternal.CheckProjectObjects(copyWMPObjects, ref firstError);
            if (index != "0")
                return index;

            return "0";
        }

        /// <summary>
        /// Refreshes the conversion indexes on both sides against the same filter and operation
        /// lists.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Checks the license limits of the enabled objects
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledWmpObjects = new List<WmpObject>();
            mExternal.EnabledMhiObjects = new List<MhObject>();

            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.MhiObjects[i]))
                {
                    // ExternalID is set to the position in the enabled list, as in the first pass
                    // of PreXBLActions.
                    mInternal.EnabledWmpObjects.Add(new WmpObject(mInternal.WmpObjects[i]) { ExternalID = (short)mInternal.EnabledWmpObjects.Count });
                    // Unlike PreXBLActions, the MH object is added without being copied.
                    mExternal.EnabledMhiObjects.Add(mExternal.MhiObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledWmpObjects.Clear();
            mExternal.EnabledMhiObjects.Clear();

            errorMessage = "";
            return true;
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Hides the auto-name checkbox and the auto-enumeration button on the signals tab for
            // this project.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            return (stuControl);
        }

        /// <summary>
        /// Swaps the id in cell 0 between two rows being moved and mirrors it into the first
        /// external column, so both halves of each row keep showing the same id.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int tmpIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = tmpIndex.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = tmpIndex.ToString();
        }

        /// <summary>
        /// Wires the internal form's info event to UpdateInfoInternal and turns update mode off.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalWMP _form = (frmInternalWMP)GetInternalForm();
            _form.UpdateInfo += new System.EventHandler(UpdateInfoInternal);
            _form.SetUpdateModeEnabled(false);
            return _form;
        }

        /// <summary>
        /// Subscribes the unit and configuration handlers below to the MH form and turns off
        /// outdoor monitoring, consumption and SuperLink options. The form is returned as an
        /// embedded child that fills its container.
        /// </summary>
        public override Form LoadExternalForm()
        {
            QuameTix.Protocols.MH.frmExternalMH _form = (QuameTix.Protocols.MH.frmExternalMH)GetExternalForm();
            _form.ModifyUnitNoUpdate += new System.EventHandler<MyEventArgs>(ModifyUnitNoUpdate);
            _form.SetInternalProtocol(_internalProtocol);
            _form.AddRemoveUnit += new System.EventHandler<MyEventArgs>(AddRemoveUnit);
            _form.AddRemoveAllOU += new System.EventHandler<MyEventArgs>(AddRemoveAllOU);
            _form.ModifyUnit += new System.EventHandler<MyEventArgs>(ModifyUnit);
            _form.UpdateGlobalParamConfig += new System.EventHandler<MyEventArgs>(UpdateGlobalParamConfig);
            _form.InitializeUnits += new System.EventHandler<MyEventArgs>(InitializeUnits);
            _form.StopUpdate += new System.EventHandler<MyEventArgs>(StopUpdate);
            // Outdoor monitoring is turned off on the form, while AddRemoveAllOU still reacts if
            // the form raises that event.
            _form.EnableMonitoringOU(false);
            _form.SetConsumptionEnabled(false);
            _form.SetSuperLinkEnabled(false,false);
            _form.TopLevel = false;
            _form.AutoScroll = true;
            _form.Dock = DockStyle.Fill;
            return _form;
        }

        /// <summary>
        /// Passes the internal form to the WMP side to load its options.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalWMP _frm = (frmInternalWMP)_form;
            mInternal.LoadFormOptions(_frm);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            QuameTix.Protocols.MH.frmExternalMH _frm = (QuameTix.Protocols.MH.frmExternalMH)_form;
            // Uses the communication object stored by InitializeExternalComms, which is null if
            // that has not run yet.
            mExternal.LoadFormOptions(_frm, _mComm);
        }

        /// <summary>
        /// Stores the communication object and passes the current unit limits to the form, so
        /// UpdateProjectLicense should have run first for the form to see the licensed limits.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            QuameTix.Protocols.MH.frmExternalMH _frmExternal = (QuameTix.Protocols.MH.frmExternalMH)frmExternal;
            _mComm = commObject;
            _frmExternal.InitializeComms(_mComm);
            _frmExternal.InitializeLicense(mExternal.MaxIUUnits, mExternal.MaxOUUnits);
        }

        /// <summary>
        /// Parses the change of value
        /// </summary>
        /// <param name="line">The line for parse</param>
        /// <param name="id">The id of the change of value</param>
        /// <param name="value">The value of the change of value</param>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol,ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing line-break characters are removed; "abc\r\n" loses both and
                // becomes "abc".
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);

                // A leading "0" marks the internal protocol; any other first character, including
                // an empty line, goes to the MH side.
                if (line.StartsWith("0"))
                {
                    //Internal protocol, WMP
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    //External protocol, MH
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error Parsing console COV. Error: " + ex.Message, 0);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Creates the line to update an object value
        /// </summary>
        /// <param name="value">The value to set</param>
        /// <param name="rowIndex">The row of the object</param>
        /// <param name="columnIndex">The column of the object</param>
        /// <param name="cfgId">The cfg ID of the object to set</param>
        /// <returns>The line formatted to be sent to the MBS</returns>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId); //internal protocol
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId); //external protocol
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
        /// Same column rule as CreateUpdateValueLine: column 1 asks the internal protocol, anything
        /// else the external one, and failures return an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string _line;
                if (columnIndex == 1)
                {
                    _line = mInternal.CreateInternalAskValueLine(objConfigID); //internal protocol
                }
                else
                {
                    _line = mExternal.CreateExternalAskValueLine(objConfigID); //external protocol
                }
                return _line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns the internal line at index 0 and the external line at index 1. If either builder
        /// throws, both entries come back empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[2]
                {
                    mInternal.CreateInternalAskValueLine(objConfigID), //internal protocol
                    mExternal.CreateExternalAskValueLine(objConfigID)  //external protocol
                };
            }
            catch (Exception ex)
            {
                string[] _lines = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return _lines;
            }
        }

        /// <summary>
        /// Gets the external protocol prefix
        /// </summary>
        /// <returns>The prefix of the current outdoor protocol</returns>
        public override string GetExternalPrefix()
        {
            return mExternal.GetPrefix();
        }

        /// <summary>
        /// Delegates the internal write permission of one object to the WMP side.
        /// </summary>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// The WMP side decides through the two ref flags whether a save is needed and whether the
        /// grid must be rebuilt; each event is raised only when its flag comes back true.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool _updateNeedSave = false;
            bool _updateSignalsGridView = false;

            mInternal.UpdateInfoInternal(sender, e, ref _updateNeedSave, ref _updateSignalsGridView);
            if (_updateNeedSave)
                UpdateNeedSave(sender, e);
            if (_updateSignalsGridView)
                UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Forwards the form's stop request to the host with an empty string as sender.
        /// </summary>
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Handles a unit edited in the MH form. The arguments are unit index, indoor flag, append
        /// flag and change-enabled flag. Signals are deleted when the unit becomes disabled and
        /// created when it goes from disabled to enabled. An enabled unit that stays enabled only
        /// has its stored copy replaced.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            // Works on a copy of the form's unit so later edits in the form do not reach the
            // stored list.
            MhUnit _MHUnit = new MhUnit((MhUnit)sender);
            int _unitIndex = (int)args.Args[0];
            bool _isIndoor = (bool)args.Args[1];
            bool _appendUnit = (bool)args.Args[2];
            bool _changeEnabled = (bool)args.Args[3];

            // The previous enabled state is read before the stored unit is replaced below.
            bool _previousUnitStatus = _isIndoor ? mExternal.IndoorUnitList[_unitIndex].Enabled : mExternal.OutdoorUnitList[_unitIndex].Enabled;
            bool _currentEnabled = _MHUnit.Enabled;

            //no changes made
            if (JalvirixMH.MHUnitsEqual(_MHUnit, _isIndoor ? mExternal.IndoorUnitList[_unitIndex] : mExternal.OutdoorUnitList[_unitIndex]))
            {
                // With nothing changed, the grid is refreshed and the project marked for saving
                // only when both the append and change-enabled flags are set.
                if (_appendUnit && _changeEnabled)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }

            //update the changes done in the unit
            if (_isIndoor)
            {
                mExternal.IndoorUnitList[_unitIndex] = _MHUnit;
                //if new status is Disabled
                if (!mExternal.IndoorUnitList[_unitIndex].Enabled)
                {
                    //ready to disabling Indoor Unit
                    DeleteUnitSignals(mExternal.IndoorUnitList[_unitIndex], true);
                }
                //if new staus is Enabled and Previous was disabled
                else if (_currentEnabled && !_previousUnitStatus)
                {
                    //ready to enabling Indoor Unit
                    CreateUnitSignals(mExternal.IndoorUnitList[_unitIndex]);
                }
            }
            else
            {
                mExternal.OutdoorUnitList[_unitIndex] = _MHUnit;
                //if new status is Disabled
                if (!mExternal.OutdoorUnitList[_unitIndex].Enabled)
                {
                    //ready to disabling Outdoor Unit
                    DeleteUnitSignals(mExternal.OutdoorUnitList[_unitIndex], false);
                }
                //if new staus is Enabled and Previous was disabled
                else if (_currentEnabled && !_previousUnitStatus)
                {
                    //ready to enabling Outdoor Unit
                    CreateOUSignals(mExternal.OutdoorUnitList[_unitIndex]);
                }
            }

            // The grid is rebuilt only when the append flag is set, but the project is always
            // marked for saving after a change.
            if (_appendUnit)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The sender is the new monitoring flag. Turning it on creates the signal for each enabled
        /// outdoor unit and turning it off deletes them; disabled units are skipped either way.
        /// </summary>
        private void AddRemoveAllOU(object sender, EventArgs e)
        {
            //add signals
            mExternal.GlobalConfig.MonitoringOU = (bool)sender;
            if (mExternal.GlobalConfig.MonitoringOU)
            {
                foreach (MhUnit unit in mExternal.OutdoorUnitList.Where(x => x.Enabled == true))
                {
                    CreateOUSignals(unit);
                }
            }
            //remove signals
            else
            {
                foreach (MhUnit unit in mExternal.OutdoorUnitList.Where(x => x.Enabled == true))
                {
                    DeleteUnitSignals(unit, false);
                }
            }
            
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Replaces a stored unit and regenerates its signals by deleting then recreating them at
        /// the position computed from its index. The arguments are unit index, indoor flag and
        /// append flag.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            MhUnit _MHUnit = new MhUnit((MhUnit)sender);
            int _unitIndex = (int) args.Args[0];
            bool _isIndoor = (bool) args.Args[1];
            bool _appendUnit = (bool)args.Args[2];

            if (_isIndoor)
            {
                if (JalvirixMH.MHUnitsEqual(_MHUnit, mExternal.IndoorUnitList[_unitIndex]))
                {
                    return;
                }
                mExternal.IndoorUnitList[_unitIndex] = _MHUnit;
                // A disabled unit is stored but its signals are left alone, and neither the grid
                // refresh nor the save flag is raised.
                if (!_MHUnit.Enabled)
                {
                    return;
                }
                DeleteUnitSignals(mExternal.IndoorUnitList[_unitIndex],true);
                CreateUnitSignals(mExternal.IndoorUnitList[_unitIndex]);
            }
            else
            {
                if (JalvirixMH.MHUnitsEqual(_MHUnit, mExternal.OutdoorUnitList[_unitIndex]))
                {
                    return;
                }
                mExternal.OutdoorUnitList[_unitIndex] = _MHUnit;
                if (!_MHUnit.Enabled)
                {
                    return;
                }

                DeleteUnitSignals(mExternal.OutdoorUnitList[_unitIndex],false);
                CreateOUSignals(mExternal.OutdoorUnitList[_unitIndex]);
            }

            if (_appendUnit)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);

        }

        /// <summary>
        /// Replaces the MH global configuration with a copy and rebuilds the indoor and outdoor
        /// signals from the current unit lists. The enabled flags are then copied back from
        /// snapshots taken before the rebuild.
        /// </summary>
        private void UpdateGlobalParamConfig(object sender, EventArgs e)
        {
            mExternal.GlobalConfig = new MhiGlobalConfig((MhiGlobalConfig)sender);
            List<WmpObject> _userWMPObjects = mInternal.WmpObjects.ToList();
            List<MhObject> _userMhObjects = mExternal.MhiObjects.ToList();
            // Indoor units are rebuilt before outdoor units; each call also refreshes the grid and
            // flags a save.
            InitializeUnits(mExternal.IndoorUnitList, new MyEventArgs(new object[] { true }));
            InitializeUnits(mExternal.OutdoorUnitList, new MyEventArgs(new object[] { false }));
            RestoreUserConfig(_userWMPObjects, _userMhObjects);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Replaces one unit list with a copy of sender, deletes every signal belonging only to
        /// that side and recreates signals for its enabled units. The single argument is the indoor
        /// flag.
        /// </summary>
        private void InitializeUnits(object sender, MyEventArgs e)
        {
            List<MhUnit> _dataSource = (List<MhUnit>)sender;
            bool _isIndoor = (bool)(e.Args[0]);
            if (_isIndoor)
            {
                mExternal.IndoorUnitList = _dataSource.ToList();

            }
            else
            {
                mExternal.OutdoorUnitList = _dataSource.ToList();
            }
            List<MhObject> _signalsToRemove;
            //remove unit signals
            if (_isIndoor)
            {
                // Indoor signals are those with an indoor index and no outdoor index; outdoor
                // signals are the reverse.
                _signalsToRemove = mExternal.MhiObjects.Where(x => x.IUIndex != -1 && x.OUIndex == -1).ToList();
            }
            else
            {
                _signalsToRemove = mExternal.MhiObjects.Where(x => x.OUIndex != -1 && x.IUIndex == -1).ToList();
            }
            // Deleting from the highest ConfigID down keeps the positions of signals still waiting
            // to be deleted unchanged, because DeleteObject renumbers only the entries after the
            // removed one.
            _signalsToRemove = _signalsToRemove.OrderByDescending(x => x.ConfigID).ToList();
            foreach (MhObject _signal in _signalsToRemove)
            {
                DeleteObject(_signal.ConfigID);
            }

            //create signals
            if (_isIndoor)
            {
                foreach (MhUnit _unit in mExternal.IndoorUnitList)
                {
                    if (_unit.Enabled)
                    {
                        CreateUnitSignals(_unit);
                    }
                }
            }
            else if (mExternal.GlobalConfig.MonitoringOU)
            {
                foreach (MhUnit _unit in mExternal.OutdoorUnitList)
                {
                    if (_unit.Enabled)
                    {
                        CreateOUSignals(_unit);
                    }
                }
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// This method is called only during the sesion process, no changes are made in the Indoor Unit configuration
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            MhUnit _MHUnit = new MhUnit((MhUnit)sender);
            int _unitIndex = (int)args.Args[0];
            if (JalvirixMH.MHUnitsEqual(_MHUnit,mExternal.IndoorUnitList[_unitIndex]))
            {
                return;
            }
            mExternal.IndoorUnitList[_unitIndex] = _MHUnit;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Removes every signal whose indoor index (or outdoor index when isIndoor is false) equals
        /// the unit's Index, deleting from the highest ConfigID down for the same reason as in
        /// InitializeUnits.
        /// </summary>
        private void DeleteUnitSignals(MhUnit unit, bool isIndoor)
        {
            int unitIndex = unit.Index;
            List<MhObject> _signalsToRemove;
            //remove unit signals
            if (isIndoor)
            {
                _signalsToRemove = mExternal.MhiObjects.Where(x => x.IUIndex == unitIndex).ToList();
            }
            else
            {
                _signalsToRemove = mExternal.MhiObjects.Where(x => x.OUIndex == unitIndex).ToList();
            }
            _signalsToRemove = _signalsToRemove.OrderByDescending(x => x.ConfigID).ToList();
            foreach (MhObject _signal in _signalsToRemove)
            {
                DeleteObject(_signal.ConfigID);
            }

        }

        //we create all the objects from the unit list
        private void InitializeUnitsConfig()
        {
            UpdateSignalsMutex.WaitOne();
            mInternal.WmpObjects.Clear();
            mExternal.MhiObjects.Clear();

            //Initialitze the Outdoor Objects
            for (int i = 0; i < mExternal.OutdoorUnitList.Count; i++)
            {
                if (mExternal.OutdoorUnitList[i].Enabled)
                {
                    CreateOUSignals(mExternal.OutdoorUnitList[i]);
                }
            }
            //Initialization of the Indoor Objects
            for (int i = 0; i < mExternal.IndoorUnitList.Count; i++)
            {
                if (mExternal.IndoorUnitList[i].Enabled)
                {
                    CreateUnitSignals(mExternal.IndoorUnitList[i]);
                }
            }

            // The mutex is released before the events are raised, so their handlers can take it.
            UpdateSignalsMutex.ReleaseMutex();
            UpdateSignalsGridView("", new EventArgs());
            UpdateNeedSave("", new EventArgs());
        }

        /// <summary>
        /// Inserts the eight-signal block of an indoor unit at the position given by
        /// CalculteIdToInsert. Later objects' ConfigIDs are shifted first, and both lists are then
        /// re-sorted so that position and ConfigID agree again.
        /// </summary>
        public void CreateUnitSignals(MhUnit unit)
        {
            int _iConfigId = CalculteIdToInsert(unit.Index,true);
            //we have to increment the following objects
            int _increment = 8;
            // The increment must equal the number of objects CreateSignalsWithParams adds to each
            // list, which is eight.
            mInternal.IncrementIdxConfig(_iConfigId-1, _increment); //adjust for index to count, then start from the last one
            mExternal.IncrementIdxConfig(_iConfigId-1, _increment);
            CreateSignalsWithParams(unit, _iConfigId);
            // Sorting restores list order by ConfigID after the new objects were added.
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MhiObjects = mExternal.MhiObjects.OrderBy(x => x.ConfigID).ToList();

        }

        /// <summary>
        /// Creates the eight WMP objects and then the eight MH objects of one indoor unit with
        /// consecutive ConfigIDs starting at configID. Without a configID each block starts at the
        /// end of its own list. The k-th WMP object pairs with the k-th MH object.
        /// </summary>
        private void CreateSignalsWithParams(MhUnit unit, int configID = -1)
        {
            int _idxcfg;
            if (configID == -1)
            {
                _idxcfg = mInternal.WmpObjects.Count;
            }
            else
            {
                _idxcfg = configID;
            }
            // Arguments in order: indoor index, no outdoor index, signal spec, signal number,
            // ConfigID, command, AC number, fixed, virtual, general, then the conversion operation
            // id. The AC number is the unit index plus one, so unit 0 is AC 1.
            CreateMhWmpObject(unit.Index, -1, SIG_WMP_MH_IU_ON_OFF, 0, _idxcfg++, 2, unit.Index + 1, true, false, false);
            // Conversion ids 2, 3 and 4 select the LUT_REMAP operations whose first parameter is
            // 1, 2 and 3, the ids of the remappings built in InitializeConversions.
            CreateMhWmpObject(unit.Index, -1, SIG_WMP_MH_IU_OPERATION_MODE, 1, _idxcfg++, 2, unit.Index + 1, true, false, false, 2);
            CreateMhWmpObject(unit.Index, -1, SIG_WMP_MH_IU_FAN_SPEED, 2, _idxcfg++, 2, unit.Index + 1, true, false, false, 3);
            CreateMhWmpObject(unit.Index, -1, SIG_WMP_MH_IU_VANE_POSITION, 3, _idxcfg++, 2, unit.Index + 1, true, false, false, 4);
            // The setpoint and room temperature use operation 0, the ARITH one.
            CreateMhWmpObject(unit.Index, -1, SIG_WMP_MH_IU_TEMP_SETPOINT, 5, _idxcfg++, 2, unit.Index + 1, true, false, false, 0);
            CreateMhWmpObject(unit.Index, -1, SIG_WMP_MH_IU_ROOM_TEMP, 6, _idxcfg++, 0, unit.Index + 1, true, false, false, 0);
            CreateMhWmpObject(unit.Index, -1, SIG_WMP_MH_IU_UNIT_ERRCODE, 7, _idxcfg++, 0, unit.Index + 1, true, false, false);
            // Operation 1 points to remapping 0, which swaps 0 and 1.
            CreateMhWmpObject(unit.Index, -1, SIG_WMP_MH_IU_ERROR_IU, 8, _idxcfg, 0, unit.Index + 1, true, false, false,1);


            // The MH block is numbered from the same start as the WMP block so each pair shares a
            // ConfigID.
            if (configID == -1)
            {
                _idxcfg = mExternal.MhiObjects.Count;
            }
            else
            {
                _idxcfg = configID;
            }
            // The external objects are created in the internal order: MH signal 6 (setpoint status)
            // pairs with the setpoint and 13 (room temp) with the room temp. Pairing follows
            // ConfigID order, so reordering either block changes which internal signal maps to
            // which MH offset.
            mExternal.CreateMhiObject(_idxcfg, _idxcfg++, unit.Index, -1, false, true, true, 2, (int)IU_OFFSET.ON_OFF, -1);
            mExternal.CreateMhiObject(_idxcfg, _idxcfg++, unit.Index, -1, false, true, true, 4, (int)IU_OFFSET.MODE, 2,true);
            mExternal.CreateMhiObject(_idxcfg, _idxcfg++, unit.Index, -1, false, true, true, 8, (int)IU_OFFSET.FAN, 3, true);
            mExternal.CreateMhiObject(_idxcfg, _idxcfg++, unit.Index, -1, false, true, true, 12, (int)IU_OFFSET.VANE, 4, true);
            mExternal.CreateMhiObject(_idxcfg, _idxcfg++, unit.Index, -1, false, true, true, 6, (int)IU_OFFSET.SETPOINT_TEMP, 0, true);
            mExternal.CreateMhiObject(_idxcfg, _idxcfg++, unit.Index, -1, false, true, true, 13, (int)IU_OFFSET.ROOM_TEMP, 0, true);
            mExternal.CreateMhiObject(_idxcfg, _idxcfg++, unit.Index, -1, false, true, true, 15, (int)IU_OFFSET.ERROR, -1);
            mExternal.CreateMhiObject(_idxcfg, _idxcfg, unit.Index, -1, false, true, true, 0, (int)IU_OFFSET.IU_ERROR,1,true);
        }

        /// <summary>
        /// Creates one WMP object whose enabled state comes from the address store. A signal the
        /// user enabled or disabled before a rebuild therefore comes back in that state, as long as
        /// StoreUserAddress recorded it under the same spec and indexes.
        /// </summary>
        private void CreateMhWmpObject(int unitIdx, int ouIndex, int idxSignalSpec, int idxSignal, int idxConfigOffset, int cmd, int acnum, bool isFixed,bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            bool _activeFromUnit = AddressesStorer.GetActiveFromUnit(true, idxSignalSpec, unitIdx, ouIndex, -1);

            // The same position is passed as both config index and offset, and the name and
            // allowed values are built from the indexes and signal spec.
            mInternal.CreateWMPObject(idxConfigOffset, idxConfigOffset, GetSignalName(unitIdx, ouIndex, idxSignalSpec), _activeFromUnit, acnum, idxSignal,
                idxSignalSpec, GetAllowedValues(unitIdx, ouIndex, idxSignalSpec), cmd, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);

        }

        /// <summary>
        /// Returns the ConfigID right after the last object of earlier units. For an indoor unit,
        /// every object with a smaller indoor index counts, which includes outdoor objects whose
        /// indoor index is -1. Example: outdoor objects at 0–2 and unit 0 at 3–10 give 3 for unit 0
        /// and 11 for unit 1.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit, bool isIndoor)
        {
            List<MhObject> _objects;

            if (isIndoor)
            {
                _objects = mExternal.MhiObjects.Where(x => x.IUIndex < selectedUnit).ToList();
            }
            else
            {
                // For an outdoor unit, only outdoor-only objects of lower outdoor units count, so
                // outdoor signals sit at the top of the list.
                _objects = mExternal.MhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex != -1 && x.OUIndex < selectedUnit).ToList();
            }

            // With no earlier objects the block starts at ConfigID 0.
            if (_objects.Count == 0)
            {
                return 0;
            }
            return _objects.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Inserts the single signal of an outdoor unit at its computed position, shifting later
        /// ConfigIDs by one and re-sorting both lists, like CreateUnitSignals.
        /// </summary>
        public void CreateOUSignals(MhUnit unit)
        {
            int addressInc = 1;
            int _iConfigId = CalculteIdToInsert(unit.Index,false);
            //we have to increment the following objects
            mInternal.IncrementIdxConfig(_iConfigId - 1, addressInc); //adjust for index to count, then start from the last one
            mExternal.IncrementIdxConfig(_iConfigId - 1, addressInc);
            CreateThisOUSignals(unit,_iConfigId);
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MhiObjects = mExternal.MhiObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the outdoor communication-error pair at configID. The WMP object is keyed by the
        /// unit's OutdoorUnitAddress, while the MH object is keyed by the unit's Index.
        /// </summary>
        private void CreateThisOUSignals(MhUnit unit, int configID=-1)
        {
            int _idxcfg;

            if (configID == -1)
            {
                _idxcfg = mInternal.WmpObjects.Count;
            }
            else
            {
                _idxcfg = configID;
            }
            CreateMhWmpObject(-1, unit.OutdoorUnitAddress, SIG_WMP_MH_OU_COMM_ERROR, 9, _idxcfg++, 0, unit.Index + 1, true, false, false);
            if (configID == -1)
            {
                _idxcfg = mExternal.MhiObjects.Count;
            }
            else
            {
                _idxcfg = configID;
            }
            mExternal.CreateMhiObject(_idxcfg, _idxcfg++, -1, unit.Index, false, true, true, 18, (int)OU_OFFSET.ERROR,-1);
        }

        /// <summary>
        /// For each object, this function returns if the cell should be visualized or not, also if changes are made, to the shown cell, this method won't be called, this method is to check the columns beginning
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> cols = new List<int>();
            int offset = 0;
            //columns offset
            mInternal.GetVisibleColumns(cols, offset);
            //columns offset
            offset += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(cols, offset);

            return cols;
        }

        /// <summary>
        /// Adds the shared conversion headers only when conversions are enabled.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var colHeaders = new List<DataGridViewColumn>();

            //Valid for all the projects
            if (ConversionsEnabled())
            {
                colHeaders.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return (colHeaders);
        }

        /// <summary>
        /// Checks if the column can change more than one row at the same time
        /// </summary>
        /// <param name="columnIndex">The column to check</param>
        /// <returns>True if can be changed more than one row at the same time or false otherwise</returns>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            //default true
            bool allowMulitChange = true;
            // Internal columns are checked by the WMP side, the next external block by the MH
            // side, and any column beyond both allows multi-change.
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowMulitChange = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allowMulitChange = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowMulitChange;
        }

        /// <summary>
        /// An object counts as enabled here when its MH device is enabled, regardless of the
        /// object's own flag.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.MhiObjects[objectId]))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validation is delegated to the internal side; the proposed value is not passed on.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reports that rows are fixed, which fits the signal blocks generated per unit.
        /// </summary>
        public override bool IsFixedRows()
        {
            return (true);
        }

        /// <summary>
        /// Importing signals is not offered for this project.
        /// </summary>
        public override bool ImportAvailable()
        {
            return false;
        }

        /// <summary>
        /// Turns off the conversion columns and the extra cells added by PopulateExtraParameters.
        /// </summary>
        public override bool ConversionsEnabled()
        {
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // Builds the MH tooltip from the object's signal index, unit indexes and the
            // configured temperature units.
            return (JalvirixMH.GetSignalAllowedValues(mExternal.MhiObjects[objIndex].SignalIndex, mExternal.MhiObjects[objIndex].OUIndex, mExternal.MhiObjects[objIndex].IUIndex, mExternal.GlobalConfig.MhTemperatureUnits));
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // The WMP tooltip is derived from the MH object at the same index, which relies on the
            // two lists staying aligned.
            return (GetAllowedValues(mExternal.MhiObjects[objIndex].IUIndex, mExternal.MhiObjects[objIndex].OUIndex, mExternal.MhiObjects[objIndex].SignalSpecIndex));
        }

        /// <summary>
        /// Text of the allowed values for one signal. The outdoor index is tested first, so an
        /// object with both indexes is treated as outdoor. Temperature ranges follow the MH
        /// temperature units: 16–30 ºC equals 60.8–86 ºF, and 0 ºC equals 32 ºF.
        /// </summary>
        private string GetAllowedValues(int IUIdx, int OUIdx, int signalSpecIndex)
        {
            if (OUIdx != -1)
            {
                if (signalSpecIndex == SIG_WMP_MH_OU_COMM_ERROR)
                {
                    return "OK/ERR";
                }
                return "";
            }
            if (IUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_MH_IU_ON_OFF:
                        return "ON/OFF";
                    case SIG_WMP_MH_IU_OPERATION_MODE:
                        return "HEAT/COOL/FAN/DRY/AUTO";
                    case SIG_WMP_MH_IU_FAN_SPEED:
                        return "1/2/3/4";
                    case SIG_WMP_MH_IU_VANE_POSITION:
                        return "1/2/3/4/SWING";
                    case SIG_WMP_MH_IU_TEMP_SETPOINT:
                        if (mExternal.GlobalConfig.MhTemperatureUnits == JalvirixMH.MHITemperatureMode.CELSIUS)
                        {
                            return "16..30ºC";

                        }
                        return "60,8..86ºF";
                    case SIG_WMP_MH_IU_ROOM_TEMP:
                        if (mExternal.GlobalConfig.MhTemperatureUnits == JalvirixMH.MHITemperatureMode.CELSIUS)
                        {
                            return "0..30ºC";
                        }
                        return "32..86ºF";
                    case SIG_WMP_MH_IU_UNIT_ERRCODE:
                        return "(0-No Error,X-Error)";
                    case SIG_WMP_MH_IU_ERROR_IU:
                        return "OK/ERR";
                    default:
                        return "";
                }
            }
            return "";
        }

        /// <summary>
        /// Display name for one signal. As in GetAllowedValues, the outdoor index wins, and an
        /// unknown spec or no unit index gives an empty string.
        /// </summary>
        private string GetSignalName(int iuIndex, int ouIndex, int signalSpecIndex)
        {
            if (ouIndex != -1)
            {
                if (signalSpecIndex == SIG_WMP_MH_OU_COMM_ERROR)
                {
                    return "Comm Error OU";
                }
                return "";
            }
            if (iuIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_MH_IU_ON_OFF:
                        return "On/Off";
                    case SIG_WMP_MH_IU_OPERATION_MODE:
                        return "Operation Mode";
                    case SIG_WMP_MH_IU_FAN_SPEED:
                        return "Fan Speed";
                    case SIG_WMP_MH_IU_VANE_POSITION:
                        return "Vane Position";
                    case SIG_WMP_MH_IU_TEMP_SETPOINT:
                        return "Temperature Setpoint (x10)";
                    case SIG_WMP_MH_IU_ROOM_TEMP:
                        return "AC Ambient Temperature (x10)";
                    case SIG_WMP_MH_IU_UNIT_ERRCODE:
                        return "Unit Error code ";
                    case SIG_WMP_MH_IU_ERROR_IU:
                        return "Error IU";
                    default:
                        return "";
                }
            }
            return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
                return true;
            else
                return false;
        }

        /// <summary>
        /// Resets the conversion tables, snapshots both lists, rebuilds every signal from the unit
        /// lists and copies the enabled flags back. Snapshots must be taken before
        /// InitializeUnitsConfig, which clears the lists.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            List<WmpObject> _userWMPObjects = mInternal.WmpObjects.ToList();
            List<MhObject> _userMhObjects = mExternal.MhiObjects.ToList();
            InitializeUnitsConfig();
            RestoreUserConfig(_userWMPObjects, _userMhObjects);
        }

        /// <summary>
        /// For each saved object, looks up the rebuilt MH object with the same indoor index,
        /// outdoor index, signal spec and signal index, and copies only IsEnabled onto the WMP
        /// object at that position. Saved signals with no match are dropped. The two saved lists
        /// are read with the same index, so they must be aligned.
        /// </summary>
        private void RestoreUserConfig(List<WmpObject> _userWMPObjects, List<MhObject> _userMhObjects)
        {
            for(int i = 0; i< _userWMPObjects.Count; i++)
            {
                int _idx = mExternal.MhiObjects.FindIndex(x => x.IUIndex == _userMhObjects[i].IUIndex && x.OUIndex == _userMhObjects[i].OUIndex && x.SignalSpecIndex == _userMhObjects[i].SignalSpecIndex && x.SignalIndex == _userMhObjects[i].SignalIndex);
                if (_idx != -1)
                {
                    // The WMP object is replaced by an updated copy rather than changed in place.
                    WmpObject updatedWmp = new WmpObject(mInternal.WmpObjects[_idx]);
                    updatedWmp.IsEnabled = _userWMPObjects[i].IsEnabled;
                    mInternal.WmpObjects[_idx] = updatedWmp;
                }
            }
        }

        /// <summary>
        /// Rebuilds the fixed operation and remapping tables referenced by conversion ids in
        /// CreateSignalsWithParams. Operation 0 is ARITH; operations 1–4 are LUT_REMAP with first
        /// parameters 0–3, matching remapping ids 0–3.
        /// </summary>
        private void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            mOperations.Add(JalvirixConversion.CreateConversion(0, Enums.ConversionType.ARITH, -1.000f, 1.000f, 0.000f, 0.000f));
            mOperations.Add(JalvirixConversion.CreateConversion(1, Enums.ConversionType.LUT_REMAP, 0.000f, 0.000f, 0.000f, 0.000f));
            mOperations.Add(JalvirixConversion.CreateConversion(2, Enums.ConversionType.LUT_REMAP, 1.000f, 0.000f, 0.000f, 0.000f));
            mOperations.Add(JalvirixConversion.CreateConversion(3, Enums.ConversionType.LUT_REMAP, 2.000f, 0.000f, 0.000f, 0.000f));
            mOperations.Add(JalvirixConversion.CreateConversion(4, Enums.ConversionType.LUT_REMAP, 3.000f, 0.000f, 0.000f, 0.000f));
            

            // Each remapping gives its id, entry count and input and output arrays of that length.
            // For example remapping 1 turns input 2 into 4, and remapping 3 turns input 10 into 0.
            mRemappings.Clear();
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 2, 0.000f, 0.000f, new float[] { 0.000f, 1.000f }, new float[] { 1.000f, 0.000f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0.000f, 0.000f, new float[] { 0.000f, 1.000f, 2.000f, 3.000f, 4.000f }, new float[] { 3.000f, 1.000f, 4.000f, 2.000f, 0.000f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 4, 0.000f, 0.000f, new float[] { 1.000f, 2.000f, 3.000f, 4.000f }, new float[] { 0.000f, 1.000f, 2.000f, 3.000f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 5, 0.000f, 0.000f, new float[] { 1.000f, 2.000f, 3.000f, 4.000f,10.000f}, new float[] { 1.000f, 2.000f, 3.000f, 4.000f,0.000f }));
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                if (new Version(connectedDevice.AppVersion) <= new Version("1.0.0.0") )
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message);
                return true;
            }
        }

        /// <summary>
        /// Draws a border where the unit changes, that is, when the object's indoor or outdoor
        /// index differs from the object at lastIndex. Index Count, one past the end, returns
        /// false, and any other out-of-range index is logged and returns false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.MhiObjects.Count)
                {
                    return false;
                }

                if(mExternal.MhiObjects[objIndex].IUIndex != mExternal.MhiObjects[lastIndex].IUIndex || mExternal.MhiObjects[objIndex].OUIndex != mExternal.MhiObjects[lastIndex].OUIndex)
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
        /// Row checks for the internal part are delegated to the WMP side.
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
        /// Validates one cell against its protocol. External column indexes are rebased by
        /// subtracting mInternal.ColumnsCount, and columns beyond both blocks are accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation _rowValidation;
            if(colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out _rowValidation);
            }
            if(colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out _rowValidation);
            }
            return true;
        }

        /// <summary>
        /// When disabled rows are hidden, a row stays visible only if both its MH device and its
        /// WMP object are enabled.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.MhiObjects[objCfgId]) && mInternal.WmpObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        #region Wizard Methods

        public override bool HasGatewayImage
        {
            get
            {
                return (true);
            }
        }

        public override bool HasModelSelector
        {
            get
            {
                return (true);
            }
        }

        public override bool HasGatewayInformation
        {
            get
            {
                return (true);
            }
        }

        public override bool HasSupportedLicenses
        {
            get
            {
                return (true);
            }
        }

        public override bool HasSupportedOrderCodes
        {
            get
            {
                return (true);
            }
        }

        public override string GetImagePath
        {
            get
            {
                // No image path is supplied even though HasGatewayImage reports true.
                return null;
            }
        }

        public override string[] GetInformationGateway
        {
            get
            {
                // Single information line shown by the wizard for this gateway.
                return new string[1] { "*Some extra features are only available for S700 products" };
            }
        }

        /// <summary>
        /// License and order code lists for the wizard come from the MH side.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return (mExternal.GetAvailableLicense);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return (mExternal.GetAvailableOrderCode);
        }
        #endregion Wizard Methods

        /// <summary>
        /// Suffix used alongside the diagram and link slugs.
        /// </summary>
        public override string ExtraInfoSlug => "-ha";
    }
}
