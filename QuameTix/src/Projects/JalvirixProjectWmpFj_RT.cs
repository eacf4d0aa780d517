/*
 * Joins a WMP internal protocol object (mInternal) and an FJ external protocol object (mExternal)
 * into one gateway project, and keeps the two object lists WmpObjects and FjObjects in step, so
 * that position i in one list pairs with position i in the other. Air units drive the signals.
 * Enabling an indoor unit makes nine object pairs and an outdoor unit makes two; CreateUnitSignals
 * makes room for them, inserts them and re-sorts by ConfigID, and the delete paths remove objects
 * in descending ConfigID order. Each grid row holds the internal columns followed by the external
 * columns, and the row checks, saves and validation split a row at that boundary. Before XBL
 * generation, PreXBLActions filters the enabled pairs, builds the conversions, units and devices,
 * and then cross-links their external IDs. UpdateSignalsMutex guards both grid population and the
 * full signal rebuild.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.FJ;
using QuameTix.Properties;
using SelroTor;
using QuameTix.Protocols.WMP.Internal;
using QuameTix.Protocols.WMP;

namespace QuameTix.Projects
{
    public class JalvirixProjectWmpFj_RT : IntesisProject
    {
        #region attributes

        /// <summary>
        /// Signal spec indexes. They choose each created object's name, allowed values and active
        /// state. Indoor specs run from 0 to 9 and the two outdoor specs are 10 and 11, so no
        /// indoor spec ever matches an outdoor case.
        /// </summary>
        private const int SIG_WMP_FJ_IU_ONOFF = 0;
        private const int SIG_WMP_FJ_IU_MODE = 1;
        private const int SIG_WMP_FJ_IU_FANSPEED = 2;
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
        /// These counts match what the create methods build. The outdoor method makes two pairs.
        /// The indoor method makes nine, because only one of FANSPEED and FANSPEED_MED is created.
        /// CreateUnitSignals passes the count to IncrementIdxConfig before it inserts, so each
        /// count must equal the number of objects the matching method creates.
        /// </summary>
        private const int COUNT_OU_SIGNALS = 2;
        private const int COUNT_IU_SIGNALS = 9;

        #endregion

        #region constructor and properties

        /// <summary>
        /// Stored by InitializeExternalComms and handed to LoadFormOptions in
        /// LoadExternalConfigOptions; until the former runs it holds null.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// Both sides are created by the constructor, and every grid, save and XBL path indexes
        /// mInternal.WmpObjects and mExternal.FjObjects with the same position.
        /// </summary>
        public InternalWMP mInternal { get; set; }
        public ExternalFj mExternal { get; set; }

        #endregion

        /// <summary>
        /// The handlers below raise these events without a null check, so the host must subscribe
        /// before any unit, form or grid handler fires.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;

        /// <summary>
        /// Builds the address store that CreateFJWmpObject reads for each signal's active flag. It
        /// then creates the internal side and forwards that side's three grid events through this
        /// class, creates the external side, fills the shared WMP value names and registers OEM
        /// code 0.
        /// </summary>
        public JalvirixProjectWmpFj_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();

            mInternal = new InternalWMP(false, initializeForm, false);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            mExternal = new ExternalFj(initializeForm);

            ConstructWMPDicationaryValues();

            OemCodes.Add(0);
        }

        /// <summary>
        /// Sets the value-name arrays on WMPDictionary in the order listed; for example,
        /// ProjectOnOff has OFF at index 0 and ON at index 1, and ProjectMode runs from AUTO at
        /// index 0 to COOL at index 4.
        /// </summary>
        private void ConstructWMPDicationaryValues()
        {
            WMPDictionary.ProjectOnOff = new[] { "OFF", "ON" };
            WMPDictionary.ProjectMode = new[] { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
            WMPDictionary.ProjectFansp = new[] { "AUTO", "1", "2", "3", "4", "5" };
            WMPDictionary.ProjectVaneLR = new[] { "1", "2", "3", "4", "5", "SWING" };
            WMPDictionary.ProjectVaneUD = new[] { "1", "2", "3", "4", "SWING" };
        }

        public override bool Serie700Allowed()
        {
            return true;
        }

        /// <summary>
        /// RT_AIR is the same platform value passed to mExternal.GetAvailableLicense further down.
        /// </summary>
        public override PlatformGw Platform => PlatformGw.RT_AIR;

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override string DiagramSlug => "connection-diagram-ha";

        public override string LinkSlug => "link-app-ha";

        public override bool UseSameAppId => true;

        public override AppId ApplicationID => AppId.FJ_AC_MBS;

        /// <summary>
        /// XML loading and saving for each side is passed straight to that side's protocol object;
        /// the project adds no nodes of its own.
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
        /// XBL node building is likewise delegated; success or failure and the error text come from
        /// the protocol object.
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
        /// Rebuilds every enabled list from scratch, so calling it twice gives the same result. The
        /// first pass copies each pair whose WMP object has IsEnabled set and numbers the copies by
        /// their position among the enabled pairs; for example, if objects 0, 2 and 5 are enabled,
        /// they receive ExternalIDs 0, 1 and 2. The second pass uses those temporary IDs to find
        /// each partner and then swaps them for protocol IDs.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                mInternal.EnabledWmpObjects = new List<WmpObject>();
                mInternal.WmpEnabledDevices = new List<WmpDevice>();
                mExternal.EnabledIndoorUnits = new List<FjAirUnit>();
                mExternal.EnabledOutdoorUnits = new List<FjAirUnit>();
                mExternal.EnabledFJObjects = new List<FJObject>();

                for (var i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    if (mInternal.WmpObjects[i].IsEnabled)
                    {
                        var _mInternalAux = new WmpObject(mInternal.WmpObjects[i]);
                        _mInternalAux.ExternalID = Convert.ToInt16(mInternal.EnabledWmpObjects.Count);

                        mInternal.EnabledWmpObjects.Add(_mInternalAux);
                        // The FJ copy is taken from the same index i, so FjObjects must be at
                        // least as long as WmpObjects.
                        mExternal.EnabledFJObjects.Add(new FJObject(mExternal.FjObjects[i]) { ExternalID = Convert.ToInt16(mExternal.EnabledFJObjects.Count) });
                    }
                }

                // The conversions are built before the units. MountDevicesArray reads
                // EnabledIndoorUnits and EnabledOutdoorUnits, which were reset to empty above, so
                // any units that MountUnitsArray adds must be in place before devices are
                // numbered.
                CreateConversionsTable();

                mExternal.MountUnitsArray();
                MountDevicesArray();

                // At this point each enabled WMP object's ExternalID is still its position, so it
                // selects the matching entry in EnabledFJObjects.
                for (var i = 0; i < mInternal.EnabledWmpObjects.Count; i++)
                {
                    var wmpObject = new WmpObject(mInternal.EnabledWmpObjects[i]);

                    var fjObject = mExternal.EnabledFJObjects[wmpObject.ExternalID];

                    wmpObject.ExternalID = IntesisFj.ConstructFJExternalID(fjObject, false);
                    // Indoor signals use their AirUnitID directly, while outdoor signals are
                    // shifted past the enabled indoor units; with 3 enabled indoor units, an
                    // outdoor AirUnitID of 1 is looked up as 4.
                    wmpObject.DeviceIndex = JalvirixWmp.GetDeviceIndex(mInternal.WmpEnabledDevices, 0,
                        (fjObject.IsIndoorSignal) ? (fjObject.AirUnitID) : (mExternal.EnabledIndoorUnits.Count + fjObject.AirUnitID));

                    mInternal.EnabledWmpObjects[i] = wmpObject;
                    // The FJ side's ExternalID is built from the WMP object just updated, and the
                    // result is narrowed to short.
                    mExternal.EnabledFJObjects[i].ExternalID = (short)JalvirixWmp.ConstructWMPExternalID(wmpObject, i, true);
                }
            }
            catch (Exception ex)
            {
                // Any failure in either pass ends here, and the enabled lists are left partly
                // filled; the caller only receives false and the resource error text.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Numbers devices consecutively, starting at 0, across the enabled indoor units first and
        /// then the enabled outdoor units, skipping units whose Enabled flag is off. For example,
        /// two enabled indoor units and one enabled outdoor unit give indexes 0, 1 and 2. It
        /// appends to WmpEnabledDevices, which PreXBLActions empties first.
        /// </summary>
        private void MountDevicesArray()
        {
            int i = 0;
            foreach (FjAirUnit iu in mExternal.EnabledIndoorUnits)
            {
                if (iu.Enabled)
                {
                    mInternal.WmpEnabledDevices.Add(new WmpDevice() { DeviceIndex = i });
                    i++;
                }
            }
            foreach (FjAirUnit ou in mExternal.EnabledOutdoorUnits)
            {
                if (ou.Enabled)
                {
                    mInternal.WmpEnabledDevices.Add(new WmpDevice() { DeviceIndex = i });
                    i++;
                }
            }
        }

        private void CreateConversionsTable()
        {
            try
            {
                // Both sides append to one shared ActiveConversions list, the internal side first.
                // A failure is only logged, so PreXBLActions carries on with whatever was added.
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
        /// Nothing is done after XBL generation; it always reports success.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The external check runs only if the internal one passes, so messageError comes from
            // whichever check ran last.
            if (!mInternal.CheckObjectsAfterXblActions(out messageError) ||
                !mExternal.CheckObjectsAfterXblActions(out messageError))
                return false;
            return true;
        }

        /// <summary>
        /// The XBL data is ignored and the method always reports success.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        public override void UpdateProjectLicense(string appLicense)
        {
            // Sets indoor unit limits by license code: 1 gives 16, 2 gives 64, and 4 or any other
            // number gives 4. Text that does not parse as uint gives 64. The outdoor limit is 12
            // in every case.
            if (uint.TryParse(appLicense, out uint license))
            {
                switch (license)
                {
                    case 1:
                        mExternal.MaxIndoorUnits = 16;
                        mExternal.MaxOutdoorUnits = 12;
                        break;
                    case 2:
                        mExternal.MaxIndoorUnits = 64;
                        mExternal.MaxOutdoorUnits = 12;
                        break;
                    case 4:
                        mExternal.MaxIndoorUnits = 4;
                        mExternal.MaxOutdoorUnits = 12;
                        break;
                    default:
                        mExternal.MaxIndoorUnits = 4;
                        mExternal.MaxOutdoorUnits = 12;
                        break;
                }
            }
            else
            {
                mExternal.MaxIndoorUnits = 64;
                mExternal.MaxOutdoorUnits = 12;
            }

            // The object limits are 10000 on both sides whatever the license, and GetMaxSignals
            // reports the internal one.
            mInternal.MaxObjects = 10000;
            mExternal.MaxObjects = 10000;
        }

        public override int GetMaxLicense()
        {
            // 2 is the license code that yields the largest indoor limit, 64, in
            // UpdateProjectLicense.
            return 2;
        }

        /// <summary>
        /// Counts positions where the WMP object is enabled and the paired FJ object's unit is
        /// enabled, using the same test as CheckLicense; this relies on the two lists sharing
        /// positions.
        /// </summary>
        public override int GetActiveSignals()
        {
            int signals = 0;

            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.FjObjects[i]))
                    signals++;
            }

            return signals;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// The comment is the fixed text "-" for every license value.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            return "-";
        }

        #region checks and values

        /// <summary>
        /// The row passed in holds internal columns followed by external columns. Each side checks
        /// its own slice in a scratch row, and the results are copied back into the same row
        /// object, which is also returned. The cells of each slice are unlocked before cloning. The
        /// value is set on each clone so that the side checker sees the current contents.
        /// </summary>
        public override System.Windows.Forms.DataGridViewRow CheckThisRow(System.Windows.Forms.DataGridViewRow oldDataRow, ref bool isCorrect,
                                                int indexChanged)
        {
            System.Windows.Forms.DataGridViewRow returnDataRow = oldDataRow;

            System.Windows.Forms.DataGridViewRow tempDataRow = new System.Windows.Forms.DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                System.Windows.Forms.DataGridViewCell tempCell = (System.Windows.Forms.DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
                tempCell.ReadOnly = false;
            }

            // If the internal check fails, null is returned before the external slice is looked
            // at, and the original row's internal cells are left unlocked.
            tempDataRow = mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
            if (!isCorrect) return null;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                returnDataRow.Cells[i].Value = tempDataRow.Cells[i].Value;
                returnDataRow.Cells[i].ReadOnly = tempDataRow.Cells[i].ReadOnly;
            }

            tempDataRow = new System.Windows.Forms.DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < (mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count); i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                System.Windows.Forms.DataGridViewCell tempCell = (System.Windows.Forms.DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
                tempCell.ReadOnly = false;
            }

            // The changed column index is made relative to the external slice. With 10 internal
            // columns, a change in grid column 12 reaches the external check as 2, and a change in
            // an internal column reaches it as a negative index.
            tempDataRow = mExternal.CheckThisRow(tempDataRow, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);
            if (!isCorrect) return null;

            for (int i = mInternal.GetInternalCols().Count; i < (mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count); i++)
            {
                returnDataRow.Cells[i].Value = tempDataRow.Cells[i - mInternal.GetInternalCols().Count].Value;
                returnDataRow.Cells[i].ReadOnly = tempDataRow.Cells[i - mInternal.GetInternalCols().Count].ReadOnly;
            }

            // Runs last so that the fixed columns are locked again whatever either side set.
            returnDataRow = CheckThisRowSpecific(returnDataRow, indexChanged);

            return returnDataRow;
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            // The sender is replaced with an empty string before forwarding.
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The internal side must send a CellModificationModel as sender; any other type makes
            // the cast throw.
            CellModificationModel cellModificationModel = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellModificationModel, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler.Invoke(sender, e);
        }

        /// <summary>
        /// Always locks five internal columns and two external ones. The external columns are found
        /// by adding mInternal.ColumnsCount to the external column constants. rowIndex is not used.
        /// </summary>
        public override System.Windows.Forms.DataGridViewRow CheckThisRowSpecific(System.Windows.Forms.DataGridViewRow dataGridViewRow,
                                                            int indexChanged, int rowIndex = -1)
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

        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Held for the whole build, and released on both the success and the failure return,
            // so the full signal rebuild cannot clear the lists mid-population.
            UpdateSignalsMutex.WaitOne();
            var rowsToReturn = new List<System.Windows.Forms.DataGridViewRow>();

            try
            {
                // One row per WMP object position, with the internal cells first, then the
                // external cells, then the conversion cells when ConversionsEnabled() is true; the
                // grid's column layout depends on that order.
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    var _signalRow = new System.Windows.Forms.DataGridViewRow();
                    mInternal.PopulateRow(ref _signalRow, i);
                    mExternal.PopulateRow(ref _signalRow, i);
                    if (ConversionsEnabled())
                        PopulateExtraParameters(ref _signalRow, i);
                    Color rowBackcolor = GetRowBackColor(i);
                    Color rowForecolor = GetRowForeColor(i);
                    foreach (System.Windows.Forms.DataGridViewCell item in _signalRow.Cells)
                    {
                        item.Style.BackColor = rowBackcolor;
                        item.Style.ForeColor = rowForecolor;
                    }

                    rowsToReturn.Add(_signalRow);
                    ApplyRowVisualization(_signalRow, i);
                    // rowsToReturn.Count - 1 equals i here; it is passed as rowIndex, which
                    // CheckThisRowSpecific ignores.
                    CheckThisRowSpecific(_signalRow, -1, rowsToReturn.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                // On any exception the caller gets false, null rows and the resource text followed
                // by the exception message.
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }

            rows = rowsToReturn;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Only called when ConversionsEnabled() is true. It appends a text cell showing the
        /// conversion string and a button cell that opens the conversion dialog. The button shows
        /// the enabled text if either object has any filter or operation, and "-" otherwise.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int idx)
        {
            var cellsValue = new DataGridViewTextBoxCell() { Value = "" };
            var cellsButton = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (object o, TextButton.TextButtonEventArgs e) =>
                {
                    var ctrl = (Control)o;

                    var selectedCell = ((DataGridView)ctrl.Parent.Parent).SelectedCells[0];

                    // idx is the captured parameter and is overwritten on every click. It is read
                    // from the selected cell's first column, which holds a 1-based ID, so a value
                    // of 5 selects objects at index 4.
                    idx = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;

                    // The value cell is assumed to sit directly left of the button, in the same
                    // row as the selected cell.
                    DataGridViewCell cellValue = ((DataGridView)ctrl.Parent.Parent).Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];

                    var obj = new ConversionObject(mInternal.WmpObjects[idx]);
                    var _objExt = new ConversionObject(mExternal.FjObjects[idx]);

                    using (frmSelectConversion _frmSelectFilters = new frmSelectConversion(mFilters, mOperations, obj, _objExt, Internal_Protocol.KNX, External_Protocol.FUJITSU))
                    {
                        _frmSelectFilters.StartPosition = FormStartPosition.CenterParent;
                        _frmSelectFilters.ShowDialog();
                        if (_frmSelectFilters.SaveResults)
                        {
                            // Conversions on both objects are replaced only when the dialog
                            // reports SaveResults. The cell text then follows the same
                            // any-filter-or-operation rule used when the row was built.
                            mInternal.WmpObjects[idx] = JalvirixConversion.ReplaceConversions(mInternal.WmpObjects[idx], _frmSelectFilters.InternalObject);
                            mExternal.FjObjects[idx] = JalvirixConversion.ReplaceConversions(mExternal.FjObjects[idx], _frmSelectFilters.ExternalObject);

                            if (_frmSelectFilters.InternalObject.FilterIDs.Count != 0 ||
                                _frmSelectFilters.InternalObject.OperationIDs.Count != 0 ||
                                _frmSelectFilters.ExternalObject.FilterIDs.Count != 0 ||
                                _frmSelectFilters.ExternalObject.OperationIDs.Count != 0)
                            {
                                cellValue.Value = JalvirixConversion.CreateStringFromConversions(_frmSelectFilters.InternalObject.FilterIDs,
                                                                _frmSelectFilters.InternalObject.OperationIDs,
                                                                _frmSelectFilters.ExternalObject.FilterIDs,
                                                                _frmSelectFilters.ExternalObject.OperationIDs);

                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                cellValue.Value = "";
                                e.Text = "-";
                            }
                            UpdateNeedSave("", e);
                        }
                    }
                    // The click is marked as handled whether the dialog was saved or cancelled.
                    e.Handled = true;
                }
            };

            if (mInternal.WmpObjects[idx].FilterIDs.Count != 0 ||
                mInternal.WmpObjects[idx].OperationIDs.Count != 0 ||
                mExternal.FjObjects[idx].FilterIDs.Count != 0 ||
                mExternal.FjObjects[idx].OperationIDs.Count != 0)
            {
                cellsValue.Value = JalvirixConversion.CreateStringFromConversions(mInternal.WmpObjects[idx].FilterIDs,
                                                                                mInternal.WmpObjects[idx].OperationIDs,
                                                                                mExternal.FjObjects[idx].FilterIDs,
                                                                                mExternal.FjObjects[idx].OperationIDs);
                cellsButton.Value = Properties.Resources.text_enabled;
            }
            else
            {
                cellsButton.Value = "-";
            }

            row.Cells.Add(cellsValue);
            row.Cells.Add(cellsButton);

            // Virtual objects show their conversions but cannot open the dialog.
            if (mInternal.WmpObjects[idx].IsVirtual)
                cellsButton.ReadOnly = true;
        }

        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempDataRow = new DataGridViewRow();
            // The target object comes from the row's first cell, a 1-based ID, not from rowIndex,
            // which is unused; a value of 3 saves into objects at index 2.
            int configId = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
            }

            // Each side saves only its own slice, split at the same boundary that CheckThisRow
            // uses.
            mInternal.SaveThisRow(tempDataRow, configId);

            tempDataRow = new DataGridViewRow();
            for (int iIteratorAux = mInternal.GetInternalCols().Count;
                        iIteratorAux < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count);
                        iIteratorAux++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[iIteratorAux].Clone();
                tempCell.Value = oldDataRow.Cells[iIteratorAux].Value;
                tempDataRow.Cells.Add(tempCell);
            }
            mExternal.SaveThisRow(tempDataRow, configId);
        }

        /// <summary>
        /// Removes the same position from both lists and then lets each side renumber. Callers pass
        /// a ConfigID as the index, so they rely on ConfigID matching list position.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.WmpObjects.RemoveAt(index);
            mExternal.FjObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Every row is reported as not removable.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.WmpObjects[index].IsVirtual)
                return true;
            return false;
        }

        /// <summary>
        /// A row counts as control when its FJ object is not a status signal.
        /// </summary>
        internal bool IsControl(int index)
        {
            if (!mExternal.FjObjects[index].IsStatus)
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
        /// Rows whose FJ unit is disabled get the disabled fore colour and all others black;
        /// PopulateSignalsGridView applies this to every cell.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.FjObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;
            return Color.Black;
        }

        #endregion

        /// <summary>
        /// Checks run in a fixed order: at least one enabled object, then the FJ parameters, then
        /// the license, then each object. The first failure sets its error kind and returns. Only
        /// the last step can report SIGNAL, and it does so through firstError, where -1 means no
        /// object failed.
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

        public override void UpdateConversionIndexes()
        {
            // Both sides refresh their conversion indexes against the same filter and operation
            // lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #region checks

        /// <summary>
        /// Hooks the form's UpdateInfo to UpdateInfoInternal and turns its update mode off before
        /// returning it.
        /// </summary>
        public override Form LoadInternalForm()
        {
            var _frmInternalWmp = (frmInternalWMP)GetInternalForm();
            _frmInternalWmp.UpdateInfo += UpdateInfoInternal;
            _frmInternalWmp.SetUpdateModeEnabled(false);

            return _frmInternalWmp;
        }

        /// <summary>
        /// Wires the unit-editing events that add, change, rebuild or stop signals in this project.
        /// It turns temperature mode and consumption off and sets TopLevel to false, which Windows
        /// Forms needs before a Form can be hosted docked inside another control.
        /// </summary>
        public override Form LoadExternalForm()
        {
            var _frmExternalFJ = (frmExternalFj)GetExternalForm();
            _frmExternalFJ.UpdateInfo += UpdateInfoExternal;
            _frmExternalFJ.ModifyUnit += ModifyUnit;
            _frmExternalFJ.AddRemoveUnit += AddRemoveUnit;
            _frmExternalFJ.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            _frmExternalFJ.InitializeUnits += InitializeUnits;
            _frmExternalFJ.RecreateSignals += RecreateSignalsFromLegacy;
            _frmExternalFJ.StopUpdate += StopUpdate;

            _frmExternalFJ.EnableTemperatureMode(false);
            _frmExternalFJ.SetConsumptionEnabled(false);

            _frmExternalFJ.TopLevel = false;
            _frmExternalFJ.AutoScroll = true;
            _frmExternalFJ.Dock = DockStyle.Fill;

            return _frmExternalFJ;
        }

        private string CheckObjects(ref int firstError)
        {
            // IsEnabledObject always returns true in this project, so only IsEnabled filters here.
            List<WmpObject> _enabledObjects = mInternal.WmpObjects
                .Where(x => x.IsEnabled && IsEnabledObject(x.ConfigID))
                .ToList();

            string _cError = mInternal.CheckProjectObjects(_enabledObjects, ref firstError);

            // Either branch returns the checker's own string, where "0" means no object failed.
            if (_cError != "0")
            {
                return _cError;
            }

            return "0";
        }

        /// <summary>
        /// Builds temporary enabled lists using both the WMP flag and the unit's enabled state,
        /// numbered by enabled position as in PreXBLActions, and lets each side count them against
        /// its license. The lists are cleared only on success; a failing check returns with them
        /// still filled.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledWmpObjects = new List<WmpObject>();
            mExternal.EnabledFJObjects = new List<FJObject>();
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.FjObjects[i]))
                {
                    mInternal.EnabledWmpObjects.Add(new WmpObject(mInternal.WmpObjects[i]) { ExternalID = Convert.ToInt16(mInternal.EnabledWmpObjects.Count) });
                    mExternal.EnabledFJObjects.Add(mExternal.FjObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            mInternal.EnabledWmpObjects.Clear();
            mExternal.EnabledFJObjects.Clear();

            errorMessage = "";
            return true;
        }
        #endregion

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Strips one trailing "\n" or "\r"; a line with neither is left as it is.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                // Runs only when a second terminator is left after the first strip, as with a CRLF
                // ending. It then cuts that one remaining character.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);

                // A line starting with "0" belongs to the internal side and any other line to the
                // external side. Any exception sets both id and value to -1 so the caller can skip
                // the line. idProtocol and optParam are not used.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.PraseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception e) // If the line is not supported
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string sLineUpdate = "";
            try
            {
                // Column 1 selects the internal side and every other column the external one.
                // rowIndex and priority are not used. An exception is logged and gives an empty
                // line.
                if (columnIndex == 1)
                    sLineUpdate = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                else
                    sLineUpdate = mExternal.CreateExternalUpdateValueLine(value, cfgId, true);

                return sLineUpdate;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string sLineAskValue;
                // Same column rule as CreateUpdateValueLine; an exception is logged and gives an
                // empty line.
                if (columnIndex == 1)
                    sLineAskValue = mInternal.CreateInternalAskValueLine(objConfigID);
                else
                    sLineAskValue = mExternal.CreateExternalAskValueLine(objConfigID, true);

                return sLineAskValue;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Index 0 holds the internal request and index 1 the external one. A failure in
                // either discards both, so the caller gets two empty strings.
                string[] sLineAskValue = new string[2];
                sLineAskValue[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                sLineAskValue[1] = mExternal.CreateExternalAskValueLine(objConfigID, true);
                return sLineAskValue;
            }
            catch (Exception e)
            {
                string[] sLineAskValue = new string[2] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return sLineAskValue;
            }
        }

        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool _isChanged = false;
            bool _updateView = false;
            // The internal side reports through the two flags whether anything changed and whether
            // the grid needs rebuilding. Each flag raises its own event.
            mInternal.UpdateInfoInternal(sender, e, ref _isChanged, ref _updateView);

            if (_isChanged)
                UpdateNeedSave(sender, e);
            if (_updateView)
                UpdateSignalsGridView("", e);
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool _isChanged = false;
            // ModifyUnitsInSignals is passed as the callback; it ignores its argument and only
            // refreshes the grid.
            mExternal.UpdateInfoExternal(sender, e, ref _isChanged, ModifyUnitsInSignals);
            if (_isChanged)
                UpdateNeedSave(sender, e);
        }

        private void ModifyUnitsInSignals(bool changeToCelsius)
        {
            UpdateSignalsGridView("", new EventArgs());
        }

        /// <summary>
        /// Args[0] is the unit's position in AirUnits and Args[2] says whether to refresh the grid;
        /// Args[1] is read but not used. A unit equal to the stored one changes nothing. A disabled
        /// unit is stored and the method returns at once, with no signal change and no save flag.
        /// An enabled unit has its signals deleted and rebuilt. The save flag is raised whether or
        /// not the grid refreshes.
        /// </summary>
        private void ModifyUnit(object sender, MyEventArgs e)
        {
            MyEventArgs arg = e;
            FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);
            int unitIndex = (int)arg.Args[0];
            bool sameSignals = (bool)arg.Args[1];
            bool update = (bool)arg.Args[2];

            if (IntesisFj.FJUnitsEqual(unit, mExternal.AirUnits[unitIndex]))
                return;

            mExternal.AirUnits[unitIndex] = unit;

            if (!unit.Enabled)
                return;

            // DeleteUnitSignals matches objects by AirUnitID against the position, while
            // CreateUnitSignals uses unit.Index, so both assume a unit's Index equals its position
            // in AirUnits.
            DeleteUnitSignals(unitIndex);
            CreateUnitSignals(mExternal.AirUnits[unitIndex]);

            if (update)
                UpdateSignalsGridView("", e);

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Args[3] is the add flag. Args[1] is read but not used. The old Enabled state is captured
        /// before the stored unit is overwritten.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs arg = (MyEventArgs)e;
            FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);
            int unitIndex = (int)arg.Args[0];
            bool sameSignals = (bool)arg.Args[1];
            bool update = (bool)arg.Args[2];
            bool add = (bool)arg.Args[3];


            bool previous = mExternal.AirUnits[unitIndex].Enabled;
            bool enabling = unit.Enabled;

            // An unchanged unit still refreshes the grid and marks the save when both update and
            // add are set; otherwise it does nothing.
            if (IntesisFj.FJUnitsEqual(unit, mExternal.AirUnits[unitIndex]))
            {
                if (update && add)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }

            mExternal.AirUnits[unitIndex] = unit;

            // Disabling deletes the unit's signals, and going from disabled to enabled creates
            // them. A unit that stays enabled is stored with its signals left as they are.
            if (!mExternal.AirUnits[unitIndex].Enabled)
                DeleteUnitSignals(unitIndex);
            else if (enabling && !previous)
                CreateUnitSignals(mExternal.AirUnits[unitIndex]);

            if (update)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Stores a changed unit and raises the save flag without touching signals or the grid.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs arg = (MyEventArgs)e;
            FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);
            int unitIndex = (int)arg.Args[0];
            bool sameSignals = (bool)arg.Args[1];


            if (IntesisFj.FJUnitsEqual(unit, mExternal.AirUnits[unitIndex]))
                return;

            mExternal.AirUnits[unitIndex] = unit;

            UpdateNeedSave("", e);
        }

        private void DeleteUnitSignals(int unitIndex)
        {
            // The list is copied with ToList before deletion, so DeleteObject can change FjObjects
            // while the loop runs. Deletion goes in descending ConfigID order because the ID is
            // used as a list position; for a unit with objects 3, 4 and 5, the order 5, 4, 3 keeps
            // each remaining target at its place.
            foreach (FJObject _fjObject in mExternal.FjObjects
                .Where(x => x.AirUnitID == unitIndex)
                .ToList()
                .OrderByDescending(x => x.ConfigID)
                .ToList())
            {
                DeleteObject(_fjObject.ConfigID);
            }
        }

        public void CreateUnitSignals(FjAirUnit unit)
        {
            // The insert point is one past the highest ConfigID of any unit with a lower
            // AirUnitID, or 0 if there is none. If unit 0 holds IDs 0 to 8 and indoor unit 1 is
            // enabled, the new block gets IDs 9 to 17. IncrementIdxConfig receives the position
            // before the insert point and the number of new objects.
            int idxToInsert = CalculteIdToInsert(unit.Index);
            int signals = GetSignalsToAdd(unit);
            mInternal.IncrementIdxConfig(idxToInsert - 1, signals);
            mExternal.IncrementIdxConfig(idxToInsert - 1, signals);

            if (unit.IsIndoor)
                CreateIndoorSignalsWithParams(unit, idxToInsert, IntesisFj.MedFlagEnabled(unit));
            else
                CreateOutdoorSignalsWithParams(unit, idxToInsert);

            // The lists are re-sorted by ConfigID so that list position again follows ConfigID,
            // which DeleteObject and the grid rely on.
            this.mInternal.WmpObjects = this.mInternal.WmpObjects
                .OrderBy(x => x.ConfigID)
                .ToList();

            this.mExternal.FjObjects = this.mExternal.FjObjects
                .OrderBy(x => x.ConfigID)
                .ToList();
        }

        /// <summary>
        /// Anything that is not indoor counts as outdoor and gets two signals.
        /// </summary>
        private int GetSignalsToAdd(FjAirUnit airUnit)
        {
            if (!airUnit.IsIndoor)
                return COUNT_OU_SIGNALS;
            return COUNT_IU_SIGNALS;
        }

        private void AddUnit(object sender, EventArgs e)
        {
            // Appends a copy of the sender unit without creating any signals for it.
            FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);

            mExternal.AirUnits.Add(unit);
        }

        private void EnableUnit(object sender, EventArgs e)
        {
            // Args[0] is the unit position and Args[1] the refresh flag. The stored unit is
            // replaced only when that position exists. Signals are then created for an enabled
            // unit or deleted by unit.Index for a disabled one.
            MyEventArgs args = (MyEventArgs)e;
            int unitIndex = (int)args.Args[0];
            bool update = (bool)args.Args[1];

            FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);

            if (mExternal.AirUnits.Count > unitIndex)
            {
                mExternal.AirUnits[unitIndex] = unit;
            }

            if (unit.Enabled)
            {
                CreateUnitSignals(unit);
            }
            else
            {
                DeleteUnitSignals(unit.Index);
            }

            if (update)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            // Forwards with an empty string as sender.
            StopUpdateSignalsGridView("", e);
        }

        private void RemoveUnit(object sender, EventArgs e)
        {
            // The sender is the deleted unit's position, boxed as an int.
            int idxDeleted = (int)sender;

            mExternal.RemoveUnitFromList(idxDeleted);

            //Elimino señales del grid
            foreach (FJObject _obj in mExternal.FjObjects.Where(x => x.AirUnitID == idxDeleted).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(_obj.ConfigID);
            }

            // Units after the removed one have moved down one position, so their objects'
            // AirUnitID is lowered to match; after removing unit 2, unit 3's objects point to 2.
            for (int i = 0; i < mExternal.FjObjects.Count; i++)
            {
                var _obj = mExternal.FjObjects[i];
                if (_obj.AirUnitID > idxDeleted)
                    _obj.AirUnitID--;
                mExternal.FjObjects[i] = _obj;
            }
            UpdateSignalsGridView("", e);
        }

        private void InitializeUnits(object sender, EventArgs e)
        {
            // The sender is the new unit list, and each unit is stored as a copy. Every object
            // tied to a unit is then deleted, while objects with AirUnitID -1 are kept, and
            // signals are rebuilt for the enabled units in list order.
            List<FjAirUnit> newList = (List<FjAirUnit>)sender;

            mExternal.AirUnits = new List<FjAirUnit>();
            foreach (FjAirUnit unit in newList)
            {
                mExternal.AirUnits.Add(new FjAirUnit(unit));
            }
            foreach (FJObject _object in mExternal.FjObjects
                .Where(x => x.AirUnitID != -1)
                .ToList()
                .OrderByDescending(x => x.ConfigID)
                .ToList())
            {
                this.DeleteObject(_object.ConfigID);
            }

            foreach (FjAirUnit unit in mExternal.AirUnits)
            {
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// configID -1 appends after the current internal list; callers in this class always pass a
        /// real insert point. The AC number is the unit index plus one, so unit 0 is AC 1.
        /// medEnabled selects the six-value fan speed. Nine internal objects are created with
        /// consecutive IDs, and the last one takes the counter without incrementing it.
        /// </summary>
        private void CreateIndoorSignalsWithParams(FjAirUnit newUnit, int configID, bool medEnabled)
        {
            int iConfigID;
            if (configID == -1)
                iConfigID = mInternal.WmpObjects.Count;
            else
                iConfigID = configID;

            int unitIndex = newUnit.Index;
            int acNumExternal = newUnit.Index + 1;

            //INTERNAL
            CreateFJWmpObject(unitIndex, -1, 0, SIG_WMP_FJ_IU_ONOFF, iConfigID++, acNumExternal, 2, true, false, false);
            // Conversion IDs given here are 2 for mode, 4 or 5 for fan speed, 3 and 6 for the two
            // vane positions, 0 for both temperatures and 1 for the error flag. On/off and unit
            // error get none, and the external calls below repeat the same numbers.
            CreateFJWmpObject(unitIndex, -1, 1, SIG_WMP_FJ_IU_MODE, iConfigID++, acNumExternal, 2, true, false, false, 2);
            if (!medEnabled)
            {
                CreateFJWmpObject(unitIndex, -1, 2, SIG_WMP_FJ_IU_FANSPEED, iConfigID++, acNumExternal, 2, true, false, false, 4);
            }
            else
            {
                CreateFJWmpObject(unitIndex, -1, 2, SIG_WMP_FJ_IU_FANSPEED_MED, iConfigID++, acNumExternal, 2, true, false, false, 5);
            }
            CreateFJWmpObject(unitIndex, -1, 3, SIG_WMP_FJ_IU_VANEPOS_UD, iConfigID++, acNumExternal, 2, true, false, false, 3);
            CreateFJWmpObject(unitIndex, -1, 4, SIG_WMP_FJ_IU_VANEPOS_LR, iConfigID++, acNumExternal, 2, true, false, false, 6);

            CreateFJWmpObject(unitIndex, -1, 5, SIG_WMP_FJ_IU_SETPOINT, iConfigID++, acNumExternal, 2, true, false, false, 0);
            // The last three objects use command 0 and the first six use command 2.
            CreateFJWmpObject(unitIndex, -1, 6, SIG_WMP_FJ_IU_AMBTEMP, iConfigID++, acNumExternal, 0, true, false, false, 0);
            CreateFJWmpObject(unitIndex, -1, 7, SIG_WMP_FJ_IU_UNITERROR, iConfigID++, acNumExternal, 0, true, false, false);
            CreateFJWmpObject(unitIndex, -1, 8, SIG_WMP_FJ_IU_ERRORCODE, iConfigID, acNumExternal, 0, true, false, false, 1);

            //EXTERNAL
            if (configID == -1)
                iConfigID = mExternal.FjObjects.Count;
            else
                iConfigID = configID;

            // Restarting the counter from the same base gives each FJ object the ConfigID of its
            // WMP partner. For an append, FjObjects.Count is the pre-insert length, whereas
            // WmpObjects.Count has already grown by nine, so both bases agree only when the two
            // lists started with equal length.
            mExternal.CreateFJObject(iConfigID, iConfigID++, unitIndex, false, true, true, IntesisFj.SIGNAL_IU_C_ONOFF, SIG_WMP_FJ_IU_ONOFF, true);
            mExternal.CreateFJObject(iConfigID, iConfigID++, unitIndex, false, true, true, IntesisFj.SIGNAL_IU_C_OPMODE, SIG_WMP_FJ_IU_MODE, true, 2, true);
            if (!medEnabled)
            {
                mExternal.CreateFJObject(iConfigID, iConfigID++, unitIndex, false, true, true, IntesisFj.SIGNAL_IU_C_FANSPEED, SIG_WMP_FJ_IU_FANSPEED, true, 4, true);
            }
            else
            {
                mExternal.CreateFJObject(iConfigID, iConfigID++, unitIndex, false, true, true, IntesisFj.SIGNAL_IU_C_FANSPEED, SIG_WMP_FJ_IU_FANSPEED_MED, true, 5, true);
            }
            mExternal.CreateFJObject(iConfigID, iConfigID++, unitIndex, false, true, true, IntesisFj.SIGNAL_IU_C_AIRFLOWVT, SIG_WMP_FJ_IU_VANEPOS_UD, true, 3, true);
            mExternal.CreateFJObject(iConfigID, iConfigID++, unitIndex, false, true, true, IntesisFj.SIGNAL_IU_C_AIRFLOWHT, SIG_WMP_FJ_IU_VANEPOS_LR, true, 6, true);

            mExternal.CreateFJObject(iConfigID, iConfigID++, unitIndex, false, true, true, IntesisFj.SIGNAL_IU_C_SETTEMP, SIG_WMP_FJ_IU_SETPOINT, true, 0, true);
            mExternal.CreateFJObject(iConfigID, iConfigID++, unitIndex, false, true, true, IntesisFj.SIGNAL_IU_S_SPACETEMP, SIG_WMP_FJ_IU_AMBTEMP, true, 0, true);
            mExternal.CreateFJObject(iConfigID, iConfigID++, unitIndex, false, true, true, IntesisFj.SIGNAL_IU_S_ERROR, SIG_WMP_FJ_IU_UNITERROR, true);
            mExternal.CreateFJObject(iConfigID, iConfigID, unitIndex, false, true, true, IntesisFj.SIGNAL_IU_S_ERRORSTATUS, SIG_WMP_FJ_IU_ERRORCODE, true, 1, true);
        }

        /// <summary>
        /// Creates the unit's two error objects. The unit index goes in the outdoor slot and -1 in
        /// the indoor one, which is how GetSignalName and GetAllowedValues pick the outdoor tables.
        /// The two pairs share one base ID in the same way as the indoor method.
        /// </summary>
        private void CreateOutdoorSignalsWithParams(FjAirUnit newUnit, int configID = -1)
        {
            int iConfigID;
            if (configID == -1)
                iConfigID = mInternal.WmpObjects.Count;
            else
                iConfigID = configID;

            int unitIndex = newUnit.Index;
            int acNumExternal = newUnit.Index + 1;

            //INTERNAL
            CreateFJWmpObject(-1, unitIndex, 7, SIG_WMP_FJ_OU_UNITERROR, iConfigID++, acNumExternal, 0, true, false, false);
            CreateFJWmpObject(-1, unitIndex, 8, SIG_WMP_FJ_OU_ERRORCODE, iConfigID, acNumExternal, 0, true, false, false, 1);

            //EXTERNAL
            if (configID == -1)
                iConfigID = mExternal.FjObjects.Count;
            else
                iConfigID = configID;

            // The external signal numbers 7 and 6 are passed as literals.
            mExternal.CreateFJObject(iConfigID, iConfigID++, unitIndex, false, true, true, 7, SIG_WMP_FJ_OU_UNITERROR, false);
            mExternal.CreateFJObject(iConfigID, iConfigID, unitIndex, false, true, true, 6, SIG_WMP_FJ_OU_ERRORCODE, false, 1, true);
        }

        private void CreateFJWmpObject(int unitIdx, int ouIndex, int idxSignal, int idxSignalSpec, int idxConfigOffset, int acNum, int command, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // The active flag comes from the stored addresses for this spec and unit. The same ID
            // is passed as both of the first two arguments, and the name and allowed values come
            // from the two lookup methods below.
            bool bActive = AddressesStorer.GetActiveFromUnit(true, idxSignalSpec, unitIdx, ouIndex, -1);
            mInternal.CreateWMPObject(idxConfigOffset, idxConfigOffset, GetSignalName(unitIdx, ouIndex, idxSignalSpec), bActive, acNum, idxSignal,
                                            idxSignalSpec, GetAllowedValues(unitIdx, ouIndex, idxSignalSpec), command, isFixed, isVirtual,
                                            isGeneral, conversionID, conversionInverted);
        }

        /// <summary>
        /// Any ouIndex other than -1 selects the outdoor table; otherwise the indoor table is used.
        /// iuIndex is not read, and an unknown spec gives an empty string.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalIndex)
        {
            if (ouIndex != -1)
            {
                switch (signalIndex)
                {
                    case SIG_WMP_FJ_OU_UNITERROR:
                        return "0/X (see user manual)";
                    case SIG_WMP_FJ_OU_ERRORCODE:
                        return "OK/ERR";
                    default:
                        return "";
                }
            }
            else
            {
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

        }

        /// <summary>
        /// Uses the same table selection as GetAllowedValues; both fan speed specs share one
        /// display name.
        /// </summary>
        private string GetSignalName(int iuIndex, int ouIndex, int signalIndex)
        {
            if (ouIndex != -1)
            {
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

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
                return true;

            return false;
        }

        private void RecreateSignalsFromLegacy(object sender, MyEventArgs e)
        {
            // The sender carries the old unit list and Args[0] the new one. The new units are
            // stored as copies before the rebuild so that InitializeUnitsConfig creates signals
            // for them.
            List<FjAirUnit> oldAirUnits = (List<FjAirUnit>)sender;
            List<FjAirUnit> newAirUnits = (List<FjAirUnit>)e.Args[0];

            mExternal.AirUnits = new List<FjAirUnit>();
            foreach (FjAirUnit unit in newAirUnits)
            {
                mExternal.AirUnits.Add(new FjAirUnit(unit));
            }

            InitializeConversions();

            // The snapshots are separate lists, so they survive the Clear inside
            // InitializeUnitsConfig and keep the user's enabled flags for restoring.
            var _userWmpObjects = mInternal.WmpObjects.ToList();
            var _userFJObjects = mExternal.FjObjects.ToList();

            InitializeUnitsConfig();

            RestoreUserConfigLegacy(_userWmpObjects, _userFJObjects, oldAirUnits, newAirUnits);
        }

        /// <summary>
        /// For each old pair, the old object's unit is looked for among the new units by
        /// description, enabled state, RefrigID, UnitID and indoor flag. If a new unit matches, the
        /// rebuilt object is found under that unit's Index with the same spec, signal index and
        /// indoor flag. If none matches, the old AirUnitID is used instead. Only IsEnabled is
        /// carried over, onto the WMP object at the found position, and old objects with no match
        /// are dropped.
        /// </summary>
        private void RestoreUserConfigLegacy(List<WmpObject> _userWmpObjects, List<FJObject> _userFJObjects, List<FjAirUnit> oldUnits, List<FjAirUnit> newUnits)
        {
            for (int i = 0; i < _userWmpObjects.Count; i++)
            {
                FjAirUnit oldUnit;
                FjAirUnit newUnit = null;
                int oldAirUnitID = _userFJObjects[i].AirUnitID;
                if (oldAirUnitID != -1)
                {
                    oldUnit = oldUnits[oldAirUnitID];
                    newUnit = newUnits.Find((FjAirUnit x) => x.Description == oldUnit.Description &&
                                                                x.Enabled == oldUnit.Enabled &&
                                                                x.RefrigID == oldUnit.RefrigID &&
                                                                x.UnitID == oldUnit.UnitID &&
                                                                x.IsIndoor == oldUnit.IsIndoor);
                }

                int fjObjectIdx = -1;
                if (newUnit != null)
                {
                    fjObjectIdx = mExternal.FjObjects.FindIndex(x => x.AirUnitID == newUnit.Index &&
                                                                    x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex &&
                                                                    x.SignalIndex == _userFJObjects[i].SignalIndex &&
                                                                    x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal);
                }
                else
                {

                    fjObjectIdx = mExternal.FjObjects.FindIndex(x => x.AirUnitID == _userFJObjects[i].AirUnitID &&
                                                                    x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex &&
                                                                    x.SignalIndex == _userFJObjects[i].SignalIndex &&
                                                                    x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal);
                }

                if (fjObjectIdx != -1)
                {
                    var _wmpObject = new WmpObject(this.mInternal.WmpObjects[fjObjectIdx]);
                    _wmpObject.IsEnabled = _userWmpObjects[i].IsEnabled;
                    mInternal.WmpObjects[fjObjectIdx] = _wmpObject;
                }
            }
        }

        /// <summary>
        /// Same rebuild as the legacy path without any unit matching; projVersion is not used.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();

            var _userWmpObjects = mInternal.WmpObjects.ToList();
            var _userFJObjects = mExternal.FjObjects.ToList();

            InitializeUnitsConfig();

            RestoreUserConfig(_userWmpObjects, _userFJObjects);
        }

        private void RestoreUserConfig(List<WmpObject> _userWmpObjects, List<FJObject> _userFJObjects)
        {
            for (int i = 0; i < _userWmpObjects.Count; i++)
            {
                int fjObjectIdx = -1;
                // Matches on unit, spec and signal index only, and FindIndex takes the first hit.
                // As in the legacy path, only the WMP IsEnabled flag is restored.
                fjObjectIdx = mExternal.FjObjects.FindIndex(x => x.AirUnitID == _userFJObjects[i].AirUnitID &&
                                                                x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex &&
                                                                x.SignalIndex == _userFJObjects[i].SignalIndex);
                if (fjObjectIdx != -1)
                {
                    var _wmpObject = new WmpObject(mInternal.WmpObjects[fjObjectIdx]);
                    _wmpObject.IsEnabled = _userWmpObjects[i].IsEnabled;
                    mInternal.WmpObjects[fjObjectIdx] = _wmpObject;
                }
            }
        }

        private void InitializeConversions()
        {
            // Clears and refills the shared conversion lists. They hold one ARITH operation
            // created with -1 and 1, and six LUT_REMAP operations given 0 to 5 as their third
            // argument, matching the six remappings added next.
            mOperations.Clear();
            mFilters.Clear();

            mOperations.Add(JalvirixConversion.CreateConversion((int)MapConversionsOperationsUnits.OPERATION_UNITARY_MINUS,
                                                                ConversionType.ARITH, -1, 1, 0, 0));

            mOperations.Add(JalvirixConversion.CreateConversion((int)MapConversionsOperationsUnits.OPERATION_MAP_01,
                                                                ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion((int)MapConversionsOperationsUnits.OPERATION_MAP_02,
                                                                ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion((int)MapConversionsOperationsUnits.OPERATION_MAP_03,
                                                                ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion((int)MapConversionsOperationsUnits.OPERATION_MAP_04,
                                                                ConversionType.LUT_REMAP, 3, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion((int)MapConversionsOperationsUnits.OPERATION_MAP_05,
                                                                ConversionType.LUT_REMAP, 4, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion((int)MapConversionsOperationsUnits.OPERATION_MAP_06,
                                                                ConversionType.LUT_REMAP, 5, 0, 0, 0));

            mRemappings.Clear();

            // Each remapping's count argument equals its table length (2, 5, 5, 5, 6, 6). This
            // first table maps 0 to 1 and 1 to 0.
            mRemappings.Add(JalvirixConversion.CreateRemapping((int)MapConversionsRemappingUnits.REMAP_01, 2, 0, 0,
                                    new float[] { 0, 1 },
                                    new float[] { 1, 0 }));

            // Maps 0 to 4, 1 to 1, 2 to 3, 3 to 2 and 4 to 0.
            mRemappings.Add(JalvirixConversion.CreateRemapping((int)MapConversionsRemappingUnits.REMAP_02, 5, 0, 0,
                                    new float[] { 0, 1, 2, 3, 4 },
                                    new float[] { 4, 1, 3, 2, 0 }));

            // Maps 1, 2, 3 and 4 to 0, 1, 2 and 3, and maps 10 to 4.
            mRemappings.Add(JalvirixConversion.CreateRemapping((int)MapConversionsRemappingUnits.REMAP_03, 5, 0, 0,
                                    new float[] { 1, 2, 3, 4, 10 },
                                    new float[] { 0, 1, 2, 3, 4 }));

            // Maps 0 to 3, 1 to 4, 2 to 0, 3 to 2 and 4 to 1.
            mRemappings.Add(JalvirixConversion.CreateRemapping((int)MapConversionsRemappingUnits.REMAP_04, 5, 0, 0,
                                    new float[] { 0, 1, 2, 3, 4 },
                                    new float[] { 3, 4, 0, 2, 1 }));



            // Maps 0 to 5 onto 3, 4, 0, 5, 6 and 1 in that order, so input 4 becomes 6.
            mRemappings.Add(JalvirixConversion.CreateRemapping((int)MapConversionsRemappingUnits.REMAP_05, 6, 0, 0,
                                    new float[] { 0, 1, 2, 3, 4, 5 },
                                    new float[] { 3, 4, 0, 5, 6, 1 }));

            // Maps 1 to 5 onto 0 to 4, and maps 10 to 5.
            mRemappings.Add(JalvirixConversion.CreateRemapping((int)MapConversionsRemappingUnits.REMAP_06, 6, 0, 0,
                                    new float[] { 1, 2, 3, 4, 5, 10 },
                                    new float[] { 0, 1, 2, 3, 4, 5 }));
        }

        private int CalculteIdToInsert(int selectedUnit)
        {
            // Looks only at objects of units with a lower AirUnitID. Objects with AirUnitID -1
            // also count when that ID is compared below any real unit index.
            var _objectsOfUnitsPrevious = mExternal.FjObjects.Where(x => x.AirUnitID < selectedUnit).ToList();
            if (_objectsOfUnitsPrevious.Count == 0)
                return 0;
            return _objectsOfUnitsPrevious.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        private void InitializeUnitsConfig()
        {
            // Clears both lists and recreates the signals of the enabled units in list order, so
            // their IDs come out consecutive from 0. The grid and save events are raised after the
            // mutex is released, so a handler that repopulates the grid can take it.
            UpdateSignalsMutex.WaitOne();
            mInternal.WmpObjects.Clear();
            mExternal.FjObjects.Clear();
            for (int i = 0; i < mExternal.AirUnits.Count; i++)
            {
                if (mExternal.AirUnits[i].Enabled)
                {
                    CreateUnitSignals(mExternal.AirUnits[i]);
                }
            }
            UpdateSignalsMutex.ReleaseMutex();

            UpdateSignalsGridView("", new EventArgs());
            UpdateNeedSave("", new EventArgs());
        }

        public override List<int> GetListVisibleCols()
        {
            List<int> listVisibleCols = new List<int>();

            int iInitColumnIndex = 0;
            // Internal columns start at grid index 0 and external ones start after
            // mInternal.ColumnsCount.
            mInternal.GetVisibleColumns(listVisibleCols, iInitColumnIndex);

            iInitColumnIndex += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(listVisibleCols, iInitColumnIndex);

            return listVisibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> listColumn = new List<DataGridViewColumn>();

            // ConversionsEnabled() is false in this project, so the list stays empty.
            if (ConversionsEnabled())
                listColumn.AddRange(JalvirixConversion.GetColumnHeaders());

            return listColumn;
        }

        #region Forms
        public override void LoadInternalConfigOptions(Control _form)
        {
            // The control must be the internal WMP form; any other type makes the cast throw.
            frmInternalWMP _frmInternalWmp = (frmInternalWMP)_form;

            mInternal.LoadFormOptions(_frmInternalWmp);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalFj _frmExternalFj = (frmExternalFj)_form;

            // _mComm is still null unless InitializeExternalComms ran first.
            mExternal.LoadFormOptions(_frmExternalFj, _mComm, false);
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalFj _frmExternalFj = (frmExternalFj)frmExternal;
            // The stored comm object is later reused by LoadExternalConfigOptions. The indoor and
            // outdoor limits passed to the form are the ones set by UpdateProjectLicense.
            _mComm = commObject;

            _frmExternalFj.InitializeComms(_mComm);
            _frmExternalFj.InitializeLicense(mExternal.MaxIndoorUnits, mExternal.MaxOutdoorUnits);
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

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Hides cb_autoBacName and b_autoEnumBacInstance for this project.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            return stuControl;
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool result = true;
            // Columns past both sides allow multi-change; with 8 internal and 5 external columns,
            // column 14 returns true.
            if (columnIndex < mInternal.ColumnsCount)
                result = mInternal.CheckColumnMultiselect(columnIndex);
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                result = mExternal.CheckColumnMultiselect(columnIndex);
            return result;
        }

        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        /// <summary>
        /// Only the internal side is asked; value and external columns are not checked.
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
            // Returning false turns off both the extra conversion cells in PopulateSignalsGridView
            // and the conversion column headers.
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            int outdoorIndex = -1;
            int indoorIndex = -1;
            // Objects with AirUnitID -1 pass -1 for both indexes. Otherwise the unit at that
            // position in AirUnits decides whether the ID goes to the indoor or the outdoor
            // argument.
            if (mExternal.FjObjects[objIndex].AirUnitID != -1)
            {
                if (mExternal.AirUnits[mExternal.FjObjects[objIndex].AirUnitID].IsIndoor)
                    indoorIndex = mExternal.FjObjects[objIndex].AirUnitID;
                else
                    outdoorIndex = mExternal.FjObjects[objIndex].AirUnitID;
            }
            return IntesisFj.GetSignalAllowedValues(mExternal.FjObjects[objIndex].SignalIndex, indoorIndex, outdoorIndex);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // IsIndoorSignal picks the table. For outdoor signals the AirUnitID fills the outdoor
            // slot, where GetAllowedValues only tests it against -1.
            if (mExternal.FjObjects[objIndex].IsIndoorSignal)
                return GetAllowedValues(mExternal.FjObjects[objIndex].AirUnitID, -1, mExternal.FjObjects[objIndex].SignalSpecIndex);
            else
                return GetAllowedValues(-1, mExternal.FjObjects[objIndex].AirUnitID, mExternal.FjObjects[objIndex].SignalSpecIndex);
        }

        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An index one past the end means there is no next row, so no border is drawn. A
                // border is drawn where two rows belong to different units, and any other bad
                // index is logged and treated as no border.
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
            RowValidation validation;
            errorMessage = "";
            // Internal columns are checked with their grid index. External columns are shifted to
            // their own numbering, so with 8 internal columns, grid column 10 reaches the external
            // check as 2. Columns past both sides pass with an empty message.
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validation);

            return colIndex < mInternal.ColumnsCount || colIndex >= mInternal.ColumnsCount + mExternal.ColumnsCount || mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validation);
        }

        #region row_visualization

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With HideDisabledRows set, a row stays visible only when both its unit and its WMP
            // object are enabled; objCfgId indexes both lists.
            if (HideDisabledRows)
                row.Visible = mExternal.IsEnabledDevice(mExternal.FjObjects[objCfgId]) && mInternal.WmpObjects[objCfgId].IsEnabled;
            else
                row.Visible = true;
        }
        #endregion

        #region Gateway_Visualization

        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => true;

        public override bool HasGatewayInformation => true;

        public override bool HasSupportedLicenses => true;

        public override bool HasSupportedOrderCodes => true;

        /// <summary>
        /// No image path is given, although HasGatewayImage returns true.
        /// </summary>
        public override string GetImagePath => null;

        public override string[] GetInformationGateway => new[] { "*Some extra features are only available for S700 products" };

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // Licenses are listed for the same RT_AIR platform that Platform reports.
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The order codes are a fixed list of three, whatever the template.
            return new[] { "IN775FGLXXSO000", "IN775FGL00SO000", "IN775FGL00MO000" };
        }

        public override string ExtraInfoSlug => "-ha";
        #endregion
    }
}
