/*
 * Builds an EDE spreadsheet with ClosedXML that describes this BACnet server's device and objects.
 * It also edits and lists the BDT, whose first entry is treated as the BBMD. On the main sheet,
 * WriteEDEHeader fills rows 1–6; WriteEDETable then writes the row-7 mandatory/optional band, the
 * row-8 column names and one data row per exported item from row 9 down. AddEDEWorksheets appends
 * the State-Texts, Unit-Texts and Object-Types lookup sheets. The lookup sheets are built from the
 * same collections with the same filters as the main sheet, so the reference numbers, unit codes
 * and type codes in the main sheet match rows in those sheets.
 */
using ClosedXML.Excel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.BAC.Internal
{
    /// <summary>
    /// BACnet internal protocol class
    /// </summary>
    public partial class InternalBacNet : InternalProtocol
    {





        #region Server objects configuration
        #endregion

        /// <summary>
        /// EDE header for BACnet export
        /// </summary>
        /// <param name="worksheet">EDE worksheet</param>
        internal void WriteEDEHeader(IXLWorksheet worksheet, string _projectName)
        {
            // Row 1 holds the title line. Rows 2–6 are key/value pairs, with the key in column A
            // and the value in column B, which is the block the styling at the end of this method
            // shades and frames.
            worksheet.Cell(1, 1).Value = "# Proposal_Engineering-Data-Exchange - B.I.G.-EU";
            worksheet.Cell(2, 1).Value = "PROJECT_NAME";
            // The project name is written as given and right-aligned, like the author cell below.
            worksheet.Cell(2, 2).Value = _projectName;
            worksheet.Cell(2, 2).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Right);

            worksheet.Cell(3, 1).Value = "VERSION_OF_REFERENCEFILE";
            worksheet.Cell(3, 2).Value = "1";

            worksheet.Cell(4, 1).Value = "TIMESTAMP_OF_LAST_CHANGE";
            // The date comes from the local clock in the current culture's short date pattern, so
            // exports made under different regional settings give different text; it is stored as
            // a string, not as a date cell.
            worksheet.Cell(4, 2).Value = System.DateTime.Now.ToShortDateString();

            worksheet.Cell(5, 1).Value = "AUTHOR_OF_LAST_CHANGE";
            worksheet.Cell(5, 2).Value = JalvirixOem.ManufacturerName;
            worksheet.Cell(5, 2).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Right);

            worksheet.Cell(6, 1).Value = "VERSION_OF_LAYOUT";
            worksheet.Cell(6, 2).Value = "2.3";

            // Only the key column is bold, while the shading and outer frame cover both key and
            // value columns of rows 2–6.
            worksheet.Range("A2:A6").Style.Font.Bold = true;
            worksheet.Range("A2:B6").Style.Fill.SetBackgroundColor(XLColor.LightGray);
            worksheet.Range("A2:B6").Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
        }

        /// <summary>
        /// EDE table for BACnet export
        /// </summary>
        /// <param name="worksheet">EDE worksheet</param>
        internal void WriteEDETable(IXLWorksheet worksheet)
        {
            // Row 7 marks columns A–E (1–5) as mandatory and F–Q (6–17) as optional. The red and
            // green fills below follow the same split, and the Q bound recurs in FillColumnHeader
            // and FillBACnetData, so a new column needs changes in all three places.
            worksheet.Cell(7, 1).Value = "#mandatory";
            worksheet.Cell(7, 2).Value = "mandatory";
            worksheet.Cell(7, 3).Value = "mandatory";
            worksheet.Cell(7, 4).Value = "mandatory";
            worksheet.Cell(7, 5).Value = "mandatory";
            worksheet.Cell(7, 6).Value = "optional";
            worksheet.Cell(7, 7).Value = "optional";
            worksheet.Cell(7, 8).Value = "optional";
            worksheet.Cell(7, 9).Value = "optional";
            worksheet.Cell(7, 10).Value = "optional";
            worksheet.Cell(7, 11).Value = "optional";
            worksheet.Cell(7, 12).Value = "optional";
            worksheet.Cell(7, 13).Value = "optional";
            worksheet.Cell(7, 14).Value = "optional";
            worksheet.Cell(7, 15).Value = "optional";
            worksheet.Cell(7, 16).Value = "optional";
            worksheet.Cell(7, 17).Value = "optional";

            worksheet.Range("A7:E7").Style.Fill.SetBackgroundColor(XLColor.Red);
            worksheet.Range("F7:Q7").Style.Fill.SetBackgroundColor(XLColor.MediumSeaGreen);

            // Borders for rows 7 and 8 are set here before row 8 has content; FillColumnHeader
            // only sets values and fills, so these borders remain.
            worksheet.Range("A7:Q8").Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
            worksheet.Range("A7:Q8").Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);

            worksheet.Range("A7:Q7").Style.Font.Bold = true;

            // Column names must be in row 8 before FillBACnetData runs, because it writes fixed
            // rows from 9 onward and assumes rows 7 and 8 are taken.
            FillColumnHeader(worksheet);

            FillBACnetData(worksheet);
        }
        /// <summary>
        /// Update the BBMD address on the config object
        /// </summary>
        /// <param name="ip">BBMD IP address</param>
        /// <param name="isDHCP">BBMD IP config mode</param>
        internal void UpdateBBMDIP(string ip,bool isDHCP)
        {
            // Only entry 0 of BdtTable is updated. With an empty table the call does nothing and
            // the address and mode are dropped.
            if (BdtTable.Count > 0)
            {
                BdtTable[0].Ip = ip;
                // FixedIp is stored as the inverse of isDHCP; for example, isDHCP true stores
                // FixedIp false, and the given ip is still kept.
                BdtTable[0].FixedIp = !isDHCP;
            }
        }
        /// <summary>
        /// Update BBMD port on the config object
        /// </summary>
        /// <param name="port">BBMD port</param>
        internal void UpdateBBMDPort(int port) 
        {
            if (BdtTable.Count > 0) 
            {
                // The port is kept as its decimal string, e.g. 47808 becomes "47808"; no range
                // check is made here.
                BdtTable[0].Port = port.ToString();
            }
        }
        #region Private Methods
        /// <summary>
        /// EDE Header for BACnet exports
        /// </summary>
        /// <param name="worksheet">EDE worksheet</param>
        private void FillColumnHeader(IXLWorksheet worksheet)
        {
            // One name per EDE column 1–17 (A–Q), in the same order the data rows fill them.
            worksheet.Cell(8, 1).Value = "# keyname";
            worksheet.Cell(8, 2).Value = "device obj.-instance";
            worksheet.Cell(8, 3).Value = "object-name";
            worksheet.Cell(8, 4).Value = "object-type";
            worksheet.Cell(8, 5).Value = "object-instance";
            worksheet.Cell(8, 6).Value = "description";
            worksheet.Cell(8, 7).Value = "present-value-default";
            worksheet.Cell(8, 8).Value = "min-present-value";
            worksheet.Cell(8, 9).Value = "max-present-value";
            // The settable and supports-COV headers use _COL_RELDEFAULT and _COL_COVINCREMENT.
            // SetDeviceRow and FillBACnetData write their Y/N values through the same two
            // constants, so header and values stay in one column as long as all three methods keep
            // using them.
            worksheet.Cell(8, _COL_RELDEFAULT).Value = "settable";
            worksheet.Cell(8, _COL_COVINCREMENT).Value = "supports COV";
            worksheet.Cell(8, MAX_TIMEVALUES).Value = "hi-limit";
            worksheet.Cell(8, 13).Value = "low-limit";
            worksheet.Cell(8, 14).Value = "state-text-reference";
            worksheet.Cell(8, 15).Value = "unit-code";
            worksheet.Cell(8, MAX_EXCEPTIONS).Value = "vendor-specific-address";
            worksheet.Cell(8, 17).Value = "notification-class";


            // Range fills come first and the per-cell fills for columns 4, 14 and 15 after them,
            // because the later fill wins. These three colours recur on every data row and on the
            // matching lookup sheets: Gold for Object-Types, LightGreen for State-Texts and
            // DeepSkyBlue for Unit-Texts.
            worksheet.Range("A8:E8").Style.Fill.SetBackgroundColor(XLColor.Red);
            worksheet.Range("F8:Q8").Style.Fill.SetBackgroundColor(XLColor.MediumSeaGreen);
            worksheet.Cell(8, 4).Style.Fill.SetBackgroundColor(XLColor.Gold);
            worksheet.Cell(8, 14).Style.Fill.SetBackgroundColor(XLColor.LightGreen);
            worksheet.Cell(8, 15).Style.Fill.SetBackgroundColor(XLColor.DeepSkyBlue);
        }

        /// <summary>
        /// EDE BACnet device list data
        /// </summary>
        /// <param name="worksheet">BACnet EDE worksheet</param>
        private void FillBACnetData(IXLWorksheet worksheet)
        {
            // Tracing row: it starts at 0, the device row goes to fixed sheet row 9, row++ makes
            // it 1, and row + 9 makes it 10. The first object therefore lands on row 10, directly
            // under the device row.
            int row = 0;
            SetDeviceRow(worksheet);
            row++;
            // Each distinct state-text table gets a reference number equal to its position in
            // used_mstates. Multistate objects add their LutIndex, and binary objects add LutIndex
            // + 100 so the two kinds never share an entry. Example: active objects multistate LUT
            // 2, binary LUT 0, multistate LUT 2 give [2, 100]; both multistate objects get
            // reference 0 and the binary one gets 1. SetStateTextWorksheet rebuilds this list with
            // the same loop, so both must change together.
            List<int> used_mstates = new List<int>();
            // Only Active objects are exported, and the lookup sheets apply the same filter.
            List<BACNetSrvObject> enabledObjects = BacObjects.Where(x => x.Active).ToList();

            for (int i = 0; i < enabledObjects.Count; i++)
            {
                // Objects with LutIndex -1 have no state table and are skipped. Objects that are
                // neither multistate nor binary are also skipped, whatever their LutIndex.
                if (enabledObjects[i].LutIndex != -1 && JalvirixBACnet.ObjectIsMultistate(enabledObjects[i]) && !used_mstates.Contains(enabledObjects[i].LutIndex))
                {
                    used_mstates.Add(enabledObjects[i].LutIndex);
                }
                else if (enabledObjects[i].LutIndex != -1 && JalvirixBACnet.ObjectIsBinary(enabledObjects[i]) && !used_mstates.Contains(enabledObjects[i].LutIndex+100))
                {
                    used_mstates.Add(enabledObjects[i].LutIndex+100);//Binary uses states indexing from 100
                }

            }
            // This jumps from the device row's relative count to absolute sheet row 10.
            row = row + 9;
            for (int i = 0; i < enabledObjects.Count; i++)
            {
                // Column 1 (key name) and column 3 (object name) both take the object's Name.
                worksheet.Cell(row, 1).Value = enabledObjects[i].Name;
                worksheet.Cell(row, 2).Value = DeviceInstance.ToString();
                worksheet.Cell(row, 3).Value = enabledObjects[i].Name;
                // The type index is cast to int and written as text; the same numbers are
                // collected for the Object-Types sheet.
                worksheet.Cell(row, 4).Value = ((int)enabledObjects[i].TypeIndex).ToString();
                worksheet.Cell(row, 4).Style.Fill.SetBackgroundColor(XLColor.Gold);
                worksheet.Cell(row, 5).Value = enabledObjects[i].BacInstance.ToString();
                // A description is written only when the device allows it, the export asks for it
                // and the text is non-empty; otherwise column 6 stays blank.
                if (BacDescriptionAllowed && IncludeBACDescription && !string.IsNullOrEmpty(enabledObjects[i].Description))
                {
                    worksheet.Cell(row, 6).Value = enabledObjects[i].Description.ToString();
                }
                // Objects that ObjectIsInput reports as inputs are marked not settable (N), all
                // others Y, while supports COV is Y for every object.
                if (JalvirixBACnet.ObjectIsInput(enabledObjects[i]))
                {
                    worksheet.Cell(row, _COL_RELDEFAULT).Value = "N";
                }
                else 
                {
                    worksheet.Cell(row, _COL_RELDEFAULT).Value = "Y";
                }
                worksheet.Cell(row, _COL_COVINCREMENT).Value = "Y";
                // FindIndex gives the object's position in used_mstates, which is its reference
                // number in column A of State-Texts. It cannot return -1 here, because the first
                // loop added every value this branch looks up.
                if (enabledObjects[i].LutIndex != -1 && JalvirixBACnet.ObjectIsMultistate(enabledObjects[i]))
                {
                    int usedIndex = used_mstates.FindIndex(x => x == enabledObjects[i].LutIndex);
                    worksheet.Cell(row, 14).Value = usedIndex.ToString();
                }
                else if (enabledObjects[i].LutIndex != -1 && JalvirixBACnet.ObjectIsBinary(enabledObjects[i]))
                {
                    int usedIndex = used_mstates.FindIndex(x => x == enabledObjects[i].LutIndex + 100);
                    worksheet.Cell(row, 14).Value = usedIndex.ToString();
                }
                // The fill is applied even when no reference is written, which keeps the colour
                // band unbroken down the column.
                worksheet.Cell(row, 14).Style.Fill.SetBackgroundColor(XLColor.LightGreen);
                // Unit indices -1 and 95 leave the unit cell blank. SetUnitsWorksheet skips the
                // same two values for active objects, so Unit-Texts lists exactly the distinct
                // codes that appear in this column.
                if (enabledObjects[i].BacUnits.Index != -1 && enabledObjects[i].BacUnits.Index != 95) 
                {
                    worksheet.Cell(row, 15).Value = enabledObjects[i].BacUnits.Index.ToString();
                }
                worksheet.Cell(row, 15).Style.Fill.SetBackgroundColor(XLColor.DeepSkyBlue);
                // This column holds NotificationIndex, which the next loop matches against each
                // NcList BacInstance to decide which notification classes get their own row.
                if (enabledObjects[i].NcConfig.NotificationIndex != -1) 
                {
                    worksheet.Cell(row, 17).Value = enabledObjects[i].NcConfig.NotificationIndex.ToString();
                }
                row++;
            }

            // After the objects come further rows in a fixed order: notification classes
            // referenced by at least one active object, then calendars, schedules and trend logs.
            // These rows fill only columns 1–5 and the two colour cells.
            for (int i = 0; i < NcList.Count; i++)
            {
                if (enabledObjects.Any(x => x.NcConfig.NotificationIndex == NcList[i].BacInstance))
                {
                    worksheet.Cell(row, 1).Value = NcList[i].Name;
                    worksheet.Cell(row, 2).Value = DeviceInstance.ToString();
                    worksheet.Cell(row, 3).Value = NcList[i].Name;
                    worksheet.Cell(row, 4).Value = ((int)NcList[i].TypeIndex).ToString();
                    worksheet.Cell(row, 4).Style.Fill.SetBackgroundColor(XLColor.Gold);
                    worksheet.Cell(row, 5).Value = NcList[i].BacInstance.ToString();
                    worksheet.Cell(row, 14).Style.Fill.SetBackgroundColor(XLColor.LightGreen);
                    worksheet.Cell(row, 15).Style.Fill.SetBackgroundColor(XLColor.DeepSkyBlue);
                    row++;
                }
            }
            // Every calendar is exported, with no check for references from active objects.
            for (int i = 0; i < Calendars.Count; i++)
            {
                worksheet.Cell(row, 1).Value = Calendars[i].Name;
                worksheet.Cell(row, 2).Value = DeviceInstance.ToString();
                worksheet.Cell(row, 3).Value = Calendars[i].Name;
                worksheet.Cell(row, 4).Value = ((int)Calendars[i].TypeIndex).ToString();
                worksheet.Cell(row, 4).Style.Fill.SetBackgroundColor(XLColor.Gold);
                worksheet.Cell(row, 5).Value = Calendars[i].BacInstance.ToString();
                worksheet.Cell(row, 14).Style.Fill.SetBackgroundColor(XLColor.LightGreen);
                worksheet.Cell(row, 15).Style.Fill.SetBackgroundColor(XLColor.DeepSkyBlue);
                row++;
            }
            // A schedule is exported only if its ObjIds name the ObjectID of at least one active
            // object; SetObjectTypesWorksheet uses the same test.
            for (int i = 0; i < Schedules.Count; i++)
            {
                if (Schedules[i].ObjIds.Count > 0 && enabledObjects.Any(x => Schedules[i].ObjIds.Contains(x.ObjectID)))
                {
                    worksheet.Cell(row, 1).Value = Schedules[i].Name;
                    worksheet.Cell(row, 2).Value = DeviceInstance.ToString();
                    worksheet.Cell(row, 3).Value = Schedules[i].Name;
                    worksheet.Cell(row, 4).Value = ((int)Schedules[i].TypeIndex).ToString();
                    worksheet.Cell(row, 4).Style.Fill.SetBackgroundColor(XLColor.Gold);
                    worksheet.Cell(row, 5).Value = Schedules[i].BacInstance.ToString();
                    worksheet.Cell(row, 14).Style.Fill.SetBackgroundColor(XLColor.LightGreen);
                    worksheet.Cell(row, 15).Style.Fill.SetBackgroundColor(XLColor.DeepSkyBlue);
                    row++;
                }
            }
            // Trend logs follow the same rule through ObjectIdList.
            for (int i = 0; i < TrendLogs.Count; i++)
            {
                if (TrendLogs[i].ObjectIdList.Count > 0 && enabledObjects.Any(x => TrendLogs[i].ObjectIdList.Contains(x.ObjectID)))
                {
                    worksheet.Cell(row, 1).Value = TrendLogs[i].Name;
                    worksheet.Cell(row, 2).Value = DeviceInstance.ToString();
                    worksheet.Cell(row, 3).Value = TrendLogs[i].Name;
                    worksheet.Cell(row, 4).Value = ((int)TrendLogs[i].TypeIndex).ToString();
                    worksheet.Cell(row, 4).Style.Fill.SetBackgroundColor(XLColor.Gold);
                    worksheet.Cell(row, 5).Value = TrendLogs[i].BacInstance.ToString();
                    worksheet.Cell(row, 14).Style.Fill.SetBackgroundColor(XLColor.LightGreen);
                    worksheet.Cell(row, 15).Style.Fill.SetBackgroundColor(XLColor.DeepSkyBlue);
                    row++;
                }
            }
            // row is one past the last row written, so usedRows is the last data row. With nothing
            // to export besides the device, row is 10 and the borders cover only row 9.
            int usedRows = row - 1;
            worksheet.Range("A9:Q" + usedRows.ToString()).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
            worksheet.Range("A9:Q" + usedRows.ToString()).Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
        }
        /// <summary>
        /// Write a row for the virtual device itself
        /// </summary>
        /// <param name="worksheet">EDE worksheet</param>
        private void SetDeviceRow(IXLWorksheet worksheet)
        {
            // The device row is always sheet row 9, which FillBACnetData relies on when it starts
            // objects at row 10.
            worksheet.Cell(9, 1).Value = DeviceName;
            worksheet.Cell(9, 2).Value = DeviceInstance.ToString();
            worksheet.Cell(9, 3).Value = DeviceName;
            // Type code 8 is written as a number, while the other rows write their codes as text.
            // SetObjectTypesWorksheet adds the same 8, so the device type always appears on
            // Object-Types.
            worksheet.Cell(9, 4).Value = 8;
            worksheet.Cell(9, 4).Style.Fill.SetBackgroundColor(XLColor.Gold);
            worksheet.Cell(9, 5).Value = DeviceInstance.ToString();
            // The device name also fills the description column, and the device is marked neither
            // settable nor COV-capable.
            worksheet.Cell(9, 6).Value = DeviceName;
            worksheet.Cell(9, _COL_RELDEFAULT).Value = "N";
            worksheet.Cell(9, _COL_COVINCREMENT).Value = "N";
            worksheet.Cell(9, 14).Style.Fill.SetBackgroundColor(XLColor.LightGreen);
            worksheet.Cell(9, 15).Style.Fill.SetBackgroundColor(XLColor.DeepSkyBlue);
        }
        /// <summary>
        /// Add EDE worksheeets for state-text values, unit texts and object types.
        /// </summary>
        /// <param name="workBookClosed">workbook for EDE file creation</param>
        internal void AddEDEWorksheets(XLWorkbook workBookClosed)
        {
            // The three sheets are added in this order after any existing sheets. Each is sized
            // with AdjustToContents only after its cells are filled, since widths follow the
            // content present at that moment.
            var worksheette = workBookClosed.Worksheets.Add("State-Texts");
            SetStateTextWorksheet(worksheette);
            worksheette.Columns().AdjustToContents(); 
            worksheette = workBookClosed.Worksheets.Add("Unit-Texts");
            SetUnitsWorksheet(worksheette);
            worksheette.Columns().AdjustToContents(); 
            worksheette = workBookClosed.Worksheets.Add("Object-Types");
            SetObjectTypesWorksheet(worksheette);
            worksheette.Columns().AdjustToContents(); 
        }
        /// <summary>
        /// EDE Stata text references worksheet
        /// </summary>
        /// <param name="worksheet">EDE worksheet</param>
        private void SetStateTextWorksheet(IXLWorksheet worksheet)
        {
            // Row 1 holds the title, row 2 the headers, and each state table gets one row from row
            // 3 down.
            worksheet.Cell(1, 1).Value = "#State Text Reference";
            // maxValues starts at 2 because columns B and C (two texts, as a binary table has) are
            // always headed. It grows only when a used multistate table reports more elements.
            int maxValues = 2;
            List<int> used_mstates = new List<int>();
            List<BACNetSrvObject> enabledObjects = BacObjects.Where(x => x.Active).ToList();

            for (int i = 0; i < enabledObjects.Count; i++)
            {
                if (enabledObjects[i].LutIndex != -1 && JalvirixBACnet.ObjectIsMultistate(enabledObjects[i]) && !used_mstates.Contains(enabledObjects[i].LutIndex))
                {
                    used_mstates.Add(enabledObjects[i].LutIndex);
                }
                else if (enabledObjects[i].LutIndex != -1 && JalvirixBACnet.ObjectIsBinary(enabledObjects[i]) && !used_mstates.Contains(enabledObjects[i].LutIndex + 100))
                {
                    used_mstates.Add(enabledObjects[i].LutIndex + 100);
                }
            }

            
            foreach (int mstateIndex in used_mstates)
            {
                // Only indices inside MultiStateValues are read here, and their ElementsCount
                // decides how many text columns get headers.
                if (MultiStateValues.Count > mstateIndex) 
                {
                    if(MultiStateValues[mstateIndex].ElementsCount > maxValues)
                        maxValues = MultiStateValues[mstateIndex].ElementsCount;
                }
            }            
            worksheet.Cell(2, 1).Value = "#Reference Number";
            worksheet.Cell(2, 2).Value = "Text 1 or Inactive-Text";
            worksheet.Cell(2, 3).Value = "Text 2 or Active-Text";
            worksheet.Range("A2:C2").Style.Font.Bold = true;
            worksheet.Range("A2:C2").Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
            worksheet.Range("A2:C2").Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
            worksheet.Range("A2:C2").Style.Fill.SetBackgroundColor(XLColor.LightGreen);

            // Extra headers start at column D. For maxValues 5 the loop covers columns 4–6,
            // labelled Text 3 to Text 5, so text n sits in column n + 1, the same offset the rows
            // below use (TextsList[i] in column i + 2).
            for (int i = 4; i < maxValues +2; i++) 
            {
                worksheet.Cell(2, i).Value = "Text " + (i - 1).ToString();
                worksheet.Cell(2, i).Style.Font.Bold = true;
                worksheet.Cell(2, i).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                worksheet.Cell(2, i).Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
                worksheet.Cell(2, i).Style.Fill.SetBackgroundColor(XLColor.LightGreen);
            }
            // The reference number in column A is pos, the list position, which is what
            // FillBACnetData wrote in column 14 for every object using this table.
            for (int pos = 0; pos < used_mstates.Count; pos++) 
            {
                worksheet.Cell(pos + 3, 1).Value = pos.ToString();
                worksheet.Cell(pos + 3, 1).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                worksheet.Cell(pos + 3, 1).Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
                worksheet.Cell(pos + 3, 1).Style.Fill.SetBackgroundColor(XLColor.LightGreen);
                // Entries below 100 are read directly as multistate table indices. Entries of 100
                // and above are binary, so 100 is subtracted; e.g. 103 reads BinaryStateValues[3].
                if (used_mstates[pos] < 100) 
                {
                    for (int i = 0; i < MultiStateValues[used_mstates[pos]].TextsList.Count; i++)
                    {
                        worksheet.Cell(pos + 3, i + 2).Value = MultiStateValues[used_mstates[pos]].TextsList[i];
                        worksheet.Cell(pos + 3, i + 2).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                        worksheet.Cell(pos + 3, i + 2).Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
                    }
                }
                else 
                {
                    // A binary table always fills exactly two cells: the inactive text in B and
                    // the active text in C.
                    worksheet.Cell(pos + 3, 2).Value = BinaryStateValues[used_mstates[pos]-100].InactiveText;
                    worksheet.Cell(pos + 3, 2).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    worksheet.Cell(pos + 3, 2).Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
                    worksheet.Cell(pos + 3, 3).Value = BinaryStateValues[used_mstates[pos] - 100].ActiveText;
                    worksheet.Cell(pos + 3, 3).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                    worksheet.Cell(pos + 3, 3).Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
                }
            }
        }


        /// <summary>
        /// Create a data rows list for the VIEW dataGridView compatible with the bacnet BDT
        /// </summary>
        internal List<DataGridViewRow> CreateBDTRows()
        {
            // Produces one grid row per BDT entry, in table order. GetBdtRow receives true only
            // for the entry at index 0, the same entry UpdateBBMDIP and UpdateBBMDPort change.
            List<DataGridViewRow> result = new List<DataGridViewRow>();

            foreach (BacBDTObject obj in BdtTable)
            {
                result.Add(obj.GetBdtRow(BdtTable.IndexOf(obj) == 0));
            }
            return result;
        }
        /// <summary>
        /// EDE Units worksheet
        /// </summary>
        /// <param name="worksheet">EDE worksheet</param>
        private void SetUnitsWorksheet(IXLWorksheet worksheet)
        {
            // Row 1 holds the title, row 2 the headers, and each unit code gets one row from row 3
            // down.
            worksheet.Cell(1, 1).Value = "#Encoding of BACnet Engineering Units";
            worksheet.Cell(2, 1).Value = "#Code";
            worksheet.Cell(2, 2).Value = "Unit Text";
            worksheet.Range("A2:B2").Style.Font.Bold = true;
            worksheet.Range("A2:B2").Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
            worksheet.Range("A2:B2").Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
            worksheet.Range("A2:B2").Style.Fill.SetBackgroundColor(XLColor.DeepSkyBlue);
            // The Active filter is applied inline here instead of through an enabled list, but it
            // selects the same objects. Codes are kept once each through Exists.
            List<int> appliedUnits = new List<int>();
            foreach (BACNetSrvObject obj in BacObjects) 
            {
                if (obj.Active && obj.BacUnits.Index != -1 && obj.BacUnits.Index != 95 && !appliedUnits.Exists(x => x == obj.BacUnits.Index)) 
                {
                    appliedUnits.Add(obj.BacUnits.Index);

                }
            }
            // Codes are sorted ascending, so codes met as 62, 19, 62 end up as rows 19 and 62.
            appliedUnits=appliedUnits.OrderBy(x =>x).ToList();
            for (int pos = 0; pos < appliedUnits.Count; pos++)
            {
                worksheet.Cell(pos + 3, 1).Value = appliedUnits[pos];
                // The unit text for each code comes from GetUnitsDescriptionFromIndex.
                worksheet.Cell(pos + 3, 2).Value = JalvirixBACnet.GetUnitsDescriptionFromIndex(appliedUnits[pos]);
                worksheet.Cell(pos + 3, 1).Style.Fill.SetBackgroundColor(XLColor.DeepSkyBlue);
                worksheet.Cell(pos + 3, 1).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                worksheet.Cell(pos + 3, 1).Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
                worksheet.Cell(pos + 3, 2).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                worksheet.Cell(pos + 3, 2).Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
            }
        }

        /// <summary>
        /// EDE object tyupes worksheet
        /// </summary>
        /// <param name="worksheet">EDE worksheet</param>
        private void SetObjectTypesWorksheet(IXLWorksheet worksheet)
        {
            // Row 1 holds the title, row 2 the headers, and each type code gets one row from row 3
            // down.
            worksheet.Cell(1, 1).Value = "#Encoding of BACnet Object Types";
            worksheet.Cell(2, 1).Value = "#Code";
            worksheet.Cell(2, 2).Value = "Object Type";
            worksheet.Range("A2:B2").Style.Font.Bold = true;
            worksheet.Range("A2:B2").Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
            worksheet.Range("A2:B2").Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
            worksheet.Range("A2:B2").Style.Fill.SetBackgroundColor(XLColor.Gold);

            // Despite its name, appliedUnits collects object type codes here. It starts with 8 for
            // the row SetDeviceRow writes.
            List<int> appliedUnits = new List<int>();

            List<BACNetSrvObject> enabledObjects = BacObjects.Where(x => x.Active).ToList();

            appliedUnits.Add(8); //Add device type
            foreach (BACNetSrvObject obj in enabledObjects)
            {
                if (!appliedUnits.Contains((int)obj.TypeIndex))
                {
                    appliedUnits.Add((int)obj.TypeIndex);

                }
            }
            // Each filter below mirrors the one FillBACnetData uses for the same collection. As a
            // result, every type code written in column 4 of the main sheet appears here exactly
            // once.
            foreach (NotificationClassObject nc in NcList)
            {
                if (enabledObjects.Any(x => x.NcConfig.NotificationIndex == nc.BacInstance) && !appliedUnits.Contains((int)nc.TypeIndex))
                {
                    appliedUnits.Add((int)nc.TypeIndex);

                }
            }
            foreach (BACCalendar calendar in Calendars)
            {
                if (!appliedUnits.Contains((int)calendar.TypeIndex))
                {
                    appliedUnits.Add((int)calendar.TypeIndex);
                }
            }
            foreach (BacSchedule sch in Schedules)
            {
                if (sch.ObjIds.Count > 0 && enabledObjects.Any(x => sch.ObjIds.Contains(x.ObjectID)) && !appliedUnits.Contains((int)sch.TypeIndex))
                {
                    appliedUnits.Add((int)sch.TypeIndex);
                }
            }
            foreach (BacTrendLog trendLog in TrendLogs)
            {
                if (trendLog.ObjectIdList.Count > 0 && enabledObjects.Any(x => trendLog.ObjectIdList.Contains(x.ObjectID)) && !appliedUnits.Contains((int)trendLog.TypeIndex))
                {
                    appliedUnits.Add((int)trendLog.TypeIndex);
                }
            }
            // Codes are sorted ascending before writing, whatever order the collections produced
            // them in.
            appliedUnits=appliedUnits.OrderBy(x => x).ToList();

            for (int pos = 0; pos < appliedUnits.Count; pos++)
            {
                worksheet.Cell(pos + 3, 1).Value = appliedUnits[pos];
                // Each code is cast back to BacnetType to look up its display text.
                worksheet.Cell(pos + 3, 2).Value = JalvirixBACnet.GetStringFromBacType((BacnetType)appliedUnits[pos]);
                worksheet.Cell(pos + 3, 1).Style.Fill.SetBackgroundColor(XLColor.Gold);
                worksheet.Cell(pos + 3, 1).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                worksheet.Cell(pos + 3, 1).Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
                worksheet.Cell(pos + 3, 2).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                worksheet.Cell(pos + 3, 2).Style.Border.SetInsideBorder(XLBorderStyleValues.Thin);
            }
        }
        #endregion
    }
}
