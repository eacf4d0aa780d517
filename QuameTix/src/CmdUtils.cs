/*
 * Wraps kernel32 console calls so the process can attach to its parent's console, allocate its own
 * console, or detach. It also checks the command line used to build an XBL file. CreateConsole
 * tries the parent first and falls back to ShowConsole, which allocates only when GetConsoleWindow
 * reports no window and then makes System.Console rebuild its writers through reflection. Hide
 * points Console.Out and Console.Error at TextWriter.Null before calling FreeConsole, so later
 * writes are discarded. ValidateArguments reports only the first failing check as a CmdValidation.
 */
using QuameTix.Projects;

namespace QuameTix
{
    public static class CmdUtils
    {
        #region Constants

        /// <summary>
        /// Library name shared by every DllImport in this class.
        /// </summary>
        private const string Kernel32_DllName = "kernel32.dll";

        #endregion Constants


        #region Methods

        /// <summary>
        /// Returns the console window handle, or IntPtr.Zero when the process has none; HasConsole
        /// relies on that.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Kernel32_DllName)]
        private static extern System.IntPtr GetConsoleWindow();

        [System.Runtime.InteropServices.DllImport(Kernel32_DllName)]
        private static extern int GetConsoleOutputCP();

        /// <summary>
        /// Detaches the calling process from its console
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport(Kernel32_DllName, SetLastError = true)]
        public static extern bool FreeConsole();

        /// <summary>
        /// Nonzero on success; ShowConsole ignores the result.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Kernel32_DllName)]
        private static extern int AllocConsole();

        /// <summary>
        /// Attach to console
        /// </summary>
        /// <param name="processId">-1 == ATTACH_PARENT_PROCESS</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport(Kernel32_DllName)]
        public static extern bool AttachConsole(int processId);

        #endregion Methods


        #region Properties

        public static bool HasConsole
        {
            get { return GetConsoleWindow() != System.IntPtr.Zero; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Help lines for the command line; the first carries leading blank lines as a separator.
        /// </summary>
        public static string[] ShowAllArguments()
        {
            return new string[] { "\n\nThese three arguments are necessary to create XBL file:\n",
                    "-i\t\tInput File (project path)",
                    "-o\t\tOutput File (XBL file name)",
                    "-compID\t\tCompability ID of project",
            };
        }

        /// <summary>
        /// Checks, in order: the count (4 to 6 items); "-i" at 0 and "-o" at 2; "-compID" at 4 when
        /// there are 6 items; that the -i path exists as a file; then the ID. Example: {"-i",
        /// "a.prj", "-o", "a.xbl"} gives OK when a.prj exists, and appending "-compID", "x" gives
        /// COMPID_INVALID.
        /// </summary>
        public static CmdValidation ValidateArguments(object[] args)
        {
            if (args == null || args.Length < 4 || args.Length > 6)
            {
                return CmdValidation.NUM_ARGUMENTS;
            }
            if (args[0].ToString() != "-i" || args[2].ToString() != "-o")
            {
                return CmdValidation.INVALID_ARGUMENTS;
            }
            if (args.Length == 6 && args[4].ToString() != "-compID")
            {
                return CmdValidation.INVALID_ARGUMENTS;
            }
            if (!System.IO.File.Exists(args[1].ToString()))
            {
                return CmdValidation.FILE_NOT_EXISTS;
            }
            if (args.Length == 6)
            {
                int compId;
                // The ID must parse as an int and also be a defined AppId value, so a number with
                // no AppId member is rejected too.
                if (!int.TryParse(args[5].ToString(), out compId) || !System.Enum.IsDefined(typeof(AppId), compId))
                {
                    return CmdValidation.COMPID_INVALID;
                }
            }
            return CmdValidation.OK;
        }

        public static void CreateConsole()
        {
            // -1 asks to attach to the parent process's console; false means there was none to
            // attach to.
            if (!AttachConsole(-1))
            { // Attached to parent?
                ShowConsole(); // No, so alloc new one
            }
        }

        public static void ShowConsole()
        {
            // If don't has a console, then create one.
            if (!HasConsole)
            {
                // After allocation the existing Console writers are reset so that output reaches
                // the new console.
                AllocConsole();
                InvalidateOutAndError();
            }
        }

        public static void Hide()
        {
            // Hide console
            if (HasConsole)
            {
                // Runs before FreeConsole so that writes made after detaching go to
                // TextWriter.Null.
                SetOutAndErrorNull();
                FreeConsole();
            }
        }

        /// <summary>
        /// Clears Console's non-public static _out and _error fields and invokes its non-public
        /// InitializeStdOutError with true, all found by name through reflection. If a name is
        /// absent on the running framework, the lookup yields null and the next call on it throws.
        /// </summary>
        private static void InvalidateOutAndError()
        {
            System.Type type = typeof(System.Console);

            var _out = type.GetField("_out",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var _error = type.GetField("_error",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

            var initializeStdOutError = type.GetMethod("InitializeStdOutError",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

            // SetValue takes a null target because the fields are static.
            _out.SetValue(null, null);
            _error.SetValue(null, null);

            initializeStdOutError.Invoke(null, new object[] { true });
        }

        private static void SetOutAndErrorNull()
        {
            System.Console.SetOut(System.IO.TextWriter.Null);
            System.Console.SetError(System.IO.TextWriter.Null);
        }

        #endregion Methods
    }
}
