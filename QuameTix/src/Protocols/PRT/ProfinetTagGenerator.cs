using System;
using System.Collections.Generic;
using ClosedXML.Excel;
using QuameTix.Protocols.PRT.External;

namespace QuameTix.Protocols.PRT
{
    internal class ProfinetTagGenerator
    {
        #region PRIVATE_VARIABLES

        private string _filePath;

        private XLWorkbook _excelBook;

        private IXLWorksheet _worksheet;

        /// <summary>
        /// Parallel to ExternalPrt.EnabledPRTObjects and indexed by the same position.
        /// </summary>
        private List<string> _objectNames;

        /// <summary>
        /// External Protocol class
        /// </summary>
        private readonly ExternalPrt _externalPRT;


        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Constructor to generate the tag file for each Input and Output cyclic variable.
        /// </summary>
        /// <param name="protocol">External Protocol class with the configuration loaded.</param>
        /// <param name="objectNames">PR object names to export.</param>
        public ProfinetTagGenerator(ExternalPrt protocol, List<string> objectNames)
        {
            this._externalPRT = protocol;
            this._objectNames = objectNames;
        }

        #endregion

        #region PUBLIC_FUNCTIONS

        /// <summary>
        /// Main function to call when generating the tag excel file with output parameter to 
        /// know the error when generating the file if an error happened.
        /// </summary>
        /// <param name="filePath">The path to the destination xlsx file.</param>
        /// <param name="error"> The error when generating the report to characterize the error when returning false.</param>
        /// <returns>It will return True if the file could be generated or False otherwise.</returns>
        public bool GenerateFile(string filePath, out PrtTagGeneratorError error)
        {

            this._filePath = filePath;

            try
            {
            
                if (this._filePath == null)
                {
                    error = PrtTagGeneratorError.ERROR_INVALID_FILE;
                    return false;
                }

                this._excelBook = new XLWorkbook();

                // define a worksheet with the PLC tags
                this._worksheet = this._excelBook.Worksheets.Add("PLC Tags");
                // Repeats the name already given by Worksheets.Add.
                this._worksheet.Name = "PLC Tags";

                if (!this.GenerateTAGColumns())
                {
                    error = PrtTagGeneratorError.ERROR_GENERATE_XLS;
                    return false;
                }

                if (!this.GenerateTAGData())
                {
                    error = PrtTagGeneratorError.ERROR_GENERATE_XLS;
                    return false;
                }


                this._excelBook.SaveAs(this._filePath);

            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                error = PrtTagGeneratorError.ERROR_UNKNOWN;
                return false;
            }

            error = PrtTagGeneratorError.NO_ERROR;
            return true;
        }


        /// <summary>
        /// Generates the header for the TAGS excel file
        /// </summary>
        /// <returns></returns>
        private bool GenerateTAGColumns()
        {
            // define the columns
            this._worksheet.Cell(1, 1).Value = "Name";
            this._worksheet.Cell(1, 2).Value = "Path";
            this._worksheet.Cell(1, 3).Value = "Data Type";
            this._worksheet.Cell(1, 4).Value = "Logical Address";
            this._worksheet.Cell(1, 5).Value = "Comment";
            this._worksheet.Cell(1, 6).Value = "Hmi Visible";
            this._worksheet.Cell(1, 7).Value = "Hmi Accessible";
            this._worksheet.Cell(1, 8).Value = "Hmi Writeable";
            this._worksheet.Cell(1, 9).Value = "Typeobject ID";
            this._worksheet.Cell(1, 10).Value = "Version ID";

            return true;
        }

        private bool GenerateTAGData()
        {
            var prtObjects = new List<PrtObject>();
            var objectNames = new List<string>();

            // Row 1 holds the header, so data starts at row 2. rowCounter carries on from the
            // inputs into the outputs with no gap.
            var rowCounter = 2;

            // export PRT inputs first
            for (var i = 0; i < this._externalPRT.EnabledPRTObjects.Count; i++)
            {
                if (this._externalPRT.EnabledPRTObjects[i].IsCyclic && this._externalPRT.EnabledPRTObjects[i].Direction == PrtDirection.INPUT)
                {
                    prtObjects.Add(this._externalPRT.EnabledPRTObjects[i]);
                    objectNames.Add(this._objectNames[i]);
                }
            }

            //write data for the INPUTS
            for (var i = 0; i < prtObjects.Count; i++)
            {
                this.CreateObjectRow(prtObjects[i], objectNames[i], rowCounter);
                rowCounter++;
            }

            // The lists are reused for outputs; without clearing them, the inputs would be written
            // a second time.
            prtObjects.Clear();
            objectNames.Clear();

            // export PRT outputs 
            for (var i = 0; i < this._externalPRT.EnabledPRTObjects.Count; i++)
            {
                if (this._externalPRT.EnabledPRTObjects[i].IsCyclic && this._externalPRT.EnabledPRTObjects[i].Direction == PrtDirection.OUTPUT)
                {
                    prtObjects.Add(this._externalPRT.EnabledPRTObjects[i]);
                    objectNames.Add(this._objectNames[i]);
                }
            }

            //write data for the OUTPUTS
            for (var i = 0; i < prtObjects.Count; i++)
            {
                this.CreateObjectRow(prtObjects[i], objectNames[i], rowCounter);
                rowCounter++;
            }

            return true;
        }

        /// <summary>
        /// Generates a row for the TAGS list
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="rowCounter"></param>
        private void CreateObjectRow(PrtObject obj, string name, int rowCounter)
        {
            // PLC TAGS
            this._worksheet.Cell(rowCounter, 1).Value = "Tag_" + name;
            // This fixed path matches the type names made by UdtCreator.
            this._worksheet.Cell(rowCounter, 2).Value = "IBOX-BAC-PRT";
            this._worksheet.Cell(rowCounter, 3).Value = this.GetDatatypeDescriptionString(obj.DataType);
            this._worksheet.Cell(rowCounter, 4).Value = this.GetLogicalAddressString(obj);
            this._worksheet.Cell(rowCounter, 5).Value = "";
            // The apostrophe keeps "true" as text instead of a boolean cell value.
            this._worksheet.Cell(rowCounter, 6).Value = "'true";
            this._worksheet.Cell(rowCounter, 7).Value = "'true";
            this._worksheet.Cell(rowCounter, 8).Value = "'true";
            this._worksheet.Cell(rowCounter, 9).Value = "";
            this._worksheet.Cell(rowCounter, 10).Value = "";

        }



        /// <summary>
        /// Returns the logical address for the TAGS list
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private object GetLogicalAddressString(PrtObject obj)
        {
                // Builds a logical address from the direction, size and offset. For example, an
                // input UINT16 at byte 4 gives "%IW4", an output FLOAT at byte 8 gives "%QD8", and
                // an input BIT1 at byte 2, bit 3 gives "%I2.3".
                var value = "%";
                int byteOffset;
                int bitOffset;
                // Any direction other than INPUT is treated as an output (%Q).
                if (obj.Direction == PrtDirection.INPUT)
                {
                    byteOffset = obj.InputByteOffset;
                    bitOffset = obj.InputBitOffset;
                    value = value + "I";
                }
                else
                {
                    byteOffset = obj.OutputByteOffset;
                    bitOffset = obj.OutputBitOffset;
                    value = value + "Q";
                }

                // Other types get no size letter or offset, so just "%I" or "%Q" is returned.
                switch (obj.DataType)
                {
                    case AbDataType.ABP_UINT16:
                        value = value + "W" + byteOffset;
                        break;
                    case AbDataType.ABP_FLOAT:
                        value = value + "D" + byteOffset;
                        break;
                    case AbDataType.ABP_BOOL:
                    case AbDataType.ABP_BIT1:
                        value = value + byteOffset + "." + bitOffset;
                        break;

                }
                return value;

        }

        /// <summary>
        /// Converts the ABDataTYpe to string description
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        private string GetDatatypeDescriptionString(AbDataType dataType)
        {
            switch (dataType)
            {
              
                case AbDataType.ABP_UINT16:
                    return "UInt";
         
                case AbDataType.ABP_FLOAT:
                    return "Real";
                case AbDataType.ABP_BOOL:
                case AbDataType.ABP_BIT1:
                    return "Bool";
            
                default:
                    return "";
            }
        }

        #endregion
    }

}
