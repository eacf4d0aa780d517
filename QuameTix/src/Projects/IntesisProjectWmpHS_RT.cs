using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.HS;
using QuameTix.Protocols.WMP;
using QuameTix.Protocols.WMP.Internal;
using SelroTor;
using TextButton;
using Resources = QuameTix.Properties.Resources;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project that pairs the WMP internal protocol with the HS external protocol on the RT_AIR
    /// platform. mInternal.WmpObjects and mExternal.HsObjects are parallel lists: position i in one
    /// describes the same signal as position i in the other, and each object's ConfigID equals its
    /// position. Every add, delete and reorder below has to keep both lists in step.
    /// </summary>
    public class IntesisProjectWmpHs_RT : IntesisProject
    {
        #region Constant declarations
        /// <summary>
        /// Signal spec indexes. 0 to 7 are per indoor unit and 8 is the one per-outdoor-unit
        /// signal. The same values pick names and allowed values in GetSignalName and
        /// GetAllowedValues.
        /// </summary>
        private const int SIG_WMP_HS_IU_ONOFF = 0;
        private const int SIG_WMP_HS_IU_MODE = 1;
        private const int SIG_WMP_HS_IU_FANSPEED = 2;
        private const int SIG_WMP_HS_IU_VANEPOS = 3;
        private const int SIG_WMP_HS_IU_SETPOINT = 4;
        private const int SIG_WMP_HS_IU_AMBTEMP = 5;
        private const int SIG_WMP_HS_IU_UNITERROR = 6;
        private const int SIG_WMP_HS_IU_UNIT_ERRORCODE = 7;
        private const int SIG_WMP_HS_OU_COMMERROR = 8;
        /// <summary>
        /// Number of signals created for each outdoor unit. It is passed to IncrementIdxConfig in
        /// CreateOUSignals.
        /// </summary>
        private const int COUNT_OU_SIGNALS = 1;
        /// <summary>
        /// Matches the eight objects that CreateSignalsWithParams creates for each indoor unit.
        /// </summary>
        private const int COUNT_IU_SIGNALS = 8;
        #endregion

        #region Properties

        // WMP protocol.
        public InternalWMP mInternal { get; set; }

        // HS protocol.
        public ExternalHs mExternal { get; set; }
        #endregion

        #region Private Attributes
        /// <summary>
        /// Set only in InitializeExternalComms. Until then LoadExternalConfigOptions passes null to
        /// mExternal.LoadFormOptions.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// Set once in the constructor from the external protocol. It selects the AppId, the
        /// licence init on the form and the order code list.
        /// </summary>
        private bool _isHitachi;
        #endregion

        //Event to update the signal table.
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;

        //Event to update the need save parameter.
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;

        //Event to check if some configure values are valid for Auto enum project.
        public override event EventHandler AutoEnumColMainHandler;

        public override AppId ApplicationID
        {
            get
            {
                // Hitachi and the other external variant share this class and differ only by the
                // application id reported here.
                if (_isHitachi)
                {
                    return AppId.HI_AC_MBS;
                }

                return AppId.HS_AC_MBS;
            }
        }

        #region Construct & Initialize
        /// <summary>
        /// Constructor of the project class.
        /// </summary>
        public IntesisProjectWmpHs_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            // Stores the enabled state per unit and signal, so that CreateHsWmpObject can restore
            // it when signals are rebuilt.
            AddressesStorer = new StoredHvacAddresses();
            //Create WMP protocol.
            mInternal = new InternalWMP(false, initializeForm, true);
            // The internal protocol raises grid refresh, single-cell refresh and auto-enum events.
            // They are forwarded to this project's own events.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            // Must be set before ExternalHs is built, because the flag is passed to its
            // constructor.
            _isHitachi = _external == External_Protocol.HITACHI;

            //Create HS protocol.
            mExternal = new ExternalHs(_isHitachi, initializeForm);

            // Text tables used by the WMP side for values. Their order is the order of the values;
            // for example mode 0 is AUTO and mode 4 is COOL.
            ConstructWMPDicationaryValues();

            // A single OEM code 0 is registered for this project.
            OemCodes.Add(0);

        }

        /// <summary>
        /// This method constructs the values used in the dictionary of the WMP protocol.
        /// </summary>
        private void ConstructWMPDicationaryValues()
        {
            // Index 0 is OFF and 1 is ON.
            WMPDictionary.ProjectOnOff = new string[] { "OFF", "ON" };
            WMPDictionary.ProjectMode = new string[] { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
            WMPDictionary.ProjectFansp = new string[] { "AUTO", "1", "2", "3", "4" };
            WMPDictionary.ProjectVaneUD = new string[] { "AUTO", "1", "2", "3", "4", "5", "6", "7" };
        }

        /// <summary>
        /// This method returns if Logic Table 700 can be used for this project.
        /// </summary>
        public override bool Serie700Allowed()
        {
            return true;
        }


        public override PlatformGw Platform
        {
            get
            {
                return PlatformGw.RT_AIR;
            }
        }

        /// <summary>
        /// Returns if Wiring Diagram is allowed for this project.
        /// </summary>
        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override string DiagramSlug
        {
            get { return "connection-diagram-ha"; }
        }

        public override string LinkSlug
        {
            get { return "link-app-ha"; }
        }

        public override bool UseSameAppId
        {
            get { return true; }
        }
        #endregion

        #region Read/Write Xml Configuration Methods
        /// <summary>
        /// Receives a XML node with the WMP parameters in order to load the internal protocol configuration.
        /// <param name="node">XML node to parse in the WMP Protocol class.</param>
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Receives a XML node with the HS parameters in order to load the external protocol configuration.
        /// <param name="node">XML node to parse in the HS Protocol class.</param>
        /// </summary>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// This method returns a XML node from the WMP protocol information.
        /// <param name="node">XML element where the information will be added.</param>
        /// <param name="xDoc">XML document where the new node belongs to.</param>
        /// <returns>Returns the XML node from the WMP protocol information.</returns>
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// This method returns a XML node from the HS protocol information.
        /// <param name="node">XML element where the information will be added.</param>
        /// <param name="xDoc">XML document where the new node belongs to.</param>
        /// <returns>Returns the XML node from the HS protocol information.</returns>
        /// </summary>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }
        #endregion

        #region XBL and Pre-Post XBL Methods
        /// <summary>
        /// Calls the WMP Protocol class method to create the XBL node with the WMP parameters.
        /// <param name="internalNode">XBL node created with the WMP information.</param>
        /// <param name="messageError">Error description</param>
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Calls the HS Protocol class method to create the XBL node with the HS parameters.
        /// <param name="externalNode">XBL node created with the HS information.</param>
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// This method calls others methods to check and correct some information before create the XBL file.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            // Rebuilds every "enabled" list from scratch before export. Any exception is logged
            // and reported as a preXBL error, not rethrown.
            messageError = "";
            try
            {
                // The link table is cleared so nothing from a previous export stays in it.
                ProjectLinkTable.ClearTable();

                mInternal.EnabledWmpObjects = new List<WmpObject>();
                mInternal.WmpEnabledDevices = new List<WmpDevice>();
                mExternal.EnabledUnitList = new List<HsUnit>();
                mExternal.EnabledOUUnits = new List<Hs_OuUnit>();
                mExternal.EnabledHsObjects = new List<HsObject>();
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    // For each enabled WMP object, the HS object at the same index is copied into
                    // the enabled HS list at the same time. The two enabled lists therefore stay
                    // parallel.
                    if (mInternal.WmpObjects[i].IsEnabled)
                    {
                        var obj = new WmpObject(mInternal.WmpObjects[i]);
                        // Until the second loop rewrites it, ExternalID temporarily holds the
                        // object's position in the enabled lists. Line 254 relies on this to find
                        // the matching HS object.
                        obj.ExternalID = (short)mInternal.EnabledWmpObjects.Count;
                        mInternal.EnabledWmpObjects.Add(obj);
                        mExternal.EnabledHsObjects.Add(new HsObject(mExternal.HsObjects[i]));
                    }
                }

                // These three steps must run before the second loop. The loop reads
                // EnabledUnitList, EnabledOUUnits and WmpEnabledDevices to work out relative unit
                // and device indexes.
                CreateConversionsTable();
                mExternal.MountUnitsArray();
                MountDevicesArray();

                for (int i = 0; i < mInternal.EnabledWmpObjects.Count; i++)
                {
                    var wmpObj = new WmpObject(mInternal.EnabledWmpObjects[i]);
                    var hsObj = new HsObject(mExternal.EnabledHsObjects[wmpObj.ExternalID]);
                    // -1 means "not an indoor unit" or "not an outdoor unit". Only one of iuId and
                    // ouId is filled, chosen by which id the HS object carries.
                    int iuId = -1;
                    int ouId = -1;

                    if (hsObj.UnitID != -1)
                    {
                        iuId = JalvirixHs.GetRelativeIUIndex(hsObj, mExternal.EnabledUnitList);
                    }
                    else if (hsObj.Ouid != -1)
                    {
                        ouId = JalvirixHs.GetRelativeOUIndex(hsObj, mExternal.EnabledOUUnits);
                    }

                    // The export id depends on the unit's position among the enabled units, not on
                    // its raw index. The last argument flags objects that are readable and
                    // writable.
                    wmpObj.ExternalID = JalvirixHs.ConstructHSExternalID(hsObj, iuId, ouId, wmpObj.Command == WmpCommand.GET_SET);
                    // Device index comes from the indoor-unit position when there is one,
                    // otherwise from the outdoor-unit position.
                    wmpObj.DeviceIndex = JalvirixWmp.GetDeviceIndex(mInternal.WmpEnabledDevices, 0, iuId != -1 ? iuId : ouId);
                    mInternal.EnabledWmpObjects[i] = wmpObj;
                    // The HS side's ExternalID is overwritten with the WMP id built from the final
                    // WMP object and its index in the enabled list.
                    mExternal.EnabledHsObjects[i].ExternalID = (short)JalvirixWmp.ConstructWMPExternalID(wmpObj, i, true);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Resources.error_preXBLActions;
                return false;
            }
            return true;

        }

        /// <summary>
        /// Gives each enabled unit a consecutive device index. Example: units enabled as true,
        /// false, true get device indexes 0 and 1. Disabled units take no number.
        /// </summary>
        private void MountDevicesArray()
        {
            int index = 0;
            foreach (HsUnit unit in mExternal.EnabledUnitList)
            {
                if (unit.Enabled)
                {
                    mInternal.WmpEnabledDevices.Add(new WmpDevice() { DeviceIndex = index });

                    index += 1;
                }
            }
        }

        /// <summary>
        /// Creates the table with the filters and operations to do with the signals.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // A fresh list is created each time, so an earlier export's conversions are not
                // carried over. Errors are logged and swallowed, which leaves whatever was added
                // before the failure.
                ActiveConversions = new List<Conversion>();

                // The remappings are used as the same list object, not copied.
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
        /// No actions are needed after the XBL file is created.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// This method checks if the project XBL configuration was correct.
        /// </summary>
        /// <returns></returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // Both checks write the same messageError. If the internal check fails, the external
            // check is skipped and the internal message is kept.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method update protocol parameters from information readed from an XBL file.
        /// </summary>
        /// <param name="xblInfo">Protocols configuration of an XBL file.</param>
        /// <returns>Returns if it was correctly completed.</returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }
        #endregion // Read/Write Xml Configuration Methods

        #region Project License & Limits
        /// <summary>
        /// Updates the project maximum number of ouput groups and input signals with the value obtained from an XBL license.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            // A numeric licence sets the unit and object limits. -1 and the 64-unit licence both
            // give 64 units and 3000 objects. The 16-unit licence gives 16 units and 1500 objects.
            // The 4-unit licence and any unknown number fall back to 4 units and 1500 objects.
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case -1:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        break;
                    case (int)LicenseIds.LICENSE_ID_16_IU:
                        mExternal.MaxUnits = 16;
                        mInternal.MaxObjects = 1500;
                        break;
                    case (int)LicenseIds.LICENSE_ID_64_IU:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        break;
                    case (int)LicenseIds.LICENSE_ID_4_IU:
                        mExternal.MaxUnits = 4;
                        mInternal.MaxObjects = 1500;
                        break;
                    default:
                        mExternal.MaxUnits = 4;
                        mInternal.MaxObjects = 1500;
                        break;
                }
            }
            else
            {
                //Float license
                mExternal.MaxUnits = 64;
                mInternal.MaxObjects = 3000;
            }
        }

        /// <summary>
        /// Returns the maximum license allowed for this project.
        /// </summary>
        /// <returns>The maximum license allowed for this project.</returns>
        public override int GetMaxLicense()
        {
            // The 64-unit licence is the ceiling reported for this project.
            return (int)LicenseIds.LICENSE_ID_64_IU;
        }

        /// <summary>
        /// This methods returns the number of active signals for the project.
        /// </summary>
        /// <returns>The number of active signals.</returns>
        public override int GetActiveSignals()
        {
            // Counts only signals that are enabled themselves and whose unit or OU device is
            // enabled too. A signal enabled on a disabled unit does not count.
            int count = 0;

            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                {
                    count += 1;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the maximum number of signals from the internal protocol.
        /// </summary>
        /// <returns>The maximum signals supported in the current project object.</returns>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// This method returns the comment of a license selected.
        /// </summary>
        /// <param name="appLicense">Application license.</param>
        /// <returns>The comment of the license given.</returns>
        internal static string GetLicenseComment(string appLicense)
        {
            // Must agree with UpdateProjectLicense. Unknown numbers show "4 Indoor Units" and
            // non-numeric licences show "-".
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case (int)LicenseIds.LICENSE_ID_16_IU:
                        return "16 Indoor Units";
                    case (int)LicenseIds.LICENSE_ID_64_IU:
                        return "64 Indoor Units";
                    case (int)LicenseIds.LICENSE_ID_4_IU:
                        return "4 Indoor Units";
                    default:
                        return "4 Indoor Units";
                }
            }
            else
            {
                //Floating license
                return "-";
            }
        }
        #endregion // Project License & Limits

        #region Jalvirix Messagebox Custom RT

        /// <summary>
        /// This method is responsible of updating the information in the protocol.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // Raised with no null check. A subscriber must exist before the internal protocol
            // fires this.
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// This method is responsible of updating the information in the protocol.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender of this internal event is expected to be a CellModificationModel. Any
            // other type throws InvalidCastException.
            CellModificationModel cmm = (CellModificationModel)sender;
            UpdateThisSignalGridView(cmm, e);
        }

        /// <summary>
        /// This method generates if auto register is valid depending on proctocol information.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }
        #endregion

        #region DataGridView Methods

        /// <summary>
        /// This method populates the DataGridView with the protocol information.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            //Colums with fixed values
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            // These columns are filled from the unit templates. They are locked so that edits
            // cannot break the link between a row and its unit signal.
            dataGridViewRow.Cells[mInternal.COL_AC_NUM].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FUNCTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_COMMANDS].ReadOnly = true;
            // External column indexes are relative to the external protocol. They are offset by
            // the internal column count to reach the grid column.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// This method populates the DataGridView with the protocol information.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> rowToAdd = new List<DataGridViewRow>();

            try
            {
                //Populates each row with de objects information
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    // Populate cells in Internal and External part. 
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    // Conversions are turned off for this project, because ConversionsEnabled
                    // always returns false, so this branch does not run here.
                    if (ConversionsEnabled())
                    {
                        // Populate conversion cells. 
                        PopulateExtraParameters(ref row, i);
                    }

                    // The text colour depends only on whether the row's unit or OU device is
                    // enabled.
                    System.Drawing.Color color = GetRowForeColor(i);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        //Paint cell background depending on object enabled value
                        if (mInternal.WmpObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.WmpObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else
                        {
                            // Column 1 holds the enabled flag. Rows that are neither general nor
                            // virtual get the default background only when that flag is set;
                            // otherwise they keep the default cell style.
                            if (Convert.ToBoolean(row.Cells[1].Value))
                            {
                                //Enabled state
                                cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                            }
                        }

                        //Set ForeColor to green or grey depending on if the register is enabled or not
                        cell.Style.ForeColor = color;
                    }

                    rowToAdd.Add(row);

                    // Visibility is applied after the row is built, because it depends on both
                    // lists at the same index.
                    ApplyRowVisualization(row, i);

                    CheckThisRowSpecific(row, -1);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                errorMessage = Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }

            rows = rowToAdd;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Populates the rows with the conversions information for each signal.
        /// </summary>
        /// <param name="row">Row of the DataGridView where the parameters must be added.</param>
        /// <param name="i">Index of the object where to get the information.</param>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            //Conversions
            DataGridViewTextButtonCell conversionsInformation;
            // Hidden cell placed just before the button cell. The click handler reaches it at
            // ColumnIndex - 1.
            DataGridViewTextBoxCell hidden = new DataGridViewTextBoxCell();
            hidden.Value = "";

            conversionsInformation = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = delegate (object o, TextButtonEventArgs e)
                {
                    Control ctrl = (Control)o;
                    DataGridViewCell cell = ((DataGridView)ctrl.Parent.Parent).SelectedCells[0];

                    // The index is read again from the row's first column (1-based) when clicked.
                    // The row may have moved since this cell was created, so the captured i cannot
                    // be trusted.
                    i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;

                    DataGridViewCell linksCell = ((DataGridView)ctrl.Parent.Parent).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];

                    //New form
                    ConversionObject fromObject = new ConversionObject(mInternal.WmpObjects[i]);
                    ConversionObject toObject = new ConversionObject(mExternal.HsObjects[i]);
                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, fromObject, toObject, Internal_Protocol.MBS, External_Protocol.HISENSE))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();
                        if (frm.SaveResults == true)
                        {
                            // Both sides are written back at the same index to keep the lists
                            // parallel.
                            mInternal.WmpObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.WmpObjects[i], frm.InternalObject);
                            mExternal.HsObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.HsObjects[i], frm.ExternalObject);

                            // If there are no filters or operations on either side, the link text
                            // is cleared and the button shows "-".
                            if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0 ||
                                frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                            {
                                linksCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs, frm.ExternalObject.FilterIDs,
                                    frm.ExternalObject.OperationIDs, -1);
                                e.Text = Resources.text_enabled;
                            }
                            else
                            {
                                linksCell.Value = "";
                                e.Text = "-";
                            }

                            //Enable Save button
                            UpdateNeedSave("", e);
                        }
                    }
                    e.Handled = true;
                }
            };

            // Same rule as in the click handler, so a freshly drawn row agrees with what a click
            // would show.
            if (mInternal.WmpObjects[i].FilterIDs.Count != 0 || mInternal.WmpObjects[i].OperationIDs.Count != 0 ||
                mExternal.HsObjects[i].FilterIDs.Count != 0 || mExternal.HsObjects[i].OperationIDs.Count != 0)
            {
                hidden.Value = JalvirixConversion.CreateStringFromConversions(mInternal.WmpObjects[i].FilterIDs, mInternal.WmpObjects[i].OperationIDs,
                    mExternal.HsObjects[i].FilterIDs, mExternal.HsObjects[i].OperationIDs, -1);
                conversionsInformation.Value = Resources.text_enabled;
            }
            else
            {
                conversionsInformation.Value = "-";
            }


            row.Cells.Add(hidden);
            row.Cells.Add(conversionsInformation);

            //VIRTUAL OBJECTS
            if (mInternal.WmpObjects[i].IsVirtual)
            {
                // Virtual rows show their conversion state but cannot be edited.
                conversionsInformation.ReadOnly = true;
            }
        }

        /// <summary>
        /// Updates the protocols information with the values in the DataGridView.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            // Column 0 shows the 1-based configuration number. Subtracting 1 gives the index into
            // both object lists.
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // Save internal values. 
            for (int j = 0; j < mInternal.GetInternalCols().Count; j++)
            {
                // Each cell's value is copied explicitly after cloning, because cloning a
                // DataGridViewCell does not carry the value over.
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[j].Clone();
                cell.Value = oldDataRow.Cells[j].Value;
                dataGridViewRow.Cells.Add(cell);
            }

            mInternal.SaveThisRow(dataGridViewRow, idxConfig);

            // Save external values. 
            dataGridViewRow = new DataGridViewRow();

            // The external columns follow directly after the internal ones. The external part gets
            // its own row starting at column 0.
            for (int j = mInternal.GetInternalCols().Count; j < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; j++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[j].Clone();
                cell.Value = oldDataRow.Cells[j].Value;
                dataGridViewRow.Cells.Add(cell);
            }

            mExternal.SaveThisRow(dataGridViewRow, idxConfig);

            // Remembers the user's enabled state for this unit signal, so that rebuilding the
            // unit's signals keeps it.
            StoreUserAddress(idxConfig);
        }

        private void StoreUserAddress(int idxConfig)
        {
            HvacCharacter tempAddress = new HvacCharacter();
            tempAddress.Signal = mExternal.HsObjects[idxConfig].SignalSpecIndex;
            tempAddress.HvacUnitIndex = mExternal.HsObjects[idxConfig].UnitID;
            tempAddress.OuIndex = mExternal.HsObjects[idxConfig].Ouid;
            // -1 means no port. This project does not address signals by port.
            tempAddress.PortIndex = -1;

            AddressesStorer.AddItem(tempAddress, mInternal.WmpObjects[idxConfig].AcNum.ToString(), mInternal.WmpObjects[idxConfig].IsEnabled, false, "", "");
        }

        /// <summary>
        /// Deletes the row selected in the DataGridView.
        /// </summary>
        /// <param name="index">Index of the row to delete.</param>
        public override void DeleteObject(int index)
        {
            // The same index is removed from both lists so they stay parallel.
            mInternal.WmpObjects.RemoveAt(index);
            mExternal.HsObjects.RemoveAt(index);

            // After the removal, ConfigID and ExternalID are renumbered to match positions again.
            // Example: deleting index 3 of 10 turns the old 4..9 into 3..8. Because of this,
            // callers that delete several objects go from highest ConfigID to lowest, so the ids
            // they still have to delete do not shift.
            mInternal.ReorderIdxConfigs();
            for (int i = 0; i < mExternal.HsObjects.Count; i++)
            {
                HsObject obj = new HsObject(mExternal.HsObjects[i]);
                obj.ConfigID = (short)i;
                obj.ExternalID = (short)i;
                mExternal.HsObjects[i] = obj;
            }
        }

        /// <summary>
        /// Returns if a row is removable dependent on the project configuration.
        /// </summary>
        /// <param name="index">Index of the row of the datagridview.</param>
        /// <returns>Returns if the row is removable or not.</returns>
        public override bool IsRemovableRow(int index)
        {
            // Fixed rows are the template signals created per unit. They can only disappear by
            // changing the unit.
            if (mInternal.WmpObjects[index].IsFixed)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns if a row is virtual dependent on the project configuration.
        /// </summary>
        /// <param name="index">Index of the row of the datagridview.</param>
        /// <returns>Returns if the row is virtual or not.</returns>
        public override bool IsVirtualRow(int index)
        {
            return mInternal.WmpObjects[index].IsVirtual ? true : false;
        }

        /// <summary>
        /// Returns if a row is general dependent on the project configuration.
        /// </summary>
        /// <param name="index">Index of the row of the datagridview.</param>
        /// <returns>Returns if the row is general or not.</returns>
        public override bool IsGeneralRow(int index)
        {
            return mInternal.WmpObjects[index].IsGeneral ? true : false;
        }

        /// <summary>
        /// Return the color of the text of the signal given the index of the row.
        /// </summary>
        /// <param name="objectIndex">Index of the row.</param>
        /// <returns></returns>
        public override Color GetRowForeColor(int objectIndex)
        {
            // Rows stay black while their unit or OU device is enabled. Otherwise they get the
            // disabled colour, whatever the signal's own enabled flag.
            if (!mExternal.IsEnabledDevice(mExternal.HsObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }
        #endregion // DataGridView methods

        #region Check Methods
        /// <summary>
        /// This method checks if the project configuration is valid before saving.
        /// </summary>
        /// <param name="firstError">First option in the project with invalid configuration.</param>
        /// <param name="isDHCP">DHCP status.</param>
        /// <param name="error">Error type.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <returns>Returns the result of the project check.</returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Checks run in this order, and the first failure decides the error type: at least one
            // signal, WMP parameters, HS parameters, licence, then the signals themselves.
            errorMessage = "";

            showWarning = false;
            warningMessage = "";

            //Check if there is at least one enabled signal.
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

            //Check if licenses for protocol configuration is correct.
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            //Check if objects params in both protocols from force disabled option is correct.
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
        /// This method checks if the project configuration between BMS and HVAC protocol is correct.
        /// </summary>
        /// <param name="firstError">First configuration signal with invalid information.</param>
        /// <returns>Returns if configuration is correct or not.</returns>
        private string CheckObjects(ref int firstError)
        {
            // Only enabled signals are checked. The unit state is not looked at here.
            List<WmpObject> enabledObjects = mInternal.WmpObjects.Where(x => x.IsEnabled).ToList();

            string res = mInternal.CheckProjectObjects(enabledObjects, ref firstError);

            // "0" is the no-error result from CheckProjectObjects. Any other string is returned as
            // the message.
            if (res != "0") return res;

            return "0";
        }

        /// <summary>
        /// Updates the operation and filter indexes stored in the objects dependent on the conversion added to the project.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);

            for (var i = 0; i < mExternal.HsObjects.Count; i++)
            {
                var hsObj = new HsObject(mExternal.HsObjects[i]);

                // Walks backwards so that RemoveAt does not skip the element that moves into the
                // freed slot. Any id that points past the end of the current filter or operation
                // list is dropped.
                for (int j = hsObj.FilterIDs.Count; j > 0; j--)
                {
                    if (hsObj.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        hsObj.FilterIDs.RemoveAt(j - 1);
                    }
                }

                for (int j = hsObj.OperationIDs.Count; j > 0; j--)
                {
                    if (hsObj.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        hsObj.OperationIDs.RemoveAt(j - 1);
                    }
                }

                mExternal.HsObjects[i] = hsObj;
            }
        }


        /// <summary>
        /// Checks if the license selected in the project protocols isnt superior to the maximum license allowed.
        /// </summary>
        /// <param name="errorMessage">Error message.</param>
        /// <returns>Returns if the license selected in the projects protocol is correctly configured.</returns>
        public bool CheckLicense(out string errorMessage)
        {
            // The enabled lists are rebuilt here for the licence checks, with the same rule as
            // GetActiveSignals: signal enabled and device enabled. ExternalID is the position in
            // this list.
            mInternal.EnabledWmpObjects = new List<WmpObject>();
            mExternal.EnabledHsObjects = new List<HsObject>();

            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                {
                    mInternal.EnabledWmpObjects.Add(new WmpObject(mInternal.WmpObjects[i]) { ExternalID = (short)mInternal.EnabledWmpObjects.Count });
                    mExternal.EnabledHsObjects.Add(mExternal.HsObjects[i]);
                }
            }

            //Check WMP protocol
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            //Check HS protocol
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            // The lists are cleared only when both checks pass. After a failure they still hold
            // this check's contents until PreXBLActions rebuilds them.
            mInternal.EnabledWmpObjects.Clear();
            mExternal.EnabledHsObjects.Clear();

            errorMessage = "";
            return true;
        }
        #endregion//Check Methods

        #region Open/Close Forms // Save New Configuration Methods
        /// <summary>
        /// This method replaces some methods for the common ones in the signals tab that need to be checker or enabled for this specific project.
        /// </summary>
        /// <param name="stuControl">Default SignalsTabUtils with common method handlers.</param>
        /// <returns>The Signals_tab_Utils control with the BACnet auto options hidden.</returns>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // The BACnet auto-naming and auto-enumeration controls are hidden for this project.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            return stuControl;
        }

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the configuration numbers of two rows being moved. Column 0 and the first
            // external column (at ColumnsCount) both show this number, so both are swapped
            // together.
            var udo = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = udo.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = udo.ToString();
        }

        /// <summary>
        /// This method returns an instance of the Internal Protocol Configuration Form.
        /// </summary>
        /// <returns>An instance of the internal protocol configuration form.</returns>
        public override Form LoadInternalForm()
        {
            //InternalWMP
            frmInternalWMP dialog = (frmInternalWMP)GetInternalForm();
            dialog.UpdateInfo += UpdateInfoInternal;
            // Update mode is turned off on the WMP form for this project.
            dialog.SetUpdateModeEnabled(false);
            return dialog;
        }

        /// <summary>
        /// This method returns an instance of the External Protocol Configuration Form.
        /// </summary>
        /// <returns>An instance of the external protocol configuration form.</returns>
        public override Form LoadExternalForm()
        {
            frmExternalHs externalProtocol = (frmExternalHs)GetExternalForm();
            // Unit edits on the HS form come back through these handlers, and the handlers rebuild
            // the signal table.
            externalProtocol.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            externalProtocol.AddRemoveUnit += AddRemoveUnit;
            externalProtocol.ModifyUnit += ModifyUnit;
            externalProtocol.InitializeUnits += InitializeUnits;
            externalProtocol.StopUpdate += StopUpdate;
            // Working mode, temperature mode and consumption are fixed for this project, so the
            // form does not offer them.
            externalProtocol.SetWorkingModeEnabled(false, mExternal.WorkingMode);
            externalProtocol.SetTemperatureModeVisible(false);
            externalProtocol.SetInternalProtocol(_internalProtocol);
            externalProtocol.SetConsumptionEnabled(false);

            //Docking attributes
            externalProtocol.TopLevel = false;
            externalProtocol.AutoScroll = true;
            externalProtocol.Dock = DockStyle.Fill;

            return externalProtocol;
        }

        /// <summary>
        /// This method load the internal protocol configuration options in the options form.
        /// </summary>
        /// <param name="_form">Internal protocol configuration form.</param>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalWMP internalProtocol = (frmInternalWMP)_form;

            mInternal.LoadFormOptions(internalProtocol);
        }

        /// <summary>
        /// This method load the external protocol configuration options in the options form.
        /// </summary>
        /// <param name="_form">External protocol configuration form.</param>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalHs externalProtocol = (frmExternalHs)_form;
            mExternal.LoadFormOptions(externalProtocol, _mComm);
        }

        /// <summary>
        /// This method initializes the communication bus.
        /// </summary>
        /// <param name="commObject">The communication object that handles the communications.</param>
        /// <param name="frmExternal">The external protocol configuration form</param>
        /// <param name="device"></param>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalHs frm = (frmExternalHs)frmExternal;

            // Kept so that LoadExternalConfigOptions can later hand the same connection to the HS
            // options.
            _mComm = commObject;

            frm.InitializeComms(_mComm);
            // The form gets the unit limit set by the current licence.
            frm.InitializeLicense(mExternal.MaxUnits, _isHitachi);
        }

        /// <summary>
        /// This method parses the change of value string received by the protocol and return the ID of the object 
        /// that has changed, the value of the object that has changed and stoes them in the reference parameters.
        /// </summary>
        /// <param name="line">The change of value command.</param>
        /// <param name="id">Reference value to return the ID of the object that has changed.</param>
        /// <param name="value">Reference value to return value of the object that has changed.</param>
        /// <param name="idProtocol">Protocol identification of the object that has changed.</param>
        /// <param name="optParam">Optimal parameter used for AVTK protocol.</param>
        /// <param name="stringValue">String value is changed.</param>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Removes at most two trailing line-end characters. For example "…\r\n" loses
                // both, while a third one would stay.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // Lines that start with "0" belong to the internal protocol. Everything else is
                // parsed as external.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, false);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);

                // On any parse failure, id and value are set to -1 so that the caller ignores the
                // line. The exception is not rethrown.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// This method takes the value, row index, column index and microprotocol to create the update value string for the row of the data grid view.
        /// </summary>
        /// <param name="value">The new value of the cell.</param>
        /// <param name="rowIndex">The row index of the changed value cell.</param>
        /// <param name="columnIndex">The column index of the changed value cell.</param>
        /// <param name="microprotocol">The microprotocol.</param>
        /// <returns>The string to update the object value.</returns>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string updateValLine = "";

            try
            {
                // Column 1 is the internal value column. Every other column is sent to the
                // external protocol. rowIndex and priority are not used.
                if (columnIndex == 1)
                {
                    //Internal
                    updateValLine = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    //External
                    updateValLine = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return updateValLine;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, 0);
                // An empty string means no command could be built.
                return "";
            }
        }

        /// <summary>
        /// This method takes the the row index, column index and microprotocol to create the ask value string for the row of the data grid view.
        /// </summary>
        /// <param name="rowIndex">The row index that will be asked.</param>
        /// <param name="columnIndex">The column index of the changed value cell.</param>
        /// <param name="microprotocol">The microprotocol.</param>
        /// <returns>The string to ask for the value of an object.</returns>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string updateValLine;
                // Same column rule as CreateUpdateValueLine: 1 is internal, any other column is
                // external.
                if (columnIndex == 1)
                {
                    //Internal
                    updateValLine = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    //External
                    updateValLine = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return updateValLine;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// This method takes the the row index and microprotocol to create the ask value string for the row of the data grid view.
        /// </summary>
        /// <param name="rowIndex">The row index that will be asked.</param>
        /// <param name="microprotocol">The microprotocol.</param>
        /// <returns>The string to ask for the value of an object.</returns>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Index 0 is the internal query and index 1 the external one. If either fails,
                // both come back empty.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception e)
            {
                string[] updateValLine = { "", "" };

                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return updateValLine;
            }
        }

        /// <summary>
        /// Returns the external protocol prefix used in the last column of the table.
        /// </summary>
        /// <returns>The external protocol prefix used in the last column of the table.</returns>
        public override string GetExternalPrefix()
        {
            return mExternal.GetPrefix();
        }

        /// <summary>
        /// This method checks if the internal protocol signal is writable.
        /// </summary>
        /// <param name="index">Index of the signal in the protocol object information table.</param>
        /// <returns>Returns if the signal is writable.</returns>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// This method checks if the external protocol signal is writable.
        /// </summary>
        /// <param name="index">Index of the signal in the protocol object information table.</param>
        /// <returns>Returns if the signal is writable.</returns>
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion // Open/Close Forms // Save New Configuration Methods

        #region Update Project Configuration Parameters Methods
        /// <summary>
        /// This method updates the configuration of the project at the same moment that the user changes it in the movement, add or remove signals form.
        /// <param name="sender">The object that has send the event.</param>
        /// <param name="e">The event parameters.</param>
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // The internal form reports whether the project needs saving and whether the grid must
            // be reloaded. Each event is raised only when its flag is set.
            bool needSave = false, needReload = false;
            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref needReload);

            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
            if (needReload)
            {
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// This method stops the update and all the threads working when the form updates the connection parameters.
        /// <param name="sender">The object that has send the event.</param>
        /// <param name="e">The event parameters.</param>
        /// </summary>
        private void StopUpdate(object sender, EventArgs e)
        {
            // Raised when the HS form changes connection settings, so that live grid updates stop
            // first.
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Adds or removes from the HS signals table the correspondent objects from the unit just created or delted in the HS protocol options.
        /// It also updates the row in the DataGridView and Signal Object information table.
        /// <param name="sender">Contains the unit information modified.</param>
        /// <param name="e">The event parameters.</param>
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // Args holds the unit index, refreshGrid and save, in that order. The unit arrives as
            // sender and is copied so that later edits on the form do not reach the stored list.
            MyEventArgs mArgs = (MyEventArgs)e;
            HsUnit newUnit = new HsUnit((HsUnit)sender);
            int unitIndex = (int)mArgs.Args[0];
            bool refreshGrid = (bool)mArgs.Args[1];
            bool save = (bool)mArgs.Args[2];
            // The old OU and enabled state are read before the unit is replaced. The OU and signal
            // changes below compare old with new.
            int oldOU = mExternal.UnitList[unitIndex].OutdoorUnit;
            int newOU = newUnit.OutdoorUnit;

            bool oldEna = mExternal.UnitList[unitIndex].Enabled;
            bool newEna = newUnit.Enabled;

            // If nothing changed, the grid is refreshed and save requested only when both
            // refreshGrid and save are set.
            if (JalvirixHs.HSUnitsEqual(newUnit, mExternal.UnitList[unitIndex]))
            {
                if (refreshGrid && save)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }

            mExternal.UnitList[unitIndex] = newUnit;

            //Update ACNum for all signals
            foreach (HsUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    foreach (int configId in mExternal.HsObjects.Where(x => x.Ouid == unit.OutdoorUnit).Select(o => o.ConfigID).ToList())
                    {
                        // Find returns null if no WMP object has that ConfigID, and the assignment
                        // would then throw.
                        mInternal.WmpObjects.Find(x => x.ConfigID == configId).AcNum = GetAcNum(unit.OutdoorUnit);
                    }
                }
            }

            // Disabling removes the unit's signals and, if no other enabled unit still uses its
            // old OU, the OU signal too.
            if (!mExternal.UnitList[unitIndex].Enabled)
            {
                DeleteUnitSignals(mExternal.UnitList[unitIndex]);
                UpdateOUSignals(oldOU, newOU, unitIndex);
            }
            else
            {
                // Only a change from disabled to enabled creates signals here. Other changes to an
                // enabled unit leave its signals alone; ModifyUnit handles those.
                if (newEna && !oldEna)
                {
                    UpdateOUSignals(oldOU, newOU, unitIndex);
                    CreateUnitSignals(mExternal.UnitList[unitIndex]);
                }
            }

            if (refreshGrid)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Modifyes the HS signals table objects from the unit modified in the HS protocol options.
        /// It also updates the row in the DataGridView and Object information table.
        /// <param name="sender">Contains the unit information modified.</param>
        /// <param name="e">The event parameters.</param>
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            // As in AddRemoveUnit, AcNum is recomputed after the unit is replaced, so it reflects
            // the unit list as it now is.
            MyEventArgs mArgs = (MyEventArgs)e;
            HsUnit newUnit = new HsUnit((HsUnit)sender);
            int unitIndex = (int)mArgs.Args[0];
            bool refreshGrid = (bool)mArgs.Args[1];
            int oldOU = mExternal.UnitList[unitIndex].OutdoorUnit;
            int newOU = newUnit.OutdoorUnit;

            if (JalvirixHs.HSUnitsEqual(newUnit, mExternal.UnitList[unitIndex]))
            {
                return;
            }

            mExternal.UnitList[unitIndex] = newUnit;

            //Update ACNum for all signals
            foreach (HsUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    foreach (int configId in mExternal.HsObjects.Where(x => x.Ouid == unit.OutdoorUnit).Select(o => o.ConfigID).ToList())
                    {
                        mInternal.WmpObjects.Find(x => x.ConfigID == configId).AcNum = GetAcNum(unit.OutdoorUnit);
                    }
                }
            }

            // A disabled unit is stored but its signals are not touched, and no refresh or save
            // request is raised.
            if (!newUnit.Enabled)
            {
                return;
            }

            // The unit's signals are rebuilt, because its OU or other settings may have changed
            // their position and content.
            DeleteUnitSignals(mExternal.UnitList[unitIndex]);
            UpdateOUSignals(oldOU, newOU, unitIndex);
            CreateUnitSignals(mExternal.UnitList[unitIndex]);

            if (refreshGrid)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Deletes and Creates the HS signals table objects from all the units modified in the HS UHG dialog.
        /// It also updates the rows in the DataGridView and Object information table.
        /// <param name="sender">Contains a list with the HS units modified.</param>
        /// <param name="e">The event parameters.</param>
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {
            // Replaces every unit and rebuilds all unit and OU signals. Signals that belong to
            // neither a unit nor an OU (both ids -1) are kept.
            List<HsUnit> tempUnits = (List<HsUnit>)sender;

            //Update all units
            mExternal.UnitList = tempUnits.ToList();

            //Delete all iu signals
            foreach (HsObject obj in mExternal.HsObjects.Where(x => x.UnitID != -1 || x.Ouid != -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
                DeleteObject(obj.ConfigID);

            //Initialize OU signals
            InitializeOUSignals();

            //Recreate all units      
            foreach (HsUnit unit in mExternal.UnitList)
            {
                //Create new unit signals
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            // Despite its name, this is true when the enabled flag did not change. The signals are
            // rebuilt only when the flag toggles.
            bool previouslyEnabled = mExternal.ConsumptionFunc.Enabled == ((ConsumptionFunction)sender).Enabled;
            mExternal.ConsumptionFunc = new ConsumptionFunction((ConsumptionFunction)sender);
            if (!previouslyEnabled)
            {
                InitializeAndRestore();
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Stores a changed unit without touching signals or the grid. Only a save request is
        /// raised.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs mArgs = (MyEventArgs)e;
            HsUnit newUnit = new HsUnit((HsUnit)sender);
            int unitIndex = (int)mArgs.Args[0];

            if (!JalvirixHs.HSUnitsEqual(newUnit, mExternal.UnitList[unitIndex]))
            {
                mExternal.UnitList[unitIndex] = newUnit;
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// This method is called when the user deletes a unit in the HS options and it must delete each signal in the signal tab thats comes from it.
        /// </summary>
        /// <param name="unit">Unit deleted.</param>
        private void DeleteUnitSignals(HsUnit unit)
        {
            // Selects by indoor unit only. OU signals have UnitID -1 and are handled by
            // UpdateOUSignals.
            foreach (HsObject obj in mExternal.HsObjects.Where(x => x.UnitID == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// This method is called when the user adds a unit in the HS options and it must create each signal in the signal tab thats corresponds with the unit  created.
        /// </summary>
        /// <param name="unit">Unit created.</param>
        public void CreateUnitSignals(HsUnit unit)
        {
            // Example: if the last signal of a lower unit has ConfigID 11, the new unit's eight
            // signals take ConfigIDs 12 to 19.
            int configID = CalculteIdToInsert(unit.Index);
            int length = GetSignalsToAdd(unit);

            // Existing ids are shifted before the new objects are created. Both protocols get the
            // same offset and length so the lists stay parallel.
            mInternal.IncrementIdxConfig(configID - 1, length);
            mExternal.IncrementIdxConfig(configID - 1, length);

            CreateSignalsWithParams(unit, configID);

            //Updadate list
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.HsObjects = mExternal.HsObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// This method is called when the user adds, modifies or deletes a unit in the HS options.
        /// </summary>
        /// <param name="unit">Unit modified.</param>
        private void CreateSignalsWithParams(HsUnit unit, int configID = -1)
        {
            // With no configID the signals are appended at the end. Otherwise they start at
            // configID, which the caller has already freed.
            int templateOffset;
            if (configID == -1)
            {
                templateOffset = mInternal.WmpObjects.Count;
            }
            else
            {
                templateOffset = configID;
            }

            // The internal and external calls below must stay in the same order. The n-th WMP
            // object pairs with the n-th HS object. Note that the error code (spec 7) is created
            // before the error flag (spec 6).
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_ONOFF, SIG_WMP_HS_IU_ONOFF, templateOffset++, (int)WmpCommand.GET_SET_WITH_ALARM, unit.Index + 1, true, false, false);
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_MODE, SIG_WMP_HS_IU_MODE, templateOffset++, (int)WmpCommand.GET_SET_WITH_ALARM, unit.Index + 1, true, false, false, 1);
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_FANSPEED, SIG_WMP_HS_IU_FANSPEED, templateOffset++, (int)WmpCommand.GET_SET_WITH_ALARM, unit.Index + 1, true, false, false, 2);
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_VANEPOS, SIG_WMP_HS_IU_VANEPOS, templateOffset++, (int)WmpCommand.GET_SET_WITH_ALARM, unit.Index + 1, true, false, false, 3);
            // From the setpoint on, the signal index passed here (5 to 8) is not the spec index.
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_SETPOINT, 5, templateOffset++, (int)WmpCommand.GET_SET_WITH_ALARM, unit.Index + 1, true, false, false, 0);
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_AMBTEMP, 6, templateOffset++, (int)WmpCommand.GET, unit.Index + 1, true, false, false);
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_UNIT_ERRORCODE, 7, templateOffset++, (int)WmpCommand.GET, unit.Index + 1, true, false, false);
            // No increment on the last call. Eight objects use offsets configID to configID + 7.
            CreateHsWmpObject(unit.Index, -1, SIG_WMP_HS_IU_UNITERROR, 8, templateOffset, (int)WmpCommand.GET, unit.Index + 1, true, false, false);

            // The external side restarts from the same first ConfigID, so its eight objects line
            // up with the internal ones.
            if (configID == -1)
            {
                templateOffset = mExternal.HsObjects.Count;
            }
            else
            {
                templateOffset = configID;
            }

            mExternal.CreateHIObject(templateOffset, templateOffset++, unit.Index, -1, false, true, true, (int)AC_FUNCTION.AC_ON_OFF, SIG_WMP_HS_IU_ONOFF, -1, false);
            mExternal.CreateHIObject(templateOffset, templateOffset++, unit.Index, -1, false, true, true, (int)AC_FUNCTION.AC_MODE, SIG_WMP_HS_IU_MODE, 1, true);
            mExternal.CreateHIObject(templateOffset, templateOffset++, unit.Index, -1, false, true, true, (int)AC_FUNCTION.AC_FAN_SPEED, SIG_WMP_HS_IU_FANSPEED, 2, true);
            mExternal.CreateHIObject(templateOffset, templateOffset++, unit.Index, -1, false, true, true, (int)AC_FUNCTION.AC_VANE_UD, SIG_WMP_HS_IU_VANEPOS, 3, true);
            mExternal.CreateHIObject(templateOffset, templateOffset++, unit.Index, -1, false, true, true, (int)AC_FUNCTION.AC_SETPOINT, SIG_WMP_HS_IU_SETPOINT, 0, true);
            mExternal.CreateHIObject(templateOffset, templateOffset++, unit.Index, -1, false, true, true, (int)AC_FUNCTION.AC_INLET_TEMP, SIG_WMP_HS_IU_AMBTEMP, 0, true);
            mExternal.CreateHIObject(templateOffset, templateOffset++, unit.Index, -1, false, true, true, (int)AC_FUNCTION.AC_ERROR_CODE, SIG_WMP_HS_IU_UNIT_ERRORCODE, -1, false);
            mExternal.CreateHIObject(templateOffset, templateOffset, unit.Index, -1, false, true, true, (int)AC_FUNCTION.AC_IU_RUN_STATE, SIG_WMP_HS_IU_UNITERROR, -1, false);
        }

        /// <summary>
        /// This method gets the AC number dependent the Outdoor Unit number.
        /// </summary>
        /// <param name="outdoorUnit">Outdoor unit index.</param>
        /// <returns>The AC number.</returns>
        private int GetAcNum(int outdoorUnit)
        {
            // AcNum is the 1-based index of the first enabled unit on that outdoor unit. For
            // example, if unit index 2 is the first enabled unit on OU 5, the result is 3. If no
            // enabled unit uses the OU, Find returns null and this throws.
            return mExternal.UnitList.Where(x => x.Enabled).ToList().Find(x => x.OutdoorUnit == outdoorUnit).Index + 1;
        }

        /// <summary>
        /// Auxiliary function to create an HVAC object with some specific parameters that is commonly used in the project.
        /// </summary>
        /// <param name="unitIdx">IU index.</param>
        /// <param name="ouIndex">OU index.</param>
        /// <param name="idxSignalSpec">Signal specific index.</param>
        /// <param name="idxSignal">Signal index.</param>
        /// <param name="idxConfigOffset">Object configuration index.</param>
        /// <param name="command">Command.</param>
        /// <param name="acnum">ACNum.</param>
        /// <param name="isFixed">Is fixed signal.</param>
        /// <param name="isVirtual">Is virtual signal.</param>
        /// <param name="isGeneral">Is general signal.</param>
        /// <param name="conversionID">Conversion ID associated with the signal.</param>
        /// <param name="conversionInverted">Conversion inverted flag value.</param>
        private void CreateHsWmpObject(int unitIdx, int ouIndex, int idxSignalSpec, int idxSignal, int idxConfigOffset, int command, int acnum, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // The enabled state is taken from the stored user choice for this unit and signal. A
            // rebuilt signal keeps the state the user gave it.
            bool isEnabled = AddressesStorer.GetActiveFromUnit(true, idxSignalSpec, unitIdx, ouIndex, -1);

            mInternal.CreateWMPObject(idxConfigOffset, idxConfigOffset, GetSignalName(unitIdx, ouIndex, idxSignalSpec), isEnabled, acnum, idxSignal, idxSignalSpec, GetAllowedValues(unitIdx, ouIndex, idxSignalSpec), command, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }

        /// <summary>
        /// This method calculates the number of signals to add when a new unit is created.
        /// </summary>
        /// <param name="unit">Unit created.</param>
        /// <returns>The number of signals to add to the project.</returns>
        private int GetSignalsToAdd(HsUnit unit)
        {
            // Must equal the number of objects CreateSignalsWithParams creates, the same as
            // COUNT_IU_SIGNALS.
            return 8;
        }

        /// <summary>
        /// This method calculates the first index where a new Unit must be created.
        /// </summary>
        /// <param name="selectedUnit">Unit selected.</param>
        /// <returns>The index where to place the new unit.</returns>
        private int CalculteIdToInsert(int selectedUnit)
        {
            // Objects with a lower UnitID include OU and general signals, whose UnitID is -1. The
            // new unit is therefore placed after them and after every lower unit.
            List<HsObject> units = mExternal.HsObjects.Where(x => x.UnitID < selectedUnit).ToList();

            //If the first unit is selected
            if (units.Count == 0)
            {
                // No object has a lower UnitID, so the unit goes first, at ConfigID 0.
                return 0;
            }

            //Search for the HsObject with the maximum ConfigID where the UnitID is less than the selected unit.
            HsObject hsObj = new HsObject(units.OrderByDescending(x => x.ConfigID).First());

            return hsObj.ConfigID + 1;
        }

        /// <summary>
        /// This method is called when the user wants to add, delete or modify an unit and the OU must update too.
        /// </summary>
        /// <param name="oldOUIndex">Old OUID.</param>
        /// <param name="newOUIndex">New OUID.</param>
        /// <param name="currentUnit">Index of te unit modified.</param>
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {
            // The old OU signal is deleted only if no other enabled unit still uses that OU. A new
            // OU signal is created only if this unit is enabled and no other enabled unit already
            // has one for the new OU.
            bool createNew = true;
            bool deleteOld = true;

            if (!mExternal.UnitList[currentUnit].Enabled)
            {
                createNew = false;
            }

            foreach (HsUnit unit in mExternal.UnitList)
            {
                if (unit.Index != currentUnit)
                {
                    if (unit.Enabled)
                    {
                        if (unit.OutdoorUnit == oldOUIndex)
                        {
                            deleteOld = false;
                        }
                        if (unit.OutdoorUnit == newOUIndex)
                        {
                            createNew = false;
                        }
                    }
                }
            }

            if (deleteOld)
            {
                // Descending ConfigID, for the same renumbering reason as in DeleteUnitSignals.
                foreach (HsObject obj in mExternal.HsObjects.Where(x => x.UnitID == -1 && x.Ouid == oldOUIndex).ToList().OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(obj.ConfigID);
                }
            }


            if (createNew)
            {
                // The insert position is taken just after the last OU signal whose Ouid is lower
                // than newOUIndex. Position 0 is used when there is none.
                List<HsObject> updatedList = mExternal.HsObjects.Where(x => x.UnitID == -1 && x.Ouid != -1 && x.Ouid < newOUIndex).ToList();
                if (updatedList.Count > 0)
                {
                    HsObject hsObj = updatedList.OrderByDescending(x => x.ConfigID).First();

                    CreateOUSignals(newOUIndex, hsObj.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(newOUIndex, 0);
                }
            }
        }

        /// <summary>
        /// This method is responsible of create the OU signals in the project table.
        /// </summary>
        /// <param name="ouIndex">OU Index.</param>
        /// <param name="configIDOffset">Configuration ID for the signals.</param>
        public void CreateOUSignals(int ouIndex, int configIDOffset)
        {
            int length = COUNT_OU_SIGNALS;

            // Room for one signal is made in both protocols before it is created, then both lists
            // are re-sorted by ConfigID.
            mInternal.IncrementIdxConfig(configIDOffset - 1, length);
            mExternal.IncrementIdxConfig(configIDOffset - 1, length);

            CreateThisOUSignals(ouIndex, configIDOffset);

            //Updadate list
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.HsObjects = mExternal.HsObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// This method initializes the OU signals table.
        /// </summary>
        private void InitializeOUSignals()
        {
            // One OU signal per distinct OU used by any enabled unit, in the order of first
            // appearance.
            List<int> ouIndexes = mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();

            //Create new unit signals
            for (int i = 0; i < ouIndexes.Count; i++)
            {
                // Each OU signal goes after the last one with a lower Ouid, or at position 0. OU
                // signals end up grouped at the start.
                List<HsObject> updatedList = mExternal.HsObjects.Where(x => x.UnitID == -1 && x.Ouid != -1 && x.Ouid < ouIndexes[i]).ToList();
                if (updatedList.Count > 0)
                {
                    HsObject hsObj = updatedList.OrderByDescending(x => x.ConfigID).First();
                    CreateOUSignals(ouIndexes[i], hsObj.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(ouIndexes[i], 0);
                }
            }
        }

        /// <summary>
        /// This methods calls the creates the OU signals table values with the OUID signals information and initializing values.
        /// <param name="ouIndex">OUID corresponding to the OU we want to initialize signals table.</param>
        /// <param name="configID">Config ID where the OUD signal will be added in the signals table.</param>
        /// </summary>
        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            int templateOffset;
            if (configID == -1)
            {
                templateOffset = mInternal.WmpObjects.Count;
            }
            else
            {
                templateOffset = configID;
            }

            // Needs an enabled unit on ouIndex; GetAcNum throws otherwise.
            int acnum = GetAcNum(ouIndex);

            // The OU comm-error signal is created as fixed, virtual and read-only (GET).
            CreateHsWmpObject(-1, ouIndex, SIG_WMP_HS_OU_COMMERROR, 9, templateOffset, (int)WmpCommand.GET, acnum, true, true, false);

            if (configID == -1)
            {
                templateOffset = mExternal.HsObjects.Count;
            }
            else
            {
                templateOffset = configID;
            }
            // The config id and the external id are both templateOffset, as for the paired WMP object.
            mExternal.CreateHIObject(templateOffset, templateOffset, -1, ouIndex, true, true, true, (int)AC_FUNCTION.AC_OU_COMM_ERROR, SIG_WMP_HS_OU_COMMERROR, -1, false);
        }
        #endregion // Update Project Configuration Parameters Methods

        #region Columns Methods
        /// <summary>
        /// Returns the list of the visible columns with their column indexes.
        /// </summary>
        /// <returns>List with the index of the visible columns.</returns>
        public override List<int> GetListVisibleCols()
        {
            var cols = new List<int>();
            int visibleIdx = 0;
            // External column indexes are shifted by the internal column count, because the
            // external columns follow the internal ones in the grid.
            mInternal.GetVisibleColumns(cols, visibleIdx);
            visibleIdx += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(cols, visibleIdx);
            return cols;
        }

        /// <summary>
        /// This method is responsible of return custom columns from each protocol for the grid view.
        /// </summary>
        /// <returns>Returns the columns names to add.</returns>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
                columns.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return columns;
        }

        /// <summary>
        /// Check if one Column is disabled for multi-change in the protocol.
        /// </summary>
        /// <param name="columnsCount">The actual column index.</param>
        /// <returns>If the column is disabled or not.</returns>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool multiChange = true;
            // Columns past both protocols, such as conversion columns, allow multi-change by
            // default.
            if (columnIndex < mInternal.ColumnsCount)
            {
                multiChange = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                multiChange = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return multiChange;
        }
        #endregion // Columns Methods

        #region Check Cell/Row Methods
        /// <summary>
        /// Check if an object is enabled.
        /// </summary>
        /// <param name="i">The index of the object to check.</param>
        /// <returns>If the object is enabled or not.</returns>
        public override bool IsEnabledObject(int objectId)
        {
            // Only the unit or OU device state is checked, not the signal's own enabled flag.
            if (mExternal.IsEnabledDevice(mExternal.HsObjects[objectId]))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check the value of the sheet cell.
        /// </summary>
        /// <param name="firstRowIndex">The row index of the signal group.</param>
        /// <param name="rowIndex">The row index of the cell value to check.</param>
        /// <param name="columnIndex">The column index of the cell value to check.</param>
        /// <param name="value">The value of the cell to check.</param>
        /// <returns>If the value of the cell is right or not.</returns>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            //Internal protocol column values
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This method checks if each protocol has fixed signals.
        /// </summary>
        /// <returns>Returns if the protocol has fixed signals.</returns>
        public override bool IsFixedRows()
        {
            return true;
        }
        #endregion //Check Cell/Row Methods

        #region Project Availability
        public override bool ImportAvailable()
        {
            return false;
        }

        /// <summary>
        /// Returns if conversions are enabled for this project.
        /// </summary>
        /// <returns>True if conversions are enabled for this project.</returns>
        public override bool ConversionsEnabled()
        {
            return false;
        }
        #endregion // Project Availability

        #region Methods used by Discovery Module
        /// <summary>
        /// This method returns the protocol object.
        /// </summary>
        /// <returns>Returns protocol interface.</returns>
        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// This method checks if the protocol version is compatible with the app version.
        /// </summary>
        /// <param name="connectedDevice">Device whose version is checked with the app version.</param>
        /// <returns>Returns if the version of the protocol is compatible with the app version.</returns>
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                if (new Version(connectedDevice.AppVersion) < new Version("1.0.2.0"))
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + e.Message, 0);
                return true;
            }
        }
        #endregion // Methods used by Discovery Module

        #region AVTK protocol specific methods
        /// <summary>
        /// This method returns the tooltip cell to diagnosis.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // The tooltip is built from the HS object at the same index, using the current
            // temperature and working mode.
            return JalvirixHs.GetSignalAllowedValues(mExternal.HsObjects[objIndex].SignalIndex, mExternal.HsObjects[objIndex].Ouid, mExternal.HsObjects[objIndex].UnitID,
                mExternal.TemperatureMode, mExternal.WorkingMode, false);
        }

        /// <summary>
        /// This method returns the tooltip cell value to diagnosis.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            return GetAllowedValues(mExternal.HsObjects[objIndex].UnitID, mExternal.HsObjects[objIndex].Ouid, mExternal.HsObjects[objIndex].SignalSpecIndex);
        }

        #endregion // AVTK protocol specific methods

        #region XBL Protocol Values Conversion Methods
        /// <summary>
        /// Auxiliary method to create the X values for WMP protocol with the string values saved.
        /// </summary>
        private string GetAllowedValues(int IUIdx, int OUIdx, int signalSpecIndex)
        {
            // An OU index wins over an indoor-unit index. A signal with neither gets an empty
            // string.
            if (OUIdx != -1)
            {
                if (signalSpecIndex == SIG_WMP_HS_OU_COMMERROR)
                {
                    return "OK/ERR";
                }
                else
                {
                    return "";
                }
            }
            else if (IUIdx != -1)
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
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// This method returns the signal name dependent the signal spec index and the unit indexes.
        /// </summary>
        /// <param name="iuIndex">IU Index.</param>
        /// <param name="ouIndex">OU Index.</param>
        /// <param name="signalSpecIndex">Signal Spec Index.</param>
        /// <returns>The signal name.</returns>
        private string GetSignalName(int iuIndex, int ouIndex, int signalSpecIndex)
        {
            // Same priority as GetAllowedValues: OU first, then indoor unit, otherwise an empty
            // name.
            if (ouIndex != -1)
            {
                if (signalSpecIndex == SIG_WMP_HS_OU_COMMERROR)
                {
                    return "Comm Error OU";
                }
                else
                {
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
                        // The "x10" in the names means the value is in tenths of a degree. For
                        // example, 215 stands for 21.5 ºC.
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
        #endregion XBL Protocol Values Conversion Methods

        #region Jalvirix Project Recreation
        /// <summary>
        /// This method is needed to know if the project is necessary to re-create the configuration tab. This can be necessary after update the application to correct the configuration with the possible changes for the last version.
        /// </summary>
        /// <param name="projVersion">Version of the project.</param>
        /// <returns>If it is needed to re-create the project.</returns>
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if ((projVersion == new Version("0.0.0.0")) || (projVersion < VersioningUtils.GetSWVersion()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method is used to re-create the configuration of the project in the scenario where the BMS Lib was updated and the previous configuration must be updated. This method is completed dependent on the current project configuration.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            //Work with the most recent configuration
            InitializeConversions();

            // Copies of the lists are taken before the rebuild, because InitializeUnits replaces
            // their contents.
            List<WmpObject> userWMPObjects = mInternal.WmpObjects.ToList();
            List<HsObject> userHsObjects = mExternal.HsObjects.ToList();

            InitializeUnits(mExternal.UnitList, new EventArgs());

            // Only each signal's enabled flag is restored. Every other field comes from the fresh
            // templates.
            RestoreUserConfig(userWMPObjects, userHsObjects);
        }

        /// <summary>
        /// This method re-creates the signals of the project and restores the previous user configuration on them.
        /// </summary>
        private void InitializeAndRestore()
        {
            // Same rebuild-and-restore sequence as RecreateSignals, but without resetting the
            // conversions.
            List<WmpObject> userWmpObjects = mInternal.WmpObjects.ToList();
            List<HsObject> userHsObjects = mExternal.HsObjects.ToList();

            InitializeUnits(mExternal.UnitList, new EventArgs());

            RestoreUserConfig(userWmpObjects, userHsObjects);
        }

        /// <summary>
        /// This method restores the project configuration with a list with the user configuration as parameter.
        /// </summary>
        private void RestoreUserConfig(List<WmpObject> _userWMPObjects, List<HsObject> _userHsObjects)
        {
            // Assumes both user lists are parallel and of equal length. Each pair is matched to
            // the rebuilt signal with the same unit, OU, spec index and signal index. Signals with
            // no match are dropped.
            for (var i = 0; i < _userWMPObjects.Count; i++)
            {
                int modifyIndex = mExternal.HsObjects.FindIndex(x => x.UnitID == _userHsObjects[i].UnitID && x.Ouid == _userHsObjects[i].Ouid && x.SignalSpecIndex == _userHsObjects[i].SignalSpecIndex && x.SignalIndex == _userHsObjects[i].SignalIndex);
                if (modifyIndex != -1)
                {
                    // modifyIndex is found in HsObjects and used on WmpObjects. This holds only
                    // because the two lists are parallel.
                    WmpObject wmpObj = new WmpObject(mInternal.WmpObjects[modifyIndex]);
                    wmpObj.IsEnabled = _userWMPObjects[i].IsEnabled;
                    mInternal.WmpObjects[modifyIndex] = wmpObj;
                }
            }
        }

        /// <summary>
        /// Create the operations and filters needed for this project.
        /// </summary>
        private void InitializeConversions()
        {
            // Operations and filters are cleared and rebuilt in a fixed order. Their list
            // positions are the ids that objects refer to, for example conversionID 1 to 3 in
            // CreateSignalsWithParams.
            mOperations.Clear();
            mFilters.Clear();
            // 0: OnOff -> 1: SubOne -> 0
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, -1, 1, 0, 0));
            // 1: ModeHisense -> 2: ModeSignalSpec
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            // 2: ModeSignalSpec -> 2: ModeSignalSpec
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            // 3: FanSpHisense -> 3: FanSpSignalSpec
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 2, 0, 0, 0));

            // Each remap pairs two equal-length tables by position. For example, in remap 0 the
            // value 0 maps to 4 and 1 maps to 0. The length argument (5 or 8) must match the table
            // size.
            mRemappings.Clear();
            // 0: ModeHisense: {4, 0, 1, 2, 3}, ModeSignalSpec: {0, 1, 2, 3, 4}
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0,
                new float[] { 0, 1, 2, 3, 4 },
                new float[] { 4, 0, 1, 2, 3 }));
            // 1: ModeSignalSpec: {0, 1, 2, 3, 4}, ModeHisense: {4, 0, 1, 2, 3}
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0, 0,
                new float[] { 0, 1, 2, 3, 4 },
                new float[] { 4, 0, 1, 2, 3 }));
            // 2: FanSp: {0, 1, 2, 3, 4, 5, 6, 7}, SignalSpecIndex: {7, 0, 1, 2, 3, 4, 5, 6}
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 8, 0, 0,
                new float[] { 0, 1, 2, 3, 4, 5, 6, 7 },
                new float[] { 7, 0, 1, 2, 3, 4, 5, 6 }));
        }

        /// <summary>
        /// Checks if between two objects the last byte configuration is different.
        /// </summary>
        /// <returns>Returns if the object must contain border in its last part.</returns>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                //Last border
                if (objIndex == mExternal.HsObjects.Count)
                {
                    return false;
                }

                // A border is drawn wherever the unit or OU changes between the two rows, so each
                // unit's signals appear as one group.
                if ((mExternal.HsObjects[objIndex].UnitID != mExternal.HsObjects[lastIndex].UnitID) || (mExternal.HsObjects[objIndex].Ouid != mExternal.HsObjects[lastIndex].Ouid))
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
        #endregion // Jalvirix Project Recreation

        #region Check Custom Row Methods.
        /// <summary>
        /// This method validates the information of a custom or product project row.
        /// </summary>
        /// <param name="tempDataRow">Datagrid row to validate.</param>
        /// <param name="isCorrect">True if the information is correct.</param>
        /// <returns>Data row with the validated information.</returns>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// This method validates the information of a custom or product project row.
        /// </summary>
        /// <param name="tempDataRow">Datagrid row to validate.</param>
        /// <param name="isCorrect">True if the information is correct.</param>
        /// <returns>Data row with the validated information.</returns>
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        #endregion // Check Custom Row Methods.


        #region Custom checks for cell values
        /// <summary>
        /// This method validates the data of a row and cell value in the DataGridView and returns if its allowed and if not, the validation error.
        /// </summary>
        /// <param name="colIndex">Cell column index.</param>
        /// <param name="rowIndex">Cell row index.</param>
        /// <param name="formattedValue">Cell change value.</param>
        /// <param name="errorMessage">Validation message.</param>
        /// <returns>Returns if the change value is allowed and its associated validation message.</returns>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";

            //Internal protocol column values
            if (colIndex < mInternal.ColumnsCount)
            {
                // Internal columns are validated with their grid index as it is.
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out _, null);
            }

            //External protocol column values
            if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                // External columns are moved back to the external protocol's own 0-based index.
                // Columns past both protocols are always accepted.
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out _, null);
            }

            return true;
        }
        #endregion // Custom checks for cell values

        /// <summary>
        /// Applies special display method to each row.
        /// </summary>
        /// <param name="row">DataGridViewRow to modify.</param>
        /// <param name="objCfgId">Object configuration ID.</param>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                // With HideDisabledRows set, a row is shown only if its signal and its unit or OU
                // device are both enabled.
                row.Visible = mExternal.IsEnabledDevice(mExternal.HsObjects[objCfgId]) && mInternal.WmpObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        #region Project Information
        public override bool HasGatewayImage
        {
            get { return true; }
        }

        public override bool HasModelSelector
        {
            get { return true; }
        }

        public override bool HasGatewayInformation
        {
            get { return true; }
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
            get { return null; }
        }

        public override string[] GetInformationGateway
        {
            get { return new string[] { "*Some extra features are only available for S700 products" }; }
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The first three order codes are shared by both variants. Only the last three depend
            // on the Hitachi flag.
            return _isHitachi
                ? new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770HITXXSO000", "IN770HIT00SO000", "IN770HIT00MO000" }
                : new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770HISXXSO000", "IN770HIS00SO000", "IN770HIS00MO000" };
        }

        public override string ExtraInfoSlug
        {
            get { return "-ha"; }
        }
        #endregion // Project Information
    }
}
