/*
 * Writes charging profiles to an Excel workbook with three sheets: profile fields, one schedule
 * row per profile, and each profile's schedule periods. Columns come from public property names
 * via reflection, and each profile's rows are appended below existing rows, tagged with the
 * profile's id.
 */
using QuameTix.Protocols.OCPP.SmartCharging;
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace QuameTix
{
    internal class ExcelGenerator
    {
        public static void GenerateExcel(List<ChargingProfile> chargingProfiles, string filePath)
        {
            using (XLWorkbook wb = new XLWorkbook())
            {
                var worksheet1 = wb.Worksheets.Add("ChargingProfiles");
                // Schedule and period properties are excluded here since they get their own
                // sheets.
                FillWorksheet(worksheet1, chargingProfiles, new[] { "ChargingSchedule", "SchedulePeriods" });

                var worksheet2 = wb.Worksheets.Add("ChargingSchedules");
                var worksheet3 = wb.Worksheets.Add("SchedulePeriods");

                foreach (var chargingProfile in chargingProfiles)
                {
                    FillWorksheet(worksheet2, new List<ChargingSchedule> { chargingProfile.ChargingSchedule }, profileId: chargingProfile.ProfileId);
                    FillWorksheet(worksheet3, chargingProfile.SchedulePeriods, profileId: chargingProfile.ProfileId);
                }

                wb.SaveAs(filePath);
            }
        }

        private static void FillWorksheet<T>(IXLWorksheet worksheet, List<T> data, string[] excludeProperties = null, int profileId = -1)
        {
            // A profileId of -1 means no ProfileId column; otherwise it takes column 1 and shifts
            // properties right, so properties A,B land in columns 2 and 3.
            bool addExtraColumn = profileId != -1;
            var properties = typeof(T).GetProperties()
                .Where(prop => excludeProperties == null || !excludeProperties.Contains(prop.Name))
                .ToArray();

            for (int i = 0; i < properties.Length; i++)
            {
                if (addExtraColumn && i == 0)
                {
                    worksheet.Cell(1, 1).Value = "ProfileId";
                    worksheet.Cell(1, 1).Style.Font.Bold = true;
                }

                worksheet.Cell(1, i + (addExtraColumn ? 2 : 1)).Value = properties[i].Name;
                worksheet.Cell(1, i + (addExtraColumn ? 2 : 1)).Style.Font.Bold = true;
            }

            // Headers are rewritten identically on each call, and data begins after the last used
            // row, so the first call fills from row 2 and a later call after three data rows
            // starts at row 5.
            var lastRow = worksheet.LastRowUsed().RowNumber();

            for (int i = 0; i < data.Count; i++)
            {
                if (addExtraColumn)
                {
                    worksheet.Cell(i + lastRow + 1, 1).Value = profileId;
                }

                for (int j = 0; j < properties.Length; j++)
                {
                    worksheet.Cell(i + lastRow + 1, j + (addExtraColumn ? 2 : 1)).Value = properties[j].GetValue(data[i]);
                }
            }
        }
    }
}
