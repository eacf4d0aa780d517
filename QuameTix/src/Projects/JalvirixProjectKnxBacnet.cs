/*
 * Ties a KNX-side protocol model (mInternal) to a BACnet-side protocol model (mExternal) in one
 * gateway project. Entry i of mInternal.KnxObjects and entry i of mExternal.BacObjects together
 * form one signal and one row of the signals grid. Each insert, delete, move, sort or Excel import
 * is therefore applied to both lists, and ConfigID is used as the list position. Grid rows are
 * built from the internal columns, then the external columns, then a conversion text cell and a
 * conversion button cell. Events from both models and from the configuration forms are relayed to
 * this project's own events. Before XBL generation, PreXBLActions rebuilds the lists of enabled
 * objects and the shared conversion table. BACnet device events keep one "Comm Error" signal per
 * device and renumber object device indices.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System;
using System.Windows.Forms;
using System.Drawing;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.BAC.External;
using QuameTix.Protocols.KNX;
using QuameTix.Forms;
using QuameTix.Common;
using SelroTor;
using QuameTix.Protocols.BAC;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project for the KNX/BACnet gateway. Most members reach into both KnxObjects and BacObjects
    /// by the same index, so they rely on the two lists having equal length and matching ConfigID
    /// order.
    /// </summary>
    public class JalvirixProjectKnxBacnet : IntesisProject
    {
        /// <summary>
        /// The relay handlers below invoke these events directly, with no null check, so the host
        /// must subscribe before either protocol model or a form raises anything.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler AutoEnumKNXColMainHandler;


        #region comms
        /// <summary>
        /// Comms object stored by InitializeExternalComms and later handed to
        /// mExternal.LoadFormOptions. Until InitializeExternalComms runs it is null, the default
        /// for a reference field.
        /// </summary>
        private V6CommObject _mComm;
        #endregion

        #region globals
        /// <summary>
        /// KNX model. Its ColumnsCount is the offset of the first BACnet column in every grid row,
        /// so external column indices are always shifted by it.
        /// </summary>
        public Protocols.KNX.Internal.InternalKnx mInternal { get; set; }
        public Protocols.BAC.External.ExternalBacNet mExternal { get; set; }
        #endregion
        #region IntesisProject class methods

        public override AppId ApplicationID
        {
            get { return AppId.IBOX_KNX_BAC; }
        }
        #region public

        /// <summary>
        /// Creates both protocol models with the same initializeForm flag and subscribes this
        /// project to their events. The BACnet model is told its peer is KNX and its platform is
        /// KTS, and OEM codes 0 and 2 are appended to the base list.
        /// </summary>
        public JalvirixProjectKnxBacnet(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {

            mInternal = new InternalKnx(initializeForm, DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;

            // The BACnet model is created only after the KNX model has been wired, and its
            // UpdateObjectInDataGridView shares the same UpdateThisSignal relay.
            mExternal = new Protocols.BAC.External.ExternalBacNet(Internal_Protocol.KNX, initializeForm);
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            // The platform is set after event wiring, so anything the model raises while the
            // property is assigned already reaches this project.
            mExternal.Platform = PlatformGw.KTS;

            OemCodes.Add(0);
            OemCodes.Add(2);
        }

        /// <summary>
        /// Forwards KNX group-address auto-enumeration requests to AutoEnumKNXColMainHandler and
        /// keeps the original sender. Invoke throws NullReferenceException when nothing is
        /// subscribed.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler.Invoke(sender, e);   
        }

        public override bool HasS700ProjectAvailable
        {
            get
            {
                return true;
            }
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Imports the KNX side from a V4 project. The physical address is read from key PhyAdd of
        /// section EIB, with an empty default. Key1 to Key3 are set to fixed values, and the
        /// objects are then read from signalsFile. Any exception becomes PARSE_INT_PROTOCOL and
        /// false.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            try
            {
                mInternal.PhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(iniFile.IniReadValue("EIB", "PhyAdd", ""));
                mInternal.Key1 = "0001";
                mInternal.Key2 = "0002";
                mInternal.Key3 = "0003";

                // The object parser sets error itself on the normal path, so this method adds
                // nothing to its result.
                return mInternal.ParseKNXObjectsFromV4(signalsFile, externalName, out error);
            }
            catch (Exception e)
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                SessionLog.WriteError("Error on parse int protocol", e);
                return false;
            }
        }

        /// <summary>
        /// The BACnet side cannot be imported from V4. The method always returns false with
        /// PARSE_EXT_PROTOCOL and null conversions.
        /// </summary>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            conversions = null;
            error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
            return false;
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            // Unlike the internal call, the external XBL builder takes an extra argument, passed
            // here as -1.
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Prepares the data that XBL generation uses. It rebuilds the enabled KNX, BACnet and
        /// virtual BACnet lists, mounts and sorts the BACnet side, and re-points KNX ExternalIDs at
        /// sorted BACnet positions. It copies device error IDs and builds the conversion table. Any
        /// exception returns false with the resource message.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                // All four lists are replaced rather than cleared, so repeated calls never
                // accumulate entries, and references taken from an earlier run keep their old
                // contents.
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledVirtualBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledBacDevices = new List<BACnetDevice>();


                // A pair is exported only when the KNX object is enabled and its BACnet object's
                // device is enabled. Each BACnet copy's ExternalID is the position of the KNX copy
                // just added. Example: with source indices 0, 2 and 3 qualifying, the copies get
                // ExternalIDs 0, 1 and 2.
                for (var i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    if (mInternal.KnxObjects[i].Enabled && mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                    {
                        mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]));
                        // Virtual BACnet objects go to their own list. Their KNX partners still
                        // sit in EnabledKnxObjects, so that list is longer than EnabledBacObjects
                        // whenever virtual objects are enabled.
                        if (mExternal.BacObjects[i].IsVirtual)
                        {
                            mExternal.EnabledVirtualBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i]) { ExternalID = mInternal.EnabledKnxObjects.Count - 1 });
                        }else
                        {
                            mExternal.EnabledBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i]) { ExternalID = mInternal.EnabledKnxObjects.Count - 1 });
                        }
                        
                    }
                }

                // Mounting devices and sorting can change the order of EnabledBacObjects, so the
                // loop below has to run after these calls to be correct.
                mExternal.MountDevicesArray();
                mExternal.SortBACObjectsArray();


                // Each non-virtual BACnet copy is matched to its KNX copy by ConfigID, and the KNX
                // ExternalID becomes the BACnet copy's sorted position. Example: if ConfigID 7
                // ends up at position 0, the KNX copy with ConfigID 7 gets ExternalID 0.
                for (var i = 0; i < mExternal.EnabledBacObjects.Count; i++)
                {
                    var knxObject = mInternal.EnabledKnxObjects.Find(x => x.ConfigID == mExternal.EnabledBacObjects[i].ConfigID);
                    if (knxObject != null)
                    {
                        knxObject.ExternalID = (short)i;
                    }
                    else
                    {
                        // A BACnet copy without a KNX partner stops preparation. The method
                        // returns false while messageError is still the empty string set above.
                        SessionLog.WriteError("bacclientObject is null", 0);
                        return false;
                    }

                }

                // Stores each virtual object's ExternalID, its KNX enabled position, on the device
                // at its DeviceIndex. EnabledBacDevices must hold an entry at each such index by
                // this point, otherwise the exception path returns false.
                foreach (BACNetClientObject item in mExternal.EnabledVirtualBacObjects)
                {
                    mExternal.EnabledBacDevices[item.DeviceIndex].ErrExternalID = item.ExternalID;
                }

                // Create the Protocol Conversion table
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
        /// Resets ActiveConversions and ActiveMappings, then lets the KNX model and then the BACnet
        /// model append to the same conversion list, using the project's shared mFilters and
        /// mOperations. Exceptions are only logged, so PreXBLActions still returns true after a
        /// failure here.
        /// </summary>
        private void CreateConversionsTable()
        {
            //Create filter and operations table 
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();

                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (System.Exception e)
            {
                SessionLog.WriteError(e);
            }


        }

        /// <summary>
        /// Restores ConfigID order of KnxObjects after XBL generation. OrderBy is stable, so
        /// objects with equal ConfigIDs keep their relative order.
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

        public override bool CheckProjectAfterXblActions(out string messageError)
        {

            // The BACnet check runs only if the KNX check passes. Both write the same out
            // parameter, so the message always comes from whichever check failed.
            if (!mInternal.CheckObjectsAfterXblActions(out messageError) || !mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads BACnet parameters from the fourth XBL element. A list with fewer than four
        /// elements, or a non-XblNode at that position, throws, which is logged and returns false.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                mExternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[3]);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps the license string to object and device limits. Example: "600" gives 600/600/256
        /// and "100" gives KNX 100 and BACnet 250. An unknown number such as "50" falls to the 100
        /// tier, while a non-numeric string or -1 gets the 3000 tier. The KNX model is then told to
        /// apply the new limit.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            // TryParse fails on null, empty or non-numeric text, which sends the string to the
            // unrestricted else branch below instead of the default case.
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case -1:
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 256;
                        break;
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

        /// <summary>
        /// Fixed ceiling equal to the highest tier handled in UpdateProjectLicense.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 3000;
        }

        /// <summary>
        /// Counts indices whose KNX object is enabled and whose BACnet device is enabled. This is
        /// the same condition CheckLicense uses to fill its temporary lists, so the two agree on
        /// the number of active signals.
        /// </summary>
        public override int GetActiveSignals()
        {
            int active = 0;

            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled && IsEnabledObject(i))
                {
                    active++;
                }
            }

            return active;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }


        /// <summary>
        /// Describes a license tier, with associations always twice the group addresses.
        /// Convert.ToInt32 returns 0 for a null string, which yields "-", but throws
        /// FormatException for non-numeric text.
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
        /// Relays a full grid refresh with an empty-string sender, so subscribers cannot tell which
        /// model asked for it.
        /// </summary>
        void UpdateSignals(Object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }
        /// <summary>
        /// The sender must be a CellModificationModel, otherwise the cast throws
        /// InvalidCastException before the event is raised.
        /// </summary>
        void UpdateThisSignal(Object sender, EventArgs e)
        {
            var cellModification = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellModification, e);
        }

        /// <summary>
        /// Forwards BACnet register auto-enumeration to AutoEnumColMainHandler with the original
        /// sender and arguments.
        /// </summary>
        void AutoEnumRegistersHandler(Object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Relays the BACnet model's save request with an empty-string sender.
        /// </summary>
        void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        #region virtual public
        /// <summary>
        /// Builds one grid row per KNX object index: KNX cells first, then BACnet cells for the
        /// same index, then the two conversion cells. After colouring, each row is checked with
        /// indexChanged -1, so flags are recomputed as if no column had been edited. Any exception
        /// returns false with null rows.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            var newRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    var row = new DataGridViewRow();

                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);

                    PopulateExtraParameters(ref row, i);

                    // Text colour depends only on whether the BACnet object's device is enabled.
                    // The KNX Enabled state does not affect it.
                    Color foreColor;
                    //color puntero de fila
                    if (!mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                    {
                        foreColor = JalvirixColors.FORE_CELL_DISABLED;
                    }
                    else
                    {
                        foreColor = JalvirixColors.FORE_CELL_ENABLED;
                    }

                    // Virtual rows always get the virtual background. Otherwise a true value in
                    // cell 1 gives White, and anything else leaves the cell's existing background.
                    // Convert.ToBoolean treats null as false, but non-boolean text throws and
                    // fails the whole population.
                    foreach (DataGridViewCell cell in row.Cells)
                    {

                        if (mInternal.KnxObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            cell.Style.BackColor = Color.White;
                        }

                        cell.Style.ForeColor = foreColor;

                    }

                    // The row is added before CheckThisRowSpecific, so newRows.Count - 1 is this
                    // row's own position in the new list.
                    newRows.Add(row);

                    ApplyRowVisualization(row, i);

                    CheckThisRowSpecific(row, -1, newRows.Count - 1);

                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }

            rows = newRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Applies per-row locking and flag rules. Cell 0 holds a 1-based number, so "5" selects
        /// object index 4. A temporary BACnet copy takes its type from the grid's type cell, so RW
        /// flags follow an edit that has not yet been saved.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {

            var configID = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            var externalObjeto = new BACNetClientObject(mExternal.BacObjects[configID])
            {
                Type = JalvirixBACnet.ParseBacType(dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].Value.ToString())
            };


            // Fixed objects lock the KNX DPT and flag cells, the BACnet index, device, instance
            // and type cells, and the conversion text cell right after the BACnet columns. Other
            // objects have their flags recomputed from the BACnet RW mode.
            if (mInternal.KnxObjects[configID].IsFixed)
            {
                //lock internal things
                dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_U].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_T].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_RI].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_W].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_R].ReadOnly = true;
                //lock external things
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVINDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }
            else
            {
                // The last argument is true only when the edited column is the BACnet type column,
                // which lets the helper react to a type change differently from other edits.
                JalvirixKnx.UpdateFlagsValueFromRWObject(dataGridViewRow, externalObjeto.GetRwMode(), mInternal.COL_R, mInternal.COL_T, mInternal.COL_W, mInternal.COL_U, mInternal.COL_RI,
                    mInternal.ColumnsCount + mExternal.COL_TYPE == indexChanged);
            }

            // Listening and sending addresses stay editable even on fixed rows, overriding any
            // lock applied above.
            dataGridViewRow.Cells[mInternal.COL_LISTENING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.COL_SENDING].ReadOnly = false;

            return dataGridViewRow;
        }

        /// <summary>
        /// Appends the conversion text cell and the conversion button cell for object i. These must
        /// stay the last two cells of the row, because SaveConversionsFromRow reads the text at
        /// Cells.Count - 2 and the click handler reads the column just left of the button.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell dataGridViewButtonCell;
            var dataGridViewTextBoxCell = new DataGridViewTextBoxCell();
            dataGridViewTextBoxCell.Value = "";
            dataGridViewButtonCell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    var box = (Control)o;
                    var selectedCell = ((DataGridView)box.Parent.Parent).SelectedCells[0];
                    var _rowIndex = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                    var dataGridViewRow = ((DataGridView)box.Parent.Parent).Rows[selectedCell.RowIndex];

                    var conversionCell = dataGridViewRow.Cells[((DataGridView)box.Parent.Parent).SelectedCells[0].ColumnIndex - 1];

                    ConversionObject knxObject;
                    ConversionObject bacNetObject;

                    knxObject = new ConversionObject(mInternal.KnxObjects[_rowIndex]);
                    bacNetObject = new ConversionObject(mExternal.BacObjects[_rowIndex]);

                    // The dialog edits ConversionObject copies of both objects. Only when
                    // SaveResults is true are the chosen conversions written into the KNX and
                    // BACnet lists.
                    using (var frm = new frmSelectConversion(mFilters, mOperations, knxObject, bacNetObject, Internal_Protocol.KNX, External_Protocol.BACNET))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();
                        if (frm.SaveResults)
                        {
                            mInternal.KnxObjects[_rowIndex] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[_rowIndex], frm.InternalObject);
                            mExternal.BacObjects[_rowIndex] = JalvirixConversion.ReplaceConversions(mExternal.BacObjects[_rowIndex], frm.ExternalObject);


                            // If either side has any filter or operation, the text cell gets the
                            // combined string and the button shows the enabled text. Otherwise
                            // both are reset, with the button showing "-".
                            if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0
                                || frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                            {
                                conversionCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs,
                                    frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs, -1);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                conversionCell.Value = "";
                                e.Text = "-";
                            }

                            // The save request is raised only after a saved dialog, so cancelling
                            // leaves the project unchanged.
                            UpdateNeedSave("", e);
                        }
                    }
                    // The click is marked handled whether or not the dialog was saved.
                    e.Handled = true;
                },
            };

            // Initial cell contents follow the same rule as a saved dialog. The text cell keeps an
            // empty string when there are no conversions, so later ToString calls on it do not see
            // null.
            if (mInternal.KnxObjects[i].FilterIDs.Count != 0 || mInternal.KnxObjects[i].OperationIDs.Count != 0 || mExternal.BacObjects[i].FilterIDs.Count != 0 || mExternal.BacObjects[i].OperationIDs.Count != 0)
            {
                dataGridViewTextBoxCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs,
                    mExternal.BacObjects[i].FilterIDs, mExternal.BacObjects[i].OperationIDs, -1);
                dataGridViewButtonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                dataGridViewButtonCell.Value = "-";
            }


            row.Cells.Add(dataGridViewTextBoxCell);
            row.Cells.Add(dataGridViewButtonCell);

            // If virtual, set write protection
            if (mInternal.KnxObjects[i].IsVirtual)
            {
                // On virtual rows the conversion button is read-only, so their conversions cannot
                // be opened from the grid.
                dataGridViewButtonCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Saves an edited grid row back into both models. Cells [0, internal column count) are
        /// cloned into a KNX-only row and the next external-column-count cells into a BACnet-only
        /// row. Each is saved at the 1-based number in cell 0 minus one, and conversions are then
        /// read from the row's text cell.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            //EXTRACT INFO FROM INTERNAL
            var dataGridViewRow = new DataGridViewRow();
            var configID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (var j = 0; j < mInternal.GetInternalCols().Count; j++)
            {
                // Clone copies the cell's settings, and the value is assigned explicitly so each
                // model receives the current value in a row that is separate from the grid.
                var newCell = (DataGridViewCell)oldDataRow.Cells[j].Clone();
                newCell.Value = oldDataRow.Cells[j].Value;
                dataGridViewRow.Cells.Add(newCell);
            }

            mInternal.SaveThisRow(dataGridViewRow, configID);

            //EXTRACT INFO FROM EXTERNAL
            dataGridViewRow = new DataGridViewRow();
            for (var j = mInternal.GetInternalCols().Count; j < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; j++)
            {
                var newCell = (DataGridViewCell)oldDataRow.Cells[j].Clone();
                newCell.Value = oldDataRow.Cells[j].Value;
                dataGridViewRow.Cells.Add(newCell);
            }

            mExternal.SaveThisRow(dataGridViewRow, configID);

            SaveConversionsFromRow(oldDataRow, configID);
        }

        /// <summary>
        /// Parses the same conversion string four times. The first flag selects the KNX side (true)
        /// or the BACnet side (false), and the second selects filters (true) or operations (false).
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.KnxObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.KnxObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.BacObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.BacObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// With indexRow -1 or an empty list, appends a default pair (KNX DPT "1.001: switch",
        /// BACnet AI with device and instance -1) and returns a populated row. Otherwise it opens a
        /// slot after indexRow, inserts the pair there, re-sorts both lists and returns an empty
        /// row for the caller to fill.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            var dataGridViewRow = new DataGridViewRow();
            if (indexRow == -1 || mInternal.KnxObjects.Count == 0)
            {

                mInternal.CreateKNXObject(mInternal.KnxObjects.Count, mInternal.KnxObjects.Count, 
                    "1.001: switch", 
                    "", false, true, false, false,
                    true, true, 3, 0, null, "", false, false, false, "", -1, false);
                mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count, -1, BacnetType.AI, -1, false, false, false, false);

                // The new object is last in both lists, so BacObjects.Count - 1 and
                // KnxObjects.Count - 1 name the same index as long as the lists stay aligned.
                mInternal.PopulateRow(ref dataGridViewRow, mExternal.BacObjects.Count - 1);
                mExternal.PopulateRow(ref dataGridViewRow, mInternal.KnxObjects.Count - 1);

                PopulateExtraParameters(ref dataGridViewRow, mInternal.KnxObjects.Count - 1);
            }
            else
            {

                // Both models are shifted with the same arguments before the new ConfigID is read,
                // so the new ConfigID is computed from the object at indexRow after the shift.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);

                // Example: if the object at indexRow now has ConfigID 2, the new pair gets
                // ConfigID 3, and sorting by ConfigID places it at position 3 in both lists.
                var indexConfig = mInternal.KnxObjects[indexRow].ConfigID + 1;

                mInternal.CreateKNXObject(indexConfig, indexConfig, "1.001: switch", "",
                    false, true, false, false,
                    true, true, 3, 0, null, "", false, false, false, "", -1, false);

                mExternal.CreateBACnetObject(indexConfig, indexConfig, -1, BacnetType.AI, -1, false, false, false, false);

                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();

                dataGridViewRow = new DataGridViewRow();
            }

            return dataGridViewRow;
        }

        public override void CreateRows(int count, int indexRow = -1)
        {
            // Inserts count default pairs described as "New Object" right after indexRow. With
            // indexRow -1 nothing is created. Example: a row with ConfigID 4 and count 3 yields
            // new ConfigIDs 5, 6 and 7.
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);


                var indexConfig = mInternal.KnxObjects[indexRow].ConfigID + 1;

                for (var i = indexConfig; i < indexConfig + count; i++)
                {
                    mInternal.CreateKNXObject(i, i, "1.001: switch", "New Object",
                    false, true, false, false,
                    true, true, 3, 0, null, "", false, false, false, "", -1, false);

                    mExternal.CreateBACnetObject(i, i, -1, BacnetType.AI, -1, false, false, false, false);
                }

                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        public override void DeleteObject(int index)
        {
            // Removes the same position from both lists and then renumbers both, so a ConfigID
            // keeps matching its list position for the index-based lookups used elsewhere.
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.BacObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed objects cannot be removed. Only the KNX side's IsFixed flag is consulted.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            //Check if removable
            if (mInternal.KnxObjects[index].IsFixed)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Virtual status is read from the KNX object only.
        /// </summary>
        public override bool IsVirtualRow(int index)
        {
            //Check if virtual  
            if (mInternal.KnxObjects[index].IsVirtual)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Disabled devices get the disabled colour. Enabled ones return Black, which differs from
        /// the FORE_CELL_ENABLED colour PopulateSignalsGridView uses.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            //color puntero de fila
            if (!mExternal.IsEnabledDevice(mExternal.BacObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }

            return Color.Black;
        }

        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            // Moves the same index in both models one step in the given direction, and always
            // reports one moved row.
            MoveRowByOne(index, move);

            return 1;
        }


        private void MoveRowByOne(int index, SignalsMove move)
        {
            //Internal
            mInternal.MoveRowByOne(index, move);

            //External
            mExternal.MoveRowByOne(index, move);
        }



        /// <summary>
        /// Runs checks in order and returns at the first failure: at least one fully enabled pair,
        /// KNX parameters, BACnet parameters, license, then per-object checks. Nothing here resets
        /// firstError, so the caller must pass -1 for the final comparison to mean no error.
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
                // The KNX parameter check gives no message, so a fixed KNX resource text is used.
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }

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

            // CheckObjects returns "0" when every object passes, and sets firstError only on
            // failure, which is why success is decided by firstError rather than by the message.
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
        /// True when some ConfigID has both an enabled KNX object and a BACnet object on an enabled
        /// device. Any nested over the two filtered lists grows with the product of their sizes.
        /// </summary>
        private bool CheckMinimumObjectsEnabled()
        {
            var enabledKnxObjects = mInternal.KnxObjects.Where(x => x.Enabled).ToList();
            var enabledBacObjects = mExternal.BacObjects.Where(x => mExternal.IsEnabledDevice(x)).ToList();

            if (enabledKnxObjects.Any(x => enabledBacObjects.Any(y => y.ConfigID == x.ConfigID)))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Both models refresh their conversion references against the same shared filter and
        /// operation lists.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Embeds the KNX configuration form as a filling, scrollable child control and routes its
        /// edits to UpdateInfoInternal.
        /// </summary>
        public override Form LoadInternalForm()
        {
            
            var form = (frmInternalKNX)GetInternalForm();

            form.UpdateInfo += UpdateInfoInternal;
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;

            return form;
        }

        /// <summary>
        /// Embeds the BACnet form and subscribes every device-management event. Two options are
        /// switched off before the form is returned.
        /// </summary>
        public override Form LoadExternalForm()
        {
            var form = (frmExternalBacnet)GetExternalForm();

            form.UpdateInfo += UpdateInfoExternal;
            form.ModifyDevice += ModifyDevice;

            form.CreateDevice += CreateDevice;
            form.RemoveDevice += RemoveDevice;
            form.ModifyDeviceUpdate += ModifyDeviceUpdate;

            form.AddObjectsFromEde += AddObjectsFromEde;
            form.IntializeAllDevices += IntializeAllDevices;

            form.SetEnabledRdPvSpecs(false);
            form.SetMstpTiemouts(false);

            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;

            return form;
        }
        #endregion
        #region private

        /// <summary>
        /// Checks enabled virtual KNX objects on the KNX side only, then checks standard objects
        /// pairwise. Returns the first error message, or "0" when all pass.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            var enabledKnxObjects = mInternal.KnxObjects.Where(x => x.Enabled && !x.IsVirtual).ToList();
            // BACnet objects are filtered by the KNX Enabled flag looked up at x.ConfigID, which
            // requires ConfigID to equal list position. The pairing by i below also requires
            // IsVirtual to agree on both sides of each pair.
            var enabledBacObjects = mExternal.BacObjects.Where(x => mInternal.KnxObjects[x.ConfigID].Enabled && !x.IsVirtual).ToList();

            var enabledVirtualKnxObjects = mInternal.KnxObjects.Where(x => x.Enabled && x.IsVirtual).ToList();


            // Check Virtual Objects
            for (int i = 0; i < enabledVirtualKnxObjects.Count; i++)
            {
                var result = mInternal.CheckProjectObjects(enabledVirtualKnxObjects[i], ref firstError);

                if (result != "0")
                {
                    return result;
                }
            }
            
            // Standard Objects
            for (int i = 0; i < enabledKnxObjects.Count; i++)
            {
                var result = mInternal.CheckProjectObjects(enabledKnxObjects[i], ref firstError);

                if (result != "0")
                {
                    return result;
                }

                result = mExternal.CheckProjectObjects(enabledBacObjects[i], ref firstError);

                if (result != "0")
                {
                    return result;
                }

                // A BACnet input needs the KNX R or T flag and a BACnet output needs the W or U
                // flag. Otherwise firstError is set to the KNX ConfigID and a warning text is
                // returned.
                if (JalvirixBACnet.ObjectIsInput(enabledBacObjects[i]) && !enabledKnxObjects[i].R && !enabledKnxObjects[i].T)
                {
                    firstError = enabledKnxObjects[i].ConfigID;
                    return Projects.Internal_KNX.Resources.warning_flagRT_read;
                }

                if (JalvirixBACnet.ObjectIsOutput(enabledBacObjects[i]) && !enabledKnxObjects[i].W && !enabledKnxObjects[i].U)
                {
                    firstError = enabledKnxObjects[i].ConfigID;
                    return Projects.Internal_KNX.Resources.warning_flagWU_write;
                }
                
            }

            return "0";
        }

        /// <summary>
        /// Fills temporary enabled lists with the same condition as GetActiveSignals and runs the
        /// KNX and then the BACnet license check. It shares these lists with PreXBLActions, so
        /// calling it afterwards replaces that result.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledBacObjects = new List<BACNetClientObject>();

            for (var i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled && IsEnabledObject(i))
                {
                    // KNX copies are numbered by their position in the temporary list, while the
                    // BACnet entries are the original objects themselves, not copies.
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledKnxObjects.Count
                    });
                    mExternal.EnabledBacObjects.Add(mExternal.BacObjects[i]);
                }
            }

            // On a failed check the method returns without clearing, so the temporary lists keep
            // their contents until the next rebuild.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledBacObjects.Clear();
            errorMessage = "";
            return true;
        }


        #endregion
        #region VALUE UPDATES

        /// <summary>
        /// Strips up to two trailing CR or LF characters (for example "\r\n"). Lines starting with
        /// "0" go to the KNX parser and all others to the BACnet parser, which also fills optParam.
        /// On any exception id and value become -1, and stringValue is never set here.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Two identical checks remove one character each, so a line ending in three
                // line-break characters keeps the first one.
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

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                // Column 1 selects the KNX side, which needs the row index. Every other column is
                // treated as BACnet, which takes the priority with a default of "16". A failure is
                // logged and returns an empty line.
                if (columnIndex == 1)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId, priority);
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
        /// Same column rule as CreateUpdateValueLine: column 1 asks the KNX side, any other column
        /// the BACnet side, and failures give an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;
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
            catch (Exception e)
            {

                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Builds both ask lines for one object, KNX first. If either call throws, both entries
        /// come back empty, even one that had already been built.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {

                var line0 = mInternal.CreateInternalAskValueLine(objConfigID);
                var line1 = mExternal.CreateExternalAskValueLine(objConfigID);

                return new string[] { line0, line1 };

            }
            catch (Exception e)
            {

                string[] linesZero = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return linesZero;
            }
        }

        #endregion
        #region Excel

        /// <summary>
        /// Keeps only virtual objects, renumbers their ConfigID and ExternalID from 0 in list
        /// order, then appends the Excel rows. Example: virtual objects with ConfigIDs 3 and 7
        /// become 0 and 1.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Remove all non-virtual
            mInternal.KnxObjects = mInternal.KnxObjects.Where(x => x.IsVirtual).ToList();
            mExternal.BacObjects = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();

            var configId = 0;
            // The counter is a captured local, so each lambda call increments it and the reset
            // between the two ForEach calls restarts numbering for the BACnet side.
            mInternal.KnxObjects.ForEach(x => { x.ConfigID = (short)configId++; x.ExternalID = x.ConfigID; });
            configId = 0;
            mExternal.BacObjects.ForEach(x => { x.ConfigID = (short)configId++; x.ExternalID = x.ConfigID; });

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        /// <summary>
        /// Processes rows in order and then asks for a full grid refresh. firstError holds the
        /// 1-based number of the row being handled, so after an exception it names the failing row,
        /// and after success it equals the row count (or -1 for an empty list).
        /// </summary>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;

            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;
                    ManageRowFromDataGridView(excelRows[i]);
                }

                //Update screen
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
        /// Turns one imported row into objects. An instance cell of "-" marks the row as virtual.
        /// Non-virtual rows append a new BACnet and KNX pair at the end. Virtual rows create
        /// nothing and only update the KNX object at the position found for the same device.
        /// </summary>
        private void ManageRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            var isVirtual = false;
            var virtualID = -1;

            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].Value.ToString() == "-")
            {
                isVirtual = true;
            }

            // The current BacObjects count is passed as the new object's position, which matches
            // the ConfigID the KNX side gets below while both lists have the same length.
            var newBACObject = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.BacObjects.Count, isVirtual, false);

            if (isVirtual)
            {
                // FindIndex returns the first BACnet object with the same DeviceIndex, virtual or
                // not, or -1 when there is none. With -1 the virtual row is dropped.
                virtualID = mExternal.BacObjects.FindIndex(x => x.DeviceIndex == newBACObject.DeviceIndex);
            }
            else
            {
                mExternal.BacObjects.Add(newBACObject);
            }


            var newKnxObject = new KnxComObject(mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.KnxObjects.Count,
                isVirtual));

            if (isVirtual && (virtualID > -1))
            {
                // Only Enabled, Description, listening and sending addresses, and Priority are
                // taken from the imported row. The existing virtual object keeps its other
                // settings.
                mInternal.KnxObjects[virtualID].Enabled = newKnxObject.Enabled;
                mInternal.KnxObjects[virtualID].Description = newKnxObject.Description;
                mInternal.KnxObjects[virtualID].ListeningGAList = newKnxObject.ListeningGAList;
                mInternal.KnxObjects[virtualID].SendingGA = newKnxObject.SendingGA;
                mInternal.KnxObjects[virtualID].Priority = newKnxObject.Priority;
            }
            else if (!isVirtual)
            {
                mInternal.KnxObjects.Add(newKnxObject);
            }

        }

        /// <summary>
        /// Validates the KNX slice of an imported row, and unless that gives ERROR, the BACnet
        /// slice and then the conversion cells. A larger RowValidation value is treated as the one
        /// to report. A conversion result wins only against the external result and leaves
        /// errorMessage from the earlier checks.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            var validation = RowValidation.OK;
            var dataGridViewRow = new DataGridViewRow();
            // Cells are cloned and made editable so the checks can run on a detached row without
            // touching the imported one.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                var cell = (DataGridViewCell)row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                dataGridViewRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }


            validation = mInternal.CheckThisExcelRow(dataGridViewRow, out errorMessage, out var count);

            if (validation != RowValidation.ERROR)
            {
                dataGridViewRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    var cell = (DataGridViewCell)row.Cells[i].Clone();
                    cell.Value = row.Cells[i].Value;
                    dataGridViewRow.Cells.Add(cell);
                    cell.ReadOnly = false;
                }

                var externalValidation = mExternal.CheckThisExcelRow(dataGridViewRow, out string externalMessage);

                if (externalValidation > validation)
                {
                    errorMessage = externalMessage;
                    return externalValidation;
                }


                // Conversion check
                var conversionValidation = CheckConversionRowIntegrity(row, null);
                if (conversionValidation > externalValidation)
                {
                    return conversionValidation;
                }
            }

            return validation;
        }

        #endregion
        #region Events
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            var box = (Control)sender;
            var changed = false;

            // Dispatches on the control's Name. The new value is always stored, but the save
            // request is raised only when it differs from the old one. Any other control name is
            // ignored.
            switch (box.Name)
            {
                case "tb_physicalAddress":
                    var phAdd = JalvirixKnx.ConvertStringToPhysicalKNXAddress(box.Text);
                    if (mInternal.PhysicalAddress != phAdd)
                    {
                        changed = true;
                    }
                    mInternal.PhysicalAddress = phAdd;
                    break;

                case "cb_useExtAddresses":
                    var cbExtAdd = (CheckBox)sender;
                    if (mInternal.UseExtendedAddresses != cbExtAdd.Checked)
                    {
                        changed = true;
                    }
                    mInternal.UseExtendedAddresses = cbExtAdd.Checked;
                    break;
                default:
                    break;
            }

            if (changed)
            {
                UpdateNeedSave(sender, e);
             
            }
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
           
            var changedExternal = false;
            var changedSignals = false;

            // The BACnet model reports separately whether settings changed (save needed) and
            // whether signals changed (grid refresh needed), and each triggers only its own event.
            mExternal.UpdateInfoExternal(sender, e, ref changedExternal, ref changedSignals);

            if (changedExternal)
            {
                UpdateNeedSave(sender, e);
               
            }
            if (changedSignals)
            {
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Adds a copy of the sender device and creates its "Comm Error" signal. Args[0] decides
        /// whether the save request and grid refresh are raised, so with false the caller must
        /// trigger them itself.
        /// </summary>
        private void CreateDevice(object sender, EventArgs e)
        {
            var newDevice = new BACnetDevice((BACnetDevice)sender);
            bool updateSignalsTab = (bool)((MyEventArgs)e).Args[0];

            mExternal.BacDevices.Add(newDevice);

            // The device's Index is passed as enabledIndex, so a device with a negative Index gets
            // no error signal.
            CreateDeviceVirtualSignals(newDevice, newDevice.Index);

            if (updateSignalsTab)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Applies a discovery result. sender is the full device list, Args[0] the discovered
        /// objects and Args[1] the import mode. For each device it recreates the error signal and
        /// appends that device's objects sorted by instance, with DPT and KNX flags derived from
        /// the BACnet type.
        /// </summary>
        private void IntializeAllDevices(object sender, EventArgs e)
        {

            List<BACnetDevice> allDevices = ((List<BACnetDevice>)sender);
            MyEventArgs myArgs = (MyEventArgs)e;
            List<BACNetClientObject> bacObjects = ((List<BACNetClientObject>)myArgs.Args[0]);
            BacnetDiscoverImportMode importMode = (BacnetDiscoverImportMode)myArgs.Args[1];


            // The device list is always replaced. Signals are cleared only in REPLACE mode. In other
            // modes the discovered objects are added after the existing ones.
            mExternal.BacDevices.Clear();

            if (importMode == BacnetDiscoverImportMode.REPLACE)
            {
                mInternal.KnxObjects.Clear();
                mExternal.BacObjects.Clear();
            }

            for (int i = 0; i < allDevices.Count; i++)
            {

                mExternal.BacDevices.Add(allDevices[i]);

                // Existing virtual signals of the device are removed before a new one is created,
                // so re-importing in a non-REPLACE mode does not duplicate the error signal.
                DeleteDeviceVirtualSignals(allDevices[i]);
                CreateDeviceVirtualSignals(allDevices[i], allDevices[i].Index);



                var discoveredObjects = bacObjects.Where(x => x.DeviceIndex == allDevices[i].Index).OrderBy(x => x.BacInstance).ToList();
                for (int j = 0; j < discoveredObjects.Count(); j++)
                {

                    // New pairs are appended: the KNX ConfigID is the current KNX count and the
                    // BACnet one the current BACnet count, which match while the lists are
                    // aligned.
                    var newConfigID = mInternal.KnxObjects.Count;

                    var flagR = JalvirixKnx.GetFlagFromBACnetClient("R", discoveredObjects[j].Type);
                    var dpt = JalvirixKnx.GetDPTStringFromBACType(discoveredObjects[j].Type);

                    mInternal.CreateKNXObject(newConfigID, newConfigID, dpt, discoveredObjects[j].Description,
                        JalvirixKnx.GetFlagFromBACnetClient("U", discoveredObjects[j].Type), JalvirixKnx.GetFlagFromBACnetClient("T", discoveredObjects[j].Type),
                        JalvirixKnx.GetFlagFromBACnetClient("Ri", discoveredObjects[j].Type), JalvirixKnx.GetFlagFromBACnetClient("W", discoveredObjects[j].Type),
                        JalvirixKnx.GetFlagFromBACnetClient("R", discoveredObjects[j].Type), true, 3, 0, null, "", false, false, false, "", -1, false);

                    mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count, discoveredObjects[j].DeviceIndex,
                        discoveredObjects[j].Type, discoveredObjects[j].BacInstance, false, false, false, false);
                }
            }


            // Save and refresh are raised once after all devices, not per object.
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }


        /// <summary>
        /// Removes a device's virtual signals, defaulting index to the device's own Index. Deleting
        /// from the highest ConfigID down means each removal shifts only entries after it, so the
        /// remaining targets keep their positions, given that DeleteObject treats ConfigID as a
        /// list position.
        /// </summary>
        private void DeleteDeviceVirtualSignals(BACnetDevice newDevice, int index = -1)
        {
            if (index == -1)
            {
                index = newDevice.Index;
            }

            var virtualObjects = mExternal.BacObjects.Where(x => x.DeviceIndex == index && x.IsVirtual).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (var obj in virtualObjects)
            {
                DeleteObject(obj.ConfigID);
            }

        }

        /// <summary>
        /// Appends one pair per EDE entry, in ascending instance order. KNX flags follow the BACnet
        /// type, but the DPT is always "1.001: switch". Only a save request is raised, not a grid
        /// refresh.
        /// </summary>
        private void AddObjectsFromEde(object sender, EventArgs e)
        {
            var list = ((List<EdeObject>)sender).OrderBy(x => x.Instance);

            foreach (var obj in list.ToList())
            {

                var newConfigID = mInternal.KnxObjects.Count;

                mInternal.CreateKNXObject(newConfigID, newConfigID, "1.001: switch", obj.Name,
                    JalvirixKnx.GetFlagFromBACnetClient("U", obj.Type), JalvirixKnx.GetFlagFromBACnetClient("T", obj.Type),
                        JalvirixKnx.GetFlagFromBACnetClient("Ri", obj.Type), JalvirixKnx.GetFlagFromBACnetClient("W", obj.Type),
                        JalvirixKnx.GetFlagFromBACnetClient("R", obj.Type), true, 3, 0, null, "", false, false, false, "", -1, false);

                mExternal.CreateBACnetObject(newConfigID, newConfigID, obj.DeviceIndex, obj.Type, obj.Instance, false, false, false, false);
            }

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Replaces the device at Args[0] with a copy of sender. An index at or past the end is
        /// ignored without notice, and Args[1] controls whether refresh and save are raised.
        /// </summary>
        private void ModifyDeviceUpdate(object sender, MyEventArgs e)
        {
            var updatedDevice = new BACnetDevice((BACnetDevice)sender);
            int _rowIndex = (int)e.Args[0];
            bool updateSignalsTab = (bool)e.Args[1];

            if (_rowIndex >= mExternal.BacDevices.Count)
            {
                return;
            }

            mExternal.BacDevices[_rowIndex] = updatedDevice;

            if (updateSignalsTab)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Inserts a device's "Comm Error" pair right after the last existing virtual signal, or at
        /// 0 when there is none. It opens a one-slot gap with the same IncrementIdxConfig pattern
        /// CreateNewRow uses, creates the pair at that ConfigID and re-sorts both lists.
        /// </summary>
        private void CreateDeviceVirtualSignals(BACnetDevice device, int enabledIndex)
        {
            if (enabledIndex < 0)
            {
                return;
            }

            // Example: with virtual BACnet objects at ConfigIDs 0 and 1 the result is 2, and the
            // gap is opened after index 1. With no virtual objects the result is 0 and -1 is
            // passed.
            int indexConfig = CalculteIdToInsertSignal(device);

            //Incremet to all the following objects
            int increment = 1;  // Virtual Objects}

            mInternal.IncrementIdxConfig(indexConfig - 1, increment);
            mExternal.IncrementIdxConfig(indexConfig - 1, increment);

            CreateErrorSignal(device, indexConfig);

            //Order KNX objects and BACnet objects
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.BacObjects = mExternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private int CalculteIdToInsertSignal(BACnetDevice device)
        {
            var virtualList = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();

            if (virtualList.Count == 0)
            {
                return 0;
            }

            // The highest virtual ConfigID plus one. This keeps virtual signals grouped at the
            // start only if they already are.
            return virtualList.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;

        }

        /// <summary>
        /// Creates the KNX and BACnet halves of a device's "Comm Error" signal, the BACnet half
        /// being a BI on the device with instance -1. With configID -1 each half is appended at the
        /// current end of its own list.
        /// </summary>
        private void CreateErrorSignal(BACnetDevice device, int configID = -1)
        {
            //COM ERROR
            int indexKnx;
            if (configID == -1)
            {
                indexKnx = mInternal.KnxObjects.Count;
            }
            else
            {
                indexKnx = configID;
            }

            mInternal.CreateKNXObject(indexKnx, indexKnx, "1.001: switch", "Comm Error",
                false, true, false, false, true, true, 3, 0, null, "", true, true, false, "", -1, false);

            if (configID == -1)
            {
                indexKnx = mExternal.BacObjects.Count;
            }
            else
            {
                indexKnx = configID;
            }
            mExternal.CreateBACnetObject(indexKnx, indexKnx, device.Index, BacnetType.BI, -1, true, true, true, false);
        }

        /// <summary>
        /// Replaces the device at Args[0] with a copy of sender and requests a save. The index is
        /// not range-checked, and no grid refresh is raised.
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            var updatedDevice = new BACnetDevice((BACnetDevice)sender);
            int _rowIndex = (int)((MyEventArgs)e).Args[0];

            mExternal.BacDevices[_rowIndex] = updatedDevice;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Deletes the device's virtual signals and the device itself, then remaps DeviceIndex on
        /// every BACnet object. Example: removing device 2 sets objects on 2 to -1, moves those on
        /// 3 to 2, and leaves 0 and 1 unchanged. Args[0] decides whether save and refresh are
        /// raised.
        /// </summary>
        private void RemoveDevice(object sender, EventArgs e)
        {
            var device = new BACnetDevice((BACnetDevice)sender);
            var updateSignalsTab = (bool)((MyEventArgs)e).Args[0];

            // Virtual signals are removed while the device still exists and before the remap
            // below, so they are found by the device's original index.
            DeleteDeviceVirtualSignals(device);

            mExternal.DeleteDevice(device);



            for (int i = 0; i < mExternal.BacObjects.Count; i++)
            {
             // Every entry is replaced by a modified copy rather than changed in place, including
             // entries whose index does not change.
             var bacObject = new BACNetClientObject(mExternal.BacObjects[i]);

                if (bacObject.DeviceIndex != -1)
                {
                    if (bacObject.DeviceIndex == device.Index)
                    {
                        bacObject.DeviceIndex = -1;
                    }
                    else if (bacObject.DeviceIndex > device.Index)
                    {
                        bacObject.DeviceIndex--;
                    }
                }
                mExternal.BacObjects[i] = bacObject;             
            }

            if (updateSignalsTab)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        #endregion

        #region GUI Related
        public override List<int> GetListVisibleCols()
        {
            List<int> visible = new List<int>();

            // Mostramos todas las columnas
            int count = 0;

            // count is passed by value, so the KNX columns are listed from offset 0 and the BACnet
            // columns from the KNX ColumnsCount.
            mInternal.GetVisibleColumns(visible, count);

            // Offset for external protocol
            count += mInternal.ColumnsCount;

            mExternal.GetVisibleColumns(visible, count);

            return visible;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var headers = new List<DataGridViewColumn>();

            // Conversion headers are added only when conversions are enabled.
            if (ConversionsEnabled())
            {
                headers.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return headers;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            var frmAux = (frmInternalKNX)_form;

            // Copies the stored physical address (as text) and the extended-address option into
            // the KNX form.
            frmAux.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            frmAux.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;
        }

        public override void LoadExternalConfigOptions(Control _form)
        {

            var frmAux = (frmExternalBacnet)_form;

            mExternal.LoadFormOptions(frmAux, _mComm);
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var frmAux = (frmExternalBacnet)frmExternal;
            // The comms object is stored for later LoadExternalConfigOptions calls and handed to
            // the form. The form's device limit comes from the current license.
            _mComm = commObject;
            frmAux.InitializeComms(_mComm);
            frmAux.InitializeLicense(mExternal.maxDevices);
        }

        /// <summary>
        /// Only KNX columns cycle through flag values. Any other column gets the two-space default.
        /// The cast requires value to be a string or null.
        /// </summary>
        public override string GetButtonValue(object value, int columnIndex)
        {
            string buttonValue = "  ";
            string currentValue = (string)value;

            // Only allow the rolling for the internal part of the table (for now)
            // Nothing to do with rolling on a plc
            // Now it allows also the rolling of R W T U FLAGS
            if (columnIndex < mInternal.ColumnsCount)
            {
                buttonValue = mInternal.GetNextFlagValue(currentValue, columnIndex);
            }

            return buttonValue;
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
            //BACnet Specifics
            stuControl.cb_autoBacName.Visible = false;
            // BACnet auto-naming and instance auto-enumeration controls are hidden for this
            // project, while the KNX and register enumeration events are subscribed.
            stuControl.b_autoEnumBacInstance.Visible = false;

            //KNX Specifics
            stuControl.AutoEnumKNX += AutoEnumKNX;
            stuControl.AutoEnumRegister += AutoEnumRegister;

            return stuControl;
        }

        #region AUTO ENUM RELATED METHODS
        /// <summary>
        /// Enumerates BACnet registers over the selected cells from StartIndex by Increment, with
        /// columns offset by the KNX column count. The save request is raised only when enumeration
        /// reports success.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            var autoEnumState = (AutoEnumStruct)sender;

            var selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];

            if (!mExternal.AutoEnumRegisters(autoEnumState.StartIndex, autoEnumState.Increment, selectedCells, mInternal.ColumnsCount))
            {
                return;
            }

            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Allows for the enumeration of KNX Addresses
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            var knxEnumInfo = (KnxAutoEnumStruct)sender;
            var selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];

            // Uses the start address, increment and level from the sender over the selected cells,
            // and raises the save request only when enumeration succeeds.
            if (!mInternal.AutoEnumGroupAddresses(knxEnumInfo.StartAddress, knxEnumInfo.Increment, knxEnumInfo.Level, selectedCells, mInternal.ColumnsCount))
            {
                return;
            }

            UpdateNeedSave(sender, e);
        }

        #endregion

        /// <summary>
        /// Swaps the displayed row numbers of two rows after a move. Cell 0 and the first BACnet
        /// column hold the same number, so both are updated. Example: rows showing 4 and 3 end up
        /// showing 3 and 4.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int row = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = row.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = row.ToString();
        }

        /// <summary>
        /// KNX columns ask the KNX model and BACnet columns ask the BACnet model with the grid
        /// column index as is. Columns beyond both, such as the conversion cells, allow
        /// multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            var isValidAndEnumerable = true;

            // Internal Columns
            if (columnIndex < mInternal.ColumnsCount)
            {
                isValidAndEnumerable = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                isValidAndEnumerable = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return isValidAndEnumerable;
        }

        /// <summary>
        /// Depends only on the BACnet object's device being enabled. Callers that also need KNX
        /// Enabled check it separately, as GetActiveSignals and CheckLicense do.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.BacObjects[objectId]))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both models always see the value check. The BACnet model receives the column shifted by
        /// the KNX column count, which is negative for KNX columns. The conversion multi-change
        /// rule applies only to columns past both protocol ranges.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, Object value)
        {

            // Check Internal
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }

            // Check External
            if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount))
            {
                return false;
            }

            if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count)
            {

                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {

            // Both sides are always evaluated, and the pair is allowed only when both agree.
            bool knxOK = mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
            bool bacOk = mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);

            return knxOK && bacOk;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // The BACnet model updates its BBMD address from the new IP and DHCP flag, and the
            // method always reports success.
            mExternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// A border is drawn between two rows whose BACnet objects belong to different devices.
        /// objIndex equal to the list count returns false, and any other out-of-range index throws,
        /// which is logged and returns false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.BacObjects.Count)
                {
                    return false;
                }

                if (mExternal.BacObjects[objIndex].DeviceIndex != mExternal.BacObjects[lastIndex].DeviceIndex)
                {
                    return true;
                }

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

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";

            RowValidation error;

            // The column index selects the validating model. BACnet columns are shifted to start
            // at 0, and columns past both ranges are accepted.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out error, null);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue((colIndex - mInternal.ColumnsCount), rowIndex, formattedValue, out errorMessage, out error, null);
            }

            return true;
        }

        internal override bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
        {
            // Only the KNX DPT column uses custom combo-box item drawing.
            if (columnIndex == mInternal.COL_DPT)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// When disabled rows are hidden, a row is visible only if its BACnet device and its KNX
        /// object are both enabled. objCfgId is used directly as the list index in both lists.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {

            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.BacObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled;
            }
            else
            {
                row.Visible = true;
            }
        }


        public override bool CheckPropertiesV4()
        {
            // The BACnet check runs first, and the KNX check runs only if it passes.
            return mExternal.CheckPropertiesV4() && mInternal.CheckPropertiesV4();
        }

        public override void SetValidPasswordsTest()
        {
            // Sets a fixed password on the BACnet model for tests.
            mExternal.Password = "admin";
        }

        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        /// <summary>
        /// Single informational line shown for the gateway.
        /// </summary>
        public override string[] GetInformationGateway => new string[]
        {
            "*Some extra features are only available for S700 products"
        };

        /// <summary>
        /// The five license labels match the numeric tiers handled in UpdateProjectLicense and
        /// GetLicenseComment.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[] { "100 points", "250 points", "600 points", "1200 points", "3000 points" };
        }
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // Single order-code pattern, returned for both single and dual templates.
            return new string[] { "INKNXBAC***vv00" };
        }



        #endregion
        #endregion
    }
}
