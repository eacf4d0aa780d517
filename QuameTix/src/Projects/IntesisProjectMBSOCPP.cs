/*
 * Bridges a Modbus internal side (mInternal) and an OCPP external side (mExternal) whose object
 * lists are index-aligned: entry i of MbsObjects pairs with entry i of OcppObjects. A grid row
 * maps to that pair through the 1-based ID in its first cell. Row edits are split at the internal
 * column count and saved into each side. Deletions remove the pair and renumber both lists, and
 * validation runs as a fixed chain that stops at the first failing check. Events from the OCPP
 * form update chargers, timers and smart-charging data, rebuild the affected signals and raise
 * UpdateNeedSave when something changed; user addresses are mirrored into AddressesStorer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using QuameTix.Common;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.OCPP;
using QuameTix.Protocols.OCPP.SmartCharging;
using SelroTor;
using LorriVia;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMBSOCPP : IntesisProject
    {
        /// <summary>
        /// Appends two cells to the row for object i: a text cell holding the conversion summary
        /// string, and a button cell showing the enabled text or "-". The button opens the
        /// conversion dialog for that object pair.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell info;

            //INFO CONFORMING
            DataGridViewTextBoxCell infoCell = new DataGridViewTextBoxCell();
            infoCell.Value = "";
            // The handler does not use the i captured when the row was built. It recomputes i from
            // the selected cell's row ID, so rows moved or renumbered later still edit the right
            // object pair.
            info = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (object o, TextButton.TextButtonEventArgs e) =>
                {
                    // Climbs two parents from the button control to reach the grid; the cast
                    // depends on the button being hosted inside an editing control of a
                    // DataGridView.
                    DataGridView dataGridView = (DataGridView)((Control)o).Parent.Parent;

                    var selectedCell = dataGridView.SelectedCells[0];
                    // Row IDs are 1-based while the object lists are 0-based. For example, an ID
                    // of "4" in the first cell selects MbsObjects[3] and OcppObjects[3].
                    i = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                    // The summary text cell is added immediately before the button cell, so it is
                    // always one column to the left of the clicked button.
                    DataGridViewCell selectedInfoCell = dataGridView.Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];

                    // The dialog receives ConversionObject wrappers rather than the stored
                    // objects, so edits only reach the project when SaveResults is true.
                    ConversionObject internalConversionObject = new ConversionObject(mInternal.MbsObjects[i]);
                    ConversionObject externalConversionObject = new ConversionObject(mExternal.OcppObjects[i]);

                    using (var frm = new frmSelectConversion(mFilters, mOperations, internalConversionObject, externalConversionObject, Internal_Protocol.MBS, External_Protocol.OCPP))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();

                        // Closing the dialog without saving leaves both objects and the grid cells
                        // untouched, and raises no save flag.
                        if (frm.SaveResults)
                        {
                            // Only the conversion data is merged back into the stored objects;
                            // ReplaceConversions returns the object that replaces the list entry.
                            mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], frm.InternalObject);
                            mExternal.OcppObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.OcppObjects[i], frm.ExternalObject);

                            // Any filter or operation on either side counts as an active
                            // conversion; the summary string is built from all four ID lists in
                            // internal-then-external order.
                            if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0 ||
                                frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                            {
                                selectedInfoCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs,
                                                                                               frm.InternalObject.OperationIDs,
                                                                                               frm.ExternalObject.FilterIDs,
                                                                                               frm.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                // With no conversions left, the summary is cleared and the button
                                // falls back to "-", matching how rows without conversions are
                                // first drawn.
                                selectedInfoCell.Value = "";
                                e.Text = "-";
                            }

                            // Marks the project as needing a save after an accepted dialog, even
                            // if the chosen conversions equal the previous ones.
                            UpdateNeedSave.Invoke("", e);
                        }

                    }

                    // Set on every click path, including a cancelled dialog.
                    e.Handled = true;
                }
            };

            // Same rule as the click handler, so a freshly built row and a row edited through the
            // dialog show identical text for the same conversions.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0 ||
                mExternal.OcppObjects[i].FilterIDs.Count != 0 || mExternal.OcppObjects[i].OperationIDs.Count != 0)
            {
                infoCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs,
                                                                               mInternal.MbsObjects[i].OperationIDs,
                                                                               mExternal.OcppObjects[i].FilterIDs,
                                                                               mExternal.OcppObjects[i].OperationIDs);
                info.Value = Properties.Resources.text_enabled;
            }
            else
            {
                info.Value = "-";
            }


            // Order matters: the click handler finds the summary cell at the button's column minus
            // one.
            row.Cells.Add(infoCell);
            row.Cells.Add(info);

            // Virtual objects keep their conversion display but the button is locked, so their
            // conversions cannot be edited from the grid.
            if (mInternal.MbsObjects[i].IsVirtual)
            {
                info.ReadOnly = true;
            }
        }

        /// <summary>
        /// The first GetInternalCols().Count cells belong to the Modbus side and the next
        /// GetExternalCols().Count cells to the OCPP side. Each slice is copied into its own row
        /// and saved under the index taken from the 1-based row ID.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Creo una nova fila per a guardarme nomes la part interna
            DataGridViewRow internalDataRow = new DataGridViewRow();
            // Agafo el index de l'objecte que estem modificant
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // Copio els valors de les columnes internes
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Cloning keeps the cell type; the value is assigned explicitly after cloning.
                DataGridViewCell clone = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                clone.Value = oldDataRow.Cells[i].Value;
                internalDataRow.Cells.Add(clone);
            }

            // Guardo la part interna a l'objecte
            mInternal.SaveThisRow(internalDataRow, idxConfig);

            // The external loop starts where the internal one stopped, so the external row's cell
            // 0 is grid column GetInternalCols().Count.
            DataGridViewRow externalDataRow = new DataGridViewRow();
            // Copio els valors de les columnes externes
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                // El clone se utilitza nomes per a copiar el tipo de la cella i despres copiarli el valor ala cella original
                DataGridViewCell clone = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                clone.Value = oldDataRow.Cells[i].Value;
                externalDataRow.Cells.Add(clone);
            }

            // Guardo la part externa a l'objecte
            mExternal.SaveThisRow(externalDataRow, idxConfig);
            // Runs after both sides are saved, so the stored address reflects the edited Modbus
            // address and the edited charger and signal indexes.
            StoreUserAddress(idxConfig);
        }

        /// <summary>
        /// Records the Modbus address of object idxConfig in AddressesStorer. The key combines the
        /// OCPP signal index and charger index, with OuIndex and PortIndex set to -1. The last
        /// argument tells the store whether the Modbus address mode is CUSTOM.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            HvacCharacter hvacCharac = new HvacCharacter()
            {
                Signal = this.mExternal.OcppObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = this.mExternal.OcppObjects[idxConfig].ChargerIndex,
                OuIndex = -1,
                PortIndex = -1
            };
            // Stores the address as text, along with the object's enabled state.
            this.AddressesStorer.AddItem(hvacCharac, this.mInternal.MbsObjects[idxConfig].Address.ToString(), this.mInternal.MbsObjects[idxConfig].IsEnabled, this.mInternal.AddressMode == MbsAddressMode.CUSTOM);
        }

        /// <summary>
        /// Removes the pair at the same index from both lists so they stay aligned, then renumbers
        /// each side.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.OcppObjects.RemoveAt(index);

            // Renumbering is required because later code uses an object's ConfigID as its list
            // position, for example in DeleteObject(obj.ConfigID) and in grid updates addressed by
            // ConfigID.
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Removability depends only on the internal object's IsFixed flag; the OCPP side is not
        /// consulted.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            // Els fixes no podem eliminar-los
            if (mInternal.MbsObjects[index].IsFixed)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public override bool IsVirtualRow(int index)
        {
            return mInternal.MbsObjects[index].IsVirtual;
        }

        public override bool IsGeneralRow(int index)
        {
            return mInternal.MbsObjects[index].IsGeneral;
        }

        /// <summary>
        /// Rows whose OCPP device is not enabled are drawn in the disabled fore color; all others
        /// are black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            OcppObject ocppObject = this.mExternal.OcppObjects[objectIndex];
            bool isDeviceEnabled = this.mExternal.IsEnabledDevice(ocppObject);
            if (!isDeviceEnabled)
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            else
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// Runs its checks in order and returns at the first failure, in each case setting error
        /// and, where available, errorMessage. The order is: at least one enabled object,
        /// central-system IP, Modbus parameters, OCPP parameters, license, then the per-object
        /// checks, which fill firstError.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out String errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            IPAddress cs_ip;

            // Fails only in EXTERNAL working mode, when IpCentralSystem does not parse as an IP
            // address and CheckIpConfig also fails; errorMessage then comes from CheckIpConfig.
            if (this.mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL && !IPAddress.TryParse(mExternal.IpCentralSystem, out cs_ip) && !CheckIpConfig(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            // This failure uses a fixed resource message rather than one returned by the check.
            if (!mInternal.CheckMBSParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.MB.Internal.Resources.error_params;
                return false;
            }

            if (!mExternal.CheckOcppParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // Success is decided by firstError staying -1, not by the returned message; on success
            // the message is "0".
            errorMessage = CheckObjects(ref firstError);
            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }

            error = ErrorCheckProject.NO_ERROR;
            return true;
        }

        /// <summary>
        /// Only enabled Modbus objects are passed to the per-object check. The string "0" means no
        /// error; any other value is returned as the error message.
        /// </summary>
        private String CheckObjects(ref int firstError)
        {
            List<MbsObject> enabledObjects = mInternal.MbsObjects.Where(x => x.IsEnabled).ToList();

            string resultMessage = mInternal.CheckProjectObjects(enabledObjects, ref firstError);
            if (resultMessage != "0")
            {
                return resultMessage;
            }

            return "0";
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Rebuilds EnabledMbsObjects and EnabledOcppObjects from pairs where both the Modbus
        /// object and its OCPP device are enabled, then runs the Modbus license check followed by
        /// the OCPP one.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            // Get all the enabled objects
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledOcppObjects = new List<OcppObject>();

            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if ((mInternal.MbsObjects[i].IsEnabled) && (mExternal.IsEnabledDevice(mExternal.OcppObjects[i])))
                {
                    // The Modbus entry is a copy whose ExternalID is its position in the enabled
                    // list. For example, if only pairs 0, 2 and 5 qualify, they get ExternalIDs 0,
                    // 1 and 2; the stored originals are not changed.
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
                    mExternal.EnabledOcppObjects.Add(mExternal.OcppObjects[i]);
                }
            }

            // Check modbus license
            if (!mInternal.CheckLicense(out errorMessage))
            {
                // A failed check returns with the enabled lists still filled and errorMessage as
                // set by that check.
                return false;
            }

            // Check ocpp license
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            // The enabled lists are emptied only after both checks pass.
            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledOcppObjects.Clear();
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Hides the two BACnet-specific controls and routes the shared auto-enumeration event to
        /// this project's register numbering.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            //Protocol specific Signals_Tab_Utils
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            // Subscribes on every call, so calling this more than once on the same control
            // attaches the handler again.
            stuControl.AutoEnumRegister += AutoEnumRegister;

            return stuControl;
        }

        /// <summary>
        /// The sender carries the start index and increment, and the first event argument carries
        /// the selected grid cells.
        /// </summary>
        public void AutoEnumRegister(Object sender, MyEventArgs e)
        {
            AutoEnumStruct bacnetParams = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCellCollection = (DataGridViewSelectedCellCollection)e.Args[0];
            // Addresses are stored and the save flag raised only when the internal side reports
            // that registers were assigned.
            if (mInternal.AutoEnumRegisters(bacnetParams.StartIndex, bacnetParams.Increment, selectedCellCollection))
            {
                foreach (DataGridViewCell cell in selectedCellCollection)
                {
                    // Each selected cell's row ID, minus one, gives the object whose new address
                    // is recorded.
                    StoreUserAddress(Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1);
                }
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Swaps the visible IDs of two rows being exchanged: column 0 and the first external
        /// column, at mInternal.ColumnsCount, both hold the ID. For example, moving a row with ID 5
        /// above a row with ID 4 leaves the moved row showing 4 and the other showing 5.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            //Create a temporal variable to store the ID of the current row and avoid losing it.
            int tmp = Convert.ToInt32(dataGridViewRow.Cells[0].Value);

            //Modify the current ID of the row letting only visible to the user.
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;

            //Modify the column that contains the row Id
            dataGridViewRow.Cells[mInternal.ColumnsCount + 0].Value = prevRow.Cells[0].Value;

            //Update the selected previous row with the temporal ID
            prevRow.Cells[0].Value = (tmp).ToString();
            // Both ID columns are rewritten so the internal and external halves still agree when
            // the row is later split by UpdateObjectsFromRowInfo.
            prevRow.Cells[mInternal.ColumnsCount + 0].Value = (tmp).ToString();
        }

        #region SHICP

        /// <summary>
        /// Wires the Modbus form's change notifications to UpdateInfoInternal and enables or
        /// disables its option groups for this project type.
        /// </summary>
        public override Form LoadInternalForm()
        {
            var internalForm = ((frmInternalMBS)GetInternalForm());

            internalForm.UpdateInfo += new EventHandler(UpdateInfoInternal);
            internalForm.SetByteOrderEnabled(true);
            internalForm.SetUpdateModeEnabled(true);
            internalForm.SetAddressModeEnabled(false, true);
            internalForm.SetRegisterBaseEnabled(false);
            internalForm.SetSlaveAddressModeEnabled(false);

            // The register base is forced to 0 whenever the form is loaded, matching the disabled
            // register-base selector.
            this.mInternal.RegisterBase = ModbusBase.BASE_0;

            return internalForm;
        }

        /// <summary>
        /// Subscribes every OCPP form event to its handler below, then prepares the form for
        /// embedding as a filling, scrollable child control.
        /// </summary>
        public override Form LoadExternalForm()
        {
            var externalForm = (frmExternalOcpp)GetExternalForm();

            externalForm.UpdateTCPConfiguration += UpdateTCPConfiguration;
            externalForm.UpdateWorkingMode += UpdateWorkingMode;
            externalForm.UpdateHeartbeatInterval += UpdateHeartBeatInterval;
            externalForm.UpdateMeterValueSampleInterval += UpdateMeterValueSampleInterval;
            externalForm.UpdateEnabledMeterValueSampleConfiguration += UpdateEnabledMeterValueSampleConfiguration;
            externalForm.UpdateMeterValuesData += UpdateMeterValuesData;
            externalForm.ModifyChargerNoUpdate += ModifyChargerNoUpdate;
            // A request to initialize all chargers rebuilds the full signal set through
            // InitializeSignals.
            externalForm.IntializeAllChargers += this.InitializeSignals;
            externalForm.AddRemoveCharger += AddRemoveCharger;
            externalForm.ModifyCharger += ModifyCharger;
            externalForm.StopUpdate += this.StopUpdate;
            externalForm.UpdateEnableSmartCharging += this.UpdateEnableSmartCharging;
            externalForm.UpdateChargingProfiles += this.UpdateChargingProfiles;

            // TopLevel must be false before the form can be placed inside another control.
            externalForm.TopLevel = false;
            externalForm.AutoScroll = true;
            externalForm.Dock = DockStyle.Fill;

            return externalForm;
        }

        /// <summary>
        /// The RTU and RS232 flags are set before LoadFormOptions so the form reflects them; RS232
        /// is disabled for every application, RTU only for IBOX_MBTCP_OCPP.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            var frm = (frmInternalMBS)_form;

            if (this.ApplicationID == AppId.IBOX_MBTCP_OCPP)
            {
                this.mInternal.RtuEnabled = false;
            }

            this.mInternal.RS232Enabled = false;

            mInternal.LoadFormOptions(frm);
        }
        public override void LoadExternalConfigOptions(Control _form)
        {
            var frm = (frmExternalOcpp)_form;

            // Passes _mComm, which InitializeExternalComms sets; if that has not run yet, whatever
            // _mComm currently holds is passed.
            this.mExternal.LoadFormOptions(frm, this._mComm);

        }

        /// <summary>
        /// Keeps the communication object for later use and passes the charger and connector limits
        /// into the form's license display.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var frmExternalOcpp = (frmExternalOcpp)frmExternal;

            this._mComm = commObject;

            frmExternalOcpp.InitializeComms(this._mComm);
            frmExternalOcpp.InitializeLicense(this.mExternal.MaxChargers, this.mExternal.MaxConnectors);
        }

        /// <summary>
        /// Strips up to two trailing line-break characters, so both "\n" and "\r\n" endings are
        /// removed. A leading "0" routes the line to the Modbus parser; anything else goes to the
        /// OCPP parser.
        /// </summary>
        public override void ParseChangeOfValue(String line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            if (line.EndsWith("\n") || line.EndsWith("\r"))
            {
                line = line.Substring(0, line.Length - 1);
            }

            // SU2.4 GW
            if (line.EndsWith("\n") || line.EndsWith("\r"))
            {
                // A second strip handles a two-character ending such as "\r\n", which the first
                // check only shortens by one character.
                line = line.Substring(0, line.Length - 1);
            }
            // SU2.4 GW

            try
            {
                if (line.StartsWith("0")) // Internal
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else // External
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, ref stringValue, false);
                }
            }
            catch (Exception ex)
            {
                // On any parse failure, id and value are set to -1, which callers can test for;
                // optParam and stringValue are left as they were.
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Grid column 1 selects the Modbus side; every other column index produces an OCPP update
        /// line. An exception yields an empty string.
        /// </summary>
        public override String CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            String readCode = "";

            try
            {
                if (columnIndex == 1)
                {
                    readCode = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    readCode = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return readCode;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Uses the same column rule as CreateUpdateValueLine and returns an empty string on error.
        /// </summary>
        public override String CreateAskValueLine(Int32 columnIndex, Int32 objConfigID)
        {
            try
            {
                string readCode;

                if (columnIndex == 1)
                {
                    readCode = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else //External column
                {
                    readCode = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return readCode;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns the internal line first and the external line second; if either side throws,
        /// both entries become empty.
        /// </summary>
        public override String[] CreateAskValueLines(Int32 objConfigID)
        {
            try
            {
                string internalLine = mInternal.CreateInternalAskValueLine(objConfigID);
                string externalLine = mExternal.CreateExternalAskValueLine(objConfigID);

                return new string[] { internalLine, externalLine };
            }
            catch (Exception ex)
            {
                String[] completeLine = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return completeLine;
            }
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion

        #region Internal UpdateInfo

        /// <summary>
        /// The internal side reports through three flags what must be refreshed, and each flag
        /// triggers its own update so unchanged parts are not redrawn.
        /// </summary>
        private void UpdateInfoInternal(Object sender, EventArgs e)
        {
            bool updateNeedSave = false;
            bool updateSignalsGridView = false;
            bool updateNameColumnGridView = false;

            mInternal.UpdateInfoInternal(sender, e, ref updateNeedSave, ref updateSignalsGridView, ref updateNameColumnGridView);
            if (updateNeedSave)
            {
                UpdateNeedSave(sender, e);
            }

            if (updateSignalsGridView)
            {
                UpdateSignalsGridView("", e);
            }

            if (updateNameColumnGridView)
            {
                // Header names come from the internal side according to the register base and are
                // applied to its address column.
                object[] parameters = mInternal.GetNameColumnByBase();
                UpdateColumnNameGridView(mInternal.COL_ADDRESS, new MyEventArgs(new object[] { }) { Args = parameters });
            }
        }

        /// <summary>
        /// The sender is the new address mode itself; the signals are refreshed before the save
        /// flag is raised.
        /// </summary>
        private void AddressModeChanged(object sender, EventArgs e)
        {
            mInternal.AddressMode = (MbsAddressMode)sender;

            UpdateSignalsWithReadMode();

            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// FIXED mode discards every stored user address and recomputes each Modbus address from
        /// its charger and signal. CUSTOM keeps the current addresses. All modes end with a full
        /// signal refresh.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                    this.AddressesStorer = new StoredHvacAddresses();
                    this.ChangeObjectAddresses();
                    break;
                case MbsAddressMode.CUSTOM:
                    break;
                default:
                    break;
            }

            this.UpdateSignals(null, new EventArgs());
        }

        // En aquest mètode es poden realitzar les modificacions necesaries en cas de ser necesari
        // ja sigui per als objectes internals o externals
        private void ChangeObjectAddresses()
        {
            // Recorrer tots els objectes
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                // Donar una copia dels objectes ja es una bona practica
                MbsObject mbsObj = new MbsObject(mInternal.MbsObjects[i]);
                // Working on copies means a failure inside GetAddressFromSignal leaves the stored
                // object unchanged; the copy replaces the list entry only after its address is
                // set.
                OcppObject ocppObj = new OcppObject(mExternal.OcppObjects[i]);

                // Modificar tot el que sigui necesari
                mbsObj.Address = GetAddressFromSignal(ocppObj.ChargerIndex, ocppObj.SignalSpecIndex);

                // Assignar de nou l'objecte
                mInternal.MbsObjects[i] = mbsObj;
                // Modificar el grid amb el numero de de fila i columna corresponent
                // El numero de fila es el cfgID que es el idx "base-0",
                // El numero de columna serà el correspon a una columna interna perque nomes estem modificant l'addaress de la banda interna
                UpdateThisSignalGridView((new CellModificationModel() { ColIndex = this.mInternal.COL_ADDRESS, NewValue = mbsObj.Address.ToString(), ObjIndex = -1, RowIndex = mbsObj.ConfigID }), new EventArgs());
            }
        }

        #endregion

        #region External UpdateInfo

        // Captura el event de StopUpdate per a que externe no modifiqui l'idInGrid,
        // ja que si te cap modificacio caldria parsejar i comparar tots els strings, pero el update no es possible
        // en aquest tipus de projectes.
        private void StopUpdate(object sender, EventArgs e)
        {
            // Forwards the stop request to the grid; no project data changes here.
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Applies an enable or disable change to one charger under enableChargersMutex. The event
        /// arguments are the charger index, whether to apply the changes, and whether to force a
        /// refresh. Signal creation or deletion only happens when the charger differs from the
        /// stored one.
        /// </summary>
        private void AddRemoveCharger(object sender, EventArgs e)
        {
            // The release is in the finally block, so the mutex is freed on the early return and
            // on exceptions.
            enableChargersMutex.WaitOne();
            try
            {
                MyEventArgs args = (MyEventArgs)e;
                OcppCharger newCharger = new OcppCharger((OcppCharger)sender);
                int chargerIdx = (int)args.Args[0];
                bool applyChanges = (bool)args.Args[1];
                bool forceRefresh = (bool)args.Args[2];

                // Captured before the list entry is replaced, so the enabled-state transition can
                // be detected after it.
                bool wasCharger = this.mExternal.ChargersList[chargerIdx].Enabled;
                bool isCharger = newCharger.Enabled;

                // An identical charger changes nothing; the grid and save flag are refreshed only
                // when both applyChanges and forceRefresh are true.
                if (JalvirixOCPP.OCPPChargerEqual(newCharger, mExternal.ChargersList[chargerIdx]))
                {
                    if (applyChanges && forceRefresh)
                    {
                        this.UpdateSignalsGridView("", e);
                        this.UpdateNeedSave("", e);
                    }
                    return;
                }

                mExternal.ChargersList[chargerIdx] = newCharger;
                //If creating charger check if there are signals for creating charger
                if (applyChanges && this.mExternal.EnableSmartCharging)
                {
                    //If charger created deletes all SP(Smartcharging profiles) signals if its deleting last charger deletes all HubCharger signals 
                    foreach (OcppObject obj in this.mExternal.OcppObjects.Where(x => x.ChargerIndex == -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
                    {
                        // Deletes in descending ConfigID order because DeleteObject uses the
                        // ConfigID as the list index. Removing the highest first keeps the lower
                        // indexes valid.
                        DeleteObject(obj.ConfigID);
                    }

                    // Global signals are rebuilt only in EXTERNAL working mode; in other modes the
                    // charger-independent objects stay deleted here.
                    if (this.mExternal.WorkingMode == OCPPWorkingMode.EXTERNAL)
                    {
                        InitializeGlobalSignals();
                    }
                }

                // A disabled charger loses its signals. Signals are created only on a
                // disabled-to-enabled transition, so a charger that stays enabled keeps its
                // existing signals.
                if (!mExternal.ChargersList[chargerIdx].Enabled)
                {
                    DeleteChargerSignals(mExternal.ChargersList[chargerIdx]);
                }
                else if (isCharger && !wasCharger)
                {
                    CreateChargerSignals(mExternal.ChargersList[chargerIdx]);
                }

                //If signal for creating smartcharging profile exists create it 
                if (applyChanges && this.mExternal.EnableSmartCharging)
                {
                    // Smart-charging signals are recreated after the charger signals so they
                    // reflect the updated charger list.
                    CreateSmartChargingSignals();
                }
                if (applyChanges)
                {
                    this.UpdateSignalsGridView("", e);
                    this.UpdateNeedSave("", e);
                }
            }
            finally
            {
                this.enableChargersMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Replaces a charger's settings and, if it is enabled, rebuilds its signals by deleting
        /// them and creating them again. Unlike AddRemoveCharger, this runs without the mutex.
        /// </summary>
        private void ModifyCharger(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            OcppCharger newCharger = (OcppCharger)sender;
            int chargerIdx = (int)args.Args[0];
            bool applyChanges = (bool)args.Args[1];

            if (JalvirixOCPP.OCPPChargerEqual(newCharger, mExternal.ChargersList[chargerIdx]))
            {
                return;
            }

            // Stores a copy, so later changes to the sender object do not reach the charger list.
            mExternal.ChargersList[chargerIdx] = new OcppCharger(newCharger);

            // A disabled charger is stored but gets no signal rebuild and no save flag.
            if (!newCharger.Enabled)
            {
                return;
            }

            if (applyChanges && this.mExternal.EnableSmartCharging)
            {
                // Only charger-independent objects with a signal index of at least
                // SIG_MBS_OCPP_PRF_ID are removed, in descending ConfigID order for the same index
                // reason as in AddRemoveCharger.
                foreach (OcppObject obj in this.mExternal.OcppObjects.Where(x => x.ChargerIndex == -1 && x.SignalSpecIndex >= SIG_MBS_OCPP_PRF_ID).ToList().OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(obj.ConfigID);
                }
            }

            // Delete then create ensures the signal set matches the new settings instead of adding
            // duplicates.
            DeleteChargerSignals(mExternal.ChargersList[chargerIdx]);
            CreateChargerSignals(mExternal.ChargersList[chargerIdx]);
            if (applyChanges && this.mExternal.EnableSmartCharging)
            {
                this.CreateSmartChargingSignals();
            }

            if (applyChanges)
            {
                this.UpdateSignalsGridView("", e);
            }

            // Raised whenever an enabled charger actually changed, even when applyChanges is
            // false.
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Stores the flag and raises the save flag only on a real change; signals are not rebuilt
        /// here.
        /// </summary>
        private void UpdateEnableSmartCharging(object sender, EventArgs e)
        {
            bool enableSmartCharging = (bool)((MyEventArgs)e).Args[0];
            if (this.mExternal.EnableSmartCharging != enableSmartCharging)
            {
                this.mExternal.EnableSmartCharging = enableSmartCharging;
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Replaces the profile list with copies of the received profiles and always flags a save,
        /// even when the profiles are unchanged.
        /// </summary>
        private void UpdateChargingProfiles(object sender, EventArgs e)
        {
            List<ChargingProfile> chargingProfiles = (List<ChargingProfile>)((MyEventArgs)e).Args[0];
            mExternal.ChargingProfiles = new List<ChargingProfile>();

            foreach (ChargingProfile chargingProfile in chargingProfiles)
            {
                mExternal.ChargingProfiles.Add(new ChargingProfile(chargingProfile));
            }

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Stores a copy of the charger without touching signals or the grid; only an enabled
        /// charger raises the save flag.
        /// </summary>
        private void ModifyChargerNoUpdate(object sender, EventArgs e)
        {
            //If charger not existed just update instance.
            MyEventArgs args = (MyEventArgs)e;
            OcppCharger newCharger = (OcppCharger)sender;
            int chargerIdx = (int)args.Args[0];

            mExternal.ChargersList[chargerIdx] = new OcppCharger(newCharger);

            if (!newCharger.Enabled)
            {
                return;
            }

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Both values are compared after conversion to ushort, and either differing updates both
        /// values together.
        /// </summary>
        private void UpdateTCPConfiguration(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            int port = (int)args.Args[0];
            int keepAlive = (int)args.Args[1];

            if (mExternal.TcpPort != (ushort)port
                || mExternal.KeepAlive != (ushort)keepAlive)
            {
                mExternal.TcpPort = (ushort)port;
                mExternal.KeepAlive = (ushort)keepAlive;
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// The save flag is raised only when the converted interval differs from the stored one.
        /// </summary>
        private void UpdateHeartBeatInterval(object sender, EventArgs e)
        {
            int interval = (int)((MyEventArgs)e).Args[0];

            if (mExternal.HeartbeatInterval != (ushort)interval)
            {
                mExternal.HeartbeatInterval = (ushort)interval;
                UpdateNeedSave("", e);
            }
        }

        private void UpdateMeterValueSampleInterval(object sender, EventArgs e)
        {
            int interval = (int)((MyEventArgs)e).Args[0];

            if (mExternal.MeterValueSampleInterval != (ushort)interval)
            {
                mExternal.MeterValueSampleInterval = (ushort)interval;
                UpdateNeedSave("", e);
            }
        }

        private void UpdateEnabledMeterValueSampleConfiguration(object sender, EventArgs e)
        {
            // The argument is an option index where 0 means enabled. For example, 0 gives true and
            // 1 gives false.
            bool enabled = ((int)((MyEventArgs)e).Args[0]) == 0;


            if (mExternal.EnabledMeterValuesSampleConfiguration != enabled)
            {
                mExternal.EnabledMeterValuesSampleConfiguration = enabled;
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Compared as plain strings, so any text difference counts as a change.
        /// </summary>
        private void UpdateMeterValuesData(object sender, EventArgs e)
        {
            string value = (string)((MyEventArgs)e).Args[0];

            if (mExternal.MeterValuesData != value)
            {
                mExternal.MeterValuesData = value;
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// A non-null sender carries a new working mode, which is stored and always flags a save.
        /// The IP and port flag a save only when they differ, so one call can raise the flag twice.
        /// </summary>
        private void UpdateWorkingMode(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            string IP = (string)args.Args[0];
            // The port arrives as a decimal and is converted to ushort.
            ushort port = Decimal.ToUInt16((decimal)args.Args[1]);
            EventHandler updateNeedSaveEvent = this.UpdateNeedSave;
            if (sender != null)
            {
                mExternal.WorkingMode = (OCPPWorkingMode)sender;

                updateNeedSaveEvent("", e);
            }
            if (mExternal.IpCentralSystem != IP || mExternal.PortCentralSystem != port)
            {
                mExternal.IpCentralSystem = IP;
                mExternal.PortCentralSystem = port;
                updateNeedSaveEvent("", e);
            }
        }

        #endregion
    }
}
