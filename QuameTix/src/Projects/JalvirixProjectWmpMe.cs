/*
 * Joins two protocol handlers into one project: mInternal keeps the WMP-side objects and mExternal
 * keeps the ME-side objects, and row i of the signals grid is WmpObjects[i] paired with
 * MeObjects[i], so every create, delete and sort here changes both lists together. The external
 * form raises events that rebuild signals for one controller or group. Old objects are deleted in
 * descending ConfigID order, config IDs are shifted to open a gap, new objects are created on both
 * sides with the same ConfigIDs, and both lists are sorted by ConfigID again. Before the XBL
 * build, PreXBLActions copies the enabled pairs, builds the device list and the conversion table,
 * and rewrites external IDs. Change-of-value, ask and update lines go to the internal or external
 * handler by their first character or by grid column, and the license string sets the controller
 * and group limits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Enums;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.WMP;
using QuameTix.Protocols.WMP.Internal;
using static QuameTix.Protocols.ME.JalvirixMe;
using static QuameTix.Protocols.WMP.JalvirixWmp;

namespace QuameTix.Projects
{
    /// <summary>
    /// Keeps WmpObjects and MeObjects the same length with matching order; DeleteObject,
    /// CreateGroupSignals and CreateControllerSignals each change both lists by the same count, and
    /// most index-based members here read both lists with one index.
    /// </summary>
    public class JalvirixProjectWmpMe : IntesisProject
    {
        #region WMP signal constants

        /// <summary>
        /// Signal spec indexes passed as idxSignalSpec to CreateMEWMPObject and matched by
        /// GetSignalName and GetAllowedValues; values 0 to 7 are per-group rows.
        /// </summary>
        private const int SIG_WMP_ME_IU_ONOFF = 0;

        private const int SIG_WMP_ME_IU_MODE = 1;

        private const int SIG_WMP_ME_IU_FANSPEED = 2;

        private const int SIG_WMP_ME_IU_VANEPOS = 3;

        private const int SIG_WMP_ME_IU_SETPOINT = 4;

        private const int SIG_WMP_ME_IU_AMBTEMP = 5;

        private const int SIG_WMP_ME_IU_UNIT_ERRORCODE = 6;

        private const int SIG_WMP_ME_IU_COMMERROR = 7;

        /// <summary>
        /// The only spec used for the controller-level (general) row, created by
        /// CreateThisControllerSignals; GetSignalName and GetAllowedValues look it up in their
        /// isGeneral branch.
        /// </summary>
        private const int SIG_WMP_ME_OU_COMMERROR = 8;

        #endregion

        /// <summary>
        /// Set by InitializeExternalComms and then handed to the external form by
        /// LoadExternalConfigOptions, so it stays unset until InitializeExternalComms has run.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        /// Jalvirix Add-ons objects
        public InternalWMP mInternal { get; set; }

        /// <summary>
        /// ME-side handler; its MeObjects list is index-aligned with mInternal.WmpObjects, and its
        /// G50List holds the controllers and groups that decide which signals exist.
        /// </summary>
        public ExternalME mExternal { get; set; }

        /// <summary>
        ///  Event to update ProjectSetup DGV from project
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        /// <summary>
        /// Event to update only one object of ProjectSetup DGV from project
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;

        /// <summary>
        /// Event to update the need to save flag from currently opened project
        /// </summary>
        public override event EventHandler UpdateNeedSave;

        /// <summary>
        /// Event to stop the update of the signals gridview.
        /// </summary>
        public override event EventHandler StopUpdateSignalsGridView;

        /// <summary>
        /// Raised by AutoEnumRegistersHandler, which forwards the internal handler's
        /// AutoEnumRegistersHandler event to the project setup.
        /// </summary>
        public override event EventHandler AutoEnumColMainHandler;

        /// builder from aggregation protocols of embeded internal and external protocols
        public override AppId ApplicationID => AppId.ME_AC_MBS;

        #region Constructors

        /// <summary>
        /// Creates both handlers and subscribes to the internal handler's grid events before
        /// anything can raise them, then fills the WMP value tables and registers OEM code 0.
        /// </summary>
        public JalvirixProjectWmpMe(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The address store is read by CreateMEWMPObject and written by StoreUserAddress, so
            // the enable choices made in the grid carry over when signals are rebuilt.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalWMP(false, initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal = new ExternalME(initializeForm);
            ConstructWMPDicationaryValues();
            OemCodes.Add(0);
        }

        /// <summary>
        /// Fills the WMP text tables; the array position is the value index, so for example mode
        /// value 4 reads "COOL" and vane value 6 reads "SWING".
        /// </summary>
        private void ConstructWMPDicationaryValues()
        {
            WMPDictionary.ProjectOnOff = new string[] { "OFF", "ON" };
            WMPDictionary.ProjectMode = new string[] { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
            WMPDictionary.ProjectFansp = new string[] { "AUTO", "1", "2", "3", "4" };
            WMPDictionary.ProjectVaneUD = new string[] { "AUTO", "1", "2", "3", "4", "5", "SWING" };
        }

        /// <summary>
        /// Reports an S700 project for this combination with no conditions.
        /// </summary>
        public override bool HasS700ProjectAvailable
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region XML methods

        /// <summary>
        /// Method to load internal XML node in XML protocol file
        /// </summary>
        /// <param name="node"></param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            // Each XML method only hands the node to the matching side; the internal and external
            // handlers parse and write their own parts.
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Method to load external XML node in XML protocol file
        /// </summary>
        /// <param name="node"></param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Method to load internal XmlElement of internal protocol in XML protocol file
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xDoc"></param>
        /// <returns></returns>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Method to load external XmlElement of external protocol in XML protocol file
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xDoc"></param>
        /// <returns></returns>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        #endregion

        #region XBL methods

        /// <summary>
        /// Creates Internal XBL Node from internal protocols
        /// </summary>
        /// <param name="internalNode"></param>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            // The XBL nodes are built by each side from the enabled lists that PreXBLActions fills
            // beforehand.
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Creates External XBL Node from external protocols
        /// </summary>
        /// <param name="externalNode"></param>
        /// <param name="messageError"></param>
        /// <returns></returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Method to check which signals are enabled and construct important data structures before
        /// constructing the XBL file.
        /// </summary>
        /// <param name="messageError">message returned when an error is detected.</param>
        /// <returns>true if the PreXBLActions worked, false otherwise.</returns>
        public override bool PreXBLActions(out string messageError)
        {
            // Builds the enabled lists in two passes. The first pass copies each enabled pair. The
            // second pass gives each copy its final external ID and its device index.
            messageError = "";

            try
            {

                // Reference to WMPObjects active in the project
                mInternal.EnabledWmpObjects = new List<WmpObject>();
                // New lists on every call, so running the build again does not add to entries left
                // from an earlier run.
                mInternal.WmpEnabledDevices = new List<WmpDevice>();
                // Reference to MEObjects active in the project
                mExternal.EnabledMEObjects = new List<MeObject>();

                // Only WmpObjects[i].IsEnabled is checked here, not whether the ME device is
                // enabled; CheckLicense and GetActiveSignals test both. The ME object at the same
                // index is added so the two enabled lists stay aligned.
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    if (mInternal.WmpObjects[i].IsEnabled)
                    {

                        // ExternalID is first set to the object's position in the enabled list.
                        // For example, enabled rows 0, 2 and 5 get 0, 1 and 2, and the second pass
                        // uses that number to find the ME partner.
                        WmpObject wmpObject = new WmpObject(mInternal.WmpObjects[i]);
                        // Calculate ACNum
                        wmpObject.ExternalID = (short)mInternal.EnabledWmpObjects.Count;

                        mInternal.EnabledWmpObjects.Add(wmpObject);
                        // Reference to MEObjects active in the project
                        mExternal.EnabledMEObjects.Add(mExternal.MeObjects[i]);
                    }
                }

                // Must run before the second pass, because GetDeviceIndex searches
                // WmpEnabledDevices; the conversion table and the ME comm-error update also come
                // before the external IDs are rewritten.
                MountDevicesArray();
                CreateConversionsTable();
                mExternal.UpdateG50CommError();

                // The temporary ExternalID from the first pass equals i, so
                // EnabledMEObjects[wMPObject.ExternalID] is the same entry as EnabledMEObjects[i]
                // below.
                for (int i = 0; i < mInternal.EnabledWmpObjects.Count; i++)
                {
                    WmpObject wMPObject = new WmpObject(mInternal.EnabledWmpObjects[i]);
                    // The ME partner is read through the temporary ExternalID before the next
                    // lines replace that value.
                    MeObject m50Object = new MeObject(mExternal.EnabledMEObjects[wMPObject.ExternalID]);
                    int groupIndex = GetRelativeGroupIndex(m50Object, mExternal.G50List);

                    int indexController = m50Object.G50ID;
                    // The position-based ExternalID is replaced here by the value built from the
                    // ME object, so it no longer points into the enabled list after this line.
                    wMPObject.ExternalID = ConstructMEExternalID(m50Object);
                    // Finds the WmpDevice by the object's controller and its group index relative
                    // to the G50List, matching the LineIndex and DeviceIndex pairs set by
                    // MountDevicesArray.
                    wMPObject.DeviceIndex = GetDeviceIndex(mInternal.WmpEnabledDevices, indexController, groupIndex);

                    mInternal.EnabledWmpObjects[i] = wMPObject;
                    // The ME side's ExternalID is derived from the finished WMP object at the same
                    // enabled position.
                    mExternal.EnabledMEObjects[i].ExternalID = (short)ConstructWMPExternalID(wMPObject, i, true);
                }
            }
            catch (Exception exe)
            {
                // Any failure in either pass is logged and reported with one generic resource
                // message; the enabled lists may then hold only part of their entries.
                SessionLog.WriteError(exe);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method that create WmpDevices to include in the WMP
        /// </summary>
        private void MountDevicesArray()
        {
            int i = 0;
            // Adds one WmpDevice for each enabled FU or IC group, walking controllers and then
            // groups in list order; other group types such as SYS_COMPONENT get no device.
            // DeviceIndex is the group's Idx and LineIndex is the controller's Index.
            foreach (MeController g50 in mExternal.G50List)
            {

                foreach (MeGroup group in g50.Groups)
                {
                    if (group.Enabled)
                    {
                        if (group.Type == MEGroupType.FU || group.Type == MEGroupType.IC)
                        {
                            mInternal.WmpEnabledDevices.Add(new WmpDevice() { DeviceIndex = group.Idx, LineIndex = g50.Index });
                            i++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both sides add their entries to the same new ActiveConversions list, the internal side
        /// first, using the project's filters and operations.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                // ActiveMappings refers to the same list as mRemappings, which
                // InitializeConversions fills.
                ActiveMappings = mRemappings;

                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so PreXBLActions goes on and returns true even
                // if the conversion table is incomplete.
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Nothing to do after the XBL build; success with no message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        #endregion

        /// <summary>
        /// Method to check the license and other specific parameter after building the TableInfo object.
        /// </summary>
        /// <returns></returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The external check runs only when the internal one passes, so messageError comes
            // from the last check that ran.
            if (mInternal.CheckObjectsAfterXblActions(out messageError))
            {
                if (mExternal.CheckObjectsAfterXblActions(out messageError))
                {
                    return true;
                }
            }

            return false;
        }

        #region XML Event Methods
        /// <summary>
        /// Method that update the project parameters when xbl file is uploaded. It is usually used when a protocol depends on specific parameters
        /// of the XBL file. i.e: variable number of signals, variable number of boards in the gateway... etc
        /// </summary>
        /// <param name="xblInfo">Collection of Xbl elements of the xblfile</param>
        /// <returns>true if xbl is compatible with the protocol, false otherwise</returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            // No XBL parameters change this project, so any XBL is accepted.
            return true;
        }
        #endregion

        /// <summary>
        /// Function called when the license is checked to set the internal cache of objects available.
        /// </summary>
        /// <param name="appLicense"></param>
        public override void UpdateProjectLicense(string appLicense)
        {
            // Every branch sets 10000 objects and 50 groups and differs only in the controller
            // limit. Licenses -1 and 100 give 2 controllers, 50 and any other number give 1, and a
            // value that is not a number gives 2. For example "75" gives 1 controller and "abc"
            // gives 2.
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case -1:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxControllers = 2;
                            mExternal.MaxGroups = 50;
                        }
                        break;

                    case 50:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxControllers = 1;
                            mExternal.MaxGroups = 50;
                        }
                        break;

                    case 100:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxControllers = 2;
                            mExternal.MaxGroups = 50;
                        }
                        break;

                    default:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxControllers = 1;
                            mExternal.MaxGroups = 50;
                        }
                        break;

                }
            }
            else
            {
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;
                mExternal.MaxControllers = 2;
                mExternal.MaxGroups = 50;
            }
        }

        /// <summary>
        ///  Function called when the account of maximum license signals available.
        /// </summary>
        public override int GetMaxLicense()
        {
            // A fixed value; it does not depend on the license string given to
            // UpdateProjectLicense.
            return 100;
        }

        /// <summary>
        ///   Function called when the account of the number active signals in the project
        /// </summary>
        public override int GetActiveSignals()
        {
            // Counts rows where the WMP object is enabled and its ME device is enabled; this is
            // the same filter CheckLicense uses when it builds the enabled lists.
            int count = 0;
            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.MeObjects[i]))
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        ///   Function called when the account of the number active signals in the project
        /// </summary>
        public override int GetMaxSignals()
        {
            // The internal side's MaxObjects, which UpdateProjectLicense sets to 10000 in every
            // branch.
            return mInternal.MaxObjects;
        }


        /// <summary>
        /// Gives text only for licenses 50 and 100; -1, other numbers and non-numeric strings
        /// return "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out int _license))
            {
                switch (_license)
                {
                    case 50:
                        return "Controller 1: 50 Groups";

                    case 100:
                        return "Controller 1/2: 50 Groups";

                    default:
                        return "-";
                }
            }

            return "-";
        }

        #region Event Update Protocol Methods

        /// <summary>
        /// Method that updates the project setup datagridview with all the current objects
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // The grid refresh passes string.Empty as sender, not the internal handler.
            UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// Method that updates one object of the project setup datagridview with the current object of the full list
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The internal handler sends a CellModificationModel as sender; any other sender type
            // makes this cast throw.
            CellModificationModel cell = (CellModificationModel)sender;
            UpdateThisSignalGridView(cell, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave(string.Empty, e);
        }
        #endregion

        #region DataGridView Specific methods
        /// <summary>
        /// The internal cells come first in each grid row, so ME column indexes are shifted by
        /// mInternal.ColumnsCount; with 8 internal columns, ME COL_INDEX 0 would be cell 8. These
        /// identity columns are locked because they come from the controller and group setup.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_AC_NUM].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FUNCTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_COMMANDS].ReadOnly = true;
            // ME Fields
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_GROUP].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CONTROLLER].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per object index. Internal cells come first, then external cells, then
        /// the optional conversion cells. Color, visibility and the read-only locks are applied
        /// after the cells exist.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> rowsResult = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.WmpObjects.Count; i++)
                {
                    DataGridViewRow rowAux = new DataGridViewRow();
                    mInternal.PopulateRow(ref rowAux, i);
                    mExternal.PopulateRow(ref rowAux, i);
                    // ConversionsEnabled returns false in this class, so the conversion cells are
                    // not added here.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref rowAux, i);
                    }
                    // One back color is used for the whole row, chosen by GetRowBackColor from the
                    // general, virtual or group-parity rules.
                    Color backColor = GetRowBackColor(i);
                    foreach (DataGridViewCell cell in rowAux.Cells)
                    {
                        cell.Style.BackColor = backColor;
                    }
                    rowsResult.Add(rowAux);
                    ApplyRowVisualization(rowAux, i);
                    CheckThisRowSpecific(rowAux, -1, -1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                // On failure no partial list is returned; rows is null and the message carries the
                // exception text.
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = rowsResult;
            errorMessage = "";
            return true;
        }
        /// <summary>
        /// Adds a text cell showing the conversion summary and a button cell that opens the
        /// conversion dialog for that object.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell txtCell = new DataGridViewTextBoxCell();
            txtCell.Value = "";
            DataGridViewTextButtonCell btnCell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (object o, TextButton.TextButtonEventArgs e) =>
                {
                    Control sender = (Control)o;
                    DataGridViewCell gridCell = ((DataGridView)sender.Parent.Parent).SelectedCells[0];
                    // The index is read again from the clicked row's first cell (a 1-based row
                    // number), so a value of 3 edits object 2. The i captured when the row was
                    // built is not used.
                    i = Convert.ToInt32(gridCell.OwningRow.Cells[0].Value) - 1;
                    // The text cell is the one just left of the button, which matches the order
                    // the two cells are added below.
                    DataGridViewCell currentCell = ((DataGridView)sender.Parent.Parent).Rows[gridCell.RowIndex].Cells[gridCell.ColumnIndex - 1];
                    ConversionObject conversionOptionsM50Internal = new ConversionObject(mInternal.WmpObjects[i]);
                    ConversionObject conversionOptionsExternal = new ConversionObject(mExternal.MeObjects[i]);
                    using (frmSelectConversion frmConversion = new frmSelectConversion(mFilters, mOperations, conversionOptionsM50Internal, conversionOptionsExternal, Internal_Protocol.MBS, External_Protocol.ME))
                    {
                        frmConversion.StartPosition = FormStartPosition.CenterParent;
                        frmConversion.ShowDialog();

                        // Changes are kept only when the dialog reports saving. Both objects are
                        // updated, the text cell shows the summary or is cleared, and the project
                        // is marked as needing a save.
                        if (frmConversion.SaveResults)
                        {
                            mInternal.WmpObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.WmpObjects[i], frmConversion.InternalObject);
                            mExternal.MeObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MeObjects[i], frmConversion.ExternalObject);
                            if (frmConversion.InternalObject.FilterIDs.Count != 0 || frmConversion.InternalObject.OperationIDs.Count != 0 || frmConversion.ExternalObject.FilterIDs.Count != 0 || frmConversion.ExternalObject.OperationIDs.Count != 0)
                            {
                                currentCell.Value = JalvirixConversion.CreateStringFromConversions(frmConversion.InternalObject.FilterIDs, frmConversion.InternalObject.OperationIDs, frmConversion.ExternalObject.FilterIDs, frmConversion.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                currentCell.Value = "";
                                e.Text = "-";
                            }

                            UpdateNeedSave(string.Empty, e);
                        }
                    }

                    e.Handled = true;
                }
            };

            // Initial state: the button reads as enabled only if either side has at least one
            // filter or operation.
            if (mInternal.WmpObjects[i].FilterIDs.Count != 0 || mInternal.WmpObjects[i].OperationIDs.Count != 0 || mExternal.MeObjects[i].FilterIDs.Count != 0 || mExternal.MeObjects[i].OperationIDs.Count != 0)
            {
                txtCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.WmpObjects[i].FilterIDs, mInternal.WmpObjects[i].OperationIDs, mExternal.MeObjects[i].FilterIDs, mExternal.MeObjects[i].OperationIDs);
                btnCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                btnCell.Value = "-";
            }

            row.Cells.Add(txtCell);
            row.Cells.Add(btnCell);


            // Virtual rows get the button but cannot use it.
            if (mInternal.WmpObjects[i].IsVirtual)
            {
                btnCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Splits an edited grid row at the internal column count. The first
        /// GetInternalCols().Count cells go to the WMP object, and the next GetExternalCols().Count
        /// cells go to the ME object. The object index is the row number in cell 0 minus one, so a
        /// row numbered 12 updates object 11.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Get the data from the datagridview to local variables..
            DataGridViewRow tempIWDataRow = new DataGridViewRow();
            int acNum = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned and its Value is set again on the copy, so the saved row
                // carries the edited value and leaves the grid's own cells alone.
                DataGridViewCell tempCellCopy = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCellCopy.Value = oldDataRow.Cells[i].Value;
                tempIWDataRow.Cells.Add(tempCellCopy);
            }
            mInternal.SaveThisRow(tempIWDataRow, acNum);
            // Get the data from the datagridview to local variables..
            tempIWDataRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell tempCellCopy = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCellCopy.Value = oldDataRow.Cells[i].Value;
                tempIWDataRow.Cells.Add(tempCellCopy);
            }
            mExternal.SaveThisRow(tempIWDataRow, acNum);
            // Store User edited value
            StoreUserAddress(acNum);

        }

        /// <summary>
        /// Stores the object's enabled state under its signal spec, group, controller and an
        /// outdoor-unit index of -1. CreateMEWMPObject reads the store back with the same fields
        /// when the signal is created again.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {

            HvacCharacter hvacCharacter = new HvacCharacter
            {
                Signal = mExternal.MeObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.MeObjects[idxConfig].GroupID,
                OuIndex = -1,
                PortIndex = mExternal.MeObjects[idxConfig].G50ID
            };

            AddressesStorer.AddItem(
                hvacCharacter,
                mInternal.WmpObjects[idxConfig].AcNum.ToString(),
                mInternal.WmpObjects[idxConfig].IsEnabled,
                false,
                ""
                , ""
            );
        }

        /// <summary>
        /// Removes the same index from both lists and renumbers every remaining ME object so that
        /// its ConfigID and ExternalID match its new position. Callers delete in descending
        /// ConfigID order, so positions collected earlier stay valid: deleting 7, 6 and 5 never
        /// shifts a lower one.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.WmpObjects.RemoveAt(index);
            mExternal.MeObjects.RemoveAt(index);

            // The WMP side renumbers itself, and the loop below does the same for the ME side, so
            // ConfigID equals the list position on both sides again.
            mInternal.ReorderIdxConfigs();
            for (int i = 0; i < mExternal.MeObjects.Count; i++)
            {
                MeObject m50Object = new MeObject(mExternal.MeObjects[i]);
                m50Object.ConfigID = (short)i;
                m50Object.ExternalID = (short)i;
                mExternal.MeObjects[i] = m50Object;
            }
        }

        /// <summary>
        /// Rows are fixed; signals appear and disappear only through the controller and group
        /// events.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.WmpObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A general row takes priority over a virtual row, and other rows alternate by group.
        /// </summary>
        public override Color GetRowBackColor(int objectIndex)
        {
            if (IsGeneralRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_GENERAL;
            }

            if (IsVirtualRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_VIRTUAL;
            }

            return GetColorTemplate(mExternal.MeObjects[objectIndex].GroupID);
        }

        /// <summary>
        /// Group IDs 0 and 2 get the same shade and 1 gets the other, which makes neighbouring
        /// groups easy to tell apart.
        /// </summary>
        private Color GetColorTemplate(int groupID)
        {
            if (groupID % 2 == 0)
            {
                return JalvirixColors.GetBaseColor((int)JalvirixColors.ColorTemplate.IDU, false);
            }
            return JalvirixColors.GetBaseColor((int)JalvirixColors.ColorTemplate.IDU, true);
        }

        /// <summary>
        /// Rows whose ME device is disabled are greyed, whatever the row's own enabled flag.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MeObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// Method to check if the project entirely checking all signals to see if there is any incoherence between signals
        /// </summary>
        /// <param name="firstError">index of the first object that has an error</param>
        /// <param name="isDHCP">Boolean to determine whether the WMP is using DHCP or not.</param>
        /// <param name="error">Object with the error code when checking the project</param>
        /// <param name="errorMessage">message returned when an error is detected</param>
        /// <param name="showWarning"></param>
        /// <param name="warningMessage"></param>
        /// <returns></returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Checks run in this order: at least one enabled signal, WMP parameters, ME
            // parameters, license, then objects. The first failure sets the error kind and stops.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // A missing signal leaves errorMessage empty; the error kind alone reports it.
            if(!mInternal.CheckMinimumObjectEnabled())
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

            // CheckMEParams returns true in this class, so this branch is not reached.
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

            // CheckObjects returns "0" and leaves firstError as the caller passed it. The caller's
            // firstError therefore decides the result: -1 gives NO_ERROR and true, any other value
            // gives SIGNAL.
            errorMessage = CheckObjects(ref firstError);

            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            error = ErrorCheckProject.SIGNAL;
            return false;
        }

        /// <summary>
        /// Both sides remap their stored conversion indexes against the current filter and
        /// operation lists.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #endregion

        #region Protocol Form methods
        /// <summary>
        /// Subscribes the internal form's UpdateInfo to UpdateInfoInternal and turns off its update
        /// mode.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalWMP form = (frmInternalWMP)GetInternalForm();
            form.UpdateInfo += UpdateInfoInternal;
            form.SetUpdateModeEnabled(false);
            return form;
        }

        /// <summary>
        /// Connects six external form events to the handlers that rebuild controller and group
        /// signals, and sets the form up to be embedded in a tab.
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

            form.SetLabelInformationWMP(true);
            form.SetConsumptionEnabled(false);

            // Needed to fit tabs
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }
        #endregion


        /// <summary>
        /// Returns true here, so the ME parameter check in CheckProject always passes.
        /// </summary>
        private bool CheckMEParams()
        {
            return true;
        }

        /// <summary>
        /// Reports no object errors and leaves firstError unchanged.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            return "0";
        }

        /// <summary>
        /// Builds the enabled lists with a stricter filter than PreXBLActions: a row counts only if
        /// both the WMP object and its ME device are enabled. Both license checks then read these
        /// lists.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            // Reference to WMPObjects active in the project
            mInternal.EnabledWmpObjects = new List<WmpObject>();
            mExternal.EnabledMEObjects = new List<MeObject>();

            for (int i = 0; i < mInternal.WmpObjects.Count; i++)
            {
                if (mInternal.WmpObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.MeObjects[i]))
                {

                    WmpObject wmpObject = new WmpObject(mInternal.WmpObjects[i]);
                    // Calculate ACNum
                    wmpObject.ExternalID = (short)mInternal.EnabledWmpObjects.Count;

                    mInternal.EnabledWmpObjects.Add(wmpObject);
                    // Reference to MEObjects active in the project
                    mExternal.EnabledMEObjects.Add(mExternal.MeObjects[i]);
                }
            }

            // Check WMP License
            if (!mInternal.CheckLicense(out errorMessage))
            {
                // On a failed license check the enabled lists are left filled; they are cleared
                // only on success below.
                return false;
            }

            // Check ME License
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            // Emptied after a successful check, so the lists are left empty until PreXBLActions
            // builds them again.
            mInternal.EnabledWmpObjects.Clear();
            mExternal.EnabledMEObjects.Clear();


            errorMessage = "";
            return true;
        }

        #region COV/ASK Lines methods
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Strips a single trailing line-end character. The second check then removes one
                // more character if another line-end character is still at the end.
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);

                // A line starting with '0' goes to the WMP side, which can also return a string
                // value; every other line goes to the ME side, which fills only value and id.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }

                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // On a parse failure id and value become -1; optParam and stringValue keep what
                // they held before.
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                // Column 1 is the internal value column; any other column is treated as external.
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return line;
            }
            catch (Exception ex)
            {
                // Failures are logged and give an empty line.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;

                // Same routing as CreateUpdateValueLine: column 1 goes to the WMP side, any other
                // column to the ME side.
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

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Returns the internal line first and the external line second; if either one
                // throws, both come back as empty strings.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                string[] lines = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return lines;
            }
        }
        #endregion

        #region Update Info From Protocol Forms
        /// <summary>
        /// The internal handler decides whether a save mark and a grid refresh are needed; the save
        /// event passes the original sender on.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool updateNeedSaveProtocol = false;
            bool updateSignalsListView = false;

            mInternal.UpdateInfoInternal(sender, e, ref updateNeedSaveProtocol, ref updateSignalsListView);

            if (updateNeedSaveProtocol)
                UpdateNeedSave(sender, e);

            if (updateSignalsListView)
                UpdateSignalsGridView(string.Empty, e);

        }

        /// <summary>
        /// Chooses the setting by the control's Name. The project is marked as needing a save only
        /// when the new value differs, but the value is stored in every case. Controls with other
        /// names change nothing.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            Control controlSender = (Control)sender;
            bool updateNeedSaveProtocol = false;

            switch (controlSender.Name)
            {
                case "nb_pollPeriod":
                    NumericUpDown nb1 = (NumericUpDown)controlSender;
                    // The int setting is compared to the decimal control value, and (int) drops
                    // any fraction before storing.
                    if (mExternal.PollPeriod != nb1.Value) {
                        updateNeedSaveProtocol = true;
                    }
                    mExternal.PollPeriod = (int)nb1.Value;
                    break;

                case "nb_ansTout":
                    NumericUpDown nb2 = (NumericUpDown)controlSender;
                    if (mExternal.AnswerTimeout != nb2.Value)
                    {
                        updateNeedSaveProtocol = true;
                    }
                    mExternal.AnswerTimeout = (int)nb2.Value;

                    break;

                case "nb_conTout":
                    NumericUpDown nb3 = (NumericUpDown)controlSender;
                    if (mExternal.ControllerTimeout != nb3.Value)
                    {
                        updateNeedSaveProtocol = true;
                    }
                    mExternal.ControllerTimeout = (int)nb3.Value;

                    break;



            }

            if (updateNeedSaveProtocol)
                UpdateNeedSave(sender, e);

        }

        /// <summary>
        /// Args carry the controller index, the group index and a flag for whether to save and
        /// refresh. The controller is stored before signals are created or deleted, because those
        /// methods read G50List.
        /// </summary>
        private void EnableGroup(object sender, EventArgs e)
        {
            MyEventArgs evArgs = (MyEventArgs)e;
            int selectedController = (int)evArgs.Args[0];
            int selectedGroup = (int)evArgs.Args[1];
            bool updateNeedSave = (bool)evArgs.Args[2];

            MeController meG50 = new MeController((MeController)sender);

            // The AcNum of the WMP objects paired with this controller's virtual ME objects is
            // worked out again, because GetAcNum depends on which group is now the first enabled
            // one.
            List<int> configMeIDs = mExternal.MeObjects.Where(x => x.G50ID == meG50.Index && x.IsVirtual).Select(o => o.ConfigID).ToList();
            foreach (int configME in configMeIDs)
            {
                WmpObject wmp = mInternal.WmpObjects.Find(x => x.ConfigID == configME);
                wmp.AcNum = GetAcNum(meG50);
            }
            mExternal.G50List[selectedController] = meG50;

            if (meG50.Groups[selectedGroup].Enabled)
            {
                int idConfig;
                // Controller 0's row goes at config 0; other controllers append at the end.
                // CreateControllerSignals adds nothing if the controller already has objects.
                if (selectedController == 0)
                {
                    idConfig = 0;
                }
                else
                {
                    idConfig = mExternal.MeObjects.Count;
                }
                CreateControllerSignals(meG50, idConfig);
                // CreateGroupSignals takes a 1-based group number, where 0 means no group, hence
                // the +1.
                CreateGroupSignals(meG50, selectedController, selectedGroup + 1);
            }
            else
            {
                // The group's rows go first; DeleteControllerSignals then removes the controller
                // row only when no group of that controller is still enabled.
                DeleteGroupSignals(meG50, selectedGroup + 1);
                DeleteControllerSignals(meG50);
            }

            // Callers can turn the save mark and the grid refresh off when they change many groups
            // in a row.
            if (updateNeedSave)
            {
                UpdateNeedSave(string.Empty, e);
                UpdateSignalsGridView(string.Empty, e);
            }
        }

        /// <summary>
        /// The insertion point is one past the highest ConfigID among this controller's objects
        /// with a lower GroupID. For example, with objects at ConfigIDs 0 to 7 below group 1, group
        /// 1 starts at 8. If there are none, it returns 0.
        /// </summary>
        private int CalculteIdToInsert(int selectedController, int selectedGroup)
        {
            List<MeObject> g50Objects = mExternal.MeObjects.Where(x => x.G50ID == selectedController && x.GroupID < selectedGroup).ToList();

            if (g50Objects.Count == 0)
            {
                return 0;
            }

            return g50Objects.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Replaces the stored controller without touching any signals, then marks the project as
        /// needing a save.
        /// </summary>
        private void ModifyControllerNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs evArgs = (MyEventArgs)e;
            MeController meG50 = new MeController((MeController)sender);
            int selectedController = (int)evArgs.Args[0];
            mExternal.G50List[selectedController] = meG50;
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Stores the changed group. If the group is now disabled, only the save mark is raised and
        /// its rows stay. Otherwise its rows are deleted and created again from the new group
        /// settings.
        /// </summary>
        private void ModifyGroupUpdate(object sender, EventArgs e)
        {
            MyEventArgs evArgs = (MyEventArgs)e;
            MeGroup m50Group = new MeGroup((MeGroup)sender);
            int selectedController = (int)evArgs.Args[0];
            int selectedGroup = (int)evArgs.Args[1];

            EventHandler updateNeedSave = UpdateNeedSave;
            mExternal.G50List[selectedController].Groups[selectedGroup] = m50Group;

            if (!mExternal.G50List[selectedController].Groups[selectedGroup].Enabled)
            {
                updateNeedSave(string.Empty, e);
                return;
            }

            // Sorted by descending ConfigID, so each DeleteObject call leaves the positions of the
            // rows still to be deleted unchanged.
            List<MeObject> meGroupObjects = mExternal.MeObjects.Where(x => x.GroupID == selectedGroup && x.G50ID == selectedController).ToList().OrderByDescending(s => s.ConfigID).ToList();

            foreach (MeObject o in meGroupObjects)
            {
                DeleteObject(o.ConfigID);
            }

            CreateGroupSignals(mExternal.G50List[selectedController], selectedController, selectedGroup + 1);
            UpdateSignalsGridView(string.Empty, e);
            updateNeedSave(string.Empty, e);
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// Stores the controller. If none of its groups is enabled, only the save mark is raised.
        /// Otherwise all of its rows are deleted and created again: first the controller row, then
        /// each enabled group in order.
        /// </summary>
        private void ModifyController(object sender, EventArgs e)
        {
            MyEventArgs evArgs = (MyEventArgs)e;
            MeController meG50 = new MeController((MeController)sender);
            int selectedController = (int)evArgs.Args[0];

            EventHandler updateNeedSave = UpdateNeedSave;
            mExternal.G50List[selectedController] = meG50;

            bool enabled = false;
            foreach (MeGroup g in meG50.Groups)
            {
                if (g.Enabled)
                {
                    enabled = true;
                }
            }

            if (!enabled)
            {
                updateNeedSave(string.Empty, e);
                return;
            }

            List<MeObject> meGroupObjects = mExternal.MeObjects.Where(x => x.G50ID == selectedController).ToList().OrderByDescending(s => s.ConfigID).ToList();

            foreach (MeObject o in meGroupObjects)
            {
                DeleteObject(o.ConfigID);
            }

            // All rows of this controller were just deleted, so CreateControllerSignals finds none
            // and adds the controller row, at 0 for controller 0 and at the end for others.
            CreateControllerSignals(meG50, selectedController == 0 ? 0 : mExternal.MeObjects.Count);
            for (int group = 0; group < mExternal.G50List[selectedController].Groups.Count; group++)
            {
                if (mExternal.G50List[selectedController].Groups[group].Enabled)
                {
                    CreateGroupSignals(mExternal.G50List[selectedController], selectedController, group + 1);
                }
            }

            UpdateSignalsGridView(string.Empty, e);
            updateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Method to create the signals of a group according to group type.
        /// </summary>
        /// <param name="g50"></param>
        /// <param name="selectedController"></param>
        /// <param name="enabledIndex"></param>
        public void CreateGroupSignals(MeController g50, int selectedController, int enabledIndex)
        {
            // enabledIndex is 1-based, and 0 does nothing. SYS_COMPONENT groups get no rows. For
            // other types, both sides shift their config IDs to make room for signalsNumber rows
            // from idConfigStart.
            if (enabledIndex != 0)
            {
                int realIndex = enabledIndex - 1;
                if (g50.Groups[realIndex].Type == MEGroupType.SYS_COMPONENT)
                {
                    return;
                }

                int idConfigStart = CalculteIdToInsert(selectedController, realIndex);
                // The count is read from G50List, while the rows are built from g50; callers pass
                // the same controller for both, and the two have to agree.
                int signalsNumber = GetSignalsToAdd(mExternal.G50List[selectedController], realIndex);

                mInternal.IncrementIdxConfig(idConfigStart - 1, signalsNumber);
                mExternal.IncrementIdxConfig(idConfigStart - 1, signalsNumber);

                // The new rows get ConfigIDs idConfigStart, idConfigStart + 1 and so on. For
                // example, an IC group starting at 8 gets 8 to 15.
                CreateSignalsWithParams(g50.Index, g50.Groups[realIndex], idConfigStart);

                // Sorting by ConfigID places the new rows at their ConfigIDs, so list position
                // equals ConfigID again, which DeleteObject and the index lookups depend on.
                mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// FU gives 7 and IC gives 8, the extra one being the vane row; any other type gives 0.
        /// These counts must match the rows created by CreateSignalsWithParams on each side.
        /// </summary>
        internal int GetSignalsToAdd(MeController meG50, int selectedGroup)
        {
            int signalsNumber = 0;
            MEGroupType type = meG50.Groups[selectedGroup].Type;
            if (type == MEGroupType.IC || type == MEGroupType.FU)
            {
                signalsNumber = 7;
                if (type == MEGroupType.IC)
                {
                    signalsNumber++;
                }
            }
            return signalsNumber;
        }

        /// <summary>
        /// enabledIndex is 1-based as in CreateGroupSignals. The group's rows on this controller
        /// are deleted highest ConfigID first.
        /// </summary>
        private void DeleteGroupSignals(MeController g50, int enabledIndex)
        {
            if (enabledIndex != 0)
            {
                int groupIndex = enabledIndex - 1;

                List<MeObject> objectsToRemove = mExternal.MeObjects.
                    Where(x => x.GroupID == groupIndex && x.G50ID == g50.Index).
                    ToList().OrderByDescending(s => s.ConfigID).ToList();

                foreach (MeObject m50Object in objectsToRemove)
                {
                    DeleteObject(m50Object.ConfigID);
                }
            }
        }

        /// <summary>
        /// Adds the single controller row only when the controller has no rows yet, shifting both
        /// sides by one at configIDOffset and sorting afterwards. Calling it again does not add a
        /// second row.
        /// </summary>
        public void CreateControllerSignals(MeController g50, int configIDOffset)
        {
            List<MeObject> g50Objects = mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList();
            // if G50 has no signals
            if (g50Objects.Count == 0)
            {
                int signalsNumber = 1;

                mInternal.IncrementIdxConfig(configIDOffset - 1, signalsNumber);
                mExternal.IncrementIdxConfig(configIDOffset - 1, signalsNumber);

                CreateThisControllerSignals(g50, configIDOffset);

                mInternal.WmpObjects = mInternal.WmpObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// The flag stays true only when every group is disabled, and only then is the controller
        /// row removed.
        /// </summary>
        private void DeleteControllerSignals(MeController g50)
        {
            // We verify if any other group of the G50 controller is enabled
            bool groupEnabled = true;
            foreach (MeGroup g in g50.Groups)
            {
                if (g.Enabled)
                {
                    groupEnabled = false;
                }
            }
            if (groupEnabled)
            {
                DeleteThisControllerSignals(g50);
            }
        }

        /// <summary>
        /// Deletes every row of the controller, group rows included, from the highest ConfigID
        /// down.
        /// </summary>
        private void DeleteThisControllerSignals(MeController g50)
        {
            List<MeObject> meConfigs = mExternal.MeObjects.Where(x => x.G50ID == g50.Index).
                                          ToList().OrderByDescending(s => s.ConfigID).ToList();

            foreach (MeObject m50Object in meConfigs)
            {
                DeleteObject(m50Object.ConfigID);
            }
        }

        /// <summary>
        /// With the default configID of -1, each side appends at its own list end. Otherwise both
        /// sides use the given ConfigID, which keeps the pair aligned after sorting.
        /// </summary>
        private void CreateThisControllerSignals(MeController g50, int configID = -1)
        {
            int configIDUsed;
            if (configID == -1)
            {
                configIDUsed = mInternal.WmpObjects.Count;
            }
            else
            {
                configIDUsed = configID;
            }

            int acNum = GetAcNum(g50);

            // The controller-level WMP row is fixed, virtual and general per the boolean
            // arguments, and uses conversion 1.
            CreateMEWMPObject(g50.Index, -1, 9, SIG_WMP_ME_OU_COMMERROR, configIDUsed, acNum, 0, true, true, true, 1, false);

            if (configID == -1)
            {
                configIDUsed = mExternal.MeObjects.Count;
            }
            else
            {
                configIDUsed = configID;
            }
            // The ME row gets the same ConfigID and group -1, marking it as a controller row for
            // the tooltip and border logic.
            mExternal.CreateMEObject(configIDUsed, configIDUsed, -1, g50.Index, true, true, true, 9, 8, 1, true);
        }
        /// <summary>
        /// AcNum is the first enabled group's Idx plus 1, plus 50 for any controller after the
        /// first, or -1 if no group is enabled. For example, controller 1 with first enabled group
        /// Idx 3 gives 54.
        /// </summary>
        private int GetAcNum(MeController g50)
        {
            int acNum = -1;
            int acOffset = 0;
            if (g50.Index > 0)
            {
                acOffset = 50;
            }
            if (g50.Groups.Where(x => x.Enabled).Any())
            {
                acNum = g50.Groups.Where(x => x.Enabled).ToList()[0].Idx + acOffset + 1;
            }
            return acNum;
        }

        /// <summary>
        /// Creates the WMP rows and then the ME rows of one group with the same run of ConfigIDs,
        /// so each pair lines up once the lists are sorted.
        /// </summary>
        private void CreateSignalsWithParams(int g50Index, MeGroup group, int configID = -1)
        {
            int configIDUsed;
            if (configID == -1)
            {
                configIDUsed = mInternal.WmpObjects.Count;
            }
            else
            {
                configIDUsed = configID;
            }

            int acNum;
            if (g50Index == 0)
            {
                // Same numbering as GetAcNum: group Idx 4 gives 5 on controller 0 and 55 on any
                // other controller.
                acNum = group.Idx + 1;
            }
            else
            {
                acNum = 50 + group.Idx + 1;
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // Each call takes the current configIDUsed and then adds one, so FU rows use start
                // to start + 6 and IC rows use start to start + 7.
                CreateMEWMPObject(g50Index, group.Idx, SIG_WMP_ME_IU_ONOFF, SIG_WMP_ME_IU_ONOFF, configIDUsed++, acNum, 2, true, false, false);
                CreateMEWMPObject(g50Index, group.Idx, SIG_WMP_ME_IU_MODE, SIG_WMP_ME_IU_MODE, configIDUsed++, acNum, 2, true, false, false, 2);
                CreateMEWMPObject(g50Index, group.Idx, SIG_WMP_ME_IU_FANSPEED, SIG_WMP_ME_IU_FANSPEED, configIDUsed++, acNum, 2, true, false, false, 3);
                if (group.Type == MEGroupType.IC)
                {
                    CreateMEWMPObject(g50Index, group.Idx, SIG_WMP_ME_IU_VANEPOS, SIG_WMP_ME_IU_VANEPOS, configIDUsed++, acNum, 2, true, false, false, 4);
                }
                // From here on the signal index and the spec index differ; the setpoint row uses
                // spec 4 with signal 5.
                CreateMEWMPObject(g50Index, group.Idx, 5, SIG_WMP_ME_IU_SETPOINT, configIDUsed++, acNum, 2, true, false, false, 0);
                CreateMEWMPObject(g50Index, group.Idx, 6, SIG_WMP_ME_IU_AMBTEMP, configIDUsed++, acNum, 0, true, false, false, 0);
                CreateMEWMPObject(g50Index, group.Idx, 7, SIG_WMP_ME_IU_UNIT_ERRORCODE, configIDUsed++, acNum, 0, true, false, false);
                // The last row takes configIDUsed without adding one, since the counter is reset
                // below.
                CreateMEWMPObject(g50Index, group.Idx, 8, SIG_WMP_ME_IU_COMMERROR, configIDUsed, acNum, 0, true, false, false, 1);
            }

            // Resets to the same start, so the ME rows get the same ConfigIDs as the WMP rows just
            // created.
            if (configID == -1)
            {
                configIDUsed = mExternal.MeObjects.Count;
            }
            else
            {
                configIDUsed = configID;
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // Arguments are evaluated left to right, so both ConfigID arguments get the same
                // value n and the counter becomes n + 1 afterwards.
                mExternal.CreateMEObject(configIDUsed, configIDUsed++, group.Idx, g50Index, false, true, true, 0, 0, -1, false);
                mExternal.CreateMEObject(configIDUsed, configIDUsed++, group.Idx, g50Index, false, true, true, 1, 1, 2, true);
                mExternal.CreateMEObject(configIDUsed, configIDUsed++, group.Idx, g50Index, false, true, true, 2, 2, 3, true);
                if (group.Type == MEGroupType.IC)
                {
                    mExternal.CreateMEObject(configIDUsed, configIDUsed++, group.Idx, g50Index, false, true, true, 3, 3, 4, true);
                }
                mExternal.CreateMEObject(configIDUsed, configIDUsed++, group.Idx, g50Index, false, true, true, 4, 4, 0, true);
                mExternal.CreateMEObject(configIDUsed, configIDUsed++, group.Idx, g50Index, false, true, true, 5, 5, 0, true);
                mExternal.CreateMEObject(configIDUsed, configIDUsed++, group.Idx, g50Index, false, true, true, 10, 6, -1, false);
                // Last ME row; it reaches the same end ConfigID as the last WMP row above, so both
                // sides added the same number of rows.
                mExternal.CreateMEObject(configIDUsed, configIDUsed, group.Idx, g50Index, false, true, true, 9, 7, 1, true);
            }
        }

        /// <summary>
        /// The enabled state comes from the address store, keyed by spec, unit, -1 and controller,
        /// so a row the user disabled is created disabled again. The name and the allowed values
        /// depend on the spec and on isGeneral.
        /// </summary>
        private void CreateMEWMPObject(int g50Index, int unitIdx, int idxSignal, int idxSignalSpec, int idxConfigOffset, int acNum, int command, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            bool isActive = AddressesStorer.GetActiveFromUnit(true, idxSignalSpec, unitIdx, -1, g50Index);
            mInternal.CreateWMPObject(idxConfigOffset, idxConfigOffset, GetSignalName(isGeneral, idxSignalSpec), isActive, acNum, idxSignal, idxSignalSpec, GetAllowedValues(isGeneral, idxSignalSpec), command, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }

        /// <summary>
        /// General rows know only the outdoor-unit comm error. Unknown specs on either branch give
        /// an empty name.
        /// </summary>
        private string GetSignalName(bool isGeneral, int signalSpecIndex)
        {
            if (isGeneral)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_ME_OU_COMMERROR:
                        return "Comm Error OU";
                    default:
                        return "";
                }
            }
            else
            {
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
        }

        /// <summary>
        /// Text for the allowed-values column and the internal diagnostic tooltip. The same spec
        /// number gives different text in the general and per-group branches.
        /// </summary>
        private string GetAllowedValues(bool isGeneral, int signalSpecIndex)
        {
            if (isGeneral)
            {
                switch (signalSpecIndex)
                {
                    case SIG_WMP_ME_OU_COMMERROR:
                        return "OK/ERR";
                    default:
                        return "";
                }
            }
            else
            {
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
        }

        /// <summary>
        /// Internal columns start at 0 and external columns start right after the internal column
        /// count, matching the cell order in PopulateSignalsGridView.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int idx = 0;
            mInternal.GetVisibleColumns(visibleCols, idx);
            idx = idx + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, idx);

            return visibleCols;
        }

        /// <summary>
        /// ConversionsEnabled returns false, so no extra headers are added and the list comes back
        /// empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> list = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                list.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return list;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalWMP form = (frmInternalWMP)_form;
            mInternal.LoadFormOptions(form);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMe form = (frmExternalMe)_form;
            // Passes on the comm object stored by InitializeExternalComms.
            mExternal.LoadFormOptions(form, _mComm);
        }

        /// <summary>
        /// Stores the comm object for later use by LoadExternalConfigOptions, then gives the form
        /// the controller and group limits set by UpdateProjectLicense; the license should be
        /// applied first.
        /// </summary>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMe form = (frmExternalMe)frmExternal;
            _mComm = commObject;
            form.InitializeComms(_mComm);
            form.InitializeLicense(mExternal.MaxControllers, mExternal.MaxGroups);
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
            ///Hide all stu buttons that are not used in Jalvirix IP
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            return stuControl;
        }

        /// <summary>
        /// Routes by column position: internal columns go to the WMP side, the following external
        /// columns to the ME side. Columns past both allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool result = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                result = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                result = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return result;
        }


        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        /// <summary>
        /// Only the internal side checks the cell, and the value itself is not passed on.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex)) return false;
            return true;
        }

        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool AllowCheckProject()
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
                Version _connectedVersion = new Version(connectedDevice.AppVersion);

                if (_connectedVersion < new Version("1.0.4.0"))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message);
                return true;
            }
        }

        /// <summary>
        /// A group row takes its type from the controller's group. Controller rows (GroupID -1) are
        /// treated as IC when the ME allowed-values text is looked up.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            MeObject tableInfo = new MeObject(mExternal.MeObjects[objIndex]);
            MEGroupType type;
            if (tableInfo.GroupID != -1)
            {
                type = mExternal.G50List[tableInfo.G50ID].Groups[tableInfo.GroupID].Type;
            }
            else
            {
                type = MEGroupType.IC;
            }
            return GetSignalAllowedValues(tableInfo.SignalIndex, type, 4, -1);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            MeObject tableInfo = new MeObject(mExternal.MeObjects[objIndex]);
            // Reads the ME object at the same index, since both lists are aligned, and uses its
            // flag and spec index for the allowed-values text.
            return GetAllowedValues(tableInfo.IsIndoorSignal, tableInfo.SignalSpecIndex);
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < JalvirixUtils.VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds all signals from the controller and group setup. The old rows are copied into
        /// new lists first, so their enabled flags can be carried over after both lists are
        /// cleared.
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
        /// For each old pair, finds the new ME row with the same group, signal index, spec index
        /// and controller. Because the lists are aligned, that index also finds the new WMP row,
        /// and only IsEnabled is copied. Old rows with no match are dropped.
        /// </summary>
        private void RestoreUserConfig(List<WmpObject> _userWmpObjects, List<MeObject> _userMEObjects)
        {
            for (int i = 0; i < _userWmpObjects.Count; i++)
            {
                int findExternal = mExternal.MeObjects.FindIndex(x => x.GroupID == _userMEObjects[i].GroupID && x.SignalIndex == _userMEObjects[i].SignalIndex && x.SignalSpecIndex == _userMEObjects[i].SignalSpecIndex && x.G50ID == _userMEObjects[i].G50ID);
                if (findExternal != -1)
                {
                    WmpObject wmpObject = new WmpObject(mInternal.WmpObjects[findExternal]);
                    wmpObject.IsEnabled = _userWmpObjects[i].IsEnabled;
                    mInternal.WmpObjects[findExternal] = wmpObject;
                }
            }
        }

        /// <summary>
        /// Both lists were cleared before this runs, so the delete loop finds nothing. Each
        /// controller with an enabled group gets its controller row and then its enabled groups in
        /// order; controllers with no enabled group get no rows.
        /// </summary>
        private void InitializeControllers()
        {
            for (int i = 0; i < mExternal.G50List.Count; i++)
            {
                bool anyGroupActive = false;

                foreach (MeGroup g in mExternal.G50List[i].Groups)
                {
                    if (g.Enabled)
                    {
                        anyGroupActive = true;
                    }
                }

                if (anyGroupActive)
                {
                    List<MeObject> meConfigs = mExternal.MeObjects.Where(x => x.G50ID == i).
                                              ToList().OrderByDescending(s => s.ConfigID).ToList();

                    foreach (MeObject m50Object in meConfigs)
                    {
                        DeleteObject(m50Object.ConfigID);
                    }

                    CreateControllerSignals(mExternal.G50List[i], i == 0 ? 0 : mExternal.MeObjects.Count);
                    for (int group = 0; group < mExternal.G50List[i].Groups.Count; group++)
                    {
                        if (mExternal.G50List[i].Groups[group].Enabled)
                        {
                            CreateGroupSignals(mExternal.G50List[i], i, group + 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the operation, filter and remapping lists. Operations 0 to 4 are created, with 1
        /// to 4 pointing at remappings 0 to 3. Filters are left empty.
        /// </summary>
        private void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, -1.0f, 1f, 0f, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 0, 0f, 0f, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 1, 0f, 0f, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 2, 0f, 0f, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 3, 0f, 0f, 0f));

            mRemappings.Clear();
            // The second argument of each remapping is its table length, and both arrays have that
            // many entries: 2, 9, 5 and 7.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 2, 0f, 0f, new float[] { 0.0f, 1.0f }, new float[] { 1.0f, 0.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 9, 0f, 0f, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f, 0.0f, 0.0f, 1.0f, 4.0f }, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f, 5.0f, 6.0f, 8.0f, 9.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 5, 0f, 0f, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f }, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 7, 0f, 0f, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f, 5.0f, 10.0f }, new float[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f, 5.0f, 6.0f }));

        }
        /// <summary>
        /// A border is drawn where the controller or the group changes between lastIndex and
        /// objIndex. An index one past the end gives no border, and any lookup error is logged and
        /// gives none.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.MeObjects.Count)
                {
                    return false;
                }
                else if (mExternal.MeObjects[objIndex].G50ID != mExternal.MeObjects[lastIndex].G50ID || mExternal.MeObjects[objIndex].GroupID != mExternal.MeObjects[lastIndex].GroupID)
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

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Internal columns are checked as they are. External columns are shifted back by the
        /// internal column count, so with 8 internal columns grid column 10 is ME column 2. Columns
        /// past both pass.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out _);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                // Validate Me
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out _);
            }

            return true;
        }

        /// <summary>
        /// Method that set properties to a DataGridViewRow according to its master group state (enabled/disabled).
        /// </summary>
        /// <param name="row"></param>
        /// <param name="objCfgId"></param>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // When disabled rows are hidden, a row shows only if its ME device and its WMP object
            // are both enabled.
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.MeObjects[objCfgId]) && mInternal.WmpObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        /// <summary>
        /// Capability flags that turn on the gateway image, model selector, information, license
        /// and order code views.
        /// </summary>
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;
        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };

        /// <summary>
        /// License options come from the ME side for the KTS platform.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // A single fixed order code string for this project.
            return new string[] { "INMBSMITxxxCvoo" };
        }
        public override string ExtraInfoSlug => "-ha";

    }
}
