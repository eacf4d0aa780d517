/*
 * Joins a Modbus-side object model (mInternal) and a KNX-side object model (mExternal) into one
 * project whose signals appear as rows of a single grid. Each row holds the Modbus cells first,
 * then the KNX cells shifted by mInternal.ColumnsCount, then the conversion cells. The two object
 * lists are parallel: position i in MbsObjects and in KnxObjects describes the same signal, so
 * every add, delete, move, sort and import is applied to both. Grid edits flow back into the
 * models, and model events are re-raised through this project's events. Before output is
 * generated, the enabled objects are copied, renumbered and cross-linked through ExternalID, with
 * license level capping object, group address and association counts.
 */
using QuameTix.Protocols.KNX.External;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Properties;
using MetroFramework;


namespace QuameTix.Projects
{
    public class JalvirixProjectMBSKNX : IntesisProject
    {
        /// <summary>
        /// Every event of this class is invoked directly without a null check, so a handler must be
        /// subscribed before either model or a grid action fires one.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler AutoEnumKNXColMainHandler;
        public override event EventHandler UpdateColumnNameGridView;
        /// <summary>
        /// Modbus side; the length of its MbsObjects list sets the row count, and its columns come
        /// first in every grid row.
        /// </summary>
        public InternalMbs mInternal { get; set; }
        /// <summary>
        /// KNX side; KnxObjects must keep the same length and order as mInternal.MbsObjects, since
        /// positions are shared between the two lists.
        /// </summary>
        public ExternalKnx mExternal { get; set; }

		public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;

        public override AppId ApplicationID
        {
            get { return AppId.IBOX_MBS_KNX; }
        }
        /// <summary>
        /// The base constructor receives the protocol arguments, but both sides are built here as
        /// fixed Modbus and KNX instances, and initializeForm is passed through to both.
        /// </summary>
        public JalvirixProjectMBSKNX(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            mInternal = new InternalMbs(false, initializeForm, 30000, false);
            // Model events are routed to the private forwarding handlers below, and both models'
            // UpdateObjectInDataGridView share one handler, so subscribers of the project see
            // changes from either side through one event.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            mExternal = new ExternalKnx(initializeForm, DptSpecificSelection.COMMON);
            mExternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            OemCodes.Add(0);
        }

        public override bool HasS700ProjectAvailable => true;

        public override bool WiringDiagramAllowed() { return true; }
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// XML persistence is delegated whole to each side; node is passed on without ref, so a
        /// side cannot reassign the caller's variable.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Restores Modbus defaults first, then overwrites five settings from the MODBUS section of
        /// the legacy INI file, then reads the signal objects from signalsFile. Any exception from
        /// reading, extracting or converting a value skips the remaining steps; it is logged, error
        /// becomes PARSE_INT_PROTOCOL and false is returned, leaving whatever was set before the
        /// failure in place.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            try
            {
                mInternal.SetDefaultParams();
                mInternal.BaudRate = Convert.ToInt32(V4Utils.ExtractV4Value(true, iniFile.IniReadValue("MODBUS", "Baudios", "")));
                mInternal.Media = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "RS_TCP", "")));
                mInternal.ConnectionType = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "RS485", "")));
                mInternal.SlaveNumber = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "Slave", "")));
                mInternal.TcpPort = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("MODBUS", "Port", "")));
                mInternal.ParseMBSObjectsFromV4(signalsFile, externalName);
            }
            catch (Exception e)
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                SessionLog.WriteError("Error on parse int protocol", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads only the physical address from the KNX section; the three keys get fixed strings,
        /// and the KNX objects are read from the same signals file with the parser for
        /// Modbus-paired files. conversions is always returned null, whether parsing succeeds or
        /// not.
        /// </summary>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            conversions = null;
            try
            {
                mExternal.PhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(iniFile.IniReadValue("KNX", "PhyAdd", ""));
                mExternal.Key1 = "0001";
                mExternal.Key2 = "0002";
                mExternal.Key3 = "0003";
                mExternal.ParseKNXObjectsFromMBSV4(signalsFile);
            }
            catch (Exception e)
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                SessionLog.WriteError("Error on parse ext protocol", e);
                return false;
            }

            return true;
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Prepares the enabled-object lists used to build the output, then the conversion table.
        /// Any exception is logged and turned into the resource error message with a false result.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                // Both enabled lists are rebuilt from scratch on each call. Entries come only from
                // Modbus objects with IsEnabled, and the KNX object at the same position is taken
                // without checking its own Enabled flag.
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledKnxObjects = new List<KnxComObject>();
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled)
                    {
                        // The Modbus object is copied before ExternalID is changed, so the stored
                        // object keeps its value. ExternalID here temporarily records the object's
                        // position in the enabled lists, e.g. the third enabled object gets 2.
                        MbsObject obj = new MbsObject(mInternal.MbsObjects[i]);
                        obj.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(obj);
                        mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
                    }
                }

                // OrderBy is a stable sort, so sorting by Bit and then by Address leaves the list
                // ordered by Address with ties kept in Bit order. Example: (Address 10, Bit 3),
                // (10, 1), (5, 0) becomes (5, 0), (10, 1), (10, 3).
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();
                // After sorting, each Modbus object's ExternalID still holds its pre-sort
                // position, which is also where its KNX partner sits in EnabledKnxObjects. That
                // partner is replaced by a copy whose ExternalID is the Modbus object's new sorted
                // position, linking both sides. Example: an object enabled second (ExternalID 1)
                // that sorts to position 0 makes EnabledKnxObjects[1].ExternalID equal 0.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    int ExternalID = mInternal.EnabledMbsObjects[i].ExternalID;
                    if (ExternalID != -1)
                    {
                        KnxComObject knxob = new KnxComObject(mExternal.EnabledKnxObjects[ExternalID]);
                        knxob.ExternalID = (short)i;
                        mExternal.EnabledKnxObjects[ExternalID] = knxob;
                    }
                }

                // Runs only after the ExternalIDs are settled. A failure inside it is logged by
                // CreateConversionsTable itself and does not make PreXBLActions return false.
                CreateConversionsTable();
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces ActiveConversions and ActiveMappings with new lists. The Modbus side and then
        /// the KNX side append entries to the same ActiveConversions list, using the project's
        /// filters and operations. ActiveMappings stays empty here, and errors are logged and
        /// swallowed.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// Uses &amp;&amp;, so the KNX check runs only when the Modbus check passes; messageError
        /// holds the message of whichever check ran last.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a license string to four limits. A string that is not an integer is treated as
        /// 3000, and -1 also gets the 3000 limits. Any other integer not listed falls to the
        /// 100-level limits. Example: "600" sets 600 Modbus objects, 600 group addresses, 1200
        /// associations and 600 KNX objects.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            switch (int.TryParse(appLicense, out var license100) ? license100 : 3000)
            {
                case -1:
                    mInternal.MaxObjects = 3000;
                    mExternal.MaxGAddress = 3000;
                    mExternal.MaxAssociations = 6000;
                    mExternal.MaxObjects = 3000;
                    break;
                // At the 100 level the KNX object limit is 250, above the 100 Modbus objects; the
                // default branch uses the same four values.
                case 100:
                    mInternal.MaxObjects = 100;
                    mExternal.MaxGAddress = 100;
                    mExternal.MaxAssociations = 200;
                    mExternal.MaxObjects = 250;
                    break;
                case 250:
                    mInternal.MaxObjects = 250;
                    mExternal.MaxGAddress = 250;
                    mExternal.MaxAssociations = 500;
                    mExternal.MaxObjects = 250;
                    break;
                case 600:
                    mInternal.MaxObjects = 600;
                    mExternal.MaxGAddress = 600;
                    mExternal.MaxAssociations = 1200;
                    mExternal.MaxObjects = 600;
                    break;
                case 1200:
                    mInternal.MaxObjects = 1200;
                    mExternal.MaxGAddress = 1200;
                    mExternal.MaxAssociations = 2400;
                    mExternal.MaxObjects = 1200;
                    break;
                case 3000:
                    mInternal.MaxObjects = 3000;
                    mExternal.MaxGAddress = 3000;
                    mExternal.MaxAssociations = 6000;
                    mExternal.MaxObjects = 3000;
                    break;
                default:
                    mInternal.MaxObjects = 100;
                    mExternal.MaxGAddress = 100;
                    mExternal.MaxAssociations = 200;
                    mExternal.MaxObjects = 250;
                    break;
            }
        }

        public override int GetMaxLicense()
        {
            return 3000;
        }

        /// <summary>
        /// Counts pairs enabled on both sides by walking the parallel lists, which requires
        /// KnxObjects to be at least as long as MbsObjects.
        /// </summary>
        public override int GetActiveSignals()
        {
            int sum = 0;
            for (int j = 0; j < mInternal.MbsObjects.Count; j++)
            {
                if (mInternal.MbsObjects[j].IsEnabled && mExternal.KnxObjects[j].Enabled)
                {
                    sum++;
                }
            }
            return sum;
        }

        /// <summary>
        /// Follows the Modbus object limit set by UpdateProjectLicense, while
        /// GetMaxSignalsDisconnected stays at 3000.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }

        /// <summary>
        /// Convert.ToInt32 throws on a non-numeric string, unlike the TryParse in
        /// UpdateProjectLicense. Values outside the five listed levels, -1 included, return "-".
        /// </summary>
        internal static string GetLicenseComment(string license)
        {
            switch (Convert.ToInt32(license))
            {
                case 100:
                    return "Max GA=100 / Max Associations=200";
                case 250:
                    return "Max GA=250 / Max Associations=500";
                case 600:
                    return "Max GA=600 / Max Associations=1200";
                case 1200:
                    return "Max GA=1200 / Max Associations=2400";
                case 3000:
                    return "Max GA=3000 / Max Associations=6000";
                default:
                    return "-";
            }
        }

        /// <summary>
        /// Forwards with an empty string as sender, dropping the model's own sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Both models raise this with a CellModificationModel as sender; a sender of another type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel obj = (CellModificationModel)sender;
            UpdateThisSignalGridView(obj, e);
        }

        /// <summary>
        /// Passes sender and arguments through unchanged to the grid-level auto-enumeration
        /// handler; the KNX handler below does the same.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler(sender, e);
        }

	    /// <summary>
	    /// Reapplies KNX flag cells and read-only state after a row edit. The first cell holds the
	    /// 1-based signal number, so subtracting one gives the list position, e.g. row number 7
	    /// maps to MbsObjects[6]. A copy of the Modbus object takes the RW text currently in the
	    /// grid, so the flags follow an edit not yet saved to the model.
	    /// </summary>
	    public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            int index = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            MbsObject mbsObject = new MbsObject(mInternal.MbsObjects[index]);
            mbsObject.ReadWrite = (MbsReadWrite)IntesisMb.GetIndexFromString(dataGridViewRow.Cells[mInternal.COL_RW].Value.ToString());

            // KNX column indexes are shifted by mInternal.ColumnsCount because the KNX cells
            // follow the Modbus cells in the row. The last argument tells the helper whether the
            // edited column was the RW column.
            JalvirixKnx.UpdateFlagsValueFromRWObject(dataGridViewRow, mbsObject.GetRwMode(), mExternal.COL_R + mInternal.ColumnsCount, mExternal.COL_T + mInternal.ColumnsCount, mExternal.COL_W + mInternal.ColumnsCount, mExternal.COL_U + mInternal.ColumnsCount, mExternal.COL_RI + mInternal.ColumnsCount, (mInternal.COL_RW == indexChanged));

            // Fixed objects lock their editable Modbus, KNX and conversion cells. This method
            // never sets cells back to writable, so a row that stops being fixed is not unlocked
            // here.
            if (mInternal.MbsObjects[index].IsFixed)
            {
                dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
                //External
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DPT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LISTENING].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_U].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_T].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_RI].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_W].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_R].ReadOnly = true;
                //Conversions
                dataGridViewRow.Cells[19].ReadOnly = true;
            }
            return dataGridViewRow;
        }

	    /// <summary>
	    /// Derives the RW mode the same way as CheckThisRowSpecific, from a copy carrying the
	    /// grid's RW text. It passes the mode to the KNX side without touching the stored Modbus
	    /// object.
	    /// </summary>
	    public override void GetRwSignalMode(DataGridViewRow dataGridViewRow)
        {
            int index = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            MbsObject mbsObject = new MbsObject(mInternal.MbsObjects[index]);
            mbsObject.ReadWrite = (MbsReadWrite)IntesisMb.GetIndexFromString(dataGridViewRow.Cells[mInternal.COL_RW].Value.ToString());

            mExternal.SetRwProject(mbsObject.GetRwMode());
        }

        /// <summary>
        /// Builds one row per Modbus object: Modbus cells, then KNX cells, then the two conversion
        /// cells. Any exception stops the build and returns false with the resource message plus
        /// the exception text, discarding rows built so far.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> dataRows = new List<DataGridViewRow>();
            try
            {
                for (int j = 0; j < mInternal.MbsObjects.Count; j++)
                {
                    DataGridViewRow dataRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataRow, j, false);
                    mExternal.PopulateRow(ref dataRow, j);

                    PopulateExtraParameters(ref dataRow, j);
                    // Virtual objects give every cell the virtual background. Otherwise cells turn
                    // white only when the second cell's value converts to true, and other rows
                    // keep their default style.
                    foreach (DataGridViewCell ogvCell in dataRow.Cells)
                    {
                        if (mInternal.MbsObjects[j].IsVirtual)
                        {
                            ogvCell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataRow.Cells[1].Value))
                        {
                            ogvCell.Style.BackColor = System.Drawing.Color.White;
                        }
                    }
                    dataRows.Add(dataRow);
                    ApplyRowVisualization(dataRow, j);
                }
            }
            catch (Exception ex)
            {
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = dataRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Appends two cells: a hidden text cell holding the encoded conversion string and a
        /// text-button cell showing the enabled label or "-". The hidden cell must sit just left of
        /// the button, because the click handler reads ColumnIndex - 1 and SaveConversionsFromRow
        /// reads the second-to-last cell.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell hidData = new DataGridViewTextBoxCell();
            hidData.Value = "";
            DataGridViewTextButtonCell textButton = new DataGridViewTextButtonCell();
            // The handler runs later, after rows may have been inserted, deleted or moved. It
            // therefore reassigns the captured i from the first cell of the first selected cell's
            // row instead of trusting the position at creation.
            textButton.ButtonClickHandler = delegate (object o, TextButton.TextButtonEventArgs e)
            {
                Control control = (Control)o;
                // The button control is expected to sit two levels below the DataGridView, so its
                // parent's parent is cast to the grid.
                var dgv = (DataGridView)control.Parent.Parent;

                DataGridViewCell oCell = dgv.SelectedCells[0];
                i = Convert.ToInt32(oCell.OwningRow.Cells[0].Value) - 1;
                // Fetch data cell for this particular oid cell.
                DataGridViewCell cell = ((DataGridView)control.Parent.Parent).Rows[oCell.RowIndex].Cells[oCell.ColumnIndex - 1];

                // The dialog edits ConversionObject wrappers, and the stored objects on both sides
                // are replaced only when the user saves.
                ConversionObject internalConv = new ConversionObject(mInternal.MbsObjects[i]);
                ConversionObject externalConv = new ConversionObject(mExternal.KnxObjects[i]);
                using (frmSelectConversion form = new frmSelectConversion(mFilters, mOperations, internalConv, externalConv,
                    Internal_Protocol.MBS, External_Protocol.KNX))
                {
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();

                    if (form.SaveResults)
                    {
                        mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], form.InternalObject);
                        mExternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.KnxObjects[i], form.ExternalObject);
                        // Any filter or operation on either side stores the encoded string and
                        // shows the enabled label. With none on both sides the hidden cell is
                        // cleared and the button shows "-".
                        if (form.InternalObject.FilterIDs.Count != 0 || form.InternalObject.OperationIDs.Count != 0 ||
                            form.ExternalObject.FilterIDs.Count != 0 || form.ExternalObject.OperationIDs.Count != 0)
                        {
                            cell.Value = JalvirixConversion.CreateStringFromConversions(form.InternalObject.FilterIDs, form.InternalObject.OperationIDs,
                                form.ExternalObject.FilterIDs, form.ExternalObject.OperationIDs);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            cell.Value = "";
                            e.Text = "-";
                        }
                        // Raised only when the dialog was saved, with an empty string as sender.
                        UpdateNeedSave("", e);
                    }
                }

                // The click is marked handled whether or not the dialog was saved.
                e.Handled = true;
            };

            // The initial cell state comes from the stored objects at the creation position i.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0 ||
                mExternal.KnxObjects[i].FilterIDs.Count != 0 || mExternal.KnxObjects[i].OperationIDs.Count != 0)
            {
                hidData.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs,
                    mExternal.KnxObjects[i].FilterIDs, mExternal.KnxObjects[i].OperationIDs);
                textButton.Value = Properties.Resources.text_enabled;
            }
            else
            {
                textButton.Value = "-";
            }
            row.Cells.Add(hidData);
            row.Cells.Add(textButton);

            // Virtual rows get a read-only conversion button.
            if (mInternal.MbsObjects[i].IsVirtual)
            {
                textButton.ReadOnly = true;
            }
        }

        /// <summary>
        /// Splits a combined grid row into its Modbus section and its KNX section and saves each to
        /// its model at the position given by the 1-based number in the first cell. Example: with
        /// 12 Modbus and 10 KNX columns, cells 0-11 go to the Modbus side and cells 12-21 to the
        /// KNX side. Conversions are saved last from the hidden cell.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow sigGridRow = new DataGridViewRow();
            int index = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            //INTERNAL
            for (int j = 0; j < mInternal.GetInternalCols().Count; j++)
            {
                // Cells are cloned because a cell that already belongs to a row cannot be added to
                // another one, and the value is assigned explicitly after cloning.
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[j].Clone();
                newCell.Value = oldDataRow.Cells[j].Value;
                sigGridRow.Cells.Add(newCell);
            }

            mInternal.SaveThisRow(sigGridRow, index);

            //EXTERNAL
            sigGridRow = new DataGridViewRow();
            for (int j = mInternal.GetInternalCols().Count; j < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; j++)
            {
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[j].Clone();
                newCell.Value = oldDataRow.Cells[j].Value;
                sigGridRow.Cells.Add(newCell);
            }

            mExternal.SaveThisRow(sigGridRow, index);

            //SAVE CONVERSIONS
            SaveConversionsFromRow(oldDataRow, index);
        }

        /// <summary>
        /// Decodes the hidden cell's conversion string four times. The first flag picks the Modbus
        /// or KNX side and the second picks filters or operations. The hidden cell is second to
        /// last because PopulateExtraParameters adds it just before the button cell. A null cell
        /// value makes ToString throw.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.MbsObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.MbsObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.KnxObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.KnxObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// With no position, or an empty list, appends a Modbus and a KNX object whose ConfigID
        /// equals the current count and returns a fully populated row; e.g. with 8 objects the new
        /// pair gets ConfigID 8 at position 8. With a position, both objects take the ConfigID
        /// after the one at indexRow and are sorted into place right behind it, and that branch
        /// returns an empty row.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow newRow;
            if (indexRow == -1 || mInternal.MbsObjects.Count == 0)
            {
                mInternal.CreateMBSObject(mInternal.MbsObjects.Count, mInternal.MbsObjects.Count, "", false);
                // New KNX objects use the 2-byte unsigned datapoint type and the fixed default
                // flags and values shown.
                mExternal.CreateKNXObject(mExternal.KnxObjects.Count, mExternal.KnxObjects.Count, "7.x: (2-byte, Unsigned Value)", "", true, true, true, false, true, true, 3, 0, 0, null, "");

                newRow = new DataGridViewRow();
                // Both populate calls resolve to the last position, since exactly one object was
                // just added to each list.
                mInternal.PopulateRow(ref newRow, mExternal.KnxObjects.Count - 1, false);
                mExternal.PopulateRow(ref newRow, mInternal.MbsObjects.Count - 1);
                PopulateExtraParameters(ref newRow, mInternal.MbsObjects.Count - 1);
            }
            else
            {
                // cfgIdx is read only after both IncrementIdxConfig calls have run, so it reflects
                // the ConfigID of the object at indexRow after that step.
                mInternal.IncrementIdxConfig(indexRow);
                mExternal.IncrementIdxConfig(indexRow);
                var cfgIdx = mInternal.MbsObjects[indexRow].ConfigID + 1;
                mInternal.CreateMBSObject(cfgIdx, cfgIdx, "", false);
                mExternal.CreateKNXObject(cfgIdx, cfgIdx, "7.x: (2-byte, Unsigned Value)", "", true, true, true, false, true, true, 3, 0, 0, null, "");
                // Sorting both lists by the same key keeps them parallel, which depends on each
                // ConfigID appearing once in each list.
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.KnxObjects = mExternal.KnxObjects.OrderBy(o => o.ConfigID).ToList();

                newRow = new DataGridViewRow();
            }


            return newRow;
        }

        /// <summary>
        /// Does nothing when indexRow is -1. Otherwise it inserts count pairs with consecutive
        /// ConfigIDs after the object at indexRow, e.g. count 3 after ConfigID 4 creates 5, 6 and
        /// 7, then sorts both lists by ConfigID.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);

                var cfgIdx = mInternal.MbsObjects[indexRow].ConfigID + 1;
                for (var i = cfgIdx; i < (cfgIdx + count); i++)
                {

                    mInternal.CreateMBSObject(i, i, "", false);
                    mExternal.CreateKNXObject(i, i, "7.x: (2-byte, Unsigned Value)", "", true, true, true, false, true, true, 3, 0, 0, null, "");
                }
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.KnxObjects = mExternal.KnxObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Removes the same position from both lists first, then has each side renumber its
        /// ConfigIDs, keeping the lists parallel.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.KnxObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Removability depends only on the Modbus object's IsFixed flag.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.MbsObjects[index].IsFixed)
            {
                return false;
            }
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        //KNX does not allow to change the color rows (only write)
        public override System.Drawing.Color GetRowForeColor(int objectIndex)
        {
            return System.Drawing.Color.Black;
        }

        /// <summary>
        /// Always reports one moved row; both sides move the same position in the same direction.
        /// </summary>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            MoveRowByOne(index, move);

            return 1;
        }

        private void MoveRowByOne(int index, SignalsMove move)
        {

            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }

        /// <summary>
        /// Checks in a fixed order and stops at the first failure: at least one enabled Modbus
        /// object, valid Modbus parameters, license limits, then each active object. The license
        /// step rebuilds the enabled lists as a side effect.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            // Check minimum objects enabled
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            // Check MB Params
            if (!mInternal.CheckMBSParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.MB.Internal.Resources.error_params;
                return false;
            }
            // Check License
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // The signal check fails whenever firstError is not -1 afterwards, so callers must
            // pass it in as -1; a failing object changes it.
            errorMessage = CheckObjects(ref firstError);
            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }

            error = ErrorCheckProject.NO_ERROR;
            return true;
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Subscribes UpdateInfoInternal on each call and turns off slave address mode on the form.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalMBS form = (frmInternalMBS)GetInternalForm();
            form.UpdateInfo += UpdateInfoInternal;
            form.SetSlaveAddressModeEnabled(false);
            return form;
        }

        /// <summary>
        /// TopLevel is cleared so the form can be hosted as a child control that fills its
        /// container.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalKnx form = (frmExternalKnx)GetExternalForm();
            form.UpdateInfo += UpdateInfoExternal;
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;

            return form;
        }

        /// <summary>
        /// Returns "0" when all active objects pass, otherwise the first error text. Modbus objects
        /// are checked as one list first, then KNX objects one by one. KNX objects are selected by
        /// looking up MbsObjects at their ConfigID, so each ConfigID must equal its partner's list
        /// position. The loop also assumes both filtered lists have the same length.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<MbsObject> activeInternalObjects = mInternal.MbsObjects.Where(x => x.IsEnabled).ToList();
            List<KnxComObject> activeExternalObjects = mExternal.KnxObjects.Where(x => mInternal.MbsObjects[x.ConfigID].IsEnabled).ToList();
            string error = mInternal.CheckProjectObjects(activeInternalObjects, ref firstError);
            if (error != "0")
            {
                return error;
            }
            for (int i = 0; i < activeInternalObjects.Count; i++)
            {
                error = mExternal.CheckProjectObjects(activeExternalObjects[i], ref firstError);
                if (error != "0")
                {
                    return error;
                }
            }
            return "0";
        }

        /// <summary>
        /// Builds the enabled lists from pairs enabled on both sides, each Modbus entry a copy
        /// numbered by its enabled position, and lets each side check its own limits against them.
        /// On success both lists are emptied again. On failure they keep their contents and the
        /// first failing side's message is returned.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledKnxObjects = new List<KnxComObject>();

            // Mount active objects list
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.KnxObjects[i].Enabled)
                {
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i])
                    { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
                    mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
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

            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledKnxObjects.Clear();
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Collects each distinct group address used by the enabled KNX objects, sending address
        /// first and then listening ones, matching on Address so the first entry seen is the one
        /// kept. The result, sorted by address, replaces GroupAddresses. It reads
        /// EnabledKnxObjects, so the enabled lists must be built first.
        /// </summary>
        private void MountGroupAddressesObject()
        {
            List<GroupAddress> addresses = new List<GroupAddress>();
            foreach (KnxComObject knxObject in mExternal.EnabledKnxObjects)
            {
                if (!addresses.Exists(x => x.Address == knxObject.SendingGA.Address))
                {
                    addresses.Add(knxObject.SendingGA);
                }
                foreach (GroupAddress ga in knxObject.ListeningGAList)
                {
                    if (!addresses.Exists(x => x.Address == ga.Address))
                    {
                        addresses.Add(ga);
                    }
                }
            }

            mExternal.GroupAddresses = addresses.OrderBy(o => o.Address).ToList();
        }

        /// <summary>
        /// Creates an association for each enabled KNX object's sending address and each of its
        /// listening addresses. GroupAddresses must already be built, because CreateAssociation
        /// looks up positions in it.
        /// </summary>
        private void MountAssociationsObject()
        {

            mExternal.Associations = new List<Association>();
            for (int i = 0; i < mExternal.EnabledKnxObjects.Count; i++)
            {
                CreateAssociation((short)i, mExternal.EnabledKnxObjects[i].SendingGA.Address);
                foreach (GroupAddress listeningGroupAddress in mExternal.EnabledKnxObjects[i].ListeningGAList)
                {
                    CreateAssociation((short)i, listeningGroupAddress.Address);
                }
            }
        }

        /// <summary>
        /// Both indexes are stored 1-based. Example: configID 0 with an address at position 2 of
        /// GroupAddresses gives GroupObjectIndex 1 and AddressIndex 3. An address missing from the
        /// list makes FindIndex return -1, giving AddressIndex 0. A pair already present is not
        /// added again.
        /// </summary>
        private void CreateAssociation(short configID, ushort address)
        {
            //Search the index for this group address
            short index = 0;
            index = (short)mExternal.GroupAddresses.FindIndex(x => x.Address == address);

            Association asc = new Association();
            asc.AddressIndex = (short)(index + 1);
            asc.GroupObjectIndex = (short)(configID + 1);

            if (!mExternal.Associations.Exists(x => (x.AddressIndex == asc.AddressIndex) && (x.GroupObjectIndex == asc.GroupObjectIndex)))
            {
                mExternal.Associations.Add(asc);
            }
        }

        private bool CheckMBMParams()
        {
            return true;
        }

	    /// <summary>
	    /// Strips up to two trailing line-end characters, so a line ending in "\r\n" loses both. A
	    /// line starting with "0" goes to the Modbus parser and any other line to the KNX parser.
	    /// On failure the line is logged and id and value become -1, while stringValue and optParam
	    /// are not reset here.
	    /// </summary>
	    public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, (line.Length - 1));
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, (line.Length - 1));
                }

                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// A columnIndex of 1 selects the Modbus side; every other column goes to the KNX side,
        /// which also receives rowIndex. Errors are logged and yield an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";

            try
            {
                //INTERNAL
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                //EXTERNAL
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(cfgId, rowIndex, value);
                }
                return line;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, 0);
                return "";
            }

        }

        /// <summary>
        /// Same column rule as CreateUpdateValueLine: column 1 asks the Modbus side, any other
        /// column the KNX side, with an empty string on error.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string valueLine;
                //INTERNAL
                if (columnIndex == 1)
                {
                    valueLine = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                //EXTERNAL
                else
                {
                    valueLine = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return valueLine;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Element 0 is the Modbus line and element 1 the KNX line. If either call throws, both
        /// elements come back empty, including one built before the failure.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string[] valueLines = new string[2];
                //INTERNAL
                valueLines[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                //EXTERNAL
                valueLines[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                return valueLines;
            }
            catch (Exception e)
            {
                string[] valueLines = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return valueLines;
            }
        }

        /// <summary>
        /// Both lists are emptied before adding, so a failing import leaves only the rows imported
        /// before the failure.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            mInternal.MbsObjects.Clear();
            mExternal.KnxObjects.Clear();
            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// Each Excel row carries Modbus cells from column 0 and KNX cells from the Modbus column
        /// count onward, and each pair is appended at the current end of its list. firstError is
        /// set before each import, so after an exception it names the failing row; after success it
        /// holds the last row index, so only the return value signals success. Rows imported before
        /// a failure stay, and the grid refresh is raised only on success.
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i;
                    //INTERNAL (= 0)
                    mInternal.ImportObjectFromExcelRow(excelRows[i], 0, mInternal.MbsObjects.Count);
                    //EXTERNAL (IP,SMS,KNX...)
                    mExternal.ImportObjectFromExcelRow(excelRows[i], mInternal.ColumnsCount, mExternal.KnxObjects.Count);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error PopulateProjectFromDataGridView", e);
                return false;
            }
            UpdateSignalsGridView("", new EventArgs());
            return true;
        }
        /// <summary>
        /// Validates an imported row section by section, using writable copies of its cells. An
        /// ERROR from the Modbus part is returned at once. Otherwise the KNX result wins, with its
        /// message, if it is numerically greater than the Modbus result. Then the conversion result
        /// wins if it is greater than the KNX result, keeping the message set so far. Otherwise the
        /// Modbus result is returned.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            //INTERNAL CHECK
            DataGridViewRow sigGridRow = new DataGridViewRow();
            for (int j = 0; j < mInternal.GetInternalCols().Count; j++)
            {
                DataGridViewCell newCell = (DataGridViewCell)row.Cells[j].Clone();
                newCell.Value = row.Cells[j].Value;
                sigGridRow.Cells.Add(newCell);
                newCell.ReadOnly = false;
            }

            RowValidation iBoxValidation = mInternal.CheckThisExcelRow(sigGridRow, out errorMessage);
            if (iBoxValidation != RowValidation.ERROR)
            {
                //EXTERNAL CHECK
                sigGridRow = new DataGridViewRow();
                for (int j = mInternal.GetInternalCols().Count; j < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; j++)
                {
                    DataGridViewCell newCell = (DataGridViewCell)row.Cells[j].Clone();
                    newCell.Value = row.Cells[j].Value;
                    sigGridRow.Cells.Add(newCell);
                    newCell.ReadOnly = false;
                }

                int indexChanged;
                string knxErrorMessage;
                RowValidation knxValidation = mExternal.CheckThisExcelRow(sigGridRow, out knxErrorMessage, out indexChanged);
                if (knxValidation > iBoxValidation)
                {
                    errorMessage = knxErrorMessage;
                    return knxValidation;
                }

                //CONVERSIONS
                RowValidation conversionValidation = CheckConversionRowIntegrity(row);
                if (conversionValidation > knxValidation)
                {
                    return conversionValidation;
                }
            }

            return iBoxValidation;
        }

        /// <summary>
        /// Imports the rows whose first cell is checked from a KNX project grid. Mode 0 appends,
        /// mode 1 clears both lists and then appends, and mode 2 updates every object with the same
        /// group address or appends when none matches. Other modes change nothing but still
        /// refresh. On any exception both lists are restored from snapshots, and the message names
        /// the failing row index when one is known.
        /// </summary>
        public override void PopulateProjectFromKNXDataGridView(DataGridView dgv, int replaceMode, Boolean descGP, Boolean descGS, Boolean descGA, Boolean descObjName, String separator, Boolean isESF)
        {
            // ToList makes a new list, so later Clear or Add calls on MbsObjects leave the
            // snapshot's contents intact.
            mInternal.MbsObjectsForRestore = new List<MbsObject>();
            mInternal.MbsObjectsForRestore = mInternal.MbsObjects.ToList();

            mExternal.KnxObjectsForRestore = new List<KnxComObject>();
            mExternal.KnxObjectsForRestore = mExternal.KnxObjects.ToList();

            int errorIndex = -1;
            try
            {
                //ADD SIGNALS
                if (replaceMode == 0)
                {
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            errorIndex = i;
                            // The Modbus object's description comes from the KNX side's
                            // description builder. Both sides append at their own current count,
                            // which keeps the new pair at the same position.
                            mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.MbsObjects.Count, isESF,
                                mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, -1));
                            mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                        }
                    }
                }
                //REPLACE ALL
                else if (replaceMode == 1)
                {
                    mInternal.MbsObjects.Clear();
                    mExternal.KnxObjects.Clear();

                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            errorIndex = i;
                            mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.MbsObjects.Count, isESF,
                                    mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, -1));
                            mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                        }
                    }
                }
                //REPLACE SAME GROUP ADDRESS
                else if (replaceMode == 2)
                {
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            errorIndex = i;
                            List<int> rowsToUpdate;
                            // The group address is read from column 4 for ESF sources and column 5
                            // otherwise.
                            if (isESF)
                            {
                                rowsToUpdate = mExternal.CheckIfGAExist(dgv.Rows[i].Cells[4].Value.ToString());
                            }
                            else
                            {
                                rowsToUpdate = mExternal.CheckIfGAExist(dgv.Rows[i].Cells[5].Value.ToString());
                            }

                            if (rowsToUpdate.Count == 0)
                            {
                                mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.MbsObjects.Count, isESF,
                                    mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, -1));
                                mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                            }
                            else
                            {
                                // One imported row updates every existing object that uses that
                                // group address.
                                foreach (var index in rowsToUpdate)
                                {
                                    mInternal.ReplaceObjectFromESFRow(dgv.Rows[i], index, isESF);
                                    mExternal.ReplaceObjectFromESFRow(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, index, isESF);
                                }
                            }

                        }
                    }
                }

                UpdateSignalsGridView("", new EventArgs());
                mInternal.MbsObjectsForRestore.Clear();
                mExternal.KnxObjectsForRestore.Clear();
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                // errorIndex is still -1 when the failure came before any checked row was
                // processed.
                if (errorIndex == -1)
                {
                    MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Properties.Resources.message_unableUpdate, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Properties.Resources.message_unableUpdateIndex + errorIndex.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                mInternal.MbsObjects = mInternal.MbsObjectsForRestore.ToList();
                mExternal.KnxObjects = mExternal.KnxObjectsForRestore.ToList();

                mInternal.MbsObjectsForRestore.Clear();
                mExternal.KnxObjectsForRestore.Clear();
            }
        }

        /// <summary>
        /// Lets the Modbus side report three flags for the form change, then raises the save,
        /// grid-rebuild and column-title events as flagged. The title event carries the address
        /// column and its new name from GetNameColumnByBase.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool hasChanged = false;
            bool hasRowsChanged = false;
            bool hasToResetHeaders = false;
            mInternal.UpdateInfoInternal(sender, e, ref hasChanged, ref hasRowsChanged, ref hasToResetHeaders);
            if (hasChanged)
            {
                UpdateNeedSave(sender, e);
            }
            if (hasRowsChanged)
            {
                UpdateSignalsGridView("", e);
            }
            if (hasToResetHeaders)
            {
                UpdateColumnNameGridView(mInternal.COL_ADDRESS, new MyEventArgs() { Args = mInternal.GetNameColumnByBase() });
            }
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool hasChanged = false;
            mExternal.UpdateInfoExternal(sender, e, ref hasChanged);
            if (hasChanged)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Modbus column indexes are added unchanged, and KNX indexes are offset by the Modbus
        /// column count so they point into the combined row.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int idx = 0;

            mInternal.GetVisibleColumns(visibleCols, idx);

            //INTERNAL MBS
            idx += mInternal.ColumnsCount;

            //EXTERNAL KNX
            mExternal.GetVisibleColumns(visibleCols, idx);

            return visibleCols;
        }

        /// <summary>
        /// Conversion headers are added only when conversions are enabled; otherwise the list is
        /// empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> tempCols = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                tempCols.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return tempCols;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS mbsform = (frmInternalMBS)_form;
            mInternal.LoadFormOptions(mbsform);
        }

        /// <summary>
        /// Fills the KNX form from the model: the physical address as text and the
        /// extended-addresses flag.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalKnx knxform = (frmExternalKnx)_form;
            knxform.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mExternal.PhysicalAddress);
            knxform.cb_useExtAddresses.Checked = mExternal.UseExtendedAddresses;
        }

        /// <summary>
        /// Returns the next flag value for a KNX flag button, passing the column index relative to
        /// the KNX section. The test uses &gt;, so Modbus columns and the column equal to the
        /// Modbus column count get two spaces back. value must be a string or null, or the cast
        /// throws.
        /// </summary>
        public override string GetButtonValue(object value, int columnIndex)
        {
            string out_value = "  ";
            string in_value = (string)value;
            if (columnIndex > mInternal.ColumnsCount) //External
            {
                out_value = mExternal.GetNextFlagValue(in_value, columnIndex - mInternal.ColumnsCount);
            }
            return out_value;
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
        /// Hides the cb_autoBacName and b_autoEnumBacInstance controls and subscribes both
        /// auto-enumeration handlers; calling it twice on the same control subscribes them twice.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        /// <summary>
        /// sender must be an AutoEnumStruct and e.Args[0] the selected cells, with Modbus columns
        /// starting at 0. Save is flagged only when enumeration succeeds.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct autoEnumStruct = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];

            if (!mInternal.AutoEnumRegisters(autoEnumStruct.StartIndex, autoEnumStruct.Increment, selectedCells, 0))
            {
                return;
            }

            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Same pattern for group addresses, with the KNX columns starting at the Modbus column
        /// count.
        /// </summary>
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            KnxAutoEnumStruct knxAutoEnumStruct = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mExternal.AutoEnumGroupAddresses(knxAutoEnumStruct.StartAddress, knxAutoEnumStruct.Increment, knxAutoEnumStruct.Level, selectedCells, mInternal.ColumnsCount))
            {
                return;
            }

            UpdateNeedSave(sender, e);
        }

	    /// <summary>
	    /// Swaps the displayed signal numbers of two rows after a move, writing them to both the
	    /// first cell and the first KNX cell. Example: the row shows 5 and prevRow shows 4;
	    /// afterwards the row shows 4 and prevRow shows "5" as text.
	    /// </summary>
	    public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int temp = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = temp.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = temp.ToString();
        }

        /// <summary>
        /// Columns past both sections, such as the conversion columns, allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool res = true;
            //INTERNAL
            if (columnIndex < mInternal.ColumnsCount)
            {
                res = mInternal.CheckColumnMultiselect(columnIndex);
            }
            //EXTERNAL
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                res = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            }
            return res;
        }

        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        /// <summary>
        /// The Modbus check runs for every column, and the conversion check applies only to columns
        /// past the combined Modbus and KNX count.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }

            if (columnIndex > (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count))//Conversion
            {
                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Multi-change of conversions is allowed only when both sides allow it.
        /// </summary>
        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            if (mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex))
            {
                return true;
            }

            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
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
        /// Routes validation by column section, passing KNX columns relative to their section;
        /// columns past both sections are accepted without checks.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            //INTERNAL
            if (colIndex < mInternal.ColumnsCount)
            {
                if (!mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out RowValidation validation))
                {
                    return false;
                }
            }
            //EXTERNAL
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                if (!mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out RowValidation validation))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only the KNX datapoint type column uses custom combo box drawing.
        /// </summary>
        internal override bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
        {
            //External Datapoint Type Column
            if (columnIndex == mInternal.ColumnsCount + mExternal.COL_DPT)
            {
                return true;
            }
            return false;
        }

        public override int[] GetInternalIdxToHide()
        {
            return new int[] { 8 };
        }

        //NEW TEMPLATE
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;
        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };
        /// <summary>
        /// These labels list the same five levels that UpdateProjectLicense handles by number.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false) { return new string[] { "100 points", "250 points", "600 points", "1200 points", "3000 points" }; }
        public override string[] GetOrderCodes(bool isDualTemplate = false) { return new string[] { "INMBSKNX***vv00" }; }
    }
}
