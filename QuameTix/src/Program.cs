/*
 * Starts the Windows Forms application and uses the command-line arguments to choose between
 * headless generation and the main window. Main hooks the exit and UI-thread exception handlers
 * first, then StartProgram picks a path. mainForm is the shared window: CreateForm replaces it,
 * GetMainForm creates it only when absent, and the exception handler creates one if none exists.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Linq;

namespace QuameTix
{
    static class Program
    {
        static frmMain mainForm = null;

        public static bool ProgramClosed = false;

        #region Private Methods

        private static frmMain CreateForm(string[] args = null)
        {
            mainForm = new frmMain(args);
            return mainForm;
        }

        public static frmMain GetMainForm(string[] args = null)
        {
            // args are used only on first creation; later calls return the existing form and
            // ignore them.
            if (mainForm == null)
            {
                mainForm = CreateForm(args);
            }
            return mainForm;
        }
        #endregion

        #region Main Application entry point
        /// <summary>
        /// The main entry point for the application.
        /// </summary>                
        [System.STAThreadAttribute()]        
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // This call and SetUnhandledExceptionMode below must run before any window is created,
            // which is why both come before StartProgram.
            Application.SetCompatibleTextRenderingDefault(false);

            // Exit
            Application.ApplicationExit += new EventHandler(ApplicationExit);

            // Handling all the exceptions remaining
            Application.ThreadException += new ThreadExceptionEventHandler(UnhandledException);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            StartProgram(args);
        }


        private static void StartProgram(string[] args)
        {
            // && binds tighter than ||, so the condition is (exactly one argument containing HELP)
            // or (more than two arguments). With no arguments, both sides are false and args[0] is
            // never read. Exactly two arguments, or a single non-HELP argument, open the window.
            if (args.Length == 1 && args[0].ToString().ToUpper().Contains("HELP") || args.Length > 2 )
            {
                // Stress generation skips the console and takes its exit code from SaveProject.
                if (args[0].ToString().ToUpper().Contains("-MAX_STRESS"))
                {
                    ProjectGenerator xmlCreator = new ProjectGenerator(args);
                    Environment.ExitCode = xmlCreator.SaveProject();
                }
                else
                {

                    XblResult returnValue = XblResult.OK;
                    CmdUtils.CreateConsole();

                    string text;
                    // More than two arguments run XBL generation; a lone HELP argument prints the
                    // argument list and exits with OK.
                    if (args.Length > 2)
                    {
                        XblGenerator xblCreator = new XblGenerator(args);
                        if (xblCreator.GenerateXBL(out text, out returnValue))
                        {
                            text = "\n\nThe XBL file has been created correctly\n\n" + text + "\n";
                        }
                        else
                        {
                            text = "\n\nAn error has occurred!\n\n" + text + "\n";
                        }
                    }
                    else
                    {
                        text = String.Join("\n", CmdUtils.ShowAllArguments());
                    }

                    Console.WriteLine(text);
                    CmdUtils.Hide();

                    Environment.ExitCode = (int)returnValue;
                }
            }    
            else
            {            
                // CreateForm also stores the form in mainForm, so GetMainForm later returns this
                // same window.
                Application.Run(CreateForm(args));
            }
        }

        private static void ApplicationExit(object sender, EventArgs e)
        {
            SessionLog.WriteApplicationEnd();
            ProgramClosed = true;
        }

        private static void UnhandledException(object sender, ThreadExceptionEventArgs e)
        {
            if (e.Exception != null)
            {
                JalvirixAnalytics.TrackException(e.Exception.Message, e.Exception, true);
                SessionLog.WriteunHandledException(e.Exception);

                // If no window exists yet, one is created without arguments so the message box
                // below has an owner.
                if (object.Equals(null, mainForm)) CreateForm();

                MetroFramework.MetroMessageBox.Show(mainForm, JalvirixOem.CheckMessageException, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion
    }
}
