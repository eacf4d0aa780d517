using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.MB.External
{
    /// <summary>
    /// Ports use one numbering for both media: an index below RtuNodes.Count selects an RTU node,
    /// and a port p at or above it selects TcpNodes[p - RtuNodes.Count]. After
    /// CreateEnabledDevicesList the same rule holds for the enabled lists, with
    /// EnabledRtuNodes.Count as the offset. A port of -1 means no port is set.
    /// </summary>
    public class ExternalMbm : ExternalProtocol
    {
        #region INDEXES

        /// <summary>
        /// Cell positions in a signals row; they must keep the order of the list returned by
        /// GetExternalCols, where the length, format and byte order columns are ch_format1,
        /// ch_format2 and ch_format3. The thirteen positions match ColumnsCount.
        /// </summary>
        private const int _COL_INDEX = 0;
        private const int _COL_DEVICE = 1;
        private const int _COL_SLAVENUM = 2;
        private const int _COL_BASE = 3;
        private const int _COL_READ = 4;
        private const int _COL_WRITE = 5;
        private const int _COL_DATA_LENGTH = 6;
        private const int _COL_FORMAT = 7;
        private const int _COL_BYTEORDER = 8;
        private const int _COL_ADDRESS = 9;
        private const int _COL_BIT = 10;
        private const int _COL_BITLENGHT = 11;
        private const int _COL_DEADBAND = 12;

        #endregion INDEXES

        /// <summary>
        /// Upper bound for a register address cell, and also the FirstIndex that SortMBMArray gives
        /// a device with no read object.
        /// </summary>
        private const int MAX_ADDRESS_VALUE = 65535;
        /// <summary>
        /// Device cell text that marks a broadcast object; such objects keep DeviceIndex -1.
        /// </summary>
        private const string BROADCAST_DEVICE_STRING = "Broadcast";
        /// <summary>
        /// Separator between the port part and the device part of a device cell, handed to the
        /// IntesisMb extract helpers.
        /// </summary>
        private const string DEVNAME_SPLIT = " // ";

        /// <summary>
        /// Stays null when the object is built with initilizeForm false, until GetMyForm runs;
        /// DisableRtuPortB calls into it.
        /// </summary>
        private frmExternalMBM _myForm;
        /// <summary>
        /// Read-only copies of the private constants for callers; the private constants are what
        /// the case labels in CheckAllowedValue and CheckThisValue use.
        /// </summary>
        public int COL_INDEX => _COL_INDEX;
        public int COL_DEVICE => _COL_DEVICE;
        public int COL_SLAVENUM => _COL_SLAVENUM;
        public int COL_READ => _COL_READ;
        public int COL_WRITE => _COL_WRITE;
        public int COL_DATALENGTH => _COL_DATA_LENGTH;
        public int COL_FORMAT => _COL_FORMAT;
        public int COL_BASE => _COL_BASE;
        public int COL_BYTEORDER => _COL_BYTEORDER;
        public int COL_ADDRESS => _COL_ADDRESS;
        public int COL_BIT => _COL_BIT;
        public int COL_BITLENGHT => _COL_BITLENGHT;
        public int COL_DEADBAND => _COL_DEADBAND;

        /// <summary>
        /// Full configured node lists; an object's Port indexes into them by the combined
        /// numbering. ParseTCPNodes builds each TCP node with RtuNodes.Count, so RTU nodes are set
        /// before TCP nodes are parsed.
        /// </summary>
        public List<MbmRtuNode> RtuNodes { get; set; }
        /// <summary>
        /// Every signal in grid order. The index cell of a row holds ConfigID + 1, and CheckThisRow
        /// and AutoEnumRegisters subtract one to reach the list entry, so ConfigID is kept equal to
        /// the list position by MoveRowByOne, ReorderIdxConfigs and IncrementIdxConfig.
        /// </summary>
        public List<MbmObject> MbmObjects { get; set; }
        /// <summary>
        /// Subset used for export, assigned by callers; CreateEnabledDevicesList rewrites these
        /// objects' Port and DeviceIndex to point into EnabledRtuNodes and EnabledTCPNodes, and
        /// SortMBMArray replaces the list with a sorted one.
        /// </summary>
        public List<MbmObject> EnabledMbmObjects { get; set; }
        public List<MbmObject> MbmObjectsForRestore { get; set; }
        public List<MbmTcpNode> TcpNodes { get; set; }
        /// <summary>
        /// 0 means RTU only, 1 TCP only and 2 both, as the comments in CreateExternalXBLNode state;
        /// it selects which node kinds are exported and which objects IsEnabledDevice accepts.
        /// </summary>
        public int Media { get; set; }
        /// <summary>
        /// Global deadband, written to the XBL only when it is not zero.
        /// </summary>
        public float Deadband { get; set; }
        /// <summary>
        /// Poll record settings; ParseProtocolXML uses false, false and 100 when the PollRecords
        /// element is absent. PollRecordsEnabled also adds sort keys in SortAuxiliarMBMArray.
        /// </summary>
        public bool PollRecordsEnabled { get; set; }
        public bool PollRecordMissReg { get; set; }
        public int PollRecordMaxReg { get; set; }

        /// <summary>
        /// Error objects; GetSortedObject falls back to them, GetConfigIndexFromDiagnostic searches
        /// them for virtual entries, and CreateEnabledDevicesList renumbers them along with
        /// EnabledMbmObjects.
        /// </summary>
        public List<MbmObject> EnabledMBMErrorObjects { get; set; }
        public List<MbmTcpNode> EnabledTCPNodes { get; set; }

        public List<MbmRtuNode> EnabledRtuNodes { get; set; }
        /// <summary>
        /// Records written by CreatePollRecordsNode; a null or empty list means no poll records
        /// node is written.
        /// </summary>
        public List<PollRecord> EnabledPollRecords { get; set; }

        /// <summary>
        /// Raised by AutoEnumRegisters with a CellModificationModel as sender for each renumbered
        /// address; it is invoked directly, so a handler must be attached before AutoEnumRegisters
        /// runs.
        /// </summary>
        public event EventHandler UpdateObjectInDataGridView;

        /// <summary>
        /// Passed to MbmObject.GenerateRow when a grid row is filled.
        /// </summary>
        public event EventHandler AutoEnumRegistersHandler;

        private string _myTabName = "Modbus Master";
        private string _myPrefix = "MM";

        /// <summary>
        /// Number of cells a signals row must have; CheckThisExcelRow rejects rows of any other
        /// width.
        /// </summary>
        public int ColumnsCount { get; set; } = 13;
        /// <summary>
        /// License limits; -1 switches a limit off in CheckLicense.
        /// </summary>
        public int MaxObjects { get; set; } = -1;
        public int MaxDevices { get; set; } = -1;

        // Variables to validate

        private Dictionary<int, Dictionary<uint, int>> _hashMapDevices;
        /// <summary>
        /// Used only while excelProcess is set: this map for TCP ports and _hashMapDevices above
        /// for RTU ports each map a port to its slave numbers, and each slave number to the first
        /// base seen for it, or -1 until a base cell is read, so every row of one slave must name
        /// the same base.
        /// </summary>
        private Dictionary<int, Dictionary<uint, int>> _hashMapTcpNodes;
        /// <summary>
        /// Set by the device column check through the out argument of ExtractPortFromCellName; the
        /// slave and base checks of the same row read it, so the device column must be checked
        /// first, as the column order in CheckThisExcelRow ensures.
        /// </summary>
        private bool isRTU;

        /// <summary>
        /// Port and slave number from the current Excel row's device and slave cells, read by the
        /// later cells of the row; a value of -1 turns the cross checks off.
        /// </summary>
        private int actualSlaveNum;
        private int actualPort;
        /// <summary>
        /// True only between InitializeComponentsToValidate and FinalizeComponentsToValidate;
        /// outside that window the slave and base checks test format only.
        /// </summary>
        private bool excelProcess;
        /// <summary>
        /// Column objects built by InitializeDataColumns and returned by GetExternalCols.
        /// </summary>
        private DataGridViewColumn ch_index;
        private DataGridViewColumn ch_device;
        private DataGridViewColumn ch_slaveNum;
        private DataGridViewColumn ch_base;
        private DataGridViewColumn ch_write;
        private DataGridViewColumn ch_read;
        private DataGridViewColumn ch_format1;
        private DataGridViewColumn ch_format2;
        private DataGridViewColumn ch_format3;
        private DataGridViewColumn ch_address;
        private DataGridViewColumn ch_bit;
        private DataGridViewColumn ch_bitLenght;
        private DataGridViewColumn ch_deadband;

        /// <summary>
        /// A KNX internal protocol sets IsOnlyPortB on each RTU node built in this class.
        /// </summary>
        private Internal_Protocol _internalProtocol;

        // ReSharper disable once IntroduceOptionalParameters.Global
        public ExternalMbm(Internal_Protocol internalProtocol, bool initilizeForm = true)
        {
            // With initilizeForm false no form is created. The lists start empty, which
            // ParseTCPNodes and ParseMBMObjects depend on because they append.
            if (initilizeForm)
                _myForm = new frmExternalMBM()
                {
                };
            MbmObjects = new List<MbmObject>();
            RtuNodes = new List<MbmRtuNode>();
            TcpNodes = new List<MbmTcpNode>();
            _internalProtocol = internalProtocol;
            InitializeDataColumns();
        }

        /// <summary>
        /// Second instance consulted for "2MM" lines and for objects not found in this instance; it
        /// must be set before such lines are handled.
        /// </summary>
        public ExternalMbm dualProtocol { get; set; }

        /// <summary>
        /// Builds a fresh form on every call and replaces the one kept in _myForm.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmExternalMBM()
            {
            };
            return _myForm;
        }

        /// <summary>
        /// The order must match the _COL_ constants, since rows are read by those positions.
        /// </summary>
        public override List<DataGridViewColumn> GetExternalCols()
        {
            return new List<DataGridViewColumn>
            {
                ch_index,
                ch_device,
                ch_slaveNum,
                ch_base,
                ch_read,
                ch_write,
                ch_format1,
                ch_format2,
                ch_format3,
                ch_address,
                ch_bit,
                ch_bitLenght,
                ch_deadband,
            };
        }

        public void InitializeDataColumns()
        {
            // One text-box cell template object is assigned to all thirteen columns.
            DataGridViewCell cellTemplate = new DataGridViewTextBoxCell();

            // The index column is read-only and hidden; it holds ConfigID + 1, the row's link to
            // MbmObjects.
            ch_index = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_index,
                ReadOnly = true,
                Width = 55,
                ValueType = typeof(uint),
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_indexTooltip
            };

            ch_device = new DataGridViewColumn
            {//COL_NAME_DEV
                Name = Properties.Resources.mbm_device,
                Width = 140,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_deviceTooltip
            };

            ch_slaveNum = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_slaveNum,
                Width = 70,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_slaveNumTooltip
            };

            ch_base = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_base,
                Width = 70,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_baseTooltip
            };

            ch_read = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_read,
                Width = 150,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_readTooltip
            };

            ch_write = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_write,
                Width = 150,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_writeTooltip
            };

            ch_format1 = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_lenBits,
                Width = 55,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_lenBitsTooltip
            };

            ch_format2 = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_format,
                Width = 100,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_formatTooltip
            };

            ch_format3 = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_byteOrder,
                Width = 65,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_byteOrderTooltip
            };

            ch_address = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_address,
                Width = 65,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_addressTooltip
            };

            // Bit, bit count and deadband columns start hidden; CheckThisRow locks or unlocks the
            // bit cells per row.
            ch_bit = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_bit,
                Width = 35,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_bitTooltip
            };

            ch_bitLenght = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_numOfBits,
                Width = 35,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_numOfBitsTooltip
            };

            ch_deadband = new DataGridViewColumn
            {
                Name = Properties.Resources.mbm_deadband,
                Width = 70,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = cellTemplate,
                ToolTipText = Properties.Resources.mbm_deadbandTooltip
            };
        }

        /// <summary>
        /// Copies the current settings into the form; autoCheckNode is raised while the tree and
        /// controls are filled and lowered at the end, and the internal protocol and device lists
        /// are handed over before the tree view is built.
        /// </summary>
        internal void LoadFormOptions(frmExternalMBM externalForm)
        {
            externalForm.autoCheckNode = true;
            externalForm.InitializeInternalProtocol(_internalProtocol);
            // The form receives new lists made by ToList, not RtuNodes and TcpNodes themselves.
            externalForm.InitializeDevicesArray(RtuNodes.ToList(), TcpNodes.ToList());
            externalForm.InitializeTreeView();
            externalForm.InitializeMedia(Media);
            externalForm.cb_enablePollRecords.Checked = PollRecordsEnabled;
            externalForm.nb_deadband.Value = (decimal)Deadband;
            externalForm.autoCheckNode = false;
        }

        /// <summary>
        /// Validates an imported row column by column with CheckAllowedValue and stops at the first
        /// failure, returning its RowValidation with errorColumn set to that column. A wrong cell
        /// count fails with column 0 and an empty message, and success returns OK with column -1.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage, out int errorColumn)
        {
            errorMessage = "";
            if (tempRow.Cells.Count != ColumnsCount)
            {
                errorColumn = 0;
                return RowValidation.ERROR;
            }

            RowValidation result;
            MbmObjectType? frmtValue = null;
            // Columns run in index order, so device, slave and base are checked before the later
            // columns and leave actualPort, isRTU and actualSlaveNum behind for them.
            for (int colCount = 0; colCount < ColumnsCount; colCount++)
            {
                errorColumn = colCount;
                string value = tempRow.Cells[colCount].Value.ToString();
                // Until the format is known, each column gets a fresh empty list; only the format
                // case appends to it, so a non-empty list means the parsed format was just
                // captured.
                if (frmtValue == null)
                {
                    List<object> listArgsThatNeedParse = new List<object>();
                    if (!CheckAllowedValue(colCount, -1, value, out errorMessage, out result, listArgsThatNeedParse))
                        return result;
                    if (listArgsThatNeedParse.Count > 0)//comprobem si la columna de frmt es la que viu en aquestes dades extres per afegir la var a la llista d'objectes extres que usarem pels altres values.
                        frmtValue = (MbmObjectType)listArgsThatNeedParse[0];
                }
                else
                {
                    // From the format column on, the parsed format rides in args[0], so the bit
                    // and bit count checks follow the row's format: a bitfield format needs
                    // numbers in range there, any other format needs a dash.
                    if (!CheckAllowedValue(colCount, -1, value, out errorMessage, out result, new List<object> { frmtValue }))
                        return result;
                }
            }

            errorColumn = -1;
            return RowValidation.OK;
        }

        /// <summary>
        /// Serializes the enabled configuration into one XBL node with tag 6, or forcedTag when
        /// given, holding media, deadband, RTU settings, the poll records flag, TCP nodes, signals
        /// and poll records. It needs the enabled lists filled by CreateEnabledDevicesList and the
        /// order left by SortMBMArray. Any exception is logged, leaves the node null and returns
        /// false with the resource error text.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {
                // All four enabled lists empty means nothing to export: success with a null node,
                // which callers must accept.
                if (!EnabledRtuNodes.Any() && !EnabledTCPNodes.Any() && !EnabledMbmObjects.Any() && !EnabledMBMErrorObjects.Any())
                {
                    externalNode = null;
                    return true;
                }

                if (forcedTag == -1)
                    externalNode = new XblNode(6, 0, null, true);
                else
                    externalNode = new XblNode((uint)forcedTag, 0, null, true);

                // newMedia feeds only the media child below; the RTU helpers still read Media.
                int newMedia = Media;

                XblNode deadbandNode;
                // With Media 2 the written value is narrowed to what is really enabled: no enabled
                // RTU node gives 1, otherwise no enabled TCP node gives 0. Example: Media 2 with
                // two RTU nodes and no TCP node writes 0.
                if (Media == 2)//Both RTU and TPC
                {
                    bool rtuEnabled = false;
                    bool tcpEnabled = false;
                    if (EnabledRtuNodes.Any())
                        rtuEnabled = true;
                    if (EnabledTCPNodes.Any())
                        tcpEnabled = true;

                    if (!rtuEnabled)
                        newMedia = 1;
                    else if (!tcpEnabled)
                        newMedia = 0;
                }
                byte[] mediaArray = new byte[1];
                mediaArray[0] = Convert.ToByte(newMedia);

                XblNode mediaNode = new XblNode(1, 1, mediaArray, false);
                externalNode.Items.Add(mediaNode);

                // The float becomes four BitConverter bytes in host byte order under tag 8; a zero
                // deadband writes no child.
                if (Deadband != 0)
                {
                    deadbandNode = new XblNode(8, (uint)BitConverter.GetBytes(Deadband).Length, BitConverter.GetBytes(Deadband), false);
                    externalNode.Items.Add(deadbandNode);
                }


                // A single enabled RTU node on physical port 0 writes its settings and its devices
                // (tag 3) straight under this node; any other set of RTU nodes, including none,
                // goes through CreateRtuNodesXBLNode, which returns null when there is nothing to
                // write.
                if (EnabledRtuNodes.Count == 1 && EnabledRtuNodes[0].PhysicalPort == 0)
                {
                    var rtuConfigNode = EnabledRtuNodes[0].CreateRtuConfigXblNode(Media);
                    if (rtuConfigNode != null)
                        externalNode.Items.Add(rtuConfigNode);

                    var containedDevices = EnabledRtuNodes[0].GetContainedDevicesXblNode(3);
                    if (containedDevices != null)
                        externalNode.Items.Add(containedDevices);
                }
                else
                {
                    XblNode nodeRtuConfig = CreateRtuNodesXBLNode();
                    if (nodeRtuConfig != null)
                        externalNode.Items.Add(nodeRtuConfig);
                }

                // Convert.ToByte turns the flag into 1 or 0; this child is always written.
                byte[] pollRecordsArray = new byte[1];
                pollRecordsArray[0] = Convert.ToByte(PollRecordsEnabled);

                XblNode pollRecordsNode = new XblNode(0x04, 1, pollRecordsArray, false);
                externalNode.Items.Add(pollRecordsNode);

                // The children keep a fixed order: TCP nodes, then signals, then poll records,
                // each skipped when its builder returns null.
                XblNode tcpNodes = CreateTCPNodesXBLNode();
                if (tcpNodes != null)
                    externalNode.Items.Add(tcpNodes);

                XblNode objectsNode = CreateSignalsNode();
                if (objectsNode != null)
                    externalNode.Items.Add(objectsNode);

                XblNode pollRecordlist = CreatePollRecordsNode();
                if (pollRecordlist != null)
                    externalNode.Items.Add(pollRecordlist);

                // Runs last so lengths and data are computed over every child added above.
                XBLParser.UpdateNodeLenghtAndData(ref externalNode);
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                externalNode = null;
                messageError = Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Wraps the item list of every enabled RTU node in an array under tag 9; returns null for
        /// TCP-only media or when no RTU node is enabled.
        /// </summary>
        private XblNode CreateRtuNodesXBLNode()
        {
            if (Media == 1)//only TCP
                return null;

            XblNode nodeRtuConfig = new XblNode(9, 0, null, true);
            // The array is sized to the node count up front, so Items.Length is zero only when
            // EnabledRtuNodes is empty.
            XblArray rtuConfigArray = new XblArray(1, 0, null, true, EnabledRtuNodes.Count);
            for (int i = 0; i < EnabledRtuNodes.Count; i++)
            {
                rtuConfigArray.Items[i] = EnabledRtuNodes[i].CreateXblNodeList();
            }

            if (rtuConfigArray.Items.Length == 0)
                return null;
            nodeRtuConfig.Items.Add(rtuConfigArray);
            return nodeRtuConfig;
        }

        /// <summary>
        /// Same shape as CreateRtuNodesXBLNode for TCP nodes under tag 5; returns null for RTU-only
        /// media or when no TCP node is enabled.
        /// </summary>
        private XblNode CreateTCPNodesXBLNode()
        {
            if (Media == 0)//only RTU
                return null;
            XblNode nodeTcpConfig = new XblNode(0x05, 0, null, true);
            XblArray tcpNodesArray = new XblArray(1, 0, null, true, EnabledTCPNodes.Count);
            for (int i = 0; i < EnabledTCPNodes.Count; i++)
            {
                tcpNodesArray.Items[i] = EnabledTCPNodes[i].CreateXblNodeList();
            }
            if (tcpNodesArray.Items.Length == 0)
                return null;
            nodeTcpConfig.Items.Add(tcpNodesArray);
            return nodeTcpConfig;
        }

        /// <summary>
        /// Writes one array entry per enabled object under tag 6, in the current order of
        /// EnabledMbmObjects, which is the order SortMBMArray leaves and the one the devices'
        /// FirstIndex and LastIndex refer to; returns null when no object is enabled.
        /// </summary>
        private XblNode CreateSignalsNode()
        {
            XblNode nodeObjectsConfig = new XblNode(0x06, 0, null, true);
            XblArray objectsArray = new XblArray(1, 0, null, true, EnabledMbmObjects.Count);//numero de signals
            for (int i = 0; i < EnabledMbmObjects.Count; i++)
            {
                // Each item receives the enabled RTU node count, which in the combined numbering
                // is the first TCP port.
                objectsArray.Items[i] = EnabledMbmObjects[i].GenerateXBLItem(EnabledRtuNodes.Count);
                // Lengths for entry i are updated right after it is filled, before the next entry.
                XBLParser.UpdateArrayLenghtAndData(ref objectsArray, i);
            }
            if (EnabledMbmObjects.Count > 0)
            {
                nodeObjectsConfig.Items.Add(objectsArray);
                return nodeObjectsConfig;
            }
            return null;
        }

        /// <summary>
        /// Writes one entry per enabled poll record under tag 7; returns null when the list is null
        /// or empty.
        /// </summary>
        private XblNode CreatePollRecordsNode()
        {
            if (EnabledPollRecords == null || !EnabledPollRecords.Any())
            {
                return null;
            }

            XblNode nodePollRecordsConfig = new XblNode(0x07, 0, null, true);
            XblArray pollRecordsArray = new XblArray(1, 0, null, true, EnabledPollRecords.Count);
            for (int i = 0; i < EnabledPollRecords.Count; i++)
            {
                pollRecordsArray.Items[i] = new List<XblElement>();

                // Four bytes: IndexFirst then IndexLast, each cast to ushort and passed through
                // XBLParser.ReverseBytes before BitConverter; the casts keep only the low 16 bits.
                byte[] endRegisters = new byte[2 * 2];
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)EnabledPollRecords[i].IndexFirst)), 0, endRegisters, 0, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)EnabledPollRecords[i].IndexLast)), 0, endRegisters, 2, 2);

                XblNode registersIndexsXblNode = new XblNode(0x01, (uint)endRegisters.Length, endRegisters, false);
                pollRecordsArray.Items[i].Add(registersIndexsXblNode);

                byte[] numBytes = new byte[2];
                // Register count of the record, both ends included: RegStart 10 and RegStop 13
                // give 4.
                Buffer.BlockCopy(BitConverter.GetBytes(
                    XBLParser.ReverseBytes((ushort)(EnabledPollRecords[i].RegStop - EnabledPollRecords[i].RegStart + 1))), 0, numBytes, 0, 2);

                XblNode numBytesRecordXblNode = new XblNode(0x02, (uint)numBytes.Length, numBytes, false);
                pollRecordsArray.Items[i].Add(numBytesRecordXblNode);

                // Updates the lengths of entry i after both of its children are added.
                XBLParser.UpdateArrayLenghtAndData(ref pollRecordsArray, i);
            }
            if (EnabledPollRecords.Count > 0)
            {
                nodePollRecordsConfig.Items.Add(pollRecordsArray);
                return nodePollRecordsConfig;
            }
            return null;
        }

        /// <summary>
        /// Puts objects with a read function first and write-only objects after, sorts each group,
        /// and stores in each enabled device the first and last position of its read objects. It
        /// must run after CreateEnabledDevicesList, because it matches objects by the renumbered
        /// Port and DeviceIndex.
        /// </summary>
        internal void SortMBMArray()
        {
            List<MbmObject> validatedObjects = new List<MbmObject>();
            List<MbmObject> cyclicsObjects = new List<MbmObject>();

            // Objects whose ReadFunc is NO_FUNCTION go to the second group.
            foreach (MbmObject singleObject in EnabledMbmObjects)
            {
                if (singleObject.ReadFunc != ModbusFunction.NO_FUNCTION)
                {
                    validatedObjects.Add(singleObject);
                }
                else
                {
                    cyclicsObjects.Add(singleObject);
                }
            }

            // Each group is sorted on its own, so the read group stays ahead of the write-only
            // group whatever the sort keys.
            validatedObjects = SortAuxiliarMBMArray(validatedObjects);
            cyclicsObjects = SortAuxiliarMBMArray(cyclicsObjects);

            // RTU ports are node positions in EnabledRtuNodes; the TCP loop below adds this count
            // to its node positions.
            int rtuCount = EnabledRtuNodes.Count;
            foreach (MbmRtuNode node in EnabledRtuNodes)
            {
                foreach (MbmDevice dev in node.ContainedDevices)
                {
                    // Positions are taken in the read group only; since that group comes first in
                    // the final list, they stay valid after the write-only group is appended.
                    // Example: sorted read objects port0/dev0, port0/dev0, port0/dev1 give device
                    // 0 indices 0 to 1 and device 1 indices 2 to 2.
                    int firstObjectIndex = validatedObjects.FindIndex(x => x.DeviceIndex == node.ContainedDevices.IndexOf(dev) && x.Port == EnabledRtuNodes.IndexOf(node));
                    int lastObjectIndex = validatedObjects.FindLastIndex(x => x.DeviceIndex == node.ContainedDevices.IndexOf(dev) && x.Port == EnabledRtuNodes.IndexOf(node));

                    // A device without read objects gets FirstIndex 65535 and LastIndex 0.
                    if (firstObjectIndex == -1)
                        firstObjectIndex = MAX_ADDRESS_VALUE;
                    if (lastObjectIndex == -1)
                        lastObjectIndex = 0;
                    dev.FirstIndex = firstObjectIndex;
                    dev.LastIndex = lastObjectIndex;
                }
            }
            foreach (MbmTcpNode node in EnabledTCPNodes)
            {
                foreach (MbmDevice dev in node.ContainedDevices)
                {
                    int firstObjectIndex = validatedObjects.FindIndex(x => x.DeviceIndex == node.ContainedDevices.IndexOf(dev) && x.Port == (EnabledTCPNodes.IndexOf(node) + rtuCount));
                    int lastObjectIndex = validatedObjects.FindLastIndex(x => x.DeviceIndex == node.ContainedDevices.IndexOf(dev) && x.Port == (EnabledTCPNodes.IndexOf(node) + rtuCount));

                    if (firstObjectIndex == -1)
                        firstObjectIndex = MAX_ADDRESS_VALUE;
                    if (lastObjectIndex == -1)
                        lastObjectIndex = 0;
                    dev.FirstIndex = firstObjectIndex;
                    dev.LastIndex = lastObjectIndex;
                }
            }

            validatedObjects.AddRange(cyclicsObjects);
            EnabledMbmObjects = validatedObjects.ToList();
        }

        /// <summary>
        /// Orders by port, then device; with poll records on, also by read function, address and
        /// bit, so the objects of one function on one device sit together in address order. OrderBy
        /// is a stable sort, so equal keys keep their previous order.
        /// </summary>
        private List<MbmObject> SortAuxiliarMBMArray(List<MbmObject> objectsArray)
        {
            List<MbmObject> sortedObjectsArray;
            if (!PollRecordsEnabled)
                sortedObjectsArray = objectsArray.OrderBy(x => x.Port).ThenBy(z => z.DeviceIndex).ToList();
            else
                sortedObjectsArray = objectsArray.OrderBy(x => x.Port).ThenBy(z => z.DeviceIndex).ThenBy(x => x.ReadFunc).ThenBy(x => x.Address).ThenBy(x => x.Bit).ToList();

            return sortedObjectsArray;
        }

        /// <summary>
        /// Loads settings, nodes and signals from a protocol XML element, accepting both the layout
        /// with an RtuNodes element and an older flat layout with one serial port. ParseTCPNodes
        /// and ParseMBMObjects append, so this suits an instance whose TcpNodes and MbmObjects are
        /// still empty.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node, bool intializeDualPort = false)
        {
            XmlNode sourceNode;
            bool dualPortRTU = false;
            // Media is required; Deadband falls back to 0.
            Media = Convert.ToInt32(node.SelectSingleNode("Media").InnerText);
            Deadband = (float)XmlUtils.GetInnerTextWithDefault(node, "Deadband", 0d);

            // ParseRtuNodes replaces RtuNodes and reports whether the RtuNodes element exists.
            bool useNewXML = ParseRtuNodes(node.SelectSingleNode("RtuNodes"));//new XML
            if (!useNewXML)//old XML
            {
                // Older layout: the serial settings sit directly under the protocol element and
                // become one RTU node on physical port 0, with PollAfterWrite and PollReadSignal
                // optional and false by default.
                RtuNodes = new List<MbmRtuNode>();
                RtuNodes.Add(new MbmRtuNode
                {
                    BaudRate = Convert.ToInt32(node.SelectSingleNode("Baudrate").InnerText),
                    DataBits = Convert.ToInt32(node.SelectSingleNode("DataBits").InnerText),
                    Parity = Convert.ToInt32(node.SelectSingleNode("Parity").InnerText),
                    StopBits = Convert.ToInt32(node.SelectSingleNode("StopBits").InnerText),
                    TimeInterFrame = Convert.ToInt32(node.SelectSingleNode("TimeInterFrame").InnerText),
                    PhysicalPort = 0,
                    PollAfterWrite = Convert.ToBoolean(XmlUtils.GetInnerTextWithDefault(node, "PollAfterWrite", "False")),
                    PollEnableReadSignal = Convert.ToBoolean(XmlUtils.GetInnerTextWithDefault(node, "PollReadSignal", "False")),
                    IsOnlyPortB = _internalProtocol == Internal_Protocol.KNX
                });

                // A dual port request adds a copy of that node as physical port 1, with its
                // devices cleared.
                if (intializeDualPort)
                {
                    RtuNodes.Add(new MbmRtuNode(RtuNodes.Last()) { PhysicalPort = 1 });
                    RtuNodes.Last().ContainedDevices.Clear();
                    dualPortRTU = true;
                }

                sourceNode = node.SelectSingleNode("RTUDevices");
                // Devices from RTUDevices go to the first node only; a missing element gives an
                // empty list.
                RtuNodes[0].ContainedDevices = ParseMBMDevices(sourceNode);
            }

            // When PollRecords is present, all three of its attributes are required.
            if (node.SelectSingleNode("PollRecords") != null)
            {
                PollRecordsEnabled = Convert.ToBoolean(node.SelectSingleNode("PollRecords").Attributes["Enabled"].Value);
                PollRecordMissReg = Convert.ToBoolean(node.SelectSingleNode("PollRecords").Attributes["UseMissingReg"].Value);
                PollRecordMaxReg = Convert.ToInt32(node.SelectSingleNode("PollRecords").Attributes["MaxRegisters"].Value);
            }
            else
            {
                PollRecordsEnabled = false;
                PollRecordMissReg = false;
                PollRecordMaxReg = 100;
            }

            // TCP nodes are parsed after RTU nodes, since each one is built with RtuNodes.Count.
            sourceNode = node.SelectSingleNode("TCPNodes");
            ParseTCPNodes(sourceNode);

            sourceNode = node.SelectSingleNode("Signals");
            ParseMBMObjects(sourceNode);

            // In the older layout every port above 0 was a TCP port following the single RTU port;
            // after RTU port 1 is added, those objects move up one. Example: an object on port 1,
            // the first TCP node, moves to port 2. Objects on port 0 or -1 are unchanged.
            if (dualPortRTU)
            {
                foreach (var obj in MbmObjects.Where(x => x.Port > 0))
                    obj.Port++;
            }
        }

        /// <summary>
        /// Builds one RTU node per RtuNode child, using the child's position as both constructor
        /// index and PhysicalPort. Returns true when the RtuNodes element exists, even with no
        /// children, and false with an empty list when it does not.
        /// </summary>
        private bool ParseRtuNodes(XmlNode node)
        {
            RtuNodes = new List<MbmRtuNode>();
            if (node != null)
            {
                for (int i = 0; i < node.SelectNodes("RtuNode").Count; i++)
                {
                    RtuNodes.Add(new MbmRtuNode(node.SelectNodes("RtuNode")[i], i) { PhysicalPort = i, IsOnlyPortB = _internalProtocol == Internal_Protocol.KNX });
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the layout ParseProtocolXML reads back: Media, Deadband, the PollRecords
        /// attributes, then RtuNodes, TCPNodes and Signals, always in the layout with an RtuNodes
        /// element. It appends to the given element and returns it.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement auxNodes = xDoc.CreateElement("Media");
            auxNodes.InnerText = Media.ToString();
            node.AppendChild(auxNodes);

            auxNodes = xDoc.CreateElement("Deadband");
            auxNodes.InnerText = Deadband.ToString();
            node.AppendChild(auxNodes);

            auxNodes = xDoc.CreateElement("PollRecords");
            auxNodes.SetAttribute("Enabled", PollRecordsEnabled.ToString());
            auxNodes.SetAttribute("UseMissingReg", PollRecordMissReg.ToString());
            auxNodes.SetAttribute("MaxRegisters", PollRecordMaxReg.ToString());
            node.AppendChild(auxNodes);

            auxNodes = xDoc.CreateElement("RtuNodes");
            foreach (MbmRtuNode x in RtuNodes)
            {
                auxNodes.AppendChild(x.ToXml(xDoc));
            }
            node.AppendChild(auxNodes);

            auxNodes = xDoc.CreateElement("TCPNodes");
            foreach (MbmTcpNode x in TcpNodes)
            {
                auxNodes.AppendChild(x.ToXML(xDoc));
            }
            node.AppendChild(auxNodes);

            auxNodes = xDoc.CreateElement("Signals");
            // Signals are written in list order through CreateObjectNode.
            for (int i = 0; i < MbmObjects.Count; i++)
            {
                XmlElement signalNode = CreateObjectNode(i, xDoc);
                auxNodes.AppendChild(signalNode);
            }
            node.AppendChild(auxNodes);
            return node;
        }

        /// <summary>
        /// Appends one MbmObject per Signal child; a null element adds nothing. The other children
        /// are required, while IsBroadcast, Deadband and Virtual are optional.
        /// </summary>
        internal void ParseMBMObjects(XmlNode auxNode)
        {
            if (auxNode == null)
                return;

            foreach (XmlNode nodeITM in auxNode.SelectNodes("Signal"))
            {
                MbmObject mObject = new MbmObject();
                mObject.ConfigID = Convert.ToInt16(nodeITM.SelectSingleNode("idxConfig").InnerText);
                mObject.ExternalID = Convert.ToInt16(nodeITM.SelectSingleNode("idxExternal").InnerText);
                mObject.FilterIDs = JalvirixConversion.ParseConversionIDs(nodeITM.SelectSingleNode("IdxFilters").InnerText);
                mObject.OperationIDs = JalvirixConversion.ParseConversionIDs(nodeITM.SelectSingleNode("IdxOperations").InnerText);

                mObject.ConversionID = 255;//This value is only used with the XBL. When validating the project it's ignored.

                // A stored port of 255 is read back as -1, the no-port value.
                mObject.Port = Convert.ToInt16(nodeITM.SelectSingleNode("Port").InnerText);
                if (mObject.Port == 255)
                {
                    mObject.Port = -1;
                }
                mObject.DeviceIndex = Convert.ToInt16(nodeITM.SelectSingleNode("DeviceIndex").InnerText);
                mObject.IsBroadcast = Convert.ToBoolean(XmlUtils.GetInnerTextWithDefault(nodeITM, "IsBroadcast", "False"));
                mObject.ReadFunc = IntesisMb.GetModbusFuncFromString(nodeITM.SelectSingleNode("ReadFunc").InnerText);
                mObject.WriteFunc = IntesisMb.GetModbusFuncFromString(nodeITM.SelectSingleNode("WriteFunc").InnerText);
                mObject.DataLength = Convert.ToInt16(nodeITM.SelectSingleNode("LenBits").InnerText);
                mObject.Format = (MbmObjectType)Convert.ToInt16(nodeITM.SelectSingleNode("Format").InnerText);
                // A STRING format is loaded as NO_FORMAT.
                if (mObject.Format == MbmObjectType.STRING)
                    mObject.Format = MbmObjectType.NO_FORMAT;
                mObject.ByteOrder = Convert.ToInt16(nodeITM.SelectSingleNode("ByteOrder").InnerText);
                mObject.Bit = Convert.ToInt16(nodeITM.SelectSingleNode("Bit").InnerText);
                mObject.NumOfBits = Convert.ToInt16(nodeITM.SelectSingleNode("NumOfBits").InnerText);
                // A bit count of 0 is raised to 1.
                if (mObject.NumOfBits == 0)
                    mObject.NumOfBits = 1;
                mObject.Address = Convert.ToInt32(nodeITM.SelectSingleNode("Address").InnerText);
                mObject.DeadBand = (float)XmlUtils.GetInnerTextWithDefault(nodeITM, "Deadband", 0d);

                XmlNode nodeVirtual = nodeITM.SelectSingleNode("Virtual");
                if (nodeVirtual != null)
                {
                    mObject.IsVirtual = Convert.ToBoolean(nodeVirtual.Attributes["Status"].Value);
                    mObject.IsFixed = Convert.ToBoolean(nodeVirtual.Attributes["Fixed"].Value);
                }
                else
                {
                    mObject.IsVirtual = false;
                    mObject.IsFixed = false;
                }
                // Virtual objects get DataLength -1, the value ExtractObjectInfoFromRow treats as
                // fixed.
                if (mObject.IsVirtual)
                    mObject.DataLength = -1;

                MbmObjects.Add(mObject);
            }
        }

        /// <summary>
        /// Builds one MbmDevice per Device child in document order; a null element gives an empty
        /// list rather than null.
        /// </summary>
        internal List<MbmDevice> ParseMBMDevices(XmlNode auxNode)
        {
            if (auxNode == null)
                return new List<MbmDevice>();

            List<MbmDevice> containedDevices = new List<MbmDevice>();

            XmlNodeList nodeList = auxNode.SelectNodes("Device");
            for (int i = 0; i < nodeList.Count; i++)
                containedDevices.Add(new MbmDevice(nodeList[i], 0));

            return containedDevices;
        }

        /// <summary>
        /// Appends TCP nodes, each built with RtuNodes.Count; a null element leaves TcpNodes as it
        /// is.
        /// </summary>
        internal void ParseTCPNodes(XmlNode auxNode)
        {
            if (auxNode == null)
                return;

            foreach (XmlNode nodeELM in auxNode.SelectNodes("TCPNode"))
            {
                TcpNodes.Add(new MbmTcpNode(nodeELM, RtuNodes.Count));
            }
        }

        /// <summary>
        /// Counts enabled devices in every configured node, whatever Media says, against
        /// MaxDevices, then enabled objects against MaxObjects; -1 turns either check off. Example:
        /// MaxDevices 4 with five enabled devices fails with the license message formatted with 4.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            int countDevices = 0;
            foreach (MbmRtuNode rtu in RtuNodes)
            {
                countDevices += rtu.ContainedDevices.Where(x => x.Enabled).ToList().ToList().Count;
            }
            foreach (MbmTcpNode tcp in TcpNodes)
            {
                countDevices += tcp.ContainedDevices.Where(x => x.Enabled).ToList().Count;
            }

            if (MaxDevices != -1 && countDevices > MaxDevices)
            {
                errorMessage = string.Format(Resources.message_license_devices, MaxDevices);
                return false;
            }

            if (MaxObjects != -1 && EnabledMbmObjects.Count > MaxObjects)
            {
                errorMessage = Properties.Resources.error_maxObjects + MaxObjects;
                return false;
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Serializes MbmObjects[i] to a Signal element with an ID attribute and one child per
        /// field, using the names ParseMBMObjects reads; enums are written as their integer values.
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            XmlElement nodeAux;
            XmlElement objectNode = xDoc.CreateElement("Signal");
            objectNode.SetAttribute("ID", MbmObjects[i].ConfigID.ToString());
            nodeAux = xDoc.CreateElement("idxConfig");
            nodeAux.InnerText = MbmObjects[i].ConfigID.ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("idxExternal");
            nodeAux.InnerText = MbmObjects[i].ConfigID.ToString();
            objectNode.AppendChild(nodeAux);

            // Conversion references become "index,flag" pairs joined by ";", with flag 1 for
            // inverted: operations 3 (not inverted) and 7 (inverted) give "3,0;7,1", and no
            // operations give an empty text.
            nodeAux = xDoc.CreateElement("IdxOperations");
            string value = "";
            for (int j = 0; j < MbmObjects[i].OperationIDs.Count; j++)
            {
                value += MbmObjects[i].OperationIDs[j].ConversionIndex.ToString();
                if (MbmObjects[i].OperationIDs[j].IsInverted)
                    value += ",1";
                else
                    value += ",0";
                if (j != MbmObjects[i].OperationIDs.Count - 1)
                    value += ";";
            }
            nodeAux.InnerText = value;
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("IdxFilters");
            value = "";
            for (int j = 0; j < MbmObjects[i].FilterIDs.Count; j++)
            {
                value += MbmObjects[i].FilterIDs[j].ConversionIndex.ToString();
                if (MbmObjects[i].FilterIDs[j].IsInverted)
                    value += ",1";
                else
                    value += ",0";
                if (j != MbmObjects[i].FilterIDs.Count - 1)
                    value += ";";
            }
            nodeAux.InnerText = value;
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("Port");
            nodeAux.InnerText = MbmObjects[i].Port.ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("DeviceIndex");
            nodeAux.InnerText = MbmObjects[i].DeviceIndex.ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("IsBroadcast");
            nodeAux.InnerText = MbmObjects[i].IsBroadcast.ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("ReadFunc");
            nodeAux.InnerText = ((int)MbmObjects[i].ReadFunc).ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("WriteFunc");
            nodeAux.InnerText = ((int)MbmObjects[i].WriteFunc).ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("LenBits");
            nodeAux.InnerText = MbmObjects[i].DataLength.ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("Format");
            nodeAux.InnerText = ((int)MbmObjects[i].Format).ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("ByteOrder");
            nodeAux.InnerText = MbmObjects[i].ByteOrder.ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("Bit");
            nodeAux.InnerText = MbmObjects[i].Bit.ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("NumOfBits");
            nodeAux.InnerText = MbmObjects[i].NumOfBits.ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("Address");
            nodeAux.InnerText = MbmObjects[i].Address.ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("Deadband");
            nodeAux.InnerText = MbmObjects[i].DeadBand.ToString();
            objectNode.AppendChild(nodeAux);

            nodeAux = xDoc.CreateElement("Virtual");
            nodeAux.SetAttribute("Status", MbmObjects[i].IsVirtual.ToString());
            nodeAux.SetAttribute("Fixed", MbmObjects[i].IsFixed.ToString());
            objectNode.AppendChild(nodeAux);

            return objectNode;
        }

        /// <summary>
        /// Gives each enabled object a conversion index: 255 when it has no filters and no
        /// operations, otherwise the index JalvirixConversion.CreateConversionList returns for the
        /// project filter, operation and active conversion lists. The entry is replaced by a new
        /// MbmObject built from the old one.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < EnabledMbmObjects.Count; i++)
            {
                int idxConversion = 255;
                if (EnabledMbmObjects[i].FilterIDs.Count > 0 || EnabledMbmObjects[i].OperationIDs.Count > 0)
                    idxConversion = JalvirixConversion.CreateConversionList(EnabledMbmObjects[i].FilterIDs, EnabledMbmObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                MbmObject modifiedObj = new MbmObject(EnabledMbmObjects[i]);
                modifiedObj.ConversionID = (short)idxConversion;
                EnabledMbmObjects[i] = modifiedObj;
            }
        }

        /// <summary>
        /// Imports RTU signals from a tab-separated V4 file: the first four lines are skipped, and
        /// each later line adds one object on port 0 whose ConfigID and ExternalID equal the
        /// MbmObjects count at that moment, so objects keep file order. A malformed number makes
        /// Convert throw.
        /// </summary>
        internal void ParseMBM_RTUObjectsFromEIBV4(string signalsFile, bool isBigEndian, bool zeroBased)
        {
            string[] fileLines = System.IO.File.ReadAllLines(signalsFile, System.Text.Encoding.Default);

            for (int i = 4; i < fileLines.Length; i++)
            {
                string[] lineCotents = fileLines[i].Split('\t');
                int deviceIndex = -1;
                // Column 1 is the 1-based device number; an empty cell gives device index -1.
                if (lineCotents[1] != "")
                    deviceIndex = Convert.ToInt32(lineCotents[1]) - 1;

                //Default values
                int lenBits = 1;
                int format = 255;
                int byteOrder = 255;
                // Column 3 holds the V4 format; a dash or an empty cell keeps the single-bit
                // defaults.
                if (lineCotents[3] != "-" && lineCotents[3] != "")
                {
                    ParseMBMFormatFromV4(lineCotents[3], out lenBits, out format, out byteOrder, isBigEndian);
                }
                int readFunc, writeFunc;
                // The read/write mode comes from whether columns 10 to 13 contain R, W, T and U.
                var readWriteMode = QuameTix.Protocols.KNX.JalvirixKnx.GetV4ReadWriteMode(lineCotents[10].Contains("R"), lineCotents[11].Contains("W"), lineCotents[12].Contains("T"), lineCotents[13].Contains("U"));
                // The number before the first dash in column 2 is the V4 function;
                // ParseMBMFunctionFromV4 turns it into read and write codes, -1 when absent.
                ParseMBMFunctionFromV4(Convert.ToInt32(lineCotents[2].Split('-')[0]), lenBits, out readFunc, out writeFunc, readWriteMode);
                int bit = -1;
                if (lineCotents[5] != "-" && lineCotents[5] != "")
                    bit = Convert.ToInt32(lineCotents[5]);
                int address = 255;
                // Column 4 is the address; in a file that is not zero-based it is lowered by one,
                // so 10 becomes 9. A dash or empty cell keeps 255.
                if (lineCotents[4] != "-" && lineCotents[4] != "")
                {
                    address = Convert.ToInt32(lineCotents[4]);
                    if (!zeroBased)//EIB BinFiles start at 1, and we need 0
                        address--;
                }

                if (lineCotents[2].StartsWith("0")) // if first number is 0, then it's a Virtual Signal
                {
                    // Virtual objects take fixed values for write function, length, format, byte
                    // order and address, and are both virtual and fixed.
                    CreateMBMObject(idxConfig: MbmObjects.Count,
                        idxExternal: MbmObjects.Count, port: 0, deviceIndex, readFunc, writeFunc: 255, dataLength: 255,
                        format: 99, byteOrder: 255, bit: bit, numOfBits: 0, address: 255, isVirtual: true, isFixed: true);
                }
                else
                {
                    // Regular object: bit from column 5 or -1, and numOfBits 0, which
                    // CreateMBMObject turns into -1 when the bit is -1.
                    CreateMBMObject(idxConfig: MbmObjects.Count,
                        idxExternal: MbmObjects.Count, port: 0, deviceIndex, readFunc, writeFunc, dataLength: lenBits,
                        format: format, byteOrder: byteOrder, bit: bit, numOfBits: 0, address: address, isVirtual: false, isFixed: false);
                }
            }
        }

        /// <summary>
        /// Checks the enabled lists against limits: MaxObjects objects, two RTU nodes, five TCP
        /// nodes and MaxDevices devices per enabled node; the first breach returns its fixed
        /// English message.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledMbmObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of MBM objects exceeded";
                return false;
            }

            if (EnabledRtuNodes.Count > 2)
            {
                messageError = "Maximum number of RTU Nodes exceeded";
                return false;
            }

            if (EnabledTCPNodes.Count > 5)
            {
                messageError = "Maximum number of TCP Nodes exceeded";
                return false;
            }

            foreach (var rtu in EnabledRtuNodes)
            {
                if (rtu.ContainedDevices.Count > MaxDevices)
                {
                    messageError = "Maximum number of MBM RTU devices exceeded";
                    return false;
                }
            }
            foreach (var tcp in EnabledTCPNodes)
            {
                if (tcp.ContainedDevices.Count > MaxDevices)
                {
                    messageError = "Maximum number of MBM TCP devices exceeded";
                    return false;
                }
            }

            messageError = "";
            return true;
        }

        /// <summary>
        /// Looks an object up by ConfigID in EnabledMbmObjects, then in EnabledMBMErrorObjects;
        /// null when neither has it.
        /// </summary>
        internal MbmObject GetSortedObject(int objConfigID)
        {
            if (EnabledMbmObjects.FindIndex(x => x.ConfigID == objConfigID) != -1)
                return EnabledMbmObjects.Find(x => x.ConfigID == objConfigID);
            else
                return EnabledMBMErrorObjects.Find(x => x.ConfigID == objConfigID);
        }

        /// <summary>
        /// Same import as ParseMBM_RTUObjectsFromEIBV4 for the BACnet V4 layout: five header lines
        /// are skipped, column 1 must hold a device number, and the mode comes from the BACnet type
        /// number before the dash in column 8. A nonzero column 6 adds a ConversionV4; conversions
        /// stays null when no line has one.
        /// </summary>
        internal void ParseMBM_RTUObjectsFromBACV4(string signalsFile, bool isBigEndian, bool zeroBased, out List<ConversionV4> conversions)
        {
            conversions = null;
            string[] fileLines = System.IO.File.ReadAllLines(signalsFile, System.Text.Encoding.Default);

            for (int i = 5; i < fileLines.Length; i++)
            {
                string[] lineCotents = fileLines[i].Split('\t');
                int deviceIndex = Convert.ToInt32(lineCotents[1]) - 1;

                //Default values
                int lenBits = 1;
                int format = 255;
                int byteOrder = 255;
                if (lineCotents[3] != "-" && lineCotents[3] != "")
                {
                    ParseMBMFormatFromV4(lineCotents[3], out lenBits, out format, out byteOrder, isBigEndian);
                }
                int readFunc, writeFunc;
                var readWriteMode = QuameTix.Protocols.BAC.JalvirixBACnet.GetV4ReadWriteMode((QuameTix.Protocols.BAC.BacnetType)Convert.ToInt32(lineCotents[8].Split('-')[0]));
                ParseMBMFunctionFromV4(Convert.ToInt32(lineCotents[2].Split('-')[0]), lenBits, out readFunc, out writeFunc, readWriteMode);
                int bit = -1;
                if (lineCotents[5] != "-" && lineCotents[5] != "")
                    bit = Convert.ToInt32(lineCotents[5]);
                int address = 255;
                if (lineCotents[4] != "-" && lineCotents[4] != "")
                {
                    address = Convert.ToInt32(lineCotents[4]);
                    if (!zeroBased)//EIB BinFiles start at 1, and we need 0
                        address--;
                }
                ushort fracValue;
                // Column 6 must parse as an unsigned 16-bit number other than 0 to add a
                // conversion.
                if (ushort.TryParse(lineCotents[6], out fracValue) && fracValue != 0)
                {
                    if (conversions == null)
                        conversions = new List<ConversionV4>();

                    // The conversion gets MbmObjects.Count before the object below is created,
                    // which is that object's ConfigID.
                    conversions.Add(ManageThisFracValue(fracValue, MbmObjects.Count));
                }

                if (lineCotents[2].StartsWith("0")) // if first number is 0, then it's a Virtual Signal
                {
                    CreateMBMObject(idxConfig: MbmObjects.Count,
                        idxExternal: MbmObjects.Count, port: 0, deviceIndex, readFunc, writeFunc: 255, dataLength: 255,
                        format: 99, byteOrder: 255, bit: bit, numOfBits: 0, address: 255, isVirtual: true, isFixed: true);
                }
                else
                {
                    CreateMBMObject(idxConfig: MbmObjects.Count,
                        idxExternal: MbmObjects.Count, port: 0, deviceIndex, readFunc, writeFunc, dataLength: lenBits,
                        format: format, byteOrder: byteOrder, bit: bit, numOfBits: 0, address: address, isVirtual: false, isFixed: false);
                }
            }
        }

        /// <summary>
        /// Builds an ARITH conversion with the value as Param1, 1 as Param2 and 0 for the others,
        /// tied to the given config ID; a zero value gives null.
        /// </summary>
        private ConversionV4 ManageThisFracValue(ushort fracValue, int cfgId)
        {
            if (fracValue > 0)
            {
                Conversion newConv = new Conversion()
                {
                    Param1 = fracValue,
                    Param2 = 1.0f,//value
                    Param3 = 0.0f,//value
                    Param4 = 0.0f,//value
                    Type = QuameTix.Enums.ConversionType.ARITH
                };
                return new ConversionV4()
                {
                    Conversion = newConv,
                    ConfigID = cfgId
                };
            }
            return null;
        }

        /// <summary>
        /// Imports TCP signals from a BACnet V4 file, skipping four lines; columns sit one place to
        /// the right of the RTU layout because column 2 holds the slave number. Lines with an
        /// unknown node, a non-numeric slave or a function starting with 0 add nothing.
        /// </summary>
        internal void ParseMBM_TCPObjectsFromBACV4(string signalsFile, bool isBigEndian, bool zeroBased)
        {
            string[] fileLines = System.IO.File.ReadAllLines(signalsFile, System.Text.Encoding.Default);

            for (int i = 4; i < fileLines.Length; i++)
            {
                bool errorFound = false;
                string[] lineCotents = fileLines[i].Split('\t');
                // Column 1 is the 1-based TCP node number; a number above TcpNodes.Count marks the
                // line as an error.
                int tcpNodeIndex = Convert.ToInt32(lineCotents[1]);
                if ((tcpNodeIndex - 1) >= TcpNodes.Count)
                    errorFound = true;
                // Port in the combined numbering: with 2 RTU nodes, TCP node 1 becomes port 2.
                int portIndex = tcpNodeIndex + RtuNodes.Count - 1;
                int slaveIndex = -1;
                int deviceIndex = -1;
                // The device is found by slave number in that node; no match leaves device index
                // -1 without marking an error.
                if (int.TryParse(lineCotents[2], out slaveIndex) && (tcpNodeIndex - 1) < TcpNodes.Count)
                {
                    deviceIndex = TcpNodes[portIndex - RtuNodes.Count].ContainedDevices.FindIndex(x => x.SlaveIndex == slaveIndex);
                }
                else
                {
                    errorFound = true;
                }

                //Default values
                int lenBits = 1;
                int format = 255;
                int byteOrder = 255;
                if (lineCotents[4] != "-" && lineCotents[4] != "")
                {
                    ParseMBMFormatFromV4(lineCotents[4], out lenBits, out format, out byteOrder, isBigEndian);
                }
                int readFunc, writeFunc;
                var readWriteMode = QuameTix.Protocols.BAC.JalvirixBACnet.GetV4ReadWriteMode((QuameTix.Protocols.BAC.BacnetType)Convert.ToInt32(lineCotents[9].Split('-')[0]));
                ParseMBMFunctionFromV4(Convert.ToInt32(lineCotents[3].Split('-')[0]), lenBits, out readFunc, out writeFunc, readWriteMode);
                int bit = -1;

                if (lineCotents[6] != "-" && lineCotents[6] != "")
                    bit = Convert.ToInt32(lineCotents[6]);

                int address = 255;
                if (lineCotents[5] != "-" && lineCotents[5] != "")
                {
                    address = Convert.ToInt32(lineCotents[5]);
                    if (!zeroBased)//EIB BinFiles start at 1, and we need 0
                        address--;
                }
                if (!errorFound && !lineCotents[3].StartsWith("0"))
                    CreateMBMObject(idxConfig: MbmObjects.Count,
                        idxExternal: MbmObjects.Count, port: portIndex, deviceIndex, readFunc, writeFunc, dataLength: lenBits,
                        format: format, byteOrder: byteOrder, bit: bit, numOfBits: 0, address: address, isVirtual: false, isFixed: false);
            }
        }

        /// <summary>
        /// EIB V4 variant of the TCP import: the object's port is the file's node number itself,
        /// with no RTU offset, the device is looked up in TcpNodes[number - 1], the mode comes from
        /// R, W, T and U in columns 11 to 14, and lines whose function starts with 0 are not
        /// skipped.
        /// </summary>
        internal void ParseMBM_TCPObjectsFromEIBV4(string signalsFile, bool isBigEndian, bool zeroBased)
        {
            string[] fileLines = System.IO.File.ReadAllLines(signalsFile, System.Text.Encoding.Default);

            for (int i = 4; i < fileLines.Length; i++)
            {
                bool errorFound = false;
                string[] lineCotents = fileLines[i].Split('\t');
                int tcpNodeIndex = Convert.ToInt32(lineCotents[1]);
                if ((tcpNodeIndex - 1) >= TcpNodes.Count)
                    errorFound = true;
                int portIndex = tcpNodeIndex;
                int slaveIndex = -1;
                int deviceIndex = -1;
                if (int.TryParse(lineCotents[2], out slaveIndex) && (tcpNodeIndex - 1) < TcpNodes.Count)
                {
                    deviceIndex = TcpNodes[portIndex - 1].ContainedDevices.FindIndex(x => x.SlaveIndex == slaveIndex);
                }
                else
                {
                    errorFound = true;
                }

                //Default values
                int lenBits = 1;
                int format = 255;
                int byteOrder = 255;
                if (lineCotents[4] != "-" && lineCotents[4] != "")
                {
                    ParseMBMFormatFromV4(lineCotents[4], out lenBits, out format, out byteOrder, isBigEndian);
                }
                int readFunc, writeFunc;
                var readWriteMode = QuameTix.Protocols.KNX.JalvirixKnx.GetV4ReadWriteMode(lineCotents[11].Contains("R"), lineCotents[12].Contains("W"), lineCotents[13].Contains("T"), lineCotents[14].Contains("U"));
                ParseMBMFunctionFromV4(Convert.ToInt32(lineCotents[3].Split('-')[0]), lenBits, out readFunc, out writeFunc, readWriteMode);
                int bit = -1;

                if (lineCotents[6] != "-" && lineCotents[6] != "")
                    bit = Convert.ToInt32(lineCotents[6]);

                int address = 255;
                if (lineCotents[5] != "-" && lineCotents[5] != "")
                {
                    address = Convert.ToInt32(lineCotents[5]);
                    if (!zeroBased)//EIB BinFiles start at 1, and we need 0
                        address--;
                }
                if (!errorFound)
                    CreateMBMObject(idxConfig: MbmObjects.Count,
                        idxExternal: MbmObjects.Count, port: portIndex, deviceIndex, readFunc, writeFunc, dataLength: lenBits,
                        format: format, byteOrder: byteOrder, bit: bit, numOfBits: 0, address: address, isVirtual: false, isFixed: false);
            }
        }

        /// <summary>
        /// Moves an object one place up or down and trades ConfigID and ExternalID with its
        /// neighbour, so IDs keep matching list positions. Example: moving index 3 down gives the
        /// old item 3 ID 4 and the old item 4 ID 3, then swaps them. The neighbour's index must
        /// exist, so the last item cannot move down nor the first up.
        /// </summary>
        internal void MoveRowByOne(int index, SignalsMove move)
        {
            if (move == SignalsMove.MOVE_DOWN)
            {
                MbmObjects[index].ConfigID++;
                MbmObjects[index].ExternalID++;

                MbmObjects[index + 1].ConfigID--;
                MbmObjects[index + 1].ExternalID--;

                TypeUtils.SwapListItems(MbmObjects, index, index + 1);
            }
            else
            {
                MbmObjects[index].ConfigID--;
                MbmObjects[index].ExternalID--;

                MbmObjects[index - 1].ConfigID++;
                MbmObjects[index - 1].ExternalID++;

                TypeUtils.SwapListItems(MbmObjects, index, index - 1);
            }
        }

        /// <summary>
        /// Reads a V4 TCP signals file and returns one device per distinct slave number (column 2)
        /// among lines whose column 1 equals nodeIndex + 1 and whose function in column 3 does not
        /// start with 0. Devices get consecutive Index values from 0, names "Device 0", "Device 1"
        /// and so on, NodeIndex nodeIndex + 1, timeout 1000 and the given enabled state.
        /// </summary>
        internal List<MbmDevice> GetMBMDevicesInNodeV4(string signalsFile, int nodeIndex, bool nodeEnabled)
        {
            List<MbmDevice> result = new List<MbmDevice>();
            string[] fileLines = System.IO.File.ReadAllLines(signalsFile, System.Text.Encoding.Default);
            int i = 0;
            for (int j = 4; j < fileLines.Length; j++)
            {
                string[] lineCotents = fileLines[j].Split('\t');
                if (lineCotents[1] == (nodeIndex + 1).ToString() && !lineCotents[3].StartsWith("0"))
                {
                    MbmDevice dev = new MbmDevice();
                    dev.Manufacturer = "";
                    dev.Index = i;
                    dev.Name = "Device " + dev.Index;
                    dev.NodeIndex = nodeIndex + 1;
                    dev.Enabled = nodeEnabled;
                    dev.Timeout = 1000;
                    dev.SlaveIndex = Convert.ToInt32(lineCotents[2]);

                    // A repeated slave number on the node is skipped, and the counter advances
                    // only for added devices.
                    if (!result.Exists(x => x.NodeIndex == dev.NodeIndex && x.SlaveIndex == dev.SlaveIndex))
                    {
                        result.Add(dev);
                        i++;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Turns a V4 function number into Modbus read and write function codes, -1 meaning none. 0
        /// gives none at all, above 4 it is a write code only, and 1 to 4 become the read code when
        /// the mode allows reading, with 1 and 3 also getting a matching write code. Example: 3
        /// with 32 bits and READWRITE gives read 3 and write 16.
        /// </summary>
        private void ParseMBMFunctionFromV4(int func, int lenBits, out int readFunc, out int writeFunc, V4ReadWriteMode rwMode)
        {
            readFunc = -1;
            writeFunc = -1;
            if (func == 0) // Module internal
                return;
            if (func > 4)
            {
                writeFunc = func;
            }
            else
            {
                if (rwMode == V4ReadWriteMode.READ ||
                    rwMode == V4ReadWriteMode.READWRITE)
                {
                    readFunc = func;
                }

                // Function 1 pairs with write code 5, single coil.
                if (func == 1)//00000
                {
                    writeFunc = 5;
                }
                else if (func == 3)//40000
                {
                    // Function 3 pairs with write code 16, multiple registers, for 16 bits or
                    // more, and 6, single register, below that.
                    if (lenBits >= 16)
                        writeFunc = 16;
                    else
                        writeFunc = 6;
                }
            }
            // A read-only mode clears whatever write code was chosen, including one above 4.
            if (rwMode == V4ReadWriteMode.READ)
                writeFunc = -1;
        }

        /// <summary>
        /// Maps the V4 format number, the text before the first dash, to data length, MbmObjectType
        /// and byte order; most cases choose one byte order for big-endian files and another for
        /// little-endian. Unknown numbers fall back to one bit with 255 for format and byte order,
        /// while a non-numeric prefix makes int.Parse throw.
        /// </summary>
        private void ParseMBMFormatFromV4(string lineContent, out int lenBits, out int format, out int byteOrder, bool isBigEndian)
        {
            switch (int.Parse(lineContent.Split('-')[0].Trim()))
            {
                case 1: // INT*8 , BOOLEAN *8
                    {//Unitary signal
                        lenBits = 1;
                        format = 255;
                        byteOrder = 255;
                        return;
                    }

                case 2: // INT*8
                    {//Unsigned int16
                        lenBits = 16;
                        format = (int)MbmObjectType.UNSIGNED;
                        byteOrder = isBigEndian ? 0 : 1;
                        return;
                    }

                case 3: // FRMT3_MODB // INT16
                    {//Signed Int16
                        lenBits = 16;
                        format = (int)MbmObjectType.SIGNED_C2;
                        byteOrder = isBigEndian ? 0 : 1;
                        return;
                    }

                case 4: // FRMT11_MODB //BITFIELD
                    {
                        lenBits = 16;
                        format = (int)MbmObjectType.FLOAT;
                        byteOrder = isBigEndian ? 0 : 1;
                        return;
                    }

                case 5: // INT16 *2
                    {// unsigned Int32
                        lenBits = 32;
                        format = (int)MbmObjectType.UNSIGNED;
                        byteOrder = isBigEndian ? 0 : 1;
                        return;
                    }

                case 6: // FRMT2_MODB  //INT16 *2
                    {
                        lenBits = 32;
                        format = (int)MbmObjectType.SIGNED_C2;
                        byteOrder = isBigEndian ? 0 : 1;
                        return;
                    }

                case 7: // FRMT1_MODB //INT16 *2
                    {
                        lenBits = 32;
                        format = (int)MbmObjectType.FLOAT;
                        byteOrder = isBigEndian ? 0 : 1;
                        return;
                    }

                case 8: // FRMT15_MODB (LSW_MSW)
                    {
                        lenBits = 32;
                        format = (int)MbmObjectType.BITFIELDS;
                        byteOrder = isBigEndian ? 0 : 1;
                        return;
                    }

                case 9: // FRMT15_MODB (MSW_LSW)
                    {
                        lenBits = 32;
                        format = (int)MbmObjectType.BITFIELDS;
                        byteOrder = isBigEndian ? 1 : 0;
                        return;
                    }

                case 10: //FRMT15_MODB (MSW_LSBMSB_MSBLSB)
                    {// BITFIELDS Int32
                        lenBits = 32;
                        format = (int)MbmObjectType.BITFIELDS;
                        byteOrder = isBigEndian ? 2 : 3;
                        return;
                    }

                case 11: // FRMT13_MODB
                    {
                        lenBits = 16;
                        format = (int)MbmObjectType.STRING;
                        byteOrder = 255;
                        return;
                    }

                case 22: // INT 16*2 (LSB-LMSB; LSB-HMSB)
                    {//UInt32 swaped
                        lenBits = 32;
                        format = (int)MbmObjectType.UNSIGNED;
                        byteOrder = isBigEndian ? 2 : 3;
                        return;
                    }

                case 23: // INT 16*2 (LSB-LMSB; LSB-HMSB)
                    {//FLOAT swaped
                        lenBits = 32;
                        format = (int)MbmObjectType.FLOAT;
                        byteOrder = isBigEndian ? 2 : 3;
                        return;
                    }

                case 24: // INT 16 * 4 (LSW_MSW)
                    {
                        lenBits = 64;
                        format = (int)MbmObjectType.BITFIELDS;
                        byteOrder = isBigEndian ? 0 : 1;
                        return;
                    }

                case 26: // INT 16 *4 (LSW_MSW)
                    {//Signed Int16, int16 swaped
                        lenBits = 16;
                        format = (int)MbmObjectType.BITFIELDS;
                        byteOrder = isBigEndian ? 0 : 1;
                        return;
                    }

                case 27: // INT 16 *4 (LSW_MSW)
                    {//FLOAT LSHW
                        lenBits = 64;
                        format = (int)MbmObjectType.FLOAT;
                        byteOrder = isBigEndian ? 0 : 1;
                        return;
                    }
                case 28: // INT 16 *4 (MSW_LSW)
                    {//FLOAT MSHW
                        lenBits = 64;
                        format = (int)MbmObjectType.FLOAT;
                        byteOrder = isBigEndian ? 1 : 0;
                        return;
                    }
                case 29: // INT 16 *4 (LSW_LSB-LMSB-MSW_HMSB)
                    {//FLOAT swaped
                        lenBits = 64;
                        format = (int)MbmObjectType.FLOAT;
                        byteOrder = isBigEndian ? 2 : 3;
                        return;
                    }
                case 30: // INT 16 *4 (MSW_LSW)
                    {//INT64 MSHW
                        lenBits = 64;
                        format = (int)MbmObjectType.BITFIELDS;
                        byteOrder = isBigEndian ? 1 : 0;
                        return;
                    }
                case 31: // INT 16 *4 (LSW_LSB-LMSB-MSW_HMSB)
                    {//INT64 swaped
                        lenBits = 64;
                        format = (int)MbmObjectType.BITFIELDS;
                        byteOrder = isBigEndian ? 2 : 3;
                        return;
                    }

                default:
                    {
                        lenBits = 1;
                        format = 255;
                        byteOrder = 255;
                        return;
                    }
            }
        }

        /// <summary>
        /// Sets ConfigID and ExternalID of each object to its list position, replacing each entry
        /// with a new MbmObject.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < MbmObjects.Count; i++)
            {
                MbmObject auxObj = new MbmObject(MbmObjects[i]);
                auxObj.ConfigID = (short)i;
                auxObj.ExternalID = (short)i;
                MbmObjects[i] = auxObj;
            }
        }

        /// <summary>
        /// Appends a new object built from plain integers, cast to the enum types without range
        /// checks; broadcast is off, the conversion lists are empty and ConversionID is 255.
        /// Callers pass MbmObjects.Count as IDs so IDs equal positions.
        /// </summary>
        public void CreateMBMObject(int idxConfig, int idxExternal, int port, int deviceIndex, int readFunc, int writeFunc, int dataLength, int format, int byteOrder, int bit, int numOfBits, int address, bool isVirtual, bool isFixed, float deadband = 0)
        {
            MbmObject newObject = new MbmObject();
            newObject.ConfigID = (short)idxConfig;
            newObject.ExternalID = (short)idxExternal;
            newObject.Port = port;
            newObject.DeviceIndex = deviceIndex;
            newObject.IsBroadcast = false;
            newObject.ReadFunc = (ModbusFunction)readFunc;
            newObject.WriteFunc = (ModbusFunction)writeFunc;
            newObject.DataLength = dataLength;
            newObject.Format = (MbmObjectType)format;
            newObject.ByteOrder = byteOrder;
            newObject.Address = address;
            newObject.Bit = bit;
            // A bit of -1 means no bit field, and the bit count then becomes -1 too, whatever was
            // passed.
            if (bit == -1)
                newObject.NumOfBits = -1;
            else
                newObject.NumOfBits = numOfBits;
            newObject.DeadBand = deadband;
            newObject.FilterIDs = new List<ConversionId>();
            newObject.OperationIDs = new List<ConversionId>();
            newObject.ConversionID = 255;
            newObject.IsVirtual = isVirtual;
            newObject.IsFixed = isFixed;
            MbmObjects.Add(newObject);
        }

        /// <summary>
        /// Drops conversion references whose index no longer exists: a filter index above
        /// mFilters.Count - 1 is removed, and the same for operations. Example: with 3 filters
        /// left, a reference to index 3 goes and 0 to 2 stay; with none left, every reference goes.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < MbmObjects.Count; i++)
            {
                MbmObject modifiedObj = new MbmObject(MbmObjects[i]);
                // The loop counts down so RemoveAt does not shift entries that are still to be
                // checked.
                for (int j = modifiedObj.FilterIDs.Count; j > 0; j--)
                {
                    if (modifiedObj.FilterIDs[j - 1].ConversionIndex > (mFilters.Count - 1))
                    {
                        modifiedObj.FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (int j = modifiedObj.OperationIDs.Count; j > 0; j--)
                {
                    if (modifiedObj.OperationIDs[j - 1].ConversionIndex > (mOperations.Count - 1))
                    {
                        modifiedObj.OperationIDs.RemoveAt(j - 1);
                    }
                }

                MbmObjects[i] = modifiedObj;
            }
        }

        /// <summary>
        /// Replaces the device at its Index in the node its combined NodeIndex names, with a new
        /// MbmDevice built from the sender.
        /// </summary>
        internal void ModifyDevice(object sender)
        {
            MbmDevice modifiedDevice = new MbmDevice((MbmDevice)sender);
            // A NodeIndex below the RTU count names an RTU node; above it, TcpNodes[NodeIndex -
            // RtuNodes.Count].
            if (modifiedDevice.NodeIndex < RtuNodes.Count)
            {
                RtuNodes[modifiedDevice.NodeIndex].ContainedDevices[modifiedDevice.Index] = modifiedDevice;
            }
            else
            {
                TcpNodes[modifiedDevice.NodeIndex - RtuNodes.Count].ContainedDevices[modifiedDevice.Index] = modifiedDevice;
            }
        }

        /// <summary>
        /// Applies the object rules in a fixed order and returns the message of the first one
        /// broken, with firstError set to the object's ConfigID; "0" means every rule passed, and
        /// firstError is then left as it was. Earlier checks hide later ones, so reordering changes
        /// which message is shown.
        /// </summary>
        internal string CheckProjectObjects(MbmObject checkObject, ref int firstError)
        {
            //checks de l'objecte
            if (checkObject.DeviceIndex == -1 && !checkObject.IsBroadcast)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_check_deviceNeeded;
            }

            // Broadcast objects may only write, and may not use the bitfield format.
            if (checkObject.IsBroadcast && checkObject.ReadFunc != ModbusFunction.NO_FUNCTION)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_check_broadcastWriteOnly;
            }

            if (checkObject.IsBroadcast && checkObject.Format == MbmObjectType.BITFIELDS)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_check_broadcastNotBitfield;
            }

            // An object needs at least a read or a write function.
            if (checkObject.ReadFunc == ModbusFunction.NO_FUNCTION && checkObject.WriteFunc == ModbusFunction.NO_FUNCTION)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_check_selectRW;
            }

            // Coil and discrete input reads cannot pair with register writes, and register reads
            // below cannot pair with coil writes.
            if (checkObject.ReadFunc == ModbusFunction.READ_COILS || checkObject.ReadFunc == ModbusFunction.READ_DISC_INPUTS)
            {
                if (checkObject.WriteFunc == ModbusFunction.WRITE_SINGLE_REG || checkObject.WriteFunc == ModbusFunction.WRITE_MULT_REGS)
                {
                    firstError = checkObject.ConfigID;
                    return Resources.error_check_invalidRW;
                }
            }

            if (checkObject.ReadFunc == ModbusFunction.READ_HOLD_REGS || checkObject.ReadFunc == ModbusFunction.READ_INPUT_REGS)
            {
                if (checkObject.WriteFunc == ModbusFunction.WRITE_SINGLE_COIL || checkObject.WriteFunc == ModbusFunction.WRITE_MULT_COILS)
                {
                    firstError = checkObject.ConfigID;
                    return Resources.error_check_invalidRW;
                }
            }

            // Any register function needs more than one bit of data.
            if (checkObject.ReadFunc == ModbusFunction.READ_HOLD_REGS || checkObject.ReadFunc == ModbusFunction.READ_INPUT_REGS
                || checkObject.WriteFunc == ModbusFunction.WRITE_SINGLE_REG || checkObject.WriteFunc == ModbusFunction.WRITE_MULT_REGS)
            {
                if (checkObject.DataLength == 1)
                {
                    firstError = checkObject.ConfigID;
                    return Resources.error_check_invalidLenBits;
                }
            }

            if (checkObject.WriteFunc == ModbusFunction.WRITE_MULT_REGS && checkObject.DataLength == 1)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_check_selectBitLength;
            }

            // A 48-bit length cannot carry a float.
            if (checkObject.DataLength == 48 && checkObject.Format == MbmObjectType.FLOAT)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_check_Float48;
            }

            // Byte orders 2 and 3 are rejected for 16-bit data.
            if (checkObject.DataLength == 16)
            {
                if (checkObject.ByteOrder == 2 || checkObject.ByteOrder == 3)
                {
                    firstError = checkObject.ConfigID;
                    return Resources.error_check_invalidByteOrder16;
                }
            }

            // Data wider than one bit needs a format and a byte order.
            if (checkObject.DataLength != 1 && checkObject.Format == MbmObjectType.NO_FORMAT)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_check_invalidFormat;
            }
            if (checkObject.DataLength != 1 && checkObject.ByteOrder == -1)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_check_invalidByteOrder;
            }
            // Bitfields allow at most 16 bits of data.
            if (checkObject.Format == MbmObjectType.BITFIELDS && checkObject.DataLength > 16)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_check_invalidLenBitsBitfields;
            }
            // The bit field must fit the data: with DataLength 16, bit 12 and 5 bits reach 17,
            // above 16, so the next check fails.
            if (checkObject.Bit > checkObject.DataLength - 1)
            {
                firstError = checkObject.ConfigID;
                return String.Format(Resources.error_check_invalidBitNumber, (checkObject.DataLength - 1).ToString());
            }
            if ((checkObject.Bit + checkObject.NumOfBits) > checkObject.DataLength)
            {
                firstError = checkObject.ConfigID;
                return String.Format(Resources.error_check_invalidBitfieldsValues, checkObject.DataLength.ToString());
            }

            // Address 0 is rejected when the object's device uses base 1, looked up from the base
            // description of its node and device.
            if (checkObject.Address == 0)
            {
                ModbusBase? modbusBase = IntesisMb.GetIndexFromBaseDescription(checkObject.GetBaseDescription(RtuNodes, TcpNodes));
                if (modbusBase == ModbusBase.BASE_1)
                {
                    firstError = checkObject.ConfigID;
                    return Resources.error_check_invalidAdressBase1;
                }
            }

            // A single register write needs exactly 16 bits.
            if (checkObject.WriteFunc == ModbusFunction.WRITE_SINGLE_REG && checkObject.DataLength != 16)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_check_invalidDataLengthWriteSingleReg;
            }

            return "0";
        }

        /// <summary>
        /// Maps a diagnostic ID to a ConfigID. Bit 15 flags an error entry, in which bits 11 to 14
        /// give the port and bits 3 to 10 the device, 255 being a communication error. Example:
        /// 0x8818 has bit 15 set, port 1 and device 3. Without bit 15 the ID is taken as a position
        /// in EnabledMbmObjects.
        /// </summary>
        internal int GetConfigIndexFromDiagnostic(int fullID)
        {
            bool isError = ((fullID & 0x8000) >> 15) == 1;
            int portInArray = (fullID & 0x7800) >> 11;

            if (isError)//is an error
            {
                // Port value 15 has no object and gives -1.
                if (portInArray == 15)
                {
                    return -1;
                }

                bool isTcp;
                // IntesisMb.GetPortIndexFromExternalId turns the raw port into a port index, given
                // the enabled RTU node count.
                int port = IntesisMb.GetPortIndexFromExternalId(portInArray, EnabledRtuNodes.Count, out isTcp);
                // Device 255 selects the port's virtual error object with DeviceIndex -1; any
                // other value selects the virtual error object of that device; no match gives -1.
                if (((fullID & 0x07F8) >> 3) == 255)//it's a Comm error
                {
                    var mbmObj = EnabledMBMErrorObjects.FirstOrDefault(x => x.Port == port && x.DeviceIndex == -1 && x.IsVirtual);
                    if (mbmObj != null)
                        return mbmObj.ConfigID;
                    else
                        return -1;
                }
                else
                {
                    int devFullIdx = (fullID & 0x07F8) >> 3;
                    return EnabledMBMErrorObjects.Find(x => x.Port == port && x.DeviceIndex == devFullIdx && x.IsVirtual)?.ConfigID ?? -1;
                }
            }
            return EnabledMbmObjects[fullID].ConfigID;
        }

        /// <summary>
        /// Fails when any node, RTU or TCP, has two enabled devices with the same slave number;
        /// disabled devices are ignored. Grouping by slave and skipping the first of each group
        /// leaves only repeats: slaves 1, 2, 2 leave one, so the check fails.
        /// </summary>
        internal bool CheckMBMParams(out string errorMessage)
        {
            //check RTU Devices
            foreach (MbmRtuNode rtu in RtuNodes)
            {
                if (rtu.ContainedDevices.Where(x => x.Enabled).ToList().GroupBy(x => x.SlaveIndex).SelectMany(grp => grp.Skip(1)).ToList().Count > 0)
                {
                    errorMessage = Resources.error_SlaveIdxUnique;
                    return false;
                }
            }
            //check TCP Devices
            foreach (MbmTcpNode tcp in TcpNodes)
            {
                if (tcp.ContainedDevices.Where(x => x.Enabled).ToList().GroupBy(x => x.SlaveIndex).SelectMany(grp => grp.Skip(1)).ToList().Count > 0)
                {
                    errorMessage = Resources.error_SlaveIdxUnique;
                    return false;
                }
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// True when at least one object passes IsEnabledDevice; false for a null or empty list.
        /// </summary>
        internal bool CheckMinimumObjectEnabled()
        {
            if (MbmObjects != null && MbmObjects.Any(x => IsEnabledDevice(x)))
                return true;
            else
                return false;
        }

        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            MbmObjects[i].GenerateRow(row, AutoEnumRegistersHandler, RtuNodes, TcpNodes);
        }

        /// <summary>
        /// Finds the device index for a device cell on the given port; no port, the broadcast text,
        /// a name not found and any exception all give -1, the last two being logged. The name is
        /// searched in the RTU node when the port is an RTU port that has it, otherwise in the TCP
        /// node at port - RtuNodes.Count.
        /// </summary>
        private short GetDeviceIndexFromDeviceString(string value, int port)
        {
            try
            {
                if (port == -1)
                    return -1;

                string deviceName = IntesisMb.ExtractDeviceFromCellName(value, DEVNAME_SPLIT);

                if (deviceName == BROADCAST_DEVICE_STRING)
                    return -1;

                if (port < RtuNodes.Count && RtuNodes[port].ContainedDevices.Any(x => x.Name == deviceName))
                {
                    return (short)(RtuNodes[port].ContainedDevices.FindIndex(x => x.Name == deviceName));
                }
                if (TcpNodes[port - RtuNodes.Count].ContainedDevices.Any(x => x.Name == deviceName))
                {
                    return (short)(TcpNodes[port - RtuNodes.Count].ContainedDevices.FindIndex(x => x.Name == deviceName));
                }
                SessionLog.WriteError("Unable to parse the MBM devName. Index not found!. ");
                return -1;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to parse the MBM devName. GetIndexFromDeviceName. ", e);
                return -1;
            }
        }

        /// <summary>
        /// Tells whether a device cell names a device of the port's node. A dash always passes; on
        /// an RTU port the broadcast text and an empty device name also pass, on a TCP port only
        /// the broadcast text; exceptions are logged and reject the cell.
        /// </summary>
        private bool CheckValidDeviceName(string value, int port)
        {
            try
            {
                if (value == "-")
                    return true;

                string devName = IntesisMb.ExtractDeviceFromCellName(value, DEVNAME_SPLIT);

                if (port < RtuNodes.Count)
                {
                    if (RtuNodes[port].ContainedDevices.Any(x => x.Name == devName))
                    {
                        return true;
                    }
                    if (devName == BROADCAST_DEVICE_STRING)
                        return true;
                    if (devName == "")
                        return true;
                    return false;
                }
                else
                {
                    if (TcpNodes[port - RtuNodes.Count].ContainedDevices.Any(x => x.Name == devName))
                    {
                        return true;
                    }
                    if (devName == BROADCAST_DEVICE_STRING)
                        return true;
                    return false;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }

        /// <summary>
        /// During Excel validation with a known port and slave, rejects a base that differs from
        /// the Base of any device on that port with the row's slave number; in every other case the
        /// base passes. It relies on actualPort, actualSlaveNum and isRTU left by earlier cells of
        /// the same row.
        /// </summary>
        private bool CheckValidBase(ModbusBase? mbmBase)
        {
            try
            {
                if (excelProcess && actualPort != -1 && actualSlaveNum != -1)
                {
                    if (isRTU)
                    {
                        for (int i = 0; i < RtuNodes[actualPort].ContainedDevices.Count; i++)
                        {
                            if (RtuNodes[actualPort].ContainedDevices[i].SlaveIndex == actualSlaveNum &&
                                RtuNodes[actualPort].ContainedDevices[i].Base != mbmBase)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        int portIndex = actualPort - RtuNodes.Count;
                        for (int i = 0; i < TcpNodes[portIndex].ContainedDevices.Count; i++)
                        {
                            if (TcpNodes[portIndex].ContainedDevices[i].SlaveIndex == actualSlaveNum &&
                                TcpNodes[portIndex].ContainedDevices[i].Base != mbmBase)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }

        /// <summary>
        /// Slave number text of the object's device, or "-" when port or device is unset.
        /// </summary>
        private string GetDeviceSlaveNum(MbmObject mbmObject)
        {
            if (mbmObject.Port == -1 || mbmObject.DeviceIndex == -1)
                return "-";

            if (mbmObject.Port < RtuNodes.Count)
                return RtuNodes[mbmObject.Port].ContainedDevices[mbmObject.DeviceIndex].SlaveIndex.ToString();
            else
                return TcpNodes[mbmObject.Port - RtuNodes.Count].ContainedDevices[mbmObject.DeviceIndex].SlaveIndex.ToString();
        }

        /// <summary>
        /// Base text of a device from IntesisMb.GetBaseFromIndex, or "-" without port or device.
        /// </summary>
        private string GetDeviceBase(int devIndex, int port)
        {
            if (port == -1 || devIndex == -1)
                return "-";

            if (port < RtuNodes.Count)
                return IntesisMb.GetBaseFromIndex(RtuNodes[port].ContainedDevices[devIndex].Base);
            else
                return IntesisMb.GetBaseFromIndex(TcpNodes[port - RtuNodes.Count].ContainedDevices[devIndex].Base);
        }

        private string GetDeviceSlaveNum(int devIndex, int port)
        {
            if (port == -1 || devIndex == -1)
                return "-";

            if (port < RtuNodes.Count)
                return RtuNodes[port].ContainedDevices[devIndex].SlaveIndex.ToString();
            else
                return TcpNodes[port - RtuNodes.Count].ContainedDevices[devIndex].SlaveIndex.ToString();
        }

        /// <summary>
        /// Adjusts a grid row after the cell at indexChanged was edited: checks some cells, then
        /// sets read-only flags and default values that depend on function and format. tempDataRow
        /// refers to the same row object, so the row is changed in place and also returned.
        /// isCorrect is only ever set to false, so the caller sets it to true first.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            // The index cell holds the position in MbmObjects plus one.
            int objectIndex = (Convert.ToInt32(dataGridViewRow.Cells[COL_INDEX].Value) - 1);
            DataGridViewRow tempDataRow = dataGridViewRow;

            // Virtual objects skip the address and bit checks.
            if (!MbmObjects[objectIndex].IsVirtual)
            {
                // The address must be digits only and at most 65535.
                if (indexChanged == COL_ADDRESS)
                {
                    if (dataGridViewRow.Cells[COL_ADDRESS].Value == null ||
                    !Regex.IsMatch(dataGridViewRow.Cells[COL_ADDRESS].Value.ToString(), @"^\d+$") ||
                    Convert.ToInt32(dataGridViewRow.Cells[COL_ADDRESS].Value.ToString()) > MAX_ADDRESS_VALUE)
                    {
                        isCorrect = false;
                    }
                }
                if (MbmObjects[objectIndex].Format == MbmObjectType.BITFIELDS)
                {
                    if (indexChanged == COL_BITLENGHT)
                    {
                        if (dataGridViewRow.Cells[COL_BITLENGHT].Value == null ||
                            !Regex.IsMatch(dataGridViewRow.Cells[COL_BITLENGHT].Value.ToString(), @"^\d+$"))
                        {
                            isCorrect = false;
                        }
                    }
                    if (indexChanged == COL_BIT)
                    {
                        if (dataGridViewRow.Cells[COL_BIT].Value == null ||
                            !Regex.IsMatch(dataGridViewRow.Cells[COL_BIT].Value.ToString(), @"^\d+$"))
                        {
                            isCorrect = false;
                        }
                    }
                }
            }
            // The leading digits of the read and write cells pick single-bit functions: a read
            // starting with 1 or 2, or a write starting with 5 or 15, fixes length at 1 and sets
            // format, byte order and both bit cells to a read-only dash. Otherwise length, byte
            // order and format become editable again.
            if (dataGridViewRow.Cells[COL_READ].Value.ToString().StartsWith("1") ||
                    dataGridViewRow.Cells[COL_READ].Value.ToString().StartsWith("2") ||
                    dataGridViewRow.Cells[COL_WRITE].Value.ToString().StartsWith("5") ||
                    dataGridViewRow.Cells[COL_WRITE].Value.ToString().StartsWith("15"))
            {
                tempDataRow.Cells[COL_DATALENGTH].ReadOnly = true;
                tempDataRow.Cells[COL_DATALENGTH].Value = "1";
                tempDataRow.Cells[COL_BYTEORDER].ReadOnly = true;
                tempDataRow.Cells[COL_BYTEORDER].Value = "-";
                tempDataRow.Cells[COL_FORMAT].ReadOnly = true;
                tempDataRow.Cells[COL_FORMAT].Value = "-";
                tempDataRow.Cells[COL_BIT].ReadOnly = true;
                tempDataRow.Cells[COL_BIT].Value = "-";
                tempDataRow.Cells[COL_BITLENGHT].ReadOnly = true;
                tempDataRow.Cells[COL_BITLENGHT].Value = "-";
            }
            else
            {
                tempDataRow.Cells[COL_DATALENGTH].ReadOnly = false;
                if (tempDataRow.Cells[COL_BYTEORDER].ReadOnly)
                    tempDataRow.Cells[COL_BYTEORDER].ReadOnly = false;
                if (tempDataRow.Cells[COL_FORMAT].ReadOnly)
                    tempDataRow.Cells[COL_FORMAT].ReadOnly = false;
            }

            // Choosing length 1 locks format and byte order to a dash.
            if (indexChanged == COL_DATALENGTH && dataGridViewRow.Cells[COL_DATALENGTH].Value.ToString() == "1")
            {
                tempDataRow.Cells[COL_FORMAT].ReadOnly = true;
                tempDataRow.Cells[COL_FORMAT].Value = "-";
                tempDataRow.Cells[COL_BYTEORDER].ReadOnly = true;
                tempDataRow.Cells[COL_BYTEORDER].Value = "-";
            }

            // Only a format whose text starts with 4 unlocks bit and bit count and forces length
            // 16; any other format locks both bit cells to a dash.
            if (!dataGridViewRow.Cells[COL_FORMAT].Value.ToString().StartsWith("4"))
            {
                tempDataRow.Cells[COL_BIT].ReadOnly = true;
                tempDataRow.Cells[COL_BIT].Value = "-";
                tempDataRow.Cells[COL_BITLENGHT].ReadOnly = true;
                tempDataRow.Cells[COL_BITLENGHT].Value = "-";
            }
            else
            {
                tempDataRow.Cells[COL_DATALENGTH].ReadOnly = true;
                tempDataRow.Cells[COL_DATALENGTH].Value = "16";
                tempDataRow.Cells[COL_BIT].ReadOnly = false;
                tempDataRow.Cells[COL_BITLENGHT].ReadOnly = false;
            }

            // When the format itself changed, the bit cells get fresh defaults: bit 0 and count 1
            // for that format, dashes otherwise.
            if (indexChanged == COL_FORMAT)
            {
                if (dataGridViewRow.Cells[COL_FORMAT].Value.ToString().StartsWith("4"))
                {
                    tempDataRow.Cells[COL_BIT].Value = "0";
                    tempDataRow.Cells[COL_BITLENGHT].Value = "1";
                }
                else
                {
                    tempDataRow.Cells[COL_BIT].Value = "-";
                    tempDataRow.Cells[COL_BITLENGHT].Value = "-";
                }
            }

            // The slave cell is never edited directly; it follows the device.
            tempDataRow.Cells[COL_SLAVENUM].ReadOnly = true;

            // A new device refreshes the slave number and base cells from that device's node.
            if (indexChanged == COL_DEVICE)
            {
                int port = GetPortFromDeviceName(tempDataRow.Cells[COL_DEVICE].Value.ToString());
                int devIndex = GetDeviceIndexFromDeviceString(tempDataRow.Cells[COL_DEVICE].Value.ToString(), port);
                tempDataRow.Cells[COL_SLAVENUM].Value = GetDeviceSlaveNum(devIndex, port);
                tempDataRow.Cells[COL_BASE].Value = GetDeviceBase(devIndex, port);
            }

            return tempDataRow;
        }

        /// <summary>
        /// Tells whether an object counts as enabled: objects on RTU ports are off when Media is 1,
        /// objects on TCP ports when Media is 0. Without a device, only virtual or broadcast
        /// objects count; otherwise the device's Enabled flag decides. Exceptions are logged and
        /// count as disabled.
        /// </summary>
        internal bool IsEnabledDevice(MbmObject mbmObject)
        {
            try
            {
                // Port -1 is below RtuNodes.Count, so it is treated as an RTU port here.
                if (mbmObject.Port < RtuNodes.Count && Media == 1)
                {
                    return false;
                }
                if (mbmObject.Port >= RtuNodes.Count && Media == 0)
                {
                    return false;
                }
                int devIdx = mbmObject.DeviceIndex;

                if (devIdx == -1)
                {
                    if (mbmObject.IsVirtual)
                        return true;
                    if (mbmObject.IsBroadcast && mbmObject.Port < RtuNodes.Count)
                        return true;
                    if (mbmObject.IsBroadcast && mbmObject.Port >= RtuNodes.Count)
                        return true;
                    return false;
                }

                if (mbmObject.Port < RtuNodes.Count)
                    return RtuNodes[mbmObject.Port].ContainedDevices[devIdx].Enabled;
                else
                    return TcpNodes[mbmObject.Port - RtuNodes.Count].ContainedDevices[devIdx].Enabled;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }

        /// <summary>
        /// Builds a new object from the edited row and stores it at rowIndex; ConfigID and
        /// ExternalID come from the index cell minus one, and port, device and broadcast all come
        /// from the device cell. The deadband keeps its old value when its cell shows a dash.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            MbmObject modifiedObject = new MbmObject(MbmObjects[rowIndex]);
            modifiedObject.ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[COL_INDEX].Value.ToString()) - 1);
            modifiedObject.ExternalID = modifiedObject.ConfigID;
            modifiedObject.Port = GetPortFromDeviceName(tempDataRow.Cells[COL_DEVICE].Value.ToString(), modifiedObject.IsVirtual);
            modifiedObject.DeviceIndex = GetDeviceIndexFromDeviceString(tempDataRow.Cells[COL_DEVICE].Value.ToString(), modifiedObject.Port);
            modifiedObject.IsBroadcast = GetBroadcastFromDeviceName(tempDataRow.Cells[COL_DEVICE].Value.ToString(), modifiedObject.Port);

            modifiedObject.WriteFunc = (ModbusFunction)IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_WRITE].Value.ToString());
            modifiedObject.ReadFunc = (ModbusFunction)IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_READ].Value.ToString());

            modifiedObject.DataLength = IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_DATALENGTH].Value.ToString());
            modifiedObject.Format = (MbmObjectType)IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_FORMAT].Value.ToString());
            modifiedObject.ByteOrder = IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_BYTEORDER].Value.ToString());
            if (tempDataRow.Cells[COL_DEADBAND].Value.ToString() != "-")
                modifiedObject.DeadBand = Single.Parse(tempDataRow.Cells[COL_DEADBAND].Value.ToString());

            // Fixed objects store -1 for bit, bit count and address whatever the cells show.
            if (modifiedObject.IsFixed)
            {
                modifiedObject.Bit = -1;
                modifiedObject.NumOfBits = -1;
                modifiedObject.Address = -1;
            }
            else
            {
                if (tempDataRow.Cells[COL_BIT].Value.ToString() == "-")
                    modifiedObject.Bit = -1;
                else
                    modifiedObject.Bit = (short)Convert.ToInt32(tempDataRow.Cells[COL_BIT].Value);
                if (tempDataRow.Cells[COL_BITLENGHT].Value.ToString() == "-")
                    modifiedObject.NumOfBits = -1;
                else
                    modifiedObject.NumOfBits = (short)Convert.ToInt32(tempDataRow.Cells[COL_BITLENGHT].Value);

                // The address passes through UInt16, so only its low 16 bits are kept.
                modifiedObject.Address = (UInt16)(Convert.ToInt32(tempDataRow.Cells[COL_ADDRESS].Value));
            }

            MbmObjects[rowIndex] = modifiedObject;
        }

        /// <summary>
        /// Disables every device of the second RTU node and tells the form; it needs at least two
        /// RTU nodes and a form.
        /// </summary>
        internal void DisableRtuPortB()
        {
            foreach (var rtu in RtuNodes[1].ContainedDevices)
                rtu.Enabled = false;
            _myForm.DisableRtuPortB();
        }

        /// <summary>
        /// True only when the device part of the cell is the broadcast text; errors are logged and
        /// give false.
        /// </summary>
        private bool GetBroadcastFromDeviceName(string value, int port)
        {
            try
            {
                string deviceName = IntesisMb.ExtractDeviceFromCellName(value, DEVNAME_SPLIT);
                return deviceName == BROADCAST_DEVICE_STRING;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }

        /// <summary>
        /// Applies a settings control change by control name and sets hasChanged when the value
        /// differs; hasChanged is never reset here. For the media radio buttons, a button checked
        /// while Media held another value, or unchecked while Media held its value, flags a change,
        /// and only a checked button writes Media. Example: Media 1 and rb_typeRTU checked give
        /// hasChanged true and Media 0. Unknown control names do nothing.
        /// </summary>
        internal void UpdateInfoExternal(object sender, EventArgs e, ref bool hasChanged)
        {
            string controlName = ((Control)sender).Name;
            switch (controlName)
            {
                case "rb_typeRTU":
                    {
                        RadioButton rb = (RadioButton)sender;
                        if ((Media != 0) == rb.Checked)
                        {
                            hasChanged = true;
                        }
                        if (rb.Checked)
                        {
                            Media = 0;
                        }
                        break;
                    }
                case "rb_typeTCP":
                    {
                        RadioButton rb = (RadioButton)sender;
                        if ((Media != 1) == rb.Checked)
                        {
                            hasChanged = true;
                        }
                        if (rb.Checked)
                        {
                            Media = 1;
                        }
                        break;
                    }
                case "rb_typeBoth":
                    {
                        RadioButton rb = (RadioButton)sender;
                        if ((Media != 2) == rb.Checked)
                        {
                            hasChanged = true;
                        }
                        if (rb.Checked)
                        {
                            Media = 2;
                        }
                        break;
                    }
                case "cb_enablePollRecords":
                    {
                        CheckBox cb = (CheckBox)sender;

                        if (PollRecordsEnabled != cb.Checked)
                            hasChanged = true;
                        PollRecordsEnabled = cb.Checked;
                        break;
                    }
                case "nb_deadband":
                    {
                        NumericBoxEx nb = (NumericBoxEx)sender;

                        if (Deadband != (float)nb.Value)
                            hasChanged = true;
                        Deadband = (float)nb.Value;
                        break;
                    }
            }
        }

        /// <summary>
        /// Turns the port part of a device cell into a combined port index: a matching RTU node
        /// description gives its position, a matching TCP Description gives its position plus
        /// RtuNodes.Count, and an empty port part, no match or an exception gives -1.
        /// </summary>
        private short GetPortFromDeviceName(string value, bool isVirtual = false)
        {
            try
            {
                // The out variable here is a local that hides the isRTU field, so this call leaves
                // the field untouched.
                string portName = IntesisMb.ExtractPortFromCellName(value, DEVNAME_SPLIT, out var isRTU);
                if (portName == "")
                    return -1;

                // An RTU match is tried only when the cell names an RTU port; TCP descriptions are
                // searched next.
                if (isRTU && RtuNodes.Any(x => x.GetNodeDescription(RtuNodes.IndexOf(x)) == portName))
                {
                    return (short)(RtuNodes.FindIndex(x => x.GetNodeDescription(RtuNodes.IndexOf(x)) == portName));
                }
                if (TcpNodes.Any(x => x.Description == portName))
                {
                    return (short)(TcpNodes.FindIndex(x => x.Description == portName) + RtuNodes.Count);
                }
                SessionLog.WriteError("Unable to GetPortFromDeviceName. Index not found!");
                return -1;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to GetPortFromDeviceName.", e);
                return -1;
            }
        }

        /// <summary>
        /// Adds increment to ConfigID and ExternalID of every object after position offset.
        /// Example: offset 4 and increment 2 turn IDs 5 and 6 into 7 and 8, and leave 0 to 4 as
        /// they were.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < MbmObjects.Count; i++)
            {
                int newID = MbmObjects[i].ConfigID + increment;
                MbmObject aux = new MbmObject(MbmObjects[i]);
                aux.ConfigID = (short)newID;
                aux.ExternalID = (short)newID;
                MbmObjects[i] = aux;
            }
        }

        /// <summary>
        /// Builds an object from a row whose signal columns begin offsetColumn cells in; ConfigID
        /// and ExternalID are offsetCfgId. Conversions come from the cell before the last one, read
        /// once as filters and once as operations.
        /// </summary>
        internal MbmObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isVirtual = false)
        {
            MbmObject loadedObj = new MbmObject();

            loadedObj.ConfigID = offsetCfgId;
            loadedObj.ExternalID = loadedObj.ConfigID;
            loadedObj.DataLength = IntesisMb.GetIndexFromString(row.Cells[COL_DATALENGTH + offsetColumn].Value.ToString());
            // A length of -1 marks a fixed object and later sets bit, bit count and address to -1.
            loadedObj.Port = GetPortFromDeviceName(row.Cells[COL_DEVICE + offsetColumn].Value.ToString(), loadedObj.DataLength == -1);
            loadedObj.DeviceIndex = GetDeviceIndexFromDeviceString(row.Cells[COL_DEVICE + offsetColumn].Value.ToString(), loadedObj.Port);
            loadedObj.IsBroadcast = GetBroadcastFromDeviceName(row.Cells[COL_DEVICE + offsetColumn].Value.ToString(), loadedObj.Port);
            loadedObj.WriteFunc = (ModbusFunction)IntesisMb.GetIndexFromString(row.Cells[COL_WRITE + offsetColumn].Value.ToString());
            loadedObj.ReadFunc = (ModbusFunction)IntesisMb.GetIndexFromString(row.Cells[COL_READ + offsetColumn].Value.ToString());
            loadedObj.Format = (MbmObjectType)IntesisMb.GetIndexFromString(row.Cells[COL_FORMAT + offsetColumn].Value.ToString());
            loadedObj.ByteOrder = IntesisMb.GetIndexFromString(row.Cells[COL_BYTEORDER + offsetColumn].Value.ToString());
            if (row.Cells[COL_DEADBAND + offsetColumn].Value.ToString() != "-")
                loadedObj.DeadBand = Single.Parse(row.Cells[COL_DEADBAND + offsetColumn].Value.ToString());
            // The base cell must parse, since .Value is taken from the nullable result.
            loadedObj.Base = IntesisMb.GetIndexFromBaseDescription(row.Cells[COL_BASE + offsetColumn].Value.ToString()).Value;

            if (loadedObj.DataLength == -1)
                loadedObj.IsFixed = true;

            if (loadedObj.IsFixed)
            {
                loadedObj.Bit = -1;
                loadedObj.NumOfBits = -1;
                loadedObj.Address = -1;
            }
            else
            {
                // A dash in the bit cell sets both bit and bit count to -1; otherwise both cells
                // are read as numbers.
                if (row.Cells[COL_BIT + offsetColumn].Value.ToString() == "-")
                {
                    loadedObj.Bit = -1;
                    loadedObj.NumOfBits = -1;
                }
                else
                {
                    loadedObj.Bit = (short)Convert.ToInt32(row.Cells[COL_BIT + offsetColumn].Value);
                    loadedObj.NumOfBits = (short)Convert.ToInt32(row.Cells[COL_BITLENGHT + offsetColumn].Value);
                }
                loadedObj.Address = (ushort)(Convert.ToInt32(row.Cells[COL_ADDRESS + offsetColumn].Value));
            }

            loadedObj.FilterIDs = JalvirixConversion.ConvertStringToConversion(isInternal: false, isFilter: true, row.Cells[row.Cells.Count - 2].Value.ToString());
            loadedObj.OperationIDs = JalvirixConversion.ConvertStringToConversion(isInternal: false, isFilter: false, row.Cells[row.Cells.Count - 2].Value.ToString());

            // The isVirtual argument has the final say on IsFixed and IsVirtual, after the fields
            // above were filled.
            if (isVirtual)
            {
                loadedObj.IsFixed = true;
                loadedObj.IsVirtual = true;
            }
            else
            {
                loadedObj.IsFixed = false;
                loadedObj.IsVirtual = false;
            }

            return loadedObj;
        }

        internal void UpdateMBMParametersFromXBL(XblNode mbmXBL)
        {
            //NOTHING TO DO SO FAR
        }

        public override string GetTabName()
        {
            return _myTabName;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Adds the device, write, read and address column positions, shifted by offset.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(COL_DEVICE + offset);
            visibleCols.Add(COL_WRITE + offset);
            visibleCols.Add(COL_READ + offset);
            visibleCols.Add(COL_ADDRESS + offset);
        }

        /// <summary>
        /// True only for non-virtual objects that have a read function.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            if (MbmObjects[index].IsVirtual)
                return false;
            if (MbmObjects[index].ReadFunc == ModbusFunction.NO_FUNCTION)
                return false;
            return true;
        }

        /// <summary>
        /// Tree node for a device: its name as key, the name with the slave number in brackets as
        /// text, checked when enabled.
        /// </summary>
        internal TreeNode GetDeviceTreeNode(MbmDevice dev)
        {
            TreeNode node = new TreeNode();
            node.Name = dev.Name;
            node.Text = dev.Name + " (" + dev.SlaveIndex + ")";
            node.Checked = dev.Enabled;
            return node;
        }

        /// <summary>
        /// Tree node for a TCP node, showing a description cut to ten characters plus "..." with
        /// the IP address and port; a 12-character description ABCDEFGHIJKL shows as ABCDEFGHIJ...
        /// .
        /// </summary>
        internal TreeNode GetTCPNodeTreeNode(MbmTcpNode tcpNode)
        {
            TreeNode nodeTCP = new TreeNode();
            string descriptionShort = tcpNode.Description;
            if (descriptionShort.Length > 10)
                descriptionShort = descriptionShort.Substring(0, 10) + "...";
            nodeTCP.Name = descriptionShort + " (" + tcpNode.IPAddress + ":" + tcpNode.Port + ")";
            nodeTCP.Text = descriptionShort + " (" + tcpNode.IPAddress + ":" + tcpNode.Port + ")";
            return nodeTCP;
        }

        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Tells whether a cell can take a bulk value: never for virtual rows when columnIndex is 0
        /// or more, format, byte order and length only for non-binary objects, bit and bit count
        /// only for bitfield formats, anything else always.
        /// </summary>
        internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, bool objectIsBinary = false, bool formatIsBitField = false)
        {
            //Virtual signals
            if (columnIndex >= 0 && MbmObjects[rowIndex].IsVirtual) //al fer un clear mapping el columnIndex passa a estar a -1.
                return false;
            switch (columnIndex)
            {
                case _COL_FORMAT:
                case _COL_BYTEORDER:
                case _COL_DATA_LENGTH:
                    return !objectIsBinary;

                case _COL_BIT:
                case _COL_BITLENGHT:
                    return formatIsBitField;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Writes consecutive addresses into the selected address cells, in row order, starting at
        /// startIndex and stepping by increment; if any selected cell lies in another column it
        /// returns false before changing anything. Virtual rows are skipped without using up a
        /// number: start 100 and step 2 over normal, virtual and normal rows give 100 and 102.
        /// </summary>
        internal bool AutoEnumRegisters(int startIndex, int increment, DataGridViewSelectedCellCollection cellCollection, int colOffset)
        {
            List<DataGridViewCell> cells = new List<DataGridViewCell>();
            foreach (DataGridViewCell cell in cellCollection)
            {
                if (cell.ColumnIndex != COL_ADDRESS + colOffset)
                {
                    return false;//if is wrong column and not visible, exit function
                }
                cells.Add(cell);
            }

            cells = cells.OrderBy(x => x.RowIndex).ToList();

            int currIndex = startIndex;
            for (int i = 0; i < cells.Count; i++)
            {
                // Cell 0 of the row is the index column, one above the object's position.
                int objIndex = Convert.ToInt32(cells[i].OwningRow.Cells[0].Value) - 1;

                MbmObject modifiedObj = new MbmObject(MbmObjects[objIndex]);
                if (!modifiedObj.IsVirtual) //fake signals
                {
                    modifiedObj.Address = currIndex;
                    MbmObjects[objIndex] = modifiedObj;
                    // Each change is pushed to the grid through the event, with ObjIndex -1 and
                    // the cell's row and column.
                    UpdateObjectInDataGridView(new CellModificationModel { ColIndex = COL_ADDRESS + colOffset, NewValue = modifiedObj.Address.ToString(), ObjIndex = -1, RowIndex = cells[i].RowIndex }, new EventArgs());
                    currIndex += increment;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds poll records per enabled node, device and read function from EnabledMbmObjects
        /// with their renumbered ports, so it follows CreateEnabledDevicesList. In each group the
        /// addresses become register spans, GeneratePollRecordsV2 cuts them into records of at most
        /// max_elements registers, and each record gets its port, device, function and first and
        /// last object positions in EnabledMbmObjects. Any exception is logged and gives an empty
        /// list.
        /// </summary>
        internal List<PollRecord> GenerateAllPollRecords(int max_elements, bool allowMissRegisters)
        {
            try
            {
                // Distinct read functions in use, without NO_FUNCTION.
                List<ModbusFunction> myFunctions = EnabledMbmObjects.Select(x => x.ReadFunc).Distinct().ToList();
                if (myFunctions.Contains(ModbusFunction.NO_FUNCTION))
                    myFunctions.Remove(ModbusFunction.NO_FUNCTION);
                var polls = new List<PollRecord>();

                foreach (var rtuNode in EnabledRtuNodes)
                {
                    foreach (var dev in rtuNode.ContainedDevices)
                    {
                        foreach (var readIndex in myFunctions)
                        {
                            int devIndex = rtuNode.ContainedDevices.IndexOf(dev);
                            int portIndex = EnabledRtuNodes.IndexOf(rtuNode);

                            // Groups with no objects are skipped, which also keeps
                            // GeneratePollRecordsV2 from receiving an empty list.
                            List<MbmObject> objectsForPoll = EnabledMbmObjects.Where(x => x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex).ToList();
                            if (objectsForPoll.Count == 0 || readIndex == ModbusFunction.NO_FUNCTION)
                                continue;

                            objectsForPoll = objectsForPoll.Where(x => x.ReadFunc != ModbusFunction.NO_FUNCTION).OrderBy(x => x.Address).ToList();
                            var singleObjectList = GeneratePollCandidatesList(objectsForPoll);
                            var pr = GeneratePollRecordsV2(singleObjectList, max_elements, allowMissRegisters);
                            for (int i = 0; i < pr.Count; i++)
                            {
                                PollRecord newPR = new PollRecord(pr[i]);
                                newPR.DeviceIndex = devIndex;
                                newPR.PortIndex = portIndex;
                                newPR.Function = readIndex;

                                // IndexFirst is the first object of the group whose address equals
                                // the record's first register.
                                newPR.IndexFirst = EnabledMbmObjects.FindIndex(x => x.Address == newPR.RegStart && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex);

                                // IndexLast is the last object whose final register is RegStop:
                                // one starting there, else a 32-bit object starting one below, a
                                // 48-bit one two below, or a 64-bit one three below; 0 if none.
                                // Example: RegStop 41 with a 32-bit object at 40 picks that
                                // object.
                                int lastIndex = 0;
                                if (EnabledMbmObjects.FindLastIndex(x => x.Address == newPR.RegStop && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex) != -1)
                                {
                                    lastIndex = EnabledMbmObjects.FindLastIndex(x => x.Address == newPR.RegStop && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex);
                                }
                                else if (EnabledMbmObjects.FindLastIndex(x => x.Address + 1 == newPR.RegStop && x.DataLength == 32 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex) != -1)
                                {
                                    lastIndex = EnabledMbmObjects.FindLastIndex(x => x.Address + 1 == newPR.RegStop && x.DataLength == 32 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex);
                                }
                                else if (EnabledMbmObjects.FindLastIndex(x => x.Address + 2 == newPR.RegStop && x.DataLength == 48 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex) != -1)
                                {
                                    lastIndex = EnabledMbmObjects.FindLastIndex(x => x.Address + 2 == newPR.RegStop && x.DataLength == 48 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex);
                                }
                                else if (EnabledMbmObjects.FindLastIndex(x => x.Address + 3 == newPR.RegStop && x.DataLength == 64 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex) != -1)
                                {
                                    lastIndex = EnabledMbmObjects.FindLastIndex(x => x.Address + 3 == newPR.RegStop && x.DataLength == 64 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex);
                                }

                                newPR.IndexLast = lastIndex;
                                pr[i] = newPR;
                            }
                            if (pr.Count != 0)
                                polls.AddRange(pr);
                        }
                    }
                }
                foreach (var tcpNode in EnabledTCPNodes)
                {
                    foreach (var dev in tcpNode.ContainedDevices)
                    {
                        foreach (var readIndex in myFunctions)
                        {
                            int devIndex = tcpNode.ContainedDevices.IndexOf(dev);
                            // TCP ports follow the enabled RTU nodes in the combined numbering.
                            int portIndex = EnabledTCPNodes.IndexOf(tcpNode) + EnabledRtuNodes.Count;

                            List<MbmObject> objectsForPoll = EnabledMbmObjects.Where(x => x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex).ToList();
                            if (objectsForPoll.Count == 0 || readIndex == ModbusFunction.NO_FUNCTION)
                                continue;

                            objectsForPoll = objectsForPoll.Where(x => x.ReadFunc != ModbusFunction.NO_FUNCTION).OrderBy(x => x.Address).ToList();
                            var singleObjectList = GeneratePollCandidatesList(objectsForPoll);
                            var pr = GeneratePollRecordsV2(singleObjectList, max_elements, allowMissRegisters);
                            for (int i = 0; i < pr.Count; i++)
                            {
                                PollRecord newPR = new PollRecord(pr[i]);
                                newPR.DeviceIndex = devIndex;
                                newPR.PortIndex = portIndex;
                                newPR.Function = readIndex;

                                newPR.IndexFirst = EnabledMbmObjects.FindIndex(x => x.Address == newPR.RegStart && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex);

                                int lastIndex = 0;
                                if (EnabledMbmObjects.FindLastIndex(x => x.Address == newPR.RegStop && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex) != -1)
                                {
                                    lastIndex = EnabledMbmObjects.FindLastIndex(x => x.Address == newPR.RegStop && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex);
                                }
                                else if (EnabledMbmObjects.FindLastIndex(x => x.Address + 1 == newPR.RegStop && x.DataLength == 32 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex) != -1)
                                {
                                    lastIndex = EnabledMbmObjects.FindLastIndex(x => x.Address + 1 == newPR.RegStop && x.DataLength == 32 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex);
                                }
                                else if (EnabledMbmObjects.FindLastIndex(x => x.Address + 2 == newPR.RegStop && x.DataLength == 48 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex) != -1)
                                {
                                    lastIndex = EnabledMbmObjects.FindLastIndex(x => x.Address + 2 == newPR.RegStop && x.DataLength == 48 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex);
                                }
                                else if (EnabledMbmObjects.FindLastIndex(x => x.Address + 3 == newPR.RegStop && x.DataLength == 64 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex) != -1)
                                {
                                    lastIndex = EnabledMbmObjects.FindLastIndex(x => x.Address + 3 == newPR.RegStop && x.DataLength == 64 && x.DeviceIndex == devIndex && x.Port == portIndex && x.ReadFunc == readIndex);
                                }

                                newPR.IndexLast = lastIndex;
                                pr[i] = newPR;
                            }
                            if (pr.Count != 0)
                                polls.AddRange(pr);
                        }
                    }
                }

                return polls;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return new List<PollRecord>();
            }
        }

        /// <summary>
        /// Pass an array of the register that are candidates to be pooled. Then, check if is viable to use in the new array.
        /// </summary>
        private List<PollingCandidate> GeneratePollCandidatesList(List<MbmObject> singleObjectList)
        {
            // Turns each object into the register span it occupies: one register for 1 or 16 bits,
            // two for 32, three for 48 and four for 64. Example: a 32-bit object at address 40
            // spans 40 to 41.
            var pollCandidates = new List<PollingCandidate>();
            foreach (var mbm in singleObjectList)
            {
                var candidate = new PollingCandidate();
                candidate.StartRegister = mbm.Address;
                candidate.EndRegister = mbm.Address;
                if (mbm.DataLength == 32)
                    candidate.EndRegister++;
                else if (mbm.DataLength == 48)
                    candidate.EndRegister += 2;
                else if (mbm.DataLength == 64)
                    candidate.EndRegister += 3;
                pollCandidates.Add(candidate);
            }

            return pollCandidates;
        }

        /// <summary>
        /// Removes a device from the node named by its combined NodeIndex and lowers the Index of
        /// the devices after it by one, so Index keeps matching list position; objects that point
        /// at devices are not changed here.
        /// </summary>
        internal void DeleteDevice(MbmDevice deletedDevice)
        {
            if (deletedDevice.NodeIndex < RtuNodes.Count)
            {
                int portIdx = deletedDevice.NodeIndex;
                RtuNodes[portIdx].ContainedDevices.RemoveAt(deletedDevice.Index);
                for (int j = 0; j < RtuNodes[portIdx].ContainedDevices.Count; j++)
                {
                    if (RtuNodes[portIdx].ContainedDevices[j].Index > deletedDevice.Index)
                        RtuNodes[portIdx].ContainedDevices[j].Index--;
                }
            }
            else
            {
                int portIdx = deletedDevice.NodeIndex - RtuNodes.Count;
                TcpNodes[portIdx].ContainedDevices.RemoveAt(deletedDevice.Index);
                for (int j = 0; j < TcpNodes[portIdx].ContainedDevices.Count; j++)
                {
                    if (TcpNodes[portIdx].ContainedDevices[j].Index > deletedDevice.Index)
                        TcpNodes[portIdx].ContainedDevices[j].Index--;
                }
            }
        }

        /// <summary>
        /// Cuts a list of register spans into poll records of at most maxElements registers without
        /// splitting a multi-register value; with allowMissingRegisters false, a register no span
        /// covers also ends a record. Example with maxElements 2 and spans 0, 1-2 and 3: the window
        /// 0-1 would split 1-2, so it backs off to 0, then 1-2 and 3 follow, giving records 0-0,
        /// 1-2 and 3-3. The list must not be empty, as Max and Min throw on an empty one.
        /// </summary>
        private List<PollRecord> GeneratePollRecordsV2(List<PollingCandidate> registersArray, int maxElements, bool allowMissingRegisters)
        {
            List<PollRecord> pr = new List<PollRecord>();
            int lastRegisterPool = registersArray.Max(x => x.EndRegister);
            int firstRegisterPool = registersArray.Min(x => x.StartRegister);

            for (int initPoll = firstRegisterPool; initPoll <= lastRegisterPool;)
            {
                // Registers where no span starts cannot open a record and are passed over.
                if (!registersArray.Any(x => x.StartRegister == initPoll))
                {
                    initPoll++;
                    continue;
                }

                int tempStart = initPoll;

                int stop = -1;
                while (initPoll <= lastRegisterPool && initPoll < (maxElements + tempStart))
                {
                    // A gap ends the record just before it when gaps are not allowed; with gaps
                    // allowed, spans 0 and 2 with maxElements 10 make one record 0-2 instead of
                    // 0-0 and 2-2.
                    if (!registersArray.Any(x => PollCandidateContains(x, initPoll)) && !allowMissingRegisters)
                    {
                        stop = initPoll - 1;
                        break;
                    }

                    // Keep growing until the window holds maxElements registers or the last
                    // register is reached.
                    if (((initPoll - tempStart) != (maxElements - 1)) && (initPoll != lastRegisterPool))
                    {
                        initPoll++;
                        continue;
                    }

                    // At the window end, step back to a register where some span ends, so the
                    // record does not cut a value in two.
                    while (!registersArray.Any(x => x.EndRegister == initPoll))//while exists at least 1 register that end in our current poll
                    {
                        initPoll--;
                    }

                    stop = initPoll;
                    initPoll++;
                    break;
                }

                // Each record is created by IntesisMb.CreatePollRecord from its first and last
                // register.
                pr.Add(IntesisMb.CreatePollRecord(tempStart, stop));

                // Advance while no span both starts at or before the current register and ends at
                // or before it.
                while (!registersArray.Any(x => ((initPoll >= x.StartRegister) && !(x.EndRegister > initPoll))))
                {
                    initPoll++;
                }

                // While the current register lies inside a span that runs past both the stop and
                // the current register, step back, but not below tempStart + 1, so the next record
                // begins at or before that span's start.
                while (registersArray.Any(x => ((x.EndRegister > (stop + 1)) && (x.EndRegister > initPoll) && !(x.StartRegister > initPoll))) && (initPoll > (tempStart + 1)))
                {
                    initPoll--;
                }
            }

            return pr;
        }

        /// <summary>
        /// Inclusive on both ends.
        /// </summary>
        private bool PollCandidateContains(PollingCandidate pc, int register)
        {
            if (register >= pc.StartRegister && register <= pc.EndRegister)
                return true;
            return false;
        }

        /// <summary>
        /// Returns 13 plus timeInterFrame / 1000 times baudrate / 11; readFunc does not enter the
        /// result. Example: 5 and 9600 give 13 + 0.005 * 872.7, about 17.36.
        /// </summary>
        private double GenerateOverCostTime(int timeInterFrame, ModbusFunction readFunc, int baudrate)
        {
            return 13 + ((double)timeInterFrame / 1000) * ((double)baudrate / 11);
        }

        /// <summary>
        /// For a deleted TCP node index, lowers the Index of later TCP nodes and the NodeIndex of
        /// their devices, clears port, device and broadcast of objects on the deleted port, and
        /// moves objects on later ports down one. It does not remove the node from TcpNodes.
        /// Example with 2 RTU nodes and indexDeleted 1: objects on port 3 are cleared and port 4
        /// becomes 3.
        /// </summary>
        internal void UpdateTCPNodesAfterDelete(int indexDeleted)
        {
            for (int i = 0; i < TcpNodes.Count; i++)
            {
                if (TcpNodes[i].Index > indexDeleted)//bump index
                {
                    for (int j = 0; j < TcpNodes[i].ContainedDevices.Count; j++)
                    {
                        MbmDevice modifiedDevice = new MbmDevice(TcpNodes[i].ContainedDevices[j]);
                        modifiedDevice.NodeIndex--;
                        TcpNodes[i].ContainedDevices[j] = modifiedDevice;
                    }

                    MbmTcpNode modifiedNode = TcpNodes[i];
                    modifiedNode.Index--;
                    TcpNodes[i] = modifiedNode;
                }
            }
            for (int i = 0; i < MbmObjects.Count; i++)//bump object's port
            {
                MbmObject modifiedObject = new MbmObject(MbmObjects[i]);
                if (modifiedObject.Port == (indexDeleted + RtuNodes.Count))
                {
                    modifiedObject.Port = -1;
                    modifiedObject.DeviceIndex = -1;
                    modifiedObject.IsBroadcast = false;
                }
                else if (modifiedObject.Port > (indexDeleted + RtuNodes.Count))
                {
                    modifiedObject.Port--;
                }
                MbmObjects[i] = modifiedObject;
            }
        }

        /// <summary>
        /// The index, bit and address columns report true; every other column false.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == COL_INDEX)
                return true;
            if (index == COL_BIT)
                return true;
            if (index == COL_ADDRESS)
                return true;
            return false;
        }

        /// <summary>
        /// Checks one cell of a signals row by column index and returns the RowValidation kind,
        /// with the message staying the generic invalid-value text unless the column sets its own.
        /// args[0], when present, is the row's parsed format; the format case appends to a given
        /// args list, which is how CheckThisExcelRow learns the format. The device, slave and base
        /// cases also update the per-row Excel state.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = Properties.Resources.error_invalidValue;

            MbmObjectType? frmtValue;
            if (args != null && args.Count > 0)
                frmtValue = (MbmObjectType?)args[0];
            else
                frmtValue = null;

            switch (columnIndex)
            {
                case _COL_INDEX:
                    {
                        // The signal's number, which the program gives; an Excel row brings it
                        // along with the values checked below.
                        error = RowValidation.OK;
                        return true;
                    }

                case _COL_DEVICE:
                    {
                        // actualPort is set even when no port is found, so -1 turns the later
                        // cross checks off.
                        int port = GetPortFromDeviceName((string)value);
                        if (port != -1)
                            if (!CheckValidDeviceName((string)value, port))//excel process
                            {
                                error = RowValidation.ERROR_COMPATIBILITY;
                                return false;
                            }
                        actualPort = port;
                        // Unlike the call inside GetPortFromDeviceName, this one writes the isRTU
                        // field.
                        IntesisMb.ExtractPortFromCellName((string)value, DEVNAME_SPLIT, out isRTU);

                        error = RowValidation.OK;
                        return true;
                    }

                case _COL_SLAVENUM:
                    {
                        uint uintResult;
                        // The slave number must be 0 to 255 by CheckUIntAndDash and, during Excel
                        // validation, exist on the port's node.
                        if (!TypeUtils.CheckUIntAndDash((string)value, out uintResult, 0, 255) ||
                            !CheckValidSlaveNum((string)value, uintResult, out var slaveNum))
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }

                        actualSlaveNum = slaveNum;
                        // Registers the slave under the port so the base column can hold it to one
                        // base.
                        if (excelProcess && actualPort != -1 && actualSlaveNum != -1)
                        {
                            if (isRTU)
                                ManageTempHashMapsRTU(uintResult);
                            else
                                ManageTempHashMapsTCPNode(uintResult);
                        }

                        error = RowValidation.OK;
                        return true;
                    }

                case _COL_BASE:
                    {
                        var modbBase = IntesisMb.GetIndexFromBaseDescription((string)value);
                        // The base must parse, agree with configured devices of that slave, and
                        // agree with bases seen in earlier rows for the same port and slave.
                        if (modbBase == null || !CheckValidBase(modbBase))//excel process
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        if (excelProcess && actualPort != -1 && actualSlaveNum != -1)
                        {
                            if (isRTU)
                            {
                                if (!ManageTempHashMapsRTU(modbBase))
                                {
                                    error = RowValidation.ERROR_FORMAT;
                                    return false;
                                }
                            }
                            else
                            {
                                if (!ManageTempHashMapsTCPNode(modbBase))
                                {
                                    error = RowValidation.ERROR_FORMAT;
                                    return false;
                                }
                            }
                        }

                        error = RowValidation.OK;
                        return true;
                    }

                case _COL_READ:
                    {
                        if (IntesisMb.GetIndexFromFunction((string)value) == null)
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        error = RowValidation.OK;
                        return true;
                    }

                case _COL_WRITE:
                    {
                        if (IntesisMb.GetIndexFromFunction((string)value) == null)
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        error = RowValidation.OK;
                        return true;
                    }

                case _COL_DATA_LENGTH:
                    {
                        // Only 1, 16, 32, 48 and 64 bits are accepted.
                        if (!TypeUtils.CheckIntegerInList((string)value, new List<int> { 1, 16, 32, 48, 64 }))
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }

                        error = RowValidation.OK;
                        return true;
                    }

                case _COL_FORMAT:
                    {
                        // Without an args list the format text is not checked at all.
                        if (args != null)
                        {
                            if (IntesisMb.GetIndexFromFormatString((string)value) == null)
                            {
                                error = RowValidation.ERROR_FORMAT;
                                return false;
                            }
                            args.Add(IntesisMb.GetIndexFromFormatString((string)value));
                        }
                        error = RowValidation.OK;
                        return true;
                    }

                case _COL_BYTEORDER:
                    {
                        if (IntesisMb.GetIndexFromByteOrder((string)value) == null)
                        {
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                        error = RowValidation.OK;
                        return true;
                    }

                case _COL_ADDRESS:
                    {
                        uint result;
                        // The address must be an integer from 0 to 65535.
                        if (!TypeUtils.CheckIntegerFormat((string)value) || !TypeUtils.CheckUIntAndDash((string)value, out result, 0, MAX_ADDRESS_VALUE))
                        {
                            errorMessage = Resources.col_error_MBMAddress;
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }

                        error = RowValidation.OK;
                        return true;
                    }

                case _COL_BIT:
                    {//AIXO ES BITFIELD
                        // Without a known format the bit is checked as 0 to 15 by
                        // CheckUIntAndDash; with the bitfield format it must be an unsigned 16-bit
                        // number from 0 to 15; any other format requires a dash.
                        if (frmtValue == null)
                        {
                            uint uintResult;
                            if (!TypeUtils.CheckIntegerFormat((string)value) || !TypeUtils.CheckUIntAndDash((string)value, out uintResult, 0, 15))
                            {
                                errorMessage = Resources.col_error_Bit;
                                error = RowValidation.ERROR_FORMAT;
                                return false;
                            }
                        }
                        else if ((MbmObjectType)frmtValue == MbmObjectType.BITFIELDS)
                        {
                            ushort ushortResult;
                            if (!TypeUtils.CheckIntegerFormat((string)value) || !TypeUtils.CheckUInt16((string)value, out ushortResult, 0, 15))
                            {
                                errorMessage = Resources.col_error_Bit;
                                error = RowValidation.ERROR_FORMAT;
                                return false;
                            }
                        }
                        else if ((string)value != "-")
                        {
                            errorMessage = Resources.col_error_Bit;
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }

                        error = RowValidation.OK;
                        return true;
                    }

                case _COL_BITLENGHT:
                    {
                        // Same scheme as the bit column, with a range of 1 to 15.
                        if (frmtValue == null)
                        {
                            uint uintResult;
                            if (!TypeUtils.CheckIntegerFormat((string)value) || !TypeUtils.CheckUIntAndDash((string)value, out uintResult, 1, 15))
                            {
                                errorMessage = Resources.col_error_NumOfBits;
                                error = RowValidation.ERROR_FORMAT;
                                return false;
                            }
                        }
                        else if ((MbmObjectType)frmtValue == MbmObjectType.BITFIELDS)
                        {
                            ushort ushortResult;
                            if (!TypeUtils.CheckIntegerFormat((string)value) || !TypeUtils.CheckUInt16((string)value, out ushortResult, 1, 15))
                            {
                                errorMessage = Resources.col_error_NumOfBits;
                                error = RowValidation.ERROR_FORMAT;
                                return false;
                            }
                        }
                        else if ((string)value != "-")
                        {
                            errorMessage = Resources.col_error_NumOfBits;
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }

                        error = RowValidation.OK;
                        return true;
                    }

                // An empty deadband passes; otherwise it must be a float from 0 to 100 by
                // CheckFloatAndDash.
                case _COL_DEADBAND:
                    {
                        if (!string.IsNullOrEmpty(value.ToString()))
                        {
                            float result;
                            if (!TypeUtils.CheckFloatFormat((string)value) || !TypeUtils.CheckFloatAndDash((string)value, out result, 0, 100.0f))
                            {
                                errorMessage = Resources.col_error_Deadband;
                                error = RowValidation.ERROR_FORMAT;
                                return false;
                            }
                        }

                        error = RowValidation.OK;
                        return true;
                    }
            }

            // Any column outside the thirteen fails with a format error.
            error = RowValidation.ERROR_FORMAT;
            return false;
        }

        /// <summary>
        /// Allows copying conversions to an object only when it is not virtual and has the same
        /// read/write mode as the first selected object.
        /// </summary>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
        {
            //
            //Virtual signals
            //
            if (MbmObjects[objectIndex].IsVirtual)
            {
                return false;
            }

            ConversionObject firstConvObj = new ConversionObject(MbmObjects[firstObjectIndex]);
            ConversionObject currentConvObj = new ConversionObject(MbmObjects[objectIndex]);
            if (firstConvObj.RwMode != currentConvObj.RwMode)//només es pot fer amb objectes del mateix tipus
            {
                return false;
            }

            return true;
        }

        //################### AUXILIAR METHODS ###################

        private bool CheckValidSlaveNum(string value, uint uintResult, out int slaveNum)
        {
            // Outside Excel validation any slave passes and slaveNum stays -1; a dash also passes
            // with -1, which then turns the base cross checks off. Otherwise the slave must exist
            // on the node of actualPort.
            slaveNum = -1;
            if (excelProcess)
            {
                if (value == "-")
                    return true;
                slaveNum = (int)uintResult;
                if (isRTU)
                    return RtuNodes[actualPort].ContainedDevices.Exists(x => x.SlaveIndex == uintResult);
                else
                    return TcpNodes[actualPort - RtuNodes.Count].ContainedDevices.Exists(x => x.SlaveIndex == uintResult);
            }
            return true;
        }

        /// <summary>
        /// Checks and records the base for the current port and slave: the first base seen replaces
        /// -1, and a later different base fails. Ports or slaves not registered by the slave column
        /// pass untouched. Example: slave 3 on port 0 first gets base A; a later row with slave 3
        /// and base B fails.
        /// </summary>
        private bool ManageTempHashMapsRTU(ModbusBase? modbusBase)
        {
            Dictionary<uint, int> modbBasesForNode;
            int modbBaseForNodePort;
            if (_hashMapDevices != null && _hashMapDevices.TryGetValue(actualPort, out modbBasesForNode))
            {
                if (modbBasesForNode.TryGetValue((uint)actualSlaveNum, out modbBaseForNodePort))
                {
                    if (modbBaseForNodePort == -1)
                    {
                        modbBasesForNode[(uint)actualSlaveNum] = (int)modbusBase;
                    }
                    else if ((int)modbusBase != modbBaseForNodePort)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// TCP counterpart of the base check above, over _hashMapTcpNodes.
        /// </summary>
        private bool ManageTempHashMapsTCPNode(ModbusBase? modbusBase)
        {
            Dictionary<uint, int> modbBasesForNode;
            int modbBaseForNodePort;
            if (_hashMapTcpNodes != null && _hashMapTcpNodes.TryGetValue(actualPort, out modbBasesForNode))
            {
                if (modbBasesForNode.TryGetValue((uint)actualSlaveNum, out modbBaseForNodePort))
                {
                    if (modbBaseForNodePort == -1)
                    {
                        modbBasesForNode[(uint)actualSlaveNum] = (int)modbusBase;
                    }
                    else if ((int)modbusBase != modbBaseForNodePort)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Registers a slave number under actualPort with base -1, creating the outer map or the
        /// port's inner map on first use; a slave already present keeps its base.
        /// </summary>
        private void ManageTempHashMapsRTU(uint uintResult)
        {
            if (_hashMapDevices == null || !_hashMapDevices.TryGetValue(actualPort, out Dictionary<uint, int> modbNodeAddressesTemp))
            {
                modbNodeAddressesTemp = new Dictionary<uint, int>();
                modbNodeAddressesTemp.Add(uintResult, -1);

                if (_hashMapDevices == null)
                {
                    _hashMapDevices = new Dictionary<int, Dictionary<uint, int>>();
                    _hashMapDevices.Add(actualPort, modbNodeAddressesTemp);
                }
                else if (!_hashMapDevices.TryGetValue(actualPort, out var _))
                {
                    _hashMapDevices.Add(actualPort, modbNodeAddressesTemp);
                }
                return;
            }

            if (!modbNodeAddressesTemp.TryGetValue(uintResult, out var _))
            {
                modbNodeAddressesTemp.Add(uintResult, -1);
            }
        }

        /// <summary>
        /// TCP counterpart, filling _hashMapTcpNodes.
        /// </summary>
        private void ManageTempHashMapsTCPNode(uint uintResult)
        {
            if (_hashMapTcpNodes == null || !_hashMapTcpNodes.TryGetValue(actualPort, out Dictionary<uint, int> modbNodeAddressesTemp))
            {
                modbNodeAddressesTemp = new Dictionary<uint, int>();
                modbNodeAddressesTemp.Add(uintResult, -1);

                if (_hashMapTcpNodes == null)
                {
                    _hashMapTcpNodes = new Dictionary<int, Dictionary<uint, int>>();
                    _hashMapTcpNodes.Add(actualPort, modbNodeAddressesTemp);
                }
                else if (!_hashMapTcpNodes.TryGetValue(actualPort, out var _))
                {
                    _hashMapTcpNodes.Add(actualPort, modbNodeAddressesTemp);
                }
                return;
            }

            if (!modbNodeAddressesTemp.TryGetValue(uintResult, out var _))
            {
                modbNodeAddressesTemp.Add(uintResult, -1);
            }
        }

        /// <summary>
        /// Starts an Excel validation run: both maps are emptied and the Excel-only checks turned
        /// on; call it before checking the first row.
        /// </summary>
        internal void InitializeComponentsToValidate()
        {
            _hashMapTcpNodes = null;
            _hashMapDevices = null;

            excelProcess = true;
        }

        /// <summary>
        /// Ends the run by clearing the maps and turning the Excel-only checks off.
        /// </summary>
        internal void FinalizeComponentsToValidate()
        {
            _hashMapTcpNodes = null;
            _hashMapDevices = null;

            excelProcess = false;
        }

        /// <summary>
        /// Reads a viewer line of the form prefix:hexid=value;... . "1MM" ids are resolved by this
        /// instance and "2MM" ids by dualProtocol, while other prefixes leave id unchanged; a value
        /// of "f" or an empty value gives 255. Example: "1MM:0003=12.5;" resolves diagnostic 3 and
        /// gives value 12.5.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id)
        {
            string[] sides = line.Split('=');
            if (sides[0].Split(':')[0] == "1MM")
            {//PROTOCOL -> GATEWAY
                var diagnostic = int.Parse(sides[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);
                id = GetConfigIndexFromDiagnostic(diagnostic);////rebem un diagnostic i ens quedem amb el ID del objecte que ens ha arribat.
            }
            else if (sides[0].Split(':')[0] == "2MM")
            {//PROTOCOL -> GATEWAY
                var diagnostic = int.Parse(sides[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);
                id = dualProtocol.GetConfigIndexFromDiagnostic(diagnostic);////rebem un diagnostic i ens quedem amb el ID del objecte que ens ha arribat.
            }
            if (sides[1].Split(';')[0] == "f" || sides[1] == "")
            {
                value = 255;
                return;
            }

            string cleanValue = sides[1].Split(';')[0];
            value = TypeUtils.ParseDoubleFromValueString(cleanValue);
        }

        /// <summary>
        /// Builds the line that sets an object's value: the object is taken from this instance, or
        /// else from dualProtocol, which picks the "2MM" prefix instead of "1MM". A failed build
        /// shows any message in a box over the first open form and returns an empty string, as does
        /// an empty id chain. This instance's enabled RTU node count is used in both cases.
        /// </summary>
        internal string CreateExternalUpdateValueLine(string value, int objConfigID)
        {
            string externalIdChain;
            string errorMsg;
            int index;
            bool exists = false;

            MbmObject associatedObject = GetSortedObject(objConfigID);
            if (associatedObject != null)
            {
                index = EnabledMbmObjects.FindIndex(x => x.ConfigID == associatedObject.ConfigID);
            }
            else
            {
                exists = true;
                associatedObject = dualProtocol.GetSortedObject(objConfigID);
                index = dualProtocol.EnabledMbmObjects.FindIndex(x => x.ConfigID == associatedObject.ConfigID);
            }

            if (!IntesisMb.CreateMBMSignalViewerLineNoPrefix(associatedObject, index, value, EnabledRtuNodes.Count, out externalIdChain, out errorMsg))
            {
                if (!string.IsNullOrEmpty(errorMsg))
                    MetroMessageBox.Show(Application.OpenForms[0], errorMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return "";
            }
            if (!string.IsNullOrEmpty(externalIdChain))
            {
                if (!exists)
                    return "1MM:" + externalIdChain;
                else
                    return "2MM:" + externalIdChain;
            }
            return "";
        }

        /// <summary>
        /// Builds a read request line from this instance only: the object's external ID as at least
        /// 8 uppercase hex digits after "1MM:", followed by "?". Example: an ID of 26 gives
        /// "1MM:0000001A?". The object must exist here.
        /// </summary>
        internal string CreateExternalAskValueLine(int objConfigID)
        {
            MbmObject associatedObject = GetSortedObject(objConfigID);
            var asOfId = IntesisMb.ConstructMBMExternalID(associatedObject, EnabledMbmObjects.FindIndex(x => x.ConfigID == associatedObject.ConfigID), EnabledRtuNodes.Count).ToString("X");
            asOfId = asOfId.PadLeft(8, '0');

            return "1MM:" + asOfId + "?";
        }

        /// <summary>
        /// Checks the shape of an XBL node: tags 1 and 4 must be present, and tags 2, 3, 5 and 6
        /// are checked in depth when present. Tag 3 is the tag CreateExternalXBLNode passes for the
        /// devices of a single RTU node.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 1, null, ignoreNullValues: false))
                return false;

            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 2, null, ignoreNullValues: false))
            {
                if (!CheckRtuInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 2, null, ignoreNullValues: false)))
                    return false;
            }

            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 3, null, ignoreNullValues: false))
            {
                if (!CheckRTUDevicesInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 3, null, ignoreNullValues: false)))
                    return false;
            }

            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 4, null, ignoreNullValues: false))
                return false;

            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 5, null, ignoreNullValues: false))
            {
                if (!CheckTcpNodeInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 5, null, ignoreNullValues: false)))
                    return false;
            }

            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 6, null, ignoreNullValues: false))
            {
                if (!CheckSignalsInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 6, null, ignoreNullValues: false)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The node's first item must be an array with at least one entry, and each entry needs
        /// tags 1, 2 and 3.
        /// </summary>
        private bool CheckRTUDevicesInfoFromXBL(XblNode objectsNode)
        {
            XblArray childArray = (XblArray)objectsNode.Items[0];
            if (!childArray.Items.Any())
                return false;

            for (int i = 0; i < childArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 1, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 2, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 3, null, ignoreNullValues: false))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Same check for the signals array: each entry needs tags 1, 2, 5, 6, 7 and 9.
        /// </summary>
        private bool CheckSignalsInfoFromXBL(XblNode objectsNode)
        {
            XblArray childArray = (XblArray)objectsNode.Items[0];
            if (!childArray.Items.Any())
                return false;

            for (int i = 0; i < childArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 1, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 2, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 5, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 6, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 7, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 9, null, ignoreNullValues: false))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The RTU settings node needs tags 1 to 5.
        /// </summary>
        private bool CheckRtuInfoFromXBL(XblNode rtuNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, 1, null, ignoreNullValues: false))
                return false;
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, 2, null, ignoreNullValues: false))
                return false;
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, 3, null, ignoreNullValues: false))
                return false;
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, 4, null, ignoreNullValues: false))
                return false;
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, 5, null, ignoreNullValues: false))
                return false;
            return true;
        }

        /// <summary>
        /// Each TCP node entry needs tags 1 to 6; an optional tag 7 holds a device array checked by
        /// CheckRTUDevicesTCPNodeInfoFromXBL.
        /// </summary>
        private bool CheckTcpNodeInfoFromXBL(XblNode tcpNode)
        {
            XblArray childArray = (XblArray)tcpNode.Items[0];
            if (!childArray.Items.Any())
                return false;

            for (int i = 0; i < childArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 1, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 2, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 3, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 4, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 5, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 6, null, ignoreNullValues: false))
                    return false;
                if (JalvirixXBL.CheckArrayByTag(childArray, i, 7, null, ignoreNullValues: false))
                {
                    if (!CheckRTUDevicesTCPNodeInfoFromXBL(JalvirixXBL.FindNodeByTag(childArray, i, 7, null, ignoreNullValues: false)))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each device entry under a TCP node needs tags 1 and 2; an empty array fails.
        /// </summary>
        private bool CheckRTUDevicesTCPNodeInfoFromXBL(XblNode objectsNode)
        {
            XblArray childArray = (XblArray)objectsNode.Items[0];
            if (!childArray.Items.Any())
                return false;

            for (int i = 0; i < childArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 1, null, ignoreNullValues: false))
                    return false;
                if (!JalvirixXBL.CheckArrayByTag(childArray, i, 2, null, ignoreNullValues: false))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Rejects repeated ExternalIDs, ignoring repeats of -1, in the enabled objects and, when
        /// there are enabled objects, in the error objects; it also rejects any read object with
        /// ExternalID -1. Example: IDs 1, 2, 2 fail, while -1, -1 pass.
        /// </summary>
        internal bool CheckEnabledObjectsCollection()
        {
            if (EnabledMbmObjects.Any())
            {
                if (EnabledMbmObjects.GroupBy(x => x.ExternalID).ToList().SelectMany(grp => grp.Skip(1)).ToList().Any(x => x.ExternalID != -1))
                    return false;

                if (EnabledMBMErrorObjects.GroupBy(x => x.ExternalID).ToList().SelectMany(grp => grp.Skip(1)).ToList().Any(x => x.ExternalID != -1))
                    return false;
            }

            if (EnabledMbmObjects.Any(x => x.ReadFunc != ModbusFunction.NO_FUNCTION && x.ExternalID == -1))
                return false;

            return true;
        }

        /// <summary>
        /// Builds EnabledRtuNodes and EnabledTCPNodes from the nodes and devices the enabled or
        /// error objects use, and rewrites those objects in place to the compact numbering. The RTU
        /// pass runs first, then TCP ports are shifted down by the number of RTU nodes left out,
        /// then the TCP pass runs with EnabledRtuNodes.Count as its offset.
        /// </summary>
        internal void CreateEnabledDevicesList()
        {
            EnabledRtuNodes = new List<MbmRtuNode>();
            EnabledTCPNodes = new List<MbmTcpNode>();
            if (Media != 1)
                CreateEnabledDevicesListRtu();

            // Example: two RTU nodes with only the first used give a shift of 1, so a TCP object
            // on port 2 moves to port 1; with Media 1 no RTU node is kept and every TCP port drops
            // by RtuNodes.Count.
            if (EnabledRtuNodes.Count < RtuNodes.Count)
            {
                foreach (var singleObjectInThePort in EnabledMbmObjects.Where(x => x.Port >= RtuNodes.Count))
                    singleObjectInThePort.Port -= (RtuNodes.Count - EnabledRtuNodes.Count);

                foreach (var singleObjectInThePort in EnabledMBMErrorObjects.Where(x => x.Port >= RtuNodes.Count))
                    singleObjectInThePort.Port -= (RtuNodes.Count - EnabledRtuNodes.Count);
            }

            if (Media != 0)//!=RTU
                CreateEnabledDevicesListTcp();
        }

        /// <summary>
        /// For each configured TCP node, keeps the devices referenced by an enabled or error
        /// object, renumbers them from 0, points those objects at the new port and device, and
        /// copies the device base to them. A node is kept when it has such a device or a broadcast
        /// object.
        /// </summary>
        private void CreateEnabledDevicesListTcp()
        {
            int rtuOffset = EnabledRtuNodes.Count;
            for (int portIndex = 0; portIndex < TcpNodes.Count; portIndex++)
            {
                bool addDevice = false;
                List<MbmDevice> newValidDevices = new List<MbmDevice>();
                for (int devIndex = 0; devIndex < TcpNodes[portIndex].ContainedDevices.Count; devIndex++)
                {
                    // New port and device numbers are never above the old ones, and later loop
                    // steps look at higher old numbers, so an object already moved is not matched
                    // again.
                    if (EnabledMbmObjects.Any(x => x.Port == (rtuOffset + portIndex) && x.DeviceIndex == devIndex)
                    || EnabledMBMErrorObjects.Any(x => x.Port == (rtuOffset + portIndex) && x.DeviceIndex == devIndex))
                    {
                        addDevice = true;
                        MbmDevice ModifiedDevice = new MbmDevice(TcpNodes[portIndex].ContainedDevices[devIndex]);
                        // NodeIndex is the position the node will take in EnabledTCPNodes, offset
                        // by the enabled RTU count.
                        ModifiedDevice.NodeIndex = (rtuOffset + EnabledTCPNodes.Count);
                        ModifiedDevice.Index = newValidDevices.Count;

                        foreach (var singleObjectInThePort in EnabledMbmObjects.Where(x => x.Port == (rtuOffset + portIndex) && x.DeviceIndex == devIndex))
                        {
                            singleObjectInThePort.Port = (rtuOffset + EnabledTCPNodes.Count);
                            singleObjectInThePort.DeviceIndex = newValidDevices.Count;
                            singleObjectInThePort.Base = ModifiedDevice.Base;
                        }

                        foreach (var singleObjectInThePort in EnabledMBMErrorObjects.Where(x => x.Port == (rtuOffset + portIndex) && x.DeviceIndex == devIndex))
                        {
                            singleObjectInThePort.Port = (rtuOffset + EnabledTCPNodes.Count);
                            singleObjectInThePort.DeviceIndex = newValidDevices.Count;
                            singleObjectInThePort.Base = ModifiedDevice.Base;
                            // When several error objects match a device, the last one's ExternalID
                            // is kept.
                            ModifiedDevice.ErrExternalID = singleObjectInThePort.ExternalID;
                        }

                        newValidDevices.Add(ModifiedDevice);
                    }
                }

                // Broadcast objects keep the node and move to its new port without a device.
                foreach (var singleObjectInThePort in EnabledMbmObjects.Where(x => x.Port == (rtuOffset + portIndex) && x.IsBroadcast))
                {
                    addDevice = true;
                    singleObjectInThePort.Port = (rtuOffset + EnabledTCPNodes.Count);
                }

                if (addDevice)
                    EnabledTCPNodes.Add(new MbmTcpNode(TcpNodes[portIndex]) { ContainedDevices = newValidDevices });
            }
        }

        /// <summary>
        /// RTU pass with the same rules as the TCP pass, ports starting at 0; each kept node also
        /// takes IdxPollReadSignal from an error object on its new port without a device, -1 if
        /// none, and IsOnlyPortB for a KNX internal protocol.
        /// </summary>
        private void CreateEnabledDevicesListRtu()
        {
            EnabledRtuNodes = new List<MbmRtuNode>();
            for (int portIndex = 0; portIndex < RtuNodes.Count; portIndex++)
            {
                bool addDevice = false;
                List<MbmDevice> newValidDevices = new List<MbmDevice>();
                for (int devIndex = 0; devIndex < RtuNodes[portIndex].ContainedDevices.Count; devIndex++)
                {
                    if (EnabledMbmObjects.Any(x => x.Port == portIndex && x.DeviceIndex == devIndex) ||
                        EnabledMBMErrorObjects.Any(x => x.Port == portIndex && x.DeviceIndex == devIndex))
                    {
                        addDevice = true;
                        MbmDevice ModifiedDevice = new MbmDevice(RtuNodes[portIndex].ContainedDevices[devIndex]);
                        ModifiedDevice.NodeIndex = EnabledRtuNodes.Count;
                        ModifiedDevice.Index = newValidDevices.Count;

                        foreach (var singleObjectInThePort in EnabledMbmObjects.Where(x => x.Port == portIndex && x.DeviceIndex == devIndex))
                        {
                            singleObjectInThePort.Port = EnabledRtuNodes.Count;
                            singleObjectInThePort.DeviceIndex = newValidDevices.Count;
                            singleObjectInThePort.Base = ModifiedDevice.Base;
                        }

                        foreach (var singleObjectInThePort in EnabledMBMErrorObjects.Where(x => x.Port == portIndex && x.DeviceIndex == devIndex))
                        {
                            singleObjectInThePort.Port = EnabledRtuNodes.Count;
                            singleObjectInThePort.DeviceIndex = newValidDevices.Count;
                            singleObjectInThePort.Base = ModifiedDevice.Base;
                            ModifiedDevice.ErrExternalID = singleObjectInThePort.ExternalID;
                        }

                        newValidDevices.Add(ModifiedDevice);
                    }
                }

                if (EnabledMbmObjects.Any(x => x.Port == portIndex && x.IsBroadcast))
                {
                    addDevice = true;
                    foreach (var singleObjectInThePort in EnabledMbmObjects.Where(x => x.Port == portIndex && x.IsBroadcast))
                        singleObjectInThePort.Port = EnabledRtuNodes.Count;
                }

                if (addDevice)
                {
                    int idxPollReadSgn = -1;
                    if (EnabledMBMErrorObjects.Any(x => x.Port == EnabledRtuNodes.Count && x.DeviceIndex == -1))
                    {
                        idxPollReadSgn = EnabledMBMErrorObjects.Find(x => x.Port == EnabledRtuNodes.Count && x.DeviceIndex == -1).ExternalID;
                    }
                    EnabledRtuNodes.Add(new MbmRtuNode(RtuNodes[portIndex]) { ContainedDevices = newValidDevices, IdxPollReadSignal = idxPollReadSgn, IsOnlyPortB = _internalProtocol == Internal_Protocol.KNX });
                }
            }
        }

        /// <summary>
        /// Builds an error object name such as "Comm Error RTU &lt;node&gt; - &lt;device&gt;" or
        /// "Comm Error TCP &lt;description&gt; - &lt;device&gt;", choosing the node kind from the
        /// device's combined NodeIndex.
        /// </summary>
        public string GetCommErrorObjectName(MbmDevice newDevice)
        {
            string name1 = "Comm Error ";
            string name2;
            if (newDevice.NodeIndex < RtuNodes.Count)
            {
                name2 = "RTU " + RtuNodes[newDevice.NodeIndex].GetNodeDescription(newDevice.NodeIndex);
            }
            else
            {
                name2 = "TCP " + TcpNodes[newDevice.NodeIndex - RtuNodes.Count].Description;
            }
            return name1 + name2 + " - " + newDevice.Name;
        }
    }
}
