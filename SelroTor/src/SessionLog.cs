using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace SelroTor
{
    /// <summary>
    /// The library's own small copy of the program's session log (QuameTix.SessionLog), holding only
    /// WriteMessage, the one call this library makes. It writes the same blocks as the program
    /// ("ACTION: Application.Undefined" and one tab-indented line per parameter, each line stamped
    /// with the time) to the same kind of session file in the temp folder, joining the file the
    /// program opened in this process when there is one.
    /// </summary>
    internal static class SessionLog
    {
        private static readonly object fileLock = new object();
        private static string filepathSession = "";

        public static void WriteMessage(string text)
        {
            // Empty lines are dropped, as in the program's log.
            var lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            string now = DateTime.Now.ToString("HH:mm:ss.fff");

            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("[{0}]{1}ACTION: Application.Undefined{2}", now, '\t', Environment.NewLine);
            foreach (var ln in lines)
            {
                stringBuilder.AppendFormat("[{0}]{1}{1}{2}{3}", now, '\t', ln, Environment.NewLine);
            }

            lock (fileLock)
            {
                try
                {
                    // Write failures are swallowed, as in the program: a locked or missing temp
                    // folder loses that block.
                    File.AppendAllText(GetLogFilePath(), stringBuilder.ToString());
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Uses the newest session file of this process if the program already made one since the
        /// process started; otherwise names a new one the way the program does.
        /// </summary>
        private static string GetLogFilePath()
        {
            if (string.IsNullOrEmpty(filepathSession))
            {
                Process process = Process.GetCurrentProcess();
                string existing = new DirectoryInfo(Path.GetTempPath())
                    .GetFiles("maps_*_session" + process.Id + ".log")
                    .Where(f => f.LastWriteTime >= process.StartTime)
                    .OrderByDescending(f => f.LastWriteTime)
                    .Select(f => f.FullName)
                    .FirstOrDefault();

                filepathSession = existing ?? Path.Combine(Path.GetTempPath(),
                    "maps_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_session" + process.Id + ".log");
            }
            return filepathSession;
        }
    }
}
