using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;

namespace QuameTix
{
    /// <summary>
    ///     Class for writing a log on filesystem.
    /// </summary>
    public class SelroTorLog
    {
        #region Constants

        /// <summary>
        /// Limit in kilobytes; ApplyRestrictions multiplies it by 1024 before comparing.
        /// </summary>
        private const long MAX_FILE_SIZE = 20;

        // the max size of the files
        #endregion Constants

        #region Public Properties

        public bool StopLogThread { get; set; }

        public bool ExtraInfoMode { get; set; }

        public string ProjectPath { get; set; }
        public string XblPath { get; set; }
        public bool NeedReset { get; set; }
        public bool IsAutoLogMode { get; set; }
        public DateTime AutoLogInitializedTimestamp { get; set; }
        public bool ConnectionLost { get; set; }

        public string ZipFilePath { get; set; } = "";

        #endregion Public Properties

        #region Private Properties ________________________

        private readonly string internalName;
        private readonly string externalName;

        private Thread logWriterThread;

        private readonly StringBuilder sbConsole;
        private readonly StringBuilder sbInternal;
        private readonly StringBuilder sbExternal;

        private string consolePath = "";
        private string internalPath = "";
        private string externalPath = "";
        private string consoleExtraInfoPath = "";

        private readonly string logPath = "";
        private readonly string projectName = "";

        #endregion Private Properties _______________________

        #region Public Methods

        /// <summary>
        /// Class constructor. Initializes all variables needed to manage the
        /// console log and debug log files.
        /// </summary>
        /// <param name="executionPath">Log base path.</param>
        /// <param name="projectName">Name of the project for the log.</param>
        /// <param name="internalName">Name of the internal bus.</param>
        /// <param name="externalName">Name of the external bus.</param>
        public SelroTorLog(string executionPath, string projectName, string internalName, string externalName)
        {
            var PID = Convert.ToString(Process.GetCurrentProcess().Id);

            // One folder per process id, so two running instances never share or delete each
            // other's logs.
            logPath = string.Format("{0}\\DrabeTix_{1}\\", executionPath, PID);

            if (!Directory.Exists(logPath))
                Directory.CreateDirectory(logPath);

            this.projectName = projectName;
            this.internalName = internalName;
            // A slash in the external bus name would otherwise act as a path separator inside the
            // log file name.
            this.externalName = externalName.Replace("/", "_");

            logWriterThread = new Thread(WriterThread);

            sbConsole = new StringBuilder();
            sbInternal = new StringBuilder();
            sbExternal = new StringBuilder();

            // This deletes and recreates the whole log folder, so anything left from an earlier
            // session with the same process id is lost.
            InitializeLogFiles();
        }


        /// <summary>
        /// Method for deleting the current used log path.
        /// </summary>
        /// <returns>If the deleting was successful.</returns>
        public bool ClearLogPath()
        {
            try
            {
                if (Directory.Exists(logPath))
                {
                    // Recursive delete removes every log file, copied session file and leftover
                    // temp folder of this session.
                    Directory.Delete(logPath, true);
                }

                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Exception while delete the used log path for the log session", e);
                return false;
            }
        }

        /// <summary>
        /// Writes the given text on the log file of the given type.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="type">Type of the log to store in a separated text file (CONSOLE, DEBUG).</param>
        public void WriteLog(string text, LogType type)
        {
            try
            {
                // Runs before the path lookup so a rolled-over file name is the one written to.
                CheckLogFileRestrictions(type);

                var sb = new StringBuilder();

                // Only CRLF splits lines; a lone LF stays inside one timestamped line. Empty
                // segments, such as after a trailing CRLF, are dropped.
                var aux = text.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None);
                foreach (var line in aux)
                {
                    if (line != "")
                    {
                        sb.AppendFormat("{0} - {1}\r\n", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.ffff"), line);
                    }
                }

                var filePath = GetFilePath(type);

                WriteLogLineOnFile(sb, filePath);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to write log on file. Error: " + e.StackTrace);
            }
        }

        /// <summary>
        /// Method to append a new log line to be appended to the log files.
        /// </summary>
        /// <param name="text">Line of log to be appended.</param>
        /// <param name="type">Type of the log to store in a separated text file (CONSOLE, DEBUG).</param>
        /// <param name="fromDevice">If the message is coming from the device that want to write or from the device that receives a message.</param>
        public void AppendLog(string text, LogType type, bool fromDevice)
        {
            // "> " marks traffic sent by the device, "< " traffic it receives; the prefix is added
            // once per call, not per line.
            if (fromDevice)
            {
                text = "> " + text;
            }
            else
            {
                text = "< " + text;
            }

            // Each buffer has its own lock, so producers of different log types never wait on each
            // other. Types other than the three listed are silently dropped.
            switch (type)
            {
                case LogType.CONSOLE:
                    {
                        lock (sbConsole)
                        {
                            sbConsole.Append(text + "\r\n");
                        }

                        break;
                    }
                case LogType.INTERNAL:
                    {
                        lock (sbInternal)
                        {
                            sbInternal.Append(text + "\r\n");
                        }

                        break;
                    }
                case LogType.EXTERNAL:
                    {
                        lock (sbExternal)
                        {
                            sbExternal.Append(text + "\r\n");
                        }

                        break;
                    }
            }
        }
        /// <summary>
        /// Bundles the session logs with the given project and xbl files into ZipFilePath, then
        /// deletes those two source files.
        /// </summary>
        public void SaveAutoLogInformation(string projectPath, string xblPath)
        {
            //for autolog save also the path of the external MAPS LOG --> C:\Users\Public\Appdata\Local\Temp
            var MapsLogFiles = GetMapsLogFilePath();

            //copy Maps LogFile To current logFolder
            foreach (var LogFile in MapsLogFiles)
            {
                if (LogFile.Exists)
                {
                    try
                    {
                        // CopyTo does not overwrite, so a file copied by an earlier call throws
                        // and the first copy is kept.
                        LogFile.CopyTo(string.Format("{0}\\{1}", logPath, LogFile.Name));
                    }
                    catch
                    {
                        // File might already exist, which is fine for us.
                    }
                }
            }

            var directory = new DirectoryInfo(logPath);
            var logFiles = directory.GetFiles();

            var files = new List<FileInfo>();
            foreach (var file in logFiles)
            {
                files.Add(file);
            }
            if (projectPath != null && File.Exists(projectPath))
                files.Add(new FileInfo(projectPath));

            if (xblPath != null && File.Exists(xblPath))
                files.Add(new FileInfo(xblPath));

            // ZipFilePath defaults to an empty string and must be set before this call.
            CreateZipFile(ZipFilePath, files);

            // cleanup
            if (projectPath != null && File.Exists(projectPath))
                File.Delete(projectPath);

            if (xblPath != null && File.Exists(xblPath))
                File.Delete(xblPath);
        }



        /// <summary>
        /// Initialization of the needed log files, one for CONSOLE communication
        /// and other one for DEBUG internal information.
        /// </summary>
        public void InitializeLogFiles()
        {
            // Every new set of files starts in normal console mode, not the extra-info file.
            ExtraInfoMode = false;

            // Always start by deleting the old logs
            if (Directory.Exists(logPath))
                Directory.Delete(logPath, true);

            // create directories
            Directory.CreateDirectory(logPath);

            // We create only the CONSOLE and DEBUG.
            consolePath = InitializeThisLogFile(LogType.CONSOLE);

            consoleExtraInfoPath = InitializeExtraInfoLogFile();

            internalPath = InitializeThisLogFile(LogType.INTERNAL);

            externalPath = InitializeThisLogFile(LogType.EXTERNAL);
        }


        /// <summary>
        /// Initialization of the log writer thread.
        /// </summary>
        public void InitializeLogWriter()
        {
            // Abort on a thread already asked to abort would be redundant, so that state is
            // skipped and only a new thread is started.
            if (logWriterThread.IsAlive && logWriterThread.ThreadState != System.Threading.ThreadState.AbortRequested)
            {
                logWriterThread.Abort();
            }

            // A Thread object cannot be started twice, so a fresh one is created on every call.
            logWriterThread = new Thread(WriterThread);
            logWriterThread.Start();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Initialization of the single log file, it merges all needed information,
        /// the project name and the date for the name of the generated log file.
        /// </summary>
        /// <param name="type">Log type (CONSOLE, DEBUG).</param>
        /// <returns>Generated log filename.</returns>
        private string InitializeThisLogFile(LogType type)
        {
            var now = DateTime.Now;
            // Name pattern: <logPath><project>_yyyyMMdd_<kind>_HHmmss.log, e.g.
            // "Site_20240105_console_143015.log".
            var path = string.Format("{0}{1}_{2}_", logPath, projectName, now.ToString("yyyyMMdd"));

            switch (type)
            {
                case LogType.CONSOLE:
                    path += "console";
                    break;
                case LogType.INTERNAL:
                    path += internalName;
                    break;
                case LogType.EXTERNAL:
                    path += externalName;
                    break;
            }

            // The trailing "_HHmmss.log" is 11 characters; ApplyRestrictions depends on that fixed
            // length.
            path += string.Format("_{0}.log", now.ToString("HHmmss"));

            return path;
        }

        /// <summary>
        /// Initialization of the single log file for ExtraInfo, it merges all needed information,
        /// the project name and the date for the name of the generated log file.
        /// </summary>
        /// <returns>Generated log filename.</returns>
        private string InitializeExtraInfoLogFile()
        {
            var now = DateTime.Now;
            var path = string.Format("{0}{1}_{2}_", logPath, projectName, now.ToString("yyyyMMdd"));

            // The ExtraInfo file is not passed through ApplyRestrictions, so it never rolls over
            // by size or date.
            path += "consoleInfo" + string.Format("_{0}.log", now.ToString("HHmmss"));

            return path;
        }

        /// <summary>
        /// Check the log file restrictions applied for the log files (and exists).
        /// These are:
        /// - The date is today. If not, renew the log file name with the current date.
        /// - The log does not exceeds the max length. If does, again renew the file.
        /// </summary>
        /// <param name="type">Log type (CONSOLE, DEBUG).</param>
        private void CheckLogFileRestrictions(LogType type)
        {
            switch (type)
            {
                case LogType.CONSOLE:
                    consolePath = ApplyRestrictions(consolePath, LogType.CONSOLE);
                    break;
                case LogType.INTERNAL:
                    internalPath = ApplyRestrictions(internalPath, LogType.INTERNAL);
                    break;
                case LogType.EXTERNAL:
                    externalPath = ApplyRestrictions(externalPath, LogType.EXTERNAL);
                    break;
            }
        }

        /// <summary>
        /// Method to apply restrictions to the log files for remaining in a stable size.
        /// </summary>
        /// <param name="path">Current path to the file.</param>
        /// <param name="type">Type of the log to store in a separated text file (CONSOLE, DEBUG).</param>
        /// <returns>The path to the log to write.</returns>
        private string ApplyRestrictions(string path, LogType type)
        {
            FileInfo info = null;
            // 20 * 1024 = 20480; compared against the file length already divided by 1024, both
            // sides are in kilobytes.
            var maxLength = MAX_FILE_SIZE * 1024;
            long actualLength = 0;

            // first apply what we know without opening the current file,
            if (File.Exists(path))
            {
                try
                {
                    info = new FileInfo(path);
                    // Integer division truncates, so a 1500-byte file counts as 1 KB.
                    actualLength = info.Length / 1024;
                }
                catch (Exception e)
                {
                    SessionLog.WriteError(string.Format("Error on ApplyRestrictions: Obtaining {0} length", info != null ? info.Name : "file"), e);
                }
            }

            // make sure the file is not too big
            if (actualLength >= maxLength)
            {
                // create a new file with time appended to it
                // we need to remove the extension (.log) and the current time (6) => "_HHMMSS"
                var rawFileName = path.Substring(0, path.Length - 4 - 6);
                var newPath = string.Format("{0}{1}.log", rawFileName, DateTime.Now.ToString("HHmmss"));

                // if the file already exists, add a ".old"
                if (File.Exists(newPath))
                {
                    try
                    {
                        // Keeps the earlier file when a second rollover falls in the same second.
                        File.Move(newPath, newPath + ".old");
                    }
                    catch (Exception e)
                    {
                        SessionLog.WriteError("Error on ApplyRestrictions: moving " + newPath, e);
                    }
                }

                path = newPath;
            }
            // if current file is from one day ago then create a new file if the name has the same day
            else if (info != null && !Equals(null, info))
            {
                // Only the day of the year is compared, so a file created on the same day number
                // of another year is not renewed.
                if (info.CreationTime.DayOfYear != DateTime.Now.DayOfYear)
                {
                    // A new date gives a fresh file name from the current date and time.
                    path = InitializeThisLogFile(type);
                }
            }

            return path;
        }

        /// <summary>
        /// Writes a line of log information on a log text file.
        /// </summary>
        /// <param name="line">Line that will be appended to the log file.</param>
        /// <param name="filePath">Filepath to the log where to append it.</param>
        private void WriteLogLineOnFile(StringBuilder line, string filePath)
        {
            if (!Directory.Exists(logPath))
                Directory.CreateDirectory(logPath);

            // AppendAllText creates the file on first write, so the initialised paths need not
            // exist beforehand.
            File.AppendAllText(filePath, line.ToString());
        }

        /// <summary>
        /// Method to obtain the appropiate path to write the log, depending on
        /// loggging the console or debug.
        /// </summary>
        /// <param name="type">Type of the log to store in a separated text file (CONSOLE, DEBUG).</param>
        /// <returns>The path to the log to write.</returns>
        private string GetFilePath(LogType type)
        {
            switch (type)
            {
                case LogType.CONSOLE:
                    // In ExtraInfo mode console text goes to the consoleInfo file, and size/date
                    // rollover is still applied to the normal console path.
                    if (ExtraInfoMode)
                        return consoleExtraInfoPath;
                    return consolePath;
                case LogType.INTERNAL:
                    return internalPath;
                case LogType.EXTERNAL:
                    return externalPath;
                default:
                    return null;
            }
        }

        private FileInfo[] GetMapsLogFilePath()
        {
            var currentDateTime = DateTime.Now.ToString("yyyyMMdd");

            var PID = Convert.ToString(Process.GetCurrentProcess().Id);

            // Matches today's session files for this process in the temp folder, e.g.
            // "maps_20240105_*_session1234.log".
            var mapsLogFileName = string.Format("maps_{0}_*_session{1}.log", currentDateTime, PID);

            var tempFolder = System.IO.Path.GetTempPath();

            if (Directory.Exists(tempFolder))
            {
                var info = new DirectoryInfo(tempFolder);
                return info.GetFiles(mapsLogFileName, SearchOption.TopDirectoryOnly);
            }

            // Callers iterate the result directly, so this null return would throw in their
            // foreach.
            return null;
        }

        /// <summary>
        /// Same procedure as the public overload but takes its file paths from the ProjectPath and
        /// XblPath properties.
        /// </summary>
        internal void SaveAutoLogInformation()
        {
            var MapsLogFiles = GetMapsLogFilePath();

            //copy Maps LogFile To current logFolder
            foreach (var LogFile in MapsLogFiles)
            {
                if (LogFile.Exists)
                {
                    try
                    {
                        LogFile.CopyTo(string.Format("{0}\\{1}", logPath, LogFile.Name));
                    }
                    catch
                    {
                        // File might already exist, which is fine for us.
                    }
                }
            }

            var logFiles = new DirectoryInfo(logPath).GetFiles();

            var files = new List<FileInfo>();
            foreach (var file in logFiles)
            {
                files.Add(file);
            }
            if (ProjectPath != null && File.Exists(ProjectPath))
                files.Add(new FileInfo(ProjectPath));

            if (XblPath != null && File.Exists(XblPath))
                files.Add(new FileInfo(XblPath));

            CreateZipFile(ZipFilePath, files);

            // cleanup
            if (ProjectPath != null && File.Exists(ProjectPath))
                File.Delete(ProjectPath);

            if (XblPath != null && File.Exists(XblPath))
                File.Delete(XblPath);
        }

        private void CreateZipFile(string zipFileName, List<FileInfo> filesToZip)
        {
            // ZipFile.CreateFromDirectory throws if the target exists, so any previous zip is
            // removed first.
            if (File.Exists(zipFileName))
                File.Delete(zipFileName);

            // The temp folder lives inside logPath, which is also where the file list was read; a
            // leftover temp folder from a failed run is removed before staging.
            var tempFolder = Path.Combine(logPath, "temp");
            if (Directory.Exists(tempFolder))
                Directory.Delete(tempFolder, true);
            Directory.CreateDirectory(tempFolder);

            foreach (FileInfo file in filesToZip)
            {
                // Two input files with the same name would collide here, because the staging
                // folder is flat.
                File.Copy(file.FullName, Path.Combine(tempFolder, file.Name));
            }

            ZipFile.CreateFromDirectory(tempFolder, zipFileName);
            Directory.Delete(tempFolder, true);
        }


        /// <summary>
        /// Writer thread process
        /// </summary>
        private void WriterThread()
        {
            // StopLogThread is checked only once per loop, so the thread may run up to one more
            // 500 ms pass after being set.
            while (!StopLogThread)
            {
                try
                {
                    var size = 0;
                    var aux = "";

                    lock (sbConsole)
                    {
                        // The buffer is copied and cleared while locked, and written to disk
                        // outside the lock, so producers are not blocked by file I/O.
                        size = sbConsole.Length;
                        if (size > 0)
                        {
                            aux = sbConsole.ToString();
                        }

                        sbConsole.Clear();
                    }

                    if (size > 0)
                    {
                        WriteLog(aux, LogType.CONSOLE);
                    }

                    lock (sbInternal)
                    {
                        size = sbInternal.Length;
                        if (size > 0)
                        {
                            aux = sbInternal.ToString();
                        }

                        sbInternal.Clear();
                    }

                    if (size > 0)
                    {
                        WriteLog(aux, LogType.INTERNAL);
                    }

                    lock (sbExternal)
                    {
                        size = sbExternal.Length;
                        if (size > 0)
                        {
                            aux = sbExternal.ToString();
                        }

                        sbExternal.Clear();
                    }

                    if (size > 0)
                    {
                        WriteLog(aux, LogType.EXTERNAL);
                    }

                    // The sleep sits inside the try, so an exception skips it and the loop retries
                    // at once.
                    Thread.Sleep(500);
                }
                catch (Exception e)
                {
                    SessionLog.WriteError("Unable to Write Jalvirix Application Log", e);
                }
            }
        }

        #endregion Private Methods
    }
}
