/*
 * Configures a gateway project that pairs an internal WMP signal list (mInternal.WmpObjects) with
 * an external ME signal list (mExternal.MeObjects), kept as parallel lists so that index i in one
 * matches index i in the other and a grid row combines both. Controller and group edits coming
 * from the external form delete and regenerate signal pairs, then re-sort both lists so ConfigIDs
 * stay contiguous and equal to list positions. Before XBL creation, PreXBLActions collects the
 * enabled pairs, builds the device list and conversion table, and cross-links each side's external
 * IDs. The license string sets the controller and group limits that cap the object count. Grid
 * population, validation, tooltips and comm lines split work by column index between the two
 * sides, with external columns offset by mInternal.ColumnsCount.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Enums;
using QuameTix.Protocols;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.WMP;
using QuameTix.Protocols.WMP.Internal;
using SelroTor;

namespace QuameTix.Projects
{
    /// <summary>
    /// Every add, delete and re-sort below is applied to both WmpObjects and MeObjects in the same
    /// order. Methods such as GetActiveSignals, StoreUserAddress and RestoreUserConfig index one
    /// list with a position taken from the other, so the two must never drift out of step.
    /// </summary>
    public class JalvirixProjectWmpMe_RT : IntesisProject
    {
        /// <summary>
        /// Signal spec indexes shared by both sides. Values 0 to 7 are the per-group indoor signals
        /// built by CreateSignalsWithParams, and 8 is the single controller-level signal built by
        /// CreateThisControllerSignals. GetSignalName and GetAllowedValues switch on these same
        /// constants.
        /// </summary>
        private const int SIG_WMP_ME_IU_ONOFF = 0;
        private const int SIG_WMP_ME_IU_MODE = 1;
        private const int SIG_WMP_ME_IU_FANSPEED = 2;
        private const int SIG_WMP_ME_IU_VANEPOS = 3;
        private const int SIG_WMP_ME_IU_SETPOINT = 4;
        private const int SIG_WMP_ME_IU_AMBTEMP = 5;
        private const int SIG_WMP_ME_IU_UNIT_ERRORCODE = 6;
        private const int SIG_WMP_ME_IU_COMMERROR = 7;
        private const int SIG_WMP_ME_OU_COMMERROR = 8;

        #region Globals

        /// <summary>
        /// Owns WmpObjects and the enabled copies built for XBL. It is created in the constructor
        /// with its grid events wired to the private forwarders below.
        /// </summary>
        public InternalWMP mInternal { get; set; }
        public ExternalME mExternal { get; set; }

        /// <summary>
        /// Set only by InitializeExternalComms and later handed to LoadExternalConfigOptions, so it
        /// stays null until comms have been initialised.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// These are raised directly by the private forwarders and form handlers further down,
        /// which pass "" or the original sender through to the grid host.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler AutoEnumColMainHandler;

        public override AppId ApplicationID => AppId.ME_AC_MBS;
        public override PlatformGw Platform => PlatformGw.RT_AIR;
        public override bool UseSameAppId => true;

        #endregion

        #region Contructors
        /// <summary>
        /// AddressesStorer is created before anything else because CreateMEWMPObject reads it to
        /// decide whether each newly created signal starts active. mInternal's three events are
        /// forwarded to this class's own events, so grid refreshes and auto-enumeration requested
        /// by the WMP side reach the host.
        /// </summary>
        public JalvirixProjectWmpMe_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalWMP(false, initializeForm, true);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal = new ExternalME(initializeForm);
            ConstructWMPDicationaryValues();
            OemCodes.Add(0); 
        }

        /// <summary>
        /// Sets the value label tables by position. For example, ProjectMode index 4 is "COOL" and
        /// ProjectVaneUD index 6 is "SWING", so any reordering changes what each numeric value
        /// displays as.
        /// </summary>
        private void ConstructWMPDicationaryValues()
        {
            WMPDictionary.ProjectOnOff = new string[] { "OFF", "ON" };
            WMPDictionary.ProjectMode = new string[] { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
            WMPDictionary.ProjectFansp = new string[] { "AUTO", "1", "2", "3", "4" };
            WMPDictionary.ProjectVaneUD = new string[] { "AUTO", "1", "2", "3", "4", "5", "SWING" };
        }

        #endregion

        #region Main Protocol


        public override bool Serie700Allowed()
        { return true; }

        /// <summary>
        /// Slugs for the connection diagram and link pages. ExtraInfoSlug near the end of the class
        /// uses the same "-ha" suffix.
        /// </summary>
        public override string DiagramSlug => "connection-diagram-ha";

        public override string LinkSlug => "link-app-ha";

        public override bool WiringDiagramAllowed()
        {
            return true;
        }
        #endregion

        #region   Protocol

        //-----------------   Protocol     ------------------

        #region   Parse Protocol XML Nodes


        public override void ParseInternalProtocol(XmlNode node)
        {
            // Parsing is delegated whole to each protocol side. This class keeps no protocol
            // settings of its own, so both sides must be parsed for a project to load completely.
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }
        #endregion

        #region   Create Protocol XML Nodes

        /// <summary>
        /// The ref node is passed on by value, so only the returned element carries the result, not
        /// any reassignment of node.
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
        /// Each side builds its own XBL node and error text, and the project adds nothing between
        /// them.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }
        #endregion
        #endregion

        #region   Project Methods
        /// <summary>
        /// Runs in two passes. The first pass copies each enabled WmpObject with ExternalID set to
        /// its position in the enabled list, and adds the ME object at the same index. For example,
        /// with objects 0, 1 and 2 and only 1 disabled, the copies of 0 and 2 get ExternalID 0 and
        /// 1. The second pass uses that temporary ExternalID to find the matching ME object, then
        /// replaces it with the ME-derived ID. Any exception is logged and reported with a resource
        /// message.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                mInternal.EnabledWmpObjects = new List<WmpObject>();
                mInternal.WmpEnabledDevices = new List<WmpDevice>();
                mExternal.EnabledMEObjects = new List<MeObject>();
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    if (mInternal.WmpObjects[i].IsEnabled)
                    {
                        WmpObject objInternal = new WmpObject(mInternal.WmpObjects[i]);
                        objInternal.ExternalID = (short)mInternal.EnabledWmpObjects.Count;
                        mInternal.EnabledWmpObjects.Add(objInternal);
                        mExternal.EnabledMEObjects.Add(mExternal.MeObjects[i]);
                    }
                }
                // This must run before the second loop, because GetDeviceIndex searches
                // WmpEnabledDevices for the controller and group of each object.
                MountDevicesArray();
                CreateConversionsTable();
                mExternal.UpdateG50CommError();
                for (int i = 0; i < mInternal.EnabledWmpObjects.Count; i++)
                {
                    WmpObject tempObjWmp = new WmpObject(mInternal.EnabledWmpObjects[i]);
                    MeObject tempObjME = new MeObject(mExternal.EnabledMEObjects[tempObjWmp.ExternalID]);
                    int tIndexG50 = tempObjME.G50ID;
                    int tIndexDevice = JalvirixMe.GetRelativeGroupIndex(tempObjME, mExternal.G50List);
                    tempObjWmp.ExternalID = JalvirixMe.ConstructMEExternalID(tempObjME);
                    tempObjWmp.DeviceIndex = JalvirixWmp.GetDeviceIndex(mInternal.WmpEnabledDevices, tIndexG50, tIndexDevice);
                    mInternal.EnabledWmpObjects[i] = tempObjWmp;
                    // The ME side gets an ID built from the final WMP object and its enabled
                    // position i, so each side now points at the other.
                    mExternal.EnabledMEObjects[i].ExternalID = (short)JalvirixWmp.ConstructWMPExternalID(tempObjWmp, i, true);


                }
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
        /// Walks controllers in G50List order and their groups in order. Only enabled FU or IC
        /// groups become devices, so a SYS_COMPONENT group or a disabled group never gets a device
        /// entry. Each device records the group's Idx and the controller's Index, and
        /// GetDeviceIndex later matches on these.
        /// </summary>
        private void MountDevicesArray()
        {
            int devIndex = 0;
            foreach(var g50 in mExternal.G50List)
            {
                foreach (var group in g50.Groups)
                {
                    if (group.Enabled)
                    {
                        if (group.Type == MEGroupType.FU || group.Type == MEGroupType.IC)
                        {
                            mInternal.WmpEnabledDevices.Add(new WmpDevice
                            {
                                DeviceIndex = group.Idx,
                                LineIndex = g50.Index
                            });
                            devIndex++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a fresh ActiveConversions list, which both sides append into, internal first.
        /// ActiveMappings is pointed at mRemappings itself rather than a copy. Exceptions are only
        /// logged, so PreXBLActions carries on with whatever entries were added before the failure.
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
        /// The &amp;&amp; short-circuits. If the internal check fails, the external one never runs,
        /// and messageError holds the internal message.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;

            return false;
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// Maps the license code to limits. -1 and 2 give 2 controllers × 50 groups, 1 gives 1 ×
        /// 50, and 4 or any other number gives 1 × 15. A non-numeric string gives 2 × 50.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense,out _))
            {
                switch(int.Parse(appLicense))
                {
                    case -1:
                        mExternal.MaxControllers = 2;
                        mExternal.MaxGroups = 50;
                        break;
                    case 1:
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = 50;
                        break;
                    case 2:
                        mExternal.MaxControllers = 2;
                        mExternal.MaxGroups = 50;
                        break;
                    case 4:
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = 15;
                        break;
                    default:
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = 15;
                        break;
                }
            }
            else
            {
                mExternal.MaxControllers = 2;
                mExternal.MaxGroups = 50;
            }

            // The cap is 50 objects per allowed group. License 2 gives 50 × (50 × 2) = 5000, and
            // license 4 gives 50 × (15 × 1) = 750. Both sides get the same cap, and GetMaxSignals
            // reports the internal copy.
            mInternal.MaxObjects = 50 * (mExternal.MaxGroups * mExternal.MaxControllers);
            mExternal.MaxObjects = 50 * (mExternal.MaxGroups * mExternal.MaxControllers);
        }

        public override int GetMaxLicense()
        {
            return 2;
        }

        /// <summary>
        /// Counts index pairs whose WMP object is enabled and whose ME device is enabled.
        /// CheckLicense uses the same filter, so this count matches the number of objects it hands
        /// to the license checks.
        /// </summary>
        public override int GetActiveSignals()
        {
            int result = 0;
            for(int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if(mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.MeObjects[i]))
                {
                    result++;
                }
            }
            return result;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Display text for a license code. 1 gives "50 Groups", 2 gives "100 Groups", and any
        /// other number gives "15 Groups". A non-numeric string gives "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out _))
            {
                switch (int.Parse(appLicense))
                {
                    case 1:
                        return "50 Groups";
                    case 2:
                        return "100 Groups";
                    case 4:
                        return "15 Groups";
                    default:
                        return "15 Groups";
                }
            }
            else
            {
                return "-";
            }
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender must be a CellModificationModel. Any other sender makes the cast throw before
        /// the event is raised.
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
            UpdateNeedSave("", e);
        }
        #endregion

        #region   DataGridView

        /// <summary>
        /// The row holds internal cells first and external cells after them, which is why external
        /// column constants are offset by mInternal.ColumnsCount. The indexChanged and rowIndex
        /// arguments do not affect which cells are locked.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_AC_NUM].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FUNCTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_COMMANDS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_GROUP].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CONTROLLER].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per WmpObjects index. Internal cells are added before external cells, and
        /// conversion cells go last when enabled. That order must match the column layout assumed
        /// by CheckThisRowSpecific, ValidateCell and UpdateObjectsFromRowInfo. On any exception,
        /// rows is null and the message includes the exception text.
        /// </summary>
        public override Boolean PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> _rows = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);

                    // ConversionsEnabled in this class returns false, so the conversion cells are
                    // not added from here.
                    if(ConversionsEnabled())
                        PopulateExtraParameters(ref row, i);

                    // One color is applied to every cell of the row before visibility and
                    // read-only state are set.
                    Color rowColor = GetRowBackColor(i);
                    foreach (DataGridViewCell dc in row.Cells)
                    {
                        dc.Style.BackColor = rowColor;
                    }

                    _rows.Add(row);

                    ApplyRowVisualization(row, i);

                    CheckThisRowSpecific(row, -1);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }

            rows = _rows;
            errorMessage = "";
            return true;

        }

        /// <summary>
        /// Adds a summary text cell followed by a button cell. The button must sit directly to the
        /// right of the summary, because the click handler writes to the cell at ColumnIndex - 1.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell dgvButton;

            DataGridViewTextBoxCell dgvText = new DataGridViewTextBoxCell();
            dgvText.Value = "";

            dgvButton = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    // The grid is reached as the clicked control's grandparent. The object index
                    // is read from the selected row's first cell minus one, replacing the captured
                    // i. For example, a row showing 5 in column 0 edits object index 4.
                    Control thisControl = (Control)o;
                    DataGridViewCell dgvCell = ((DataGridView)thisControl.Parent.Parent).SelectedCells[0];
                    i = Convert.ToInt32(dgvCell.OwningRow.Cells[0].Value) - 1;
                    DataGridViewCell dgvCellConversion = ((DataGridView)thisControl.Parent.Parent).Rows[dgvCell.RowIndex].Cells[dgvCell.ColumnIndex - 1];

                    // The dialog works on conversion copies of both objects. Only when SaveResults
                    // is set are the chosen filters and operations written back into both lists.
                    ConversionObject iwmpObjConv = new ConversionObject(mInternal.WmpObjects[i]);
                    ConversionObject imeObjConv = new ConversionObject(mExternal.MeObjects[i]);
                    using (frmSelectConversion conversionForm = new frmSelectConversion(mFilters, mOperations, iwmpObjConv, imeObjConv, Internal_Protocol.MBS, External_Protocol.ME))
                    {
                        conversionForm.StartPosition = FormStartPosition.CenterParent;
                        conversionForm.ShowDialog();

                        if (conversionForm.SaveResults)
                        {
                            mInternal.WmpObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.WmpObjects[i], conversionForm.InternalObject);
                            mExternal.MeObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MeObjects[i], conversionForm.ExternalObject);

                            // If either side has any filter or operation, the summary cell gets
                            // the combined text and the button reads the enabled label. Otherwise
                            // both are reset to "" and "-".
                            if (conversionForm.InternalObject.FilterIDs.Count > 0 ||
                                conversionForm.InternalObject.OperationIDs.Count > 0 ||
                                conversionForm.ExternalObject.FilterIDs.Count > 0 ||
                                conversionForm.ExternalObject.OperationIDs.Count > 0)
                            {
                                dgvCellConversion.Value = JalvirixConversion.CreateStringFromConversions(conversionForm.InternalObject.FilterIDs, conversionForm.InternalObject.OperationIDs, conversionForm.ExternalObject.FilterIDs, conversionForm.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                dgvCellConversion.Value = "";
                                e.Text = "-";
                            }

                            UpdateNeedSave("", e);
                        }
                    }

                    // Marked handled whether or not the dialog was saved.
                    e.Handled = true;
                }
            };

            // Sets the initial cell values with the same rule the click handler applies after an
            // edit, so a freshly built row and an edited row look the same.
            if (mInternal.WmpObjects[i].FilterIDs.Count > 0 ||
                mInternal.WmpObjects[i].OperationIDs.Count > 0 ||
                mExternal.MeObjects[i].FilterIDs.Count > 0 ||
                mExternal.MeObjects[i].OperationIDs.Count > 0)
            {
                dgvText.Value = JalvirixConversion.CreateStringFromConversions(mInternal.WmpObjects[i].FilterIDs,
                                                                                     mInternal.WmpObjects[i].OperationIDs,
                                                                                     mExternal.MeObjects[i].FilterIDs,
                                                                                     mExternal.MeObjects[i].OperationIDs);
                dgvButton.Value = Properties.Resources.text_enabled;
            }
            else
            {
                dgvButton.Value = "-";
            }

            row.Cells.Add(dgvText);
            row.Cells.Add(dgvButton);

            // Virtual rows keep their conversion text, but the button cannot be used.
            if (mInternal.WmpObjects[i].IsVirtual)
            {
                dgvButton.ReadOnly = true;
            }

        }


        /// <summary>
        /// Splits the edited row back into its two halves. The object index comes from the first
        /// cell minus one. Each cell is cloned and its Value copied explicitly, so the new rows
        /// carry the edited values.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempRow = new DataGridViewRow();
            int thisIdxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell tempCel = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCel.Value = oldDataRow.Cells[i].Value;
                tempRow.Cells.Add(tempCel);
            }

            mInternal.SaveThisRow(tempRow, thisIdxConfig);

            tempRow = new DataGridViewRow();
            // External cells are copied into a row that starts at index 0, so SaveThisRow sees the
            // external side's own column numbers.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell tempCel = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCel.Value = oldDataRow.Cells[i].Value;
                tempRow.Cells.Add(tempCel);
            }

            mExternal.SaveThisRow(tempRow, thisIdxConfig);
            // Runs after both saves, so the stored address reflects the just-saved enable state
            // and AC number.
            StoreUserAddress(thisIdxConfig);
        }

        /// <summary>
        /// Records the object's enable state keyed by signal spec, group, -1 and controller.
        /// CreateMEWMPObject later queries the same store with the signal spec, unit index, -1 and
        /// controller index, so regenerating signals brings back the user's choice.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            HvacCharacter hvacInfo = new HvacCharacter
            {
                Signal = mExternal.MeObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.MeObjects[idxConfig].GroupID,
                OuIndex = -1,
                PortIndex = mExternal.MeObjects[idxConfig].G50ID
            };
            AddressesStorer.AddItem(
                    hvacInfo,
                    mInternal.WmpObjects[idxConfig].AcNum.ToString(),
                    mInternal.WmpObjects[idxConfig].IsEnabled,
                    false,
                    "",
                    "");
        }

        /// <summary>
        /// Removes the pair at one position, then renumbers ME ConfigID and ExternalID to equal the
        /// list position. Callers delete in descending ConfigID order, which relies on ConfigID
        /// equalling the index. For example, to drop 3 and 5, deleting 5 first leaves 3 still at
        /// index 3.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.WmpObjects.RemoveAt(index);
            mExternal.MeObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            for (int i = 0; i < mExternal.MeObjects.Count; i++)
            {
                MeObject meObj = new MeObject(mExternal.MeObjects[i]);
                meObj.ConfigID = (short)i;
                meObj.ExternalID = (short)i;
                mExternal.MeObjects[i] = meObj;
            }
        }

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
        /// General rows and virtual rows take priority. Other rows alternate shades by group
        /// parity, so groups 0 and 2 share one shade and groups 1 and 3 share the other. A GroupID
        /// of -1 gives -1 % 2 == -1 and falls to the odd shade.
        /// </summary>
        public override Color GetRowBackColor(int objectIndex)
        {
            if (IsGeneralRow(objectIndex))
                return JalvirixColors.BACK_CELL_GENERAL;

            if (IsVirtualRow(objectIndex))
                return JalvirixColors.BACK_CELL_VIRTUAL;
            return GetColorTemplate(mExternal.MeObjects[objectIndex].GroupID);
        }

        private Color GetColorTemplate(int groupID)
        {
            if (groupID % 2 == 0)
                return JalvirixColors.GetBaseColor(5, false);
            else
                return JalvirixColors.GetBaseColor(5, true);
        }

        /// <summary>
        /// Uses the ME device's enable state, not the WMP object's IsEnabled flag.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MeObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;
            return Color.Black;
        }
        #endregion

        #region   Checks
        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: no enabled signals, then WMP
        /// parameters, then ME parameters, then license, then per-object checks. Every path assigns
        /// error.
        /// </summary>
        public override Boolean CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage,out bool showWarning, out string warningMessage)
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

            if (!CheckMEParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.ME.Resources.error_maxGroup;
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
        #endregion

        #region   Conversions

        /// <summary>
        /// Both sides re-resolve their conversion references against the same filter and operation
        /// lists.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }
        #endregion

        #region Forms

        #region   Load Forms
        /// <summary>
        /// The form reports edits through UpdateInfoInternal, which decides whether to mark the
        /// project dirty or reload the grid.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalWMP form = (frmInternalWMP)GetInternalForm();
            form.UpdateInfo += UpdateInfoInternal;
            form.SetUpdateModeEnabled(false);
            return form;
        }

        /// <summary>
        /// Hooks the six form events whose handlers rewrite G50List and regenerate signals. The
        /// form is then set up as an embedded child (TopLevel false, docked to fill) rather than a
        /// separate window.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMe form = (frmExternalMe)GetExternalForm();
            form.UpdateInfo += UpdateInfoExternal;
            form.ModifyControllerNoUpdate += ModifyControllerNoUpdate;
            form.EnableGroup += EnableGroup;
            form.ModifyGroupUpdate += ModifyGroupUpdate;
            form.ModifyController += ModifyController;
            form.StopUpdate += StopUpdate;
            form.SetInternalProtocol(Internal_Protocol.WMP);
            form.SetLabelInformationWMP(true);
            form.SetConsumptionEnabled(false);
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }
        #endregion

        private Boolean CheckMEParams()
        {
            return true;
        }

        private string CheckObjects(ref int firstError)
        {
            return "0";
        }

        /// <summary>
        /// Fills the same EnabledWmpObjects and EnabledMEObjects fields that PreXBLActions uses,
        /// replacing their contents. Only pairs whose WMP object and ME device are both enabled are
        /// included. The lists are cleared only when both checks pass, so after a failure they
        /// still hold the filtered objects.
        /// </summary>
        public Boolean CheckLicense(out string errorMessage)
        {
            #region Create Objects Introduced

            mInternal.EnabledWmpObjects = new List<WmpObject>();
            mExternal.EnabledMEObjects = new List<MeObject>();
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.MeObjects[i]))
                {
                    mInternal.EnabledWmpObjects.Add(new WmpObject(mInternal.WmpObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledWmpObjects.Count
                    });
                    mExternal.EnabledMEObjects.Add(mExternal.MeObjects[i]);
                }
            }
            #endregion

            // The internal message is returned as soon as the internal check fails, and the
            // external check is skipped.
            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;
            
            mInternal.EnabledWmpObjects.Clear();
            mExternal.EnabledMEObjects.Clear();
            errorMessage = "";
            return true;
        }
        #endregion

        #region   Translations
        /// <summary>
        /// Strips up to two trailing newline characters, which handles a "\r\n" ending. A line
        /// starting with "0" is parsed by the internal side and any other line, including an empty
        /// one, by the external side. Only the internal parser receives stringValue. On any
        /// exception, id and value are set to -1.
        /// </summary>
        public override void ParseChangeOfValue(String line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0,line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);


                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value,  ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value,  ref id);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                id = -1;
                value = -1;
            }
        }
        #endregion

        #region   Comms

        /// <summary>
        /// Column 1 builds an internal write line and every other column an external one. rowIndex
        /// and priority do not take part, and an exception gives "".
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string tempString = "";
            try
            {
                if (columnIndex == 1)
                    tempString = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                else
                    tempString = mExternal.CreateExternalUpdateValueLine(value, cfgId);

                return tempString;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return "";
            }
        }

        /// <summary>
        /// Uses the same column 1 versus other split as CreateUpdateValueLine.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string tempResponse;
                if (columnIndex == 1)
                    tempResponse = mInternal.CreateInternalAskValueLine(objConfigID);
                else
                    tempResponse = mExternal.CreateExternalAskValueLine(objConfigID);

                return tempResponse;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return "";
            }
        }


        /// <summary>
        /// Builds the ask line for both sides. If either one throws, both entries come back as "".
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string InResponse = mInternal.CreateInternalAskValueLine(objConfigID);
                string ExResponse = mExternal.CreateExternalAskValueLine(objConfigID);
                return new string[] { InResponse, ExResponse };
            }
            catch (Exception e)
            {
                string[] response = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return response;
            }
        }

        #endregion

        #region   Get/Set Information GUI
        /// <summary>
        /// The internal side sets both flags. A modification marks the project dirty, and a reload
        /// request refreshes the whole grid.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {

            Boolean modificErr = false;
            Boolean reloadInfo = false;

            mInternal.UpdateInfoInternal(sender, e, ref modificErr, ref reloadInfo);
            if (modificErr) UpdateNeedSave(sender, e);
            if (reloadInfo) UpdateSignalsGridView("", e);

        }

        /// <summary>
        /// Chooses the setting by control name, and names not listed are ignored. The decimal
        /// control value is compared with the stored int, so dirtiness is flagged only on a real
        /// change. The value is still written back, truncated to int.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            Control thisControl = (Control)sender;
            Boolean modificErr = false;
            switch (thisControl.Name)
            {
                case "nb_pollPeriod":
                    NumericUpDown thisPeriodo = (NumericUpDown)thisControl;
                    if (mExternal.PollPeriod != thisPeriodo.Value)
                    {
                        modificErr = true;
                    }
                    mExternal.PollPeriod = ((int)thisPeriodo.Value);
                    break;
                case "nb_ansTout":
                    NumericUpDown thisAnsTout = (NumericUpDown)thisControl;
                    if (mExternal.AnswerTimeout != thisAnsTout.Value)
                    {
                        modificErr = true;
                    }
                    mExternal.AnswerTimeout = ((int)thisAnsTout.Value);
                    break;
                case "nb_conTout":
                    NumericUpDown thisConTout = (NumericUpDown)thisControl;
                    if (mExternal.ControllerTimeout != thisConTout.Value)
                    {
                        modificErr = true;
                    }
                    mExternal.ControllerTimeout = ((int)thisConTout.Value);
                    break;
            }
            if (modificErr) UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Event args carry the controller index, the group index and whether to refresh. First,
        /// the AC number of virtual objects on this controller is refreshed, because GetAcNum
        /// depends on which group is the first one enabled.
        /// </summary>
        private void EnableGroup(object sender, EventArgs e)
        {
            MyEventArgs auxArgs = (MyEventArgs)e;
            int selectedController = (int)auxArgs.Args[0];
            int selectedGroup = (int)auxArgs.Args[1];
            bool updateGrid = (bool)auxArgs.Args[2];

            MeController meG50 = new MeController((MeController)sender);
            var auxArray = mExternal.MeObjects.Where(x => x.G50ID == meG50.Index && x.IsVirtual).Select(o => o.ConfigID).ToList();
            foreach (int configME in auxArray)
            {
                mInternal.WmpObjects.Find(x => x.ConfigID == configME).AcNum = GetAcNum(meG50);
            }
            mExternal.G50List[selectedController] = meG50;
            // On enable, the controller-level signal is created if missing (at 0 for controller 0,
            // otherwise appended) before the group's signals. The +1 is needed because
            // CreateGroupSignals treats 0 as "no group".
            if (meG50.Groups[selectedGroup].Enabled)
            {
                int idOffset;
                if (selectedController == 0)
                {
                    idOffset = 0;
                }
                else
                {
                    idOffset = mExternal.MeObjects.Count;
                }
                CreateControllerSignals(meG50, idOffset);
                CreateGroupSignals(meG50, selectedController, (selectedGroup + 1));

            }
            else
            {
                // Group signals are removed first. The controller signal then goes only if no
                // group on the controller remains enabled.
                DeleteGroupSignals(meG50, (selectedGroup + 1));
                DeleteControllerSignals(meG50);
            }

            if (updateGrid)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }

        }

        /// <summary>
        /// Returns one past the highest ConfigID on this controller with a lower group index, or 0
        /// when there is none. The controller-level signal is created with -1 in the group
        /// position, so once it exists the result lands after it. For example, controller signal 0
        /// plus an FU group at 1..7 gives 8 for a later group.
        /// </summary>
        private int CalculteIdToInsert(int selectedController, int selectedGroup)
        {
            var elementsToEvaluate = mExternal.MeObjects.Where(x => x.G50ID == selectedController && x.GroupID < selectedGroup).ToList();
            if (elementsToEvaluate.Count == 0) return 0;
            return elementsToEvaluate.OrderByDescending(x => x.ConfigID).ToList().First().ConfigID + 1;
        }
        #endregion

        #region Called from Stock StaticMe

        /// <summary>
        /// Stores the controller's new settings and marks the project dirty without touching any
        /// signals.
        /// </summary>
        private void ModifyControllerNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs auxArgs = (MyEventArgs)e;
            MeController meG50 = new MeController((MeController)sender);
            int selectedController = (int)auxArgs.Args[0];
            mExternal.G50List[selectedController] = meG50;
            UpdateNeedSave("", e);
        }


        /// <summary>
        /// Replaces the group copy. A disabled group only marks the project dirty, and its existing
        /// signals stay. An enabled group has its signals deleted highest ConfigID first and then
        /// regenerated. selectedGroup is used as the 0-based GroupID here and passed +1 to
        /// CreateGroupSignals.
        /// </summary>
        private void ModifyGroupUpdate(object sender, EventArgs e)
        {
            MyEventArgs auxArgs = (MyEventArgs)e;
            MeGroup auxGroup = new MeGroup((MeGroup)sender);
            int selectedController = (int)auxArgs.Args[0];
            int selectedGroup = (int)auxArgs.Args[1];
            EventHandler auxSave = UpdateNeedSave;
            mExternal.G50List[selectedController].Groups[selectedGroup] = auxGroup;
            if (!mExternal.G50List[selectedController].Groups[selectedGroup].Enabled)
            {
                auxSave("", e);
                return;
            }
            var auxObjectsToRemove = mExternal.MeObjects.Where(x => x.GroupID == selectedGroup && x.G50ID == selectedController).ToList();
            foreach (var element in auxObjectsToRemove.OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(element.ConfigID);
            }
            CreateGroupSignals(mExternal.G50List[selectedController], selectedController, selectedGroup + 1);
            UpdateSignalsGridView("", e);
            auxSave("", e);
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The objects to remove are collected before the enabled check. If no group is enabled,
        /// only the save flag is raised and the existing signals stay. Otherwise all of the
        /// controller's signals are rebuilt: the controller signal first, then each enabled group
        /// in index order, each inserted after the previous ones.
        /// </summary>
        private void ModifyController(object sender, EventArgs e)
        {
            MyEventArgs auxArgs = (MyEventArgs)e;
            MeController meG50 = new MeController((MeController)sender);
            int selectedController = (int)auxArgs.Args[0];
            EventHandler auxSave = UpdateNeedSave;
            mExternal.G50List[selectedController] = meG50;
            var auxObjectsToRemove = mExternal.MeObjects.Where(x => x.G50ID == selectedController).ToList();

            bool isSomeThingEnabled = false;
            foreach (MeGroup group in meG50.Groups)
            {
                if (group.Enabled)
                {
                    isSomeThingEnabled = true;
                }
            }

            if (!isSomeThingEnabled)
            {
                auxSave("", e);
                return;
            }


            foreach (var element in auxObjectsToRemove.OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(element.ConfigID);
            }

            CreateControllerSignals(meG50, selectedController == 0 ? 0 : mExternal.MeObjects.Count);
            for (int i = 0; i < mExternal.G50List[selectedController].Groups.Count; i++)
            {
                if (mExternal.G50List[selectedController].Groups[i].Enabled)
                {
                    CreateGroupSignals(mExternal.G50List[selectedController], selectedController, i + 1);
                }
            }

            UpdateSignalsGridView("", e);
            auxSave("", e);
        }

        #region Abstract

        /// <summary>
        /// Opens a gap for the new group, creates its signals in that gap, and re-sorts both lists.
        /// The gap size comes from GetSignalsToAdd and must equal the number
        /// CreateSignalsWithParams creates. For example, an FU group inserted at 8 pushes existing
        /// ConfigIDs from 8 up by 7 and fills 8..14.
        /// </summary>
        public void CreateGroupSignals(MeController g50, int selectedController, int enabledIndex)
        {
            if (enabledIndex == 0) return;
            int groupIndex = enabledIndex - 1;
            if (g50.Groups[groupIndex].Type == MEGroupType.SYS_COMPONENT) return;
            int configIDOffset = CalculteIdToInsert(selectedController, groupIndex);
            int signalsToAdd = GetSignalsToAdd(mExternal.G50List[selectedController], groupIndex);
            mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            CreateSignalsWithParams(g50.Index, g50.Groups[groupIndex], configIDOffset);
            // The re-sort restores ConfigID order on both lists, which DeleteObject and the
            // parallel indexing depend on.
            mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// FU groups get 7 signals: on/off, mode, fan speed, setpoint, ambient temperature, error
        /// code and comm error. IC groups add vane position for 8. Any other type gets 0, matching
        /// CreateSignalsWithParams, which creates nothing for it.
        /// </summary>
        internal int GetSignalsToAdd(MeController meG50, int selectedGroup)
        {
            int res = 0;
            MEGroupType groupType = meG50.Groups[selectedGroup].Type;
            switch (groupType)
            {
                case MEGroupType.IC:
                case MEGroupType.FU:
                    res = 7;
                    if (groupType == MEGroupType.IC) res++;
                    break;
            }
            return res;
        }
        #endregion


        /// <summary>
        /// Converts the 1-based index back to a GroupID and deletes matching objects from the
        /// highest ConfigID down, so the indexes still to be removed do not shift.
        /// </summary>
        private void DeleteGroupSignals(MeController g50, int enabledIndex)
        {
            if (enabledIndex == 0) return;
            int groupIndex = enabledIndex - 1;
            var auxObjectsToRemove = mExternal.MeObjects.Where(x => x.GroupID == groupIndex && x.G50ID == g50.Index).ToList();
            foreach (var element in auxObjectsToRemove.OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(element.ConfigID);
            }
        }

        /// <summary>
        /// Acts only when the controller has no objects at all, so repeated calls never add a
        /// second controller signal. It shifts later ConfigIDs by one and inserts the pair at
        /// configIDOffset.
        /// </summary>
        public void CreateControllerSignals(MeController g50, int configIDOffset)
        {
            var auxList = mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList();
            if (auxList.Count == 0)
            {
                int signalsToAdd = 1;
                mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
                mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
                CreateThisControllerSignals(g50, configIDOffset);
                mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// The flag starts true and any enabled group clears it. Deletion therefore happens only
        /// when every group on the controller is disabled.
        /// </summary>
        private void DeleteControllerSignals(MeController g50)
        {
            bool isSomeThingEnabled = true;
            foreach (MeGroup group in g50.Groups)
            {
                if (group.Enabled)
                {
                    isSomeThingEnabled = false;
                }
            }

            if (isSomeThingEnabled)
            {
                DeleteThisControllerSignals(g50);
            }
        }

        /// <summary>
        /// Removes everything on this controller, group signals included, highest ConfigID first.
        /// </summary>
        private void DeleteThisControllerSignals(MeController g50)
        {
            var auxObjectsToRemove = mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList();
            foreach (var element in auxObjectsToRemove.OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(element.ConfigID);
            }
        }

        /// <summary>
        /// With the default -1, each side appends at its own list end. Otherwise both sides use the
        /// given ConfigID. The WMP object is flagged fixed, virtual and general, and uses
        /// GetAcNum's value as its AC number.
        /// </summary>
        private void CreateThisControllerSignals(MeController g50, int configID = -1)
        {
            int startConfigID;
            if (configID == -1)
            {
                startConfigID = mInternal.WmpObjects.Count;
            }
            else
            {
                startConfigID = configID;
            }

            int acNum = GetAcNum(g50);
            CreateMEWMPObject(g50.Index, -1, 9, SIG_WMP_ME_OU_COMMERROR, startConfigID, acNum, 0, true, true, true, 1, false);
            if (configID == -1)
            {
                startConfigID = mExternal.MeObjects.Count;
            }
            else
            {
                startConfigID = configID;
            }
            mExternal.CreateMEObject(startConfigID, startConfigID, -1, g50.Index, true, true, true, 9, SIG_WMP_ME_OU_COMMERROR, 1, true);
        }

        /// <summary>
        /// Uses the first enabled group in list order. Controller 0 gives Idx + 1, and any later
        /// controller adds 50. For example, controller 1 with first enabled Idx 3 gives 54. With no
        /// enabled group the result is -1.
        /// </summary>
        private int GetAcNum(MeController g50)
        {
            int acNum = -1;
            int acNumG50 = 0;
            if (g50.Index > 0)
                acNumG50 = 50;
            if (g50.Groups.Where(x => x.Enabled).Any())
            {
                acNum = g50.Groups.Where(x => x.Enabled).ToList()[0].Idx + acNumG50 + 1;
            }
            return acNum;
        }
        /// <summary>
        /// The AC number is group.Idx + 1, plus 50 for any controller other than 0, matching
        /// GetAcNum. The WMP objects are created first, then the counter restarts for the ME
        /// objects with the same sequence and the IC-only vane step. This gives each pair the same
        /// ConfigID.
        /// </summary>
        private void CreateSignalsWithParams(int g50Index, MeGroup group, int configID = -1)
        {
            int startConfigID;
            if (configID == -1)
            {
                startConfigID = mInternal.WmpObjects.Count;
            }
            else
            {
                startConfigID = configID;
            }
            int acNum;
            if (g50Index == 0)
            {
                acNum = group.Idx + 1;
            }
            else
            {
                acNum = 50 + group.Idx + 1;
            }
            // The conversion IDs passed here refer to the operations set up in
            // InitializeConversions. Mode, fan and vane use 2, 3 and 4, setpoint and ambient
            // temperature use 0, comm error uses 1, and -1 means none.
            switch (group.Type)
            {
                case MEGroupType.IC:
                case MEGroupType.FU:
                    CreateMEWMPObject(g50Index, group.Idx, SIG_WMP_ME_IU_ONOFF, SIG_WMP_ME_IU_ONOFF, startConfigID, acNum, 2, true, false, false, -1, false);
                    startConfigID++;
                    CreateMEWMPObject(g50Index, group.Idx, SIG_WMP_ME_IU_MODE, SIG_WMP_ME_IU_MODE, startConfigID, acNum, 2, true, false, false, 2, false);
                    startConfigID++;
                    CreateMEWMPObject(g50Index, group.Idx, SIG_WMP_ME_IU_FANSPEED, SIG_WMP_ME_IU_FANSPEED, startConfigID, acNum, 2, true, false, false, 3, false);
                    startConfigID++;
                    if (group.Type == MEGroupType.IC)
                    {
                        CreateMEWMPObject(g50Index, group.Idx, SIG_WMP_ME_IU_VANEPOS, SIG_WMP_ME_IU_VANEPOS, startConfigID, acNum, 2, true, false, false, 4, false);
                        startConfigID++;
                    }
                    CreateMEWMPObject(g50Index, group.Idx, 5, SIG_WMP_ME_IU_SETPOINT, startConfigID, acNum, 2, true, false, false, 0, false);
                    startConfigID++;
                    CreateMEWMPObject(g50Index, group.Idx, 6, SIG_WMP_ME_IU_AMBTEMP, startConfigID, acNum, 0, true, false, false, 0, false);
                    startConfigID++;
                    CreateMEWMPObject(g50Index, group.Idx, 7, SIG_WMP_ME_IU_UNIT_ERRORCODE, startConfigID, acNum, 0, true, false, false, -1, false);
                    startConfigID++;
                    CreateMEWMPObject(g50Index, group.Idx, 8, SIG_WMP_ME_IU_COMMERROR, startConfigID, acNum, 0, true, false, false, 1, false);
                    startConfigID++;
                    break;
            }
            if (configID == -1)
            {
                startConfigID = mExternal.MeObjects.Count;
            }
            else
            {
                startConfigID = configID;
            }
            // Must mirror the WMP sequence above step for step. An extra or missing ME object
            // would misalign every later index pair.
            switch (group.Type)
            {
                case MEGroupType.IC:
                case MEGroupType.FU:
                    mExternal.CreateMEObject(startConfigID, startConfigID, group.Idx, g50Index, false, true, true, SIG_WMP_ME_IU_ONOFF, SIG_WMP_ME_IU_ONOFF, -1, false);
                    startConfigID++;
                    mExternal.CreateMEObject(startConfigID, startConfigID, group.Idx, g50Index, false, true, true, SIG_WMP_ME_IU_MODE, SIG_WMP_ME_IU_MODE, 2, true);
                    startConfigID++;
                    mExternal.CreateMEObject(startConfigID, startConfigID, group.Idx, g50Index, false, true, true, SIG_WMP_ME_IU_FANSPEED, SIG_WMP_ME_IU_FANSPEED, 3, true);
                    startConfigID++;
                    if (group.Type == MEGroupType.IC)
                    {
                        mExternal.CreateMEObject(startConfigID, startConfigID, group.Idx, g50Index, false, true, true, SIG_WMP_ME_IU_VANEPOS, SIG_WMP_ME_IU_VANEPOS, 4, true);
                        startConfigID++;
                    }
                    mExternal.CreateMEObject(startConfigID, startConfigID, group.Idx, g50Index, false, true, true, SIG_WMP_ME_IU_SETPOINT, SIG_WMP_ME_IU_SETPOINT, 0, true);
                    startConfigID++;
                    mExternal.CreateMEObject(startConfigID, startConfigID, group.Idx, g50Index, false, true, true, SIG_WMP_ME_IU_AMBTEMP, SIG_WMP_ME_IU_AMBTEMP, 0, true);
                    startConfigID++;
                    mExternal.CreateMEObject(startConfigID, startConfigID, group.Idx, g50Index, false, true, true, 10, SIG_WMP_ME_IU_UNIT_ERRORCODE, -1, false);
                    startConfigID++;
                    mExternal.CreateMEObject(startConfigID, startConfigID, group.Idx, g50Index, false, true, true, 9, SIG_WMP_ME_IU_COMMERROR, 1, true);
                    startConfigID++;
                    break;
            }
        }

        /// <summary>
        /// The same ConfigID is used as both config and external ID. Whether the signal starts
        /// active comes from AddressesStorer, keyed by signal spec, unit index and controller, so
        /// re-created signals keep their stored state.
        /// </summary>
        private void CreateMEWMPObject(int g50Index, int unitIdx, int idxSignal, int idxSignalSpec, int idxConfigOffset, int acNum, int command, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            bool active = AddressesStorer.GetActiveFromUnit(true, idxSignalSpec, unitIdx, -1, g50Index);
            mInternal.CreateWMPObject(idxConfigOffset, idxConfigOffset, GetSignalName(isGeneral, idxSignalSpec), active, acNum, idxSignal, idxSignalSpec, GetAllowedValues(isGeneral, idxSignalSpec), command, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }

        /// <summary>
        /// General rows only name the outdoor comm error signal. Any other spec gives "" on either
        /// branch.
        /// </summary>
        private string GetSignalName(bool isGeneral, int signalSpecIndex)
        {
            if (isGeneral)
            {
                switch(signalSpecIndex)
                {
                    case SIG_WMP_ME_OU_COMMERROR:
                        return "Comm Error OU";
                    default:
                        return "";
                }
            }

            switch (signalSpecIndex)
            {
                case SIG_WMP_ME_IU_ONOFF:
                    return "On/Off";
                case SIG_WMP_ME_IU_MODE:
                    return "Operation Mode";
                case SIG_WMP_ME_IU_FANSPEED:
                    return "Fan Speed";
                case SIG_WMP_ME_IU_VANEPOS:
                    return "Vane Position";
                case SIG_WMP_ME_IU_SETPOINT:
                    return "Temperature Setpoint (x10) (ºC) ";
                case SIG_WMP_ME_IU_AMBTEMP:
                    return "AC Ambient Temperature (x10) (-35..92,5ºC)";
                case SIG_WMP_ME_IU_UNIT_ERRORCODE:
                    return "Unit Error code (0-No Error,X-Error)";
                case SIG_WMP_ME_IU_COMMERROR:
                    return "Error IU ";
                default:
                    return "";

            }

        }
        
        /// <summary>
        /// Text shown as the signal's allowed values. It is also used by
        /// GetInternalDiagnosticTooltip.
        /// </summary>
        private string GetAllowedValues(bool isGeneral, int signalSpecIndex)
        {
            if (isGeneral)
            {
                if (signalSpecIndex == SIG_WMP_ME_OU_COMMERROR)
                    return "OK/ERR";
                return "";
            }

            switch (signalSpecIndex)
            {
                case SIG_WMP_ME_IU_ONOFF:
                    return "ON/OFF";
                case SIG_WMP_ME_IU_MODE:
                    return "HEAT/COOL/FAN/DRY/AUTO";
                case SIG_WMP_ME_IU_FANSPEED:
                    return "1/2/3/4/5/AUTO";
                case SIG_WMP_ME_IU_VANEPOS:
                    return "1/2/3/4/5/AUTO/SWING";
                case SIG_WMP_ME_IU_SETPOINT:
                    return "(ºC)";
                case SIG_WMP_ME_IU_AMBTEMP:
                    return "(ºC)";
                case SIG_WMP_ME_IU_UNIT_ERRORCODE:
                    return "0/X (see user manual)";
                case SIG_WMP_ME_IU_COMMERROR:
                    return "OK/ERR";
                default:
                    return "";
            }

        }

        #endregion

        #region Private Methods
        #region   Get gridview columns
        /// <summary>
        /// colCount is passed by value, so the internal side gets offset 0 and the external side
        /// gets offset mInternal.ColumnsCount, matching the row layout.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int colCount = 0;
            mInternal.GetVisibleColumns(visibleCols, colCount);
            colCount += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, colCount);
            return visibleCols;
        }

        /// <summary>
        /// Returns no extra headers while ConversionsEnabled is false, which keeps the headers
        /// consistent with the rows built by PopulateSignalsGridView.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> res = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                res.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return res;
        }

        #endregion
        #region Configuration Forms

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalWMP tmp = (frmInternalWMP)_form;
            mInternal.LoadFormOptions(tmp);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMe tmp = (frmExternalMe)_form;
            mExternal.LoadFormOptions(tmp, _mComm);
        }

        #endregion
        #region Comm Protocol

        /// <summary>
        /// The comm object is stored for LoadExternalConfigOptions. The form receives the limits
        /// last set by UpdateProjectLicense.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMe externalForm = (frmExternalMe)frmExternal;
            _mComm = commObject;
            externalForm.InitializeComms(_mComm);
            externalForm.InitializeLicense(mExternal.MaxControllers, mExternal.MaxGroups);
        }

        #endregion

        #region  Permits to edit cells

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Hides two signal tab controls that do not apply to this project.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            return stuControl;
        }

        /// <summary>
        /// Column indexes below mInternal.ColumnsCount go to the internal side. The next block goes
        /// to the external side, shifted down by that count. Anything beyond those ranges allows
        /// multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            Boolean res = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                res = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                res = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            }

            return res;
        }

        public override Boolean IsEnabledObject(int objectId)
        {
            return true;
        }
        #endregion

        #region  Check Values
        /// <summary>
        /// Only the internal side validates here, and value takes no part in the check.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;
            return true;
        }
        #endregion

        public override Boolean IsFixedRows()
        {
            return true;
        }

        public override Boolean AllowCheckProject()
        {
            return true;
        }

        public override Boolean ImportAvailable()
        {
            return false;
        }


        public override Boolean ConversionsEnabled()
        {
            return false;
        }


        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// Reads the group type from the stored controller and group. GroupID -1, used by the
        /// controller-level signal, is treated as IC for the allowed-values lookup.
        /// </summary>
        public override String GetExternalDiagnosticTooltip(int objIndex)
        {
            MeObject tempObj = new MeObject(mExternal.MeObjects[objIndex]);
            MEGroupType tempGroupType;
            if (tempObj.GroupID != -1)
            {
                tempGroupType = mExternal.G50List[tempObj.G50ID].Groups[tempObj.GroupID].Type;
            }
            else
            {
                tempGroupType = MEGroupType.IC;
            }
            return JalvirixMe.GetSignalAllowedValues(tempObj.SignalIndex, tempGroupType, 4, -1);
        }

        /// <summary>
        /// Takes the ME object at the same index and builds the text with GetAllowedValues from its
        /// IsIndoorSignal flag and signal spec.
        /// </summary>
        public override String GetInternalDiagnosticTooltip(int objIndex)
        {
            MeObject tempObj = new MeObject(mExternal.MeObjects[objIndex]);
            return GetAllowedValues(tempObj.IsIndoorSignal, tempObj.SignalSpecIndex);
        }

        #region Versioning

        public override Boolean NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || (projVersion < JalvirixUtils.VersioningUtils.GetSWVersion()))
                return true;
            else
                return false;
        }

        /// <summary>
        /// The conversions are rebuilt first. The current lists are snapshotted before clearing, so
        /// the user's enable choices can be reapplied to the freshly generated objects.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            List<WmpObject> _userWmpObjects = mInternal.WmpObjects.ToList();
            List<MeObject> _userMEObjects = mExternal.MeObjects.ToList();
            mInternal.WmpObjects.Clear();
            mExternal.MeObjects.Clear();
            InitializeControllers();
            RestoreUserConfig(_userWmpObjects, _userMEObjects);
        }

        /// <summary>
        /// Each old pair is matched to a new ME object by group, signal index, signal spec and
        /// controller. The old enabled flag is then copied to the WMP object at that same index.
        /// Old entries with no match are dropped, and every other field takes its freshly generated
        /// value.
        /// </summary>
        private void RestoreUserConfig(List<WmpObject> _userWmpObjects, List<MeObject> _userMEObjects)
        {
            for (int i = 0; i < _userWmpObjects.Count; i++)
            {

                int tempIndex = mExternal.MeObjects.FindIndex(x => x.GroupID == _userMEObjects[i].GroupID && x.SignalIndex == _userMEObjects[i].SignalIndex && x.SignalSpecIndex == _userMEObjects[i].SignalSpecIndex && x.G50ID == _userMEObjects[i].G50ID);
                if (tempIndex != -1)
                {
                    WmpObject tempWmpObj = new WmpObject(mInternal.WmpObjects[tempIndex]);
                    tempWmpObj.IsEnabled = _userWmpObjects[i].IsEnabled;
                    mInternal.WmpObjects[tempIndex] = tempWmpObj;
                }
            }
        }

        /// <summary>
        /// Controllers with no enabled group get no signals. For the others, the controller signal
        /// is created first (at 0 for controller 0, appended for others) and each enabled group
        /// follows in index order. The delete loop removes any objects still tied to that
        /// controller.
        /// </summary>
        private void InitializeControllers()
        {
            for (int i = 0; i < mExternal.G50List.Count; i++)
            {
                Boolean isSomeThingEnabled = false;
                foreach (var group in mExternal.G50List[i].Groups)
                {
                    if (group.Enabled)
                    {
                        isSomeThingEnabled = true;
                    }
                }
                if (isSomeThingEnabled)
                {

                    var auxObjectsToRemove = mExternal.MeObjects.Where(x => x.G50ID == i).ToList();
                    foreach (var element in auxObjectsToRemove.OrderByDescending(x=> x.ConfigID).ToList())
                    {
                        
                        DeleteObject(element.ConfigID);
                    }

                    CreateControllerSignals(mExternal.G50List[i], i == 0 ? 0 : mExternal.MeObjects.Count);
                    for (int j = 0; j < mExternal.G50List[i].Groups.Count; j++)
                    {
                        if (mExternal.G50List[i].Groups[j].Enabled)
                        {
                            CreateGroupSignals(mExternal.G50List[i], i, j + 1);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Operation 0 is arithmetic and operations 1 to 4 are LUT remaps, whose third argument
        /// runs 0 to 3 to match the IDs of the four remappings below. Each remapping's second
        /// argument equals the length of its two equal-length value arrays, for example 9 for the
        /// second one.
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


            mRemappings.Clear();

            mRemappings.Add(JalvirixConversion.CreateRemapping(
                0,
                2,
                0,
                0,
                new float[] { 0, 1 },
                new float[] { 1, 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(
                1,
                9,
                0,
                0,
                new float[] { 0, 1, 2, 3, 4, 0, 0, 1, 4 },
                new float[] { 0, 1, 2, 3, 4, 5, 6, 8, 9 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(
                2,
                5,
                0,
                0,
                new float[] { 0, 1, 2, 3, 4 },
                new float[] { 0, 1, 2, 3, 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(
                3,
                7,
                0,
                0,
                new float[] { 0, 1, 2, 3, 4, 5, 10 },
                new float[] { 0, 1, 2, 3, 4, 5, 6 }));


        }

        #endregion

        #region Styles

        /// <summary>
        /// Permits to add a border at the bottom of a cell, checking the current id with the next one for different equipments
        /// </summary>
        /// <param name="objIndex">The current index to check</param>
        /// <param name="lastIndex">The last index to check</param>
        /// <returns></returns>
        public override Boolean IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // objIndex equal to the count means there is no row to compare, so no border is
                // drawn.
                if (objIndex == mExternal.MeObjects.Count) return false;

                // Draw border if controller or group change
                if (mExternal.MeObjects[objIndex].G50ID != mExternal.MeObjects[lastIndex].G50ID ||
                    mExternal.MeObjects[objIndex].GroupID != mExternal.MeObjects[lastIndex].GroupID)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                // An index outside the list lands here, and the result is no border.
                SessionLog.WriteError(e);
                return false;
            }
        }
        #endregion

        #region Check Methods

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        #endregion

        /// <summary>
        /// Splits by column range like ColumnAllowMultiChange, passing external columns relative to
        /// their own block. The row-validation mode reported by either side is discarded, and
        /// columns past both blocks always validate.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation checkRowMode;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out checkRowMode);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out checkRowMode);
            }
            return true;
        }

        /// <summary>
        /// When hiding is on, a row stays visible only if both its ME device and its WMP object are
        /// enabled.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = (mExternal.IsEnabledDevice(mExternal.MeObjects[objCfgId]) && mInternal.WmpObjects[objCfgId].IsEnabled);
            }
            else
            {
                row.Visible = true;
            }

        }
        #endregion

        #region User Guide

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
                return true;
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
            get{ return true; }
        }

        public override bool HasSupportedOrderCodes
        {
            get { return true; }
        }

        public override string GetImagePath => null;

        /// <summary>
        /// This note is shown to the user as the gateway information text.
        /// </summary>
        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };

        /// <summary>
        /// Licenses come from the external side for the RT_AIR platform, and the dual-template flag
        /// does not change the result.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000" };
        }

        public override string ExtraInfoSlug => "-ha";

        #endregion
    }
}
