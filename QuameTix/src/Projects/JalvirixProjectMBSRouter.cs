/*
 * Builds a Modbus project in which the internal side (InternalMbs) and the external side
 * (ExternalMBSRouter) each hold a list of objects, and each index pairs an internal object with an
 * external one. XML and XBL export and import are handed to the two sides, while this class keeps
 * both lists in step: it renumbers the enabled objects before export, deletes rows from both
 * lists, splits grid rows between the two sides, and rebuilds the fixed set of eight signals when
 * a project is older than the software. Form controls send their changes through
 * UpdateInfoInternal and UpdateInfoExternal into the two sides' settings, and any real change
 * raises UpdateNeedSave. Change-of-value lines are sent to one side or the other by their first
 * character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Projects.Internal_MBS;
using QuameTix.Protocols;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.MB.Router;

namespace QuameTix.Projects
{
    // MBS project.
    public class JalvirixProjectMBSRouter : IntesisProject
    {
        /// <summary>
        /// Internal side: its MbsObjects list runs parallel to mExternal._mbsObjects, so index i on
        /// one side belongs with index i on the other. Every method that adds, removes or reorders
        /// objects has to do the same to both lists.
        /// </summary>
        InternalMbs mInternal;
        /// <summary>
        /// External side, paired index by index with mInternal.MbsObjects.
        /// </summary>
        ExternalMBSRouter mExternal;

        // Error Handlers.
        private const string ERROR_MAXOBJECTS = "MAXOBJECTS";

        /// <summary>
        /// String length passed to every internal object created in InitializeSignals.
        /// </summary>
        public const int MAX_LENGTH_STRING = 32;

        //max password length
        public const int MAX_LENGTH_PWD = 20;
        /// <summary>
        /// Constructor method.
        /// </summary>
        /// <param name="_internal"></param>
        /// <param name="_external"></param>
        public JalvirixProjectMBSRouter(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The internal side's events are forwarded to this project's own grid events by the
            // three private handlers below, so the grid refreshes whenever the internal side
            // raises them.
            mInternal = new InternalMbs(false, initializeForm, 30000, false);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            // Built after the internal side; neither constructor call depends on the other.
            mExternal = new ExternalMBSRouter(initializeForm, true);
            // Registers OEM code 0 for this project.
            OemCodes.Add(0);
        }

        /// <summary>
        /// Raised by UpdateSignals with an empty string as sender.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        /// <summary>
        /// Raised by UpdateThisSignal with the CellModificationModel as sender.
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;
        /// <summary>
        /// Raised by the form handlers and the conversion dialog, and only after a setting or
        /// conversion has really changed.
        /// </summary>
        public override event EventHandler UpdateNeedSave;
        /// <summary>
        /// Relays the internal side's AutoEnumRegistersHandler event with the same sender and
        /// arguments.
        /// </summary>
        public override event EventHandler AutoEnumColMainHandler;

        public override AppId ApplicationID { get { return AppId.IBOX_MBS_ROUTER; } }

        /// <summary>
        /// Parses a XCB node into an Internal_MBS object.
        /// </summary>
        /// <param name="node"></param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            // The internal side reads the node on its own; this class adds nothing.
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Parses a XCB node into an ExternalMBSRouter object.
        /// </summary>
        /// <param name="node"></param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            // The router side reads the node on its own; this class adds nothing.
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Gets the complete XML Node of internal protocol and its configuration.
        /// </summary>
        /// <returns></returns>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The node argument is passed by value here, so only the returned element carries the
            // internal side's output.
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Gets the complete XML Node of external protocol and its configuration.
        /// </summary>
        /// <returns></returns>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The node argument is passed by value here, so only the returned element carries the
            // router side's output.
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Creates the internal XBL node.
        /// </summary>
        /// <returns></returns>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            // Success flag, node and message all come from the internal side unchanged.
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Creates the external XBL node.
        /// </summary>
        /// <returns></returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            // Passes -1 as the router side's extra argument; its meaning is decided by
            // ExternalMBSRouter.
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Actions taken right before internal and external XBL nodes are exported.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            // Starts empty so that callers see no message when the method succeeds.
            messageError = "";

            // Any exception during the rebuild is logged, and the method then returns false with a
            // resource message.
            try
            {
                // Both enabled lists are rebuilt from scratch on every export, so nothing left
                // over from an earlier export remains.
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal._enabledMbsObjects = new List<MbsRouterObject>();

                // Walks the full internal list and uses the same index i on the external list,
                // which relies on the two lists being parallel.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled)
                    {
                        // A new MbsObject is built from the stored one and is given the
                        // ExternalID, not the stored entry.
                        MbsObject mbsObject = new MbsObject(mInternal.MbsObjects[i]);
                        // ExternalID first holds the object's position in the enabled lists before
                        // sorting. Example: with objects 0 and 2 enabled and object 1 disabled,
                        // object 0 gets 0 and object 2 gets 1, which matches their positions in
                        // mExternal._enabledMbsObjects.
                        mbsObject.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(mbsObject);
                        // The external partner is added at the same position as its internal copy,
                        // so both enabled lists keep the same order before sorting.
                        mExternal._enabledMbsObjects.Add(mExternal._mbsObjects[i]);
                    }
                }

                // OrderBy is a stable sort, so sorting by Bit and then by Address gives an order
                // by Address with Bit breaking ties. Reversing the two lines would make Bit the
                // main key.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                // After this sort only the internal enabled list is reordered; the external
                // enabled list stays in its old order, and the loop below links the two.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                // For each sorted internal object, ExternalID still gives its old position, which
                // is where its external partner sits. That partner receives the sorted position i.
                // Example: enabled A at address 5 (ExternalID 0) and B at address 2 (ExternalID 1)
                // sort to B, A. External[1] then gets 0 and External[0] gets 1.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    var index = mInternal.EnabledMbsObjects[i].ExternalID;

                    if (index != -1)
                    {
                        // The external entry is replaced by a new MbsRouterObject built from it,
                        // not changed where it stands.
                        MbsRouterObject mbsRouterObject = new MbsRouterObject(mExternal._enabledMbsObjects[index]);
                        mbsRouterObject.ExternalID = (short)i;
                        mExternal._enabledMbsObjects[index] = mbsRouterObject;
                    }
                }

                // Runs after the enabled lists are built, so both sides can build their conversion
                // entries from the export state.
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
        /// Rebuilds ActiveConversions and ActiveMappings and lets each side add its entries to the
        /// same list, internal first, then external. Errors are only logged, so PreXBLActions still
        /// reports success when this step fails.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();

                // The internal side's conversions come first in ActiveConversions, and the
                // external side's follow them.
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// Actions taken right after internal and external XBL nodes are exported.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            // No work is needed after export, so this always reports success with an empty
            // message.
            messageError = "";
            return true;
        }

        /// <summary>
        /// Change license depending on the objects added.
        /// </summary>
        /// <param name="appLicense"></param>
        public override void UpdateProjectLicense(String appLicense)
        {
        }

        /// <summary>
        /// Gets the maximum allowed objects.
        /// </summary>
        /// <returns></returns>
        public override int GetMaxLicense()
        {
            // Returns -1 as the licence limit; GetMaxSignals gives the object limit.
            return -1;
        }

        /// <summary>
        /// Gets the number of active objects.
        /// </summary>
        /// <returns></returns>
        public override int GetActiveSignals()
        {
            // Counts enabled internal objects only; the external list is not looked at, because it
            // runs parallel to the internal one.
            int cont = 0;

            foreach (MbsObject mbsObject in mInternal.MbsObjects)
            {
                if (mbsObject.IsEnabled)
                    cont++;
            }

            return cont;
        }

        /// <summary>
        /// Gets the maximum allowed objects depending on the project.
        /// </summary>
        /// <returns></returns>
        public override int GetMaxSignals()
        {
            // The limit comes from the internal side's MaxObjects.
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Updates the objects in the DataGridView.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // Forwards the internal notification with an empty string as sender and the original
            // event arguments.
            UpdateSignalsGridView("", e);
        }


        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel, otherwise the cast throws
            // InvalidCastException.
            CellModificationModel cellModModel = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellModModel, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            // Passes sender and arguments through unchanged.
            AutoEnumColMainHandler(sender, e);
        }
        /// <summary>
        /// Checks the data grid view row and updates or corrects those which are necessary.
        /// </summary>
        /// <param name="dataGridViewRow"></param>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Every internal column listed here is locked on every row, so users can't edit these
            // columns in the grid. The object set is fixed and built by InitializeSignals.
            dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;

            // Returns the same row instance it was given, after changing it.
            return dataGridViewRow;
        }

        /// <summary>
        /// Gets the configuration of the signals and return a DataGridViewRow with the parsed info of the signal.
        /// </summary>
        /// <returns></returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Builds one row per internal object, in list order, so grid row i matches index i of
            // both object lists.
            List<DataGridViewRow> rowObjects = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    // The internal side fills the row's cells for object i.
                    mInternal.PopulateRow(ref row, i, false);

                    // Locks the fixed columns before colouring, so the read-only state is set on
                    // every row the grid receives.
                    CheckThisRowSpecific(row, -1);

                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Virtual objects get the virtual background on every cell. Other rows
                        // turn white only when cell 1 converts to true; otherwise they keep their
                        // default colour.
                        if (mInternal.MbsObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            cell.Style.BackColor = System.Drawing.Color.White;
                        }
                    }

                    rowObjects.Add(row);
                    // Called after the row is added to the list, and gets the object index so the
                    // base class can style the row.
                    ApplyRowVisualization(row, i);
                }
            }
            catch (Exception e)
            {
                // On any exception, rows is null and the message holds the resource text plus the
                // exception message. No partial list is returned.
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }

            rows = rowObjects;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Populates Extra Parameters lists.
        /// </summary>
        /// <param name="row">Signal DataGridViewRow.</param>
        /// <param name="i">Signal index.</param>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Creates the cell that shows, and opens, the conversion settings of object i on both
            // sides.
            DataGridViewTextButtonCell cell2 = new DataGridViewTextButtonCell();
            cell2.ButtonClickHandler =
                    (object o, TextButton.TextButtonEventArgs e) =>
                    {
                        // The handler's sender is a control inside the grid; the grid is found two
                        // parents up, and the first selected cell tells which row was clicked.
                        var selectedCell = ((DataGridView)((Control)o).Parent.Parent).SelectedCells[0];
                        // i is computed again from the clicked row's order number (column 0,
                        // counted from 1). Example: order 5 gives index 4. This ties the dialog to
                        // the row clicked, not to the index the cell had when it was created.
                        i = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;

                        // Conversion views of the paired internal and external objects, handed to
                        // the dialog for editing.
                        ConversionObject internalConversions = new ConversionObject(mInternal.MbsObjects[i]);
                        ConversionObject externalConversions = new ConversionObject(mExternal._mbsObjects[i]);

                        using (frmSelectConversion frmSelectConVal = new frmSelectConversion(mFilters, mOperations, internalConversions, externalConversions, Internal_Protocol.MBS, External_Protocol.MBSROUTER))
                        {
                            frmSelectConVal.StartPosition = FormStartPosition.CenterParent;
                            frmSelectConVal.ShowDialog();

                            // Nothing is written back unless the dialog reports that its results
                            // should be saved.
                            if (frmSelectConVal.SaveResults)
                            {
                                // The returned objects replace the stored ones at the same index
                                // on both sides, so the two lists stay parallel.
                                mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], frmSelectConVal.InternalObject);
                                mExternal._mbsObjects[i] = JalvirixConversion.ReplaceConversions(mExternal._mbsObjects[i], frmSelectConVal.ExternalObject);

                                // The cell shows the enabled text when either side has at least
                                // one filter or operation, and "-" when both sides have none.
                                if (frmSelectConVal.InternalObject.FilterIDs.Count != 0 || frmSelectConVal.InternalObject.OperationIDs.Count != 0)
                                {
                                    e.Text = Properties.Resources.text_enabled;
                                }
                                else if (frmSelectConVal.ExternalObject.FilterIDs.Count != 0 || frmSelectConVal.ExternalObject.OperationIDs.Count != 0)
                                {
                                    e.Text = Properties.Resources.text_enabled;
                                }
                                else
                                {
                                    e.Text = "-";
                                }

                                // Marks the project as needing save only when the dialog results
                                // were kept.
                                UpdateNeedSave("", e);
                            }
                        }

                        // Marks the button event as handled whether or not the dialog was saved.
                        e.Handled = true;
                    };

            // Sets the starting text with the same rule as the click handler: enabled if either
            // side has any filter or operation.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0)
            {
                cell2.Value = Properties.Resources.text_enabled;
            }
            else if (mExternal._mbsObjects[i].FilterIDs.Count != 0 || mExternal._mbsObjects[i].OperationIDs.Count != 0)
            {
                cell2.Value = Properties.Resources.text_enabled;
            }
            else
            {
                cell2.Value = "-";
            }

            row.Cells.Add(cell2);

            // Virtual objects get the cell but can't edit it.
            if (mInternal.MbsObjects[i].IsVirtual)
            {
                cell2.ReadOnly = true;
            }
        }
        /// <summary>
        /// Parses data from the data grid view row into the MAIN object.
        /// </summary>
        /// <param name="oldDataRow"></param>
        /// <param name="rowIndex"></param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Splits one grid row into an internal row and an external row: the internal columns
            // come first and the external columns straight after them.
            DataGridViewRow dataGridViewRow = new DataGridViewRow();

            // Column 0 holds the order number, counted from 1, so subtracting 1 gives the object
            // index. Example: order 1 is object 0.
            var i = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int j = 0; j < mInternal.GetInternalCols().Count; j++)
            {
                // Each cell is cloned and its value set explicitly, so the new row gets its own
                // cells while oldDataRow keeps its own.
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[j].Clone();
                cell.Value = oldDataRow.Cells[j].Value;

                dataGridViewRow.Cells.Add(cell);
            }

            // Saves the internal part before the new row is created for the external part.
            mInternal.SaveThisRow(dataGridViewRow, i);

            dataGridViewRow = new DataGridViewRow();

            // The external cells start right after the last internal column. Example: with 10
            // internal and 4 external columns, cells 10 to 13 are read.
            for (int j = mInternal.GetInternalCols().Count; j < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; j++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[j].Clone();
                cell.Value = oldDataRow.Cells[j].Value;

                dataGridViewRow.Cells.Add(cell);
            }

            // Uses the same index i as the internal save, so the paired objects are updated
            // together.
            mExternal.SaveThisRow(dataGridViewRow, i);
        }

        /// <summary>
        /// Deletes the object indicated by the index.
        /// </summary>
        public override void DeleteObject(int index)
        {
            // Removes the entry at the same index from both lists so they stay parallel. An index
            // out of range throws before anything is renumbered.
            mInternal.MbsObjects.RemoveAt(index);
            mExternal._mbsObjects.RemoveAt(index);

            // Renumbers both sides after the removal, so the order of the configs again follows
            // list positions.
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }


        /// <summary>
        /// Checks the project for errors.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Empty until a check fails; the warning outputs are never set here.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // The checks run in a fixed order and the first failure ends the method: internal
            // parameters, router parameters, the two TCP ports, and then the objects.
            if (!mInternal.CheckMBSParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = QuameTix.Protocols.MB.Internal.Resources.error_params;
                return false;
            }

            // This check reads the router parameters and reports the router's error message.
            if (!mExternal.CheckMBSParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = QuameTix.Protocols.MB.Router.Resources.error_params;
                return false;
            }

            // The internal TCP port and the router TCP port must differ, otherwise the project
            // fails with the resource message for equal ports.
            if (mInternal.TcpPort == mExternal.tcpPort)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = QuameTix.Projects.Internal_MBS.Resources.error_TCPportsEquals;
                return false;
            }

            // CheckObjects checks only enabled objects and sets firstError to the index of the
            // first failing one, or leaves it at -1.
            errorMessage = CheckObjects(ref firstError);

            // firstError stays -1 when no object check found an error.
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
            //We need to reflesh the conversion related indexes which could be shifted
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            // The external side is updated with the same filter and operation lists, after the
            // internal side.
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
            return;
        }

        /// <summary>
        /// Loads the internal form of the protocol.
        /// </summary>
        /// <returns>The form to use in the UI.</returns>
        public override Form LoadInternalForm()
        {
            // The form from the base class is cast to the internal Modbus form; any other form
            // type throws.
            Protocols.MB.Internal.frmInternalMBS frm_internal = (Protocols.MB.Internal.frmInternalMBS)GetInternalForm();
            frm_internal.UpdateInfo += UpdateInfoInternal;

            // These settings are hidden or locked for this project, so UpdateInfoInternal is not
            // reached from them through the form.
            frm_internal.SetByteOrderEnabled(false);
            frm_internal.SetAddressModeEnabled(false, true);
            frm_internal.SetCommLossEnabled(false);
            frm_internal.SetUpdateModeEnabled(false);

            frm_internal.SetRegisterBaseEnabled(false);
            frm_internal.SetSlaveAddressModeEnabled(false);
            // The register base is forced to BASE_0 whenever the form is loaded, whatever the
            // project file held.
            mInternal.RegisterBase = Protocols.MB.ModbusBase.BASE_0;

            return frm_internal;
        }

        /// <summary>
        /// Loads the external form of the protocol.
        /// </summary>
        /// <returns>The form to use in the UI.</returns>
        public override Form LoadExternalForm()
        {
            // The form from the base class is cast to the router form.
            Protocols.MB.Router.frmExternalMBSRouter frm_external = (Protocols.MB.Router.frmExternalMBSRouter)GetExternalForm();
            frm_external.UpdateInfo += UpdateInfoExternal;
            // Set up as a non-top-level form filling its container, so it can be placed inside
            // another control.
            frm_external.TopLevel = false;
            frm_external.AutoScroll = true;
            frm_external.Dock = DockStyle.Fill;

            return frm_external;
        }

        /// <summary>
        /// Checks the objects for errors and returns the index.
        /// </summary>
        /// <returns></returns>
        private string CheckObjects(ref int firstError)
        {
            // Only enabled objects are checked; disabled objects can't stop a project from
            // passing.
            List<MbsObject> mbsObjectsEnabled = mInternal.MbsObjects.Where(x => x.IsEnabled == true).ToList();
            // The internal side sets firstError and returns the message that is passed on to the
            // caller.
            string message = mInternal.CheckProjectObjects(mbsObjectsEnabled, ref firstError);
            if (message != "0")
                return message;
            else
                return "0";
        }

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Strips at most two trailing line-break characters, one at a time, so "\r\n" or
                // "\n\r" is fully removed. Example: "0;5;1\r\n" becomes "0;5;1".
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);

                // A line starting with "0" goes to the internal parser; any other line goes to the
                // router parser, which receives no string value.
                if (line.StartsWith("0"))
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                else
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
            }
            catch (Exception e)
            {
                // On any error the line is logged, and id and value are set to -1 so callers can
                // detect the failed parse.
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// The rowIndex and priority arguments are not read here.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";

            try
            {
                // Only column 1 produces an update line, built by the internal side from cfgId;
                // every other column returns "".
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }

                return line;
            }
            catch (Exception e)
            {
                // On failure an empty line is returned, the same as for an unhandled column.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return "";
            }
        }

        /// <summary>
        /// Only column 1 produces an ask line; all other columns return "".
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string askValueLine;

                if (columnIndex == 1)
                    askValueLine = mInternal.CreateInternalAskValueLine(objConfigID);

                else
                    askValueLine = "";

                return askValueLine;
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
                // On success the array holds one line, from the internal side only.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID) };
            }
            catch (Exception e)
            {
                // On failure the method returns two empty strings instead of one line.
                string[] askValueLines = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return askValueLines;
            }
        }

        /// <summary>
        /// Updates the info when some of the components change.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // Dispatches on the control's Name, so the names in the cases must match the form's
            // control names exactly; unknown names change nothing.
            Control ctrl = (Control)sender;
            bool modified = false;

            switch (ctrl.Name)
            {
                case "cb_byteOrder":
                    ComboBox _byteOrder = (ComboBox)ctrl;
                    // Each case compares before assigning, so UpdateNeedSave is raised only when
                    // the value really changes.
                    if (mInternal.ByteOrder != _byteOrder.SelectedIndex)
                    {
                        modified = true;
                    }
                    mInternal.ByteOrder = (short)_byteOrder.SelectedIndex;
                    break;

                case "cb_media":
                    ComboBox _media = (ComboBox)ctrl;
                    if (mInternal.Media != _media.SelectedIndex)
                    {
                        modified = true;
                    }
                    mInternal.Media = (short)_media.SelectedIndex;
                    break;

                case "cb_conType":
                    ComboBox _type = (ComboBox)ctrl;
                    if (mInternal.ConnectionType != _type.SelectedIndex)
                    {
                        modified = true;
                    }
                    mInternal.ConnectionType = (short)_type.SelectedIndex;
                    break;

                case "cb_baudrate":
                    ComboBox _baudrate = (ComboBox)ctrl;
                    // Baud rate, data bits and stop bits are parsed from the combo text; text that
                    // is not a number throws FormatException.
                    if (mInternal.BaudRate != Convert.ToInt32(_baudrate.Text))
                    {
                        modified = true;
                    }
                    mInternal.BaudRate = Convert.ToInt32(_baudrate.Text);
                    break;

                case "cb_dataBits":
                    ComboBox _dataBits = (ComboBox)ctrl;
                    if (mInternal.DataBits != Convert.ToInt32(_dataBits.Text))
                    {
                        modified = true;
                    }
                    mInternal.DataBits = Convert.ToInt32(_dataBits.Text);
                    break;

                case "cb_parity":
                    ComboBox _parity = (ComboBox)ctrl;
                    if (mInternal.Parity != _parity.SelectedIndex)
                    {
                        modified = true;
                    }
                    mInternal.Parity = _parity.SelectedIndex;
                    break;

                case "cb_stopBits":
                    ComboBox _stopBits = (ComboBox)ctrl;
                    if (mInternal.StopBits != Convert.ToInt32(_stopBits.Text))
                    {
                        modified = true;
                    }
                    mInternal.StopBits = Convert.ToInt32(_stopBits.Text);
                    break;

                // Each preset writes data bits, stop bits and parity together: index 0 gives
                // 8/1/0, 1 gives 8/1/2, 2 gives 8/1/1 and 3 gives 8/2/0. Any other index changes
                // nothing, but the project is still marked modified.
                case "cb_dataType":
                    ComboBox _dataType = (ComboBox)ctrl;
                    if (_dataType.SelectedIndex == 0)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 0;
                    }
                    else if (_dataType.SelectedIndex == 1)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 2;
                    }
                    else if (_dataType.SelectedIndex == 2)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 1;
                    }
                    else if (_dataType.SelectedIndex == 3)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 2;
                        mInternal.Parity = 0;
                    }
                    modified = true;
                    break;

                case "nb_slaveNumber":
                    NumericUpDown _slaveNumber = (NumericUpDown)ctrl;
                    // NumericUpDown values are decimal; the comparison is done in decimal and the
                    // stored value is cut to int.
                    if (mInternal.SlaveNumber != _slaveNumber.Value)
                    {
                        modified = true;
                    }
                    mInternal.SlaveNumber = (int)_slaveNumber.Value;
                    break;

                case "nb_tcpPort":
                    NumericUpDown _port = (NumericUpDown)ctrl;
                    if (mInternal.TcpPort != _port.Value)
                    {
                        modified = true;
                    }
                    mInternal.TcpPort = (int)_port.Value;
                    break;

                case "nb_keepAlive":
                    NumericUpDown _keepAlive = (NumericUpDown)ctrl;
                    if (mInternal.KeepAlive != _keepAlive.Value)
                    {
                        modified = true;
                    }
                    mInternal.KeepAlive = (int)_keepAlive.Value;
                    break;

                case "rb_updateCOV":
                    // Cast from sender rather than ctrl; the two refer to the same object.
                    RadioButton rb = (RadioButton)sender;
                    if (mInternal.IsUpdateCOV != rb.Checked)
                    {
                        modified = true;
                    }
                    mInternal.IsUpdateCOV = rb.Checked;
                    break;
            }

            if (modified)
                UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Updates the info when some of the components change.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            // Same pattern as UpdateInfoInternal, but for the router settings, whose fields are
            // lowercase members of ExternalMBSRouter.
            Control ctrl = (Control)sender;
            bool modified = false;

            switch (ctrl.Name)
            {
                case "cb_baudrate":
                    ComboBox _baudrate = (ComboBox)ctrl;
                    if (mExternal.baudRate != Convert.ToInt32(_baudrate.Text))
                    {
                        modified = true;
                    }
                    mExternal.baudRate = Convert.ToInt32(_baudrate.Text);
                    break;

                case "cb_dataBits":
                    ComboBox _dataBits = (ComboBox)ctrl;
                    if (mExternal.dataBits != Convert.ToInt32(_dataBits.Text))
                    {
                        modified = true;
                    }
                    mExternal.dataBits = Convert.ToInt32(_dataBits.Text);
                    break;

                case "cb_parity":
                    ComboBox _parity = (ComboBox)ctrl;
                    if (mExternal.parity != _parity.SelectedIndex)
                    {
                        modified = true;
                    }
                    mExternal.parity = _parity.SelectedIndex;
                    break;

                case "cb_stopBits":
                    ComboBox _stopBits = (ComboBox)ctrl;
                    if (mExternal.stopBits != Convert.ToInt32(_stopBits.Text))
                    {
                        modified = true;
                    }
                    mExternal.stopBits = Convert.ToInt32(_stopBits.Text);
                    break;

                // Uses the same four presets as the internal side: 8/1/0, 8/1/2, 8/1/1 and 8/2/0.
                // modified is set even when the index matches none of them.
                case "cb_dataType":
                    ComboBox _dataType = (ComboBox)ctrl;
                    if (_dataType.SelectedIndex == 0)
                    {
                        mExternal.dataBits = 8;
                        mExternal.stopBits = 1;
                        mExternal.parity = 0;
                    }
                    else if (_dataType.SelectedIndex == 1)
                    {
                        mExternal.dataBits = 8;
                        mExternal.stopBits = 1;
                        mExternal.parity = 2;
                    }
                    else if (_dataType.SelectedIndex == 2)
                    {
                        mExternal.dataBits = 8;
                        mExternal.stopBits = 1;
                        mExternal.parity = 1;
                    }
                    else if (_dataType.SelectedIndex == 3)
                    {
                        mExternal.dataBits = 8;
                        mExternal.stopBits = 2;
                        mExternal.parity = 0;
                    }
                    modified = true;
                    break;

                case "nb_timeInterFrame":
                    NumericUpDown _timeInterFrame = (NumericUpDown)ctrl;
                    if (mExternal.timeInterFrame != _timeInterFrame.Value)
                    {
                        modified = true;
                    }
                    mExternal.timeInterFrame = (int)_timeInterFrame.Value;
                    break;

                case "nb_devTimeout":
                    NumericUpDown _timeout = (NumericUpDown)ctrl;
                    if (mExternal.timeout != _timeout.Value)
                    {
                        modified = true;
                    }
                    mExternal.timeout = (int)_timeout.Value;
                    break;

                // The router TCP port set here is the one CheckProject compares with the internal
                // TCP port.
                case "nb_tcpPort":
                    NumericUpDown _port = (NumericUpDown)ctrl;
                    if (mExternal.tcpPort != _port.Value)
                    {
                        modified = true;
                    }
                    mExternal.tcpPort = (int)_port.Value;
                    break;

                case "nb_keepAlive":
                    NumericUpDown _keepAlive = (NumericUpDown)ctrl;
                    if (mExternal.keepAlive != _keepAlive.Value)
                    {
                        modified = true;
                    }
                    mExternal.keepAlive = (int)_keepAlive.Value;
                    break;
            }

            if (modified)
                UpdateNeedSave(sender, e);
        }

        public override List<int> GetListVisibleCols()
        {
            List<int> columnsVisible = new List<int>();
            // Only the internal side's visible columns are collected, starting from offset 0.
            mInternal.GetVisibleColumns(columnsVisible, 0);
            return columnsVisible;
        }

        // Returns whether the project rows are fixed or variable.
        public override bool IsFixedRows()
        {
            // Rows are fixed: the set of objects comes from InitializeSignals, not from the user.
            return true;
        }

        public override bool ImportAvailable()
        {
            return false;
        }

        public override bool ConversionsEnabled(
            )
        {
            // Conversion columns are off for this project.
            return false;
        }

        public override List<System.Windows.Forms.DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> list = new List<DataGridViewColumn>();
            // As ConversionsEnabled here returns false, the list comes back empty.
            if (ConversionsEnabled())
                list.AddRange(JalvirixConversion.GetColumnHeaders());
            return list;
        }

        public override void LoadInternalConfigOptions(System.Windows.Forms.Control _form)
        {
            frmInternalMBS form = (frmInternalMBS)_form;
            // RTU is turned off on the internal side before the form options are loaded.
            mInternal.RtuEnabled = false;
            mInternal.LoadFormOptions(form);
        }

        public override void LoadExternalConfigOptions(System.Windows.Forms.Control _form)
        {
            frmExternalMBSRouter form = (frmExternalMBSRouter)_form;
            mExternal.LoadFormOptions(form);
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            // Asks the internal side whether object index can be written.
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            // Asks the router side whether object index can be written.
            return mExternal.GetWriteEnabled(index);
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // The auto-name and auto-enumerate controls in the signals tab are hidden for this
            // project.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            return stuControl;
        }

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            //Change row order and config_id in both rows
            int tempOrder = Convert.ToInt32(dataGridViewRow.Cells[0].Value);

            //Change row order in both rows
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            // Column mInternal.ColumnsCount is the first external column and mirrors the order
            // number, so both copies are swapped. Example: moving row 3 above row 2 gives the
            // moved row 2 and the other row "3" in both columns.
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = tempOrder.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = tempOrder.ToString();
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool colAllowMulti = true;
            // The internal columns come first and then the external ones; the external index has
            // the internal column count subtracted. Columns past both sides allow multi-change.
            if (columnIndex < mInternal.ColumnsCount)
            {
                colAllowMulti = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.columnsCount)
            {
                // columnIndex has the internal column count subtracted, as ValidateCell does.
                colAllowMulti = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            }
            return colAllowMulti;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // Every object counts as enabled here, whatever its IsEnabled flag says.
            return true;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the internal side is checked, and the value argument is not passed on.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;
            return true;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < JalvirixUtils.VersioningUtils.GetSWVersion())
                return true;
            return false;
        }

        public override void RecreateSignals(Version projVersion)
        {
            // ToList snapshots both lists before InitializeSignals clears them; without the copies
            // the user's settings would be lost.
            List<MbsObject> _userMBSObjects = mInternal.MbsObjects.ToList();
            List<MbsRouterObject> _userMBSRouterObjects = mExternal._mbsObjects.ToList();

            InitializeSignals();

            // Only the IsEnabled flags from the snapshot are carried into the rebuilt objects.
            RestoreUserConfig(_userMBSObjects, _userMBSRouterObjects);
        }

        /// <summary>
        /// Replaces both lists with the fixed set of eight internal signals and eight router
        /// objects.
        /// </summary>
        private void InitializeSignals()
        {
            mInternal.MbsObjects.Clear();
            mExternal._mbsObjects.Clear();

            // currentAddress++ as the second argument is evaluated after the first argument, so
            // both get the same value and the counter then goes up by one. The eight internal
            // calls therefore use 0 to 7, and the last call does not increment.
            int i = 0, currentAddress = 0;

            //Active MBTCP connections
            mInternal.CreateMBSObject(currentAddress, currentAddress++, "Active MBTCP connections", true, MAX_LENGTH_STRING, 0, 1, -1, 0, true, false, false, -1, false, -1);

            //Tx packets
            mInternal.CreateMBSObject(currentAddress, currentAddress++, "Modbus TCP Tx Packets", true, MAX_LENGTH_STRING, 0, 3, -1, (int)MbsReadWrite.READ, true, false, false, -1, false, -1);

            //Rx packets
            mInternal.CreateMBSObject(currentAddress, currentAddress++, "Modbus TCP Rx Packets", true, MAX_LENGTH_STRING, 0, 5, -1, (int)MbsReadWrite.READ, true, false, false, -1, false, -1);

            //Tx RTU packets
            mInternal.CreateMBSObject(currentAddress, currentAddress++, "Modbus RTU Tx packets", true, MAX_LENGTH_STRING, 0, 7, -1, (int)MbsReadWrite.READ, true, false, false, -1, false, -1);

            //Rx RTU packets
            mInternal.CreateMBSObject(currentAddress, currentAddress++, "Modbus RTU Rx packets", true, MAX_LENGTH_STRING, 0, 9, -1, (int)MbsReadWrite.READ, true, false, false, -1, false, -1);

            //RTU CRC Errors
            mInternal.CreateMBSObject(currentAddress, currentAddress++, "Modbus RTU CRC Errors", true, MAX_LENGTH_STRING, 0, 11, -1, (int)MbsReadWrite.READ, true, false, false, -1, false, -1);

            //RTU Serial Timeouts
            mInternal.CreateMBSObject(currentAddress, currentAddress++, "Modbus RTU Serial Timeouts", true, MAX_LENGTH_STRING, 0, 13, -1, (int)MbsReadWrite.READ, true, false, false, -1, false, -1);

            //RTU Exception Responses
            mInternal.CreateMBSObject(currentAddress, currentAddress, "Modbus RTU Exception Responses", true, MAX_LENGTH_STRING, 0, 15, -1, (int)MbsReadWrite.READ, true, false, false, -1, false, -1);

            // The loop below resets i anyway.
            i = 0;

            // Creates eight router objects, one for each internal signal, passing index i in
            // several arguments.
            for (i = 0; i < 8; i++)
            {
                mExternal.CreateMBSObject(i, i, true, false, false, i, i, -1, false);
            }

            // Both lists are sorted by ConfigID so that index i on each side lines up again.
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal._mbsObjects = mExternal._mbsObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// For each saved pair, finds the rebuilt router object with the same SignalIndex and
        /// copies the saved IsEnabled to the internal object at that index. The saved lists must
        /// line up by position, and saved entries with no match are dropped.
        /// </summary>
        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<MbsRouterObject> _userMBSRouterObjects)
        {
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                // The external SignalIndex gives the position; the internal object at that same
                // position is updated.
                var index = mExternal._mbsObjects.FindIndex(x => x.SignalIndex == _userMBSRouterObjects[i].SignalIndex);

                if (index != -1)
                {
                    // A new MbsObject is built from the rebuilt one, with only IsEnabled taken
                    // from the saved object.
                    MbsObject mbsObject = new MbsObject(mInternal.MbsObjects[index]);
                    mbsObject.IsEnabled = _userMBSObjects[i].IsEnabled;
                    mInternal.MbsObjects[index] = mbsObject;
                }
            }
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // Row checking is done entirely by the internal side.
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // Row checking is done entirely by the router side.
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation rowValidation;

            // Internal column indexes pass straight through; external ones have the internal
            // column count subtracted. Example: with 10 internal columns, grid column 12 is
            // external column 2.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowValidation);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.columnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowValidation);
            }

            // Columns past both sides are accepted without a check.
            return true;
        }

        public override int[] GetInternalIdxToHide()
        {
            // Hides internal column index 8.
            return new int[] { 8 };
        }

        public override bool HasGatewayImage { get => true; }

        public override bool HasModelSelector { get => false; }

        public override bool HasGatewayInformation { get => true; }

        public override bool HasSupportedLicenses { get => true; }
        public override bool HasSupportedOrderCodes { get => true; }

        public override string GetImagePath { get => null; }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // A single licence option.
            return new string[] { "32 devices" };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // A single order code.
            return new string[] { "INMBSRTR***vv00" };
        }
    }
}
