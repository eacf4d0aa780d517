/*
 * Reads an EDE spreadsheet with ClosedXML, taking the first worksheet and scanning its used rows
 * from row 9 on. ImportDeviceFromEDE builds the device from the row whose column 4 holds 8.
 * ExtractObjectsFromEDEFile then collects that device's supported objects into EdeBacObjects. The
 * device must be imported first, because object extraction compares each row's column 2 against
 * the device's RecipientInstance. Both methods turn any exception into a false result with an
 * error code, after logging it.
 */
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuameTix.Protocols.BAC.External
{
    public class EdeFileParser
    {
        /// <summary>
        /// Stays null until ImportDeviceFromEDE runs. If it is still null,
        /// ExtractObjectsFromEDEFile throws on its first numeric row and returns false.
        /// </summary>
        private BACnetDevice _bacnetDevice;
        /// <summary>
        /// Replaced with a new list on each extraction, so results from an earlier file never carry
        /// over.
        /// </summary>
        private List<EdeObject> _edeBacObjects;

        public BACnetDevice BacnetDevice { get { return _bacnetDevice; } }
        public List<EdeObject> EdeBacObjects { get { return _edeBacObjects; } }

        public EdeFileParser()
        {
            _edeBacObjects = new List<EdeObject>();
        }

        //Methods to import device and objects from ede file
        public bool ImportDeviceFromEDE(string fileName, out EdeFileParserError err)
        {
            try
            {
                // A fresh default device is created on each import, so values from an earlier file
                // are dropped even if no device row is found.
                _bacnetDevice = JalvirixBACnet.CreateDefaultDevice(null);
                var workbook = new XLWorkbook(fileName);
                IXLWorksheet workSheet;
                if (workbook.Worksheets.Count > 0)
                    workSheet = workbook.Worksheet(1);
                else
                {
                    SessionLog.WriteError("Error ImportDeviceFromEDE(): The excel does not have any Worksheet", 0);
                    err = EdeFileParserError.IMPORT_DEVICE;
                    return false;
                }
                var range = workSheet.RangeUsed();
                // Rows before 9 are skipped. The bound is inclusive, so a used range of 12 rows
                // scans rows 9 through 12.
                for (int index = 9; index <= range.RowCount(); index++)
                {
                    // Every matching row overwrites the device, so if several rows hold 8 in
                    // column 4, the last one wins.
                    if (int.TryParse(range.Cell(index, 4).Value.ToString(), out int refVal) && refVal == 8)
                    {
                        // A non-numeric instance cell makes Convert throw, which fails the whole
                        // import.
                        _bacnetDevice.RecipientInstance = Convert.ToInt32(range.Row(index).Cell(2).Value);
                        _bacnetDevice.Name = (range.Row(index).Cell(1).Value.ToString());
                        _bacnetDevice.Index = 0;
                    }
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error ImportDeviceFromEDE() ", e);
                err = EdeFileParserError.IMPORT_DEVICE;
                return false;
            }

            err = EdeFileParserError.OK;
            return true;
        }

        /// <summary>
        /// Extracts Bacnet Objects From EDE File
        /// </summary>
        /// <param name="fileName">Filename with extension</param>
        /// <param name="deviceIndex">Selected bacnet device as Server</param>
        /// <param name="err">Output Error if process goes wrong</param>
        /// <returns>Returs true if process has finished well false if something fails</returns>
        public bool ExtractObjectsFromEDEFile(string fileName, int deviceIndex, out EdeFileParserError err)
        {
            try
            {
                _edeBacObjects = new List<EdeObject>();
                var workbook = new XLWorkbook(fileName);
                IXLWorksheet workSheet;
                if (workbook.Worksheets.Count > 0)
                    workSheet = workbook.Worksheet(1);
                else
                {
                    SessionLog.WriteError("Error ExtractObjectsFromEDEFile(): The excel does not have any Worksheet", 0);
                    err = EdeFileParserError.IMPORT_OBJECT;
                    return false;
                }
                var range = workSheet.RangeUsed();
                // Cells here are read with both workSheet.Row and range.Row. These agree only
                // while the used range starts at row 1, column 1.
                for (int index = 9; index <= range.RowCount(); index++)
                {
                    // Rows whose column 2 is not an integer are skipped silently.
                    if (int.TryParse(workSheet.Row(index).Cell(2).Value.ToString(), out int deviceInstance))
                    {
                        // Type cells such as "8/text" are accepted; see GetTypeFromEDECell.
                        var type = GetTypeFromEDECell(workSheet.Row(index).Cell(4).Value.ToString());
                        //Only adding the supported objects
                        if (deviceInstance == _bacnetDevice.RecipientInstance && JalvirixBACnet.TypeSupportedBACnetServer(type))
                        {
                            // If Convert throws on a later row, the method returns false, but
                            // EdeBacObjects keeps the objects already added.
                            _edeBacObjects.Add(new EdeObject
                            {
                                Name = range.Row(index).Cell(3).Value.ToString(),
                                Instance = Convert.ToInt32(workSheet.Row(index).Cell(5).Value),
                                Type = type,
                                DeviceIndex = deviceIndex
                            }) ;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error in ExtractObjectsFromEDEFile() ", e);
                err = EdeFileParserError.IMPORT_OBJECT;
                return false;
            }

            err = EdeFileParserError.OK;
            return true;
        }

        /// <summary>
        /// Parses the whole cell as an integer first, or else the part before the first '/'. For
        /// example, "3" gives 3 and "3/x" gives 3. Text that cannot be parsed leaves value at 0, so
        /// it is cast to BacnetType 0 rather than rejected.
        /// </summary>
        private BacnetType GetTypeFromEDECell(string cellValue)
        {
            int value = 0;
            if (int.TryParse(cellValue, out value))
                return (BacnetType)value;
            else
            {
                int.TryParse(cellValue.Split('/')[0], out value);
                return (BacnetType)value;
            }
        }
    }
}
