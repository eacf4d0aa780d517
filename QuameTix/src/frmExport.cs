/*
 * Presents an export dialog that writes project data in one of four forms: an Excel signal list, a
 * zipped EDE file, a fixed GSDML text, or a CSV file for KNX projects. The constructor captures
 * the signal grid, the project and its protocol prefixes, and the load handler uses them to remove
 * the tabs that do not apply. Each export button asks for a target file, runs a generator object
 * or writes the file directly, and reports the outcome in a message box. On success, the Excel,
 * EDE and CSV handlers open Explorer with the new file selected. The Excel and EDE handlers also
 * store the chosen folder in IntesisPaths, so the next dialog of that kind starts there.
 */
using System;
using System.IO;
using System.Windows.Forms;
using QuameTix.Common_classes;
using QuameTix.Common_classes.Enums;
using Errors = QuameTix.Common_classes.Enums.Errors;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.KNX;
using MetroFramework;
using MetroFramework.Forms;

namespace QuameTix
{
    public partial class frmExport : MetroForm
    {
        #region Members
        /// <summary>
        /// Signal grid handed in by the caller; only the Excel export reads it, passing it on to
        /// JalvirixExcel.
        /// </summary>
        private DataGridView _signals;

        /// <summary>
        /// Prefixes read from the project in the constructor; frmExport_Load compares them with
        /// "BS" and "PN" to decide which tabs stay.
        /// </summary>
        private string _internalName;
        private string _externalName;
        /// <summary>
        /// Passed to the EDE generator together with the chosen file path.
        /// </summary>
        private string _projectName;

        /// <summary>
        /// Set in the constructor before the form can load; frmExport_Load and every export handler
        /// read protocol details from it.
        /// </summary>
        private Projects.IntesisProject project;
        #endregion
        
        /// <summary>
        /// Removes tabs instead of hiding them, and the Excel tab is never removed. Example:
        /// internal prefix "BS", a single-gateway project, an external prefix other than "PN" and a
        /// non-KNX internal protocol leave only the Excel and EDE tabs.
        /// </summary>
        private void frmExport_Load(object sender, EventArgs e)
        {
            //Sets the tab order as we need it
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            // Runs before any page is removed, while all four pages are still in the tab control.
            tabOrderManager.SetTabOrder();
            
            //Check if the project is multi-gateway
            if (_internalName != "BS" || project.MultiGateway())
            {
                // EDE BACnet Files
                this.tc_exportMode.TabPages.Remove(this.tp_edeBacnet); 
            }

            // Independent of the check above, so the EDE and GSD tabs can both remain or both be
            // removed.
            if (_externalName != "PN")
            {
                // GSD PRT Files
                tc_exportMode.TabPages.Remove(tp_gsdPRT);
            }

            // Both the plain and the HVAC KNX internal protocols keep the CSV tab; any other value
            // removes it.
            if (project._internalProtocol != Internal_Protocol.KNX &&
                project._internalProtocol != Internal_Protocol.KNX_HVAC)
            {
                // CSV KNX Files
                tc_exportMode.TabPages.Remove(tp_csvKnx);
            }

        }


        /// <summary>
        /// Reads the prefixes from proj before InitializeComponent and stores proj afterwards; both
        /// finish before Load can fire.
        /// </summary>
        public frmExport(DataGridView signals, Projects.IntesisProject proj, string projectName)
        {
            base.Owner = Program.GetMainForm(null);

            _signals = signals;
            _internalName = proj.GetInternalPrefix();
            _externalName = proj.GetExternalPrefix();

            InitializeComponent();

            project = proj;
            _projectName = projectName;

            // Comes after InitializeComponent because that call sets Name to "frmExport", which is
            // the name tracked here.
            JalvirixAnalytics.TrackScreen(Name);
        }

        #region Directory path

        /// <summary>
        /// Stores the folder only if it exists, and returns false otherwise. Example: for
        /// "C:\out\list.xlsx", Path.GetDirectoryName gives "C:\out", which is stored when present.
        /// </summary>
        private static bool SetExportDirectoryPath(string directoryPath)
        {
            bool res = false;
            if (Directory.Exists(directoryPath))
            {
                IntesisPaths.PathExportFile = directoryPath;
                res = true;
            }
            return res;
        }

        #endregion
        
        /// <summary>
        /// Excel Export file
        /// </summary>
        private void b_export_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog opens in the last Excel export folder.
                string saveFileName = JalvirixUtils.FileUtils.SaveFileDialog(IntesisPaths.PathExportFile, FileUtils.GetFilter(FileUtils.EDialogFilter.Excel, null), "Save file", "", true);

                // Short-circuit order: the folder is checked only when a name came back. If the
                // folder does not exist, nothing is generated and no message appears.
                if (!string.IsNullOrEmpty(saveFileName) && SetExportDirectoryPath(Path.GetDirectoryName(saveFileName)))
                {
                    //Generates the Excel file with the signal list
                    JalvirixExcel excelGen = new JalvirixExcel(saveFileName, _signals , project);

                    // Shows the wait cursor and pumps messages, so the window repaints before the
                    // long Generate call.
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();

                    Errors.ExcelExportError error;

                    // If not returns an error message
                    string returnMessage = QuameTix.Properties.Resources.message_XLSExportedOK;

                    // The success text is the default. When Generate fails, the four content
                    // errors switch to the "exported with errors" text, and SAVETOFILE or UNKNOWN
                    // switch to the failure text. Any other value leaves the success text.
                    if (!excelGen.Generate(out error))
                    {
                        switch (error)
                        {
                            case Errors.ExcelExportError.HEADERS:
                            case Errors.ExcelExportError.SIGNALS:
                            case Errors.ExcelExportError.SPECIFIC:
                            case Errors.ExcelExportError.CONVERSIONS:
                                returnMessage = QuameTix.Properties.Resources.message_XLSExportedWithErrors;
                                break;
                            case Errors.ExcelExportError.SAVETOFILE:
                            case Errors.ExcelExportError.UNKNOWN:
                                returnMessage = QuameTix.Properties.Resources.message_errorXLSExported;
                                break;
                        }
                    }


                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();

                    //Shows an information message with the result of the generation
                    MetroMessageBox.Show(Application.OpenForms[0], returnMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    // Open the file location
                    if (error == Errors.ExcelExportError.NO_ERROR)
                    {
                        // Combine the arguments together
                        // It doesn't matter if there is a space after ','
                        string argument = "/select, \"" + saveFileName + "\"";

                        // Runs only when error is NO_ERROR, so a file written with content errors
                        // is not shown. The quotes keep paths with spaces as one argument for
                        // /select.
                        System.Diagnostics.Process.Start("explorer.exe", argument);                        
                    }
                }
            }
            catch (Exception exceptionSave)
            {
                // Logs the exception first, then resets the cursor and shows the failure text with
                // the exception message appended.
                SessionLog.WriteError(QuameTix.Properties.Resources.message_errorXLSExport, exceptionSave);

                Cursor.Current = Cursors.Default;
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_errorXLSExport + exceptionSave.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #region Directory path

        /// <summary>
        /// Same rule as SetExportDirectoryPath, but it stores the EDE folder, so Excel and EDE
        /// dialogs each remember their own folder.
        /// </summary>
        private static bool setEDEDirectoryPath(string directoryPath)
        {
            bool res = false;
            if (Directory.Exists(directoryPath))
            {
                IntesisPaths.PathEde = directoryPath;
                res = true;
            }
            return res;
        }

        #endregion

        private void b_exportEDE_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is set before the save dialog here, unlike in the Excel handler.
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();

                string saveFileName = QuameTix.JalvirixUtils.FileUtils.SaveFileDialog(IntesisPaths.PathEde,
                    FileUtils.GetFilter(FileUtils.EDialogFilter.ZipFile, null), "Save file", "", true);

                if (!string.IsNullOrEmpty(saveFileName))
                {
                    // Unlike the Excel handler, the export continues whether or not the folder is
                    // stored.
                    setEDEDirectoryPath(Path.GetDirectoryName(saveFileName));

                    //Generates the BacNet EDE zip file
                    Protocols.BAC.Internal.ExportBacNetEdeFile ede =
                        new Protocols.BAC.Internal.ExportBacNetEdeFile(
                            (Protocols.BAC.Internal.InternalBacNet)project.GetInternalProtocol(), saveFileName, _projectName);

                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();

                    string errorMessage;
                    // On failure, Generate supplies its own message, which is shown as is. On
                    // success, a fixed message is shown and Explorer opens with the zip selected.
                    if (!ede.Generate(out errorMessage))
                    {
                        //Shows an information message with the result of the generation
                        MetroMessageBox.Show(Application.OpenForms[0], errorMessage, "", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);

                        Cursor.Current = Cursors.WaitCursor;
                        Application.DoEvents();
                    }
                    else
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        Application.DoEvents();

                        //Shows an information message with the result of the generation
                        MetroMessageBox.Show(Application.OpenForms[0],
                            QuameTix.Properties.Resources.message_EDEExportedOK, "", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);

                        //Open the file location
                        // Combine the arguments together
                        // It doesn't matter if there is a space after ','
                        string argument = "/select, \"" + saveFileName + "\"";

                        System.Diagnostics.Process.Start("explorer.exe", argument);
                    }
                }
            }
            catch (Exception exceptionSave)
            {
                SessionLog.WriteError(QuameTix.Properties.Resources.message_errorEDEExport, exceptionSave);

                Cursor.Current = Cursors.Default;
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_errorEDEExport + exceptionSave.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Writes a fixed GSDML text from the resources instead of building the file from the
        /// project. Neither the folder nor any project data is used.
        /// </summary>
        private void b_exportGSD_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();

                // Starts in the project save folder and suggests a fixed default file name.
                string saveFileName = QuameTix.JalvirixUtils.FileUtils.SaveFileDialog(IntesisPaths.PathSaveProject, FileUtils.EDialogFilter.GSDML, "Save file", true,
                    "GSDML-V2.35-ExampleVendor_PROFINET_BACnet-20200603");

                if (!string.IsNullOrEmpty(saveFileName))
                {
                    //Save the GSD/XML file
                    byte[] byte_array = System.Text.Encoding.UTF8.GetBytes(Properties.Resources.GSDML_V2_35_HMS_Intesis_PROFINET_BACnet_20200603);
                    // Encodes the resource text as UTF-8. File.WriteAllBytes creates the file or
                    // overwrites an existing one.
                    File.WriteAllBytes(saveFileName, byte_array);

                    // No Explorer step follows here, unlike the other exports.
                    MetroMessageBox.Show(this, QuameTix.Protocols.PRT.External.Resources.message_gsdExportOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception exceptionSave)
            {
                Cursor.Current = Cursors.Default;
                SessionLog.WriteError("Unable to export GSD file", exceptionSave);

                MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_errorGSDExport, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }


        /// <summary>
        /// Chooses an ExportKnxCsvFile constructor by the runtime type of project.mInternal, then
        /// writes the CSV to the chosen file.
        /// </summary>
        private void b_exportCSV_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();

                string saveFileName = QuameTix.JalvirixUtils.FileUtils.SaveFileDialog(IntesisPaths.PathSaveProject, FileUtils.EDialogFilter.Custom, "Save file", true,
                    "GA", new[] { "csv" });

                if (!string.IsNullOrEmpty(saveFileName))
                {
                    Protocols.KNX.ExportKnxCsvFile ede;
                    // Exact type comparison, so a subclass of either KNX type falls through to the
                    // error branch.
                    if (project.mInternal.GetType() == typeof(QuameTix.Protocols.KNX.Internal.InternalKnx))
                    {
                        ede = new Protocols.KNX.ExportKnxCsvFile(
                            (Protocols.KNX.Internal.InternalKnx)project.GetInternalProtocol());
                    }
                    else 
                    {
                        // The LG case is tested first, so the plain HVAC branch below handles only
                        // other external protocols. The cast to JalvirixProjectKnxLg relies on
                        // this check to supply the LgObjects list.
                        if (project.mInternal.GetType() == typeof(QuameTix.Protocols.KNX.Internal.HVAC.InternalKnx_Hvac) && 
                            project._externalProtocol == External_Protocol.LG)
                        {
                            ede = new Protocols.KNX.ExportKnxCsvFile(
                                (Protocols.KNX.Internal.HVAC.InternalKnx_Hvac)project.GetInternalProtocol(),
                                ((Projects.JalvirixProjectKnxLg)project).mExternal.LgObjects);
                        }
                        else if (project.mInternal.GetType() == typeof(QuameTix.Protocols.KNX.Internal.HVAC.InternalKnx_Hvac))
                        {
                            ede = new Protocols.KNX.ExportKnxCsvFile(
                                (Protocols.KNX.Internal.HVAC.InternalKnx_Hvac)project.GetInternalProtocol());
                        }
                        else
                        {
                            // Returns before anything is written, so the chosen file name goes
                            // unused. Any internal type other than the two KNX ones ends here.
                            Cursor.Current = Cursors.Default;
                            SessionLog.WriteError("Unable to export Knx CSV file. Project does not contain internal KNX",
                                0);

                            MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_errorGSDExport, "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                            return;
                        }
                    }

                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();

                    string errorMessage;
                    // Unlike the EDE generator, this one receives the file name at Generate time
                    // rather than in its constructor.
                    if (!ede.Generate(saveFileName, out errorMessage))
                    {
                        //Shows an information message with the result of the generation
                        MetroMessageBox.Show(Application.OpenForms[0], errorMessage, "", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);

                        Cursor.Current = Cursors.WaitCursor;
                        Application.DoEvents();
                    }
                    else
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        Application.DoEvents();

                        //Shows an information message with the result of the generation
                        MetroMessageBox.Show(Application.OpenForms[0],
                            QuameTix.Properties.Resources.message_CSVExportedOK, "", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);

                        //Open the file location
                        // Combine the arguments together
                        // It doesn't matter if there is a space after ','
                        string argument = "/select, \"" + saveFileName + "\"";

                        System.Diagnostics.Process.Start("explorer.exe", argument);
                    }
                }
            }
            catch (Exception exceptionSave)
            {
                // Resets the cursor, logs the exception and shows a fixed message without the
                // exception text.
                Cursor.Current = Cursors.Default;
                SessionLog.WriteError("Unable to export GSD file", exceptionSave);

                MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_errorGSDExport, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        /// <summary>
        /// Close the export form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Closes the dialog without exporting anything.
            this.Close();
        }        
    }
}
