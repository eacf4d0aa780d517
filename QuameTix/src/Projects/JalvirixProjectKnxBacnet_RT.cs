/*
 * Configures a gateway project that maps KNX group objects on one side to BACnet client objects on
 * the other, for the RT platform. Position i in mInternal.KnxObjects and position i in
 * mExternal.BacObjects describe the same signal, and that position is also the grid row. Every
 * method that adds, removes, moves or reorders objects therefore does it on both lists, then
 * re-sorts by ConfigID so both sides stay aligned. Events from the two protocol objects and their
 * forms are forwarded to the project's own events, so the main window can redraw rows or mark the
 * project as needing a save. Before XBL node creation, PreXBLActions builds enabled copies,
 * assigns ExternalIDs and fills the conversion table, and PostXBLActions restores ConfigID order
 * afterwards. Grid columns are split by range: KNX columns first, then BACnet columns, then the
 * two conversion columns.
 */
using QuameTix.Common;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.External;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal;
using SelroTor;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml;

namespace QuameTix.Projects
{
    public class JalvirixProjectKnxBacnet_RT : IntesisProject
    {
        /// <summary>
        /// Communication object stored by InitializeExternalComms and passed to the BACnet side in
        /// LoadExternalConfigOptions; it stays null until InitializeExternalComms has run.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// KNX side of the project; its KnxObjects list is kept index-aligned with
        /// mExternal.BacObjects.
        /// </summary>
        public InternalKnx mInternal { set; get; }
        /// <summary>
        /// BACnet client side of the project; BacObjects[i] pairs with mInternal.KnxObjects[i], and
        /// BacDevices holds the configured devices.
        /// </summary>
        public ExternalBacNet mExternal { set; get; }
        /// <summary>
        /// The forwarding handlers below invoke these events directly, so the owning window must
        /// subscribe before the protocol objects or forms start raising events.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler AutoEnumKNXColMainHandler;

        public override AppId ApplicationID
        {
            get { return AppId.IBOX_KNX_BAC; }
        }

        /// <summary>
        /// Builds both protocol objects, wires their events to the private forwarding handlers, and
        /// fixes the BACnet side to the RT platform so it matches the Platform property of this
        /// project.
        /// </summary>
        public JalvirixProjectKnxBacnet_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            mInternal = new InternalKnx(initializeForm, DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal; //Llamada a Main.UpdateThisSignal(this,e)
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;

            // The BACnet side is told that its counterpart is KNX, and initializeForm is passed on
            // so both sides create their forms or skip them together.
            mExternal = new ExternalBacNet(Internal_Protocol.KNX, initializeForm);
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal; //Llamada a Main.UpdateThisSignal(this,e)
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mExternal.Platform = PlatformGw.RT;

            // Registers two OEM codes in the base class list; their meaning is not defined in this
            // class.
            OemCodes.Add(0);
            OemCodes.Add(2);
        }

        /// <summary>
        /// Relays KNX group-address auto-enumeration to the main window's handler, keeping the
        /// original sender.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler(sender, e);
        }

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override PlatformGw Platform
        {
            get { return PlatformGw.RT; }
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Hooked to the external form's ManageMstpTimeouts event in LoadExternalForm; the MSTP
        /// timeout work itself is done by the BACnet side.
        /// </summary>
        private void ManageMstpTimeouts(object sender, EventArgs e)
        {
            mExternal.ManageMstpTimeouts();
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// The ref parameter is handed on by value, so the caller's variable is not reassigned; the
        /// element built by the KNX side comes back as the return value.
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
        /// V4 import for the KNX side: reads the physical address from the PhyAdd key of the EIB
        /// section, sets the three keys to fixed strings, then parses the group objects from
        /// signalsFile. Any exception is logged and reported as PARSE_INT_PROTOCOL with a false
        /// result.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            try
            {
                mInternal.PhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(iniFile.IniReadValue("EIB", "PhyAdd"));
                mInternal.Key1 = "0001";
                mInternal.Key2 = "0002";
                mInternal.Key3 = "0003";

                return mInternal.ParseKNXObjectsFromV4(signalsFile, externalName, out error);
            }
            catch (Exception ex)
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                SessionLog.WriteError("Error on parse int protocol", ex);
                return false;
            }
        }

        /// <summary>
        /// The BACnet side of a V4 import is not handled here: the method returns false with
        /// PARSE_EXT_PROTOCOL and a null conversion list, so callers see an external parse error.
        /// </summary>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            conversions = null;
            error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
            // No hi ha conversion table en el teu cas
            return false;
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Prepares the enabled object lists used for XBL node creation. First pass keeps only
        /// pairs whose KNX object is enabled and whose BACnet device is enabled; second pass, after
        /// the BACnet side sorts its list, gives each KNX entry the final position of its BACnet
        /// partner as ExternalID. Virtual objects are then linked to their devices and the
        /// conversion table is rebuilt. Returns false with error_preXBLActions on any exception.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // New lists on every call, so repeated exports start from empty lists instead of
                // appending to the previous run.
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledVirtualBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledBacDevices = new List<BACnetDevice>();

                // Walks both lists by the same index, which relies on KnxObjects[i] and
                // BacObjects[i] being the same signal.
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    if (mInternal.KnxObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                    {
                        // Each accepted pair is added to the enabled lists; the BACnet entry gets
                        // ExternalID equal to the KNX entry's position, e.g. the third accepted
                        // pair gets 2.
                        mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]));
                        // Virtual BACnet objects go to their own list; they are excluded from the
                        // sort and renumbering below and are used only to fill the device
                        // ErrExternalID values.
                        if (mExternal.BacObjects[i].IsVirtual)
                        {
                            mExternal.EnabledVirtualBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i])
                            { ExternalID = (short)(mInternal.EnabledKnxObjects.Count - 1) }); //d'aquesta manera també ens hem quedat la variable externalID correcte
                        }
                        else
                        {
                            mExternal.EnabledBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i])
                            { ExternalID = (short)(mInternal.EnabledKnxObjects.Count - 1) }); //d'aquesta manera també ens hem quedat la variable externalID correcte
                        }
                    }
                }

                // Device array first, then sorting; the sort can change positions in
                // EnabledBacObjects, which is why ExternalIDs are computed again in the next loop.
                mExternal.MountDevicesArray();
                mExternal.SortBACObjectsArray();

                //Obtenim els externalID definitius de cada element de la llista habilitada
                for (int i = 0; i < mExternal.EnabledBacObjects.Count; i++)
                {
                    // After sorting, each non-virtual BACnet object's position becomes the
                    // ExternalID of the KNX entry with the same ConfigID, e.g. an object sorted to
                    // position 0 gives its KNX partner ExternalID 0. A KNX partner that cannot be
                    // found stops the export with false.
                    KnxComObject knxObject = mInternal.EnabledKnxObjects.Find(x => x.ConfigID == mExternal.EnabledBacObjects[i].ConfigID);
                    if (knxObject == null)
                    {
                        SessionLog.WriteError("bacclientObject is null", 0);
                        return false;
                    }
                    knxObject.ExternalID = (short)i;//Adjust ExternalID (index) of every object to new obj Array
                }

                foreach (BACNetClientObject virtualObject in mExternal.EnabledVirtualBacObjects)
                {
                    // Each virtual object tells its device, by DeviceIndex into EnabledBacDevices,
                    // which ExternalID carries its error signal; this value is the enabled-KNX
                    // position set in the first loop. An index outside EnabledBacDevices throws
                    // and is handled by the catch below.
                    mExternal.EnabledBacDevices[virtualObject.DeviceIndex].ErrExternalID = virtualObject.ExternalID;
                }

                // Runs last, so the conversion table is built from the enabled lists just
                // prepared.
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
        /// Resets ActiveConversions and ActiveMappings, then lets the KNX side and then the BACnet
        /// side append their entries to the same conversions list using the project filters and
        /// operations. Exceptions are only logged, so PreXBLActions still reports success.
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

        /// <summary>
        /// Restores ConfigID order of the KNX list after XBL node creation; the BACnet list is not
        /// touched here.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_postXBLActions;
                return false;
            }
        }

        /// <summary>
        /// The BACnet check runs only if the KNX check passes; messageError holds the text from
        /// whichever check ran last.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Takes the fourth entry of xblInfo as the external model node; a shorter list or a
        /// different element type throws and gives false.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Only BACnet parameters are read back from the XBL data; KNX settings are left as
                // they are.
                mExternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[3]); //(XblNode)extModelNode[0]

            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets object and device limits from a numeric license string. Example: "600" gives 600
        /// KNX objects, 600 BACnet objects and 256 devices. -1 and 3000 both give 3000 objects; any
        /// other number, e.g. "50", falls to the default of 100 KNX and 250 BACnet objects; a
        /// non-numeric string gives 3000. The device limit is 256 in every branch, and the KNX side
        /// is told to refresh in every branch.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int license;
            if (int.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    case -1:
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 256;
                        break;
                    // The 100 license limits the KNX side to 100 objects while the BACnet side
                    // gets 250, the same values as the default branch.
                    case 100:
                        mInternal.MaxObjects = 100;
                        mExternal.maxObjects = 250;
                        mExternal.maxDevices = 256;
                        break;
                    case 250:
                        mInternal.MaxObjects = 250;
                        mExternal.maxObjects = 250;
                        mExternal.maxDevices = 256;
                        break;
                    case 600:
                        mInternal.MaxObjects = 600;
                        mExternal.maxObjects = 600;
                        mExternal.maxDevices = 256;
                        break;
                    case 1200:
                        mInternal.MaxObjects = 1200;
                        mExternal.maxObjects = 1200;
                        mExternal.maxDevices = 256;
                        break;
                    case 3000:
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 256;
                        break;
                    default:
                        mInternal.MaxObjects = 100;
                        mExternal.maxObjects = 250;
                        mExternal.maxDevices = 256;
                        break;
                }
            }
            else
            {
                mInternal.MaxObjects = 3000;
                mExternal.maxObjects = 3000;
                mExternal.maxDevices = 256;
            }
            mInternal.UpdateProjectLicense();
        }

        public override int GetMaxLicense()
        {
            return 3000;
        }

        /// <summary>
        /// Counts rows with an enabled KNX object and an enabled BACnet device, the same filter
        /// used by PreXBLActions and CheckLicense; virtual rows are included in the count.
        /// </summary>
        public override int GetActiveSignals()
        {
            int count = 0;
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                if (mInternal.KnxObjects[i].Enabled && IsEnabledObject(i))
                    count++;

            return count;
        }

        /// <summary>
        /// Follows the license: this is the MaxObjects value set by UpdateProjectLicense.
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
        /// Maps a license value to its display text, e.g. "250" gives "Max GA=250 / Max
        /// Associations=500". Unknown numbers, and a null string (Convert.ToInt32 returns 0 for
        /// it), give "-"; a non-numeric string throws FormatException.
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
        /// Forwards a full grid refresh request using an empty string as sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender must be a CellModificationModel, otherwise the cast throws; it becomes the
        /// sender of the forwarded event so the main window knows which cell changed.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel cModificationModel = (CellModificationModel)sender;
            UpdateThisSignalGridView(cModificationModel, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Forwards the BACnet side's need-save notification with an empty string as sender.
        /// </summary>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Builds one grid row per object index: KNX cells, then BACnet cells, then the two
        /// conversion cells. Rows of disabled BACnet devices get the disabled fore color; virtual
        /// rows get the virtual back color; enabled non-virtual rows get white. Any exception logs
        /// the error, returns a null list and a message made of the grid error resource plus the
        /// exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> _rows = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);

                    // Conversion cells are added last, so they sit after the combined KNX and
                    // BACnet column range.
                    PopulateExtraParameters(ref row, i);

                    Color foreColor;
                    if (!mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                        foreColor = JalvirixColors.FORE_CELL_DISABLED;
                    else
                        foreColor = JalvirixColors.FORE_CELL_ENABLED;

                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        if (mInternal.KnxObjects[i].IsVirtual)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(row.Cells[1].Value)) //enabled row
                            cell.Style.BackColor = Color.White;
                        cell.Style.ForeColor = foreColor;
                    }

                    _rows.Add(row);
                    // Visibility and row checks run after the row is added; passing -1 as the
                    // changed column means the KNX flags are recomputed without treating this as a
                    // type edit.
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1, _rows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = _rows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Object index is taken from cell 0, which holds a 1-based order number, e.g. "5" gives
        /// index 4. A BACnet object is built from the stored one but with the Type currently shown
        /// in the grid, so the KNX flags follow an edited type before it is saved.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            int i = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            BACNetClientObject newBACObject = new BACNetClientObject(mExternal.BacObjects[i]);
            newBACObject.Type = JalvirixBACnet.ParseBacType(dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].Value.ToString());

            // Fixed rows lock the DPT and every KNX flag column, plus the BACnet index, device,
            // instance and type columns and the conversion text cell.
            if (mInternal.KnxObjects[i].IsFixed)
            {
                dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_U].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_T].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_RI].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_W].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_R].ReadOnly = true;

                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVINDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
                // ColumnsCount of both sides added together is the first column after the BACnet
                // block, which is the conversion text cell added by PopulateExtraParameters.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }
            else
            {
                // The last argument is true only when the edited column is the BACnet type column.
                JalvirixKnx.UpdateFlagsValueFromRWObject(dataGridViewRow, newBACObject.GetRwMode(), mInternal.COL_R, mInternal.COL_T, mInternal.COL_W, mInternal.COL_U, mInternal.COL_RI, ((mInternal.ColumnsCount + mExternal.COL_TYPE) == indexChanged));
            }

            // The listening and sending group-address cells stay editable even on fixed rows.
            dataGridViewRow.Cells[mInternal.COL_LISTENING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.COL_SENDING].ReadOnly = false;

            return dataGridViewRow;
        }

        /// <summary>
        /// Adds the two conversion cells to a row: a text cell holding the conversion string and a
        /// button cell showing "-" or the enabled text. Clicking the button opens the conversion
        /// dialog for both objects of that row and, when saved, writes the new conversions back to
        /// both lists and updates both cells.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = "";
            DataGridViewTextButtonCell cellTextButton = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) => {
                    Control b = (Control)o;
                    // The button control sits two levels inside the DataGridView, and the first
                    // selected cell is taken as the clicked button cell.
                    DataGridViewCell cellOutContainer = ((DataGridView)b.Parent.Parent).SelectedCells[0];
                    // The object index comes from cell 0 of the owning row, a 1-based order
                    // number, so the dialog edits the right pair even if rows are hidden.
                    int index = Convert.ToInt32(cellOutContainer.OwningRow.Cells[0].Value) - 1;
                    // The text cell is directly left of the button because PopulateExtraParameters
                    // adds it immediately before the button.
                    DataGridViewCell cellIn = ((DataGridView)b.Parent.Parent).Rows[cellOutContainer.RowIndex].Cells[cellOutContainer.ColumnIndex - 1]; //cell with the conversion value

                    ConversionObject Internalconversion = new ConversionObject(mInternal.KnxObjects[index]);
                    ConversionObject Externalconversion = new ConversionObject(mExternal.BacObjects[index]);

                    using (frmSelectConversion _conversion = new frmSelectConversion(mFilters, mOperations, Internalconversion, Externalconversion, Internal_Protocol.KNX, External_Protocol.BACNET))
                    {
                        _conversion.StartPosition = FormStartPosition.CenterParent;
                        _conversion.ShowDialog();
                        // Objects are only replaced when the dialog reports SaveResults;
                        // cancelling leaves both objects and both cells untouched.
                        if (_conversion.SaveResults)
                        {
                            mInternal.KnxObjects[index] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[index], _conversion.InternalObject);
                            mExternal.BacObjects[index] = JalvirixConversion.ReplaceConversions(mExternal.BacObjects[index], _conversion.ExternalObject);

                            // No filters and no operations on either side means no conversion: the
                            // text cell is emptied and the button shows "-".
                            if (_conversion.InternalObject.FilterIDs.Count == 0 && _conversion.InternalObject.OperationIDs.Count == 0 && _conversion.ExternalObject.FilterIDs.Count == 0 && _conversion.ExternalObject.OperationIDs.Count == 0)
                            {
                                cellIn.Value = "";
                                e.Text = "-";
                            }
                            else
                            {
                                cellIn.Value = JalvirixConversion.CreateStringFromConversions(_conversion.InternalObject.FilterIDs,
                                    _conversion.InternalObject.OperationIDs,
                                    _conversion.ExternalObject.FilterIDs,
                                    _conversion.ExternalObject.OperationIDs
                                    );
                                e.Text = Properties.Resources.text_enabled;
                            }
                            // A saved dialog always marks the project as needing a save, even when
                            // the result is unchanged.
                            UpdateNeedSave("", e);
                        }
                    }
                    // Marked handled whether or not the dialog was saved.
                    e.Handled = true;
                }
            };

            // Same rule as in the click handler, applied to the stored objects when the row is
            // first built.
            if (mInternal.KnxObjects[i].FilterIDs.Count == 0 && mInternal.KnxObjects[i].OperationIDs.Count == 0 && mExternal.BacObjects[i].FilterIDs.Count == 0 && mExternal.BacObjects[i].OperationIDs.Count == 0)
            {
                cell.Value = "";
                cellTextButton.Value = "-";
            }
            else
            {
                cell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs,
                    mExternal.BacObjects[i].FilterIDs, mExternal.BacObjects[i].OperationIDs); ;
                cellTextButton.Value = Properties.Resources.text_enabled;
            }

            row.Cells.Add(cell);
            row.Cells.Add(cellTextButton);

            // Virtual rows get a read-only button, so their conversions cannot be edited from the
            // grid.
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                cellTextButton.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes an edited grid row back to both objects. Cells from the KNX column range go into
        /// one new row and cells from the BACnet range into another, each cloned with its Value
        /// assigned explicitly, and each side saves its part at the index from cell 0. The
        /// conversions are then parsed from the conversion text cell.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            int indexCfg = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                dataGridViewRow.Cells.Add(cell);
            }

            mInternal.SaveThisRow(dataGridViewRow, indexCfg);

            dataGridViewRow = new DataGridViewRow();
            // The BACnet block starts right after the KNX columns and spans the BACnet column
            // count.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                dataGridViewRow.Cells.Add(cell);
            }

            mExternal.SaveThisRow(dataGridViewRow, indexCfg);
            SaveConversionsFromRow(oldDataRow, indexCfg);
        }

        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            // Cells.Count - 2 is the conversion text cell, because the button cell is last. The
            // same string is parsed four times; the two flags choose the KNX or BACnet part and
            // filters or operations.
            mInternal.KnxObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.KnxObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.BacObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.BacObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// Adds a new default object pair. With -1 or an empty list the pair is appended with the
        /// "1.001: switch" DPT and a populated row is returned. Otherwise ConfigIDs are shifted
        /// from indexRow, the new pair takes the ConfigID of the object at indexRow plus one, and
        /// both lists are re-sorted; in that case an empty row is returned for the caller to fill.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow dataGridViewRow;
            //if is add row
            if (indexRow == -1 || mInternal.KnxObjects.Count == 0)
            {
                mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, "1.001: switch", "", false, true, false, false, true, true, 3, 0, null, "", false, false, false, "", -1, false);
                mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count);

                dataGridViewRow = new DataGridViewRow();
                mInternal.PopulateRow(ref dataGridViewRow, mExternal.BacObjects.Count - 1);
                mExternal.PopulateRow(ref dataGridViewRow, mInternal.KnxObjects.Count - 1);
                PopulateExtraParameters(ref dataGridViewRow, mInternal.KnxObjects.Count - 1);
            }
            else
            {
                //if is duplicated from indexRow OR Paste from excel
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);
                // Read after IncrementIdxConfig has run; e.g. if the object at indexRow then has
                // ConfigID 4, the new pair gets ConfigID 5.
                int idx = mInternal.KnxObjects[indexRow].ConfigID + 1;
                mInternal.CreateKNXObject(idx, idx, "1.001: switch", "", false, true, false, false, true, true, 3, 0, null, "", false, false, false, "", -1, false);
                mExternal.CreateBACnetObject(idx, idx);

                // Sorting by ConfigID moves the new pair from the end of each list to its place,
                // restoring position equals ConfigID on both sides.
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();

                dataGridViewRow = new DataGridViewRow();
            }
            return dataGridViewRow;
        }

        /// <summary>
        /// Inserts count pairs named "New Object" after indexRow, with consecutive ConfigIDs
        /// starting one past the object at indexRow, e.g. 3 rows after ConfigID 6 get 7, 8 and 9.
        /// With indexRow -1 nothing is created.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);
                int idx = mInternal.KnxObjects[indexRow].ConfigID + 1;
                for (int i = idx; i < idx + count; i++)
                {
                    mInternal.CreateKNXObject(i, i, "1.001: switch", "New Object", false, true, false, false, true, true, 3, 0, null, "", false, false, false, "", -1, false);
                    mExternal.CreateBACnetObject(i, i);
                }

                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Removes the same position from both lists and renumbers both sides. The argument is a
        /// list position; callers that pass a ConfigID rely on ConfigID matching position.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.BacObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed rows cannot be removed; every other row can.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.KnxObjects[index].IsFixed)
                return false;
            else
                return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.KnxObjects[index].IsVirtual)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Enabled rows get plain black here, while PopulateSignalsGridView uses FORE_CELL_ENABLED.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.BacObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;
            else
                return Color.Black;
        }

        /// <summary>
        /// Moves the pair by one step on both sides and reports that one row moved.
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
        /// Runs the project checks in a fixed order and stops at the first failure: no usable
        /// signals, KNX parameters, BACnet parameters for the given DHCP mode, license, then
        /// per-object checks. firstError is compared with -1 after CheckObjects, so it must arrive
        /// as -1 for a clean project to pass.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!CheckMinimumObjectsEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!mInternal.CheckKNXParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }
            // The BACnet check sets errorMessage itself, so no resource text is assigned here.
            if (!mExternal.CheckBACnetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.EXTERNAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            errorMessage = CheckObjects(ref firstError);
            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
            else
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
        }

        /// <summary>
        /// True when at least one enabled KNX object shares its ConfigID with a BACnet object on an
        /// enabled device; empty lists give false.
        /// </summary>
        private bool CheckMinimumObjectsEnabled()
        {
            List<KnxComObject> knxObjectsActive = mInternal.KnxObjects.Where(x => x.Enabled).ToList();
            List<BACNetClientObject> enabledBacObjects = mExternal.BacObjects.Where(x => mExternal.IsEnabledDevice(x)).ToList();

            if (knxObjectsActive.Any(x => enabledBacObjects.Any(y => y.ConfigID == x.ConfigID)))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Re-indexes the conversion references of both sides against the current filter and
        /// operation lists.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Turns the KNX settings form into a docked child control and routes its field changes to
        /// UpdateInfoInternal.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalKNX childForm = (frmInternalKNX)GetInternalForm();

            childForm.UpdateInfo += UpdateInfoInternal; //Al canviar la informació dels camps del formulari intern, actualitzem el formulari principal
            childForm.TopLevel = false;
            childForm.AutoScroll = true;
            childForm.Dock = DockStyle.Fill;

            return childForm;
        }

        /// <summary>
        /// Turns the BACnet settings form into a docked child control and hooks every device, EDE
        /// import, discovery and MSTP event to the handlers of this class, so device changes also
        /// add or remove the matching objects.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalBacnet childForm = (frmExternalBacnet)GetExternalForm();

            childForm.UpdateInfo += UpdateInfoExternal;
            childForm.ModifyDevice += ModifyDevice;
            childForm.CreateDevice += CreateDevice;
            childForm.RemoveDevice += RemoveDevice;
            childForm.ModifyDeviceUpdate += ManageModifyDevice;
            childForm.AddObjectsFromEde += AddObjectsFromEde;
            childForm.IntializeAllDevices += InitializeAllDevices;
            childForm.ManageMstpTimeouts += ManageMstpTimeouts;
            childForm.SetEnabledRdPvSpecs(false);

            childForm.SetMstpTiemouts(true);
            childForm.TopLevel = false;
            childForm.AutoScroll = true;
            childForm.Dock = DockStyle.Fill;

            return childForm;
        }

        /// <summary>
        /// Validates enabled objects and returns "0" when no error is found, or the first error
        /// text. Enabled virtual KNX objects are checked first, on the KNX side only. Then each
        /// enabled non-virtual pair is checked on both sides and for flag rules: a BACnet input
        /// needs the KNX R or T flag, and an output needs W or U.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<KnxComObject> knxConvertableObjects = mInternal.KnxObjects.Where(x => x.Enabled && !x.IsVirtual).ToList();
            // KnxObjects[x.ConfigID] is used to test the KNX partner, so every BACnet ConfigID
            // must be a valid KNX position.
            List<BACNetClientObject> bacConvertableObjects = mExternal.BacObjects.Where(x => mInternal.KnxObjects[x.ConfigID].Enabled && !x.IsVirtual).ToList();
            List<KnxComObject> knxNotConvertableObjects = mInternal.KnxObjects.Where(x => x.Enabled && x.IsVirtual).ToList();

            for (int i = 0; i < knxNotConvertableObjects.Count; ++i)
            {
                string error = mInternal.CheckProjectObjects(knxNotConvertableObjects[i], ref firstError);
                if (error != "0")
                {
                    return error;
                }
            }

            // Pairs the two filtered lists by position i, which requires both to hold the same
            // signals in the same order.
            for (int i = 0; i < knxConvertableObjects.Count; i++)
            {
                string error = mInternal.CheckProjectObjects(knxConvertableObjects[i], ref firstError);
                if (error != "0")
                {
                    return error;
                }
                error = mExternal.CheckProjectObjects(bacConvertableObjects[i], ref firstError);
                if (error != "0")
                {
                    return error;
                }
                // Example: a BACnet input whose KNX object has neither R nor T set stops the
                // check, firstError becomes that ConfigID and the read warning is returned.
                if (JalvirixBACnet.ObjectIsInput(bacConvertableObjects[i]) && (!knxConvertableObjects[i].R && !knxConvertableObjects[i].T))
                {
                    firstError = knxConvertableObjects[i].ConfigID;
                    return Internal_KNX.Resources.warning_flagRT_read;
                }
                if (JalvirixBACnet.ObjectIsOutput(bacConvertableObjects[i]) && (!knxConvertableObjects[i].W && !knxConvertableObjects[i].U))
                {
                    firstError = knxConvertableObjects[i].ConfigID;
                    return Internal_KNX.Resources.warning_flagWU_write;
                }
            }
            return "0";
        }

        /// <summary>
        /// Fills the enabled lists from rows with an enabled KNX object and an enabled device, KNX
        /// entries getting ExternalID equal to their position, so each side can check the count
        /// against its license. Virtual rows are included. The lists are cleared again when both
        /// checks pass.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledBacObjects = new List<BACNetClientObject>();

            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled && IsEnabledObject(i))
                {
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]) { ExternalID = (short)mInternal.EnabledKnxObjects.Count });
                    mExternal.EnabledBacObjects.Add(mExternal.BacObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledBacObjects.Clear();

            errorMessage = "";

            return true;
        }

        /// <summary>
        /// Strips up to two trailing line-break characters, so a line ending in "\r\n" loses both.
        /// Lines starting with "0" are value changes from the KNX side, others from the BACnet
        /// side, which also fills optParam. On any exception id and value are both set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);

                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, ref optParam);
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
        /// Column 1 selects the KNX side; every other column goes to the BACnet side with the given
        /// priority, 16 by default. Errors are logged and give an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string result = "";
            try
            {
                if (columnIndex == 1) //Internal
                {
                    result = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else //External
                {
                    result = mExternal.CreateExternalUpdateValueLine(value, cfgId, priority);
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
        /// Same column rule as CreateUpdateValueLine; errors give an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string result;
                if (columnIndex == 1) //Virtual
                {
                    result = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else //External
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
        /// Returns the KNX line first and the BACnet line second; if either call throws, both
        /// entries are empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string result0 = mInternal.CreateInternalAskValueLine(objConfigID);
                string result1 = mExternal.CreateExternalAskValueLine(objConfigID);
                return new string[] { result0, result1 };
            }
            catch (Exception e)
            {
                string[] result = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return result;
            }
        }

        /// <summary>
        /// Replaces every non-virtual object with the Excel rows. Virtual objects are kept and
        /// renumbered from 0 on each list separately, ConfigID and ExternalID alike, e.g. virtual
        /// objects at ConfigIDs 3 and 9 become 0 and 1, and the Excel rows are then appended after
        /// them.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            mInternal.KnxObjects = mInternal.KnxObjects.Where(x => x.IsVirtual).ToList();
            mExternal.BacObjects = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();

            int configId = 0;

            mInternal.KnxObjects.ForEach(x =>
            {
                x.ConfigID = (short)configId++;
                x.ExternalID = x.ConfigID; //en knx externalid i configid coincideixen
            });


            configId = 0;
            mExternal.BacObjects.ForEach(x =>
            {
                x.ConfigID = (short)configId++;
                x.ExternalID = x.ConfigID; //en knx externalid i configid coincideixen
            });

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// Adds each Excel row as an object pair and then refreshes the grid once. firstError is
        /// set to the 1-based number of the row being processed, so after a failure it names the
        /// row that threw.
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;
                    this.ManageRowFromDataGridView(excelRows[i]);
                }
                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception e)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A BACnet instance cell of "-" marks a device row. Such a row adds no BACnet object: the
        /// first BACnet object with the same DeviceIndex is found, and the enabled flag,
        /// description, group addresses and priority of the KNX object at that position are
        /// overwritten. Other rows append a new pair, each side using its current count as the new
        /// ID. A device row whose device has no object changes nothing.
        /// </summary>
        private void ManageRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isBacDevice = false;
            int deviceIdx = -1;
            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].Value.ToString() == "-")
                isBacDevice = true;
            BACNetClientObject newBACObject = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.BacObjects.Count, isBacDevice);

            if (isBacDevice)
                deviceIdx = mExternal.BacObjects.FindIndex(x => x.DeviceIndex == newBACObject.DeviceIndex);
            else
                mExternal.BacObjects.Add(newBACObject);

            KnxComObject newKnxObject = new KnxComObject(mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.KnxObjects.Count, isBacDevice));

            if (isBacDevice && deviceIdx > -1)
            {
                mInternal.KnxObjects[deviceIdx].Enabled = newKnxObject.Enabled;
                mInternal.KnxObjects[deviceIdx].Description = newKnxObject.Description;
                mInternal.KnxObjects[deviceIdx].ListeningGAList = newKnxObject.ListeningGAList;
                mInternal.KnxObjects[deviceIdx].SendingGA = newKnxObject.SendingGA;
                mInternal.KnxObjects[deviceIdx].Priority = newKnxObject.Priority;
            }
            else if (!isBacDevice)
                mInternal.KnxObjects.Add(newKnxObject);
        }

        /// <summary>
        /// Validates an Excel row by splitting it into its KNX and BACnet column ranges. The BACnet
        /// part is checked only when the KNX part is not ERROR. The greater result is returned,
        /// since RowValidation values are compared with &gt;, and a conversion result is returned
        /// when it exceeds the BACnet result.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation knxError;
            DataGridViewRow newRowInt = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                newRowInt.Cells.Add(cell);
                cell.ReadOnly = false;
            }
            // The third output of the KNX check is not used here.
            knxError = mInternal.CheckThisExcelRow(newRowInt, out errorMessage, out int _);


            if (knxError != RowValidation.ERROR)
            {
                DataGridViewRow newRowBac = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                    cell.Value = row.Cells[i].Value;
                    newRowBac.Cells.Add(cell);
                    cell.ReadOnly = false;
                }
                RowValidation bacError = mExternal.CheckThisExcelRow(newRowBac, out string errBacMessage);
                if (bacError > knxError)
                {
                    errorMessage = errBacMessage;
                    return bacError;
                }

                RowValidation convError = CheckConversionRowIntegrity(row, null);
                if (convError > bacError)
                {
                    return convError;
                }
            }
            return knxError;
        }

        /// <summary>
        /// Copies a KNX form field into the model by control name: the physical address text or the
        /// extended-addresses check box. A save is requested only when the stored value actually
        /// changes, e.g. typing the same address again does nothing.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool needSave = false;

            switch (control.Name)
            {
                case "tb_physicalAddress":
                    int newAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(control.Text);
                    if (mInternal.PhysicalAddress != newAddress)
                        needSave = true;
                    mInternal.PhysicalAddress = newAddress;
                    break;

                case "cb_useExtAddresses":
                    CheckBox cb = (CheckBox)control;
                    if (mInternal.UseExtendedAddresses != cb.Checked)
                        needSave = true;
                    mInternal.UseExtendedAddresses = cb.Checked;
                    break;
            }

            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// The BACnet side decides whether the change needs a save or a grid refresh; this method
        /// only raises the matching events.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool needSave = false;
            bool updateSignals = false;

            mExternal.UpdateInfoExternal(sender, e, ref needSave, ref updateSignals);
            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }

            if (updateSignals)
            {
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Adds a new device built from the sender, then inserts its virtual error signal. Args[0]
        /// is a bool that controls whether the project is marked for saving and the grid redrawn.
        /// </summary>
        private void CreateDevice(object sender, EventArgs e)
        {
            BACnetDevice bacnetDevice = new BACnetDevice((BACnetDevice)sender);
            bool updateNeedSave = (bool)((MyEventArgs)e).Args[0];

            mExternal.BacDevices.Add(bacnetDevice);

            //New device has been created, new signals need to be added
            CreateDeviceVirtualSignals(bacnetDevice, bacnetDevice.Index);

            if (updateNeedSave)
            {
                UpdateNeedSave("", e);

                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Loads discovered devices and their objects. The device list is always rebuilt; in
        /// REPLACE mode all objects are cleared too. For each device its old virtual signals are
        /// removed, a new error signal is inserted, and its discovered objects are appended in
        /// BacInstance order with a KNX DPT and flags derived from the BACnet type.
        /// </summary>
        private void InitializeAllDevices(object sender, EventArgs e)
        {
            List<BACnetDevice> allDevices = (List<BACnetDevice>)sender;

            MyEventArgs eArgs = (MyEventArgs)e;
            List<BACNetClientObject> deviceObjects = (List<BACNetClientObject>)eArgs.Args[0];
            BacnetDiscoverImportMode bacnetDiscoverImportMode = (BacnetDiscoverImportMode)eArgs.Args[1];

            mExternal.BacDevices.Clear();

            if (bacnetDiscoverImportMode == BacnetDiscoverImportMode.REPLACE)
            {
                mInternal.KnxObjects.Clear();
                mExternal.BacObjects.Clear();

            }
            for (int i = 0; i < allDevices.Count; i++)
            {
                mExternal.BacDevices.Add(allDevices[i]);
                DeleteDeviceVirtualSignals(allDevices[i]);
                CreateDeviceVirtualSignals(allDevices[i], allDevices[i].Index);

                List<BACNetClientObject> deviceBacObjects = deviceObjects.Where(x => x.DeviceIndex == allDevices[i].Index).OrderBy(x => x.BacInstance).ToList();
                for (int j = 0; j < deviceBacObjects.Count; j++)
                {
                    // New pairs are appended, so the current count is the next ConfigID on both
                    // sides.
                    int idx = mInternal.KnxObjects.Count;
                    JalvirixKnx.GetFlagFromBACnetClient("R", deviceBacObjects[j].Type);
                    string dpt = JalvirixKnx.GetDPTStringFromBACType(deviceBacObjects[j].Type);
                    mInternal.CreateKNXObject(idx, idx, dpt, deviceBacObjects[j].Description,
                        JalvirixKnx.GetFlagFromBACnetClient("U", deviceBacObjects[j].Type),
                        JalvirixKnx.GetFlagFromBACnetClient("T", deviceBacObjects[j].Type),
                        JalvirixKnx.GetFlagFromBACnetClient("Ri",deviceBacObjects[j].Type),
                        JalvirixKnx.GetFlagFromBACnetClient("W", deviceBacObjects[j].Type),
                        JalvirixKnx.GetFlagFromBACnetClient("R", deviceBacObjects[j].Type), true, 3, 0, null, "", false, false, false, "", -1, false);

                    mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count, deviceBacObjects[j].DeviceIndex, deviceBacObjects[j].Type, deviceBacObjects[j].BacInstance);
                }
            }

            // Always marks the project for saving and redraws the grid, whatever the import mode.
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Removes a device's virtual objects, using its Index unless another index is given.
        /// Deletion runs in descending ConfigID so each removal leaves the positions still to
        /// delete unchanged, e.g. ConfigIDs 7 and 3 are removed as 7 then 3.
        /// </summary>
        private void DeleteDeviceVirtualSignals(BACnetDevice newDevice, int index = -1)
        {
            if (index == -1) //if not modified device
                index = newDevice.Index;

            List<BACNetClientObject> virtualObjects = mExternal.BacObjects.Where(x => x.DeviceIndex == index && x.IsVirtual).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (BACNetClientObject virtualObject in virtualObjects)
            {
                DeleteObject(virtualObject.ConfigID);
            }
        }

        /// <summary>
        /// Appends one pair per EDE object in instance order, with the fixed "1.001: switch" DPT
        /// and flags from the BACnet type. It marks the project for saving but does not redraw the
        /// grid.
        /// </summary>
        private void AddObjectsFromEde(object sender, EventArgs e)
        {
            List<EdeObject> edeObjects = ((List<EdeObject>)sender).OrderBy(x => x.Instance).ToList();
            foreach (EdeObject edeObject in edeObjects)
            {
                int idx = mInternal.KnxObjects.Count;

                mInternal.CreateKNXObject(idx, idx, "1.001: switch", edeObject.Name,
                    JalvirixKnx.GetFlagFromBACnetClient("U", edeObject.Type),
                    JalvirixKnx.GetFlagFromBACnetClient("T", edeObject.Type),
                    JalvirixKnx.GetFlagFromBACnetClient("Ri", edeObject.Type),
                    JalvirixKnx.GetFlagFromBACnetClient("W", edeObject.Type),
                    JalvirixKnx.GetFlagFromBACnetClient("R", edeObject.Type), true, 3, 0, null, "", false, false, false, "", -1, false);

                mExternal.CreateBACnetObject(idx, idx, edeObject.DeviceIndex, edeObject.Type, edeObject.Instance);
            }

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Args[0] is the device index and Args[1] the refresh flag; an index at or beyond the
        /// device count is ignored.
        /// </summary>
        private void ManageModifyDevice(object sender, MyEventArgs e)
        {
            MyEventArgs eArgs = e;
            BACnetDevice device = new BACnetDevice((BACnetDevice)sender);

            bool updateNeedSave = (bool)eArgs.Args[1];
            int index = (int)eArgs.Args[0];
            if (index >= mExternal.BacDevices.Count)
                return;
            mExternal.BacDevices[index] = device;

            if (updateNeedSave)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        //ModifyDevice only modifies the parameters and doesn't add/remove objects
        private void CreateDeviceVirtualSignals(BACnetDevice device, int enabledIndex)
        {
            if (enabledIndex < 0) return;
            int idToInsert = CalculteIdToInsertSignal(device);
            int increment = 1;

            mInternal.IncrementIdxConfig(idToInsert - 1, increment);
            mExternal.IncrementIdxConfig(idToInsert - 1, increment);

            CreateErrorSignal(device, idToInsert);

            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
        }

        /// <summary>
        /// Returns one past the highest ConfigID of any virtual object, of any device, or 0 when
        /// there are none; e.g. virtual objects at 0 and 1 give 2. The device argument is not used.
        /// </summary>
        private int CalculteIdToInsertSignal(BACnetDevice device)
        {
            List<BACNetClientObject> deviceObjects = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();
            if (deviceObjects.Count == 0) return 0;
            return deviceObjects.OrderByDescending(x => x.ConfigID).ToList().First().ConfigID + 1;
        }

        /// <summary>
        /// Creates the error-signal pair: a KNX object described "Comm Error" and a binary-input
        /// BACnet object with instance -1 on the device. With configID -1 each side uses its own
        /// current count; otherwise both use configID.
        /// </summary>
        private void CreateErrorSignal(BACnetDevice device, int configID = -1)
        {
            int idx;

            if (configID == -1)
                idx = mInternal.KnxObjects.Count;
            else
                idx = configID;

            mInternal.CreateKNXObject(idx, idx, "1.001: switch", "Comm Error", false, true, false, false, true, true, 3, 0, null, "", true, true);

            if (configID == -1)
                idx = mExternal.BacObjects.Count;
            else
                idx = configID;

            mExternal.CreateBACnetObject(idx, idx, device.Index, BacnetType.BI, -1, true, true, true);
        }

        /// <summary>
        /// Replaces the device at Args[0] with a copy of the sender and marks the project for
        /// saving.
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            MyEventArgs eArgs = (MyEventArgs)e;
            BACnetDevice newDevice = new BACnetDevice((BACnetDevice)sender);
            int index = (int)eArgs.Args[0];

            mExternal.BacDevices[index] = newDevice;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Removes a device together with its virtual signals, then renumbers DeviceIndex on the
        /// remaining objects. Example, removing device 2: objects on 2 become -1 (no device), 3
        /// becomes 2, and 0 and 1 stay. Args[0] decides whether the project is marked for saving
        /// and the grid redrawn.
        /// </summary>
        private void RemoveDevice(object sender, EventArgs e)
        {
            BACnetDevice device = new BACnetDevice((BACnetDevice)sender);
            bool updateNeedSave = (bool)((MyEventArgs)e).Args[0];
            DeleteDeviceVirtualSignals(device);
            mExternal.DeleteDevice(device);

            for (int i = 0; i < mExternal.BacObjects.Count; i++)
            {
                BACNetClientObject bacetObject = new BACNetClientObject(mExternal.BacObjects[i]);
                if (bacetObject.DeviceIndex != -1)
                {
                    if (bacetObject.DeviceIndex == device.Index)
                        bacetObject.DeviceIndex = -1;
                    else if (bacetObject.DeviceIndex > device.Index)
                        bacetObject.DeviceIndex -= 1;
                }
                mExternal.BacObjects[i] = bacetObject;
            }

            if (updateNeedSave)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// KNX visible columns are listed from 0 and BACnet ones shifted by the KNX column count,
        /// matching the grid layout.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> result = new List<int>();
            int startingIndex = 0;
            mInternal.GetVisibleColumns(result, startingIndex);
            startingIndex = startingIndex + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(result, startingIndex);
            return result;
        }

        /// <summary>
        /// Conversion column headers are added only when conversions are enabled for the project.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();

            if (this.ConversionsEnabled())
            {
                cols.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return cols;
        }

        /// <summary>
        /// Fills the KNX form with the stored physical address as text and the extended-addresses
        /// flag.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalKNX childForm = (frmInternalKNX)_form;
            childForm.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            childForm.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalBacnet childForm = (frmExternalBacnet)_form;
            mExternal.LoadFormOptions(childForm, _mComm);
        }

        /// <summary>
        /// Stores the communication object for later use and passes the device limit set by
        /// UpdateProjectLicense to the BACnet form.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalBacnet childForm = (frmExternalBacnet)frmExternal;
            _mComm = commObject;
            childForm.InitializeComms(_mComm);
            childForm.InitializeLicense(mExternal.maxDevices);
        }

        /// <summary>
        /// Only KNX columns cycle to the next flag value; any other column gets two spaces.
        /// </summary>
        public override string GetButtonValue(object value, int columnIndex)
        {
            string result = "  ";
            string val = (string)value;
            if (columnIndex < mInternal.ColumnsCount) //Internal
            {
                result = mInternal.GetNextFlagValue(val, columnIndex);
            }
            return result;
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
        /// Hides the BACnet auto-name and auto-instance controls and hooks the two auto-enumeration
        /// actions of the signals tab.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        /// <summary>
        /// The sender carries the start index and increment, and Args[0] the selected cells; the
        /// project is marked for saving only if the BACnet side reports that enumeration ran.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct autoEnumStruct = (AutoEnumStruct)sender;
            var selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mExternal.AutoEnumRegisters(autoEnumStruct.StartIndex, autoEnumStruct.Increment, selectedCells, mInternal.ColumnsCount))
                return;

            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Same pattern for KNX group addresses, with a start address, increment and level.
        /// </summary>
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            KnxAutoEnumStruct autoEnumStruct = (KnxAutoEnumStruct)sender;
            var selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mInternal.AutoEnumGroupAddresses(autoEnumStruct.StartAddress, autoEnumStruct.Increment, autoEnumStruct.Level, selectedCells, mInternal.ColumnsCount))
                return;

            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Swaps the 1-based order numbers of two rows in cell 0 and in the first BACnet column,
        /// e.g. rows 4 and 5 trade "4" and "5" in both cells.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int currentOrder = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = currentOrder.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = currentOrder.ToString();
        }

        /// <summary>
        /// KNX and BACnet columns ask their own side; columns beyond both blocks always allow
        /// multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool result = true;
            if (columnIndex < mInternal.ColumnsCount)
                result = mInternal.CheckColumnMultiselect(columnIndex);
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                result = mExternal.CheckColumnMultiselect(columnIndex);

            return result;
        }

        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.BacObjects[objectId]))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Both sides are asked, the BACnet side with a column index shifted by the KNX column
        /// count; conversion columns also need both sides to allow a multi-row conversion change.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;
            if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount))
                return false;

            if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count && !CheckConversionMultiAllowed(firstRowIndex, rowIndex)) //Conversions
                return false;

            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return (mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex));
        }

        public override Protocols.InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// Passes the new IP and DHCP mode to the BACnet side for its BBMD setting and always
        /// reports success.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            mExternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// A border is drawn between rows of different devices. objIndex equal to the object count,
        /// one past the end, gives false, and any index error is logged and gives false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.BacObjects.Count)
                    return false;
                if (mExternal.BacObjects[objIndex].DeviceIndex != mExternal.BacObjects[lastIndex].DeviceIndex)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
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
        /// Each side checks values with column indexes relative to its own block; the extra columns
        /// always pass.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out _);
            else if (colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out _);
            //Extra columns don't need to be checked since they are dropdownlists/ textbuttons

            return true;
        }

        /// <summary>
        /// Only the KNX DPT combo box uses custom item drawing.
        /// </summary>
        internal override bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
        {
            if (columnIndex == mInternal.COL_DPT)
                return true;

            return false;
        }

        /// <summary>
        /// With HideDisabledRows on, a row shows only when its BACnet device and its KNX object are
        /// both enabled; otherwise every row shows.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (this.HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.BacObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        /// <summary>
        /// BACnet properties are checked first; the KNX check runs only if they pass.
        /// </summary>
        public override bool CheckPropertiesV4()
        {
            return mExternal.CheckPropertiesV4() && mInternal.CheckPropertiesV4();
        }

        /// <summary>
        /// Sets the BACnet password to a fixed value used for tests.
        /// </summary>
        public override void SetValidPasswordsTest()
        {
            mExternal.Password = "admin";
        }

        #region Client Specific Methods for not necessary shown attributes 
        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };

        /// <summary>
        /// Five license labels matching the values handled by UpdateProjectLicense and
        /// GetLicenseComment; isDualTemplate does not change the list.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[] { "100 points", "250 points", "600 points", "1200 points", "3000 points" };
        }

        /// <summary>
        /// Fixed list of order codes, the same whatever isDualTemplate is.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] {
            "IN701KNX1000000",
            "IN701KNX2500000",
            "IN701KNX6000000",
            "IN701KNX1K20000",
            "IN701KNX3K00000",
            };
        }
        #endregion
    }
}
