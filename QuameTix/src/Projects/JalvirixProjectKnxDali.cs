/*
 * Drives the project screen for a gateway that links KNX communication objects to DALI objects,
 * pairing each KNX object with the DALI object at the same list position. Grid edits, deletions
 * and validation always act on both lists together, so their positions and config IDs stay
 * aligned. Events from the embedded KNX and DALI forms update the models, then rebuild signals,
 * the address store and the grid. Validation checks enabled signals, DALI parameters, license
 * limits and per-object rules in turn and stops at the first failure. Value lines for the device
 * go to the KNX side or the DALI side depending on the column or on the line's first character.
 */
using QuameTix.Protocols;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal;
using SelroTor;
using SelroTor.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{

    public partial class JalvirixProjectKnxDali : IntesisProject
    {
        /// <summary>
        /// Appends two cells to a signals row: a text cell that summarises the filters and
        /// operations on this pair, and a button cell that opens the conversion dialog. The button
        /// shows the enabled resource text when any of the four ID lists is non-empty, and "-"
        /// otherwise.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            var _text = new DataGridViewTextBoxCell();
            _text.Value = "";
            var _button = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) => {
                    // The handler runs later, on a click, so it does not trust the captured i. It
                    // finds the grid through the clicked control's grandparent and reads the
                    // selected cell.
                    var senderControl = (Control)o;
                    var dgv = (DataGridView)senderControl.Parent.Parent;
                    var cell = dgv.SelectedCells[0];
                    // The first cell of the row holds a 1-based config ID. A value of 3 therefore
                    // selects index 2 in both object lists.
                    i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                    // The cell to refresh is the one left of the button, which is the text cell
                    // added just before it in PopulateExtraParameters.
                    var cell2display = dgv.Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];

                    var interConv = new ConversionObject(mInternal.KnxObjects[i]);
                    var exter = new ConversionObject(mExternal.DlObjects[i]);
                    using (var dlg = new frmSelectConversion(mFilters, mOperations, interConv, exter, Internal_Protocol.KNX, External_Protocol.DALI))
                    {
                        dlg.StartPosition = FormStartPosition.CenterParent;
                        dlg.ShowDialog();
                        // Results are written back only when the dialog reports SaveResults. On
                        // cancel the objects, cells and save state are left as they were.
                        if (dlg.SaveResults)
                        {
                            mInternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[i], dlg.InternalObject);
                            mExternal.DlObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.DlObjects[i], dlg.ExternalObject);

                            // The summary text and the button caption follow the same four-list
                            // test used when the row is first built, so a reloaded row and an
                            // edited row look the same.
                            if (dlg.InternalObject.FilterIDs.Count != 0 ||
                                dlg.InternalObject.OperationIDs.Count != 0 ||
                                dlg.ExternalObject.FilterIDs.Count != 0 ||
                                dlg.ExternalObject.OperationIDs.Count != 0)
                            {
                                cell2display.Value = JalvirixConversion.CreateStringFromConversions(dlg.InternalObject.FilterIDs, dlg.InternalObject.OperationIDs, dlg.ExternalObject.FilterIDs, dlg.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                cell2display.Value = "";
                                e.Text = "-";
                            }
                            // Marks the project as changed only after a saved dialog, not after a
                            // cancelled one.
                            UpdateNeedSave("", e);
                        }
                    }
                    // Set on every click, whether or not the dialog saved anything.
                    e.Handled = true;
                }
            };

            if (mInternal.KnxObjects[i].FilterIDs.Count != 0 ||
                mInternal.KnxObjects[i].OperationIDs.Count != 0 ||
                mExternal.DlObjects[i].FilterIDs.Count != 0 ||
                mExternal.DlObjects[i].OperationIDs.Count != 0)
            {
                _text.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs, mExternal.DlObjects[i].FilterIDs, mExternal.DlObjects[i].OperationIDs);
                _button.Value = Properties.Resources.text_enabled;
            }
            else
                _button.Value = "-";

            row.Cells.Add(_text);
            row.Cells.Add(_button);

            // Virtual KNX objects keep their conversion button read-only, so the dialog cannot be
            // opened for them.
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                _button.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes an edited grid row back into both models. The first GetInternalCols().Count cells
        /// belong to KNX and the next GetExternalCols().Count cells belong to DALI. With 5 KNX
        /// columns and 4 DALI columns, cells 0–4 go to the KNX row and cells 5–8 go to the DALI
        /// row.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            var knxRow = new DataGridViewRow();
            // The row's first cell is the 1-based config ID, so subtracting one gives the shared
            // list index used by both SaveThisRow calls.
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int j = 0; j < mInternal.GetInternalCols().Count; j++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[j].Clone();
                // The value is copied explicitly after Clone, so the new row carries the edited
                // content.
                cell.Value = oldDataRow.Cells[j].Value;

                knxRow.Cells.Add(cell);
            }
            mInternal.SaveThisRow(knxRow, idxConfig);

            var daliRow = new DataGridViewRow();
            for (int j = mInternal.GetInternalCols().Count; j < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; j++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[j].Clone();
                cell.Value = oldDataRow.Cells[j].Value;

                daliRow.Cells.Add(cell);
            }
            mExternal.SaveThisRow(daliRow, idxConfig);
            // Runs after both models are saved, so the address store records the updated group
            // addresses and flags.
            StoreUserAddress(idxConfig);
        }

        /// <summary>
        /// Records the KNX sending address, enabled state, listening group addresses and flags for
        /// one pair in AddressesStorer. The entry is keyed by the DALI character info returned for
        /// the same index.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            string listeningGAs = JalvirixKnx.GetListeningGAString(mInternal.KnxObjects[idxConfig].ListeningGAList);
            string flags = JalvirixKnx.GetFlagsStringFromObject(mInternal.KnxObjects[idxConfig]);
            var info = mExternal.GetDaliCharacter(idxConfig);
            AddressesStorer.AddItem(info, mInternal.KnxObjects[idxConfig].SendingGA.AddressString, mInternal.KnxObjects[idxConfig].Enabled, false, listeningGAs, flags);
        }

        /// <summary>
        /// Removes the pair at index from both lists so that the lists stay parallel, then
        /// renumbers config IDs on each side. The index must be valid for both lists.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.DlObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// No row can be removed directly from the grid. Objects are only deleted through the DALI
        /// device, instance and input-device events.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.KnxObjects[index].IsVirtual)
                return true;
            else
                return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.KnxObjects[index].IsGeneral)
                return true;
            return false;
        }

        /// <summary>
        /// The disabled colour depends only on whether the DALI side's device is enabled, not on
        /// the KNX object's Enabled flag.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            // Gray foregroundcolor when row is disabled

            if (!mExternal.IsEnabledDevice(mExternal.DlObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure sets error and returns false. The
        /// order is: at least one enabled signal, then DALI parameters, then license, then
        /// per-object checks. errorMessage may be filled by the DALI or license check.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP,
            out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            // Only DALI objects whose KNX partner, looked up by ConfigID, is enabled are passed to
            // the parameter check.
            if (!mExternal.CheckDaliParams(out errorMessage, mExternal.DlObjects.Where(x => mInternal.KnxObjects[x.ConfigID].Enabled).ToList()))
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
            // CheckObjects leaves firstError at -1 when no object failed, which is the only path
            // that returns NO_ERROR.
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }

            error = ErrorCheckProject.SIGNAL;
            return false;
        }

        /// <summary>
        /// Builds temporary lists of enabled pairs for the two protocol license checks. KNX objects
        /// are copied and given consecutive ExternalIDs in order of enablement. If objects 0, 3 and
        /// 4 are enabled, they get ExternalIDs 0, 1 and 2.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledDlbjects = new List<DaliObject>();

            for (int i = 0; i < mInternal.KnxObjects.Count; ++i)
            {
                if (mInternal.KnxObjects[i].Enabled)
                {
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledKnxObjects.Count
                    });

                    mExternal.EnabledDlbjects.Add(mExternal.DlObjects[i]);
                }
            }

            // The KNX limit is checked before the DALI limit, and the first failing side supplies
            // errorMessage.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            // The lists are emptied only after both checks pass. An early return leaves the lists
            // as they were built.
            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledDlbjects.Clear();

            errorMessage = "";
            return true;
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public override Form LoadInternalForm()
        {
            // The form is cast to the KNX form type, and its UpdateInfo event feeds
            // UpdateInfoInternal.
            var iForm = (frmInternalKNX)GetInternalForm();

            iForm.UpdateInfo += new EventHandler(UpdateInfoInternal);

            // TopLevel must be false for a Form to be hosted inside another control, and Dock Fill
            // makes it take up that host.
            iForm.TopLevel = false;
            iForm.AutoScroll = true;
            iForm.Dock = DockStyle.Fill;

            return iForm;
        }

        public override Form LoadExternalForm()
        {
            // Wires every ECG, input-device, instance, group and port event of the DALI form to
            // this project's handlers, so that changes there rebuild signals here.
            var iForm = (frmExternalDali)GetExternalForm();

            iForm.ModifyECG += new EventHandler<MyEventArgs>(ModifyDevice);
            iForm.ModifyPort += new EventHandler<MyEventArgs>(ModifyPort);
            iForm.ModifyInstance += new EventHandler<MyEventArgs>(ModifyInstance);
            iForm.CreateECG += new EventHandler<MyEventArgs>(CreateECG);
            iForm.EnableECG += new EventHandler<MyEventArgs>(EnableECG);
            iForm.RemoveECG += new EventHandler<MyEventArgs>(RemoveECG);
            iForm.ModifyECGUpdate += new EventHandler<MyEventArgs>(ModifyDeviceUpdate);
            iForm.CloneECG += new EventHandler<MyEventArgs>(CloneECG);

            iForm.CreateInputDevice += new EventHandler<MyEventArgs>(CreateInputDevice);
            iForm.EnableInputDevice += new EventHandler<MyEventArgs>(EnableInputDevice);
            iForm.RemoveInputDevice += new EventHandler<MyEventArgs>(RemoveInputDevice);
            iForm.CloneInputDevice += new EventHandler<MyEventArgs>(CloneInputDevice);
            iForm.ModifyInputDeviceUpdate += new EventHandler<MyEventArgs>(ModifyInputDeviceUpdate);

            iForm.CreateInstance += new EventHandler<MyEventArgs>(CreateInstance);
            iForm.EnableInstance += new EventHandler<MyEventArgs>(EnableInstance);
            iForm.RemoveInstance += new EventHandler<MyEventArgs>(RemoveInstance);
            iForm.ModifyInstanceUpdate += new EventHandler<MyEventArgs>(ModifyInstanceUpdate);
            iForm.CloneInstance += new EventHandler<MyEventArgs>(CloneInstance);
            iForm.EnableGroup += new EventHandler<MyEventArgs>(EnableGroup);

            iForm.InitializePorts += new EventHandler(InitializePorts);
            iForm.InitializeSinglePort += new EventHandler<MyEventArgs>(InitializeSinglePort);
            iForm.StopUpdate += new EventHandler<MyEventArgs>(StopUpdate);
            iForm.FailSignalModeChanged += new EventHandler<MyEventArgs>(UpdateFailSignalMode);
            // Both feature sets are switched off on the DALI form for this project.
            iForm.SetEnable301_302(false);
            iForm.SetEnableRtFeatures(false);

            iForm.TopLevel = false;
            iForm.AutoScroll = true;
            iForm.Dock = DockStyle.Fill;

            return iForm;
        }

        /// <summary>
        /// Runs the KNX per-object check on enabled objects only, in list order. The string "0"
        /// means no error, and the first other string is returned at once.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            var enabledKnxObjects = mInternal.KnxObjects.Where(x => x.Enabled).ToList();
            for (int i = 0; i < enabledKnxObjects.Count; ++i)
            {
                string error;
                error = mInternal.CheckProjectObjects(enabledKnxObjects[i], ref firstError);
                if (error != "0")
                {
                    return error;
                }
            }
            return "0";
        }

        /// <summary>
        /// Parses one change-of-value line from the device into id and value. On any exception, id
        /// and value are both set to -1 and the error is logged.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // check line break
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // Lines starting with "0" are handled by the KNX side, and all other lines by the
                // DALI side.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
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
        /// Column 1 selects the KNX side, and every other column selects the DALI side. Only the
        /// KNX side also receives rowIndex. Any exception gives an empty line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string sLine = "";

            try
            {
                if (columnIndex == 1)
                    sLine = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                else
                    sLine = mExternal.CreateExternalUpdateValueLine(value, cfgId);

                return sLine;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Uses the same column rule as CreateUpdateValueLine: column 1 asks KNX, any other column
        /// asks DALI.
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
                    line = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns the KNX line at index 0 and the DALI line at index 1. If either call throws,
        /// both entries are empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string[] lines = new string[2];
                lines[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                lines[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                return lines;
            }
            catch (Exception ex)
            {
                string[] lines = new string[2] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return lines;
            }
        }

        /// <summary>
        /// Applies a change from the KNX form, chosen by control name. Only the physical address
        /// and the extended-address checkbox are handled. The project is marked as needing a save
        /// only when the stored value actually changes.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            Control senderControl = (Control)sender;
            bool needSave = false;
            switch (senderControl.Name)
            {
                case "tb_physicalAddress":
                    // The text is converted to the numeric physical address before comparing, so
                    // the comparison is done on the number.
                    int address = JalvirixKnx.ConvertStringToPhysicalKNXAddress(senderControl.Text);
                    if (mInternal.PhysicalAddress != address)
                        needSave = true;
                    mInternal.PhysicalAddress = address;
                    break;
                case "cb_useExtAddresses":
                    CheckBox cb = (CheckBox)senderControl;
                    if (mInternal.UseExtendedAddresses != cb.Checked)
                        needSave = true;
                    mInternal.UseExtendedAddresses = cb.Checked;
                    break;

                default:
                    break;
            }

            if (needSave)
                UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// DALI visible-column indexes are offset by the KNX column count, matching the combined
        /// row layout in which KNX columns come first.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            var cols = new List<int>();
            int i = 0;
            mInternal.GetVisibleColumns(cols, i);
            i += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(cols, i);
            return cols;
        }

        /// <summary>
        /// ConversionsEnabled always returns false in this project, so this returns an empty list.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var resp = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                resp.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return resp;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            var form = (frmInternalKNX)_form;
            form.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            form.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            var form = (frmExternalDali)_form;
            // Uses the comm object stored by InitializeExternalComms, so that method must run
            // first for the DALI form to get a live connection.
            mExternal.LoadFormOptions(form, _mComm);
        }

        /// <summary>
        /// Only KNX columns cycle to a next flag value. Any other column returns two spaces. The
        /// value must be a string, or the cast throws.
        /// </summary>
        public override string GetButtonValue(Object value, int columnIndex)
        {
            string buttonValue = "  ";
            string currentValue = (string)value;

            if (columnIndex < mInternal.ColumnsCount)
            {
                buttonValue = mInternal.GetNextFlagValue(currentValue, columnIndex);
            }

            return buttonValue;
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var form = (frmExternalDali)frmExternal;
            // Kept in _mComm for LoadExternalConfigOptions.
            _mComm = commObject;
            form.InitializeComms(_mComm);

            // Passes the DALI limits and the current port count to the form's license display.
            form.InitializeLicense(mExternal.MaxECG, mExternal.PortsList.Count, mExternal.MaxPorts, mExternal.MaxInputDevices);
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
        /// Hides the two auto-naming controls, which do not apply here, and hooks KNX group-address
        /// auto-enumeration.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            stuControl.AutoEnumKNX += new EventHandler<MyEventArgs>(AutoEnumKNX);

            return stuControl;
        }

        /// <summary>
        /// The sender carries the start address, increment and level, and Args[0] carries the
        /// selected grid cells. If the enumeration reports failure, nothing is stored and the
        /// project is not marked changed.
        /// </summary>
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            KnxAutoEnumStruct newKnxObject = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];

            if (!mInternal.AutoEnumGroupAddresses(newKnxObject.StartAddress, newKnxObject.Increment, newKnxObject.Level, selectedCells, mInternal.ColumnsCount))
            {
                return;
            }

            // Store user address
            foreach (DataGridViewCell cell in selectedCells)
            {
                // Each selected cell's row gives a 1-based config ID, so every enumerated row has
                // its new address recorded. Several cells in one row store the same entry more
                // than once.
                int idxConfig = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                StoreUserAddress(idxConfig);
            }

            UpdateNeedSave(sender, e);
        }

        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Checks that the discovered device's app name and license suit this project. Over IP, an
        /// address with no matching device returns true. Any exception also returns true.
        /// </summary>
        public override bool CheckDeviceMatches(List<DiscoveredDevice> discoveredDevices, ConnMode connMode, string connectDevice)
        {
            try
            {
                String connectIP;
                string appName = "";
                int license = -1;

                // over USB, we don't know what device it is
                if (connMode == ConnMode.USB && discoveredDevices.Any())
                {
                    // Over USB, the first discovered device is taken.
                    appName = discoveredDevices[0].AppName;
                    license = Convert.ToInt32(discoveredDevices[0].AppLicense);
                }
                else if (connMode == ConnMode.IP)
                { 
                    connectIP = connectDevice.Split(':')[0];
                    DiscoveredDevice newDevice = discoveredDevices.Find(x => x.Ip == connectIP);
                    if (newDevice != null)
                    {
                        appName = newDevice.AppName;
                        license = Convert.ToInt32(discoveredDevices.Find(x => x.Ip == connectIP).AppLicense);
                    }
                    else
                        return true;
                }

                // The project's license value is the DALI port count times
                // SIG_KNX_DALI_EMG_START_DURATION_TEST, the same product GetProjectLicense
                // returns. In other modes, or over USB with no devices, the name is empty and the
                // license is -1.
                int projectLicense = mExternal.PortsList.Count * SIG_KNX_DALI_EMG_START_DURATION_TEST;
                return JalvirixLicense.CheckDeviceAppname(this.ApplicationID, appName, license, projectLicense);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return true;
            }
        }

        internal override int GetProjectLicense()
        {
            return mExternal.PortsList.Count * SIG_KNX_DALI_EMG_START_DURATION_TEST;
        }

        /// <summary>
        /// KNX columns and DALI columns ask their own protocol. Any column past both ranges is
        /// allowed to take multi-row changes.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool bAllow = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                bAllow = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                bAllow = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return bAllow;
        }

        /// <summary>
        /// An object counts as enabled when its DALI device passes IsValidDevice. The KNX Enabled
        /// flag is not consulted here.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsValidDevice(mExternal.DlObjects[objectId]))
                return true;

            return false;
        }

        /// <summary>
        /// Only the KNX side validates, and the value argument is not examined.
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

        public override bool ConversionsEnabled()
        {
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version myFirmwareVersion = new Version(connectedDevice.AppVersion);
                Version versionConfigurationValidLimit = new Version("1.1.0.0");

                if (myFirmwareVersion < versionConfigurationValidLimit)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message);
                return true;
            }
        }

        #region EVENTS
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Args holds the port index, input-device index, instance index and a createNew flag, in
        /// that order. The sender is copied into the port's instance slot before its signals are
        /// built or removed.
        /// </summary>
        private void EnableInstance(object sender, EventArgs e)
        {
            var args = (MyEventArgs)e;

            int portIndex = (int)args.Args[0];
            int inputDeviceIndex = (int)args.Args[1];
            int idx = (int)args.Args[2];
            var createNew = (bool)args.Args[3];

            var newInstance = new DaliInstance((DaliInstance)sender);

            mExternal.PortsList[portIndex].InputDeviceList[inputDeviceIndex].Instances[idx] = newInstance;

            if (newInstance.Enabled)
            {
                CreateInstanceSignals(portIndex, inputDeviceIndex, newInstance);
            }
            else
            {
                // After the instance's signals are removed, the port's input devices are
                // reinitialised.
                DeleteInstanceSignals(portIndex, inputDeviceIndex, newInstance);
                InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(new object[] { portIndex }));
            }

            // Saving and grid refresh happen only when createNew is true, which lets the caller
            // batch several changes before one refresh.
            if (createNew)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Args holds the port index, ECG index and createNew, in that order. The copied ECG
        /// replaces the list entry, and then its signals are created or deleted to match its
        /// Enabled flag.
        /// </summary>
        private void EnableECG(object sender, EventArgs e)
        {
            var args = (MyEventArgs)e;

            int portIndex = (int)args.Args[0];
            int ecgIndex = (int)args.Args[1];
            var createNew = (bool)args.Args[2];

            var newECG = new DaliEcg((DaliEcg)sender);

            mExternal.PortsList[portIndex].EcgList[ecgIndex] = newECG;

            if (newECG.Enabled)
            {
                CreateDeviceSignals(portIndex, newECG, ecgIndex);
            }
            else
            {
                DeleteECGSignals(portIndex, newECG);
            }

            if (createNew)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void EnableInputDevice(object sender, EventArgs e)
        {
            mExternal.EnableInputDevice(sender, e);
        }

        /// <summary>
        /// Signals are deleted first, while the pairs still exist. The ECG is then removed from the
        /// model and the address store. Finally, every enabled ECG whose Index is at or after the
        /// removed one has its signals rebuilt.
        /// </summary>
        private void RemoveECG(object sender, MyEventArgs e)
        {
            var args = e;
            var ecg = new DaliEcg((DaliEcg)sender);

            int portIndex = (int)args.Args[0];
            var createNew = (bool)args.Args[1];

            DeleteECGSignals(portIndex, ecg);
            mExternal.DeleteECG(portIndex, ecg);
            RemoveSignalsFromAddressesStorer(DaliSignalType.ECG, portIndex, ecg.Index, -1, -1);

            for (int i = 0; i < mExternal.PortsList[portIndex].EcgList.Count; i++)
            {
                if (mExternal.PortsList[portIndex].EcgList[i].Index >= ecg.Index && mExternal.PortsList[portIndex].EcgList[i].Enabled)
                {
                    // For each affected ECG, Index + 1 is passed as the index whose signals are
                    // deleted, and new signals are then created with the ECG's list position i.
                    DeleteECGSignals(portIndex, mExternal.PortsList[portIndex].EcgList[i], mExternal.PortsList[portIndex].EcgList[i].Index + 1);
                    CreateDeviceSignals(portIndex, mExternal.PortsList[portIndex].EcgList[i], i);

                }
            }

            if (createNew)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Removes the address-store entries for one DALI unit, then reorders the remaining entries
        /// for that unit so they follow the changed indexes. -1 fills the index slots that do not
        /// apply.
        /// </summary>
        private void RemoveSignalsFromAddressesStorer(DaliSignalType type, int portIndex, int ecgIndex, int instanceIndex, int inputDeviceIndex)
        {
            AddressesStorer.RemoveItems(type, portIndex, ecgIndex, instanceIndex, inputDeviceIndex);
            AddressesStorer.ReorderItemsByUnit(type, portIndex, ecgIndex, instanceIndex, inputDeviceIndex);
        }

        /// <summary>
        /// Same remove-then-reorder step, keyed only by port and input-device index.
        /// </summary>
        private void RemoveSignalsFromAddressesStorer(DaliSignalType type, int portIndex, int inputDeviceIndex)
        {
            AddressesStorer.RemoveItems(type, portIndex, inputDeviceIndex);
            AddressesStorer.ReorderItemsByUnit(type, portIndex, inputDeviceIndex);
        }

        private void RemoveInputDevice(object sender, MyEventArgs e)
        {
            var args = e;
            var inputDevice = new DaliInputDevice((DaliInputDevice)sender);

            int portIndex = (int)args.Args[0];
            var createNew = (bool)args.Args[1];

            // The same order as RemoveECG: signals go first, then the model entry and the
            // address-store entries, and then the port's input devices are reinitialised.
            DeleteInputDeviceSignals(portIndex, inputDevice);
            mExternal.DeleteInputDevice(portIndex, inputDevice);
            RemoveSignalsFromAddressesStorer(DaliSignalType.INSTANCE, portIndex, inputDevice.Idx);
            InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(new object[] { portIndex }));

            if (createNew)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Args holds the port index, input-device index and createNew. -1 fills the ECG slot when
        /// the address store is cleared for this instance.
        /// </summary>
        private void RemoveInstance(object sender, MyEventArgs e)
        {
            var instance = new DaliInstance((DaliInstance)sender);
            var args = e;

            int portIndex = (int)args.Args[0];
            int inputDeviceIndex = (int)args.Args[1];
            var createNew = (bool)args.Args[2];

            DeleteInstanceSignals(portIndex, inputDeviceIndex, instance);
            mExternal.DeleteInstance(portIndex, inputDeviceIndex, instance);
            RemoveSignalsFromAddressesStorer(DaliSignalType.INSTANCE, portIndex, -1, instance.Index, inputDeviceIndex);
            InitializeInputDevices(mExternal.PortsList[portIndex].InputDeviceList, new MyEventArgs(new object[] { portIndex }));

            if (createNew)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// When index is -1, the device's own Idx selects which DALI objects to delete.
        /// </summary>
        private void DeleteInputDeviceSignals(int portIndex, DaliInputDevice newinputDevice, int index = -1)
        {
            if (index == -1)
                index = newinputDevice.Idx;

            // ToList takes a snapshot first, because DeleteObject changes DlObjects during the
            // loop. Deletion runs from the highest ConfigID down.
            foreach (var dlobject in
                mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.InputDeviceIndex == index)
                    .OrderByDescending(x => x.ConfigID).ToList())
            {
                // ConfigID is passed to DeleteObject as a list position. Removing from the highest
                // ID down means each deletion leaves the positions of the still-pending lower IDs
                // unchanged.
                DeleteObject(dlobject.ConfigID);
            }
        }
        #endregion
    }
}
