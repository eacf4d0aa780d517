/*
 * Adapts a BACnet router gateway to the shared project framework by passing almost every override
 * to one InternalBacNetRouter object, with an ExternalDummy on the other side and an InternalMbs
 * object that adds extra columns and an extra XBL node. The BacObjects list inside mInternal is
 * the shared state behind the grid rows, the active-signal count, deletions and the enabled-object
 * list that PreXBLActions rebuilds. Events raised by mInternal go back out through the base-class
 * events, and the settings form reports edits through UpdateInfoInternal, which writes them into
 * mInternal and flags a needed save. The comm object stays null until InitializeInternalComms
 * runs, so LoadInternalConfigOptions hands the form whatever has been stored by then.
 */
using ClosedXML.Excel;
using QuameTix.Forms.Controls.PsswdStrengthIndicator;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.Dummy;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using SelroTor;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public class JalvirixProjectBacNetRouter : IntesisProject
    {
        /// <summary>
        /// Holds the BACnet objects, the device settings and the column layout, and does most of
        /// the real work for this project.
        /// </summary>
        private InternalBacNetRouter mInternal;
        private ExternalDummy mExternal;
        /// <summary>
        /// Used only for the summary grid, the extra column headers and the extra XBL node.
        /// </summary>
        private InternalMbs mExtraMBS;

        /// <summary>
        /// Stays null until InitializeInternalComms stores the object that the settings form uses.
        /// </summary>
        private V6CommObject _mComm;

        public const int MAX_LENGTH_STATETEXT = 24;

        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;

        /// <summary>
        /// These three events are raised only by the private forwarding handlers below, so
        /// subscribers see the sender shown there and not the original source.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;

        public override AppId ApplicationID { get { return AppId.IBOX_BAC_RTR; } }


        /// <summary>
        /// The base receives the protocol arguments, but this class builds and uses its own
        /// internal and external objects, both created with the same initializeForm flag. Only list
        /// and save notifications from mInternal are wired up here.
        /// </summary>
        public JalvirixProjectBacNetRouter(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            mInternal = new InternalBacNetRouter(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;

            mExternal = new ExternalDummy(initializeForm);
            // Registers OEM code 0 in the base class's code list.
            OemCodes.Add(0);
        }

        public override void ParseInternalProtocol(System.Xml.XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override System.Xml.XmlElement GetInternalXMLNode(ref System.Xml.XmlElement node, System.Xml.XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override System.Xml.XmlElement GetExternalXMLNode(ref System.Xml.XmlElement node, System.Xml.XmlDocument xDoc)
        {
            // Returns no element, so the saved XML has no external protocol section.
            return null;
        }


        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            // The -1 is passed straight through to the dummy external node builder.
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            return mExtraMBS.CreateInternalXBLNode(out extraNode, out messageError);
        }

        /// <summary>
        /// Rebuilds mInternal.EnabledBacObjects from active objects only, sorts it by ObjectID,
        /// then builds the lookup, conversion, alarm/fault and state tables from it. Any exception
        /// is logged and turns into false with a resource message, and tables built before the
        /// failure stay in place. For example, active objects with ObjectIDs 7, 3 and 5 end up in
        /// the order 3, 5, 7.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Both lists are replaced on every call, so results from an earlier run never add
                // up.
                mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                mInternal.ErrorSignals = new List<BACNetSrvObject>();
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    if (mInternal.BacObjects[i].Active)
                    {
                        // Each active object is wrapped in a new BACNetSrvObject, so setting
                        // ExternalID to -1 changes that new instance and not the entry held in
                        // BacObjects.
                        BACNetSrvObject tempObject = new BACNetSrvObject(mInternal.BacObjects[i]);
                        tempObject.ExternalID = -1;
                        mInternal.EnabledBacObjects.Add(tempObject);
                    }
                }
                //Sort the signals by Internal ID
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
                //LUT for converting from one Internal Id to the other
                mInternal.FillBacOnbjectAuxTable();


                // Sorting happens before the lookup and the later tables are built, so they see
                // the list in ObjectID order.
                CreateConversionsTable();


                //Precreate the Security Offsets tables
                mInternal.CreateAlarmFaultTables();

                //Precreate the States keys
                mInternal.CreateStatesTable();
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
        /// Leaves both conversion lists empty, which matches ConversionsEnabled always returning
        /// false.
        /// </summary>
        private void CreateConversionsTable()
        {
            ActiveConversions = new List<Conversion>();
            ActiveMappings = new List<RemapLut>();
        }



        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            // The original sender is replaced by an empty string before the event is raised again.
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel, or the cast throws InvalidCastException.
            CellModificationModel clm = (CellModificationModel)sender;
            UpdateThisSignalGridView(clm, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Forces the same fixed set of columns to read-only on every call, whatever indexChanged
        /// and rowIndex are. Cells not listed keep the ReadOnly state they already had.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            //Always ReadOnly CFG ID, Description, BAC Name, Bac Type, BAC ID, Units, NC, Map Value, NumStates, Rel Default, CovIncrement
            dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_UNITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_NC].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_MAPVALUE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_NUMSTATES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RELDEFAULT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_COVINCREMENT].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per BacObjects entry, inactive ones included, so the row order matches
        /// the list index. Any exception is logged, and the method then returns false with null
        /// rows and the exception text added to the resource message.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> rowsList = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow dataRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataRow, i, _externalType, false, false, false, "");

                    //Check if rows are write enabled for colour purpouses
                    foreach (DataGridViewCell cell in dataRow.Cells)
                    {
                        // Cells[1] is read as the write-enabled flag. A null value converts to
                        // false, so the cell keeps its default colour. A string other than "True"
                        // or "False" throws FormatException, which the catch below handles.
                        if (Convert.ToBoolean(dataRow.Cells[1].Value))
                            cell.Style.BackColor = Color.White;

                    }
                    rowsList.Add(dataRow);
                    // Visual styling is applied after the row is already in the result list, and
                    // it uses the same list index i.
                    ApplyRowVisualization(dataRow, i);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = rowsList;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Joins the internal, external and extra cells for each object into one row. On any
        /// exception it logs, shows a message box over the first open form and returns an empty
        /// list instead of a partial one.
        /// </summary>
        public override List<DataGridViewRow> PopulateSummaryGridView()
        {
            List<DataGridViewRow> rowsList = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow dataRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataRow, i, _externalType, false, false, false, "");
                    mExternal.PopulateRow(ref dataRow, i);
                    mExtraMBS.PopulateExtraRow(ref dataRow, i);

                    //Add all of them
                    if (dataRow.Cells.Count == mInternal.ColumnsCount + mExternal.columnsCount + mExtraMBS.ColumnsCount)
                    {
                        //Check if rows are write enabled for colour purpouses
                        foreach (DataGridViewCell cell in dataRow.Cells)
                        {
                            if (Convert.ToBoolean(dataRow.Cells[1].Value))
                                cell.Style.BackColor = Color.White;

                        }
                        rowsList.Add(dataRow);
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.message_errorDataGrid, ex);
                MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_errorDataGrid + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                rowsList.Clear();
            }
            return rowsList;
        }

        /// <summary>
        /// Splits an edited grid row back into its internal and external parts and saves each part
        /// to its own protocol object. The list index is taken from Cells[0] and not from rowIndex.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow internalRow = new DataGridViewRow();

            // Cells[0] holds a 1-based configuration ID, so a value of "5" updates BacObjects
            // index 4.
            int bacObjListIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                // The value is assigned again after Clone so that the new cell surely carries the
                // edited value.
                newCell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(newCell);
            }

            mInternal.SaveThisRow(internalRow, bacObjListIndex);


            DataGridViewRow externalRow = new DataGridViewRow();
            // The external slice starts right after the internal columns. With 12 internal and 3
            // external columns, cells 12 to 14 are copied.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCell.Value = oldDataRow.Cells[i].Value;
                externalRow.Cells.Add(newCell);
            }
            mExternal.SaveThisRow(externalRow, bacObjListIndex);
        }

        /// <summary>
        /// An out-of-range index throws from RemoveAt before any renumbering takes place.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.BacObjects.RemoveAt(index);
            // Renumbering runs after the removal so that the remaining configuration indexes match
            // the shortened list.
            mInternal.ReorderIdxConfigs();
        }



        /// <summary>
        /// Checks only the BACnet parameters in mInternal. It never sets a warning and leaves
        /// firstError as it was, and a failure is always reported as INTERNAL.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            //Check common parameters
            if (!mInternal.CheckBacNetParams(isDHCP, ref errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }

            error = ErrorCheckProject.NO_ERROR;
            return true;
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
        /// Hides the automatic BACnet name and instance enumeration controls, since this project
        /// does not offer them.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            return stuControl;
        }

        /// <summary>
        /// Counts only objects marked Active, so the result can be lower than BacObjects.Count.
        /// </summary>
        public override int GetActiveSignals()
        {
            int res = 0;
            foreach (BACNetSrvObject mObj in mInternal.BacObjects)
            {
                if (mObj.Active)
                    res++;
            }
            return res;
        }

        public override int GetMaxSignals()
        {
            return mInternal.maxObjects;
        }

        /// <summary>
        /// Swaps the row numbers between a moved row and its neighbour, both in column 0 and in the
        /// first column after the internal columns. For example, if the row holds "4" and prevRow
        /// holds "3", the row ends up with "3" and prevRow with "4".
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int previousIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = previousIndex.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = previousIndex.ToString();

        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {

            try
            {
                // The third element must be an XblNode. A shorter list or a different type throws,
                // which is logged and returned as false.
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
            return true;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> res = new List<DataGridViewColumn>();
            // ConversionsEnabled always returns false here, so the list comes back empty.
            if (ConversionsEnabled())
                res.AddRange(JalvirixConversion.GetColumnHeaders());

            return res;
        }

        public override List<DataGridViewColumn> GetExtraColumnHeaders()
        {
            return mExtraMBS.GetExtraCols();
        }

        public override List<int> GetListVisibleCols()
        {
            List<int> lres = new List<int>();

            // The offset is zero because the internal columns come first in the grid.
            int offset = 0;
            mInternal.GetVisibleColumns(lres, offset);

            return lres;
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            // Passes whatever comm object is stored at the time, which is null if
            // InitializeInternalComms has not run yet.
            mInternal.LoadFormOptions((Form)_form, _mComm);
        }

        public override void InitializeInternalComms(V6CommObject commObject, Control frmInternal)
        {
            // The control must be a frmInternalBacnetRouter, or the cast throws
            // InvalidCastException before the comm object is stored.
            var _form = (frmInternalBacnetRouter)frmInternal;
            _mComm = commObject;
            _form.InitializeComms(_mComm);
        }



        public override void LoadExternalConfigOptions(Control _form)
        {
        }

        /// <summary>
        /// Prepares the internal settings form to sit inside a parent control. WinForms needs
        /// TopLevel set to false before a Form can be added as a child control, and Dock Fill sizes
        /// it to its host.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalBacnetRouter cf = (frmInternalBacnetRouter)GetInternalForm();
            cf.UpdateInfo += UpdateInfoInternal;
            cf.ShowObjectsInfo += ShowObjectsInfo;
            cf.TopLevel = false;
            cf.AutoScroll = true;
            cf.Dock = DockStyle.Fill;
            return cf;
        }

        public override Form LoadExternalForm()
        {
            return null;
        }

        /// <summary>
        /// Works out which setting changed from the name of the sending control. Each value is
        /// always written to mInternal, but a save is flagged only when the value differs from the
        /// stored one. Controls with names not listed here are ignored.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool _needSave = false;
            switch (control.Name)
            {
                case "tb_deviceName":
                    if (mInternal.DeviceName != control.Text)
                        _needSave = true;
                    mInternal.DeviceName = control.Text;

                    break;
                case "tb_devInstance":
                    // Text that is not a number throws FormatException from Convert.ToInt32, and
                    // this method does not catch it.
                    if (mInternal.DevInstance != Convert.ToInt32(control.Text))
                        _needSave = true;
                    mInternal.DevInstance = Convert.ToInt32(control.Text);

                    break;
                case "tb_pwd":
                    PasswordTextBox pswdControl = (PasswordTextBox)control;
                    if (mInternal.Password != pswdControl.Password)
                        _needSave = true;
                    mInternal.Password = pswdControl.Password;

                    break;
                case "cb_noPassword":
                    CheckBox cbNoPassword = (CheckBox)control;
                    if (mInternal.NoPassword != cbNoPassword.Checked)
                        _needSave = true;
                    mInternal.NoPassword = cbNoPassword.Checked;
                    break;
                case "nb_udpPort":
                    NumericUpDown nbUdp = (NumericUpDown)control;
                    if (mInternal.UdpPort != nbUdp.Value)
                        _needSave = true;
                    mInternal.UdpPort = (UInt16)nbUdp.Value;
                    // The BBMD port is kept equal to the UDP port whenever the port changes.
                    mInternal.UpdateBBMDPort(mInternal.UdpPort);
                    break;
                case "cb_networkRole":
                    ComboBox cbNetwork = (ComboBox)control;
                    // Index 1 means the device acts as BBMD, and every other index, including -1
                    // for no selection, means it does not.
                    if (cbNetwork.SelectedIndex == 1)
                    {
                        if (!mInternal.IsBBMD)
                            _needSave = true;
                        mInternal.IsBBMD = true;
                    }
                    else
                    {
                        if (mInternal.IsBBMD)
                            _needSave = true;
                        mInternal.IsBBMD = false;
                    }
                    break;
                case "nb_ipNetNumber":
                    NumericUpDown nbIPNum = (NumericUpDown)control;
                    if (mInternal.IpNetNumber != nbIPNum.Value)
                        _needSave = true;
                    mInternal.IpNetNumber = (UInt16)nbIPNum.Value;

                    break;
                case "cb_baudrate":
                    ComboBox cbBaudrate = (ComboBox)control;
                    // The baud rate is stored as the combo box index and not as a rate value.
                    if (mInternal.BaudRate != (short)cbBaudrate.SelectedIndex)
                        _needSave = true;
                    mInternal.BaudRate = (short)cbBaudrate.SelectedIndex;
                    break;
                case "nb_maxMasters":
                    NumericUpDown nbMaxMasters = (NumericUpDown)control;
                    if (mInternal.MaxMasters != nbMaxMasters.Value)
                        _needSave = true;
                    mInternal.MaxMasters = (Int16)nbMaxMasters.Value;
                    break;
                case "nb_maxFrames":
                    NumericUpDown nbMaxFrame = (NumericUpDown)control;
                    if (mInternal.MaxInfoFrames != nbMaxFrame.Value)
                        _needSave = true;
                    mInternal.MaxInfoFrames = (Int16)nbMaxFrame.Value;
                    break;
                case "nb_macAddress":
                    NumericUpDown nbMstpId = (NumericUpDown)control;
                    if (mInternal.MacAddress != nbMstpId.Value)
                        _needSave = true;
                    mInternal.MacAddress = (int)nbMstpId.Value;
                    break;
                case "nb_mstpNetNumber":
                    NumericUpDown nbMstpNet = (NumericUpDown)control;
                    if (mInternal.MstpNetNumber != nbMstpNet.Value)
                        _needSave = true;
                    mInternal.MstpNetNumber = (UInt16)nbMstpNet.Value;
                    break;
                case "dgv_bdt":
                    DataGridView dgv = (DataGridView)control;
                    // Grid edits are always passed on, but this case never sets _needSave.
                    mInternal.UpdateBDTValues(dgv);
                    break;
            }
            if (_needSave)
                UpdateNeedSave(sender, e);
        }

        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            // Shows a modal dialog, and the using block disposes of it once the dialog closes.
            using (frmObjectsInfo frm = new frmObjectsInfo(mInternal))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Removes up to two trailing carriage-return or line-feed characters, then parses the line
        /// only if it starts with "0". Other lines leave every ref argument unchanged. On an
        /// exception, id and value become -1 while optParam and stringValue keep what they had.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {

                // A line ending in "\r\n" loses the "\n" here.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                // If a terminator is still present the line ended in a two-char sequence; this
                // removes the remaining terminator character.
                // The result is what ParseInternalChangeOfValue receives.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);

                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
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
        /// Only column 2 produces a command, and it is built from the configuration ID and priority
        /// alone. The value and rowIndex arguments are not passed on, and every other column gives
        /// an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";

            try
            {
                if (columnIndex == 2)
                    line = mInternal.CreateInternalUpdateValueLine(line, cfgId, priority);

                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line = "";

                // Only column 1 asks for a value, and every other column returns an empty string.
                if (columnIndex == 1)
                    line = mInternal.CreateInternalAskValueLine(objConfigID);

                return line;

            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// On success the array holds one line, but on failure it holds two empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                string[] lines = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return lines;
            }
        }

        public override string GetExternalPrefix()
        {
            // The external prefix is taken from the internal object's secondary prefix, since the
            // external side is a dummy.
            return mInternal.GetSecondaryPrefix();
        }


        public override string GetDiagnosticInternalName()
        {
            return "BACnet Router IP";
        }

        public override string GetDiagnosticExternalName()
        {
            return "BACnet Router MSTP";
        }

        public override void UpdateProjectLicense(string appLicense)
        {

        }

        /// <summary>
        /// Returns -1 instead of a license count.
        /// </summary>
        public override int GetMaxLicense()
        {
            return -1;
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            return mInternal.CheckColumnMultiselect(columnIndex);
        }

        /// <summary>
        /// The value argument is not checked, and the result depends only on the row and column
        /// positions.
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

        public override bool ImportAvailable()
        {
            return false;
        }

        public override bool ConversionsEnabled()
        {
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }




        /// <summary>
        /// Passes the new address and DHCP state on to the BBMD settings and always reports
        /// success.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                System.Version v = new Version(connectedDevice.AppVersion);
                if (v < new System.Version("1.0.1.0"))
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true; // To prevent possible errors, this function must not block the behaviour of old devices. 

            }


        }

        /// <summary>
        /// Sends each column to the protocol object that owns it, with external columns shifted
        /// back to their own zero-based index. With 12 internal and 3 external columns, column 13
        /// becomes external column 1, and columns 15 and above are accepted without a check.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation rv;
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rv, null);
            else if (colIndex < mInternal.ColumnsCount + mExternal.columnsCount)
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rv, null);

            return true;
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override string GetInternalTabName()
        {
            return "BACnet Server";
        }

        public override string GetExternalTabName()
        {
            return "BACnet Router";
        }


        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            mInternal.GetExcelSheet(_workBookClosed);
        }

        /// <summary>
        /// Internal columns 0 to 3 are the ones reported as selectable.
        /// </summary>
        public override int[] GetInternalIdxSelectables()
        {
            return new int[] { 0, 1, 2, 3 };
        }

        public override void SetValidPasswordsTest()
        {
            mInternal.Password = "admin";
        }

        public override bool HasGatewayImage
        {
            get
            {
                return true;
            }
        }
        public override bool HasModelSelector
        {
            get
            {
                return false;
            }
        }
        public override bool HasGatewayInformation
        {
            get
            {
                return true;
            }
        }
        public override bool HasSupportedLicenses
        {
            get
            {
                return true;
            }
        }
        public override bool HasSupportedOrderCodes
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// No image path is given, even though HasGatewayImage returns true.
        /// </summary>
        public override string GetImagePath
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Offers a single license option and a single order code below, whatever isDualTemplate
        /// is.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[] { "32 devices" };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "INBACRTR***vv00" };
        }
    }



}
