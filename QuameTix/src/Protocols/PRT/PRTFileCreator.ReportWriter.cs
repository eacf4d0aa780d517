using System;
using ClosedXML.Excel;

namespace QuameTix.Protocols.PRT
{
    internal partial class PRTFileCreator
    {
        #region PRIVATE_FUNCTIONS

        /// <summary>
        /// Row of the table headings; the header takes the rows above it.
        /// </summary>
        private const int TABLE_FIRST_ROW = 4;

        /// <summary>
        /// The report's title and the date it was made, in the first two rows.
        /// </summary>
        private bool WriteReportHeader(IXLWorksheet worksheet)
        {
            if (worksheet == null)
            {
                return false;
            }

            worksheet.Cell(1, 1).Value = "PROFINET Report";
            worksheet.Cell(1, 1).Style.Font.Bold = true;
            worksheet.Cell(1, 1).Style.Font.FontSize = 14;
            worksheet.Cell(2, 1).Value = "'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            return true;
        }

        /// <summary>
        /// The headings of the signals table, white on the corporative colour as in the
        /// PROFINET report.
        /// </summary>
        private bool WriteRportTable(IXLWorksheet worksheet)
        {
            if (worksheet == null)
            {
                return false;
            }

            string[] headings = { "Transaction Name", "Element Size (bytes)", "Absolute Range [Byte].[Bit]", "Description", "BACnet Type", "BACnet Units" };
            XLColor headerColor = XLColor.FromArgb(JalvirixOem.CorporativeColor.ToArgb());
            for (int i = 0; i < headings.Length; i++)
            {
                IXLCell cell = worksheet.Cell(TABLE_FIRST_ROW, i + 1);
                cell.Value = headings[i];
                cell.Style.Font.Bold = true;
                cell.Style.Font.FontColor = XLColor.White;
                cell.Style.Fill.BackgroundColor = headerColor;
            }
            return true;
        }

        #endregion
    }
}
