/*
 * Builds a BACnet EDE export with ClosedXML and packs it into one zip archive. Generate runs the
 * steps in a fixed order, and each step returns false on failure so that Generate can pick a
 * matching resource message. WriteProjectHeaders creates the workbook and its "EDE" sheet, which
 * later steps fill in, save as an .xlsx and read back as CSV, so it must run first. All output
 * goes to a folder under AppData, which is zipped to the target path and then deleted.
 */
using ClosedXML.Excel;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace QuameTix.Protocols.BAC.Internal
{
	public class ExportBacNetEdeFile
	{
		/// <summary>
		/// Each name template starts with a backslash so that appending the formatted name to the
		/// folder gives a path, e.g. project "Plant" gives folder + "\Plant_EDE.csv".
		/// </summary>
		private const string XLS_FILENAME = "\\{0}.xlsx";
		private const string EDE_FILENAME = "\\{0}_EDE.csv";
		private const string STATES_FILENAME = "\\{0}_StateTexts.csv";
		private const string UNITS_FILENAME = "\\{0}_Units.csv";
		private const string TYPES_FILENAME = "\\{0}_ObjTypes.csv";
		private readonly string _zipFileName;
		private readonly InternalBacNet _mInternal;
		private readonly string _projectName;
		private string _edeTempFolder;
		private XLWorkbook _workBookClosed;
		private IXLWorksheet _worksheet;

		/// <param name="mInternal">internalbacnet object</param>
		/// <param name="fileName">Fullname </param>
		/// <param name="projectName">Name of project used for the EDE</param>
		public ExportBacNetEdeFile(InternalBacNet mInternal, string fileName, string projectName)
		{
			// The folder exists from construction on and is removed only after a successful zip.
			_edeTempFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + JalvirixOem.ApplicationName + "\\EDE";
			Directory.CreateDirectory(_edeTempFolder);
			_mInternal = mInternal;
			_zipFileName = fileName;
			_projectName = projectName;
		}

		private bool WriteProjectHeaders()
		{
			try
			{
				_workBookClosed = new XLWorkbook();
				// The first sheet added to a new workbook sits at index 0, which GenerateCsv reads
				// as the EDE CSV.
				_worksheet = _workBookClosed.Worksheets.Add("EDE");
				_worksheet.Name = "EDE";
				_mInternal.WriteEDEHeader(_worksheet, _projectName);
				return true;
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("Error on write project headers", ex);
				return false;
			}
		}

		private bool CreateDataPointTable()
		{
			try
			{
				_mInternal.WriteEDETable(_worksheet);
				_worksheet.Columns().AdjustToContents();
				return true;
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("Error on create datapointtable", ex);
				return false;
			}
		}

		private bool AddEDEWorksheets()
		{
			try
			{
				_mInternal.AddEDEWorksheets(_workBookClosed);
				return true;
			}
			catch (Exception ex)
			{
				SessionLog.WriteError(ex);
				return false;
			}
		}

		private bool SaveEDEFile()
		{
			try
			{
				_workBookClosed.SaveAs(_edeTempFolder + string.Format(XLS_FILENAME, _projectName));
				return true;
			}
			catch (Exception ex)
			{
				SessionLog.WriteError(ex);
				return false;
			}
		}

		public bool Generate(out string messageError)
		{
			try
			{
				if (!WriteProjectHeaders())
				{
					messageError = Resources.error_projectHeader;
					return false;
				}
				if (!CreateDataPointTable())
				{
					messageError = Resources.error_dataPointTable;
					return false;
				}
				if (!AddEDEWorksheets())
				{
					messageError = Resources.error_worksheets;
					return false;
				}
				if (!GenerateCsvFiles())
				{
					messageError = Resources.error_csvFile;
					return false;
				}
				if (!SaveEDEFile())
				{
					messageError = Resources.error_edeFile;
					return false;
				}
				if (!GenerateZipPack())
				{
					messageError = Resources.error_zipPack;
					return false;
				}
				// On success, callers receive the literal "OK" rather than an empty message.
				messageError = "OK";
				return true;
			}
			catch (Exception ex)
			{
				SessionLog.WriteError(ex);
				messageError = ex.Message;
				return false;
			}
		}

		private bool GenerateZipPack()
		{
			try
			{
				if (File.Exists(_zipFileName))
				{
					File.Delete(_zipFileName);
				}
				// ZipFile.CreateFromDirectory throws if the destination exists, hence the delete
				// above; everything in the folder, including the .xlsx, ends up in the archive.
				ZipFile.CreateFromDirectory(_edeTempFolder, _zipFileName);
				Directory.Delete(_edeTempFolder, true);
				return true;
			}
			catch (Exception ex)
			{
				SessionLog.WriteError(ex);
				return false;
			}
		}

		private bool GenerateCsvFiles()
		{
			// The && operators short-circuit, so the first failing sheet stops the remaining
			// exports.
			if (GenerateCsv(EDE_FILENAME, 0) &&
				 GenerateCsv(STATES_FILENAME, 1) &&
				 GenerateCsv(UNITS_FILENAME, 2) &&
				 GenerateCsv(TYPES_FILENAME, 3))
			{
				return true;
			}
			return false;
		}

		private bool GenerateCsv(string csvFileName, int sheetIndex)
		{
			try
			{
				if (File.Exists(_edeTempFolder + string.Format(csvFileName, _projectName)))
				{
					File.Delete(_edeTempFolder + string.Format(csvFileName, _projectName));
				}
				// Each used row becomes one line of cell texts from column 1 up to its last used
				// cell, joined with ';', so gaps stay as empty fields: A="1", C="x" gives "1;;x".
				// With fewer than four sheets the index throws, and the catch turns that into
				// false.
				File.WriteAllLines(_edeTempFolder + string.Format(csvFileName, _projectName), _workBookClosed.Worksheets.ToList()[sheetIndex].RowsUsed().Select(row => string.Join(";", row.Cells(1, row.LastCellUsed(XLCellsUsedOptions.All).Address.ColumnNumber).Select(cell => cell.GetValue<string>()))));
				return true;
			}
			catch (Exception ex)
			{
				SessionLog.WriteError(ex);
				return false;
			}
		}
	}
}
