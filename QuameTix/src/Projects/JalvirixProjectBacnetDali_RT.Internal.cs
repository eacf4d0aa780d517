/*
 * Ties an internal BACnet object list (mInternal), an external DALI object list (mExternal) and a
 * block of extra Modbus slave settings (mExtraMBS) into one project. It wires each side's settings
 * form to handlers here, checks the whole project, and sends value lines to the right side. The
 * two object lists are paired, by ConfigID in CheckProject and by list position in CheckLicense,
 * so they must stay aligned. CheckProject runs its checks in a fixed order and stops at the first
 * failure, taking its error code and message from CheckLicense and CheckObjects. Incoming value
 * lines are split by a leading "0", and outgoing ones by grid column 2.
 */
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI;
using QuameTix.Projects.Internal_BAC;
using System;
using QuameTix.Protocols.MB.Internal;
using static QuameTix.Protocols.DALI.DaliObject;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali_RT : IntesisProject
    {
        /// <summary>
        /// Turns on every internal signal tied to a group DALI object in one of the given groups,
        /// or to a port-wide broadcast object on one of the given ports. The result is
        /// always true, and the save flag and signals grid refresh run even when nothing changed.
        /// </summary>
        internal override bool CreateColourSingalsGroupBroadcastDALI(HashSet<int> groupsToUpdate, HashSet<int> portsToUpdate)
        {            
            // Create signals fec44 broadcast
            foreach (var dlobj in mExternal.DlObjects.FindAll(x => x.Type == DaliSignalType.BDCAST || x.Type == DaliSignalType.GROUP))
            {
                // A DALI object matches if its group index is in groupsToUpdate, or if it is a
                // port-wide object (ECG, group and instance indexes all -1) on a port in
                // portsToUpdate. For example, groupsToUpdate {3} matches any group or broadcast
                // object whose GroupIndex is 3, whatever its port.
                if (groupsToUpdate.Contains(dlobj.GroupIndex) ||
                    (dlobj.EcgIndex == -1 && dlobj.GroupIndex == -1 && dlobj.InstanceIndex == -1 && portsToUpdate.Contains(dlobj.PortIndex)))
                {
                    // Internal signals are linked to the DALI object through ConfigID, so every
                    // internal object sharing that ConfigID is switched on. Signals that are
                    // already active are left alone.
                    foreach (var bacObj in mInternal.BacObjects.FindAll(x => x.ConfigID == dlobj.ConfigID))
                    {
                        // Enable object
                        if (!bacObj.Active)
                            bacObj.Active = true;
                    }
                }
            }

            // Both notifications are raised unconditionally, so the project is marked as needing a
            // save even when no signal was switched on.
            UpdateNeedSave("", new EventArgs());
            UpdateSignalsGridView("", new EventArgs());

            return true;
        }

        /// <summary>
        /// Returns true as soon as it finds one inactive internal signal matched by the same rule
        /// as CreateColourSingalsGroupBroadcastDALI. It returns false when every matched signal is
        /// active, when nothing matches, or when both sets are empty.
        /// </summary>
        internal override bool CheckGroupBroadcastColourSignals(HashSet<int> groupsToUpdate, HashSet<int> portsToUpdate)
        {            
            // Check if it needs to create signals fec44 broadcast
            foreach (var dlobj in mExternal.DlObjects.FindAll(x => x.Type == DaliSignalType.BDCAST || x.Type == DaliSignalType.GROUP))
            {
                // This condition must stay identical to the one in
                // CreateColourSingalsGroupBroadcastDALI. Otherwise this check would stop
                // predicting whether that method has anything to enable.
                if (groupsToUpdate.Contains(dlobj.GroupIndex) ||
                    (dlobj.EcgIndex == -1 && dlobj.GroupIndex == -1 && dlobj.InstanceIndex == -1 && portsToUpdate.Contains(dlobj.PortIndex)))

                {
                    foreach (var bacObj in mInternal.BacObjects.FindAll(x => x.ConfigID == dlobj.ConfigID))
                    {
                        // If obj disabled
                        if (!bacObj.Active)
                            return true;
                    }
                }
            }

            return false;
        }

        #region CHECK
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure: at least one enabled
        /// object, BACnet parameters, DALI parameters, license, then object duplicates and
        /// per-object checks. The commissioning warning is only computed once everything has
        /// passed, and it never makes the result false.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // The out values are set up front so that every early return leaves them defined. On a
            // NO_SIGNALS failure, errorMessage stays empty.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // Check if signals are enabled
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }

            // Only DALI objects whose internal counterpart is active are passed on. The
            // counterpart is found by using the DALI object's ConfigID as an index into
            // BacObjects.
            if (!mExternal.CheckDaliParams(out errorMessage,
                    mExternal.DlObjects.Where(x => mInternal.BacObjects[x.ConfigID].Active).ToList()
                ))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // CheckObjects returns "0" when it finds no problem, so on success errorMessage ends
            // up holding "0". Success is detected by firstError still being -1, so callers must
            // pass in -1 (ViewMBSSummary does).
            errorMessage = CheckObjects(ref firstError);
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
            }
            else
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }

            // The warning text and flag come from the DALI side alone, and the method returns true
            // even when showWarning is set.
            showWarning = mExternal.CheckDALIParametersCommissioning(out warningMessage);

            return true;
        }

        /// <summary>
        /// Both sides are refreshed against the same filter and operation lists, so their
        /// conversion indexes refer to the same entries.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }
        #endregion CHECK

        #region FORM
        /// <summary>
        /// Hooks the BACnet settings form's events to the handlers below and makes the form an
        /// embeddable child (not top level, docked to fill its host).
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalBacnet frm = (frmInternalBacnet)GetInternalForm();
            frm.UpdateInfo += UpdateInfoInternal;
            frm.ManageMultistateValues += ManageMultistateValues;
            frm.ManageBinaryValues += ManageBinaryValues;
            frm.ManageNotificationClass += ManageNotificationClass;
            frm.ManageCalendars += ManageCalendars;
            frm.ManageSchedulers += ManageSchedulers;
            frm.ManageTrendLogs += ManageTrendLogs;
            frm.ManageBacDescription += ManageBacDescription;
            frm.ShowObjectsInfo += ShowObjectsInfo;
            frm.ManageMstpTimeouts += ManageMstpTimeouts;
            frm.TopLevel = false;
            frm.AutoScroll = true;
            frm.Dock = DockStyle.Fill;
            frm.EnabledStateManager = false;
            frm.SetBacNetDescription(false);
            // MS/TP timeout editing is offered only when the DALI side has exactly one port. This
            // matches LoadInternalConfigOptions, which disables MS/TP when there are several
            // ports.
            frm.SetMstpTiemouts(mExternal.PortsList.Count == 1);

            return frm;
        }

        /// <summary>
        /// Hooks every ECG, input device, instance, group, port and area event of the DALI form to
        /// this project. The form is then embedded the same way as the internal form.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalDali frm = (frmExternalDali)GetExternalForm();
            frm.ModifyECG += ModifyEcg;
            frm.ModifyPort += ModifyPort;
            frm.ModifyInstance += ModifyInstance;
            frm.CreateECG += CreateECG;
            frm.EnableECG += EnableECG;
            frm.RemoveECG += RemoveECG;
            frm.ModifyECGUpdate += ModifyDeviceUpdate;
            frm.CloneECG += CloneECG;
            frm.CreateInputDevice += CreateInputDevice;
            frm.EnableInputDevice += EnableInputDevice;
            frm.RemoveInputDevice += RemoveInputDevice;
            frm.CloneInputDevice += CloneInputDevice;
            frm.ModifyInputDeviceUpdate += ModifyInputDeviceUpdate;
            frm.CreateInstance += CreateInstance;
            frm.EnableInstance += EnableInstance;
            frm.RemoveInstance += RemoveInstance;
            frm.ModifyInstanceUpdate += ModifyInstanceUpdate;
            frm.CloneInstance += CloneInstance;
            frm.EnableGroup += EnableGroup;

            frm.InitializePorts += InitializePorts;
            frm.UpdatePorts += UpdatePorts;
            frm.InitializeSinglePort += InitializeSinglePort;
            frm.StopUpdate += StopUpdate;
            frm.FailSignalModeChanged += UpdateFailSignalMode;
            frm.InitializeAreas += InitializeAreas;

            frm.SetEnable301_302(true);
            frm.SetEnableRtFeatures(true);
            frm.TopLevel = false;
            frm.AutoScroll = true;
            frm.Dock = DockStyle.Fill;
            return frm;
        }
        /// <summary>
        /// Embeds the Modbus settings form, applies the stored analog format, and turns off slave
        /// address mode editing for this project.
        /// </summary>
        public override Form LoadExtraMBSForm()
        {
            frmInternalMBS frm = (frmInternalMBS)GetExtraForm();
            frm.UpdateInfo += UpdateInfoExtraMBS;
            frm.ViewSummary += ViewMBSSummary;
            frm.TopLevel = false;
            frm.AutoScroll = true;
            frm.Dock = DockStyle.Fill;
            frm.ApplyExtraOptions(1, mExtraMBS.FormatExtra);
            frm.SetSlaveAddressModeEnabled(false);
            return frm;
        }
        private Form GetExtraForm()
        {
            return mExtraMBS.GetMyForm();
        }
        #endregion FORM

        #region CHECKS
        /// <summary>
        /// Returns "0" when the active internal objects have no duplicate names or object IDs and
        /// each one passes mInternal.CheckProjectObjects. Otherwise it returns a resource message
        /// and sets firstError to the ConfigID of the offending object, which is not its list
        /// position.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            var bacObjEnabled = mInternal.BacObjects.Where(x => x.Active).ToList();

            // Grouping by Name and skipping the first entry of each group yields only the second
            // and later copies. For example, active names A, B, A yield just the second A.
            var sameName = from s in mInternal.BacObjects
                           where s.Active
                           group s by s.Name into grp
                           from s in grp.Skip(1)
                           select s;

            if (sameName.Any())
            {
                // With automatic naming, a repeated name is still accepted unless the Prefix also
                // repeats among those later copies. For example, three objects named X with
                // prefixes P, Q, Q leave the second and third in sameName, and the third is
                // reported because Q repeats.
                if (mInternal.AutoBacName)
                {
                    sameName = from s in sameName
                               group s by s.Prefix into grp
                               from s in grp.Skip(1)
                               select s;
                    if (sameName.Any())
                    {
                        firstError = sameName.ElementAt(0).ConfigID;
                        return Protocols.MB.Internal.Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    firstError = sameName.ElementAt(0).ConfigID;
                    return Protocols.MB.Internal.Resources.warning_duplicatedBacName;
                }
            }

            // Take(1) keeps only the second object of each repeated ObjectID, since only the first
            // offender is ever reported.
            var sameId = from s in mInternal.BacObjects
                         where s.Active
                         group s by s.ObjectID into grp
                         from s in grp.Skip(1).Take(1)
                         select s;
            if (sameId.Any())
            {
                firstError = sameId.ElementAt(0).ConfigID;
                return Protocols.MB.Internal.Resources.warning_duplicatedObjectId;
            }

            try
            {
                // Objects are checked in list order, and the first non-"0" result is returned at
                // once, so later objects go unchecked.
                for (int i = 0; i < bacObjEnabled.Count; i++)
                {
                    string fail;
                    if ((fail = mInternal.CheckProjectObjects(bacObjEnabled[i], ref firstError)) != "0")
                    {
                        return fail;
                    }
                }

                return "0";
            }
            catch (Exception ex)
            {
                // Any exception during the per-object checks is logged and turned into a generic
                // message. firstError may already have been changed by the object that threw.
                SessionLog.WriteError(ex);
                return Protocols.MB.Internal.Resources.warning_generateObjectsColl;
            }
        }

        /// <summary>
        /// Builds temporary lists of the objects that are active on the BACnet side and enabled on
        /// the DALI side, lets each side check its license against them, and then empties them
        /// again.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledDlbjects = new List<DaliObject>();
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                // Pairs the two sides by position i, so DlObjects needs at least as many entries
                // as BacObjects.
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                {
                    // Each copy gets an ExternalID equal to its position in the enabled list. For
                    // example, if only objects 0 and 2 qualify, they get ExternalID 0 and 1.
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]) { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledDlbjects.Add(mExternal.DlObjects[i]);
                }
            }

            // The internal license is checked before the external one. On either failure the
            // method returns with the enabled lists still holding the entries built above.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            // The lists are emptied only after both license checks pass.
            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledDlbjects.Clear();
            errorMessage = "";
            return true;
        }
        #endregion CHECKS

        #region COMMS
        /// <summary>
        /// Strips trailing line-break characters, then sends lines starting with "0" to the
        /// internal parser and all other lines to the external parser. Only the internal parser
        /// receives optParam.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Each of the two identical checks removes one character, so a "\r\n" ending is
                // fully removed, while a third trailing break would remain.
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
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // On any parse error, id and value are set to -1.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 2 routes to the internal side with the BACnet priority (default "16"). Every
        /// other column routes to the external side, where priority is ignored. Errors are logged
        /// and give an empty line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                if (columnIndex == 2)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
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
        /// Uses the same column rule as CreateUpdateValueLine: column 2 is internal, anything else
        /// is external. Any error gives an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;
                if (columnIndex == 2)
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
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Index 0 holds the internal request and index 1 the external one. If either call throws,
        /// both entries come back empty, even one that had already been built.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            string[] lines;
            try
            {
                lines = new string[2];
                lines[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                lines[1] = mExternal.CreateExternalAskValueLine(objConfigID);
            }
            catch (Exception ex)
            {
                lines = new string[2];
                lines[0] = "";
                lines[1] = "";
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
            }
            return lines;
        }
        #endregion COMMS

        #region FORM
        /// <summary>
        /// The internal side reports through the two ref flags whether the change needs saving and
        /// whether the signals grid must be redrawn.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool save = false;
            bool update = false;

            mInternal.UpdateInfoInternal(sender, e, ref save, ref update);

            if (save)
                UpdateNeedSave(sender, e);

            if (update)
                UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Dispatches on the sender control's Name, so sender must be a Control with one of these
        /// names. Unknown names change nothing. Most cases set save only when the new value differs
        /// from the stored one.
        /// </summary>
        private void UpdateInfoExtraMBS(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool save = false;
            switch (control.Name)
            {
                case "cb_byteOrder":
                    ComboBox cb_byteOrder = (ComboBox)control;
                    if (mExtraMBS.ByteOrder != (short)cb_byteOrder.SelectedIndex)
                        save = true;
                    mExtraMBS.ByteOrder = (short)cb_byteOrder.SelectedIndex;
                    break;
                case "cb_media":
                    ComboBox cb_media = (ComboBox)control;
                    if (mExtraMBS.Media != (short)cb_media.SelectedIndex)
                        save = true;
                    mExtraMBS.Media = (short)cb_media.SelectedIndex;
                    break;
                case "cb_conType":
                    ComboBox cb_conType = (ComboBox)control;
                    if (mExtraMBS.ConnectionType != (short)cb_conType.SelectedIndex)
                        save = true;
                    mExtraMBS.ConnectionType = (short)cb_conType.SelectedIndex;
                    break;
                case "cb_baudrate":
                    ComboBox cb_baudrate = (ComboBox)control;
                    // Baud rate, data bits and stop bits are read from the combo's displayed text
                    // as numbers, not from its selected index.
                    if (mExtraMBS.BaudRate != Convert.ToInt32(cb_baudrate.Text))
                        save = true;
                    mExtraMBS.BaudRate = Convert.ToInt32(cb_baudrate.Text);
                    break;
                case "cb_dataBits":
                    ComboBox cb_dataBits = (ComboBox)control;
                    if (mExtraMBS.DataBits != Convert.ToInt32(cb_dataBits.Text))
                        save = true;
                    mExtraMBS.DataBits = Convert.ToInt32(cb_dataBits.Text);
                    break;
                case "cb_parity":
                    ComboBox cb_parity = (ComboBox)control;
                    if (mExtraMBS.Parity != cb_parity.SelectedIndex)
                        save = true;
                    mExtraMBS.Parity = cb_parity.SelectedIndex;
                    break;
                case "cb_stopBits":
                    ComboBox cb_stopBits = (ComboBox)control;
                    if (mExtraMBS.StopBits != Convert.ToInt32(cb_stopBits.Text))
                        save = true;
                    mExtraMBS.StopBits = Convert.ToInt32(cb_stopBits.Text);
                    break;
                case "cb_dataType":
                    ComboBox cb_dataType = (ComboBox)control;
                    // Each data type index applies a fixed preset of data bits, stop bits and
                    // parity (for example, index 3 gives 8, 2 and 0). save is set even for an
                    // index outside 0 to 3, where nothing changes.
                    if (cb_dataType.SelectedIndex == 0)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 0;
                    }
                    else if (cb_dataType.SelectedIndex == 1)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 2;
                    }
                    else if (cb_dataType.SelectedIndex == 2)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 1;
                    }
                    else if (cb_dataType.SelectedIndex == 3)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 2;
                        mExtraMBS.Parity = 0;
                    }
                    save = true;
                    break;
                case "nb_slaveNumber":
                    NumericUpDown nb_slaveNumber = (NumericUpDown)control;
                    // The decimal Value is compared before being cast to int, so a fractional
                    // value counts as a change.
                    if (nb_slaveNumber.Value != mExtraMBS.SlaveNumber)
                        save = true;
                    mExtraMBS.SlaveNumber = (int)nb_slaveNumber.Value;
                    break;
                case "nb_tcpPort":
                    NumericUpDown nb_tcpPort = (NumericUpDown)control;
                    if (nb_tcpPort.Value != mExtraMBS.TcpPort)
                        save = true;
                    mExtraMBS.TcpPort = (int)nb_tcpPort.Value;
                    break;
                case "nb_keepAlive":
                    NumericUpDown nb_keepAlive = (NumericUpDown)control;
                    if (nb_keepAlive.Value != mExtraMBS.KeepAlive)
                        save = true;
                    mExtraMBS.KeepAlive = (int)nb_keepAlive.Value;
                    break;
                case "rb_updateCOV":
                    // This case casts sender directly to RadioButton rather than using the Control
                    // variable.
                    RadioButton rb_updateCOV = (RadioButton)sender;
                    if (mExtraMBS.IsUpdateCOV != rb_updateCOV.Checked)
                        save = true;
                    mExtraMBS.IsUpdateCOV = rb_updateCOV.Checked;
                    break;
                case "cb_analogFormat":
                    ComboBox cb_analogFormat = (ComboBox)control;
                    if (mExtraMBS.FormatExtra != cb_analogFormat.SelectedIndex)
                        save = true;
                    mExtraMBS.FormatExtra = cb_analogFormat.SelectedIndex;
                    break;
                case "cb_baseRegister":
                    ComboBox cb_baseRegister = (ComboBox)control;
                    if ((int)mExtraMBS.RegisterBase != cb_baseRegister.SelectedIndex)
                        save = true;
                    mExtraMBS.RegisterBase = (Protocols.MB.ModbusBase)cb_baseRegister.SelectedIndex;
                    break;
            }
            if (save)
                UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Runs a full project check (firstError starting at -1, DHCP off) before showing the
        /// summary. On failure it shows the error with firstError + 1 and returns. A PreXBLActions
        /// failure is only logged, and the summary still opens.
        /// </summary>
        private void ViewMBSSummary(object sender, EventArgs e)
        {
            int firstError = -1;
            ErrorCheckProject error;
            bool showWarning;
            string errorMessage, warningMessage;
            if (!CheckProject(ref firstError, false, out error, out errorMessage, out showWarning, out warningMessage))
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + errorMessage + ". " + Properties.Resources.message_CheckObject + " " + (firstError + 1), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (!PreXBLActions(out errorMessage))
            {
                SessionLog.WriteError(errorMessage, 0);
            }

            using (frmExtraSummary frmExSum = new frmExtraSummary(this))
            {
                frmExSum.StartPosition = FormStartPosition.CenterParent;
                frmExSum.ShowDialog();
            }
        }

        /// <summary>
        /// This handler and those after it through ManageMstpTimeouts only forward the form's
        /// request to the matching mInternal method. ManageSchedulers calls ManageSchedules.
        /// </summary>
        private void ManageMultistateValues(object sender, EventArgs e)
        {
            mInternal.ManageMultistateValues();
        }

        private void ManageBinaryValues(object sender, EventArgs e)
        {
            mInternal.ManageBinaryValues();
        }

        private void ManageNotificationClass(object sender, EventArgs e)
        {
            mInternal.ManageNotificationClass();
        }

        private void ManageCalendars(object sender, EventArgs e)
        {
            mInternal.ManageCalendars();
        }

        private void ManageSchedulers(object sender, EventArgs e)
        {
            mInternal.ManageSchedules();
        }

        private void ManageTrendLogs(object sender, EventArgs e)
        {
            mInternal.ManageTrendLogs();
        }

        private void ManageBacDescription(object sender, EventArgs e)
        {
            mInternal.ManageBacDescription();
        }

        private void ManageMstpTimeouts(object sender, EventArgs e)
        {
            mInternal.ManageMstpTimeouts();
        }

        /// <summary>
        /// Shows object information for the internal side as a modal dialog centred on its parent.
        /// The using block disposes the dialog when it closes.
        /// </summary>
        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            using (frmObjectsInfo frmObjInfo = new frmObjectsInfo(mInternal))
            {
                frmObjInfo.StartPosition = FormStartPosition.CenterParent;
                frmObjInfo.ShowDialog();
            }
        }
        #endregion FORM

        #region COLS
        /// <summary>
        /// Internal columns are numbered from 0, and external ones continue after the internal
        /// ColumnsCount. For example, with 3 internal columns, the first external column is
        /// reported as 3.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int countCols = 0;
            // INTERNAL VALUE OPTION COL
            mInternal.GetVisibleColumns(visibleCols, countCols);
            countCols += mInternal.ColumnsCount;
            // EXTERNAL VALUE OPTION COL
            mExternal.GetVisibleColumns(visibleCols, countCols);
            return visibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            // Gives an empty list when conversions are disabled.
            if (ConversionsEnabled())
            {
                cols.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return cols;
        }

        public override List<DataGridViewColumn> GetExtraColumnHeaders()
        {
            return mExtraMBS.GetExtraCols();
        }
        #endregion COLS

        #region PUBLIC
        public override void LoadInternalConfigOptions(Control _form)
        {
            // MS/TP is disabled when there are several DALI ports or for the BRARETIX OEM code.
            // This method never sets it back to false.
            if (mExternal.PortsList.Count > 1 || JalvirixOem.Code == OemCode.BRARETIX)
            {
                mInternal.MstpDisabled = true;
            }
            mInternal.LoadFormOptions((Form)_form);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalDali frm = (frmExternalDali)_form;
            // Passes the comm object stored by InitializeExternalComms, so that call is expected
            // to come first.
            mExternal.LoadFormOptions(frm, _mComm);
        }

        public override void LoadExtraConfigOptions(Control _formInternal)
        {
            frmInternalMBS _form = (frmInternalMBS)_formInternal;
            mExtraMBS.LoadFormOptions(_form);
        }

        public override string GetExtraTabName()
        {
            return "MBS";
        }
        #endregion PUBLIC
        /// <summary>
        /// Stores the comm object for later use by LoadExternalConfigOptions, then gives the DALI
        /// form the ECG, port and input device limits.
        /// </summary>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalDali frmDali = (frmExternalDali)frmExternal;
            _mComm = commObject;
            frmDali.InitializeComms(_mComm);
            frmDali.InitializeLicense(mExternal.MaxECG, mExternal.PortsList.Count, mExternal.MaxPorts, mExternal.MaxInputDevices);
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
        /// Hides the automatic BACnet name and instance numbering controls and subscribes to the
        /// register auto-numbering event.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        /// <summary>
        /// Register auto-numbering only needs the project marked as changed.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            UpdateNeedSave(sender, e);
        }
    }
}
