/*
 * Keeps the DALI part of a protocol configuration: ports with their control gear, groups, binary
 * inputs and input devices, plus areas, a node tree and a list of signal objects. It moves that
 * data between project XML, signal grid rows, text value lines and a tagged XBL tree. To build
 * XBL, EnabledDlbjects must be set first. Then MountEnabledECGArray and after it
 * MountEnabledAreasArray build per-port lists of enabled gear, instances and areas, and renumber
 * the indexes stored in the enabled objects to positions in those lists. CreateExternalXBLNode
 * reads only those lists, while XBL read-back updates just the binary input settings of the ports.
 * Event handlers called from the form replace or append port entries and raise UpdateNeedSave or
 * UpdateSignalsGridView.
 */
using QuameTix.Protocols.DALI.Inputs;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.DALI.External
{
    /// <summary>
    /// DALI implementation of ExternalProtocol: one instance owns the parsed port, area, node and
    /// object lists together with the derived enabled lists used for XBL output, and answers the
    /// grid, license and value-line queries of the base class.
    /// </summary>
    public class ExternalDali : ExternalProtocol
    {
        /// <summary>
        /// Gets or sets the columns count.
        /// </summary>
        /// <value>
        /// The columns count.
        /// </value>
        public new int ColumnsCount { get; set; } = 4;

        /// <summary>
        /// The column unique identifier
        /// </summary>
        private const int _COL_INDEX = 0;

        /// <summary>
        /// The column port identifier
        /// </summary>
        private const int _COL_PORT = 1;

        /// <summary>
        /// The column unit
        /// </summary>
        private const int _COL_ECG = 2;

        /// <summary>
        /// The column trigger poll
        /// </summary>
        private const int _COL_TRIGPOLL = 3;

        /// <summary>
        /// The column signal spec index
        /// </summary>
        private const int _COL_SPECINDEX = 4;

        /// <summary>
        /// The column signal index
        /// </summary>
        private const int _COL_SIGINDEX = 5;

        /// <summary>
        /// The column signal type
        /// </summary>
        private const int _COL_TYPE = 6;

        /// <summary>
        /// The column instance index
        /// </summary>
        private const int _COL_INSTANCE = 7;

        public const int MAX_STRING_LENGTH = 128;

        /// <summary>
        /// Gets the COL index.
        /// </summary>
        /// <value>
        /// The COL index.
        /// </value>
        public int COL_INDEX => _COL_INDEX;

        /// <summary>
        /// Gets the COL port identifier.
        /// </summary>
        /// <value>
        /// The COL port identifier.
        /// </value>
        public int COL_PORT => _COL_PORT;

        /// <summary>
        /// Gets the COL ECG.
        /// </summary>
        /// <value>
        /// The COL ECG.
        /// </value>
        public int COL_ECG => _COL_ECG;

        /// <summary>
        /// Gets the COL trig poll.
        /// </summary>
        /// <value>
        /// The COL trig poll.
        /// </value>
        public int COL_TRIGPOLL => _COL_TRIGPOLL;

        /// <summary>
        /// Gets the COL spec index.
        /// </summary>
        /// <value>
        /// The COL spec index.
        /// </value>
        public int COL_SPECINDEX => _COL_SPECINDEX;

        /// <summary>
        /// Gets the COL signature index.
        /// </summary>
        /// <value>
        /// The COL signature index.
        /// </value>
        public int COL_SIGINDEX => _COL_SIGINDEX;

        /// <summary>
        /// Gets or sets the ports list.
        /// </summary>
        /// <value>
        /// The ports list.
        /// </value>
        public List<DaliPort> PortsList { get; set; }

        /// <summary>
        /// Gets or sets the dl objects.
        /// </summary>
        /// <value>
        /// The dl objects.
        /// </value>
        public List<DaliObject> DlObjects { get; set; }

        /// <summary>
        /// Gets or sets the areas list.
        /// </summary>
        /// <value>
        /// The areas list.
        /// </value>
        public List<DaliArea> AreasList { get; set; }

        /// <summary>
        /// Gets or sets the nodes list.
        /// </summary>
        /// <value>
        /// The nodes list.
        /// </value>
        public List<NodeTreeView> NodesList { get; set; }

        /// <summary>
        /// Gets or sets the enabled dlbjects.
        /// </summary>
        /// <value>
        /// The enabled dlbjects.
        /// </value>
        public List<DaliObject> EnabledDlbjects { get; set; }

        /// <summary>
        /// Gets or sets the enabled dlecg.
        /// </summary>
        /// <value>
        /// The enabled dlecg.
        /// </value>
        public List<List<DaliEcg>> EnabledDLECG { get; set; }

        /// <summary>
        /// Gets or sets the enabled instances.
        /// </summary>
        /// <value>
        /// The enabled instances.
        /// </value>
        public List<List<DaliInstance>> EnabledInstances { get; set; }

        /// <summary>
        /// Gets or sets the enabled areas.
        /// </summary>
        /// <value>
        /// The enabled areas.
        /// </value>
        public List<List<DaliArea>> EnabledAreas { get; set; }

        /// <summary>
        /// Returned unchanged by GetTabName.
        /// </summary>
        private readonly string _myTabName = "DALI";
        /// <summary>
        /// Returned by GetPrefix; the value lines built further down write a literal "1DL:" prefix
        /// rather than reading this field.
        /// </summary>
        private readonly string _myPrefix = "DL";
        /// <summary>
        /// Created by the constructor when initializeForm is true and replaced by each GetMyForm
        /// call; the two flag setters forward to it only while it is not null.
        /// </summary>
        private frmExternalDali _myForm;
        /// <summary>
        /// Set by ParseProtocolXML from DefaultECGParams and handed to every parsed ECG;
        /// GetXMLProtocol writes it back, and CreateECGNode compares each gear against it, so it
        /// must be loaded before either XML method runs.
        /// </summary>
        private DaliEcg defaultECG;
        /// <summary>
        /// The four grid columns are built once by InitializeDataColumns, and GetExternalCols
        /// returns them in the order index, port, unit, trigger, matching COL_INDEX to
        /// COL_TRIGPOLL.
        /// </summary>
        private DataGridViewColumn ch_index;
        private DataGridViewColumn ch_port;
        private DataGridViewColumn ch_ecg;
        private DataGridViewColumn ch_triggerPoll;
        private bool _enable301_302;
        /// <summary>
        /// Backing field for EnableRtFeatures. This flag decides whether device types, dimming
        /// curves, colour types, areas and poll-cycle time go into XBL, and whether colour and
        /// extra type data are written to XML.
        /// </summary>
        private bool _enableRtFeatures;
        /// <summary>
        /// Kept from the constructor and only passed on to the form in LoadFormOptions.
        /// </summary>
        private Internal_Protocol _internalProtocol;

        /// <summary>
        /// Gets or sets the maximum objects.
        /// </summary>
        /// <value>
        /// The maximum objects.
        /// </value>
        public int MaxObjects { get; set; } = -1;
        /// <summary>
        /// Gets or sets the maximum ecg.
        /// </summary>
        /// <value>
        /// The maximum ecg.
        /// </value>
        public int MaxECG { get; set; } = -1;
        /// <summary>
        /// Gets or sets the maximum ports.
        /// </summary>
        /// <value>
        /// The maximum ports.
        /// </value>
        public int MaxPorts { get; set; } = -1;

        /// <summary>
        /// Gets or sets the maximum input devices.
        /// </summary>
        /// <value>
        /// The maximum input devices.
        /// </value>
        public int MaxInputDevices { get; set; } = -1;

        /// <summary>
        /// Gets or sets the maximum instances per input device.
        /// </summary>
        /// <value>
        /// The maximum instances per input device.
        /// </value>
        public int MaxInstanceInputDevice { get; set; } = -1;

        /// <summary>
        /// Gets or sets the maximum areas.
        /// </summary>
        /// <value>
        /// The maximum areas.
        /// </value>
        public int MaxAreas { get; set; } = -1;

        /// <summary>
        /// Setting the flag first pushes it to the form, when one exists, and then stores it;
        /// reading returns the stored field and never asks the form.
        /// </summary>
        public bool Enable301_302
        {
            get => _enable301_302;
            set
            {
                if (_myForm != null)
                    _myForm.SetEnable301_302(value);
                _enable301_302 = value;
            }
        }
        /// <summary>
        /// Same pattern as Enable301_302. The XBL and XML builders read this flag when they run, so
        /// a change affects the next output, and port parsing reads it too, so set it before
        /// ParseProtocolXML.
        /// </summary>
        public bool EnableRtFeatures
        {
            get => _enableRtFeatures;
            set
            {
                if (_myForm != null)
                    _myForm.SetEnableRtFeatures(value);
                _enableRtFeatures = value;
            }
        }

        /// <summary>
        /// Occurs when [update need save].
        /// </summary>
        public event EventHandler UpdateNeedSave;

        /// <summary>
        /// Occurs when [update signals grid view].
        /// </summary>
        public event EventHandler UpdateSignalsGridView;

        /// <summary>
        /// Port and object lists are created before the form, so a new form is built with a port
        /// count of zero. AreasList, NodesList and the enabled lists stay null until parsing or
        /// mounting fills them.
        /// </summary>
        public ExternalDali(Internal_Protocol internalProtocol, bool initializeForm = true, bool enable301_302 =true, bool enableRtFeatures = true)
        {
            PortsList = new List<DaliPort>();
            DlObjects = new List<DaliObject>();
            // With initializeForm false no form exists; the form calls are skipped here and later
            // in the flag setters, until GetMyForm creates one.
            if (initializeForm)
            {
                _myForm = new frmExternalDali(PortsList.Count);
                _myForm.SetEnable301_302(enable301_302);
                _myForm.SetEnableRtFeatures(enableRtFeatures);
            }
            _internalProtocol = internalProtocol;

            // Columns are created here so that GetExternalCols can hand them out without any
            // further setup call.
            InitializeDataColumns();
        }

        /// <summary>
        /// Updates the project license.
        /// </summary>
        /// <param name="licenseValue">The license value.</param>
        internal void UpdateProjectLicense(int licenseValue)
        {
            // Only MaxObjects, MaxPorts and MaxAreas depend on the license value. For -1 the area
            // limit is not set and keeps its earlier value, -1 on a fresh instance. Any value
            // other than -1, 64 or 128 falls to the default case, which gives the same limits as
            // 64: one port and 16 areas.
            switch (licenseValue)
            {
                case -1: // Dev License
                    MaxObjects = 10000;
                    MaxPorts = 2;
                    break;
                case 64:
                    MaxObjects = 10000;
                    MaxPorts = 1;
                    MaxAreas = 16;
                    break;
                case 128:
                    MaxObjects = 10000;
                    MaxPorts = 2;
                    MaxAreas = 32;
                    break;
                default:
                    MaxObjects = 10000;
                    MaxPorts = 1;
                    MaxAreas = 16;
                    break;
            }
            // These three limits are the same for every license value. CheckObjectsAfterXblActions
            // multiplies MaxInputDevices by MaxInstanceInputDevice to get the per-port instance
            // limit, 64 × 4 = 256.
            MaxECG = 64;
            MaxInputDevices = 64;
            MaxInstanceInputDevice = 4;
        }

        /// <summary>
        /// Gets my form.
        /// </summary>
        /// <returns></returns>
        public override System.Windows.Forms.Form GetMyForm()
        {
            // A new form replaces any earlier one on every call, so later Enable301_302 or
            // EnableRtFeatures changes reach only the newest form; it is built with the current
            // port count.
            _myForm = new frmExternalDali(PortsList.Count);
            return _myForm;
        }

        /// <summary>
        /// Gets my columns.
        /// </summary>
        /// <returns></returns>
        public override List<DataGridViewColumn> GetExternalCols()
        {
            // The list is new on each call, but the four column objects in it are the same ones
            // each time.
            return new List<DataGridViewColumn>()
            {
                ch_index, ch_port, ch_ecg, ch_triggerPoll
            };
        }

        /// <summary>
        /// Initializes the data columns.
        /// </summary>
        public void InitializeDataColumns()
        {
            // One text-box cell object serves as CellTemplate for all four columns; DataGridView
            // clones the template when it creates cells, so the columns do not share cell values.
            DataGridViewCell templateTextBoxCell = new DataGridViewTextBoxCell();
            // The index column is read-only, hidden, typed as UInt32 and sorted automatically;
            // SortByNumber reports this column as the one to sort numerically.
            ch_index = new DataGridViewColumn
            {
                Name = Properties.Resources.dl_index,
                ReadOnly = true,
                Width = 55,
                ValueType = typeof(UInt32),
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = templateTextBoxCell,
                ToolTipText = Properties.Resources.dl_indexTooltip,
            };

            // Port, unit and trigger columns set no ValueType; PopulateRow fills them with text
            // and makes each cell read-only itself.
            ch_port = new DataGridViewColumn()
            {
                Name = Properties.Resources.dl_port,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = templateTextBoxCell,
                ToolTipText = Properties.Resources.dl_portTooltip,
            };

            ch_ecg = new DataGridViewColumn
            {
                Name = Properties.Resources.dl_unit,
                Width = 110,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = templateTextBoxCell,
                ToolTipText = Properties.Resources.dl_unitTooltip,
            };

            ch_triggerPoll = new DataGridViewColumn
            {
                Name = Properties.Resources.dl_trigger,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = templateTextBoxCell,
                ToolTipText = Properties.Resources.dl_triggerTooltip,
            };
        }

        /// <summary>
        /// Checks the value of this excel row.
        /// </summary>
        /// <param name="tempRow">The temporary row.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            // A row must have exactly ColumnsCount + 4 cells, 4 + 4 = 8 with the default, the same
            // as the eight positions _COL_INDEX to _COL_INSTANCE. Any other count returns ERROR
            // with an empty message.
            errorMessage = "";
            if (tempRow.Cells.Count != ColumnsCount + 4)
                return RowValidation.ERROR;

            // The first ColumnsCount cells go through CheckAllowedValue, which in this class
            // reports OK for any value, so the loop returns early only if an override rejects a
            // value.
            for (int i = 0; i < ColumnsCount; i++)
            {
                string strValue = tempRow.Cells[i].Value.ToString();
                if (!CheckAllowedValue(i, -1, strValue, out errorMessage, out RowValidation error))
                    return error;
            }

            // The row is turned into a DaliObject by that type's own row constructor and is then
            // matched against the loaded objects.
            DaliObject newObject = new DaliObject(tempRow);

            // The row is accepted only if a loaded object has the same ConfigID, SignalIndex and
            // SignalSpecIndex; port and unit are not compared, so a row that differs only in those
            // still passes.
            if (!DlObjects.Any(x => x.ConfigID == newObject.ConfigID && x.SignalIndex == newObject.SignalIndex && x.SignalSpecIndex == newObject.SignalSpecIndex))
            {
                errorMessage = Properties.Resources.error_noObjectsSignal;
                return RowValidation.ERROR;
            }

            return RowValidation.OK;
        }

        /// <summary>
        /// Creates the external XBL node.
        /// </summary>
        /// <param name="externalNode">The external node.</param>
        /// <param name="messageError">The message error.</param>
        /// <param name="forcedTag"></param>
        /// <returns></returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag=-1)
        {
            // The root Protocol node is a container without payload, and the Ports node is added
            // to it only when CreatePortsNode returns one.
            messageError = "";
            try
            {
                // Container nodes in this file are made with length 0, null data and true as last
                // argument; leaf nodes carry a byte array, its length and false.
                externalNode = new XblNode((uint)IOTags.Protocol, 0, null, true);

                XblNode portsNode = CreatePortsNode();
                if (portsNode != null)
                    externalNode.Items.Add(portsNode);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception thrown while building the tree is logged, and the caller gets
                // false, a null node and a resource message instead of a partial tree.
                SessionLog.WriteError(ex);
                externalNode = null;
                messageError = Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Creates the ports node.
        /// </summary>
        /// <returns></returns>
        private XblNode CreatePortsNode()
        {
            // Builds one array entry per port in PortsList order, so entry i must match
            // EnabledDLECG[i], EnabledInstances[i] and EnabledAreas[i]. Children are added in the
            // order written below, and optional children are left out instead of written empty.
            XblNode portsNode = new XblNode((uint)IOTags.Ports, 0, null, true);
            // The array is created with one slot per port, and each slot is given its own element
            // list in the loop.
            XblArray rootArray = new XblArray((uint)IOTags.PortArray, 0, null, true, PortsList.Count);
            for (int i = 0; i < PortsList.Count; i++)
            {
                rootArray.Items[i] = new List<XblElement>();

                // BitConverter.GetBytes returns host byte order, so on a little-endian host byte 0
                // is the low byte: a ChannelID of 258 would be written as 2. UpdateOnInit and the
                // short addresses further down are written the same way.
                XblNode ecgChIdNode = new XblNode((uint)IOTags.ChannelID, 1, new byte[] { BitConverter.GetBytes(PortsList[i].ChannelID)[0] }, false);
                rootArray.Items[i].Add(ecgChIdNode);

                // GetBytes of a bool is one byte, 1 for true and 0 for false, so the index 0 takes
                // the whole value.
                XblNode initUpdNode = new XblNode((uint)IOTags.InitialUpdate, 1, new byte[] { BitConverter.GetBytes(PortsList[i].UpdateOnInit)[0] }, false);
                rootArray.Items[i].Add(initUpdNode);

                // The ECG and binary input nodes are added only when their builders return a node;
                // a null result leaves that section out of the entry.
                XblNode ecgNode = CreateECGsNode(i);
                if (ecgNode != null)
                    rootArray.Items[i].Add(ecgNode);

                XblNode binputNode = CreateBinaryInputsXBLNode(i);
                if (binputNode != null)
                    rootArray.Items[i].Add(binputNode);

                // Bus power is written for every port, whether true or false, and
                // CheckPortsInfoFromXBL rejects a port entry that lacks it.
                XblNode busPowerNode = new XblNode((uint)IOTags.BusPower, 1, new byte[] { BitConverter.GetBytes(PortsList[i].PowerBus)[0] }, false);
                rootArray.Items[i].Add(busPowerNode);

                // The fail-safe level is written only when fail-safe is enabled; its length comes
                // from GetBytes, so it follows the property's type and is not fixed at one byte.
                if (PortsList[i].EnabledFailsafe)
                {
                    XblNode failsafeLevelNode = new XblNode((uint)IOTags.FailsafeLevel, (UInt32)BitConverter.GetBytes(PortsList[i].FailSafeLevel).Length,
                        BitConverter.GetBytes(PortsList[i].FailSafeLevel), false);
                    rootArray.Items[i].Add(failsafeLevelNode);
                }

                // COMM_BALLAST is also the default that XML parsing uses when the element is
                // missing, so only other modes get a one-byte node.
                if (PortsList[i].FailSignalMode != DaliFailSignalMode.COMM_BALLAST)
                {
                    XblNode failSignalModeNode = new XblNode((uint)IOTags.FailSignalMode, 1, new byte[] { BitConverter.GetBytes((int)PortsList[i].FailSignalMode)[0] }, false);
                    rootArray.Items[i].Add(failSignalModeNode);
                }
                // An inter-frame time of zero leaves the tag out. Other values are cast to UInt16,
                // so 70000 would wrap to 4464, and then pass through XBLParser.ReverseBytes before
                // being turned into two bytes.
                if (PortsList[i].TimeInterFrame != 0)
                {
                    XblNode timeInterFrameNode = new XblNode((UInt32)IOTags.TimeInterFrame, 2,
                        BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)PortsList[i].TimeInterFrame)), false);
                    rootArray.Items[i].Add(timeInterFrameNode);
                }
                // The port's event, poll and area flags are handed to every instance's
                // ToXBLItemList.
                XblNode instanceNode = CreateInstancesNode(i, PortsList[i].EnableInstEvents, PortsList[i].EnableInstPoll, PortsList[i].AreaConfigEnabled);
                if (instanceNode != null)
                    rootArray.Items[i].Add(instanceNode);
                // The event and poll nodes are written only when the port has enabled instances
                // and the flag is true, so their payload byte is 1 whenever they appear.
                if (EnabledInstances != null && EnabledInstances.Count > 0 && EnabledInstances[i].Count > 0)
                {
                    if (PortsList[i].EnableInstEvents)
                    {
                        XblNode instEventsNode =
                            new XblNode((uint)IOTags.EnableInstEvents, 1,
                                new[] { BitConverter.GetBytes(PortsList[i].EnableInstEvents)[0] }, false);
                        rootArray.Items[i].Add(instEventsNode);
                    }
                    if (PortsList[i].EnableInstPoll)
                    {
                        XblNode instPollNode =
                            new XblNode((uint)IOTags.EnableInstPoll, 1,
                                new[] { BitConverter.GetBytes(PortsList[i].EnableInstPoll)[0] }, false);
                        rootArray.Items[i].Add(instPollNode);
                    }
                }

                // With real-time features off, neither the dimming node nor the area node is
                // written for the port.
                if (EnableRtFeatures)
                {
                    // Added without a null check because CreateDimmingConfigNode always returns a
                    // node, which holds at least the port's own curve even when the port has no
                    // groups.
                    XblNode dimmingCurveGroupsNode = CreateDimmingConfigNode(PortsList[i]);
                    rootArray.Items[i].Add(dimmingCurveGroupsNode);

                    if (PortsList[i].AreaConfigEnabled)
                    {
                        // Areas need both the real-time switch and the port's AreaConfigEnabled
                        // flag, and are skipped when the port's enabled area list is empty.
                        XblNode areasNode = CreateAreasNode(i);
                        if (areasNode != null)
                            rootArray.Items[i].Add(areasNode);
                    }
                }

                // Time between dimm poll cycles
                if (PortsList[i].TimeBetweenPollCycles != 0 && EnableRtFeatures)
                {
                    // Handled like the inter-frame time: a UInt16 cast, then ReverseBytes, then
                    // two bytes. A value of zero, or real-time features off, leaves the tag out.
                    XblNode timeBetweenDimCyclesNode = new XblNode((UInt32)IOTags.TimeBetweenPollCycles, 2,
                        BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)PortsList[i].TimeBetweenPollCycles)), false);
                    rootArray.Items[i].Add(timeBetweenDimCyclesNode);
                }
                // Called once for each entry after its last child has been added, with the entry
                // index, so it sees the entry's full child list.
                XBLParser.UpdateArrayLenghtAndData(ref rootArray, i);
            }
            // When the array has no items, as with an empty PortsList, null is returned and the
            // Protocol node gets no Ports child.
            if (rootArray.Items.Length == 0)
                return null;
            portsNode.Items.Add(rootArray);
            return portsNode;
        }

        /// <summary>
        /// Creates the areas node.
        /// </summary>
        /// <returns></returns>
        private XblNode CreateAreasNode(int portIndex)
        {
            // EnabledAreas must already have an entry for portIndex, which MountEnabledAreasArray
            // adds per port; an empty entry means no Areas node.
            if (EnabledAreas[portIndex].Count == 0)
            {
                return null;
            }

            XblNode areasNode = new XblNode((UInt32)IOTags.Areas, 0, null, true);
            XblArray areasArray = new XblArray((UInt32)IOTags.AreaArray, 0, null, true, EnabledAreas[portIndex].Count);

            for (int i = 0; i < EnabledAreas[portIndex].Count; i++)
            {
                // Each enabled area builds its own element list and is given the enabled objects
                // and the per-port ECG lists, both renumbered by the mount methods.
                areasArray.Items[i] = EnabledAreas[portIndex][i].ToXBLItemList(EnabledDlbjects, EnabledDLECG);
            }

            if (areasArray.Items.Length == 0)
                return null;

            areasNode.Items.Add(areasArray);
            return areasNode;
        }

        /// <summary>
        /// Creates the dimming configuration node.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <returns></returns>
        private XblNode CreateDimmingConfigNode(DaliPort port)
        {
            // Children are tagged by position: the first group in GroupList gets tag 1, the next
            // tag 2, and so on, each holding one curve byte; the port's curve follows under the
            // DimmingCurve tag. With three groups the tags are 1, 2, 3 and then DimmingCurve.
            XblNode dimCurveGroupNode = new XblNode((UInt32)IOTags.DimmingCurveGroup, 0, null, true);
            uint tagId = 1;
            foreach (DaliGroup g in port.GroupList)
            {
                // Convert.ToByte throws OverflowException for a curve value outside 0 to 255, and
                // CreateExternalXBLNode catches that as a build failure.
                byte[] dimmingCurveArray = { Convert.ToByte((int)g.DimmingCurve) };
                XblNode dimmingCurveGroupsNode = new XblNode(tagId, 1, dimmingCurveArray, false);
                tagId++;
                dimCurveGroupNode.Items.Add(dimmingCurveGroupsNode);
            }
            byte[] curveArray = { Convert.ToByte((int)port.DimmingCurve) };
            XblNode dimmingCurvesNode = new XblNode((UInt32)IOTags.DimmingCurve, 1, curveArray, false);
            dimCurveGroupNode.Items.Add(dimmingCurvesNode);

            // Called after the port curve, the last child, is added, so the update covers every
            // group child as well.
            XBLParser.UpdateNodeLenghtAndData(ref dimCurveGroupNode);
            return dimCurveGroupNode;
        }

        /// <summary>
        /// Creates the binary inputs XBL node.
        /// </summary>
        /// <param name="portIndex">Index of the port.</param>
        /// <returns></returns>
        private XblNode CreateBinaryInputsXBLNode(int portIndex)
        {
            // When JalvirixOem.DALIBinaryInputsEnabled is false, null is returned and no port
            // entry gets a binary input section.
            if (!JalvirixOem.DALIBinaryInputsEnabled)
                return null;

            //Create Node: TAG_ProtocolPorts(0x01) > PortArray(0x01) > TAG_BinInputArray(0x04).
            XblNode binInputsNode = new XblNode((UInt32)IOTags.InputsArray, 0, null, true);
            // One array slot for each binary input of the port, in list order.
            XblArray inputsArray = new XblArray((UInt32)IOTags.InputArray, 0, null, true, PortsList[portIndex].BinaryInputs.Count);

            // idGrp rises in step with i, so both always point at the same slot.
            int idGrp = 0;
            //For each BinInput in the list.
            for (int i = 0; i < PortsList[portIndex].BinaryInputs.Count; i++)
            {
                inputsArray.Items[idGrp] = new List<XblElement>();
                //Create Node: If Values > 0:
                // TAG_ProtocolPorts(0x01) > PortArray(0x01) > BinInputArray(0x04) > BinInputConfig(0x1) or variations.
                byte[] valuesArray = PortsList[portIndex].BinaryInputs[i].GetBinaryConfigXBLArray();
                // The input supplies its own config bytes, and their count becomes the node
                // length. UpdateBIConfigFromXBL reads the same payload back at fixed offsets 0 to
                // 15.
                XblNode configNode = new XblNode((UInt32)IOTags.Config, (UInt32)valuesArray.Length, valuesArray, false);
                inputsArray.Items[idGrp].Add(configNode);

                //Create Node: Sub Node for External IDs
                // TAG_ProtocolPorts(0x01) > PortArray(0x01) > BinInputArray(0x04) > ExternalIDs (0x02).
                XblNode externalIdsNode = CreateBinInputsExternalIDsNode(portIndex, i);
                if (externalIdsNode != null)
                    inputsArray.Items[idGrp].Add(externalIdsNode);

                //Create Node: Sub Node for Conversions
                // TAG_ProtocolPorts(0x01) > PortArray(0x01) > BinInputArray(0x04) > Conversions (0x03).
                XblNode conversionIdsNode = CreateBinInputsConversionsXBLNode(portIndex, i);
                if (conversionIdsNode != null)
                    inputsArray.Items[idGrp].Add(conversionIdsNode);

                idGrp++;
                //Algorithm to arrange Array nodes.
                XBLParser.UpdateArrayLenghtAndData(ref inputsArray, i);
            }
            // Unlike the ECG builder, this returns a node even for a port with no binary inputs,
            // so the section then holds an empty array.
            binInputsNode.Items.Add(inputsArray);
            return binInputsNode;
        }

        /// <summary>
        /// Creates the ECGs node.
        /// </summary>
        /// <param name="portID">The port identifier.</param>
        /// <returns></returns>
        private XblNode CreateECGsNode(int portID)
        {
            // portID indexes EnabledDLECG, so MountEnabledECGArray must already have run; a port
            // without enabled gear gets no ECG section.
            if (EnabledDLECG[portID].Count == 0)
            {
                return null;
            }
            //Create Node: TAG_ProtocolPorts(0x01) > PortArray(0x01) > TAG_ECGArray(0x03).
            XblNode ecgsNode = new XblNode((UInt32)IOTags.Ecgs, 0, null, true);
            XblArray ecgArray = new XblArray((UInt32)IOTags.EcgArray, 0, null, true, EnabledDLECG[portID].Count);

            // idEcg rises in step with i, so both point at the same slot.
            int idEcg = 0;
            for (int i = 0; i < EnabledDLECG[portID].Count; i++)
            {
                ecgArray.Items[idEcg] = new List<XblElement>();

                // With real-time features on, a device-type node carries the main and extra types;
                // with them off, a single EcgType byte is written. Neither is written when the
                // type maps to -1.
                if (EnableRtFeatures)
                {
                    //Create Node: TAG_ProtocolPorts(0x01) > PortArray(0x01) > TAG_ECGArray(0x03) > EcgDeviceType(0x01).
                    XblNode deviceTypeNode = CreateDeviceTypeXBLNode(EnabledDLECG[portID][i]);
                    if (deviceTypeNode != null)
                        ecgArray.Items[idEcg].Add(deviceTypeNode);
                }
                else
                {
                    // GetEcgTypeXblValue returns -1 for types with no XBL value; that case adds no
                    // type node to the entry.
                    int ecgTypeValue = JalvirixDali.GetEcgTypeXblValue(EnabledDLECG[portID][i].Type);
                    if (ecgTypeValue != -1)
                    {
                        byte[] typeArray = { BitConverter.GetBytes(ecgTypeValue)[0] };
                        XblNode ecgTypeNode = new XblNode((UInt32)IOTags.EcgType, 1, typeArray, false);
                        ecgArray.Items[idEcg].Add(ecgTypeNode);
                    }
                }

                //Create Node: TAG_ProtocolPorts(0x01) > PortArray(0x01) > TAG_ECGArray(0x03) > DALIShortAddr (0x02).
                byte[] shortAddrArray = { BitConverter.GetBytes(EnabledDLECG[portID][i].ShortAddress)[0] };
                // The short address goes out as its low byte; CheckCGInfoFromXBL requires this tag
                // in every ECG entry read back.
                XblNode shortAddrNode = new XblNode((UInt32)IOTags.ShortAddress, 1, shortAddrArray, false);
                ecgArray.Items[idEcg].Add(shortAddrNode);

                //Create Node: ExternalIDs: External values sent/received.
                XblNode externalIdsNode = CreateExternalIDsXBLNode(portID, i);
                if (externalIdsNode != null)
                    ecgArray.Items[idEcg].Add(externalIdsNode);

                //Create Node: Conversion: Add what Conversions were applied to this ECG and its physical attributes.
                XblNode conversionsNode = CreateConversionsXBLNode(portID, i);
                if (conversionsNode != null)
                    ecgArray.Items[idEcg].Add(conversionsNode);

                if (EnableRtFeatures)
                {
                    //Create Node: TAG_ProtocolPorts(0x01) > PortArray(0x01) > TAG_ECGArray(0x03) > EcgDimmingCurve (0x05).
                    byte[] dimmingArray = { Convert.ToByte((int)EnabledDLECG[portID][i].DimmingCurve) };
                    // Per-gear dimming curve as one byte; Convert.ToByte throws for values outside
                    // 0 to 255.
                    XblNode dimmingNode = new XblNode((uint)IOTags.EcgDimmingCurve, 1, dimmingArray, false);
                    ecgArray.Items[idEcg].Add(dimmingNode);

                    // A colour-type byte is added for colour gear, or for gear whose
                    // AdditionalTypes has the colour type key, even if it maps to false.
                    if (EnabledDLECG[portID][i].Type == DaliTypeEcg.COLOUR
                        || EnabledDLECG[portID][i].AdditionalTypes.ContainsKey(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.COLOUR)))
                    {
                        //Create Node: TAG_ProtocolPorts(0x01) > PortArray(0x01) > TAG_ECGArray(0x03) > EcgColourType (0x06).
                        byte[] colourTypeArray = { BitConverter.GetBytes(JalvirixDali.GetColourTypeFeature(EnabledDLECG[portID][i].ColourType))[0] };
                        // The colour type byte is the low byte of GetColourTypeFeature's result
                        // for the gear's colour type.
                        XblNode colourTypeNode = new XblNode((uint)IOTags.EcgColourType, 1, colourTypeArray, false);
                        ecgArray.Items[idEcg].Add(colourTypeNode);
                    }
                }
                idEcg++;
            }
            ecgsNode.Items.Add(ecgArray);

            return ecgsNode;
        }

        /// <summary>
        /// Creates the device type XBL node.
        /// </summary>
        /// <param name="ecg">The ecg.</param>
        /// <returns></returns>
        private XblNode CreateDeviceTypeXBLNode(DaliEcg ecg)
        {
            // Payload layout: a count byte, the main type byte, then one byte per extra type
            // flagged true. With two true extras the node is 4 bytes: 3, main type, first extra,
            // second extra, since the count is nodeLength - 1.
            if (JalvirixDali.GetEcgTypeXblValue(ecg.Type) == -1)
                return null;

            // Extras mapped to false are left out of both the length and the payload, so the two
            // Where calls must use the same condition.
            int nodeLength = 2 + ecg.AdditionalTypes.Where(x => x.Value).Count();
            var bytes = new byte[nodeLength];

            int b = 0;
            // BlockCopy of one byte from GetBytes takes the low byte on a little-endian host, so
            // counts and types above 255 do not fit.
            Buffer.BlockCopy(BitConverter.GetBytes((nodeLength - 1)), 0, bytes, b, 1);
            b++;
            Buffer.BlockCopy(BitConverter.GetBytes(JalvirixDali.GetEcgTypeXblValue(ecg.Type)), 0, bytes, b, 1);
            b++;
            // The order in which AdditionalTypes enumerates sets the order of the extra type
            // bytes.
            foreach (var type in ecg.AdditionalTypes.Where(x => x.Value))
            {
                Buffer.BlockCopy(BitConverter.GetBytes(type.Key), 0, bytes, b, 1);
                b++;
            }
            return new XblNode((uint)IOTags.EcgDeviceType, (uint)nodeLength, bytes, false);
        }

        /// <summary>
        /// Creates the instances node.
        /// </summary>
        /// <param name="portID">The port ID.</param>
        /// <param name="insEvents">if set to <c>true</c> [ins events].</param>
        /// <param name="instPoll">if set to <c>true</c> [inst poll].</param>
        /// <param name="areaEnabled">if set to <c>true</c> [area enabled].</param>
        /// <returns></returns>
        private XblNode CreateInstancesNode(int portID, bool insEvents, bool instPoll, bool areaEnabled)
        {
            // Returns null when the lists were never mounted, are empty, or the port has no
            // enabled instances; once mounted, portID must lie inside the list.
            if (EnabledInstances == null || EnabledInstances.Count == 0 || EnabledInstances[portID].Count == 0)
                return null;

            XblNode instancesNode = new XblNode((uint)IOTags.Instances, 0, null, true);
            XblArray instancesArray = new XblArray((uint)IOTags.Instance, 0, null, true, EnabledInstances[portID].Count);
            for (int i = 0; i < EnabledInstances[portID].Count; i++)
            {
                // Each instance builds its own element list and is given its port and position,
                // the enabled objects, the port flags, the ECG lists and the real-time switch.
                instancesArray.Items[i] = EnabledInstances[portID][i].ToXBLItemList(portID, i, EnabledDlbjects, insEvents, instPoll, areaEnabled, EnabledDLECG, EnableRtFeatures);
            }
            instancesNode.Items.Add(instancesArray);
            return instancesNode;
        }


        /// <summary>
        /// Creates the external i ds XBL node.
        /// </summary>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="ecgIndex">Index of the ecg.</param>
        /// <returns></returns>
        private XblNode CreateExternalIDsXBLNode(int portIndex, int ecgIndex)
        {
            // Objects for this gear position are sorted by SignalIndex, so the child nodes come
            // out in ascending signal order.
            List<DaliObject> enabledSignals = JalvirixDali.GetSignalsInUnit(portIndex, EnabledDlbjects, ecgIndex);
            //Ascending order
            enabledSignals = enabledSignals.OrderBy(x => x.SignalIndex).ToList();
            XblNode externalIdsNode = new XblNode((uint)IOTags.ExternalIDs, 0, null, true);
            for (int i = 0; i < enabledSignals.Count; i++)
            {
                byte[] externalIDsArray = JalvirixBinaryOps.GetExternalIdBytes(enabledSignals[i].ExternalID, enabledSignals[i].UseLinkTable);
                // Several signal indexes can map to one node number; the first object in
                // SignalIndex order adds the child, and later objects with the same number are
                // skipped.
                int signalNodeNumber = JalvirixDali.GetSignalNodeNumber(enabledSignals[i].SignalIndex);
                bool found = false;
                foreach (XblElement item in externalIdsNode.Items)
                {
                    if (item.tagId == signalNodeNumber)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    XblNode signalNode = new XblNode((uint)signalNodeNumber, (uint)externalIDsArray.Length, externalIDsArray, false);
                    externalIdsNode.Items.Add(signalNode);
                }
                // Called after every object, whether or not it added a child, so the container
                // stays up to date after the last one.
                XBLParser.UpdateNodeLenghtAndData(ref externalIdsNode);
            }
            // No matching objects, or none that added a child, gives null, and the caller then
            // adds no External IDs node.
            if (externalIdsNode.Items.Count == 0)
                return null;
            return externalIdsNode;
        }

        /// <summary>
        /// Creates the bin inputs external i ds node.
        /// </summary>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="biIndex">Index of the bi.</param>
        /// <returns></returns>
        private XblNode CreateBinInputsExternalIDsNode(int portIndex, int biIndex)
        {
            // Same scheme as CreateExternalIDsXBLNode, but the objects come from
            // GetSignalsBinInput for binary input biIndex and the container uses the
            // BinInputExternalIDs tag.
            List<DaliObject> enabledSignals = JalvirixDali.GetSignalsBinInput(portIndex, EnabledDlbjects, biIndex);
            //Ascending order
            enabledSignals = enabledSignals.OrderBy(x => x.SignalIndex).ToList();
            XblNode externalIdsNode = new XblNode((uint)IOTags.BinInputExternalIDs, 0, null, true);
            for (int i = 0; i < enabledSignals.Count; i++)
            {
                byte[] externalIDsArray = JalvirixBinaryOps.GetExternalIdBytes(enabledSignals[i].ExternalID, enabledSignals[i].UseLinkTable);
                int signalNodeNumber = JalvirixDali.GetSignalNodeNumber(enabledSignals[i].SignalIndex);
                bool found = false;
                foreach (XblElement item in externalIdsNode.Items)
                {
                    if (item.tagId == signalNodeNumber)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    XblNode signalNode = new XblNode((uint)signalNodeNumber, (uint)externalIDsArray.Length, externalIDsArray, false);
                    externalIdsNode.Items.Add(signalNode);
                }
                XBLParser.UpdateNodeLenghtAndData(ref externalIdsNode);
            }
            if (externalIdsNode.Items.Count == 0)
                return null;
            return externalIdsNode;
        }

        /// <summary>
        /// Creates the conversions XBL node.
        /// </summary>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="ecgIndex">Index of the ecg.</param>
        /// <returns></returns>
        private XblNode CreateConversionsXBLNode(int portIndex, int ecgIndex)
        {
            // Same lookup, ordering and first-wins rule as the external ID builder; the payload is
            // one byte, the object's ConversionID set earlier by CreateConversionsTable.
            List<DaliObject> enabledSignals = JalvirixDali.GetSignalsInUnit(portIndex, EnabledDlbjects, ecgIndex);
            //Ascending order
            enabledSignals = enabledSignals.OrderBy(x => x.SignalIndex).ToList();
            XblNode conversionsNode = new XblNode((uint)IOTags.Conversions, 0, null, true);
            for (int i = 0; i < enabledSignals.Count; i++)
            {
                // A conversion ID of 255 means no conversion
                if (enabledSignals[i].ConversionID != 255)
                {
                    // GetBytes of the ID keeps only its low byte here, so the ID must fit in one
                    // byte.
                    byte[] conversionsArray = { BitConverter.GetBytes(enabledSignals[i].ConversionID)[0] };
                    int signalNodeNumber = JalvirixDali.GetSignalNodeNumber(enabledSignals[i].SignalIndex);
                    bool found = false;
                    foreach (XblElement item in conversionsNode.Items)
                    {
                        if (item.tagId == signalNodeNumber)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        XblNode signalConversionNode = new XblNode((uint)signalNodeNumber, (uint)conversionsArray.Length, conversionsArray, false);
                        conversionsNode.Items.Add(signalConversionNode);

                    }
                    XBLParser.UpdateNodeLenghtAndData(ref conversionsNode);
                }
            }
            // Objects that all have 255 produce no children, and then no Conversions node is
            // returned.
            if (conversionsNode.Items.Count == 0)
                return null;
            return conversionsNode;
        }

        /// <summary>
        /// Checks the objects after XBL actions.
        /// </summary>
        /// <param name="messageError">The message error.</param>
        /// <returns></returns>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            // The limits are checked only once MaxPorts has been set, which UpdateProjectLicense
            // does; with MaxPorts still -1 the method returns true at once. The mounted lists must
            // not be null when limits apply.
            if (MaxPorts != -1)
            {
                // Each mounted list has one entry per port, so their counts are port counts and
                // are compared with MaxPorts.
                if (EnabledDLECG.Count > MaxPorts || EnabledInstances.Count > MaxPorts)
                {
                    messageError = "The num of Ports for XBL creation are incorrect";
                    return false;
                }
                foreach (var ecgPort in EnabledDLECG)
                {
                    // With MaxECG 64, a port with 65 enabled gear entries fails.
                    if (ecgPort.Count > MaxECG)
                    {
                        messageError = "The num of enabled ECGs for XBL creation are incorrect";
                        return false;
                    }
                }
                foreach (var instPort in EnabledInstances)
                {
                    // The instance limit per port is MaxInputDevices × MaxInstanceInputDevice;
                    // with the values from UpdateProjectLicense that is 64 × 4 = 256, so 257
                    // instances on one port fail.
                    if (instPort.Count > MaxInputDevices * MaxInstanceInputDevice)
                    {
                        messageError = "The num of enabled Instance for XBL creation are incorrect";
                        return false;
                    }
                }
                if (EnabledAreas.Count > MaxAreas)
                {
                    messageError = "The num of enabled Areas for XBL creation are incorrect";
                    return false;
                }
            }
            messageError = "";
            return true;
        }

        /// <summary>
        /// Creates the bin inputs conversions XBL node.
        /// </summary>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="biIndex">Index of the bi.</param>
        /// <returns></returns>
        private XblNode CreateBinInputsConversionsXBLNode(int portIndex, int biIndex)
        {
            // Binary input counterpart of CreateConversionsXBLNode, keyed by biIndex and using the
            // BinInputConversions tag.
            List<DaliObject> enabledSignals = JalvirixDali.GetSignalsBinInput(portIndex, EnabledDlbjects, biIndex);
            //Ascending order
            enabledSignals = enabledSignals.OrderBy(x => x.SignalIndex).ToList();
            XblNode conversionsNode = new XblNode((uint)IOTags.BinInputConversions, 0, null, true);
            for (int i = 0; i < enabledSignals.Count; i++)
            {
                // A conversion ID of 255 means no conversion
                if (enabledSignals[i].ConversionID != 255)
                {
                    byte[] conversionsArray = { BitConverter.GetBytes(enabledSignals[i].ConversionID)[0] };
                    int signalNodeNumber = JalvirixDali.GetSignalNodeNumber(enabledSignals[i].SignalIndex);
                    bool found = false;
                    foreach (XblElement item in conversionsNode.Items)
                    {
                        if (item.tagId == signalNodeNumber)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        XblNode signalConversionNode = new XblNode((uint)signalNodeNumber, (uint)conversionsArray.Length, conversionsArray, false);
                        conversionsNode.Items.Add(signalConversionNode);
                    }

                    XBLParser.UpdateNodeLenghtAndData(ref conversionsNode);
                }
            }
            if (conversionsNode.Items.Count == 0)
                return null;
            return conversionsNode;
        }

        /// <summary>
        /// Mounts the enabled ECG array.
        /// </summary>
        internal void MountEnabledECGArray()
        {
            // Both lists are rebuilt from scratch with one entry per port in PortsList order, so
            // their positions line up with CreatePortsNode's port loop. EnabledDlbjects must be
            // set already, since its objects' InstanceIndex and EcgIndex are changed in place.
            EnabledDLECG = new List<List<DaliEcg>>();
            EnabledInstances = new List<List<DaliInstance>>();
            int lastConfigId = -1;

            for (int i = 0; i < PortsList.Count; i++)
            {
                List<DaliEcg> tempEnabledEcgOnPort = new List<DaliEcg>();
                List<DaliInstance> tempEnabledInstancesOnPort = new List<DaliInstance>();

                for (int j = 0; j < PortsList[i].EcgList.Count; j++)
                {
                    // Gear is kept when it is enabled and its ShortAddress is not -1; -1 is the
                    // value this class checks for to exclude gear.
                    if (PortsList[i].EcgList[j].Enabled && PortsList[i].EcgList[j].ShortAddress != -1)
                    {
                        tempEnabledEcgOnPort.Add(PortsList[i].EcgList[j]);
                    }
                }

                for (int j = 0; j < PortsList[i].InputDeviceList.Count; j++)
                {
                    // Devices with ShortAddress -1 contribute no instances; the device's own
                    // Enabled flag is not checked here, unlike in CheckDaliParams.
                    if (PortsList[i].InputDeviceList[j].ShortAddress != -1)
                    {
                        for (int k = 0; k < PortsList[i].InputDeviceList[j].Instances.Count; k++)
                        {
                            if (PortsList[i].InputDeviceList[j].Instances[k].Enabled)
                            {
                                // An object matches when port, device and instance index agree and
                                // either its ConfigID is above lastConfigId or its SignalIndex is
                                // 5. Matches get the instance's new position, the number of
                                // instances already kept on this port. Example: if the first
                                // device keeps instances 0 and 1, objects of the second device's
                                // instance 0 get position 2.
                                foreach (DaliObject item in EnabledDlbjects.Where(x => x.PortIndex == PortsList[i].Index && x.InputDeviceIndex == PortsList[i].InputDeviceList[j].Idx &&
                                    x.InstanceIndex == PortsList[i].InputDeviceList[j].Instances[k].Index && x.ConfigID > lastConfigId ||
                                    x.PortIndex == PortsList[i].Index && x.InputDeviceIndex == PortsList[i].InputDeviceList[j].Idx && x.InstanceIndex == PortsList[i].InputDeviceList[j].Instances[k].Index && x.SignalIndex == 5).ToList())
                                {
                                    item.InstanceIndex = tempEnabledInstancesOnPort.Count;
                                    lastConfigId = item.ConfigID;
                                }
                                // The stored instance is a new DaliInstance built from the one in
                                // PortsList, with the device's short address and its position on
                                // the port; the PortsList entries keep their own Index values.
                                tempEnabledInstancesOnPort.Add(new DaliInstance(PortsList[i].InputDeviceList[j].Instances[k])
                                {
                                    ShortAddress = PortsList[i].InputDeviceList[j].ShortAddress,
                                    Index = tempEnabledInstancesOnPort.Count

                                });
                            }
                        }
                    }
                }

                // Sorting renumbers objects and entries once more, so the positions set above are
                // only intermediate; the sort methods look objects up by those positions.
                tempEnabledEcgOnPort = SortEnabledECGArray(tempEnabledEcgOnPort, PortsList[i].Index);
                tempEnabledInstancesOnPort = SortEnabledInstancesArray(tempEnabledInstancesOnPort, PortsList[i].Index);
                EnabledDLECG.Add(tempEnabledEcgOnPort);
                EnabledInstances.Add(tempEnabledInstancesOnPort);
            }
        }

        /// <summary>
        /// Mounts the enabled areas array.
        /// </summary>
        public void MountEnabledAreasArray()
        {
            // Rebuilt from scratch on each call; with AreasList null the method returns and
            // EnabledAreas stays an empty list.
            EnabledAreas = new List<List<DaliArea>>();
            int lastConfigId = -1;

            if (AreasList == null)
                return;

            // Reads EnabledInstances, so MountEnabledECGArray must run first; areas are assigned
            // to port i when their PortIndex equals i.
            for (int i = 0; i < PortsList.Count; i++)
            {
                List<DaliArea> tempEnabledAreas = new List<DaliArea>();
                for (int j = 0; j < AreasList.Count; j++)
                {
                    if (AreasList[j].PortIndex == i)
                    {
                        // An area is kept when an enabled instance on any port refers to its Index
                        // and it has at least one group target. IsEnabledDevice uses a similar
                        // rule but reads the instances from PortsList.
                        if (EnabledInstances.Any(x => x.Any(y => y.AreaIndex == AreasList[j].Index)) && AreasList[j].GroupTarget.Count > 0)
                        {
                            // Objects of the area with a ConfigID above lastConfigId take the
                            // area's new position; lastConfigId is carried across areas and ports,
                            // as in MountEnabledECGArray.
                            foreach (DaliObject item in EnabledDlbjects.Where(x => x.PortIndex == AreasList[j].PortIndex && x.AreaIndex == AreasList[j].Index && x.ConfigID > lastConfigId).ToList())
                            {
                                item.AreaIndex = tempEnabledAreas.Count;
                                lastConfigId = item.ConfigID;
                            }
                            // Instances on every port that refer to the area are moved to the same
                            // new position, so instance and object references stay in agreement.
                            foreach (List<DaliInstance> li in EnabledInstances)
                            {
                                foreach (DaliInstance inst in li)
                                {
                                    if (inst.AreaIndex == AreasList[j].Index)
                                    {
                                        inst.AreaIndex = tempEnabledAreas.Count;
                                    }
                                }
                            }

                            DaliArea area = new DaliArea(AreasList[j])
                            {
                                Index = tempEnabledAreas.Count,
                            };
                            tempEnabledAreas.Add(area);
                        }
                        else
                        {
                            // Instances that refer to an area that is not kept are set to
                            // AreaIndex -1.
                            foreach (List<DaliInstance> li in EnabledInstances)
                            {
                                foreach (DaliInstance inst in li)
                                {
                                    if (inst.AreaIndex == AreasList[j].Index)
                                    {
                                        inst.AreaIndex = -1;
                                    }
                                }
                            }
                        }
                    }
                }
                EnabledAreas.Add(tempEnabledAreas);
            }
        }

        /// <summary>
        /// Orders a port's instances by short address, then instance number, and renumbers both the
        /// instances and the port's objects to the new positions. Example: entries at positions 0
        /// (address 5) and 1 (address 2) swap, so objects with InstanceIndex 1 become 0 and those
        /// with 0 become 1.
        /// </summary>
        private List<DaliInstance> SortEnabledInstancesArray(List<DaliInstance> enabledInstancesOnPort, int portIndex)
        {
            enabledInstancesOnPort = enabledInstancesOnPort.OrderBy(x => x.ShortAddress).ThenBy(x => x.InstanceNumber).ToList();
            // Records the ConfigIDs already renumbered. In the swap example, objects moved from 1
            // to 0 would otherwise be moved again when the next entry, whose old Index is 0, is
            // processed.
            List<int> delayConfigIDs = new List<int>();

            for (int j = 0; j < enabledInstancesOnPort.Count; j++)
            {
                foreach (DaliObject item in EnabledDlbjects)
                {
                    // Matching uses the entry's old Index, which is overwritten only after the
                    // inner loop for that entry.
                    if (item.PortIndex == portIndex && item.InstanceIndex == enabledInstancesOnPort[j].Index)
                    {
                        if (delayConfigIDs.Contains(item.ConfigID))
                            continue;
                        item.InstanceIndex = j;
                        delayConfigIDs.Add(item.ConfigID);
                    }
                }
                // After this loop each entry's Index equals its list position, 0 to Count - 1.
                enabledInstancesOnPort[j].Index = j;
            }

            return enabledInstancesOnPort;
        }

        /// <summary>
        /// Sorts the enabled ECG array.
        /// </summary>
        /// <param name="enabledECGOnPort">The enabled ECG on port.</param>
        /// <param name="portIndex">Index of the port.</param>
        private List<DaliEcg> SortEnabledECGArray(List<DaliEcg> enabledECGOnPort, int portIndex)
        {
            // Gear with at least one status object on the port comes first, then gear with any
            // other object, each pass in input order. Gear that no object in EnabledDlbjects
            // refers to is left out of the enabled list.
            List<DaliEcg> enabledECGOrdered = new List<DaliEcg>();
            foreach (DaliEcg ecg in enabledECGOnPort)
            {
                if (EnabledDlbjects.Any(x => x.PortIndex == portIndex && x.EcgIndex == ecg.Index && x.IsStatus))
                {
                    enabledECGOrdered.Add(new DaliEcg(ecg));
                }
            }
            foreach (DaliEcg ecg in enabledECGOnPort)
            {
                // The second pass skips gear already added by the first pass, so no gear appears
                // twice.
                if (EnabledDlbjects.Any(x => x.PortIndex == portIndex && x.EcgIndex == ecg.Index) && !enabledECGOrdered.Any(x => x.Index == ecg.Index))
                {
                    enabledECGOrdered.Add(new DaliEcg(ecg));
                }
            }
            // Same guard as in SortEnabledInstancesArray: an object already moved to position j is
            // not moved again when a later gear's old Index equals j.
            List<int> delayConfigIDs = new List<int>();

            for (int j = 0; j < enabledECGOrdered.Count; j++)
            {
                foreach (DaliObject item in EnabledDlbjects)
                {
                    if (item.PortIndex == portIndex && item.EcgIndex == enabledECGOrdered[j].Index)
                    {
                        if (delayConfigIDs.Contains(item.ConfigID))
                        {
                            continue;
                        }
                        item.EcgIndex = j;
                        delayConfigIDs.Add(item.ConfigID);
                    }
                }
                enabledECGOrdered[j].Index = j;
            }
            return enabledECGOrdered;
        }

        /// <summary>
        /// Creates the conversions table.
        /// </summary>
        /// <param name="mFilters">The m filters.</param>
        /// <param name="mOperations">The m operations.</param>
        /// <param name="activeConversions">The active conversions.</param>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            // Objects with no filters and no operations keep 255; the others get the ID that
            // CreateConversionList returns for their filter and operation lists, with
            // activeConversions passed along.
            for (int i = 0; i < EnabledDlbjects.Count; i++)
            {
                int conversionID = 255;
                if (EnabledDlbjects[i].FilterIDs.Count > 0 || EnabledDlbjects[i].OperationIDs.Count > 0)
                {
                    conversionID = JalvirixConversion.CreateConversionList(EnabledDlbjects[i].FilterIDs, EnabledDlbjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }
                // Each entry is replaced by a new DaliObject that carries the ID, and the ID is
                // cast to short.
                DaliObject tempObj = new DaliObject(EnabledDlbjects[i])
                {
                    ConversionID = (short)conversionID
                };
                EnabledDlbjects[i] = tempObj;
            }
        }

        /// <summary>
        /// Updates the parameters from XBL.
        /// </summary>
        /// <param name="daliXBL">The dali XBL.</param>
        internal void UpdateParametersFromXBL(XblNode daliXBL)
        {
            // Only Ports children are read back, and from them only the binary input configs
            // change this object.
            foreach (XblElement element in daliXBL.Items)
            {
                if (element.tagId == (uint)IOTags.Ports)
                {
                    XblNode portNode = (XblNode)element;
                    ExtractPortsInfoFromXBL(portNode);
                }
            }
        }

        /// <summary>
        /// Extracts the ports information from XBL.
        /// </summary>
        /// <param name="portsNode">The ports node.</param>
        private void ExtractPortsInfoFromXBL(XblNode portsNode)
        {
            // The first child of the Ports node is cast to the port array, as CreatePortsNode
            // writes it; array position j is used as the index into PortsList.
            XblArray portArray = (XblArray)portsNode.Items[0];
            for (int j = 0; j < portArray.Items.Count(); j++)
            {
                foreach (XblElement element in portArray.Items[j])
                {
                    if (element is XblNode node)
                        switch (node.tagId)
                        {
                            case (uint)IOTags.InputsArray:
                                ExtractBIInfoFromXBL(j, node);
                                break;
                        }
                }
            }
        }

        /// <summary>
        /// Extracts the bi information from XBL.
        /// </summary>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="allBiNode">All bi node.</param>
        private void ExtractBIInfoFromXBL(int portIndex, XblNode allBiNode)
        {
            XblArray binArray = (XblArray)allBiNode.Items[0];
            for (int i = 0; i < binArray.Items.Count(); i++)
            {
                foreach (XblElement element in binArray.Items[i])
                {
                    if (element.tagId == (uint)IOTags.Config)
                        UpdateBIConfigFromXBL(portIndex, i, element.rawContent);
                }
            }
        }

        /// <summary>
        /// Updates the bi configuration from XBL.
        /// </summary>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="binInputndex">The bin inputndex.</param>
        /// <param name="rawContent">Content of the raw.</param>
        private void UpdateBIConfigFromXBL(int portIndex, int binInputndex, byte[] rawContent)
        {
            // Reads a fixed layout: byte 0 working mode, 1 switch mode, 2 to 5 level as a float, 6
            // scene, 7 cyclic flag, 8 and 9 cyclic time, 10 dimmer mode, 11 and 12 time, 13 target
            // mode, 14 group index, 15 short address, 16 bytes in all.
            try
            {
                // Works on a new DaliBinaryInput built from the current one and stores it only
                // after every field has been read, so a payload that ends early leaves the old
                // input in place.
                DaliBinaryInput bi = new DaliBinaryInput(PortsList[portIndex].BinaryInputs[binInputndex], false);
                byte[] tempByte = new byte[1];
                Buffer.BlockCopy(rawContent, 0, tempByte, 0, 1);
                bi.WorkingMode = (DaliBiMode)Convert.ToInt32(tempByte[0]);
                tempByte = new byte[1];
                Buffer.BlockCopy(rawContent, 1, tempByte, 0, 1);
                bi.SwitchMode = (DaliBiSwitchMode)Convert.ToInt32(tempByte[0]);
                tempByte = new byte[4];
                Buffer.BlockCopy(rawContent, 2, tempByte, 0, 4);
                // BitConverter reads the float and both UInt16 fields in host byte order, with no
                // swap.
                bi.Level = BitConverter.ToSingle(tempByte, 0);
                tempByte = new byte[1];
                Buffer.BlockCopy(rawContent, 6, tempByte, 0, 1);
                bi.Scene = Convert.ToInt32(tempByte[0]);
                tempByte = new byte[1];
                Buffer.BlockCopy(rawContent, 7, tempByte, 0, 1);
                // Convert.ToBoolean of a byte is true for any value other than zero.
                bi.CyclicSending = Convert.ToBoolean(tempByte[0]);
                tempByte = new byte[2];
                Buffer.BlockCopy(rawContent, 8, tempByte, 0, 2);
                bi.CyclicTime = BitConverter.ToUInt16(tempByte, 0);
                tempByte = new byte[1];
                Buffer.BlockCopy(rawContent, 10, tempByte, 0, 1);
                bi.DimmerMode = (DaliBiDimmerMode)Convert.ToInt32(tempByte[0]);
                tempByte = new byte[2];
                Buffer.BlockCopy(rawContent, 11, tempByte, 0, 2);
                bi.Time = BitConverter.ToUInt16(tempByte, 0);
                tempByte = new byte[1];
                Buffer.BlockCopy(rawContent, 13, tempByte, 0, 1);
                bi.TargetMode = (DaliBiTarget)Convert.ToInt32(tempByte[0]);
                tempByte = new byte[1];
                Buffer.BlockCopy(rawContent, 14, tempByte, 0, 1);
                bi.GroupIndex = Convert.ToInt32(tempByte[0]);
                tempByte = new byte[1];
                Buffer.BlockCopy(rawContent, 15, tempByte, 0, 1);
                bi.ShortAddress = Convert.ToInt32(tempByte[0]);
                PortsList[portIndex].BinaryInputs[binInputndex] = bi;
            }
            catch (Exception e)
            {
                // Failures, such as a payload under 16 bytes or an index outside the port's
                // inputs, are logged with the stack trace and leave the input unchanged.
                SessionLog.WriteError("Unable to UpdateBIConfigFromXBL. " + e.StackTrace);
            }
        }

        /// <summary>
        /// Parses the protocol XML.
        /// </summary>
        /// <param name="node">The node.</param>
        internal void ParseProtocolXML(XmlNode node)
        {
            // Order matters: defaultECG is parsed first because every port's ECGs are built from
            // it. Signals are appended to the existing DlObjects, not put in place of them.
            XmlNode auxNode;

            auxNode = node.SelectSingleNode("DefaultECGParams");
            defaultECG = new DaliEcg(auxNode, null);

            auxNode = node.SelectSingleNode("PortList");
            // Port parsing reads EnableRtFeatures for the ECGs and the default binary inputs, so
            // the flag must hold its final value before this call.
            PortsList = ParseDaliPortsFromXML(auxNode, defaultECG);

            auxNode = node.SelectSingleNode("Nodes");
            NodesList = ParseNodesTreeView(auxNode);

            auxNode = node.SelectSingleNode("AreaList");
            AreasList = ParseDaliAreasFromXML(auxNode);

            auxNode = node.SelectSingleNode("Signals");
            // A missing Signals element leaves DlObjects unchanged.
            ParseDaliObjectsFromXML(auxNode);
        }

        /// <summary>
        /// Parses the dl objects from XML.
        /// </summary>
        /// <param name="node">The node.</param>
        private void ParseDaliObjectsFromXML(XmlNode node)
        {
            if (node == null)
                return;
            foreach (XmlNode signal in node.SelectNodes("Signal"))
            {
                DlObjects.Add(new DaliObject(signal));
            }
        }

        /// <summary>
        /// Checks the dali parameters.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="enabledObjects"></param>
        /// <returns></returns>
        internal bool CheckDaliParams(out string errorMessage, List<DaliObject> enabledObjects)
        {
            // Only enabled input devices with an address are checked. In any one device, more than
            // 10 enabled instances with a number set, or any with resolution outside 1 to 16,
            // fails with a resource message; 11 instances fail, as does resolution 0 or 17.
            errorMessage = "";
            for (int i = 0; i < PortsList.Count; i++)
            {
                var instInpDevices = from x in PortsList[i].InputDeviceList where x.Enabled && x.ShortAddress != -1 select x;
                foreach (DaliInputDevice item in instInpDevices)
                {
                    // Instances with InstanceNumber -1 count toward neither limit.
                    var instances = (from x in item.Instances where x.Enabled && x.InstanceNumber != -1 select x).ToList();
                    if (instances.Count > 10)
                    {
                        errorMessage = Properties.Resources.check_inst_invalidInstCount;
                        return false;
                    }
                    if (instances.Any(x => x.Resolution < 1 || x.Resolution > 16))
                    {
                        errorMessage = Properties.Resources.check_inst_invalidResolution;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when a warning exists, with its message, and false when there is none.
        /// Checks run in order and the first hit wins: an instance targeting gear missing from its
        /// target port, a group curve mismatch, changed instances, changed gear.
        /// </summary>
        internal bool CheckDALIParametersCommissioning(out string warningMessage)
        {
            warningMessage = "";
            // Builds local enabled lists, so the stored EnabledDLECG and EnabledInstances stay as
            // they are; objects in EnabledDlbjects still get their InstanceIndex changed by the
            // call.
            List<List<DaliEcg>> enabledDLECG = new List<List<DaliEcg>>();
            List<List<DaliInstance>> enabledInstances = new List<List<DaliInstance>>();

            MountEcgInstanceEnabledArray(enabledDLECG, enabledInstances);
            // Check if there is an Instance associated with
            // a short address from an ECG that is not in this port, trigger warning and return.
            foreach (List<DaliInstance> inst in enabledInstances)
            {
                foreach (DaliInstance instance in inst)
                {
                    // Applies to instances with an application controller whose binary input
                    // targets an ECG; the enabled gear of TargetPortIndex in the local list must
                    // contain that short address.
                    if (instance.AppControllerEnabled && enabledDLECG.Count > 0
                        && instance.BinaryInput.TargetMode == DaliBiTarget.ECG &&
                        !enabledDLECG[instance.BinaryInput.TargetPortIndex].Exists(x => x.ShortAddress == instance.BinaryInput.ShortAddress))
                    {
                        warningMessage = Properties.Resources.warning_instanceShortAddress;
                        return true;
                    }
                }
            }

            // Check if there is a Group whose dimmingCurve is different
            // from that which is in the ECG which belongs.
            if (!CheckGroupsDimmingCurve())
            {
                warningMessage = Properties.Resources.warning_commissionigChanges;
                return true;
            }

            // If the instances have been modified since the last time it
            // was sent to XBL
            if (PortsList.Any(x => x.InputDeviceList.Any( y => y.Instances.Any(z => z.ModifiedToSend))))
            {
                warningMessage = Properties.Resources.warning_commissionigChanges;
                return true;
            }

            // If some ECGs have been modified sincethe last time the where sent to XBL
            if (PortsList.Any(x => x.EcgList.Any(y => y.ModifiedToSend)))
            {
                warningMessage = Properties.Resources.warning_commissionigChanges;
                return true;
            }
            return false;
        }

        /// <summary>
        /// False when any ECG, enabled or not, is in a group whose curve differs from the ECG's
        /// own; each entry of the gear's Groups is used as a position in the port's GroupList.
        /// </summary>
        private bool CheckGroupsDimmingCurve()
        {
            foreach (DaliPort port in PortsList)
            {
                foreach (DaliEcg ecg in port.EcgList)
                {
                    foreach (int groupIndex in ecg.Groups)
                    {
                        if (port.GroupList[groupIndex].DimmingCurve != ecg.DimmingCurve)
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Fills the given lists like MountEnabledECGArray but without sorting and without the
        /// ConfigID floor; every object of the device whose InstanceIndex equals the instance's
        /// Index gets the new position.
        /// </summary>
        internal void MountEcgInstanceEnabledArray(List<List<DaliEcg>> enabledDLECG, List<List<DaliInstance>> enabledInstances)
        {
            for (int i = 0; i < PortsList.Count; i++)
            {
                List<DaliEcg> tempEnabledEcgOnPort = new List<DaliEcg>();
                List<DaliInstance> tempEnabledInstancesOnPort = new List<DaliInstance>();

                for (int j = 0; j < PortsList[i].EcgList.Count; j++)
                {
                    if (PortsList[i].EcgList[j].Enabled && PortsList[i].EcgList[j].ShortAddress != -1)
                    {
                        tempEnabledEcgOnPort.Add(PortsList[i].EcgList[j]);
                    }
                }

                for (int j = 0; j < PortsList[i].InputDeviceList.Count; j++)
                {
                    if (PortsList[i].InputDeviceList[j].ShortAddress != -1)
                    {
                        for (int k = 0; k < PortsList[i].InputDeviceList[j].Instances.Count; k++)
                        {
                            if (PortsList[i].InputDeviceList[j].Instances[k].Enabled)
                            {
                                // The object list is fixed with ToList before the loop, while
                                // InstanceIndex values are changed inside it.
                                foreach (DaliObject item in EnabledDlbjects.Where(x => x.PortIndex == PortsList[i].Index && x.InputDeviceIndex == PortsList[i].InputDeviceList[j].Idx).ToList())
                                {
                                    if (item.InstanceIndex == PortsList[i].InputDeviceList[j].Instances[k].Index)
                                    {
                                        item.InstanceIndex = tempEnabledInstancesOnPort.Count;
                                    }
                                }

                                tempEnabledInstancesOnPort.Add(new DaliInstance(PortsList[i].InputDeviceList[j].Instances[k])
                                {
                                    ShortAddress = PortsList[i].InputDeviceList[j].ShortAddress,
                                    Index = tempEnabledInstancesOnPort.Count
                                });


                            }
                        }
                    }
                }

                enabledDLECG.Add(tempEnabledEcgOnPort);
                enabledInstances.Add(tempEnabledInstancesOnPort);
            }

        }

        #region XML
        /// <summary>
        /// Parses the dali ports from XML.
        /// </summary>
        /// <param name="auxNode">The aux node.</param>
        /// <param name="defaultECG">The default ecg.</param>
        /// <returns></returns>
        private List<DaliPort> ParseDaliPortsFromXML(XmlNode auxNode, DaliEcg defaultECG)
        {
            // Index and UpdateOnInit are required, and a missing Index attribute or UpdateOnInit
            // element throws. Other fields fall back to defaults, for example ChannelID equal to
            // Index, fail-safe level 100, inter-frame time 30 and poll cycle time 250.
            List<DaliPort> tempDaliPorts = new List<DaliPort>();
            foreach (XmlNode portNode in auxNode.SelectNodes("Port"))
            {
                DaliPort dp = new DaliPort();
                dp.Index = Convert.ToInt32(portNode.Attributes["Index"].Value);
                dp.ChannelID = XmlUtils.GetAttributeWithDefault(portNode, "ChannelID", dp.Index);
                dp.UpdateOnInit = Convert.ToBoolean(portNode.SelectSingleNode("UpdateOnInit").InnerText.ToString());
                dp.PowerBus = XmlUtils.GetInnerTextWithDefault(portNode, "PowerBus", true);
                dp.FailSafeLevel = XmlUtils.GetInnerTextWithDefault(portNode, "FailSafeLevel", 100);
                dp.EnabledFailsafe = XmlUtils.GetInnerTextWithDefault(portNode, "FailSafeEnabled", false);
                dp.FailSignalMode = (DaliFailSignalMode)XmlUtils.GetInnerTextWithDefault(portNode, "FailSignalMode", (int)DaliFailSignalMode.COMM_BALLAST);
                dp.EnableInstEvents = XmlUtils.GetInnerTextWithDefault(portNode, "EnableInstanceEvent", true);
                dp.EnableInstPoll = XmlUtils.GetInnerTextWithDefault(portNode, "EnableInstancePoll", false);
                dp.TimeInterFrame = XmlUtils.GetInnerTextWithDefault(portNode, "TimeInterFrame", 30);
                dp.DimmingCurve = (DALIDimmingCurve)XmlUtils.GetInnerTextWithDefault(portNode, "DimmingCurve", (int)DALIDimmingCurve.LINEAR);
                dp.LocalMngmntEnabled = XmlUtils.GetInnerTextWithDefault(portNode, "LocalMngmntEnabled", true);
                dp.AreaConfigEnabled = XmlUtils.GetInnerTextWithDefault(portNode, "AreaConfigEnabled", false);
                dp.TimeBetweenPollCycles = XmlUtils.GetInnerTextWithDefault(portNode, "TimeBetweenPollCycles", 250);

                // ECGList and GroupList must be present, since their parsers call SelectNodes on
                // the node; BinaryInputList and InputDeviceList may be missing.
                XmlNode xmlNode = portNode.SelectSingleNode("ECGList");
                dp.EcgList = ParseECGs(xmlNode, defaultECG, EnableRtFeatures);

                xmlNode = portNode.SelectSingleNode("GroupList");
                dp.GroupList = ParseDaliGroups(xmlNode);

                xmlNode = portNode.SelectSingleNode("BinaryInputList");
                dp.BinaryInputs = ParseDaliBinaryInputs(xmlNode);

                xmlNode = portNode.SelectSingleNode("InputDeviceList");
                dp.InputDeviceList = ParseDaliInputDevices(xmlNode);

                tempDaliPorts.Add(dp);
            }
            return tempDaliPorts;
        }

        /// <summary>
        /// Parses the dali areas from XML.
        /// </summary>
        /// <param name="auxNode">The aux node.</param>
        /// <returns></returns>
        private List<DaliArea> ParseDaliAreasFromXML(XmlNode auxNode)
        {
            // Each area is given its position in the XML and an en-US culture, the same culture
            // GetXMLProtocol writes with.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
            List<DaliArea> tempDaliAreas = new List<DaliArea>();

            // A missing AreaList gives an empty list, so AreasList is not null after parsing.
            if (auxNode == null)
                return tempDaliAreas;

            XmlNodeList areasNodeList = auxNode.SelectNodes("Area");

            for (int i = 0; i < areasNodeList.Count; i++)
            {
                tempDaliAreas.Add(new DaliArea(areasNodeList[i], i, ci));
            }

            return tempDaliAreas;
        }

        /// <summary>
        /// Parses the nodes tree view.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        public List<NodeTreeView> ParseNodesTreeView(XmlNode node)
        {
            // A missing Nodes element yields one default root node; an element present but empty
            // yields an empty list.
            List<NodeTreeView> tempNodesList = new List<NodeTreeView>();

            if (node == null)
            {
                GetDefaultNodeList(tempNodesList);
                return tempNodesList;

            }

            XmlNodeList nodeListFromFile = node.SelectNodes("Node");

            foreach (XmlNode tempNode in nodeListFromFile)
            {
                tempNodesList.Add(new NodeTreeView(tempNode));
            }

            return tempNodesList;
        }

        /// <summary>
        /// Gets the default nodes list.
        /// </summary>
        /// <param name="nodesList">The nodes list.</param>
        private void GetDefaultNodeList(List<NodeTreeView> nodesList)
        {
            // The default root sits at level 0 with Index 0, Id "0-0" and the name "Building".
            NodeTreeView tmpNode = new NodeTreeView
            {
                Type = NodeType.LEVEL_0,
                Name = "Building",
                Index = 0,
                Id = "0-0",
                Level = 0
            };
            nodesList.Add(tmpNode);
        }

        /// <summary>
        /// Parses the ECGs.
        /// </summary>
        /// <param name="auxNode">The aux node.</param>
        /// <param name="defaultECG">The default ecg.</param>
        /// <returns></returns>
        private List<DaliEcg> ParseECGs(XmlNode auxNode, DaliEcg defaultECG, bool enabledRtFeatures = false)
        {
            List<DaliEcg> tempDaliEcgs = new List<DaliEcg>();
            foreach (XmlNode ecgNode in auxNode.SelectNodes("ECG"))
            {
                tempDaliEcgs.Add(new DaliEcg(ecgNode, defaultECG, enabledRtFeatures));
            }
            return tempDaliEcgs;
        }

        /// <summary>
        /// Parses the dali groups.
        /// </summary>
        /// <param name="auxNode">The aux node.</param>
        /// <returns></returns>
        private List<DaliGroup> ParseDaliGroups(XmlNode auxNode)
        {
            List<DaliGroup> tempDaliGroups = new List<DaliGroup>();
            foreach (XmlNode groupNode in auxNode.SelectNodes("Group"))
            {
                tempDaliGroups.Add(new DaliGroup(groupNode));
            }
            return tempDaliGroups;
        }

        /// <summary>
        /// Parses the dali binary inputs.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        private List<DaliBinaryInput> ParseDaliBinaryInputs(XmlNode node)
        {
            // Starts from the default inputs and overwrites them by position, so inputs missing
            // from the file keep their defaults; the file must not list more inputs than the
            // defaults give, since the indexer cannot grow the list.
            List<DaliBinaryInput> tempDaliBIs = JalvirixDali.GetDefaultBinaryInputs(EnableRtFeatures);
            if (node == null)
                return tempDaliBIs;
            XmlNodeList biList = node.SelectNodes("BinaryInput");
            for (int i = 0; i < biList.Count; i++)
            {
                tempDaliBIs[i] = new DaliBinaryInput(biList[i], i);
            }

            return tempDaliBIs;
        }

        /// <summary>
        /// Gets the dali character.
        /// </summary>
        /// <param name="idxConfig">The index configuration.</param>
        /// <returns></returns>
        internal DaliCharacter GetDaliCharacter(int idxConfig)
        {
            // idxConfig is a position in DlObjects; it equals the object's ConfigID after
            // ReorderIdxConfigs.
            return new DaliCharacter
            {
                SpecSignalIndex = this.DlObjects[idxConfig].SignalSpecIndex,
                ECGIndex = this.DlObjects[idxConfig].EcgIndex,
                InstanceIndex = this.DlObjects[idxConfig].InstanceIndex,
                InputDeviceIndex = this.DlObjects[idxConfig].InputDeviceIndex,
                GroupIndex = this.DlObjects[idxConfig].GroupIndex,
                BIIndex = this.DlObjects[idxConfig].BiIndex,
                PortIndex = this.DlObjects[idxConfig].PortIndex,
                Type = this.DlObjects[idxConfig].Type
            };
        }

        /// <summary>
        /// Reorders the index configs.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            // Sets ConfigID and ExternalID to the list position, so IDs 0, 3, 4 become 0, 1, 2;
            // each entry is replaced by a new DaliObject.
            for (int i = 0; i < DlObjects.Count; i++)
            {
                DaliObject tempObj = new DaliObject(DlObjects[i])
                {
                    ConfigID = (short)i,
                    ExternalID = (short)i,
                };
                DlObjects[i] = tempObj;
            }
        }

        /// <summary>
        /// Parses the dali input devices.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        private List<DaliInputDevice> ParseDaliInputDevices(XmlNode node)
        {
            List<DaliInputDevice> tempDayliInpDev = new List<DaliInputDevice>();
            if (node == null)
                return tempDayliInpDev;

            foreach (XmlNode item in node.SelectNodes("InputDevice"))
            {
                DaliInputDevice iD = new DaliInputDevice(item);
                tempDayliInpDev.Add(iD);
            }
            return tempDayliInpDev;
        }

        /// <summary>
        /// Gets the XML protocol.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="xDoc">The x document.</param>
        /// <returns></returns>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            // Writes sections in the order ParseProtocolXML reads them: default ECG params, ports,
            // nodes, areas, signals. NodesList and AreasList must not be null, as they are after
            // parsing.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");

            XmlElement auxNode = xDoc.CreateElement("DefaultECGParams");
            auxNode.AppendChild(JalvirixDali.XMLWriteConfigFluorescent(defaultECG, xDoc));
            auxNode.AppendChild(JalvirixDali.XMLWriteConfigEmergency(defaultECG, xDoc, ci));
            auxNode.AppendChild(JalvirixDali.XMLWriteConfigLED(defaultECG, xDoc));
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("PortList");
            for (int i = 0; i < PortsList.Count; i++)
            {
                XmlElement tempNode = CreatePortsListXMLNode(i, xDoc, ci);
                auxNode.AppendChild(tempNode);
            }
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("Nodes");
            for (int i = 0; i < NodesList.Count; i++)
            {
                XmlElement tempAuxNode = NodesList[i].ToXml(xDoc);
                auxNode.AppendChild(tempAuxNode);
            }
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("AreaList");
            for (int i = 0; i < AreasList.Count; i++)
            {
                // Each area is given its position i, the same index it was given when parsed.
                XmlElement tempNode = AreasList[i].ToXML(i, xDoc, ci);
                auxNode.AppendChild(tempNode);
            }
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("Signals");
            for (int i = 0; i < DlObjects.Count; i++)
            {
                auxNode.AppendChild(DlObjects[i].ToXml(xDoc));
            }
            node.AppendChild(auxNode);

            return node;
        }

        /// <summary>
        /// Creates the ports list XML node.
        /// </summary>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="xDoc">The x document.</param>
        /// <param name="ci">The ci.</param>
        /// <returns></returns>
        private XmlElement CreatePortsListXMLNode(int portIndex, XmlDocument xDoc, System.Globalization.CultureInfo ci)
        {
            // Writes the element names ParseDaliPortsFromXML reads, so renaming one side breaks
            // loading. Booleans use bool.ToString, "True" or "False", which Convert.ToBoolean and
            // the defaulting readers parse back.
            XmlElement auxNode;
            XmlElement portNode = xDoc.CreateElement("Port");
            portNode.SetAttribute("Index", PortsList[portIndex].Index.ToString());
            portNode.SetAttribute("ChannelID", PortsList[portIndex].ChannelID.ToString());
            auxNode = xDoc.CreateElement("UpdateOnInit");
            auxNode.InnerText = PortsList[portIndex].UpdateOnInit.ToString();
            portNode.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("PowerBus");
            auxNode.InnerText = PortsList[portIndex].PowerBus.ToString();
            portNode.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("FailSafeLevel");
            auxNode.InnerText = PortsList[portIndex].FailSafeLevel.ToString(ci);
            portNode.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("FailSafeEnabled");
            auxNode.InnerText = PortsList[portIndex].EnabledFailsafe.ToString();
            portNode.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("FailSignalMode");
            auxNode.InnerText = ((int)PortsList[portIndex].FailSignalMode).ToString();
            portNode.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("EnableInstanceEvent");
            auxNode.InnerText = PortsList[portIndex].EnableInstEvents.ToString();
            portNode.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("EnableInstancePoll");
            auxNode.InnerText = PortsList[portIndex].EnableInstPoll.ToString();
            portNode.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("TimeInterFrame");
            auxNode.InnerText = PortsList[portIndex].TimeInterFrame.ToString();
            portNode.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("DimmingCurve");
            auxNode.InnerText = ((int)PortsList[portIndex].DimmingCurve).ToString();
            portNode.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("LocalMngmntEnabled");
            auxNode.InnerText = PortsList[portIndex].LocalMngmntEnabled.ToString();
            portNode.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("AreaConfigEnabled");
            auxNode.InnerText = PortsList[portIndex].AreaConfigEnabled.ToString();
            portNode.AppendChild(auxNode);
            auxNode = xDoc.CreateElement("TimeBetweenPollCycles");
            auxNode.InnerText = PortsList[portIndex].TimeBetweenPollCycles.ToString();
            portNode.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("ECGList");
            // Duplicate ECG indexes are only logged, once, and all gear is still written; for
            // indexes 0, 1, 1 one error line appears.
            if (PortsList[portIndex].EcgList.GroupBy(s => s.Index).SelectMany(grp => grp.Skip(1)).Any())
            {
                SessionLog.WriteError("DALI Repeated idxs");
            }
            for (int i = 0; i < PortsList[portIndex].EcgList.Count; i++)
            {
                XmlElement ecgNode = CreateECGNode(PortsList[portIndex].EcgList[i], xDoc, ci);
                auxNode.AppendChild(ecgNode);
            }
            portNode.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("GroupList");
            for (int i = 0; i < PortsList[portIndex].GroupList.Count; i++)
            {
                auxNode.AppendChild(PortsList[portIndex].GroupList[i].ToXML(xDoc));
            }
            portNode.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("BinaryInputList");
            foreach (var bi in PortsList[portIndex].BinaryInputs)
            {
                auxNode.AppendChild(bi.ToXML(xDoc, ci, false));
            }
            portNode.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("InputDeviceList");
            for (int i = 0; i < PortsList[portIndex].InputDeviceList.Count; i++)
            {
                auxNode.AppendChild(PortsList[portIndex].InputDeviceList[i].ToXML(xDoc, ci));
            }
            portNode.AppendChild(auxNode);

            return portNode;
        }

        /// <summary>
        /// Updates the conversion indexes.
        /// </summary>
        /// <param name="mFilters">The m filters.</param>
        /// <param name="mOperations">The m operations.</param>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            // Drops filter and operation references whose ConversionIndex is past the end of the
            // current lists; with 3 filters, indexes 0 to 2 stay and 3 or more are removed.
            for (int i = 0; i < DlObjects.Count; i++)
            {
                DaliObject objTmp = new DaliObject(DlObjects[i]);
                // Loops backward so that RemoveAt does not shift entries that are still to be
                // checked.
                for (int j = objTmp.FilterIDs.Count; j > 0; j--)
                {
                    if (objTmp.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        objTmp.FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (int j = objTmp.OperationIDs.Count; j > 0; j--)
                {
                    if (objTmp.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        objTmp.OperationIDs.RemoveAt(j - 1);
                    }
                }
                DlObjects[i] = objTmp;
            }
        }

        /// <summary>
        /// Creates the ECG node.
        /// </summary>
        /// <param name="ecg">The ecg.</param>
        /// <param name="xDoc">The x document.</param>
        /// <param name="ci">The ci.</param>
        /// <returns></returns>
        private XmlElement CreateECGNode(DaliEcg ecg, XmlDocument xDoc, System.Globalization.CultureInfo ci)
        {
            // Writes the attributes the DaliEcg XML constructor reads back on load; levels use the
            // en-US culture passed in, and enums are written as integers.
            XmlElement ecgNode = xDoc.CreateElement("ECG");
            ecgNode.SetAttribute("Index", ecg.Index.ToString());
            ecgNode.SetAttribute("Description", ecg.Description.ToString());
            ecgNode.SetAttribute("Enabled", ecg.Enabled.ToString());
            ecgNode.SetAttribute("Type", ((int)ecg.Type).ToString());
            ecgNode.SetAttribute("Port", ((int)ecg.PortType).ToString());
            ecgNode.SetAttribute("ShortAddress", ecg.ShortAddress.ToString());
            ecgNode.SetAttribute("PhysicalMin", ecg.PhysicalMin.ToString(ci));
            ecgNode.SetAttribute("MinLevel", ecg.MinLevel.ToString(ci));
            ecgNode.SetAttribute("MaxLevel", ecg.MaxLevel.ToString(ci));
            ecgNode.SetAttribute("PowerDisabled", ecg.PowerDisabled.ToString());
            ecgNode.SetAttribute("PowerLevel", ecg.PowerLevel.ToString(ci));
            ecgNode.SetAttribute("FailDisabled", ecg.FailDisabled.ToString());
            ecgNode.SetAttribute("FailLevel", ecg.FailLevel.ToString(ci));
            ecgNode.SetAttribute("FadeRate", ((int)ecg.FadeRate).ToString());
            ecgNode.SetAttribute("FadeTime", ((int)ecg.FadeTime).ToString());
            ecgNode.SetAttribute("ModifiedToSend", ecg.ModifiedToSend.ToString());
            ecgNode.SetAttribute("Groups", JalvirixDali.GetStringFromGroups(ecg.Groups));

            XmlNode scenesNode = JalvirixDali.GetScenesXMLNode(ecg.Scenes, xDoc);
            if (scenesNode != null)
                ecgNode.AppendChild(scenesNode);

            // Fluorescent, emergency and LED configs are written only when they differ from
            // defaultECG, so gear left at the defaults carries none of them.
            if (!JalvirixDali.ConfigFluorescentDefault(defaultECG, ecg))
            {
                ecgNode.AppendChild(JalvirixDali.XMLWriteConfigFluorescent(ecg, xDoc));
            }
            if (!JalvirixDali.ConfigEmergencyDefault(defaultECG, ecg))
            {
                ecgNode.AppendChild(JalvirixDali.XMLWriteConfigEmergency(ecg, xDoc, ci));
            }
            if (!JalvirixDali.ConfigLEDDefault(defaultECG, ecg))
            {
                ecgNode.AppendChild(JalvirixDali.XMLWriteConfigLED(ecg, xDoc));
            }
            // Colour and additional type data are written only with real-time features on.
            if (EnableRtFeatures)
            {
                ecgNode.AppendChild(JalvirixDali.XMLWriteConfigColour(ecg, xDoc));
                ecgNode.AppendChild(JalvirixDali.XMLWriteConfigAdditionalTypes(ecg, xDoc));
            }
            return ecgNode;
        }



        #endregion

        /// <summary>
        /// Checks the license.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        internal bool CheckLicense(out string errorMessage)
        {
            // MaxPorts -1 skips the port count check. ECG limits count enabled gear on the first
            // port and, only when exactly two ports exist, on the second as well.
            if (MaxPorts != -1 && PortsList.Count > MaxPorts)
            {
                errorMessage = Properties.Resources.license_maxPorts;
                return false;
            }

            if (MaxECG != -1)
            {
                if (PortsList[0].EcgList.Where(x => x.Enabled).ToList().Count > MaxECG)
                {
                    errorMessage = Properties.Resources.license_maxEcgPortA;
                    return false;
                }
            }
            // A third or later port is not counted by this check.
            if (MaxECG != -1 && PortsList.Count == 2)
            {
                if (PortsList[1].EcgList.Where(x => x.Enabled).ToList().Count > MaxECG)
                {
                    errorMessage = Properties.Resources.license_maxEcgPortB;
                    return false;
                }
            }
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Creates the dali object. DaliObject 301 MultSensor(Idx port, Idx bri, SpecSignalIdx, true)
        /// </summary>
        /// <param name="idxConfig">The index configuration.</param>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="ecgIndex">Index of the ecg.</param>
        /// <param name="groupIndex">Index of the group.</param>
        /// <param name="binputIndex">Index of the binput.</param>
        /// <param name="inputDeviceIndex"></param>
        /// <param name="instanceIndex"></param>
        /// <param name="areaIndex"></param>
        /// <param name="isVirtual">if set to <c>true</c> [is virtual].</param>
        /// <param name="isFixed">if set to <c>true</c> [is fixed].</param>
        /// <param name="isStatus">if set to <c>true</c> [is status].</param>
        /// <param name="signalIndex">Index of the signal.</param>
        /// <param name="signalSpecIndex">Index of the signal spec.</param>
        /// <param name="signalType"></param>
        /// <param name="triggerPoll"></param>
        /// <param name="conversionID">The conversion identifier.</param>
        /// <param name="conversionInverted">if set to <c>true</c> [conversion inverted].</param>
        public void CreateDaliObject(int idxConfig, int portIndex, int ecgIndex, int groupIndex, int binputIndex, int inputDeviceIndex, int instanceIndex, int areaIndex, bool isVirtual, bool isFixed, bool isStatus, int signalIndex, int signalSpecIndex, DaliSignalType signalType, DaliReadType triggerPoll = DaliReadType.NONE, int conversionID = -1, bool conversionInverted = false)
        {
            // Builds one object whose ConfigID and ExternalID both equal idxConfig and appends it.
            // A conversionID other than -1 becomes one operation reference, and ConversionID
            // starts at 255 until CreateConversionsTable assigns one.
            DaliObject newObj = new DaliObject
            {
                ConfigID = (short)idxConfig,
                ExternalID = (short)idxConfig,
                PortIndex = portIndex,
                EcgIndex = ecgIndex,
                GroupIndex = groupIndex,
                BiIndex = binputIndex,
                Type = signalType,
                TriggerPoll = triggerPoll,
                InputDeviceIndex = inputDeviceIndex,
                InstanceIndex = instanceIndex,
                AreaIndex = areaIndex,
                FilterIDs = new List<ConversionId>(),
                OperationIDs = new List<ConversionId>(),
            };
            if (conversionID != -1)
            {
                newObj.OperationIDs.Add(new ConversionId()
                {
                    ConversionIndex = (short)conversionID,
                    IsInverted = conversionInverted
                });
            }
            // 255 is the value the XBL conversion builders skip.
            newObj.ConversionID = 255;
            newObj.Virtual = isVirtual;
            newObj.Fixed = isFixed;
            newObj.IsStatus = isStatus;
            newObj.SignalIndex = signalIndex;
            newObj.SignalSpecIndex = signalSpecIndex;

            DlObjects.Add(newObj);
        }

        /// <summary>
        /// Creates the dali object.
        /// </summary>
        /// <param name="idxConfig">The index configuration.</param>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="ecgIndex">Index of the ecg.</param>
        /// <param name="groupIndex">Index of the group.</param>
        /// <param name="binputIndex">Index of the binput.</param>
        /// <param name="inputDeviceIndex"></param>
        /// <param name="instanceIndex"></param>
        /// <param name="isVirtual">if set to <c>true</c> [is virtual].</param>
        /// <param name="isFixed">if set to <c>true</c> [is fixed].</param>
        /// <param name="isStatus">if set to <c>true</c> [is status].</param>
        /// <param name="signalIndex">Index of the signal.</param>
        /// <param name="signalSpecIndex">Index of the signal spec.</param>
        /// <param name="signalType"></param>
        /// <param name="triggerPoll"></param>
        /// <param name="conversionID">The conversion identifier.</param>
        /// <param name="conversionInverted">if set to <c>true</c> [conversion inverted].</param>
        public void CreateDaliObject(int idxConfig, int portIndex, int ecgIndex, int groupIndex, int binputIndex, int inputDeviceIndex, int instanceIndex, bool isVirtual, bool isFixed, bool isStatus, int signalIndex, int signalSpecIndex, DaliSignalType signalType, DaliReadType triggerPoll = DaliReadType.NONE, int conversionID = -1, bool conversionInverted = false)
        {
            // Same as the overload with areaIndex, but AreaIndex is fixed at -1.
            DaliObject newObj = new DaliObject
            {
                ConfigID = (short)idxConfig,
                ExternalID = (short)idxConfig,
                PortIndex = portIndex,
                EcgIndex = ecgIndex,
                GroupIndex = groupIndex,
                BiIndex = binputIndex,
                Type = signalType,
                TriggerPoll = triggerPoll,
                InputDeviceIndex = inputDeviceIndex,
                InstanceIndex = instanceIndex,
                AreaIndex = -1,
                FilterIDs = new List<ConversionId>(),
                OperationIDs = new List<ConversionId>(),
            };
            if (conversionID != -1)
            {
                newObj.OperationIDs.Add(new ConversionId()
                {
                    ConversionIndex = (short)conversionID,
                    IsInverted = conversionInverted
                });
            }
            newObj.ConversionID = 255;
            newObj.Virtual = isVirtual;
            newObj.Fixed = isFixed;
            newObj.IsStatus = isStatus;
            newObj.SignalIndex = signalIndex;
            newObj.SignalSpecIndex = signalSpecIndex;

            DlObjects.Add(newObj);
        }

        /// <summary>
        /// Creates the dali object.
        /// </summary>
        /// <param name="idxConfig">The index configuration.</param>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="ecgIndex">Index of the ecg.</param>
        /// <param name="groupIndex">Index of the group.</param>
        /// <param name="binputIndex">Index of the binput.</param>
        /// <param name="inputDeviceIndex"></param>
        /// <param name="instanceIndex"></param>
        /// <param name="isVirtual">if set to <c>true</c> [is virtual].</param>
        /// <param name="isFixed">if set to <c>true</c> [is fixed].</param>
        /// <param name="isStatus">if set to <c>true</c> [is status].</param>
        /// <param name="signalIndex">Index of the signal.</param>
        /// <param name="signalSpecIndex">Index of the signal spec.</param>
        /// <param name="signalType"></param>
        /// <param name="triggerPoll"></param>
        /// <param name="operationsID">The conversion identifier.</param>
        /// <param name="filtersID"></param>
        /// <param name="conversionInverted">if set to <c>true</c> [conversion inverted].</param>
        public void CreateDaliObject(int idxConfig, int portIndex, int ecgIndex, int groupIndex, int binputIndex, int inputDeviceIndex, int instanceIndex, bool isVirtual, bool isFixed, bool isStatus, int signalIndex, int signalSpecIndex, DaliSignalType signalType, DaliReadType triggerPoll, int[] operationsID, int[] filtersID = null, bool conversionInverted = false)
        {
            // Takes arrays of operation and filter indexes, and every reference gets the same
            // inverted flag; AreaIndex is -1.
            DaliObject newObj = new DaliObject
            {
                ConfigID = (short)idxConfig,
                ExternalID = (short)idxConfig,
                PortIndex = portIndex,
                EcgIndex = ecgIndex,
                GroupIndex = groupIndex,
                BiIndex = binputIndex,
                Type = signalType,
                TriggerPoll = triggerPoll,
                InputDeviceIndex = inputDeviceIndex,
                InstanceIndex = instanceIndex,
                AreaIndex = -1,
                FilterIDs = new List<ConversionId>(),
                OperationIDs = new List<ConversionId>(),
            };
            // A null array adds nothing, so an object can have operations, filters, both or
            // neither.
            if (operationsID != null)
            {
                foreach (var operation in operationsID)
                {
                    newObj.OperationIDs.Add(new ConversionId()
                    {
                        ConversionIndex = (short)operation,
                        IsInverted = conversionInverted
                    });
                }
            }
            if (filtersID != null)
            {
                foreach (var filter in filtersID)
                {
                    newObj.FilterIDs.Add(new ConversionId()
                    {
                        ConversionIndex = (short)filter,
                        IsInverted = conversionInverted
                    });
                }
            }
            newObj.ConversionID = 255;
            newObj.Virtual = isVirtual;
            newObj.Fixed = isFixed;
            newObj.IsStatus = isStatus;
            newObj.SignalIndex = signalIndex;
            newObj.SignalSpecIndex = signalSpecIndex;

            DlObjects.Add(newObj);
        }

        /// <summary>
        /// Populates the row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="i">The i.</param>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            // Adds four cells in GetExternalCols order: index, port, unit, trigger. The header
            // shows ConfigID and the index cell ConfigID + 1, so ConfigID 0 shows as 1, and
            // SaveThisRow subtracts 1 again.
            DataGridViewCell templateTextBoxCell = new DataGridViewTextBoxCell();
            int portIndex = DlObjects[i].PortIndex;
            row.HeaderCell.Value = DlObjects[i].ConfigID.ToString();

            templateTextBoxCell.Value = (DlObjects[i].ConfigID + 1).ToString();
            templateTextBoxCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(templateTextBoxCell);
            templateTextBoxCell.ReadOnly = true;

            templateTextBoxCell = new DataGridViewTextBoxCell();
            // The port text comes from the port's ChannelID cast to a port type, not from
            // PortIndex itself.
            templateTextBoxCell.Value = JalvirixDali.GetPortTypeString((DaliPortType)PortsList[DlObjects[i].PortIndex].ChannelID);
            row.Cells.Add(templateTextBoxCell);
            templateTextBoxCell.ReadOnly = true;

            templateTextBoxCell = new DataGridViewTextBoxCell();
            // The unit is picked by the first index that is not -1, in the order ECG, group,
            // binary input, input device, area; when all are -1 the cell shows "-".
            if (DlObjects[i].EcgIndex != -1)
            {
                templateTextBoxCell.Value = JalvirixDali.GetECGNameFromIndex(DlObjects[i].EcgIndex, PortsList[portIndex].EcgList);
            }
            else if (DlObjects[i].GroupIndex != -1)
            {
                templateTextBoxCell.Value = JalvirixDali.GetGroupNameFromIndex(DlObjects[i].GroupIndex, PortsList[portIndex].GroupList);
            }
            else if (DlObjects[i].BiIndex != -1)
            {
                templateTextBoxCell.Value = JalvirixDali.GetBINameFromIndex(DlObjects[i].BiIndex, PortsList[portIndex].BinaryInputs);
            }
            else if (DlObjects[i].InputDeviceIndex != -1)
            {
                // The last argument is true when SignalIndex is 4.
                templateTextBoxCell.Value = JalvirixDali.GetInputDeviceNameFromIndex(DlObjects[i].InputDeviceIndex, DlObjects[i].InstanceIndex, PortsList[portIndex].InputDeviceList, DlObjects[i].SignalIndex == 4);
            }
            else if (DlObjects[i].AreaIndex != -1)
            {
                templateTextBoxCell.Value = JalvirixDali.GetAreaNameFromIndex(DlObjects[i].AreaIndex, AreasList);
            }
            else
            {
                templateTextBoxCell.Value = "-";
            }

            row.Cells.Add(templateTextBoxCell);
            templateTextBoxCell.ReadOnly = true;

            templateTextBoxCell = new DataGridViewTextBoxCell();
            templateTextBoxCell.Value = JalvirixDali.GetStringFromReadType(DlObjects[i].TriggerPoll);

            row.Cells.Add(templateTextBoxCell);
            templateTextBoxCell.ReadOnly = true;

        }

        /// <summary>
        /// Checks the this row.
        /// </summary>
        /// <param name="dataGridViewRow">The data grid view row.</param>
        /// <param name="indexChanged">The index changed.</param>
        /// <param name="isCorrect"></param>
        /// <returns></returns>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            // Returns the row unchanged and leaves isCorrect as the caller set it.
            return dataGridViewRow;
        }

        /// <summary>
        /// Determines whether [is enabled device] [the specified dl object].
        /// </summary>
        /// <param name="dlObject">The dl object.</param>
        /// <returns></returns>
        internal bool IsEnabledDevice(DaliObject dlObject)
        {
            // Starts as enabled, so signal types not listed here and instances with no device
            // count as enabled. ECG and error objects need their gear to have an address.
            bool enabled = true;
            switch (dlObject.Type)
            {
                case DaliSignalType.ECG:
                case DaliSignalType.ERROR:
                    enabled = (PortsList[dlObject.PortIndex].EcgList[dlObject.EcgIndex].ShortAddress != -1);
                    break;

                case DaliSignalType.INSTANCE:
                    if (dlObject.InputDeviceIndex != -1)
                    {
                        enabled = (PortsList[dlObject.PortIndex].InputDeviceList[dlObject.InputDeviceIndex].ShortAddress != -1);
                    }
                    break;

                case DaliSignalType.AREA:
                    // AREA objects need an addressed device holding an instance in the area, and
                    // the area at that position in AreasList must have at least one group target.
                    enabled = PortsList.Any(p => p.InputDeviceList.Any(x => x.Instances.Any(y => y.AreaIndex == dlObject.AreaIndex) && x.ShortAddress != -1))
                        && AreasList[dlObject.AreaIndex].GroupTarget.Count > 0;
                    break;

                default:
                    break;
            }

            return enabled;
        }

        /// <summary>
        /// Determines whether [is valid device] [the specified dl object].
        /// </summary>
        /// <param name="dlObject">The dl object.</param>
        /// <returns></returns>
        internal bool IsValidDevice(DaliObject dlObject)
        {
            // Checks that each index the object uses points into the current lists and that the
            // gear and devices it points to have an address; -1 marks an index as unused.
            int portIndex = dlObject.PortIndex;
            int ecgIndex = dlObject.EcgIndex;
            int groupIndex = dlObject.GroupIndex;
            int biIndex = dlObject.BiIndex;
            int instDevIndex = dlObject.InputDeviceIndex;
            int areaIndex = dlObject.AreaIndex;
            if (portIndex < 0 || portIndex >= PortsList.Count)
            {
                return false;
            }
            if (ecgIndex != -1)
            {
                if (ecgIndex >= PortsList[portIndex].EcgList.Count)
                {
                    return false;
                }
                if (PortsList[portIndex].EcgList[ecgIndex].ShortAddress == -1)
                {
                    return false;
                }
            }
            if (groupIndex != -1 && groupIndex >= PortsList[portIndex].GroupList.Count)
            {
                return false;
            }
            if (biIndex != -1 && biIndex >= PortsList[portIndex].BinaryInputs.Count)
            {
                return false;
            }
            if (instDevIndex != -1)
            {
                if (instDevIndex >= PortsList[portIndex].InputDeviceList.Count)
                {
                    return false;
                }
                if (PortsList[portIndex].InputDeviceList[instDevIndex].ShortAddress == -1)
                {
                    return false;
                }
            }
            // An area also needs group targets, an instance on some port that refers to it, and no
            // device without an address holding such an instance; this is stricter than
            // IsEnabledDevice.
            if (areaIndex != -1)
            {
                if (areaIndex >= AreasList.Count)
                {
                    return false;
                }
                
                if (AreasList[areaIndex].GroupTarget.Count == 0)
                {
                    return false;
                }

                if (!PortsList.Any(p => p.InputDeviceList.Any(x => x.Instances.Any(y => y.AreaIndex == areaIndex))))
                {
                    return false;
                }

                if (PortsList.Any(p => p.InputDeviceList.Any(x => x.Instances.Any(y => y.AreaIndex == areaIndex) && x.ShortAddress == -1)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Saves this row.
        /// </summary>
        /// <param name="tempDataRow">The temporary data row.</param>
        /// <param name="rowIndex">Index of the row.</param>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            // Reads back the index cell minus 1, undoing PopulateRow's offset so a shown 5 becomes
            // ConfigID 4, and parses the trigger text; every saved row is marked fixed and not
            // virtual.
            DaliObject objTmp = new DaliObject(DlObjects[rowIndex])
            {
                ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[COL_INDEX].Value.ToString()) - 1),
                TriggerPoll = JalvirixDali.GetReadTypeFromString(tempDataRow.Cells[COL_TRIGPOLL].Value.ToString()),
                Fixed = true,
                Virtual = false,
            };
            DlObjects[rowIndex] = objTmp;
        }

        /// <summary>
        /// Gets the write enabled.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public override bool GetWriteEnabled(int index)
        {
            //Only these signals can be forcedWrite
            if (DlObjects[index].IsStatus)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Increments the index configuration.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <param name="increment">The increment.</param>
        internal void IncrementIdxConfig(int offset, int increment = Constants.INT_ONE)
        {
            // Shifts ConfigID and ExternalID of objects after position offset by increment. With
            // offset 2 and increment 1 on IDs 0 to 4 the result is 0, 1, 2, 4, 5, freeing ID 3;
            // values are cast to short.
            for (int i = offset + 1; i < DlObjects.Count; i++)
            {
                int value = DlObjects[i].ConfigID + increment;
                DaliObject obj = new DaliObject(DlObjects[i])
                {
                    ConfigID = (short)value,
                    ExternalID = (short)value
                };
                DlObjects[i] = obj;
            }
        }

        /// <summary>
        /// Gets the name of the tab.
        /// </summary>
        /// <returns></returns>
        public override string GetTabName()
        {
            return _myTabName;
        }

        /// <summary>
        /// Gets the prefix.
        /// </summary>
        /// <returns></returns>
        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Gets the visible columns.
        /// </summary>
        /// <param name="visibleCols">The visible cols.</param>
        /// <param name="offset">The offset.</param>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            // Adds the unit and trigger columns shifted by the caller's offset, so offset 10 gives
            // 12 and 13; index and port are not added.
            visibleCols.Add(COL_ECG + offset);
            visibleCols.Add(COL_TRIGPOLL + offset);
        }

        /// <summary>
        /// Checks the column multi-select.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <returns></returns>
        internal bool CheckColumnMultiselect(int columnIndex)
        {
            // Every column allows multi-select.
            return true;
        }

        /// <summary>
        /// Gets the sorted object.
        /// </summary>
        /// <param name="objConfigID">The object configuration identifier.</param>
        /// <returns></returns>
        internal DaliObject GetSortedObject(int objConfigID)
        {
            // Prefers the enabled object with that ConfigID, whose indexes the mount methods
            // renumbered; otherwise it falls back to DlObjects at position objConfigID, which fits
            // when ConfigID equals the position.
            if (EnabledDlbjects.FindIndex(x => x.ConfigID == objConfigID) != -1)
                return EnabledDlbjects.Find(x => x.ConfigID == objConfigID);

            return DlObjects[objConfigID];
        }

        /// <summary>
        /// Loads the form options.
        /// </summary>
        /// <param name="externalForm">The external form.</param>
        /// <param name="mComm">The comms.</param>
        internal void LoadFormOptions(frmExternalDali externalForm, V6CommObject mComm)
        {

            // Passes new lists made with ToList, so adding or removing entries in the form does
            // not change PortsList, AreasList or NodesList, while the items themselves are the
            // same objects.
            externalForm.InitializePortArray(PortsList.ToList());
            externalForm.InitializeNodesAndAreas(AreasList.ToList(), NodesList.ToList());
            externalForm.InitializeInternalProtocol(_internalProtocol);
            externalForm.InitializeComms(mComm);
            externalForm.InitializeLicense(MaxECG, PortsList.Count, MaxPorts, MaxInputDevices);
            // AutoCheckNode is on only while the tree is filled and is turned off again
            // afterwards.
            externalForm.AutoCheckNode = true;
            externalForm.FillPortTreeView();
            externalForm.AutoCheckNode = false;
        }

        /// <summary>
        /// Deletes the ECG.
        /// </summary>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="deletedECG">The deleted ecg.</param>
        internal void DeleteECG(int portIndex, DaliEcg deletedECG)
        {
            // Removes the gear by its Index used as a list position, then lowers the Index of
            // later gear by one, which keeps Index equal to position when it was before.
            PortsList[portIndex].EcgList.RemoveAt(deletedECG.Index);
            for (int j = 0; j < PortsList[portIndex].EcgList.Count; j++)
            {
                if (PortsList[portIndex].EcgList[j].Index > deletedECG.Index)
                {
                    DaliEcg tempEcg = PortsList[portIndex].EcgList[j];
                    tempEcg.Index--;
                    PortsList[portIndex].EcgList[j] = tempEcg;
                }
            }
        }

        /// <summary>
        /// Deletes the input device.
        /// </summary>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="deletedInputDevice">The deleted input device.</param>
        internal void DeleteInputDevice(int portIndex, DaliInputDevice deletedInputDevice)
        {
            // Removes the device by Idx, then closes the gap in the other devices' Idx and in the
            // port's objects' InputDeviceIndex; deleting Idx 1 from 0, 1, 2 leaves 0, 1.
            PortsList[portIndex].InputDeviceList.RemoveAt(deletedInputDevice.Idx);

            foreach (var inpDev in PortsList[portIndex].InputDeviceList.Where(x => x.Idx > deletedInputDevice.Idx))
            {
                inpDev.Idx--;
            }

            foreach (var obj in DlObjects.Where(x => x.PortIndex == portIndex && x.InputDeviceIndex > deletedInputDevice.Idx))
            {
                obj.InputDeviceIndex--;
            }
        }

        /// <summary>
        /// Deletes the instance.
        /// </summary>
        /// <param name="portIndex">Index of the port.</param>
        /// <param name="idxInpDev">The index inp dev.</param>
        /// <param name="deletedInstance">The deleted instance.</param>
        internal void DeleteInstance(int portIndex, int idxInpDev, DaliInstance deletedInstance)
        {
            // Same gap closing as DeleteInputDevice, for the instances of one device and the
            // objects of that device.
            PortsList[portIndex].InputDeviceList[idxInpDev].Instances.RemoveAt(deletedInstance.Index);

            foreach (var ins in PortsList[portIndex].InputDeviceList[idxInpDev].Instances.Where(x => x.Index > deletedInstance.Index))
            {
                ins.Index--;
            }

            foreach (var obj in DlObjects.Where(x =>
                            x.PortIndex == portIndex &&
                            x.InputDeviceIndex == idxInpDev &&
                            x.InstanceIndex > deletedInstance.Index))
            {
                obj.InstanceIndex--;
            }
        }

        /// <summary>
        /// Sorts the by number.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public override bool SortByNumber(int index)
        {
            if (index == COL_INDEX)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the allowed value.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="value">The value.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="error">The error.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            // Accepts every value with OK and an empty message.
            errorMessage = "";
            bool valueOk = true;
            error = RowValidation.OK;
            return valueOk;
        }

        /// <summary>
        /// Parses the external change of value.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="value">The value.</param>
        /// <param name="id">The identifier.</param>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id)
        {
            // Removes up to two trailing line-break characters, so "\r\n" goes entirely; a third
            // would stay.
            if (line.EndsWith("\n") || line.EndsWith("\r"))
                line = line.Substring(0, line.Length - 1);
            if (line.EndsWith("\n") || line.EndsWith("\r"))
                line = line.Substring(0, line.Length - 1);

            // If ParseCOV fails, id and value are both set to -1.
            if (!JalvirixDali.ParseCOV(line, ref id, ref value, EnabledDlbjects, PortsList))
            {
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Creates the external update value line.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="objConfigID">The object configuration identifier.</param>
        /// <returns></returns>
        internal string CreateExternalUpdateValueLine(string value, int objConfigID)
        {
            // Builds the body from the object GetSortedObject returns and its port's ChannelID; an
            // empty body gives an empty string, otherwise "1DL:" is put before it. The body is
            // built twice with the same arguments.
            string msgToSend;
            DaliObject enabledObj = GetSortedObject(objConfigID);
            if (JalvirixDali.CreateSignalViewerLineNoPrefix(enabledObj, PortsList[enabledObj.PortIndex].ChannelID, value) == "")
                return "";

            msgToSend = "1DL:" + JalvirixDali.CreateSignalViewerLineNoPrefix(enabledObj, PortsList[enabledObj.PortIndex].ChannelID, value);

            return msgToSend;
        }

        /// <summary>
        /// Creates the external ask value line.
        /// </summary>
        /// <param name="objConfigID">The object configuration identifier.</param>
        /// <returns></returns>
        internal string CreateExternalAskValueLine(int objConfigID)
        {
            // Only status objects can be asked for, and others give an empty string. The external
            // ID becomes uppercase hex padded to 8 digits followed by "?", so 0x1A2 gives
            // "1DL:000001A2?".
            DaliObject enabledObj = GetSortedObject(objConfigID);
            if (!enabledObj.IsStatus)
                return "";

            string extID = JalvirixDali.ConstructDaliExternalID(enabledObj, PortsList[enabledObj.PortIndex].ChannelID).ToString("X");
            extID = extID.PadLeft(8, '0');
            return "1DL:" + extID + "?";
        }

        /// <summary>
        /// Modifies the ecg.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void ModifyEcg(object sender, EventArgs e)
        {
            // Sender is the edited gear, Args[0] the port and Args[1] the list position; a new
            // DaliEcg from sender replaces the entry. UpdateNeedSave is invoked directly, so it
            // needs a subscriber.
            MyEventArgs myEvent = (MyEventArgs)e;
            DaliEcg ecg = new DaliEcg((DaliEcg)sender);
            int portIndex = (int)myEvent.Args[Constants.INT_ZERO];
            int ecgIndex = (int)myEvent.Args[Constants.INT_ONE];
            PortsList[portIndex].EcgList[ecgIndex] = ecg;

            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Modifies the instance.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void ModifyInstance(object sender, EventArgs e)
        {
            // Args hold port, device and instance positions; the stored instance is a new
            // DaliInstance built from the one made from sender.
            MyEventArgs myEvent = (MyEventArgs)e;
            DaliInstance instance = new DaliInstance((DaliInstance)sender);
            int portIndex = (int)myEvent.Args[0];
            int inpDevIndex = (int)myEvent.Args[1];
            int insIndex = (int)myEvent.Args[2];
            PortsList[portIndex].InputDeviceList[inpDevIndex].Instances[insIndex] = new DaliInstance(instance);
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Modifies the port.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void ModifyPort(object sender, EventArgs e)
        {
            // Replaces the port with one built from sender and gives it new ECG, group and input
            // device lists from ToList, so entries added to or removed from sender's lists later
            // do not show here.
            int portIndex = (int)((MyEventArgs)e).Args[0];
            DaliPort port = new DaliPort((DaliPort)sender)
            {
                EcgList = ((DaliPort)sender).EcgList.ToList(),
                GroupList = ((DaliPort)sender).GroupList.ToList(),
                InputDeviceList = ((DaliPort)sender).InputDeviceList.ToList()
            };
            PortsList[portIndex] = port;
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Creates the ecg.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void CreateECG(object sender, EventArgs e)
        {
            // Appends the gear to the port in Args[0]; with Args[1] false neither the save nor the
            // grid event is raised.
            DaliEcg ecg = new DaliEcg((DaliEcg)sender);
            MyEventArgs myEvent = (MyEventArgs)e;
            int port = (int)myEvent.Args[Constants.INT_ZERO];
            bool updateDoRow = (bool)myEvent.Args[Constants.INT_ONE];
            PortsList[port].EcgList.Add(ecg);
            if (updateDoRow)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        /// <summary>
        /// Creates the input device.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void CreateInputDevice(object sender, EventArgs e)
        {
            // Same as CreateECG for an input device: Args[0] is the port and Args[1] decides
            // whether the events are raised.
            DaliInputDevice newInputDevice = new DaliInputDevice((DaliInputDevice)sender);
            MyEventArgs myEvent = (MyEventArgs)e;
            int port = (int)myEvent.Args[Constants.INT_ZERO];
            bool updateDoRow = (bool)myEvent.Args[Constants.INT_ONE];
            PortsList[port].InputDeviceList.Add(newInputDevice);
            if (updateDoRow)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void CreateInstance(object sender, EventArgs e)
        {
            // Args[0] and Args[1] locate the device and Args[2] decides whether the events are
            // raised.
            DaliInstance newInstruction = new DaliInstance((DaliInstance)sender);
            MyEventArgs myEvent = (MyEventArgs)e;
            int portIndex = (int)myEvent.Args[0];
            int devIndex = (int)myEvent.Args[1];
            bool updateDoRow = (bool)myEvent.Args[2];
            PortsList[portIndex].InputDeviceList[devIndex].Instances.Add(new DaliInstance(newInstruction));
            if (updateDoRow)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }
        }

        /// <summary>
        /// Enables the input device.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void EnableInputDevice(object sender, EventArgs e)
        {
            // Replaces the device at Args[1] of port Args[0] and raises only the save event.
            MyEventArgs myEvent = (MyEventArgs)e;
            int portIndex = (int)myEvent.Args[0];
            int inputID = (int)myEvent.Args[1];
            DaliInputDevice newInputDevice = new DaliInputDevice((DaliInputDevice)sender);
            PortsList[portIndex].InputDeviceList[inputID] = new DaliInputDevice(newInputDevice);
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Clones the ecg.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void CloneECG(object sender, EventArgs e)
        {
            // Clone handlers append to the list and raise no event.
            DaliEcg ecg = new DaliEcg((DaliEcg)sender);
            MyEventArgs myEvent = (MyEventArgs)e;
            int port = (int)myEvent.Args[Constants.INT_ZERO];
            PortsList[port].EcgList.Add(ecg);
        }

        /// <summary>
        /// Clones the instance.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void CloneInstance(object sender, EventArgs e)
        {
            DaliInstance instruction = new DaliInstance((DaliInstance)sender);
            MyEventArgs myEvent = (MyEventArgs)e;
            int portIndex = (int)myEvent.Args[0];
            int inputDeviceIndex = (int)myEvent.Args[1];
            PortsList[portIndex].InputDeviceList[inputDeviceIndex].Instances.Add(instruction);
        }

        /// <summary>
        /// Clones the input device.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void CloneInputDevice(object sender, EventArgs e)
        {
            DaliInputDevice inputDevice = new DaliInputDevice((DaliInputDevice)sender);
            int portIndex = (int)((MyEventArgs)e).Args[0];
            PortsList[portIndex].InputDeviceList.Add(inputDevice);
        }

        /// <summary>
        /// Modifies the input device.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void ModifyInputDevice(object sender, EventArgs e)
        {
            // The grid refresh is raised before the save notice, the reverse of the create
            // handlers.
            MyEventArgs myEvent = (MyEventArgs)e;
            DaliInputDevice inputDevice = new DaliInputDevice((DaliInputDevice)sender);
            int portIndex = (int)myEvent.Args[0];
            int inputDeviceIndex = (int)myEvent.Args[1];
            PortsList[portIndex].InputDeviceList[inputDeviceIndex] = inputDevice;
            UpdateSignalsGridView.Invoke("", e);
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Checks the integrity XBL.
        /// </summary>
        /// <param name="protocolXblNode">The protocol XBL node.</param>
        /// <returns></returns>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            // Valid when the protocol node has a Ports child and that child passes
            // CheckPortsInfoFromXBL.
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, (int)IOTags.Ports)
                || !CheckPortsInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, (int)IOTags.Ports)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the ports information from XBL.
        /// </summary>
        /// <param name="portsNode">The ports node.</param>
        /// <returns></returns>
        private bool CheckPortsInfoFromXBL(XblNode portsNode)
        {
            // Needs at least one port entry, and each needs ChannelID and BusPower tags; ECG,
            // binary input and instance sections are optional but must pass their checks when
            // present.
            XblArray portArray = (XblArray)portsNode.Items[0];
            if (!portArray.Items.Any())
                return false;

            for (int i = 0; i < portArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(portArray, i, (int)IOTags.ChannelID))
                    return false;
                if (JalvirixXBL.CheckArrayByTag(portArray, i, (int)IOTags.Ecgs))
                    if (!CheckCGInfoFromXBL(JalvirixXBL.FindNodeByTag(portArray, i, (int)IOTags.Ecgs)))
                        return false;
                if (JalvirixXBL.CheckArrayByTag(portArray, i, (int)IOTags.InputsArray))
                    if (!CheckBinInInfoFromXBL(JalvirixXBL.FindNodeByTag(portArray, i, (int)IOTags.InputsArray)))
                        return false;
                if (JalvirixXBL.CheckArrayByTag(portArray, i, (int)IOTags.Instances))
                    if (!CheckInstancesInfoFromXBL(JalvirixXBL.FindNodeByTag(portArray, i, (int)IOTags.Instances)))
                        return false;
                if (!JalvirixXBL.CheckArrayByTag(portArray, i, (int)IOTags.BusPower))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the instances information from XBL.
        /// </summary>
        /// <param name="instanceNode">The instance node.</param>
        /// <returns></returns>
        private bool CheckInstancesInfoFromXBL(XblNode instanceNode)
        {
            // An empty instance array fails, and each entry needs all five tags checked below.
            XblArray instanceArray = (XblArray)instanceNode.Items[0];
            if (!instanceArray.Items.Any())
                return false;
            for (int i = 0; i < instanceArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(instanceArray, i, (int)IOTags.InputDeviceType))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(instanceArray, i, (int)IOTags.DALIShortAddr))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(instanceArray, i, (int)IOTags.InstanceNumber))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(instanceArray, i, (int)IOTags.Resolution))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(instanceArray, i, (int)IOTags.InstEnabled))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the bin ins information from XBL.
        /// </summary>
        /// <param name="binInNode">The bin in node.</param>
        /// <returns></returns>
        private bool CheckBinInInfoFromXBL(XblNode binInNode)
        {
            // An empty binary input array fails, and each entry needs a Config tag.
            XblArray binInArray = (XblArray)binInNode.Items[0];
            if (!binInArray.Items.Any())
                return false;
            for (int i = 0; i < binInArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(binInArray, i, (int)IOTags.Config))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the control gear information from XBL.
        /// </summary>
        /// <param name="cgNode">The control gear node.</param>
        /// <returns></returns>
        private bool CheckCGInfoFromXBL(XblNode cgNode)
        {
            // An empty ECG array fails, and each entry needs a ShortAddress tag.
            XblArray ecgArray = (XblArray)cgNode.Items[0];
            if (!ecgArray.Items.Any())
                return false;
            for (int i = 0; i < ecgArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(ecgArray, i, (int)IOTags.ShortAddress))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Extracts the object information from row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="offsetColumn">The offset column.</param>
        /// <param name="offsetCfgId">The offset cfg identifier.</param>
        /// <param name="forcePort"></param>
        /// <returns></returns>
        internal DaliObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool forcePort= false)
        {
            // Reads a row from offsetColumn on: type at 6, port at 1, unit at 2, instance at 7,
            // spec index at 4, signal index at 5. ConfigID and ExternalID both take offsetCfgId.
            DaliObject newObj = new DaliObject {ConfigID = offsetCfgId};
            newObj.ExternalID = (Int16)newObj.ConfigID;
            newObj.Type = (DaliSignalType)Convert.ToInt32(row.Cells[_COL_TYPE + offsetColumn].Value.ToString());
            if (forcePort)
            {
                newObj.PortIndex = 0;
            }
            else
            {
                // Port text "A" gives port 0 and any other text port 1; forcePort sets port 0
                // regardless of the cell.
                newObj.PortIndex = (row.Cells[_COL_PORT + offsetColumn].Value.ToString() == "A") ? 0 : 1;
            }
            
            GetUnitIndexFromExcelRow(newObj, row.Cells[_COL_ECG + offsetColumn], row.Cells[_COL_INSTANCE + offsetColumn]);
            // A cell holding "-" means no index and becomes -1; other text must parse as an
            // integer, or Convert throws.
            if ((string)row.Cells[_COL_SPECINDEX + offsetColumn].Value == "-")
                newObj.SignalSpecIndex = -1;
            else
                newObj.SignalSpecIndex = Convert.ToInt32((string)row.Cells[_COL_SPECINDEX + offsetColumn].Value);

            if ((string)row.Cells[_COL_SIGINDEX + offsetColumn].Value == "-")
                newObj.SignalIndex = -1;
            else
                newObj.SignalIndex = Convert.ToInt32((string)row.Cells[_COL_SIGINDEX + offsetColumn].Value);
            return newObj;
        }

        /// <summary>
        /// Gets the unit index from excel row.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="unitCell">The unit cell.</param>
        /// <param name="instanceCell">The instance cell.</param>
        private void GetUnitIndexFromExcelRow(DaliObject obj, DataGridViewCell unitCell, DataGridViewCell instanceCell)
        {
            // Clears every unit index to -1 first, so a name that matches nothing leaves the
            // object with no unit.
            obj.InstanceIndex = -1;
            obj.EcgIndex = -1;
            obj.GroupIndex = -1;
            obj.InputDeviceIndex = -1;
            obj.BiIndex = -1;
            obj.AreaIndex = -1;

            string unitName = unitCell.Value.ToString();
            switch (obj.Type)
            {
                case DaliSignalType.ECG:
                case DaliSignalType.ERROR:
                    // Gear and groups are found by Description, and with duplicate descriptions
                    // the first match wins.
                    if (PortsList[obj.PortIndex].EcgList.Any(x => x.Description == unitName))
                        obj.EcgIndex = PortsList[obj.PortIndex].EcgList.FindIndex(x => x.Description == unitName);
                    break;
                case DaliSignalType.GROUP:
                    if (PortsList[obj.PortIndex].GroupList.Any(x => x.Description == unitName))
                        obj.GroupIndex = PortsList[obj.PortIndex].GroupList.FindIndex(x => x.Description == unitName);
                    break;
                case DaliSignalType.INSTANCE:
                    // The instance cell must hold an integer even for names with no '-'.
                    int instanceIndex = Convert.ToInt32(instanceCell.Value.ToString());
                    // Instance text with no '-' matches the device description. Otherwise the text
                    // before " -" is matched to the device description, and the device must hold
                    // an instance with the given index.
                    bool oldVersion = unitName.LastIndexOf('-') == -1;
                    // Cuts at the last '-' and also drops the character before it, so "Sensor 1 -
                    // 2" becomes "Sensor 1".
                    if (!oldVersion)
                        unitName = unitName.Substring(0, (unitName.LastIndexOf('-') - 1));

                    foreach (var item in PortsList[obj.PortIndex].InputDeviceList)
                    {
                        if (oldVersion)
                        {
                            if (item.Description == unitName)
                            {
                                obj.InputDeviceIndex = item.Idx;
                                obj.InstanceIndex = instanceIndex;
                                break;
                            }
                        }
                        else if (item.Description == unitName && item.Instances.Any(x => x.Index == instanceIndex))
                        {
                            obj.InputDeviceIndex = item.Idx;
                            obj.InstanceIndex = instanceIndex;
                            break;
                        }
                    }
                    break;
                case DaliSignalType.AREA:
                    // Areas are found by Name, and the area's own Index is stored; no match gives
                    // -1.
                    obj.AreaIndex = AreasList.Find(x => x.Name == unitName)?.Index ?? -1;
                    break;
                // Broadcast and binary input rows keep every unit index at -1.
                case DaliSignalType.BDCAST:
                case DaliSignalType.BININPUTS:
                default:
                    break;
            }

        }
    }
}
