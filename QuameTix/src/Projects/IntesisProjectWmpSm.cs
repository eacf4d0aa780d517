/*
 * Joins an internal WMP protocol model and an external SM protocol model into one gateway project.
 * Their object lists, mInternal.WmpObjects and mExternal.SmObjects, run in parallel: position i in
 * one describes the same signal as position i in the other, and calls such as
 * DeleteObject(ConfigID) treat ConfigID as that position. Unit edits from the external form
 * regenerate a fixed block of signals per indoor unit and one communication-error signal per used
 * outdoor unit, inserting them at computed config IDs in both lists at once. Grid columns, checks,
 * license limits and live value lines are each routed to one side or the other. Before the XBL
 * nodes are built, PreXBLActions copies the enabled objects and gives each side an external ID
 * that points at the other.
 */
using QuameTix;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.SM;
using QuameTix.Protocols.WMP;
using QuameTix.Protocols.WMP.Internal;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project type for the SM_ACN_MBS application. Most members either delegate to one side or
    /// keep the two object lists aligned after a unit changes.
    /// </summary>
    public class IntesisProjectWmpSm : IntesisProject
    {

        #region Attributes

        /// <summary>
        /// Internal side. Its WmpObjects list is kept parallel to mExternal.SmObjects by index, so
        /// every insert, delete or reorder must be applied to both lists.
        /// </summary>
        public InternalWMP mInternal { get; set; }
        /// <summary>
        /// External side. It owns UnitList, the unit records the external form edits, and every
        /// fixed signal on both sides is generated from that list.
        /// </summary>
        public ExternalSM mExternal { get; set; }

        public override AppId ApplicationID => AppId.SM_ACN_MBS;

        #endregion Attributes

        #region Constructor
        /// <summary>
        /// Creates a fresh address store and both protocol models, then forwards three internal
        /// events to this project's own events. The handlers are attached right after mInternal is
        /// built, so changes it raises later reach the grid. The form flag is passed through to
        /// both sides.
        /// </summary>
        public IntesisProjectWmpSm(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalWMP(false, initializeForm, false);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal = new ExternalSM(initializeForm);
            ConstructWMPDicationaryValues();
            OemCodes.Add(0);
        }

        /// <summary>
        /// Sets the text lists that WMPDictionary offers for the on/off, mode, fan speed and vane
        /// settings of this project.
        /// </summary>
        private void ConstructWMPDicationaryValues()
        {
            WMPDictionary.ProjectOnOff = new string[] { "OFF", "ON" };
            WMPDictionary.ProjectMode = new string[] { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
            WMPDictionary.ProjectFansp = new string[] { "AUTO", "1", "2", "3" };
            WMPDictionary.ProjectVaneUD = new string[] { "AUTO", "SWING" };
        }

        #endregion

        #region Visual

        /// <summary>
        /// Signal-spec indices, one per generated signal kind. GetSignalName and GetAllowedValues
        /// switch on them, and they are stored as SignalSpecIndex on external objects. Values 0 to
        /// 8 are used for indoor-unit signals and 9 for the outdoor-unit signal.
        /// </summary>
        private const int SIG_WMP_SM_IU_ONOFF = 0;
        private const int SIG_WMP_SM_IU_MODE_IU_AHU = 1;
        private const int SIG_WMP_SM_IU_MODE_HE = 2;
        private const int SIG_WMP_SM_IU_MODE_EHS_ERV = 3;
        private const int SIG_WMP_SM_IU_FANSPEED = 4;
        private const int SIG_WMP_SM_IU_VANEPOS = 5;
        private const int SIG_WMP_SM_IU_SETPOINT = 6;
        private const int SIG_WMP_SM_IU_AMBTEMP = 7;
        private const int SIG_WMP_SM_IU_UNIT_ERRORCODE = 8;
        private const int SIG_WMP_SM_OU_COMMERROR = 9;

        public override bool HasS700ProjectAvailable => true;

        #endregion Visual

        #region Parse

        /// <summary>
        /// Each side parses only its own XML node. Nothing here checks that the two resulting lists
        /// have the same length.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        #endregion Parse

        #region Create

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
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
        /// Prepares the enabled-only copies that the XBL builders work from. The steps run in a
        /// fixed order: collect enabled objects, build conversion tables, build the unit and device
        /// arrays, then rewrite IDs. The last step needs the enabled unit and device lists, so it
        /// must come after the others. Any exception is logged and turns into false with a resource
        /// message, and the lists may be left partly filled.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // All five lists are replaced rather than cleared, so nothing from a previous run
                // remains in them.
                mInternal.EnabledWmpObjects = new List<WmpObject>();
                mInternal.WmpEnabledDevices = new List<WmpDevice>();
                mExternal.EnabledUnitList = new List<SMUnit>();
                mExternal.EnabledOUUnits = new List<SM_OUUnit>();
                mExternal.EnabledSMObjects = new List<SMObject>();

                // First get the enabled objects
                for (int idxConfig = 0; idxConfig < mInternal.WmpObjects.Count; idxConfig++)
                {
                    // Only the WMP IsEnabled flag decides. The SM object at the same index is
                    // copied along so both enabled lists stay parallel. ExternalID temporarily
                    // holds the position in the enabled list, so the third enabled object gets 2,
                    // and the second loop uses that value to find its SM partner.
                    if (mInternal.WmpObjects[idxConfig].IsEnabled)
                    {
                        WmpObject tmp = new WmpObject(mInternal.WmpObjects[idxConfig]);
                        tmp.ExternalID = (short)mInternal.EnabledWmpObjects.Count;
                        mInternal.EnabledWmpObjects.Add(tmp);
                        mExternal.EnabledSMObjects.Add(new SMObject(mExternal.SmObjects[idxConfig]));
                    }
                }

                CreateConversionsTable();

                // Then create the arrays for units and devices
                mExternal.MountUnitsArray();
                // MountDevicesArray reads mExternal.EnabledUnitList, which was reset to empty
                // above. It therefore relies on MountUnitsArray running first.
                MountDevicesArray();

                // Then fix each enabled object with the recalculated values
                for (int idxConfig = 0; idxConfig < mInternal.EnabledWmpObjects.Count; idxConfig++)
                {
                    // Works on copies and writes the WMP copy back by index afterwards. At this
                    // point ExternalID still equals idxConfig, so tmpWMP.ExternalID selects the
                    // matching SM object.
                    WmpObject tmpWMP = new WmpObject(mInternal.EnabledWmpObjects[idxConfig]);
                    SMObject tmpSM = new SMObject(mExternal.EnabledSMObjects[tmpWMP.ExternalID]);
                    int relatRelUIdx = -1;
                    int relatRelOIdx = -1;
                    // An object belongs either to an indoor unit (UnitID set) or to an outdoor
                    // unit (OUid set), and the unit case wins if both are set. The relative index
                    // is the position among enabled units or enabled outdoor units. It stays -1
                    // for objects tied to neither.
                    if (tmpSM.UnitID != -1)
                    {
                        relatRelUIdx = JalvirixSM.GetRelativeIUIndexNotChiller(tmpSM, mExternal.EnabledUnitList);
                    }
                    else if (tmpSM.OUid != -1)
                    {
                        relatRelOIdx = JalvirixSM.GetRelativeOUIndex(tmpSM, mExternal.EnabledOUUnits);
                    }

                    // The final external ID is built from the SM object and the relative indices;
                    // the last argument tells whether the WMP command is GET_SET. The device index
                    // uses whichever relative index was found, so an outdoor-unit signal also
                    // resolves through its relative outdoor-unit index.
                    tmpWMP.ExternalID = JalvirixSM.ConstructSMExternalID(tmpSM, relatRelUIdx, relatRelOIdx, tmpWMP.Command == WmpCommand.GET_SET);
                    tmpWMP.DeviceIndex = JalvirixWmp.GetDeviceIndex(mInternal.WmpEnabledDevices, 0, (relatRelUIdx != -1 ? relatRelUIdx : relatRelOIdx));
                    mInternal.EnabledWmpObjects[idxConfig] = tmpWMP;
                    // The SM object in the enabled list receives the WMP-derived ID, not the copy
                    // tmpSM. This links both sides through the shared index idxConfig.
                    mExternal.EnabledSMObjects[idxConfig].ExternalID = JalvirixWmp.ConstructWMPExternalID(tmpWMP, idxConfig, true);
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
        /// Numbers one WMP device per enabled, non-chiller unit, in enabled-unit order, starting at
        /// 0 with no gaps. For enabled units IU, CHILLER, AHU, the IU gets device 0 and the AHU
        /// gets device 1.
        /// </summary>
        private void MountDevicesArray()
        {
            int deviceIndex = 0;
            foreach (SMUnit unit in mExternal.EnabledUnitList)
            {
                if (unit.Enabled && unit.Type != SmUnitType.CHILLER)
                {
                    mInternal.WmpEnabledDevices.Add(new WmpDevice { DeviceIndex = deviceIndex });
                    deviceIndex++;
                }
            }
        }

        /// <summary>
        /// Rebuilds ActiveConversions from the project filters and operations, and each side
        /// appends its own entries. ActiveMappings is set to the same list object as mRemappings.
        /// Failures are only logged, so PreXBLActions continues with whatever was built.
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
        /// The external check runs only when the internal one passes. messageError holds the
        /// message of the last check that ran.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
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
        /// Maps the license text to a unit limit and an object limit, both applied equally to the
        /// two sides. Non-integer text and -1 get the largest tier (64 units, 3000 objects). Any
        /// integer not listed falls to the smallest tier (4 units, 250 objects). For example, "16"
        /// gives 16 units and 1500 objects, and "32" gives 32 units with the same 1500 objects.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out int max))
            {
                switch (max)
                {
                    //-1 --> 3000
                    case -1:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        return;

                    case 4:
                        mExternal.MaxUnits = 4;
                        mInternal.MaxObjects = 250;
                        mExternal.MaxObjects = 250;
                        return;

                    case 8:
                        mExternal.MaxUnits = 8;
                        mInternal.MaxObjects = 500;
                        mExternal.MaxObjects = 500;
                        return;

                    case 16:
                        mExternal.MaxUnits = 16;
                        mInternal.MaxObjects = 1500;
                        mExternal.MaxObjects = 1500;
                        return;

                    case 32:
                        mExternal.MaxUnits = 32;
                        mInternal.MaxObjects = 1500;
                        mExternal.MaxObjects = 1500;
                        return;

                    case 64:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        return;

                    default:
                        mExternal.MaxUnits = 4;
                        mInternal.MaxObjects = 250;
                        mExternal.MaxObjects = 250;
                        return;
                }
            }
            else
            {
                mExternal.MaxUnits = 64;
                mInternal.MaxObjects = 3000;
                mExternal.MaxObjects = 3000;
            }
        }

        /// <summary>
        /// Fixed at 64 whichever license is applied.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 64;
        }

        /// <summary>
        /// Counts objects that are enabled on the WMP side and whose SM object belongs to an
        /// enabled device. The two lists are paired by index.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeCount = 0;
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.SmObjects[i]))
                {
                    activeCount++;
                }
            }
            return activeCount;
        }

        /// <summary>
        /// The object limit comes from the internal side only; UpdateProjectLicense keeps both
        /// sides equal.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Returns a label only for 4, 8, 32 and 64. Every other integer, and text that is not an
        /// integer, gives "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out int max))
            {
                switch (max)
                {
                    case 4:
                        return "Indoor Units: 4";

                    case 8:
                        return "Indoor Units: 8";

                    case 32:
                        return "Indoor Units: 32";

                    case 64:
                        return "Indoor Units: 64";

                    default:
                        return "-";
                }
            }
            else
            {
                return "-";
            }
        }

        #endregion Create

        #region UI

        public override event EventHandler UpdateSignalsGridView;

        public override event EventHandler UpdateThisSignalGridView;

        public override event EventHandler UpdateNeedSave;

        public override event EventHandler AutoEnumColMainHandler;

        public override event EventHandler UpdateColumnNameGridView;

        /// <summary>
        /// Forwards the event with an empty string as sender, so subscribers get no reference to
        /// the internal model.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView(@"", e);
        }

        /// <summary>
        /// The sender must be a CellModificationModel; any other type makes this cast throw.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel model = (CellModificationModel)sender;
            UpdateThisSignalGridView(model, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave(@"", e);
        }

        /// <summary>
        /// Locks the descriptive and addressing columns in every row. External columns are found by
        /// adding mInternal.ColumnsCount, because a grid row holds all internal cells first and the
        /// external cells after them.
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
        /// Builds one grid row per object index, internal cells first and then external cells, so
        /// column positions match the offsets used elsewhere in this class. On an exception no rows
        /// are returned and the message carries the exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> dataGrid = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    DataGridViewRow temp = new DataGridViewRow();
                    mInternal.PopulateRow(ref temp, i);
                    mExternal.PopulateRow(ref temp, i);

                    // ConversionsEnabled returns false in this class, so the conversion cells are
                    // not added on this path.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref temp, i);
                    }

                    Color foreColor = GetRowForeColor(i);
                    // Background priority is general, then virtual, then a true value in the row's
                    // second cell; otherwise the cell keeps its default style. The foreground
                    // colour, computed once per row, shows whether the object's device is enabled.
                    foreach (DataGridViewCell cell in temp.Cells)
                    {
                        if (mInternal.WmpObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.WmpObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(temp.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cell.Style.ForeColor = foreColor;
                    }

                    dataGrid.Add(temp);

                    // Visibility and read-only flags are set after the row is added to the list;
                    // both act on the same row object.
                    ApplyRowVisualization(temp, i);
                    CheckThisRowSpecific(temp, -1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }
            rows = dataGrid;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Appends two cells: a text cell with the conversion summary and a button cell that opens
        /// the conversion selector. The summary is filled only when either side has a filter or an
        /// operation; otherwise the button reads "-".
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell convMapText = new DataGridViewTextBoxCell();
            convMapText.Value = String.Empty;

            // The click handler does not use the i passed in. It recomputes the object index from
            // the clicked row's first cell, which holds a 1-based number, so a row showing 5 maps
            // to object 4. The summary cell is the one directly to the left of the button.
            DataGridViewTextButtonCell convMapCell = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) =>
                {
                    // Get objects
                    Control control = (Control)o;
                    DataGridViewCell selectedCell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                    i = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                    DataGridViewCell convCell = ((DataGridView)control.Parent.Parent).Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];
                    ConversionObject frmInternal = new ConversionObject(mInternal.WmpObjects[i]);
                    ConversionObject frmExternal = new ConversionObject(mExternal.SmObjects[i]);

                    // Call windows
                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, frmInternal, frmExternal, Internal_Protocol.MBS, External_Protocol.SM))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();

                        // Check results
                        if (frm.SaveResults)
                        {
                            mInternal.WmpObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.WmpObjects[i], frm.InternalObject);
                            mExternal.SmObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.SmObjects[i], frm.ExternalObject);

                            // Update Values in Grid
                            if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0 ||
                                frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                            {
                                convCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs,
                                                                                               frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                convCell.Value = "";
                                e.Text = "-";
                            }

                            UpdateNeedSave(@"", e);
                        }
                    }
                    e.Handled = true;
                }
            };

            if (mInternal.WmpObjects[i].FilterIDs.Count != 0 || mInternal.WmpObjects[i].OperationIDs.Count != 0 ||
                mExternal.SmObjects[i].FilterIDs.Count != 0 || mExternal.SmObjects[i].OperationIDs.Count != 0)
            {
                convMapText.Value = JalvirixConversion.CreateStringFromConversions(mInternal.WmpObjects[i].FilterIDs, mInternal.WmpObjects[i].OperationIDs,
                                                                                  mExternal.SmObjects[i].FilterIDs, mExternal.SmObjects[i].OperationIDs);
                convMapCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                convMapCell.Value = "-";
            }

            row.Cells.Add(convMapText);
            row.Cells.Add(convMapCell);

            // Virtual rows get a read-only button cell.
            if (mInternal.WmpObjects[i].IsVirtual)
            {
                convMapCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes an edited grid row back into both models. The first cell holds a 1-based number,
        /// so the object index is that value minus 1. The row is split by column counts: the first
        /// GetInternalCols().Count cells go to the internal side and the next
        /// GetExternalCols().Count cells go to the external side. The user's choice is then
        /// recorded so regenerated signals can pick it up.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow internalRow = new DataGridViewRow();
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned and its value set from the source, so the saved row shares
                // no cells with the grid row.
                DataGridViewCell internalCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                internalCell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(internalCell);
            }

            mInternal.SaveThisRow(internalRow, idxConfig);

            DataGridViewRow externalRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell externalCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                externalCell.Value = oldDataRow.Cells[i].Value;
                externalRow.Cells.Add(externalCell);
            }
            mExternal.SaveThisRow(externalRow, idxConfig);

            StoreUserAddress(idxConfig);
        }
        /// <summary>
        /// Records the object's unit, outdoor unit and signal-spec index, together with its AC
        /// number and enabled flag. CreateSMWMPObject later passes the same signal-spec, unit and
        /// outdoor-unit values to AddressesStorer.GetActiveFromUnit when it regenerates the signal.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            HvacCharacter hvacChar = new HvacCharacter
            {
                Signal = mExternal.SmObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.SmObjects[idxConfig].UnitID,
                OuIndex = mExternal.SmObjects[idxConfig].OUid,
                PortIndex = -1
            };

            AddressesStorer.AddItem(hvacChar, mInternal.WmpObjects[idxConfig].AcNum.ToString(),
                mInternal.WmpObjects[idxConfig].IsEnabled, false, "", "");
        }

        /// <summary>
        /// Removes the object at the same position from both lists so they stay parallel, then lets
        /// each side renumber. Callers pass a ConfigID as the position. That is why deletions
        /// elsewhere run in descending ConfigID order: removing a higher entry first never shifts a
        /// lower one still waiting to be removed.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.WmpObjects.RemoveAt(index);
            mExternal.SmObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Generated unit and outdoor-unit signals are created with isFixed true, so their rows
        /// report as not removable.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.WmpObjects[index].IsFixed == true)
                return false;
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.WmpObjects[index].IsVirtual == true)
                return true;
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.WmpObjects[index].IsGeneral == true)
                return true;
            return false;
        }

        /// <summary>
        /// Returns black for objects on an enabled device and the disabled colour otherwise. The
        /// choice uses the SM object at the same index.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (mExternal.IsEnabledDevice(mExternal.SmObjects[objectIndex]))
            {
                return Color.Black;
            }
            else
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
        }

        #endregion UI

        #region Check

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: at least one enabled object,
        /// internal parameters, external parameters, license, then per-object checks. Only the last
        /// step uses firstError. A value of -1 after CheckObjects means no object failed; any other
        /// value marks the first failing object and the result is SIGNAL.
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

            if (!mInternal.CheckWMPParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.WMP.Internal.Resources.error_params;
                return false;
            }

            if(!mExternal.CheckSMParams(out errorMessage))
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

        /// <summary>
        /// Passes only enabled WMP objects. The returned text is the internal side's message, with
        /// "0" as the no-problem value, and both branches return that same string.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<WmpObject> enabledObjcts = mInternal.WmpObjects.Where(x => x.IsEnabled).ToList();
            string result = mInternal.CheckProjectObjects(enabledObjcts, ref firstError);
            if (result != "0")
            {
                return result;
            }
            return "0";
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Builds temporary enabled lists holding objects that are enabled on the WMP side and sit
        /// on an enabled device, so each side can compare counts with its limits. ExternalID is the
        /// position in that list. The lists are emptied again only on success; a failing check
        /// returns before clearing them.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledWmpObjects = new List<WmpObject>();
            mExternal.EnabledSMObjects = new List<SMObject>();

            // First get the enabled objects
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.SmObjects[i]))
                {
                    mInternal.EnabledWmpObjects.Add(new WmpObject(mInternal.WmpObjects[i]) { ExternalID = (short)mInternal.EnabledWmpObjects.Count });
                    mExternal.EnabledSMObjects.Add(mExternal.SmObjects[i]);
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
            mExternal.EnabledSMObjects.Clear();
            errorMessage = "";
            return true;
        }

        #endregion Check

        #region Interaction

        /// <summary>
        /// Hides the cb_autoBacName check box and the b_autoEnumBacInstance button for this project
        /// type.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            return stuControl;
        }

        /// <summary>
        /// Swaps the displayed numbers of two rows when one is moved over the other. The number
        /// appears in both the first cell and the first external cell, at mInternal.ColumnsCount.
        /// Example: moving row 5 above row 4 gives the moved row 4 and the previous row "5".
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int saveIdx = Convert.ToInt32(dataGridViewRow.Cells[0].Value);

            // Modify Selected Cell
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            //Modify Previous Cell
            prevRow.Cells[0].Value = saveIdx.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = saveIdx.ToString();
        }

        #region Forms

        /// <summary>
        /// Casts the base form to frmInternalWMP, so GetInternalForm must produce that type.
        /// UpdateInfo changes are routed through UpdateInfoInternal, and update mode is switched
        /// off.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalWMP fInternal = (frmInternalWMP)GetInternalForm();

            // Register needed Events
            fInternal.UpdateInfo += UpdateInfoInternal;
            fInternal.SetUpdateModeEnabled(false);

            return fInternal;
        }

        /// <summary>
        /// Hooks the external form's four unit events to the handlers that regenerate signals. It
        /// then switches off the form features this project does not offer and prepares the form
        /// for embedding: not top level, scrolling, and filling its container.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalSM fExternal = (frmExternalSM)GetExternalForm();

            // Register needed Events
            fExternal.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            fExternal.AddRemoveUnit += AddRemoveUnit;
            fExternal.ModifyUnit += ModifyUnit;
            fExternal.InitializeUnits += InitializeUnits;
            fExternal.SetLabelInformationWMP(true);
            fExternal.EnableGlobalParams(false);
            fExternal.EnableDualSetpoint(false);
            fExternal.SetConsumptionEnabled(false);
            // Reassign form parameters
            fExternal.TopLevel = false;
            fExternal.AutoScroll = true;
            fExternal.Dock = DockStyle.Fill;

            return fExternal;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalWMP fInternal = (frmInternalWMP)_form;
            mInternal.LoadFormOptions(fInternal);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalSM frmExt = (frmExternalSM)_form;
            // _mComm is set only by InitializeExternalComms; if this method runs first,
            // LoadFormOptions receives null.
            mExternal.LoadFormOptions(frmExt, _mComm);
        }

        /// <summary>
        /// Communication object stored by InitializeExternalComms and later handed to the external
        /// form options.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// Stores the communication object before the form uses it, then gives the form the
        /// external side's current unit limit. That limit reflects the license only if
        /// UpdateProjectLicense has already run.
        /// </summary>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalSM frmExt = (frmExternalSM)frmExternal;
            _mComm = commObject;
            frmExt.InitializeComms(_mComm);
            frmExt.InitializeLicense(mExternal.MaxUnits);
        }

        #endregion Forms

        /// <summary>
        /// Strips up to two trailing line-break characters, one at a time. Lines starting with
        /// "0" belong to the internal protocol; all others belong to the external one.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            // Any parse failure is logged together with the line and reported as id -1 and value
            // -1. The internal parser also fills stringValue; the external one gets false as its
            // last argument. Example: a line ending in a carriage return and a newline loses both
            // characters, while three trailing newlines leave one.
            try
            {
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
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, false);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(@"ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 1 selects the internal side and every other column the external side; cfgId
        /// identifies the object. Errors are logged and produce an empty line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string result = "";
            try
            {
                if (columnIndex == 1)
                {
                    result = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    result = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return result;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Routes by column the same way as CreateUpdateValueLine; a failure is logged and gives an
        /// empty line.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string result;
                if (columnIndex == 1)
                {
                    result = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    result = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return result;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns the internal and external ask lines in that order. If either call throws, both
        /// entries are empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string[] result;

                result = new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };

                return result;
            }
            catch (Exception e)
            {
                string[] result = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return result;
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

        #region Events

        /// <summary>
        /// The internal model decides whether the form change needs saving, a grid refresh, or
        /// both. This handler only raises the matching project events.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needSave = false, needUpdateGrid = false;

            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref needUpdateGrid);

            if (needSave)
            {
                UpdateNeedSave.Invoke(sender, e);
            }

            if (needUpdateGrid)
            {
                UpdateSignalsGridView(@"", e);
            }
        }

        /// <summary>
        /// Handles a unit being added, removed or toggled from the external form. Args carries the
        /// unit index, whether signals should refresh, and whether a view refresh was requested. An
        /// unchanged unit triggers refresh and save only when both flags are true. Otherwise a copy
        /// of the unit is stored, AC numbers are refreshed, and signals are regenerated only when
        /// the enabled state changes.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;

            SMUnit tmpSender = new SMUnit((SMUnit)sender);
            int idxUnit = (int)args.Args[0];
            bool updateSignals = (bool)args.Args[1];
            bool updateViewReq = (bool)args.Args[2];
            // The old outdoor unit and enabled state are read before the list entry is replaced;
            // once it is replaced, these values are gone.
            int oldOUFunIndex = mExternal.UnitList[idxUnit].OutdoorUnit;
            int newOUIdx = tmpSender.OutdoorUnit;
            bool oldEnabled = mExternal.UnitList[idxUnit].Enabled;
            bool newEnabled = tmpSender.Enabled;

            if (JalvirixSM.SMUnitsEqual(tmpSender, mExternal.UnitList[idxUnit]))
            {
                if (updateSignals & updateViewReq)
                {
                    UpdateSignalsGridView(@"", e);
                    UpdateNeedSave(@"", e);
                }
                return;
            }

            mExternal.UnitList[idxUnit] = tmpSender;

            // Each object whose OUid matches an enabled unit's outdoor unit gets, as its AC
            // number, the 1-based index of the first enabled unit on that outdoor unit. Example:
            // units 1 and 2 enabled on outdoor unit 0, unit 0 disabled, so those objects get AcNum
            // 2. Find picks the WMP object with the same ConfigID.
            foreach (SMUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    List<int> configIDList = mExternal.SmObjects.Where(x => x.OUid == unit.OutdoorUnit).Select(o => o.ConfigID).ToList();
                    foreach (int configSM in configIDList)
                    {
                        mInternal.WmpObjects.Find(x => x.ConfigID == configSM).AcNum = GetAcNum(unit.OutdoorUnit);
                    }
                }
            }

            // Disabling removes the unit's signals, then UpdateOUSignals drops the outdoor-unit
            // signal if no other enabled unit still uses it. Enabling first adds the outdoor-unit
            // signal if needed and then the unit's block, so CalculteIdToInsert already sees the
            // outdoor-unit signal. A unit that stays enabled keeps its existing signals on this
            // path.
            if (!mExternal.UnitList[idxUnit].Enabled)
            {
                DeleteUnitSignals(mExternal.UnitList[idxUnit]);
                UpdateOUSignals(oldOUFunIndex, newOUIdx, idxUnit);
            }
            else
            {
                if (newEnabled && !oldEnabled)
                {
                    UpdateOUSignals(oldOUFunIndex, newOUIdx, idxUnit);
                    CreateUnitSignals(mExternal.UnitList[idxUnit]);
                }
            }

            if (updateSignals)
            {
                UpdateSignalsGridView(@"", e);
            }

            // Save is raised even when updateSignals is false.
            UpdateNeedSave(@"", e);
        }

        /// <summary>
        /// As in AddRemoveUnit, the AC numbers are refreshed once the changed unit is stored. A
        /// disabled unit is stored but its signals are left untouched.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            // Args carries the unit index and a refresh flag. An unchanged unit returns without
            // raising any event.
            MyEventArgs args = (MyEventArgs)e;

            SMUnit tmpSender = new SMUnit((SMUnit)sender);
            int idxUnit = (int)args.Args[0];
            bool updateSignals = (bool)args.Args[1];

            int oldOUFunIndex = mExternal.UnitList[idxUnit].OutdoorUnit;
            int newOUIdx = tmpSender.OutdoorUnit;

            if (JalvirixSM.SMUnitsEqual(tmpSender, mExternal.UnitList[idxUnit]))
            {
                return;
            }

            mExternal.UnitList[idxUnit] = tmpSender;
            foreach (SMUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    List<int> configIDList = mExternal.SmObjects.Where(x => x.OUid == unit.OutdoorUnit).Select(o => o.ConfigID).ToList();
                    foreach (int configSM in configIDList)
                    {
                        mInternal.WmpObjects.Find(x => x.ConfigID == configSM).AcNum = GetAcNum(unit.OutdoorUnit);
                    }
                }
            }

            // For an enabled unit the whole block is rebuilt: old signals removed, the
            // outdoor-unit signal moved from the old to the new outdoor unit if needed, then new
            // signals inserted. This picks up type or sensor changes that alter the signal count.
            // The early return for a disabled unit also skips the grid refresh and the save event.
            if (!tmpSender.Enabled)
            {
                return;
            }

            DeleteUnitSignals(mExternal.UnitList[idxUnit]);
            UpdateOUSignals(oldOUFunIndex, newOUIdx, idxUnit);
            CreateUnitSignals(mExternal.UnitList[idxUnit]);

            if (updateSignals)
            {
                UpdateSignalsGridView(@"", e);
            }
            UpdateNeedSave(@"", e);
        }

        /// <summary>
        /// Replaces the whole unit list and rebuilds every unit and outdoor-unit signal from it.
        /// Objects tied to neither a unit nor an outdoor unit are kept. Outdoor-unit signals are
        /// created before the unit blocks so each block lands after them. The grid refresh and save
        /// events are raised every time.
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {
            List<SMUnit> tmpSender = (List<SMUnit>)sender;
            mExternal.UnitList = tmpSender.ToList();

            // Removal goes by descending ConfigID, so each position is still valid when it is
            // reached.
            foreach (SMObject objRemove in mExternal.SmObjects.Where(x => x.UnitID != -1 || x.OUid != -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(objRemove.ConfigID);
            }

            InitializeOUSignals();

            foreach (SMUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }

            UpdateSignalsGridView(@"", e);
            UpdateNeedSave(@"", e);
        }

        /// <summary>
        /// Stores the changed unit without touching any signals or the grid. Only save is raised,
        /// and nothing at all when the unit is unchanged.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;

            SMUnit tmpSender = new SMUnit((SMUnit)sender);
            int idxUnit = (int)args.Args[0];

            if (JalvirixSM.SMUnitsEqual(tmpSender, mExternal.UnitList[idxUnit]))
            {
                return;
            }

            mExternal.UnitList[idxUnit] = tmpSender;

            UpdateNeedSave(@"", e);
        }

        #endregion Events

        #region Modify

        /// <summary>
        /// Removes every object whose UnitID equals this unit's Index; outdoor-unit signals are
        /// left to UpdateOUSignals.
        /// </summary>
        private void DeleteUnitSignals(SMUnit unit)
        {
            foreach (SMObject objRemove in mExternal.SmObjects.Where(x => x.UnitID == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(objRemove.ConfigID);
            }
        }

        /// <summary>
        /// Inserts a unit's signal block into both lists at one position. CalculteIdToInsert gives
        /// the first config ID and GetSignalsToAdd gives the block size. Both sides are told about
        /// the shift before the objects are created, and afterwards the lists are sorted by
        /// ConfigID so positions match ConfigIDs again.
        /// </summary>
        public void CreateUnitSignals(SMUnit unit)
        {
            int configID = CalculteIdToInsert(unit.Index);
            int totSignals = GetSignalsToAdd(unit);
            mInternal.IncrementIdxConfig(configID - 1, totSignals);
            mExternal.IncrementIdxConfig(configID - 1, totSignals);
            CreateSignalsWithParams(unit, configID);
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the internal objects and then the external ones, with the same config IDs in the
        /// same order, so the two lists pair up. Chillers get nothing. Without a configID,
        /// numbering starts at the current list length. Counts per type: IU 7, AHU 5, HE 3, EHS 3
        /// (or 5 with its temperature sensor enabled), ERV_PLUS 3, ERV 1.
        /// </summary>
        private void CreateSignalsWithParams(SMUnit unit, int configID = -1)
        {
            if (unit.Type != SmUnitType.CHILLER)
            {
                int idConf;
                if (configID == -1)
                {
                    idConf = mInternal.WmpObjects.Count;
                }
                else
                {
                    idConf = configID;
                }

                if (unit.Type != SmUnitType.ERV)
                {
                    // The AC number is the unit's 1-based index, so unit 3 gives 4. Every call
                    // except the last post-increments idConf, so a seven-signal IU block starting
                    // at 10 uses 10 through 16.
                    CreateSMWMPObject(unit.Index, -1, SIG_WMP_SM_IU_ONOFF, 0, idConf++, 2, unit.Index + 1, true, false, false);
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        CreateSMWMPObject(unit.Index, -1, SIG_WMP_SM_IU_MODE_IU_AHU, 1, idConf++, 2, unit.Index + 1, true, false, false, 2);
                    }
                    else if (unit.Type == SmUnitType.HE)
                    {
                        CreateSMWMPObject(unit.Index, -1, SIG_WMP_SM_IU_MODE_HE, 1, idConf++, 2, unit.Index + 1, true, false, false, 3);
                    }
                    else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        CreateSMWMPObject(unit.Index, -1, SIG_WMP_SM_IU_MODE_EHS_ERV, 1, idConf++, 2, unit.Index + 1, true, false, false, 4);
                    }
                }
                if (unit.Type == SmUnitType.IU)
                {
                    CreateSMWMPObject(unit.Index, -1, SIG_WMP_SM_IU_FANSPEED, 2, idConf++, 2, unit.Index + 1, true, false, false, 5);
                    CreateSMWMPObject(unit.Index, -1, SIG_WMP_SM_IU_VANEPOS, 3, idConf++, 2, unit.Index + 1, true, false, false, 6);
                }
                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
                {
                    CreateSMWMPObject(unit.Index, -1, SIG_WMP_SM_IU_SETPOINT, 5, idConf++, 2, unit.Index + 1, true, false, false, 0);
                    CreateSMWMPObject(unit.Index, -1, SIG_WMP_SM_IU_AMBTEMP, 6, idConf++, 0, unit.Index + 1, true, false, false, 0);
                }
                CreateSMWMPObject(unit.Index, -1, SIG_WMP_SM_IU_UNIT_ERRORCODE, 7, idConf, 0, unit.Index + 1, true, false, false);


                // idConf is reset to the same start so the external objects take the same config
                // IDs as the internal ones just created.
                if (configID == -1)
                {
                    idConf = mExternal.SmObjects.Count;
                }
                else
                {
                    idConf = configID;
                }

                if (unit.Type != SmUnitType.ERV)
                {
                    // The external signals follow the internal order exactly. Wherever a
                    // conversionID is given, it equals the internal object's value for the same
                    // signal (2 to 6, or 0 for the two temperatures).
                    mExternal.CreateSMObject(idConf, idConf++, unit.Index, false, true, true, 0, SIG_WMP_SM_IU_ONOFF);
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        mExternal.CreateSMObject(idConf, idConf++, unit.Index, false, true, true, 1, SIG_WMP_SM_IU_MODE_IU_AHU, conversionID: 2, conversionInverted: true);
                    }
                    else if (unit.Type == SmUnitType.HE)
                    {
                        mExternal.CreateSMObject(idConf, idConf++, unit.Index, false, true, true, 1, SIG_WMP_SM_IU_MODE_HE, conversionID: 3, conversionInverted: true);
                    }
                    else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        mExternal.CreateSMObject(idConf, idConf++, unit.Index, false, true, true, 1, SIG_WMP_SM_IU_MODE_EHS_ERV, conversionID: 4, conversionInverted: true);
                    }
                }
                if (unit.Type == SmUnitType.IU)
                {
                    mExternal.CreateSMObject(idConf, idConf++, unit.Index, false, true, true, 3, SIG_WMP_SM_IU_FANSPEED, conversionID: 5, conversionInverted: true);
                    mExternal.CreateSMObject(idConf, idConf++, unit.Index, false, true, true, 4, SIG_WMP_SM_IU_VANEPOS, conversionID: 6, conversionInverted: true);
                }
                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
                {
                    mExternal.CreateSMObject(idConf, idConf++, unit.Index, false, true, true, 2, SIG_WMP_SM_IU_SETPOINT, conversionID: 0, conversionInverted: true);
                    mExternal.CreateSMObject(idConf, idConf++, unit.Index, false, true, true, 5, SIG_WMP_SM_IU_AMBTEMP, conversionID: 0, conversionInverted: true);
                }
                mExternal.CreateSMObject(idConf, idConf, unit.Index, false, true, true, 9, SIG_WMP_SM_IU_UNIT_ERRORCODE);
            }
        }

        /// <summary>
        /// Returns the 1-based index of the first enabled unit on the given outdoor unit. Example:
        /// enabled units with indexes 2 and 5 on outdoor unit 1 give 3. Precondition: at least one
        /// enabled unit uses that outdoor unit.
        /// </summary>
        private int GetAcNum(int outdoorUnit)
        {
            return mExternal.UnitList.Where(x => x.Enabled).ToList().Find(x => x.OutdoorUnit == outdoorUnit).Index + 1;
        }

        /// <summary>
        /// Builds one internal object whose active state comes from AddressesStorer, so an enable
        /// choice recorded by StoreUserAddress can carry over when a signal is regenerated. The
        /// same value fills both config-index arguments. The name and allowed-value text come from
        /// the signal-spec tables below.
        /// </summary>
        private void CreateSMWMPObject(int unitIdx, int ouIndex, int idxSignalSpec, int idxSignal, int idxConfigOffset, int command, int acnum, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            bool active = AddressesStorer.GetActiveFromUnit(true, idxSignalSpec, unitIdx, ouIndex, -1);

            mInternal.CreateWMPObject(idxConfigOffset, idxConfigOffset, GetSignalName(unitIdx, ouIndex, idxSignalSpec), active, acnum,
                idxSignal, idxSignalSpec, GetAllowedValues(unitIdx, ouIndex, idxSignalSpec), command,
                isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }

        /// <summary>
        /// Must mirror CreateSignalsWithParams branch for branch, because its result reserves the
        /// config IDs that method then fills. Example: an AHU adds 1 + 1 + 2 + 1 = 5 and a chiller
        /// adds 0.
        /// </summary>
        private int GetSignalsToAdd(SMUnit unit)
        {
            int totSignals = 0;
            if (unit.Type != SmUnitType.CHILLER)
            {
                if (unit.Type != SmUnitType.ERV)
                {
                    totSignals += 1;
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        totSignals += 1;
                    }
                    else if (unit.Type == SmUnitType.HE)
                    {
                        totSignals += 1;
                    }
                    else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        totSignals += 1;
                    }
                }
                if (unit.Type == SmUnitType.IU)
                {
                    totSignals += 1;
                    totSignals += 1;
                }
                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
                {
                    totSignals += 1;
                    totSignals += 1;
                }
                totSignals += 1;

            }
            return totSignals;
        }

        /// <summary>
        /// First config ID for a unit's block: one past the highest ConfigID among objects with a
        /// smaller UnitID, or 0 if there are none. Outdoor-unit signals have UnitID -1, so they
        /// count as smaller and every unit block follows them. Example: one outdoor-unit signal at
        /// 0 and unit 0 using 1 to 7, so inserting unit 1 gives 8.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit)
        {
            List<SMObject> prevSMObj = mExternal.SmObjects.Where(x => x.UnitID < selectedUnit).ToList();
            if (prevSMObj.Count == 0)
                return 0;

            var prevObj = new SMObject(prevSMObj.OrderByDescending(x => x.ConfigID).ToList().First());

            return prevObj.ConfigID + 1;
        }

        /// <summary>
        /// Keeps one communication-error signal per outdoor unit that has an enabled unit. The old
        /// outdoor unit's signal is deleted unless another enabled unit still uses it. A signal for
        /// the new one is created only if the current unit is enabled and no other enabled unit
        /// uses it yet. currentUnit is compared with each unit's Index, so it is expected to equal
        /// that unit's Index.
        /// </summary>
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {
            bool newSignals = true, deleteSignal = true;

            if (!mExternal.UnitList[currentUnit].Enabled)
            {
                newSignals = false;
            }

            foreach (SMUnit unit in mExternal.UnitList)
            {
                if (unit.Index != currentUnit && unit.Enabled)
                {
                    if (unit.OutdoorUnit == oldOUIndex)
                    {
                        deleteSignal = false;
                    }
                    if (unit.OutdoorUnit == newOUIndex)
                    {
                        newSignals = false;
                    }
                }
            }
            // When the old and new outdoor unit are the same and no other enabled unit uses it,
            // its signal is deleted here and created again below.
            if (deleteSignal)
            {
                foreach (SMObject objRemove in mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid == oldOUIndex).ToList().OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(objRemove.ConfigID);
                }
            }
            // Outdoor-unit signals stay sorted by OUid: a new one goes after the last one with a
            // smaller OUid, or at 0. Example: signals for outdoor units 0 and 2 sit at 0 and 1, so
            // adding 1 gives insert position 1 and pushes outdoor unit 2 to position 2.
            if (newSignals)
            {
                // The insert position is found with newOUIndex, the outdoor unit created.
                List<SMObject> prevSMObj = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < newOUIndex).ToList();
                if (prevSMObj.Count > 0)
                {
                    var prevObj = new SMObject(prevSMObj.OrderByDescending(x => x.ConfigID).ToList().First());
                    CreateOUSignals(newOUIndex, prevObj.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(newOUIndex, 0);
                }
            }
        }

        /// <summary>
        /// Inserts one outdoor-unit signal at configIDOffset in both lists. Both sides are told
        /// about a one-object shift from that position first, and both lists are re-sorted by
        /// ConfigID afterwards.
        /// </summary>
        public void CreateOUSignals(int ouIndex, int configIDOffset)
        {
            int totSignals = 1;
            mInternal.IncrementIdxConfig(configIDOffset - 1, totSignals);
            mExternal.IncrementIdxConfig(configIDOffset - 1, totSignals);
            CreateThisOUSignals(ouIndex, configIDOffset);
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the signal for each distinct outdoor unit used by enabled units, in first-seen
        /// order, and the placement rule still sorts them by OUid. Example: outdoor units [2, 0]
        /// put 2 at 0, then 0 at 0, leaving 0 before 2.
        /// </summary>
        private void InitializeOUSignals()
        {
            List<int> ouIndexes = mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();

            for (int i = 0; i < ouIndexes.Count; i++)
            {
                List<SMObject> prevSMObj = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < ouIndexes[i]).ToList();
                if (prevSMObj.Count > 0)
                {
                    var prevObj = new SMObject(prevSMObj.OrderByDescending(x => x.ConfigID).ToList().First());
                    CreateOUSignals(ouIndexes[i], prevObj.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(ouIndexes[i], 0);
                }
            }
        }

        /// <summary>
        /// Creates one outdoor-unit signal: fixed, virtual, with unit index -1 and the AC number of
        /// the first enabled unit on that outdoor unit. Both halves use the same config ID, which
        /// is the current list length when configID is not given.
        /// </summary>
        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            int idConf;

            if (configID == -1)
            {
                idConf = mInternal.WmpObjects.Count;
            }
            else
            {
                idConf = configID;
            }
            int acnum = GetAcNum(ouIndex);
            CreateSMWMPObject(-1, ouIndex, SIG_WMP_SM_OU_COMMERROR, 9, idConf, 0, acnum, true, true, false, 1);

            if (configID == -1)
            {
                idConf = mExternal.SmObjects.Count;
            }
            else
            {
                idConf = configID;
            }

            mExternal.CreateSMObject(idConf, idConf, -1, true, true, true, 0, SIG_WMP_SM_OU_COMMERROR, ouIndex, 1, true);
        }
        #endregion Modify

        /// <summary>
        /// External column indices start where the internal ones end. Each side appends its visible
        /// column indices to the shared list.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> lVisibleCols = new List<int>();
            int colIndex = 0;
            mInternal.GetVisibleColumns(lVisibleCols, colIndex);
            colIndex = colIndex + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(lVisibleCols, colIndex);
            return lVisibleCols;
        }

        /// <summary>
        /// Stays empty here, since ConversionsEnabled returns false.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> specific = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                specific.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return specific;
        }

        /// <summary>
        /// Internal columns ask the internal side, and the next ColumnsCount columns ask the
        /// external side with the unchanged grid index. Any column beyond both halves allows
        /// multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool result = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                result = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                result = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return result;
        }

        /// <summary>
        /// Decided by the SM object's device alone; the WMP enabled flag is not consulted here.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.SmObjects[objectId]))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the internal side validates, and value is not passed on to it.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;
            return true;
        }

        #endregion Check

        #region Generic

        /// <summary>
        /// Rows are fixed, import is off and conversions are disabled for this project type.
        /// </summary>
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

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version devVersion = new Version(connectedDevice.AppVersion);
                Version compatVersion = new Version("1.0.7.0");
                if (devVersion < compatVersion)
                {
                    return false;
                }
                return true;

            }
            catch (Exception e)
            {
                SessionLog.WriteError(@"Unable to execute CheckBWCompatibility: Error -> " + e.Message, 0);
                return true;
            }
        }

        /// <summary>
        /// Built from the SM signal index, outdoor unit and unit, plus the external side's
        /// temperature mode.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            var sig = new SMObject(mExternal.SmObjects[objIndex]);

            return JalvirixSM.GetSignalAllowedValues(sig.SignalIndex, sig.OUid, sig.UnitID, mExternal.TemperatureMode);
        }

        /// <summary>
        /// Internal tooltip text is keyed by the external object's unit, outdoor unit and
        /// signal-spec index, the same keys used when the internal object was created.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            var sig = new SMObject(mExternal.SmObjects[objIndex]);

            return GetAllowedValues(sig.UnitID, sig.OUid, sig.SignalSpecIndex);
        }

        /// <summary>
        /// Outdoor-unit objects are checked first. An object with neither index gets an empty
        /// string, and so does any spec not listed.
        /// </summary>
        private string GetAllowedValues(int IUIdx, int OUIdx, int signalSpecIndex)
        {
            if (OUIdx != -1)
            {
                if (signalSpecIndex == SIG_WMP_SM_OU_COMMERROR) return "OK/ERR";
                else return "";
            }
            else if (IUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_SM_IU_ONOFF:
                        return "ON/OFF";

                    case SIG_WMP_SM_IU_MODE_IU_AHU:
                        return "HEAT/COOL/FAN/DRY/AUTO";

                    case SIG_WMP_SM_IU_MODE_HE:
                        return "HEAT/COOL";

                    case SIG_WMP_SM_IU_MODE_EHS_ERV:
                        return "HEAT/COOL/AUTO";

                    case SIG_WMP_SM_IU_FANSPEED:
                        return "1/2/3/AUTO";

                    case SIG_WMP_SM_IU_VANEPOS:
                        return "AUTO/SWING";

                    case SIG_WMP_SM_IU_SETPOINT:
                        return "(ºC)";

                    case SIG_WMP_SM_IU_AMBTEMP:
                        return "(ºC)";

                    case SIG_WMP_SM_IU_UNIT_ERRORCODE:
                        return "0/X (see user manual)";

                    default:
                        return "";
                }
            }
            else return "";
        }

        /// <summary>
        /// Names follow the same priority as GetAllowedValues and are what CreateSMWMPObject stores
        /// on new internal objects.
        /// </summary>
        private string GetSignalName(int iuIndex, int ouIndex, int signalSpecIndex)
        {
            if (ouIndex != -1)
            {
                if (signalSpecIndex == SIG_WMP_SM_OU_COMMERROR) return "Outdoor unit communication error";
                else return "";
            }
            else if (iuIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_SM_IU_ONOFF:
                        return "On/Off";

                    case SIG_WMP_SM_IU_MODE_IU_AHU:
                        return "Operation Mode IU/AHU";

                    case SIG_WMP_SM_IU_MODE_HE:
                        return "Operation Mode HE";

                    case SIG_WMP_SM_IU_MODE_EHS_ERV:
                        return "Operation Mode EHS/ERV+";

                    case SIG_WMP_SM_IU_FANSPEED:
                        return "Fan Speed";

                    case SIG_WMP_SM_IU_VANEPOS:
                        return "Vane Position";

                    case SIG_WMP_SM_IU_SETPOINT:
                        return "Temperature Setpoint (x10) (ºC)";

                    case SIG_WMP_SM_IU_AMBTEMP:
                        return "AC Ambient Temperature (x10)";

                    case SIG_WMP_SM_IU_UNIT_ERRORCODE:
                        return "Unit Error code (0-No Error,X-Error)";

                    default:
                        return "";
                }
            }
            else return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds conversions and all signals from the current unit list, then reapplies each old
        /// object's enabled flag. The snapshots are taken before InitializeUnits changes the lists,
        /// and InitializeUnits stores its own copy of UnitList through ToList.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            List<WmpObject> _userWMPObjects = mInternal.WmpObjects.ToList();
            List<SMObject> _userSMObjects = mExternal.SmObjects.ToList();
            InitializeUnits(mExternal.UnitList, new EventArgs());
            RestoreUserConfig(_userWMPObjects, _userSMObjects);
        }

        /// <summary>
        /// Matches each old SM object to a new one by UnitID, OUid, SignalSpecIndex and
        /// SignalIndex, and copies only IsEnabled onto the WMP object at that position. Old objects
        /// with no match are dropped. The two snapshot lists are read in parallel by i.
        /// </summary>
        private void RestoreUserConfig(List<WmpObject> _userWMPObjects, List<SMObject> _userSMObjects)
        {
            for (int i = 0; i < _userWMPObjects.Count; i++)
            {
                int idx = mExternal.SmObjects.FindIndex(x => x.UnitID == _userSMObjects[i].UnitID && x.OUid == _userSMObjects[i].OUid &&
                x.SignalSpecIndex == _userSMObjects[i].SignalSpecIndex && x.SignalIndex == _userSMObjects[i].SignalIndex);
                if (idx != -1)
                {
                    WmpObject rowWMP = new WmpObject(mInternal.WmpObjects[idx])
                    {
                        IsEnabled = _userWMPObjects[i].IsEnabled
                    };
                    mInternal.WmpObjects[idx] = rowWMP;
                }
            }
        }

        #endregion Generic

        #region Conversions

        /// <summary>
        /// Resets and registers this project's operations and remappings. The operation IDs 0 to 6
        /// are the same numbers passed as conversionID when signals are created. In every
        /// remapping, the second argument equals the length of each of its two arrays.
        /// </summary>
        private void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, -1, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 3, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 4, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 5, 0, 0, 0));

            mRemappings.Clear();
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 2, 0, 0,
                new float[] { 0, 1 }, new float[] { 1, 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0, 0,
                new float[] { 0, 1, 2, 3, 4 }, new float[] { 0, 1, 2, 3, 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 2, 0, 0,
                new float[] { 1, 4 }, new float[] { 1, 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 3, 0, 0,
                new float[] { 0, 1, 4 }, new float[] { 0, 1, 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 4, 0, 0,
                new float[] { 0, 1, 2, 3 }, new float[] { 0, 1, 2, 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 2, 0, 0,
                new float[] { 0, 10 }, new float[] { 0, 1 }));
        }

        /// <summary>
        /// Draws a border between objects of different units or outdoor units. objIndex equal to
        /// the list length means past the end and gets no border. Any index error is logged and
        /// also gives false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.SmObjects.Count)
                {
                    return false;
                }

                if (mExternal.SmObjects[objIndex].UnitID != mExternal.SmObjects[lastIndex].UnitID ||
                   mExternal.SmObjects[objIndex].OUid != mExternal.SmObjects[lastIndex].OUid)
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

        #endregion

        #region Commands

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Routes by column: internal columns are used as they are, and external columns are
        /// shifted back by mInternal.ColumnsCount to a side-local index. Columns past both halves
        /// are accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            if (colIndex < mInternal.ColumnsCount)
            {
                RowValidation validateRow;
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validateRow);
            }
            if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                RowValidation validateRow;
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validateRow);
            }
            return true;
        }

        #endregion

        /// <summary>
        /// With HideDisabledRows set, a row is shown only when its object is enabled and sits on an
        /// enabled device; otherwise every row is visible.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.SmObjects[objCfgId]) && mInternal.WmpObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        #region GenericDiscovery
        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => true;

        public override bool HasGatewayInformation => true;

        public override bool HasSupportedLicenses => true;

        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;


        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };

        /// <summary>
        /// The license list comes from the external side for the KTS platform.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "INMBSSAMxxxOvoo" };
        }
        #endregion

        public override string ExtraInfoSlug => "-ha";
    }
}
