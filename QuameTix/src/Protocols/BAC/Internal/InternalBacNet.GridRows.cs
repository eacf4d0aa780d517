using ClosedXML.Excel;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.KNX;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.BAC.Internal
{
    /// <summary>
    /// Signal grid rules of the BACnet server (row checks, saving a row, multi-edit), rows read
    /// from spreadsheets and ETS exports, and the parameters read back from a gateway.
    /// </summary>
    public partial class InternalBacNet : InternalProtocol
    {
        #region Grid rows

        /// <summary>
        /// Keeps the cells of an edited row consistent with its type: analog objects take units
        /// and COV, binary and multistate objects a state text and a state count, and only
        /// outputs a relinquish default. isCorrect turns false when a number cell cannot be read.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            DataGridViewRow row = dataGridViewRow;
            int configId = Convert.ToInt32(row.Cells[COL_CONFIGID].Value.ToString()) - 1;
            row.Cells[COL_CONFIGID].ReadOnly = true;
            row.Cells[COL_BACNAME].ReadOnly = AutoBacName;

            if (!int.TryParse(row.Cells[COL_BACID].Value.ToString(), out int instance) || instance < 0 || instance > MAX_BACINSTANCE)
            {
                isCorrect = false;
            }
            // A comma decimal is stored with a point, as SaveThisRow reads it with the invariant
            // culture.
            if (row.Cells[COL_RELDEFAULT].Value == null || row.Cells[COL_COVINCREMENT].Value == null || row.Cells[COL_NUMSTATES].Value == null)
            {
                isCorrect = false;
                return row;
            }
            row.Cells[COL_RELDEFAULT].Value = row.Cells[COL_RELDEFAULT].Value.ToString().Replace(",", ".");
            row.Cells[COL_COVINCREMENT].Value = row.Cells[COL_COVINCREMENT].Value.ToString().Replace(",", ".");
            if (row.Cells[COL_RELDEFAULT].Value.ToString() != "-" &&
                !float.TryParse(row.Cells[COL_RELDEFAULT].Value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out float _))
            {
                isCorrect = false;
            }
            if (row.Cells[COL_COVINCREMENT].Value.ToString() != "-" &&
                !float.TryParse(row.Cells[COL_COVINCREMENT].Value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out float _))
            {
                isCorrect = false;
            }
            if (row.Cells[COL_NUMSTATES].Value.ToString() != "-" && !int.TryParse(row.Cells[COL_NUMSTATES].Value.ToString(), out int _))
            {
                isCorrect = false;
            }

            BacnetType type = JalvirixBACnet.ParseBacType(row.Cells[COL_BACTYPE].Value.ToString());
            bool isAnalog = JalvirixBACnet.TypeIsAnalog(type);
            bool isBinary = JalvirixBACnet.TypeIsBinary(type);
            bool isMultistate = JalvirixBACnet.TypeIsMultistate(type);

            if (indexChanged == COL_BACTYPE && configId >= 0 && configId < BacObjects.Count)
            {
                // A new type gets the defaults of its kind; a state text of the other kind
                // (binary against multistate) no longer applies.
                if (isAnalog)
                {
                    if (Convert.ToInt32(row.Cells[COL_UNITS].Value) == -1)
                    {
                        row.Cells[COL_UNITS].Value = 95;
                    }
                    row.Cells[COL_MAPVALUE].Value = "-";
                    if (row.Cells[COL_COVINCREMENT].Value.ToString() == "-")
                    {
                        row.Cells[COL_COVINCREMENT].Value = "0";
                    }
                }
                else
                {
                    row.Cells[COL_UNITS].Value = -1;
                    row.Cells[COL_COVINCREMENT].Value = "-";
                    BACNetSrvObject previous = BacObjects[configId];
                    if ((JalvirixBACnet.ObjectIsBinary(previous) && isMultistate) ||
                        (JalvirixBACnet.ObjectIsMultistate(previous) && isBinary) ||
                        JalvirixBACnet.ObjectIsAnalog(previous))
                    {
                        row.Cells[COL_MAPVALUE].Value = "-";
                    }
                }
            }

            if (isAnalog)
            {
                row.Cells[COL_UNITS].ReadOnly = false;
                row.Cells[COL_MAPVALUE].Value = "-";
                row.Cells[COL_MAPVALUE].ReadOnly = true;
                row.Cells[COL_COVINCREMENT].ReadOnly = false;
                row.Cells[COL_NUMSTATES].Value = "-";
                row.Cells[COL_NUMSTATES].ReadOnly = true;
            }
            else
            {
                row.Cells[COL_UNITS].Value = -1;
                row.Cells[COL_UNITS].ReadOnly = true;
                row.Cells[COL_MAPVALUE].ReadOnly = ForceName;
                row.Cells[COL_COVINCREMENT].Value = "-";
                row.Cells[COL_COVINCREMENT].ReadOnly = true;

                int lutIndex = isCorrect ? ParseLutIndex(GetCellText(row, COL_MAPVALUE)) : -1;
                if (isBinary)
                {
                    // Binary objects always have two states.
                    row.Cells[COL_NUMSTATES].Value = "2";
                    row.Cells[COL_NUMSTATES].ReadOnly = true;
                }
                else if (isMultistate)
                {
                    if (lutIndex == -1)
                    {
                        // Without a state text the count is typed by hand; a count left over from
                        // another kind of object becomes the multistate default.
                        if (row.Cells[COL_NUMSTATES].Value.ToString() == "-" || indexChanged == COL_MAPVALUE || indexChanged == COL_BACTYPE)
                        {
                            row.Cells[COL_NUMSTATES].Value = ushort.MaxValue.ToString();
                        }
                        row.Cells[COL_NUMSTATES].ReadOnly = false;
                    }
                    else if (lutIndex < MultiStateValues.Count)
                    {
                        // The count follows the state text table.
                        row.Cells[COL_NUMSTATES].Value = MultiStateValues[lutIndex].ElementsCount.ToString();
                        row.Cells[COL_NUMSTATES].ReadOnly = true;
                    }
                }
            }

            // Only outputs take a relinquish default; a multistate output needs a state (1 or
            // more) and other outputs start at 0.
            if (JalvirixBACnet.TypeIsOutput(type))
            {
                string relinquish = row.Cells[COL_RELDEFAULT].Value.ToString();
                if (isMultistate && (relinquish == "-" || relinquish == "0"))
                {
                    row.Cells[COL_RELDEFAULT].Value = "1";
                }
                else if (relinquish == "-")
                {
                    row.Cells[COL_RELDEFAULT].Value = "0";
                }
                row.Cells[COL_RELDEFAULT].ReadOnly = false;
            }
            else
            {
                row.Cells[COL_RELDEFAULT].Value = "-";
                row.Cells[COL_RELDEFAULT].ReadOnly = true;
            }

            if (configId >= 0 && configId < BacObjects.Count && BacObjects[configId].IsFixed)
            {
                row.Cells[COL_BACTYPE].ReadOnly = true;
                row.Cells[COL_UNITS].ReadOnly = true;
            }
            return row;
        }

        /// <summary>
        /// Stores the checked row into the object at index (indexChanged is the object index
        /// here). With automatic names the grid shows prefix and name, so the name is kept.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int indexChanged)
        {
            BACNetSrvObject auxObject = new BACNetSrvObject(BacObjects[indexChanged]);
            auxObject.ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[COL_CONFIGID].Value.ToString()) - 1);
            auxObject.ExternalID = auxObject.ConfigID;
            if (!AutoBacName)
            {
                auxObject.Name = tempDataRow.Cells[COL_BACNAME].Value == null ? "" : tempDataRow.Cells[COL_BACNAME].Value.ToString();
            }
            auxObject.Description = tempDataRow.Cells[COL_DESCRIPTION].Value == null ? "" : tempDataRow.Cells[COL_DESCRIPTION].Value.ToString();
            auxObject.TypeIndex = JalvirixBACnet.ParseBacType(tempDataRow.Cells[COL_BACTYPE].Value.ToString());
            auxObject.BacInstance = Convert.ToInt32(tempDataRow.Cells[COL_BACID].Value.ToString());
            auxObject.Active = Convert.ToBoolean(tempDataRow.Cells[COL_ENABLED].Value);
            auxObject.BacUnits = JalvirixBACnet.GetUnitsFromIndex(Convert.ToInt32(tempDataRow.Cells[COL_UNITS].Value));
            auxObject.NcConfig = auxObject.NcConfig == null ? new NotificationClassConfig() : new NotificationClassConfig(auxObject.NcConfig);
            auxObject.NcConfig.NotificationIndex = ParseLutIndex(GetCellText(tempDataRow, COL_NC));
            auxObject.LutIndex = ParseLutIndex(GetCellText(tempDataRow, COL_MAPVALUE));
            auxObject.StatesCount = GetNumOfStatesFromString(tempDataRow.Cells[COL_NUMSTATES].Value.ToString());
            auxObject.RelinquishDefault = GetFloatFromString(tempDataRow.Cells[COL_RELDEFAULT].Value.ToString());
            auxObject.Cov = GetFloatFromString(tempDataRow.Cells[COL_COVINCREMENT].Value.ToString());
            auxObject.ObjectID = JalvirixBACnet.GetObjectID(auxObject.TypeIndex, auxObject.BacInstance);
            auxObject.Prefix = GetPrefixFromObject(auxObject);
            BacObjects[indexChanged] = auxObject;
        }

        /// <summary>
        /// Input objects are read by the gateway only; every other type can be written.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            return !JalvirixBACnet.ObjectIsInput(BacObjects[index]);
        }

        public override bool SortByNumber(int index)
        {
            return index == COL_CONFIGID || index == COL_BACID || index == COL_NUMSTATES ||
                   index == COL_RELDEFAULT || index == COL_COVINCREMENT;
        }

        /// <summary>
        /// Every column of the server grid can be edited on several rows at once.
        /// </summary>
        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Whether a value edited on the first selected row may also be written to rowIndex. The
        /// type and units need the caller's permission, a state text only goes to objects of
        /// the same kind as the first row, and the value must be allowed for that row's object.
        /// A column past the server's own belongs to the other protocol, which checks it.
        /// </summary>
        internal bool CheckThisValue(int firstRowIndex, int rowIndex, object value, int columnIndex, bool allowChangeType = false, bool allowChangeUnits = false)
        {
            if (columnIndex >= ColumnsCount)
            {
                return true;
            }
            if (columnIndex == COL_BACTYPE && !allowChangeType)
            {
                return false;
            }
            if (columnIndex == COL_UNITS && !allowChangeUnits)
            {
                return false;
            }
            if (columnIndex == COL_MAPVALUE && (value == null || value.ToString() != "-"))
            {
                BACNetSrvObject first = BacObjects[firstRowIndex];
                BACNetSrvObject current = BacObjects[rowIndex];
                bool sameKind = (JalvirixBACnet.ObjectIsMultistate(first) && JalvirixBACnet.ObjectIsMultistate(current)) ||
                                (JalvirixBACnet.ObjectIsBinary(first) && JalvirixBACnet.ObjectIsBinary(current));
                if (!sameKind)
                {
                    return false;
                }
            }
            if (value == null)
            {
                return false;
            }
            object checkedValue = columnIndex == COL_ENABLED ? value : value.ToString();
            return CheckAllowedValue(columnIndex, rowIndex, checkedValue, out string _, out RowValidation _);
        }

        /// <summary>
        /// Builds an object from a spreadsheet or grid row whose server columns start at
        /// offsetColumn. With withConversions the map, filters and operations are read from the
        /// conversions cell (the one before the last); otherwise the object has none.
        /// isError marks a fixed virtual error signal and isCommonVirtual a fixed general one.
        /// </summary>
        internal BACNetSrvObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0,
            bool isError = false, bool isCommonVirtual = false, bool withConversions = true)
        {
            BACNetSrvObject auxObject = new BACNetSrvObject();
            auxObject.ConfigID = (short)offsetCfgId;
            auxObject.ExternalID = auxObject.ConfigID;
            auxObject.Active = Convert.ToBoolean(row.Cells[COL_ENABLED + offsetColumn].Value);
            auxObject.Description = GetCellText(row, COL_DESCRIPTION + offsetColumn);
            auxObject.Name = TypeUtils.GetStringWithTruncate(GetCellText(row, COL_BACNAME + offsetColumn), MAX_BACNAME_LENGTH);
            auxObject.TypeIndex = JalvirixBACnet.ParseBacType(GetCellText(row, COL_BACTYPE + offsetColumn));
            auxObject.BacInstance = Convert.ToInt32(GetCellText(row, COL_BACID + offsetColumn));
            auxObject.ObjectID = JalvirixBACnet.GetObjectID(auxObject.TypeIndex, auxObject.BacInstance);
            auxObject.Prefix = GetPrefixFromObject(auxObject);
            auxObject.BacUnits = JalvirixBACnet.GetUnitsFromFullString(GetCellText(row, COL_UNITS + offsetColumn));
            auxObject.NcConfig = new NotificationClassConfig();
            auxObject.NcConfig.NotificationIndex = ParseLutIndex(GetCellText(row, COL_NC + offsetColumn));
            auxObject.LutIndex = ParseLutIndex(GetCellText(row, COL_MAPVALUE + offsetColumn));
            auxObject.StatesCount = GetNumOfStatesFromString(GetCellText(row, COL_NUMSTATES + offsetColumn));
            auxObject.RelinquishDefault = GetFloatFromString(GetCellText(row, COL_RELDEFAULT + offsetColumn));
            auxObject.Cov = GetFloatFromString(GetCellText(row, COL_COVINCREMENT + offsetColumn));
            if (withConversions)
            {
                string conversions = GetCellText(row, row.Cells.Count - 2);
                auxObject.MapIndex = JalvirixConversion.ConvertStringToMapIndex(conversions);
                auxObject.FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, conversions);
                auxObject.OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, conversions);
            }
            else
            {
                auxObject.MapIndex = -1;
            }
            auxObject.ConversionID = MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED;
            auxObject.IsFixed = isError || isCommonVirtual;
            auxObject.IsVirtual = isError || isCommonVirtual;
            auxObject.IsGeneral = isCommonVirtual;
            return auxObject;
        }

        /// <summary>
        /// Adds an object for a group address row of an ETS export: a binary value for 1-bit
        /// datapoints and an analog value for the rest, named after the description.
        /// </summary>
        internal bool ExtractObjectInfoFromESFRow(DataGridViewRow row, int cfgID, bool isESF, string description)
        {
            try
            {
                BacnetType type = JalvirixKnx.GetBACTypeFromKNXEIS(GetEsfDpt(row, isESF));
                string name = TypeUtils.GetStringWithTruncate(description ?? "", MAX_BACNAME_LENGTH);
                int units = JalvirixBACnet.TypeIsAnalog(type) ? 95 : -1;
                CreateBacNetObject(name, type, true, units, MAX_TOTAL_BYTES_DESCRIPTION_EXTENDED, -1, -1, cfgID, cfgID,
                    false, false, -1, -1, false, description ?? "");
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }

        /// <summary>
        /// Follows a changed group address row: when its datapoint gives another object type the
        /// object takes that type with the defaults of the new kind; otherwise it is kept.
        /// </summary>
        internal void ReplaceObjectFromESFRow(DataGridViewRow row, int objectIndex, bool isESF)
        {
            BACNetSrvObject newObject = new BACNetSrvObject(BacObjects[objectIndex]);
            BacnetType type = JalvirixKnx.GetBACTypeFromKNXEIS(GetEsfDpt(row, isESF));
            if (type != newObject.TypeIndex)
            {
                List<BACNetSrvObject> others = BacObjects.Where((x, i) => i != objectIndex).ToList();
                newObject.TypeIndex = type;
                newObject.BacInstance = JalvirixBACnet.GetNextBACInstance(newObject.BacInstance, type, others);
                newObject.ObjectID = JalvirixBACnet.GetObjectID(type, newObject.BacInstance);
                newObject.Prefix = GetPrefixFromObject(newObject);
                newObject.LutIndex = -1;
                newObject.BacUnits = JalvirixBACnet.GetUnitsFromIndex(JalvirixBACnet.TypeIsAnalog(type) ? 95 : -1);
                newObject.Cov = JalvirixBACnet.TypeIsAnalog(type) ? 0 : -1;
                newObject.StatesCount = CalculateNumOfStates(newObject);
                newObject.RelinquishDefault = JalvirixBACnet.TypeIsOutput(type) ? (JalvirixBACnet.TypeIsMultistate(type) ? 1 : 0) : -1;
            }
            BacObjects[objectIndex] = newObject;
        }

        /// <summary>
        /// The datapoint cell of an ETS export row; the other export format has one more column
        /// in front.
        /// </summary>
        private static string GetEsfDpt(DataGridViewRow row, bool isESF)
        {
            int offset = isESF ? 0 : 1;
            return row.Cells[5 + offset].Value?.ToString();
        }

        /// <summary>
        /// After a row is deleted or inserted, the objects after offset move by increment;
        /// ConfigID and ExternalID stay equal.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < BacObjects.Count; i++)
            {
                BACNetSrvObject newObject = new BACNetSrvObject(BacObjects[i]);
                newObject.ConfigID = (short)(BacObjects[i].ConfigID + increment);
                newObject.ExternalID = newObject.ConfigID;
                BacObjects[i] = newObject;
            }
        }

        /// <summary>
        /// Shows a generated name (read-only) or, with isCustomName, the object's own name
        /// (editable) in the name cell.
        /// </summary>
        internal void SetThisBACName(int idx, string fixedName, bool isCustomName = false)
        {
            BACNetSrvObject bacObject = BacObjects[idx];
            UpdateObjectInDataGridView?.Invoke(new CellModificationModel()
            {
                ColIndex = COL_BACNAME,
                NewValue = isCustomName ? bacObject.Name : fixedName,
                ObjIndex = bacObject.ConfigID,
                ReadOnly = !isCustomName
            }, new EventArgs());
        }

        /// <summary>
        /// With automatic names every object gets the type and instance prefix (for example
        /// "AV_3_"), the name is shortened to fit, and the name cell becomes read-only; without
        /// them the plain name is shown and can be edited.
        /// </summary>
        internal void UpdateBacName(bool autoBacName)
        {
            AutoBacName = autoBacName;
            for (int i = 0; i < BacObjects.Count; i++)
            {
                BACNetSrvObject bacObject = new BACNetSrvObject(BacObjects[i]);
                bacObject.Prefix = GetPrefixFromObject(bacObject);
                if (autoBacName)
                {
                    bacObject.Name = JalvirixBACnet.TruncateNameAndPrefix(MAX_BACNAME_LENGTH, bacObject);
                }
                BacObjects[i] = bacObject;
                UpdateObjectInDataGridView?.Invoke(new CellModificationModel()
                {
                    ColIndex = COL_BACNAME,
                    NewValue = autoBacName ? bacObject.Prefix + bacObject.Name : bacObject.Name,
                    ObjIndex = bacObject.ConfigID,
                    ReadOnly = autoBacName
                }, new EventArgs());
            }
        }

        /// <summary>
        /// Numbers the instances of each object type from startIndex in steps of increment, in
        /// list order (for example AV 1, 2, 3 and BV 1, 2 from 1 in steps of 1). Fixed objects keep
        /// their instance; numbering stops at the largest instance.
        /// </summary>
        internal void AutoEnumBACInstance(int startIndex, int increment)
        {
            Dictionary<BacnetType, int> nextInstance = new Dictionary<BacnetType, int>();
            for (int i = 0; i < BacObjects.Count; i++)
            {
                if (BacObjects[i].IsFixed)
                {
                    continue;
                }
                BacnetType type = BacObjects[i].TypeIndex;
                int instance = nextInstance.ContainsKey(type) ? nextInstance[type] : startIndex;
                if (instance < 0 || instance > MAX_BACINSTANCE)
                {
                    continue;
                }
                nextInstance[type] = instance + increment;

                BACNetSrvObject bacObject = new BACNetSrvObject(BacObjects[i]);
                bacObject.BacInstance = instance;
                bacObject.ObjectID = JalvirixBACnet.GetObjectID(type, instance);
                bacObject.Prefix = GetPrefixFromObject(bacObject);
                BacObjects[i] = bacObject;
                UpdateObjectInDataGridView?.Invoke(new CellModificationModel()
                {
                    ColIndex = COL_BACID,
                    NewValue = instance.ToString(),
                    ObjIndex = bacObject.ConfigID
                }, new EventArgs());
                if (AutoBacName)
                {
                    UpdateObjectInDataGridView?.Invoke(new CellModificationModel()
                    {
                        ColIndex = COL_BACNAME,
                        NewValue = bacObject.Prefix + bacObject.Name,
                        ObjIndex = bacObject.ConfigID,
                        ReadOnly = true
                    }, new EventArgs());
                }
            }
        }

        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(COL_CONFIGID + offset);
            visibleCols.Add(COL_DESCRIPTION + offset);
            visibleCols.Add(COL_BACNAME + offset);
            visibleCols.Add(COL_BACTYPE + offset);
            visibleCols.Add(COL_BACID + offset);
        }

        internal bool VisibleSummaryCol(int index)
        {
            return index == COL_CONFIGID || index == COL_BACNAME || index == COL_BACTYPE ||
                   index == COL_BACID || index == COL_UNITS;
        }

        /// <summary>
        /// The sheet of the spreadsheet template that lists every unit under a bold "Units"
        /// header.
        /// </summary>
        internal IXLWorksheet GetExcelSheet(XLWorkbook wb)
        {
            IXLWorksheet unitsSheet = wb.Worksheets.Add(_myTabName);
            unitsSheet.Cell(1, 1).Value = "Units";
            unitsSheet.Cell(1, 1).Style.Font.Bold = true;
            unitsSheet.Cell(1, 1).WorksheetColumn().Width = 100;
            DataGridViewComboBoxCell units = JalvirixBACnet.PopulateUnitsComboBox(new DataGridViewComboBoxCell());
            for (int i = 0; i < units.Items.Count; i++)
            {
                unitsSheet.Cell(i + 2, 1).Value = units.Items[i].ToString();
            }
            return unitsSheet;
        }

        /// <summary>
        /// Inserts the write priority cell of the signal viewer at position 1: a drop-down with the
        /// priorities 1 to 16 and "RD" (relinquish) for outputs (type text with "O"), and a grey
        /// read-only cell for the rest.
        /// </summary>
        internal static void AddPriorityCell(DataGridViewRow aux, bool internalEnabled)
        {
            if (internalEnabled && aux.Cells.Count > 4 && aux.Cells[4].Value != null && aux.Cells[4].Value.ToString().Contains("O"))
            {
                DataGridViewComboBoxCell priorityCell = new DataGridViewComboBoxCell();
                priorityCell.Style.BackColor = Color.White;
                priorityCell.FlatStyle = FlatStyle.Flat;
                for (int priority = 1; priority <= 16; priority++)
                {
                    priorityCell.Items.Add(priority.ToString());
                }
                priorityCell.Items.Add("RD");
                priorityCell.Value = "16";
                aux.Cells.Insert(1, priorityCell);
                priorityCell.ReadOnly = false;
            }
            else
            {
                DataGridViewCell emptyCell = new DataGridViewTextBoxCell();
                emptyCell.Style.BackColor = Color.LightGray;
                aux.Cells.Insert(1, emptyCell);
                emptyCell.ReadOnly = true;
            }
        }

        #endregion

        #region Signal viewer

        /// <summary>
        /// Reads a value line of the gateway, "0BS:OBJECTID=value[;x;priority]" with the object
        /// identifier in hex. id is the ConfigID of the enabled object (or error signal) with
        /// that identifier, or -1; "f" is read as 255.
        /// </summary>
        internal void ParseInternalChangeOfValue(string line, ref double value, ref int id, ref int optParam1)
        {
            string[] parts = line.Split('=');
            int objectID = int.Parse(parts[0].Split(':')[1], NumberStyles.HexNumber);
            BACNetSrvObject bacObject = EnabledBacObjects?.Find(x => x.ObjectID == objectID);
            if (bacObject == null && ErrorSignals != null)
            {
                bacObject = ErrorSignals.Find(x => x.ObjectID == objectID);
            }
            id = bacObject != null ? bacObject.ConfigID : -1;

            string[] values = parts[1].Split(';');
            if (parts[1].Split(';')[0] == "f")
            {
                value = 255;
            }
            else
            {
                value = float.Parse(values[0], CultureInfo.InvariantCulture.NumberFormat);
            }
            if (values.Length == 3)
            {
                optParam1 = Convert.ToInt32(values[2]);
            }
        }

        #endregion

        #region Receive from gateway

        /// <summary>
        /// Takes the settings of a configuration received from the gateway: device name, media,
        /// instance, the BACnet/IP and MS/TP parameters and the settings of the calendars,
        /// schedules and notification classes in the objects node.
        /// </summary>
        internal void UpdateBACNetParametersFromXBL(XblElement bacXBL)
        {
            XblNode bacNode = (XblNode)bacXBL;
            foreach (XblElement item in bacNode.Items)
            {
                switch (item.tagId)
                {
                    case 1:
                        DeviceName = XBLParser.ConvertByteArrayFixedToString(item.rawContent);
                        break;
                    case 2:
                        Media = item.rawContent[0] != 0;
                        break;
                    case 4:
                        DeviceInstance = (int)ReadUInt32BigEndian(item.rawContent);
                        break;
                    case 5:
                        UpdateBacNetIPFromXBL((XblNode)item);
                        break;
                    case 6:
                        UpdateBacNetMSTPFromXBL((XblNode)item);
                        break;
                    case 7:
                        ExtractObjectsInfoFromXBL((XblNode)item);
                        break;
                }
            }
        }

        private void UpdateBacNetIPFromXBL(XblNode ipNode)
        {
            foreach (XblElement item in ipNode.Items)
            {
                switch (item.tagId)
                {
                    case 1:
                        UdpPort = (ushort)((item.rawContent[0] << 8) | item.rawContent[1]);
                        break;
                    case 2:
                        IsForeignDevice = item.rawContent[0] != 0;
                        break;
                    case 3:
                        BbmdIP = new IPAddress(item.rawContent.Take(4).ToArray()).ToString();
                        break;
                    case 4:
                        RegistrationTTL = (short)((item.rawContent[0] << 8) | item.rawContent[1]);
                        break;
                    case 5:
                        IsBBMD = item.rawContent[0] != 0;
                        break;
                    case 6:
                        BdtTable = JalvirixBACnet.ExtractBDTInfoFromXBL(item.rawContent);
                        break;
                }
            }
        }

        private void UpdateBacNetMSTPFromXBL(XblNode mstpNode)
        {
            foreach (XblElement item in mstpNode.Items)
            {
                switch (item.tagId)
                {
                    case 1:
                        MaxMasters = item.rawContent[0];
                        break;
                    case 2:
                        MaxInfoFrames = item.rawContent[0];
                        break;
                    case 3:
                        MacAddress = item.rawContent[0];
                        break;
                    case 4:
                        Baudrate = item.rawContent[0];
                        break;
                    case 5:
                        PfmTimeout = item.rawContent[0];
                        break;
                    case 6:
                        TpTimeout = item.rawContent[0];
                        break;
                }
            }
        }

        private static uint ReadUInt32BigEndian(byte[] content)
        {
            return ((uint)content[0] << 24) | ((uint)content[1] << 16) | ((uint)content[2] << 8) | content[3];
        }

        /// <summary>
        /// Writes the settings received from the gateway into the project's BACnet node: the
        /// XBL is taken as in UpdateBACNetParametersFromXBL and the device, BACnet/IP and MS/TP
        /// elements of the node are set from it.
        /// </summary>
        internal void UpdateXMLNodeFromXBL(XmlNode protocolNode, XblNode bacXBL, XmlDocument xDoc)
        {
            UpdateBACNetParametersFromXBL(bacXBL);

            SetElementText(protocolNode, "DevName", DeviceName, xDoc);
            SetElementText(protocolNode, "Media", Media.ToString(), xDoc);
            SetElementText(protocolNode, "DevInstance", DeviceInstance.ToString(), xDoc);

            XmlNode ipNode = GetOrCreateElement(protocolNode, "BACnetIP", xDoc);
            SetElementText(ipNode, "UDPPort", UdpPort.ToString(), xDoc);
            SetElementText(ipNode, "ForeignDevice", IsForeignDevice.ToString(), xDoc);
            SetElementText(ipNode, "BBMDIP", BbmdIP, xDoc);
            SetElementText(ipNode, "RegistrationTTL", RegistrationTTL.ToString(), xDoc);
            SetElementText(ipNode, "BBMD", IsBBMD.ToString(), xDoc);
            XmlNode bdtNode = GetOrCreateElement(ipNode, "BDTTables", xDoc);
            bdtNode.RemoveAll();
            XmlDocument owner = protocolNode.OwnerDocument ?? xDoc;
            foreach (BacBDTObject bdtObject in BdtTable)
            {
                bdtNode.AppendChild(owner.ImportNode(bdtObject.ToXml(xDoc), true));
            }

            XmlNode mstpNode = GetOrCreateElement(protocolNode, "BACnetMSTP", xDoc);
            SetElementText(mstpNode, "MaxMasters", MaxMasters.ToString(), xDoc);
            SetElementText(mstpNode, "MaxInfoFrames", MaxInfoFrames.ToString(), xDoc);
            SetElementText(mstpNode, "MACAddress", MacAddress.ToString(), xDoc);
            SetElementText(mstpNode, "Baudrate", Baudrate.ToString(), xDoc);
            SetElementText(mstpNode, "PfmTimeout", PfmTimeout.ToString(), xDoc);
            SetElementText(mstpNode, "TpTimeout", TpTimeout.ToString(), xDoc);
        }

        private static XmlNode GetOrCreateElement(XmlNode parent, string name, XmlDocument xDoc)
        {
            XmlNode element = parent.SelectSingleNode(name);
            if (element == null)
            {
                XmlDocument owner = parent.OwnerDocument ?? xDoc;
                element = owner.CreateElement(name);
                parent.AppendChild(element);
            }
            return element;
        }

        private static void SetElementText(XmlNode parent, string name, string text, XmlDocument xDoc)
        {
            GetOrCreateElement(parent, name, xDoc).InnerText = text ?? "";
        }

        #endregion

        #region Cell text

        /// <summary>
        /// "-" or an empty cell (nothing chosen) gives -1; otherwise the number in front of ':'
        /// ("3: Off; On").
        /// </summary>
        private int ParseLutIndex(string cellText)
        {
            if (string.IsNullOrEmpty(cellText) || cellText == "-")
            {
                return -1;
            }
            return Convert.ToInt32(cellText.Split(':')[0].Trim());
        }

        private static string GetCellText(DataGridViewRow row, int index)
        {
            object value = row.Cells[index].Value;
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// "-" gives -1 (not set); a comma decimal is read as a point.
        /// </summary>
        private static float GetFloatFromString(string text)
        {
            if (text == "-")
            {
                return -1;
            }
            return Convert.ToSingle(text.Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        private static int GetNumOfStatesFromString(string text)
        {
            if (text == "-")
            {
                return -1;
            }
            return Convert.ToInt32(text);
        }

        #endregion
    }
}
