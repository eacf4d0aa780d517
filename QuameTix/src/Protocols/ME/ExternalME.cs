/*
 * Holds one protocol tab's timing settings, the controllers in G50List with their groups, every
 * signal object in MeObjects and a consumption setup. It moves this data between project XML, the
 * object grid, the settings form and a binary XBL tree. ParseProtocolXML and GetXMLProtocol read
 * and write the same element names, and the grid methods address cells through the fixed _COL_
 * positions. Before CreateExternalXBLNode runs, EnabledMEObjects must be assigned and
 * CreateConversionsTable and UpdateG50CommError must have run, because the tree reads the
 * ConversionID and IndexCommErr values they set; CheckIntegrityXBL checks a received tree against
 * the same tags. ParseMEExternalID unpacks the hex IDs in text lines back to ConfigIDs, and
 * several lookups rely on each object's ConfigID equalling its position in MeObjects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Properties;
using SelroTor;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;

namespace QuameTix.Protocols.ME
{
    /// <summary>
    /// One instance owns all controller, group and signal data for this tab. ReorderIdxConfigs
    /// restores the rule that each MeObjects entry's ConfigID equals its list position, and
    /// GetSortedObject and CreateExternalAskValueLine depend on that rule.
    /// </summary>
    public class ExternalME : ExternalProtocol
    {
        /// <summary>
        /// Returned as they stand by GetTabName and GetPrefix.
        /// </summary>
        private readonly string _myTabName = "Mitsubishi Electric";
        private readonly string _myPrefix = "ME";
        /// <summary>
        /// Grid column positions for an object row. CheckThisExcelRow expects ColumnsCount + 2
        /// cells; with the default ColumnsCount of 3 that is five cells, one for each constant from
        /// _COL_INDEX (0) to _COL_SIGINDEX (4).
        /// </summary>
        private const int _COL_INDEX = 0;
        private const int _COL_GROUP = 1;
        private const int _COL_CONTROLLER = 2;
        private const int _COL_SPECINDEX = 3;
        private const int _COL_SIGINDEX = 4;

        public const int MAX_STRING_LENGTH = 128;
        private frmExternalMe _myForm;

        /// <summary>
        /// The three extra grid columns, built once by InitializeDataColumns and handed out by
        /// GetExternalCols in the order of _COL_INDEX, _COL_GROUP and _COL_CONTROLLER.
        /// </summary>
        private DataGridViewColumn ch_index, ch_group, ch_controller;
        public int COL_INDEX => _COL_INDEX;
        public int COL_GROUP => _COL_GROUP;
        public int COL_CONTROLLER => _COL_CONTROLLER;

        public int COL_SPECINDEX => _COL_SPECINDEX;

        public int COL_SIGINDEX => _COL_SIGINDEX;

        /// <summary>
        /// Timing settings, written into the XBL tree as tags 1 to 5. Every one except PollPeriod
        /// goes out as a single byte through Convert.ToByte, so a value outside 0 to 255 makes
        /// CreateExternalXBLNode fail.
        /// </summary>
        public int PollPeriod { get; set; } = 1;
        public int AnswerTimeout { get; set; } = 1;
        public int ControllerTimeout { get; set; } = 1;
        public int ReadCyclesPerAlarm { get; set; } = 1;
        public int WriteMaxBurst { get; set; } = 1;
        /// <summary>
        /// Number of leading grid cells that CheckThisExcelRow passes to CheckAllowedValue.
        /// </summary>
        public int ColumnsCount { get; set; } = 3;
        /// <summary>
        /// License limits. CheckLicense treats -1 as no limit for controllers and groups, while
        /// CheckObjectsAfterXblActions compares all three limits directly.
        /// </summary>
        public int MaxObjects { get; set; } = -1;
        public int MaxControllers { get; set; } = 2;
        public int MaxGroups { get; set; } = 100;
        /// <summary>
        /// Controllers in position order. UpdateG50CommError treats a controller's position as the
        /// G50ID it matches. The XBL builders and LoadFormOptions use MeController.Index to reach
        /// G50List entries and tree nodes, so each Index has to equal its position.
        /// </summary>
        public List<MeController> G50List { get; set; }
        /// <summary>
        /// Every configured signal object in ConfigID order; this is the list saved to XML and
        /// shown in the grid.
        /// </summary>
        public List<MeObject> MeObjects { get; set; }
        /// <summary>
        /// The subset used for the XBL tree and for the text-line parsers. The constructor does not
        /// create it, so it has to be assigned before the XBL builders,
        /// CheckObjectsAfterXblActions, UpdateG50CommError, CreateConversionsTable or
        /// ParseMEExternalID run.
        /// </summary>
        public List<MeObject> EnabledMEObjects { get; set; }
        public List<MeObject> MeObjectsForRestore { get; set; }
        /// <summary>
        /// Its Assignments map each meter to a controller line and a set of group indexes. Its
        /// Enabled flag decides whether group entries in the tree carry a meter index tag.
        /// </summary>
        public ConsumptionFunction ConsumptionFunc { get; set; }

        #region CONSTRUCTOR

        /// <summary>
        /// Passing false skips creating the settings form. The object list, the controller list, a
        /// fresh ConsumptionFunction and the grid columns are built either way.
        /// </summary>
        public ExternalME(bool initializeForm = true)
        {
            if (initializeForm)
            {
                _myForm = new frmExternalMe();
            }
            MeObjects = new List<MeObject>();
            G50List = new List<MeController>();
            ConsumptionFunc = new ConsumptionFunction(true);
            InitializeDataColumns();
        }

        #endregion CONSTRUCTOR

        /// <summary>
        /// Creates a new form on every call and keeps it as the current one, replacing any form
        /// made earlier, including the one from the constructor.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmExternalMe();
            return _myForm;
        }

        public override List<DataGridViewColumn> GetExternalCols()
        {
            return new List<DataGridViewColumn> { ch_index, ch_group, ch_controller };
        }

        /// <summary>
        /// All three columns share one text-box cell template. The index column is hidden,
        /// read-only and typed as uint, and SortByNumber marks it as the numerically sorted column.
        /// The group and controller columns are visible text columns.
        /// </summary>
        public void InitializeDataColumns()
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            ch_index = new DataGridViewColumn();
            ch_index.Name = Properties.Resources.me_index;
            ch_index.ReadOnly = true;
            ch_index.Width = 55;
            ch_index.ValueType = typeof(uint);
            ch_index.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_index.Visible = false;
            ch_index.CellTemplate = cell;
            ch_index.ToolTipText = Properties.Resources.me_indexTooltip;
            ch_group = new DataGridViewColumn();
            ch_group.Name = Properties.Resources.me_group;
            ch_group.Width = 95;
            ch_group.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_group.Visible = true;
            ch_group.CellTemplate = cell;
            ch_group.ToolTipText = Properties.Resources.me_groupTooltip;
            ch_controller = new DataGridViewColumn();
            ch_controller.Name = Properties.Resources.me_controller;
            ch_controller.Width = 95;
            ch_controller.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_controller.Visible = true;
            ch_controller.CellTemplate = cell;
            ch_controller.ToolTipText = Properties.Resources.me_controllerTooltip;
        }

        /// <summary>
        /// Validates one imported spreadsheet row. It fails without a message when the cell count
        /// is not ColumnsCount + 2. It then runs CheckAllowedValue on each of the first
        /// ColumnsCount cells with row index -1. Finally it requires an existing MeObject with the
        /// same controller, signal index and spec index as the object built from the row.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
        {
            errorMessage = "";
            if (tempRow.Cells.Count != (ColumnsCount + 2))
            {
                return RowValidation.ERROR;
            }
            for (int i = 0;i < ColumnsCount; i++)
            {
                // A cell whose Value is null throws here instead of producing a validation result.
                String textPattern = tempRow.Cells[i].Value.ToString();
                if (!CheckAllowedValue(i, -1, textPattern, out errorMessage, out var error)) return error;
            }
            // An imported row cannot add an object: it has to match an existing one by G50ID,
            // SignalIndex and SignalSpecIndex, or the row is rejected with error_noObjectsSignal.
            MeObject po = new MeObject(tempRow);
            if (!MeObjects.Any(x => x.G50ID == po.G50ID && x.SignalIndex == po.SignalIndex && x.SignalSpecIndex == po.SignalSpecIndex))
            {
                errorMessage = Properties.Resources.error_noObjectsSignal;
                return RowValidation.ERROR;
            }
            return RowValidation.OK;
        }

        /// <summary>
        /// Builds the protocol's root XBL node, tag 8, with children 1 to 5 for the timing settings
        /// and child 6 for the controllers. Any exception is logged and turned into a false return
        /// with a null node and a resource message. That includes a Convert.ToByte overflow or an
        /// unparsable controller IP.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {
                externalNode = new XblNode(8, 0, null, true);
                // PollPeriod is the only two-byte setting: it is cast to ushort and passed through
                // XBLParser.ReverseBytes before BitConverter turns it into bytes.
                XblNode pollPeriodNode = new XblNode(1, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)PollPeriod)), false);
                externalNode.Items.Add(pollPeriodNode);
                XblNode anserTimeoutNode = new XblNode(2, 1, new[] { Convert.ToByte(AnswerTimeout) }, false);
                externalNode.Items.Add(anserTimeoutNode);
                XblNode controllerTimeoutNode = new XblNode(3, 1, new[] { Convert.ToByte(ControllerTimeout) }, false);
                externalNode.Items.Add(controllerTimeoutNode);
                XblNode readCyclesPerAlarmNode = new XblNode(4, 1, new[] { Convert.ToByte(ReadCyclesPerAlarm) }, false);
                externalNode.Items.Add(readCyclesPerAlarmNode);
                XblNode writeMaxBurstNode = new XblNode(5, 1, new[] { Convert.ToByte(WriteMaxBurst) }, false);
                externalNode.Items.Add(writeMaxBurstNode);
                XblNode g50sNode = CreateG50sNode();
                if (g50sNode != null)
                {
                    externalNode.Items.Add(g50sNode);
                }
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                externalNode = null;
                messageError = Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }

        /// <summary>
        /// Builds tag 6, an array with one entry per controller that has at least one enabled
        /// group, in G50List order. Each entry holds tags 1 to 7 for the connection, type, model,
        /// compatibility, comm-error and set-point fields, and tag 8 for groups, which is always
        /// added. Tags 9 and 10 hold indoor and outdoor unit error signals when any exist.
        /// </summary>
        private XblNode CreateG50sNode()
        {
            XblNode xblNode = new XblNode(6, 0, null, true);
            // Controllers without an enabled group are left out, so an array position need not
            // match a G50List position. For that reason the nested builders receive
            // MeController.Index rather than i.
            var enabledControllers = G50List.Where(x => x.Groups.FindIndex(y => y.Enabled) != -1).ToList();
            XblArray xblArray = new XblArray(1, 0, null, true, enabledControllers.Count);
            for (int i = 0; i < enabledControllers.Count; i++)
            {
                xblArray.Items[i] = new List<XblElement>();
                // IPAddress.Parse throws on an invalid address string, and CreateExternalXBLNode
                // catches it. For an IPv4 address, GetAddressBytes yields the four bytes that the
                // node length of 4 declares.
                System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(enabledControllers[i].Ip);
                XblNode ipAddressNode = new XblNode(1, 4, ipAddress.GetAddressBytes(), false);
                xblArray.Items[i].Add(ipAddressNode);
                XblNode portNode = new XblNode(2, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)enabledControllers[i].Port)), false);
                xblArray.Items[i].Add(portNode);
                byte[] controllerType = new byte[1];
                // Only the first byte of the ushort's BitConverter output is kept. On a
                // little-endian host that is the low byte, so type indexes 0 to 255 pass through
                // unchanged.
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)enabledControllers[i].TypeIndex), 0, controllerType, 0, 1);
                XblNode controllerTypeNode = new XblNode(3, (uint)controllerType.Length, controllerType, false);
                xblArray.Items[i].Add(controllerTypeNode);
                controllerType = new byte[1];
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)enabledControllers[i].Model), 0, controllerType, 0, 1);
                XblNode modelNode = new XblNode(4, (uint)controllerType.Length, controllerType, false);
                xblArray.Items[i].Add(modelNode);
                // The stored Compatibility flag is inverted before writing: a true value goes out
                // as byte 0 and a false one as byte 1.
                bool compatibility = !Convert.ToBoolean(enabledControllers[i].Compatibility);
                controllerType = new byte[1];
                Buffer.BlockCopy(BitConverter.GetBytes(compatibility), 0, controllerType, 0, 1);
                XblNode compatibilityNode = new XblNode(5, (uint)controllerType.Length, controllerType, false);
                xblArray.Items[i].Add(compatibilityNode);
                controllerType = new byte[2];
                // The comm-error index goes through XBLParser.ReverseBytes. When the first of the
                // two resulting bytes is zero, it is dropped and only the second is written with
                // length 1. An IndexCommErr of -1 (no comm-error signal, see UpdateG50CommError)
                // becomes 65535 as a ushort, with both bytes 0xFF, so it always stays two bytes.
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)enabledControllers[i].IndexCommErr)), 0, controllerType, 0, 2);
                if (controllerType[0] == 0)
                {
                    controllerType[0] = controllerType[1];
                    Array.Resize(ref controllerType, 1);
                }
                XblNode commErrorNode = new XblNode(6, (uint)controllerType.Length, controllerType, false);
                xblArray.Items[i].Add(commErrorNode);
                controllerType = new byte[1];
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)enabledControllers[i].SetPoint05Support), 0, controllerType, 0, 1);
                XblNode SP05SupportNode = new XblNode(7, (uint)controllerType.Length, controllerType, false);
                xblArray.Items[i].Add(SP05SupportNode);

                XblNode groupsNode = CreateGroupsNode(enabledControllers[i].Index);
                if (groupsNode != null)
                {
                    xblArray.Items[i].Add(groupsNode);
                }
                // Indoor units go under tag 9 and outdoor units under tag 10. Either tag is
                // skipped when the controller has AddErrorSignals off or has no matching unit
                // signals.
                XblNode unitsNode = CreateIUOUUnitNode(enabledControllers[i].Index, true, 9);
                if (unitsNode != null)
                {
                    xblArray.Items[i].Add(unitsNode);
                }
                XblNode unitNode = CreateIUOUUnitNode(enabledControllers[i].Index, false, 10);
                if (unitNode != null)
                {
                    xblArray.Items[i].Add(unitNode);
                }

                XBLParser.UpdateArrayLenghtAndData(ref xblArray, i);
            }
            xblNode.Items.Add(xblArray);
            return xblNode;
        }

        /// <summary>
        /// Builds a per-unit array for one controller and one side. An object qualifies when it
        /// belongs to g50Index, matches isIndoor and has a UnitID other than -1. Indoor units are
        /// looked up as UnitIDs 0 to 49 and outdoor units as 50 to 99. Entries therefore come out
        /// in ascending unit order, one per unit that has signals.
        /// </summary>
        private XblNode CreateIUOUUnitNode(int g50Index, bool isIndoor, uint tag)
        {
            XblNode xblNode = new XblNode(tag, 0, null, true);
            if (!G50List[g50Index].AddErrorSignals) { return null; }
            var unitList = EnabledMEObjects.Where(x => x.G50ID == g50Index && x.IsIndoorSignal == isIndoor && x.UnitID != -1).ToList();
            if (!unitList.Any())
            {
                return null;
            }
            XblArray xblArray = new XblArray(1, 0, null, true, unitList.Count);
            var controllerItems = 0;
            // Example: on the outdoor side, slot i = 3 looks for UnitID 53. If that unit exists,
            // one entry is filled at position controllerItems, which advances only when an entry
            // is written.
            for (int i = 0; i < 50; i++)
            {
                int offset = 0;
                if (!isIndoor)
                {
                    offset = 50;
                }
                if (!unitList.Any(x => x.UnitID == i + offset && x.IsIndoorSignal == isIndoor)) continue;
                xblArray.Items[controllerItems] = new List<XblElement>();
                byte[] unitIdxData = new byte[1];
                unitIdxData[0] = BitConverter.GetBytes(unitList[controllerItems].UnitID + 1)[0];
                XblNode unitIdxNode = new XblNode(1, 1, unitIdxData, false);
                xblArray.Items[controllerItems].Add(unitIdxNode);
                // External IDs for this entry are taken only from the signals of the unit found
                // for the current slot.
                XblNode externalIdNode = CreateExternalIDsNode(unitList.Where(x => x.UnitID == i + offset && x.IsIndoorSignal == isIndoor).ToList());
                if (externalIdNode != null)
                {
                    xblArray.Items[controllerItems].Add(externalIdNode);
                }
                XblNode convertionsNode = CreateConversionsNode(unitList);
                if (convertionsNode != null)
                {
                    xblArray.Items[controllerItems].Add(convertionsNode);
                }
                XBLParser.UpdateArrayLenghtAndData(ref xblArray, controllerItems);
                controllerItems++;
            }
            xblNode.Items.Add(xblArray);
            return xblNode;
        }

        /// <summary>
        /// Builds tag 2 of a unit entry, with one child per distinct signal node number; each child
        /// is tagged with that number and holds the object's external ID bytes. When two objects
        /// map to the same node number, only the first is written. Returns null for an empty list,
        /// so the caller leaves the tag out.
        /// </summary>
        private XblNode CreateExternalIDsNode(List<MeObject> errorSignalsInUnit)
        {
            XblNode xblNode = new XblNode(2, 0, null, true);

            for (int i = 0; i < errorSignalsInUnit.Count; i++)
            {
                byte[] externalId = JalvirixBinaryOps.GetExternalIdBytes(errorSignalsInUnit[i].ExternalID, errorSignalsInUnit[i].UseLinkTable);

                int signalNodeNumber = JalvirixMe.GetSignalNodeNumber(errorSignalsInUnit[i].SignalIndex);
                bool alreadyExists = false;
                foreach (XblNode node in xblNode.Items)
                {
                    if (node.tagId == signalNodeNumber)
                    {
                        alreadyExists = true;
                        break;
                    }
                }
                if (!alreadyExists)
                {
                    XblNode valueNode = new XblNode((uint)signalNodeNumber, (uint)externalId.Length, externalId, false);
                    xblNode.Items.Add(valueNode);
                }
                XBLParser.UpdateNodeLenghtAndData(ref xblNode);
            }
            if (xblNode.Items.Count == 0)
            {
                return null;
            }
            return xblNode;
        }

        /// <summary>
        /// Builds tag 3 of a unit entry the same way, but with one-byte conversion indexes. Objects
        /// whose ConversionID is 255, the value used before CreateConversionsTable assigns one, are
        /// skipped. Returns null when nothing remains.
        /// </summary>
        private XblNode CreateConversionsNode(List<MeObject> errorSignalsInController)
        {
            XblNode xblNode = new XblNode(3, 0, null, true);

            for (int i = 0; i < errorSignalsInController.Count; i++)
            {
                if (errorSignalsInController[i].ConversionID != 255)
                {
                    byte[] convertionIdx = new byte[1];
                    // The first byte of BitConverter's output is the low byte on little-endian
                    // hosts, so a ConversionID of 12 becomes the single byte 12.
                    convertionIdx[0] = BitConverter.GetBytes(errorSignalsInController[i].ConversionID)[0];

                    int signalNodeNumber = JalvirixMe.GetSignalNodeNumber(errorSignalsInController[i].SignalIndex);
                    bool alreadyExists = false;
                    foreach (XblNode node in xblNode.Items)
                    {
                        if (node.tagId == signalNodeNumber)
                        {
                            alreadyExists = true;
                            break;
                        }
                    }
                    if (!alreadyExists)
                    {
                        XblNode valueNode = new XblNode((uint)signalNodeNumber, (uint)convertionIdx.Length, convertionIdx, false);
                        xblNode.Items.Add(valueNode);
                    }
                    XBLParser.UpdateNodeLenghtAndData(ref xblNode);
                }
            }
            if (xblNode.Items.Count == 0)
            {
                return null;
            }
            return xblNode;
        }

        /// <summary>
        /// Builds tag 8 for one controller, an array of its enabled groups without SYS_COMPONENT
        /// groups. Each entry carries tags 1 to 5 for group number, type, fan speed, dual set point
        /// and URC. Tags 6 and 7 hold external IDs and conversions, and tag 8 holds a meter index
        /// when consumption is enabled.
        /// </summary>
        private XblNode CreateGroupsNode(int g50Index)
        {
            XblNode xblNode = new XblNode(8, 0, null, true);
            var enabledGroups = G50List[g50Index].Groups.Where(x => x.Enabled && x.Type != MEGroupType.SYS_COMPONENT).ToList();
            XblArray xblArray = new XblArray(1, 0, null, true, enabledGroups.Count);
            for (int i = 0; i < enabledGroups.Count; i++)
            {
                xblArray.Items[i] = new List<XblElement>();
                byte[] groupIdxData = new byte[1];
                // Group indexes are zero-based in memory and one-based in the tree, so Idx 0
                // becomes byte 1. Only the first byte of Idx + 1 is kept: a value of 256 would
                // give byte 0.
                groupIdxData[0] = BitConverter.GetBytes(enabledGroups[i].Idx + 1)[0];
                XblNode groupIdxNode = new XblNode(1, 1, groupIdxData, false);
                xblArray.Items[i].Add(groupIdxNode);
                byte[] typeData = new byte[1];
                // The group type's numeric value is truncated to its first byte, like the other
                // single-byte fields here.
                typeData[0] = BitConverter.GetBytes((int)enabledGroups[i].Type)[0];
                XblNode typeNode = new XblNode(2, 1, typeData, false);
                xblArray.Items[i].Add(typeNode);
                byte[] fanSpeed = new byte[1];
                fanSpeed[0] = BitConverter.GetBytes(enabledGroups[i].FanSpeed)[0];
                XblNode fanSpeedSupportedNode = new XblNode(3, 1, fanSpeed, false);
                xblArray.Items[i].Add(fanSpeedSupportedNode);
                XblNode dualSetpointSupportedNode = new XblNode(4, 1, BitConverter.GetBytes(enabledGroups[i].DualSetPoint), false);
                xblArray.Items[i].Add(dualSetpointSupportedNode);
                XblNode urcSupportedNode = new XblNode(5, 1, BitConverter.GetBytes(enabledGroups[i].Urc), false);
                xblArray.Items[i].Add(urcSupportedNode);
                // Unlike the unit builders, the two group builders below never return null. Tags 6
                // and 7 are therefore always present, which CheckGroupsInfoFromXBL requires.
                XblNode externalIdNode = CreateExternalIDsNode(g50Index, i, enabledGroups);
                if (externalIdNode != null)
                {
                    xblArray.Items[i].Add(externalIdNode);
                }
                XblNode convertionsNode = CreateConversionsNode(g50Index, i, enabledGroups);
                if (convertionsNode != null)
                {
                    xblArray.Items[i].Add(convertionsNode);
                }
                // InitializeExtraBIStructure and InitializeExtraMBMStructure write MeterIndex from
                // the consumption assignments. A group left at MeterIndex -1 gets no tag 8.
                if (ConsumptionFunc.Enabled && enabledGroups[i].MeterIndex != -1)
                {
                    byte[] meterIndex = new byte[1];
                    meterIndex[0] = BitConverter.GetBytes(enabledGroups[i].MeterIndex)[0];
                    XblNode meIndexNode = new XblNode(8, 1, meterIndex, false);
                    xblArray.Items[i].Add(meIndexNode);
                }
                XBLParser.UpdateArrayLenghtAndData(ref xblArray, i);
            }
            xblNode.Items.Add(xblArray);
            return xblNode;
        }

        /// <summary>
        /// Collects the status objects of one group on one controller, sorted by SignalIndex so
        /// that nodes come out in signal order. It writes one external-ID node per distinct signal
        /// node number, keeping the first object for each.
        /// </summary>
        private XblNode CreateExternalIDsNode(int controllerIdx, int groupIdx, List<MeGroup> enabledGroups)
        {
            List<MeObject> objectsInGroup = EnabledMEObjects.Where(x => x.GroupID == enabledGroups[groupIdx].Idx && x.G50ID == controllerIdx && x.IsStatus).ToList();
            objectsInGroup = objectsInGroup.OrderBy(x => x.SignalIndex).ToList();

            XblNode xblNode = new XblNode(6, 0, null, true);

            for (int i = 0; i < objectsInGroup.Count; i++)
            {
                byte[] externalId = JalvirixBinaryOps.GetExternalIdBytes(objectsInGroup[i].ExternalID, objectsInGroup[i].UseLinkTable);

                int signalNodeNumber = JalvirixMe.GetSignalNodeNumber(objectsInGroup[i].SignalIndex);
                bool alreadyExists = false;
                foreach (XblNode node in xblNode.Items)
                {
                    if (node.tagId == signalNodeNumber)
                    {
                        alreadyExists = true;
                        break;
                    }
                }
                if (!alreadyExists)
                {
                    XblNode valueNode = new XblNode((uint)signalNodeNumber, (uint)externalId.Length, externalId, false);
                    xblNode.Items.Add(valueNode);
                }
                XBLParser.UpdateNodeLenghtAndData(ref xblNode);
            }
            // A group without status objects still gets one child: external ID 65535, without the
            // link table, under signal 0's node number. Tag 6 is therefore never empty.
            if (xblNode.Items.Count == 0)
            {
                byte[] externalId = JalvirixBinaryOps.GetExternalIdBytes(65535, false);

                XblNode valueNode = new XblNode((uint)JalvirixMe.GetSignalNodeNumber(0), (uint)externalId.Length, externalId, false);
                xblNode.Items.Add(valueNode);
                XBLParser.UpdateNodeLenghtAndData(ref xblNode);
            }

            return xblNode;
        }

        /// <summary>
        /// Uses the same selection and ordering as the group external-ID builder to produce tag 7
        /// with one-byte conversion indexes. Objects whose ConversionID is 255 are skipped.
        /// </summary>
        private XblNode CreateConversionsNode(int controllerIdx, int groupIdx, List<MeGroup> enabledGroups)
        {
            var objectsInGroup = EnabledMEObjects
                .Where(x => x.GroupID == enabledGroups[groupIdx].Idx && x.G50ID == controllerIdx && x.IsStatus)
                .OrderBy(x => x.SignalIndex).ToList();
            XblNode xblNode = new XblNode(7, 0, null, true);

            for (int i = 0; i < objectsInGroup.Count(); i++)
            {
                if (objectsInGroup[i].ConversionID != 255)
                {
                    byte[] convertionIdx = new byte[1];
                    convertionIdx[0] = BitConverter.GetBytes(objectsInGroup[i].ConversionID)[0];

                    int signalNodeNumber = JalvirixMe.GetSignalNodeNumber(objectsInGroup[i].SignalIndex);
                    bool alreadyExists = false;
                    foreach (XblNode node in xblNode.Items)
                    {
                        if (node.tagId == signalNodeNumber)
                        {
                            alreadyExists = true;
                            break;
                        }
                    }
                    if (!alreadyExists)
                    {
                        XblNode valueNode = new XblNode((uint)signalNodeNumber, (uint)convertionIdx.Length, convertionIdx, false);
                        xblNode.Items.Add(valueNode);
                    }
                    XBLParser.UpdateNodeLenghtAndData(ref xblNode);
                }
            }

            // When the group has no objects or all were skipped, a single placeholder child
            // holding 255 is added under signal 0's node number, so tag 7 is never empty.
            if (xblNode.Items.Count == 0)
            {
                byte[] convertionIdx = new byte[1];
                // BitConverter.GetBytes(255) returns an int's four bytes; on a little-endian host
                // the first of them is 255.
                convertionIdx[0] = BitConverter.GetBytes(255)[0];

                XblNode valueNode = new XblNode((uint)JalvirixMe.GetSignalNodeNumber(0), (uint)convertionIdx.Length, convertionIdx, false);
                xblNode.Items.Add(valueNode);
                XBLParser.UpdateNodeLenghtAndData(ref xblNode);
            }

            return xblNode;
        }

        /// <summary>
        /// Checks the enabled object count, the number of controllers with an enabled group, and
        /// each such controller's enabled group count against the maxima. It returns at the first
        /// limit exceeded, with a fixed English message.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledMEObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of ME objects exceeded";
                return false;
            }
            var enabledControllers = G50List.Where(x => x.Groups.FindIndex(y => y.Enabled) != -1).ToList();
            if (enabledControllers.Count > MaxControllers)
            {
                messageError = "Maximum number of ME Controllers exceeded";
                return false;
            }
            foreach (var controller in enabledControllers)
            {
                if (controller.Groups.Where(x => x.Enabled).ToList().Count > MaxGroups)
                {
                    messageError = "Maximum number of ME Groups exceeded";
                    return false;
                }
            }
            messageError = "";
            return true;
        }

        /// <summary>
        /// First copies each consumption assignment's meter index onto the groups it lists. Then
        /// each enabled meter in EnabledEnergyMeterList gets an external ID from
        /// ConstructMEExternalID, built from its assignment's line, 0 and the meter's list
        /// position, plus conversion 255.
        /// </summary>
        internal void InitializeExtraBIStructure(ref ExternalBinaryInputs mExtraBI)
        {
            var meterAssignments = ConsumptionFunc.Assignments;
            foreach (var meterAssignment in meterAssignments)
            {
                int meterIndex = meterAssignment.MeterIndex;
                foreach (var index in meterAssignment.UnitIdxs)
                {
                    // Line has to be a valid G50List position, and a group with that Idx has to
                    // exist on it; otherwise Find returns null and the assignment throws.
                    G50List[meterAssignment.Line].Groups.Find(x => x.Idx == index).MeterIndex = meterIndex;
                }
            }

            int meterIdx = 0;
            foreach (var meter in mExtraBI.EnabledEnergyMeterList)
            {
                // meterIdx advances for every meter, enabled or not, so it stays equal to the
                // meter's position in the list; that position is the value matched against
                // MeterIndex.
                int line = meterAssignments.Find(x => x.MeterIndex == meterIdx).Line;
                if (meter.Enabled)
                {
                    meter.ExternalID = JalvirixMe.ConstructMEExternalID(line, 0, meterIdx);
                    meter.ConversionID = 255;
                }
                meterIdx++;
            }
        }

        /// <summary>
        /// Rebuilds the ExternalMbm's enabled lists for consumption meters. The four Enabled lists
        /// are reset, ConsumptionFunc fills the arrays, and groups get their meter indexes as in
        /// InitializeExtraBIStructure. Every MbmObject then gets an external ID from its meter's
        /// line, 1 and its meter index, and is added to EnabledMbmObjects. Last, the enabled device
        /// list is rebuilt and the array sorted.
        /// </summary>
        internal void InitializeExtraMBMStructure(ref ExternalMbm mExtraMBM, int conversionIndex = -1)
        {
            mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
            mExtraMBM.EnabledTCPNodes = new List<MbmTcpNode>();
            mExtraMBM.EnabledRtuNodes = new List<MbmRtuNode>();
            mExtraMBM.EnabledMBMErrorObjects = new List<MbmObject>();

            ConsumptionFunc.PopulateMBMArrays(mExtraMBM);
            var meterAssignments = ConsumptionFunc.Assignments;
            foreach (var meterAssignment in meterAssignments)
            {
                int meterIndex = meterAssignment.MeterIndex;
                foreach (var index in meterAssignment.UnitIdxs)
                {
                    G50List[meterAssignment.Line].Groups.Find(x => x.Idx == index).MeterIndex = meterIndex;
                }
            }

            foreach (var mbmObject in mExtraMBM.MbmObjects)
            {
                // The meter index found for the object selects both the assignment line and the
                // entry in ConsumptionFunc.Meters checked below.
                int meterIndex = ConsumptionFunc.GetMeterIndexOfObject(mbmObject, mExtraMBM.TcpNodes);
                int line = meterAssignments.Find(x => x.MeterIndex == meterIndex).Line;
                mbmObject.ExternalID = JalvirixMe.ConstructMEExternalID(line, 1, meterIndex);
                // For meters whose units are KWH, the conversion at conversionIndex is appended as
                // an inverted operation. With the default conversionIndex of -1 nothing is added.
                if (ConsumptionFunc.Meters[meterIndex].MbUnits == MeterUnits.KWH && conversionIndex != -1)
                {
                    // Convert from Wh to KWh
                    ConversionId conversionId = new ConversionId();
                    conversionId.ConversionIndex = (short)conversionIndex;
                    conversionId.IsInverted = true;
                    mbmObject.OperationIDs.Add(conversionId);
                }
                mExtraMBM.EnabledMbmObjects.Add(mbmObject);
            }
            mExtraMBM.CreateEnabledDevicesList();
            mExtraMBM.SortMBMArray();
        }

        /// <summary>
        /// Reads settings, consumption setup, controllers and signals using the element names
        /// GetXMLProtocol writes. The five settings are required: a missing element makes
        /// SelectSingleNode return null, and the InnerText access throws. A missing
        /// ConsumptionFunction element reaches the ConsumptionFunction constructor as null, while a
        /// missing G50List or Signals element is skipped.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            PollPeriod = Convert.ToInt32(node.SelectSingleNode("PollPeriod").InnerText);
            AnswerTimeout = Convert.ToInt32(node.SelectSingleNode("AnsTimeout").InnerText);
            ControllerTimeout = Convert.ToInt32(node.SelectSingleNode("ControllerTout").InnerText);
            ReadCyclesPerAlarm = Convert.ToInt32(node.SelectSingleNode("ReadCyclesPerAlarm").InnerText);
            WriteMaxBurst = Convert.ToInt32(node.SelectSingleNode("WriteMaxBurst").InnerText);

            XmlNode auxNode = node.SelectSingleNode("ConsumptionFunction");
            ConsumptionFunc = new ConsumptionFunction(auxNode, true);

            auxNode = node.SelectSingleNode("G50List");
            ParseControllers(auxNode);

            auxNode = node.SelectSingleNode("Signals");
            ParseMEObjects(auxNode);
        }

        /// <summary>
        /// Appends one MeObject per Signal element without clearing MeObjects first, so loading
        /// into a non-empty list adds to its contents.
        /// </summary>
        private void ParseMEObjects(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            foreach (XmlNode node1 in auxNode.SelectNodes("Signal"))
            {
                MeObject newObj = new MeObject();
                newObj.ConfigID = Convert.ToInt16(node1.SelectSingleNode("idxConfig").InnerText);
                newObj.ExternalID = Convert.ToInt16(node1.SelectSingleNode("idxExternal").InnerText);
                newObj.FilterIDs = JalvirixConversion.ParseConversionIDs(node1.SelectSingleNode("IdxFilters").InnerText);
                newObj.OperationIDs = JalvirixConversion.ParseConversionIDs(node1.SelectSingleNode("IdxOperations").InnerText);
                // ConversionID is not stored in XML: it starts at 255 and is recomputed by
                // CreateConversionsTable.
                newObj.ConversionID = 255;
                // When UnitId or IsIndoorSignal is absent, the defaults are -1 and true. UnitID -1
                // keeps the object out of the unit nodes that CreateIUOUUnitNode builds.
                newObj.UnitID = XmlUtils.GetInnerTextWithDefault(node1, "UnitId", -1);
                newObj.IsIndoorSignal = XmlUtils.GetInnerTextWithDefault(node1, "IsIndoorSignal", true);
                newObj.GroupID = Convert.ToInt16(node1.SelectSingleNode("GroupIndex").InnerText);
                newObj.G50ID = Convert.ToInt16(node1.SelectSingleNode("G50Index").InnerText);
                newObj.IsStatus = Convert.ToBoolean(node1.SelectSingleNode("IsStatus").InnerText);
                newObj.SignalIndex = Convert.ToInt32(node1.SelectSingleNode("SignalIndex").InnerText);
                newObj.SignalSpecIndex = Convert.ToInt32(node1.SelectSingleNode("SignalSpecIndex").InnerText);
                // The Virtual element is optional. When it is present, both its Status and Fixed
                // attributes must exist, or the Value access throws.
                XmlNode aux = node1.SelectSingleNode("Virtual");
                if (aux != null)
                {
                    newObj.IsVirtual = Convert.ToBoolean(aux.Attributes["Status"].Value);
                    newObj.IsFixed = Convert.ToBoolean(aux.Attributes["Fixed"].Value);
                }
                else
                {
                    newObj.IsVirtual = false;
                    newObj.IsFixed = false;
                }
                MeObjects.Add(newObj);
            }
        }

        /// <summary>
        /// Renumbers every object so that ConfigID and ExternalID equal its list position; for
        /// example, IDs 0, 2, 5 become 0, 1, 2.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (int i = 0; i < MeObjects.Count; i++)
            {
                MeObjects[i].ConfigID = (short)i;
                MeObjects[i].ExternalID = (short)i;
            }
        }

        /// <summary>
        /// Replaces G50List only when a G50List element exists; each G50Controller element is
        /// parsed by the MeController constructor.
        /// </summary>
        private void ParseControllers(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }
            G50List = new List<MeController>();
            foreach (XmlNode node1 in auxNode.SelectNodes("G50Controller"))
            {
                G50List.Add(new MeController(node1));
            }
        }

        /// <summary>
        /// For each controller position i, looks for an enabled object on that controller with
        /// GroupID -1 and SignalIndex 9. It stores that object's ExternalID as the controller's
        /// IndexCommErr, or -1 if there is none. CreateG50sNode writes this value as tag 6, so this
        /// method has to run first for the tag to be current.
        /// </summary>
        internal void UpdateG50CommError()
        {
            for (int i = 0; i < G50List.Count; i++)
            {
                MeController myG50 = G50List[i];
                int commErrorIdx = EnabledMEObjects.FindIndex(x => x.G50ID == i && x.GroupID == -1 && x.SignalIndex == 9);
                if (commErrorIdx != -1)
                {
                    myG50.IndexCommErr = EnabledMEObjects[commErrorIdx].ExternalID;
                }
                else
                {
                    myG50.IndexCommErr = -1;
                }
                G50List[i] = myG50;
            }
        }

        /// <summary>
        /// Appends the five settings, the consumption XML, one element per controller and one
        /// Signal element per MeObjects entry to node, and returns that same node. The element
        /// names match the ones ParseProtocolXML reads.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement xElement = xDoc.CreateElement("PollPeriod");
            xElement.InnerText = PollPeriod.ToString();
            node.AppendChild(xElement);
            xElement = xDoc.CreateElement("AnsTimeout");
            xElement.InnerText = AnswerTimeout.ToString();
            node.AppendChild(xElement);
            xElement = xDoc.CreateElement("ControllerTout");
            xElement.InnerText = ControllerTimeout.ToString();
            node.AppendChild(xElement);
            xElement = xDoc.CreateElement("ReadCyclesPerAlarm");
            xElement.InnerText = ReadCyclesPerAlarm.ToString();
            node.AppendChild(xElement);
            xElement = xDoc.CreateElement("WriteMaxBurst");
            xElement.InnerText = WriteMaxBurst.ToString();
            node.AppendChild(xElement);
            xElement = ConsumptionFunc.ToXML(xDoc);
            node.AppendChild(xElement);
            xElement = xDoc.CreateElement("G50List");
            foreach (MeController g50 in G50List)
            {
                xElement.AppendChild(g50.ToXml(xDoc));
            }
            node.AppendChild(xElement);
            xElement = xDoc.CreateElement("Signals");
            for (int i = 0; i < MeObjects.Count; i++)
            {
                XmlElement signalElement = CreateObjectNode(i, xDoc);
                xElement.AppendChild(signalElement);
            }
            node.AppendChild(xElement);
            return node;
        }

        /// <summary>
        /// Serializes MeObjects[i] into a Signal element whose ID attribute and idxConfig both hold
        /// ConfigID. Operations and filters each become "index,inverted" pairs joined by
        /// semicolons. For example, operation 3 inverted followed by operation 5 plain gives
        /// "3,1;5,0", and an empty list gives an empty string.
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            XmlElement recElement = xDoc.CreateElement("Signal");
            recElement.SetAttribute("ID", MeObjects[i].ConfigID.ToString());
            XmlElement xElement = xDoc.CreateElement("idxConfig");
            xElement.InnerText = MeObjects[i].ConfigID.ToString();
            recElement.AppendChild(xElement);
            xElement = xDoc.CreateElement("idxExternal");
            xElement.InnerText = MeObjects[i].ExternalID.ToString();
            recElement.AppendChild(xElement);
            xElement = xDoc.CreateElement("IdxOperations");
            string myIdxs = "";
            for (int idxs = 0; idxs < MeObjects[i].OperationIDs.Count; idxs++)
            {
                myIdxs += MeObjects[i].OperationIDs[idxs].ConversionIndex;
                if (MeObjects[i].OperationIDs[idxs].IsInverted)
                {
                    myIdxs += ",1";
                }
                else
                {
                    myIdxs += ",0";
                }
                // The separator goes between pairs only, so there is no trailing semicolon after
                // the last pair.
                if (idxs != MeObjects[i].OperationIDs.Count - 1)
                {
                    myIdxs += ";";
                }
            }
            xElement.InnerText = myIdxs;
            recElement.AppendChild(xElement);
            xElement = xDoc.CreateElement("IdxFilters");
            myIdxs = "";
            for (int idxs = 0; idxs < MeObjects[i].FilterIDs.Count; idxs++)
            {
                myIdxs += MeObjects[i].FilterIDs[idxs].ConversionIndex;
                if (MeObjects[i].FilterIDs[idxs].IsInverted)
                {
                    myIdxs += ",1";
                }
                else
                {
                    myIdxs += ",0";
                }
                if (idxs != MeObjects[i].FilterIDs.Count - 1)
                {
                    myIdxs += ";";
                }
            }
            xElement.InnerText = myIdxs;
            recElement.AppendChild(xElement);
            xElement = xDoc.CreateElement("UnitId");
            xElement.InnerText = MeObjects[i].UnitID.ToString();
            recElement.AppendChild(xElement);
            xElement = xDoc.CreateElement("IsIndoorSignal");
            xElement.InnerText = MeObjects[i].IsIndoorSignal.ToString();
            recElement.AppendChild(xElement);
            xElement = xDoc.CreateElement("GroupIndex");
            xElement.InnerText = MeObjects[i].GroupID.ToString();
            recElement.AppendChild(xElement);
            xElement = xDoc.CreateElement("G50Index");
            xElement.InnerText = MeObjects[i].G50ID.ToString();
            recElement.AppendChild(xElement);
            xElement = xDoc.CreateElement("Virtual");
            xElement.SetAttribute("Status", MeObjects[i].IsVirtual.ToString());
            xElement.SetAttribute("Fixed", MeObjects[i].IsFixed.ToString());
            recElement.AppendChild(xElement);
            xElement = xDoc.CreateElement("IsStatus");
            xElement.InnerText = MeObjects[i].IsStatus.ToString();
            recElement.AppendChild(xElement);
            xElement = xDoc.CreateElement("SignalIndex");
            xElement.InnerText = MeObjects[i].SignalIndex.ToString();
            recElement.AppendChild(xElement);
            xElement = xDoc.CreateElement("SignalSpecIndex");
            xElement.InnerText = MeObjects[i].SignalSpecIndex.ToString();
            recElement.AppendChild(xElement);
            return recElement;
        }

        /// <summary>
        /// Appends a new object to MeObjects, with ConfigID and ExternalID cast to short. A
        /// conversionID of -1 means no operation; any other value becomes the single operation,
        /// inverted or not as given. ConversionID stays 255 until CreateConversionsTable runs.
        /// </summary>
        public void CreateMEObject(int idxConfig, int idxExternal, int groupIndex, int g50Index, int unitIndex, bool isIndoor, bool isVirtual, bool isFixed, bool isStatus, int signalGeneralIndex, int signalSpecIndex, int conversionID = -1, bool conversionInverted = false)
        {
            MeObject newObj = new MeObject();
            newObj.ConfigID = (short)idxConfig;
            newObj.ExternalID = (short)idxExternal;
            newObj.GroupID = groupIndex;
            newObj.G50ID = g50Index;
            newObj.UnitID = unitIndex;
            newObj.FilterIDs = new List<ConversionId>();
            newObj.OperationIDs = new List<ConversionId>();
            if (conversionID != -1)
            {
                ConversionId conversionIdx = new ConversionId();
                conversionIdx.ConversionIndex = (short)conversionID;
                conversionIdx.IsInverted = conversionInverted;
                newObj.OperationIDs.Add(conversionIdx);
            }
            newObj.ConversionID = 255;
            newObj.IsVirtual = isVirtual;
            newObj.IsFixed = isFixed;
            newObj.IsStatus = isStatus;
            newObj.SignalIndex = signalGeneralIndex;
            newObj.SignalSpecIndex = signalSpecIndex;
            newObj.IsIndoorSignal = isIndoor;
            MeObjects.Add(newObj);
        }

        /// <summary>
        /// Replaces each enabled object with a new MeObject built from it. Its ConversionID comes
        /// from JalvirixConversion.CreateConversionList when it has filters or operations, and is
        /// 255 otherwise. The conversion nodes in the XBL tree skip 255, so this has to run before
        /// CreateExternalXBLNode for conversions to be written.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
        {
            for (int i = 0; i < EnabledMEObjects.Count; i++)
            {
                int myConversionIdx = 255;
                if (EnabledMEObjects[i].FilterIDs.Count > 0 || EnabledMEObjects[i].OperationIDs.Count > 0)
                {
                    myConversionIdx = JalvirixConversion.CreateConversionList(EnabledMEObjects[i].FilterIDs, EnabledMEObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
                }
                MeObject mayObj = new MeObject(EnabledMEObjects[i]);
                mayObj.ConversionID = (short)myConversionIdx;
                EnabledMEObjects[i] = mayObj;
            }
        }

        /// <summary>
        /// Shorthand for an object not tied to a unit: UnitID is -1 and isIndoor is false, and
        /// every other argument is passed through.
        /// </summary>
        public void CreateMEObject(int idxConfig, int idxExternal, int groupIndex, int g50Index, bool isVirtual, bool isFixed, bool isStatus, int signalGeneralIndex, int signalSpecIndex, int conversionID = -1, bool conversionInverted = false)
        {
            CreateMEObject(idxConfig, idxExternal, groupIndex, g50Index, -1, false, isVirtual, isFixed, isStatus, signalGeneralIndex, signalSpecIndex, conversionID, conversionInverted);
        }

        /// <summary>
        /// Row contents come from MeObject.GenerateRow, which receives G50List.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            MeObjects[i].GenerateRow(row, G50List);
        }
        /// <summary>
        /// Returns the row unchanged; no per-cell correction is done on edit for this protocol.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        internal bool IsEnabledDevice(MeObject meObject)
        {
            return true; // We show every object in the ME tab.
        }

        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
        }

        /// <summary>
        /// Only non-virtual status objects that have a signal index are writable. Anything else,
        /// including SignalIndex -1, is read-only.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            if (MeObjects[index].IsStatus && MeObjects[index].SignalIndex != -1 && !MeObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shifts ConfigID and ExternalID of every object after position offset by increment,
        /// keeping the two equal. Example: with IDs 0 to 4, offset 2 and increment 1 leave 0, 1 and
        /// 2 and turn 3 and 4 into 4 and 5, freeing 3. A negative increment closes a gap instead.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < MeObjects.Count; i++)
            {
                int newIdx = MeObjects[i].ConfigID + increment;
                MeObject meObject = new MeObject(MeObjects[i]);
                meObject.ConfigID = (short)newIdx;
                meObject.ExternalID = (short)newIdx;
                MeObjects[i] = meObject;
            }
        }
        /// <summary>
        /// Builds a fixed, non-virtual object from a grid row. offsetColumn shifts every column
        /// read; with 2, the group is read from column 3 and the controller from column 4. Group,
        /// unit and indoor flag are all parsed from the same group cell text. In either index cell,
        /// "-" means -1.
        /// </summary>
        internal MeObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false)
        {
            MeObject obj = new MeObject();
            obj.ConfigID = offsetCfgId;
            obj.ExternalID = (short)obj.ConfigID;
            obj.GroupID = JalvirixMe.GetGroupIdFromGroupName(row.Cells[_COL_GROUP + offsetColumn].Value.ToString());
            obj.UnitID = JalvirixMe.GetUnidIdxFromUnitName(row.Cells[_COL_GROUP + offsetColumn].Value.ToString());
            obj.IsIndoorSignal = JalvirixMe.GetIndoorFlagFromUnitName(row.Cells[_COL_GROUP + offsetColumn].Value.ToString());
            obj.G50ID = JalvirixMe.GetIndexFromControllerName(row.Cells[_COL_CONTROLLER + offsetColumn].Value.ToString());
            obj.IsFixed = true;
            obj.IsVirtual = false;
            // The spec and signal index cells are cast to string, so these reads expect text
            // values.
            if ((string)row.Cells[_COL_SPECINDEX + offsetColumn].Value == "-")
            {
                obj.SignalSpecIndex = -1;
            }
            else
            {
                obj.SignalSpecIndex = Convert.ToInt32((string)row.Cells[_COL_SPECINDEX + offsetColumn].Value);
            }
            if ((string)row.Cells[_COL_SIGINDEX + offsetColumn].Value == "-")
            {
                obj.SignalIndex = -1;
            }
            else
            {
                obj.SignalIndex = Convert.ToInt32((string)row.Cells[_COL_SIGINDEX + offsetColumn].Value);
            }
            return obj;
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
        /// Adds the group and controller column positions shifted by offset, so offset 4 adds 5 and
        /// 6. The hidden index column is left out.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(_COL_GROUP + offset);
            visibleCols.Add(_COL_CONTROLLER + offset);
        }

        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Drops filter and operation references whose index lies beyond the current lists; with 3
        /// filters left, any filter index of 3 or more is removed. The loops run backwards so that
        /// RemoveAt does not shift entries not yet checked.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < MeObjects.Count; i++)
            {
                MeObject meObject = new MeObject(MeObjects[i]);
                for (int j = meObject.FilterIDs.Count; j > 0; j--)
                {
                    if (meObject.FilterIDs[j - 1].ConversionIndex > (mFilters.Count - 1))
                    {
                        meObject.FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (int j = meObject.OperationIDs.Count; j > 0; j--)
                {
                    if (meObject.OperationIDs[j - 1].ConversionIndex > (mOperations.Count - 1))
                    {
                        meObject.OperationIDs.RemoveAt(j - 1);
                    }
                }
                MeObjects[i] = meObject;
            }
        }
        /// <summary>
        /// Prefers the enabled object with this ConfigID, since CreateConversionsTable sets
        /// conversion indexes there. Otherwise it falls back to MeObjects by position, which relies
        /// on ConfigID matching list position.
        /// </summary>
        internal MeObject GetSortedObject(int objConfigID)
        {
            if (EnabledMEObjects.FindIndex(x => x.ConfigID == objConfigID) != -1)
            {
                return EnabledMEObjects.Find(x => x.ConfigID == objConfigID);
            }
            return MeObjects[objConfigID];
        }

        /// <summary>
        /// Fills the settings form with the three numeric boxes and a tree holding one node per
        /// controller and one child per group, checked by Enabled. It then passes controllers,
        /// comms, license limits and the consumption setup to the form. AutoCheckNode is true only
        /// while the tree is being filled.
        /// </summary>
        internal void LoadFormOptions(frmExternalMe externalForm, V6CommObject mComm)
        {
            externalForm.nb_pollPeriod.Value = PollPeriod;
            externalForm.nb_ansTout.Value = AnswerTimeout;
            externalForm.nb_conTout.Value = ControllerTimeout;
            externalForm.AutoCheckNode = true;
            externalForm.tv_g50.Nodes.Clear();
            foreach (MeController controller in G50List)
            {
                // Controller nodes are labelled one-based, so Index 0 shows as the resource text
                // followed by 1.
                externalForm.tv_g50.Nodes.Add(Resources.text_centralizedController + (controller.Index + 1));
                foreach (MeGroup g in controller.Groups)
                {
                    TreeNode newNode = GetGroupTreeNode(g);
                    // The parent node is looked up by controller.Index, which has to equal the
                    // controller's position in G50List for the group to land under the right node.
                    externalForm.tv_g50.Nodes[controller.Index].Nodes.Add(newNode);
                    if (newNode.Checked)
                    {
                        externalForm.tv_g50.SetChecked(newNode, TriStateTreeView.CheckState.Checked);
                    }
                    else
                    {
                        externalForm.tv_g50.SetChecked(newNode, TriStateTreeView.CheckState.Unchecked);
                    }
                }
            }
            externalForm.AutoCheckNode = false;
            externalForm.InitializeUnitsArray(G50List);
            externalForm.InitializeComms(mComm);
            externalForm.InitializeLicense(MaxControllers, MaxGroups);
            externalForm.InitializeConsumption(ConsumptionFunc);
            externalForm.LoadConsumptionParams();
        }

        /// <summary>
        /// Names a group node from its one-based number and optional description; Idx 0 with
        /// description "Hall" gives "G1 - Hall", and without a description gives "G1".
        /// </summary>
        private TreeNode GetGroupTreeNode(MeGroup group)
        {
            TreeNode groupNode = new TreeNode();
            if (group.Description != "")
            {
                groupNode.Name = "G" + (group.Idx + 1) + " - " + group.Description;
                groupNode.Text = "G" + (group.Idx + 1) + " - " + group.Description;
            }
            else
            {
                groupNode.Name = "G" + (group.Idx + 1);
                groupNode.Text = "G" + (group.Idx + 1);
            }
            groupNode.Checked = group.Enabled;
            return groupNode;
        }

        /// <summary>
        /// Maps a hex external ID back to the ConfigID of an enabled object, returning -1 when
        /// nothing matches or parsing fails. The hex digits after ':' in aux[0] are unpacked as
        /// follows. Bits 15-14 give the controller and bits 13-8 a one-based group or unit number.
        /// Bit 7 set means a non-status signal, and bit 6 set selects unit addressing. With
        /// useControlStatus, the status flag also has to match.
        /// </summary>
        internal int ParseMEExternalID(string[] aux, bool useControlStatus = false)
        {
            try
            {
                int signalID, myObjectPosition;
                int idx = int.Parse(aux[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);
                int g50Id = (idx & 0xC000) >> 14;
                int groupID = (idx & 0x3F00) >> 8;
                bool isStatus = !Convert.ToBoolean((idx & 0x80) >> 7);
                // Group addressing puts the signal in the low six bits. Example: 0x4185 gives
                // controller 1, group number 1 (GroupID 0), non-status, signal 5. Group number 0
                // gives GroupID -1, so "000001" matches signal 1 of a controller-level object on
                // controller 0.
                if (!Convert.ToBoolean((idx & 0x40) >> 6))
                {
                    signalID = (idx & 0x3F);
                    if (useControlStatus)
                    {
                        myObjectPosition = EnabledMEObjects.FindIndex(x => x.IsStatus == isStatus && x.GroupID == (groupID - 1) && x.G50ID == g50Id && x.SignalIndex == signalID);
                    }
                    else
                    {
                        myObjectPosition = EnabledMEObjects.FindIndex(x => x.GroupID == (groupID - 1) && x.G50ID == g50Id && x.SignalIndex == signalID);
                    }
                }
                else
                {
                    // Unit addressing puts the signal in the low five bits, and bit 5 adds 50 to
                    // reach the 50-99 range that CreateIUOUUnitNode uses for outdoor units.
                    // Example: 0x0263 gives controller 0 and unit number 2 + 50 = 52, so UnitID 51
                    // and status signal 3.
                    signalID = (idx & 0x1F);
                    if ((idx & 0x20) == 0x20)
                    {
                        groupID += 50;
                    }
                    if (useControlStatus)
                    {
                        myObjectPosition = EnabledMEObjects.FindIndex(x => x.IsStatus == isStatus && x.UnitID == (groupID - 1) && x.G50ID == g50Id && x.SignalIndex == signalID);
                    }
                    else
                    {
                        myObjectPosition = EnabledMEObjects.FindIndex(x => x.UnitID == (groupID - 1) && x.G50ID == g50Id && x.SignalIndex == signalID);
                    }
                }
                if (myObjectPosition != -1)
                {
                    return EnabledMEObjects[myObjectPosition].ConfigID;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return -1;
            }
            return -1;
        }
        /// <summary>
        /// Only the hidden index column is sorted as a number.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == _COL_INDEX)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validates one cell by its column: controller names must pass CheckControllerName and
        /// group names CheckGroupName, and any other column passes. A failure returns ERROR_FORMAT
        /// with an empty message.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool isValid = true;
            switch (columnIndex)
            {
                case _COL_CONTROLLER:
                    if (!CheckControllerName((string)value))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_GROUP:
                    if (!CheckGroupName((string)value))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
            }
            error = RowValidation.OK;
            return isValid;
        }

        /// <summary>
        /// Accepts "-", or a name whose second space-separated word parses as a short, such as
        /// "Controller 2"; "Controller X" fails. A name without a space throws
        /// IndexOutOfRangeException from the Split indexing.
        /// </summary>
        private bool CheckControllerName(string controllerName)
        {
            if (controllerName == "-")
            {
                return true;
            }
            if (!short.TryParse(controllerName.Split(' ')[1], out _))
            {
                return false;
            }
            return true;
        }

        private bool CheckGroupName(string groupName)
        {
            return true;
        }

        /// <summary>
        /// Parses one received line into an ID and a value. The part before '=' goes through
        /// ParseMEExternalID, and id becomes -1 when no object matches. The text between '=' and
        /// the first ';' is the value: "f" is returned as 255. Otherwise the text is parsed with
        /// the invariant culture, so " 001.000000" gives 1.0. Other non-numeric text throws
        /// FormatException.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id, bool useReadDistinction = false) //2ME:000001 = 001.000000;PFV
        {
            string[] aux = line.Split('=');
            id = ParseMEExternalID(aux, useReadDistinction);
            if (aux[1].Split(';')[0] == "f")
            {
                value = 255;
                return;
            }
            value = float.Parse(aux[1].Split(';')[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
        }

        /// <summary>
        /// Returns an empty string when JalvirixMe.CreateSignalViewerLineNoPrefix produces one for
        /// the object. Otherwise it returns the same text prefixed with "1ME:"; the helper runs
        /// twice.
        /// </summary>
        internal string CreateExternalUpdateValueLine(string value, int objConfigID)
        {
            MeObject myObj = GetSortedObject(objConfigID);
            if (JalvirixMe.CreateSignalViewerLineNoPrefix(myObj, value) == "")
            {
                return "";
            }
            return "1ME:" + JalvirixMe.CreateSignalViewerLineNoPrefix(myObj, value);
        }

        /// <summary>
        /// Builds a query line from the object's external ID in uppercase hex, left-padded to eight
        /// digits, so 0x1A3 gives "1ME:000001A3?".
        /// </summary>
        internal string CreateExternalAskValueLine(int objConfigID)
        {
            string cadena = JalvirixMe.ConstructMEExternalID(GetSortedObject(MeObjects[objConfigID].ConfigID)).ToString("X");
            cadena = cadena.PadLeft(8, '0');
            return "1ME:" + cadena + "?";
        }

        /// <summary>
        /// Counts controllers that have any enabled group, then checks the controller and
        /// per-controller group limits. A limit of -1 disables that check, and the failure messages
        /// come from resources.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            var enabledControllers = G50List.Where(x => x.Groups.Any(y => y.Enabled)).ToList();
            if (MaxControllers != -1 && enabledControllers.Count > MaxControllers)
            {
                errorMessage = Resources.license_maxControllers;
                return false;
            }
            if (MaxGroups != -1)
            {
                foreach (var controller in enabledControllers)
                {
                    if (controller.Groups.Where(x => x.Enabled).ToList().Count > MaxGroups)
                    {
                        errorMessage = Resources.license_maxGroups;
                        return false;
                    }
                }
            }
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Checks a received protocol node for the tags CreateExternalXBLNode writes. Tags 1 to 5
        /// must exist; tag 6 is optional, but when present its controller array is checked in
        /// depth.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 1))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 2))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 3))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 4))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 5))
            {
                return false;
            }
            if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 6))
            {
                if (!CheckG50InfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 6)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each controller entry needs tags 1 to 8, and tag 8's group array is checked in turn;
        /// tags 9 and 10 are checked only when present. An empty controller array fails, so a tree
        /// built with no enabled controllers does not pass.
        /// </summary>
        private bool CheckG50InfoFromXBL(XblNode objectsNode)
        {
            XblArray controllerArray = (XblArray)objectsNode.Items[0];
            if (!controllerArray.Items.Any())
            {
                return false;
            }
            for (int o = 0; o < controllerArray.Items.Count(); o++)
            {
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 1))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 2))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 3))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 4))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 5))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 6))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 7))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 8))
                {
                    return false;
                }
                if (!CheckGroupsInfoFromXBL(JalvirixXBL.FindNodeByTag(controllerArray, o, 8)))
                {
                    return false;
                }
                if (JalvirixXBL.CheckArrayByTag(controllerArray, o, 9))
                {
                    if (!CheckUnitsInfoFromXBL(JalvirixXBL.FindNodeByTag(controllerArray, o, 9)))
                    {
                        return false;
                    }
                }
                if (JalvirixXBL.CheckArrayByTag(controllerArray, o, 10))
                {
                    if (!CheckUnitsInfoFromXBL(JalvirixXBL.FindNodeByTag(controllerArray, o, 10)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Each unit entry needs tags 1, 2 and 3, and an empty array fails.
        /// </summary>
        private bool CheckUnitsInfoFromXBL(XblNode objectsNode)
        {
            XblArray controllerArray = (XblArray)objectsNode.Items[0];
            if (!controllerArray.Items.Any())
            {
                return false;
            }
            for (int o = 0; o < controllerArray.Items.Count(); o++)
            {
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 1))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 2))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 3))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each group entry needs tags 1 to 7, which the group builders always write; tag 8, the
        /// meter index, is not checked. An empty array fails.
        /// </summary>
        private bool CheckGroupsInfoFromXBL(XblNode objectsNode)
        {
            XblArray controllerArray = (XblArray)objectsNode.Items[0];
            if (!controllerArray.Items.Any())
            {
                return false;
            }
            for (int o = 0; o < controllerArray.Items.Count(); o++)
            {
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 1))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 2))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 3))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 4))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 5))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 6))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(controllerArray, o, 7))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies a change from one of the three numeric boxes, chosen by the control's Name, and
        /// sets hasChanged when the value differs. hasChanged is never cleared here, so the
        /// caller's flag accumulates over calls. Other senders are ignored, and a sender that is
        /// not a Control throws on the cast.
        /// </summary>
        internal void UpdateInfoExternal(object sender, EventArgs e, ref bool hasChanged)
        {
            Control senderObject = (Control)sender;
            switch (senderObject.Name)
            {
                case "nb_pollPeriod":
                    NumericUpDown poll = (NumericUpDown)senderObject;
                    if (PollPeriod != poll.Value)
                    {
                        hasChanged = true;
                    }
                    PollPeriod = (int)poll.Value;
                    break;
                case "nb_ansTout":
                    NumericUpDown ansTout = (NumericUpDown)senderObject;
                    if (AnswerTimeout != ansTout.Value)
                    {
                        hasChanged = true;
                    }
                    AnswerTimeout = (int)ansTout.Value;
                    break;
                case "nb_conTout":
                    NumericUpDown ctrlAnsTout = (NumericUpDown)senderObject;
                    if (ControllerTimeout != ctrlAnsTout.Value)
                    {
                        hasChanged = true;
                    }
                    ControllerTimeout = (int)ctrlAnsTout.Value;
                    break;
            }
        }

        /// <summary>
        /// License tiers offered in the form: KTS gets two, and any other platform three, starting
        /// with the 15-group tier.
        /// </summary>
        public string[] GetAvailableLicense(PlatformGw platform = PlatformGw.KTS)
        {
            if (platform == PlatformGw.KTS)
                return new string[] { "Small - 50 Groups", "Medium - 100 Groups" };
            return new string[] { "XXS - 15 Groups", "Small - 50 Groups", "Medium - 100 Groups" };
        }
    }
}
