using System;
using System.Windows.Forms;
using ClosedXML.Excel;
using QuameTix.Protocols.PRT.External;

namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// PROFINET File Creator class
    /// </summary>
    internal partial class PRTFileCreator
    {
        #region PRIVATE_VARIABLES

        /// <summary>
        /// File path directory where to export complete report
        /// </summary>
        private readonly string _filePath;


        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Constructor to generate the report with given filePath.
        /// </summary>
        /// <param name="filePath">File path directory where to export complete report.</param>
        public PRTFileCreator(string filePath)
        {
            // The path is fixed at construction; GenerateReport has no path argument.
            _filePath = filePath;
        }

        #endregion

        #region PUBLIC_FUNCTIONS
        /// <summary>
        /// Generates the Profinet report using the filePath passed on class constructor
        /// </summary>
        /// <param name="err"> Error to return if the report could not be created properly.</param>
        /// <returns>True if the file has been correctly written, False otherwise.</returns>
        public bool GenerateReport(out PrtFileCreatorError err)
        {
            try
            {
                var wbook = new XLWorkbook();

                var worksheet = wbook.Worksheets.Add("PROFINET Report");

                // Shows the wait cursor and pumps messages so the form keeps redrawing while the
                // workbook is built and saved. This must run on the UI thread.
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();

                if (!WriteReportHeader(worksheet))
                {
                    err = PrtFileCreatorError.ERROR_INVALIDFILE;
                    return false;
                }

                // Both the header and the table failing give ERROR_INVALIDFILE, so the error code
                // does not tell which step failed.
                if (!WriteRportTable(worksheet))
                {
                    err = PrtFileCreatorError.ERROR_INVALIDFILE;
                    return false;
                }

                //Adjust report columns
                worksheet.Columns().AdjustToContents();

                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();

                // DoEvents is called again after this save, but the cursor is not reset anywhere
                // in the code shown.
                wbook.SaveAs(_filePath);

                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();
                
                err = PrtFileCreatorError.OK;
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                err = PrtFileCreatorError.ERROR_UNKNOWN;
                return false;

            }
            
        }

        #endregion
    }
}
