using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using QuameTix.Protocols.PRT.External;

namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// Builds a plain-text file with two structured type blocks, one for cyclic inputs and one for
    /// cyclic outputs, for import into a PLC programming tool.
    /// </summary>
    public class UdtCreator
    {
        #region PRIVATE_VARIABLES

        private string _filePath;

        /// <summary>
        /// External Protocol class
        /// </summary>
        private readonly ExternalPrt _externalPRT;

        /// <summary>
        /// Indexed in parallel with ExternalPrt.EnabledPRTObjects, so it must hold at least as many
        /// entries as that list.
        /// </summary>
        private readonly List<string> objectsNames;

        /// <summary>
        /// Parallel to EnabledPRTObjects in the same way as objectsNames; a shorter list throws
        /// when a cyclic object falls past its end.
        /// </summary>
        private readonly List<string> objectsDescription;

        #endregion
        #region CONSTRUCTOR

        /// <summary>
        /// Constructor to generate the UDT file with the External Protocol class.
        /// </summary>
        /// <param name="protocol">External Protocol class with the configuration loaded.</param>
        public UdtCreator(ExternalPrt protocol, List<string> objectNames, List<string> objectDescr)
        {
            _externalPRT = protocol;

           this.objectsNames= objectNames;
           this.objectsDescription=objectDescr;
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
        public bool GenerateFile(string filePath, out PrtUdtError error)
        {

            // Kept in a field before validation, so a null path is still stored when the method
            // returns false.
            _filePath = filePath;

            try
            {

                // Only null is rejected here; an empty or bad path fails in File.WriteAllText and
                // is reported as ERROR_UNKNOWN.
                if (_filePath == null)
                {
                    error = PrtUdtError.ERROR_INVALID_FILE;
                    return false;
                }
                var sb = new StringBuilder();


                // Inputs go first, so the inputs type always comes before the outputs type in the
                // file. Both blocks are built in memory and nothing is written unless both
                // succeed.
                if (!GenerateTypeBlock("\"IBOX-BAC-PRT_Inputs\"", "0.1", this.GetItemLines(PrtDirection.INPUT), ref sb))
                {
                    error = PrtUdtError.ERROR_GENERATE_UDT;
                    return false;
                }

             
                if (!GenerateTypeBlock("\"IBOX-BAC-PRT_Outputs\"", "0.1", this.GetItemLines(PrtDirection.OUTPUT), ref sb))
                {
                    error = PrtUdtError.ERROR_GENERATE_UDT;
                    return false;
                }
                
                // Written in one call, so no partial file is left if a block fails. Any existing
                // file at the path is overwritten.
                File.WriteAllText(_filePath, sb.ToString());
            }
            catch (Exception ex)
            {
                // Every exception, including an index error from a short name list, is logged and
                // turned into ERROR_UNKNOWN instead of being thrown to the caller.
                SessionLog.WriteError(ex);
                error = PrtUdtError.ERROR_UNKNOWN;
                return false;
            }

            error = PrtUdtError.NO_ERROR;
            return true;
        }

        /// <summary>
        /// Returns one struct member line per enabled object that is cyclic and has the given
        /// direction, in list order. Example output: `      "Temp" : Real;   // Room temperature`.
        /// </summary>
        private List<string> GetItemLines(PrtDirection direction)
        {
            List<string> lines = new List<string>();
            
            for (int i = 0; i < _externalPRT.EnabledPRTObjects.Count; i++)
            {
                // i indexes both EnabledPRTObjects and the name and description lists, which is
                // why the loop uses a counter instead of filtering the objects alone.
                if (_externalPRT.EnabledPRTObjects[i].IsCyclic && _externalPRT.EnabledPRTObjects[i].Direction == direction)
                {
                    var strlineaPrt = new StringBuilder();
                    strlineaPrt.Append("      ");
                    // The name is wrapped in double quotes so that names with spaces or other
                    // special characters stay valid identifiers.
                    strlineaPrt.Append("\""+objectsNames[i]+ "\"");
                    strlineaPrt.Append(" : ");                    
                    // Any type other than UINT16, FLOAT, BOOL or BIT1 gives an empty type here, and that
                    // member line will not import.
                    strlineaPrt.Append(GetDatatypeDescriptionString(_externalPRT.EnabledPRTObjects[i].DataType));                    
                    strlineaPrt.Append(";   // ");
                    // The description goes after a line comment, so it must not contain a line
                    // break.
                    strlineaPrt.Append(objectsDescription[i]);
                    lines.Add(strlineaPrt.ToString());
                }

            }

            return lines;
        }


        /// <summary>
        /// Always returns true. An empty itemLines list still writes an empty STRUCT/END_STRUCT
        /// block.
        /// </summary>
        private bool GenerateTypeBlock(string name, string version, List<string> itemLines, ref StringBuilder sb)
        {


            sb.Append("TYPE ");
            sb.Append(name);
            sb.Append(Environment.NewLine);

            sb.Append("VERSION : ");
            sb.Append(version);
            sb.Append(Environment.NewLine);

            sb.Append("   STRUCT");
            sb.Append(Environment.NewLine);

            foreach (string strLine in itemLines)
            {
                sb.Append(strLine);
                sb.Append(Environment.NewLine);
            }

            sb.Append("   END_STRUCT;");


            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);

            sb.Append("END_TYPE");

            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);

            return true;
        }

        /// <summary>
        /// Maps only the types the tag generator also supports; everything else becomes an empty
        /// string.
        /// </summary>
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
