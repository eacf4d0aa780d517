/*
 * Reads an Excel workbook with ClosedXML and turns its "Signals" sheet into DataGridView columns
 * and rows, and its "Conversions" sheet into Conversion objects. Parse first runs
 * ExcelScanInformation, which loads the used range of "Signals" into _range and checks a version
 * cell against the application version. PopulateDGVFromRange then reads that same _range, so it
 * relies on a successful scan before it. ExcelImportConversions also overwrites _range, so calling
 * it between the scan and the populate step would make the grid come from the Conversions sheet.
 * Row checks are handed on to the project and to JalvirixConversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using QuameTix.Projects;
using QuameTix.Enums;

namespace QuameTix
{
    public class ExcelParser
    {
        /// <summary>
        /// Opened once in the constructor and reused for every sheet read.
        /// </summary>
        private XLWorkbook _workBook;
        private IntesisProject _project;
        /// <summary>
        /// Used range of whichever sheet was read last; this is the state shared by the scan,
        /// populate and conversion import steps.
        /// </summary>
        private IXLRange _range;

        public XLWorkbook WorkBook { get { return _workBook; } }
        public IntesisProject mProject { get { return _project; } }

        /// <summary>
        /// The workbook is opened here, so a missing or unreadable file throws from the constructor
        /// rather than failing inside Parse.
        /// </summary>
        public ExcelParser(string filename, IntesisProject project)
        {
            _workBook = new XLWorkbook(filename);

            _project = project;
        }

        /// <summary>
        /// Raised once per data row by PopulateDGVFromRange, with the sender set to a "row;total;1"
        /// progress string rather than the parser.
        /// </summary>
        public event System.EventHandler IncrementImportData;

        /// <summary>
        /// On any failure cols and rows are null; err carries the scan error, or
        /// POPULATE_DGV_FROM_RANGE when building the grid fails. The scan runs with version
        /// checking on.
        /// </summary>
        public bool Parse(out ExcelParserError err, out List<DataGridViewColumn> cols, out List<DataGridViewRow> rows)
        {
            if (!ExcelScanInformation(out err))
            {
                cols = null;
                rows = null;
                return false;
            }

            if (!PopulateDGVFromRange(out cols, out rows))
            {
                err = ExcelParserError.POPULATE_DGV_FROM_RANGE;
                return false;
            }

            err = ExcelParserError.OK;
            return true;
        }

        /// <summary>
        /// Range row 1 is treated as a header, so i runs from 1 to rows-1 and reads range rows 2
        /// through rows. Bad rows are logged and skipped, so true can come with a partial list;
        /// false means the sheet could not be read, and the list keeps whatever was added before
        /// the exception.
        /// </summary>
        public bool ExcelImportConversions(out List<Conversion> tempListConversions)
        {
            tempListConversions = new List<Conversion>();

            try
            {            
                IXLWorksheet parsedSheetConfiguration;
                parsedSheetConfiguration = _workBook.Worksheet("Conversions");

                _range = parsedSheetConfiguration.RangeUsed();

                int rows = _range.RowCount();
                Conversion tempConv;
                string error;

                for (int i = 1; i < rows; i++)
                {
                    // The row number passed for messages is relative to the used range, not to the
                    // sheet.
                    if (!CheckRowConversion(_range.Row(i + 1), i+1, out tempConv, out error))
                    {
                        SessionLog.WriteError(Properties.Resources.error_excel_rowConversions, new Exception(error));
                        continue;
                    }

                    tempListConversions.Add(tempConv);
                }

                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(Properties.Resources.error_excel_tableConversions, e);
                return false;
            }
        }

        /// <summary>
        /// Expected columns are 1 integer index, 2 description, 3 type name and 4 to 7 four float
        /// parameters. Every cell is checked before the object is built, so newConversion is either
        /// fully filled or null.
        /// </summary>
        private bool CheckRowConversion(IXLRangeRow rowExcel, int posRow, out Conversion newConversion, out string messageError)
        {
            try
            {
                messageError = "";

                if (!int.TryParse(rowExcel.Cell(1).Value.ToString(), out int idx))
                {
                    messageError = String.Format(Properties.Resources.error_excelParseCol, "Idx", posRow, rowExcel.Cell(1).Value.ToString());
                    newConversion = null;
                    return false;
                }

                float param1;

                // A return of -1 means the name was not recognised; any other value is cast to
                // ConversionType below.
                int type = JalvirixConversion.GetTypeByString(rowExcel.Cell(3).Value.ToString());
                if (type == -1)
                {
                    messageError = String.Format(Properties.Resources.error_excelParseCol, "Type", posRow, rowExcel.Cell(3).Value.ToString());
                    newConversion = null;
                    return false;
                }

                // Cells 4 to 7 are labelled "Param 1" to "Param 4" through i - 3; for example, a
                // bad value in cell 6 is reported as "Param 3".
                for (int i = 4; i < 8; i++)
                {
                    if (!float.TryParse(rowExcel.Cell(i).Value.ToString(), out param1))
                    {
                        messageError = String.Format(Properties.Resources.error_excelParseCol, "Param " + (i - 3), posRow, rowExcel.Cell(i).Value.ToString());
                        newConversion = null;
                        return false;
                    }
                }

                newConversion = new Conversion();

                newConversion.Index = idx;
                newConversion.Description = rowExcel.Cell(2).Value.ToString();
                newConversion.Type = (ConversionType) type;
                // These are the same strings that passed TryParse above, so Parse does not fail on
                // them here.
                newConversion.Param1 = float.Parse(rowExcel.Cell(4).Value.ToString());
                newConversion.Param2 = float.Parse(rowExcel.Cell(5).Value.ToString());
                newConversion.Param3 = float.Parse(rowExcel.Cell(6).Value.ToString());
                newConversion.Param4 = float.Parse(rowExcel.Cell(7).Value.ToString());

                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);

                messageError = e.Message;
                newConversion = null;
                return false;
            }
        }

        public bool ExcelScanInformation(out ExcelParserError err, bool checkVersion = true)
        {
            try
            {
                IXLWorksheet parsedSheetSignals;
                parsedSheetSignals = _workBook.Worksheet("Signals");

                _range = parsedSheetSignals.RangeUsed();

                if (!checkVersion)
                {
                    err = ExcelParserError.OK;
                    return true;
                }

                Version excelversion = new Version(_range.Cell(3, 2).Value.ToString());

                if (Application.ProductVersion != excelversion.ToString())
                {
                    err = ExcelParserError.VERSION;
                    return false;
                }
            }
            catch(Exception e)
            {
                err = ExcelParserError.SCAN_INFORMATION;
                SessionLog.WriteError("ExcelParserError on scan information", e);
                return false;
            }

            err = ExcelParserError.OK;
            return true;
        }

        /// <summary>
        /// Static, and it opens its own workbook rather than using the instance. It reads the
        /// internal protocol from range cell (4,2) and the external one from (5,2). The ref values
        /// are left unchanged if opening the file or sheet fails.
        /// </summary>
        public static bool GetProtocolsFromHeader(string filename, out ExcelParserError err, ref string _internal, ref string _external)
        {
            try
            {
                XLWorkbook workbook;
                workbook = new XLWorkbook(filename);

                IXLWorksheet worksheet;
                worksheet = workbook.Worksheet("Signals");

                IXLRange range;
                range = worksheet.RangeUsed();

                _external = range.Cell(5, 2).Value.ToString();
                _internal = range.Cell(4, 2).Value.ToString();
            }
            catch(Exception e)
            {
                err = ExcelParserError.ERROR_ON_READ_EXCEL;
                SessionLog.WriteError("ExcelParserError on read excel", e);
                return false;
            }

            err = ExcelParserError.OK;
            return true;
        }

        /// <summary>
        /// Range rows 1 to 6 are header information, row 7 holds column titles and data starts at
        /// row 8. For example, RowCount 10 gives numberOfRows 4, so rowIndex runs from 1 to 3 and
        /// reads rows 8, 9 and 10.
        /// </summary>
        public bool PopulateDGVFromRange(out List<DataGridViewColumn> cols, out List<DataGridViewRow> rows)
        {
            try
            {
                int numberOfColumns = _range.ColumnCount();
                
                int numberOfRows = _range.RowCount();
                numberOfRows = numberOfRows - 6; // Skip header

                cols = new List<DataGridViewColumn>();

                DataGridViewColumn col;
                for (int colIndex = 0; colIndex < numberOfColumns; colIndex++)
                {
                    col = new DataGridViewColumn();
                    col.HeaderText = _range.Cell(7, colIndex+1).Value.ToString();
                    col.CellTemplate = new DataGridViewTextBoxCell();

                    cols.Add(col);
                }

                rows = new List<DataGridViewRow>();

                DataGridViewRow row;
                // The total sent is numberOfRows, one more than the last rowIndex reported, so
                // progress never reaches its stated total.
                for (int rowIndex = 1; rowIndex < numberOfRows; rowIndex++)
                {
                    // Lanza evento para actualizar UI
                    IncrementImportData?.Invoke(string.Format("{0};{1};{2}", rowIndex, numberOfRows, 1), new EventArgs());
                    row = new DataGridViewRow();

                    DataGridViewCell dataRow;
                    for (int colIndex = 0; colIndex < numberOfColumns; colIndex++)
                    {
                        dataRow = new DataGridViewTextBoxCell();

                        // For formula cells the value saved in the file is taken, so the grid
                        // shows results as last computed by Excel.
                        if (_range.Cell(rowIndex + 7, colIndex + 1).HasFormula)
                            dataRow.Value = _range.Cell(rowIndex + 7, colIndex + 1).CachedValue.ToString();
                        else
                            dataRow.Value = _range.Cell(rowIndex + 7, colIndex + 1).Value.ToString();

                        row.Cells.Add(dataRow);
                    }

                    rows.Add(row);
                }
            }
            catch (Exception e)
            {
                cols = null;
                rows = null;

                SessionLog.WriteError("Exceeption on populate DGV from range", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A WARNING returns false just like the error cases; only OK returns true. Callers tell
        /// warnings from errors through rowValidation, and any unlisted value also gives false.
        /// </summary>
        public bool CheckRowIntegrity(DataGridViewRow row, out RowValidation rowValidation, out string errorMessage)
        {
            rowValidation = _project.CheckExcelRowIntegrity(row, out errorMessage);

            switch (rowValidation)
            {
                case RowValidation.ERROR:
                case RowValidation.ERROR_FORMAT:
                case RowValidation.ERROR_COMPATIBILITY:
                    return false;
                case RowValidation.WARNING:
                    return false;
                case RowValidation.OK:
                    return true;
            }

            return false;
        }

        public bool CheckConversionIntegrity(DataGridViewRow row, out RowValidation rowValidation, List<Conversion> listConversions)
        {
            rowValidation = RowValidation.OK;

            if (_project.ConversionsEnabled())
            {
                // The conversion column comes right after the external and internal columns; for
                // example, with 5 external and 3 internal columns it is cell 8, the ninth column.
                // The cast to string relies on PopulateDGVFromRange having stored every cell value
                // as a string.
                int idx = _project.mExternal.GetExternalCols().Count + _project.mInternal.GetInternalCols().Count;
                rowValidation = JalvirixConversion.CheckConversionsTable((string)row.Cells[idx].Value, listConversions);

                switch (rowValidation)
                {
                    case RowValidation.ERROR:
                    case RowValidation.ERROR_FORMAT:
                        return false;
                    case RowValidation.WARNING:
                        return false;
                    case RowValidation.OK:
                        return true;
                }
            }
            else
            {
                // With conversions disabled, every row passes without its conversion cell being
                // read.
                rowValidation = RowValidation.OK;
                return true;
            }

            return false;
        }
    }
}
