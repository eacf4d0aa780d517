/*
 * Ties a BACnet server side (mInternal), a DALI side (mExternal) and an extra Modbus slave setup
 * (mExtraMBS) into one project, and sends each operation to the side that owns it. Validation
 * checks the active BACnet objects for repeated names and object IDs before the per-object field
 * checks. License checking pairs each BACnet object with the DALI object at the same list index.
 * Value lines are routed by grid column when built and by their first character when parsed. UI
 * handlers copy control values into mExtraMBS and DALI device events rebuild signal rows, and both
 * mark the project as needing a save.
 */
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using SelroTor;
using SelroTor.Enums;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali : IntesisProject
    {
        #region Base Methods

        /// <summary>
        /// Returns "0" when every active object passes, otherwise a resource message, with
        /// firstError set to the ConfigID of the first offending object. The checks run in a fixed
        /// order: repeated names, then repeated object IDs, then each object's own fields, and the
        /// first failure ends the method.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<BACNetSrvObject> enabledObjects = mInternal.BacObjects.Where(x => x.Active).ToList();

            // Skip(1) keeps only the extra members of each name group, so three objects named
            // alike give two entries and a name used once gives none.
            var dup = enabledObjects.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            if (dup.Any())
            {
                // With AutoBacName on, a shared name that comes with different prefixes is
                // accepted, and the method falls through to the object ID check.
                if (mInternal.AutoBacName)
                {
                    // Grouping is done over Name and Prefix together, so two objects fail here
                    // only if both their Name and their Prefix are equal.
                    var dupPrefix = enabledObjects.GroupBy(s => new { s.Name, s.Prefix }).SelectMany(grp => grp.Skip(1));
                    if (dupPrefix.Any())
                    {
                        firstError = dupPrefix.ElementAt(0).ConfigID;
                        return QuameTix.Projects.Internal_BAC.Resources.warning_duplicatedBacName; /*"There are duplicated BACNet names, please change at least one of these duplicated names."*/
                    }
                }
                else
                {
                    // With AutoBacName off, any repeated name fails, and the first extra copy
                    // found supplies firstError.
                    firstError = dup.ElementAt(0).ConfigID;
                    return QuameTix.Projects.Internal_BAC.Resources.warning_duplicatedBacName; /*"There are duplicated BACNet names, please change at least one of these duplicated names."*/
                }
            }

            // Take(1) keeps at most one extra copy per object ID. Only Any() and the first element
            // are used, so this gives the same outcome as taking every copy.
            dup = enabledObjects.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            if (dup.Any())
            {
                firstError = dup.ElementAt(0).ConfigID;
                return QuameTix.Projects.Internal_BAC.Resources.warning_duplicatedObjectId; /*"There are duplicated BACNet objectIDs, please change at least one of these duplicated objects."*/
            }

            //Check object fields
            try
            {
                for (int i = 0; i < enabledObjects.Count; i++)
                {
                    // firstError is passed on so the per-object check can point at the failing
                    // object. Any result other than "0" is returned at once, and later objects are
                    // not checked.
                    string retVal = mInternal.CheckProjectObjects(enabledObjects[i], ref firstError);
                    if (retVal != "0") return retVal;
                }

                return "0";
            }
            catch (Exception ex)
            {
                // Any exception in the per-object checks is logged and reported as the generic
                // collection message. firstError keeps whatever value it had when the exception
                // was thrown.
                SessionLog.WriteError(ex);
                return QuameTix.Projects.Internal_BAC.Resources.warning_generateObjectsColl; /*"Unable to generate full objects collection."*/
            }
        }

        /// <summary>
        /// Builds temporary lists of active BACnet objects and their enabled DALI partners so that
        /// both sides can check their counts against the license. Index i of BacObjects is paired
        /// with DlObjects[i], so the DALI list must have at least as many entries as the BACnet
        /// list.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledDlbjects = new List<DaliObject>();
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                {
                    // Each copy gets ExternalID equal to its position in the enabled list. For
                    // example, if only the objects at indexes 0 and 3 qualify, they get ExternalID
                    // 0 and 1.
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]) { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledDlbjects.Add(mExternal.DlObjects[i]);
                }
            }

            // When either license check fails, the method returns before the Clear calls below, so
            // the enabled lists keep their contents.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledDlbjects.Clear();
            errorMessage = "";
            return true;
        }

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Two passes remove up to two trailing line-end characters, so a line ending in
                // "\r\n" is fully trimmed.
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);
                // Lines beginning with "0" belong to the BACnet side. Every other line is parsed
                // as a DALI value.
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
                // After a parse failure, id and value are set to -1 so callers can tell that no
                // valid update was read.
                id = -1; value = -1;
            }
        }
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string createString = "";
            try
            {
                // Column 2 is the BACnet value column and takes the write priority, which defaults
                // to "16". Every other column builds a DALI line without a priority. Any exception
                // gives an empty string.
                if (columnIndex == 2)
                {
                    createString = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    createString = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return createString;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string createString;
                // Uses the same column routing as CreateUpdateValueLine: column 2 goes to BACnet,
                // any other column to DALI.
                if (columnIndex == 2)
                {
                    createString = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    createString = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return createString;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Returns the BACnet request first and the DALI request second. If either one
                // throws, both entries come back empty.
                return new string[2]
                {
                    mInternal.CreateInternalAskValueLine(objConfigID),
                    mExternal.CreateExternalAskValueLine(objConfigID)
                };
            }
            catch (Exception ex)
            {
                var emptyCreateString = new string[2] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return emptyCreateString;
            }
        }
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needSave = false;
            bool needUpdateSignals = false;
            // The BACnet side decides through the two ref flags whether the change needs a save
            // and whether the signals grid must be redrawn.
            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref needUpdateSignals);

            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
            if (needUpdateSignals)
            {
                UpdateSignalsGridView("", e);
            }
        }
        private void UpdateInfoExtraMBS(object sender, EventArgs e)
        {
            Control ctrl = (Control)sender;
            bool needSave = false;
            // Dispatches on the control's Name. Most cases compare the new value with the stored
            // one so that needSave is raised only on a real change, and then store the value
            // anyway.
            switch (ctrl.Name)
            {
                case "cb_byteOrder":
                    ComboBox cb_byteOrder = (ComboBox)ctrl;
                    if (mExtraMBS.ByteOrder != (Int16)cb_byteOrder.SelectedIndex)
                    {
                        needSave = true;
                    }
                    mExtraMBS.ByteOrder = (Int16)cb_byteOrder.SelectedIndex;
                    break;
                case "cb_media":
                    ComboBox cb_media = (ComboBox)ctrl;
                    if (mExtraMBS.Media != (Int16)cb_media.SelectedIndex)
                    {
                        needSave = true;
                    }
                    mExtraMBS.Media = (Int16)cb_media.SelectedIndex;
                    break;
                case "cb_conType":
                    ComboBox cb_conType = (ComboBox)ctrl;
                    if (mExtraMBS.ConnectionType != (Int16)cb_conType.SelectedIndex)
                    {
                        needSave = true;
                    }
                    mExtraMBS.ConnectionType = (Int16)cb_conType.SelectedIndex;
                    break;
                case "cb_baudrate":
                    ComboBox cb_baudrate = (ComboBox)ctrl;
                    // Baud rate, data bits and stop bits are read from the combo's text rather
                    // than its index, so the entries in those combos must be numeric strings.
                    if (mExtraMBS.BaudRate != Convert.ToInt32(cb_baudrate.Text))
                    {
                        needSave = true;
                    }
                    mExtraMBS.BaudRate = Convert.ToInt32(cb_baudrate.Text);
                    break;
                case "cb_dataBits":
                    ComboBox cb_dataBits = (ComboBox)ctrl;
                    if (mExtraMBS.DataBits != Convert.ToInt32(cb_dataBits.Text))
                    {
                        needSave = true;
                    }
                    mExtraMBS.DataBits = Convert.ToInt32(cb_dataBits.Text);
                    break;
                case "cb_parity":
                    ComboBox cb_parity = (ComboBox)ctrl;
                    if (mExtraMBS.Parity != cb_parity.SelectedIndex)
                    {
                        needSave = true;
                    }
                    mExtraMBS.Parity = cb_parity.SelectedIndex;
                    break;
                case "cb_stopBits":
                    ComboBox cb_stopBits = (ComboBox)ctrl;
                    if (mExtraMBS.StopBits != Convert.ToInt32(cb_stopBits.Text))
                    {
                        needSave = true;
                    }
                    mExtraMBS.StopBits = Convert.ToInt32(cb_stopBits.Text);
                    break;
                case "cb_dataType":
                    ComboBox cb_dataType = (ComboBox)ctrl;
                    // Each data type preset sets data bits, stop bits and the parity index
                    // together. Index 0 gives 8/1/0, index 1 gives 8/1/2, index 2 gives 8/1/1 and
                    // index 3 gives 8/2/0. Any other index leaves the values unchanged but still
                    // marks the project as changed.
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
                    needSave = true;
                    break;
                case "nb_slaveNumber":
                    NumericUpDown nb_slaveNumber = (NumericUpDown)ctrl;
                    // The NumericUpDown value is a decimal, so the comparison is done in decimal
                    // and the stored value is cast to int.
                    if (mExtraMBS.SlaveNumber != nb_slaveNumber.Value)
                    {
                        needSave = true;
                    }
                    mExtraMBS.SlaveNumber = (int)nb_slaveNumber.Value;
                    break;
                case "nb_tcpPort":
                    NumericUpDown nb_tcpPort = (NumericUpDown)ctrl;
                    if (mExtraMBS.TcpPort != nb_tcpPort.Value)
                    {
                        needSave = true;
                    }
                    mExtraMBS.TcpPort = (Int32)nb_tcpPort.Value;
                    break;
                case "nb_keepAlive":
                    NumericUpDown nb_keepAlive = (NumericUpDown)ctrl;
                    if (mExtraMBS.KeepAlive != nb_keepAlive.Value)
                    {
                        needSave = true;
                    }
                    mExtraMBS.KeepAlive = (Int32)nb_keepAlive.Value;
                    break;
                case "rb_updateCOV":
                    RadioButton rb_updateCOV = (RadioButton)sender;
                    if (mExtraMBS.IsUpdateCOV != rb_updateCOV.Checked)
                    {
                        needSave = true;
                    }
                    mExtraMBS.IsUpdateCOV = rb_updateCOV.Checked;
                    break;
                case "cb_analogFormat":
                    ComboBox cb_analogFormat = (ComboBox)ctrl;
                    if (mExtraMBS.FormatExtra != cb_analogFormat.SelectedIndex)
                    {
                        needSave = true;
                    }
                    mExtraMBS.FormatExtra = cb_analogFormat.SelectedIndex;
                    break;
                case "cb_baseRegister":
                    ComboBox cb_baseRegister = (ComboBox)ctrl;
                    // The combo index is cast straight to ModbusBase, so the combo items must be
                    // listed in the same order as the enum values.
                    if ((int)mExtraMBS.RegisterBase != cb_baseRegister.SelectedIndex)
                    {
                        needSave = true;
                    }
                    mExtraMBS.RegisterBase = (ModbusBase)cb_baseRegister.SelectedIndex;
                    break;
            }
            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
        }
        private void ViewMBSSummary(object sender, EventArgs e)
        {
            int firstErrorRow = -1;
            ErrorCheckProject chk;
            bool isLowLimitation;
            string limitationMessage, checkProjectError;
            // Runs the full project check first. On failure it shows the error with firstErrorRow
            // + 1, so a failure at row index 4 is reported as object 5, and the summary is not
            // opened.
            if (!CheckProject(ref firstErrorRow, false, out chk, out checkProjectError, out isLowLimitation, out limitationMessage))
            {
                MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + checkProjectError + ". " + Properties.Resources.message_CheckObject + " " + (firstErrorRow + 1), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // A failure in PreXBLActions is only logged, and the summary dialog still opens.
            if (!PreXBLActions(out checkProjectError))
            {
                SessionLog.WriteError(checkProjectError, 0);
            }
            using (frmExtraSummary f = new frmExtraSummary(this))
            {
                f.StartPosition = FormStartPosition.CenterParent;
                f.ShowDialog();
            }
        }
        /// <summary>
        /// These menu handlers each call the matching mInternal method and do not use the sender or
        /// the event args.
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
        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            // The objects info dialog is shown modally over the parent and disposed by the using
            // block when it closes.
            using (frmObjectsInfo f = new frmObjectsInfo(mInternal))
            {
                f.StartPosition = FormStartPosition.CenterParent;
                f.ShowDialog();
            }
        }

        public override List<int> GetListVisibleCols()
        {
            List<int> cols = new List<int>();
            int count = 0;
            // Internal visible columns are added with offset 0. count is passed by value, so the
            // offset is advanced here. For example, with 10 internal columns the external column
            // indexes start at 10.
            mInternal.GetVisibleColumns(cols, count);
            count += mInternal.ColumnsCount;

            mExternal.GetVisibleColumns(cols, count);
            return cols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();

            // ConversionsEnabled returns false in this class, so this method returns an empty
            // list.
            if (ConversionsEnabled())
            {
                columns.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return columns;
        }
        #endregion

        #region Config Window Methods
        public override List<DataGridViewColumn> GetExtraColumnHeaders() => mExtraMBS.GetExtraCols();
        public override void LoadInternalConfigOptions(Control _form)
        {
            // MS/TP is switched off when the device has more than one DALI port, or for the
            // BRARETIX OEM code. This is set before the form loads so the form reflects it.
            if (mExternal.PortsList.Count > 1 || JalvirixOem.Code == OemCode.BRARETIX) mInternal.MstpDisabled = true;
            mInternal.LoadFormOptions((Form)_form);
        }
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalDali f = (frmExternalDali)_form;
            mExternal.LoadFormOptions(f, _mComm);
        }
        public override void LoadExtraConfigOptions(Control _formInternal)
        {
            frmInternalMBS f = (frmInternalMBS)_formInternal;
            mExtraMBS.LoadFormOptions(f);
        }
        public override string GetExtraTabName()
        {
            return "MBS";
        }
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalDali f = (frmExternalDali)frmExternal;
            // The comm object stored here is the one LoadExternalConfigOptions later passes to the
            // DALI form. This call must therefore come first for that form to receive it.
            _mComm = commObject;
            f.InitializeComms(_mComm);
            // The DALI form is given its license limits: maximum ECGs, the current port count,
            // maximum ports and maximum input devices.
            f.InitializeLicense(mExternal.MaxECG, mExternal.PortsList.Count, mExternal.MaxPorts, mExternal.MaxInputDevices);
        }
        #endregion

        #region Signal Methods
        public override bool CheckWriteEnabledInternal(int index) => mInternal.GetWriteEnabled(index);
        public override bool CheckWriteEnabledExternal(int index) => mExternal.GetWriteEnabled(index);
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Both BACnet naming and numbering buttons are hidden for this project. The register
            // auto-numbering event is routed to AutoEnumRegister, which only marks the project as
            // unsaved.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false; //Used in protocols that add different bacIdInstances to the list.
            // A new handler is attached on every call, so passing the same control in twice makes
            // each AutoEnumRegister event fire twice.
            stuControl.AutoEnumRegister += new EventHandler<MyEventArgs>(AutoEnumRegister);
            return stuControl;
        }
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            UpdateNeedSave(sender, e);
        }
        #endregion

        #region Check Methods
        public override bool CheckDeviceMatches(List<DiscoveredDevice> discoveredDevices, ConnMode connMode, string connectDevice)
        {
            try
            {
                string connectedDeviceAppname = "";
                int connectedDeviceAppLicense = -1;
                // The expected license is the number of DALI ports times
                // SIG_BAC_DALI_LED_REFRUNNING. For example, two ports give twice that constant.
                int expDevLicense = mExternal.PortsList.Count * SIG_BAC_DALI_LED_REFRUNNING;
                switch (connMode)
                {
                    case ConnMode.USB:
                        // Over USB, the first discovered device is taken as the connected one.
                        if (discoveredDevices.Any())
                        {
                            connectedDeviceAppname = discoveredDevices[0].AppName;
                            connectedDeviceAppLicense = Convert.ToInt32(discoveredDevices[0].AppLicense);
                        }
                        break;
                    case ConnMode.IP:
                        // Only the host part before ':' of a host:port string is matched against
                        // each device's Ip.
                        string connectIP = connectDevice.Split(':')[0];
                        DiscoveredDevice myDevice = discoveredDevices.Find(x => x.Ip == connectIP);
                        if (myDevice != null)
                        {
                            connectedDeviceAppname = myDevice.AppName;
                            connectedDeviceAppLicense = Convert.ToInt32(discoveredDevices.Find(x => x.Ip == connectIP).AppLicense);
                        }
                        else
                        {
                            // If no discovered device matches the IP, the check is treated as
                            // passed. Any exception is also treated as a pass.
                            return true;
                        }
                        break;
                }
                // Any connection mode other than USB or IP reaches this call with an empty app
                // name and license -1.
                return JalvirixLicense.CheckDeviceAppname(ApplicationID, connectedDeviceAppname, connectedDeviceAppLicense, expDevLicense);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return true;
            }
        }
        /// <summary>
        /// Runs the same app name and license match as CheckDeviceMatches, then checks the device's
        /// app ID, PCB ID and platform. message is filled only when a specific mismatch is found.
        /// An unparsable appId or pcbId returns false with an empty message.
        /// </summary>
        public override bool CheckDeviceMatchesBraretix(List<DiscoveredDevice> discoveredDevices, ConnMode connMode, string connectDevice, string appId, string platform, string pcbId, out string message)
        {
            message = "";
            try
            {
                string connectedDeviceAppname = "";
                int connectedDeviceAppLicense = -1;
                int expDevLicense = mExternal.PortsList.Count * SIG_BAC_DALI_LED_REFRUNNING;
                switch (connMode)
                {
                    case ConnMode.USB:
                        if (discoveredDevices.Any())
                        {
                            connectedDeviceAppname = discoveredDevices[0].AppName;
                            connectedDeviceAppLicense = Convert.ToInt32(discoveredDevices[0].AppLicense);
                        }
                        break;
                    case ConnMode.IP:
                        string connectIP = connectDevice.Split(':')[0];
                        DiscoveredDevice myDevice = discoveredDevices.Find(x => x.Ip == connectIP);
                        if (myDevice != null)
                        {
                            connectedDeviceAppname = myDevice.AppName;
                            connectedDeviceAppLicense = Convert.ToInt32(discoveredDevices.Find(x => x.Ip == connectIP).AppLicense);
                        }
                        else
                        {
                            return true;
                        }
                        break;
                }
                if (JalvirixLicense.CheckDeviceAppname(ApplicationID, connectedDeviceAppname, connectedDeviceAppLicense, expDevLicense))
                {
                    if (!int.TryParse(appId, out int appIdInt)) return false;

                    if (!int.TryParse(pcbId, out int pcbIdInt)) return false;

                    AppId connectedDeviceAppId = (AppId)appIdInt;

                    //SCYEXP-24DALI connected to 240V version project
                    if (connectedDeviceAppId == AppId.SCY_1DALI && pcbIdInt != SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE)
                    {
                        // The message names the project template with underscores turned into
                        // hyphens and "(240V AC)" added, then the connected device's app name and
                        // its template name, each marked "(24V)".
                        message = string.Format(Properties.Resources.message_appnameChanged,
                            JalvirixLicense.GetTemplateByAppId(((int)ApplicationID).ToString(),
                            GetProjectLicense().ToString(),
                            UseSameAppId, null).Replace('_', '-') + " (240V AC)",
                            connectedDeviceAppname + " (24V)",
                            JalvirixLicense.GetTemplateAppname(connectedDeviceAppname, connectedDeviceAppLicense.ToString()).Replace('_', '-') + " (24V)"
                            );
                        return false;
                    }

                    //SCYEXP-48DALI connected to a 700 Series platform
                    if (connectedDeviceAppId == AppId.SCY_2DALI)
                    {
                        // The platform is matched as an exact, case-sensitive string.
                        if (platform == "700 Series")
                        {
                            message = Properties.Resources.message_upgradeProjectBraretix;
                            return false;
                        }
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return true;
            }
        }
        #endregion

        #region Extra Methods
        internal override int GetProjectLicense()
        {
            // Uses the same formula as the expected license in the device checks: DALI port count
            // times SIG_BAC_DALI_LED_REFRUNNING.
            return mExternal.PortsList.Count * SIG_BAC_DALI_LED_REFRUNNING;
        }
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowMulti = true;
            // BACnet columns come first, then DALI columns. Any index past both ranges, such as an
            // extra Modbus column, allows multi-change. The DALI check receives the full grid
            // index, not an offset within the DALI columns.
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowMulti = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allowMulti = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return allowMulti;
        }

        public override bool IsEnabledObject(int objectId)
        {
            //Forbidden Objects: Ecg instances set to 0 or ECG not defined
            if (mExternal.IsValidDevice(mExternal.DlObjects[objectId]))
            {
                return true;
            }
            return false;
        }
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the BACnet side validates edited values here, and both trailing options are
            // passed as false.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, false, false))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region New 5.X methods
        public override bool IsFixedRows() => true;
        public override bool ConversionsEnabled() => false;

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // Passes the new IP and DHCP state to the BACnet BBMD settings, and always reports
            // that the change was handled.
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }
        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            // The limits apply only to a connected device whose AppId equals
            // SIG_BAC_DALI_EMG_OPERATIONTIME. For any other device, false is returned and message
            // is left unchanged.
            if (connectedDevice != null && connectedDevice.IsConnected && Convert.ToInt32(connectedDevice.AppId) == SIG_BAC_DALI_EMG_OPERATIONTIME)
            {
                if (!mInternal.Media)
                {
                    message = Properties.Resources.message_low_bacip_media;
                    return true;
                }
                else if (int.TryParse(connectedDevice.PcbID, out int pcbIdInt) && pcbIdInt == SIG_BAC_DALI_GROUP_CLEARREMOVE_SCENE)
                {
                    if (mInternal.HasAdvancedFunctioanlity())
                    {
                        message = Properties.Resources.message_low_bacip_advanced;
                        return true;
                    }
                }
            }

            return false;
        }
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version deviceVersion = new Version(connectedDevice.AppVersion);
                switch (JalvirixLicense.GetCompIdFromAppName(connectedDevice.AppName))
                {
                    case AppId.IBOX_BAC_DALI:
                        if (deviceVersion < new Version("1.1.2.0")) return false;
                        break;
                    case AppId.IBOX_BACIP_DALI:
                        if (deviceVersion < new Version("1.0.2.0")) return false;
                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true;
            }
        }
        #endregion

        #region Device Event Handlers
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Args hold the port index, the ECG index and a trigger flag. A copy of the sending ECG
        /// replaces the stored entry, so later changes to the sender do not reach the project.
        /// </summary>
        private void EnableECG(object sender, EventArgs e)
        {
            var args = ((MyEventArgs)e);
            var currentPortId = (int)args.Args[0];
            var ecgId = (int)args.Args[1];
            var trigger = (bool)args.Args[2];
            var ecg = new DaliEcg((DaliEcg)sender);
            mExternal.PortsList[currentPortId].EcgList[ecgId] = ecg;
            if (ecg.Enabled)
            {
                // An enabled ECG gets its signal rows created. A disabled ECG has them deleted,
                // with -1 as the last argument.
                CreateDeviceSignals(currentPortId, ecg, ecgId);
            }
            else
            {
                DeleteECGSignals(currentPortId, ecg, -1);
            }
            // With trigger false, the save flag and grid refresh are skipped, so several changes
            // can be applied before a single refresh.
            if (trigger)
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
        /// Args hold the port index, the input device index, the instance index and a trigger flag.
        /// The stored instance is replaced by a copy of the sender.
        /// </summary>
        private void EnableInstance(object sender, EventArgs e)
        {
            var args = ((MyEventArgs)e);
            var currentPortId = (int)args.Args[0];
            var deviceId = (int)args.Args[1];
            var instanceId = (int)args.Args[2];
            var trigger = (bool)args.Args[3];
            var instance = new DaliInstance((DaliInstance)sender);
            mExternal.PortsList[currentPortId].InputDeviceList[deviceId].Instances[instanceId] = instance;
            if (instance.Enabled)
            {
                CreateInstanceSignals(currentPortId, deviceId, instance);
            }
            else
            {
                DeleteInstanceSignals(currentPortId, deviceId, instance, -1);
                // After an instance's signals are deleted, the port's input devices are
                // initialized again with only the port index as argument.
                InitializeInputDevices(mExternal.PortsList[currentPortId].InputDeviceList, new MyEventArgs(new object[] { currentPortId }));
            }
            if (trigger)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        private void RemoveECG(object sender, MyEventArgs e)
        {
            // Args hold the port index and a trigger flag. The ECG's signals and stored addresses
            // are removed, and the ECG itself is deleted from its port.
            var ecg = new DaliEcg((DaliEcg)sender);
            MyEventArgs args = e;
            var currentPortId = (int)args.Args[0];
            var trigger = (bool)args.Args[1];
            DeleteECGSignals(currentPortId, ecg, -1);
            mExternal.DeleteECG(currentPortId, ecg);
            RemoveSignalsFromAddressesStorer(DaliSignalType.ECG, currentPortId, ecg.Index, -1, -1);

            // Every enabled ECG whose Index is equal to or greater than the removed ECG's Index
            // has its signals deleted, using Index + 1 as the last argument, and rebuilt from its
            // list position i. For example, removing the ECG with Index 3 rebuilds every enabled
            // ECG now at Index 3 or higher.
            for (int i = 0; i < mExternal.PortsList[currentPortId].EcgList.Count; i++)
            {
                if (mExternal.PortsList[currentPortId].EcgList[i].Index >= ecg.Index && mExternal.PortsList[currentPortId].EcgList[i].Enabled)
                {
                    DeleteECGSignals(currentPortId, mExternal.PortsList[currentPortId].EcgList[i], mExternal.PortsList[currentPortId].EcgList[i].Index + 1);
                    CreateDeviceSignals(currentPortId, mExternal.PortsList[currentPortId].EcgList[i], i);
                }
            }

            if (trigger)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        #endregion
    }
}
