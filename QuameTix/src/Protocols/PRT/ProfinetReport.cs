using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ClosedXML.Excel;
using QuameTix.Protocols.PRT.External;

namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// PROFINET generator report class
    /// </summary>
    internal class ProfinetReport
    {
        #region PRIVATE_VARIABLES

        /// <summary>
        /// External Protocol class
        /// </summary>
        private readonly ExternalPrt _externalPRT;

        /// <summary>
        /// File path directory where to export complete report
        /// </summary>
        private string _filePath;

        /// <summary>
        /// Excel workbook to export report
        /// </summary>
        private XLWorkbook _excelBook;

        /// <summary>
        /// Long names for each PR object
        /// </summary>
        private readonly List<string> _objectNames;

        /// <summary>
        /// Descriptions for each PR object
        /// </summary>
        private readonly List<string> _objectDescriptions;

        /// <summary>
        /// Units for each PR object
        /// </summary>
        private readonly List<string> _objectUnits;

        /// <summary>
        /// Types for each PR object
        /// </summary>
        private readonly List<string> _objectTypes;

        /// <summary>
        /// Excel header color
        /// </summary>
        private XLColor _colHeaderColor = XLColor.FromArgb(JalvirixOem.CorporativeColor.ToArgb());

        #endregion
        #region CONSTRUCTOR

        /// <summary>
        /// Constructor to generate the report with the External Protocol class.
        /// </summary>
        /// <param name="protocol">External Protocol class with the configuration loaded.</param>
        /// <param name="objectNames">List of pr object names to show within report.</param>
        /// <param name="descriptions">List of pr object names to descriptions within report.</param>
        /// <param name="types">List of pr object types to show within report.</param>
        /// <param name="units">List of pr object units to show within report.</param>
        public ProfinetReport(ExternalPrt protocol, List<string> objectNames, List<string> descriptions = null, 
                              List<string> types = null, List<string> units = null)
        {
            // Names are required. The other lists may be null, and their columns are then left
            // empty. Every non-null list must run parallel to EnabledPRTObjects.
            _externalPRT = protocol;
            _objectNames = objectNames;
            _objectDescriptions = descriptions;
            _objectUnits = units;
            _objectTypes = types;
        }

        #endregion
        #region PUBLIC_FUNCTIONS

        /// <summary>
        /// Main function to call when generating the report with output parameter to 
        /// know the error when generating the report if an error happened.
        /// </summary>
        /// <param name="filePath">The path to the file to export with the complete report (no extension is required).</param>
        /// <param name="error"> The error when generating the report to characterize the error when returning false.</param>
        /// <returns>It will return True if the file could be generated or False otherwise.</returns>
        public bool GenerateReport(string filePath, out PrtReportError error)
        {

            _filePath = filePath;

            try
            {
                if (_filePath == null)
                {
                    error = PrtReportError.ERROR_INVALID_FILE;
                    return false;
                }

                // A fresh workbook is made on every call, so calling GenerateReport again never
                // reuses sheets from an earlier call.
                _excelBook = new XLWorkbook();

                // The call order sets the sheet order in the file: input cyclic, output cyclic,
                // then acyclic.
                if (!GenerateInputCyclicReport())
                {
                    error = PrtReportError.ERROR_GENERATE_XLS;
                    return false;
                }

                if (!GenerateOutputCyclicReport())
                {
                    error = PrtReportError.ERROR_GENERATE_XLS;
                    return false;
                }

                if (!GenerateAcyclicReport())
                {
                    error = PrtReportError.ERROR_GENERATE_XLS;
                    return false;
                }

                // Saved only after all three sheets are built, so a failure part way through
                // leaves no file behind.
                _excelBook.SaveAs(System.IO.Path.HasExtension(_filePath) ? _filePath : _filePath + ".xlsx");
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                error = PrtReportError.ERROR_UNKNOWN;
                return false;
            }

            error = PrtReportError.NO_ERROR;
            return true;
        }
        #endregion
        #region PRIVATE_FUNCTIONS

        /// <summary>
        /// Function to generate the acyclic report.
        /// </summary>
        private bool GenerateAcyclicReport()
        {
            // Worksheets.Add already sets the name; setting Name again just repeats the same
            // value.
            IXLWorksheet excelSheet = _excelBook.Worksheets.Add("Acyclic data");

            excelSheet.Name = "Acyclic data";
            WriteAcyclicColumns(ref excelSheet);

            WriteAcyclicData(ref excelSheet);

            return true;
        }

        /// <summary>
        /// Write acyclic report columns.
        /// </summary>
        /// <param name="excelSheet">The excel sheet to write data.</param>
        private void WriteAcyclicColumns(ref IXLWorksheet excelSheet)
        {
            excelSheet.Cell(1, 1).Value = "Name";
            excelSheet.Cell(1, 1).Style.Font.Bold = true;
            excelSheet.Cell(1, 1).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 1).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 1).Style.Fill.BackgroundColor = _colHeaderColor;

            excelSheet.Cell(1, 2).Value = "Element Size (bytes)";
            excelSheet.Cell(1, 2).Style.Font.Bold = true;
            excelSheet.Cell(1, 2).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 2).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 2).Style.Fill.BackgroundColor = _colHeaderColor;

            // The index header follows the active network: PROFINET when IsProfinet is set,
            // otherwise EtherNet/IP.
            excelSheet.Cell(1, 3).Value = _externalPRT.IsProfinet ? "PROFINET Index" : "EtherNet/IP Index";
            excelSheet.Cell(1, 3).Style.Font.Bold = true;
            excelSheet.Cell(1, 3).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 3).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 3).Style.Fill.BackgroundColor = _colHeaderColor;

            excelSheet.Cell(1, 4).Value = "Access";
            excelSheet.Cell(1, 4).Style.Font.Bold = true;
            excelSheet.Cell(1, 4).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 4).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 4).Style.Fill.BackgroundColor = _colHeaderColor;

            excelSheet.Cell(1, 5).Value = "Description";
            excelSheet.Cell(1, 5).Style.Font.Bold = true;
            excelSheet.Cell(1, 5).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 5).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 5).Style.Fill.BackgroundColor = _colHeaderColor;

            excelSheet.Cell(1, 6).Value = "BACnet Type";
            excelSheet.Cell(1, 6).Style.Font.Bold = true;
            excelSheet.Cell(1, 6).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 6).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 6).Style.Fill.BackgroundColor = _colHeaderColor;

            excelSheet.Cell(1, 7).Value = "BACnet Units";
            excelSheet.Cell(1, 7).Style.Font.Bold = true;
            excelSheet.Cell(1, 7).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 7).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 7).Style.Fill.BackgroundColor = _colHeaderColor;
        }

        /// <summary>
        /// WCreate report file having all PRT enabled acyclic values with the direction and offsets.
        /// </summary>
        /// <param name="excelSheet">The excel sheet to store acyclic data.</param>
        private void WriteAcyclicData(ref IXLWorksheet excelSheet)
        {
            // Lists every enabled object, cyclic ones too, and row i + 2 puts object i under the
            // header row.
            for (var i = 0; i < _externalPRT.EnabledPRTObjects.Count; i++)
            {
                excelSheet.Cell(i + 2, 1).Value = _objectNames[i];

                excelSheet.Cell(i + 2, 2).Value = JalvirixAb.GetBytesLengthStringFromType(_externalPRT.EnabledPRTObjects[i].DataType);

                // The index is the 1-based position in the enabled list, so adding or removing an
                // enabled object shifts every index after it.
                excelSheet.Cell(i + 2, 3).Value = i + 1;

                // The access text comes from both the direction and the cyclic flag.
                excelSheet.Cell(i + 2, 4).Value = JalvirixPrt.GetDirectionString(_externalPRT.EnabledPRTObjects[i].Direction, _externalPRT.EnabledPRTObjects[i].IsCyclic);

                if (_objectDescriptions != null)
                {
                    excelSheet.Cell(i + 2, 5).Value = _objectDescriptions[i];
                }
                if (_objectTypes != null)
                {
                    excelSheet.Cell(i + 2, 6).Value = _objectTypes[i];
                }
                if (_objectUnits != null)
                {
                    excelSheet.Cell(i + 2, 7).Value = _objectUnits[i];
                }

                // Every second data row (rows 3, 5, ...) gets a light fill for banding across
                // columns A to G.
                if (i % 2 != 0)
                {
                    excelSheet.Range(i + 2, 1, i + 2, 7).Style.Fill.BackgroundColor = XLColor.FromArgb(0xCCDEFC);
                }
            }
        }

        /// <summary>
        /// Generate PROFINET input cyclic report.
        /// </summary>
        private bool GenerateInputCyclicReport()
        {
            var excelSheet = _excelBook.Worksheets.Add("Input Cyclic data");
            excelSheet.Name = "Input Cyclic data";
            WriteCyclicColumns(ref excelSheet);
            WriteCyclicData(ref excelSheet, PrtDirection.INPUT);
            return true;
        }

        /// <summary>
        /// Generates PROFINET output cyclic report.
        /// </summary>
        private bool GenerateOutputCyclicReport()
        {
            var excelSheet = _excelBook.Worksheets.Add("Output Cyclic data");
            excelSheet.Name = "Output Cyclic data";
            WriteCyclicColumns(ref excelSheet);
            WriteCyclicData(ref excelSheet, PrtDirection.OUTPUT);
            return true;
        }

        /// <summary>
        /// Write cyclic report columns.
        /// </summary>
        /// <param name="excelSheet">The excel sheet to write data.</param>
        private void WriteCyclicColumns(ref IXLWorksheet excelSheet)
        {
            excelSheet.Cell(1, 1).Value = "Transaction Name";
            excelSheet.Cell(1, 1).Style.Font.Bold = true;
            excelSheet.Cell(1, 1).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 1).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 1).Style.Fill.BackgroundColor = _colHeaderColor;

            excelSheet.Cell(1, 2).Value = "Element Size (bytes)";
            excelSheet.Cell(1, 2).Style.Font.Bold = true;
            excelSheet.Cell(1, 2).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 2).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 2).Style.Fill.BackgroundColor = _colHeaderColor;

            excelSheet.Cell(1, 3).Value = "Absolute Range [Byte].[Bit]";
            excelSheet.Cell(1, 3).Style.Font.Bold = true;
            excelSheet.Cell(1, 3).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 3).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 3).Style.Fill.BackgroundColor = _colHeaderColor;

            excelSheet.Cell(1, 4).Value = "Description";
            excelSheet.Cell(1, 4).Style.Font.Bold = true;
            excelSheet.Cell(1, 4).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 4).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 4).Style.Fill.BackgroundColor = _colHeaderColor;

            excelSheet.Cell(1, 5).Value = "BACnet Type";
            excelSheet.Cell(1, 5).Style.Font.Bold = true;
            excelSheet.Cell(1, 5).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 5).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 5).Style.Fill.BackgroundColor = _colHeaderColor;

            excelSheet.Cell(1, 6).Value = "BACnet Units";
            excelSheet.Cell(1, 6).Style.Font.Bold = true;
            excelSheet.Cell(1, 6).WorksheetColumn().Width = 25;
            excelSheet.Cell(1, 6).Style.Font.FontColor = XLColor.White;
            excelSheet.Cell(1, 6).Style.Fill.BackgroundColor = _colHeaderColor;
        }

        /// <summary>
        /// Creates report file having all PRT cyclic values with the direction and offsets.
        /// </summary>
        /// <param name="excelSheet">The excel sheet to store cyclic data.</param>
        /// <param name="direction">PROFINET data direction.</param>
        private void WriteCyclicData(ref IXLWorksheet excelSheet, PrtDirection direction)
        {
            // Filtered copies keep objects, names and optional fields aligned, so index i in the
            // output loop refers to the same object in every list.
            var prtObjects = new List<PrtObject>();
            var objectNames = new List<string>();
            var objectDescriptions = new List<string>();
            var objectTypes = new List<string>();
            var objectUnits = new List<string>();

            for (var i = 0; i < _externalPRT.EnabledPRTObjects.Count; i++)
            {
                if (_externalPRT.EnabledPRTObjects[i].IsCyclic && _externalPRT.EnabledPRTObjects[i].Direction == direction)
                {
                    prtObjects.Add(_externalPRT.EnabledPRTObjects[i]);
                    // _objectNames[i] uses the index from the full enabled list, not from the
                    // filtered one.
                    objectNames.Add(_objectNames[i]);

                    if (_objectDescriptions != null)
                    {
                        objectDescriptions.Add(_objectDescriptions[i]);
                    }
                    if (_objectTypes != null) objectTypes.Add(_objectTypes[i]);
                    if (_objectUnits != null) objectUnits.Add(_objectUnits[i]);
                }
            }

            for (var i = 0; i < prtObjects.Count; i++)
            {
                excelSheet.Cell(i + 2, 1).Value = objectNames[i];
                // The leading apostrophe makes the cell text, so values such as "2" are not turned
                // into numbers.
                excelSheet.Cell(i + 2, 2).Value = "'" + JalvirixAb.GetBytesLengthStringFromType(prtObjects[i].DataType);

                var absoluteRange = "";
                switch (direction)
                {
                    case PrtDirection.INPUT:
                        absoluteRange = prtObjects[i].InputByteOffset.ToString();
                        // Only 1-bit types get a bit position. For example, byte offset 3 and bit
                        // 5 give "3.5", while a UINT16 at byte 4 gives just "4".
                        if (prtObjects[i].DataType == AbDataType.ABP_BIT1 || prtObjects[i].DataType == AbDataType.ABP_BOOL)
                        {
                            absoluteRange = absoluteRange + "." + prtObjects[i].InputBitOffset;
                        }
                        break;
                    case PrtDirection.OUTPUT:
                        absoluteRange = prtObjects[i].OutputByteOffset.ToString();
                        if (prtObjects[i].DataType == AbDataType.ABP_BIT1 || prtObjects[i].DataType == AbDataType.ABP_BOOL)
                        {
                            absoluteRange = absoluteRange + "." + prtObjects[i].OutputBitOffset;
                        }
                        break;
                }
                // Text keeps "3.10" from being read as the number 3.1.
                excelSheet.Cell(i + 2, 3).Value = "'" + absoluteRange;

                // Each optional list is either empty (its source was null) or matches prtObjects
                // in length, so Any() stands in for the null check.
                if (objectDescriptions.Any())
                {
                    excelSheet.Cell(i + 2, 4).Value = objectDescriptions[i];
                }
                if (objectTypes.Any())
                {
                    excelSheet.Cell(i + 2, 5).Value = objectTypes[i];
                }
                if (objectUnits.Any())
                {
                    excelSheet.Cell(i + 2, 6).Value = objectUnits[i];
                }

                // Banding covers six columns, because cyclic sheets have no index column.
                if (i % 2 != 0)
                {
                    excelSheet.Range(i + 2, 1, i + 2, 6).Style.Fill.BackgroundColor = XLColor.FromArgb(0xCCDEFC);
                }
            }
        }

        #endregion
    }
}
