/*
 * Exports the project's signal grid to an Excel workbook using ClosedXML. Generate creates a new
 * workbook with a "Signals" sheet and runs the steps in a fixed order. File information goes in
 * rows 1 to 6, column headers in row 7 and one row per grid row from row 8. After that come
 * project-specific sheets, an optional "Conversions" sheet, column sizing and saving. Each step
 * catches its own exceptions, logs them and returns false, so Generate carries on and reports the
 * failure as an ExcelExportError code. The workbook and sheet fields are set by Generate, and the
 * private steps depend on it having created them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ClosedXML.Excel;
using QuameTix.Common_classes.Enums.Errors;
using QuameTix.Projects;

namespace QuameTix
{
    // https://closedxml.github.io/ClosedXML/articles/Examples.html
    // https://closedxml.github.io/ClosedXML/articles/LoadFile.html
    // https://closedxml.github.io/ClosedXML/articles/Values.html
    // https://closedxml.github.io/ClosedXML/articles/MemoryUsage.html

    public class JalvirixExcel
    {
        /// <summary>
        /// Both fields are created afresh on each Generate call, and the private step methods read
        /// them, so those methods only work once Generate has set them.
        /// </summary>
        private XLWorkbook _workBookClosed;
        private IXLWorksheet _worksheet;

        private string _fileName;
        private DataGridView _signals;
        private IntesisProject _project;

        /// <summary>
        /// The constructor only stores the references. The grid and project are read when Generate
        /// runs, so their contents at that moment are what gets exported.
        /// </summary>
        public JalvirixExcel(string fileName, DataGridView signals, IntesisProject project)
        {
            _fileName = fileName;
            _signals = signals;
            _project = project;
        }

        public bool Generate(out ExcelExportError error)
        {
            try
            {
                // This is set first so the out parameter is assigned on every path. Each failing
                // step below overwrites it, so when several steps fail, the code of the last one
                // is returned.
                error = ExcelExportError.NO_ERROR;

                _workBookClosed = new XLWorkbook();
                _worksheet = _workBookClosed.Worksheets.Add("Signals");
                _worksheet.Name = "Signals";
                // No step is skipped after a failure. Every step runs, and the file is still saved
                // with whatever the earlier steps managed to write.
                if (!WriteFileHeaders()) error = ExcelExportError.HEADERS;
                if (!WriteColumnHeaders()) error = ExcelExportError.HEADERS;
                if (!CreateExcelSheet()) error = ExcelExportError.SIGNALS;
                if (!AddSpecificWorksheets()) error = ExcelExportError.SPECIFIC;
                if (!CreateExcelConversions()) error = ExcelExportError.CONVERSIONS;
                
                // This sizes only the Signals sheet and must come after all of its rows are
                // written. The Conversions sheet sizes its own columns.
                _worksheet.Columns().AdjustToContents();
                if (!SaveExcelFile()) error = ExcelExportError.SAVETOFILE;
            }
            catch (Exception ex)
            {
                // An exception that escapes the steps, for example from creating the workbook,
                // ends the export with UNKNOWN and no file is saved.
                SessionLog.WriteError(ex);
                error = ExcelExportError.UNKNOWN;
                return false;
            }
            if (error != ExcelExportError.NO_ERROR)
            {
                // A step failure is logged here by its code, in addition to the step's own log
                // entry that carries the exception.
                SessionLog.WriteError(error.ToString(), 0);
                return false;
            }
            else
            {
                return true;
            }
        }



        /* FILE/SIGNALS HEADERS */

        private bool WriteFileHeaders()
        {
            try
            {
                // Row 1 is a plain title. Rows 2 to 6 form a label/value block, with labels in
                // column A and values in column B, which the styling at the end of this method
                // makes bold, shades and outlines.
                _worksheet.Cell(1, 1).Value = JalvirixOem.ApplicationName + " Excel signals file";
                _worksheet.Cell(2, 1).Value = "PROJECT_NAME";
                _worksheet.Cell(2, 2).Value = _project.ProjectName;
                _worksheet.Cell(3, 1).Value = JalvirixOem.ApplicationName + " Version";
                _worksheet.Cell(3, 2).Value = Application.ProductVersion;
                _worksheet.Cell(4, 1).Value = "Internal Protocol";
                _worksheet.Cell(4, 2).Value = JalvirixUtils.ProtocolUtils.GetProtocolName(_project._internalProtocol);
                _worksheet.Cell(5, 1).Value = "External Protocol";
                _worksheet.Cell(5, 2).Value = JalvirixUtils.ProtocolUtils.GetProtocolName(_project._externalProtocol);

                _worksheet.Cell(6, 1).Value = "Timestamp";
                // ToShortDateString uses the current culture, so the date format depends on the
                // machine's regional settings.
                _worksheet.Cell(6, 2).Value = DateTime.Now.ToShortDateString();

                _worksheet.Range("A2:A6").Style.Font.Bold = true;
                _worksheet.Range("A2:B6").Style.Fill.SetBackgroundColor(XLColor.LightGray);
                _worksheet.Range("A2:B6").Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.error_excel_fileHeader, ex);
                return false;
            }
            return true;
        }

        private bool WriteColumnHeaders()
        {
            try
            {
                // Row 7 lies just below the file header block and just above row 8, where
                // CreateExcelSheet writes the first signal.
                int rowHeader = 7;
                int idxLastHeaderColumn = 0;
                for (int i = 0; i < _signals.Columns.Count; i++)
                {
                    _worksheet.Cell(rowHeader, i + 1).Value = _signals.Columns[i].HeaderText;
                    _worksheet.Cell(rowHeader, i + 1).Style.Fill.SetBackgroundColor(XLColor.LightCoral);
                    _worksheet.Cell(rowHeader, i + 1).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                    idxLastHeaderColumn = i;
                }
                // This turns the last zero-based grid column index into a count of grid columns,
                // so extra headers start right after them. With 5 grid columns the loop ends at 4,
                // this gives 5, and the first extra header goes to column 6. With no grid columns
                // the value goes from 0 to 1, leaving column 1 empty.
                idxLastHeaderColumn++;

                List<string> extraColumnHeaders;
                // The project decides whether there are extra columns. When it returns false, the
                // header row holds only the grid's headers.
                if (_project.AddSpecificExcelColumnValues(out extraColumnHeaders))
                {
                    foreach (string header in extraColumnHeaders)
                    {
                        _worksheet.Cell(rowHeader, idxLastHeaderColumn + 1).Value = header;
                        _worksheet.Cell(rowHeader, idxLastHeaderColumn + 1).Style.Fill.SetBackgroundColor(XLColor.LightCoral);
                        _worksheet.Cell(rowHeader, idxLastHeaderColumn + 1).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);

                        idxLastHeaderColumn++;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.error_excel_columnHeader, ex);
                return false;
            }
            return true;
        }


        /* CREATING EXCEL SHEET WITH ALL SIGNALS */

        private bool CreateExcelSheet()
        {
            // Grid row r is written to sheet row 8 + r, directly under header row 7.
            int row = 8;
            int lastColumn = 0;
            try
            {
                for (int r = 0; r < _signals.Rows.Count; r++)
                {
                    for (int c = 0; c < _signals.Columns.Count; c++)
                    {
                        // www.stackoverflow.com/questions/22755963/how-to-write-a-string-as-a-text-into-excel-using-closedxml
                        DataGridViewCell cell = _signals.Rows[r].Cells[c];
                        IXLCell xcell = _worksheet.Cell(row + r, c + 1);
                        // Each cell is typed as text and its value is written with a leading
                        // apostrophe, the same form PutDataToXCell uses. A null grid value becomes
                        // the apostrophe alone.
                        xcell.SetDataType(XLDataType.Text);
                        xcell.Value = string.Format(@"'{0}", (cell.Value != null) ? cell.Value.ToString() : "");
                        
                        lastColumn = c;
                    }
                    // This is the same index-to-count step as in WriteColumnHeaders, so each row's
                    // extra values start in the column right after the grid's, under the extra
                    // headers.
                    lastColumn++;

                    List<string> extraColumnValues;
                    // The project is asked once per grid row index r. Its values line up under the
                    // extra headers only if it returns them in the same order as the header names
                    // from AddSpecificExcelColumnValues.
                    if (_project.AddSpecificExcelSignalValues(r, out extraColumnValues))
                    {
                        foreach (string value in extraColumnValues)
                        {
                            IXLCell xcell = _worksheet.Cell(row + r, lastColumn + 1);
                            xcell.SetDataType(XLDataType.Text);
                            xcell.Value = string.Format(@"'{0}", (value != null) ? value : "");
                            
                            lastColumn++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(string.Format(Properties.Resources.error_excel_sheet, row - 7), ex);
                return false;
            }
            return true;
        }

        private bool AddSpecificWorksheets()
        {
            try
            {
                // The project receives the whole workbook and may add its own sheets. Any
                // exception it throws is logged here and reported as SPECIFIC.
                _project.AddSpecificExcelWorksheets(_workBookClosed);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.error_excel_specificWorksheet, ex);
                return false;
            }
            return true;
        }

        private bool SaveExcelFile()
        {
            try
            {
                // The file is written to the path given to the constructor, and any exception here
                // is reported as SAVETOFILE.
                _workBookClosed.SaveAs(_fileName);
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.error_excel_saveExcelFile, ex);
                return false;
            }
        }


        /* ******************************************************* */

        private bool CreateExcelConversions()
        {
            try
            {
                // When conversions are not enabled, no Conversions sheet is added and the step
                // still counts as a success.
                if (_project.ConversionsEnabled())
                {
                    // The returned sheet is not kept, because adding it to the workbook is enough
                    // for it to be saved with the rest.
                    CreateExcelWorksheet(_workBookClosed, _project.mFilters, _project.mOperations);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.error_excel_conversionsSheet, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a sheet with one bold header row of seven columns, the filters below it and the
        /// operations directly after the filters. The workbook parameter shares the field's name,
        /// and the caller passes that field.
        /// </summary>
        private IXLWorksheet CreateExcelWorksheet(XLWorkbook _workBookClosed, List<Conversion> mFilters, List<Conversion> mOperations)
        {
            IXLWorksheet newWorksheet = _workBookClosed.Worksheets.Add("Conversions");
            
            // Header
            int row = 1;
            int col = 0;
            string[] headers = { "Idx", "Description", "Type", "Param 1", "Param 2", "Param 3", "Param 4" };
            foreach (string head in headers)
            {
                newWorksheet.Cell(row, col + 1).Value = head;
                newWorksheet.Cell(row, col + 1).Style.Font.Bold = true;
                newWorksheet.Cell(row, col + 1).Style.Fill.SetBackgroundColor(XLColor.LightCoral);
                newWorksheet.Cell(row, col + 1).Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin);
                col++;
            }
            row++;

            // Filters start at row 2 and operations at row 2 + filter count. With 3 filters, the
            // filters take rows 2 to 4 and the operations begin at row 5. Both calls pass 0 as
            // firstId, so the Idx column restarts at 0 for the operations.
            ExtractDataFromConversionList(newWorksheet, mFilters, row, 0);
            ExtractDataFromConversionList(newWorksheet, mOperations, mFilters.Count + row, 0);
            newWorksheet.Columns().AdjustToContents();

            return newWorksheet;
        }

        /// <summary>
        /// Writes one row per conversion, starting at rowStart and going down. The Idx column gets
        /// firstId + list position, and the other six columns come from the conversion's
        /// properties. An empty list writes nothing.
        /// </summary>
        private void ExtractDataFromConversionList(IXLWorksheet worksheet, List<Conversion> conversionList, int rowStart, int firstId)
        {
            int row, col;

            for (int idx = 0; idx < conversionList.Count; idx++)
            {
                row = rowStart + idx;
                col = 0;

                PutDataToXCell(worksheet, firstId + idx, row, col + 1);
                PutDataToXCell(worksheet, conversionList[idx].Description, row, col + 2);
                PutDataToXCell(worksheet, conversionList[idx].Type, row, col + 3);
                PutDataToXCell(worksheet, conversionList[idx].Param1, row, col + 4);
                PutDataToXCell(worksheet, conversionList[idx].Param2, row, col + 5);
                PutDataToXCell(worksheet, conversionList[idx].Param3, row, col + 6);
                PutDataToXCell(worksheet, conversionList[idx].Param4, row, col + 7);
            }
        }

        private void PutDataToXCell(IXLWorksheet worksheet, object value, int posRow, int posCol)
        {
            IXLCell xcell = worksheet.Cell(posRow, posCol);
            xcell.SetDataType(XLDataType.Text);
            // string.Format turns a null value into an empty string, so the cell then holds only
            // the apostrophe. Non-string values, such as the index, are written as their ToString
            // text.
            xcell.Value = string.Format(@"'{0}", value);
        }
    }
}
