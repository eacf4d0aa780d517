/*
 * Holds the BACnet client settings of a gateway: its own device identity, the BACnet/IP or MS/TP
 * network values, a BDT table, the remote devices it polls and the client objects mapped to
 * internal signals. The data can be loaded from project XML, from a tab-separated V4 signals file
 * or from an XBL binary block, and it is written back to XML or to an XBL block. Grid rows pass
 * through CheckThisRow, SaveThisRow and ExtractObjectInfoFromRow into BacObjects, where ConfigID
 * tracks list position. Before the block is built, the enabled lists must be filled.
 * MountDevicesArray then remaps device indexes, SortBACObjectsArray orders the objects and sets
 * each device's range, and CreateExternalXBLNode serializes the result. Signal-viewer lines
 * address objects by their position in EnabledBacObjects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Linq;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;

namespace QuameTix.Protocols.BAC.External
{
    /// <summary>
    /// Keeps two views of the same data: the full configuration lists (BacObjects, BacDevices),
    /// which the grid and the XML use, and the enabled lists, whose DeviceIndex values are
    /// rewritten to point into EnabledBacDevices before the binary block is built.
    /// </summary>
    public class ExternalBacNet : ExternalProtocol
    {
        #region Var

        /// <summary>
        /// Assigned by the constructor when initializeForm is true and again by each GetMyForm
        /// call. LoadFormOptions fills the form passed to it, not this field.
        /// </summary>
        private frmExternalBacnet _myForm;
        /// <summary>
        /// The four grid columns are built once by InitializeDataColumns and handed out by
        /// GetExternalCols. Their order must match the _COL_ constants below.
        /// </summary>
        private DataGridViewColumn ch_index;
        private DataGridViewColumn ch_devIndex;
        private DataGridViewColumn ch_type;
        private DataGridViewColumn ch_instance;
        /// <summary>
        /// GetTabName and GetPrefix return these two values. The same two letters also appear in
        /// the "1BC:" prefix of the signal-viewer lines.
        /// </summary>
        private readonly string _myTabName = "BACnet Client";
        private readonly string _myPrefix = "BC";

        //Column constants
        private const int _COL_INDEX = 0;
        /// <summary>
        /// Cell positions within a row. Callers whose grid has extra leading columns add an offset,
        /// as GetVisibleColumns, AutoEnumRegisters and ExtractObjectInfoFromRow do.
        /// </summary>
        private const int _COL_DEVINDEX = 1;
        private const int _COL_TYPE = 2;
        private const int _COL_INSTANCE = 3;

        //Size contants
        private const int MAX_LENGTH_STRING = 64;
        /// <summary>
        /// Passed to ConvertStringToByteArrayNull as the limit for the password field written under
        /// tag 3.
        /// </summary>
        private const int MAX_LENGTH_PWD = 20;

        /// <summary>
        /// Upper bound used by CheckAllowedValue for the instance column. CheckThisRow uses its own
        /// literal bound of 4194303.
        /// </summary>
        private const int MAX_BACINSTANCE = 4194302;
        public const int MAX_STRING_LENGTH = 128;

        //XBL tags
        private const int TAG_DEVICE_NAME = 1;
        /// <summary>
        /// Tag numbers are reused across nesting levels. Tags 1 to 9 belong to the top-level
        /// protocol node. Inside the IP node they are 1, 2 and 5, plus the literal tags 3, 4 and 6.
        /// Inside the MS/TP node they are 1 to 4, plus 5 and 6. Each device entry uses 1 and 2,
        /// plus 3 to 6, and each object entry uses 1.
        /// </summary>
        private const int TAG_MEDIUM = 2;
        private const int TAG_PASSWD = 3;
        private const int TAG_DEVICE_INSTANCE = 4;
        private const int TAG_BACIP = 5;
        private const int TAG_BACMSTP = 6;
        private const int TAG_SEQ_COMMS = 7;
        private const int TAG_DEVICES = 8;
        private const int TAG_OBJECTS = 9;
        private const int TAG_UDP_PORT = 1;
        private const int TAG_FD_FLAG = 2;
        private const int TAG_BBMD = 5;
        private const int TAG_MAX_MASTERS = 1;
        private const int TAG_MAX_INFO_FRAMES = 2;
        private const int TAG_MSTP_ADDR = 3;
        private const int TAG_BAUDRATE = 4;
        private const int TAG_DEVICE_ADDR = 1;
        private const int TAG_DEVICE_CONFIG = 2;
        private const int TAG_OBJECT_CONFIG = 1;

        //BACnet Network vars
        private ushort udpPort;
        /// <summary>
        /// foreignDevice and isBBMD act as a three-way role. UpdateInfoExternal never sets both to
        /// true.
        /// </summary>
        private bool foreignDevice;
        private string bbmdIP;
        private short registrationTTL;
        private bool isBBMD;
        /// <summary>
        /// Entry 0 stands for the gateway itself. UpdateBBMDIP, UpdateBBMDPort and CreateBDTRows
        /// treat the first entry that way.
        /// </summary>
        private List<BacBDTObject> _BDTTable;

        /// <summary>
        /// Raised by AutoEnumRegisters with a CellModificationModel passed as the sender. It is
        /// invoked directly, so a handler must be attached before AutoEnumRegisters runs.
        /// </summary>
        public event EventHandler UpdateObjectInDataGridView;
        /// <summary>
        /// Not raised in this class. It is passed to each object's GenerateRow when a grid row is
        /// filled.
        /// </summary>
        public event EventHandler AutoEnumRegistersHandler;
        /// <summary>
        /// Raised with a null sender after the MS/TP timeouts dialog is accepted. It is invoked
        /// directly, so a handler must be attached.
        /// </summary>
        public event EventHandler UpdateNeedSave;
        /// <summary>
        /// Handed to the form in LoadFormOptions and not used otherwise here.
        /// </summary>
        private readonly Internal_Protocol _internalProtocol;

        #endregion

        #region Accessors

        /// <summary>
        /// These properties expose the private column constants as instance properties for callers
        /// outside the class.
        /// </summary>
        public int COL_INDEX => _COL_INDEX;

        public int COL_DEVINDEX => _COL_DEVINDEX;

        public int COL_TYPE => _COL_TYPE;

        public int COL_INSTANCE => _COL_INSTANCE;

        /// <summary>
        /// The full object list. After ReorderIdxConfigs, the ConfigID of each entry equals its
        /// position. SaveThisRow, CheckThisRow and AutoEnumRegisters index it by the row's 1-based
        /// index minus one.
        /// </summary>
        public List<BACNetClientObject> BacObjects { get; set; }
        /// <summary>
        /// The constructor does not create the enabled lists. They must be assigned before
        /// MountDevicesArray, SortBACObjectsArray, CreateExternalXBLNode or the signal-viewer
        /// methods run.
        /// </summary>
        public List<BACNetClientObject> EnabledBacObjects { get; set; }
        public List<BACNetClientObject> EnabledVirtualBacObjects { get; set; }
        public List<BACNetClientObject> BacObjectsForRestore { get; set; }

        /// <summary>
        /// Device position in this list is the DeviceIndex that objects store in BacObjects.
        /// DeleteDevice keeps each device's Index equal to its position.
        /// </summary>
        public List<BACnetDevice> BacDevices { get; set; }
        /// <summary>
        /// Filled by MountDevicesArray in first-use order. Objects in the enabled lists point into
        /// this list once that method has run.
        /// </summary>
        public List<BACnetDevice> EnabledBacDevices { get; set; }

        public string DevName { get; set; }

        public MediaType Media { get; set; }

        public string Password { get; set; }

        public bool NoPassword { get; set; }

        public int DevInstance { get; set; }

        public bool SeqComms { get; set; }

        /// <summary>
        /// The MS/TP values are each sent as a single byte by CreateBACNetMSTPNode.
        /// CheckPropertiesV4 bounds MaxMasters, MaxInfoFrames, MacAddress and BaudRate.
        /// </summary>
        public short MaxMasters { get; set; }

        public short MaxInfoFrames { get; set; }

        public int MacAddress { get; set; }

        public short BaudRate { get; set; }

        /// <summary>
        /// The PFM and TP timeouts default to 60 when absent from the XML. They go into the block
        /// only when Platform is RT.
        /// </summary>
        public short PfmTimeout { get; set; }

        public short TpTimeout { get; set; }

        public override int DebugLevel => 3;

        /// <summary>
        /// When true, each device entry in the block gets tag 6, carrying the device's
        /// EnableRDPVSpec flag.
        /// </summary>
        public bool UpdatePVEnabled { get; set; }

        public PlatformGw Platform { get; set; }

        /// <summary>
        /// -1 means no limit for CheckLicense. CheckObjectsAfterXblActions compares against the raw
        /// value.
        /// </summary>
        public int maxObjects { get; set; } = -1;

        public int maxDevices { get; set; } = -1;

        /// <summary>
        /// CheckThisExcelRow rejects any row whose cell count differs from this value.
        /// </summary>
        public int ColumnsCount { get; set; } = 4;
        #endregion

        #region Constructors

        /// <summary>
        /// With initializeForm false, the object can be built without creating a form. The columns
        /// are always built here, so GetExternalCols never returns null entries.
        /// </summary>
        public ExternalBacNet(Internal_Protocol internalProtocol, bool initializeForm = true) : base()
        {
            if (initializeForm)
            {
                _myForm = new frmExternalBacnet();
            }
            BacObjects = new List<BACNetClientObject>();
            BacObjectsForRestore = new List<BACNetClientObject>();
            BacDevices = new List<BACnetDevice>();
            _BDTTable = new List<BacBDTObject>();
            _internalProtocol = internalProtocol;
            InitializeDataColumns();
        }

        #endregion

        #region Methods

        public override Form GetMyForm()
        {
            // Each call makes a new form and replaces the one made in the constructor.
            _myForm = new frmExternalBacnet();
            return _myForm;
        }

        /// <summary>
        /// Returns the same column instances on every call, in index, device, type and instance
        /// order.
        /// </summary>
        public override List<DataGridViewColumn> GetExternalCols()
        {
            return new List<DataGridViewColumn> { ch_index, ch_devIndex, ch_type, ch_instance };
        }

        public void InitializeDataColumns()
        {
            // The two columns of each kind share one cell template instance.
            DataGridViewCell nIDataGridViewTextBoxCellTemplate = new DataGridViewTextBoxCell();
            DataGridViewCell nIDataGridViewComboBoxCellTemplate = new DataGridViewComboBoxCell();

            this.ch_index = new DataGridViewColumn();
            this.ch_index.Name = QuameTix.Properties.Resources.bacClient_ch_index;
            this.ch_index.ReadOnly = true;
            this.ch_index.Width = 25;
            this.ch_index.ValueType = typeof(uint);
            this.ch_index.SortMode = DataGridViewColumnSortMode.Automatic;
            // The index column is hidden but still holds the 1-based row index. CheckThisRow,
            // SaveThisRow and AutoEnumRegisters read it back and subtract one.
            this.ch_index.Visible = false;
            this.ch_index.CellTemplate = nIDataGridViewTextBoxCellTemplate;
            this.ch_index.ToolTipText = QuameTix.Properties.Resources.bacClient_ch_indexTooltip;

            // BACnet Device
            this.ch_devIndex = new DataGridViewColumn();
            this.ch_devIndex.Name = QuameTix.Properties.Resources.bacClient_ch_devIndex;
            this.ch_devIndex.Width = 120;
            this.ch_devIndex.Visible = false;
            this.ch_devIndex.ReadOnly = false;
            this.ch_devIndex.SortMode = DataGridViewColumnSortMode.Automatic;
            // This later assignment wins over the earlier Visible = false, so the device column is
            // shown.
            this.ch_devIndex.Visible = true;
            // The device and type columns use combo cells, so their values are chosen from lists
            // that the row generator supplies.
            this.ch_devIndex.CellTemplate = nIDataGridViewComboBoxCellTemplate;
            this.ch_devIndex.ToolTipText = QuameTix.Properties.Resources.bacClient_ch_devIndexTooltip;

            // BACnet Type
            this.ch_type = new DataGridViewColumn();
            this.ch_type.Name = QuameTix.Properties.Resources.bacClient_ch_type;
            this.ch_type.Width = 70;
            this.ch_type.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_type.CellTemplate = nIDataGridViewComboBoxCellTemplate;
            this.ch_type.ReadOnly = false;
            this.ch_type.Visible = true;
            this.ch_type.ToolTipText = QuameTix.Properties.Resources.bacClient_ch_typeTooltip;

            // BACnet Instance
            this.ch_instance = new DataGridViewColumn();
            this.ch_instance.Name = QuameTix.Properties.Resources.bacClient_ch_instance;
            this.ch_instance.Width = 60;
            this.ch_instance.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ch_instance.Visible = true;
            this.ch_instance.CellTemplate = nIDataGridViewTextBoxCellTemplate;
            this.ch_instance.ToolTipText = QuameTix.Properties.Resources.bacClient_ch_instanceTooltip;
        }

        /// <summary>
        /// Validates one imported spreadsheet row and returns ERROR at the first failing check.
        /// errorMessage is always left empty. A device of "-" means no device; any other device
        /// must match a BacDevices name exactly.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            int res = 0;
            errorMessage = "";
            if (tempRow.Cells.Count != (ColumnsCount))
            {
                return RowValidation.ERROR;
            }
            // The row must have exactly ColumnsCount cells. Cell values must be non-null, or
            // ToString throws.
            if (!int.TryParse(tempRow.Cells[COL_INDEX].Value.ToString(), out res))
            {
                return RowValidation.ERROR;
            }
            if (tempRow.Cells[COL_DEVINDEX].Value.ToString() != "-" &&
                BacDevices.FindIndex(x => x.Name == tempRow.Cells[COL_DEVINDEX].Value.ToString()) == -1)
            {
                return RowValidation.ERROR;
            }
            // A purely numeric type passes only when GetStringFromBacType has a text form for that
            // number.
            if (int.TryParse(tempRow.Cells[COL_TYPE].Value.ToString(), out int tempType))
            {
                if (JalvirixBACnet.GetStringFromBacType((BacnetType)tempType) == null)
                {
                    return RowValidation.ERROR;
                }
            }
            else
            {
                // Text such as "AI" with no leading number makes Convert throw. The exception is
                // logged and the row rejected.
                try
                {
                    // A type given as text must be "number:name" and match the number's text form
                    // exactly.
                    tempType = Convert.ToInt32(tempRow.Cells[COL_TYPE].Value.ToString().Split(':')[0]);
                    if (JalvirixBACnet.ParseBacTypeString((BacnetType)tempType) != tempRow.Cells[COL_TYPE].Value.ToString())
                    {
                        return RowValidation.ERROR;
                    }
                }
                catch (System.Exception ex)
                {
                    SessionLog.WriteError(ex);
                    return RowValidation.ERROR;
                }
            }

            return RowValidation.OK;
        }

        /// <summary>
        /// Picks the V4 parser by the internal protocol name. Any other name adds nothing.
        /// </summary>
        internal void ParseBACnetObjectsFromV4(string signalsFile, string internalName)
        {
            switch (internalName)
            {
                case "ASCI-INT":
                    ParseObjectsFromASCIIProject(signalsFile);
                    break;
                case "Bacnet":
                    ParseObjectsFromBacnetProject(signalsFile);
                    break;
            }
        }

        private void ParseObjectsFromASCIIProject(string signalsFile)
        {
            string[] splitFiles = File.ReadAllLines(signalsFile, Encoding.Default);
            // The first four lines are skipped as header. Columns are tab-separated: 1 is the
            // 1-based internal id, 2 the type, 5 the instance.
            for (int i = 4; i < splitFiles.Length; i++)
            {
                string[] oneObj = splitFiles[i].Split('\t');
                // The value from column 1, made 0-based, is passed as the devIndex argument of
                // CreateBACnetObject, so it becomes the object's DeviceIndex.
                int intId = Convert.ToInt32(oneObj[1]) - 1;
                int instance = JalvirixBACnet.ParseBACInstanceFromV4(oneObj[5]);
                BacnetType type = JalvirixBACnet.ParseBacTypeFromV4(oneObj[2]);

                // Types starting with "999" become fixed virtual objects with no instance.
                if (oneObj[2].StartsWith("999"))//major string or event enrollment
                {
                    //We use it as a virtual signal
                    CreateBACnetObject(BacObjects.Count, BacObjects.Count, intId, type, -1, true, true, true);
                }// others
                else
                {
                    // If ParseBACInstanceFromV4 returns -1, CreateBACnetObject assigns the next
                    // free instance of that type instead.
                    CreateBACnetObject(BacObjects.Count, BacObjects.Count, intId, type, bacInstance: instance);
                }
            }
        }

        /// <summary>
        /// Reads the same tab-separated layout as the ASCII project file. Each row after the fourth
        /// needs at least six fields, or indexing throws.
        /// </summary>
        private void ParseObjectsFromBacnetProject(string signalsFile)
        {
            string[] splitFiles = File.ReadAllLines(signalsFile, Encoding.Default);
            for (int i = 4; i < splitFiles.Length; i++)
            {
                string[] oneObj = splitFiles[i].Split('\t');
                int intId = Convert.ToInt32(oneObj[1]) - 1;
                int instance = JalvirixBACnet.ParseBACInstanceFromV4(oneObj[5]);
                BacnetType type = JalvirixBACnet.ParseBacTypeFromV4(oneObj[2]);


                if (oneObj[2].StartsWith("999"))//major string or event enrollment
                {
                    //We use it as a virtual signal
                    CreateBACnetObject(BacObjects.Count, BacObjects.Count, intId, type, -1, true, true, true);
                }// others
                else
                {
                    CreateBACnetObject(BacObjects.Count, BacObjects.Count, intId, type, bacInstance: instance);
                }
            }
        }

        /// <summary>
        /// Appends to EnabledBacDevices and does not clear it, so the list must start empty. Object
        /// DeviceIndex values must still index BacDevices. Each remapped object is replaced in its
        /// list by a new object built from the old one. For example, with enabled objects on
        /// devices 0 and 2 only, EnabledBacDevices becomes [device 0, device 2], and the objects of
        /// device 2 get DeviceIndex 1.
        /// </summary>
        internal void MountDevicesArray()
        {
            // Records ConfigIDs already remapped, so an object is rewritten only once even when a
            // later device loop meets the same ConfigID.
            List<int> configIdAssignedAux = new List<int>();

            for (int i = 0; i < BacDevices.Count; i++)
            {
                // Devices are renumbered in the order they first appear with at least one enabled
                // object. Each copied object's DeviceIndex is moved from the BacDevices index i to
                // its new position in EnabledBacDevices.
                if (EnabledBacObjects.FindIndex(x => x.DeviceIndex == i) != -1)
                {
                    // The appended device is then replaced by a copy that carries ErrExternalID,
                    // so the entry from BacDevices is not changed.
                    EnabledBacDevices.Add(BacDevices[i]);
                    var newDev = new BACnetDevice(EnabledBacDevices[EnabledBacDevices.Count - 1]);
                    for (int j = 0; j < EnabledBacObjects.Count; j++)
                    {
                        if (EnabledBacObjects[j].DeviceIndex == i && !configIdAssignedAux.Contains(EnabledBacObjects[j].ConfigID))
                        {
                            BACNetClientObject newObj = new BACNetClientObject(EnabledBacObjects[j])
                            {
                                DeviceIndex = EnabledBacDevices.Count - 1
                            };
                            EnabledBacObjects[j] = newObj;
                            configIdAssignedAux.Add(EnabledBacObjects[j].ConfigID);
                        }
                    }
                    for (int j = 0; j < EnabledVirtualBacObjects.Count; j++)
                    {
                        if (EnabledVirtualBacObjects[j].DeviceIndex == i && !configIdAssignedAux.Contains(EnabledVirtualBacObjects[j].ConfigID))
                        {
                            BACNetClientObject newObj = new BACNetClientObject(EnabledVirtualBacObjects[j])
                            {
                                DeviceIndex = EnabledBacDevices.Count - 1
                            };
                            EnabledVirtualBacObjects[j] = newObj;
                            configIdAssignedAux.Add(EnabledVirtualBacObjects[j].ConfigID);
                        }
                    }
                    // The new position in EnabledBacDevices is compared with the already-remapped
                    // DeviceIndex values; if no error object is found, ErrExternalID stays -1 and
                    // tag 3 is left out.
                    int virtIndex = EnabledBacObjects.FindIndex(x => x.DeviceIndex == EnabledBacDevices.Count - 1 && x.IsVirtual);
                    if (virtIndex != -1)
                    {
                        // The first virtual object in EnabledBacObjects on this device supplies
                        // the error object id that CreateDevicesXBLNode writes as tag 3.
                        newDev.ErrExternalID = EnabledBacObjects[virtIndex].ExternalID;
                    }
                    else
                    {
                        newDev.ErrExternalID = -1;
                    }

                    EnabledBacDevices[EnabledBacDevices.Count - 1] = newDev;
                }
                else if (EnabledVirtualBacObjects.FindIndex(x => x.DeviceIndex == i) != -1)
                {
                    //This device is only assigned for virtual objects.
                    EnabledBacDevices.Add(BacDevices[i]);
                    var newDev = new BACnetDevice(EnabledBacDevices[EnabledBacDevices.Count - 1]);
                    for (int j = 0; j < EnabledVirtualBacObjects.Count; j++)
                    {
                        if (EnabledVirtualBacObjects[j].DeviceIndex == i && !configIdAssignedAux.Contains(EnabledVirtualBacObjects[j].ConfigID))
                        {
                            BACNetClientObject newObj = new BACNetClientObject(EnabledVirtualBacObjects[j])
                            {
                                DeviceIndex = EnabledBacDevices.Count - 1
                            };
                            EnabledVirtualBacObjects[j] = newObj;
                            configIdAssignedAux.Add(EnabledVirtualBacObjects[j].ConfigID);
                        }
                    }
                    // Here the lookup uses the device's own Index property, where the first branch
                    // uses the new position in EnabledBacDevices.
                    int virtIndex = EnabledBacObjects.FindIndex(x => x.DeviceIndex == newDev.Index && x.IsVirtual);
                    if (virtIndex != -1)
                    {
                        newDev.ErrExternalID = EnabledBacObjects[virtIndex].ExternalID;
                    }
                    else
                    {
                        newDev.ErrExternalID = -1;
                    }
                    EnabledBacDevices[EnabledBacDevices.Count - 1] = newDev;
                }
            }
        }

        /// <summary>
        /// Rejects the lists when either count is above its limit. The messages are fixed English
        /// text, not resource strings.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledBacDevices.Count > maxDevices)
            {
                messageError = "The num of BAC Devices for XBL creation is incorrect";
                return false;
            }

            if (EnabledBacObjects.Count > maxObjects)
            {
                messageError = "The num of BAC Objects for XBL creation is incorrect";
                return false;
            }

            messageError = "";
            return true;
        }

        /// <summary>
        /// Every enabled object is first reset to 255, meaning no conversion. Objects with at least
        /// one filter or operation then get the index returned by CreateConversionList, narrowed to
        /// short. activeConversions is passed along to that helper.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            foreach (BACNetClientObject obj in EnabledBacObjects)
            {
                obj.ConversionId = 255;
                if (obj.FilterIDs.Count > 0 || obj.OperationIDs.Count > 0)
                {
                    //Recover conversion

                    obj.ConversionId = (short)JalvirixConversion.CreateConversionList(obj.FilterIDs, obj.OperationIDs, mFilters, mOperations, activeConversions);
                }
            }
        }

        #region Sorting Objects Array

        internal void SortBACObjectsArray()
        {
            // Objects are grouped by device, then by ObjectId. The device ranges written to the
            // binary block depend on this order, so this must run before the device XBL nodes are
            // built.
            EnabledBacObjects = EnabledBacObjects.OrderBy(x => x.DeviceIndex).ThenBy(x => x.ObjectId).ToList();
            for (int i = 0; i < EnabledBacDevices.Count; i++)
            {
                // After the sort each device's objects are contiguous, so the first and last match
                // bound the run. A device with none gets 65535/0, which GetDeviceConfigStruct
                // turns into a count of 0.
                var idxFirst = EnabledBacObjects.FindIndex(x => x.DeviceIndex == i);
                var idxLast = EnabledBacObjects.FindLastIndex(x => x.DeviceIndex == i);
                if (idxFirst == -1)
                {
                    // 65535 still fits in the two-byte field that GetDeviceConfigStruct writes for
                    // IndexFirst.
                    idxFirst = 65535;
                }
                if (idxLast == -1)
                {
                    idxLast = 0;
                }
                var dev = new BACnetDevice(EnabledBacDevices[i])
                {
                    IndexFirst = idxFirst,
                    IndexLast = idxLast
                };
                EnabledBacDevices[i] = dev;
            }

        }

        #endregion

        #region Parse from DataBlock

        /// <summary>
        /// Reads only the device name, the device instance and the IP or MS/TP subnode. Medium,
        /// password, sequential comms, devices and objects in the block are passed over.
        /// </summary>
        internal void UpdateBACNetParametersFromXBL(XblNode bacNode)
        {
            foreach (XblElement item in bacNode.Items)
            {
                switch (item.tagId)
                {
                    case TAG_DEVICE_NAME:
                        this.DevName = XBLParser.ConvertByteArrayFixedToString(item.rawContent);
                        break;
                    case TAG_DEVICE_INSTANCE:
                        // Reverse the array
                        Array.Reverse(item.rawContent);
                        DevInstance = (int)BitConverter.ToUInt32(item.rawContent, 0);
                        break;
                    case TAG_BACIP:
                        // The element under this tag is cast to XblNode, so it must be a node with
                        // child items, as CreateBACNetIpNode builds it.
                        XblNode nodeIP = (XblNode)item;
                        UpdateBacNetIPFromXBL(nodeIP);
                        break;
                    case TAG_BACMSTP:
                        XblNode nodeMSTP = (XblNode)item;
                        UpdateBacNetMSTPFromXBL(nodeMSTP);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the IP subnode written by CreateBACNetIpNode. Tag 3 is the BBMD address, tag 4 the
        /// registration TTL and tag 6 the BDT area.
        /// </summary>
        private void UpdateBacNetIPFromXBL(XblNode ipNode)
        {
            foreach (XblElement item in ipNode.Items)
            {
                switch (item.tagId)
                {
                    case TAG_UDP_PORT:
                        // Reverse the array
                        Array.Reverse(item.rawContent);
                        this.udpPort = BitConverter.ToUInt16(item.rawContent, 0);
                        break;
                    case TAG_FD_FLAG:
                        // BitConverter.ToBoolean reads the first byte, and any nonzero value gives
                        // true.
                        foreignDevice = BitConverter.ToBoolean(item.rawContent, 0);
                        break;
                    case 3:
                        // Tag 3 must hold 4 bytes for an IPv4 address.
                        IPAddress iPAddress = new IPAddress(item.rawContent);
                        this.bbmdIP = iPAddress.ToString();
                        break;
                    case 4:
                        // Reverse the array
                        Array.Reverse(item.rawContent);
                        // The TTL is stored big-endian like the port and is reversed in place
                        // before conversion.
                        this.registrationTTL = BitConverter.ToInt16(item.rawContent, 0);
                        break;
                    case TAG_BBMD:
                        this.isBBMD = BitConverter.ToBoolean(item.rawContent, 0);
                        break;
                    case 6:
                        // The BDT table is replaced as a whole by the entries extracted from the
                        // raw area.
                        this._BDTTable = JalvirixBACnet.ExtractBDTInfoFromXBL(item.rawContent);
                        break;
                }
            }
        }

        /// <summary>
        /// Each MS/TP value is one byte, widened to short, so it lies between 0 and 255. The PFM
        /// and TP timeout tags 5 and 6 are not read back.
        /// </summary>
        private void UpdateBacNetMSTPFromXBL(XblNode mstpNode)
        {
            foreach (XblElement item in mstpNode.Items)
            {
                switch (item.tagId)
                {
                    case TAG_MAX_MASTERS:
                        MaxMasters = Convert.ToInt16(item.rawContent[0]);
                        break;
                    case TAG_MAX_INFO_FRAMES:
                        MaxInfoFrames = Convert.ToInt16(item.rawContent[0]);
                        break;
                    // The MAC address and baud rate tags are read from the block but not stored.
                    case TAG_MSTP_ADDR:
                        break;
                    case TAG_BAUDRATE:
                        break;
                }
            }
        }

        #endregion

        #region Parse from XML

        /// <summary>
        /// Element names must match those written by GetXMLProtocol. Any required element that is
        /// missing makes SelectSingleNode return null, and the next member access throws. The
        /// Password element's Disabled attribute defaults to false.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            DevName = node.SelectSingleNode("DevName").InnerText;
            Media = (MediaType)(Convert.ToInt32(node.SelectSingleNode("Media").InnerText));
            Password = node.SelectSingleNode("Password").InnerText;
            NoPassword = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(node.SelectSingleNode("Password"), "Disabled", default(bool)));
            DevInstance = Convert.ToInt32(node.SelectSingleNode("DevInstance").InnerText);
            SeqComms = Convert.ToBoolean(node.SelectSingleNode("SequentialComms").InnerText);

            var BACnetIP = node.SelectSingleNode("BACnetIP");
            udpPort = Convert.ToUInt16(BACnetIP.SelectSingleNode("UDPPort").InnerText);
            foreignDevice = Convert.ToBoolean(BACnetIP.SelectSingleNode("ForeignDevice").InnerText);
            bbmdIP = BACnetIP.SelectSingleNode("BBMDIP").InnerText;
            registrationTTL = Convert.ToInt16(BACnetIP.SelectSingleNode("RegistrationTTL").InnerText);
            isBBMD = Convert.ToBoolean(BACnetIP.SelectSingleNode("BBMD").InnerText);
            // BDTTables is required here; if it is missing, ParseBDTTables throws on null.
            BACnetIP = BACnetIP.SelectSingleNode("BDTTables");
            ParseBDTTables(BACnetIP);

            var BACnetMSTP = node.SelectSingleNode("BACnetMSTP");
            MaxMasters = Convert.ToInt16(BACnetMSTP.SelectSingleNode("MaxMasters").InnerText);
            MaxInfoFrames = Convert.ToInt16(BACnetMSTP.SelectSingleNode("MaxInfoFrames").InnerText);
            MacAddress = Convert.ToInt32(BACnetMSTP.SelectSingleNode("MACAddress").InnerText);
            BaudRate = Convert.ToInt16(BACnetMSTP.SelectSingleNode("Baudrate").InnerText);
            // Older project files without the timeouts default to 60.
            PfmTimeout = Convert.ToInt16(XmlUtils.GetInnerTextWithDefault(BACnetMSTP, "PfmTimeout", "60"));
            TpTimeout = Convert.ToInt16(XmlUtils.GetInnerTextWithDefault(BACnetMSTP, "TpTimeout", "60"));

            var BacDeviceNode = node.SelectSingleNode("BACnetDevices");
            // The device list is replaced. Objects, by contrast, are added to BacObjects, so
            // loading into a non-empty list keeps the old objects ahead of the new ones.
            this.BacDevices = this.ParseBACnetDevices(BacDeviceNode);

            var BacObjectNode = node.SelectSingleNode("Objects");
            this.ParseBACnetObjects(BacObjectNode);
        }

        /// <summary>
        /// A missing BACnetDevices element gives an empty list, not null.
        /// </summary>
        private List<BACnetDevice> ParseBACnetDevices(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return new List<BACnetDevice>();
            }
            var parsedDevs = new List<BACnetDevice>();
            foreach (XmlNode item in auxNode.SelectNodes("BACnetDevice"))
            {
                parsedDevs.Add(new BACnetDevice(item));
            }
            return parsedDevs;
        }

        /// <summary>
        /// A missing Objects element leaves BacObjects as it is.
        /// </summary>
        private void ParseBACnetObjects(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            foreach (XmlNode item in auxNode.SelectNodes("Object"))
            {

                BacObjects.Add(new BACNetClientObject(item));
            }
        }

        /// <summary>
        /// Clears the table first, so reloading replaces the entries rather than adding to them.
        /// </summary>
        internal void ParseBDTTables(XmlNode auxNode)
        {
            _BDTTable.Clear();
            foreach (XmlNode node in auxNode.SelectNodes("BDTObject"))
            {
                _BDTTable.Add(new BacBDTObject(node));
            }
        }

        #endregion

        #region Save to XML
        /// <summary>
        /// Appends every child to the given node and returns that same node. All entries of
        /// BacDevices and BacObjects are written, not only the enabled ones, so the project keeps
        /// disabled items.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement auxNode = xDoc.CreateElement("DevName");
            auxNode.InnerText = DevName;
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("Media");
            auxNode.InnerText = ((int)Media).ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("Password");
            auxNode.InnerText = Password;
            auxNode.SetAttribute("Disabled", NoPassword.ToString());
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("DevInstance");
            auxNode.InnerText = DevInstance.ToString();
            node.AppendChild(auxNode);

            auxNode = xDoc.CreateElement("SequentialComms");
            auxNode.InnerText = SeqComms.ToString();
            node.AppendChild(auxNode);

            #region BACnet/IP
            auxNode = xDoc.CreateElement("BACnetIP");

            XmlElement valueNode = xDoc.CreateElement("UDPPort");
            valueNode.InnerText = udpPort.ToString();
            auxNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("ForeignDevice");
            valueNode.InnerText = foreignDevice.ToString();
            auxNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("BBMDIP");
            valueNode.InnerText = bbmdIP;
            auxNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("RegistrationTTL");
            valueNode.InnerText = registrationTTL.ToString();
            auxNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("BBMD");
            valueNode.InnerText = isBBMD.ToString();
            auxNode.AppendChild(valueNode);

            // BDT Tables
            valueNode = xDoc.CreateElement("BDTTables");
            foreach (var bdt in _BDTTable)
            {
                valueNode.AppendChild(bdt.ToXml(xDoc));
            }
            auxNode.AppendChild(valueNode);

            node.AppendChild(auxNode);
            #endregion

            #region BACnet/MSTP
            auxNode = xDoc.CreateElement("BACnetMSTP");

            valueNode = xDoc.CreateElement("MaxMasters");
            valueNode.InnerText = MaxMasters.ToString();
            auxNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("MaxInfoFrames");
            valueNode.InnerText = MaxInfoFrames.ToString();
            auxNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("MACAddress");
            valueNode.InnerText = MacAddress.ToString();
            auxNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("Baudrate");
            valueNode.InnerText = BaudRate.ToString();
            auxNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("PfmTimeout");
            valueNode.InnerText = PfmTimeout.ToString();
            auxNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("TpTimeout");
            valueNode.InnerText = TpTimeout.ToString();
            auxNode.AppendChild(valueNode);

            node.AppendChild(auxNode);
            #endregion

            #region BACnetDevices

            auxNode = xDoc.CreateElement("BACnetDevices");
            foreach (BACnetDevice bacDev in BacDevices)
            {
                auxNode.AppendChild(bacDev.ToXml(xDoc));
            }
            node.AppendChild(auxNode);

            #endregion

            #region Objects

            auxNode = xDoc.CreateElement("Objects");
            // Objects are written in list order. Each entry's ID attribute and idxConfig come from
            // its ConfigID.
            for (int i = 0; i < BacObjects.Count; i++)
            {
                valueNode = CreateObjectNode(i, xDoc);
                auxNode.AppendChild(valueNode);
            }
            node.AppendChild(auxNode);

            #endregion

            return node;
        }

        /// <summary>
        /// Builds one Object element for BacObjects[i]. i must be a valid position in BacObjects.
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            XmlElement objectNode = xDoc.CreateElement("Object");

            //Attributes needed
            objectNode.SetAttribute("ID", this.BacObjects[i].ConfigID.ToString());

            XmlElement valueNode = xDoc.CreateElement("idxConfig");
            valueNode.InnerText = this.BacObjects[i].ConfigID.ToString();
            objectNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("idxExternal");
            // idxExternal is written from ConfigID, not ExternalID.
            valueNode.InnerText = this.BacObjects[i].ConfigID.ToString();
            objectNode.AppendChild(valueNode);

            // Operations are written as "index,inverted" pairs joined by ';'. Two operations with
            // index 2 not inverted and index 5 inverted give "2,0;5,1". An empty list gives an
            // empty element.
            valueNode = xDoc.CreateElement("IdxOperations");
            string text = "";
            for (int j = 0; j < this.BacObjects[i].OperationIDs.Count; j++)
            {
                text += this.BacObjects[i].OperationIDs[j].ConversionIndex.ToString();
                if (this.BacObjects[i].OperationIDs[j].IsInverted)
                {
                    text += ",1";
                }
                else
                {
                    text += ",0";
                }
                if (j != this.BacObjects[i].OperationIDs.Count - 1)
                {
                    text += ";";
                }
            }
            valueNode.InnerText = text;
            objectNode.AppendChild(valueNode);

            // Filters use the same "index,inverted;..." text form as the operations above.
            valueNode = xDoc.CreateElement("IdxFilters");
            text = "";
            for (int k = 0; k < this.BacObjects[i].FilterIDs.Count; k++)
            {
                text += this.BacObjects[i].FilterIDs[k].ConversionIndex.ToString();
                if (this.BacObjects[i].FilterIDs[k].IsInverted)
                {
                    text += ",1";
                }
                else
                {
                    text += ",0";
                }
                if (k != this.BacObjects[i].FilterIDs.Count - 1)
                {
                    text += ";";
                }
            }
            valueNode.InnerText = text;
            objectNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("BACType");
            valueNode.InnerText = ((int)this.BacObjects[i].Type).ToString();
            objectNode.AppendChild(valueNode);

            // An object without an instance is written as -1.
            valueNode = xDoc.CreateElement("BACInstance");
            valueNode.InnerText = (this.BacObjects[i].BacInstance).ToString();
            objectNode.AppendChild(valueNode);

            int objID = 0;
            // Virtual objects store ObjectID 0.
            if (!this.BacObjects[i].IsVirtual)
            {
                objID = JalvirixBACnet.GetObjectID(this.BacObjects[i].Type, this.BacObjects[i].BacInstance);

            }
            valueNode = xDoc.CreateElement("ObjectID");
            valueNode.InnerText = objID.ToString();
            objectNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("DeviceIndex");
            valueNode.InnerText = this.BacObjects[i].DeviceIndex.ToString();
            objectNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("Param");
            valueNode.InnerText = this.BacObjects[i].Param.ToString();
            objectNode.AppendChild(valueNode);

            // The Active element holds the object's Enabled flag.
            valueNode = xDoc.CreateElement("Active");
            valueNode.InnerText = this.BacObjects[i].Enabled.ToString();
            objectNode.AppendChild(valueNode);

            valueNode = xDoc.CreateElement("Virtual");
            valueNode.SetAttribute("Status", this.BacObjects[i].IsVirtual.ToString());
            valueNode.SetAttribute("Fixed", this.BacObjects[i].IsFixed.ToString());
            valueNode.SetAttribute("General", this.BacObjects[i].IsGeneral.ToString());
            objectNode.AppendChild(valueNode);
            return objectNode;
        }
        #endregion

        #region MSTP timeouts
        /// <summary>
        /// Shows the timeouts dialog modally and disposes it afterwards. On cancel, both timeouts
        /// keep their old values and UpdateNeedSave is not raised.
        /// </summary>
        internal void ManageMstpTimeouts()
        {
            using (var mstpTimeoutsForm = new frmMstpTimeouts(PfmTimeout, TpTimeout))
            {
                mstpTimeoutsForm.StartPosition = FormStartPosition.CenterParent;
                if (mstpTimeoutsForm.ShowDialog() == DialogResult.OK)
                {
                    PfmTimeout = mstpTimeoutsForm.PfmTimeout;
                    TpTimeout = mstpTimeoutsForm.TpTimeout;
                    UpdateNeedSave(null, new EventArgs());
                }
            }
        }
        #endregion

        /// <summary>
        /// Uses the full device list, whose positions match the DeviceIndex values in BacObjects.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            BacObjects[i].GenerateRow(ref row, AutoEnumRegistersHandler, BacDevices);
        }

        /// <summary>
        /// Uses EnabledBacDevices, because the enabled objects' DeviceIndex values point into that
        /// list once MountDevicesArray has run.
        /// </summary>
        internal void PopulateRowEnabled(ref DataGridViewRow row, int i)
        {
            EnabledBacObjects[i].GenerateRow(ref row, AutoEnumRegistersHandler, EnabledBacDevices);
        }

        /// <summary>
        /// Appends a new object to BacObjects. The caller supplies ConfigID and ExternalID, and
        /// they should equal the new position for ReorderIdxConfigs and MoveRowByOne to stay
        /// consistent. devIndex -1 means no device.
        /// </summary>
        internal void CreateBACnetObject(int idxConfig, int idxExternal, int devIndex = -1, BacnetType type = BacnetType.AI, int bacInstance = -1, bool emptyBacInstance = false, bool isVirtual = false, bool isFixed = false, bool isGeneral = false)
        {
            var bacObj = new BACNetClientObject
            {
                ConfigID = (short)idxConfig,
                ExternalID = (short)idxExternal
            };
            // A non-short-circuit & is used here. With no instance given, a new object takes the
            // highest instance of its type plus one: 0 when none exist, and 8 after 7.
            if (bacInstance == -1 & emptyBacInstance)
            {
                bacObj.BacInstance = -1;
            }
            else if (bacInstance == -1)
            {
                var maxBacInstance = -1;
                foreach (BACNetClientObject item in BacObjects)
                {
                    if (item.Type == type && item.BacInstance > maxBacInstance)
                    {
                        maxBacInstance = item.BacInstance;
                    }
                }
                // Instances are counted per type only. An AI at 7 and a BI at 2 give the next AI 8
                // and the next BI 3.
                bacObj.BacInstance = maxBacInstance + 1;
            }
            else
            {
                bacObj.BacInstance = bacInstance;
            }

            bacObj.DeviceIndex = devIndex;
            bacObj.Type = type;
            // The same empty-instance test decides the ObjectId: 0 for an object without an
            // instance, otherwise the value GetObjectID computes from type and instance.
            if (bacInstance == -1 & emptyBacInstance)
            {
                bacObj.ObjectId = 0;
            }
            else
            {
                bacObj.ObjectId = JalvirixBACnet.GetObjectID(type, bacObj.BacInstance);
            }
            // Param 85 is also used by ExtractObjectInfoFromRow. ConversionId 255 means no
            // conversion, as in CreateConversionsTable.
            bacObj.Param = 85;
            bacObj.FilterIDs = new List<ConversionId>();
            bacObj.OperationIDs = new List<ConversionId>();
            bacObj.ConversionId = 255;
            bacObj.IsVirtual = isVirtual;
            bacObj.IsFixed = isFixed;
            bacObj.IsGeneral = isGeneral;
            this.BacObjects.Add(bacObj);
        }

        internal void ReorderIdxConfigs()
        {
            // Sets ConfigID and ExternalID back to the list position after inserts or deletes.
            for (int i = 0; i < BacObjects.Count; i++)
            {
                var SigAux = new BACNetClientObject(BacObjects[i])
                {
                    ConfigID = (short)i,
                    ExternalID = (short)i
                };
                BacObjects[i] = SigAux;
            }
        }

        internal void MoveRowByOne(int index, SignalsMove move)
        {
            if (move == SignalsMove.MOVE_DOWN)
            {
                // Moving a row swaps ConfigID and ExternalID with its neighbour, so both keep
                // matching the list position. The caller must not move the last row down or the
                // first row up.
                this.BacObjects[index].ConfigID++;
                this.BacObjects[index].ExternalID++;
                this.BacObjects[index + 1].ConfigID--;
                this.BacObjects[index + 1].ExternalID--;
                TypeUtils.SwapListItems(BacObjects, index, index + 1);
            }
            else
            {
                this.BacObjects[index].ConfigID--;
                this.BacObjects[index].ExternalID--;
                this.BacObjects[index - 1].ConfigID++;
                this.BacObjects[index - 1].ExternalID++;
                TypeUtils.SwapListItems(BacObjects, index, index - 1);
            }
        }

        /// <summary>
        /// Returns false for objects without a device (-1). Any other index must be a valid
        /// position in BacDevices, or the lookup throws.
        /// </summary>
        internal bool IsEnabledDevice(BACNetClientObject bacObject)
        {
            int index = bacObject.DeviceIndex;
            if (index == -1)
            {
                return false;
            }
            if (!BacDevices[index].Enabled)
            {
                return false;
            }
            return true;
        }

        public override string GetTabName()
        {
            return this._myTabName;
        }

        public override string GetPrefix()
        {
            return this._myPrefix;
        }

        /// <summary>
        /// Checks only the instance cell, against the object found from the row's index cell.
        /// isCorrect is only ever set to false here, so the caller must set it to true beforehand.
        /// The row is returned unchanged.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            int instance = 0;
            // The index cell is 1-based, while ConfigID and list positions are 0-based.
            int index = Convert.ToInt32(dataGridViewRow.Cells[COL_INDEX].Value.ToString()) - 1;

            // Fixed objects must show "-" as their instance. Non-fixed objects need an integer
            // from 0 to 4194303.
            if (BacObjects[index].IsFixed && dataGridViewRow.Cells[COL_INSTANCE].Value.ToString() != "-")
            {
                isCorrect = false;
            }
            else if (!BacObjects[index].IsFixed && (!int.TryParse(dataGridViewRow.Cells[COL_INSTANCE].Value.ToString(), out instance) || instance < 0 || instance > 4194303))
            {
                isCorrect = false;
            }

            return dataGridViewRow;
        }

        /// <summary>
        /// Rebuilds BacObjects[rowIndex] from the row's index, type, instance and device cells.
        /// Other fields are kept from the existing entry.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            var tempObj = new BACNetClientObject(BacObjects[rowIndex])
            {
                ConfigID = (short)((Convert.ToInt32(tempDataRow.Cells[COL_INDEX].Value.ToString())) - 1),
                ExternalID = (short)((Convert.ToInt32(tempDataRow.Cells[COL_INDEX].Value.ToString())) - 1),
                Type = JalvirixBACnet.ParseBacType(tempDataRow.Cells[COL_TYPE].Value.ToString())
            };

            if (tempDataRow.Cells[COL_INSTANCE].Value.ToString() == "-")
            {
                tempObj.BacInstance = -1;
            }
            else
            {
                tempObj.BacInstance = Convert.ToInt32(tempDataRow.Cells[COL_INSTANCE].Value.ToString());
            }
            // For "-" the instance is -1 and it still goes into GetObjectID. For virtual objects
            // CreateObjectNode writes 0 instead.
            tempObj.ObjectId = JalvirixBACnet.GetObjectID(tempObj.Type, tempObj.BacInstance);
            // A device name that is not found, or "-", gives DeviceIndex -1.
            tempObj.DeviceIndex = (GetIndexFromDeviceName(tempDataRow.Cells[COL_DEVINDEX].Value.ToString()));
            BacObjects[rowIndex] = tempObj;
        }

        /// <summary>
        /// Checks run in a fixed order: BBMD together with DHCP, then a missing password while
        /// passwords are enabled, then the BDT entries. The first failure sets the message and
        /// returns.
        /// </summary>
        internal bool CheckBACnetParams(bool isDHCP, out string errorMessage)
        {
            if (isBBMD & isDHCP)
            {
                errorMessage = Protocols.BAC.Resources.error_check_BBMD;
                return false;
            }

            if (string.IsNullOrEmpty(Password) && !NoPassword)
            {
                errorMessage = Protocols.BAC.Resources.error_check_Pwd;
                return false;
            }

            if (isBBMD)
            {
                if (_BDTTable.Any(x => !x.HasValidFields()))
                {
                    // Shows the index of the first invalid BDT entry. This is checked only when
                    // the gateway is a BBMD.
                    errorMessage = string.Format(Protocols.BAC.Resources.error_check_bdtObj, _BDTTable.IndexOf(_BDTTable.First(x => !x.HasValidFields())));
                    return false;
                }
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Each object is replaced by a copy that has its conversion lists trimmed. If mFilters
        /// holds 3 entries, filter indices 0 to 2 are kept and 3 or higher is removed. Remaining
        /// indices are not renumbered.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < BacObjects.Count; i++)
            {
                var tempObj = new BACNetClientObject(BacObjects[i]);

                // Runs backwards so RemoveAt does not shift entries not yet checked. Conversions
                // whose index is no longer in the lists are dropped.
                for (int j = (tempObj.FilterIDs.Count); j > 0; j--)
                {
                    if (tempObj.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        tempObj.FilterIDs.RemoveAt(j - 1);
                    }
                }

                for (int j = tempObj.OperationIDs.Count; j > 0; j--)
                {
                    if (tempObj.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        tempObj.OperationIDs.RemoveAt(j - 1);
                    }
                }

                BacObjects[i] = tempObj;
            }
        }

        /// <summary>
        /// Give the index from the device name. Return -1 if not found
        /// </summary>
        private int GetIndexFromDeviceName(string devName)
        {
            if (devName == "-")
            {
                return -1;
            }
            // When device names repeat, the first match in list order wins.
            for (int i = 0; i < BacDevices.Count; i++)
            {
                if (BacDevices[i].Name == devName)
                {
                    // The (short) cast limits the result, so a device index above 32767 would come
                    // out wrong.
                    return (short)i;
                }
            }
            return -1;
        }
        internal string CheckProjectObjects(BACNetClientObject kNXComObject, ref int firstError)
        {
            return "0";
        }

        public override bool GetWriteEnabled(int index)
        {
            // Virtual objects and objects that ParseBacTypeString... that
            // JalvirixBACnet.ObjectIsOutput reports as output are not writable.
            if (BacObjects[index].IsVirtual || JalvirixBACnet.ObjectIsOutput(BacObjects[index]))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With offset 4 and increment 2, objects from position 5 onward move their ids up by two,
        /// so 5 becomes 7, and positions 5 and 6 are free for the caller's new objects.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            // Only objects after offset are shifted, so the caller can insert increment new
            // objects at offset + 1 without a gap or duplicate id.
            for (int i = offset + 1; i < this.BacObjects.Count; i++)
            {
                int newConfigId = BacObjects[i].ConfigID + increment;
                var aux = new BACNetClientObject(BacObjects[i])
                {
                    ConfigID = (short)newConfigId,
                    ExternalID = (short)newConfigId
                };
                BacObjects[i] = aux;
            }
        }

        /// <summary>
        /// Builds a new object from a grid row without adding it to any list. offsetColumn skips
        /// leading columns that the caller's grid has. ConfigID and ExternalID both take
        /// offsetCfgId.
        /// </summary>
        internal BACNetClientObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false, bool isCommonVirtual = false)
        {
            BACNetClientObject newObject = new BACNetClientObject();
            newObject.ConfigID = (short)offsetCfgId;
            newObject.ExternalID = newObject.ConfigID;
            newObject.DeviceIndex = GetIndexFromDeviceName(row.Cells[COL_DEVINDEX + offsetColumn].Value.ToString());
            newObject.Type = JalvirixBACnet.ParseBacType(row.Cells[COL_TYPE + offsetColumn].Value.ToString());
            newObject.BacInstance = JalvirixBACnet.ParseBacInstance(row.Cells[COL_INSTANCE + offsetColumn].Value.ToString());
            newObject.ObjectId = JalvirixBACnet.GetObjectID(newObject.Type, newObject.BacInstance);
            newObject.Param = 85;
            // Filters and operations are both read from the second-to-last cell. The boolean
            // argument picks which kind is parsed.
            newObject.FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, row.Cells[row.Cells.Count - 2].Value.ToString());
            newObject.OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, row.Cells[row.Cells.Count - 2].Value.ToString());
            newObject.ConversionId = 255;
            // isError takes precedence over isCommonVirtual. Both give fixed virtual objects, and
            // they differ only in IsGeneral.
            if (isError)
            {
                newObject.IsFixed = true;
                newObject.IsVirtual = true;
                newObject.IsGeneral = false;
            }
            else if (isCommonVirtual)
            {
                newObject.IsFixed = true;
                newObject.IsVirtual = true;
                newObject.IsGeneral = true;
            }
            else
            {
                newObject.IsFixed = false;
                newObject.IsVirtual = false;
                newObject.IsGeneral = false;
            }

            return newObject;
        }

        internal bool CheckLicense(out string errorMessage)
        {
            // -1 means no limit. CheckObjectsAfterXblActions compares without this check, so there
            // -1 rejects any non-empty list.
            if (maxObjects != -1)
            {
                if (EnabledBacObjects.Count > maxObjects)
                {
                    errorMessage = Resources.license_maxObjects;
                    return false;
                }
            }

            if (maxDevices != -1)
            {
                // Counts enabled devices in the full list, not EnabledBacDevices.
                if (BacDevices.Where(x => x.Enabled).ToList().Count > maxDevices)
                {
                    errorMessage = Resources.license_maxDevices;
                    return false;
                }
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Adds the device, type and instance column positions, each shifted by offset. The hidden
        /// index column is not added.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(_COL_DEVINDEX + offset);
            visibleCols.Add(_COL_TYPE + offset);
            visibleCols.Add(_COL_INSTANCE + offset);
        }
        #endregion

        #region Data Block
        

        /// <summary>
        /// Create the XBLNode for the EXTRNAL protocol.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {

                // Tag numbers under 12 must match the TAG_ constants that CheckIntegrityXBL and
                // UpdateBACNetParametersFromXBL use for reading.
                externalNode = new XblNode(tag: 12, len: 0, val: null, isNode: true);
                // The device name takes a fixed slot of MAX_LENGTH_STRING + 1 bytes, so a longer
                // name does not change the block layout.
                byte[] array = XBLParser.ConvertStringToByteArrayFixLen(DevName, MAX_LENGTH_STRING, MAX_LENGTH_STRING + 1);
                XblNode dev_name = new XblNode(tag: TAG_DEVICE_NAME, len: (uint)array.Length, val: array, isNode: false);

                externalNode.Items.Add(dev_name);

                // The media value goes out as one byte holding the enum's numeric value.
                byte[] array2 = new byte[1] { Convert.ToByte(this.Media) };
                XblNode media = new XblNode(tag: TAG_MEDIUM, len: 1, val: array2, isNode: false);

                externalNode.Items.Add(media);

                // With NoPassword set, an empty string fills the password slot. The stored
                // Password is kept in memory and in the XML.
                if (NoPassword)
                {
                    array = XBLParser.ConvertStringToByteArrayNull("", MAX_LENGTH_PWD);
                }
                else
                {
                    array = XBLParser.ConvertStringToByteArrayNull(Password, MAX_LENGTH_PWD);
                }

                XblNode pwd = new XblNode(tag: TAG_PASSWD, len: (uint)array.Length, val: array, isNode: false);

                externalNode.Items.Add(pwd);

                // The device instance is written big-endian. UpdateBACNetParametersFromXBL
                // reverses it back when reading.
                var instanceBytes = BitConverter.GetBytes(XBLParser.ReverseBytes((uint)DevInstance));
                XblNode dev_instance = new XblNode(tag: TAG_DEVICE_INSTANCE, len: 4, val: instanceBytes, isNode: false);

                externalNode.Items.Add(dev_instance);

                // Only the node for the selected medium is sent. Any other MediaType value sends
                // neither node, and CheckIntegrityXBL then rejects the block.
                if (Media == MediaType.IP)
                {
                    var bacnetIpXbl = CreateBACNetIpNode();
                    externalNode.Items.Add(bacnetIpXbl);
                }
                else if (Media == MediaType.MSTP)
                {
                    var bacnetMstpXbl = CreateBACNetMSTPNode();
                    externalNode.Items.Add(bacnetMstpXbl);
                }

                // Sequential comms goes out as one byte, 1 for true and 0 for false.
                byte[] array5 = new byte[1]
                {
                    Convert.ToByte(SeqComms)
                };

                XblNode sequential_comms = new XblNode(tag: TAG_SEQ_COMMS, len: 1, val: array5, isNode: false);

                externalNode.Items.Add(sequential_comms);

                var bacnetDevsXbl = CreateDevicesXBLNode();
                if (bacnetDevsXbl != null)
                {
                    externalNode.Items.Add(bacnetDevsXbl);
                }

                XblNode bacnetObjsNode = CreateObjectsXBLNode();
                if (bacnetObjsNode != null)
                {
                    externalNode.Items.Add(bacnetObjsNode);
                }
                return true;
            }
            catch (System.Exception ex)
            {
                SessionLog.WriteError(ex);
                externalNode = null;
                messageError = QuameTix.Properties.Resources.error_createExternalXBLNode;
                return false;
            }

        }

        /// <summary>
        /// Each object entry is built with the owning device's WritePriority and ReadProperty.
        /// After each entry, UpdateArrayLenghtAndData brings the array length up to date before the
        /// next entry is added.
        /// </summary>
        private XblNode CreateObjectsXBLNode()
        {
            XblNode objsNode = new XblNode(TAG_OBJECTS, 0, null, true);
            XblArray objsArray = new XblArray(1, 0, null, true,numElements: this.EnabledBacObjects.Count);

            for (int i = 0; i < this.EnabledBacObjects.Count; i++)
            {
                // DeviceIndex must already point into EnabledBacDevices, as MountDevicesArray
                // leaves it, or this lookup goes out of range.
                objsArray.Items[i] = this.EnabledBacObjects[i].GetXBLNode(EnabledBacDevices[EnabledBacObjects[i].DeviceIndex].WritePriority, EnabledBacDevices[EnabledBacObjects[i].DeviceIndex].ReadProperty);
                XBLParser.UpdateArrayLenghtAndData(ref objsArray, i);
            }

            // With no enabled objects tag 9 is left out, matching CheckObjectsInfoFromXBL, which
            // rejects an empty array.
            if (this.EnabledBacObjects.Count > 0)
            {
                objsNode.Items.Add(objsArray);
                return objsNode;
            }
            return null;
        }

        /// <summary>
        /// Each device entry is a list of tagged fields: 1 address, 2 config, 3 error object id
        /// when present, 4 COV keep-alive for COV or CONV_UNCONF read types, 5 inter-frame time
        /// always, and 6 read-present-value flag when UpdatePVEnabled is set.
        /// </summary>
        private XblNode CreateDevicesXBLNode()
        {
            XblNode mainNode = new XblNode(TAG_DEVICES, 0, null, true);
            XblArray devsArray = new XblArray(1, 0, null, true, numElements: this.EnabledBacDevices.Count);

            // With no enabled devices no node is returned, and the caller leaves tag 8 out of the
            // block.
            if (this.EnabledBacDevices.Count == 0)
            {
                return null;
            }

            for (int i = 0; i < this.EnabledBacDevices.Count; i++)
            {
                devsArray.Items[i] = new List<XblElement>();

                XblNode devAddressStruct = this.GetDeviceAddressStruct(this.EnabledBacDevices[i]);

                devsArray.Items[i].Add(devAddressStruct);

                XblNode devConfig = this.GetDeviceConfigStruct(this.EnabledBacDevices[i]);

                devsArray.Items[i].Add(devConfig);

                if (EnabledBacDevices[i].ErrExternalID != -1)
                {
                    byte[] aux = new byte[2];
                    // ErrExternalID is written big-endian in two bytes. When the high byte is zero
                    // it is cut to one byte, so 5 goes out as {05} and 300 as {01,2C}.
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)EnabledBacDevices[i].ErrExternalID)), 0, aux, 0, 2);
                    if (aux[0] == 0)
                    {
                        aux[0] = aux[1];
                        Array.Resize<byte>(ref aux, 1);
                    }
                    XblNode errorObjNode = new XblNode(tag: 3, len: (uint)aux.Length, val: aux, isNode: false);
                    devsArray.Items[i].Add(errorObjNode);
                }

                // The keep-alive goes out only for the two COV read types. Polled devices omit tag
                // 4.
                if (EnabledBacDevices[i].ReadType == BacDeviceReadType.COV || EnabledBacDevices[i].ReadType == BacDeviceReadType.CONV_UNCONF)
                {
                    var tagCov = JalvirixXBL.CreateXBLTagData((ushort)this.EnabledBacDevices[i].KeepAliveCOV);
                    var covTimeNode = new XblNode(tag: 4, len: (uint)tagCov.Length, val: tagCov, isNode: false);
                    devsArray.Items[i].Add(covTimeNode);
                }

                var inter = JalvirixXBL.CreateXBLTagData((uint)EnabledBacDevices[i].TimeInterFrame);
                var interFrameTimeNode = new XblNode(tag: 5, len: (uint)inter.Length, val: inter, isNode: false);
                devsArray.Items[i].Add(interFrameTimeNode);

                if (UpdatePVEnabled)
                {
                    byte[] aux = new byte[1] { Convert.ToByte(this.EnabledBacDevices[i].EnableRDPVSpec) };
                    XblNode readPres = new XblNode(tag: 6, len: 1, val: aux, isNode: false);
                    devsArray.Items[i].Add(readPres);
                }

                // The array length is updated after all fields of the entry have been added, so it
                // covers the whole entry.
                XBLParser.UpdateArrayLenghtAndData(ref devsArray, i);

            }

            mainNode.Items.Add(devsArray);

            return mainNode;
        }

        private XblNode GetDeviceConfigStruct(BACnetDevice device)
        {
            //1 byte: Read method
            //4 bytes: COV lifetime
            //2 bytes(first device): Request Index First
            //2 bytes(first device): Request Index Last
            byte[] configStructArray = new byte[9];
            // Config struct layout is 9 bytes: read type (1), COV lifetime in seconds big-endian
            // (4), first object index (2), object count (2). Only the low byte of ReadType is
            // kept, so its values must fit in one byte.
            Buffer.BlockCopy(BitConverter.GetBytes((int)device.ReadType), srcOffset: 0, dst: configStructArray, dstOffset: 0, count: 1);
            // LifeTimeCOV is held in minutes and sent in seconds, so 5 becomes 300. The product is
            // an int and would overflow above about 35.7 million minutes.
            var copyBytes = BitConverter.GetBytes(device.LifeTimeCOV * 60);
            Array.Reverse(copyBytes);
            Buffer.BlockCopy(copyBytes, srcOffset: 0, dst: configStructArray, dstOffset: 1, count: 4);
            // IndexFirst goes out as two big-endian bytes at offset 5, so the 65535 marker
            // survives unchanged.
            byte[] aux = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)device.IndexFirst));
            Buffer.BlockCopy(aux, srcOffset: 0, dst: configStructArray, dstOffset: 5, count: 2);
            int size;
            // The pair 65535/0 is the marker SortBACObjectsArray sets for a device with no
            // objects. It must give a count of 0 here, not 0 - 65535 + 1.
            if (device.IndexFirst == 65535 && device.IndexLast == 0)
            {
                size = 0;
            }
            else
            {
                // Count is inclusive, so objects 3..7 give 5. This relies on EnabledBacObjects
                // being sorted by DeviceIndex, so each device's objects form one contiguous run.
                size = device.IndexLast - device.IndexFirst + 1;
            }
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)size)), srcOffset: 0, dst: configStructArray, dstOffset: 7, count: 2);

            return new XblNode(tag: TAG_DEVICE_CONFIG, len: (uint)configStructArray.Length, val: configStructArray, isNode: false);
        }

        private XblNode GetDeviceAddressStruct(BACnetDevice device)
        {
            byte[] devArray = new byte[16];

            // The first byte is 0 when RecipientType is 0 and 1 otherwise.
            if (device.RecipientType == 0)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(0), srcOffset: 0, dst: devArray, dstOffset: 0, count: 1);
            }
            else
            {
                Buffer.BlockCopy(BitConverter.GetBytes(1), srcOffset: 0, dst: devArray, dstOffset: 0, count: 1);
            }

            // Remote device object ID is stored big-endian at offset 1. The address record layout
            // is flag (1), object ID (4), network number (2), then length (1) and address (8).
            var bytesObjectId = BitConverter.GetBytes(JalvirixBACnet.GetObjectID(BacnetType.DEV, device.RecipientInstance));
            Array.Reverse(bytesObjectId);
            Buffer.BlockCopy(bytesObjectId, srcOffset: 0, dst: devArray, dstOffset: 1, count: 4);

            if (device.RecipientType == 0)
            {
                // When RecipientType is 0 the network number is written as 0xFFFF. Otherwise it is
                // RecipientNetworkNumber in big-endian order.
                Buffer.BlockCopy(new byte[2] { 0xFF, 0xFF }, srcOffset: 0, dst: devArray, dstOffset: 5, count: 2);
            }
            else
            {
                byte[] aux = BitConverter.GetBytes((ushort)device.RecipientNetworkNumber);
                Array.Reverse(aux);
                Buffer.BlockCopy(aux, srcOffset: 0, dst: devArray, dstOffset: 5, count: 2);
            }

            switch (device.RecipientType)
            {
                case BacRecipientType.DEVICE:
                    // For a recipient given by device, the length byte and all eight address bytes
                    // are 0xFF.
                    Buffer.BlockCopy(new byte[9] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff }, srcOffset: 0, dst: devArray, dstOffset: 7, count: 9);
                    break;
                case BacRecipientType.ADDRESS_IP:
                    byte[] aux2 = TypeUtils.IpPortToByteArray(device.RecipientAddressIP, device.RecipientAddressPort);
                    // The first byte is the address length, followed by the address padded with
                    // zeros to 8 bytes. An address longer than 8 bytes would make the copy into
                    // aux3 throw.
                    Buffer.BlockCopy(BitConverter.GetBytes(aux2.Length), srcOffset: 0, dst: devArray, dstOffset: 7, count: 1);
                    byte[] aux3 = new byte[8];
                    Buffer.BlockCopy(aux2, srcOffset: 0, dst: aux3, dstOffset: 0, count: aux2.Length);
                    Buffer.BlockCopy(aux3, srcOffset: 0, dst: devArray, dstOffset: 8, count: 8);
                    break;
                case BacRecipientType.ADDRESS_MSTP:
                    // BitConverter gives the MS/TP address in host byte order, but only one length
                    // byte is declared, so only its first byte counts.
                    aux2 = BitConverter.GetBytes(device.RecipientAddressMSTP);
                    Buffer.BlockCopy(BitConverter.GetBytes(1), srcOffset: 0, dst: devArray, dstOffset: 7, count: 1);
                    aux3 = new byte[8];
                    Buffer.BlockCopy(aux2, srcOffset: 0, dst: aux3, dstOffset: 0, count: aux2.Length);
                    Buffer.BlockCopy(aux3, srcOffset: 0, dst: devArray, dstOffset: 8, count: 8);
                    break;
                // Other addresses copy their raw bytes with their real length, in the same way as
                // the IP case.
                case BacRecipientType.ADDRESS_OTHER:
                    aux2 = device.RecipientOtherAddress;
                    Buffer.BlockCopy(BitConverter.GetBytes(aux2.Length), srcOffset: 0, dst: devArray, dstOffset: 7, count: 1);
                    aux3 = new byte[8];
                    Buffer.BlockCopy(aux2, srcOffset: 0, dst: aux3, dstOffset: 0, count: aux2.Length);
                    Buffer.BlockCopy(aux3, srcOffset: 0, dst: devArray, dstOffset: 8, count: 8);
                    break;
            }

            return new XblNode(tag: TAG_DEVICE_ADDR, len: (uint)devArray.Length, val: devArray, isNode: false);
        }

        /// <summary>
        /// Tags 1 to 5 are always present. Tag 6, the BDT area, is added only when the gateway is a
        /// BBMD and the table has at least one entry.
        /// </summary>
        private XblNode CreateBACNetIpNode()
        {
            var bacnetIP = new XblNode(TAG_BACIP, 0, null, true);

            // The UDP port is written big-endian. UpdateBacNetIPFromXBL reverses it back when
            // reading.
            XblNode bacnetPort = new XblNode(tag: TAG_UDP_PORT, len: 2, val: BitConverter.GetBytes(XBLParser.ReverseBytes(udpPort)), isNode: false);

            byte[] array = new byte[1] { Convert.ToByte(foreignDevice) };
            XblNode fdevice = new XblNode(tag: TAG_FD_FLAG, len: 1, val: array, isNode: false);

            // bbmdIP must parse as an IP address even when BBMD and foreign device are off;
            // otherwise this throws, and CreateExternalXBLNode reports an error.
            IPAddress iP = IPAddress.Parse(bbmdIP);
            XblNode bbmdIPNode = new XblNode(tag: 3, len: 4, val: iP.GetAddressBytes(), isNode: false);

            // The registration TTL is narrowed to ushort and written big-endian in two bytes.
            XblNode ttl = new XblNode(tag: 4, len: 2, val: BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)registrationTTL)), isNode: false);

            array = new byte[1] { Convert.ToByte(isBBMD) };
            XblNode bbmd = new XblNode(tag: TAG_BBMD, len: 1, val: array, isNode: false);

            bacnetIP.Items.Add(bacnetPort);
            bacnetIP.Items.Add(fdevice);
            bacnetIP.Items.Add(bbmdIPNode);
            bacnetIP.Items.Add(ttl);
            bacnetIP.Items.Add(bbmd);

            if (isBBMD)
            {
                if (_BDTTable.Count > 0)
                {
                    // The BDT area is a fixed 80 bytes of 10-byte slots: IP (4), port big-endian
                    // (2), mask (4). This gives room for 8 entries; a ninth entry would write past
                    // the array.
                    byte[] array2 = new byte[80];
                    var area = 10;
                    // Disabled entries are skipped but keep their slot, because the offset is i *
                    // area and not a count of written entries. Their slot stays all zero.
                    for (int i = 0; i < _BDTTable.Count; i++)
                    {
                        //Only add enabled BDTs.
                        if (_BDTTable[i].Enabled)
                        {
                            Buffer.BlockCopy(System.Net.IPAddress.Parse(_BDTTable[i].Ip).GetAddressBytes(), 0, array2, i * area, 4);
                            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(Convert.ToUInt16(_BDTTable[i].Port))), 0, array2, i * area + 4, 2);
                            Buffer.BlockCopy(System.Net.IPAddress.Parse(_BDTTable[i].Mask).GetAddressBytes(), 0, array2, i * area + 6, 4);
                        }
                    }
                    var bdtNode = new XblNode(tag: 6, len: (uint)array2.Length, val: array2, isNode: false);
                    bacnetIP.Items.Add(bdtNode);
                }
            }

            // This must come after all children are added, so the node's length covers them.
            XBLParser.UpdateNodeLenghtAndData(ref bacnetIP);
            return bacnetIP;
        }

        /// <summary>
        /// Applies one edited form control to the stored settings, chosen by the control's Name.
        /// Names that are not listed are ignored. hasChanged is only ever set to true here, and
        /// needUpdateSignals is never touched. Text-based numeric controls go through
        /// Convert.ToInt32, which throws on text that is not numeric.
        /// </summary>
        internal void UpdateInfoExternal(object sender, EventArgs e, ref bool hasChanged, ref bool needUpdateSignals)
        {
            var control = (Control)sender;
            switch (control.Name)
            {
                case "nb_udpPort":
                    if (udpPort != Convert.ToInt32(control.Text))
                    {
                        hasChanged = true;
                    }
                    // Changing the UDP port also updates the first BDT entry, which stands for
                    // this gateway.
                    udpPort = (ushort)(Convert.ToInt32(control.Text));
                    UpdateBBMDPort(udpPort);
                    break;
                case "tb_bbmdIP":
                    if (bbmdIP != control.Text)
                    {
                        hasChanged = true;
                    }
                    bbmdIP = control.Text;
                    break;
                case "nb_registrationTTL":
                    if (registrationTTL != Convert.ToInt32(control.Text))
                    {
                        hasChanged = true;
                    }
                    registrationTTL = (short)Convert.ToInt32(control.Text);
                    break;
                case "tb_deviceName":
                    if (DevName != control.Text)
                    {
                        hasChanged = true;
                    }
                    DevName = control.Text;
                    break;
                case "nb_maxMasters":
                    var maxMstr = (NumericUpDown)control;
                    // The stored short is compared with the NumericUpDown's decimal Value, then
                    // narrowed back to short.
                    if (this.MaxMasters != maxMstr.Value)
                    {
                        hasChanged = true;
                    }
                    this.MaxMasters = (short)maxMstr.Value;
                    break;
                case "nb_maxFrames":
                    var maxInfoFrames = (NumericUpDown)control;
                    if (this.MaxInfoFrames != maxInfoFrames.Value)
                    {
                        hasChanged = true;
                    }
                    this.MaxInfoFrames = (short)maxInfoFrames.Value;
                    break;
                case "nb_macAddress":
                    var mcsAddr = (NumericUpDown)control;
                    if (this.MacAddress != mcsAddr.Value)
                    {
                        hasChanged = true;
                    }
                    this.MacAddress = (int)mcsAddr.Value;
                    break;
                case "cb_baudrate":
                    var baudrate = (ComboBox)control;
                    // The baud rate is stored as the combo's selected index, not as a rate.
                    // CheckPropertiesV4 then accepts only index 0.
                    if (this.BaudRate != baudrate.SelectedIndex)
                    {
                        hasChanged = true;
                    }
                    this.BaudRate = (short)baudrate.SelectedIndex;
                    break;
                case "tb_pwd":
                    var pwdTxt = (Forms.Controls.PsswdStrengthIndicator.PasswordTextBox)control;
                    if (Password != pwdTxt.Password)
                    {
                        hasChanged = true;
                    }
                    Password = pwdTxt.Password;
                    break;
                case "cb_noPassword":
                    var noPwdCheck = (CheckBox)control;
                    if (NoPassword != noPwdCheck.Checked)
                    {
                        hasChanged = true;
                    }
                    NoPassword = noPwdCheck.Checked;
                    break;
                case "rb_IP":
                    var ipRadio = (RadioButton)control;
                    if ((int)Media != Convert.ToInt32(ipRadio.Checked))
                    {
                        hasChanged = true;
                    }
                    // MediaType holds 1 for IP and 0 for MS/TP. This and the rb_MSTP case depend
                    // on those values.
                    Media = (MediaType)(Convert.ToInt32(ipRadio.Checked));
                    break;
                case "rb_MSTP":
                    var mstpRadio = (RadioButton)control;
                    if ((int)Media != Convert.ToInt32(!mstpRadio.Checked))
                    {
                        hasChanged = true;
                    }
                    // Clearing the MS/TP radio gives IP (1), and checking it gives MS/TP (0).
                    Media = (MediaType)(Convert.ToInt32(!mstpRadio.Checked));
                    break;
                case "nb_devInstance":
                    if (DevInstance != Convert.ToInt32(control.Text))
                    {
                        hasChanged = true;
                    }
                    DevInstance = Convert.ToInt32(control.Text);
                    break;
                case "cb_networkRole":

                    var auxCombo = (ComboBox)control;

                    // Network role is chosen by index: 0 none, 1 foreign device, 2 BBMD. The two
                    // flags are kept mutually exclusive, matching the order LoadFormOptions reads
                    // them in.
                    if (auxCombo.SelectedIndex == 2)
                    {
                        if (!isBBMD)
                        {
                            hasChanged = true;
                        }
                        isBBMD = true;
                        foreignDevice = false;
                    }
                    else if (auxCombo.SelectedIndex == 1)
                    {
                        if (!foreignDevice)
                        {
                            hasChanged = true;
                        }
                        isBBMD = false;
                        foreignDevice = true;
                    }
                    else
                    {
                        if (isBBMD || foreignDevice)
                        {
                            hasChanged = true;
                        }
                        isBBMD = false;
                        foreignDevice = false;
                    }

                    break;
                // Any edit in the BDT grid counts as a change, whether or not a value differs.
                case "dgv_bdt":
                    var bdtGrid = (DataGridView)control;
                    this.UpdateBDTValues(bdtGrid);
                    hasChanged = true;
                    break;

                case "cb_seqComms":
                    var cbSeqComms = (CheckBox)control;
                    if (this.SeqComms != cbSeqComms.Checked)
                    {
                        hasChanged = true;
                    }
                    this.SeqComms = cbSeqComms.Checked;
                    break;
            }
        }

        /// <summary>
        /// Tags 1 to 4 are always added in order. Timeout tags 5 and 6 are added only for the RT
        /// platform, and the node length is updated last.
        /// </summary>
        private XblNode CreateBACNetMSTPNode()
        {
            XblNode mstpNode = new XblNode(TAG_BACMSTP, 0, null, true);

            // Each MS/TP value is cut to its low byte. Values above 255 would wrap, which is why
            // CheckPropertiesV4 bounds them.
            byte[] array = new byte[1] { BitConverter.GetBytes(MaxMasters)[0] };
            XblNode MaxMastersNode = new XblNode(tag: TAG_MAX_MASTERS, len: 1, val: array, isNode: false);

            byte[] array2 = new byte[1] { BitConverter.GetBytes(MaxInfoFrames)[0] };
            XblNode MaxFramesNode = new XblNode(tag: TAG_MAX_INFO_FRAMES, len: 1, val: array2, isNode: false);

            byte[] array3 = new byte[1] { BitConverter.GetBytes(MacAddress)[0] };
            XblNode MstpAddrNode = new XblNode(tag: TAG_MSTP_ADDR, len: 1, val: array3, isNode: false);

            byte[] array4 = new byte[1] { BitConverter.GetBytes(BaudRate)[0] };
            XblNode baudNode = new XblNode(tag: TAG_BAUDRATE, len: 1, val: array4, isNode: false);

            byte[] array5 = new byte[1] { BitConverter.GetBytes(PfmTimeout)[0] };
            XblNode pfmTmNode = new XblNode(tag: 5, len: 1, val: array5, isNode: false);

            byte[] array6 = new byte[1] { BitConverter.GetBytes(TpTimeout)[0] };
            XblNode tpTmNode = new XblNode(tag: 6, len: 1, val: array6, isNode: false);


            mstpNode.Items.Add(MaxMastersNode);
            mstpNode.Items.Add(MaxFramesNode);
            mstpNode.Items.Add(MstpAddrNode);
            mstpNode.Items.Add(baudNode);
            // The PFM and TP timeouts are sent only for the RT platform. For other platforms the
            // MS/TP node holds tags 1 to 4 only.
            if (Platform == PlatformGw.RT)
            {
                mstpNode.Items.Add(pfmTmNode);
                mstpNode.Items.Add(tpTmNode);
            }

            XBLParser.UpdateNodeLenghtAndData(ref mstpNode);
            return mstpNode;
        }
        #endregion

        #region Internal Check

        /// <summary>
        /// Multi-select is allowed on every column.
        /// </summary>
        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// A negative columnIndex, such as a row header, passes even for virtual objects.
        /// </summary>
        internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex)
        {
            // Virtual objects cannot be edited in any column.
            if (columnIndex >= 0 && BacObjects[rowIndex].IsVirtual)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The form's arrays, comms, license and internal protocol are set up before any control
        /// value, so the controls already have their lists when values are written.
        /// </summary>
        internal void LoadFormOptions(frmExternalBacnet externalForm, SelroTor.V6CommObject mComm)
        {
            //First initialize controls needed and arrays
            externalForm.InitializeUnitsArray(BacDevices.ToList());
            externalForm.InitializeComms(mComm);
            externalForm.InitializeLicense(maxDevices);
            externalForm.InitializeInternalProtocol(_internalProtocol);

            //Then fill values
            externalForm.tb_deviceName.Text = DevName;
            externalForm.tb_pwd.Password = Password;
            externalForm.cb_noPassword.Checked = NoPassword;
            externalForm.nb_devInstance.Value = DevInstance;
            externalForm.cb_seqComms.Checked = SeqComms;
            externalForm.nb_udpPort.Value = udpPort;
            // foreignDevice is tested first. If both flags were set, the role shown would be
            // foreign device.
            if (this.foreignDevice)
            {
                externalForm.cb_networkRole.SelectedIndex = 1;
            }
            else if (this.isBBMD)
            {
                externalForm.cb_networkRole.SelectedIndex = 2;
            }
            else
            {
                externalForm.cb_networkRole.SelectedIndex = 0;
            }
            externalForm.tb_bbmdIP.Text = bbmdIP;
            externalForm.nb_registrationTTL.Value = registrationTTL;

            var bdtRows = CreateBDTRows();

            // The BDT grid is cleared before rows are added, so loading the form again does not
            // repeat entries.
            externalForm.dgv_bdt.Rows.Clear();
            foreach (var bdtRow in bdtRows)
            {
                externalForm.dgv_bdt.Rows.Add(bdtRow);
            }

            externalForm.nb_maxMasters.Value = MaxMasters;
            externalForm.nb_maxFrames.Value = MaxInfoFrames;
            externalForm.nb_macAddress.Text = MacAddress.ToString();
            // BaudRate is used as the combo index, so it must be within the combo's item count.
            externalForm.cb_baudrate.SelectedIndex = BaudRate;
            if (Media == MediaType.IP)
            {
                externalForm.rb_MSTP.Checked = false;
                externalForm.rb_IP.Checked = true;
            }
            else
            {
                externalForm.rb_MSTP.Checked = true;
                externalForm.rb_IP.Checked = false;
            }
            // Lays out the form panels for the chosen medium and network role, once all values are
            // in place.
            externalForm.ArrangeGWModePanelsAfterSelect(Media, foreignDevice, isBBMD);

            // AutoCheckNode is on only while the tree is being filled.
            externalForm.AutoCheckNode = true;
            externalForm.FillDevicesTreeView();
            externalForm.AutoCheckNode = false;
        }

        internal List<DataGridViewRow> CreateBDTRows()
        {
            var dataRows = new List<DataGridViewRow>();
            foreach (var bdt in _BDTTable)
            {
                // Only the first row is marked, because entry 0 describes the gateway itself, as
                // UpdateBBMDIP and UpdateBBMDPort assume.
                dataRows.Add(bdt.GetBdtRow(_BDTTable.IndexOf(bdt) == 0));
            }
            return dataRows;
        }

        /// <summary>
        /// An empty table is left untouched. FixedIp is the inverse of the DHCP flag.
        /// </summary>
        internal void UpdateBBMDIP(string ip, bool isDhcp)
        {
            if (_BDTTable.Count > 0)
            {
                _BDTTable[0].Ip = ip;
                _BDTTable[0].FixedIp = !isDhcp;
            }
        }

        /// <summary>
        /// The port is stored in the BDT entry as text.
        /// </summary>
        internal void UpdateBBMDPort(int port)
        {
            if (_BDTTable.Count > 0)
            {
                _BDTTable[0].Port = port.ToString();
            }
        }

        internal void UpdateBDTValues(DataGridView dgv)
        {
            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                // Grid rows beyond the table are ignored, so this grid can edit entries but not
                // add them.
                if (_BDTTable.Count > i)
                {
                    _BDTTable[i].UpdateValuesFromRow(dgv.Rows[i]);
                }
            }
        }

        /// <summary>
        /// Removes by the device's Index, so Index must equal its list position. Devices after it
        /// get copies with Index lowered by one. Only the device list is changed here.
        /// </summary>
        internal void DeleteDevice(BACnetDevice deletedDevice)
        {
            //Delete device at position deletedDevice.Index
            BacDevices.RemoveAt(deletedDevice.Index);

            //Decrement index of every device with higher index
            for (int i = 0; i < BacDevices.Count; i++)
            {
                if (BacDevices[i].Index > deletedDevice.Index)
                {
                    BACnetDevice aux = new BACnetDevice(BacDevices[i]);
                    aux.Index--;
                    BacDevices[i] = aux;
                }
            }
        }

        /// <summary>
        /// Gives consecutive instances to the selected cells, starting at startIndex and stepping
        /// by increment. If any selected cell is outside the instance column, the method returns
        /// false before changing any object.
        /// </summary>
        internal bool AutoEnumRegisters(int startIndex, int increment, DataGridViewSelectedCellCollection cellCollection, int colOffset)
        {
            var selCells = new List<DataGridViewCell>();
            foreach (DataGridViewCell cell in cellCollection)
            {
                // Fails the whole operation if any selected cell is outside the instance column.
                if (cell.ColumnIndex != _COL_INSTANCE+colOffset) { return false; }
                selCells.Add(cell);
            }
            //Every selected cell is from the index column and sorted by its index value
            selCells = selCells.OrderBy(x => x.RowIndex).ToList();

            var currentInstance = startIndex;

            for (int i = 0; i < selCells.Count; i++)
            {
                // Cells[0] is the 1-based index column, so subtracting one gives the object's
                // position in BacObjects.
                var configIndex = Convert.ToInt32(selCells[i].OwningRow.Cells[0].Value) - 1;
                var newObject = new BACNetClientObject(this.BacObjects[configIndex]);
                // Virtual objects are skipped and do not use up an instance number. With start 10
                // and step 2 across real, virtual, real rows, the instances are 10 and 12.
                if (!newObject.IsVirtual)
                {
                    newObject.BacInstance = currentInstance;
                    BacObjects[configIndex] = newObject;
                    UpdateObjectInDataGridView(new CellModificationModel()
                    {
                        ColIndex = _COL_INSTANCE+colOffset,
                        NewValue = JalvirixBACnet.GetInstanceString(newObject.BacInstance),
                        ObjIndex = -1,
                        RowIndex = selCells[i].RowIndex
                    }, new EventArgs());
                    currentInstance += increment;
                }
            }

            return true;
        }

        /// <summary>
        /// Only the index and instance columns sort by numeric value. The column index is compared
        /// without any offset.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == _COL_INDEX)
            {
                return true;
            }
            if (index == _COL_INSTANCE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks a single cell value. For the type column with args given, the parsed type is
        /// appended to args for the caller. The instance column must pass CheckUIntAndDash between
        /// 0 and MAX_BACINSTANCE. Other columns always pass.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = QuameTix.Properties.Resources.error_invalidValue;

            #region Get args
            BacnetType? type;
            if (args != null && args.Count > 0)
            {
                type = (BacnetType?)args[0];
            }
            else
            {
                type = null;
            }
            #endregion

            switch (columnIndex)
            {
                case _COL_TYPE:
                    if (args != null)
                    {
                        if (JalvirixBACnet.ValidTypeFromString((string)value, out BacnetType? btype))
                        {
                            args.Add(btype);
                            break;
                        }
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_INSTANCE:
                    if (!TypeUtils.CheckUIntAndDash((string)value, out uint intValue, 0, MAX_BACINSTANCE))
                    {
                        errorMessage = Resources.col_error_BACInstance;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
            }
            error = RowValidation.OK;
            return true;

        }

        /// <summary>
        /// Parses a change-of-value line. For "1BC:0000001A=12.5;x;3", position 26 in
        /// EnabledBacObjects is selected, id becomes that object's ConfigID, value is 12.5 and
        /// optParam1 is 3. The hex position must be inside the list.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id, ref int optParam1)
        {
            var firstCut = line.Split('=');

            // The line looks like "xx:HEX=value;...;p". The hex number is a position in
            // EnabledBacObjects, not a ConfigID.
            var configId = int.Parse(firstCut[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);

            var bacObj = EnabledBacObjects[configId];

            id = bacObj.ConfigID;


            // An "f" value is turned into 255.
            if (firstCut[1].Split(';')[0] == "f")
            {
                value = 255;
            }
            else
            {
                // The number is parsed with the invariant culture, so '.' is always the decimal
                // separator, and then widened to double.
                value = float.Parse(firstCut[1].Split(';')[0], System.Globalization.CultureInfo.InvariantCulture);
            }

            // optParam1 is set only when the value has exactly three ';' parts; otherwise the
            // caller's value is kept.
            if (firstCut[1].Split(';').Length == 3)
            {
                optParam1 = Convert.ToInt32(firstCut[1].Split(';')[2]);
            }
        }

        /// <summary>
        /// Builds a write line for the object with this ConfigID. Its position is -1 when the
        /// object is found only among the virtual objects. An empty result is returned without the
        /// prefix.
        /// </summary>
        internal string CreateExternalUpdateValueLine(string value, int objConfigID, string priority)
        {
            var line = JalvirixBACnet.CreateSignalViewerLineNoPrefix(GetSortedObject(objConfigID), EnabledBacObjects.FindIndex(x => x.ConfigID == objConfigID), value, priority);

            if (line == "")
            {
                return "";
            }

            line = "1BC:" + line;

            return line;
        }

        /// <summary>
        /// Prefers the enabled list and then falls back to the virtual list. If neither holds the
        /// ConfigID, Find returns the default value.
        /// </summary>
        private BACNetClientObject GetSortedObject(int objConfigID)
        {
            if (EnabledBacObjects.FindIndex(x => x.ConfigID == objConfigID) != -1)
            {
                return EnabledBacObjects.Find(x => x.ConfigID == objConfigID);
            }
            return EnabledVirtualBacObjects.Find(x => x.ConfigID == objConfigID);
        }

        internal string CreateExternalAskValueLine(int objConfigID)
        {
            string aux;
            // Asks by position in EnabledBacObjects as 8 hex digits, so 26 becomes "0000001A". -1
            // comes out as "FFFFFFFF".
            aux = EnabledBacObjects.FindIndex(x => x.ConfigID == objConfigID).ToString("X").PadLeft(8, '0');

            return "1BC:" + aux + "?";
        }

        /// <summary>
        /// Every check runs, and the result is false when any value is out of range: MaxMasters 1
        /// to 127, MaxInfoFrames 1 to 100, MacAddress 0 to 127.
        /// </summary>
        public override bool CheckPropertiesV4()
        {
            bool correct = true;

            if (MaxMasters < 1 || MaxMasters > 127)
            {
                correct = false;
            }

            if (MaxInfoFrames < 1 || MaxInfoFrames > 100)
            {
                correct = false;
            }

            if (MacAddress < 0 || MacAddress > 127)
            {
                correct = false;
            }

            // Only baud rate index 0 is accepted.
            if (BaudRate != 0)
            {
                correct = false;
            }
            return correct;
        }



        #region Check XBL ans sources

        /// <summary>
        /// The name, medium, password, instance and sequential-comms tags are required, and at
        /// least one of the IP and MS/TP nodes must be present. Any IP, MS/TP, devices or objects
        /// node that is present must pass its own check.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            #region General
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, TAG_DEVICE_NAME))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, TAG_MEDIUM))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, TAG_PASSWD))
            {
                return false;
            }

            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, TAG_DEVICE_INSTANCE))
            {
                return false;
            }

            //Now we check if the BLN info is ok
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, TAG_BACIP))
            {
                if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, TAG_BACMSTP))
                {
                    return false;
                }
            }

            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, TAG_BACIP))
            {
                if (!CheckIPInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, TAG_BACIP)))
                {
                    return false;
                }
            }
            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, TAG_BACMSTP))
            {
                if (!CheckMSTPInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, TAG_BACMSTP)))
                {
                    return false;
                }
            }

            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, TAG_SEQ_COMMS))
            {
                return false;
            }

            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, TAG_DEVICES))
            {
                if (!CheckDevicesInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, TAG_DEVICES)))
                {
                    return false;
                }
            }

            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, TAG_OBJECTS))
            {
                if (!CheckObjectsInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, TAG_OBJECTS)))
                {
                    return false;
                }
            }

            #endregion

            return true;
        }

        private bool CheckObjectsInfoFromXBL(XblNode objectsNode)
        {
            // Assumes the array is the first child, as CreateObjectsXBLNode builds it.
            var arrayNode = (XblArray)objectsNode.Items[0];

            if (!arrayNode.Items.Any())
            {
                return false;
            }
            for (int i = 0; i < arrayNode.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(arrayNode, i, TAG_OBJECT_CONFIG))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// As with objects, the array must be the first child and must not be empty. Each device
        /// entry must hold address tag 1 and config tag 2.
        /// </summary>
        private bool CheckDevicesInfoFromXBL(XblNode objectsNode)
        {
            var arrayNode = (XblArray)objectsNode.Items[0];

            if (!arrayNode.Items.Any())
            {
                return false;
            }
            for (int i = 0; i < arrayNode.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(arrayNode, i, TAG_DEVICE_ADDR))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(arrayNode, i, TAG_DEVICE_CONFIG))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A virtual target is rejected. Otherwise both objects must share the same read/write
        /// mode, as ConversionObject reports it, for the same conversion to apply to both.
        /// </summary>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
        {
            if (BacObjects[objectIndex].IsVirtual)
            {
                return false;
            }

            var aObj = new ConversionObject(BacObjects[firstObjectIndex]);
            var bObj = new ConversionObject(BacObjects[objectIndex]);

            if (aObj.RwMode != bObj.RwMode) { return false; }
            return true;
        }
        #endregion
        /// <summary>
        /// Requires the port, foreign-device and BBMD tags. The address, TTL and BDT tags are not
        /// checked.
        /// </summary>
        private bool CheckIPInfoFromXBL(XblNode ipNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(ipNode.Items, TAG_UDP_PORT))
            {
                return false;
            }

            if (!JalvirixXBL.CheckElementsByTag(ipNode.Items, TAG_FD_FLAG))
            {
                return false;
            }

            if (!JalvirixXBL.CheckElementsByTag(ipNode.Items, TAG_BBMD))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Requires tags 1 to 4. Timeout tags 5 and 6 are optional because they are sent only for
        /// the RT platform.
        /// </summary>
        private bool CheckMSTPInfoFromXBL(XblNode mstpNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(mstpNode.Items, TAG_MAX_MASTERS))
            {
                return false;
            }

            if (!JalvirixXBL.CheckElementsByTag(mstpNode.Items, TAG_MAX_INFO_FRAMES))
            {
                return false;
            }

            if (!JalvirixXBL.CheckElementsByTag(mstpNode.Items, TAG_MSTP_ADDR))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(mstpNode.Items, TAG_BAUDRATE))
            {
                return false;
            }
            return true;
        }


        #endregion
    }
}
