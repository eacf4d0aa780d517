/*
 * Joins an I4B internal protocol model and a BACnet client external model into one gateway
 * project. The two object lists are kept parallel, so position or ConfigID i in
 * mInternal.I4BObjects pairs with the same position in mExternal.BacObjects, and each row insert,
 * delete, move and save acts on both lists together. Grid rows hold the internal columns first,
 * then the external columns, then two optional conversion cells. Before XBL generation,
 * PreXBLActions builds filtered enabled lists, links ExternalIDs and builds the conversion tables.
 * Form callbacks change devices, widgets and objects and then raise the base class save and grid
 * refresh events; each BACnet device gets a virtual comm error signal inserted after the last
 * existing virtual signal.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using QuameTix.Protocols.I4B;
using QuameTix.Protocols.I4B.Widget;
using QuameTix.Properties;
using Form = System.Windows.Forms.Form;
using DataGridViewTextButtonCell = QuameTix.DataGridViewTextButtonCell;
using MetroFramework;
using QuameTix.Common;
using QuameTix.Projects.Internal_I4B;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.External;
using QuameTix.Protocols.I4B.Internal;
using QuameTix.Protocols;

namespace QuameTix.Projects
{
    public class JalvirixProjectI4bBacnet : IntesisProject
    {
        /// <summary>
        /// Communication object shared by both configuration forms; the Initialize*Comms methods
        /// set it, so they must run before the Load*ConfigOptions methods read it, and the last
        /// call wins.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        public InternalI4B mInternal { get; set; }
        public ExternalBacNet mExternal { get; set; }
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;

        public override AppId ApplicationID
        {
            get { return AppId.IBOX_I4B_485_TCP; }
        }

        /// <summary>
        /// Both protocol models are built here whatever the base does with the arguments;
        /// initializeForm is passed through so each model can skip its form setup.
        /// </summary>
        public JalvirixProjectI4bBacnet(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(
            _internal, _external, initializeForm)
        {
            bool isDevice = false;
            // The false first argument is kept in the local isDevice so the call reads clearly.
            mInternal = new InternalI4B(isDevice, initializeForm);
            // The models raise their own events; the project forwards them through the private
            // handlers below to the events the host subscribes to.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            // The external model is given Internal_Protocol.STCLOUD as its internal counterpart.
            mExternal = new ExternalBacNet(Internal_Protocol.STCLOUD, initializeForm);
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            mExternal.UpdatePVEnabled = true;

            // Adds the values 0 and 5 to the base class list of OEM codes this project accepts.
            OemCodes.Add(0);
            OemCodes.Add(5);
        }

        /// <summary>
        /// The parse, XML and XBL methods below only delegate to the matching model, internal or
        /// external, without any project logic.
        /// </summary>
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

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Steps must run in this order: build the enabled lists, sort the BACnet list, link
        /// internal ExternalIDs to sorted positions, build widget lists and conversions, link
        /// widget IDs, then give each BACnet object its own ExternalID. Returns false with an empty
        /// messageError when a link cannot be found, and false with a resource message on any
        /// exception.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            try
            {
                messageError = "";
                // A fresh link table per run, later filled by MountWidgetsExternalIDs.
                ProjectLinkTable = new LinkTable();
                mInternal.EnabledI4BObjects = new List<I4BObject>();
                mInternal.EnabledDevices = new List<I4BDevice>();
                mInternal.EnabledWidgets = new List<I4BWidget>();
                mExternal.EnabledBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledVirtualBacObjects = new List<BACNetClientObject>();
                mExternal.EnabledBacDevices = new List<BACnetDevice>();

                // Relies on the lists being parallel: I4BObjects[i] and BacObjects[i] describe the
                // same signal, and both device checks must pass as well as the object's Enabled
                // flag.
                for (var i = 0; i < mInternal.I4BObjects.Count; i++)
                    if (mInternal.I4BObjects[i].Enabled && mInternal.IsEnabledDevice(mInternal.I4BObjects[i]) &&
                        mExternal.IsEnabledDevice(mExternal.BacObjects[i]))
                    {
                        // Copies are stored so ExternalID changes during XBL building do not touch
                        // the edited project objects.
                        mInternal.EnabledI4BObjects.Add(new I4BObject(mInternal.I4BObjects[i]));

                        // An object can be hide for linuxboard 
                        // so we can't add it into it's array
                        if (mExternal.BacObjects[i].IsVirtual)
                        {
                            // Virtual BACnet objects go to their own list; the internal copy was
                            // already added, so the internal enabled list can be longer than
                            // EnabledBacObjects.
                            mExternal.EnabledVirtualBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i])
                            {
                                ExternalID = -1
                            });

                            // Skips the add to the physical list below for this virtual object.
                            continue;
                        }

                        // ExternalID starts at -1 and is set in the later loop.
                        mExternal.EnabledBacObjects.Add(new BACNetClientObject(mExternal.BacObjects[i])
                        {
                            ExternalID = -1
                        });
                    }

                //Only used to fill enabled devices array
                mExternal.MountDevicesArray();

                //We must sort Bac Objects before mount internal external IDs
                mExternal.SortBACObjectsArray();

                //Mount External IDs
                for (var i = 0; i < mExternal.EnabledBacObjects.Count; i++)
                {
                    // Each internal copy gets the position of its BACnet partner in the sorted
                    // list. Example: if the sort puts ConfigID 7 at position 2, the internal
                    // object with ConfigID 7 gets ExternalID 2. Virtual partners are not in this
                    // list and keep their copied value.
                    var varBac = mInternal.EnabledI4BObjects.Find(x =>
                        x.ConfigID == mExternal.EnabledBacObjects[i].ConfigID);

                    // A physical BACnet object without an internal partner stops the whole run.
                    if (varBac != null)
                        varBac.ExternalID = i;
                    else
                    {
                        SessionLog.WriteError("bacclientObject is null");
                        return false;
                    }
                }


                //We must save widgets only of enabled devices
                //Create Signal Mounting Table
                mInternal.CreateEnabledDevicesWidgetsList();
                // Must follow CreateEnabledDevicesWidgetsList, since conversion building walks
                // EnabledWidgets.
                CreateConversionsTable();

                //Mount widget External IDs
                mInternal.MountWidgetsExternalIDs(ProjectLinkTable);

                //Mount internal and external IDs
                for (var i = 0; i < mInternal.EnabledI4BObjects.Count; i++)
                {
                    // Matches first against physical and then against virtual BACnet objects; an
                    // internal object with neither partner makes the method fail.
                    if (mExternal.EnabledBacObjects.Any(x => x.ConfigID == mInternal.EnabledI4BObjects[i].ConfigID))
                    {
                        // Objects in WRITE mode get -1 on the BACnet side, in contrast to the ID
                        // built from the object and its widget in the other branch.
                        if (mInternal.EnabledI4BObjects[i].RWMode == I4BObjectRWMode.WRITE)
                        {
                            var bac =
                                mExternal.EnabledBacObjects.Find(x =>
                                    x.ConfigID == mInternal.EnabledI4BObjects[i].ConfigID);

                            // Any() above ensures Find returns a match here.
                            bac.ExternalID = -1;
                        }
                        else
                        {
                            // WidgetIdx is used as a position in EnabledWidgets, so it must refer
                            // to the widget list built by CreateEnabledDevicesWidgetsList.
                            var id = JalvirixI4B.ConstructI4BExternalID(mInternal.EnabledI4BObjects[i],
                                mInternal.EnabledWidgets[mInternal.EnabledI4BObjects[i].WidgetIdx]);
                            var bac =
                                mExternal.EnabledBacObjects.Find(x =>
                                    x.ConfigID == mInternal.EnabledI4BObjects[i].ConfigID);

                            bac.ExternalID = id;
                        }
                    }
                    else if (mExternal.EnabledVirtualBacObjects.Any(x =>
                        x.ConfigID == mInternal.EnabledI4BObjects[i].ConfigID))
                    {
                        // Same rule as the physical branch: WRITE mode gives -1, any other mode
                        // gets the constructed I4B ID.
                        if (mInternal.EnabledI4BObjects[i].RWMode == I4BObjectRWMode.WRITE)
                        {
                            var virt =
                                mExternal.EnabledVirtualBacObjects.Find(x =>
                                    x.ConfigID == mInternal.EnabledI4BObjects[i].ConfigID);

                            virt.ExternalID = -1;
                        }
                        else
                        {
                            var id = JalvirixI4B.ConstructI4BExternalID(mInternal.EnabledI4BObjects[i],
                                mInternal.EnabledWidgets[mInternal.EnabledI4BObjects[i].WidgetIdx]);
                            var virt =
                                mExternal.EnabledVirtualBacObjects.Find(x =>
                                    x.ConfigID == mInternal.EnabledI4BObjects[i].ConfigID);

                            virt.ExternalID = id;
                        }
                    }
                    else
                    {
                        // Reached when an enabled internal object has no BACnet partner in either
                        // enabled list.
                        SessionLog.WriteError("bacclientObject is null");

                        return false;
                    }
                }

                //Set errorExternalIDs for physical bac devices
                foreach (BACNetClientObject bacVirt in mExternal.EnabledVirtualBacObjects)
                    mExternal.EnabledBacDevices[bacVirt.DeviceIndex].ErrExternalID = bacVirt.ExternalID;

                // Each virtual object's ExternalID becomes the error ExternalID of the device at
                // its DeviceIndex, so DeviceIndex must be a valid position in EnabledBacDevices.
                return true;
            }
            catch (Exception ex)
            {
                // messageError is only filled on this exception path.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
        }


        /// <summary>
        /// This function create the A2a and A2n keys into a signal XBL
        /// </summary>
        /// <param name="operations"></param>
        /// <param name="remappings"></param>
        internal void MountObjectRemappings(List<Conversion> operations, List<RemapLut> remappings)
        {
            // The widget index i is matched against each signal's WidgetIdx, so signals are
            // grouped per enabled widget.
            for (int i = 0; i < mInternal.EnabledWidgets.Count; i++)
            {
                var signalList = mInternal.EnabledI4BObjects.Where(x => x.WidgetIdx == i).ToList();
                var widget = mInternal.EnabledWidgets[i];

                // Only ENUMERATION and BINARY widgets produce conversions; other widget types add
                // nothing.
                switch (widget.Type)
                {
                    case I4BWidgetType.ENUMERATION:

                        foreach (var signal in signalList)
                        {
                            // An equal remapping already in the list is reused through the index
                            // returned by CheckIfContained, so identical tables are stored once.
                            RemapLut remap = JalvirixI4B.GenerateObjectRemapping(mInternal.EnabledWidgets[i], signal);
                            int convertTableIdx;

                            if (!remap.CheckIfContained(remappings, out convertTableIdx))
                            {
                                // A new remapping takes the next free slot; e.g. with 3 tables it
                                // gets index 3 and is appended as the fourth.
                                convertTableIdx = remappings.Count;
                                remap.Index = convertTableIdx;
                                remappings.Add(remap);
                            }


                            // The inverted flag comes from the widget's enum configuration and
                            // applies to the whole conversion.
                            bool inverted = false;
                            if (mInternal.EnabledWidgets[i].EnumConfig.UseInverseDefault()) inverted = true;


                            // The conversion's index is operations.Count taken before the append
                            // below, so the IDs added in between point at this conversion once it
                            // is added.
                            Conversion warper = JalvirixI4B.GenerateObjectConversion(operations.Count, convertTableIdx, inverted);


                            // Writable control signals use the conversion forward (IsInverted
                            // false); the readable BACnet partner below uses it inverted.
                            if (signal.IsControl)
                                signal.OperationIDs.Add(new ConversionId
                                {
                                    ConversionIndex = (short)operations.Count,
                                    IsInverted = false
                                });

                            // Only a physical enabled BACnet object can be found here; virtual
                            // partners get no conversion reference.
                            int bacnetIndexInEnabled =
                                mExternal.EnabledBacObjects.FindIndex(x => x.ConfigID == signal.ConfigID);
                            if (bacnetIndexInEnabled != -1)
                                if (JalvirixBACnet.ObjectIsReadable(mExternal.EnabledBacObjects[bacnetIndexInEnabled]))
                                    mExternal.EnabledBacObjects[bacnetIndexInEnabled].OperationIDs.Add(new ConversionId
                                    {
                                        ConversionIndex = (short)operations.Count,
                                        IsInverted = true
                                    });


                            // Appended last so its position equals the ConversionIndex used above;
                            // e.g. with 5 operations, both IDs hold 5 and the conversion lands at
                            // index 5.
                            operations.Add(warper);
                        }

                        break;

                    case I4BWidgetType.BINARY:
                        // Binary widgets only give conversions to control signals, and the
                        // remapping table is stored only for them.
                        foreach (var signal in signalList)
                        {
                            RemapLut remap = JalvirixI4B.GenerateObjectRemapping(mInternal.EnabledWidgets[i], signal);
                            bool alreadyInList = true;

                            // Index and convertTableIdx are set to the would-be position, but the
                            // table is only appended at the end if the signal is a control.
                            if (!remap.CheckIfContained(remappings, out var convertTableIdx))
                            {
                                alreadyInList = false;
                                remap.Index = remappings.Count;
                                convertTableIdx = remappings.Count;
                            }

                            // Non-control signals leave both lists unchanged, so a new remapping
                            // for them is dropped.
                            if (!signal.IsControl) continue;
                            var warper = JalvirixI4B.GenerateObjectConversion(operations.Count, convertTableIdx, false);

                            //Only writable objects can use this filter
                            signal.OperationIDs.Add(new ConversionId
                            {
                                ConversionIndex = (short)operations.Count,
                                IsInverted = false
                            });

                            // The order matters: the remapping appended here lands at the index
                            // given to it above.
                            if (!alreadyInList) remappings.Add(remap);
                            operations.Add(warper);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// This function price all object conversions into ActiveMappings
        /// and after processing the conversions copy back all copied lists
        /// into mRemaps, and mOperations
        /// </summary>
        private void CreateConversionsTable()
        {
            // Exceptions are logged and swallowed, so PreXBLActions carries on even if the tables
            // stay partly built.
            try
            {
                // Shallow copies of the project lists, taken so the entries generated for this XBL
                // run are not left in the project after it.
                var tempFilters = mFilters.ToList();
                var tempOperations = mOperations.ToList();
                var tempRemaps = mRemappings.ToList();

                // Works on the live lists, appending generated remappings and operations after the
                // user-defined ones.
                MountObjectRemappings(mOperations, mRemappings);
                // ActiveMappings keeps the list object holding the generated tables; reassigning
                // mRemappings below does not change it.
                ActiveMappings = mRemappings;

                // Each model appends its conversions here, internal first, then external.
                ActiveConversions = new List<Conversion>();

                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);

                // Puts back the copies taken above, dropping the generated entries from the
                // project lists.
                mFilters = tempFilters;
                mOperations = tempOperations;
                mRemappings = tempRemaps;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        internal static bool FwmUpdateWarningRequired(string oldVersionString, string newVersionString,
            out string errorMessage)
        {
            errorMessage = "";
            var oldVersion = new Version(oldVersionString);
            var newVersion = new Version(newVersionString);

            if (newVersion > oldVersion && oldVersion <= new Version("1.0.1.0"))
            {
                errorMessage = Internal_I4B.Resources.message_fwmUpdateWarningRequired;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Function wich update project parameters from XBL content
        /// </summary>
        /// <returns></returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            // Expects the timezone node at xblInfo[1] and the BACnet node at xblInfo[3]; a short
            // list or a node of another type throws and makes the method return false.
            try
            {
                UpdateTimeZoneParametersFromXBL((XblNode)xblInfo[1]);

                mExternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[3]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }

            return true;
        }

        // Specific project functions

        public override void UpdateProjectLicense(string appLicense)
        {
            // A numeric license sets the device limit; the object limit is 3000 in every branch.
            if (int.TryParse(appLicense, out var maxObjs))
            {
                switch (maxObjs)
                {
                    // -1 allows 32 devices, like a license string that is not a number.
                    case -1:
                        mInternal.MaxDevices = 32;
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 32;
                        break;
                    case 4:
                        mInternal.MaxDevices = 4;
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 4;
                        break;
                    case 8:
                        mInternal.MaxDevices = 8;
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 8;
                        break;
                    case 16:
                        mInternal.MaxDevices = 16;
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 16;
                        break;
                    case 32:
                        mInternal.MaxDevices = 32;
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 32;
                        break;
                    // Any other number, e.g. 12, falls back to 4 devices.
                    default:
                        mInternal.MaxDevices = 4;
                        mInternal.MaxObjects = 3000;
                        mExternal.maxObjects = 3000;
                        mExternal.maxDevices = 4;
                        break;
                }
            }
            else
            {
                mInternal.MaxDevices = 32;
                mInternal.MaxObjects = 3000;
                mExternal.maxObjects = 3000;
                mExternal.maxDevices = 32;
            }

            // Each device may hold 12 widgets; e.g. license "8" gives MaxWidgets 96.
            if (mInternal.MaxDevices != -1) mInternal.MaxWidgets = 12 * mInternal.MaxDevices;
        }

        public override int GetMaxLicense()
        {
            return 32;
        }

        /// <summary>
        /// Counts objects whose own Enabled flag is set and whose internal and external devices are
        /// both enabled.
        /// </summary>
        public override int GetActiveSignals()
        {
            int signals = 0;
            // IsEnabledObject indexes both lists by ConfigID, so ConfigIDs must equal list
            // positions here.
            foreach (I4BObject obj in mInternal.I4BObjects.Where(x => IsEnabledObject(x.ConfigID))) if (obj.Enabled) signals++;
            return signals;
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
        /// Forwards the model events with an empty string as the sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The external model sends the changed cell as the sender, so the cast must match what it
        /// raises.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            var cell = (CellModificationModel)sender;
            UpdateThisSignalGridView(cell, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }


        /// <summary>
        /// Function wich create DataGridView from project Objects
        /// </summary>
        /// <param name="rows">Reference for retreiving the rows for DataGridView</param>
        /// <param name="errorMessage"> Reference for retreiving error message if exist</param>
        /// <returns>True if error found</returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Returns true with all rows on success; any exception returns false, null rows and a
            // message with the exception text.
            var utilRows = new List<DataGridViewRow>();
            try
            {
                // One row per object index; the row is built in column order: internal cells,
                // external cells, then the conversion cells.
                for (var i = 0; i < mInternal.I4BObjects.Count; i++)
                {
                    var dataRow = new DataGridViewRow();
                    
                    mInternal.PopulateRow(ref dataRow, i);
                    mExternal.PopulateRow(ref dataRow, i);

                    // The extra conversion cells are only added when the base class enables
                    // conversions.
                    if (ConversionsEnabled()) PopulateExtraParameters(ref dataRow, i);

                    ApplyRowVisualization(dataRow, i);

                    // The fore color depends only on whether both devices are enabled, so it is
                    // read once per row.
                    var color = GetRowForeColor(i);
                    foreach (DataGridViewCell cell in dataRow.Cells)
                    {
                        // Virtual rows get the virtual back color; other rows are set white only
                        // when cell 1 converts to true, and a null value converts to false.
                        if (mInternal.I4BObjects[i].Virtual)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(dataRow.Cells[1].Value))
                            cell.Style.BackColor = Color.White;

                        cell.Style.ForeColor = color;
                    }

                    utilRows.Add(dataRow);

                    // Called with -1 because no single column changed; it locks the columns that
                    // virtual rows must not edit.
                    CheckThisRowSpecific(dataRow, -1, utilRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = utilRows;
            errorMessage = "";
            return true;
        }

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged,
            int rowIndex = -1)
        {
            // Cell 0 holds the 1-based object number; e.g. "5" gives index 4 in I4BObjects.
            int idx = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            if (mInternal.I4BObjects[idx].Virtual)
            {
                // External column constants are relative, so they are shifted by the internal
                // column count; the last cell locked is the first one after the external block.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVINDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }

            return dataGridViewRow;
        }

        /// <summary>
        /// Populate extra parametters into row
        /// </summary>
        /// <param name="row">Row to populate</param>
        /// <param name="i"> ObjectIndex</param>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Adds two cells: a text cell holding the conversion string and a button cell showing
            // its state and opening the editor.
            var textCell = new DataGridViewTextBoxCell();
            textCell.Value = "";

            // The handler runs later on a click, not while the row is built.
            var buttonCell = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) =>
                {
                    // The clicked control sits two parents below the grid, hence the double
                    // Parent.
                    var control = (Control)o;
                    var selectedCell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                    // Overwrites the captured i so the dialog edits the object numbered in the
                    // clicked row at click time, not the one the row was built for.
                    i = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                    var mcellExtraValue = ((DataGridView)control.Parent.Parent).Rows[selectedCell.RowIndex].Cells[
                        selectedCell.ColumnIndex - 1];

                    // Both objects are wrapped so the dialog edits conversions without changing
                    // the project objects until the results are saved.
                    var internalObject = new ConversionObject(mInternal.I4BObjects[i]);
                    var externalObject = new ConversionObject(mExternal.BacObjects[i]);
                    // The dialog gets the project filter and operation lists and the protocol
                    // pair, and it is disposed after use.
                    using (var frmSelectConversion = new frmSelectConversion(mFilters, mOperations, internalObject,
                        externalObject, Internal_Protocol.STCLOUD, External_Protocol.BACNET))
                    {
                        frmSelectConversion.StartPosition = FormStartPosition.CenterParent;
                        frmSelectConversion.ShowDialog();

                        // Closing without saving leaves both objects and both cells unchanged.
                        if (frmSelectConversion.SaveResults)
                        {
                            // The returned objects replace the list entries at the same index,
                            // keeping both lists aligned.
                            mInternal.I4BObjects[i] =
                                JalvirixConversion.ReplaceConversions(mInternal.I4BObjects[i],
                                    frmSelectConversion.InternalObject);
                            mExternal.BacObjects[i] =
                                JalvirixConversion.ReplaceConversions(mExternal.BacObjects[i],
                                    frmSelectConversion.ExternalObject);

                            // If any of the four ID lists is non-empty, the text cell gets the
                            // combined string and the button shows the enabled text; otherwise the
                            // text is cleared and the button shows "-".
                            if (frmSelectConversion.InternalObject.FilterIDs.Count != 0
                                || frmSelectConversion.InternalObject.OperationIDs.Count != 0
                                || frmSelectConversion.ExternalObject.FilterIDs.Count != 0
                                || frmSelectConversion.ExternalObject.OperationIDs.Count != 0)
                            {
                                mcellExtraValue.Value = JalvirixConversion.CreateStringFromConversions(
                                    frmSelectConversion.InternalObject.FilterIDs,
                                    frmSelectConversion.InternalObject.OperationIDs,
                                    frmSelectConversion.ExternalObject.FilterIDs,
                                    frmSelectConversion.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                mcellExtraValue.Value = "";
                                e.Text = "-";
                            }

                            // Raised only after a saved change.
                            UpdateNeedSave.Invoke("", e);
                        }
                    }

                    // Set on every click so the grid does not apply its own handling to it.
                    e.Handled = true;
                }
            };

            // Mount the final table
            if (mInternal.I4BObjects[i].FilterIDs.Count > 0
                || mInternal.I4BObjects[i].OperationIDs.Count > 0
                || mExternal.BacObjects[i].FilterIDs.Count > 0
                || mExternal.BacObjects[i].OperationIDs.Count > 0)
            {
                // The initial cell values use the same four lists and format as the click handler.
                textCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.I4BObjects[i].FilterIDs,
                    mInternal.I4BObjects[i].OperationIDs,
                    mExternal.BacObjects[i].FilterIDs, mExternal.BacObjects[i].OperationIDs);
                buttonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                buttonCell.Value = "-";
            }

            // The text cell goes before the button cell, so the button's column minus one reaches
            // the text cell in the handler.
            row.Cells.Add(textCell);
            row.Cells.Add(buttonCell);

            // Virtual rows cannot open the conversion editor.
            if (mInternal.I4BObjects[i].Virtual)
            {
                buttonCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Save objects from datagridView row
        /// </summary>
        /// <param name="oldDataRow">Row with info</param>
        /// <param name="rowIndex">RowIndex in DataGridView</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Splits the edited row into an internal part and an external part so that each model
            // reads its cells from column 0. Example: with 5 internal and 8 external columns,
            // cells 0–4 go to the internal model and cells 5–12 to the external one.
            var dataRow = new DataGridViewRow();
            // Cell 0 holds the 1-based object number; subtracting 1 gives the index used in both
            // lists.
            var configIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            //We do like this due to data row will be populated with first 5 cells of oldRow
            for (var i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned and its value copied across, so the new row holds its own
                // cells.
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                dataRow.Cells.Add(cell);
            }

            // The internal part is saved before the external part is built from the remaining
            // cells.
            mInternal.SaveThisRow(dataRow, configIndex);

            dataRow = new DataGridViewRow();

            //We do like this due to data row will be populated with last cells(bacnetClient) of oldRow
            for (var i = mInternal.GetInternalCols().Count;
                i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count;
                i++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                dataRow.Cells.Add(cell);
            }

            mExternal.SaveThisRow(dataRow, configIndex);
            // Conversions are read from the full row, not from the split parts, because they sit
            // after both blocks.
            SaveConversionsFromRow(oldDataRow, configIndex);
        }

        /// <summary>
        /// Reads the text cell, second to last in the row, four times; the two flags pick the side
        /// (internal or external) and the kind (filter or operation). The cell value must not be
        /// null.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            //Internal signal comvertions
            mInternal.I4BObjects[indexCfg].OperationIDs =
                JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            // Filters come from the same string as the operations, split by the second flag.
            mInternal.I4BObjects[indexCfg].FilterIDs =
                JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            //External signal conversions
            mExternal.BacObjects[indexCfg].OperationIDs =
                JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.BacObjects[indexCfg].FilterIDs =
                JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// Function wich create new object on project and add a new row in dataGridView
        /// </summary>
        /// <param name="indexRow">Row index to insert new Row</param>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            // Two paths: append at the end when indexRow is -1 or no objects exist, otherwise
            // insert right after the object at indexRow.
            DataGridViewRow dataGridViewRow;

            if (indexRow == -1 || mInternal.I4BObjects.Count == 0)
            {
                // When appending, the new ConfigID equals the current count, so it matches the new
                // object's position.
                mInternal.CreateI4BObject(mInternal.I4BObjects.Count, mInternal.I4BObjects.Count);
                mExternal.CreateBACnetObject(mExternal.BacObjects.Count, mExternal.BacObjects.Count);
                dataGridViewRow = new DataGridViewRow();

                // At this point both lists grew by one, so both counts minus one point to the new
                // pair.
                mInternal.PopulateRow(ref dataGridViewRow, mExternal.BacObjects.Count - 1);
                mExternal.PopulateRow(ref dataGridViewRow, mInternal.I4BObjects.Count - 1);
                if (ConversionsEnabled()) PopulateExtraParameters(ref dataGridViewRow, mInternal.I4BObjects.Count - 1);
            }
            else
            {
                // Shifts the ConfigIDs after indexRow to make room before the new pair is created.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);

                // The new pair takes the next ConfigID; e.g. inserting after an object with
                // ConfigID 3 creates ConfigID 4, and the later objects were shifted to 5 and up.
                int newConfigId = mInternal.I4BObjects[indexRow].ConfigID + 1;
                // Created at the end of each list, then moved to its place by the sort below.
                mInternal.CreateI4BObject(newConfigId, newConfigId);
                mExternal.CreateBACnetObject(newConfigId, newConfigId);

                //Do same operation as Seek in List<elem>

                mInternal.I4BObjects =
                    mInternal.I4BObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.BacObjects =
                    mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();

                // The insert path returns an empty row with no cells; the caller has to fill it.
                dataGridViewRow = new DataGridViewRow();
            }

            // Both paths return the row without adding it to any grid.
            return dataGridViewRow;
        }

        /// <summary>
        /// Function wich create objects on project without adding any row to DataGridView
        /// </summary>
        /// <param name="count">Specifies the number of rows added</param>
        /// <param name="indexRow">Row index of new inserted objects </param>
        public override void CreateRows(int count, int indexRow = -1)
        {
            // With no insert index nothing is created.
            if (indexRow == -1) return;
            mInternal.IncrementIdxConfig(indexRow, count);
            mExternal.IncrementIdxConfig(indexRow, count);

            // New ConfigIDs follow the anchor row; e.g. anchor ConfigID 2 and count 3 give 3, 4
            // and 5, after the later ones were shifted by 3.
            int configID = mInternal.I4BObjects[indexRow].ConfigID + 1;
            for (int i = configID; i < configID + count; i++)
            {
                mInternal.CreateI4BObject(i, i, "", false);
                mExternal.CreateBACnetObject(i, i);
            }

            // Sorting by ConfigID puts the new objects right after the anchor in both lists.
            mInternal.I4BObjects =
                mInternal.I4BObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.BacObjects =
                mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
        }

        /// <summary>
        /// Function wich remove object from project
        /// </summary>
        /// <param name="index"> Row index on the dataGridView</param>
        public override void DeleteObject(int index)
        {
            // The same index is removed from both lists to keep them paired, and both are then
            // renumbered.
            mInternal.I4BObjects.RemoveAt(index);
            mExternal.BacObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Function wich inform if an object row can be deleted
        /// </summary>
        /// <param name="index">Index into the list to know if it's fixed</param>
        /// <returns>True if I4BObject is fixed</returns>
        public override bool IsRemovableRow(int index)
        {
            // Fixed objects cannot be deleted from the grid.
            if (mInternal.I4BObjects[index].Fixed)
                return false;
            return true;
        }

        /// <summary>
        /// Function wich inform if an object row is virtual
        /// </summary>
        /// <param name="index">Index into the list to know if it's virtual</param>
        /// <returns>True if I4BObject is virtual</returns>
        public override bool IsVirtualRow(int index)
        {
            // Returns the internal object's Virtual flag.
            if (mInternal.I4BObjects[index].Virtual)
                return true;
            return false;
        }
        
        /// <summary>
        /// Rows whose internal or external device is disabled get the disabled fore color.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            // Both lists are read at the same index, relying on the parallel layout.
            if(!mInternal.IsEnabledDevice(mInternal.I4BObjects[objectIndex]) || 
                !mExternal.IsEnabledDevice(mExternal.BacObjects[objectIndex])) return JalvirixColors.FORE_CELL_DISABLED;
            return Color.Black;
        }

        /// <summary>
        /// Function wich moves a row
        /// </summary>
        /// <param name="index">Row index of first row to move</param>
        /// <param name="move">Directions: UP / DOWN</param>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            // A move always reports one row moved.
            MoveRowByOne(index, move);
            return 1;
        }

        /// <summary>
        /// Both models move the same index in the same direction so the pairing holds.
        /// </summary>
        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }

        /// <summary>
        /// Function wich checks error in project
        /// </summary>
        /// <param name="firstError">Reference for retreiving first error found</param>
        /// <param name="isDHCP"> DHCP active for device send it into project check Subnet </param>
        /// <returns> True if project error found</returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Checks run in a fixed order and stop at the first failure: enabled signals, IP,
            // internal params, BACnet params, license, then objects.
            warningMessage = "";
            showWarning = false;
            errorMessage = "";

            // Fails with NO_SIGNALS and an empty message when no enabled pair exists.
            if (!CheckMinimumObjectsEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!CheckIpConfig(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            
            // A failed internal parameter check ends the checks but returns true with GENERAL,
            // passing along showWarning and warningMessage from the internal model with an empty
            // error message.
            if (!mInternal.CheckI4BParams(out showWarning, out warningMessage))
            {
                errorMessage = "";
                error = ErrorCheckProject.GENERAL;
                return true;
            }

            // The DHCP flag only affects the BACnet parameter check.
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

            // When the object check fails without setting firstError (it stays -1), the project is
            // treated as valid.
            if (!CheckObjects(ref firstError, out errorMessage))
            {
                if (firstError == -1)
                {
                    error = ErrorCheckProject.NO_ERROR;
                    return true;
                }
                error = ErrorCheckProject.SIGNAL;
                return false;
            }

            error = ErrorCheckProject.NO_ERROR;
            return true;
        }
        
        /// <summary>
        /// Passes when at least one internal object that is enabled on an enabled device shares its
        /// ConfigID with a physical BACnet object on an enabled device.
        /// </summary>
        private bool CheckMinimumObjectsEnabled()
        {
            // Virtual BACnet objects are excluded, so comm error signals alone never count as
            // enough signals.
            var enabledI4BObjects = mInternal.I4BObjects.Where(x => x.Enabled && mInternal.IsEnabledDevice(x)).ToList();
            var enabledBacObjects = mExternal.BacObjects.Where(x => !x.IsVirtual && mExternal.IsEnabledDevice(x))
                .ToList();

            if (enabledI4BObjects.Any(x => enabledBacObjects.Any(y => y.ConfigID == x.ConfigID))) return true;
            return false;
        }

        /// <summary>
        /// Function wich update all conversionsIndexs
        /// After a change
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            // Both models re-link their conversion IDs to the current filter and operation lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Retreives internal form of a project
        /// </summary>
        /// <returns></returns>
        public override Form LoadInternalForm()
        {
            // Wires each form event to a project handler that updates the internal model and
            // raises the save and grid events.
            var frmInternal = (frmInternalI4B)GetInternalForm();

            // Server name and hub prefix only raise the save event, not a grid refresh.
            frmInternal.ModifyServerName += ModifyI4BServerName;
            frmInternal.ModifyHubPrefix += ModifyI4BHubPrefix;

            // Device callbacks.
            frmInternal.ModifyDevice += ModifyI4BDevice;
            frmInternal.AddDevice += AddI4BDevice;
            frmInternal.RemoveDevice += RemoveI4BDevice;
            frmInternal.CloneDevice += CloneI4BDevice;
            frmInternal.ChangeDeviceIndexCallback += ChangeDeviceIndex;

            // Widget callbacks.
            frmInternal.ModifyWidget += ModifyWidget;
            frmInternal.AddWidget += AddWidget;
            frmInternal.RemoveWidget += RemoveWidget;
            frmInternal.CloneWidget += CloneWidget;
            frmInternal.ChangeWidgetIndexCallback += ChangeWidgetIndex;

            return frmInternal;
        }
        /// <summary>
        /// Retreives external form of a project
        /// </summary>
        /// <returns></returns>
        public override Form LoadExternalForm()
        {
            // Wires the BACnet form's device and import events to the handlers in the external
            // region below.
            var frmExternal = (frmExternalBacnet)GetExternalForm();

            // General updates are first handled by the external model, which decides which events
            // to raise.
            frmExternal.UpdateInfo += UpdateInfoExternal;

            //External callbacks
            frmExternal.ModifyDevice += ModifyDevice;
            frmExternal.CreateDevice += CreateDevice;
            frmExternal.RemoveDevice += RemoveDevice;
            frmExternal.ModifyDeviceUpdate += ModifyDeviceUpdate;
            frmExternal.AddObjectsFromEde += AddObjectsFromEDE;
            frmExternal.IntializeAllDevices += IntializeAllDevices;
            // Enables the present value specs setting on the form.
            frmExternal.SetEnabledRdPvSpecs(true);

            // The form is set up to be embedded in a parent control rather than shown on its own.
            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;
            frmExternal.Dock = DockStyle.Fill;

            return frmExternal;
        }

        /// <summary>
        /// The sender is the edited device; a copy replaces the device at the index given in
        /// Args[0].
        /// </summary>
        private void ModifyDevice(object sender, EventArgs e)
        {
            var myEvent = (MyEventArgs)e;
            var dev = new BACnetDevice((BACnetDevice)sender);
            var selectedDevice = (int)myEvent.Args[0];

            mExternal.BacDevices[selectedDevice] = dev;

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Checks internal objects first, then each BACnet object; the external check reports
        /// success with the string "0".
        /// </summary>
        private bool CheckObjects(ref int firstError, out string errorMessage)
        {
            // Both filters use ConfigID as a list index, so ConfigIDs must match positions in
            // I4BObjects.
            List<I4BObject> enabledI4BObjects = mInternal.I4BObjects.Where(x => x.Enabled && IsEnabledObject(x.ConfigID)).ToList();
            // A BACnet object is kept when its internal partner is enabled, so the two filtered
            // lists line up by position.
            List<BACNetClientObject> enabledBacObjects = mExternal.BacObjects
                .Where(x => mInternal.I4BObjects[x.ConfigID].Enabled && IsEnabledObject(x.ConfigID)).ToList();

            if (!mInternal.CheckProjectObjects(enabledI4BObjects, ref firstError, out errorMessage))
                return false; // is number of signal

            // Iterates over the internal count and indexes the BACnet list with the same position.
            for (int i = 0; i < enabledI4BObjects.Count; i++)
            {
                errorMessage = mExternal.CheckProjectObjects(enabledBacObjects[i], ref firstError);

                if (errorMessage != "0")// this error from device or bacnetClient
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Builds temporary enabled lists with only the Enabled flag applied (no device check), so
        /// both models count the objects the license limits.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            //Enabled objects may be different from i4b and bacnet enabled
            mInternal.EnabledI4BObjects = new List<I4BObject>();
            // Both enabled lists are replaced here and cleared again after the checks pass.
            mExternal.EnabledBacObjects = new List<BACNetClientObject>();
            for (int i = 0; i < mInternal.I4BObjects.Count; i++)
            {
                if (mInternal.I4BObjects[i].Enabled)
                {
                    // ExternalID gets the position in the temporary list; e.g. the third enabled
                    // object gets 2.
                    mInternal.EnabledI4BObjects.Add(new I4BObject(mInternal.I4BObjects[i])
                    {
                        ExternalID = mInternal.EnabledI4BObjects.Count
                    });
                    mExternal.EnabledBacObjects.Add(mExternal.BacObjects[i]);
                }
            }

            //Due to internal depends devices widget bacnet checks must go first
            if (!mInternal.CheckLicense(out errorMessage)) return false;

            // External license check runs only after the internal one passes.
            if (!mExternal.CheckLicense(out errorMessage)) return false;

            // Cleared only on success; an early return leaves the temporary lists filled.
            mInternal.EnabledI4BObjects.Clear();
            mExternal.EnabledBacObjects.Clear();

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Function wich parses change of value line from device
        /// </summary>
        /// <param name="line"> String for parse</param>
        /// <param name="id"> Reference for retreiving Id</param>
        /// <param name="value">Reference for retreiving Value</param>
        /// <param name="idProtocol"> Reference where 0: Internal and 1: External</param>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            // The protocol is chosen by the line itself, not by idProtocol: a line starting with
            // "0" goes to the internal parser, any other line to the external one.
            try
            {
                // Two passes remove a trailing "\r\n" pair; e.g. "0;12;5\r\n" becomes "0;12;5".
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);

                if (line.StartsWith("0")) //Internal
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                else
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, ref optParam);
            }
            catch (Exception ex)
            {
                // On any parse error both id and value are set to -1 so the caller can spot the
                // failure.
                SessionLog.WriteError($"ParseChangeOfValue {line}: ", ex);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Create update Value line for communication in table (row)
        /// </summary>
        /// <param name="value">Value to update</param>
        /// <param name="rowIndex">RowIndex        in DGV</param>
        /// <param name="columnIndex">ColumnIndex  in DGV</param>
        /// <param name="cfgId">objectId Index     in DGV</param>
        /// <param name="priority">BacPriority optional</param>
        /// <returns></returns>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId,
            string priority = "16")
        {
            try
            {
                // Column 1 sends an internal write line; any other column sends an external write,
                // with priority defaulting to "16".
                string line;

                if (columnIndex == 1)
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId);

                else
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId, priority);

                // On an exception an empty string is returned in place of a line.
                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Create Ask value line for communication in table (row)
        /// </summary>
        /// <param name="columnIndex">ColumnIndex in DGV</param>
        /// <param name="objConfigID">objectId Index     in DGV</param>
        /// <returns></returns>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;

                if (columnIndex == 1)
                    line = mInternal.CreateInternalAskValueLine(objConfigID);

                else
                    line = mExternal.CreateExternalAskValueLine(objConfigID);

                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }
        /// <summary>
        /// Returns both ask lines, internal first; if either builder throws, both entries are empty
        /// strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[]
                {
                    mInternal.CreateInternalAskValueLine(objConfigID),
                    mExternal.CreateExternalAskValueLine(objConfigID)
                };
            }
            catch (Exception ex)
            {
                string[] askValueLines =
                {
                    "",
                    ""
                };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return askValueLines;
            }
        }

        /// <summary>
        /// All non-virtual objects are dropped; virtual comm error signals stay and the Excel rows
        /// are appended after them.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            //Method only replaces virtual signals.
            mInternal.I4BObjects = mInternal.I4BObjects.Where(x => x.Virtual).ToList();
            // Each list is filtered by its own virtual flag, so the pairing holds only while those
            // flags agree.
            mExternal.BacObjects = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();

            //We redo configID, because the list has changed
            int configId = 0;
            // ConfigIDs are renumbered from 0 in list order and ExternalID copies them; e.g.
            // virtual objects at 3 and 7 become 0 and 1.
            mInternal.I4BObjects.ForEach(x =>
            {
                x.ConfigID = (short)configId++;
                x.ExternalID = x.ConfigID;
            });

            configId = 0;
            mExternal.BacObjects.ForEach(x =>
            {
                x.ConfigID = (short)configId++;
                x.ExternalID = x.ConfigID;
            });

            // Appending then gives new objects ConfigIDs that follow the kept virtual ones.
            return AddObjectsFromExcel(excelRows, out firstError);
        }

        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // firstError holds the 1-based number of the row being processed, so after an
            // exception it names the failing row.
            firstError = -1;

            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;

                    ManageRowFromDataGridView(excelRows[i]);
                }

                // One grid refresh after all rows, not one per row.
                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception ex)
            {
                // Rows already added before the failure stay in the project.
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A row whose external instance cell is "-" is a virtual signal: it updates an existing
        /// virtual pair instead of adding a new one.
        /// </summary>
        private void ManageRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isVirtual = false;
            int devIndex = -1;
            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INSTANCE].Value.ToString() == "-") isVirtual = true;

            // The external object is read first, starting at the first external column, with the
            // next free ConfigID.
            BACNetClientObject newBACObject =
                mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.BacObjects.Count, isVirtual);
            // The first BACnet object with the same device index gives the position of the pair to
            // update; if none exists, devIndex stays -1 and the row adds nothing.
            if (isVirtual)
                devIndex =
                    mExternal.BacObjects.FindIndex(x =>
                        x.DeviceIndex == newBACObject.DeviceIndex);
            else
                mExternal.BacObjects.Add(newBACObject);


            // The internal object is read from the row whatever the path; it is only stored when
            // an update target was found or the row is not virtual.
            I4BObject newObject = new I4BObject(mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.I4BObjects.Count, isVirtual));
            // Only the editable fields of the existing internal object are copied; its ConfigID
            // and other fields stay.
            if (isVirtual && devIndex > -1)
            {
                mInternal.I4BObjects[devIndex].Enabled = newObject.Enabled;
                mInternal.I4BObjects[devIndex].Description = newObject.Description;
                mInternal.I4BObjects[devIndex].DevIdx = newObject.DevIdx;
                mInternal.I4BObjects[devIndex].WidgetIdx = newObject.WidgetIdx;
                mInternal.I4BObjects[devIndex].RWMode = newObject.RWMode;
            }
            else if (!isVirtual)
            {
                // Non-virtual rows append one object to each list, keeping them paired.
                mInternal.I4BObjects.Add(newObject);
            }
        }

        /// <summary>
        /// Splits the Excel row like UpdateObjectsFromRowInfo and checks each part; results are
        /// compared by numeric value and the larger one is returned.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation ret = RowValidation.OK;
            DataGridViewRow tempRow = new DataGridViewRow();
            // Cells are cloned and set writable so the models can check them as a fresh row.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                tempRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            ret = mInternal.CheckThisExcelRow(tempRow, out errorMessage, out int idx);
            // An internal ERROR is returned at once without checking the external or conversion
            // cells.
            if (ret != RowValidation.ERROR)    //In case of error no need to check other rows of Internal
            {
                tempRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                    cell.Value = row.Cells[i].Value;
                    tempRow.Cells.Add(cell);
                    cell.ReadOnly = false;
                }

                //Check the row
                RowValidation externalValidation = mExternal.CheckThisExcelRow(tempRow, out string resultError);
                // A larger external result wins along with its message.
                if ((int)externalValidation > (int)ret)
                {
                    errorMessage = resultError;
                    return externalValidation;
                }
                // The conversion check sees the whole row and is compared with the external
                // result, not the internal one.
                RowValidation conversionValidation = CheckConversionRowIntegrity(row, null);
                if ((int)conversionValidation > (int)externalValidation)
                {
                    return conversionValidation;
                }
            }

            // Reached when neither later check gave a larger value.
            return ret;

        }

        #region UiFormFunctions
        /// <summary>
        /// The sender is a widget to copy; Args[0] is the device index.
        /// </summary>
        private void AddWidget(object sender, EventArgs e)
        {
            var newWidget = new I4BWidget((I4BWidget)sender);
            var devIndex = (int)((MyEventArgs)e).Args[0];
            // Objects are adapted before the widget is added, with the new widget's future index
            // being the current count.
            mInternal.AdaptObjectsAfterChangesWidget(newWidget,
                null,
                devIndex,
                mInternal.I4BDevices[devIndex].Widgets.Count);

            // Added after adaptation so the index passed above matches its final position.
            mInternal.I4BDevices[devIndex].Widgets.Add(newWidget);

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Like AddWidget, but the save and grid events are raised only when Args[1] says the
        /// action came from the checkbox.
        /// </summary>
        private void CloneWidget(object sender, EventArgs e)
        {
            var clonedWidget = new I4BWidget((I4BWidget)sender);
            var myEvent = (MyEventArgs)e;
            var devIndex = (int)myEvent.Args[0];
            var fromCheckbox = (bool)myEvent.Args[1];

            // The clone is placed at the end of the device's widget list, matching the index
            // passed here.
            mInternal.AdaptObjectsAfterChangesWidget(clonedWidget,
                null,
                devIndex,
                mInternal.I4BDevices[devIndex].Widgets.Count);


            mInternal.I4BDevices[devIndex].Widgets.Add(clonedWidget);

            if (fromCheckbox)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Args[0] is the device index and Args[1] the widget index.
        /// </summary>
        private void RemoveWidget(object sender, EventArgs e)
        {
            var myEvent = (MyEventArgs)e;
            var deviceIndex = (int)myEvent.Args[0];
            var widgetIndex = (int)myEvent.Args[1];

            // Adaptation with null widgets runs while the widget is still in the list.
            mInternal.AdaptObjectsAfterChangesWidget(null,
                null,
                deviceIndex,
                widgetIndex);

            mInternal.I4BDevices[deviceIndex].RemoveWidget(widgetIndex);


            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Args hold device index, widget index and the checkbox flag.
        /// </summary>
        private void ModifyWidget(object sender, EventArgs e)
        {
            var modWidget = new I4BWidget((I4BWidget)sender);
            var myEvent = (MyEventArgs)e;
            var devIndex = (int)myEvent.Args[0];
            var widgetIndex = (int)myEvent.Args[1];
            var fromCheckbox = (bool)myEvent.Args[2];

            // The old widget is passed along with the new one, so this must run before the list
            // entry is replaced.
            mInternal.AdaptObjectsAfterChangesWidget(modWidget,
                mInternal.I4BDevices[devIndex].Widgets[widgetIndex],
                devIndex,
                widgetIndex);

            // The copy replaces the old widget in place, keeping the index.
            mInternal.I4BDevices[devIndex].Widgets[widgetIndex] = modWidget;


            if (fromCheckbox)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }

        }

        /// <summary>
        /// Adds a copy of the sender device at the end of the device list.
        /// </summary>
        private void AddI4BDevice(object sender, EventArgs e)
        {
            var newDevice = new I4BDevice((I4BDevice)sender);

            mInternal.I4BDevices.Add(newDevice);

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Args[0] is the device index and Args[1] the checkbox flag.
        /// </summary>
        private void RemoveI4BDevice(object sender, EventArgs e)
        {
            var myEvent = (MyEventArgs)e;
            var deviceIndex = (int)myEvent.Args[0];
            var fromCheckbox = (bool)myEvent.Args[1];

            // Objects are adapted before the device is deleted, while its index is still valid.
            mInternal.AdaptObjectsAfterChangesDevice(null,
                null,
                deviceIndex);

            mInternal.DeleteDevice(deviceIndex);

            if (fromCheckbox)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// The sender carries the new name as a string.
        /// </summary>
        private void ModifyI4BServerName(object sender, EventArgs e)
        {
            var serverName = (string)sender;
            mInternal.UpdateServerName(serverName);

            UpdateNeedSave("", e);
        }

        private void ModifyI4BHubPrefix(object sender, EventArgs e)
        {
            var hubPrefix = (string)sender;
            mInternal.UpdateHubPrefix(hubPrefix);

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Args[0] is the index of the device to replace.
        /// </summary>
        private void ModifyI4BDevice(object sender, EventArgs e)
        {
            var modDevice = new I4BDevice((I4BDevice)sender);
            var deviceIndex = (int)((MyEventArgs)e).Args[0];

            // The new and old devices are both passed, so this runs before the replacement.
            mInternal.AdaptObjectsAfterChangesDevice(modDevice,
                mInternal.I4BDevices[deviceIndex],
                deviceIndex);

            mInternal.I4BDevices[deviceIndex] = modDevice;

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Adds a copy of the sender device at the end; Args[0] is the checkbox flag.
        /// </summary>
        private void CloneI4BDevice(object sender, EventArgs e)
        {
            var clonedDevice = new I4BDevice((I4BDevice)sender);
            var fromCheckbox = (bool)((MyEventArgs)e).Args[0];

            mInternal.I4BDevices.Add(clonedDevice);

            if (fromCheckbox)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// The sender is the old index and Args[0] the new one.
        /// </summary>
        private void ChangeDeviceIndex(object sender, EventArgs e)
        {
            var oldIndex = (int)sender;
            var newIndex = (int)((MyEventArgs)e).Args[0];

            mInternal.ChangeDeviceIndex(oldIndex, newIndex);


            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender is the widget's old index; Args[0] is its device and Args[1] the new index.
        /// </summary>
        private void ChangeWidgetIndex(object sender, EventArgs e)
        {
            var oldIndex = (int)sender;
            var myEvent = (MyEventArgs)e;
            var deviceIndex = (int)myEvent.Args[0];
            var newIndex = (int)myEvent.Args[1];

            mInternal.ChangeWidgetIndex(oldIndex, deviceIndex, newIndex);
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }
        #endregion

        #region UiExternalFunctions

        /// <summary>
        /// The external model decides through its two ref flags which events the project raises.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            var updateNeedSave = false;
            var updateSignalsGridView = false;

            // Both flags start false, so nothing is raised unless the external model sets them.
            mExternal.UpdateInfoExternal(sender, e, ref updateNeedSave, ref updateSignalsGridView);

            if (updateNeedSave) UpdateNeedSave(sender, e);
            if (updateSignalsGridView) UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// A new device always gets its comm error signal, whatever the checkbox flag.
        /// </summary>
        private void CreateDevice(object sender, EventArgs e)
        {
            var newDevice = new BACnetDevice((BACnetDevice)sender);
            var fromCheckbox = (bool)((MyEventArgs)e).Args[0];

            mExternal.BacDevices.Add(newDevice);
            // The device's Index is passed as the position check; a negative index creates no
            // signal.
            CreateDeviceVirtualSignals(newDevice, newDevice.Index);

            if (fromCheckbox)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// The sender is the discovered device list; Args[0] holds the objects to import and
        /// Args[1] the import mode.
        /// </summary>
        private void IntializeAllDevices(object sender, EventArgs e)
        {
            var allDevices = (List<BACnetDevice>)sender;
            var myEvent = (MyEventArgs)e;
            var objs = (List<BACNetClientObject>)myEvent.Args[0];
            var mode = (BacnetDiscoverImportMode)myEvent.Args[1];

            // The device list is always rebuilt; objects are cleared only in REPLACE mode,
            // otherwise the imported ones are appended.
            mExternal.BacDevices.Clear();
            // In REPLACE mode both object lists are emptied together so they stay paired.
            if (mode == BacnetDiscoverImportMode.REPLACE)
            {
                mInternal.I4BObjects.Clear();
                mExternal.BacObjects.Clear();
            }
            // Devices are added one by one, and each device's objects follow its comm error
            // signal.
            for (int i = 0; i < allDevices.Count; i++)
            {
                mExternal.BacDevices.Add(allDevices[i]);
                // Removes any comm error signal left for this device index before adding a new
                // one, so each device keeps a single one.
                DeleteDeviceVirtualSignals(allDevices[i]);
                CreateDeviceVirtualSignals(allDevices[i], allDevices[i].Index);
                
                //Order by bacnetInstance seems more comfortable
                var enabledObjects = objs.Where(x => x.DeviceIndex == allDevices[i].Index)
                    .OrderBy(x => x.BacInstance).ToList();

                for (int j = 0; j < enabledObjects.Count; j++)
                {
                    // Each list uses its own count as ConfigID; this matches only while the two
                    // lists have the same length.
                    int N = mInternal.I4BObjects.Count;

                    // Imported objects are sorted by BACnet instance before they are created.
                    mInternal.CreateI4BObject(N, N, enabledObjects[j].Description);
                    mExternal.CreateBACnetObject(mExternal.BacObjects.Count,
                        mExternal.BacObjects.Count,
                        enabledObjects[j].DeviceIndex,
                        enabledObjects[j].Type,
                        enabledObjects[j].BacInstance);
                }
            }

            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender is the parsed EDE object list; objects are added sorted by instance.
        /// </summary>
        private void AddObjectsFromEDE(object sender, EventArgs e)
        {
            var lstObjects = (List<EdeObject>)sender;

            var orderedObjects = lstObjects.OrderBy(x => x.Instance).ToList();

            foreach (EdeObject obj in orderedObjects)
            {
                // Both sides use the internal count as ConfigID, so each new pair shares one
                // ConfigID.
                var N = mInternal.I4BObjects.Count;

                mInternal.CreateI4BObject(N,
                    N,
                    obj.Name);
                mExternal.CreateBACnetObject(N,
                    N,
                    obj.DeviceIndex,
                    obj.Type,
                    obj.Instance);
            }

            // Only the save event is raised; the grid is not refreshed here.
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Replaces a BACnet device and rebuilds its comm error signal; Args[0] is the device index
        /// and Args[1] the checkbox flag.
        /// </summary>
        private void ModifyDeviceUpdate(object sender, MyEventArgs e)
        {
            var myEvent = e;
            var dev = new BACnetDevice((BACnetDevice)sender);
            //Delete Device Signals
            int selectedDevice = (int)myEvent.Args[0];
            bool fromCheckbox = (bool)myEvent.Args[1];

            // An index past the device list returns silently.
            if (selectedDevice >= mExternal.BacDevices.Count) return;

            // The device is replaced before signals are rebuilt, so the new signal uses the new
            // device data.
            mExternal.BacDevices[selectedDevice] = dev;
            // Delete every signals which has DevIDx= selectedDevice
            foreach (BACNetClientObject obj in mExternal.BacObjects.Where(x =>
                x.DeviceIndex == selectedDevice && x.IsVirtual).ToList().OrderByDescending(x => x.ConfigID))
                DeleteObject(obj.ConfigID);

            // The comm error signal is created again after the old one is gone.
            CreateDeviceVirtualSignals(mExternal.BacDevices[selectedDevice], selectedDevice);

            if (fromCheckbox)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }

        }

        /// <summary>
        /// Inserts the device's comm error pair right after the last virtual object and shifts
        /// later ConfigIDs by one.
        /// </summary>
        private void CreateDeviceVirtualSignals(BACnetDevice device, int enabledIndex)
        {
            // A negative index creates nothing.
            if (enabledIndex < 0) return;
            // Example: virtual objects at ConfigIDs 0 and 1 give id 2; with no virtual objects id
            // is 0.
            var id = CalculteIdToInsertSignal();
            var offset = 1;
            // Called with id - 1 like CreateRows' anchor row, so objects from position id onward
            // move up by one.
            mInternal.IncrementIdxConfig(id - 1, offset);
            mExternal.IncrementIdxConfig(id - 1, offset);

            // The error signal takes the freed ConfigID in both lists.
            CreateErrorSignal(device, id);

            // Sorting places the new pair at its ConfigID position in both lists.
            mInternal.I4BObjects = mInternal.I4BObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.BacObjects = mExternal.BacObjects.OrderBy(o => o.ConfigID).ToList();
        }

        /// <summary>
        /// The returned ConfigID follows the highest virtual one, or 0 when there is none.
        /// </summary>
        private int CalculteIdToInsertSignal()
        {
            var virtBacObj = mExternal.BacObjects.Where(x => x.IsVirtual).ToList();
            if (virtBacObj.Count == 0) return 0;
            return virtBacObj.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Creates one internal "Comm Error" object and one BACnet BI object linked to the device;
        /// a configID of -1 appends at the end of each list.
        /// </summary>
        private void CreateErrorSignal(BACnetDevice device, int configID = -1)
        {
            int N;
            // Each list computes its own count when no configID is given.
            if (configID == -1) N = mInternal.I4BObjects.Count;
            else N = configID;

            mInternal.CreateI4BObject(N, N, "Comm Error", true, -1, -1, -1, true, true);

            if (configID == -1) N = mExternal.BacObjects.Count;
            else N = configID;

            // The BACnet instance is -1 and the object is linked to the device's Index.
            mExternal.CreateBACnetObject(N, N, device.Index, BacnetType.BI,
                -1, true, true, true, false);
        }

        /// <summary>
        /// This function remove device on list
        /// and update all others more back objects
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveDevice(object sender, EventArgs e)
        {
            // A copy of the sender device is used; Args[0] is the checkbox flag.
            var device = new BACnetDevice((BACnetDevice)sender);
            var fromCheckbox = (bool)((MyEventArgs)e).Args[0];

            // Comm error signals are removed first, while the objects still hold the device's
            // index.
            DeleteDeviceVirtualSignals(device);

            // Remove any bacnet object with not valid deviceIndex
            mExternal.DeleteDevice(device);

            //After removal and correction into bacnetObjs update other configIds
            for (var i = 0; i < mExternal.BacObjects.Count; i++)
            {
                //As we cannot update at i loop we save it
                var obj = new BACNetClientObject(mExternal.BacObjects[i]);

                //Not updated because it's a reference and not a copy
                if (obj.DeviceIndex != -1)
                {
                    // Objects of the removed device lose their link (-1); objects of later devices
                    // move down by one. Example: removing device 1 moves objects on device 2 to 1.
                    if (obj.DeviceIndex == device.Index)
                        obj.DeviceIndex = -1;
                    else if (obj.DeviceIndex > device.Index) obj.DeviceIndex--;
                }

                // The adjusted copy replaces the list entry.
                mExternal.BacObjects[i] = obj;
            }


            if (fromCheckbox)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// The device index defaults to the device's own Index when none is given.
        /// </summary>
        private void DeleteDeviceVirtualSignals(BACnetDevice newDevice, int index = -1)
        {
            if (index == -1)
            {
                index = newDevice.Index;
            }
            // Delete every signals which has DevIDx= selectedDevice
            foreach (BACNetClientObject obj in mExternal.BacObjects.Where(x => x.DeviceIndex == index && x.IsVirtual).ToList().OrderByDescending(x => x.ConfigID))
            {
                // DeleteObject treats ConfigID as a list position, so deleting in descending
                // ConfigID order keeps the lower positions valid after each renumbering.
                DeleteObject(obj.ConfigID);
            }
        }

        #endregion

        /// <summary>
        /// Function wich retreives the cols to disable column based on columns count << disable i << 1
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            // Internal models fill column indexes from 0 and external ones from after the internal
            // columns, so the indexes match the grid layout.
            var visibleColumns = new List<int>();

            //Init with internal cols
            var initIndex = 0;
            mInternal.GetVisibleColumns(visibleColumns, initIndex);

            initIndex += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleColumns, initIndex);

            return visibleColumns;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var headers = new List<DataGridViewColumn>();

            // Conversion headers are added only when conversions are enabled, matching
            // PopulateExtraParameters.
            if (ConversionsEnabled()) headers.AddRange(JalvirixConversion.GetColumnHeaders());

            return headers;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            var frmInternal = (frmInternalI4B)_form;
            // Uses the comm object set by InitializeInternalComms or InitializeExternalComms.
            mInternal.LoadFormOptions(frmInternal, _mComm);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            var frmExternal = (frmExternalBacnet)_form;
            mExternal.LoadFormOptions(frmExternal, _mComm);
        }

        public override void InitializeInternalComms(SelroTor.V6CommObject commObject, Control frmInternal)
        {
            var form = (frmInternalI4B)frmInternal;
            // The shared comm object is stored before the form uses it.
            _mComm = commObject;
            form.InitializeComms(_mComm);
        }

        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var form = (frmExternalBacnet)frmExternal;
            _mComm = commObject;
            form.InitializeComms(_mComm);
            // The form learns the device limit set by UpdateProjectLicense.
            form.InitializeLicense(mExternal.maxDevices);
        }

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
            // Two generic signal controls are hidden; only register auto-enumeration is wired.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            stuControl.AutoEnumRegister += AutoEnumRegister;

            return stuControl;
        }

        /// <summary>
        /// The sender holds the start and step; Args[0] holds the selected cells, whose columns are
        /// offset by the internal column count.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct aes = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];

            if (!mExternal.AutoEnumRegisters(aes.StartIndex, aes.Increment, selectedCells,
                mInternal.ColumnsCount)) return;

            // The save event is raised only when the external model reports a change.
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// This function change parameters from two drop rows
        /// </summary>
        /// <param name="dataGridViewRow"></param>
        /// <param name="prevRow"></param>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the object numbers of two rows in both the internal first cell and the
            // external first cell. Example: rows numbered 4 and 3 end up as 3 and 4.
            var objIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value);

            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = objIndex.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = objIndex.ToString();
        }

        //Allowed inverted signal link in i4b
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            // Columns after both blocks, such as the conversion cells, allow multiple changes.
            var allowed = true;

            if (columnIndex < mInternal.ColumnsCount)
                allowed = mInternal.CheckColumnMultiselect(columnIndex);

            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                allowed = mExternal.CheckColumnMultiselect(columnIndex);

            return allowed;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // objectId is used as a position in both lists; both devices must be enabled.
            if (mInternal.IsEnabledDevice(mInternal.I4BObjects[objectId]) &&
                mExternal.IsEnabledDevice(mExternal.BacObjects[objectId])) return true;
            return false;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex)) return false;
            // The external model gets the column shifted to its own range, which can be negative
            // for internal columns.
            if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount)) return false;
            // Only columns after the conversion text cell are checked; e.g. with 5 internal and 8
            // external columns the text cell is 13, and only column 14 is tested.
            if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count && !CheckConversionMultiAllowed(firstRowIndex, rowIndex))
                return false;

            return true;
        }

        /// <summary>
        /// Both models must allow copying conversions from the first row to this row.
        /// </summary>
        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex)
                && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // Updates the BBMD IP with the detected address; the method always returns true.
            mExternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// A border is drawn when the BACnet device index changes between two rows, separating
        /// device groups.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An objIndex equal to the count returns false before any list access.
                if (objIndex == mExternal.BacObjects.Count) return false;

                if (mExternal.BacObjects[objIndex].DeviceIndex != mExternal.BacObjects[lastIndex].DeviceIndex)
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                // Other out-of-range indexes are logged and return false.
                SessionLog.WriteError(ex);
                return false;
            }
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged,
                ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged,
                ref isCorrect);
        }

        /// <summary>
        /// Each model gets the column in its own range; columns after both blocks pass without
        /// checks.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation ret;
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out ret);

            if (colIndex >= mInternal.ColumnsCount &&
                colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out ret);

            return true;
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";

            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The external check runs only when the internal one passes, so messageError holds the
            // last check that ran.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) &&
                mExternal.CheckObjectsAfterXblActions(out messageError)) return true;
            return false;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // When hiding is on, a row is visible only if both devices are enabled and the
            // internal object is enabled.
            if (HideDisabledRows)
                row.Visible = mInternal.IsEnabledDevice(mInternal.I4BObjects[objCfgId]) &&
                              mExternal.IsEnabledDevice(mExternal.BacObjects[objCfgId]) &&
                              mInternal.I4BObjects[objCfgId].Enabled;
            else
                row.Visible = true;
        }

        public override void InitializeComponentsToValidate()
        {
            mInternal.InitializeComponentsToValidate();
        }

        /// <summary>
        /// Save Back up Values
        /// </summary>
        public override void FinalizeComponentsToValidate()
        {
            mInternal.FinalizeComponentsToValidate();
        }

        public override bool DnsEnabled()
        {
            return true;
        }

        internal override string GetWarningMessageFwUpdate(Version serverVersion, Version currentVersion)
        {
            if (currentVersion <= new Version("1.0.1.0"))
                return Internal_I4B.Resources.message_warningFwUpdate;

            return null;
        }

        /// <summary>
        /// Sets the external password to a fixed test value.
        /// </summary>
        public override void SetValidPasswordsTest()
        {
            mExternal.Password = "admin";
        }

        internal override bool UsesCloudConection()
        {
            return true;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                if (new Version(connectedDevice.AppVersion) < new Version("1.0.8.0"))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message);
                return true;
            }
        }

        #region Gateway HTML fields

        /// <summary>
        /// Fixed flags for the gateway information page: only the gateway image is shown.
        /// </summary>
        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => false;

        public override bool HasGatewayInformation => false;

        public override bool HasSupportedLicenses => false;

        public override bool HasSupportedOrderCodes => false;

        #endregion
    }
}
