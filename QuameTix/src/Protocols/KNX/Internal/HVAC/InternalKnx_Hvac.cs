/*
 * Keeps the KNX side of an HVAC gateway configuration as a list of KnxComObject entries that are
 * edited through a 13-column DataGridView. The entries are loaded from XML project nodes or
 * tab-separated signal files and saved back to XML or to a binary XBL tree. EnabledKnxObjects is
 * filled by the caller and must be set before the XBL, license, conversion and signal-viewer
 * methods run. Group addresses must be mounted before associations, because each association
 * stores a 1-based position in the sorted GroupAddresses list. The COL_* indices tie grid cells to
 * object fields in the row readers, writers and validators.
 */
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX.External;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.MB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GroupAddress = QuameTix.Protocols.KNX.External.GroupAddress;

namespace QuameTix.Protocols.KNX.Internal.HVAC
{
    /// <summary>
    /// Acts as an InternalProtocol for the KNX tab: it supplies the grid columns and the form,
    /// checks and saves edited rows, and builds the XBL node for the KNX interface from the enabled
    /// objects.
    /// </summary>
    public class InternalKnx_Hvac : InternalProtocol
    {
        /// <summary>
        /// Column positions in the grid. They must follow the order of the list returned by
        /// GetInternalCols, where config id is 0 and priority is 12; SaveThisRow, CheckThisRow and
        /// CheckAllowedValue all address cells by these numbers.
        /// </summary>
        private const Int32 _COL_CONFIGID = 0;
        private const Int32 _COL_ENABLED = 1;
        private const Int32 _COL_DESCRIPTION = 2;
        private const Int32 _COL_VALUES = 3;
        private const Int32 _COL_DPT = 4;
        private const Int32 _COL_SENDING = 5;
        private const Int32 _COL_LISTENING = 6;
        private const Int32 _COL_U = 7;
        private const Int32 _COL_T = 8;
        private const Int32 _COL_RI = 9;
        private const Int32 _COL_W = 10;
        private const Int32 _COL_R = 11;
        private const Int32 _COL_PRIORITY = 12;

        /// <summary>
        /// Created in the constructor only when initializeForm is true, and replaced by a new form
        /// on every GetMyForm call.
        /// </summary>
        private frmInternalKNX_HVAC _myForm;
        /// <summary>
        /// Stays null until MountGroupAddressesObject runs. CheckObjectsAfterXblActions and
        /// CreateAssociation read it, so one of the mounting paths (CreateInternalXBLNode or
        /// CheckLicense) has to run first.
        /// </summary>
        private List<GroupAddress> GroupAddresses;
        /// <summary>
        /// Rebuilt from scratch by MountAssociationsObject, so its content always reflects the
        /// EnabledKnxObjects list at the time of the last mount.
        /// </summary>
        private List<Association> Associations;
        private DataGridViewColumn ch_configId;
        private DataGridViewColumn ch_active;
        private DataGridViewTextBoxColumn ch_Description;
        private DataGridViewTextBoxColumn ch_allowedValues;
        private DataGridViewColumn ch_DPT;
        private DataGridViewColumn ch_group;
        private DataGridViewColumn ch_addressGroup;
        private DataGridViewColumn ch_r;
        private DataGridViewColumn ch_w;
        private DataGridViewColumn ch_t;
        private DataGridViewDisableButtonColumn ch_u;
        private DataGridViewColumn ch_ri;
        private DataGridViewColumn ch_priority;
        /// <summary>
        /// Read from the Key1..Key3 attributes of the Keys node and written back unchanged.
        /// CreateInternalXBLNode copies exactly the first four UTF-8 bytes of each one into a
        /// 12-byte block, so each must encode to at least four bytes; otherwise the copy throws and
        /// the node build fails.
        /// </summary>
        private String key1;
        private String key2;
        private String key3;

        /// <summary>
        /// AutoEnumKNXGroupAddress is handed to each generated row. UpdateObjectInDataGridView is
        /// raised with a CellModificationModel as sender, and ParseDefaultGANode is raised with the
        /// DefaultGA XmlNode as sender. Both are invoked directly, so a handler must be attached
        /// before AutoEnumGroupAddresses or ParseProtocolXML reach them.
        /// </summary>
        public event EventHandler AutoEnumKNXGroupAddress;
        public event EventHandler UpdateObjectInDataGridView;
        public event EventHandler ParseDefaultGANode;

        /// <summary>
        /// Public read-only views of the column constants, so that forms can address cells without
        /// hard-coding indices.
        /// </summary>
        public Int32 COL_CONFIGID => _COL_CONFIGID;

        public Int32 COL_ENABLED => _COL_ENABLED;

        public Int32 COL_DESCRIPTION => _COL_DESCRIPTION;

        public Int32 COL_VALUES => _COL_VALUES;

        public Int32 COL_DPT => _COL_DPT;

        public Int32 COL_SENDING => _COL_SENDING;

        public Int32 COL_LISTENING => _COL_LISTENING;

        public Int32 COL_U => _COL_U;

        public Int32 COL_T => _COL_T;

        public Int32 COL_RI => _COL_RI;

        public Int32 COL_W => _COL_W;

        public Int32 COL_R => _COL_R;

        public Int32 COL_PRIORITY => _COL_PRIORITY;

        /// <summary>
        /// KnxObjects holds every row in grid order, and grid rows use ConfigID + 1 as the visible
        /// index. EnabledKnxObjects is the subset fed to XBL generation, limits and the signal
        /// viewer, and positions in it (not ConfigID) become the object numbers in associations and
        /// viewer lines.
        /// </summary>
        public List<KnxComObject> KnxObjects { get; set; }
        public List<KnxComObject> EnabledKnxObjects { get; set; }
        public List<KnxComObject> KnxObjectsForRestore { get; set; }
        /// <summary>
        /// Truncated to 16 bits and byte-reversed when written into XBL node 6.
        /// </summary>
        public Int32 PhysicalAddress { get; set; }
        /// <summary>
        /// Written as the first child of the interface objects node, passed through a UInt16 cast
        /// and ReverseBytes.
        /// </summary>
        public Int16 ManufacturerID { get; set; } = 119;
        /// <summary>
        /// When false, CheckProjectObjects rejects any sending address above 32767.
        /// ParseProtocolXML sets it from the XML element, or from its force flag when the element
        /// is missing.
        /// </summary>
        public bool UseExtendedAddresses { get; set; }
        public OperatingMode OperatingModeConfig { get; set; }
        public QuameTix.Common_classes.Functionallity.Specific.TempSensor TempSensorConfig { get; set; }
        public FanSpeed FanSpeedConfig { get; set; }
        public VanePosition VanePositionConfig { get; set; }

        private readonly String _myTabName = "KNX";
        private readonly String _myPrefix = "KX";
        /// <summary>
        /// These buffers are never written in this class, so the interface node carries them
        /// exactly as allocated. Their lengths (10, 5, 5) must match the sizes passed in
        /// CreateInterfaceObjectsNode.
        /// </summary>
        private readonly Byte[] orderInfo = new Byte[10];
        private readonly Byte[] applicationVersion = new Byte[5];
        private readonly Byte[] interfaceVersion = new Byte[5];


        /// <summary>
        /// Must equal the number of columns in GetInternalCols, because CheckThisExcelRow rejects
        /// any row whose cell count differs.
        /// </summary>
        public int ColumnsCount { get; set; } = 13;
        /// <summary>
        /// -1 means no limit. UpdateProjectLicense derives MaxGAddress and MaxAssociations from
        /// MaxObjects.
        /// </summary>
        public int MaxObjects { get; set; } = -1;
        public int MaxGAddress { get; set; } = -1;
        public int MaxAssociations { get; set; } = -1;

        /// <summary>
        /// Prepares empty collections and default HVAC function configs. The optional form lets the
        /// class run without any UI, for example while parsing files.
        /// </summary>
        public InternalKnx_Hvac(bool initializeForm = true, DptSpecificSelection dptSelection = DptSpecificSelection.COMMON)
        {
            if (initializeForm)
            {
                this._myForm = new frmInternalKNX_HVAC();
            }

            KnxObjects = new List<KnxComObject>();
            Associations = new List<Association>();
            OperatingModeConfig = new OperatingMode();
            VanePositionConfig = new VanePosition();
            FanSpeedConfig = new FanSpeed();
            TempSensorConfig = new QuameTix.Common_classes.Functionallity.Specific.TempSensor();
            // Hands the DPT selection to JalvirixKnx before any DPT string conversion runs in this
            // instance.
            JalvirixKnx.dptSpecificSelection = dptSelection;
            // Columns are built even without a form, so GetInternalCols never returns null
            // entries.
            this.InitializeDataColumns();
        }

        /// <summary>
        /// Always creates a fresh form and keeps a reference to it, so any form made by the
        /// constructor is dropped.
        /// </summary>
        public override Form GetMyForm()
        {
            this._myForm = new frmInternalKNX_HVAC();
            return this._myForm;
        }

        /// <summary>
        /// The order of this list defines the column indices that the COL_* constants rely on.
        /// Inserting or moving a column means changing the constants and ColumnsCount together.
        /// </summary>
        public override List<DataGridViewColumn> GetInternalCols()
        {
            return new List<DataGridViewColumn>(new DataGridViewColumn[]
            {
                this.ch_configId,
                this.ch_active,
                this.ch_Description,
                this.ch_allowedValues,
                this.ch_DPT,
                this.ch_group,
                this.ch_addressGroup,
                this.ch_u,
                this.ch_t,
                this.ch_ri,
                this.ch_w,
                this.ch_r,
                this.ch_priority
            });
        }

        /// <summary>
        /// Builds the 13 column objects. The four cell templates are shared: several text columns
        /// reuse dgvCell, the DPT and priority columns share the combo box cell, and the five flag
        /// columns share one button cell.
        /// </summary>
        public void InitializeDataColumns()
        {
            // One instance per kind of cell is reused as the template for every column of that
            // kind.
            DataGridViewCell dgvCell = new DataGridViewTextBoxCell();
            DataGridViewCell dropDownCell = new DataGridViewComboBoxCell();
            DataGridViewCell checkBoxCell = new DataGridViewCheckBoxCell();
            DataGridViewCell dgvButtonCell = new DataGridViewButtonCell();

            this.ch_configId = new DataGridViewColumn();
            this.ch_configId.Name = QuameTix.Properties.Resources.knx_index;
            this.ch_configId.ReadOnly = true;
            this.ch_configId.Width = 25;
            this.ch_configId.ValueType = typeof(UInt32);
            this.ch_configId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_configId.Visible = true;
            this.ch_configId.CellTemplate = dgvCell;
            this.ch_configId.ToolTipText = QuameTix.Properties.Resources.knx_indexTooltip;

            // Add checkbox column
            this.ch_active = new DataGridViewCheckBoxColumn();
            this.ch_active.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_active.Name = QuameTix.Properties.Resources.bacnet_active;
            this.ch_active.ReadOnly = false;
            this.ch_active.Width = 50;
            this.ch_active.CellTemplate = checkBoxCell;
            this.ch_active.ToolTipText = QuameTix.Properties.Resources.bacnet_activeTooltip;

            this.ch_Description = new DataGridViewTextBoxColumn();
            this.ch_Description.Name = QuameTix.Properties.Resources.knx_description;
            this.ch_Description.Width = 100;
            this.ch_Description.MaxInputLength = InternalKnx.MAX_STRING_LENGTH;
            this.ch_Description.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_Description.CellTemplate = dgvCell;
            this.ch_Description.ToolTipText = QuameTix.Properties.Resources.knx_descriptionTooltip;

            this.ch_allowedValues = new DataGridViewTextBoxColumn();
            this.ch_allowedValues.Name = QuameTix.Properties.Resources.knx_allowedValues;
            this.ch_allowedValues.Width = 100;
            // Allowed values are limited to five characters typed in the grid. File and XML
            // imports are not checked against this limit here.
            this.ch_allowedValues.MaxInputLength = 5;
            this.ch_allowedValues.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_allowedValues.CellTemplate = dgvCell;
            this.ch_allowedValues.ToolTipText = QuameTix.Properties.Resources.knx_allowedValuesTooltip;

            this.ch_DPT = new DataGridViewColumn();
            this.ch_DPT.Name = QuameTix.Properties.Resources.knx_dpt;
            this.ch_DPT.Width = 200;
            this.ch_DPT.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_DPT.CellTemplate = dropDownCell;
            this.ch_DPT.ReadOnly = false;
            this.ch_DPT.ToolTipText = QuameTix.Properties.Resources.knx_dptTooltip;

            this.ch_group = new DataGridViewColumn();
            this.ch_group.Name = QuameTix.Properties.Resources.knx_sending;
            this.ch_group.Width = 100;
            this.ch_group.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_group.CellTemplate = dgvCell;
            this.ch_group.ToolTipText = QuameTix.Properties.Resources.knx_sendingTooltip;

            this.ch_addressGroup = new DataGridViewColumn();
            this.ch_addressGroup.Name = QuameTix.Properties.Resources.knx_listening;
            this.ch_addressGroup.Width = 130;
            this.ch_addressGroup.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_addressGroup.CellTemplate = dgvCell;
            this.ch_addressGroup.ToolTipText = QuameTix.Properties.Resources.knx_listeningTooltip;

            // The U flag column uses the disable-able button column type, while T, Ri, W and R use
            // plain button columns. All five are read-only, so flags change by clicking through
            // GetNextFlagValue rather than by typing.
            this.ch_u = new DataGridViewDisableButtonColumn();
            this.ch_u.Name = QuameTix.Properties.Resources.knx_U;
            this.ch_u.Width = 25;
            this.ch_u.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_u.CellTemplate = dgvButtonCell;
            this.ch_u.ReadOnly = true;
            this.ch_u.ToolTipText = QuameTix.Properties.Resources.knx_UTooltip;

            this.ch_t = new DataGridViewButtonColumn();
            this.ch_t.Name = QuameTix.Properties.Resources.knx_T;
            this.ch_t.Width = 25;
            this.ch_t.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_t.CellTemplate = dgvButtonCell;
            this.ch_t.ReadOnly = true;
            this.ch_t.ToolTipText = QuameTix.Properties.Resources.knx_TTooltip;

            this.ch_ri = new DataGridViewButtonColumn();
            this.ch_ri.Name = QuameTix.Properties.Resources.knx_Ri;
            this.ch_ri.Width = 25;
            this.ch_ri.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_ri.CellTemplate = dgvButtonCell;
            this.ch_ri.ReadOnly = true;
            this.ch_ri.ToolTipText = QuameTix.Properties.Resources.knx_RiTooltip;

            this.ch_w = new DataGridViewButtonColumn();
            this.ch_w.Name = QuameTix.Properties.Resources.knx_W;
            this.ch_w.Width = 25;
            this.ch_w.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_w.CellTemplate = dgvButtonCell;
            this.ch_w.ReadOnly = true;
            this.ch_w.ToolTipText = QuameTix.Properties.Resources.knx_WTooltip;

            this.ch_r = new DataGridViewButtonColumn();
            this.ch_r.Name = QuameTix.Properties.Resources.knx_R;
            this.ch_r.Width = 25;
            this.ch_r.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_r.CellTemplate = dgvButtonCell;
            this.ch_r.ReadOnly = true;
            this.ch_r.ToolTipText = QuameTix.Properties.Resources.knx_RTooltip;

            this.ch_priority = new DataGridViewColumn();
            this.ch_priority.Name = QuameTix.Properties.Resources.knx_priority;
            this.ch_priority.Width = 70;
            this.ch_priority.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ch_priority.CellTemplate = dropDownCell;
            this.ch_priority.ReadOnly = false;
            // Priority stays hidden and is also missing from GetVisibleColumns, but SaveThisRow
            // and ExtractObjectInfoFromRow still read its cell, so it must hold a value.
            this.ch_priority.Visible = false;
            this.ch_priority.ToolTipText = QuameTix.Properties.Resources.knx_priorityTooltip;
        }

        /// <summary>
        /// Only an external name of exactly "Modbus" is handled. Any other name leaves KnxObjects
        /// unchanged.
        /// </summary>
        internal void ParseKNXObjectsFromV4(string signalsFile, string externalName)
        {
            if (externalName == "Modbus")
            {
                ParseObjectsFromModbusRTUProject(signalsFile);
            }
        }

        /// <summary>
        /// Appends one object per data line of a tab-separated signals file. The new ConfigID and
        /// ExternalID both equal the list count before the append, so objects are numbered after
        /// the ones already present; with 3 existing objects, the first new one gets 3.
        /// </summary>
        private void ParseObjectsFromModbusRTUProject(string signalsFile)
        {
            String[] lines = System.IO.File.ReadAllLines(signalsFile);

            // The first four lines are skipped as headers. Every later line needs at least 15
            // tab-separated fields, or the indexing below throws and stops the import part way.
            for (int i = 4; i < lines.Length; i++)
            {
                String[] splittedLine = lines[i].Split('\t');
                String sendGroup = splittedLine[6];
                // Only the text before the first '-' is converted. For example "5-xyz" gives 5; a
                // non-numeric prefix makes Convert.ToInt32 throw.
                Int32 eis = Convert.ToInt32(splittedLine[7].Split('-')[0]);
                String description = splittedLine[8];
                String allowedValues = splittedLine[9];
                Boolean W = splittedLine[10].Contains("R");
                Boolean R = splittedLine[11].Contains("W");
                Boolean T = splittedLine[12].Contains("T");
                Boolean U = splittedLine[13].Contains("U");
                Boolean Enabled = splittedLine[14].Contains("1");
                String KnxDpt = JalvirixKnx.GetDPTDefaultFromEIS((V4EisValue) eis);
                // A line whose third field starts with "0" is treated as an alarm row and does not
                // use the DPT mapped from the EIS value.
                bool isAlarm = (splittedLine[2].StartsWith("0"));
                if (isAlarm)
                {
                    // Alarm rows get the fixed DPT string "1.005: alarm" and are marked fixed and
                    // virtual, while other rows take the default DPT for their EIS value.
                    CreateKNXObject(KnxObjects.Count, KnxObjects.Count, "1.005: alarm", sendGroup, U, T, false, R, W,
                        Enabled, 3, 0, 0, description, allowedValues, isFixed: true, isVirtual: true, isGeneral: false);
                }
                else
                {
                    CreateKNXObject(KnxObjects.Count, KnxObjects.Count, KnxDpt, sendGroup, U, T, false,
                        R, W, Enabled, 3, 0, 0, description, allowedValues, isFixed: false, isVirtual: false, isGeneral: false);
                }
            }
        }

        /// <summary>
        /// Same import as the RTU variant, but the columns sit one position further right, data
        /// starts after five header lines, and rows can be dropped when they point at a device that
        /// is not present in tcpNodes.
        /// </summary>
        public void ParseObjectsFromModbusTCPProject(string signalsFile, List<MbmTcpNode> tcpNodes = null)
        {
            String[] lines = System.IO.File.ReadAllLines(signalsFile);

            // Index 5 skips five header lines. Each data line needs at least 16 tab-separated
            // fields.
            for (int i = 5; i < lines.Length; i++)
            {
                String[] splittedLine = lines[i].Split('\t');
                Boolean reject = false;

                String sendGroup = splittedLine[7];
                Int32 eis = Convert.ToInt32(splittedLine[8].Split('-')[0]);
                String description = splittedLine[9];
                String allowedValues = splittedLine[10];
                Boolean W = splittedLine[11].Contains("R");
                Boolean R = splittedLine[12].Contains("W");
                Boolean T = splittedLine[13].Contains("T");
                Boolean U = splittedLine[14].Contains("U");
                Boolean Enabled = splittedLine[15].Contains("1");
                String KnxDpt = JalvirixKnx.GetDPTDefaultFromEIS((V4EisValue) eis);
                Int32 deviceIndex = Convert.ToInt32(splittedLine[1]);
                // The device index in the file is 1-based. With two nodes, device 3 gives 2 >= 2
                // and the row is rejected.
                if (tcpNodes != null && (deviceIndex - 1) >= tcpNodes.Count)
                {
                    reject = true;
                }
                Int32 slaveIndex=-1;
                // The short-circuit keeps tcpNodes from being indexed when the device is out of
                // range. A slave field that is not an integer also rejects the row.
                if (Int32.TryParse(splittedLine[2], out slaveIndex) && (tcpNodes == null || (deviceIndex - 1) < tcpNodes.Count))
                {
                    Int32 idxDevice = tcpNodes == null ? -1 : tcpNodes[deviceIndex - 1].ContainedDevices.FindIndex(x => x.SlaveIndex == slaveIndex);
                }
                else
                {
                    reject = true;
                }
                // Unlike the RTU import, alarm rows are not turned into fixed objects here; they
                // are simply left out.
                bool isAlarm = (splittedLine[3].StartsWith("0"));
                // An object is created only for rows that are neither alarms nor rejected, so the
                // ConfigIDs stay consecutive even when lines are skipped.
                if (!isAlarm && reject == false)
                {
                    CreateKNXObject(KnxObjects.Count, KnxObjects.Count, KnxDpt, sendGroup, U, T, false, R, W,
                        Enabled, 3, 0, 0, description, allowedValues, isFixed: false, isVirtual: false, isGeneral: false);
                }
            }
        }

        /// <summary>
        /// Checks an imported row in a fixed order and returns ERROR at the first failure.
        /// errorMessage is always left empty, so callers only get the status. Each checked cell
        /// must have a non-null value, because every value is turned to text with ToString.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            errorMessage = "";
            // A row from a sheet with a different column layout fails here, before any cell is
            // read.
            if (tempRow.Cells.Count != this.ColumnsCount)
            {
                return RowValidation.ERROR;
            }

            Int32 returnDummyInt;
            if (!Int32.TryParse(tempRow.Cells[COL_CONFIGID].Value.ToString(), out returnDummyInt))
            {
                return RowValidation.ERROR;
            }

            UInt16 ushortAuxiliaryDummyVar;
            // The sending address is required only for enabled rows; disabled rows may keep an
            // invalid or empty address. Boolean.Parse accepts only "True"/"False" text, ignoring
            // case, and throws on anything else.
            if (Boolean.Parse(tempRow.Cells[COL_ENABLED].Value.ToString()) && !JalvirixKnx.ConvertStringToKNXAddress(tempRow.Cells[COL_SENDING].Value.ToString(), out ushortAuxiliaryDummyVar))
            {
                return RowValidation.ERROR;
            }

            // Listening addresses are checked whatever the enabled state is.
            if (!JalvirixKnx.ValidKNXAddresses(tempRow.Cells[COL_LISTENING].Value.ToString()))
            {
                return RowValidation.ERROR;
            }

            if (!JalvirixKnx.IsValidFlag(tempRow.Cells[COL_U].Value.ToString(), "U"))
            {
                return RowValidation.ERROR;
            }

            if (!JalvirixKnx.IsValidFlag(tempRow.Cells[COL_T].Value.ToString(), "T"))
            {
                return RowValidation.ERROR;
            }

            if (!JalvirixKnx.IsValidFlag(tempRow.Cells[COL_RI].Value.ToString(), "Ri"))
            {
                return RowValidation.ERROR;
            }

            if (!JalvirixKnx.IsValidFlag(tempRow.Cells[COL_W].Value.ToString(), "W"))
            {
                return RowValidation.ERROR;
            }

            if (!JalvirixKnx.IsValidFlag(tempRow.Cells[COL_R].Value.ToString(), "R"))
            {
                return RowValidation.ERROR;
            }

            return RowValidation.OK;
        }

        /// <summary>
        /// Builds an object from plain values and appends it to KnxObjects. Callers choose
        /// idxConfig and idxExternal, usually KnxObjects.Count, so that indices stay in sequence.
        /// </summary>
        public void CreateKNXObject(Int32 idxConfig, Int32 idxExternal, String dptString, String description, Boolean U, Boolean T, Boolean Ri, Boolean W, Boolean R, Boolean enabled,
            Int32 priority, Int32 type, Int32 updateGA, String sendingAddress, String listeningAddress, Boolean isFixed, bool isVirtual, bool isGeneral, string allowedValues="", Int32 conversionID= -1, Boolean conversionInverted=false)
        {
            KnxComObject createdObject = new KnxComObject
            {
                Description = description,
                AllowedValues = allowedValues,
                ConfigID = (Int16)idxConfig,
                ExternalID = idxExternal,
                Dpt = JalvirixKnx.ConvertStringToDPTValue(dptString),
                U = U,
                T = T,
                Ri = Ri,
                W = W,
                R = R,
                Enabled = enabled,
                Priority = priority,
                UpdateGA = (Int16) updateGA,
                ListeningGAList = new List<External.GroupAddress>(),
                OperationIDs = new List<ConversionId>(),
                FilterIDs = new List<ConversionId>()
            };

            // -1 means "no operation". Any other value adds exactly one operation reference with
            // the given inversion flag.
            if(conversionID != -1)
            {
                ConversionId newId = new ConversionId();
                newId.ConversionIndex= (Int16)conversionID;
                newId.IsInverted = conversionInverted;
                createdObject.OperationIDs.Add(newId);
            }
            // 255 is the value used when no conversion list is assigned; CreateConversionsTable
            // later replaces it on the enabled copies.
            createdObject.ConversionID = 255;
            createdObject.ConversionID = 255;
            External.GroupAddress sendingGA = new External.GroupAddress();
            UInt16 auxAddress;
            // The conversion result is not checked: AddressString keeps the text exactly as
            // passed, and Address holds whatever the converter outputs.
            JalvirixKnx.ConvertStringToKNXAddress(sendingAddress, out auxAddress);
            sendingGA.Address = auxAddress;
            sendingGA.AddressString = sendingAddress;
            createdObject.SendingGA = sendingGA;
            createdObject.ListeningGAList = new List<External.GroupAddress>();
            // An empty listening string gives an empty list without calling the extractor.
            // Otherwise addresses are split on ','.
            if (listeningAddress != "")
            {
                createdObject.ListeningGAList = JalvirixKnx.ExtractGroupAddress(listeningAddress, ',');
            }
            createdObject.FilterIDs = new List<ConversionId>();
            createdObject.ConversionID = 255;
            createdObject.IsFixed = isFixed;
            createdObject.IsVirtual = isVirtual;
            createdObject.IsGeneral= isGeneral;
            // The object is appended at the end, with no check for a ConfigID that already exists.
            KnxObjects.Add(createdObject);
        }

        /// <summary>
        /// Gives every enabled object the index of its combined filter and operation list, as
        /// returned by JalvirixConversion, which also fills activeConversions. Objects with neither
        /// filters nor operations keep 255. Only EnabledKnxObjects is updated; the matching entries
        /// in KnxObjects keep their previous ConversionID.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (Int32 i = 0; i < EnabledKnxObjects.Count; i++)
            {
                Int32 conversion = 255;
                // The helper is called only when at least one filter or operation is present, so
                // it never registers an empty combination.
                if(EnabledKnxObjects[i].FilterIDs.Count > 0 || EnabledKnxObjects[i].OperationIDs.Count > 0)
                {
                    conversion= JalvirixConversion.CreateConversionList(EnabledKnxObjects[i].FilterIDs, EnabledKnxObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }
                // Each object is replaced by a copy that carries the new ID, rather than being
                // changed in place.
                KnxComObject aux = new KnxComObject(EnabledKnxObjects[i]);
                aux.ConversionID = (Int16)conversion;
                EnabledKnxObjects[i] = aux;
            }
        }

        /// <summary>
        /// Loads the settings and objects from a protocol XML node. IndAddress and the Keys node
        /// with all three attributes must exist, or the reads throw before anything else is set.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node, bool forceExtendedAddressess = false)
        {
            // Parsed as a decimal integer. The text written by GetXMLProtocol uses Int32.ToString,
            // so a round trip keeps the value.
            this.PhysicalAddress = Convert.ToInt32(node.SelectSingleNode("IndAddress").InnerText);
            this.key1 = node.SelectSingleNode("Keys").Attributes["Key1"].Value;
            this.key2 = node.SelectSingleNode("Keys").Attributes["Key2"].Value;
            this.key3 = node.SelectSingleNode("Keys").Attributes["Key3"].Value;
            // An explicit element always wins. If it is missing, forceExtendedAddressess decides;
            // for example, a file without the element loaded with force=true ends up with extended
            // addresses on.
            if(node.SelectSingleNode("UseExtendedAddresses")!=null)
            {
                this.UseExtendedAddresses= Convert.ToBoolean(node.SelectSingleNode("UseExtendedAddresses").InnerText);
            }
            else if (forceExtendedAddressess)
            {
                this.UseExtendedAddresses = true;
            }
            else
            {
                this.UseExtendedAddresses = false;
            }
            // The four function configs are reset and then rebuilt from their child nodes:
            // OperatingMode, TemperatureSensor, FanSpeed and VanePosition.
            this.TempSensorConfig = new QuameTix.Common_classes.Functionallity.Specific.TempSensor();
            this.FanSpeedConfig = new FanSpeed();
            this.VanePositionConfig = new VanePosition();
            this.OperatingModeConfig = new OperatingMode(node.SelectSingleNode("OperatingMode"));
            this.TempSensorConfig = new QuameTix.Common_classes.Functionallity.Specific.TempSensor(node.SelectSingleNode("TemperatureSensor"));
            this.FanSpeedConfig = new FanSpeed(node.SelectSingleNode("FanSpeed"));
            this.VanePositionConfig = new VanePosition(node.SelectSingleNode("VanePosition"));
            XmlNodeList xknxobjects = node.SelectNodes("KNXObject");
            // Objects are appended to the existing list, so KnxObjects should be empty before this
            // call, or earlier entries remain in front of the loaded ones.
            this.ParseKNXObjects(xknxobjects);

            // The DefaultGA node is optional. When present, its handling is left to the
            // ParseDefaultGANode subscriber.
            XmlNode defaultgaNode = node.SelectSingleNode("DefaultGA");
            if (defaultgaNode != null)
            {
                this.ParseDefaultGANode(defaultgaNode, new EventArgs());
            }
        }

        /// <summary>
        /// Checks objects, then associations, then group addresses against the limits, and stops at
        /// the first one exceeded. The counts come from the lists built by the last XBL generation,
        /// so this has to follow CreateInternalXBLNode; otherwise GroupAddresses may be null or out
        /// of date.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (this.MaxObjects != -1 && this.EnabledKnxObjects.Count > this.MaxObjects)
            {
                messageError = "Maximum number of KNX objects exceeded";
                return false;
            }

            if (this.MaxAssociations != -1 && this.Associations.Count > this.MaxAssociations)
            {
                messageError = "Maximum number of KNX associations exceeded";
                return false;
            }

            if (this.MaxGAddress != -1 && this.GroupAddresses.Count > this.MaxGAddress)
            {
                messageError = "Maximum number of KNX GA exceeded";
                return false;
            }
            messageError = "";
            return true;
        }

        /// <summary>
        /// Writes the same elements that ParseProtocolXML reads, in the order IndAddress, Keys,
        /// UseExtendedAddresses, the four function configs, then one element per object. It returns
        /// the node it was given.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement configNode = xDoc.CreateElement("IndAddress");
            configNode.InnerText = this.PhysicalAddress.ToString();
            node.AppendChild(configNode);

            configNode = xDoc.CreateElement("Keys");
            configNode.SetAttribute("Key1", this.key1);
            configNode.SetAttribute("Key2", this.key2);
            configNode.SetAttribute("Key3", this.key3);
            node.AppendChild(configNode);

            configNode = xDoc.CreateElement("UseExtendedAddresses");
            configNode.InnerText = this.UseExtendedAddresses.ToString();
            node.AppendChild(configNode);

            node.AppendChild(this.OperatingModeConfig.ToXML(xDoc));
            node.AppendChild(this.TempSensorConfig.ToXML(xDoc));
            node.AppendChild(this.FanSpeedConfig.ToXML(xDoc));
            node.AppendChild(this.VanePositionConfig.ToXML(xDoc));

            // All objects are written, enabled or not, each through its own ToXML.
            foreach (KnxComObject item in this.KnxObjects)
            {
                node.AppendChild(item.ToXML(xDoc));
            }

            return node;
        }

        /// <summary>
        /// Builds one object per node and appends it to KnxObjects, without clearing the list
        /// first.
        /// </summary>
        internal void ParseKNXObjects(XmlNodeList _objects)
        {
            foreach (XmlNode _node in _objects)
            {
                KnxObjects.Add(new KnxComObject(_node));
            }
        }

        /// <summary>
        /// Serialises the object at position i of KnxObjects into a KNXObject element. Both the ID
        /// attribute and IdxConfig hold ConfigID.
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            XmlElement xknxobject = xDoc.CreateElement("KNXObject");
            // i is a position in KnxObjects, not a ConfigID; after ReorderIdxConfigs the two
            // match.
            xknxobject.SetAttribute("ID", this.KnxObjects[i].ConfigID.ToString());

            XmlElement configNode = xDoc.CreateElement("Description");
            configNode.InnerText = this.KnxObjects[i].Description;
            xknxobject.AppendChild(configNode);

            configNode = xDoc.CreateElement("AllowedValues");
            configNode.InnerText = this.KnxObjects[i].AllowedValues;
            xknxobject.AppendChild(configNode);

            configNode = xDoc.CreateElement("Active");
            configNode.InnerText = this.KnxObjects[i].Enabled.ToString();
            xknxobject.AppendChild(configNode);

            configNode = xDoc.CreateElement("DPT");
            configNode.SetAttribute("Value", this.KnxObjects[i].Dpt.Value.ToString());
            xknxobject.AppendChild(configNode);

            configNode = xDoc.CreateElement("SendingAddress");
            configNode.SetAttribute("Value", this.KnxObjects[i].SendingGA.Address.ToString());
            configNode.SetAttribute("String", this.KnxObjects[i].SendingGA.AddressString);
            xknxobject.AppendChild(configNode);

            configNode = xDoc.CreateElement("ListeningAddresses");
            foreach (External.GroupAddress ga in this.KnxObjects[i].ListeningGAList)
            {
                XmlElement listenNode = xDoc.CreateElement("Address");
                listenNode.SetAttribute("Value", ga.Address.ToString());
                listenNode.SetAttribute("String", ga.AddressString);
                configNode.AppendChild(listenNode);
            }
            xknxobject.AppendChild(configNode);

            configNode = xDoc.CreateElement("Flags");
            configNode.SetAttribute("U", this.KnxObjects[i].U.ToString());
            configNode.SetAttribute("T", this.KnxObjects[i].T.ToString());
            configNode.SetAttribute("Ri", this.KnxObjects[i].Ri.ToString());
            configNode.SetAttribute("W", this.KnxObjects[i].W.ToString());
            configNode.SetAttribute("R", this.KnxObjects[i].R.ToString());
            xknxobject.AppendChild(configNode);

            configNode = xDoc.CreateElement("Priority");
            configNode.InnerText = this.KnxObjects[i].Priority.ToString();
            xknxobject.AppendChild(configNode);

            configNode = xDoc.CreateElement("UpdateGA");
            configNode.InnerText = this.KnxObjects[i].UpdateGA.ToString();
            xknxobject.AppendChild(configNode);

            configNode = xDoc.CreateElement("IdxExternal");
            configNode.InnerText = this.KnxObjects[i].ExternalID.ToString();
            xknxobject.AppendChild(configNode);

            configNode = xDoc.CreateElement("IdxConfig");
            configNode.InnerText = this.KnxObjects[i].ConfigID.ToString();
            xknxobject.AppendChild(configNode);

            // Operations become "index,inverted" pairs joined by ';', with inverted written as 1
            // or 0. For example, [(2, not inverted), (5, inverted)] becomes "2,0;5,1", and an
            // empty list gives empty text.
            configNode = xDoc.CreateElement("IdxOperations");
            String conversions = "";
            for (Int32 idConv = 0; idConv < this.KnxObjects[i].OperationIDs.Count; idConv++)
            {
                conversions += this.KnxObjects[i].OperationIDs[idConv].ConversionIndex.ToString();
                if (this.KnxObjects[i].OperationIDs[idConv].IsInverted)
                {
                    conversions += ",1";
                }
                else
                {
                    conversions += ",0";
                }
                if (idConv != this.KnxObjects[i].OperationIDs.Count - 1)
                {
                    conversions += ";";
                }
            }
            configNode.InnerText = conversions;
            xknxobject.AppendChild(configNode);

            // Filters use the same "index,flag;index,flag" format as the operations above.
            configNode = xDoc.CreateElement("IdxFilters");
            conversions = "";
            for (Int32 idConv = 0; idConv < this.KnxObjects[i].FilterIDs.Count; idConv++)
            {
                conversions += this.KnxObjects[i].FilterIDs[idConv].ConversionIndex.ToString();
                if (this.KnxObjects[i].FilterIDs[idConv].IsInverted)
                {
                    conversions += ",1";
                }
                else
                {
                    conversions += ",0";
                }
                if (idConv != this.KnxObjects[i].FilterIDs.Count - 1)
                {
                    conversions += ";";
                }
            }
            configNode.InnerText = conversions;

            xknxobject.AppendChild(configNode);

            // The Virtual element packs three booleans as attributes: Status is IsVirtual, Fixed
            // is IsFixed, and General is IsGeneral.
            configNode = xDoc.CreateElement("Virtual");
            configNode.SetAttribute("Status", KnxObjects[i].IsVirtual.ToString());
            configNode.SetAttribute("Fixed", KnxObjects[i].IsFixed.ToString());
            configNode.SetAttribute("General", KnxObjects[i].IsGeneral.ToString());
            xknxobject.AppendChild(configNode);
            return xknxobject;
        }

        /// <summary>
        /// Derives the group address and association limits from MaxObjects. For example,
        /// MaxObjects 100 gives 100 addresses and 200 associations, and MaxObjects -1 leaves both
        /// unlimited.
        /// </summary>
        internal void UpdateProjectLicense()
        {
            this.MaxGAddress = -1;
            this.MaxAssociations = -1;
            if (this.MaxObjects != -1)
            {
                this.MaxGAddress = this.MaxObjects;
                // MaxAssociations is 2 times MaxObjects becouse a single objet can listen and send to same GA and create unused GA
                this.MaxAssociations = this.MaxObjects * 2;
            }
        }

        /// <summary>
        /// Writes an edited grid row back over the object at position indexChanged in KnxObjects.
        /// Here indexChanged is a list position, while in CheckThisRow it is a column index.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int indexChanged)
        {
            // The grid shows 1-based indices, so the config id cell "7" stores ConfigID 6.
            Int32 rowIndex = Convert.ToInt32(tempDataRow.Cells[COL_CONFIGID].Value.ToString()) - 1;
            KnxComObject dummyObject = new KnxComObject(this.KnxObjects[indexChanged])
            {
                ConfigID = (Int16)rowIndex,
                Enabled = Convert.ToBoolean(tempDataRow.Cells[COL_ENABLED].Value)
            };
            // Null description or allowed-values cells are stored as empty strings, while the DPT
            // and priority cells must be non-null because they are read with ToString.
            if(tempDataRow.Cells[COL_DESCRIPTION].Value==null)
            {
                dummyObject.Description = "";
            }
            else
            {
                dummyObject.Description = tempDataRow.Cells[COL_DESCRIPTION].Value.ToString();
            }
            if (tempDataRow.Cells[COL_VALUES].Value == null)
            {
                dummyObject.AllowedValues = "";
            }
            else
            {
                dummyObject.AllowedValues = tempDataRow.Cells[COL_VALUES].Value.ToString();
            }
            // The DPT combo text is converted back to a DPT value through JalvirixKnx.
            dummyObject.Dpt = JalvirixKnx.ConvertStringToDPTValue(tempDataRow.Cells[COL_DPT].Value.ToString());
            String dummyAddress = "";
            if (tempDataRow.Cells[COL_SENDING].Value != null)
            {
                dummyAddress = tempDataRow.Cells[COL_SENDING].Value.ToString();
            }
            // Empty text is kept as the address string, and Address holds whatever the converter
            // outputs for it.
            dummyObject.SendingGA.AddressString = dummyAddress;
            UInt16 auxAddress;
            JalvirixKnx.ConvertStringToKNXAddress(dummyAddress, out auxAddress);
            dummyObject.SendingGA.Address = auxAddress;
            dummyObject.SendingGA.AddressString = dummyAddress;
            dummyAddress = "";
            if (tempDataRow.Cells[COL_LISTENING].Value != null)
            {
                dummyAddress = tempDataRow.Cells[COL_LISTENING].Value.ToString();
            }
            // Unlike CreateKNXObject, an empty listening cell is still passed to the extractor.
            dummyObject.ListeningGAList = JalvirixKnx.ExtractGroupAddress(dummyAddress, ',');
            // A flag is set only when the cell text is exactly its letter. The "  " placeholder or
            // any other text means the flag is off.
            dummyObject.U = ((String)tempDataRow.Cells[COL_U].Value == "U");
            dummyObject.T = ((String)tempDataRow.Cells[COL_T].Value == "T");
            dummyObject.Ri = ((String)tempDataRow.Cells[COL_RI].Value == "Ri");
            dummyObject.W = ((String)tempDataRow.Cells[COL_W].Value == "W");
            dummyObject.R = ((String)tempDataRow.Cells[COL_R].Value == "R");
            // GetPriorityFromString returns -1 for unknown text, and CheckAllowedValue rejects
            // that case before it is saved.
            dummyObject.Priority = JalvirixKnx.GetPriorityFromString(tempDataRow.Cells[COL_PRIORITY].Value.ToString());
            this.KnxObjects[indexChanged] = dummyObject;
        }


        /// <summary>
        /// Builds the KNX container node (id 4) with child nodes in a fixed order: address 6, keys
        /// 7, interface 8, group addresses 9, com objects, associations 10 and config 12. Any
        /// exception is logged and returns false with a resource message and a null node.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            messageError = "";
            try
            {
                // Multi-byte fields in this class all go through XBLParser.ReverseBytes before
                // BitConverter, so they share one byte order.
                XblNode addressIntNode = new XblNode(6, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)this.PhysicalAddress)), false);
                Byte[] keyArray = new Byte[12];
                // Key1 fills bytes 0–3, Key2 bytes 4–7 and Key3 bytes 8–11. Bytes beyond the
                // fourth in any key are dropped.
                Buffer.BlockCopy(System.Text.Encoding.UTF8.GetBytes(key1), 0, keyArray, 0, 4);
                Buffer.BlockCopy(System.Text.Encoding.UTF8.GetBytes(key2), 0, keyArray, 4, 4);
                Buffer.BlockCopy(System.Text.Encoding.UTF8.GetBytes(key3), 0, keyArray, 8, 4);
                // The 12-byte key block is stored as a leaf node with id 7.
                XblNode bridgeInfoNode = new XblNode(7, (UInt32)keyArray.Length, keyArray, false);
                XblNode binaryInterfaceNode = this.CreateInterfaceObjectsNode();

                // The group address node must be built before the associations node, because
                // mounting the associations looks up positions in the freshly mounted
                // GroupAddresses.
                XblNode groupAddressNode = this.CreateGroupAddressesNode();
                XblNode comObjectNode = JalvirixKnx.CreateComObjectsNode(this.EnabledKnxObjects);
                XblNode associationsNode = this.CreateKnxAssociationsNode();
                XblNode configNode = this.CreateKNXConfigNode();
                // Created with no data and marked as a container, so its length comes from its
                // children.
                internalNode = new XblNode(4, 0, null, true);
                internalNode.Items.Add(addressIntNode);
                internalNode.Items.Add(bridgeInfoNode);
                internalNode.Items.Add(binaryInterfaceNode);
                internalNode.Items.Add(groupAddressNode);
                internalNode.Items.Add(comObjectNode);
                internalNode.Items.Add(associationsNode);
                internalNode.Items.Add(configNode);

                // Runs after every child has been added, so the container's length and data
                // include all seven children.
                XBLParser.UpdateNodeLenghtAndData(ref internalNode);
                return true;
            }
            catch (Exception e)
            {
                // The exception is logged, and the caller only sees the generic resource message.
                SessionLog.WriteError(e);
                internalNode = null;
                messageError = QuameTix.Properties.Resources.error_createInternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Returns false when the list is null or when no object has Enabled set.
        /// </summary>
        internal bool CheckMinimumObjectEnabled()
        {
            if (this.KnxObjects != null)
            {
                if (this.KnxObjects.Exists(x => x.Enabled))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds config node 12, which holds an array with one entry per enabled object. Each
        /// entry contains the DPT (id 1, 2 bytes), UpdateGA (id 2, 2 bytes), the external id bytes
        /// (id 3) and the conversion id (id 4, 1 byte).
        /// </summary>
        private XblNode CreateKNXConfigNode()
        {
            Byte[] data = new Byte[2];
            XblNode configNode = new XblNode(12, 0, null, true);
            // The array is sized to the enabled count, and entry i lines up with object i of
            // EnabledKnxObjects, the same numbering the associations use.
            XblArray objectArray = new XblArray(1, 0, null, true, this.EnabledKnxObjects.Count);
            for (Int32 i = 0; i < this.EnabledKnxObjects.Count; i++)
            {
                objectArray.Items[i] = new List<XblElement>();

                data = new Byte[2];
                // Only the first two bytes of the converted DPT value are copied into the 2-byte
                // buffer.
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(this.EnabledKnxObjects[i].Dpt.Value)), 0, data, 0, 2);
                XblNode dptNode = new XblNode(1, (UInt32)data.Length, data, false);
                objectArray.Items[i].Add(dptNode);

                data = new Byte[2];
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)this.EnabledKnxObjects[i].UpdateGA)), 0, data, 0, 2);
                XblNode updateNode = new XblNode(2, (UInt32)data.Length, data, false);
                objectArray.Items[i].Add(updateNode);

                // The length of the external id field depends on JalvirixBinaryOps and the
                // object's UseLinkTables setting, so the node length is taken from the returned
                // array.
                data = JalvirixBinaryOps.GetExternalIdBytes(this.EnabledKnxObjects[i].ExternalID, this.EnabledKnxObjects[i].UseLinkTables);
                XblNode extIdxNode = new XblNode(3, (UInt32)data.Length, data, false);
                objectArray.Items[i].Add(extIdxNode);

                // Only the low byte of ConversionID is kept, so 255 gives 0xFF; values above 255
                // would lose their high byte.
                data = new Byte[1];
                data[0] = BitConverter.GetBytes(this.EnabledKnxObjects[i].ConversionID)[0];
                XblNode conversionNode = new XblNode(4, 1, data, false);
                objectArray.Items[i].Add(conversionNode);

                // The array's length and data are updated after each entry is complete, so entry i
                // is measured with all four of its children.
                XBLParser.UpdateArrayLenghtAndData(ref objectArray, i);
            }
            configNode.Items.Add(objectArray);
            XBLParser.UpdateNodeLenghtAndData(ref configNode);
            return configNode;
        }

        /// <summary>
        /// Renumbers every object so that ConfigID and ExternalID equal its position. For example,
        /// after the middle one of three objects is removed, the remaining ConfigIDs 0 and 2 become
        /// 0 and 1.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (Int32 i = 0; i < this.KnxObjects.Count; i++)
            {
                KnxComObject newObj = new KnxComObject(this.KnxObjects[i]);
                newObj.ConfigID = (Int16)i;
                newObj.ExternalID = (Int16)i;
                this.KnxObjects[i] = newObj;
            }
        }

        /// <summary>
        /// Mounts the associations and packs them into node 10: a 2-byte count, then 4 bytes per
        /// association (address index, then object index). For example, 3 associations give 2 + 12
        /// = 14 bytes, with association i at offsets 2 + 4i and 4 + 4i.
        /// </summary>
        public XblNode CreateKnxAssociationsNode()
        {
            this.MountAssociationsObject();
            // Two bytes for the count plus four per association; both index fields are written as
            // 16-bit values.
            Byte[] data = new Byte[2 + this.Associations.Count * 4];
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)this.Associations.Count)), 0, data, 0, 2);
            for (Int32 i = 0; i < this.Associations.Count; i++)
            {
                // Each index is cast to UInt16 and byte-reversed the same way as the count.
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)this.Associations[i].AddressIndex)), 0, data, 2 + i * 4, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)this.Associations[i].GroupObjectIndex)), 0, data, 4 + i * 4, 2);
            }
            return new XblNode(10, (UInt32)data.Length, data, false);
        }

        /// <summary>
        /// Rebuilds Associations from the enabled objects: one link for each sending address and
        /// one for each listening address. Object numbers are positions in EnabledKnxObjects, so
        /// GroupAddresses must already be mounted from the same list.
        /// </summary>
        public void MountAssociationsObject()
        {
            Associations = new List<Association>();
            for (Int32 i = 0; i < this.EnabledKnxObjects.Count; i++)
            {
                // The sending address is always linked, even when it is zero or empty.
                this.CreateAssociation((Int16)i, this.EnabledKnxObjects[i].SendingGA.Address);
                foreach (External.GroupAddress _group in this.EnabledKnxObjects[i].ListeningGAList)
                {
                    this.CreateAssociation((Int16)i, _group.Address);
                }
            }
        }

        /// <summary>
        /// Adds one (address index, object index) pair, both 1-based. For example, an address found
        /// at position 2 of GroupAddresses for object 0 gives (3, 1). An identical pair already in
        /// the list is not added again.
        /// </summary>
        private void CreateAssociation(Int16 configID, UInt16 address)
        {
            Int16 idxInGA = 0;
            // The lookup uses the sorted list from MountGroupAddressesObject, so the stored index
            // depends on address order, not on object order.
            idxInGA = (Int16)this.GroupAddresses.FindIndex(x => x.Address == address);
            Association asc = new Association
            {
                AddressIndex = (Int16)(idxInGA + 1),
                GroupObjectIndex = (Int16)(configID + 1)
            };
            // Duplicates come up when an object listens on its own sending address; this check
            // keeps a single link for that case.
            if (!this.Associations.Exists(x => x.AddressIndex == asc.AddressIndex && x.GroupObjectIndex == asc.GroupObjectIndex))
            {
                this.Associations.Add(asc);
            }
        }

        /// <summary>
        /// Mounts the group addresses and packs them into node 9: a 2-byte count followed by 2
        /// bytes per address in ascending order. For example, 4 addresses give 10 bytes.
        /// </summary>
        private XblNode CreateGroupAddressesNode()
        {
            this.MountGroupAddressesObject();
            // The buffer holds the count plus one 16-bit slot per address.
            Byte[] data = new Byte[2 + (GroupAddresses.Count) * 2];
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)GroupAddresses.Count)), 0, data, 0, 2);
            for (Int32 i = 0; i < GroupAddresses.Count; i++)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(GroupAddresses[i].Address)), 0, data, 2 + i * 2, 2);
            }
            return new XblNode(9, (uint)data.Length, data, false);
        }

        /// <summary>
        /// Removes filter and operation references whose index is no longer inside the given lists.
        /// For example, with 3 filters, the references 0, 4 and 2 become 0 and 2. With an empty
        /// list, Count - 1 is -1, so every reference is removed.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for(Int32 i=0; i<KnxObjects.Count; i++)
            {
                KnxComObject aux = new KnxComObject(KnxObjects[i]);
                // The loop runs backwards, so RemoveAt never shifts an entry that has not been
                // checked yet.
                for (Int32 j = aux.FilterIDs.Count; j > 0; j--)
                {
                    if (aux.FilterIDs[j-1].ConversionIndex > mFilters.Count - 1)
                    {
                        aux.FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (Int32 j = aux.OperationIDs.Count; j > 0; j--)
                {
                    if (aux.OperationIDs[j-1].ConversionIndex > mOperations.Count - 1)
                    {
                        aux.OperationIDs.RemoveAt(j - 1);
                    }
                }
                KnxObjects[i] = aux;
            }
        }

        /// <summary>
        /// Collects the sending and listening addresses of the enabled objects, keeping only the
        /// first object seen for each numeric address, including its AddressString. The result is
        /// sorted ascending by Address, and association indices are positions in this order.
        /// </summary>
        public void MountGroupAddressesObject()
        {
            List<GroupAddress> auxGAList = new List<GroupAddress>();
            foreach (KnxComObject knxObject in EnabledKnxObjects)
            {
                // Duplicates are detected by numeric Address only, so two different spellings of
                // the same address count as one.
                if (!auxGAList.Exists((GroupAddress x) => x.Address == knxObject.SendingGA.Address))
                {
                    auxGAList.Add(knxObject.SendingGA);
                }

                foreach (GroupAddress ga in knxObject.ListeningGAList)
                {
                    if (!auxGAList.Exists((GroupAddress x) => x.Address == ga.Address))
                    {
                        auxGAList.Add(ga);
                    }
                }
            }

            // OrderBy keeps the first-seen order for equal keys, but duplicates are already
            // removed, so the order is strictly ascending.
            GroupAddresses = auxGAList.OrderBy(o => o.Address).ToList();
        }

        private XblNode CreateInterfaceObjectsNode()
        {
            XblNode interfaceNode = new XblNode(8, 0, null, true);
            XblNode manufIdNode = new XblNode(1, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)ManufacturerID)), false);
            XblNode orderInfoNode = new XblNode(2, 10, orderInfo, false);
            XblNode appVersionNode = new XblNode(3, 5, applicationVersion, false);
            XblNode intVersionNode = new XblNode(4, 5, interfaceVersion, false);
            interfaceNode.Items.Add(manufIdNode);
            interfaceNode.Items.Add(orderInfoNode);
            interfaceNode.Items.Add(appVersionNode);
            interfaceNode.Items.Add(intVersionNode);
            XBLParser.UpdateNodeLenghtAndData(ref interfaceNode);
            return interfaceNode;
        }

        /// <summary>
        /// Row content comes from the object's own GenerateRowHvac, which also receives the
        /// auto-enumeration handler.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, Int32 i)
        {
            this.KnxObjects[i].GenerateRowHvac(row, AutoEnumKNXGroupAddress);
        }

        /// <summary>
        /// Mounts the group addresses and then the associations (the associations depend on them)
        /// and checks the limits in that order: addresses, associations, objects. The error message
        /// is the resource text followed by the limit, for example the maxGA text plus "100".
        /// </summary>
        internal bool CheckLicense(out String errorMessage)
        {
            // Unlike CheckObjectsAfterXblActions, this method rebuilds both lists from the current
            // EnabledKnxObjects before counting.
            this.MountGroupAddressesObject();
            if (this.MaxGAddress != -1 && this.GroupAddresses.Count > this.MaxGAddress)
            {
                errorMessage = QuameTix.Properties.Resources.error_maxGA + MaxGAddress.ToString();
                return false;
            }
            // Must come after MountGroupAddressesObject so the association indices refer to the
            // list just built.
            this.MountAssociationsObject();
            if (this.MaxAssociations != -1 && this.Associations.Count > this.MaxAssociations)
            {
                errorMessage = QuameTix.Properties.Resources.error_maxAssociations + MaxAssociations.ToString();
                return false;
            }
            if (this.MaxObjects != -1 && this.EnabledKnxObjects.Count > this.MaxObjects)
            {
                errorMessage = QuameTix.Properties.Resources.error_maxObjects + MaxObjects.ToString();
                return false;
            }
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Returns "0" when the object passes. Otherwise it returns the resource string for the
        /// first failed rule and sets firstError to its ConfigID. firstError is overwritten on
        /// every failure, so callers that need the first bad object must stop at the first result
        /// that is not "0".
        /// </summary>
        internal string CheckProjectObjects(KnxComObject checkObject, ref Int32 firstError)
        {
            if (!checkObject.U && !checkObject.T && !checkObject.W && !checkObject.R && !checkObject.Ri)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_knxFlag;
            }

            if (checkObject.ListeningGAList.Count > 0 && !checkObject.W && !checkObject.U)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_UWflagListeningAddr;
            }

            // A sending address of 0, including one that did not parse, fails this rule.
            if (checkObject.SendingGA.Address <= 0)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_sendingAddr;
            }

            // Addresses from 32768 up, such as 32768 itself, are accepted only when extended
            // addresses are on.
            if (checkObject.SendingGA.Address > 32767 && !UseExtendedAddresses)
            {
                firstError = checkObject.ConfigID;
                return Resources.error_sendingAddr;
            }

            return "0";
        }

        /// <summary>
        /// Gives sequential sending addresses to the selected cells in row order, starting at
        /// startIndex and stepping by increment. For example, start 2049 with step 1 over three
        /// cells gives 2049, 2050 and 2051. It returns false, with nothing changed, if any selected
        /// cell is outside the sending column.
        /// </summary>
        internal bool AutoEnumGroupAddresses(int startIndex, Int32 increment, Int32 level, DataGridViewSelectedCellCollection cellCollection, int colOffset)
        {
            List<DataGridViewCell> cells = new List<DataGridViewCell>();
            Int32 newAddress;

            //Check if enum location is rigth
            foreach (DataGridViewCell cell in cellCollection)
            {
                // The whole selection is checked before any change, so a mixed selection leaves
                // every object unchanged.
                if (cell.ColumnIndex != this.COL_SENDING)
                {
                    return false;
                }
                cells.Add(cell);
            }

            // Selection order depends on how the user clicked, so sorting by row index makes the
            // numbering follow the visible rows.
            cells = cells.OrderBy(x => x.RowIndex).ToList();
            newAddress = startIndex;
            for (int i = 0; i < cells.Count; i++)
            {
                // Column 0 holds the 1-based ConfigID, which is used as the position in
                // KnxObjects; this relies on ConfigIDs matching list positions.
                Int32 idxConfig = Convert.ToInt32(cells[i].OwningRow.Cells[0].Value) - 1;
                KnxComObject auxObject = new KnxComObject(KnxObjects[idxConfig]);
                GroupAddress sendGa = new GroupAddress();
                // The cast keeps only the low 16 bits, so 65536 becomes 0, while the string is
                // built from the uncast number.
                sendGa.Address = (UInt16)newAddress;
                sendGa.AddressString = JalvirixKnx.ConvertKNXAddressToString(newAddress, level, false);
                auxObject.SendingGA = sendGa;
                KnxObjects[idxConfig] = auxObject;
                CellModificationModel cellModification = new CellModificationModel();
                cellModification.ColIndex = COL_SENDING;
                cellModification.NewValue = auxObject.SendingGA.AddressString;
                cellModification.ObjIndex = -1;
                cellModification.RowIndex = cells[i].RowIndex;
                // The grid is updated through the event and not directly. ObjIndex -1 is passed,
                // and the row index identifies the cell.
                UpdateObjectInDataGridView(cellModification, new EventArgs());
                newAddress += increment;
            }

            return true;
        }

        public override string GetTabName()
        {
            return this._myTabName;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Validates an edited row and keeps the flag rules consistent. Here indexChanged is the
        /// column that was edited. isCorrect is only ever set to false, so the caller must set it
        /// to true beforehand. Flag cells end up read-only, so they change only through
        /// GetNextFlagValue.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            dataGridViewRow.Cells[COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[COL_ENABLED].ReadOnly = false;
            String sendingGa = "";
            if (dataGridViewRow.Cells[COL_SENDING].Value != null)
            {
                sendingGa = (String)dataGridViewRow.Cells[COL_SENDING].Value;
            }
            // An empty sending address is allowed here; only non-empty text must parse.
            UInt16 dummyAddress = 0;
            if (!String.IsNullOrEmpty(sendingGa))
            {
                if (!JalvirixKnx.ConvertStringToKNXAddress(sendingGa, out dummyAddress))
                {
                    isCorrect = false;
                }
            }
            String listeningGaList = "";
            if (dataGridViewRow.Cells[COL_LISTENING].Value != null)
            {
                listeningGaList = (String)dataGridViewRow.Cells[COL_LISTENING].Value;
            }
            // The flag rules below run only when the listening addresses are valid.
            if (!JalvirixKnx.CheckKNXAddresses(listeningGaList))
            {
                isCorrect = false;
            }
            else
            {
                // Two spaces mark a cleared flag. Clearing U also clears Ri.
                if (indexChanged == COL_U)
                {
                    if (dataGridViewRow.Cells[COL_U].Value.ToString() == "  ")
                    {
                        dataGridViewRow.Cells[COL_RI].Value = "  ";
                    }
                }
                // Setting Ri clears R and forces U on, so Ri never appears without U or together
                // with R.
                if (indexChanged == COL_RI)
                {
                    if (dataGridViewRow.Cells[COL_RI].Value.ToString() != "  ")
                    {
                        dataGridViewRow.Cells[COL_R].Value = "  ";
                        dataGridViewRow.Cells[COL_U].Value = "U";

                    }
                }
                // Setting R clears Ri, which keeps R and Ri apart from the other direction as
                // well.
                if (indexChanged == COL_R)
                {
                    if (dataGridViewRow.Cells[COL_R].Value.ToString() == "R")
                    {
                        dataGridViewRow.Cells[COL_RI].Value = "  ";
                    }
                }

            }
            // Flag cells are locked again after every check, whatever was edited.
            dataGridViewRow.Cells[COL_R].ReadOnly = true;
            dataGridViewRow.Cells[COL_W].ReadOnly = true;
            dataGridViewRow.Cells[COL_RI].ReadOnly = true;
            dataGridViewRow.Cells[COL_T].ReadOnly = true;
            dataGridViewRow.Cells[COL_U].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Every column allows multi-selection.
        /// </summary>
        internal Boolean CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Shifts the ConfigID and ExternalID of every object after position offset by increment,
        /// leaving offset itself unchanged. For example, offset 2 with increment 1 on five objects
        /// turns the IDs of positions 3 and 4 into 4 and 5. A negative increment shifts them down.
        /// </summary>
        internal void IncrementIdxConfig(Int32 offset, int increment=1)
        {
            for (Int32 i = offset+1; i < this.KnxObjects.Count; i++)
            {
                Int32 newindex = this.KnxObjects[i].ConfigID + increment;
                KnxComObject newObj = new KnxComObject(this.KnxObjects[i])
                {
                    ConfigID = (Int16)newindex,
                    ExternalID = (Int16)newindex
                };
                this.KnxObjects[i] = newObj;
            }
        }

        /// <summary>
        /// Builds a new object from a grid row whose KNX columns start offsetColumn cells later,
        /// with ConfigID and ExternalID both set to offsetCfgId. isError marks the result as fixed
        /// and virtual. UpdateGA is always 0.
        /// </summary>
        internal KnxComObject ExtractObjectInfoFromRow(DataGridViewRow row,Int32 offsetColumn = 0, Int32 offsetCfgId = 0, Boolean isError=false)
        {
            KnxComObject tempObj = new KnxComObject();
            String empty = "";
            // Null description and allowed-values cells become empty strings; the DPT and priority
            // cells must be non-null.
            if (row.Cells[COL_DESCRIPTION + offsetColumn].Value == null)
            {
                tempObj.Description = empty;
            }
            else
            {
                tempObj.Description = row.Cells[COL_DESCRIPTION + offsetColumn].Value.ToString();
            }
            empty = "";
            if (row.Cells[COL_VALUES + offsetColumn].Value == null)
            {
                tempObj.AllowedValues = empty;
            }
            else
            {
                tempObj.AllowedValues = row.Cells[COL_VALUES + offsetColumn].Value.ToString();
            }
            tempObj.ConfigID = (Int16)offsetCfgId;
            tempObj.ExternalID = tempObj.ConfigID;
            // Both the DPT and priority cells are read as text and converted through JalvirixKnx.
            tempObj.Dpt = JalvirixKnx.ConvertStringToDPTValue(row.Cells[COL_DPT + offsetColumn].Value.ToString());
            empty = "";
            if (row.Cells[COL_SENDING + offsetColumn].Value != null)
            {
                empty = row.Cells[COL_SENDING + offsetColumn].Value.ToString();
            }
            UInt16 dummyAddress = 0;
            JalvirixKnx.ConvertStringToKNXAddress(empty, out dummyAddress);
            tempObj.SendingGA.Address = dummyAddress;
            tempObj.SendingGA.AddressString = empty;
            empty = "";
            if (row.Cells[COL_LISTENING + offsetColumn].Value != null)
            {
                empty = row.Cells[COL_LISTENING + offsetColumn].Value.ToString();
            }
            tempObj.ListeningGAList = JalvirixKnx.ExtractGroupAddress(empty, ',');
            // Flag cells are cast to String, so they must hold text or null; null or "  " means
            // the flag is off.
            tempObj.U = ((String)row.Cells[COL_U + offsetColumn].Value == "U");
            tempObj.T = ((String)row.Cells[COL_T + offsetColumn].Value == "T");
            tempObj.Ri = ((String)row.Cells[COL_RI + offsetColumn].Value == "Ri");
            tempObj.W = ((String)row.Cells[COL_W + offsetColumn].Value == "W");
            tempObj.R = ((String)row.Cells[COL_R + offsetColumn].Value == "R");
            // Enabled is set only when the cell holds the text "True". A cell holding a Boolean
            // value would fail the String cast.
            tempObj.Enabled = ((String)row.Cells[COL_ENABLED + offsetColumn].Value == "True");
            tempObj.UpdateGA = 0;
            tempObj.Priority = JalvirixKnx.GetPriorityFromString(row.Cells[COL_PRIORITY + offsetColumn].Value.ToString());
            // Rows marked as errors become fixed virtual objects; all others are editable.
            if (isError)
            {
                tempObj.IsFixed = true;
                tempObj.IsVirtual = true;
            }
            else
            {
                tempObj.IsFixed = false;
                tempObj.IsVirtual = false;
            }
            return tempObj;
        }

        /// <summary>
        /// Writing is allowed exactly when the W flag of the object at that list position is set.
        /// </summary>
        public override Boolean GetWriteEnabled(Int32 index)
        {
            if (!KnxObjects[index].W)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Cycles a flag cell: any value other than "  " becomes "  ", and "  " becomes the letter
        /// of its column. For example, "  " in the Ri column returns "Ri". Columns without a flag
        /// always get "  ".
        /// </summary>
        internal string GetNextFlagValue(string actualValue, Int32 flagIndex)
        {
            if (actualValue != "  ")
            {
                return "  ";
            }
            else
            {
                if (flagIndex == COL_U)
                {
                    return "U";
                }
                else if (flagIndex == COL_R)
                {
                    return "R";
                }
                else if (flagIndex == COL_RI)
                {
                    return "Ri";
                }
                else if (flagIndex == COL_W)
                {
                    return "W";
                }
                else if (flagIndex == COL_T)
                {
                    return "T";
                }
                else
                {
                    return "  ";
                }
            }
        }

        /// <summary>
        /// Appends the visible column indices, shifted by offset. Enabled, allowed values and
        /// priority are left out, and R is added before W even though W comes first in the grid.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(COL_CONFIGID + offset);
            visibleCols.Add(COL_DESCRIPTION + offset);
            visibleCols.Add(COL_DPT + offset);
            visibleCols.Add(COL_SENDING + offset);
            visibleCols.Add(COL_LISTENING + offset);
            visibleCols.Add(COL_U + offset);
            visibleCols.Add(COL_T + offset);
            visibleCols.Add(COL_RI + offset);
            visibleCols.Add(COL_R + offset);
            visibleCols.Add(COL_W + offset);
        }

        /// <summary>
        /// No check is done here; every value is accepted.
        /// </summary>
        internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Only the config id column sorts as a number; the others use the grid's default sorting.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            return index == _COL_CONFIGID;
        }

        /// <summary>
        /// Validates a single cell value by column. The generic invalid-value message is kept
        /// except for sending and listening, which have their own messages. Flag, sending,
        /// listening and priority values are cast to String, so they must be text or null.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args=null)
        {
            // Set first, so every return path leaves a message, even on success.
            errorMessage = QuameTix.Properties.Resources.error_invalidValue;
            switch (columnIndex)
            {
                case _COL_ENABLED:
                    Boolean booleanOutput;
                    List<Type> allowedTypes = new List<Type> { typeof(String), typeof(Boolean) };
                    if (TypeUtils.CheckBoolean(value, out booleanOutput, allowedTypes))
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    else
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                // An empty or null sending address is accepted, matching CheckThisRow, while
                // non-empty text must parse as a KNX address.
                case _COL_SENDING:
                    UInt16 uint16Auxiliar;
                    // Null and empty are checked first, so the converter only sees non-empty
                    // strings.
                    if (String.IsNullOrEmpty((String)value) || JalvirixKnx.ConvertStringToKNXAddress((String)value, out uint16Auxiliar))
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    errorMessage = Properties.Resources.col_error_KNXSending;
                    error = RowValidation.ERROR_FORMAT;
                    return false;
                // Listening text is checked as a whole list by ValidKNXAddresses.
                case _COL_LISTENING:
                    if (JalvirixKnx.ValidKNXAddresses((String)value))
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    errorMessage = Properties.Resources.col_error_KNXListening;
                    error = RowValidation.ERROR_FORMAT;
                    return false;
                case _COL_U:
                    if (JalvirixKnx.IsValidFlag((String)value, "U"))
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    else
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                case _COL_T:
                    if (JalvirixKnx.IsValidFlag((String)value, "T"))
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    else
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                case _COL_RI:
                    if (JalvirixKnx.IsValidFlag((String)value, "Ri"))
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    else
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                case _COL_W:
                    if (JalvirixKnx.IsValidFlag((String)value, "W"))
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    else
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                case _COL_R:
                    if (JalvirixKnx.IsValidFlag((String)value, "R"))
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    else
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                // GetPriorityFromString returns -1 for unknown text, and that is the only value
                // rejected.
                case _COL_PRIORITY:
                    if (JalvirixKnx.GetPriorityFromString((String)value) != -1)
                    {
                        error = RowValidation.OK;
                        return true;
                    }
                    error = RowValidation.ERROR_FORMAT;
                    return false;
                //These indexes allow any changes
                case _COL_CONFIGID:
                case _COL_DESCRIPTION:
                case _COL_DPT:
                case _COL_VALUES:
                    error = RowValidation.OK;
                    return true;
                // Any column index outside 0–12 is reported as a format error.
                default:
                    error = RowValidation.ERROR_FORMAT;
                    return false;
            }

        }

        /// <summary>
        /// Reads a change-of-value line of the form "…:XXXX…=value;…". The four hex characters
        /// after the first ':' give a 1-based position in EnabledKnxObjects, and id receives that
        /// object's ConfigID. For example, "000A" gives position 10, index 9.
        /// </summary>
        internal void ParseInternalChangeOfValue(string line, ref double value, ref Int32 id)
        {
            String[] lineSplitted = line.Split('=');
            // Only four characters are read after the colon, so anything after them before '=' is
            // ignored.
            Int32 objectIndex = Int32.Parse(lineSplitted[0].Split(':')[1].Substring(0, 4), System.Globalization.NumberStyles.HexNumber);
            id = EnabledKnxObjects[objectIndex-1].ConfigID;
            // A value of "f" or an empty value maps to 255. Otherwise the text before ';' goes to
            // ParseDoubleFromValueString; for example, "21.5;t" passes "21.5".
            if (lineSplitted[1].Split(';')[0] == "f" || lineSplitted[1] == "")
            {
                value = 255;
            }
            else
            {
                String noTimeString = lineSplitted[1].Split(';')[0];
                value = JalvirixUtils.TypeUtils.ParseDoubleFromValueString(noTimeString);
            }
        }

        /// <summary>
        /// Builds a value-update line for the enabled object with the given ConfigID and prefixes
        /// it with "0KX:" only when the builder returns something. A non-empty message from the
        /// builder is shown to the user first.
        /// </summary>
        internal string CreateInternalUpdateValueLine(string value, Int32 objConfigID, Int32 rowIndex)
        {
            String mess;
            // Find returns null when no enabled object has this ConfigID, and that null is passed
            // straight to the line builder.
            String ret = JalvirixKnx.CreateSignalViewerLineNoPrefix(this.EnabledKnxObjects.Find(x=>x.ConfigID == objConfigID), rowIndex, value, out mess);
            if(mess != "")
            {
                // The message box is owned by the first open form, so at least one form must be
                // open.
                MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], mess, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // An empty result stays empty, so callers can tell that no line was built.
            if (ret != "")
            {
                ret = "0KX:" + ret;
            }
            return ret;
        }

        /// <summary>
        /// Builds a value-request line: "0KX:", the 1-based position in EnabledKnxObjects as 4 hex
        /// digits, the sending address as 4 hex digits, then "?". For example, the first enabled
        /// object with address 2049 gives "0KX:00010801?". It returns "" when no enabled object has
        /// the ConfigID.
        /// </summary>
        internal string CreateInternalAskValueLine(Int32 objConfigID)
        {
            Int32 position = EnabledKnxObjects.FindIndex(x => x.ConfigID == objConfigID);
            if(position == -1)
            {
                return "";
            }

            // Positions are 1-based to match ParseInternalChangeOfValue, which subtracts 1 when it
            // reads them back.
            String idxConfigStr = (position+1).ToString("X");
            idxConfigStr = idxConfigStr.PadLeft(4, '0');

            // dptStr holds the sending group address in hex, padded to four digits.
            String dptStr = EnabledKnxObjects.Find(x => x.ConfigID == objConfigID).SendingGA.Address.ToString("X");
            dptStr = dptStr.PadLeft(4, '0');
            return "0KX:" + idxConfigStr + dptStr + "?";
        }

    }
}
